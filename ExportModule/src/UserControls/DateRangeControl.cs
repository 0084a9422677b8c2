using System.Xml;

namespace ExportModule.UserControls
{
    /// <summary>
    /// The date filter of the live Exchange / Office 365 general settings: the DateFilterControl
    /// under the name LiveExchangeExportControl gives it; the export reads its dates.
    /// </summary>
    public class DateRangeControl : DateFilterControl
    {
        public DateRangeControl(XmlNode p_xmlNode) : base(p_xmlNode)
        {
        }
    }
}
