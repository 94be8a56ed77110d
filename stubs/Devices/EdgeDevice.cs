// Stands in for an edge device (the Melvobex/Mivono configuration service) on the LAN, for the
// program's IP tool: it takes one JSON command per TCP connection (one line in, one line back;
// notes: api.md §2.7, bacnet.md §4.2) on a loopback address and keeps its own state: the factory
// login and the master password, the user credentials set by set-credentials, the tokens it issued, the login/edge
// URLs, whether its service runs, and a scan-time job whose progress rises with time. For the IP
// tool's discovery it also answers HTTP GET / on port 80 of the same address with a page <title>
// (bacnet.md §4.1). Only loopback addresses are accepted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devices
{
    public sealed class EdgeDevice : IDisposable
    {
        /// <summary>The device command port the IP tool uses for every scanned host.</summary>
        public const int DefaultPort = 8080;
        /// <summary>The port of the IP tool's page-title lookup (http://ip/).</summary>
        public const int DefaultHttpPort = 80;

        /// <summary>Factory login, accepted by auth-login until set-credentials has run.</summary>
        public const string FactoryUserName = "admin";
        public const string FactoryPassword = "Admin#123";
        /// <summary>Master password (master-login with the device's user id), for reset and password change.</summary>
        public const string MasterPassword = "Master#123";
        public const string PageTitle = "Edge Device stand-in";
        public const string MacAddress = "02:00:7f:00:00:01";

        /// <summary>Status codes of refused commands (statusCode in the reply).</summary>
        public const int InvalidCredentials = 10001;
        public const int NotConfigured = 10004;
        public const int ServiceAlreadyRunning = 10008;
        public const int ServiceAlreadyStopped = 10010;
        public const int ScanTimeBusy = 10012;
        public const int NoScanTime = 10013;
        public const int InvalidToken = 10015;
        public const int UnknownCommand = 10020;

        /// <summary>Time one object takes in a scan-time job.</summary>
        public int MillisecondsPerObject = 200;

        private readonly TcpListener commandListener;
        private readonly TcpListener httpListener;
        private readonly object sync = new object();
        private volatile bool running = true;

        // Device state.
        private readonly HashSet<string> tokens = new HashSet<string>();
        private bool isConfigured;
        private string userName = FactoryUserName;
        private string password = FactoryPassword;
        private string deviceName = string.Empty;
        private string siteId = string.Empty;
        private string bacnetDeviceId = string.Empty;
        private string applicationType = "1";
        private string loginUrl = string.Empty;
        private string edgeUrl = string.Empty;
        private bool isConfig;
        private bool serviceRunning;
        private int delayTime = 30;
        private string objectMapping;
        // Scan-time job.
        private bool scanStarted;
        private bool scanStopped;
        private DateTime scanStartedAt;
        private int scanTotal;
        private long scanStoppedAfterMs;

        public string Ip { get; }
        public int Port { get; }
        /// <summary>False when port 80 could not be bound (not root); the commands still work.</summary>
        public bool HttpStarted { get; }

        private EdgeDevice(string ip, int port, int httpPort)
        {
            IPAddress address = IPAddress.Parse(ip);
            if (!IPAddress.IsLoopback(address))
            {
                throw new ArgumentException("The edge device stand-in runs on loopback addresses only: " + ip);
            }
            Ip = ip;
            commandListener = new TcpListener(address, port);
            commandListener.Start();
            Port = ((IPEndPoint)commandListener.LocalEndpoint).Port;
            new Thread(() => AcceptLoop(commandListener, HandleCommand)) { IsBackground = true, Name = "edge device " + Ip }.Start();
            try
            {
                httpListener = new TcpListener(address, httpPort);
                httpListener.Start();
                HttpStarted = true;
                new Thread(() => AcceptLoop(httpListener, HandleHttp)) { IsBackground = true, Name = "edge device http " + Ip }.Start();
            }
            catch (SocketException)
            {
                httpListener = null;
            }
        }

        /// <summary>Starts the device on ip:port (0 = a free port) with its page on ip:httpPort.</summary>
        public static EdgeDevice Start(string ip, int port = DefaultPort, int httpPort = DefaultHttpPort)
        {
            return new EdgeDevice(ip, port, httpPort);
        }

        public void Dispose()
        {
            running = false;
            commandListener.Stop();
            httpListener?.Stop();
        }

        private void AcceptLoop(TcpListener listener, Action<TcpClient> handler)
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    if (!running) return;
                    continue;
                }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    using (client)
                    {
                        try
                        {
                            client.ReceiveTimeout = 5000;
                            handler(client);
                            // The client closes first (it reads one reply and closes), so the closed
                            // connection waits out on its side and the port can be bound again at once.
                            client.GetStream().Read(new byte[256], 0, 256);
                        }
                        catch (Exception) { }
                    }
                });
            }
        }

        private void HandleCommand(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            var reader = new StreamReader(stream, new UTF8Encoding(false));
            var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n" };
            string line = reader.ReadLine();
            if (line == null) return;
            writer.WriteLine(Answer(line).ToString(Formatting.None));
            writer.Flush();
        }

        private void HandleHttp(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = reader.ReadLine();
            string header;
            while (!string.IsNullOrEmpty(header = reader.ReadLine())) { }
            string body = "<html>\r\n<head>\r\n<title>" + PageTitle + "</title>\r\n</head>\r\n<body>" + PageTitle + "</body>\r\n</html>\r\n";
            bool root = requestLine != null && requestLine.StartsWith("GET / ");
            string status = root ? "200 OK" : "404 Not Found";
            if (!root) body = string.Empty;
            byte[] bytes = Encoding.ASCII.GetBytes("HTTP/1.0 " + status + "\r\nContent-Type: text/html\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        /// <summary>The reply line to one command line.</summary>
        public JObject Answer(string line)
        {
            JObject request;
            try
            {
                request = JObject.Parse(line);
            }
            catch (JsonException)
            {
                return Refused(string.Empty, "The command is not valid JSON.", UnknownCommand);
            }
            string command = (string)request["command"] ?? string.Empty;
            JObject data = request["data"] as JObject ?? new JObject();
            lock (sync)
            {
                switch (command)
                {
                    case "auth-login":
                        return Login(command, data, userName, password);
                    case "master-login":
                        return Login(command, data, userName, MasterPassword);
                }
                string token = (string)request["token"];
                if (string.IsNullOrEmpty(token) || !tokens.Contains(token))
                {
                    JObject refused = Refused(command, "Invalid or expired token. Please log in again.", InvalidToken);
                    refused["response"]["tokenStatus"] = 1;
                    return refused;
                }
                switch (command)
                {
                    case "change-password": return ChangePassword(command, data);
                    case "set-credentials": return SetCredentials(command, data);
                    case "set-urls": return SetUrls(command, data);
                    case "reset-device": return Reset(command);
                    case "service-start": return ServiceStart(command);
                    case "service-stop": return ServiceStop(command);
                    case "get-information": return Information(command);
                    case "find-scan-time": return FindScanTime(command, request["melvobexDevice"] as JObject);
                    case "scan-time-status": return ScanTimeStatus(command);
                    case "stop-scan-time": return StopScanTime(command);
                    default: return Refused(command, "Unknown command: " + command, UnknownCommand);
                }
            }
        }

        private JObject Login(string command, JObject data, string expectedUser, string expectedPassword)
        {
            string user = (string)data["username"] ?? string.Empty;
            string pass = FromBase64((string)data["password"]);
            if (user != expectedUser || pass != expectedPassword)
            {
                JObject refused = Refused(command, "Invalid username or password.", InvalidCredentials);
                refused["response"]["isAuthenticated"] = false;
                return refused;
            }
            string token = Guid.NewGuid().ToString("N");
            tokens.Add(token);
            JObject reply = Done(command, "Login successful.");
            reply["token"] = token;
            JObject response = (JObject)reply["response"];
            response["isAuthenticated"] = true;
            response["isConfigured"] = isConfigured;
            response["setIsServiceRunning"] = serviceRunning;
            response["inActiveTime"] = 0;
            response["deviceName"] = deviceName;
            response["username"] = userName;
            response["loginURL"] = loginUrl;
            response["edgeURL"] = edgeUrl;
            response["deviceInfo"] = DeviceInfo();
            return reply;
        }

        private JObject ChangePassword(string command, JObject data)
        {
            if (!isConfigured)
            {
                return Refused(command, "The device has no credentials yet.", NotConfigured);
            }
            string user = (string)data["username"] ?? string.Empty;
            string pass = FromBase64((string)data["password"]);
            if (user.Length > 0 && user != userName)
            {
                return Refused(command, "Unknown username: " + user, InvalidCredentials);
            }
            if (string.IsNullOrEmpty(pass))
            {
                return Refused(command, "A password is required.", InvalidCredentials);
            }
            password = pass;
            return Done(command, "Password changed successfully.");
        }

        private JObject SetCredentials(string command, JObject data)
        {
            string user = (string)data["username"] ?? string.Empty;
            string pass = FromBase64((string)data["password"]);
            if (user.Length == 0 || string.IsNullOrEmpty(pass))
            {
                return Refused(command, "A username and a password are required.", InvalidCredentials);
            }
            userName = user;
            password = pass;
            deviceName = (string)data["deviceName"] ?? string.Empty;
            siteId = (string)data["siteId"] ?? string.Empty;
            bacnetDeviceId = (string)data["bacnetDeviceId"] ?? string.Empty;
            applicationType = (string)data["applicationType"] ?? applicationType;
            isConfigured = true;
            JObject reply = Done(command, "Credentials set successfully.");
            reply["response"]["isConfigured"] = true;
            reply["response"]["setIsServiceRunning"] = serviceRunning;
            return reply;
        }

        private JObject SetUrls(string command, JObject data)
        {
            loginUrl = (string)data["loginURL"] ?? string.Empty;
            edgeUrl = (string)data["edgeURL"] ?? string.Empty;
            isConfig = (bool?)data["isConfig"] ?? false;
            JObject reply = Done(command, "URLs updated successfully.");
            reply["response"]["loginURL"] = loginUrl;
            reply["response"]["edgeURL"] = edgeUrl;
            return reply;
        }

        private JObject Reset(string command)
        {
            isConfigured = false;
            userName = FactoryUserName;
            password = FactoryPassword;
            deviceName = siteId = bacnetDeviceId = loginUrl = edgeUrl = string.Empty;
            applicationType = "1";
            isConfig = false;
            serviceRunning = false;
            objectMapping = null;
            scanStarted = false;
            tokens.Clear();
            return Done(command, "Device reset successfully.");
        }

        private JObject ServiceStart(string command)
        {
            if (serviceRunning)
            {
                return Refused(command, "The service is already running.", ServiceAlreadyRunning);
            }
            if (!isConfigured)
            {
                return Refused(command, "The device has no credentials yet.", NotConfigured);
            }
            serviceRunning = true;
            JObject reply = Done(command, "Service started successfully.");
            reply["response"]["setIsServiceRunning"] = true;
            return reply;
        }

        private JObject ServiceStop(string command)
        {
            if (!serviceRunning)
            {
                return Refused(command, "The service is already stopped.", ServiceAlreadyStopped);
            }
            serviceRunning = false;
            JObject reply = Done(command, "Service stopped successfully.");
            reply["response"]["setIsServiceRunning"] = false;
            return reply;
        }

        private JObject Information(string command)
        {
            JObject reply = Done(command, "Device information.");
            JObject response = (JObject)reply["response"];
            response["credentials"] = new JObject { ["username"] = isConfigured ? userName : string.Empty };
            response["URLs"] = new JObject { ["loginURL"] = loginUrl, ["edgeURL"] = edgeUrl };
            response["isConfig"] = isConfig;
            response["delayTime"] = delayTime;
            response["serviceStatus"] = serviceRunning;
            response["objectMapping"] = objectMapping;
            response["deviceInfo"] = DeviceInfo();
            response["scanTimeServiceStatus"] = ScanRunning();
            if (scanStarted) response["scanTimeStatus"] = ScanStatus();
            return reply;
        }

        private JObject FindScanTime(string command, JObject melvobexDevice)
        {
            if (ScanRunning())
            {
                return Refused(command, "A scan time is already in progress.", ScanTimeBusy);
            }
            JArray objects = melvobexDevice?["melvobexObjects"] as JArray;
            if (objects == null || objects.Count == 0)
            {
                return Refused(command, "The mapped device has no objects to scan.", NoScanTime);
            }
            string mappedName = (string)melvobexDevice["device"]?["deviceName"] ?? string.Empty;
            scanStarted = true;
            scanStopped = false;
            scanStartedAt = DateTime.UtcNow;
            scanTotal = objects.Count;
            objectMapping = mappedName + ": " + scanTotal + " objects";
            return Done(command, "Scan time started for " + mappedName + ".");
        }

        private JObject ScanTimeStatus(string command)
        {
            if (!scanStarted)
            {
                return Refused(command, "No scan time has been started.", NoScanTime);
            }
            JObject reply = Done(command, ScanRunning() ? "Scan time in progress." : "Scan time finished.");
            reply["response"]["scanTimeStatus"] = ScanStatus();
            reply["response"]["scanTimeServiceStatus"] = ScanRunning();
            return reply;
        }

        private JObject StopScanTime(string command)
        {
            if (!ScanRunning())
            {
                return Refused(command, "No scan time is in progress.", NoScanTime);
            }
            scanStoppedAfterMs = ElapsedMs();
            scanStopped = true;
            return Done(command, "Scan time stopped.");
        }

        private long ElapsedMs()
        {
            return (long)(DateTime.UtcNow - scanStartedAt).TotalMilliseconds;
        }

        private int ScanProgress()
        {
            long elapsed = scanStopped ? scanStoppedAfterMs : ElapsedMs();
            return (int)Math.Min(scanTotal, elapsed / Math.Max(1, MillisecondsPerObject));
        }

        private bool ScanRunning()
        {
            return scanStarted && !scanStopped && ScanProgress() < scanTotal;
        }

        private JObject ScanStatus()
        {
            int progress = ScanProgress();
            long scanTime = scanStopped ? scanStoppedAfterMs : progress < scanTotal ? ElapsedMs() : (long)scanTotal * MillisecondsPerObject;
            return new JObject
            {
                ["scanProgress"] = progress,
                ["scanTime"] = scanTime.ToString(),
                ["scanStatus"] = !scanStopped && progress >= scanTotal ? "1" : "0",
                ["totalObjectsCount"] = scanTotal.ToString(),
            };
        }

        private JObject DeviceInfo()
        {
            return new JObject
            {
                ["deviceName"] = deviceName,
                ["os"] = "Linux (stand-in)",
                ["macAddresses"] = new JArray(new JObject { ["belongsTo"] = "eth0", ["address"] = MacAddress }),
                ["applicationVersion"] = "1.0.0",
                ["applicationType"] = applicationType,
            };
        }

        private static JObject Done(string command, string message)
        {
            return new JObject
            {
                ["command"] = command,
                ["commandStatus"] = 1,
                ["response"] = new JObject { ["message"] = message, ["tokenStatus"] = 0, ["statusCode"] = 0 },
            };
        }

        private static JObject Refused(string command, string message, int statusCode)
        {
            return new JObject
            {
                ["command"] = command,
                ["commandStatus"] = 0,
                ["response"] = new JObject { ["message"] = message, ["tokenStatus"] = 0, ["statusCode"] = statusCode },
            };
        }

        private static string FromBase64(string text)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(text ?? string.Empty));
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
