/*
 * Keeps the editable rows of an aggregation grid for a tree view object, validates those rows and
 * converts them into Aggregations objects. One shared instance owns a single ObservableCollection.
 * BindDataGridPreviousData clears and refills it from stored aggregations or with one default row,
 * IncrementAggregationDataGrid appends a row, and DecrementAggregationDataGrid removes one. Each
 * of the three returns that same collection, or null after logging a failure. Every row carries
 * the type, priority and operator lists from Utilities, the entries picked from them, and add and
 * delete button flags that follow the row count. GridValidations and DesignAggregationClassObject
 * work only on what they are passed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using engineeringTool.BusinessL;
using engineeringTool.Entities;

namespace engineeringTool.CommonProperties
{
    public class AggregationServiceCall
    {
        /// <summary>
        /// The one collection that the grid methods edit and return. It is cleared and refilled in
        /// place and never replaced, so a view bound to it sees each Clear, Add and Remove.
        /// </summary>
        private ObservableCollection<AggregationDataGrid> aggregationDataGrid = new ObservableCollection<AggregationDataGrid>();
        /// <summary>
        /// Created on the first GetInstance call and reused after that, so every caller shares one
        /// row collection.
        /// </summary>
        private static AggregationServiceCall instance;
        public static AggregationServiceCall GetInstance()
        {
            if (instance == null)
            {
                instance = new AggregationServiceCall();
            }
            return instance;
        }

        /// <summary>
        /// With exactly one object selected, each stored aggregation whose type is above zero
        /// becomes a row. Its type, priority and operator are picked from the lists using the
        /// stored values as text, and any rows built this way are returned. Otherwise (no objects
        /// or several selected, no stored aggregations, or all types zero or below) one default row
        /// is built. Example: stored types 1 and 3 give two rows with add off and delete on. The
        /// three list lookups run before the try, so their exceptions reach the caller.
        /// </summary>
        public ObservableCollection<AggregationDataGrid> BindDataGridPreviousData(TreeViewData targetTreeviewData, Dictionary<TreeViewData,string> selectObjectKeyValues)
        {
            // Clearing first drops the rows of the previously shown object while keeping the same
            // collection instance.
            aggregationDataGrid.Clear();
            List<AggregationTypes> aggregationAllowedTypes= Utilities.BindAggregationType(targetTreeviewData);
            List<AggregationPriority> aggregationPriorities = Utilities.BindAggregationPriority();
            List<AggregationOperator> aggregationOperator = Utilities.Operators();
            AggregationDataGrid aggregationDataGridObject = new AggregationDataGrid();
            try
            {
                // Stored rows load only for a single selection; with several objects selected the
                // grid starts from the default row even if the target has stored aggregations.
                if (selectObjectKeyValues.Count == 1)
                {
                    if (targetTreeviewData.aggregations != null)
                    {
                        if (targetTreeviewData.aggregations.Count > 0)
                        {
                            foreach (Aggregations aggregations in targetTreeviewData.aggregations)
                            {                               
                                // Only a stored type above zero fills and adds a row.
                                if(aggregations.aggregationType > 0)
                                {                                    
                                    // Each row gets its own id but shares the same option list
                                    // objects with the other rows built in this call; its button
                                    // flags are reset by RemoveAndPlusButtonHideShow after the
                                    // loop.
                                    aggregationDataGridObject = BindAggregationData(false, false, false, false, false, true,true, aggregationOperator, aggregationPriorities, aggregationAllowedTypes);
                                    // Stored numbers are passed as text to pick the list entry,
                                    // e.g. type 3 as "3" and sequence number 1 as "1".
                                    aggregationDataGridObject.selectedAggregationTypes = Utilities.BindAggregationType(aggregationAllowedTypes, aggregations.aggregationType.ToString());
                                    aggregationDataGridObject.selectedAggregationPriorities = Utilities.BindAggregationPriority(aggregationPriorities, aggregations.sequenceNumber.ToString());
                                    aggregationDataGridObject.selectedAggregationOperators = Utilities.BindAggregationOperator(aggregationOperator, aggregations.aggregationOperator.ToString());
                                    aggregationDataGridObject.plusPercentage = aggregations.plusPercentage.ToString();
                                    aggregationDataGridObject.minusPercentage = aggregations.minusPercentage.ToString();
                                    aggregationDataGridObject.matchValueWith = aggregations.matchValueWith.ToString();
                                    aggregationDataGridObject.delayTime = aggregations.delayTime.ToString();
                                    aggregationDataGrid.Add(aggregationDataGridObject);
                                }
                            }
                            // Sets both button flags on every row from the row count, as in
                            // RemoveAndPlusButtonHideShow.
                            RemoveAndPlusButtonHideShow(aggregationDataGrid);
                            if (aggregationDataGrid.Count > 0)
                            {
                                return aggregationDataGrid;
                            }
                        }
                    }                    
                }

                if (aggregationDataGrid.Count == 0)
                {
                    // Default row with add enabled and delete disabled, the same state
                    // DecrementAggregationDataGrid leaves on a single remaining row.
                    aggregationDataGridObject = BindAggregationData(false, false, false, false, false, true,false, aggregationOperator, aggregationPriorities, aggregationAllowedTypes);
                    // The first entry of each list is the initial selection; an empty list throws
                    // here, and the catch turns that into a null result.
                    aggregationDataGridObject.selectedAggregationTypes = aggregationAllowedTypes[0];
                    aggregationDataGridObject.selectedAggregationPriorities = aggregationPriorities[0];
                    aggregationDataGridObject.selectedAggregationOperators = aggregationOperator[0];
                    aggregationDataGrid.Add(aggregationDataGridObject);
                    return aggregationDataGrid;
                }
                return aggregationDataGrid;
            }
            catch (Exception ex)
            {
                // Logs and returns null instead of the collection, so callers must check for null.
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Exactly two rows get add disabled and delete enabled on all of them. Any other count,
        /// including zero, one or three, gets add enabled and delete disabled on every row.
        /// Example: one row ends with add on and delete off; two rows each end with add off and
        /// delete on.
        /// </summary>
        public void RemoveAndPlusButtonHideShow(ObservableCollection<AggregationDataGrid> dataGrids)
        {
            if (dataGrids.Count == 2)
            {
                foreach (AggregationDataGrid aggregationData in dataGrids)
                {
                    aggregationData.isAddButtonEnable = false;
                    aggregationData.isDeleteButtonEnable = true;
                }
            }
            else
            {
                foreach (AggregationDataGrid aggregationData in dataGrids)
                {
                    aggregationData.isAddButtonEnable = true;
                    aggregationData.isDeleteButtonEnable = false;
                }
            }
        }

        /// <summary>
        /// Builds a row with a new GUID string id, the given visibility and button flags, and
        /// references to the three option lists, stored as passed rather than copied. The selected
        /// type, priority and operator are left for the caller to set.
        /// </summary>
        private AggregationDataGrid BindAggregationData(Boolean isAnalogChangeValue, Boolean isDalayTime, Boolean isPercentage, Boolean isValue, Boolean isBinaryChangeValue,Boolean isAddButtonEnable,Boolean isDeleteButtonEnable,List<AggregationOperator> aggregationOperator, List<AggregationPriority> aggregationPriority, List<AggregationTypes> aggregationTypes)
        {
            AggregationDataGrid aggregationDataGridObject = new AggregationDataGrid();
            aggregationDataGridObject.id = Guid.NewGuid().ToString();
            aggregationDataGridObject.isAnalogChangeValue = isAnalogChangeValue;
            aggregationDataGridObject.isDalayTime = isDalayTime;
            aggregationDataGridObject.isPercentage = isPercentage;
            aggregationDataGridObject.isValue = isValue;
            aggregationDataGridObject.isBinaryChangeValue = isBinaryChangeValue;
            aggregationDataGridObject.isAddButtonEnable = isAddButtonEnable;
            aggregationDataGridObject.isDeleteButtonEnable = isDeleteButtonEnable;
            aggregationDataGridObject.aggregationOperators = aggregationOperator;
            aggregationDataGridObject.aggregationPriorities = aggregationPriority;
            aggregationDataGridObject.aggregationTypes = aggregationTypes;
            return aggregationDataGridObject;
        }
        /// <summary>
        /// Appends a default row to the shared collection without clearing it, so it expects
        /// BindDataGridPreviousData to have filled it first. Every existing row first gets add
        /// disabled and delete enabled, and the new row is built the same way. One row therefore
        /// becomes two rows that match the two-row state of RemoveAndPlusButtonHideShow. Failures,
        /// such as an empty option list, are logged and give null.
        /// </summary>
        public ObservableCollection<AggregationDataGrid> IncrementAggregationDataGrid(TreeViewData targetTreeviewData)
        {
            try
            {
                List<AggregationTypes> aggregationAllowedTypes = Utilities.BindAggregationType(targetTreeviewData);
                List<AggregationPriority> aggregationPriorities = Utilities.BindAggregationPriority();
                List<AggregationOperator> aggregationOperator = Utilities.Operators();
                AggregationDataGrid aggregationDataGridObject = new AggregationDataGrid();
                foreach (AggregationDataGrid aggregationData in aggregationDataGrid)
                {
                    aggregationData.isAddButtonEnable = false;
                    aggregationData.isDeleteButtonEnable = true;
                }
                // The new row is appended last and starts with the first entry of each list
                // selected.
                aggregationDataGridObject = BindAggregationData(false, false, false, false, false, false,true, aggregationOperator, aggregationPriorities, aggregationAllowedTypes);
                aggregationDataGridObject.selectedAggregationTypes = aggregationAllowedTypes[0];
                aggregationDataGridObject.selectedAggregationPriorities = aggregationPriorities[0];
                aggregationDataGridObject.selectedAggregationOperators = aggregationOperator[0];
                aggregationDataGrid.Add(aggregationDataGridObject);
                return aggregationDataGrid;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Removes the row bound to the clicked button when more than one row exists, then sets the
        /// flags of the last row. Trace with two rows: one is removed, the survivor first gets add
        /// and delete enabled, then the single-row check turns delete off. With three rows, the
        /// last survivor keeps both enabled. With one row nothing is removed and that row gets add
        /// on, delete off. With no rows, indexing throws and null is returned after logging.
        /// </summary>
        public ObservableCollection<AggregationDataGrid> DecrementAggregationDataGrid(TreeViewData targetTreeviewData, Button senderButton)
        {
            try
            {
                List<AggregationPriority> aggregationPriorities = Utilities.BindAggregationPriority();
                List<AggregationTypes> aggregationAllowedTypes = Utilities.BindAggregationType(targetTreeviewData);
                if (aggregationDataGrid.Count > 1)
                {
                    AggregationDataGrid dataContextObject = senderButton.DataContext as AggregationDataGrid;
                    if (senderButton != null)
                    {
                        if (aggregationDataGrid != null)
                        {
                            // A DataContext that is not an AggregationDataGrid gives null, so
                            // nothing is removed and the count stays the same.
                            aggregationDataGrid.Remove(dataContextObject);
                        }
                    }
                    aggregationDataGrid[aggregationDataGrid.Count - 1].isAddButtonEnable = true;
                    aggregationDataGrid[aggregationDataGrid.Count - 1].isDeleteButtonEnable = true;
                    // A lone remaining row gets delete turned off, so the grid never goes below
                    // one row through this method.
                    if (aggregationDataGrid.Count == 1)
                    {
                        aggregationDataGrid[aggregationDataGrid.Count - 1].isAddButtonEnable = true;
                        aggregationDataGrid[aggregationDataGrid.Count - 1].isDeleteButtonEnable = false;
                    }
                }
                else
                {
                    aggregationDataGrid[aggregationDataGrid.Count - 1].isAddButtonEnable = true;
                    aggregationDataGrid[aggregationDataGrid.Count - 1].isDeleteButtonEnable = false;
                }
                return aggregationDataGrid;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Checks the rows in the passed collection, which shadows the shared field, and returns
        /// false with message set at the first rule broken. With more than one row, rows 0 and 1
        /// are compared for type, delay-time pairing and priority. Then every row's fields are
        /// checked by its type code "1", "2", "3" or "5"; other codes have no field rules. With one
        /// row, type and priority are checked and priority 2 is refused. Nothing is caught, so a
        /// null text field or an empty collection throws to the caller.
        /// </summary>
        public Boolean GridValidations(ObservableCollection<AggregationDataGrid> aggregationDataGrid, ref string message)
        {
            if (aggregationDataGrid.Count > 1)
            {
                // A type of "-1" counts as not chosen and fails with SetAggregationTypesString.
                if (Utilities.GetAggregationType(aggregationDataGrid[0].selectedAggregationTypes) == (-1).ToString())
                {
                    message = UserMessages.SetAggregationTypesString;
                    return false;
                }
                else if (Utilities.GetAggregationType(aggregationDataGrid[0].selectedAggregationTypes) == Utilities.GetAggregationType(aggregationDataGrid[1].selectedAggregationTypes))
                {
                    // Reached when both rows resolve to the same type, e.g. "2" and "2"; a type
                    // may appear in only one row.
                    message = UserMessages.BothSelectedAggregationTypesString;
                    return false;
                }
                else if (Utilities.GetAggregationType(aggregationDataGrid[1].selectedAggregationTypes) == (-1).ToString())
                {
                    message = UserMessages.SetAggregationTypesString;
                    return false;
                }

                // If row 0's type passes CheckObjectAggregationType, row 1 must be type "3";
                // failing that, if row 1's type passes, row 0 must be "3". Example: row 0 passing
                // the check with row 1 at "2" fails with
                // SetSelectedAggregationTypesDelayTimeString. When neither passes, no pairing rule
                // applies.
                if (Utilities.CheckObjectAggregationType(aggregationDataGrid[0].selectedAggregationTypes.type))
                {
                    if (Utilities.GetAggregationType(aggregationDataGrid[1].selectedAggregationTypes) != 3.ToString())
                    {
                        message = UserMessages.SetSelectedAggregationTypesDelayTimeString;
                        return false;
                    }
                }
                else if (Utilities.CheckObjectAggregationType(aggregationDataGrid[1].selectedAggregationTypes.type))
                {
                    if (Utilities.GetAggregationType(aggregationDataGrid[0].selectedAggregationTypes) != 3.ToString())
                    {
                        message = UserMessages.SetSelectedAggregationTypesDelayTimeFirstRowString;
                        return false;
                    }
                }

                // Priorities must be chosen (not -1) and must differ: two rows both at priority 1
                // fail with BothSetSelectedAggregationPrioritiesString.
                if (aggregationDataGrid[0].selectedAggregationPriorities.priorityNo == -1)
                {
                    message = UserMessages.SetSelectedAggregationPrioritiesString;
                    return false;
                }
                else if (aggregationDataGrid[0].selectedAggregationPriorities.priorityNo == aggregationDataGrid[1].selectedAggregationPriorities.priorityNo)
                {
                    message = UserMessages.BothSetSelectedAggregationPrioritiesString;
                    return false;
                }
                else if (aggregationDataGrid[1].selectedAggregationPriorities.priorityNo == -1)
                {
                    message = UserMessages.SetSelectedAggregationPrioritiesString;
                    return false;
                }

                // Field rules run over every row in the collection, not just the first two
                // compared above.
                foreach (AggregationDataGrid aggregationData in aggregationDataGrid)
                {
                    // Type "1" needs an operator other than id "-1" and a match value that parses
                    // as a double; e.g. "12.5" passes and "abc" fails with the decimal message.
                    if ((1.ToString()) == aggregationData.selectedAggregationTypes.type)
                    {
                        if (aggregationData.selectedAggregationOperators.id == (-1).ToString())
                        {
                            message = UserMessages.SetSelectedAggregationOperatorsString;
                            return false;
                        }

                        // Trim removes only spaces, so text made only of tabs still counts as
                        // filled and then fails the parse.
                        if (!(aggregationData.matchValueWith.Trim(new char[] { ' ' }).Length > 0))
                        {
                            message = UserMessages.SetMatchValueWithValueString;
                            return false;
                        }
                        if (!(aggregationData.matchValueWith.Trim(new char[] { ' ' }).Length < 0))
                        {
                            try
                            {
                                // The parsed value is discarded and only success matters; which
                                // decimal separator is accepted follows the current culture.
                                double parsedMatchValueWith = double.Parse(aggregationData.matchValueWith.Trim(new char[] { ' ' }));
                            }
                            catch (Exception ex)
                            {
                                message = UserMessages.SetMatchValueWithValueDecimalString;
                                return false;
                            }
                        }

                    }
                    // Type "2" needs both percentages filled and parseable; plus is checked before
                    // minus, so its message wins when both are wrong.
                    if ((2.ToString()) == aggregationData.selectedAggregationTypes.type)
                    {
                        if (!(aggregationData.plusPercentage.Trim(new char[] { ' ' }).Length > 0))
                        {
                            message = UserMessages.SetPlusPercentageString;
                            return false;
                        }
                        if (!(aggregationData.plusPercentage.Trim(new char[] { ' ' }).Length < 0))
                        {
                            try
                            {
                                double parsedPlusPercentage = double.Parse(aggregationData.plusPercentage.Trim(new char[] { ' ' }));
                            }
                            catch (Exception ex)
                            {
                                message = UserMessages.SetPlusPercentageDecimalString;
                                return false;
                            }
                        }
                        if (!(aggregationData.minusPercentage.Trim(new char[] { ' ' }).Length > 0))
                        {
                            message = UserMessages.SetMinuPercentageString;
                            return false;
                        }
                        if (!(aggregationData.minusPercentage.Trim(new char[] { ' ' }).Length < 0))
                        {
                            try
                            {
                                double parsedMinusPerecentage = double.Parse(aggregationData.minusPercentage.Trim(new char[] { ' ' }));
                            }
                            catch (Exception ex)
                            {
                                message = UserMessages.SetMinuPercentageDecimalString;
                                return false;
                            }
                        }
                    }
                    // Type "3" needs a delay made only of digits, then a value from 1 to 43200.
                    // Examples: "-5" and "1.5" fail the digit check because '-' and '.' are not
                    // digits, "0" fails the above-zero check, and "43201" fails the upper limit.
                    if ((3.ToString()) == aggregationData.selectedAggregationTypes.type)
                    {
                        if (!(aggregationData.delayTime.Trim(new char[] { ' ' }).Length > 0))
                        {
                            message = UserMessages.SetDelayTimeString;
                            return false;
                        }
                        if (!(aggregationData.delayTime.Trim(new char[] { ' ' }).Length < 0))
                        {
                            Regex containsLetters = new Regex("[^0-9]+");
                            if (containsLetters.IsMatch(aggregationData.delayTime.Trim(new char[] { ' ' }))) {
                                message = UserMessages.SetDelayTimePositiveString;
                                return false;
                            }
                            if (double.Parse(aggregationData.delayTime) <= 0) {
                                message = UserMessages.SetDelayTimePositiveAndGreatedThanOString;
                                return false;
                            }
                            if (double.Parse(aggregationData.delayTime) > 43200)
                            {
                                message = UserMessages.SetDelayTimePositiveAndLessThenString;
                                return false;
                            }
                        }
                    }
                    // Type "5" has the same match value rules as type "1" without the operator
                    // check, using the analog change messages.
                    if ((5.ToString()) == aggregationData.selectedAggregationTypes.type)
                    {
                        if (!(aggregationData.matchValueWith.Trim(new char[] { ' ' }).Length > 0))
                        {
                            message = UserMessages.SetMatchValueWithAnalogChangeValueString;
                            return false;
                        }
                        if (!(aggregationData.matchValueWith.Trim(new char[] { ' ' }).Length < 0))
                        {
                            try
                            {
                                double parsedMatchValueWith = double.Parse(aggregationData.matchValueWith.Trim(new char[] { ' ' }));
                            }
                            catch (Exception ex)
                            {
                                message = UserMessages.SetMatchValueWithAnalogChangeValueDecimalString;
                                return false;
                            }
                        }
                    }
                }
                // Success clears message in this branch.
                message = "";
                return true;
            }
            else
            {
                // One-row branch, also taken by an empty collection, where indexing row 0 throws.
                // It compares the type text directly with "-1" instead of going through
                // GetAggregationType.
                if (aggregationDataGrid[0].selectedAggregationTypes.type == (-1).ToString())
                {
                    message = UserMessages.SetAggregationTypesString;
                    return false;
                }
                else if (aggregationDataGrid[0].selectedAggregationPriorities.priorityNo == -1)
                {
                    message = UserMessages.SetSelectedAggregationPrioritiesString;
                    return false;
                }
                else if (aggregationDataGrid[0].selectedAggregationPriorities.priorityNo == 2)
                {
                    // A single row may not use priority 2; e.g. one row with priority 2 fails with
                    // SetSelectedAggregationPriorities1String.
                    message = UserMessages.SetSelectedAggregationPriorities1String;
                    return false;
                }
                // Same per-type field rules as the two-row branch.
                foreach (AggregationDataGrid aggregationData in aggregationDataGrid)
                {
                    if ((1.ToString()) == aggregationData.selectedAggregationTypes.type)
                    {
                        if (aggregationData.selectedAggregationOperators.id == (-1).ToString())
                        {
                            message = UserMessages.SetSelectedAggregationOperatorsString;
                            return false;
                        }
                        if (!(aggregationData.matchValueWith.Trim(new char[] { ' ' }).Length > 0))
                        {
                            message = UserMessages.SetMatchValueWithValueString;
                            return false;
                        }
                        if (!(aggregationData.matchValueWith.Trim(new char[] { ' ' }).Length < 0))
                        {
                            try
                            {
                                double parsedMatchValueWith = double.Parse(aggregationData.matchValueWith.Trim(new char[] { ' ' }));
                            }
                            catch (Exception ex)
                            {
                                message = UserMessages.SetMatchValueWithValueDecimalString;
                                return false;
                            }
                        }
                    }
                    if ((2.ToString()) == aggregationData.selectedAggregationTypes.type)
                    {
                        if (!(aggregationData.plusPercentage.Trim(new char[] { ' ' }).Length > 0))
                        {
                            message = UserMessages.SetPlusPercentageString;
                            return false;
                        }
                        if (!(aggregationData.plusPercentage.Trim(new char[] { ' ' }).Length < 0))
                        {
                            try
                            {
                                double parsedPlusPercentage = double.Parse(aggregationData.plusPercentage.Trim(new char[] { ' ' }));
                            }
                            catch (Exception ex)
                            {
                                message = UserMessages.SetPlusPercentageDecimalString;
                                return false;
                            }
                        }
                        if (!(aggregationData.minusPercentage.Trim(new char[] { ' ' }).Length > 0))
                        {
                            message = UserMessages.SetMinuPercentageString;
                            return false;
                        }
                        if (!(aggregationData.minusPercentage.Trim(new char[] { ' ' }).Length < 0))
                        {
                            try
                            {
                                double parsedMinusPerecentage = double.Parse(aggregationData.minusPercentage.Trim(new char[] { ' ' }));
                            }
                            catch (Exception ex)
                            {
                                message = UserMessages.SetMinuPercentageDecimalString;
                                return false;
                            }
                        }
                    }
                    if ((3.ToString()) == aggregationData.selectedAggregationTypes.type)
                    {
                        if (!(aggregationData.delayTime.Trim(new char[] { ' ' }).Length > 0))
                        {
                            message = UserMessages.SetDelayTimeString;
                            return false;
                        }
                        if (!(aggregationData.delayTime.Trim(new char[] { ' ' }).Length < 0))
                        {
                            Regex containsLetters = new Regex("[^0-9]+");
                            if (containsLetters.IsMatch(aggregationData.delayTime.Trim(new char[] { ' ' })))
                            {
                                message = UserMessages.SetDelayTimePositiveString;
                                return false;
                            }
                            if (double.Parse(aggregationData.delayTime) <= 0)
                            {
                                message = UserMessages.SetDelayTimePositiveAndGreatedThanOString;
                                return false;
                            }
                            if (double.Parse(aggregationData.delayTime) > 43200)
                            {
                                message = UserMessages.SetDelayTimePositiveAndLessThenString;
                                return false;
                            }
                        }
                    }
                    if ((5.ToString()) == aggregationData.selectedAggregationTypes.type)
                    {
                        if (!(aggregationData.matchValueWith.Trim(new char[] { ' ' }).Length > 0))
                        {
                            message = UserMessages.SetMatchValueWithAnalogChangeValueString;
                            return false;
                        }
                        if (!(aggregationData.matchValueWith.Trim(new char[] { ' ' }).Length < 0))
                        {
                            try
                            {
                                double parsedMatchValueWith = double.Parse(aggregationData.matchValueWith.Trim(new char[] { ' ' }));
                            }
                            catch (Exception ex)
                            {
                                message = UserMessages.SetMatchValueWithAnalogChangeValueDecimalString;
                                return false;
                            }
                        }
                    }
                }
                // Success here leaves message as the caller passed it.
                return true;
            }
        }
        /// <summary>
        /// True only when the object type is analog or multistate, or binary, by the Utilities
        /// checks, and the aggregation type passes CheckObjectAggregationType; both branches apply
        /// the same aggregation check. Any other object type, or any exception, gives false without
        /// logging.
        /// </summary>
        public Boolean CheckTargetObjectType(string type, string aggregationType)
        {
            Boolean isValidType = false;
            try
            {
                if (Utilities.CheckAnalogAndMultistateObjectType(type))
                {
                    if (Utilities.CheckObjectAggregationType(aggregationType))
                    {
                        isValidType = true;
                    }
                }
                else if(Utilities.CheckBinaryObjectType(type))
                {
                    if (Utilities.CheckObjectAggregationType(aggregationType))
                    {
                        isValidType = true;
                    }
                }
                return isValidType;
            }
            catch (Exception ex)
            {
                return isValidType;
            }
        }
        /// <summary>
        /// Turns a row into an Aggregations object: the operator by name, type and delay as int,
        /// the match value and percentages as double, and the priority number as the sequence
        /// number. Null or space-only text becomes 0; e.g. delayTime "" gives 0, type " 3 " gives
        /// 3, and plusPercentage "2.5" gives 2.5. Text that doesn't parse throws out of this
        /// method, since nothing is caught. Every filled field must therefore hold a number, and
        /// the delay must be a whole number for int.Parse.
        /// </summary>
        public Aggregations DesignAggregationClassObject(AggregationDataGrid aggregationData)
        {
            Aggregations aggregations = new Aggregations();
            // BindDataGridPreviousData later picks the operator entry from this stored text
            // through BindAggregationOperator.
            aggregations.aggregationOperator = aggregationData.selectedAggregationOperators.name;
            aggregations.aggregationType = aggregationData.selectedAggregationTypes.type!=null? aggregationData.selectedAggregationTypes.type.Trim(new char[] { ' ' }).Length > 0 ? int.Parse(aggregationData.selectedAggregationTypes.type.Trim(new char[] { ' ' })) : 0 :0;
            aggregations.delayTime = aggregationData.delayTime!=null? aggregationData.delayTime.Trim(new char[] { ' ' }).Length > 0 ? int.Parse(aggregationData.delayTime.Trim(new char[] { ' ' })) : 0 :0;
            aggregations.matchValueWith = aggregationData.matchValueWith!=null? aggregationData.matchValueWith.Trim(new char[] { ' ' }).Length > 0 ? Double.Parse(aggregationData.matchValueWith.Trim(new char[] { ' ' })) : 0 :0;
            aggregations.minusPercentage = aggregationData.minusPercentage != null? aggregationData.minusPercentage.Trim(new char[] { ' ' }).Length > 0 ? Double.Parse(aggregationData.minusPercentage.Trim(new char[] { ' ' })) : 0:0;
            aggregations.plusPercentage = aggregationData.plusPercentage != null? aggregationData.plusPercentage.Trim(new char[] { ' ' }).Length > 0 ? Double.Parse(aggregationData.plusPercentage.Trim(new char[] { ' ' })) : 0:0;
            aggregations.sequenceNumber =  aggregationData.selectedAggregationPriorities.priorityNo;
            return aggregations;
        }        
        /// <summary>
        /// Builds a detached row from the given texts, flags and operator. It gets no id, option
        /// lists, type, priority or button flags, and the shared collection is not touched.
        /// </summary>
        public AggregationDataGrid BindAggregationDropdown(String minusPercentage, Boolean isAnalogChangeValue, Boolean isDalayTime, Boolean isPercentage, Boolean isValue, Boolean isBinaryChangeValue, String plusPercentage,String delayTime, String matchValueWith, AggregationOperator aggregationOperator)
        {
           AggregationDataGrid aggregationDataGridObject = new AggregationDataGrid();
            aggregationDataGridObject.minusPercentage = minusPercentage;
            aggregationDataGridObject.isAnalogChangeValue = isAnalogChangeValue;
            aggregationDataGridObject.isDalayTime = isDalayTime;
            aggregationDataGridObject.isPercentage = isPercentage;
            aggregationDataGridObject.isValue = isValue;
            aggregationDataGridObject.isBinaryChangeValue = isBinaryChangeValue;
            aggregationDataGridObject.plusPercentage = plusPercentage;
            aggregationDataGridObject.delayTime = delayTime;
            aggregationDataGridObject.selectedAggregationOperators = aggregationOperator;
            aggregationDataGridObject.matchValueWith = matchValueWith;
            return aggregationDataGridObject;
        }
    }
}
