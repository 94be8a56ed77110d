/*
 * Holds the engineering tool's fixed text and small helpers: stored policy keys, validation and
 * confirmation messages, device command names, a connectivity check, SQLite updates to rows of
 * tbl_ipToolDevice, and binders that turn a tree node into property models. The message classes
 * hold no state, and DynamicMessage methods place caller values into sentences, usually inside
 * parentheses. Each IpDeviceLayer method builds one UPDATE statement keyed by macAddress and
 * quotes its text values through EscapeSqlText. It runs the statement through
 * DataLayer.SQLiteboolCallQuary and, if an exception is thrown, logs twice and returns 0. The
 * object, container and device binders read a TreeViewData node, attach its aggregations through
 * GetMelvobexAggregationProperties when they build a model, and return null whenever something
 * inside them throws.
 */
using System;
using System.Collections.Generic;
using engineeringTool.Models;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// this class contains the string should not be changed since
    /// these are used to store the data in database columns.
    /// </summary>
    public static class PolicyString
    {
        /// <summary>
        /// Each getter returns the same literal on every call. Rows written earlier hold the old
        /// text, so renaming a value here makes those rows stop matching it.
        /// </summary>
        public static string EngineeringToolViewString { get { return "ENGINEERING_TOOL_VIEW"; } }
        public static string EngineeringToolConfigString { get { return "ENGINEERING_TOOL_CONFIG"; } }
    }

    /// <summary>
    /// this class contains the message strings used in validations
    /// </summary>
    public static class ValidationMessage
    {
        //Container
        public static string MelvobexServerUrlSpaceValidation { get { return "Please remove the spaces from Melvobex server url."; } }
        /// <summary>
        /// Every validation message in this class is a getter that returns a literal. None of them
        /// holds state, takes input, or checks anything itself.
        /// </summary>
        public static string ContainerNameValidation { get { return "Please add the container name."; } }
        public static string ContainerTypeValidation { get { return "Please select one!"; } }
        public static string ContainerModifyValidation { get { return "Modify name is required."; } }
        /// <summary>
        /// This text is meant for the case where the new name equals the current name. The
        /// comparison itself is not made here.
        /// </summary>
        public static string ModifiedContainerNameValidation { get { return "Modify name and current name should not be the same."; } }

        public static string EnergyTypeValdation { get { return "Please select the energy type."; } }
        public static string AddEnergyRateValdation { get { return "Please add the conversion rate of energy type."; } }
        public static string NumberAndDecimalValueValidation { get { return "Only numbers and decimal values are allowed."; } }
        public static string ValueShouldBeGreaterThanOValidation { get { return "Value must be greater than 0."; } }
        public static string OnlyTwoDecimalPointsAllowedValidation { get { return "Only 2 decimal points are accepted."; } }
        /// <summary>
        /// The text names 9999999999 as the upper bound. That limit exists only in the message, and
        /// nothing in this class enforces it.
        /// </summary>
        public static string ValueOfShouldBeGreaterThen999Validation { get { return "Value must not exceed 9999999999."; } }

        public static string SelectCategoryTypeValidation { get { return "Please select the category type."; } }
        public static string SelectUnitValidation { get { return "Please select the unit."; } }

        public static string EnterLoginUrlValidation { get { return "Please enter the login url."; } }
        public static string EnterValidLoginUrlValidation { get { return "Please add a valid login url."; } }
        public static string EnterDataUrlValidation { get { return "Please enter the data url."; } }
        public static string EnterValidDataUrlValidation { get { return "Please add a valid data url."; } }

        public static string EnterNewPasswordValidation { get { return "Please add the new password."; } }
        public static string EnterConfirmPasswordValidation { get { return "Please add the confirm password."; } }
        public static string EnterConfirmAndNewPasswordSameValidation { get { return "New password and confirm password should be same."; } }
        /// <summary>
        /// Environment.NewLine splits this message onto two lines. The break is the platform's
        /// newline, which is "\r\n" on Windows.
        /// </summary>
        public static string PasswordMustContainValidation { get { return "Password must be at least 8 characters long, and contain " + Environment.NewLine + "1 uppercase, 1 lowercase and 1 numeric."; } }
        public static string PasswordDeviceMustContainValidation { get { return "Password must be at least 8 characters long, @NEWLINE and contain 1 uppercase, 1 lowercase @NEWLINE and 1 numeric."; } }
        public static string MelvobexServerUrlValidation { get { return "Please add the server url."; } }
        public static string MelvobexServerUrlValidValidation { get { return "Please add a valid Melvobex server url."; } }
        public static string EnterAddTemplateNameValidation { get { return "Please add the template name."; } }

        public static string EnterDeviceNameValidation { get { return "Please add the device name."; } }
        public static string EnterUserIdValidation { get { return "Please enter the userId."; } }
        public static string UserIdEmptyValidation { get { return "User id is empty."; } }

        public static string EnterUserPasswordValidation { get { return "Please enter the password."; } }
        public static string AddConfirmPasswordValidation { get { return "Please enter the confirm password."; } }

        public static string EnterMasterPasswordValidation { get { return "Please enter the master password."; } }
        public static string EnterMelvobexDeviceValidation { get { return "Please enter the Melvobex device."; } }
        public static string EnterBacnetDeviceIdValidation { get { return "Please enter the BACnet device id."; } }

        //common
        public static string EnterPositiveNumberValidation { get { return "Please input only positive numbers."; } }
        /// <summary>
        /// The stated range is 10 to 999999. As with the other messages, the range is only text
        /// here.
        /// </summary>
        public static string EnterNumberBetween10To999999Validation { get { return "Please input the value between 10 to 999999 number only!"; } }
        public static string EnterIntegerNumberValidation { get { return "Please input integer number only."; } }
        public static string EnterIntegerFloatNumberValidation { get { return "Please input integer or float values \u200B\u200Bonly."; } }
        public static string EmptyMelvobexDeviceValidation { get { return "Melvobex device id must not be empty."; } }
        public static string EnterEmailValidation { get { return "Please enter the email."; } }
        public static string EnterValidEmailValidation { get { return "Please enter a valid email."; } }

        //mapping
        public static string EnterMelvobexObjectNameValidation { get { return "Please add the Melvobex object name."; } }
        public static string EnterMappingTitleValidation { get { return "Please add the title."; } }
        public static string EnterMappingDescriptionValidation { get { return "Please add the description."; } }
        public static string SelectSiteValidation { get { return "Please select the site."; } }
        public static string SelectSiteCheckValidation { get { return "Please select at least one option."; } }

        public static string EnterMinValueValidation { get { return "Please enter the min value."; } }
        public static string EnterMaxValueValidation { get { return "Please enter the max value."; } }
        public static string EnterDecimalPlaceValue { get { return "Please enter the decimal place value."; } }
        public static string EnterIncrementValue { get { return "Please enter the increment value."; } }
        public static string EnterIsReadOnly { get { return "Please select is read only."; } }
        public static string SelectObjectIcon { get { return "Please select the object icon."; } }
        public static string MinMaxSameValueValidation { get { return "Min and max value can not be same."; } }
        public static string MaxValueValidation { get { return "Max value can not be same or less than min value."; } }
        /// <summary>
        /// This is the message for the number of decimal places, which the text limits to 0 through
        /// 5.
        /// </summary>
        public static string NumberOfDecimalPointsValidationMsg { get { return "Please input the value between 0 to 5 number only!"; } }

        // IP Tool
        public static readonly string VAILD_IP_ADDRESS = "Please input a vaild IP address.";
        /// <summary>
        /// The IP Tool messages are static readonly fields, not getters. They are assigned once
        /// when the type initialises, and callers read them the same way as the properties above.
        /// </summary>
        public static readonly string VAILD_IP_PORT = "Please input a vaild IP port.";
        /// <summary>
        /// 0-65535 is the full range of a 16-bit TCP or UDP port number.
        /// </summary>
        public static readonly string VAILD_IP_PORT_RANGE = "The port range should be between 0-65535.";
        public static readonly string VAILD_DEVICE_ID = "Please input the device id.";
        public static readonly string VAILD_OUTSTATION_NO = "Please input a vaild outstation no.";
        /// <summary>
        /// This text is meant for a port range where the To Port is below the From Port.
        /// </summary>
        public static readonly string VAILD_FROM_AND_TO_PORT_RANGE = "To Port should not be less than From Port.";
        /// <summary>
        /// The listed outstation numbers are 1, 4-9, 11-119 and 125. The gaps between these ranges
        /// exist only in this text.
        /// </summary>
        public static readonly string VAILD_OUTSTATION_NUMBER = "The vaild outstation number is 1, 4-9, 11-119, 125.";
        /// <summary>
        /// The LAN number range stated here is 1 to 126.
        /// </summary>
        public static readonly string VAILD_LAN_OUTSTATION_NUMBER = "The lan number should be between 1-126.";
        public static readonly string VAILD_LAN_OUTSTATION_NO = "Please input the vaild LAN number.";
    }

    /// <summary>
    /// this class contains dynamic message printed after performing certain actions
    /// </summary>
    public static class DynamicMessage
    {
        //Container
        public static string ContainerDeleteMessageSuccessString(string value) { return "This (" + value.ToString() + ") container has been deleted successfully."; }
        /// <summary>
        /// The Container methods call value.ToString(). On a string that returns the same string,
        /// but it throws NullReferenceException when value is null. Example:
        /// ContainerDeleteMessageFailedString("Floor1") returns "This (Floor1) container has not
        /// been deleted successfully."
        /// </summary>
        public static string ContainerDeleteMessageFailedString(string value) { return "This (" + value.ToString() + ") container has not been deleted successfully."; }
        public static string ContainerDeleteMessageParentCheckString(string value) { return "This (" + value.ToString() + ") container is a parent container, you need to delete the child container first."; }
        public static string ContainerCheckInMappingString(string value) { return "This (" + value.ToString() + ") container is using in the mapping."; }
        /// <summary>
        /// This one is phrased as a question, so it suits a yes/no prompt rather than a status
        /// message.
        /// </summary>
        public static string ContainerDeleteConfirmationString(string value) { return "Do you want to delete (" + value.ToString() + ") container?"; }

        /// <summary>
        /// Unlike the methods above, this one concatenates value directly. A null value therefore
        /// becomes an empty name, giving "This () container ...", instead of throwing.
        /// </summary>
        public static string ContainerAlreadyExistDoYouWantContinue(string value) { return "This (" + value + ") container name has already exist, do you want to continue?"; }

        /// <summary>
        /// This two-argument overload names both containers. For value "A" and valueSelectedName
        /// "B", the message says A cannot be assigned because B is used in another device.
        /// </summary>
        public static string ContainerCanNotAssignContainerAlreadyUsed(string value, string valueSelectedName) { return "Sorry! you can not assign (" + value + ") container because (" + valueSelectedName + ") container has already being used in another device."; }
        /// <summary>
        /// The one-argument overload repeats the same value in all three places in the sentence.
        /// </summary>
        public static string ContainerCanNotAssignContainerAlreadyUsed(string value) { return "Sorry! you can not assign (" + value + ") container because (" + value + ") container have contain meter and (" + value + ") has already being used in another device."; }

        /// <summary>
        /// This overload takes no value and returns the same constant sentence on every call.
        /// </summary>
        public static string ObjectsAlreadyExistTargetContainer() { return "Object(s) already exist(s)."; }
        /// <summary>
        /// Given value "Zone2", the text names (Zone2) as the target container and ends with a
        /// proceed question.
        /// </summary>
        public static string ObjectsAlreadyExistTargetContainerFirstDeSelect(string value) { return "Object(s) already exist(s) in target container (" + value + "), First de-select all existing object(s) or the system will auto skip all existing one(s). Do you want to proceed?"; }
        public static string SelectedObjectsAlreadyExistInTargetContainer(string value) { return "Selected object(s) is already exist in the target container (" + value + ")."; }
        public static string DoYouWantToSaveTheChangesToNot(string value) { return "Do you want to save the changes to (" + value + ") or not?"; }

        //Hide Show Folders
        public static string LogoutSite(string value) { return value + " has logout."; }
        /// <summary>
        /// The result starts and ends with a space so it can sit between other text. For example,
        /// "Pump" + ContainerExistIn("Plant") gives "Pump exists in (Plant) container ".
        /// </summary>
        public static string ContainerExistIn(string value) { return " exists in (" + value + ") container "; }

        // left tree copy and drop folders sub-functions
        public static string YouHaveSelectedSite(string value) { return "You have selected " + value + " site"; }
        /// <summary>
        /// The two ScanningObject overloads produce different kinds of text. With one argument,
        /// "Valve" gives "Scanning Valve object's".
        /// </summary>
        public static string ScanningObject(string value) { return "Scanning " + value + " object's"; }
        /// <summary>
        /// With two arguments, ("Valve", "Zone1") gives the drop confirmation "Would you like to
        /// drop Valve into Zone1?".
        /// </summary>
        public static string ScanningObject(string value1, string value2) { return "Would you like to drop " + value1 + " into " + value2 + "?"; }
        /// <summary>
        /// This message carries the target container's name in parentheses.
        /// </summary>
        public static string ObjectIsAlreadyExistInContainer(string value) { return "Sorry, The object is already exists in container (" + value + ")."; }

        // device not send 
        public static string TemplateContainerShouldBeFreeze(string value) { return "Template container (" + value + ") should be freeze."; }

        // Device inProgress
        public static string AreYouSureYouWantToDeviceIsInInprogress(string title, int deviceInProgressMode) { return "Are you sure, you want to " + title + " because (" + deviceInProgressMode.ToString() + ") device is in inprogress."; }
    }

    /// <summary>
    /// this class contains command strings used in command line interface
    /// </summary>
    public static class PhysicalDeviceCommand
    {
        /// <summary>
        /// These are the hyphenated command names for the device command line. Most are getters,
        /// while SCAN_TIME_STATUS and STOP_SCAN_TIME are readonly fields. Callers read both kinds
        /// the same way.
        /// </summary>
        public static string CommandSetUrls { get { return "set-urls"; } }
        public static string CommandReset { get { return "reset-device"; } }
        public static string CommandChangePassword { get { return "change-password"; } }
        public static string CommandDelayTime { get { return "set-delay-time"; } }
        public static string CommandServiceStart { get { return "service-start"; } }
        public static string CommandServiceStop { get { return "service-stop"; } }
        /// <summary>
        /// Like every command here, this token is a fixed lowercase string.
        /// </summary>
        public static string CommandGetInformation { get { return "get-information"; } }
        public static string CommandAuthLogin { get { return "auth-login"; } }
        public static string CommandMasterLogin { get { return "master-login"; } }
        public static string CommandSetCredentials { get { return "set-credentials"; } }
        /// <summary>
        /// This and the next command are declared as fields rather than properties, unlike the
        /// commands above.
        /// </summary>
        public static readonly string SCAN_TIME_STATUS = "scan-time-status";
        public static readonly string STOP_SCAN_TIME = "stop-scan-time";
    }

    /// <summary>
    /// this class contains connection checking method
    /// </summary>
    public static class InternetAvailability
    {
        /// <summary>
        /// This is a P/Invoke into the Windows Internet API. The runtime resolves the library on
        /// the first call, not when the class loads, which is why a missing library surfaces inside
        /// IsInternetAvailable as DllNotFoundException. The bool return is marshalled from the
        /// native 4-byte BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int description, int reservedValue);

        /// <summary>
        /// method is used to check internet connection
        /// </summary>
        /// <returns>return true if connection avaialbe else false</returns>
        public static bool IsInternetAvailable()
        {
            // The catch below handles only DllNotFoundException. Any other failure of the native
            // call, such as a missing entry point, propagates to the caller.
            int description;
            // The reserved argument must be 0. The connection flags written to description are not
            // used; only the boolean result is returned. Where wininet.dll is missing (Mono), .NET's
            // own network-availability test answers.
            try { return InternetGetConnectedState(out description, 0); }
            catch (DllNotFoundException) { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable(); }
        }
    }

    /// <summary>
    /// this class gives methods to edit ip tool device details
    /// </summary>
    public static class IpDeviceLayer
    {
        /// <summary>
        /// method is used to update the username and password to device in local database
        /// </summary>
        /// <param name="macAddress">Device mac address</param>
        /// <param name="userName">username to send</param>
        /// <param name="password">password to send</param>
        /// <param name="hasVerified">has username and password verified or not</param>
        /// <param name="userId">user Id who's using the software</param>
        /// <param name="dataTimeMiliSecond">Current date and time in milisecond</param>
        /// <returns>if success return positive number else zero</returns>
        public static int UpdateUsernameAndPassword(string macAddress, string userName, string password, int hasVerified, string userId, string dataTimeMiliSecond)
        {
            // The result starts at 0. If building or running the query throws, the method returns
            // 0 without rethrowing.
            int isSuccess = 0;
            try
            {
                // Text values are passed through EscapeSqlText, so a userName of a'b is written as
                // userName='a''b'. A null text value concatenates as nothing and stores ''.
                // hasVerified is written as digits. dataTimeMiliSecond is inserted without quotes,
                // so it must be numeric text such as 123456 for the statement to parse.
                string query = "UPDATE tbl_ipToolDevice SET userName='" + EscapeSqlText(userName) + "', password='" + EscapeSqlText(password) + "' ,"
                    + "hasVerified=" + hasVerified.ToString() + ",updatedDatetime=" + dataTimeMiliSecond + ",updatedBy" +
                    "='" + EscapeSqlText(userId) + "' WHERE macAddress='" + EscapeSqlText(macAddress) + "'";
                // Whatever SQLiteboolCallQuary returns becomes the method's result unchanged.
                isSuccess = DataLayer.SQLiteboolCallQuary(query);
            }
            catch (Exception ex)
            {
                // A failure produces two log entries. First, a fixed UPDATE_IPTOOL_DATABASE
                // message goes through WriteLinePrintLog with the flag passed as the enum name
                // "YES". Then the exception text goes through WriteLine.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_IPTOOL_DATABASE, Models.PrintLogs.YES.ToString());

                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            // Callers tell success from failure only by this number. Exceptions never reach them.
            return isSuccess;
        }

        /// <summary>
        /// method is used to update the password to device in local database
        /// </summary>
        /// <param name="macAddress">Device mac address</param>
        /// <param name="password">password to send</param>
        /// <param name="hasVerified">has username and password verified or not</param>
        /// <param name="userId">user Id who's using the software</param>
        /// <param name="dataTimeMiliSecond">Current date and time in milisecond</param>
        /// <returns>if success return positive number else zero</returns>
        public static int UpdatePassword(string macAddress, string password, int hasVerified, string userId, string dataTimeMiliSecond)
        {
            // As in UpdateUsernameAndPassword, the result stays 0 if anything throws.
            int isSuccess = 0;
            try
            {
                // This statement leaves the userName column untouched. It changes only password,
                // hasVerified and the two audit columns of the row whose macAddress matches
                // exactly.
                string query = "UPDATE tbl_ipToolDevice SET "
                    + " password='" + EscapeSqlText(password) + "' ,"
                    + "hasVerified=" + hasVerified.ToString() + ","
                    + "updatedDatetime=" + dataTimeMiliSecond + ","
                    + "updatedBy='" + EscapeSqlText(userId) + "' "
                    + "WHERE macAddress='" + EscapeSqlText(macAddress) + "'";
                // The statement's outcome is returned as-is.
                isSuccess = DataLayer.SQLiteboolCallQuary(query);
            }
            catch (Exception ex)
            {
                // On failure this logs the same two entries as the other update methods.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_IPTOOL_DATABASE, Models.PrintLogs.YES.ToString());

                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return isSuccess;
        }

        /// <summary>
        /// method is used to update the urls to device in local database
        /// </summary>
        /// <param name="macAddress">Device mac address</param>
        /// <param name="baseUrlForLogin">login url to device</param>
        /// <param name="baseUrlForEdge">edge url to device</param>
        /// <param name="isBaseUrl">has url sent or not</param>
        /// <param name="userId">user Id who's using the software</param>
        /// <param name="dataTimeMiliSecond">Current date and time in milisecond</param>
        /// <returns>if success return positive number else zero</returns>
        public static int UpdateUrls(string macAddress, string baseUrlForLogin, string baseUrlForEdge, int isBaseUrl, string userId, string dataTimeMiliSecond)
        {
            // The result stays 0 when building or running the query fails.
            int isSuccess = 0;
            try
            {
                // Both URLs are quoted and escaped, while isBaseUrl is written as an unquoted
                // integer flag. The row is identified only by macAddress, compared as exact text.
                string query = "UPDATE tbl_ipToolDevice SET "
                    + "baseUrlForLogin='" + EscapeSqlText(baseUrlForLogin) + "', "
                    + "baseUrlForEdge='" + EscapeSqlText(baseUrlForEdge) + "' ,"
                    + "isBaseUrl=" + isBaseUrl.ToString() + ","
                    + "updatedDatetime=" + dataTimeMiliSecond + ","
                    + "updatedBy='" + EscapeSqlText(userId) + "' "
                    + "WHERE macAddress='" + EscapeSqlText(macAddress) + "'";
                // The database call's return value is passed straight back to the caller.
                isSuccess = DataLayer.SQLiteboolCallQuary(query);
            }
            catch (Exception ex)
            {
                // This uses the shared UPDATE_IPTOOL_DATABASE message, so the log does not show
                // which update failed except through the method name.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_IPTOOL_DATABASE, Models.PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return isSuccess;
        }

        /// <summary>
        /// method is used to reset mapping data, inactive time and service to device in local database
        /// </summary>
        /// <param name="macAddress">Device mac address</param>
        /// <param name="userId">user Id who's using the software</param>
        /// <param name="dataTimeMiliSecond">Current date and time in milisecond</param>
        /// <returns>if success return positive number else zero</returns>
        public static int ResetIpDevice(string macAddress, string userId, string dataTimeMiliSecond)
        {
            // A failed reset returns 0 and leaves nothing else to signal the failure.
            int isSuccess = 0;
            try
            {
                // One statement blanks every stored setting and its flag: configurations, mapping
                // data, inactive time, delay time, both URLs, credentials and service. Text
                // columns become '' and flags become 0, so the row looks as if nothing had been
                // sent. The row itself stays, and only the audit columns get new values. The extra
                // spaces inside the literal are ignored by SQL.
                string query = "UPDATE tbl_ipToolDevice SET "
                     + "configurations='', "
                     + "isConfigurations=0,     "
                    + "mappingData='', "
                    + "isMappingData=0,      "
                    + "inactiveTime='', "
                    + "isInactiveTime=0,    "
                    + "delayTime='', "
                    + "isDelayTime=0,   "
                    + "baseUrlForLogin='', "
                    + "baseUrlForEdge='' ,"
                    + "isBaseUrl=0,      "
                     + "userName='', "
                     + "password='' ,"
                    + "hasVerified=0,  "
                    + "service='',"
                    + "isService=0,    "
                    + "updatedDatetime=" + dataTimeMiliSecond + ","
                    + "updatedBy='" + EscapeSqlText(userId) + "' "
                    + "WHERE macAddress='" + EscapeSqlText(macAddress) + "'";
                // The whole reset runs as a single UPDATE, so a partly applied reset cannot come
                // from separate statements here.
                isSuccess = DataLayer.SQLiteboolCallQuary(query);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed exactly as in the other update methods.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_IPTOOL_DATABASE, Models.PrintLogs.YES.ToString());

                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return isSuccess;
        }

        /// <summary>
        /// method is used to update mapping data, service and urls to device in local database
        /// </summary>
        /// <param name="macAddress">Device mac address</param>
        /// <param name="mappingData">Device mapping data</param>
        /// <param name="isMappingData">has mapping data sent or not</param>
        /// <param name="service">Device service</param>
        /// <param name="isService">has service sent or not</param>
        /// <param name="baseUrlForLogin">Device login url</param>
        /// <param name="baseUrlForEdge">Device edge url</param>
        /// <param name="isBaseUrl">has base url data sent or not</param>
        /// <param name="userId">user Id who's using the software</param>
        /// <param name="dataTimeMiliSecond">Current date and time in milisecond</param>
        /// <returns>if success return positive number else zero</returns>
        public static int UpdateIpDeviceDetails(string macAddress, string mappingData, int isMappingData, int service, int isService, string baseUrlForLogin, string baseUrlForEdge, int isBaseUrl, string userId, string dataTimeMiliSecond)
        {
            // The result stays 0 on any exception.
            int isSuccess = 0;
            try
            {
                // service arrives as an int and is written unquoted. ResetIpDevice, by contrast,
                // stores '' in the same column. mappingData and both URLs go through
                // EscapeSqlText, while the three flags are written as plain integers.
                string query = "UPDATE tbl_ipToolDevice SET     "
                    + "mappingData='" + EscapeSqlText(mappingData) + "'"
                                               + "   ,  isMappingData= " + isMappingData.ToString() + "   ,  "
                                               + "service =" + service.ToString() + " ,  "
                                               + "isService =" + isService.ToString() + " ,   "
                                               + "baseUrlForLogin='" + EscapeSqlText(baseUrlForLogin) + "', "
                                               + "baseUrlForEdge='" + EscapeSqlText(baseUrlForEdge) + "' ,"
                                               + "isBaseUrl=" + isBaseUrl.ToString() + "  ,"
                                               + "updatedDatetime=" + dataTimeMiliSecond + ","
                    + "updatedBy='" + EscapeSqlText(userId) + "' "
                    + "WHERE macAddress='" + EscapeSqlText(macAddress) + "'";
                // Mapping data, service and URLs are written together in one statement for the
                // matching macAddress.
                isSuccess = DataLayer.SQLiteboolCallQuary(query);
            }
            catch (Exception ex)
            {
                // Logging here matches the sibling methods, and the exception is not rethrown.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.UPDATE_IPTOOL_DATABASE, Models.PrintLogs.YES.ToString());

                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            return isSuccess;
        }

        /// <summary>
        /// method is used to escape a text value placed inside single quotes of a query
        /// </summary>
        /// <param name="value">text value</param>
        /// <returns>escaped text, or the value itself when null</returns>
        private static string EscapeSqlText(string value)
        {
            // Doubling each single quote is how a quote is written inside a quoted SQL literal, so
            // it's becomes it''s. No other character is changed. A null value is returned as null,
            // and the surrounding concatenation then writes nothing between the quotes.
            return value == null ? value : value.Replace("'", "''");
        }
    }

    /// <summary>
    /// this class gives method bind melvobex properties
    /// </summary>
    public static class MelvobexItemPropertiesBinder
    {
        /// <summary>
        /// method is used to get Melvobex Object Properties
        /// </summary>
        /// <param name="tv">parent tree view</param>
        /// <param name="login">logged in user details</param>
        /// <returns>instance to MelvobexObjectProperties</returns>
        public static Models.MelvobexObjectProperties GetMelvobexObjectProperties(Entities.TreeViewData tv, Entities.UserLoginDetail login)
        {
            Entities.MelvobexDeviceMappingLayer siteDetailOp = new Entities.MelvobexDeviceMappingLayer();
            // The model is created before the type check, but it is returned only for Value or
            // Switch nodes.
            Models.MelvobexObjectProperties melvobexObjectProperties = new Models.MelvobexObjectProperties();
            try
            {
                // Only Value and Switch node types produce a model. Any other type reaches the
                // return null below. A null tv, tv.property or tv.objectProperty throws, which is
                // caught, logged, and also yields null.
                if (tv.property.type == (int)Models.ObjectType.Value || tv.property.type == (int)Models.ObjectType.Switch)
                {
                    // The BACnet and Trend branches differ only in the controller type passed and
                    // the label they set. Both copy the looked-up deviceId into bacnetDeviceId.
                    // For any other controller type, these two fields keep their defaults while
                    // the rest of the model is still filled.
                    if (tv.objectProperty.objectControllerType == (int)Models.ObjectControllerType.BACNET)
                    {
                        Entities.BacnetObjectInfo bacnetObjectInfo = Utilities.GetObjectInfoFromObjectId(tv.id, (int)Models.ObjectControllerType.BACNET);
                        melvobexObjectProperties.objectControllerType = "BACnet Object";
                        melvobexObjectProperties.bacnetDeviceId = bacnetObjectInfo.deviceId;
                    }
                    else if (tv.objectProperty.objectControllerType == (int)Models.ObjectControllerType.TREND)
                    {
                        Entities.BacnetObjectInfo trendObjectInfo = Utilities.GetObjectInfoFromObjectId(tv.id, (int)Models.ObjectControllerType.TREND);
                        melvobexObjectProperties.objectControllerType = "Trend Object";
                        melvobexObjectProperties.bacnetDeviceId = trendObjectInfo.deviceId;
                    }

                    // The remaining fields are copied directly from objectProperty. The display
                    // name comes from modifiedOName.
                    melvobexObjectProperties.instanceId = tv.objectProperty.objectId;
                    melvobexObjectProperties.objectName = tv.objectProperty.modifiedOName;
                    melvobexObjectProperties.objectType = tv.objectProperty.type;
                    melvobexObjectProperties.objectPresent = tv.objectProperty.value;
                    melvobexObjectProperties.objectMaxValue = tv.objectProperty.max;
                    melvobexObjectProperties.objectMinValue = tv.objectProperty.min;
                    // When the node has no unit, an empty id is passed to the lookup, and the
                    // lookup decides what that yields.
                    melvobexObjectProperties.unitType = Utilities.GetUnitNameByUnitId(login, (tv.objectUnit != null ? tv.objectUnit.unitId.ToString() : string.Empty));
                    melvobexObjectProperties.energyType = (tv.energyUnitRateConversion != null ? tv.energyUnitRateConversion.energyType.ToString() : string.Empty);
                    // The "00.00" format pads to at least two integer digits and rounds to two
                    // decimals, using the current culture's separator. For example, 5.5 gives
                    // "05.50" and 123.456 gives "123.46". Without a conversion the value is "".
                    melvobexObjectProperties.conversionRate = (tv.energyUnitRateConversion != null ? tv.energyUnitRateConversion.conversionValue.ToString("00.00") : "");
                    // May be null; see GetMelvobexAggregationProperties.
                    melvobexObjectProperties.melvobexItemsAggregationProperties = MelvobexItemPropertiesBinder.GetMelvobexAggregationProperties(tv);
                    return melvobexObjectProperties;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Any exception while binding is logged and turned into null, so callers cannot
                // tell a failure from an unsupported node type.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.MELVOBEX_OBJECT_PROPERTY, Models.PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// method is used to get Melvobex Aggregation Properties
        /// </summary>
        /// <param name="tv">parent tree view</param>
        /// <returns>instance to ExpandableObservableCollection of MelvobexItemsAggregationProperties</returns>
        public static Models.ExpandableObservableCollection<Models.MelvobexItemsAggregationProperties> GetMelvobexAggregationProperties(Entities.TreeViewData tv)
        {
            // A new collection is built on each call and nothing is cached.
            Models.ExpandableObservableCollection<Models.MelvobexItemsAggregationProperties> collectionAggregationProperties = new Models.ExpandableObservableCollection<Models.MelvobexItemsAggregationProperties>();
            try
            {
                // A null aggregation list returns null. An empty list returns an empty collection,
                // because the loop runs zero times.
                if (tv.aggregations != null)
                {
                    // Entries keep the order of tv.aggregations. sequenceNumber is copied as text
                    // and is not used for sorting.
                    foreach (Entities.Aggregations aggregation in tv.aggregations)
                    {
                        // Each recognised type fills only its own fields. The other fields of the
                        // new item keep their default values.
                        if (aggregation.aggregationType == (int)Models.ObjectAggregation.Value)
                        {
                            // The Value type carries the value to match and the comparison
                            // operator, each converted to text.
                            collectionAggregationProperties.Add(new Models.MelvobexItemsAggregationProperties()
                            {
                                aggregationType = Models.ObjectAggregation.Value.ToString(),
                                matchValueWith = aggregation.matchValueWith.ToString(),
                                aggregationOperator = aggregation.aggregationOperator.ToString(),
                                sequenceNumber = aggregation.sequenceNumber.ToString()
                            });
                        }
                        else if (aggregation.aggregationType == (int)Models.ObjectAggregation.Percentage)
                        {
                            // The Percentage type carries the plus and minus percentages as text.
                            collectionAggregationProperties.Add(new Models.MelvobexItemsAggregationProperties()
                            {
                                aggregationType = Models.ObjectAggregation.Percentage.ToString(),
                                plusPercentage = aggregation.plusPercentage.ToString(),
                                minusPercentage = aggregation.minusPercentage.ToString(),
                                sequenceNumber = aggregation.sequenceNumber.ToString()
                            });
                        }
                        else if (aggregation.aggregationType == (int)Models.ObjectAggregation.DelayTime)
                        {
                            // The DelayTime type carries only the delay and the sequence number.
                            collectionAggregationProperties.Add(new Models.MelvobexItemsAggregationProperties()
                            {
                                aggregationType = Models.ObjectAggregation.DelayTime.ToString(),
                                delayTime = aggregation.delayTime.ToString(),
                                sequenceNumber = aggregation.sequenceNumber.ToString()
                            });
                        }
                        else if (aggregation.aggregationType == (int)Models.ObjectAggregation.BinaryChangeValue)
                        {
                            // The BinaryChangeValue type has no settings beyond its type and
                            // sequence number.
                            collectionAggregationProperties.Add(new Models.MelvobexItemsAggregationProperties()
                            {
                                aggregationType = Models.ObjectAggregation.BinaryChangeValue.ToString(),
                                sequenceNumber = aggregation.sequenceNumber.ToString()
                            });
                        }
                        else if (aggregation.aggregationType == (int)Models.ObjectAggregation.AnalogChangeValue)
                        {
                            // AnalogChangeValue reads matchValueWith, the same source field the
                            // Value type uses, and stores it in analogChangeValue.
                            collectionAggregationProperties.Add(new Models.MelvobexItemsAggregationProperties()
                            {
                                aggregationType = Models.ObjectAggregation.AnalogChangeValue.ToString(),
                                analogChangeValue = aggregation.matchValueWith.ToString(),
                                sequenceNumber = aggregation.sequenceNumber.ToString()
                            });
                        }
                        else
                        {
                            // One unrecognised aggregation type discards the whole result,
                            // including entries already added. A list holding a Value entry
                            // followed by an unknown type therefore returns null.
                            return null;
                        }
                    }
                    return collectionAggregationProperties;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Exceptions, such as a null tv, end in null after logging.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.MELVOBEX_OBJECT_AGGREGATOIN_PROPERTY, Models.PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// method is used to get Melvobex Container Properties
        /// </summary>
        /// <param name="tv">parent tree view</param>
        /// <param name="login">logged in user details</param>
        /// <returns>instance to MelvobexContainerProperties</returns>
        public static Models.MelvobexContainerProperties GetMelvobexContainerProperties(Entities.TreeViewData tv, Entities.UserLoginDetail login, int DeviceMelvobexPanelView)
        {
            // The model is returned only if every step below succeeds.
            Models.MelvobexContainerProperties melvobexContainerProperties = new Models.MelvobexContainerProperties();
            try
            {
                List<Entities.TreeViewData> containerList = new List<Entities.TreeViewData>();
                List<Entities.TreeViewData> objectList = new List<Entities.TreeViewData>();
                // The two helpers receive the child nodes, a fresh list, and the panel view mode.
                // The counts below are the sizes of the lists they return.
                containerList = Utilities.GetContainerFromParentTree(tv.childNodes, containerList, DeviceMelvobexPanelView);
                objectList = Utilities.GetObjectFromParentTree(tv.childNodes, objectList, DeviceMelvobexPanelView);

                // The container is identified by the node's id, and the displayed name comes from
                // headerName.
                melvobexContainerProperties.containerClientId = tv.id;
                melvobexContainerProperties.containerName = tv.headerName;
                // Enum.GetName returns null for a value not defined in
                // CustomEnumOfMelvobexMapping. ToLower then throws, and the catch makes the whole
                // method return null. For defined values the result is the enum name in upper case
                // under the current culture.
                melvobexContainerProperties.containerType = Enum.GetName(typeof(Models.CustomEnumOfMelvobexMapping), tv.property.type).ToLower().ToUpper();
                // Counts are stored as text, so 3 child containers become "3".
                melvobexContainerProperties.totalContainer = containerList.Count.ToString();
                melvobexContainerProperties.totalObject = objectList.Count.ToString();
                // This can be null, either when the node has no aggregation list or when one of
                // its types is not recognised.
                melvobexContainerProperties.melvobexItemsAggregationProperties = MelvobexItemPropertiesBinder.GetMelvobexAggregationProperties(tv);
                return melvobexContainerProperties;
            }
            catch (Exception ex)
            {
                // Any failure, including an undefined container type, leaves the caller with null.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.MELVOBEX_CONTAINER_PROPERTY, Models.PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// method is used to get Melvobex Device Properties
        /// </summary>
        /// <param name="tv">parent tree view</param>
        /// <param name="login">logged in user details</param>
        /// <returns>instance to MelvobexDeviceProperties</returns>
        public static Models.MelvobexDeviceProperties GetMelvobexDeviceProperties(Entities.TreeViewData tv, Entities.UserLoginDetail login, int DeviceMelvobexPanelView)
        {
            // The model is returned only if every step below succeeds.
            Models.MelvobexDeviceProperties melvobexDeviceProperties = new Models.MelvobexDeviceProperties();
            try
            {
                List<Entities.TreeViewData> containerList = new List<Entities.TreeViewData>();
                List<Entities.TreeViewData> objectList = new List<Entities.TreeViewData>();
                // Container and object counts come from the same helpers and view mode as in
                // GetMelvobexContainerProperties.
                containerList = Utilities.GetContainerFromParentTree(tv.childNodes, containerList, DeviceMelvobexPanelView);
                objectList = Utilities.GetObjectFromParentTree(tv.childNodes, objectList, DeviceMelvobexPanelView);

                // The device record is looked up by the node id. A null result is handled on the
                // next lines instead of throwing.
                Models.BsmDevice deviceObject = Services.DataDetail.GetDevice(tv.id);

                melvobexDeviceProperties.deviceClientId = tv.id;
                // When no device record is found, deviceSDID and ipAddress become empty strings
                // rather than null.
                melvobexDeviceProperties.deviceSDID = deviceObject != null ? deviceObject.baId : string.Empty;
                melvobexDeviceProperties.deviceName = tv.headerName;
                melvobexDeviceProperties.ipAddress = deviceObject != null ? deviceObject.deviceIp : string.Empty;
                // The totals are the counts returned by the helpers, converted to text.
                melvobexDeviceProperties.totalContainer = containerList.Count.ToString();
                melvobexDeviceProperties.totalObject = objectList.Count.ToString();
                // The aggregations may be null, for the same reasons as for containers.
                melvobexDeviceProperties.melvobexItemsAggregationProperties = MelvobexItemPropertiesBinder.GetMelvobexAggregationProperties(tv);
                return melvobexDeviceProperties;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.MELVOBEX_DEVICE_PROPERTY, Models.PrintLogs.YES.ToString());
                // This second log entry uses the prefix "Error : " and omits the method name,
                // unlike the other binders.
                EtLogs.WriteLine("Error : " + ex.Message.ToString());
                return null;
            }
        }
    }
}
