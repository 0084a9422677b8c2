/*
 * Draws an optional silver frame and lets a left-button drag move the panel's topmost ancestor: a
 * press stores that ancestor and the press point, and each move with the button held shifts the
 * ancestor by the pointer's offset from that point.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SysFramework.Tools.SysPanel
{
    /// <summary>
    /// A panel that can be double-buffered, draw a border, and, when Movable is set, move its
    /// topmost ancestor control with a left-button drag.
    /// </summary>
    public class SysPanel : Panel
    {
        /// <summary>
        /// The border drawn around the panel: none, or a silver line.
        /// </summary>
        public enum MyEnum
        {
            LockEdit,
            None,
            SilverPanelBorder
        }

        #region Private member variables

        private Control m_parent;
        private Point PanelMouseDownLocation;
        private MyEnum m_PanelBorderColor;

        #endregion

        #region encapsulated member vars

        public bool DoubleBuffer
        {
            get { return DoubleBuffered; }
            set { DoubleBuffered = value; }
        }

        public bool IsCurledEdge { get; set; }

        public bool Movable { get; set; }

        public MyEnum PanelBorderColor
        {
            get { return m_PanelBorderColor; }
            set { m_PanelBorderColor = value; Invalidate(); }
        }

        #endregion

        #region constructor
        public SysPanel()
        {
        }
        #endregion

        #region event overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only SilverPanelBorder draws; the rectangle is Width - 1 by Height - 1 so its right
            // and bottom edges stay inside the panel.
            if (m_PanelBorderColor == MyEnum.SilverPanelBorder)
            {
                e.Graphics.DrawRectangle(Pens.Silver, 0, 0, Width - 1, Height - 1);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (Movable && e.Button == MouseButtons.Left)
            {
                m_parent = this;
                // Walks up to the topmost control, so the drag moves everything that holds the
                // panel; a panel with no parent moves itself.
                while (m_parent.Parent != null)
                {
                    m_parent = m_parent.Parent;
                }
                PanelMouseDownLocation = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if ((e.Button == MouseButtons.Left) && (m_parent != null) && Movable)
            {
                // E.g. pressed at (10,10), pointer now at (15,12): the ancestor moves 5 right and
                // 2 down, which carries the panel with it so the pointer is back at (10,10) in
                // panel terms.
                m_parent.Left = m_parent.Left + (e.X - PanelMouseDownLocation.X);
                m_parent.Top = m_parent.Top + (e.Y - PanelMouseDownLocation.Y);
            }
        }

        #endregion
    }
}
