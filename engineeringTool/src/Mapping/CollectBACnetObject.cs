using engineeringTool.Entities;
using engineeringTool.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace engineeringTool.Mapping
{
    /// <summary>
    /// Collects, from the BACnet tree, every node whose properties a scan reads (the types
    /// ValidationService.CheckBACnetTypeForScan accepts: IP and MS/TP devices and objects), each
    /// device before the nodes below it.
    /// </summary>
    public static class CollectBACnetObject
    {
        public static IEnumerable<TreeViewData> CollectObject(ObservableCollection<TreeViewData> treeViewDatas)
        {
            List<TreeViewData> objects = new List<TreeViewData>();
            Collect(treeViewDatas, objects);
            return objects;
        }

        private static void Collect(ObservableCollection<TreeViewData> nodes, List<TreeViewData> objects)
        {
            if (nodes == null)
            {
                return;
            }
            foreach (TreeViewData node in nodes)
            {
                if (node.property != null && ValidationService.GetInstance().CheckBACnetTypeForScan(node.property.type.ToString()))
                {
                    objects.Add(node);
                }
                Collect(node.childNodes, objects);
            }
        }
    }
}
