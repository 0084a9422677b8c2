/*
 * Handles the search control's UI events. It moves work from background threads onto the UI thread
 * with Invoke or BeginInvoke. It passes start and stop clicks from the advanced, predefined and
 * proximity sub-controls to their background workers. It records the highlighting color for each
 * tab and reapplies it when the selected tab changes. It checks or unchecks results on each result
 * tab through m_objBusinessLogicLayer. The collapse and expand handlers share
 * m_Control_Prev_ExpansionHeight. m_resultTabPages is keyed by names such as "tabPageMail", built
 * the same way as the tab keys in disableResultSet_UI.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

//Application classes
using SysFramework.Tools.SysMVPCommon;

namespace SelriVel.Tools.SearchUI
{
    public partial class SearchUserControl : MVPUserControlView
    {
        #region Private Methods

        /// <summary>
        /// Builds the tab key from the enum member name plus the table name, so table "Mail" gives
        /// "tabPage" + "Mail" = "tabPageMail". The string indexer of TabPages returns null for an
        /// unknown key, so an unknown table is skipped rather than throwing.
        /// </summary>
        private void disableResultSet_UI(string p_tableName)
        {
            try
            {
                TabPage tabPage = CustomTabSearchResult.TabPages[ControlNames.tabPage.ToString()+p_tableName];
                if (tabPage != null)
                {
                    enableDisableControls(tabPage.Controls, false);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "disableResultSet_UI", ex);
            }
        }

        /// <summary>
        /// Uses BeginInvoke rather than Invoke, so a calling worker thread only posts the label
        /// update and does not wait for the UI thread. Errors inside the UI method are logged
        /// there, not here.
        /// </summary>
        private void DataTableUpdated(int p_start, int p_end)
        {
            try
            {
                this.BeginInvoke(new delegate_dataTableUpdated(dataTable_UpdateIndexPositions_UI), p_start, p_end);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "DataTableUpdated", ex);
            }
        }

        private void dataTable_UpdateIndexPositions_UI(int p_start, int p_end)
        {
            try
            {
                // Shows the range as plain numbers: p_start 1 and p_end 50 display "1" and "50".
                lblStartIndex.Text = Convert.ToString(p_start);
                lblEndIndex.Text = Convert.ToString(p_end);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "dataTable_UpdateIndexPositions_UI", ex);
            }
        }
        #endregion

        #region Proceess Key word Search

        /// <summary>
        /// Sets the search mode to general before stopping any running search. The finally block
        /// runs on every path, including a null business layer or a thrown exception, so the button
        /// is re-enabled and OnProcessKeywordComplete is raised each time.
        /// </summary>
        public void LoadKeywordResults(string keyword, string path)
        {
            try
            {
                MessageClass.m_strSearchMode = PrinoVex.ISearch.ISearch.SearchMode.GENERALSEARCH;
                // Stops the previous search before loading keyword results, so results from two
                // runs are not processed together.
                StopSearch(false);
                if (m_objBusinessLogicLayer != null)
                {
                    // Disables the add-keywords button while processing, so no new keyword list
                    // can be submitted mid-run.
                    ControlVisibility(false);
                    m_objBusinessLogicLayer.ProcessKeyWordSearchResult(keyword, path);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "LoadKeywordResults", ex);
            }
            finally
            {
                // SearchCompleted runs before the button is re-enabled and before subscribers are
                // told processing is complete.
                SearchCompleted();
                ControlVisibility(true);
                if (OnProcessKeywordComplete != null)
                {
                    OnProcessKeywordComplete();
                }

            }
        }

        /// <summary>
        /// Passes the call straight to the business layer without changing the search mode or the
        /// UI. If that call throws, including when the layer field is null, the error is logged and
        /// false is returned.
        /// </summary>
        public bool ProcessKeyWordSearchResult(string keyword, string path)
        {
            bool retVal = false;
            try
            {
                retVal = m_objBusinessLogicLayer.ProcessKeyWordSearchResult(keyword, path);
                return retVal;
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "ProcessKeyWordSearchResult", ex);
            }

            return retVal;

        }

        #endregion

        #region Search UI EventHandlers

        /// <summary>
        /// When called off the UI thread, it calls itself again on the UI thread with a synchronous
        /// Invoke; only the UI-thread branch touches the button. Any exception is swallowed without
        /// logging.
        /// </summary>
        private void ControlVisibility(bool Visible)
        {
            try
            {
                Controlvisibility control = new Controlvisibility(ControlVisibility);
                if (this.InvokeRequired)
                {
                    this.Invoke(control, Visible);
                }
                else
                {
                    toolStripBtn_AddKeywords.Enabled = Visible;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void toolStripBtn_AddKeywords_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the keyword form closes, so its properties are read only
            // after the user is done.
            KeywordForm frm = new KeywordForm();
            frm.ShowDialog();

            // Raises the event if either a CSV file name or a keyword list was given. Both values
            // are passed, so one of them may be null or empty.
            if (!string.IsNullOrEmpty(frm.CSVFileName) || !string.IsNullOrEmpty(frm.KeywordList))
            {
                if (KeywordCSVNameAndKeywordList != null)
                {
                    KeywordCSVNameAndKeywordList(frm.CSVFileName, frm.KeywordList);
                }
            }
        }

        //Advance Search Handlers
        private void AdvanceSearchUserControl_SetHighlightingColorToParentControlEvent()
        {
            // Applies the shared highlighting color to the toolstrip, then records it for the
            // general, predefined, advanced and proximity tabs. GetCurrentTabColor can later
            // return it when the user switches tabs.
            try
            {
                SetColorToSearchToolStrip(MessageClass.m_ControlHighlightingColor);
                SaveCurrentTabColor(m_TabPage_GeneralSearch, MessageClass.m_ControlHighlightingColor);
                SaveCurrentTabColor(m_TabPage_PreDefinedSearch, MessageClass.m_ControlHighlightingColor);
                SaveCurrentTabColor(m_TabPage_AdvanceSearch, MessageClass.m_ControlHighlightingColor);
                SaveCurrentTabColor(m_TabPage_Proximity, MessageClass.m_ControlHighlightingColor);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "AdvanceSearchUserControl_SetHighlightingColorToParentControlEvent", ex);
            }
        }

        private void SetColorToSearchToolStrip(Color p_Color)
        {
            try
            {
                // When called off the toolstrip's thread, it marshals the call back to that thread
                // before setting BackColor.
                if (toolStripSearch.InvokeRequired)
                {
                    toolStripSearch.Invoke(new SetColorToSearchToolStripDelegate(SetColorToSearchToolStrip), p_Color);
                }
                else
                {
                    toolStripSearch.BackColor = p_Color;
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "SetColorToSearchToolStrip", ex);
            }
        }

        private void AdvanceSearchUserControl_ControlUnExpandedEvent(int ControlHeight)
        {
            try
            {
                // Saves the current height of row 2 before SetHeight overwrites it. The expand
                // handler depends on this saved value to restore the old size.
                m_Control_Prev_ExpansionHeight = tableLayoutLeftPanel.RowStyles[2].Height;
                // Example: row 2 is 300 absolute and ControlHeight is 20. Row 2 becomes 20
                // percent, the tab control becomes 20 pixels high, and 300 is kept for the expand
                // handler.
                SetHeight(ControlHeight, SizeType.Percent);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "AdvanceSearchUserControl_ControlUnExpandedEvent", ex);
            }

        }

        private void AdvanceSearchUserControl_ControlExpandedEvent()
        {
            try
            {
                // Restores the height saved on collapse as an absolute size, so 300 gives back a
                // 300-pixel row. If no collapse has happened, the field still holds its initial
                // value.
                SetHeight(m_Control_Prev_ExpansionHeight, SizeType.Absolute);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "AdvanceSearchUserControl_ControlExpandedEvent", ex);
            }
        }

        private void SetHeight(float Height, SizeType sizeType)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new SetHeightDelegate(SetHeight), Height);
                }
                else
                {
                    // Convert.ToInt32 rounds a float to the nearest integer, with ties going to
                    // even: 20.5 becomes 20 and 21.5 becomes 22.
                    tabControl_Search.Height = Convert.ToInt32(Height);
                    // Any sizeType other than Absolute or Percent leaves the row's size type
                    // unchanged, but the height below is still applied.
                    if (sizeType == SizeType.Absolute)
                    {
                        tableLayoutLeftPanel.RowStyles[2].SizeType = SizeType.Absolute;
                    }
                    else if (sizeType == SizeType.Percent)
                    {
                        tableLayoutLeftPanel.RowStyles[2].SizeType = SizeType.Percent;
                    }
                    // The same number means pixels or a percentage, depending on the size type
                    // just set.
                    tableLayoutLeftPanel.RowStyles[2].Height = Height;
                }

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "SetHeightToControl", ex);
            }
        }

        private void AdvanceSearchUserControl_StopSearchClickedEvent()
        {
            // Sends the sub-control's stop request to the menu item's handler, passing null sender
            // and arguments.
            stopSearchToolStripMenuItem_Click(null, null);
        }

        private void AdvanceSearchUserControl_StartSearchClickedEvent()
        {
            try
            {
                StartAdvanceSearch();
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "AdvanceSearchUserControl_StartSearchClickedEvent", ex);
            }
        }

        private void StartAdvanceSearch()
        {
            try
            {
                // A new search starts only when SaveSearchBeforeNewSearch returns true. DoEvents
                // lets pending window messages run before the worker begins.
                if (SaveSearchBeforeNewSearch())
                {
                    Application.DoEvents();
                    // RunWorkerAsync throws InvalidOperationException if the worker is already
                    // busy. Here that exception is caught and logged.
                    m_AdvanceSearchBackGroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "StartAdvanceSearch", ex);
            }
        }

        private void StartProximitySearch()
        {
            try
            {
                if (SaveSearchBeforeNewSearch())
                {
                    Application.DoEvents();
                    m_ProximitySearchBackgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "StartProximitySearch", ex);
            }
        }

        private void StartPreDefinedSearch()
        {
            // Unlike the advanced and proximity starters, this has no try block. An exception
            // here, such as a busy worker, reaches the caller.
            if (SaveSearchBeforeNewSearch())
            {
                Application.DoEvents();
                m_PreDefinedSearchBackGroundWorker.RunWorkerAsync();
            }
        }

        private void PreDefinedSearchUserControl_StartSearchClickedEvent()
        {
            StartPreDefinedSearch();
        }

        //Pre Defined Search Handlers

        private List<PrinoVex.ISearch.ISearch.Filter> PreDefinedSearchUserControl_GetSearchFolderIdsForPreDefinedSearchEvent()
        {
            // Builds folder and reader filters fresh on each call from m_folderIdArray and
            // m_ReaderIdArray.
            QueryBuilderClass objQueryClass = new QueryBuilderClass();
            List<PrinoVex.ISearch.ISearch.Filter> tempList = null;

            try
            {
                objQueryClass.AddFolderAndReaderFiltersToFiltersList(m_folderIdArray, m_ReaderIdArray);
                tempList = objQueryClass.m_FolderFilters;
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "PreDefinedSearchUserControl_GetSearchFolderIdsForPreDefinedSearchEvent", ex);
            }
            finally
            {
                objQueryClass = null;
            }
            // Returns the folder filter list, or null if building the filters threw.
            return tempList;
        }

        private void PreDefinedSearchUserControl_StopSearchClickedEvent()
        {
            stopSearchToolStripMenuItem_Click(null, null);
        }

        private void tabControl_Search_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Looks up the color saved for the newly selected tab by its Name, then applies it
                // to that tab's own controls.
                Color color = GetCurrentTabColor(tabControl_Search.SelectedTab.Name);

                if (tabControl_Search.SelectedTab == tabPage_PreDefined)
                {
                    PreDefinedSearchUserControl.SetColor(color);
                }
                else if (tabControl_Search.SelectedTab == tabPage_AdvanceSearch)
                {
                    AdvanceSearchUserControl.SetColor(color);
                }
                else if (tabControl_Search.SelectedTab == tabPage_GeneralSearch)
                {
                    // The general search tab has no sub-control with SetColor, so its two panels
                    // and the toolstrip are colored directly.
                    pnlFilter.BackColor = color;
                    pnlGlobalFilter.BackColor = color;
                    toolStripSearch.BackColor = color;
                }
                else if (tabControl_Search.SelectedTab == tabPage_Proximity)
                {
                    proximitySearch1.SetColor(color);
                }

                // Runs for every tab, including one that matches none of the cases above, so the
                // toolstrip always follows the selected tab's color.
                SetColorToSearchToolStrip(color);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "tabControl_Search_SelectedIndexChanged", ex);
            }
        }

        private void PreDefinedSearchUserControl_SetHighlightingColorToParentControlEvent()
        {
            try
            {
                // Unlike the advanced handler, this records the color for the general, predefined
                // and advanced tabs only; the proximity tab's saved color is left as it was.
                SetColorToSearchToolStrip(MessageClass.m_ControlHighlightingColor);
                SaveCurrentTabColor(m_TabPage_GeneralSearch, MessageClass.m_ControlHighlightingColor);
                SaveCurrentTabColor(m_TabPage_PreDefinedSearch, MessageClass.m_ControlHighlightingColor);
                SaveCurrentTabColor(m_TabPage_AdvanceSearch, MessageClass.m_ControlHighlightingColor);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "PreDefinedSearchUserControl_SetHighlightingColorToParentControlEvent", ex);
            }
        }

        private List<PrinoVex.ISearch.ISearch.Filter> AdvanceSearchUserControl_GetSearchFolderIDsEvent()
        {
            List<PrinoVex.ISearch.ISearch.Filter> tempList = null;

            try
            {
                // Same filter building as the predefined handler, but the builder is created
                // inside the try, so an error creating it is logged as well.
                QueryBuilderClass objQueryClass = new QueryBuilderClass();
                objQueryClass.AddFolderAndReaderFiltersToFiltersList(m_folderIdArray, m_ReaderIdArray);
                tempList = objQueryClass.m_FolderFilters;
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "AdvanceSearchUserControl_GetSearchFolderIDsEvent", ex);
            }
            finally
            {

            }
            return tempList;
        }

        private void checkAllItem_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Mirrors the checkbox into m_CheckAll, which is then applied to each result tab.
                if (checkAllItem.Checked)
                {
                    m_CheckAll = true;
                }
                else
                {
                    m_CheckAll = false;
                }
                //Check and UnCheck by tabPage to improve performance

                TabPage tabPageMail = null;
                TabPage tabPageAttachment = null;
                TabPage tabPageAppointmentItem = null;

                // Each tab is processed only if it is present in m_resultTabPages. A search that
                // produced no attachments simply skips that tab.
                m_resultTabPages.TryGetValue("tabPageMail", out tabPageMail);
                if (tabPageMail != null)
                    m_objBusinessLogicLayer.CheckOrUncheckedResults(tabPageMail, m_CheckAll);

                m_resultTabPages.TryGetValue("tabPageAppointmentItem", out tabPageAppointmentItem);
                if (tabPageAppointmentItem != null)
                    m_objBusinessLogicLayer.CheckOrUncheckedResults(tabPageAppointmentItem, m_CheckAll);


                m_resultTabPages.TryGetValue("tabPageAttachment", out tabPageAttachment);
                if (tabPageAttachment != null)
                    m_objBusinessLogicLayer.CheckOrUncheckedResults(tabPageAttachment, m_CheckAll);

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "checkAllItem_CheckedChanged", ex);
            }

        }
        /// <summary>
        /// Same body as checkAllItem_CheckedChanged, but public, so it can be attached to other
        /// events. It still reads checkAllItem.Checked rather than anything from its sender.
        /// </summary>
        public void checkAllMultiSelectedItem(object sender, EventArgs e)
        {
            try
            {
                if (checkAllItem.Checked)
                {
                    m_CheckAll = true;
                }
                else
                {
                    m_CheckAll = false;
                }
                //Check and UnCheck by tabPage to improve performance

                TabPage tabPageMail = null;
                TabPage tabPageAttachment = null;
                TabPage tabPageAppointmentItem = null;

                m_resultTabPages.TryGetValue("tabPageMail", out tabPageMail);
                if (tabPageMail != null)
                    m_objBusinessLogicLayer.CheckOrUncheckedResults(tabPageMail, m_CheckAll);

                m_resultTabPages.TryGetValue("tabPageAppointmentItem", out tabPageAppointmentItem);
                if (tabPageAppointmentItem != null)
                    m_objBusinessLogicLayer.CheckOrUncheckedResults(tabPageAppointmentItem, m_CheckAll);


                m_resultTabPages.TryGetValue("tabPageAttachment", out tabPageAttachment);
                if (tabPageAttachment != null)
                    m_objBusinessLogicLayer.CheckOrUncheckedResults(tabPageAttachment, m_CheckAll);

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "checkAllItem_CheckedChanged", ex);
            }
        }
        /// <summary>
        /// Uses p_check instead of the checkbox and leaves m_CheckAll unchanged.
        /// </summary>
        public void CheckUncheckAllItems(bool p_check)
        {
            TabPage tabPageMail = null;
            TabPage tabPageAttachment = null;
            TabPage tabPageAppointmentItem = null;
            string process = "CheckUncheckAllItems";

            try
            {
                // A key missing from m_resultTabPages makes TryGetValue set the out value to null,
                // and that null is still passed on.
                m_resultTabPages.TryGetValue("tabPageMail", out tabPageMail);
                m_objBusinessLogicLayer.CheckOrUncheckedResults(tabPageMail, p_check);


                m_resultTabPages.TryGetValue("tabPageAttachment", out tabPageAttachment);
                m_objBusinessLogicLayer.CheckOrUncheckedResults(tabPageAttachment, p_check);


                m_resultTabPages.TryGetValue("tabPageAppointmentItem", out tabPageAppointmentItem);
                m_objBusinessLogicLayer.CheckOrUncheckedResults(tabPageAppointmentItem, p_check);

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, process, ex);
            }
        }

        #endregion

        private void tabControl_Search_Resize(object sender, EventArgs e)
        {

        }

        private Object AdvanceSearchUserControl_GetProperFieldNameEvent(Object p_FieldName, Object SelectedTemplate)
        {
            if (GetProperFieldNameEvent != null)
            {
                // Forwards the request to the subscriber of GetProperFieldNameEvent, passing both
                // arguments unchanged. With no subscriber the result is null.
                return GetProperFieldNameEvent(p_FieldName, SelectedTemplate);
            }
            else
            {
                return null;
            }
        }

        private void lblSearch_Click(object sender, EventArgs e)
        {

        }

        private void txtSearchString_TextChanged(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // A null SelectedItem casts to null and then fails on ItemName. The inner
                    // catch swallows that, leaving the conjunction combo as it was.
                    var selectedoption = ((SelriVel.Tools.SearchUI.Classes.ComboBoxItem)m_filterUserControl.m_ComboBx_SearchType.SelectedItem).ItemName;
                    // Regular expression search never changes the conjunction combo from here.
                    if (!(selectedoption == "Regular Expression Search") && (Combx_GlobalConjection != null))
                    {
                        // Text made only of spaces counts as empty because of Trim, so "   "
                        // disables the combo.
                        if (!string.IsNullOrEmpty(txtSearchString.Text.Trim()))
                        {
                            Combx_GlobalConjection.Enabled = true;
                        }
                        else
                        {
                            Combx_GlobalConjection.Enabled = false;
                            if (Combx_GlobalConjection != null)
                            {
                                // Resets the conjunction to its first entry when the search text
                                // is cleared. An empty combo would throw here, and the inner catch
                                // swallows it.
                                Combx_GlobalConjection.SelectedIndex = 0;
                            }
                        }
                    }
                }
                catch
                {

                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "txtSearchString_TextChanged", ex);
            }
        }

        private void btnStopProximitySearch_Click(object sender, EventArgs e)
        {
        }

        private void proximitySearch1_StartSearchClickedEvent()
        {
            StartProximitySearch();
        }

        private void proximitySearch1_Load(object sender, EventArgs e)
        {

        }

        private void proximitySearch1_StopSearchClickedEvent()
        {
            stopSearchToolStripMenuItem_Click(null, null);
        }

        private void ResetProximitySearchTabs()
        {
            try
            {
                // Clears the global proximity text and sets the distance back to 0.
                proximitySearch1.textBox_ProximityGlobalSearch.Text = "";
                // NumericUpDown throws ArgumentOutOfRangeException when 0 is outside its Minimum
                // to Maximum range. The empty catch ignores that.
                proximitySearch1.numericUpDown_Distance.Value = 0;
            }
            catch
            {

            }
        }

        private void btnSearchProgress_Click(object sender, EventArgs e)
        {

        }

        private void pnlFilter_Paint(object sender, PaintEventArgs e)
        {

        }

        private void toolStripSearch_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only on an explicit dispose, not during
            // finalization, then always lets the base class release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
