/*
 * Finds the devices that are still scanning and then closes their scans. ScanTimeLogoutValidation
 * takes devices with isScanningDevice equal to 1, either from the open IP tool window's list or,
 * when no such window is found, from the engineering tool view's list. It marks the response as in
 * progress and stores those devices in objData. WaitForFindAndScanMapping then reads that objData
 * and awaits TestAndScanTimeClose for each device in turn, so validation has to run first.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Views;
using System.Windows;

namespace engineeringTool.Mapping
{
    public class FindAndScanMapping
    {
        public static async System.Threading.Tasks.Task<FunctionStatusResponse> WaitForFindAndScanMapping(FunctionStatusResponse functionStatusResponse, EngineeringToolView engineeringToolView)
        {
            FunctionStatusResponse functionStatusResponseClose = new FunctionStatusResponse();
            // objData must hold an ObservableCollection<IpToolPhysicalDevice>, as
            // ScanTimeLogoutValidation sets it; any other type makes the cast yield null before
            // the loop.
            System.Collections.ObjectModel.ObservableCollection<IpToolPhysicalDevice> devices
                   = functionStatusResponse.objData as System.Collections.ObjectModel.ObservableCollection<IpToolPhysicalDevice>;
            // Closes run one at a time and only the last device's response is kept; an empty
            // collection returns the fresh default response.
            foreach (IpToolPhysicalDevice close in devices)
            {
                functionStatusResponseClose =
                 await DeviceTestAndFindScanTime.TestAndScanTimeClose(close);
            }
            return functionStatusResponseClose;

        }
        public static FunctionStatusResponse ScanTimeLogoutValidation(string title, EngineeringToolView engineeringToolView)
        {
            System.Collections.ObjectModel.ObservableCollection<IpToolPhysicalDevice> scanTimeDevices = new System.Collections.ObjectModel.ObservableCollection<IpToolPhysicalDevice>();
            FunctionStatusResponse functionStatusResponse = new FunctionStatusResponse();
            Window ipToolWindow = null;
            bool ipToolWindowReturn = Utilities.IsWindowOpen<Window>(FixStrings.IpToolString, ref ipToolWindow);
            int deviceInProgressMode = 0;
            // An open window that is not an IpToolView, or has a null list, does not fall back to
            // engineeringToolView; the result is then an empty device list with the default
            // status.
            if (ipToolWindow != null)
            {
                IpToolView IpToolScreen = ipToolWindow as IpToolView;
                if (IpToolScreen != null)
                {
                    if (IpToolScreen.scannedDevicesList != null)
                    {
                        foreach (IpToolPhysicalDevice iPToolPhysicalDevice in IpToolScreen.scannedDevicesList)
                        {
                            if (iPToolPhysicalDevice.isScanningDevice == 1)
                            {
                                scanTimeDevices.Add(iPToolPhysicalDevice);
                                deviceInProgressMode++;
                                // The message is rebuilt on every match, so it ends up carrying
                                // the total, e.g. three scanning devices give a message built with
                                // 3.
                                functionStatusResponse = FunctionStatusResponseMessage(title, deviceInProgressMode, functionStatusResponse);
                            }
                        }
                    }
                }
            }
            else
            {
                if (engineeringToolView.scannedIpToolDevices != null)
                {
                    foreach (IpToolPhysicalDevice iPToolPhysicalDevice in engineeringToolView.scannedIpToolDevices)
                    {
                        if (iPToolPhysicalDevice.isScanningDevice == 1)
                        {
                            scanTimeDevices.Add(iPToolPhysicalDevice);
                            deviceInProgressMode++;
                            functionStatusResponse = FunctionStatusResponseMessage(title, deviceInProgressMode, functionStatusResponse);
                        }
                    }
                }
            }
            // objData is set even when no device matched, leaving the status untouched in that
            // case.
            functionStatusResponse.objData = scanTimeDevices;
            return functionStatusResponse;
        }
        /// <summary>
        /// Mutates the passed response and returns that same instance.
        /// </summary>
        public static FunctionStatusResponse FunctionStatusResponseMessage(string title,
            int deviceInProgressMode, FunctionStatusResponse functionStatusResponse)
        {
            functionStatusResponse.status = ScanTimeStatus.INPROGRESS.ToString();
            functionStatusResponse.message = DynamicMessage.AreYouSureYouWantToDeviceIsInInprogress(title, deviceInProgressMode);
            return functionStatusResponse;
        }
    }
}
