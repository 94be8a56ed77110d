/*
 * Creates the SQLite database file on first run and builds its schema. CreateDatabase hands off to
 * CreateSqliteDatabase, which joins the folder from Utilities.GetDbPath with the file name from
 * the DATABASE app setting. It creates the file only when none exists there, then runs the table
 * scripts from the shared TableService in a fixed sequence through DataLayer, with
 * BusinessLayer.CreateJobTables adding its own tables partway through. An existing file is left as
 * it is, and no script runs against it.
 */
using engineeringTool.BusinessL;
using System;
using System.Configuration;
using System.Data.SQLite;
using System.IO;

namespace engineeringTool.Database
{
    public class DatabaseLayer
    {
        /// <summary>
        /// Both static fields are set once, when the class is first used, so a later change to the
        /// DATABASE setting is not seen while the program runs.
        /// </summary>
        static TableService tableService = TableService.GetInstance();
        /// <summary>
        /// Null when the DATABASE key is absent; Path.Combine then throws ArgumentNullException,
        /// which the catch block below logs.
        /// </summary>
        static string dbName = ConfigurationManager.AppSettings["DATABASE"];



        public static bool CreateDatabase()
        {
            return CreateSqliteDatabase();
        }

        private static bool CreateSqliteDatabase()
        {
            bool result = true;
            try
            {
                string dbPath = Utilities.GetDbPath();

                // A null or empty folder path skips creation and only writes an information log
                // entry.
                if (dbPath != null && dbPath.Length > 0)
                {

                    string dbName_ = Path.Combine(dbPath, dbName);

                    // Only the file's presence is checked. When the file exists, none of the table
                    // scripts run, so a table missing from that file is not created here.
                    if (!File.Exists(dbName_))
                    {
                        // CreateFile makes an empty database file; every table comes from the
                        // scripts that follow.
                        SQLiteConnection.CreateFile(dbName_);
                        // Checked again so the scripts run only after the file is on disk.
                        if (File.Exists(dbName_))
                        {
                            ///CRON API
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableCronAPIScript());

                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableUsersScript());
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableLastLoginScript());
                            ///Configuration URL
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableConfigurationURLScript());
                            ///BSM Device
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableBSMDeviceScript());
                            ////Sites
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableSitesScript());
                            ////SiteContact
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableSiteContactScript());
                            //////////SiteUserMapping
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableSiteUserMappingScript());
                            //////////Aggregations
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableAggregationsScript());
                            //////////ContainerSiteAggregationMappings
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableContainerSiteAggregationMappingScript());
                            //////////TemplateObjectAggregationMappings
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableTemplateObjectAggregationMappingScript());
                            //////ObjectIcon
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableObjectIconsScript());
                            //////////BSM Mapping
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableBSMMappingScript());
                            ///Units
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableUnitsScript());
                            //////Containers, TemplateObjects and the other tables of BusinessLayer's scripts
                            BusinessLayer.CreateJobTables();
                            //Company
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableCompanyScript());
                            //company contacts
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableCompanyContactsScript());
                            ///API Calls
                            DataLayer.SQLiteCallbQuaryWithBoolStatus(tableService.TableAPICallScript());
                        }
                        else
                        {
                            LoggingService.Information("Database file has not been created successfully");
                        }
                    }
                }
                else
                {
                    LoggingService.Information("Database folder location dose not exist.");
                }
            }
            catch (Exception ex)
            {
                // An exception from any step, including a script or CreateJobTables, is logged and
                // swallowed. Scripts after the failing one do not run, and no exception reaches
                // the caller.
                LoggingService.Error(ex.Message);
                LoggingService.Error(ex.Message);
            }
            return result;

        }

    }


}
