/*
 * Splits tree-view item lists into fixed-size batches, sends one-line text commands over TCP with
 * retries, and turns replies into JSON the callers can deserialize. ConnectSocket does the network
 * exchange. SocketConnectAndDispose runs it on a worker task and passes the reply through
 * SocketResponseValidate, which substitutes a fixed fallback JSON when the reply does not parse.
 * Folder lookups chain: GetDbPath builds on GetExecutionPath and GetLogsFilePath builds on
 * GetDbPath, each creating its folder through CreateDirectory and returning an empty string when
 * that fails.
 */
using engineeringTool.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Media;

namespace engineeringTool.BusinessL
{
    public static partial class Utilities
    {
        /// <summary>
        /// Cuts the list into consecutive batches of nSize items, the last one holding the
        /// remainder; for example 65 items with nSize 30 give batches of 30, 30 and 5, and an empty
        /// list gives no batches.
        /// </summary>
        public static List<List<TreeViewData>> ItemGroupForThread(List<TreeViewData> treeViews, int nSize = 30)
        {
            List<List<TreeViewData>> listItems = new List<List<TreeViewData>>();

            for (int i = 0; i < treeViews.Count; i += nSize)
            {
                listItems.Add(treeViews.GetRange(i, Math.Min(nSize, treeViews.Count - i)));
            }

            return listItems;
        }

        /// <summary>
        /// Gathers the direct childNodes of every top-level node, one level only, and then batches
        /// that flat list the same way as ItemGroupForThread.
        /// </summary>
        public static List<List<TreeViewData>> ControllerItemGroupForThread(List<TreeViewData> treeViews, int nSize = 30)
        {
            List<List<TreeViewData>> listItems = new List<List<TreeViewData>>();
            List<TreeViewData> nodes = new List<TreeViewData>();

            foreach (TreeViewData node in treeViews)
            {
                nodes.AddRange(node.childNodes);
            }

            for (int i = 0; i < nodes.Count; i += nSize)
            {
                listItems.Add(nodes.GetRange(i, Math.Min(nSize, nodes.Count - i)));
            }

            return listItems;
        }

        /// <summary>
        /// Returns 1 when a reply line was read and 0 after three failed attempts. On success,
        /// response holds the reply line; on failure, it holds the message of the last exception.
        /// </summary>
        public static int ConnectSocket(string ip, int port, string command, ref string response)
        {
            int status = 0;
            string responses = string.Empty;

            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(ip), port);

            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // Counts attempts. The loop allows three tries, numbered 0, 1 and 2.
            int i = 0;
            do
            {
                try
                {
                    string tempCommand = command;
                    
                    // Both timeouts are in milliseconds, so sends and reads give up after 40
                    // seconds.
                    socket.SendTimeout = 40000; 
                    socket.ReceiveTimeout = 40000; 
                    
                    //Create a socket connection with the specified server and port.
                    socket.Connect(ep);//Connects to a Remote Server

                    //Send and receive data.

                    NetworkStream stream = new NetworkStream(socket);
                    StreamReader sr = new StreamReader(stream);
                    StreamWriter sw = new StreamWriter(stream);

                    sw.WriteLine(command);
                    sw.Flush();
                    // Only one newline-terminated line is read, so the device must end its reply
                    // with a line break or the read waits for the timeout.
                    responses = sr.ReadLine();
                    sr.Close();

                    response = responses;
                    status = 1;

                    // Setting the counter to 3 makes the increment below push it past the loop
                    // condition, so a success ends the retries at once.
                    i = 3;
                    socket.Close();
                    socket.Dispose();
                }
                catch (Exception ex)
                {
                    EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
                    socket.Close();
                    // A closed socket cannot reconnect, so a fresh one is made only when another
                    // attempt will follow.
                    if (i < 2)
                    {
                        socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    }
                    response = ex.Message;
                }

                i++;

            } while (i < 3);

            return status;
        }

        /// <summary>
        /// Runs the blocking exchange on a thread-pool task and packs status and the validated
        /// message into one result object.
        /// </summary>
        public static Task<SocketCommandRequestResponse> SocketConnectAndDispose(string ip, int port, string command)
        {
            return Task.Run(() =>
            {
                Socket socket = null;
                SocketCommandRequestResponse socketCommandRequestResponse = new SocketCommandRequestResponse();
                
                string response = string.Empty;

                EtLogs.WriteLine("Socket Request : " + ip + "/" + port + "/" + command);

                int status = ConnectSocket(ip, port, command, ref response); //0 = unable to connect, 1 = success

                socketCommandRequestResponse.message = SocketResponseValidate(response);
                socketCommandRequestResponse.status = status;
                // The local socket is never assigned, so the result always carries null here;
                // ConnectSocket closes its own socket.
                socketCommandRequestResponse.socket = socket;

                return socketCommandRequestResponse;
            });
        }

        /// <summary>
        /// The deserialized object is discarded; the call only tests whether the text parses as a
        /// command response.
        /// </summary>
        public static string SocketResponseValidate(string validation)
        {
            try
            {
                CommanResponseRootObject commanResponseRootObject = JsonConvert.DeserializeObject<CommanResponseRootObject>(validation);

                // Text that parses is passed back unchanged, not re-serialized.
                return validation;
            }
            catch (Exception)
            {
                // Replies that fail to parse, such as an exception message stored by
                // ConnectSocket, are replaced by this fixed JSON. Its message says there was no
                // response from the device.
                return "{ 'command': '', 'commandStatus': 0, 'response':   { 'inActiveTime': 0," +
                    "'isAuthenticated': false,'isConfigured': false,'setIsServiceRunning': false, " +
                    "'deviceName': '', 'message': 'No response from device.', 'username': '','loginURL': '','edgeURL': '','tokenStatus':0 }}";
            }
        }

        public static CommanResponse SocketOnlyResponseValidate(CommanResponse validation)
        {
            // The fallback object is built before the try, so both the null branch and the catch
            // can return it.
            CommanResponse commanResponse = JsonConvert.DeserializeObject<CommanResponse>("{ 'inActiveTime': 0," +
                    "'isAuthenticated': false,'isConfigured': false,'setIsServiceRunning': false, " +
                    "'deviceName': '', 'message': 'No response from device.', 'username': '','loginURL': '','edgeURL': '' }");
            try
            {
                // A non-null input is returned as the same object, with only a null or empty
                // message replaced by the no-response text.
                if (validation != null)
                {
                    if (validation.message == null)
                    {
                        validation.message = "No response from device.";
                    }
                    else
                        if (validation.message.Length <= 0)
                    {
                        validation.message = "No response from device.";
                    }

                    return validation;
                }
                else
                {
                    return commanResponse;
                }
            }
            catch (Exception)
            {
                return commanResponse;
            }
        }

        /// <summary>
        /// Walks the visual tree below parent looking for an element of type T, checking each child
        /// before descending into it; it returns default when nothing is found or parent has no
        /// children.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                else
                {
                    break;
                }
            }
            return child;
        }

        public static string GetExecutionPath()
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly == null)
            {
                // When no entry assembly is available, the assembly of the method in the outermost
                // stack frame is used instead.
                entryAssembly = new System.Diagnostics.StackTrace().GetFrames().Last().GetMethod().Module.Assembly;
            }

            return Path.GetDirectoryName(entryAssembly.Location);
        }

        public static string GetDbPath()
        {
            string executionPath = GetExecutionPath();
            if (!string.IsNullOrEmpty(executionPath))
            {
                // The database folder sits directly under the executable's folder and is created
                // if missing.
                string dbPath = executionPath + "\\" + Properties.Resources.DATABASE_FOLDER;
                return CreateDirectory(dbPath);

            }

            return string.Empty;
        }

        public static string GetLogsFilePath()
        {
            string dbPath = GetDbPath();

            if (!string.IsNullOrEmpty(dbPath))
            {
                // The logs folder is nested inside the database folder, so an empty database path
                // also yields an empty logs path.
                string dbLogsPath = dbPath + "\\" + Properties.Resources.LOGS_FOLDER;
                return CreateDirectory(dbLogsPath);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the path when the folder exists or could be created. It returns an empty string
        /// when creation throws or the folder is still absent, which is the signal both callers
        /// test for.
        /// </summary>
        private static string CreateDirectory(string locationWithFile)
        {
            if (!Directory.Exists(locationWithFile))
            {
                try
                {
                    Directory.CreateDirectory(locationWithFile);

                    if (Directory.Exists(locationWithFile))
                    {
                        return locationWithFile;
                    }

                    return string.Empty;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            else
            {
                return locationWithFile;
            }
        }

        /// <summary>
        /// Appends " (0)" to the name whenever the collection holds at least one item; a null or
        /// empty collection returns the name unchanged.
        /// </summary>
        public static string GetBACnetObjectName(ObservableCollection<TreeViewData> treeViewData, string name)
        {
            string returnName = string.Empty;

            if (treeViewData != null)
            {
                if (treeViewData.Count > 0)
                {
                    return name + " (0)";
                }
            }

            return name;
        }
    }
}
