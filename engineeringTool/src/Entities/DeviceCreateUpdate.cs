using System.Collections.ObjectModel;

namespace engineeringTool.Entities
{
    /// <summary>
    /// What the device management dialog hands back through its Tag when it closes: the Melvobex
    /// and Mivono device trees, with any renames applied.
    /// </summary>
    public class DeviceCreateUpdate
    {
        public ObservableCollection<TreeViewData> melvobexDevice { get; set; }
        public ObservableCollection<TreeViewData> mivonoDevice { get; set; }
    }
}
