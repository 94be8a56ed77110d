// Stand-in for the enums of the System.IO.BACnet library (not served here): only the enums the
// engineering tool names, with the standard ASHRAE 135 names and numbers. Enums the tool casts from
// numbers a device sends (object types, units, reliability, ...) list the standard values.
namespace System.IO.BACnet
{
    /// <summary>
    /// Only IP is listed here, while the library's enum also names the other data links (None as 0,
    /// MS/TP, Ethernet, ARCNET, LonTalk, PTP, IPv6), so a cast from any other number gives an
    /// unnamed value.
    /// </summary>
    public enum BacnetAddressTypes
    {
        IP = 1,
    }

    public enum BacnetSegmentations
    {
        SEGMENTATION_BOTH = 0,
        SEGMENTATION_TRANSMIT = 1,
        SEGMENTATION_RECEIVE = 2,
        SEGMENTATION_NONE = 3,
    }

    public enum BacnetMaxSegments : byte
    {
        MAX_SEG0 = 0,
        MAX_SEG2 = 0x10,
        MAX_SEG4 = 0x20,
        MAX_SEG8 = 0x30,
        MAX_SEG16 = 0x40,
        MAX_SEG32 = 0x50,
        MAX_SEG64 = 0x60,
        MAX_SEG65 = 0x70,
    }

    public enum BacnetApplicationTags
    {
        BACNET_APPLICATION_TAG_ENUMERATED = 9,
    }

    // int-based: the tool unboxes Enum.GetValues items with (int).
    public enum BacnetObjectTypes
    {
        OBJECT_ANALOG_INPUT = 0,
        OBJECT_ANALOG_OUTPUT = 1,
        OBJECT_ANALOG_VALUE = 2,
        OBJECT_BINARY_INPUT = 3,
        OBJECT_BINARY_OUTPUT = 4,
        OBJECT_BINARY_VALUE = 5,
        OBJECT_CALENDAR = 6,
        OBJECT_COMMAND = 7,
        OBJECT_DEVICE = 8,
        OBJECT_EVENT_ENROLLMENT = 9,
        OBJECT_FILE = 10,
        OBJECT_GROUP = 11,
        OBJECT_LOOP = 12,
        OBJECT_MULTI_STATE_INPUT = 13,
        OBJECT_MULTI_STATE_OUTPUT = 14,
        OBJECT_NOTIFICATION_CLASS = 15,
        OBJECT_PROGRAM = 16,
        OBJECT_SCHEDULE = 17,
        OBJECT_AVERAGING = 18,
        OBJECT_MULTI_STATE_VALUE = 19,
        OBJECT_TRENDLOG = 20,
        OBJECT_LIFE_SAFETY_POINT = 21,
        OBJECT_LIFE_SAFETY_ZONE = 22,
        OBJECT_ACCUMULATOR = 23,
        OBJECT_PULSE_CONVERTER = 24,
        OBJECT_EVENT_LOG = 25,
        OBJECT_GLOBAL_GROUP = 26,
        OBJECT_TREND_LOG_MULTIPLE = 27,
        OBJECT_LOAD_CONTROL = 28,
        OBJECT_STRUCTURED_VIEW = 29,
        OBJECT_ACCESS_DOOR = 30,
        OBJECT_TIMER = 31,
        OBJECT_ACCESS_CREDENTIAL = 32,
        OBJECT_ACCESS_POINT = 33,
        OBJECT_ACCESS_RIGHTS = 34,
        OBJECT_ACCESS_USER = 35,
        OBJECT_ACCESS_ZONE = 36,
        OBJECT_CREDENTIAL_DATA_INPUT = 37,
        OBJECT_NETWORK_SECURITY = 38,
        OBJECT_BITSTRING_VALUE = 39,
        OBJECT_CHARACTERSTRING_VALUE = 40,
        OBJECT_DATE_PATTERN_VALUE = 41,
        OBJECT_DATE_VALUE = 42,
        OBJECT_DATETIME_PATTERN_VALUE = 43,
        OBJECT_DATETIME_VALUE = 44,
        OBJECT_INTEGER_VALUE = 45,
        OBJECT_LARGE_ANALOG_VALUE = 46,
        OBJECT_OCTETSTRING_VALUE = 47,
        OBJECT_POSITIVE_INTEGER_VALUE = 48,
        OBJECT_TIME_PATTERN_VALUE = 49,
        OBJECT_TIME_VALUE = 50,
        OBJECT_NOTIFICATION_FORWARDER = 51,
        OBJECT_ALERT_ENROLLMENT = 52,
        OBJECT_CHANNEL = 53,
        OBJECT_LIGHTING_OUTPUT = 54,
        OBJECT_BINARY_LIGHTING_OUTPUT = 55,
        OBJECT_NETWORK_PORT = 56,
        OBJECT_ELEVATOR_GROUP = 57,
        OBJECT_ESCALATOR = 58,
        OBJECT_LIFT = 59,
    }

    // The ids the tool names, plus the standard ones the simulated devices of the data file hold.
    public enum BacnetPropertyIds : uint
    {
        PROP_ACKED_TRANSITIONS = 0,
        PROP_ACTIVE_TEXT = 4,
        PROP_ALL = 8,
        PROP_APPLICATION_SOFTWARE_VERSION = 12,
        PROP_NOTIFICATION_CLASS = 17,
        PROP_COV_INCREMENT = 22,
        PROP_DEADBAND = 25,
        PROP_DESCRIPTION = 28,
        PROP_EFFECTIVE_PERIOD = 32,
        PROP_EVENT_ENABLE = 35,
        PROP_EVENT_STATE = 36,
        PROP_EXCEPTION_SCHEDULE = 38,
        PROP_FIRMWARE_REVISION = 44,
        PROP_HIGH_LIMIT = 45,
        PROP_INACTIVE_TEXT = 46,
        PROP_LIMIT_ENABLE = 52,
        PROP_LIST_OF_OBJECT_PROPERTY_REFERENCES = 54,
        PROP_LOCAL_DATE = 56,
        PROP_LOCAL_TIME = 57,
        PROP_LOCATION = 58,
        PROP_LOW_LIMIT = 59,
        PROP_MAX_APDU_LENGTH_ACCEPTED = 62,
        PROP_MAX_INFO_FRAMES = 63,
        PROP_MAX_MASTER = 64,
        PROP_MAX_PRES_VALUE = 65,
        PROP_MIN_PRES_VALUE = 69,
        PROP_MODEL_NAME = 70,
        PROP_NOTIFY_TYPE = 72,
        PROP_NUMBER_OF_STATES = 74,
        PROP_OBJECT_IDENTIFIER = 75,
        PROP_OBJECT_LIST = 76,
        PROP_OBJECT_NAME = 77,
        PROP_OBJECT_TYPE = 79,
        PROP_OUT_OF_SERVICE = 81,
        PROP_POLARITY = 84,
        PROP_PRESENT_VALUE = 85,
        PROP_PRIORITY_FOR_WRITING = 88,
        PROP_PROTOCOL_VERSION = 98,
        PROP_RELIABILITY = 103,
        PROP_RELINQUISH_DEFAULT = 104,
        PROP_SEGMENTATION_SUPPORTED = 107,
        PROP_STATE_TEXT = 110,
        PROP_STATUS_FLAGS = 111,
        PROP_SYSTEM_STATUS = 112,
        PROP_TIME_DELAY = 113,
        PROP_UNITS = 117,
        PROP_VENDOR_IDENTIFIER = 120,
        PROP_VENDOR_NAME = 121,
        PROP_WEEKLY_SCHEDULE = 123,
        PROP_EVENT_TIME_STAMPS = 130,
        PROP_PROTOCOL_REVISION = 139,
        PROP_DATABASE_REVISION = 155,
        PROP_LAST_RESTORE_TIME = 157,
        PROP_SCHEDULE_DEFAULT = 174,
        PROP_BACKUP_AND_RESTORE_STATE = 338,
        PROP_PROPERTY_LIST = 371,
    }

    // Common standard engineering units.
    public enum BacnetUnitsId
    {
        /// <summary>
        /// This is a subset of the library's full list of standard units, so a units number from a
        /// device that is missing here prints as its number instead of a name.
        /// </summary>
        UNITS_AMPERES = 3,
        UNITS_VOLTS = 5,
        UNITS_KILOWATT_HOURS = 19,
        UNITS_HERTZ = 27,
        UNITS_PERCENT_RELATIVE_HUMIDITY = 29,
        UNITS_LUXES = 37,
        UNITS_WATTS = 47,
        UNITS_KILOWATTS = 48,
        UNITS_PASCALS = 53,
        UNITS_KILOPASCALS = 54,
        UNITS_BARS = 55,
        UNITS_DEGREES_CELSIUS = 62,
        UNITS_DEGREES_KELVIN = 63,
        UNITS_DEGREES_FAHRENHEIT = 64,
        UNITS_HOURS = 71,
        UNITS_MINUTES = 72,
        UNITS_SECONDS = 73,
        UNITS_METERS_PER_SECOND = 74,
        UNITS_CUBIC_METERS = 80,
        UNITS_LITERS = 82,
        UNITS_LITERS_PER_SECOND = 87,
        UNITS_NO_UNITS = 95,
        UNITS_PARTS_PER_MILLION = 96,
        UNITS_PERCENT = 98,
        UNITS_REVOLUTIONS_PER_MINUTE = 104,
    }

    public enum BacnetReliability
    {
        RELIABILITY_NO_FAULT_DETECTED = 0,
        RELIABILITY_NO_SENSOR = 1,
        RELIABILITY_OVER_RANGE = 2,
        RELIABILITY_UNDER_RANGE = 3,
        RELIABILITY_OPEN_LOOP = 4,
        RELIABILITY_SHORTED_LOOP = 5,
        RELIABILITY_NO_OUTPUT = 6,
        RELIABILITY_UNRELIABLE_OTHER = 7,
        RELIABILITY_PROCESS_ERROR = 8,
        RELIABILITY_MULTI_STATE_FAULT = 9,
        RELIABILITY_CONFIGURATION_ERROR = 10,
        RELIABILITY_COMMUNICATION_FAILURE = 12,
        RELIABILITY_MEMBER_FAULT = 13,
    }

    public enum BacnetDeviceStatus
    {
        OPERATIONAL = 0,
        OPERATIONAL_READONLY = 1,
        DOWNLOAD_REQUIRED = 2,
        DOWNLOAD_IN_PROGRESS = 3,
        NON_OPERATIONAL = 4,
        BACKUP_IN_PROGRESS = 5,
    }

    public enum BACnetBackupState
    {
        IDLE = 0,
        PREPARING_FOR_BACKUP = 1,
        PREPARING_FOR_RESTORE = 2,
        PERFORMING_A_BACKUP = 3,
        PERFORMING_A_RESTORE = 4,
        BACKUP_FAILURE = 5,
        RESTORE_FAILURE = 6,
    }

    // Only its nested enums are used by the tool.
    public struct BacnetEventNotificationData
    {
        /// <summary>
        /// The library's struct also carries the notification's own fields, such as the initiating
        /// object, time stamp and from/to states; here it holds none.
        /// </summary>
        public enum BacnetNotifyTypes
        {
            NOTIFY_ALARM = 0,
            NOTIFY_EVENT = 1,
            NOTIFY_ACK_NOTIFICATION = 2,
        }

        public enum BacnetEventStates
        {
            EVENT_STATE_NORMAL = 0,
            EVENT_STATE_FAULT = 1,
            EVENT_STATE_OFFNORMAL = 2,
            EVENT_STATE_HIGH_LIMIT = 3,
            EVENT_STATE_LOW_LIMIT = 4,
            EVENT_STATE_LIFE_SAFETY_ALARM = 5,
        }
    }
}
