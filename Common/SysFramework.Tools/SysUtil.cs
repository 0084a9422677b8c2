/*
 * Shows a standard message box, mapping the program's choice and icon enums onto WinForms buttons
 * and icons; the second overload only builds the title from two parts.
 */
using System.Windows.Forms;

namespace SysFramework.Tools
{
    public enum Choice { Ok, OK, YesNo }

    public enum IconType { Error, ERROR, Information, Question, OK, exclamination }

    /// <summary>
    /// The programs' alert box.
    /// </summary>
    public static class SysUtil
    {
        public static DialogResult ShowAlert(string p_strTitle, string p_strMessage, Choice p_Choice, IconType p_IconType)
        {
            // Only YesNo gives two buttons; Ok and OK both give a single OK button.
            MessageBoxButtons l_Buttons = p_Choice == Choice.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            MessageBoxIcon l_Icon;
            switch (p_IconType)
            {
                case IconType.Error:
                case IconType.ERROR: l_Icon = MessageBoxIcon.Error; break;
                case IconType.Question: l_Icon = MessageBoxIcon.Question; break;
                case IconType.exclamination: l_Icon = MessageBoxIcon.Exclamation; break;
                // Information, OK and any other value show the information icon.
                default: l_Icon = MessageBoxIcon.Information; break;
            }
            return MessageBox.Show(p_strMessage, p_strTitle, l_Buttons, l_Icon);
        }

        public static DialogResult ShowAlert(string p_strBrand, string p_strProduct, string p_strMessage, Choice p_Choice, IconType p_IconType)
        {
            // Brand and product are joined by one space, e.g. "Brand" and "Viewer" give the title
            // "Brand Viewer".
            return ShowAlert(p_strBrand + " " + p_strProduct, p_strMessage, p_Choice, p_IconType);
        }
    }
}
