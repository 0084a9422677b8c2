/*
 * Builds query builders for the predefined and proximity searches, connects the business-logic
 * layer's events to handlers on this control, and keeps captions, tooltips and toolbar visibility
 * in step with the language and display options. Setup runs through the five-argument init. It
 * stores shared settings in MessageClass statics, calls InitializeComponent, creates the
 * BusinessLogic object and subscribes to its events. It then runs the parameterless init and
 * initLocalizationStrings. Query-builder generation runs GetFolderIDArray on its own thread while
 * the search tab builds its builder, then joins that thread before adding the m_folderIdArray and
 * m_ReaderIdArray filters. Many methods catch and log exceptions and then return null, false or an
 * empty result instead of throwing.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CG.Controls.Grid;
using static SelriVel.Tools.SearchUI.UserControls.PreDefinedSearch;
using SelriVel.UI.MailPreview;
using Logger;
using TORTEZA.MailExaminerCommon;
using PrinoVex.ISearch;
using SysFramework.Tools.SysMVPCommon;
using static SelriVel.Tools.SearchUI.UserControls.AdvanceSearch;
using SysFramework.Widgets.SysMessagingPreviewList.TabControls;

#endregion

namespace SelriVel.Tools.SearchUI
{
    public partial class SearchUserControl : MVPUserControlView
    {
        #region Functions

        /// <summary>
        /// Returns null when PreDefinedSearchUserControl is null, when it returns no builder, or
        /// when an exception is logged. Otherwise the builder carries the folder and reader filters
        /// read after the folder-ID thread has finished.
        /// </summary>
        private QueryBuilderClass GenerateQueryBuilderForPreDefinedSearch()
        {
            QueryBuilderClass objQueryBuilder = null;
            try
            {
                LogInfo(CLASS_NAME, "GenerateQueryBuilderForPreDefinedSearch", "Start");
                // The thread starts before the predefined control builds its query, so collecting
                // folder IDs overlaps with building the query instead of following it.
                Thread thrdGetFolderIDArray = new Thread(GetFolderIDArray);
                thrdGetFolderIDArray.Name = "ThreadGetFolderId";
                thrdGetFolderIDArray.Start();
                
                if (PreDefinedSearchUserControl != null)
                {
                    objQueryBuilder = PreDefinedSearchUserControl.GenerateQueryBuilderClass();
                }
                // Join waits until GetFolderIDArray has returned, so m_folderIdArray and
                // m_ReaderIdArray are not read while that method may still be running. The IsAlive
                // test only skips the call when the thread has already ended.
                if (thrdGetFolderIDArray.IsAlive)
                {
                    thrdGetFolderIDArray.Join();
                }
                // With no builder there is nothing to attach filters to, so the folder and reader
                // step is skipped and null is returned.
                if (objQueryBuilder != null)
                {
                    objQueryBuilder.AddFolderAndReaderFiltersToFiltersList(m_folderIdArray, m_ReaderIdArray);
                }

            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "GenerateQueryBuilderForPreDefinedSearch", objException);
            }
            return objQueryBuilder;
        }

        /// <summary>
        /// Follows the same order as the predefined version: start the folder-ID thread, build from
        /// proximitySearch1, join, then add the folder and reader filters. The result is null when
        /// proximitySearch1 is null or an exception is logged.
        /// </summary>
        private QueryBuilderClass GenerateQueryBuilderForProximitySearch()
        {
            QueryBuilderClass objQueryBuilder = null;
            try
            {
                LogInfo(CLASS_NAME, "GenerateQueryBuilderForProximitySearch", "Start");
                Thread thrdGetFolderIDArray = new Thread(GetFolderIDArray);
                thrdGetFolderIDArray.Name = "ThreadGetFolderId";
                thrdGetFolderIDArray.Start();
                
                if (proximitySearch1 != null)
                {
                    objQueryBuilder = proximitySearch1.GenerateQueryBuilderClass();
                }

                // Joining before the arrays are used keeps the proximity builder from picking up
                // folder IDs while GetFolderIDArray is still running.
                if (thrdGetFolderIDArray.IsAlive)
                {
                    thrdGetFolderIDArray.Join();
                }
                if (objQueryBuilder != null)
                {
                    objQueryBuilder.AddFolderAndReaderFiltersToFiltersList(m_folderIdArray, m_ReaderIdArray);
                }

            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "GenerateQueryBuilderForProximitySearch", objException);
            }
            return objQueryBuilder;
        }

        /// <summary>
        /// Adds the given folder list and the shared m_ReaderIdArray to the builder of every
        /// QueryDetails entry in QueryBuilders. The builders are changed in place, and the
        /// ArrayList itself is never replaced.
        /// </summary>
        private void AddFolderAndReaderFiltersToFiltersList(ref ArrayList QueryBuilders, List<Object> p_folderIdArray)
        {
            try
            {
                // A null or empty list leaves nothing to do, and no error is logged.
                if (QueryBuilders != null && QueryBuilders.Count > 0)
                {
                    for (int count = 0; count < QueryBuilders.Count; count++)
                    {
                        // Each entry has its own try block, so an entry that is not a QueryDetails
                        // or has no builder is logged and the loop moves on to the next one.
                        try
                        {
                            ((QueryDetails)QueryBuilders[count]).objQueryBuilder.AddFolderAndReaderFiltersToFiltersList(p_folderIdArray, m_ReaderIdArray);
                        }
                        catch (Exception objException)
                        {
                            LogError(CLASS_NAME, "AddFolderAndReaderFiltersToFiltersList", objException);
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "AddFolderAndReaderFiltersToFiltersList", objException);
            }
            finally
            {
                // This clears only the method's own parameter; the caller's variable still refers
                // to the same list.
                p_folderIdArray = null;
            }
        }

        /// <summary>
        /// Maps each flag in the options object to the visibility of one toolbar item. The
        /// auto-preview, look-for and add-keywords buttons are shown or hidden together with their
        /// separators, so no separator is left alone on the toolbar.
        /// </summary>
        private void setDisplayOptions(SearchUserControlDisplayOptions searchUserControlDisplayOptions)
        {
            try
            {
                if (searchUserControlDisplayOptions.btnOpenSearchSavedResult)
                {
                    btnOpenSavedSearchResults.Visible = true;
                }
                else
                {
                    btnOpenSavedSearchResults.Visible = false;
                }
                if (searchUserControlDisplayOptions.btnSaveSearchResult)
                {
                    btnSaveSearchResult.Visible = true;
                }
                else
                {
                    btnSaveSearchResult.Visible = false;
                }
                if (searchUserControlDisplayOptions.btnCloseSearchResult)
                {
                    btnCloseSearchResults.Visible = true;
                }
                else
                {
                    btnCloseSearchResults.Visible = false;
                }
                if (searchUserControlDisplayOptions.btnAutoPreview)
                {
                    toolStripSeparator2.Visible = true;
                    toolStripButtonAutoPreview.Visible = true;
                }
                else
                {
                    toolStripSeparator2.Visible = false;
                    toolStripButtonAutoPreview.Visible = false;
                }
                if (searchUserControlDisplayOptions.btnLookFor)
                {
                    toolStripSeparator3.Visible = true;
                    toolStripButtonSearchSettings.Visible = true;
                }
                else
                {
                    toolStripSeparator3.Visible = false;
                    toolStripButtonSearchSettings.Visible = false;
                }
                if (searchUserControlDisplayOptions.btnAddKeywords)
                {
                    toolStripSeparator4.Visible = true;
                    toolStripBtn_AddKeywords.Visible = true;
                }
                else
                {
                    toolStripSeparator4.Visible = false;
                    toolStripBtn_AddKeywords.Visible = false;
                }
                // This flag is stored in a MessageClass static, not on a control here, so it
                // applies to every reader of ShowRemoveDuplicatesButton in the process, not just
                // this instance.
                if (searchUserControlDisplayOptions.btnRemoveDuplicates)
                {
                    MessageClass.ShowRemoveDuplicatesButton = true;
                }
                else
                {
                    MessageClass.ShowRemoveDuplicatesButton = false;
                }


                
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "setDisplayOptions", objException);
            }
        }

        /// <summary>
        /// Passing false collapses rows 2 and 3 of tableLayoutLeftPanel to zero height. Passing
        /// true does nothing, so rows that were already collapsed stay collapsed. Any exception,
        /// such as the panel having fewer than four row styles, is ignored without logging.
        /// </summary>
        private void visibleFilterControl(bool p)
        {
            try
            {
                if (!p)
                {
                    tableLayoutLeftPanel.RowStyles[2].Height = 0.0f;
                    tableLayoutLeftPanel.RowStyles[3].Height = 0.0f;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Used to Find the Cell Vale of TreeListView Control
        /// </summary>
        public Object GetCellValue(Object TagValue, string ColumnName)
        {
            // Asks the first control on each result tab page, cast to TreeListViewForResults, for
            // the cell. It stops at the next page that has controls once itemfound is true. For
            // example, with three pages where page 2 finds the tag, the loop breaks at page 3 and
            // page 2's value is returned. If no page finds it, the last page's return value is
            // kept.
            string strFunName = "GetCellValue";
            Object oReturn = null;
            try
            {
                bool itemfound = false;
                if (CustomTabSearchResult != null && CustomTabSearchResult.TabPages.Count > 0)
                {
                    for (int i = 0; i < CustomTabSearchResult.TabPages.Count; i++)
                    {
                        if (CustomTabSearchResult.TabPages[i].Controls.Count > 0)
                        {
                            if (itemfound)
                            {
                                break;
                            }

                            // A page whose first control is not a TreeListViewForResults throws
                            // here. The exception is logged, and the value found so far is
                            // returned.
                            oReturn = ((TreeListViewForResults)CustomTabSearchResult.TabPages[i].Controls[0]).GetCellValue(TagValue, ColumnName, out itemfound);
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, strFunName, objException);
            }
            finally
            {
                TagValue = null;
                ColumnName = null;
                strFunName = null;
            }
            return oReturn;
        }

        /// <summary>
        /// Unlike GetCellValue, this does not stop at a match: every result page is asked to set
        /// the value. A cast failure on one page is logged and skips all later pages, because there
        /// is a single try around the whole loop.
        /// </summary>
        public void SetCellValue(Object TagValue, string ColumnName, Object ColumnValue)
        {
            try
            {
                if (CustomTabSearchResult != null && CustomTabSearchResult.TabPages.Count > 0)
                {
                    for (int i = 0; i < CustomTabSearchResult.TabPages.Count; i++)
                    {
                        if (CustomTabSearchResult.TabPages[i].Controls.Count > 0)
                        {
                            ((TreeListViewForResults)CustomTabSearchResult.TabPages[i].Controls[0]).SetCellValue(TagValue, ColumnName, ColumnValue);
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "SetCellValue", objException);
            }
        }

        /// <summary>
        /// Returns true when the result tab control exists and has at least one page, whatever
        /// those pages contain.
        /// </summary>
        public Boolean CheckIfSearchResultsArePresent()
        {
            Boolean bResultFound = false;
            try
            {
                if (CustomTabSearchResult != null && CustomTabSearchResult.TabPages.Count > 0)
                {
                    bResultFound = true;
                }
                else
                {
                    bResultFound = false;
                }
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "CheckIfSearchResultsArePresent", objException);
            }
            return bResultFound;
        }

        /// <summary>
        /// Does nothing unless p_bLangChanged is true, and init always passes true. Otherwise it
        /// stores the language and tooltip in MessageClass statics, reloads every caption from
        /// ResourceFetcher, and then passes the language change on to the filter control, the
        /// preview tab controls, the result pages and the three search controls.
        /// </summary>
        public void initLocalizationStrings(String m_strSelectedLang, bool p_bLangChanged)
        {
            try
            {
                if (!p_bLangChanged)
                    return;

                // Stored before the calls below, because each OnLanguageChanged call is passed
                // MessageClass.SELECTED_LANGUAGE.
                MessageClass.SELECTED_LANGUAGE = m_strSelectedLang;

                MessageClass.m_objToolTip = toolTip;

                lblSearch.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_LABEL_SEARCH");
                lblResult.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_LABEL_RESULT");
                lblFoundItems_.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_LABEL_FOUNDITEMS");
                lblLoadingResultCount.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_LABEL_LOADING");
                lblProcessing.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_LABEL_PROCESSING");
                lblNoResult.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_LABEL_NORESULTFOUND");

                tabPage_GeneralSearch.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TABCONTROL_GENERAL_SEARCH");
                tabPage_AdvanceSearch.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TABCONTROL_ADVANCE_SEARCH");
                tabPage_PreDefined.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TABCONTROL_PREDEFINED_SEARCH");
                tabPage_Proximity.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TABCONTROL_PROXIMITY_SEARCH");
                btnOpenSavedSearchResults.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_OPENSAVESEARCHRESULT");
                btnSaveSearchResult.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_SAVESEARCHRESULT");
                checkAllItem.Text = ResourceFetcher.GetString("CHECKBOX_SELECT_ALL");
                // The Tag must hold a boxed enumOnOffState. A null or different Tag throws here,
                // and the outer catch then skips every caption set after this line.
                setState_toolStripButtonAutoPreview((enumOnOffState)toolStripButtonAutoPreview.Tag);
                btnCloseSearchResults.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_CLOSESEARCHRESULT");
                toolStripButtonSearchSettings.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_LOOKFOR");
                toolStripBtn_AddKeywords.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_ADD_KEYWORD");
                // Casting to object makes this a reference comparison, so it matches only when the
                // Tag holds the same object as the MessageClass field, as init assigns it. The
                // tooltip names the opposite action: an expanded builder offers "minimize".
                if (btnExpandQueryBuilder.Tag == (object)MessageClass.m_expandQueryBuilder)
                {
                    toolTip.SetToolTip(btnExpandQueryBuilder, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_MINMIZEQUERYBUILDER"));
                }
                else if (btnExpandQueryBuilder.Tag == (object)MessageClass.m_minimizeQueryBuilder)
                {
                    toolTip.SetToolTip(btnExpandQueryBuilder, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_EXPANDQUERYBUILDER"));
                }

                toolTip.SetToolTip(btnSearch, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_STARTSEARCH"));

                startSearchToolStripMenuItem.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPBUTTON_SEARCH");
                stopSearchToolStripMenuItem.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_STOPSEARCH");
                closeSearchResultsToolStripMenuItem.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_CLOSESEARCHRESULT");
                openSavedSearchResultsToolStripMenuItem.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLSTRIPMENUITEM_OPENSAVERESULT");
                saveSearchResultToolStripMenuItem.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_SAVESEARCHRESULT");

                // A ComboBox with a DataSource does not allow its Items to be changed, so the
                // binding is removed before clearing. It is then rebound to the conjunction list
                // for the new language.
                Combx_GlobalConjection.DataSource = null;
                Combx_GlobalConjection.Items.Clear();
                Combx_GlobalConjection.DataSource = m_filterUserControl.GetConjunctionList();
                if (m_filterUserControl != null)
                {
                    m_filterUserControl.initLocalizationStrings();
                }

                if (m_MailPreviewTabControl != null)
                    m_MailPreviewTabControl.OnLanguageChanged(MessageClass.SELECTED_LANGUAGE);

                if (m_CalendarPreviewTabControl != null)
                    m_CalendarPreviewTabControl.OnLanguageChanged(MessageClass.SELECTED_LANGUAGE);

                if (m_AttachmentPreviewTabControl != null)
                    m_AttachmentPreviewTabControl.OnLanguageChanged(MessageClass.SELECTED_LANGUAGE);

                if (m_ContactPreviewTabControl != null)
                    m_ContactPreviewTabControl.OnLanguageChanged(MessageClass.SELECTED_LANGUAGE);

                // The page title key comes from the page Name with every occurrence of the
                // ControlNames.tabPage text removed. For example, a Name made of that text
                // followed by "Mail" passes "Mail" to GetTabPageText.
                if (m_resultTabPages != null && m_resultTabPages.Count > 0)
                {
                    foreach (TabPage resultTabPage in m_resultTabPages.Values)
                    {
                        // The per-page and per-control empty catches let one failing page or list
                        // skip its own update without stopping the rest.
                        try
                        {
                            resultTabPage.Text = GetTabPageText(resultTabPage.Name.Replace(ControlNames.tabPage.ToString(), ""));
                            foreach (Control resultTabPageControl in resultTabPage.Controls)
                            {
                                try
                                {
                                    if (resultTabPageControl is ListViewForResults)
                                        ((ListViewForResults)resultTabPageControl).OnLanguageChanged(MessageClass.SELECTED_LANGUAGE);
                                }
                                catch { }
                            }
                        }
                        catch { }
                    }
                }

                // The advance, predefined and proximity search controls are updated last. An
                // exception in any earlier step skips them.
                if (AdvanceSearchUserControl != null)
                    AdvanceSearchUserControl.ChangeLanguage();

                if (PreDefinedSearchUserControl != null)
                    PreDefinedSearchUserControl.ChangeLanguage();

                if (proximitySearch1 != null)
                {
                    proximitySearch1.InitializeLocalStrings();
                }
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "initLocalizationStrings", objException);
            }
        }

        /// <summary>
        /// Returns true when the folder already exists or was just created. It returns false only
        /// when Directory.CreateDirectory throws, for example on an invalid path or denied access,
        /// and that exception is not logged.
        /// </summary>
        public Boolean CreateFolderForPreView(String Path)
        {
            try
            {
                if (!Directory.Exists(Path))
                {
                    Directory.CreateDirectory(Path);
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Used to Initialize the Search UI
        /// </summary>
        private void init(String p_Index_XMLFileName, String p_GridViewHeaders_XMLFileName,
                            String p_savedResultFileName, SYSLocalLibrary.ClassResourceManager p_objLocalLibrary,
                            String p_strSelectedLang)
        {
            try
            {                
                // The language and resource manager go into the shared statics before
                // InitializeComponent, so anything that reads them while the controls are being
                // built sees these values.
                MessageClass.SELECTED_LANGUAGE = p_strSelectedLang;
                MessageClass.m_objLocalLibrary = p_objLocalLibrary;
                InitializeComponent();
                MessageClass.str_DestinationPath = AppStoragePath;
                // log4net reads its settings from the application configuration file here.
                log4net.Config.XmlConfigurator.Configure();
                try
                {
                    // A missing or empty DateTimeFormat key leaves the existing
                    // MessageClass.DateTimeFormat unchanged. The empty catch stops a configuration
                    // read failure from ending setup.
                    string strDateTimeFormat = System.Configuration.ConfigurationSettings.AppSettings["DateTimeFormat"];
                    if (!string.IsNullOrEmpty(strDateTimeFormat))
                    {
                        MessageClass.DateTimeFormat = strDateTimeFormat;
                    }
                }
                catch
                {
                }

                // The header lines are written only when a log file object has already been
                // assigned to MessageClass.
                if (MessageClass.m_objLogFile != null)
                {
                    MessageClass.m_objLogFile.Info("=======================================================");
                    MessageClass.m_objLogFile.Info("Machine Name:" + System.Environment.MachineName);
                    MessageClass.m_objLogFile.Info("Date Of Execution:" + System.DateTime.Now.ToString());
                    MessageClass.m_objLogFile.Info("Search UI Instance Created.");
                }
                // Null or empty file names leave the current MessageClass values in place instead
                // of clearing them.
                if (!String.IsNullOrEmpty(p_Index_XMLFileName))
                {
                    MessageClass.m_FiltersXMLFileName = p_Index_XMLFileName;
                }
                if (!String.IsNullOrEmpty(p_GridViewHeaders_XMLFileName))
                {
                    MessageClass.m_gridViewHeadersXMLFileName = p_GridViewHeaders_XMLFileName;
                }

                MessageClass.SELECTED_LANGUAGE = p_strSelectedLang;

                // Auto-preview starts in the ON state, even though the parameterless init then
                // disables its button.
                setState_toolStripButtonAutoPreview(enumOnOffState.ON);

                SetDefaultColors();

                // An empty saved-result name gives a fresh BusinessLogic; otherwise it is built
                // from the saved-result file. It must exist before RegisterBusinessLogicEvents,
                // which subscribes on m_objBusinessLogicLayer directly.
                if (String.IsNullOrEmpty(p_savedResultFileName))
                {
                    m_objBusinessLogicLayer = new BusinessLogic();
                }
                else
                {
                    m_objBusinessLogicLayer = new BusinessLogic(p_savedResultFileName);
                }

                RegisterBusinessLogicEvents();

                // Runs before initLocalizationStrings, which reads m_filterUserControl to refill
                // the conjunction combo box.
                AddFilterUserControl(null, null);
                init();
                // Passing true is required: with false, initLocalizationStrings returns before
                // setting any text.
                initLocalizationStrings(MessageClass.SELECTED_LANGUAGE, true);
               
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "init", objException);
            }
        }

        /// <summary>
        /// Names the control, starts the query builder minimized, moves focus to the search box,
        /// and disables the save-result and auto-preview buttons. It then attaches handlers across
        /// the control tree created by InitializeComponent.
        /// </summary>
        private void init()
        {
            try
            {
                this.Name = CLASS_NAME;

                // This assigns the same object that initLocalizationStrings compares by reference,
                // so the "expand" tooltip is chosen after setup.
                btnExpandQueryBuilder.Tag = MessageClass.m_minimizeQueryBuilder;
                displayQueryBuilder(btnExpandQueryBuilder.Tag.ToString());
                this.txtSearchString.Focus();
                this.btnSaveSearchResult.Enabled = false;
                this.toolStripButtonAutoPreview.Enabled = false;

                RegisterControlEvents(this.Controls);
                

            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "init", objException);
            }
        }

        /// <summary>
        /// Each += adds another subscription, so running this twice on the same BusinessLogic would
        /// call every handler twice per event. Only the five result events registered through the
        /// bool overload can be removed again.
        /// </summary>
        private void RegisterBusinessLogicEvents()
        {
            try
            {
                m_objBusinessLogicLayer.OnSearchClick += StartSearch_Click;
                m_objBusinessLogicLayer.OnLoadFilters += LoadFilters;
                m_objBusinessLogicLayer.LoadAdvanceSearchFiltersEvent += m_objBusinessLogicLayer_LoadAdvanceSearchFiltersEvent;
                m_objBusinessLogicLayer.LoadPreDefinedSearchFiltersEvent += m_objBusinessLogicLayer_LoadPreDefinedSearchFiltersEvent;
                m_objBusinessLogicLayer.GetDynamicFilterDetailsEvent += m_objBusinessLogicLayer_GetDynamicFilterDetailsEvent;
                m_objBusinessLogicLayer.OnShowDataTableProcessing += BusinessLogic_OnShowProcessing;
                m_objBusinessLogicLayer.OnHideDataTableProcessing += BusinessLogic_OnHideProcessing;
                m_objBusinessLogicLayer.OnEnableResultSet += EnableResultSet;
                m_objBusinessLogicLayer.OnDataTableUpdated += DataTableUpdated;
                m_objBusinessLogicLayer.OnStopSearchEngine += BusinessLogicLayer_OnStopSearchEngine;
                m_objBusinessLogicLayer.GetPreDefinedFilterDetailsEvent += m_objBusinessLogicLayer_GetPreDefinedFilterDetailsEvent;
                m_objBusinessLogicLayer.GetActualFieldNameEvent += m_objBusinessLogicLayer_GetActualFieldNameEvent;
                m_objBusinessLogicLayer.ShowOrHideTopCheckBoxEvent += m_objBusinessLogicLayer_ShowOrHideTopCheckBoxEvent;
                m_objBusinessLogicLayer.GetRegexColNamesForAdvanceSearchEvent += m_objBusinessLogicLayer_GetRegexColNamesForAdvanceSearchEvent;
                m_objBusinessLogicLayer.SetRegexColNamesOnOpenSearchResultsForAdvanceSearchEvent += m_objBusinessLogicLayer_SetRegexColNamesOnOpenSearchResultsForAdvanceSearchEvent;
                m_objBusinessLogicLayer.GetRegexTemplateObjectEvent += m_objBusinessLogicLayer_GetRegexTemplateObjectEvent;
                m_objBusinessLogicLayer.OnGetSearchResults += m_objBusinessLogicLayer_OnGetSearchResults;
                m_objBusinessLogicLayer.StartSearchEvent += m_objBusinessLogicLayer_StartSearchEvent;
                m_objBusinessLogicLayer.OnGetHighlightedTokenEvent += m_objBusinessLogicLayer_GetHighlightedTokenEvent;
                // The result, completion, count and stop events are subscribed separately, so they
                // can also be removed with RegisterBusinessLogicEvents(false).
                RegisterBusinessLogicEvents(true);
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "RegisterBusinessLogicEvents", objException);
            }
        }

        /// <summary>
        /// A general search goes through the search button's click handler with null sender and
        /// arguments. Search types other than the four listed are ignored.
        /// </summary>
        private void m_objBusinessLogicLayer_StartSearchEvent(SearchType p_SearchType)
        {
            if (p_SearchType == SearchType.General)
            {
                btnSearch_Click(null, null);
            }
            else if (p_SearchType == SearchType.PreDefined)
            {
                StartPreDefinedSearch();
            }
            else if (p_SearchType == SearchType.Advance)
            {
                StartAdvanceSearch();
            }
            else if (p_SearchType == SearchType.Proximity)
            {
                StartProximitySearch();
            }
        }

        /// <summary>
        /// Passes the body and item type straight to this control's own OnGetHighlightedTokenEvent
        /// and returns that handler's string.
        /// </summary>
        private String m_objBusinessLogicLayer_GetHighlightedTokenEvent(string p_body, ISearch.MessagingItemType p_MessagingItemType)
        {
            return OnGetHighlightedTokenEvent.Invoke(p_body, p_MessagingItemType);
        }

        /// <summary>
        /// Returns null when no handler is attached, since the thrown exception is caught and
        /// logged, or when the attached handler throws.
        /// </summary>
        private List<ISearch.Result> m_objBusinessLogicLayer_OnGetSearchResults(GetResultsParams objGetResultsParams)
        {
            try
            {
                if (OnGetSearchResults != null)
                    return OnGetSearchResults.Invoke(objGetResultsParams);
                else
                    throw new Exception("event OnGetSearchResults is not registered.");
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_objBusinessLogicLayer_OnGetSearchResults", ex);
            }
            return null;
        }

        /// <summary>
        /// With no handler attached, EmailAddress is used as the template.
        /// </summary>
        private RegularExpressionTemplate m_objBusinessLogicLayer_GetRegexTemplateObjectEvent(String RegexTemplate)
        {
            if (GetRegexTemplateObjectEvent != null)
                return GetRegexTemplateObjectEvent(RegexTemplate);

            return RegularExpressionTemplate.EmailAddress;
        }

        /// <summary>
        /// Passes the saved regex field names to the advance search control when it exists.
        /// Failures are logged and not passed back to the business layer.
        /// </summary>
        private void m_objBusinessLogicLayer_SetRegexColNamesOnOpenSearchResultsForAdvanceSearchEvent(List<string> RegexFieldNames)
        {
            string functionName = "m_objBusinessLogicLayer_SetRegexColNamesOnOpenSearchResultsForAdvanceSearchEvent";
            try
            {
                if (AdvanceSearchUserControl != null)
                    AdvanceSearchUserControl.SetRegexColNames(RegexFieldNames);
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, functionName, objException);
            }
            finally
            {
                RegexFieldNames = null;
            }
        }

        /// <summary>
        /// Returns null when there is no advance search control to ask.
        /// </summary>
        private List<String> m_objBusinessLogicLayer_GetRegexColNamesForAdvanceSearchEvent()
        {
            if (AdvanceSearchUserControl != null)
                return AdvanceSearchUserControl.GetRegexFieldNames();

            return null;
        }

        private void m_objBusinessLogicLayer_ShowOrHideTopCheckBoxEvent(bool Visible)
        {
            ShowOrHideTopCheckBox(Visible);
        }

        /// <summary>
        /// Returns null when nothing is subscribed to GetOriginalFieldNameEvent.
        /// </summary>
        private String m_objBusinessLogicLayer_GetActualFieldNameEvent(string FieldName)
        {
            if (GetOriginalFieldNameEvent != null)
            {
                return GetOriginalFieldNameEvent(FieldName);
            }
            return null;
        }

        /// <summary>
        /// Switches to the predefined tab, which is marshalled to the UI thread if needed, and
        /// loads the saved filters. Folder selection is queued to the thread pool, so it can finish
        /// after the state has already been set to Saved and the result name recorded.
        /// </summary>
        private void m_objBusinessLogicLayer_LoadPreDefinedSearchFiltersEvent(String SavedResultName, List<ISearch.Filter> FolderFilters, ArrayList FilterDetails)
        {
            SelectSearchTab(tabPage_PreDefined);
            LoadSavedFilters(FilterDetails, SearchType.PreDefined);
            ThreadPool.QueueUserWorkItem(RaiseEventToSelectFolders, FolderFilters);
            m_searchState = enumSearchState.Saved;
            m_savedResult_name = SavedResultName;
        }

        /// <summary>
        /// Returns an empty list when PreDefinedSearchUserControl is null. Otherwise it returns one
        /// entry, which is null if the control gave no details. The folder IDs come from a new
        /// QueryBuilderClass fed with m_folderIdArray and m_ReaderIdArray, and only its
        /// m_FolderFilters is kept.
        /// </summary>
        private ArrayList m_objBusinessLogicLayer_GetPreDefinedFilterDetailsEvent()
        {
            ArrayList objArrayList = new ArrayList();
            PreDefinedFilterDetails objFilterDetails = null;
            QueryBuilderClass objQueryBuilder = new QueryBuilderClass();
            try
            {
                if (PreDefinedSearchUserControl != null)
                {
                    objFilterDetails = PreDefinedSearchUserControl.GetPreDefinedFilterDetails();
                    if (objFilterDetails != null)
                    {
                        objQueryBuilder.AddFolderAndReaderFiltersToFiltersList(m_folderIdArray, m_ReaderIdArray);
                        objFilterDetails.FolderIDs = objQueryBuilder.m_FolderFilters;
                    }
                    objArrayList.Add(objFilterDetails);
                }
            }
            catch (Exception objException)
            {
                // Exceptions are not logged here; the list is returned with whatever was added
                // before the failure.
                objFilterDetails = null;
            }
            finally
            {
                objFilterDetails = null;
                objQueryBuilder = null;
            }
            return objArrayList;
        }

        /// <summary>
        /// Returns null when AdvanceSearchUserControl is null. Otherwise it returns the control's
        /// list, with only the first entry's FolderFilters replaced by filters built from
        /// m_folderIdArray and m_ReaderIdArray.
        /// </summary>
        private ArrayList m_objBusinessLogicLayer_GetDynamicFilterDetailsEvent()
        {
            ArrayList objDynamicFilterDetails = null;
            QueryBuilderClass objQueryBuilder = new QueryBuilderClass();
            try
            {
                if (AdvanceSearchUserControl != null)
                {
                    objDynamicFilterDetails = AdvanceSearchUserControl.GetDynamicFilterDetails();
                    if (objDynamicFilterDetails != null && objDynamicFilterDetails.Count > 0)
                    {
                        DynamicFilterDetails objDynaTemp = (DynamicFilterDetails)objDynamicFilterDetails[0];
                        objQueryBuilder.AddFolderAndReaderFiltersToFiltersList(m_folderIdArray, m_ReaderIdArray);
                        objDynaTemp.FolderFilters = objQueryBuilder.m_FolderFilters;
                        // Writing the entry back keeps the change even if DynamicFilterDetails is
                        // a struct, because unboxing a struct gives a copy.
                        objDynamicFilterDetails[0] = objDynaTemp;
                    }
                }
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "m_objBusinessLogicLayer_GetDynamicFilterDetailsEvent", objException);
            }
            finally
            {
                objQueryBuilder = null;
            }
            return objDynamicFilterDetails;
        }

        /// <summary>
        /// Follows the same order as the predefined loader, but on the advance tab and inside a
        /// try, so a failure is logged instead of reaching the business layer.
        /// </summary>
        private void m_objBusinessLogicLayer_LoadAdvanceSearchFiltersEvent(String SavedResultName, List<ISearch.Filter> FolderFilters, ArrayList FilterDetails)
        {
            try
            {
                SelectSearchTab(tabPage_AdvanceSearch);
                LoadSavedFilters(FilterDetails, SearchType.Advance);
                ThreadPool.QueueUserWorkItem(RaiseEventToSelectFolders, FolderFilters);
                m_searchState = enumSearchState.Saved;
                m_savedResult_name = SavedResultName;
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "m_objBusinessLogicLayer_LoadAdvanceSearchFiltersEvent", objException);
            }
        }

        /// <summary>
        /// When we click open search results menu item, it will load the saved filters from
        /// pst file and it will load to Advance or Predefined Tabs. This method is use to load
        /// saved filters on that tabs
        /// </summary>
        private void LoadSavedFilters(ArrayList Filters, SearchType p_SearchType)
        {
            // Filters for general or proximity searches are ignored, because only the advance and
            // predefined controls can load saved filters.
            try
            {
                if (p_SearchType == SearchType.Advance)
                {
                    if (AdvanceSearchUserControl != null)
                        AdvanceSearchUserControl.LoadGivenFilters(Filters);
                }
                else if (p_SearchType == SearchType.PreDefined)
                {
                    if (PreDefinedSearchUserControl != null)
                        PreDefinedSearchUserControl.LoadGivenFilters(Filters);
                }
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "LoadSavedFilters", objException);
            }
        }

        /// <summary>
        /// When called from a non-UI thread, it re-invokes itself on the UI thread through Invoke.
        /// The caller waits until the tab has been selected.
        /// </summary>
        private void SelectSearchTab(TabPage p_TabPage)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new SelectSearchTabDelegate(SelectSearchTab), new Object[] { p_TabPage });
                }
                else
                {
                    this.tabControl_Search.SelectedTab = p_TabPage;
                }
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "SelectSearchTab", objException);
            }
        }

        /// <summary>
        /// Adds or removes the five handlers for result retrieval, table creation, completion,
        /// found-count updates and stopping. Removing a handler that was never added has no effect,
        /// but adding twice doubles the calls.
        /// </summary>
        private void RegisterBusinessLogicEvents(bool p_register)
        {
            try
            {
                if (p_register)
                {
                    m_objBusinessLogicLayer.OnGetResultObject += Request_SearchResult;
                    m_objBusinessLogicLayer.OnDataTableCreated += CreateDataTable;
                    m_objBusinessLogicLayer.OnSearchCompleted += SearchCompleted;
                    m_objBusinessLogicLayer.OnUpdateFoundResultItemCount += UpdateFoundResultItemCount;
                    m_objBusinessLogicLayer.OnSearchStoped += SearchStopped;
                }
                else
                {
                    m_objBusinessLogicLayer.OnGetResultObject -= Request_SearchResult;
                    m_objBusinessLogicLayer.OnDataTableCreated -= CreateDataTable;
                    m_objBusinessLogicLayer.OnSearchCompleted -= SearchCompleted;
                    m_objBusinessLogicLayer.OnUpdateFoundResultItemCount -= UpdateFoundResultItemCount;
                    m_objBusinessLogicLayer.OnSearchStoped -= SearchStopped;
                }
            }
            catch (Exception objException)
            {
                LogError(CLASS_NAME, "RegisterBusinessLogicEvents(bool)", objException);
            }
        }

        #endregion
    }
}
