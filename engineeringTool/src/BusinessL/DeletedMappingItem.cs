/*
 * Collects deleted mapping entries in one process-wide list that grows with every call and is
 * never cleared in this class.
 */
using engineeringTool.Models;
using System;
using System.Collections.Generic;

namespace engineeringTool.BusinessL
{
    public class DeletedMappingItem
    {
        public static List<DeletedMappedItem> deletedMappedItems = new List<DeletedMappedItem>();
        /// <summary>
        /// Returns the shared list itself, so callers see every entry added so far; duplicate
        /// entries are kept.
        /// </summary>
        public static List<DeletedMappedItem> AddDeletedMappedItems(string clientId, string deviceClientId, string itemType)
        {
            try
            {
                deletedMappedItems.Add(new DeletedMappedItem { clientId = clientId, deviceClientId = deviceClientId, itemType = itemType });

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return deletedMappedItems;
        }
    }
}
