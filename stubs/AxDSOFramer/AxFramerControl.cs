// Stand-in for AxDSOFramer.AxFramerControl (the ActiveX host that shows Office documents): a plain control that
// names the document it was asked to open; Office documents can't be hosted here.
using System.IO;
using System.Windows.Forms;

namespace AxDSOFramer
{
    public class AxFramerControl : UserControl
    {
        private readonly Label m_lblFile = new Label();

        public AxFramerControl()
        {
            m_lblFile.Dock = DockStyle.Fill;
            m_lblFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            Controls.Add(m_lblFile);
        }

        /// <summary>Opens a document; the stand-in shows its name.</summary>
        public void Open(string p_strPath)
        {
            m_lblFile.Text = Path.GetFileName(p_strPath);
        }
    }
}
