/*
 * Models one node of a bindable tree. Each TreeViewData keeps a link to its parent and an
 * observable list of children, plus names, a type string, device and port numbers, view-state
 * flags and optional attached data such as a BACnet address, object and device properties,
 * aggregation rules, unit, icon and energy-rate conversion. Every public setter stores the value
 * and then passes the property's own name to NotifyPropertyChanged from BaseHandler, with no check
 * for an unchanged value. The constructor sets the defaults a fresh node needs, including a
 * timestamp taken from Utilities at creation.
 */
using engineeringTool.BusinessL;
using engineeringTool.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.BACnet;

namespace engineeringTool.Entities
{
    public class TreeViewData : BaseHandler
    {
        /// <summary>
        /// _index is a stored number only; nothing in this class updates it when the node changes
        /// place within a parent's childNodes.
        /// </summary>
        private int _index;
        private string _id;
        private string _headerName;
        private string _modifiedHeaderName;
        private string _types;
        /// <summary>
        /// _deviceId is unsigned, so it cannot hold a negative id, while _portNo is a signed int.
        /// </summary>
        private uint _deviceId;
        private int _portNo;
        /// <summary>
        /// DefaultValue on a private field is only metadata and sets nothing; the constructor
        /// assigns the actual starting string.
        /// </summary>
        [DefaultValue("")]
        private string _isSelected;
        private string _tooltips;
        private bool _isExpanded;
        private bool _isFocused;
        private int _status;
        private bool _isUsed;
        private int _panelType;
        private string _lastUpdatedDateTime;
        private bool _isChecked;
        /// <summary>
        /// _parentNode and _childNodes are stored independently; setting one never updates the
        /// other.
        /// </summary>
        private TreeViewData _parentNode;
        private ObservableCollection<TreeViewData> _childNodes;
        /// <summary>
        /// _bacnetAddress and _strBacnetAddress are separate fields; nothing here derives one from
        /// the other, so callers keep them consistent.
        /// </summary>
        private BacnetAddress _bacnetAddress;
        private string _strBacnetAddress;
        private ObjectProperty _objectProperty;
        private Property _Property;
        private TrendControllerDetail _otherControllerDetail;
        /// <summary>
        /// _aggregations uses the Aggregations entity class, the same type Container uses for its
        /// rules.
        /// </summary>
        private List<Aggregations> _aggregations;
        private EnergyUnitRateConversion _energyUnitRateConversion;
        private ObjectUnit _objectUnit;
        private ObjectIcon _objectIcon;
  
        public TreeViewData()
        {
            // childNodes and objectProperty are the only child objects created here; property,
            // otherControllerDetail, aggregations, energyUnitRateConversion, objectUnit,
            // objectIcon and bacnetAddress start null, so code reading them must check first.
            childNodes = new ObservableCollection<TreeViewData>();
            objectProperty = new ObjectProperty();
            // isSelected holds a colour string rather than a bool; this starting value has alpha
            // 00, so it begins fully transparent.
            isSelected = "#00FFFFFF";
            isExpanded = false;
            // status starts at 1, not at the int default of 0.
            status = 1;
            isUsed = false;
            panelType = 0;
            strBacnetAddress = string.Empty;
            // A null parentNode marks a node with no parent; attaching it under another node needs
            // parentNode set separately from adding it to that node's childNodes.
            parentNode = null;
            // lastUpdatedDateTime is stamped once at construction from
            // Utilities.GetCurrentDataTimeMilisecond and changes only when a caller assigns it.
            lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
        }
        public int index
        {
            get
            {
                return _index;
            }

            // Each setter in this class follows this pattern: store, then notify by the literal
            // property name; if a property is renamed its string must change too, or listeners
            // keyed on the name miss the change.
            set
            {
                _index = value;
                NotifyPropertyChanged("index");
            }
        }
        public string id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
                NotifyPropertyChanged("id");
            }
        }
        public string headerName
        {
            get
            {
                return _headerName;
            }

            set
            {
                _headerName = value;
                NotifyPropertyChanged("headerName");
            }
        }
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
        /// <summary>
        /// types is a string code here, whereas Mapping keeps its types as an int.
        /// </summary>
        public string types
        {
            get
            {
                return _types;
            }

            set
            {
                _types = value;
                NotifyPropertyChanged("types");
            }
        }
        /// <summary>
        /// deviceId is a uint, so assigning a signed value needs an explicit cast.
        /// </summary>
        public uint deviceId
        {
            get
            {
                return _deviceId;
            }

            set
            {
                _deviceId = value;
                NotifyPropertyChanged("deviceId");
            }
        }
        public int portNo
        {
            get
            {
                return _portNo;
            }

            set
            {
                _portNo = value;
                NotifyPropertyChanged("portNo");
            }
        }
        /// <summary>
        /// isSelected is a string; it carries the colour value that the constructor sets.
        /// </summary>
        public string isSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                _isSelected = value;
                NotifyPropertyChanged("isSelected");
            }
        }
        /// <summary>
        /// tooltips is not set by the constructor and starts null.
        /// </summary>
        public string tooltips
        {
            get
            {
                return _tooltips;
            }

            set
            {
                _tooltips = value;
                NotifyPropertyChanged("tooltips");
            }
        }
        /// <summary>
        /// isExpanded is set to false explicitly in the constructor, while isFocused just keeps the
        /// bool default.
        /// </summary>
        public bool isExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                NotifyPropertyChanged("isExpanded");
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
        /// <summary>
        /// status is an int code that starts at 1.
        /// </summary>
        public int status
        {
            get
            {
                return _status;
            }

            set
            {
                _status = value;
                NotifyPropertyChanged("status");
            }
        }
        /// <summary>
        /// isUsed starts false, set explicitly in the constructor.
        /// </summary>
        public bool isUsed
        {
            get
            {
                return _isUsed;
            }
            set
            {
                _isUsed = value;
                NotifyPropertyChanged("isUsed");
            }
        }
        /// <summary>
        /// panelType is an int code that starts at 0.
        /// </summary>
        public int panelType
        {
            get
            {
                return _panelType;
            }

            set
            {
                _panelType = value;
                NotifyPropertyChanged("panelType");
            }
        }
        /// <summary>
        /// The timestamp is held as a string, in whatever form Utilities returns.
        /// </summary>
        public string lastUpdatedDateTime
        {
            get
            {
                return _lastUpdatedDateTime;
            }

            set
            {
                _lastUpdatedDateTime = value;
                NotifyPropertyChanged("lastUpdatedDateTime");
            }
        }
        /// <summary>
        /// isChecked is independent of isSelected; checking a node changes neither its colour
        /// string nor its children's flags here.
        /// </summary>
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
        /// <summary>
        /// Assigning parentNode does not add this node to the parent's childNodes.
        /// </summary>
        public TreeViewData parentNode
        {
            get
            {
                return _parentNode;
            }

            set
            {
                _parentNode = value;
                NotifyPropertyChanged("parentNode");
            }
        }
        /// <summary>
        /// Replacing the collection raises a change for childNodes, while adding or removing
        /// children raises the collection's own events instead.
        /// </summary>
        public ObservableCollection<TreeViewData> childNodes
        {
            get
            {
                return _childNodes;
            }

            set
            {
                _childNodes = value;
                NotifyPropertyChanged("childNodes");
            }
        }
        /// <summary>
        /// Setting bacnetAddress does not update strBacnetAddress.
        /// </summary>
        public BacnetAddress bacnetAddress
        {
            get
            {
                return _bacnetAddress;
            }

            set
            {
                _bacnetAddress = value;
                NotifyPropertyChanged("bacnetAddress");
            }
        }
        /// <summary>
        /// strBacnetAddress starts empty rather than null.
        /// </summary>
        public string strBacnetAddress
        {
            get
            {
                return _strBacnetAddress;
            }

            set
            {
                _strBacnetAddress = value;
                NotifyPropertyChanged("strBacnetAddress");
            }
        }
        /// <summary>
        /// objectProperty starts as a fresh ObjectProperty with empty strings, so its fields can be
        /// read without a null check unless a caller assigns null.
        /// </summary>
        public ObjectProperty objectProperty
        {
            get
            {
                return _objectProperty;
            }

            set
            {
                _objectProperty = value;
                NotifyPropertyChanged("objectProperty");
            }
        }
        /// <summary>
        /// property is not created by the constructor and starts null.
        /// </summary>
        public Property property
        {
            get
            {
                return _Property;
            }

            set
            {
                _Property = value;
                NotifyPropertyChanged("property");
            }
        }
        /// <summary>
        /// otherControllerDetail holds a TrendControllerDetail and starts null.
        /// </summary>
        public TrendControllerDetail otherControllerDetail
        {
            get
            {
                return _otherControllerDetail;
            }

            set
            {
                _otherControllerDetail = value;
                NotifyPropertyChanged("otherControllerDetail");
            }
        }
        /// <summary>
        /// aggregations starts null, so a caller adding rules must first assign a list.
        /// </summary>
        public List<Aggregations> aggregations
        {
            get
            {
                return _aggregations;
            }

            set
            {
                _aggregations = value;
                NotifyPropertyChanged("aggregations");
            }
        }
        /// <summary>
        /// energyUnitRateConversion starts null and notifies only when replaced as a whole.
        /// </summary>
        public EnergyUnitRateConversion energyUnitRateConversion
        {
            get
            {
                return _energyUnitRateConversion;
            }

            set
            {
                _energyUnitRateConversion = value;
                NotifyPropertyChanged("energyUnitRateConversion");
            }
        }
        /// <summary>
        /// objectUnit starts null; changes inside the unit object raise no notification from this
        /// node.
        /// </summary>
        public ObjectUnit objectUnit
        {
            get
            {
                return _objectUnit;
            }

            set
            {
                _objectUnit = value;
                NotifyPropertyChanged("objectUnit");
            }
        }
        /// <summary>
        /// objectIcon starts null and, like the other attached objects, notifies only when the
        /// reference itself is replaced.
        /// </summary>
        public ObjectIcon objectIcon
        {
            get
            {
                return _objectIcon;
            }

            set
            {
                _objectIcon = value;
                NotifyPropertyChanged("objectIcon");
            }
        }
    }
}
