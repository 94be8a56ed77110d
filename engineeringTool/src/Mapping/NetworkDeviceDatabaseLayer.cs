/*
 * Builds SQL text for the tbl_networkDevice and tbl_networkDeviceObject tables by string
 * concatenation and runs it through DataLayer. Each Design...Query method returns one statement
 * that ends in a semicolon, so callers can join several into one batch for ExecuteBulkQuery. The
 * Insert and UpdateDetail wrappers do this for a single statement. Text values are put in single
 * quotes after their embedded quotes are doubled, and int parameters are written bare. Every
 * public method logs its exceptions and returns an empty string, a null table or -1 instead of
 * throwing.
 */
using System;
using System.Data;
using System.Globalization;
using engineeringTool.BusinessL;
using engineeringTool.Models;

namespace engineeringTool.Mapping
{
    //Singleton Class
    public class NetworkDeviceDatabaseLayer
    {
        /// <summary>
        /// Created on the first GetInstance call and shared from then on, including by
        /// NetworkDeviceSavingService.
        /// </summary>
        private static NetworkDeviceDatabaseLayer instance = null;
        public static NetworkDeviceDatabaseLayer GetInstance()
        {
            if (instance == null)
            {
                instance = new NetworkDeviceDatabaseLayer();
            }
            return instance;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal: O'Neil
        /// becomes O''Neil. Null returns null, and concatenation writes that as nothing, so the
        /// literal becomes ''.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Decides whether a string goes into SQL as a bare number or as a quoted string.
        /// </summary>
        private static string NumericLiteral(string value)
        {
            decimal parsed;
            // NumberStyles.Float allows surrounding spaces, a leading sign, a decimal point and an
            // exponent, so "1e3" and "-2.5" both count as numeric, while a thousands separator
            // such as "1,000" does not.
            if (value != null && decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                // The trim is needed because TryParse accepted the surrounding spaces; " 42 " is
                // written as 42.
                return value.Trim();
            }
            // Non-numeric text is quoted: abc becomes 'abc', and null becomes ''.
            return "'" + EscapeLiteral(value) + "'";
        }

        /// <summary>
        /// Builds one INSERT for tbl_networkDevice. The column list and the VALUES list are matched
        /// by position, so adding or moving a column means changing both in the same order.
        /// </summary>
        public string DesignNetworkDeviceInsertQuery(int networkDeviceType, string deviceClientId, string deviceName, string networkDeviceId, string manufacturer, string controllerType,
            string outstationNumber, string ipAddress, int portNumber, int lanNumber, int nodeNumber, string bacnetAddress,
            string deviceProperties, string createdBy, string siteId)
        {
            string insertQuery = string.Empty;
            try
            {
                insertQuery = "INSERT INTO tbl_networkDevice ";
                insertQuery += " (networkDeviceType";
                insertQuery += " ,deviceClientId";
                insertQuery += " ,deviceName";
                insertQuery += " ,networkDeviceId";
                insertQuery += " ,manufacturer";
                insertQuery += " ,controllerType";
                insertQuery += " ,outstationNumber";
                insertQuery += " ,ipAddress";
                insertQuery += " ,portNumber";
                insertQuery += " ,lanNumber";
                insertQuery += " ,nodeNumber";
                insertQuery += " ,bacnetAddress";
                insertQuery += " ,deviceProperties";
                insertQuery += " ,siteId";
                insertQuery += " ,createdDatetime";
                insertQuery += " ,createdBy)";
                insertQuery += " VALUES";
                // The int device type is written in quotes, so 1 becomes '1'. The update query
                // below compares it the same way.
                insertQuery += " ('" + networkDeviceType.ToString() + "'";
                insertQuery += " ,'" + EscapeLiteral(deviceClientId) + "'";
                // deviceName goes through Utilities.handleSingleQuotes instead of EscapeLiteral,
                // as objectName does in the object queries.
                insertQuery += " ,'" + Utilities.handleSingleQuotes(deviceName) + "'";
                // networkDeviceId is the one string column that may be written unquoted: 17 goes
                // in as 17, but D17 goes in as 'D17'.
                insertQuery += " , " + NumericLiteral(networkDeviceId) + "";
                insertQuery += " ,'" + EscapeLiteral(manufacturer) + "'";
                insertQuery += " ,'" + EscapeLiteral(controllerType) + "'";
                insertQuery += " ,'" + EscapeLiteral(outstationNumber) + "'";
                insertQuery += " ,'" + EscapeLiteral(ipAddress) + "'";
                // portNumber, lanNumber and nodeNumber are ints, so they are written bare with no
                // quoting.
                insertQuery += " , " + portNumber.ToString() + "";
                insertQuery += " , " + lanNumber.ToString() + "";
                insertQuery += " , " + nodeNumber.ToString() + "";
                insertQuery += " ,'" + EscapeLiteral(bacnetAddress) + "'";
                insertQuery += " ,'" + EscapeLiteral(deviceProperties) + "'";
                insertQuery += " ,'" + EscapeLiteral(siteId) + "'";
                // The creation time is taken here, when the text is built, not when the batch is
                // executed.
                insertQuery += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                // The closing semicolon is what lets NetworkDeviceSavingService append object
                // inserts to this string and run them as one batch.
                insertQuery += " ,'" + EscapeLiteral(createdBy) + "');";

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return insertQuery;
        }

        /// <summary>
        /// Changes only deviceName and deviceProperties. The row is found by device type, client id
        /// and site together, and every other column is left as it was.
        /// </summary>
        public string DesignNetworkDeviceUpdateDetailQuery(int networkDeviceType, string deviceClientId, string deviceName, string deviceProperties, string siteId)
        {
            string updateQuery = string.Empty;
            try
            {
                updateQuery = "UPDATE tbl_networkDevice SET "
                                 + " deviceName='" + Utilities.handleSingleQuotes(deviceName) + "'"
                                 + ",deviceProperties='" + EscapeLiteral(deviceProperties) + "'";
                updateQuery += " WHERE networkDeviceType" + "='" + networkDeviceType.ToString() + "'";
                updateQuery += " AND deviceClientId" + "='" + EscapeLiteral(deviceClientId) + "'";
                updateQuery += " AND siteId='" + EscapeLiteral(siteId) + "'"
                                 + ";";

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return updateQuery;
        }

        /// <summary>
        /// Builds one INSERT for tbl_networkDeviceObject, with columns and values matched by
        /// position. Only instanceNumber is written bare. presentValue, highLimit and lowLimit are
        /// stored as quoted text, not passed through NumericLiteral.
        /// </summary>
        public string DesignNetworkDeviceObjectInsertQuery(string deviceClientId, string objectClientId, string objectName, string objectType, int instanceNumber,
            string presentValue, string highLimit, string lowLimit, string units, string objectProperties, string createdBy, string siteId)
        {
            string objectInsertQuery = string.Empty;
            try
            {
                objectInsertQuery = "INSERT INTO tbl_networkDeviceObject ";
                objectInsertQuery += " (deviceClientId";
                objectInsertQuery += " ,objectClientId";
                objectInsertQuery += " ,objectName";
                objectInsertQuery += " ,objectType";
                objectInsertQuery += " ,instanceNumber";
                objectInsertQuery += " ,presentValue";
                objectInsertQuery += " ,highLimit";
                objectInsertQuery += " ,lowLimit";
                objectInsertQuery += " ,units";
                objectInsertQuery += " ,objectProperties";
                objectInsertQuery += " ,siteId";
                objectInsertQuery += " ,createdDatetime";
                objectInsertQuery += " ,createdBy)";
                objectInsertQuery += " VALUES";
                objectInsertQuery += " ('" + EscapeLiteral(deviceClientId) + "'";
                objectInsertQuery += " ,'" + EscapeLiteral(objectClientId) + "'";
                objectInsertQuery += " ,'" + Utilities.handleSingleQuotes(objectName) + "'";
                objectInsertQuery += " ,'" + EscapeLiteral(objectType) + "'";
                objectInsertQuery += " , " + instanceNumber.ToString() + "";
                objectInsertQuery += " ,'" + EscapeLiteral(presentValue) + "'";
                objectInsertQuery += " ,'" + EscapeLiteral(highLimit) + "'";
                objectInsertQuery += " ,'" + EscapeLiteral(lowLimit) + "'";
                objectInsertQuery += " ,'" + EscapeLiteral(units) + "'";
                objectInsertQuery += " ,'" + EscapeLiteral(objectProperties) + "'";
                objectInsertQuery += " ,'" + EscapeLiteral(siteId) + "'";
                objectInsertQuery += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "'";
                objectInsertQuery += " ,'" + EscapeLiteral(createdBy) + "');";

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return objectInsertQuery;
        }

        /// <summary>
        /// Rewrites the name, value, limits, units and properties of the object found by device
        /// client id, object client id and site. objectType and instanceNumber cannot be changed
        /// through this query.
        /// </summary>
        public string DesignNetworkDeviceObjectUpdateDetailQuery(string deviceClientId, string objectClientId,
            string objectName, string presentValue, string highLimit, string lowLimit, string units, string objectProperties, string siteId)
        {
            string objectUpdateQuery = string.Empty;
            try
            {
                objectUpdateQuery = " UPDATE tbl_networkDeviceObject SET "
                    + "objectName='" + Utilities.handleSingleQuotes(objectName) + "'"
                    + ", presentValue='" + EscapeLiteral(presentValue) + "'"
                    + ", highLimit='" + EscapeLiteral(highLimit) + "'"
                    + ", lowLimit='" + EscapeLiteral(lowLimit) + "'"
                    + ", units='" + EscapeLiteral(units) + "'"
                    + ", objectProperties='" + EscapeLiteral(objectProperties) + "'";
                objectUpdateQuery += " WHERE deviceClientId" + "='" + EscapeLiteral(deviceClientId) + "'";
                objectUpdateQuery += " AND objectClientId='" + EscapeLiteral(objectClientId) + "'";
                objectUpdateQuery += " AND siteId='" + EscapeLiteral(siteId) + "'"
                                 + ";";

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return objectUpdateQuery;
        }

        /// <summary>
        /// Builds the object insert and runs it on its own. It returns ExecuteBulkQuery's status,
        /// or -1 if building or running throws.
        /// </summary>
        public int NetworkDeviceObjectInsert(string deviceClientId, string objectClientId, string objectName, string objectType, int instanceNumber,
            string presentValue, string highLimit, string lowLimit, string units, string objectProperties, string createdBy, string siteId)
        {
            string objectInsertQuery = string.Empty;
            try
            {
                objectInsertQuery = DesignNetworkDeviceObjectInsertQuery(deviceClientId, objectClientId, objectName, objectType, instanceNumber,
          presentValue, highLimit, lowLimit, units, objectProperties, createdBy, siteId);
                return ExecuteBulkQuery(objectInsertQuery);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return -1;
        }


        /// <summary>
        /// Single-device version of the batch that NetworkDeviceSavingService builds. Only the
        /// device row is inserted, without any objects.
        /// </summary>
        public int NetworkDeviceInsert(int networkDeviceType, string deviceClientId, string deviceName, string networkDeviceId, string manufacturer,  string controllerType,
            string outstationNumber, string ipAddress, int portNumber, int lanNumber, int nodeNumber, string bacnetAddress,
            string deviceProperties, string createdBy, string siteId)
        {
            string mstpDeviceInsert = string.Empty;
            try
            {
                mstpDeviceInsert = DesignNetworkDeviceInsertQuery(networkDeviceType, deviceClientId, deviceName, networkDeviceId, manufacturer, controllerType,
           outstationNumber, ipAddress, portNumber, lanNumber, nodeNumber, bacnetAddress, deviceProperties, createdBy, siteId);
                return ExecuteBulkQuery(mstpDeviceInsert);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return -1;
        }

        /// <summary>
        /// Runs the detail update for one device and returns ExecuteBulkQuery's status, or -1 on an
        /// exception.
        /// </summary>
        public int NetworkDeviceUpdateDetail(int networkDeviceType, string deviceClientId, string deviceName, string deviceProperties, string siteId)
        {
            string mstpDeviceInsert = string.Empty;
            try
            {
                mstpDeviceInsert = DesignNetworkDeviceUpdateDetailQuery(networkDeviceType, deviceClientId, deviceName, deviceProperties, siteId);
                return ExecuteBulkQuery(mstpDeviceInsert);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return -1;
        }

        /// <summary>
        /// Runs the detail update for one object and returns ExecuteBulkQuery's status, or -1 on an
        /// exception.
        /// </summary>
        public int NetworkDeviceObjectUpdateDetail(string deviceClientId, string objectClientId,string objectName, 
            string presentValue, string highLimit, string lowLimit,string units, string objectProperties, string siteId)
        {
            string mstpObjectStatement = string.Empty;
            try
            {
                mstpObjectStatement = DesignNetworkDeviceObjectUpdateDetailQuery(deviceClientId, objectClientId,
              objectName, presentValue, highLimit, lowLimit, units, objectProperties, siteId);
                return ExecuteBulkQuery(mstpObjectStatement);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return -1;
        }

        /// <summary>
        /// Returns every device row for the site, or null if the query throws. The inline Replace
        /// quotes the value the same way EscapeLiteral does.
        /// </summary>
        public DataTable GetNetworkDevice(string siteId)
        {
            DataTable networkDevices = null;
            try
            {
                string getMStpQuersy = "SELECT * FROM tbl_networkDevice WHERE siteId='" + siteId?.Replace("'", "''") + "'";
                networkDevices = DataLayer.SQLiteCallbQuary(getMStpQuersy);
                
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return networkDevices;
        }

        /// <summary>
        /// Arguments are siteId first and then deviceClientId; the matching GetNetworkDeviceObject
        /// overload takes them the other way round.
        /// </summary>
        public DataTable GetNetworkDevice(string siteId, string deviceClientId)
        {
            DataTable networkDevice = null;
            try
            {
                string getMStpQuersy = "SELECT * FROM tbl_networkDevice WHERE deviceClientId='" + deviceClientId?.Replace("'", "''") + "' AND siteId='" + siteId?.Replace("'", "''") + "'";
                networkDevice = DataLayer.SQLiteCallbQuary(getMStpQuersy);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return networkDevice;
        }

        public DataTable GetNetworkDeviceObject(string siteId)
        {
            DataTable networkObjects = null;
            try
            {
                string getMStpObjectQuersy = "SELECT * FROM tbl_networkDeviceObject WHERE siteId='" + siteId?.Replace("'", "''") + "'";
                networkObjects = DataLayer.SQLiteCallbQuary(getMStpObjectQuersy);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return networkObjects;
        }

        /// <summary>
        /// Arguments are deviceClientId first and then siteId, the reverse of the two-argument
        /// GetNetworkDevice.
        /// </summary>
        public DataTable GetNetworkDeviceObject(string deviceClientId,string siteId)
        {
            DataTable networkObjects = null;
            try
            {
                string getMStpObjectQuersy = "SELECT * FROM tbl_networkDeviceObject WHERE deviceClientId='" + deviceClientId?.Replace("'", "''") + "' AND siteId='" + siteId?.Replace("'", "''") + "'"; 
                networkObjects = DataLayer.SQLiteCallbQuary(getMStpObjectQuersy);
                
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return networkObjects;
        }


        /// <summary>
        /// Runs one or more semicolon-separated statements in a single DataLayer call. An empty
        /// string returns -1 without reaching the database. A null string throws on Length, is
        /// logged, and also returns -1. Otherwise the value from SQLiteCallbQuaryWithBoolStatus is
        /// passed back unchanged.
        /// </summary>
        public int ExecuteBulkQuery(string bulkQuery)
        {
            int status = -1;
            try
            {
                if (bulkQuery.Length > 0)
                {
                    status = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return status;
        }
        



    }
}
