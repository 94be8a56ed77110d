/*
 * Scan options for a controller: an action plus two flags that the constructor sets to false,
 * which is already the bool default.
 */
namespace engineeringTool.Models
{
    public class ControllerScanModel
    {
        public ControllerScanModel()
        {
            IsBACnetScan = false;
            IsTrendScan = false;
        }

        public ControllerScanAction IsScanAction { get; set; }
        public bool IsBACnetScan { get; set; }
        public bool IsTrendScan { get; set; }
    }
}
