/*
 * Runs the mapping jobs end to end against a BackendServer started per test and the local
 * database. Melvobex and Mivono trees are built with the program's node builders, then turned into
 * a MappingRoot or a change set by MappingService's private steps, which are called by reflection.
 * The result is either stored locally or PUT to the backend, then bound back into trees and
 * compared node by node through Describe. SendMapping and OpenFromServer record the MAPPING sync
 * time, and ModifiedMapping sends only the nodes stamped after it plus the removals queued in
 * DeletedItemFromMapping. The constructor clears the local data, the caches and the deleted-item
 * list, so each test starts empty. The Collection attribute keeps xUnit from running this class in
 * parallel with other classes in the same collection.
 */
using Backend;
using engineeringTool.BusinessL;
using engineeringTool.CommonProperties;
using engineeringTool.Database;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;
using Container = engineeringTool.Models.ContainerModel.Container;
using ContainerResponseRootObject = engineeringTool.Models.ContainerModel.ContainerResponseRootObject;
using Sites = engineeringTool.Models.Sites;

namespace Tests
{
    /// <summary>
    /// The mapping jobs (open, save locally, save and send, edit) through Services.MappingService, DeviceMapping's
    /// bookkeeping, DeletedItemFromMapping and the local store, against the platform stand-in (stubs/Backend).
    /// MappingService is internal and its window entry points (DesignMappingInDevicesTree, BindModifiedMapping,
    /// BindMapping) take the main window only to read its title, description and three trees, which WPF cannot
    /// give under Mono; the tests run the steps those methods run, on trees built here with the program's own
    /// node builders (device assignment, container assignment, drag of a scanned object).
    /// </summary>
    [Collection("Backend and local database")]
    public class MappingJobsTests : IDisposable
    {
        /// <summary>
        /// The site selected at sign-in; the local mapping row and the network device rows are
        /// looked up by it.
        /// </summary>
        const string HeadOffice = "5f1c00000000000000000001";
        /// <summary>
        /// Loaded by name because MappingService is internal; throwOnError makes a wrong name fail
        /// when the type is first used.
        /// </summary>
        static readonly Type ServiceType = typeof(DeviceService).Assembly.GetType("engineeringTool.Services.MappingService", true);
        /// <summary>
        /// The service's single instance: every Call goes to this one object, shared by all tests
        /// in the process.
        /// </summary>
        static readonly object Service = ServiceType.GetMethod("GetInstance").Invoke(null, null);

        /// <summary>
        /// The base URL of this test's backend, which listens on a port the OS chose.
        /// </summary>
        readonly string baseUrl;
        readonly UserService userService = UserService.GetInstance();
        /// <summary>
        /// Set by SignInWithDevicesAndContainers; these ids and containers stay unset in tests that
        /// do not sign in.
        /// </summary>
        string melvobexDeviceId;
        string mivonoDeviceId;
        Container heating;
        Container boilers;
        Container lighting;

        public MappingJobsTests()
        {
            // Port 0 gives a free port; the returned base URL is what the configuration points at.
            baseUrl = BackendServer.Start(0, null);
            DatabaseLayer.CreateDatabase();
            // Waited on so that the local tables are empty before the test begins.
            userService.DeleteAllData().Wait();
            DataDetail.ClearDeviceData();
            DataDetail.ClearContainerData();
            // Clears removals left by an earlier test, so they cannot leak into this test's change
            // set.
            DeletedItemFromMapping.ClearDeletedItem();
            UserDetail.InitUserDetail();
            // Only the AUTH URL is stored here; the other URLs come from the server at sign-in.
            ConfigurationService.GetInstance().DeleteConfiguration();
            ConfigurationService.GetInstance().UpdateConfigurationURL(baseUrl, ConfigUrl.AUTH.ToString());
        }

        public void Dispose()
        {
            // Stops this test's backend; the next test starts its own.
            BackendServer.Stop();
        }

        /// <summary>
        /// Finds an instance method, public or not, by its name and argument count; Single throws
        /// when there is no match or more than one. For async steps T is the Task type and the
        /// caller awaits it. Exceptions thrown inside arrive wrapped by Invoke.
        /// </summary>
        static T Call<T>(string name, params object[] args)
        {
            MethodInfo method = ServiceType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Single(m => m.Name == name && m.GetParameters().Length == args.Length);
            return (T)method.Invoke(Service, args);
        }

        /// <summary>Log in (LoginView), select the head office (SelectSiteView), two devices and three containers made on the platform and cached.</summary>
        async Task SignInWithDevicesAndContainers()
        {
            // Resets the user details before the login fills them.
            UserDetail.InitUserDetail();
            LoginResponseObject login = await userService.UserLogin("engineer@example.com", "Engineer#1");
            Assert.Equal("SUCCESS", login.responseHeader.status);
            // Stores the user, company and token from the login reply; every later platform call
            // reads them from UserDetail.
            userService.UpdateUserDetail(login);
            // Fetched through the AUTH URL; the MAPPING URL must then point at this test's
            // backend.
            UserDetail.SetConfigurationUrl(await ConfigUrls.FetchFromServer());
            Assert.Equal(baseUrl, UserDetail.GetConfigurationUrl(ConfigUrl.MAPPING));
            Sites site = new Sites { id = HeadOffice, name = "Head Office", bsmSiteType = "3", includeEnergyUnitRates = true };
            UserDetail.SetSiteId(site.id);
            UserDetail.SetSiteName(site.name);
            UserDetail.SetSiteType(site.bsmSiteType);

            // Type "1" is the device placed in the Melvobex tree, type "2" the one in the Mivono
            // tree.
            melvobexDeviceId = await CreateDevice("AHU 1", "1");
            mivonoDeviceId = await CreateDevice("Panel 1", "2");

            // Boilers is created with Heating's server id as its parent; Lighting has no parent.
            string heatingId = await CreateContainer("Heating", string.Empty);
            await CreateContainer("Boilers", heatingId);
            await CreateContainer("Lighting", string.Empty);
            // The containers are read back through ContainerService, so containerClientId,
            // containerType and id come from the program's own cache.
            ObservableCollection<Container> containers = await ContainerService.GetInstance().GetContainers();
            heating = containers.Single(c => c.name == "Heating");
            boilers = containers.Single(c => c.name == "Boilers");
            lighting = containers.Single(c => c.name == "Lighting");
        }

        /// <summary>Device management (MelvobexDeviceManagementView): created on the platform, then stored locally with its ids.</summary>
        static async Task<string> CreateDevice(string name, string deviceType)
        {
            DeviceService devices = DeviceService.GetInstance();
            // A new client id; it becomes the device node's id in the trees.
            string clientId = Utilities.GetClientId(string.Empty, 0);
            // POST with a null id creates the device on the platform.
            ResponseModel created = await devices.DeviceSaveorUpdateOnServer(
                DesignJsonClass.DesignBMSDeviceClass(null, clientId, name, deviceType, string.Empty, name), APIMethod.POST);
            // The server's message is shown if the create fails.
            Assert.True(created.status == "SUCCESS", created.message);
            DeviceResponseModel server = (DeviceResponseModel)created.dynamicObject;
            Assert.True(await devices.SaveDevice(clientId, name, name, deviceType, string.Empty, UserDetail.GetCompanyId()) > 0);
            // Links the platform's id and bsmId to the local row with this client id.
            devices.UpdateBsmDeviceBAIDAndServerId(server.id, server.bsmId, clientId);
            // The device cache as DeviceService.GetBsmDevices fills it from that row; GetBsmDevices itself cannot be
            // compiled under Mono (its site lookup reads the main window's trees, whose WPF fields Mono cannot load).
            DataDetail.AddUpdateDevice(clientId, new BsmDevice { id = server.id, bsmId = server.bsmId, baId = server.bsmId, deviceClientId = clientId,
                name = name, description = name, deviceType = deviceType, deviceIp = string.Empty, devicePort = string.Empty, macId = string.Empty, companyId = UserDetail.GetCompanyId() });
            // DeviceNode looks this id up in the device cache filled just above.
            return clientId;
        }

        /// <summary>Container management (ContainerCreateUpdateView): a category created on the platform, then stored locally.</summary>
        static async Task<string> CreateContainer(string name, string parentId)
        {
            // Client id with the container prefix, stored both on the platform and locally.
            string clientId = Utilities.GetClientId(FixStrings.ContainerPrefixString);
            ContainerResponseRootObject created = await ContainerService.GetInstance().SaveContainerOnServer(
                DesignJsonClass.SaveContainerClassObject(UserDetail.GetCompanyId(), UserDetail.GetSiteId(), UserDetail.GetUserId(), parentId,
                name, name, string.Empty, clientId, string.Empty, string.Empty, "1"));
            Assert.Equal("SUCCESS", created.responseHeader.status);
            // The local row keeps the server id and the parent's server id.
            Assert.True(ContainerService.GetInstance().InsertContainer(created.id, clientId, name, parentId, string.Empty, name, "1") > 0);
            // The server id is returned, so a child's parentId refers to its parent's server id.
            return created.id;
        }

        /// <summary>The BACnet tree as the main window starts it (NetworkControllerDeviceTemplate): the two empty roots.</summary>
        static ObservableCollection<TreeViewData> BacnetRoots()
        {
            // Root types -1 and -2 mark the BACnet and trend roots; no devices are placed under
            // them in these tests.
            return new ObservableCollection<TreeViewData>
            {
                new TreeViewData { headerName = FixStrings.SET_BACNET_DEVICES, types = "-1", property = new Property { type = -1 } },
                new TreeViewData { headerName = FixStrings.SET_TREND_DEVICES, types = "-2", property = new Property { type = -2 } },
            };
        }

        /// <summary>Device assignment (DeviceAssignView): the device node of a cached device.</summary>
        static TreeViewData DeviceNode(string deviceClientId)
        {
            // TreeViewDataPropertyService is internal to the program.
            Type properties = typeof(DeviceService).Assembly.GetType("engineeringTool.Services.TreeViewDataPropertyService", true);
            // The static node builder is internal, so it is called by reflection. It reads the
            // device from DataDetail, so CreateDevice must have cached the device first.
            return (TreeViewData)properties.GetMethod("AssignTheDeviceInTheMappping").Invoke(null, new object[] { DataDetail.GetDevice(deviceClientId) });
        }

        /// <summary>Container assignment (ContainerAssignView): a container node under a device or container.</summary>
        static TreeViewData ContainerNode(Container container, TreeViewData parent)
        {
            // modifiedHeaderName comes from the program's template helper for the container type,
            // so it can differ from the plain name.
            TreeViewData node = new TreeViewData
            {
                id = container.containerClientId,
                headerName = container.name,
                modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(container.containerType, container.name),
                types = container.containerType,
                property = Utilities.SetCommanProperty(container.containerClientId, parent.property.melvobexId, container.id, string.Empty, string.Empty, string.Empty, string.Empty,
                    false, true, true, true, Utilities.ContainerTypeId(container.containerType), string.Empty, string.Empty, true),
                parentNode = parent,
            };
            // Both links are set (parentNode and the parent's childNodes), so Walk goes down and
            // Describe's path goes up.
            parent.childNodes.Add(node);
            return node;
        }

        /// <summary>A scanned BACnet object dropped on a container, as DragAndDropService.DragObjectInContainer builds it.</summary>
        static TreeViewData ObjectNode(TreeViewData container, int instance, string name, string type)
        {
            DragAndDropService drag = DragAndDropService.GetInstance();
            string bacnetObjectClientId = "127.0.1.10:47808-1001-" + instance + "-" + type;
            TreeViewData node = new TreeViewData
            {
                id = bacnetObjectClientId,
                index = container.childNodes.Count + 1,
                headerName = name,
                modifiedHeaderName = name,
                types = CustomEnumOfMelvobexMapping.OBJECTS.ToString(),
                property = drag.SetCommonProperty(bacnetObjectClientId, container.property.melvobexId, container.id, instance.ToString(), "127.0.1.10", "1001", "47808",
                    (int)BacnetObjectTypeConstant.OBJECT_DEVICE, Utilities.GetClientId(FixStrings.ObjectPrefixString, 0)),
                objectProperty = drag.SetObjectProperty(instance.ToString(), name, type, "21.5", 0),
                parentNode = container,
            };
            container.childNodes.Add(node);
            return node;
        }

        /// <summary>
        /// The three tree collections of the main window; Bind fills only Melvobex and Mivono and
        /// leaves Bacnet at its two empty roots.
        /// </summary>
        sealed class Trees
        {
            public ObservableCollection<TreeViewData> Bacnet = BacnetRoots();
            public ObservableCollection<TreeViewData> Melvobex = new ObservableCollection<TreeViewData>();
            public ObservableCollection<TreeViewData> Mivono = new ObservableCollection<TreeViewData>();
        }

        /// <summary>
        /// Melvobex device: Heating (with Boilers and a flow temperature in it) and Lighting (one object);
        /// Mivono device: Heating again, with a set point carrying the Mivono display properties.
        /// </summary>
        Trees BuildTrees()
        {
            Trees trees = new Trees();
            TreeViewData ahu = DeviceNode(melvobexDeviceId);
            trees.Melvobex.Add(ahu);
            TreeViewData ahuHeating = ContainerNode(heating, ahu);
            TreeViewData ahuBoilers = ContainerNode(boilers, ahuHeating);
            TreeViewData flow = ObjectNode(ahuBoilers, 1, "Flow temperature", "OBJECT_ANALOG_INPUT");
            // A unit and an energy conversion are set on this object, so the round trips also
            // cover those fields.
            flow.objectUnit = new ObjectUnit { unitId = "62", unitCategoryId = "5" };
            flow.energyUnitRateConversion = new EnergyUnitRateConversion { energyType = "Gas", conversionValue = 10.5 };
            ObjectNode(ContainerNode(lighting, ahu), 3, "Lights on", "OBJECT_BINARY_VALUE");

            TreeViewData panel = DeviceNode(mivonoDeviceId);
            trees.Mivono.Add(panel);
            // Heating is used again under the Mivono device; the designed mapping shows it as one
            // container held by both devices.
            TreeViewData setPoint = ObjectNode(ContainerNode(heating, panel), 2, "Set point", "OBJECT_ANALOG_VALUE");
            // The Mivono display properties (decimal places, increment, readability, range) that
            // the round trips must keep.
            setPoint.objectProperty.bDecimalplace = "1";
            setPoint.objectProperty.bIncrement = "0.5";
            setPoint.objectProperty.bIsReadable = true;
            setPoint.objectProperty.bMinValue = 5;
            setPoint.objectProperty.bMaxValue = 30;
            return trees;
        }

        /// <summary>MappingService.DesignMappingInDevicesTree: the containers cached again (the devices are, see CreateDevice), then each part from the trees.</summary>
        static async Task<MappingRoot> DesignMapping(Trees trees, string title, string description)
        {
            // The container cache is refreshed first; the design steps run after it.
            await ContainerService.GetInstance().GetContainers();
            return new MappingRoot
            {
                siteId = UserDetail.GetSiteId(),
                title = title,
                description = description,
                bacnetDevices = Call<List<MappingBacnetDevice>>("DesignBacnetDeviceMapping", trees.Bacnet),
                trendDevices = Call<List<MappedTrendDevice>>("DesignTrendDeviceMapping", trees.Bacnet),
                devices = Call<List<MappingDevice>>("DesignDeviceMapping", trees.Mivono, trees.Melvobex),
                containers = Call<List<MappingContainer>>("DesignContainerMapping", trees.Mivono, trees.Melvobex),
                templateContainers = Call<List<MappingTemplateContainer>>("DesignTemplateContainerMapping", trees.Mivono, trees.Melvobex),
                melvobexObjects = Call<List<MappingMelvobexObject>>("DesignMappingMelvobexObjects", trees.Melvobex),
                mivonoObjects = Call<List<MappingMivonoObject>>("DesignMappingMivonoObjects", trees.Mivono),
            };
        }

        /// <summary>MappingService.BindModifiedMapping: removals from DeletedItemFromMapping, items stamped since lastDateTime.</summary>
        static async Task<ModifiedMappingRoot> ModifiedMapping(Trees trees, string lastDateTime)
        {
            // Removals are taken only from DeletedItemFromMapping; a node removed from a tree
            // appears nowhere else in the change set.
            List<DeleteItem> deleted = DeletedItemFromMapping.GetDeletedItem();
            await ContainerService.GetInstance().GetContainers();
            return new ModifiedMappingRoot
            {
                requestHeader = new RequestHeader { requestId = DesignJsonClass.CreateGuidForRequestHeader() },
                siteId = UserDetail.GetSiteId(),
                companyId = UserDetail.GetCompanyId(),
                title = "Head office mapping",
                description = "Plant and lighting",
                removedDevices = Call<List<RemovedDevice>>("BindRemovedDevice", deleted),
                removedContainers = Call<List<RemovedContainer>>("BindRemovedContainer", deleted),
                removedMelvobexObjects = Call<List<RemovedMelvobexObject>>("BindRemovedMelvobexObject", deleted),
                removedMivonoObjects = Call<List<RemovedMivonoObject>>("BindRemovedMivonoObject", deleted),
                modifiedDevices = Call<List<ModifiedMappingDevice>>("BindModifiedDevice", trees.Mivono, trees.Melvobex, lastDateTime),
                modifiedContainers = Call<List<ModifiedMappingContainer>>("BindModifiedContainer", trees.Mivono, trees.Melvobex, lastDateTime),
                templateContainers = Call<List<ModifiedTemplateContainer>>("BindModifiedTemplateContainer", trees.Mivono, trees.Melvobex, lastDateTime),
                modifiedMelvobexObjects = Call<List<ModifiedMelvobexObject>>("BindModifiedMelvobexObject", trees.Melvobex, lastDateTime),
                modifiedMivonoObjects = Call<List<ModifiedMivonoObject>>("BindModifiedMivonoObject", trees.Mivono, lastDateTime),
            };
        }

        /// <summary>DeviceMapping.SavingDeviceMapping: the change set since the last MAPPING sync, PUT, bookkeeping on SUCCESS.</summary>
        static async Task<MappingRootObject> SendMapping(Trees trees)
        {
            // An empty string means this user and site have no MAPPING sync recorded yet.
            string last = APIActionCalling.GetLastDateOfAPICall(APIType.MAPPING.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());
            // With no sync, "0" is sent, so every stamped item counts as changed.
            ModifiedMappingRoot changes = await ModifiedMapping(trees, last.Length == 0 ? "0" : last);
            // PutAPI returns the raw response text, which is then parsed as a MappingRootObject.
            string response = APICallingMethod.PutAPI(Utilities.JsonSerializerSettings(changes), APIurl.ModifyMelvobexMapping(UserDetail.GetSiteId()), UserDetail.GetUserToken());
            MappingRootObject answer = JsonConvert.DeserializeObject<MappingRootObject>(response);
            // Only a SUCCESS answer records the sync time and clears the queued removals;
            // otherwise both stay for the next send.
            if (answer.responseHeader.status == NormalStatus.SUCCESS.ToString())
            {
                APIActionCalling.SaveAPICall(APIType.MAPPING.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());
                DeletedItemFromMapping.ClearDeletedItem();
            }
            return answer;
        }

        /// <summary>Open from the server (MuiOpenFromServer_click → BindMapping): fetch, build both device trees, record the MAPPING sync.</summary>
        static async Task<Trees> OpenFromServer()
        {
            // The Open dialog (OpenMapping) with every pane ticked.
            UserDetail.SetBACnetAccess(true);
            UserDetail.SetTrendAccess(true);
            UserDetail.SetMelvobexAccess(true);
            UserDetail.SetMivonoAccess(true);
            // The private fetch; the bound trees are built only from a SUCCESS reply.
            MappingRoot mapping = await Call<Task<MappingRoot>>("GetMappingFromServer");
            Assert.Equal("SUCCESS", mapping.responseHeader.status);
            Trees trees = await Bind(mapping);
            // BindMapping refreshes the window between building the trees and recording the sync; the stamps of
            // the bound nodes are older than the sync time.
            await Task.Delay(5);
            // Recorded after the delay above, so the sync time is later than the stamps of the
            // bound nodes.
            APIActionCalling.SaveAPICall(APIType.MAPPING.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());
            return trees;
        }

        static async Task<Trees> Bind(MappingRoot mapping)
        {
            // Each device tree is bound from the same mapping, filtered by its device type.
            return new Trees
            {
                Melvobex = await Call<Task<ObservableCollection<TreeViewData>>>("BindDeviceMapping", mapping, (int)MappingEnums.MappingDeviceType.MELVOBEX),
                Mivono = await Call<Task<ObservableCollection<TreeViewData>>>("BindDeviceMapping", mapping, (int)MappingEnums.MappingDeviceType.MIVONO),
            };
        }

        /// <summary>
        /// Depth-first and parent before children; a null childNodes counts as empty.
        /// </summary>
        static IEnumerable<TreeViewData> Walk(IEnumerable<TreeViewData> nodes)
        {
            foreach (TreeViewData node in nodes)
            {
                yield return node;
                foreach (TreeViewData child in Walk(node.childNodes ?? new ObservableCollection<TreeViewData>()))
                {
                    yield return child;
                }
            }
        }

        /// <summary>Each node as a line: its path of ids and names, and the properties the mapping carries.</summary>
        static List<string> Describe(IEnumerable<TreeViewData> tree)
        {
            // One line per node in Walk order, so two trees compare equal only with the same nodes
            // in the same order.
            return Walk(tree).Select(node =>
            {
                string path = string.Empty;
                // Climbs to the root and prepends each id: a device D, a container C and an object
                // O give "D/C/O/".
                for (TreeViewData at = node; at != null; at = at.parentNode)
                {
                    path = at.id + "/" + path;
                }
                string line = path + " " + node.headerName + " " + node.types + " device=" + node.property.melvobexId;
                // Object lines also carry the ids and the object, unit and energy fields joined by
                // "|"; a missing unit or conversion adds empty fields.
                if (node.types == CustomEnumOfMelvobexMapping.OBJECTS.ToString())
                {
                    ObjectProperty p = node.objectProperty;
                    line += string.Join("|", " object", node.property.clientId, node.property.containerId, p.objectId, p.objectName, p.modifiedOName, p.type,
                        p.bDecimalplace, p.bIncrement, p.bIsReadable, p.bMinValue, p.bMaxValue,
                        node.objectUnit?.unitId, node.objectUnit?.unitCategoryId, node.energyUnitRateConversion?.energyType, node.energyUnitRateConversion?.conversionValue);
                }
                return line;
            }).ToList();
        }

        /// <summary>
        /// First match by headerName, searching Melvobex before Mivono; the names asked for here
        /// occur only once in the trees.
        /// </summary>
        static TreeViewData Find(Trees trees, string name)
        {
            return Walk(trees.Melvobex).Concat(Walk(trees.Mivono)).First(node => node.headerName == name);
        }

        [Fact]
        public async Task MappingDesignedFromTheTrees_SavedLocally_BindsBackToTheSameTrees()
        {
            await SignInWithDevicesAndContainers();
            Trees trees = BuildTrees();

            // Save locally (MuiMappedSave_click): the designed mapping as JSON in the local store.
            MappingRoot mapping = await DesignMapping(trees, "Head office mapping", "Plant and lighting");
            // One Melvobex device and one Mivono device.
            Assert.Equal(2, mapping.devices.Count);
            // Heating is one container held by both devices.
            Assert.Equal(3, mapping.containers.Count);
            // The ids are sorted on both sides, so their order in the mapping does not matter.
            Assert.Equal(new[] { melvobexDeviceId, mivonoDeviceId }.OrderBy(id => id), mapping.containers.Single(c => c.name == "Heating").devices.Select(d => d.clientId).OrderBy(id => id));
            // The parent is Heating's server id, as CreateContainer stored it.
            Assert.Equal(heating.id, mapping.containers.Single(c => c.name == "Boilers").parentContainerId);
            // The whole mapping is stored locally as JSON, with its title and description.
            int saved = await userService.InsertBSMMapping(UserDetail.GetSiteId(), Utilities.JsonObjectToString(mapping), "Head office mapping", "Plant and lighting", UserDetail.GetUserId());
            Assert.True(saved > 0);

            // Open locally (LocalMappingView → BindMapping): the row of this site, its JSON bound into the trees.
            DataTable rows = await userService.GetBSMMappingByName(string.Empty);
            DataRow row = rows.Rows.Cast<DataRow>().Single(r => r["siteId"].ToString() == HeadOffice);
            Assert.Equal("Head office mapping", row["name"].ToString());
            // Binds from the stored JSON, the same path a local open takes.
            Trees opened = await Bind(JsonConvert.DeserializeObject<MappingRoot>(row["mappingData"].ToString()));

            Assert.Equal(Describe(trees.Melvobex), Describe(opened.Melvobex));
            Assert.Equal(Describe(trees.Mivono), Describe(opened.Mivono));
        }

        [Fact]
        public async Task MappingSentToThePlatform_OpensFromItAsTheSameTrees()
        {
            await SignInWithDevicesAndContainers();
            // The first open of a site records the MAPPING sync the save's change set is measured from.
            Trees empty = await OpenFromServer();
            Assert.Empty(empty.Melvobex);
            // Keeps the nodes built next from sharing a millisecond with the recorded sync.
            await Task.Delay(5);
            Trees trees = BuildTrees();

            MappingRootObject answer = await SendMapping(trees);
            Assert.Equal("SUCCESS", answer.responseHeader.status);

            Trees opened = await OpenFromServer();
            Assert.Equal(Describe(trees.Melvobex), Describe(opened.Melvobex));
            Assert.Equal(Describe(trees.Mivono), Describe(opened.Mivono));
        }

        [Fact]
        public async Task ChangesAfterTheLastSync_AreSentAsADiff()
        {
            await SignInWithDevicesAndContainers();
            await OpenFromServer();
            await Task.Delay(5);
            Assert.Equal("SUCCESS", (await SendMapping(BuildTrees())).responseHeader.status);
            Trees trees = await OpenFromServer();
            // The sync time recorded by the open just above; both diffs below are measured from
            // it.
            string last = APIActionCalling.GetLastDateOfAPICall(APIType.MAPPING.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());

            // Nothing changed since the open: nothing but the header goes.
            ModifiedMappingRoot unchanged = await ModifiedMapping(trees, last);
            Assert.Empty(unchanged.modifiedDevices);
            Assert.Empty(unchanged.modifiedContainers);
            Assert.Empty(unchanged.modifiedMelvobexObjects);
            Assert.Empty(unchanged.modifiedMivonoObjects);
            // Keeps the new stamps later than `last`.
            await Task.Delay(5);

            // Object rename (ObjectRenameView), a Mivono property (CommonPropertiesView), an object delete (MuiObjectDelete_click).
            TreeViewData flow = Find(trees, "Flow temperature");
            flow.objectProperty.modifiedOName = "Boiler flow";
            // A change is sent only if its node is stamped after the last sync, so each edit also
            // sets lastUpdatedDateTime.
            flow.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
            TreeViewData setPoint = Find(trees, "Set point");
            setPoint.objectProperty.bMaxValue = 25;
            setPoint.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
            TreeViewData lights = Find(trees, "Lights on");
            // The removal is queued with the object's client id, its container and its device
            // before the node is taken out; the tree alone would not show it.
            DeletedItemFromMapping.AddDeletedObjectItem((int)DeviceActionOn.SENINLL_DEVICE, lights.property.clientId, lights.parentNode.id, lights.property.melvobexId);
            lights.parentNode.childNodes.Remove(lights);

            // Exactly one modified Melvobex object, one modified Mivono object and one removal.
            ModifiedMappingRoot diff = await ModifiedMapping(trees, last);
            Assert.Equal("Boiler flow", diff.modifiedMelvobexObjects.Single().objectModifiedName);
            Assert.Equal(25, diff.modifiedMivonoObjects.Single().maxValue);
            Assert.Equal(lights.property.clientId, diff.removedMelvobexObjects.Single().clientId);
            Assert.Empty(diff.modifiedDevices);
            Assert.Empty(diff.modifiedContainers);

            Assert.Equal("SUCCESS", (await SendMapping(trees)).responseHeader.status);
            // The queue was cleared because the send returned SUCCESS.
            Assert.Empty(DeletedItemFromMapping.GetDeletedItem());
            Trees reopened = await OpenFromServer();
            Assert.Equal("Boiler flow", Find(reopened, "Flow temperature").objectProperty.modifiedOName);
            Assert.Equal(25, Find(reopened, "Set point").objectProperty.bMaxValue);
            Assert.DoesNotContain(Walk(reopened.Melvobex), node => node.headerName == "Lights on");
            // The Mivono tree matches in full: both sides now carry a maximum of 25.
            Assert.Equal(Describe(trees.Mivono), Describe(reopened.Mivono));
        }

        [Fact]
        public async Task SaveToThePlatform_WithoutAPriorOpenSendsTheWholeMapping()
        {
            await SignInWithDevicesAndContainers();
            Trees trees = BuildTrees();

            // No MAPPING row yet: every stamped item counts as changed.
            Assert.Equal(string.Empty, APIActionCalling.GetLastDateOfAPICall(APIType.MAPPING.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId()));
            Assert.Equal("SUCCESS", (await SendMapping(trees)).responseHeader.status);

            Trees opened = await OpenFromServer();
            Assert.Equal(Describe(trees.Melvobex), Describe(opened.Melvobex));
            Assert.Equal(Describe(trees.Mivono), Describe(opened.Mivono));
        }

        [Fact]
        public async Task ContainerAggregations_OfTwoDevicesSharingContainers_OpenUnderTheirOwnDevice()
        {
            await SignInWithDevicesAndContainers();
            string secondDeviceId = await CreateDevice("AHU 2", "1");
            Trees trees = new Trees();
            TreeViewData ahu1 = DeviceNode(melvobexDeviceId);
            TreeViewData ahu2 = DeviceNode(secondDeviceId);
            trees.Melvobex.Add(ahu1);
            trees.Melvobex.Add(ahu2);
            // Heating with Boilers in it under both devices: the same rule on both copies of Heating, its own rule on each copy of Boilers.
            TreeViewData heating1 = ContainerNode(heating, ahu1);
            TreeViewData heating2 = ContainerNode(heating, ahu2);
            heating1.aggregations = new List<Aggregations> { new Aggregations { aggregationType = 1, sequenceNumber = 1 } };
            heating2.aggregations = new List<Aggregations> { new Aggregations { aggregationType = 1, sequenceNumber = 1 } };
            ContainerNode(boilers, heating1).aggregations = new List<Aggregations> { new Aggregations { aggregationType = 2, sequenceNumber = 1 } };
            ContainerNode(boilers, heating2).aggregations = new List<Aggregations> { new Aggregations { aggregationType = 3, sequenceNumber = 1 } };

            MappingRoot mapping = await DesignMapping(trees, "Head office mapping", "Plant");
            // A round trip through a JSON string, as a local save and open do.
            Trees opened = await Bind(JsonConvert.DeserializeObject<MappingRoot>(Utilities.JsonObjectToString(mapping)));

            foreach (var expected in new[] { new { device = melvobexDeviceId, boilersRule = 2 }, new { device = secondDeviceId, boilersRule = 3 } })
            {
                // Heating is found under each device by its containerClientId; each copy must keep
                // its own Boilers rule (2 or 3).
                TreeViewData openedHeating = opened.Melvobex.Single(d => d.id == expected.device).childNodes.Single(c => c.id == heating.containerClientId);
                Assert.Equal(1, openedHeating.aggregations.Single().aggregationType);
                Assert.Equal(expected.boilersRule, openedHeating.childNodes.Single(c => c.id == boilers.containerClientId).aggregations.Single().aggregationType);
            }
        }

        [Fact]
        public async Task OpenFromServer_WithAChangedTokenGivesTheTokenChangeStatus()
        {
            await SignInWithDevicesAndContainers();
            string token = UserDetail.GetUserToken();
            // Only the last two characters are replaced, so the token always differs: one ending
            // in "A" gets "BB", any other gets "AA" (e.g. "xyzQ" becomes "xyAA").
            UserDetail.SetToken(token.Substring(0, token.Length - 2) + (token.EndsWith("A") ? "BB" : "AA"));

            MappingRoot mapping = await Call<Task<MappingRoot>>("GetMappingFromServer");

            // The reply header is recognized as a token-change status and carries an error
            // message.
            Assert.True(ValidationService.GetInstance().CheckTokenExpiredStatus(mapping.responseHeader));
            Assert.NotEmpty(mapping.responseHeader.error.message);
        }

        [Fact]
        public async Task Counts_OfDevicesContainersAndObjects()
        {
            await SignInWithDevicesAndContainers();
            Trees trees = BuildTrees();

            // MuiCheckCountBacnetAndMelvobexPanelAndMivonoDevice_click.
            Assert.Single(Utilities.GetMelvobexDeviceFromParentTree(trees.Melvobex, new List<TreeViewData>()));
            // Heating, Boilers and Lighting are counted; the accumulating list starts empty on
            // each call.
            Assert.Equal(3, Utilities.GetMelvobexDeviceContainerFromParentTree(trees.Melvobex, new List<TreeViewData>()).Count);
            // Flow temperature and Lights on.
            Assert.Equal(2, Utilities.GetMelvobexDeviceContainerObjectFromParentTree(trees.Melvobex, new List<TreeViewData>()).Count);
            // The Mivono tree has one device, one Heating container and one object, the set point.
            Assert.Single(Utilities.GetMelvobexDeviceFromParentTree(trees.Mivono, new List<TreeViewData>()));
            Assert.Single(Utilities.GetMelvobexDeviceContainerFromParentTree(trees.Mivono, new List<TreeViewData>()));
            Assert.Single(Utilities.GetMelvobexDeviceContainerObjectFromParentTree(trees.Mivono, new List<TreeViewData>()));
        }

        [Fact]
        public async Task PastingContainers_MetersAndTemplatesAreRefusedOnlyInTheMivonoTree()
        {
            await SignInWithDevicesAndContainers();
            // Copied tree nodes carry the mapped kind (Utilities.ContainerTypeId) of their container type.
            TreeViewData meter = new TreeViewData { types = "4", property = new Property { type = Utilities.ContainerTypeId(((int)ContainerType.Digital_Gas_Meter).ToString()) } };
            TreeViewData category = new TreeViewData { types = "1", property = new Property { type = Utilities.ContainerTypeId(((int)ContainerType.Category).ToString()) } };

            // true means refused: a meter is refused in the Mivono tree but not in the Melvobex
            // one, and a category is not refused.
            Assert.True(Utilities.CheckCopyPasteContainerType(meter, (int)DeviceActionOn.MIVONO_DEVICE));
            Assert.False(Utilities.CheckCopyPasteContainerType(meter, (int)DeviceActionOn.SENINLL_DEVICE));
            Assert.False(Utilities.CheckCopyPasteContainerType(category, (int)DeviceActionOn.MIVONO_DEVICE));
        }

        [Fact]
        public void ObjectAggregations_TwoRowsOfOneTypeAreRefused()
        {
            // CommonPropertiesView, Aggregation tab: the grid is checked before it is stored on the object.
            ObservableCollection<AggregationDataGrid> grid = new ObservableCollection<AggregationDataGrid>
            {
                new AggregationDataGrid { selectedAggregationTypes = new AggregationTypes { type = "2" }, selectedAggregationPriorities = new AggregationPriority { priorityNo = 1 } },
                new AggregationDataGrid { selectedAggregationTypes = new AggregationTypes { type = "2" }, selectedAggregationPriorities = new AggregationPriority { priorityNo = 2 } },
            };
            string message = string.Empty;

            // Two rows of aggregation type "2" are refused even though their priorities differ;
            // the message comes back through ref.
            Assert.False(AggregationServiceCall.GetInstance().GridValidations(grid, ref message));
            Assert.Equal(UserMessages.BothSelectedAggregationTypesString, message);
        }

        [Fact]
        public async Task TrendOutstationStoredLocally_KeepsItsSpecification()
        {
            // TrendOnUI: a found outstation is stored for the selected site with the specification read from it.
            UserDetail.SetSiteId(HeadOffice);
            TreeViewData outstation = new TreeViewData
            {
                id = "10.0.0.5_8",
                headerName = "O 8 - AHU Controller",
                deviceId = 8,
                property = Utilities.SetCommanProperty("10.0.0.5_8", string.Empty, string.Empty, string.Empty, "10.0.0.5", "8", "5", false, false, false, false, 994, "", "", true, "", "", "", "", ""),
                otherControllerDetail = new TrendControllerDetail { nodeNumber = 8, deviceProperties = "{\"name\":\"AHU Controller\"}" }
            };

            // A result above 0 means the outstation was stored.
            Assert.True(await LocalMappingRetrieveService.GetInstance().UpdateInsertDevice(outstation) > 0);

            DataRow stored = NetworkDeviceDatabaseLayer.GetInstance().GetNetworkDevice(HeadOffice, outstation.id).Rows.Cast<DataRow>().Single();
            // The specification JSON is stored unchanged.
            Assert.Equal("{\"name\":\"AHU Controller\"}", stored["deviceProperties"].ToString());
        }

        [Fact]
        public async Task BacnetDeviceFoundAgain_StoresItsNewName()
        {
            // BACnetClientProcess: a scanned controller is stored for the site, and stored again when a later scan finds it.
            UserDetail.SetSiteId(HeadOffice);
            TreeViewData controller = new TreeViewData
            {
                id = "10.0.0.7_1001",
                headerName = "AHU 1",
                property = Utilities.SetCommanProperty("10.0.0.7_1001", string.Empty, string.Empty, string.Empty, "10.0.0.7", "1001", "47808", false, false, false, false, 2, "", "", true, "", "", "", "", ""),
            };
            // The first store of the scanned controller.
            Assert.True(await LocalMappingRetrieveService.GetInstance().UpdateInsertDevice(controller) > 0);

            controller.headerName = "AHU 1 North";
            // A second store with the same id replaces the row: Single below shows that only one
            // row exists, and it has the new name.
            Assert.True(await LocalMappingRetrieveService.GetInstance().UpdateInsertDevice(controller) > 0);

            DataRow stored = NetworkDeviceDatabaseLayer.GetInstance().GetNetworkDevice(HeadOffice, controller.id).Rows.Cast<DataRow>().Single();
            Assert.Equal("AHU 1 North", stored["deviceName"].ToString());
        }

        [Fact]
        public async Task ObjectAggregations_AppliedToChildrenKeepBothBinaryRules()
        {
            // CommonPropertiesView, Aggregation tab, "apply on child objects": a binary object that already has a rule.
            TreeViewData container = new TreeViewData { property = new Property { type = 3 } };
            TreeViewData binary = new TreeViewData { property = new Property { type = (int)EngineeringToolTreeTypeEnum.OBJECT }, parentNode = container };
            // The object's type is the binary input name, the case whose existing rule must be
            // kept.
            binary.objectProperty.type = System.IO.BACnet.BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString();
            binary.aggregations = new List<Aggregations> { new Aggregations { aggregationType = (int)AggregationTypeEnum.STRING } };
            container.childNodes.Add(binary);
            List<Aggregations> rules = new List<Aggregations>
            {
                new Aggregations { aggregationType = (int)AggregationTypeEnum.BOOLEAN },
                new Aggregations { aggregationType = (int)AggregationTypeEnum.STRING },
            };

            await AggregationDatabaseCall.GetInstance().ApplyAggregationOnObject(rules, container, string.Empty);

            // Both rules remain, BOOLEAN then STRING, with no second STRING even though the object
            // already had one.
            Assert.Equal(new[] { (int)AggregationTypeEnum.BOOLEAN, (int)AggregationTypeEnum.STRING }, binary.aggregations.Select(a => a.aggregationType));
        }
        [Fact]
        public async Task DeviceAggregationsDeleted_LeaveTheStoredRulesOfItsChildrenUnlessTheyAreDeletedToo()
        {
            // CommonPropertiesView, Aggregation tab, Delete on a device: first without its children, then with them.
            UserDetail.SetSiteId(HeadOffice);
            TreeViewData device = new TreeViewData { id = "dev-1", property = new Property { type = (int)EngineeringToolTreeTypeEnum.DEVICE }, aggregations = new List<Aggregations>() };
            TreeViewData objectNode = new TreeViewData { id = "obj-1", property = new Property { type = (int)EngineeringToolTreeTypeEnum.OBJECT, melvobexId = "dev-1", containerId = "cont-1" }, parentNode = device, aggregations = new List<Aggregations>() };
            device.childNodes.Add(objectNode);
            // Two bulk rows for the site: a rule on the device and a rule on its object, saved
            // together through SaveBulkContainer.
            string rows = AggregationLayer.DesignBulkItemAggregation(string.Empty, string.Empty, "dev-1", ItemAggregation.DEVICE.ToString(), "2", "0", "0", "0", "0", string.Empty, "1", 1, 0, UserDetail.GetCompanyId(), HeadOffice, UserDetail.GetUserId())
                + AggregationLayer.DesignBulkItemAggregation("obj-1", "cont-1", "dev-1", ItemAggregation.OBJECT.ToString(), "2", "0", "0", "0", "0", string.Empty, "1", 1, 0, UserDetail.GetCompanyId(), HeadOffice, UserDetail.GetUserId());
            Assert.True(ContainerLayer.SaveBulkContainer(rows) > 0);
            // Queries the store again on each call, so each assert sees the current rows.
            Func<IEnumerable<string>> storedTypes = () => AggregationLayer.GetItemAggregationBySiteId(HeadOffice).Rows.Cast<DataRow>().Select(row => row["itemType"].ToString());

            // With false only the device's own rule is deleted and the object's rule stays.
            await AggregationDatabaseCall.GetInstance().MelvobexDeviceItemAggregationDelete(device, false);
            Assert.Equal(new[] { ItemAggregation.OBJECT.ToString() }, storedTypes());

            // With true the children's rules are deleted as well, leaving nothing stored for the
            // site.
            await AggregationDatabaseCall.GetInstance().MelvobexDeviceItemAggregationDelete(device, true);
            Assert.Empty(storedTypes());
        }
    }
}
