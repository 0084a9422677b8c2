/*
 * Pairs a text value with a highlight flag and a color, all set by the constructor into public
 * fields.
 */
namespace SelriVel.Tools.SearchUI
{
    using System.Drawing;
    public class Tokens
    {
        public string value;
        public bool IsHighlighted;
        public Color objColor;

        public Tokens(string p_value, bool p_IsHighlighted, Color p_objColor)
        {
            this.value = p_value;
            this.IsHighlighted = p_IsHighlighted;
            this.objColor = p_objColor;
        }
    }
}
