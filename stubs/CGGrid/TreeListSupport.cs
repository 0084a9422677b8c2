// Stand-in for CG.Controls.Grid (a commercial WinForms tree/list grid): event arguments, filter and renderer
// settings, and the drawing helper that the search UI's result lists use. Only the members the search UI calls.
using System;
using System.ComponentModel;
using System.Drawing;
using CG.Controls.Grid.Data;

namespace CG.Controls.Grid.Events
{
    public delegate void RowDetailsPaintEventHandler(object sender, RowDetailsEventArgs e);
    public delegate void BeforeRowAddEventHandler(object sender, RowCancelEventArgs e);
    public delegate void AfterSelectionChangeEventHandler(object sender, TreeListElementEventArgs e);

    public class RowCancelEventArgs : CancelEventArgs
    {
        public RowCancelEventArgs(TreeListRow p_Row) { Row = p_Row; }
        public TreeListRow Row { get; private set; }
    }

    public class RowDetailsEventArgs : EventArgs
    {
        public RowDetailsEventArgs(TreeListRow p_Row, Rectangle p_Bounds, Graphics p_Graphics)
        {
            Row = p_Row;
            Bounds = p_Bounds;
            Graphics = p_Graphics;
        }

        public TreeListRow Row { get; private set; }
        public Rectangle Bounds { get; private set; }
        public Graphics Graphics { get; private set; }
    }

    public class TreeListElementEventArgs : EventArgs
    {
        public TreeListElementEventArgs(TreeListView p_TreeListView, TreeListElement p_Element)
        {
            TreeListView = p_TreeListView;
            RelatedElement = p_Element;
        }

        public TreeListView TreeListView { get; private set; }
        public TreeListElement RelatedElement { get; private set; }
    }
}

namespace CG.Controls.Grid.Filter
{
    public enum EnFiltermode { None, CustomFilter, TextHighlight }

    public class FilterTraceSettings
    {
        public Color BackColor1 { get; set; }
        public Color BackColor2 { get; set; }
    }

    /// <summary>Column filter settings; the stand-in filters nothing.</summary>
    public class FilterBase
    {
        public bool HasUI { get; set; }
        public EnFiltermode FilterMode { get; set; }
        public FilterTraceSettings TraceSettings { get; } = new FilterTraceSettings();
    }

    public class CheckBoxColumnFilter : FilterBase
    {
        public CheckBoxColumnFilter(TreeListView p_TreeListView) { }
    }
}

namespace CG.Controls.Grid.Render
{
    /// <summary>Look of the grid; the stand-in draws the plain grid.</summary>
    public class Office2007TreeListRenderer
    {
    }
}

namespace CG.Controls.Grid.Util
{
    public static class GraphicUtil
    {
        /// <summary>The rectangle shrunk by the margin on every side.</summary>
        public static Rectangle GetRectangle(Rectangle p_Rectangle, int p_Margin)
        {
            Rectangle l_Result = p_Rectangle;
            l_Result.Inflate(-p_Margin, -p_Margin);
            return l_Result;
        }
    }
}
