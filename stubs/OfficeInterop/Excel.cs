// Stand-in for Microsoft.Office.Interop.Excel (Excel automation): the application, its open workbooks and closing
// one. No Excel runs here, so nothing ever hands out an Application and the list stays empty.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public class Workbooks : IEnumerable
    {
        internal readonly List<Workbook> m_Items = new List<Workbook>();

        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
    }

    public class Workbook
    {
        private readonly Workbooks m_Owner;

        public Workbook(Workbooks p_Owner, string p_FullName)
        {
            m_Owner = p_Owner;
            FullName = p_FullName;
        }

        public string FullName { get; private set; }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            m_Owner.m_Items.Remove(this);
        }
    }
}
