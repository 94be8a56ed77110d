using System.Collections.Generic;

namespace engineeringTool.Entities
{
    /// <summary>
    /// One row of the aggregation grid in the common properties view. The three lists feed the
    /// row's combo boxes and the selected* properties hold the choices; the is* flags enable the
    /// inputs that belong to the selected aggregation type and the add/delete buttons. Each
    /// setter raises change notification, because the view changes rows that are on screen.
    /// </summary>
    public class AggregationDataGrid : BaseHandler
    {
        private string _id;
        private AggregationTypes _selectedAggregationTypes;
        private AggregationPriority _selectedAggregationPriorities;
        private AggregationOperator _selectedAggregationOperators;
        private string _matchValueWith;
        private string _plusPercentage;
        private string _minusPercentage;
        private string _delayTime;
        private bool _isValue;
        private bool _isPercentage;
        /// <summary>
        /// The spelling matches the bound property isDalayTime. The string passed to
        /// NotifyPropertyChanged must equal the property name exactly, or bindings never see the
        /// change.
        /// </summary>
        private bool _isDalayTime;
        private bool _isAnalogChangeValue;
        private bool _isBinaryChangeValue;
        private bool _isAddButtonEnable;
        private bool _isDeleteButtonEnable;

        /// <summary>
        /// These three lists are plain auto-properties without notification. Replacing one after
        /// the row is on screen does not refresh its combo box.
        /// </summary>
        public List<AggregationTypes> aggregationTypes { get; set; }
        public List<AggregationPriority> aggregationPriorities { get; set; }
        public List<AggregationOperator> aggregationOperators { get; set; }
        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // The name string must match the property exactly. A typo compiles but leaves the
                // bound cell stale.
                NotifyPropertyChanged("id");
            }
        }
        public AggregationTypes selectedAggregationTypes
        {
            get
            {
                return _selectedAggregationTypes;
            }
            set
            {
                // The setter notifies even when the new value equals the old one, so every
                // assignment refreshes the bound controls.
                _selectedAggregationTypes = value;
                NotifyPropertyChanged("selectedAggregationTypes");
            }
        }
        public AggregationPriority selectedAggregationPriorities
        {
            get
            {
                return _selectedAggregationPriorities;
            }
            set
            {
                _selectedAggregationPriorities = value;
                NotifyPropertyChanged("selectedAggregationPriorities");
            }
        }
        public AggregationOperator selectedAggregationOperators
        {
            get
            {
                return _selectedAggregationOperators;
            }
            set
            {
                _selectedAggregationOperators = value;
                NotifyPropertyChanged("selectedAggregationOperators");
            }
        }
        /// <summary>
        /// The numeric inputs are held as strings, so the grid can show empty or partial entries.
        /// Nothing in this class checks that they parse.
        /// </summary>
        public string matchValueWith
        {
            get
            {
                return _matchValueWith;
            }
            set
            {
                _matchValueWith = value;
                NotifyPropertyChanged("matchValueWith");
            }
        }
        public string plusPercentage
        {
            get
            {
                return _plusPercentage;
            }
            set
            {
                _plusPercentage = value;
                NotifyPropertyChanged("plusPercentage");
            }
        }
        public string minusPercentage
        {
            get
            {
                return _minusPercentage;
            }
            set
            {
                _minusPercentage = value;
                NotifyPropertyChanged("minusPercentage");
            }
        }
        public string delayTime
        {
            get
            {
                return _delayTime;
            }
            set
            {
                _delayTime = value;
                NotifyPropertyChanged("delayTime");
            }
        }
        /// <summary>
        /// The is* flags only enable or disable inputs and buttons. Turning one off keeps the value
        /// already typed in the matching field.
        /// </summary>
        public bool isValue
        {
            get
            {
                return _isValue;
            }
            set
            {
                _isValue = value;
                NotifyPropertyChanged("isValue");
            }
        }
        public bool isPercentage
        {
            get
            {
                return _isPercentage;
            }
            set
            {
                _isPercentage = value;
                NotifyPropertyChanged("isPercentage");
            }
        }
        public bool isDalayTime
        {
            get
            {
                return _isDalayTime;
            }
            set
            {
                _isDalayTime = value;
                NotifyPropertyChanged("isDalayTime");
            }
        }
        public bool isAnalogChangeValue
        {
            get
            {
                return _isAnalogChangeValue;
            }
            set
            {
                _isAnalogChangeValue = value;
                NotifyPropertyChanged("isAnalogChangeValue");
            }
        }
        public bool isBinaryChangeValue
        {
            get
            {
                return _isBinaryChangeValue;
            }
            set
            {
                _isBinaryChangeValue = value;
                NotifyPropertyChanged("isBinaryChangeValue");
            }
        }
        public bool isAddButtonEnable
        {
            get
            {
                return _isAddButtonEnable;
            }
            set
            {
                _isAddButtonEnable = value;
                NotifyPropertyChanged("isAddButtonEnable");
            }
        }
        public bool isDeleteButtonEnable
        {
            get
            {
                return _isDeleteButtonEnable;
            }
            set
            {
                _isDeleteButtonEnable = value;
                NotifyPropertyChanged("isDeleteButtonEnable");
            }
        }
    }
}
