/*
 * Runs a device's scan-time test over a socket connection: it starts the scan, polls its progress,
 * stops it, and reconciles device lists by MAC address. Each request builds a JSON command
 * carrying the device token and sends it with Utilities.SocketConnectAndDispose to the row's
 * ipAddress and portNo. The reply is deserialized into GetInformationRootObject, and its
 * commandStatus decides the branch. Results go two ways: the IpToolPhysicalDevice row is changed
 * in place, and a FunctionStatusResponse is returned whose status string encodes the outcome ("1"
 * started or running, "2" complete, "7" cancelled, "0" or "4" rejected or no reply, "6"
 * exception). TestAndScanDevice stores melvobexDeviceName, TestAndScanTimeStatus reads it for its
 * progress label, and TestAndScanTimeClose clears it.
 */
using engineeringTool.Entities;
using static engineeringTool.Entities.TestAndScanMapping;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Holds only static methods and no fields, so all scan state lives on the device rows that
    /// callers pass in and get back as objData.
    /// </summary>
    public class DeviceTestAndFindScanTime
    {
        /// <summary>
        /// Find the scan time of a melvobex device
        /// </summary>
        /// <param name="mappedMelvobexDevice"> Complete mapped device </param>
        /// <param name="rowData"> IP tool device data </param>
        /// <returns></returns>
        public static Task<FunctionStatusResponse> TestAndScanDevice(ScanTimeRootMapping mappedMelvobexDevice, IpToolPhysicalDevice rowData)
        {
            // The whole body runs inside Task.Run, and every path returns a response instead of
            // throwing, because the catch block turns any exception into status "6".
            return Task.Run(async () =>
            {
                FunctionStatusResponse functionStatusResponse = new FunctionStatusResponse();
                try
                {
                    // A null row skips the socket exchange entirely and falls through to the
                    // generic failure at the end of the try block, with objData null.
                    if (rowData != null)
                    {
                        // ScanTimeCommandProcess also resets rowData.progressBarMaxValue to 0. It
                        // yields an empty string when the mapping is null or building the command
                        // fails, and that empty string is still sent to the device.
                        object scanTimeRequest = ScanTimeCommandProcess(mappedMelvobexDevice, rowData);
                        EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.FindScanTimeDataString + scanTimeRequest?.ToString());
                        SocketCommandRequestResponse socketCommandRequestResponse = new SocketCommandRequestResponse();
                        // Only status 1 from the socket helper counts as a completed exchange; any
                        // other status falls through to the "not running" response below.
                        socketCommandRequestResponse = await Utilities.SocketConnectAndDispose(rowData.ipAddress, rowData.portNo, scanTimeRequest.ToString());

                        if (socketCommandRequestResponse.status == 1)
                        {
                            // An empty reply is treated the same as a failed connection and also
                            // falls through.
                            if (socketCommandRequestResponse.message.Length > 0)
                            {
                                EtLogs.WriteLine(FixStrings.TraceInformationString + FixStrings.FindScanTimeResponseString + socketCommandRequestResponse.message);
                                GetInformationRootObject scanTimeResponse = JsonConvert.DeserializeObject<GetInformationRootObject>(socketCommandRequestResponse.message);
                                // A commandStatus of 1 means the device accepted the start
                                // command. isScanningDevice = 1 marks the row as scanning, and the
                                // stored device name is later used by TestAndScanTimeStatus to
                                // build objectCount.
                                if (scanTimeResponse.commandStatus == 1)
                                {
                                    EtLogs.WriteLine(FixStrings.TestFindScanTimeInprogessString, ScanTimeStatus.INPROGRESS.ToString());
                                    functionStatusResponse.message = scanTimeResponse.response.message;
                                    functionStatusResponse.status = 1.ToString();
                                    functionStatusResponse.objData = rowData;
                                    rowData.isScanningDevice = 1;
                                    rowData.melvobexDeviceName = mappedMelvobexDevice.device.deviceName;
                                    return functionStatusResponse;
                                }
                                else
                                {
                                    // On rejection, the device's own message and statusCode are
                                    // passed back. The row is marked not scanning, but the device
                                    // name is still recorded.
                                    functionStatusResponse.message = scanTimeResponse.response.message;
                                    functionStatusResponse.status = 0.ToString();
                                    functionStatusResponse.objData = rowData;
                                    functionStatusResponse.statusCode = scanTimeResponse.response.statusCode;
                                    rowData.isScanningDevice = 0;
                                    rowData.melvobexDeviceName = mappedMelvobexDevice.device.deviceName;
                                    EtLogs.WriteLine(FixStrings.TraceInformationString + scanTimeResponse.response.message);
                                    return functionStatusResponse;
                                }
                            }
                        }


                        // This is reached when the socket status is not 1 or the reply is empty.
                        // melvobexDeviceName is left untouched here, unlike the two reply branches
                        // above.
                        functionStatusResponse.message = UserMessages.ConfigurationApplicationIsNotRunningString;
                        functionStatusResponse.status = 0.ToString();
                        functionStatusResponse.objData = rowData;
                        rowData.isScanningDevice = 0;
                        EtLogs.WriteLine(FixStrings.TraceInformationString + functionStatusResponse.message);
                        return functionStatusResponse;
                    }

                    // Only a null rowData gets here, so unlike the path above, no row field is
                    // written.
                    functionStatusResponse.message = UserMessages.ConfigurationApplicationIsNotRunningString;
                    functionStatusResponse.status = 0.ToString();
                    functionStatusResponse.objData = rowData;
                    EtLogs.WriteLine(FixStrings.TraceInformationString + functionStatusResponse.message);
                    return functionStatusResponse;
                }
                catch (Exception)
                {
                    // Status "6" separates exceptions from ordinary failures ("0"). For example, a
                    // reply without a response object throws NullReferenceException at the message
                    // read and lands here. The user still sees the same fixed message, and the
                    // exception text is discarded.
                    functionStatusResponse.message = UserMessages.ConfigurationApplicationIsNotRunningString;
                    functionStatusResponse.status = 6.ToString();
                    functionStatusResponse.objData = rowData;
                    EtLogs.WriteLine(FixStrings.TraceInformationString + functionStatusResponse.message);
                    return functionStatusResponse;
                }
            });
        }

        /// <summary>
        /// Create scan time command process
        /// </summary>
        /// <param name="mappedMelvobexDevice"> Complete mapped device </param>
        /// <param name="rowData"> Row device data </param>
        /// <returns></returns>
        public static string ScanTimeCommandProcess(ScanTimeRootMapping mappedMelvobexDevice, IpToolPhysicalDevice rowData)
        {
            // The result defaults to an empty string, which is what a null mapping or a failed
            // build returns.
            string scanTimeRequest = string.Empty;
            // The progress bar maximum is cleared before any status poll, so it stays 0 until
            // TestAndScanTimeStatus fills it from totalObjectsCount.
            rowData.progressBarMaxValue = 0;
            try
            {
                if (mappedMelvobexDevice != null)
                {
                    // "find-scan-time" is the command name sent to the device, paired with the
                    // full mapping and the row's deviceToken.
                    ScanTimeRequestRootObject scanTimeRequestCommandObject = DesignJsonClass.PrepareScanTimeCommands("find-scan-time", mappedMelvobexDevice, rowData.deviceToken);
                    scanTimeRequest = Utilities.JsonObjectToString(scanTimeRequestCommandObject);
                }

            }
            catch (Exception)
            {
                // Build or serialization failures are swallowed here, and the caller receives an
                // empty string.
                scanTimeRequest = string.Empty;
            }
            return scanTimeRequest;
        }

        /// <summary>
        /// Scan device if scan is running
        /// </summary>
        /// <param name="rowData"> device splected device data </param>
        /// <returns></returns>
        public static Task<FunctionStatusResponse> TestAndScanTimeStatus(IpToolPhysicalDevice rowData)
        {
            // Meant to be polled repeatedly after a successful start. Each call sends one status
            // request and refreshes the row's progress fields from the reply.
            return Task.Run(async () =>
            {
                FunctionStatusResponse functionStatusResponse = new FunctionStatusResponse();
                try
                {
                    // The status command carries only the command name and the device token, with
                    // no mapping data.
                    string deviceStatusCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareCommands(PhysicalDeviceCommand.SCAN_TIME_STATUS, rowData.deviceToken));
                    EtLogs.WriteLine(FixStrings.SCAN_TIME_COMMAND + deviceStatusCommand);

                    SocketCommandRequestResponse socketStatusCommandRequestResponse = new SocketCommandRequestResponse();
                    socketStatusCommandRequestResponse = await Utilities.SocketConnectAndDispose(rowData.ipAddress, rowData.portNo, deviceStatusCommand);
                    // A failed socket exchange or an empty reply falls through to the status "4"
                    // SOCKET_TIMEOUT response below.
                    if (socketStatusCommandRequestResponse.status == 1)
                    {
                        if (socketStatusCommandRequestResponse.message.Length > 0)
                        {
                            EtLogs.WriteLine(FixStrings.SCAN_TIME_COMMAND + Utilities.JsonObjectToString(socketStatusCommandRequestResponse.message));
                            GetInformationRootObject scanTimeResponse = JsonConvert.DeserializeObject<GetInformationRootObject>(socketStatusCommandRequestResponse.message);
                            if (scanTimeResponse.commandStatus == 1)
                            {
                                // scanProgress is copied as-is and also appears as the numerator
                                // of the objectCount label.
                                rowData.progress = scanTimeResponse.response.scanTimeStatus.scanProgress;
                                // scanTime is a millisecond count in string form. A null value, or
                                // one made only of spaces, is replaced by "0" before parsing; for
                                // example, "125000" becomes 00:02:05. A non-numeric value makes
                                // double.Parse throw, which lands in the catch block with status
                                // "6".
                                TimeSpan ts = TimeSpan.FromMilliseconds(double.Parse(scanTimeResponse.response.scanTimeStatus.scanTime != null ? scanTimeResponse.response.scanTimeStatus.scanTime.Trim(' ').Length > 0 ? scanTimeResponse.response.scanTimeStatus.scanTime : "0" : "0"));
                                rowData.scannedTime = ts.ToString(@"hh\:mm\:ss");
                                // An empty totalObjectsCount gives a maximum of 0, and "120" gives
                                // 120. A null value throws on .Length and ends in the catch block.
                                rowData.progressBarMaxValue = int.Parse(scanTimeResponse.response.scanTimeStatus.totalObjectsCount.Length > 0 ? scanTimeResponse.response.scanTimeStatus.totalObjectsCount : "0");
                                // Relies on melvobexDeviceName having been set when the scan
                                // started. Example: "Dev1 : 40/120".
                                rowData.objectCount = rowData.melvobexDeviceName + " : " + scanTimeResponse.response.scanTimeStatus.scanProgress.ToString() + "/" + scanTimeResponse.response.scanTimeStatus.totalObjectsCount;
                                EtLogs.WriteLine(FixStrings.TEST_FIND_SCAN_TIME_INPROGRESS + rowData.objectCount + " | " + rowData.scannedTime + " (HH:MM:SS)", ScanTimeStatus.INPROGRESS.ToString());
                                // Status "1" means the scan is still running. It is overwritten
                                // with "2" only when the device reports scanStatus "1", which the
                                // code treats as finished.
                                functionStatusResponse.status = 1.ToString();
                                // scanStatus is a string, so it is compared against the string "1"
                                // rather than the number.
                                if (scanTimeResponse.response.scanTimeStatus.scanStatus == 1.ToString())
                                {
                                    functionStatusResponse.status = 2.ToString();
                                    // isScanningDevice = 2 marks the scan as finished.
                                    // TestAndScanTimeClose uses the same value for a cancelled
                                    // scan.
                                    rowData.isScanningDevice = 2;
                                    EtLogs.WriteLine(FixStrings.TEST_FIND_SCAN_TIME_COMPLETED + rowData.objectCount + " | " +  rowData.scannedTime+" (HH:MM:SS)",
                                        ScanTimeStatus.COMPLETE.ToString());
                                }
                                functionStatusResponse.message = scanTimeResponse.response.message;
                                functionStatusResponse.objData = rowData;
                                return functionStatusResponse;
                            }
                            else
                            {
                                // A rejected status command leaves every row field as it was and
                                // returns "4" with the device's message. The raw reply is logged.
                                functionStatusResponse.status = 4.ToString();
                                functionStatusResponse.message = scanTimeResponse.response.message;
                                functionStatusResponse.objData = rowData;
                                EtLogs.WriteLine(FixStrings.TraceInformationString + socketStatusCommandRequestResponse.message);
                                return functionStatusResponse;
                            }
                        }
                    }
                    // Status "4" with the SOCKET_TIMEOUT message covers both a failed connection
                    // and an empty reply.
                    functionStatusResponse.status = 4.ToString();
                    functionStatusResponse.message = FixStrings.SOCKET_TIMEOUT;
                    functionStatusResponse.objData = rowData;
                    return functionStatusResponse;
                }
                catch (Exception e)
                {
                    // Unlike TestAndScanDevice, the exception's own message is returned to the
                    // caller.
                    functionStatusResponse.status = 6.ToString();
                    functionStatusResponse.message = e.Message.ToString();
                    functionStatusResponse.objData = rowData;
                    return functionStatusResponse;
                }
            });
        }

        /// <summary>
        /// Stop the running scan time of a device
        /// </summary>
        /// <param name="rowData"> device splected device data </param>
        /// <returns></returns>
        public static Task<FunctionStatusResponse> TestAndScanTimeClose(IpToolPhysicalDevice rowData)
        {
            // Follows the same send-parse-branch pattern as the status poll, but sends the stop
            // command.
            return Task.Run(async () =>
            {
                FunctionStatusResponse functionStatusResponse = new FunctionStatusResponse();
                try
                {
                    // STOP_SCAN_TIME carries only the device token.
                    string deviceStatusCommand = Utilities.JsonObjectToString(DesignJsonClass.PrepareCommands(PhysicalDeviceCommand.STOP_SCAN_TIME, rowData.deviceToken));
                    EtLogs.WriteLine(FixStrings.SCAN_TIME_STOP_COMMAND + deviceStatusCommand);

                    SocketCommandRequestResponse socketStatusCommandRequestResponse = new SocketCommandRequestResponse();
                    socketStatusCommandRequestResponse = await Utilities.SocketConnectAndDispose(rowData.ipAddress, rowData.portNo, deviceStatusCommand);
                    if (socketStatusCommandRequestResponse.status == 1)
                    {
                        if (socketStatusCommandRequestResponse.message.Length > 0)
                        {
                            EtLogs.WriteLine(FixStrings.SCAN_TIME_STOP_RESPONSE + Utilities.JsonObjectToString(socketStatusCommandRequestResponse.message));
                            GetInformationRootObject scanTimeResponse = JsonConvert.DeserializeObject<GetInformationRootObject>(socketStatusCommandRequestResponse.message);
                            if (scanTimeResponse.commandStatus == 1)
                            {
                                // A cancelled scan gets isScanningDevice = 2, the same value as a
                                // completed one. Clearing melvobexDeviceName means the next
                                // objectCount label has no name until TestAndScanDevice sets it
                                // again.
                                rowData.isScanningDevice = 2;
                                rowData.melvobexDeviceName = string.Empty;
                                EtLogs.WriteLine(FixStrings.TEST_FIND_SCAN_TIME_PROCESS_CENCELLED, ScanTimeStatus.CANCELLED.ToString());
                                // Status "7" is unique to a successful cancel, which lets callers
                                // tell it apart from completion ("2").
                                functionStatusResponse.status = 7.ToString();
                                functionStatusResponse.message = scanTimeResponse.response.message;
                                functionStatusResponse.objData = rowData;
                                return functionStatusResponse;
                            }
                            else
                            {
                                // A refused stop returns "4" and leaves the row's scanning flag
                                // and name unchanged.
                                functionStatusResponse.status = 4.ToString();
                                functionStatusResponse.message = scanTimeResponse.response.message;
                                functionStatusResponse.objData = rowData;
                                EtLogs.WriteLine(FixStrings.TraceInformationString + socketStatusCommandRequestResponse.message);
                                return functionStatusResponse;
                            }
                        }
                    }
                    // As in the status poll, a failed connection or an empty reply gives "4" with
                    // SOCKET_TIMEOUT.
                    functionStatusResponse.status = 4.ToString();
                    functionStatusResponse.message = FixStrings.SOCKET_TIMEOUT;
                    functionStatusResponse.objData = rowData;
                    return functionStatusResponse;
                }
                catch (Exception e)
                {
                    // Exceptions return "6" with the exception message, matching
                    // TestAndScanTimeStatus.
                    functionStatusResponse.status = 6.ToString();
                    functionStatusResponse.message = e.Message.ToString();
                    functionStatusResponse.objData = rowData;
                    return functionStatusResponse;
                }
            });
        }

        /// <summary>
        /// get scanning progress devices
        /// </summary>
        /// <param name="ipToolDevices"> ip tool devices </param>
        /// <returns></returns>
        public static Task<ObservableCollection<IpToolPhysicalDevice>> GetScanningProgressDevices(ObservableCollection<IpToolPhysicalDevice> ipToolDevices)
        {
            // Copies every device into a new collection without filtering. The list is
            // independent, but the device objects are shared, so changes to a device show in both
            // collections. A null input throws inside the task, which faults the returned task.
            return Task.Run(() =>
            {
                ObservableCollection<IpToolPhysicalDevice> scanningProgressList = new ObservableCollection<IpToolPhysicalDevice>();
                foreach (IpToolPhysicalDevice dev in ipToolDevices)
                {
                    scanningProgressList.Add(dev);
                }
                return scanningProgressList;
            });
        }

        /// <summary>
        /// update scan devices
        /// </summary>
        /// <param name="deviceLists"> all devices list </param>
        /// <param name="scannedDeviceList"> scanned device list </param>
        /// <returns></returns>
        public static Task<ObservableCollection<IpToolPhysicalDevice>> UpdateScanDevices(ObservableCollection<IpToolPhysicalDevice>
                    deviceLists, ObservableCollection<IpToolPhysicalDevice> scannedDeviceList)
        {
            return Task.Run(() =>
            {
                // Compares every pair of devices, so the work is the product of both list sizes.
                // If deviceLists holds two entries with the same MAC, the later one's values win
                // because both are copied in turn.
                foreach (IpToolPhysicalDevice item in deviceLists)
                {
                    foreach (IpToolPhysicalDevice scannedDevice in scannedDeviceList)
                    {
                        // Only spaces are trimmed, so a MAC made entirely of spaces is skipped. A
                        // null MAC throws and faults the task.
                        if (scannedDevice.macAddress.Trim(' ').Length > 0)
                        {
                            if (item.macAddress == scannedDevice.macAddress)
                            {
                                // The copy overwrites the scanned device in place, including the
                                // scan state (isScanningDevice, progress, progressBarMaxValue,
                                // scannedTime, objectCount, melvobexDeviceName). Values held on
                                // the scanned device are therefore replaced by those in
                                // deviceLists.
                                scannedDevice.baseUrlForEdge = item.baseUrlForEdge;
                                scannedDevice.baseUrlForLogin = item.baseUrlForLogin;
                                scannedDevice.configurations = item.configurations;
                                scannedDevice.createdBy = item.createdBy;
                                scannedDevice.createdDatetime = item.createdDatetime;
                                scannedDevice.delayTime = item.delayTime;
                                scannedDevice.deviceToken = item.deviceToken;
                                scannedDevice.hasVerified = item.hasVerified;
                                scannedDevice.hostName = item.hostName;
                                scannedDevice.inactiveTime = item.inactiveTime;
                                scannedDevice.ipAddress = item.ipAddress;
                                scannedDevice.isActive = item.isActive;
                                scannedDevice.isBaseUrl = item.isBaseUrl;
                                scannedDevice.isConfigurations = item.isConfigurations;
                                scannedDevice.isDelayTime = item.isDelayTime;
                                scannedDevice.isInactiveTime = item.isInactiveTime;
                                scannedDevice.isMappingData = item.isMappingData;
                                scannedDevice.isScanningDevice = item.isScanningDevice;
                                scannedDevice.isService = item.isService;
                                scannedDevice.macAddress = item.macAddress;
                                scannedDevice.mappingData = item.mappingData;
                                scannedDevice.modifiedIp = item.modifiedIp;
                                scannedDevice.objectCount = item.objectCount;
                                scannedDevice.password = item.password;
                                scannedDevice.portNo = item.portNo;
                                scannedDevice.progress = item.progress;
                                scannedDevice.progressBarMaxValue = item.progressBarMaxValue;
                                scannedDevice.scannedTime = item.scannedTime;
                                scannedDevice.service = item.service;
                                scannedDevice.updatedBy = item.updatedBy;
                                scannedDevice.updatedDatetime = item.updatedDatetime;
                                scannedDevice.userId = item.userId;
                                scannedDevice.userName = item.userName;
                                scannedDevice.applicationType = item.applicationType;
                                scannedDevice.melvobexDeviceName = item.melvobexDeviceName;
                            }
                        }
                    }
                }
                // Returns the same collection instance that was passed in, with its devices
                // changed in place rather than copied.
                return scannedDeviceList;
            });
        }

        /// <summary>
        /// find the listed device with the same mac address
        /// </summary>
        /// <param name="deviceLists"> all devices list </param>
        /// <param name="item"> device to look up </param>
        /// <returns></returns>
        public static IpToolPhysicalDevice UpdateScanDevices(ObservableCollection<IpToolPhysicalDevice>
                    deviceLists, IpToolPhysicalDevice item)
        {
            // Returns the first device in deviceLists whose MAC equals item's, compared exactly as
            // strings. The blank-MAC check depends only on item, so an item with a blank MAC is
            // always returned unchanged.
            foreach (IpToolPhysicalDevice device in deviceLists)
            {
                if (item.macAddress.Trim(' ').Length > 0)
                {
                    if (device.macAddress == item.macAddress)
                    {
                        return device;
                    }
                }
            }
            // When nothing matches, the argument itself is returned, so callers cannot tell a miss
            // from a match by nullness.
            return item;
        }
    }
}
