/*
 * Declares an attribute that can be placed once on a property, and is inherited by overriding
 * properties, to carry a resource name plus optional description and table strings. The attribute
 * only stores these three values; reading them back is left to whatever code inspects the
 * property.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

namespace SelriVel.Tools.SearchUI
{
    /// ---------------------------------------------------------------
    /// CLASS NAME: GlobalizedPropertyAttribute
    /// <summary>
    /// Purpose: To implement PropertyAttribute for displaying the controls
    /// </summary>
    ///----------------------------------------------------------------

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class GlobalizedPropertyAttribute : System.Attribute
    {
        private string resourceName = "";
        private string resourceDescription = "";
        private string resourceTable = "";

        /// <summary>
        /// Only the name is required. Description and Table stay empty strings unless they are set
        /// through named arguments or the setters.
        /// </summary>
        public GlobalizedPropertyAttribute(string name)
        {
            resourceName = name;
        }

        public string Name
        {
            get { return resourceName; }
            set { resourceName = value; }
        }

        public string Description
        {
            get { return resourceDescription; }
            set { resourceDescription = value; }
        }

        public string Table
        {
            get { return resourceTable; }
            set { resourceTable = value; }
        }
    }

}
