/*
 * Builds the local SQLite database file the first time the tool runs and hands out connections to
 * it. DatabaseCreate calls CreateSqliteDatabase, which acts only when the file is missing: it
 * creates the file, then sends each private script method's SQL through RunScript to
 * DataLayer.SQLiteCallbQuaryWithBoolStatus. When creation fails, DatabaseCreate asks the user on
 * the UI thread whether to carry on. CreateJobTables runs a subset of the same CREATE TABLE
 * scripts on its own. Config opens connections to the same file, found from Utilities.GetDbPath
 * and FixStrings.DATABASE_NAME; ConnectionString instead takes the file name from the DATABASE app
 * setting.
 */
namespace engineeringTool.BusinessL
{
    using System;
    using System.Data.SQLite;
    using System.IO;
    using System.Windows;
    using System.Windows.Threading;
    using engineeringTool.Controls;
    using engineeringTool.Models;
    using engineeringTool.Views;
    using log4net;
    using Xceed.Wpf.AvalonDock;

    /// <summary>
    /// Holds no instance state: every member is static, and the only field is the database file
    /// name. The CREATE TABLE scripts below rely on SQLite's type affinity rules. Any nvarchar(n)
    /// or TEXT column gets TEXT affinity, and its length is never enforced. An int column gets
    /// INTEGER affinity. A long column matches no keyword rule, so it gets NUMERIC affinity.
    /// Comparisons depend on these: a value in a TEXT column sorts character by character, so '100'
    /// comes before '20'.
    /// </summary>
    public class BusinessLayer
    {
        #region MemberVariables

        /// <summary>
        /// Read once when the class is initialized. CreateSqliteDatabase joins it to
        /// Utilities.GetDbPath(). Config.SqLiteConnectionString appends the same FixStrings value
        /// to the same folder, so the file that is created and the file that is opened are the
        /// same.
        /// </summary>
        private static string dbName = FixStrings.DATABASE_NAME;

        #endregion

        #region UserFunction
        /// <summary>
        /// Database Creation
        /// <param name="engineeringToolView">engineeringTool view instance</param>

        public static void DatabaseCreate(EngineeringToolView engineeringToolView)
        {
            // CreateSqliteDatabase returns false in two cases: it caught an exception, or the new
            // file is still zero bytes after all the scripts. A file that already existed counts
            // as success, and its tables are not inspected.
            if (!CreateSqliteDatabase())
            {
                // Dispatcher.Invoke runs the delegate synchronously on the UI thread and blocks
                // the calling thread until the dialog is answered. This lets DatabaseCreate be
                // called from a worker thread and still show the message box. Called from the UI
                // thread, the delegate simply runs in place.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                {
                    // Only a No answer closes the view. Yes leaves the window open without a
                    // usable database, and DatabaseCreate makes no second attempt at creating it.
                    if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, FixStrings.UnableToCreateLocalDatabaseString, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Asterisk) == System.Windows.MessageBoxResult.No)
                    {
                        // Close the current engineeringTool view.
                        engineeringToolView.Close();
                    }
                }));
            }
        }

        /// <summary>
        /// Creates, for DatabaseLayer.CreateDatabase, the tables of these scripts that the jobs still
        /// use. Its tbl_containers and tbl_templateObjects also carry the TableService columns.
        /// </summary>
        public static void CreateJobTables()
        {
            // Runs thirteen of the script methods that CreateSqliteDatabase also uses, in array
            // order. None of the scripts declares a foreign key, so the order carries no schema
            // dependency. Each one is a plain CREATE TABLE without IF NOT EXISTS, so SQLite
            // rejects any whose table already exists; how that shows up depends on
            // DataLayer.SQLiteCallbQuaryWithBoolStatus. tbl_networkDeviceObject, tbl_User,
            // tbl_Site and the other setup-only tables are not in this list.
            foreach (string script in new[] { DatabaseCategoryScript(), DatabaseTemplateObjectScript(), DatabaseNetworkDevicesScript(), DatabaseDefaultContainerAggregationScript(), DatabaseMappedSentinellCategoriesScript(), DatabaseMappedSentinellCategoriesObjectScript(), DatabaseMappedSentinellsScript(), DatabaseMappedSentinellSubCategoriesScript(), DatabaseSentinellScript(), DatabaseCompanyDetailsScript(), DatabaseIpToolDeviceScript(), DatabaseItemAggregationScript(), DatabaseObjectIcon() })
            {
                // The returned code is discarded, and the loop goes on to the next script whatever
                // the result was.
                RunScript(script);
            }
        }

        /// <summary>
        /// Run Script for creating tables
        /// <param name="sqlScript">String</param>
        /// </summary>
        public static int RunScript(string sqlScript)
        {
            int executeScriptResult = 0;
            // The whole script goes to DataLayer as one SQL string, and its integer result is
            // returned unchanged. What that integer means is decided by
            // SQLiteCallbQuaryWithBoolStatus. RunScript is public, so callers outside this class
            // can send any SQL through the same path.
            executeScriptResult = DataLayer.SQLiteCallbQuaryWithBoolStatus(sqlScript);
            return executeScriptResult;
        }

        #endregion

        #region PrivateFunction
        /// <summary>
        /// Create SQLite Database
        /// </summary>
        /// <returns>bool value</returns>
        private static bool CreateSqliteDatabase()
        {
            // Starts as false so that the path through the catch block reports failure.
            bool checkDatabaseCreated = false;
            try
            {
                string databaseLocation = Utilities.GetDbPath();
                var newDatabaseLocation = System.IO.Path.Combine(databaseLocation, dbName);
                // The schema is built only when the file does not exist. An existing file, even
                // one that lacks some tables, goes straight to returning true. As a result, a
                // table added to the scripts below never reaches a database file that was created
                // earlier.
                if (!System.IO.File.Exists(newDatabaseLocation))
                {
                    // CreateFile leaves a zero-length file. SQLite writes its header and pages
                    // only when the first table is created, and the length check after the scripts
                    // relies on that.
                    SQLiteConnection.CreateFile(newDatabaseLocation);
                    int checkSuccessStatus = 0;

                    // Order matters in one place only. The tbl_User insert from
                    // DatabaseInsertValueSiteScript must run after DatabaseUserScript has created
                    // that table. Every other script is an independent CREATE TABLE with no
                    // foreign keys.
                    checkSuccessStatus = RunScript(DatabaseCategoryScript());
                    checkSuccessStatus = RunScript(DatabaseNetworkDevicesScript());
                    // tbl_networkDeviceObject is created only on this path; CreateJobTables does
                    // not include it.
                    checkSuccessStatus = RunScript(DatabaseNetworkDevicesObjectScript());
                    checkSuccessStatus = RunScript(DatabaseDefaultContainerAggregationScript());
                    checkSuccessStatus = RunScript(DatabaseMappedSentinellCategoriesScript());
                    checkSuccessStatus = RunScript(DatabaseMappedSentinellCategoriesObjectScript());
                    checkSuccessStatus = RunScript(DatabaseMappedSentinellsScript());
                    checkSuccessStatus = RunScript(DatabaseMappedSentinellSubCategoriesScript());
                    checkSuccessStatus = RunScript(DatabaseSentinellScript());
                    // From here down to DatabaseAPICalling, every script except
                    // DatabaseCompanyDetailsScript, DatabaseIpToolDeviceScript,
                    // DatabaseItemAggregationScript and DatabaseTemplateObjectScript runs only
                    // when the file is first created; CreateJobTables does not run them.
                    checkSuccessStatus = RunScript(DatabaseSiteScript());
                    checkSuccessStatus = RunScript(DatabaseUserScript());
                    // Despite its name, this adds one row to tbl_User rather than creating a
                    // table. It is the only script in the setup that writes data.
                    checkSuccessStatus = RunScript(DatabaseInsertValueSiteScript());
                    // Despite its name, this creates the tbl_actionLogs table and inserts no rows.
                    checkSuccessStatus = RunScript(DatabaseInsertActionLogScript());
                    checkSuccessStatus = RunScript(DatabaseSiteDetailsScript());
                    checkSuccessStatus = RunScript(DatabaseCompanyDetailsScript());
                    checkSuccessStatus = RunScript(DatabaseMelvobexMappingDataScript());
                    checkSuccessStatus = RunScript(DatabaseLogsScript());
                    checkSuccessStatus = RunScript(DatabaseConfigUrlScript());
                    checkSuccessStatus = RunScript(DatabaseConfigurationDataScript());
                    checkSuccessStatus = RunScript(DatabaseIpToolDeviceScript());
                    checkSuccessStatus = RunScript(DatabaseAggregationScript());
                    checkSuccessStatus = RunScript(DatabaseItemAggregationScript());
                    checkSuccessStatus = RunScript(DatabaseTemplateAggregationScript());
                    checkSuccessStatus = RunScript(DatabaseObjectTypeConfigurationDataScript());
                    checkSuccessStatus = RunScript(DatabaseUnitTypeScript());
                    checkSuccessStatus = RunScript(DatabaseTemplateObjectScript());
                    checkSuccessStatus = RunScript(DatabaseAPICalling());
                    checkSuccessStatus = RunScript(DatabaseObjectIcon());
                    // The size is read after all the scripts have run. A length of zero means no
                    // CREATE TABLE ever reached this file, so the method reports failure. Any
                    // nonzero size passes, even if only some of the scripts took effect.
                    FileInfo myfile = new System.IO.FileInfo(newDatabaseLocation);
                    if (myfile.Length == 0)
                    {
                        return false;
                    }
                }
                // Reached both after a successful build and when the file was already present.
                checkDatabaseCreated = true;
                return checkDatabaseCreated;
            }
            catch (Exception ex)
            {
                // A failure is logged twice. The print log gets the fixed DATABASE_SCRIPT_FAILED
                // text, and the regular log gets the exception message. Anything thrown inside the
                // try block lands here, whether from GetDbPath, CreateFile, RunScript or FileInfo.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DATABASE_SCRIPT_FAILED, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
            // Only the catch path reaches this return, and it returns false.
            return checkDatabaseCreated;
        }

        /// <summary>
        /// DatabaseNetworkDevicesScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseNetworkDevicesScript()
        {
            // id is an INTEGER PRIMARY KEY, which aliases SQLite's rowid and is assigned
            // automatically when an insert leaves it out. Both this table and
            // tbl_networkDeviceObject carry a deviceClientId column, but no constraint makes them
            // match. portNumber, lanNumber and nodeNumber are int and compare as numbers.
            // ipAddress and outstationNumber are text.
            string script = @"CREATE TABLE tbl_networkDevice(
            id   INTEGER PRIMARY KEY ,
            networkDeviceType  int  NULL,
            deviceName   nvarchar (200) NULL,
            deviceClientId nvarchar (100) NULL,
            networkDeviceId int  NULL,
            manufacturer nvarchar (100) NULL,
            controllerType nvarchar (100) NULL,
            outstationNumber nvarchar (100) NULL,
            ipAddress nvarchar (100) NULL,
            portNumber int  NULL,
            lanNumber int  NULL,
            nodeNumber int  NULL,
            bacnetAddress TEXT NULL,
            deviceProperties TEXT NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL,
            siteId   nvarchar (50) NULL)";
            return script;
        }

        /// <summary>
        /// DatabaseNetworkDevicesObjectScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseNetworkDevicesObjectScript()
        {
            // presentValue, highLimit and lowLimit are nvarchar, so they have TEXT affinity and
            // compare as strings: a highLimit of '100' sorts before '20'. instanceNumber is int
            // and compares numerically. objectProperties is unbounded TEXT.
            string script = @"CREATE TABLE tbl_networkDeviceObject(
            id   INTEGER PRIMARY KEY ,
            deviceClientId  nvarchar (200) NULL,
            objectClientId  nvarchar (200) NULL,
            objectName   nvarchar (200) NULL,
            objectType nvarchar (100) NULL,
            instanceNumber int  NULL,
            presentValue nvarchar (100) NULL,
            highLimit nvarchar (100) NULL,
            lowLimit nvarchar (100) NULL,
            units nvarchar (100) NULL,
            objectProperties TEXT NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL,
            siteId   nvarchar (50) NULL)";
            return script;
        }

        /// <summary>
        /// Database Melvobex Mapping Data Script
        /// </summary>
        /// <returns>Script</returns>
        private static string DatabaseMelvobexMappingDataScript()
        {
            // createdDatetime is nvarchar here, so a number written into it is kept as text and
            // sorts character by character. The long timestamp columns of most other tables have
            // NUMERIC affinity instead. mappingData and the query column are unbounded TEXT.
            string script = @"CREATE TABLE tbl_melvobexMapping (
            id   INTEGER PRIMARY KEY ,
            mappingData   TEXT NULL,
            containerAndTemplateObjectQuery TEXT NULL,
            description   TEXT NULL,
            name   TEXT NULL,
            createdDatetime   nvarchar (50) NULL,
            createdBy   nvarchar (50) NULL,
            siteId   nvarchar (50) NULL) ";
            return script;
        }

        /// <summary>
        /// Database Configuration Datavalue Script
        /// </summary>
        /// <returns>Script</returns>
        private static string DatabaseConfigurationDataScript()
        {
            // Each row holds one serverUrl. The table has no siteId or userId column, so nothing
            // in the schema ties a URL to a site or a user.
            string script = @"CREATE TABLE tbl_configurations (
            id   INTEGER PRIMARY KEY ,
            serverUrl   TEXT NULL,
            createdDatetime   nvarchar (50) NULL,
            createdBy   nvarchar (50) NULL) ";
            return script;
        }


        /// <summary>
        /// DatabaseObjectTypeConfigurationDataScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseObjectTypeConfigurationDataScript()
        {
            // isChecked is the only column besides id with INTEGER affinity; all the other
            // columns, including the update timestamps, are nvarchar and therefore text. The
            // 50-character sizes are declarations only, because SQLite does not enforce nvarchar
            // lengths.
            string script = @"CREATE TABLE tbl_scanableObjectType (
            id   INTEGER PRIMARY KEY ,
            name   nvarchar (50) NULL,
            value   nvarchar (50) NULL,
            tooltip   nvarchar (50) NULL,
            isChecked   int NULL,
            createdDatetime   nvarchar (50) NULL,
            createdBy   nvarchar (50) NULL,
            updatedDatetime nvarchar(50) NULL,
            updatedBy nvarchar(50) NULL) ";
            return script;
        }

        /// <summary>
        /// DatabaseCategoryScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseCategoryScript()
        {
            // Only containerId, containerClientId and containerName are NOT NULL, so an insert
            // that omits any of them fails. The aggregation settings sit inline next to the int
            // aggregationTypeId, and all of them are text apart from that id. parentContainerId
            // and the parent template columns refer to other rows by value only, with no foreign
            // key. The blank lines inside the literal are whitespace that SQLite ignores.
            string script = @"CREATE TABLE   tbl_containers (
                                                id   INTEGER PRIMARY KEY,
                                                containerId   nvarchar (50) NOT NULL,
                                                containerClientId   nvarchar (50) NOT NULL,
	                         
                                                containerName nvarchar (150) NOT NULL,
                                                parentContainerId nvarchar (50) NULL,

                                                templateClientId nvarchar (50)  NULL,
                                                templateId  nvarchar (50)  NULL,
                             
                                                descriptions   TEXT  NULL,
                                                comment   TEXT  NULL,

                                                containerType   nvarchar (50) NULL,
                                                types   nvarchar (50) NULL,

                                                isActive   int  NULL,

                                                isDefaultAggregation   int  NULL,

                                                aggregationTypeId   int NULL,
                                                aggregationMatchValue    nvarchar (50)  NULL,
                                                aggregationPlusPercentage    nvarchar (50) NULL,
                                                aggregationMinusPercentage    nvarchar (50) NULL,
                                                aggregationDelayTime    nvarchar (50) NULL,
                                                aggregationOperatorType   nvarchar (50)  NULL,

                                                createdDatetime   long  NULL,
                                                createdBy   nvarchar (50) NULL,
                                                updatedDatetime   long  NULL,
                                                updatedBy   nvarchar (50) NULL,
                                                siteId   nvarchar (50) NULL,
                                                companyId  nvarchar (50) NULL,
                                                parentContainerName nvarchar(250) NULL,
                                                parentTemplateClientId nvarchar(50) NULL,
                                                parentTemplateId nvarchar(50) NULL,
                                                systemType  nvarchar(50) NULL,
                                                status int NULL)";
            return script;
        }

        /// <summary>
        /// DatabaseDefaultContainerAggregationScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseDefaultContainerAggregationScript()
        {
            // Linked to a container only through the text in containerClientId. matchValue, the
            // two percentage columns and delayTime are nvarchar, so a percentage such as '5.5' is
            // stored as text and must be parsed by whoever reads it. Of the aggregation settings,
            // only typeId has INTEGER affinity.
            string script = @" CREATE TABLE   tbl_defaultContainerAggregation (
                                            id  INTEGER PRIMARY KEY,
                                            containerClientId   nvarchar (150) NULL,
                                            typeId   int NULL,
                                            matchValue    nvarchar (50)  NULL,
                                            plusPercentage    nvarchar (50) NULL,
                                            minusPercentage    nvarchar (50) NULL,
                                            delayTime    nvarchar (50) NULL,
                                            operators   nvarchar (50)  NULL,
                                            priority   nvarchar (50)  NULL,
                                            companyId   nvarchar (50) NULL,
                                            siteId   nvarchar (50) NULL,
                                            isActive   int  NULL,
                                            createdDatetime   long  NULL,
                                            createdBy   nvarchar (50) NULL) ";

            return script;
        }
     
        /// <summary>
        /// DatabaseMappedSentinellCategoriesScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseMappedSentinellCategoriesScript()
        {
            // melvobexId and containerId are required. Every other column may be null.
            string script = @"CREATE TABLE   tbl_melvobexContainersMapping (
            id   INTEGER PRIMARY KEY,
            melvobexId   nvarchar (50) NOT NULL,
            containerId   nvarchar (50) NOT NULL,
            isDefaultAggregation int null,
            isActive   int  NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL,
            updatedDatetime   long  NULL,
            updatedBy   nvarchar (50) NULL,
            companyId   nvarchar (50) NULL,
            siteId   nvarchar (50) NULL)";
            // No uniqueness is declared, so the same melvobexId and containerId pair can be stored
            // more than once.
            return script;
        }


        /// <summary>
        /// DatabaseMappedSentinellCategoriesObjectScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseMappedSentinellCategoriesObjectScript()
        {
            // melvobexId and containerId are the only NOT NULL columns. Limits, present value and
            // the o-prefixed settings are all text, so numeric comparison has to happen after
            // reading them.
            string script = @"CREATE TABLE   tbl_melvobexContainerObjectMapping(
                            id   INTEGER PRIMARY KEY,
                            serverMappedId   nvarchar (50) NULL,
                            objectClientId   nvarchar (50) NULL,
                            melvobexObjectMappedClientId   nvarchar (50) NULL,
                            melvobexId   nvarchar (50) NOT NULL,
                            containerId   nvarchar (50) NOT NULL,
                            instanceId   nvarchar (50)  NULL,
                            objectName   nvarchar (500)  NULL,
                            modifiedObjectName   nvarchar (500)  NULL,
                            objectType   nvarchar (50) NULL,
                            maxValue   nvarchar (50) NULL,
                            minValue   nvarchar (50) NULL,
                            presentValue   nvarchar (50) NULL,
                            units   nvarchar (50) NULL,
                            isUsed    int  NULL,
                            isActive   int  NULL,
                            createdDatetime   long  NULL,
                            createdBy   nvarchar (50) NULL,
                            updatedDatetime   long  NULL,
                            updatedBy   nvarchar (50) NULL,
                            companyId   nvarchar (50) NULL,
                            siteId   nvarchar (50) NULL,
                            deviceId   nvarchar (50) NULL,
                            ip   nvarchar (50) NULL,
                            portNo   nvarchar (50) NULL,
                            unitCategoryId    nvarchar (50) NULL,
                            objectControllerType nvarchar (50) NULL,
                            unitId   nvarchar (50)  NULL,
                            conversionValue    nvarchar (50) NULL,
                            energyType   nvarchar (50)  NULL,
                            oMinValue    nvarchar (50) NULL,
                            oMaxValue   nvarchar (50)  NULL,
                            oIncrementValue    nvarchar (50) NULL,
                            oDecimalPlace   nvarchar (50)  NULL,
                            oIsReadOnly   nvarchar (50)  NULL,
                            objectIconId nvarchar(250) NULL,
                            jsonClassOfObjectProperties Text NULL,
                            templateClientId  nvarchar (50) NULL,
                            jsonAllObjectProperties Text NULL)";
            // Neither objectClientId nor the melvobexId and containerId pair is unique, so
            // duplicate rows are accepted. The two JSON columns are plain TEXT, and SQLite stores
            // whatever text they are given without checking it.
            return script;
        }

        /// <summary>
        /// DatabaseMappedSentinellsScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseMappedSentinellsScript()
        {
            // Only melvobexId is required. deviceScanTime has numeric affinity like the other long
            // columns.
            string script = @"CREATE TABLE   tbl_melvobexDeviceMapping (
            id   INTEGER PRIMARY KEY,
            melvobexId   nvarchar (50) NOT NULL,
            deviceScanTime  long  NULL,
            isActive   int  NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL,
            updatedDatetime   long  NULL,
            updatedBy   nvarchar (50) NULL,
            companyId   nvarchar (50) NULL,
            siteId   nvarchar (50) NULL)";
            // melvobexId is not unique, so one device id can have several rows here.
            return script;
        }

        /// <summary>
        /// DatabaseMappedSentinellSubCategoriesScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseMappedSentinellSubCategoriesScript()
        {
            // melvobexId, parentContainerId and subContainerId are all NOT NULL, so a row always
            // names both containers.
            string script = @"CREATE TABLE tbl_melvobexSubContainerMapping (
            id   INTEGER PRIMARY KEY,
            melvobexId   nvarchar (50) NOT NULL,
            parentContainerId   nvarchar (50) NOT NULL,
            subContainerId   nvarchar (50) NOT NULL,
            isDefaultAggregation int null,
            isActive   int  NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL,
            updatedDatetime   long  NULL,
            updatedBy   nvarchar (50) NULL,
            companyId   nvarchar (50) NULL,
            siteId   nvarchar (50) NULL)";
            // The three ids are not unique together, so the same parent and sub container pair can
            // be stored twice for one melvobexId.
            return script;
        }

        /// <summary>
        /// DatabaseSentinellScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseSentinellScript()
        {
            // sentinellId, sentinellClientId and name must be present on every insert. port is
            // nvarchar, so a port written as 8080 comes back as text and compares as a string. sId
            // is optional.
            string script = @"CREATE TABLE   tbl_Sentinell (
            id   INTEGER PRIMARY KEY,
            sentinellId  nvarchar (50) NOT NULL,
            sentinellClientId  nvarchar (50) NOT NULL,
            sId nvarchar (50)  NULL,
            name   nvarchar (50) NOT NULL,
            password   nvarchar (10000)  NULL,
            description  TEXT  NULL,
            comments  TEXT  NULL,
            locations   nvarchar (100)  NULL,
            ipAddress   nvarchar (100)  NULL,
            port  nvarchar (50)  NULL,
            macAddress  nvarchar (50)  NULL,
            serverUrl   nvarchar (100)  NULL,
            isActive   int  NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL,
            updatedDatetime   long  NULL,
            updatedBy   nvarchar (50) NULL,
            type   nvarchar (50) NULL,
            companyId   nvarchar (50) NULL,
            siteId   nvarchar (50) NULL)";
            return script;
        }

        /// <summary>
        /// DatabaseSiteScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseSiteScript()
        {
            // All four company and site fields are NOT NULL, so a row cannot be saved without both
            // the ids and both the names. companyName declares 250 characters, but SQLite stores
            // longer text as well.
            string script = @"CREATE TABLE   tbl_Site (
            id   INTEGER PRIMARY KEY,
            companyId   nvarchar (50) NOT NULL,
            companyName   nvarchar (250) NOT NULL,
            siteId   nvarchar (50) NOT NULL,
            siteName   nvarchar (150) NOT NULL,
            isActive   int  NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL,
            updatedDatetime   long  NULL,
            updatedBy   nvarchar (50) NULL)";
            return script;
        }

        /// <summary>
        /// Builds tbl_unitTypes, which keeps its unit data in the single TEXT column unitJson
        /// instead of spreading it over typed columns. The table has no site or user column.
        /// </summary>
        private static string DatabaseUnitTypeScript()
        {
            string script = @"CREATE TABLE  tbl_unitTypes (
            id   INTEGER PRIMARY KEY,
            unitJson   TEXT NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL)";
            return script;
        }

        /// <summary>
        /// DatabaseUserScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseUserScript()
        {
            // createdDatetime and updatedDatetime are nvarchar here, so unlike the long timestamps
            // of most tables they have TEXT affinity. The seed insert leaves both NULL. isActive
            // and isRemember are int flags, and the seed row sets them to 1 and 0.
            string script = @"CREATE TABLE   tbl_User (
            id  INTEGER PRIMARY KEY,
            userId   nvarchar (50) NULL,
            userName   nvarchar (50) NULL,
            loginToken   text NULL,
            email   nvarchar (250) NULL,
            password   nvarchar (50) NULL,
            userImage   Text NULL,
            isActive   int  NULL,
            isRemember   int  NULL,
            createdDatetime   nvarchar (50)  NULL,
            createdBy   nvarchar (50) NULL,
            updatedDatetime   nvarchar (50)  NULL,
            updatedBy   nvarchar (50) NULL) ";
            return script;
        }

        /// <summary>
        /// DatabaseLogsScript
        /// </summary>
        /// <returns>Script</returns>
        private static string DatabaseLogsScript()
        {
            // sources and message are unbounded TEXT. No code in this class writes to this table,
            // and it is separate from the EtLogs output used in the catch blocks.
            string script = @"CREATE TABLE   tbl_logs (
            id  INTEGER PRIMARY KEY,
            sources   TEXT NULL,
            message   TEXT NULL,
            isActive   int  NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL) ";
            return script;
        }

        /// <summary>
        /// DatabaseAggregationScript
        /// </summary>
        /// <returns>Script</returns>
        private static string DatabaseAggregationScript()
        {
            // Shares the aggregation columns of tbl_defaultContainerAggregation, but is keyed by
            // objectId, melvobexDeviceId, serverId and clientId. It has no priority or companyId
            // column. Only CreateSqliteDatabase creates it.
            string script = @" CREATE TABLE  tbl_aggregation (
                                            id  INTEGER PRIMARY KEY,
                                            objectId    nvarchar (150) NULL,
                                            melvobexDeviceId    nvarchar (150) NULL,
                                            serverId    nvarchar (150) NULL,
                                            clientId    nvarchar (150) NULL,
                                            typeId   int NULL,
                                            matchValue    nvarchar (50)  NULL,
                                            plusPercentage    nvarchar (50) NULL,
                                            minusPercentage    nvarchar (50) NULL,
                                            delayTime    nvarchar (50) NULL,
                                            operators   nvarchar (50)  NULL,
                                            isActive   int  NULL,
                                            siteId    nvarchar (100)  NULL,
                                            createdDatetime   long  NULL,
                                            createdBy   nvarchar (50) NULL) ";

            return script;
        }

        /// <summary>
        /// DatabaseItemAggregationScript
        /// </summary>
        /// <returns>Script</returns>
        private static string DatabaseItemAggregationScript()
        {
            // Adds itemType and the int defaultAggregation to the shared aggregation columns.
            // objectId, containerId and deviceId are all nullable, so a row can point at any of
            // the three or at none.
            string script = @" CREATE TABLE  tbl_itemAggregation (
                                            id  INTEGER PRIMARY KEY,
                                            objectId    nvarchar (150) NULL,
                                            containerId    nvarchar (150) NULL,
                                            deviceId    nvarchar (150) NULL,
                                            itemType    nvarchar (150) NULL,
                                            typeId   int NULL,
                                            matchValue    nvarchar (50)  NULL,
                                            plusPercentage    nvarchar (50) NULL,
                                            minusPercentage    nvarchar (50) NULL,
                                            delayTime    nvarchar (50) NULL,
                                            operators   nvarchar (50)  NULL,
                                            priority   nvarchar (50)  NULL,
                                            defaultAggregation   int  NULL,
                                            companyId   nvarchar (50)  NULL,
                                            siteId   nvarchar (50)  NULL,
                                            isActive   int  NULL,
                                            createdDatetime   long  NULL,
                                            createdBy   nvarchar (50) NULL) ";

            return script;
        }

        /// <summary>
        /// DatabaseTemplateAggregationScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseTemplateAggregationScript()
        {
            // Matches tbl_itemAggregation apart from the missing deviceId and defaultAggregation
            // columns, so a row can point only at an object or a container.
            string script = @" CREATE TABLE  tbl_templateAggregation (
                                            id  INTEGER PRIMARY KEY,
                                            objectId    nvarchar (150) NULL,
                                            containerId    nvarchar (150) NULL,
                                            
                                            itemType    nvarchar (150) NULL,
                                            typeId   int NULL,
                                            matchValue    nvarchar (50)  NULL,
                                            plusPercentage    nvarchar (50) NULL,
                                            minusPercentage    nvarchar (50) NULL,
                                            delayTime    nvarchar (50) NULL,
                                            operators   nvarchar (50)  NULL,
                                            priority   nvarchar (50)  NULL,

                                            companyId   nvarchar (50)  NULL,
                                            siteId   nvarchar (50)  NULL,
                                            isActive   int  NULL,
                                            createdDatetime   long  NULL,
                                            createdBy   nvarchar (50) NULL) ";

            return script;
        }

        /// <summary>
        /// DatabaseInsertValueSiteScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseInsertValueSiteScript()
        {

            // The column list is explicit and leaves out id, so SQLite assigns it, which gives 1
            // in a freshly created table. The four audit columns are written as explicit NULLs,
            // and isActive and isRemember are set to 1 and 0.
            string script = @"INSERT  INTO tbl_User  (userId ,  userName ,  email ,  password ,  isActive ,  createdDatetime ,  createdBy ,  updatedDatetime ,  updatedBy , isRemember ) VALUES ('1180', 'Jane Doe', 'jane.doe@mail.example', 'admin', 1, NULL, NULL, NULL, NULL,0)";
            return script;
        }

        /// <summary>
        /// DatabaseInsertActionLogScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseInsertActionLogScript()
        {
            // response and message declare a length of 100000, which SQLite ignores; both simply
            // have TEXT affinity. userId is free text with no link to tbl_User.
            string script = @"CREATE TABLE tbl_actionLogs (
            id  INTEGER PRIMARY KEY,
            userId   nvarchar (50) NULL,
            requestId   nvarchar (150) NULL,
            methods   nvarchar (50) NULL,
            response   nvarchar (100000) NULL,
            message   nvarchar (100000) NULL,
            isActive   int  NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL) ";
            return script;
        }

        /// <summary>
        /// DatabaseSiteDetailsScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseSiteDetailsScript()
        {
            // Holds one siteList text value per row next to a userId. The declared size of
            // 10000000 is not enforced, so SQLite's own maximum string length is the only real
            // limit. userId is not unique, so several rows per user are possible.
            string script = @"CREATE TABLE tbl_siteList(
            id  INTEGER PRIMARY KEY,
            userId   nvarchar (50) NULL,
            siteList   nvarchar (10000000) NULL,
            isActive   int  NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL,
            updatedDatetime   long  NULL,
            updatedBy   nvarchar (50) NULL) ";
            return script;
        }

        /// <summary>
        /// DatabaseCompanyDetailsScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseCompanyDetailsScript()
        {
            // Same shape as tbl_siteList, with companyDetails in place of siteList. This table is
            // also created by CreateJobTables; tbl_siteList is not.
            string script = @"CREATE TABLE tbl_companyDetails(
            id  INTEGER PRIMARY KEY,
            userId   nvarchar (50) NULL,
            companyDetails   nvarchar (10000000) NULL,
            isActive   int  NULL,
            createdDatetime   long  NULL,
            createdBy   nvarchar (50) NULL,
            updatedDatetime   long  NULL,
            updatedBy   nvarchar (50) NULL) ";
            return script;
        }

        /// <summary>
        /// DatabaseIpToolDeviceScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseIpToolDeviceScript()
        {
            // Most settings come in pairs: a value column followed by an int column carrying the
            // same name with an is prefix. Examples are delayTime and isDelayTime, and service and
            // isService. isBaseUrl covers both base URL columns. The schema does not tie a value
            // to its flag, so writing one does not change the other. portNumber and hasVerified
            // are int.
            string script = @"CREATE TABLE tbl_ipToolDevice(
                                                id  INTEGER PRIMARY KEY,
                                                userId   nvarchar (50) NULL,
                                                hostName   nvarchar (200) NULL,
                                                ipAddress   nvarchar (200) NULL,
                                                modifiedIp  nvarchar (200) NULL,
                                                macAddress   nvarchar (200) NULL,
                                                portNumber int NULL,

                                                userName   nvarchar (50) NULL,
                                                password   nvarchar (50) NULL,
                                                hasVerified int NULL,

                                                baseUrlForLogin   nvarchar (500) NULL,
                                                baseUrlForEdge   nvarchar (500) NULL,
                                                isBaseUrl int null,

                                                delayTime   nvarchar (500) NULL,
                                                isDelayTime int null,

                                                inactiveTime   nvarchar (500) NULL,
                                                isInactiveTime int null,

                                                mappingData   text NULL,
                                                isMappingData int null,

                                                configurations   text NULL,
                                                isConfigurations int null,
 
                                                service int NULL,
                                                isService int null,

                                                deviceName nvarchar (100) NULL,
                                                os nvarchar (100) null,
                                                applicationVersion nvarchar (100) NULL,

                                                isActive   int  NULL,
                                                createdDatetime   long  NULL,
                                                createdBy   nvarchar (50) NULL,
                                                updatedDatetime   long  NULL,
                                                updatedBy   nvarchar (50) NULL) ";
            return script;
        }
        /// <summary>
        /// Builds tbl_templateObjects, which combines the object columns of
        /// tbl_melvobexContainerObjectMapping with the inline aggregation columns typeId through
        /// operators. Every column except id is nullable. instanceId and instanceNumber are both
        /// nvarchar and compare as text, unlike the int instanceNumber of tbl_networkDeviceObject.
        /// status is int.
        /// </summary>
        private static string DatabaseTemplateObjectScript()
        {
            string script = @"CREATE TABLE tbl_templateObjects(
                                                id  INTEGER PRIMARY KEY,
                                                userId   nvarchar (50) NULL,
                                                
                                                objectServerId   nvarchar (50) NULL,
                                                melvobexObjectClientId   nvarchar (50)  NULL,
                                                containerClientId   nvarchar (200) NULL,
                                                objectClientId   nvarchar (50)  NULL,
                                                instanceId   nvarchar (50)  NULL,
                                                objectName   nvarchar (500)  NULL,
                                                modifiedObjectName   nvarchar (500)  NULL,
                                                objectType   nvarchar (50) NULL,
                                                maxValue   nvarchar (50) NULL,
                                                minValue   nvarchar (50) NULL,
                                                presentValue   nvarchar (50) NULL,
                                                units   nvarchar (50) NULL,

                                                typeId   int NULL,
                                                matchValue    nvarchar (50)  NULL,
                                                plusPercentage    nvarchar (50) NULL,
                                                minusPercentage    nvarchar (50) NULL,
                                                delayTime    nvarchar (50) NULL,
                                                operators   nvarchar (50)  NULL,

                                                unitCategoryId    nvarchar (50) NULL,
                                                unitId   nvarchar (50)  NULL,
                                                conversionValue    nvarchar (50) NULL,
                                                energyType   nvarchar (50)  NULL,
                                                isActive   int  NULL,

                                                siteId    nvarchar (50) NULL,
                                                companyId    nvarchar (50) NULL,

                                                createdDatetime   long  NULL,
                                                createdBy   nvarchar (50) NULL,
                                                bsmObjectClientId nvarchar(50) NULL,
                                                instanceNumber nvarchar(50) NULL,
                                                parentTemplateId nvarchar(50) NULL,
                                                objectControllerType nvarchar(50) NULL,
                                                status int NULL) ";
            return script;
        }

        /// <summary>
        /// DatabaseConfigUrlScript
        /// </summary>
        /// <returns>String</returns>
        private static string DatabaseConfigUrlScript()
        {
            // Keeps one configUrlJson text value per row. userId is not unique, so a user can have
            // several rows, and which one is read is up to the query.
            string script = @"CREATE TABLE tbl_configUrl(
                                                id  INTEGER PRIMARY KEY,
                                                userId   nvarchar (50) NULL,
                                                configUrlJson   text NULL,
                                                createdDatetime   long  NULL,
                                                createdBy   nvarchar (50) NULL)";
            return script;
        }

        /// <summary>
        /// DatabaseAPICalling
        /// </summary>
        /// <returns>Script</returns>
        private static string DatabaseAPICalling()
        {
            // apiType and apiUrl have TEXT affinity. None of userId, siteId or companyId is
            // unique, so several rows can share any of them.
            string script = @"CREATE TABLE tbl_apiCalling(
            id  INTEGER PRIMARY KEY,
            apiType   TEXT NULL,
            apiUrl  TEXT null,
            userId  nvarchar (50)  NULL,
            siteId  nvarchar (50)  NULL,
            companyId  nvarchar (50)  NULL,
            createdDatetime  long  NULL,
            createdBy   nvarchar (50) NULL,
            updatedDatetime  long  NULL,
            updatedBy nvarchar (50) NULL)";
            return script;
        }

        /// <summary>
        /// DatabaseObjectIcon
        /// </summary>
        /// <returns>Script</returns>
        private static string DatabaseObjectIcon()
        {
            // objectIconId is declared nvarchar(50) here and nvarchar(250) in
            // tbl_melvobexContainerObjectMapping. SQLite ignores both lengths, so the values
            // stored in the two tables can still match.
            string script = @"CREATE TABLE tbl_objectIcon(
            id  INTEGER PRIMARY KEY,
            userId  nvarchar (50)  NULL,
            objectIconId nvarchar (50) NULL,
            name     nvarchar (250) NULL,
            createdDatetime  long  NULL,
            createdBy   nvarchar (50) NULL,
            updatedDatetime  long  NULL,
            updatedBy   nvarchar (50) NULL)";
            return script;
        }
        #endregion UserFunction

    }

    #region Class Config String
    /// <summary>
    /// Define Configuration String
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Create SQliteConnection String
        /// </summary>
        /// <returns></returns>
        public static SQLiteConnection SqLiteConnectionString()
        {
            // GetDbPath and FixStrings.DATABASE_NAME give the same file that CreateSqliteDatabase
            // creates. The path is joined with a literal backslash, so it follows Windows path
            // rules. Version=3 selects the SQLite 3 format.
            string dbpath = Utilities.GetDbPath();
            SQLiteConnection cnn =
            new SQLiteConnection("Data Source=" + dbpath + "\\" + FixStrings.DATABASE_NAME + ";Version=3;");
            try
            {
                // The connection comes back already open, and the caller owns it and must close or
                // dispose it. By default System.Data.SQLite creates a missing file when it opens
                // one. If this ran before DatabaseCreate, the file would exist as an empty
                // database, and CreateSqliteDatabase would then skip building the schema.
                // DatabaseCreate therefore has to run first.
                cnn.Open();
            }
            catch (Exception)
            {
                // Only a fixed message is logged, and the exception itself is dropped. Callers
                // receive null and must check for it before use.
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + FixStrings.DATABASE_CONNECTION_ISSUE, PrintLogs.YES.ToString());
                cnn = null;
            }
            return cnn;
        }

        /// <summary>
        /// Returns text only and opens nothing. The file name comes from the DATABASE key in
        /// appSettings rather than from FixStrings.DATABASE_NAME, so it names the same file only
        /// when the two values agree. A missing key yields null, which concatenates as an empty
        /// file name.
        /// </summary>
        public static string ConnectionString()
        {
            string path = Utilities.GetDbPath();
            string connectionString = "Data Source=" + path + "\\" + System.Configuration.ConfigurationManager.AppSettings["DATABASE"] + ";Version=3;";
            return connectionString;
        }

    }
    #endregion
}
