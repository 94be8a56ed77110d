/*
 * Stores outgoing POST or PUT calls in the SQLite table tbl_cronAPI and replays them from a
 * background loop for the user who is currently logged in. InsertFailedApiDetail queues a row with
 * status 0. InitCronService sets the run flag and starts the loop. Every ten seconds the loop
 * reads the user's status-0 rows through GetApiDetail, sends each one with the user's token and
 * marks it 1 through UpdateApiSendStatus when the server reports success. Failures are counted in
 * a static in-memory dictionary, so the retry limit resets when the process restarts.
 */
using engineeringTool.BusinessL;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using APIStatus = engineeringTool.Models.NormalStatus;

namespace engineeringTool.Services
{
    public class CronService
    {
        /// <summary>
        /// Failure count per cronJobId. A missing key means no recorded failure. A key is removed
        /// on success.
        /// </summary>
        private static ConcurrentDictionary<string, int> failedCronJob = new ConcurrentDictionary<string, int>();
        /// <summary>
        /// The loop reads this flag once per pass, so after StopCronService the current pass and
        /// its sleep finish before the task ends.
        /// </summary>
        private static bool CRON_SERVICE_STATUS = false;
        private const int THREAD_WAIT_TIME = 10000;
        /// <summary>
        /// Doubles single quotes and turns null into an empty string, so a value like O'Brien
        /// becomes O''Brien inside the quoted SQL literals below.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }
        /// <summary>
        /// The default status 0 is the value the loop polls for, so a row inserted with it will be
        /// picked up and sent. The return value is passed through unchanged from DataLayer.
        /// </summary>
        public static int InsertFailedApiDetail(string cronJobId, string apiType, string apiUrl, string payload, string userId, int status = 0)
        {
            int resultStatus = -1;
            string SatementString = string.Empty;
            SatementString += "INSERT INTO tbl_cronAPI ";
            SatementString += " (cronJobId";
            SatementString += " ,apiType";
            SatementString += " ,apiUrl";
            SatementString += " ,payload";
            SatementString += " ,userId";
            SatementString += " ,status";
            SatementString += " ,createdDatetime)";
            SatementString += " VALUES";
            SatementString += " ('" + EscapeSql(cronJobId) + "'";
            SatementString += " ,'" + EscapeSql(apiType) + "'";
            SatementString += " ,'" + EscapeSql(apiUrl) + "'";
            SatementString += " ,'" + EscapeSql(payload) + "'";
            SatementString += " ,'" + EscapeSql(userId) + "'";
            // Status is written as a quoted literal here, while UpdateApiSendStatus writes it
            // unquoted.
            SatementString += " ,'" + status.ToString() + "'";
            SatementString += " ,'" + Utilities.GetCurrentDataTimeMilisecond() + "');";

            resultStatus = DataLayer.SQLiteCallbQuaryWithBoolStatus(SatementString);
            return resultStatus;
        }
        protected static int UpdateApiSendStatus(string cronJobId, int status)
        {
            int resultStatus = -1;
            string SatementString = string.Empty;
            // Updates every row that shares this cronJobId and stamps updatedDatetime with the
            // current time.
            SatementString += "UPDATE tbl_cronAPI SET status=" + status.ToString() + ",updatedDatetime='" + Utilities.GetCurrentDataTimeMilisecond() + "' WHERE cronJobId='" + EscapeSql(cronJobId) + "';";

            resultStatus = DataLayer.SQLiteCallbQuaryWithBoolStatus(SatementString);
            return resultStatus;
        }
        protected static DataTable GetApiDetail(string userId, int status)
        {
            DataTable reusltData = null;
            string SatementString = string.Empty;
            // Returns all columns, because the loop reads cronJobId, apiType, apiUrl and payload
            // from each row.
            SatementString += "SELECT * FROM tbl_cronAPI WHERE userId='" + EscapeSql(userId) + @"' AND status='" + status.ToString() + "';";

            reusltData = DataLayer.SQLiteCallbQuary(SatementString);
            return reusltData;
        }
        public static void InitCronService()
        {
            CRON_SERVICE_STATUS = true;
            StartCronService();
        }
        public static void StopCronService()
        {
            CRON_SERVICE_STATUS = false;
        }
        protected static void StartCronService()
        {
            Task.Factory.StartNew(() =>
            {
                while (CRON_SERVICE_STATUS)
                {
                    // With no logged-in user the pass does nothing but sleep, so queued rows wait
                    // until a user ID is present.
                    if(UserDetail.GetUserId().Length > 0)
                    {
                        DataTable data = GetApiDetail(UserDetail.GetUserId(), 0);
                        if (data != null && data.Rows.Count > 0)
                        {
                            foreach (DataRow dr in data.Rows)
                            {
                                string CurrentCronJobId = dr["cronJobId"].ToString();
                                string responseAPI = string.Empty;
                                try
                                {
                                    int retryCountForValideFailedApi = 0;
                                    // TryGetValue leaves the count at 0 when the job has never
                                    // failed.
                                    failedCronJob.TryGetValue(CurrentCronJobId, out retryCountForValideFailedApi);
                                    // The counts 0, 1, 2 and 3 all allow a send. A job that keeps
                                    // failing is therefore sent four times. Its count then reaches
                                    // 4, and it stays status 0 but is skipped on every later pass.
                                    if (retryCountForValideFailedApi <= 3)
                                    {
                                        // Any apiType other than POST or PUT sends nothing and
                                        // leaves the response empty.
                                        if (dr["apiType"].ToString() == APIMethod.POST.ToString())
                                            responseAPI = APICallingMethod.PostAPI(dr["payload"].ToString(), dr["apiUrl"].ToString(), UserDetail.GetUserToken());
                                        else if (dr["apiType"].ToString() == APIMethod.PUT.ToString())
                                            responseAPI = APICallingMethod.PutAPI(dr["payload"].ToString(), dr["apiUrl"].ToString(), UserDetail.GetUserToken());

                                        ResponseRootObject sendApiDetail = JsonConvert.DeserializeObject<ResponseRootObject>(responseAPI);

                                        // Success requires a non-null response header whose status
                                        // equals NormalStatus.SUCCESS as text. Anything else takes
                                        // the failure branch.
                                        if (sendApiDetail != null && sendApiDetail.responseHeader != null && sendApiDetail.responseHeader.status == APIStatus.SUCCESS.ToString())
                                        {
                                            UpdateApiSendStatus(CurrentCronJobId, 1);
                                            // Clearing the entry on success keeps the dictionary
                                            // limited to jobs that are still failing.
                                            if (failedCronJob.ContainsKey(CurrentCronJobId))
                                            {
                                                int UpdateValue;
                                                failedCronJob.TryRemove(CurrentCronJobId, out UpdateValue);
                                            }
                                        }
                                        else
                                        {
                                            if (!failedCronJob.ContainsKey(CurrentCronJobId))
                                            {
                                                int RetryCount = 0;
                                                // The first failure stores 1.
                                                failedCronJob.TryAdd(CurrentCronJobId, RetryCount + 1);
                                            }
                                            else
                                            {
                                                int RetryCount;
                                                failedCronJob.TryGetValue(CurrentCronJobId, out RetryCount);
                                                // Later failures add one. TryUpdate only replaces
                                                // the value if it still equals the value just read.
                                                failedCronJob.TryUpdate(CurrentCronJobId, RetryCount + 1, RetryCount);
                                            }
                                            LoggingService.Error("Failed to send api detail on the server.", true);
                                            LoggingService.Error(sendApiDetail, false);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An exception here is logged, but the retry count is not
                                    // incremented, so a row that throws is tried again on every
                                    // pass.
                                    LoggingService.Error(ex, false);
                                }
                            }
                        }
                    }
                    // The loop pauses 10000 ms (ten seconds) after each pass, whether or not
                    // anything was sent.
                    Thread.Sleep(THREAD_WAIT_TIME);
                }
            });
        }
    }
}
