// Stand-in for CG.Controls.Grid (a commercial WinForms tree/list grid): the rows, cells, columns and details bands
// that the search UI's result lists use. Only the members the search UI calls; the control is in TreeListView.cs.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CG.Controls.Grid.Cells;
using CG.Controls.Grid.Columns;
using CG.Controls.Grid.Data;
using CG.Controls.Grid.Filter;

namespace CG.Controls.Grid
{
    public enum ColumnAdjustMode { None }
    public enum SelectionType { FullRow }
    public enum GridLines { None, Horizontal }

    /// <summary>Something that can be hit and selected in a grid: a row, or the header area.</summary>
    public class TreeListElement
    {
        public TreeListView TreeListView { get; protected set; }
        public virtual bool IsSelected { get; set; }
    }
}

namespace CG.Controls.Grid.Data
{
    /// <summary>One row: its cells (one per column), tag, height and optional details band.</summary>
    public class TreeListRow : TreeListElement
    {
        public TreeListRow(TreeListView p_TreeListView)
        {
            TreeListView = p_TreeListView;
            Cells = new TreeListCellCollection(this);
            Height = 18;
        }

        public TreeListCellCollection Cells { get; private set; }
        public int Height { get; set; }
        public object Tag { get; set; }
        public TreeListRowDetails RowDetails { get; set; }
        public bool IsExpanded { get; set; }

        public override bool IsSelected
        {
            get { return TreeListView != null && TreeListView.IsRowSelected(this); }
            set { if (TreeListView != null) TreeListView.SelectRow(this, value); }
        }

        public Rectangle Bounds
        {
            get { return TreeListView == null ? Rectangle.Empty : TreeListView.GetRowBounds(this); }
        }

        /// <summary>A row with a check box column reads as its check state ("Checked"/"Unchecked").</summary>
        public override string ToString()
        {
            if (Cells.Count > 0 && Cells[0] is CheckBoxCell)
            {
                return System.Convert.ToString(Cells[0].Value);
            }
            return base.ToString();
        }
    }

    public class TreeListCellCollection : IEnumerable<TreeListCell>
    {
        private readonly List<TreeListCell> m_Cells = new List<TreeListCell>();
        private readonly TreeListRow m_Row;

        internal TreeListCellCollection(TreeListRow p_Row)
        {
            m_Row = p_Row;
        }

        public int Count { get { return m_Cells.Count; } }
        public TreeListCell this[int p_Index] { get { return m_Cells[p_Index]; } }

        /// <summary>The cell under the column of that name.</summary>
        public TreeListCell this[string p_ColumnName]
        {
            get
            {
                int l_Index = m_Row.TreeListView.Columns.IndexOf(p_ColumnName);
                return l_Index >= 0 && l_Index < m_Cells.Count ? m_Cells[l_Index] : null;
            }
        }

        public void Add(TreeListCell p_Cell)
        {
            if (m_Row.TreeListView != null && m_Cells.Count < m_Row.TreeListView.Columns.Count)
            {
                p_Cell.ParentColumn = m_Row.TreeListView.Columns[m_Cells.Count];
            }
            m_Cells.Add(p_Cell);
        }

        public IEnumerator<TreeListCell> GetEnumerator() { return m_Cells.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_Cells.GetEnumerator(); }
    }

    /// <summary>The band under a row that its owner paints (RowDetailsPaint); Data holds what it needs.</summary>
    public class TreeListRowDetails
    {
        public TreeListRowDetails()
        {
            Data = new Dictionary<string, object>();
            IsExpanded = true;
        }

        public Dictionary<string, object> Data { get; private set; }
        public int Height { get; set; }
        public int ExpansionIndicatorHeight { get; set; }
        public bool IsExpanded { get; set; }
    }

    /// <summary>What lies under a point: a row (RowIndex >= 0), the header (RowIndex -1), or nothing.</summary>
    public class HitTestData
    {
        public TreeListElement Element { get; internal set; }
        public int RowIndex { get; internal set; }
    }
}

namespace CG.Controls.Grid.Cells
{
    public class TreeListCell
    {
        public TreeListCell() { }
        public TreeListCell(object p_Value) { Value = p_Value; }

        public object Value { get; set; }
        public TreeListColumn ParentColumn { get; internal set; }
    }

    public class ImageCell : TreeListCell
    {
        public Image CellImage { get; set; }
        public int Height { get; set; }
    }

    public class CheckBoxCell : TreeListCell
    {
        public CheckBoxCell() { Value = CheckState.Unchecked; }
        public CheckBoxCell(CheckState p_State) { Value = p_State; }
    }
}

namespace CG.Controls.Grid.Columns
{
    public class TreeListColumn
    {
        private string m_Text = "";
        private bool m_Visible = true;
        private int m_Width = 100;
        internal DataGridViewColumn m_GridColumn;

        public string Name { get; set; }
        public bool WordWrap { get; set; }
        public bool AllowResize { get; set; } = true;
        public bool AllowEdit { get; set; }
        public Image ColumnImage { get; set; }

        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; if (m_GridColumn != null) m_GridColumn.HeaderText = value; }
        }

        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; if (m_GridColumn != null) m_GridColumn.Visible = value; }
        }

        public int Width
        {
            get { return m_Width; }
            set { m_Width = value; if (m_GridColumn != null) m_GridColumn.Width = value; }
        }
    }

    public class TreeListCheckBoxColumn : TreeListColumn
    {
        public StringAlignment AlignCellHorizontal { get; set; }
        public StringAlignment AlignHeaderHorizontal { get; set; }
        public FilterBase Filter { get; set; }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> m_Columns = new List<TreeListColumn>();
        private readonly TreeListView m_Owner;

        internal TreeListColumnCollection(TreeListView p_Owner)
        {
            m_Owner = p_Owner;
        }

        public int Count { get { return m_Columns.Count; } }
        public TreeListColumn this[int p_Index] { get { return m_Columns[p_Index]; } }

        public int IndexOf(string p_Name)
        {
            return m_Columns.FindIndex(c => c.Name == p_Name);
        }

        public void Add(TreeListColumn p_Column)
        {
            m_Columns.Add(p_Column);
            m_Owner.AddGridColumn(p_Column);
        }

        public IEnumerator<TreeListColumn> GetEnumerator() { return m_Columns.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_Columns.GetEnumerator(); }
    }
}
