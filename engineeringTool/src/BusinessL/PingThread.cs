/*
 * Probes one address for NetworkScanner. A PingThread is given the address, its position and the
 * scanner's shared collections, then Ping runs on its own thread. Ping sends up to PingCount echo
 * requests. On the first success it finds a name by reverse DNS or from the device's web page
 * title, reads the MAC address by running arp, and adds an IPInfo to IPs under its position.
 * Whether or not the host answered, it then adds its position to ScannedIPs, which is how the
 * scanner counts finished probes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace engineeringTool.BusinessL
{
   
    class PingThread
    {
        public bool resolveNames;

        public string ip;

        public int ThreadNo;

        /// <summary>
        /// Shared with NetworkScanner and with every other PingThread of the same scan, and locked
        /// for each Add.
        /// </summary>
        public List<int> ScannedIPs;

        public int timeout;

        /// <summary>
        /// Shared responder list keyed by ThreadNo. The scanner takes the same lock when it copies
        /// the values.
        /// </summary>
        internal SortedList<int,  engineeringTool.Models.IPInfo> IPs;
        /// <summary>
        /// Maximum number of attempts. At 0 or below no request is sent, but the position is still
        /// added to ScannedIPs.
        /// </summary>
        internal int PingCount;

        [DllImport("iphlpapi.dll", ExactSpelling = true)]
        static extern int SendARP(Int32 DestIP, Int32 SrcIP, Byte[] pMacAddr, ref Int32 PhyAddrLen);


        public void Ping()
        {
            Ping p = new Ping();
            int count = 0;
            // Attempts stop at the first success. With PingCount 3, a timeout followed by a reply
            // sends two requests.
            while (count < PingCount)
            {
                try
                {
                    // If Send throws, the catch below swallows the exception and it counts as a
                    // failed attempt.
                    PingReply r = p.Send(ip, timeout);
                    if (r != null)
                    {
                        if (r.Status == IPStatus.Success)
                        {
                            string name = string.Empty;
                            string macAdd = string.Empty;
                            // A failed reverse lookup is ignored and leaves name empty.
                            if (resolveNames)
                                try
                                {
                                    IPHostEntry hst = Dns.GetHostByAddress(ip);
                                    name = hst.HostName;
                                }
                                catch
                                {
                                }
                            // Falls back to the web page title when lookup is off, fails, or only
                            // returns the address text itself.
                            if (name == string.Empty || name == ip)
                            {
                                name = GetPageTitle(ip);
                            }

                            // Get the MacAddress
                            macAdd = GetMacAddress(IPAddress.Parse(ip));

                            // RoundtripTime is in milliseconds, stored as a TimeSpan.
                            engineeringTool.Models.IPInfo info = new engineeringTool.Models.IPInfo(ip, name, macAdd, TimeSpan.FromMilliseconds(r.RoundtripTime));
                            lock (IPs)
                            {
                                IPs.Add(ThreadNo, info);
                            }
                            break;
                        }
                    }
                }
                catch
                {
                }
                count++;
            }
            // This runs after every path through the loop, so the scanner's finished count moves
            // on even for silent addresses.
            lock (ScannedIPs)
            {
                ScannedIPs.Add(ThreadNo);
            }
        }

        /// <summary>
        /// Returns "Router/AP (title)" from the first &lt;title&gt; tag. On an HTTP error response
        /// it returns the WWW-Authenticate value instead. Returns "" when there is no title, no
        /// response or a page it cannot read.
        /// </summary>
        private string GetPageTitle(string ip)
        {
            System.Net.WebClient w = new System.Net.WebClient();
            try
            {
                System.IO.Stream s = w.OpenRead("http://" + ip);
                StreamReader sr = new StreamReader(s);
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    StringBuilder sb = new StringBuilder();
                    int start = 0;
                    int end = 0;
                    // The search is case-insensitive through ToLower, and start is the tag's index
                    // within this first line.
                    if ((start = line.ToLower().IndexOf("<title>")) != -1)
                    {
                        sb.Append(line);
                        // Keeps appending lines until one contains </title>. end is that tag's
                        // index within the last line read. If the stream ends first, the null line
                        // throws and the generic catch returns "".
                        while ((end = line.ToLower().IndexOf("</title>")) == -1)
                        {
                            line = sr.ReadLine();
                            sb.Append(line);
                        }
                        sr.Close();
                        s.Close();
                        w.Dispose();
                        // For "<title>Home</title>", start is 0 and end is 11, so Substring(7, 4)
                        // gives "Home".
                        string match = sb.ToString().Substring(start + 7, end - start - 7);
                        // Decodes decimal character references, so "&#38;" becomes "&". A
                        // non-numeric reference such as "&#x26;" only loses its "&#" and ";",
                        // leaving "x26".
                        match = new Regex("&#[^;]+;").Replace(match, delegate(Match m)
                        {
                            string v = m.Value.ToString().Replace("&#", "").Replace(";", "");
                            int code = 0;
                            if (int.TryParse(v, out code))
                                return Convert.ToChar(int.Parse(v)).ToString();
                            else
                                return v;
                        });
                        return "Router/AP (" + match + ")";
                    }
                }
                sr.Close();
                s.Close();
                w.Dispose();
                return "";
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                   // A missing header gives null. A header of 12 or more characters loses its
                   // first 12 characters and any surrounding double quotes. A shorter header is
                   // returned as it is.
                   string header = response.Headers?["WWW-Authenticate"];
                   string headerValue = header != null && header.Length >= 12 ? header.Substring(12).Trim('"') : header;
                    w.Dispose();
                    return headerValue;
                    ;
                }
                else
                    return "";
            }
            catch (Exception)
            {
                return "";
            }

        }


        // Gets the Mac Address on the basis of IP address
        public static string GetMacAddress(IPAddress ipAddress)
        {
            string macAddress = string.Empty;
            try
            {
                System.Diagnostics.Process pProcess = new System.Diagnostics.Process();
                pProcess.StartInfo.FileName = "arp";
                // Runs the arp tool for this address only and captures its standard output.
                pProcess.StartInfo.Arguments = "-a " + ipAddress.ToString();
                pProcess.StartInfo.UseShellExecute = false;
                pProcess.StartInfo.RedirectStandardOutput = true;
                pProcess.StartInfo.CreateNoWindow = true;
                pProcess.Start();
                string strOutput = pProcess.StandardOutput.ReadToEnd();
                // Takes the last two characters of the fourth dash-separated piece, the fifth to
                // eighth pieces whole, and the first two characters of the ninth, joined with
                // colons. So output with three dashes ahead of a MAC written as six dash-joined
                // pairs yields the colon form.
                string[] substrings = strOutput.Split('-');
                if (substrings.Length >= 8)
                {
                    macAddress = substrings[3].Substring(Math.Max(0, substrings[3].Length - 2))
                             + ":" + substrings[4] + ":" + substrings[5] + ":" + substrings[6]
                             + ":" + substrings[7] + ":" + substrings[8].Substring(0, 2);
                }
            }
            catch (Exception)
            {
                // Any failure, such as arp not starting or too few pieces, gives an empty MAC
                // string.
                macAddress = string.Empty;
            }
            return macAddress;
        }
    }
}
