/*
 * Handles the context-menu actions of the Melvobex and Mivono mapping trees, plus a few Trend
 * folder and progress-view buttons. When either tree's context menu opens, its handler stores the
 * menu in cMenu and sets deviceActionOn. The menu clicks that follow read deviceActionOn to choose
 * which tree collection to reindex and which panel to hand to a dialog. Most handlers take the
 * clicked TreeViewData from the MenuItem's DataContext, ask for confirmation, change the node or
 * open a modal dialog, then mark the mapping unsaved and rebuild the group view with
 * BindGroupCategory. The multi-selection in selectedSentinlItemsForMove drives delete, copy and
 * properties; copy fills selectedContainers, which a later paste reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;
using engineeringTool.BusinessL;
using engineeringTool.Controls;
using engineeringTool.CommonControls;
using engineeringTool.Entities;
using engineeringTool.Mapping;
using engineeringTool.Models;
using engineeringTool.Services;
using Newtonsoft.Json;
using engineeringTool.Trend;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for EngineeringToolView.xaml
    /// </summary>
    public partial class EngineeringToolView : CustomWindow
    {
        #region Menus actions for Sentinsl and Mivono devices
        /// <summary>
        /// Call this method If you want to delete any data in mapping tree view
        /// </summary>       
        private void MuiObjectDelete_click(object sender, RoutedEventArgs e)
        {
            try
            {
                // seletedTreeViewData is the tree's current selection, which can differ from the
                // node whose context menu was clicked; the clicked node is taken separately from
                // the MenuItem's DataContext below.
                TreeViewData seletedTreeViewData = null;
                ObservableCollection<TreeViewData> rootTreeNodes = null;

                TreeViewData seletedMelvobexItems = new TreeViewData();
                // The busy indicator text is reset first so no message left from an earlier action
                // shows while the confirmation box is open.
                this.SetBusyIndicatorMessage(string.Empty, showCancelButton: false, showAbortButton: false);
                MenuItem treeViewitem = sender as MenuItem;
                seletedMelvobexItems = treeViewitem.DataContext as TreeViewData;
                // deviceActionOn is set when the Melvobex or Mivono context menu opens, so it names
                // the tree whose menu raised this click. For any other value, rootTreeNodes stays
                // null.
                if (this.deviceActionOn == (int)DeviceActionOn.MIVONO_DEVICE)
                {
                    seletedTreeViewData = this.TreeViewMivonoCategoryView.SelectedItem as TreeViewData;
                    rootTreeNodes = this.observableCollectionMivonoDeviceTree;
                }
                if (this.deviceActionOn == (int)DeviceActionOn.SENINLL_DEVICE)
                {
                    seletedTreeViewData = this.TreeViewMelvobexCategoryView.SelectedItem as TreeViewData;
                    rootTreeNodes = this.observableCollectionMelvobexDeviceTree;
                }
                string messageString = UserMessages.AreYouSureYouWantToDeleteThisObjectString;
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, messageString, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this) == MessageBoxResult.Yes)
                {
                    // The busy indicator is raised only after the user confirms, so answering No
                    // leaves the UI untouched.
                    this.busyIndicators.IsBusy = true;
                    this.SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.DeletingObjectFromMappingString, false, false);
                    // A single-node delete runs when at most one node is in the multi-selection
                    // and the clicked node exists. For example, with three nodes selected the
                    // count is 3 and every selected node is deleted in the else branch. With zero
                    // or one selected, only the clicked node is deleted. The else branch also runs
                    // when the clicked node is null.
                    if (this.selectedSentinlItemsForMove.Count <= 1 && seletedMelvobexItems != null)
                    {
                        // The client id, the parent id (null for a root node) and the melvobex id
                        // are passed on before the tree changes, so the deletion is captured even
                        // if the node is later only disabled.
                        DeletedItemFromMapping.AddDeletedObjectItem(deviceActionOn, seletedMelvobexItems.property.clientId, seletedMelvobexItems.parentNode?.id, seletedMelvobexItems.property.melvobexId);
                        // A root node has no parentNode. In that case it is neither removed nor
                        // disabled here, and only the deletion record above is made.
                        if (seletedMelvobexItems.parentNode != null)
                        {

                            // Dispatcher.Invoke runs the change synchronously on the UI thread,
                            // which owns the bound childNodes collection. The indexing and
                            // rebinding steps below therefore see the updated tree.
                            System.Windows.Application.Current.Dispatcher.Invoke(
                                DispatcherPriority.Normal,
                                new ThreadStart(() =>
                                {
                                    // A node whose isUsed flag is set is kept in the tree with
                                    // status 0 instead of being removed. A node that is not in use
                                    // is removed from its parent's children.
                                    if (!seletedMelvobexItems.isUsed)
                                    {
                                        seletedMelvobexItems.parentNode.childNodes.Remove(seletedMelvobexItems);
                                    }
                                    else
                                    {
                                        seletedMelvobexItems.status = 0;
                                    }
                                }));
                            seletedTreeViewData = this.TreeViewMelvobexCategoryView.SelectedItem as TreeViewData;
                        }

                    }
                    else
                    {
                        // The loop runs over a copy of the selection keys made by ToList, so it
                        // works on a fixed snapshot of the selected nodes.
                        foreach (var item in this.selectedSentinlItemsForMove.Keys.ToList())
                        {

                            DeletedItemFromMapping.AddDeletedObjectItem(deviceActionOn, item.property.clientId, item.parentNode?.id, item.property.melvobexId);
                            if (item.parentNode != null)
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(
                                    DispatcherPriority.Normal,
                                    new ThreadStart(() =>
                                    {
                                        if (!item.isUsed)
                                        {
                                            item.parentNode.childNodes.Remove(item);
                                        }
                                        else
                                        {
                                            item.status = 0;
                                        }

                                    }));
                            }

                        }

                        seletedTreeViewData = this.TreeViewMelvobexCategoryView.SelectedItem as TreeViewData;

                        // Only the multi-node branch clears the properties of the clicked and
                        // current selection after the loop.
                        ClearMelvobexObjectPropertiesOfSeletedItem(seletedMelvobexItems, seletedTreeViewData);

                    }
                    // After either branch, the mapping is marked unsaved and the controller object
                    // counts are recalculated. The affected tree is then reindexed before the
                    // group view is rebuilt, so the rebuild sees the new order.
                    MappingSaveIndicator.SaveIndicatorRed();
                    NetworkControllerCountSystem.GetInstance().SetNetworkControllerDevicesObjectsCount();
                    DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(rootTreeNodes);
                    this.BindGroupCategory();
                    BusyIndicatorUI.CloseBusyIndicator(this.busyIndicators);
                }
            }
            catch (Exception ex)
            {
                // The busy indicator is closed on failure too, so an exception does not leave the
                // window showing it.
                BusyIndicatorUI.CloseBusyIndicator(this.busyIndicators);
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This method is called when set default aggregations 
        /// </summary>
        private void MuiSetDefaultAggregation_click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.SetBusyIndicatorMessage(string.Empty, showCancelButton: false, showAbortButton: false);
                MenuItem treeViewitem = sender as MenuItem;
                TreeViewData seletedMelvobexItems = treeViewitem.DataContext as TreeViewData;
                string messageString = UserMessages.AreYouSureYouWantToSetDefaultAggregationstring;
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, messageString, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this) == MessageBoxResult.Yes)
                {
                    // With no aggregations on the node, nothing is deleted or written and the "not
                    // saved" message is shown instead.
                    if (seletedMelvobexItems.aggregations != null)
                    {
                        // The node's existing default container aggregations for this site are
                        // deleted before the new ones are built. This lets the bulk insert below
                        // replace them rather than add to them.
                        string deleteExistintContainerAggregation = ContainerLayer.DesignDefaultContainerQueryForDelete(seletedMelvobexItems.id, UserDetail.GetSiteId());
                        int resultStatusOfDelte = ContainerLayer.SaveBulkContainer(deleteExistintContainerAggregation);
                        // Insert statements from all qualifying aggregations are appended to this
                        // one string and sent in a single SaveBulkContainer call after the loop.
                        string bulkInserQuery = string.Empty;
                        foreach (var item in seletedMelvobexItems.aggregations)
                        {
                            // Only aggregations with a positive aggregationType are written. For
                            // example, types 0, 2 and 3 give two statement fragments and two
                            // UpdateIsDefaultContainerAggregation calls, and the zero-type entry
                            // is skipped. The message switches to the "saved" text only when at
                            // least one aggregation qualifies.
                            if (item.aggregationType > 0)
                            {
                                messageString = UserMessages.DefaultAggegationSavedString;
                                // Every occurrence of the text "Operator Type" is stripped from
                                // the operator before it goes into the query. Each other numeric
                                // field is passed as its string form, together with the logged-in
                                // company, site and user ids.
                                bulkInserQuery = bulkInserQuery + ContainerLayer.DesignDefaultContainerQueryForBulkSave(
                                    seletedMelvobexItems.id, item.aggregationType.ToString(), item.matchValueWith.ToString(), item.plusPercentage.ToString(), item.minusPercentage.ToString(), item.delayTime.ToString(), item.aggregationOperator.Replace("Operator Type", ""), item.sequenceNumber.ToString(), 1, this.loginDetails.companyId, this.loginDetails.siteId, this.loginDetails.id);

                                // For each qualifying aggregation the node is flagged as having a
                                // default container aggregation, and the mapping is marked
                                // unsaved.
                                int resultStatus = melvobexDeviceMappingLayer.UpdateIsDefaultContainerAggregation(seletedMelvobexItems.id, seletedMelvobexItems.property.melvobexId, 1);
                                this.IsSave = false;
                                BindMappingStatusImage(Models.MappingSave.UNSAVED);
                            }
                        }
                        // This runs even when no aggregation qualified, in which case
                        // bulkInserQuery is still the empty string it started as.
                        int resultStatusOfSave = ContainerLayer.SaveBulkContainer(bulkInserQuery);
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), messageString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);

                    }
                    else
                    {
                        messageString = UserMessages.DefaultAggegationNotSavedString;

                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), messageString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    }
                }

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Call this method on new template contain will added into mapping.
        /// </summary>
        private void MuiAddNewTemplateInDevice_click(object sender, RoutedEventArgs e)
        {
            // rootTreeNodes is picked from deviceActionOn, which the last opened context menu set.
            // It is used only to reindex that tree after a successful dialog.
            ObservableCollection<TreeViewData> rootTreeNodes = null;
            MenuItem treeViewItem = sender as MenuItem;
            TreeViewData seletedTreeViewData = treeViewItem.DataContext as TreeViewData;
            if (this.deviceActionOn == (int)DeviceActionOn.MIVONO_DEVICE)
            {
                rootTreeNodes = this.observableCollectionMivonoDeviceTree;
            }
            if (this.deviceActionOn == (int)DeviceActionOn.SENINLL_DEVICE)
            {
                rootTreeNodes = this.observableCollectionMelvobexDeviceTree;
            }
            CreateTemplateView createTemplateView = new CreateTemplateView(seletedTreeViewData, this);
            createTemplateView.Owner = Window.GetWindow(this);
            // The dialog is sized relative to this window's content with a base size of 500 by
            // 210.
            createTemplateView = (CreateTemplateView)Utilities.SetWindowSizeProperties(createTemplateView, this.Content as FrameworkElement, 500, 210, false, false);

            createTemplateView.ShowDialog();
            // Sorting, reindexing and rebuilding happen only when the dialog closes with
            // DialogResult true. Cancelling the dialog leaves the tree and the save indicator as
            // they were.
            if (createTemplateView.DialogResult == true)
            {
                MappingSaveIndicator.SaveIndicatorRed();
                // The sorted result is assigned back to childNodes, so the node holds the returned
                // collection from then on.
                seletedTreeViewData.childNodes = Utilities.SortTreeviewData(seletedTreeViewData.childNodes);
                dragAndDropService.UpdateIndexOfTreeViewItem(rootTreeNodes);
                this.BindGroupCategory();
            }
        }

        /// <summary>
        /// Call this method if you want to save templates into template library
        /// </summary>
        private void MuiSaveTemplate_click(object sender, RoutedEventArgs e)
        {
            this.SetBusyIndicatorMessage(string.Empty, showCancelButton: false, showAbortButton: false);
            string messageString = UserMessages.AreYouSureYouWantSaveTemplateString;
            MenuItem treeViewItem = sender as MenuItem;
            TreeViewData seletedTreeViewData = treeViewItem.DataContext as TreeViewData;
            System.Windows.MessageBoxResult result = CustomMessageBox.Show(FixStrings.MessageConfirmationString, messageString, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
            if (result == MessageBoxResult.Yes)
            {
                // A template container with no children cannot be saved. Only a non-empty
                // container gets its isSave flag set.
                if (seletedTreeViewData.childNodes != null && seletedTreeViewData.childNodes.Count > 0)
                {
                    // Saving here sets property.isSave and clears isSelected on the node; no
                    // storage call is made in this method.
                    seletedTreeViewData.property.isSave = true;
                    seletedTreeViewData.isSelected = string.Empty;
                    CustomMessageBox.Show(MessageBoxType.Information.ToString(), Properties.Resources.TEMPLATE_CONTAINER_SAVE, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                }
                else
                {
                    messageString = UserMessages.SorryYouCanNotSaveBecauseOfTemplateContainerIsEmptyString;
                    CustomMessageBox.Show(MessageBoxType.Information.ToString(), messageString, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                }
            }

        }

        /// <summary>
        /// Call this method if you want to copy items for pasting.
        /// </summary>
        private void MuiCopyContainers_click(object sender, RoutedEventArgs e)
        {
            // The previous copy set is discarded, so each copy replaces what was copied before
            // rather than adding to it.
            selectedContainers.Clear();
            foreach (var treeViewData in this.selectedSentinlItemsForMove.Keys)
            {
                // The ContainsKey check stops Add from throwing on a duplicate key. Each copied
                // node is tagged with the deviceActionOn value of the tree it was copied from, as
                // a string.
                if (!selectedContainers.ContainsKey(treeViewData))
                {
                    selectedContainers.Add(treeViewData, this.deviceActionOn.ToString());
                }
            }
        }

        /// <summary>
        /// Call this method if you want to past your copied containers
        /// </summary>
        private void MuiCopyPasteContainers_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollection<TreeViewData> rootTreeNodes = null;
                this.SetBusyIndicatorMessage(string.Empty, showCancelButton: false, showAbortButton: false);
                MenuItem treeViewitem = sender as MenuItem;
                TreeViewData seletedTreeViewData = treeViewitem.DataContext as TreeViewData;
                if (this.deviceActionOn == (int)DeviceActionOn.MIVONO_DEVICE)
                {
                    rootTreeNodes = this.observableCollectionMivonoDeviceTree;
                }
                if (this.deviceActionOn == (int)DeviceActionOn.SENINLL_DEVICE)
                {
                    rootTreeNodes = this.observableCollectionMelvobexDeviceTree;
                }
                // textSource collects the copied nodes in selectedContainers key order and becomes
                // the list handed to the copy dialog.
                List<TreeViewData> textSource = new List<TreeViewData>();

                foreach (var item in this.selectedContainers.Keys)
                {

                    // If any copied node fails the container-type check for the tree being pasted
                    // into, a message is shown and the method returns at once. Nothing is pasted,
                    // and the reindex and rebind at the end are skipped.
                    if (Utilities.CheckCopyPasteContainerType(item, this.deviceActionOn))
                    {
                        CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.CannotPasteMeterTemplateMivono, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        return;
                    }
                    textSource.Add(item);

                }
                // The copy dialog receives the copied nodes and the clicked target node; its title
                // is the copy text followed by the target's modifiedHeaderName.
                CopyContainersView copyContainersView = new CopyContainersView(textSource, seletedTreeViewData);
                copyContainersView.Owner = Window.GetWindow(this);
                copyContainersView = (CopyContainersView)Utilities.SetWindowSizeProperties(copyContainersView, this.Content as FrameworkElement, 500, 340, false, false);
                copyContainersView.Title = FixStrings.ContainerCopyString + seletedTreeViewData.modifiedHeaderName;
                copyContainersView.ShowDialog();
                if (copyContainersView.DialogResult == true)
                {
                    // The dialog reports its outcome through Tag, which is compared as a string
                    // with NormalStatus.SUCCESS.
                    if (copyContainersView.Tag.ToString() == NormalStatus.SUCCESS.ToString())
                    {
                        var resultMessageBox = CustomMessageBox.Show(MessageBoxType.Information.ToString(), BusyIndicatorMessageAndActionListeners.ContainerPasteClearSelectString, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                        // Answering No clears the copied set. Answering Yes keeps it, so the same
                        // containers can be pasted again elsewhere.
                        if (resultMessageBox == MessageBoxResult.No)
                        {
                            this.selectedContainers.Clear();
                        }

                    }
                }
                // The tree is reindexed and the group view rebuilt whether or not the paste went
                // ahead, unless the type check above returned early.
                DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(rootTreeNodes);
                this.BindGroupCategory();
            }
            catch (Exception ex)
            {
                LoggingService.Error(ex, false);
            }
        }

        /// <summary>
        /// This method is called when assign your choosen image in selected container
        /// </summary>
        private void MuiSetObjectIcon_click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.SetBusyIndicatorMessage(string.Empty, showCancelButton: false, showAbortButton: false);
                MenuItem treeViewitem = sender as MenuItem;
                TreeViewData seletedTreeViewData = treeViewitem.DataContext as TreeViewData;
                // The icon dialog receives the clicked node and this window, and is sized from a
                // base of 450 by 346.
                SetObjectIconView setObjectIconView = new SetObjectIconView(seletedTreeViewData, this);
                setObjectIconView.Owner = Window.GetWindow(this);
                setObjectIconView = (SetObjectIconView)Utilities.SetWindowSizeProperties(setObjectIconView, this.Content as FrameworkElement, 450, 346, false, false);
                setObjectIconView.ShowDialog();
                // Only an accepted dialog refreshes the node's properties and marks the mapping
                // unsaved.
                if (setObjectIconView.DialogResult == true)
                {
                    this.GetMelvobexItemProperties(seletedTreeViewData);
                    this.IsSave = false;
                    BindMappingStatusImage(Models.MappingSave.UNSAVED);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);


            }
        }

        /// <summary>
        /// Call this method if you want to delete your assign image
        /// </summary>
        private void MuiDeleteObjectIcon_click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.SetBusyIndicatorMessage(string.Empty, showCancelButton: false, showAbortButton: false);
                MenuItem treeViewitem = sender as MenuItem;
                TreeViewData seletedTreeViewData = treeViewitem.DataContext as TreeViewData;
                string messageString = UserMessages.AreYouSureYouWantToDeleteString;
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, messageString, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this) == MessageBoxResult.Yes)
                {
                    // The icon is removed by setting objectIcon to null, and lastUpdatedDateTime
                    // is stamped with the current time.
                    seletedTreeViewData.objectIcon = null;
                    seletedTreeViewData.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                    // The properties shown for the node are refreshed so the removed icon is
                    // reflected at once, and the save indicator then turns red.
                    this.GetMelvobexItemProperties(seletedTreeViewData);
                    MappingSaveIndicator.SaveIndicatorRed();
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        /// <summary>
        /// Call this method If you want to assign any selected contaners In Group-view and container-view.
        /// </summary>      
        private void MuiAssignInContainers_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ObservableCollection<TreeViewData> rootTreeNodes = null;
                this.SetBusyIndicatorMessage(string.Empty, showCancelButton: false, showAbortButton: false);
                MenuItem treeViewitem = sender as MenuItem;
                TreeViewData seletedTreeViewData = treeViewitem.DataContext as TreeViewData;
                // assignObject is built only in the two device branches. Each branch passes the
                // matching tree collection and that device's panel view to the dialog.
                AssignObjectInContainerOrGroupView assignObject = null;
                if (this.deviceActionOn == (int)DeviceActionOn.MIVONO_DEVICE)
                {
                    rootTreeNodes = this.observableCollectionMivonoDeviceTree;
                    assignObject = new AssignObjectInContainerOrGroupView(rootTreeNodes, seletedTreeViewData, this.DeviceMivonoPanelView, this);
                }
                if (this.deviceActionOn == (int)DeviceActionOn.SENINLL_DEVICE)
                {
                    rootTreeNodes = this.observableCollectionMelvobexDeviceTree;
                    assignObject = new AssignObjectInContainerOrGroupView(rootTreeNodes, seletedTreeViewData, this.DeviceMelvobexPanelView, this);
                }
                assignObject.Owner = Window.GetWindow(this);
                assignObject = (AssignObjectInContainerOrGroupView)Utilities.SetWindowSizeProperties(assignObject, this.Content as FrameworkElement, 500, 340, false, false);
                assignObject.ShowDialog();
                // Only an accepted dialog marks the mapping unsaved, but the group view is rebuilt
                // whatever the dialog result.
                if (assignObject.DialogResult == true)
                {
                    this.IsSave = false;
                    BindMappingStatusImage(Models.MappingSave.UNSAVED);
                }
                this.BindGroupCategory();
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        /// <summary>
        /// This method called when user will click on devices properties then after this method called
        /// </summary>
        private void MuiDeviceProperties_click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.SetBusyIndicatorMessage(string.Empty, showCancelButton: false, showAbortButton: false);
                MenuItem treeViewitem = sender as MenuItem;
                TreeViewData seletedTreeViewData = treeViewitem.DataContext as TreeViewData;
                // When nothing is multi-selected, the clicked node is put in
                // selectedSentinlItemsForMove with a null value. This gives the properties view
                // one selected item to work on.
                if (this.selectedSentinlItemsForMove.Count == 0)
                {
                    this.selectedSentinlItemsForMove.Clear();
                    this.selectedSentinlItemsForMove.Add(seletedTreeViewData, null);
                }
                CommonPropertiesView melvobexObjectPropertiesView = new CommonPropertiesView(seletedTreeViewData, this, this.deviceActionOn);
                melvobexObjectPropertiesView.Owner = Window.GetWindow(this);
                // The width is fixed at 870, and the height argument passed is 0.
                melvobexObjectPropertiesView = (CommonPropertiesView)Utilities.SetWindowSizeProperties(melvobexObjectPropertiesView, this.Content as FrameworkElement, 870, 0, false, false);
                melvobexObjectPropertiesView.ShowDialog();
                // The node's properties are refreshed and the mapping marked unsaved after the
                // dialog closes, whatever its result.
                this.GetMelvobexItemProperties(seletedTreeViewData);
                this.IsSave = false;
                BindMappingStatusImage(Models.MappingSave.UNSAVED);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        /// <summary>
        /// Call this method when melvobex context menu will be visible.
        /// </summary>        
        private void MelvobexContextMenu_Opend(object sender, RoutedEventArgs e)
        {
            try
            {
                // This records that the following menu actions apply to the Melvobex tree. The
                // Mivono handler sets the other value.
                this.deviceActionOn = (int)DeviceActionOn.SENINLL_DEVICE;
                this.SetBusyIndicatorMessage(string.Empty, showCancelButton: false, showAbortButton: false);
                ContextMenu seletedTreeViewData = sender as ContextMenu;
                // cMenu keeps the opened menu until the Closed handler clears it.
                cMenu = seletedTreeViewData;
                TreeViewData menuDataContext = seletedTreeViewData.DataContext as TreeViewData;
                // MelvobexDeviceMenuOption.MenuOperations receives this window, the menu and the
                // node it was opened on.
                MelvobexDeviceMenuOption.MenuOperations(this, seletedTreeViewData, menuDataContext);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Call this event when context menu close that time this method will call.
        /// </summary>        
        private void MelvobexContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            // Clearing both fields when the menu closes means the next menu starts with no target
            // item or menu left over from this one.
            targetItemOfTreeView = null;
            cMenu = null;
        }

        /// <summary>
        /// Call this method when Mivono context menu opend.
        /// </summary>      
        private void MivonoContextMenu_Opend(object sender, RoutedEventArgs e)
        {
            try
            {
                // From here on, menu actions apply to the Mivono tree until the Melvobex menu
                // opens again.
                this.deviceActionOn = (int)DeviceActionOn.MIVONO_DEVICE;
                this.SetBusyIndicatorMessage(string.Empty, showCancelButton: false, showAbortButton: false);
                ContextMenu seletedTreeViewData = sender as ContextMenu;
                cMenu = seletedTreeViewData;
                TreeViewData menuDataContext = seletedTreeViewData.DataContext as TreeViewData;
                // MivonoDeviceMenuOption.MenuOperations receives this window, the menu and the
                // node it was opened on.
                MivonoDeviceMenuOption.MenuOperations(this, seletedTreeViewData, menuDataContext);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Call this method when Mivono context menu closed.
        /// </summary>       
        private void MivonoContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            targetItemOfTreeView = null;
            cMenu = null;
        }
        #endregion

        /// <summary>
        /// This method is to display Progressbar logs view.
        /// </summary>       
        private void BtnProgressBarView_Click(object sender, RoutedEventArgs e)
        {
            // The button only calls ProgressBarView.
            ProgressBarView();
        }

        /// <summary>
        /// Call this method If you want to Stop loading of the device from Trend.
        /// </summary>       
        private void MuiStopTrendDeviceScanning_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem menuItem = sender as MenuItem;
                TreeViewData treeViewData = menuItem.DataContext as TreeViewData;
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, FixStrings.WANT_STOP_SCANNING_TREND_DEVICE, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this) == MessageBoxResult.Yes)
                {
                    // Termination runs only while tTransport is set, and tTransport is replaced by
                    // the value TrendTerminateUDP returns. The stop message is logged even when
                    // there was nothing to terminate.
                    if (tTransport != null)
                    {
                        busyIndicators.IsBusy = true;
                        tTransport = trendClient.TrendTerminateUDP();
                        BusyIndicatorUI.CloseBusyIndicator(busyIndicators);
                        // IsTrendScan is reset only after termination, so the scan flag stays set
                        // if tTransport was already null.
                        this.controllerScan.IsTrendScan = false;
                    }
                    EtLogs.WriteLine(MessageBoxType.Information.ToString() + FixStrings.STOP_SCANNING_TREND_DEVICE);

                }

            }
            catch (Exception ex)
            {
                // A failure is logged twice: the stack trace goes to the FixStrings.LOG_IN_FILE
                // target, and the message goes to the LOG_IN_FILE_AND_WINDOW target.
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.StackTrace, FixStrings.LOG_IN_FILE);
                EtLogs.WriteLine(MessageBoxType.Information.ToString() + Utilities.GetCurrentMethodName() + ex.Message, FixStrings.LOG_IN_FILE_AND_WINDOW);
            }

        }

        /// <summary>
        /// Call this method If you want to Empty the trend folder.
        /// </summary>
        private void MuiClearTrendDevices_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            TreeViewData treeViewData = menuItem.DataContext as TreeViewData;
            // Clearing needs a Trend folder node that has at least one child. A null node, null
            // children or an empty list all lead to the "empty folder" message instead.
            if (treeViewData != null && treeViewData.childNodes != null && treeViewData.childNodes.Count > 0)
            {
                if (CustomMessageBox.Show(FixStrings.MessageConfirmationString, FixStrings.TREND_DEVICE_CLEAR_TREE, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this) == MessageBoxResult.Yes)
                {
                    // The folder's collection is cleared before the properties grid is nulled, the
                    // trend device dictionary emptied and the scan flag reset.
                    UIControllerOption.ClearTrendFolderObservableCollection(treeViewData);
                    UIControllerOption.NullItemsPropertiesGrid(this);
                    this.busyIndicators.IsBusy = true;
                    this.trendOnUI.ClearDeviceFromDictionary();
                    this.controllerScan.IsTrendScan = false;
                    // Both the Melvobex and the Mivono mapping trees are rechecked after the trend
                    // folder is emptied.
                    NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(this.observableCollectionMelvobexDeviceTree);
                    NetworkControllerCountSystem.GetInstance().CheckBSMObjectExitInMapping(this.observableCollectionMivonoDeviceTree);
                    // The BACnet tree is reindexed after the mapping checks, and the busy
                    // indicator is closed only after all of these steps.
                    DragAndDropService.GetInstance().UpdateIndexOfTreeViewItem(this.observableCollectionBACnetTree);
                    BusyIndicatorUI.CloseBusyIndicator(this.busyIndicators);
                    EtLogs.WriteLine(MessageBoxType.Information.ToString() + FixStrings.TREND_FOLDER_EMPTY_SUCCESS);
                }
            }
            else
            {
                CustomMessageBox.Show(MessageBoxType.Information.ToString(), FixStrings.EMPTY_TREND_FOLDER, MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
            }
        }
    }
}
