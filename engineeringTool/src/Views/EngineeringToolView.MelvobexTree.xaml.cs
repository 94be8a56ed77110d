/*
 * Handles the Melvobex device tree in the main window: dropping scanned BACnet items onto it,
 * resetting its multi-selection, filling the property grid for a node, finding which container
 * references a template, and resolving a tree item's parent data. A drop goes through
 * BacnetDragObjectInMelvobexDeviceContainer. It branches on the target node's type, collects and
 * scans the dragged objects, and hands them to dragAndDropService. After a successful drop it
 * sorts the target's children, re-indexes the tree and recounts network-controller objects. The
 * methods share window state: the busy indicator (busyIndicators, busyMessageBox),
 * targetItemOfTreeView, which the drop handler clears, and deviceActionOn, which selects the
 * Melvobex or Mivono binders.
 */
using engineeringTool.BusinessL;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Services;
using log4net;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xceed.Wpf.AvalonDock.Layout;
using Microsoft.Win32;
using System.Windows.Media;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for EngineeringToolView.xaml
    /// </summary>
    public partial class EngineeringToolView : CommonControls.CustomWindow
    {
        #region Drag and drop process from left panel of Workspace to Right control panel container

        /// <summary>
        /// Drop handler for items dragged from the scanned BACnet panel. It is async void, so
        /// callers cannot await it, and failures inside the try block are logged rather than
        /// rethrown. The target's type picks the rules: control pane, log-action control pane (with
        /// or without a network-controller parent), object, network controller device, or any other
        /// node. Each refusal closes the busy indicator before showing its message box. Each
        /// success ends with sort, re-index and recount.
        /// </summary>
        private async void BacnetDragObjectInMelvobexDeviceContainer(Dictionary<TreeViewData, string> selectedScannedBacnetDeviceItemsForMove, TreeViewData tragetItemOfContainer, ObservableCollection<TreeViewData> observableDevices)
        {
            // Shows the busy indicator with no message while the drop is processed. This call sits
            // outside the try block.
            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);

            #region Drag Control Panes from left hand bacnet panel and drop into melvobex container
            try
            {
                // Control-pane target. What is allowed depends on whether the pane is saved: an
                // unsaved pane accepts only loose objects, while a saved pane accepts only a
                // device.
                if (tragetItemOfContainer.property.type == (int)BsmTypes.CONTROL_PANE)
                {
                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                    // deviceTypeId describes the selection. Both sub-branches pass it to
                    // validationService.CheckItemIsDevice to tell a dragged device from dragged
                    // objects.
                    var deviceTypeId = await Utilities.CheckDeviceInSelectedItem(selectedScannedBacnetDeviceItemsForMove);

                    // Unsaved pane: a dragged device is refused with the template-frozen message,
                    // and anything else must consist purely of objects.
                    if (!tragetItemOfContainer.property.isSave)
                    {
                        if (validationService.CheckItemIsDevice(deviceTypeId))
                        {
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            string message = UserMessages.SorryYouCanNotDropTheDeviceTemplateFreezed;
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                        }
                        else
                        {
                            // Rejects mixed selections: unless every dragged item passes the
                            // object/type check, the user is told only objects can be dragged.
                            bool isObjectType = await Utilities.CheckObjectAndTypeInSelectedItem(selectedScannedBacnetDeviceItemsForMove);
                            if (isObjectType)
                            {
                                BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, BusyIndicatorMessageAndActionListeners.GettingPropertiesOfObjectsString);
                                // Turns the selected dictionary entries into TreeViewData objects.
                                // An empty result closes the indicator silently at the else branch
                                // below.
                                var selectedObjects = await objectCollectionService.CollectObjectFromDictionary(selectedScannedBacnetDeviceItemsForMove);
                                if (selectedObjects.Count > 0)
                                {
                                    // All dragged objects must come from one device. For example,
                                    // deviceIds "A", "A", "B" give two distinct values, so the
                                    // drop is refused with ObjectShouldBeSameDevice.
                                    List<string> selectedObjectsDistinct = selectedObjects.Select(x => x.property.deviceId).Distinct().ToList();
                                    if (selectedObjectsDistinct.Count == 1)
                                    {
                                        // Object properties are read over BACnet through
                                        // bACnetClientProcess before the objects are placed into
                                        // the template.
                                        await dragAndDropService.ScanObjectWhileDragging(selectedObjects, bACnetClientProcess);
                                        // DragObjectInTemplate returns the pane's new child list,
                                        // which replaces the old one. The list is then re-sorted,
                                        // because the service's order is not relied on.
                                        tragetItemOfContainer.childNodes = await dragAndDropService.DragObjectInTemplate(selectedObjects, tragetItemOfContainer);
                                        tragetItemOfContainer.childNodes = Utilities.SortTreeviewData(tragetItemOfContainer.childNodes);
                                        // Re-indexes the whole device collection, not just the
                                        // target, so node indexes stay consistent after children
                                        // are inserted.
                                        dragAndDropService.UpdateIndexOfTreeViewItem(observableDevices);
                                        // Refreshes the singleton's per-controller device/object
                                        // counts to reflect the new children.
                                        NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                    }
                                    else
                                    {
                                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.ObjectShouldBeSameDeviceString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                    }
                                }
                                else
                                {
                                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                }
                            }
                            else
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                CustomMessageBox.Show(FixStrings.MessageConfirmationString, UserMessages.YouCanDragOnlyObjectString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                            }
                        }
                    }
                    else if (tragetItemOfContainer.property.isSave)
                    {
                        // Saved pane: the drop must be a device. Non-device selections fall to the
                        // else branch and get SorryYouCanNotDropTheObject.
                        if (validationService.CheckItemIsDevice(deviceTypeId))
                        {
                            string message = string.Empty;
                            // Fills message through ref when template objects are already present
                            // in the device container.
                            var isAvailable = dragAndDropService.CheckTemplateObjectInDeviceContainer(tragetItemOfContainer, observableDevices, selectedScannedBacnetDeviceItemsForMove, ref message);
                            // When isAvailable is true, the message is shown and the busy
                            // indicator reopened, but the drop is not stopped: execution continues
                            // to container creation below.
                            if (isAvailable)
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                            }

                            var selectedObjects = await objectCollectionService.CollectObjectFromDictionary(selectedScannedBacnetDeviceItemsForMove);
                            // The owning device is found by the target's melvobexId. Its
                            // already-mapped objects are handed to CreateContainerThroughTemplate
                            // along with the selection.
                            TreeViewData deviceObj = dragAndDropService.GetDevice(observableDevices, tragetItemOfContainer.property.melvobexId);
                            // Collects objects already mapped under the owning device, found
                            // through tragetItemOfContainer.property.melvobexId. If GetDevice
                            // finds no device, reading childNodes throws and the catch block logs
                            // it.
                            var deviceObjects = await objectCollectionService.GetBsmDeviceMappedObjects(deviceObj.childNodes);
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, BusyIndicatorMessageAndActionListeners.GettingPropertiesOfObjectsString);
                            await dragAndDropService.ScanObjectWhileDragging(selectedObjects, bACnetClientProcess);
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, BusyIndicatorMessageAndActionListeners.CreatingContainerAddingObjectString);
                            // The selection, the raw dictionary, the target pane and the device's
                            // mapped objects together drive container creation from the template.
                            // The busy message is switched to "creating container" just before
                            // this step.
                            await dragAndDropService.CreateContainerThroughTemplate(selectedObjects, selectedScannedBacnetDeviceItemsForMove, tragetItemOfContainer, deviceObjects);
                            dragAndDropService.UpdateIndexOfTreeViewItem(observableDevices);
                            NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        }
                        else
                        {
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            string message = UserMessages.SorryYouCanNotDropTheObjectString;
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                        }
                    }
                    // Final close for the control-pane branch, covering paths that left the
                    // indicator reopened with an empty message.
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
                else if (tragetItemOfContainer.parentNode != null && tragetItemOfContainer.parentNode.property.type != (int)BsmTypes.NETWORK_CONTROLLER_DEVICE && tragetItemOfContainer.property.type == (int)BsmTypes.LOG_ACTION_CONTROL_PANE)  // Actual Target is container
                {
                    // Log-action control pane whose parent is not a network controller device. The
                    // pane must hold no sub-containers, exactly one object may be dropped, and the
                    // pane must not already hold an object.
                    var totalContainers = dragAndDropService.GetTotalContainersInTheContainer(tragetItemOfContainer.childNodes);
                    // A null result and an empty list are treated alike, as "no sub-containers".
                    if (totalContainers == null || (totalContainers != null && totalContainers.Count == 0))
                    {
                        BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox,BusyIndicatorMessageAndActionListeners.GettingPropertiesOfObjectsString);
                        var selectedObjects = await objectCollectionService.CollectObjectFromDictionary(selectedScannedBacnetDeviceItemsForMove);
                        await dragAndDropService.ScanObjectWhileDragging(selectedObjects, bACnetClientProcess);
                        // The selection is collected and scanned before its count is checked, so a
                        // multi-object drag still triggers the BACnet scan before being refused.
                        if (selectedObjects != null && selectedObjects.Count == 1)
                        {
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox,BusyIndicatorMessageAndActionListeners.CheckingObjectInContainerString);
                            // Rejects a second object: if the container already has any object
                            // child, YouCannotAssignMultipleObjects is shown.
                            var totalObjects = dragAndDropService.GetTotalObjectInTheContainer(tragetItemOfContainer.childNodes);
                            if (totalObjects == null || (totalObjects != null && totalObjects.Count == 0))
                            {
                                TreeViewData deviceObj = dragAndDropService.GetDevice(observableDevices, tragetItemOfContainer.property.melvobexId);
                                // DragObjectInContainer receives the owning device's children,
                                // looked up by melvobexId, along with the single selected object,
                                // and returns the container's new child list.
                                tragetItemOfContainer.childNodes = await dragAndDropService.DragObjectInContainer(deviceObj.childNodes, selectedObjects, tragetItemOfContainer);
                                tragetItemOfContainer.childNodes = Utilities.SortTreeviewData(tragetItemOfContainer.childNodes);
                                dragAndDropService.UpdateIndexOfTreeViewItem(observableDevices);
                                NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            }
                            else
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.YouCannotAssignMultipleObjectsString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                            }
                        }
                        else
                        {
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.YouCanDragOnlyOneObjectString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                            BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                        }
                    }
                    else
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        // Reached when the target already contains sub-containers. Only a leaf
                        // container may receive the dragged object.
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(),UserMessages.OnlyOneObjectDraggedLeafNodeString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                    }
                }
                else if (tragetItemOfContainer.property.type == (int)BsmTypes.OBJECT)
                {

                    // Object target: the dragged object's details are copied onto the existing
                    // object node, provided one object is dragged and the target is not marked as
                    // used.
                    var selectedObjects = await objectCollectionService.CollectObjectFromDictionary(selectedScannedBacnetDeviceItemsForMove);
                    // For example, dragging three objects onto an object node shows
                    // PleaseSelectOnlyOneObject, and nothing is copied.
                    if (selectedObjects.Count > 1)
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(),(UserMessages.PleaseSelectOnlyOneObjectString), MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                    }
                    else if (tragetItemOfContainer.isUsed)
                    {
                        // isUsed on the target blocks overwriting its details.
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(),UserMessages.YouCanNotDragBecuaseObjectHasBeenUsedString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                    }
                    else
                    {
                        // Scans and then copies. This path does not re-sort or re-index, because
                        // no nodes are added, and the busy indicator is closed by the common call
                        // after the branches.
                        await dragAndDropService.ScanObjectWhileDragging(selectedObjects, bACnetClientProcess);
                        await dragAndDropService.CopyObjectDetailOnOtherObject(selectedObjects, tragetItemOfContainer);
                        NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                    }
                }
                else if (tragetItemOfContainer.property.type == (int)BsmTypes.NETWORK_CONTROLLER_DEVICE)
                {
                    // Dropping directly onto a network controller device is always refused.
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    CustomMessageBox.Show(FixStrings.MessageConfirmationString, (UserMessages.YouCanNotDragObjectString), MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                }
                else if (tragetItemOfContainer.parentNode != null && tragetItemOfContainer.parentNode.property.type == (int)BsmTypes.NETWORK_CONTROLLER_DEVICE && tragetItemOfContainer.property.type == (int)BsmTypes.LOG_ACTION_CONTROL_PANE)  // Actual Target is container
                {
                    // Log-action control pane under a network controller device. Dragged objects
                    // are checked for presence on the device and for type compatibility with a
                    // sibling container. Unlike the other branches, no BACnet scan is done here.
                    var selectedObjects = await objectCollectionService.CollectObjectFromDictionary(selectedScannedBacnetDeviceItemsForMove);
                    if (selectedObjects.Count > 0)
                    {
                        // The type of the first selected object stands for the whole selection in
                        // the type checks below.
                        string dragedObjectType = selectedObjects[0].types.ToString();

                        TreeViewData device = dragAndDropService.GetDevice(observableDevices, tragetItemOfContainer.property.melvobexId);
                        List<TreeViewData> deviceObject = new List<TreeViewData>();
                        // CheckObject fills deviceObject from the selection and the device's
                        // children. A non-empty result skips every branch below, so the drop ends
                        // without a message.
                        deviceObject = dragAndDropService.CheckObject(selectedObjects, device.childNodes, deviceObject);

                        if (deviceObject.Count == 0)
                        {
                            // Composite-master containers are matched by a case-lowered header
                            // containing FixStrings.CONTAINER_COMPOSITE_MASTER. They take exactly
                            // one object and only while empty.
                            if (tragetItemOfContainer.modifiedHeaderName.ToLower().Contains(FixStrings.CONTAINER_COMPOSITE_MASTER))
                            {
                                if (selectedObjects.Count == 1 && tragetItemOfContainer.childNodes.Count == 0)
                                {
                                    // A composite master checks the dragged type against the
                                    // parent's second child (index 1). A parent with fewer than
                                    // two children throws here and is logged by the catch block.
                                    if (Utilities.CheckDragObjectTypeInTreeView(tragetItemOfContainer.parentNode.childNodes[1], dragedObjectType))
                                    {
                                        tragetItemOfContainer.childNodes = await dragAndDropService.DragObjectInContainer(device.childNodes, selectedObjects, tragetItemOfContainer);
                                        tragetItemOfContainer.childNodes = Utilities.SortTreeviewData(tragetItemOfContainer.childNodes);
                                        dragAndDropService.UpdateIndexOfTreeViewItem(observableDevices);
                                        NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                    }
                                    else
                                    {
                                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                        CustomMessageBox.Show(MessageBoxType.Information.ToString(),(FixStrings.CannotAddDiffrenetObject), MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                        BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                                    }
                                }
                                else
                                {
                                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                    // Shown both for a multi-object drag and for a composite
                                    // master that already has children.
                                    CustomMessageBox.Show(FixStrings.MessageConfirmationString,UserMessages.YouCanNotDragMoreThanOneObjectString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                                }
                            }
                            else
                            {
                                // Other containers check the type against the first sibling (index
                                // 0) while empty, and against their own contents once they have
                                // children.
                                if (tragetItemOfContainer.childNodes.Count == 0)
                                {
                                    if (Utilities.CheckDragObjectTypeInTreeView(tragetItemOfContainer.parentNode.childNodes[0], dragedObjectType))
                                    {
                                        tragetItemOfContainer.childNodes = await dragAndDropService.DragObjectInContainer(device.childNodes, selectedObjects, tragetItemOfContainer);
                                        tragetItemOfContainer.childNodes = Utilities.SortTreeviewData(tragetItemOfContainer.childNodes);
                                        dragAndDropService.UpdateIndexOfTreeViewItem(observableDevices);
                                        NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                    }
                                    else
                                    {
                                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.CannotAddDiffrenetObject, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                        BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                                    }
                                }
                                else
                                {
                                    // A non-empty container checks the dragged type against
                                    // itself, so later objects must match what it already holds.
                                    if (Utilities.CheckDragObjectTypeInTreeView(tragetItemOfContainer, dragedObjectType))
                                    {
                                        tragetItemOfContainer.childNodes = await dragAndDropService.DragObjectInContainer(device.childNodes, selectedObjects, tragetItemOfContainer);
                                        tragetItemOfContainer.childNodes = Utilities.SortTreeviewData(tragetItemOfContainer.childNodes);
                                        dragAndDropService.UpdateIndexOfTreeViewItem(observableDevices);
                                        NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                    }
                                    else
                                    {
                                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.CannotAddDiffrenetObject, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                                        BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // If tragetItemOfContainer is other than template and container 
                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, BusyIndicatorMessageAndActionListeners.GettingPropertiesOfObjectsString);
                    // Any other target type. Objects are scanned, and the drop depends on whether
                    // CheckObject finds some of them already present on the owning device.
                    var selectedObjects = await objectCollectionService.CollectObjectFromDictionary(selectedScannedBacnetDeviceItemsForMove);
                    if (selectedObjects.Count > 0)
                    {
                        await dragAndDropService.ScanObjectWhileDragging(selectedObjects, bACnetClientProcess);
                        TreeViewData device = dragAndDropService.GetDevice(observableDevices, tragetItemOfContainer.property.melvobexId);
                        List<TreeViewData> deviceObject = new List<TreeViewData>();
                        // CheckObject returns the overlap between the selection and the device's
                        // existing children. An empty overlap goes straight to the drop at the
                        // bottom of the branch.
                        deviceObject = dragAndDropService.CheckObject(selectedObjects, device.childNodes, deviceObject);
                        if (deviceObject.Count > 0)
                        {
                            // deviceObject.Count is at least 1 here, so the branch is decided by
                            // selectedObjects.Count: a multi-object drag with overlap asks the
                            // user, and a single-object drag with overlap is refused.
                            if (deviceObject.Count >= 1 && selectedObjects.Count > 1)
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                // Since deviceObject is non-empty, this builds the
                                // ObjectsAlreadyExistTargetContainerFirstDeSelect text. It is
                                // named with targetItemOfTreeView's header, so that field must be
                                // set before the drop.
                                string message = deviceObject.Count > 0 ? DynamicMessage.ObjectsAlreadyExistTargetContainerFirstDeSelect(targetItemOfTreeView.modifiedHeaderName.ToString()) : DynamicMessage.SelectedObjectsAlreadyExistInTargetContainer(targetItemOfTreeView.modifiedHeaderName.ToString());
                                var messageBoxResult = CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);

                                // Yes drops the whole selection anyway, including the objects
                                // already present. No leaves the tree unchanged.
                                if (messageBoxResult == MessageBoxResult.Yes)
                                {
                                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, string.Empty);
                                    tragetItemOfContainer.childNodes = await dragAndDropService.DragObjectInContainer(device.childNodes, selectedObjects, tragetItemOfContainer);
                                    tragetItemOfContainer.childNodes = Utilities.SortTreeviewData(tragetItemOfContainer.childNodes);
                                    dragAndDropService.UpdateIndexOfTreeViewItem(observableDevices);
                                    NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                }
                                // Closes the indicator after either answer. A second close after
                                // the Yes path has no further visible effect.
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                            }
                            else
                            {
                                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                // deviceObject is non-empty here too, so the message is
                                // ObjectsAlreadyExistTargetContainer, and nothing is dropped.
                                string message = deviceObject.Count > 0 ? DynamicMessage.ObjectsAlreadyExistTargetContainer() : DynamicMessage.SelectedObjectsAlreadyExistInTargetContainer(targetItemOfTreeView.modifiedHeaderName);
                                CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                            }
                        }
                        else
                        {
                            // No overlap: the selection is added to the target, and its children
                            // are sorted and re-indexed as in the other branches.
                            tragetItemOfContainer.childNodes = await dragAndDropService.DragObjectInContainer(device.childNodes, selectedObjects, tragetItemOfContainer);
                            tragetItemOfContainer.childNodes = Utilities.SortTreeviewData(tragetItemOfContainer.childNodes);
                            dragAndDropService.UpdateIndexOfTreeViewItem(observableDevices);
                            NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                            BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        }
                    }
                    else
                    {
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    }
                }
                // Common exit: closes the indicator for branches that left it open.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                // Clears the remembered drop target so a later drop cannot reuse it.
                targetItemOfTreeView = null;
                // Rebinds the group/category view after every drop that completes without an
                // exception.
                BindGroupCategory();
            }
            catch (Exception ex)
            {
                // On any exception the indicator is closed and the target cleared, but
                // BindGroupCategory is skipped. The error is only logged, without rethrowing.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                targetItemOfTreeView = null;
                LoggingService.Error(ex, false);
            }
            #endregion
        }
        #endregion

        #region Update Right Left Focus(Selected) On TreeView when device is offline And Melvobex

        /// <summary>
        /// Runs off the UI thread. Clears the multi-selection of the Melvobex tree, then re-adds
        /// the tree's current item as the only selected entry. Always yields 0.
        /// </summary>
        public Task<int> ChangeSelectedMelvobexTreeViewItemState(TreeView TreeViewDeviceCategoryView, TreeViewData lastSeletetedItem, Dictionary<TreeViewData, string> selectedSentinlItemsForMove)
        {
            // The clearing loop runs on a thread-pool thread, while the selection of the current
            // item is marshalled back to the UI dispatcher.
            return Task.Run(() =>
            {
                int res_ = 0;
                // Walks a ToList snapshot of the keys, so removing entries inside the loop does
                // not disturb enumeration.
                foreach (TreeViewData devTreeVD in selectedSentinlItemsForMove.Keys.ToList())
                {
                    // Deselected nodes get a colour string: transparent when the device is
                    // available in BACnet, red otherwise. This keeps offline items marked.
                    if (devTreeVD.property.isAvailableInBacnet == true)
                    {
                        devTreeVD.isSelected = FixStrings.ColorTransparentString;
                    }
                    else
                    {
                        devTreeVD.isSelected = FixStrings.ColorRedString;
                    }
                    devTreeVD.isFocused = false;
                    selectedSentinlItemsForMove.Remove(devTreeVD);
                }
                // Clears the dictionary even though the loop already removed every key, leaving it
                // empty before the current item is re-added.
                selectedSentinlItemsForMove.Clear();
                // Invoke is synchronous, so the selected item is added to the dictionary before
                // the task completes. Reading TreeView.SelectedItem requires the UI thread.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                                              new System.Threading.ThreadStart(() =>
                                              {
                                                  if (TreeViewDeviceCategoryView.SelectedItem != null)
                                                  {
                                                      TreeViewData treeView = TreeViewDeviceCategoryView.SelectedItem as TreeViewData;

                                                      // The value stored for the key is null, whereas the
                                                      // drag path reads dictionary values as strings.
                                                      if (!selectedSentinlItemsForMove.ContainsKey(treeView))
                                                          selectedSentinlItemsForMove.Add(treeView, null);
                                                      lastSeletetedItem = treeView;
                                                      treeView.isFocused = true;
                                                      res_ = 0;
                                                  }
                                              }));
                // Yields 0 whether or not the tree had a selected item.
                return res_;
            });
        }
        #endregion

        #region Bind Melvobex Pannel View Details For Selected Item
        /// <summary>
        /// Fills the property grid for the selected node. Objects and devices have their own
        /// binders; any other type is shown as a container. The binder is chosen by the active
        /// panel (Melvobex or Mivono); for any other panel, SelectedObject keeps its previous value.
        /// </summary>
        private void GetMelvobexItemProperties(TreeViewData treeView)
        {
            // A null node leaves SelectedObject untouched and only resets the grid title to the
            // default prompt.
            if (treeView != null)
            {
                // Hides the grid's built-in title, because the title is shown through
                // propertiesGrid.Title instead.
                ItemsPropertiesGrid.ShowTitle = false;
                if (treeView.property.type == (int)BsmTypes.OBJECT)
                {
                    // Each type branch uses two separate ifs on deviceActionOn, so at most one of
                    // the Melvobex or Mivono binders runs for a given panel.
                    if (deviceActionOn == (int)DevicePannelEnum.Melvobex)
                    {
                        ItemsPropertiesGrid.SelectedObject = MelvobexItemPropertiesBinder.GetMelvobexObjectProperties(treeView, loginDetails);
                    }
                    if (deviceActionOn == (int)DevicePannelEnum.Mivono)
                    {
                        ItemsPropertiesGrid.SelectedObject = MivonoItemPropertiesBinder.GetMivonoObjectProperties(treeView, loginDetails);
                    }
                    // The title is taken from the bound object's type name. If neither panel
                    // matched, it reflects whatever object was bound earlier.
                    propertiesGrid.Title = ItemsPropertiesGrid.SelectedObjectTypeName;

                }
                else if (treeView.property.type == (int)BsmTypes.DEVICE)
                {
                    if (deviceActionOn == (int)DevicePannelEnum.Melvobex)
                    {

                        // Device and container binders also receive the matching panel view
                        // (DeviceMelvobexPanelView or DeviceMivonoPanelView), which object binders
                        // do not.
                        ItemsPropertiesGrid.SelectedObject = MelvobexItemPropertiesBinder.GetMelvobexDeviceProperties(treeView, loginDetails, DeviceMelvobexPanelView);
                    }
                    if (deviceActionOn == (int)DevicePannelEnum.Mivono)
                    {
                        ItemsPropertiesGrid.SelectedObject = MivonoItemPropertiesBinder.GetMivonoDeviceProperties(treeView, loginDetails, DeviceMivonoPanelView);
                    }
                    propertiesGrid.Title = ItemsPropertiesGrid.SelectedObjectTypeName;
                }
                else
                {
                    if (deviceActionOn == (int)DevicePannelEnum.Melvobex)
                    {
                        ItemsPropertiesGrid.SelectedObject = MelvobexItemPropertiesBinder.GetMelvobexContainerProperties(treeView, loginDetails, DeviceMelvobexPanelView);
                    }
                    if (deviceActionOn == (int)DevicePannelEnum.Mivono)
                    {
                        ItemsPropertiesGrid.SelectedObject = MivonoItemPropertiesBinder.GetMivonoContainerProperties(treeView, loginDetails, DeviceMivonoPanelView);

                    }
                    propertiesGrid.Title = ItemsPropertiesGrid.SelectedObjectTypeName;
                }
            }
            else
            {
                propertiesGrid.Title = FixStrings.SET_OBJECT_PROPERTIES;
            }
        }

        #endregion

        #region Check Template reference in mapping

        /// <summary>
        /// Searches the tree depth-first for a container whose templateClientId equals viewData.id
        /// and returns its header. Only nodes with the same melvobexId as viewData are examined or
        /// descended into, and objects and control panes are never matched. When nothing matches,
        /// containerName comes back unchanged.
        /// </summary>
        private string CheckTemplateReferenceInMapping(ObservableCollection<TreeViewData> treeviewData, TreeViewData viewData, string containerName)
        {
            // Recursive depth-first walk. containerName is threaded through every call, so a later
            // match in traversal order overwrites an earlier one.
            foreach (TreeViewData treeView in treeviewData)
            {
                // Nodes of another melvobexId are skipped along with their whole subtree, even if
                // deeper nodes share viewData's melvobexId.
                if (treeView.property.melvobexId == viewData.property.melvobexId)
                {
                    if (treeView.childNodes.Count > 0)
                    {
                        if (!(treeView.property.type == (int)BsmTypes.OBJECT || treeView.property.type == (int)BsmTypes.CONTROL_PANE))
                        {
                            // A null templateClientId is compared as an empty string, so it never
                            // matches unless viewData.id is empty.
                            if ((treeView.property.templateClientId ?? "") == viewData.id)
                            {
                                containerName = treeView.modifiedHeaderName;
                            }
                        }
                        // A node is tested before its children, so a matching descendant wins over
                        // a matching ancestor. For example, if both a container and its
                        // sub-container carry viewData.id, the sub-container's header is returned.
                        containerName = CheckTemplateReferenceInMapping(treeView.childNodes, viewData, containerName);
                    }
                    else
                    {
                        // Leaf nodes get the same test without recursion.
                        if (!(treeView.property.type == (int)BsmTypes.OBJECT || treeView.property.type == (int)BsmTypes.CONTROL_PANE))
                        {
                            if ((treeView.property.templateClientId ?? "") == viewData.id)
                            {
                                containerName = treeView.modifiedHeaderName;
                            }
                        }
                    }

                }
            }
            // Returns the last match in depth-first order, or the caller's containerName when
            // nothing matched.
            return containerName;
        }

        #endregion

        #region Select TreeView Parent Item

        /// <summary>
        /// Returns the bound TreeViewData of an item's immediate visual parent when that parent is
        /// a StackPanel, and null in every other case.
        /// </summary>
        public TreeViewData GetSelectedTreeViewItemParent(TreeViewItem item)
        {
            // Looks only one level up the visual tree, not for the nearest StackPanel ancestor.
            DependencyObject parentObject = VisualTreeHelper.GetParent(item);
            //// we've reached the end of the tree
            try
            {
                if (parentObject == null) return null;

                // check if the parent matches the type we're looking for
                StackPanel parent = parentObject as StackPanel;

                // When the parent is not a StackPanel, the as-cast yields null and reading
                // DataContext throws. That exception is caught below and turned into null. A
                // StackPanel whose DataContext is not TreeViewData also returns null.
                return parent.DataContext as TreeViewData;
            }
            catch (Exception ex)
            {
                // The caught exception is discarded; the caller only sees null.
                return null;
            }
        }
        #endregion
    }
}
