using System;

namespace engineeringTool.Models
{
    /// <summary>
    /// One host that answered the IP tool's ping sweep.
    /// </summary>
    public class IPInfo
    {
        public IPInfo(string ip, string name, string macAddress, TimeSpan rtt)
        {
            IP = ip;
            Name = name;
            this.macAddress = macAddress;
            RTT = rtt;
        }

        public string IP { get; set; }
        public string Name { get; set; }
        public string macAddress { get; set; }
        public TimeSpan RTT { get; set; }
    }
}
