using engineeringTool.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace engineeringTool.Entities
{
    /// <summary>
    /// Node of the container trees in the copy and assign dialogs: a copy of a TreeViewData
    /// container with its own parent and children, so the dialog can check, rename and regroup
    /// nodes without touching the main tree. childNodes starts empty. modifiedHeaderName,
    /// isChecked and isFocused raise change notification for the bound tree.
    /// </summary>
    public class CopyTreeViewData : BaseHandler
    {
        private string _modifiedHeaderName;
        private bool _isChecked;
        private bool _isFocused;

        public CopyTreeViewData()
        {
            childNodes = new ObservableCollection<CopyTreeViewData>();
        }

        public string id { get; set; }
        public int index { get; set; }
        public string headerName { get; set; }
        public string types { get; set; }
        public int panelType { get; set; }
        public Property property { get; set; }
        public List<Aggregations> aggregations { get; set; }
        public ObjectUnit objectUnit { get; set; }
        public EnergyUnitRateConversion energyUnitRateConversion { get; set; }
        public CopyTreeViewData parentNode { get; set; }
        public ObservableCollection<CopyTreeViewData> childNodes { get; set; }
        public string modifiedHeaderName
        {
            get
            {
                return _modifiedHeaderName;
            }
            set
            {
                _modifiedHeaderName = value;
                NotifyPropertyChanged("modifiedHeaderName");
            }
        }
        public bool isChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged("isChecked");
            }
        }
        public bool isFocused
        {
            get
            {
                return _isFocused;
            }
            set
            {
                _isFocused = value;
                NotifyPropertyChanged("isFocused");
            }
        }
    }
}
