/*
 * Handles drag-and-drop of items inside the Mivono device tree and rebuilds a device node's
 * grouped children from a BACnet scan. A drag starts in the MouseMove handler once the pointer has
 * moved more than 10 pixels from lastMouseDown. While the drag runs, DragOver sets the allowed
 * effect per hovered item and Drop records the target in targetItemOfTreeView. After the drag
 * ends, MouseMove checks the rules again, asks the user to confirm and hands the move to
 * dragAndDropService. The handlers share state through fields: draggedItem, targetItemOfTreeView,
 * parentItem, cMenu, deviceActionOn and selectedSentinlItemsForMove. ScanControllerBacnetValue
 * runs on a worker thread and changes the bound child collection only through the dispatcher.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.BACnet;
using System.Linq;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;

namespace engineeringTool.Views
{
    public partial class EngineeringToolView : CustomWindow
    {
        /// <summary>
        /// Property type value that marks a leaf node; a drop onto such a node follows its own
        /// one-object rules in the MouseMove handler.
        /// </summary>
        private const int LeafNodeType = 99;

        #region Devices
        #region Devices Drag
        /// <summary>
        /// Decides, for the tree item under the pointer, whether the current drag may drop there,
        /// and reports it through e.Effects. It only checks rules; the move itself happens in the
        /// MouseMove handler after DoDragDrop returns.
        /// </summary>
        private void MivonoDeviceTreeview_SentinellDragOver(object sender, DragEventArgs e)
        {
            try
            {
                // Starts from None so that any early return, short move or exception leaves the
                // drop rejected; Handled stops the event from bubbling to ancestor tree items,
                // which would overwrite the effect.
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                // Verify that this is a valid drop
                Point currentPosition = e.GetPosition(TreeViewMivonoCategoryView);
                // Uses the same 10-pixel threshold as the MouseMove handler; below it the effect
                // stays None.
                if ((Math.Abs(currentPosition.X - lastMouseDown.X) > 10.0) ||
                    (Math.Abs(currentPosition.Y - lastMouseDown.Y) > 10.0))
                {
                    TreeViewItem item = sender as TreeViewItem;
                    var selectItem = (item).DataContext as TreeViewData;
                    // Parent of the hovered item, used at the local-device check further down.
                    var selectedItemParentItem = GetSelectedTreeViewItemParent(sender as TreeViewItem);

                    // Only one item may be dragged: with zero or one entries in the multi-select
                    // list the rules apply, otherwise the drop is refused.
                    if (selectedSentinlItemsForMove.Count == 0 || selectedSentinlItemsForMove.Count == 1)
                    {
                        // The MouseMove handler compares deviceActionOn with DeviceActionOn.CEF to
                        // choose the leaf-node rule.
                        deviceActionOn = 2;
                        // Types accepted by the validation service get Move at once, without the
                        // template, local-device and container checks below.
                        if (validationService.CheckValidationBACnetAndTrendTypeForDrag(draggedItem.property.type))
                        {
                            e.Effects = DragDropEffects.Move;
                        }
                        else
                        {
                            // An item with a non-empty templateClientId may not be dropped; a null
                            // id counts as empty. The MouseMove handler refuses these items too.
                            if (draggedItem.property.templateClientId == null ? false : draggedItem.property.templateClientId.Length > 0)
                            {
                                e.Effects = DragDropEffects.None;
                            }
                            else
                            {
                                // parentItem is a field, not the hovered item's parent; when it is
                                // a local BACnet device the drop is refused and the handler exits.
                                if (parentItem!=null)
                                {
                                    if (parentItem.property.type == (int)BACnetDeviceObjectReference.Bacnet_Local_Device)
                                    {
                                        e.Effects = DragDropEffects.None;
                                        return;
                                    }
                                }

                                // The pair of BACnet types must be droppable, and the container
                                // rule for the dragged item and the target must hold, before Move
                                // is allowed.
                                if (Utilities.IsBacnetDropableInMelvobexOrMivono(draggedItem.property.type.ToString(), selectItem.property.type.ToString()))
                                {
                                    if (Utilities.CheckContainerDragCondition(draggedItem, selectItem))
                                    {

                                        // Move is still refused when the hovered item or its
                                        // parent is a local BACnet device.
                                        if (selectedItemParentItem.property.type == (int)BACnetDeviceObjectReference.Bacnet_Local_Device || selectItem.property.type == (int)BACnetDeviceObjectReference.Bacnet_Local_Device)
                                        {
                                            e.Effects = DragDropEffects.None;
                                        }
                                        else
                                        {
                                            e.Effects = DragDropEffects.Move;
                                        }
                                    }
                                    else
                                    {
                                        e.Effects = DragDropEffects.None;
                                    }
                                }
                                else
                                {
                                    e.Effects = DragDropEffects.None;
                                }
                            }
                        }
                    }
                    else
                    {
                        e.Effects = DragDropEffects.None;
                        return; // Return due to Only one devices can be Dragged and Add in other
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }
        /// <summary>
        /// Stores the item under the pointer as the drop target; the MouseMove handler reads
        /// targetItemOfTreeView after DoDragDrop returns.
        /// </summary>
        private void MivonoDeviceTreeview_SentinellDrop(object sender, DragEventArgs e)
        {
            try
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                TreeViewItem item = sender as TreeViewItem;
                var selectItem = (item).DataContext as TreeViewData;
                // Without a data item or a dragged item nothing is recorded, the effect stays None
                // and the MouseMove handler does nothing.
                if (selectItem != null && draggedItem != null)
                {
                    targetItemOfTreeView = selectItem;
                    e.Effects = DragDropEffects.Move;
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }
        /// <summary>
        /// Starts the drag and, after it ends, performs the move. It is async void, so the catch
        /// below is the only place its exceptions are handled.
        /// </summary>
        private async void MivonoDeviceTreeview_SentinellMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Check if the left mouse button is currently pressed
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point currentPosition = e.GetPosition(TreeViewMivonoCategoryView);

                    // Determine if this drag  has traveled far enough to be a drag operation
                    if ((Math.Abs(currentPosition.X - lastMouseDown.X) > 10.0) ||
                        (Math.Abs(currentPosition.Y - lastMouseDown.Y) > 10.0))
                    {
                        // Cleared so that a target left over from an earlier drag is not used if
                        // this drag ends without a Drop.
                        targetItemOfTreeView = null;
                        draggedItem = (TreeViewData)TreeViewMivonoCategoryView.SelectedItem; // Get the selected device and move to other node
                        if (draggedItem != null)
                        {
                            // DoDragDrop blocks until the drop or the cancel; during that time the
                            // DragOver and Drop handlers run and fill targetItemOfTreeView.
                            DragDropEffects finalDropEffect = DragDrop.DoDragDrop(TreeViewMivonoCategoryView, TreeViewMivonoCategoryView.SelectedValue, DragDropEffects.Move);

                            // Goes on only when the drop was a Move onto a recorded target, no
                            // context menu is open (the select handler clears cMenu) and the
                            // dragged item has no templateClientId.
                            if ((finalDropEffect == DragDropEffects.Move) && (targetItemOfTreeView != null) && cMenu == null && ((draggedItem.property.templateClientId ?? string.Empty).Length > 0 ? false : true))
                            {
                                // The Drop handler accepts any target, so the type and container
                                // rules from DragOver are checked again here against the target
                                // that was actually recorded.
                                bool isMove = Utilities.IsBacnetDropableInMelvobexOrMivono(draggedItem.property.type.ToString(), targetItemOfTreeView.property.type.ToString());
                                if (isMove && Utilities.CheckContainerDragCondition(draggedItem, targetItemOfTreeView) && (((draggedItem.property.templateClientId != null ? draggedItem.property.templateClientId : string.Empty)).Length > 0 ? false : true))
                                {
                                    string message = string.Empty;
                                    TreeViewData deviceObj = null;

                                    // Parent of the tree item that raised the event, checked for a
                                    // local BACnet device at the general checks below.
                                    TreeViewData item = GetSelectedTreeViewItemParent(sender as TreeViewItem);
                                    if (targetItemOfTreeView.property.type == LeafNodeType)
                                    {
                                        bool isObjectActiveState = false;

                                        // The leaf counts as active if any child has status 1.
                                        foreach (var childItem in targetItemOfTreeView.childNodes)
                                        {
                                            if (childItem.status == 1)
                                            {
                                                isObjectActiveState = true;
                                            }
                                        }
                                        // code for CEF
                                        if (deviceActionOn == (int)DeviceActionOn.CEF)
                                        {
                                            // In CEF mode a leaf with an active child refuses a
                                            // second object. Otherwise this branch does not return
                                            // and goes on to the general checks below.
                                            if (targetItemOfTreeView.childNodes.Count > 0 && isObjectActiveState)
                                            {
                                                CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.OnlyOneObjectCanBeDraggedToTheLeafNodeString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                                targetItemOfTreeView = null;
                                                draggedItem = null;
                                                return;
                                            }
                                        }// code for Bacnet
                                        else
                                        {

                                            // Otherwise only a leaf whose header is the Master
                                            // container name refuses a second object while it has
                                            // an active child. That case shows a message, clears
                                            // the drag state and then returns below.
                                            if (targetItemOfTreeView.childNodes.Count >= 1 && isObjectActiveState && targetItemOfTreeView.headerName == CompositeContainerType.Master.ToString())
                                            {
                                                CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.OnlyOneObjectCanBeDraggedToTheLeafNodeString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                                targetItemOfTreeView = null;
                                                draggedItem = null;
                                            }
                                            else if (targetItemOfTreeView.childNodes.Count == 0)
                                            {
                                                // An empty leaf has no children of its own, so the
                                                // dragged object's type is compared with the first
                                                // child of the leaf's parent node.
                                                var temp = Utilities.CheckDragObjectTypeInTreeView(targetItemOfTreeView.parentNode.childNodes[0], draggedItem.objectProperty.type);

                                                if (temp)
                                                {
                                                    message = DynamicMessage.ScanningObject(draggedItem.headerName, targetItemOfTreeView.headerName);
                                                    if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                                                    {

                                                        // The owning device is looked up by melvobexId in
                                                        // the Mivono tree first, then in the Melvobex tree.
                                                        deviceObj = dragAndDropService.GetDevice(observableCollectionMivonoDeviceTree, targetItemOfTreeView.property.melvobexId);
                                                        if (deviceObj == null)
                                                        {
                                                            deviceObj = dragAndDropService.GetDevice(observableCollectionMelvobexDeviceTree, targetItemOfTreeView.property.melvobexId);
                                                        }
                                                        // Awaited, so the rest runs on the UI thread after
                                                        // the move; the device found above must not be null
                                                        // here.
                                                        await dragAndDropService.DragObjectFromContainerToContainer(0, deviceObj.childNodes, draggedItem, targetItemOfTreeView);
                                                    }
                                                    else
                                                    {
                                                        targetItemOfTreeView = null;
                                                        draggedItem = null;
                                                    }
                                                }
                                                else
                                                {
                                                    CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.CannotAddDiffrenetObject, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                                }
                                            }
                                            else
                                            {

                                                // For a leaf that already has children, the type
                                                // check uses the dragedObjectType field, not
                                                // draggedItem.objectProperty.type.
                                                if (Utilities.CheckDragObjectTypeInTreeView(targetItemOfTreeView, dragedObjectType))
                                                {
                                                    message = DynamicMessage.ScanningObject(draggedItem.headerName, targetItemOfTreeView.headerName);
                                                    if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                                                    {


                                                        deviceObj = dragAndDropService.GetDevice(observableCollectionMivonoDeviceTree, targetItemOfTreeView.property.melvobexId);
                                                        if (deviceObj == null)
                                                        {
                                                            deviceObj = dragAndDropService.GetDevice(observableCollectionMelvobexDeviceTree, targetItemOfTreeView.property.melvobexId);
                                                        }
                                                        await dragAndDropService.DragObjectFromContainerToContainer(0, deviceObj.childNodes, draggedItem, targetItemOfTreeView);
                                                    }
                                                    else
                                                    {
                                                        targetItemOfTreeView = null;
                                                        draggedItem = null;
                                                    }
                                                }
                                                else
                                                {
                                                    CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.CannotAddDiffrenetObject, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                                }
                                            }
                                            // Every non-CEF leaf drop ends here, so the general
                                            // checks below apply only to non-leaf targets and to
                                            // CEF leaf targets that passed.
                                            return;
                                        }
                                    }

                                    // A drop from or onto a local BACnet device, or while
                                    // parentItem is one, is dropped silently by clearing both drag
                                    // fields.
                                    if (item.property.type == (int)BACnetDeviceObjectReference.Bacnet_Local_Device || targetItemOfTreeView.property.type == (int)BACnetDeviceObjectReference.Bacnet_Local_Device)
                                    {
                                        targetItemOfTreeView = null;
                                        draggedItem = null;
                                    }
                                    else if (parentItem != null && parentItem.property.type == (int)BACnetDeviceObjectReference.Bacnet_Local_Device)
                                    {
                                        targetItemOfTreeView = null;
                                        draggedItem = null;
                                    }
                                    else if (draggedItem.isUsed == true)
                                    {
                                        targetItemOfTreeView = null;
                                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.SorryObjectCanNotMoveBecauseItIsSynchronizedWithServerString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                    }
                                    else
                                    {
                                        // On Yes the target's device is looked up in the Mivono
                                        // tree, then the Melvobex tree, as in the leaf branches;
                                        // on No both drag fields are cleared.
                                        message = DynamicMessage.ScanningObject(draggedItem.headerName, targetItemOfTreeView.headerName);
                                        if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                                        {

                                            deviceObj = dragAndDropService.GetDevice(observableCollectionMivonoDeviceTree, targetItemOfTreeView.property.melvobexId);
                                            if (deviceObj == null)
                                            {
                                                deviceObj = dragAndDropService.GetDevice(observableCollectionMelvobexDeviceTree, targetItemOfTreeView.property.melvobexId);
                                            }
                                            await dragAndDropService.DragObjectFromContainerToContainer(0, deviceObj.childNodes, draggedItem, targetItemOfTreeView);

                                        }
                                        else
                                        {
                                            targetItemOfTreeView = null;
                                            draggedItem = null;
                                        }
                                    }
                                }
                                else
                                {
                                    targetItemOfTreeView = null;
                                    draggedItem = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the target is cleared and the busy indicator closed so the next drag
                // starts clean; draggedItem is left as it is.
                targetItemOfTreeView = null;
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                LoggingService.Error(ex);
            }
        }
        /// <summary>
        /// Handles a mouse selection of a tree item: it shows the item's properties and updates the
        /// multi-select state.
        /// </summary>
        private void MivonoDeviceTreeview_SentinellMouseSelect(object sender, RoutedEventArgs e)
        {
            // The MouseMove handler completes a move only while cMenu is null, so selecting an
            // item re-enables moves.
            cMenu = null;
            TreeViewItem item = sender as TreeViewItem;
            var selectItem = (item).DataContext as TreeViewData;
            if (item != null)
            {
                item.BringIntoView();
                e.Handled = true;
            }
            selectItem.isFocused = true;
            GetMelvobexItemProperties(selectItem);
            // The selection helper updates selectedSentinlItemsForMove, whose count DragOver uses
            // to refuse multi-item drags.
            lastSeletetedItem = SelectionOnMelvobexDevice.MelvobexDeviceItemSelection(selectItem, lastSeletetedItem, selectedSentinlItemsForMove);
        }
        private void MivonoDeviceTreeview_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                TreeView item = sender as TreeView;

                if (e.NewValue != null)
                {
                    var newSelectedItem = e.NewValue as TreeViewData;
                    var oldSelectedItem = e.OldValue as TreeViewData;
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// PreviewMouseRightButtonDown event on properties treeview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MivonoDeviceTreeview_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // VisualUpwardSearch walks up from the clicked element to the enclosing TreeViewItem.
            TreeViewItem treeViewItem = Utilities.VisualUpwardSearch(e.OriginalSource as DependencyObject);

            if (treeViewItem != null)
            {
                // Focusing a TreeViewItem makes WPF select it, so a right-click acts on the item
                // under the pointer; Handled stops further routing of the event.
                treeViewItem.Focus();
                e.Handled = true;
            }
        }
        #endregion Devices Drag
        /// <summary>
        /// Scans the device behind treeViewData over BACnet and rebuilds its group children, one
        /// group per distinct value type. The returned task yields the node's child collection,
        /// unchanged when bacnet_client is null.
        /// </summary>
        public Task<ObservableCollection<TreeViewData>> ScanControllerBacnetValue(TreeViewData treeViewData)
        {
            // The scan runs on a thread-pool thread, so every change to the bound childNodes
            // collection goes through App.Current.Dispatcher.
            return Task.Run(async () =>
            {

                if (bacnet_client != null)
                {
                    // The device object is addressed by the node's deviceId and read at its
                    // bacnetAddress.
                    BacnetObjectId deviceObjId = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, treeViewData.deviceId);
                    var objBacnetValues = await bACnetClientProcess.GetBacnetValue(deviceObjId, treeViewData.bacnetAddress);
                    var bacnetValues = objBacnetValues;

                    if (treeViewData.childNodes.Count > 0 && bacnetValues != null)
                    {
                        // Iterates a snapshot so that removals do not invalidate the enumeration.
                        // Only the type group children are removed before regrouping.
                        foreach (var item in treeViewData.childNodes.ToList())
                        {
                            // Only Type_Group children are removed; groups created below carry
                            // that type, so a rescan replaces them instead of adding duplicates.
                            if (item.property.type == (int)TreeViewChilds.Type_Group)
                            {
                                // Dispatcher.Invoke is synchronous, so each removal is done before
                                // the loop goes on.
                                App.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate ()
                                {
                                    treeViewData.childNodes.Remove(item);
                                });
                            }
                        }
                    }
                    // A result of exactly one uint value is taken as a count:
                    // AddObjectValueListOneByOne is called with it and its list replaces the
                    // single value. For example, a single value of 5u leads to a request with a
                    // count of 5.
                    if (bacnetValues != null && bacnetValues.Count == 1)
                    {
                        if (bacnetValues[0].Value is uint)
                        {
                            uint listCount = Convert.ToUInt32(bacnetValues[0].Value);
                            var objBacnetValuesList = await bACnetClientProcess.AddObjectValueListOneByOne(bacnet_client, treeViewData.bacnetAddress, treeViewData.deviceId, listCount, 0);
                            bacnetValues = objBacnetValuesList;
                        }
                    }
                    if (bacnetValues != null)
                    {
                        if (bacnetValues.Count > 0)
                        {
                            // Values whose strings become equal after Utilities.RemoveIntegers
                            // fall into the same group, so each group appears once.
                            List<string> _bacnetTypes = bacnetValues.Select(o => Utilities.RemoveIntegers(o.Value.ToString())).Distinct().ToList();

                            foreach (var item in _bacnetTypes)
                            {
                                // Entries equal to FixStrings.ObjectDeviceString get no group.
                                if (item.ToString() != FixStrings.ObjectDeviceString)
                                {
                                    var headerName = Utilities.ModifyObjectTypes(Utilities.RemoveSamicolumns(item.ToString()));
                                    App.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate ()
                                    {
                                        // The index is the child count plus one at the time of the
                                        // add. Because each Invoke finishes before the next type,
                                        // a node left with 2 children gets groups indexed 3, 4 and
                                        // so on.
                                        var subChildCategory = new TreeViewData
                                        {
                                            index = (treeViewData.childNodes.Count + 1),
                                            deviceId = treeViewData.deviceId,
                                            headerName = headerName,
                                            tooltips = headerName,
                                            types = Utilities.RemoveSamicolumns(item.ToString())
                                        };
                                        // Fills the group with the scanned values matching this
                                        // type. The Melvobex tree is passed in for the lookup.
                                        subChildCategory.childNodes = bACnetClientProcess.GetBacnetValueByType(bacnetValues, item, subChildCategory, treeViewData, observableCollectionMelvobexDeviceTree);
                                        subChildCategory.bacnetAddress = treeViewData.bacnetAddress;
                                        subChildCategory.strBacnetAddress = treeViewData.strBacnetAddress;
                                        // The group type marks the node as Type_Group, which is
                                        // what the removal loop above matches on the next scan;
                                        // address, device id and port are copied from the parent
                                        // node.
                                        subChildCategory.property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, string.Empty, treeViewData.bacnetAddress.ToString(), treeViewData.deviceId.ToString(), treeViewData.property.port, true, false, false, false, (int)TreeViewChilds.Type_Group, String.Empty, String.Empty, true, String.Empty, String.Empty, String.Empty, string.Empty, string.Empty);
                                        subChildCategory.parentNode = treeViewData;
                                        subChildCategory.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();

                                        treeViewData.childNodes.Add(subChildCategory);
                                    });
                                }
                            }
                        }
                    }
                }
                // Returned from the worker thread; the collection is the same bound instance that
                // was changed through the dispatcher.
                return treeViewData.childNodes;
            });
        }
        #endregion Devices
    }
}
