// Stands in for the cloud platform's HTTP front (the AUTH, PLATFORM and MAPPING service bases the program calls
// through BusinessL/APICallingMethod). One HttpListener on 127.0.0.1 serves all three bases; the paths are those
// BusinessL/APIurl builds. Every reply is JSON with the responseHeader envelope the program checks.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Backend
{
    /// <summary>
    /// Start/stop of the stand-in server, in-process (tests) or from Program (command line).
    /// </summary>
    public static class BackendServer
    {
        static readonly object startLock = new object();
        static HttpListener listener;
        static Thread acceptThread;
        static Store store;

        /// <summary>Base URL of the running server, without a trailing '/', e.g. http://127.0.0.1:5080.</summary>
        public static string BaseUrl { get; private set; }

        /// <summary>Port of the running server, 0 when stopped.</summary>
        public static int Port { get; private set; }

        /// <summary>The error.statusCode sent for an unknown, expired or logged-out token.</summary>
        public static string TokenChangeStatus => store?.TokenChangeStatus;

        /// <summary>Receives one line per request when set (the command line prints them).</summary>
        public static Action<string> Log { get; set; }

        /// <summary>
        /// Starts the server on 127.0.0.1. Port 0 picks a free port. dataFile null reads backend-data.json beside
        /// this assembly, or the embedded copy. State starts from the seed data on every start.
        /// Returns the base URL to configure as the program's AUTH URL.
        /// </summary>
        public static string Start(int port = 0, string dataFile = null)
        {
            lock (startLock)
            {
                if (listener != null)
                {
                    throw new InvalidOperationException("The backend server is already running at " + BaseUrl);
                }
                Store seeded = Store.Load(ReadData(dataFile));
                if (port == 0)
                {
                    port = FreePort();
                }
                string host = "127.0.0.1";
                HttpListener httpListener = new HttpListener();
                httpListener.Prefixes.Add("http://" + host + ":" + port + "/");
                try
                {
                    httpListener.Start();
                }
                catch (HttpListenerException)
                {
                    // Windows lets a user without a URL reservation listen on "localhost" only.
                    host = "localhost";
                    httpListener = new HttpListener();
                    httpListener.Prefixes.Add("http://" + host + ":" + port + "/");
                    httpListener.Start();
                }
                store = seeded;
                listener = httpListener;
                Port = port;
                BaseUrl = "http://" + host + ":" + port;
                acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "Backend " + port };
                acceptThread.Start(httpListener);
                return BaseUrl;
            }
        }

        /// <summary>Stops the server and drops all state. Does nothing when it is not running.</summary>
        public static void Stop()
        {
            lock (startLock)
            {
                if (listener == null)
                {
                    return;
                }
                try
                {
                    listener.Stop();
                    listener.Close();
                }
                catch (Exception)
                {
                    // Already closed; the accept loop ends either way.
                }
                acceptThread?.Join(2000);
                listener = null;
                acceptThread = null;
                store = null;
                BaseUrl = null;
                Port = 0;
            }
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static string ReadData(string dataFile)
        {
            if (dataFile == null)
            {
                string beside = Path.Combine(Path.GetDirectoryName(typeof(BackendServer).Assembly.Location) ?? ".", "backend-data.json");
                if (File.Exists(beside))
                {
                    dataFile = beside;
                }
            }
            if (dataFile != null)
            {
                return File.ReadAllText(dataFile, Encoding.UTF8);
            }
            using (Stream stream = typeof(BackendServer).Assembly.GetManifestResourceStream("Backend.backend-data.json"))
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        static void AcceptLoop(object state)
        {
            HttpListener httpListener = (HttpListener)state;
            while (httpListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = httpListener.GetContext();
                }
                catch (Exception)
                {
                    // Stop() closes the listener, which ends GetContext with an exception.
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        static void Serve(HttpListenerContext context)
        {
            int httpStatus = 200;
            JObject reply;
            string method = context.Request.HttpMethod;
            string path = context.Request.Url.AbsolutePath;
            try
            {
                reply = Dispatch(context.Request, ref httpStatus);
            }
            catch (Exception ex)
            {
                httpStatus = 500;
                reply = Envelope.Fail(null, "ERROR", "INTERNAL_ERROR", "The server could not process the request: " + ex.Message);
            }
            try
            {
                Log?.Invoke(method + " " + path + " -> " + (string)reply["responseHeader"]?["status"]);
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeHtml }));
                context.Response.StatusCode = httpStatus;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
            }
            catch (Exception)
            {
                // The client went away; nothing to tell it.
            }
        }

        static JObject Dispatch(HttpListenerRequest request, ref int httpStatus)
        {
            Store current = store;
            string[] segments = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            Route route = null;
            Dictionary<string, string> args = null;
            bool pathKnown = false;
            foreach (Route candidate in Routes)
            {
                Dictionary<string, string> match = candidate.Match(segments);
                if (match != null)
                {
                    pathKnown = true;
                    if (candidate.Method == request.HttpMethod)
                    {
                        route = candidate;
                        args = match;
                        break;
                    }
                }
            }
            if (route == null || current == null)
            {
                httpStatus = pathKnown ? 405 : 404;
                return Envelope.Fail(null, "FAILED", pathKnown ? "METHOD_NOT_ALLOWED" : "NOT_FOUND",
                    pathKnown ? "This address does not take " + request.HttpMethod + "." : "No such address: " + request.Url.AbsolutePath);
            }

            ApiRequest apiRequest = new ApiRequest
            {
                Args = args,
                Query = ParseQuery(request.Url.Query),
                BaseUrl = request.Url.GetLeftPart(UriPartial.Authority),
                Token = request.Headers["Access-Token"],
            };
            if (request.HasEntityBody)
            {
                string text;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
                if (text.Trim().Length > 0)
                {
                    try
                    {
                        apiRequest.Body = JObject.Parse(text);
                    }
                    catch (JsonException)
                    {
                        return Envelope.Fail(null, "FAILED", "BAD_REQUEST", "The request body is not a JSON object.");
                    }
                }
            }
            apiRequest.Body = apiRequest.Body ?? new JObject();
            apiRequest.RequestId = (string)apiRequest.Body["requestHeader"]?["requestId"];

            lock (current)
            {
                if (route.NeedsToken)
                {
                    JObject tokenError = current.Authenticate(apiRequest);
                    if (tokenError != null)
                    {
                        return tokenError;
                    }
                }
                return route.Handler(current, apiRequest);
            }
        }

        static NameValueCollection ParseQuery(string query)
        {
            NameValueCollection values = new NameValueCollection();
            foreach (string pair in (query ?? string.Empty).TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string name = equals < 0 ? pair : pair.Substring(0, equals);
                string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
                values[Uri.UnescapeDataString(name)] = Uri.UnescapeDataString(value.Replace('+', ' '));
            }
            return values;
        }

        /// <summary>Every address the program calls (notes/api.md §2.4, the ★ rows), and no other.</summary>
        static readonly Route[] Routes =
        {
            // AUTH base
            new Route("POST", "auth/v2/web/login", false, (s, r) => s.Login(r)),
            new Route("GET", "auth/v2/getURLConfigs", true, (s, r) => s.UrlConfigs(r)),
            new Route("POST", "auth/v2/user/logout", false, (s, r) => s.Logout(r)),
            new Route("PUT", "auth/v2/device/updateDeviceUserPassword", true, (s, r) => s.UpdateDevicePassword(r)),
            // PLATFORM base
            new Route("GET", "platform/v2/user/{userId}", true, (s, r) => s.UserById(r)),
            new Route("GET", "platform/v2/company/{userId}/getCompanyByUserId", true, (s, r) => s.CompanyByUserId(r)),
            new Route("GET", "platform/v2/site/{userId}/getSitesByUserId", true, (s, r) => s.SitesByUserId(r)),
            new Route("GET", "platform/v2/object/getAllIcons", true, (s, r) => s.AllIcons(r)),
            // MAPPING base
            new Route("GET", "mapping/v2/bacnetObject/objetUnit/getAllUnits", true, (s, r) => s.AllUnits(r)),
            new Route("GET", "mapping/v2/device/getDevicesByCompany", true, (s, r) => s.DevicesByCompany(r)),
            new Route("POST", "mapping/v2/device/create", true, (s, r) => s.CreateDevice(r)),
            new Route("PUT", "mapping/v2/device/update", true, (s, r) => s.UpdateDevice(r)),
            new Route("GET", "mapping/v2/siteContainerMapping/{siteId}/getSiteContainerBySiteId", true, (s, r) => s.ContainersBySite(r)),
            new Route("GET", "mapping/v2/siteContainerMapping/{siteId}/getSiteContainerBySiteIdAndDate", true, (s, r) => s.ContainersBySiteAndDate(r)),
            new Route("GET", "mapping/v2/siteContainerMapping/{containerId}/getSiteContainerMappingByContainerId", true, (s, r) => s.ContainerById(r)),
            new Route("POST", "mapping/v2/melvobexObject/getMelvobexObjectsAndTemplatesByTemplateId", true, (s, r) => s.TemplateObjects(r)),
            new Route("POST", "mapping/v2/container/create", true, (s, r) => s.CreateContainer(r)),
            new Route("PUT", "mapping/v2/container/update", true, (s, r) => s.UpdateContainer(r, false)),
            new Route("PUT", "mapping/v2/container/updateName", true, (s, r) => s.UpdateContainer(r, true)),
            new Route("PUT", "mapping/v2/container/delete", true, (s, r) => s.DeleteContainer(r)),
            new Route("GET", "mapping/v2/{siteId}/getCompleteMelvobexMappingBySiteId", true, (s, r) => s.CompleteMapping(r)),
            new Route("PUT", "mapping/v2/{siteId}/updateETMappingBySiteId", true, (s, r) => s.UpdateMapping(r)),
        };

        sealed class Route
        {
            readonly string[] parts;
            public string Method { get; }
            public bool NeedsToken { get; }
            public Func<Store, ApiRequest, JObject> Handler { get; }

            public Route(string method, string pattern, bool needsToken, Func<Store, ApiRequest, JObject> handler)
            {
                Method = method;
                parts = pattern.Split('/');
                NeedsToken = needsToken;
                Handler = handler;
            }

            public Dictionary<string, string> Match(string[] segments)
            {
                if (segments.Length != parts.Length)
                {
                    return null;
                }
                Dictionary<string, string> args = new Dictionary<string, string>();
                for (int i = 0; i < parts.Length; i++)
                {
                    if (parts[i].StartsWith("{"))
                    {
                        args[parts[i].Trim('{', '}')] = segments[i];
                    }
                    else if (parts[i] != segments[i])
                    {
                        return null;
                    }
                }
                return args;
            }
        }
    }

    /// <summary>One parsed call: path arguments, query, JSON body and, after the token check, the caller.</summary>
    internal sealed class ApiRequest
    {
        public Dictionary<string, string> Args { get; set; }
        public NameValueCollection Query { get; set; }
        public JObject Body { get; set; }
        public string RequestId { get; set; }
        public string BaseUrl { get; set; }
        public string Token { get; set; }
        public JObject User { get; set; }
        public string UserId => (string)User?["id"];
        public string CompanyId => (string)User?["companyId"];
    }

    /// <summary>
    /// The reply envelope (Models/ResponseHeader.cs, Models/Error.cs): success is status "SUCCESS"; failures are
    /// "FAILED" or "ERROR" with error.statusCode (text) and error.message.
    /// </summary>
    internal static class Envelope
    {
        public static JObject Ok(ApiRequest request, string message, JObject payload = null)
        {
            JObject reply = new JObject
            {
                ["responseHeader"] = Header(request?.RequestId, "SUCCESS", message, null)
            };
            if (payload != null)
            {
                foreach (JProperty property in payload.Properties())
                {
                    reply[property.Name] = property.Value;
                }
            }
            return reply;
        }

        public static JObject Fail(ApiRequest request, string status, string statusCode, string message)
        {
            return new JObject
            {
                ["responseHeader"] = Header(request?.RequestId, status, message,
                    new JObject { ["statusCode"] = statusCode, ["message"] = message })
            };
        }

        static JObject Header(string requestId, string status, string message, JObject error)
        {
            JObject header = new JObject
            {
                ["requestId"] = requestId ?? Guid.NewGuid().ToString(),
                ["responseId"] = Guid.NewGuid().ToString(),
                ["status"] = status,
                ["message"] = message,
            };
            if (error != null)
            {
                header["error"] = error;
            }
            return header;
        }
    }
}
