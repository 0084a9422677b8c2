/*
 * Handles the UI side of a search control: saving and reopening search results, the
 * search-settings dialog, expanding or collapsing the query builder, panel highlighting, hover
 * styling, the auto-preview toggle, and callbacks from a running search. Each modal dialog follows
 * the same sequence: it is created into a field, its events are registered, and it is shown. The
 * handler that ends it unregisters the events, then closes, disposes and nulls the form. Reopening
 * a saved result goes from the button to the dialog, then to a BackgroundWorker and a joined
 * thread, and the worker's completion hides the processing indicator. Shared state lives in
 * m_searchState, m_savedResult_name and m_TabNameAndBackColor. Callbacks that may come from other
 * threads marshal onto the UI thread with Invoke or BeginInvoke before touching controls.
 */
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SelriVel;
using SelriVel.Tools.SearchUI.Classes;
using SelriVel.Tools.SearchUI.UserControls;
using Logger;
using SysFramework.Tools;
using SysFramework.Tools.SysMVPCommon;
using ISearch = PrinoVex.ISearch;

namespace SelriVel.Tools.SearchUI
{
    public partial class SearchUserControl : MVPUserControlView
    {
        #region Event Handlers & Utility Methods

        #region Save Search Result

        /// <summary>
        /// Saves the loaded result through the business layer under the given name and note. The
        /// name is copied into m_savedResult_name before the save is attempted, so it stays set
        /// even if the save fails. Only a successful save moves m_searchState to Saved; a failed
        /// save shows an error alert and leaves the state unchanged.
        /// </summary>
        private void saveSearchResult(string p_name, string p_note)
        {
            SaveOpenResultParams objSaveResultParams = null;
            try
            {
                objSaveResultParams = new SaveOpenResultParams();
                m_savedResult_name = p_name;
                objSaveResultParams.name = p_name;
                objSaveResultParams.Note = p_note;
                // The subtype comes from the filter control's selected combo item. If nothing is
                // selected, or the filter control is null, this line throws. The catch then logs
                // the error without any alert and the save is never attempted.
                objSaveResultParams.SelectedSearchSubtype = ((ComboBoxItem)m_filterUserControl.m_ComboBx_SearchType.SelectedItem).ItemName;
                if (m_objBusinessLogicLayer.SaveSearchResult(objSaveResultParams))
                {
                    SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.SAVE_SUCCESSFULL, Choice.OK, IconType.Information);
                    m_searchState = enumSearchState.Saved;
                }
                else
                {
                    SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.SAVE_FAIL, Choice.OK, IconType.Error);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "saveSearchResult", ex);
            }
        }

        #endregion

        #region Open Saved Results

        /// <summary>
        /// Opening a saved result continues only when SaveSearchBeforeNewSearch returns true. A
        /// null or empty name dictionary shows an information alert instead of the dialog. While
        /// the worker is still loading a previous result, the click does nothing.
        /// </summary>
        private void btnOpenSavedResult_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (SaveSearchBeforeNewSearch())
                {
                    Dictionary<string, string> dictSavedResultsNameAndPath = m_objBusinessLogicLayer.getSavedResultsNameDict();
                    if (dictSavedResultsNameAndPath == null || dictSavedResultsNameAndPath.Count <= 0)
                    {
                        SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.UTIL_MSG_NO_SAVE_RESULT, Choice.OK, IconType.Information);
                        return;
                    }

                    if (!bgWorkerOpenSavedResult.IsBusy)
                    {
                        // The dialog is kept in a field so that its Open and Cancel handlers can
                        // unregister, close and dispose it. ShowDialog blocks here until one of
                        // those handlers ends it.
                        m_SavedSearchResultsForm = new SavedSearchResultsForm(dictSavedResultsNameAndPath);
                        registerEvents_SavedSearchResultsForm(true);
                        m_SavedSearchResultsForm.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "btnOpenSavedResult_Click", ex);
            }
        }

        #region SavedSearchResultsForm Events Registration

        /// <summary>
        /// Adds or removes both dialog handlers together. Removing them with freshly created
        /// delegates works because delegates compare equal when they share the same target and
        /// method. The field must be non-null; otherwise the NullReferenceException is only logged.
        /// </summary>
        private void registerEvents_SavedSearchResultsForm(bool p_register)
        {
            try
            {
                if (p_register)
                {
                    m_SavedSearchResultsForm.OpenResultClickEvent += new SavedSearchResultsForm.OnOpenResultClick(m_SavedSearchResultsForm_OpenResultClickEvent);
                    m_SavedSearchResultsForm.CancelButtonClickEvent += new SavedSearchResultsForm.OnCancelClick(m_SavedSearchResultsForm_CancelButtonClickEvent);
                }
                else
                {
                    m_SavedSearchResultsForm.OpenResultClickEvent -= new SavedSearchResultsForm.OnOpenResultClick(m_SavedSearchResultsForm_OpenResultClickEvent);
                    m_SavedSearchResultsForm.CancelButtonClickEvent -= new SavedSearchResultsForm.OnCancelClick(m_SavedSearchResultsForm_CancelButtonClickEvent);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "registerEvents_SavedSearchResultsForm", ex);
            }
        }

        /// <summary>
        /// Cancel path: the handlers are unregistered before Close and Dispose. The field is then
        /// cleared, so the next click builds a new form.
        /// </summary>
        private void m_SavedSearchResultsForm_CancelButtonClickEvent()
        {
            try
            {
                registerEvents_SavedSearchResultsForm(false);
                m_SavedSearchResultsForm.Close();
                m_SavedSearchResultsForm.Dispose();
                m_SavedSearchResultsForm = null;
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_SavedSearchResultsForm_CancelClickClickEvent", ex);
            }
        }

        /// <summary>
        /// Open path: tears the dialog down the same way as Cancel, raises OnShowProcessing if
        /// anyone subscribed, and then passes the chosen name to the background worker as its
        /// argument.
        /// </summary>
        private void m_SavedSearchResultsForm_OpenResultClickEvent(string p_name)
        {
            try
            {
                //close saved results form
                registerEvents_SavedSearchResultsForm(false);
                m_SavedSearchResultsForm.Close();
                m_SavedSearchResultsForm.Dispose();
                m_SavedSearchResultsForm = null;

                if (OnShowProcessing != null)
                {
                    OnShowProcessing();
                }

                // If the worker is still busy, the request is not queued. It is only logged as an
                // error, and the chosen result is not opened.
                if (!bgWorkerOpenSavedResult.IsBusy)
                {
                    bgWorkerOpenSavedResult.RunWorkerAsync(p_name);
                }
                else
                {
                    LogError(CLASS_NAME, "m_SavedSearchResultsForm_OpenResultClickEvent", new Exception("BackgroundWorker for OpenSavedResult is busy"));
                }

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_SavedSearchResultsForm_OpenResultClickEvent", ex);
            }
        }



        #endregion

        #region BackgroundWorker Open Saved Result

        /// <summary>
        /// Runs after DoWork returns, including when DoWork caught and logged an exception. The
        /// processing indicator raised in the open handler is therefore hidden whether or not the
        /// load succeeded.
        /// </summary>
        private void bgWorkerOpenSavedResult_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (OnHideProcessing != null)
                {
                    OnHideProcessing();
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "bgWorkerOpenSavedResult_RunWorkerCompleted", ex);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It records the name and sets m_searchState to Saved before
        /// the load runs, so both are already set even if OpenSearchResult fails. Convert.ToString
        /// turns a null argument into an empty string rather than null.
        /// </summary>
        private void bgWorkerOpenSavedResult_DoWork(object sender, DoWorkEventArgs e)
        {
            string result_name = null;
            try
            {
                // Any current search is stopped before the saved result loads. False is passed
                // here; the Stop menu item passes true after the user confirms.
                StopSearch(false);
                result_name = Convert.ToString(e.Argument);
                m_savedResult_name = result_name;
                m_searchState = enumSearchState.Saved;

                // The actual load runs on a separate thread; DoWork waits for it, so
                // RunWorkerCompleted hides the processing indicator only after the result has
                // finished opening.
                Thread thread = new Thread(() =>
                {
                    // result_name is captured by the lambda and has already been assigned before
                    // the thread starts.
                    m_objBusinessLogicLayer.OpenSearchResult(result_name);
                });
                thread.Name = "openResultThread";
                thread.Start();
                thread.Join();

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "bgWorkerOpenSavedResult_DoWork", ex);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// The settings dialog is seeded with the business layer's current messaging-item-type
        /// selection. Handlers are registered before ShowDialog, which blocks until the Save or
        /// Cancel handler closes the form.
        /// </summary>
        private void toolStripButtonSearchSettings_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_searchSettingsForm = new SearchSettingsForm(m_objBusinessLogicLayer.m_selectedMessagingItemType);
                registerEvents_SearchSettingsForm(true);
                m_searchSettingsForm.ShowDialog();
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "toolStripButtonSearchSettings_Click", ex);
            }
        }

        #region SearchSettingsForm Events Registration

        /// <summary>
        /// Same add/remove pairing as the saved-results dialog. m_searchSettingsForm must be
        /// non-null when this is called.
        /// </summary>
        private void registerEvents_SearchSettingsForm(bool p_register)
        {
            try
            {
                if (p_register)
                {
                    m_searchSettingsForm.OnSaveSettingsClick += new SearchSettingsForm.SaveSettingsClick(m_searchSettingsForm_OnSaveSettingsClick);
                    m_searchSettingsForm.OnCancelButtonClickEvent += new SearchSettingsForm.CancelClick(m_searchSettingsForm_OnCancelButtonClickEvent);
                }
                else
                {
                    m_searchSettingsForm.OnSaveSettingsClick -= new SearchSettingsForm.SaveSettingsClick(m_searchSettingsForm_OnSaveSettingsClick);
                    m_searchSettingsForm.OnCancelButtonClickEvent -= new SearchSettingsForm.CancelClick(m_searchSettingsForm_OnCancelButtonClickEvent);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "registerEvents_SearchSettingsForm", ex);
            }
        }

        /// <summary>
        /// Cancel discards the dialog without touching the business layer's selection.
        /// </summary>
        private void m_searchSettingsForm_OnCancelButtonClickEvent()
        {
            try
            {
                registerEvents_SearchSettingsForm(false);
                m_searchSettingsForm.Close();
                m_searchSettingsForm.Dispose();
                m_searchSettingsForm = null;
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_searchSettingsForm_OnCancelButtonClickEvent", ex);
            }
        }

        /// <summary>
        /// Save replaces the business layer's dictionary with the one from the dialog as a whole,
        /// with no merge. The confirmation alert is shown while the dialog is still open, and only
        /// then is the dialog closed and disposed.
        /// </summary>
        private void m_searchSettingsForm_OnSaveSettingsClick(Dictionary<MessagingItemType, bool> p_selectedMessagingItemType)
        {
            try
            {
                m_objBusinessLogicLayer.m_selectedMessagingItemType = p_selectedMessagingItemType;
                registerEvents_SearchSettingsForm(false);
                SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.UTIL_MSG_SAVED_SUCCESSFULLY, Choice.OK, IconType.OK);
                m_searchSettingsForm.Close();
                m_searchSettingsForm.Dispose();
                m_searchSettingsForm = null;

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_searchSettingsForm_OnCancelButtonClickEvent", ex);
            }
        }

        #endregion

        #region Control & Common Event - UI handler

        /// <summary>
        /// A non-empty caption is shown in bold. A null or empty caption falls back to "Search" and
        /// leaves the font alone, so a bold font set by an earlier call stays bold.
        /// </summary>
        public void SetSearchControlCaption(string SearchControlCaption)
        {
            string strFN = "SetSearchControlCaption";
            try
            {

                if (!string.IsNullOrEmpty(SearchControlCaption))
                {
                    lblSearch.Text = SearchControlCaption;
                    lblSearch.Font = new Font(lblSearch.Font, FontStyle.Bold);
                }
                else
                {
                    lblSearch.Text = "Search";
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, strFN, ex);
            }
        }

        private void btnExpandQueryBuilder_Click(object sender, EventArgs e)
        {
            try
            {
                // The button's Tag holds the action the next click performs. A null Tag makes
                // ToString throw, and the error is logged.
                displayQueryBuilder(btnExpandQueryBuilder.Tag.ToString());
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "btnExpandQueryBuilder_Click", ex);
            }
        }

        /// <summary>
        /// Toggles between the two states named by text, then stores the opposite value in the Tag
        /// so the next click reverses the change. Any other text leaves the button untouched but
        /// still hides the filter panel, because displayAdvSearchItems stays false.
        /// </summary>
        private void displayQueryBuilder(string text)
        {
            try
            {
                Cursor.Current = Cursors.Default;
                bool displayAdvSearchItems = false;
                if (text == MessageClass.m_expandQueryBuilder)
                {
                    displayAdvSearchItems = true;
                    btnExpandQueryBuilder.Tag = MessageClass.m_minimizeQueryBuilder;
                    // Expanding sets row 3 of the left layout to AutoSize, so the row grows to fit
                    // the filter panel. Collapsing returns it to a Percent row.
                    tableLayoutLeftPanel.RowStyles[3] = new RowStyle(SizeType.AutoSize);
                    btnExpandQueryBuilder.Image = MessageClass.m_minimizeQueryBuilderImage;
                    toolTip.SetToolTip(btnExpandQueryBuilder, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_MINMIZEQUERYBUILDER"));
                }
                else if (text == MessageClass.m_minimizeQueryBuilder)
                {
                    displayAdvSearchItems = false;
                    btnExpandQueryBuilder.Tag = MessageClass.m_expandQueryBuilder;
                    tableLayoutLeftPanel.RowStyles[3] = new RowStyle(SizeType.Percent);
                    btnExpandQueryBuilder.Image = MessageClass.m_expandQueryBuilderImage;
                    toolTip.SetToolTip(btnExpandQueryBuilder, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_EXPANDQUERYBUILDER"));
                }
                pnlFilter.Visible = displayAdvSearchItems;
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "displayQueryBuilder", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void pnlSearchResult_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Centres the "no result" label horizontally. For example, a panel 400 wide and a
                // label 120 wide give Left = (400 - 120) / 2 = 140. A label wider than the panel
                // gets a negative Left.
                lblNoResult.Left = (pnlSearchResult.Width - lblNoResult.Width) / 2;
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "pnlSearchResult_SizeChanged", ex);
            }
        }

        /// <summary>
        /// Recursively applies the font to every control in the collection and to all of their
        /// children. Errors from one control are swallowed so the remaining controls are still
        /// processed.
        /// </summary>
        internal void SetFont(Font f_objFont, Control.ControlCollection f_objControls)
        {
            try
            {
                foreach (Control objControl in f_objControls)
                {
                    try
                    {
                        // GetType() is compared for an exact match, so only a plain ToolStrip gets
                        // item-level fonts. Derived strips still get their own Font set on the
                        // next line. Items with an empty Name are skipped.
                        if (objControl.GetType() == typeof(ToolStrip))
                        {
                            ToolStrip objToolStrip = (ToolStrip)objControl;
                            foreach (ToolStripItem objToolItem in objToolStrip.Items)
                            {
                                if (!objToolItem.Name.Equals(""))
                                {
                                    objToolItem.Font = f_objFont;
                                }
                            }
                        }
                        objControl.Font = f_objFont;
                        if (objControl.Controls.Count > 0)
                        {
                            SetFont(f_objFont, objControl.Controls);
                        }
                    }
                    catch (System.Exception ex)
                    {
                    }

                }
            }
            catch (System.Exception ex)
            {

            }

        }
        /// <summary>
        /// Applies the highlight colour to the filter panel, the add-criteria button and the global
        /// filter, and puts the highlight image behind the search tool strip. It also records the
        /// highlight colour for the four search tabs so that GetCurrentTabColor returns it later.
        /// </summary>
        private void SearchPanel_Select(object sender, EventArgs e)
        {
            try
            {
                pnlFilter.BackColor = MessageClass.m_ControlHighlightingColor;
                SaveCurrentTabColor(m_TabPage_GeneralSearch, MessageClass.m_ControlHighlightingColor);
                SaveCurrentTabColor(m_TabPage_PreDefinedSearch, MessageClass.m_ControlHighlightingColor);
                SaveCurrentTabColor(m_TabPage_AdvanceSearch, MessageClass.m_ControlHighlightingColor);
                SaveCurrentTabColor(m_TabPage_Proximity, MessageClass.m_ControlHighlightingColor);
                if (m_filterUserControl != null)
                {
                    m_filterUserControl.BtnAddCriteria.BackColor = MessageClass.m_ControlHighlightingColor;
                }
                pnlGlobalFilter.BackColor = MessageClass.m_ControlHighlightingColor;
                toolStripSearch.BackgroundImage = MessageClass.m_ControlHighlightingImage;
                toolStripSearch.BackgroundImageLayout = ImageLayout.Stretch;
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "SearchPanel_Select", ex);
            }
        }
        /// <summary>
        /// Creates the dictionary on first use and then inserts or overwrites the entry for the tab
        /// name. A null tab name throws inside the dictionary, and the error is logged.
        /// </summary>
        private void SaveCurrentTabColor(string p_TabName, Color p_color)
        {
            try
            {
                if (m_TabNameAndBackColor == null)
                {
                    m_TabNameAndBackColor = new Dictionary<string, Color>();
                }
                if (m_TabNameAndBackColor.ContainsKey(p_TabName))
                {
                    m_TabNameAndBackColor[p_TabName] = p_color;
                }
                else
                {
                    m_TabNameAndBackColor.Add(p_TabName, p_color);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "SaveCurrentTabColor", ex);
            }
        }
        /// <summary>
        /// Returns the colour recorded for the tab. It falls back to m_Control_Default_Color when
        /// the dictionary is null or empty, when the name is absent, or when an error occurs.
        /// </summary>
        private Color GetCurrentTabColor(string p_TabName)
        {
            Color tabColor = m_Control_Default_Color;
            try
            {
                if (m_TabNameAndBackColor != null && m_TabNameAndBackColor.Count > 0 && m_TabNameAndBackColor.ContainsKey(p_TabName))
                {
                    tabColor = m_TabNameAndBackColor[p_TabName];
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "GetCurrentTabColor", ex);
            }
            return tabColor;
        }
        /// <summary>
        /// Restores the header image and the form back colour on the panels and the add-criteria
        /// button. It does not change the tab colours stored in m_TabNameAndBackColor or the image
        /// layout set by Select.
        /// </summary>
        private void SearchPanel_DeSelect(object sender, EventArgs e)
        {
            try
            {
                toolStripSearch.BackgroundImage = MessageClass.m_HeaderBackImage;
                pnlFilter.BackColor = MessageClass.m_formBackColor;
                if (m_filterUserControl != null)
                {
                    m_filterUserControl.BtnAddCriteria.BackColor = MessageClass.m_formBackColor;
                }
                pnlGlobalFilter.BackColor = MessageClass.m_formBackColor;

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "SearchPanel_DeSelect", ex);
            }
        }

        /// <summary>
        /// A click on a registered control reuses the select highlighting.
        /// </summary>
        private void control_Click(object sender, EventArgs e)
        {
            try
            {
                SearchPanel_Select(sender, e);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "control_Click", ex);
            }
        }

        private void closeSearchResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Closing with true goes through CheckSearchState. The tabs are reset next, and
                // GC.Collect then forces a full collection once the results have been dropped.
                closeSearch(true);
                ResetAdvanceAndPreDefinedSearchTabs();
                ResetProximitySearchTabs();
                GC.Collect();
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "closeSearchResultsToolStripMenuItem_Click", ex);
            }
        }
        /// <summary>
        /// Each tab control may be null and is reset on its own, so a missing advanced-search
        /// control does not stop the predefined one from being reset.
        /// </summary>
        private void ResetAdvanceAndPreDefinedSearchTabs()
        {
            try
            {
                if (AdvanceSearchUserControl != null)
                {
                    AdvanceSearchUserControl.ResetValues();
                }
                if (PreDefinedSearchUserControl != null)
                {
                    PreDefinedSearchUserControl.ResetValues();
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "ResetAdvanceAndPreDefinedSearchTabs", ex);
            }
        }
        private void stopSearchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a running search can be stopped, and only after the user answers Yes. In
                // any other state, the menu item does nothing.
                if (m_searchState == enumSearchState.Running)
                {
                    if (SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.SEARCH_BUSY_MESSAGE, Choice.YesNo, IconType.OK) == DialogResult.Yes)
                    {
                        StopSearch(true);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "stopSearchToolStripMenuItem_Click", ex);
            }
        }

        private void startSearchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CheckSearchState();
            }
            catch (Exception ex)
            {
                // This handler logs under its own label string instead of CLASS_NAME, so its
                // errors appear under that label.
                LogError("SearchUserControl (FilterControls)", "startSearchToolStripMenuItem_Click", ex);
            }
        }


        #endregion

        #region Helper Methods

        #region public Methods

        public void EnableAddKeyword(bool EnableValue)
        {
            // Unlike the other public members, this has no try/catch, so any exception reaches the
            // caller.
            toolStripBtn_AddKeywords.Enabled = EnableValue;
        }

        /// <summary>
        /// Returns the store name kept in MessageClass. The empty-string fallback is used only if
        /// reading it throws.
        /// </summary>
        public string GetSavedSearchResultStoreName()
        {
            try
            {
                return MessageClass.m_SavedResultsFileName;
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "GetSavedSearchResultStoreName", ex);
            }

            return "";
        }
        /// <summary>
        /// Returns whatever getSelectedItemObjects gives back. If it throws, the caller gets an
        /// empty ArrayList instead of null.
        /// </summary>
        public ArrayList GetSelectedItems()
        {
            ArrayList resultList = new ArrayList();
            try
            {
                return getSelectedItemObjects();
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "GetSelectedItem", ex);
            }
            return resultList;
        }

        /// <summary>
        /// When called off the UI thread, the method invokes itself synchronously on the UI thread
        /// and casts the returned object. On the UI thread it reads the item directly. Any
        /// exception yields an empty list.
        /// </summary>
        public ArrayList GetCurrentSelectedItem()
        {
            ArrayList resultList = new ArrayList();
            try
            {
                if (CustomTabSearchResult.InvokeRequired)
                {
                    resultList = (ArrayList)Invoke(new delegate_getSelectedItem(GetCurrentSelectedItem));
                    return resultList;
                }
                else
                {
                    return getCurrentSelectedItemObject();
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "GetCurrentSelectedItem", ex);
            }
            return resultList;
        }

        /// <summary>
        /// Public close: runs closeSearch, clears the business layer's saved results if that layer
        /// exists, and forgets the saved result name. With p_save true the path goes through
        /// CheckSearchState; with false it resets everything.
        /// </summary>
        public void CloseSearch(bool p_save)
        {
            try
            {
                #region Close Search
                closeSearch(p_save);
                if (m_objBusinessLogicLayer != null)
                {
                    m_objBusinessLogicLayer.clearSavedResults();
                }
                m_savedResult_name = string.Empty;
                #endregion
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "CloseSearch", ex);
            }
        }

        #endregion

        #region private Methods

        /// <summary>
        /// p_save chooses between CheckSearchState and an immediate reset. On the reset path the
        /// filter inputs are cleared through Invoke, and only when the filter control exists and
        /// the handle has been created, because Invoke throws without a window handle.
        /// </summary>
        private void closeSearch(bool p_save)
        {
            try
            {
                if (p_save)
                {
                    CheckSearchState();
                }
                else
                {
                    ResetAll();
                    if (m_filterUserControl != null && this.IsHandleCreated)
                    {
                        Invoke(new delegate_update(ClearUserInput_filters));
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "closeSearch", ex);
            }
        }

        #endregion

        #region Get Methods

        #region Set Color for Controls on Mouse Hover

        /// <summary>
        /// Walks the collection, where each per-control call also recurses into children. It then
        /// calls Refresh to repaint once the whole tree is registered.
        /// </summary>
        protected void RegisterControlEvents(Control.ControlCollection p_objControls)
        {
            try
            {
                foreach (Control theControl in p_objControls)
                {
                    RegisterControlEvents(theControl);
                }
                Refresh();
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "RegisterControlEvents", ex);
            }
        }

        /// <summary>
        /// Only TextBox, Button, ToolStrip and MenuStrip get the focus and hover handlers, and the
        /// strips also get a custom professional renderer. Other controls are only walked into.
        /// Handlers are added with +=, so registering the same controls twice attaches every
        /// handler twice.
        /// </summary>
        private void RegisterControlEvents(Control p_control)
        {
            try
            {
                if (p_control is TextBox || p_control is Button || p_control is ToolStrip || p_control is MenuStrip)
                {
                    p_control.Enter += new EventHandler(ControlReceivedFocus);
                    p_control.MouseEnter += new EventHandler(ControlMouseEnter);
                    p_control.MouseLeave += new EventHandler(ControlMouseLeave);

                    if (p_control is ToolStrip)
                    {
                        ((ToolStrip)p_control).RenderMode = ToolStripRenderMode.Professional;
                        ((ToolStrip)p_control).Renderer = new Office2007Renderer.Office2007Renderer();
                    }
                    else if (p_control is MenuStrip)
                    {
                        ((MenuStrip)p_control).RenderMode = ToolStripRenderMode.Professional;
                        ((MenuStrip)p_control).Renderer = new Office2007Renderer.Office2007Renderer();
                    }
                }
                if (p_control.Controls.Count > 0)
                {
                    RegisterControlEvents(p_control.Controls);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "RegisterControlEvents", ex);
            }
        }

        /// <summary>
        /// Draws a CornflowerBlue rectangle on this control's own surface at the child's location.
        /// lftBorder / 2 is 1 in integer division, so the rectangle is one pixel wider and taller
        /// than the child.
        /// </summary>
        private void ControlBorder_Paint(Control f_control)
        {
            try
            {
                Pen objPen = new Pen(Color.CornflowerBlue);
                Graphics objGraphics = CreateGraphics();
                int lftBorder = 3;
                objGraphics.DrawRectangle(objPen,
                    new Rectangle(f_control.Location.X,
                                  f_control.Location.Y,
                           f_control.Width + lftBorder / 2,
                          f_control.Height + lftBorder / 2));
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "ControlBorder_Paint", ex);
            }
        }

        /// <summary>
        /// Looks up the control that owns keyboard focus and may draw a border around a focused
        /// TextBox whose parent is the sender. Errors inside the drawing block are swallowed.
        /// </summary>
        private void ControlPaintEvent(object sender, PaintEventArgs e)
        {
            try
            {
                if (sender is TextBox || sender is Button || sender is ToolStrip || sender is MenuStrip)
                {
                    IntPtr ptrFoucsed = GetFocus();
                    Control objFoucsed = Control.FromHandle(ptrFoucsed);
                    Color BorderColor = Color.Orange;
                    Color FilterContainerColor = Color.FromArgb(227, 239, 255);
                    try
                    {
                        // The border is orange by default. It is CornflowerBlue when the focused
                        // TextBox's parent has any back colour other than RGB(227, 239, 255).
                        if (objFoucsed is TextBox && objFoucsed.Parent != null && objFoucsed.Parent.BackColor != FilterContainerColor)
                            BorderColor = Color.CornflowerBlue;
                        if (objFoucsed != null && objFoucsed is TextBox && sender is Panel)
                        {
                            if (objFoucsed.Parent == ((Control)sender))
                            {
                                //Draw Control Border and paint these controls
                                using (Pen objPen = new Pen(BorderColor))
                                {
                                    int lftBorder = 3;
                                    // With lftBorder 3, integer division gives 1. A box at (10,20)
                                    // sized 100×22 therefore gets the rectangle (9,19,101,23),
                                    // starting one pixel up and to the left.
                                    Rectangle objRectangle = new Rectangle(objFoucsed.Location.X - lftBorder / 2, objFoucsed.Location.Y - lftBorder / 2,
                                    objFoucsed.Width + lftBorder / 2,
                                   objFoucsed.Height + lftBorder / 2);
                                    e.Graphics.DrawRectangle(objPen, objRectangle);
                                }

                            }
                        }


                    }
                    catch (System.Exception ex)
                    {
                    }

                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "ControlPaintEvent", ex);
            }
        }

        /// <summary>
        /// Clears the hover image on a ToolStripButton or a Button. Other controls pass the cast
        /// and are left unchanged. A sender that is neither a Control nor a ToolStripButton makes
        /// the cast throw, and the error is logged.
        /// </summary>
        private void ControlMouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (sender is ToolStripButton)
                {
                    ((ToolStripButton)sender).BackgroundImage = null;
                }
                else
                {
                    Control objUIControl = (Control)sender;
                    if (objUIControl is Button)
                        ((Button)objUIControl).BackgroundImage = null;
                }

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "ControlMouseLeave", ex);
            }
        }

        /// <summary>
        /// A ToolStripButton only gets its image layout stretched and a repaint of this control. A
        /// Button gets the highlight image, stretch layout and Flat style. MouseLeave later clears
        /// the image but not the Flat style.
        /// </summary>
        private void ControlMouseEnter(object sender, EventArgs e)
        {
            try
            {
                if (sender is ToolStripButton)
                {
                    ((ToolStripButton)sender).BackgroundImageLayout = ImageLayout.Stretch;
                    this.Refresh();
                }
                else
                {

                    Control objUIControl = (Control)sender;
                    if (objUIControl is Button)
                    {
                        objUIControl.BackgroundImage = MessageClass.m_ControlHighlightingImage;
                        objUIControl.BackgroundImageLayout = ImageLayout.Stretch;
                        ((Button)objUIControl).FlatStyle = FlatStyle.Flat;
                    }

                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "ControlMouseEnter", ex);
            }
        }

        /// <summary>
        /// When a TextBox gains focus, the parent is invalidated so it repaints around the focused
        /// box; other controls repaint only themselves. Errors, such as a null Parent, are
        /// swallowed.
        /// </summary>
        private void ControlReceivedFocus(object sender, EventArgs e)
        {
            try
            {
                Control objUIControl = (Control)sender;
                if (sender is TextBox)
                {
                    Refresh();
                    objUIControl.Parent.Invalidate();
                }
                else
                {

                    objUIControl.Invalidate();
                }
            }
            catch
            {

            }

        }



        #endregion

        #region Auto Preview

        /// <summary>
        /// Finds the results tab by a key made of the tab-page prefix plus the auto-preview table
        /// name, and returns without any change when that tab is absent. The tab's first child is
        /// cast to TreeListViewForResults, so a different first child throws and the error is
        /// logged.
        /// </summary>
        private void toolStripButtonAutoPreview_Click(object sender, System.EventArgs e)
        {
            string objlkey = null;
            TreeListViewForResults objTreeListViewResults = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                objlkey = ControlNames.tabPage.ToString() + MessageClass.m_AutoPreviewTableName;
                objTreeListViewResults = null;
                if (CustomTabSearchResult.TabPages.ContainsKey(objlkey))
                {
                    objTreeListViewResults = (TreeListViewForResults)CustomTabSearchResult.TabPages[objlkey].Controls[0];
                }
                if (objTreeListViewResults == null)
                {
                    return;
                }
                // IsAutoPreviewOn is cleared before toggling. The button's Tag picks the
                // direction, and the button flips state only when Set_AutoPreview returns true. A
                // null Tag fails the unboxing cast, and the error is logged.
                objTreeListViewResults.IsAutoPreviewOn = false;
                if ((enumOnOffState)toolStripButtonAutoPreview.Tag == enumOnOffState.OFF)
                {
                    if (objTreeListViewResults.Set_AutoPreview(true))
                    {
                        setState_toolStripButtonAutoPreview(enumOnOffState.ON);
                    }
                }
                else
                {
                    if (objTreeListViewResults.Set_AutoPreview(false))
                    {
                        setState_toolStripButtonAutoPreview(enumOnOffState.OFF);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "toolStripButtonAutoPreview_Click", ex);
            }
            finally
            {
                objlkey = null;
                objTreeListViewResults = null;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// ON shows the green icon and OFF the grey one. Both states use the same Text resource and
        /// differ only in the tooltip. The Tag is updated so the next click reads the new state.
        /// </summary>
        private void setState_toolStripButtonAutoPreview(enumOnOffState p_state)
        {
            try
            {
                switch (p_state)
                {
                    case enumOnOffState.ON:

                        toolStripButtonAutoPreview.Image = Properties.Resources.Button_Blank_Green_icon16X16;
                        toolStripButtonAutoPreview.Tag = enumOnOffState.ON;
                        toolStripButtonAutoPreview.ToolTipText = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_AUTOPREVIEW");
                        toolStripButtonAutoPreview.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_AUTOPREVIEW");
                        break;

                    case enumOnOffState.OFF:

                        toolStripButtonAutoPreview.Image = Properties.Resources.Button_Blank_Gray_icon16X16;
                        toolStripButtonAutoPreview.Tag = enumOnOffState.OFF;
                        toolStripButtonAutoPreview.ToolTipText = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_NORMALVIEW");
                        toolStripButtonAutoPreview.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_AUTOPREVIEW");
                        break;
                }

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "setState_toolStripButtonAutoPreview", ex);
            }
        }

        #endregion

        #region --Search Logic Methods

        private void txtSearchString_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Character 13 is Enter, which runs the same code as clicking Search. Every other
                // key is left alone.
                if (e.KeyChar == (char)13)
                {
                    btnSearch_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "txtSearchString_KeyPress", ex);
            }
        }

        /// <summary>
        /// Raises OnSearchClick and passes back its out value. With no subscriber, the out value
        /// stays null. If a subscriber leaves the out value null, reading Results throws and the
        /// error is logged. When results exist, the check-all box is shown unchecked.
        /// </summary>
        private void StartSearch_Click(ISearch.SearchParams p_Params, out ISearch.SearchReturnTypeParams objSearchReturnTypeParams)
        {
            objSearchReturnTypeParams = null;
            try
            {
                if ((OnSearchClick != null))
                {
                    OnSearchClick(p_Params, out objSearchReturnTypeParams);

                    if (objSearchReturnTypeParams.Results != null)
                    {
                        // This may be reached from a non-UI thread, so the check-all box is
                        // updated through Invoke there. The control itself is asked, because the
                        // hidden check box has no window yet and would answer false.
                        if (this.InvokeRequired)
                        {
                            MethodInvoker _InvokerAssignVisibityToTabControl = new MethodInvoker(() =>
                            {
                                checkAllItem.Visible = true;
                                checkAllItem.Checked = false;
                            });
                            this.Invoke(_InvokerAssignVisibityToTabControl);
                        }
                        else
                        {
                            checkAllItem.Visible = true;
                            checkAllItem.Checked = false;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "StartSearch_Click", ex);
            }
        }

        /// <summary>
        /// Relays the business layer's stop notification to this control's own OnStopSearchEngine
        /// subscribers, if there are any.
        /// </summary>
        private void BusinessLogicLayer_OnStopSearchEngine()
        {
            try
            {
                if (OnStopSearchEngine != null)
                {
                    OnStopSearchEngine();
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "BusinessLogicLayer_OnStopSearchEngine", ex);
            }
        }

        /// <summary>
        /// Returns the item that m_OnResultRequest supplies for the ID. It returns null if the
        /// delegate is unset or throws, since the resulting exception is logged.
        /// </summary>
        private object Request_SearchResult(object p_ID)
        {
            try
            {
                object opbjMessagingItem;
                m_OnResultRequest(p_ID, out opbjMessagingItem);
                return opbjMessagingItem;
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "Request_SearchResult", ex);
            }
            return null;
        }

        private void UpdateFoundResultItemCount(int p_resultCount)
        {
            try
            {


                // Off the UI thread the update is queued with BeginInvoke, so the caller does not
                // wait. The queued call then runs on the UI thread and takes the else branch.
                if (pnlSettings.InvokeRequired)
                {
                    this.BeginInvoke(new BusinessLogic.UpdateFoundResultItemCount(this.UpdateFoundResultItemCount), p_resultCount);
                }
                else
                {
                    lblLoadingResultCount.Visible = false;
                    lblFoundItems_.Visible = true;
                    lblFoundItems.Visible = true;

                    // The count is formatted by the business layer and also stored in
                    // MessageClass.m_intFoundCount. The top check box is shown only for a count
                    // above zero; zero or negative hides it.
                    lblFoundItems.Text = m_objBusinessLogicLayer.GetNumberInFormat(p_resultCount);

                    MessageClass.m_intFoundCount = p_resultCount;
                    if (p_resultCount > 0)
                    {
                        ShowOrHideTopCheckBox(true);
                    }
                    else
                    {
                        ShowOrHideTopCheckBox(false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "UpdateFoundResultItemCount", ex);
            }


        }

        private void SearchCompleted()
        {
            try
            {
                // Uses a synchronous Invoke, so the calling thread waits until the UI has been
                // updated. On the UI thread, subscribers are notified first, then the
                // completed-search UI is updated, and the controls are re-enabled last.
                if (pnlSearchResult.InvokeRequired)
                {
                    Invoke(new delegate_update(SearchCompleted));
                }
                else
                {

                    if (OnSearchCompleted != null)
                    {
                        OnSearchCompleted();
                    }
                    updateUI_searchCompleted();
                    EnableControlsOnStopSearch();
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "SearchCompleted", ex);
            }
        }




        #endregion


        #endregion


        #endregion

        #endregion
    }
}
