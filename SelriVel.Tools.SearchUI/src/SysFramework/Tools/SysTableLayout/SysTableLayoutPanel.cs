/*
 * A TableLayoutPanel subclass that adds no behavior of its own.
 */
using System.Windows.Forms;

namespace SysFramework.Tools.SysTableLayout
{
    public class SysTableLayoutPanel : TableLayoutPanel
    {
        public SysTableLayoutPanel()
        {
        }
    }
}
