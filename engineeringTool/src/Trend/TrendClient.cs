/*
 * Wraps one static TTransport, shared by every TrendClient, so the tool can find Trend devices,
 * open a TCP connection, list LAN numbers and MSTP devices, and read a device's objects and their
 * properties. Most methods run their transport calls inside Task.Run, so the work happens on a
 * thread-pool thread. Several of them call InitiatUPD first, which restarts the UDP client if the
 * transport reports it terminated. Exceptions never reach the caller: the stack trace goes to the
 * log file, the message goes to both the file and the window, and the task finishes with null or a
 * partial result. Devices found by GetTrendDevicesSynchronously are added to the view's BACnet
 * tree through TrendOnUI.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using engineeringTool.BusinessL;
using engineeringTool.Views;
using java.util;

namespace engineeringTool.Trend
{
    public class TrendClient
    {
        /// <summary>
        /// Static, so it is built once, with the logs file path, when the class is first used, and
        /// every TrendClient instance shares it along with its UDP or TCP state.
        /// </summary>
        private static TTransport tTransport = TTransport.getInstance(Utilities.GetLogsFilePath());
        /// <summary>
        /// Kept so GetTrendDevicesSynchronously can reach observableCollectionBACnetTree, the
        /// collection that matching devices are added to.
        /// </summary>
        private EngineeringToolView eToolView;
        private TrendOnUI trendOnUI;
        public bool sendingSingleRequest = false;

        public TrendClient(EngineeringToolView eView)
        {
            eToolView = eView;
            // The TrendOnUI helper is built from the same view, so the devices it adds end up in
            // this view's tree.
            trendOnUI = new TrendOnUI(eView);
        }

        // TTransport initialization
        public Task<TTransport> TrendUDPInit()
        {
            // initUDPClient can fail. The failure is only logged and the same transport is still
            // returned, so a completed task does not mean the UDP client started.
            return Task.Run(() =>
            {
                // start the UDP

                try
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                     + "Test trend udp client started.",
                        FixStrings.LOG_IN_FILE);
                    tTransport.initUDPClient();
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                     + "Device asynchronously started.",
                        FixStrings.LOG_IN_FILE);
                }
                catch (Exception e)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.StackTrace,
                        FixStrings.LOG_IN_FILE);
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.Message,
                        FixStrings.LOG_IN_FILE_AND_WINDOW);
                }

                return tTransport;
            });
        }

        /// <summary>
        /// Returns the shared static transport, the same object every TrendClient instance uses.
        /// </summary>
        public TTransport GetTTransport()
        {
            return tTransport;
        }

        /// <summary>
        /// Called synchronously from inside the task bodies of the device-list and LAN methods, so
        /// any UDP restart happens on the worker thread just before the transport request that
        /// needs it.
        /// </summary>
        public void InitiatUPD()
        {
            if (tTransport == null)
            {
                EtLogs.WriteLine(
                    FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                    "tTransport udp client init().", FixStrings.LOG_IN_FILE);
                tTransport.initUDPClient();
            }

            // A client that is still running is left alone, so calling this before every request
            // does not start it again each time.
            if (tTransport != null && tTransport.isUDPClientTerminated())
            {
                EtLogs.WriteLine(
                    FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                    "tTransport udp client init().", FixStrings.LOG_IN_FILE);
                tTransport.initUDPClient();
            }
        }

        // get all devices from the trend
        public Task<List> GetAllTrendDevicesSynchronously()
        {
            // Returns the raw device list straight from the transport, unfiltered. The task result
            // is null when the transport throws.
            return Task.Run(() =>
            {
                List devices;
                try
                {
                    InitiatUPD();
                    devices = tTransport.getDevicesSynchronously(true);
                    return devices;
                }
                catch (Exception e)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.StackTrace,
                        FixStrings.LOG_IN_FILE);
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.Message,
                        FixStrings.LOG_IN_FILE_AND_WINDOW);
                }

                // Reached only through the catch block, so callers cannot tell a failure from a
                // transport that itself returned null.
                return null;
            });
        }

        /// <summary>
        /// Runs on the caller's thread, not in a task. Any exception from terminateUDP is swallowed
        /// without logging, and the shared transport is returned whether or not the termination
        /// succeeded.
        /// </summary>
        public TTransport TrendTerminateUDP()
        {
            // terminate the udp if the connection is running
            try
            {
                tTransport.terminateUDP();
            }
            catch (Exception)
            {
            }

            return tTransport;
        }

        public Task<TrendDevice> InitTCPConnection()
        {
        
            // The TrendDevice this returns is the kind of value that GetLanNumbers,
            // TrendDeviceMstpDevice and the object methods take as a parameter.
            return Task.Run(() =>
            {
                try
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                     + "InitTCPConnection : Started", FixStrings.LOG_IN_FILE_AND_WINDOW);
                    var device = tTransport.initTCPConnection();
                    // If initTCPConnection returns null, the getIp call here throws. The catch
                    // block then logs it and the task result is null.
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                     + "InitTCPConnection : Device connected with  : " + device.getIp()
                                     + "/" + device.getNode(), FixStrings.LOG_IN_FILE_AND_WINDOW);
                    return device;
                }
                catch (Exception e)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.StackTrace,
                        FixStrings.LOG_IN_FILE);
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.Message,
                        FixStrings.LOG_IN_FILE_AND_WINDOW);
                }

                return null;
            });
        }
            

        // list of available lan numbers
        public Task<List<int>> GetLanNumbers(TrendDevice defaultTrendDevice)
        {
            return Task.Run(() =>
            {
                // The list is created before the try block, so a failure returns an empty or
                // partly filled list instead of null. For example, if the third entry fails to
                // parse, the first two LAN numbers are still returned.
                var lanNumbers = new List<int>();
                try
                {
                    InitiatUPD();
                    var lanArrayLists = tTransport.refreshLan(defaultTrendDevice);
                    // Both a null list and an empty list end in the "list is empty" log and an
                    // empty result.
                    if (lanArrayLists != null && lanArrayLists.size() > 0)
                        for (var i = 0; i < lanArrayLists.size(); i++)
                        {
                            // Null entries are logged and skipped, so the result can hold fewer
                            // items than lanArrayLists.
                            if (lanArrayLists.get(i) != null)
                            {
                                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                                 + "Lan number is " + lanArrayLists.get(i), FixStrings.LOG_IN_FILE_AND_WINDOW);
                                // Each entry is turned into text and parsed as an int. Text that
                                // is not a number throws a FormatException, which leaves the loop
                                // through the catch block and stops any later entries from being
                                // added.
                                var sLanNumber = lanArrayLists.get(i).ToString();
                                lanNumbers.Add(int.Parse(sLanNumber));
                            }
                            else
                            {
                                EtLogs.WriteLine(
                                    FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                    + "Lan number is null.",
                                    FixStrings.LOG_IN_FILE_AND_WINDOW);
                            }
                        }
                    else
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                         + "Lan number list is empty.",
                            FixStrings.LOG_IN_FILE_AND_WINDOW);
                }
                catch (Exception e)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.StackTrace,
                        FixStrings.LOG_IN_FILE);
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.Message,
                        FixStrings.LOG_IN_FILE_AND_WINDOW);
                }

                return lanNumbers;
            });
        }

        /// <summary>
        /// Returns the list from refreshIQEcoList for the given device and LAN number. A null
        /// device logs a message and gives a null result.
        /// </summary>
        public Task<List> TrendDeviceMstpDevice(TrendDevice trendDevice, int lanNo)
        {
            return Task.Run(() =>
            {
                try
                {
                    if (trendDevice != null)
                    {
                        // Unlike the other methods, this checks for a terminated client inline
                        // rather than calling InitiatUPD, and it does so only once trendDevice is
                        // known to be non-null.
                        if (tTransport != null && tTransport.isUDPClientTerminated())
                        {
                            EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                             "tTransport init() for :"
                                             + trendDevice.getName(), FixStrings.LOG_IN_FILE);
                            tTransport.initUDPClient();
                        }

                        List iQEcoDevices = null;

                        iQEcoDevices = tTransport.refreshIQEcoList(trendDevice, lanNo);
                        // The whole list is serialised into the log, so a large list makes a long
                        // log line.
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                         + "IQEco device received :" + Utilities.JsonObjectToString(iQEcoDevices),
                            FixStrings.LOG_IN_FILE);
                        return iQEcoDevices;
                    }

                    // This uses the WriteLine overload without a destination argument, so where
                    // the message goes depends on that overload's default.
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                     + "The device is not connected with the controller.");
                }
                catch (Exception e)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.StackTrace,
                        FixStrings.LOG_IN_FILE);
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.Message,
                        FixStrings.LOG_IN_FILE_AND_WINDOW);
                }

                return null;
            });
        }

        /// <summary>
        /// Returns a plain Task with no result. Its only effect is adding devices to the view's
        /// tree. For example, with lan 2 and devices on LANs 1, 2 and 2, the two LAN-2 devices are
        /// added. With lan 0 or a negative lan, nothing is added.
        /// </summary>
        public Task GetTrendDevicesSynchronously(int lan)
        {
            return Task.Run((() =>
            {
                try
                {
                    InitiatUPD();
                    var devices = tTransport.getDevicesSynchronously(true);
                    // When this helper returns true, the list is logged and walked. Otherwise only
                    // "Received null object." is logged.
                    if (Utilities.CheckObjectListNull(devices))
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                         + "Total Device received :" + devices.size(), FixStrings.LOG_IN_FILE);
                        for (var i = 0; i < devices.size(); i++)
                        {
                            // An element that is not a TrendDevice throws InvalidCastException.
                            // The catch block logs it, and the remaining devices are not added.
                            var device = (TrendDevice) devices.get(i);
                            if (Utilities.CheckTrendDeviceNull(device))
                            {
                                // Devices are matched by comparing the requested number with
                                // getLan.
                                if (lan > 0)
                                    if (lan == device.getLan())
                                    {
                                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                                         + "Lan No : " + lan + " / " + device.getName(), FixStrings.LOG_IN_FILE);
                                        // This runs on the thread-pool thread started by Task.Run.
                                        // The call passes false as the third argument.
                                        trendOnUI.AddTrendDevice(eToolView.observableCollectionBACnetTree,
                                            device, false);
                                    }
                            }
                        }
                    }
                    else
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                         + "Received null object.", FixStrings.LOG_IN_FILE);
                    }
                }
                catch (Exception e)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.StackTrace,
                        FixStrings.LOG_IN_FILE);
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.Message,
                        FixStrings.LOG_IN_FILE_AND_WINDOW);
                }
            }));
        }

        /// <summary>
        /// The T and S suffixes follow the log text: T is the target device and S is the source
        /// device. Both must be non-null, or the task logs a message and returns null.
        /// </summary>
        public Task<TrendObject> GetTrendObjectProperties(TrendDevice trendDeviceT, TrendDevice trendDeviceS,
            TObjectType tObjectType, int instanceNo)
        {
            return Task.Run((() =>
            {
                try
                {
                    if (trendDeviceS != null && trendDeviceT != null)
                    {
                        // This only logs the two specifications. A null specification does not
                        // stop the properties request.
                        CheckDeviceSpecification(trendDeviceT.getDeviceSpecifications()
                            , trendDeviceS.getDeviceSpecifications());
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                         + "Object Properties : Target Device Node No : "
                                         + trendDeviceT.getNode() + " Source Device Node No : " +
                                         trendDeviceS.getNode(), FixStrings.LOG_IN_FILE_AND_WINDOW);


                        // get Object properties
                        var tObjectIdentifier = new TObjectIdentifier(tObjectType, instanceNo);
                        // The transport takes the source device first and the target second, the
                        // reverse of this method's parameter order.
                        var tObjectProperties = tTransport.getObjectProperties(trendDeviceS, trendDeviceT,
                            tObjectIdentifier);
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                         trendDeviceS.getName() + ": Object "
                                         + instanceNo + " properties received :" +
                                         Utilities.JsonObjectToString(tObjectProperties),
                            FixStrings.LOG_IN_FILE);
                        return tObjectProperties;
                    }

                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     "The device is not connected with the controller.");
                }
                catch (Exception e)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.StackTrace,
                        FixStrings.LOG_IN_FILE);
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.Message,
                        FixStrings.LOG_IN_FILE_AND_WINDOW);
                }

                return null;
            }));
        }

        /// <summary>
        /// For each of the two specifications, writes either its short comm name or a "... is
        /// null." message to both the log file and the window. It never throws on null input and
        /// returns nothing.
        /// </summary>
        public void CheckDeviceSpecification(DeviceSpecifications tDeviceSpecifications,
            DeviceSpecifications sDeviceSpecifications)
        {
            if (tDeviceSpecifications != null)
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                 + "Target Device Specification :" + tDeviceSpecifications.getwCommShortName(),
                    FixStrings.LOG_IN_FILE_AND_WINDOW);
            else
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                 "Target Device Specification is null.", FixStrings.LOG_IN_FILE_AND_WINDOW);
            if (sDeviceSpecifications != null)
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                 + "Source Device Specification :" + sDeviceSpecifications.getwCommShortName(),
                    FixStrings.LOG_IN_FILE_AND_WINDOW);
            else
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                 "Source Device Specification is null.", FixStrings.LOG_IN_FILE_AND_WINDOW);
        }

        // objects of a device
        public Task<List> GetObjectFromDevice(TrendDevice trendDeviceT, TrendDevice trendDeviceS)
        {
            // Returns the object list for the target device, requested through the source device.
            // The same null checks and specification logging come first as in
            // GetTrendObjectProperties.
            return Task.Run((() =>
            {
                try
                {
                    if (trendDeviceT != null && trendDeviceS != null)
                    {
                        CheckDeviceSpecification(trendDeviceT.getDeviceSpecifications()
                            , trendDeviceS.getDeviceSpecifications());
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                         + "Object Scanning Started : Target Device Node No : "
                                         + trendDeviceT.getNode() + " Source Device Node No : " +
                                         trendDeviceS.getNode(), FixStrings.LOG_IN_FILE_AND_WINDOW);


                        // get Object List
                        var objectsList = tTransport.getObjectsList(trendDeviceS, trendDeviceT);
                        EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                         + "Device objects received :" + Utilities.JsonObjectToString(objectsList),
                            FixStrings.LOG_IN_FILE);
                        return objectsList;
                    }

                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName()
                                     + "The device is not connected with the controller.");
                }
                catch (Exception e)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.StackTrace,
                        FixStrings.LOG_IN_FILE);
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() +
                                     e.Message,
                        FixStrings.LOG_IN_FILE_AND_WINDOW);
                }

                // Reached when either device is null or the transport throws. In both cases the
                // caller gets null, never an empty list.
                return null;
            }));
        }
    }
}
