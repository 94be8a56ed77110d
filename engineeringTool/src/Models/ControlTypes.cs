using System;

namespace engineeringTool.Models
{
    /// <summary>
    /// Members carry no explicit numbers, so each takes its position from 0 (MENUITEM is 0,
    /// MELVOBEX_RENAME_DEVICE is 1). Inserting or moving a member renumbers every later one. Only
    /// the MIVONO run has the min/max, increment, decimal, read-only and icon actions.
    /// </summary>
    public enum ControlTypes
    {
        MENUITEM,
        MELVOBEX_RENAME_DEVICE,
        MELVOBEX_ADD_CONTIANER_DEVICE,
        MELVOBEX_CREATE_TEMPLATE_DEVICE,
        MELVOBEX_ADD_AGGREGATION_DEVICE,
        MELVOBEX_DELETE_AGGREGATION_DEVICE,
        MELVOBEX_FIND_SCANTIME_DEVICE,
        MELVOBEX_PAST_CONTAINER_DEVICE,
        MELVOBEX_DELETE_DEVICE,
        MELVOBEX_RENAME_CATEGORY,
        MELVOBEX_ASSIGN_SUBCATEGORY_CATEGORY,
        MELVOBEX_CREATE_TEMPLATE_CATEGORY,
        MELVOBEX_ADD_AGGREGATION_CATEGORY,
        MELVOBEX_DELETE_AGGREGATION_CATEGORY,
        MELVOBEX_SET_DEFAULT_AGGREGATION_CATEGORY,
        MELVOBEX_COPY_CONTAINER_CATEGORY,
        MELVOBEX_PAST_CONTAINER_CATEGORY,
        MELVOBEX_DELETE_CATEGORY,
        MELVOBEX_RENAME_TEMPLATE,
        MELVOBEX_ADD_AGGREGATION_TEMPLATE,
        MELVOBEX_COPY_CONTAINER_TEMPLATE,
        MELVOBEX_DELETE_AGGREGATION_TEMPLATE,
        MELVOBEX_SET_DEFAULT_AGGREGATION_TEMPLATE,
        MELVOBEX_DELETE_TEMPLATE,
        MELVOBEX_SAVE_TEMPLATE,
        MELVOBEX_RENAME_METER,
        MELVOBEX_ADD_AGGREGATION_METER,
        MELVOBEX_DELETE_AGGREGATION_METER,
        MELVOBEX_SET_DEFAULT_AGGREGATION_METER,
        MELVOBEX_COPY_CONTAINER_METER,
        MELVOBEX_DELETE_METER,
        MELVOBEX_ADD_AGGREGATION_TEMPLATECONTAINER,
        MELVOBEX_DELETE_AGGREGATION_TEMPLATECONTAINER,
        MELVOBEX_SET_DEFAULT_AGGREGATION_TEMPLATECONTAINER,
        MELVOBEX_RENAME_OBJECT,
        MELVOBEX_ADD_AGGREGATION_OBJECT,
        MELVOBEX_DELETE_AGGREGATION_OBJECT,
        MELVOBEX_ASSIGN_ENERGY_TYPE_OBJECT,
        MELVOBEX_DELETE_ENERGY_TYPE_OBJECT,
        MELVOBEX_ASSIGN_UNIT_OBJECT,
        MELVOBEX_DELETE_UNIT_OBJECT,
        MELVOBEX_DELETE_OBJECT,
        MELVOBEX_ASSIGN_GROUP_CATEGORY_OBJECT,
        MELVOBEX_ASSIGN_IN_CONTAINER,
        MIVONO_RENAME_DEVICE,
        MIVONO_ADD_CONTIANER_DEVICE,
        MIVONO_CREATE_TEMPLATE_DEVICE,
        MIVONO_ADD_AGGREGATION_DEVICE,
        MIVONO_DELETE_AGGREGATION_DEVICE,
        MIVONO_FIND_SCANTIME_DEVICE,
        MIVONO_PAST_CONTAINER_DEVICE,
        MIVONO_DELETE_DEVICE,
        MIVONO_RENAME_CATEGORY,
        MIVONO_ASSIGN_SUBCATEGORY_CATEGORY,
        MIVONO_CREATE_TEMPLATE_CATEGORY,
        MIVONO_ADD_AGGREGATION_CATEGORY,
        MIVONO_DELETE_AGGREGATION_CATEGORY,
        MIVONO_SET_DEFAULT_AGGREGATION_CATEGORY,
        MIVONO_COPY_CONTAINER_CATEGORY,
        MIVONO_PAST_CONTAINER_CATEGORY,
        MIVONO_DELETE_CATEGORY,
        MIVONO_RENAME_TEMPLATE,
        MIVONO_ADD_AGGREGATION_TEMPLATE,
        MIVONO_COPY_CONTAINER_TEMPLATE,
        MIVONO_DELETE_AGGREGATION_TEMPLATE,
        MIVONO_SET_DEFAULT_AGGREGATION_TEMPLATE,
        MIVONO_DELETE_TEMPLATE,
        MIVONO_SAVE_TEMPLATE,
        MIVONO_RENAME_METER,
        MIVONO_ADD_AGGREGATION_METER,
        MIVONO_DELETE_AGGREGATION_METER,
        MIVONO_SET_DEFAULT_AGGREGATION_METER,
        MIVONO_COPY_CONTAINER_METER,
        MIVONO_DELETE_METER,
        MIVONO_ADD_AGGREGATION_TEMPLATECONTAINER,
        MIVONO_DELETE_AGGREGATION_TEMPLATECONTAINER,
        MIVONO_SET_DEFAULT_AGGREGATION_TEMPLATECONTAINER,
        MIVONO_RENAME_OBJECT,
        MIVONO_ADD_AGGREGATION_OBJECT,
        MIVONO_DELETE_AGGREGATION_OBJECT,
        MIVONO_ASSIGN_ENERGY_TYPE_OBJECT,
        MIVONO_DELETE_ENERGY_TYPE_OBJECT,
        MIVONO_ASSIGN_UNIT_OBJECT,
        MIVONO_DELETE_UNIT_OBJECT,
        MIVONO_DELETE_OBJECT,
        MIVONO_ASSIGN_MINMAX_VALUE_OBJECT,
        MIVONO_DELETE_MINMAX_VALUE_OBJECT,
        MIVONO_ASSIGN_INCREMENT_OBJECT,
        MIVONO_DELETE_INCREMENT_VALUE_OBJECT,
        MIVONO_ASSIGN_DECIMAL_VALUE_OBJECT,
        MIVONO_DELETE_DECIMAL_VALUE_OBJECT,
        MIVONO_ASSIGN_ISREADONLY_OBJECT,
        MIVONO_DELETE_ASSIGN_ISREADONLY_OBJECT,
        MIVONO_ASSIGN_GROUP_CATEGORY_OBJECT,
        MIVONO_ASSIGN_IN_CONTAINER,
        MIVONO_ICON_ASSIGN_OBJECT,
        MIVONO_DELETE_ICON_ASSIGN_OBJECT,
        /******************************Trend Type*************************************/
        TREND_START,
        TREND_STOP,
        TREND_DEVICE_CLEAR,
        BACNET_START,
        BACNET_STOP,
        BACNET_DEVICE_CLEAR,
        TREND_VIEW_CNCS,
        TREND_LAN_NUMBER,
        /***********************Melvobex Type**************************************/
        MELVOBEX_PROPERTIES
    }

    /// <summary>
    /// Starts at 1, so default(PagingMode), which is 0, names no mode.
    /// </summary>
    public enum PagingMode
    {
        FIRST = 1,
        NEXT = 2,
        PREVIOUS = 3,
        LAST = 4,
        PAGE_COUNT_CHANGE = 5,
    }


    /// <summary>
    /// No member is 2. default(MappingConfirmation) is SaveToLocal.
    /// </summary>
    public enum MappingConfirmation
    {
        SaveToLocal = 0,
        SaveToServer = 1,
        SaveToServerInternetIssue = 3,
        CloseWithoutAnyActions = 4,
        /// <summary>
        /// deviceActionOn of the Melvobex (Sentinell) and Mivono panels. These names are only
        /// compared as numbers.
        /// </summary>
        SentinellDeviceActionOn = 1,
        MivonoDeviceActionOn = 2,
    }

    /// <summary>
    /// Same names and numbers as CustomMappingItemType, name for name. A change to one set has to
    /// be made in the other, or a number carried between them names a different kind.
    /// </summary>
    public enum CustomEnumOfMelvobexMapping
    {
        BACNET_FOLDER = -1,
        TREND_FOLDER = -2,
        BACNET_IP_DEVICE = 1,
        BACNET_MSTP_DEVICE = 2,
        BACNET_TYPE = 3,
        BACNET_OBJECT = 4,
        MELVOBEX_DEVICE = 5,
        CATEGORY = 6,
        TEMPLATE = 7,
        THREE_PHASE_ELECTRIC_METER = 8,
        MELVOBEX_OBJECT = 9,
        SINGLE_PHASE_GAS_METER = 10,
        /// <summary>
        /// Heat is 12 and water is 11 despite this order. Rely on the numbers, not the listing
        /// order.
        /// </summary>
        SINGLE_PHASE_HEAT_METER = 12,
        SINGLE_PHASE_WATER_METER = 11,
        HYBRID_METER = 13,
        SINGLE_PHASE_ELECTRIC_METER = 14,
        GROUP_CATEGORY = 15,
        COMPOSITE_CATEGORY = 16,
        /// <summary>
        /// These kinds sit apart from the 1–16 range. The trend kinds run 993 to 997 and are listed
        /// out of numeric order.
        /// </summary>
        TEMPLATE_CATEGORY = 99,
        OBJECTS = 999,
        OBJECT_DEVICE = 1000,
        TREND_IP_DEVICE = 994,
        TREND_DEVICE_LAN_NODE = 995,
        TREND_OBJECT_TYPE = 997,
        TREND_OBJECT = 996,
        TREND_MSTP_DEVICE = 993,
        /// <summary>
        /// Further names for node kinds, compared only as numbers: the Trend folder (twice: the
        /// Add LAN dialog acts on the folder, under which it adds the LAN node), a Trend IP
        /// outstation, an MS/TP (IQeco) outstation, and meter containers. The object
        /// type nodes built during a Trend scan take 998, a number of their own, because the
        /// names of 997, 999 and the other kinds above are compared as text.
        /// </summary>
        TREND_LAN_DEVICE = -2,
        TREND_CONTROLLER = 994,
        TREND_LAN = -2,
        TREND_DEVICE_IQECO = 993,
        TREND_OBJECT_DEVICE = 998,
        METER = 8,
        SUB_METER = 10,
        VIRTUAL_METER = 11,
        AGGREGATE_METER = 12,
        DG_METER = 13
    };

    public enum DeletedItem
    {
        TREND_DEVICE,
        BACNET_DEVICE,
        BACNET_OBJECT,
        TREND_OBJECT,
        CONTAINER,
        DEVICE,
        OBJECT
    };

    /// <summary>
    /// Same names and numbers as CustomEnumOfMelvobexMapping; keep the two in step.
    /// </summary>
    public enum CustomMappingItemType
    {
        BACNET_FOLDER = -1,
        TREND_FOLDER = -2,
        BACNET_IP_DEVICE = 1,
        BACNET_MSTP_DEVICE = 2,
        BACNET_TYPE = 3,
        BACNET_OBJECT = 4,
        MELVOBEX_DEVICE = 5,
        CATEGORY = 6,
        TEMPLATE = 7,
        THREE_PHASE_ELECTRIC_METER = 8,
        MELVOBEX_OBJECT = 9,
        SINGLE_PHASE_GAS_METER = 10,
        SINGLE_PHASE_HEAT_METER = 12,
        SINGLE_PHASE_WATER_METER = 11,
        HYBRID_METER = 13,
        SINGLE_PHASE_ELECTRIC_METER = 14,
        GROUP_CATEGORY = 15,
        COMPOSITE_CATEGORY = 16,
        TEMPLATE_CATEGORY = 99,
        OBJECTS = 999,
        OBJECT_DEVICE = 1000,
        TREND_IP_DEVICE = 994,
        TREND_DEVICE_LAN_NODE = 995,
        TREND_OBJECT_TYPE = 997,
        TREND_OBJECT = 996,
        TREND_MSTP_DEVICE = 993
    }

    public enum InputContainerType
    {
        CATEGORY = 1,
        GROUP = 9,
        TEMPLATE = 2,
    }

    public enum MappingSave
    {
        NONE,
        SAVED,
        UNSAVED
    }

    public enum PolicyAction
    {
        CONFIG,
        VIEW,
        PROFILE
    }

    public enum OpenMappingFrom
    {
        OPEN_MAPPING_LOCAL = 2,
        OPEN_MAPPING_SERVER = 1
    }

    public enum TaskAbortCaneclAction
    {
        ABORT = 2,
        CANCEL = 1,
        NONE = 0
    }

    /// <summary>
    /// Listing order is not progression order. STARTED is 5, above COMPLETE at 2, so states cannot
    /// be compared with &lt; or &gt;.
    /// </summary>
    public enum ScanTimeStatus
    {
        PENDING = 0,
        INPROGRESS = 1,
        COMPLETE = 2,
        STARTED = 5,
        EMPTYDEVICE = 3,
        NOTFOUND = 4,
        UNKNOWNERROR = 6,
        CANCELLED = 7
    }

    /// <summary>
    /// BinaryChangeValue is 4 and AnalogChangeValue is 5, the reverse of listing order. No member
    /// is 0.
    /// </summary>
    public enum ObjectAggregation
    {
        Value = 1,
        Percentage = 2,
        DelayTime = 3,
        AnalogChangeValue = 5,
        BinaryChangeValue = 4,
    };

    public enum DefaultAggregation
    {
        YES = 1,
        NO = 0,
    }

    /// <summary>
    /// Same numbers as DefaultAggregation: YES is 1 and NO is 0.
    /// </summary>
    public enum IsDefaultAggregation
    {
        YES = 1,
        NO = 0,
    }

    public enum IsReadOnly
    {
        YES = 1,
        NO = 0,
    }

    public enum IsUsed
    {
        YES = 1,
        NO = 0,
    }

    /// <summary>
    /// ERROR (2) is distinct from FAILED (0), so a test for anything but SUCCESS catches both.
    /// </summary>
    public enum NormalStatus
    {
        SUCCESS = 1,
        FAILED = 0,
        ERROR = 2,
        /// <summary>
        /// Mapping save outcomes beside the three above; every value differs, because SUCCESS,
        /// FAILED and ERROR are compared as text with server statuses. FAILURE is the status of
        /// a MappingResponse nothing has set (nothing to save, or the user said No).
        /// SERVERTIMEOUT is returned while a template container is not frozen.
        /// </summary>
        FAILURE = -1,
        SERVERTIMEOUT = 3,
        WARNING = 4,
    }

    /// <summary>
    /// default(NormalStatusResponse) is INACTIVE. NONE is -1 and only appears when set explicitly.
    /// </summary>
    public enum NormalStatusResponse
    {
        ACTIVE = 1,
        INACTIVE = 0,
        NONE = -1,
        TEMPLATE_VALIDATION = 3,
    }


    // Window Confirmation type of notification
    public enum WindowConfirmation
    {
        /// <summary>
        /// Numbers do not follow listing order: CLOSEDCONFIRMED is 2 while CLOSED is 4.
        /// </summary>
        Yes = 1,
        No = 0,
        CLOSED = 4,
        CLOSEDCONFIRMED = 2,
        CLOSINGFROMHEAD = 3,
        NOTCONFIRMED = 5,
    }

    public enum ReLoginWindow
    {
        ConfigurationUrlWindowClose = 0,
        ConfigurationUrlWindowSuccess = 1,
        ReloginWindowSuccess = 2,
        ReloginWindowSuccessSiteChange = 4,
        ReloginWindowClose = 3
    }

    public enum ScanTimeCompleted
    {
        PENDING = 0,
        COMPLETE = 1
    }

    /// <summary>
    /// Select_Energy_Type is -1, so an unset field (0) reads as ELECTRICITY, not the placeholder.
    /// </summary>
    public enum EnergyType
    {
        Select_Energy_Type = -1,
        ELECTRICITY = 0,
        GAS = 1,
        WATER = 2,
        LTHW = 3,
        CHW = 4,
    };

    public enum ItemAggregation
    {
        DEVICE = 0,
        CONTAINER = 1,
        OBJECT = 2,
        TEMPLATEOBJECT = 3
    }

    public enum DecimalValueValidation
    {
        DEFAULT = 0,
        MAX_DECIMAL = 5
    }

    public enum SocketStatus
    {
        SUCCESS = 1,
        FAILED = 0
    }

    public enum DeviceConfiguration
    {
        TRUE = 1,
        FALSE = 0
    }

    /// <summary>
    /// Column positions from 0 in declared order: ID is 0 and ROWID is 9. Inserting or reordering a
    /// member shifts every later column index.
    /// </summary>
    public enum LocalMappingTable
    {
        ID,
        MAPPINGDATA,
        NAME,
        DESCRIPTION,
        ISACTIVE,
        CREATEDDATETIME,
        CREATEDBY,
        UPDATEDDATETIME,
        UPDATEDBY,
        ROWID
    }

    /// <summary>
    /// Column positions from 0 in declared order; ROWID is 8.
    /// </summary>
    public enum SiteTable
    {
        ID,
        USERID,
        SITELIST,
        ISACTIVE,
        CREATEDDATETIME,
        CREATEDBY,
        UPDATEDDATETIME,
        UPDATEDBY,
        ROWID
    }

    /// <summary>
    /// 403 is the HTTP Forbidden status, so it compares directly with a response status code cast
    /// to int.
    /// </summary>
    public enum StatusCode
    {
        ALREADY_LOGIN = 403,
        /// <summary>
        /// Where the site dialog asks to open the mapping from, as OpenMappingFrom numbers it.
        /// </summary>
        SERVER = 1,
        LOCAL = 2
    }

    public enum ConfigUrl
    {
        AUTH,
        PLATFORM,
        WRITE,
        MAPPING,
        QUERY_ENGINE,
        EDGE,
        DOT_NET
    }

    /***************************Melvobex API's Enumerator*********************************/



    public enum MelvobexTable
    {
        /// <summary>
        /// Column positions from 0 in declared order; ROWID is 20.
        /// </summary>
        ID,
        SENTINELLID,
        SENTINELLCLIENTID,
        NAME,
        SID,
        PASSWORD,
        DESCRIPTION,
        COMMENTS,
        LOCATIONS,
        IPADDRESS,
        PORT,
        SERVERURL,
        ISACTIVE,
        CREATEDDATETIME,
        CREATEDBY,
        UPDATEDDATETIME,
        UPDATEDBY,
        COMPANYID,
        SITEID,
        TYPE,
        ROWID
    }

    public enum MelvobexSubContainerMappingTable
    {
        /// <summary>
        /// Column positions from 0 in declared order; ROWID is 16.
        /// </summary>
        ID,
        MELVOBEXID,
        SUBCONTAINERID,
        PARENTCONTAINERID,
        ISACTIVE,
        CREATEDDATETIME,
        CREATEDBY,
        UPDATEDDATETIME,
        UPDATEDBY,
        COMPANYID,
        SITEID,
        DEVICENAME,
        CONTAINERNAME,
        TEMPLATECLIENTID,
        TEMPLATEID,
        CONTAINERTYPE,
        ROWID
    }

    public enum MelvobexObjectMapping
    {
        /// <summary>
        /// Column positions from 0 in declared order; ROWID is 32.
        /// </summary>
        ID,
        SERVERMAPPEDID,
        OBJECTCLIENTID,
        MELVOBEXOBJECTMAPPEDCLIENTID,
        MELVOBEXID,
        CONTAINERID,
        INSTANCEID,
        OBJECTNAME,
        MODIFIEDOBJECTNAME,
        OBJECTTYPE,
        MAXVALUE,
        MINVALUE,
        PRESENTVALUE,
        UNITS,
        ISUSED,
        ISACTIVE,
        CREATEDDATETIME,
        CREATEDBY,
        UPDATEDDATETIME,
        UPDATEDBY,
        COMPANYID,
        SITEID,
        DEVICEID,
        IP,
        PORTNO,
        UNITCATEGORYID,
        UNITID,
        CONVERSIONVALUE,
        ENERGYTYPE,
        JSONCLASSOFOBJECTPROPERTIES,
        TEMPLATECLIENTID,
        JSONALLOBJECTPROPERTIES,
        ROWID
    }

    /// <summary>
    /// BOTH is 3, the sum of MELVOBEX and MIVONO, but the type has no Flags attribute. Test it by
    /// equality, not as a bit mask.
    /// </summary>
    public enum SiteType
    {
        MELVOBEX = 1,
        MIVONO = 2,
        BOTH = 3
    }

    /// <summary>
    /// VERIFIED is 0, so default(TokenStatus) reads as VERIFIED.
    /// </summary>
    public enum TokenStatus
    {
        VERIFIED = 0,
        FAILED = 1
    }

    public enum MelvobexMapping
    {
        /// <summary>
        /// Column positions from 0 in declared order; ROWID is 8. NAME is 4 here, after
        /// DESCRIPTION, unlike LocalMappingTable where NAME is 2.
        /// </summary>
        ID,
        MAPPINGDATA,
        CONTAINERANDTEMPLATEOBJECTQUERY,
        DESCRIPTION,
        NAME,
        CREATEDDATETIME,
        CREATEDBY,
        SITEID,
        ROWID
    }

    // response for the get object data for trend and bacnet read
    public enum ObjectResponse
    {
        /// <summary>
        /// None, Success, Failed and TemplateValidation share their numbers with
        /// NormalStatusResponse. default(ObjectResponse) is Failed.
        /// </summary>
        None = -1,
        Success = 1,
        Failed = 0,
        Cancel = 2,
        TemplateValidation = 3
    }

    public enum SiteSelection
    {
        OPEN_NEW_SITE = 1,
        OPEN_FROM_SERVER = 2,
        BOTH = 3
    }

    public enum TemplateObjectTable
    {
        /// <summary>
        /// Column positions from 0 in declared order; ROWID is 29.
        /// </summary>
        ID,
        USERID,
        OBJECTSERVERID,
        MELVOBEXOBJECTCLIENTID,
        CONTAINERCLIENTID,
        OBJECTCLIENTID,
        INSTANCEID,
        OBJECTNAME,
        MODIFIEDOBJECTNAME,
        OBJECTTYPE,
        MAXVALUE,
        MINVALUE,
        PRESENTVALUE,
        UNITS,
        TYPEID,
        MATCHVALUE,
        PLUSPERCENTAGE,
        MINUSPERCENTAGE,
        DELAYTIME,
        OPERATORS,
        UNITCATEGORYID,
        UNITID,
        CONVERSIONVALUE,
        ENERGYTYPE,
        ISACTIVE,
        SITEID,
        COMPANYID,
        CREATEDDATETIME,
        CREATEDBY,
        ROWID
    }

    public enum UserTable
    {
        /// <summary>
        /// Column positions from 0 in declared order; ROWID is 13.
        /// </summary>
        ID,
        USERID,
        USERNAME,
        LOGINTOKEN,
        EMAIL,
        PASSWORD,
        USERIMAGE,
        ISACTIVE,
        ISREMEMBER,
        CREATEDDATETIME,
        CREATEDBY,
        UPDATEDDATETIME,
        UPDATEDBY,
        ROWID
    }

    /// <summary>
    /// YES is 0 and NO is 1, the reverse of IsUsed and the other YES/NO sets here.
    /// default(PrintLogs) is YES.
    /// </summary>
    public enum PrintLogs
    {
        YES = 0,
        NO = 1
    }

    public enum DeviceVerify
    {
        VERIFIED = 1,
        UNVERIFIED = 0
    }

    // all these are object icons table
    public enum ObjectIconTable
    {
        /// <summary>
        /// Column positions from 0 in declared order; ROWID is 8.
        /// </summary>
        ID,
        USERID,
        OBJECTICONID,
        NAME,
        CREATEDDATETIME,
        CREATEDBY,
        UPDATEDDATETIME,
        UPDATEDBY,
        ROWID
    }


    public enum ViewType
    {
        DEFAULT,
        CATEGORY,
        GROUP,
        MELVOBEX_CATEGORY,
        MELVOBEX_GROUP,
        MIVONO_CATEGORY,
        MIVONO_GROUP
    };

    public enum DeviceType
    {
        MELVOBEX = 1,
        MIVONO = 2,
        /// <summary>
        /// The two kinds an object node of the Mivono tree has (9, 999).
        /// </summary>
        BACNET_DEVICE = 9,
        CNC = 999
    }

    public enum IpToolCommand
    {
        RESET = 1,
        CHANGE_PASSWORD = 2
    }

    /// <summary>
    /// NONE is -1, so default(ControllerType), which is 0, names no member.
    /// </summary>
    public enum ControllerType
    {
        IP_CONTROLLER = 1,
        MSTP_CONTROLLER = 2,
        NONE = -1,
        IP_NETWORK = 1
    }

    public enum ObjectControllerType
    {
        DEFAULT = 0,
        BACNET = 1,
        TREND = 2
    }

    public enum ControllerScanAction
    {
        START,
        STOP
    }

    public enum DeleteMappingItem
    {
        MIVONO_MELVOBEX_DEVICE = 0,
        MIVONO_MELVOBEX_CONTAINER = 1,
        MELVOBEX_OBJECT = 2,
        MIVONO_OBJECT = 3,
        BACNET_DEVICE = 4,
        BACNET_DEVICE_OBJECT = 5,
        TREND_DEVICE = 6,
        TREND_OBJECT = 7
    }

    /*
     * Node kinds held in TreeViewData.property.type. The trees use one numbering, the one of
     * CustomEnumOfMelvobexMapping: -1 BACnet folder, -2 Trend folder, 1 BACnet IP controller,
     * 2 BACnet MS/TP device, 3 BACnet object-type node, 4 BACnet object, 5 Melvobex/Mivono device,
     * 6 category, 7 template, 8 and 10-14 meters, 9 object, 15 group category, 16 composite
     * category, 99 template category, 993-997 the Trend kinds. Container codes as the server and
     * tbl_containers keep them (Utilities.ContainerTypeId) are 1 category, 2 template, 3-8 meters,
     * 9 group, 10 composite, 99 template category. The enums below that name node kinds or
     * container codes use these numbers so the code that sets a kind and the code that tests it
     * agree. Members that are only compared as (int) may share a value; a member whose name is
     * compared with text from outside the enum has a value of its own.
     */

    /// <summary>
    /// Network controller node kinds, with the Melvobex-side numbers for the same controllers
    /// (see the list in Utilities.CollectObject). TREND_LOG_CHILD_NODE is the LAN node under the
    /// Trend folder; TREND_CONTROLLER_ORION_LABS is the controller type text of a Trend IP
    /// outstation.
    /// </summary>
    public enum ControllerTypes
    {
        BACNET_IP_NETWORK = 1,
        BACNET_IP_MSTP_NETWORK = 2,
        SMTP_NETWORK = 3,
        JACE_7_PLUS_PLUS = 4,
        MELVOBEX_BACNET_IP_MSTP_NETWORK = 993,
        MELVOBEX_BACNET_IP_NETWORK = 994,
        TREND_LOG_CHILD_NODE = 995,
        MELVOBEX_BACNET_JACE_7_PLUS_PLUS_NETWORK = 996,
        MELVOBEX_BACNET_SMTP_NETWORK = 997,
        TREND_CONTROLLER_ORION_LABS = 1
    }

    /// <summary>
    /// Node kinds of the Melvobex device tree: the BACnet folder, devices, categories, templates
    /// (SContainers), group categories (MelvoBexRoutes, container code "9") and objects.
    /// </summary>
    public enum CustomContainerTypes
    {
        BACnetNetworkCategory = -1,
        Device = 5,
        Containers = 6,
        SContainers = 7,
        Objects = 9,
        MelvoBexRoutes = 15
    }

    /// <summary>
    /// Container codes for the container type lists, by name. Select_Container_Type is the
    /// placeholder entry (-1). TEMPLATE and TEMPLATE_CONTAINER are the template code again.
    /// </summary>
    public enum ContainerType
    {
        Select_Container_Type = -1,
        Category = 1,
        Template = 2,
        Digital_Three_Phase_Electric_Meter = 3,
        Digital_Gas_Meter = 4,
        Digital_Water_Meter = 5,
        Digital_Heat_Meter = 6,
        Digital_Hybrid_Meter = 7,
        Digital_Single_Phase_Electric_Meter = 8,
        Group_Category = 9,
        Composite_Category = 10,
        Template_Category = 99,
        TEMPLATE = 2,
        TEMPLATE_CONTAINER = 2
    }

    /// <summary>
    /// Names under which the time of the last successful download is kept (APIActionCalling).
    /// </summary>
    public enum APIType
    {
        CONTAINER,
        DEVICE,
        MAPPING
    }

    /// <summary>
    /// HTTP methods; the name is the request method.
    /// </summary>
    public enum APIMethod
    {
        GET,
        POST,
        PUT
    }

    /// <summary>
    /// Aggregation types. TOTAL_ON to STATE_CHANGE_COUNT are the type numbers an object
    /// aggregation may have (Utilities.CheckObjectAggregationType), 1 to 5 as in
    /// ObjectAggregation. The other members are used only for their names in the type lists,
    /// whose numbers are given there, so they take values of their own.
    /// </summary>
    public enum AggregationType
    {
        Select_Aggregation = -1,
        TOTAL_ON = 1,
        PERCENT_ON = 2,
        PERCENT_OFF = 3,
        TOTAL_OFF = 4,
        STATE_CHANGE_COUNT = 5,
        Value = 11,
        Percentage = 12,
        Delay_Time = 13,
        Binary_Change_Value = 14,
        Analog_Change_Value = 15
    }

    /// <summary>
    /// Aggregation type numbers grouped by the object kinds that accept them: binary points take
    /// BOOLEAN (value) and STRING (delay time); analog points also take COUNTER (percentage) and
    /// ACCUMULATE/AVERAGE (binary and analog change value).
    /// </summary>
    public enum AggregationTypeEnum
    {
        BOOLEAN = 1,
        COUNTER = 2,
        STRING = 3,
        ACCUMULATE = 4,
        AVERAGE = 5
    }

    public enum EngineeringToolTreeTypeEnum
    {
        DEVICE = 5,
        TEMPLATE = 7,
        OBJECT = 9
    }

    public static class CommonEnum
    {
        public enum STATUSENUM
        {
            INACTIVE = 0,
            ACTIVE = 1
        }
    }

    /// <summary>
    /// Node kinds as the assign-to-container dialog names them.
    /// </summary>
    public enum NavigationTreeViewTypes
    {
        IOSERVERDEVICE = 5,
        DATAPOINT = 6,
        CONTAINER = 15,
        OBJECT = 9,
        IOSERVER = 7
    }

    /// <summary>
    /// The device panel views (EngineeringToolView.DeviceMelvobexPanelView/DeviceMivonoPanelView):
    /// 3/5 category views, 4/6 group views.
    /// </summary>
    public enum CommonDevcieViewType
    {
        DataPoint = 3,
        Object = 4,
        Container = 5,
        Group = 6
    }

    /// <summary>
    /// TreeViewData.panelType of a node in the assign-to-container dialog.
    /// </summary>
    public enum AddContainerViewType
    {
        Item = 0,
        Category = 1,
        Group = 2
    }

    /// <summary>
    /// Node kinds as the copy-containers dialog names them: the device the copy goes under, the
    /// meters and category that get a wrapping container, and objects.
    /// </summary>
    public enum CustomEnumOfDeviceTreeType
    {
        CONTAINER_ADDRESS = 5,
        MELVOBEX_CONTAINER = 6,
        MIVONO_DRUM = 8,
        MIVONO_GAS = 10,
        MIVONO_RACE_FOOL = 11,
        MIVONO_RACE_COOL = 12,
        MIVONO_ICE = 13,
        OBJECT_DRUM = 9,
        COMMON_OBJECT = 999
    }

    /// <summary>
    /// Node kinds of the BACnet tree as the mapping service names them.
    /// </summary>
    public enum CustomEnumOfBACnetType
    {
        TREND_NETWORK_CONTROLLER = -2,
        BACNET_NETWORK_CONTROLLER = 1,
        DEVICE = 1,
        BACNET_CATEGORY = 2,
        TREND_CHILD_CATEGORY = 993,
        TREND_CATEGORY = 994,
        CNC_TYPE = 995
    }

    public enum CustomEnumOfDataType
    {
        BACNET_TYPE = 3,
        MELVOBEX_DEVICE = 5,
        OBJECT = 9,
        TREND_TYPE = 997
    }

    /// <summary>
    /// Panel views set after a mapping is opened: the Melvobex and Mivono category views.
    /// </summary>
    public enum CustomEnumOfDevicePanelView
    {
        DEVICEONLY = 3,
        DEVICE_AND_CONTAINER_AND_OBJECT = 5
    }

    public static class MappingEnums
    {
        /// <summary>
        /// deviceType of a mapped device: 1 Melvobex, 2 Mivono.
        /// </summary>
        public enum MappingDeviceType
        {
            MELVOBEX = 1,
            MIVONO = 2
        }
    }

    public enum ActualContainerEnum
    {
        TEMPLATE = 2
    }

    /// <summary>
    /// controllerType of a mapped BACnet device: 1 IP controller, 2 MS/TP device.
    /// </summary>
    public enum ActualControllerTypeEnum
    {
        Bacnet = 1,
        BacnetforIoT = 2
    }

    public enum TreeViewElementStatus
    {
        TREE_PROTOCOL = -2,
        TREE_ROOT = -1,
        TREE_MSTP_DEVICE = 2,
        TREE_DEVICE_OBJECT = 4,
        TREE_JACE_DRIVER = 993,
        TREE_TREND_DRIVER = 994,
        TREE_DRIVER_OBJECT = 996
    }

    /// <summary>
    /// Device types "1" Melvobex and "2" Mivono, and the template container code "2".
    /// </summary>
    public enum CustomEnumOFTreeView
    {
        MELVOBEX = 1,
        MIVONO = 2,
        TEMPLATE_CONTAINER = 2
    }

    public enum ItemAggregationStatus
    {
        MAPPED = 1
    }

    public enum IsTreeActive
    {
        NO = 0,
        YES = 1
    }

    /// <summary>
    /// EngineeringToolView.deviceActionOn: 1 Melvobex (Sentinell) panel, 2 Mivono panel.
    /// </summary>
    public enum DeviceActionOn
    {
        SENINLL_DEVICE = 1,
        MIVONO_DEVICE = 2,
        CEF = 3,
        TreeView = 4
    }

    /// <summary>
    /// Scan-time states: FunctionStatusResponse.status "2" is a finished scan and "4" a timeout;
    /// IpToolPhysicalDevice.isScanningDevice 2 ends the polling.
    /// </summary>
    public enum DeviceScanStatus
    {
        SCANNED = 2,
        SCAN_COMPLETE = 2,
        TIMEOUT = 4
    }

    public enum PanelChange
    {
        MelvobexDeviceCategoryView = 3,
        MelvobexDeviceGroupView = 4,
        MivonoDeviceCategoryView = 5,
        MivonoDeviceGroupView = 6
    }

    /// <summary>
    /// deviceActionOn values for the two device panels.
    /// </summary>
    public enum BACnetDevice
    {
        MELVOBEX_DEVICE = 1,
        MIVONO_DEVICE = 2
    }

    public static class PMType
    {
        public enum ApplicationType
        {
            slotIsDisabled = 0,
            level_2 = 2
        }
    }

    /// <summary>
    /// BACnet object type numbers of the local device and of a binary output.
    /// </summary>
    public enum BACnetDeviceObjectReference
    {
        Binary_Output = 4,
        Bacnet_Local_Device = 8
    }

    public enum CompositeContainerType
    {
        Master
    }

    public enum TreeViewChilds
    {
        Type_Group = 3
    }

    /// <summary>
    /// Device application types sent to and read from the edge device (1 Melvobex, 2 Mivono).
    /// DEVICE_IP_TOOL is the header kind that shows the IP address (Utilities.SetIPAddressInDeviceHeader).
    /// </summary>
    public enum SsdDeviceType
    {
        DEVICE_MELVOBEX = 1,
        DEVICE_MIVONO = 2,
        DEVICE_IP_TOOL = 5
    }

    /// <summary>
    /// Edge device reply: socket status and commandStatus 1 mean success.
    /// </summary>
    public enum ApplicationStatus
    {
        FAILED = 0,
        SUCCESS = 1
    }

    /// <summary>
    /// Edge device reply: tokenStatus 0 is a valid token, anything else asks for a new login.
    /// </summary>
    public enum BACnetCommandTokenStatus
    {
        VALID = 0,
        INVALID = 1
    }

    public enum SocketStaus
    {
        Failed = 0,
        Success = 1
    }

    public enum DeviceCommandStatus
    {
        Failed = 0,
        Success = 1
    }

    /// <summary>
    /// Node kinds of the Trend tree. TREND_OBJECT_MSTP is an object of a BACnet MS/TP device.
    /// </summary>
    public enum TrendTreeType
    {
        TREND_OBJECT_MSTP = 4,
        TREND_DEVICE_MSTP_OUTSTATION = 993,
        TREND_DEVICE_OUTSTATION = 994,
        TREND_DEVICE_LAN = 995,
        TREND_OBJECT = 996,
        TREND_OBJECT_TYPE = 997
    }

    /// <summary>
    /// objectControllerType of an object: 1 BACnet, 2 Trend (as ObjectControllerType).
    /// </summary>
    public enum BacnetControllerType
    {
        BACNET_MSTP = 1,
        BACNET_TRENDOBJECT = 2
    }

    /// <summary>
    /// BACnet object type numbers of the Trend log object kinds.
    /// </summary>
    public enum TrendLogObjectType
    {
        AI = 0,
        AO = 1,
        AV = 2,
        BI = 3,
        BO = 4,
        BV = 5
    }

    public enum TrendLogObjectControllerType
    {
        BACNET_IP_DEVICE = 1,
        BACNET_MSTP_DEVICE = 2
    }

    /// <summary>
    /// The device header kind that shows the IP address after the name.
    /// </summary>
    public enum MelvobexDevicesConnectionModel
    {
        ETHERNET_HTTPS_BAI_ID = 5
    }

    public enum CategoryType
    {
        INPUT,
        OUTPUT,
        SYSTEM
    }

    /// <summary>
    /// OBJECT_DEVICE is the kind of an object node in a device tree; the value types are the
    /// BACnet object type numbers.
    /// </summary>
    public enum BacnetObjectTypeConstant
    {
        OBJECT_ANALOG_VALUE = 2,
        OBJECT_BINARY_VALUE = 5,
        OBJECT_DEVICE = 9,
        OBJECT_MULTI_STATE_VALUE = 19
    }

    public enum CustomBacnetObjectTypeConstant
    {
        OBJECT_TEMPLATE_CONTAINER = 7
    }

    /// <summary>
    /// TreeViewData.status of a node: 1 active, 0 deleted.
    /// </summary>
    public enum DragAndDropServicesStatus
    {
        STATUS_DELETED = 0,
        STATUS_ACTIVE = 1
    }

    /// <summary>
    /// Input control used for an object's value.
    /// </summary>
    public enum UIObjectTypeLocalForObjects
    {
        NONE = 0,
        INPUT_TEXTBOX = 1,
        DROPDOWN_LIST = 2
    }

    /// <summary>
    /// TreeViewData.panelType of a node.
    /// </summary>
    public enum PanelTypes
    {
        BASIC_PANEL = 0,
        OBJECT_PANEL = 1,
        OBJECT_TYPE_PANEL = 2
    }

    /// <summary>
    /// TEMPLATE_LAN is the template container code, whose header gets the template mark.
    /// </summary>
    public enum ContainerAndTemplateTypes
    {
        TEMPLATE_LAN = 2
    }

    /// <summary>
    /// TreeViewData.status of a device assigned from the device list before it is connected.
    /// </summary>
    public enum Statuses
    {
        STATUSES_DISCONNECTED = 2
    }

    /// <summary>
    /// Node kinds: a Melvobex/Mivono device, the Trend folder and a Trend IP outstation.
    /// </summary>
    public enum BACnetObjectTypes
    {
        TREND_SERVER = -2,
        OBJECT_DEVICE = 5,
        TREND_DEVICE = 994
    }

    /// <summary>
    /// Node kinds of the BACnet tree as the BACnet client names them. NODE_BACNETMASTER is an IP
    /// controller, NODE_BACNETDEVICE an MS/TP device.
    /// </summary>
    public enum MappingBacnetObjectTypes
    {
        NODE_UDPIP = 1,
        NODE_BACNETMASTER = 1,
        NODE_MSTP = 2,
        NODE_BACNETDEVICE = 2,
        NODE_BACNETTYPE = 3,
        NODE_BACNETOBJECT = 4
    }

    public enum BacnetObjectNodeTypes
    {
        NODE_BACNETTYPE_TREE = -1,
        NODE_MSTP = 2
    }

    public enum PluginIndex
    {
        BacnetTreeviewSetting = 1
    }

    /// <summary>
    /// isActive of a mapping row.
    /// </summary>
    public enum State
    {
        INACTIVE = 0,
        ACTIVE = 1
    }

    /// <summary>
    /// isActive filter meaning any state.
    /// </summary>
    public enum CustomActiveStatus
    {
        All = -1
    }

    public enum CustomBacnetObjectTypes
    {
        AnalogInput = 0,
        BinaryValue = 5
    }

    public enum CustomObjectTypes
    {
        Analog = 1,
        Binary = 2
    }

    /// <summary>
    /// Aggregation types a binary template object keeps: value and binary change value.
    /// </summary>
    public enum BACnetAggregationFunction
    {
        DEFAULT = 1,
        ONSTATECHANGE = 4
    }

    public enum MelvobexGroupByViewType
    {
        Monitor = 3,
        AGGREGATION = 4,
        LiveValue = 5,
        CHANNLMONITOR = 6
    }

    public enum SelectedContainerViewType
    {
        MainFolder = 1,
        Template = 2
    }

    public enum MelvobexDeviceType
    {
        METERCONTROLLER = 1
    }

    /// <summary>
    /// controllerType of a saved network device: 1 IP controller, 2 MS/TP device.
    /// </summary>
    public enum CustomEnumOfControllerType
    {
        IPController = 1,
        MSTPController = 2
    }

    /// <summary>
    /// networkDeviceType of a saved network device.
    /// </summary>
    public enum CustomEnumOfNetworkDevices
    {
        BACnet = 1,
        Trend = 2
    }

    /// <summary>
    /// Node kinds used when a saved local mapping is rebuilt: BACnet type and object nodes, Trend
    /// type (997) and object (996) nodes, and Melvobex objects.
    /// </summary>
    public enum UsedForm
    {
        BACnetDevice = 3,
        BACnetObjectTypes = 4,
        MelvobexObject = 9,
        TrendType996 = 996,
        TrendDevice997 = 997
    }

    /// <summary>
    /// Item type text of a stored aggregation.
    /// </summary>
    public enum EnumOfReportType
    {
        CONTAINER,
        OBJECT
    }

    public enum ErrorCodes
    {
        ExceptionOccurred = -1
    }

    public static class CustomEnum
    {
        /// <summary>
        /// deviceActionOn of the panel the container dialog works on.
        /// </summary>
        public enum Actions
        {
            ASSIGN_CONTAINER_TO_MELVOBEX = 1,
            ASSIGN_CONTAINER_TO_AC_CONTROLLER = 2
        }

        public enum ContainerType
        {
            CUSTOM = 2
        }

        public enum NodeTypes
        {
            CONTAINER_OBJECT = 9
        }
    }

    public enum CustomEnumOfContainerType
    {
        TEMPLATE_CONTAINER = 2
    }

    public static class CustomEnumerators
    {
        /// <summary>
        /// Site types as SiteType numbers them.
        /// </summary>
        public enum CustomEnumOfSiteTypes
        {
            MELVOBEX = 1,
            MIVONO = 2,
            MIVONO_MELVOBEX = 3
        }
    }

    /// <summary>
    /// Where a mapping is opened from, as OpenMappingFrom numbers it.
    /// </summary>
    public enum CustomEnumOfSaveMapping
    {
        SERVER = 1,
        LOCAL = 2
    }

    /// <summary>
    /// Melvobex objects whose properties are shown: the two kinds an object node has (9, 999).
    /// </summary>
    public enum ObjectType
    {
        Value = 9,
        Switch = 999
    }

    public enum ObjectTypes
    {
        ANALOG = 9
    }

    public static class BSMDeviceProperty
    {
        public enum ControllerType
        {
            MELVOBEX = 1,
            MIVONO = 2
        }
    }

    public enum DevicePropertyType
    {
        BACnetDeviceObject = 1
    }

    public enum DeviceAction
    {
        Create = 0,
        Merge = 1
    }

    /// <summary>
    /// A Trend object node kind and the Trend object controller type.
    /// </summary>
    public enum DeviceCommisionControllerTypes
    {
        TREND_CONTROLLER_OBJECT = 2,
        TREND_CONTROLLER_DEVICE = 996
    }

    public enum BACnetAddressTypes
    {
        TREND_TYPE = 997
    }

    /// <summary>
    /// Column of the company detail table.
    /// </summary>
    public enum CompanyDetailTable
    {
        COMPANYDETAILS
    }

    /// <summary>
    /// Number of groups the objects are split into for the scan threads of a mapping save.
    /// </summary>
    public enum ScanningAbortableTaskTime
    {
        ThreadForMapping = 7
    }
}
