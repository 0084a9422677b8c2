using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// The Bates number page; no button of LiveExchangeExportControl opens it.
    /// </summary>
    public class BatesNumberControl : UserControl
    {
        public BatesNumberControl(XmlNode p_xmlNode, XmlNode p_xmlAllSettings)
        {
        }
    }
}
