/*
 * Handles the search workflow of the search user control. It loads a saved query back into the
 * filter inputs, builds a new query from the filter control and the global search box, and starts
 * and stops searches through the business logic layer. It also resets the result and preview area
 * and saves results under a user-chosen name. A search goes from btnSearch_Click to
 * backgroundWorkerStartSearch, whose DoWork stops any current search on the worker thread and
 * whose RunWorkerCompleted builds the query and queues m_objBusinessLogicLayer.StartSearch on the
 * thread pool. The methods share m_searchState, m_savedResult_name, the folder and reader ID
 * arrays, and the single m_filterUserControl instance, and methods that can be reached from other
 * threads re-enter themselves through Invoke. Most methods catch their own exceptions and send
 * them to LogError instead of passing them to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using SysFramework.Tools;
using SysFramework.Tools.SysMVPCommon;
using SysFramework.Widgets.SysMessagingPreviewList.TabControls;

using PrinoVex.ISearch;

using SelriVel.Tools.SearchUI.Classes;

namespace SelriVel.Tools.SearchUI
{
	public partial class SearchUserControl : MVPUserControlView
	{
		
		#region ---------------Private Funtions---------------

		/// <summary>
		/// Restores a saved query into the UI. When called from another thread, it re-invokes
		/// itself on the UI thread and returns, so the body runs once and only there.
		/// </summary>
		private void LoadFilters(string p_name, QueryBuilderClass p_objQueryBuilder, SearchType p_searchType, string p_strSearchSubType)
		{
			if (InvokeRequired)
			{
				this.Invoke(new delegate_LoadFilters(LoadFilters), new object[] { p_name, p_objQueryBuilder, p_searchType, p_strSearchSubType });
				return;
			}

			try
			{
				if (p_searchType == SearchType.General)
				{
					SelectSearchTab(tabPage_GeneralSearch);
					
					// In the regular expression subtype the search text is held as a filter, not
					// as the global filter, so it is read back from Operand2 of the first MAIL
					// filter of FilterType.None whenever any UI filters exist.
					if ( p_strSearchSubType == "Regular Expression Search" )
					{
						if ( p_objQueryBuilder.m_filtersFromUI.Count > 0 )
						{
							txtSearchString.Text = ((ISearch.Filter)p_objQueryBuilder.m_filtersFromUI[MessagingItemType.MAIL][FilterType.None][0]).Operand2;
						}
						else
						{
							txtSearchString.Text = string.Empty;	
						}						
					}
					else
					{
						if (!string.IsNullOrEmpty(p_objQueryBuilder.m_globalFilter))
                        {							
                            txtSearchString.Text = p_objQueryBuilder.m_globalFilter;
                        }
						else
						{
							txtSearchString.Text = string.Empty;								
						}						
					}
					// The saved conjunction is shown but the combo is disabled, so the loaded
					// value can't be changed from here.
					Combx_GlobalConjection.Text = p_objQueryBuilder.m_globalFilterConjection.ToString();
					Combx_GlobalConjection.Enabled = false;
				}

				// The filter control and proximity values are rebuilt from
				// m_objBusinessLogicLayer.m_objQueryBuilder rather than from p_objQueryBuilder.
				if (p_searchType == SearchType.General)
				{
					AddFilterUserControl(m_objBusinessLogicLayer.m_objQueryBuilder, p_strSearchSubType);
				}
				else if (p_searchType == SearchType.Proximity)
				{
					AssignValuesToProximityControl(m_objBusinessLogicLayer.m_objQueryBuilder);
				}

				// Folder selection is raised on a thread-pool thread, so OnSelectFolders handlers
				// run off the UI thread and may still be running after the state below is set.
				ThreadPool.QueueUserWorkItem(RaiseEventToSelectFolders, p_objQueryBuilder.m_FolderFilters);
				// Marking the search Saved with a name lets SaveSearchBeforeNewSearch and
				// CheckSearchState treat the loaded result as already saved and skip the save
				// prompt.
				m_searchState = enumSearchState.Saved;
				m_savedResult_name = p_name;
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "m_objBusinessLogicLayer_OnLoadFilters", ex);
			}
		}
		
		private void AssignValuesToProximityControl(QueryBuilderClass p_objQueryBuilder)
		{
			try
			{
				// A null proximity control leaves the current tab unchanged and assigns nothing.
				if (proximitySearch1 != null)
				{
					SelectSearchTab(tabPage_Proximity);
					proximitySearch1.AssignValuesControl(p_objQueryBuilder);
				}
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "AssignValuesToProximityControl", ex);
			}
		}
		
		/// <summary>
		/// Replaces the filter control only when a query builder is supplied. The old instance is
		/// taken off pnlFilter and its events are unhooked first, so the discarded control can no
		/// longer call back into this one. With a null builder and an existing control, nothing
		/// changes. The new control is not added to the panel here; AddFilterUserControl does that.
		/// </summary>
		void CreateFiltersUserControl(QueryBuilderClass p_objQueryBuilder)
		{
			try
			{
				if (p_objQueryBuilder != null && m_filterUserControl !=null)
				{
					if (pnlFilter.Controls.Contains(m_filterUserControl))
					{
						pnlFilter.Controls.Remove(m_filterUserControl);
					}

					RegisterEvents_FiltersUserControl(false);
					m_filterUserControl = null;
				}

				if (m_filterUserControl == null)
				{
					m_filterUserControl = new FiltersUserControl(p_objQueryBuilder);
					m_filterUserControl.Dock = DockStyle.Fill;
					RegisterEvents_FiltersUserControl(true);
				}
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, "CreateFiltersUserControl", ex);
			}
		}

		private void RegisterEvents_FiltersUserControl(bool p_register)
		{
			try
			{
				// Removing with freshly created delegates works because delegate equality compares
				// target and method. Calling this with true twice subscribes every handler twice.
				if (p_register)
				{
					m_filterUserControl.OnEnterKeyPressed += new FiltersUserControl.EnterKeyPressed(txtSearchString_KeyPress);
					m_filterUserControl.OnSearchPanel_Select += new FiltersUserControl.PanelSelected(SearchPanel_Select);
					m_filterUserControl.OnRegisterControlEvents += new FiltersUserControl.RegisterControlEvents(RegisterControlEvents);
					m_filterUserControl.IsInValidStringEvent += new FiltersUserControl.IsInValidStringDelegate(m_filterUserControl_IsInValidStringEvent);
					m_filterUserControl.SearchModeChangedEvent += new FiltersUserControl.SearchModeChangedDelegate(m_filterUserControl_SearchModeChangedEvent);
					m_filterUserControl.GetProperFieldNameEvent += new FiltersUserControl.GetProperFieldNameDelegate(m_filterUserControl_GetProperFieldNameEvent);
				}
				else
				{
					m_filterUserControl.OnEnterKeyPressed -= new FiltersUserControl.EnterKeyPressed(txtSearchString_KeyPress);
					m_filterUserControl.OnSearchPanel_Select -= new FiltersUserControl.PanelSelected(SearchPanel_Select);
					m_filterUserControl.OnRegisterControlEvents -= new FiltersUserControl.RegisterControlEvents(RegisterControlEvents);
					m_filterUserControl.IsInValidStringEvent -= new FiltersUserControl.IsInValidStringDelegate(m_filterUserControl_IsInValidStringEvent);
					m_filterUserControl.SearchModeChangedEvent -= new FiltersUserControl.SearchModeChangedDelegate(m_filterUserControl_SearchModeChangedEvent);
					m_filterUserControl.GetProperFieldNameEvent -= new FiltersUserControl.GetProperFieldNameDelegate(m_filterUserControl_GetProperFieldNameEvent);
				}
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, "RegisterEvents_FiltersUserControl", ex);
			}
		}		
		
		/// <summary>
		/// Forwards the field-name lookup to this control's own GetProperFieldNameEvent. When
		/// nobody has subscribed, the thrown exception is logged and null is returned; a failing
		/// handler also yields null.
		/// </summary>
		private object m_filterUserControl_GetProperFieldNameEvent(object FieldName, object SelectedTemplate)
		{
			try
			{
				if (GetProperFieldNameEvent != null)
				{
					return GetProperFieldNameEvent(FieldName, SelectedTemplate);
				}
				else
				{
					throw new Exception("GetProperFieldNameEvent is not registered.");
				}
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, "m_filterUserControl_GetProperFieldNameEvent", ex);
			}

			return null;
		}

		private void m_filterUserControl_SearchModeChangedEvent(string p_SearchMode)
		{
			// The regular expression mode disables the flow layout filter panel. Any other mode
			// string enables it, and a null filter control is ignored.
			if ( m_filterUserControl != null )
			{
				if ( p_SearchMode == "Regular Expression Search" )
				{
					m_filterUserControl.EnableOrDisableFlowLayoutPanelFilters(false);
				}
				else
				{
					m_filterUserControl.EnableOrDisableFlowLayoutPanelFilters(true);
				}
			}
		}
		
		/// <summary>
		/// Returns true only when the business layer reports that the string consists solely of
		/// special characters. It returns false when there is no business layer.
		/// </summary>
		private bool m_filterUserControl_IsInValidStringEvent(string SearchString)
		{
			bool ReturnValue = false;

			if (m_objBusinessLogicLayer != null)
			{
				ReturnValue = m_objBusinessLogicLayer.CheckWhetherStringContainsOnlySpecialChars(SearchString);
			}

			return ReturnValue;
		}
		
		/// <summary>
		/// Runs on a thread-pool thread. A null list still raises OnSelectFolders, with an empty
		/// list. State of another type throws InvalidCastException in the cast, which is caught and
		/// logged, so no event is raised. A filter whose Operand2 can't be added is logged and
		/// skipped, and the rest are still collected.
		/// </summary>
		private void RaiseEventToSelectFolders(object p_ObjFolderIdFilterList)
		{
			List<string> objFolderIdList = new List<string>();
			List<ISearch.Filter> objFolderIdFilterList = null;
			
			try
			{
				objFolderIdFilterList = (List<ISearch.Filter>)p_ObjFolderIdFilterList;
				if (objFolderIdFilterList != null)
				{
					foreach (ISearch.Filter objFolderFilter in objFolderIdFilterList)
					{
						try
						{
							objFolderIdList.Add(objFolderFilter.Operand2); // Operand2 is the folder id
						}
						catch(Exception ex)
						{
							LogError(CLASS_NAME, "RaiseEventToSelectFolders, inside foreach", ex);
						}
					}
				}
				
				if (OnSelectFolders != null)
				{
					OnSelectFolders(objFolderIdList);
				}				
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, "RaiseEventToSelectFolders", ex);
			}
			finally
			{
				objFolderIdList = null;
			}
		}
		
		public string GetActiveTab()
		{
			string strTabName = null;
			try
			{
				// Returns null when no result tab is selected or the lookup fails.
				if (CustomTabSearchResult.SelectedTab != null)
				{
					strTabName = CustomTabSearchResult.SelectedTab.Text;
				}
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "GetActiveTab", ex);
			}
			return strTabName;
		}		
		
		private void SetDefaultColors()
		{
			// Colours, header image and fonts come from the shared MessageClass settings; only the
			// result panel is fixed to white.
			try
			{
				// Set the background colour of the left panel
				this.BackColor =  MessageClass.m_HeaderBackColor;
				lblSearch.BackgroundImage = MessageClass.m_HeaderBackImage;
                lblSearch.BackgroundImageLayout = ImageLayout.Stretch;
				tableLayoutLeftPanel.BackColor = MessageClass.m_formBackColor;
				pnlSearchResult.BackColor = Color.White;

				// Set the background colour of the right panel (search result)
				splitContainer1.Panel2.BackColor = MessageClass.m_formBackColor;

                lblFoundItems.Font = MessageClass.m_font;
                lblFoundItems_.Font = MessageClass.m_font;
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "SetDefaultColors", ex);
			}
		}
		
		/// <summary>
		/// The UI reset runs before SearchCompleted so completion handling sees the cleared state.
		/// </summary>
		private void SearchStopped()
		{
			try
			{
				LogInfo(CLASS_NAME, "SearchStopped", "##########");
				this.ResetAll();
				SearchCompleted();				
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, "SearchStopped", ex);
			}
		}
		
		/// <summary>
		/// Clears all search results, previews and flags and returns the control to the Ready
		/// state. Its test is on tableLayoutLeftPanel, and a call from another thread is marshalled
		/// onto the UI thread and returns.
		/// </summary>
		private void ResetAll()
		{
			try
			{
				if (this.tableLayoutLeftPanel.InvokeRequired)
				{
					this.Invoke(new delegate_update(this.ResetAll));
					return;
				}
				
				LogInfo(CLASS_NAME, "ResetAll", "Start");
				
				// The shared found count is zeroed before OnResetSearch is raised, so its handlers
				// already see 0.
				MessageClass.m_intFoundCount = 0;
				if (OnResetSearch != null)
				{
					OnResetSearch();
				}
				else
				{
					Exception ex = new Exception("Event OnResetSearch is not registered.");
					LogError(CLASS_NAME, "ResetAll", ex);
				}
				
				txtSearchString.Focus();				
				btnSaveSearchResult.Enabled = false;
				btnCloseSearchResults.Enabled = true;				
				toolStripButtonAutoPreview.Enabled = false;
                lblFoundItems.Text = string.Empty;
				lblProcessing.Visible = false;
				lblLoadingResultCount.Visible = false;
				lblFoundItems_.Visible = false;
                lblFoundItems.Visible = false;
                m_ReaderIdArray = null;
                m_folderIdArray = null;

				// Each ListViewForResults found directly on a result tab page is reset before the
				// pages are removed. A failure on one control or one page is swallowed so the
				// others are still reset. Only direct child controls are checked.
				if (m_resultTabPages != null && m_resultTabPages.Count > 0)
				{
					foreach (TabPage objTabPage in m_resultTabPages.Values)
					{
						try
						{
							foreach (Control objControl in objTabPage.Controls)
							{
								try
								{
									if (objControl is ListViewForResults)
									{
										((ListViewForResults)objControl).Reset();
									}
								}
								catch
								{
								}
							}
						}
						catch
						{
						}
					}
					// The tab pages are cleared only when m_resultTabPages has entries, and the
					// dictionary itself is not emptied here.
					CustomTabSearchResult.TabPages.Clear();
				}
				
				this.splitContainer1.Panel2.Controls.Clear();
				
				// Each existing preview control is blanked by passing it a null object.
				if (this.m_MailPreviewTabControl != null)
				{
					((SysPreviewTabControl)m_MailPreviewTabControl).SetObjectToView(null);
				}
				
				if (this.m_CalendarPreviewTabControl != null)
				{
					((SysPreviewTabControl)m_CalendarPreviewTabControl).SetObjectToView(null);
				}
				
				if (this.m_AttachmentPreviewTabControl != null)
				{
					((SysPreviewTabControl)m_AttachmentPreviewTabControl).SetObjectToView(null);
				}
				
				if (this.m_ContactPreviewTabControl != null)
				{
					((SysPreviewTabControl)m_ContactPreviewTabControl).SetObjectToView(null);
				}
				
				this.enableSearchInputControls(true);

				// The state becomes Ready only after the input controls are re-enabled; the
				// business layer is reset afterwards.
				m_searchState = enumSearchState.Ready;

				if (this.m_objBusinessLogicLayer != null)
				{
					m_objBusinessLogicLayer.ResetAll();
				}
				
				LogInfo(CLASS_NAME, "ResetAll", "End");
				
				CheckOrUncheckTopCheckBox(false);
				ShowOrHideTopCheckBox(false);
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "ResetAll", ex);
			}
		}
		
		private void CheckOrUncheckTopCheckBox(bool Checked)
		{
			const string METHOD_NAME = "CheckOrUncheckTopCheckBox";
			
			try
			{
				// The marshalled call uses ShowOrHideTopCheckBoxDelegate because it has the same
				// single bool parameter as this method.
				if (this.InvokeRequired)
				{
					this.Invoke(new SearchUserControl.ShowOrHideTopCheckBoxDelegate(this.CheckOrUncheckTopCheckBox), new object[] { Checked });
				}
				else
				{
					checkAllItem.Checked = Checked;
				}
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, METHOD_NAME, ex);
			}
		}
		
		/// <summary>
		/// To be used during reset of application data
		/// </summary>
		public void ResetValues()
		{
			try
			{
				// Each sub-control that exists is reset, and a missing one is skipped.
				if (this.m_filterUserControl != null)
				{
					m_filterUserControl.ResetValues();
				}
				if (this.AdvanceSearchUserControl != null)
				{
					AdvanceSearchUserControl.ResetValues();
				}
				if (this.PreDefinedSearchUserControl != null)
				{
					PreDefinedSearchUserControl.ResetValues();
				}
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "ResetValues", ex);
			}
		}
		
		// Method to write exception to log file
		public static void LogError(string className, string functionName, Exception ex)
		{
			// With no log file configured, errors are dropped silently. Each error is written as
			// five separate entries: a header, the class and function, the message, the stack
			// trace and a closing line.
			if (MessageClass.m_objLogFile !=null)
			{
				MessageClass.m_objLogFile.Error("----------Search UI------------" + Environment.NewLine);
				MessageClass.m_objLogFile.Error("Function:: " + className + " -> " + functionName + "()");
				MessageClass.m_objLogFile.Error("Message: " + ex.Message);
				MessageClass.m_objLogFile.Error("StackTrace : " + Environment.NewLine + ex.StackTrace);
				MessageClass.m_objLogFile.Error("-------------------------------" + Environment.NewLine);
			}
		}
		
		// Method to write status message to log file
		public static void LogInfo(string className, string functionName, string msg)
		{
			// Like LogError, it writes nothing when no log file is set.
			if (MessageClass.m_objLogFile !=null)
			{
				MessageClass.m_objLogFile.Info("Search UI --------Info---------" + Environment.NewLine);
				MessageClass.m_objLogFile.Info(className + "->" + functionName + "()");
				MessageClass.m_objLogFile.Info(msg + Environment.NewLine);
			}
		}
		#endregion ---------------Private Funtions---------------



		private void btnLoadWordsFromFile_Click(object sender, EventArgs e)
		{
			try
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = "text files (*.txt) |*.txt;";

				dlg.ShowDialog();
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, "btnLoadWordsFromFile_Click", ex);
			}
		}

		
		/// <summary>
		/// Runs the date check first, then the save prompt, and only then starts the worker. A
		/// failed check or a declined save starts nothing.
		/// </summary>
		private void btnSearch_Click(object sender, EventArgs e)
		{
			const string METHOD_NAME = "btnSearch_Click"; 
			try
			{
                if (!m_filterUserControl.ValidateDateFilters())
                {
                    return;
                }

				if (this.SaveSearchBeforeNewSearch())
				{
					// Pending window messages are pumped so the UI can update after the prompt
					// before the worker starts. RunWorkerAsync throws InvalidOperationException
					// while the worker is still busy, and that is caught and logged.
					Application.DoEvents();
					this.backgroundWorkerStartSearch.RunWorkerAsync();
				} 
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, METHOD_NAME, ex);
			}
		}		
		
		/// <summary>
		/// Returns true when a new search may replace the current result. The cases are: already
		/// saved under a name, no result tabs, or the user answers No. With Yes, it returns true
		/// only if btnSaveResult_Click reports a name afterwards. Otherwise the predefined search
		/// control is told SearchCompleted and false is returned. An exception also gives false.
		/// </summary>
		private bool SaveSearchBeforeNewSearch()
		{
			try
			{
				if (this.m_searchState != enumSearchState.Saved || string.IsNullOrEmpty(this.m_savedResult_name))
				{
					if (this.CustomTabSearchResult.TabPages.Count > 0)
					{
						if (SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.ANOTHER_RESULT_OPEN, Choice.YesNo, IconType.Question) == DialogResult.Yes)
						{
							if (this.btnSaveResult_Click() == true)
							{
								return true;
							}
							else
							{
								if (PreDefinedSearchUserControl != null)
								{
                                    PreDefinedSearchUserControl.SearchCompleted();
								}
							}
						}
						else
						{
							return true;
						}
					}
					else
					{
					    return true;
					}
				}
				else
				{
                    return true;
				}
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "SaveSearchBeforeNewSearch", ex);
                return false;
			}

            return false;
		}

		
		/// <summary>
		/// Builds the query for a general search. Folder and reader IDs are fetched on a separate
		/// thread while the filter control builds the query. The thread is joined before those IDs
		/// are added as filters, so the arrays are filled by then. On an exception, the method logs
		/// it and returns whatever builder exists at that point, which may be null.
		/// </summary>
		private QueryBuilderClass StartQueryBuilding()
		{
			QueryBuilderClass objQueryBuilder = null;
			bool blRegularExpression = false;
			try
			{
				LogInfo(CLASS_NAME, "StartQueryBuilding", "Start");
				Thread objThreadGetFolderId = new Thread(new ThreadStart(this.GetFolderIDArray));
				objThreadGetFolderId.Name = "ThreadGetFolderId";
				objThreadGetFolderId.Start();

				if (m_filterUserControl != null)
				{
					// In the regular expression mode, the global text is passed to the filter
					// control as the pattern. The true flag keeps a pattern made only of symbols,
					// such as ".*", instead of turning it into null.
					if ( Convert.ToString( m_filterUserControl.GetSelectedSearchMode()) != "Regular Expression Search" )
					{						
						objQueryBuilder = m_filterUserControl.StartQueryBuilding();
					}
					else
					{						
						blRegularExpression = true;
						objQueryBuilder = m_filterUserControl.startQueryBuildingForRegularExpression(GetGlobalFilter(blRegularExpression));	
					}
				}

                // This global filter is set right after the builder is made; the non-regex check
                // further down sets it again for every mode except regular expression.
                if (MessageClass.PerformGlobalSearchOnSingleConcatenatedField)
                {
                    objQueryBuilder.m_globalFilter = GetGlobalFilter(blRegularExpression);
                }

				if (objThreadGetFolderId.IsAlive)
				{
					// Wait until the thread exits
					objThreadGetFolderId.Join();
				}
				
				if (objQueryBuilder != null)
				{
					objQueryBuilder.AddFolderAndReaderFiltersToFiltersList(m_folderIdArray, m_ReaderIdArray);
				}
			
				if ( Convert.ToString( m_filterUserControl.GetSelectedSearchMode()) != "Regular Expression Search" )
				{						
					objQueryBuilder.m_globalFilter = GetGlobalFilter(blRegularExpression);
				}
				objQueryBuilder.m_globalFilterConjection = (ISearch.Conjuntions)GetConjunctionObject(this.Combx_GlobalConjection.Text);			

                LogInfo(CLASS_NAME, "StartQueryBuilding", "End");
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "StartQueryBuilding", ex);
			}
			
			// Both ID arrays are cleared after every build, including a failed one, so the next
			// search fetches fresh IDs.
			m_folderIdArray = null;
            m_ReaderIdArray = null;

			return objQueryBuilder;			
		}

		
		/// <summary>
		/// Returns the trimmed search box text, for example "  abc " gives "abc". In non-regex use
		/// it returns null when that text is only special characters, and it returns string.Empty
		/// if an exception occurs first.
		/// </summary>
		private String GetGlobalFilter(bool f_blRegularExpression)
		{
			string strGlobalFilter = string.Empty;

			try
			{
				// Use invoke if i.e. calling thread is other than UI thread
				if (this.tableLayoutLeftPanel.InvokeRequired)
				{
					// The marshalled call always passes false, so off the UI thread the
					// special-character check applies even in the regular expression mode.
					return (string)this.Invoke(new delegate_getGlobalFilter(this.GetGlobalFilter), new object[] { false } );					
				}

				bool blnGlobalIsSpacial;
				if (! f_blRegularExpression )
				{
					blnGlobalIsSpacial = this.m_objBusinessLogicLayer.CheckWhetherStringContainsOnlySpecialChars(this.txtSearchString.Text.Trim());
				}
				else
				{
					blnGlobalIsSpacial = false;
				}

				if (blnGlobalIsSpacial == true)
				{
					strGlobalFilter = null;
				}
				else
				{
                    strGlobalFilter = txtSearchString.Text.Trim();
				}
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, "GetGlobalFilter", ex);
			}

			return strGlobalFilter;
		}
		
		/// <summary>
		/// Runs on the worker thread. The saved name is cleared so the coming result counts as
		/// unsaved. The current search is stopped synchronously, so it has finished before
		/// RunWorkerCompleted starts the new one.
		/// </summary>
		private void backgroundWorkerStartSearch_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				m_savedResult_name = string.Empty;
				StopSearch(false);
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "backgroundWorkerStartSearch_DoWork", ex);
			}
		}
		
		/// <summary>
		/// Skips everything when the worker was cancelled. Otherwise it records the search type and
		/// mode in MessageClass, switches the UI to the searching state and builds the query. It
		/// raises AddLogEvent with the search details if subscribed, and hands a single-builder
		/// parameter object to the business layer on the thread pool. On an exception,
		/// SearchCompleted restores the UI.
		/// </summary>
		private void backgroundWorkerStartSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			SearchDetails objSearchDetails = null;
            try
            {
                if (e.Cancelled == false)
                {                   
                    MessageClass.m_SearchTypeWhenSearchWasClicked = SearchType.General;
					MessageClass.m_strSearchMode = m_filterUserControl.GetSearchMode();
					
                    DisableControlsOnStartSearch(SearchType.General);
                    UpdateUI_SearchStarted();
                    QueryBuilderClass objQueryBuilder = StartQueryBuilding(); // create the query
                    if (AddLogEvent != null)
					{
						objSearchDetails = GetSearchDetailsObject(objQueryBuilder);
						if (objSearchDetails != null)
						{							
							objSearchDetails.objSearchIn = GetSearchInObject();
							objSearchDetails.objSearchType = SearchType.General;
						}
						AddLogEvent(objSearchDetails);
					}

                    StartSearchParams objStartSearchParams = new StartSearchParams();
                    objStartSearchParams.objQueryBuilders = new ArrayList();
                    objStartSearchParams.objQueryBuilders.Add(objQueryBuilder);
                    objStartSearchParams.objSearchMode = m_filterUserControl.GetSearchMode();
                    objStartSearchParams.searchType = SearchType.General;

					// WildCardSearch is set on every run, so the flag never carries over from an
					// earlier search.
					if (objStartSearchParams.objSearchMode == ISearch.SearchMode.WILDCARD_SEARCH)
					{
                        MessageClass.WildCardSearch = true;
					}
                    else
                    {
                        MessageClass.WildCardSearch = false;
                    }
					ThreadPool.QueueUserWorkItem(m_objBusinessLogicLayer.StartSearch, objStartSearchParams);
                }
            }
            catch (Exception ex)   
            {
                LogError(CLASS_NAME, "backgroundWorkerStartSearch_DoWork", ex);
                SearchCompleted();
            }
            finally
            {
            	objSearchDetails = null;
            }
        }
		
		/// <summary>
		/// Flattens every UI filter into a dictionary keyed by field name (Operand1). The first
		/// filter for a field wins, so two "Subject" filters with "a" and then "b" keep only "a".
		/// The global text is added under the key "GlobalField". The returned object is never null,
		/// but its dictionary stays null when no builder is given.
		/// </summary>
		private SearchDetails GetSearchDetailsObject(QueryBuilderClass f_objQueryBuilder)
		{
			const string METHOD_NAME = "GetSearchDetailsObject";
			SearchDetails objSearchDetails = new SearchDetails();
			FieldDetails objFieldDetails = null;

			try
			{
				if (f_objQueryBuilder != null)
				{
					objSearchDetails.objDictFilterDetails = new Dictionary<string, FieldDetails>();
					if (f_objQueryBuilder.m_filtersFromUI != null)
					{						
						foreach (KeyValuePair<MessagingItemType, Dictionary<FilterType, ArrayList>> obj in f_objQueryBuilder.m_filtersFromUI)
						{
							foreach (KeyValuePair<FilterType, ArrayList> pair in obj.Value)
							{
								foreach (ISearch.Filter filter in pair.Value)
								{
									objFieldDetails = new FieldDetails();
									objFieldDetails.Category = null;
									objFieldDetails.SubCategory = null;
									objFieldDetails.FieldName = filter.Operand1;
									objFieldDetails.SearchString = filter.Operand2;	
									objFieldDetails.objConjunction = GetConjunctionObject(Convert.ToString(filter.Conjuntion));
									
									if (!objSearchDetails.objDictFilterDetails.ContainsKey(filter.Operand1))
									{
										objSearchDetails.objDictFilterDetails.Add(filter.Operand1, objFieldDetails);
									}
								}
							}
						}
					}
					
					// If a UI filter already used the key "GlobalField", Add throws. The error is
					// logged, and the details are returned without the global entry.
					if (!string.IsNullOrEmpty(f_objQueryBuilder.m_globalFilter))
					{
						objFieldDetails = new FieldDetails();
						objFieldDetails.Category = null;
						objFieldDetails.FieldName = "GlobalField";
                        objFieldDetails.objConjunction = GetConjunctionObject(Convert.ToString(Combx_GlobalConjection.Text));
						objFieldDetails.SearchString = f_objQueryBuilder.m_globalFilter;
						// a single element to denote the global search. Ideal to use a key such as SEARCH_STRING.
						// But I can't use that key here because fields ahve been named uniquely even across categories.
						// So the Reader needs to know which key indicates the global search.
						objSearchDetails.objDictFilterDetails.Add("GlobalField", objFieldDetails);
					}
				}
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, METHOD_NAME, ex);
			}
			finally
			{
				objFieldDetails = null;
			}
			return objSearchDetails;
		}
		
		/// <summary>
		/// Matches the text to a Conjunction name without regard to case, so "or" and "Or" both
		/// give OR. Any unmatched text, such as "XOR", gives NONE. Null input throws inside the try
		/// and also gives NONE.
		/// </summary>
		private Conjunction GetConjunctionObject(string p_Conjunction)
		{
			const string METHOD_NAME = "GetConjunctionObject";
			Conjunction objConjunction = Conjunction.NONE;

			try
			{
				if (p_Conjunction.ToLower() == Conjunction.NONE.ToString().ToLower())
				{
					objConjunction = Conjunction.NONE;
				}
				else if (p_Conjunction.ToLower() == Conjunction.AND.ToString().ToLower())
				{
					objConjunction = Conjunction.AND;
				}
				else if (p_Conjunction.ToLower() == Conjunction.OR.ToString().ToLower())
				{
					objConjunction = Conjunction.OR;
				}
				else if (p_Conjunction.ToLower() == Conjunction.NOT.ToString().ToLower())
				{
					objConjunction = Conjunction.NOT;
				}
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, METHOD_NAME, ex);
			}

			return objConjunction;			
		}
		
		/// <summary>
		/// Runs on ThreadGetFolderId, so the OnGetFolderID and OnGetReaderID handlers run off the
		/// UI thread. Only the folder array is reset first; the reader array keeps its previous
		/// value when no reader handler is subscribed.
		/// </summary>
		private void GetFolderIDArray()
		{
			m_folderIdArray = null;
			if (OnGetFolderID != null)
			{
				OnGetFolderID(out m_folderIdArray);
            }
            if (OnGetReaderID != null)
            {
                OnGetReaderID(out m_ReaderIdArray);
            }
        }
		
		/// <summary>
		/// Decides whether the control may move to a fresh search and returns true when it can.
		/// From Running, it asks the user and stops or resets, returning false either way. With
		/// unsaved result tabs, Yes saves then resets and returns false, while No stops, clears and
		/// returns true. With no tabs, it clears, stops and returns true. A saved, named result is
		/// stopped and the filter panel is rebuilt.
		/// </summary>
		private bool CheckSearchState()
		{

			try
			{
                if ( m_searchState != enumSearchState.Ready )
				{
					if (m_searchState == enumSearchState.Running)
					{
						if (SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.SEARCH_BUSY_MESSAGE, Choice.YesNo, IconType.Question) == DialogResult.Yes)
						{
							StopSearch(true);
						}
						else
						{
							ResetAll();
						}
						return false;
					}
					else if (this.m_searchState != enumSearchState.Saved || string.IsNullOrEmpty(this.m_savedResult_name))
					{
						if (this.CustomTabSearchResult.TabPages.Count > 0)
						{
							DialogResult dr = SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.ANOTHER_RESULT_OPEN, Choice.YesNo, IconType.Question);
							if (dr == DialogResult.Yes)
							{
								if (this.btnSaveResult_Click() == true)
								{
									this.ResetAll();
									this.ClearUserInput_filters();
								}
							}
							else if (dr == DialogResult.No)
							{
								this.StopSearch(true);
                                this.ClearUserInput_filters();
                                return true;
							}
						}
						else
						{
							this.ClearUserInput_filters();
							this.StopSearch(true);
							return true;
						}
						return false;
					}
					else
					{
						this.StopSearch(true);
						this.pnlFilter.Controls.Clear();
						this.ClearUserInput_filters();
						// With null arguments and an existing filter control, AddFilterUserControl
						// only puts the same instance back into the panel that was just cleared.
						this.AddFilterUserControl(null, null);

						return true;
					}
				}
				else
				{
					// The Ready state still stops the search on a separate thread and clears the
					// inputs.
					this.StopSearch(true);
					this.ClearUserInput_filters();

					return true;
				}
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "CheckSearchState", ex);

				return false;
			}
		} 	
		
		/// <summary>
		/// The UI shows the stopping state first. With true, the business layer stop runs on its
		/// own thread so the caller isn't blocked. With false, it runs on the calling thread, as
		/// DoWork needs. If anything throws, SearchStopped resets the UI.
		/// </summary>
		private void StopSearch(bool CallThroughThread)
		{
			try
			{				
				this.UpdateUI_StoppingSearch();

				if (CallThroughThread)
				{
					Thread objStopSearchThread = new Thread(new ThreadStart(this.m_objBusinessLogicLayer.StopSearch));
					objStopSearchThread.Name = "threadStopSearch";
					objStopSearchThread.Start();
				}
				else
				{
					this.m_objBusinessLogicLayer.StopSearch();
				}
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "StopSearch", ex);
				this.SearchStopped();
			}
		}

		private void ClearUserInput_filters()
		{
			try
			{
				this.txtSearchString.Text = string.Empty;

				if (this.m_filterUserControl != null)
				{
					this.m_filterUserControl.ClearFlowLayoutPanelFilters();
				}
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, "ClearUserInput_filters", ex);
			}
		}
		
		/// <summary>
		/// Builds a new filter control when a query builder is given or none exists yet; otherwise
		/// the existing instance is reused unchanged. Either way the control ends up docked in
		/// pnlFilter.
		/// </summary>
		private void AddFilterUserControl(QueryBuilderClass p_objQueryBuilder, string p_strSearchSubType)
		{
			try
			{
				if (p_objQueryBuilder != null || m_filterUserControl == null)
				{
					CreateFiltersUserControl(p_objQueryBuilder);
					
					m_filterUserControl.initLocalizationStrings();
					RegisterControlEvents(m_filterUserControl);
					m_filterUserControl.AddElementToSearchTypeComboBox();

					if (p_strSearchSubType != null)
					{
						// The loop does not break, so the last item whose ItemName equals the
						// subtype is the one selected. An item that is not a ComboBoxItem throws
						// in the cast and is logged, and the loop goes on.
						for (int i = 0; i < m_filterUserControl.m_ComboBx_SearchType.Items.Count; i++)
						{
							try
							{
								if ( ((Classes.ComboBoxItem)(m_filterUserControl.m_ComboBx_SearchType.Items[i])).ItemName == p_strSearchSubType )
								{
									m_filterUserControl.m_ComboBx_SearchType.SelectedItem = m_filterUserControl.m_ComboBx_SearchType.Items[i];
								}
							}
							catch( Exception ex )
							{
								LogError(CLASS_NAME, "AddFilterUserControl:: for ::", ex);								
							}
						}
					}							
				}
				
				pnlFilter.Controls.Add(m_filterUserControl);
				m_filterUserControl.Dock = DockStyle.Fill;
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "AddFilterUserControl", ex);
			}
		}
		
		private void btnSaveResult_Click(object sender, EventArgs e)
		{
			try
			{
				this.btnSaveResult_Click();
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, "btnSaveResult_Click", ex);
			}
		}
		
		/// <summary>
		/// A result that already has a name is saved again under it; otherwise the naming dialog
		/// opens modally. Success is judged by whether m_savedResult_name is non-empty afterwards,
		/// which is what SaveSearchBeforeNewSearch and CheckSearchState rely on.
		/// </summary>
		private bool btnSaveResult_Click()
		{
			try
			{
                if (!string.IsNullOrEmpty(m_savedResult_name))
                {
                    saveSearchResult(m_savedResult_name, null);
                }
                else
                {
                    this.ShowForm_AcceptSearchResultName();
                }

                return (!string.IsNullOrEmpty(m_savedResult_name));
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, "btnSaveResult_Click", ex);
                return false;
			}
		}
		
		private void btnSaveResultAs_Click(object sender, EventArgs e)
		{
			try
			{
				this.ShowForm_AcceptSearchResultName();
			}
			catch (Exception ex)
			{
				LogError(CLASS_NAME, "btnSaveResultAs_Click", ex);
			}
		}

		
	    /// <summary>
	    /// Opens a new naming dialog each time, filled with the existing saved names. The OK and
	    /// Cancel handlers are registered before the modal ShowDialog, so they run while the dialog
	    /// is open.
	    /// </summary>
	    private void ShowForm_AcceptSearchResultName()
	    {
	        try
	        {
	            List<string> lstSavedResultsNameList = m_objBusinessLogicLayer.getSavedResultsNameList();
	            m_FormAcceptSearchResultName = new AcceptSearchResultName(lstSavedResultsNameList);
	            registerEvents_FormAcceptSearchResultName(true);

	            m_FormAcceptSearchResultName.ShowDialog();
	        }
	        catch (Exception ex)
	        {
	            LogError(CLASS_NAME, "ShowForm_AcceptSearchResultName", ex);
	        }
	    }

	    private void registerEvents_FormAcceptSearchResultName(bool p_register)
	    {
	        try
	        {
	            if (p_register)
	            {
	                m_FormAcceptSearchResultName.OkButtonClickEvent +=
	                    new AcceptSearchResultName.OnOkClick(m_FormAcceptSearchResultName_OkButtonClickEvent);
	                m_FormAcceptSearchResultName.CancelButtonClickEvent +=
	                    new AcceptSearchResultName.OnCancelClick(m_FormAcceptSearchResultName_CancelButtonClickEvent);
	            }
	            else
	            {
	                m_FormAcceptSearchResultName.OkButtonClickEvent -=
	                    new AcceptSearchResultName.OnOkClick(m_FormAcceptSearchResultName_OkButtonClickEvent);
	                m_FormAcceptSearchResultName.CancelButtonClickEvent -=
	                    new AcceptSearchResultName.OnCancelClick(m_FormAcceptSearchResultName_CancelButtonClickEvent);
	            }
	        }
	        catch (Exception ex)
	        {
	            LogError(CLASS_NAME, "registerEvents_FormAcceptSearchResultName", ex);
	        }
	    }

	    private void m_FormAcceptSearchResultName_CancelButtonClickEvent()
	    {
	        try
	        {
	            // Handlers are unhooked before Close and the reference is dropped, so the closed
	            // form can't call back. Each existing search sub-control is then told
	            // SearchCompleted.
	            registerEvents_FormAcceptSearchResultName(false);
	            m_FormAcceptSearchResultName.Close();
	            m_FormAcceptSearchResultName = null;

                if (PreDefinedSearchUserControl != null)
                {
                    PreDefinedSearchUserControl.SearchCompleted();
                }
                if (AdvanceSearchUserControl != null)
                {
                    AdvanceSearchUserControl.SearchCompleted();
                }
                if (proximitySearch1 != null)
                {
                    proximitySearch1.SearchCompleted();
                }
	        }
	        catch (Exception ex)
	        {
	            LogError(CLASS_NAME, "f_FormAcceptSearchResultName_OkButtonClickEvent", ex);
	        }
	    }

	    private void m_FormAcceptSearchResultName_OkButtonClickEvent(string p_name, string p_note)
        {
            try
            {
                // The dialog is unhooked and closed before saving. The save button is then
                // disabled through Invoke, which also works when this handler already runs on the
                // UI thread.
                registerEvents_FormAcceptSearchResultName(false);
                m_FormAcceptSearchResultName.Close();
                m_FormAcceptSearchResultName = null;

                this.saveSearchResult(p_name, p_note);
                this.Invoke(new delegate_update(this.disable_saveButton));
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "f_FormAcceptSearchResultName_OkButtonClickEvent", ex);
            }
        }
		
		private void disable_saveButton()
		{
			try
			{
                btnSaveSearchResult.Enabled = false;
			}
			catch(Exception ex)
			{
				LogError(CLASS_NAME, "disable_saveButton", ex);
			}
		}
	}
}
