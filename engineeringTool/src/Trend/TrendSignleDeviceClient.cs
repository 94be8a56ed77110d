/*
 * Runs two pieces of device work on the thread pool: fetching one MS/TP outstation through a
 * `TTransport`, and adding a device to the tree through `TrendOnUI`. Neither method rethrows.
 * Errors are logged and the task still completes, so callers see failure only as a null device or
 * as nothing added.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace engineeringTool.Trend
{
   public  class TrendSignleDeviceClient
    {
        /// <summary>
        /// The task's result is whatever `getOutstationName` returns. It is null when the device is
        /// null, the transport is null or terminated, or an exception is thrown. In the terminated
        /// case both the "udp client" line and the "not connected" line are logged, because control
        /// falls through to the shared message below.
        /// </summary>
        public  Task<TrendDevice> GetSingleMSTPDevice(TTransport tTransport, TrendDevice trendDeviceS, int lanNo, int mstpOutstationNo)
        {
            return Task.Run(() =>
            {
                try
                {
                    if (trendDeviceS != null)
                    {
                        if (tTransport != null && !tTransport.isUDPClientTerminated())
                        {
                            EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + trendDeviceS.getName() + " get mstp initiated.", FixStrings.LOG_IN_FILE);
                            return tTransport.getOutstationName(trendDeviceS, lanNo, mstpOutstationNo);
                        }
                        else
                        {
                            EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + trendDeviceS.getName() + " udp client null or terminated.", FixStrings.LOG_IN_FILE);
                        }
                    }
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + "The device is not connected with the controller.", FixStrings.LOG_IN_FILE);
                }
                catch (Exception ex)
                {
                    // The stack trace goes to the log file only; the message goes to both the file
                    // and the window.
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
                }
                return null;
            });
        }
        /// <summary>
        /// Calls `AddTrendDevice` with `false` on a pool thread. Exceptions are logged, and the
        /// returned task still completes normally.
        /// </summary>
        public  Task AddSingleOutstationDevice(TrendOnUI trendOnUI, ObservableCollection<TreeViewData> observableCollection, TrendDevice mSTPTrendDevice)
        {
            return Task.Run(() =>
            {
                try
                {
                    trendOnUI.AddTrendDevice(observableCollection, mSTPTrendDevice, false);
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                    EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
                }
            });
        }

    }
}
