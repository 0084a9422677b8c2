using System.Windows.Forms;

namespace ExportModule.UserControls
{
    /// <summary>
    /// The paper margin page; LiveExchangeExportControl only declares a field of it.
    /// </summary>
    public class PaperMargin : UserControl
    {
    }
}
