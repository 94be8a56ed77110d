using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace engineeringTool.Services
{
    /// <summary>
    /// Moves scanned points into templates, containers and devices. Every change to a tree view
    /// child list is done through the application dispatcher, because the lists are bound to the
    /// UI.
    /// </summary>
    public class DragAndDropService
    {
        /// <summary>
        /// Declared variable to make singleton pattern
        /// </summary>
        private static DragAndDropService instance;

        /// <summary>
        /// Method to get singleton instance
        /// </summary>
        /// <returns></returns>
        public static DragAndDropService GetInstance()
        {
            // Created on the first call. Later calls return the same instance.
            if (instance == null)
            {
                instance = new DragAndDropService();
            }
            return instance;
        }

        /// <summary>
        /// The method to move the Template object in Melvobex Device or Device Container 
        /// </summary>
        /// <param name="selectedItems"> The containers in which n number of objects selected to drag</param>
        /// <param name="targetItemOfTreeView"> The Melvobex device or Device Container on which we drag and drop the containers or objects</param>
        public Task<ObservableCollection<TreeViewData>> DragObjectInTemplate(List<TreeViewData> selectedItems, TreeViewData targetItemOfTreeView)
        {
            // Runs on a thread pool thread. Only the child list update is sent to the UI thread.
            return Task.Run(() =>
            {
                foreach (var selectedItem in selectedItems)
                {
                    try
                    {
                        bool isObjectAlreadyExist = false;
                        // A target with no children gets an empty collection here. Duplicate
                        // checking and adding follow for every item.
                        if (targetItemOfTreeView.childNodes == null)
                        {
                            targetItemOfTreeView.childNodes = new ObservableCollection<TreeViewData>();
                        }
                        if (targetItemOfTreeView.childNodes != null)
                        {
                            // Duplicates are found by the existing child's modifiedOName equal to
                            // the dragged objectName. Every child needs a non-null objectProperty;
                            // otherwise the exception is logged and this item is skipped.
                            List<TreeViewData> matchedObject = targetItemOfTreeView.childNodes.Where(obj => obj.objectProperty.modifiedOName == selectedItem.objectProperty.objectName).ToList();
                            if (matchedObject != null && matchedObject.Count > 0)
                            {
                                isObjectAlreadyExist = true;
                            }
                            if (isObjectAlreadyExist == false)
                            {
                                string clientId = Utilities.GetClientId(FixStrings.ObjectPrefixString, 0);
                                // One-based position after the last child, e.g. 3 existing
                                // children give index 4.
                                TreeViewData newTemplateObject = new TreeViewData()
                                {
                                    id = selectedItem.id,
                                    index = targetItemOfTreeView.childNodes.Count + 1,
                                    headerName = selectedItem.objectProperty.objectName,
                                    modifiedHeaderName = selectedItem.objectProperty.objectName,
                                    types = CustomEnumOfMelvobexMapping.OBJECTS.ToString(),
                                    property = SetCommonProperty(selectedItem.id, targetItemOfTreeView.property.melvobexId, targetItemOfTreeView.id, selectedItem.property.instanceId, selectedItem.property.ipAddress, selectedItem.property.deviceId, selectedItem.property.port, (int)BacnetObjectTypeConstant.OBJECT_DEVICE, clientId),
                                    objectProperty = SetObjectProperty(selectedItem, selectedItem.objectProperty.type, GetObjectControllerType(selectedItem.property.type)),
                                    parentNode = targetItemOfTreeView,
                                    lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond()
                                };
                                // Invoke is synchronous. The add has finished before the next item
                                // is processed, so the next item's Count and duplicate check
                                // include this node. The collection backs the tree view and is
                                // only changed on the dispatcher thread.
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
                                {
                                    targetItemOfTreeView.childNodes.Add(newTemplateObject);
                                }));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged per item so that the remaining selected items are still
                        // processed.
                        LoggingService.Error(ex);
                    }
                }
                // Returns the target's child collection itself, not a copy.
                return targetItemOfTreeView.childNodes;
            });
        }

        /// <summary>
        /// The method to move the Device Object in Device Container
        /// </summary>
        /// <param name="selectedItems">The devices in which n number of objects selected to drag</param>
        /// <param name="targetItemOfTreeView">The Container on which we drag and drop the devices or objects</param>
        public Task<ObservableCollection<TreeViewData>> DragObjectInContainer(ObservableCollection<TreeViewData> observableCollection, List<TreeViewData> selectedItems, TreeViewData targetItemOfTreeView)
        {
            // Runs on a thread pool thread. A matching deleted object is restored instead of added
            // again.
            return Task.Run(() =>
            {
                foreach (var selectedItem in selectedItems)
                {
                    try
                    {
                        if (targetItemOfTreeView.childNodes == null)
                        {
                            targetItemOfTreeView.childNodes = new ObservableCollection<TreeViewData>();
                        }
                        TreeViewData matchedObject = null;
                        // Searches the whole tree. A deleted object with the same id is switched
                        // back to active and returned. An already active one is returned
                        // unchanged. In both cases no new node is created.
                        matchedObject = CheckObjectAndUpdateInDeviceContainer(observableCollection, selectedItem, (int)DragAndDropServicesStatus.STATUS_DELETED, (int)DragAndDropServicesStatus.STATUS_ACTIVE, matchedObject);
                        // Only an id with no deleted or active match outside a device's direct
                        // children gets a new node.
                        if (matchedObject == null)
                        { 
                            string clientId = Utilities.GetClientId(FixStrings.ObjectPrefixString, 0);
                            TreeViewData newObject = new TreeViewData()
                            {
                                id = selectedItem.id,
                                index = targetItemOfTreeView.childNodes.Count + 1,
                                headerName = selectedItem.objectProperty.objectName,
                                modifiedHeaderName = selectedItem.objectProperty.objectName,
                                types = CustomEnumOfMelvobexMapping.OBJECTS.ToString(),
                                property = SetCommonProperty(selectedItem.id, targetItemOfTreeView.property.melvobexId, targetItemOfTreeView.id, selectedItem.property.instanceId, selectedItem.property.ipAddress, selectedItem.property.deviceId, selectedItem.property.port, (int)BacnetObjectTypeConstant.OBJECT_DEVICE, clientId),
                                objectProperty = SetObjectProperty(selectedItem, selectedItem.objectProperty.type, GetObjectControllerType(selectedItem.property.type)),
                                parentNode = targetItemOfTreeView,
                                lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond()
                            };

                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
                            {
                                targetItemOfTreeView.childNodes.Add(newObject);
                            }));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged per item so that the remaining selected items are still
                        // processed.
                        LoggingService.Error(ex);
                    }
                }
                return targetItemOfTreeView.childNodes;
            });
        }

        /// <summary>
        /// The method to create the new container in container(type 1)
        /// </summary>
        /// <param name="selectedObject">The container from where we drag</param>
        /// <param name="selectedScannedBacnetDeviceItemsForMove">The list of objects which we scan and drag</param>
        /// <param name="tragetItemOfContainerOrDevice">The container or device in which we drag</param>
        /// <param name="deviceObjects">The object which are added in the device after scan</param>
        /// <returns></returns>
        public Task<TreeViewData> CreateContainerThroughTemplate(List<TreeViewData> selectedObject, Dictionary<TreeViewData, string> selectedScannedBacnetDeviceItemsForMove, TreeViewData tragetItemOfContainerOrDevice, List<TreeViewData> deviceObjects)
        {
            // Creates one container per key of the dictionary. The new containers go next to the
            // target, under its parent.
            return Task.Run(async () =>
            {
                // One try covers the whole loop. A failure on one key is logged and stops the
                // remaining containers from being created. Containers already added stay.
                try
                {
                    foreach (TreeViewData item in selectedScannedBacnetDeviceItemsForMove.Keys)
                    {
                        // The container node's types holds the multi-state value type as a numeric
                        // string. Its property.type carries the template container constant
                        // instead.
                        string actualContainerType = Convert.ToString((int)BacnetObjectTypeConstant.OBJECT_MULTI_STATE_VALUE);
                        int customContainerType = (int)CustomBacnetObjectTypeConstant.OBJECT_TEMPLATE_CONTAINER;
                        string clientContainerId = Utilities.GetClientId(FixStrings.ContainerPrefixString, 0);

                        TreeViewData container = new TreeViewData();
                        container.id = clientContainerId;
                        container.headerName = item.headerName;
                        container.modifiedHeaderName = item.headerName;
                        container.types = actualContainerType;
                        // The container overload's fourth parameter is templateClientId, so the
                        // target's id is stored there and templateId stays empty. The new
                        // container's own id goes into containerId.
                        container.property = SetCommonProperty(tragetItemOfContainerOrDevice.property.melvobexId, clientContainerId, customContainerType, tragetItemOfContainerOrDevice.id, string.Empty);
                        container.parentNode = tragetItemOfContainerOrDevice;
                        container.isUsed = false;
                        // Awaited before the container is saved, so the saved container already
                        // holds its matching objects.
                        container.childNodes = await this.GetObjectOfNewContainerCreatedByTemplate(container, selectedObject, tragetItemOfContainerOrDevice, deviceObjects);
                        container.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                        // Under a MELVOBEX_DEVICE parent the container is saved with an empty
                        // parent id and name. Otherwise the parent's id and header name are
                        // passed.
                        if(tragetItemOfContainerOrDevice.parentNode.types == CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString())
                        {
                            ContainerService.GetInstance().CreateContainerForLocal(container, "", "");
                        }
                        else
                        {
                            ContainerService.GetInstance().CreateContainerForLocal(container, tragetItemOfContainerOrDevice.parentNode.id, tragetItemOfContainerOrDevice.parentNode.headerName);
                        }

                        // Uses Normal priority, unlike the object adds, which use Background.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                        {
                            // The new container is added to the target's parent as a sibling of
                            // the target, not inside it. The target must have a parent, or the
                            // exception is logged.
                            tragetItemOfContainerOrDevice.parentNode.childNodes.Add(container);
                        }));
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
                // Returns the target node, not the created containers.
                return tragetItemOfContainerOrDevice;
            });
        }

        /// <summary>
        /// The method to get the object list for new container to be create
        /// </summary>
        /// <param name="container">The new container which has to get the objects</param>
        /// <param name="selectedObjects">The objects which we scanned and drag to the container</param>
        /// <param name="tragetTemplateContainer">The container from where we want to drag the objects</param>
        /// <param name="deviceObjects">The device object list</param>
        /// <returns></returns>
        public Task<ObservableCollection<TreeViewData>> GetObjectOfNewContainerCreatedByTemplate(TreeViewData container, List<TreeViewData> selectedObjects, TreeViewData tragetTemplateContainer, List<TreeViewData> deviceObjects)
        {
            return Task.Run(() =>
            {
                ObservableCollection<TreeViewData> objectCollection = new ObservableCollection<TreeViewData>();
                // Returns an empty collection when the template has no children.
                if (tragetTemplateContainer != null && tragetTemplateContainer.childNodes != null && tragetTemplateContainer.childNodes.Count > 0)
                {
                    foreach (TreeViewData templateContainerObject in tragetTemplateContainer.childNodes)
                    {
                        foreach (TreeViewData deviceObject in selectedObjects)
                        {
                            // Selected objects whose id is already among deviceObjects are
                            // skipped. deviceObjects must not be null.
                            List<TreeViewData> matchedObject = deviceObjects.Where(obj => obj.id == deviceObject.id).ToList();
                            if (matchedObject != null && matchedObject.Count == 0)
                            {
                                // Matches on name with spaces trimmed (only ' ', not tabs) plus
                                // equal type. A selected object is added once for every template
                                // child it matches, so two template children with the same name
                                // and type give two entries.
                                if (templateContainerObject.modifiedHeaderName.Trim(' ') == deviceObject.objectProperty.objectName.Trim(' ') && templateContainerObject.objectProperty.type == deviceObject.objectProperty.type)
                                {
                                    try
                                    {
                                        string clientId = Utilities.GetClientId(FixStrings.ObjectPrefixString, 0);
                                        TreeViewData newObject = new TreeViewData()
                                        {
                                            id = deviceObject.id,
                                            headerName = deviceObject.objectProperty.objectName,
                                            modifiedHeaderName = deviceObject.objectProperty.objectName,
                                            types = CustomEnumOfMelvobexMapping.OBJECTS.ToString(),
                                            parentNode = container,
                                            aggregations = deviceObject.aggregations != null ? deviceObject.aggregations : (container.aggregations != null ? container.aggregations : null),
                                            property = SetCommonProperty(deviceObject.id, container.property.melvobexId, container.id, deviceObject.objectProperty.objectId, deviceObject.property.ipAddress, deviceObject.property.deviceId, deviceObject.property.port, (int)BacnetObjectTypeConstant.OBJECT_DEVICE, clientId),
                                            objectProperty = SetObjectProperty(deviceObject, deviceObject.objectProperty.type, GetObjectControllerType(deviceObject.property.type)),
                                            objectUnit = Utilities.SetObjectUnit(deviceObject.objectUnit),
                                            energyUnitRateConversion = Utilities.SetObjectEnergyTypeAndConversion(deviceObject.energyUnitRateConversion),
                                            isUsed = false,
                                            lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond()
                                        };
                                        objectCollection.Add(newObject);
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingService.Error(ex);
                                    }
                                }
                            }
                        }
                    }
                }
                return objectCollection;
            });
        }

        /// <summary>
        /// The method to move the objecct from selected to target container
        /// </summary>
        /// <param name="deviceActionOn"> The enum variable to know the deleting action is on the object or the container</param>
        /// <param name="observableCollection"> The collection of containers and the objects</param>
        /// <param name="draggedItem"> The object which we have to drag</param>
        /// <param name="targetItemOfTreeView"> The target container on which we drag</param>
        /// <returns></returns>
        public Task<TreeViewData> DragObjectFromContainerToContainer(int deviceActionOn, ObservableCollection<TreeViewData> observableCollection, TreeViewData draggedItem, TreeViewData targetItemOfTreeView)
        {
            // Runs on a thread pool thread. Returns the moved node, or null when an active copy
            // already exists in another container.
            return Task.Run(() =>
            {
                List<TreeViewData> matchedObject = new List<TreeViewData>();
                // Looks for active copies with the same id in a different container. The dragged
                // item's own container is excluded, so the item does not block itself. If any copy
                // is found, nothing moves and null is returned.
                matchedObject = this.CheckObjectInDeviceContainerCollection(draggedItem, observableCollection, matchedObject);
                if (matchedObject == null || (matchedObject != null && matchedObject.Count == 0))
                {
                    // Records the removal under the item's old client id, old parent id and old
                    // device id. It must run before the dispatcher block below, which replaces the
                    // client id.
                    DeletedItemFromMapping.AddDeletedObjectItem(deviceActionOn, draggedItem.property.clientId, draggedItem.parentNode.id, draggedItem.property.melvobexId);
                    // Same reference as draggedItem, not a copy. The move changes the dragged node
                    // in place and returns it.
                    TreeViewData newObject = draggedItem;
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
                    {
                        // A moved object gets a fresh server id and client id.
                        string serverId = Utilities.GetServerId();
                        string clientId = Utilities.GetClientId(FixStrings.ObjectPrefixString, 0);
                        // Re-points the object at the target container and the target's device.
                        newObject.property.containerId = targetItemOfTreeView.id;
                        newObject.property.melvobexId = targetItemOfTreeView.property.melvobexId;
                        newObject.property.clientId = clientId;
                        newObject.property.serverId = serverId;
                        newObject.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                        // Removes from the old parent before adding to the target, so the node is
                        // never in two child lists at once.
                        draggedItem.parentNode.childNodes.Remove(draggedItem);
                        targetItemOfTreeView.childNodes.Add(newObject);
                        newObject.parentNode = targetItemOfTreeView;
                        // Replaces the target's child collection with the sorted result instead of
                        // reordering in place.
                        targetItemOfTreeView.childNodes = Utilities.SortTreeviewData(targetItemOfTreeView.childNodes);
                    }));
                    return newObject;
                }
                else return null;
            });
        }

        /// <summary>
        /// The method to check the object is the target container or not.
        /// If found, inform the user through the message box
        /// </summary>
        /// <param name="targetContainer">Container in which the objects are being drag and drop</param>
        /// <param name="observableCollection">The whole collection of the container and objects</param>
        /// <param name="selectedScannedBacnetDeviceItemsForMove">The selected objects for drag and drop</param>
        /// <param name="message">The message to show the user</param>
        /// <returns></returns>
        public bool CheckTemplateObjectInDeviceContainer(TreeViewData targetContainer, ObservableCollection<TreeViewData> observableCollection, Dictionary<TreeViewData, string> selectedScannedBacnetDeviceItemsForMove, ref string message)
        {
            bool isObjectAlreadyExist = false;
            try
            {
                TreeViewData parentItem = targetContainer.parentNode;
                // The message is reset to the heading line even when no duplicate is found.
                // Callers should only show it when true is returned.
                message = UserMessages.SorrySystemCanNotCreateObjectBecauseOfString + Environment.NewLine;
                // targetContainer.childNodes must not be null. Otherwise the exception is logged
                // and false is returned.
                foreach (TreeViewData ChildItem in targetContainer.childNodes)
                {
                    TreeViewData updatedObject = new TreeViewData();
                    foreach (TreeViewData item in selectedScannedBacnetDeviceItemsForMove.Keys)
                    {
                        updatedObject = Utilities.GetTemplateObjectInMelvobexDeviceWithStatusActive(observableCollection, ChildItem, item, null);
                        if (updatedObject != null)
                        {
                            isObjectAlreadyExist = true;
                            // One line is appended for each child and selected key pair that is
                            // found, so a repeated match is listed more than once.
                            message = message + ChildItem.modifiedHeaderName + DynamicMessage.ContainerExistIn(updatedObject.modifiedHeaderName) + Environment.NewLine;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
            return isObjectAlreadyExist;
        }

        /// <summary>
        /// The method to get the device from the container
        /// </summary>
        /// <param name="observableCollection">The observable collection with containers and objects</param>
        /// <param name="melvobexId">The id for the Device</param>
        /// <returns></returns>
        public TreeViewData GetDevice(ObservableCollection<TreeViewData> observableCollection, string melvobexId)
        {
            if (observableCollection != null && observableCollection.Count > 0)
            {
                // Searches only the top level of the collection, and returns the first node whose
                // id equals melvobexId.
                return observableCollection.Where(deviceObj => deviceObj.id == melvobexId).FirstOrDefault();
            }
            else return null;
        }

        /// <summary>
        /// Tthe method to get the all bacnet object of the container
        /// </summary>
        /// <param name="observableCollection">The container collection</param>
        /// <returns></returns>
        public List<TreeViewData> GetTotalObjectInTheContainer(ObservableCollection<TreeViewData> observableCollection)
        {
            if (observableCollection != null && observableCollection.Count > 0)
            {
                // Top level only. Object nodes carry OBJECT_DEVICE as property.type, as set by
                // SetCommonProperty in the drag methods. Returns null, not an empty list, for a
                // null or empty collection.
                List<TreeViewData> objectItems = observableCollection.Where((objectObj) => objectObj.status == (int)DragAndDropServicesStatus.STATUS_ACTIVE && objectObj.property.type == (int)BacnetObjectTypeConstant.OBJECT_DEVICE).ToList();
                return objectItems;
            }
            return null;
        }

        /// <summary>
        /// Tthe method to get the all bacnet container of the container
        /// </summary>
        /// <param name="observableCollection">The container collection</param>
        /// <returns></returns>
        public List<TreeViewData> GetTotalContainersInTheContainer(ObservableCollection<TreeViewData> observableCollection)
        {
            if (observableCollection != null && observableCollection.Count > 0)
            {
                // Top level only. Every active node whose property.type is not OBJECT_DEVICE
                // counts as a container. Returns null for a null or empty collection.
                List<TreeViewData> objectItems = observableCollection.Where((objectObj) => objectObj.status == (int)DragAndDropServicesStatus.STATUS_ACTIVE && objectObj.property.type != (int)BacnetObjectTypeConstant.OBJECT_DEVICE).ToList();
                return objectItems;
            }
            return null;
        }

        /// <summary>
        /// The method to copy the detail of the selected Object and to update it in the target Item
        /// </summary>
        /// <param name="selectedObjects">selected object</param>
        /// <param name="targetItem">Target item</param>
        public Task CopyObjectDetailOnOtherObject(List<TreeViewData> selectedObjects, TreeViewData targetItem)
        {
            return Task.Run(() =>
            {
                try
                {
                    foreach (TreeViewData selectedObject in selectedObjects)
                    {
                        if (selectedObject.objectProperty.type == targetItem.objectProperty.type)
                        {
                            // Every selected object of the same type overwrites the target, so the
                            // last matching one wins.
                            targetItem.id = selectedObject.id;
                            targetItem.modifiedHeaderName = selectedObject.objectProperty.objectName;
                            targetItem.headerName = selectedObject.objectProperty.objectName;
                            targetItem.objectProperty.objectId = selectedObject.objectProperty.objectId;
                        }
                        else
                        {
                            // A type mismatch is only logged. The target is left unchanged and the
                            // loop goes on.
                            LoggingService.Error(UserMessages.PleaseSelectSameTypeObjectString);
                            LoggingService.Error(targetItem.objectProperty);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
            });
        }

        /// <summary>
        /// The method to check the object and to update th eobject in the Device Container
        /// </summary>
        /// <param name="observableCollection">The observable collection containing device with container & object</param>
        /// <param name="tragetItem">Target item</param>
        /// <param name="objectStatus">Object Status</param>
        /// <param name="updatedObjectItem">Updated Object Item</param>
        /// <returns></returns>
        public TreeViewData CheckObjectAndUpdateInDeviceContainer(ObservableCollection<TreeViewData> observableCollection, TreeViewData tragetItem, int objectStatus, int changeStatus, TreeViewData updatedObjectItem)
        {
            if (observableCollection != null)
            {
                foreach (TreeViewData item in observableCollection)
                {
                    // Only object nodes, which have property.type OBJECT_DEVICE, are candidates.
                    // Every node is still searched recursively.
                    if (item.property.type == (int)BacnetObjectTypeConstant.OBJECT_DEVICE)
                    {
                        //Pinpointing the object which is in Delete status and make it in active status
                        if (item.id == tragetItem.id && item.status == objectStatus)
                        {
                            // Objects directly under a device node are not restored. Only objects
                            // inside containers count.
                            if (item.parentNode != null && item.parentNode.types != CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString())
                            {
                                item.status = changeStatus;
                                item.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                                updatedObjectItem = item;
                                return updatedObjectItem;
                            }
                        }
                        //Pinpointing the object which is there in container
                        else if (item.id == tragetItem.id && item.status == changeStatus)
                        {
                            if (item.parentNode != null && item.parentNode.types != CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString())
                            {
                                updatedObjectItem = item;
                                return updatedObjectItem;
                            }
                        }
                    }
                    // The subtree result is carried forward and the scan goes on with later
                    // siblings, so a match in a later sibling replaces it. A null child collection
                    // ends that branch through the null check above.
                    updatedObjectItem = CheckObjectAndUpdateInDeviceContainer(item.childNodes, tragetItem, objectStatus, changeStatus, updatedObjectItem);
                }
            }
            return updatedObjectItem;
        }

        /// <summary>
        /// The method to check the selected objects are already there or not, if yes then show the list for that
        /// </summary>
        /// <param name="selectedObjects">Selected list</param>
        /// <param name="observableCollection">The observable collectio of the containers and objects</param>
        /// <param name="updatedObjectItem">updated values for the object</param>
        /// <returns></returns>
        public List<TreeViewData> CheckObject(List<TreeViewData> selectedObjects, ObservableCollection<TreeViewData> observableCollection, List<TreeViewData> updatedObjectItem)
        {
            if (selectedObjects != null)
            {
                foreach (TreeViewData selectedObject in selectedObjects)
                {
                    // All matches for every selected object build up in the same list.
                    updatedObjectItem = CheckObjectInDeviceCollection(selectedObject, observableCollection, updatedObjectItem);
                }
            }
            return updatedObjectItem;
        }

        /// <summary>
        /// The method to check the object in the device collection
        /// </summary>
        /// <param name="selectedObject">Selected Object</param>
        /// <param name="observableCollection">Observable collection of the whole system</param>
        /// <param name="updatedObjectItem">Updated object</param>
        /// <returns></returns>
        public List<TreeViewData> CheckObjectInDeviceCollection(TreeViewData selectedObject, ObservableCollection<TreeViewData> observableCollection, List<TreeViewData> updatedObjectItem)
        {
            if (observableCollection != null)
            {
                foreach (TreeViewData item in observableCollection)
                {
                    if (item.property.type == (int)BacnetObjectTypeConstant.OBJECT_DEVICE)
                    {
                        if (item.id == selectedObject.id && item.status == (int)DragAndDropServicesStatus.STATUS_ACTIVE)
                        {
                            if (item.parentNode != null && item.parentNode.types != CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString())
                            {
                                // Results are added to the caller's list, which must not be null
                                // once a match exists.
                                updatedObjectItem.Add(item);
                            }
                        }
                    }
                    updatedObjectItem = CheckObjectInDeviceCollection(selectedObject, item.childNodes, updatedObjectItem);
                }
            }
            return updatedObjectItem;
        }

        /// <summary>
        /// The method to check the object in the device collection
        /// </summary>
        /// <param name="selectedObject">Selected Object</param>
        /// <param name="observableCollection">Observable collection of the whole system</param>
        /// <param name="updatedObjectItem">Updated object</param>
        /// <returns></returns>
        public List<TreeViewData> CheckObjectInDeviceContainerCollection(TreeViewData selectedObject, ObservableCollection<TreeViewData> observableCollection, List<TreeViewData> updatedObjectItem)
        {
            if (observableCollection != null)
            {
                foreach (TreeViewData item in observableCollection)
                {
                    if (item.property.type == (int)BacnetObjectTypeConstant.OBJECT_DEVICE)
                    {
                        // Only active object nodes in a container other than the selected item's
                        // are counted. Nodes directly under a MELVOBEX_DEVICE are ignored.
                        if (item.id == selectedObject.id && item.status == (int)DragAndDropServicesStatus.STATUS_ACTIVE && item.property.containerId != selectedObject.property.containerId)
                        {
                            if (item.parentNode != null && item.parentNode.types != CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString())
                            {
                                updatedObjectItem.Add(item);
                            }
                        }
                    }
                    updatedObjectItem = CheckObjectInDeviceContainerCollection(selectedObject, item.childNodes, updatedObjectItem);
                }
            }
            return updatedObjectItem;
        }

        public List<TreeViewData> CheckObjectInOnlyDeviceCollection(TreeViewData selectedObject, ObservableCollection<TreeViewData> observableCollection, List<TreeViewData> updatedObjectItem)
        {
            if (observableCollection != null)
            {
                foreach (TreeViewData item in observableCollection)
                {
                    if (item.property.type == (int)BacnetObjectTypeConstant.OBJECT_DEVICE)
                    {
                        // Duplicate means same id on the same device (melvobexId), in any
                        // container of it.
                        if (item.id == selectedObject.id && item.status == (int)DragAndDropServicesStatus.STATUS_ACTIVE && item.property.melvobexId == selectedObject.property.melvobexId)
                        {
                            if (item.parentNode != null && item.parentNode.types != CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.ToString())
                            {
                                updatedObjectItem.Add(item);
                            }
                        }
                    }
                    updatedObjectItem = CheckObjectInOnlyDeviceCollection(selectedObject, item.childNodes, updatedObjectItem);
                }
            }
            return updatedObjectItem;
        }

        /// <summary>
        /// The method to remove the existing objects from the selected objects list
        /// </summary>
        /// <param name="selectedObjects">The selected object</param>
        /// <param name="observableCollection">The observable collection</param>
        /// <returns></returns>
        public List<TreeViewData> RemoveExistingObjects(List<TreeViewData> selectedObjects, ObservableCollection<TreeViewData> observableCollection)
        {
            List<TreeViewData> matchedObject = new List<TreeViewData>();
            if (selectedObjects != null && selectedObjects.Count > 0)
            {
                // Iterates over a snapshot because matching items are removed from the list being
                // returned.
                foreach (TreeViewData selectedObject in selectedObjects.ToList())
                {
                    matchedObject = CheckObjectInOnlyDeviceCollection(selectedObject, observableCollection, matchedObject);
                    if (matchedObject != null && matchedObject.Count > 0)
                    {
                        selectedObjects.Remove(selectedObject);
                        // Cleared so that the next object's check starts from an empty list.
                        matchedObject.Clear();
                    }
                }
            }
            // The caller's list is changed in place and the same list is returned.
            return selectedObjects;
        }

        /// <summary>
        /// The method to scan the object while dragging if selected is empty
        /// </summary>
        /// <param name="selectedObjects">The selected object</param>
        /// <param name="bACnetClientProcess">To get the device properties through the IP address device id and instance id</param>
        /// <returns></returns>
        public Task ScanObjectWhileDragging(List<TreeViewData> selectedObjects, BACnetClientProcess bACnetClientProcess)
        {
            return Task.Run(async () =>
            {
                // Reads run in parallel within a group. The next group starts only after every
                // read in the current group has finished.
                List<List<TreeViewData>> viewDatas = Utilities.ItemGroupForThread(selectedObjects, 7);
                foreach (List<TreeViewData> itemGroup in viewDatas)
                {
                    List<Task> taskList = new List<Task>();
                    foreach (TreeViewData objects in itemGroup)
                    {
                        taskList.Add(Task.Run(() => bACnetClientProcess.GetBacnetDeviceOrObjectProperties(objects, false)));
                    }
                    // If any read throws, WhenAll rethrows. The returned task faults and later
                    // groups are not scanned.
                    await Task.WhenAll(taskList.ToArray());
                }
            });
        }

        /// <summary>
        /// The method to set the common property for the object and the device
        /// </summary>
        /// <param name="id">id of the item</param>
        /// <param name="melvobexId">id of the melvobex device</param>
        /// <param name="containerId">id of the container</param>
        /// <param name="instanceId">instance id of the object/device</param>
        /// <param name="ipAddress">ip address of the device</param>
        /// <param name="deviceId">device id of the device</param>
        /// <param name="port">port of the device</param>
        /// <param name="types">type of bacnet and custom id</param>
        /// <param name="clientId">id of the client</param>
        /// <returns></returns>
        public Property SetCommonProperty(string id, string melvobexId, string containerId, string instanceId, string ipAddress, string deviceId, string port, int types, string clientId)
        {
            // Object form. Server id and template fields start empty, and isSave keeps its
            // default.
            Property newProperty = new Property
            {
                id = id,
                melvobexId = melvobexId,
                containerId = containerId,
                instanceId = instanceId,
                deviceId = deviceId,
                ipAddress = ipAddress,
                port = port,
                type = types,
                comment = string.Empty,
                description = string.Empty,
                serverId = string.Empty,
                clientId = clientId,
                templateClientId = string.Empty,
                templateId = string.Empty
            };
            return newProperty;
        }

        /// <summary>
        /// The method to set the common property for the container
        /// </summary>
        /// <param name="melvobexId">id of the melvobex device</param>
        /// <param name="containerId">id of the container</param>
        /// <param name="types">type of bacnet and custom id</param>
        /// <param name="templateClientId">client id of the template</param>
        /// <param name="templateId">id of the template</param>
        /// <returns></returns>
        public Property SetCommonProperty(string melvobexId, string containerId, int types, string templateClientId, string templateId)
        {
            // Container form. The id, address and client fields are empty and isSave is set,
            // unlike the object form.
            Property newProperty = new Property
            {
                id = string.Empty,
                melvobexId = melvobexId,
                containerId = containerId,
                instanceId = string.Empty,
                deviceId = string.Empty,
                ipAddress = string.Empty,
                port = string.Empty,
                type = types,
                isSave = true,
                comment = string.Empty,
                description = string.Empty,
                serverId = string.Empty,
                clientId = string.Empty,
                templateClientId = templateClientId,
                templateId = templateId
            };
            return newProperty;
        }

        /// <summary>
        /// The method to set the object property
        /// </summary>
        /// <param name="objectItem">item of the object</param>
        /// <param name="objectType">type of the object</param>
        /// <param name="objectControllerType">object controller type</param>
        /// <returns></returns>
        public ObjectProperty SetObjectProperty(TreeViewData objectItem, string objectType, int objectControllerType)
        {
            // Type and controller type come from the arguments and override the source's own
            // values.
            ObjectProperty newObjectProperty = new ObjectProperty
            {
                objectId = objectItem.objectProperty.objectId,
                objectName = objectItem.objectProperty.objectName,
                modifiedOName = objectItem.objectProperty.modifiedOName,
                value = objectItem.objectProperty.value,
                max = objectItem.objectProperty.max,
                min = objectItem.objectProperty.min,
                unit = objectItem.objectProperty.unit,
                itemProperties = objectItem.objectProperty.itemProperties,
                type = objectType,
                objectControllerType = objectControllerType,
                allObjectProperties = objectItem.objectProperty.allObjectProperties,
                bDecimalplace = objectItem.objectProperty.bDecimalplace,
                bIncrement = objectItem.objectProperty.bIncrement,
                bIsReadable = objectItem.objectProperty.bIsReadable,
                bMaxValue = objectItem.objectProperty.bMaxValue,
                bMinValue = objectItem.objectProperty.bMinValue
            };
            return newObjectProperty;
        }

        /// <summary>
        /// The method to set the object property
        /// </summary>
        /// <param name="objectItem">item of the object</param>
        /// <param name="objectType">type of the object</param>
        /// <param name="objectControllerType">object controller type</param>
        /// <returns></returns>
        public ObjectProperty SetObjectProperty(MappingObject objectItem, string objectType, int objectControllerType)
        {
            ObjectProperty newObjectProperty = new ObjectProperty
            {
                objectId = objectItem.instanceNumber.ToString(),
                objectName = objectItem.objectName,
                modifiedOName = objectItem.objectName,
                value = objectItem.presentValue,
                max = objectItem.highLimit,
                min = objectItem.lowLimit,
                unit = objectItem.units,
                type = objectType,
                objectControllerType = objectControllerType
            };
            return newObjectProperty;
        }

        /// <summary>
        /// The method to set the object property
        /// </summary>
        /// <param name="instanceNumber">instance number of the object</param>
        /// <param name="name">name of the object</param>
        /// <param name="objectType">type of the object</param>
        /// <param name="value">value of the object</param>
        /// <param name="objectControllerType">object controller type</param>
        /// <returns></returns>
        public ObjectProperty SetObjectProperty(string instanceNumber, string name, string objectType, string value, int objectControllerType)
        {
            ObjectProperty newObjectProperty = new ObjectProperty
            {
                objectId = instanceNumber,
                objectName = name,
                modifiedOName = name,
                value = value,
                type = objectType,
                objectControllerType = objectControllerType
            };
            return newObjectProperty;
        }

        /// <summary>
        /// The method to the update the index
        /// </summary>
        /// <param name="treeViewItem"></param>
        public void UpdateIndexOfTreeViewItem(ObservableCollection<TreeViewData> treeViewItem)
        {
            // Numbering restarts at 1 in every child list, e.g. three siblings get 1, 2 and 3.
            int index = 0;
            foreach (TreeViewData itemObject in treeViewItem)
            {
                itemObject.index = index + 1;
                index = index + 1;
                if (itemObject.childNodes != null && itemObject.childNodes.Count > 0)
                {
                    UpdateIndexOfTreeViewItem(itemObject.childNodes);
                    // Missing unit, energy conversion and aggregation data are filled with empty
                    // defaults at every level.
                    if (itemObject.objectUnit == null)
                    {
                        itemObject.objectUnit = new ObjectUnit();
                    }
                    if (itemObject.energyUnitRateConversion == null)
                    {
                        itemObject.energyUnitRateConversion = new EnergyUnitRateConversion();
                    }
                    if (itemObject.aggregations == null)
                    {
                        itemObject.aggregations = new List<Aggregations>();
                    }
                }
                else
                {
                    // Leaves get an empty child list, so later code can add to or count children
                    // without a null check.
                    if (itemObject.childNodes == null)
                    {
                        itemObject.childNodes = new ObservableCollection<TreeViewData>();
                    }
                    if (itemObject.objectUnit == null)
                    {
                        itemObject.objectUnit = new ObjectUnit();
                    }
                    if (itemObject.energyUnitRateConversion == null)
                    {
                        itemObject.energyUnitRateConversion = new EnergyUnitRateConversion();
                    }
                    if (itemObject.aggregations == null)
                    {
                        itemObject.aggregations = new List<Aggregations>();
                    }
                }
            }
        }

        /// <summary>
        /// The method to the control type for the object
        /// </summary>
        /// <param name="type">the object type</param>
        /// <returns></returns>
        public int GetObjectControllerType(int type)
        {
            // Any type other than analog value or binary value maps to NONE.
            int objectControllerType = (int)UIObjectTypeLocalForObjects.NONE;
            if (type == (int)BacnetObjectTypeConstant.OBJECT_ANALOG_VALUE)
            {
                objectControllerType = (int)UIObjectTypeLocalForObjects.INPUT_TEXTBOX;
            }
            // Checked independently of the analog case. The type cannot equal both constants, so
            // at most one assignment applies.
            if (type == (int)BacnetObjectTypeConstant.OBJECT_BINARY_VALUE)
            {
                objectControllerType = (int)UIObjectTypeLocalForObjects.DROPDOWN_LIST;
            }
            return objectControllerType;
        }
    }
}
