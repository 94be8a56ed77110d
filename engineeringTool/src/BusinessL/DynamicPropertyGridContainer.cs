using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Object for the items property grid whose properties are made at run time: one read-only
    /// text property per added name and value, in the order added. The grid shows it under
    /// className.
    /// </summary>
    public class DynamicPropertyGridContainer : ICustomTypeDescriptor
    {
        private readonly List<PropertyDescriptor> properties = new List<PropertyDescriptor>();

        /// <summary>
        /// Stays the type's own name until SetClassName is called.
        /// </summary>
        private string className = typeof(DynamicPropertyGridContainer).Name;

        /// <summary>
        /// No check is made. A null or empty name is stored as given, and ToString then returns it.
        /// </summary>
        public void SetClassName(string name)
        {
            className = name;
        }

        public void AddProperty(string name, string value)
        {
            properties.Add(new TextPropertyDescriptor(name, value));
        }

        public override string ToString()
        {
            return className;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // List.ToArray copies the list, so a collection already handed out does not change
            // when AddProperty is called later.
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        /// <summary>
        /// The attribute filter is ignored, so every added property is returned whatever filter the
        /// caller passes.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return GetProperties(); }
        public string GetClassName() { return className; }
        /// <summary>
        /// Built on every call, so it follows the latest SetClassName.
        /// </summary>
        public AttributeCollection GetAttributes() { return new AttributeCollection(new DisplayNameAttribute(className)); }
        public string GetComponentName() { return null; }
        /// <summary>
        /// Passing true stops TypeDescriptor from asking this object's own descriptor again, which
        /// would recurse back into this method.
        /// </summary>
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return null; }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return null; }
        public EventDescriptorCollection GetEvents() { return EventDescriptorCollection.Empty; }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
        /// <summary>
        /// Each descriptor holds its own value, so the owner of every property is this container.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        private class TextPropertyDescriptor : PropertyDescriptor
        {
            private readonly string value;

            /// <summary>
            /// MemberDescriptor rejects a null or empty name with an ArgumentException, so such
            /// names become "-". Two unnamed values then share the name "-".
            /// </summary>
            public TextPropertyDescriptor(string name, string value)
                : base(string.IsNullOrEmpty(name) ? "-" : name, null)
            {
                this.value = value;
            }

            public override Type ComponentType { get { return typeof(DynamicPropertyGridContainer); } }
            public override bool IsReadOnly { get { return true; } }
            public override Type PropertyType { get { return typeof(string); } }
            public override bool CanResetValue(object component) { return false; }
            /// <summary>
            /// The component argument is ignored. The value fixed at construction is returned, null
            /// included.
            /// </summary>
            public override object GetValue(object component) { return value; }
            public override void ResetValue(object component) { }
            /// <summary>
            /// Writes are dropped without error, in line with IsReadOnly.
            /// </summary>
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }
}
