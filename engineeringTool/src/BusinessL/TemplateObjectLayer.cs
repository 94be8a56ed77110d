/*
 * Reads rows of the local SQLite table tbl_templateObjects and builds SQL text that inserts or
 * deletes them. GetTemplateObjects and GetTemplateContainerObjects query the table directly. The
 * DesignSave and DesignDelete methods only return statements ending in a semicolon, which callers
 * can join into one batch and run through SaveBulkTemplateObjects.
 * GetTemplateContainerObjectsForLocal reads every row and regenerates an INSERT for each. Values
 * go inside single-quoted literals, and each method logs exceptions and returns an empty or
 * partial result.
 */
using System;
using System.Data;
using System.Data.SQLite;
using engineeringTool.Models;

namespace engineeringTool.BusinessL
{
  public static class TemplateObjectLayer
  {
    /// <summary>
    /// Doubles each single quote so a value can sit inside a '...' SQL literal, so O'Hara becomes
    /// O''Hara. A null value becomes an empty string, so null arguments end up as '' in the
    /// statement.
    /// </summary>
    private static string EscapeSqlText(string value)
    {
      return (value ?? string.Empty).Replace("'", "''");
    }
    /// <summary>
    /// Get all template or filter
    /// </summary>
    /// <param name="containerClientId"></param>
    /// <param name="companyId"></param>
    /// <param name="objectClientId"></param>
    /// <returns></returns>
    public static DataTable GetTemplateObjects(string containerClientId="", string companyId="", string objectClientId="" )
    {
      DataTable templateObjects = new DataTable();
      try
      {
        // Only active rows (isActive=1) are returned, and each non-empty argument adds an AND
        // condition. With no arguments every active template object comes back; companyId "7"
        // alone restricts the result to that company.
        string sqlQuery = " select * from tbl_templateObjects";
        sqlQuery += " where tbl_templateObjects.isActive=1";

        // The defaults are empty strings, so only non-empty values filter. A null argument makes
        // Length throw, which is caught below and yields the empty table.
        if (containerClientId.Length>0)
        {
          sqlQuery += " and tbl_templateObjects.containerClientId='" + containerClientId.Replace("'", "''") + "'";
        }
        if (companyId.Length>0)
        {
          sqlQuery += " and tbl_templateObjects.companyId='" + companyId.Replace("'", "''") + "'";
        }
        if (objectClientId.Length>0)
        {
          sqlQuery += " and tbl_templateObjects.objectClientId='" + objectClientId.Replace("'", "''") + "'";
        }

        // The table from SQLiteCallbQuary replaces the empty default; if building or running the
        // query throws, the empty table created above is returned.
        templateObjects = DataLayer.SQLiteCallbQuary(sqlQuery);
      }
      catch (Exception error)
      {
        //On Exception this log enter into the Local-Db, So here parameter is YES
        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_TEMPLATE_OBJECT_DATABASE, PrintLogs.YES.ToString());
        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message.ToString());
      }
      return templateObjects;
    }


    /// <summary>
    /// Save Template Container Object
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="companyId"></param>
    /// <param name="siteId"></param>
    /// <param name="serverObjectId"></param>
    /// <param name="melvobexObjectClientId"></param>
    /// <param name="containerClientId"></param>
    /// <param name="objectClientId"></param>
    /// <param name="instanceId"></param>
    /// <param name="objectName"></param>
    /// <param name="modifiedObjectName"></param>
    /// <param name="objectType"></param>
    /// <param name="maxValue"></param>
    /// <param name="minValue"></param>
    /// <param name="presentValue"></param>
    /// <param name="units"></param>
    /// <param name="unitCategoryId"></param>
    /// <param name="unitId"></param>
    /// <param name="conversionValue"></param>
    /// <param name="energyType"></param>
    /// <param name="isActive"></param>
    /// <param name="createdDatetime"></param>
    /// <param name="createdBy"></param>
    /// <returns></returns>
    public static string DesignSaveBulkTemplateObjects(string userId, string companyId, string siteId, string serverObjectId, string melvobexObjectClientId, string containerClientId, string objectClientId, string instanceId, string objectName, string modifiedObjectName, string objectType, string maxValue, string minValue, string presentValue, string units, string unitCategoryId, string unitId, string conversionValue, string energyType, int isActive, string createdDatetime,string createdBy)
    {
      // Builds one INSERT with quoted placeholders and then substitutes the values. This overload
      // writes siteId plus the createdDatetime and createdBy given by the caller. The statement is
      // only returned, not executed.
      string insertSql = string.Empty;
      try
      {
        // The column list and the quoted placeholders below are matched by position, 23 of each
        // here. A new column needs a placeholder in the same slot and its own Replace call.
        insertSql += "INSERT INTO tbl_templateObjects";
        insertSql += " (userId";
        insertSql += " ,companyId";
        insertSql += " ,objectServerId";
        insertSql += " ,melvobexObjectClientId";
        insertSql += " ,containerClientId";
        insertSql += " ,objectClientId";
        insertSql += " ,instanceId";
        insertSql += " ,objectName";
        insertSql += " ,modifiedObjectName";
        insertSql += " ,objectType";
        insertSql += " ,maxValue";
        insertSql += " ,minValue";
        insertSql += " ,presentValue";
        insertSql += " ,units";
        insertSql += " ,unitCategoryId";
        insertSql += " ,unitId";
        insertSql += " ,conversionValue";
        insertSql += " ,energyType";
        insertSql += " ,isActive";
        insertSql += " ,createdDatetime";
        insertSql += " ,siteId";
        insertSql += " ,companyId";
        insertSql += " ,createdBy)";
        insertSql += " VALUES";
        // Each placeholder, isActive included, sits inside quotes, so every value is written as a
        // text literal; isActive 1 becomes '1'.
        insertSql += " ('@userId'";
        insertSql += " ,'@companyId'";
        insertSql += " ,'@objectServerId'";
        insertSql += " ,'@melvobexObjectClientId'";
        insertSql += " ,'@containerClientId'";
        insertSql += " ,'@objectClientId'";
        insertSql += " ,'@instanceId'";
        insertSql += " ,'@objectName'";
        insertSql += " ,'@modifiedObjectName'";
        insertSql += " ,'@objectType'";
        insertSql += " ,'@maxValue'";
        insertSql += " ,'@minValue'";
        insertSql += " ,'@presentValue'";
        insertSql += " ,'@units'";
        insertSql += " ,'@unitCategoryId'";
        insertSql += " ,'@unitId'";
        insertSql += " ,'@conversionValue'";
        insertSql += " ,'@energyType'";
        insertSql += " ,'@isActive'";
        insertSql += " ,'@createdDatetime'";
        insertSql += " ,'@siteId'";
        insertSql += " ,'@companyId'";
        insertSql += " ,'@createdBy');";

        // String.Replace is ordinal and case-sensitive and replaces every occurrence, so a
        // placeholder must never appear inside another one still waiting to be replaced.
        // "@objectName" does not match inside "@modifiedObjectName" because of the capital O, and
        // "@units" is not a prefix of "@unitId" or "@unitCategoryId". A placeholder used twice,
        // such as "@companyId", is filled everywhere by one call.
        insertSql = insertSql.Replace("@userId", EscapeSqlText(userId));
        insertSql = insertSql.Replace("@companyId", EscapeSqlText(companyId));
        // The serverObjectId argument fills the objectServerId column.
        insertSql = insertSql.Replace("@objectServerId", EscapeSqlText(serverObjectId));
        insertSql = insertSql.Replace("@melvobexObjectClientId", EscapeSqlText(melvobexObjectClientId));
        insertSql = insertSql.Replace("@containerClientId", EscapeSqlText(containerClientId));
        insertSql = insertSql.Replace("@objectClientId", EscapeSqlText(objectClientId));
        insertSql = insertSql.Replace("@instanceId", EscapeSqlText(instanceId));
        // Names are escaped with Utilities.handleSingleQuotes, as responseJson is in SiteLayer,
        // rather than with EscapeSqlText.
        insertSql = insertSql.Replace("@objectName", Utilities.handleSingleQuotes(objectName));
        insertSql = insertSql.Replace("@modifiedObjectName", Utilities.handleSingleQuotes(modifiedObjectName));
        insertSql = insertSql.Replace("@objectType", EscapeSqlText(objectType));
        insertSql = insertSql.Replace("@maxValue", EscapeSqlText(maxValue));
        insertSql = insertSql.Replace("@minValue", EscapeSqlText(minValue));
        insertSql = insertSql.Replace("@presentValue", EscapeSqlText(presentValue));
        insertSql = insertSql.Replace("@units", EscapeSqlText(units));
        insertSql = insertSql.Replace("@unitCategoryId", EscapeSqlText(unitCategoryId));
        insertSql = insertSql.Replace("@unitId", EscapeSqlText(unitId));
        insertSql = insertSql.Replace("@conversionValue", EscapeSqlText(conversionValue));
        insertSql = insertSql.Replace("@energyType", EscapeSqlText(energyType));
        // isActive is an int, so its decimal text is inserted without escaping.
        insertSql = insertSql.Replace("@isActive", isActive.ToString());
        insertSql = insertSql.Replace("@createdDatetime", EscapeSqlText(createdDatetime));
        insertSql = insertSql.Replace("@siteId", EscapeSqlText(siteId));
        insertSql = insertSql.Replace("@companyId", EscapeSqlText(companyId));
        insertSql = insertSql.Replace("@createdBy", EscapeSqlText(createdBy));
      }
      catch (Exception error)
      {
        //On Exception this log enter into the Local-Db, So here parameter is YES
        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_TEMPLATE_OBJECT_DATABASE, PrintLogs.YES.ToString());
        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message.ToString());
      }
      // After a normal run this is the complete statement. If an exception was caught, whatever
      // text had been built up to that point is returned.
      return insertSql;
    }

    /// <summary>
    /// Builds the INSERT used when rows are regenerated. Unlike the overload above, it also writes
    /// typeId, matchValue, plusPercentage, minusPercentage, delayTime and operators, and it writes
    /// no siteId. It stamps createdDatetime with the current time and sets createdBy to userId. The
    /// statement is only returned, not executed.
    /// </summary>
    public static string DesignSaveBulkTemplateObjects(string serverObjectId, string melvobexObjectClientId, string containerClientId, string objectClientId, string instanceId, string objectName, string modifiedObjectName, string objectType, string maxValue, string minValue, string presentValue, string units, string typeId, string matchValue, string plusPercentage, string minusPercentage, string delayTime, string operators, string unitCategoryId, string unitId, string conversionValue, string energyType, int isActive, string userId, string companyId)
    {
      string insertSql = string.Empty;
      try
      {
        // Here 27 columns and 27 quoted placeholders are matched by position; both lists and the
        // Replace calls below must change together.
        insertSql += "INSERT INTO tbl_templateObjects";
        insertSql += " (userId";
        insertSql += " ,companyId";
        insertSql += " ,objectServerId";
        insertSql += " ,melvobexObjectClientId";
        insertSql += " ,containerClientId";
        insertSql += " ,objectClientId";
        insertSql += " ,instanceId";
        insertSql += " ,objectName";
        insertSql += " ,modifiedObjectName";
        insertSql += " ,objectType";
        insertSql += " ,maxValue";
        insertSql += " ,minValue";
        insertSql += " ,presentValue";
        insertSql += " ,units";
        insertSql += " ,typeId";
        insertSql += " ,matchValue";
        insertSql += " ,plusPercentage";
        insertSql += " ,minusPercentage";
        insertSql += " ,delayTime";
        insertSql += " ,operators";
        insertSql += " ,unitCategoryId";
        insertSql += " ,unitId";
        insertSql += " ,conversionValue";
        insertSql += " ,energyType";
        insertSql += " ,isActive";
        insertSql += " ,createdDatetime";
        insertSql += " ,createdBy)";
        insertSql += " VALUES";
        insertSql += " ( '@userId'";
        insertSql += "  ,'@companyId'";
        insertSql += "  ,'@objectServerId'";
        insertSql += "  ,'@melvobexObjectClientId'";
        insertSql += "  ,'@containerClientId'";
        insertSql += "  ,'@objectClientId'";
        insertSql += "  ,'@instanceId'";
        insertSql += "  ,'@objectName'";
        insertSql += "  ,'@modifiedObjectName'";
        insertSql += "  ,'@objectType'";
        insertSql += "  ,'@maxValue'";
        insertSql += "  ,'@minValue'";
        insertSql += "  ,'@presentValue'";
        insertSql += "  ,'@units'";
        insertSql += " , '@typeId'";
        insertSql += " ,'@matchValue'";
        insertSql += " ,'@plusPercentage'";
        insertSql += " ,'@minusPercentage'";
        insertSql += " ,'@delayTime'";
        insertSql += " ,'@operators'";
        insertSql += " ,'@unitCategoryId'";
        insertSql += " ,'@unitId'";
        insertSql += " ,'@conversionValue'";
        insertSql += " ,'@energyType'";
        insertSql += " ,'@isActive'";
        insertSql += " ,'@createdDatetime'";
        insertSql += " ,'@createdBy');";

        // The same substring rule applies here. "@units" precedes "@unitCategoryId" and "@unitId",
        // and "@melvobexObjectClientId" does not contain "@objectClientId", because the case
        // differs.
        insertSql = insertSql.Replace("@userId", EscapeSqlText(userId));
        insertSql = insertSql.Replace("@companyId", EscapeSqlText(companyId));
        insertSql = insertSql.Replace("@objectServerId", EscapeSqlText(serverObjectId));
        insertSql = insertSql.Replace("@melvobexObjectClientId", EscapeSqlText(melvobexObjectClientId));
        insertSql = insertSql.Replace("@containerClientId", EscapeSqlText(containerClientId));
        insertSql = insertSql.Replace("@objectClientId", EscapeSqlText(objectClientId));
        insertSql = insertSql.Replace("@instanceId", EscapeSqlText(instanceId));
        insertSql = insertSql.Replace("@objectName", Utilities.handleSingleQuotes(objectName));
        insertSql = insertSql.Replace("@modifiedObjectName", Utilities.handleSingleQuotes(modifiedObjectName));
        insertSql = insertSql.Replace("@objectType", EscapeSqlText(objectType));
        insertSql = insertSql.Replace("@maxValue", EscapeSqlText(maxValue));
        insertSql = insertSql.Replace("@minValue", EscapeSqlText(minValue));
        insertSql = insertSql.Replace("@presentValue", EscapeSqlText(presentValue));
        insertSql = insertSql.Replace("@units", EscapeSqlText(units));
        insertSql = insertSql.Replace("@typeId", EscapeSqlText(typeId));
        insertSql = insertSql.Replace("@matchValue", EscapeSqlText(matchValue));
        insertSql = insertSql.Replace("@plusPercentage", EscapeSqlText(plusPercentage));
        insertSql = insertSql.Replace("@minusPercentage", EscapeSqlText(minusPercentage));
        insertSql = insertSql.Replace("@delayTime", EscapeSqlText(delayTime));
        insertSql = insertSql.Replace("@operators", EscapeSqlText(operators));
        insertSql = insertSql.Replace("@unitCategoryId", EscapeSqlText(unitCategoryId));
        insertSql = insertSql.Replace("@unitId", EscapeSqlText(unitId));
        insertSql = insertSql.Replace("@conversionValue", EscapeSqlText(conversionValue));
        insertSql = insertSql.Replace("@energyType", EscapeSqlText(energyType));
        insertSql = insertSql.Replace("@isActive", isActive.ToString());
        // The creation time is taken when the text is built, so a regenerated row gets a new
        // timestamp rather than the source row's.
        insertSql = insertSql.Replace("@createdDatetime", EscapeSqlText(Utilities.GetCurrentDataTimeMilisecond()));
        // createdBy reuses userId because this overload has no separate createdBy parameter.
        insertSql = insertSql.Replace("@createdBy", EscapeSqlText(userId));
      }
      catch (Exception error)
      {
        //On Exception this log enter into the Local-Db, So here parameter is YES
        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_TEMPLATE_OBJECT_DATABASE, PrintLogs.YES.ToString());
        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message.ToString());
      }
      return insertSql;
    }

    /// <summary>
    /// Delete Template Container Object
    /// </summary>
    /// <param name="serverObjectId"></param>
    /// <param name="siteId"></param>
    /// <returns></returns>
    public static string DesignDeleteBulkTemplateObjects(string serverObjectId, string siteId)
    {
      string deleteSql = string.Empty;
      try
      {
        // Rows are matched on both objectServerId and siteId, and null arguments become empty
        // strings. The trailing semicolon lets this statement be joined with others into a batch.
        deleteSql = "Delete from tbl_templateObjects where  objectServerId = '" + (serverObjectId ?? string.Empty).Replace("'", "''") + "' and siteId='" + (siteId ?? string.Empty).Replace("'", "''") + "';";
      }
      catch (Exception error)
      {
        //On Exception this log enter into the Local-Db, So here parameter is YES
        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DELETE_TEMPLATE_OBJECT_DATABASE, PrintLogs.YES.ToString());
        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message.ToString());
      }
      // The text is only returned; nothing is deleted until it is run, for example through
      // SaveBulkTemplateObjects.
      return deleteSql;
    }

    /// <summary>
    /// Save bulk Template Container Object
    /// </summary>
    /// <param name="bulkQuery"></param>
    /// <returns></returns>
    public static int SaveBulkTemplateObjects(string bulkQuery)
    {
      int success = 0;
      try
      {
        // An empty batch returns 0 without touching the database. A null batch throws on Length,
        // is logged and also returns 0. Otherwise the result is whatever
        // SQLiteCallbQuaryWithBoolStatus reports for the whole batch.
        if (bulkQuery.Length > 0)
          success = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery);
      }
      catch (Exception error)
      {
        //On Exception this log enter into the Local-Db, So here parameter is YES
        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.SAVE_TEMPLATE_OBJECT_DATABASE, PrintLogs.YES.ToString());
        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message.ToString());
      }

      return success;
    }

    /// <summary>
    /// Get all Template Container Objects For Local
    /// </summary>
    /// <returns></returns>
    public static string GetTemplateContainerObjectsForLocal()
    {
      // The batch starts empty, so a table with no rows produces an empty string, which
      // SaveBulkTemplateObjects treats as nothing to run.
      string bulkUpdate = string.Empty;
      try
      {
        DataTable templateObject = new DataTable();
        // Reads every row, active or not, with no filter.
        string selectSQL = " SELECT * FROM tbl_templateObjects";
        templateObject = DataLayer.SQLiteCallbQuary(selectSQL);
        // A null table is skipped, so the result stays an empty string rather than raising an
        // exception.
        if (templateObject != null)
        {
          // isActive must hold integer text. A DBNull or non-numeric value makes int.Parse throw,
          // and the catch then returns only the statements built for earlier rows.
          foreach(DataRow row in templateObject.Rows)
          {
            // Each row becomes one INSERT ending in ';' through the 25-argument overload and is
            // appended, so three rows yield three statements in table order. A column missing from
            // the table makes the row indexer throw ArgumentException.
            bulkUpdate += TemplateObjectLayer.DesignSaveBulkTemplateObjects(
                              row["objectServerId"].ToString(),
                              row["melvobexObjectClientId"].ToString(),
                              row["containerClientId"].ToString(),
                              row["objectClientId"].ToString(),
                              row["instanceId"].ToString(),
                              row["objectName"].ToString(),
                              row["modifiedObjectName"].ToString(),
                              row["objectType"].ToString(),
                              row["maxValue"].ToString(),
                              row["minValue"].ToString(),
                              row["presentValue"].ToString(),
                              row["units"].ToString(),
                              row["typeId"].ToString(),
                              row["matchValue"].ToString(),
                              row["plusPercentage"].ToString(),
                              row["minusPercentage"].ToString(),
                              row["delayTime"].ToString(),
                              row["operators"].ToString(),
                              row["unitCategoryId"].ToString(),
                              row["unitId"].ToString(),
                              row["conversionValue"].ToString(),
                              row["energyType"].ToString(),
                              int.Parse(row["isActive"].ToString()),
                              row["userId"].ToString(), 
                              row["companyId"].ToString());
          }
        }
      }
      catch (Exception error)
      {
        //On Exception this log enter into the Local-Db, So here parameter is YES
        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_TEMPLATE_OBJECT_DATABASE, PrintLogs.YES.ToString());
        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message.ToString());
      }
      return bulkUpdate;
    }

    /// <summary>
    /// Get all Template Container Objects
    /// </summary>
    /// <returns></returns>
    public static DataTable GetTemplateContainerObjects()
    {
      // This empty table is the fallback result when the query throws.
      DataTable templateObjects = new DataTable();
      try
      {
        string sqlQuery = " SELECT * FROM tbl_templateObjects";
        templateObjects = DataLayer.SQLiteCallbQuary(sqlQuery);
        // Returns every row, inactive ones included, unlike GetTemplateObjects, which filters on
        // isActive=1.
        return templateObjects;
      }
      catch (Exception error)
      {
        //On Exception this log enter into the Local-Db, So here parameter is YES
        EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.GET_TEMPLATE_OBJECT_DATABASE, PrintLogs.YES.ToString());
        EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message.ToString());
      }
      return templateObjects;
    }
  }
}
