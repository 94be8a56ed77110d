using Backend;
using Devices;
using engineeringTool.BusinessL;
using engineeringTool.Database;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Setting a device's credentials (DeviceLoginView): set-credentials on the edge device stand-in, then the
    /// platform's device password update (DeviceServiceCall) on the platform stand-in for the site and device.
    /// </summary>
    [Collection("Backend and local database")]
    public class IpToolDevicePasswordTests : IDisposable
    {
        const string Engineer = "engineer@example.com";
        const string EngineerPassword = "Engineer#1";
        const string HeadOffice = "5f1c00000000000000000001";
        const string DeviceIp = "127.0.0.4";
        const string NewPassword = "Device#2024";

        /// <summary>
        /// Field initializers run before the constructor body, so the device is listening before
        /// the backend starts. Send connects to device.Port rather than to a fixed port number.
        /// </summary>
        readonly EdgeDevice device = EdgeDevice.Start(DeviceIp, 0);

        public IpToolDevicePasswordTests()
        {
            string baseUrl = BackendServer.Start(0, null);
            // The database is created before any configuration is written. DeleteConfiguration
            // then leaves the new base URL as the only AUTH entry.
            DatabaseLayer.CreateDatabase();
            UserDetail.InitUserDetail();
            ConfigurationService.GetInstance().DeleteConfiguration();
            Assert.True(ConfigurationService.GetInstance().UpdateConfigurationURL(baseUrl, ConfigUrl.AUTH.ToString()) > 0);
        }

        public void Dispose()
        {
            device.Dispose();
            BackendServer.Stop();
        }

        async Task<CommanResponseRootObject> Send(object command)
        {
            // The command goes out as JSON over one socket connection. The reply's message holds
            // the device's JSON answer, which is parsed into the common response shape.
            SocketCommandRequestResponse reply = await Utilities.SocketConnectAndDispose(DeviceIp, device.Port, Utilities.JsonObjectToString(command));
            return JsonConvert.DeserializeObject<CommanResponseRootObject>(reply.message);
        }

        [Fact]
        public async Task Set_credentials_on_the_device_and_update_the_device_password_on_the_platform()
        {
            LoginResponseObject login = await UserService.GetInstance().UserLogin(Engineer, EngineerPassword);
            // Storing the login result in the user detail lets the later platform calls run as the
            // signed-in engineer.
            UserService.GetInstance().UpdateUserDetail(login);
            // As LoginView: the service URLs from the platform.
            UserDetail.SetConfigurationUrl(await ConfigUrls.FetchFromServer());
            UserDetail.SetSiteId(HeadOffice);
            // The same client id names the platform record, the device credentials and the
            // password update. This lets the later password update find the device created here.
            string clientId = Utilities.GetClientId(string.Empty, 0);
            ResponseModel created = await DeviceService.GetInstance().DeviceSaveorUpdateOnServer(
                DesignJsonClass.DesignBMSDeviceClass(null, clientId, "AHU device", "1", string.Empty, string.Empty), APIMethod.POST);
            Assert.Equal(NormalStatus.SUCCESS.ToString(), created.status);

            // Passwords travel base64-encoded. A device that has never been configured is expected
            // to report isConfigured false.
            CommanResponseRootObject deviceLogin = await Send(DesignJsonClass.PrepareCommands(EdgeDevice.FactoryUserName, Utilities.ConvertPlainTextToBase64(EdgeDevice.FactoryPassword), PhysicalDeviceCommand.CommandAuthLogin));
            Assert.False(deviceLogin.response.isConfigured);
            // The token from the device login authorizes set-credentials, and commandStatus 1 is
            // the success value expected here.
            CommanResponseRootObject set = await Send(DesignJsonClass.PrepareSetCredentialCommands(UserDetail.GetSiteId(), clientId,
                Utilities.ConvertPlainTextToBase64(NewPassword), "1001", "1", "AHU device", PhysicalDeviceCommand.CommandSetCredentials, deviceLogin.token));
            Assert.Equal(1, set.commandStatus);

            DeviceServiceCall deviceServiceCall = DeviceServiceCall.GetInstance();
            ResponseModel updated = await deviceServiceCall.UpdateDevicePassword(UserDetail.GetSiteId(), clientId, Utilities.ConvertPlainTextToBase64(NewPassword));
            Assert.Equal(NormalStatus.SUCCESS.ToString(), updated.status);

            // A client id with no device record on the platform must give FAILED with this exact
            // message.
            ResponseModel unknown = await deviceServiceCall.UpdateDevicePassword(UserDetail.GetSiteId(), "MLV-UNKNOWN", Utilities.ConvertPlainTextToBase64(NewPassword));
            Assert.Equal(NormalStatus.FAILED.ToString(), unknown.status);
            Assert.Equal("Device not found.", unknown.message);
        }
    }
}
