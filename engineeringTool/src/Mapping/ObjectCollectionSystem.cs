/*
 * Gathers BACnet object nodes and BSM-mapped object nodes from the main window's tree collections
 * on a background task. Collection walks a fixed hierarchy: network, then device (IP, MS/TP or the
 * Jalberio variants), then type node, then objects. The type code of each node picks the helper
 * for the next level down. The helpers exist in List and ObservableCollection overloads with the
 * same logic; each appends to the collection it receives and returns that same instance, so the
 * caller's accumulator grows in place. A separate recursive search finds BSM-mapped objects at any
 * depth in the Melvobex, Mivono or a supplied device tree. One lazily created shared instance is
 * handed out by GetInstance.
 */
using engineeringTool.BusinessL;
using engineeringTool.Database;
using engineeringTool.Entities;
using engineeringTool.Services;
using engineeringTool.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace engineeringTool.Mapping
{
    public class ObjectCollectionSystem
    {
        private static ObjectCollectionSystem instance;
        /// <summary>
        /// Creates the instance on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        public static ObjectCollectionSystem GetInstance()
        {
            if (instance == null)
            {
                instance = new ObjectCollectionSystem();

            }
            return instance;

        }
        /// <summary>
        /// Yields an empty list when the main window is not found. Objects under the BACnet network
        /// node come before those under the MS/TP network node, because both searches append to one
        /// list.
        /// </summary>
        public Task<List<TreeViewData>> CollectAllNetworkDeviceObjects()
        {
            return Task.Run(() =>
            {
                List<TreeViewData> objectList = new List<TreeViewData>();
                EngineeringToolView engView = WindowControlService.GetMainWindow();
                if (engView != null)
                {
                    ///BACnet
                    TreeViewData bacnet = engView.observableCollectionBACnetTree.Where((TreeViewData device) => device.property.type == FixIntegers.BACnetNetworkType).FirstOrDefault();
                    if (bacnet != null)
                    {
                        objectList = CollectObject(bacnet.childNodes, objectList);
                    }
                    ///MS/TP
                    TreeViewData mstp = engView.observableCollectionBACnetTree.Where((TreeViewData device) => device.property.type == FixIntegers.BACnetMstpNetworkType).FirstOrDefault();
                    if (mstp != null)
                    {
                        objectList = CollectObject(mstp.childNodes, objectList);
                    }
                }
                return objectList;
            });
        }

        /// <summary>
        /// Dispatches each node by type code. IP and Jalberio IP devices go to DeviceCollectObject,
        /// MS/TP devices go to MstpDeviceCollectObject, type nodes add their children, and object
        /// nodes are added as they are. Nodes of any other type, and a null collection, add
        /// nothing. On an exception the error is traced and the objects gathered so far are
        /// returned.
        /// </summary>
        public List<TreeViewData> CollectObject(ObservableCollection<TreeViewData> selectedItem, List<TreeViewData> objectList)
        {
            try
            {
                if (selectedItem != null)
                {
                    foreach (TreeViewData item in selectedItem)
                    {

                        if (item.property.type == FixIntegers.BACnetIpDeviceType)
                        {
                            objectList = DeviceCollectObject(item, objectList);
                        }

                        else if (item.property.type == FixIntegers.BACnetJalberioIpDeviceType || item.property.type == FixIntegers.BACnetJalberioIpDeviceTypeConverted)
                        {
                            objectList = DeviceCollectObject(item, objectList);
                        }

                        else if (item.property.type == FixIntegers.BACnetMstpDeviceType || item.property.type == FixIntegers.BACnetJalberioMstpDeviceTypeConverted)
                        {
                            objectList = MstpDeviceCollectObject(item, objectList);
                        }

                        else if (item.property.type == FixIntegers.BACnetTypeDeviceType || item.property.type == FixIntegers.BACnetJalberioTypeDeviceTypeConverted)
                        {
                            objectList = TypeDeviceCollectObject(item, objectList);
                        }

                        else if (item.property.type == FixIntegers.BACnetObjectType || item.property.type == FixIntegers.BACnetJalberioObjectTypeConverted)
                        {
                            objectList.Add(item);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return objectList;
        }

        /// <summary>
        /// Under a device, only two kinds of child are followed. Type nodes add their children
        /// directly. MS/TP-like children, including converted Jalberio IP devices, go one level
        /// deeper through MstpDeviceCollectObject. Children of any other type are skipped.
        /// </summary>
        public List<TreeViewData> DeviceCollectObject(TreeViewData items, List<TreeViewData> objectList)
        {
            if (items.childNodes != null)
            {
                foreach (TreeViewData item in items.childNodes)
                {
                    if (item.property.type == FixIntegers.BACnetTypeDeviceType || item.property.type == FixIntegers.BACnetJalberioTypeDeviceTypeConverted)
                    {
                        objectList = TypeDeviceCollectObject(item, objectList);
                    }

                    else if (item.property.type == FixIntegers.BACnetMstpDeviceType || item.property.type == FixIntegers.BACnetJalberioMstpDeviceTypeConverted || item.property.type == FixIntegers.BACnetJalberioIpDeviceTypeConverted)
                    {
                        objectList = MstpDeviceCollectObject(item, objectList);
                    }
                }
            }

            return objectList;
        }
        /// <summary>
        /// Same walk as the List overload, feeding the dictionary-based collection path.
        /// </summary>
        public ObservableCollection<TreeViewData> DeviceCollectObject(TreeViewData items, ObservableCollection<TreeViewData> objectList)
        {
            if (items.childNodes != null)
            {
                foreach (TreeViewData item in items.childNodes)
                {
                    if (item.property.type == FixIntegers.BACnetTypeDeviceType || item.property.type == FixIntegers.BACnetJalberioTypeDeviceTypeConverted)
                    {
                        objectList = TypeDeviceCollectObject(item, objectList);
                    }

                    else if (item.property.type == FixIntegers.BACnetMstpDeviceType || item.property.type == FixIntegers.BACnetJalberioMstpDeviceTypeConverted || item.property.type == FixIntegers.BACnetJalberioIpDeviceTypeConverted)
                    {
                        objectList = MstpDeviceCollectObject(item, objectList);
                    }
                }
            }
            return objectList;
        }

        /// <summary>
        /// Treats every child as a type node, whatever its type code, and adds that child's own
        /// children. Example: device D has child T, and T has children O1 and O2, so O1 and O2 are
        /// appended, while T and D are not.
        /// </summary>
        public List<TreeViewData> MstpDeviceCollectObject(TreeViewData items, List<TreeViewData> objectList)
        {
            if (items.childNodes != null)
            {
                foreach (TreeViewData item in items.childNodes)
                {
                    objectList = TypeDeviceCollectObject(item, objectList);
                }
            }

            return objectList;
        }
        public ObservableCollection<TreeViewData> MstpDeviceCollectObject(TreeViewData items, ObservableCollection<TreeViewData> objectList)
        {
            if (items.childNodes != null)
            {
                foreach (TreeViewData item in items.childNodes)
                {
                    objectList = TypeDeviceCollectObject(item, objectList);
                }
            }
            return objectList;
        }

        /// <summary>
        /// Appends only the direct children of the node; the node itself is not added, and deeper
        /// levels are not visited.
        /// </summary>
        public List<TreeViewData> TypeDeviceCollectObject(TreeViewData items, List<TreeViewData> objectList)
        {
            if (items.childNodes != null)
            {
                foreach (TreeViewData item in items.childNodes)
                {
                    objectList.Add(item);
                }
            }
            return objectList;
        }
        public ObservableCollection<TreeViewData> TypeDeviceCollectObject(TreeViewData items, ObservableCollection<TreeViewData> objectList)
        {
            if (items.childNodes != null)
            {
                foreach (TreeViewData item in items.childNodes)
                {
                    objectList.Add(item);
                }
            }
            return objectList;
        }
        /// <summary>
        /// Only the dictionary keys are read, and the string values are ignored. This path calls
        /// DeviceCollectObject for BACnetIpDeviceType and the converted Jalberio IP type, a
        /// different pair from the one CollectObject uses. A null dictionary or any other exception
        /// is logged, and the items gathered so far are returned as a new List copied by ToList.
        /// </summary>
        public Task<List<TreeViewData>> CollectObjectFromDictionary(Dictionary<TreeViewData, string> selectedScannedBacnetDevice)
        {
            return Task.Run(() =>
            {
                ObservableCollection<TreeViewData> objectList = new ObservableCollection<TreeViewData>();
                try
                {
                    foreach (var item in selectedScannedBacnetDevice.Keys)
                    {
                        if (item.property.type == FixIntegers.BACnetIpDeviceType || item.property.type == FixIntegers.BACnetJalberioIpDeviceTypeConverted)
                        {
                            objectList = DeviceCollectObject(item, objectList);
                        }
                        else if (item.property.type == FixIntegers.BACnetMstpDeviceType || item.property.type == FixIntegers.BACnetJalberioMstpDeviceTypeConverted)
                        {
                            objectList = MstpDeviceCollectObject(item, objectList);
                        }
                        else if (item.property.type == FixIntegers.BACnetTypeDeviceType || item.property.type == FixIntegers.BACnetJalberioTypeDeviceTypeConverted)
                        {
                            objectList = TypeDeviceCollectObject(item, objectList);
                        }
                        else if (item.property.type == FixIntegers.BACnetObjectType || item.property.type == FixIntegers.BACnetJalberioObjectTypeConverted)
                        {
                            objectList.Add(item);
                        }

                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex, false);
                }
                return objectList.ToList();
            });
        }

        /// <summary>
        /// Returns null, not an empty list, when the main window is not found, so callers must
        /// check for it. The Melvobex tree is searched before the Mivono tree, so its mapped objects
        /// come first.
        /// </summary>
        public Task<List<TreeViewData>> GetMivonoOrMelvobexObjects()
        {

            return Task.Run(() =>
            {
                EngineeringToolView engView = WindowControlService.GetMainWindow();
                if (engView != null)
                {
                    List<TreeViewData> updatedObjectItem = new List<TreeViewData>();

                    // Both calls share one accumulator, so the Melvobex matches come first and the
                    // Mivono matches are appended after them.
                    updatedObjectItem = CheckObjectInDeviceCollection(engView.observableCollectionMelvobexDeviceTree, updatedObjectItem);
                    updatedObjectItem = CheckObjectInDeviceCollection(engView.observableCollectionMivonoDeviceTree, updatedObjectItem);
                    return updatedObjectItem;
                }
                else return null;

            });
        }
        /// <summary>
        /// A null collection yields an empty list, because CheckObjectInDeviceCollection skips null
        /// input.
        /// </summary>
        public Task<List<TreeViewData>> GetBsmDeviceMappedObjects(ObservableCollection<TreeViewData> observableCollection)
        {
            return Task.Run(() =>
            {
                List<TreeViewData> updatedObjectItem = new List<TreeViewData>();
                updatedObjectItem = CheckObjectInDeviceCollection(observableCollection, updatedObjectItem);
                return updatedObjectItem;
            });
        }


        /// <summary>
        /// Depth-first, parent-before-children search. A node is added when it has the BSM-mapped
        /// type and a parent whose types text differs from FixIntegers.SystemType as a string.
        /// Every node's children are searched, including those of matched nodes, so nested mapped
        /// objects are found too. Leaf nodes with null childNodes end the recursion through the
        /// null check.
        /// </summary>
        private List<TreeViewData> CheckObjectInDeviceCollection(ObservableCollection<TreeViewData> observableCollection, List<TreeViewData> updatedObjectItem)
        {
            if (observableCollection != null)
            {
                foreach (TreeViewData item in observableCollection)
                {

                    if (item.property.type == FixIntegers.BSMMappedObjectType)
                    {
                        // The parent's types field is a string, so the comparison is made against
                        // the text of SystemType rather than its numeric value.
                        if (item.parentNode != null && item.parentNode.types != FixIntegers.SystemType.ToString())
                        {
                            updatedObjectItem.Add(item);
                        }
                    }
                    updatedObjectItem = CheckObjectInDeviceCollection(item.childNodes, updatedObjectItem);
                }
            }

            return updatedObjectItem;
        }

    }


}
