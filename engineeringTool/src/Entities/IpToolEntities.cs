/*
 * Defines the data shapes the IP tool passes around. IpToolPhysicalDevice holds one device with
 * its settings and scan progress, and its setters that have a backing field report each change
 * through BaseHandler's NotifyPropertyChanged. The remaining classes are plain property bags:
 * requests pair a command string with a data object, some adding a token, and the two response
 * roots wrap a command, a commandStatus and a response body. IpToolWindowResponse gathers a
 * Socket, a parsed CommanResponseRootObject, the settings and the device into one object. No type
 * here holds logic beyond constructor defaults, so each field's meaning comes from the code that
 * fills and reads it.
 */
using engineeringTool.BusinessL;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;

namespace engineeringTool.Entities
{
    /// <summary>
    /// One device row in the IP tool. Each property with a private backing field calls
    /// NotifyPropertyChanged with its own name on every assignment, with no check for an unchanged
    /// value, so setting progress to 5 twice announces it twice. Auto-properties such as hostName,
    /// ipAddress and portNo raise nothing when changed.
    /// </summary>
    public class IpToolPhysicalDevice : BaseHandler
    {
        public int row { get; set; }
        public string hostName { get; set; }
        public string ipAddress { get; set; }
        public string modifiedIp { get; set; }
        private string _scannedTime;
        /// <summary>
        /// Kept as text, not a DateTime, so any format the caller writes is stored as given.
        /// </summary>
        public string scannedTime
        {
            get
            {
                return _scannedTime;
            }
            set
            {
                _scannedTime = value;
                NotifyPropertyChanged("scannedTime");
            }
        }

        private int _progress;
        /// <summary>
        /// No setter clamps progress, so a value above progressBarMaxValue or below zero is stored
        /// as given.
        /// </summary>
        public int progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                NotifyPropertyChanged("progress");
            }
        }
        private int _progressBarMaxValue;
        public int progressBarMaxValue
        {
            get
            {
                return _progressBarMaxValue;
            }
            set
            {
                _progressBarMaxValue = value;
                NotifyPropertyChanged("progressBarMaxValue");
            }
        }
        /// <summary>
        /// A count held as text; it is never checked to be numeric.
        /// </summary>
        private string _objectCount;
        public string objectCount
        {
            get
            {
                return _objectCount;
            }
            set
            {
                _objectCount = value;
                NotifyPropertyChanged("objectCount");
            }
        }
        private string _macAddress;
        public string macAddress
        {
            get
            {
                return _macAddress;
            }
            set
            {
                _macAddress = value;
                NotifyPropertyChanged("macAddress");
            }
        }
        /// <summary>
        /// An int used as a flag. Like hasVerified and the other int flags in this class, it
        /// accepts any int, not just 0 and 1.
        /// </summary>
        private int _isScanningDevice;
        public int isScanningDevice
        {
            get
            {
                return _isScanningDevice;
            }
            set
            {
                _isScanningDevice = value;
                NotifyPropertyChanged("isScanningDevice");
            }
        }
        public int portNo { get; set; }
        public string userId { get; set; }
        public string userName { get; set; }
        public string password { get; set; }
        private int _hasVerified; 
        public int hasVerified
        {
            get
            {
                return _hasVerified;
            }
            set
            {
                _hasVerified = value;
                NotifyPropertyChanged("hasVerified");
            }
        }
        /// <summary>
        /// baseUrlForLogin and baseUrlForEdge share the single flag isBaseUrl rather than having
        /// one each.
        /// </summary>
        public string baseUrlForLogin { get; set; }
        public string baseUrlForEdge { get; set; }
        private int _isBaseUrl;
        public int isBaseUrl
        {
            get
            {
                return _isBaseUrl;
            }
            set
            {
                _isBaseUrl = value;
                NotifyPropertyChanged("isBaseUrl");
            }
        }
        /// <summary>
        /// Each setting from here on comes as a value plus an int flag: delayTime with isDelayTime,
        /// mappingData with isMappingData, configurations with isConfigurations, service with
        /// isService and inactiveTime with isInactiveTime. Only the flag raises a notification;
        /// assigning the value itself announces nothing.
        /// </summary>
        public string delayTime { get; set; }
        private int _isDelayTime;
        public int isDelayTime
        {
            get
            {
                return _isDelayTime;
            }
            set
            {
                _isDelayTime = value;
                NotifyPropertyChanged("isDelayTime");
            }
        }
        public string mappingData { get; set; }
        private int _isMappingData;
        public int isMappingData
        {
            get
            {
                return _isMappingData;
            }
            set
            {
                _isMappingData = value;
                NotifyPropertyChanged("isMappingData");
            }
        }
        public string configurations { get; set; }
        private int _isConfigurations;
        public int isConfigurations
        {
            get
            {
                return _isConfigurations;
            }
            set
            {
                _isConfigurations = value;
                NotifyPropertyChanged("isConfigurations");
            }
        }

        /// <summary>
        /// An int here, while IpToolWindowResponse carries services as a string.
        /// </summary>
        public int service { get; set; }
        private int _isService;
        public int isService
        {
            get
            {
                return _isService;
            }
            set
            {
                _isService = value;
                NotifyPropertyChanged("isService");
            }
        }
        public string inactiveTime { get; set; }
        private int _isInactiveTime;
        public int isInactiveTime
        {
            get
            {
                return _isInactiveTime;
            }
            set
            {
                _isInactiveTime = value;
                NotifyPropertyChanged("isInactiveTime");
            }
        }
        private string _deviceToken;
        public string deviceToken
        {
            get
            {
                return _deviceToken;
            }
            set
            {
                _deviceToken = value;
                NotifyPropertyChanged("deviceToken");
            }
        }
        private string _melvobexDeviceName;
        public string melvobexDeviceName
        {
            get
            {
                return _melvobexDeviceName;
            }
            set
            {
                _melvobexDeviceName = value;
                NotifyPropertyChanged("melvobexDeviceName");
            }
        }
        /// <summary>
        /// A bool, while every other is- flag in this class is an int.
        /// </summary>
        private bool _isView;
        public bool isView
        {
            get
            {
                return _isView;
            }
            set
            {
                _isView = value;
                NotifyPropertyChanged("isView");
            }
        }

        private string _applicationType;
        public string applicationType
        {
            get
            {
                return _applicationType;
            }
            set
            {
                _applicationType = value;
                NotifyPropertyChanged("applicationType");
            }
        }

        /// <summary>
        /// Values are assigned through the setters, so each notifying property raises an event
        /// here, before any listener can be attached. mappingData, configurations, inactiveTime,
        /// melvobexDeviceName and applicationType are not set and stay null. isView stays false.
        /// </summary>
        public IpToolPhysicalDevice()
        {
            row = 0;
            hostName = string.Empty;
            ipAddress = string.Empty;
            modifiedIp = string.Empty;
            macAddress = string.Empty;
            portNo = 0;
            userId = string.Empty;
            userName = string.Empty;
            password = string.Empty;
            hasVerified = 0;
            baseUrlForLogin = string.Empty;
            baseUrlForEdge = string.Empty;
            isBaseUrl = 0;
            delayTime = string.Empty;
            isDelayTime = 0;
            service = 0;
            isService = 0;
            deviceToken = string.Empty;
            isActive = 1;
            createdDatetime = 0;
            createdBy = string.Empty;
            updatedDatetime = 0;
            updatedBy = string.Empty;
            scannedTime = string.Empty;
            progress = 0;
            progressBarMaxValue = 100;
            objectCount = string.Empty;
            isScanningDevice = 0;
        }
        /// <summary>
        /// Declared after the constructor but still assigned there, to 1; member order does not
        /// affect that. It is an int, where MappedBacnetDevice.isActive and
        /// MappedMelvobexDevice.isActive are bools.
        /// </summary>
        public int isActive { get; set; }
        public long createdDatetime { get; set; }
        public string createdBy { get; set; }
        public long updatedDatetime { get; set; }
        public string updatedBy { get; set; }
    }
    /// <summary>
    /// Carries a Socket, a parsed CommanResponseRootObject, the settings, the credentials and an
    /// IpToolPhysicalDevice in deviceDetails as one object. Every reference starts null;
    /// tokenStatus is set to 0 and isConfig starts false. delayTime and inactiveTime are strings
    /// here, while DelayTimeData and InactiveTimeData carry ints, so moving "30" across needs a
    /// parse to 30.
    /// </summary>
    public class IpToolWindowResponse
    {
        public IpToolWindowResponse()
        {
            tokenStatus = 0;
        }
        /// <summary>
        /// Holds the reference only; this class neither opens nor closes the Socket.
        /// </summary>
        public Socket socket { get; set; }
        public CommanResponseRootObject response { get; set; }
        public string loginUrl { get; set; }
        public string edgeUrl { get; set; }
        public string delayTime { get; set; }
        public string inactiveTime { get; set; }
        public string configurations { get; set; }
        public string services { get; set; }
        public string mappingData { get; set; }
        public string data { get; set; }
        public string userId { get; set; }
        public string password { get; set; }
        public IpToolPhysicalDevice deviceDetails { get; set; }
        public string token { get; set; }
        public int tokenStatus { get; set; }
        public bool isConfig { get; set; }
    }

    /// <summary>
    /// Pairs a message and an int status with a Socket; like IpToolWindowResponse, it holds the
    /// reference and does not close it.
    /// </summary>
    public class SocketCommandRequestResponse
    {
        public string message { get; set; }
        public int status { get; set; }
        public Socket socket { get; set; }
    }

    public class LoginData
    {
        public string username { get; set; }
        public string password { get; set; }
    }
    /// <summary>
    /// Sent inside SetCredentialRootObject, which adds a command and a token around it.
    /// </summary>
    public class SetCredentialData
    {
        public string deviceName { get; set; }
        public string siteId { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string bacnetDeviceId { get; set; }
        public string applicationType { get; set; }
    }
    /// <summary>
    /// LoginRoot and LoginRootObject differ only by the token member: one carries a login with no
    /// token, the other a login plus a token.
    /// </summary>
    public class LoginRoot
    {
        public string command { get; set; }
        public LoginData data { get; set; }
    }

    public class LoginRootObject
    {
        public string command { get; set; }
        public LoginData data { get; set; }
        public string token { get; set; }
    }
    public class SetCredentialRootObject
    {
        public string command { get; set; }
        public SetCredentialData data { get; set; }
        public string token { get; set; }
    }

    /// <summary>
    /// DefaultValue from System.ComponentModel is metadata only. It does not set the property, so
    /// belongsTo and address start null, not "", on a new object; only code that reads the
    /// attribute treats "" as the default.
    /// </summary>
    public class MacAddress
    {
        [DefaultValue("")]
        public string belongsTo { get; set; }
        [DefaultValue("")]
        public string address { get; set; }
    }
    /// <summary>
    /// macAddresses starts null, so a device with no list has null rather than an empty list. The
    /// string members carry the same metadata-only DefaultValue as MacAddress.
    /// </summary>
    public class DeviceInfo
    {
        [DefaultValue("")]
        public string deviceName { get; set; }
        [DefaultValue("")]
        public string os { get; set; }
        public List<MacAddress> macAddresses { get; set; }
        [DefaultValue("")]
        public string applicationVersion { get; set; }
        [DefaultValue("")]
        public string applicationType { get; set; }
    }

    /// <summary>
    /// Members that nothing assigns stay false, 0 or null; the DefaultValue attributes here do not
    /// assign them.
    /// </summary>
    public class CommanResponse
    {
        public int inActiveTime { get; set; }
        public bool isAuthenticated { get; set; }
        public bool isConfigured { get; set; }
        public bool setIsServiceRunning { get; set; }
        [DefaultValue("")]
        public string deviceName { get; set; }
        [DefaultValue("")]
        public string message { get; set; }
        [DefaultValue("")]
        public string username { get; set; }
        [DefaultValue("")]
        public string loginURL { get; set; }
        [DefaultValue("")]
        public string edgeURL { get; set; }
        [DefaultValue(0)]
        public int tokenStatus { get; set; }
        public int statusCode { get; set; }
        public DeviceInfo deviceInfo { get; set; }
    }
    /// <summary>
    /// Outer reply: command and commandStatus describe the call, response holds the body and token
    /// can carry a token back. IpToolWindowResponse keeps one of these in its response member.
    /// </summary>
    public class CommanResponseRootObject
    {
        [DefaultValue("")]
        public string command { get; set; }
        public int commandStatus { get; set; }
        public CommanResponse response { get; set; }
        public string token { get; set; }
    }
  
    public class PhysicalDeviceInfoRootObject 
    {
        public string command { get; set; }
    }
    public class ScanTimeRequestRootObject 
    {
        public string command { get; set; }
        public TestAndScanMapping.ScanTimeRootMapping melvobexDevice { get; set; }
        public string token { get; set; }
    }
    public class GetInformationRequestRootObject
    {
        public string command { get; set; }
        public string token { get; set; }
    }

    public class GetInformationCredentials
    {
        public string username { get; set; }
    }

    public class GetInformationURLs 
    {
        public string loginURL { get; set; }
        public string edgeURL { get; set; }
    }

    /// <summary>
    /// The constructor sets tokenStatus to 0, the same value as its DefaultValue. delayTime arrives
    /// here as an int, while IpToolPhysicalDevice and IpToolWindowResponse keep delayTime as a
    /// string, so a value of 30 has to become "30" to move across.
    /// </summary>
    public class GetInformationResponse
    {
        public GetInformationResponse()
        {
            tokenStatus = 0;
        }
        public GetInformationCredentials credentials { get; set; }
        public GetInformationURLs URLs { get; set; }
        public int delayTime { get; set; }
        public bool serviceStatus { get; set; }
        public string objectMapping { get; set; }
        [DefaultValue(0)]
        public int tokenStatus { get; set; }
        public DeviceInfo deviceInfo { get; set; }
        public ScanTimeStatusResponse scanTimeStatus { get; set; }
        public bool scanTimeServiceStatus { get; set; }
        public string message { get; set; }
        public int statusCode { get; set; }
    }

    /// <summary>
    /// scanProgress is an int, like IpToolPhysicalDevice.progress, while scanTime, scanStatus and
    /// totalObjectsCount are strings; totalObjectsCount matches objectCount, which is also text.
    /// </summary>
    public class ScanTimeStatusResponse
    {
        public int scanProgress { get; set; }
        public string scanTime { get; set; }
        public string scanStatus { get; set; }
        public string totalObjectsCount { get; set; }
    }

    public class GetInformationRootObject
    {
        public string command { get; set; }
        public int commandStatus { get; set; }
        public GetInformationResponse response { get; set; }
    }


    /// <summary>
    /// Sent inside UrlsRootObject together with a token. isConfig starts false, and
    /// IpToolWindowResponse carries a flag of the same name.
    /// </summary>
    public class UrlsData
    {
        public string loginURL { get; set; }
        public string edgeURL { get; set; }
        public bool isConfig { get; set; }
    }
    public class UrlsRootObject
    {
        public string command { get; set; }
        public UrlsData data { get; set; }
        public string token { get; set; }
    }

    /// <summary>
    /// The value is an int here. The string delayTime of IpToolPhysicalDevice needs parsing first,
    /// and int.Parse throws a FormatException on its empty-string starting value.
    /// </summary>
    public class DelayTimeData
    {
        public int delayTime { get; set; }
    }

    public class InactiveTimeData
    {
        public int inactiveTime { get; set; }
    }
    /// <summary>
    /// DelayTimeRootObject, InactiveRootObject and DeviceMappingRootObject have no token member,
    /// unlike UrlsRootObject and ResetDevice.
    /// </summary>
    public class DelayTimeRootObject
    {
        public string command { get; set; }
        public DelayTimeData data { get; set; }
    }
 
    public class InactiveRootObject
    {
        public string command { get; set; }
        public InactiveTimeData data { get; set; }
    }
    /// <summary>
    /// Only a command and a token; there is no data object.
    /// </summary>
    public class ResetDevice
    {
        public string command { get; set; }
        public string token { get; set; }
    }

    /// <summary>
    /// The whole mapping travels as one string in objectsMapping, not as typed objects.
    /// </summary>
    public class MappingData
    {
        public string objectsMapping { get; set; }
    }
    public class DeviceMappingRootObject
    {
        public string command { get; set; }
        public MappingData data { get; set; }
    }

    /// <summary>
    /// The names in this payload are written as JSON keys exactly as declared, including
    /// senitnllObjects, macAddess and MelvobexDevice. Renaming one changes the key the receiver
    /// sees.
    /// </summary>
    public class SingleDeviceSenitnllObject
    {
        public string id { get; set; }
        public string melvobexObjectClientId { get; set; }
        public string bacnetObjectClientId { get; set; }
        public string objectType { get; set; }
        public int instanceNumber { get; set; }
        public string objectName { get; set; }
        public string objectModifiedName { get; set; }
    }
    public class SingleDeviceContainers
    {
        public string id { get; set; }
        public string parentContainerId { get; set; }
        public string containerClientId { get; set; }
        public string templateClientId { get; set; }
        public string templateId { get; set; }
        public string name { get; set; }
        public string companyId { get; set; }
        public string containerType { get; set; }
        public List<SingleDeviceSenitnllObject> senitnllObjects { get; set; }
    }
    public class SingleDeviceMelvobexDevice
    {
        public string melvobexDeviceClientId { get; set; }
        public string deviceName { get; set; }
        public string deviceIp { get; set; }
        /// <summary>
        /// Unlike MappedMelvobexDevice, which starts devicePort as "", this field is an int. "8080"
        /// converts to 8080, but an empty string fails int.Parse.
        /// </summary>
        public int devicePort { get; set; }
        public string serverUrl { get; set; }
        public string macAddess { get; set; }
        public string comment { get; set; }
        public string description { get; set; }
        public List<SingleDeviceContainers> containers { get; set; }
    }
    /// <summary>
    /// modifiedAt is a long, like createdDatetime and updatedDatetime on IpToolPhysicalDevice.
    /// </summary>
    public class SingleDeviceRootObject
    {
        public long modifiedAt { get; set; }
        public string modifiedBy { get; set; }
        public string siteId { get; set; }
        public SingleDeviceMelvobexDevice MelvobexDevice { get; set; }
    }

    public class TemplateContainerRemane
    {
        public string name { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
    }
    public class SaveMapping
    {
        public string title { get; set; }
        public string description { get; set; }
        public string saveFor { get; set; }
        public bool isSynchronised { get; set; }
    }

    public class AggregationOperator
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// The constructor sets every member, each a string, to "", so a new instance has no null
    /// member. Numeric entries such as a plusPercentage of 10 are held as the text "10".
    /// </summary>
    public class AggregationsGrid
    {

        public AggregationsGrid()
        {
            aggregationType = "";
            matchValueWith = "";
            plusPercentage = "";
            minusPercentage = "";
            delayTime = "";
            aggregationOperator = "";
            priority = "";
        }
        public string aggregationType { get; set; }
        public string matchValueWith { get; set; }
        public string plusPercentage { get; set; }
        public string minusPercentage { get; set; }
        public string delayTime { get; set; }
        public string aggregationOperator { get; set; }
        public string priority { get; set; }
    }
}
