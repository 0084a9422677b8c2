/*
 * Exposes a list of named values to components that discover properties through
 * ICustomTypeDescriptor, such as a property grid. CustomPropertyGridClass stores CustomProperty
 * items in its CollectionBase list. Its attribute-taking GetProperties turns each stored item, in
 * list order, into a CustomPropertyDescriptor, so the items appear as properties of the
 * collection. The other descriptor members return the class's own metadata from TypeDescriptor.
 * CustomProperty fixes its name and flags at construction and leaves value, category and
 * description writable.
 */
namespace SelriVel.Tools.SearchUI
{
    using System.Collections;
    using System.ComponentModel;

    /// <summary>
    /// Summary description for CustomPropertyGridClass
    /// Implements the CollectionBase to allow a collection
    /// Implements the ICustomTypeDescriptor interface to overwrite the
    /// interface method to be able to pass the Collection to the
    /// property gridBase
    /// </summary>
    public class CustomPropertyGridClass : CollectionBase, ICustomTypeDescriptor
    {
        /// <summary>
        /// This method add an item to the collection
        /// </summary>
        /// <param name="Value">Type CustomProperty class</param>
        /// <returns></returns>
        public void Add(CustomProperty Value)
        {
            // Duplicates are accepted, including items with the same Name; Remove later drops only
            // the first of them.
            List.Add(Value);
        }
        /// <summary>
        /// Remove a CustomPropertyClass
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public void Remove(string Name)
        {
            // Scans in list order and removes only the first item whose Name matches under
            // ordinal, case-sensitive comparison. Returning right after the removal keeps the
            // foreach from stepping on through a list it just changed, which would throw. With no
            // match the list is left unchanged.
            foreach (CustomProperty DP in List)
            {
                if (DP.Name == Name)
                {
                    List.Remove(DP);
                    return;
                }
            }
        }
        /// <summary>
        /// Returns a DynamicProperty class for a given index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public CustomProperty this[int index]
        {
            get
            {
                // An index outside 0..Count-1 throws ArgumentOutOfRangeException from the
                // underlying list.
                return ((CustomProperty)List[index]);
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Overwrite ICustomTypeDescriptor interface methods
        /// </summary>
        public string GetClassName()
        {
            // Passing true as noCustomTypeDesc makes TypeDescriptor read the class's own metadata
            // instead of calling back into this ICustomTypeDescriptor, which would recurse; the
            // delegating members below rely on the same flag.
            return System.ComponentModel.TypeDescriptor.GetClassName(this, true);
        }
        public AttributeCollection GetAttributes()
        {
            return System.ComponentModel.TypeDescriptor.GetAttributes(this, true);
        }
        public string GetComponentName()
        {
            return System.ComponentModel.TypeDescriptor.GetComponentName(this, true);
        }
        public TypeConverter GetConverter()
        {
            return System.ComponentModel.TypeDescriptor.GetConverter(this, true);
        }
        public EventDescriptor GetDefaultEvent()
        {
            return System.ComponentModel.TypeDescriptor.GetDefaultEvent(this, true);
        }
        public PropertyDescriptor GetDefaultProperty()
        {
            return System.ComponentModel.TypeDescriptor.GetDefaultProperty(this, true);
        }
        public object GetEditor(System.Type editorBaseType)
        {
            return System.ComponentModel.TypeDescriptor.GetEditor(this, editorBaseType, true);
        }
        public EventDescriptorCollection GetEvents(System.Attribute[] attributes)
        {
            return System.ComponentModel.TypeDescriptor.GetEvents(this, attributes, true);
        }
        public EventDescriptorCollection GetEvents()
        {
            return System.ComponentModel.TypeDescriptor.GetEvents(this, true);
        }
        /// <summary>
        /// This method returns the properties
        /// </summary>
        /// <returns></returns>
        public PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
        {
            // Create a new collection object PropertyDescriptorCollection
            PropertyDescriptor[] newProps = new PropertyDescriptor[this.Count];
            // Builds one descriptor per stored item in list order and forwards the caller's
            // attributes unfiltered. For example, items "Name" and "Size" give two descriptors in
            // that order, and an empty collection gives an empty set.
            for (int i = 0; i < this.Count; i++)
            {
                CustomProperty DP = (CustomProperty)this[i];
                newProps[i] = new CustomPropertyDescriptor(ref DP, attributes);
            }

            // return the property descriptor
            return new PropertyDescriptorCollection(newProps);

        }
        public PropertyDescriptorCollection GetProperties()
        {
            // Unlike the overload above, this returns the reflected properties of the collection
            // class itself, not the stored items.
            return System.ComponentModel.TypeDescriptor.GetProperties(this, true);
        }
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor built above is bound to the collection itself as owner, whatever
            // item it describes.
            return this;
        }
    }

    /// <summary>
    /// Summary description for CustomProperty class
    /// </summary>
    public class CustomProperty
    {
        private bool bReadOnly;
        private object objValue;
        private string sName = string.Empty;
        private bool bVisible = true;
        private string sCategory = string.Empty;
        private string sDescription = string.Empty;
        /// <summary>
        /// Name, read-only and visible can be set only here, since their properties have no
        /// setters; value, category and description can change later.
        /// </summary>
        public CustomProperty(string sName,
                object value,
                bool bReadOnly,
                bool bVisible, string sCategory, string sdescription)
        {
            this.sName = sName;
            this.objValue = value;
            this.bReadOnly = bReadOnly;
            this.bVisible = bVisible;
            this.sCategory = sCategory;
            this.sDescription = sdescription;
        }
        public bool ReadOnly
        {
            get { return this.bReadOnly; }
        }
        public string Name
        {
            get { return sName; }
        }
        public bool Visible
        {
            get { return bVisible; }
        }
        public object Value
        {
            get { return this.objValue; }
            set { this.objValue = value; }
        }
        public string Category
        {
            get { return this.sCategory; }
            set { this.sCategory = value; }
        }
        public string Description
        {
            get { return this.sDescription; }
            set { this.sDescription = value; }
        }
    }
}
