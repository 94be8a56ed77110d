/*
 * Request shape for one batch of mapping changes for a site and company, rooted at
 * ModifiedMappingRoot. For each kind of item the root holds a removed list and a modified list:
 * BACnet devices and objects, trend devices and objects, BEMS devices, containers, melvobex
 * objects and mivono objects. Template containers come as one list with no removed counterpart.
 * Items point at each other through id pairs, such as an object's deviceId with deviceClientId, or
 * a container's parentContainerId. The types hold no logic except one constructor that fills
 * defaults, so any list or reference left unset stays null and any number left unset is 0.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
    /// <summary>
    /// Marks a BACnet device for removal by id and deviceClientId. ModifiedBacnetDevice names its
    /// client id bacnetDeviceClientId, so code that matches removed entries to modified ones must
    /// map between the two names.
    /// </summary>
    public class RemovedBacnetDevice
    {
        public string id { get; set; }
        public string deviceClientId { get; set; }
    }

    /// <summary>
    /// Full state of an added or changed BACnet device. Addressing is spread over ip, portNumber,
    /// lanNumber and bacnetAddress. deviceProperties is a typed list of MappingBacnetItemProperty,
    /// whereas trend and melvobex items carry their properties as one string. Unset portNumber and
    /// lanNumber read 0.
    /// </summary>
    public class ModifiedBacnetDevice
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
        public List<MappingBacnetItemProperty> deviceProperties { get; set; }
    }

    /// <summary>
    /// A removed BACnet object is named by its own id and bacnetObjectClientId only, without any
    /// reference to its device.
    /// </summary>
    public class RemovedBacnetObject
    {
        public string id { get; set; }
        public string bacnetObjectClientId { get; set; }
    }

    /// <summary>
    /// Links to its parent device twice, by bacnetDeviceId and by bacnetDeviceClientId.
    /// presentValue, highLimit and lowLimit are strings, so any numeric parsing or range check is
    /// left to the code that reads them.
    /// </summary>
    public class ModifiedBacnetObject
    {
        public string id { get; set; }
        public string bacnetObjectClientId { get; set; }
        public string bacnetDeviceId { get; set; }
        public string bacnetDeviceClientId { get; set; }
        public string objectName { get; set; }
        public string objectType { get; set; }
        public int instanceNumber { get; set; }
        public string presentValue { get; set; }
        public string roomName { get; set; }
        public string highLimit { get; set; }
        public string lowLimit { get; set; }
        public string units { get; set; }
        public List<MappingBacnetItemProperty> objectProperties { get; set; }
    }

    /// <summary>
    /// Uses the plain name clientId, while ModifiedMappingDevice calls its client id
    /// deviceClientId.
    /// </summary>
    public class RemovedDevice
    {
        public string id { get; set; }
        public string clientId { get; set; }
    }

    /// <summary>
    /// A BEMS device with its network details. devicePort is a string here, unlike the int
    /// portNumber on BACnet and trend devices. status is an int kept apart from the isActive flag,
    /// so each must be set on its own.
    /// </summary>
    public class ModifiedMappingDevice
    {
        public string id { get; set; }
        public string macId { get; set; }
        public string baId { get; set; }
        public string deviceClientId { get; set; }
        public string deviceName { get; set; }
        public string deviceType { get; set; }
        public string comment { get; set; }
        public string location { get; set; }
        public string description { get; set; }
        public string deviceIp { get; set; }
        public string devicePort { get; set; }
        public string serverUrl { get; set; }
        public bool isActive { get; set; }
        public int status { get; set; }
    }

    /// <summary>
    /// Besides its own id and containerClientId, a removed container carries deviceId and
    /// deviceClientId for a device.
    /// </summary>
    public class RemovedContainer
    {
        public string id { get; set; }
        public string containerClientId { get; set; }
        public string deviceId { get; set; }
        public string deviceClientId { get; set; }
    }

    /// <summary>
    /// One shape serves both as an entry in a container's devices list and as the device inside an
    /// aggregation. parentContainerId ties it to a container, and clientId and deviceClientId are
    /// separate fields.
    /// </summary>
    public class ModifiedAggregationOrContainerDevice
    {
        public string id { get; set; }
        public string deviceClientId { get; set; }
        public string parentContainerId { get; set; }
        public string clientId { get; set; }
    }

    /// <summary>
    /// One aggregation rule, shared by containers, melvobex objects, mivono objects and template
    /// objects and template containers. devices here is a single object, not a list as on
    /// ModifiedMappingContainer. matchValueWith, plusPercentage and minusPercentage are doubles.
    /// delayTimeSeconds is whole seconds. aggregationOperator is free text rather than an enum, so
    /// nothing here limits its values. An unset sequenceNumber reads 0.
    /// </summary>
    public class ModifiedContainerOrObjectAggregation
    {
        public ModifiedAggregationOrContainerDevice devices { get; set; }
        public int aggregationType { get; set; }
        public double matchValueWith { get; set; }
        public double plusPercentage { get; set; }
        public double minusPercentage { get; set; }
        public int delayTimeSeconds { get; set; }
        public string aggregationOperator { get; set; }
        public int sequenceNumber { get; set; }
    }

    /// <summary>
    /// A container can nest under another through parentContainerId and can link to a template by
    /// both templateId and templateClientId. It holds its own devices and aggregations, and
    /// isMakeAggregationDefault is false unless set.
    /// </summary>
    public class ModifiedMappingContainer
    {
        public string id { get; set; }
        public List<ModifiedAggregationOrContainerDevice> devices { get; set; }
        public string parentContainerId { get; set; }
        public string containerClientId { get; set; }
        public string templateClientId { get; set; }
        public string templateId { get; set; }
        public string name { get; set; }
        public string containerType { get; set; }
        public string companyId { get; set; }
        public bool isMakeAggregationDefault { get; set; }
        public List<ModifiedContainerOrObjectAggregation> aggregations { get; set; }
        public int status { get; set; }
    }

    /// <summary>
    /// Removed melvobex and mivono objects share this shape, including containerClientId, and stay
    /// separate types.
    /// </summary>
    public class RemovedMelvobexObject
    {
        public string id { get; set; }
        public string clientId { get; set; }
        public string containerClientId { get; set; }
    }

    /// <summary>
    /// A reference to a container by id and clientId. Objects hold a list of these, so one object
    /// can name several containers.
    /// </summary>
    public class ModifiedObjectContainer
    {
        public string id { get; set; }
        public string clientId { get; set; }
    }

    /// <summary>
    /// Gives an object's unit as two string ids, a unit category and a unit within it.
    /// </summary>
    public class ModifiedObjectUnit
    {
        public string unitCategoryId { get; set; }
        public string unitId { get; set; }
    }

    /// <summary>
    /// The constructor sets energyType to an empty string, so an instance created through it starts
    /// with an empty energyType rather than null. Setting conversionValue to 0 only repeats the
    /// double default.
    /// </summary>
    public class ModifiedEnergyUnitRateConversion
    {
        public ModifiedEnergyUnitRateConversion()
        {
            energyType = string.Empty;
            conversionValue = 0;
        }
        public string energyType { get; set; }
        public double conversionValue { get; set; }
    }

    /// <summary>
    /// A melvobex object with both device ids, a list of containers, and templateClientId without a
    /// templateId. It keeps objectClientId and bacnetObjectClientId as separate ids, and objectName
    /// beside objectModifiedName. objectProperties is one string. objectUnit and
    /// energyUnitRateConversion stay null unless set.
    /// </summary>
    public class ModifiedMelvobexObject
    {
        public string id { get; set; }
        public string deviceId { get; set; }
        public string deviceClientId { get; set; }
        public List<ModifiedObjectContainer> containers { get; set; }
        public string templateClientId { get; set; }
        public string objectClientId { get; set; }
        public string bacnetObjectClientId { get; set; }
        public string objectType { get; set; }
        public int instanceNumber { get; set; }
        public string objectName { get; set; }
        public string objectModifiedName { get; set; }
        public string objectProperties { get; set; }
        public List<ModifiedContainerOrObjectAggregation> aggregations { get; set; }
        public int status { get; set; }
        public bool isUsed { get; set; }
        public int objectControllerType { get; set; }
        public ModifiedObjectUnit objectUnit { get; set; }
        public ModifiedEnergyUnitRateConversion energyUnitRateConversion { get; set; }
    }

    /// <summary>
    /// Like ModifiedMelvobexObject but without device, container and template links.
    /// </summary>
    public class ModifiedTemplateObject
    {
        public string id { get; set; }
        public string objectClientId { get; set; }
        public string bacnetObjectClientId { get; set; }
        public string objectType { get; set; }
        public int instanceNumber { get; set; }
        public string objectName { get; set; }
        public string objectModifiedName { get; set; }
        public int status { get; set; }
        public ModifiedObjectUnit objectUnit { get; set; }
        public ModifiedEnergyUnitRateConversion energyUnitRateConversion { get; set; }
        public List<ModifiedContainerOrObjectAggregation> aggregations { get; set; }
    }

    /// <summary>
    /// Has no id or templateId and is named by containerClientId. It nests its own templateObjects
    /// beside its devices and aggregations, so one entry carries a whole template tree.
    /// </summary>
    public class ModifiedTemplateContainer
    {
        public List<ModifiedAggregationOrContainerDevice> devices { get; set; }
        public List<ModifiedTemplateObject> templateObjects { get; set; }
        public string containerClientId { get; set; }
        public string name { get; set; }
        public string containerType { get; set; }
        public string companyId { get; set; }
        public bool isMakeAggregationDefault { get; set; }
        public int status { get; set; }
        public List<ModifiedContainerOrObjectAggregation> aggregations { get; set; }
    }

    public class RemovedMivonoObject
    {
        public string id { get; set; }
        public string clientId { get; set; }
        public string containerClientId { get; set; }
    }

    /// <summary>
    /// Has the melvobex object fields plus range and display settings. minValue and maxValue are
    /// doubles that read 0 when unset, so an unset range is 0 to 0. increment and decimalplace are
    /// strings and are not parsed here. isReadable and objectIconName are also added.
    /// </summary>
    public class ModifiedMivonoObject
    {
        public string id { get; set; }
        public string deviceId { get; set; }
        public string deviceClientId { get; set; }
        public List<ModifiedObjectContainer> containers { get; set; }
        public string templateClientId { get; set; }
        public string objectClientId { get; set; }
        public string bacnetObjectClientId { get; set; }
        public string objectType { get; set; }
        public int instanceNumber { get; set; }
        public string objectName { get; set; }
        public string objectModifiedName { get; set; }
        public string objectProperties { get; set; }
        public double minValue { get; set; }
        public double maxValue { get; set; }
        public string increment { get; set; }
        public string decimalplace { get; set; }
        public bool isReadable { get; set; }
        public List<ModifiedContainerOrObjectAggregation> aggregations { get; set; }
        public int status { get; set; }
        public bool isUsed { get; set; }
        public int objectControllerType { get; set; }
        public string objectIconName { get; set; }
        public ModifiedObjectUnit objectUnit { get; set; }
        public ModifiedEnergyUnitRateConversion energyUnitRateConversion { get; set; }
    }

    /// <summary>
    /// encapsulates all inner levels of the json structure 
    /// </summary>
    public class ModifiedMappingRoot : CommonRequestHeader
    {
        public string siteId { get; set; }
        public string companyId { get; set; }
        public string title { get; set; }
        public string description { get; set; }

        //Bacnet
        public List<RemovedBacnetDevice> removedBacnetDevices { get; set; }
        public List<RemovedTrendDevice> removedTrendDevices { get; set; }
        public List<ModifiedTrendDevice> modifiedTrendDevices { get; set; }
        public List<RemovedTrendObject> removedTrendObjects { get; set; }
        public List<ModifiedTrendObject> modifiedTrendObjects { get; set; }
        public List<ModifiedBacnetDevice> modifiedBacnetDevices { get; set; }
        public List<RemovedBacnetObject> removedBacnetObjects { get; set; }
        public List<ModifiedBacnetObject> modifiedBacnetObjects { get; set; }

        //BEMS
        public List<RemovedDevice> removedDevices { get; set; }
        public List<ModifiedMappingDevice> modifiedDevices { get; set; }
        public List<RemovedContainer> removedContainers { get; set; }
        public List<ModifiedMappingContainer> modifiedContainers { get; set; }
        public List<RemovedMelvobexObject> removedMelvobexObjects { get; set; }
        public List<ModifiedMelvobexObject> modifiedMelvobexObjects { get; set; }
        /// <summary>
        /// Template containers are sent only as a full list here. Unlike every other kind in this
        /// root, there is no removed list beside it.
        /// </summary>
        public List<ModifiedTemplateContainer> templateContainers { get; set; }
        public List<RemovedMivonoObject> removedMivonoObjects { get; set; }
        public List<ModifiedMivonoObject> modifiedMivonoObjects { get; set; }
    }

    /// <summary>
    /// Names a mapped item by clientId and deviceClientId, with its kind given as the free-text
    /// string itemType.
    /// </summary>
    public class DeletedMappedItem
    {
        public string clientId { get; set; }
        public string deviceClientId { get; set; }
        public string itemType { get; set; }
    }

    /// <summary>
    /// Uses deviceClientId, while ModifiedTrendDevice calls its client id trendDeviceClientId.
    /// </summary>
    public class RemovedTrendDevice
    {
        public string id { get; set; }
        public string deviceClientId { get; set; }
    }

    /// <summary>
    /// Same layout as ModifiedBacnetDevice, but with trendAddress in place of bacnetAddress and
    /// with properties as the single string trendDeviceProperties. Driver settings such as node
    /// number and CNC ports sit in trendDriverDetails, which stays null unless set.
    /// </summary>
    public class ModifiedTrendDevice
    {
        public string id { get; set; }
        public string trendDeviceClientId { get; set; }
        public bool isActive { get; set; }
        public string ip { get; set; }
        public int portNumber { get; set; }
        public string deviceId { get; set; }
        public string deviceName { get; set; }
        public string manufacturer { get; set; }
        public string controllerType { get; set; }
        public string outstationNumber { get; set; }
        public int lanNumber { get; set; }
        public string trendAddress { get; set; }
        public string trendDeviceProperties { get; set; }
        public TrendDriverDetails trendDriverDetails { get; set; }
    }

    /// <summary>
    /// Has no id field, so a removed trend object is named only by objectClientId and its device's
    /// trendDeviceClientId. The object id name differs from trendObjectClientId on
    /// ModifiedTrendObject.
    /// </summary>
    public class RemovedTrendObject
    {
        public string objectClientId { get; set; }
        public string trendDeviceClientId { get; set; }
    }

    public class ModifiedTrendObject
    {
        public string id { get; set; }
        public string trendObjectClientId { get; set; }
        public string trendDeviceClientId { get; set; }
        public string objectName { get; set; }
        public string objectType { get; set; }
        /// <summary>
        /// DefaultValue is metadata only and does not set the field. An instance built in code has
        /// instanceNumber 0 until it is assigned. Only code that reads the attribute, such as a
        /// serializer set up to honour it, treats -1 as the default.
        /// </summary>
        [System.ComponentModel.DefaultValue(-1)]
        public int instanceNumber { get; set; }
        public string presentValue { get; set; }
        public string roomName { get; set; }
        public string highLimit { get; set; }
        public string lowLimit { get; set; }
        public string units { get; set; }
        public string objectProperties { get; set; }
    }
    /// <summary>
    /// Holds a trend device's nodeNumber and its list of CNC port entries.
    /// </summary>
    public class TrendDriverDetails
    {
        public int nodeNumber { get; set; }
        public List<CncPorts> cncPorts { get; set; }
    }
    /// <summary>
    /// Pairs a port number with a cncAddress and two flags. The DefaultValue attributes do not
    /// change the flags, so isDefault and isUsed start as false.
    /// </summary>
    public class CncPorts
    {
        [System.ComponentModel.DefaultValue(null)]
        public bool isDefault { get; set; }
        public int port { get; set; }
        [System.ComponentModel.DefaultValue(null)]
        public bool isUsed { get; set; }
        public string cncAddress { get; set; }
    }

}
