// Stand-in for CG.Controls.Grid.TreeListView (a commercial WinForms tree/list grid), written over DataGridView:
// rows, columns and cells kept as the search UI's objects and mirrored into the grid, check box / image / text
// columns, row details bands painted by the owner, hit tests, selection events, the vertical scroll bar. Only the
// members the search UI calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CG.Controls.Grid.Cells;
using CG.Controls.Grid.Columns;
using CG.Controls.Grid.Data;
using CG.Controls.Grid.Events;
using CG.Controls.Grid.Render;

namespace CG.Controls.Grid
{
    public class TreeListView : DataGridView
    {
        private readonly List<TreeListRow> m_RowList = new List<TreeListRow>();
        private readonly List<TreeListRow> m_WantSelected = new List<TreeListRow>();
        private readonly TreeListElement m_Header;
        private bool m_Syncing;

        public event RowDetailsPaintEventHandler RowDetailsPaint;
        public event BeforeRowAddEventHandler BeforeRowAdd;
        public event AfterSelectionChangeEventHandler AfterSelectionChange;

        public TreeListView()
        {
            Rows = new TreeListRowCollection(this);
            Columns = new TreeListColumnCollection(this);
            m_Header = new HeaderElement(this);
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            ReadOnly = true;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = SystemColors.Window;
            DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
            VerticalScrollBar = new GridScrollBar(base.VerticalScrollBar);
            CellMouseDown += TreeListView_CellMouseDown;
            SelectionChanged += TreeListView_SelectionChanged;
            RowPostPaint += TreeListView_RowPostPaint;
        }

        #region Settings the search UI sets
        public new TreeListRowCollection Rows { get; private set; }
        public new TreeListColumnCollection Columns { get; private set; }
        public bool ShowSelectionBorder { get; set; }
        public ColumnAdjustMode ColumnAdjustMode { get; set; }
        public SelectionType SelectionType { get; set; }
        public bool ShowHeaderSelection { get; set; }
        public bool AllowSort { get; set; }
        public bool TreeMode { get; set; }
        public Office2007TreeListRenderer Renderer { get; set; }
        protected new GridScrollBar VerticalScrollBar { get; private set; }

        public bool ShowRowHeaders
        {
            get { return RowHeadersVisible; }
            set { RowHeadersVisible = value; }
        }

        public Color GridLineColorHorizontal
        {
            get { return GridColor; }
            set { GridColor = value; }
        }

        public GridLines GridLines
        {
            get { return CellBorderStyle == DataGridViewCellBorderStyle.SingleHorizontal ? GridLines.Horizontal : GridLines.None; }
            set { CellBorderStyle = value == GridLines.Horizontal ? DataGridViewCellBorderStyle.SingleHorizontal : DataGridViewCellBorderStyle.None; }
        }
        #endregion

        public TreeListRow CreateRow()
        {
            return new TreeListRow(this);
        }

        /// <summary>The selected rows.</summary>
        public IList<TreeListElement> SelectedElements
        {
            get
            {
                List<TreeListElement> l_Selected = new List<TreeListElement>();
                lock (m_RowList)
                {
                    foreach (DataGridViewRow l_GridRow in SelectedRows)
                    {
                        if (l_GridRow.Index >= 0 && l_GridRow.Index < m_RowList.Count) l_Selected.Add(m_RowList[l_GridRow.Index]);
                    }
                }
                return l_Selected;
            }
        }

        /// <summary>
        /// The row under the point, or the header element for the header area and above it; Element is null only below
        /// the last row.
        /// </summary>
        public new HitTestData HitTest(int x, int y)
        {
            HitTestData l_Data = new HitTestData { RowIndex = -1 };
            int l_Top = ColumnHeadersVisible ? ColumnHeadersHeight : 0;
            if (y < l_Top)
            {
                l_Data.Element = m_Header;
                return l_Data;
            }
            // The grid's own hit test over its first column finds the row as drawn; under Mono,
            // FirstDisplayedScrollingRowIndex stays at the row shown before the list was scrolled.
            int l_Index = base.HitTest(RowHeadersVisible ? RowHeadersWidth + 1 : 1, y).RowIndex;
            if (l_Index >= 0)
            {
                l_Data.RowIndex = l_Index;
                l_Data.Element = RowAt(l_Index);
            }
            return l_Data;
        }

        /// <summary>Lays the rows out again after their details bands were opened or closed.</summary>
        public void RefreshGrouping()
        {
            RunOnUI(delegate
            {
                lock (m_RowList)
                {
                    for (int l_Index = 0; l_Index < m_RowList.Count && l_Index < base.Rows.Count; l_Index++)
                    {
                        base.Rows[l_Index].Height = RowHeightOf(m_RowList[l_Index]);
                    }
                }
                Invalidate();
            });
        }

        /// <summary>Shows the cell values as the rows now hold them (check states set from outside).</summary>
        public override void Refresh()
        {
            if (InvokeRequired && IsHandleCreated)
            {
                Invoke(new MethodInvoker(Refresh));
                return;
            }
            lock (m_RowList)
            {
                for (int l_Index = 0; l_Index < m_RowList.Count && l_Index < base.Rows.Count; l_Index++)
                {
                    TreeListRow l_Row = m_RowList[l_Index];
                    for (int l_Col = 0; l_Col < l_Row.Cells.Count && l_Col < base.Columns.Count; l_Col++)
                    {
                        object l_Value = GridValueOf(l_Row.Cells[l_Col]);
                        if (!Equals(base.Rows[l_Index].Cells[l_Col].Value, l_Value)) base.Rows[l_Index].Cells[l_Col].Value = l_Value;
                    }
                }
            }
            base.Refresh();
        }

        #region Rows and columns kept in step with the grid
        internal TreeListRow RowAt(int p_Index)
        {
            lock (m_RowList) return p_Index >= 0 && p_Index < m_RowList.Count ? m_RowList[p_Index] : null;
        }

        internal int RowCountOfList
        {
            get { lock (m_RowList) return m_RowList.Count; }
        }

        internal int IndexOfRow(TreeListRow p_Row)
        {
            lock (m_RowList) return m_RowList.IndexOf(p_Row);
        }

        internal void InsertRow(int p_Index, TreeListRow p_Row)
        {
            RowCancelEventArgs l_Args = new RowCancelEventArgs(p_Row);
            BeforeRowAdd?.Invoke(this, l_Args);
            if (l_Args.Cancel) return;
            RunOnUI(delegate
            {
                m_Syncing = true;
                try
                {
                    lock (m_RowList)
                    {
                        m_RowList.Insert(p_Index, p_Row);
                        base.Rows.Insert(p_Index, BuildGridRow(p_Row));
                        if (m_WantSelected.Remove(p_Row)) base.Rows[p_Index].Selected = true;
                    }
                }
                finally { m_Syncing = false; }
            });
        }

        internal void RemoveRowAt(int p_Index)
        {
            RunOnUI(delegate
            {
                m_Syncing = true;
                try
                {
                    int l_Value = base.VerticalScrollBar.Value;
                    lock (m_RowList)
                    {
                        m_RowList.RemoveAt(p_Index);
                        base.Rows.RemoveAt(p_Index);
                    }
                    // Mono scrolls to the next row when the row of the current cell goes; the list keeps its place
                    // instead (OnResize lays the rows out at the scroll bar's value).
                    if (base.VerticalScrollBar.Value != l_Value)
                    {
                        base.VerticalScrollBar.Value = Math.Min(l_Value, VerticalScrollBar.Maximum);
                        OnResize(EventArgs.Empty);
                    }
                }
                finally { m_Syncing = false; }
            });
        }

        internal void ClearRows()
        {
            RunOnUI(delegate
            {
                m_Syncing = true;
                try
                {
                    lock (m_RowList)
                    {
                        m_RowList.Clear();
                        base.Rows.Clear();
                    }
                }
                finally { m_Syncing = false; }
            });
        }

        internal void AddGridColumn(TreeListColumn p_Column)
        {
            DataGridViewColumn l_GridColumn;
            if (p_Column is TreeListCheckBoxColumn)
            {
                l_GridColumn = new DataGridViewCheckBoxColumn();
                l_GridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopCenter;
            }
            else if (p_Column.ColumnImage != null)
            {
                l_GridColumn = new DataGridViewImageColumn();
                l_GridColumn.DefaultCellStyle.NullValue = null;
            }
            else
            {
                l_GridColumn = new DataGridViewTextBoxColumn();
            }
            l_GridColumn.Name = p_Column.Name;
            l_GridColumn.HeaderText = p_Column.Text;
            l_GridColumn.Visible = p_Column.Visible;
            l_GridColumn.Width = p_Column.Width;
            l_GridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            l_GridColumn.Resizable = p_Column.AllowResize ? DataGridViewTriState.True : DataGridViewTriState.False;
            p_Column.m_GridColumn = l_GridColumn;
            RunOnUI(delegate { base.Columns.Add(l_GridColumn); });
        }

        internal bool IsRowSelected(TreeListRow p_Row)
        {
            int l_Index = IndexOfRow(p_Row);
            return l_Index >= 0 ? base.Rows[l_Index].Selected : m_WantSelected.Contains(p_Row);
        }

        /// <summary>Selects or clears a row without raising AfterSelectionChange (callers raise it themselves).</summary>
        internal void SelectRow(TreeListRow p_Row, bool p_Selected)
        {
            RunOnUI(delegate
            {
                m_Syncing = true;
                try
                {
                    int l_Index = IndexOfRow(p_Row);
                    if (l_Index >= 0) base.Rows[l_Index].Selected = p_Selected;
                    else if (p_Selected) m_WantSelected.Add(p_Row);
                    else m_WantSelected.Remove(p_Row);
                }
                finally { m_Syncing = false; }
            });
        }

        internal Rectangle GetRowBounds(TreeListRow p_Row)
        {
            int l_Index = IndexOfRow(p_Row);
            return l_Index >= 0 ? GetRowDisplayRectangle(l_Index, false) : Rectangle.Empty;
        }

        private DataGridViewRow BuildGridRow(TreeListRow p_Row)
        {
            DataGridViewRow l_GridRow = new DataGridViewRow();
            l_GridRow.CreateCells(this);
            for (int l_Col = 0; l_Col < p_Row.Cells.Count && l_Col < l_GridRow.Cells.Count; l_Col++)
            {
                object l_Value = GridValueOf(p_Row.Cells[l_Col]);
                if (l_Value is Image && !(l_GridRow.Cells[l_Col] is DataGridViewImageCell))
                {
                    l_GridRow.Cells[l_Col] = new DataGridViewImageCell();
                }
                if (l_GridRow.Cells[l_Col] is DataGridViewImageCell) l_GridRow.Cells[l_Col].Style.NullValue = null;
                l_GridRow.Cells[l_Col].Value = l_Value;
            }
            l_GridRow.Height = RowHeightOf(p_Row);
            return l_GridRow;
        }

        private static object GridValueOf(TreeListCell p_Cell)
        {
            if (p_Cell is CheckBoxCell) return Equals(p_Cell.Value, CheckState.Checked);
            if (p_Cell is ImageCell) return ((ImageCell)p_Cell).CellImage;
            return p_Cell.Value;
        }

        private static int RowHeightOf(TreeListRow p_Row)
        {
            int l_Height = Math.Max(p_Row.Height, 5);
            if (p_Row.RowDetails != null && p_Row.RowDetails.IsExpanded && p_Row.RowDetails.Height > 0)
            {
                l_Height += p_Row.RowDetails.Height;
            }
            return l_Height;
        }

        private void RunOnUI(MethodInvoker p_Action)
        {
            if (InvokeRequired && IsHandleCreated)
            {
                Invoke(p_Action);
            }
            else
            {
                p_Action();
            }
        }
        #endregion

        #region Grid events turned into the grid's own
        /// <summary>A press on a check box cell toggles it; the owner's MouseClick handler then reports the row.</summary>
        private void TreeListView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex >= Columns.Count) return;
            if (!(Columns[e.ColumnIndex] is TreeListCheckBoxColumn)) return;
            TreeListRow l_Row = RowAt(e.RowIndex);
            if (l_Row == null || e.ColumnIndex >= l_Row.Cells.Count) return;
            TreeListCell l_Cell = l_Row.Cells[e.ColumnIndex];
            l_Cell.Value = Equals(l_Cell.Value, CheckState.Checked) ? CheckState.Unchecked : CheckState.Checked;
            base.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = GridValueOf(l_Cell);
        }

        /// <summary>A selection moved with the keyboard is reported; mouse clicks are reported by the owner.</summary>
        private void TreeListView_SelectionChanged(object sender, EventArgs e)
        {
            if (m_Syncing || Control.MouseButtons != MouseButtons.None || SelectedRows.Count == 0) return;
            TreeListRow l_Row = RowAt(SelectedRows[0].Index);
            if (l_Row != null) AfterSelectionChange?.Invoke(this, new TreeListElementEventArgs(this, l_Row));
        }

        private void TreeListView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            TreeListRow l_Row = RowAt(e.RowIndex);
            if (l_Row == null || l_Row.RowDetails == null || !l_Row.RowDetails.IsExpanded || l_Row.RowDetails.Height <= 0) return;
            int l_Before = RowHeightOf(l_Row);
            // The band starts after a check box column: the grid draws the box in the middle of the row.
            int l_Indent = Columns.Count > 0 && Columns[0] is TreeListCheckBoxColumn ? base.Columns[0].Width : 0;
            Rectangle l_Bounds = new Rectangle(e.RowBounds.X + l_Indent, e.RowBounds.Bottom - l_Row.RowDetails.Height, e.RowBounds.Width - l_Indent, l_Row.RowDetails.Height);
            RowDetailsPaint?.Invoke(this, new RowDetailsEventArgs(l_Row, l_Bounds, e.Graphics));
            if (RowHeightOf(l_Row) != l_Before) BeginInvoke(new MethodInvoker(RefreshGrouping));
        }
        #endregion

        /// <summary>The header area as a hit-test element.</summary>
        private class HeaderElement : TreeListElement
        {
            public HeaderElement(TreeListView p_TreeListView) { TreeListView = p_TreeListView; }
            public override bool IsSelected { get { return false; } set { } }
        }
    }

    /// <summary>
    /// The grid's vertical scroll bar as the grid reports it: a Scroll event carries the value before the scroll and the
    /// vertical orientation (Mono's carry -1 and horizontal), and Maximum is the largest value the thumb reaches (Mono's
    /// Maximum counts the last page in).
    /// </summary>
    public class GridScrollBar
    {
        private readonly ScrollBar m_Bar;
        private int m_Value, m_ValueBefore;

        public event ScrollEventHandler Scroll;

        internal GridScrollBar(ScrollBar p_Bar)
        {
            m_Bar = p_Bar;
            m_Bar.ValueChanged += delegate { m_ValueBefore = m_Value; m_Value = m_Bar.Value; };
            // Mono moves the value before it reports a thumb drag, and after it reports the other scrolls.
            m_Bar.Scroll += delegate(object sender, ScrollEventArgs e)
            {
                int l_OldValue = e.Type == ScrollEventType.ThumbTrack ? m_ValueBefore : m_Bar.Value;
                Scroll?.Invoke(this, new ScrollEventArgs(e.Type, l_OldValue, e.NewValue, ScrollOrientation.VerticalScroll));
            };
        }

        public int Minimum { get { return m_Bar.Minimum; } }
        public int Maximum { get { return Math.Max(m_Bar.Minimum, m_Bar.Maximum - m_Bar.LargeChange + 1); } }

        public int Value
        {
            get { return m_Bar.Value; }
            set { m_Bar.Value = value; }
        }
    }

    public class TreeListRowCollection : IEnumerable<TreeListRow>
    {
        private readonly TreeListView m_Owner;

        internal TreeListRowCollection(TreeListView p_Owner)
        {
            m_Owner = p_Owner;
        }

        public int Count { get { return m_Owner.RowCountOfList; } }

        public TreeListRow this[int p_Index]
        {
            get
            {
                TreeListRow l_Row = m_Owner.RowAt(p_Index);
                if (l_Row == null) throw new ArgumentOutOfRangeException("p_Index");
                return l_Row;
            }
        }

        public void Insert(int p_Index, TreeListRow p_Row) { m_Owner.InsertRow(p_Index, p_Row); }
        public void Add(TreeListRow p_Row) { m_Owner.InsertRow(Count, p_Row); }
        public void RemoveAt(int p_Index) { m_Owner.RemoveRowAt(p_Index); }
        public void Clear() { m_Owner.ClearRows(); }

        public void Remove(TreeListRow p_Row)
        {
            int l_Index = m_Owner.IndexOfRow(p_Row);
            if (l_Index >= 0) m_Owner.RemoveRowAt(l_Index);
        }

        public IEnumerator<TreeListRow> GetEnumerator()
        {
            List<TreeListRow> l_Rows = new List<TreeListRow>();
            for (int l_Index = 0; l_Index < Count; l_Index++) l_Rows.Add(m_Owner.RowAt(l_Index));
            return l_Rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
