namespace engineeringTool.Models
{
    /// <summary>
    /// Outcome of a device-side step (scan-time test, find and scan). status is a number or a
    /// ScanTimeStatus name as text, statusCode the device's own code, and objData whatever the
    /// step hands back (the device row or the collection of devices).
    /// </summary>
    public class FunctionStatusResponse
    {
        public string status { get; set; }
        public string message { get; set; }
        public int statusCode { get; set; }
        public object objData { get; set; }
    }
}
