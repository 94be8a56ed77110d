/*
 * Holds a login's session data and the classes that describe a site mapping. UserLoginDetail keeps
 * the user, company and site identity, the token and lists loaded for the site, and its
 * backing-field properties report changes through NotifyPropertyChanged. A mapping is a tree:
 * MappedRootObject lists MappedBacnetDevice and MappedMelvobexDevice entries, each melvobex device
 * holds MappedContainer entries, and each container holds MappedMelvobexObjects that carry
 * bacnetDeviceClientId and bacnetObjectClientId values. MappingDataList and LocalDatabaseMapping
 * keep a mapping as a single string, WindowResponse bundles mapping details with a loosely typed
 * object, and SocketCommand holds eight command strings.
 */
using engineeringTool.BusinessL;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using engineeringTool.Models;
using engineeringTool.Entities;

namespace engineeringTool.Entities
{

    /// <summary>
    /// token, emailId, companyName, the access flags and the error fields are auto-properties and
    /// raise nothing when assigned. name, siteName, the lists and tokenChanged call
    /// NotifyPropertyChanged with their own names on every set, even when the value is unchanged.
    /// Replacing a list raises a notification, but adding to the existing list does not, since only
    /// the setter makes the call.
    /// </summary>
    public class UserLoginDetail : BaseHandler
    {
        /// <summary>
        /// DefaultValue("") here, on companyId and on siteId is metadata only; on a new object all
        /// three are null.
        /// </summary>
        [DefaultValue("")]
        public string id { get; set; }
        private string _name;
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyPropertyChanged("name");
            }
        }
        [DefaultValue("")]
        public string companyId { get; set; }
        public string companyName { get; set; }
        [DefaultValue("")]
        public string siteId { get; set; }
        private string _siteName;
        public string siteName
        {
            get
            {
                return _siteName;
            }
            set
            {
                _siteName = value;
                NotifyPropertyChanged("siteName");
            }
        }
        /// <summary>
        /// This attribute is on the backing field, not the property; the field starts false either
        /// way, as any bool does.
        /// </summary>
        [DefaultValue(false)]
        private bool _includeEnergyUnitRates;
        public bool includeEnergyUnitRates
        {
            get
            {
                return _includeEnergyUnitRates;
            }
            set
            {
                _includeEnergyUnitRates = value;
                NotifyPropertyChanged("includeEnergyUnitRates");
            }
        }
        private string _modifiedSiteName;
        public string modifiedSiteName
        {
            get
            {
                return _modifiedSiteName;
            }
            set
            {
                _modifiedSiteName = value;
                NotifyPropertyChanged("modifiedSiteName");
            }
        }
        private string _logo;
        public string logo
        {
            get
            {
                return _logo;
            }
            set
            {
                _logo = value;
                NotifyPropertyChanged("logo");
            }
        }
        /// <summary>
        /// Changing token raises nothing by itself. tokenChanged is the notifying member, and the
        /// two are separate properties, each assigned on its own.
        /// </summary>
        public string token { get; set; }
        public string emailId { get; set; }
        private List<UnitType> _bacnetUnitType;
        public List<UnitType> bacnetUnitType
        {
            get
            {
                return _bacnetUnitType;
            }
            set
            {
                _bacnetUnitType = value;
                NotifyPropertyChanged("bacnetUnitType");
            }
        }
        private List<ObjectIcon> _objectIcon;
        /// <summary>
        /// Backed by _objectIcon but announced as "objectIcons", which is the property's name, not
        /// the field's.
        /// </summary>
        public List<ObjectIcon> objectIcons
        {
            get
            {
                return _objectIcon;
            }
            set
            {
                _objectIcon = value;
                NotifyPropertyChanged("objectIcons");
            }
        }
        private List<BsmDevice> _devices;
        public List<BsmDevice> devices
        {
            get
            {
                return _devices;
            }
            set
            {
                _devices = value;
                NotifyPropertyChanged("devices");
            }
        }

        private List<Policy> _policies;
        public List<Policy> policies
        {
            get
            {
                return _policies;
            }
            set
            {
                _policies = value;
                NotifyPropertyChanged("policies");
            }
        }

        private string _policyActionControl;
        public string policyActionControl
        {
            get
            {
                return _policyActionControl;
            }
            set
            {
                _policyActionControl = value;
                NotifyPropertyChanged("policyActionControl");
            }
        }

        private bool _tokenChanged;
        public bool tokenChanged
        {
            get
            {
                return _tokenChanged;
            }
            set
            {
                _tokenChanged = value;
                NotifyPropertyChanged("tokenChanged");
            }
        }
        /// <summary>
        /// A list without notification: assigning a new list announces nothing, unlike devices or
        /// policies.
        /// </summary>
        public List<ConfigurationUrl> configurationUrl { get; set; }

        private string _siteType;
        public string siteType
        {
            get
            {
                return _siteType;
            }
            set
            {
                _siteType = value;
                NotifyPropertyChanged("siteType");
            }
        }
        /// <summary>
        /// The four access flags are plain bools, and all four start false.
        /// </summary>
        public bool trendAccess { get; set; }

        public bool bacnetAccess { get; set; }

        public bool melvobexAccess { get; set; }

        public bool mivonoAccess { get; set; }

        public string errorCodes { get; set; }

        public string errorMessage { get; set; }
    }

    public class MappedRequestHeader
    {
        public string requestId { get; set; }
    }

    /// <summary>
    /// instanceNumber carries DefaultValue(-99), but nothing sets it, so a new MappedObject has
    /// instanceNumber 0, not -99. presentValue and both limits are strings.
    /// </summary>
    public class MappedObject
    {
        public string id { get; set; }
        public string bacnetObjectClientId { get; set; }
        public string objectName { get; set; }
        public string objectType { get; set; }
        [DefaultValue(-99)]
        public int instanceNumber { get; set; }
        public string presentValue { get; set; }
        public string roomName { get; set; }
        public string highLimit { get; set; }
        public string lowLimit { get; set; }
        public string units { get; set; }
        public string objectProperties { get; set; }
    }

    /// <summary>
    /// portNumber and lanNumber are ints, while deviceId and outstationNumber are strings. objects
    /// starts null, so code that walks a device has to handle a missing list.
    /// </summary>
    public class MappedBacnetDevice
    {
        public string id { get; set; }
        public string bacnetDeviceClientId { get; set; }
        public bool isActive { get; set; }
        public string ip { get; set; }
        public int portNumber { get; set; }
        public string deviceId { get; set; }
        public string deviceName { get; set; }
        public string manufacturer { get; set; }
        public string controllerType { get; set; }
        public string outstationNumber { get; set; }
        public int lanNumber { get; set; }
        public string bacnetAddress { get; set; }
        public string bacnetDeviceProperties { get; set; }
        public List<MappedObject> objects { get; set; }
    }

    /// <summary>
    /// The constructor sets status to 1 and isUsed to false, so a new object reports status 1 even
    /// though the attribute says -99. instanceNumber has no constructor value and starts 0. There
    /// is both a single aggregation and an aggregations list, and each starts null.
    /// </summary>
    public class MappedMelvobexObjects
    {
        public MappedMelvobexObjects()
        {
            status = 1;
            isUsed = false;
        }
        [DefaultValue("")]
        public string id { get; set; }
        public string melvobexObjectClientId { get; set; }
        public string bacnetDeviceClientId { get; set; }
        public string bacnetObjectClientId { get; set; }
        public string objectType { get; set; }
        [DefaultValue(-99)]
        public int instanceNumber { get; set; }
        public string objectName { get; set; }
        public string objectModifiedName { get; set; }
        public Aggregations aggregation { get; set; }
        public List<Aggregations> aggregations { get; set; }
        [DefaultValue(-99)]
        public int status { get; set; }
        public string templateId { get; set; }
        public string templateClientId { get; set; }
        [DefaultValue(false)]
        public bool isUsed { get; set; }
        public ObjectUnit objectUnit { get; set; }
        public EnergyUnitRateConversion energyUnitRateConversion { get; set; }
    }

    /// <summary>
    /// The constructor fills description and comment with "" and sets status to 1. name, the ids,
    /// mappedObjects and both aggregation members stay null, and isMakeAggregationDefault starts
    /// false, so a container with no objects has mappedObjects null until a list is assigned.
    /// </summary>
    public class MappedContainer
    {
        public MappedContainer()
        {
            description = "";
            comment = "";
            status = 1;
        }
        [DefaultValue("")]
        public string id { get; set; }
        public string parentContainerId { get; set; }
        public string containerClientId { get; set; }
        public string templateClientId { get; set; }
        public string templateId { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public string name { get; set; }
        public string companyId { get; set; }
        public string containerType { get; set; }
        public bool isMakeAggregationDefault { get; set; }
        public List<MappedMelvobexObjects> mappedObjects { get; set; }
        public Aggregations aggregation { get; set; }
        public List<Aggregations> aggregations { get; set; }
        public int status { get; set; }
    }

    /// <summary>
    /// The constructor leaves id, sdId, containers and both aggregation members unset, so id and
    /// sdId are null despite DefaultValue(""), while every other string starts "". isActive starts
    /// true and status 1, the same status new containers and objects get. deviceScanTime is a
    /// double starting at 0.
    /// </summary>
    public class MappedMelvobexDevice
    {
        public MappedMelvobexDevice()
        {
            macId = "";
            melvobexDeviceClientId = "";
            melvobexDeviceName = "";
            password = "";
            comment = "";
            location = "";
            description = "";
            deviceIp = "";
            devicePort = "";
            serverUrl = "";
            isActive = true;
            status = 1;
            deviceScanTime = 0;
        }
        [DefaultValue("")]
        public string id { get; set; }
        public string macId { get; set; }
        [DefaultValue("")]
        public string sdId { get; set; }
        public string melvobexDeviceClientId { get; set; }
        public string melvobexDeviceName { get; set; }
        public string password { get; set; }
        public string comment { get; set; }
        public string location { get; set; }
        public string description { get; set; }
        public string deviceIp { get; set; }
        /// <summary>
        /// devicePort is text here. SingleDeviceMelvobexDevice carries it as an int, so an empty
        /// value has no number to convert to.
        /// </summary>
        public string devicePort { get; set; }
        public string serverUrl { get; set; }
        public bool isActive { get; set; }
        public int status { get; set; }
        public double deviceScanTime { get; set; }
        public List<MappedContainer> containers { get; set; }
        public Aggregations aggregation { get; set; }
        public List<Aggregations> aggregations { get; set; }
    }

    /// <summary>
    /// Top of a mapping tree: site fields, plus BACnet and melvobex device lists, both starting
    /// null.
    /// </summary>
    public class MappedRootObject
    {
        public MappedRequestHeader requestHeader { get; set; }
        public string siteId { get; set; }
        public string siteName { get; set; }
        public string companyId { get; set; }
        public string siteType { get; set; }
        [DefaultValue("")]
        public string title { get; set; }
        [DefaultValue("")]
        public string description { get; set; }
        public List<MappedBacnetDevice> bacnetDevices { get; set; }
        public List<MappedMelvobexDevice> melvobexDevices { get; set; }
    }

    /// <summary>
    /// The mapping is carried as text in mapping and containerTemplateObjects. id is an int here,
    /// where LocalDatabaseMapping.id is a string.
    /// </summary>
    public class MappingDataList
    {
        public int id { get; set; }
        public string mapping { get; set; }
        public string siteId { get; set; }
        public bool includeEnergyUnitRates { get; set; }
        public string siteName { get; set; }
        public string containerTemplateObjects { get; set; }
        public string description { get; set; }
        public string name { get; set; }
        public string userId { get; set; }
        public string datetime { get; set; }
        public bool isVisible { get; set; }
        /// <summary>
        /// Returns siteName itself. With siteName null the call throws a NullReferenceException, so
        /// an instance needs a site name before ToString is called.
        /// </summary>
        public override string ToString()
        {
            return siteName.ToString();
        }
    }

    /// <summary>
    /// The constructor sets all four strings to "", so a fresh instance has no null member.
    /// </summary>
    public class LocalDatabaseMapping
    {
        public LocalDatabaseMapping()
        {
            id = "";
            mapping = "";
            name = "";
            description = "";
        }
        public string id { get; set; }
        public string mapping { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// dynamicObject is typed Object, so a reader has to cast it back to whatever was stored. The
    /// three is-Mapping flags are independent bools, and nothing here stops more than one of them
    /// from being true. openMappingFrom is a plain int.
    /// </summary>
    public class WindowResponse
    {
        public string id { get; set; }
        public string name { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public Object dynamicObject { get; set; }
        public string responseJson { get; set; }
        public bool isIncludeEnergyType { get; set; }
        public string containerTemplateObjects { get; set; }
        public bool isBacnetMapping { get; set; }
        public bool isMelvobexMapping { get; set; }
        public bool isMivonoMapping { get; set; }
        public int openMappingFrom { get; set; }
    }

    /// <summary>
    /// All eight members start as "", so each command string is present but empty until assigned.
    /// </summary>
    public class SocketCommand
    {
        public SocketCommand()
        {
            melvobex_ip = "";
            melvobex_auth = "";
            baseurl = "";
            login = "";
            delaytime = "";
            mapping = "";
            service_start = "";
            service_stop = "";
        }
        public string melvobex_ip { get; set; }
        public string melvobex_auth { get; set; }
        public string baseurl { get; set; }
        public string login { get; set; }
        public string delaytime { get; set; }
        public string mapping { get; set; }
        public string service_start { get; set; }
        public string service_stop { get; set; }
    }
}
