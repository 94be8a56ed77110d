/*
 * Holds in-memory caches as static ConcurrentDictionary fields, shared across the process:
 * containers, local containers, BsmDevice objects, BACnet addresses, and a set of trend device
 * ids. Each cache has static helpers to clear it, read by key, add or replace by key, and remove
 * by key. Lookups by id or client id scan the values linearly. GetContainerByIdorClientId searches
 * the containers cache first and then falls back to the local one. GetTemplateObject is a
 * standalone filter over a list it is given; it does not touch the caches.
 */
using engineeringTool.Models;
using static engineeringTool.Models.ContainerModel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace engineeringTool.Services
{
    public class DataDetail
    {
        /// <summary>
        /// Local containers, keyed by whatever id the caller supplies. GetContainerByIdorClientId
        /// also searches this map as its fallback.
        /// </summary>
        static ConcurrentDictionary<string, Container> localContainers = new ConcurrentDictionary<string, Container>();
        public static void ClearLocalContainerData()
        {
            if (localContainers != null)
            {
                localContainers.Clear();
            }
        }

        public static ConcurrentDictionary<string, Container> GetLocalContainers()
        {
            return localContainers;
        }

        public static Container GetLocalContainer(string containerId)
        {
            Container container = null;
            if (localContainers != null)
            {
                // TryGetValue leaves container null when the key is absent, so an unknown id
                // yields null.
                localContainers.TryGetValue(containerId, out container);
            }
            return container;
        }

        public static Container GetLocalContainerByIdorClientId(string containerAndId)
        {
            if (localContainers != null)
            {
                // Scans the values in dictionary enumeration order and returns the first whose id
                // or containerClientId equals the argument. If several match, which one is
                // returned does not follow insertion order.
                foreach (Container container in localContainers.Values)
                {
                    if (container.id == containerAndId || container.containerClientId == containerAndId)
                    {
                        return container;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the container under containerId, or replaces the one already stored there. Returns
        /// the live dictionary itself, so later changes show through the returned reference.
        /// </summary>
        public static ConcurrentDictionary<string, Container> AddUpdateLocalContainer(string containerId, Container container)
        {
            if (localContainers != null)
            {
                if (!localContainers.ContainsKey(containerId))
                {
                    localContainers.TryAdd(containerId, container);
                }
                else
                {
                    Container val = null;
                    localContainers.TryGetValue(containerId, out val);
                    // TryUpdate swaps only while the stored value is still the one just read. If
                    // another thread replaced it in between, no swap happens and the method
                    // returns normally.
                    localContainers.TryUpdate(containerId, container, val);
                }
            }
            return localContainers;
        }

        public static ConcurrentDictionary<string, Container> DeleteLocalContainer(string containerId)
        {
            if (localContainers != null)
            {
                if (localContainers.ContainsKey(containerId))
                {
                    Container val = null;
                    // TryRemove with an existing key drops the entry; the removed value is
                    // discarded.
                    localContainers.TryRemove(containerId, out val);
                }
            }
            return localContainers;
        }

        /// <summary>
        /// Containers kept apart from localContainers. GetContainerByIdorClientId checks this map
        /// before the local one.
        /// </summary>
        static ConcurrentDictionary<string, Container> containers = new ConcurrentDictionary<string, Container>();
        public static void ClearContainerData()
        {
            if (containers != null)
            {
                containers.Clear();
            }
        }

        public static ConcurrentDictionary<string, Container> GetContainers()
        {
            return containers;
        }

        public static Container GetContainer(string containerId)
        {
            Container container = null;
            if (containers != null)
            {
                containers.TryGetValue(containerId, out container);
            }
            return container;
        }

        public static Container GetContainerByIdorClientId(string containerAndId)
        {
            if (containers != null)
            {
                foreach (Container container in containers.Values)
                {
                    if (container.id == containerAndId || container.containerClientId == containerAndId)
                    {
                        return container;
                    }
                }
            }
            // The fallback into the local cache matches on containerClientId only. For example, a
            // local container with id "7" is not found by "7" unless its client id is also "7".
            if (localContainers != null)
            {
                foreach (Container container in localContainers.Values)
                {
                    if (container.containerClientId == containerAndId)
                    {
                        return container;
                    }
                }
            }
            return null;
        }

        public static ConcurrentDictionary<string, Container> AddUpdateContainer(string containerId, Container container)
        {
            if (containers != null)
            {
                if (!containers.ContainsKey(containerId))
                {
                    containers.TryAdd(containerId, container);
                }
                else
                {
                    Container val = null;
                    containers.TryGetValue(containerId, out val);
                    containers.TryUpdate(containerId, container, val);
                }
            }
            return containers;
        }

        public static ConcurrentDictionary<string, Container> DeleteContainer(string containerId)
        {
            if (containers != null)
            {
                if (containers.ContainsKey(containerId))
                {
                    Container val = null;
                    containers.TryRemove(containerId, out val);
                }
            }
            return containers;
        }

        /// <summary>
        /// Matching is by substring, not equality: containerId "12" keeps an item whose
        /// containerClientId is "A12B". The else-if stops an item from being added twice when both
        /// fields contain the id. Null or empty input returns an empty list.
        /// </summary>
        public static List<TemplateMelvobexObject> GetTemplateObject(List<TemplateMelvobexObject> templateObjects, string containerId)
        {
            List<TemplateMelvobexObject> mappedTemplateObj = new List<TemplateMelvobexObject>();
            if (templateObjects != null && templateObjects.Count > 0)
            {
                foreach (TemplateMelvobexObject item in templateObjects)
                {
                    if (item.containerClientId.Contains(containerId))
                    {
                        mappedTemplateObj.Add(item);
                    }
                    else if (item.containerId.Contains(containerId))
                    {
                        mappedTemplateObj.Add(item);
                    }
                }
            }
            return mappedTemplateObj;
        }

        /// <summary>
        /// BsmDevice objects keyed by device id, with the same add-or-replace and remove pattern as
        /// the container caches.
        /// </summary>
        static ConcurrentDictionary<string, BsmDevice> devices = new ConcurrentDictionary<string, BsmDevice>();
        public static void ClearDeviceData()
        {
            if (devices != null)
            {
                devices.Clear();
            }
        }

        public static ConcurrentDictionary<string, BsmDevice> GetDevices()
        {
            return devices;
        }

        public static BsmDevice GetDevice(string deviceId)
        {
            BsmDevice device = null;
            if (devices != null)
            {
                devices.TryGetValue(deviceId, out device);
            }
            return device;
        }

        public static ConcurrentDictionary<string, BsmDevice> AddUpdateDevice(string deviceId, BsmDevice bmsDevice)
        {
            if (devices != null)
            {
                if (!devices.ContainsKey(deviceId))
                {
                    devices.TryAdd(deviceId, bmsDevice);
                }
                else
                {
                    BsmDevice val = null;
                    devices.TryGetValue(deviceId, out val);
                    devices.TryUpdate(deviceId, bmsDevice, val);
                }
            }
            return devices;
        }


        /// <summary>
        /// Unlike the container removers, this returns the removed device itself, or null when the
        /// id is not present.
        /// </summary>
        public static BsmDevice DeleteDevice(string deviceId)
        {
            if (devices != null)
            {
                if (devices.ContainsKey(deviceId))
                {
                    BsmDevice val = null;
                    devices.TryRemove(deviceId, out val);
                    return val;
                }
            }
            return null;
        }

        /// <summary>
        /// BACnet addresses keyed by string. GetBACnetDevice(ip, port) builds its key as ip + "-" +
        /// port, so ip "a" with port 5 looks up "a-5". Entries meant for that lookup must be
        /// inserted under keys of that form.
        /// </summary>
        static ConcurrentDictionary<string, System.IO.BACnet.BacnetAddress> BACnetDevices = new ConcurrentDictionary<string, System.IO.BACnet.BacnetAddress>();
        /// <summary>
        /// Returns true when a new entry was added. Returns false when an existing entry's address
        /// was replaced instead.
        /// </summary>
        public static bool InsertBACnetDevice(string deviceId, System.IO.BACnet.BacnetAddress bacAddress)
        {
            if (!BACnetDevices.ContainsKey(deviceId))
            {
                BACnetDevices.TryAdd(deviceId, bacAddress);
                return true;
            }
            else
            {
                System.IO.BACnet.BacnetAddress val = null;
                BACnetDevices.TryGetValue(deviceId, out val);
                BACnetDevices.TryUpdate(deviceId, bacAddress, val);
                return false;
            }
        }

        /// <summary>
        /// Yields null when no entry exists for the combined key.
        /// </summary>
        public static System.IO.BACnet.BacnetAddress GetBACnetDevice(string ip, int port)
        {
            if (BACnetDevices.ContainsKey(ip + "-" + port))
            {
                System.IO.BACnet.BacnetAddress val = null;
                BACnetDevices.TryGetValue(ip + "-" + port, out val);
                return val;
            }
            return null;
        }


        /// <summary>
        /// The key is used exactly as given, so it must match the string the device was inserted
        /// under.
        /// </summary>
        public static System.IO.BACnet.BacnetAddress GetBACnetDevice(string deviceIpPort)
        {
            if (BACnetDevices.ContainsKey(deviceIpPort))
            {
                System.IO.BACnet.BacnetAddress val = null;
                BACnetDevices.TryGetValue(deviceIpPort, out val);
                return val;
            }
            return null;
        }

        /// <summary>
        /// Returns whether an entry with that id was present and removed.
        /// </summary>
        public static bool RemoveBACnetDevice(string deviceId)
        {
            if (BACnetDevices.ContainsKey(deviceId))
            {
                System.IO.BACnet.BacnetAddress val = null;
                BACnetDevices.TryRemove(deviceId, out val);
                return true;
            }
            return false;
        }

        public static void ClearBACnetDevice()
        {
            BACnetDevices.Clear();
        }



        /// <summary>
        /// Used as a set of device ids: each key maps to itself.
        /// </summary>
        static ConcurrentDictionary<string, string> trendDevices = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Returns false and changes nothing when the id is already present.
        /// </summary>
        public static bool InsertTrendDevice(string deviceId)
        {
            if (!trendDevices.ContainsKey(deviceId))
            {
                trendDevices.TryAdd(deviceId, deviceId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removing an id that is not present does nothing.
        /// </summary>
        public static void RemoveTrendDevice(string deviceId)
        {
            if (trendDevices.ContainsKey(deviceId))
            {
                string val = string.Empty;
                trendDevices.TryRemove(deviceId, out val);
            }
        }

        public static void ClearTrendDevice()
        {
            trendDevices.Clear();
        }
    }
}
