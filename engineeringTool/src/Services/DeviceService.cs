/*
 * Keeps the company's device records in step across three places: the server API, the local table
 * tbl_bsmDevices, and the in-memory device store in DataDetail. A full download, or a delta since
 * the last recorded DEVICE API call, is turned into one script of DELETE statements and one of
 * INSERT statements. The deletes run first, so each incoming device replaces its older row instead
 * of adding a second one. Reading the table back clears and rebuilds the in-memory store,
 * resolving each device's site, and a full download follows when the table holds nothing for the
 * company. Saves and updates go to the server first, and the ids it returns are then written into
 * the local row.
 */
using engineeringTool.BusinessL;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Properties;
using engineeringTool.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Sites = engineeringTool.Models.Sites;

namespace engineeringTool.Services
{
    public class DeviceService
    {
        /// <summary>
        /// Holds the object that GetInstance hands out. It is created on the first call and reused
        /// after that.
        /// </summary>
        private static DeviceService instance;
        // fetch all devices of the company from the server
        public async Task<DeviceRootObject> GetDeviceFromServer()
        {
            // Runs on a thread-pool thread because the API call and the database writes block.
            return await Task.Run(() =>
            {
                // Declared outside the try so that whatever has been deserialized is still
                // returned if a later step throws.
                DeviceRootObject deviceRootObject = null;
                try
                {
                    string apiResponse = APICallingMethod.GetAPI(APIurl.GetDeviceByCompanyId(), UserDetail.GetUserToken());
                    deviceRootObject = JsonConvert.DeserializeObject<DeviceRootObject>(apiResponse);
                    // Only a response whose header status equals SUCCESS is stored. A null body, a
                    // missing header or any other status goes to the retry prompt below.
                    if (deviceRootObject != null && deviceRootObject.responseHeader != null && deviceRootObject.responseHeader.status == NormalStatus.SUCCESS.ToString())
                    {
                        // A successful response with no devices writes nothing, records no API
                        // call and shows no prompt.
                        if (deviceRootObject.devices != null && deviceRootObject.devices.Count > 0)
                        {
                            // Records this sync for the user and site, so that
                            // GetModifiedDevicesFromServer can later ask only for changes made
                            // after it.
                            APIActionCalling.SaveAPICall(APIType.DEVICE.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());

                            string bulkQueryInsert = string.Empty;
                            string bulkQueryDelete = string.Empty;
                            foreach (var device in deviceRootObject.devices)
                            {
                                DataDetail.AddUpdateDevice(device.deviceClientId, device);
                                // A device with no siteId is stored with an empty site id instead
                                // of the text produced by concatenating null.
                                bulkQueryInsert += SaveDeviceQuery(device, device.siteId != null ? device.siteId : string.Empty, UserDetail.GetCompanyId());
                                // Every incoming device also gets a delete statement. Because
                                // DeleteDeviceQuery matches either id column, this clears any
                                // earlier copy of the device before its insert runs.
                                bulkQueryDelete += DeleteDeviceQuery(device.deviceClientId);
                            }
                            // The delete script must run before the insert script. In the other
                            // order the new rows would be removed again.
                            int deleteResult = ExecuteBulkQuery(bulkQueryDelete);
                            int insertResult = ExecuteBulkQuery(bulkQueryInsert);
                        }
                    }
                    else
                    {
                        // The prompt must be shown on the UI thread, so it is marshalled through
                        // the dispatcher. Invoke blocks this worker thread until the user answers.
                        Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            MessageBoxResult messageBoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, Resources.RETRY_BSM_DEVICE_AFTER_FAILED, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                            if (messageBoxResult == MessageBoxResult.Yes)
                            {
                                // The retry is started but not awaited. This call still returns
                                // its own deviceRootObject, which may be null or may hold the
                                // failed response.
                                GetDeviceFromServer();
                            }
                        }));
                    }
                }
                catch (Exception exp)
                {
                    // Exceptions are logged and swallowed. The caller only sees the value of
                    // deviceRootObject at the moment of failure.
                    LoggingService.Error(exp,false);
                }
                return deviceRootObject;
            });
        }

        // fetch devices modified after
        public async Task<object> GetModifiedDevicesFromServer()
        {
            // The result is typed as object because it can be a ModifiedDeviceRoot from the delta
            // call, a DeviceRootObject from the fallback full download, or null.
            return await Task.Run<object>(async () =>
            {
                // When there is no connectivity, nothing is attempted and null is returned.
                if (Utilities.CheckInternetConnectivity())
                {
                    try
                    {
                        string lastApiCall = APIActionCalling.GetLastDateOfAPICall(APIType.DEVICE.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());
                        // An empty last-call date means no DEVICE sync has been recorded for this
                        // user and site. In that case the code skips to a full download.
                        if (lastApiCall.Length > 0)
                        {
                            // Asks for changes made to the user's site between the last recorded
                            // call and the current time in milliseconds.
                            string apiResponse = APICallingMethod.GetAPI(APIurl.GetDeviceBySiteIdAndFromDateAndToDate(UserDetail.GetSiteId(), lastApiCall, Utilities.GetCurrentDataTimeMilisecond()), UserDetail.GetUserToken());
                            ModifiedDeviceRoot modifiedDeviceRoot = JsonConvert.DeserializeObject<ModifiedDeviceRoot>(apiResponse);
                            if (modifiedDeviceRoot != null)
                            {
                                string bulkQueryInsertAndUpdate = string.Empty;
                                string bulkQueryDelete = string.Empty;
                                // The sync time is recorded only when at least one list has
                                // entries. An empty delta keeps the old starting point, so the
                                // next request covers the same window again.
                                if (modifiedDeviceRoot.deletedDevices?.Count > 0 || modifiedDeviceRoot.newDevices?.Count > 0 || modifiedDeviceRoot.modifiedDevices?.Count > 0)
                                {
                                    APIActionCalling.SaveAPICall(APIType.DEVICE.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());
                                }
                                if (modifiedDeviceRoot.newDevices != null && modifiedDeviceRoot.newDevices.Count > 0)
                                {
                                    foreach (var newDevicesItem in modifiedDeviceRoot.newDevices)
                                    {
                                        DataDetail.AddUpdateDevice(newDevicesItem.deviceClientId, newDevicesItem);
                                        // New and modified devices take their site id from the
                                        // response's site object. If that object is null while
                                        // these lists have entries, the exception is caught below
                                        // and null is returned.
                                        bulkQueryInsertAndUpdate += SaveDeviceQuery(newDevicesItem, modifiedDeviceRoot.site.id, UserDetail.GetCompanyId());
                                        // A delete for the same id is queued in front of each
                                        // insert, so a device that already exists locally is
                                        // replaced and not duplicated.
                                        bulkQueryDelete += DeleteDeviceQuery(newDevicesItem.deviceClientId);
                                    }
                                }
                                if (modifiedDeviceRoot.modifiedDevices != null && modifiedDeviceRoot.modifiedDevices.Count > 0)
                                {
                                    foreach (var modifiedDevice in modifiedDeviceRoot.modifiedDevices)
                                    {
                                        DataDetail.AddUpdateDevice(modifiedDevice.deviceClientId, modifiedDevice);
                                        bulkQueryInsertAndUpdate += SaveDeviceQuery(modifiedDevice, modifiedDeviceRoot.site.id, UserDetail.GetCompanyId());
                                        bulkQueryDelete += DeleteDeviceQuery(modifiedDevice.deviceClientId);
                                    }
                                }
                                if (modifiedDeviceRoot.deletedDevices != null && modifiedDeviceRoot.deletedDevices.Count > 0)
                                {
                                    foreach (var deletedDevice in modifiedDeviceRoot.deletedDevices)
                                    {
                                        // Deleted devices are identified by id, not by
                                        // deviceClientId. They are removed from memory here and
                                        // from the table through the shared delete script, which
                                        // also matches bsmServerId.
                                        DataDetail.DeleteDevice(deletedDevice.id);
                                        bulkQueryDelete += DeleteDeviceQuery(deletedDevice.id);
                                    }
                                }
                                // Deletes run before the combined insert-and-update script, in the
                                // same order GetDeviceFromServer uses.
                                int deleteResult = ExecuteBulkQuery(bulkQueryDelete);
                                int insertResult = ExecuteBulkQuery(bulkQueryInsertAndUpdate);

                            }
                            return modifiedDeviceRoot;
                        }
                        else
                        {
                            // This is a first sync for this user and site, so everything is
                            // downloaded. That call records the DEVICE API call, which lets later
                            // calls take the delta path.
                            return await GetDeviceFromServer();
                        }
                    }
                    catch (Exception exp)
                    {
                        LoggingService.Error(exp,false);
                    }
                }
                return null;
            });
        }
        /// <summary>
        /// Lazily creates the shared instance on the first call and returns the same object after
        /// that.
        /// </summary>
        public static DeviceService GetInstance()
        {
            if (instance == null)
            {
                 instance = new DeviceService();
            }
            return instance;
        }
        public async Task<List<BsmDevice>> GetBsmDevices()
        {
            // Builds the in-memory store from the local table instead of the server. GetDevices
            // calls the server only when this returns null or an empty list.
            return await Task.Run(async () =>
            {
                List<BsmDevice> bsmDevices = null;
                try
                {
                    // Clear Device before fetching fresh data.
                    DataDetail.ClearDeviceData();
                    List<Sites> sites = await SiteService.GetInstance().GetSites();
                    DataTable dtDevices = GetBsmDevices(UserDetail.GetCompanyId());
                    // With no rows for the company, the method returns null rather than an empty
                    // list.
                    if (dtDevices != null && dtDevices.Rows !=null && dtDevices.Rows.Count > 0)
                    {
                        bsmDevices = new List<BsmDevice>();

                        foreach (DataRow device in dtDevices.Rows)
                        {
                            // The siteId and bsmClientId columns are turned into strings so the
                            // site can be matched by id, with a fallback based on the device
                            // trees.
                            Sites site = GetDeviceSite(sites, device["siteId"].ToString(), device["bsmClientId"].ToString());
                            // The BAID column fills both baId and bsmId. isVisible is true only
                            // when the user's policy text equals CONFIG.
                            BsmDevice bsmDevice = new BsmDevice
                            {
                                baId = device["BAID"].ToString(),
                                bsmId = device["BAID"].ToString(),
                                id = device["bsmServerId"].ToString(),
                                deviceClientId = device["bsmClientId"].ToString(),
                                deviceType = device["bsmDeviceType"].ToString(),
                                description = device["description"].ToString(),
                                deviceIp = device["ipAddress"].ToString(),
                                devicePort = device["port"].ToString(),
                                macId = device["macAddress"].ToString(),
                                name = device["name"].ToString(),
                                site = site,
                                isVisible = UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString(),
                                companyId = device["companyId"].ToString()
                            };
                            bsmDevices.Add(bsmDevice);
                            DataDetail.AddUpdateDevice(device["bsmClientId"].ToString(), bsmDevice);
                        }
                    }

                    return bsmDevices;
                }
                catch (Exception exp)
                {
                    LoggingService.Error(exp,false);
                    // On an exception, the devices built before the failure are returned and stay
                    // in the store, so the result may be partial.
                    return bsmDevices;
                }
            });
        }

        /// <summary>
        /// Returns the site whose id equals siteId. If there is none, and the device id appears in
        /// either device tree of the main window, it returns the user's current site. Otherwise it
        /// returns null.
        /// </summary>
        private Sites GetDeviceSite(List<Sites> sites, string siteId, string deviceId)
        {
            Sites site = null;
            // With a null or empty site list there is nothing to match, so the result is null.
            if (sites != null && sites.Count > 0)
            {
                site = sites.Find(siteI => siteI.id == siteId);
                if (site == null)
                {
                    EngineeringToolView engineeringToolView = WindowControlService.GetMainWindow();
                    if (engineeringToolView != null)
                    {
                        if (engineeringToolView.observableCollectionMivonoDeviceTree != null)
                        {
                            // Only reached when the device's stored siteId matches no known site.
                            // A device shown in the tree is then assigned to the site the user is
                            // working in.
                            TreeViewData data = engineeringToolView.observableCollectionMivonoDeviceTree.Where(obj => obj.id == deviceId).FirstOrDefault();
                            if (data != null)
                            {
                                site = sites.Find(siteI => siteI.id == UserDetail.GetSiteId());
                            }
                            else
                            {
                                // The second device tree is searched only when the first one does
                                // not contain the device.
                                data = engineeringToolView.observableCollectionMelvobexDeviceTree.Where(obj => obj.id == deviceId).FirstOrDefault();
                                if (data != null)
                                {
                                    site = sites.Find(siteI => siteI.id == UserDetail.GetSiteId());
                                }
                            }
                        }
                    }
                }
            }
            return site;
        }

        // Call all Methods Related to Devices
        public Task GetDevices()
        {
            // The returned Task only signals completion. The full download's result is not passed
            // on, and the inner value is the local list, which is null or empty whenever the
            // download runs.
            return Task.Run(async() =>
            {
                List<BsmDevice> bsmDevices = await GetBsmDevices();
                // Reduces to bsmDevices being null or empty. In that case the table has nothing
                // for the company, so the devices are downloaded and stored.
                if (bsmDevices == null || bsmDevices != null && bsmDevices.Count == 0)
                {
                    await GetDeviceFromServer();
                }
                return bsmDevices;
            });
        }


        // Device Save & Update on Server
        public Task<ResponseModel> DeviceSaveorUpdateOnServer(DeviceRequestModel deviceRequestModel, APIMethod aPIMethod)
        {
            // Turns the raw server reply into a ResponseModel with one of three statuses: SUCCESS,
            // FAILED or ERROR.
            return Task.Run(()=>
            {
                ResponseModel responseModel = new ResponseModel();
                try
                {
                    DeviceResponseModel deviceResponseModel = DeviceSaveOrUpdate(deviceRequestModel, aPIMethod);
                    // Success needs a non-null response, a non-null header and a header status of
                    // SUCCESS. The typed reply is kept in dynamicObject for
                    // DeviceSaveOrUpdateResponse to read.
                    if (deviceResponseModel != null && deviceResponseModel.responseHeader != null && deviceResponseModel.responseHeader.status == NormalStatus.SUCCESS.ToString())
                    {
                        LoggingService.Information(deviceResponseModel.responseHeader.message,false);
                        LoggingService.Information(responseModel,false);
                        responseModel.status = NormalStatus.SUCCESS.ToString();
                        responseModel.message = Resources.DEVICE_HAS_BEEN_SAVED_SUCCESSFULLY;
                        responseModel.dynamicObject = deviceResponseModel;
                        return responseModel;
                    }
                    else if (deviceResponseModel != null && deviceResponseModel.responseHeader != null && deviceResponseModel.responseHeader.error != null)
                    {
                        LoggingService.Information(deviceResponseModel.responseHeader.error.message, false);
                        LoggingService.Information(responseModel,false);
                        responseModel.status = NormalStatus.FAILED.ToString();
                        responseModel.message = deviceResponseModel.responseHeader.error.message;
                        responseModel.dynamicObject = deviceResponseModel;
                        return responseModel;
                    }
                    else
                    {
                        // This branch is also reached when DeviceSaveOrUpdate returns null: when
                        // offline, when it fails internally, or when the method given is neither
                        // POST nor PUT.
                        responseModel.status = NormalStatus.FAILED.ToString();
                        responseModel.message = Resources.UNKNOWN_RESPONSE_FROM_SERVER;
                        responseModel.dynamicObject = deviceResponseModel;
                        LoggingService.Information(Resources.UNKNOWN_RESPONSE_FROM_SERVER,false);
                        LoggingService.Information(responseModel,false);
                        return responseModel;
                    }
                }
                catch (Exception exp)
                {
                    // Only an exception thrown in this method's own body gives ERROR.
                    // DeviceSaveOrUpdate catches its own exceptions and returns null, which ends
                    // up in the FAILED branch above.
                    responseModel.status = NormalStatus.ERROR.ToString();
                    responseModel.message = exp.Message;
                    LoggingService.Information(responseModel,false);
                    LoggingService.Information(exp,false);
                    return responseModel;
                }
            });
        }

        /// <summary>
        /// Sends the request with POST to the save endpoint or with PUT to the update endpoint, and
        /// deserializes the reply. It returns null when offline or when anything throws.
        /// </summary>
        private DeviceResponseModel DeviceSaveOrUpdate(DeviceRequestModel deviceRequestModel, APIMethod aPIMethod)
        {
            try
            {
                DeviceResponseModel deviceResponseModel = null;
                string apiResponse = string.Empty;
                if (Utilities.CheckInternetConnectivity())
                {
                    // Only POST and PUT send anything. For any other APIMethod, apiResponse stays
                    // empty and no request is made.
                    switch (aPIMethod)
                    {
                        case APIMethod.POST:
                            apiResponse = APICallingMethod.PostAPI(Utilities.JsonObjectToString(deviceRequestModel), APIurl.DeviceSaveAPI(), UserDetail.GetUserToken());
                            break;
                        case APIMethod.PUT:
                            apiResponse = APICallingMethod.PutAPI(Utilities.JsonObjectToString(deviceRequestModel), APIurl.DeviceUpdateAPI(), UserDetail.GetUserToken());
                            break;
                    }
                    deviceResponseModel = JsonConvert.DeserializeObject<DeviceResponseModel>(apiResponse);
                }
                else
                {
                    // When offline, no request is sent. The null return makes the caller report an
                    // unknown server response.
                    LoggingService.Information(FixStrings.SET_CHECK_INTERNET,false);
                }
                return deviceResponseModel;
            }
            catch (Exception exp)
            {
                LoggingService.Error(exp,false);
                return null;
            }
        }

        /// <summary>
        /// Puts a minimal device into the in-memory store from the given values. Nothing is written
        /// to the table or sent to the server.
        /// </summary>
        public void BindContainerProperties(string BAID, string bsmServerId, string bsmClientId, string deviceType, string description, string name)
        {
            BsmDevice bsmDevice = new BsmDevice
            {
                baId = BAID,
                id = bsmServerId,
                deviceClientId = bsmClientId,
                deviceType = deviceType,
                description = description,
                name = name,
                isVisible = UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString(),
                companyId = UserDetail.GetCompanyId()
            };
            // An existing entry for the client id is never overwritten, so calling this again with
            // different values has no effect.
            if(DataDetail.GetDevice(bsmClientId)==null)
            {
                DataDetail.AddUpdateDevice(bsmClientId, bsmDevice);
            }
        }

        /// <summary>
        /// Returns an empty string on success and the server's message on failure. On success it
        /// also writes the server-assigned ids into the local row keyed by melvobexClientId.
        /// </summary>
        protected string DeviceSaveOrUpdateResponse(ResponseModel responseModel, string melvobexClientId)
        {
            try
            {
                if (responseModel.status== NormalStatus.SUCCESS.ToString())
                {
                    // This relies on DeviceSaveorUpdateOnServer having stored the typed reply in
                    // dynamicObject for a SUCCESS status.
                    DeviceResponseModel responseModelDyno = responseModel.dynamicObject as DeviceResponseModel;
                    // Both ids must be non-null and non-empty. With a reply where id is "17" and
                    // bsmId is "A5", the row gets bsmServerId '17' and BAID 'A5'. If either id is
                    // missing, the row is left alone and success is still reported.
                    if ((responseModelDyno.id != null && responseModelDyno.bsmId != null) && (responseModelDyno.id.Length > 0 && responseModelDyno.bsmId.Length > 0))
                    {
                        // Update Device Server ID and BAID
                        int result = UpdateBsmDeviceBAIDAndServerId(responseModelDyno.id, responseModelDyno.bsmId, melvobexClientId);
                    }
                    return string.Empty;
                }
                else
                {
                    return responseModel.message;
                }
            }
            catch (Exception exp)
            {
                LoggingService.Error(exp,false);
                // An exception also returns an empty string, which the caller cannot tell apart
                // from success.
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets the server id and BAID on every row with the given client id. It returns the data
        /// layer's status, or -1 if building or running the query throws.
        /// </summary>
        public int UpdateBsmDeviceBAIDAndServerId(string bsmServerId, string baId, string bsmClientId)
        {
            int result = -1;
            try
            {
                string Query = " UPDATE tbl_bsmDevices";
                Query += " SET bsmServerId='" + EscapeSqlValue(bsmServerId) + "',";
                Query += " BAID ='" + EscapeSqlValue(baId) + "'";
                Query += " WHERE bsmClientId='" + EscapeSqlValue(bsmClientId) + "'";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(Query);
            }
            catch (Exception exp)
            {
                LoggingService.Error(exp,false);
            }
            return result;
        }

        public Task<int> SaveDevice(
            string deviceClientId,
            string name,
            string description,
            string deviceType,
            string siteId,
            string companyId)
        {
            // Exceptions are not caught here. They fault the returned task and reach the caller
            // that awaits it.
            return Task.Run(() =>
            {
                int result = -1;
                // Creates a row with no BAID, server id, IP, MAC or port. Those columns are filled
                // later, for example by UpdateBsmDeviceBAIDAndServerId once the server has
                // answered.
                string Query = "INSERT INTO tbl_bsmDevices ";
                Query += " (bsmClientId";
                Query += " ,name";
                Query += " ,description";
                Query += " ,bsmDeviceType";
                Query += " ,siteId";
                Query += " ,createdDatetime";
                Query += " ,companyId)";
                Query += " VALUES";
                Query += " ('" + EscapeSqlValue(deviceClientId) + "'";
                // Name and description go through Utilities.HandleSingleQuotes, while every other
                // value uses EscapeSqlValue.
                Query += " ,'" + Utilities.HandleSingleQuotes(name) + "'";
                Query += " ,'" + Utilities.HandleSingleQuotes(description) + "'";
                Query += " ,'" + EscapeSqlValue(deviceType) + "'";
                Query += " ,'" + EscapeSqlValue(siteId) + "'";
                // The creation time is stored as the current time in milliseconds, quoted as text.
                Query += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                Query += " ,'" + EscapeSqlValue(companyId) + "');";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(Query);
                return result;
            });
        }

        public Task<int> UpdateDevice(
            string deviceClientId,
            string name,
            string description)
        {
            return Task.Run(() =>
            {
                int result = -1;
                // Only the name and description change. The site, type and ids of the row are
                // kept.
                string Query = "UPDATE tbl_bsmDevices SET name='" + Utilities.HandleSingleQuotes(name) + "',description='" + Utilities.HandleSingleQuotes(description) + "'";
                Query += "WHERE bsmClientId='" + EscapeSqlValue(deviceClientId) + "';";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(Query);
                return result;
            });
        }

        public Task<int> UpdateDeviceSiteId(string deviceClientId, string siteId)
        {
            return Task.Run(() =>
            {
                int result = -1;
                // Moves the device to another site, matching on the client id only.
                string Query = "UPDATE tbl_bsmDevices SET siteId='" + EscapeSqlValue(siteId) + "'";
                Query += " WHERE bsmClientId='" + EscapeSqlValue(deviceClientId) + "';";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(Query);
                return result;
            });
        }

        /// <summary>
        /// Returns a single INSERT statement ending in a semicolon, so calls can be concatenated
        /// into one script for ExecuteBulkQuery. Callers pair it with DeleteDeviceQuery to avoid
        /// duplicate rows.
        /// </summary>
        public string SaveDeviceQuery(BsmDevice bsmDevice, string siteId, string companyId)
        {
            string Query = "INSERT INTO tbl_bsmDevices ";
            Query += " (bsmClientId";
            Query += " ,BAID";
            Query += " ,bsmServerId";
            Query += " ,name";
            Query += " ,description";
            Query += " ,bsmDeviceType";
            Query += " ,ipAddress";
            Query += " ,macAddress";
            Query += " ,port";
            Query += " ,siteId";
            Query += " ,createdDatetime";
            Query += " ,companyId)";
            Query += " VALUES";
            Query += " ('" + EscapeSqlValue(bsmDevice.deviceClientId) + "'";
            Query += " ,'" + EscapeSqlValue(bsmDevice.bsmId) + "'";
            Query += " ,'" + EscapeSqlValue(bsmDevice.id) + "'";
            Query += " ,'" + Utilities.HandleSingleQuotes(bsmDevice.name) + "'";
            Query += " ,'" + Utilities.HandleSingleQuotes(bsmDevice.description) + "'";
            Query += " ,'" + EscapeSqlValue(bsmDevice.deviceType) + "'";
            Query += " ,'" + EscapeSqlValue(bsmDevice.deviceIp) + "'";
            Query += " ,'" + EscapeSqlValue(bsmDevice.macId) + "'";
            Query += " ,'" + EscapeSqlValue(bsmDevice.devicePort) + "'";
            Query += " ,'" + EscapeSqlValue(siteId) + "'";
            Query += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
            Query += " ,'" + EscapeSqlValue(companyId) + "');";
            return Query;
        }

        /// <summary>
        /// Returns every column of the company's device rows, or null if the query throws.
        /// GetBsmDevices reads the columns by name.
        /// </summary>
        public DataTable GetBsmDevices(string companyId)
        {
            DataTable dt = null;
            try
            {
                string Query = "SELECT * FROM tbl_bsmDevices WHERE companyId='" + EscapeSqlValue(companyId) + "'";
                dt = DataLayer.SQLiteCallbQuary(Query);
            }
            catch (Exception exp)
            {
                LoggingService.Error(exp,false);
            }
            return dt;
        }

        public string DeleteDeviceQuery(string bsmClientIdOrServerId)
        {
            // One id is compared with both columns, so a client id or a server id removes the row.
            // For example, "42" deletes rows where bsmClientId is '42' or bsmServerId is '42'.
            string Query = "DELETE FROM tbl_bsmDevices WHERE bsmClientId='" + EscapeSqlValue(bsmClientIdOrServerId) + "' OR  bsmServerId='" + EscapeSqlValue(bsmClientIdOrServerId) + "';";
            return Query;
        }

        /// <summary>
        /// Runs a script of one or more statements in a single call. An empty script returns -1
        /// without touching the database, and an exception is logged and also gives -1.
        /// </summary>
        public int ExecuteBulkQuery(string bulkQuery)
        {
            int result = -1;
            try
            {
                if (bulkQuery.Length > 0)
                {
                    result = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery);
                }
            }
            catch (Exception exp)
            {
                LoggingService.Error(exp,false);
            }
            return result;
        }

        /// <summary>
        /// Doubles every single quote so a value cannot end the SQL string literal early: O'Brien
        /// becomes O''Brien. A null value stays null, and string concatenation then embeds it as an
        /// empty literal ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
