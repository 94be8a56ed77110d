/*
 * Loads a site's mapping from the server, fills three tree collections on the main view, and
 * rebuilds either a full MappingRoot or a ModifiedMappingRoot change set from those trees. Loading
 * runs GetMappingFromServer and then BindMapping, which calls BindDeviceMapping once per device
 * family; that descends through GetMappedContainers, the recursive GetMappedSubContainers, the two
 * template builders and the object builders. Saving flattens the trees with GetMappingCategories,
 * GetMappingTemplates and GetMappingObjects and folds nodes that share a client id into one entry.
 * The change-set path keeps only nodes whose lastUpdatedDateTime is at least the given stamp and
 * adds the queued deletions. Both save paths await GetBsmDevices and GetContainers before any
 * DataDetail lookup.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using static engineeringTool.Models.ContainerModel;
using Container = engineeringTool.Models.ContainerModel.Container;
using engineeringTool.Trend;
using engineeringTool.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using static engineeringTool.Views.EngineeringToolView;

namespace engineeringTool.Services
{
    /// <summary>
    /// Singleton that turns the server mapping into the tree views (BACnet and Trend in one tree,
    /// Melvobex, Mivono) and turns the trees back into a full mapping or a change set. A container
    /// or template shared by several devices appears once under each device in the tree. On save,
    /// those copies are merged back into one entry.
    /// </summary>
    internal class MappingService
    {
        /// <summary>
        /// Created on the first GetInstance call and returned by every later call, so all callers
        /// share one MappingService.
        /// </summary>
        private static MappingService instance;
        /// <summary>
        /// Creates the instance lazily on first use. The class has no other fields, so the shared
        /// instance carries no state from one call to the next.
        /// </summary>
        public static MappingService GetInstance()
        {
            if (instance == null)
            {
                instance = new MappingService();
            }

            return instance;
        }
        /// <summary>
        /// Runs the request and the parsing on a thread-pool task. It returns the parsed root, or
        /// null when the body cannot be deserialized. BindMapping treats null as nothing to bind
        /// and returns false.
        /// </summary>
        public Task<MappingRoot> GetMappingFromServer()
        {
            return Task.Run(() =>
            {
                MappingRoot mappedRootObject = null;
                // The URL is built from the site id and the current user's four access flags, and
                // the user token is sent with it. This call sits outside the try, so an exception
                // it throws is not caught here and faults the returned task instead.
                string jsonRootObject = APICallingMethod.GetAPI(APIurl.MelvobexMappingBySiteId(UserDetail.GetSiteId(), UserDetail.GetTrendAccess(), UserDetail.GetBACnetAccess(), UserDetail.GetMelvobexAccess(), UserDetail.GetMivonoAccess()), UserDetail.GetUserToken());
                try
                {
                    mappedRootObject = Newtonsoft.Json.JsonConvert.DeserializeObject<MappingRoot>(jsonRootObject);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(FixStrings.GET_MAPPING_SERVER, true);
                    LoggingService.Error(ex);
                    mappedRootObject = null;
                }
                return mappedRootObject;
            });
        }
        /// <summary>
        /// Fills the view from a parsed mapping and returns true only when every step finishes. A
        /// null mapping or any exception gives false. After an exception the view may be left
        /// partly filled, because the trees are assigned one at a time.
        /// </summary>
        public Task<bool> BindMapping(MappingRoot mappedRootObject, EngineeringToolView engineeringToolView)
        {
            return Task.Run(async () =>
            {
                if (mappedRootObject != null)
                {
                    try
                    {
                        List<Task> taskList = new List<Task>();

                        // Title and description are set first. SetTitleDescription dispatches to
                        // the UI thread itself, so it can be called from this pool thread.
                        SetTitleDescription(mappedRootObject.title, mappedRootObject.description);
                        engineeringToolView.NetworkControllerDeviceTemplate();

                        // BACnet devices are bound first, and the returned collection is handed to
                        // the Trend binder, whose result is stored back. Both families therefore
                        // end up in observableCollectionBACnetTree, which
                        // DesignBacnetDeviceMapping and DesignTrendDeviceMapping later read in
                        // separate passes.
                        engineeringToolView.observableCollectionBACnetTree = await BAcnetMappingService.GetInstance().BindBACnetDevices(mappedRootObject.bacnetDevices, engineeringToolView.observableCollectionBACnetTree);
                        engineeringToolView.observableCollectionBACnetTree = await TrendMappingService.GetInstance().BindTrendDevices(mappedRootObject.trendDevices, engineeringToolView.observableCollectionBACnetTree);

                        // Both device trees come from the same mapping.devices list.
                        // BindDeviceMapping keeps only entries whose numeric deviceType equals the
                        // value passed, so each device lands in at most one of the two trees.
                        engineeringToolView.observableCollectionMelvobexDeviceTree = await BindDeviceMapping(mappedRootObject, (int)MappingEnums.MappingDeviceType.MELVOBEX);
                        engineeringToolView.observableCollectionMivonoDeviceTree = await BindDeviceMapping(mappedRootObject, (int)MappingEnums.MappingDeviceType.MIVONO);

                        // The two trees start in different panel modes. Melvobex shows devices
                        // only, and Mivono shows devices, containers and objects.
                        engineeringToolView.DeviceMelvobexPanelView = Utilities.Integer(CustomEnumOfDevicePanelView.DEVICEONLY);
                        engineeringToolView.DeviceMivonoPanelView = Utilities.Integer(CustomEnumOfDevicePanelView.DEVICE_AND_CONTAINER_AND_OBJECT);

                        // These category-view calls pair with the button colours set on the UI
                        // thread below: both category buttons blue and both group buttons grey.
                        TreeViewDataPropertyService.ChangeMelvobexDeviceCategoryView(engineeringToolView.observableCollectionMelvobexDeviceTree);
                        TreeViewDataPropertyService.ChangeMivonoDeviceCategoryView(engineeringToolView.observableCollectionMivonoDeviceTree);

                        engineeringToolView.BacnetDeviceWaterMark();
                        engineeringToolView.MelvobexDeviceWaterMark();
                        engineeringToolView.MivonoDeviceWaterMark();
                        engineeringToolView.ObjectDeviceWaterMark();

                        engineeringToolView.MelvobexDeviceItemSource();
                        engineeringToolView.MivonoDeviceItemSource();
                        engineeringToolView.BACnetDeviceItemSource();

                        // Index updates run only for trees that exist and have at least one root
                        // node.
                        if (engineeringToolView.observableCollectionMelvobexDeviceTree != null && engineeringToolView.observableCollectionMelvobexDeviceTree.Count > 0)
                        {
                            DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(engineeringToolView.observableCollectionMelvobexDeviceTree);
                        }
                        if (engineeringToolView.observableCollectionMivonoDeviceTree != null && engineeringToolView.observableCollectionMivonoDeviceTree.Count > 0)
                        {
                            DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(engineeringToolView.observableCollectionMivonoDeviceTree);
                        }
                        if (engineeringToolView.observableCollectionBACnetTree != null && engineeringToolView.observableCollectionBACnetTree.Count > 0)
                        {
                            DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(engineeringToolView.observableCollectionBACnetTree);
                        }

                        // WPF controls may only be touched on the thread that owns them, and this
                        // code runs inside Task.Run. The indicator and the button colours are
                        // therefore set through a synchronous Dispatcher.Invoke.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Render, (ThreadStart)delegate ()
                        {
                            MappingSaveIndicator.SaveIndicatorGreen();

                            engineeringToolView.BtnMelvobexCategory.Background = (Brush)new BrushConverter().ConvertFrom(FixStrings.BLUE_COLOR);
                            engineeringToolView.BtnMivonoCategory.Background = (Brush)new BrushConverter().ConvertFrom(FixStrings.BLUE_COLOR);
                            engineeringToolView.BtnMelvobexGroup.Background = (Brush)new BrushConverter().ConvertFrom(FixStrings.GREY_COLOR);
                            engineeringToolView.BtnMivonoGroup.Background = (Brush)new BrushConverter().ConvertFrom(FixStrings.GREY_COLOR);
                        });

                        // Counts are taken after all trees are built, so they include the nodes
                        // just bound.
                        NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                        // Records a MAPPING API call for the current user and site.
                        APIActionCalling.SaveAPICall(APIType.MAPPING.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());

                        // BindDeviceMapping turns the indicator red whenever it reads a device
                        // list. This final call sets it green again, so a freshly bound mapping
                        // shows the green indicator.
                        MappingSaveIndicator.SaveIndicatorGreen();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // The whole mapping is logged along with the exception, and control falls
                        // through to return false.
                        LoggingService.Error(ex);
                        LoggingService.Error(mappedRootObject);
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Builds the root nodes of one device tree from mapping.devices, in server order. Each
        /// device node first receives its containers, with their sub-containers, templates and
        /// objects, and then its directly attached templates. The result is never null: a null
        /// mapping or device list gives an empty collection, and an exception keeps the nodes built
        /// before it.
        /// </summary>
        public Task<ObservableCollection<TreeViewData>> BindDeviceMapping(MappingRoot mapping, int deviceType)
        {
            return Task.Run(() =>
            {
                ObservableCollection<TreeViewData> treeViewDataCollection = new ObservableCollection<TreeViewData>();
                try
                {
                    if (mapping != null && mapping.devices != null)
                    {
                        foreach (var mappingItem in mapping.devices)
                        {
                            if (mappingItem.deviceType != null)
                            {
                                // Entries with a null or empty deviceType belong to no tree and
                                // are skipped.
                                if (mappingItem.deviceType.Length > 0)
                                {
                                    // deviceType is text, so "2" converts to 2 and is then
                                    // compared with the requested type. Non-numeric text throws
                                    // FormatException, which the outer catch takes, ending the
                                    // loop with the devices found so far.
                                    if (Convert.ToInt32(mappingItem.deviceType) == deviceType)
                                    {
                                        TreeViewData parentDeviceNode = new TreeViewData();
                                        parentDeviceNode.id = mappingItem.deviceClientId;
                                        parentDeviceNode.headerName = mappingItem.deviceName;
                                        // The display header adds the device IP in parentheses
                                        // when one is present. headerName keeps the bare name.
                                        parentDeviceNode.modifiedHeaderName = SetIPAddressInDeviceHeader(mappingItem.deviceName, mappingItem.deviceIp);
                                        // Mivono device nodes get this type as well.
                                        // GetMappingCategories leaves device nodes out by
                                        // comparing with
                                        // CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString(),
                                        // so both must produce the same string or devices will be
                                        // saved as containers.
                                        parentDeviceNode.types = CustomMappingItemType.MELVOBEX_DEVICE.ToString();
                                        parentDeviceNode.status = mappingItem.status;
                                        // melvobexId carries the device client id. The save code
                                        // reads property.melvobexId on containers and objects to
                                        // learn which device a node belongs to.
                                        parentDeviceNode.property = SetCommanProperty(mappingItem.deviceClientId, mappingItem.deviceIp, Utilities.Integer(CustomEnumOfDataType.MELVOBEX_DEVICE), mappingItem.id, Convert.ToInt32(mappingItem.deviceType));

                                        // This assignment must come before
                                        // GetMappedDeviceTemplates, which adds its nodes to
                                        // parentDeviceNode.childNodes. Assigning afterwards would
                                        // replace that collection and lose the device-level
                                        // templates.
                                        parentDeviceNode.childNodes = GetMappedContainers(mappingItem, mapping, parentDeviceNode, deviceType);
                                        treeViewDataCollection.Add(parentDeviceNode);
                                        //Device Templates To Mapped
                                        GetMappedDeviceTemplates(mappingItem, mapping, parentDeviceNode);
                                    }
                                }
                            }
                        }
                        // Sets the indicator red after any non-null device list is read, even when
                        // no device matched the requested type.
                        MappingSaveIndicator.SaveIndicatorRed();
                    }
                    else
                    {
                        LoggingService.Information("Device list is empty.");
                        LoggingService.Information(mapping);
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                    LoggingService.Error(mapping);
                }
                return treeViewDataCollection;
            });
        }
        /// <summary>
        /// id, melvobexId and clientId all receive the device client id; only serverId holds the
        /// server-side id.
        /// </summary>
        private Property SetCommanProperty(string deviceClientId, string deviceIp, int type, string serverId, int deviceType)
        {
            // property.type is whatever the caller passes. BindDeviceMapping passes the
            // MELVOBEX_DEVICE data type for devices of both trees, and deviceType keeps the
            // numeric family.
            Property property = new Property
            {
                id = deviceClientId,
                melvobexId = deviceClientId,
                ipAddress = deviceIp,
                type = type,
                serverId = serverId,
                clientId = deviceClientId,
                deviceType = deviceType,
            };
            return property;
        }
        /// <summary>
        /// Builds the top-level containers of one device: containers with no parent id whose
        /// devices list names this device. Each node gets its sub-containers, then its templates,
        /// then its objects from the object list of its family. This order matters because the last
        /// two steps add to the childNodes collection that the first step assigns. A null
        /// containers list throws inside the query and is caught, and the device is left with no
        /// containers.
        /// </summary>
        public ObservableCollection<TreeViewData> GetMappedContainers(MappingDevice mappingDevice, MappingRoot mapping, TreeViewData parentNode, int deviceType)
        {
            ObservableCollection<TreeViewData> childNodes = new ObservableCollection<TreeViewData>();
            try
            {
                // A parent id that is null or made only of spaces marks a top-level container.
                // Because spaces are trimmed, " " counts as having no parent.
                List<MappingContainer> parentContainerList = (from x in mapping.containers where (x.parentContainerId != null ? x.parentContainerId.Trim(' ').Length : 0) == 0 select x).ToList();
                // Every nested container is gathered once here and passed down.
                // GetMappedSubContainers narrows this list for each parent.
                List<MappingContainer> subContainerList = (from x in mapping.containers where x.parentContainerId != null && x.parentContainerId.Trim().Length > 0 select x).ToList(); ;
                if (parentContainerList != null && parentContainerList.Count > 0)
                {
                    foreach (MappingContainer mappingContainer in parentContainerList)
                    {
                        // parentNode.id holds the device client id, so this keeps only containers
                        // attached to this device. A container listed for two devices is built
                        // once under each of them.
                        if (mappingContainer.devices != null && mappingContainer.devices.Where(x=>x.clientId == parentNode.id).Any())
                        {
                            TreeViewData subChildNode = new TreeViewData();
                            subChildNode.id = mappingContainer.containerClientId;
                            subChildNode.headerName = mappingContainer.name;
                            subChildNode.modifiedHeaderName = SetTemplateHeader(mappingContainer.containerType, mappingContainer.name);
                            subChildNode.types = mappingContainer.containerType;
                            subChildNode.status = mappingContainer.status;
                            subChildNode.parentNode = parentNode;
                            // The server id slot falls back to the container client id when the
                            // container's id is null, and the template id falls back to the
                            // template client id.
                            subChildNode.property = Utilities.SetCommanProperty(string.Empty, mappingDevice.deviceClientId, mappingContainer.containerClientId, string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, Utilities.ContainerTypeId(mappingContainer.containerType), string.Empty, string.Empty, true, mappingContainer.id != null ? mappingContainer.id : mappingContainer.containerClientId, mappingContainer.containerClientId != null ? mappingContainer.containerClientId : mappingContainer.containerClientId, mappingContainer.templateClientId != null ? mappingContainer.templateClientId : string.Empty, mappingContainer.templateId != null ? mappingContainer.templateId : mappingContainer.templateClientId,"");
                            // Only aggregation rows tagged with this device are kept, so the same
                            // container can show different aggregations under different devices.
                            subChildNode.aggregations = FindAggregation(mappingContainer.aggregations, mappingDevice);
                            subChildNode.childNodes = GetMappedSubContainers(mappingDevice,mapping, subContainerList, subChildNode, deviceType);
                            childNodes.Add(subChildNode);
                            //Templates To Mapped 
                            GetMappingContainerTemplates(mappingDevice, mapping, subChildNode);
                            // Only the Mivono and Melvobex types read objects. Any other
                            // deviceType leaves the container without object children.
                            if (deviceType == (int)MappingEnums.MappingDeviceType.MIVONO)
                            {
                                GetMappingContainerObjects(mappingDevice, mappingContainer, mapping.mivonoObjects, subChildNode);
                            }
                            if (deviceType == (int)MappingEnums.MappingDeviceType.MELVOBEX)
                            {
                                GetMappingContainerObjects(mappingDevice, mappingContainer, mapping.melvobexObjects, subChildNode);
                            }
                        }
                    }
                }
                else
                {
                    LoggingService.Information("Parent container list is empty.");
                    LoggingService.Information(parentContainerList);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return childNodes;
        }

        /// <summary>
        /// Recursively builds the containers nested under parentNode for one device. A child
        /// matches when its parentContainerId equals either the parent's server id, looked up in
        /// mapping.containers by client id, or the parent's client id, so both forms of reference
        /// are accepted. The recursion goes as deep as the nesting does. Each level adds templates
        /// and objects after assigning its sub-containers, as the top level does.
        /// </summary>
        private ObservableCollection<TreeViewData> GetMappedSubContainers(MappingDevice mappingDevice, MappingRoot mappingRoot, List<MappingContainer> mappingContainers, TreeViewData parentNode, int deviceType)
        {
            ObservableCollection<TreeViewData> childNodes = new ObservableCollection<TreeViewData>();
            try
            {
                // GetContainerServerId returns an empty string when the parent has no server id.
                // The query below only accepts non-empty parent ids, so in that case children
                // match on the client id alone.
                string parentServerId = GetContainerServerId(mappingRoot, parentNode.id);
                List<MappingContainer> subContainerList = (from x in mappingContainers where  x.parentContainerId != null && x.parentContainerId.Trim().Length > 0 && (x.parentContainerId == parentServerId || x.parentContainerId == parentNode.id ) select x).ToList();
                if (subContainerList != null && subContainerList.Count > 0)
                {
                    foreach (MappingContainer mappingContainer in subContainerList)
                    {
                        // Containers that are nested under this parent but not attached to this
                        // device are logged and skipped.
                        if (mappingContainer.devices.Where(x => x.clientId == mappingDevice.deviceClientId).Any())
                        {
                            TreeViewData subChildNode = new TreeViewData();
                            subChildNode.id = mappingContainer.containerClientId;
                            subChildNode.headerName = mappingContainer.name;
                            // Nested containers take their display header from a different
                            // Utilities helper than top-level containers use.
                            subChildNode.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(mappingContainer.containerType, mappingContainer.name);
                            subChildNode.types = mappingContainer.containerType;
                            subChildNode.status = mappingContainer.status;
                            subChildNode.parentNode = parentNode;
                            subChildNode.property = Utilities.SetCommanProperty(string.Empty, mappingDevice.deviceClientId, mappingContainer.containerClientId, string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, Utilities.ContainerTypeId(mappingContainer.containerType), string.Empty, string.Empty, true, mappingContainer.id != null ? mappingContainer.id : mappingContainer.containerClientId, mappingContainer.containerClientId != null ? mappingContainer.containerClientId : mappingContainer.containerClientId, mappingContainer.templateClientId != null ? mappingContainer.templateClientId : string.Empty, mappingContainer.templateId != null ? mappingContainer.templateId : mappingContainer.templateClientId,"");
                            // As for top-level containers, only rows tagged with this device are
                            // kept.
                            subChildNode.aggregations = FindAggregation(mappingContainer.aggregations, mappingDevice);
                            // Each recursive call receives the full nested list again, so every
                            // level filters the whole set by its own parent.
                            subChildNode.childNodes = GetMappedSubContainers(mappingDevice,mappingRoot, mappingContainers, subChildNode, deviceType);
                            childNodes.Add(subChildNode);
                            //Templates To Mapped 
                            GetMappingContainerTemplates(mappingDevice, mappingRoot, subChildNode);
                            if (deviceType == (int)MappingEnums.MappingDeviceType.MIVONO)
                            {
                                GetMappingContainerObjects(mappingDevice, mappingContainer, mappingRoot.mivonoObjects, subChildNode);
                            }
                            if (deviceType == (int)MappingEnums.MappingDeviceType.MELVOBEX)
                            {
                                GetMappingContainerObjects(mappingDevice, mappingContainer, mappingRoot.melvobexObjects, subChildNode);
                            }
                        }
                        else
                        {
                            LoggingService.Information("Sub container device list is empty.");
                            LoggingService.Information(mappingContainer);
                        }
                    }
                }
                else
                {
                    LoggingService.Information($"Parent container client id :{parentNode.id} => Sub container list is empty.");
                    LoggingService.Information(subContainerList);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return childNodes;
        }
        /// <summary>
        /// Adds templates attached directly to a device, meaning they have a devices row for this
        /// device with an empty parentContainerId. They are appended to the device's childNodes
        /// after the containers, and each one carries its template objects as children. Templates
        /// used under containers are placed by GetMappingContainerTemplates instead.
        /// </summary>
        public void GetMappedDeviceTemplates(MappingDevice mappingDevice, MappingRoot mapping, TreeViewData parentDeviceNode)
        {
            try
            {
                if (mapping.templateContainers != null && mapping.templateContainers.Count > 0)
                {
                    foreach (MappingTemplateContainer mappingsTemplate in mapping.templateContainers)
                    {
                        // A template attached to several devices produces a separate node, with
                        // its own object nodes, under each of them.
                        if (mappingsTemplate.devices != null && mappingsTemplate.devices.Where(x => (x.clientId == mappingDevice.deviceClientId && string.IsNullOrEmpty(x.parentContainerId))).Any())
                        {
                            TreeViewData subChildNode = new TreeViewData();
                            subChildNode.id = mappingsTemplate.containerClientId;
                            subChildNode.headerName = mappingsTemplate.name;
                            subChildNode.modifiedHeaderName = SetTemplateHeader(mappingsTemplate.containerType, mappingsTemplate.name);
                            subChildNode.types = mappingsTemplate.containerType;
                            subChildNode.status = mappingsTemplate.status;
                            subChildNode.parentNode = parentDeviceNode;
                            // The server id falls back to the container client id, and both
                            // template slots receive the template's own client id.
                            subChildNode.property = Utilities.SetCommanProperty(string.Empty, mappingDevice.deviceClientId, mappingsTemplate.containerClientId, string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, Utilities.ContainerTypeId(mappingsTemplate.containerType), string.Empty, string.Empty, true, mappingsTemplate.id != null ? mappingsTemplate.id : mappingsTemplate.containerClientId, mappingsTemplate.containerClientId != null ? mappingsTemplate.containerClientId : mappingsTemplate.containerClientId, mappingsTemplate.containerClientId != null ? mappingsTemplate.containerClientId : mappingsTemplate.containerClientId, mappingsTemplate.containerClientId != null ? mappingsTemplate.containerClientId : mappingsTemplate.containerClientId,"");
                            // Template aggregations are not filtered by device, unlike container
                            // aggregations, so every copy of a template shows the same rows.
                            subChildNode.aggregations = FindTemplateAggregation(mappingsTemplate.aggregations);
                            subChildNode.childNodes = GetMappingTemplateObjects(mappingDevice, mappingsTemplate, mappingsTemplate.templateObjects, subChildNode);
                            parentDeviceNode.childNodes.Add(subChildNode);
                        }
                        else
                        {
                            // This branch also logs templates that belong to this device only
                            // under a container, because those have a non-empty parentContainerId.
                            LoggingService.Information("Template container device list is empty.");
                            LoggingService.Information(mappingsTemplate);
                        }
                    }
                }
                else
                {
                    LoggingService.Information("Template container list is empty.");
                    LoggingService.Information(mapping.templateContainers);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// Adds templates attached to a container node. A devices row must name this device and
        /// carry a parentContainerId equal to the container's server id or client id. The nodes go
        /// into parentNode.childNodes after the sub-containers already assigned there.
        /// </summary>
        public void GetMappingContainerTemplates(MappingDevice mappingDevice, MappingRoot mappingRoot, TreeViewData parentNode)
        {
            try
            {
                string parentMongoId = GetContainerServerId(mappingRoot, parentNode.id);
                string parentClientId = parentNode.id;
                // A null template list, or a template with a null devices list, throws here. The
                // catch logs it, and templates later in the list are not added.
                foreach (MappingTemplateContainer mappingsTemplate in mappingRoot.templateContainers)
                {
                    if (mappingsTemplate.devices.Where(x => (x.clientId == mappingDevice.deviceClientId && x.parentContainerId != null && x.parentContainerId.Length > 0 && (x.parentContainerId == parentMongoId || x.parentContainerId == parentClientId) )).Any())
                    {
                        TreeViewData subChildNode = new TreeViewData();
                        subChildNode.id = mappingsTemplate.containerClientId;
                        subChildNode.headerName = mappingsTemplate.name;
                        subChildNode.modifiedHeaderName = SetTemplateHeader(mappingsTemplate.containerType, mappingsTemplate.name);
                        subChildNode.types = mappingsTemplate.containerType;
                        subChildNode.status = mappingsTemplate.status;
                        subChildNode.parentNode = parentNode;
                        // Unlike the device-level case, the last template slot gets the template's
                        // server id, falling back to its client id.
                        subChildNode.property = Utilities.SetCommanProperty(string.Empty, mappingDevice.deviceClientId, mappingsTemplate.containerClientId, string.Empty, string.Empty, string.Empty, string.Empty, false, true, true, true, Utilities.ContainerTypeId(mappingsTemplate.containerType), string.Empty, string.Empty, true, mappingsTemplate.id != null ? mappingsTemplate.id : mappingsTemplate.containerClientId, mappingsTemplate.containerClientId != null ? mappingsTemplate.containerClientId : mappingsTemplate.containerClientId, mappingsTemplate.containerClientId != null ? mappingsTemplate.containerClientId : string.Empty, mappingsTemplate.id != null ? mappingsTemplate.id : mappingsTemplate.containerClientId, "");
                        subChildNode.aggregations = FindTemplateAggregation(mappingsTemplate.aggregations);
                        subChildNode.childNodes = GetMappingTemplateObjects(mappingDevice, mappingsTemplate, mappingsTemplate.templateObjects, subChildNode);
                        parentNode.childNodes.Add(subChildNode);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// Turns a template's objects into child nodes for one device's copy of that template.
        /// Device IP and port come from that device, so copies under different devices differ.
        /// Every node starts with isUsed false. An exception, such as a non-numeric objectType,
        /// ends the loop and keeps the nodes built before it.
        /// </summary>
        private ObservableCollection<TreeViewData> GetMappingTemplateObjects(MappingDevice mappingDevice, MappingTemplateContainer mappingTemplate, List<MappingTemplateObject> templateObjects, TreeViewData parentNode)
        {
            ObservableCollection<TreeViewData> childNodes = new ObservableCollection<TreeViewData>();
            try
            {
                if (templateObjects != null && templateObjects.Count > 0)
                {
                    foreach (MappingTemplateObject mappingObject in templateObjects)
                    {
                        // The object-property server id slot takes Utilities.GetServerId() here
                        // instead of the object's own id. The object's own id goes into property
                        // instead.
                        ObjectProperty objectProperty = Utilities.SetObjectProperty(mappingObject.instanceNumber.ToString(), mappingObject.objectName.ToString(), mappingObject.objectModifiedName.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, Utilities.GetBacnetObjectTypeByTypeId(Int32.Parse(mappingObject.objectType)), string.Empty, Utilities.GetServerId(),"","",false,0,0,0);
                        Property property = Utilities.SetCommanProperty(mappingObject.bacnetObjectClientId, mappingDevice.deviceClientId, mappingTemplate.containerClientId, mappingObject.instanceNumber.ToString(), mappingDevice.deviceIp, mappingDevice.devicePort, mappingDevice.devicePort.ToString(), false, true, true, true, Utilities.Integer(CustomEnumOfDataType.OBJECT), string.Empty, string.Empty, true, mappingObject.id != null ? mappingObject.id : string.Empty, mappingObject.objectClientId != null ? mappingObject.objectClientId : string.Empty, mappingTemplate.containerClientId, mappingTemplate.containerClientId, mappingObject.bacnetObjectClientId != null ? mappingObject.bacnetObjectClientId : string.Empty);
                        TreeViewData objectNode = new TreeViewData();
                        // The node id is the BACnet object client id. The mapping object client id
                        // is kept in property.
                        objectNode.id = mappingObject.bacnetObjectClientId;
                        objectNode.headerName = mappingObject.objectName;
                        objectNode.modifiedHeaderName = mappingObject.objectModifiedName;
                        objectNode.types = CustomEnumOfMelvobexMapping.OBJECTS.ToString();
                        objectNode.status = mappingObject.status;
                        objectNode.isUsed = false;
                        objectNode.property = property;
                        objectNode.objectProperty = objectProperty;
                        objectNode.aggregations = FindObjectAggregation(mappingObject.aggregations);
                        objectNode.status = mappingObject.status;
                        objectNode.parentNode = parentNode;
                        objectNode.energyUnitRateConversion = FindEnergyUnitRateConversion(mappingObject.energyUnitRateConversion);
                        objectNode.objectUnit = FindObjectUnit(mappingObject.objectUnit);
                        childNodes.Add(objectNode);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return childNodes;
        }
        /// <summary>
        /// Attaches Melvobex objects to a container node. An object qualifies when it belongs to
        /// this device and its containers list holds the container's client id, so an object listed
        /// in two containers appears under both. The template ids come from the container, so the
        /// objects of a container built from a template point to that template.
        /// </summary>
        private void GetMappingContainerObjects(MappingDevice mappingDevice, MappingContainer mappingContainer, List<MappingMelvobexObject> mappingMelvobexObjects, TreeViewData parentNode)
        {
            try
            {
                if (mappingMelvobexObjects != null)
                {
                    foreach (MappingMelvobexObject mappingObject in mappingMelvobexObjects)
                    {
                        if (mappingObject.deviceClientId == mappingDevice.deviceClientId)
                        {
                            if (mappingObject.containers != null && mappingObject.containers.Where(x => x.clientId == parentNode.id).Any())
                            {
                                // objectType must be numeric text. Int32.Parse throws otherwise,
                                // and the catch ends the loop for this container.
                                ObjectProperty objectProperty = Utilities.SetObjectProperty(mappingObject.instanceNumber.ToString(), mappingObject.objectName.ToString(), mappingObject.objectModifiedName.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, Utilities.GetBacnetObjectTypeByTypeId(Int32.Parse(mappingObject.objectType)), string.Empty, mappingObject.id,"","",false,0,0,mappingObject.objectControllerType);
                                Property property = Utilities.SetCommanProperty(mappingObject.bacnetObjectClientId, mappingDevice.deviceClientId, mappingContainer.containerClientId, mappingObject.instanceNumber.ToString(), mappingDevice.deviceIp, mappingDevice.devicePort, mappingDevice.devicePort.ToString(), false, true, true, true, Utilities.Integer(CustomEnumOfDataType.OBJECT), string.Empty, string.Empty, true, mappingObject.id != null ? mappingObject.id : string.Empty, mappingObject.objectClientId != null ? mappingObject.objectClientId : string.Empty, mappingContainer.templateId, mappingContainer.templateClientId, mappingObject.bacnetObjectClientId != null ? mappingObject.bacnetObjectClientId : string.Empty);

                                TreeViewData objectNode = new TreeViewData();
                                objectNode.id = mappingObject.bacnetObjectClientId;
                                objectNode.headerName = mappingObject.objectName;
                                objectNode.modifiedHeaderName = mappingObject.objectModifiedName;
                                objectNode.types = CustomEnumOfMelvobexMapping.OBJECTS.ToString();
                                objectNode.property = property;
                                objectNode.objectProperty = objectProperty;
                                objectNode.aggregations = FindObjectAggregation(mappingObject.aggregations);
                                objectNode.status = mappingObject.status;
                                objectNode.parentNode = parentNode;
                                // Melvobex objects keep the saved isUsed flag. Mivono objects
                                // always load with false.
                                objectNode.isUsed = mappingObject.isUsed;
                                objectNode.energyUnitRateConversion = FindEnergyUnitRateConversion(mappingObject.energyUnitRateConversion);
                                objectNode.objectUnit = FindObjectUnit(mappingObject.objectUnit);
                                parentNode.childNodes.Add(objectNode);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }
        /// <summary>
        /// Same selection as the Melvobex overload. Mivono objects also carry decimal places,
        /// increment, readability, limits and an icon, and they have no energy conversion.
        /// </summary>
        private void GetMappingContainerObjects(MappingDevice mappingDevice, MappingContainer mappingContainer, List<MappingMivonoObject> mappingMelvobexObjects, TreeViewData parentNode)
        {
            try
            {
                if (mappingMelvobexObjects != null)
                {
                    foreach (MappingMivonoObject mappingObject in mappingMelvobexObjects)
                    {
                        if (mappingObject.deviceClientId == mappingDevice.deviceClientId)
                        {
                            if (mappingObject.containers != null && mappingObject.containers.Where(x => x.clientId == parentNode.id).Any())
                            {
                                
                                // A null decimal-places or increment value becomes an empty
                                // string. Limits and readability are passed as stored.
                                ObjectProperty objectProperty = Utilities.SetObjectProperty(mappingObject.instanceNumber.ToString(), mappingObject.objectName.ToString(), mappingObject.objectModifiedName.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, Utilities.GetBacnetObjectTypeByTypeId(Int32.Parse(mappingObject.objectType)), string.Empty, mappingObject.id, mappingObject.decimalplace != null ? mappingObject.decimalplace : string.Empty, mappingObject.increment != null ? mappingObject.increment : string.Empty, mappingObject.isReadable, mappingObject.maxValue, mappingObject.minValue, mappingObject.objectControllerType);
                                Property property = Utilities.SetCommanProperty(mappingObject.bacnetObjectClientId, mappingDevice.deviceClientId, mappingContainer.containerClientId, mappingObject.instanceNumber.ToString(), mappingDevice.deviceIp, mappingDevice.devicePort, mappingDevice.devicePort.ToString(), false, true, true, true, Utilities.Integer(CustomEnumOfDataType.OBJECT), string.Empty, string.Empty, true, mappingObject.id != null ? mappingObject.id : string.Empty, mappingObject.objectClientId != null ? mappingObject.objectClientId : string.Empty, mappingContainer.templateId, mappingContainer.templateClientId, mappingObject.bacnetObjectClientId != null ? mappingObject.bacnetObjectClientId : string.Empty);

                                TreeViewData objectNode = new TreeViewData();
                                objectNode.id = mappingObject.bacnetObjectClientId;
                                objectNode.headerName = mappingObject.objectName;
                                objectNode.modifiedHeaderName = mappingObject.objectModifiedName;
                                objectNode.types = CustomEnumOfMelvobexMapping.OBJECTS.ToString();
                                objectNode.property = property;
                                objectNode.objectProperty = objectProperty;
                                objectNode.aggregations = FindObjectAggregation(mappingObject.aggregations);
                                objectNode.status = mappingObject.status;
                                objectNode.parentNode = parentNode;
                                objectNode.isUsed = false;
                                objectNode.objectUnit = FindObjectUnit(mappingObject.objectUnit);
                                // The icon object is kept whole. BindModifiedMivonoObject later
                                // sends only its name.
                                objectNode.objectIcon = mappingObject.objectIcon;
                                parentNode.childNodes.Add(objectNode);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }
        /// <summary>
        /// Sets the main window title and description synchronously on the UI thread. The title is
        /// first reset to the site name and the description cleared. As a result, a null or empty
        /// title from the server shows the site name, and an empty description clears any old one.
        /// </summary>
        public void SetTitleDescription(string title, string description)
        {
            // The window reference is read before dispatching. If WindowControlService has no
            // window, only a message is logged.
            EngineeringToolView engineeringToolView = WindowControlService.GetMainWindow();
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate ()
            {
                var mainWindow = engineeringToolView;
                if (mainWindow != null)
                {
                    mainWindow.title = mainWindow.Title = UserDetail.GetSiteName();
                    mainWindow.description = string.Empty;
                    if (title != null && title.Length > 0)
                    {
                        mainWindow.title = mainWindow.Title = title;
                    }
                    if (description != null && description.Length > 0)
                    {
                        mainWindow.description = description;
                    }
                }
                else
                {
                    LoggingService.Information("Set main window instance in window control service.", true);
                }
            });
        }

        public string SetIPAddressInDeviceHeader(string name, string ipAddress = "")
        {
            string header = string.Empty;
            try
            {
                if (ipAddress.Length > 0)
                {
                    header = name + " (" + ipAddress + ")";
                }
                else
                {
                    header = name;
                }
            }
            catch (Exception)
            {
                header = name;
            }
            return header;
        }
        /// <summary>
        /// Adds FixStrings.TEMPLATE_SYMB to the name when the numeric type equals the TEMPLATE
        /// container type. A null or non-numeric type makes int.Parse throw; the error is logged
        /// and the bare name is returned.
        /// </summary>
        public string SetTemplateHeader(string type, string containerName)
        {
            string header = string.Empty;
            try
            {
                if (int.Parse(type) == (int)ActualContainerEnum.TEMPLATE)
                {
                    header = containerName + FixStrings.TEMPLATE_SYMB;
                }
                else
                {
                    header = containerName;
                }
            }
            catch (Exception ex)
            {
                header = containerName;
                LoggingService.Error(ex);
            }
            return header;
        }

        /// <summary>
        /// Finds the server id of the container with the given client id. It returns an empty
        /// string when the mapping or its list is null or empty, when nothing matches, when the id
        /// is empty, or when the lookup throws. Callers compare the result only with non-empty
        /// parent ids, so an empty result never produces a false match.
        /// </summary>
        public string GetContainerServerId(MappingRoot mapping, string clientId)
        {

            if (mapping != null && mapping.containers != null && mapping.containers.Count > 0)
            {
                try
                {
                    
                    MappingContainer mappingContainer = mapping.containers.Where(x => x.containerClientId == clientId).FirstOrDefault();
                    if (mappingContainer != null && mappingContainer.id != null && mappingContainer.id.Length > 0)
                    {
                        return mappingContainer.id;
                    }
                    else
                    {
                        LoggingService.Error("Container server id is not exist.");
                        LoggingService.Error(mappingContainer.id);
                    }
                }
                catch (Exception)
                {
                    LoggingService.Error($"Container Client Id :{clientId} => Multiple container exist with client id.");
                    LoggingService.Error(mapping.containers);
                }
            }
            
            return string.Empty;
        }
        /// <summary>
        /// Turns a numeric container type into its enum name; the TEMPLATE value, for example,
        /// gives "TEMPLATE". A number with no enum member returns its digits as text, as
        /// Enum.ToString does for undefined values. Non-numeric text throws FormatException out of
        /// this method. Null or empty input is logged and gives an empty string.
        /// </summary>
        public string GetContainerTypeById(string containerTypeId)
        {
            if (containerTypeId != null && containerTypeId.Length > 0)
            {
                int actualContainerTypeId = Convert.ToInt32(containerTypeId);
                string containerType = ((ActualContainerEnum)actualContainerTypeId).ToString();
                return containerType;
            }
            else
            {
                LoggingService.Error("Container type empty and mapping corrupted.", true);
                return string.Empty;
            }
        }

        /// <summary>
        /// Keeps one device's aggregation rows for a container node. Example: rows A and B for
        /// device d1 that are equal in the seven grouped fields, plus row C for d2, return only A
        /// for d1. The stored delayTimeSeconds goes into delayTime only, whereas BindAggregation
        /// fills both fields. The result is empty, never null, when nothing matches.
        /// </summary>
        public List<Aggregations> FindAggregation(List<MappingAggregation> mappingAggregations, MappingDevice device)
        {
            List<Aggregations> aggregationList = new List<Aggregations>();
            if (mappingAggregations != null && mappingAggregations.Count > 0)
            {
                // Rows of this device that are equal in these seven fields collapse to the first
                // one.
                IEnumerable<MappingAggregation> updatedMappingAggregration = mappingAggregations.Where(o => o.devices != null && o.devices.deviceClientId == device.deviceClientId).GroupBy(o => new { o.sequenceNumber, o.plusPercentage, o.minusPercentage, o.matchValueWith, o.delayTimeSeconds, o.aggregationType, o.aggregationOperator }).Select(o => o.FirstOrDefault());

                foreach (MappingAggregation mappingAggregation in updatedMappingAggregration)
                {
                    try
                    {
                        // The query above already kept only this device's rows, so these checks
                        // pass for every row that reaches them.
                        if (mappingAggregation.devices != null)
                        {
                            if (mappingAggregation.devices.deviceClientId == device.deviceClientId)
                            {
                              aggregationList.Add(new Aggregations
                              {
                                  aggregationOperator = mappingAggregation.aggregationOperator,
                                  aggregationType = mappingAggregation.aggregationType,
                                  delayTime = mappingAggregation.delayTimeSeconds,
                                  sequenceNumber = mappingAggregation.sequenceNumber,
                                  matchValueWith = mappingAggregation.matchValueWith,
                                  minusPercentage = mappingAggregation.minusPercentage,
                                  plusPercentage = mappingAggregation.plusPercentage
                              });
                            }
                        }
                    
                    }
                    catch (Exception ex)
                    {
                        // A failure on one row is logged, and the remaining rows are still copied.
                        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                    }
                }
            }
            return aggregationList;
        }

        /// <summary>
        /// Collapses duplicate rows without any device filter. It returns null, not an empty list,
        /// for null or empty input and when an exception occurs.
        /// </summary>
        public List<Aggregations> FindDeviceAggregation(List<MappingAggregation> mappedAggregations)
        {
            List<Aggregations> containerAggregations;
            if (mappedAggregations != null && mappedAggregations.Count > 0)
            {
                try
                {
                    containerAggregations = new List<Aggregations>();
                    if (containerAggregations != null)
                    {
                        IEnumerable<MappingAggregation> updatedMappingAggregration = mappedAggregations.GroupBy(o => new { o.sequenceNumber, o.plusPercentage, o.minusPercentage, o.matchValueWith, o.delayTimeSeconds, o.aggregationType, o.aggregationOperator }).Select(o => o.FirstOrDefault());

                        foreach (MappingAggregation mappedAggregation in updatedMappingAggregration)
                        {
                            Aggregations aggregations = BindAggregation(mappedAggregation);
                            if (aggregations != null)
                            {
                                containerAggregations.Add(aggregations);
                            }
                        }
                        return containerAggregations;
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.FIND_DEVICE_AGGREGATION_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return null;
        }
        /// <summary>
        /// Applies the same collapse as FindDeviceAggregation and is used for template nodes.
        /// Nothing filters by device, so every copy of a template shows all rows, whichever device
        /// they were saved with.
        /// </summary>
        public List<Aggregations> FindTemplateAggregation(List<MappingAggregation> mappingAggregations)
        {
            if (mappingAggregations != null && mappingAggregations.Count > 0)
            {
                try
                {
                    List<Aggregations> templateAggregations = new List<Aggregations>();
                    if (templateAggregations != null)
                    {
                        IEnumerable<MappingAggregation> updatedMappingAggregration = mappingAggregations.GroupBy(o => new { o.sequenceNumber, o.plusPercentage, o.minusPercentage, o.matchValueWith, o.delayTimeSeconds, o.aggregationType, o.aggregationOperator }).Select(o => o.FirstOrDefault());

                        foreach (MappingAggregation mappingAggregation in updatedMappingAggregration)
                        {
                            Aggregations aggregations = BindAggregation(mappingAggregation);
                            if(aggregations != null)
                            {
                                templateAggregations.Add(aggregations);
                            }
                        }
                        return templateAggregations;
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.FIND_TEMPLATE_AGGREGATION_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Copies one server row into a tree aggregation and fills both delayTime and
        /// delayTimeSeconds from the stored seconds. The device tag is dropped.
        /// </summary>
        private Aggregations BindAggregation(MappingAggregation mappedAggregation)
        {
            Aggregations aggregation = new Aggregations();
            if (aggregation != null)
            {
                aggregation.aggregationOperator = mappedAggregation.aggregationOperator;
                aggregation.aggregationType = mappedAggregation.aggregationType;
                aggregation.delayTime = mappedAggregation.delayTimeSeconds;
                aggregation.delayTimeSeconds = mappedAggregation.delayTimeSeconds;
                aggregation.sequenceNumber = mappedAggregation.sequenceNumber;
                aggregation.matchValueWith = mappedAggregation.matchValueWith;
                aggregation.minusPercentage = mappedAggregation.minusPercentage;
                aggregation.plusPercentage = mappedAggregation.plusPercentage;
                return aggregation;
            }
            return null;
        }
        /// <summary>
        /// Object form of the same collapse. Null or empty input and exceptions give null, which
        /// the object node then stores as its aggregations.
        /// </summary>
        public List<Aggregations> FindObjectAggregation(List<MappingAggregation> mappingAggregations)
        {
            if (mappingAggregations != null && mappingAggregations.Count > 0)
            {
                try
                {
                    List<Aggregations> objectAggregations = new List<Aggregations>();
                    if (objectAggregations != null)
                    {
                        IEnumerable<MappingAggregation> updatedMappingAggregration = mappingAggregations.GroupBy(o => new { o.sequenceNumber, o.plusPercentage, o.minusPercentage, o.matchValueWith, o.delayTimeSeconds, o.aggregationType, o.aggregationOperator }).Select(o => o.FirstOrDefault());

                        foreach (MappingAggregation mappingAggregation in updatedMappingAggregration)
                        {
                            Aggregations aggregations = BindAggregation(mappingAggregation);
                            if (aggregations != null)
                            {
                                objectAggregations.Add(aggregations);
                            }
                        }
                        return objectAggregations;
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.FIND_OBJECT_AGGREGATION_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return null;
        }
        /// <summary>
        /// Returns null unless energyType has a non-blank value, so an energy type made only of
        /// spaces loads as no conversion.
        /// </summary>
        public EnergyUnitRateConversion FindEnergyUnitRateConversion(MappingEnergyUnitRateConversion mappingEnergyUnitRate)
        {
            if (mappingEnergyUnitRate != null && mappingEnergyUnitRate.energyType != null && mappingEnergyUnitRate.energyType.Trim(' ').Length > 0)
            {
                try
                {
                    EnergyUnitRateConversion energyUnitRateConversion = new EnergyUnitRateConversion();
                    if (energyUnitRateConversion != null)
                    {
                        energyUnitRateConversion.conversionValue = mappingEnergyUnitRate.conversionValue;
                        energyUnitRateConversion.energyType = mappingEnergyUnitRate.energyType;
                    }
                    return energyUnitRateConversion;
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.FIND_ENRGY_UNIT_RATE_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Both the unit category and the unit id must be non-blank after trimming spaces;
        /// otherwise the node gets a null unit.
        /// </summary>
        public ObjectUnit FindObjectUnit(MappingObjectUnit mappedObjectUnit)
        {
            if (mappedObjectUnit != null &&  mappedObjectUnit.unitCategoryId != null && mappedObjectUnit.unitId!=null && (mappedObjectUnit.unitCategoryId.Trim(' ').Length > 0 && mappedObjectUnit.unitId.Trim(' ').Length>0))
            {
                try
                {
                    ObjectUnit objectUnit = new ObjectUnit();
                    if (objectUnit != null)
                    {
                        objectUnit.unitCategoryId = mappedObjectUnit.unitCategoryId;
                        objectUnit.unitId = mappedObjectUnit.unitId;
                    }
                    return objectUnit;
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.FIND_OBJECT_UNIT_FAILED, PrintLogs.YES.ToString());
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }
            return null;
        }
        /// <summary>
        /// Builds a full MappingRoot from the current trees. Device and container data are fetched
        /// first, so the DataDetail lookups inside the Design methods run only after both awaits
        /// finish. If a step throws, the error is logged and the partly filled root is returned:
        /// fields assigned before the failure are set, and later ones are left unset.
        /// </summary>
        public Task<MappingRoot> DesignMappingInDevicesTree(EngineeringToolView engineeringToolView)
        {
            return Task.Run(async() =>
            {
                MappingRoot mappedRootObject = new MappingRoot();
                try
                {
                    await DeviceService.GetInstance().GetBsmDevices();
                    await ContainerService.GetInstance().GetContainers();
                    mappedRootObject.siteId = UserDetail.GetSiteId();
                    mappedRootObject.description = engineeringToolView.description;
                    mappedRootObject.title = engineeringToolView.title;
                    // BACnet and Trend entries both come from observableCollectionBACnetTree, read
                    // in two separate passes.
                    mappedRootObject.bacnetDevices = DesignBacnetDeviceMapping(engineeringToolView.observableCollectionBACnetTree);
                    mappedRootObject.trendDevices = DesignTrendDeviceMapping(engineeringToolView.observableCollectionBACnetTree);
                    // Devices, containers and templates read both device trees, Mivono first.
                    // Objects are read per tree because each family has its own object list.
                    mappedRootObject.devices = DesignDeviceMapping(engineeringToolView.observableCollectionMivonoDeviceTree, engineeringToolView.observableCollectionMelvobexDeviceTree);
                    mappedRootObject.containers = DesignContainerMapping(engineeringToolView.observableCollectionMivonoDeviceTree, engineeringToolView.observableCollectionMelvobexDeviceTree);
                    mappedRootObject.templateContainers = DesignTemplateContainerMapping(engineeringToolView.observableCollectionMivonoDeviceTree, engineeringToolView.observableCollectionMelvobexDeviceTree);
                    mappedRootObject.melvobexObjects = DesignMappingMelvobexObjects(engineeringToolView.observableCollectionMelvobexDeviceTree);
                    mappedRootObject.mivonoObjects = DesignMappingMivonoObjects(engineeringToolView.observableCollectionMivonoDeviceTree);
                    
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
                return mappedRootObject;
            });
        }
        /// <summary>
        /// Full-save form of every Mivono object that is not inside a template; template objects
        /// travel inside their template container. A non-numeric objectId throws and ends the loop,
        /// and the objects already built are kept.
        /// </summary>
        private List<MappingMivonoObject> DesignMappingMivonoObjects(ObservableCollection<TreeViewData> observableCollectionMivonoDeviceTree)
        {
            List<MappingMivonoObject> objectDevices = new List<MappingMivonoObject>();
            try
            {
                List<TreeViewData> allMappingMelvobexObjects = new List<TreeViewData>();
                allMappingMelvobexObjects = GetMappingObjects(observableCollectionMivonoDeviceTree, allMappingMelvobexObjects);
                if (allMappingMelvobexObjects != null)
                {
                    foreach (TreeViewData mappingMelvobexObject in allMappingMelvobexObjects)
                    {
                        // The containers list holds only this node's parent container. An object
                        // shown under two containers is collected twice and sent as two entries,
                        // each naming one container.
                        List<MappingContainerIdClientId> containerList = new List<MappingContainerIdClientId>();
                        containerList.Add(new MappingContainerIdClientId
                        {
                            clientId = mappingMelvobexObject.property.containerId
                        });
                        objectDevices.Add(new MappingMivonoObject
                        {
                            containers = containerList,
                            id = mappingMelvobexObject.property.serverId,
                            deviceClientId = mappingMelvobexObject.property.melvobexId,
                            deviceId = string.Empty,
                            objectClientId = mappingMelvobexObject.property.clientId,
                            bacnetObjectClientId = mappingMelvobexObject.id,
                            instanceNumber = Int32.Parse(mappingMelvobexObject.objectProperty.objectId),
                            objectName = mappingMelvobexObject.objectProperty.objectName,
                            objectModifiedName = mappingMelvobexObject.objectProperty.modifiedOName,
                            objectType = Utilities.GetBacnetObjectTypeId(mappingMelvobexObject.objectProperty.type).ToString(),
                            status = mappingMelvobexObject.status,
                            objectUnit = SetObjectUnit(mappingMelvobexObject.objectUnit),
                            isUsed = mappingMelvobexObject.isUsed,
                            aggregations = BindContainerObjectAggregationDataDeviceId(mappingMelvobexObject.aggregations), 
                            decimalplace = mappingMelvobexObject.objectProperty.bDecimalplace,
                            increment = mappingMelvobexObject.objectProperty.bIncrement,
                            isReadable = mappingMelvobexObject.objectProperty.bIsReadable,
                            maxValue = mappingMelvobexObject.objectProperty.bMaxValue,
                            minValue = mappingMelvobexObject.objectProperty.bMinValue,
                            objectControllerType = mappingMelvobexObject.objectProperty.objectControllerType,
                            objectIcon = mappingMelvobexObject.objectIcon
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return objectDevices;
        }

        /// <summary>
        /// Melvobex counterpart of DesignMappingMivonoObjects. It adds the energy conversion and has
        /// no Mivono display fields.
        /// </summary>
        private List<MappingMelvobexObject> DesignMappingMelvobexObjects(ObservableCollection<TreeViewData> observableCollectionMelvobexDeviceTree)
        {
            // Behaves like the Mivono version on failure: a parse error ends the loop, and the
            // list built so far is returned.
            List<MappingMelvobexObject> objectDevices = new List<MappingMelvobexObject>();
            try
            {
                List<TreeViewData> allMappingMelvobexObjects = new List<TreeViewData>();
                allMappingMelvobexObjects = GetMappingObjects(observableCollectionMelvobexDeviceTree, allMappingMelvobexObjects);
                if (allMappingMelvobexObjects != null)
                {
                    foreach (TreeViewData mappingMelvobexObject in allMappingMelvobexObjects)
                    {
                        List<MappingContainerIdClientId> containerList = new List<MappingContainerIdClientId>();
                        containerList.Add(new MappingContainerIdClientId
                        {
                            clientId = mappingMelvobexObject.property.containerId
                        });
                        objectDevices.Add(new MappingMelvobexObject
                        {
                            containers = containerList,
                            id = mappingMelvobexObject.property.serverId,
                            deviceClientId = mappingMelvobexObject.property.melvobexId,
                            deviceId = string.Empty,
                            objectClientId = mappingMelvobexObject.property.clientId,
                            bacnetObjectClientId = mappingMelvobexObject.id,
                            instanceNumber = Int32.Parse(mappingMelvobexObject.objectProperty.objectId),
                            objectName = mappingMelvobexObject.objectProperty.objectName,
                            objectModifiedName = mappingMelvobexObject.objectProperty.modifiedOName,
                            objectType = Utilities.GetBacnetObjectTypeId(mappingMelvobexObject.objectProperty.type).ToString(),
                            status = mappingMelvobexObject.status,
                            objectUnit = SetObjectUnit(mappingMelvobexObject.objectUnit),
                            energyUnitRateConversion = SetObjectEnergyTypeAndConversion(mappingMelvobexObject.energyUnitRateConversion),
                            isUsed = mappingMelvobexObject.isUsed,
                            aggregations = BindContainerObjectAggregationDataDeviceId(mappingMelvobexObject.aggregations),
                            objectControllerType = mappingMelvobexObject.objectProperty.objectControllerType
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return objectDevices;
        }

        /// <summary>
        /// One entry per template client id, although the template appears under every device that
        /// uses it. The devices list and aggregations gather all copies, while the objects come
        /// from the first copy met, Mivono tree before Melvobex. Templates DataDetail cannot find
        /// are left out.
        /// </summary>
        private List<MappingTemplateContainer> DesignTemplateContainerMapping(ObservableCollection<TreeViewData> mivonoDeviceTree, ObservableCollection<TreeViewData> melvobexDeviceTree)
        {
            List<MappingTemplateContainer> templates = new List<MappingTemplateContainer>();

            List<TreeViewData> templateCollection = new List<TreeViewData>();

            templateCollection = GetMappingTemplates(mivonoDeviceTree, templateCollection);
            templateCollection = GetMappingTemplates(melvobexDeviceTree, templateCollection);
            if (templateCollection != null && templateCollection.Count > 0)
            {
                foreach (TreeViewData item in templateCollection)
                {
                    // The devices list is built from every copy of this template, with each device
                    // client id listed once.
                    List<MappingDeviceIdClientId> mappingDeviceIdClient = BindParentContainerDevices(templateCollection, item.id);
                    // A template already added by an earlier copy is skipped. Later copies add
                    // nothing of their own, because the lists built for the first copy already
                    // include them.
                    MappingTemplateContainer mappingTemplateContainer = templates.Where(con => con.containerClientId == item.id).FirstOrDefault();
                    if(mappingTemplateContainer == null)
                    {
                        // Name, type and ids come from DataDetail's record, not from the tree
                        // node. Status and objects come from the node.
                        Container applicationTemplate = DataDetail.GetContainerByIdorClientId(item.id);
                        if (applicationTemplate != null)
                        {
                            templates.Add(new MappingTemplateContainer
                            {
                                devices = mappingDeviceIdClient,
                                id = applicationTemplate.id,
                                containerClientId = applicationTemplate.containerClientId,
                                name = applicationTemplate.name,
                                containerType = applicationTemplate.containerType,
                                aggregations = BindContainerAggregationDataDeviceId(item, templateCollection),
                                status = item.status,
                                templateObjects = DesignMappingTemplateObjects(item.childNodes)
                            });
                        }
                    }
                }
            }
            else
            {
                LoggingService.Information("No temlates exist in mapping.");
                LoggingService.Information(templateCollection);
            }
            return templates;
        }

        /// <summary>
        /// Converts a template node's children to template objects. It returns null, not an empty
        /// list, when there are no children. Units and conversions are sent as empty objects when
        /// unset, and aggregations carry an empty device tag.
        /// </summary>
        private List<MappingTemplateObject> DesignMappingTemplateObjects(ObservableCollection<TreeViewData> childNodes)
        {
            if (childNodes != null && childNodes.Count > 0)
            {
                List<MappingTemplateObject> mappingSensorObjects = new List<MappingTemplateObject>();
                foreach (TreeViewData item in childNodes)
                {
                    mappingSensorObjects.Add(new MappingTemplateObject
                    {
                        id = item.property.serverId,
                        objectClientId = item.property.clientId,
                        bacnetObjectClientId = item.id,
                        instanceNumber = Int32.Parse(item.objectProperty.objectId),
                        objectName = item.objectProperty.objectName,
                        objectModifiedName = item.objectProperty.modifiedOName,
                        objectType = Utilities.GetBacnetObjectTypeId(item.objectProperty.type).ToString(),
                        status = item.status,
                        objectUnit = SetObjectUnit(item.objectUnit),
                        energyUnitRateConversion = SetObjectEnergyTypeAndConversion(item.energyUnitRateConversion),
                        aggregations = BindContainerObjectAggregationDataDeviceId(item.aggregations)
                    });
                }
                return mappingSensorObjects;
            }
            return null;
        }

        /// <summary>
        /// Reads the top-level nodes of both trees, Mivono first. Nodes DataDetail cannot resolve
        /// are skipped. Any exception gives null instead of a partial list.
        /// </summary>
        private List<MappingDevice> DesignDeviceMapping(ObservableCollection<TreeViewData> mivonoDeviceTree, ObservableCollection<TreeViewData> melvobexDeviceTree)
        {
            try
            {
                List<MappingDevice> mappedDevices = new List<MappingDevice>();
                // A null tree makes this foreach throw. The catch then returns null for the whole
                // device list.
                foreach (TreeViewData item in mivonoDeviceTree)
                {
                    BsmDevice device = DataDetail.GetDevice(item.id);
                    if (device != null)
                    {
                        MappingDevice mappedDevice = BindMappedDevice(item, device);
                        mappedDevices.Add(mappedDevice);
                    }
                }

                foreach (TreeViewData item in melvobexDeviceTree)
                {
                    BsmDevice device = DataDetail.GetDevice(item.id);
                    if (device != null)
                    {
                        MappingDevice mappedDevice = BindMappedDevice(item, device);
                        mappedDevices.Add(mappedDevice);
                    }
                }
                return mappedDevices;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DESIGN_DEVICE_MAPPING_TREE_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// The fields come from the BsmDevice record, and status is always sent as 1.
        /// </summary>
        protected MappingDevice BindMappedDevice(TreeViewData item, BsmDevice bsmDevice)
        {
            MappingDevice mappedDevice = new MappingDevice();
            mappedDevice.id = bsmDevice.id;
            mappedDevice.deviceClientId = bsmDevice.deviceClientId;
            mappedDevice.deviceName = bsmDevice.name;
            mappedDevice.macId = bsmDevice.macId;
            mappedDevice.BAID = bsmDevice.baId;
            mappedDevice.location = bsmDevice.location;
            mappedDevice.devicePort = bsmDevice.devicePort;
            mappedDevice.deviceIp = bsmDevice.deviceIp;
            mappedDevice.description = bsmDevice.description;
            mappedDevice.comment = bsmDevice.comment;
            mappedDevice.status = 1;
            mappedDevice.deviceType = bsmDevice.deviceType;
            return mappedDevice;
        }
        /// <summary>
        /// Builds one MappingContainer per container client id from every node of both trees that
        /// is not a template, a device or an object, Mivono first. Devices and aggregations gather
        /// every copy of the container, and status comes from the first copy met. parentContainerId
        /// is the server id of the parent in DataDetail's record, or empty when there is none.
        /// Containers DataDetail cannot find are left out, and any exception gives null.
        /// </summary>
        private List<MappingContainer> DesignContainerMapping(ObservableCollection<TreeViewData> mivonoDeviceTree, ObservableCollection<TreeViewData> melvobexDeviceTree)
        {
            try
            {
                List<TreeViewData> categoryCollection = new List<TreeViewData>();
                List<MappingContainer> containers = new List<MappingContainer>();
                
                categoryCollection = GetMappingCategories(mivonoDeviceTree, categoryCollection);
                categoryCollection = GetMappingCategories(melvobexDeviceTree, categoryCollection);
                if (categoryCollection != null && categoryCollection.Count > 0)
                {
                    foreach (TreeViewData item in categoryCollection)
                    {
                        List<MappingDeviceIdClientId> mappingDeviceIdClient = BindParentContainerDevices(categoryCollection, item.id);
                        // Only the first copy met creates the entry. Copies are met in the Mivono
                        // tree first, then depth-first within each tree.
                        MappingContainer mappingContainer = containers.Where(con => con.containerClientId == item.id).FirstOrDefault();
                        if(mappingContainer == null)
                        {
                            // A container that DataDetail cannot resolve is dropped from the save,
                            // even though it is still in the tree.
                            Container applicationTemplate = DataDetail.GetContainerByIdorClientId(item.id);
                            if (applicationTemplate != null)
                            {
                                containers.Add(new MappingContainer
                                {
                                    devices = mappingDeviceIdClient,
                                    id = applicationTemplate.id,
                                    containerClientId = applicationTemplate.containerClientId,
                                    name = applicationTemplate.name,
                                    containerType = applicationTemplate.containerType,
                                    templateClientId = applicationTemplate.templateClientId,
                                    parentContainerId = applicationTemplate.parentIdName != null ? applicationTemplate.parentIdName.id : string.Empty,
                                    templateId = applicationTemplate.templateId,
                                    companyId = UserDetail.GetCompanyId(),
                                    comment = applicationTemplate.comment,
                                    description = applicationTemplate.description,
                                    aggregations = BindContainerAggregationDataDeviceId(item, categoryCollection),
                                    status = item.status
                                });
                            }
                        }
                    }
                }
                else
                {
                    LoggingService.Information("No container exist in mapping.");
                    LoggingService.Information(categoryCollection);
                }
                return containers;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return null;
        }
        /// <summary>
        /// Collects aggregations from every copy of a container and tags each with the device the
        /// copy sits under, taken from property.melvobexId. Example: container K under d1 with row
        /// X and under d2 with row X gives two rows, one tagged d1 and one tagged d2; on load,
        /// FindAggregation splits them back per device. It returns an empty list when no copy has
        /// aggregations, and null only when containers is null or an exception occurs.
        /// </summary>
        private List<MappingAggregation> BindContainerAggregationDataDeviceId(TreeViewData container, List<TreeViewData> containers)
        {
            List<MappingAggregation> aggregations = null;
            try
            {
                if (containers != null)
                {
                    List<TreeViewData> sameContainers = containers.Where(c => c.id == container.id).ToList();
                    if (sameContainers != null)
                    {
                        aggregations = new List<MappingAggregation>();
                        foreach (TreeViewData cont in sameContainers)
                        {
                            if (cont.aggregations != null)
                            {
                                foreach (Aggregations item in cont.aggregations)
                                {
                                    MappingAggregation mappedAggregation = BindAggregation(item, cont.property.melvobexId);
                                    aggregations.Add(mappedAggregation);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return aggregations;
        }
        /// <summary>
        /// Change-set twin of BindContainerAggregationDataDeviceId, with the same copy gathering
        /// and device tagging.
        /// </summary>
        private List<ModifiedContainerOrObjectAggregation> BindContainerAggregationDataDeviceIdModified(TreeViewData container, List<TreeViewData> containers)
        {
            List<ModifiedContainerOrObjectAggregation> aggregations = null;
            try
            {
                if (containers != null)
                {
                    List<TreeViewData> sameContainers = containers.Where(c => c.id == container.id).ToList();
                    if (sameContainers != null)
                    {
                        aggregations = new List<ModifiedContainerOrObjectAggregation>();
                        foreach (TreeViewData cont in sameContainers)
                        {
                            if (cont.aggregations != null)
                            {
                                foreach (Aggregations item in cont.aggregations)
                                {
                                    ModifiedContainerOrObjectAggregation mappedAggregation = BindAggregationModified(item, cont.property.melvobexId);
                                    aggregations.Add(mappedAggregation);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return aggregations;
        }

        /// <summary>
        /// Converts object aggregations with an empty device tag. Null input gives null, and an
        /// empty list gives an empty list.
        /// </summary>
        private List<MappingAggregation> BindContainerObjectAggregationDataDeviceId(List<Aggregations> aggregations)
        {
            List<MappingAggregation> objectAggregations = null;
            try
            {
                if (aggregations != null)
                {
                    objectAggregations = new List<MappingAggregation>();
                    foreach (Aggregations item in aggregations)
                    {
                        MappingAggregation mappedAggregation = BindAggregation(item, string.Empty);
                        objectAggregations.Add(mappedAggregation);
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return objectAggregations;
        }

        /// <summary>
        /// Converts one tree aggregation to the saved form: delayTime is written to
        /// delayTimeSeconds, and the device tag wraps deviceId. A null aggregations argument throws
        /// inside the try, and the row comes back with only the device tag set.
        /// </summary>
        public MappingAggregation BindAggregation(Aggregations aggregations, string deviceId)
        {
            MappingAggregation mappedAggregation = new MappingAggregation();
            try
            {
                mappedAggregation.devices = new MappingAggregationDevice { deviceClientId = deviceId };
                mappedAggregation.aggregationType = aggregations.aggregationType;
                mappedAggregation.matchValueWith = aggregations.matchValueWith;
                mappedAggregation.minusPercentage = aggregations.minusPercentage;
                mappedAggregation.plusPercentage = aggregations.plusPercentage;
                mappedAggregation.delayTimeSeconds = aggregations.delayTime;
                mappedAggregation.aggregationOperator = aggregations.aggregationOperator;
                mappedAggregation.sequenceNumber = aggregations.sequenceNumber;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappedAggregation;
        }
        /// <summary>
        /// Performs the same conversion into the change-set type and behaves the same way on a null
        /// argument.
        /// </summary>
        public ModifiedContainerOrObjectAggregation BindAggregationModified(Aggregations aggregations, string deviceId)
        {
            ModifiedContainerOrObjectAggregation mappedAggregation = new ModifiedContainerOrObjectAggregation();
            try
            {
                mappedAggregation.devices = new ModifiedAggregationOrContainerDevice { deviceClientId = deviceId };
                mappedAggregation.aggregationType = aggregations.aggregationType;
                mappedAggregation.matchValueWith = aggregations.matchValueWith;
                mappedAggregation.minusPercentage = aggregations.minusPercentage;
                mappedAggregation.plusPercentage = aggregations.plusPercentage;
                mappedAggregation.delayTimeSeconds = aggregations.delayTime;
                mappedAggregation.aggregationOperator = aggregations.aggregationOperator;
                mappedAggregation.sequenceNumber = aggregations.sequenceNumber;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappedAggregation;
        }
        /// <summary>
        /// Walks the tree depth first, each parent before its children, and appends every node
        /// whose types equals the TEMPLATE number as text. It also descends into templates. It adds
        /// to the list it was given and returns that same list.
        /// </summary>
        public List<TreeViewData> GetMappingTemplates(ObservableCollection<TreeViewData> mappingCollection, List<TreeViewData> containers)
        {
            if (mappingCollection != null)
            {
                foreach (TreeViewData item in mappingCollection)
                {
                    if (item.types == ((int)ActualContainerEnum.TEMPLATE).ToString())
                    {
                        containers.Add(item);
                    }
                    containers = GetMappingTemplates(item.childNodes, containers);
                }
            }
            return containers;
        }
        /// <summary>
        /// Collects container nodes at any depth: every node that is not a template, a device or an
        /// object. Template children are objects, so descending into templates adds nothing here.
        /// </summary>
        public List<TreeViewData> GetMappingCategories(ObservableCollection<TreeViewData> mappingCollection, List<TreeViewData> containers)
        {
            if (mappingCollection != null)
            {
                foreach (TreeViewData item in mappingCollection)
                {
                    if (item.types != ((int)ActualContainerEnum.TEMPLATE).ToString() && item.types != CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString() && item.types != CustomEnumOfMelvobexMapping.OBJECTS.ToString())
                    {
                        containers.Add(item);
                    }
                    containers = GetMappingCategories(item.childNodes, containers);
                }
            }
            return containers;
        }
        /// <summary>
        /// Collects object nodes whose parent is not a template, because objects inside templates
        /// are saved with their template. An object node with no parent is skipped as well. The
        /// recursion also descends below objects.
        /// </summary>
        public List<TreeViewData> GetMappingObjects(ObservableCollection<TreeViewData> mappingCollection, List<TreeViewData> objects)
        {
            if (mappingCollection != null)
            {
                foreach (TreeViewData item in mappingCollection)
                {
                    if (item.types == CustomEnumOfMelvobexMapping.OBJECTS.ToString())
                    {
                        if (item.parentNode != null && item.parentNode.types != ((int)ActualContainerEnum.TEMPLATE).ToString())
                        {
                            objects.Add(item);
                        } 
                    }
                    objects = GetMappingObjects(item.childNodes, objects);
                }
            }
            return objects;
        }

        /// <summary>
        /// Lists the devices that hold a copy of the container with the given id, each device
        /// client id once, in the order the copies are met. Example: copies under d1, d2 and d1
        /// give [d1, d2]. It returns null when the list is null or empty.
        /// </summary>
        public List<MappingDeviceIdClientId> BindParentContainerDevices(List<TreeViewData> containers, string containerId)
        {
            List<MappingDeviceIdClientId> deviceIdClientIds = null;
            try
            {
                if (containers != null && containers.Count > 0)
                {
                    deviceIdClientIds = new List<MappingDeviceIdClientId>();
                    foreach (TreeViewData item in containers)
                    {
                        if (item.id == containerId)
                        {
                            MappingDeviceIdClientId mappingDeviceIdClientId = deviceIdClientIds.Where(device => device.clientId == item.property.melvobexId).FirstOrDefault();
                            if(mappingDeviceIdClientId == null)
                            {
                                deviceIdClientIds.Add(new MappingDeviceIdClientId
                                {
                                    clientId = item.property.melvobexId
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return deviceIdClientIds;
        }
        /// <summary>
        /// Change-set form in which every device row also carries the container's parent server id
        /// from DataDetail's record. That value is the same for all rows, or empty when there is no
        /// parent.
        /// </summary>
        public List<ModifiedAggregationOrContainerDevice> BindParentContainerDevices(List<TreeViewData> containers, Container container)
        {
            List<ModifiedAggregationOrContainerDevice> deviceIdClientIds = null;
            try
            {
                if (containers != null && containers.Count > 0)
                {
                    deviceIdClientIds = new List<ModifiedAggregationOrContainerDevice>();
                    foreach (TreeViewData item in containers)
                    {
                        if (item.id == container.containerClientId)
                        {
                            ModifiedAggregationOrContainerDevice mappingDeviceIdClientId = deviceIdClientIds.Where(device => device.clientId == item.property.melvobexId).FirstOrDefault();
                            if (mappingDeviceIdClientId == null)
                            {
                                deviceIdClientIds.Add(new ModifiedAggregationOrContainerDevice
                                {
                                    deviceClientId = item.property.melvobexId,
                                    parentContainerId = container.parentIdName != null ? container.parentIdName.id : string.Empty
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return deviceIdClientIds;
        }
        /// <summary>
        /// Builds BACnet device entries from the combined tree, which must hold a root whose types
        /// is "-1". Without one, the null result throws on childNodes here, and in a full save
        /// DesignMappingInDevicesTree's catch stops the build. Direct children that are network
        /// controllers or categories become entries, and so do the categories one level below every
        /// direct child. A failure on one entry is logged, and the others continue.
        /// </summary>
        public List<MappingBacnetDevice> DesignBacnetDeviceMapping(ObservableCollection<TreeViewData> bacnetDeviceMapping)
        {
            List<MappingBacnetDevice> bacnetDevices = new List<MappingBacnetDevice>();
            TreeViewData bacnetNetworkController = bacnetDeviceMapping.Where(device => device.types == (-1).ToString()).FirstOrDefault();
            foreach (TreeViewData item in bacnetNetworkController.childNodes)
            {
                if (item.types == ((int)CustomEnumOfBACnetType.BACNET_NETWORK_CONTROLLER).ToString() || item.types == ((int)CustomEnumOfBACnetType.BACNET_CATEGORY).ToString())
                {
                    try
                    {
                        MappingBacnetDevice mappingBACnetDevice = DesignBACnetDevice(item);
                        bacnetDevices.Add(mappingBACnetDevice);
                    }
                    catch (Exception ex)
                    {
                        LoggingService.Error(ex);
                    }
                }

                if (item.childNodes != null && item.childNodes.Count > 0)
                {
                    foreach (TreeViewData childDevice in item.childNodes)
                    {
                        try
                        {
                            if (childDevice.types == ((int)CustomEnumOfBACnetType.BACNET_CATEGORY).ToString())
                            {
                                MappingBacnetDevice mappingBACnetDevice = DesignBACnetDevice(childDevice);
                                bacnetDevices.Add(mappingBACnetDevice);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggingService.Error(ex);
                        }
                    }
                }
            }
            return bacnetDevices;
        }
        /// <summary>
        /// lanNumber is fixed at 1, manufacturer and outstation number are sent empty, and
        /// controllerType is mapped through GetControllerType.
        /// </summary>
        private MappingBacnetDevice DesignBACnetDevice(TreeViewData item)
        {
            MappingBacnetDevice mappingBACnetDevice = new MappingBacnetDevice();
            mappingBACnetDevice.bacnetDeviceClientId = item.id;
            mappingBACnetDevice.ip = item.property.ipAddress;
            mappingBACnetDevice.deviceId = item.property.deviceId.ToString();
            mappingBACnetDevice.portNumber = item.portNo;
            mappingBACnetDevice.bacnetAddress = item.strBacnetAddress;
            mappingBACnetDevice.deviceProperties = item.objectProperty.itemProperties;
            mappingBACnetDevice.controllerType = GetControllerType(item.types).ToString();
            mappingBACnetDevice.deviceName = item.headerName;
            mappingBACnetDevice.lanNumber = 1;
            mappingBACnetDevice.manufacturer = string.Empty;
            mappingBACnetDevice.outstationNumber = string.Empty;
            mappingBACnetDevice.objects = DesignBacnetTypes(item.childNodes);
            mappingBACnetDevice.isActive = true;
            return mappingBACnetDevice;
        }
        /// <summary>
        /// Only children whose property.type is the BACnet type data value are read. Their children
        /// are the objects, flattened into one list for the device.
        /// </summary>
        private List<MappingObject> DesignBacnetTypes(ObservableCollection<TreeViewData> childNodes)
        {
            List<MappingObject> mappingDeviceObjects = new List<MappingObject>();
            if (childNodes != null)
            {
                foreach (TreeViewData childNode in childNodes)
                {
                    try
                    {
                        if (childNode.property.type == (Utilities.Integer(CustomEnumOfDataType.BACNET_TYPE)))
                        {
                            List<MappingObject> mappingObjects = DesignBacnetObject(childNode.childNodes);
                            if (mappingObjects != null)
                            {
                                foreach (MappingObject mappingObject in mappingObjects)
                                {
                                    mappingDeviceObjects.Add(mappingObject);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggingService.Error(ex);
                    }
                }
            }
            return mappingDeviceObjects;
        }
        /// <summary>
        /// Builds one object per child node. Instance number and type come from objectProperty when
        /// type, objectId and objectName are all non-empty. Otherwise they are parsed from the
        /// header, which must split into exactly two parts, type first and instance second. If
        /// neither source works, both stay unset, but the object is still added with its other
        /// fields.
        /// </summary>
        private List<MappingObject> DesignBacnetObject(ObservableCollection<TreeViewData> childNodes)
        {
            List<MappingObject> mappingObjects = new List<MappingObject>();
            if (childNodes != null && childNodes.Count > 0)
            {
                foreach (TreeViewData childNode in childNodes)
                {
                    try
                    {
                        MappingObject mappingObject = new MappingObject();
                        if (childNode.objectProperty.type.Length > 0 && childNode.objectProperty.objectId.Length > 0 && childNode.objectProperty.objectName.Length > 0)
                        {
                            mappingObject.instanceNumber = Int32.Parse(childNode.objectProperty.objectId);
                            mappingObject.objectType = Utilities.GetBacnetObjectTypeId(childNode.objectProperty.type).ToString();
                        }
                        else
                        {
                            string[] getObjectValue = Utilities.GetIdAndTypeFromBacnetValue(childNode.headerName);
                            if (getObjectValue.Length == 2)
                            {
                                mappingObject.instanceNumber = Int32.Parse(getObjectValue[1]);
                                mappingObject.objectType = Utilities.GetBacnetObjectTypeId(getObjectValue[0]).ToString();
                            }
                        }
                        mappingObject.bacnetObjectClientId = childNode.id;
                        mappingObject.objectName = childNode.objectProperty.objectName;
                        mappingObject.highLimit = childNode.objectProperty.max;
                        mappingObject.lowLimit = childNode.objectProperty.min;
                        mappingObject.presentValue = childNode.objectProperty.value;
                        mappingObject.units = childNode.objectProperty.unit;
                        mappingObject.objectProperties = childNode.objectProperty.itemProperties;
                        mappingObjects.Add(mappingObject);
                    }
                    catch (Exception ex)
                    {
                        LoggingService.Error(ex);
                    }
                }
            }
            return mappingObjects;
        }
        /// <summary>
        /// Maps the tree node type to the saved controller type: a network controller becomes
        /// Bacnet and a category becomes BacnetforIoT. Any other type is logged and gives 0.
        /// </summary>
        private int GetControllerType(string type)
        {
            int controllerType;
            if (type == ((int)CustomEnumOfBACnetType.BACNET_NETWORK_CONTROLLER).ToString())
            {
                controllerType = Utilities.Integer(ActualControllerTypeEnum.Bacnet);
            }
            else if (type == ((int)CustomEnumOfBACnetType.BACNET_CATEGORY).ToString())
            {
                controllerType = Utilities.Integer(ActualControllerTypeEnum.BacnetforIoT);
            }
            else
            {
                LoggingService.Information($"Controller Type :{type} => Controller type is empty");
                controllerType = 0;
            }
            return controllerType;
        }

        /// <summary>
        /// Always returns an object: empty when the unit is missing, filled when both ids are
        /// non-empty. Unlike FindObjectUnit on load, a value made of spaces counts as present here.
        /// </summary>
        public MappingObjectUnit SetObjectUnit(ObjectUnit objectUnit)
        {
            MappingObjectUnit mappingObjectUnit = new MappingObjectUnit();
            try
            {
                if (objectUnit != null && objectUnit.unitId != null && objectUnit.unitCategoryId != null && objectUnit.unitId.Length > 0 && objectUnit.unitCategoryId.Length > 0)
                {
                    mappingObjectUnit.unitId = objectUnit.unitId;
                    mappingObjectUnit.unitCategoryId = objectUnit.unitCategoryId;
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingObjectUnit;
        }

        /// <summary>
        /// Returns an empty conversion unless energyType is non-empty. The value is copied without
        /// trimming.
        /// </summary>
        public MappingEnergyUnitRateConversion SetObjectEnergyTypeAndConversion(EnergyUnitRateConversion energyUnitRateConversion)
        {
            MappingEnergyUnitRateConversion mappingEnergyUnitRateConversion = new MappingEnergyUnitRateConversion();
            try
            {
                if (energyUnitRateConversion != null && energyUnitRateConversion.energyType != null && energyUnitRateConversion.energyType.Length > 0)
                {
                    mappingEnergyUnitRateConversion.energyType = energyUnitRateConversion.energyType;
                    mappingEnergyUnitRateConversion.conversionValue = energyUnitRateConversion.conversionValue;
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return mappingEnergyUnitRateConversion;
        }
        /// <summary>
        /// Builds Trend device entries along the path Trend network controller, then CNC nodes,
        /// then categories, then the child categories under each category. A category is sent with
        /// an empty address, and a child category with its parent category's id. There is no catch
        /// here, so a failure propagates to the caller.
        /// </summary>
        public List<MappedTrendDevice> DesignTrendDeviceMapping(ObservableCollection<TreeViewData> trendDeviceMapping)
        {
            List<MappedTrendDevice> trendDevices = new List<MappedTrendDevice>();
            // Only the first Trend network controller root is read. When there is none, the result
            // is an empty list.
            TreeViewData trendNetworkController = trendDeviceMapping.Where(device => device.property.type == Utilities.Integer(CustomEnumOfBACnetType.TREND_NETWORK_CONTROLLER)).FirstOrDefault();
            if (trendNetworkController != null)
            {
                List<TreeViewData> trendCncNetworkController = trendNetworkController.childNodes.Where(device => device.property.type == Utilities.Integer(CustomEnumOfBACnetType.CNC_TYPE)).ToList();
                if(trendCncNetworkController != null && trendCncNetworkController.Count > 0)
                {
                    foreach (TreeViewData trendCncItem in trendCncNetworkController)
                    {
                        if(trendCncItem.childNodes != null)
                        {
                            List<TreeViewData> trendCategory = trendCncItem.childNodes.Where(device => device.property.type == Utilities.Integer(CustomEnumOfBACnetType.TREND_CATEGORY)).ToList();
                            if (trendCategory != null && trendCategory.Count > 0)
                            {
                                foreach (TreeViewData item in trendCategory)
                                {
                                    MappedTrendDevice trendDevice = DesignTrendDevice(item, string.Empty);
                                    trendDevices.Add(trendDevice);
                                    if (item.childNodes != null && item.childNodes.Count > 0)
                                    {
                                        List<TreeViewData> trendChildCategory = item.childNodes.Where(device => device.property.type == Utilities.Integer(CustomEnumOfBACnetType.TREND_CHILD_CATEGORY)).ToList();
                                        if (trendChildCategory != null && trendChildCategory.Count > 0)
                                        {
                                            foreach (TreeViewData subItem in trendChildCategory)
                                            {
                                                trendDevice = DesignTrendDevice(subItem, item.id);
                                                trendDevices.Add(trendDevice); ;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return trendDevices;
        }
        /// <summary>
        /// id becomes both trendAddress and outstationNumber. The port text is parsed as an
        /// integer, so a non-numeric port throws out of this method.
        /// </summary>
        private MappedTrendDevice DesignTrendDevice(TreeViewData item, string id)
        {
            MappedTrendDevice trendDevice = new MappedTrendDevice();
            trendDevice.trendDeviceClientId = item.id;
            trendDevice.ip = item.property.ipAddress;
            trendDevice.deviceId = item.property.deviceId;
            trendDevice.portNumber = Int32.Parse(item.property.port);
            trendDevice.trendAddress = id;
            trendDevice.trendDeviceProperties = item.objectProperty.allObjectProperties;
            trendDevice.controllerType = Utilities.GetActualControllerTypeFromCustomType(item.property.type).ToString();
            trendDevice.deviceName = item.headerName;
            trendDevice.lanNumber = item.property.lanNumber;
            trendDevice.manufacturer = string.Empty;
            trendDevice.outstationNumber = id;
            trendDevice.trendObjects = DesignTrendTypes(item.childNodes);
            trendDevice.isActive = true;
            trendDevice.lastUpdatedDatetime = item.lastUpdatedDateTime;
            trendDevice.trendDriverDetails = DesignTrendDetails(item);
            return trendDevice;
        }
        /// <summary>
        /// Only children whose property.type is the Trend type data value are read, and their
        /// children become the device's objects. A failure inside one type node is logged, and the
        /// other type nodes still run.
        /// </summary>
        private List<MappedTrendObject> DesignTrendTypes(ObservableCollection<TreeViewData> childNodes)
        {
            List<MappedTrendObject> mappingDeviceObjects = new List<MappedTrendObject>();
            foreach (TreeViewData childNode in childNodes)
            {
                try
                {
                    if (childNode.property.type == (Utilities.Integer(CustomEnumOfDataType.TREND_TYPE)))
                    {
                        List<MappedTrendObject> mappingObjects = DesignTrendObject(childNode.childNodes);
                        foreach (MappedTrendObject mappingObject in mappingObjects)
                        {
                            mappingDeviceObjects.Add(mappingObject);
                        }
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }

            }
            return mappingDeviceObjects;
        }
        /// <summary>
        /// Each object is built in its own try. One bad object, such as one with a non-numeric
        /// objectId, is logged and skipped while the rest are kept.
        /// </summary>
        private List<MappedTrendObject> DesignTrendObject(ObservableCollection<TreeViewData> childNodes)
        {
            List<MappedTrendObject> mappingObjects = new List<MappedTrendObject>();
            foreach (TreeViewData childNode in childNodes)
            {
                try
                {
                    mappingObjects.Add(new MappedTrendObject
                    {
                        trendObjectClientId = childNode.id,
                        instanceNumber = Int32.Parse(childNode.objectProperty.objectId),
                        objectName = childNode.objectProperty.objectName,
                        objectType = Utilities.GetBacnetObjectTypeId(childNode.objectProperty.type).ToString(),
                        highLimit = childNode.objectProperty.max,
                        lowLimit = childNode.objectProperty.min,
                        presentValue = childNode.objectProperty.value,
                        roomName = string.Empty,
                        units = childNode.objectProperty.unit,
                        objectProperties = childNode.objectProperty.allObjectProperties,
                        lastUpdatedDatetime = childNode.lastUpdatedDateTime
                    });
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                }
            }
            return mappingObjects;
        }

        /// <summary>
        /// Copies the node number and the CNC port list from otherControllerDetail.
        /// </summary>
        private TrendDriverDetails DesignTrendDetails(TreeViewData item)
        {
            TrendDriverDetails trendDetails = new TrendDriverDetails();
            trendDetails.nodeNumber = item.otherControllerDetail.nodeNumber;
            trendDetails.cncPorts = DesignCncPorts(item);
            return trendDetails;
        }
        /// <summary>
        /// Each port's cnc value is sent as text. With no detail or no ports, the list is empty.
        /// </summary>
        private List<CncPorts> DesignCncPorts(TreeViewData item)
        {
            List<CncPorts> cncPorts = new List<CncPorts>();
            if (item.otherControllerDetail != null && item.otherControllerDetail.ports != null)
            {
                foreach (TrendPort _item in item.otherControllerDetail.ports)
                {
                    cncPorts.Add(new CncPorts
                    {
                        cncAddress = _item.cnc.ToString(),
                        port = _item.port,
                        isUsed = _item.isUsed,
                        isDefault = _item.isDefault
                    });
                }
            }
            return cncPorts;
        }

        /// <summary>
        /// Builds the change set that is sent instead of a full mapping. The removed lists come
        /// from all queued deletions. The modified lists keep only nodes whose lastUpdatedDateTime,
        /// read as a long, is at least lastDateTime. Example: with lastDateTime 500, nodes stamped
        /// 500 or 501 are sent, while a node stamped 499 or with no stamp is not. No catch is used
        /// here, so any exception faults the returned task.
        /// </summary>
        public Task<ModifiedMappingRoot> BindModifiedMapping(EngineeringToolView engineeringToolView, string lastDateTime)
        {
            return Task.Run(async() =>
            {
                ModifiedMappingRoot modifiedMappingRoot = new ModifiedMappingRoot();

                List<DeleteItem> deleteItems = DeletedItemFromMapping.GetDeletedItem();

                // Device and container data are fetched before the DataDetail lookups in
                // BindModifiedDevice, BindModifiedContainer and BindModifiedTemplateContainer.
                await DeviceService.GetInstance().GetBsmDevices();
                await ContainerService.GetInstance().GetContainers();

                // Each call gets a new request id.
                modifiedMappingRoot.requestHeader = new RequestHeader
                {
                    requestId = DesignJsonClass.CreateGuidForRequestHeader()
                };
                modifiedMappingRoot.siteId = UserDetail.GetSiteId();
                modifiedMappingRoot.description = engineeringToolView.description;
                modifiedMappingRoot.title = engineeringToolView.title;
                modifiedMappingRoot.companyId = UserDetail.GetCompanyId();
                modifiedMappingRoot.removedBacnetDevices = BindRemovedBACnetDevice(deleteItems);
                modifiedMappingRoot.removedBacnetObjects = BindRemovedBACnetDeviceObject(deleteItems);
                modifiedMappingRoot.removedDevices = BindRemovedDevice(deleteItems);
                modifiedMappingRoot.removedContainers = BindRemovedContainer(deleteItems);
                modifiedMappingRoot.removedMelvobexObjects = BindRemovedMelvobexObject(deleteItems);
                modifiedMappingRoot.removedMivonoObjects = BindRemovedMivonoObject(deleteItems);
                modifiedMappingRoot.removedTrendDevices = BindRemoveTrendDevices(deleteItems);
                modifiedMappingRoot.removedTrendObjects = BindRemoveTrendObjects(deleteItems);

                // lastDateTime must be numeric text. long.Parse is reached only for nodes with a
                // non-empty stamp, so a bad value throws only once such a node is met.
                modifiedMappingRoot.modifiedTrendDevices = BindModifiedTrendDevices(engineeringToolView.observableCollectionBACnetTree, new List<ModifiedTrendDevice>(), lastDateTime);
                modifiedMappingRoot.modifiedTrendObjects = BindModifiedTrendObjects(engineeringToolView.observableCollectionBACnetTree, new List<ModifiedTrendObject>(), lastDateTime);
                modifiedMappingRoot.modifiedBacnetDevices = BindModifiedBACnetDevice(engineeringToolView.observableCollectionBACnetTree, lastDateTime);
                modifiedMappingRoot.modifiedBacnetObjects = BindModifiedBACnetDeviceObject(engineeringToolView.observableCollectionBACnetTree, new List<ModifiedBacnetObject>(), lastDateTime);

                modifiedMappingRoot.modifiedDevices = BindModifiedDevice(engineeringToolView.observableCollectionMivonoDeviceTree, engineeringToolView.observableCollectionMelvobexDeviceTree, lastDateTime);
                modifiedMappingRoot.modifiedContainers = BindModifiedContainer(engineeringToolView.observableCollectionMivonoDeviceTree, engineeringToolView.observableCollectionMelvobexDeviceTree, lastDateTime);
                modifiedMappingRoot.templateContainers = BindModifiedTemplateContainer(engineeringToolView.observableCollectionMivonoDeviceTree, engineeringToolView.observableCollectionMelvobexDeviceTree, lastDateTime);
                modifiedMappingRoot.modifiedMelvobexObjects = BindModifiedMelvobexObject(engineeringToolView.observableCollectionMelvobexDeviceTree, lastDateTime);
                modifiedMappingRoot.modifiedMivonoObjects = BindModifiedMivonoObject(engineeringToolView.observableCollectionMivonoDeviceTree, lastDateTime);
                return modifiedMappingRoot;
            });
        }
        
        /// <summary>
        /// Keeps deleted BACnet devices that have a non-empty client id.
        /// </summary>
        public List<RemovedBacnetDevice> BindRemovedBACnetDevice (List<DeleteItem> deleteItems)
        {
            List<RemovedBacnetDevice> removedBacnetDevices = new List<RemovedBacnetDevice>();
            if (deleteItems != null)
            {
                foreach (DeleteItem item in deleteItems)
                {
                    if (item.itemType == DeleteMappingItem.BACNET_DEVICE)
                    {
                        if (item.itemClientId != null && item.itemClientId.Length > 0)
                        {
                            removedBacnetDevices.Add(new RemovedBacnetDevice
                            {
                                deviceClientId = item.itemClientId
                            }); 
                        }
                    }
                }
            }
            return removedBacnetDevices;
        }
        /// <summary>
        /// Unlike the device list, deleted objects are kept even when their client id is empty.
        /// </summary>
        public List<RemovedBacnetObject> BindRemovedBACnetDeviceObject(List<DeleteItem> deleteItems)
        {

            List<RemovedBacnetObject> removedBacnetDevices = new List<RemovedBacnetObject>();
            if (deleteItems != null)
            {
                foreach (DeleteItem item in deleteItems)
                {
                    if (item.itemType == DeleteMappingItem.BACNET_DEVICE_OBJECT)
                    {
                        removedBacnetDevices.Add(new RemovedBacnetObject
                        {
                            bacnetObjectClientId = item.itemClientId
                        });
                    }
                }
            }
            return removedBacnetDevices;
        }

        public List<RemovedDevice> BindRemovedDevice(List<DeleteItem> deleteItems)
        {
            List<RemovedDevice> removedDevice = new List<RemovedDevice>();
            if (deleteItems != null)
            {
                foreach (DeleteItem item in deleteItems)
                {
                    if (item.itemType == DeleteMappingItem.MIVONO_MELVOBEX_DEVICE)
                    {
                        removedDevice.Add(new RemovedDevice
                        {
                            clientId = item.itemClientId
                        });
                    }
                }
            }
            return removedDevice;
        }

        /// <summary>
        /// Each removed container carries the device it was removed from, because a container can
        /// sit under several devices.
        /// </summary>
        public List<RemovedContainer> BindRemovedContainer(List<DeleteItem> deleteItems)
        {
            List<RemovedContainer> removedContainer = new List<RemovedContainer>();
            if (deleteItems != null)
            {
                foreach (DeleteItem item in deleteItems)
                {
                    if (item.itemType == DeleteMappingItem.MIVONO_MELVOBEX_CONTAINER)
                    {
                        removedContainer.Add(new RemovedContainer
                        {
                            containerClientId = item.itemClientId,
                            deviceClientId = item.itemDeviceClientId
                        });
                    }
                }
            }
            return removedContainer;
        }
        /// <summary>
        /// Removed objects name their container, because one object can sit in several containers.
        /// </summary>
        public List<RemovedMelvobexObject> BindRemovedMelvobexObject(List<DeleteItem> deleteItems)
        {
            List<RemovedMelvobexObject> removedMelvobexObject = new List<RemovedMelvobexObject>();
            if (deleteItems != null)
            {
                foreach (DeleteItem item in deleteItems)
                {
                    if (item.itemType == DeleteMappingItem.MELVOBEX_OBJECT)
                    {
                        removedMelvobexObject.Add(new RemovedMelvobexObject
                        {
                            clientId = item.itemClientId,
                            containerClientId = item.itemContainerClientId
                        });
                    }
                }
            }
            return removedMelvobexObject;
        }
        public List<RemovedMivonoObject> BindRemovedMivonoObject(List<DeleteItem> deleteItems)
        {
            List<RemovedMivonoObject> removedMelvobexObject = new List<RemovedMivonoObject> ();
            if (deleteItems != null)
            {
                foreach (DeleteItem item in deleteItems)
                {
                    if (item.itemType == DeleteMappingItem.MIVONO_OBJECT)
                    {
                        removedMelvobexObject.Add(new RemovedMivonoObject
                        {
                            clientId = item.itemClientId,
                            containerClientId = item.itemContainerClientId
                        });
                    }
                }
            }
            return removedMelvobexObject;
        }
        /// <summary>
        /// Unlike the other removal builders, the two Trend builders need a non-null list; a null
        /// list throws.
        /// </summary>
        private List<RemovedTrendDevice> BindRemoveTrendDevices(List<DeleteItem> deletedItem)
        {
            List<RemovedTrendDevice> removedTrendDevice = new List<RemovedTrendDevice>();
            foreach (DeleteItem item in deletedItem)
            {
                if(item.itemType == DeleteMappingItem.TREND_DEVICE)
                { 
                  if(item.itemClientId != null && item.itemClientId.Length >0)
                  {
                        removedTrendDevice.Add(new RemovedTrendDevice
                        {
                          deviceClientId = item.itemClientId
                        });
                  } 
                }
            }
            return removedTrendDevice;
        }

        /// <summary>
        /// Each removed Trend object names its Trend device client id.
        /// </summary>
        private List<RemovedTrendObject> BindRemoveTrendObjects(List<DeleteItem> deletedItem)
        {
            List<RemovedTrendObject> removedTrendObject = new List<RemovedTrendObject>();
            foreach (DeleteItem item in deletedItem)
            {
                if (item.itemType == DeleteMappingItem.TREND_OBJECT)
                {
                    removedTrendObject.Add(new RemovedTrendObject
                    {
                        objectClientId = item.itemClientId,
                        trendDeviceClientId = item.itemDeviceClientId
                    });
                }
            }
            return removedTrendObject;
        }


        /// <summary>
        /// Checks the categories and child categories that are direct children of each CNC node
        /// under the Trend network controller; nodes deeper in the tree are not visited. Fresh ones
        /// are passed to TrendTreeProcess with an empty address.
        /// </summary>
        private List<ModifiedTrendDevice> BindModifiedTrendDevices(ObservableCollection<TreeViewData> observableCollectionBACnetTree, List<ModifiedTrendDevice> modifiedTrendDevice, string lastDateTime)
        {
            TreeViewData trendController = observableCollectionBACnetTree.Where(device => device.property.type == Utilities.Integer (CustomEnumOfBACnetType.TREND_NETWORK_CONTROLLER)).FirstOrDefault();
            if (trendController != null)
            {
                List<TreeViewData> cncTrendController = trendController.childNodes.Where(device => device.property.type == Utilities.Integer(CustomEnumOfBACnetType.CNC_TYPE)).ToList();
                if (cncTrendController != null && cncTrendController.Count > 0)
                {
                    foreach (TreeViewData trendCncItem in cncTrendController)
                    {
                        if (trendCncItem.childNodes != null)
                        {
                            List<TreeViewData> trendDevices = trendCncItem.childNodes.Where(device => device.property.type == Utilities.Integer(CustomEnumOfBACnetType.TREND_CATEGORY) || device.property.type == Utilities.Integer(CustomEnumOfBACnetType.TREND_CHILD_CATEGORY)).ToList();
                            if (trendDevices != null && trendDevices.Count > 0)
                            {
                                foreach (TreeViewData trendDevice in trendDevices)
                                {
                                    if (trendDevice.lastUpdatedDateTime != null && trendDevice.lastUpdatedDateTime.Length > 0 && long.Parse(trendDevice.lastUpdatedDateTime) >= long.Parse(lastDateTime))
                                    {
                                        modifiedTrendDevice.Add(TrendTreeProcess.DesignModifiedTrendDevice(trendDevice, ""));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return modifiedTrendDevice;
        }

        /// <summary>
        /// Searches the whole tree recursively. A fresh node of the Trend type data value is passed
        /// whole to TrendTreeProcess.DesignModifiedTrendObject, and its children are not searched;
        /// every other node is searched further.
        /// </summary>
        private List<ModifiedTrendObject> BindModifiedTrendObjects(ObservableCollection<TreeViewData> observableCollectionBACnetTree, List<ModifiedTrendObject> modifiedTrendObjects, string lastDateTime)
        {
            foreach (TreeViewData trendDevice in observableCollectionBACnetTree)
            {
                if (trendDevice.property.type == (Utilities.Integer(CustomEnumOfDataType.TREND_TYPE)))
                {
                    if(trendDevice.lastUpdatedDateTime != null && trendDevice.lastUpdatedDateTime.Length > 0 && long.Parse(trendDevice.lastUpdatedDateTime) >= long.Parse(lastDateTime))
                    {
                        modifiedTrendObjects.Add(TrendTreeProcess.DesignModifiedTrendObject(trendDevice));
                    }
                }
                else
                {
                    if (trendDevice.childNodes != null)
                    {
                        modifiedTrendObjects = BindModifiedTrendObjects(trendDevice.childNodes, modifiedTrendObjects, lastDateTime);
                    }
                }

            }
            return modifiedTrendObjects;
        }
        /// <summary>
        /// Reads the children of roots whose property.type is -1, then their children whose
        /// property.type is 2, and sends those with fresh stamps. Each node is converted before its
        /// stamp is checked, and a conversion failure yields null and skips the node.
        /// </summary>
        public List<ModifiedBacnetDevice> BindModifiedBACnetDevice(ObservableCollection<TreeViewData> bacnetDevices, string lastDateTime)
        {
            List<ModifiedBacnetDevice> modifiedBacnetDevices = new List<ModifiedBacnetDevice>();
            if (bacnetDevices != null)
            {
                foreach (TreeViewData bacnetDeviceItem in bacnetDevices)
                {
                    
                    if (bacnetDeviceItem.property.type == -1)
                    {
                        foreach (TreeViewData bacnetDeviceChildItem in bacnetDeviceItem.childNodes)
                        {
                            ModifiedBacnetDevice modifiedBACnetDevice = BindBACnetDevice(bacnetDeviceChildItem);
                            if(modifiedBACnetDevice != null)
                            {
                              if(bacnetDeviceChildItem.lastUpdatedDateTime != null && bacnetDeviceChildItem.lastUpdatedDateTime.Length >0 && long.Parse(bacnetDeviceChildItem.lastUpdatedDateTime) >= long.Parse(lastDateTime))
                              {
                                    modifiedBacnetDevices.Add(modifiedBACnetDevice);
                              }
                            }
                            // A child with null childNodes makes Where throw
                            // ArgumentNullException. The catch below takes it, so that child
                            // simply adds no sub-devices.
                            try
                            {
                                List<TreeViewData> childDevices = bacnetDeviceChildItem.childNodes.Where(device => device.property.type == 2).ToList();
                                if (childDevices != null && childDevices.Count > 0)
                                {
                                    foreach (TreeViewData bacnetDeviceChildItem1 in childDevices)
                                    {
                                        modifiedBACnetDevice = BindBACnetDevice(bacnetDeviceChildItem1);
                                        if (modifiedBACnetDevice != null)
                                        {
                                            if (bacnetDeviceChildItem1.lastUpdatedDateTime != null && bacnetDeviceChildItem1.lastUpdatedDateTime.Length > 0 && long.Parse(bacnetDeviceChildItem1.lastUpdatedDateTime) >= long.Parse(lastDateTime))
                                            {
                                                modifiedBacnetDevices.Add(modifiedBACnetDevice);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (ArgumentNullException ex)
                            {
                                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
                            }
                        }
                    }
                }
            }
            return modifiedBacnetDevices;
        }
        /// <summary>
        /// controllerType here is the raw property.type number, and deviceId comes from the node's
        /// own deviceId. The full save instead maps the type through GetControllerType and reads
        /// property.deviceId.
        /// </summary>
        private ModifiedBacnetDevice BindBACnetDevice(TreeViewData deviceItem)
        {
            try
            {
                ModifiedBacnetDevice modifiedBacnetDevice = new ModifiedBacnetDevice();
                modifiedBacnetDevice.ip = deviceItem.property.ipAddress;
                modifiedBacnetDevice.bacnetAddress = deviceItem.strBacnetAddress;
                modifiedBacnetDevice.bacnetDeviceClientId = deviceItem.id;
                modifiedBacnetDevice.controllerType = deviceItem.property.type.ToString();
                modifiedBacnetDevice.deviceId = deviceItem.deviceId.ToString();
                modifiedBacnetDevice.deviceName = deviceItem.headerName;
                modifiedBacnetDevice.deviceProperties = deviceItem.objectProperty.itemProperties;
                modifiedBacnetDevice.isActive = true;
                modifiedBacnetDevice.portNumber = deviceItem.portNo;
                return modifiedBacnetDevice;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return null;
        }

        /// <summary>
        /// Walks the tree recursively and sends every node whose property.type is the DEVICE value
        /// and whose stamp is fresh. It continues into the children either way.
        /// </summary>
        public List<ModifiedBacnetObject> BindModifiedBACnetDeviceObject(ObservableCollection<TreeViewData> bacnetDevices, List<ModifiedBacnetObject> modifiedBacnetObjects, string lastDateTime)
        {
            if (bacnetDevices != null)
            {
                foreach (TreeViewData bacnetDeviceItem in bacnetDevices)
                {
                    if (bacnetDeviceItem.property.type == (int)CustomEnumOfBACnetType.DEVICE)
                    {
                        if (bacnetDeviceItem.lastUpdatedDateTime != null && bacnetDeviceItem.lastUpdatedDateTime.Length > 0 && long.Parse(bacnetDeviceItem.lastUpdatedDateTime) >= long.Parse(lastDateTime))
                        {
                            ModifiedBacnetObject modifiedBacnetObject = BindBACnetDeviceObject(bacnetDeviceItem);
                            if (modifiedBacnetObject != null)
                            {
                                modifiedBacnetObjects.Add(modifiedBacnetObject);
                            }
                        }
                    }
                    if (bacnetDeviceItem.childNodes != null && bacnetDeviceItem.childNodes.Count > 0)
                    {
                        modifiedBacnetObjects = BindModifiedBACnetDeviceObject(bacnetDeviceItem.childNodes, modifiedBacnetObjects, lastDateTime);
                    }
                }
            }
            return modifiedBacnetObjects;
        }
        /// <summary>
        /// The device client id is rebuilt as the IP part of property.ipAddress, an underscore and
        /// the device id; IP part A and device id 12 give "A_12". Any failure, such as a
        /// non-numeric objectId, gives null, and the caller skips the object.
        /// </summary>
        private ModifiedBacnetObject BindBACnetDeviceObject(TreeViewData deviceObjectItem)
        {
            try
            {
                ModifiedBacnetObject modifiedbacnetObject = new ModifiedBacnetObject();
                modifiedbacnetObject.bacnetDeviceClientId = Utilities.GetIpFromIpPort(deviceObjectItem.property.ipAddress) + "_" + deviceObjectItem.property.deviceId;
                modifiedbacnetObject.bacnetObjectClientId = deviceObjectItem.id;
                modifiedbacnetObject.instanceNumber = int.Parse(deviceObjectItem.objectProperty.objectId);
                modifiedbacnetObject.objectType = Utilities.GetBacnetObjectTypeId(deviceObjectItem.objectProperty.type).ToString();
                modifiedbacnetObject.objectName = deviceObjectItem.objectProperty.objectName;
                modifiedbacnetObject.lowLimit = deviceObjectItem.objectProperty.min;
                modifiedbacnetObject.highLimit = deviceObjectItem.objectProperty.max;
                modifiedbacnetObject.presentValue = deviceObjectItem.objectProperty.value;
                modifiedbacnetObject.units = deviceObjectItem.objectProperty.unit;
                return modifiedbacnetObject;
             }
             catch (Exception ex)
             {
                 EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
             }
             return null;
        }
        /// <summary>
        /// Checks only top-level device nodes. Nodes that DataDetail cannot resolve are skipped.
        /// </summary>
        public List<ModifiedMappingDevice> BindModifiedDevice(ObservableCollection<TreeViewData> mivonoDevice, ObservableCollection<TreeViewData> melvobexDevice, string lastDateTime)
        {
            List<ModifiedMappingDevice> modifiedMappingDevices = new List<ModifiedMappingDevice>();
            if(mivonoDevice != null && mivonoDevice.Count > 0)
            {
                foreach (TreeViewData device in mivonoDevice)
                {
                    // Freshness is tested before the DataDetail lookup. Both trees follow the same
                    // rule, Mivono first.
                    if (device.lastUpdatedDateTime != null && device.lastUpdatedDateTime.Length > 0 && long.Parse(device.lastUpdatedDateTime) >= long.Parse(lastDateTime))
                    {
                        BsmDevice bsmDevice = DataDetail.GetDevice(device.id);
                        if (bsmDevice != null)
                        {
                            ModifiedMappingDevice modifiedMappingDevice = BindBsmDevice(bsmDevice);
                            modifiedMappingDevices.Add(modifiedMappingDevice);
                        }
                    }
                }
            }
            if (melvobexDevice != null && melvobexDevice.Count > 0)
            {
                foreach (TreeViewData device in melvobexDevice)
                {
                    if (device.lastUpdatedDateTime != null && device.lastUpdatedDateTime.Length > 0 && long.Parse(device.lastUpdatedDateTime) >= long.Parse(lastDateTime))
                    {
                        BsmDevice bsmDevice = DataDetail.GetDevice(device.id);
                        if (bsmDevice == null)
                        {
                            continue;
                        }
                        ModifiedMappingDevice modifiedMappingDevice = BindBsmDevice(bsmDevice);
                        modifiedMappingDevices.Add(modifiedMappingDevice);
                    }
                }
            }
            return modifiedMappingDevices;
        }

        /// <summary>
        /// baId is taken from bsmDevice.bsmId, whereas the full save's BindMappedDevice reads baId.
        /// status is always 1 and isActive always true.
        /// </summary>
        private ModifiedMappingDevice BindBsmDevice(BsmDevice bsmDevice)
        {
            ModifiedMappingDevice modifiedMappingDevice = new ModifiedMappingDevice();
            modifiedMappingDevice.id = bsmDevice.id;
            modifiedMappingDevice.deviceClientId = bsmDevice.deviceClientId;
            modifiedMappingDevice.deviceName = bsmDevice.name;
            modifiedMappingDevice.macId = bsmDevice.macId;
            modifiedMappingDevice.baId = bsmDevice.bsmId;
            modifiedMappingDevice.location = bsmDevice.location;
            modifiedMappingDevice.devicePort = bsmDevice.devicePort;
            modifiedMappingDevice.deviceIp = bsmDevice.deviceIp;
            modifiedMappingDevice.description = bsmDevice.description;
            modifiedMappingDevice.comment = bsmDevice.comment;
            modifiedMappingDevice.status = 1;
            modifiedMappingDevice.deviceType = bsmDevice.deviceType;
            modifiedMappingDevice.isActive = true;
            return modifiedMappingDevice;
        }
        /// <summary>
        /// Builds change-set containers: for each fresh container node not yet added, DataDetail's
        /// record supplies the ids and names. Devices and aggregations are gathered from every copy
        /// in both trees, fresh or not, and status comes from the first fresh copy. Containers
        /// DataDetail cannot find are skipped, and an exception returns the containers built so
        /// far.
        /// </summary>
        public List<ModifiedMappingContainer> BindModifiedContainer(ObservableCollection<TreeViewData> mivonoDevice, ObservableCollection<TreeViewData> melvobexDevice, string lastDateTime)
        {
            List<ModifiedMappingContainer> containers = new List<ModifiedMappingContainer>();
            try
            {
                List<TreeViewData> categoryCollection = new List<TreeViewData>();
                categoryCollection = GetMappingCategories(mivonoDevice, categoryCollection);
                categoryCollection = GetMappingCategories(melvobexDevice, categoryCollection);
                if (categoryCollection != null && categoryCollection.Count > 0)
                {
                    foreach (TreeViewData item in categoryCollection)
                    {
                        if (item.lastUpdatedDateTime != null && item.lastUpdatedDateTime.Length > 0 && long.Parse(item.lastUpdatedDateTime) >= long.Parse(lastDateTime))
                        {
                            ModifiedMappingContainer mappingContainer = containers.Where(con => con.containerClientId == item.id).FirstOrDefault();
                            if (mappingContainer == null)
                            {
                                List<ModifiedAggregationOrContainerDevice> mappingMelvobexDeviceItem = null;
                                Container applicationTemplate = DataDetail.GetContainerByIdorClientId(item.id);
                                if (applicationTemplate == null)
                                {
                                    continue;
                                }
                                // The full categoryCollection is passed, not only the fresh nodes,
                                // so devices whose copies were not changed stay in the device
                                // list.
                                mappingMelvobexDeviceItem = BindParentContainerDevices(categoryCollection, applicationTemplate);
                                containers.Add(new ModifiedMappingContainer
                                {
                                    devices = mappingMelvobexDeviceItem,
                                    id = applicationTemplate.id,
                                    containerType = applicationTemplate.containerType,
                                    containerClientId = applicationTemplate.containerClientId,
                                    parentContainerId = applicationTemplate.parentIdName != null ? applicationTemplate.parentIdName.id : string.Empty,
                                    aggregations = BindContainerAggregationDataDeviceIdModified(item, categoryCollection),
                                    companyId = UserDetail.GetCompanyId(),
                                    name = applicationTemplate.name,
                                    status = item.status,
                                    templateClientId = applicationTemplate.templateClientId,
                                    templateId = applicationTemplate.templateId
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return containers;
        }

        /// <summary>
        /// Change-set templates follow the same rules as containers. Each entry is keyed by
        /// containerClientId and takes its objects from the first fresh copy met.
        /// </summary>
        public List<ModifiedTemplateContainer> BindModifiedTemplateContainer(ObservableCollection<TreeViewData> mivonoDevice, ObservableCollection<TreeViewData> melvobexDevice, string lastDateTime)
        {
            List<ModifiedTemplateContainer> templates = new List<ModifiedTemplateContainer>();
            try
            {
                List<TreeViewData> templateCollection = new List<TreeViewData>();
                templateCollection = GetMappingTemplates(mivonoDevice, templateCollection);
                templateCollection = GetMappingTemplates(melvobexDevice, templateCollection);
                
                if (templateCollection != null && templateCollection.Count > 0)
                {
                    foreach (TreeViewData item in templateCollection) 
                    { 
                        if(item.lastUpdatedDateTime != null && item.lastUpdatedDateTime.Length > 0 && long.Parse(item.lastUpdatedDateTime) >= long.Parse(lastDateTime))
                        {
                            ModifiedTemplateContainer modifiedTemplateContainer = templates.Where(con => con.containerClientId == item.id).FirstOrDefault();
                            if (modifiedTemplateContainer == null)
                            {
                                Container applicationTemplate = DataDetail.GetContainerByIdorClientId(item.id);
                                if(applicationTemplate != null)
                                {
                                    List<ModifiedAggregationOrContainerDevice> deviceIdClientId = BindParentContainerDevices(templateCollection, applicationTemplate);
                                    templates.Add(new ModifiedTemplateContainer
                                    {
                                        devices = deviceIdClientId,
                                        containerType = applicationTemplate.containerType,
                                        containerClientId = applicationTemplate.containerClientId,
                                        aggregations = BindContainerAggregationDataDeviceIdModified(item, templateCollection),
                                        companyId = UserDetail.GetCompanyId(),
                                        name = applicationTemplate.name,
                                        status = item.status,
                                        templateObjects = GetTemplateObject(item)
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return templates;
        }
        /// <summary>
        /// Builds the change-set objects of a template. id comes from objectProperty.id and
        /// objectModifiedName from the node's display header, whereas the full save reads
        /// property.serverId and objectProperty.modifiedOName. An exception ends the loop and keeps
        /// the objects built so far.
        /// </summary>
        private List<ModifiedTemplateObject> GetTemplateObject(TreeViewData templateContainer)
        {
            List<ModifiedTemplateObject> TemplateObjects = new List<ModifiedTemplateObject>();
            try
            {
                if (templateContainer.childNodes != null && templateContainer.childNodes.Count > 0)
                {
                    foreach (TreeViewData childNode in templateContainer.childNodes)
                    {
                        TemplateObjects.Add(new ModifiedTemplateObject
                        {
                            id = childNode.objectProperty.id,
                            bacnetObjectClientId = childNode.id,
                            objectClientId = childNode.property.clientId,
                            instanceNumber = Int32.Parse(childNode.objectProperty.objectId),
                            objectType = Utilities.GetBacnetObjectTypeId(childNode.objectProperty.type).ToString(),
                            objectName = childNode.objectProperty.objectName,
                            objectModifiedName = childNode.modifiedHeaderName,
                            status = childNode.status,
                            objectUnit = SetObjectUnitModified(childNode.objectUnit),
                            energyUnitRateConversion = SetObjectEnergyTypeAndConversionModified(childNode.energyUnitRateConversion),
                            aggregations = BindAggregationObjectDataModified(childNode.aggregations)
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return TemplateObjects;
        }
        /// <summary>
        /// Trims spaces from the energy type before sending, so " Gas " becomes "Gas". A blank type
        /// gives an empty object.
        /// </summary>
        public ModifiedEnergyUnitRateConversion SetObjectEnergyTypeAndConversionModified(EnergyUnitRateConversion energyRateConversion)
        {
            ModifiedEnergyUnitRateConversion mappingObjectEnergyType = new ModifiedEnergyUnitRateConversion();
            try
            {
                if(energyRateConversion != null && energyRateConversion.energyType != null && energyRateConversion.energyType.Trim(' ').Length > 0)
                {
                    mappingObjectEnergyType.energyType = energyRateConversion.energyType.Trim(' ');
                    mappingObjectEnergyType.conversionValue = energyRateConversion.conversionValue;
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return mappingObjectEnergyType;
        }
        /// <summary>
        /// Both ids must be non-blank after trimming, but they are copied untrimmed.
        /// </summary>
        public ModifiedObjectUnit  SetObjectUnitModified(ObjectUnit unit)
        {
            ModifiedObjectUnit mappingObjectUnit = new ModifiedObjectUnit();
            try
            {
                if(unit != null && unit.unitCategoryId != null && unit.unitId != null && unit.unitCategoryId.Trim(' ').Length > 0 && unit.unitId.Trim(' ').Length > 0)
                {
                    mappingObjectUnit.unitId = unit.unitId;
                    mappingObjectUnit.unitCategoryId = unit.unitCategoryId;
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return mappingObjectUnit;
        }
        /// <summary>
        /// Null or empty input gives null, unlike BindContainerObjectAggregationDataDeviceId, which
        /// returns an empty list for empty input. The rows carry an empty device tag.
        /// </summary>
        public List<ModifiedContainerOrObjectAggregation> BindAggregationObjectDataModified(List<Aggregations> aggregations)
        {
            List<ModifiedContainerOrObjectAggregation> objectAggregations = null;
            try
            {
                if (aggregations != null && aggregations.Count > 0)
                {
                    objectAggregations = new List<ModifiedContainerOrObjectAggregation>();
                    foreach (Aggregations item in aggregations)
                    {
                        ModifiedContainerOrObjectAggregation mappedAggregation = BindAggregationModified(item, string.Empty);
                        objectAggregations.Add(mappedAggregation);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return objectAggregations;
        }

        /// <summary>
        /// Change-set form of DesignMappingMelvobexObjects, limited to objects with a fresh stamp.
        /// Objects inside templates are left out.
        /// </summary>
        public List<ModifiedMelvobexObject> BindModifiedMelvobexObject(ObservableCollection<TreeViewData> melvobexDevice, string lastDateTime)
        {
            List<ModifiedMelvobexObject> objectDevices = new List<ModifiedMelvobexObject>();
            try
            {
                List<TreeViewData> allMappingMelvobexObjects = new List<TreeViewData>();
                allMappingMelvobexObjects = GetMappingObjects(melvobexDevice, allMappingMelvobexObjects);
                if (allMappingMelvobexObjects != null)
                {
                    foreach (TreeViewData mappingMelvobexObject in allMappingMelvobexObjects)
                    {
                        // No id field is set here, unlike the full save, which sends
                        // property.serverId.
                        if (mappingMelvobexObject.lastUpdatedDateTime != null && mappingMelvobexObject.lastUpdatedDateTime.Length > 0 && long.Parse(mappingMelvobexObject.lastUpdatedDateTime) >= long.Parse(lastDateTime))
                        {
                            List<ModifiedObjectContainer> containerList = new List<ModifiedObjectContainer>();
                            containerList.Add(new ModifiedObjectContainer
                            {
                                clientId = mappingMelvobexObject.property.containerId
                            });
                            objectDevices.Add(new ModifiedMelvobexObject
                            {
                                containers = containerList,
                                deviceClientId = mappingMelvobexObject.property.melvobexId,
                                objectClientId = mappingMelvobexObject.property.clientId,
                                bacnetObjectClientId = mappingMelvobexObject.id,
                                instanceNumber = Int32.Parse(mappingMelvobexObject.objectProperty.objectId),
                                objectName = mappingMelvobexObject.objectProperty.objectName,
                                objectModifiedName = mappingMelvobexObject.objectProperty.modifiedOName,
                                objectType = Utilities.GetBacnetObjectTypeId(mappingMelvobexObject.objectProperty.type).ToString(),
                                status = mappingMelvobexObject.status,
                                objectUnit = SetObjectUnitModified(mappingMelvobexObject.objectUnit),
                                energyUnitRateConversion = SetObjectEnergyTypeAndConversionModified(mappingMelvobexObject.energyUnitRateConversion),
                                objectControllerType = mappingMelvobexObject.objectProperty.objectControllerType,
                                isUsed = mappingMelvobexObject.isUsed,
                                aggregations = BindAggregationObjectDataModified(mappingMelvobexObject.aggregations)
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return objectDevices;
        }
        /// <summary>
        /// Change-set form of DesignMappingMivonoObjects, limited to objects with a fresh stamp.
        /// objectIconName is empty when the node has no icon.
        /// </summary>
        public List<ModifiedMivonoObject> BindModifiedMivonoObject(ObservableCollection<TreeViewData> mivonoDevice, string lastDateTime)
        {
            List<ModifiedMivonoObject> objectDevices = new List<ModifiedMivonoObject>();
            try
            {
                List<TreeViewData> allMappingMelvobexObjects = new List<TreeViewData>();
                allMappingMelvobexObjects = GetMappingObjects(mivonoDevice, allMappingMelvobexObjects);
                if (allMappingMelvobexObjects != null)
                {
                    foreach (TreeViewData mappingMelvobexObject in allMappingMelvobexObjects)
                    {
                        // A non-numeric objectId or stamp throws, and the catch returns the
                        // objects built so far.
                        if (mappingMelvobexObject.lastUpdatedDateTime != null && mappingMelvobexObject.lastUpdatedDateTime.Length > 0 && long.Parse(mappingMelvobexObject.lastUpdatedDateTime) >= long.Parse(lastDateTime))
                        {
                            List<ModifiedObjectContainer> containerList = new List<ModifiedObjectContainer>();
                            containerList.Add(new ModifiedObjectContainer
                            {
                                clientId = mappingMelvobexObject.property.containerId
                            });
                            objectDevices.Add(new ModifiedMivonoObject
                            {
                                containers = containerList,
                                deviceClientId = mappingMelvobexObject.property.melvobexId,
                                objectClientId = mappingMelvobexObject.property.clientId,
                                bacnetObjectClientId = mappingMelvobexObject.id,
                                instanceNumber = Int32.Parse(mappingMelvobexObject.objectProperty.objectId),
                                objectName = mappingMelvobexObject.objectProperty.objectName,
                                objectModifiedName = mappingMelvobexObject.objectProperty.modifiedOName,
                                objectType = Utilities.GetBacnetObjectTypeId(mappingMelvobexObject.objectProperty.type).ToString(),
                                status = mappingMelvobexObject.status,
                                objectUnit = SetObjectUnitModified(mappingMelvobexObject.objectUnit),
                                isUsed = mappingMelvobexObject.isUsed,
                                decimalplace = mappingMelvobexObject.objectProperty.bDecimalplace,
                                increment = mappingMelvobexObject.objectProperty.bIncrement,
                                isReadable = mappingMelvobexObject.objectProperty.bIsReadable,
                                maxValue = mappingMelvobexObject.objectProperty.bMaxValue,
                                minValue = mappingMelvobexObject.objectProperty.bMinValue,
                                objectControllerType = mappingMelvobexObject.objectProperty.objectControllerType,
                                objectIconName = mappingMelvobexObject.objectIcon != null ? mappingMelvobexObject.objectIcon.name : string.Empty
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return objectDevices;
        }
    }
}
