/*
 * Each test hands a static job to Run, and Run executes it inside a second AppDomain that is built
 * once and shared by every test in the class. The job leaves its outcome in that domain's data
 * under "result". Run reads it back, and the test compares it to one expected string, with several
 * values joined by "|". The database is recreated only when the domain is first built, so all jobs
 * write to the same file, and a job that needs a known starting state must clear it itself.
 */
using System;
using System.Data;
using System.Data.SQLite;
using engineeringTool.BusinessL;
using System.IO;
using engineeringTool.Database;
using engineeringTool.Models;
using engineeringTool.Services;
using Xunit;

namespace engineeringTool.Tests
{
    /// <summary>
    /// The database jobs run in an AppDomain whose entry assembly is engineeringTool.exe of this
    /// output folder, with the program's own engineeringTool.exe.config. Utilities.GetDbPath then
    /// points here, and DatabaseLayer.CreateDatabase makes the file the program would make.
    /// Run with MONO_IOMAP=all, as the paths are built with backslashes.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// Lazy builds the domain and its database on the first Run only. Its default thread-safe
        /// mode keeps two tests from building it twice.
        /// </summary>
        private static readonly Lazy<AppDomain> program = new Lazy<AppDomain>(() =>
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The setup gives the domain this output folder as its base and the program's
            // configuration file, so settings the program reads come from
            // engineeringTool.exe.config.
            AppDomain domain = AppDomain.CreateDomain("engineeringTool", null, new AppDomainSetup
            {
                ApplicationBase = dir,
                ConfigurationFile = Path.Combine(dir, "engineeringTool.exe.config")
            });
            // Makes engineeringTool.exe the domain's entry assembly. Its WPF Main cannot run under
            // Mono and throws at once.
            try { domain.ExecuteAssembly(Path.Combine(dir, "engineeringTool.exe")); } catch (Exception) { }
            // This runs after ExecuteAssembly, so when the database path is worked out, the entry
            // assembly is already the program.
            domain.DoCallBack(CreateDatabase);
            return domain;
        });

        private static void CreateDatabase()
        {
            // A fresh file each run: CreateDatabase adds tables only to a file it creates.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            DatabaseLayer.CreateDatabase();
        }

        /// <summary>
        /// DoCallBack waits until the job has finished, so "result" is ready to read. Every job
        /// overwrites the same key, so a job that did not set it would return the previous job's
        /// value.
        /// </summary>
        private static object Run(CrossAppDomainDelegate job)
        {
            program.Value.DoCallBack(job);
            return program.Value.GetData("result");
        }

        [Fact]
        public void ConfigurationJobStoresAuthUrlThatIsReadBack()
        {
            // Two updates to the same type are expected to leave only the second URL to read back.
            Assert.Equal("http://127.0.0.1:5001/new", Run(StoreAuthUrlTwice));
        }

        private static void StoreAuthUrlTwice()
        {
            ConfigurationService service = ConfigurationService.GetInstance();
            service.UpdateConfigurationURL("http://127.0.0.1:5001/old", ConfigUrl.AUTH.ToString());
            service.UpdateConfigurationURL("http://127.0.0.1:5001/new", ConfigUrl.AUTH.ToString());
            AppDomain.CurrentDomain.SetData("result", service.GetUrlByUrlType(ConfigUrl.AUTH.ToString()));
        }

        [Fact]
        public void ConfigurationUrlStoredEmptyIsReplacedByTheUrlSetLater()
        {
            // "|1" expects exactly one AUTH row, so the later update must replace the row holding
            // the empty URL rather than add another.
            Assert.Equal("http://127.0.0.1:5001/set|1", Run(StoreEmptyAuthUrlThenSetIt));
        }

        private static void StoreEmptyAuthUrlThenSetIt()
        {
            ConfigurationService service = ConfigurationService.GetInstance();
            // The database is shared with the other jobs, so the AUTH rows from StoreAuthUrlTwice
            // are cleared first; without this, the row count would include them.
            service.DeleteConfiguration();
            // A service list from the server may carry a type with an empty URL.
            service.SaveConfigurationURL(string.Empty, ConfigUrl.AUTH.ToString());
            service.UpdateConfigurationURL("http://127.0.0.1:5001/set", ConfigUrl.AUTH.ToString());
            AppDomain.CurrentDomain.SetData("result", service.GetUrlByUrlType(ConfigUrl.AUTH.ToString()) + "|" + service.ReadConfigurationType(ConfigUrl.AUTH.ToString()).Rows.Count);
        }

        [Fact]
        public void SavedMappingIsFoundByIdAndUpdated()
        {
            // Both values are expected to come from the update: the data "{\"v\":2}" and the name
            // "second".
            Assert.Equal("{\"v\":2}|second", Run(SaveFindAndUpdateMapping));
        }

        private static void SaveFindAndUpdateMapping()
        {
            UserService users = UserService.GetInstance();
            // Wait and Result block on the tasks because a cross-domain callback is synchronous
            // and cannot be awaited.
            users.InsertBSMMapping("site-1", "{\"v\":1}", "first", "d", "user-1").Wait();
            // The id is looked up by the first name. The update then renames the row, so it is
            // read back by id.
            string id = users.CheckBSMMappingByName("first").Result;
            users.UpdateBSMMapping(id, "{\"v\":2}", "second", "d", "user-1").Wait();
            DataRow row = users.GetBSMMappingById(id).Result.Rows[0];
            AppDomain.CurrentDomain.SetData("result", row["mappingData"] + "|" + row["name"]);
        }

        [Fact]
        public void MappingWithQuotesInNameAndDataIsStoredAsGiven()
        {
            // The apostrophes and double quotes must come back unchanged in both the name and the
            // JSON data.
            Assert.Equal("O'Brien's {\"n\":\"it's\"}", Run(SaveQuotedMapping));
        }

        private static void SaveQuotedMapping()
        {
            UserService users = UserService.GetInstance();
            users.InsertBSMMapping("site-2", "{\"n\":\"it's\"}", "O'Brien's", "a 'b'", "user-1").Wait();
            string id = users.CheckBSMMappingByName("O'Brien's").Result;
            DataRow row = users.GetBSMMappingById(id).Result.Rows[0];
            AppDomain.CurrentDomain.SetData("result", row["name"] + " " + row["mappingData"]);
        }

        [Fact]
        public void WriteWhoseCommitFailsReportsFailure()
        {
            // Another connection still reading keeps the commit from taking the write lock.
            Assert.Equal("-1|0", Run(WriteWhileAnotherConnectionReads));
        }

        private static void WriteWhileAnotherConnectionReads()
        {
            int result;
            using (SQLiteConnection reader = new SQLiteConnection(Config.ConnectionString()))
            {
                reader.Open();
                // The BEGIN followed by a read holds a shared lock on the file until the ROLLBACK
                // below. That lock is what makes the insert's commit fail.
                new SQLiteCommand("BEGIN; SELECT COUNT(*) FROM tbl_apiCall;", reader).ExecuteScalar();
                // -1 is the status expected when the write fails.
                result = DataLayer.SQLiteCallbQuaryWithBoolStatus("INSERT INTO tbl_apiCall (apiType, userId, siteId, createdDatetime) VALUES ('MAPPING', 'user-1', 'site-3', 1)");
                new SQLiteCommand("ROLLBACK;", reader).ExecuteNonQuery();
            }
            // A count of 0 shows that the failed write left no site-3 row behind.
            DataTable rows = DataLayer.SQLiteCallbQuary("SELECT * FROM tbl_apiCall WHERE siteId = 'site-3'");
            AppDomain.CurrentDomain.SetData("result", result + "|" + rows.Rows.Count);
        }
    }
}
