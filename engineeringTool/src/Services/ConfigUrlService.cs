/*
 * Fetches the configuration URL list from the server on a background task. On a SUCCESS response
 * it replaces the whole local configuration table with that list, working through the shared
 * ConfigurationService instance. DeleteConfiguration clears the table first,
 * SaveConfigurationURLQuery builds one INSERT per entry, and ExecuteBulkQuery runs the joined
 * statements in a single call. With no connectivity, on an unsuccessful response or after an
 * exception, the task yields null.
 */
using engineeringTool.BusinessL;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace engineeringTool.Services
{
    class ConfigUrlService
    {

        ConfigurationService configurationService = ConfigurationService.GetInstance();
        private static ConfigUrlService instance;
        /// <summary>
        /// Creates the shared instance on the first call and returns that same instance on every
        /// later call.
        /// </summary>
        public static ConfigUrlService GetInstance()
        {
            if (instance == null)
            {
                instance = new ConfigUrlService();
            }
            return instance;
        }


        /// <summary>
        /// Get the configuration from server
        /// </summary>
        /// <returns></returns>
        public Task<List<ConfigurationUrl>> GetConfigurationUrlFromServer()
        {
            return Task.Run(() =>
            {
                try
                {
                    if (Utilities.CheckInternetConnectivity())
                    {
                        string json = APICallingMethod.GetAPI(APIurl.GetConfigurationUrlAPI(), UserDetail.GetUserToken());
                        ConfigurationResponseObject configResult = JsonConvert.DeserializeObject<ConfigurationResponseObject>(json);
                        // The response counts as successful only when the header status string
                        // equals the name of NormalStatus.SUCCESS.
                        if (configResult != null && configResult.responseHeader != null && configResult.responseHeader.status == NormalStatus.SUCCESS.ToString())
                        {
                            if (configResult.confJson != null)
                            {
                                string bulkQuery = string.Empty;
                                // Stored rows are deleted before the inserts are built. An empty
                                // confJson therefore leaves the table empty, while a null confJson
                                // leaves it untouched.
                                configurationService.DeleteConfiguration(); //delete the configuration
                                foreach (ConfigurationUrl config in configResult.confJson)
                                {
                                    bulkQuery += configurationService.SaveConfigurationURLQuery(config.URL, config.serviceName);
                                }
                                // The INSERT strings are joined with no separator, since each
                                // already ends in a semicolon. ExecuteBulkQuery makes no database
                                // call when the string is empty.
                                int bulkStatus = configurationService.ExecuteBulkQuery(bulkQuery); //execute the bulk query for instertion
                            }
                            // Returns the list parsed from the server, not rows read back from the
                            // table.
                            return configResult.confJson;
                        }
                        else
                        {
                            // Also reached when deserialisation produced null, in which case null
                            // is what gets logged.
                            LoggingService.Error(configResult);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                return null;
            });
        }
    }
}
