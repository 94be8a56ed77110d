/*
 * Sends device records and device passwords to the server and turns the server's replies into
 * ResponseModel values for the caller, with GetInstance handing out one lazily created shared
 * instance. The public Task methods build a request model with a fresh GUID request id and pass it
 * to a private method. That method checks internet connectivity, serializes the model and calls
 * the API with the current user token, and the reply is mapped to SUCCESS, FAILED or ERROR.
 * UpdateAllSiteDevicePasswordOnServer reads the current site's mapped devices from local storage,
 * pushes each stored password and clears it locally once the server accepts it. The last two
 * methods read or update device identity columns in the local device table.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Threading.Tasks;

namespace engineeringTool.BusinessL
{
    public class DeviceServiceCall
    {
        /// <summary>
        /// Created on the first GetInstance call and reused afterwards.
        /// </summary>
        private static DeviceServiceCall instance;
        /// <summary>
        /// Used only to read the site's device mappings when pushing passwords.
        /// </summary>
        private MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();

        public static DeviceServiceCall GetInstance()
        {
            if (DeviceServiceCall.instance == null)
            {
                instance = new DeviceServiceCall();
            }
            return DeviceServiceCall.instance;
        }

        /// <summary>
        /// The network call runs on a thread-pool task; the returned model is never null, and its
        /// status is SUCCESS only when the server header says so.
        /// </summary>
        public Task<ResponseModel> DeviceSaveorUpdateOnServer(string deviceClientId, string name, string deviceType, string description, string comment, APIMethod aPIMethod)
        {
            return Task.Run(() =>
            {
                ResponseModel responseModel = new ResponseModel();
                DeviceRequestModel deviceRequestModel = DesignDeviceCreateModel(deviceClientId, name, deviceType, comment, description);
                // This call sits outside the try, but DeviceSaveOrUpdateOnServer catches its own
                // exceptions and returns null instead.
                DeviceResponseModel response = DeviceSaveOrUpdateOnServer(deviceRequestModel, aPIMethod);
                try
                {
                    if (response != null && response.responseHeader != null && response.responseHeader.status == NormalStatus.SUCCESS.ToString())
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + response.responseHeader.message);
                        responseModel.status = NormalStatus.SUCCESS.ToString();
                        responseModel.message = response.responseHeader.message;
                        responseModel.dynamicObject = response;
                        return responseModel;
                    }
                    else if (response != null && response.responseHeader != null && response.responseHeader.error != null)
                    {
                        EtLogs.WriteLine(FixStrings.TraceInformationString + response.responseHeader.error.message);
                        responseModel.status = NormalStatus.FAILED.ToString();
                        responseModel.message = response.responseHeader.error.message;
                        responseModel.dynamicObject = response;
                        return responseModel;
                    }
                    else
                    {
                        // Reached when there was no response at all (offline or a failed call) or
                        // a header with neither success nor an error; the response, possibly null,
                        // is still attached.
                        responseModel.status = NormalStatus.FAILED.ToString();
                        responseModel.message = UserMessages.UnknowResponseFromServer;
                        responseModel.dynamicObject = response;
                        return responseModel;
                    }
                }
                catch (Exception ex)
                {
                    responseModel.status = NormalStatus.ERROR.ToString();
                    responseModel.message = ex.Message;
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                    return responseModel;
                }
            });
        }

        private DeviceResponseModel DeviceSaveOrUpdateOnServer(DeviceRequestModel deviceRequestModel, APIMethod aPIMethod)
        {
            try
            {
                // Stays null when the machine is offline, so the caller reports an unknown
                // response.
                DeviceResponseModel response = null;
                string responseFromServer = string.Empty;
                if (Utilities.CheckInternetConnectivity())
                {
                    // POST creates the device and PUT updates it; for any other APIMethod value no
                    // request is sent and the empty string is deserialized.
                    switch (aPIMethod){
                        case APIMethod.POST:
                            responseFromServer = APICallingMethod.PostAPI(Utilities.JsonObjectToString(deviceRequestModel), APIurl.DeviceSaveAPI(), UserDetail.GetUserToken());
                            break;
                        case APIMethod.PUT:
                            responseFromServer = APICallingMethod.PutAPI(Utilities.JsonObjectToString(deviceRequestModel), APIurl.DeviceUpdateAPI(), UserDetail.GetUserToken());
                            break;
                    }
                    response = JsonConvert.DeserializeObject<DeviceResponseModel>(responseFromServer);
                }
                else
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SET_CHECK_INTERNET);
                }
                return response;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                return null;
            }
        }

        public Task UpdateAllSiteDevicePasswordOnServer()
        {
            return Task.Run(async () =>
            {
                try
                {
                    // Status 1 selects mappings for the current site; only rows with a non-empty
                    // PASSWORD are sent below.
                    var dtDeviceResult = melvobexDeviceMappingLayer.GetMelvobexDeviceMappingBySiteIdAndStatus(UserDetail.GetSiteId(), 1);
                    if (dtDeviceResult != null && dtDeviceResult.Rows.Count > 0)
                    {
                        foreach(DataRow rows in dtDeviceResult.Rows)
                        {
                            // Rows whose password was already cleared after an earlier successful
                            // push are skipped, so rerunning this sends only what is still
                            // pending.
                            if (rows[MelvobexTable.PASSWORD.ToString()].ToString().Length > 0)
                            {
                                // Awaited one row at a time, so requests go out in sequence; the
                                // stored plain password is Base64-encoded before sending.
                                ResponseModel responseModel = await UpdateDevicePassword(UserDetail.GetSiteId(),
                               rows[MelvobexTable.SENTINELLCLIENTID.ToString()].ToString(),
                               Utilities.ConvertPlainTextToBase64(rows[MelvobexTable.PASSWORD.ToString()].ToString()));
                                if (responseModel != null && responseModel.status == NormalStatus.SUCCESS.ToString())
                                {
                                    // Clearing the local password only after SUCCESS keeps failed
                                    // rows for a later attempt.
                                    MelvobexDeviceLayer.UpdateDevicePassword(rows[MelvobexTable.SENTINELLCLIENTID.ToString()].ToString(),
                                        string.Empty, UserDetail.GetSiteId());
                                }
                                // UpdateDevicePassword always returns a model, so its message is
                                // logged for every row tried, whether or not it succeeded.
                                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + responseModel.message);
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    // An exception stops the loop, leaving the passwords of later rows in place
                    // for the next run.
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            });
        }
        /// <summary>
        /// password is sent exactly as passed; the site-wide push above hands in Base64 text.
        /// </summary>
        public Task<ResponseModel> UpdateDevicePassword(string siteId, string deviceClientId, string password)
        {
            return Task.Run(() =>
            {
                ResponseModel responseModel = new ResponseModel();
                try
                {
                    DeviceUpdatePasswordModel deviceUpdatePasswordModel = DesignDeviceUpdatePasswordModel(siteId, deviceClientId, password);
                    DeviceResponseModel response = UpdateDevicePasswordOnServer(deviceUpdatePasswordModel);
                    if (response != null && response.responseHeader != null)
                    {
                        if (response.responseHeader.status == NormalStatus.SUCCESS.ToString())
                        {
                            EtLogs.WriteLinePrintLog(FixStrings.TraceInformationString + response.responseHeader.message, PrintLogs.YES.ToString());
                            responseModel.status = NormalStatus.SUCCESS.ToString();
                            responseModel.message = response.responseHeader.message;
                            return responseModel;
                        }
                        else
                        {
                            EtLogs.WriteLinePrintLog(FixStrings.TraceInformationString + response.responseHeader.message, PrintLogs.YES.ToString());
                            responseModel.status = NormalStatus.FAILED.ToString();
                            // The server's error text is used when present, otherwise the generic
                            // no-response message.
                            responseModel.message = response.responseHeader.error != null ? response.responseHeader.error.message : FixStrings.NoResponseFromServerString;
                            return responseModel;
                        }
                    }
                    else
                    {
                        // A null response or header, from being offline or a failed call, is
                        // reported as FAILED rather than ERROR.
                        EtLogs.WriteLinePrintLog(FixStrings.TraceInformationString + FixStrings.NoResponseFromServerString, PrintLogs.YES.ToString());
                        responseModel.status = NormalStatus.FAILED.ToString();
                        responseModel.message = FixStrings.NoResponseFromServerString;
                        return responseModel;
                    }
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message, PrintLogs.YES.ToString());
                    // ERROR is kept for exceptions thrown here, so callers can tell them apart
                    // from refusals by the server.
                    responseModel.status = NormalStatus.ERROR.ToString();
                    responseModel.message = ex.Message;
                    return responseModel;
                }
            });
        }
        private DeviceResponseModel UpdateDevicePasswordOnServer(DeviceUpdatePasswordModel deviceUpdatePasswordModel)
        {
            try
            {
                if (Utilities.CheckInternetConnectivity())
                {
                    string responseFromServer = APICallingMethod.PutAPI(Utilities.JsonObjectToString(deviceUpdatePasswordModel), APIurl.DevicePasswordUpdateAPI(), UserDetail.GetUserToken());
                    return JsonConvert.DeserializeObject<DeviceResponseModel>(responseFromServer);
                }
                else
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SET_CHECK_INTERNET);
                    // Null tells UpdateDevicePassword that no reply was obtained.
                    return null;
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                return null;
            }
        }

        private DeviceUpdatePasswordModel DesignDeviceUpdatePasswordModel(string siteId, string deviceClientId, string password)
        {
            DeviceUpdatePasswordModel deviceUpdatePasswordModel = new DeviceUpdatePasswordModel();
            // A new GUID per request gives every call its own requestId.
            deviceUpdatePasswordModel.requestHeader = new RequestHeader { requestId = Guid.NewGuid().ToString() };
            deviceUpdatePasswordModel.deviceClientId = deviceClientId;
            deviceUpdatePasswordModel.password = password;
            deviceUpdatePasswordModel.siteId = siteId;
            return deviceUpdatePasswordModel;
        }

        private DeviceRequestModel DesignDeviceCreateModel(string deviceClientId, string name, string deviceType, string comment, string description)
        {
            DeviceRequestModel deviceRequestModel = new DeviceRequestModel();
            deviceRequestModel.requestHeader = new RequestHeader { requestId = Guid.NewGuid().ToString() };
            deviceRequestModel.deviceClientId = deviceClientId;
            deviceRequestModel.name = name;
            // The company id is taken from the logged-in user's details, not from a parameter.
            deviceRequestModel.companyId = UserDetail.GetCompanyId();
            deviceRequestModel.deviceType = deviceType;
            deviceRequestModel.comment = comment;
            deviceRequestModel.description = description;
            return deviceRequestModel;
        }
        public int UpdateDeviceIdentityInTable(string deviceId, string deviceBAID,string deviceClientId)
        {
           // Returns whatever the device layer's update returns, unchanged.
           return MelvobexDeviceLayer.UpdateDeviceBaIdAndId(deviceId, deviceBAID, deviceClientId);
        }

        public bool CheckDeviceBAID(string deviceClientId)
        {
            var dt = MelvobexDeviceLayer.GetDeviceDetailByDeviceClientId(deviceClientId, UserDetail.GetSiteId());
            // True only when a row exists for this client id in the current site and its SID
            // column holds something other than spaces; Trim(' ') removes only space characters,
            // so a tab-only value counts as present.
            if (dt != null && dt.Rows.Count > 0 && dt.Rows[0][MelvobexTable.SID.ToString()].ToString().Trim(' ').Length > 0)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + FixStrings.DEVICE_HAVE_BSMID, PrintLogs.YES.ToString());
                return true;
            }
            else
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + FixStrings.DEVICE_HAVE_NOT_BSMID, PrintLogs.YES.ToString());
                return false;
            }
        }
    }
}
