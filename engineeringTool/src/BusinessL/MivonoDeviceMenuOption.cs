/*
 * Decides which entries of a tree node's context menu are shown or collapsed, and for one entry
 * which header it carries. MenuOperations first requires the node to be focused or marked
 * selected, and the user's policy to be CONFIG. If either check fails, it collapses every entry.
 * Otherwise it branches on the node's numeric type code and walks the menu's items. It matches
 * each MenuItem by the enum name in its Tag and sets Visibility from the node's saved flag,
 * aggregations, unit, energy type and object properties, and from the view's shared selection
 * collections. For object nodes it then hands each MenuItem to MenuObjectIcon, which can still
 * change the two icon entries after the other rules have run.
 */
using System;
using System.Collections.Generic;
using engineeringTool.Models;
using System.Windows.Controls;
using engineeringTool.Entities;
using System.IO.BACnet;
using engineeringTool.Views;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Keeps no state of its own: both methods are static and write their results straight into
    /// each MenuItem's Visibility, and in one case its Header. Inputs come from the node, the view
    /// and static helpers such as UserDetail and Utilities.
    /// </summary>
    public class MivonoDeviceMenuOption
    {
        /// <summary>
        /// Type code of a node whose menu is built by the per-object rules; those rules also look
        /// at whether the parent node carries TemplateNodeType.
        /// </summary>
        private const long ObjectNodeType = 9;
        /// <summary>
        /// Type code used twice: as the clicked node's own type it selects the template menu, and
        /// as the parent's type in the object branch it makes the parent's isSave flag decide how
        /// much of the object's menu appears.
        /// </summary>
        private const long TemplateNodeType = 7;
        /// <summary>
        /// Type code selecting the container menu, where every entry is visible except as narrowed
        /// by the aggregation-delete, paste and create-template rules.
        /// </summary>
        private const long TemplateContainerNodeType = 5;
        /// <summary>
        /// Type code selecting the aggregations container menu; like the other codes it is compared
        /// with property.type by exact equality only.
        /// </summary>
        private const long AggregationsTemplateContainerNodeType = 99;
        /// <summary>
        /// Type code selecting the category container menu; any type code that equals none of these
        /// five constants falls to the final branch, which handles the entries whose tags end in
        /// METER.
        /// </summary>
        private const long CategoryTemplateContainerNodeType = 6;

        /// <summary>
        /// Sets the Visibility of the entries in contextMenu for the node treeData. The guard needs
        /// an interaction state (isFocused, or isSelected equal to FixStrings.ColorBlueString) and
        /// a policy string equal to the CONFIG enum name; failing either collapses every item.
        /// After the guard exactly one branch runs, picked by treeData.property.type. Inside the
        /// branches only items whose runtime type name upper-cases to MENUITEM are touched, so
        /// items of other types keep their current Visibility. Each touched MenuItem needs a
        /// non-null Tag, since every rule compares Tag.ToString() with a ControlTypes name.
        /// </summary>
        public static void MenuOperations(EngineeringToolView engineeringToolView, ContextMenu contextMenu, TreeViewData treeData)
        {
            /* Check For Focus */
            if ((treeData.isFocused || treeData.isSelected== FixStrings.ColorBlueString) && UserDetail.GetUserPolicy() == PolicyAction.CONFIG.ToString())
            {
                // Object node branch. The outcome depends on the parent node and on how many
                // entries the view holds in selectedSentinlItemsForMove, a dictionary keyed by
                // TreeViewData that several rules below iterate.
                if (treeData.property.type == ObjectNodeType)
                {
                    // The parent decides whether the object sits under a template; with no parent,
                    // every MenuItem is collapsed further down and MenuObjectIcon is not called.
                    var parentNode = treeData.parentNode;                    
                    foreach (var item in contextMenu.Items)
                    {
                        // Matching on the type name instead of using a type test means a subclass
                        // of MenuItem, whose Name differs, is skipped just as a Separator is.
                        var iType = item.GetType();
                        if (iType.Name.ToUpper()== ControlTypes.MENUITEM.ToString())
                        {
                            // The name test above makes this cast succeed, so curTab is not null
                            // inside the block.
                            var curTab = item as MenuItem;
                            if (parentNode != null)
                            {
                                // Exactly one selected entry: every rule reads the clicked node
                                // itself. Any other count, including zero, goes to the
                                // multi-selection rules further down, several of which read the
                                // dictionary's keys instead.
                                if (engineeringToolView.selectedSentinlItemsForMove.Count == 1)
                                {
                                    // Default for the single-selection case. Under a non-template
                                    // parent, an entry that no rule below mentions stays visible
                                    // because of this line; under a template parent the next steps
                                    // overwrite it at once.
                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                    // A saved template parent hides the whole menu for its
                                    // objects; only MenuObjectIcon, run after this block, can show
                                    // the icon entries again.
                                    if (parentNode.property.type == TemplateNodeType && parentNode.property.isSave)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    }else if (parentNode.property.type == TemplateNodeType && !parentNode.property.isSave)
                                    {
                                        // Unsaved template parent: start from collapsed so only
                                        // the tags named below can appear; min/max, increment,
                                        // decimal, read-only and container entries are not handled
                                        // here and therefore stay hidden.
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                        // Rename is offered under an unsaved template for any
                                        // object type.
                                        if(curTab.Tag.ToString()== ControlTypes.MIVONO_RENAME_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        // Adding an aggregation is limited to nine BACnet object
                                        // types, compared by enum name: the analog, binary and
                                        // multi-state inputs, outputs and values. An
                                        // OBJECT_ANALOG_INPUT object shows the entry; any other
                                        // type leaves it collapsed from the step above.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ADD_AGGREGATION_OBJECT.ToString())
                                        {
                                            if (treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString()
                                                )
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        // Deleting an aggregation needs the same nine types plus a
                                        // non-zero result from Utilities.CheckAggregationCount for
                                        // the node's aggregations.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_AGGREGATION_OBJECT.ToString())
                                        {
                                            if (treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString()
                                                )
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                                // Visible is set first and withdrawn here, so an
                                                // object of an allowed type whose count comes back
                                                // as zero still ends up collapsed.
                                                if (Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                                {
                                                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                                                }
                                            }
                                        }
                                        // The energy-type entry depends only on the user-level
                                        // switch returned by UserDetail.GetIncludeEnergyUnitRates,
                                        // not on the object.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        // Removing an energy type needs the switch on and an
                                        // assigned energyType that is not blank; because of Trim,
                                        // a value of only spaces counts as absent.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            // The null test on energyUnitRateConversion comes
                                            // first in the && chain, so energyType is only read
                                            // when a conversion object exists.
                                            if (UserDetail.GetIncludeEnergyUnitRates() && treeData.energyUnitRateConversion != null && treeData.energyUnitRateConversion.energyType.Trim().Length > 0)
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        // Assigning a unit is always offered here, whether or not
                                        // a unit is already set.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_UNIT_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        // Removing a unit needs both unitCategoryId and unitId to
                                        // be non-blank after trimming; for example, a unit with a
                                        // category but an empty unitId keeps this entry collapsed.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_UNIT_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (treeData.objectUnit != null && treeData.objectUnit.unitCategoryId.Trim().Length > 0 && treeData.objectUnit.unitId.Trim().Length > 0)
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        // Deleting the object is always offered under an unsaved
                                        // template parent.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                    }
                                    else
                                    {                                        
                                        // Parent is not a template. Every entry starts visible
                                        // from the default set above, so the rules here mainly
                                        // collapse entries or confirm them; the Visible for rename
                                        // repeats that default.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_RENAME_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        // Add and delete aggregation share one test over the nine
                                        // BACnet object types; an object outside that list
                                        // collapses both entries in the else part.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ADD_AGGREGATION_OBJECT.ToString() || curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_AGGREGATION_OBJECT.ToString())
                                        {
                                            if (treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString()
                                                )
                                            {
                                                // Within the allowed types, add is always shown.
                                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_ADD_AGGREGATION_OBJECT.ToString())
                                                {
                                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                                }
                                                // Delete is shown only when the node's aggregation
                                                // count is non-zero, the same rule as under an
                                                // unsaved template.
                                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_AGGREGATION_OBJECT.ToString())
                                                {
                                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                                    if (Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                                    {
                                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Needed in this branch because, unlike the template
                                                // case, the entry started out Visible.
                                                curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            }
                                        }
                                        // Same energy switch rule as before; the explicit
                                        // Collapsed matters because the entry began Visible.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        // Nested form of the earlier rule: the switch must be on
                                        // and a non-blank energyType must be assigned.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                if (treeData.energyUnitRateConversion != null && treeData.energyUnitRateConversion.energyType.Trim().Length > 0)
                                                {
                                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                                }
                                            }
                                        }
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_UNIT_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        // Same non-blank category and unit requirement as
                                        // elsewhere; in this branch a null unitCategoryId is also
                                        // treated as absent.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_UNIT_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (treeData.objectUnit != null && treeData.objectUnit.unitCategoryId != null && treeData.objectUnit.unitCategoryId.Trim().Length > 0 && treeData.objectUnit.unitId.Trim().Length > 0)
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        // Deleting is allowed at this point, but the
                                        // templateClientId check at the end of this branch can
                                        // still hide it.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        // Min/max values apply only to analog input, output and
                                        // value objects; a binary or multi-state object gets this
                                        // entry collapsed.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_MINMAX_VALUE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                            if (treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString()
                                               )
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                            else
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            }
                                        }
                                        // Increment, decimal-place and read-only assignment have
                                        // no type restriction and stay visible for every object
                                        // type.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_INCREMENT_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_DECIMAL_VALUE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_ISREADONLY_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        // Removing min/max needs both bMaxValue and bMinValue to
                                        // be strictly positive. For example, min 0 and max 100
                                        // fails the test, and the entry stays collapsed.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_MINMAX_VALUE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (treeData.objectProperty != null && treeData.objectProperty.bMaxValue > 0 && treeData.objectProperty.bMinValue > 0)
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        // Increment and decimal place are held as strings; each
                                        // delete entry shows only when its string is non-null and
                                        // not blank after trimming.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_INCREMENT_VALUE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (treeData.objectProperty != null && treeData.objectProperty.bIncrement != null && treeData.objectProperty.bIncrement.Trim().Length > 0)
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_DECIMAL_VALUE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (treeData.objectProperty != null && treeData.objectProperty.bDecimalplace != null && treeData.objectProperty.bDecimalplace.Trim().Length > 0)
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        // The read-only delete entry shows only when bIsReadable
                                        // is true.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_ASSIGN_ISREADONLY_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (treeData.objectProperty != null && treeData.objectProperty.bIsReadable == true)
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        // The container-assign entry is always shown in this
                                        // branch; its header text follows the panel the view
                                        // currently shows.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_IN_CONTAINER.ToString())
                                        {
                                            // DeviceMivonoPanelView is compared with the hash
                                            // codes of the PanelChange members. If it matches
                                            // neither the group view nor the category view, the
                                            // Header keeps whatever text it already had.
                                            if (engineeringToolView.DeviceMivonoPanelView == PanelChange.MivonoDeviceGroupView.GetHashCode())
                                            {
                                                curTab.Header = FixStrings.ASSIGN_IN_GROUP;
                                            }
                                            if (engineeringToolView.DeviceMivonoPanelView == PanelChange.MivonoDeviceCategoryView.GetHashCode())
                                            {
                                                curTab.Header = FixStrings.ASSIGN_IN_CATEGORY;
                                            }
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        // Applies to every MenuItem, not to one tag, and runs
                                        // after all the rules above. An object whose
                                        // templateClientId has any length above zero gets its
                                        // whole menu collapsed; a null id is treated as empty and
                                        // hides nothing. Only MenuObjectIcon, called afterwards,
                                        // can bring back the icon entries.
                                        if ((treeData.property.templateClientId != null? treeData.property.templateClientId:string.Empty).Length > 0)
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                        }
                                    }
                                }
                                else
                                {
                                    // Multi-selection (any count other than one): a saved template
                                    // parent again hides every entry.
                                    if (parentNode.property.type == TemplateNodeType && parentNode.property.isSave)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                    else if (parentNode.property.type == TemplateNodeType && !parentNode.property.isSave)
                                    {
                                        // Unsaved template parent with a count other than one. The
                                        // rules repeat the single-selection ones but still read
                                        // the clicked node treeData, not the selected keys. Rename
                                        // is not among them, so it stays collapsed.
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                        // Same nine-type rule for adding an aggregation as in the
                                        // single-selection case.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ADD_AGGREGATION_OBJECT.ToString())
                                        {
                                            if (treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString()
                                                )
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }

                                        // Same type list, plus a non-zero aggregation count on
                                        // treeData, before deletion is offered.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_AGGREGATION_OBJECT.ToString())
                                        {
                                            if (treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT.ToString() ||
                                                treeData.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT.ToString()
                                                )
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                                if (Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                                {
                                                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                                                }
                                            }
                                        }

                                        // Energy and unit rules match the single-selection
                                        // versions and are again evaluated on treeData alone.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (UserDetail.GetIncludeEnergyUnitRates() && treeData.energyUnitRateConversion != null && treeData.energyUnitRateConversion.energyType.Trim().Length > 0)
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_UNIT_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_UNIT_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (treeData.objectUnit != null && treeData.objectUnit.unitCategoryId.Trim().Length > 0 && treeData.objectUnit.unitId.Trim().Length > 0)
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        // Deleting is offered for the whole selection under an
                                        // unsaved template.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        // Parent not a template, count other than one. Everything
                                        // starts collapsed, and an entry appears when at least one
                                        // selected key qualifies: a match sets Visible and nothing
                                        // in the loops resets it.
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                        // Only six types qualify here, the analog and binary ones,
                                        // so multi-state objects do not count. For example, a
                                        // selection of one OBJECT_MULTI_STATE_VALUE and one
                                        // OBJECT_BINARY_INPUT still shows the entry because of the
                                        // binary one.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ADD_AGGREGATION_OBJECT.ToString())
                                        {
                                            foreach (var itemFixLogic in engineeringToolView.selectedSentinlItemsForMove.Keys)
                                            {
                                                if (itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                                                    itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                                                    itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString() ||
                                                    itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() ||
                                                    itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() ||
                                                    itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString())
                                                {
                                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                                }
                                            }
                                        }

                                        // Delete aggregation needs at least one selected key of
                                        // those six types whose aggregations are non-null and give
                                        // a positive count.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_AGGREGATION_OBJECT.ToString())
                                        {                                            
                                            foreach (var itemFixLogic in engineeringToolView.selectedSentinlItemsForMove.Keys)
                                            {
                                                if (itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_INPUT.ToString() ||
                                                    itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT.ToString() ||
                                                    itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_ANALOG_VALUE.ToString() ||
                                                    itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() ||
                                                    itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString() ||
                                                    itemFixLogic.objectProperty.type.ToString() == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString())
                                                {
                                                    // The null check on aggregations comes before
                                                    // CheckAggregationCount is called, and the count
                                                    // must be above zero, not just non-zero.
                                                    if (itemFixLogic.aggregations != null && Utilities.CheckAggregationCount(itemFixLogic.aggregations) > 0)
                                                    {
                                                        curTab.Visibility = System.Windows.Visibility.Visible;
                                                    }
                                                }
                                            }
                                        }

                                        // The assign entry again depends only on the user switch.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                curTab.Visibility = System.Windows.Visibility.Visible;
                                            }
                                        }
                                        // No reset to Collapsed is needed here because the entry
                                        // was collapsed at the start of this branch; with the
                                        // switch off it stays hidden.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_ENERGY_TYPE_OBJECT.ToString())
                                        {
                                            if (UserDetail.GetIncludeEnergyUnitRates())
                                            {
                                                // Shown as soon as any selected key has a non-blank
                                                // energyType.
                                                foreach (var item2 in engineeringToolView.selectedSentinlItemsForMove.Keys)
                                                {
                                                    if (item2.energyUnitRateConversion != null && item2.energyUnitRateConversion.energyType.Trim().Length > 0)
                                                    {
                                                        curTab.Visibility = System.Windows.Visibility.Visible;
                                                    }
                                                }
                                            }
                                        }
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_ASSIGN_UNIT_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        // Shown if any selected key has both a non-blank
                                        // unitCategoryId and a non-blank unitId.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_UNIT_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                            foreach (var item2 in engineeringToolView.selectedSentinlItemsForMove.Keys)
                                            {
                                                if (item2.objectUnit != null && item2.objectUnit.unitCategoryId.Trim().Length > 0 && item2.objectUnit.unitId.Trim().Length > 0)
                                                {
                                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                                }
                                            }
                                        }
                                        // Works in the reverse direction: delete starts visible,
                                        // and any selected key carrying a non-empty
                                        // templateClientId collapses it. Every selected item must
                                        // therefore lack a template client id for delete to stay
                                        // available.
                                        if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_OBJECT.ToString())
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                            foreach (var item2 in engineeringToolView.selectedSentinlItemsForMove.Keys)
                                            {
                                                if(item2.property.templateClientId != null && item2.property.templateClientId.Length>0)
                                                {
                                                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Runs for each MenuItem whenever a parent exists, in both the
                                // single- and multi-selection paths, and after the rules above, so
                                // its result for the icon tags stands. With a count other than one
                                // it changes nothing.
                                MenuObjectIcon(curTab, engineeringToolView.selectedSentinlItemsForMove);
                            }
                            else
                            {
                                // Without a parent node no object entry is offered, and
                                // MenuObjectIcon is skipped.
                                curTab.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                    }
                }
                else if (treeData.property.type == TemplateNodeType)
                {
                    // Template node branch: the selection count and the template's own isSave flag
                    // decide the entries.
                    foreach (var item in contextMenu.Items)
                    {
                        var iType = item.GetType();
                        if (iType.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                        {
                            var curTab = item as MenuItem;
                            // With more than one selected item only copying the container template
                            // is possible; every other entry collapses.
                            if (engineeringToolView.selectedSentinlItemsForMove.Count > 1)
                            {
                                curTab.Visibility = System.Windows.Visibility.Collapsed;
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_COPY_CONTAINER_TEMPLATE.ToString())
                                {
                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                }
                            }
                            else
                            {
                                // One or no selected item: start from collapsed, so only the tags
                                // handled below can become visible and any other tag stays hidden.
                                curTab.Visibility = System.Windows.Visibility.Collapsed;
                                // Rename and add-aggregation are offered only while the template
                                // is unsaved.
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_RENAME_TEMPLATE.ToString())
                                {                                    
                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                    if (treeData.property.isSave)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_ADD_AGGREGATION_TEMPLATE.ToString())
                                {                                    
                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                    if (treeData.property.isSave)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                // Deleting an aggregation on an unsaved template needs
                                // aggregations both among its children and on the template itself.
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_AGGREGATION_TEMPLATE.ToString())
                                {
                                    if (treeData.property.isSave)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                    else
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Visible;
                                        TreeViewData treeData_parent = new TreeViewData();                                        
                                        // The helper receives the child nodes and a fresh
                                        // TreeViewData; the aggregations of the node it returns
                                        // are what gets counted for the children.
                                        treeData_parent= Utilities.CheckAggregationOnChildItemInMapping(treeData.childNodes, treeData_parent);
                                        if (Utilities.CheckAggregationCount(treeData_parent.aggregations) == 0)
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                        }
                                        // Either count at zero collapses the entry, so both must
                                        // be non-zero; for example, children with aggregations but
                                        // a template count of zero still hide it.
                                        if (Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                        }
                                    }
                                }
                                // Saving needs at least one child node and an unsaved template, so
                                // an empty template shows no save entry.
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_SAVE_TEMPLATE.ToString())
                                {
                                    if (treeData.childNodes.Count > 0)
                                    {
                                        if (treeData.property.isSave)
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Collapsed;
                                        }
                                        else
                                        {
                                            curTab.Visibility = System.Windows.Visibility.Visible;
                                        }
                                    }
                                    else
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                // This entry is never shown for a template node.
                                if(curTab.Tag.ToString() == ControlTypes.MIVONO_SET_DEFAULT_AGGREGATION_CATEGORY.ToString())
                                {                                    
                                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                                }
                                // Copying is offered only after the template has been saved, the
                                // opposite condition to saving.
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_COPY_CONTAINER_TEMPLATE.ToString())
                                {
                                    if(treeData.property.isSave)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Visible;
                                    }
                                    else
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                // Deleting a template is offered whether or not it is saved.
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_TEMPLATE.ToString())
                                {
                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                }
                            }
                        }
                    }
                }
                else if(treeData.property.type == TemplateContainerNodeType)
                {
                    // Template container branch: the selection count is not consulted; every
                    // MenuItem starts visible and three tags are then narrowed.
                    foreach (var item in contextMenu.Items)
                    {
                        var iType = item.GetType();
                        if (iType.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                        {
                            var curTab = item as MenuItem;
                            curTab.Visibility = System.Windows.Visibility.Visible;
                            // Both the children's aggregations and the container's own must be
                            // non-zero. The else-if runs only when the first count is non-zero,
                            // which gives the same outcome as two separate tests.
                            if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_AGGREGATION_DEVICE.ToString())
                            {
                                TreeViewData treeData_parent = new TreeViewData();
                                treeData_parent = Utilities.CheckAggregationOnChildItemInMapping(treeData.childNodes, treeData_parent);
                                if (Utilities.CheckAggregationCount(treeData_parent.aggregations) == 0)
                                {
                                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                                }
                                else if(Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                {
                                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            }
                            if (curTab.Tag.ToString() == ControlTypes.MIVONO_PAST_CONTAINER_DEVICE.ToString())
                            {                                
                                curTab.Visibility = System.Windows.Visibility.Collapsed;                                
                                // Paste is offered only when the view's shared selectedContainers
                                // holds at least one entry.
                                if(engineeringToolView.selectedContainers.Count>0)
                                {
                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                }
                            }
                            // Creating a template is never offered from this node type.
                            if (curTab.Tag.ToString() == ControlTypes.MIVONO_CREATE_TEMPLATE_DEVICE.ToString())
                            {
                                curTab.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                    }
                }
                else if(treeData.property.type == AggregationsTemplateContainerNodeType)
                {
                    // Aggregations template container branch: as with the other container,
                    // everything starts visible regardless of selection.
                    foreach (var item in contextMenu.Items)
                    {
                        var iType = item.GetType();
                        if (iType.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                        {
                            var curTab = item as MenuItem;
                            curTab.Visibility = System.Windows.Visibility.Visible;
                            // Same two-level aggregation test as for the template container: child
                            // and own counts must both be non-zero.
                            if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_AGGREGATION_TEMPLATECONTAINER.ToString())
                            {
                                TreeViewData treeData_parent = new TreeViewData();
                                treeData_parent = Utilities.CheckAggregationOnChildItemInMapping(treeData.childNodes, treeData_parent);
                                if (Utilities.CheckAggregationCount(treeData_parent.aggregations) == 0)
                                {
                                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                                }
                                else if (Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                {
                                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            }
                            // Setting a default aggregation is offered only when the node's own
                            // aggregation count is above zero; a count of zero hides it.
                            if (curTab.Tag.ToString() == ControlTypes.MIVONO_SET_DEFAULT_AGGREGATION_TEMPLATECONTAINER.ToString())
                            {
                                curTab.Visibility = System.Windows.Visibility.Collapsed;
                                if (Utilities.CheckAggregationCount(treeData.aggregations) > 0)
                                {
                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                }                                
                            }
                            // Adding an aggregation is never offered on this node type.
                            if (curTab.Tag.ToString() == ControlTypes.MIVONO_ADD_AGGREGATION_TEMPLATECONTAINER.ToString())
                            {
                                curTab.Visibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                    }
                }
                else if (treeData.property.type == CategoryTemplateContainerNodeType)
                {
                    // Category container branch: it starts visible like the other container
                    // branches, but with more than one selected item only copying the category
                    // container remains.
                    foreach (var item in contextMenu.Items)
                    {
                        var iType = item.GetType();
                        if (iType.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                        {
                            var curTab = item as MenuItem;
                            curTab.Visibility = System.Windows.Visibility.Visible;
                            if (engineeringToolView.selectedSentinlItemsForMove.Count > 1)
                            {
                                curTab.Visibility = System.Windows.Visibility.Collapsed;
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_COPY_CONTAINER_CATEGORY.ToString())
                                {
                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                }
                            }
                            else
                            {
                                // One or no selected item: the same aggregation-delete,
                                // set-default and paste rules as the container branches apply, and
                                // creating a template is always hidden.
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_AGGREGATION_CATEGORY.ToString())
                                {
                                    TreeViewData treeData_parent = new TreeViewData();
                                    treeData_parent = Utilities.CheckAggregationOnChildItemInMapping(treeData.childNodes, treeData_parent);
                                    if (Utilities.CheckAggregationCount(treeData_parent.aggregations) == 0)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                    else if (Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_SET_DEFAULT_AGGREGATION_CATEGORY.ToString())
                                {
                                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    if (Utilities.CheckAggregationCount(treeData.aggregations) > 0)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Visible;
                                    }                                    
                                }
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_PAST_CONTAINER_CATEGORY.ToString())
                                {                                    
                                    curTab.Visibility = System.Windows.Visibility.Collapsed;                                    
                                    if(engineeringToolView.selectedContainers.Count>0)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Visible;
                                    }
                                }
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_CREATE_TEMPLATE_CATEGORY.ToString())
                                {
                                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Every other type code lands here, including any value equal to none of the
                    // constants; the rules target the entries tagged for meters.
                    foreach (var item in contextMenu.Items)
                    {
                        var iType = item.GetType();
                        if (iType.Name.ToUpper() == ControlTypes.MENUITEM.ToString())
                        {
                            var curTab = item as MenuItem;
                            curTab.Visibility = System.Windows.Visibility.Visible;

                            // More than one selected item: only the meter copy entry stays
                            // visible.
                            if (engineeringToolView.selectedSentinlItemsForMove.Count > 1)
                            {
                                curTab.Visibility = System.Windows.Visibility.Collapsed;
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_COPY_CONTAINER_METER.ToString())
                                {
                                    curTab.Visibility = System.Windows.Visibility.Visible;
                                }
                            }
                            else
                            {
                                // One or no selected item: deletion needs non-zero child and own
                                // aggregation counts, and setting a default needs an own count
                                // above zero; every other entry stays visible.
                                if(curTab.Tag.ToString() == ControlTypes.MIVONO_DELETE_AGGREGATION_METER.ToString())
                                {
                                    TreeViewData treeData_parent = new TreeViewData();                                    
                                    treeData_parent = Utilities.CheckAggregationOnChildItemInMapping(treeData.childNodes, treeData_parent);
                                    if (Utilities.CheckAggregationCount(treeData_parent.aggregations) == 0)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                    else if (Utilities.CheckAggregationCount(treeData.aggregations) == 0)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                if (curTab.Tag.ToString() == ControlTypes.MIVONO_SET_DEFAULT_AGGREGATION_METER.ToString())
                                {
                                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                                    if (Utilities.CheckAggregationCount(treeData.aggregations) > 0)
                                    {
                                        curTab.Visibility = System.Windows.Visibility.Visible;
                                    }
                                }
                            }                            
                        }
                    }
                }
            }            
            else
            {
                // Guard failed: every item, whatever its type and Tag, is collapsed, so an
                // unfocused node or a user without the CONFIG policy gets no visible entries.
                foreach (var item in contextMenu.Items)
                {
                    var curTab = item as System.Windows.UIElement;
                    curTab.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /* Check menu icon  */
        public static void MenuObjectIcon(MenuItem menuItem, Dictionary<TreeViewData, string> selectedSentinlItemsForMove)
        {
            // Adjusts only the two icon entries, and only when exactly one item is selected; a
            // null menu item or dictionary, or any other count, leaves Visibility untouched. The
            // assign entry is made visible whatever earlier rules decided, and the delete entry
            // shows only when the selected node has a non-empty objectIcon id.
            if (selectedSentinlItemsForMove != null && menuItem != null)
            {
                if (selectedSentinlItemsForMove.Count == 1)
                {
                    /*Mapping Icon */
                    if (menuItem.Tag.ToString() == ControlTypes.MIVONO_ICON_ASSIGN_OBJECT.ToString())
                    {
                        menuItem.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (menuItem.Tag.ToString() == ControlTypes.MIVONO_DELETE_ICON_ASSIGN_OBJECT.ToString())
                    {
                        // With a count of one, the loop visits a single key; resetting to
                        // Collapsed inside it makes the entry reflect that key alone.
                        foreach (var item in selectedSentinlItemsForMove.Keys)
                        {
                            menuItem.Visibility = System.Windows.Visibility.Collapsed;
                            // The id must be non-null with a length above zero. There is no Trim
                            // here, so an id made of spaces still shows the entry.
                            if (item.objectIcon != null && item.objectIcon.id != null && item.objectIcon.id.Length > 0)
                            {
                                menuItem.Visibility = System.Windows.Visibility.Visible;
                            }
                        }
                    }
                }
            }
        }
    }
}
