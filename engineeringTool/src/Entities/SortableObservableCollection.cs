/*
 * Extends ObservableCollection with in-place sorting. Both Sort overloads build an ordered
 * sequence with LINQ and hand it to ApplySort, which rearranges the existing items with Move calls
 * rather than clearing and refilling the collection, so bound views receive move notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace engineeringTool.Entities
{
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public SortableObservableCollection(List<T> list) : base(list)
        {
        }

        public SortableObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Any direction value other than Ascending or Descending matches no case and leaves the
        /// order unchanged.
        /// </summary>
        public void Sort<TKey>(Func<T, TKey> keySelector, ListSortDirection direction)
        {
            switch (direction)
            {
                case ListSortDirection.Ascending:
                    {
                        ApplySort(Items.OrderBy(keySelector));
                        break;
                    }
                case ListSortDirection.Descending:
                    {
                        ApplySort(Items.OrderByDescending(keySelector));
                        break;
                    }
            }
        }

        /// <summary>
        /// OrderBy and OrderByDescending are stable, so items whose keys compare equal keep their
        /// current relative order.
        /// </summary>
        public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
        {
            ApplySort(Items.OrderBy(keySelector, comparer));
        }

        private void ApplySort(IEnumerable<T> sortedItems)
        {
            // Materialising the order before any Move keeps it fixed, because the LINQ sequence is
            // deferred over Items, which the loop changes; the list also gives indexed access.
            var sortedItemsList = sortedItems.ToList();

            // Positions before i already hold their final items, so the search starts at i.
            // Example: c,a,b sorted to a,b,c: at i=0, a is found at 1 and moved to 0, giving
            // a,c,b; at i=1, b is found at 2 and moved to 1, giving a,b,c; at i=2, c is already in
            // place.
            for (int i = 0; i < sortedItemsList.Count; i++)
            {
                var oldIndex = i;
                // Equality uses the type's default comparer, so with duplicate items the first
                // equal one at or after i is taken, which still gives the sorted order.
                while (!EqualityComparer<T>.Default.Equals(Items[oldIndex], sortedItemsList[i]))
                {
                    oldIndex++;
                }
                Move(oldIndex, i);
            }
        }
    }
}
