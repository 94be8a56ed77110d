/*
 * Keeps a local SQLite copy of one site's containers in step with a server and reads that copy
 * back into Container models. Server calls each run on a worker task, send JSON with the user
 * token, and return the deserialized response, or null after logging an error. The full download
 * (GetContainerFromServer) and the incremental one (GetModifiedContainerFromServer) queue
 * per-container DELETE and INSERT text in a DeletedAndInsertQuery, run the batches in a fixed
 * order through ExecuteBulkQuery, then fetch and store template objects for type-2 containers.
 * Read methods join the container, site-mapping, aggregation and template-object tables and bind
 * each row through BindContainerModel. SQL is built by concatenation, with text values passed
 * through EscapeSqlText or Utilities.HandleSingleQuotes.
 */
using engineeringTool.BusinessL;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using static engineeringTool.Models.ContainerModel;
using Container = engineeringTool.Models.ContainerModel.Container;
using ContainerSaveRootObject = engineeringTool.Models.ContainerModel.ContainerSaveRootObject;
using ContainerUpdateRootObject = engineeringTool.Models.ContainerModel.ContainerUpdateRootObject;
using ContainerResponseRootObject = engineeringTool.Models.ContainerModel.ContainerResponseRootObject;
using ContainerDeleteRootObject = engineeringTool.Models.ContainerModel.ContainerDeleteRootObject;
using engineeringTool.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace engineeringTool.Services
{
    /// <summary>
    /// Holds no per-instance data, so every caller of GetInstance works on the same shared local
    /// tables and on the session values read from UserDetail, such as site id, user id, token and
    /// policy.
    /// </summary>
    public class ContainerService
    {
        /// <summary>
        /// Created lazily by GetInstance on its first call and reused for every call after that.
        /// </summary>
        private static ContainerService instance;
        public static ContainerService GetInstance()
        {
            if (instance == null)
            {
                instance = new ContainerService();
            }
            return instance;
        }

        #region ContainerFromServerManagement

        /// <summary>
        /// Serializes the create request, POSTs it to the create-container endpoint with the
        /// current user token, and maps the reply onto ContainerResponseRootObject. Serialization,
        /// transport and parse errors all end in the catch, so a null result means "no usable
        /// reply" and callers must check for it.
        /// </summary>
        public Task<ContainerResponseRootObject> SaveContainerOnServer(ContainerSaveRootObject saveContainerObject)
        {
            return Task.Run(() =>
            {
                try
                {
                    string jsonObject = Utilities.JsonSerializerSettings(saveContainerObject);
                    string responseJSON = APICallingMethod.PostAPI(jsonObject, APIurl.CreateContainer(), UserDetail.GetUserToken());
                    return JsonConvert.DeserializeObject<ContainerResponseRootObject>(responseJSON);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                    return null;
                }
            });
        }


        /// <summary>
        /// Overload for ContainerUpdateRootObject bodies, which are sent with PUT to the
        /// NewUpdateContainer endpoint. The UpdateContainerRootObject overload below differs only
        /// in the body type and the endpoint.
        /// </summary>
        public Task<ContainerResponseRootObject> UpdateContainerOnServer(ContainerUpdateRootObject saveRootObjects)
        {
            return Task.Run(() =>
            {
                string responseJSON = string.Empty;
                try
                {
                    var jsonObject = Utilities.JsonSerializerSettings(saveRootObjects);

                    responseJSON = APICallingMethod.PutAPI(jsonObject, APIurl.NewUpdateContainer(), UserDetail.GetUserToken());
                    return JsonConvert.DeserializeObject<ContainerResponseRootObject>(responseJSON);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                    return null;
                }
            });
        }

        /// <summary>
        /// Same flow as the overload above, but PUTs to the UpdateContainer endpoint. Which
        /// overload runs depends only on the static type of the argument.
        /// </summary>
        public Task<ContainerResponseRootObject> UpdateContainerOnServer(UpdateContainerRootObject saveRootObjects)
        {
            return Task.Run(() =>
            {
                string responseJSON = string.Empty;
                try
                {
                    var jsonObject = Utilities.JsonSerializerSettings(saveRootObjects);

                    responseJSON = APICallingMethod.PutAPI(jsonObject, APIurl.UpdateContainer(), UserDetail.GetUserToken());
                    return JsonConvert.DeserializeObject<ContainerResponseRootObject>(responseJSON);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                    return null;
                }
            });
        }

        /// <summary>
        /// GETs the aggregation data for one server container id and deserializes it. A failed call
        /// is logged and gives null. Local tables are not touched here.
        /// </summary>
        public Task<ContainerAggregationRootObject> GetAggregationOfContainerByContainerId(string containerId)
        {
            return Task.Run(() =>
            {
                string responseJSON = string.Empty;
                try
                {
                    responseJSON = APICallingMethod.GetAPI(APIurl.GetAggrgationOfContainer(containerId), UserDetail.GetUserToken());
                    return JsonConvert.DeserializeObject<ContainerAggregationRootObject>(responseJSON);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                    return null;
                }
            });
        }

        #endregion

        #region ContainerFromServerManagement


        /// <summary>
        /// Reads one container's details from the server by id. Unlike the download methods, it
        /// does not check connectivity first, so an offline call fails inside the try and returns
        /// null.
        /// </summary>
        public Task<ContainerDetailRootObject> GetContainerDetailByContainerId(String containerId)
        {
            return Task.Run(() =>
            {
                try
                {
                    String responseJSON = APICallingMethod.GetAPI(APIurl.ContainerByContainerId(containerId), UserDetail.GetUserToken());
                    ContainerDetailRootObject containerResponseObject = JsonConvert.DeserializeObject<ContainerDetailRootObject>(responseJSON);

                    return containerResponseObject;
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                    return null;
                }
            });
        }

        /// <summary>
        /// Full download: replaces every stored row for each container the server returns for the
        /// current site, then loads template objects for type-2 containers. The returned task
        /// yields the parsed response, or null when offline or on an exception.
        /// </summary>
        public Task<ContainerResponseObject> GetContainerFromServer()
        {
            return Task.Run(() =>
            {
                try
                {
                    // When the connectivity check fails, nothing is read or written and the task
                    // returns null without showing the retry prompt.
                    if (Utilities.CheckInternetConnectivity())
                    {
                        String responseJSON = APICallingMethod.GetAPI(APIurl.ContainerBySiteId(UserDetail.GetSiteId()), UserDetail.GetUserToken());
                        ContainerResponseObject containerResponseObject = JsonConvert.DeserializeObject<ContainerResponseObject>(responseJSON);

                        // Success is a string match of the header status against
                        // NormalStatus.SUCCESS. A missing response or header, or any other status,
                        // goes to the retry prompt below.
                        if (containerResponseObject != null && containerResponseObject.responseHeader != null && containerResponseObject.responseHeader.status == NormalStatus.SUCCESS.ToString())
                        {
                            // An empty container list leaves the local tables untouched and
                            // records no call time. A null list throws here, and the catch logs it
                            // and returns null.
                            if (containerResponseObject.containers.Count > 0)
                            {
                                // Collects the SQL text for all containers so that each kind of
                                // statement can run as one batch in the order below, instead of
                                // interleaving per container.
                                DeletedAndInsertQuery deletedAndInsertQuery = new DeletedAndInsertQuery();
                                List<TemplateId> tempateIds = new List<TemplateId>();

                                // Runs before any rows are rebuilt. The in-memory models are
                                // filled again only when a read method such as GetContainers later
                                // calls DataDetail.AddUpdateContainer.
                                DataDetail.ClearContainerData();
                                foreach (Container item in containerResponseObject.containers)
                                {
                                    // The delete is queued before the insert, both keyed by the
                                    // same client id. A container already stored locally is
                                    // therefore replaced rather than duplicated once the batches
                                    // run.
                                    DeleteContainerAndRelatedItemQuery(item.containerClientId, ref deletedAndInsertQuery);
                                    InsertContainerAndRelatedItemQuery(item, ref deletedAndInsertQuery);
                                    // Example: containerType "2" matches and adds the container's
                                    // server id to the template-object request. An empty type
                                    // never matches, and a non-numeric type throws inside the try.
                                    if (CheckContainerType(item.containerType, 2))
                                    {
                                        tempateIds = AddTemplateContainerId(item, tempateIds);
                                    }
                                }
                                ExecuteBulkQuery(deletedAndInsertQuery.deleteTemplateObjectAggregationObjectMapping);
                                ExecuteBulkQuery(deletedAndInsertQuery.deleteTemplateObjectAggregationObject);
                                // Template objects are deleted after the statements whose
                                // subqueries select melvobexObjectClientId from
                                // tbl_templateObjects. Once these rows are gone, those subqueries
                                // match nothing.
                                ExecuteBulkQuery(deletedAndInsertQuery.deleteTemplateObject);
                                // Container aggregations are deleted before their site mappings
                                // because this statement's subquery reads aggregationId from
                                // tbl_containerSiteAggregationMapping. With the mapping rows gone
                                // first, the subquery would find nothing and the aggregation rows
                                // would stay behind.
                                ExecuteBulkQuery(deletedAndInsertQuery.deleteContainerAggregationObject);
                                ExecuteBulkQuery(deletedAndInsertQuery.deleteSiteContainerAggregationMappingObject);
                                // Container rows go last among the deletes. DesignDeleteContainer
                                // matches either containerId or containerClientId, so the same id
                                // text covers both columns.
                                ExecuteBulkQuery(deletedAndInsertQuery.deleteContainerObject);
                                // Container inserts and their site-mapping inserts run as one
                                // batch. Each mapping row starts with an empty aggregationId and
                                // isDefaultAggregation false.
                                ExecuteBulkQuery(deletedAndInsertQuery.containerBulkQuery + deletedAndInsertQuery.containerSiteMappingBulkQuery);
                                // Has to follow the insert batch: each container's UPDATE of
                                // tbl_containerSiteAggregationMapping only matches the mapping row
                                // that was just inserted, and then the aggregation rows are added
                                // under the new id.
                                ExecuteBulkQuery(deletedAndInsertQuery.containerAggregationAndMappingUpdateBulkQuery);
                                // Template objects are requested only after the container rows
                                // exist, and only when at least one type-2 container was seen.
                                if (tempateIds.Count > 0)
                                {
                                    // POSTs the collected template server ids and passes the raw
                                    // reply to TemplateObjectFromResponse, which parses it and
                                    // inserts the objects. The whole container list goes along,
                                    // and type-2 containers are filtered there again.
                                    string templateObjectResponse = APICallingMethod.PostAPI(Utilities.JsonObjectToString(DesignJsonClass.TemplateObjectClassObject(tempateIds)), APIurl.MelvobexObjectsAndTemplatesByTemplateId(), UserDetail.GetUserToken());
                                    TemplateObjectFromResponse(containerResponseObject.containers, templateObjectResponse);
                                }
                                // Stores the time of this sync for the CONTAINER type, user and
                                // site. GetModifiedContainerFromServer reads it back through
                                // GetLastDateOfAPICall as the start of its next window.
                                APIActionCalling.SaveAPICall(APIType.CONTAINER.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());
                            }
                        }
                        else
                        {
                            // Dispatcher.Invoke runs synchronously on the UI thread, so this
                            // worker waits until the user answers. Yes starts a new full download
                            // whose task is not awaited, and this call still returns the failed
                            // response below.
                            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                            {
                                var result = CustomMessageBox.Show(FixStrings.MessageConfirmationString, Resources.RETRY_BSM_CONTAINER_AFTER_FAILED, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                                if (result == MessageBoxResult.Yes)
                                {
                                    GetContainerFromServer();
                                }
                            }));
                        }
                        // Returned on both the success and the failure-status paths, so callers
                        // can inspect responseHeader themselves.
                        return containerResponseObject;
                    }
                    return null;
                }
                catch (Exception ex)
                {
                    // Every exception from the request, parse or SQL batches is logged, and the
                    // task yields null. Batches that already ran stay applied.
                    LoggingService.Error(ex);
                    return null;
                }
            });
        }

        /// <summary>
        /// Asks the server to delete a container by sending a body built by DesignJsonClass over
        /// PUT. It does not touch local rows; DesignDeleteContainerDetail removes those.
        /// </summary>
        public Task<ContainerDeleteResponseObject> DeleteContainerFromServer(string containerId)
        {
            return Task.Run(() =>
            {
                try
                {
                    ContainerDeleteRootObject containerDeleteObject = DesignJsonClass.DeleteContainerClassObject(containerId);
                    string containerDeleteJson = Utilities.JsonObjectToString(containerDeleteObject);

                    string responseJSON = APICallingMethod.PutAPI(containerDeleteJson, APIurl.ContainerDelete(), UserDetail.GetUserToken());
                    ContainerDeleteResponseObject currentTimeRootObject = JsonConvert.DeserializeObject<ContainerDeleteResponseObject>(responseJSON);

                    return currentTimeRootObject;
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                    return null;
                }
            });
        }

        /// <summary>
        /// Incremental sync: fetches the containers deleted, created and modified since the last
        /// recorded CONTAINER call, applies them to the local tables, and reloads template objects
        /// for affected type-2 containers. It returns null when offline, the parsed response
        /// otherwise, or the full-download result when no earlier call was recorded.
        /// </summary>
        public Task<Object> GetModifiedContainerFromServer()
        {

            return Task.Run<Object>(async () =>
            {
                if (Utilities.CheckInternetConnectivity())
                {
                    string lastTimeStamp = APIActionCalling.GetLastDateOfAPICall(APIType.CONTAINER.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());
                    // An empty timestamp means no earlier sync was recorded for this user and
                    // site, so the else branch falls back to a full GetContainerFromServer.
                    if (lastTimeStamp.Length > 0)
                    {
                        List<Container> tempalteContainers = new List<Container>();
                        List<TemplateId> templateIds = new List<TemplateId>();

                        // The window runs from the stored timestamp to the current time in
                        // milliseconds, taken from Utilities.GetCurrentDataTimeMilisecond.
                        string modifiedContainerResponse = APICallingMethod.GetAPI(APIurl.ContainerBySiteIdAndFromDateAndToDate(UserDetail.GetSiteId(), lastTimeStamp, Utilities.GetCurrentDataTimeMilisecond()), UserDetail.GetUserToken());
                        ModifiedContainerResponseObject responseObject = JsonConvert.DeserializeObject<ModifiedContainerResponseObject>(modifiedContainerResponse);

                        if (responseObject != null && responseObject.responseHeader != null && responseObject.responseHeader.status.ToString() == NormalStatus.SUCCESS.ToString())
                        {
                            // Snapshot of the locally stored containers taken before any change,
                            // so every client-id lookup below sees the state as it was before this
                            // sync.
                            DataTable dtResultContainers = GetAllContainers(UserDetail.GetSiteId());
                            DeletedAndInsertQuery deletedAndInsertQuery = new DeletedAndInsertQuery();

                            // The new call time is recorded before the statements run, and only
                            // when at least one list has entries. An empty response keeps the old
                            // timestamp, so the next window starts at the same point.
                            if (responseObject.deletedContainers?.Count > 0 || responseObject.newContainers?.Count > 0 || responseObject.modifiedContainers?.Count > 0)
                            {
                                APIActionCalling.SaveAPICall(APIType.CONTAINER.ToString(), UserDetail.GetUserId(), UserDetail.GetSiteId());
                            }

                            if (responseObject.deletedContainers != null && responseObject.deletedContainers.Count > 0)
                            {
                                foreach (var item in responseObject.deletedContainers)
                                {
                                    // Looks up the local client id by server id. A deleted
                                    // container that was never stored locally gives an empty
                                    // string and is skipped.
                                    string previousContainerClientId = GetContainerClientId(dtResultContainers, item.id);
                                    if (!string.IsNullOrEmpty(previousContainerClientId))
                                    {
                                        DeleteContainerAndRelatedItemQuery(previousContainerClientId, ref deletedAndInsertQuery);
                                    }
                                }
                            }

                            if (responseObject.newContainers != null && responseObject.newContainers.Count > 0)
                            {
                                foreach (var item in responseObject.newContainers)
                                {
                                    // Returns the stored containerClientId when the snapshot has a
                                    // row whose containerId or containerClientId equals this
                                    // server id, otherwise an empty string.
                                    string previousContainerClientId = GetContainerClientId(dtResultContainers, item.id);
                                    // The delete-and-insert happens only when the container is not
                                    // yet stored locally. A container that is already known keeps
                                    // its container rows here, but its template objects are queued
                                    // for deletion so the reload below replaces them. Template-type
                                    // containers are still queued for object loading below,
                                    // whether or not they were inserted.
                                    if ( previousContainerClientId.Length == 0)
                                    {
                                        DeleteContainerAndRelatedItemQuery(item.containerClientId, ref deletedAndInsertQuery);
                                        InsertContainerAndRelatedItemQuery(item, ref deletedAndInsertQuery);
                                    }
                                    if (CheckContainerType(item.containerType, 2))
                                    {
                                        if (previousContainerClientId.Length > 0)
                                        {
                                            // Only the three template-object deletes are queued
                                            // for a container that is already stored. Its
                                            // container, mapping and aggregation rows stay as they
                                            // are.
                                            deletedAndInsertQuery.deleteTemplateObject = deletedAndInsertQuery.deleteTemplateObject + DesignDeleteTemplateObject(previousContainerClientId);
                                            deletedAndInsertQuery.deleteTemplateObjectAggregationObject = deletedAndInsertQuery.deleteTemplateObjectAggregationObject + DesignDeleteTemplateObjectAggregation(previousContainerClientId);
                                            deletedAndInsertQuery.deleteTemplateObjectAggregationObjectMapping = deletedAndInsertQuery.deleteTemplateObjectAggregationObjectMapping + DesignDeleteTemplateObjectAggregationMapping(previousContainerClientId);
                                        }
                                        // The container is added to tempalteContainers so that
                                        // TemplateObjectFromResponse can match the returned
                                        // objects to it by containerClientId.
                                        templateIds = AddTemplateContainerId(item, templateIds);
                                        tempalteContainers.Add(item);
                                    }
                                }
                            }

                            if (responseObject.modifiedContainers != null && responseObject.modifiedContainers.Count > 0)
                            {
                                foreach (var item in responseObject.modifiedContainers)
                                {
                                    // Uses the same snapshot lookup as the other two lists. The
                                    // fallback below covers a modified container that was never
                                    // stored locally.
                                    string previousContainerClientId = GetContainerClientId(dtResultContainers, item.id);
                                    // A modified container replaces its local rows, which are
                                    // found by the stored client id when one matches.
                                    if (previousContainerClientId.Length == 0)
                                    {
                                        previousContainerClientId = item.containerClientId;
                                    }
                                    // Unlike new containers, modified ones always get the full
                                    // delete and insert, so their name, parent, type and
                                    // aggregations are rewritten from the server values.
                                    DeleteContainerAndRelatedItemQuery(previousContainerClientId, ref deletedAndInsertQuery);
                                    InsertContainerAndRelatedItemQuery(item, ref deletedAndInsertQuery);
                                    if (CheckContainerType(item.containerType, 2))
                                    {
                                        templateIds = AddTemplateContainerId(item, templateIds);
                                        tempalteContainers.Add(item);
                                    }
                                }
                            }

                            // Here the template aggregations are deleted while their mapping rows
                            // still exist, then the mappings, then the template objects that both
                            // subqueries read melvobexObjectClientId from.
                            ExecuteBulkQuery(deletedAndInsertQuery.deleteTemplateObjectAggregationObject);
                            ExecuteBulkQuery(deletedAndInsertQuery.deleteTemplateObjectAggregationObjectMapping);
                            ExecuteBulkQuery(deletedAndInsertQuery.deleteTemplateObject);
                            ExecuteBulkQuery(deletedAndInsertQuery.deleteContainerAggregationObject);
                            ExecuteBulkQuery(deletedAndInsertQuery.deleteSiteContainerAggregationMappingObject);
                            ExecuteBulkQuery(deletedAndInsertQuery.deleteContainerObject);
                            // Inserts run after all deletes, so a container that is both deleted
                            // and re-inserted in this sync ends up with only the new rows.
                            ExecuteBulkQuery(deletedAndInsertQuery.containerBulkQuery + deletedAndInsertQuery.containerSiteMappingBulkQuery);
                            ExecuteBulkQuery(deletedAndInsertQuery.containerAggregationAndMappingUpdateBulkQuery);
                            // Runs only when at least one new or modified container is type 2.
                            // Deleted containers never add template ids.
                            if (templateIds.Count > 0)
                            {
                                string templateObjectResponse = APICallingMethod.PostAPI(Utilities.JsonObjectToString(DesignJsonClass.TemplateObjectClassObject(templateIds)), APIurl.MelvobexObjectsAndTemplatesByTemplateId(), UserDetail.GetUserToken());
                                // Only the collected type-2 containers are passed, so template
                                // objects are inserted just for containers touched by this sync.
                                TemplateObjectFromResponse(tempalteContainers, templateObjectResponse);
                            }
                        }
                        else
                        {
                            // Same prompt as the full download. Yes starts a full
                            // GetContainerFromServer, not another incremental sync, and its task
                            // is not awaited.
                            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                            {
                                var result = CustomMessageBox.Show(FixStrings.MessageConfirmationString, Resources.RETRY_BSM_CONTAINER_AFTER_FAILED, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                                if (result == MessageBoxResult.Yes)
                                {
                                    GetContainerFromServer();
                                }
                            }));
                        }
                        // Returned whether or not the header reported success, after the prompt on
                        // failure has been answered.
                        return responseObject;
                    }
                    else
                    {
                        // First sync for this user and site: the full download runs and its result
                        // becomes this task's result.
                        return await GetContainerFromServer();
                    }
                }
                // Reached only when the connectivity check fails. Nothing is read or written.
                return null;
            });
        }

        /// <summary>
        /// Startup check: when any container is already stored for the site, no server call is
        /// made; only an empty local store triggers a full download. GetContainers also rebuilds
        /// the DataDetail cache as a side effect.
        /// </summary>
        public Task GetContianers()
        {
            return Task.Run(async () =>
            {
                ObservableCollection<Container> containers = await GetContainers();
                if (containers != null && containers.Count > 0)
                {
                    // This outcome is written through LoggingService.Error even though it is the
                    // normal path for an already-synced site.
                    LoggingService.Error("Container(s) exist in the database.");
                }
                else
                {
                    await GetContainerFromServer();
                }
            });
        }

        /// <summary>
        /// Adds a TemplateId for a type-2 container and returns the same list it was given. Callers
        /// reassign the result, but the list is changed in place either way. A non-numeric
        /// containerType throws FormatException from Int32.Parse.
        /// </summary>
        private List<TemplateId> AddTemplateContainerId(Container container, List<TemplateId> templateIds)
        {
            if (Int32.Parse(container.containerType) == 2)
            {
                // Holds the server id (container.id), not the client id, because this list forms
                // the body of the server request.
                templateIds.Add(new TemplateId { templateId = container.id });
            }
            return templateIds;
        }

        /// <summary>
        /// Parses the template-object reply and, for each type-2 container in the list, inserts the
        /// objects that DataDetail.GetTemplateObject picks for its client id, along with their
        /// aggregations and aggregation mappings. An empty or unparsable reply writes nothing, and
        /// exceptions are logged, not rethrown.
        /// </summary>
        private void TemplateObjectFromResponse(List<Container> containers, string templateObjectResponse)
        {
            try
            {
                TemplateObjectResponseObject templateObjectResponseObject = JsonConvert.DeserializeObject<TemplateObjectResponseObject>(templateObjectResponse);
                if (templateObjectResponseObject != null && templateObjectResponseObject.melvobexObjects != null && templateObjectResponseObject.melvobexObjects.Count > 0)
                {
                    var bulkQuery = string.Empty;
                    var bulkQueryAggregation = string.Empty;
                    var bulkQueryTemplateMelvobexObjectAggregation = string.Empty;
                    foreach (var container in containers)
                    {
                        if (CheckContainerType(container.containerType, 2))
                        {
                            List<TemplateMelvobexObject> templateObjects = DataDetail.GetTemplateObject(templateObjectResponseObject.melvobexObjects, container.containerClientId);
                            if (templateObjects != null && templateObjects.Count > 0)
                            {
                                // Also sets the objects on the in-memory container, so the
                                // Container instances passed in come back carrying their
                                // templateObjects.
                                container.templateObjects = templateObjects;
                                foreach (var templateObject in templateObjects)
                                {
                                    // One new aggregation id per template object. All of its
                                    // aggregations with a positive type share this id, and each
                                    // one also adds a mapping row linking that id to the object's
                                    // melvobexObjectClientId.
                                    string aggregationId = Utilities.GetServerId();
                                    bulkQuery = bulkQuery + DesignInsertTemplateObjectQuery(container.containerClientId, templateObject);
                                    if (templateObject.aggregations != null && templateObject.aggregations.Count > 0)
                                    {
                                        foreach (var aggregation in templateObject.aggregations)
                                        {
                                            // Aggregations with type 0 or below are dropped. The
                                            // read side (GetTemplateObjectAggregation) also skips
                                            // typeId 0 or below, so both sides apply the same
                                            // rule.
                                            if (aggregation.aggregationType > 0)
                                            {
                                                bulkQueryAggregation = bulkQueryAggregation + DesignAggregationQuery(aggregationId, aggregation);
                                                bulkQueryAggregation = bulkQueryAggregation + DesignTemplateObjectIdAndAggregationIdMappingQuery(aggregationId, templateObject.melvobexObjectClientId);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Object inserts come before aggregation and mapping inserts within this one
                    // batch. An empty batch string makes ExecuteBulkQuery return -1 without
                    // touching the database.
                    int queryStatus = ExecuteBulkQuery(bulkQuery + bulkQueryAggregation + bulkQueryTemplateMelvobexObjectAggregation);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// Builds the SQL that gives a container its aggregations: an UPDATE pointing the
        /// container's site-mapping row for the current site at a new aggregation id, followed by
        /// one tbl_aggregations insert per aggregation with a positive type. A null or empty list
        /// gives an empty string, and the mapping row keeps its empty aggregationId.
        /// </summary>
        private string GetAggregationQuery(List<Aggregations> aggregations, Container container)
        {
            string bulkQuery = string.Empty;
            if (aggregations != null && aggregations.Count > 0)
            {
                string aggregationIdOfContainer = Utilities.GetServerId();
                // isDefaultAggregation is written as false here, the same as in the mapping insert
                // queued before it.
                bulkQuery = DesignUpdateAggregationIdInMappingQuery(container.containerClientId, aggregationIdOfContainer,
                    false, UserDetail.GetSiteId());
                // Iterates container.aggregations; the only caller passes that same list as the
                // aggregations argument.
                foreach (var aggregation in container.aggregations)
                {
                    if (aggregation.aggregationType > 0)
                    {
                        bulkQuery = bulkQuery + DesignAggregationQuery(aggregationIdOfContainer, aggregation);
                    }
                }
            }
            return bulkQuery;
        }


        /// <summary>
        /// Lightest read: binds each stored container with no template objects or aggregations
        /// (both fields stay null) and registers each one in DataDetail. The cache is cleared
        /// first, so it ends up holding exactly the containers returned.
        /// </summary>
        public Task<ObservableCollection<Container>> GetContainers()
        {
            return Task.Run(() =>
            {
                DataDetail.ClearContainerData();
                ObservableCollection<Container> containers = new ObservableCollection<Container>();
                DataTable result = GetAllContainers(UserDetail.GetSiteId());
                if (result != null && result.Rows.Count > 0)
                {
                    foreach (DataRow containerRow in result.Rows)
                    {
                        // BindContainerModel gives null for a row it cannot read. That row is left
                        // out of both the collection and the cache, and the rest still load.
                        Container container = this.BindContainerModel(containerRow, null, null, null);
                        if (container != null)
                        {
                            DataDetail.AddUpdateContainer(container.containerClientId, container);
                            containers.Add(container);
                        }
                    }
                }
                return containers;
            });
        }

        /// <summary>
        /// Same as GetContainers, but also loads the container aggregation rows so each model gets
        /// its aggregations. templateObjects stays null.
        /// </summary>
        public Task<ObservableCollection<Container>> GetContainersWithAggregationPropperties()
        {
            return Task.Run(() =>
            {
                DataDetail.ClearContainerData();
                ObservableCollection<Container> containers = new ObservableCollection<Container>();
                DataTable resultContainers = GetAllContainers(UserDetail.GetSiteId());
                DataTable resultContainerAggregations = GetContainerAggregations(UserDetail.GetSiteId());
                if (resultContainers != null && resultContainers.Rows.Count > 0)
                {
                    foreach (DataRow containerRow in resultContainers.Rows)
                    {
                        Container container = this.BindContainerModel(containerRow, null, resultContainerAggregations, null);
                        if (container != null)
                        {
                            DataDetail.AddUpdateContainer(container.containerClientId, container);
                            containers.Add(container);
                        }
                    }
                }
                return containers;
            });
        }

        /// <summary>
        /// Loads every related table once and binds each container with its template objects, its
        /// aggregations and the template objects' aggregations. Like the other two loaders, it
        /// resets and refills the DataDetail cache.
        /// </summary>
        public Task<ObservableCollection<Container>> GetContainersWithAllProperites()
        {
            return Task.Run(() =>
            {
                DataDetail.ClearContainerData();
                ObservableCollection<Container> containers = new ObservableCollection<Container>();
                DataTable resultContainers = GetAllContainers(UserDetail.GetSiteId());
                DataTable resultTemplateObject = GetTemplateObject(UserDetail.GetSiteId());
                DataTable resultContainerAggregations = GetContainerAggregations(UserDetail.GetSiteId());
                DataTable resultTemplateObjectAggregations = GetTemplateObjectAggregation(UserDetail.GetSiteId());
                if (resultContainers != null && resultContainers.Rows.Count > 0)
                {
                    foreach (DataRow containerRow in resultContainers.Rows)
                    {
                        Container container = this.BindContainerModel(containerRow, resultTemplateObject, resultContainerAggregations, resultTemplateObjectAggregations);
                        if (container != null)
                        {
                            DataDetail.AddUpdateContainer(container.containerClientId, container);
                            containers.Add(container);
                        }
                    }
                }
                return containers;
            });
        }

        /// <summary>
        /// Returns the top-level containers (empty parentContainerId) whose type fits the given
        /// view. It does not clear or fill the DataDetail cache, unlike the GetContainers family.
        /// </summary>
        public Task<ObservableCollection<Container>> GetParentContainersWithOutMeter(int deviceView)
        {
            return Task.Run(() =>
            {
                ObservableCollection<Container> containers = new ObservableCollection<Container>();
                DataTable resultContainers = GetAllParentContainers(UserDetail.GetSiteId());
                DataTable resultTemplateObject = GetTemplateObject(UserDetail.GetSiteId());
                DataTable resultContainerAggregations = GetContainerAggregations(UserDetail.GetSiteId());
                DataTable resultTemplateObjectAggregations = GetTemplateObjectAggregation(UserDetail.GetSiteId());
                if (resultContainers != null && resultContainers.Rows.Count > 0)
                {
                    foreach (DataRow containerRow in resultContainers.Rows)
                    {

                        // View 4 or 6 keeps type 9 only; view 3 keeps 1, 2 and 9; view 5 keeps 1
                        // and 10. Any other view value gives an empty collection. A containerType
                        // that Convert.ToInt32 cannot read faults the returned task.
                        if (deviceView == 4 || deviceView == 6)
                        {
                            if (Convert.ToInt32(containerRow["containerType"].ToString()) == 9)
                            {
                                Container container = this.BindContainerModel(containerRow, resultTemplateObject, resultContainerAggregations, resultTemplateObjectAggregations);
                                if (container != null)
                                {
                                    containers.Add(container);
                                }
                            }
                        }
                        else if (deviceView == 3)
                        {
                            // Example: with deviceView 3, a row with containerType "2" passes and
                            // is bound; a row with "10" is skipped.
                            if (Convert.ToInt32(containerRow["containerType"].ToString()) == 1
                                || Convert.ToInt32(containerRow["containerType"].ToString()) == 2
                                || Convert.ToInt32(containerRow["containerType"].ToString()) == 9)
                            {
                                Container container = this.BindContainerModel(containerRow, resultTemplateObject, resultContainerAggregations, resultTemplateObjectAggregations);
                                if (container != null)
                                {
                                    containers.Add(container);
                                }
                            }
                        }
                        else if (deviceView == 5)
                        {
                            if (Convert.ToInt32(containerRow["containerType"].ToString()) == 1
                                || Convert.ToInt32(containerRow["containerType"].ToString()) == 10)
                            {
                                Container container = this.BindContainerModel(containerRow, resultTemplateObject, resultContainerAggregations, resultTemplateObjectAggregations);
                                if (container != null)
                                {
                                    containers.Add(container);
                                }
                            }
                        }
                    }
                }
                return containers;
            });
        }

        /// <summary>
        /// Returns the children of one parent whose type fits the view. For view 3 only, it then
        /// appends the meter containers of the whole site.
        /// </summary>
        public Task<ObservableCollection<Container>> GetChildContainersWithMeter(int deviceView, string containerMongoId)
        {
            return Task.Run(() =>
            {
                ObservableCollection<Container> containers = new ObservableCollection<Container>();
                // Children are matched by parentContainerId equal to the given id. The meter list
                // comes from GetMeterContainers whatever the parent is.
                DataTable resultContainers = GetChildContainers(containerMongoId, UserDetail.GetSiteId());
                DataTable resultMeterContainers = GetMeterContainers(UserDetail.GetSiteId());
                DataTable resultTemplateObject = GetTemplateObject(UserDetail.GetSiteId());
                DataTable resultContainerAggregations = GetContainerAggregations(UserDetail.GetSiteId());
                DataTable resultTemplateObjectAggregations = GetTemplateObjectAggregation(UserDetail.GetSiteId());
                if (resultContainers != null && resultContainers.Rows.Count > 0)
                {
                    foreach (DataRow containerRow in resultContainers.Rows)
                    {
                        if (deviceView == 4 || deviceView == 6)
                        {
                            if (Convert.ToInt32(containerRow["containerType"].ToString()) == 9)
                            {
                                Container container = this.BindContainerModel(containerRow, resultTemplateObject, resultContainerAggregations, resultTemplateObjectAggregations);
                                if (container != null)
                                {
                                    containers.Add(container);
                                }
                            }
                        }
                        else if (deviceView == 3)
                        {
                            // View 3 filters children with ValidationService's type check instead
                            // of an inline list of numbers. View 5 keeps only type 1 here, whereas
                            // the parent listing also keeps type 10.
                            if (ValidationService.GetInstance().CheckContainerTypeOfMeterAndCategoryAndTemplate(Convert.ToInt32(containerRow["containerType"].ToString())))
                            {
                                Container container = this.BindContainerModel(containerRow, resultTemplateObject, resultContainerAggregations, resultTemplateObjectAggregations);
                                if (container != null)
                                {
                                    containers.Add(container);
                                }
                            }
                        }
                        else if (deviceView == 5)
                        {
                            if (Convert.ToInt32(containerRow["containerType"].ToString()) == 1)
                            {
                                Container container = this.BindContainerModel(containerRow, resultTemplateObject, resultContainerAggregations, resultTemplateObjectAggregations);
                                if (container != null)
                                {
                                    containers.Add(container);
                                }
                            }
                        }
                    }
                }

                // Show Meter of Containers
                if (deviceView == 3)
                {
                    // Meter containers are the site's top-level rows whose type is not 1, 2, 9 or
                    // 10. They are added after the children, so they appear at the end of the
                    // collection.
                    if (resultMeterContainers != null && resultMeterContainers.Rows.Count > 0)
                    {
                        foreach (DataRow containerRow in resultMeterContainers.Rows)
                        {
                            Container container = this.BindContainerModel(containerRow, resultTemplateObject, resultContainerAggregations, resultTemplateObjectAggregations);
                            if (container != null)
                            {
                                containers.Add(container);
                            }
                        }
                    }
                }
                return containers;
            });
        }

        /// <summary>
        /// Maps one joined container row to a Container. Each table argument may be null, and the
        /// related list then stays null. Any failure, such as a missing column, is logged and gives
        /// null so the caller can skip the row.
        /// </summary>
        private Container BindContainerModel(DataRow containerRow, DataTable dtTemplateObject, DataTable dtContainerAggregation, DataTable dtTemplateObjectAggregation)
        {
            try
            {
                Container container = new Container();
                container.id = containerRow["containerId"].ToString();
                container.name = containerRow["containerName"].ToString();
                container.containerClientId = containerRow["containerClientId"].ToString();
                container.categoryType = containerRow["systemType"].ToString();
                container.containerType = containerRow["containerType"].ToString();
                // id and containerId are both read from the containerId column, so for stored
                // containers the two are always equal.
                container.containerId = containerRow["containerId"].ToString();
                container.parentIdName = new ParentIdName { id = containerRow["parentContainerId"].ToString(), name = containerRow["parentContainerName"].ToString() };
                container.templateClientId = containerRow["parentTemplateClientId"].ToString();
                container.templateId = containerRow["parentTemplateId"].ToString();
                container.description = containerRow["descriptions"].ToString();
                // A container counts as created online when it has a server id. Rows inserted
                // locally with an empty containerId come back with isOnlineCreated false.
                container.isOnlineCreated = containerRow["containerId"].ToString().Length > 0 ? true : false ;
                // isVisible is true only when the session policy string equals
                // PolicyAction.CONFIG. This is decided at bind time, not stored in the table.
                container.isVisible = UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString() ? true : false;
                // Template objects are found by matching their parentTemplateId column to this
                // container's client id.
                container.templateObjects = this.GetContainerTemplateObject(containerRow["containerClientId"].ToString(), dtTemplateObject, dtTemplateObjectAggregation);
                container.aggregations = this.GetContainerAggregation(dtContainerAggregation, containerRow["containerClientId"].ToString());
                return container;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds a model through ContainerModel with an empty templateClientId and registers it in
        /// DataDetail under the client id. Calling it again with the same client id goes through
        /// AddUpdateContainer with that key.
        /// </summary>
        public Container GetContainerModel(string id, string name, string containerClientId, string containerType, string parentId, string parentName,string discription)
        {
            Container container = this.ContainerModel(id, name, containerClientId, containerType, parentId, string.Empty, parentName, discription);
            DataDetail.AddUpdateContainer(containerClientId, container);
            return container;
        }

        /// <summary>
        /// Builds an unsaved container from a tree node. Its id is empty, so isOnlineCreated is
        /// false, and the node id becomes the client id. It goes into DataDetail's local-container
        /// store, not the main cache.
        /// </summary>
        public Container CreateContainerForLocal(TreeViewData templateContainer, string parentId = "", string parentName = "")
        {
            Container container = this.ContainerModel(string.Empty, templateContainer.headerName, templateContainer.id, templateContainer.types, parentId, templateContainer.property.templateClientId, parentName, templateContainer.property.description);
            DataDetail.AddUpdateLocalContainer(templateContainer.id, container);
            return container;
        }

        /// <summary>
        /// Creates the in-memory model only; nothing is written to the database. categoryType is
        /// fixed to "user", matching the systemType that InsertContainer writes.
        /// </summary>
        public Container ContainerModel(string id, string name, string containerClientId, string containerType, string parentId, string templateClientId, string parentName, string discription)
        {
            Container container = new Container();
            container.id = id;
            container.name = name;
            container.containerClientId = containerClientId;
            container.categoryType = "user";
            container.containerType = containerType;
            container.parentIdName = new ParentIdName() { id = parentId, name = parentName };
            container.description = discription;
            container.templateClientId = templateClientId;
            // A null or empty id gives false, because the null-conditional Length is null and the
            // comparison with 0 is then false.
            container.isOnlineCreated = id?.Length > 0 ? true : false;
            container.isVisible = UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString() ? true : false;
            return container;
        }

        /// <summary>
        /// Reads the aggregations of one container out of the site-wide aggregation table. An empty
        /// client id or empty table gives null. When no row matches, CopyToDataTable throws
        /// InvalidOperationException and the catch also returns null, so a container without
        /// aggregations gets null rather than an empty list.
        /// </summary>
        private List<Aggregations> GetContainerAggregation(DataTable dtAggregations, string containerClientId)
        {
            if (containerClientId.Length > 0)
            {
                if (dtAggregations != null && dtAggregations.Rows.Count > 0)
                {
                    try
                    {
                        List<Aggregations> aggregations = new List<Aggregations>();
                        // Filters on the containerClientId column that the join with
                        // tbl_containerSiteAggregationMapping adds to each aggregation row.
                        DataTable containerAggregation = dtAggregations.AsEnumerable().Where(row => row.Field<string>("containerClientId") == containerClientId).CopyToDataTable();
                        foreach (DataRow row in containerAggregation.Rows)
                        {
                            // Rows with an empty typeId or a typeId of 0 or below are skipped,
                            // which mirrors the aggregationType > 0 check used when aggregations
                            // are written.
                            if (!string.IsNullOrEmpty(row["typeId"].ToString()) && Convert.ToInt32(row["typeId"]) > 0)
                            {
                                Aggregations aggregation = new Aggregations();
                                aggregation.aggregationOperator = row["operator"].ToString();
                                aggregation.aggregationType = Convert.ToInt32(row["typeId"]);
                                // Optional numeric fields are set only when present and positive.
                                // A stored 0 leaves the model default, so it reads back the same
                                // as a missing value. The one delayTime column fills both
                                // delayTime and delayTimeSeconds.
                                if (!string.IsNullOrEmpty(row["delayTime"].ToString()) && Convert.ToInt32(row["delayTime"]) > 0)
                                {
                                    aggregation.delayTime = Convert.ToInt32(row["delayTime"]);
                                    aggregation.delayTimeSeconds = Convert.ToInt32(row["delayTime"]);
                                }
                                if (!string.IsNullOrEmpty(row["matchValue"].ToString()) && Convert.ToDouble(row["matchValue"]) > 0)
                                {
                                    aggregation.matchValueWith = Convert.ToDouble(row["matchValue"]);
                                }
                                if (!string.IsNullOrEmpty(row["minusPercentage"].ToString()) && Convert.ToDouble(row["minusPercentage"]) > 0)
                                {
                                    aggregation.minusPercentage = Convert.ToDouble(row["minusPercentage"]);
                                }
                                if (!string.IsNullOrEmpty(row["plusPercentage"].ToString()) && Convert.ToDouble(row["plusPercentage"]) > 0)
                                {
                                    aggregation.plusPercentage = Convert.ToDouble(row["plusPercentage"]);
                                }
                                // sequenceNumber is converted without a check. A value
                                // Convert.ToInt32 cannot read sends the whole lookup into the
                                // catch and returns null for all of this container's aggregations.
                                aggregation.sequenceNumber = Convert.ToInt32(row["sequenceNumber"]);
                                aggregations.Add(aggregation);
                            }
                        }
                        return aggregations;
                    }
                    catch (Exception ex)
                    {
                        // The failed id is logged at information level before the exception. The
                        // no-match case also comes through here.
                        LoggingService.Information(containerClientId + " : Aggregation failed to search.");
                        LoggingService.Error(ex);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same reading rules as GetContainerAggregation, but rows are matched on objectClientId,
        /// the melvobexObjectClientId of a template object, as stored by
        /// DesignTemplateObjectIdAndAggregationIdMappingQuery.
        /// </summary>
        private List<Aggregations> GetTemplateObjectAggregation(DataTable dtAggregations, string templateObjectId)
        {
            if (templateObjectId.Length > 0)
            {
                if (dtAggregations != null && dtAggregations.Rows.Count > 0)
                {
                    try
                    {
                        List<Aggregations> aggregations = new List<Aggregations>();
                        DataTable containerAggregation = dtAggregations.AsEnumerable().Where(row => row.Field<string>("objectClientId") == templateObjectId).CopyToDataTable();
                        foreach (DataRow row in containerAggregation.Rows)
                        {
                            if (!string.IsNullOrEmpty(row["typeId"].ToString()) && Convert.ToInt32(row["typeId"]) > 0)
                            {
                                Aggregations aggregation = new Aggregations();
                                aggregation.aggregationOperator = row["operator"].ToString();
                                aggregation.aggregationType = Convert.ToInt32(row["typeId"]);
                                if (!string.IsNullOrEmpty(row["delayTime"].ToString()) && Convert.ToInt32(row["delayTime"]) > 0)
                                {
                                    aggregation.delayTime = Convert.ToInt32(row["delayTime"]);
                                    aggregation.delayTimeSeconds = Convert.ToInt32(row["delayTime"]);
                                }
                                if (!string.IsNullOrEmpty(row["matchValue"].ToString()) && Convert.ToDouble(row["matchValue"]) > 0)
                                {
                                    aggregation.matchValueWith = Convert.ToDouble(row["matchValue"]);
                                }
                                if (!string.IsNullOrEmpty(row["minusPercentage"].ToString()) && Convert.ToDouble(row["minusPercentage"]) > 0)
                                {
                                    aggregation.minusPercentage = Convert.ToDouble(row["minusPercentage"]);
                                }
                                if (!string.IsNullOrEmpty(row["plusPercentage"].ToString()) && Convert.ToDouble(row["plusPercentage"]) > 0)
                                {
                                    aggregation.plusPercentage = Convert.ToDouble(row["plusPercentage"]);
                                }
                                aggregation.sequenceNumber = Convert.ToInt32(row["sequenceNumber"]);
                                aggregations.Add(aggregation);
                            }
                        }
                        return aggregations;
                    }
                    catch (Exception ex)
                    {
                        LoggingService.Information(templateObjectId + " : Aggregation failed to search.");
                        LoggingService.Error(ex);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the template objects whose parentTemplateId equals the container's client id,
        /// each with its own aggregations. A container with none (CopyToDataTable throws on no
        /// rows), an empty id or a null table gives null, and a bad value in any row fails the
        /// whole list.
        /// </summary>
        private List<TemplateMelvobexObject> GetContainerTemplateObject(string containerClientId, DataTable dtTemplateObject,
            DataTable dtTemplateObjectAggregation)
        {
            if (containerClientId.Length > 0)
            {
                if (dtTemplateObject != null && dtTemplateObject.Rows.Count > 0)
                {
                    try
                    {
                        List<TemplateMelvobexObject> templateObjects = new List<TemplateMelvobexObject>();
                        DataTable containerTemplateObject = dtTemplateObject.AsEnumerable().Where(row => row.Field<string>("parentTemplateId") == containerClientId)
                            .CopyToDataTable();
                        foreach (DataRow row in containerTemplateObject.Rows)
                        {
                            List<string> containerIds = new List<string>();
                            // Each object's containerClientId list holds exactly one entry, the
                            // parentTemplateId of its row.
                            containerIds.Add(row["parentTemplateId"].ToString());

                            ObjectUnit objectUnit = new ObjectUnit
                            {
                                unitId = row["unitId"].ToString()
                            };

                            // An empty conversionValue becomes 0. Otherwise double.Parse reads the
                            // stored text, and text it cannot parse sends the lookup into the
                            // catch.
                            EnergyUnitRateConversion energyUnitRateConversion = new EnergyUnitRateConversion
                            {
                                conversionValue = row["conversionValue"].ToString().Length > 0 ? double.Parse(row["conversionValue"].ToString()) : 0f,
                                energyType = row["energyType"].ToString(),
                            };

                            // status is always 1 for objects read back from the table.
                            // instanceNumber goes through int.Parse, so an empty value also ends
                            // in the catch.
                            templateObjects.Add(new TemplateMelvobexObject
                            {
                                id = row["objectServerId"].ToString(),
                                bacnetObjectClientId = row["bsmObjectClientId"].ToString(),
                                containerClientId = containerIds,
                                instanceNumber = int.Parse(row["instanceNumber"].ToString()),
                                objectModifiedName = row["modifiedObjectName"].ToString(),
                                objectName = row["objectName"].ToString(),
                                objectType = row["objectType"].ToString(),
                                objectUnit = objectUnit,
                                melvobexObjectClientId = row["melvobexObjectClientId"].ToString(),
                                objectControllerType = row["objectControllerType"].ToString(),
                                aggregations = this.GetTemplateObjectAggregation(dtTemplateObjectAggregation, row["melvobexObjectClientId"].ToString()),
                                energyUnitRateConversion = energyUnitRateConversion,
                                status = 1
                            });
                        }
                        return templateObjects;
                    }
                    catch (Exception ex)
                    {
                        LoggingService.Error(containerClientId + " : Template melvobex object failed to search.");
                        LoggingService.Error(ex);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the stored client id for a container given either its server id or its client id,
        /// by searching both columns. With no match, CopyToDataTable throws, and the catch logs it
        /// and returns an empty string, which callers test with Length == 0 or IsNullOrEmpty.
        /// </summary>
        private String GetContainerClientId(DataTable dtContainerResult, string containerId)
        {
            if (containerId.Length > 0)
            {
                if (dtContainerResult != null && dtContainerResult.Rows.Count > 0)
                {
                    try
                    {
                        // When several rows match, for example one row's containerId and another's
                        // containerClientId, the first one in table order is used.
                        var containerClientObject = dtContainerResult.AsEnumerable().Where(row => row.Field<string>("containerId") == containerId
                        || row.Field<string>("containerClientId") == containerId).CopyToDataTable();
                        return containerClientObject.Rows[0]["containerClientId"].ToString();

                    }
                    catch (Exception ex)
                    {
                        LoggingService.Information(containerId + " :Container not exist.");
                        LoggingService.Error(ex);
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns every aggregation row that belongs to a container through the current site's
        /// mapping table. Rows not linked by a mapping aggregationId are left out.
        /// </summary>
        public DataTable GetContainerAggregations(string siteId)
        {
            DataTable dtResult = null;
            string query = "SELECT * FROM tbl_aggregations";
            query = query + " INNER JOIN tbl_containerSiteAggregationMapping ";
            query = query + " ON tbl_containerSiteAggregationMapping.aggregationId = tbl_aggregations.aggregationId";
            query = query + " WHERE tbl_containerSiteAggregationMapping.siteId = '" + EscapeSqlText(siteId) + "'";
            dtResult = DataLayer.SQLiteCallbQuary(query);
            return dtResult;
        }

        /// <summary>
        /// Returns the template objects whose parentTemplateId is the client id of a type-2
        /// container mapped to this site.
        /// </summary>
        public DataTable GetTemplateObject(string siteId)
        {
            DataTable dtResult = null;
            string query = "SELECT * FROM tbl_templateObjects WHERE tbl_templateObjects.parentTemplateId";
            query = query + " IN (SELECT cm.containerClientId FROM tbl_containers C";
            query = query + " INNER JOIN tbl_containerSiteAggregationMapping Cm ON Cm.containerClientId=C.containerClientId ";
            query = query + " AND Cm.siteId='" + EscapeSqlText(siteId) + "' AND C.containerType=2)";
            dtResult = DataLayer.SQLiteCallbQuary(query);
            return dtResult;
        }

        /// <summary>
        /// Joins every aggregation to its template-object mapping with no site condition. Rows are
        /// narrowed to one object later, by objectClientId, in
        /// GetTemplateObjectAggregation(DataTable, string).
        /// </summary>
        public DataTable GetTemplateObjectAggregation(string siteId)
        {
            DataTable dtResult = null;
            string query = "SELECT DISTINCT * FROM tbl_aggregations";
            query = query + " INNER JOIN tbl_templateObjectAggregationMapping";
            query = query + " ON tbl_templateObjectAggregationMapping.aggregationId = tbl_aggregations.aggregationId ";
            dtResult = DataLayer.SQLiteCallbQuary(query);
            return dtResult;
        }

        /// <summary>
        /// The inner join means only containers that have a mapping row for this site are returned.
        /// A container inserted without its mapping row would never be read back.
        /// </summary>
        public DataTable GetAllContainers(string siteId)
        {
            DataTable dtResult = null;
            string query = "SELECT *,Cm.siteId,Cm.aggregationId,Cm.isDefaultAggregation FROM tbl_containers C";
            query = query + " INNER JOIN tbl_containerSiteAggregationMapping Cm ON Cm.containerClientId=C.containerClientId ";
            query = query + " AND Cm.siteId='" + EscapeSqlText(siteId) + "'";
            dtResult = DataLayer.SQLiteCallbQuary(query);
            return dtResult;
        }

        /// <summary>
        /// Top-level containers are those stored with an empty parentContainerId, as written by
        /// ContainerModel when no parent is given.
        /// </summary>
        public DataTable GetAllParentContainers(string siteId)
        {
            DataTable dtResult = null;
            string query = "SELECT *,Cm.siteId,Cm.aggregationId,Cm.isDefaultAggregation FROM tbl_containers C";
            query = query + " INNER JOIN tbl_containerSiteAggregationMapping Cm ON Cm.containerClientId=C.containerClientId ";
            query = query + " AND Cm.siteId='" + EscapeSqlText(siteId) + "'";
            query = query + " AND C.parentContainerId=''";
            dtResult = DataLayer.SQLiteCallbQuary(query);
            return dtResult;
        }

        /// <summary>
        /// The parent filter compares against the stored parentContainerId text. Example: passing a
        /// server id only finds children that were saved with that same value as their parent.
        /// </summary>
        public DataTable GetChildContainers(string containerMongoId, string siteId)
        {
            DataTable dtResult = null;
            string query = "SELECT *,Cm.siteId,Cm.aggregationId,Cm.isDefaultAggregation FROM tbl_containers C";
            query += " INNER JOIN tbl_containerSiteAggregationMapping Cm ON Cm.containerClientId=C.containerClientId ";
            query += " AND Cm.siteId='" + EscapeSqlText(siteId) + "'";
            query += " AND C.parentContainerId='" + EscapeSqlText(containerMongoId) + "'";
            dtResult = DataLayer.SQLiteCallbQuary(query);
            return dtResult;
        }

        /// <summary>
        /// Type values are compared as text, matching the quoted strings that the insert builders
        /// write into containerType.
        /// </summary>
        public DataTable GetMeterContainers(string siteId)
        {
            DataTable dtResult = null;
            string query = "SELECT *,Cm.siteId,Cm.aggregationId,Cm.isDefaultAggregation FROM tbl_containers C";
            query += " INNER JOIN tbl_containerSiteAggregationMapping Cm ON Cm.containerClientId=C.containerClientId ";
            query += " AND Cm.siteId='" + EscapeSqlText(siteId) + "'";
            query += " AND C.parentContainerId=''";
            query += " AND C.containerType NOT IN('1','2','9','10')";
            dtResult = DataLayer.SQLiteCallbQuary(query);
            return dtResult;
        }

        #endregion


        #region ContainerQueryManagement-Server

        /// <summary>
        /// Appends, into three separate accumulators, the container insert, a site-mapping insert
        /// with an empty aggregation id, and the aggregation SQL. Keeping them apart lets callers
        /// run every container insert before any mapping UPDATE.
        /// </summary>
        private void InsertContainerAndRelatedItemQuery(Container container, ref DeletedAndInsertQuery deletedAndInsertQuery)
        {
            deletedAndInsertQuery.containerBulkQuery = deletedAndInsertQuery.containerBulkQuery + DesignInsertContainerQuery(container);
            deletedAndInsertQuery.containerSiteMappingBulkQuery = deletedAndInsertQuery.containerSiteMappingBulkQuery + DesignSiteAndAggregationMappingQuery(container.containerClientId, string.Empty, false, UserDetail.GetSiteId());
            deletedAndInsertQuery.containerAggregationAndMappingUpdateBulkQuery = deletedAndInsertQuery.containerAggregationAndMappingUpdateBulkQuery + GetAggregationQuery(container.aggregations, container);
        }

        /// <summary>
        /// Appends six deletes for one id to their accumulators. The container delete matches
        /// containerId or containerClientId, while the other five match only client-id columns, and
        /// the mapping and container-aggregation deletes only touch the current site.
        /// </summary>
        private void DeleteContainerAndRelatedItemQuery(string containerId, ref DeletedAndInsertQuery deletedAndInsertQuery)
        {
            deletedAndInsertQuery.deleteContainerObject = deletedAndInsertQuery.deleteContainerObject + DesignDeleteContainer(containerId);
            deletedAndInsertQuery.deleteSiteContainerAggregationMappingObject = deletedAndInsertQuery.deleteSiteContainerAggregationMappingObject + DesignDeleteContainerSiteMapping(containerId, UserDetail.GetSiteId());
            deletedAndInsertQuery.deleteContainerAggregationObject = deletedAndInsertQuery.deleteContainerAggregationObject + DesignDeleteContainerAggregationSiteMapping(containerId, UserDetail.GetSiteId());
            deletedAndInsertQuery.deleteTemplateObject = deletedAndInsertQuery.deleteTemplateObject + DesignDeleteTemplateObject(containerId);
            deletedAndInsertQuery.deleteTemplateObjectAggregationObject = deletedAndInsertQuery.deleteTemplateObjectAggregationObject + DesignDeleteTemplateObjectAggregation(containerId);
            deletedAndInsertQuery.deleteTemplateObjectAggregationObjectMapping = deletedAndInsertQuery.deleteTemplateObjectAggregationObjectMapping + DesignDeleteTemplateObjectAggregationMapping(containerId);
        }
        #endregion

        #region ContainerOfflineManagement
        /// <summary>
        /// Inserts a locally created container and its site-mapping row in one statement string, so
        /// both are sent in a single DataLayer call. It returns the DataLayer status, or -1 after
        /// logging an exception.
        /// </summary>
        public int InsertContainer(string containerId, string containerClientId, string name, string parentClientId, string parentContainerName, string description, string containerTypeId)
        {
            try
            {
                var query = "INSERT INTO tbl_containers ";
                query = query + " (containerId";
                query = query + " ,containerClientId";
                query = query + " ,containerName";
                query = query + " ,parentContainerId";
                query = query + " ,parentContainerName";
                query = query + " ,descriptions";
                query = query + " ,containerType";
                query = query + " ,systemType";
                query = query + " ,status)";
                query = query + " VALUES";
                query = query + " ('" + EscapeSqlText(containerId) + "'";
                query = query + " ,'" + EscapeSqlText(containerClientId) + "'";
                query = query + " ,'" + Utilities.HandleSingleQuotes(name) + "'";
                query = query + " ,'" + EscapeSqlText(parentClientId) + "'";
                query = query + " ,'" + Utilities.HandleSingleQuotes(parentContainerName) + "'";
                query = query + " ,'" + Utilities.HandleSingleQuotes(description) + "'";
                query = query + " ,'" + EscapeSqlText(containerTypeId) + "'";
                query = query + " ,'user'";
                query = query + " ,'" + Utilities.ConvertBoolenToInt(true) + "');";
                // Without this mapping row the container would not appear in GetAllContainers,
                // which joins on tbl_containerSiteAggregationMapping for the site.
                query += DesignSiteAndAggregationMappingQuery(containerClientId, string.Empty, false, UserDetail.GetSiteId());

                // The status meaning comes from DataLayer.SQLiteCallbQuaryWithBoolStatus. -1 is
                // this method's own failure value.
                return DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// Rewrites id, name, parent and description for the row with the given client id. Type,
        /// systemType and the site mapping stay unchanged. It returns -1 after logging an
        /// exception.
        /// </summary>
        public int UpdateContainer(string containerId, string containerClientId, string name, string parentClientId, string parentContainerName, string description)
        {
            try
            {
                var query = "UPDATE tbl_containers";
                query = query + " SET containerId='" + EscapeSqlText(containerId) + "',containerName='" + Utilities.HandleSingleQuotes(name) + "',";
                query = query + " parentContainerId='" + EscapeSqlText(parentClientId) + "',parentContainerName='" + Utilities.HandleSingleQuotes(parentContainerName) + "',descriptions='" + Utilities.HandleSingleQuotes(description) + "'";
                query = query + " WHERE containerClientId='" + EscapeSqlText(containerClientId) + "';";
                return DataLayer.SQLiteCallbQuaryWithBoolStatus(query);
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return -1;
            }
        }

        #endregion

        #region ContainerOfflineAndServerCommom
        /// <summary>
        /// Builds, but does not run, the INSERT for one container model. A null parentIdName
        /// becomes empty parent columns. Any exception while building gives an empty string, which
        /// ExecuteBulkQuery treats as nothing to run.
        /// </summary>
        public string DesignInsertContainerQuery(Container container)
        {
            try
            {
                var query = "INSERT INTO tbl_containers ";
                query = query + " (containerId";
                query = query + " ,containerClientId";
                query = query + " ,containerName";
                query = query + " ,parentContainerId";
                query = query + " ,parentContainerName";
                query = query + " ,parentTemplateClientId";
                query = query + " ,parentTemplateId";
                query = query + " ,descriptions";
                query = query + " ,containerType";
                query = query + " ,systemType";
                query = query + " ,status)";
                query = query + " VALUES";
                query = query + " ('" + EscapeSqlText(container.id) + "'";
                query = query + " ,'" + EscapeSqlText(container.containerClientId) + "'";
                query = query + " ,'" + Utilities.HandleSingleQuotes(container.name) + "'";
                // Id-like values go through EscapeSqlText, while names and descriptions use
                // Utilities.HandleSingleQuotes.
                query = query + " ,'" + (container.parentIdName != null ? EscapeSqlText(container.parentIdName.id) : string.Empty) + "'";
                query = query + " ,'" + (container.parentIdName != null ? Utilities.HandleSingleQuotes(container.parentIdName.name) : string.Empty) + "'";
                query = query + " ,'" + EscapeSqlText(container.templateClientId) + "'";
                query = query + " ,'" + EscapeSqlText(container.templateId) + "'";
                query = query + " ,'" + Utilities.HandleSingleQuotes(container.description) + "'";
                query = query + " ,'" + EscapeSqlText(container.containerType) + "'";
                query = query + " ,'" + EscapeSqlText(container.categoryType) + "'";
                query = query + " ,'" + Utilities.ConvertBoolenToInt(true) + "');";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the site-mapping INSERT. Callers pass an empty aggregation id and false;
        /// DesignUpdateAggregationIdInMappingQuery fills the id in later.
        /// </summary>
        public string DesignSiteAndAggregationMappingQuery(string containerClientId, string aggregationId, bool isDefaultAggregation, string siteId)
        {
            try
            {
                var query = "INSERT INTO tbl_containerSiteAggregationMapping ";
                query = query + " (containerClientId";
                query = query + " ,aggregationId";
                query = query + " ,isDefaultAggregation";
                query = query + " ,siteId)";
                query = query + " VALUES";
                query = query + " ('" + EscapeSqlText(containerClientId) + "'";
                query = query + " ,'" + EscapeSqlText(aggregationId) + "'";
                query = query + " ,'" + Utilities.ConvertBoolenToInt(isDefaultAggregation) + "'";
                query = query + " ,'" + EscapeSqlText(siteId) + "');";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }
        /// <summary>
        /// Builds an UPDATE that points a container's mapping row for one site at an aggregation
        /// id. It matches only rows that already exist, so a matching mapping row has to be
        /// inserted before it runs.
        /// </summary>
        public string DesignUpdateAggregationIdInMappingQuery(string containerClientId, string aggregationId, bool isDefaultAggregation, string siteId)
        {
            try
            {
                var query = "UPDATE tbl_containerSiteAggregationMapping "
                + " SET aggregationId='" + EscapeSqlText(aggregationId) + "',isDefaultAggregation='" + Utilities.ConvertBoolenToInt(isDefaultAggregation) + "'";
                query = query + " WHERE containerClientId='" + EscapeSqlText(containerClientId) + "' AND siteId='" + EscapeSqlText(siteId) + "';";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds one tbl_aggregations INSERT. Numbers are written with ToString, and the operator
        /// text is escaped. Several rows may share an aggregationId; GetAggregationQuery gives all
        /// of a container's aggregations the same one.
        /// </summary>
        public string DesignAggregationQuery(string aggregationId, Aggregations aggregation)
        {
            try
            {
                var query = "INSERT INTO tbl_aggregations ";
                query = query + " (aggregationId";
                query = query + " ,typeId";
                query = query + " ,sequenceNumber";
                query = query + " ,matchValue";
                query = query + " ,plusPercentage";
                query = query + " ,minusPercentage";
                query = query + " ,delayTime";
                query = query + " ,operator";
                query = query + " ,status)";
                query = query + " VALUES";
                query = query + " ('" + EscapeSqlText(aggregationId) + "'";
                query = query + " ,'" + aggregation.aggregationType.ToString() + "'";
                query = query + " ,'" + aggregation.sequenceNumber.ToString() + "'";
                query = query + " ,'" + aggregation.matchValueWith.ToString() + "'";
                query = query + " ,'" + aggregation.plusPercentage.ToString() + "'";
                query = query + " ,'" + aggregation.minusPercentage.ToString() + "'";
                // The delayTime column is filled from delayTimeSeconds; reading back puts the
                // value into both properties.
                query = query + " ,'" + aggregation.delayTimeSeconds.ToString() + "'";
                query = query + " ,'" + EscapeSqlText(aggregation.aggregationOperator) + "'";
                query = query + " ,'" + Utilities.ConvertBoolenToInt(true) + "');";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Links an aggregation id to a template object's melvobexObjectClientId.
        /// GetTemplateObjectAggregation later filters on this objectClientId column.
        /// </summary>
        public string DesignTemplateObjectIdAndAggregationIdMappingQuery(string aggregationId, string templateObjectId)
        {
            try
            {
                var query = "INSERT INTO tbl_templateObjectAggregationMapping";
                query = query + " (aggregationId";
                query = query + " ,objectClientId)";
                query = query + " VALUES";
                query = query + " ('" + EscapeSqlText(aggregationId) + "'";
                query = query + " ,'" + EscapeSqlText(templateObjectId) + "');";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }


        /// <summary>
        /// Builds the INSERT for one template object under the given container client id, which is
        /// stored as parentTemplateId. A null objectUnit or energyUnitRateConversion gives an empty
        /// unit, a 0 conversion value and an empty energy type.
        /// </summary>
        public string DesignInsertTemplateObjectQuery(string templateClientId, TemplateMelvobexObject templateMelvobexObject)
        {
            try
            {

                var query = "INSERT INTO tbl_templateObjects ";
                query = query + " (objectServerId";
                query = query + " ,bsmObjectClientId";
                query = query + " ,melvobexObjectClientId";
                query = query + " ,parentTemplateId";
                query = query + " ,objectName";
                query = query + " ,modifiedObjectName";
                query = query + " ,instanceNumber";
                query = query + " ,objectType";
                query = query + " ,objectControllerType";
                query = query + " ,unitId";
                query = query + " ,conversionValue";
                query = query + " ,energyType";
                query = query + " ,status)";
                query = query + " VALUES";
                query = query + " ('" + EscapeSqlText(templateMelvobexObject.id) + "'";
                query = query + " ,'" + EscapeSqlText(templateMelvobexObject.bacnetObjectClientId) + "'";
                query = query + " ,'" + EscapeSqlText(templateMelvobexObject.melvobexObjectClientId) + "'";
                query = query + " ,'" + EscapeSqlText(templateClientId) + "'";
                query = query + " ,'" + Utilities.HandleSingleQuotes(templateMelvobexObject.objectName) + "'";
                query = query + " ,'" + Utilities.HandleSingleQuotes(templateMelvobexObject.objectModifiedName) + "'";
                query = query + " ,'" + templateMelvobexObject.instanceNumber.ToString() + "'";
                query = query + " ,'" + EscapeSqlText(templateMelvobexObject.objectType) + "'";
                query = query + " ,'" + EscapeSqlText(templateMelvobexObject.objectControllerType) + "'";
                query = query + " ,'" + (templateMelvobexObject.objectUnit != null ? EscapeSqlText(templateMelvobexObject.objectUnit.unitId) : "") + "'";
                // The float literal 0f is promoted to double in the conditional, so both branches
                // give a double before ToString.
                query = query + " ,'" + (templateMelvobexObject.energyUnitRateConversion != null ? templateMelvobexObject.energyUnitRateConversion.conversionValue : 0f).ToString() + "'";
                query = query + " ,'" + (templateMelvobexObject.energyUnitRateConversion != null ? EscapeSqlText(templateMelvobexObject.energyUnitRateConversion.energyType) : "") + "'";
                query = query + " ,'" + Utilities.ConvertBoolenToInt(true) + "');";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Matching either column lets one id value remove a container whether it is known by its
        /// server id or by its client id.
        /// </summary>
        public string DesignDeleteContainer(string containerClientId)
        {
            try
            {
                var query = "DELETE FROM tbl_containers WHERE containerId='" + EscapeSqlText(containerClientId) + "' OR containerClientId='" + EscapeSqlText(containerClientId) + "';";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes only the mapping for the given site, so the same container's mapping rows for
        /// other sites stay.
        /// </summary>
        public string DesignDeleteContainerSiteMapping(string containerClientId, string siteId)
        {
            try
            {
                var query = " DELETE FROM tbl_containerSiteAggregationMapping WHERE tbl_containerSiteAggregationMapping.containerClientId='" + EscapeSqlText(containerClientId) + "' AND tbl_containerSiteAggregationMapping.siteId='" + EscapeSqlText(siteId) + "';";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes the aggregations that the container's mapping row for this site points to. It
        /// reads the mapping table, so it must run before DesignDeleteContainerSiteMapping.
        /// </summary>
        public string DesignDeleteContainerAggregationSiteMapping(string containerClientId, string siteId)
        {
            try
            {
                var query = " DELETE FROM tbl_aggregations WHERE aggregationId IN";
                query = query + " (SELECT tbl_containerSiteAggregationMapping.aggregationId FROM tbl_containerSiteAggregationMapping";
                query = query + " WHERE tbl_containerSiteAggregationMapping.containerClientId='" + EscapeSqlText(containerClientId) + "' AND tbl_containerSiteAggregationMapping.siteId='" + EscapeSqlText(siteId) + "');";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Removes the template objects stored under this container client id. The two
        /// template-aggregation deletes select object ids from this table, so they must run before
        /// it.
        /// </summary>
        public string DesignDeleteTemplateObject(string containerClientId)
        {
            try
            {
                var query = "DELETE FROM tbl_templateObjects WHERE parentTemplateId='" + EscapeSqlText(containerClientId) + "';";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Goes through two subqueries: template objects of the container, then their mapping rows,
        /// then the aggregation ids to delete. Both the mapping rows and the object rows must still
        /// exist when it runs.
        /// </summary>
        public string DesignDeleteTemplateObjectAggregation(string containerClientId)
        {
            try
            {
                var query = " DELETE FROM tbl_aggregations WHERE aggregationId IN";
                query = query + " (SELECT tbl_templateObjectAggregationMapping.aggregationId FROM tbl_templateObjectAggregationMapping";
                query = query + " WHERE tbl_templateObjectAggregationMapping.objectClientId IN";
                query = query + " (SELECT tbl_templateObjects.melvobexObjectClientId FROM tbl_templateObjects WHERE tbl_templateObjects.parentTemplateId='" + EscapeSqlText(containerClientId) + "'));";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Removes mapping rows for the container's template objects. Since it reads
        /// tbl_templateObjects, it must run before DesignDeleteTemplateObject.
        /// </summary>
        public string DesignDeleteTemplateObjectAggregationMapping(string containerClientId)
        {
            try
            {
                var query = " DELETE FROM tbl_templateObjectAggregationMapping WHERE tbl_templateObjectAggregationMapping.objectClientId IN";
                query = query + " (SELECT tbl_templateObjects.melvobexObjectClientId FROM tbl_templateObjects WHERE tbl_templateObjects.parentTemplateId='" + EscapeSqlText(containerClientId) + "');";

                return query;
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes one container's local data as six separate statements, in an order where each
        /// subquery still finds the rows it reads. It returns the sum of the six DataLayer
        /// statuses.
        /// </summary>
        public Task<int> DesignDeleteContainerDetail(string containerClientId)
        {
            return Task.Run(() =>
            {
                int rowQueryStatus = DataLayer.SQLiteCallbQuaryWithBoolStatus(DesignDeleteTemplateObjectAggregation(containerClientId));
                rowQueryStatus = rowQueryStatus + DataLayer.SQLiteCallbQuaryWithBoolStatus(DesignDeleteTemplateObjectAggregationMapping(containerClientId));
                rowQueryStatus = rowQueryStatus + DataLayer.SQLiteCallbQuaryWithBoolStatus(DesignDeleteTemplateObject(containerClientId));
                rowQueryStatus = rowQueryStatus + DataLayer.SQLiteCallbQuaryWithBoolStatus(DesignDeleteContainerAggregationSiteMapping(containerClientId, UserDetail.GetSiteId()));
                rowQueryStatus = rowQueryStatus + DataLayer.SQLiteCallbQuaryWithBoolStatus(DesignDeleteContainerSiteMapping(containerClientId, UserDetail.GetSiteId()));
                rowQueryStatus = rowQueryStatus + DataLayer.SQLiteCallbQuaryWithBoolStatus(DesignDeleteContainer(containerClientId));
                return rowQueryStatus;
            });
        }

        /// <summary>
        /// Runs one batch of concatenated statements through DataLayer. A null or empty batch
        /// returns -1 without a call, and an exception is logged and also gives -1, so callers
        /// cannot tell these cases apart by the result.
        /// </summary>
        public int ExecuteBulkQuery(string bulkQuery)
        {
            int queryStatus = -1;
            try
            {
                if (bulkQuery != null && bulkQuery.Length > 0)
                {
                    queryStatus = DataLayer.SQLiteCallbQuaryWithBoolStatus(bulkQuery);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return queryStatus;
        }

        #endregion
        /// <summary>
        /// Compares a numeric type string with an int. Example: ("2", 2) is true, and null or "" is
        /// false. A non-numeric string throws FormatException from Int32.Parse.
        /// </summary>
        public bool CheckContainerType(String containerType, int matchType)
        {
            if (containerType != null && containerType.Length > 0 && Int32.Parse(containerType) == matchType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// "Hall 'A'" becomes "Hall ''A''". Null becomes an empty string, so optional fields are
        /// written as ''.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }
    }
}
