/*
 * Runs the account, site, device and container jobs end to end against a backend server started
 * per test, using the same service calls the views make. The constructor starts the server,
 * creates and wipes the local database and the static caches, and stores the server's base URL as
 * the AUTH configuration; Dispose stops the server. Most tests then sign in through LogIn and
 * check both the server's answer and what was left in local tables or in UserDetail and
 * DataDetail. Services come from GetInstance and the caches are static, so every test class sits
 * in one xUnit collection and runs one at a time against the same local database. The nested
 * ExpiredToken class reuses the private constructor to start the server from a changed copy of the
 * embedded seed data.
 */
using Backend;
using engineeringTool.BusinessL;
using engineeringTool.Database;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using Container = engineeringTool.Models.ContainerModel.Container;
using ContainerResponseRootObject = engineeringTool.Models.ContainerModel.ContainerResponseRootObject;
using ContainerDeleteResponseObject = engineeringTool.Models.ContainerModel.ContainerDeleteResponseObject;
using Sites = engineeringTool.Models.Sites;

namespace Tests
{
    /// <summary>
    /// The account, site, device and container jobs through the program's own services, against the platform
    /// stand-in (stubs/Backend) on 127.0.0.1 and the local SQLite database. Each test starts its own server and
    /// clears the cached account data first.
    /// </summary>
    [Collection("Backend and local database")]
    public class AccountJobsTests : IDisposable
    {
        /// <summary>
        /// Accounts the seed data is expected to hold: the first signs in with the CONFIG policy,
        /// the second with VIEW only, as the two login tests check.
        /// </summary>
        const string Engineer = "engineer@example.com";
        const string EngineerPassword = "Engineer#1";
        const string Viewer = "viewer@example.com";
        const string ViewerPassword = "Viewer#1";
        /// <summary>
        /// Server id of the site the tests select or create containers under; after selection its
        /// name must read back as Head Office.
        /// </summary>
        const string HeadOffice = "5f1c00000000000000000001";

        /// <summary>
        /// The URL BackendServer.Start hands back for this test's server. The constructor stores it
        /// as the AUTH url, and after a login it is expected back for every url type.
        /// </summary>
        readonly string baseUrl;
        readonly UserService userService = UserService.GetInstance();

        /// <summary>
        /// xUnit builds one instance per test through this constructor. Passing null gives Start no
        /// data file.
        /// </summary>
        public AccountJobsTests() : this(null)
        {
        }

        /// <summary>
        /// If any setup step throws, the catch stops the server before rethrowing, because xUnit
        /// never calls Dispose on an instance whose constructor failed.
        /// </summary>
        AccountJobsTests(string dataFile)
        {
            baseUrl = BackendServer.Start(0, dataFile);
            try
            {
                // The tables have to exist before DeleteAllData can clear them, so CreateDatabase
                // runs first.
                DatabaseLayer.CreateDatabase();
                // The wipe a changed server URL runs (ConfigurationView); one missing table fails the whole batch.
                Assert.True(userService.DeleteAllData().Result >= 0);
                // The static caches are cleared too, otherwise a device, container or user id from
                // the previous test would leak into this one's assertions.
                DataDetail.ClearDeviceData();
                DataDetail.ClearContainerData();
                UserDetail.InitUserDetail();
                // Settings > Configuration: the AUTH url (job "set the platform URL").
                ConfigurationService.GetInstance().DeleteConfiguration();
                // The configuration was emptied just above, so this writes the only row: AUTH,
                // pointing at this test's server. A result of zero or less fails the setup.
                Assert.True(ConfigurationService.GetInstance().UpdateConfigurationURL(baseUrl, ConfigUrl.AUTH.ToString()) > 0);
            }
            catch
            {
                BackendServer.Stop();
                throw;
            }
        }

        /// <summary>
        /// Runs after each test and stops the server this instance started.
        /// </summary>
        public void Dispose()
        {
            BackendServer.Stop();
        }

        /// <summary>What LoginView does on OK: sign in, decode the token, fetch the service URLs and the user.</summary>
        async Task<LoginResponseObject> LogIn(string email, string password)
        {
            // Clearing the cached identity first means a refused login leaves the user id empty,
            // as LogIn_WithAWrongPasswordIsRefused expects.
            UserDetail.InitUserDetail();
            LoginResponseObject login = await userService.UserLogin(email, password);
            // Only a SUCCESS header carries on. A null answer (no AUTH url) or a FAILED one is
            // returned as it is, and nothing is cached.
            if (login != null && login.responseHeader != null && login.responseHeader.status == NormalStatus.SUCCESS.ToString())
            {
                // Caches what the answer carries (user and company ids, email, policies) before
                // the calls below run.
                userService.UpdateUserDetail(login);
                // The fetched URL list replaces the stored configuration, including the AUTH row
                // the constructor wrote. UrlConfiguration_IsFetchedAndStored checks the result.
                UserDetail.SetConfigurationUrl(await ConfigUrls.FetchFromServer());
                LoginUserRootObject user = await userService.GetUserFromServer();
                UserDetail.SetUserName(user.name);
                userService.UpdateUser(user, login.token);
                // Stores the whole login answer as JSON with status 1.
                // LogOut_EndsTheSessionOnTheServer later sets that status to 0.
                await userService.UpdateLastLogin(UserDetail.GetUserId(), JsonConvert.SerializeObject(login), 1);
            }
            return login;
        }

        /// <summary>Site selection as SelectSiteView stores it.</summary>
        static void SelectSite(Sites site)
        {
            // Every value a later call reads from UserDetail is set here, so a test can pass a
            // Sites it built itself instead of one fetched from the server.
            UserDetail.SetSiteId(site.id);
            UserDetail.SetSiteName(site.name);
            UserDetail.SetModifiedSiteName(site.name);
            UserDetail.SetIncludeEnergyUnitRates(site.includeEnergyUnitRates);
            UserDetail.SetSiteType(site.bsmSiteType);
        }

        /// <summary>
        /// Looks up the local device row with this client id among the company's devices.
        /// SingleOrDefault gives null when no row matches and throws when two rows share the id, so
        /// a duplicate insert fails the test.
        /// </summary>
        static DataRow DeviceRow(string deviceClientId)
        {
            return DeviceService.GetInstance().GetBsmDevices(UserDetail.GetCompanyId()).Rows.Cast<DataRow>()
                .SingleOrDefault(row => row["bsmClientId"].ToString() == deviceClientId);
        }

        [Fact]
        public async Task LogIn_DecodesTheTokenAndCachesCompanySitesUnitsIconsAndDevices()
        {
            LoginResponseObject login = await LogIn(Engineer, EngineerPassword);

            Assert.Equal("SUCCESS", login.responseHeader.status);
            // The ids, email and name come from the seed data for this account; the token decoding
            // put them into UserDetail.
            Assert.Equal("5f1a00000000000000000001", UserDetail.GetUserId());
            Assert.Equal("5f1b00000000000000000001", UserDetail.GetCompanyId());
            Assert.Equal(Engineer, UserDetail.GetUserEmailId());
            Assert.Equal("Erin", UserDetail.GetUserName());
            // UpdateUser has written exactly one row for this user.
            Assert.Equal(1, userService.GetUser(UserDetail.GetUserId()).Rows.Count);
            // The policies in the token gate the menus (PolicyCheck): CONFIG for this user.
            Assert.True(Utilities.CheckPolicy(UserDetail.GetPolicy(), PolicyString.EngineeringToolConfigString));

            // The fetches the main window runs after a successful login.
            await userService.CheckAndGetCompanyFromServer();
            await SiteService.GetInstance().CheckAndGetSiteFromServer();
            await userService.CheckAndGetUnitTypesFromServer();
            await ObjectIconService.GetInstance().CheckAndGetObjectIconFromServer();
            await DeviceService.GetInstance().GetDeviceFromServer();

            // Each fetch above fills what one assertion reads: the company into UserDetail and its
            // table, sites into the site store, unit types and icons into UserDetail, units into
            // their table.
            Assert.Equal("Example Building Services", UserDetail.GetCompanyName());
            Assert.Equal(1, userService.GetCompany(UserDetail.GetCompanyId()).Rows.Count);
            Assert.Contains(await SiteService.GetInstance().GetSites(), site => site.id == HeadOffice);
            Assert.NotEmpty(UserDetail.GetBacnetUnitType());
            Assert.NotEmpty(userService.GetUnits().Rows);
            Assert.NotEmpty(UserDetail.GetObjectIcon());
        }

        [Fact]
        public async Task LogIn_ViewerPolicyGivesViewRightsOnly()
        {
            // The viewer signs in successfully as well; only the policy in its token differs.
            await LogIn(Viewer, ViewerPassword);

            Assert.False(Utilities.CheckPolicy(UserDetail.GetPolicy(), PolicyString.EngineeringToolConfigString));
            Assert.True(Utilities.CheckPolicy(UserDetail.GetPolicy(), PolicyString.EngineeringToolViewString));
        }

        [Fact]
        public async Task LogIn_WithAWrongPasswordIsRefused()
        {
            LoginResponseObject login = await LogIn(Engineer, "wrong");

            // A refused login keeps its FAILED header and carries no token.
            Assert.Equal("FAILED", login.responseHeader.status);
            Assert.Null(login.token);
            // CheckAPIErrorStatus turns the header into the message the user sees.
            Assert.Equal("Invalid email or password.", ValidationService.GetInstance().CheckAPIErrorStatus(login.responseHeader));
            Assert.Equal(string.Empty, UserDetail.GetUserId());
        }

        [Fact]
        public async Task LogIn_WithoutAServerUrlSendsNothing()
        {
            // This also removes the AUTH row the constructor stored, so every url lookup comes
            // back empty.
            ConfigurationService.GetInstance().DeleteConfiguration();

            // The login menu refuses to open on an empty AUTH url; the request has nowhere to go.
            Assert.Equal(string.Empty, ConfigurationService.GetInstance().GetUrlByUrlType(ConfigUrl.AUTH.ToString()));
            Assert.Equal(string.Empty, APIurl.LoginApiUrl());
            // UserLogin gives null rather than an answer object, which is why LogIn checks for
            // null.
            Assert.Null(await userService.UserLogin(Engineer, EngineerPassword));
        }

        [Fact]
        public async Task UrlConfiguration_IsFetchedAndStored()
        {
            await LogIn(Engineer, EngineerPassword);

            // The server list replaces the stored rows, AUTH included.
            foreach (ConfigUrl type in new[] { ConfigUrl.AUTH, ConfigUrl.PLATFORM, ConfigUrl.MAPPING })
            {
                Assert.Equal(baseUrl, ConfigurationService.GetInstance().GetUrlByUrlType(type.ToString()));
                Assert.Equal(baseUrl, UserDetail.GetConfigurationUrl(type));
            }
            // Exactly three rows: the constructor's AUTH row was replaced by the fetched one, not
            // kept next to it.
            Assert.Equal(3, ConfigurationService.GetInstance().ReadConfiguration().Rows.Count);
            // APIurl builds its addresses from the fetched configuration, so the user path hangs
            // off this server's base URL and ends with the user id.
            Assert.Equal(baseUrl + "/platform/v2/user/5f1a00000000000000000001", APIurl.UserDetailByUserId(UserDetail.GetUserId()));
        }

        [Fact]
        public async Task Sites_AreListedAndSelectingOneLoadsItsDevicesAndContainers()
        {
            await LogIn(Engineer, EngineerPassword);
            // Made on the server only, so that selecting the site has to fetch them.
            ResponseModel created = await DeviceService.GetInstance().DeviceSaveorUpdateOnServer(
                DesignJsonClass.DesignBMSDeviceClass(null, Utilities.GetClientId(string.Empty, 0), "Boiler house", "1", string.Empty, "On the server"), APIMethod.POST);
            Assert.Equal("SUCCESS", created.status);
            // The container is created under HeadOffice by id while no site is selected yet. It
            // reaches the local store only through the loads after SelectSite.
            ContainerResponseRootObject container = await ContainerService.GetInstance().SaveContainerOnServer(
                DesignJsonClass.SaveContainerClassObject(UserDetail.GetCompanyId(), HeadOffice, UserDetail.GetUserId(), string.Empty, "Heating", "Heating plant",
                string.Empty, Utilities.GetClientId(FixStrings.ContainerPrefixString), string.Empty, string.Empty, "1"));
            Assert.Equal("SUCCESS", container.responseHeader.status);

            // Settings > Sites (refresh), then Select site.
            SiteResponseRootObject sites = await SiteService.GetInstance().GetSitesFromServer();
            Assert.Equal("SUCCESS", sites.responseHeader.status);
            List<Sites> stored = await SiteService.GetInstance().GetSites();
            // The ids are sorted on both sides, so the stored list only has to hold the same
            // sites, in any order.
            Assert.Equal(sites.sites.Select(site => site.id).OrderBy(id => id), stored.Select(site => site.id).OrderBy(id => id));
            SelectSite(stored.Single(site => site.id == HeadOffice));
            // These loads run only after SelectSite has put the site into UserDetail; the
            // assertions below then find the server-only records locally.
            await DeviceService.GetInstance().GetDevices();
            await ContainerService.GetInstance().GetContianers();

            Assert.Equal("Head Office", UserDetail.GetSiteName());
            // Single: the wiped local table held no device, so exactly the one created on the
            // server must arrive, with its BAID filled in.
            DataRow device = DeviceService.GetInstance().GetBsmDevices(UserDetail.GetCompanyId()).Rows.Cast<DataRow>().Single();
            Assert.Equal("Boiler house", device["name"].ToString());
            Assert.NotEmpty(device["BAID"].ToString());
            ObservableCollection<Container> containers = await ContainerService.GetInstance().GetContainers();
            Assert.Equal(container.id, containers.Single(c => c.name == "Heating").id);
        }

        [Fact]
        public async Task CompanyAndUser_AreReadFromTheServer()
        {
            await LogIn(Engineer, EngineerPassword);

            // Profile > User.
            LoginUserRootObject user = await userService.GetUserFromServer();
            Assert.Equal("Erin", user.name);
            Assert.Equal("Engineer", user.lastName);

            // Profile > Company: fetched, stored as JSON and read back.
            CompanyRootObject company = CompanyLayer.GetCompanyDetailFromServerByUserId(UserDetail.GetUserId(), UserDetail.GetUserToken());
            Assert.Equal("SUCCESS", company.responseHeader.status);
            Assert.True(CompanyLayer.SaveCompanyDetail(UserDetail.GetUserId(), JsonConvert.SerializeObject(company), Utilities.GetCurrentDataTimeMilisecond()) > 0);
            DataTable table = CompanyLayer.ReadCompanyDetail(UserDetail.GetUserId());
            // The company is stored as one JSON string in the COMPANYDETAILS column and read back
            // by deserializing it, which checks that nested values such as the address survive the
            // round trip.
            CompanyRootObject stored = JsonConvert.DeserializeObject<CompanyRootObject>(table.Rows[0][CompanyDetailTable.COMPANYDETAILS.ToString()].ToString());
            Assert.Equal("Example Building Services", stored.company.name);
            Assert.Equal("+44", stored.company.address.countryCode);
        }

        [Fact]
        public async Task Device_IsCreatedThenRenamed()
        {
            await LogIn(Engineer, EngineerPassword);
            DeviceService devices = DeviceService.GetInstance();
            string clientId = Utilities.GetClientId(string.Empty, 0);

            // Device management: Save (create).
            ResponseModel created = await devices.DeviceSaveorUpdateOnServer(
                DesignJsonClass.DesignBMSDeviceClass(null, clientId, "AHU 1", "1", string.Empty, "Roof"), APIMethod.POST);
            Assert.Equal("SUCCESS", created.status);
            DeviceResponseModel server = (DeviceResponseModel)created.dynamicObject;
            // The local row is saved separately from the server call, and until the next line it
            // has neither server id nor BAID.
            Assert.True(await devices.SaveDevice(clientId, "AHU 1", "Roof", "1", string.Empty, UserDetail.GetCompanyId()) > 0);
            // Links the local row, found by client id, to the server record through the id and
            // bsmId from the create answer.
            devices.UpdateBsmDeviceBAIDAndServerId(server.id, server.bsmId, clientId);
            Assert.Equal(server.id, DeviceRow(clientId)["bsmServerId"].ToString());
            Assert.Equal(server.bsmId, DeviceRow(clientId)["BAID"].ToString());

            // Rename (DeviceRenameView): update on the server, then locally.
            DataRow device = DeviceRow(clientId);
            // The PUT sends the server id and the device type read back from the local row, so it
            // addresses the record the POST created.
            ResponseModel renamed = await devices.DeviceSaveorUpdateOnServer(
                DesignJsonClass.DesignBMSDeviceClass(device["bsmServerId"].ToString(), clientId, "AHU North", device["bsmDeviceType"].ToString(), string.Empty, "Roof"), APIMethod.PUT);
            Assert.Equal("SUCCESS", renamed.status);
            Assert.True(await devices.UpdateDevice(clientId, "AHU North", "Roof") > 0);
            Assert.Equal("AHU North", DeviceRow(clientId)["name"].ToString());

            // Reload the device list: the server copy replaces the local one and carries the new name.
            DeviceRootObject reloaded = await devices.GetDeviceFromServer();
            Assert.Equal("AHU North", reloaded.devices.Single(d => d.deviceClientId == clientId).name);
            Assert.Equal("AHU North", DeviceRow(clientId)["name"].ToString());
            // The reload keeps the link: the server id is still the one from the create.
            Assert.Equal(server.id, DeviceRow(clientId)["bsmServerId"].ToString());
        }

        [Fact]
        public async Task Device_ListReloadReplacesLocalRowsWithTheServerList()
        {
            await LogIn(Engineer, EngineerPassword);
            DeviceService devices = DeviceService.GetInstance();
            string clientId = Utilities.GetClientId(string.Empty, 0);
            // Created on the server only. The local row saved next for the same client id gets a
            // different name.
            ResponseModel created = await devices.DeviceSaveorUpdateOnServer(
                DesignJsonClass.DesignBMSDeviceClass(null, clientId, "Chiller", "2", string.Empty, string.Empty), APIMethod.POST);
            Assert.Equal("SUCCESS", created.status);
            // A stale local name is overwritten by the reload.
            await devices.SaveDevice(clientId, "Old name", string.Empty, "2", string.Empty, UserDetail.GetCompanyId());

            await devices.GetDeviceFromServer();

            // The reload matched by client id: the local row now has the server's name and BAID,
            // and so does the device cached in DataDetail.
            DataRow row = DeviceRow(clientId);
            Assert.Equal("Chiller", row["name"].ToString());
            Assert.Equal(((DeviceResponseModel)created.dynamicObject).bsmId, row["BAID"].ToString());
            Assert.Equal("Chiller", DataDetail.GetDevice(clientId).name);
        }

        [Fact]
        public async Task Container_IsCreatedRenamedAndDeleted()
        {
            await LogIn(Engineer, EngineerPassword);
            SelectSite(new Sites { id = HeadOffice, name = "Head Office", bsmSiteType = "3", includeEnergyUnitRates = true });
            ContainerService containers = ContainerService.GetInstance();

            // ContainerCreateUpdateView: Save.
            var save = DesignJsonClass.SaveContainerClassObject(UserDetail.GetCompanyId(), UserDetail.GetSiteId(), UserDetail.GetUserId(), string.Empty,
                "Lighting", "All lighting", string.Empty, Utilities.GetClientId(FixStrings.ContainerPrefixString), string.Empty, string.Empty, "1");
            ContainerResponseRootObject created = await containers.SaveContainerOnServer(save);
            Assert.Equal("SUCCESS", created.responseHeader.status);
            // The local row stores the server id together with the client id, so the Container
            // read back carries created.id.
            Assert.True(containers.InsertContainer(created.id, save.containerClientId, save.name, save.parentContainerId, string.Empty, save.description, save.containerType) > 0);
            Container local = (await containers.GetContainers()).Single();
            Assert.Equal(created.id, local.id);

            // ContainerRenameView: rename on the server, then locally.
            Container cached = DataDetail.GetContainerByIdorClientId(local.containerClientId);
            ContainerResponseRootObject renamed = await containers.UpdateContainerOnServer(
                DesignJsonClass.UpdateContainerClassObject(cached.id, cached.parentIdName != null ? cached.parentIdName.id : string.Empty, "Lights", "All lighting"));
            Assert.Equal("SUCCESS", renamed.responseHeader.status);
            containers.UpdateContainer(cached.id, cached.containerClientId, "Lights", string.Empty, string.Empty, "All lighting");
            Assert.Equal("Lights", (await containers.GetContainers()).Single().name);
            // The detail read by id from the server shows the rename reached the platform and not
            // just the local table.
            Assert.Equal("Lights", (await containers.GetContainerDetailByContainerId(created.id)).containers.name);

            // Container management: Delete.
            ContainerDeleteResponseObject deleted = await containers.DeleteContainerFromServer(local.containerId);
            Assert.Equal("SUCCESS", deleted.responseHeader.status);
            await containers.DesignDeleteContainerDetail(local.containerClientId);
            Assert.Empty(await containers.GetContainers());
            // The server may answer with no list; ?? turns that into an empty one so
            // DoesNotContain still runs.
            Assert.DoesNotContain((await containers.GetContainerFromServer()).containers ?? new List<Container>(), c => c.id == created.id);
        }

        [Fact]
        public async Task Container_RenamedOnTheServerIsRenamedLocallyByTheIncrementalSync()
        {
            await LogIn(Engineer, EngineerPassword);
            SelectSite(new Sites { id = HeadOffice, name = "Head Office", bsmSiteType = "3", includeEnergyUnitRates = true });
            ContainerService containers = ContainerService.GetInstance();
            ContainerResponseRootObject created = await containers.SaveContainerOnServer(DesignJsonClass.SaveContainerClassObject(UserDetail.GetCompanyId(), UserDetail.GetSiteId(), UserDetail.GetUserId(), string.Empty,
                "Lighting", "All lighting", string.Empty, Utilities.GetClientId(FixStrings.ContainerPrefixString), string.Empty, string.Empty, "1"));
            Assert.Equal("SUCCESS", created.responseHeader.status);
            // The 5 ms pauses keep the create, the recorded CONTAINER sync time and the rename at
            // distinct moments. The incremental sync applies only changes made after the recorded
            // time.
            await Task.Delay(5);
            // The full fetch stores the site's containers and records the CONTAINER sync time.
            await containers.GetContainerFromServer();
            Assert.Equal("Lighting", (await containers.GetContainers()).Single(c => c.id == created.id).name);
            await Task.Delay(5);
            // Renamed on the platform by another client.
            ContainerResponseRootObject renamed = await containers.UpdateContainerOnServer(DesignJsonClass.UpdateContainerClassObject(created.id, string.Empty, "Lights", "All lighting"));
            Assert.Equal("SUCCESS", renamed.responseHeader.status);
            await Task.Delay(5);

            // Container management opens: the changes since the last sync are applied.
            await containers.GetModifiedContainerFromServer();

            // Only the incremental fetch ran after the rename, so the new local name shows it
            // applied the change.
            Assert.Equal("Lights", (await containers.GetContainers()).Single(c => c.id == created.id).name);
        }

        [Fact]
        public async Task Container_ServerRefusalIsReportedWithItsMessage()
        {
            await LogIn(Engineer, EngineerPassword);
            SelectSite(new Sites { id = HeadOffice, name = "Head Office", bsmSiteType = "3", includeEnergyUnitRates = true });
            ContainerService containers = ContainerService.GetInstance();
            // Every call builds the same container, Meters with no parent, and only the client id
            // passed in differs.
            Func<string, Task<ContainerResponseRootObject>> create = clientId => containers.SaveContainerOnServer(
                DesignJsonClass.SaveContainerClassObject(UserDetail.GetCompanyId(), UserDetail.GetSiteId(), UserDetail.GetUserId(), string.Empty,
                "Meters", string.Empty, string.Empty, clientId, string.Empty, string.Empty, "1"));
            Assert.Equal("SUCCESS", (await create(Utilities.GetClientId(FixStrings.ContainerPrefixString))).responseHeader.status);

            // The same name under the same parent is refused.
            ContainerResponseRootObject refused = await create(Utilities.GetClientId(FixStrings.ContainerPrefixString));

            // The refusal counts as an error but not as a token problem. Its text comes from the
            // server's answer, not from the NO_FAILED_MESSAGE_FROM_API resource.
            Assert.True(ValidationService.GetInstance().CheckErrorStatus(refused.responseHeader));
            Assert.False(ValidationService.GetInstance().CheckTokenExpiredStatus(refused.responseHeader));
            Assert.NotEqual(engineeringTool.Properties.Resources.NO_FAILED_MESSAGE_FROM_API, ValidationService.GetInstance().CheckAPIErrorStatus(refused.responseHeader));
        }

        [Fact]
        public async Task LogOut_EndsTheSessionOnTheServer()
        {
            await LogIn(Engineer, EngineerPassword);

            // MuiLogout_click: the logout request, then the last-login status.
            LogoutRootObject logout = DesignJsonClass.JsonLogoutClass(UserDetail.GetUserId());
            // The logout goes through the synchronous PostAPI with the JSON body, the logout URL
            // and the token. Its raw string answer is deserialized on the next line.
            string response = APICallingMethod.PostAPI(Utilities.JsonObjectToString(logout), APIurl.LogoutApiUrl(), UserDetail.GetUserToken());
            LogoutResponseModel answer = JsonConvert.DeserializeObject<LogoutResponseModel>(response);
            Assert.Equal("SUCCESS", answer.responseHeader.status);
            await userService.UpdateLastLoginStatus(UserDetail.GetUserId(), 0);
            // The stored last-login row is compared by the string form of its status column.
            Assert.Equal("0", (await userService.GetLastLogin(UserDetail.GetUserId())).Rows[0]["status"].ToString());

            // The old token no longer works; the answer is the token-change status that logs the user out.
            ContainerResponseRootObject after = await ContainerService.GetInstance().UpdateContainerOnServer(
                DesignJsonClass.UpdateContainerClassObject("any", string.Empty, "x", string.Empty));
            Assert.True(ValidationService.GetInstance().CheckTokenExpiredStatus(after.responseHeader));
        }

        [Fact]
        public async Task ChangedToken_IsAnsweredWithTheTokenChangeStatus()
        {
            await LogIn(Engineer, EngineerPassword);
            string token = UserDetail.GetUserToken();
            // Replaces the last two characters: a token ending in xA gets BB, one ending in AB
            // gets AA. Either way the last two characters always change.
            UserDetail.SetToken(token.Substring(0, token.Length - 2) + (token.EndsWith("A") ? "BB" : "AA"));

            ContainerResponseRootObject answer = await ContainerService.GetInstance().UpdateContainerOnServer(
                DesignJsonClass.UpdateContainerClassObject("any", string.Empty, "x", string.Empty));

            // The status code matches the TOKEN_CHANGE_STATUS resource, and
            // CheckTokenExpiredStatus accepts it as well.
            Assert.Equal(engineeringTool.Properties.Resources.TOKEN_CHANGE_STATUS, answer.responseHeader.error.statusCode);
            Assert.True(ValidationService.GetInstance().CheckTokenExpiredStatus(answer.responseHeader));
        }

        /// <summary>Runs the server with a three-second token lifetime (whole seconds: at least two after login).</summary>
        [Collection("Backend and local database")]
        public class ExpiredToken : IDisposable
        {
            /// <summary>
            /// A new GUID per instance gives each run its own file in the temp folder; Dispose
            /// deletes it.
            /// </summary>
            readonly string dataFile = Path.Combine(Path.GetTempPath(), "backend-short-token-" + Guid.NewGuid().ToString("N") + ".json");

            public void Dispose()
            {
                // File.Delete does nothing when the test never wrote the file.
                File.Delete(dataFile);
            }

            [Fact]
            public async Task ExpiredToken_IsAnsweredWithTheTokenChangeStatus()
            {
                string seed;
                // Reads the seed data embedded in the backend assembly. Only tokenLifetimeSeconds
                // is changed before it is written to this instance's file.
                using (Stream stream = typeof(BackendServer).Assembly.GetManifestResourceStream("Backend.backend-data.json"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    seed = reader.ReadToEnd();
                }
                JObject data = JObject.Parse(seed);
                data["tokenLifetimeSeconds"] = 3;
                File.WriteAllText(dataFile, data.ToString());
                // The outer class's private constructor starts the server with this file and runs
                // the usual setup; leaving the using block stops it.
                using (AccountJobsTests jobs = new AccountJobsTests(dataFile))
                {
                    await jobs.LogIn(Engineer, EngineerPassword);
                    // 4100 ms is longer than the 3 s lifetime, with 1100 ms to spare for the
                    // token's whole-second times.
                    await Task.Delay(4100);

                    ContainerResponseRootObject answer = await ContainerService.GetInstance().UpdateContainerOnServer(
                        DesignJsonClass.UpdateContainerClassObject("any", string.Empty, "x", string.Empty));

                    Assert.True(ValidationService.GetInstance().CheckTokenExpiredStatus(answer.responseHeader));
                }
            }
        }
    }
}
