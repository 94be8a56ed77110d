// Stands in for the cloud platform's per-site engineering-tool mapping (MAPPING base): updateETMappingBySiteId
// merges the change set the program sends (Models/ModifiedMappingRootReq.cs) into the site's stored mapping, keyed
// on the program's client ids; getCompleteMelvobexMappingBySiteId returns it in the MappingRoot shape the program
// reads (Services/MappingService.cs BindMapping); template objects and container aggregations are read from it.
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Backend
{
    internal sealed partial class Store
    {
        readonly Dictionary<string, SiteMapping> mappings = new Dictionary<string, SiteMapping>();

        /// <summary>One site's mapping, each entry already in the shape getCompleteMelvobexMappingBySiteId returns.</summary>
        sealed class SiteMapping
        {
            public string Title = "";
            public string Description = "";
            public long UpdatedAt;
            public readonly List<JObject> Devices = new List<JObject>();
            public readonly List<JObject> Containers = new List<JObject>();
            public readonly List<JObject> Templates = new List<JObject>();
            public readonly List<JObject> MelvobexObjects = new List<JObject>();
            public readonly List<JObject> MivonoObjects = new List<JObject>();
            public readonly List<JObject> BacnetDevices = new List<JObject>();
            public readonly List<JObject> BacnetObjects = new List<JObject>();
            public readonly List<JObject> TrendDevices = new List<JObject>();
            public readonly List<JObject> TrendObjects = new List<JObject>();
        }

        #region Shapes

        static double Dbl(JToken token, string name)
        {
            JToken value = (token as JObject)?[name];
            if (value != null && (value.Type == JTokenType.Float || value.Type == JTokenType.Integer))
            {
                return (double)value;
            }
            return double.TryParse(Str(token, name), NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed) ? parsed : 0;
        }

        /// <summary>A copy of what was sent with the named members made non-null (missing members read as their defaults).</summary>
        static JObject Copy(JObject sent, string[] strings, string[] ints = null, string[] bools = null, string[] doubles = null)
        {
            JObject entry = (JObject)sent.DeepClone();
            foreach (string name in strings)
            {
                entry[name] = StrOr(sent, name);
            }
            foreach (string name in ints ?? new string[0])
            {
                entry[name] = Int(sent, name);
            }
            foreach (string name in bools ?? new string[0])
            {
                entry[name] = Flag(sent, name);
            }
            foreach (string name in doubles ?? new string[0])
            {
                entry[name] = Dbl(sent, name);
            }
            return entry;
        }

        /// <summary>ModifiedContainerOrObjectAggregation → MappingAggregation (devices {deviceId, deviceClientId}).</summary>
        JArray Aggregations(ApiRequest request, JObject sent)
        {
            JArray list = new JArray();
            foreach (JObject aggregation in Items(sent, "aggregations"))
            {
                JObject device = aggregation["devices"] as JObject;
                string deviceClientId = StrOr(device, "deviceClientId", StrOr(device, "clientId"));
                list.Add(new JObject
                {
                    ["devices"] = device == null ? null : new JObject
                    {
                        ["deviceId"] = StrOr(device, "id", StrOr(CompanyDevice(request, deviceClientId), "id")),
                        ["deviceClientId"] = deviceClientId,
                    },
                    ["aggregationType"] = Int(aggregation, "aggregationType"),
                    ["matchValueWith"] = Dbl(aggregation, "matchValueWith"),
                    ["plusPercentage"] = Dbl(aggregation, "plusPercentage"),
                    ["minusPercentage"] = Dbl(aggregation, "minusPercentage"),
                    ["delayTimeSeconds"] = Int(aggregation, "delayTimeSeconds"),
                    ["aggregationOperator"] = StrOr(aggregation, "aggregationOperator"),
                    ["sequenceNumber"] = Int(aggregation, "sequenceNumber"),
                });
            }
            return list;
        }

        /// <summary>ModifiedAggregationOrContainerDevice list → MappingDeviceIdClientId list {id, clientId, parentContainerId}.</summary>
        JArray DeviceRefs(ApiRequest request, JObject sent)
        {
            JArray list = new JArray();
            foreach (JObject device in Items(sent, "devices"))
            {
                string clientId = StrOr(device, "clientId", StrOr(device, "deviceClientId"));
                if (clientId.Length > 0 && !list.Any(d => Str(d, "clientId") == clientId))
                {
                    list.Add(new JObject
                    {
                        ["id"] = StrOr(device, "id", StrOr(CompanyDevice(request, clientId), "id")),
                        ["clientId"] = clientId,
                        ["parentContainerId"] = StrOr(device, "parentContainerId"),
                    });
                }
            }
            return list;
        }

        static JObject Unit(JObject sent) => new JObject { ["unitCategoryId"] = StrOr(sent?["objectUnit"], "unitCategoryId"), ["unitId"] = StrOr(sent?["objectUnit"], "unitId") };

        static JObject Energy(JObject sent) => new JObject
        {
            ["energyType"] = StrOr(sent?["energyUnitRateConversion"], "energyType"),
            ["conversionValue"] = Dbl(sent?["energyUnitRateConversion"], "conversionValue"),
        };

        JObject CompanyDevice(ApiRequest request, string deviceClientId) =>
            devices.FirstOrDefault(d => Str(d, "companyId") == request.CompanyId && Same(deviceClientId, Str(d, "deviceClientId")));

        JObject ContainerByClientId(ApiRequest request, string containerClientId) =>
            LiveContainers(request).FirstOrDefault(c => Same(containerClientId, Str(c, "containerClientId")));

        /// <summary>ModifiedMelvobexObject / ModifiedMivonoObject → MappingMelvobexObject / MappingMivonoObject.</summary>
        JObject MappedObject(ApiRequest request, JObject sent, bool mivono)
        {
            JObject entry = Copy(sent, new[] { "id", "deviceId", "deviceClientId", "templateClientId", "objectClientId", "bacnetObjectClientId", "objectType", "objectName", "objectModifiedName", "objectProperties" },
                new[] { "instanceNumber", "objectControllerType", "status" }, new[] { "isUsed" });
            if (Str(entry, "deviceId").Length == 0)
            {
                entry["deviceId"] = StrOr(CompanyDevice(request, Str(entry, "deviceClientId")), "id");
            }
            entry["containers"] = new JArray(Items(sent, "containers").Select(c => new JObject
            {
                ["id"] = StrOr(c, "id", StrOr(ContainerByClientId(request, Str(c, "clientId")), "id")),
                ["clientId"] = StrOr(c, "clientId"),
            }));
            entry["aggregations"] = Aggregations(request, sent);
            entry["objectUnit"] = Unit(sent);
            entry["energyUnitRateConversion"] = Energy(sent);
            if (mivono)
            {
                entry["increment"] = StrOr(sent, "increment");
                entry["decimalplace"] = StrOr(sent, "decimalplace");
                entry["isReadable"] = Flag(sent, "isReadable");
                entry["minValue"] = Dbl(sent, "minValue");
                entry["maxValue"] = Dbl(sent, "maxValue");
                JObject icon = icons.FirstOrDefault(i => Same(Str(sent, "objectIconName"), Str(i, "name")));
                entry["objectIcon"] = new JObject { ["id"] = StrOr(icon, "id"), ["name"] = StrOr(icon, "name") };
            }
            return entry;
        }

        static string ObjectKey(JObject entry)
        {
            string clientId = StrOr(entry, "objectClientId");
            return (clientId.Length > 0 ? clientId : StrOr(entry, "bacnetObjectClientId")) + "|" + StrOr(entry["containers"]?.FirstOrDefault(), "clientId");
        }

        /// <summary>Replaces the entry with the same key (keeping its server id) or adds it with a new id.</summary>
        static void Upsert(List<JObject> list, JObject entry, System.Func<JObject, string> key)
        {
            string entryKey = key(entry);
            int index = list.FindIndex(e => key(e) == entryKey);
            if (StrOr(entry, "id").Length == 0)
            {
                entry["id"] = index >= 0 ? StrOr(list[index], "id", NewId()) : NewId();
            }
            if (index >= 0)
            {
                list[index] = entry;
            }
            else
            {
                list.Add(entry);
            }
        }

        /// <summary>Aggregation in the Entities.Aggregations shape the container views store.</summary>
        static JObject PlainAggregation(JToken aggregation) => new JObject
        {
            ["aggregationType"] = Int(aggregation, "aggregationType"),
            ["matchValueWith"] = Dbl(aggregation, "matchValueWith"),
            ["plusPercentage"] = Dbl(aggregation, "plusPercentage"),
            ["minusPercentage"] = Dbl(aggregation, "minusPercentage"),
            ["delayTime"] = Int(aggregation, "delayTimeSeconds"),
            ["delayTimeSeconds"] = Int(aggregation, "delayTimeSeconds"),
            ["aggregationOperator"] = StrOr(aggregation, "aggregationOperator"),
            ["sequenceNumber"] = Int(aggregation, "sequenceNumber"),
        };

        static JArray DistinctAggregations(IEnumerable<JToken> aggregations)
        {
            JArray list = new JArray();
            foreach (JObject plain in aggregations.Select(PlainAggregation))
            {
                if (!list.Any(a => JToken.DeepEquals(a, plain)))
                {
                    list.Add(plain);
                }
            }
            return list;
        }

        /// <summary>The container's aggregations as saved in the site's mapping (any mapping of the company when siteId is null).</summary>
        JArray ContainerAggregations(string containerClientId, string siteId)
        {
            IEnumerable<SiteMapping> scope = siteId != null && mappings.TryGetValue(siteId, out SiteMapping one) ? new[] { one } : siteId == null ? mappings.Values : Enumerable.Empty<SiteMapping>();
            return DistinctAggregations(scope.SelectMany(m => m.Containers.Concat(m.Templates))
                .Where(c => Same(containerClientId, Str(c, "containerClientId")))
                .SelectMany(c => (c["aggregations"] as JArray) ?? new JArray()));
        }

        /// <summary>The objects saved under a template container (type 2) in its sites' mappings, as TemplateMelvobexObject.</summary>
        IEnumerable<JObject> TemplateObjectsOf(ApiRequest request, JObject container)
        {
            string id = Str(container, "id");
            string clientId = Str(container, "containerClientId");
            HashSet<string> seen = new HashSet<string>();
            foreach (string siteId in SiteIds(container))
            {
                if (!mappings.TryGetValue(siteId, out SiteMapping mapping))
                {
                    continue;
                }
                foreach (JObject template in mapping.Templates.Where(t => Same(clientId, Str(t, "containerClientId"))))
                {
                    foreach (JObject item in Items(template, "templateObjects"))
                    {
                        if (!seen.Add(StrOr(item, "objectClientId", StrOr(item, "bacnetObjectClientId"))))
                        {
                            continue;
                        }
                        yield return new JObject
                        {
                            ["id"] = StrOr(item, "id"),
                            ["deviceId"] = "",
                            ["bacnetDeviceClientId"] = "",
                            ["containerId"] = new JArray(id),
                            ["containerClientId"] = new JArray(clientId),
                            ["objectGroupId"] = "",
                            ["bacnetObjectClientId"] = StrOr(item, "bacnetObjectClientId"),
                            ["templateClientId"] = clientId,
                            ["melvobexObjectClientId"] = StrOr(item, "objectClientId"),
                            ["siteId"] = siteId,
                            ["objectName"] = StrOr(item, "objectName"),
                            ["objectModifiedName"] = StrOr(item, "objectModifiedName"),
                            ["instanceNumber"] = Int(item, "instanceNumber"),
                            ["objectControllerType"] = Int(item, "objectControllerType").ToString(),
                            ["objectType"] = StrOr(item, "objectType"),
                            ["aggregations"] = DistinctAggregations((item["aggregations"] as JArray) ?? new JArray()),
                            ["status"] = Int(item, "status"),
                            ["objectUnit"] = new JObject { ["unitCategoryId"] = StrOr(item["objectUnit"], "unitCategoryId"), ["unitId"] = StrOr(item["objectUnit"], "unitId"), ["unit"] = "" },
                            ["energyUnitRateConversion"] = Energy(item),
                        };
                    }
                }
            }
        }

        #endregion

        /// <summary>POST /mapping/v2/melvobexObject/getMelvobexObjectsAndTemplatesByTemplateId {templates: [{templateId}]}.</summary>
        public JObject TemplateObjects(ApiRequest request)
        {
            JArray objects = new JArray();
            JArray templates = new JArray();
            foreach (string templateId in Items(request.Body, "templates").Select(t => Str(t, "templateId")).Distinct())
            {
                JObject container = LiveContainer(request, templateId) ?? ContainerByClientId(request, templateId);
                if (container != null)
                {
                    templates.Add(ContainerProjection(request, container, SiteIds(container).FirstOrDefault()));
                    foreach (JObject item in TemplateObjectsOf(request, container))
                    {
                        objects.Add(item);
                    }
                }
            }
            return Envelope.Ok(request, "Template objects.", new JObject { ["melvobexObjects"] = objects, ["containers"] = templates });
        }

        /// <summary>
        /// GET /mapping/v2/{siteId}/getCompleteMelvobexMappingBySiteId?trend=&amp;bacnet=&amp;melvobex=&amp;mivono=
        /// The stored mapping (empty lists for a site never saved), limited to the kinds asked for.
        /// </summary>
        public JObject CompleteMapping(ApiRequest request)
        {
            string siteId = request.Args["siteId"];
            if (SiteFor(request, siteId) == null)
            {
                return Fail(request, "SITE_NOT_FOUND", "Site not found.");
            }
            bool Wanted(string kind) => request.Query[kind] == null || request.Query[kind] == "true";
            mappings.TryGetValue(siteId, out SiteMapping mapping);
            mapping = mapping ?? new SiteMapping();

            JArray Current(List<JObject> stored, bool plainContainers)
            {
                JArray list = new JArray();
                foreach (JObject item in stored)
                {
                    JObject entity = containers.FirstOrDefault(c => Str(c, "companyId") == request.CompanyId && Same(Str(item, "containerClientId"), Str(c, "containerClientId")));
                    if (entity != null && entity["deletedAt"] != null)
                    {
                        continue;
                    }
                    JObject entry = (JObject)item.DeepClone();
                    if (entity != null)
                    {
                        // Renames and moves made through container/update reach the mapping from the container record.
                        entry["name"] = StrOr(entity, "name");
                        if (plainContainers)
                        {
                            entry["description"] = StrOr(entity, "description");
                            entry["comment"] = StrOr(entity, "comment");
                            entry["parentContainerId"] = StrOr(entity, "parentContainerId");
                        }
                    }
                    list.Add(entry);
                }
                return list;
            }

            JArray bacnetDevices = new JArray();
            foreach (JObject device in Wanted("bacnet") ? mapping.BacnetDevices : new List<JObject>())
            {
                JObject entry = (JObject)device.DeepClone();
                string ip = StrOr(device, "ip");
                string[] ids = { StrOr(device, "bacnetDeviceClientId"), ip.Split(':')[0] + "_" + StrOr(device, "deviceId"), ip + "_" + StrOr(device, "deviceId") };
                entry["objects"] = new JArray(mapping.BacnetObjects.Where(o => ids.Contains(Str(o, "bacnetDeviceClientId"))).Select(o => o.DeepClone()));
                bacnetDevices.Add(entry);
            }

            JArray trendDevices = new JArray();
            foreach (JObject device in Wanted("trend") ? mapping.TrendDevices : new List<JObject>())
            {
                JObject entry = (JObject)device.DeepClone();
                string ip = StrOr(device, "ip");
                string[] ids = { StrOr(device, "trendDeviceClientId"), ip + ":" + Int(device, "portNumber") + "_" + StrOr(device, "deviceId"), ip + "_" + StrOr(device, "deviceId") };
                entry["trendObjects"] = new JArray(mapping.TrendObjects.Where(o => ids.Contains(Str(o, "trendDeviceClientId"))).Select(o => o.DeepClone()));
                trendDevices.Add(entry);
            }

            bool DeviceWanted(JObject device) => StrOr(device, "deviceType") == "1" ? Wanted("melvobex") : StrOr(device, "deviceType") == "2" ? Wanted("mivono") : true;
            return Envelope.Ok(request, "Mapping.", new JObject
            {
                ["siteId"] = siteId,
                ["title"] = mapping.Title,
                ["description"] = mapping.Description,
                ["devices"] = new JArray(mapping.Devices.Where(DeviceWanted).Select(d => d.DeepClone())),
                ["containers"] = Current(mapping.Containers, true),
                ["templateContainers"] = Current(mapping.Templates, false),
                ["melvobexObjects"] = new JArray(Wanted("melvobex") ? mapping.MelvobexObjects.Select(o => o.DeepClone()) : Enumerable.Empty<JToken>()),
                ["mivonoObjects"] = new JArray(Wanted("mivono") ? mapping.MivonoObjects.Select(o => o.DeepClone()) : Enumerable.Empty<JToken>()),
                ["bacnetDevices"] = bacnetDevices,
                ["trendDevices"] = trendDevices,
            });
        }

        /// <summary>
        /// PUT /mapping/v2/{siteId}/updateETMappingBySiteId (ModifiedMappingRoot): removed* entries are dropped, then
        /// modified* entries and templateContainers replace the entry with the same client id or are added.
        /// </summary>
        public JObject UpdateMapping(ApiRequest request)
        {
            string siteId = request.Args["siteId"];
            if (SiteFor(request, siteId) == null)
            {
                return Fail(request, "SITE_NOT_FOUND", "Site not found.");
            }
            JObject body = request.Body;
            if (!mappings.TryGetValue(siteId, out SiteMapping m))
            {
                m = new SiteMapping();
            }

            // Removals
            foreach (JObject removed in Items(body, "removedBacnetDevices"))
            {
                string clientId = Str(removed, "deviceClientId");
                m.BacnetDevices.RemoveAll(d => Same(clientId, Str(d, "bacnetDeviceClientId")) || Same(Str(removed, "id"), Str(d, "id")));
                m.BacnetObjects.RemoveAll(o => Same(clientId, Str(o, "bacnetDeviceClientId")));
            }
            foreach (JObject removed in Items(body, "removedBacnetObjects"))
            {
                m.BacnetObjects.RemoveAll(o => Same(Str(removed, "bacnetObjectClientId"), Str(o, "bacnetObjectClientId")) || Same(Str(removed, "id"), Str(o, "id")));
            }
            foreach (JObject removed in Items(body, "removedTrendDevices"))
            {
                string clientId = Str(removed, "deviceClientId");
                m.TrendDevices.RemoveAll(d => Same(clientId, Str(d, "trendDeviceClientId")) || Same(Str(removed, "id"), Str(d, "id")));
                m.TrendObjects.RemoveAll(o => Same(clientId, Str(o, "trendDeviceClientId")));
            }
            foreach (JObject removed in Items(body, "removedTrendObjects"))
            {
                string deviceClientId = Str(removed, "trendDeviceClientId");
                m.TrendObjects.RemoveAll(o => Same(Str(removed, "objectClientId"), Str(o, "trendObjectClientId"))
                    && (string.IsNullOrEmpty(deviceClientId) || deviceClientId == Str(o, "trendDeviceClientId")));
            }
            foreach (JObject removed in Items(body, "removedDevices"))
            {
                foreach (JObject device in m.Devices.Where(d => Same(Str(removed, "clientId"), Str(d, "deviceClientId")) || Same(Str(removed, "id"), Str(d, "id"))).ToList())
                {
                    m.Devices.Remove(device);
                    JObject companyDevice = CompanyDevice(request, Str(device, "deviceClientId"));
                    if (companyDevice != null && Str(companyDevice, "siteId") == siteId)
                    {
                        companyDevice["siteId"] = "";
                        companyDevice["updatedAt"] = Now();
                    }
                }
            }
            foreach (JObject removed in Items(body, "removedContainers"))
            {
                string deviceClientId = Str(removed, "deviceClientId");
                foreach (List<JObject> list in new[] { m.Containers, m.Templates })
                {
                    foreach (JObject container in list.Where(c => Same(Str(removed, "containerClientId"), Str(c, "containerClientId")) || Same(Str(removed, "id"), Str(c, "id"))).ToList())
                    {
                        // A container is kept per device: removing it from one device leaves the others.
                        JArray refs = container["devices"] as JArray ?? new JArray();
                        foreach (JToken reference in refs.Where(r => string.IsNullOrEmpty(deviceClientId) || Str(r, "clientId") == deviceClientId).ToList())
                        {
                            reference.Remove();
                        }
                        if (refs.Count == 0)
                        {
                            list.Remove(container);
                        }
                    }
                }
            }
            foreach (string kind in new[] { "Melvobex", "Mivono" })
            {
                List<JObject> list = kind == "Melvobex" ? m.MelvobexObjects : m.MivonoObjects;
                foreach (JObject removed in Items(body, "removed" + kind + "Objects"))
                {
                    string containerClientId = Str(removed, "containerClientId");
                    list.RemoveAll(o => (Same(Str(removed, "clientId"), Str(o, "objectClientId")) || Same(Str(removed, "id"), Str(o, "id")))
                        && (string.IsNullOrEmpty(containerClientId) || ((o["containers"] as JArray) ?? new JArray()).Any(c => Str(c, "clientId") == containerClientId)));
                }
            }

            // Additions and changes
            foreach (JObject sent in Items(body, "modifiedBacnetDevices"))
            {
                JObject entry = Copy(sent, new[] { "id", "bacnetDeviceClientId", "ip", "deviceId", "deviceName", "manufacturer", "controllerType", "outstationNumber", "bacnetAddress" },
                    new[] { "portNumber", "lanNumber" }, new[] { "isActive" });
                entry["deviceProperties"] = sent["deviceProperties"] as JArray ?? new JArray();
                entry.Remove("objects");
                Upsert(m.BacnetDevices, entry, e => Str(e, "bacnetDeviceClientId"));
            }
            foreach (JObject sent in Items(body, "modifiedBacnetObjects"))
            {
                JObject entry = Copy(sent, new[] { "id", "bacnetObjectClientId", "bacnetDeviceId", "bacnetDeviceClientId", "objectName", "objectType", "presentValue", "roomName", "highLimit", "lowLimit", "units" },
                    new[] { "instanceNumber" });
                entry["objectProperties"] = sent["objectProperties"] as JArray ?? new JArray();
                Upsert(m.BacnetObjects, entry, e => Str(e, "bacnetDeviceClientId") + "|" + Str(e, "bacnetObjectClientId"));
            }
            string updated = Now().ToString();
            foreach (JObject sent in Items(body, "modifiedTrendDevices"))
            {
                JObject entry = Copy(sent, new[] { "id", "trendDeviceClientId", "ip", "deviceId", "deviceName", "manufacturer", "controllerType", "outstationNumber", "trendAddress", "trendDeviceProperties" },
                    new[] { "portNumber", "lanNumber" }, new[] { "isActive" });
                JObject driver = sent["trendDriverDetails"] as JObject;
                entry["trendDriverDetails"] = new JObject { ["nodeNumber"] = Int(driver, "nodeNumber"), ["cncPorts"] = driver?["cncPorts"] as JArray ?? new JArray() };
                entry["lastUpdatedDatetime"] = updated;
                entry.Remove("trendObjects");
                Upsert(m.TrendDevices, entry, e => Str(e, "trendDeviceClientId"));
            }
            foreach (JObject sent in Items(body, "modifiedTrendObjects"))
            {
                JObject entry = Copy(sent, new[] { "id", "trendObjectClientId", "trendDeviceClientId", "objectName", "objectType", "presentValue", "roomName", "highLimit", "lowLimit", "units", "objectProperties" });
                entry["instanceNumber"] = Int(sent, "instanceNumber", -1);
                entry["lastUpdatedDatetime"] = updated;
                Upsert(m.TrendObjects, entry, e => Str(e, "trendDeviceClientId") + "|" + Str(e, "trendObjectClientId"));
            }
            foreach (JObject sent in Items(body, "modifiedDevices"))
            {
                JObject entry = Copy(sent, new[] { "id", "macId", "deviceClientId", "deviceName", "comment", "location", "description", "deviceIp", "devicePort", "deviceType" },
                    new[] { "status", "deviceScanTime" }, new[] { "isActive" });
                JObject companyDevice = CompanyDevice(request, Str(entry, "deviceClientId"));
                if (Str(entry, "id").Length == 0)
                {
                    entry["id"] = StrOr(companyDevice, "id");
                }
                entry["BAID"] = StrOr(sent, "baId", StrOr(companyDevice, "bsmId"));
                entry["aggregations"] = Aggregations(request, sent);
                Upsert(m.Devices, entry, e => Str(e, "deviceClientId"));
                if (companyDevice != null)
                {
                    companyDevice["siteId"] = siteId;
                    companyDevice["updatedAt"] = Now();
                }
            }
            foreach (JObject sent in Items(body, "modifiedContainers"))
            {
                JObject entity = ContainerByClientId(request, Str(sent, "containerClientId"));
                JObject entry = Copy(sent, new[] { "id", "parentContainerId", "containerClientId", "templateClientId", "templateId", "name", "containerType", "companyId" },
                    new[] { "status" }, new[] { "isMakeAggregationDefault" });
                entry["id"] = StrOr(sent, "id", StrOr(entity, "id"));
                entry["description"] = StrOr(entity, "description");
                entry["comment"] = StrOr(entity, "comment");
                entry["devices"] = DeviceRefs(request, sent);
                entry["aggregations"] = Aggregations(request, sent);
                Upsert(m.Containers, entry, e => Str(e, "containerClientId"));
            }
            foreach (JObject sent in Items(body, "templateContainers"))
            {
                JObject entity = ContainerByClientId(request, Str(sent, "containerClientId"));
                JObject entry = Copy(sent, new[] { "id", "containerClientId", "name", "containerType", "companyId" }, new[] { "status" }, new[] { "isMakeAggregationDefault" });
                entry["id"] = StrOr(sent, "id", StrOr(entity, "id"));
                entry["devices"] = DeviceRefs(request, sent);
                entry["aggregations"] = Aggregations(request, sent);
                JArray templateObjects = new JArray();
                foreach (JObject item in Items(sent, "templateObjects"))
                {
                    JObject objectEntry = Copy(item, new[] { "id", "objectClientId", "bacnetObjectClientId", "objectType", "objectName", "objectModifiedName" },
                        new[] { "instanceNumber", "objectControllerType", "status" });
                    objectEntry["id"] = StrOr(item, "id", NewId());
                    objectEntry["aggregations"] = Aggregations(request, item);
                    objectEntry["objectUnit"] = Unit(item);
                    objectEntry["energyUnitRateConversion"] = Energy(item);
                    templateObjects.Add(objectEntry);
                }
                entry["templateObjects"] = templateObjects;
                Upsert(m.Templates, entry, e => Str(e, "containerClientId"));
            }
            foreach (JObject sent in Items(body, "modifiedMelvobexObjects"))
            {
                Upsert(m.MelvobexObjects, MappedObject(request, sent, false), ObjectKey);
            }
            foreach (JObject sent in Items(body, "modifiedMivonoObjects"))
            {
                Upsert(m.MivonoObjects, MappedObject(request, sent, true), ObjectKey);
            }

            if (Has(body, "title"))
            {
                m.Title = StrOr(body, "title");
            }
            if (Has(body, "description"))
            {
                m.Description = StrOr(body, "description");
            }
            m.UpdatedAt = Now();
            mappings[siteId] = m;
            return Envelope.Ok(request, "Mapping saved successfully.", new JObject { ["siteId"] = siteId });
        }
    }
}
