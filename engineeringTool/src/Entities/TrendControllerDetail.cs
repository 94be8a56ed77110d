using engineeringTool.Models;
using System.Collections.Generic;

namespace engineeringTool.Entities
{
    /// <summary>
    /// Trend controller data kept on a tree node (TreeViewData.otherControllerDetail): the
    /// driver's device record, its node number and CNC ports, its specification text, and for an
    /// object node the Trend object type.
    /// </summary>
    public class TrendControllerDetail
    {
        public TrendDevice trendDevice { get; set; }
        public int nodeNumber { get; set; }
        public List<TrendPort> ports { get; set; }
        public string deviceProperties { get; set; }
        public TObjectType tObjectType { get; set; }
    }
}
