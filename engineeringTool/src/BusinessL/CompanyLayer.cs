/*
 * Keeps each user's company details as a JSON string in the local SQLite table tbl_companyDetails,
 * and fetches company details from the server. SaveCompanyDetail first calls DeleteCompanyDetails
 * for the user and then inserts a fresh row, so after a successful save the user has at most one
 * row for ReadCompanyDetail to return. The delete and the insert are two separate DataLayer calls,
 * each on its own connection. GetCompanyDetailFromServerByUserId only reads from the API and
 * writes nothing locally.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SQLite;

namespace engineeringTool.BusinessL
{
    public static class CompanyLayer
    {
        ///// <summary>
        ///// This function is calling for saving company details in table
        ///// </summary>
        ///// <param name="userId"></param>
        ///// <param name="responseJson"></param>
        ///// <param name="dataTimeMiliSecond"></param>
        ///// <returns></returns>
        public static int SaveCompanyDetail(string userId, string responseJson, string dataTimeMiliSecond)
        {
            // Stays 0 when the insert batch yields no rows or anything throws, so 0 means nothing
            // was saved.
            int rId = 0;
            try
            {
                var designQuery = string.Empty;
                // The delete's row count is not checked: a user with no existing row simply gets 0
                // and the insert still runs.
                var deleteStatus = DeleteCompanyDetails(userId); //delete will run fine always if not existing
                // The insert and the select of last_insert_rowid go in one batch on one
                // connection, which is what lets the new row's id come back in the same DataTable.
                designQuery = "INSERT INTO tbl_companyDetails " +
                        " (" +
                        "userId " +
                        ", companyDetails" +
                        ", isActive " +
                        ", createdDatetime " +
                        ", createdBy " +
                        ", updatedDatetime " +
                        ", updatedBy " +
                        ") " +
                        "VALUES " +
                        "(@userId,";
                designQuery += "@companyDetails,";
                // isActive is fixed at 1, createdBy reuses the userId parameter, and both update
                // columns start as NULL.
                designQuery += "1, @createdDatetime, " +
                            "@userId, " +
                            "NULL, " +
                            "NULL); " +
                            " select last_insert_rowid() as 'rowId'";
                DataTable dt = DataLayer.SQLiteCallbQuary(designQuery,
                    new SQLiteParameter("@userId", userId),
                    new SQLiteParameter("@companyDetails", responseJson),
                    new SQLiteParameter("@createdDatetime", dataTimeMiliSecond));
                if(dt != null && dt.Rows.Count > 0)
                {
                    // last_insert_rowid is a 64-bit value; int.Parse throws on an id above
                    // int.MaxValue, which lands in the catch and returns 0.
                    rId = int.Parse(dt.Rows[0]["rowId"].ToString());
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.COMPANY_DETAIL_SAVE_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return rId;
        }

        public static int DeleteCompanyDetails(string userId)
        {
            // Holds the number of rows deleted; it is 0 both when the user had no row and when the
            // DataLayer call failed.
            int resultId = 0;
            try
            {
                var designQuery = string.Empty;
                designQuery = "delete from tbl_companyDetails where userId = @userId";
                resultId = DataLayer.SQLiteboolCallQuary(designQuery, new SQLiteParameter("@userId", userId));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.COMPANY_DETAIL_DELETE_DATABASE, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return resultId;
        }
        ///// <summary>
        ///// Read All from table as list
        ///// </summary>
        ///// <returns></returns>
        public static DataTable ReadCompanyDetail(string userId)
        {
            // Starts as an empty table, so callers get no rows rather than null when the query
            // throws.
            DataTable companies = new DataTable();
            try
            {
                var designQuery = string.Empty;
                designQuery = "select * from tbl_companyDetails where userId = @userId";
                companies = DataLayer.SQLiteCallbQuary(designQuery, new SQLiteParameter("@userId", userId));
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_COMPANY_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return companies;
        }

        public static CompanyRootObject GetCompanyDetailFromServerByUserId(string userId, string token)
        {
            try
            {
                string response = APICallingMethod.GetAPI(APIurl.CompanyDetailByUserId(userId), token);
                return JsonConvert.DeserializeObject<CompanyRootObject>(response);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_COMPANY_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                // Null signals any failure, from the HTTP call or from JSON deserialization, so
                // callers must check for it.
                return null;
            }
        }
    }
}
