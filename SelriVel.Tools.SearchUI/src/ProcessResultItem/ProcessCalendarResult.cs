/*
 * Manages the check state of calendar search results shown in a TreeListViewForResults, which must
 * be the first control on the given tab page. CheckOrUncheckAll rebuilds the paging table's
 * CheckedRows list and ticks or clears column 0 of every grid row. CheckOrUncheckAllResultArray
 * toggles the IDs of m_ResultArray in that same list without touching the grid. GetType tags these
 * results as CALENDAR.
 */
using PrinoVex.ISearch;
using Result = PrinoVex.ISearch.ISearch.Result;
using System.Collections;
using System.Windows.Forms;
using System.Data;

namespace SelriVel.Tools.SearchUI.ProcessResultItem
{
    class ProcessCalendarResult:ProcessResultItem
    {
        #region Constants

        /// <summary>
        /// Passed to LogError so that logged failures name this class.
        /// </summary>
        const string CLASS_NAME = "ProcessCalendarResult";

        #endregion

        #region Events

        /// <summary>
        /// Handlers take the object holding partial values and return the DataTable built from it.
        /// </summary>
        internal event EventCreateDataTable OnCreateDataTable;
        internal delegate DataTable EventCreateDataTable(object p_objWithPartialValues);

        internal event CreateView OnCreateView;
        internal delegate void CreateView(DataTableWithPaging p_dataTableWithPaging);

        #endregion

        #region Overridden Function From Base Class

        /// <summary>
        /// Defers entirely to the base row-adding logic.
        /// </summary>
        protected override bool AddDataTableRow(object p_objResult, object p_objToAdd,int p_index)
        {
            return base.AddDataTableRow(p_objResult, p_objToAdd,p_index);
        }

        internal void CheckOrUncheckAll(TabPage p_TabPage, bool p_CheckState)
        {
            try
            {
                TreeListViewForResults objlstVewFrmMail = p_TabPage.Controls[0] as TreeListViewForResults;

                // A null list is created: checking starts it from GetCheckedItems for CALENDAR,
                // and unchecking starts it empty. An existing list is cleared, and when checking
                // it is then replaced by a new list copied from m_CheckRowIDForCalendar.
                if( objlstVewFrmMail.m_DataTableWithPaging.CheckedRows == null)
                    if(p_CheckState)
                        objlstVewFrmMail.m_DataTableWithPaging.CheckedRows = new ArrayList(GetCheckedItems(PrinoVex.ISearch.ISearch.MessagingItemType.CALENDAR));
                    else
                        objlstVewFrmMail.m_DataTableWithPaging.CheckedRows = new ArrayList();
                else
                    if (p_CheckState)
                {
                    objlstVewFrmMail.m_DataTableWithPaging.CheckedRows.Clear();
                    objlstVewFrmMail.m_DataTableWithPaging.CheckedRows = new ArrayList(m_CheckRowIDForCalendar);
                }
                    else
                        objlstVewFrmMail.m_DataTableWithPaging.CheckedRows.Clear();

                // Sets column 0 for each row currently in the grid. A failure on one row is logged
                // and the loop still updates the remaining rows.
                for (int iPosition = 0; iPosition < objlstVewFrmMail.m_treeListView.Rows.Count; iPosition++)
                {
                    try
                    {
                        // Set the "checked" value for the cell in the "checked" column to true.
                        // This automatically causes a checkbox to appear and to be checked.

                        if(p_CheckState)
                        objlstVewFrmMail.m_treeListView.Rows[iPosition].Cells[0].Value = CheckState.Checked;
                       else
                            objlstVewFrmMail.m_treeListView.Rows[iPosition].Cells[0].Value = CheckState.Unchecked;
                    }
                    catch (System.Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "CheckOrUncheckAll", ex);
                    }
                }
                // Update followed by Refresh redraws the grid so the new check values show
                // immediately.
                objlstVewFrmMail.m_treeListView.Update();
                objlstVewFrmMail.m_treeListView.Refresh();
            }
            catch (System.Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "CheckOrUncheckAll", ex);
            }
        }

        internal void CheckOrUncheckAllResultArray(TabPage p_TabPage)
        {
            ArrayList objCheckedRows = null;
            bool blnRemove = false;
            TreeListViewForResults objlstVewFrmMail = null;
            Result oResult;
            try
            {
                objlstVewFrmMail = p_TabPage.Controls[0] as TreeListViewForResults;

                if (objlstVewFrmMail.m_DataTableWithPaging.CheckedRows == null)
                    objlstVewFrmMail.m_DataTableWithPaging.CheckedRows = new ArrayList();

                objCheckedRows = objlstVewFrmMail.m_DataTableWithPaging.CheckedRows;

                // The first result decides the direction for the whole array. With checked {A} and
                // results [A,B], A is found, so A is removed and the list becomes empty. With
                // checked {B}, A is missing, so A is added, giving {B,A}. An empty list always
                // leads to adding every ID.
                if (objCheckedRows.Count != 0)
                {
                    oResult = m_ResultArray[0];
                    if (objCheckedRows.Contains(oResult.ItemID))
                        blnRemove = true;
                    else
                        blnRemove = false;
                }

                if (blnRemove)
                {
                    foreach (Result objResult in m_ResultArray)
                    {
                        try
                        {
                            if (objCheckedRows.Contains(objResult.ItemID))
                                objCheckedRows.Remove(objResult.ItemID);
                        }
                        catch (System.Exception)
                        {

                        }
                    }
                }
                else
                {
                    foreach (Result objResult in m_ResultArray)
                    {
                        try
                        {
                            if (!objCheckedRows.Contains(objResult.ItemID))
                                objCheckedRows.Add(objResult.ItemID);
                        }
                        catch (System.Exception)
                        {

                        }
                    }
                }
            }
            catch (System.Exception)
            {

            }
        }
        #endregion

        /// <summary>
        /// Code working through ProcessResultItem calls this to learn that these results are
        /// calendar items.
        /// </summary>
        internal override MessagingItemType GetType()
        {
            return MessagingItemType.CALENDAR;
        }
    }
}
