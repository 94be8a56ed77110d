/*
 * Saves the device-tree mapping either to the server by PUT or to local storage, reporting the
 * outcome as a MappingResponse status and message rather than throwing. Both save paths first run
 * a template check over the Melvobex and Mivono trees and refuse to save while that check yields a
 * container name. The server path builds its payload with BindModifiedMapping from the last
 * mapping time, while the local path builds it with DesignMappingInDevicesTree and no time. On
 * success each path empties the pending deletions in DeletedItemFromMapping.
 * SaveMappingAfterWindowClosing picks the path from a SaveMapping request and may rescan BACnet
 * objects first.
 */
using engineeringTool.BACnet;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using engineeringTool.Views;
using Newtonsoft.Json;
using System;
using System.IO.BACnet;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace engineeringTool.Mapping
{
    public class DeviceMapping
    {
        //Saving device data into server with mapping  
        public static Task<MappingResponse> SavingDeviceMapping(string title, string description, EngineeringToolView engineeringToolView)
        {
            // Runs the whole save on a thread-pool task; errors inside are caught and turned into
            // the returned response, so the awaited task carries the outcome as data.
            return Task.Run(async () =>
            {
                MappingResponse mappingResponse = new MappingResponse();
                try
                {
                    string templateContainerName = string.Empty;

                    // The name from the first tree's check is passed into the second, and saving
                    // goes on only if it is still empty after both trees.
                    templateContainerName = Utilities.IsTemplateValidationInFullTreeview(engineeringToolView.observableCollectionMelvobexDeviceTree, templateContainerName);
                    templateContainerName = Utilities.IsTemplateValidationInFullTreeview(engineeringToolView.observableCollectionMivonoDeviceTree, templateContainerName);

                    if (templateContainerName.Length == 0)
                    {
                        // This is the time recorded by SaveAPICall after the last successful
                        // mapping save. It is recorded again only on SUCCESS, so a failed save
                        // leaves it unchanged for the next try. With none yet (no sync of this
                        // site), every stamped item counts as changed and the whole mapping is sent.
                        string lastMappingDatetime = APIActionCalling.GetLastDateOfAPICall(APIType.MAPPING.ToString(),
                                UserDetail.GetUserId(), UserDetail.GetSiteId());
                        // An empty stored time becomes "0", so BindModifiedMapping always receives
                        // a non-empty value.
                        if (lastMappingDatetime.Length == 0)
                            lastMappingDatetime = "0";
                        // Title and description are stored on the view before the mapping object
                        // is built from that view.
                        MappingTitleAndDescription.SetTitleAndDescriptionOfMapping(title, description, engineeringToolView);

                        string mappingAPI = APIurl.ModifyMelvobexMapping(UserDetail.GetSiteId());

                        object mapping = await Services.MappingService.GetInstance().BindModifiedMapping(engineeringToolView, lastMappingDatetime);
                        string jsonObjectToString = Utilities.JsonSerializerSettings(mapping);
                        EtLogs.WriteLine(string.Format(FixStrings.SendMappingJsonString,jsonObjectToString));
                        // With no connection nothing is sent, and the deleted-item list and stored
                        // time stay as they are, so the next save tries again with the same
                        // inputs.
                        if(Utilities.CheckInternetConnectivity())
                            {
                            string response = APICallingMethod.PutAPI(jsonObjectToString, mappingAPI, UserDetail.GetUserToken());
                            // Parsing has its own try, so a non-JSON reply or one missing the
                            // header or message fields falls to the catch below, which shows the
                            // raw reply text when it is non-empty.
                            try
                            {
                                MappingRootObject melvobexMappingRootObject = JsonConvert.DeserializeObject<MappingRootObject>(response);
                                // Status is compared as text with the enum name SUCCESS.
                                if (melvobexMappingRootObject.responseHeader.status == NormalStatus.SUCCESS.ToString())
                                {
                                    // Only this branch records the call time and clears pending
                                    // deletions; on any failure both stay for the next attempt.
                                    APIActionCalling.SaveAPICall(APIType.MAPPING.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());
                                    DeletedItemFromMapping.ClearDeletedItem();
                                    mappingResponse.status = (int)NormalStatus.SUCCESS;
                                    // The server's message is shown when it is non-empty,
                                    // otherwise the stock saved text.
                                    mappingResponse.message = melvobexMappingRootObject.responseHeader.message.Length > 0 ? melvobexMappingRootObject.responseHeader.message : UserMessages.MappingSaveString;
                                    EtLogs.WriteLine(FixStrings.TraceInformationString + mappingResponse.message);
                                }
                                else
                                {
                                    mappingResponse.status = (int)NormalStatus.FAILED;
                                    // On failure the message comes from responseHeader.error,
                                    // again with a stock fallback when it is empty.
                                    mappingResponse.message = melvobexMappingRootObject.responseHeader.error.message.Length > 0 ? melvobexMappingRootObject.responseHeader.error.message : UserMessages.MappingNotSaveString;
                                    EtLogs.WriteLine(FixStrings.TraceInformationString + mappingResponse.message);
                                }
                            }
                            catch (Exception)
                            {
                                mappingResponse.message = response.Length > 0 ? response : UserMessages.MappingNotSaveString;
                                mappingResponse.status = (int)NormalStatus.FAILED;
                                EtLogs.WriteLine(FixStrings.TraceInformationString + mappingResponse.message);
                            }
                        }
                        else
                        {
                            mappingResponse.status = (int)NormalStatus.FAILED;
                            mappingResponse.message = UserMessages.PleaseCheckInternetString;
                            EtLogs.WriteLine(FixStrings.TraceInformationString + mappingResponse.message);
                        }
                    }
                    else
                    {
                        // A template container that blocks saving is reported with SERVERTIMEOUT
                        // status, not FAILED, together with a message naming that container.
                        mappingResponse.status = (int)NormalStatus.SERVERTIMEOUT;
                        mappingResponse.message = DynamicMessage.TemplateContainerShouldBeFreeze(templateContainerName);
                        EtLogs.WriteLine(FixStrings.TraceInformationString + mappingResponse.message);
                    }
                }
                catch (Exception)
                {
                    // Any other exception, including one from building or serializing the mapping,
                    // becomes the generic not-saved message; the exception text itself is not
                    // logged here.
                    mappingResponse.status = (int)NormalStatus.FAILED;
                    mappingResponse.message = UserMessages.MappingNotSaveString;
                    EtLogs.WriteLine(FixStrings.TraceInformationString + mappingResponse.message);
                }
                return mappingResponse;
            });
        }

        //Saving device data into local server without mapping  
        public static Task<MappingResponse> LocalSavingDeviceMapping(string title, string description, EngineeringToolView engineeringToolView)
        {
            // Same task wrapping and template check as SavingDeviceMapping, but nothing goes over
            // the network and no last-call time is read or recorded.
            return Task.Run(async () =>
            {
                MappingResponse mappingResponse = new MappingResponse();
                try
                {
                    string templateContainerName = string.Empty;

                    templateContainerName = Utilities.IsTemplateValidationInFullTreeview(engineeringToolView.observableCollectionMelvobexDeviceTree, templateContainerName);
                    templateContainerName = Utilities.IsTemplateValidationInFullTreeview(engineeringToolView.observableCollectionMivonoDeviceTree, templateContainerName);

                    if (templateContainerName.Length == 0)
                    {
                        // The mapping is built by DesignMappingInDevicesTree from the view alone,
                        // with no timestamp, unlike the server path.
                        object mapping = await Services.MappingService.GetInstance().DesignMappingInDevicesTree(engineeringToolView);
                        string jsonObjectToString = Utilities.JsonSerializerSettings(mapping);
                        EtLogs.WriteLine(string.Format(FixStrings.SendMappingJsonString, jsonObjectToString));

                        // Title and description go straight to the local insert instead of being
                        // set on the view first; a result above zero counts as saved, zero or less
                        // as failed.
                        int result = UserService.GetInstance().InsertBSMMappingWithOutSycn(UserDetail.GetSiteId(), jsonObjectToString,
                            title, description, UserDetail.GetUserId());

                        if (result > 0)
                        {
                            // Pending deletions are cleared after a local save as well as after a
                            // server save.
                            DeletedItemFromMapping.ClearDeletedItem();
                            mappingResponse.status = (int)NormalStatus.SUCCESS;
                            mappingResponse.message = UserMessages.MappingSaveString;
                            EtLogs.WriteLine(FixStrings.TraceInformationString + mappingResponse.message);
                        }
                        else
                        {
                            mappingResponse.status = (int)NormalStatus.FAILED;
                            mappingResponse.message = UserMessages.MappingNotSaveString;
                            EtLogs.WriteLine(FixStrings.TraceInformationString + mappingResponse.message);
                        }
                    }
                    else
                    {
                        mappingResponse.status = (int)NormalStatus.SERVERTIMEOUT;
                        mappingResponse.message = DynamicMessage.TemplateContainerShouldBeFreeze(templateContainerName);
                        EtLogs.WriteLine(FixStrings.TraceInformationString + mappingResponse.message);
                    }
                }
                catch (Exception)
                {
                    mappingResponse.status = (int)NormalStatus.FAILED;
                    mappingResponse.message = UserMessages.MappingNotSaveString;
                    EtLogs.WriteLine(FixStrings.TraceInformationString + mappingResponse.message);
                }
                return mappingResponse;
            });
        }

        //Save mapping after window closed
        public static Task<MappingResponse> SaveMappingAfterWindowClosing(SaveMapping saveMapping, BacnetClient bacnetClient, CancellationToken cancellationToken, EngineeringToolView engineeringToolView)
        {
            // saveFor is matched against the enum names SaveToServer and SaveToLocal; if it
            // matches neither, the freshly created response is returned with its default status
            // and message.
            return Task.Run(async () =>
            {
                MappingResponse mappingResponse = new MappingResponse();
                try
                {
                    if (saveMapping.saveFor == MappingConfirmation.SaveToServer.ToString())
                    {
                        // When isSynchronised is set, every object in the BACnet tree is
                        // collected, split into groups by the ThreadForMapping value and scanned
                        // before saving; otherwise the save uses the tree as it stands.
                        if (saveMapping.isSynchronised)
                        {
                            engineeringToolView.SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ScanningControllerObjectString, true, true);
                            var allObjects = CollectBACnetObject.CollectObject(engineeringToolView.observableCollectionBACnetTree).ToList();
                            var viewDatas = Utilities.ControllerItemGroupForThread(allObjects, (int)ScanningAbortableTaskTime.ThreadForMapping);
                            await BACnetScanning.ScanObjectsOrDevice(viewDatas, bacnetClient, cancellationToken, engineeringToolView, true);
                        }

                        // If the scan was aborted, the view's cancellation token is set up again
                        // and the save still goes ahead rather than stopping.
                        if (AbortableTask.SET_ABORT_CANCEL_ACTION == AbortableTask.IsCancelled)
                        {
                            engineeringToolView.InitializedCancellationToken();
                        }

                        // The busy indicator shows the scanning text during the scan and switches
                        // to the saving text just before the save call.
                        engineeringToolView.SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.MappingIsSavingString, false, true);
                        // Awaits the inner save, which runs on its own task and already turns its
                        // errors into its response.
                        mappingResponse = await DeviceMapping.SavingDeviceMapping(engineeringToolView.title, engineeringToolView.description, engineeringToolView);
                    }

                    if (saveMapping.saveFor == MappingConfirmation.SaveToLocal.ToString())
                    {
                        // Same scan, token reset and save steps as the server branch, ending in
                        // the local save.
                        if (saveMapping.isSynchronised)
                        {
                            engineeringToolView.SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.ScanningControllerObjectString, true, true);
                            var allObjects = CollectBACnetObject.CollectObject(engineeringToolView.observableCollectionBACnetTree).ToList();
                            var viewDatas = Utilities.ControllerItemGroupForThread(allObjects, (int)ScanningAbortableTaskTime.ThreadForMapping);
                            await BACnetScanning.ScanObjectsOrDevice(viewDatas, bacnetClient, cancellationToken, engineeringToolView, true);
                        }

                        if (AbortableTask.SET_ABORT_CANCEL_ACTION == AbortableTask.IsCancelled)
                        {
                            engineeringToolView.InitializedCancellationToken();
                        }

                        engineeringToolView.SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.MappingIsSavingString, false, true);
                        mappingResponse = await DeviceMapping.LocalSavingDeviceMapping(engineeringToolView.title, engineeringToolView.description, engineeringToolView);
                    }
                }
                catch (Exception ex)
                {
                    // Errors from scanning or from the busy-indicator calls land here; unlike the
                    // save methods, this catch logs the exception message itself.
                    mappingResponse.status = (int)NormalStatus.FAILED;
                    mappingResponse.message = UserMessages.MappingNotSaveString;
                    EtLogs.WriteLine(FixStrings.TraceInformationString + ex.Message);
                }
                return mappingResponse;
            });
        }
    }
}
