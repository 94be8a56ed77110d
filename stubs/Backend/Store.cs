// Stands in for the cloud platform's services behind the AUTH and PLATFORM bases and the device and container
// parts of the MAPPING base: sign-in over the seeded users, the user, company, site, unit and icon records read
// from backend-data.json, and devices and containers kept in memory from what the program sends.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Backend
{
    internal sealed partial class Store
    {
        readonly byte[] tokenKey;
        readonly int tokenLifetimeSeconds;
        readonly List<JObject> users;
        readonly List<JObject> companies;
        readonly List<JObject> sites;
        readonly List<JObject> unitTypes;
        readonly List<JObject> icons;
        readonly long startedAt = Now();
        readonly HashSet<string> revokedTokens = new HashSet<string>();
        readonly Dictionary<string, string> devicePasswords = new Dictionary<string, string>();
        readonly List<JObject> devices = new List<JObject>();
        readonly List<JObject> containers = new List<JObject>();
        int bsmCounter;

        public string TokenChangeStatus { get; }

        Store(JObject data)
        {
            tokenKey = Encoding.UTF8.GetBytes(Str(data, "tokenSecret") ?? "backend-stand-in");
            tokenLifetimeSeconds = (int?)data["tokenLifetimeSeconds"] ?? 86400;
            TokenChangeStatus = Str(data, "tokenChangeStatus") ?? "401";
            users = List(data, "users");
            companies = List(data, "companies");
            sites = List(data, "sites");
            unitTypes = List(data, "unitTypes");
            icons = List(data, "icons");
        }

        public static Store Load(string json)
        {
            return new Store(JObject.Parse(json));
        }

        #region Helpers

        static long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 24);

        static List<JObject> List(JObject data, string name) => (data[name] as JArray)?.OfType<JObject>().ToList() ?? new List<JObject>();

        static IEnumerable<JObject> Items(JObject body, string name) => (body?[name] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>();

        /// <summary>A scalar member as text; null when missing, null, an object or an array.</summary>
        static string Str(JToken token, string name)
        {
            JToken value = (token as JObject)?[name];
            if (value == null || value.Type == JTokenType.Null || value is JContainer)
            {
                return null;
            }
            return value.Type == JTokenType.Boolean ? ((bool)value ? "true" : "false") : value.ToString();
        }

        static string StrOr(JToken token, string name, string fallback = "") => Str(token, name) ?? fallback;

        static bool Has(JObject body, string name) => body[name] != null && body[name].Type != JTokenType.Null;

        static bool Same(string a, string b) => !string.IsNullOrEmpty(a) && a == b;

        static bool Flag(JToken token, string name, bool fallback = false) => (token as JObject)?[name]?.Type == JTokenType.Boolean ? (bool)token[name] : fallback;

        static int Int(JToken token, string name, int fallback = 0)
        {
            string text = Str(token, name);
            return int.TryParse(text, out int value) ? value : fallback;
        }

        JObject Fail(ApiRequest request, string statusCode, string message) => Envelope.Fail(request, "FAILED", statusCode, message);

        /// <summary>The token-change status (ValidationService.CheckTokenExpiredStatus) for a token that does not pass.</summary>
        JObject TokenRefused(ApiRequest request) => Envelope.Fail(request, "ERROR", TokenChangeStatus, "Your session has expired or was changed. Please log in again.");

        JObject UserOf(string userId) => users.FirstOrDefault(u => Str(u, "id") == userId);

        JObject CompanyOf(string companyId) => companies.FirstOrDefault(c => Str(c, "id") == companyId);

        /// <summary>A site of the caller's company, or null.</summary>
        JObject SiteFor(ApiRequest request, string siteId) => sites.FirstOrDefault(s => Str(s, "id") == siteId && Str(s, "companyId") == request.CompanyId);

        #endregion

        #region AUTH base

        /// <summary>
        /// The token check every call but login goes through. An unknown, badly signed, expired or logged-out
        /// token gets status ERROR with error.statusCode = TokenChangeStatus (ValidationService.CheckTokenExpiredStatus).
        /// </summary>
        public JObject Authenticate(ApiRequest request)
        {
            JObject payload = Jwt.Read(request.Token, tokenKey);
            JObject user = payload == null ? null : UserOf(Str(payload, "id"));
            long expires = payload == null ? 0 : (long?)payload["exp"] ?? 0;
            if (user == null || expires <= DateTimeOffset.UtcNow.ToUnixTimeSeconds() || revokedTokens.Contains(request.Token.Trim()) || !Flag(user, "status"))
            {
                return TokenRefused(request);
            }
            request.User = user;
            return null;
        }

        /// <summary>POST /auth/v2/web/login {email, password (base64), systemUserType} → {token}.</summary>
        public JObject Login(ApiRequest request)
        {
            string email = StrOr(request.Body, "email").Trim();
            JObject user = users.FirstOrDefault(u => string.Equals(Str(u, "email"), email, StringComparison.OrdinalIgnoreCase));
            string password;
            try
            {
                password = Encoding.UTF8.GetString(Convert.FromBase64String(StrOr(request.Body, "password")));
            }
            catch (FormatException)
            {
                password = null;
            }
            if (email.Length == 0 || user == null || password == null || password != Str(user, "password"))
            {
                return Fail(request, "INVALID_CREDENTIALS", "Invalid email or password.");
            }
            if (!Flag(user, "status"))
            {
                return Fail(request, "USER_INACTIVE", "This account is inactive.");
            }
            long issuedAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            JObject payload = new JObject
            {
                ["id"] = Str(user, "id"),
                ["companyId"] = Str(user, "companyId"),
                ["email"] = Str(user, "email"),
                ["name"] = StrOr(user, "name"),
                ["status"] = true,
                ["policies"] = Policies(user),
                ["systemUserType"] = StrOr(user, "systemUserType"),
                ["iat"] = (int)issuedAt,
                ["exp"] = (int)Math.Min(int.MaxValue, issuedAt + tokenLifetimeSeconds),
            };
            return Envelope.Ok(request, "Login successful.", new JObject { ["token"] = Jwt.Issue(payload, tokenKey) });
        }

        static JArray Policies(JObject user) => new JArray(((user["policies"] as JArray) ?? new JArray()).Select(p => new JObject { ["name"] = p is JObject o ? Str(o, "name") : p.ToString() }));

        /// <summary>GET /auth/v2/getURLConfigs: this server's own base under AUTH, PLATFORM and MAPPING.</summary>
        public JObject UrlConfigs(ApiRequest request)
        {
            JArray confJson = new JArray();
            string[] services = { "AUTH", "PLATFORM", "MAPPING" };
            for (int i = 0; i < services.Length; i++)
            {
                confJson.Add(new JObject { ["id"] = (i + 1).ToString(), ["serviceName"] = services[i], ["URL"] = request.BaseUrl });
            }
            return Envelope.Ok(request, "Configuration URLs.", new JObject { ["confJson"] = confJson });
        }

        /// <summary>
        /// POST /auth/v2/user/logout: the token stops working. It needs no valid session: a token this server
        /// signed is logged out even when it has expired or was logged out already (the program logs out on the
        /// token-change status); one it never signed gets that status.
        /// </summary>
        public JObject Logout(ApiRequest request)
        {
            JObject payload = Jwt.Read(request.Token, tokenKey);
            if (payload == null || UserOf(Str(payload, "id")) == null)
            {
                return TokenRefused(request);
            }
            revokedTokens.Add(request.Token.Trim());
            return Envelope.Ok(request, "Logged out successfully.");
        }

        /// <summary>PUT /auth/v2/device/updateDeviceUserPassword {siteId, deviceClientId, password (base64)}.</summary>
        public JObject UpdateDevicePassword(ApiRequest request)
        {
            string siteId = Str(request.Body, "siteId");
            string deviceClientId = Str(request.Body, "deviceClientId");
            string password = Str(request.Body, "password");
            if (SiteFor(request, siteId) == null)
            {
                return Fail(request, "SITE_NOT_FOUND", "Site not found.");
            }
            if (!devices.Any(d => Str(d, "companyId") == request.CompanyId && Same(Str(d, "deviceClientId"), deviceClientId)))
            {
                return Fail(request, "DEVICE_NOT_FOUND", "Device not found.");
            }
            if (string.IsNullOrEmpty(password))
            {
                return Fail(request, "BAD_REQUEST", "A password is required.");
            }
            devicePasswords[siteId + "|" + deviceClientId] = password;
            return Envelope.Ok(request, "Device password updated successfully.");
        }

        #endregion

        #region PLATFORM base

        /// <summary>The caller or a user of the caller's company, or null.</summary>
        JObject UserFor(ApiRequest request, string userId)
        {
            JObject user = UserOf(userId);
            return user != null && Str(user, "companyId") == request.CompanyId ? user : null;
        }

        /// <summary>GET /platform/v2/user/{userId}: LoginUserRootObject fields, no password.</summary>
        public JObject UserById(ApiRequest request)
        {
            JObject user = UserFor(request, request.Args["userId"]);
            if (user == null)
            {
                return Fail(request, "USER_NOT_FOUND", "User not found.");
            }
            return Envelope.Ok(request, "User details.", new JObject
            {
                ["id"] = Str(user, "id"),
                ["uId"] = Str(user, "id"),
                ["companyId"] = Str(user, "companyId"),
                ["name"] = StrOr(user, "name"),
                ["lastName"] = StrOr(user, "lastName"),
                ["email"] = Str(user, "email"),
                ["status"] = Flag(user, "status"),
                ["logo"] = StrOr(user, "logo"),
                ["description"] = "",
                ["comment"] = "",
                ["authType"] = "LOCAL",
                ["systemUserType"] = StrOr(user, "systemUserType"),
                ["policies"] = Policies(user),
                ["userGroupIds"] = new JArray(),
                ["createdAt"] = startedAt,
                ["updatedAt"] = startedAt,
            });
        }

        /// <summary>GET /platform/v2/company/{userId}/getCompanyByUserId: the user's company, address always present.</summary>
        public JObject CompanyByUserId(ApiRequest request)
        {
            JObject user = UserFor(request, request.Args["userId"]);
            JObject company = user == null ? null : CompanyOf(Str(user, "companyId"));
            if (company == null)
            {
                return Fail(request, "COMPANY_NOT_FOUND", "Company not found.");
            }
            JObject projection = (JObject)company.DeepClone();
            projection["address"] = projection["address"] as JObject ?? new JObject { ["address1"] = "", ["city"] = "", ["country"] = "", ["postbox"] = "", ["countryCode"] = "", ["phone"] = "" };
            projection["companyContacts"] = projection["companyContacts"] as JArray ?? new JArray();
            projection["creatorId"] = StrOr(company, "userId");
            projection["createdAt"] = startedAt;
            projection["updatedAt"] = startedAt;
            int used = users.Count(u => Str(u, "companyId") == Str(company, "id"));
            return Envelope.Ok(request, "Company details.", new JObject
            {
                ["userId"] = Str(user, "id"),
                ["usedLicensesCount"] = used.ToString(),
                ["company"] = projection,
            });
        }

        /// <summary>GET /platform/v2/site/{userId}/getSitesByUserId: the sites the user is given, sub-objects never null.</summary>
        public JObject SitesByUserId(ApiRequest request)
        {
            JObject user = UserFor(request, request.Args["userId"]);
            if (user == null)
            {
                return Fail(request, "USER_NOT_FOUND", "User not found.");
            }
            string userId = Str(user, "id");
            JArray list = new JArray();
            foreach (JObject site in sites.Where(s => ((s["userIds"] as JArray) ?? new JArray()).Any(id => id.ToString() == userId)))
            {
                list.Add(SiteProjection(site, userId));
            }
            return Envelope.Ok(request, "Sites.", new JObject { ["userId"] = userId, ["sites"] = list, ["totalCount"] = list.Count });
        }

        JObject SiteProjection(JObject site, string userId)
        {
            JObject package = new JObject { ["packageId"] = "", ["packageName"] = "", ["count"] = 0, ["status"] = false };
            string siteId = Str(site, "id");
            return new JObject
            {
                ["id"] = siteId,
                ["sId"] = StrOr(site, "sId"),
                ["userId"] = userId,
                ["portfolio"] = site["portfolio"] as JObject ?? new JObject { ["id"] = "", ["name"] = "" },
                ["name"] = StrOr(site, "name"),
                ["address"] = site["address"] as JObject ?? new JObject { ["address1"] = "", ["city"] = "", ["country"] = "", ["postbox"] = "", ["countryCode"] = "", ["phone"] = "" },
                ["clientName"] = StrOr(site, "clientName"),
                ["approvedLicensePackage"] = site["approvedLicensePackage"] as JObject ?? package,
                ["approvedBacnetPackage"] = site["approvedBacnetPackage"] as JObject ?? package.DeepClone(),
                ["approvedAccessControl"] = Flag(site, "approvedAccessControl"),
                ["siteContacts"] = site["siteContacts"] as JArray ?? new JArray(),
                ["status"] = Flag(site, "status"),
                ["haveEtMapping"] = mappings.ContainsKey(siteId),
                ["updatedAt"] = mappings.TryGetValue(siteId, out SiteMapping mapping) ? mapping.UpdatedAt : startedAt,
                ["bsmSiteType"] = StrOr(site, "bsmSiteType", "3"),
                ["includeEnergyUnitRates"] = Flag(site, "includeEnergyUnitRates"),
                ["isSiteTrendEnabled"] = Flag(site, "isSiteTrendEnabled"),
            };
        }

        /// <summary>GET /platform/v2/object/getAllIcons → icons [{id, name}].</summary>
        public JObject AllIcons(ApiRequest request)
        {
            return Envelope.Ok(request, "Object icons.", new JObject
            {
                ["icons"] = new JArray(icons.Select(i => new JObject { ["id"] = Str(i, "id"), ["name"] = Str(i, "name") }))
            });
        }

        #endregion

        #region MAPPING base: units and devices

        /// <summary>GET /mapping/v2/bacnetObject/objetUnit/getAllUnits → bacnetUnitTypes.</summary>
        public JObject AllUnits(ApiRequest request)
        {
            return Envelope.Ok(request, "Unit types.", new JObject { ["bacnetUnitTypes"] = new JArray(unitTypes.Select(u => u.DeepClone())) });
        }

        static JObject DeviceProjection(JObject device)
        {
            JObject projection = new JObject();
            foreach (string name in new[] { "id", "deviceClientId", "bsmId", "name", "description", "comment", "deviceType", "deviceIp", "devicePort", "macId", "location", "companyId", "siteId" })
            {
                projection[name] = StrOr(device, name);
            }
            projection["baId"] = StrOr(device, "bsmId");
            projection["isActive"] = true;
            projection["createdAt"] = device["createdAt"];
            projection["updatedAt"] = device["updatedAt"];
            return projection;
        }

        /// <summary>GET /mapping/v2/device/getDevicesByCompany?type=1: every device of the caller's company.</summary>
        public JObject DevicesByCompany(ApiRequest request)
        {
            JArray list = new JArray(devices.Where(d => Str(d, "companyId") == request.CompanyId).Select(DeviceProjection));
            return Envelope.Ok(request, "Devices.", new JObject { ["devices"] = list, ["totalCount"] = list.Count });
        }

        /// <summary>POST /mapping/v2/device/create {deviceClientId, name, deviceType, comment, description} → {id, bsmId}.</summary>
        public JObject CreateDevice(ApiRequest request)
        {
            string deviceClientId = StrOr(request.Body, "deviceClientId").Trim();
            string name = StrOr(request.Body, "name").Trim();
            if (deviceClientId.Length == 0 || name.Length == 0)
            {
                return Fail(request, "BAD_REQUEST", "A device needs a client id and a name.");
            }
            if (devices.Any(d => Str(d, "companyId") == request.CompanyId && Str(d, "deviceClientId") == deviceClientId))
            {
                return Fail(request, "DEVICE_EXISTS", "A device with this client id already exists.");
            }
            long now = Now();
            JObject device = new JObject
            {
                ["id"] = NewId(),
                ["deviceClientId"] = deviceClientId,
                ["bsmId"] = "BA" + (++bsmCounter).ToString("D5"),
                ["name"] = name,
                ["description"] = StrOr(request.Body, "description"),
                ["comment"] = StrOr(request.Body, "comment"),
                ["deviceType"] = StrOr(request.Body, "deviceType", "1"),
                ["companyId"] = request.CompanyId,
                ["siteId"] = "",
                ["createdAt"] = now,
                ["updatedAt"] = now,
            };
            devices.Add(device);
            return Envelope.Ok(request, "Device created successfully.", new JObject { ["id"] = device["id"], ["bsmId"] = device["bsmId"] });
        }

        /// <summary>PUT /mapping/v2/device/update: by id, else by deviceClientId; name, description, comment, type.</summary>
        public JObject UpdateDevice(ApiRequest request)
        {
            string id = Str(request.Body, "id");
            string deviceClientId = Str(request.Body, "deviceClientId");
            JObject device = devices.FirstOrDefault(d => Str(d, "companyId") == request.CompanyId && (Same(id, Str(d, "id")) || (string.IsNullOrEmpty(id) && Same(deviceClientId, Str(d, "deviceClientId")))));
            if (device == null)
            {
                return Fail(request, "DEVICE_NOT_FOUND", "Device not found.");
            }
            if (Has(request.Body, "name"))
            {
                string name = StrOr(request.Body, "name").Trim();
                if (name.Length == 0)
                {
                    return Fail(request, "BAD_REQUEST", "A device needs a name.");
                }
                device["name"] = name;
            }
            foreach (string field in new[] { "description", "comment" })
            {
                if (Has(request.Body, field))
                {
                    device[field] = StrOr(request.Body, field);
                }
            }
            if (!string.IsNullOrEmpty(Str(request.Body, "deviceType")))
            {
                device["deviceType"] = Str(request.Body, "deviceType");
            }
            device["updatedAt"] = Now();
            return Envelope.Ok(request, "Device updated successfully.", new JObject { ["id"] = device["id"], ["bsmId"] = device["bsmId"] });
        }

        #endregion

        #region MAPPING base: containers

        IEnumerable<JObject> LiveContainers(ApiRequest request) => containers.Where(c => Str(c, "companyId") == request.CompanyId && c["deletedAt"] == null);

        static IEnumerable<string> SiteIds(JObject container) => ((container["siteIds"] as JArray) ?? new JArray()).Select(s => s.ToString());

        JObject LiveContainer(ApiRequest request, string id) => string.IsNullOrEmpty(id) ? null : LiveContainers(request).FirstOrDefault(c => Str(c, "id") == id);

        /// <summary>Container (Models/ContainerModel.Container) as the program reads it; aggregations from the site mapping.</summary>
        JObject ContainerProjection(ApiRequest request, JObject container, string siteId)
        {
            string parentId = StrOr(container, "parentContainerId");
            JObject parent = containers.FirstOrDefault(c => Same(parentId, Str(c, "id")));
            JObject projection = new JObject
            {
                ["id"] = Str(container, "id"),
                ["containerId"] = Str(container, "id"),
                ["containerClientId"] = StrOr(container, "containerClientId"),
                ["templateClientId"] = StrOr(container, "templateClientId"),
                ["templateId"] = StrOr(container, "templateId"),
                ["companyId"] = Str(container, "companyId"),
                ["name"] = StrOr(container, "name"),
                ["parentIdName"] = new JObject { ["id"] = parentId, ["name"] = StrOr(parent, "name") },
                ["isActive"] = true,
                ["description"] = StrOr(container, "description"),
                ["comment"] = StrOr(container, "comment"),
                ["categoryType"] = StrOr(container, "categoryType"),
                ["containerType"] = StrOr(container, "containerType"),
                ["status"] = Int(container, "status"),
                ["sites"] = new JArray(SiteIds(container).Select(s => new JObject { ["id"] = s })),
                ["createdAt"] = container["createdAt"],
                ["updatedAt"] = container["updatedAt"],
                ["aggregations"] = ContainerAggregations(StrOr(container, "containerClientId"), siteId),
            };
            if (StrOr(container, "containerType") == "2")
            {
                projection["templateObjects"] = new JArray(TemplateObjectsOf(request, container));
            }
            return projection;
        }

        /// <summary>GET …/siteContainerMapping/{siteId}/getSiteContainerBySiteId: the site's live containers.</summary>
        public JObject ContainersBySite(ApiRequest request)
        {
            string siteId = request.Args["siteId"];
            if (SiteFor(request, siteId) == null)
            {
                return Fail(request, "SITE_NOT_FOUND", "Site not found.");
            }
            JArray list = new JArray(LiveContainers(request).Where(c => SiteIds(c).Contains(siteId)).Select(c => ContainerProjection(request, c, siteId)));
            return Envelope.Ok(request, "Containers.", new JObject { ["containers"] = list, ["totalCount"] = list.Count.ToString() });
        }

        /// <summary>
        /// GET …/{siteId}/getSiteContainerBySiteIdAndDate?fromDate=&amp;toDate= (Unix ms): containers of the site
        /// created, changed or deleted in [fromDate, toDate].
        /// </summary>
        public JObject ContainersBySiteAndDate(ApiRequest request)
        {
            string siteId = request.Args["siteId"];
            JObject site = SiteFor(request, siteId);
            if (site == null)
            {
                return Fail(request, "SITE_NOT_FOUND", "Site not found.");
            }
            if (!long.TryParse(request.Query["fromDate"], out long from) || !long.TryParse(request.Query["toDate"], out long to))
            {
                return Fail(request, "BAD_REQUEST", "fromDate and toDate must be Unix times in milliseconds.");
            }
            bool InRange(JToken time) => time != null && time.Type == JTokenType.Integer && (long)time >= from && (long)time <= to;
            List<JObject> ofSite = containers.Where(c => Str(c, "companyId") == request.CompanyId && SiteIds(c).Contains(siteId)).ToList();
            JArray created = new JArray(ofSite.Where(c => c["deletedAt"] == null && InRange(c["createdAt"])).Select(c => ContainerProjection(request, c, siteId)));
            JArray modified = new JArray(ofSite.Where(c => c["deletedAt"] == null && !InRange(c["createdAt"]) && InRange(c["updatedAt"])).Select(c => ContainerProjection(request, c, siteId)));
            JArray deleted = new JArray(ofSite.Where(c => InRange(c["deletedAt"])).Select(c => new JObject { ["id"] = Str(c, "id") }));
            return Envelope.Ok(request, "Changed containers.", new JObject
            {
                ["site"] = SiteProjection(site, request.UserId),
                ["newContainers"] = created,
                ["modifiedContainers"] = modified,
                ["deletedContainers"] = deleted,
                ["totalCount"] = created.Count + modified.Count + deleted.Count,
            });
        }

        /// <summary>GET …/siteContainerMapping/{containerId}/getSiteContainerMappingByContainerId → {containers: one, site: [{id}]}.</summary>
        public JObject ContainerById(ApiRequest request)
        {
            JObject container = LiveContainer(request, request.Args["containerId"]);
            if (container == null)
            {
                return Fail(request, "CONTAINER_NOT_FOUND", "Container not found.");
            }
            return Envelope.Ok(request, "Container details.", new JObject
            {
                ["containers"] = ContainerProjection(request, container, SiteIds(container).FirstOrDefault()),
                ["site"] = new JArray(SiteIds(container).Select(s => new JObject { ["id"] = s })),
                ["totalCount"] = "1",
            });
        }

        /// <summary>Refusal text when another live container of the company has this name under the same parent on a shared site.</summary>
        string DuplicateName(ApiRequest request, string name, string parentId, IEnumerable<string> siteIds, string ownId)
        {
            bool taken = LiveContainers(request).Any(c => Str(c, "id") != ownId
                && StrOr(c, "parentContainerId") == parentId
                && string.Equals(StrOr(c, "name"), name, StringComparison.OrdinalIgnoreCase)
                && SiteIds(c).Intersect(siteIds).Any());
            return taken ? "A container named '" + name + "' already exists here." : null;
        }

        /// <summary>Site ids of a request's sites [{id}], each a site of the caller's company; null if one is not.</summary>
        List<string> RequestSites(ApiRequest request)
        {
            List<string> ids = Items(request.Body, "sites").Select(s => Str(s, "id")).Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
            return ids.All(id => SiteFor(request, id) != null) ? ids : null;
        }

        /// <summary>POST /mapping/v2/container/create (ContainerSaveRootObject) → {id}.</summary>
        public JObject CreateContainer(ApiRequest request)
        {
            JObject body = request.Body;
            string name = StrOr(body, "name").Trim();
            string clientId = StrOr(body, "containerClientId").Trim();
            string parentId = StrOr(body, "parentContainerId").Trim();
            List<string> siteIds = RequestSites(request);
            if (name.Length == 0 || clientId.Length == 0)
            {
                return Fail(request, "BAD_REQUEST", "A container needs a name and a client id.");
            }
            if (siteIds == null || siteIds.Count == 0)
            {
                return Fail(request, "SITE_NOT_FOUND", "A container needs a site of your company.");
            }
            if (parentId.Length > 0 && LiveContainer(request, parentId) == null)
            {
                return Fail(request, "CONTAINER_NOT_FOUND", "Parent container not found.");
            }
            if (LiveContainers(request).Any(c => Str(c, "containerClientId") == clientId))
            {
                return Fail(request, "CONTAINER_EXISTS", "A container with this client id already exists.");
            }
            string duplicate = DuplicateName(request, name, parentId, siteIds, null);
            if (duplicate != null)
            {
                return Fail(request, "DUPLICATE_NAME", duplicate);
            }
            long now = Now();
            JObject container = new JObject
            {
                ["id"] = NewId(),
                ["containerClientId"] = clientId,
                ["name"] = name,
                ["description"] = StrOr(body, "description"),
                ["comment"] = StrOr(body, "comment"),
                ["containerType"] = StrOr(body, "containerType"),
                ["categoryType"] = StrOr(body, "categoryType"),
                ["templateId"] = StrOr(body, "templateId"),
                ["templateClientId"] = StrOr(body, "templateClientId"),
                ["parentContainerId"] = parentId,
                ["companyId"] = request.CompanyId,
                ["userId"] = request.UserId,
                ["siteIds"] = new JArray(siteIds),
                ["status"] = Int(body, "status"),
                ["createdAt"] = now,
                ["updatedAt"] = now,
            };
            containers.Add(container);
            return Envelope.Ok(request, "Container created successfully.", new JObject { ["id"] = container["id"] });
        }

        /// <summary>
        /// PUT /mapping/v2/container/update (all fields) and /updateName (id, parentContainerId, name, description).
        /// Members left out of the body keep their value.
        /// </summary>
        public JObject UpdateContainer(ApiRequest request, bool nameOnly)
        {
            JObject body = request.Body;
            JObject container = LiveContainer(request, Str(body, "id"));
            if (container == null)
            {
                return Fail(request, "CONTAINER_NOT_FOUND", "Container not found.");
            }
            string id = Str(container, "id");
            string name = Has(body, "name") ? StrOr(body, "name").Trim() : StrOr(container, "name");
            string parentId = Has(body, "parentContainerId") ? StrOr(body, "parentContainerId").Trim() : StrOr(container, "parentContainerId");
            List<string> siteIds = SiteIds(container).ToList();
            if (!nameOnly && Items(body, "sites").Any())
            {
                siteIds = RequestSites(request);
                if (siteIds == null || siteIds.Count == 0)
                {
                    return Fail(request, "SITE_NOT_FOUND", "A container needs a site of your company.");
                }
            }
            if (name.Length == 0)
            {
                return Fail(request, "BAD_REQUEST", "A container needs a name.");
            }
            for (string ancestor = parentId; ancestor.Length > 0; ancestor = StrOr(LiveContainer(request, ancestor), "parentContainerId"))
            {
                if (ancestor == id)
                {
                    return Fail(request, "BAD_REQUEST", "A container cannot be placed inside itself.");
                }
                if (LiveContainer(request, ancestor) == null)
                {
                    return Fail(request, "CONTAINER_NOT_FOUND", "Parent container not found.");
                }
            }
            string duplicate = DuplicateName(request, name, parentId, siteIds, id);
            if (duplicate != null)
            {
                return Fail(request, "DUPLICATE_NAME", duplicate);
            }
            container["name"] = name;
            container["parentContainerId"] = parentId;
            if (Has(body, "description"))
            {
                container["description"] = StrOr(body, "description");
            }
            if (!nameOnly)
            {
                foreach (string field in new[] { "comment", "templateId", "templateClientId" })
                {
                    if (Has(body, field))
                    {
                        container[field] = StrOr(body, field);
                    }
                }
                if (!string.IsNullOrEmpty(Str(body, "containerType")))
                {
                    container["containerType"] = Str(body, "containerType");
                }
                container["siteIds"] = new JArray(siteIds);
            }
            container["updatedAt"] = Now();
            return Envelope.Ok(request, "Container updated successfully.", new JObject { ["id"] = id });
        }

        /// <summary>PUT /mapping/v2/container/delete {id}: marks it deleted; refused while it has live sub-containers.</summary>
        public JObject DeleteContainer(ApiRequest request)
        {
            JObject container = LiveContainer(request, Str(request.Body, "id"));
            if (container == null)
            {
                return Fail(request, "CONTAINER_NOT_FOUND", "Container not found.");
            }
            string id = Str(container, "id");
            if (LiveContainers(request).Any(c => StrOr(c, "parentContainerId") == id))
            {
                return Fail(request, "CONTAINER_HAS_CHILDREN", "Delete or move its sub-containers first.");
            }
            long now = Now();
            container["deletedAt"] = now;
            container["updatedAt"] = now;
            return Envelope.Ok(request, "Container deleted successfully.", new JObject { ["id"] = id });
        }

        #endregion
    }
}
