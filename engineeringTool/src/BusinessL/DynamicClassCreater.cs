using engineeringTool.Entities;
using engineeringTool.Models;
using System.Collections.Generic;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Builds the object the items property grid shows for the properties read from a BACnet
    /// device or object: one property per name and value, titled with the node's header.
    /// </summary>
    public class DynamicClassCreater
    {
        public object AddValues(List<MappingBacnetItemProperty> itemProperties, TreeViewData treeViewData)
        {
            DynamicPropertyGridContainer container = new DynamicPropertyGridContainer();
            if (treeViewData != null && !string.IsNullOrEmpty(treeViewData.headerName))
            {
                container.SetClassName(treeViewData.headerName);
            }
            foreach (MappingBacnetItemProperty itemProperty in itemProperties)
            {
                container.AddProperty(itemProperty.name, itemProperty.value);
            }
            return container;
        }
    }
}
