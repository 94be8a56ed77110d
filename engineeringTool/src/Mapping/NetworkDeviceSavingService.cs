/*
 * Saves mapped BACnet and Trend devices, with their objects, through NetworkDeviceDatabaseLayer.
 * For each device it builds the device INSERT, appends one object INSERT per object to the same
 * string and runs the result in a single ExecuteBulkQuery call. A device and its objects therefore
 * reach the database together. BACnet devices are stored with networkDeviceType 1 and Trend
 * devices with 2. The user and site ids on every statement come from UserDetail.
 */
using System;
using System.Collections.Generic;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;

namespace engineeringTool.Mapping
{
    //Singleton Class
    public class NetworkDeviceSavingService
    {
        /// <summary>
        /// Created on the first GetInstance call and reused afterwards.
        /// </summary>
        private static NetworkDeviceSavingService instance = null;
        public static NetworkDeviceSavingService GetInstance()
        {
            if (instance == null)
            {
                instance = new NetworkDeviceSavingService();
            }
            return instance;
        }

        /// <summary>
        /// Taken once, when this service is constructed, and shared with every other caller of
        /// NetworkDeviceDatabaseLayer.GetInstance.
        /// </summary>
        NetworkDeviceDatabaseLayer networkDeviceDatabaseService = NetworkDeviceDatabaseLayer.GetInstance();

        /// <summary>
        /// Runs one batch per device, but returns only the last device's status, so earlier results
        /// are overwritten. An empty list returns -1 and touches nothing.
        /// </summary>
        public int DesignBacnetDeviceMapping(List<MappingBacnetDevice> mappingBacnetDevices)
        {
            int status = -1;
            string insertQuery = string.Empty;
            foreach (MappingBacnetDevice networkDevice in mappingBacnetDevices)
            {
                // BACnet rows get node number 0, an IP address taken from the client id, and
                // device properties converted to JSON text.
                insertQuery = networkDeviceDatabaseService.DesignNetworkDeviceInsertQuery(1, networkDevice.bacnetDeviceClientId, networkDevice.deviceName, networkDevice.deviceId, networkDevice.manufacturer, networkDevice.controllerType,
           networkDevice.outstationNumber, GetIpAddressFromClientId(networkDevice.bacnetDeviceClientId), networkDevice.portNumber, networkDevice.lanNumber, 0, networkDevice.bacnetAddress,
           Utilities.JsonObjectToString(networkDevice.deviceProperties), UserDetail.GetUserId(), UserDetail.GetSiteId());

                status = DesignBacnetDeviceObjectMapping(networkDevice.bacnetDeviceClientId,networkDevice.objects, insertQuery);
            }
            return status;
        }

        /// <summary>
        /// insertQuery arrives holding the device INSERT, and each object's INSERT is appended
        /// after it. An empty object list means the device statement is run alone.
        /// </summary>
        public int DesignBacnetDeviceObjectMapping(string deviceCleintId,List<MappingObject> bacnetObejcts, string insertQuery)
        {
            foreach (MappingObject networkDeviceObject in bacnetObejcts)
            {
                insertQuery += networkDeviceDatabaseService.DesignNetworkDeviceObjectInsertQuery(deviceCleintId, networkDeviceObject.bacnetObjectClientId, networkDeviceObject.objectName, networkDeviceObject.objectType, networkDeviceObject.instanceNumber,
                  networkDeviceObject.presentValue, networkDeviceObject.highLimit, networkDeviceObject.lowLimit, networkDeviceObject.units, Utilities.JsonObjectToString(networkDeviceObject.objectProperties), UserDetail.GetUserId(), UserDetail.GetSiteId());
            }
            return networkDeviceDatabaseService.ExecuteBulkQuery(insertQuery);
            
        }

        /// <summary>
        /// Trend version of DesignBacnetDeviceMapping. It also returns only the last device's
        /// status, and -1 for an empty list.
        /// </summary>
        public int DesignTrandDeviceMapping(List<MappedTrendDevice> mappedTrendDevices)
        {
            int status = -1;
            string insertQuery = string.Empty;
            foreach (MappedTrendDevice networkDevices in mappedTrendDevices)
            {
                // Unlike the BACnet path, the IP address comes straight from the device, the node
                // number from trendDriverDetails, and trendDeviceProperties is stored as given,
                // without JSON conversion.
                insertQuery = networkDeviceDatabaseService.DesignNetworkDeviceInsertQuery(2, networkDevices.trendDeviceClientId, networkDevices.deviceName, networkDevices.deviceId, networkDevices.manufacturer, networkDevices.controllerType,
           networkDevices.outstationNumber, networkDevices.ip, networkDevices.portNumber, networkDevices.lanNumber, networkDevices.trendDriverDetails.nodeNumber, networkDevices.trendAddress,
           networkDevices.trendDeviceProperties, UserDetail.GetUserId(), UserDetail.GetSiteId());

                status = DesignTrandDeviceObjectMapping(networkDevices.trendDeviceClientId, networkDevices.trendObjects, insertQuery);
            }
           return status;
        }

        /// <summary>
        /// Appends one INSERT per Trend object to the device statement and runs everything as one
        /// batch.
        /// </summary>
        public int DesignTrandDeviceObjectMapping(string deviceCleintId, List<MappedTrendObject> mappedTrendObjects, string insertQuery)
        {
            foreach (MappedTrendObject networkDeviceObject in mappedTrendObjects)
            {
                insertQuery += networkDeviceDatabaseService.DesignNetworkDeviceObjectInsertQuery(deviceCleintId, networkDeviceObject.trendObjectClientId, networkDeviceObject.objectName, networkDeviceObject.objectType, networkDeviceObject.instanceNumber,
                  networkDeviceObject.presentValue, networkDeviceObject.highLimit, networkDeviceObject.lowLimit, networkDeviceObject.units, Utilities.JsonObjectToString(networkDeviceObject.objectProperties), UserDetail.GetUserId(), UserDetail.GetSiteId());
            }
            return networkDeviceDatabaseService.ExecuteBulkQuery(insertQuery);
        }

        /// <summary>
        /// Returns the text before the first underscore, so "dev1_7" gives "dev1". A client id with
        /// no underscore is returned whole, and null or all-space input is returned unchanged.
        /// </summary>
        public string GetIpAddressFromClientId(string clientId)
        {
            if(clientId != null && clientId.Trim(' ').Length > 0)
            {
                string[] listOfAddress = clientId.Split('_');
                return listOfAddress[0];
            }
            return clientId;
        }

    }
}
