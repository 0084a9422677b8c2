/*
 * Wraps another PropertyDescriptor and replaces its display name, category and description with
 * text from MessageClass.m_objLocalLibrary in MessageClass.SELECTED_LANGUAGE. Value access, reset,
 * serialisation and type information all forward to the wrapped descriptor. Each lookup key is the
 * uppercased component type name, a part marker such as _DISPNAME_, and an uppercased field part.
 * Display name and description are looked up on every read, while category is looked up once and
 * cached.
 */
using System;
using System.ComponentModel;
using TORTEZA.SysMessagingItems;

namespace SelriVel.Tools.SearchUI
{
    public class GlobalizedPropertyDescriptor : PropertyDescriptor
    {
        #region Fields

        /// <summary>
        /// The wrapped descriptor to which every member that is not text forwards.
        /// </summary>
        private PropertyDescriptor basePropertyDescriptor;
        private string localizedCategory;
        private string localizedName = "";
        private string localizedDescription = "";


        private string m_displayname = "";
        private string m_categoryname = "";
        private string m_descriptionname = "";
        #endregion

        #region Constructors
        public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor)
            :
            base(basePropertyDescriptor)
        {
            this.basePropertyDescriptor = basePropertyDescriptor;

            m_displayname = this.basePropertyDescriptor.DisplayName;
            // Becomes the category key's field part, so display name "Size" gives "SizeCategory",
            // which is uppercased when the key is built.
            m_categoryname = this.basePropertyDescriptor.DisplayName + "Category";
            m_descriptionname = this.basePropertyDescriptor.DisplayName + "Description";
        }

        #endregion

        #region Methods

        public override bool CanResetValue(object component)
        {
            return basePropertyDescriptor.CanResetValue(component);
        }

        public override Type ComponentType
        {
            get
            {
                return basePropertyDescriptor.ComponentType;
            }
        }

        /// <summary>
        /// Builds the key from the component type name and the wrapped display name, so type Mail
        /// and name Subject give "MAIL_DISPNAME_SUBJECT". When the library returns null, the
        /// wrapped display name is used.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string tablename = "";
                string fieldname = "";
                TORTEZA.DeclaredEnums.LANGUAGE enumCurrentLanguage = MessageClass.SELECTED_LANGUAGE;

                if (tablename.Length == 0)
                {
                    tablename = basePropertyDescriptor.ComponentType.Name;
                }

                if (fieldname.Length == 0)
                {
                    fieldname = basePropertyDescriptor.DisplayName;
                }

                string strFromEnum = tablename.ToUpper() + "_DISPNAME_" + fieldname.ToUpper();
                string value = MessageClass.m_objLocalLibrary.GetString(strFromEnum, enumCurrentLanguage);

                localizedName = value != null ? value : basePropertyDescriptor.DisplayName;
                return localizedName;
            }
        }

        /// <summary>
        /// Cached on first read, so a later language change does not affect it. For type Mail and
        /// name Subject the key is "MAIL_CATEGORY_SUBJECTCATEGORY", and a null lookup caches "".
        /// </summary>
        public override string Category
        {
            get
            {
                if (localizedCategory == null)
                {
                    string tablename = "";
                    string value = null;

                    string strFromEnum = null;

                    string fieldname = "";
                    TORTEZA.DeclaredEnums.LANGUAGE enumCurrentLanguage = MessageClass.SELECTED_LANGUAGE;
                    if (tablename.Length == 0)
                    {
                        tablename = basePropertyDescriptor.ComponentType.Name;
                    }

                    if (fieldname.Length == 0)
                    {
                        fieldname = basePropertyDescriptor.DisplayName;
                    }

                    strFromEnum = tablename.ToUpper() + "_CATEGORY_" + m_categoryname.ToUpper();

                    value = MessageClass.m_objLocalLibrary.GetString(strFromEnum, enumCurrentLanguage);
                    localizedCategory = value != null ? value : "";
                }

                return localizedCategory;
            }
        }

        /// <summary>
        /// A GlobalizedPropertyAttribute on the property can set the table and field parts. The
        /// attribute type must match exactly, and when several match the last one wins. Empty parts
        /// fall back to the component type name and the display name, so Table "Item" with
        /// Description "Size" gives "ITEM_DESCRIPTION_SIZE". A missing text gives "".
        /// </summary>
        public override string Description
        {
            get
            {
                string tablename = "";
                string fieldname = "";
                TORTEZA.DeclaredEnums.LANGUAGE enumCurrentLanguage = MessageClass.SELECTED_LANGUAGE;

                string value = null;
                string strFromEnum = null;

                foreach (var attr in basePropertyDescriptor.Attributes)
                {
                    if (attr.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
                    {
                        fieldname = ((GlobalizedPropertyAttribute)attr).Description;
                        tablename = ((GlobalizedPropertyAttribute)attr).Table;
                    }
                }

                if (tablename.Length == 0)
                {
                    tablename = basePropertyDescriptor.ComponentType.Name;
                }

                if (fieldname.Length == 0)
                {
                    fieldname = basePropertyDescriptor.DisplayName;
                }

                strFromEnum = tablename.ToUpper() + "_DESCRIPTION_" + fieldname.ToUpper();
                value = MessageClass.m_objLocalLibrary.GetString(strFromEnum, enumCurrentLanguage);

                localizedDescription = value != null ? value : "";

                return localizedDescription;
            }
        }

        public override object GetValue(object component)
        {
            return basePropertyDescriptor.GetValue(component);
        }

        public override bool IsReadOnly
        {
            get
            {
                return basePropertyDescriptor.IsReadOnly;
            }
        }

        public override string Name
        {
            get
            {
                return basePropertyDescriptor.Name;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return basePropertyDescriptor.PropertyType;
            }
        }

        public override void ResetValue(object component)
        {
            basePropertyDescriptor.ResetValue(component);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return basePropertyDescriptor.ShouldSerializeValue(component);
        }

        public override void SetValue(object component, object value)
        {
            basePropertyDescriptor.SetValue(component, value);
        }
        #endregion
    }
}
