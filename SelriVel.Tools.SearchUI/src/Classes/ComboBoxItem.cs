/*
 * Pairs display text with a hidden name. ToString returns the display text, which a ComboBox shows
 * as the item's text, and ItemName gives back the hidden name.
 */
using System;

namespace SelriVel.Tools.SearchUI.Classes
{
    public class ComboBoxItem
    {
        String displayValue;
        String hiddenValue;

        public ComboBoxItem(String ItemDisplayName, String ItemName)
        {
            displayValue = ItemDisplayName;
            hiddenValue = ItemName;
        }

        public String ItemName
        {
            get { return hiddenValue; }
        }

        public override string ToString()
        {
            return displayValue;
        }
    }
}
