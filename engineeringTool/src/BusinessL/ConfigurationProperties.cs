namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Node kinds and states used when a saved BACnet mapping is loaded: IP controller (1), MS/TP
    /// device (2), object-type node (3) and object (4), as numbers for property.type and as text
    /// for the stored controllerType; Connected is the status of a connected node.
    /// </summary>
    public static class ConfigurationProperties
    {
        public const int ipController = 1;
        public const int MSTPController = 2;
        public const int bacnetObjectType = 3;
        public const int bacnetObject = 4;
        public const int Connected = 1;
    }
}
