/*
 * Presents a CustomProperty to a property grid through the PropertyDescriptor model. Every member
 * reads from or writes to the stored property, and the component argument the grid passes is
 * ignored.
 */
namespace SelriVel.Tools.SearchUI
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Describes one CustomProperty to the property grid: its name, value, read-only state,
    /// visibility, category and description.
    /// </summary>
    public class CustomPropertyDescriptor : PropertyDescriptor
    {
        private CustomProperty m_Property;

        public CustomPropertyDescriptor(ref CustomProperty myProperty, Attribute[] attrs)
            : base(myProperty.Name, attrs)
        {
            m_Property = myProperty;
        }

        /// <summary>
        /// No component type is tied to the descriptor, since the value lives in the stored
        /// property, not in a component.
        /// </summary>
        public override Type ComponentType { get { return null; } }
        public override bool IsReadOnly { get { return m_Property.ReadOnly; } }
        public override bool IsBrowsable { get { return m_Property.Visible; } }
        public override string Category { get { return m_Property.Category; } }
        public override string Description { get { return m_Property.Description; } }
        /// <summary>
        /// The type follows the current value's runtime type, so a null value reports object; after
        /// SetValue with a value of another type the reported type changes with it.
        /// </summary>
        public override Type PropertyType { get { return m_Property.Value == null ? typeof(object) : m_Property.Value.GetType(); } }
        /// <summary>
        /// Resetting is not offered and nothing is marked for serialization.
        /// </summary>
        public override bool CanResetValue(object component) { return false; }
        public override object GetValue(object component) { return m_Property.Value; }
        public override void ResetValue(object component) { }
        public override void SetValue(object component, object value) { m_Property.Value = value; }
        public override bool ShouldSerializeValue(object component) { return false; }
    }
}
