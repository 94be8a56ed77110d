/*
 * Checks that Sort reorders the collection in place by a key, in both directions and with repeated
 * keys, and raises CollectionChanged as items move.
 */
using System.Collections.Generic;
using System.ComponentModel;
using engineeringTool.Entities;
using Xunit;

namespace engineeringTool.Tests
{
    public class SortableObservableCollectionTests
    {
        [Fact]
        public void SortMovesItemsInPlaceInBothDirections()
        {
            var names = new SortableObservableCollection<string>(new List<string> { "c", "a", "b" });
            int moves = 0;
            // Counting events shows that Sort changes the existing collection rather than
            // producing a new one.
            names.CollectionChanged += (s, e) => moves++;

            names.Sort(n => n, ListSortDirection.Ascending);
            Assert.Equal(new[] { "a", "b", "c" }, names);
            Assert.True(moves > 0);

            names.Sort(n => n, ListSortDirection.Descending);
            Assert.Equal(new[] { "c", "b", "a" }, names);
        }

        [Fact]
        public void SortOrdersRepeatedValues()
        {
            var names = new SortableObservableCollection<string>(new List<string> { "a", "b", "c", "a" });

            names.Sort(n => n, ListSortDirection.Ascending);
            // Both "a" items must end up next to each other at the front.
            Assert.Equal(new[] { "a", "a", "b", "c" }, names);
        }
    }
}
