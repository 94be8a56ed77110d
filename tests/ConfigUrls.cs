using engineeringTool.Models;
using engineeringTool.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>The service URLs from the platform, as LoginView fetches them; ConfigUrlService is internal to the program.</summary>
    static class ConfigUrls
    {
        internal static Task<List<ConfigurationUrl>> FetchFromServer()
        {
            Type type = typeof(ConfigurationService).Assembly.GetType("engineeringTool.Services.ConfigUrlService", true);
            object service = type.GetMethod("GetInstance").Invoke(null, null);
            return (Task<List<ConfigurationUrl>>)type.GetMethod("GetConfigurationUrlFromServer").Invoke(service, null);
        }
    }
}
