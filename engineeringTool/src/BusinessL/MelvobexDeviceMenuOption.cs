/*
 * Shows or hides the entries of a WPF context menu for a node of the MELVOBEX mapping tree, and
 * may relabel one entry. The choice depends on the node kind, its parent, how many items are
 * selected and user settings. The single static method reads state from three places: the
 * EngineeringToolView (selected items, selected containers, current panel), the clicked
 * TreeViewData, and UserDetail. It writes only MenuItem.Visibility and, once, MenuItem.Header, and
 * returns nothing. Entries are matched by the string form of their Tag against ControlTypes names,
 * so each MenuItem these branches reach must carry a non-null Tag.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Views;
using System;
using System.IO.BACnet;
using System.Windows;
using System.Windows.Controls;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Has no fields, so each call depends only on its three arguments and on the static UserDetail
    /// and Utilities helpers it consults. Nothing carries over between calls except the Visibility
    /// and Header values already written onto the menu's own items.
    /// </summary>
    class MelvobexDeviceMenuOption
    {
        /// <summary>
        /// Works on the existing items of contextMenu in place and returns nothing. Node kinds are
        /// told apart by comparing the stored integer type with GetHashCode of the node kind
        /// (CustomEnumOfMelvobexMapping). Each branch first sets a default visibility per item and
        /// then narrows it by Tag, so the order of assignments inside a branch decides the result.
        /// </summary>
        public static void MenuOperations(EngineeringToolView engineeringToolView, ContextMenu contextMenu, TreeViewData treeData)
        {
            // Both parts must hold. First, the node is focused or its isSelected string equals the
            // blue highlight string. Second, the user policy string equals the name of
            // PolicyAction.CONFIG. Otherwise control goes to the final else, which hides every
            // entry. The branches below are tried by node kind in order, and a kind matched by
            // none of them falls to the last else.
            if ((treeData.isFocused || treeData.isSelected == FixStrings.ColorBlueString) && UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString())
            {
                // An object row (9, or 999 as SubContainerAssignView and DeviceTreeViewProcess
                // build it), and its rules depend on the parent node and the selection count.
                if (treeData.property.type == CustomEnumOfMelvobexMapping.MELVOBEX_OBJECT.GetHashCode() || treeData.property.type == CustomEnumOfMelvobexMapping.OBJECTS.GetHashCode())
                {
                    // Read once and reused for every item. Only its type and isSave flag are
                    // consulted below, so those two fields alone tell a saved template parent, an
                    // unsaved template parent and any other parent apart.
                    TreeViewData parentTreeViewData = treeData.parentNode;
                    // Items are changed in place while being enumerated. Only their properties are
                    // written, never the Items collection, so the enumeration itself is not
                    // disturbed.
                    foreach (var treeInfo in contextMenu.Items)
                    {
                        Type t = treeInfo.GetType();
                        // Matching the uppercased runtime type name picks out plain MenuItem
                        // entries. Separators and any other item type, including a subclass of
                        // MenuItem whose type name differs, are left exactly as they were.
                        if (t.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                        {
                            MenuItem mnitem = (treeInfo as MenuItem);
                            if (parentTreeViewData != null)
                            {
                                // Exactly one selected item takes the single-object rules. Zero
                                // selections and two or more both go to the else branch further
                                // down. Each entry of selectedSentinlItemsForMove is read through
                                // its Key, which carries the same TreeViewData fields used on
                                // treeData.
                                if (engineeringToolView.selectedSentinlItemsForMove.Count == 1)
                                {
                                    // Starts visible so that, under a non-template parent, any tag
                                    // not handled below keeps showing. The template-parent
                                    // sub-branches collapse it again before checking tags.
                                    mnitem.Visibility = Visibility.Visible;

                                    // A saved template parent hides every entry, so a single
                                    // object under a saved template gets an empty menu.
                                    if (parentTreeViewData.property.type == CustomEnumOfMelvobexMapping.TEMPLATE.GetHashCode() && parentTreeViewData.property.isSave)
                                    {
                                        mnitem.Visibility = Visibility.Collapsed;
                                    }
                                    else if (parentTreeViewData.property.type == CustomEnumOfMelvobexMapping.TEMPLATE.GetHashCode() && !parentTreeViewData.property.isSave)
                                    {
                                        // Under an unsaved template parent, only the tags handled
                                        // below can come back. Any other tag, including
                                        // MELVOBEX_ASSIGN_IN_CONTAINER, stays collapsed.
                                        mnitem.Visibility = Visibility.Collapsed;

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_RENAME_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Visible;
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ADD_AGGREGATION_OBJECT.ToString())
                                        {
                                            // Here the object type is judged by
                                            // Utilities.CheckObjectType on the enum name, not by
                                            // the explicit type lists used in the other branches.
                                            // The accepted set is whatever that helper accepts.
                                            if (Utilities.CheckObjectType(treeData.objectProperty.type.ToString()))
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                            }
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_AGGREGATION_OBJECT.ToString())
                                        {
                                            if (Utilities.CheckObjectType(treeData.objectProperty.type.ToString()))
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                                // Made visible first, then hidden again when
                                                // CheckAggregationCount returns 0. An accepted
                                                // object with no aggregations therefore offers
                                                // adding but not deleting.
                                                if (Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                                {
                                                    mnitem.Visibility = Visibility.Collapsed;
                                                }
                                            }
                                        }                                        

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ASSIGN_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;
                                            // Assigning an energy type depends only on the energy
                                            // unit rate setting, not on the object. With the
                                            // setting off the entry stays hidden.
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                            }
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;
                                            // The order of the && terms matters:
                                            // energyUnitRateConversion is tested for null before
                                            // energyType is trimmed, and energyType must itself be
                                            // non-null whenever the conversion exists. A value of
                                            // only spaces trims to length 0, so an energyType of "
                                            // " keeps the entry hidden.
                                            if (UserDetail.GetIncludeEnergyUnitRates() && treeData.energyUnitRateConversion != null && treeData.energyUnitRateConversion.energyType.Trim().Length > 0)
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                            }
                                        }

                                        // Assigning a unit is offered for every single object
                                        // here, whether or not a unit is already set.
                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ASSIGN_UNIT_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Visible;
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_UNIT_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;

                                            // Both ids must be non-blank after trimming, and both
                                            // must be non-null once objectUnit exists. An
                                            // objectUnit with a category but an empty unitId
                                            // leaves deletion hidden.
                                            if (treeData.objectUnit != null && treeData.objectUnit.unitCategoryId.Trim().Length > 0 && treeData.objectUnit.unitId.Trim().Length > 0)
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                            }
                                        }

                                        // Deleting the object is offered unconditionally here;
                                        // unlike the non-template sub-branch, templateClientId is
                                        // not consulted.
                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Visible;
                                        }
                                    }
                                    else
                                    {                                        
                                        // The parent is of any kind other than TEMPLATE. Every
                                        // item is still visible from the default above, so the
                                        // checks below only narrow it, and tags not named here
                                        // stay shown.
                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_RENAME_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Visible;
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ADD_AGGREGATION_OBJECT.ToString()
                                            || mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_AGGREGATION_OBJECT.ToString())
                                        {
                                            // Ten BACnet object types qualify, compared by enum
                                            // name: analog, binary and multi-state input, output
                                            // and value, plus schedule. For example, an
                                            // OBJECT_SCHEDULE with no aggregations shows add but
                                            // not delete. Any type outside the list hides both
                                            // entries through the else below.
                                            if (treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_SCHEDULE.ToString())
                                            {
                                                if(mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ADD_AGGREGATION_OBJECT.ToString())
                                                {
                                                    mnitem.Visibility = Visibility.Visible;
                                                }
                                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_AGGREGATION_OBJECT.ToString())
                                                {
                                                    mnitem.Visibility = Visibility.Visible;
                                                    if (Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                                    {
                                                        mnitem.Visibility = Visibility.Collapsed;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Both aggregation entries share this else, so for
                                                // an unlisted type neither add nor delete is
                                                // offered.
                                                mnitem.Visibility = Visibility.Collapsed;
                                            }
                                        }

                                        // Same rule as in the template sub-branch: only the energy
                                        // unit rate setting decides.
                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ASSIGN_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                            }
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;
                                            // The nested form gives the same result as the single
                                            // combined condition used elsewhere: setting on,
                                            // conversion present, energyType non-blank.
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                if (treeData.energyUnitRateConversion != null && treeData.energyUnitRateConversion.energyType.Trim().Length > 0)
                                                {
                                                    mnitem.Visibility = Visibility.Visible;
                                                }
                                            }
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ASSIGN_UNIT_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Visible;
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_UNIT_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;

                                            if(treeData.objectUnit != null && treeData.objectUnit.unitCategoryId.Trim().Length > 0 && treeData.objectUnit.unitId.Trim().Length > 0)
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                            }
                                        }

                                        // Shown at this point, but the templateClientId check at
                                        // the end of the loop body can still hide it.
                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Visible;
                                        }

                                        // Only this sub-branch handles this tag. Its header is
                                        // rewritten to match the panel currently shown before it
                                        // is made visible.
                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ASSIGN_IN_CONTAINER.ToString())
                                        {
                                            // DeviceMelvobexPanelView is an int compared with the
                                            // enum members' hash codes. When it matches neither
                                            // the group view nor the category view, Header keeps
                                            // whatever text it already had.
                                            if (engineeringToolView.DeviceMelvobexPanelView == PanelChange.MelvobexDeviceGroupView.GetHashCode())
                                            {
                                                mnitem.Header = FixStrings.ASSIGN_IN_GROUP;
                                            }

                                            if (engineeringToolView.DeviceMelvobexPanelView == PanelChange.MelvobexDeviceCategoryView.GetHashCode())
                                            {
                                                mnitem.Header = FixStrings.ASSIGN_IN_CATEGORY;
                                            }

                                            mnitem.Visibility = Visibility.Visible;
                                        }

                                        // Runs for every item after its tag checks, whatever the
                                        // tag. Any non-empty templateClientId on the clicked
                                        // object therefore hides the whole menu, and null counts
                                        // as empty through the coalescing. Coming last is what
                                        // lets it override the Visible values set above.
                                        if ((treeData.property.templateClientId ?? string.Empty).Length > 0)
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;
                                        }
                                    }
                                }
                                else
                                {
                                    // Reached with zero or several selected items. The two
                                    // template-parent cases here look only at the clicked
                                    // treeData, while the non-template case further down walks the
                                    // whole selection.
                                    if (parentTreeViewData.property.type == CustomEnumOfMelvobexMapping.TEMPLATE.GetHashCode() && parentTreeViewData.property.isSave)
                                    {
                                        mnitem.Visibility = Visibility.Collapsed;
                                    }
                                    else if (parentTreeViewData.property.type == CustomEnumOfMelvobexMapping.TEMPLATE.GetHashCode() && !parentTreeViewData.property.isSave)
                                    {
                                        // Rename and assign-in-container are not handled here, so
                                        // those entries stay hidden whenever the selection count
                                        // is not one.
                                        mnitem.Visibility = Visibility.Collapsed;

                                        // Nine types qualify here: the analog, binary and
                                        // multi-state inputs, outputs and values, without
                                        // OBJECT_SCHEDULE. The same list is tested again
                                        // separately for the delete entry below.
                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ADD_AGGREGATION_OBJECT.ToString())
                                        {
                                            if (treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString())
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                            }
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_AGGREGATION_OBJECT.ToString())
                                        {
                                            if (treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString()
                                            || treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString())
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                                // The clicked object's aggregations decide, not
                                                // those of the other selected items.
                                                if (Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                                {
                                                    mnitem.Visibility = Visibility.Collapsed;
                                                }
                                            }
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ASSIGN_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                            }
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;
                                            if (UserDetail.GetIncludeEnergyUnitRates() && treeData.energyUnitRateConversion != null
                                                && treeData.energyUnitRateConversion.energyType.Trim().Length > 0)
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                            }
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ASSIGN_UNIT_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Visible;
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_UNIT_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;

                                            if (treeData.objectUnit != null && treeData.objectUnit.unitCategoryId.Trim().Length > 0 && treeData.objectUnit.unitId.Trim().Length > 0)
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                            }
                                        }

                                        // As in the single-selection template case, deletion is
                                        // offered without any templateClientId check.
                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        // Non-template parent with zero or several selected items.
                                        // Every entry starts hidden, and each tag below turns
                                        // visible if at least one selected item qualifies. With no
                                        // selected items the loops do not run, so only assign
                                        // energy type (when enabled), assign unit and delete
                                        // object can show.
                                        mnitem.Visibility = Visibility.Collapsed;

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ADD_AGGREGATION_OBJECT.ToString())
                                        {
                                            // Only six types count here: the analog and binary
                                            // inputs, outputs and values. Multi-state and schedule
                                            // objects never enable it. Selecting one analog input
                                            // and one multi-state value, for example, shows the
                                            // entry because of the analog input.
                                            foreach (var selectedItem in engineeringToolView.selectedSentinlItemsForMove)
                                            {
                                                if (selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString()
                                                || selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString()
                                                || selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString()
                                                || selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString()
                                                || selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString()
                                                || selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString())
                                                {
                                                    mnitem.Visibility = Visibility.Visible;
                                                }
                                            }                                            
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_AGGREGATION_OBJECT.ToString())
                                        {
                                            foreach (var selectedItem in engineeringToolView.selectedSentinlItemsForMove)
                                            {
                                                if (selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString()
                                                || selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString()
                                                || selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString()
                                                || selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString()
                                                || selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString()
                                                || selectedItem.Key.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString())
                                                {
                                                    // A null aggregations collection is skipped before
                                                    // counting. The entry shows once any qualifying
                                                    // selected item has a count above zero, and nothing
                                                    // in the loop hides it again.
                                                    if(selectedItem.Key.aggregations != null)
                                                    {
                                                        if(Utilities.CheckAggregationCount(selectedItem.Key.aggregations) > 0)
                                                        {
                                                            mnitem.Visibility = Visibility.Visible;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Depends only on the energy unit rate setting, not on the
                                        // selected items.
                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ASSIGN_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                mnitem.Visibility = Visibility.Visible;
                                            }
                                        }

                                        // No collapse is written here because the default at the
                                        // start of this sub-branch already hid the entry. With the
                                        // setting off, or with no selected item holding a
                                        // non-blank energyType, it stays hidden.
                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                foreach (var selectedItem in engineeringToolView.selectedSentinlItemsForMove)
                                                {
                                                    if (selectedItem.Key.energyUnitRateConversion != null && selectedItem.Key.energyUnitRateConversion.energyType.Trim().Length > 0)
                                                    {
                                                        mnitem.Visibility = Visibility.Visible;
                                                    }
                                                }
                                            }
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ASSIGN_UNIT_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Visible;
                                        }

                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_UNIT_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;

                                            // One selected item with both unit ids non-blank is
                                            // enough to show deletion of units.
                                            foreach (var selectedItem in engineeringToolView.selectedSentinlItemsForMove)
                                            {
                                                if (selectedItem.Key.objectUnit != null && selectedItem.Key.objectUnit.unitCategoryId.Trim().Length > 0 && selectedItem.Key.objectUnit.unitId.Trim().Length > 0)
                                                {
                                                    mnitem.Visibility = Visibility.Visible;
                                                }
                                            }
                                        }

                                        // The opposite pattern to the tags above: visible by
                                        // default, then hidden if any selected item carries a
                                        // non-empty templateClientId. Three selected objects of
                                        // which only one has a templateClientId hide the entry.
                                        if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_OBJECT.ToString())
                                        {
                                            mnitem.Visibility = Visibility.Visible;
                                            foreach (var selectedItem in engineeringToolView.selectedSentinlItemsForMove)
                                            {
                                                if ((selectedItem.Key.property.templateClientId ?? string.Empty).Length > 0)
                                                {
                                                    mnitem.Visibility = Visibility.Collapsed;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // This runs for every item, so a MELVOBEX node without a parent
                                // shows an empty menu.
                                mnitem.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }
                else if (treeData.property.type == CustomEnumOfMelvobexMapping.TEMPLATE.GetHashCode())
                {
                    // Template node: the parent is not looked at. The rules depend only on the
                    // selection count, the template's isSave flag, its children and its
                    // aggregations.
                    foreach (var treeInfo in contextMenu.Items)
                    {
                        Type t = treeInfo.GetType();
                        if (t.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                        {
                            MenuItem mnitem = (treeInfo as MenuItem);
                            // With two or more selected items only copying is offered; with one or
                            // none the single-template rules below apply.
                            if(engineeringToolView.selectedSentinlItemsForMove.Count > 1)
                            {
                                mnitem.Visibility = Visibility.Collapsed;
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_COPY_CONTAINER_TEMPLATE.ToString())
                                {
                                    mnitem.Visibility = Visibility.Visible;
                                }
                            }
                            else
                            {
                                // Every entry starts hidden, so any tag not handled below never
                                // shows on a template here.
                                mnitem.Visibility = Visibility.Collapsed;
                                // Rename, add aggregation and properties share one pattern: shown
                                // for an unsaved template and hidden once isSave is true.
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_RENAME_TEMPLATE.ToString())
                                {
                                    mnitem.Visibility = Visibility.Visible;
                                    if (treeData.property.isSave)
                                    {
                                        mnitem.Visibility = Visibility.Collapsed;
                                    }
                                }
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_ADD_AGGREGATION_TEMPLATE.ToString())
                                {
                                    mnitem.Visibility = Visibility.Visible;
                                    if (treeData.property.isSave)
                                    {
                                        mnitem.Visibility = Visibility.Collapsed;
                                    }
                                }
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_AGGREGATION_TEMPLATE.ToString())
                                {
                                    if (treeData.property.isSave)
                                    {
                                        mnitem.Visibility = Visibility.Collapsed;
                                    }
                                    else
                                    {
                                        mnitem.Visibility = Visibility.Visible;
                                        // The fresh TreeViewData passed in is replaced by the
                                        // return value, and only its aggregations are read. The
                                        // entry is hidden only when both the child result and the
                                        // template itself report 0, so aggregations on either side
                                        // keep it visible.
                                        TreeViewData aggregationTreeData = new TreeViewData();
                                        aggregationTreeData = Utilities.CheckAggregationOnChildItemInMapping(treeData.childNodes, aggregationTreeData);

                                        if (Utilities.CheckAggregationCount(aggregationTreeData.aggregations) == 0
                                            && Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;
                                        }
                                    }
                                }
                                // Saving needs at least one child node and an unsaved template; a
                                // template without children hides it whether saved or not.
                                // childNodes must be non-null here.
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_SAVE_TEMPLATE.ToString())
                                {
                                    if (treeData.childNodes.Count > 0)
                                    {
                                        if (treeData.property.isSave)
                                        {
                                            mnitem.Visibility = Visibility.Collapsed;
                                        }
                                        else
                                        {
                                            mnitem.Visibility = Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        mnitem.Visibility = Visibility.Collapsed;
                                    }
                                }
                                // Setting a default aggregation category is never offered on a
                                // template node.
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_SET_DEFAULT_AGGREGATION_CATEGORY.ToString())
                                {
                                    mnitem.Visibility = Visibility.Collapsed;
                                }
                                // Copying mirrors saving: it is offered only once the template is
                                // saved.
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_COPY_CONTAINER_TEMPLATE.ToString())
                                {
                                    if (treeData.property.isSave)
                                    {
                                        mnitem.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        mnitem.Visibility = Visibility.Collapsed;
                                    }
                                }
                                // Both outcomes are Visible, so deletion is offered for any
                                // template with one or no selected items.
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_TEMPLATE.ToString())
                                {
                                    if (treeData.property.isSave)
                                    {
                                        mnitem.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        mnitem.Visibility = Visibility.Visible;
                                    }
                                }
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_PROPERTIES.ToString())
                                {
                                    mnitem.Visibility = Visibility.Visible;
                                    if (treeData.property.isSave)
                                    {
                                        mnitem.Visibility = Visibility.Collapsed;
                                    }
                                }
                            } 
                        }
                    }
                }
                else if (treeData.property.type == CustomEnumOfMelvobexMapping.MELVOBEX_DEVICE.GetHashCode())
                {
                    // Device node: no selection-count or parent rules apply. Every entry starts
                    // visible and only the two tags below can be hidden.
                    foreach (var treeInfo in contextMenu.Items)
                    {
                        Type t = treeInfo.GetType();
                        if (t.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                        {
                            MenuItem mnitem = (treeInfo as MenuItem);
                            mnitem.Visibility = Visibility.Visible;
                            // Same two-source aggregation test as on templates: hidden only when
                            // neither the child result nor the device itself has aggregations.
                            if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_AGGREGATION_DEVICE.ToString())
                            {
                                TreeViewData aggregationTreeData = new TreeViewData();
                                aggregationTreeData = Utilities.CheckAggregationOnChildItemInMapping(treeData.childNodes, aggregationTreeData);

                                if (Utilities.CheckAggregationCount(aggregationTreeData.aggregations) == 0
                                    && Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                {
                                    mnitem.Visibility = Visibility.Collapsed;
                                }
                            }
                            // Pasting is offered only while engineeringToolView.selectedContainers
                            // holds at least one entry.
                            if(mnitem.Tag.ToString() == ControlTypes.MELVOBEX_PAST_CONTAINER_DEVICE.ToString())
                            {
                                mnitem.Visibility = Visibility.Collapsed;
                                if(engineeringToolView.selectedContainers.Count > 0)
                                {
                                    mnitem.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                }
                else if (treeData.property.type == CustomEnumOfMelvobexMapping.TEMPLATE_CATEGORY.GetHashCode())
                {
                    // Template category node: everything is visible except where the two tags
                    // below say otherwise, and the selection count is not consulted.
                    foreach (var treeInfo in contextMenu.Items)
                    {
                        Type t = treeInfo.GetType();
                        if (t.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                        {
                            MenuItem mnitem = (treeInfo as MenuItem);
                            mnitem.Visibility = Visibility.Visible;
                            if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_AGGREGATION_TEMPLATECONTAINER.ToString())
                            {
                                TreeViewData aggregationTreeData = new TreeViewData();
                                aggregationTreeData = Utilities.CheckAggregationOnChildItemInMapping(treeData.childNodes, aggregationTreeData);

                                if (Utilities.CheckAggregationCount(aggregationTreeData.aggregations) == 0
                                    && Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                {
                                    mnitem.Visibility = Visibility.Collapsed;
                                }
                            }
                            // Setting a default aggregation depends only on the node's own
                            // aggregations, not on its children: a count above 0 shows it.
                            if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_SET_DEFAULT_AGGREGATION_TEMPLATECONTAINER.ToString())
                            {
                                mnitem.Visibility = Visibility.Collapsed;
                                if (Utilities.CheckAggregationCount(treeData.aggregations) > 0)
                                {
                                    mnitem.Visibility = Visibility.Visible;
                                }
                            }
                        }
                    }
                }
                else if (treeData.property.type == CustomEnumOfMelvobexMapping.CATEGORY.GetHashCode() || treeData.property.type == CustomEnumOfMelvobexMapping.GROUP_CATEGORY.GetHashCode())
                {
                    // Category and group category nodes share one set of rules.
                    foreach (var treeInfo in contextMenu.Items)
                    {
                        Type t = treeInfo.GetType();
                        if (t.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                        {
                            MenuItem mnitem = (treeInfo as MenuItem);
                            mnitem.Visibility = Visibility.Visible;
                            // Visible by default, but two or more selected items hide everything
                            // except copying the container category.
                            if (engineeringToolView.selectedSentinlItemsForMove.Count > 1)
                            {
                                mnitem.Visibility = Visibility.Collapsed;
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_COPY_CONTAINER_CATEGORY.ToString())
                                {
                                    mnitem.Visibility = Visibility.Visible;
                                }
                            }
                            else
                            {
                                // With one or no selected item, all entries stay visible except
                                // these three tags, each with its own condition.
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_AGGREGATION_CATEGORY.ToString())
                                {
                                    TreeViewData aggregationTreeData = new TreeViewData();
                                    aggregationTreeData = Utilities.CheckAggregationOnChildItemInMapping(treeData.childNodes, aggregationTreeData);

                                    if (Utilities.CheckAggregationCount(aggregationTreeData.aggregations) == 0
                                        && Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                    {
                                        mnitem.Visibility = Visibility.Collapsed;
                                    }
                                }
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_SET_DEFAULT_AGGREGATION_CATEGORY.ToString())
                                {
                                    mnitem.Visibility = Visibility.Collapsed;
                                    if (Utilities.CheckAggregationCount(treeData.aggregations) > 0)
                                    {
                                        mnitem.Visibility = Visibility.Visible;
                                    }
                                }

                                // Same paste rule as on device nodes: at least one selected
                                // container is needed.
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_PAST_CONTAINER_CATEGORY.ToString())
                                {
                                    mnitem.Visibility = Visibility.Collapsed;
                                    if (engineeringToolView.selectedContainers.Count > 0)
                                    {
                                        mnitem.Visibility = Visibility.Visible;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Any node kind not matched above lands here and gets the meter rules. A kind
                    // added later without its own branch would therefore get these rules too.
                    foreach (var treeInfo in contextMenu.Items)
                    {
                        Type t = treeInfo.GetType();
                        if (t.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                        {
                            MenuItem mnitem = (treeInfo as MenuItem);
                            mnitem.Visibility = Visibility.Visible;
                            // Mirrors the category branch: several selected items leave only
                            // copying the meter container.
                            if (engineeringToolView.selectedSentinlItemsForMove.Count > 1)
                            {
                                mnitem.Visibility = Visibility.Collapsed;
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_COPY_CONTAINER_METER.ToString())
                                {
                                    mnitem.Visibility = Visibility.Visible;
                                }
                            }
                            else
                            {
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_DELETE_AGGREGATION_METER.ToString())
                                {
                                    TreeViewData aggregationTreeData = new TreeViewData();
                                    // Same two-source test as elsewhere: deletion stays visible if
                                    // either the child result or the node itself has aggregations.
                                    aggregationTreeData = Utilities.CheckAggregationOnChildItemInMapping(treeData.childNodes, aggregationTreeData);

                                    if (Utilities.CheckAggregationCount(aggregationTreeData.aggregations) == 0
                                        && Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                    {
                                        mnitem.Visibility = Visibility.Collapsed;
                                    }
                                }
                                if (mnitem.Tag.ToString() == ControlTypes.MELVOBEX_SET_DEFAULT_AGGREGATION_METER.ToString())
                                {
                                    // As on categories, a default aggregation can be set only when
                                    // the node's own aggregation count is above 0.
                                    mnitem.Visibility = Visibility.Collapsed;
                                    if (Utilities.CheckAggregationCount(treeData.aggregations) > 0)
                                    {
                                        mnitem.Visibility = Visibility.Visible;
                                    }
                                }
                            }                            
                        }
                    }
                }
            }
            else
            {
                // Without focus or blue highlight, or without the CONFIG policy, every entry is
                // hidden. Unlike the branches above, this loop does not filter by type name; every
                // entry in Items is cast to MenuItem and entries that are not MenuItem are skipped.
                foreach (var treeInfo in contextMenu.Items)
                {
                    Type t = treeInfo.GetType();
                    MenuItem mnitem = (treeInfo as MenuItem);
                    if (mnitem != null)
                    {
                        mnitem.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }
    }
}
