/*
 * Loads the object icon list from the server into the local tbl_objectIcon table, then reads it
 * back as ObjectIcon models. FetchIconFromServerAndSaveInDatabase skips the server when the table
 * already has a row. Otherwise GetObjectIconFromServer calls the icon API with the user token and
 * deserializes the JSON, and SaveObjectIcon turns the icons into one batch of INSERT statements
 * run through ObjectIconDatabaseService. GetObjectIconFromDatabase maps the stored rows back to
 * models, and both public methods do their work inside Task.Run.
 */
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace engineeringTool.BusinessL
{
    public class ObjectIconServiceCall
    {
        /// <summary>
        /// Holds the shared database service singleton, so all statements go through the same
        /// instance.
        /// </summary>
        ObjectIconDatabaseService objectIconDatabaseService = ObjectIconDatabaseService.GetInstance();

        private static ObjectIconServiceCall instance = null;

        public static ObjectIconServiceCall GetInstance()
        {
            if (instance == null)
            {
                instance = new ObjectIconServiceCall();
            }
            return instance;
        }

        /// <summary>
        ///[GetObjectIconFromServer] will Get all Object icons From  Server
        /// </summary>
        /// <returns>ObjectIconResponseRoot</returns>
        protected ObjectIconResponseRoot GetObjectIconFromServer()
        {
            try
            {
                // Any failure in the API call or in deserialization is logged and turns into a
                // null result.
                string apiResponse = APICallingMethod.GetAPI(APIurl.GetObjectIconAPI(),UserDetail.GetUserToken());
                ObjectIconResponseRoot apiResponseToObject= JsonConvert.DeserializeObject<ObjectIconResponseRoot>(apiResponse);
                return apiResponseToObject;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                return null;
            }
        }
        
        /// <summary>
        ///[SaveObjectIcon] will Save ObjectIcon based on data supplied
        /// </summary>
        /// <returns></returns>      
        protected Int32 SaveObjectIcon( List<ObjectIcon> objectIcon)
        {
            Int32 result = -1;
            try
            {
                // A null or empty list leaves the result at -1 without touching the database.
                if (objectIcon!=null && objectIcon.Count>0)
                {
                    string bulkQuery = string.Empty;
                    foreach (ObjectIcon iconObject in objectIcon)
                    {
                        // Icons lacking an id or a name are skipped. If every icon is skipped, the
                        // batch is empty and ExecuteBulkQuery returns -1.
                        if (iconObject.id != null && iconObject.name!=null)
                        {
                            // Each icon adds one INSERT recorded under the current user id. The
                            // statements are joined into a single batch.
                            bulkQuery += objectIconDatabaseService.BindObjectIconQuery(UserDetail.GetUserId(), iconObject.id, iconObject.name);
                        }
                    }
                    result = objectIconDatabaseService.ExecuteBulkQuery(bulkQuery);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
           return result;
        }

        /// <summary>
        ///[FetchIconFromServerAndSaveInDatabase] will first Check Icons Exist In Database or not if exist than do nothing else Get from server and save 
        /// </summary>
        /// <returns></returns>      
        public Task<Int32> FetchIconFromServerAndSaveInDatabase()
        {
           return Task.Run(() =>
            {
                Int32 resInt = -1;
                // When rows already exist, the server is not called and the task yields -1, the
                // same value as a failed fetch or save.
                bool isIxist= objectIconDatabaseService.CheckObjectIconExistInDatabase();
                if (!isIxist)
                {
                    ObjectIconResponseRoot res = GetObjectIconFromServer();
                    // A null response, or a response with no icons list, leaves the result at -1.
                    if(res != null && res.icons!=null)
                    {
                        resInt=  SaveObjectIcon(res.icons);
                    }
                }
                return resInt;
            });
        }

        /// <summary>
        ///[GetObjectIconFromDatabase] will retrive Object Icon From Database
        /// </summary>
        /// <returns></returns>      
        public Task<List<ObjectIcon>> GetObjectIconFromDatabase()
        {
            return Task.Run(() =>
            {
                List<ObjectIcon> returnFinal = new List<ObjectIcon>();
                DataTable resDt = objectIconDatabaseService.GetAllObjectIcons();
                // A null or empty table yields an empty list, never null.
                if (resDt!=null && resDt.Rows.Count>0)
                {
                    foreach (DataRow dr in resDt.Rows)
                    {
                        // Columns are read by the ObjectIconTable member names. The path is built
                        // from the stored name, not the id, and isSelected always starts false.
                        returnFinal.Add(new ObjectIcon() { id = dr[ObjectIconTable.OBJECTICONID.ToString()].ToString(), name= dr[ObjectIconTable.NAME.ToString()].ToString(),isSelected =false,path= APIurl.ObjectIconPathAPI(dr[ObjectIconTable.NAME.ToString()].ToString()) });
                    }
                }
                return returnFinal;
            });            
        }


        /// <summary>
        ///[BindDefaultValueInModel] will bind Default Value In Model
        /// </summary>
        /// <returns></returns>   
        public ObjectIcon BindDefaultValueInModel()
        {
            ObjectIcon resModel = new ObjectIcon();
            // A placeholder model with id "-1" and prompt text. The path is left unset.
            resModel.id = "-1";
            resModel.name= "Select Object Icon";
            return resModel;
        }
    }
}
