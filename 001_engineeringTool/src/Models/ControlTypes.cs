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
        TREND_MSTP_DEVICE = 993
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
        ALREADY_LOGIN = 403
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
        MIVONO = 2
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
        NONE = -1
    }

    public enum ObjectControllerType
    {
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
}
