using System.Drawing;
using System.Windows.Forms;

namespace SysFramework.Tools.SysGroupBox
{
    /// <summary>
    /// A group box whose frame can be drawn in a colour of its own; Color.Empty keeps the standard frame.
    /// </summary>
    public class SysGroupBox : GroupBox
    {
        private Color m_GroupBoxBorderColor = Color.Empty;

        public Color GroupBoxBorderColor
        {
            get { return m_GroupBoxBorderColor; }
            set { m_GroupBoxBorderColor = value; Invalidate(); }
        }

        public SysGroupBox()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!m_GroupBoxBorderColor.IsEmpty)
            {
                using (Pen l_objPen = new Pen(m_GroupBoxBorderColor))
                {
                    int l_iTop = Font.Height / 2;
                    e.Graphics.DrawRectangle(l_objPen, 0, l_iTop, Width - 1, Height - l_iTop - 1);
                }
            }
        }
    }
}
