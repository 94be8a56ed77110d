using engineeringTool.BusinessL;
using engineeringTool.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace engineeringTool.Mapping
{
    /// <summary>
    /// Ctrl, Shift and plain selection in the BACnet device tree, like SelectionOnMelvobexDevice
    /// for the Melvobex tree. The dictionary holds the items picked for a move (values null);
    /// isSelected holds the highlight colour. The returned item is the caller's new anchor.
    /// </summary>
    public class SelectionItemOnBACnetController
    {
        /// <summary>
        /// Ctrl-click adds an item under the anchor's parent to the set, or takes it out again.
        /// Shift selects the anchor's siblings from the anchor to the clicked item. A plain click
        /// makes the clicked item the only member of the set.
        /// </summary>
        public static TreeViewData BACnetControllerSelection(TreeViewData treeView, TreeViewData lastSeletetedItem, Dictionary<TreeViewData, string> selectedItemsForMove)
        {
            try
            {
                if (treeView == null)
                {
                    return lastSeletetedItem;
                }
                bool sameParent = lastSeletetedItem != null && lastSeletetedItem.parentNode != null && treeView.parentNode != null
                    && lastSeletetedItem.parentNode.id == treeView.parentNode.id;

                if ((Utilities.CtrlPressed || Utilities.CtrlRightPressed) && (lastSeletetedItem == null || sameParent))
                {
                    if (selectedItemsForMove.ContainsKey(treeView) && treeView != lastSeletetedItem)
                    {
                        treeView.isSelected = FixStrings.ColorTransparentString;
                        treeView.isFocused = false;
                        selectedItemsForMove.Remove(treeView);
                    }
                    else if (!selectedItemsForMove.ContainsKey(treeView))
                    {
                        treeView.isSelected = FixStrings.ColorBlueString;
                        selectedItemsForMove.Add(treeView, null);
                    }
                    return treeView;
                }

                if ((Utilities.LeftShiftPressed || Utilities.CtrlRightPressed) && (Utilities.KeyDownPressed || Utilities.KeyUpPressed || Mouse.LeftButton == MouseButtonState.Pressed) && sameParent)
                {
                    int from = Math.Min(lastSeletetedItem.index, treeView.index);
                    int to = Math.Max(lastSeletetedItem.index, treeView.index);
                    foreach (TreeViewData item in treeView.parentNode.childNodes)
                    {
                        if (item.index >= from && item.index <= to && !selectedItemsForMove.ContainsKey(item))
                        {
                            item.isSelected = FixStrings.ColorBlueString;
                            selectedItemsForMove.Add(item, null);
                        }
                    }
                    return lastSeletetedItem;
                }

                foreach (TreeViewData item in selectedItemsForMove.Keys.ToList())
                {
                    item.isSelected = FixStrings.ColorTransparentString;
                    item.isFocused = false;
                }
                selectedItemsForMove.Clear();
                treeView.isSelected = FixStrings.ColorBlueString;
                selectedItemsForMove.Add(treeView, null);
                return treeView;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
            }
            return lastSeletetedItem;
        }
    }
}
