/*
 * Reads a BACnet controller's object list into tree nodes grouped by object type, reads the
 * properties of single device or object nodes, and shows them in the property grid. A controller
 * scan goes through GetBacnetValue, which reads the whole object list and falls back to its
 * length; AddBACnetValueOneByOne then reads the entries one index at a time, and
 * GetBacnetValueByType turns the entries into object nodes. A property scan goes from
 * ScanObjectsOrDevice to GetBacnetDeviceOrObjectProperties and BacnetDeviceOrObjectProperties,
 * which use ReadPropertyMultiple or single reads per property.
 * CheckAndUpdateBACnetDeviceOrObjectProperties then stores the results as JSON in
 * objectProperty.allObjectProperties, and GetBacnetObjectProperties later reads that JSON back for
 * the grid. Changes to UI-bound child collections go through the WPF dispatcher, and the two
 * static description lists are loaded once and shared by every scan.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using engineeringTool.Views;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.BACnet;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace engineeringTool.BACnet
{
    public class BACnetScanning
    {
        /// <summary>
        /// Object descriptions from the ReadSinglePropDescr resource. They are searched before the
        /// default list, are loaded only after the default list loads, and stay null if their own
        /// load fails.
        /// </summary>
        private static List<BacnetObjectDescription> objectsDescriptionExternal;
        /// <summary>
        /// Object descriptions from the ReadSinglePropDescrDefault resource. The field stays null
        /// until it loads, so a failed load is tried again on the next single-property read.
        /// </summary>
        private static List<BacnetObjectDescription> objectsDescriptionDefault;
        private const int bacnetValueCount = 1;

        #region BACnet-Value
        /// <summary>
        /// Rebuilds the per-type group nodes under a device node from the device's object list.
        /// Group children (property type 3) are removed and rebuilt, while children of any other
        /// type are kept, and the live childNodes collection is returned.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<TreeViewData> ScanControllerBacnetValue(TreeViewData treeViewData, BacnetClient bacnetClient)
        {
            if (bacnetClient != null)
            {
                BacnetObjectId deviceObjId = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, treeViewData.deviceId);
                // Null means neither the full-list read nor the length read answered. In that case
                // the existing children are left alone and returned unchanged.
                IList<BacnetValue> bacnetObjects = GetBacnetValue(deviceObjId, treeViewData.bacnetAddress, bacnetClient);
                if (treeViewData.childNodes.Count > 0 && bacnetObjects != null)
                {
                    foreach (var item in treeViewData.childNodes.ToList())
                    {
                        // Only group nodes are dropped. Type 3 is the same code passed to
                        // SetCommanProperty when the groups are built below.
                        if (item.property.type == 3)
                        {
                            // Dispatcher.Invoke blocks until the UI thread has removed the node.
                            // The removals are therefore finished before childNodes.Count is used
                            // for the new indexes.
                            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                            {
                                treeViewData.childNodes.Remove(item);
                            }));
                        }
                    }
                }
                // A single uint entry is the answer to the array-index-0 fallback, which is the
                // list length rather than the list. For example, a reply of 25 leads to 25
                // separate reads for indexes 1 to 25.
                if (bacnetObjects != null && bacnetObjects.Count == 1)
                {
                    if (bacnetObjects[0].Value is uint)
                    {
                        uint valueCount = (uint)bacnetObjects[0].Value;
                        bacnetObjects = AddBACnetValueOneByOne(bacnetClient, treeViewData.bacnetAddress, treeViewData.deviceId, valueCount);
                    }
                }
                if (bacnetObjects != null && bacnetObjects.Count > 0)
                {
                    // Entries are grouped by their text with RemoveIntegers applied, so every
                    // instance of one object type falls into one group. Distinct keeps the groups
                    // in first-seen order.
                    List<string> bacnetObjectTypes = (from o in bacnetObjects select o.Value.ToString().RemoveIntegers()).Distinct().ToList();
                    LoggingService.Information(bacnetObjectTypes);
                    foreach (var item in bacnetObjectTypes)
                    {
                        LoggingService.Information(item);
                        List<BacnetValue> bacnetObjValues = (from o in bacnetObjects where o.Value.ToString().RemoveIntegers() == item select o).ToList();
                        LoggingService.Information(bacnetObjValues);
                        // The group whose text equals FixStrings.SET_OBJECT_DEVICE gets no node,
                        // so the device object is not listed under itself.
                        if (item != FixStrings.SET_OBJECT_DEVICE)
                        {
                            string ObjectName = item.RemoveSamicolumns().ModifyObjectTypes();
                            // The index is one past the current child count, so new groups follow
                            // any kept non-group children. The node carries the parent's address
                            // and port, and types holds the group text with RemoveSamicolumns
                            // applied, which ScanControllerTypeBacnetValue matches against later.
                            TreeViewData bacnetDeviceType = new TreeViewData
                            {
                                index = treeViewData.childNodes.Count + 1,
                                deviceId = treeViewData.deviceId,
                                headerName = ObjectName,
                                tooltips = ObjectName,
                                types = item.ToString().RemoveSamicolumns(),
                                bacnetAddress = treeViewData.bacnetAddress,
                                strBacnetAddress = treeViewData.strBacnetAddress,
                                property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, string.Empty, treeViewData.bacnetAddress.ToString(), treeViewData.deviceId.ToString(), treeViewData.property.port, true, false, false, false, 3, "", "", true, "", "", "", "", ""),
                                parentNode = treeViewData
                            };
                            // The object nodes are built off the UI thread into a new collection
                            // before the group is attached, so only the single Add below needs the
                            // dispatcher.
                            bacnetDeviceType.childNodes = GetBacnetValueByType(bacnetObjValues, bacnetDeviceType);
                            bacnetDeviceType.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                            {
                                treeViewData.childNodes.Add(bacnetDeviceType);
                            }));
                        }
                    }
                }
            }
            return treeViewData.childNodes;
        }

        /// <summary>
        /// Rescans one group node. It re-reads the device's whole object list and keeps only
        /// entries whose text, with RemoveIntegers and RemoveSamicolumns applied, equals the node's
        /// types. Children are cleared only when the list was read.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<TreeViewData> ScanControllerTypeBacnetValue(TreeViewData treeViewData, BacnetClient bacnetClient)
        {
            if (bacnetClient != null)
            {
                BacnetObjectId deviceObjId = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, treeViewData.deviceId);
                IList<BacnetValue> bacnetObjects = GetBacnetValue(deviceObjId, treeViewData.bacnetAddress, bacnetClient);
                if (treeViewData.childNodes.Count > 0 && bacnetObjects != null)
                {
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        treeViewData.childNodes.Clear();
                    }));


                }
                if (bacnetObjects != null && bacnetObjects.Count == 1)
                {
                    if (bacnetObjects[0].Value is uint)
                    {
                        uint valueCount = (uint)bacnetObjects[0].Value;
                        bacnetObjects = AddBACnetValueOneByOne(bacnetClient, treeViewData.bacnetAddress, treeViewData.deviceId, valueCount);
                    }
                }
                if (bacnetObjects != null && bacnetObjects.Count > 0)
                {
                    // The filter applies RemoveIntegers and then RemoveSamicolumns. This
                    // reproduces the same text that was stored in types when the group was
                    // created.
                    List<BacnetValue> bacnetObjValues = (from o in bacnetObjects where o.Value.ToString().RemoveIntegers().RemoveSamicolumns() == treeViewData.types select o).ToList();
                    // The collection is replaced rather than refilled, and this assignment is not
                    // made through the dispatcher.
                    treeViewData.childNodes = GetBacnetValueByType(bacnetObjValues, treeViewData);
                }
            }
            return treeViewData.childNodes;
        }

        /// <summary>
        /// Turns each object-list entry into an object node (property type 4) under the given
        /// group. An entry that fails to parse or build is logged and skipped, so the result can be
        /// shorter than the input and indexes run 1, 2, 3 over the kept nodes only.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<TreeViewData> GetBacnetValueByType(List<BacnetValue> bacnetObjects, TreeViewData treeViewDataType)
        {
            System.Collections.ObjectModel.ObservableCollection<TreeViewData> objects = new System.Collections.ObjectModel.ObservableCollection<TreeViewData>();
            foreach (BacnetValue bacnetObject in bacnetObjects)
            {
                try
                {
                    // The entry's text is parsed back into an object id to get its type and
                    // instance.
                    BacnetObjectId bacnetObjectId = BacnetObjectId.Parse(bacnetObject.Value.ToString());
                    // The id has the form IP_device_instance_typeId, where the IP is taken from
                    // the group's address. The node's deviceId holds the object's instance, not
                    // the device number, and BacnetDeviceOrObjectProperties relies on this when it
                    // builds the object id.
                    TreeViewData bacnetObjectValue = new TreeViewData
                    {
                        id = treeViewDataType.bacnetAddress.ToString().GetIpFromIpPort() + "_" + treeViewDataType.deviceId.ToString() + "_" + bacnetObjectId.Instance.ToString() + "_" + bacnetObjectId.Type.ToString().GetBacnetObjectTypeId().ToString(),
                        index = objects.Count + 1,
                        headerName = bacnetObject.Value.ToString(),
                        tooltips = bacnetObject.Value.ToString(),
                        types = bacnetObjectId.Type.ToString(),
                        deviceId = bacnetObjectId.Instance,
                        bacnetAddress = treeViewDataType.bacnetAddress,
                        strBacnetAddress = treeViewDataType.strBacnetAddress,
                        objectProperty = Utilities.SetObjectProperty(bacnetObjectId.Instance.ToString(), bacnetObject.Value.ToString(), bacnetObject.Value.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, bacnetObjectId.type.ToString(), string.Empty, Utilities.GetServerId(), "", "", false, 0d, 0d, 0),
                        property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, bacnetObjectId.Instance.ToString(), treeViewDataType.bacnetAddress.ToString(), treeViewDataType.deviceId.ToString(), treeViewDataType.property.port, true, false, false, false, 4, "", "", true, "", "", "", "", ""),
                        parentNode = treeViewDataType,
                        lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond()
                    };
                    objects.Add(bacnetObjectValue);
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return objects;
        }


        /// <summary>
        /// Reads the device's PROP_OBJECT_LIST and returns null when both attempts fail. A failure
        /// and an exception are handled the same way: each is logged and leads to the next attempt.
        /// </summary>
        public static IList<BacnetValue> GetBacnetValue(BacnetObjectId deviceObjId, BacnetAddress adr, BacnetClient bacnetClient)
        {
            IList<BacnetValue> bacnetObjects = null;
            if (bacnetObjects == null)
            {
                try
                {
                    // Array index uint.MaxValue asks for the whole array in one reply.
                    if (!(bacnetClient.ReadPropertyRequest(adr, deviceObjId, BacnetPropertyIds.PROP_OBJECT_LIST, out bacnetObjects, 0, uint.MaxValue)))
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                        bacnetObjects = null;
                    }
                }
                catch (Exception)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                    bacnetObjects = null;
                }
            }
            if (bacnetObjects == null)
            {
                try
                {
                    // Array index 0 asks only for the array length. Callers recognise this reply
                    // as one uint value and switch to AddBACnetValueOneByOne.
                    if (!(bacnetClient.ReadPropertyRequest(adr, deviceObjId, BacnetPropertyIds.PROP_OBJECT_LIST, out bacnetObjects, 0, 0)))
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                        bacnetObjects = null;
                    }
                }
                catch (Exception)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                    bacnetObjects = null;
                }
            }
            return bacnetObjects;
        }

        /// <summary>
        /// Reads the object list one element at a time after a device has reported only its length.
        /// Each unanswered index or exception is logged and skipped, so the result can hold fewer
        /// than count entries, or none.
        /// </summary>
        public static IList<BacnetValue> AddBACnetValueOneByOne(BacnetClient bacnetClient, BacnetAddress adr, uint device_id, uint count)
        {
            EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.SET_GETTING_VALUE_ONEBYONE);

            IList<BacnetValue> newList = new List<BacnetValue>();
            // BACnet array elements start at 1, and index 0 is the length. For count 3 the loop
            // reads indexes 1, 2 and 3.
            for (int arrayIndex = 1; arrayIndex <= count; arrayIndex++)
            {
                IList<BacnetValue> bacnetObjects = null;
                try
                {
                    if (!(bacnetClient.ReadPropertyRequest(adr, new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, device_id),
                        BacnetPropertyIds.PROP_OBJECT_LIST, out bacnetObjects, 0, (uint)arrayIndex)))
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                    }
                    // A failed request can leave the out list null, which is logged a second time
                    // here.
                    if (bacnetObjects != null)
                    {
                        foreach (var item in bacnetObjects)
                        {
                            newList.Add(item);
                        }

                    }
                    else
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return newList;
        }

        #endregion


        #region BACnet-ValueProperties

        /// <summary>
        /// Always rescans the node's properties. Any exception is logged and turned into an empty
        /// list.
        /// </summary>
        public static List<MappingBacnetItemProperty> GetBacnetDeviceOrObjectProperties(TreeViewData tData, BacnetClient bacnetClient, EngineeringToolView engineeringToolView)
        {
            List<MappingBacnetItemProperty> bacnetItemProperty = new List<MappingBacnetItemProperty>();
            try
            {
                return BacnetDeviceOrObjectProperties(tData, bacnetClient, engineeringToolView);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);

            }
            return bacnetItemProperty;
        }

        /// <summary>
        /// Reads properties when reScanProperties is set, or otherwise only when
        /// Utilities.IsObjectScanned accepts the node. In every other case the result is an empty
        /// list.
        /// </summary>
        public static List<MappingBacnetItemProperty> GetBacnetDeviceOrObjectProperties(TreeViewData tData, BacnetClient bacnetClient, EngineeringToolView engineeringToolView, bool reScanProperties)
        {
            List<MappingBacnetItemProperty> bacnetItemProperty = new List<MappingBacnetItemProperty>();
            try
            {
                if (reScanProperties)
                {
                    return BacnetDeviceOrObjectProperties(tData, bacnetClient, engineeringToolView);
                }
                else
                {
                    if (Utilities.IsObjectScanned(tData))
                    {
                        return BacnetDeviceOrObjectProperties(tData, bacnetClient, engineeringToolView);
                    }
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);

            }

            return bacnetItemProperty;
        }

        /// <summary>
        /// Picks a read strategy from the node's property type and hands the raw reply to
        /// CheckAndUpdateBACnetDeviceOrObjectProperties. Group nodes (type 3) and a null client
        /// give an empty list, and so does a type outside 1, 2 and 4, whose reply list stays empty.
        /// </summary>
        private static List<MappingBacnetItemProperty> BacnetDeviceOrObjectProperties(TreeViewData tData, BacnetClient bacnetClient, EngineeringToolView engineeringToolView)
        {
            List<MappingBacnetItemProperty> bacnetItemProperty = new List<MappingBacnetItemProperty>();
            try
            {
                if (bacnetClient != null)
                {
                    IList<BacnetReadAccessResult> multiValueList = new List<BacnetReadAccessResult>();
                    // PROP_ALL with array index uint.MaxValue asks the device for every property
                    // of the object in one ReadPropertyMultiple call.
                    BacnetPropertyReference[] prop_ref = new BacnetPropertyReference[] { new BacnetPropertyReference((uint)BacnetPropertyIds.PROP_ALL, uint.MaxValue) };
                    // For object nodes, deviceId holds the object's instance, so the same field
                    // serves both devices and objects.
                    BacnetObjectId deviceObjId = new BacnetObjectId(Utilities.GetBacnetObjectTypes(tData.types, tData.property.type), tData.deviceId);

                    if (tData.property.type != 3)
                    {
                        try
                        {
                            // Types 1 and 4 try ReadPropertyMultiple first and fall back to
                            // reading property by property. Type 2 skips straight to single reads.
                            if ((tData.property.type == 1) || (tData.property.type == 4))
                            {
                                if (!(bacnetClient.ReadPropertyMultipleRequest(tData.bacnetAddress, deviceObjId, prop_ref, out multiValueList)))
                                {
                                    if (!(ReadAllPropertiesBySingle(bacnetClient, tData.bacnetAddress, deviceObjId, out multiValueList)))
                                    {
                                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                                        return bacnetItemProperty;
                                    }
                                }
                            }
                            else if (tData.property.type == 2)
                            {
                                if (!(ReadAllPropertiesBySingle(bacnetClient, tData.bacnetAddress, deviceObjId, out multiValueList)))
                                {
                                    EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                                    return bacnetItemProperty;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            try
                            {
                                // An exception from the multiple read, as opposed to a false
                                // result, also falls back to single reads.
                                if (!(ReadAllPropertiesBySingle(bacnetClient, tData.bacnetAddress, deviceObjId, out multiValueList)))
                                {
                                    EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                                    return bacnetItemProperty;
                                }
                            }
                            catch (Exception)
                            {
                                EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.DONT_RESPONSE_FROM_CONTROLLER);
                                return bacnetItemProperty;
                            }

                        }


                        // Reached only when one of the reads succeeded. The reply then updates the
                        // node and becomes the returned list.
                        return CheckAndUpdateBACnetDeviceOrObjectProperties(multiValueList, tData, engineeringToolView);
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);

            }

            return bacnetItemProperty;
        }

        /// <summary>
        /// Turns the first read-access result into display entries and copies selected values into
        /// the node's objectProperty. A null or empty list returns an empty list and leaves the
        /// node untouched.
        /// </summary>
        public static List<MappingBacnetItemProperty> CheckAndUpdateBACnetDeviceOrObjectProperties(IList<BacnetReadAccessResult> multiValueList, TreeViewData tData, EngineeringToolView engineeringToolView)
        {
            List<MappingBacnetItemProperty> bacnetItemProperty = new List<MappingBacnetItemProperty>();
            if (multiValueList != null && multiValueList.Count > 0)
            {
                // Only the first result is used, because each read here targets a single object.
                foreach (BacnetPropertyValue value in multiValueList[0].values)//Bacnet response
                {
                    BacnetPropertyValue p = value;
                    try
                    {
                        object o = null;
                        BacnetValue[] bacnetValues = null;
                        // Several values become an object array, one value becomes a plain object,
                        // and no values leave o null.
                        if (p.value != null)
                        {
                            bacnetValues = new BacnetValue[p.value.Count];
                            p.value.CopyTo(bacnetValues, 0);
                            if (bacnetValues.Length > 1)
                            {
                                object[] oa = new object[bacnetValues.Length];
                                for (int i = 0; i < oa.Length; i++)
                                    oa[i] = bacnetValues[i].Value;
                                o = oa;
                            }
                            else if (bacnetValues.Length == 1)
                                o = bacnetValues[0].Value;
                        }
                        else
                        {
                            bacnetValues = new BacnetValue[0];
                        }
                        // Every property gets a display entry before any node update. If a later
                        // step throws, the entry is already in the list.
                        switch ((BacnetPropertyIds)(int)p.property.propertyIdentifier)
                        {
                            case BacnetPropertyIds.PROP_OBJECT_NAME:
                                bacnetItemProperty.Add(
                                new MappingBacnetItemProperty()
                                {
                                    name = Utilities.GetBacnetNiceName((BacnetPropertyIds)(int)p.property.propertyIdentifier),
                                    value = Utilities.ModifiedBacnetProperties(o, (BacnetPropertyIds)(int)p.property.propertyIdentifier)
                                });
                                // With no value, o is null here, and the ToString call throws. The
                                // catch then logs the error, the node keeps its old name, and the
                                // loop moves on.
                                ChangeTreeNodePropertyName(tData, o.ToString().Trim(new char[] { ' ' }), engineeringToolView);
                                tData.objectProperty.type = tData.types.ToString();
                                tData.objectProperty.objectId = tData.property.instanceId.ToString();
                                tData.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();

                                break;
                            default:
                                bacnetItemProperty.Add(
                                new MappingBacnetItemProperty()
                                {
                                    name = Utilities.GetBacnetNiceName((BacnetPropertyIds)(int)p.property.propertyIdentifier),
                                    value = Utilities.ModifiedBacnetProperties(o, (BacnetPropertyIds)(int)p.property.propertyIdentifier)
                                });
                                break;
                        }

                        // Present value, units and the two limits are copied to the node as text.
                        // A null value throws and is logged like any other per-property error.
                        switch ((uint)p.property.propertyIdentifier)
                        {
                            case (uint)BacnetPropertyIds.PROP_PRESENT_VALUE:
                                tData.objectProperty.value = o.ToString();
                                break;
                            case (uint)BacnetPropertyIds.PROP_UNITS:
                                tData.objectProperty.unit = o.ToString();
                                break;
                            case (uint)BacnetPropertyIds.PROP_LOW_LIMIT:
                                tData.objectProperty.min = o.ToString();
                                break;
                            case (uint)BacnetPropertyIds.PROP_HIGH_LIMIT:
                                tData.objectProperty.max = o.ToString();
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);

                    }
                }
                // The full entry list is stored as JSON on the node. GetBacnetObjectProperties
                // reads this JSON back when the node is shown.
                tData.objectProperty.allObjectProperties = Utilities.JsonObjectToString(bacnetItemProperty);


            }
            return bacnetItemProperty;
        }


        /// <summary>
        /// Builds a ReadPropertyMultiple-style result by issuing one ReadProperty per property.
        /// Every path returns true with whatever was gathered, so callers' false branches are not
        /// reached from this method.
        /// </summary>
        private static bool ReadAllPropertiesBySingle(BacnetClient comm, BacnetAddress adr, BacnetObjectId object_id, out IList<BacnetReadAccessResult> value_list)
        {
            {
                // The default list is checked first. While it is null, both resource lists are
                // loaded again on each call.
                if (objectsDescriptionDefault == null)
                {
                    try
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(List<BacnetObjectDescription>));
                        using (TextReader reader = new StringReader(Properties.Resources.ReadSinglePropDescrDefault.ToString()))
                        {
                            objectsDescriptionDefault = (List<BacnetObjectDescription>)ser.Deserialize(reader);
                        }
                        // A failure in the external list is caught on its own, so the default list
                        // still stays loaded.
                        try
                        {
                            using (TextReader reader = new StringReader(Properties.Resources.ReadSinglePropDescr.ToString()))
                            {
                                objectsDescriptionExternal = (List<BacnetObjectDescription>)ser.Deserialize(reader);
                            }
                        }
                        catch (Exception ex)
                        {
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);

                        }
                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);

                    }
                }

                value_list = null;


                IList<BacnetPropertyValue> value_list_tmp = new List<BacnetPropertyValue>();
                // The client's retry count is lowered to 1 for the many small reads and restored
                // afterwards. Exceptions are caught inside, so the restore is always reached.
                int _old_rety = comm.Retries;
                comm.Retries = 1;
                try
                {
                    // A device that supports PROP_PROPERTY_LIST says which properties to read.
                    // Otherwise the description lists supply them.
                    if (ReadProperty(comm, adr, object_id, BacnetPropertyIds.PROP_PROPERTY_LIST, ref value_list_tmp))
                    {
                        // The list is empty before this read, so Last() is the property-list entry
                        // just added.
                        BacnetPropertyValue prop_all = value_list_tmp.Last();
                        // A property list never holds the object name, so it is read on its own.
                        ReadProperty(comm, adr, object_id, BacnetPropertyIds.PROP_OBJECT_NAME, ref value_list_tmp);
                        // Each listed property is read in turn. An entry that is not a uint makes
                        // the cast throw, which ends the loop with the reads made so far kept.
                        foreach (BacnetValue p in prop_all.value)
                        {
                            BacnetPropertyIds prop = (BacnetPropertyIds)(uint)p.Value;
                            ReadProperty(comm, adr, object_id, prop, ref value_list_tmp);
                        }
                    }
                    else
                    {
                        // Without a property list, the identifier and type entries are built
                        // locally from object_id instead of being read from the device.
                        BacnetPropertyValue tmp = new BacnetPropertyValue();
                        tmp.property = new BacnetPropertyReference((uint)BacnetPropertyIds.PROP_OBJECT_IDENTIFIER, uint.MaxValue);
                        tmp.value = new BacnetValue[] { new BacnetValue(object_id) };
                        value_list_tmp.Add(tmp);
                        tmp = new BacnetPropertyValue();
                        tmp.property = new BacnetPropertyReference((uint)BacnetPropertyIds.PROP_OBJECT_TYPE, uint.MaxValue);
                        tmp.value = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, (uint)object_id.type) };
                        value_list_tmp.Add(tmp);
                        ReadProperty(comm, adr, object_id, BacnetPropertyIds.PROP_OBJECT_NAME, ref value_list_tmp);
                        BacnetObjectDescription object_descr = default(BacnetObjectDescription);
                        int descr_index = -1;
                        // The external descriptions win over the defaults for the same type. If
                        // the default list never loaded, the lookup throws and is logged, and only
                        // the entries gathered so far are returned.
                        if (objectsDescriptionExternal != null) descr_index = objectsDescriptionExternal.FindIndex(o => o.typeId == object_id.type);
                        if (descr_index != -1) object_descr = objectsDescriptionExternal[descr_index];
                        else
                        {
                            descr_index = objectsDescriptionDefault.FindIndex(o => o.typeId == object_id.type);
                            if (descr_index != -1) object_descr = objectsDescriptionDefault[descr_index];
                        }

                        // An object type with no description gets only the identifier, type and
                        // name entries.
                        if (descr_index != -1)
                        {
                            foreach (BacnetPropertyIds prop in object_descr.propsId)
                                ReadProperty(comm, adr, object_id, prop, ref value_list_tmp);
                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);

                }
                comm.Retries = _old_rety;

                // The single result pairs object_id with every property read. Properties whose
                // read failed are simply absent.
                value_list = new BacnetReadAccessResult[] { new BacnetReadAccessResult(object_id, value_list_tmp) };
                return true;
            }
        }

        /// <summary>
        /// Reads one property and appends it to values with its array index. On a false result or
        /// an exception nothing is appended and false is returned; the default uint.MaxValue reads
        /// the whole value.
        /// </summary>
        private static bool ReadProperty(BacnetClient bacnetClient, BacnetAddress adr, BacnetObjectId object_id, BacnetPropertyIds property_id, ref IList<BacnetPropertyValue> values, uint array_index = uint.MaxValue)
        {
            BacnetPropertyValue value;
            value = new BacnetPropertyValue();
            value.property = new BacnetPropertyReference((uint)property_id, array_index);
            IList<BacnetValue> value_list;
            try
            {
                if (!(bacnetClient.ReadPropertyRequest(adr, object_id, property_id, out value_list, 0, array_index))) return false;
            }
            catch (Exception)
            {
                return false;
            }
            value.value = value_list;
            values.Add(value);
            return true;
        }

        private static readonly object locker = new object();
        /// <summary>
        /// Rewrites a node's header, tooltip and stored name from the object name the device
        /// returned.
        /// </summary>
        private static void ChangeTreeNodePropertyName(TreeViewData tn, string Name, EngineeringToolView engineeringToolView)
        {
            lock (locker)
            {
                // The lock is held only while the task is queued. The rename itself runs later on
                // a thread-pool thread, and any error there is only logged.
                System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        if (tn.objectProperty.objectName.Length > 0 && tn.objectProperty.modifiedOName.Length > 0)
                        {
                            // Object nodes get the long "Name - (type:instance) (n)" form, but
                            // only while the view's Melvobex or Mivono device tree holds items.
                            // All other nodes get "Name : id".
                            if (tn.property.type == 4 && (engineeringToolView.observableCollectionMelvobexDeviceTree.Count > 0 || engineeringToolView.observableCollectionMivonoDeviceTree.Count > 0))
                            {
                                List<string> result = tn.headerName.ToString().Split(' ').ToList();
                                if (result.Count > 0)
                                {
                                    // If the last space-separated word has no "(", the header has
                                    // no count yet, so " (0)" is appended.
                                    if (!(result[result.Count - 1].ToString().Contains("(")))
                                    {
                                        tn.headerName = Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") (0)";
                                        tn.tooltips = Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") (0)";
                                    }
                                    else
                                    {
                                        // Everything except the last three characters is replaced
                                        // and the suffix is kept. For example, "Old - (T:3) (5)"
                                        // with the name "Fan" becomes "Fan - (T:3) (5)"; this
                                        // keeps the suffix only when it is exactly three
                                        // characters.
                                        string text1 = tn.headerName.Substring(0, (tn.headerName.Length - 3));
                                        List<string> result1 = tn.headerName.ToString().Split(' ').ToList();
                                        string xx = tn.headerName.Replace(text1, Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") ");
                                        tn.headerName = xx;
                                        tn.tooltips = xx;
                                    }

                                }
                            }
                            else
                            {
                                tn.headerName = Name + " : " + tn.deviceId.ToString();
                                tn.tooltips = Name + " : " + tn.deviceId.ToString();
                            }


                        }
                        else
                        {
                            if (tn.property.type == 4 && (engineeringToolView.observableCollectionMelvobexDeviceTree.Count > 0 || engineeringToolView.observableCollectionMivonoDeviceTree.Count > 0))
                            {
                                List<string> result = tn.headerName.ToString().Split(' ').ToList();
                                if (result.Count > 0)
                                {
                                    if (!(result[result.Count - 1].ToString().Contains("(")))
                                    {
                                        tn.headerName = Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") (0)";
                                        tn.tooltips = Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") (0)";
                                    }
                                    else
                                    {
                                        string text1 = tn.headerName.Substring(0, (tn.headerName.Length - 3));
                                        List<string> result1 = tn.headerName.ToString().Split(' ').ToList();
                                        string xx = tn.headerName.Replace(text1, Name + " - (" + Utilities.ModifyObjectTypes(tn.types) + ":" + tn.deviceId.ToString() + ") ");
                                        tn.headerName = xx;
                                        tn.tooltips = xx;
                                    }

                                }
                            }
                            else
                            {
                                tn.headerName = Name + " : " + tn.deviceId.ToString();
                                tn.tooltips = Name + " : " + tn.deviceId.ToString();
                            }

                        }

                        // Both stored names are set to the new name after the header is rebuilt,
                        // so the next call takes the branch for non-empty names.
                        tn.objectProperty.modifiedOName = Name;
                        tn.objectProperty.objectName = Name;


                    }
                    catch (Exception ex)
                    {
                        EtLogs.WriteLine("Error : " + ex.Message.ToString());
                    }
                });

            }
        }



        /// <summary>
        /// Fills the property grid for the selected node and sets the panel title to the grid's
        /// object type name. The grid is cleared when there is no node or no BACnet tree.
        /// </summary>
        public static void GetBacnetObjectProperties(TreeViewData newItemSource, EngineeringToolView engineeringToolView)
        {
            DynamicClassCreater dynamicClassCreater = new DynamicClassCreater();
            try
            {

                if (newItemSource != null && engineeringToolView.observableCollectionBACnetTree != null)
                {
                    // The JSON written by CheckAndUpdateBACnetDeviceOrObjectProperties is read
                    // back here. Null or empty JSON, or an empty list, falls back to
                    // BacnetItemPropertiesBinder.
                    List<MappingBacnetItemProperty> bacnetItemProperty = JsonConvert.DeserializeObject<List<MappingBacnetItemProperty>>(newItemSource.objectProperty.allObjectProperties);
                    if (bacnetItemProperty != null)
                    {
                        if (bacnetItemProperty.Count > 0)
                        {
                            // A non-empty list is turned into a runtime-built object through
                            // DynamicClassCreater, so each stored property appears as its own grid
                            // row.
                            var EditablePerson = dynamicClassCreater.AddValues(bacnetItemProperty, newItemSource);
                            engineeringToolView.ItemsPropertiesGrid.SelectedObject = EditablePerson;
                            (engineeringToolView.propertiesGrid as LayoutContent).Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;
                        }
                        else
                        {
                            engineeringToolView.ItemsPropertiesGrid.SelectedObject = BacnetItemPropertiesBinder.GetBacnetObjectProperties(newItemSource);
                            (engineeringToolView.propertiesGrid as LayoutContent).Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;
                        }
                    }
                    else
                    {
                        engineeringToolView.ItemsPropertiesGrid.SelectedObject = BacnetItemPropertiesBinder.GetBacnetObjectProperties(newItemSource);
                        (engineeringToolView.propertiesGrid as LayoutContent).Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;
                    }
                }
                else
                {
                    engineeringToolView.ItemsPropertiesGrid.SelectedObject = null;
                    (engineeringToolView.propertiesGrid as LayoutContent).Title = string.Empty;
                }


            }
            catch (Exception)
            {
                // Any exception, including bad JSON, falls back to the binder's view of the node.
                engineeringToolView.ItemsPropertiesGrid.SelectedObject = BacnetItemPropertiesBinder.GetBacnetObjectProperties(newItemSource);
                (engineeringToolView.propertiesGrid as LayoutContent).Title = engineeringToolView.ItemsPropertiesGrid.SelectedObjectTypeName;

            }

        }

        /// <summary>
        /// Reads properties for the nodes in objectsList on a background task. The groups run one
        /// after another, and the nodes inside a group run concurrently.
        /// </summary>
        public static System.Threading.Tasks.Task ScanObjectsOrDevice(List<List<TreeViewData>> objectsList, BacnetClient bacnetClient, System.Threading.CancellationToken cancellationToken, EngineeringToolView engineeringToolView)
        {
            return System.Threading.Tasks.Task.Run(async () =>
            {
                foreach (var itemGroup in objectsList)
                {
                    var taskList = new List<System.Threading.Tasks.Task>();
                    foreach (var objects in itemGroup)
                    {

                        // Cancellation is checked before each node is queued. A node that was
                        // queued before cancellation is still handed to AbortableTask.RunAbortable
                        // along with the token.
                        if (!cancellationToken.IsCancellationRequested)
                        {

                            #region NewCode
                            taskList.Add(System.Threading.Tasks.Task.Run(() => AbortableTask.RunAbortable(() => GetBacnetDeviceOrObjectProperties(objects, bacnetClient, engineeringToolView), cancellationToken)));
                            #endregion
                        }
                    }
                    // The next group starts only after every task of this group has finished.
                    await System.Threading.Tasks.Task.WhenAll(taskList.ToArray());
                }
            });

        }



        /// <summary>
        /// Works like the overload above, but each node is passed to the reScanProperties overload
        /// of GetBacnetDeviceOrObjectProperties.
        /// </summary>
        public static System.Threading.Tasks.Task ScanObjectsOrDevice(List<List<TreeViewData>> objectsList, BacnetClient bacnetClient, System.Threading.CancellationToken cancellationToken, EngineeringToolView engineeringToolView, bool reScanProperties)
        {
            return System.Threading.Tasks.Task.Run(async () =>
            {
                foreach (var itemGroup in objectsList)
                {
                    var taskList = new List<System.Threading.Tasks.Task>();
                    foreach (var objects in itemGroup)
                    {

                        if (!cancellationToken.IsCancellationRequested)
                        {
                            // Without a rescan, only nodes that Utilities.IsObjectScanned accepts
                            // are queued, and skipped nodes start no task at all.
                            if (reScanProperties)
                            {
                                #region NewCode
                                taskList.Add(System.Threading.Tasks.Task.Run(() => AbortableTask.RunAbortable(() => GetBacnetDeviceOrObjectProperties(objects, bacnetClient, engineeringToolView), cancellationToken)));
                                #endregion
                            }
                            else if (Utilities.IsObjectScanned(objects))
                            {
                                #region NewCode
                                taskList.Add(System.Threading.Tasks.Task.Run(() => AbortableTask.RunAbortable(() => GetBacnetDeviceOrObjectProperties(objects, bacnetClient, engineeringToolView), cancellationToken)));
                                #endregion

                            }
                        }
                    }
                    await System.Threading.Tasks.Task.WhenAll(taskList.ToArray());
                }
            });

        }

        #endregion


    }
}
