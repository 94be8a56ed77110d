/*
 * Models one node of a mapping tree that a view can bind to: each node has an id, a name, an
 * integer types code, an optional Property and an observable list of child Mapping nodes, so trees
 * of any depth are built by nesting. Every setter stores the value and then passes the property's
 * own name to NotifyPropertyChanged from BaseHandler, with no check for an unchanged value.
 */
using engineeringTool.BusinessL;
using System.Collections.ObjectModel;

namespace engineeringTool.Entities
{
    public class Mapping : BaseHandler
    {
        private string _id;
        private string _mappingName;
        private ObservableCollection<Mapping> _childMapping;
        private Property _Property;
        private int _types;
        public Mapping()
        {
            // Starting with an empty child collection lets callers add children at once without a
            // null check.
            childMapping = new ObservableCollection<Mapping>();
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
        public string mappingName
        {
            get
            {
                return _mappingName;
            }

            set
            {
                _mappingName = value;
                NotifyPropertyChanged("mappingName");
            }
        }
        /// <summary>
        /// Replacing the whole collection raises a change for childMapping itself, while adding or
        /// removing children raises the collection's own events instead.
        /// </summary>
        public ObservableCollection<Mapping> childMapping
        {
            get
            {
                return _childMapping;
            }

            set
            {
                _childMapping = value;
                NotifyPropertyChanged("childMapping");
            }
        }
        /// <summary>
        /// property is not set by the constructor, so it stays null until assigned.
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
        public int types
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
    }
}
