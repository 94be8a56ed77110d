/*
 * Works out what a click in the Melvobex device tree does to a shared selection dictionary and to
 * each node's highlight string, and returns the anchor for the next click. Ordinary nodes (neither
 * template nor BSM-mapped) and BSM-mapped nodes each get their own Ctrl and Shift handling. Only
 * BSM-mapped nodes can be Ctrl-toggled off. Multi-selection is limited to siblings that share a
 * parent id with the anchor. Any click that no modifier branch handles becomes a plain click: it
 * keeps the selection if the clicked node is already blue, and otherwise resets every selected
 * node's colour and selects the clicked node alone.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace engineeringTool.Mapping
{
    /// <summary>
    /// Handles Ctrl, Shift and plain selection in the Melvobex device tree. The dictionary holds
    /// the items picked for a move; its values are always null. isSelected holds a colour string
    /// that drives the highlight. The returned item becomes the caller's new anchor.
    /// </summary>
    public class SelectionOnMelvobexDevice
    {
        /// <summary>
        /// Modifier state comes from the Utilities flags and from Mouse.LeftButton as read at call
        /// time, not from an event argument. A null treeView or any other exception is swallowed,
        /// and whatever the local anchor holds at that moment is returned.
        /// </summary>
        public static TreeViewData MelvobexDeviceItemSelection(TreeViewData treeView, TreeViewData lastSeletetedItem, Dictionary<TreeViewData, string> selectedSentinlItemsForMove)
        {
            try
            {
                // Template nodes skip both modifier blocks and are always handled as a plain
                // click.
                if (treeView.property.type != FixIntegers.TemplateType)
                {
                    if (treeView.property.type != FixIntegers.BSMMappedObjectType)
                    {
                        // A Ctrl-click that no inner branch returns from ends up in the
                        // plain-click handling below. That happens for a different parent,
                        // unmapped nodes, or a node already in the dictionary.
                        if (Utilities.CtrlPressed || Utilities.CtrlRightPressed)
                        {
                            // With an anchor, a Ctrl-click adds a node only when neither node is
                            // ObjectWithoutMappingType, both have parents with the same id, and
                            // the ids differ.
                            if (lastSeletetedItem != null)
                            {
                                if (treeView.property.type != FixIntegers.ObjectWithoutMappingType)
                                {
                                    if (lastSeletetedItem.property.type != FixIntegers.ObjectWithoutMappingType)
                                    {
                                        if (lastSeletetedItem.parentNode != null && treeView.parentNode != null)
                                        {
                                            // A Ctrl-click on a node under a different parent
                                            // falls through to the plain-click handling, which
                                            // replaces the whole selection with that node.
                                            if (lastSeletetedItem.parentNode.id == treeView.parentNode.id)
                                            {
                                                if (lastSeletetedItem.id != treeView.id)
                                                {
                                                    // The anchor moves to the clicked node before the
                                                    // dictionary check. If that node is already
                                                    // selected, the later blue check returns it as the
                                                    // new anchor and leaves the selection as it is.
                                                    lastSeletetedItem.isSelected = FixStrings.ColorBlueString;
                                                    lastSeletetedItem = treeView;
                                                    if (!selectedSentinlItemsForMove.ContainsKey(treeView))
                                                    {
                                                        treeView.isSelected = FixStrings.ColorBlueString;
                                                        selectedSentinlItemsForMove.Add(treeView, null);
                                                        return lastSeletetedItem;
                                                    }
                                                }
                                                else
                                                {
                                                    // A Ctrl-click on the anchor itself changes nothing.
                                                    return lastSeletetedItem;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without an anchor, a Ctrl-click starts a new selection with the
                                // clicked node as its anchor.
                                lastSeletetedItem = treeView;
                                if (!selectedSentinlItemsForMove.ContainsKey(treeView))
                                {
                                    treeView.isSelected = FixStrings.ColorBlueString;
                                    selectedSentinlItemsForMove.Add(treeView, null);
                                    return lastSeletetedItem;
                                }
                            }
                        }
                        // Range selection requires a modifier plus either an arrow-key flag or the
                        // left mouse button held at this moment.
                        if ((Utilities.LeftShiftPressed || Utilities.CtrlRightPressed) && (Utilities.KeyDownPressed || Utilities.KeyUpPressed || Mouse.LeftButton == MouseButtonState.Pressed))
                        {
                            if (lastSeletetedItem != null)
                            {
                                if (lastSeletetedItem.property.type != FixIntegers.TemplateType)
                                {
                                    if (lastSeletetedItem.property.type != FixIntegers.BSMMappedObjectType)
                                    {
                                        if (treeView.property.type != FixIntegers.ObjectWithoutMappingType)
                                        {
                                            if (lastSeletetedItem.property.type != FixIntegers.ObjectWithoutMappingType)
                                            {
                                                if (lastSeletetedItem.parentNode != null && treeView.parentNode != null)
                                                {
                                                    if (lastSeletetedItem.parentNode.id == treeView.parentNode.id)
                                                    {
                                                        // The range is inclusive and decided by each
                                                        // sibling's index value, not its position in
                                                        // childNodes. Example: anchor index 2 and clicked
                                                        // index 5 add siblings 2, 3, 4 and 5. The anchor
                                                        // stays put, so the next range starts from it, and
                                                        // nodes selected earlier outside the range remain
                                                        // selected.
                                                        if (treeView.index > lastSeletetedItem.index)
                                                        {
                                                            foreach (TreeViewData item in treeView.parentNode.childNodes)
                                                            {
                                                                if (lastSeletetedItem.index <= item.index && !(treeView.index < item.index))
                                                                {
                                                                    if (!selectedSentinlItemsForMove.ContainsKey(item))
                                                                    {
                                                                        item.isSelected = FixStrings.ColorBlueString;
                                                                        selectedSentinlItemsForMove.Add(item, null);
                                                                    }
                                                                }
                                                            }
                                                            return lastSeletetedItem;
                                                        }
                                                        else if (treeView.index < lastSeletetedItem.index)
                                                        {
                                                            // Mirror case: clicked index 1 and anchor index 4
                                                            // add siblings 1 through 4.
                                                            foreach (TreeViewData item in treeView.parentNode.childNodes)
                                                            {
                                                                if (treeView.index <= item.index && !(lastSeletetedItem.index < item.index))
                                                                {
                                                                    if (!selectedSentinlItemsForMove.ContainsKey(item))
                                                                    {
                                                                        item.isSelected = FixStrings.ColorBlueString;
                                                                        selectedSentinlItemsForMove.Add(item, null);
                                                                    }
                                                                }
                                                            }
                                                            return lastSeletetedItem;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                // BSM-mapped nodes are handled here, and the anchor must also be BSM-mapped.
                // Otherwise the click falls through to the plain-click handling.
                if (treeView.property.type == FixIntegers.BSMMappedObjectType)
                {
                    if (Utilities.CtrlPressed || Utilities.CtrlRightPressed)
                    {
                        if (lastSeletetedItem != null)
                        {

                            if (lastSeletetedItem.property.type == FixIntegers.BSMMappedObjectType)
                            {
                                if (lastSeletetedItem.parentNode != null && treeView.parentNode != null)
                                {
                                    if (lastSeletetedItem.parentNode.id == treeView.parentNode.id)
                                    {
                                        if (lastSeletetedItem.id != treeView.id)
                                        {
                                            // A Ctrl-click here toggles: a node not yet selected
                                            // is added, and one already selected is removed.
                                            // Either way the clicked node becomes the anchor.
                                            if (!selectedSentinlItemsForMove.ContainsKey(treeView))
                                            {

                                                treeView.isSelected = FixStrings.ColorBlueString;
                                                selectedSentinlItemsForMove.Add(treeView, null);
                                                lastSeletetedItem = treeView;

                                                return lastSeletetedItem;
                                            }
                                            else
                                            {
                                                // Deselection always sets the transparent colour,
                                                // without the BACnet-availability or
                                                // unsaved-reference checks that the reset below
                                                // applies.
                                                treeView.isSelected = FixStrings.ColorTransparentString;
                                                treeView.isFocused = false;
                                                selectedSentinlItemsForMove.Remove(treeView);
                                                lastSeletetedItem = treeView;
                                                return lastSeletetedItem;
                                            }
                                        }
                                        else
                                        {
                                            return lastSeletetedItem;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without an anchor, the first Ctrl-click on a BSM-mapped node starts
                            // the selection.
                            lastSeletetedItem = treeView;
                            if (!selectedSentinlItemsForMove.ContainsKey(treeView))
                            {
                                treeView.isSelected = FixStrings.ColorBlueString;
                                selectedSentinlItemsForMove.Add(treeView, null);
                                return lastSeletetedItem;
                            }
                        }
                    }
                    // Same inclusive index-range rule as above, limited to BSM-mapped anchor and
                    // clicked nodes under the same parent.
                    if ((Utilities.LeftShiftPressed || Utilities.CtrlRightPressed) && (Utilities.KeyDownPressed || Utilities.KeyUpPressed || Mouse.LeftButton == MouseButtonState.Pressed))
                    {
                        if (lastSeletetedItem != null)
                        {
                            if (lastSeletetedItem.property.type == FixIntegers.BSMMappedObjectType)
                            {
                                if (treeView.property.type == FixIntegers.BSMMappedObjectType)
                                {
                                    if (lastSeletetedItem.parentNode != null && treeView.parentNode != null)
                                    {
                                        if (lastSeletetedItem.parentNode.id == treeView.parentNode.id)
                                        {
                                            if (treeView.index > lastSeletetedItem.index)
                                            {
                                                foreach (TreeViewData item in treeView.parentNode.childNodes)
                                                {
                                                    if (lastSeletetedItem.index <= item.index && !(treeView.index < item.index))
                                                    {
                                                        if (!selectedSentinlItemsForMove.ContainsKey(item))
                                                        {
                                                            item.isSelected = FixStrings.ColorBlueString;
                                                            selectedSentinlItemsForMove.Add(item, null);

                                                        }
                                                    }
                                                }
                                                return lastSeletetedItem;
                                            }
                                            else if (treeView.index < lastSeletetedItem.index)
                                            {
                                                foreach (TreeViewData item in treeView.parentNode.childNodes)
                                                {
                                                    if (treeView.index <= item.index && !(lastSeletetedItem.index < item.index))
                                                    {
                                                        if (!selectedSentinlItemsForMove.ContainsKey(item))
                                                        {
                                                            item.isSelected = FixStrings.ColorBlueString;
                                                            selectedSentinlItemsForMove.Add(item, null);
                                                        }
                                                    }
                                                }
                                                return lastSeletetedItem;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }

                // A plain click on a node already shown blue keeps the whole group and the current
                // anchor, so the existing multi-selection stays intact.
                if (treeView.isSelected == FixStrings.ColorBlueString)
                {
                    return lastSeletetedItem;
                }

                // Resets the old anchor and every selected node to its resting colour. Nodes not
                // available in BACnet get ColorRedString, unsaved reference nodes get
                // RedColorString, and all others get the transparent colour.
                if (lastSeletetedItem != null)
                {
                    if (!lastSeletetedItem.property.isAvailableInBacnet)
                    {
                        lastSeletetedItem.isSelected = FixStrings.ColorRedString;
                    }
                    else
                    {
                        if (lastSeletetedItem.property.type == FixIntegers.ReferenceType && !lastSeletetedItem.property.isSave)
                            lastSeletetedItem.isSelected = FixStrings.RedColorString;
                        else
                            lastSeletetedItem.isSelected = FixStrings.ColorTransparentString;
                    }
                    lastSeletetedItem.isFocused = false;
                    // Keys are copied with ToList because removing entries from the dictionary
                    // while enumerating its live Keys would throw InvalidOperationException.
                    foreach (TreeViewData item in selectedSentinlItemsForMove.Keys.ToList())
                    {
                        if (!item.property.isAvailableInBacnet)
                        {
                            item.isSelected = FixStrings.ColorRedString;
                        }
                        else
                        {
                            if (item.property.type == FixIntegers.ReferenceType && !item.property.isSave)
                                item.isSelected = FixStrings.RedColorString;
                            else
                                item.isSelected = FixStrings.ColorTransparentString;
                        }
                        item.isFocused = false;
                        selectedSentinlItemsForMove.Remove(item);
                    }

                }
                // An unsaved reference node is shown with RedColorString instead of blue even
                // while it is selected. It therefore fails the blue check above, and clicking it
                // again clears and reselects it.
                if (!selectedSentinlItemsForMove.ContainsKey(treeView))
                {
                    if (treeView.property.type == FixIntegers.ReferenceType && !treeView.property.isSave)
                        treeView.isSelected = FixStrings.RedColorString;
                    else
                        treeView.isSelected = FixStrings.ColorBlueString;

                    selectedSentinlItemsForMove.Add(treeView, null);
                }

                // Every plain click that reaches this point makes the clicked node the new anchor.
                lastSeletetedItem = treeView;

            }
            catch (Exception)
            {

            }
            // Reached after a plain click, after a swallowed exception, or when a modifier branch
            // exits without returning.
            return lastSeletetedItem;
        }
    }
}
