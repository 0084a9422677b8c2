using System.Windows.Forms;

namespace SysFramework.Tools.SysRadioButton
{
    /// <summary>
    /// Adds nothing to RadioButton. It only gives the export controls their own type.
    /// </summary>
    public class SysRadioButton : RadioButton
    {
        public SysRadioButton()
        {
        }
    }
}
