/*
 * Static helpers for tree view nodes: they set the panel type of every node in a tree, build
 * header text for device and container nodes, rename nodes in the mappings, and build `Property`
 * and `ObjectProperty` objects. The panel methods and `UpdateContainerNameInMapping` walk a tree
 * depth first by calling themselves on each node's `childNodes`. `UpdateDeviceNameInMapping` looks
 * only at the top level of each collection. The short Property builders all pass through to the
 * sixteen-argument `SetCommanProperty`, filling the slots they don't use with empty strings and 0.
 * The short object builders do the same through the sixteen-argument `SetObjectProperty`. The two
 * single-argument copy methods return new instances with every field copied from the source.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Views;

namespace engineeringTool.Services
{
    class TreeViewDataPropertyService
    {
        /// <summary>
        /// Node type values compared with `property.type`. The group view methods match them
        /// together with `OBJECT_DEVICE`.
        /// </summary>
        private const int DeviceCategoryNodeType = 15;
        private const int ObjectPanelNodeTypeSeven = 7;
        private const int ObjectPanelNodeTypeNinetyNine = 99;
        private const int ObjectPanelNodeTypeNine = 9;

        #region Melvobex device
        /// <summary>
        /// Change instance device category view when switching tabs from device to inst type.
        /// </summary>
        /// <param name="trees"> Melvobex instance device treeview mapping </param>
        public static void ChangeMelvobexDeviceCategoryView(ObservableCollection<TreeViewData> trees)
        {
            // Every node at every depth gets a panel type, and no node is skipped. Each node must
            // have a non-null `property` and `childNodes`, since both are read without checks. For
            // example, a root of type `DeviceCategoryNodeType` becomes `BASIC_PANEL`, while each
            // child of any other type becomes `OBJECT_TYPE_PANEL`.
            foreach (TreeViewData tree in trees)
            {
                if (tree.property.type != DeviceCategoryNodeType)
                {
                    tree.panelType = (int)PanelTypes.OBJECT_TYPE_PANEL;
                }
                else
                {
                    tree.panelType = (int)PanelTypes.BASIC_PANEL;
                }
                // Recursion stops at nodes with an empty child collection, so leaves end the walk.
                if (tree.childNodes.Count > 0)
                {
                    ChangeMelvobexDeviceCategoryView(tree.childNodes);
                }
            }
        }


        /// <summary>
        /// Change instance device group view when switching tabs from instance to group type.
        /// </summary>
        /// <param name="trees"> Melvobex grouped device treeview mapping </param>
        public static void ChangeMelvobexDeviceGroupView(ObservableCollection<TreeViewData> trees)
        {
            // This is the reverse of the category view for the category node type: here
            // `DeviceCategoryNodeType` maps to `OBJECT_PANEL`, while in
            // `ChangeMelvobexDeviceCategoryView` it maps to `BASIC_PANEL`. Only the five listed
            // types get `OBJECT_PANEL`; any other type falls back to `BASIC_PANEL`.
            foreach (TreeViewData tree in trees)
            {
                if (tree.property.type == (int)Models.BACnetObjectTypes.OBJECT_DEVICE ||
                    tree.property.type == DeviceCategoryNodeType ||
                    tree.property.type == ObjectPanelNodeTypeSeven ||
                    tree.property.type == ObjectPanelNodeTypeNinetyNine ||
                    tree.property.type == ObjectPanelNodeTypeNine)
                {
                    tree.panelType = (int)PanelTypes.OBJECT_PANEL;
                }
                else
                {
                    tree.panelType = (int)PanelTypes.BASIC_PANEL;
                }
                if (tree.childNodes.Count > 0)
                {
                    ChangeMelvobexDeviceGroupView(tree.childNodes);
                }
            }
        }
        #endregion

        #region Mivono device
        /// <summary>
        /// Same rule as ChangeMelvobexDeviceCategoryView, applied to the other tree. Both trees
        /// switch the same way, so change them together.
        /// </summary>
        public static void ChangeMivonoDeviceCategoryView(ObservableCollection<TreeViewData> trees)
        {
            foreach (TreeViewData tree in trees)
            {
                // The test is the same as in `ChangeMelvobexDeviceCategoryView`; a change to one
                // should be matched in the other.
                if (tree.property.type != DeviceCategoryNodeType)
                {
                    tree.panelType = (int)PanelTypes.OBJECT_TYPE_PANEL;
                }
                else
                {
                    tree.panelType = (int)PanelTypes.BASIC_PANEL;
                }
                if (tree.childNodes.Count > 0)
                {
                    ChangeMivonoDeviceCategoryView(tree.childNodes);
                }
            }
        }

        /// <summary>
        /// Same rule as ChangeMelvobexDeviceGroupView, applied to the other tree.
        /// </summary>
        public static void CheckMivonoDeviceGroupView(ObservableCollection<TreeViewData> trees)
        {
            foreach (TreeViewData tree in trees)
            {
                // The same five types as `ChangeMelvobexDeviceGroupView` select `OBJECT_PANEL`;
                // keep the two lists equal.
                if (tree.property.type == (int)Models.BACnetObjectTypes.OBJECT_DEVICE ||
                    tree.property.type == DeviceCategoryNodeType ||
                    tree.property.type == ObjectPanelNodeTypeSeven ||
                    tree.property.type == ObjectPanelNodeTypeNinetyNine ||
                    tree.property.type == ObjectPanelNodeTypeNine)
                {
                    tree.panelType = (int)PanelTypes.OBJECT_PANEL;
                }
                else
                {
                    tree.panelType = (int)PanelTypes.BASIC_PANEL;
                }
                if (tree.childNodes.Count > 0)
                {
                    CheckMivonoDeviceGroupView(tree.childNodes);
                }
            }
        }
        #endregion
        #region Give custom view of header field 
        /// <summary>
        /// Only a device type with a non-empty `ipAddress` gets the address, in the form "name
        /// (ipAddress)". An empty address or any other type returns the bare name. A null
        /// `ipAddress` throws on `.Length`, and the catch then falls back to the bare name.
        /// </summary>
        public static string SetIPAddressInDeviceHeader(int value, string name, string ipAddress="")
        {
            string headerName = string.Empty;
            try
            {
                if ((int)Models.BACnetObjectTypes.OBJECT_DEVICE == value)
                {
                    if (ipAddress.Length > 0)
                    {
                        headerName = name + " (" + ipAddress + ")";
                    }
                    else
                    {
                        headerName = name;
                    }
                }
                else
                {
                    headerName = name;
                }
            }
            catch (Exception)
            {
                headerName = name;
            }
            return headerName;


        }

      

        /// <summary>
        /// A `TEMPLATE_LAN` container gets `FixStrings.TEMPLATE_SYMB` appended to its name, and
        /// every other type keeps the name as given. Any exception is logged and the bare name is
        /// returned.
        /// </summary>
        public static string SetTemplateSubInContainerHeader(int type, string containerName)
        {
            string headerName = string.Empty;
            try
            {
               
                if ((int)ContainerAndTemplateTypes.TEMPLATE_LAN == type)
                {
                    headerName =  containerName + FixStrings.TEMPLATE_SYMB ;
                }
                else
                {
                    headerName = containerName;
                }
            }
            catch (Exception er)
            {
                headerName = containerName;
                LoggingService.Error(er, false); 
            }
            return headerName;


        }

        #endregion

        #region Assign the device in the mapping.

        /// <summary>
        /// Searches only the top level of each collection, not child nodes. The first match in the
        /// Melvobex mapping wins, and the Mivono mapping is then not searched. False means no
        /// top-level id matched. headerName keeps the bare name while modifiedHeaderName carries
        /// the address.
        /// </summary>
        public static bool UpdateDeviceNameInMapping(string deviceClientId,string deviceName, ObservableCollection<TreeViewData> melvobexDeviceMapping, ObservableCollection<TreeViewData> mivonoDeviceMapping)
        {
            // In Melvobex device 
            if (melvobexDeviceMapping != null && melvobexDeviceMapping.Count > 0)
            {

                // With duplicate ids, `FirstOrDefault` renames only the first top-level match.
                TreeViewData melvobexDevice = melvobexDeviceMapping.Where(device => device.id == deviceClientId).FirstOrDefault();
                if(melvobexDevice!= null)
                {
                    melvobexDevice.headerName = deviceName;
                    // The header is rebuilt from the new name and the address already stored on
                    // the node, so the address part survives the rename.
                    melvobexDevice.modifiedHeaderName = Utilities.SetIPAddressInDeviceHeader((int)BACnetObjectTypes.OBJECT_DEVICE, deviceName, melvobexDevice.property.ipAddress);
                    return true;
                }
                    
            }
            // In mivono device 
            if (mivonoDeviceMapping != null && mivonoDeviceMapping.Count > 0)
            {
                // This is reached only when the first mapping is null, empty or has no match.
                TreeViewData mivonoDevice = mivonoDeviceMapping.Where(device => device.id == deviceClientId).FirstOrDefault();
                if(mivonoDevice!=null)
                {
                    mivonoDevice.headerName = deviceName;
                    mivonoDevice.modifiedHeaderName = Utilities.SetIPAddressInDeviceHeader((int)BACnetObjectTypes.OBJECT_DEVICE, deviceName, mivonoDevice.property.ipAddress);
                    return true ;
                }
            }
            return false;

        }


        /// <summary>
        /// A new device node always starts as disconnected. Its property takes deviceClientId as
        /// id, melvobexId and clientId, and bsmDevice.id as serverId.
        /// </summary>
        public static TreeViewData AssignTheDeviceInTheMappping(BsmDevice bsmDevice)
        {
            TreeViewData mappedDeviceAssign = new TreeViewData();
            mappedDeviceAssign.id = bsmDevice.deviceClientId;
            mappedDeviceAssign.headerName = bsmDevice.name;
            // With a non-empty `deviceIp` the display header reads "name (deviceIp)", while
            // `headerName` keeps the plain name.
            mappedDeviceAssign.modifiedHeaderName = TreeViewDataPropertyService.SetIPAddressInDeviceHeader((int)Models.BACnetObjectTypes.OBJECT_DEVICE, bsmDevice.name, bsmDevice.deviceIp);
            // `types` stores the enum member's name as text.
            mappedDeviceAssign.types = CustomMappingItemType.MELVOBEX_DEVICE.ToString();
            mappedDeviceAssign.status = (int)Statuses.STATUSES_DISCONNECTED;
            // set common property
            mappedDeviceAssign.property = TreeViewDataPropertyService.SetCommanProperty(bsmDevice.deviceClientId, bsmDevice.deviceIp, (int)Models.BACnetObjectTypes.OBJECT_DEVICE, bsmDevice.id);

            return mappedDeviceAssign;
        }


        #endregion

        #region Update the container in the mapping.

        /// <summary>
        /// Unlike `UpdateDeviceNameInMapping`, this walks every depth and renames every node whose
        /// id matches, not just the first. `updateCount` is handed down through each recursive call
        /// and returned as it was passed. A null mapping ends that branch and returns `updateCount`
        /// unchanged.
        /// </summary>
        public static int UpdateContainerNameInMapping(string containerClientId, string InputContainerName, ObservableCollection<TreeViewData> mapping, int updateCount)
        {
            


            // In Melvobex device 
            if (mapping != null)
            {
                   
                foreach(TreeViewData trees in mapping)
                {
                    // Nodes whose `types` is the `MELVOBEX_OBJECT` name are never renamed, but
                    // their children are still searched below.
                    if (trees.types != CustomEnumOfMelvobexMapping.MELVOBEX_OBJECT.ToString())
                    { 
                        // For a matching node, `types` must hold an integer string, since
                        // `int.Parse` reads it for the header; non-numeric text throws to the
                        // caller.
                        if (trees.id == containerClientId)
                        {
                            trees.headerName = InputContainerName;
                            // set template sub line
                            trees.modifiedHeaderName = SetTemplateSubInContainerHeader(int.Parse ( trees.types), InputContainerName);
                        }
                    }
                    // Check in child nodes also.
                    updateCount =  UpdateContainerNameInMapping(containerClientId, InputContainerName, trees.childNodes,updateCount);

                }
 
            }

            return updateCount;
        }
        #endregion




        //---------------------------------------------------------------------
        #region mapping property 

        public static Property SetCommanPropertyInBACnetType(string ipAddress, string deviceId, string port, int type)
        {
            // Only `ipAddress`, `deviceId`, `port` and `type` are set. `isSave` is true,
            // `lanNumber` is 0 and every other string is empty.
            return SetCommanProperty("", "", "", "", ipAddress, deviceId, port, type, "", "", true, "", "", "", "",0);
        }

        public static Property SetCommanPropertyInBACnetObject( string instanceNo, string ipAddress, string deviceId, string port, int type)
        {
            // This is the same as `SetCommanPropertyInBACnetType`, except that `instanceNo` fills
            // `instanceId`.
            return SetCommanProperty("", "", "", instanceNo, ipAddress, deviceId, port, type, "", "", true, "", "", "", "",0);
        }

        public static ObjectProperty SetObjectPropertyForTemplateObject(string objectId, string objectName, string modifiedObjectName, string types, int objectControllerType)
        {

            // `id` and the value, limit and unit fields stay empty, `bIsReadable` is false and
            // both numeric bounds are 0.
            return SetObjectProperty(objectId, objectName, modifiedObjectName, "", "", "", "", types, "", "", "", "",false,0,0, objectControllerType);

        }

        public static ObjectProperty SetObjectPropertyForBACnetScanObject(string objectId, string objectName, string modifiedObjectName, string types, int objectControllerType,string guildId)
        {

            // `guildId` goes into the tenth slot, which is the object property's `id`; everything
            // else matches `SetObjectPropertyForTemplateObject`.
            return SetObjectProperty(objectId, objectName, modifiedObjectName, "", "", "", "", types, "",guildId, "", "", false, 0, 0, objectControllerType);

        }


        /// <summary>
        /// deviceClientId fills id, melvobexId and clientId alike. serverId is passed through
        /// separately.
        /// </summary>
        public static Property SetCommanProperty( string deviceClientId, string deviceIp, int type,string serverId)
        {
            // Argument order follows the core builder: `id`, `melvobexId`, `containerId`,
            // `instanceId`, `ipAddress`, `deviceId`, `port`, type, `description`, `comment`,
            // `isSave`, `serverId`, `clientId`, `templateClientId`, `templateId`, `lanNumber`.
            return SetCommanProperty(deviceClientId, deviceClientId, "", "", deviceIp, "", "",type, "", "", true, serverId, deviceClientId, "","",0);
        }
        /// <summary>
        /// The only builder here that sets isSave to false. id stays empty, melvobexId holds
        /// bsmDeviceId, and containerClientId fills both containerId and clientId.
        /// </summary>
        public static Property SetCommonPropertyOfCreatedNewTemplate(string containerClientId, string bsmDeviceId,  int type, string description)
        {
            return SetCommanProperty("", bsmDeviceId, containerClientId, "", "", "", "",type, description, "", false, "", containerClientId, "", "",0);
        }

        public static Property SetCommonPropertyOfTemplateObject(string objectId, string melvobexId, string containerId, int type, string serverId, string clientId, string templateId)
        {
            // `objectId` becomes `id`, while `description`, `comment`, `instanceId` and the
            // address fields stay empty. `templateId` fills the `templateClientId` slot, and
            // `templateId` itself stays empty.
            return SetCommanProperty(objectId, melvobexId, containerId, "", "", "", "", type, "", "", true, serverId, clientId, templateId,"",0);
        }


        /// <summary>
        /// Every other `Property` builder here ends in this method. Most of its arguments are
        /// strings placed by position, so swapped arguments still compile and silently land in the
        /// wrong field.
        /// </summary>
        internal static Property SetCommanProperty(string id, string melvobexId, string containerId, string instanceId, string ipAddress, string deviceId, string port, int types, string description, string comment, bool isSave, string serverId, string clientId, string templateClientId, string templateId,int lanNumber)
        {

            Property objProperty = new Property()
            {
                id = id,
                melvobexId = melvobexId,
                containerId = containerId,
                instanceId = instanceId,
                deviceId = deviceId,
                ipAddress = ipAddress,
                port = port,
                type = types,
                isSave = isSave,
                comment = comment,
                description = description,
                serverId = serverId,
                clientId = clientId,
                templateClientId = templateClientId,
                templateId = templateId,
                lanNumber = lanNumber
            };
            return objProperty;


        }

        /// <summary>
        /// The record `id` is the tenth argument and `objectId` is the first; the short builders
        /// rely on that order.
        /// </summary>
        internal static ObjectProperty SetObjectProperty(string objectId, string objectName, string modifiedObjectName, string value, string max, string min, string unit, string types, string allObjectProperties,
            string id, string bDecimalplace, string bIncrement, bool bIsReadable, double bMaxValue, double bMinValue, int objectControllerType)
        {


            ObjectProperty objectProperty = new ObjectProperty()
            {
                id = id,
                objectId = objectId,
                objectName = objectName,
                modifiedOName = modifiedObjectName,
                value = value,
                max = max,
                min = min,
                unit = unit,
                allObjectProperties = allObjectProperties,
                type = types,
                bDecimalplace = bDecimalplace,
                bIncrement = bIncrement,
                bIsReadable = bIsReadable,
                bMaxValue = bMaxValue,
                bMinValue = bMinValue,
                objectControllerType = objectControllerType

            };

            return objectProperty;

        }


     

        public static string BACnetObjectId(string ipAddressPort, string deviceId, string instanceId, string type)
        {
            // The key joins four parts with underscores: the result of `GetIpFromIpPort`, then
            // `deviceId`, then `instanceId`, then the type id. The type id is looked up from the
            // type text after `RemoveSamicolumns`, so differently written type strings that clean
            // to the same text give the same key.
            return Utilities.GetIpFromIpPort(ipAddressPort) + "_" + deviceId + "_" + instanceId +
                    "_" + Utilities.GetBacnetObjectTypeId(Utilities.RemoveSamicolumns(type)).ToString();
        }

        public static string GetBACnetObjectName(string name)
        {
            EngineeringToolView engineeringToolView = WindowControlService.GetMainWindow();
            // Either tree may be null. The suffix is added when the main window exists and at
            // least one tree has a node.
            if (engineeringToolView != null && (engineeringToolView.observableCollectionMivonoDeviceTree != null || engineeringToolView.observableCollectionMelvobexDeviceTree != null))
            {
                if ((engineeringToolView.observableCollectionMivonoDeviceTree != null && engineeringToolView.observableCollectionMivonoDeviceTree.Count > 0) ||
                    (engineeringToolView.observableCollectionMelvobexDeviceTree != null && engineeringToolView.observableCollectionMelvobexDeviceTree.Count > 0))
                {
                        // The empty string adds nothing, so for example "Zone" becomes "Zone (0)".
                        return name + "" + " (0)";

                }
            }
            return name;
        }

        public static ObjectProperty SetObjectProperty(ObjectProperty objObjectProperty)
        {


            // This returns a new instance with every field taken from the source, so setting a
            // field on the copy leaves the source unchanged. A null source throws.
            ObjectProperty objectProperty = new ObjectProperty()
            {
                id = objObjectProperty.id,
                objectId = objObjectProperty.objectId,
                objectName = objObjectProperty.objectName,
                modifiedOName = objObjectProperty.modifiedOName,
                value = objObjectProperty.value,
                max = objObjectProperty.max,
                min = objObjectProperty.min,
                unit = objObjectProperty.unit,
                allObjectProperties = objObjectProperty.allObjectProperties,
                type = objObjectProperty.type,
                bDecimalplace = objObjectProperty.bDecimalplace,
                bIncrement = objObjectProperty.bIncrement,
                bIsReadable = objObjectProperty.bIsReadable,
                bMaxValue = objObjectProperty.bMaxValue,
                bMinValue = objObjectProperty.bMinValue,
                objectControllerType = objObjectProperty.objectControllerType

            };

            return objectProperty;

        }

        public static Property SetCommonProperty(Property objProperty)
        {
            // This is a field-by-field copy of all sixteen fields, matching those the core
            // `SetCommanProperty` fills; a new field on `Property` must be added in both places.
            Property objNewProperty = new Property()
            {
                id = objProperty.id,
                melvobexId = objProperty.melvobexId,
                containerId = objProperty.containerId,
                instanceId = objProperty.instanceId,
                deviceId = objProperty.deviceId,
                ipAddress = objProperty.ipAddress,
                port = objProperty.port,
                type = objProperty.type,
                isSave = objProperty.isSave,
                comment = objProperty.comment,
                description = objProperty.description,
                serverId = objProperty.serverId,
                clientId = objProperty.clientId,
                templateClientId = objProperty.templateClientId,
                templateId = objProperty.templateId,
                lanNumber = objProperty.lanNumber
            };
            return objNewProperty;


        }
        #endregion


    }
}
