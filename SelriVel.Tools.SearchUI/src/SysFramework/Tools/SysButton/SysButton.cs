/*
 * SysButton is a Button with no added behavior. SysLabel can move its outermost ancestor control
 * when the user drags it with the left mouse button while Movable is true. OnMouseDown finds that
 * ancestor once and records where the press happened. OnMouseMove then shifts the ancestor by the
 * distance the pointer has moved from that point.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SysFramework.Tools.SysButton
{
    public class SysButton : Button
    {
        public SysButton()
        {
        }
    }
}

namespace SysFramework.Tools.SysLabel
{

    public class SysLabel : Label
    {
        #region Private member variables

        /// <summary>
        /// This is the top of the Parent chain, found on the first mouse down while Movable is true
        /// and cached afterwards. It stays null if Movable was false at every press.
        /// </summary>
        private Control m_parent;
        private Point PanelMouseDownLocation;

        #endregion

        #region encapsulated member vars
        internal bool m_movable;

        public bool Movable
        {
            get { return m_movable; }
            set { m_movable = value; }
        }

        #endregion

        #region constructor
        public SysLabel()
        {
        }

        #endregion

        #region event overrides

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && (m_parent != null) && m_movable)
            {
                // For example, a press at X=10 followed by a move to X=15 shifts the ancestor 5
                // pixels right. The label moves with it, so the pointer ends up near X=10 again.
                m_parent.Left = m_parent.Left + (e.X - PanelMouseDownLocation.X);
                m_parent.Top = m_parent.Top + (e.Y - PanelMouseDownLocation.Y);
            }
        }

        /// <summary>
        /// This climbs Parent links recursively until it reaches a control with no Parent. A null
        /// argument leaves m_parent as it was.
        /// </summary>
        private void getParentForm(Control p_control)
        {
            if (p_control != null)
            {
                if (p_control.Parent == null)
                {
                    m_parent = p_control;
                }
                else
                {
                    getParentForm(p_control.Parent);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (m_movable)
            {
                if (m_parent == null)
                {
                    getParentForm(this.Parent);
                }

                if (e.Button == MouseButtons.Left)
                {
                    PanelMouseDownLocation = e.Location;
                }
            }
        }
        #endregion
    }
}
