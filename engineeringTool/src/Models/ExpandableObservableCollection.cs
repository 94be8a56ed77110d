/*
 * Lets a property grid expand the collection into one read-only entry per item. GetProperties
 * builds a new descriptor per index on every call, so the entries follow the current Count.
 * ToString gives the text of the collapsed row. The other ICustomTypeDescriptor members defer to
 * TypeDescriptor with the noCustomTypeDesc flag set to true, so they read the type's standard
 * metadata and do not call back into this class.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace engineeringTool.Models
{
    /// <summary>
    /// ObservableCollection that a property grid shows as an expandable entry with one read-only
    /// sub-entry per item ("[0]", "[1]", ...), each item itself expandable.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ExpandableObservableCollection<T> : ObservableCollection<T>, ICustomTypeDescriptor
    {
        /// <summary>
        /// Built anew on each call, so after items are added or removed the grid's next query sees
        /// exactly Count entries; three items give "[0]", "[1]" and "[2]".
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptor[] items = new PropertyDescriptor[Count];
            for (int i = 0; i < Count; i++)
            {
                items[i] = new ItemPropertyDescriptor(this, i);
            }
            return new PropertyDescriptorCollection(items);
        }

        /// <summary>
        /// The attribute filter is ignored, and the full list is returned whatever the grid asks
        /// for.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        /// <summary>
        /// The collapsed row shows only the item count, for example "(3)" for three items.
        /// </summary>
        public override string ToString()
        {
            return "(" + Count + ")";
        }

        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        /// <summary>
        /// No default property, so no item entry is preselected.
        /// </summary>
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        /// <summary>
        /// The owner of every descriptor is the collection itself, and ItemPropertyDescriptor reads
        /// from its own collection reference rather than from the component passed in.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        /// <summary>
        /// Exposes one position as a read-only property named "[index]", with
        /// ExpandableObjectConverter attached so the item's own properties can be expanded beneath
        /// it.
        /// </summary>
        private class ItemPropertyDescriptor : PropertyDescriptor
        {
            private readonly ExpandableObservableCollection<T> collection;
            /// <summary>
            /// Only the position is kept, and the item is looked up at that position on every read.
            /// </summary>
            private readonly int index;

            public ItemPropertyDescriptor(ExpandableObservableCollection<T> collection, int index)
                : base("[" + index + "]", new Attribute[] { new TypeConverterAttribute(typeof(ExpandableObjectConverter)) })
            {
                this.collection = collection;
                this.index = index;
            }

            public override Type ComponentType { get { return collection.GetType(); } }
            public override bool IsReadOnly { get { return true; } }
            public override Type PropertyType { get { return typeof(T); } }
            public override bool CanResetValue(object component) { return false; }
            /// <summary>
            /// If the collection shrank after this descriptor was made, an index past the end gives
            /// default(T) instead of throwing; index 4 with a Count of 3 yields default(T).
            /// </summary>
            public override object GetValue(object component) { return index < collection.Count ? collection[index] : default(T); }
            public override void ResetValue(object component) { }
            /// <summary>
            /// Writes are dropped, which matches IsReadOnly being true.
            /// </summary>
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }
}
