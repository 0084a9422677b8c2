using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// A page of the live Exchange / Office 365 general settings; the export reads nothing from it.
    /// </summary>
    public class CategoryControl : UserControl
    {
        public CategoryControl(XmlNode p_xmlNode)
        {
        }
    }
}
