/*
 * Scans a run of IPv4 addresses by starting one PingThread per address on a background task, and
 * reports progress once a second. ScanIPs gives each PingThread the current address, its
 * zero-based position and references to the shared Ips and scannedIps collections, then moves to
 * the next address with IncreaseIP. A PingThread adds a host that answers to Ips under its
 * position, and adds its position to scannedIps when it finishes. Timer_Tick compares that
 * finished count with TotalIps, passes the count and a snapshot of the responders to the progress
 * callback, and stops ticking once the two match.
 */
using engineeringTool.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Network Device Scanner
    /// </summary> 
    public class NetworkScanner
    {

        /// <summary>
        /// Responding hosts keyed by scan position, so Values come out in scan order. The same
        /// object is the lock that PingThread takes when adding.
        /// </summary>
        private SortedList<int, IPInfo> Ips;
        private bool cancel = false;
        /// <summary>
        /// Positions of threads that have finished, whether or not the host answered. Its Count is
        /// the progress figure.
        /// </summary>
        private List<int> scannedIps;
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// The Windows Forms timer ticks only through a Windows message loop. Elsewhere (Mono, where
        /// Windows Forms needs an X display) a thread-pool timer gives the same one-second ticks.
        /// </summary>
        private static readonly bool formsMessageLoop = Environment.OSVersion.Platform == PlatformID.Win32NT;
        private System.Threading.Timer poolTimer;
        private Action<int, List<IPInfo>> progress;
        /// <summary>
        /// Number of threads started so far. Cancel overwrites it with RequistedIPCount.
        /// </summary>
        private int TotalIps;
        private int RequistedIPCount;

        public void ScanIPs(IPAddress IPBase, bool ResolveNames, Action<int, List<IPInfo>> Progress, int Timeout = 1000, int IpCount = 255, int pingCount = 1)
        {
            this.progress = Progress;
            timer.Interval = 1000;
            timer.Tick += new EventHandler(this.Timer_Tick);
            // On Windows the Forms timer is started. Elsewhere a thread-pool timer calls
            // Timer_Tick with the same one-second due time and period.
            if (formsMessageLoop)
                timer.Start();
            else
                poolTimer = new System.Threading.Timer(state => Timer_Tick(null, EventArgs.Empty), null, timer.Interval, timer.Interval);
            scannedIps = new List<int>();
            Ips = new SortedList<int, IPInfo>();
            IPAddress IP = IPBase;
            RequistedIPCount = IpCount;
            TotalIps = 0;
            cancel = false;
            // The loop runs on the thread pool, so ScanIPs returns at once and results arrive only
            // through the progress callback.
            Task.Run(() =>
            {
                for (int i = 1; i <= IpCount; i++)
                {
                    PingThread p = new PingThread();
                    p.ip = IP.ToString();
                    p.resolveNames = ResolveNames;
                    // Positions are unique within one scan, so the Add on Ips in PingThread never
                    // meets an existing key.
                    p.ThreadNo = i - 1;
                    p.timeout = Timeout;
                    p.ScannedIPs = scannedIps;
                    p.PingCount = pingCount;
                    p.IPs = this.Ips;
                    Thread t = new Thread(new ThreadStart(p.Ping));

                    // Wait for previous to complete
                    while (!cancel && TotalIps - scannedIps.Count > 100)
                        Thread.Sleep(100);

                    // The wait above lets a new thread start only when at most 100 started threads
                    // are unfinished. For example, with 150 started and 49 finished the gap is
                    // 101, so the loop sleeps in 100 ms steps until one more finishes.
                    TotalIps++;
                    t.Start();

                    if (i % 20 == 0 && formsMessageLoop)
                    {
                        Application.DoEvents();
                    }

                    // The check comes after the thread starts, so the thread for the current
                    // address still runs to its end.
                    if (cancel)
                        return;

                    IP = IncreaseIP(IP);
                    // IncreaseIP returns null when the range is used up, which can end the scan
                    // before IpCount addresses.
                    if (IP == null)
                        return;
                }
            });

        }

        private IPAddress IncreaseIP(IPAddress IP)
        {
            byte[] b = IP.GetAddressBytes();
            try
            {
                if (b[3] < 254)
                    b[3]++;
                else
                {
                    b[3] = 1;
                    if (b[2] < 255)
                        b[2]++;
                    else
                    {
                        b[2] = 0;
                        if (b[1] < 255)
                            b[1]++;
                        else
                            return null;
                    }
                }
                return new IPAddress(b);
            }
            catch
            {
                return null;
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // After Cancel, count is forced to TotalIps, which Cancel set to the requested count.
            // The tick then stops the timer and reports the scan as complete.
            int count = cancel ? TotalIps : scannedIps.Count;
            if (count == TotalIps)
            {
                if (formsMessageLoop)
                    timer.Stop();
                else
                    poolTimer.Dispose();
            }
            // Holding the lock shared with PingThread keeps ToList from running while a thread
            // adds to Ips.
            lock (Ips)
            {
                if (count > 0)
                {
                    progress.Invoke(count, Ips.Values.ToList());
                }
            }
        }

        /// <summary>
        /// Cancels the network scanning
        /// </summary>
        public void Cancel()
        {
            // Setting TotalIps to the requested count makes the next tick report that count and
            // stop the timer. The flag ends the throttle wait and the start loop.
            TotalIps = RequistedIPCount;
            cancel = true;
        }

    }
}
