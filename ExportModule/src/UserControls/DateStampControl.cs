using System.Windows.Forms;

namespace ExportModule.UserControls
{
    /// <summary>
    /// The date stamp page; LiveExchangeExportControl only declares a field of it.
    /// </summary>
    public class DateStampControl : UserControl
    {
    }
}
