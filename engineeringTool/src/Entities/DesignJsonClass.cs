using engineeringTool.BusinessL;
using engineeringTool.Models;
using System;
using System.Collections.Generic;
using static engineeringTool.Entities.TestAndScanMapping;

namespace engineeringTool.Entities
{
    /// <summary>
    /// Builds the request bodies the program sends: the cloud platform requests (login, logout,
    /// device, container and template calls, each with a new request id) and the IP tool's device
    /// commands (one JSON line per command over TCP). The property names of the built objects are
    /// the JSON member names.
    /// </summary>
    public static class DesignJsonClass
    {
        /// <summary>
        /// The user type the platform's login is asked for.
        /// </summary>
        private const string SystemUserType = "ENGINEERING_TOOL";

        #region Platform requests

        /// <summary>
        /// A new GUID per call, so every request gets its own requestId.
        /// </summary>
        public static string CreateGuidForRequestHeader()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Login body; the password is already Base64 encoded by the caller.
        /// </summary>
        public static LoginEngineeringToolRootObject LoginClass(string email, string password)
        {
            LoginEngineeringToolRootObject loginObject = new LoginEngineeringToolRootObject();
            loginObject.requestHeader = new LoginRequestHeader { requestId = CreateGuidForRequestHeader() };
            loginObject.email = email;
            loginObject.password = password;
            loginObject.systemUserType = SystemUserType;
            return loginObject;
        }

        public static LogoutRootObject JsonLogoutClass(string userId)
        {
            LogoutRootObject logoutObject = new LogoutRootObject();
            logoutObject.requestHeader = new Models.RequestHeader { requestId = CreateGuidForRequestHeader() };
            logoutObject.userId = userId;
            return logoutObject;
        }

        /// <summary>
        /// Device create (id null or empty) and update body. companyId comes from the logged-in
        /// user.
        /// </summary>
        public static DeviceRequestModel DesignBMSDeviceClass(string id, string deviceClientId, string name, string deviceType, string comment, string description)
        {
            DeviceRequestModel deviceRequestModel = new DeviceRequestModel();
            deviceRequestModel.requestHeader = new Models.RequestHeader { requestId = CreateGuidForRequestHeader() };
            deviceRequestModel.id = id;
            deviceRequestModel.deviceClientId = deviceClientId;
            deviceRequestModel.name = name;
            deviceRequestModel.companyId = UserDetail.GetCompanyId();
            deviceRequestModel.deviceType = deviceType;
            deviceRequestModel.comment = comment;
            deviceRequestModel.description = description;
            return deviceRequestModel;
        }

        /// <summary>
        /// Create body, tied to the one site given.
        /// </summary>
        public static ContainerModel.ContainerSaveRootObject SaveContainerClassObject(string companyId, string siteId, string userId, string parentId, string name, string description, string comment, string containerClientId, string templateId, string templateClientId, string containerType)
        {
            ContainerModel.ContainerSaveRootObject rootObject = new ContainerModel.ContainerSaveRootObject();
            rootObject.requestHeader = new Models.RequestHeader { requestId = CreateGuidForRequestHeader() };
            rootObject.companyId = companyId;
            rootObject.userId = userId;
            rootObject.parentContainerId = parentId;
            rootObject.name = name;
            rootObject.description = description;
            rootObject.comment = comment;
            rootObject.containerClientId = containerClientId;
            rootObject.templateId = templateId;
            rootObject.templateClientId = templateClientId;
            rootObject.containerType = containerType;
            rootObject.sites = new List<Models.Sites> { new Models.Sites { id = siteId } };
            return rootObject;
        }

        /// <summary>
        /// Full update body; userId comes from the logged-in user.
        /// </summary>
        public static ContainerModel.UpdateContainerRootObject UpdateContainerClass(string containerId, string companyId, List<Models.Sites> sites, string parentId, string name, string description, string comment, string containerClientId, string templateId, string templateClientId, string containerType)
        {
            ContainerModel.UpdateContainerRootObject rootObject = new ContainerModel.UpdateContainerRootObject();
            rootObject.requestHeader = new Models.RequestHeader { requestId = CreateGuidForRequestHeader() };
            rootObject.id = containerId;
            rootObject.companyId = companyId;
            rootObject.userId = UserDetail.GetUserId();
            rootObject.parentContainerId = parentId;
            rootObject.name = name;
            rootObject.description = description;
            rootObject.comment = comment;
            rootObject.containerClientId = containerClientId;
            rootObject.templateId = templateId;
            rootObject.templateClientId = templateClientId;
            rootObject.containerType = containerType;
            rootObject.sites = sites;
            return rootObject;
        }

        /// <summary>
        /// Rename body: id, parent, name and description only.
        /// </summary>
        public static ContainerModel.ContainerUpdateRootObject UpdateContainerClassObject(string containerId, string parentId, string name, string description)
        {
            ContainerModel.ContainerUpdateRootObject rootObject = new ContainerModel.ContainerUpdateRootObject();
            rootObject.requestHeader = new Models.RequestHeader { requestId = CreateGuidForRequestHeader() };
            rootObject.id = containerId;
            rootObject.parentContainerId = parentId;
            rootObject.name = name;
            rootObject.description = description;
            return rootObject;
        }

        public static ContainerModel.ContainerDeleteRootObject DeleteContainerClassObject(string containerId)
        {
            ContainerModel.ContainerDeleteRootObject deleteObject = new ContainerModel.ContainerDeleteRootObject();
            deleteObject.requestHeader = new Models.RequestHeader { requestId = CreateGuidForRequestHeader() };
            deleteObject.id = containerId;
            return deleteObject;
        }

        /// <summary>
        /// Template objects request: the template container ids, by reference.
        /// </summary>
        public static ContainerModel.TemplateContainerObjectsResponseObject TemplateObjectClassObject(List<ContainerModel.TemplateId> templateIds)
        {
            ContainerModel.TemplateContainerObjectsResponseObject rootObject = new ContainerModel.TemplateContainerObjectsResponseObject();
            rootObject.requestHeader = new Models.RequestHeader { requestId = CreateGuidForRequestHeader() };
            rootObject.templates = templateIds;
            return rootObject;
        }

        #endregion

        #region IP tool device commands

        /// <summary>
        /// {command, data{username, password}}: auth-login and master-login, sent before there is
        /// a token.
        /// </summary>
        public static LoginRoot PrepareCommands(string userName, string password, string command)
        {
            LoginRoot loginRoot = new LoginRoot();
            loginRoot.command = command;
            loginRoot.data = new LoginData { username = userName, password = password };
            return loginRoot;
        }

        /// <summary>
        /// {command, data{username, password}, token}: change-password.
        /// </summary>
        public static LoginRootObject PrepareCommands(string userName, string password, string command, string token)
        {
            LoginRootObject loginRootObject = new LoginRootObject();
            loginRootObject.command = command;
            loginRootObject.data = new LoginData { username = userName, password = password };
            loginRootObject.token = token;
            return loginRootObject;
        }

        /// <summary>
        /// {command, token}: get-information, scan-time-status, stop-scan-time.
        /// </summary>
        public static GetInformationRequestRootObject PrepareCommands(string command, string token)
        {
            return new GetInformationRequestRootObject { command = command, token = token };
        }

        /// <summary>
        /// {command, token}: reset-device.
        /// </summary>
        public static ResetDevice PrepareResetTime(string command, string token)
        {
            return new ResetDevice { command = command, token = token };
        }

        /// <summary>
        /// {command, token}: service-start and service-stop.
        /// </summary>
        public static GetInformationRequestRootObject StartStopPrepareCommands(string command, string token)
        {
            return PrepareCommands(command, token);
        }

        /// <summary>
        /// {command, data{loginURL, edgeURL, isConfig}, token}: set-urls.
        /// </summary>
        public static UrlsRootObject PrepareUrlCommands(string command, string loginUrl, string edgeUrl, bool isConfig, string token)
        {
            UrlsRootObject urlsRootObject = new UrlsRootObject();
            urlsRootObject.command = command;
            urlsRootObject.data = new UrlsData { loginURL = loginUrl, edgeURL = edgeUrl, isConfig = isConfig };
            urlsRootObject.token = token;
            return urlsRootObject;
        }

        /// <summary>
        /// {command, data{deviceName, siteId, username, password, bacnetDeviceId, applicationType},
        /// token}: set-credentials. The password is already Base64 encoded by the caller.
        /// </summary>
        public static SetCredentialRootObject PrepareSetCredentialCommands(string siteId, string userName, string password, string bacnetDeviceId, string applicationType, string deviceName, string command, string token)
        {
            SetCredentialRootObject setCredentialRootObject = new SetCredentialRootObject();
            setCredentialRootObject.command = command;
            setCredentialRootObject.data = new SetCredentialData
            {
                deviceName = deviceName,
                siteId = siteId,
                username = userName,
                password = password,
                bacnetDeviceId = bacnetDeviceId,
                applicationType = applicationType
            };
            setCredentialRootObject.token = token;
            return setCredentialRootObject;
        }

        /// <summary>
        /// {command, melvobexDevice, token}: find-scan-time with the mapped device and its objects.
        /// </summary>
        public static ScanTimeRequestRootObject PrepareScanTimeCommands(string command, ScanTimeRootMapping melvobexDevice, string token)
        {
            ScanTimeRequestRootObject scanTimeRequestRootObject = new ScanTimeRequestRootObject();
            scanTimeRequestRootObject.command = command;
            scanTimeRequestRootObject.melvobexDevice = melvobexDevice;
            scanTimeRequestRootObject.token = token;
            return scanTimeRequestRootObject;
        }

        #endregion
    }
}
