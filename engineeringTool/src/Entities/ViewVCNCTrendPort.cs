namespace engineeringTool.Entities
{
    /// <summary>
    /// The Trend controller the tool is connected to over the virtual CNC port: its IP address,
    /// LAN number and the driver's device record. A new instance means no connection.
    /// </summary>
    public class ViewVCNCTrendPort
    {
        public string ip { get; set; }
        public int lanNo { get; set; }
        public TrendDevice trendDevice { get; set; }
    }
}
