using System.Windows.Forms;

namespace SysFramework.Tools.SysComboBox
{
    /// <summary>
    /// Adds nothing to ComboBox. It only gives the export controls their own type.
    /// </summary>
    public class SysComboBox : ComboBox
    {
        public SysComboBox()
        {
        }
    }
}
