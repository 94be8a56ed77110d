/*
 * Keeps one process-wide list of items removed from the mapping. The two add methods check for an
 * existing entry first and pass new ones to BindDeletedItem. ClearedBACnetDevice instead walks a
 * BACnet tree and appends one entry per controller without that check. GetDeletedItem and
 * ClearedBACnetDevice hand out the live list itself, and DeviceMapping empties it through
 * ClearDeletedItem after a save succeeds.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace engineeringTool.Mapping
{
    public class DeletedItemFromMapping
    {
        /// <summary>
        /// Static and created once at load, so every add, read and clear in the program works on
        /// this same list; the null checks below skip work only if it is ever null.
        /// </summary>
        static List<DeleteItem> deleteItems = new List<DeleteItem>();

        //Add the deleted item from mapping
        public static void AddDeletedItem(string clientId, string parentClientId, string deivceClientId, DeleteMappingItem deleteMappingItem)
        {
            if (deleteItems != null)
            {
                try
                {
                    // Duplicates are judged by client id and type together: a MIVONO_OBJECT and a
                    // MELVOBEX_OBJECT with the same id are two separate entries, but a second call
                    // with the same id and type adds nothing.
                    DeleteItem deleteItem = deleteItems.Where(item => item.itemClientId == clientId && item.itemType == deleteMappingItem)
                                                   .FirstOrDefault();
                    if (deleteItem == null)
                    {
                        BindDeletedItem(clientId, parentClientId, deivceClientId, deleteMappingItem);
                    }
                }
                catch (ArgumentNullException)
                {
                    // An ArgumentNullException from the lookup still records the item, the same
                    // outcome as finding no match; any other exception is only logged and nothing
                    // is added.
                    BindDeletedItem(clientId, parentClientId, deivceClientId, deleteMappingItem);
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
        }

        //Add the deleted object item from mapping
        public static void AddDeletedObjectItem(int deviceActionOn, string clientId, string parentClientId, string deivceClientId)
        {
            if (deleteItems != null)
            {
                try
                {
                    // Unlike AddDeletedItem, the match here is on client id alone, so an entry
                    // with this id of any type stops the add; after the both-types branch below, a
                    // second call with the same id adds nothing.
                    DeleteItem deleteItem = deleteItems.Where(item => item.itemClientId == clientId)
                                            .FirstOrDefault();
                    if (deleteItem == null)
                    {

                        // Melvobex action adds a MELVOBEX_OBJECT entry, Mivono action adds a
                        // MIVONO_OBJECT entry, and any other value adds both under the same client
                        // id.
                        if (deviceActionOn == (int)MappingConfirmation.SentinellDeviceActionOn)
                        {
                            BindDeletedItem(clientId, parentClientId, deivceClientId, DeleteMappingItem.MELVOBEX_OBJECT);
                        }
                        else if (deviceActionOn == (int)MappingConfirmation.MivonoDeviceActionOn)
                        {
                            BindDeletedItem(clientId, parentClientId, deivceClientId, DeleteMappingItem.MIVONO_OBJECT);
                        }
                        else
                        {
                            BindDeletedItem(clientId, parentClientId, deivceClientId, DeleteMappingItem.MELVOBEX_OBJECT);
                            BindDeletedItem(clientId, parentClientId, deivceClientId, DeleteMappingItem.MIVONO_OBJECT);
                        }
                    }
                }
                catch (ArgumentNullException)
                {
                    // Same three-way choice as above, so the item is still recorded when the
                    // lookup throws ArgumentNullException.
                    if (deviceActionOn == (int)MappingConfirmation.SentinellDeviceActionOn)
                    {
                        BindDeletedItem(clientId, parentClientId, deivceClientId, DeleteMappingItem.MELVOBEX_OBJECT);
                    }
                    else if (deviceActionOn == (int)MappingConfirmation.MivonoDeviceActionOn)
                    {
                        BindDeletedItem(clientId, parentClientId, deivceClientId, DeleteMappingItem.MIVONO_OBJECT);
                    }
                    else
                    {
                        BindDeletedItem(clientId, parentClientId, deivceClientId, DeleteMappingItem.MELVOBEX_OBJECT);
                        BindDeletedItem(clientId, parentClientId, deivceClientId, DeleteMappingItem.MIVONO_OBJECT);
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
        }
        //Clear deleted item from mapping
        public static void ClearDeletedItem()
        {
            if (deleteItems != null)
            {
                // Empties the shared list in place, so a reference taken earlier from
                // GetDeletedItem or ClearedBACnetDevice sees it empty too.
                deleteItems.Clear();
            }
        }
        
        //Get the deleted item from mapping
        public static List<DeleteItem> GetDeletedItem()
        {
            // Returns the live list, not a copy, so changes made by the caller change the pending
            // deletions.
            return deleteItems;
        }

        //Bind the deleted item from mapping
        static void BindDeletedItem(string clientId, string parentClientId, string deivceClientId, DeleteMappingItem deleteMappingItem)
        {
            if (deleteItems != null)
            {
                // No duplicate check here; AddDeletedItem and AddDeletedObjectItem make that check
                // before calling.
                deleteItems.Add(new DeleteItem()
                {
                    itemClientId = clientId,
                    itemContainerClientId = parentClientId,
                    itemDeviceClientId = deivceClientId,
                    itemType = deleteMappingItem,
                });
            }
        }

        //Clear BACnet device
        public static List<DeleteItem> ClearedBACnetDevice(ObservableCollection<TreeViewData> observableCollectionBACnetTree)
        {
            try
            {
                foreach (TreeViewData treeView in observableCollectionBACnetTree)
                {
                    // Only ipController and MSTPController nodes are recorded, with no duplicate
                    // check, so calling this twice on the same tree adds each controller twice.
                    if (treeView.property.type == ConfigurationProperties.ipController || treeView.property.type == ConfigurationProperties.MSTPController)
                    {
                        deleteItems.Add(new DeleteItem
                        {
                            itemClientId = Utilities.GetIpFromIpPort(treeView.property.ipAddress) + "_" + treeView.property.deviceId,
                            itemType = DeleteMappingItem.BACNET_DEVICE,
                        });
                    }
                    // Children are walked whether or not this node is a controller; each recursive
                    // call has its own catch, so an error in one subtree is logged there and the
                    // walk of the remaining siblings goes on.
                    if (treeView.childNodes != null && treeView.childNodes.Count > 0)
                    {
                        ClearedBACnetDevice(treeView.childNodes);
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            // Returns the whole shared list, including entries added earlier by the other methods,
            // not only the devices found in this tree.
            return deleteItems;
        }
    }
}
