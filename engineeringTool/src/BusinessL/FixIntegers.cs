namespace engineeringTool.BusinessL
{
    /// <summary>
    /// FixIntegers Values: node kinds (TreeViewData.property.type) as the object collection and
    /// the device selection code name them. The BACnet tree holds the BACnet folder (-1) with IP
    /// controllers (1), their MS/TP devices (2), object-type nodes (3) and objects (4); the Trend
    /// folder (-2) holds LAN nodes (995), outstations (994), MS/TP outstations (993), object-type
    /// nodes (997) and objects (996). The device trees hold templates (7) and objects (9).
    /// </summary>
    public static class FixIntegers
    {
        public const int BACnetNetworkType = -1;
        public const int BACnetMstpNetworkType = -2;
        public const int BACnetIpDeviceType = 1;
        public const int BACnetMstpDeviceType = 2;
        public const int BACnetTypeDeviceType = 3;
        public const int BACnetObjectType = 4;
        public const int BACnetJalberioIpDeviceType = 995;
        public const int BACnetJalberioIpDeviceTypeConverted = 994;
        public const int BACnetJalberioMstpDeviceTypeConverted = 993;
        public const int BACnetJalberioTypeDeviceTypeConverted = 997;
        public const int BACnetJalberioObjectTypeConverted = 996;
        public const int TemplateType = 7;
        public const int BSMMappedObjectType = 9;
        public const int ObjectWithoutMappingType = 999;
        public const int ReferenceType = 1000;
        /// <summary>
        /// Container code of a system container; mapped objects directly under one are left out.
        /// </summary>
        public const int SystemType = 98;
    }
}
