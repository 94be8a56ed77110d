using TControl = TObjectType;

namespace engineeringTool.Models
{
    /// <summary>
    /// TrendModel only groups the nested classes, which are referred to as
    /// TrendModel.TrendObjectModel and TrendModel.TrendDeviceAndObjectProperties.
    /// </summary>
    public class TrendModel
    {
        public class TrendObjectModel
        {
            public string ip { get; set; }
            public string name { get; set; }
            public int type { get; set; }
            public int instanceId { get; set; }
            public string presentValue { get; set; }
            public string deviceId { get; set; }
            public int portNo { get; set; }
            /// <summary>
            /// TControl is the alias for the driver's TObjectType. Both type and objectType describe
            /// a type, and nothing here keeps them in step.
            /// </summary>
            public TControl objectType { get; set; }
            public int CNCsPort { get; set; }
        }

        public class TrendDeviceAndObjectProperties
        {
            public string name { get; set; }
            public string value { get; set; }
        }
    }
}
