using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Dynamic;
using System.IO.BACnet;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace engineeringTool.BusinessL
{
    public static partial class Utilities
    {
        /// <summary>
        ///     For setting value to object property
        /// </summary>
        /// <returns>Object Property value</returns>
        public static ObjectProperty
                                 SetObjectProperty(string objectId = "", string objectName = "", string modifiedObjectName = "", string value = "", string max = "", string min = "", string unit = "", string types = "", List<MappingBacnetItemProperty> mappingDeviceProperties = null, string id = "")
        {
            // The mapping list is stored by reference, so later changes to it through either
            // holder are seen by both.
            var objProperty = new ObjectProperty
            {
                id = id,
                objectId = objectId,
                objectName = objectName,
                modifiedOName = modifiedObjectName,
                value = value,
                max = max,
                min = min,
                unit = unit,
                type = types,
                itemProperties = mappingDeviceProperties
            };
            return objProperty;
        }

        /// <summary>
        ///     For setting value to object property, with the full property text and the Mivono
        ///     display settings (decimal places, increment, readability, limits) and the object
        ///     controller type. The settings after id may be left out.
        /// </summary>
        /// <returns>Object Property value</returns>
        public static ObjectProperty SetObjectProperty(string objectId, string objectName, string modifiedObjectName, string value, string max, string min, string unit, string types, string allObjectProperties,
            string id, string bDecimalplace = "", string bIncrement = "", bool bIsReadable = false, double bMaxValue = 0, double bMinValue = 0, int objectControllerType = 0)
        {
            return engineeringTool.Services.TreeViewDataPropertyService.SetObjectProperty(objectId, objectName, modifiedObjectName, value, max, min, unit, types, allObjectProperties,
                id, bDecimalplace, bIncrement, bIsReadable, bMaxValue, bMinValue, objectControllerType);
        }

        /// <summary>
        ///     For setting value to the common property of a tree node. The four flags are taken
        ///     positionally from the callers and have no field on Property, like the last
        ///     argument (an id the callers repeat); isSave, type and the ids are stored.
        /// </summary>
        /// <returns>Property value</returns>
        public static Property SetCommanProperty(string id, string melvobexId, string containerId, string instanceId, string ipAddress, string deviceId, string port, bool flag1, bool flag2, bool flag3, bool flag4, int types, string description, string comment, bool isSave, string serverId = "", string clientId = "", string templateClientId = "", string templateId = "", string mappedId = "")
        {
            return engineeringTool.Services.TreeViewDataPropertyService.SetCommanProperty(id, melvobexId, containerId, instanceId, ipAddress, deviceId, port, types, description, comment, isSave, serverId, clientId, templateClientId, templateId, 0);
        }

        /// <summary>
        /// For setting Object unit value
        /// </summary>
        /// <param name="objectUnitCategoryId">Selected Unit category id</param>
        /// <param name="objectUnitId">Selelected unit id</param>
        /// <returns>Return Object of Unit</returns>
        public static ObjectUnit SetObjectUnit(string objectUnitCategoryId, string objectUnitId)
        {
            var objectUnit = new ObjectUnit();
            try
            {
                // Both ids have to be non-blank after trimming spaces, or the unit is returned
                // empty. A null argument throws inside the try, and an empty unit is returned.
                if (objectUnitCategoryId.Trim(' ').Length > 0 && objectUnitId.Trim(' ').Length > 0)
                {
                    objectUnit.unitId = objectUnitId.Trim(' ');
                    objectUnit.unitCategoryId = objectUnitCategoryId.Trim(' ');
                }
            }
            catch (Exception)
            { }
            return objectUnit;
        }
        /// <summary>
        ///  For setting Object unit value
        /// </summary>
        /// <param name="oUnit">Selected Object Unit</param>
        /// <returns>Return Object of Unit</returns>
        public static ObjectUnit SetObjectUnit(ObjectUnit oUnit)
        {
            var objectUnit = new ObjectUnit();
            try
            {
                if (oUnit != null)
                {
                    // A null id on the passed unit throws here, and the catch then returns an
                    // empty unit. Only spaces are trimmed, so tabs and newlines count as content.
                    if (oUnit.unitCategoryId.Trim(' ').Length > 0 && oUnit.unitId.Trim(' ').Length > 0)
                    {
                        objectUnit.unitId = oUnit.unitId.Trim(' ');
                        objectUnit.unitCategoryId = oUnit.unitCategoryId.Trim(' ');
                        return objectUnit;
                    }
                }
            }
            catch (Exception)
            { }
            return objectUnit;
        }

        /// <summary>
        /// For setting Energy type conversion
        /// </summary>
        /// <param name="energyType">Selcted energy type</param>
        /// <param name="conversionValue">Conversion Value</param>
        /// <returns>Return Energy unit conversion object</returns>
        public static EnergyUnitRateConversion SetObjectEnergyTypeAndConversion(string energyType, string conversionValue)
        {
            var objectEnergyType = new EnergyUnitRateConversion();
            try
            {
                if (energyType.Trim(' ').Length > 0 && conversionValue.Trim(' ').Length > 0)
                {
                    objectEnergyType.energyType = energyType.Trim(' ');
                    // If parsing fails, energyType has already been set and conversionValue keeps
                    // its default. The caller then gets a half-filled object rather than an empty
                    // one.
                    objectEnergyType.conversionValue = double.Parse(conversionValue.ToString());
                }
            }
            catch (Exception)
            { }
            return objectEnergyType;
        }
        /// <summary>
        /// For setting energy conversion based on type
        /// </summary>
        /// <param name="energyUnitRate">Object of energy unit rate coversion</param>
        /// <returns>Object of energy unit coversion</returns>
        public static EnergyUnitRateConversion SetObjectEnergyTypeAndConversion(EnergyUnitRateConversion energyUnitRate)
        {
            var objectEnergyType = new EnergyUnitRateConversion();
            try
            {
                if (energyUnitRate != null)
                {
                    // conversionValue is a double, so its string form is never empty. Only
                    // energyType decides whether the copy happens.
                    if (energyUnitRate.energyType.Trim(' ').Length > 0 && energyUnitRate.conversionValue.ToString().Trim(' ').Length > 0)
                    {
                        objectEnergyType.energyType = energyUnitRate.energyType.Trim(' ');
                        objectEnergyType.conversionValue = double.Parse(energyUnitRate.conversionValue.ToString());
                    }
                }
            }
            catch (Exception)
            { }
            return objectEnergyType;
        }
        /// <summary>
        /// For Validating Template
        /// </summary>
        /// <param name="mapping">Treeview Collection</param>
        /// <returns>Invalid Category name</returns>
        public static string IsTemplateValidationInFullTreeview(ObservableCollection<TreeViewData> mapping, string containerName)
        {
            foreach (var _mapping in mapping)
            {
                // A type 7 node that is not saved is listed whether it has children or not. Only
                // nodes with children are descended into.
                if (_mapping.childNodes.Count > 0)
                {
                    if (_mapping.property.type == 7)
                    {
                        if (_mapping.property.isSave)
                        {
                            if (_mapping.childNodes.Count == 0)
                            {
                                containerName += _mapping.headerName + ",";
                            }
                        }
                        else
                        {
                            containerName += _mapping.headerName + ",";
                        }
                    }
                    // The accumulated name list is passed into the recursive call and replaced by
                    // what it returns, so names from every depth end up in one string.
                    containerName = IsTemplateValidationInFullTreeview(_mapping.childNodes, containerName);
                }
                else
                {
                    if (_mapping.property.type == 7)
                    {
                        if (_mapping.property.isSave)
                        {
                            if (_mapping.childNodes.Count == 0)
                            {
                                containerName += _mapping.headerName + ",";
                            }
                        }
                        else
                        {
                            containerName += _mapping.headerName + ",";
                        }
                    }
                }
            }
            // Trailing commas and spaces are removed before returning. When no node qualifies, the
            // input string is returned with only that trimming applied.
            return containerName.TrimEnd(',', ' ');
        }
        /// <summary>
        /// For Checking Mapping object name in TreeViewData
        /// </summary>
        /// <param name="parnetI">Parent Treeview data</param>
        /// <param name="name">MappingName</param>
        /// <param name="selectedItems">Selected treeview data</param>
        /// <returns>if getting any match then need to return as false</returns>
        public static bool IsObjectNameMatch(TreeViewData parnetI, string name, TreeViewData selectedItems)
        {
            // The return value is true when the name is free. It is false when a direct child
            // already uses it.
            if (parnetI.childNodes.Count > 0)
                foreach (TreeViewData node in parnetI.childNodes)
                {
                    // Names and types are compared after trimming spaces and are case-sensitive.
                    // The same name with a different type is allowed. Only direct children are
                    // checked, not deeper levels.
                    if ((node.headerName.Trim(' ') == name.Trim(' ') &&  node.objectProperty.type.Trim(' ') == selectedItems.objectProperty.type.Trim(' ')))
                    {
                        return false;
                    }
                }
            return true;
        }
        /// <summary>
        /// For displying popup window based parent window left and top values
        /// </summary>
        /// <param name="window">Window</param>
        /// <param name="frameworkElement">Element the window is placed on</param>
        /// <returns>retun with set left top values</returns>
        public static Window SetWindowSizeProperties(this object window, FrameworkElement frameworkElement, int windWidth = 1010, int windHeight = 700, bool changeSize = true, bool isDialog = false)
        {

            // A window argument that is not a Window gives null here, and the next line then
            // throws.
            Window isWindow = window as Window;
            isWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Window winCategory = window as Window;
            Window owner = winCategory.Owner;

            if (!changeSize)
            {
                isWindow.MinWidth = windWidth;
                isWindow.Width = windWidth;

                // A windHeight of zero or less leaves the window's height settings as they are, so
                // only the width is fixed.
                if (windHeight > 0)
                {
                    isWindow.MinHeight = windHeight;
                    isWindow.Height = windHeight;
                }
                // PointToScreen throws InvalidOperationException unless the element is attached to
                // a presentation source. This method must therefore only run after the element has
                // been shown.
                System.Windows.Point relativePoint = frameworkElement.PointToScreen(new System.Windows.Point(0, 0));

                isWindow.Left = relativePoint.X;
                isWindow.Top = relativePoint.Y;
            }
            else
            {
                if (!isDialog)
                {
                    // WPF gives MinWidth and MinHeight priority over Width and Height. With an
                    // owner 1200 wide, a windWidth of 1010 still opens the window 1200 wide.
                    isWindow.MinWidth = owner != null ? owner.ActualWidth : windWidth;
                    isWindow.MinHeight = owner != null ? owner.ActualHeight : windHeight;
                    isWindow.Width = windWidth;
                    isWindow.Height = windHeight;

                    System.Windows.Point relativePoint = frameworkElement.PointToScreen(new System.Windows.Point(0, 0));

                    isWindow.Left = relativePoint.X;
                    isWindow.Top = relativePoint.Y;
                }
                else
                {
                    isWindow.MinWidth = frameworkElement.ActualWidth;
                    // The window takes the element's own size plus 25 units of height. For an
                    // element 800 by 500, that gives a window of 800 by 525.
                    isWindow.MinHeight = frameworkElement.ActualHeight + 25;
                    isWindow.Width = frameworkElement.ActualWidth;
                    isWindow.Height = frameworkElement.ActualHeight + 25;
                    System.Windows.Point relativePoint = frameworkElement.PointToScreen(new System.Windows.Point(0, 0));
                    isWindow.Left = relativePoint.X;
                    isWindow.Top = relativePoint.Y;
                }
            }

            return isWindow;

        }
        /// <summary>
        /// For Get Container Types
        /// </summary>
        /// <returns>List of Container</returns>
        public static List<ContainerTypes> ContainerTypes()
        {
            List<ContainerTypes> contList = new List<ContainerTypes>();
            contList.Clear();
            // The placeholder id -1 must stay first. Real entries take their ids from the
            // ContainerType enum, so the enum order decides the stored values.
            contList.Add(new ContainerTypes { id = -1, name = "Select Container Type" });
            contList.Add(new ContainerTypes { id = (int)ContainerType.Category, name = ContainerType.Category.ToString() });
            contList.Add(new ContainerTypes { id = (int)ContainerType.Template, name = ContainerType.Template.ToString() });
            contList.Add(new ContainerTypes { id = (int)ContainerType.Template_Category, name = "Template Category" });
            contList.Add(new ContainerTypes { id = (int)ContainerType.Digital_Three_Phase_Electric_Meter, name = "Digital Three Phase Electric Meter" });
            contList.Add(new ContainerTypes { id = (int)ContainerType.Digital_Water_Meter, name = "Digital Water Meter" });
            contList.Add(new ContainerTypes { id = (int)ContainerType.Digital_Heat_Meter, name = "Digital Heat Meter" });
            contList.Add(new ContainerTypes { id = (int)ContainerType.Digital_Gas_Meter, name = "Digital Gas Meter" });
            contList.Add(new ContainerTypes { id = (int)ContainerType.Digital_Hybrid_Meter, name = "Digital Hybrid Meter" });
            contList.Add(new ContainerTypes { id = (int)ContainerType.Digital_Single_Phase_Electric_Meter, name = "Digital Single Phase Electric Meter" });
            return contList;
        }

        /// <summary>
        /// For Get Container without Meters
        /// </summary>
        /// <param name="deviceActionType">Device action Type</param>
        /// <returns>returning container types</returns>
        public static List<ContainerTypes> ContainerTypesWithoutMeters(int deviceActionType)
        {
            List<ContainerTypes> contList = new List<ContainerTypes>();
            contList.Clear();
            contList.Add(new ContainerTypes { id = -1, name = ContainerType.Select_Container_Type.ToString().Replace('_', ' ') });
            contList.Add(new ContainerTypes { id = (int)ContainerType.Category, name = ContainerType.Category.ToString() });
            contList.Add(new ContainerTypes { id = (int)ContainerType.Group_Category, name = ContainerType.Group_Category.ToString().Replace('_', ' ') });
            // For a merge, Composite Category is left out of the choices.
            if (deviceActionType != (int)DeviceAction.Merge)
            {
                contList.Add(new ContainerTypes { id = (int)ContainerType.Composite_Category, name = ContainerType.Composite_Category.ToString().Replace('_', ' ') });
            }
            contList.Add(new ContainerTypes { id = (int)ContainerType.Template, name = ContainerType.Template.ToString() });
            return contList;
        }
        /// <summary>
        /// For Get Energy Unit types and conversion rates
        /// </summary>
        public static List<EnergyUnitRateConversion> EnergyUnitTypes()
        {
            List<EnergyUnitRateConversion> energyList = new List<EnergyUnitRateConversion>();
            energyList.Clear();
            // Every entry starts with a conversion value of 0. The placeholder stays first.
            energyList.Add(new EnergyUnitRateConversion { energyType = EnergyType.Select_Energy_Type.ToString().Replace('_',' '), conversionValue = 0 });
            energyList.Add(new EnergyUnitRateConversion { energyType = EnergyType.ELECTRICITY.ToString(), conversionValue = 0 });
            energyList.Add(new EnergyUnitRateConversion { energyType = EnergyType.GAS.ToString(), conversionValue = 0 });
            energyList.Add(new EnergyUnitRateConversion { energyType = EnergyType.WATER.ToString(), conversionValue = 0 });
            energyList.Add(new EnergyUnitRateConversion { energyType = EnergyType.LTHW.ToString(), conversionValue = 0 });
            energyList.Add(new EnergyUnitRateConversion { energyType = EnergyType.CHW.ToString(), conversionValue = 0 });
            return energyList;
        }

        /// <summary>
        /// For check window is already open 
        /// </summary>
        /// <typeparam name="T">Window to open</typeparam>
        /// <param name="name">Name of window</param>
        /// <param name="window">get screen window</param>
        /// <returns>boolean value</returns>
        public static bool IsWindowOpen<T>(string name, ref Window window) where T : Window
        {
            // Application.Current.Windows has to be read on the UI thread. The first window whose
            // Name matches is returned through window.
            foreach (Window screen in System.Windows.Application.Current.Windows)
            {
                if (screen.Name == name)
                {
                    window = screen;
                    return true;
                }
            }
            // window is set to null here so that callers never keep a stale reference after a
            // miss.
            window = null;
            return false;
        }

        /// <summary>
        /// For Checking Device is already Scanned or not
        /// </summary>
        /// <param name="treeViewData">Slected Object</param>
        /// <returns>if already scanned then return ture else false</returns>
        public static bool IsObjectScanned(TreeViewData treeViewData)
        {
            bool result = false;
            if (treeViewData != null)
            {
                // This is a case-sensitive substring test of the type text inside the header. A
                // null objectProperty or header throws.
                if(treeViewData.headerName.Contains(treeViewData.objectProperty.type))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// For Getting Parent Treeview data based on Child treeview data
        /// </summary>
        /// <param name="root">Parent treeview data</param>
        /// <param name="node">Child treeview data</param>
        /// <param name="returnItem">return data value</param>
        /// <returns>return TreeviewData</returns>
        public static TreeViewData GetParentNodeItem(ObservableCollection<TreeViewData> root, TreeViewData node, TreeViewData returnItem)
        {
            List<TreeViewData> matchingChildNodes;
            // The loop does not stop at a match, so a match found under a later root replaces an
            // earlier one. If no match is found anywhere, the returnItem passed in is returned
            // unchanged.
            foreach (TreeViewData root_ in root)
            {
                if (root_.childNodes.Count > 0)
                {
                    // A child counts as a match only when both melvobexId and id are equal.
                    // Matching on one field alone could return the parent of a different node.
                    matchingChildNodes = root_.childNodes.Where(person => person.property.melvobexId == node.property.melvobexId).Where(person => person.id == node.id).ToList();
                    if (matchingChildNodes.Count > 0)
                    {
                        returnItem = root_;
                    }
                    else
                    {
                        // The current result is passed into the recursive call and taken back from
                        // it, so a match found in a deeper subtree is kept while the scan goes on.
                        returnItem = GetParentNodeItem(root_.childNodes, node, returnItem);
                    }
                }
            }

            return returnItem;
        }
        /// <summary>
        /// for sorting Treeview data
        /// </summary>
        /// <param name="data">treeview data</param>
        /// <returns>return sorted data</returns>
        public static ObservableCollection<TreeViewData> SortTreeviewData(ObservableCollection<TreeViewData> data)
        {
            try
            {
                var objectDataTemp = new ObservableCollection<TreeViewData>(data.OrderBy(item => item.modifiedHeaderName));
                // OrderBy is a stable sort, so sorting by modifiedHeaderName first and then by
                // headerName leaves headerName as the main key and modifiedHeaderName as the
                // tie-break. For example, headers (B,x), (A,z), (A,y) come out as (A,y), (A,z),
                // (B,x). Swapping the two lines swaps which key wins.
                data = new ObservableCollection<TreeViewData>(objectDataTemp.OrderBy(item => item.headerName));
                return data;
            }
            catch (Exception)
            {
                // On any failure the caller gets back the same collection it passed in, unsorted.
                // On success it gets a new collection, so callers have to use the return value.
                return data;
            }
        }

        /// <summary>
        /// For Sorting Bacnet devices
        /// </summary>
        /// <param name="bsmDevice">Bacnet Data</param>
        /// <returns>Return Sorted data</returns>
        public static ObservableCollection<BsmDevice> SortBsmDevices(ObservableCollection<BsmDevice> bsmDevice)
        {
            ObservableCollection<BsmDevice> devices = null;
            try
            {
                // On failure, including a null input, this returns null and not the input.
                devices = new ObservableCollection<BsmDevice>(bsmDevice.OrderBy(device => device.name));
                return devices;
            }
            catch (Exception)
            {
                return devices;
            }
        }

        /// <summary>
        /// For Binding the Datatable value
        /// </summary>
        /// <param name="dataTable">dataTable for getting aggregations for based on objectId,DeviceId,ContainerTid</param>
        /// <returns>List of Aggregation class</returns>
        public static List<Aggregations> BindListOfAggregationDataClass(DataTable dataTable)
        {
            List<Aggregations> aggregations = new List<Aggregations>();
            try
            {
                if (dataTable != null)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        aggregations.Add(BindAggregations(item));
                    }

                }
            }
            catch (Exception)
            {
                // Any failure, including one bad row, turns the whole result into null instead of
                // a partial list. A null table gives an empty list, not null.
                aggregations = null;
            }
            return aggregations;
        }
        /// <summary>
        /// For Binding the Datatable value
        /// </summary>
        /// <param name="dataTable">dataTable for getting aggregations for based on objectId,DeviceId,ContainerTid</param>
        /// <returns>List of Aggregation class</returns>
        public static List<Aggregations> BindListOfAggregationDataClassByClientId(DataTable dataTable, string containerId)
        {
            List<Aggregations> aggregations = new List<Aggregations>();
            try
            {
                if (dataTable != null)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        // The comparison is exact and case-sensitive on the string form. A null
                        // containerId throws, and the catch then returns null.
                        if (item["containerClientId"].ToString() == containerId.ToString())
                        {
                            aggregations.Add(BindAggregations(item));
                        }
                    }
                }
            }
            catch (Exception)
            {
                aggregations = null;
            }
            return aggregations;
        }
        /// <summary>
        /// For Binding the Datatable value
        /// </summary>
        /// <param name="dataTable">dataTable for getting aggregations for based on objectId,DeviceId,ContainerTid</param>
        /// <returns>List of Aggregation class</returns>
        public static List<Aggregations> BindListOfAggregationDataClassByObjectClientId(DataTable dataTable, string objectClientId)
        {
            List<Aggregations> aggregations = new List<Aggregations>();
            try
            {
                if (dataTable != null)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        if (item["objectId"].ToString() == objectClientId.ToString())
                        {
                            aggregations.Add(BindAggregations(item));
                        }

                    }

                }
            }
            catch (Exception)
            {
                aggregations = null;
            }
            return aggregations;
        }
        /// <summary>
        /// For Binding the Datatable value
        /// </summary>
        /// <param name="dataTable">dataTable for getting aggregations for based on objectId,DeviceId,ContainerTid</param>
        /// <returns>List of Aggregation class</returns>
        public static List<Aggregations> BindListOfAggregationAndCheckObjectDataClassByObjectClientId(DataTable dataTable, string deviceId, string containerId, string objectClientId, string objectType, string type)
        {
            List<Aggregations> aggregations = new List<Aggregations>();
            try
            {
                if (dataTable != null)
                {
                    // Only the analog, binary and multi-state input, output and value types are
                    // matched. Any other objectType returns an empty list even when rows match.
                    if (objectType == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() || objectType == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() || objectType == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString()
                     || objectType == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() || objectType == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() || objectType == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString()
                     || objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString() || objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString() || objectType == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString())
                    {
                        foreach (DataRow item in dataTable.Rows)
                        {
                            if (item["deviceId"].ToString() == deviceId.ToString() && item["containerId"].ToString() == containerId.ToString() && item["objectId"].ToString() == objectClientId.ToString() && item["itemType"].ToString() == type.ToString())
                            {
                                aggregations.Add(BindAggregations(item));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                aggregations = null;
            }
            return aggregations;
        }
        /// <summary>
        /// For Binding the Datatable value
        /// </summary>
        /// <param name="dataTable">dataTable for getting aggregations for based on DeviceId and type</param>
        /// <returns>List of Aggregation class</returns>
        public static List<Aggregation> BindScanTimeListOfAggregationAndCheckObjectDataClassByObjectClientId(DataTable dataTable, string deviceId, string type)
        {
            List<Aggregation> aggregations = new List<Aggregation>();
            try
            {
                if (dataTable != null)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        if (item["deviceId"].ToString() == deviceId.ToString() && item["itemType"].ToString() == type.ToString())
                        {
                            aggregations.Add(BindAggregation(item));
                        }
                    }
                }
            }
            catch (Exception)
            {
                aggregations = null;
            }
            return aggregations;
        }
        /// <summary>
        /// For Binding the Datatable value
        /// </summary>
        /// <param name="dataTable">dataTable for getting aggregations for based on objectId,DeviceId and type</param>
        /// <returns>List of Aggregation class</returns>
        public static List<Aggregation> BindScanTimeListOfAggregationAndCheckObjectDataClassByObjectClientId(DataTable dataTable, string deviceId, string objectClientId, string type)
        {
            List<Aggregation> aggregations = new List<Aggregation>();
            try
            {
                if (dataTable != null)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        if (item["deviceId"].ToString() == deviceId.ToString() && item["objectId"].ToString() == objectClientId.ToString() && item["itemType"].ToString() == type.ToString())
                        {
                            aggregations.Add(BindAggregation(item));
                        }
                    }
                }
            }
            catch (Exception)
            {
                aggregations = null;
            }
            return aggregations;
        }
        /// <summary>
        /// For Binding the Datatable value
        /// </summary>
        /// <param name="dataTable">dataTable for getting aggregations for based on deviceID,type</param>
        /// <returns>List of Aggregation class</returns>
        public static List<Aggregations> BindDeviceListOfAggregationDataClassByDeviceId(DataTable dataTable, string deviceId, string type)
        {
            List<Aggregations> aggregations = new List<Aggregations>();
            try
            {
                if (dataTable != null)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        if (item["deviceId"].ToString() == deviceId.ToString() && item["itemType"].ToString() == type.ToString())
                        {
                            aggregations.Add(BindAggregations(item));
                        }

                    }

                }
            }
            catch (Exception)
            {
                aggregations = null;
            }
            return aggregations;
        }
        /// <summary>
        /// For Binding the Datatable value
        /// </summary>
        /// <param name="dataTable">dataTable for getting aggregations for based on deviceID,containerId</param>
        /// <returns>List of Aggregation class</returns>
        public static List<Aggregations> BindDeviceListOfAggregationDataClassByDeviceIdAndContainerId(DataTable dataTable, string containerId, string deviceId)
        {
            List<Aggregations> aggregations = new List<Aggregations>();
            try
            {
                if (dataTable != null)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        if (item["containerId"].ToString() == containerId.ToString() && item["deviceId"].ToString() == deviceId.ToString())
                        {
                            aggregations.Add(BindAggregations(item));
                        }
                    }
                }
            }
            catch (Exception)
            {
                aggregations = null;
            }
            return aggregations;
        }
        /// <summary>
        /// For Binding the Datatable value
        /// </summary>
        /// <param name="dataTable">dataTable for getting aggregations for based on Container,Device and type</param>
        /// <returns>List of Aggregation class</returns>
        public static List<Aggregations> BindDeviceListOfAggregationDataClassByContainerId(DataTable dataTable, string deviceId, string containerId, string type)
        {
            List<Aggregations> aggregations = new List<Aggregations>();
            try
            {
                if (dataTable != null)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        // Only rows with a blank objectId are taken, which limits the result to
                        // rows that have no object attached.
                        if (item["objectId"].ToString().Trim(' ').Length <= 0 && item["deviceId"].ToString() == deviceId.ToString() && item["containerId"].ToString() == containerId.ToString() && item["itemType"].ToString() == type.ToString())
                        {
                            aggregations.Add(BindAggregations(item));
                        }
                    }
                }
            }
            catch (Exception)
            {
                aggregations = null;
            }
            return aggregations;
        }
        /// <summary>
        /// For Binding the Datatable value
        /// </summary>
        /// <param name="dataTable">dataTable for getting aggregations for based on Container only</param>
        /// <returns>List of Aggregation class</returns>
        public static List<Aggregations> BindDeviceListOfAggregationDataClassByTemplateContainerId(DataTable dataTable, string containerId, string type)
        {
            List<Aggregations> aggregations = new List<Aggregations>();
            try
            {
                if (dataTable != null)
                {
                    foreach (DataRow item in dataTable.Rows)
                    {
                        // The container is matched without a device filter, and again only rows
                        // with a blank objectId are taken.
                        if (item["objectId"].ToString().Trim(' ').Length <= 0 && item["containerId"].ToString() == containerId.ToString() && item["itemType"].ToString() == type.ToString())
                        {
                            aggregations.Add(BindAggregations(item));
                        }
                    }

                }
            }
            catch (Exception)
            {
                aggregations = null;
            }
            return aggregations;
        }
        /// <summary>
        /// For Bind Aggregation Data
        /// </summary>
        /// <param name="item">dataRow</param>
        /// <returns>return Aggregation data</returns>
        public static Aggregations BindAggregations(DataRow item)
        {
            Aggregations aggregations = new Aggregations();
            // An empty column value reads as 0. A DBNull column also converts to an empty string,
            // so it reads as 0 too. A non-numeric value throws a FormatException, which is not
            // caught here.
            aggregations.aggregationType = int.Parse(item["typeId"].ToString().Length > 0 ? item["typeId"].ToString() : "0");
            aggregations.matchValueWith = double.Parse(item["matchValue"].ToString().Length > 0 ? item["matchValue"].ToString() : "0");
            aggregations.minusPercentage = double.Parse(item["minusPercentage"].ToString().Length > 0 ? item["minusPercentage"].ToString() : "0");
            aggregations.plusPercentage = double.Parse(item["plusPercentage"].ToString().Length > 0 ? item["plusPercentage"].ToString() : "0");
            aggregations.delayTime = int.Parse(item["delayTime"].ToString().Length > 0 ? item["delayTime"].ToString() : "0");
            aggregations.aggregationOperator = item["operators"].ToString().Length > 0 ? item["operators"].ToString() : "";
            aggregations.sequenceNumber = int.Parse(item["priority"].ToString().Length > 0 ? item["priority"].ToString() : "0");
            return aggregations;
        }
        /// <summary>
        /// For Bind Aggregation Data
        /// </summary>
        /// <param name="item">dataRow</param>
        /// <returns>return Aggregation data</returns>
        public static Aggregation BindAggregation(DataRow item)
        {
            Aggregation aggregations = new Aggregation();
            // The rules are the same as in BindAggregations. The only difference is that delayTime
            // goes into delayTimeSeconds.
            aggregations.aggregationType = int.Parse(item["typeId"].ToString().Length > 0 ? item["typeId"].ToString() : "0");
            aggregations.matchValueWith = double.Parse(item["matchValue"].ToString().Length > 0 ? item["matchValue"].ToString() : "0");
            aggregations.minusPercentage = double.Parse(item["minusPercentage"].ToString().Length > 0 ? item["minusPercentage"].ToString() : "0");
            aggregations.plusPercentage = double.Parse(item["plusPercentage"].ToString().Length > 0 ? item["plusPercentage"].ToString() : "0");
            aggregations.delayTimeSeconds = int.Parse(item["delayTime"].ToString().Length > 0 ? item["delayTime"].ToString() : "0");
            aggregations.aggregationOperator = item["operators"].ToString().Length > 0 ? item["operators"].ToString() : "";
            aggregations.sequenceNumber = int.Parse(item["priority"].ToString().Length > 0 ? item["priority"].ToString() : "0");
            return aggregations;
        }

        /// <summary>
        /// For Converting Bool to int value
        /// </summary>
        /// <param name="isUsed">Boolen value</param>
        /// <returns>return int value</returns>
        public static int ConvertBoolenToInt(bool isUsed)
        {
            // false maps to 0 and true maps to 1, the same encoding that ConvertIntToBoolen reads
            // back.
            if (!isUsed)
            {
                return 0;
            }
            else if (isUsed)
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// For Converting Int to bool vlaue
        /// </summary>
        /// <param name="value">Int value</param>
        /// <returns>boolen value</returns>
        public static bool ConvertIntToBoolen(string value)
        {
            try
            {
                // Only "1" gives true. "0", other numbers, blank, null and non-numeric input all
                // give false.
                if (int.Parse(value.ToString()) == 1)
                {
                    return true;
                }
                else if (int.Parse(value.ToString()) == 0)
                {
                    return false;
                }
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// For Binding Aggregation Types
        /// </summary>
        /// <param name="aggregationTypes">from list of aggregation types</param>
        /// <param name="type">binding in ui</param>
        /// <returns>returning AggregationType list</returns>
        public static AggregationTypes BindAggregationType(List<AggregationTypes> aggregationTypes, string type)
        {
            // A null type is treated as an empty string. That matches nothing in the lists built
            // below, so it falls through to the first entry.
            type = type != null ? type : string.Empty;
            foreach (var item in aggregationTypes)
            {
                if (item.type == type)
                {
                    return item;
                }
            }
            // The fallback is the first entry, which is the placeholder in the lists built below.
            // An empty list throws ArgumentOutOfRangeException.
            return aggregationTypes[0]; ;
        }
        /// <summary>
        /// For Binding Aggregation Priority
        /// </summary>
        /// <param name="aggregationPriority">from list of aggregation priority</param>
        /// <param name="type">binding in ui</param>
        /// <returns>returning AggregationPriority list</returns>
        public static AggregationPriority BindAggregationPriority(List<AggregationPriority> aggregationPriority, string type)
        {
            type = type != null ? type : string.Empty;
            foreach (var item in aggregationPriority)
            {
                // priorityNo is compared through its string form, so "01" does not match 1.
                if (item.priorityNo.ToString() == type)
                {
                    return item;
                }
            }
            // A stored priority of 0 has no entry in BindAggregationPriority(), so it lands on the
            // placeholder.
            return aggregationPriority[0];
        }
        /// <summary>
        /// For Binding Aggregation Operator
        /// </summary>
        /// <param name="AggregationOperator">from list of aggregation operator</param>
        /// <param name="type">binding in ui</param>
        /// <returns>returning AggregationOperator list</returns>
        public static AggregationOperator BindAggregationOperator(List<AggregationOperator> AggregationOperator, string type)
        {
            type = type != null ? type : string.Empty;
            foreach (var item in AggregationOperator)
            {
                if (item.name.ToString() == type)
                {
                    return item;
                }
            }
            // The match is exact and case-sensitive on name. Anything else gets the first entry.
            return AggregationOperator[0];
        }
        /// <summary>
        /// For Binding Binary and Analog Aggregation value based parentTreeviewData
        /// </summary>
        /// <param name="tVData">TreeViewData</param>
        /// <returns>return aggregation type based on treeview data</returns>
        public static List<AggregationTypes> BindAggregationType(TreeViewData tVData)
        {
            // Only binary input, value and output get the reduced list. Every other type,
            // multi-state included, gets the analog list.
            if (tVData.objectProperty.type == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() || tVData.objectProperty.type == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString()
                            || tVData.objectProperty.type == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString())
            {
                return BindBinaryAggregationValue();
            }
            else
            {
                return BindAnalogAggregationValue();
            }
        }
        /// <summary>
        /// For Binding Binary aggregation based on binary object type
        /// </summary>
        /// <returns>Aggregation typpe List</returns>
        public static List<AggregationTypes> BindBinaryAggregationValue()
        {
            List<AggregationTypes> aggregationTypes = new List<AggregationTypes>();
            aggregationTypes.Add(new AggregationTypes { name = AggregationType.Select_Aggregation.ToString().Replace('_', ' '), type = "-1" });
            // These type strings are the values BindAggregationType(list, type) compares against.
            // Changing them breaks the lookup of existing selections.
            aggregationTypes.Add(new AggregationTypes { name = AggregationType.Delay_Time.ToString().Replace('_', ' '), type = "3" });
            aggregationTypes.Add(new AggregationTypes { name = AggregationType.Binary_Change_Value.ToString().Replace('_', ' '), type = "4" });
            return aggregationTypes;
        }
        /// <summary>
        /// For Binding analog aggregation based on anlog object type
        /// </summary>
        /// <returns>Aggregation typpe List</returns>
        public static List<AggregationTypes> BindAnalogAggregationValue()
        {
            List<AggregationTypes> aggregationTypes = new List<AggregationTypes>();
            // The placeholder must stay at index 0 because the lookup methods fall back to the
            // first entry.
            aggregationTypes.Add(new AggregationTypes { name = AggregationType.Select_Aggregation.ToString().Replace('_', ' '), type = "-1" });
            aggregationTypes.Add(new AggregationTypes { name = AggregationType.Delay_Time.ToString().Replace('_', ' '), type = "3" });
            aggregationTypes.Add(new AggregationTypes { name = AggregationType.Value.ToString().Replace('_', ' '), type = "1" });
            aggregationTypes.Add(new AggregationTypes { name = AggregationType.Percentage.ToString().Replace('_', ' '), type = "2" });
            aggregationTypes.Add(new AggregationTypes { name = AggregationType.Analog_Change_Value.ToString().Replace('_', ' '), type = "5" });
            aggregationTypes.Add(new AggregationTypes { name = AggregationType.Binary_Change_Value.ToString().Replace('_', ' '), type = "4" });
            return aggregationTypes;
        }
        /// <summary>
        /// For Binding Aggregation Priority
        /// </summary>
        /// <returns>Aggregation Priority List</returns>
        public static List<AggregationPriority> BindAggregationPriority()
        {
            List<AggregationPriority> aggregationPriorities = new List<AggregationPriority>();
            // The placeholder uses -1 and must stay first because BindAggregationPriority(list,
            // type) falls back to index 0.
            aggregationPriorities.Add(new AggregationPriority { name = "Select Sequence Number", priorityNo = -1 });
            aggregationPriorities.Add(new AggregationPriority { name = "1", priorityNo = 1 });
            aggregationPriorities.Add(new AggregationPriority { name = "2", priorityNo = 2 });
            return aggregationPriorities;
        }
    }
}
