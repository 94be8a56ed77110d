using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// FixStrings Values.
    /// </summary>
    public static class FixStrings
    {
        //////////////////////////////////////// Tree view data ////////////////////////////////////////
        /// <summary>
        /// The set BACnet devices
        /// </summary>
        public static readonly string SET_BACNET_DEVICES = "BACnet Devices";
        /// <summary>
        /// The set trend devices
        /// </summary>
        public static readonly string SET_TREND_DEVICES = "Trend Devices";
        /// <summary>
        /// The container composit master
        /// </summary>
        public static readonly string CONTAINER_COMPOSITE_MASTER = "master";
        /// <summary>
        /// The melvobex category view
        /// </summary>
        public static readonly string MELVOBEX_CATEGORY_VIEW_STRING = "Melvobex Devices : Category View";
        /// <summary>
        /// The melvobex group view string
        /// </summary>
        public static readonly string MELVOBEX_GROUP_VIEW_STRING = "Melvobex Devices : Group View";
        /// <summary>
        /// The mivono category view
        /// </summary>
        public static readonly string MIVONO_CATEGORY_VIEW_STRING = "Mivono Devices : Category View";
        /// <summary>
        /// The mivono group view string
        /// </summary>
        public static readonly string MIVONO_GROUP_VIEW_STRING = "Mivono Devices : Group View";
        /// <summary>
        /// The assign in group
        /// </summary>
        public static readonly string ASSIGN_IN_GROUP = "Assign in Group";
        /// <summary>
        /// The assign in category
        /// </summary>
        public static readonly string ASSIGN_IN_CATEGORY = "Assign in Category";
        /// <summary>
        /// The selected item has assigne in the container
        /// </summary>
        public static readonly string THE_SELECTED_ASSIGNED_IN_CONTIANER = "The selected object has already been assigned in the container.";
        /// <summary>
        /// The failed to assigned string
        /// </summary>
        public static readonly string FAILED_TO_ASSIGNED = "Failed to assign the container.";
        /// <summary>
        /// The set melvobex device
        /// </summary>
        public static readonly string SET_MELVOBEX_DEVICE = "Melvobex Device";
        /// <summary>
        /// The set mivono device
        /// </summary>
        public static readonly string SET_MIVONO_DEVICE = "Mivono Device";
        /// <summary>
        /// The set mapping data
        /// </summary>
        public static readonly string SET_MAPPING_DATA = "Mapping Data";
        /// <summary>
        /// The set email
        /// </summary>
        public static readonly string SET_EMAIL = "Email";
        /// <summary>
        /// The close find scan time confirmation
        /// </summary>
        public static readonly string SET_YOU_WANT_CLOSE_FIND_SCAN_TIME = "Do you want to close the find scan time?";
        /// <summary>
        /// The set object properties
        /// </summary>
        public static readonly string SET_OBJECT_PROPERTIES = "Object Properties";
        /// <summary>
        /// The set getting devices
        /// </summary>
        public static readonly string SET_GETTING_DEVICES = "Getting device list...";
        /// <summary>
        /// The user name welcome string
        /// </summary>
        public static string UserNameWelcomeString
        {
            // The trailing ", " lets a user name follow; "Welcome, " + name.
            get { return "Welcome, "; }
        }

        /// <summary>
        /// The engineering tool string
        /// </summary>
        public static string EngineeringToolString
        {
            get { return "Engineering Tool"; }
        }

        /// <summary>
        /// The user string
        /// </summary>
        public static string UserString
        {
            get { return "User"; }
        }

        /// <summary>
        /// The ip tool string
        /// </summary>
        public static string IpToolString
        {
            // This has no namespace, unlike IpToolViewString, so the two are different values.
            get { return "IpToolView"; }
        }

        /// <summary>
        /// Gets the dialog title bar color string.
        /// </summary>
        /// <value>
        /// The dialog title bar color string.
        /// </value>
        public static string DialogTitleBarColorString
        {
            // WPF colour conversion reads six hex digits as #RRGGBB and implies an alpha of FF.
            get { return "#021940"; }
        }

        /// <summary>
        /// The restore down string
        /// </summary>
        public static string RestoreDownString
        {
            get { return "Restore Down"; }
        }

        /// <summary>
        /// The maximize string
        /// </summary>
        public static string MaximizeString
        {
            get { return "Maximize"; }
        }

        /// <summary>
        /// The engineering tool view string
        /// </summary>
        public static string EngineeringToolViewString
        {
            // The text has the shape of a namespace-qualified type name. Renaming or moving that
            // view class does not update it.
            get { return "engineeringTool.Views.EngineeringToolView"; }
        }

        /// <summary>
        /// The ip tool view string
        /// </summary>
        public static string IpToolViewString
        {
            // The text has the shape of a namespace-qualified type name and stays as written if
            // the view class is renamed or moved.
            get { return "engineeringTool.Views.IpToolView"; }
        }

        /// <summary>
        /// The bacnet object properties string
        /// </summary>
        public static string BACnetObjectPropertiesString
        {
            get { return "BACnet Object Properties"; }
        }

        /// <summary>
        /// The bacnet device properties string
        /// </summary>
        public static string BACnetDevicePropertiesString
        {
            get { return "BACnet Device Properties"; }
        }

        /// <summary>
        /// The error string
        /// </summary>

        public static string ErrorString
        {
            // This is the same text as MessageBoxErrorString, kept as a separate copy.
            get { return "Error"; }
        }
        /// <summary>
        /// The product string
        /// </summary>
        public static string ProductString
        {
            // The value includes the .exe extension.
            get { return "engineeringTool.exe"; }
        }
        /// <summary>
        /// The SQLITE library string
        /// </summary>
        public static string SqliteLibraryString
        {
            get { return "SQLite library"; }
        }
        /// <summary>
        /// The property string
        /// </summary>
        public static string PropertyString
        {
            get { return "Property"; }
        }
        /// <summary>
        /// The mapping json string
        /// </summary>
        public static string MappingJsonString
        {
            get { return "Mapping Json"; }
        }
        /// <summary>
        /// The scan time string
        /// </summary>
        public static string ScanTimeString
        {
            get { return "Scan-Time"; }
        }
        /// <summary>
        /// The SQLITE warning string
        /// </summary>
        public static string SqliteWarningString
        {
            get { return "SQLite warning"; }
        }
        /// <summary>
        /// The database lock string
        /// </summary>
        public static string DatabaseLockString
        {
            // The text is lower case with no full stop, matching the message SQLite itself gives
            // for a locked database. Any comparison against an error message depends on this exact
            // spelling and case.
            get { return "database is locked"; }
        }
        /// <summary>
        /// The exception string
        /// </summary>
        public static string ExceptionString
        {
            get { return "The exception"; }
        }

        /// <summary>
        /// The trace information string
        /// </summary>
        public static string TraceInformationString
        {
            // The trailing " : " lets a message be appended directly; "Information : " + "x" gives
            // "Information : x".
            get { return "Information : "; }
        }
        /// <summary>
        /// The trace error string
        /// </summary>
        public static string TraceErrorString
        {
            // The trailing " : " lets the error text follow directly, as in "Error : x".
            get { return "Error : "; }
        }
        /// <summary>
        /// The container copy string
        /// </summary>
        public static string ContainerCopyString
        {
            // The text ends in "-> " so whatever is appended follows the arrow after a space.
            get { return "Container Copy in -> "; }
        }
        /// <summary>
        /// The container created by user string
        /// </summary>
        public static string ContainerCreatedByString
        {
            get { return "user"; }
        }

        /// <summary>
        /// The child item confirmation string
        /// </summary>
        public static string ChildItemConfirmationString
        {
            get { return "Child Item Confirmation"; }
        }

        /// <summary>
        /// The message confirmation string
        /// </summary>
        public static string MessageConfirmationString
        {
            get { return "Confirmation"; }
        }

        /// <summary>
        /// The message box information string
        /// </summary>
        public static string MessageBoxInformationString
        {
            get { return "Information"; }
        }

        /// <summary>
        /// The message box error string
        /// </summary>
        public static string MessageBoxErrorString
        {
            // This is the same text as ErrorString, kept as a separate copy.
            get { return "Error"; }
        }
        /// <summary>
        /// The container update container string
        /// </summary>
        public static string ContainerBtnUpdateContainerString
        {
            get { return "Update Container"; }
        }
        /// <summary>
        /// The container water mark not found string
        /// </summary>
        public static string ContainerWaterMarkNotFoundString
        {
            get { return "No Container Found"; }
        }
        /// <summary>
        /// The container water mark list string
        /// </summary>
        public static string ContainerWaterMarkListString
        {
            get { return "Container List"; }
        }
        /// <summary>
        /// The create container string
        /// </summary>
        public static string CreateContainerString
        {
            get { return "Create Container"; }
        }
        /// <summary>
        /// The update container string
        /// </summary>
        public static string UpdateContainerString
        {
            // PanelUpdateString and SetUpdateString hold the same "Update" text as separate
            // copies.
            get { return "Update"; }
        }

        /// <summary>
        /// The save container string
        /// </summary>
        public static string SaveContainerString
        {
            // SetSaveString holds the same "Save" text as a separate copy.
            get { return "Save"; }
        }

        /// <summary>
        /// The item count 10 for pagination
        /// </summary>
        public static int ItemCountForPagination
        {
            // This is the page size. With 10 per page, 25 items fill pages of 10, 10 and 5. The
            // property has no setter, so it cannot be changed at run time.
            get { return 10; }
        }
        /// <summary>
        /// The please wait string
        /// </summary>
        public static string PleaseWaitString
        {
            // SET_TASK_CANCELED holds the same text as a separate copy.
            get { return "Please wait..."; }
        }
        /// <summary>
        /// The dialog exit tooltip text string
        /// </summary>
        public static string CloseTooltipString
        {
            get { return "Close"; }
        }
        /// <summary>
        /// The object prefix object
        /// </summary>
        public static string ObjectPrefixString
        {
            // "SMO" and "CON" do not start with the same letter, so neither prefix is a prefix of
            // the other.
            get { return "SMO"; }
        }
        /// <summary>
        /// The panel update string
        /// </summary>
        public static string PanelUpdateString
        {
            get { return "Update"; }
        }

        /// <summary>
        /// The update energy header level string
        /// </summary>
        public static string UpdateEnergyHeaderLevelString
        {
            get { return "Update Energy Type"; }
        }
        /// <summary>
        /// The select unit string
        /// </summary>
        public static string SelectUnitString
        {
            get { return "Select Unit"; }
        }
        /// <summary>
        /// The select category string
        /// </summary>
        public static string SelectCategoryString
        {
            get { return "Select Category"; }
        }

        /// <summary>
        /// The select item value string
        /// </summary>
        public static string SelectItemValueString
        {
            // The placeholder is the string "-1", not a number. A string comparison matches only
            // the exact text "-1", so an int -1 or a padded " -1" will not equal it.
            get { return "-1"; }
        }

        /// <summary>
        /// The update unit type string
        /// </summary>
        public static string UpdateUnitTypeString
        {
            get { return "Update Unit Type"; }
        }
        /// <summary>
        /// The site list string
        /// </summary>

        public static string SiteListString
        {
            get { return "No Site(s)"; }
        }
        /// <summary>
        /// The site not found string
        /// </summary>
        public static string SiteNotFoundString
        {
            get { return "No Site Found"; }
        }
        /// <summary>
        /// The local mapping list string
        /// </summary>
        public static string LocalMappingListString
        {
            get { return "No Device Mapping"; }
        }
        /// <summary>
        /// The local mapping no device
        /// </summary>
        public static string LocalMappingNoDeviceString
        {
            get { return "No Device Mapping Found"; }
        }
        /// <summary>
        /// The reset device data
        /// </summary>
        public static string ResetDeviceDataString
        {
            // The text ends with " -" and no space, so any appended text needs its own leading
            // space; "Reset-device-Data -" + " done" reads "Reset-device-Data - done".
            get { return "Reset-device-Data -"; }
        }
        /// <summary>
        /// The red color string
        /// </summary>
        public static string RedColorString
        {
            // ColorRedString holds a different red. The two are distinct values, not aliases.
            get { return "#5c2727"; }
        }
        /// <summary>
        /// The melvobex category color string
        /// </summary>
        public static string MelvobexCategoryColorString
        {
            // Eight digits make this #AARRGGBB with FF alpha, which is fully opaque. BLUE_COLOR
            // holds the same text as a separate copy, so changing one leaves the other as it was.
            get { return "#FF27B2E6"; }
        }
        /// <summary>
        /// The melvobex group color string
        /// </summary>
        public static string MelvobexGroupColorString
        {
            // GREY_COLOR holds the same text as a separate copy. WPF reads six hex digits as
            // #RRGGBB with full opacity.
            get { return "#878a91"; }
        }
        /// <summary>
        /// The container prefix string
        /// </summary>
        public static string ContainerPrefixString
        {
            get { return "CON"; }
        }
        /// <summary>
        /// The start string
        /// </summary>
        public static string StartString
        {
            get { return "Started"; }
        }
        /// <summary>
        /// The stop string
        /// </summary>
        public static string StopString
        {
            get { return "Stopped"; }
        }
        /// <summary>
        /// The scan device string
        /// </summary>
        public static string ScanDeviceString
        {
            get { return "Scan Device"; }
        }
        /// <summary>
        /// The scanning device string
        /// </summary>
        public static string ScanningDeviceString
        {
            get { return "Scanning device(s)"; }
        }
        /// <summary>
        /// The no melvobex ip device found string
        /// </summary>
        public static string NoMelvobexIpDeviceFoundString
        {
            get { return "No Melvobex IP Device Found"; }
        }
        /// <summary>
        /// The melvobex ip device list string
        /// </summary>
        public static string MelvobexIpDeviceListString
        {
            get { return "No Melvobex IP Device(s)"; }
        }
        /// <summary>
        /// The select melvobex device string
        /// </summary>
        public static string SelectMelvobexDeviceString
        {
            get { return "Select Melvobex Device"; }
        }
        /// <summary>
        /// The select mivono device string
        /// </summary>
        public static string SelectMivonoDeviceString
        {
            get { return "Select Mivono Device"; }
        }
        /// <summary>
        /// The login device string
        /// </summary>
        public static string LoginDeviceString
        {
            get { return "Login Device"; }
        }
        /// <summary>
        /// The login string
        /// </summary>
        public static string LoginString
        {
            get { return "Login"; }
        }
        /// <summary>
        /// The master login string
        /// </summary>
        public static string MasterLoginString
        {
            get { return "Master Login"; }
        }
        /// <summary>
        /// The reset data change password string
        /// </summary>
        public static string ResetDataChangePasswordString
        {
            get { return "Reset Data/Change Password"; }
        }
        /// <summary>
        /// The set device credential string
        /// </summary>
        public static string SetDeviceCredentialString
        {
            get { return "Set Device Credential"; }
        }
        /// <summary>
        /// The cancel string
        /// </summary>
        public static string CancelString
        {
            get { return "Cancel"; }
        }
        /// <summary>
        /// The submit string
        /// </summary>
        public static string SubmitString
        {
            get { return "Submit"; }
        }
        /// <summary>
        /// The email string
        /// </summary>
        public static string EmailString
        {
            get { return "Email"; }
        }
        /// <summary>
        /// The window close string
        /// </summary>
        public static string WindowCloseString
        {
            // The PART_ prefix follows the WPF naming convention for named parts of a control
            // template. A lookup by this name finds only an element whose name is spelled exactly
            // so, including case.
            get { return "PART_CLOSE"; }
        }
        /// <summary>
        /// The no response from server string
        /// </summary>
        public static string NoResponseFromServerString
        {
            get { return "No response from the server."; }
        }
        /// <summary>
        /// The Melvobex device set
        /// </summary>
        public static string MelvobexDevice
        {
            // The value is upper case with an underscore, unlike the spaced label
            // SET_MELVOBEX_DEVICE; the two are distinct values.
            get { return "MELVOBEX_DEVICE"; }
        }
        /// <summary>
        /// The objects
        /// </summary>
        public static string Objects
        {
            // The text is lower case, so a case-sensitive comparison with "Objects" does not
            // match.
            get { return "objects"; }
        }
        /// <summary>
        /// The selected type container
        /// </summary>
        public static string SelectedTypeContainer
        {
            // This ends with ": " so the selected item's name can follow; SelectedTypeObjects and
            // SelectedTypeDevice have the same shape.
            get { return "Container : "; }
        }
        /// <summary>
        /// The selected type objects
        /// </summary>
        public static string SelectedTypeObjects
        {
            get { return "Object : "; }
        }
        /// <summary>
        /// The selected type device
        /// </summary>
        public static string SelectedTypeDevice
        {
            get { return "Device : "; }
        }
        /// <summary>
        /// The category
        /// </summary>
        public static string Category
        {
            // Category and Template are codes held as the strings "1" and "2". They differ only in
            // that digit, and comparing them with an int needs a parse first.
            get { return "1"; }
        }
        /// <summary>
        /// The template
        /// </summary>
        public static string Template
        {
            // This must stay different from Category's "1", or the two kinds could no longer be
            // told apart by these values.
            get { return "2"; }
        }
        /// <summary>
        /// The set username and password string
        /// </summary>
        public static string SetUsernamAndPasswordString
        {
            get { return "Please set the username and password first"; }
        }
        /// <summary>
        /// The set save and send string
        /// </summary>
        public static string SetSaveAndSendString
        {
            get { return "Save and Send"; }
        }
        /// <summary>
        /// The set save string
        /// </summary>
        public static string SetSaveString
        {
            // This is the same text as SaveContainerString, held separately.
            get { return "Save"; }
        }
        /// <summary>
        /// The set Update string
        /// </summary>
        public static string SetUpdateString
        {
            // This is the same text as UpdateContainerString and PanelUpdateString, held
            // separately.
            get { return "Update"; }
        }
        /// <summary>
        /// The ap i request string
        /// </summary>
        public static string APIRequestString
        {
            // The trailing ": " makes this a prefix for the request text.
            get { return "API Request : "; }
        }
        /// <summary>
        /// The ap i response string
        /// </summary>
        public static string APIResponseString
        {
            // The trailing ": " makes this a prefix for the response text.
            get { return "API Response : "; }
        }
        /// <summary>
        /// The ap i response time string
        /// </summary>
        public static string APIResponseTimeString
        {
            get { return "API response received"; }
        }
        /// <summary>
        /// The access token string
        /// </summary>
        public static string AccessTokenString
        {
            get { return "Access-Token"; }
        }
        /// <summary>
        /// The ap application json string
        /// </summary>
        public static string ApplicationJsonString
        {
            // This is the standard media type for JSON, written in lower case.
            get { return "application/json"; }
        }
        /// <summary>
        /// The ap i response in correct format string
        /// </summary>
        public static string ApiResponseInCorrectFormatString
        {
            get { return "Response is not in correct format."; }
        }
        /// <summary>
        /// The API time out
        /// </summary>
        public static int APITimeOut
        {
            // Every read returns the int 900000. Read as milliseconds that is 900 seconds, or 15
            // minutes; read as seconds it would be more than ten days, so the unit has to come
            // from the code that uses it.
            get { return 900000; }
        }
        /// <summary>
        /// The configuration URL update string
        /// </summary>
        public static string ConfigurationUrlUpdateString
        {
            get { return "Please update the url in configuration."; }
        }
        /// <summary>
        /// The configuration URL load failed string
        /// </summary>
        public static string ConfigurationUrlLoadFailedString
        {
            get { return "Load server url failed."; }
        }
        /// <summary>
        /// The select parent container string
        /// </summary>
        public static string SelectParentContainerString
        {
            get { return "Select the parent container"; }
        }
        /// <summary>
        /// The unable to create local database string
        /// </summary>
        public static string UnableToCreateLocalDatabaseString
        {
            get { return "Application was unable to create local database, do you want to continue without local database? If not, please contact your system administrator."; }
        }
        /// <summary>
        /// The find scan time data string
        /// </summary>
        public static string FindScanTimeDataString
        {
            // The text ends with " -" and no space, so any appended text needs its own leading
            // space.
            get { return "Find-scan-time-Data() -"; }
        }
        /// <summary>
        /// The find scan time response string
        /// </summary>
        public static string FindScanTimeResponseString
        {
            // The text ends with " -" and no space, the same shape as FindScanTimeDataString.
            get { return "Find-scan-time-response() -"; }
        }
        /// <summary>
        /// The test find scan time inprogess string
        /// </summary>
        public static string TestFindScanTimeInprogessString
        {
            // The "0 | 0" counters are fixed text with no placeholder, so string.Format cannot put
            // live counts into them. TEST_FIND_SCAN_TIME_INPROGRESS is the form that holds only
            // the prefix.
            get { return "Test & find scan time inprogress : 0 | 0 (HH:MM:SS)"; }
        }
        /// <summary>
        /// The select site string
        /// </summary>
        public static string SelectSiteString
        {
            get { return "Select Site"; }
        }
        /// <summary>
        /// The system host name is string
        /// </summary>
        public static string SystemHostNameIsString
        {
            // The trailing space lets the host name be appended directly.
            get { return "System host name is "; }
        }

        /// <summary>
        /// The system ip address name is string
        /// </summary>
        public static string SystemIpAddressNameIsString
        {
            // The trailing space lets the address be appended directly.
            get { return "System ip address is "; }
        }
        /// <summary>
        /// The synchronised string
        /// </summary>
        public static string SynchronisedString
        {
            get { return "Synchronised"; }
        }
        /// <summary>
        /// The ignore and continue string
        /// </summary>
        public static string IgnoreAndContinueString
        {
            get { return "Ignore & Continue"; }
        }
        /// <summary>
        /// The update melvobex device string
        /// </summary>
        public static string UpdateMelvobexDeviceString
        {
            get { return "Update Device"; }
        }
        /// <summary>
        /// The create melvobex device string
        /// </summary>
        public static string CreateMelvobexDeviceString
        {
            get { return "Create Device"; }
        }

        /// <summary>
        /// The select operator type string
        /// </summary>
        public static string SelectOperatorTypeString
        {
            get { return "Operator Type"; }
        }

        /// <summary>
        /// The server mapping for string
        /// </summary>
        public static string ServerMappingForString
        {
            // The whole text is the placeholder, so string.Format returns just the argument's
            // text; for example, string.Format(ServerMappingForString, "Site A") gives "Site A".
            // Any literal braces added here must be doubled as {{ and }}.
            get { return "{0}"; }
        }
        /// <summary>
        /// The local mapping for string
        /// </summary>
        public static string LocalMappingForString
        {
            // This is the same "{0}" as ServerMappingForString, kept as a separate value so the
            // two labels can diverge.
            get { return "{0}"; }
        }
        /// <summary>
        /// The no site selected for string
        /// </summary>
        public static string NoSiteSelectedForString
        {
            get { return "No Site Selected"; }
        }
        /// <summary>
        /// The new mapping for string
        /// </summary>
        public static string NewMappingForString
        {
            // This is meant for string.Format with one argument. A call with no argument throws
            // FormatException, because nothing fills {0}.
            get { return "New Mapping For : {0}"; }
        }

        /// <summary>
        /// The total BACnet device string
        /// </summary>
        public static string TotalBACnetDeviceString
        {
            // string.Format(TotalBACnetDeviceString, 12) yields "Total BACnet Device (s) : 12".
            // The other Total... strings below have the same one-placeholder shape.
            get { return "Total BACnet Device (s) : {0}"; }
        }

        /// <summary>
        /// The total trend device string
        /// </summary>
        public static string TotalTrendDeviceString
        {
            get { return "Total Trend Device (s) : {0}"; }
        }

        /// <summary>
        /// The total BACnet object string
        /// </summary>
        public static string TotalBACnetObjectString
        {
            get { return "Total BACnet Object (s) : {0}"; }
        }

        /// <summary>
        /// The total trend object string
        /// </summary>
        public static string TotalTrendObjectString
        {
            get { return "Total Trend Object (s) : {0}"; }
        }
        /// <summary>
        /// The total sensor object string
        /// </summary>
        public static string TotalMelvobexObjectString
        {
            get { return "Total Melvobex Object (s) : {0}"; }
        }
        /// <summary>
        /// The total sensor container string
        /// </summary>
        public static string TotalMelvobexContainerString
        {
            get { return "Total Melvobex Container (s) : {0}"; }
        }
        /// <summary>
        /// The total sensor device string
        /// </summary>
        public static string TotalMelvobexDeviceString
        {
            get { return "Total Melvobex Device (s) : {0}"; }
        }
        /// <summary>
        /// The total actuator object string
        /// </summary>
        public static string TotalMivonoObjectString
        {
            get { return "Total Mivono Object (s) : {0}"; }
        }
        /// <summary>
        /// The total actuator container string
        /// </summary>
        public static string TotalMivonoContainerString
        {
            get { return "Total Mivono Container (s) : {0}"; }
        }
        /// <summary>
        /// The total actuator device string
        /// </summary>
        public static string TotalMivonoDeviceString
        {
            get { return "Total Mivono Device (s) : {0}"; }
        }
        /// <summary>
        /// The ip address
        /// </summary>
        public static string IpAddressIsString
        {
            // The trailing ": " lets the address follow directly.
            get { return "Ip Address : "; }
        }
        /// <summary>
        /// The scanning of BACnet device started
        /// </summary>
        public static string ScanningOfBacnetDeviceStartedString
        {
            get { return "Scanning of BACnet device's started."; }
        }
        /// <summary>
        /// The new mstp device received
        /// </summary>
        public static string NewMstpDeviceReceivedString
        {
            // The trailing ": " lets the device text follow directly.
            get { return "New mstp device received : "; }
        }

        /// <summary>
        /// The new ip device received
        /// </summary>
        public static string NewIpDeviceReceivedString
        {
            // The trailing ": " lets the device text follow directly.
            get { return "New ip device received : "; }
        }
        /// <summary>
        /// The you have removed BACnet device
        /// </summary>
        public static string YouHaveRemovedBACnetDevicesString
        {
            get { return "You have removed the BACnet device."; }
        }
        /// <summary>
        /// The you have stopped scanning device
        /// </summary>
        public static string YouHaveStoppedScanningDeviceString
        {
            get { return "You have stopped scanning device."; }
        }
        /// <summary>
        /// The color blue string
        /// </summary>
        public static string ColorBlueString
        {
            // This is six-digit #RRGGBB, so it is fully opaque.
            get { return "#7999c9"; }
        }
        /// <summary>
        /// The color red string
        /// </summary>
        public static string ColorRedString
        {
            // This differs from RedColorString, so changing one red leaves the other untouched.
            get { return "#ad0303"; }
        }

        /// <summary>
        /// The color transparent string
        /// </summary>
        public static string ColorTransparentString
        {
            // WPF reads eight hex digits as #AARRGGBB. The leading 00 is zero alpha, so the colour
            // is fully transparent whatever the white RGB part says.
            get { return "#00FFFFFF"; }
        }

        /// <summary>
        /// The object has not been found in BACnet device string
        /// </summary>
        public static string ObjectHasNotBeenFoundInBacnetDeviceString
        {
            get { return "Object not found in the BACnet device"; }
        }

        /// <summary>
        /// The open site string
        /// </summary>
        public static string OpenSiteString
        {
            // This is lower case like the other short action words here ("close site", "exist",
            // "logout", "close"). A case-sensitive comparison needs the same case.
            get { return "open site"; }
        }
        /// <summary>
        /// The save mapping string
        /// </summary>
        public static string SaveMappingString
        {
            get { return "Save Mapping"; }
        }
        /// <summary>
        /// The close site string
        /// </summary>
        public static string CloseSiteString
        {
            get { return "close site"; }
        }
        /// <summary>
        /// The exist string
        /// </summary>
        public static string ExistString
        {
            get { return "exist"; }
        }
        /// <summary>
        /// The logout string
        /// </summary>
        public static string LogoutString
        {
            get { return "logout"; }
        }
        /// <summary>
        /// The you have logged out from this site string
        /// </summary>
        public static string YouHaveLogoutFromThisSiteString
        {
            // The {0} sits before the final full stop, so the argument ends the sentence; an
            // argument "Site A" gives "You have logged out of this site. Site A.".
            get { return "You have logged out of this site. {0}."; }
        }
        /// <summary>
        /// The object device string
        /// </summary>
        public static string ObjectDeviceString
        {
            // SET_OBJECT_DEVICE holds the same text. The trailing colon is part of the value.
            get { return "OBJECT_DEVICE:"; }
        }
        /// <summary>
        /// The please start bac net client string
        /// </summary>
        public static string PleaseStartBACnetClientString
        {
            get { return "Please start BACnet client."; }
        }
        /// <summary>
        /// The send mapping json string
        /// </summary>
        public static string SendMappingJsonString
        {
            // This has one {0} placeholder for string.Format, placed after the colon and space.
            get { return "Send Mapping Json : {0}"; }
        }

        /// <summary>
        /// The cannot add composite container mivono
        /// </summary>
        public static string CannotAddCompositeContainerMivono
        {
            get { return "We can’t add the composite container from mivono tree to melvobex tree."; }
        }

        /// <summary>
        /// The cannot add composite container
        /// </summary>
        public static string CannotAddCompositeContainer
        {
            get { return "We can't add more than one composite container"; }
        }
        /// <summary>
        /// Gets the cannot add diffrenet object.
        /// </summary>
        /// <value>
        /// The cannot add diffrenet object.
        /// </value>
        public static string CannotAddDiffrenetObject
        {
            get { return "We can't add other type objects in the composite container"; }
        }
        /// <summary>
        /// The cannot paste meter template mivono
        /// </summary>
        public static string CannotPasteMeterTemplateMivono
        {
            get { return "We can't paste meter and template into the mivono panel."; }
        }

        //////////////////////////////////////// DataBaseConstant ////////////////////////////////////////  

        #region Database

        /// <summary>
        /// The database name
        /// </summary>
        public static readonly string DATABASE_NAME = "swarmV1.db";
        /// <summary>
        /// The scan time command
        /// </summary>
        public static readonly string SCAN_TIME_COMMAND = "Scan-Time Command :";
        /// <summary>
        /// The test find scan time inprogress
        /// </summary>
        public static readonly string TEST_FIND_SCAN_TIME_INPROGRESS = "Test & find scan time inprogress : ";
        /// <summary>
        /// The test find scan time completed
        /// </summary>
        public static readonly string TEST_FIND_SCAN_TIME_COMPLETED = "Test & find scan time progress completed : ";
        /// <summary>
        /// The no response from controller
        /// </summary>
        public static readonly string DONT_RESPONSE_FROM_CONTROLLER = "Didn't get response from the controller.";
        /// <summary>
        /// The connected to this device
        /// </summary>
        public static readonly string CONNECTED_TO_THIS_DEVICE = "Connected to this device :";
        /// <summary>
        /// The socket timeout
        /// </summary>
        public static readonly string SOCKET_TIMEOUT = "Socket timeout";
        /// <summary>
        /// The test find scan time process cancelled
        /// </summary>
        public static readonly string TEST_FIND_SCAN_TIME_PROCESS_CENCELLED = "Test & find scan time process cancelled";
        /// <summary>
        /// The scan time stop response
        /// </summary>
        public static readonly string SCAN_TIME_STOP_RESPONSE = "Scan-Time-Stop Response";
        /// <summary>
        /// The scan time stop command
        /// </summary>
        public static readonly string SCAN_TIME_STOP_COMMAND = "Scan-Time-Stop Command";
        #endregion

        //////////////////////////////////////// Treeview data ////////////////////////////////////////
        #region SetProp

        /// <summary>
        /// The PROP
        /// </summary>
        public static readonly string PROP = "PROP_";
        /// <summary>
        /// The proprietary
        /// </summary>
        public static readonly string PROPRIETARY = " - Proprietary";
        /// <summary>
        /// The remove object
        /// </summary>
        public static readonly string REMOVE_OBJECT = "OBJECT_";


        #endregion

        #region SetTreeview

        /// <summary>
        /// The blue color
        /// </summary>
        public static readonly string BLUE_COLOR = "#FF27B2E6";
        /// <summary>
        /// The grey color
        /// </summary>
        public static readonly string GREY_COLOR = "#878a91";
        /// <summary>
        /// The template symbol
        /// </summary>
        public static readonly string TEMPLATE_SYMB = " (T)";


        #endregion

        //////////////////////////////////////// Custom Exception variable ////////////////////////////////////////
        #region Containter

        /// <summary>
        /// The container failed save database
        /// </summary>
        public static readonly string CONTAINER_FAILED_SAVE_DATABASE = "Failed to save the container locally.";
        /// <summary>
        /// Devices failed save database
        /// </summary>
        public static readonly string DEVICE_FAILED_SAVE_DATABASE = "Failed to save the device locally.";
        /// <summary>
        /// Contaner template object failed save database
        /// </summary>
        public static readonly string CONTAINER_TEMPLATE_OBJECT_FAILED_SAVE_DATABASE = "Failed to save the container & template locally.";
        /// <summary>
        /// The Container mapping failed save database
        /// </summary>
        public static readonly string CONTAINER_MAPPING_FAILED_SAVE_DATABASE = "Failed to save the container mapping in locally.";
        /// <summary>
        /// Container template mapping failed save database
        /// </summary>
        public static readonly string CONTAINER_TEMPLATE_MAPPING_FAILED_SAVE_DATABASE = "Failed to save the container template mapping in locally.";
        /// <summary>
        /// Container template object mapping failed save database
        /// </summary>
        public static readonly string CONTAINER_TEMPLATE_OBJECT_MAPPING_FAILED_SAVE_DATABASE = "Failed to save the container template object mapping locally.";
        /// <summary>
        /// Container Mivono object mapping failed save database
        /// </summary>
        public static readonly string MIVONO_OBJECT_MAPPING_FAILED_SAVE_DATABASE = "Failed to save the Mivono object mapping locally.";
        /// <summary>
        /// Container Melvobex object mapping failed save database
        /// </summary>
        public static readonly string MELVOBEX_OBJECT_MAPPING_FAILED_SAVE_DATABASE = "Failed to save the Melvobex object mapping locally.";
        /// <summary>
        /// The mapping failed get database
        /// </summary>
        public static readonly string MAPPING_FAILED_GET_DATABASE = "Failed to get the mapping locally.";
        /// <summary>
        /// The melvobex mapping failed get database
        /// </summary>
        public static readonly string MELVOBEX_MAPPING_FAILED_GET_DATABASE = "Failed to get the Melvobex mapping locally.";
        /// <summary>
        /// The container mapping failed get database
        /// </summary>
        public static readonly string CONTAINER_MAPPING_FAILED_GET_DATABASE = "Failed to get the container mapping locally.";
        /// <summary>
        /// The container template mapping failed get database
        /// </summary>
        public static readonly string CONTAINER_TEMPLATE_MAPPING_FAILED_GET_DATABASE = "Failed to get the container template mapping locally.";
        /// <summary>
        /// The template object mapping failed get database
        /// </summary>
        public static readonly string TEMPLATE_OBJECT_MAPPING_FAILED_GET_DATABASE = "Failed to get the template object mapping locally.";
        /// <summary>
        /// The container object mapping failed get database
        /// </summary>
        public static readonly string CONTAINER_OBJECT_MAPPING_FAILED_GET_DATABASE = "Failed to get the container object mapping locally.";
        /// <summary>
        /// The sub container mapping failed get database
        /// </summary>
        public static readonly string SUBCONTAINER_MAPPING_FAILED_GET_DATABASE = "Failed to get the sub-container mapping locally.";
        /// <summary>
        /// The device template mapping failed get database
        /// </summary>
        public static readonly string DEVICE_TEMPLATE_MAPPING_FAILED_GET_DATABASE = "Failed to get the device template mapping locally.";
        /// <summary>
        /// The mapping saved failed
        /// </summary>
        public static readonly string MAPPING_SAVED_FAILED = "Unable to save the mapping, please try again.";
        /// <summary>
        /// The mapping Melvobex object not counted
        /// </summary>
        public static readonly string MELVOBEX_OBJECT_COUNT_FAILED = "Failed to count the Melvobex object.";
        /// <summary>
        /// The device aggregation failed to get
        /// </summary>
        public static readonly string FIND_DEVICE_AGGREGATION_FAILED = "Failed to find the device aggregation.";
        /// <summary>
        /// The aggregation failed to get
        /// </summary>
        public static readonly string FIND_AGGREGATION_FAILED = "Failed to find the aggregation.";
        /// <summary>
        /// The object aggregation failed to get
        /// </summary>
        public static readonly string FIND_OBJECT_AGGREGATION_FAILED = "Failed to find the object aggregation.";
        /// <summary>
        /// The template aggregation failed to get
        /// </summary>
        public static readonly string FIND_TEMPLATE_AGGREGATION_FAILED = "Failed to find the template aggregation.";
        /// <summary>
        /// The mapping Energy failed to get
        /// </summary>
        public static readonly string FIND_ENRGY_UNIT_RATE_FAILED = "Failed to find the Energy Unit rate conversion.";
        /// <summary>
        /// The object Unit failed to get
        /// </summary>
        public static readonly string FIND_OBJECT_UNIT_FAILED = "Failed to find the Object Unit.";
        /// <summary>
        /// The mapping failed
        /// </summary>
        public static readonly string DESIGN_MAPPING_TREE_FAILED = "Failed to design the mapping.";
        /// <summary>
        /// The Container mapping failed
        /// </summary>
        public static readonly string DESIGN_CONTAINER_MAPPING_TREE_FAILED = "Failed to render the Container mapping.";
        /// <summary>
        /// The design template container mapping failed
        /// </summary>
        public static readonly string DESIGN_TEMPLATE_CONTAINER_MAPPING_TREE_FAILED = "Failed to design template container mapping.";
        /// <summary>
        /// The design template object mapping failed
        /// </summary>
        public static readonly string DESIGN_TEMPLATE_OBJECT_MAPPING_TREE_FAILED = "Failed to design template object mapping mapping.";
        /// <summary>
        /// The Melvobex object mapping failed
        /// </summary>
        public static readonly string DESIGN_MELVOBEX_OBJECT_MAPPING_TREE_FAILED = "Failed to design the Melvobex object mapping.";
        /// <summary>
        /// The Mivono object mapping failed
        /// </summary>
        public static readonly string DESIGN_MIVONO_OBJECT_MAPPING_TREE_FAILED = "Failed to design the Mivono object mapping.";
        /// <summary>
        /// The device mapping failed
        /// </summary>
        public static readonly string DESIGN_DEVICE_MAPPING_TREE_FAILED = "Failed to design the device mapping.";
        /// <summary>
        /// The aggregation failed to bind
        /// </summary>
        public static readonly string BIND_AGGREGATION_FAILED = "Failed to bind the aggregation.";
        /// <summary>
        /// The container details failed to bind
        /// </summary>
        public static readonly string BIND_CONTAINER_DETAIL_FAILED = "Failed to bind the container details.";
        /// <summary>
        /// The object container failed to bind
        /// </summary>
        public static readonly string BIND_OBJECT_CONTAINER_FAILED = "Failed to bind the object Container details.";
        /// <summary>
        /// The sub-container details failed to bind
        /// </summary>
        public static readonly string BIND_SUBCONTAINER_DETAIL_FAILED = "Failed to bind the sub-container details.";
        /// <summary>
        /// The sub-container devices failed to bind
        /// </summary>
        public static readonly string BIND_SUBCONTAINER_DEVICE_FAILED = "Failed to bind the sub-container devices.";
        /// <summary>
        /// The parent container devices failed to bind
        /// </summary>
        public static readonly string BIND_PARENT_CONTAINER_DEVICE_FAILED = "Failed to bind the parent container devices.";
        /// <summary>
        /// The object Unit failed to set
        /// </summary>
        public static readonly string SET_OBJECT_UNIT_FAILED = "Failed to set the object unit.";
        /// <summary>
        /// The object energy type failed to set
        /// </summary>
        public static readonly string SET_OBJECT_ENRGY_TYPE_FAILED = "Failed to set the object enrgy type and conversion rate.";
        /// <summary>
        /// The password failed to save
        /// </summary>
        public static readonly string PASSWORD_FAILED = "Failed to send the Password on server.";
        /// <summary>
        /// The item aggregation query failed
        /// </summary>
        public static readonly string ITEM_AGGREGATION_QUERY_FAILED = "Item aggregation query failed.";
        /// <summary>
        /// The delete item aggregation query failed
        /// </summary>
        public static readonly string DELETE_ITEM_AGGREGATION_QUERY_FAILED = "Delete item aggregation query failed.";
        /// <summary>
        /// The template aggregation query failed
        /// </summary>
        public static readonly string TEMPLATE_AGGREGATION_QUERY_FAILED = "Template aggregation query failed.";
        /// <summary>
        /// The item aggregation failed get database
        /// </summary>
        public static readonly string ITEM_AGGREGATION_GET_FAILED = "Failed to get the item aggregation locally.";
        /// <summary>
        /// The template item aggregation failed get database
        /// </summary>
        public static readonly string TEMPLATE_ITEM_AGGREGATION_GET_FAILED = "Failed to get the template item aggregation locally.";
        /// <summary>
        /// The default template aggregation query failed
        /// </summary>
        public static readonly string DEFAULT_AGGREGATION_QUERY_FAILED = "IsDefault template aggregation query failed";
        /// <summary>
        /// The Design bulk template aggregation failed query failed
        /// </summary>
        public static readonly string BULK_AGGREGATION_QUERY_FAILED = "Design Bulk template aggregation query failed.";
        /// <summary>
        /// The Save Bulk template aggregation failed query failed
        /// </summary>
        public static readonly string SAVE_BULK_AGGREGATION_QUERY_FAILED = "Save Bulk aggregation query failed";

        /// <summary>
        /// The design bacnet device tree
        /// </summary>
        public static readonly string DESIGN_BACNET_DEVICE_TREE_FAILED = "Failed to design the Bacnet device in tree view.";
        /// <summary>
        /// The failed to design local mapping type
        /// </summary>
        public static readonly string DESIGN_LOCAL_MAPPING_TYPE_FAILED = "Failed to design the local mapping types.";
        /// <summary>
        /// The failed to design local mapping bacnet objects
        /// </summary>
        public static readonly string LOCAL_MAPPING_BACNET_OBJECT_FAILED = "Failed to design the mapping of local Bacnet objects.";
        /// <summary>
        /// The set bacnet device name
        /// </summary>
        public static readonly string BACNET_DEVICE_NAME_FAILED = "Failed to set the Bacnet device name and tooltip.";
        /// <summary>
        /// The database script
        /// </summary>
        public static readonly string DATABASE_SCRIPT_FAILED = "Failed to create the database script.";
        /// <summary>
        /// The company detail failed save database
        /// </summary>
        public static readonly string COMPANY_DETAIL_SAVE_DATABASE = "Failed to save the company detail locally.";
        /// <summary>
        /// The company detail failed delete database
        /// </summary>
        public static readonly string COMPANY_DETAIL_DELETE_DATABASE = "Failed to delete the Company detail locally.";
        /// <summary>
        /// The get company detail database
        /// </summary>
        public static readonly string GET_COMPANY_DETAIL = "Get the company detail";
        /// <summary>
        /// The database connection failed
        /// </summary>
        public static readonly string DATABASE_CONNECTION_ISSUE = "Failed to connect the database.";
        /// <summary>
        /// The configuration failed save database
        /// </summary>
        public static readonly string CONFIGURATION_SAVE_DATABASE = "Failed to save the configuration detail locally.";
        /// <summary>
        /// The configuration update failed to database
        /// </summary>
        public static readonly string CONFIGURATION_UPDATE_DATABASE = "Failed to update the configuration detail locally.";
        /// <summary>
        /// The configuration get database
        /// </summary>
        public static readonly string GET_CONFIGURATION_DETAIL = "Get the configuration detail locally.";
        /// <summary>
        /// The container save database
        /// </summary>
        public static readonly string SAVE_CONTAINER_DETAIL = "Save the container locally.";
        /// <summary>
        /// The conatiner aggregation save database
        /// </summary>
        public static readonly string SAVE_CONTAINER_AGGREGATION_DETAIL = "Save the container agggregation locally.";
        /// <summary>
        /// The container update database
        /// </summary>
        public static readonly string UPDATE_CONTAINER_DETAIL = "Update the container locally.";
        /// <summary>
        /// The container delete  database
        /// </summary>
        public static readonly string DELETE_CONTAINER_DETAIL = "Delete the container locally.";
        /// <summary>
        /// The container get database
        /// </summary>
        public static readonly string GET_CONTAINER_DATABASE = "Get the container details locally.";
        /// <summary>
        /// The container aggregation get database
        /// </summary>
        public static readonly string GET_CONTAINER_AGGREGATION_DATABASE = "Get the container aggregation details locally.";
        /// <summary>
        /// The container parse failed
        /// </summary>
        public static readonly string CONTAINER_PARSE_FAILED = "Container parse falied.";
        /// <summary>
        /// The container aggregation defult database
        /// </summary>
        public static readonly string CHECK_DEFAULT_CONTAINER_AGGREGATION_DATABASE = "Check the default container aggregation details locally.";
        /// <summary>
        /// The container server get
        /// </summary>
        public static readonly string GET_CONTAINER_SERVER = "Get the container details from the server.";
        /// <summary>
        /// The container server update
        /// </summary>
        public static readonly string UPDATE_CONTAINER_SERVER = "Update the container details from the server.";
        /// <summary>
        /// The container server save
        /// </summary>
        public static readonly string SAVE_CONTAINER_SERVER = "Save the container details to the Server.";
        /// <summary>
        /// The container server delete
        /// </summary>
        public static readonly string DELETE_CONTAINER_SERVER = "Delete the container details from the Server.";
        /// <summary>
        /// The IPTool update
        /// </summary>
        public static readonly string UPDATE_IPTOOL_DATABASE = "Update the IP Tool device details locally.";
        /// <summary>
        /// The melvobex object failed to get
        /// </summary>
        public static readonly string MELVOBEX_OBJECT_PROPERTY = "Failed to get the Melvobex object properties.";
        /// <summary>
        /// The melvobex container failed to get
        /// </summary>
        public static readonly string MELVOBEX_CONTAINER_PROPERTY = "Failed to get the Melvobex container properties.";
        /// <summary>
        /// The melvobex device failed to get
        /// </summary>
        public static readonly string MELVOBEX_DEVICE_PROPERTY = "Failed to get the Melvobex device properties.";
        /// <summary>
        /// The melvobex object aggregation failed to get
        /// </summary>
        public static readonly string MELVOBEX_OBJECT_AGGREGATOIN_PROPERTY = "Failed to get the Melvobex object aggregation properties.";
        /// <summary>
        /// The melvobex mapping save database
        /// </summary>
        public static readonly string SAVE_MELVOBEX_MAPPING = "Save the Melvobex mapping locally.";
        /// <summary>
        /// The melvobex mapping delete database
        /// </summary>
        public static readonly string DELETE_MELVOBEX_MAPPING = "Delete the Melvobex mapping locally.";
        /// <summary>
        /// The user get in server
        /// </summary>
        public static readonly string GET_USER_DETAIL_SERVER = "Get the user detail from the server.";
        /// <summary>
        /// The unit type get database
        /// </summary>
        public static readonly string GET_UNIT_TYPE_DATABASE = "Get the Unit type locally.";
        /// <summary>
        /// The site detail get database
        /// </summary>
        public static readonly string GET_SITE_DETAIL = "Get the site details locally.";
        /// <summary>
        /// The site detail save database
        /// </summary>
        public static readonly string SAVE_SITE_DETAIL_DATABASE = "Save the site details locally.";
        /// <summary>
        /// The site detail delete database
        /// </summary>
        public static readonly string DELETE_SITE_DETAIL_DATABASE = "Delete the site details locally.";
        /// <summary>
        /// The Melvobex device detail save database
        /// </summary>
        public static readonly string SAVE_MELVOBEX_DEVICE_DETAIL_DATABASE = "Save the Melvobex device details locally.";
        /// <summary>
        /// The Melvobex device detail update database
        /// </summary>
        public static readonly string UPDATE_MELVOBEX_DEVICE_DETAIL_DATABASE = "Update the Melvobex device details locally.";
        /// <summary>
        /// The Melvobex device detail get database
        /// </summary>
        public static readonly string GET_MELVOBEX_DEVICE_DETAIL_DATABASE = "Get the Melvobex device details locally.";
        /// <summary>
        /// The Mivono device detail get database
        /// </summary>
        public static readonly string GET_MIVONO_DEVICE_DETAIL_DATABASE = "Get the Mivono device details locally.";
        /// <summary>
        /// The Melvobex device detail delete database
        /// </summary>
        public static readonly string DELETE_MELVOBEX_DEVICE_DETAIL_DATABASE = "Delete the Melvobex device details locally.";
        /// <summary>
        /// The template object get database
        /// </summary>
        public static readonly string GET_TEMPLATE_OBJECT_DATABASE = "Get the template object locally.";
        /// <summary>
        /// The template object save database
        /// </summary>
        public static readonly string SAVE_TEMPLATE_OBJECT_DATABASE = "Save the template object locally.";
        /// <summary>
        /// The template object delete database
        /// </summary>
        public static readonly string DELETE_TEMPLATE_OBJECT_DATABASE = "Delete the template object locally.";
        /// <summary>
        /// The unit type save
        /// </summary>
        public static readonly string SAVE_UNIT_TYPE = "Unit type saved successfully.";
        /// <summary>
        /// The user get database
        /// </summary>
        public static readonly string GET_USER_DETAIL_DATABASE = "Get the user detail locally.";
        /// <summary>
        /// The user save database
        /// </summary>
        public static readonly string SAVE_USER_DETAIL_DATABASE = "Save the user detail locally.";
        /// <summary>
        /// The user update database
        /// </summary>
        public static readonly string UPDATE_USER_DETAIL_DATABASE = "Update the user detail locally.";
        /// <summary>
        /// The object info failed to get database
        /// </summary>
        public static readonly string OBJECT_INFO_DETAIL = "The object Info not found.";
        /// <summary>
        /// The objectmelvobex mapping failed to design
        /// </summary>
        public static readonly string MELVOBEX_MAPPING = "Failed to design the Melvobex mapping treeview.";
        /// <summary>
        /// The objectmelvobex object in container failed
        /// </summary>
        public static readonly string OBJECT_CHECK_CONTAINER = "Failed to check the object in container.";
        /// <summary>
        /// The object check failed
        /// </summary>
        public static readonly string OBJECT_CHECK = "Failed to check the object.";
        /// <summary>
        /// The objectmelvobex object copy failed
        /// </summary>
        public static readonly string OBJECT_COPY_FAILED = "Failed to copy the object in the Melvobex device from the BACnet device.";
        /// <summary>
        /// The mapping get server
        /// </summary>
        public static readonly string GET_MAPPING_SERVER = "Get the mapping from the server.";
        /// <summary>
        /// The adding object in mapping process
        /// </summary>
        public static readonly string OBJECT_ADD_IN_MAPPING = "Adding the object in mapping.";
        public static readonly string SET_GETTING_VALUE_ONEBYONE = "Getting the BACnet value individually.";
        /// <summary>
        /// This is the same text as ObjectDeviceString. The two are separate copies, so where they
        /// are meant to agree a change must go into both.
        /// </summary>
        public static readonly string SET_OBJECT_DEVICE = "OBJECT_DEVICE:";
        public static readonly string SET_SAVING_MAPPING_IN_DATABASE = "Saving the mapping locally...";
        public static readonly string SET_CLOSE = "close";
        public static readonly string SET_ARE_YOU_SURE_CLOSE_ENGINEERING_TOOL = "Do you want to close Engineering Tool?";
        public static readonly string SET_DO_YOU_WANT_SAVE_MAPPING_OR_NOT = "Do you want to save the mappinp?";
        public static readonly string SET_CHECK_INTERNET = "Internet connection is not available. Please check your network.";
        /// <summary>
        /// This is the same text as PleaseWaitString, held separately.
        /// </summary>
        public static readonly string SET_TASK_CANCELED = "Please wait...";
        public static readonly string SET_LOCAL_MAPPING_NOT_EXIST = "Local mapping does not exist for the selected site.";
        public static readonly string SET_FIND_AND_SACN_SCAN = "Please wait, closing find and scan time...";
        public static readonly string SET_SELECT_MAPPING_FROM_WHERE = "Please select the mapping type.";
        public static readonly string OBJECT_SCANNING_STOP = "Object scanning has been stopped.";
        public static readonly string CONGI_URL_MISSING = "Please update the missing configuration url.";
        /// <summary>
        /// Environment.NewLine gives the platform's line break ("\r\n" on Windows), so the question
        /// appears on its own line under the warning.
        /// </summary>
        public static readonly string TREND_DEVICE_CLEAR_TREE = "This will only clear the Trend devices. Please use Delete option in the device context menu to delete the Trend device." + Environment.NewLine + "Do you want to clear the Trend devices?";
        public static readonly string TREND_FOLDER_EMPTY_SUCCESS = "You have cleared the Trend devices.";
        public static readonly string EMPTY_TREND_FOLDER = "The Trend folder is empty.";
        public static readonly string START_TREND_CLIENT = "Please start the Trend client.";
        /// <summary>
        /// The trailing ": " lets the device text follow directly.
        /// </summary>
        public static readonly string NEW_TREND_DEVICE_FOUND = "New Trend device received: ";

        public static readonly string SELECT_ONE_OPTION_IN_SCAN = "Please select one option!";
        /// <summary>
        /// SCAN_START and SCAN_STOP are single words, while PANEL_START and PANEL_STOP carry the
        /// network names.
        /// </summary>
        public static readonly string SCAN_START = "Start";
        public static readonly string SCAN_STOP = "Stop";
        public static readonly string SCAN_STOP_MESSAGE = "You can stop the BACnet/Trend scanning service.";
        public static readonly string SCAN_START_MESSAGE = "You can start the BACnet/Trend scanning service.";
        public static readonly string PANEL_START = "Start BACnet/Trend";
        public static readonly string PANEL_STOP = "Stop BACnet/Trend";

        public static readonly string SCANNING_IAM = "Scanning of Iam BACnet device's started.";

        public static readonly string ADD_BACNET_IP_DEVICE = "Add Ip BACnet device";
        public static readonly string ADD_BACNET_MSTP_DEVICE = "Add MSTP BACnet device";
        public static readonly string ADD_TREND_IP_DEVICE = "Add Ip Trend device";
        public static readonly string ADD_TREND_MSTP_DEVICE = "Add Outstation device";
        /// <summary>
        /// This is the same text as ADD_TREND_MSTP_DEVICE, so a comparison on the shown text cannot
        /// tell which of the two was meant.
        /// </summary>
        public static readonly string ADD_TREND_DEVICE = "Add Outstation device";
        public static readonly string ADD_TREND_LAN = "Add Lan Number";
        public static readonly string DEVICE_NOT_EXIST_ON_THE_NETWORK = "Device does not exist on the network.";
        public static readonly string CHECKING_DEVICE_ON_THE_NETWORK = "Checking the device on the network.";
        public static readonly string CHECKING_LAN_ON_THE_NETWORK = "Checking lan on the network.";

        /// <summary>
        /// BV, BI, AI and AV are the BACnet object-type abbreviations for binary value, binary
        /// input, analog input and analog value. Each is paired with a plain-language group name.
        /// </summary>
        public static readonly string BV = "Switches";
        public static readonly string BI = "Digital Inputs";
        public static readonly string AI = "Sensors";
        public static readonly string AV = "Knobs";

        public static readonly string TREND_LAN_NODE = "Lan";

        /// <summary>
        /// LOG_IN_FILE is a prefix of LOG_IN_FILE_AND_WINDOW, so a StartsWith or Contains test for
        /// it also matches the longer value. Only an exact comparison tells them apart.
        /// </summary>
        public static readonly string LOG_IN_FILE = "LOGINFILE";
        public static readonly string LOG_IN_FILE_AND_WINDOW = "LOGINFILEANDWINDOW";

        public static readonly string TREND_MSTP_REFRESH = "Do you want to refresh Trend outstation devices?";
        public static readonly string TREND_OBJECT_MSTP_EMPTY = "There is no object and outstation on the device.";
        public static readonly string TREND_OBJECT_EMPTY = "There is no object in the device.";
        public static readonly string TREND_MSTP_EMPTY = "There is no outstation on the device.";

        public static readonly string SCAN_WANT_START = "You want to scan :";
        public static readonly string SCAN_WANT_STOP = "You want to stop :";

        public static readonly string REFRESH_DEVICE_CONFIRMATION = "Do you want to refresh all? It will take time to get all objects and object properties.";

        public static readonly string WANT_STARTED_SCANNING_TREND_DEVICE = "Do you want to start scanning?";
        public static readonly string WANT_STOP_SCANNING_TREND_DEVICE = "Do you want to stop scanning?";

        /// <summary>
        /// This is the same text as WANT_STARTED_SCANNING_TREND_DEVICE. Neither question names the
        /// network, so these values alone do not show which one is meant.
        /// </summary>
        public static readonly string WANT_STARTED_SCANNING_BACNET_DEVICE = "Do you want to start scanning?";
        public static readonly string WANT_STOP_SCANNING_BACNET_DEVICE = "Do you want to stop scanning?";

        public static readonly string STARTED_SCANNING_TREND_DEVICE = "You have started Trend scanning device.";
        public static readonly string STOP_SCANNING_TREND_DEVICE = "You have stopped Trend scanning device.";

        public static readonly string STARTED_SCANNING_BACNET_DEVICE = "You have started BACnet scanning device.";
        public static readonly string STOP_SCANNING_BACNET_DEVICE = "You have stopped BACnet scanning device.";

        /// <summary>
        /// The layout matches TREND_DEVICE_CLEAR_TREE, except that the second line begins with a
        /// space.
        /// </summary>
        public static readonly string BACNET_DEVICE_CLEAR_TREE = "This will only clear the BACnet devices. Please use Delete option in the device context menu to delete the BACnet device." + Environment.NewLine + " Do you want to clear the BACnet devices?";
        public static readonly string BACNET_FOLDER_EMPTY_SUCCESS = "You have cleared BACnet devices.";

        /// <summary>
        /// This is a title held as a field, unlike EngineeringToolString, which is a getter
        /// returning different text.
        /// </summary>
        public static readonly string MIVONO_ENGINEERING_TOOL = "Mivono Smart Matrix";

        public static readonly string SELECT_VCNCS_PORT = "Please start scanning.";
        /// <summary>
        /// Environment.NewLine puts the question on a separate line from the warning.
        /// </summary>
        public static readonly string VCNC_CONFIRMATION = "You have changed the connection specification. Communication will now be to different devices" + Environment.NewLine + "Do you want to continue?";
        public static readonly string VCNC_SELECT_ONE = "Please select atleast one VCNC.";
        public static readonly string DEVICE_ALREADY_EXIST = "Device is already exist in the list.";

        public static readonly string LAN_OPTION_ALREADY_EXIST = "Lan is already exist in the list.";

        public static readonly string LAN_DELETE_MESSAGE_CONFIRAMTION = "Do you want to delete this lan?";

        public static readonly string BACNET_OBJECT = "BACnet Object";
        public static readonly string TREND_OBJECT = "Trend Object";
        #endregion

        public static readonly string DEVICE_HAVE_BSMID = "The device have BSMID.";
        public static readonly string SYSTEM_USER_TYPE = "ET";
        public static readonly string DEVICE_HAVE_NOT_BSMID = "BSMID does not exist in the device.";

        //////////////////////////////////////// Tree node kinds ////////////////////////////////////////
        /// <summary>
        /// Node kinds (TreeViewData.property.type) the BACnet tree loader looks for: the BACnet
        /// folder that holds the IP controllers, an MS/TP device, a template (not searched below)
        /// and a mapped object.
        /// </summary>
        public static readonly int ipController = -1;
        public static readonly int MSTPController = 2;
        public static readonly int BacnetObjectMapModel = 7;
        public static readonly int MappedObjectModel = 9;
    }
}
