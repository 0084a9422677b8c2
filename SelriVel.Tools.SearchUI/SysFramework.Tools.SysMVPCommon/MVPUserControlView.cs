using System.Windows.Forms;

namespace SysFramework.Tools.SysMVPCommon
{
    /// <summary>
    /// Base of the framework's user-control views. The search control uses only what
    /// UserControl gives it.
    /// </summary>
    public class MVPUserControlView : UserControl
    {
    }
}
