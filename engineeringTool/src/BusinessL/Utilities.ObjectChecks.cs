/*
 * Gathers the object nodes under selected BACnet device nodes of the tree, and answers many small
 * yes-or-no and formatting questions for tree view, drag-and-drop, trend and logging code.
 * CollectObject sends each selected node, by its property.type, to DeviceCollectObject,
 * MstpDeviceCollectObject or TypeDeviceCollectObject. These pass one shared ObservableCollection
 * down the levels and return it, so every level appends to the same list. The collection and
 * selection checks run on a pool thread through Task.Run and log any exception instead of
 * throwing. Many other helpers are stateless checks or string builders that turn failures into
 * false, 0 or an empty string. AddLanNodeUnderTrendDevice changes the tree, and it does so through
 * the application's dispatcher.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO.BACnet;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Web;

namespace engineeringTool.BusinessL
{
    public static partial class Utilities
    {
        /// <summary>
        /// Runs on a pool thread and returns a List copy of the gathered nodes; the type of each
        /// selected key decides how deep the walk goes. A BACnet IP key yields the grandchildren
        /// reached through its SMTP children and the great-grandchildren reached through its MSTP
        /// children. An MSTP key yields its grandchildren, an SMTP key yields its own children, and
        /// a JACE key yields itself. Keys of any other type add nothing. Nothing removes
        /// duplicates, so selecting a device and one of its descendants can list a node twice.
        /// </summary>
        public static Task<List<TreeViewData>> CollectObject(Dictionary<TreeViewData, string> selectedScannedBacnetDevice, BACnetClientProcess bACnetClientProcess, bool wantReScannedObject = false)
        {
            return Task.Run<List<TreeViewData>>(() =>
            {
                // This is the one collection that every helper below appends to and hands back.
                // The reassignments keep the same instance, because the shown helpers return the
                // list they were given.
                ObservableCollection<TreeViewData> objectList = new ObservableCollection<TreeViewData>();
                // An exception from any node stops the walk but is only logged. The caller then
                // gets the nodes gathered up to that point instead of a failure.
                try
                {
                    foreach (var treeViewData in selectedScannedBacnetDevice.Keys)
                    {
                        // 1- BacnetIp Device
                        // 2- BacnetMstp Device
                        // 3- SMTPDevice
                        // 4- JacePlusPlus Device
                        // 994- MelvobexBacnetIp Device
                        // 993- MelvobexBacnetMstp Device
                        // 997- MelvobexSMTPDevice
                        // 996- MelvobexJacePlusPlus Device

                        if (treeViewData.property.type == (int)ControllerTypes.BACNET_IP_NETWORK ||
                            treeViewData.property.type == (int)ControllerTypes.MELVOBEX_BACNET_IP_NETWORK)
                        {
                            // For a BACnet IP key only its SMTP and MSTP children are walked, so
                            // nodes of other types directly under the IP node are not collected.
                            objectList = DeviceCollectObject(treeViewData, objectList, bACnetClientProcess, wantReScannedObject);
                        }
                        //mstp device
                        else if (treeViewData.property.type == (int)ControllerTypes.BACNET_IP_MSTP_NETWORK ||
                            treeViewData.property.type == (int)ControllerTypes.MELVOBEX_BACNET_IP_MSTP_NETWORK)
                        {
                            objectList = MstpDeviceCollectObject(treeViewData, objectList, bACnetClientProcess, wantReScannedObject);
                        }
                        else if (treeViewData.property.type == (int)ControllerTypes.SMTP_NETWORK ||
                                treeViewData.property.type == (int)ControllerTypes.MELVOBEX_BACNET_SMTP_NETWORK)
                        {
                            objectList = TypeDeviceCollectObject(treeViewData, objectList, bACnetClientProcess, wantReScannedObject);
                        }
                        else if (treeViewData.property.type == (int)ControllerTypes.JACE_7_PLUS_PLUS ||
                                 treeViewData.property.type == (int)ControllerTypes.MELVOBEX_BACNET_JACE_7_PLUS_PLUS_NETWORK)
                        {
                            // With wantReScannedObject set, an unscanned JACE node is always kept.
                            // A node that was scanned before is kept only if a fresh property read
                            // returns at least one entry, the same rule TypeDeviceCollectObject
                            // applies to object nodes.
                            if (wantReScannedObject == false)
                            {
                                objectList.Add(treeViewData);
                            }
                            else
                            {
                                if (IsObjectScanned(treeViewData) == false)
                                {
                                    objectList.Add(treeViewData);
                                }
                                else
                                {
                                    // This property read returns its list directly inside the
                                    // task, so a slow device delays the whole collection.
                                    List<bacnetDeviceAndObjectProperties> bacnetProperties = bACnetClientProcess.GetBacnetDeviceOrObjectPropertiesWithoutAsync(treeViewData);
                                    if (bacnetProperties.Count > 0)
                                    {
                                        objectList.Add(treeViewData);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
                }
                // ToList copies the collection, so the List the caller receives is separate from
                // the collection the helpers filled.
                return objectList.ToList();
            });
        }

        /// <summary>
        /// Does the same walk as the dictionary overload, but over a collection, where the same
        /// node may appear more than once. It returns the filled ObservableCollection itself
        /// instead of a copy. JACE keys are handled here too and add the key node itself.
        /// </summary>
        public static Task<ObservableCollection<TreeViewData>> CollectObject(ObservableCollection<TreeViewData> selectedScannedBacnetDevice, BACnetClientProcess bACnetClientProcess, bool wantReScannedObject = false)
        {
            return Task.Run<ObservableCollection<TreeViewData >> (() =>
            {
                ObservableCollection<TreeViewData> objectList = new ObservableCollection<TreeViewData>();
                try
                {
                    foreach (var treeViewData in selectedScannedBacnetDevice)
                    {
                        // 1- BacnetIp Device
                        // 2- BacnetMstp Device
                        // 3- SMTPDevice
                        // 994- MelvobexBacnetIp Device
                        // 993- MelvobexBacnetMstp Device
                        // 997- MelvobexSMTPDevice


                        if (treeViewData.property.type == (int)ControllerTypes.BACNET_IP_NETWORK ||
                            treeViewData.property.type == (int)ControllerTypes.MELVOBEX_BACNET_IP_NETWORK)
                        {
                            objectList = DeviceCollectObject(treeViewData, objectList, bACnetClientProcess, wantReScannedObject);
                        }

                        //mstp device
                        else if (treeViewData.property.type == (int)ControllerTypes.BACNET_IP_MSTP_NETWORK ||
                                 treeViewData.property.type == (int)ControllerTypes.MELVOBEX_BACNET_IP_MSTP_NETWORK)
                        {
                            objectList = MstpDeviceCollectObject(treeViewData, objectList, bACnetClientProcess, wantReScannedObject);
                        }
                        else if (treeViewData.property.type == (int)ControllerTypes.SMTP_NETWORK ||
                                 treeViewData.property.type == (int)ControllerTypes.MELVOBEX_BACNET_SMTP_NETWORK)
                        {
                            objectList = TypeDeviceCollectObject(treeViewData, objectList, bACnetClientProcess, wantReScannedObject);
                        }
                        else if (treeViewData.property.type == (int)ControllerTypes.JACE_7_PLUS_PLUS ||
                                 treeViewData.property.type == (int)ControllerTypes.MELVOBEX_BACNET_JACE_7_PLUS_PLUS_NETWORK)
                        {
                            if (wantReScannedObject == false)
                            {
                                objectList.Add(treeViewData);
                            }
                            else
                            {
                                if (IsObjectScanned(treeViewData) == false)
                                {
                                    objectList.Add(treeViewData);
                                }
                                else
                                {
                                    List<bacnetDeviceAndObjectProperties> bacnetProperties = bACnetClientProcess.GetBacnetDeviceOrObjectPropertiesWithoutAsync(treeViewData);
                                    if (bacnetProperties.Count > 0)
                                    {
                                        objectList.Add(treeViewData);
                                    }
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
                }
                // Returns the same instance the helpers appended to, so the caller can bind or
                // change it directly.
                return objectList;
            });
        }

        /// <summary>
        /// Walks only the direct children of a BACnet IP node. SMTP children add their own
        /// children, MSTP children go one level deeper through MstpDeviceCollectObject, and
        /// children of any other type are skipped. objectList is filled in place and returned.
        /// </summary>
        public static ObservableCollection<TreeViewData> DeviceCollectObject(TreeViewData items, ObservableCollection<TreeViewData> objectList,BACnetClientProcess bACnetClientProcess, bool wantReScannedObject = false)
        {
            foreach (var childNode in items.childNodes)
            {
                if (childNode.property.type == (int)ControllerTypes.SMTP_NETWORK ||
                    childNode.property.type == (int)ControllerTypes.MELVOBEX_BACNET_SMTP_NETWORK)
                {
                    objectList = TypeDeviceCollectObject(childNode, objectList, bACnetClientProcess, wantReScannedObject);
                }
                else if (childNode.property.type == (int)ControllerTypes.BACNET_IP_MSTP_NETWORK ||
                         childNode.property.type == (int)ControllerTypes.MELVOBEX_BACNET_IP_MSTP_NETWORK)
                {
                    objectList = MstpDeviceCollectObject(childNode, objectList, bACnetClientProcess, wantReScannedObject);
                }
            } 
            return objectList;
        }

        /// <summary>
        /// Treats every child of the MSTP node as a type folder and adds that child's children,
        /// without checking the child's own type. For example, an MSTP node with two children
        /// holding three and two entries appends five nodes.
        /// </summary>
        public static ObservableCollection<TreeViewData> MstpDeviceCollectObject(TreeViewData items, ObservableCollection<TreeViewData> objectList, BACnetClientProcess bACnetClientProcess, bool wantReScannedObject = false)
        {
            foreach (var childNode in items.childNodes)
            {
                objectList = TypeDeviceCollectObject(childNode, objectList, bACnetClientProcess, wantReScannedObject);
            }

            return objectList;
        }

        /// <summary>
        /// This is the last step of the walk: it appends each direct child of items to objectList.
        /// With wantReScannedObject false every child is added. With it true, an unscanned child is
        /// added, and a scanned one only when GetBacnetDeviceOrObjectPropertiesWithoutAsync returns
        /// a non-empty list, which costs one device read per scanned child.
        /// </summary>
        public static ObservableCollection<TreeViewData> TypeDeviceCollectObject(TreeViewData items, ObservableCollection<TreeViewData> objectList, BACnetClientProcess bACnetClientProcess, bool wantReScannedObject=false)
        {
            foreach (var chidNode in items.childNodes)
            {
                if (wantReScannedObject == false)
                {
                    objectList.Add(chidNode);
                }
                else
                {
                    if (IsObjectScanned(chidNode) == false)
                    {
                        objectList.Add(chidNode);
                    }
                    else
                    {
                        List<bacnetDeviceAndObjectProperties> bacnetProperties = bACnetClientProcess.GetBacnetDeviceOrObjectPropertiesWithoutAsync(chidNode);
                        if (bacnetProperties.Count > 0)
                        {
                            objectList.Add(chidNode);
                        }
                    }
                }
            }
            return objectList;
        }

        /// <summary>
        /// Counts entries whose aggregationType is above zero, so zero or negative types are not
        /// counted. A null or empty list gives 0, and types 0, 2 and 1 give 2. An exception is
        /// logged and the count reached so far is returned.
        /// </summary>
        public static int CheckAggregationCount(List<Aggregations> aggregations)
        {
            int aggregationCount = 0;
            
            try
            {
                if(aggregations != null)
                {
                    if(aggregations.Count > 0)
                    {
                        foreach(Aggregations aggregation in aggregations)
                        {
                            if(aggregation.aggregationType > 0)
                            {
                                aggregationCount++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
            }

            return aggregationCount;
        }

        /// <summary>
        /// Frame 0 is this method, so frame 1 is the method that called it. The name plus "- "
        /// serves as a log prefix, for example "UpdateTrendDeviceName- ". A failure to read the
        /// frame gives an empty string, so logging code can join the result without a check.
        /// </summary>
        public static string GetCurrentMethodName()
        {
            try
            {
                var st = new StackTrace();
                var sf = st.GetFrame(1);

                return sf.GetMethod().Name+ "- ";
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message);
                return string.Empty;
            }
        }

        public static string JsonSerializerSettings(object rootClass)
        {
            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Ignore,
                StringEscapeHandling = StringEscapeHandling.EscapeHtml
            };

            var jsonRequestData = JsonConvert.SerializeObject(
                rootClass,
                settings);

            return jsonRequestData;
        }

        /// <summary>
        /// Climbs the visual tree from source until it reaches a TreeViewItem; source itself is
        /// returned if it already is one. Reaching the root without finding one returns null, and
        /// so does a null source.
        /// </summary>
        public static TreeViewItem VisualUpwardSearch(DependencyObject source)
        {
            while (source != null && !(source is TreeViewItem))
                source = VisualTreeHelper.GetParent(source);

            return source as TreeViewItem;
        }

        /// <summary>
        /// Reports one controller type for the selection, chosen by key order. An SMTP or JACE key,
        /// plain or MELVOBEX, ends the scan and wins. BACnet IP and MSTP keys overwrite each other,
        /// so the last one seen counts, and other types leave the value alone. For example, keys
        /// IP, MSTP, SMTP give SMTP_NETWORK; keys MSTP, IP give BACNET_IP_NETWORK; no matching key
        /// gives 0.
        /// </summary>
        public static Task<int> CheckDeviceInSelectedItem(Dictionary<TreeViewData, string> selectedScannedBacnetDeviceItemsForMove)
        {
            return Task.Run<int> (() =>
            {
                int deviceNumber = 0;
                try
                {
                    foreach (var selectedItem in selectedScannedBacnetDeviceItemsForMove.Keys)
                    {
                        if (selectedItem.property.type == (int)ControllerTypes.BACNET_IP_NETWORK)
                        {
                            deviceNumber = (int)ControllerTypes.BACNET_IP_NETWORK;
                        }
                        else if (selectedItem.property.type == (int)ControllerTypes.BACNET_IP_MSTP_NETWORK)
                        {
                            deviceNumber = (int)ControllerTypes.BACNET_IP_MSTP_NETWORK;
                        }
                        else if (selectedItem.property.type == (int)ControllerTypes.SMTP_NETWORK)
                        {
                            deviceNumber = (int)ControllerTypes.SMTP_NETWORK;
                            // Breaking here makes the first SMTP or JACE key decisive, so keys
                            // after it are never looked at.
                            break;
                        }
                        else if(selectedItem.property.type == (int)ControllerTypes.JACE_7_PLUS_PLUS)
                        {
                            deviceNumber = (int)ControllerTypes.JACE_7_PLUS_PLUS;
                            break;
                        }
                        else if (selectedItem.property.type == (int)ControllerTypes.MELVOBEX_BACNET_IP_NETWORK)
                        {
                            deviceNumber = (int)ControllerTypes.MELVOBEX_BACNET_IP_NETWORK;
                        }
                        else if (selectedItem.property.type == (int)ControllerTypes.MELVOBEX_BACNET_IP_MSTP_NETWORK)
                        {
                            deviceNumber = (int)ControllerTypes.MELVOBEX_BACNET_IP_MSTP_NETWORK;
                        }
                        else if (selectedItem.property.type == (int)ControllerTypes.MELVOBEX_BACNET_SMTP_NETWORK)
                        {
                            deviceNumber = (int)ControllerTypes.MELVOBEX_BACNET_SMTP_NETWORK;
                            break;
                        }
                        else if (selectedItem.property.type == (int)ControllerTypes.MELVOBEX_BACNET_JACE_7_PLUS_PLUS_NETWORK)
                        {
                            deviceNumber = (int)ControllerTypes.MELVOBEX_BACNET_JACE_7_PLUS_PLUS_NETWORK;
                            break;
                        }
                    }
                }
                catch(Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
                }
                return deviceNumber;
            });
        }
        
        /// <summary>
        /// True exactly when the selection holds at least one SMTP or JACE key and no BACnet IP or
        /// MSTP key, plain or MELVOBEX. An IP or MSTP key sets false and stops the scan wherever it
        /// sits, even after an SMTP key set true. Other types change nothing, and an empty
        /// selection gives false. For example, SMTP then JACE give true, while SMTP then IP give
        /// false.
        /// </summary>
        public static Task<bool> CheckObjectAndTypeInSelectedItem(Dictionary<TreeViewData, string> selectedScannedBacnetDeviceItemsForMove)
        {
            return Task.Run<bool> (() =>
            {
                bool areObjectTypeSelected = false;
                try
                {
                    foreach (var selectedItem in selectedScannedBacnetDeviceItemsForMove.Keys)
                    {
                        if (selectedItem.property.type == (int)ControllerTypes.BACNET_IP_NETWORK ||
                            selectedItem.property.type == (int)ControllerTypes.MELVOBEX_BACNET_IP_NETWORK)
                        {
                            areObjectTypeSelected = false;
                            break;
                        }
                        else if (selectedItem.property.type == (int)ControllerTypes.BACNET_IP_MSTP_NETWORK ||
                                 selectedItem.property.type == (int)ControllerTypes.MELVOBEX_BACNET_IP_MSTP_NETWORK)
                        {
                            areObjectTypeSelected = false;
                            break;
                        }
                        else if (selectedItem.property.type == (int)ControllerTypes.SMTP_NETWORK ||
                                 selectedItem.property.type == (int)ControllerTypes.MELVOBEX_BACNET_SMTP_NETWORK)
                        {
                            areObjectTypeSelected = true;
                        }
                        else if (selectedItem.property.type == (int)ControllerTypes.JACE_7_PLUS_PLUS ||
                                 selectedItem.property.type == (int)ControllerTypes.MELVOBEX_BACNET_JACE_7_PLUS_PLUS_NETWORK)
                        {
                            areObjectTypeSelected = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
                }

                return (areObjectTypeSelected);
            });
        }

        /// <summary>
        /// Dragging is allowed between different melvobexId values. Within the same melvobexId it
        /// is allowed only to a different container. Only spaces are trimmed before comparing, so "
        /// A" and "A" count as equal. Both ids must be non-null, because nothing here catches a
        /// null.
        /// </summary>
        public static bool CheckContainerDragCondition(TreeViewData dragI, TreeViewData targetI)
        {
            bool checkDrag = false;
            if (dragI.property.melvobexId.Trim(' ') == targetI.property.melvobexId.Trim(' '))
            {
                if (dragI.property.containerId.Trim(' ')!= targetI.property.containerId.Trim(' '))
                {
                    checkDrag = true;
                }
            }
            else
            {
                checkDrag = true;
            }
            return checkDrag;
        }

        /// <summary>
        /// Matches an enum name such as OBJECT_ANALOG_INPUT, case-sensitively, against ten kinds:
        /// analog, binary and multi-state input, output and value, plus schedule. A null or
        /// differently cased string gives false. CheckAnalogAndMultistateObjectType and
        /// CheckBinaryObjectType split this same set into seven kinds and three.
        /// </summary>
        public static bool CheckObjectType(string objectType)
        {
            bool isValid = false;
            if (objectType == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_SCHEDULE.ToString())
            {
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// Accepts the same ten kinds as CheckObjectType, but given as the decimal text of the
        /// enum's numeric value. The match is exact, so text with leading zeros, a sign or spaces
        /// fails.
        /// </summary>
        public static bool CheckObjectTypeId(string objectType)
        {
            bool isValid = false;
            if (objectType == ((uint)BacnetObjectTypes.OBJECT_ANALOG_INPUT).ToString() ||
                      objectType == ((uint)BacnetObjectTypes.OBJECT_ANALOG_OUTPUT).ToString() ||
                      objectType == ((uint)BacnetObjectTypes.OBJECT_ANALOG_VALUE).ToString() ||
                      objectType == ((uint)BacnetObjectTypes.OBJECT_BINARY_INPUT).ToString() ||
                      objectType == ((uint)BacnetObjectTypes.OBJECT_BINARY_OUTPUT).ToString() ||
                      objectType == ((uint)BacnetObjectTypes.OBJECT_BINARY_VALUE).ToString() ||
                      objectType == ((uint)BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE).ToString() ||
                      objectType == ((uint)BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT).ToString() ||
                      objectType == ((uint)BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT).ToString() ||
                      objectType == ((uint)BacnetObjectTypes.OBJECT_SCHEDULE).ToString())
            {
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// Builds a header for a MELVOBEX device. Only the ETHERNET_HTTPS_BAI_ID connection model
        /// with a non-empty ipAddress gets the address appended, as name (ipAddress); every other
        /// case returns name unchanged. A null ipAddress makes Length throw, and the catch also
        /// returns name.
        /// </summary>
        public static string GetPostfixInMelvobexDeviceHeader(int value, string name, string ipAddress = "")
        {
            string postHeader = string.Empty;
            
            try
            {
                if ((int)MelvobexDevicesConnectionModel.ETHERNET_HTTPS_BAI_ID == value)
                {
                    if (ipAddress.Length > 0)
                    {
                        postHeader = name + " (" + ipAddress + ")";
                    }
                    else
                    {
                        postHeader = name;
                    }
                }
                else
                {
                    postHeader = name;
                }
            }
            catch (Exception)
            {
                postHeader = name;
            }

            return postHeader;
        }

        /// <summary>
        /// Accepts the analog and multi-state kinds and also schedule, matched by case-sensitive
        /// enum name; binary kinds are checked by CheckBinaryObjectType.
        /// </summary>
        public static bool CheckAnalogAndMultistateObjectType(string objectType)
        {
            bool isValid = false;
            if (objectType == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_SCHEDULE.ToString())
            {
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// True for the three binary kinds (input, output and value), matched by case-sensitive
        /// enum name; anything else, null included, gives false.
        /// </summary>
        public static bool CheckBinaryObjectType(string objectType)
        {
            bool isValid = false;
            if (objectType == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() ||
                      objectType == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString())
            {
                isValid = true;
            }

            return isValid;
        }

    

        /// <summary>
        /// Function return TreeViewData if match it's null
        /// </summary>
        public static TreeViewData CheckLanNodeUnderTrendDevice(TreeViewData trendDeviceFolder, int lanNumber)
        {
            // Searches direct children only and returns the first whose property.lanNumber equals
            // lanNumber, skipping children with a null property. A null folder, a null or empty
            // child list, or no match gives null.
            if (trendDeviceFolder != null && trendDeviceFolder.childNodes != null && trendDeviceFolder.childNodes.Count > 0)
            {
                foreach (TreeViewData data in trendDeviceFolder.childNodes)
                {
                    if (data.property != null && data.property.lanNumber == lanNumber)
                    {
                        return data;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Creates a LAN child node whose header is the TREND_LAN_NODE text followed by lanNo,
        /// typed TREND_LOG_CHILD_NODE in both property.type and types, and linked back to the
        /// folder. It does not look for an existing node with the same number;
        /// CheckLanNodeUnderTrendDevice can find one first. A null folder adds nothing and returns
        /// null.
        /// </summary>
        public static TreeViewData AddLanNodeUnderTrendDevice(TreeViewData trendDeviceFolder, int lanNo)
        {
            if (trendDeviceFolder != null)
            {
                TreeViewData treeLanNo = new TreeViewData();
                treeLanNo.headerName = FixStrings.TREND_LAN_NODE + lanNo;
                treeLanNo.modifiedHeaderName = FixStrings.TREND_LAN_NODE + lanNo;
                treeLanNo.property = new Property() { type = (int)ControllerTypes.TREND_LOG_CHILD_NODE, lanNumber = lanNo };
                treeLanNo.types = ((int)ControllerTypes.TREND_LOG_CHILD_NODE).ToString();
                treeLanNo.parentNode = trendDeviceFolder;

                // The add goes through the application's Dispatcher so the tree data is changed on
                // the UI thread even when this runs on a pool thread. Invoke waits for the add, so
                // the node is already in the folder when this method returns.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    trendDeviceFolder.childNodes.Add(treeLanNo);
                }));

                return treeLanNo;
            }
            return null;
        }
        /// <summary>
        /// Turns a trend log object type number into a display name. AI, AV, BI and BV come
        /// straight from FixStrings, while AO, BO and any other number go through
        /// GetBacnetObjectTypeByTypeId and ModifyObjectTypes. The input is logged to file first,
        /// and an exception gives an empty string.
        /// </summary>
        public static string UpdateTrendObjectTypeName(int type)
        {
            try
            {
                EtLogs.WriteLine(
                    FixStrings.TraceInformationString 
                    + GetCurrentMethodName() 
                    + type, FixStrings.LOG_IN_FILE);
                if (type == (int)TrendLogObjectType.AI)
                {
                    return FixStrings.AI;
                }
                else if (type == (int)TrendLogObjectType.AO)
                {
                    return ModifyObjectTypes(GetBacnetObjectTypeByTypeId(type));
                }
                else if (type == (int)TrendLogObjectType.AV)
                {
                    return FixStrings.AV;
                }
                else if (type == (int)TrendLogObjectType.BI)
                {
                    return FixStrings.BI;
                }
                else if (type == (int)TrendLogObjectType.BO)
                {
                    return ModifyObjectTypes(GetBacnetObjectTypeByTypeId(type));
                }
                else if (type == (int)TrendLogObjectType.BV)
                {
                    return FixStrings.BV;
                }
                else
                {
                    return ModifyObjectTypes(GetBacnetObjectTypeByTypeId(type));
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns true when list is not null, whatever its type or count, so an empty list also
        /// gives true.
        /// </summary>
        public static bool CheckObjectListNull(object list)
        {
            if (list != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when trendDevice is present. A null writes an information line to the log
        /// file and then returns false.
        /// </summary>
        public static bool CheckTrendDeviceNull(TrendDevice trendDevice)
        {
            if (trendDevice != null)
            {
                return true;
            }
            else
            {
                EtLogs.WriteLine(
                    FixStrings.TraceInformationString
                    + GetCurrentMethodName()
                    + "Received null trend device object.", FixStrings.LOG_IN_FILE);
                return false;
            }
        }

        /// <summary>
        /// Depth-first search for a node matching both LAN number and node number; only nodes with
        /// both a property and an otherControllerDetail can match. The current result is carried in
        /// pI through the recursion and returned, so starting with null gives null when nothing
        /// matches. A match at one level ends the scan of that level. A match found in a child's
        /// subtree does not end it, so a later match among the remaining items replaces it.
        /// </summary>
        public static TreeViewData GetTreeViewItemById(
            ObservableCollection<TreeViewData> root, int lanNumber, int nodeNumber, TreeViewData pI)
        {
            foreach (TreeViewData item in root)
            {
               
                if (item.property != null && item.otherControllerDetail != null 
                    && item.property.lanNumber == lanNumber && item.otherControllerDetail.nodeNumber == nodeNumber)
                {
                    pI = item;
                    break;
                }
                
                if (item.childNodes.Count > 0)
                {
                    pI = GetTreeViewItemById(item.childNodes, lanNumber, nodeNumber, pI);
                }
            }
            return pI;
            
        }

        /// <summary>
        /// Puts the node number in front of the name: name Pump and nodeNumber 12 give "O 12 -
        /// Pump". A null or space-only nodeNumber returns name unchanged. Only spaces are trimmed
        /// for the test, and the number is inserted untrimmed.
        /// </summary>
        public static string UpdateTrendDeviceName(string name, string nodeNumber) 
        {
            try
            {
                if (nodeNumber != null && nodeNumber.Trim(' ').Length > 0)
                {
                    return "O " + nodeNumber + " - " + name;
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);               
            }
            return name;
        }

        /// <summary>
        /// Builds the Property shared by trend nodes, with instanceId set to the same value as id.
        /// Every argument is optional, so an empty call gives empty strings and type 0.
        /// </summary>
        public static Property SetTrendCommanProperty(string id="", string ipAddress="", string deviceId="", string port="", int type=0)
        {
            Property property = new Property() 
            { 
                id = id, 
                deviceId = deviceId,
                ipAddress = ipAddress,
                port = port,
                type = type, 
                instanceId = id
            };
            return property;
        }

        /// <summary>
        /// Appends the instance id after " : ", so Temp and 5 give "Temp : 5".
        /// </summary>
        public static string ModifyObjectName(string input, string instanceId)
        {
            string modifyName = input + " : " + instanceId;
            return modifyName;
        }

        /// <summary>
        /// Sleeps on a pool thread, so awaiting the task delays the caller without blocking the
        /// calling thread. Timeout.Infinite (-1) never completes, and other negative values fault
        /// the task.
        /// </summary>
        public static Task WaitThread(int milisecond)
        {
            return Task.Run(() =>
            {
                Thread.Sleep(milisecond);
            });
        }


        /// <summary>
        /// Maps the MELVOBEX BACnet IP and MSTP types to their plain types. Every other value, the
        /// plain types included, returns -1, so callers must treat -1 as not mapped.
        /// </summary>
        public static int GetActualControllerTypeFromCustomType(int customerControllerType)
        {
            if (customerControllerType == (int)ControllerTypes.MELVOBEX_BACNET_IP_NETWORK)
            {
                return (int)ControllerTypes.BACNET_IP_NETWORK;
            }
            else if (customerControllerType == (int)ControllerTypes.MELVOBEX_BACNET_IP_MSTP_NETWORK)
            {
                return (int)ControllerTypes.BACNET_IP_MSTP_NETWORK;
            }
            else
            {
                return -1;
            }
            
        }

      
        /// <summary>
        /// Returns the TrendDevice already attached to the node when there is one. Otherwise it
        /// builds a new one from the node's IP address, node number and port list. The new device
        /// is returned but not stored on the node, so each call for such a node builds a fresh one.
        /// A node with no ports logs a message and gives null, as do a null node and any exception;
        /// an exception logs its stack trace to file and its message to file and window.
        /// </summary>
        public static TrendDevice CreateTrendDevice(TreeViewData treeViewData)
        {
            try
            {
                if (treeViewData != null)
                {
                    if (treeViewData.otherControllerDetail == null || (treeViewData.otherControllerDetail != null && treeViewData.otherControllerDetail.trendDevice == null))
                    {
                        TrendDevice trenddevice = new TrendDevice();
                        trenddevice.setIp(treeViewData.property.ipAddress);
                        if (treeViewData.otherControllerDetail.ports != null && treeViewData.otherControllerDetail.ports.Count > 0)
                        {
                            trenddevice.setNode(treeViewData.otherControllerDetail.nodeNumber);
                            foreach (TrendPort port in treeViewData.otherControllerDetail.ports)
                            {
                                trenddevice.addPort(port.port, port.isUsed, port.cnc);
                            }
                            return trenddevice;
                        }
                        else
                        {
                            EtLogs.WriteLine(FixStrings.TraceInformationString + GetCurrentMethodName() + treeViewData.headerName + " Port is not available.", FixStrings.LOG_IN_FILE);
                            return null;
                        }
                    }
                    else
                    {
                        return treeViewData.otherControllerDetail.trendDevice;
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(FixStrings.TraceInformationString + GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }
            return null;
        }
       
        /// <summary>
        /// Turns the decimal text of a TrendLogObjectControllerType into its value. Only the exact
        /// text of BACNET_MSTP_DEVICE gives MSTP; anything else, including null or unknown numbers,
        /// gives BACNET_IP_DEVICE.
        /// </summary>
        public static int GetObejctControllerType(string type)
        {
            int controllerType = (int)TrendLogObjectControllerType.BACNET_IP_DEVICE;
            try
            {
                if (type == ((int)TrendLogObjectControllerType.BACNET_MSTP_DEVICE).ToString())
                {
                    controllerType = (int)TrendLogObjectControllerType.BACNET_MSTP_DEVICE;
                }

                if (type == ((int)TrendLogObjectControllerType.BACNET_IP_DEVICE).ToString())
                {
                    controllerType = (int)TrendLogObjectControllerType.BACNET_IP_DEVICE;
                }

                return controllerType;
            }
            catch (Exception)
            {
                return controllerType;
            }
        } 
        
        /// <summary>
        /// Turns null into an empty string; whitespace-only text is returned unchanged.
        /// </summary>
        public static String CheckStringNullOrEmpty(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            return value;
        }

        /// <summary>
        /// Both outcomes of the UserDetail check call FirstLetterOfEachString(name), so the result
        /// is that call's value. An exception from either call gives an empty string.
        /// </summary>
        public static string GetUserName(string name)
        {
            string userName = string.Empty;
            
            try
            {
                userName = ((UserDetail.GetUserName().Trim().Length > 0)?
                        FirstLetterOfEachString(name)
                        : FirstLetterOfEachString(name));
            }
            catch (Exception)
            {
                return userName;
            }

            return userName;
        }

        /// <summary>
        /// True only for a top-level container, meaning an empty parentContainerId, whose type is
        /// equipment, system, installation or group. Composite also counts when
        /// defaultConpositeType equals the lower-case name of CategoryType.SYSTEM. That comparison
        /// is case-sensitive, so mixed case fails. A null parentContainerId throws on Length, and
        /// the catch returns false.
        /// </summary>
        public static bool CheckContainerTypeForCategoryAndGroupView(string parentContainerId, int containerType, string defaultConpositeType)
        {
            bool isContainerTypeValid = false;
            try
            {
                if (parentContainerId.Length <= 0 &&
                    (containerType == ((int)ContainerTypeIds.EQUIPMENT_TYPE) ||
                    containerType == ((int)ContainerTypeIds.SYSTEM_TYPE) ||
                    containerType == ((int)ContainerTypeIds.INSTALLATION_TYPE) ||
                    containerType == ((int)ContainerTypeIds.GROUP_TYPE) ||
                    (containerType == ((int)ContainerTypeIds.COMPOSITE_TYPE) &&
                    defaultConpositeType == CategoryType.SYSTEM.ToString().ToLower())))
                {
                    isContainerTypeValid = true;
                }
                return isContainerTypeValid;
            }
            catch (Exception)
            {
                return isContainerTypeValid;
            }
        }

        /// <summary>
        /// Returns objValue.ToString(), or an empty string for null or when ToString throws.
        /// </summary>
        public static string GetStringValueOfObject(object objValue)
        {
            string strValue = string.Empty;
            try
            {
                if (objValue != null)
                {
                    strValue = objValue.ToString();
                }
                return strValue;
            }
            catch (Exception)
            {
                return strValue;
            }
        }

        /// <summary>
        /// Parses the object's text with int.Parse: "42" gives 42, while null, "4.2", non-numeric
        /// text or a number beyond the int range all give 0. A real 0 and a failure therefore
        /// return the same value.
        /// </summary>
        public static int ConvertObjectValueToInteger(object objValue)
        {
            int intValue = 0;
            try
            {
                if (objValue != null)
                {
                    intValue = int.Parse(objValue.ToString());
                }
                return intValue;
            }
            catch (Exception)
            {
                return intValue;
            }
        }

        /// <summary>
        /// True when every child of the target has the same objectProperty.type as dragObjectType,
        /// and a target with no children gives true. One mismatch sets false and nothing sets it
        /// back. An exception returns the value decided so far, which is still true if it happens
        /// before any mismatch.
        /// </summary>
        public static bool CheckDragObjectTypeInTreeView(TreeViewData targetTreeView, string dragObjectType)
        {
            bool isValidObjectType = true;
            try
            {
                foreach (TreeViewData childItem in targetTreeView.childNodes)
                {
                    if (childItem.objectProperty.type != dragObjectType)
                    {
                        isValidObjectType = false;
                    }
                }
                return isValidObjectType;
            }
            catch (Exception)
            {
                return isValidObjectType;
            }
        }

        /// <summary>
        /// Returns the chosen aggregation's type as text, or an empty string when
        /// selectedAggregation is null or reading it throws.
        /// </summary>
        public static string GetAggregationType(AggregationTypes selectedAggregation)
        {
            string strType = string.Empty;
            try
            {
                if (selectedAggregation!=null)
                {
                    strType = selectedAggregation.type.ToString();
                }

                return strType;
            }
            catch (Exception)
            {
                return strType;
            }
        }

        /// <summary>
        /// Matches the decimal text of five AggregationType values: total on, percent on, percent
        /// off, total off and state change count. Any other text, null included, gives false.
        /// </summary>
        public static bool CheckObjectAggregationType(string aggregationType)
        {
            bool isValid = false;

            try
            {
                if (((int)AggregationType.TOTAL_ON).ToString() == aggregationType ||
                   ((int)AggregationType.PERCENT_ON).ToString() == aggregationType ||
                   ((int)AggregationType.PERCENT_OFF).ToString() == aggregationType ||
                   ((int)AggregationType.TOTAL_OFF).ToString() == aggregationType ||
                   ((int)AggregationType.STATE_CHANGE_COUNT).ToString() == aggregationType)
                {
                    isValid = true;
                }

                return isValid;
            }
            catch (Exception)
            {
                return isValid;
            }
        }

        /// <summary>
        /// True (the paste is refused) when pasting into the Mivono tree a template or meter
        /// container (the meter kinds of ContainerTypeIds and 7, the template). A null container gives false.
        /// </summary>
        public static bool CheckCopyPasteContainerType(TreeViewData copyContainerData, int deviceActionOn)
        {
            bool result = false;
            try
            {
                // Any deviceActionOn other than MIVONO_DEVICE returns false whatever the container
                // type. A node with a null property throws here, and the catch returns false.
                if(copyContainerData!=null && deviceActionOn == (int)DeviceActionOn.MIVONO_DEVICE)
                {
                    if (copyContainerData.property.type == (int)ContainerTypeIds.EQUIPMENT_TYPE ||
                        copyContainerData.property.type == (int)ContainerTypeIds.SYSTEM_TYPE ||
                        copyContainerData.property.type == (int)ContainerTypeIds.COMPOSITE_TYPE ||
                        copyContainerData.property.type == (int)ContainerTypeIds.LOOP_TYPE ||
                        copyContainerData.property.type == (int)ContainerTypeIds.INSTALLATION_TYPE ||
                        copyContainerData.property.type == (int)ContainerTypeIds.GROUP_TYPE||
                        copyContainerData.property.type == 7)
                    {
                        result = true;
                    }
                }
                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }

        /// <summary>
        /// Searches the list in order for a device whose deviceClientId equals deviceClientId,
        /// using case-sensitive string equality, and returns true at the first match. A null list,
        /// an empty list or no match gives false.
        /// </summary>
        public static bool CheckMelvobexDevices(List<MelvobexDevices> melvobexDevices, string deviceClientId)
        {
            bool result = false;
            try
            {
                if (melvobexDevices != null)
                {
                    foreach(MelvobexDevices melvobexDevice in melvobexDevices)
                    {
                        if(melvobexDevice.deviceClientId == deviceClientId)
                        {
                            result = true;
                            return result;
                        }
                    }
                }
                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }

        public static string GetBAIDorMelvobexIdFromUserId(string deviceEmailIdOrClientId)
        {
            
            try
            {
                
                if (deviceEmailIdOrClientId != null && deviceEmailIdOrClientId.Trim(' ').Length > 0)
                {
                    var userIdArray = deviceEmailIdOrClientId.Split('@');
                    return userIdArray[0];
                }
                return string.Empty;
            }
            catch (Exception ex)
            {

                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
                return string.Empty;
            }
        }

    }
    /// <summary>
    /// Container type ids checked by CheckCopyPasteContainerType and
    /// CheckContainerTypeForCategoryAndGroupView: the meter kinds a tree node's property.type
    /// carries (Utilities.ContainerTypeId).
    /// </summary>
    public enum ContainerTypeIds
    {
        /// <summary>
        /// Each member takes its number from a CustomEnumOfMelvobexMapping member, so these
        /// container ids follow that enum. Changing it changes the values that every check above
        /// compares property.type with.
        /// </summary>
        EQUIPMENT_TYPE = CustomEnumOfMelvobexMapping.THREE_PHASE_ELECTRIC_METER,
        SYSTEM_TYPE = CustomEnumOfMelvobexMapping.SINGLE_PHASE_GAS_METER,
        COMPOSITE_TYPE = CustomEnumOfMelvobexMapping.SINGLE_PHASE_WATER_METER,
        LOOP_TYPE = CustomEnumOfMelvobexMapping.SINGLE_PHASE_HEAT_METER,
        INSTALLATION_TYPE = CustomEnumOfMelvobexMapping.HYBRID_METER,
        GROUP_TYPE = CustomEnumOfMelvobexMapping.SINGLE_PHASE_ELECTRIC_METER
    }
}
