using System.Windows.Forms;

namespace SysFramework.Tools.SysCheckBox
{
    /// <summary>
    /// Adds nothing to CheckBox. It only gives the export controls their own type.
    /// </summary>
    public class SysCheckBox : CheckBox
    {
        public SysCheckBox()
        {
        }
    }
}
