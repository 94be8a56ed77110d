/*
 * Logs in against a remote API, downloads user, company and unit-type data, and keeps a local
 * SQLite copy of it through DataLayer. One instance is shared through GetInstance. Network methods
 * run on the thread pool with Task.Run and deserialize the JSON reply with Newtonsoft. On a
 * successful reply they hand the object to SQL methods that look a row up by key and then either
 * UPDATE it or fall through to INSERT. Server calls read the user id, token and company id from
 * UserDetail, which UpdateUserDetail fills from a login response. Text from arguments and server
 * objects reaches SQL through SqlValue, and most methods log exceptions and return null or -1
 * instead of throwing.
 */
using Newtonsoft.Json;
using engineeringTool.Entities;
using engineeringTool.BusinessL;
using engineeringTool.Models;
using engineeringTool.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using APIStatus = engineeringTool.Models.NormalStatus;
using UserLoginObject = engineeringTool.Entities.LoginEngineeringToolRootObject;

namespace engineeringTool.Services
{
    public class UserService
    {
        /// <summary>
        /// Holds the one shared instance. It stays null until the first GetInstance call.
        /// </summary>
        private static UserService instance=null;

        /// <summary>
        /// Creates the instance on the first call and hands back that same object on every later
        /// call.
        /// </summary>
        public static UserService GetInstance()
        {
            if (UserService.instance == null)
            {
                UserService.instance = new UserService();
            }
            return UserService.instance;
        }

        #region API Calling

        /// <summary>
        /// The Task result is the deserialized login reply. Its token is what UpdateUserDetail
        /// decodes later. A network, encoding or JSON exception is logged and gives a null result,
        /// so callers must null-check before reading the token.
        /// </summary>
        public Task<LoginResponseObject> UserLogin(string userId, string password)
        {

            return Task.Run(() =>
            {
                try
                {
                    // The password goes into the request body Base64-encoded by Utilities, not as
                    // entered.
                    UserLoginObject userLoginModel = DesignJsonClass.LoginClass(userId, BusinessL.Utilities.ConvertPlainTextToBase64(password));
                    // Unlike the other server calls in this class, no UserDetail token is passed
                    // here, because at login there is no session yet to read one from.
                    String postResult = APICallingMethod.GetAPIWithOutToken(Utilities.JsonObjectToString(userLoginModel), APIurl.LoginApiUrl());
                    LoginResponseObject responseRootObjects = JsonConvert.DeserializeObject<LoginResponseObject>(postResult);
                    return responseRootObjects;
                }
                catch (Exception ex) { LoggingService.Error(ex); }
                // Reached only when the try block threw. It is the single way this task yields
                // null unless the reply itself deserializes to null.
                return null;
            });

        }


        /// <summary>
        /// Needs UserDetail to already hold the user id and token. Unlike GetCompanyFromServer, it
        /// neither checks connectivity nor stores the result, so the caller gets the raw
        /// deserialized user and decides what to keep.
        /// </summary>
        public Task<LoginUserRootObject> GetUserFromServer()
        {
            return Task.Run(() =>
            {
                {
                    try
                    {
                        // Both the URL (built from the user id) and the authorization come from
                        // UserDetail, so stale session values produce a request for the wrong
                        // user.
                        String postResult = APICallingMethod.GetAPI(APIurl.UserDetailByUserId(UserDetail.GetUserId()), UserDetail.GetUserToken());
                        LoginUserRootObject responseRootObjects = JsonConvert.DeserializeObject<LoginUserRootObject>(postResult);
                        return responseRootObjects;

                    }
                    catch (Exception ex) { LoggingService.Error(ex); }

                }
                return null;
            });
        }

        /// <summary>
        /// Fetches the company of the current user and, on a SUCCESS header, caches it. The result
        /// is null when offline or after an exception. With a non-success status the response
        /// object is still returned after a message box and a log entry, so a non-null result does
        /// not by itself mean the company was stored.
        /// </summary>
        public Task<CompanyResponseObject> GetCompanyFromServer()
        {
            return Task.Run(() =>
            {
                {
                    try
                    {
                        // When offline, a message box is shown and the task falls through to
                        // return null without any request.
                        if (Utilities.CheckInternetConnectivity())
                        {
                            String postResult = APICallingMethod.GetAPI(APIurl.CompanyDetailByUserId(UserDetail.GetUserId()), UserDetail.GetUserToken());
                            CompanyResponseObject responseCompanyObjects = JsonConvert.DeserializeObject<CompanyResponseObject>(postResult);
                            // The header status is compared with the enum member's name, because
                            // Enum.ToString returns the name. A header of "SUCCESS" passes; any
                            // other text, or a missing header, takes the else branch.
                            if (responseCompanyObjects != null && responseCompanyObjects.responseHeader != null && responseCompanyObjects.responseHeader.status == APIStatus.SUCCESS.ToString())
                            {
                                // The name is set in UserDetail before the row is written. If
                                // company were null, this line would throw, and the catch would
                                // turn the result into null before anything reaches the database.
                                UserDetail.SetCompanyName(responseCompanyObjects.company.name);
                                // Upsert: UpdateCompany updates an existing row for this company
                                // id or inserts a new one, and in both cases replaces the stored
                                // contacts.
                                UpdateCompany(responseCompanyObjects);
                            }
                            else
                            {
                                LoggingService.Information(Resources.FAILED_GET_COMPANY_DETAIL_FROM_SERVER, showMessageBox:true);
                                LoggingService.Information(responseCompanyObjects);
                            }
                            // Returned on both the success and the failure-status path.
                            return responseCompanyObjects;
                        }
                        else
                        {
                            LoggingService.Information(Resources.FAILED_GET_DETAIL_FROM_SERVER_DUE_TO_INTERNET, showMessageBox: true);
                        }
                    }
                    catch (Exception ex) { LoggingService.Error(ex); }
                }
                return null;
            });
        }


        /// <summary>
        /// Goes to the server only when no local row exists for the company id in UserDetail. When
        /// a row exists, it only refreshes the company name from that row and returns null, so a
        /// null result here can mean either "already cached" or "failed".
        /// </summary>
        public Task<CompanyResponseObject> CheckAndGetCompanyFromServer()
        {
            return Task.Run(async () =>
            {
                try
                {
                    // If GetCompany failed and returned null, the Rows access below throws. The
                    // catch logs it and the task yields null.
                    DataTable dtResult = GetCompany(UserDetail.GetCompanyId());
                    if (dtResult.Rows.Count == 0)
                    {
                        // Task.Run with an async lambda unwraps the inner task, so the caller
                        // receives the CompanyResponseObject directly.
                        return await GetCompanyFromServer();
                    }
                    SetCompanyDetail(dtResult);
                     LoggingService.Information("The company has been already exist in the database.", showMessageBox: true);

                }
                catch (Exception ex) { LoggingService.Error(ex); }
                return null;
            });

        }

        /// <summary>
        /// Copies the name column of the first row into UserDetail. A null or empty table leaves
        /// UserDetail unchanged.
        /// </summary>
        void SetCompanyDetail(DataTable dtResult)
        {
            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                UserDetail.SetCompanyName(dtResult.Rows[0]["name"].ToString());
            }
        }

        /// <summary>
        /// Detects that the cached company belongs to someone other than the current user. Every
        /// cached row whose companyId differs from UserDetail's company id triggers
        /// DeleteAllDataOfUser. The result is true whenever the table had rows, even if they were
        /// just deleted. It is false for an empty table or after an exception.
        /// </summary>
        public Task<bool> CheckCompany()
        {
            return Task.Run(() =>
            {
                try
                {
                    DataTable dtResult = GetCompany();
                    if (dtResult.Rows.Count > 0)
                    {
                        // The loop runs over the in-memory DataTable, which the delete does not
                        // change. With two cached rows for company "A" while the user belongs to
                        // "B", the wipe runs once per mismatching row.
                        foreach (DataRow row in dtResult.Rows)
                        {
                            if (row["companyId"].ToString() != UserDetail.GetCompanyId())
                            {
                                DeleteAllDataOfUser();
                            }
                        }
                        return true;
                    }
                }
                catch (Exception ex) { LoggingService.Error(ex); }
                return false;
            });

        }

        #endregion

        #region Unit

        /// <summary>
        /// Downloads every unit type and, on a SUCCESS header with a non-empty list, inserts them
        /// all in one database call. No exception is caught here, so a failed request or bad JSON
        /// faults the returned Task for the awaiting caller. Offline gives a message box and null.
        /// </summary>
        public Task<UnitTypeResponseObject> GetUnitTypesFromServer()
        {
            return Task.Run(() =>
            {
                if (Utilities.CheckInternetConnectivity())
                {
                    String postResult = APICallingMethod.GetAPI( APIurl.UnitDetail(),UserDetail.GetUserToken());
                    UnitTypeResponseObject  responseObject = JsonConvert.DeserializeObject<UnitTypeResponseObject>(postResult);
                    if (responseObject != null && responseObject.responseHeader != null && responseObject.responseHeader.status == APIStatus.SUCCESS.ToString())
                    {
                        if (responseObject.bacnetUnitTypes != null && responseObject.bacnetUnitTypes.Count > 0)
                        {
                            // Starts empty so that, if nothing is appended, ExecuteBulkQuery sees
                            // length 0 and skips the database entirely.
                            string bulkQuery = string.Empty;

                            foreach (UnitType unitType in responseObject.bacnetUnitTypes)
                            {
                                // Each generated INSERT already ends in a semicolon, so plain
                                // concatenation forms a valid batch. Two units give "INSERT
                                // …;INSERT …;".
                                bulkQuery = bulkQuery + InsertUnitQuery(unitType);
                            }
                            ExecuteBulkQuery(bulkQuery);
                        }
                    }
                    // The response is returned whatever its status, so callers must check the
                    // header themselves.
                    return responseObject;
                }
                else
                {
                    LoggingService.Information(Resources.FAILED_GET_DETAIL_FROM_SERVER_DUE_TO_INTERNET, showMessageBox: true);
                    return null;
                }
            });
        }

        /// <summary>
        /// Fills the local unit table from the server only when it is empty, then builds the list
        /// from the table, never from the download. The list is stored in UserDetail and returned.
        /// When GetUnits returned null, or rows are still missing after the download, a message is
        /// shown and null is returned.
        /// </summary>
        public Task<List<UnitType>> CheckAndGetUnitTypesFromServer()
        {
            return Task.Run(async () =>
            {
                try
                {
                    DataTable dtUnits = GetUnits();
                    // A null table, meaning the query itself failed, skips the download. The next
                    // check then also fails and the method returns null.
                    if (dtUnits != null && dtUnits.Rows.Count == 0)
                    {
                        await GetUnitTypesFromServer();
                        // Re-reads after the download so the list reflects what was actually
                        // inserted, not the server reply.
                        dtUnits = GetUnits();
                    }
                    if (dtUnits != null && dtUnits.Rows.Count > 0)
                    {
                        List<UnitType> units = new List<UnitType>();
                        foreach (DataRow row in dtUnits.Rows)
                        {
                            // id comes from the unitId column, and both name and unit are filled
                            // from the same name column.
                            units.Add(new UnitType()
                            {
                                categoryId=row["categoryId"].ToString(),
                                categoryName= row["categoryName"].ToString(), 
                                id= row["unitId"].ToString(),
                                name = row["name"].ToString(),
                                unit= row["name"].ToString()
                            });
                        }
                        UserDetail.SetBacnetUnitType(units);
                        return units;
                    }
                    LoggingService.Information("Unit has been already exist in the database.", showMessageBox: true);

                }
                catch (Exception ex) { LoggingService.Error(ex); }
                return null;
            });

        }

        #endregion
        #region User

        /// <summary>
        /// Decodes the login token with Utilities.TokenDecode into JSON, reads the user claims from
        /// it and fills UserDetail. On any exception, both the response and the exception are
        /// logged and nothing is rethrown, so the caller cannot tell from this method whether
        /// UserDetail was filled.
        /// </summary>
        public void UpdateUserDetail(LoginResponseObject responseRootObjects)
        {

            try
            {
                // A null response or token throws here, before any UserDetail setter runs.
                String responseString = Utilities.TokenDecode(responseRootObjects.token);
                LoginUserRootObject rootObject = JsonConvert.DeserializeObject<LoginUserRootObject>(responseString);
                UserDetail.SetPolicy(rootObject.policies);
                UserDetail.SetUserId(rootObject.id);
                UserDetail.SetEmail(rootObject.email);
                // The encoded token is stored as received. The other fields come from its decoded
                // payload.
                UserDetail.SetToken(responseRootObjects.token);
                // This company id is what CheckCompany and CheckAndGetCompanyFromServer compare
                // against and look up.
                UserDetail.SetCompanyId(rootObject.companyId);
            }
            catch (Exception ex)
            {
                LoggingService.Error(responseRootObjects);
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// Returns the rows for one userId, or null if the query threw. Unlike the other lookups,
        /// an exception here is not logged.
        /// </summary>
        public DataTable GetUser(string userId)
        {
            DataTable dataTable = null;
            try
            {
                string query = "SELECT * FROM tbl_users WHERE userId='" + SqlValue(userId) + "'";
                dataTable = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
            }
            return dataTable;

        }

        public DataTable GetUsers()
        {
            DataTable dataTable = null;
            try
            {
                string query = "SELECT * FROM tbl_users";
                dataTable = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return dataTable;
        }
        /// <summary>
        /// Writes a new user row and returns DataLayer's status, or -1 after an exception.
        /// loginUser.name fills both firstName and lastName. The status flag goes in as the int
        /// form of the bool, and the login time as the current millisecond timestamp from
        /// Utilities.
        /// </summary>
        public int InsertUser(LoginUserRootObject loginUser, string token)
        {
            int result = -1;
            try
            {
                string query = "INSERT INTO tbl_users(userId,firstName,lastName,email,token,status,lastLoginDateTime)";
                query += "VALUES ('" + SqlValue(loginUser.id) + "','" + SqlValue(loginUser.name) + "','" + SqlValue(loginUser.name) + "','" + SqlValue(loginUser.email) + "','" + SqlValue(token) + "','" + BusinessL.Utilities.ConvertBoolenToInt(loginUser.status).ToString() + "','" + BusinessL.Utilities.GetCurrentDataTimeMilisecond() + "');";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Upsert keyed on userId. An existing row gets image, token, names and login time updated;
        /// otherwise InsertUser writes a new row, which does not set userImage. If GetUser returns
        /// null on error, the insert path is taken.
        /// </summary>
        public int UpdateUser(LoginUserRootObject loginUser, string token)
        {
            int result = -1;
            try
            {
                DataTable dtResult = GetUser(loginUser.id);
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    // Nulls become empty strings before quoting. lastName falls back to name. With
                    // lastName null and name "Ana", both name columns get "Ana". With both null,
                    // both get "".
                    string query = "Update tbl_users SET userImage='" + SqlValue(loginUser.logo!=null?loginUser.logo:string.Empty) +
                        "',userId='" + SqlValue(loginUser.id) +
                        "',token='" + SqlValue(token) +
                      "',firstName='" + SqlValue(loginUser.name!=null?loginUser.name : string.Empty) +
                      "',lastName='" + SqlValue(loginUser.lastName != null ? loginUser.lastName : loginUser.name != null? loginUser.name : string.Empty) + 
                      "',lastLoginDateTime='" + BusinessL.Utilities.GetCurrentDataTimeMilisecond(10) + "' WHERE userId='" + SqlValue(loginUser.id) + "'";
                    // The update only changes the columns listed here. status and email keep the
                    // values written by InsertUser.
                    result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
                }
                else
                {
                    result = InsertUser(loginUser, token);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Inserts the company row, then replaces its contacts. Contacts are written regardless of
        /// the company insert's status. The returned value is the company insert's status only, or
        /// -1 if anything threw. A null company or address throws while building the query, so
        /// nothing is written at all.
        /// </summary>
        public int InsertCompany(CompanyResponseObject companyResponseObject)
        {

            int result = -1;
            try
            {
                string query = "INSERT INTO tbl_company ";
                query = query + " (companyId";
                query = query + " ,usedLicensesCount";
                query = query + " ,cid";
                query = query + " ,roleId";
                query = query + " ,additionalFeaturesRoleId";
                query = query + " ,companyUserId";
                query = query + " ,name";
                query = query + " ,address1";
                query = query + " ,address2";
                query = query + " ,city";
                query = query + " ,country";
                query = query + " ,postbox";
                query = query + " ,countryCode";
                query = query + " ,phoneNo";
                query = query + " ,mobileNo";
                query = query + " ,email";
                query = query + " ,logo";
                query = query + " ,weblink";
                query = query + " ,description";
                query = query + " ,status";
                query = query + " ,numberOfLicenses";
                query = query + " ,backgroundMobileImage";
                query = query + " ,venderType)";
                query = query + " VALUES";
                // Each value must stay in the same position as its column in the list above,
                // because the statement maps them by order, not by name.
                query = query + " ('" + SqlValue(companyResponseObject.company.id) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.usedLicensesCount) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.cId) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.roleId) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.additionalFeaturesRoleId) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.userId) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.name) + "'";
                // The address1 and address2 columns both receive address.address1, and phoneNo and
                // mobileNo both receive address.phone. UpdateCompany writes the same pairs, so
                // inserted and updated rows agree.
                query = query + " ,'" + SqlValue(companyResponseObject.company.address.address1) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.address.address1) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.address.city) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.address.country) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.address.postbox) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.address.countryCode) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.address.phone) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.address.phone) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.email) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.logo) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.weblink) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.description) + "'";
                // status is stored as the int form of the bool, quoted like the other values.
                query = query + " ,'" + Utilities.ConvertBoolenToInt(companyResponseObject.company.status).ToString() + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.numberOfLicenses) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.backgroundMobileImage) + "'";
                query = query + " ,'" + SqlValue(companyResponseObject.company.vendorType) + "');";


                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
                // Runs after the company insert so contacts are tied to the company id just
                // written.
                InsertCompanyContacts(companyResponseObject.company.id, companyResponseObject.company.companyContacts);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Upsert keyed on company.id. An existing row is rewritten column by column and its
        /// contacts are replaced. Otherwise InsertCompany's result is returned directly. Like the
        /// insert, this throws on a null company or address, which is logged and gives -1.
        /// </summary>
        public int UpdateCompany(CompanyResponseObject companyResponseObject)
        {
            int result = -1;
            try
            {
                DataTable dtResult = GetCompany(companyResponseObject.company.id);
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    string query = "UPDATE tbl_company";
                    // usedLicensesCount, status and numberOfLicenses are left unquoted in this
                    // statement, so they are written as numeric literals rather than text.
                    query = query + "  set usedLicensesCount =" + SqlValue(companyResponseObject.usedLicensesCount) + "";
                    query = query + " ,cid ='" + SqlValue(companyResponseObject.company.cId) + "'";
                    query = query + " ,roleId ='" + SqlValue(companyResponseObject.company.roleId) + "'";
                    query = query + " ,additionalFeaturesRoleId ='" + SqlValue(companyResponseObject.company.additionalFeaturesRoleId) + "'";
                    query = query + " ,companyUserId ='" + SqlValue(companyResponseObject.company.userId) + "'";
                    query = query + " ,name ='" + SqlValue(companyResponseObject.company.name) + "'";
                    query = query + " ,address1 ='" + SqlValue(companyResponseObject.company.address.address1) + "'";
                    query = query + " ,address2 ='" + SqlValue(companyResponseObject.company.address.address1) + "'";
                    query = query + " ,city ='" + SqlValue(companyResponseObject.company.address.city) + "'";
                    query = query + " ,country ='" + SqlValue(companyResponseObject.company.address.country) + "'";
                    query = query + " ,postbox ='" + SqlValue(companyResponseObject.company.address.postbox) + "'";
                    query = query + " ,countryCode ='" + SqlValue(companyResponseObject.company.address.countryCode) + "'";
                    query = query + " ,phoneNo ='" + SqlValue(companyResponseObject.company.address.phone) + "'";
                    query = query + " ,mobileNo ='" + SqlValue(companyResponseObject.company.address.phone) + "'";
                    query = query + " ,email ='" + SqlValue(companyResponseObject.company.email) + "'";
                    query = query + " ,logo ='" + SqlValue(companyResponseObject.company.logo) + "'";
                    query = query + " ,weblink ='" + SqlValue(companyResponseObject.company.weblink) + "'";
                    query = query + " ,description ='" + SqlValue(companyResponseObject.company.description) + "'";
                    query = query + " ,status =" + Utilities.ConvertBoolenToInt(companyResponseObject.company.status).ToString() + "";
                    query = query + " ,numberOfLicenses =" + SqlValue(companyResponseObject.company.numberOfLicenses) + "";
                    query = query + " ,backgroundMobileImage ='" + SqlValue(companyResponseObject.company.backgroundMobileImage) + "'";
                    query = query + " ,venderType ='" + SqlValue(companyResponseObject.company.vendorType) + "'";
                    // The WHERE clause uses the same id that GetCompany matched above, so exactly
                    // the row found there is updated.
                    query = query + "  WHERE companyId ='" + SqlValue(companyResponseObject.company.id) + "';";
                    result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
                    // Runs even if the UPDATE reported a failure status.
                    InsertCompanyContacts(companyResponseObject.company.id, companyResponseObject.company.companyContacts);
                }
                else
                {
                    return InsertCompany(companyResponseObject);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }


        /// <summary>
        /// Replaces every stored contact of a company with the given list. A null or empty list
        /// leaves existing contacts untouched and returns -1. The result starts at -1 and adds each
        /// insert's status. If every insert returned 1, three contacts would give 2.
        /// </summary>
        public int InsertCompanyContacts(string companyId, List<CompanyContact> companyContacts)
        {
            int result = -1;
            try
            {
                if (companyContacts != null && companyContacts.Count > 0)
                {
                    // The old contacts are removed only once at least one new contact is present,
                    // so an empty server list never wipes them.
                    DeleteCompanyContacts(companyId);
                    foreach (CompanyContact contact in companyContacts)
                    {
                        string query = "INSERT INTO tbl_companyContacts";
                        query = query + " (companyId";
                        query = query + " ,designation";
                        query = query + " ,name";
                        query = query + " ,country";
                        query = query + " ,countryCode";
                        query = query + " ,phone";
                        query = query + " ,email";
                        query = query + " ,defaultContact)";
                        query = query + " VALUES";
                        query = query + " ('" + SqlValue(companyId) + "'";
                        query = query + " ,'" + SqlValue(contact.designation) + "'";
                        query = query + " ,'" + SqlValue(contact.name) + "'";
                        query = query + " ,'" + SqlValue(contact.country) + "'";
                        query = query + " ,'" + SqlValue(contact.countryCode) + "'";
                        query = query + " ,'" + SqlValue(contact.phone) + "'";
                        query = query + " ,'" + SqlValue(contact.email) + "'";
                        // The default flag, written with @ because default is a C# keyword, is
                        // stored as the int form of the bool.
                        query = query + " ,'" + Utilities.ConvertBoolenToInt(contact.@default).ToString() + "');";

                        result += DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
                    }

                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Removes all contacts of one company. It returns DataLayer's status, or -1 after an
        /// exception.
        /// </summary>
        public int DeleteCompanyContacts(string companyId)
        {
            int result = -1;
            try
            {

                string query = "DELETE FROM tbl_companyContacts WHERE companyId='" + SqlValue(companyId) + "'";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }
        /// <summary>
        /// Returns every cached company row. CheckCompany uses it to spot rows from another
        /// company. It is null after an exception.
        /// </summary>
        public DataTable GetCompany()
        {
            DataTable dataTable = null;
            try
            {
                string query = "SELECT * FROM tbl_company";
                dataTable = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return dataTable;
        }
        /// <summary>
        /// Returns the rows for one company id, or null after an exception. Callers treat null and
        /// zero rows differently.
        /// </summary>
        public DataTable GetCompany(string companyId)
        {
            DataTable dataTable = null;
            try
            {
                string query = "SELECT * FROM tbl_company WHERE companyId='" + SqlValue(companyId) + "'";
                dataTable = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return dataTable;
        }

        /// <summary>
        /// Builds one INSERT for a unit type without running it. The trailing semicolon lets
        /// GetUnitTypesFromServer join many of these into one batch. status is always the int form
        /// of true.
        /// </summary>
        public string InsertUnitQuery(UnitType unitType)
        {
            string query = "INSERT INTO tbl_units ";
            query = query + " (unitId";
            query = query + " ,name";
            query = query + " ,categoryId";
            query = query + " ,categoryName";
            query = query + " ,status)";
            query = query + " VALUES";
            query = query + " ('" + SqlValue(unitType.id) + "'";
            query = query + " ,'" + SqlValue(unitType.name) + "'";
            query = query + " ,'" + SqlValue(unitType.categoryId) + "'";
            query = query + " ,'" + SqlValue(unitType.categoryName) + "'";
            query = query + " ,'" + Utilities.ConvertBoolenToInt(true).ToString() + "');";
            
            return query;
        }

        /// <summary>
        /// Returns all cached unit types, or null after an exception.
        /// CheckAndGetUnitTypesFromServer uses null versus zero rows to decide whether to download.
        /// </summary>
        public DataTable GetUnits()
        {
            DataTable dataTable = null;
            try
            {
                string query = "SELECT * FROM tbl_units";
                dataTable = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return dataTable;
        }

        /// <summary>
        /// Clears cached data tied to a user and company but keeps tbl_bsmMapping, tbl_units,
        /// tbl_lastLogin and tbl_objectIcon, so saved mappings, unit types and last-login entries
        /// survive a company switch. All statements go to the database in one call. Nothing is
        /// caught here, so a failure reaches the caller.
        /// </summary>
        public int DeleteAllDataOfUser()
        {
            // Never returned as -1; the result is always whatever DataLayer reports for the batch.
            int result = -1;
            string query = "DELETE FROM tbl_apiCall;";
            query += "DELETE FROM tbl_cronAPI;";
            query += "DELETE FROM tbl_companyContacts;";
            query += "DELETE FROM tbl_company;";
            query += "DELETE FROM tbl_containers;";
            query += "DELETE FROM tbl_templateObjects;";
            query += "DELETE FROM tbl_templateObjectAggregationMapping;";
            query += "DELETE FROM tbl_containerSiteAggregationMapping;";
            query += "DELETE FROM tbl_aggregations;";
            query += "DELETE FROM tbl_sitesUserMapping;";
            query += "DELETE FROM tbl_siteContacts;";
            query += "DELETE FROM tbl_sites;";
            query += "DELETE FROM tbl_bsmDevices;";
            query += "DELETE FROM tbl_users;";
            result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            return result;
        }
        /// <summary>
        /// Clears the same tables as DeleteAllDataOfUser plus the four that method keeps. After
        /// this, even saved mappings, unit types and last-login entries are gone. Nothing is
        /// caught, so a failure faults the returned Task.
        /// </summary>
        public Task<int> DeleteAllData()
        {
            return Task.Run(() =>
            {
                int result = -1;
                string query = "DELETE FROM tbl_apiCall;";
                query += "DELETE FROM tbl_cronAPI;";
                query += "DELETE FROM tbl_companyContacts;";
                query += "DELETE FROM tbl_company;";
                query += "DELETE FROM tbl_containers;";
                query += "DELETE FROM tbl_templateObjects;";
                query += "DELETE FROM tbl_templateObjectAggregationMapping;";
                query += "DELETE FROM tbl_containerSiteAggregationMapping;";
                query += "DELETE FROM tbl_aggregations;";
                query += "DELETE FROM tbl_sitesUserMapping;";
                query += "DELETE FROM tbl_siteContacts;";
                query += "DELETE FROM tbl_sites;";
                query += "DELETE FROM tbl_bsmDevices;";
                query += "DELETE FROM tbl_users;";
                query += "DELETE FROM tbl_bsmMapping;";
                query += "DELETE FROM tbl_units;";
                query += "DELETE FROM tbl_lastLogin;";
                query += "DELETE FROM tbl_objectIcon;";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
                return result;
            });
        }

        /// <summary>
        /// Upsert into tbl_lastLogin keyed on userId. It first awaits the per-user lookup. Existing
        /// rows get status and loginDetail replaced; otherwise a new row is inserted. A failed
        /// lookup returns null and so takes the insert path. The result is DataLayer's status, or
        /// -1 after an exception.
        /// </summary>
        public Task<int> UpdateLastLogin(string userId, string loginDetail, int status)
        {
            return Task.Run(async () =>
            {
                int result = -1;
                try
                {
                    DataTable dtUserDetais = await GetLastLogin(userId);
                    if (dtUserDetais != null && dtUserDetais.Rows.Count > 0)
                    {
                        // Here status is written quoted, while the INSERT below writes it as a
                        // bare number.
                        string query = "Update tbl_lastLogin SET status='" + status.ToString()+ "',loginDetail='" + SqlValue(loginDetail) + "' WHERE userId='" + SqlValue(userId) + "'";
                        result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
                    }
                    else
                    {
                        string query ="INSERT INTO tbl_lastLogin(userId,loginDetail,status)VALUES('" + SqlValue(userId) + "','" + SqlValue(loginDetail) + "'," + status.ToString() + ");";
                        result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                return result;
            });
        }
        /// <summary>
        /// Changes only the status of an existing entry. No matching userId means nothing changes
        /// and no row is created. Exceptions are not caught and fault the Task.
        /// </summary>
        public Task<int> UpdateLastLoginStatus(string userId,  int status)
        {
            return Task.Run(() =>
            {
                int result = -1;
                string query = "Update tbl_lastLogin SET status='" + status.ToString() + "' WHERE userId='" + SqlValue(userId) + "'";
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
                return result;
            });
        }

        /// <summary>
        /// Returns the last-login rows for one user, or null after an exception, on a pool thread.
        /// </summary>
        public Task<DataTable> GetLastLogin(string userId)
        {
            return Task.Run(() =>
            {
                DataTable dataTable = null;
                try
            {
                string query = "SELECT * FROM tbl_lastLogin WHERE userId='" + SqlValue(userId) + "';";
                dataTable = DataLayer.SQLiteCallbQuary(query);
            }
            catch (Exception ex)
            {
                    LoggingService.Error(ex);
                }
                return dataTable;
            });
        }

        /// <summary>
        /// Lists saved logins joined with tbl_users for first name and last-login time. Because it
        /// is an inner join, entries whose user row is missing are left out. After
        /// DeleteAllDataOfUser clears tbl_users but keeps tbl_lastLogin, those entries stay hidden
        /// until the user row is written again.
        /// </summary>
        public Task<DataTable> GetLastLogin()
        {
            return Task.Run(() =>
            {
                DataTable dataTable = null;
                try
                {
                    string query = "SELECT tbl_lastLogin.userId,tbl_lastLogin.loginDetail,tbl_lastLogin.status,tbl_users.firstName,tbl_users.lastLoginDateTime FROM tbl_lastLogin INNER JOIN tbl_users on tbl_users.userId=tbl_lastLogin.userId;";
                    dataTable = DataLayer.SQLiteCallbQuary(query);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                return dataTable;
            });
        }
        /// <summary>
        /// Removes one user's saved login. It returns DataLayer's status, or -1 after an exception.
        /// </summary>
        public Task<int> DeleteLastLogin(string userId)
        {
            return Task.Run(() =>
            {
                int result = -1;
                try
                {
                    string query = "DELETE FROM tbl_lastLogin WHERE userId='" + SqlValue(userId) + "';";
                    result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                return result;
            });
        }


        #endregion

        #region bsmMapping

        /// <summary>
        /// Synchronous twin of InsertBSMMapping that writes the same statement on the calling
        /// thread. createdDatetime is the current millisecond timestamp. updated fields are left
        /// for UpdateBSMMapping to fill.
        /// </summary>
        public int InsertBSMMappingWithOutSycn(string siteId, string mapping,string name, string description,string userId)
        {
            int result = -1;
            try
            {

                string query = "INSERT INTO tbl_bsmMapping";
                query = query + " (siteId";
                query = query + " ,mappingData";
                query = query + " ,name";
                query = query + " ,description";
                query = query + " ,createdDatetime";
                query = query + " ,createdBy)";
                query = query + " VALUES";
                query = query + " ('" + SqlValue(siteId) + "'";
                query = query + " ,'" + SqlValue(mapping) + "'";
                query = query + " ,'" + SqlValue(name) + "'";
                query = query + " ,'" + SqlValue(description) + "'";
                query = query + " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                query = query + " ,'" + SqlValue(userId) + "');";


                result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }
        /// <summary>
        /// Same insert as InsertBSMMappingWithOutSycn, but run with Task.Run so the caller can
        /// await it.
        /// </summary>
        public Task<int> InsertBSMMapping(string siteId, string mapping, string name, string description, string userId)
        {
            return Task.Run(() =>
            {
                int result = -1;
                try
                {

                    string query = "INSERT INTO tbl_bsmMapping";
                    query = query + " (siteId";
                    query = query + " ,mappingData";
                    query = query + " ,name";
                    query = query + " ,description";
                    query = query + " ,createdDatetime";
                    query = query + " ,createdBy)";
                    query = query + " VALUES";
                    query = query + " ('" + SqlValue(siteId) + "'";
                    query = query + " ,'" + SqlValue(mapping) + "'";
                    query = query + " ,'" + SqlValue(name) + "'";
                    query = query + " ,'" + SqlValue(description) + "'";
                    query = query + " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                    query = query + " ,'" + SqlValue(userId) + "');";


                    result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                return result;
            });


        }

        /// <summary>
        /// Rewrites data, name and description of the mapping with this id and stamps the updated
        /// time and user. The created fields are not touched. An id with no row changes nothing.
        /// </summary>
        public Task<int> UpdateBSMMapping( string mappingId,  string mapping, string name, string description,  string userId)
        {
            return Task.Run(() =>
            {
                int result = -1;
                try
                {
                    string query = "UPDATE tbl_bsmMapping SET mappingData='" + SqlValue(mapping) + "',name='" + SqlValue(name) + "',description='" + SqlValue(description) + "',";
                    query = query + " updatedDatetime='" + Utilities.GetCurrentDataTimeMilisecond() + "',updatedBy='" + SqlValue(userId) + "' WHERE id='" + SqlValue(mappingId) + "';";
                    result = DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                return result;
            });
        }

        /// <summary>
        /// A null or empty argument returns every mapping. Otherwise the row is matched on id.
        /// </summary>
        public Task<DataTable> GetBSMMappingById(string mappingId)
        {
            return Task.Run(() =>
            {
                DataTable dataTable = null;
                try
                {
                    string query = "SELECT * FROM tbl_bsmMapping";
                    if (mappingId != null && mappingId.Length > 0)
                    {
                        // Only added for a non-empty id, matching the rule in the summary above.
                        query = query + " WHERE id='" + SqlValue(mappingId) + "'";
                    }
                    dataTable = DataLayer.SQLiteCallbQuary(query);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                return dataTable;
            });
        }
        /// <summary>
        /// A null or empty name returns every mapping; otherwise only exact name matches are
        /// returned. Both are ordered newest id first. SQLite column names ignore case, so ID
        /// refers to the id column.
        /// </summary>
        public Task<DataTable> GetBSMMappingByName(string name)
        {
            return Task.Run(() =>
            {
                DataTable dataTable = null;
                try
                {
                    string query = "SELECT * FROM tbl_bsmMapping";
                    if (name != null && name.Length > 0)
                    {
                        query = query + " WHERE name='" + SqlValue(name) + "'";
                    }
                    query += " ORDER BY ID DESC;";
                    dataTable = DataLayer.SQLiteCallbQuary(query);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                return dataTable;
            });
        }
        /// <summary>
        /// Returns the id of the highest-id mapping with this name as text, or an empty string when
        /// none exists or the lookup failed. Because GetBSMMappingByName drops the filter for a
        /// null or empty name, such a name yields the id of the newest mapping of any name.
        /// </summary>
        public Task<string> CheckBSMMappingByName(string name)
        {
            return Task.Run(async () =>
            {
                DataTable dtResult = await GetBSMMappingByName(name);
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    return dtResult.Rows[0]["id"].ToString();
                }
                return string.Empty;
            });
        }
        #endregion
        #region General Query

        /// <summary>
        /// Runs a prepared batch in one DataLayer call. An empty string returns -1 without touching
        /// the database. A null string throws on Length, and the exception is logged and gives -1.
        /// </summary>
        public int ExecuteBulkQuery(string bulkQuery)
        {
            int result = -1;
            try
            {
                if (bulkQuery.Length > 0)
                {
                    result = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Turns any value into text for a quoted SQL literal. null becomes an empty string, and
        /// every single quote is doubled, so O'Brien becomes O''Brien. Non-strings go through
        /// ToString, so true becomes "True".
        /// </summary>
        private static string SqlValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return value.ToString().Replace("'", "''");
        }

        #endregion
    }
}
