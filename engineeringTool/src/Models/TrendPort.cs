namespace engineeringTool.Models
{
    /// <summary>
    /// One CNC port of a Trend controller, as kept on the tree node (TrendControllerDetail.ports).
    /// </summary>
    public class TrendPort
    {
        public int cnc { get; set; }
        public int port { get; set; }
        public bool isDefault { get; set; }
        public bool isUsed { get; set; }
    }

    /// <summary>
    /// Copy of a TrendPort shown in the property grid of a Trend device.
    /// </summary>
    public class TrendCncPort
    {
        public int cnc { get; set; }
        public int port { get; set; }
        public bool isDefault { get; set; }
        public bool isUsed { get; set; }
    }
}
