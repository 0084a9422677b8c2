/*
 * Serializable data record for one filter, holding its name, field type, display name, messaging
 * item type and a tool-strip flag.
 */
using System;
using System.Windows.Forms;

namespace SelriVel.Tools.SearchUI
{
    [Serializable]
    class FilterCriteria
    {
        public String Name { get; set; }
        public String FieldType { get; set; }
        public String Display_name { get; set; }
        public MessagingItemType ItemType { get; set; }

        public bool isAddedInToolStrip { get; set; }
    }
}
