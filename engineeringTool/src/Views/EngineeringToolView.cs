using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using engineeringTool.BACnet;
using engineeringTool.BusinessL;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Services;

namespace engineeringTool.Views
{
    public partial class EngineeringToolView
    {
        /// <summary>
        /// Clears the BACnet folder bound to the menu item, but only when the folder has at least
        /// one child and the user answers Yes. Otherwise an information box says the tree is
        /// already empty. The BACnet client is stopped and its return value replaces bacnet_client,
        /// so the later scan handlers test whatever StopBACnet returns. IsBACnetScan is reset so
        /// BacnetMenuOpen_Click shows the start entry again.
        /// </summary>
        private void MuiClearBACnetDevices_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItemUi = sender as MenuItem;
            // A DataContext that is not TreeViewData gives null here, which falls to the else
            // branch and shows the "already empty" box instead of clearing anything.
            TreeViewData siteData = menuItemUi.DataContext as TreeViewData;
            if (siteData != null && siteData.childNodes != null && siteData.childNodes.Count > 0)
            {
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, UserMessages.AreYouSureYouWantToClearTheBACnetTreeString, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                {
                    // The tree nodes are removed before the property grid is cleared and before
                    // the client's device list is emptied, so nothing is left bound to a node that
                    // was cleared.
                    UIControllerOption.ClearBACnetFolderObservableCollection(siteData);
                    UIControllerOption.NullItemsPropertiesGrid(this);
                    bACnetClientProcess.ClearDevice();
                    bacnet_client = bACnetClientProcess.StopBACnet();
                    controllerScan.IsBACnetScan = false;
                    // The busy indicator is only up while the two mapping checks below run
                    // synchronously. It is closed right after them, before the log line is
                    // written.
                    busyIndicators.IsBusy = true;
                    // The mapping check runs on both the Melvobex and the Mivono tree after the
                    // BACnet folder is emptied, so each tree is checked against the cleared state.
                    NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(observableCollectionMelvobexDeviceTree);
                    NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(observableCollectionMivonoDeviceTree);
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    EtLogs.WriteLine(MessageBoxType.Information.ToString() + FixStrings.YouHaveRemovedBACnetDevicesString);
                }
            }
            else
            {
                CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.BACnetTreeIsAlreadyEmptyString, MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        /// <summary>
        /// Sets the visibility of each entry in the context menu as it opens. An item that is not
        /// focused gets every entry collapsed. A focused item gets every entry made visible first,
        /// and then the scan state hides one side of each start/stop pair. Example: with
        /// IsBACnetScan true and IsTrendScan false, BACNET_START is hidden and BACNET_STOP is
        /// shown, while TREND_START is shown and TREND_LAN_NUMBER and TREND_STOP are hidden.
        /// </summary>
        private void BacnetMenuOpen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any leftover busy message is cleared before the menu is set up.
                SetBusyIndicatorMessage(string.Empty, false, false);
                ContextMenu contextMenu = sender as ContextMenu;
                // The opened menu is kept in cMenu. A pending cMenu blocks drag-and-drop moves in
                // the Melvobex tree until MelvobexDeviceTreeview_SentinellMouseSelect clears it.
                this.cMenu = contextMenu;
                // A menu whose DataContext is not TreeViewData ends in the catch block, which only
                // logs, so the entries keep the visibility they had before.
                TreeViewData selectedItem = contextMenu.DataContext as TreeViewData;
                // isFocused is set to true when an item is selected in the Melvobex tree.
                if(selectedItem.isFocused != true)
                {
                    foreach (var itemMenuItem in contextMenu.Items)
                    {
                        Type type = itemMenuItem.GetType();
                        MenuItem menuItem = itemMenuItem as MenuItem;
                        menuItem.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                else
                {
                    // Every entry is reset to visible before the checks below, so an entry
                    // collapsed the last time the menu opened does not stay hidden.
                    foreach (var itemMenuItem in contextMenu.Items)
                    {
                        Type type = itemMenuItem.GetType();
                        MenuItem menuItem = itemMenuItem as MenuItem;
                        menuItem.Visibility = System.Windows.Visibility.Visible;
                        // Entries are matched by comparing their XAML Name with the text of the
                        // ControlTypes member, so a renamed menu item no longer matches and stays
                        // visible in every state.
                        if (menuItem.Name == ControlTypes.BACNET_START.ToString())
                        {
                            if (this.controllerScan.IsBACnetScan == true)
                            {
                                menuItem.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                        if (menuItem.Name == ControlTypes.BACNET_STOP.ToString())
                        {
                            if (this.controllerScan.IsBACnetScan == false)
                            {
                                menuItem.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                        if (menuItem.Name == ControlTypes.TREND_START.ToString())
                        {
                            if (this.controllerScan.IsTrendScan == true)
                            {
                                menuItem.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }

                        // The LAN number entry follows the same rule as TREND_STOP: it is shown
                        // only while a trend scan is running.
                        if (menuItem.Name == ControlTypes.TREND_LAN_NUMBER.ToString())
                        {
                            if (this.controllerScan.IsTrendScan == false)
                            {
                                menuItem.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }

                        if (menuItem.Name == ControlTypes.TREND_STOP.ToString())
                        {
                            if (this.controllerScan.IsTrendScan == false)
                            {
                                menuItem.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// Scans the controller node that was clicked, through the running BACnet client. The scan
        /// call is wrapped in AbortableTask.RunAbortable with the freshly initialized token, so the
        /// abort button on the busy indicator can end the wait. After the scan, the handler flags
        /// the mapping as unsaved, recounts the network controller devices and objects, and
        /// reindexes the BACnet tree for the drag-and-drop service.
        /// </summary>
        private async void MuiScanBACnetController_click(object sender, RoutedEventArgs e)
        {
            // The node is read from OriginalSource, the visual that was clicked, whose DataContext
            // is the tree node bound to that menu entry.
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
            try
            {
                if (bacnet_client != null)
                {
                    // The token must be reset before the abortable busy indicator is shown, so
                    // that an abort from an earlier operation does not cancel this scan at once.
                    this.InitializedCancellationToken();
                    BusyIndicatorUI.SetBusyIndicatorMessageWithAbort(busyIndicators,busyMessageBox, BtnAbortProcess, BusyIndicatorMessageAndActionListeners.ScanningBACnetObjectString);
                    await AbortableTask.RunAbortable(() => BACnetScanning.ScanControllerBacnetValue(treeViewData, bacnet_client), cancellationToken);
                    // Example: a BACnet tree of 3 items, empty Melvobex and Mivono trees and a
                    // site id of length 4 turn the indicator red. With a zero-length site id the
                    // indicator is left unchanged, whatever the tree counts.
                    if ((observableCollectionBACnetTree.Count > 0 || observableCollectionMelvobexDeviceTree.Count > 0 || observableCollectionMivonoDeviceTree.Count > 0) && UserDetail.GetSiteId().Length > 0)
                        MappingSaveIndicator.SaveIndicatorRed();
                    NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                    // The indexes are recomputed because the scan may have added nodes to the
                    // BACnet tree, and the drag-and-drop service works from these indexes.
                    DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionBACnetTree);
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
                else
                {
                    // With no client running, the user gets a message, and the same text goes to
                    // LoggingService and EtLogs. The busy indicator was never opened on this path,
                    // so it is not closed.
                    CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.PleaseStartBACnetClientString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                    LoggingService.Information(FixStrings.PleaseStartBACnetClientString, true);
                    EtLogs.WriteLine(MessageBoxType.Information.ToString() + FixStrings.PleaseStartBACnetClientString);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one raised while awaiting the abortable scan, closes the
                // indicator and writes only the exception message to EtLogs.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + ex.Message);
            }
        }

        /// <summary>
        /// Scans the objects under the node that was clicked. Its children are split into groups by
        /// Utilities.ItemGroupForThread, with 7 as the grouping argument. The groups, the client,
        /// the token and this view go to BACnetScanning.ScanObjectsOrDevice, which is awaited
        /// directly rather than through RunAbortable. The follow-up steps match the controller
        /// scan: flag the save indicator red, recount, and reindex the BACnet tree.
        /// </summary>
        private async void MuiBacnetTypeScanObjectProperties_click(object sender, RoutedEventArgs e)
        {
            this.SetBusyIndicatorMessage(string.Empty, false, false);
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
            try
            {
                if (bacnet_client != null)
                {
                    this.InitializedCancellationToken();
                    BusyIndicatorUI.SetBusyIndicatorMessageWithAbort(busyIndicators, busyMessageBox, BtnAbortProcess, BusyIndicatorMessageAndActionListeners.ScanningBACnetObjectString);
                    // ToList takes a copy of the child collection, so the groups do not change if
                    // the tree's collection changes during the scan.
                    List<List<TreeViewData>> bacnetObjects = Utilities.ItemGroupForThread(treeViewData.childNodes.ToList(), 7);
                    await BACnetScanning.ScanObjectsOrDevice(bacnetObjects, bacnet_client, cancellationToken, this);
                    if ((observableCollectionBACnetTree.Count > 0 || observableCollectionMelvobexDeviceTree.Count > 0 || observableCollectionMivonoDeviceTree.Count > 0) && UserDetail.GetSiteId().Length > 0)
                        MappingSaveIndicator.SaveIndicatorRed();
                    NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                    DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionBACnetTree);
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
                else
                {
                    // The indicator is closed here as well, so the no-client path leaves no busy
                    // state behind from the message reset above.
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.PleaseStartBACnetClientString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                    EtLogs.WriteLine(MessageBoxType.Information.ToString() + FixStrings.PleaseStartBACnetClientString);
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + ex.Message);
          }
        }

        /// <summary>
        /// Removes a BACnet device node after the user confirms. The confirmation is asked before
        /// the node is checked. On Yes, a node that has a parent with children is recorded in
        /// DeletedItemFromMapping together with each of its direct children, removed from the
        /// client process and then detached from its parent. The mapping checks and the reindex run
        /// on every Yes, even when nothing was removed.
        /// </summary>
        private void MuiRemoveBacnetController_click(object sender, RoutedEventArgs e)
        {
            FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
            TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
            // The tree's selection is captured before the removal so that it can be compared with
            // the removed node afterwards.
            TreeViewData selectedItemOfTreeview = TreeViewBACnet.SelectedItem as TreeViewData;
            #region Remove BACnet Devices
            {
                string popUpMessageString = string.Empty;
                popUpMessageString = UserMessages.AreYouSureYouWantToDeleteThisDeviceString;
                MessageBoxResult messageBoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, popUpMessageString, MessageBoxButton.YesNo, MessageBoxImage.Information, this);
                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    if (treeViewData != null && treeViewData.parentNode != null && treeViewData.parentNode.childNodes.Count > 0)
                    {
                        // The device and its direct children are recorded before the node is
                        // detached, while its childNodes are still reachable through this
                        // reference. Each entry uses BACNET_DEVICE, children included.
                        DeletedItemFromMapping.AddDeletedItem(treeViewData.id, string.Empty, string.Empty, DeleteMappingItem.BACNET_DEVICE);
                        if (treeViewData.childNodes.Count > 0)
                        {
                            foreach (TreeViewData item in treeViewData.childNodes)
                            {
                                DeletedItemFromMapping.AddDeletedItem(item.id, string.Empty, string.Empty, DeleteMappingItem.BACNET_DEVICE);
                            }
                        }
                        // The client process drops the device before the tree node is removed from
                        // its parent's collection.
                        bACnetClientProcess.RemoveDevice(treeViewData);

                        treeViewData.parentNode.childNodes.Remove(treeViewData);
                    }
                    NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(observableCollectionMelvobexDeviceTree);
                    NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(observableCollectionMivonoDeviceTree);
                    DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionBACnetTree);
                    if (selectedItemOfTreeview != null)
                    {
                        // The property grid is cleared only when the removed node is the one
                        // selected, matched by id. Removing any other device leaves the grid as it
                        // is.
                        if (treeViewData.id == selectedItemOfTreeview.id)
                        {
                            UIControllerOption.NullItemsPropertiesGrid(this);
                        }
                    }
                }


            }
            #endregion
        }

        /// <summary>
        /// Refreshes the properties of a single node in two steps. First the device or object
        /// properties are fetched through the client, inside RunAbortable. Then
        /// BACnetScanning.GetBacnetObjectProperties runs synchronously on the same node without the
        /// client. Unlike the scan handlers, this one marks the view unsaved by setting IsSave
        /// false and binding the UNSAVED status image, and it neither recounts devices nor
        /// reindexes the tree.
        /// </summary>
        private async void MuiRefreshObjectProperties_Click(object sender, RoutedEventArgs e)
        {
            this.SetBusyIndicatorMessage(string.Empty, false, false);
            if (bacnet_client != null)
            {
                try
                {
                    this.InitializedCancellationToken();
                    // IsBusy is set before the message so that the indicator is visible while the
                    // token-based work starts.
                    busyIndicators.IsBusy = true;
                    FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
                    TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
                    this.SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.GettingPropertiesOfObjectsString, false, true);
                    await AbortableTask.RunAbortable(() => BACnetScanning.GetBacnetDeviceOrObjectProperties(treeViewData, bacnet_client, this), cancellationToken);
                    // This second call runs only after the awaited fetch has completed, and it
                    // receives no token, so an abort cannot stop it.
                    BACnetScanning.GetBacnetObjectProperties(treeViewData, this);
                    if ((observableCollectionBACnetTree.Count > 0 || observableCollectionMelvobexDeviceTree.Count > 0 || observableCollectionMivonoDeviceTree.Count > 0) && UserDetail.GetSiteId().Length > 0)
                    {
                        this.IsSave = false;
                        BindMappingStatusImage(MappingSave.UNSAVED);
                    }
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
                catch (Exception ex)
                {
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    EtLogs.WriteLine(MessageBoxType.Information.ToString() + ex.Message);
                }

            }
            else
            {
                // The indicator is closed even though it was never opened on this path, which
                // keeps the view consistent with the message reset above.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.PleaseStartBACnetClientString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + FixStrings.PleaseStartBACnetClientString);
            }
        }

        /// <summary>
        /// Refreshes every object of a controller. It scans only when the node has children,
        /// grouping them with Utilities.ControllerItemGroupForThread, the controller grouping
        /// rather than ItemGroupForThread. The unsaved flag is set regardless of whether a scan
        /// ran. Example: a controller with 0 children, a non-empty BACnet tree and a site id of
        /// length 4 skips the scan but is still marked unsaved.
        /// </summary>
        private async void MuiRefreshControllerALLObjectProperties_Click(object sender, RoutedEventArgs e)
        {
            this.SetBusyIndicatorMessage(string.Empty, false, false);
            if (bacnet_client != null)
            {
                try
                {
                    this.InitializedCancellationToken();
                    busyIndicators.IsBusy = true;
                    FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
                    TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;
                    this.SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.GettingPropertiesOfObjectsString, false, true);
                    if (treeViewData.childNodes.Count > 0)
                    {
                        // Again 7 is the grouping argument. The list is a copy taken with ToList
                        // before the awaited scan.
                        List<List<TreeViewData>> viewDatas = Utilities.ControllerItemGroupForThread(treeViewData.childNodes.ToList(), 7);
                        await BACnetScanning.ScanObjectsOrDevice(viewDatas, bacnet_client, cancellationToken, this);
                    }
                    if ((observableCollectionBACnetTree.Count > 0 || observableCollectionMelvobexDeviceTree.Count > 0 || observableCollectionMivonoDeviceTree.Count > 0) && UserDetail.GetSiteId().Length > 0)
                    {
                        this.IsSave = false;
                        BindMappingStatusImage(MappingSave.UNSAVED);
                    }
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
                catch (Exception ex)
                {
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                    EtLogs.WriteLine(MessageBoxType.Information.ToString() + ex.Message);
                }

            }
            else
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.PleaseStartBACnetClientString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + FixStrings.PleaseStartBACnetClientString);
            }
        }

        /// <summary>
        /// Scans every object of one type node. The token is reset before the client check, so it
        /// is reset even when no client is running. The busy message names the node, and
        /// BACnetScanning.ScanControllerTypeBacnetValue runs through RunAbortable. A successful
        /// scan is followed by the unsaved flag, the device and object recount and the BACnet tree
        /// reindex.
        /// </summary>
        private async void MuiScanTypeAllObjects_Click(object sender, RoutedEventArgs e)
        {
            this.SetBusyIndicatorMessage(string.Empty, false, false);

            try
            {
                this.InitializedCancellationToken();
                FrameworkElement senderElement = e.OriginalSource as FrameworkElement;
                TreeViewData treeViewData = (TreeViewData)senderElement.DataContext;

                if (bacnet_client != null)
                {
                    // The busy text is built from the headerName of the type node, so the user
                    // sees which type is being scanned.
                    this.SetBusyIndicatorMessage(DynamicMessage.ScanningObject(treeViewData.headerName), false, false);
                       busyIndicators.IsBusy = true;
                        await AbortableTask.RunAbortable(() => BACnetScanning.ScanControllerTypeBacnetValue(treeViewData, bacnet_client), cancellationToken);

                        if ((observableCollectionBACnetTree.Count > 0 || observableCollectionMelvobexDeviceTree.Count > 0 || observableCollectionMivonoDeviceTree.Count > 0) && UserDetail.GetSiteId().Length > 0)
                        {
                            this.IsSave = false;
                            BindMappingStatusImage(MappingSave.UNSAVED);
                        }
                        NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                        DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionBACnetTree);
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);

                }
                else
                {
                    CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.PleaseStartBACnetClientString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                    EtLogs.WriteLine(MessageBoxType.Information.ToString() + FixStrings.PleaseStartBACnetClientString);
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + ex.Message);
            }
        }

        /// <summary>
        /// Only the left button records the drag start. The position is taken relative to
        /// TreeViewMelvobexCategoryView, which is what the drag handlers measure against.
        /// </summary>
        private void MelvobexDeviceTreeview_SentinellMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Store the mouse position
            if (e.ChangedButton == MouseButton.Left)
            {
                TreeViewItem item = sender as TreeViewItem;
                // lastMouseDown is the origin that DragOver and MouseMove use for their 10-unit
                // movement threshold.
                lastMouseDown = e.GetPosition(TreeViewMelvobexCategoryView);
            }
        }

        /// <summary>
        /// Check point move while start drag and drop
        /// </summary>
        private void MelvobexDeviceTreeview_SentinellDragOver(object sender, DragEventArgs e)
        {
            // Only a move that passes the threshold, comes from a selection of at most one item
            // and passes the type, template and slot checks gets the Move cursor effect. Every
            // other case keeps None.
            try
            {
                // None and Handled are set first, so an early return, a movement below the
                // threshold or an exception in the checks leaves the drop refused.
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                // Verify that this is a valid drop and then store the drop target
                Point currentPosition = e.GetPosition(TreeViewMelvobexCategoryView);
                // Example: with lastMouseDown at (100,100), a point at (105,112) differs by 12 on
                // Y, so the checks run. A point at (105,108) stays within 10 on both axes and
                // keeps None.
                if ((Math.Abs(currentPosition.X - lastMouseDown.X) > 10.0) ||
                    (Math.Abs(currentPosition.Y - lastMouseDown.Y) > 10.0))
                {
                    TreeViewItem currentIndexItem = sender as TreeViewItem;
                    TreeViewData currentIndexItemData = currentIndexItem.DataContext as TreeViewData;
                    // This is the parent of the item under the cursor. Its slot-disabled state is
                    // checked below, together with the item's own state.
                    TreeViewData selectItemParent = GetSelectedTreeViewItemParent((TreeViewItem)sender);

                    // When selectedSentinlItemsForMove holds two or more items, the drop is
                    // refused, and deviceActionOn is set only on the path with at most one item.
                    if(selectedSentinlItemsForMove.Count == 0 || selectedSentinlItemsForMove.Count == 1)
                    {
                        deviceActionOn = 1;
                        // A dragged type that passes this validation gets Move at once, without
                        // the template, parentItem, droppable-type and slot-disabled checks in the
                        // else branch.
                        if (validationService.CheckValidationBACnetAndTrendTypeForDrag(draggedItem.property.type))
                        {
                            e.Effects = DragDropEffects.Move;
                        }
                        else
                        {
                            // A null templateClientId counts as zero length. Any non-empty
                            // template id refuses the drop.
                            if (((draggedItem.property.templateClientId != null ? draggedItem.property.templateClientId : "").Length <= 0))
                            {
                                // parentItem is a field of the view and is read here without being
                                // set by this handler. A slot-disabled parentItem refuses the drop
                                // and ends the handler.
                                if(parentItem != null)
                                {
                                    if (parentItem.property.type == (int)PMType.ApplicationType.slotIsDisabled)
                                    {
                                        e.Effects = DragDropEffects.None;
                                        return;
                                    }
                                }


                                // The droppable check compares the two types as strings, and the
                                // container condition compares the two nodes. Both must pass, and
                                // neither the hovered item nor its parent may be slot-disabled.
                                if (Utilities.IsBacnetDropableInMelvobexOrMivono(draggedItem.property.type.ToString(), currentIndexItemData.property.type.ToString()) && Utilities.CheckContainerDragCondition(draggedItem, currentIndexItemData))
                                {
                                    if (selectItemParent.property.type == (int)PMType.ApplicationType.slotIsDisabled || currentIndexItemData.property.type == (int)PMType.ApplicationType.slotIsDisabled)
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
                    else
                    {
                        e.Effects = DragDropEffects.None;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// The drop handler only records the target and reports Move. The actual move is done in
        /// MelvobexDeviceTreeview_SentinellMouseMove after DoDragDrop returns and reads
        /// targetItemOfTreeView.
        /// </summary>
        private void MelvobexDeviceTreeview_SentinellDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The effect starts as None, so Move is reported only when a target has been
                // recorded.
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                TreeViewItem item = sender as TreeViewItem;
                TreeViewData targetItem = item.DataContext as TreeViewData;
                // A drop is recorded only while MouseMove has a draggedItem set. The stored target
                // is what MouseMove reads after DoDragDrop returns.
                if (targetItem != null && draggedItem != null)
                {
                    targetItemOfTreeView = targetItem;
                    e.Effects = DragDropEffects.Move;
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// Drag source for the Melvobex tree. DoDragDrop blocks until the drag ends, and the move
        /// itself happens only after it returns Move. DragOver only sets the cursor effect, so the
        /// target is checked again here: the template id, the droppable type, the container
        /// condition, the level_2 leaf rule, slot-disabled items, isUsed and then a confirmation.
        /// draggedItem and targetItemOfTreeView are reset on most exits so a later drag does not
        /// reuse them.
        /// </summary>
        private async void MelvobexDeviceTreeview_SentinellMouseMove(object sender, MouseEventArgs e)
        {
            // All checks below run only after DoDragDrop has returned Move. Each refusal resets
            // the fields so that a later drag starts clean.
            try
            {
                // Only a move with the left button held down can start a drag. Other mouse moves
                // pass through without effect.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point currentPosition = e.GetPosition(TreeViewMelvobexCategoryView);

                    // Same 10-unit threshold as DragOver, so a small move during a click does not
                    // start a drag.
                    if ((Math.Abs(currentPosition.X - lastMouseDown.X) > 10.0) ||
                        (Math.Abs(currentPosition.Y - lastMouseDown.Y) > 10.0))
                    {
                        // The target is cleared before each drag, so a target recorded by an
                        // earlier drop cannot be used for this one.
                        targetItemOfTreeView = null;
                        // The dragged item is the tree's selected item, not necessarily the item
                        // under the pointer.
                        draggedItem = (TreeViewData)TreeViewMelvobexCategoryView.SelectedItem;
                        if (draggedItem != null)
                        {
                            // DoDragDrop blocks until the drag ends, and DragOver and Drop run
                            // during the call. Its return value is the final effect those handlers
                            // reported.
                            DragDropEffects finalDropEffect = DragDrop.DoDragDrop(TreeViewMelvobexCategoryView, TreeViewMelvobexCategoryView.SelectedValue, DragDropEffects.Move);

                            if (finalDropEffect == DragDropEffects.Move)
                            {
                                // cMenu must be null. BacnetMenuOpen_Click sets it and selecting a
                                // Melvobex item clears it, so after a context menu opens, dragging
                                // does nothing until an item is selected again.
                                if (targetItemOfTreeView != null && cMenu == null)
                                {
                                    if (((draggedItem.property.templateClientId != null ? draggedItem.property.templateClientId : "").Length <= 0))
                                    {
                                        // The dragged type and the target type are compared as
                                        // strings, the same test DragOver uses.
                                        bool isMove = Utilities.IsBacnetDropableInMelvobexOrMivono(draggedItem.property.type.ToString(), targetItemOfTreeView.property.type.ToString());

                                        if (isMove)
                                        {
                                            if (Utilities.CheckContainerDragCondition(draggedItem, targetItemOfTreeView))
                                            {
                                                if (((draggedItem.property.templateClientId != null ? draggedItem.property.templateClientId : "").Length <= 0))
                                                {

                                                    // The parent is resolved from the TreeViewItem that
                                                    // raised MouseMove, and is then checked for the
                                                    // slot-disabled state.
                                                    TreeViewData selectItemParent = GetSelectedTreeViewItemParent((TreeViewItem)sender);
                                                    // A level_2 target is treated as a leaf. It refuses
                                                    // a further object when it already has at least one
                                                    // child and at least one child has status 1.
                                                    // Example: children with status [0,0] still accept
                                                    // the drop, while [0,1] shows the message and stops.
                                                    if (targetItemOfTreeView.property.type == (int)PMType.ApplicationType.level_2)
                                                    {
                                                        bool isObjectActiveState = false;
                                                        foreach (var item in targetItemOfTreeView.childNodes)
                                                        {
                                                            if (item.status == 1)
                                                            {
                                                                isObjectActiveState = true;
                                                            }
                                                        }
                                                        if (targetItemOfTreeView.childNodes.Count >= 1 && isObjectActiveState)
                                                        {
                                                            CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.OnlyOneObjectCanBeDraggedToTheLeafNodeString, MessageBoxButton.OK, MessageBoxImage.Information, this);

                                                            targetItemOfTreeView = null;
                                                            draggedItem = null;
                                                            return;
                                                        }
                                                    }

                                                    // Either a slot-disabled parent of the source item
                                                    // or a slot-disabled target ends the move silently,
                                                    // with no message.
                                                    if (selectItemParent.property.type == (int)PMType.ApplicationType.slotIsDisabled
                                                        || targetItemOfTreeView.property.type == (int)PMType.ApplicationType.slotIsDisabled)
                                                    {
                                                        targetItemOfTreeView = null;
                                                        draggedItem = null;
                                                        return;
                                                    }

                                                    if (parentItem != null)
                                                    {
                                                        if (parentItem.property.type == (int)PMType.ApplicationType.slotIsDisabled)
                                                        {
                                                            targetItemOfTreeView = null;
                                                            draggedItem = null;
                                                            return;
                                                        }
                                                    }

                                                    // An object marked isUsed cannot be moved, and the
                                                    // user is told why. Only the target is reset on this
                                                    // exit.
                                                    if (draggedItem.isUsed)
                                                    {
                                                        targetItemOfTreeView= null;
                                                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                                                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), UserMessages.SorryObjectCanNotMoveBecauseItIsSynchronizedWithServerString, MessageBoxButton.OK, MessageBoxImage.Information, this);
                                                        return;
                                                    }
                                                    //Device point move
                                                    this.SetBusyIndicatorMessage(string.Empty, false, false);
                                                    // The confirmation text is built from the
                                                    // headerNames of the dragged item and the target.
                                                    string message = DynamicMessage.ScanningObject(draggedItem.headerName, targetItemOfTreeView.headerName);
                                                    if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Information, this) == MessageBoxResult.Yes)
                                                    {
                                                        // The owning device is looked up by the target's
                                                        // melvobexId, first in the Melvobex tree and then in
                                                        // the Mivono tree. Its child list and index 0 go to
                                                        // the move.
                                                        TreeViewData deviceObj = dragAndDropService.GetDevice(observableCollectionMelvobexDeviceTree, targetItemOfTreeView.property.melvobexId);
                                                        if (deviceObj == null)
                                                        {
                                                            deviceObj = dragAndDropService.GetDevice(observableCollectionMivonoDeviceTree, targetItemOfTreeView.property.melvobexId);
                                                        }

                                                        // The fields are reset only after the awaited move
                                                        // completes. An exception from the move reaches the
                                                        // catch block, which resets only the target.
                                                        await dragAndDropService.DragObjectFromContainerToContainer(0, deviceObj.childNodes, draggedItem, targetItemOfTreeView);

                                                        targetItemOfTreeView = null;
                                                        draggedItem = null;
                                                    }
                                                    else
                                                    {
                                                        targetItemOfTreeView = null;
                                                        draggedItem = null;
                                                    }

                                                }
                                                else
                                                {
                                                    targetItemOfTreeView = null;
                                                    draggedItem = null;
                                                }

                                            }
                                            else
                                            {
                                                targetItemOfTreeView = null;
                                                draggedItem = null;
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
                }
            }
            catch (Exception ex)
            {
                // The catch block resets the target and closes the busy indicator, so a failed
                // move leaves no busy state and no stale target.
                targetItemOfTreeView = null;
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                LoggingService.Error(ex);
            }
        }

        /// <summary>
        /// Selecting an item clears cMenu so the next drag can finish. It also marks the item
        /// focused so its context menu shows entries, and passes the selection to
        /// MelvobexDeviceItemSelection, which returns the new lastSeletetedItem.
        /// </summary>
        private void MelvobexDeviceTreeview_SentinellMouseSelect(object sender, RoutedEventArgs e)
        {
            cMenu = null;
            TreeViewItem item = sender as TreeViewItem;
            TreeViewData selectedItem = item.DataContext as TreeViewData;
            if (item != null)
            {
                // Handled stops the selection event from routing further, so enclosing
                // TreeViewItems with this same handler do not run it again for their own node.
                item.BringIntoView();
                e.Handled = true;
            }
            selectedItem.isFocused = true;
            // The properties are loaded for the new item before the selection bookkeeping updates
            // lastSeletetedItem.
            this.GetMelvobexItemProperties(selectedItem);

            // The list passed here is the same selectedSentinlItemsForMove whose count DragOver
            // checks before allowing a drop.
            lastSeletetedItem = SelectionOnMelvobexDevice.MelvobexDeviceItemSelection(selectedItem, lastSeletetedItem, selectedSentinlItemsForMove);
        }

        private void MelvobexDeviceTreeview_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                TreeView tree = sender as TreeView;

                if (e.NewValue != null)
                {
                    TreeViewData selectedItemTreeItemNew = e.NewValue as TreeViewData;
                    TreeViewData selectedItemTreeItemOld = e.OldValue as TreeViewData;
                }

            }
            catch (Exception ex)
            {
                LoggingService.Error(ex);
            }
        }

        private void MelvobexDeviceTreeview_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The TreeViewItem is found by walking up from the element actually clicked, so a
            // right-click on the item's text or icon still reaches its item.
            TreeViewItem item = Utilities.VisualUpwardSearch(e.OriginalSource as DependencyObject);

            if (item != null)
            {
                // Focusing the item under the pointer makes the right-clicked item the focused one
                // before its context menu opens. Handled stops further routing of this
                // right-button press.
                item.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Writes to the same lastMouseDown field the Melvobex handlers use, but measured relative
        /// to TreeViewMivonoCategoryView.
        /// </summary>
        private void MivonoDeviceTreeview_SentinellMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Store the mouse position
            if (e.ChangedButton == MouseButton.Left)
            {
                TreeViewItem item = sender as TreeViewItem;
                lastMouseDown = e.GetPosition(TreeViewMivonoCategoryView);
            }
        }
    }
}
