/*
 * Runs the IP tool's device jobs end to end over real TCP sockets against an EdgeDevice started on
 * 127.0.0.3. The jobs go through the program's own DesignJsonClass command builders, Utilities
 * socket helpers, NetworkScanner and DeviceTestAndFindScanTime. xUnit builds a new instance of
 * this class for each test, so every test gets a fresh device and a fresh row. The row carries the
 * device's address, port and current token, and the scan-time process writes its progress into the
 * same row. Most tests first call LoginAndSetCredentials, which moves the device from its factory
 * login to configured credentials and stores the new token on the row. Later commands are sent
 * with that token, and Dispose stops the device after every test.
 */
using Devices;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;
using static engineeringTool.Entities.TestAndScanMapping;

namespace Tests
{
    /// <summary>
    /// The IP tool jobs (discover, log in, set credentials, set the base URL, start/stop the service, scan time,
    /// log out) through the program's command builders, socket helpers and scan-time process, against the edge
    /// device stand-in (stubs/Devices/EdgeDevice.cs) on 127.0.0.3.
    /// </summary>
    public class IpToolJobsTests : IDisposable
    {
        const string DeviceIp = "127.0.0.3";
        /// <summary>
        /// Sent as the site id both in set-credentials and in the scan-time mapping.
        /// </summary>
        const string SiteId = "5f1c00000000000000000001";
        /// <summary>
        /// Becomes the device's user name once set-credentials succeeds; the information test reads
        /// it back as credentials.username.
        /// </summary>
        const string DeviceClientId = "MLV-0001";
        /// <summary>
        /// Sent base64-encoded in set-credentials, then used for the later logins.
        /// </summary>
        const string DevicePassword = "Device#2024";

        // A free command port rather than 8080, so that test runs side by side do not share one device.
        readonly EdgeDevice device = EdgeDevice.Start(DeviceIp, 0);
        /// <summary>
        /// The program's per-device row: the helpers read ipAddress, portNo and deviceToken from
        /// it, and the scan-time calls write isScanningDevice, progress, objectCount and
        /// scannedTime into it.
        /// </summary>
        readonly IpToolPhysicalDevice row;

        public IpToolJobsTests()
        {
            // Field initializers run before the constructor body, so device is already listening
            // here; its Port is the one the OS chose for port 0.
            row = new IpToolPhysicalDevice { ipAddress = DeviceIp, portNo = device.Port };
        }

        public void Dispose()
        {
            // Releases the device's listener, so the next test's device starts from the factory
            // state.
            device.Dispose();
        }

        /// <summary>
        /// One command on one connection: the command is serialized, sent, answered and the socket
        /// disposed. Asserting status 1 here makes a transport failure fail the test at this point,
        /// before the JSON parse.
        /// </summary>
        static CommanResponseRootObject Send(IpToolPhysicalDevice row, object command)
        {
            // Blocks on .Result, so each command finishes before the test goes on.
            SocketCommandRequestResponse reply = Utilities.SocketConnectAndDispose(row.ipAddress, row.portNo, Utilities.JsonObjectToString(command)).Result;
            Assert.Equal(1, reply.status);
            return JsonConvert.DeserializeObject<CommanResponseRootObject>(reply.message);
        }

        /// <summary>
        /// Unlike Send, there is no transport-status check, so a test can inspect a refused
        /// get-information reply (the logout test expects commandStatus 0). It always uses the
        /// row's current token.
        /// </summary>
        static GetInformationRootObject Information(IpToolPhysicalDevice row)
        {
            // The device token goes with the command, so the reply depends on whichever token the
            // row holds at the moment of the call.
            string command = Utilities.JsonObjectToString(DesignJsonClass.PrepareCommands(PhysicalDeviceCommand.CommandGetInformation, row.deviceToken));
            return JsonConvert.DeserializeObject<GetInformationRootObject>(Utilities.SocketConnectAndDispose(row.ipAddress, row.portNo, command).Result.message);
        }

        /// <summary>
        /// No token is sent; the password goes base64-encoded, as the program encodes it for the
        /// auth-login command.
        /// </summary>
        CommanResponseRootObject Login(string userName, string password)
        {
            return Send(row, DesignJsonClass.PrepareCommands(userName, Utilities.ConvertPlainTextToBase64(password), PhysicalDeviceCommand.CommandAuthLogin));
        }

        /// <summary>Factory login, then set-credentials as DeviceLoginView does for a device that is not configured.</summary>
        void LoginAndSetCredentials()
        {
            // The factory login must succeed and report an unconfigured device; its token is the
            // only one that authorizes set-credentials.
            CommanResponseRootObject login = Login(EdgeDevice.FactoryUserName, EdgeDevice.FactoryPassword);
            Assert.Equal(1, login.commandStatus);
            Assert.False(login.response.isConfigured);
            // The device type goes as the numeric value of DEVICE_MELVOBEX in string form,
            // together with the factory token from the login above.
            CommanResponseRootObject set = Send(row, DesignJsonClass.PrepareSetCredentialCommands(SiteId, DeviceClientId, Utilities.ConvertPlainTextToBase64(DevicePassword),
                "1001", ((int)SsdDeviceType.DEVICE_MELVOBEX).ToString(), "AHU device", PhysicalDeviceCommand.CommandSetCredentials, login.token));
            Assert.Equal(1, set.commandStatus);
            // Logs in again with the new credentials; the factory token is not used after this,
            // and later commands carry this token.
            row.deviceToken = Login(DeviceClientId, DevicePassword).token;
        }

        [Fact]
        public void Discovery_on_the_loopback_base_finds_the_device_by_its_page_title()
        {
            // The sweep base the IP tool reads (Properties.Settings, internal to the program).
            Type settings = typeof(NetworkScanner).Assembly.GetType("engineeringTool.Properties.Settings");
            object defaults = settings.GetProperty("Default").GetValue(null);
            string sweepBase = (string)settings.GetProperty("IpToolSweepBase").GetValue(defaults);
            // Guards that the sweep stays on loopback, so the test never probes a real network.
            Assert.True(IPAddress.IsLoopback(IPAddress.Parse(sweepBase)));

            // Completed from the scanner's callback, which can run on another thread.
            var finished = new TaskCompletionSource<List<IPInfo>>();
            var scanner = new NetworkScanner();
            // As IpToolView scans (3 pings, 4 s timeout) but over the first 16 addresses, not 254 (under Mono, 254
            // concurrent page-title requests take about a minute), and without reverse DNS lookups.
            const int addresses = 16;
            // The callback fires with a running count; the result is taken only when the count
            // reaches 16, and TrySetResult ignores any later call.
            scanner.ScanIPs(IPAddress.Parse(sweepBase), false, (count, ips) => { if (count == addresses) finished.TrySetResult(ips); }, 4000, addresses, 3);
            // Allows 90 seconds for 16 addresses with 3 pings and a 4 s timeout each.
            Assert.True(finished.Task.Wait(TimeSpan.FromSeconds(90)), "the sweep did not finish");
            // Stops whatever scanner work is still queued once the result is in.
            scanner.Cancel();

            // Single requires exactly one entry for the device's address; a missing or a duplicate
            // entry fails here.
            IPInfo found = finished.Task.Result.Single(i => i.IP == DeviceIp);
            // When the device's HTTP page did not start, only the address is checked, not the
            // name.
            if (device.HttpStarted)
            {
                // The name the scanner gives is "Router/AP (" followed by the page title and a
                // closing parenthesis.
                Assert.Equal("Router/AP (" + EdgeDevice.PageTitle + ")", found.Name);
            }
            // Every address the sweep reports must be a loopback one.
            Assert.All(finished.Task.Result, i => Assert.True(IPAddress.IsLoopback(IPAddress.Parse(i.IP))));
        }

        [Fact]
        public void Discovery_keeps_a_host_whose_page_title_spans_two_lines()
        {
            var page = new TcpListener(IPAddress.Parse("127.0.0.4"), 80);
            // If port 80 cannot be bound, the test returns at once and passes without checking
            // anything.
            try { page.Start(); } catch (SocketException) { return; }
            // The accept loop has no exit of its own; it ends only when page.Stop in the finally
            // makes AcceptTcpClient throw.
            Task.Run(() =>
            {
                while (true)
                {
                    using (TcpClient client = page.AcceptTcpClient())
                    {
                        var reader = new StreamReader(client.GetStream());
                        // Reads the request headers up to the blank line before replying.
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        // The title opens with CRLF, so its text starts on the line after the tag.
                        string body = "<html><head><title>\r\nRouter</title></head></html>\r\n";
                        // ASCII gives one byte per character, so body.Length is also the byte
                        // count sent as Content-Length.
                        byte[] bytes = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                        client.GetStream().Write(bytes, 0, bytes.Length);
                    }
                }
            });
            try
            {
                var finished = new TaskCompletionSource<List<IPInfo>>();
                // One address and one ping; the first callback completes the result.
                new NetworkScanner().ScanIPs(IPAddress.Parse("127.0.0.4"), false, (count, ips) => finished.TrySetResult(ips), 4000, 1, 1);
                Assert.True(finished.Task.Wait(TimeSpan.FromSeconds(30)), "the sweep did not finish");
                // The host is still listed even though its title spans two lines.
                Assert.Equal("127.0.0.4", Assert.Single(finished.Task.Result).IP);
            }
            finally
            {
                page.Stop();
            }
        }

        [Fact]
        public void Login_with_a_wrong_password_is_refused_and_the_right_one_gives_a_token()
        {
            // A wrong password must give commandStatus 0, no token and the device's
            // invalid-credentials status code.
            CommanResponseRootObject refused = Login(EdgeDevice.FactoryUserName, "Wrong#123");
            Assert.Equal(0, refused.commandStatus);
            Assert.Null(refused.token);
            Assert.Equal(EdgeDevice.InvalidCredentials, refused.response.statusCode);

            CommanResponseRootObject login = Login(EdgeDevice.FactoryUserName, EdgeDevice.FactoryPassword);
            Assert.Equal(1, login.commandStatus);
            Assert.False(string.IsNullOrEmpty(login.token));
            // A good login's token is reported VALID in the response.
            Assert.Equal((int)BACnetCommandTokenStatus.VALID, login.response.tokenStatus);
        }

        [Fact]
        public void Credentials_set_replace_the_factory_login_and_show_in_the_information()
        {
            LoginAndSetCredentials();

            // After set-credentials, the factory user name and password are refused.
            Assert.Equal(0, Login(EdgeDevice.FactoryUserName, EdgeDevice.FactoryPassword).commandStatus);
            CommanResponseRootObject login = Login(DeviceClientId, DevicePassword);
            Assert.Equal(1, login.commandStatus);
            // The configured login reports the device as configured, unlike the factory login in
            // LoginAndSetCredentials.
            Assert.True(login.response.isConfigured);
            GetInformationRootObject info = Information(row);
            Assert.Equal(DeviceClientId, info.response.credentials.username);
            // The device reports applicationType "1" for the device type sent in set-credentials.
            Assert.Equal("1", info.response.deviceInfo.applicationType);
        }

        [Fact]
        public void Change_password_with_the_device_token_takes_the_new_password()
        {
            LoginAndSetCredentials();
            // ChangeDeviceCredentialView: change-password with the row's token.
            CommanResponseRootObject changed = Send(row, DesignJsonClass.PrepareCommands(DeviceClientId, Utilities.ConvertPlainTextToBase64("Changed#2024"), PhysicalDeviceCommand.CommandChangePassword, row.deviceToken));
            Assert.Equal(1, changed.commandStatus);
            // The old password no longer works and the new one does.
            Assert.Equal(0, Login(DeviceClientId, DevicePassword).commandStatus);
            Assert.Equal(1, Login(DeviceClientId, "Changed#2024").commandStatus);
        }

        [Fact]
        public void Master_login_and_reset_return_the_device_to_its_factory_login()
        {
            LoginAndSetCredentials();
            // DeviceLoginView's "forgot password": master-login with the device's user id, then reset-device.
            CommanResponseRootObject master = Send(row, DesignJsonClass.PrepareCommands(DeviceClientId, Utilities.ConvertPlainTextToBase64(EdgeDevice.MasterPassword), PhysicalDeviceCommand.CommandMasterLogin));
            Assert.Equal(1, master.commandStatus);
            // The reset command is authorized by the master token, not by the row's token.
            Assert.Equal(1, Send(row, DesignJsonClass.PrepareResetTime(PhysicalDeviceCommand.CommandReset, master.token)).commandStatus);

            // After the reset, the configured credentials are refused and the factory login works
            // again on an unconfigured device.
            Assert.Equal(0, Login(DeviceClientId, DevicePassword).commandStatus);
            CommanResponseRootObject factory = Login(EdgeDevice.FactoryUserName, EdgeDevice.FactoryPassword);
            Assert.Equal(1, factory.commandStatus);
            Assert.False(factory.response.isConfigured);
        }

        [Fact]
        public void Base_url_set_is_read_back_in_the_device_information()
        {
            LoginAndSetCredentials();
            const string loginUrl = "http://127.0.0.1:5080";
            // SetDeviceBaseUrlView: set-urls with the login URL, an empty edge URL and the "configure at login" box.
            CommanResponseRootObject set = Send(row, DesignJsonClass.PrepareUrlCommands(PhysicalDeviceCommand.CommandSetUrls, loginUrl, string.Empty, true, row.deviceToken));
            Assert.Equal(1, set.commandStatus);

            GetInformationRootObject info = Information(row);
            Assert.Equal(1, info.commandStatus);
            // Both URLs come back exactly as sent, including the empty edge URL.
            Assert.Equal(loginUrl, info.response.URLs.loginURL);
            Assert.Equal(string.Empty, info.response.URLs.edgeURL);
        }

        [Fact]
        public void Service_start_and_stop_change_the_service_status_and_repeats_are_refused_with_their_codes()
        {
            LoginAndSetCredentials();
            // The service is stopped on a freshly configured device.
            Assert.False(Information(row).response.serviceStatus);

            Assert.Equal(1, Send(row, DesignJsonClass.StartStopPrepareCommands(PhysicalDeviceCommand.CommandServiceStart, row.deviceToken)).commandStatus);
            Assert.True(Information(row).response.serviceStatus);
            // A second start while the service runs is refused with 10008.
            CommanResponseRootObject again = Send(row, DesignJsonClass.StartStopPrepareCommands(PhysicalDeviceCommand.CommandServiceStart, row.deviceToken));
            Assert.Equal(0, again.commandStatus);
            Assert.Equal(10008, again.response.statusCode);

            Assert.Equal(1, Send(row, DesignJsonClass.StartStopPrepareCommands(PhysicalDeviceCommand.CommandServiceStop, row.deviceToken)).commandStatus);
            Assert.False(Information(row).response.serviceStatus);
            // A stop while the service is already stopped is refused with 10010.
            CommanResponseRootObject stopped = Send(row, DesignJsonClass.StartStopPrepareCommands(PhysicalDeviceCommand.CommandServiceStop, row.deviceToken));
            Assert.Equal(0, stopped.commandStatus);
            Assert.Equal(10010, stopped.response.statusCode);
        }

        /// <summary>
        /// A scan-time mapping with `objects` objects named OBJ-1 to OBJ-n, whose instance numbers
        /// run 1 to n. Each call makes a new request id. The mapping's devicePort is the string
        /// "8080" whatever port the device listens on.
        /// </summary>
        static ScanTimeRootMapping MappedDevice(int objects)
        {
            return new ScanTimeRootMapping
            {
                requestheader = new TestAndScanMapping.RequestHeader { requestId = DesignJsonClass.CreateGuidForRequestHeader() },
                siteid = SiteId,
                device = new TestAndScanMapping.Device { deviceClientId = DeviceClientId, deviceName = "AHU device", deviceIp = DeviceIp, devicePort = "8080", deviceType = "1" },
                melvobexObjects = Enumerable.Range(1, objects).Select(i => new MelvobexObject { objectClientId = "OBJ-" + i, objectType = "0", instanceNumber = i, objectName = "AI " + i }).ToList(),
            };
        }

        [Fact]
        public void Scan_time_started_reports_progress_until_complete()
        {
            LoginAndSetCredentials();
            // 500 ms per object: 4 objects take about 2 s, which is the scannedTime asserted at
            // the end.
            device.MillisecondsPerObject = 500;

            // Starting the scan returns "1", marks the row as scanning (1) and copies the mapped
            // device name onto it.
            FunctionStatusResponse started = DeviceTestAndFindScanTime.TestAndScanDevice(MappedDevice(4), row).Result;
            Assert.Equal("1", started.status);
            Assert.Equal(1, row.isScanningDevice);
            Assert.Equal("AHU device", row.melvobexDeviceName);

            // The first status poll sets progressBarMaxValue to the object count, 4.
            FunctionStatusResponse status = DeviceTestAndFindScanTime.TestAndScanTimeStatus(row).Result;
            Assert.Equal("1", status.status);
            Assert.Equal(4, row.progressBarMaxValue);
            // Polls at most 30 times every 200 ms (about 6 s) and stops at the first status that
            // is not "1".
            for (int poll = 0; poll < 30 && status.status == "1"; poll++)
            {
                System.Threading.Thread.Sleep(200);
                status = DeviceTestAndFindScanTime.TestAndScanTimeStatus(row).Result;
            }
            // "2" ends the scan: the row goes to isScanningDevice 2 with progress 4, objectCount
            // "AHU device : 4/4" and scannedTime "00:00:02" (4 × 500 ms).
            Assert.Equal("2", status.status);
            Assert.Equal(2, row.isScanningDevice);
            Assert.Equal(4, row.progress);
            Assert.Equal("AHU device : 4/4", row.objectCount);
            Assert.Equal("00:00:02", row.scannedTime);
        }

        [Fact]
        public void Scan_time_without_a_valid_token_is_refused_with_the_relogin_code()
        {
            // A token the device never issued.
            row.deviceToken = "not-a-token";
            FunctionStatusResponse refused = DeviceTestAndFindScanTime.TestAndScanDevice(MappedDevice(2), row).Result;
            // The start is refused with "0" and status code 10015, and the row's scan state stays
            // at 0.
            Assert.Equal("0", refused.status);
            Assert.Equal(10015, refused.statusCode);
            Assert.Equal(0, row.isScanningDevice);
        }

        [Fact]
        public void Logout_closes_a_running_scan_and_the_cleared_token_is_refused()
        {
            LoginAndSetCredentials();
            // At 60 s per object the 3-object scan is still running when it is closed.
            device.MillisecondsPerObject = 60000;
            Assert.Equal("1", DeviceTestAndFindScanTime.TestAndScanDevice(MappedDevice(3), row).Result.status);

            // IpToolView's logout: a running scan time is closed first, then the token is dropped.
            FunctionStatusResponse closed = DeviceTestAndFindScanTime.TestAndScanTimeClose(row).Result;
            // Closing returns "7", sets the row to isScanningDevice 2, and the device then reports
            // its scan-time service stopped.
            Assert.Equal("7", closed.status);
            Assert.Equal(2, row.isScanningDevice);
            Assert.False(Information(row).response.scanTimeServiceStatus);
            // The token is cleared only after the close, because the close itself needs the token.
            row.deviceToken = string.Empty;

            GetInformationRootObject info = Information(row);
            // Get-information with the empty token is refused, with a non-zero token status.
            Assert.Equal(0, info.commandStatus);
            Assert.NotEqual(0, info.response.tokenStatus);
        }

        [Fact]
        public void A_command_whose_first_connection_is_dropped_is_answered_on_a_retry()
        {
            // The device resets the first connection without a reply, then answers the next one.
            var listener = new TcpListener(IPAddress.Parse(DeviceIp), 0);
            // Port 0 lets the OS choose a free port, read back from LocalEndpoint.
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(() =>
            {
                // The first connection: the command line is read, then dropped without an answer.
                Socket first = listener.AcceptSocket();
                new StreamReader(new NetworkStream(first)).ReadLine();
                // Linger on with a zero timeout makes Close reset the connection (RST) instead of
                // closing it normally.
                first.LingerState = new LingerOption(true, 0);
                first.Close();
                // The second connection gets the device's real answer to the command, computed by
                // device.Answer rather than by the device's own listener.
                using (TcpClient second = listener.AcceptTcpClient())
                {
                    NetworkStream stream = second.GetStream();
                    string line = new StreamReader(stream).ReadLine();
                    // The reply is one line ended by "\n".
                    var writer = new StreamWriter(stream) { NewLine = "\n" };
                    writer.WriteLine(device.Answer(line).ToString(Formatting.None));
                    writer.Flush();
                    // Holds the connection open until the client closes it or sends more.
                    stream.Read(new byte[256], 0, 256);
                }
            });
            string command = Utilities.JsonObjectToString(DesignJsonClass.PrepareCommands(EdgeDevice.FactoryUserName, Utilities.ConvertPlainTextToBase64(EdgeDevice.FactoryPassword), PhysicalDeviceCommand.CommandAuthLogin));
            string response = string.Empty;

            // ConnectSocket returns a status and fills response by ref. A status of 1 with a
            // parsed login reply shows that the command was sent again after the reset.
            int status = Utilities.ConnectSocket(DeviceIp, port, command, ref response);
            // Stopped only after ConnectSocket has returned, so both connections could be
            // accepted.
            listener.Stop();

            Assert.Equal(1, status);
            Assert.Equal(1, JsonConvert.DeserializeObject<CommanResponseRootObject>(response).commandStatus);
        }
    }
}
