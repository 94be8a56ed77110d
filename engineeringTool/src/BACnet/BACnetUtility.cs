using Newtonsoft.Json;
using System.IO.BACnet;

namespace engineeringTool.BACnet
{
    /// <summary>
    /// BACnet helpers for stored mappings. A device's BacnetAddress is stored as JSON (the
    /// bacnetAddress column and mapping field).
    /// </summary>
    public class BACnetUtility
    {
        private static BACnetUtility instance;

        public static BACnetUtility GetInstance()
        {
            if (instance == null)
            {
                instance = new BACnetUtility();
            }
            return instance;
        }

        /// <summary>
        /// The BacnetAddress stored as JSON; null for an empty text.
        /// </summary>
        public BacnetAddress GetBacnetAddress(string bacnetAddressJson)
        {
            return JsonConvert.DeserializeObject<BacnetAddress>(bacnetAddressJson);
        }
    }
}
