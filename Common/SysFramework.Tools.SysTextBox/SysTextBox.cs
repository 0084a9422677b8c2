/*
 * Draws a grey cue text over the text box after the native control has painted, and only while the
 * box is empty, unfocused and has a non-empty CueText, so the hint never becomes part of Text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SysFramework.Tools.SysTextBox
{
    /// <summary>
    /// A text box that shows a grey hint (CueText) while it is empty and has no focus.
    /// </summary>
    public class SysTextBox : TextBox
    {
        private const int WM_PAINT = 0x000F;
        private string m_CueText = string.Empty;

        public string CueText
        {
            get { return m_CueText; }
            // Null becomes empty so WndProc can always read Length, and Invalidate repaints so a
            // new hint shows at once.
            set { m_CueText = value ?? string.Empty; Invalidate(); }
        }

        public SysTextBox()
        {
        }

        protected override void WndProc(ref Message m)
        {
            // The native paint runs first; drawing the hint before it would be painted over.
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && TextLength == 0 && !Focused && m_CueText.Length > 0)
            {
                using (Graphics l_objGraphics = CreateGraphics())
                {
                    TextRenderer.DrawText(l_objGraphics, m_CueText, Font, ClientRectangle, SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
        }
    }
}
