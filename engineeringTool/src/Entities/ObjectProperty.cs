/*
 * Describes one object's properties as bound data: identifiers and names, type, value, range and
 * unit held as strings, numeric limits with a b prefix, and a list of MappingBacnetItemProperty
 * entries. It derives from BaseHandler, but none of its setters call NotifyPropertyChanged.
 */
using engineeringTool.BusinessL;
using engineeringTool.Models;
using System.Collections.Generic;

namespace engineeringTool.Entities
{
    public class ObjectProperty : BaseHandler
    {
        private string _modifiedOName;
        public ObjectProperty() :
            base()
        {
            // Every string except modifiedOName, bIncrement and bDecimalplace starts empty, and
            // itemProperties starts as an empty list so callers can add to it at once.
            id = string.Empty;
            objectId = string.Empty;
            objectName = string.Empty;
            type = string.Empty;
            value = string.Empty;
            min = string.Empty;
            max = string.Empty;
            unit = string.Empty;
            allObjectProperties = string.Empty;
            itemProperties = new List<MappingBacnetItemProperty>();
        }
        public string id { get; set; }
        public string objectId { get; set; }
        public string objectName { get; set; }
        /// <summary>
        /// modifiedOName has a backing field but no notification, and it stays null until set.
        /// </summary>
        public string modifiedOName
        {
            get { return _modifiedOName; }
            set
            {
                _modifiedOName = value;
            }
        }
        public string type { get; set; }
        public string value { get; set; }
        public string min { get; set; }
        public string max { get; set; }
        public string unit { get; set; }
        public string allObjectProperties { get; set; }
        /// <summary>
        /// bMinValue and bMaxValue are doubles that start at zero, unlike min and max above, which
        /// are strings.
        /// </summary>
        public double bMinValue { get; set; }
        public double bMaxValue { get; set; }
        public string bIncrement { get; set; }
        public string bDecimalplace { get; set; }
        public bool bIsReadable { get; set; }
        public int objectControllerType { get; set; }
        public List<MappingBacnetItemProperty> itemProperties { get; set; }
    }
}
