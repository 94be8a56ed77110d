using engineeringTool.BusinessL;
using engineeringTool.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace engineeringTool.Services
{
    /// <summary>
    /// Object icons at login: fetched from the server only while the local table is empty, then
    /// read from the table into UserDetail, where SetObjectIconView picks them.
    /// </summary>
    public class ObjectIconService
    {
        private static ObjectIconService instance = null;

        public static ObjectIconService GetInstance()
        {
            if (instance == null)
            {
                instance = new ObjectIconService();
            }
            return instance;
        }

        public async Task<List<ObjectIcon>> CheckAndGetObjectIconFromServer()
        {
            try
            {
                await ObjectIconServiceCall.GetInstance().FetchIconFromServerAndSaveInDatabase();
                List<ObjectIcon> objectIcons = await ObjectIconServiceCall.GetInstance().GetObjectIconFromDatabase();
                UserDetail.SetObjectIcon(objectIcons);
                return objectIcons;
            }
            catch (Exception ex) { LoggingService.Error(ex); }
            return null;
        }
    }
}
