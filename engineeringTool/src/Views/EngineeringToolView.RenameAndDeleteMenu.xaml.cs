/*
 * Handles the context-menu commands that rename, delete or assign sub-containers for nodes in the
 * Mivono and Melvobex device trees. Every handler takes the clicked node from the DataContext of
 * the sender MenuItem, and the shared field deviceActionOn chooses which tree collection and
 * category view it works on. Delete handlers ask for confirmation, refuse when the node or its
 * children are still in use, record the removal in DeletedItemFromMapping and then take the node
 * out of its tree on the dispatcher. Rename and assign handlers open a modal dialog and apply its
 * result only when DialogResult is true. After a change the handlers refresh counts, indexes or
 * watermarks and mark the mapping as unsaved, while exceptions are logged and the busy indicator
 * is closed.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using engineeringTool.BusinessL;
using engineeringTool.Controls;
using engineeringTool.CommonControls;
using engineeringTool.Entities;
using engineeringTool.Services;
using log4net;
using System.Web;
using System.Web.UI;
using Xceed.Wpf.Toolkit;
using System.Windows.Threading;
using engineeringTool.Mapping;
using engineeringTool.Models;

namespace engineeringTool.Views
{
    public partial class EngineeringToolView : CustomWindow
    {
        /// <summary>
        /// Handler is async void, so any exception after the await can only be seen by the
        /// try/catch below; that is why the whole body, including both awaits, sits inside it.
        /// </summary>
        private async void MuiDeviceDelete_click(object sender, RoutedEventArgs e)
        {
            try
            {
                
                // Clears any leftover busy text before the dialog appears, so no earlier message
                // shows while the user is being asked to confirm.
                SetBusyIndicatorMessage(string.Empty, false, false);
                MenuItem seletedMenu = sender as MenuItem;
                TreeViewData seletedMelvobexItems = seletedMenu.DataContext as TreeViewData;
                string message = UserMessages.AreYouSureYouWantToUnAssignThisDeviceString;
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this) == MessageBoxResult.Yes)
                {

                    List<TreeViewData> isUsedItem = new List<TreeViewData>();
                    // Walks the device's child nodes and adds to the list each one reported as in
                    // use; a device with no used children returns an empty list and passes the
                    // check.
                    isUsedItem = Utilities.GetUsedObjectFromParentTree(seletedMelvobexItems.childNodes, isUsedItem);
                    // An in-use child blocks the whole unassign. The method returns before the
                    // busy indicator is switched on, so there is nothing to close on this path.
                    if (isUsedItem.Count > 0)
                    {
                        message = Utilities.IsUsedObjectMessage(isUsedItem);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        return;
                    }


                    // Busy state starts only after confirmation and the in-use check, so
                    // cancelling or a blocked delete never shows the spinner.
                    busyIndicators.IsBusy = true;
                    SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.DeletingDeviceFromMappingString, false, false);
                    // deviceActionOn picks the tree: 2 is the Mivono tree and 1 is the Melvobex
                    // tree. The two checks are independent ifs, so any other value skips both
                    // branches. The watermarks and save indicator below are still updated in that
                    // case.
                    if (deviceActionOn == 2)
                    {
                        // Devices from either tree are recorded with the same
                        // MIVONO_MELVOBEX_DEVICE tag.
                        DeletedItemFromMapping.AddDeletedItem(seletedMelvobexItems.id, string.Empty, string.Empty, DeleteMappingItem.MIVONO_MELVOBEX_DEVICE);
                        // With an empty tree the removal, recount, reindex and site-id reset are
                        // all skipped, but the deletion was already recorded on the line above.
                        if (observableCollectionMivonoDeviceTree.Count > 0)
                        {
                            // Dispatcher.Invoke is synchronous, so the node is out of the
                            // collection before the counts and indexes below are recomputed.
                            Application.Current.Dispatcher.Invoke(
                                DispatcherPriority.Normal,
                                 new System.Threading.ThreadStart(delegate
                                 {
                                     // Single throws when no node, or more than one node, has this
                                     // id. The exception reaches the catch, which closes the busy
                                     // indicator and logs the error.
                                     observableCollectionMivonoDeviceTree.Remove(observableCollectionMivonoDeviceTree.Where(i => i.id == seletedMelvobexItems.id).Single());
                                 }));

                            // Recount and reindex run after the removal so they see the tree
                            // without the deleted device.
                            NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                            DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionMivonoDeviceTree);
                            // Clears the device's site id by passing an empty string. Control goes
                            // back to the caller here, and the rest of the handler resumes when
                            // the update completes.
                            await DeviceService.GetInstance().UpdateDeviceSiteId(seletedMelvobexItems.id, "");

                        }
                        // The node currently selected in the Mivono category view is passed along
                        // with the deleted node so ClearMelvobexObjectPropertiesOfSeletedItem can
                        // compare the two.
                        TreeViewData previousItem = TreeViewMivonoCategoryView.SelectedItem as TreeViewData;
                        ClearMelvobexObjectPropertiesOfSeletedItem(seletedMelvobexItems, previousItem);
                    }


                    if (deviceActionOn == 1)
                    {
                        // Same record as in the Mivono branch: id plus two empty strings and the
                        // device tag.
                        DeletedItemFromMapping.AddDeletedItem(seletedMelvobexItems.id, string.Empty, string.Empty, DeleteMappingItem.MIVONO_MELVOBEX_DEVICE);
                        if (observableCollectionMelvobexDeviceTree.Count > 0)
                        {

                            Application.Current.Dispatcher.Invoke(
                                DispatcherPriority.Normal,
                                 new System.Threading.ThreadStart(delegate
                                 {
                                     // Same removal as in the Mivono branch, applied to the
                                     // Melvobex root collection; a missing or repeated id throws
                                     // from Single.
                                     observableCollectionMelvobexDeviceTree.Remove(observableCollectionMelvobexDeviceTree.Where(i => i.id == seletedMelvobexItems.id).Single());
                                 }));
                            NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                            DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionMelvobexDeviceTree);
                            await DeviceService.GetInstance().UpdateDeviceSiteId(seletedMelvobexItems.id, "");

                        }

                        // In this branch the selection is taken from the Melvobex category view,
                        // matching the tree the device was removed from.
                        TreeViewData previousItem = TreeViewMelvobexCategoryView.SelectedItem as TreeViewData;
                        ClearMelvobexObjectPropertiesOfSeletedItem(seletedMelvobexItems, previousItem);
                    }


                    // Both watermarks are refreshed whichever tree was edited, so an empty tree
                    // shows its placeholder again.
                    MelvobexDeviceWaterMark();
                    MivonoDeviceWaterMark();
                    // Marks the mapping as having unsaved changes; this runs even when neither
                    // tree branch matched.
                    MappingSaveIndicator.SaveIndicatorRed();
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);

                }
            }
            catch (Exception ex)
            {
                // Closing here covers failures after busy state was switched on. If the failure
                // came earlier, the indicator is closed anyway.
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the rename dialog for a category node. Nothing in the trees changes unless the
        /// dialog returns true.
        /// </summary>
        private void MuiCategoryRename_click(object sender, RoutedEventArgs e)
        {
            try
            {
                SetBusyIndicatorMessage(string.Empty, false, false);
                MenuItem editSelectedItem = sender as MenuItem;
                TreeViewData seletedMelvobexItems = editSelectedItem.DataContext as TreeViewData;
                // The dialog gets both the node and this window, so it can apply the new name
                // itself; the handler only propagates and refreshes afterwards.
                ContainerRenameView renameView = new ContainerRenameView(seletedMelvobexItems, this);
                // Setting Owner keeps the modal dialog above this window and tied to it.
                renameView.Owner = Window.GetWindow(this);
                // Sizes the dialog at 520 by 180 against this window's content. The result is cast
                // back with as, so the variable stays a ContainerRenameView for ShowDialog.
                renameView = Utilities.SetWindowSizeProperties(renameView,(FrameworkElement)this.Content, 520, 180, false, false) as ContainerRenameView;
                renameView.ShowDialog();
                if (renameView.DialogResult == true)
                {
                    if (deviceActionOn == 2)
                    {
                        // The Mivono tree receives the rename when deviceActionOn is 2, and the
                        // Melvobex tree when it is 1.
                        MelvobexTreeViewProcess.UpdateRenameToOtherDevice(observableCollectionMivonoDeviceTree, seletedMelvobexItems);
                    }
                    if (deviceActionOn == 1)
                    {
                        MelvobexTreeViewProcess.UpdateRenameToOtherDevice(observableCollectionMelvobexDeviceTree, seletedMelvobexItems);

                    }
                    // Runs after propagation so the unsaved marker reflects the rename; the
                    // property panel is then reloaded for the renamed node.
                    MappingSaveIndicator.SaveIndicatorRed();
                    GetMelvobexItemProperties(seletedMelvobexItems);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Deletes a category node from whichever tree deviceActionOn selects, removing it from the
        /// children of its parent container.
        /// </summary>
        private void MuiCategoryDelete_click(object sender, RoutedEventArgs e)
        {
            try
            {
                // previousItem and the collection stay null when deviceActionOn is neither 1 nor
                // 2.
                TreeViewData previousItem = null;
                ObservableCollection<TreeViewData> observableCollectionDeviceTree = null;
                // An empty TreeViewData is passed in as the starting value; the helper returns the
                // parent it finds, and a null return is handled further down.
                TreeViewData parnetItems = new TreeViewData();
                SetBusyIndicatorMessage(string.Empty, false, false);
                MenuItem seletedMenu = sender as MenuItem;
                TreeViewData seletedMelvobexItems = seletedMenu.DataContext as TreeViewData;
                if (deviceActionOn == 2)
                {
                    previousItem = TreeViewMivonoCategoryView.SelectedItem as TreeViewData;
                    observableCollectionDeviceTree = observableCollectionMivonoDeviceTree;
                }
                if (deviceActionOn == 1)
                {
                    previousItem = TreeViewMelvobexCategoryView.SelectedItem as TreeViewData;
                    observableCollectionDeviceTree = observableCollectionMelvobexDeviceTree;
                }
                // Parent lookup happens before the confirmation dialog, so the tree is read in the
                // state it had when the menu was opened.
                parnetItems = Utilities.GeDeviceContainerParentByContainerId(observableCollectionDeviceTree, seletedMelvobexItems, parnetItems);

                string message = UserMessages.AreYouSureYouWantToDeleteThisCategoryString;
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this) == MessageBoxResult.Yes)
                {

                    List<TreeViewData> isUsedItem = new List<TreeViewData>();
                    // Only the category's children are checked for use; a category with no used
                    // descendants proceeds to deletion.
                    isUsedItem = Utilities.GetUsedObjectFromParentTree(seletedMelvobexItems.childNodes, isUsedItem);
                    if (isUsedItem.Count > 0)
                    {
                        message = Utilities.IsUsedObjectMessage(isUsedItem);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        return;
                    }


                    busyIndicators.IsBusy = true;
                    SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.DeletingCantainerFromMappingString, false, false);
                    // Container deletions record the item's melvobexId with the container tag.
                    // Device deletions record two empty strings with the device tag.
                    DeletedItemFromMapping.AddDeletedItem(seletedMelvobexItems.id, string.Empty, seletedMelvobexItems.property.melvobexId, DeleteMappingItem.MIVONO_MELVOBEX_CONTAINER);
                    // With no parent found, the deletion is still recorded and the recount,
                    // reindex and unsaved flag still run, but the tree itself is left unchanged.
                    if(parnetItems != null)
                    {
                        Application.Current.Dispatcher.Invoke(
                           DispatcherPriority.Normal,
                            new System.Threading.ThreadStart(delegate
                            {

                                // Removes the node by id from its parent's children; zero or
                                // several matches make Single throw into the catch below.
                                parnetItems.childNodes.Remove(parnetItems.childNodes.Where(i => i.id == seletedMelvobexItems.id).Single());
                            }));
                        // Clearing runs only after a real removal, comparing the deleted node with
                        // the node selected before the delete.
                        ClearMelvobexObjectPropertiesOfSeletedItem(seletedMelvobexItems, previousItem);

                    }
                    NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                    DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionDeviceTree);
                    // Marks unsaved through the window's own flag and status image rather than
                    // MappingSaveIndicator. Both are used in this class for the same purpose.
                    IsSave = false;
                    BindMappingStatusImage(MappingSave.UNSAVED);
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
 
        }
        /// <summary>
        /// Opens the sub-container assignment dialog for the clicked node, then refreshes
        /// properties, indexes and groups when it is accepted.
        /// </summary>
        private void MuiAssignSubContainers_click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The collection is picked before the dialog opens so it can be reindexed
                // afterwards. It stays null if deviceActionOn is neither 1 nor 2.
                ObservableCollection<TreeViewData> observableCollectionDeviceTree = null;
                SetBusyIndicatorMessage(string.Empty, false, false);
                MenuItem setSelectedMenu = sender as MenuItem;
                TreeViewData seletedMelvobexItems = setSelectedMenu.DataContext as TreeViewData;
                if (deviceActionOn == 2)
                {
                    observableCollectionDeviceTree = observableCollectionMivonoDeviceTree;
                }
                if (deviceActionOn == 1)
                {
                    observableCollectionDeviceTree = observableCollectionMelvobexDeviceTree;
                }
                SubContainerAssignView createContainerView = new SubContainerAssignView(seletedMelvobexItems, this);
                createContainerView.Owner = Window.GetWindow(this);
                // The larger 1010 by 700 size gives room to the assignment dialog, compared with
                // the 520 by 180 rename dialogs.
                createContainerView = Utilities.SetWindowSizeProperties(createContainerView, (FrameworkElement)this.Content, 1010, 700, false, false) as SubContainerAssignView;
                createContainerView.ShowDialog();
                if (createContainerView.DialogResult == true)
                {
                    // Reloads the node's properties first, so the panel shows the sub-containers
                    // the dialog assigned before the group categories are rebound.
                    GetMelvobexItemProperties(seletedMelvobexItems);
                    MappingSaveIndicator.SaveIndicatorRed();
                    // Recounts object indexes across the chosen tree, since assigning
                    // sub-containers changes how many objects sit under containers.
                    MelvobexTreeViewProcess.UpdateMelvobexObjectIndexCount(observableCollectionDeviceTree);
                    BindGroupCategory();
                    // Closed on success; a cancelled dialog never switched busy state on, so
                    // nothing is closed on that path.
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                // This handler reports errors through LoggingService instead of EtLogs. The false
                // argument is passed straight through.
                LoggingService.Error(ex, false);
               
            }
        }
        /// <summary>
        /// Renames a meter node and writes the new name into both its display fields.
        /// </summary>
        private void MuiMeterRename_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollection<TreeViewData> observableCollectionDeviceTree = null;
                SetBusyIndicatorMessage(string.Empty, false, false);
                MenuItem editSelectedItem = sender as MenuItem;
                TreeViewData seletedMelvobexItems = editSelectedItem.DataContext as TreeViewData;
                if (deviceActionOn == 2)
                {
                    observableCollectionDeviceTree = observableCollectionMivonoDeviceTree;
                }
                if (deviceActionOn == 1)
                {
                    observableCollectionDeviceTree = observableCollectionMelvobexDeviceTree;
                }
                // Meters use the same container rename dialog and size as categories.
                ContainerRenameView renameView = new ContainerRenameView(seletedMelvobexItems, this);
                renameView.Owner = Window.GetWindow(this);
                renameView = Utilities.SetWindowSizeProperties(renameView, (FrameworkElement)this.Content, 520, 180, false, false) as ContainerRenameView;
                renameView.ShowDialog();
                if (renameView.DialogResult == true)
                {
                    // The dialog returns its result in Tag; a Tag of another type gives null here,
                    // and the next line then throws into the catch.
                    WindowResponse windowResponse = renameView.Tag as WindowResponse;
                    // The dialog hands back the name as it stored it (trimmed).
                    seletedMelvobexItems.headerName = windowResponse.name;
                    // headerName and modifiedHeaderName receive the same text. Templates instead
                    // build modifiedHeaderName through SetTampletSubInContainerHeader.
                    seletedMelvobexItems.modifiedHeaderName = windowResponse.name.ToString();
                    // Only the Melvobex watermark is refreshed, whichever tree deviceActionOn
                    // selected.
                    MelvobexDeviceWaterMark();
                    // Propagates the new name to the other nodes of the chosen tree that
                    // UpdateRenameToOtherDevice updates.
                    MelvobexTreeViewProcess.UpdateRenameToOtherDevice(observableCollectionDeviceTree, seletedMelvobexItems);
                    IsSave = false;
                    BindMappingStatusImage(MappingSave.UNSAVED);

                    // Reloaded last so the property panel shows the final name after propagation.
                    GetMelvobexItemProperties(seletedMelvobexItems);
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, false);
               
            }
        }
        /// <summary>
        /// Deletes a meter node. It follows the same steps as the category delete, but asks with
        /// the meter-specific confirmation text.
        /// </summary>
        private void MuiMeterDelete_click(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeViewData previousItem = null;
                ObservableCollection<TreeViewData> observableCollectionDeviceTree = null;
                TreeViewData parnetItems = new TreeViewData();
                SetBusyIndicatorMessage(string.Empty, false, false);
                MenuItem seletedMenu = sender as MenuItem;
                TreeViewData seletedMelvobexItems = seletedMenu.DataContext as TreeViewData;
                if (deviceActionOn == 2)
                {
                    previousItem = TreeViewMivonoCategoryView.SelectedItem as TreeViewData;
                    observableCollectionDeviceTree = observableCollectionMivonoDeviceTree;
                }
                if (deviceActionOn == 1)
                {
                    previousItem = TreeViewMelvobexCategoryView.SelectedItem as TreeViewData;
                    observableCollectionDeviceTree = observableCollectionMelvobexDeviceTree;
                }
                // Looks up the meter's parent container before asking for confirmation; a null
                // result skips the tree removal further down.
                parnetItems = Utilities.GeDeviceContainerParentByContainerId(observableCollectionDeviceTree, seletedMelvobexItems, parnetItems);

                string message = UserMessages.AreYouSureYouWantToDeleteThisMeterString;
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this) == MessageBoxResult.Yes)
                {

                    List<TreeViewData> isUsedItem = new List<TreeViewData>();
                    // Children of the meter are checked for use; an empty list lets the delete go
                    // ahead.
                    isUsedItem = Utilities.GetUsedObjectFromParentTree(seletedMelvobexItems.childNodes, isUsedItem);
                    if (isUsedItem.Count > 0)
                    {
                        message = Utilities.IsUsedObjectMessage(isUsedItem);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        return;
                    }


                    busyIndicators.IsBusy = true;
                    SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.DeletingCantainerFromMappingString, false, false);
                    // Meters are recorded with the container tag and the melvobexId, the same way
                    // as categories.
                    DeletedItemFromMapping.AddDeletedItem(seletedMelvobexItems.id, string.Empty, seletedMelvobexItems.property.melvobexId, DeleteMappingItem.MIVONO_MELVOBEX_CONTAINER);

                    if(parnetItems != null)
                    {
                        Application.Current.Dispatcher.Invoke(
                           DispatcherPriority.Normal,
                            new System.Threading.ThreadStart(delegate
                            {

                                // Removes the meter by id from its parent's children; zero or
                                // duplicate matches throw from Single.
                                parnetItems.childNodes.Remove(parnetItems.childNodes.Where(i => i.id == seletedMelvobexItems.id).Single());
                            }));

                        previousItem = TreeViewMelvobexCategoryView.SelectedItem as TreeViewData;

                        ClearMelvobexObjectPropertiesOfSeletedItem(seletedMelvobexItems, previousItem);

                    }
                    


                    // Recount and reindex run after the removal, and also when no parent was
                    // found.
                    NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                    DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionDeviceTree);
                    // Marks unsaved through MappingSaveIndicator before the busy indicator is
                    // closed.
                    MappingSaveIndicator.SaveIndicatorRed();
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Template rename takes one of two paths depending on property.isSave: unsaved templates
        /// use a dialog that also edits comment and description, saved ones use only the name
        /// dialog.
        /// </summary>
        private void MuiTemplateRename_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollection<TreeViewData> observableCollectionDeviceTree = null;
                SetBusyIndicatorMessage(string.Empty, false, false);
                MenuItem editSelectedItem = sender as MenuItem;
                TreeViewData seletedMelvobexItems = editSelectedItem.DataContext as TreeViewData;
                if (deviceActionOn == 2)
                {
                    observableCollectionDeviceTree = observableCollectionMivonoDeviceTree;
                }
                if (deviceActionOn == 1)
                {
                    observableCollectionDeviceTree = observableCollectionMelvobexDeviceTree;
                }
                // isSave false means the template-specific dialog is used; true means the plain
                // container rename dialog.
                if (seletedMelvobexItems.property.isSave == false)
                {
                    // This dialog is built from the node alone and gets no window reference; the
                    // handler copies its result onto the node afterwards.
                    TemplateRenameView renameView = new TemplateRenameView(seletedMelvobexItems);
                    renameView.Owner = Window.GetWindow(this);
                    // 540 by 220 leaves room for the comment and description fields.
                    renameView = Utilities.SetWindowSizeProperties(renameView, (FrameworkElement)this.Content, 540,220, false, false) as TemplateRenameView;
                    renameView.ShowDialog();
                    if (renameView.DialogResult == true)
                    {
                        TemplateContainerRemane templateContainerRemane = renameView.Tag as TemplateContainerRemane;
                        // Trim(' ') removes only space characters, so "  Pump A " becomes "Pump A"
                        // while tabs or newlines stay.
                        seletedMelvobexItems.headerName = templateContainerRemane.name.Trim(' ');
                        // The displayed header is produced from the node's types together with the
                        // trimmed name by SetTampletSubInContainerHeader, so it can differ from
                        // headerName.
                        seletedMelvobexItems.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(seletedMelvobexItems.types, templateContainerRemane.name.Trim(' ').ToString());
                        // Comment and description are trimmed the same way and overwrite the old
                        // values even when they are empty.
                        seletedMelvobexItems.property.comment = templateContainerRemane.comment.Trim(' ');
                        seletedMelvobexItems.property.description = templateContainerRemane.description.Trim(' ');
                        TreeViewData treeView = new TreeViewData();
                        // Finds the container holding this node by object id so its children can
                        // be re-sorted with the new name.
                        treeView = Utilities.GetDeviceContainerParentByObjectId(observableCollectionDeviceTree, seletedMelvobexItems, treeView);
                        // Replaces the parent's child list with the sorted result, which puts the
                        // renamed template in its new position among its siblings.
                        treeView.childNodes = Utilities.SortTreeviewData(treeView.childNodes);

                        // This path does not propagate the rename or mark the mapping unsaved;
                        // only the saved-template path below does both.
                        GetMelvobexItemProperties(seletedMelvobexItems);
                    }
                }
                else
                {
                    ContainerRenameView renameView = new ContainerRenameView(seletedMelvobexItems, this);
                    renameView.Owner = Window.GetWindow(this);
                    renameView = Utilities.SetWindowSizeProperties(renameView, (FrameworkElement)this.Content, 520, 180, false, false) as ContainerRenameView;
                    renameView.ShowDialog();
                    if (renameView.DialogResult == true)
                    {
                        WindowResponse windowResponse = renameView.Tag as WindowResponse;
                        // The name from the dialog is trimmed again here before it is stored.
                        seletedMelvobexItems.headerName = windowResponse.name.Trim(' ');
                        seletedMelvobexItems.modifiedHeaderName = Utilities.SetTampletSubInContainerHeader(seletedMelvobexItems.types, windowResponse.name.Trim(' ').ToString());
                        // Saved templates pass their new name on to the other nodes in the chosen
                        // tree, which the unsaved path does not.
                        MelvobexTreeViewProcess.UpdateRenameToOtherDevice(observableCollectionDeviceTree, seletedMelvobexItems);
                        IsSave = false;
                        BindMappingStatusImage(MappingSave.UNSAVED);

                        GetMelvobexItemProperties(seletedMelvobexItems);
                    }
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Deletes a template node, but refuses when another container in the mapping still refers
        /// to it.
        /// </summary>
        private void MuiTemplateDelete_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollection<TreeViewData> observableCollectionDeviceTree = null;
                SetBusyIndicatorMessage(string.Empty, false, false);
                MenuItem seletedMenu = sender as MenuItem;
                TreeViewData seletedMelvobexItems = seletedMenu.DataContext as TreeViewData;
                if (deviceActionOn == 2)
                {
                    observableCollectionDeviceTree = observableCollectionMivonoDeviceTree;
                }
                if (deviceActionOn == 1)
                {
                    observableCollectionDeviceTree = observableCollectionMelvobexDeviceTree;
                }
                string message = UserMessages.AreYouSureYouWantToDeleteThisTemplateString;
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, message, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this) == MessageBoxResult.Yes)
                {
                    // Busy state is set through BusyIndicatorUI with busyMessageBox and an empty
                    // message while the reference check runs.
                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators,busyMessageBox,string.Empty);
                    string containerReference = string.Empty;
                    // The helper returns a non-empty string when a reference exists. Starting from
                    // string.Empty means that no reference leaves Length at 0.
                    containerReference = CheckTemplateReferenceInMapping(observableCollectionDeviceTree, seletedMelvobexItems, containerReference);
                    if (containerReference.Length > 0)
                    {
                        // The busy indicator is closed before the message box is shown, so the
                        // refusal is not hidden behind the spinner.
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        message = UserMessages.SorryYouCanNotDeleteContainerAsAnotherContainerUsingString;
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), message, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        return;
                    }
                    // Switches the busy text to the deleting message once the reference check has
                    // passed.
                    BusyIndicatorUI.SetBusyIndicatorMessage(busyIndicators, busyMessageBox, BusyIndicatorMessageAndActionListeners.DeletingCantainerFromMappingString);
                    DeletedItemFromMapping.AddDeletedItem(seletedMelvobexItems.id, string.Empty, seletedMelvobexItems.property.melvobexId, DeleteMappingItem.MIVONO_MELVOBEX_CONTAINER);
                    // Uses the node's own parentNode link rather than a tree search; a root-level
                    // template with no parent is recorded as deleted but stays in the collection.
                    if(seletedMelvobexItems.parentNode != null)
                    {
                        Application.Current.Dispatcher.Invoke(
                            DispatcherPriority.Normal,
                             new System.Threading.ThreadStart(delegate
                             {
                               
                                 // Removes the template by id from its parent's children; zero or
                                 // several matches throw into the catch.
                                 seletedMelvobexItems.parentNode.childNodes.Remove(seletedMelvobexItems.parentNode.childNodes.Where(i => i.id == seletedMelvobexItems.id).Single());
                             }));

                    }

                    MappingSaveIndicator.SaveIndicatorRed();
                    // Reindexes the chosen tree; template deletion does not recount the network
                    // controller objects the other deletes update.
                    DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(observableCollectionDeviceTree);
                    BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                }

            }
            catch (Exception ex)
            {
                BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }

        }
        /// <summary>
        /// Renames an object node and sets only its modified names, leaving headerName as it was.
        /// </summary>
        private void MuiObjectRename_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollection<TreeViewData> observableCollectionDeviceTree = null;
                SetBusyIndicatorMessage(string.Empty, false, false);
                MenuItem setMainObjectname = sender as MenuItem;
                TreeViewData selectedmainObjectItem = setMainObjectname.DataContext as TreeViewData;
                if (deviceActionOn == 2)
                {
                    observableCollectionDeviceTree = observableCollectionMivonoDeviceTree;
                }
                if (deviceActionOn == 1)
                {
                    observableCollectionDeviceTree = observableCollectionMelvobexDeviceTree;
                }
                // The object dialog gets the node and this window, like the container rename
                // dialog.
                ObjectRenameView renameView = new ObjectRenameView(selectedmainObjectItem, this);
                renameView.Owner = Window.GetWindow(this);
                renameView = Utilities.SetWindowSizeProperties(renameView, (FrameworkElement)this.Content, 520, 180, false, false) as ObjectRenameView;
                renameView.ShowDialog();
                if (renameView.DialogResult == true)
                {
                    // The dialog returns the plain name in Tag. ToString plus Trim(' ') strips
                    // leading and trailing spaces only, and a null Tag throws into the catch.
                    selectedmainObjectItem.modifiedHeaderName = renameView.Tag.ToString().Trim(' ');
                    // The same trimmed name is also stored in objectProperty.modifiedOName,
                    // keeping it in step with the header shown in the tree.
                    selectedmainObjectItem.objectProperty.modifiedOName = renameView.Tag.ToString().Trim(' ');
                    TreeViewData treeView = new TreeViewData();
                    // Finds the container holding the object by its id so its children can be
                    // re-sorted.
                    treeView = Utilities.GetDeviceContainerParentByObjectId(observableCollectionDeviceTree, selectedmainObjectItem, treeView);
                    // Sorting after the rename moves the object to its new place among its
                    // siblings.
                    treeView.childNodes = Utilities.SortTreeviewData(treeView.childNodes);
                    IsSave = false;
                    BindMappingStatusImage(MappingSave.UNSAVED);
                    // The property panel is reloaded last, after sorting and marking unsaved, so
                    // it shows the new name.
                    GetMelvobexItemProperties(selectedmainObjectItem);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }

    }
}
