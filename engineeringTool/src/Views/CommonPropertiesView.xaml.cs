/*
 * Drives a dialog that edits the properties of one tree item, or of the main view's current
 * selection, across tabs for aggregation, unit, energy rate, increment, decimal places, read-only
 * and min/max. The constructor stores the item, the owning EngineeringToolView and a mode number,
 * and TabHideAndShow then picks which tabs appear. Each tab follows the same cycle: its Selected
 * handler loads stored values through a BindPrevious method, a save handler validates input and
 * writes into TreeViewData objects or calls a singleton service, and the same BindPrevious method
 * runs again to refresh the form and its delete button. Aggregation, unit and energy work read the
 * main view's selectedSentinlItemsForMove dictionary by reference, so changes to it are shared
 * with the main view. The cancel handlers close with DialogResult true and put a result in Tag.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonProperties;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace engineeringTool.Views
{
    /// <summary>
    /// Interaction logic for CommonPropertiesView.xaml
    /// </summary>
    public partial class CommonPropertiesView : CustomWindow
    {
        /// <summary>
        /// Item the dialog was opened for. The increment, decimal, read-only and min/max saves and
        /// the single-item aggregation save write straight into this object, so the caller sees
        /// those changes even when the dialog is later closed with a cancel button.
        /// </summary>
        private TreeViewData treeViewData;
        /// <summary>
        /// Set from the main view's selectedSentinlItemsForMove when the aggregation tab is
        /// selected; it is the same dictionary object, not a copy. A count above one sends the
        /// aggregation save down the multi-item path, and the count is read at save time.
        /// </summary>
        private Dictionary<TreeViewData, string> selectObjectKeyValues = new Dictionary<TreeViewData, string>();
        /// <summary>
        /// The same shared dictionary, assigned when the unit tab is selected. Its count decides
        /// whether the stored unit is shown (exactly one entry), and its keys are the items the
        /// unit save and unit delete work on.
        /// </summary>
        private Dictionary<TreeViewData, string> selectObjectKeyValueForUnit = new Dictionary<TreeViewData, string>();

        /// <summary>
        /// Service and database helpers are singletons fetched through GetInstance when the dialog
        /// is built; the aggregation pair builds grid rows, validates them and writes aggregations
        /// to objects.
        /// </summary>
        private AggregationServiceCall objectAggregationServiceCall = AggregationServiceCall.GetInstance();
        private AggregationDatabaseCall objectAggregationDatabaseCall = AggregationDatabaseCall.GetInstance();

        private UnitTypeServiceCall objectUnitTypeServiceCall = UnitTypeServiceCall.GetInstance();
        /// <summary>
        /// Category list bound to CategoryUnitTypeId; it is replaced on every BindPreviousUnitData
        /// call.
        /// </summary>
        private List<UnitType> unitCategoryTypeId = new List<UnitType>();
        private PropertiesValidationCall validationCall = PropertiesValidationCall.GetInstance();

        private UnitTypeDatabaseCall objUnitTypeDatabaseCall = UnitTypeDatabaseCall.GetInstance();
        private EngineeringToolView engineeringToolView;

        private EnergyTypeServiceCall objEnergyTypeServiceCall = EnergyTypeServiceCall.GetInstance();
        /// <summary>
        /// Default rate shown in ConversionRate until a stored rate is found; formatted with "0.00"
        /// it appears as 1.00.
        /// </summary>
        private const double conversionRate = 1.0;
        private EnergyTypeDatabaseCall objEnergyTypeDatabaseCall = EnergyTypeDatabaseCall.GetInstance();
        
        /// <summary>
        /// Rows behind DataAggregations. Each service call that adds, removes or reloads rows
        /// returns a collection that replaces this field, and the save handler reads rows from this
        /// field, so the field and the grid source are meant to hold the same collection.
        /// </summary>
        private ObservableCollection<AggregationDataGrid> aggregationDataGrid = new ObservableCollection<AggregationDataGrid>();
        /// <summary>
        /// Per-tab helpers for increment, decimal places and read-only; each one turns the stored
        /// value of an item into the text or index the tab shows.
        /// </summary>
        private IncrementServiceCall objIncrementServiceCall = IncrementServiceCall.GetInstance();
        private DecimalServiceCall objDecimalServiceCall = DecimalServiceCall.GetInstance();
        private ReadonlyServiceCall objReadonlyServiceCall = ReadonlyServiceCall.GetInstance();
        private MinMaxDatabaseCall objMinMaxDatabaseCall = MinMaxDatabaseCall.GetInstance();

        /// <summary>
        /// Units of the chosen category, reloaded whenever the category changes or a stored unit is
        /// shown.
        /// </summary>
        private List<UnitType> unitTypeId = new List<UnitType>();
        /// <summary>
        /// Mode passed by the caller. 1 gives the aggregation layout in TabHideAndShow; any other
        /// value gives the unit, increment, decimal, min/max and read-only tabs.
        /// </summary>
        private int panelActionForMivonoOrMelvobex = 0;

        /// <summary>
        ///Intialize for component
        ///</summary>
        public CommonPropertiesView(TreeViewData selectedItem, EngineeringToolView windows, int deviceActionOn)
        {
            // Controls must exist before the next two calls touch them. SetDefaultValues has to
            // run before TabHideAndShow, because the latter reads treeViewData and the mode, and
            // selecting UnitTab there can raise UnitType_Selected, which needs
            // engineeringToolView.
            InitializeComponent();
            SetDefaultValues(selectedItem, windows, deviceActionOn);
            TabHideAndShow();
        }

        /// <summary>
        /// Shows tabs for the mode; tabs not named here keep the visibility set in the XAML.
        /// Example: mode 1 with an item whose property type is 9 shows the aggregation and unit
        /// tabs, plus the energy tab only when UserDetail.GetIncludeEnergyUnitRates() is true; mode
        /// 1 with any other type shows only the aggregation tab and its grid.
        /// </summary>
        private void TabHideAndShow()
        {
            if (panelActionForMivonoOrMelvobex == 1)
            {
                if (treeViewData.property.type == 9)
                {
                    AggregationTab.Visibility = Visibility.Visible;
                    UnitTab.Visibility = Visibility.Visible;
                    EnergyTab.Visibility = Visibility.Collapsed;
                    // Energy is collapsed first and turned on only by the user setting, so for
                    // type 9 its state here depends on that setting alone.
                    if (UserDetail.GetIncludeEnergyUnitRates())
                    {
                        EnergyTab.Visibility = Visibility.Visible;
                    }
                    grdAggregationGrid.Visibility = Visibility.Visible;
                }
                else
                {
                    AggregationTab.Visibility = Visibility.Visible;
                    grdAggregationGrid.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // Selecting the unit tab first makes it the open page; if this changes the
                // selection, UnitType_Selected runs at once and loads the unit data.
                UnitTab.IsSelected = true;
                UnitTab.Visibility = Visibility.Visible;
                IncrementTab.Visibility = Visibility.Visible;
                DecimalTab.Visibility = Visibility.Visible;
                MinMaxTab.Visibility = Visibility.Visible;
                ReadonlyTab.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Only stores the three values; calling it again later does not re-run TabHideAndShow or
        /// reload any tab.
        /// </summary>
        public void SetDefaultValues(TreeViewData selectedItem, EngineeringToolView windows, int deviceActionOn)
        {
            treeViewData = selectedItem;
            engineeringToolView = windows;
            panelActionForMivonoOrMelvobex = deviceActionOn;
        }
        #region Check Busy indicator Message and Action Method
        /// <summary>
        /// Description: Set the busy indicator message and action in UI while Get API and Set API
        /// </summary>       
        private void SetBusyIndicatorMessage(string busyMessage)
        {
            try
            {
                // Dispatcher.Invoke runs the assignment on the UI thread and waits for it, so the
                // text is in place before the caller raises the busy indicator.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                             new Action(() =>
                             {
                                 busyMessageBox.Text = busyMessage;
                             }));
            }
            catch (Exception ex)
            {
                // Failures are only logged; the caller goes on with whatever message was shown
                // before.
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }
        #endregion

        #region AggregationTab Event Actions and Methods

        /// <summary>
        ///Description: Bind the  Aggregations previous value from treeview object to data grid
        /// </summary>
        /// <param name="treeViewData"> current selected item from network tree</param>
        private void BindPreviousAggregationData(TreeViewData treeViewData, Dictionary<TreeViewData, string> selectObjectKeyValues)
        {
            try
            {
                // The parameter shadows the field of the same name, and each caller passes the
                // field. The row field is replaced whatever the service returns, including null or
                // an empty collection.
                aggregationDataGrid = objectAggregationServiceCall.BindDataGridPreviousData(treeViewData, selectObjectKeyValues);
                // The grid source changes only for a non-empty result, so an empty result leaves
                // earlier rows on screen while the field holds the new empty collection.
                if (aggregationDataGrid != null && aggregationDataGrid.Count > 0)
                {
                    DataAggregations.ItemsSource = aggregationDataGrid;
                }
                // Delete is offered only when the item itself already stores at least one
                // aggregation, whatever the grid shows.
                if (treeViewData.aggregations != null && treeViewData.aggregations.Count > 0)
                    BtnDelete.Visibility = Visibility.Visible;
                else
                    BtnDelete.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }
        /// <summary>
        ///This event trigger when cliked  the Aggregation Tab 
        /// </summary>
        /// <param name="sender">Gets the Aggregation tab event</param>
        /// <param name="e"></param>
        private void Aggregation_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                AggregationDataGrid item = new AggregationDataGrid();
                // Takes the main view's selection by reference before binding, so the later save
                // sees this dictionary as it stands at save time, including any changes the main
                // view makes to it meanwhile.
                selectObjectKeyValues = engineeringToolView.selectedSentinlItemsForMove;

                BindPreviousAggregationData(treeViewData, selectObjectKeyValues);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }
        /// <summary>
        /// To Add the Aggregation Row value
        /// </summary>
        /// <param name="sender">Gets Add button (+) event</param>
        /// <param name="e"></param>
        private void AggregationAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The service returns the row collection for the item with one row added; both the
                // field and the grid source take it, so the save handler sees the new row.
                aggregationDataGrid = objectAggregationServiceCall.IncrementAggregationDataGrid(treeViewData);
                DataAggregations.ItemsSource = aggregationDataGrid;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }
        /// <summary>
        /// To Remove the Aggegation Row value
        /// </summary>
        /// <param name="sender">Get the remove button(-) event</param>
        /// <param name="e"></param>
        private void AggregationRemove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The clicked remove button is handed to the service together with the item; the
                // returned collection replaces the field and the grid source, as in the add
                // handler.
                Button button = sender as Button;
                aggregationDataGrid = objectAggregationServiceCall.DecrementAggregationDataGrid(treeViewData, button);
                DataAggregations.ItemsSource = aggregationDataGrid;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }
        /// <summary>
        /// To close the Commonproperty window without save any changes
        /// </summary>
        /// <param name="sender">canceled button click event</param>
        /// <param name="e"></param>
        private void BtnAggregationCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel still reports true and hands treeViewData back in Tag; grid rows not yet
            // saved are dropped, but anything already saved into the item stays there.
            DialogResult = true;
            this.Tag = treeViewData;
            this.Close();
        }
        /// <summary>
        ///Check the Aggregation types such as a , p , v based on the type the value will be mapped
        /// </summary>
        /// <param name="sender">Gets the type combo box </param>
        /// <param name="e"></param>
        private void CmbAggregationType_DropDownClosed(object sender, EventArgs e)
        {
            // When the type list closes, the row's priority is reset to the first entry of its
            // priorities, so aggregationPriorities needs at least one entry.
            ComboBox comboBox = sender as ComboBox;
            AggregationTypes selectedType = comboBox.SelectedItem as AggregationTypes;
            AggregationDataGrid aggregationDataGrid = comboBox.DataContext as AggregationDataGrid;
            aggregationDataGrid.selectedAggregationPriorities = aggregationDataGrid.aggregationPriorities[0];
        }
        /// <summary>
        /// Sets the row's mode flags from the chosen type, whose id is a string compared with "1"
        /// to "5". Each known type turns on exactly one of isValue, isPercentage, isDalayTime,
        /// isBinaryChangeValue and isAnalogChangeValue and clears the text fields it does not use;
        /// an unknown type or no selection turns all five off and clears every text field.
        /// </summary>
        private void CmbAggregationType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            AggregationTypes selectedType = comboBox.SelectedItem as AggregationTypes;
            AggregationDataGrid aggregationDataGrid = comboBox.DataContext as AggregationDataGrid;

            if (selectedType != null)
            {
                // Type 1, value mode: keeps matchValueWith and the chosen operator, clears both
                // percentages and the delay.
                if (selectedType.type == 1.ToString())
                {
                    aggregationDataGrid.minusPercentage = string.Empty;
                    aggregationDataGrid.minusPercentage = string.Empty;
                    aggregationDataGrid.isAnalogChangeValue = false;
                    aggregationDataGrid.isDalayTime = false;
                    aggregationDataGrid.isPercentage = false;
                    aggregationDataGrid.isValue = true;
                    aggregationDataGrid.isBinaryChangeValue = false;
                    aggregationDataGrid.plusPercentage = string.Empty;
                    aggregationDataGrid.minusPercentage = string.Empty;
                    aggregationDataGrid.delayTime = string.Empty;
                }
                else if (selectedType.type == 2.ToString())
                {
                    // Type 2, percentage mode: resets the operator to its first entry and clears
                    // the match value and delay, but keeps plusPercentage and minusPercentage.
                    aggregationDataGrid.selectedAggregationOperators = aggregationDataGrid.aggregationOperators[0]; ;
                    aggregationDataGrid.matchValueWith = string.Empty;
                    aggregationDataGrid.isAnalogChangeValue = false;
                    aggregationDataGrid.isDalayTime = false;
                    aggregationDataGrid.isPercentage = true;
                    aggregationDataGrid.isValue = false;
                    aggregationDataGrid.isBinaryChangeValue = false;
                    aggregationDataGrid.matchValueWith = string.Empty;
                    aggregationDataGrid.delayTime = string.Empty;
                }
                else if (selectedType.type == 3.ToString())
                {
                    // Type 3, delay mode: keeps only delayTime; the operator is reset and the
                    // match value and both percentages are cleared.
                    aggregationDataGrid.selectedAggregationOperators = aggregationDataGrid.aggregationOperators[0]; ;
                    aggregationDataGrid.matchValueWith = string.Empty;
                    aggregationDataGrid.minusPercentage = string.Empty;
                    aggregationDataGrid.minusPercentage = string.Empty;
                    aggregationDataGrid.isAnalogChangeValue = false;
                    aggregationDataGrid.isDalayTime = true;
                    aggregationDataGrid.isPercentage = false;
                    aggregationDataGrid.isValue = false;
                    aggregationDataGrid.isBinaryChangeValue = false;
                    aggregationDataGrid.plusPercentage = string.Empty;
                    aggregationDataGrid.minusPercentage = string.Empty;
                    aggregationDataGrid.matchValueWith = string.Empty;
                }
                else if (selectedType.type == 4.ToString())
                {
                    // Type 4, binary change mode: resets the operator and clears every text field,
                    // delayTime included.
                    aggregationDataGrid.selectedAggregationOperators = aggregationDataGrid.aggregationOperators[0]; ;
                    aggregationDataGrid.matchValueWith = string.Empty;
                    aggregationDataGrid.minusPercentage = string.Empty;
                    aggregationDataGrid.minusPercentage = string.Empty;
                    aggregationDataGrid.isAnalogChangeValue = false;
                    aggregationDataGrid.isDalayTime = false;
                    aggregationDataGrid.isPercentage = false;
                    aggregationDataGrid.isValue = false;
                    aggregationDataGrid.isBinaryChangeValue = true;
                    aggregationDataGrid.plusPercentage = string.Empty;
                    aggregationDataGrid.minusPercentage = string.Empty;
                    aggregationDataGrid.matchValueWith = string.Empty;
                    aggregationDataGrid.delayTime = string.Empty;
                }
                else if (selectedType.type == 5.ToString())
                {
                    // Type 5, analog change mode: resets the operator, keeps matchValueWith,
                    // clears both percentages and the delay.
                    aggregationDataGrid.selectedAggregationOperators = aggregationDataGrid.aggregationOperators[0]; ;
                    aggregationDataGrid.isAnalogChangeValue = true;
                    aggregationDataGrid.isDalayTime = false;
                    aggregationDataGrid.isPercentage = false;
                    aggregationDataGrid.isValue = false;
                    aggregationDataGrid.isBinaryChangeValue = false;
                    aggregationDataGrid.plusPercentage = string.Empty;
                    aggregationDataGrid.minusPercentage = string.Empty;
                    aggregationDataGrid.delayTime = string.Empty;
                }
                else
                {
                    // Any other type id turns every mode off and clears all text fields, leaving
                    // the operator as it was.
                    aggregationDataGrid.isAnalogChangeValue = false;
                    aggregationDataGrid.isDalayTime = false;
                    aggregationDataGrid.isPercentage = false;
                    aggregationDataGrid.isValue = false;
                    aggregationDataGrid.isBinaryChangeValue = false;
                    aggregationDataGrid.plusPercentage = string.Empty;
                    aggregationDataGrid.minusPercentage = string.Empty;
                    aggregationDataGrid.matchValueWith = string.Empty;
                    aggregationDataGrid.delayTime = string.Empty;
                }
            }
            else
            {
                // No type selected: the same reset as for an unknown type.
                aggregationDataGrid.isAnalogChangeValue = false;
                aggregationDataGrid.isDalayTime = false;
                aggregationDataGrid.isPercentage = false;
                aggregationDataGrid.isValue = false;
                aggregationDataGrid.isBinaryChangeValue = false;
                aggregationDataGrid.plusPercentage = string.Empty;
                aggregationDataGrid.minusPercentage = string.Empty;
                aggregationDataGrid.matchValueWith = string.Empty;
                aggregationDataGrid.delayTime = string.Empty;
            }
        }

        /// <summary>
        /// To save the aggregation value to back by web service call
        /// </summary>
        /// <param name="sender">save button(yes) click event</param>
        /// <param name="e"></param>
        private async void BtnAggregationSave_Click(object sender, RoutedEventArgs e)
        {
            String message = string.Empty;
            LabelValidationMessage.Text = string.Empty;
            MessageBoxResult MainBoxResult = MessageBoxResult.No;
            // GridValidations checks the rows and, on failure, fills message through ref; that
            // text goes to LabelValidationMessage and nothing is written to any item.
            if (objectAggregationServiceCall.GridValidations(aggregationDataGrid, ref message))
            {
                // The child-update question is asked only for an item whose property type is not 9
                // and that has at least one child node.
                if (treeViewData.property.type != 9)
                {

                    if (treeViewData.childNodes.Count > 0)
                    {
                        MainBoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, UserMessages.DoYouWantToUpdateAggreationOnChildString,
                       MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                    }
                }
                // MainBoxResult starts as No, so when no question was asked the save still runs;
                // Yes runs it too, and any other result from the prompt skips the whole save.
                if (MainBoxResult == MessageBoxResult.Yes || MainBoxResult == MessageBoxResult.No)
                {
                    #region Aggregation Changes
                    #region Multiple trees selection
                    // More than one selected entry: each selected item gets a fresh list built
                    // from the grid rows. An entry whose property type is not 9 ends with an empty
                    // aggregation list, because rows are added only to type 9 items.
                    if (selectObjectKeyValues.Count > 1)
                    {
                        foreach (TreeViewData objectItem in selectObjectKeyValues.Keys)
                        {
                            // Replacing the list drops every aggregation the item had before; only
                            // rows that pass the checks below are put back.
                            objectItem.aggregations = new List<Aggregations>();
                            foreach (AggregationDataGrid item in aggregationDataGrid)
                            {
                                if (objectItem.property.type == 9)
                                {
                                    // The target check uses the type of each selected item,
                                    // objectItem.objectProperty.type.
                                    if (objectAggregationServiceCall.CheckTargetObjectType(objectItem.objectProperty.type, item.selectedAggregationTypes.type))
                                    {
                                        // This reads as: the type is 1, 2, 3 or 5. Type 4 is
                                        // added by the next branch, as in the single-item path.
                                        if (!(int.Parse(item.selectedAggregationTypes.type.ToString()) != 5 && int.Parse(item.selectedAggregationTypes.type.ToString()) != 3 && int.Parse(item.selectedAggregationTypes.type.ToString()) != 2) || int.Parse(item.selectedAggregationTypes.type.ToString()) == 1)
                                        {
                                            objectItem.aggregations.Add(objectAggregationServiceCall.DesignAggregationClassObject(item));
                                        }
                                        else if (int.Parse(item.selectedAggregationTypes.type.ToString()) == 4)
                                        {
                                            objectItem.aggregations.Add(objectAggregationServiceCall.DesignAggregationClassObject(item));
                                        }
                                    }
                                }
                            }
                            // Each selected item is stamped with the current time, even when its
                            // new list is empty.
                            objectItem.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                        }
                    }
                    else
                    {
                        #region Single Tree Selection
                        // One entry or an empty selection dictionary: only treeViewData is
                        // rebuilt, from every row in the grid.
                        treeViewData.aggregations = new List<Aggregations>();
                        foreach (AggregationDataGrid item in aggregationDataGrid)
                        {
                            // For a type 9 item each row must pass CheckTargetObjectType against
                            // the item's objectProperty.type; for any other type every row is
                            // added without that check.
                            if (treeViewData.property.type == 9)
                            {
                                if (objectAggregationServiceCall.CheckTargetObjectType(treeViewData.objectProperty.type, item.selectedAggregationTypes.type))
                                {
                                    if (!(int.Parse(item.selectedAggregationTypes.type.ToString()) != 5 && int.Parse(item.selectedAggregationTypes.type.ToString()) != 3 && int.Parse(item.selectedAggregationTypes.type.ToString()) != 2) || int.Parse(item.selectedAggregationTypes.type.ToString()) == 1)
                                    {
                                        treeViewData.aggregations.Add(objectAggregationServiceCall.DesignAggregationClassObject(item));
                                    }
                                    else if (int.Parse(item.selectedAggregationTypes.type.ToString()) == 4 || int.Parse(item.selectedAggregationTypes.type.ToString()) == 3)
                                    {
                                        treeViewData.aggregations.Add(objectAggregationServiceCall.DesignAggregationClassObject(item));
                                    }
                                }
                            }
                            else
                            {
                                treeViewData.aggregations.Add(objectAggregationServiceCall.DesignAggregationClassObject(item));
                            }
                        }
                        // Stamped once, after all rows are processed.
                        treeViewData.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                        #endregion
                    }

                    #endregion

                    #region For Update Aggregation on child objects
                    // Yes means the list in treeViewData.aggregations is also applied through
                    // ApplyAggregationOnObject, with treeViewData and an empty string, while the
                    // busy indicator shows the child-update message.
                    if (MainBoxResult == MessageBoxResult.Yes)
                    {
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.UpdateAggreationOnChildString);
                        busyIndicator.IsBusy = true;
                        try
                        {
                            // Awaited, so the success message and rebind come only after the write
                            // finishes.
                            await objectAggregationDatabaseCall.ApplyAggregationOnObject(treeViewData.aggregations, treeViewData, string.Empty);
                        }
                        catch (Exception ex)
                        {
                            // On failure the busy state and its message are cleared, the error is
                            // logged and shown, and return skips the success message and the
                            // rebind.
                            busyIndicator.IsBusy = false;
                            SetBusyIndicatorMessage(string.Empty);
                            EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                            CustomMessageBox.Show(FixStrings.TraceErrorString, ex.Message,
                                MessageBoxButton.OK, MessageBoxImage.Error, this);
                            return;
                        }
                        busyIndicator.IsBusy = false;
                        SetBusyIndicatorMessage(string.Empty);
                    }
                    // Reached after the local rebuild and, for Yes, after the child update as
                    // well.
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.AggregationSavedSuccessfully,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    // Reloads rows from the updated item so the grid and the delete button reflect
                    // what was saved.
                    BindPreviousAggregationData(treeViewData, selectObjectKeyValues);
                    #endregion
                    #endregion
                }
            }
            else
            {
                LabelValidationMessage.Text = message;
            }
        }
        /// <summary>
        /// To Delete the Aggregation POst Call by using Web service
        /// </summary>
        /// <param name="sender"> Delete Button cick Event</param>
        /// <param name="e"></param>
        private async void BtnAggregationDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing changes unless the first question is answered Yes.
                string message = BusyIndicatorMessageAndActionListeners.AggregationDeleteConfirmationString;
                MessageBoxResult MainBoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, message,
                                                                        MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                if (MainBoxResult == MessageBoxResult.Yes)
                {
                    SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.AggregationDeleteString);
                    busyIndicator.IsBusy = true;
                    // CheckAggregationOnChildItemInMapping gets the item's children and an empty
                    // TreeViewData; a returned object with non-null aggregations sends the delete
                    // down the child-question path.
                    TreeViewData treeView = new TreeViewData();
                    treeView = Utilities.CheckAggregationOnChildItemInMapping(treeViewData.childNodes, treeView);
                    if (treeView.aggregations != null)
                    {
                        // The busy indicator is lowered while the second question is open and
                        // raised again for the delete call.
                        busyIndicator.IsBusy = false;
                        message = BusyIndicatorMessageAndActionListeners.AggregationChildItemConfirmationString;
                        MessageBoxResult ChildBoxResult = CustomMessageBox.Show(FixStrings.ChildItemConfirmationString, message,
                                                            MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);

                        // Yes calls the delete with true and No with false; in both cases only
                        // treeViewData is passed.
                        if (ChildBoxResult == MessageBoxResult.Yes)
                        {
                            busyIndicator.IsBusy = true;
                            int deletedCount = await objectAggregationDatabaseCall.MelvobexDeviceItemAggregationDelete(treeViewData, true);
                        }
                        else
                        {
                            busyIndicator.IsBusy = true;
                            int deletedCount = await objectAggregationDatabaseCall.MelvobexDeviceItemAggregationDelete(treeViewData, false);
                        }
                    }
                    else
                    {
                        busyIndicator.IsBusy = true;
                        // Without that child result, a non-empty main-view selection deletes for
                        // every selected item, each awaited in turn; an empty selection deletes
                        // only for treeViewData.
                        if (engineeringToolView.selectedSentinlItemsForMove.Count > 0)
                        {
                            foreach (TreeViewData tv in engineeringToolView.selectedSentinlItemsForMove.Keys)
                            {
                                int deletedCount = await objectAggregationDatabaseCall.MelvobexDeviceItemAggregationDelete(tv, false);
                            }
                        }
                        else
                        {
                            int deletedCount = await objectAggregationDatabaseCall.MelvobexDeviceItemAggregationDelete(treeViewData, false);
                        }
                    }
                    // One success message covers all deletes; an exception from any of them goes
                    // to the catch below, which logs it and skips the message and the rebind.
                    busyIndicator.IsBusy = false;
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.DeleteSucessString,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    BindPreviousAggregationData(treeViewData, selectObjectKeyValues);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }
        #endregion

        #region UnitTab Event Actions and Methods

        #region UnitType Categoryname Changed and Selected Methods

        /// <summary>
        /// Loads categories and selects the first, which can raise
        /// CategoryUnitTypeId_SelectionChanged and fill the unit list; the stored unit is looked up
        /// after that. A null result from the service leaves both lists as they were.
        /// </summary>
        private void BindPreviousUnitData()
        {
            unitCategoryTypeId = objectUnitTypeServiceCall.BindUnitCategory();
            if (unitCategoryTypeId != null)
            {
                CategoryUnitTypeId.ItemsSource = unitCategoryTypeId;
                CategoryUnitTypeId.SelectedIndex = 0;
                //for binding previous object unit in object unit properties
                BindPreviousObjectUnit(treeViewData, selectObjectKeyValueForUnit);
            }
        }

        /// <summary>
        /// Runs on every category change, including those made from code. The category id is
        /// trimmed of spaces before the lookup; the unit list is cleared, refilled and reset to its
        /// first entry, so a unit chosen earlier is lost.
        /// </summary>
        private void CategoryUnitTypeId_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UnitType selectedUnit = CategoryUnitTypeId.SelectedItem as UnitType;
            if (selectedUnit == null)
            {
                return;
            }
            unitTypeId = objectUnitTypeServiceCall.BindUnits(selectedUnit.categoryId.Trim(' '));
            if (unitTypeId != null)
            {
                UnitTypesId.ItemsSource = null;
                UnitTypesId.ItemsSource = unitTypeId;
                UnitTypesId.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// This method is triggered when "Units" Tabitem is clicked and it displayes the drop-down and corresponds to overall units and object units based on previous selection.
        /// </summary>
        private void UnitType_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // The delete button starts hidden and is shown again only when
                // BindPreviousObjectUnit finds a stored unit.
                btnDeleteUnitType.Visibility = Visibility.Collapsed;
                // Same dictionary object as the main view's selection; the unit delete handler can
                // add an entry to it.
                selectObjectKeyValueForUnit = engineeringToolView.selectedSentinlItemsForMove;
                BindPreviousUnitData();

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        /// <summary>
        /// Shows a stored unit only when the item has one and the selection holds exactly one
        /// entry; zero or several entries switch the form to submit mode. Matching compares
        /// categoryId as text with the trimmed unitCategoryId, and the first match wins.
        /// </summary>
        private void BindPreviousObjectUnit(TreeViewData targetTree, Dictionary<TreeViewData, string> keyValues)
        {
            try
            {
                if (targetTree.objectUnit != null && keyValues.Count == 1)
                {
                    foreach (UnitType item in CategoryUnitTypeId.Items)
                    {
                        if (item.categoryId.ToString() == targetTree.objectUnit.unitCategoryId.Trim(' ').ToString())
                        {
                            this.Title = FixStrings.UpdateUnitTypeString;
                            btnDeleteUnitType.Visibility = Visibility.Visible;
                            btnUnitType.Content = FixStrings.PanelUpdateString;
                            // Setting the category raises the selection handler, which reloads
                            // units and picks the first; the lines below load them again and then
                            // pick the stored unit.
                            CategoryUnitTypeId.SelectedValue = item;
                            unitTypeId = objectUnitTypeServiceCall.BindUnits(targetTree.objectUnit.unitCategoryId.Trim(' ').ToString());

                            if (unitTypeId != null)
                            {
                                UnitTypesId.ItemsSource = unitTypeId;
                                UnitTypesId.SelectedIndex = 0;
                                // Walks every unit and selects the one whose id text equals the
                                // trimmed stored unitId; if none matches, the first unit stays
                                // selected.
                                foreach (UnitType item1 in UnitTypesId.Items)
                                {
                                    if (item1.id.ToString() == targetTree.objectUnit.unitId.Trim(' ').ToString())
                                    {
                                        UnitTypesId.SelectedValue = item1;

                                    }
                                }
                            }
                            // Stops after the first matching category; if no category matches, the
                            // title and buttons are left as they were.
                            break;
                        }
                    }
                }
                else
                {
                    btnDeleteUnitType.Visibility = Visibility.Collapsed;
                    btnUnitType.Content = FixStrings.SubmitString;
                }
            }
            catch (Exception error)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + error.Message.ToString());
            }
        }

        /// <summary>
        /// This method is used to Validate the unit type.
        /// </summary>
        protected bool ValidationForEnergyUnit()
        {
            // Index 0 counts as no choice, just as -1 does, so the first entry of either list
            // cannot be submitted. The result is whatever ShowValidationPopup returns.
            if (CategoryUnitTypeId.SelectedIndex <= 0)
            {
                return validationCall.ShowValidationPopup(CategoryUnitTypeId, ValidationMessage.SelectCategoryTypeValidation);
            }
            else if (UnitTypesId.SelectedIndex <= 0)
            {
                return validationCall.ShowValidationPopup(CategoryUnitTypeId, ValidationMessage.SelectUnitValidation);
            }
            else
                return true;
        }

        /// <summary>
        ///This method triggered when user click (+) to submit the selected unit type to network tree
        /// </summary>
        /// <param name="sender">Save changes submit </param>
        /// <param name="e"></param>
        private async void btnEnergyUnitType_Click(object sender, RoutedEventArgs e)
        {
            if (ValidationForEnergyUnit())
            {
                // Both selections are read after validation, so neither is at index 0 or below
                // here.
                UnitType categoryId = CategoryUnitTypeId.SelectedItem as UnitType;
                UnitType unitId = UnitTypesId.SelectedItem as UnitType;
                try
                {
                    SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.UpdatingUnitOnObjectsString);
                    busyIndicator.IsBusy = true;
                    List<TreeViewData> treeViewDatas = new List<TreeViewData>();
                    // ApplyUnitOnObject gets the chosen category and unit, a new empty list and
                    // the unit selection. It is awaited, so the success message and rebind follow
                    // the update, and any exception goes to the catch, which lowers the indicator
                    // and shows the error.
                    treeViewDatas = await objectUnitTypeServiceCall.ApplyUnitOnObject(categoryId, unitId, treeViewDatas, selectObjectKeyValueForUnit);
                    busyIndicator.IsBusy = false;
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, FixStrings.SAVE_UNIT_TYPE,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    // Rebinds against the same selection, which switches the form to update mode
                    // when exactly one item is selected.
                    BindPreviousObjectUnit(treeViewData, selectObjectKeyValueForUnit);
                }
                catch (Exception error)
                {
                    busyIndicator.IsBusy = false;
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message);
                    CustomMessageBox.Show(FixStrings.TraceErrorString, error.Message,
                                MessageBoxButton.OK, MessageBoxImage.Error, this);
                }
            }
        }

        /// <summary>
        /// This method is triggered when click (X) to cancel.
        /// </summary>
        /// <param name="sender">Cancel changes processing</param>
        /// <param name="e"></param>
        private void btnEnergyUnitCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes with true and hands back treeViewData. Setting DialogResult works only for a
            // window opened with ShowDialog, as WPF throws otherwise; every close handler in this
            // window relies on that.
            DialogResult = true;
            this.Tag = treeViewData;
            this.Close();
        }

        /// <summary>
        /// This event triggered when the delete button is clicked to remove the unit type from the selected items.
        /// </summary>
        /// <param name="sender">Delete UnitType</param>
        /// <param name="e"></param>
        private void btnDeleteUnitType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string message = UserMessages.AreYouSureYouWantToDeleteThisUnitTypeString;
                MessageBoxResult MainBoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, message,
                                                                        MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                // Nothing changes unless the question is answered Yes.
                if (MainBoxResult == MessageBoxResult.Yes)
                {
                    SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.DeletingUnitTypeFromMappingString);
                    busyIndicator.IsBusy = true;
                    // With an empty selection, treeViewData is added with a null value; since this
                    // is the main view's dictionary, the entry stays there after the dialog
                    // closes.
                    if (selectObjectKeyValueForUnit.Count == 0)
                    {
                        selectObjectKeyValueForUnit.Add(treeViewData, null);
                    }
                    else if (selectObjectKeyValueForUnit.Count > 0)
                    {
                        // Otherwise each selected item whose status is 1 and property type is 9
                        // loses its objectUnit; other items keep theirs.
                        foreach (TreeViewData item in selectObjectKeyValueForUnit.Keys)
                        {
                            if (item.status == 1)
                            {
                                if (item.property.type == 9)
                                {
                                    item.objectUnit = null;
                                }
                            }
                        }
                    }
                    // No service call is made here; the change exists only in the TreeViewData
                    // objects.
                    busyIndicator.IsBusy = false;
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.DeleteSucessString,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    // Reloads categories and re-runs the stored-unit lookup, which now finds no
                    // unit on the cleared items.
                    BindPreviousUnitData();
                }
            }
            catch (Exception ex)
            {
                busyIndicator.IsBusy = false;
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        #endregion

        #endregion

        #region EnergyTab Event Actions and Methods

        #region UnitType Categoryname Changed and Selected Methods

        /// <summary>
        /// The list is bound only when it has more than one entry, so an empty or single-entry
        /// result leaves the combo box as it was and skips the stored-rate lookup.
        /// </summary>
        private void BindPreviousEnergyData()
        {
            List<EnergyUnitRateConversion> energyUnitRateConversion = new List<EnergyUnitRateConversion>();
            energyUnitRateConversion = objEnergyTypeServiceCall.BindEnergyUnit();
            if (energyUnitRateConversion != null && energyUnitRateConversion.Count > 1)
            {
                EnergyUnitType.ItemsSource = energyUnitRateConversion;
                EnergyUnitType.SelectedIndex = 0;
                // Binding the previous object or sentinel energy rate and type
                BindPreviousEnergyUnit(treeViewData, engineeringToolView.selectedSentinlItemsForMove);

            }
        }

        /// <summary>
        /// This method is triggered when "Energy" Tabitem is clicked and it displayes the drop-down and updated home level energy unit value.
        /// </summary>
        private void EnergyType_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                // Delete starts hidden; BindPreviousEnergyUnit shows it when a stored rate
                // matches.
                btnDeleteEnergyType.Visibility = Visibility.Collapsed;
                BindPreviousEnergyData();
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        /// <summary>
        /// Resets the rate to 1.00, then, when the item has a stored rate and the main view's
        /// selection holds exactly one entry, selects the matching energy type and shows its rate
        /// with two decimals, so a stored 2.5 appears as 2.50. Zero or several entries put the form
        /// in submit mode.
        /// </summary>
        private void BindPreviousEnergyUnit(TreeViewData tv, Dictionary<TreeViewData, string> keyValues)
        {
            try
            {
                ConversionRate.Text = conversionRate.ToString("0.00");

                if (tv.energyUnitRateConversion != null && keyValues.Count == 1)
                {
                    foreach (EnergyUnitRateConversion item in EnergyUnitType.Items)
                    {
                        // Matches energyType as text against the trimmed stored type; the first
                        // match wins and ends the loop, and with no match the rate stays at 1.00.
                        if (item.energyType.ToString() == tv.energyUnitRateConversion.energyType.Trim(' ').ToString())
                        {
                            Title = FixStrings.UpdateEnergyHeaderLevelString;
                            btnDeleteEnergyType.Visibility = Visibility.Visible;
                            btnEnergyType.Content = FixStrings.PanelUpdateString;
                            EnergyUnitType.SelectedValue = item;
                            ConversionRate.Text = tv.energyUnitRateConversion.conversionValue.ToString("0.00").Trim(' ');


                            break;
                        }
                    }

                }
                else
                {
                    btnDeleteEnergyType.Visibility = Visibility.Collapsed;
                    btnEnergyType.Content = FixStrings.SubmitString;

                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        /// <summary>
        ///This method triggered when user click (+) to submit the selected energy unit type to network tree
        /// </summary>
        /// <param name="sender">gets the click to apply energy unit</param>
        /// <param name="e"></param>
        private async void btnSaveEnergyType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ValidationForEnergyType())
                {
                    // The selected list entry itself is changed: its conversionValue takes the
                    // typed rate, so the same object in the combo box list carries the new value.
                    EnergyUnitRateConversion energyUnitRateConversion = EnergyUnitType.SelectedItem as EnergyUnitRateConversion;
                    try
                    {
                        SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.UpdatingEnergyTypeObjectString);
                        busyIndicator.IsBusy = true;
                        energyUnitRateConversion.conversionValue = Convert.ToDouble(ConversionRate.Text.ToString());
                        List<TreeViewData> treeViewDatas = new List<TreeViewData>();
                        // The rate goes to the main view's selection, the items whose stored
                        // rate the tab shows.
                        treeViewDatas = await objEnergyTypeServiceCall.ApplyEnergyUnitOnObject(energyUnitRateConversion, treeViewDatas, engineeringToolView.selectedSentinlItemsForMove);
                        busyIndicator.IsBusy = false;
                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.EnergyTypeSuccessUpdatedString,
                   MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                        // Rebinds against the main view's selection, showing the saved rate when
                        // exactly one item is selected.
                        BindPreviousEnergyUnit(treeViewData, engineeringToolView.selectedSentinlItemsForMove);
                    }
                    catch (Exception error)
                    {
                        busyIndicator.IsBusy = false;
                        EtLogs.WriteLine(FixStrings.TraceErrorString + error.Message.ToString());
                        CustomMessageBox.Show(FixStrings.MessageBoxInformationString, error.Message,
                   MessageBoxButton.OK, MessageBoxImage.Error, this);
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        /// <summary>
        /// Checks in order: a type chosen past index 0, non-blank text, text that parses, a value
        /// above zero, at most two decimal places, and a value no larger than 9999999999. Each
        /// failure shows its popup and returns that popup's result.
        /// </summary>
        protected bool ValidationForEnergyType()
        {
            if (EnergyUnitType.SelectedIndex <= 0)
            {
                return validationCall.ShowValidationPopup(EnergyUnitType, ValidationMessage.EnergyTypeValdation);
            }
            else if (ConversionRate.Text.Trim(' ').Length <= 0)
            {
                return validationCall.ShowValidationPopup(ConversionRate, ValidationMessage.AddEnergyRateValdation);
            }
            else if (ConversionRate.Text.Trim(' ').Length >= 0)
            {
                try
                {
                    // Text that does not parse, such as "abc", shows the number popup.
                    double convesionValue = Convert.ToDouble(ConversionRate.Text.Trim(' '));
                }
                catch (Exception)
                {
                    return validationCall.ShowValidationPopup(ConversionRate, ValidationMessage.NumberAndDecimalValueValidation);
                }

                // Values such as "0" or "-1" stop here.
                if (Convert.ToDouble(ConversionRate.Text) <= 0.00)
                {

                    return validationCall.ShowValidationPopup(ConversionRate, ValidationMessage.ValueShouldBeGreaterThanOValidation);

                }
                else
                {
                    // Needs at least one non-zero digit and at most two digits after the point:
                    // "12.5" and ".75" pass, "1.234" fails.
                    Regex regex = new Regex("^\\s*(?=.*[1-9])\\d*(?:\\.\\d{1,2})?\\s*$");
                    if (regex.IsMatch(ConversionRate.Text.Trim(' ')) == false)
                    {
                        return validationCall.ShowValidationPopup(ConversionRate, ValidationMessage.OnlyTwoDecimalPointsAllowedValidation);
                    }
                    else
                    {
                        // Upper limit, checked after the format check; 12345678901 passes the
                        // pattern but is rejected here.
                        if (Convert.ToDouble(ConversionRate.Text) > 9999999999.00)
                        {
                            return validationCall.ShowValidationPopup(ConversionRate, ValidationMessage.ValueOfShouldBeGreaterThen999Validation);
                        }
                    }
                }
                return true;
            }
            return true;
        }
        /// <summary>
        /// This event triggered when the delete button is clicked to remove the energy type from the selected items.
        /// </summary>
        /// <param name="sender">Energy type delete</param>
        /// <param name="e"></param>
        private void btnDeleteEnergyType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string message = UserMessages.AreYouSureYouWantToDeleteThisEnergyTypeString;
                MessageBoxResult MainBoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, message,
                                                                        MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                // Nothing changes unless the question is answered Yes.
                if (MainBoxResult == MessageBoxResult.Yes)
                {
                    SetBusyIndicatorMessage(BusyIndicatorMessageAndActionListeners.DeletingEnergyTypeFromMappingString);
                    busyIndicator.IsBusy = true;
                    // Works on the main view's selection directly. When it is empty, treeViewData
                    // is added with a null value and stays in that shared dictionary.
                    if (engineeringToolView.selectedSentinlItemsForMove.Count == 0)
                    {
                        engineeringToolView.selectedSentinlItemsForMove.Add(treeViewData, null);
                    }
                    else if (engineeringToolView.selectedSentinlItemsForMove.Count > 0)
                    {
                        // Each selected item with status 1 and property type 9 loses its stored
                        // rate; no service call is made.
                        foreach (TreeViewData item in engineeringToolView.selectedSentinlItemsForMove.Keys)
                        {
                            if (item.status == 1 && item.property.type == 9)
                            {
                                item.energyUnitRateConversion = null;
                            }
                        }
                    }
                    busyIndicator.IsBusy = false;
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.DeleteSucessString,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    // The reload finds no stored rate on the cleared items and shows the default
                    // 1.00.
                    BindPreviousEnergyData();
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        /// <summary>
        /// This method is triggered when Energy window is closed.
        /// </summary>
        private void btnCancelEnergy_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other close handlers, Tag receives the aggregation selection dictionary
            // rather than treeViewData, so a caller reading Tag has to handle both kinds of value.
            this.Tag = selectObjectKeyValues;
            DialogResult = true;
            Close();
        }
        #endregion
        #endregion

        #region IncrementTab Event Actions and Methods

        /// <summary>
        /// Rejects empty text, text that does not parse as a double, and negative numbers; zero
        /// passes. The length check uses untrimmed text, so "  " gets past it and then fails the
        /// parse.
        /// </summary>
        protected bool ValidationForIncrement()
        {
            if (InputIncrementValue.Text.Length <= 0)
            {
                return validationCall.ShowValidationPopup(InputIncrementValue, ValidationMessage.EnterIncrementValue);
            }
            else
            {
                if (InputIncrementValue.Text.Length > 0)
                {
                    try
                    {
                        double numberIncrement = Convert.ToDouble(InputIncrementValue.Text.Trim(' '));
                        if (numberIncrement < 0)
                        {
                            return validationCall.ShowValidationPopup(InputIncrementValue, ValidationMessage.EnterIntegerFloatNumberValidation);
                        }
                    }
                    catch (Exception)
                    {
                        return validationCall.ShowValidationPopup(InputIncrementValue, ValidationMessage.EnterIntegerFloatNumberValidation);
                    }
                }
            }
            return true;
        }
        /// <summary>
        ///This button trigger the action to apply increment on selected item.
        /// </summary>
        /// <param name="sender">Gets the button yes button (+) for increment</param>
        /// <param name="e"></param>
        private void btnIncrementYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ValidationForIncrement())
                {
                    // The trimmed text is stored as typed, so " 0.5 " becomes "0.5"; it is not
                    // rewritten as a number.
                    treeViewData.objectProperty.bIncrement = InputIncrementValue.Text.Trim(' ');
                    treeViewData.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.IncrementSaveString,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    // The rebind reads the value back through SetObjectIncrement, which also
                    // decides whether delete is shown.
                    BindPreviousIncrementData(treeViewData);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }
        /// <summary>
        /// This button trigger to close the common property and not change the property in trees
        /// </summary>
        /// <param name="sender">Gets the cancel button click event</param>
        /// <param name="e"></param>
        private void btnIncrementCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes with true and hands treeViewData back; a saved increment stays on the item.
            DialogResult = true;
            this.Tag = treeViewData;
            this.Close();
        }
        /// <summary>
        ///This method triggered when clicked increment tab item 
        /// </summary>
        /// <param name="sender"> gets the increment tab item</param>
        /// <param name="e"></param>
        private void Increment_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                IncrementTab.IsSelected = true;
                // Loads the stored increment each time the tab is selected.
                BindPreviousIncrementData(treeViewData);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        /// <summary>
        /// Thos event triggered when clicked the increment delete button
        /// </summary>
        /// <param name="sender">increment delete button click event</param>
        /// <param name="e"></param>
        private void btnIncrementDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult MainBoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, UserMessages.AreYouSureYouWantToDeleteString,
                     MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                if (MainBoxResult == MessageBoxResult.Yes)
                {
                    // Clearing the string removes the increment; the rebind then reloads the box
                    // through the service and shows delete only if text comes back.
                    treeViewData.objectProperty.bIncrement = string.Empty;
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.DeleteSucessString,
                         MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    BindPreviousIncrementData(treeViewData);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }
        /// <summary>
        /// Description: Set Existing Data to Increment in Common Properties 
        /// </summary>
        /// <param name="treeViewData">gets the selected device item</param>
        private void BindPreviousIncrementData(TreeViewData treeViewData)
        {
            // Delete is shown whenever the service returns non-empty text for the item.
            InputIncrementValue.Text = objIncrementServiceCall.SetObjectIncrement(treeViewData);
            if (InputIncrementValue.Text.Length > 0)
            {
                btnIncrementDelete.Visibility = Visibility.Visible;
            }
            else
            {
                btnIncrementDelete.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region DecimalTab Event Actions and Methods

        /// <summary>
        /// This method is used to Validate the decimal.
        /// </summary>
        protected bool ValidationForDecimal()
        {
            // Accepts whole numbers 0 to 5. "3" passes, "6" hits the count limit and "-1" the
            // integer popup, while "2.5" or an out-of-range number such as "99999999999" throws in
            // Convert.ToInt32 and lands in the catch with the integer popup.
            if (InputDecimalPlaceValue.Text.Length <= 0)
            {
                return validationCall.ShowValidationPopup(InputDecimalPlaceValue, ValidationMessage.EnterDecimalPlaceValue);
            }
            else
            {
                if (InputDecimalPlaceValue.Text.Length > 0)
                {
                    try
                    {
                        int numberDecimal = Convert.ToInt32(InputDecimalPlaceValue.Text.Trim(' '));
                        if (numberDecimal < 0)
                        {
                            return validationCall.ShowValidationPopup(InputDecimalPlaceValue, ValidationMessage.EnterIntegerNumberValidation);
                        }
                        if (numberDecimal > 5)
                        {
                            return validationCall.ShowValidationPopup(InputDecimalPlaceValue, ValidationMessage.NumberOfDecimalPointsValidationMsg);
                        }
                    }
                    catch (Exception)
                    {
                        return validationCall.ShowValidationPopup(InputDecimalPlaceValue, ValidationMessage.EnterIntegerNumberValidation);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// This button trigger the event to delete the decimal value on selected device item.
        /// </summary>
        /// <param name="sender">Delete decimal value</param>
        /// <param name="e"></param>
        private void btnDecimaldelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult MainBoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, UserMessages.AreYouSureYouWantToDeleteString,
                     MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                if (MainBoxResult == MessageBoxResult.Yes)
                {
                    // A delete changes only bDecimalplace on the item.
                    treeViewData.objectProperty.bDecimalplace = string.Empty;
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.DeleteSucessString,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    BindPreviousDecimalData(treeViewData);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }
        /// <summary>
        /// This button trigger the event to apply the decimal place value to selected item
        /// </summary>
        /// <param name="sender">gets the decimal apply button event</param>
        /// <param name="e"></param>
        private void btnDecimalYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ValidationForDecimal())
                {
                    // Stored as trimmed text; validation has already limited it to 0 through 5.
                    treeViewData.objectProperty.bDecimalplace = InputDecimalPlaceValue.Text.Trim(' ');
                    treeViewData.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.DecimalSavedValue,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, this);

                    BindPreviousDecimalData(treeViewData);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }
        /// <summary>
        /// This button trigger to cancel the changes and normal close the common properties window
        /// </summary>
        /// <param name="sender">gets the click button event </param>
        /// <param name="e"></param>
        private void btnDecimalCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes with true and returns treeViewData in Tag, as the other close handlers do
            // except the energy one.
            this.Tag = treeViewData;
            DialogResult = true;
            Close();
        }
        /// <summary>
        /// This event triggered when clicked decimal tab item 
        /// </summary>
        /// <param name="sender">gets the decimal tab item click event</param>
        /// <param name="e"></param>
        private void Decimal_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                DecimalTab.IsSelected = true;
                // Loads the stored decimal places each time the tab is selected.
                BindPreviousDecimalData(treeViewData);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        private void BindPreviousDecimalData(TreeViewData treeViewData)
        {
            // Delete appears when the service returns any non-empty text for the item.
            InputDecimalPlaceValue.Text = objDecimalServiceCall.SetObjectDecimalValue(treeViewData);
            if (InputDecimalPlaceValue.Text.Length > 0)
            {
                btnDecimaldelete.Visibility = Visibility.Visible;
            }
            else
            {
                btnDecimaldelete.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region ReadonlyTab Event Actions and Methods

        /// <summary>
        /// Index 0 counts as no choice, so only index 1 or higher is accepted.
        /// </summary>
        protected bool ValidationForReadonly()
        {
            if (CmbIsReadOnlyComboBox.SelectedIndex <= 0)
            {
                return validationCall.ShowValidationPopup(CmbIsReadOnlyComboBox, ValidationMessage.EnterIsReadOnly);
            }
            return true;
        }
        private void btnReadonlyDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult MainBoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, UserMessages.AreYouSureYouWantToDeleteString,
                        MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                if (MainBoxResult == MessageBoxResult.Yes)
                {
                    // A delete stores false, the same value a save stores for any index other than
                    // 1.
                    treeViewData.objectProperty.bIsReadable = false;
                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.DeleteSucessString,
                         MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    BindPreviousReadonlyData(treeViewData);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        private void btnReadonlyYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ValidationForReadonly())
                {
                    // Index 1 stores true; any other accepted index stores false.
                    treeViewData.objectProperty.bIsReadable = (CmbIsReadOnlyComboBox.SelectedIndex == 1) ? true : false;
                    treeViewData.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();

                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.ReadOnlySaveString,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    BindPreviousReadonlyData(treeViewData);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        private void btnReadonlyCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes with true and hands treeViewData back; a saved read-only flag stays on the
            // item.
            DialogResult = true;
            this.Tag = treeViewData;
            this.Close();
        }

        private void Readonly_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                ReadonlyTab.IsSelected = true;
                // Loads the stored flag each time the tab is selected.
                BindPreviousReadonlyData(treeViewData);

            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        private void BindPreviousReadonlyData(TreeViewData treeViewData)
        {
            // The service maps the stored flag to a combo index; delete is shown for any index
            // above 0.
            CmbIsReadOnlyComboBox.SelectedIndex = objReadonlyServiceCall.SetIsReadOnly(treeViewData);
            if (CmbIsReadOnlyComboBox.SelectedIndex > 0) btnReadonlyDelete.Visibility = Visibility.Visible;
            else btnReadonlyDelete.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region MinMaxTab Event Actions and Methods
        private void MinMax_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                MinMaxTab.IsSelected = true;
                // Loads the stored bounds each time the tab is selected.
                BindPreviousMinMaxData(treeViewData);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        private void btnMinMaxDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult MainBoxResult = CustomMessageBox.Show(FixStrings.MessageConfirmationString, UserMessages.AreYouSureYouWantToDeleteString,
                     MessageBoxButton.YesNo, MessageBoxImage.Asterisk, this);
                if (MainBoxResult == MessageBoxResult.Yes)
                {
                    // Zero for both bounds means no range; BindPreviousMinMaxData hides delete
                    // when both read back as "0".
                    treeViewData.objectProperty.bMaxValue = 0;
                    treeViewData.objectProperty.bMinValue = 0;

                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.DeleteSucessString,
                         MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    BindPreviousMinMaxData(treeViewData);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }

        private void btnMinMaxYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ValidationForMinMax())
                {
                    // Both bounds are parsed again from trimmed text; validation has already
                    // confirmed that each parses.
                    treeViewData.objectProperty.bMaxValue = Convert.ToDouble(InputMaxValue.Text.Trim(' '));
                    treeViewData.objectProperty.bMinValue = Convert.ToDouble(InputMinValue.Text.Trim(' '));
                    treeViewData.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();

                    CustomMessageBox.Show(FixStrings.MessageBoxInformationString, UserMessages.MinAndMaxSaveString,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, this);
                    BindPreviousMinMaxData(treeViewData);
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
        }



        private void btnMinMaxCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes with true and hands treeViewData back; saved bounds stay on the item.
            DialogResult = true;
            this.Tag = treeViewData;
            this.Close();
        }



        /// <summary>
        /// This method is used to Validate the MinMax Value.
        /// </summary>
        protected bool ValidationForMinMax()
        {
            // Checks that min and max are both present and parse as doubles, then rejects
            // identical text. The equality test is on the raw strings, so "5" and "5" are rejected
            // while "5" and "5.0" are not treated as equal.
            if (InputMinValue.Text.Length <= 0)
            {
                return validationCall.ShowValidationPopup(InputMinValue, ValidationMessage.EnterMinValueValidation);
            }
            else
            {
                if (InputMinValue.Text.Length > 0)
                {
                    try
                    {
                        double MinValue = Convert.ToDouble(InputMinValue.Text.Trim(' '));
                    }
                    catch (Exception)
                    {
                        return validationCall.ShowValidationPopup(InputMinValue, ValidationMessage.EnterIntegerNumberValidation);
                    }
                }
                if (InputMaxValue.Text.Length <= 0)
                {
                    return validationCall.ShowValidationPopup(InputMinValue, ValidationMessage.EnterMaxValueValidation);
                }
                else
                {
                    if (InputMaxValue.Text.Length > 0)
                    {
                        try
                        {
                            double MAxValue = Convert.ToDouble(InputMaxValue.Text.Trim(' '));
                        }
                        catch (Exception)
                        {
                            return validationCall.ShowValidationPopup(InputMinValue, ValidationMessage.EnterIntegerNumberValidation);
                        }
                    }
                }
                // Reached only when both values parse; the comparison is on untrimmed text.
                if (InputMinValue.Text == InputMaxValue.Text)
                {
                    return validationCall.ShowValidationPopup(InputMinValue, ValidationMessage.MinMaxSameValueValidation);
                }
            }
            return true;
        }
        private void BindPreviousMinMaxData(TreeViewData treeViewData)
        {
            // ToString of the stored doubles fills both boxes, so a stored 0 and 0 reads back as
            // "0" and "0", which hides delete; a range with both bounds zero looks the same as no
            // range.
            InputMaxValue.Text = treeViewData.objectProperty.bMaxValue.ToString();
            InputMinValue.Text = treeViewData.objectProperty.bMinValue.ToString();
            if (InputMaxValue.Text == "0" && InputMinValue.Text == "0") btnMinMaxDelete.Visibility = Visibility.Collapsed;
            else btnMinMaxDelete.Visibility = Visibility.Visible;
        }
        #endregion
    }
}
