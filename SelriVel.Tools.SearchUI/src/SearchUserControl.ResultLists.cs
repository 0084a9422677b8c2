/*
 * Drives the search result area of the search control. It switches the UI between the started,
 * stopping and completed states, builds one result tab page per result table, and shows a preview
 * of the item a user picks. Background search code reaches several of these methods from other
 * threads, so each UI update first moves itself onto the control's thread with Invoke or
 * BeginInvoke. CreateDataTable wires each result view's events back into this class, so a row
 * choice flows through ListViewForResults_OnStartItemPreview to StartItemPreview, which picks the
 * preview control by item type. The shared count MessageClass.m_intFoundCount is reset when a
 * search starts and decides which buttons enableSearchInputControls turns on and whether
 * completion shows the no-result label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SysFramework.Tools.SysMVPCommon;
using SysFramework.Widgets.SysMessagingPreviewList.TabControls;
using PrinoVex.ISearch;

namespace SelriVel.Tools.SearchUI {
	/// <summary> The mail view user control for browing the items and stuff </summary>
	public partial class SearchUserControl : MVPUserControlView {
		/// <summary>
		/// Update Ui after search is completed
		/// </summary>
		void updateUI_searchCompleted() {
			try {
				if (this.pnlSearchResult.InvokeRequired) {
					// Invoke is synchronous, so the calling thread waits until the completion
					// state is applied. The repeated call then runs on the UI thread, where
					// InvokeRequired is false.
					this.Invoke(new delegate_update(updateUI_searchCompleted));
					return;
				}
				// A result set already marked Saved keeps that state; any other state becomes
				// Completed.
				if (m_searchState != enumSearchState.Saved)
					m_searchState = enumSearchState.Completed;
				pnlSearchResult.Enabled = true;
				// Inputs are re-enabled here, but the save, auto preview and close buttons still
				// depend on the found count read inside enableSearchInputControls.
				enableSearchInputControls(true);
				lblProcessing.Visible = false;
				lblLoadingResultCount.Visible = false;
				btnSearchProgress.Visible = false;
				btnStopCurrentSearch.Visible = false;
				LogInfo(CLASS_NAME, "updateUI_searchCompleted", "m_referenceCountProgressIndicator = : " + m_referenceCountProgressIndicator.ToString());
				this.showProgressIndicatorImage(false);

				// A count of zero or less hides the result tabs behind the localized no-result
				// label; any positive count brings the tabs to the front instead.
				if (MessageClass.m_intFoundCount <= 0) {
					this.CustomTabSearchResult.SendToBack();
					this.lblNoResult.Visible = true;
					this.lblNoResult.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_LABEL_NORESULTFOUND");
					this.lblNoResult.BringToFront();
				} else {
					this.CustomTabSearchResult.BringToFront();
				}
				// Only the sub-control of the currently selected search tab is told that the
				// search finished, and a null sub-control is skipped.
				if (tabControl_Search.SelectedTab.Name == m_TabPage_PreDefinedSearch) {
					if (PreDefinedSearchUserControl != null) {
						PreDefinedSearchUserControl.SearchCompleted();
					}
				} else if (tabControl_Search.SelectedTab.Name == m_TabPage_AdvanceSearch) {
					if (AdvanceSearchUserControl != null) {
						AdvanceSearchUserControl.SearchCompleted();
					}
				} else if (tabControl_Search.SelectedTab.Name == m_TabPage_Proximity) {
					if (proximitySearch1 != null) {
						proximitySearch1.SearchCompleted();
					}
				}
			} catch (System.Exception ex) {
				LogError(CLASS_NAME, "updateUI_searchCompleted", ex);
			}
		}
		/// <summary>
		/// Update UI when Search is Stopping (User clicked on Stop Current Search)
		/// This function will disable most of the controls except progress indicator in UI
		/// </summary>
		void UpdateUI_StoppingSearch() {
			try {
				if (this.tableLayoutLeftPanel.InvokeRequired) {
					// BeginInvoke queues the update and returns at once, so the thread asking for
					// the stop does not wait on the UI thread.
					this.BeginInvoke(new delegate_update(UpdateUI_StoppingSearch));
					return;
				}
				lblLoadingResultCount.Visible = false;
				lblFoundItems_.Visible = false;
				lblFoundItems.Visible = false;
				lblProcessing.Visible = true;
				LogInfo(CLASS_NAME, "UpdateUI_StoppingSearch", "m_referenceCountProgressIndicator = : " + m_referenceCountProgressIndicator.ToString());
				this.showProgressIndicatorImage(true);
				// Results and inputs stay disabled until updateUI_searchCompleted enables them
				// again.
				pnlSearchResult.Enabled = false;
				enableSearchInputControls(false);
			} catch (System.Exception ex) {
				LogError(CLASS_NAME, "UpdateUI_StoppingSearch", ex);
			}
		}
		/// <summary>
		/// Update UI when Search is Started
		/// This function will disable all the controls except progress indicator  and "Stop Current Search" button in UI
		/// </summary>
		void UpdateUI_SearchStarted() {
			try {
				if (this.tableLayoutLeftPanel.InvokeRequired) {
					// Queued with BeginInvoke like the stopping update, so the caller that starts
					// the search is not held up by the UI changes.
					BeginInvoke(new delegate_update(UpdateUI_SearchStarted));
					return;
				}
				LogInfo(CLASS_NAME, "UpdateUI_SearchStarted", "START");
				// Subscribers to OnSearchStarted run before any search state is reset.
				if (OnSearchStarted != null) {
					OnSearchStarted();
				}
				m_searchState = enumSearchState.Running;
				// The shared count must be zeroed before enableSearchInputControls runs below,
				// because that method reads it and then turns off saving and auto preview for the
				// new search.
				MessageClass.m_intFoundCount = 0;
				lblProcessing.Visible = false;
				lblLoadingResultCount.Visible = true;
				this.lblNoResult.Visible = false;
				// Processes pending window messages so the label changes paint before the progress
				// and stop buttons appear.
				System.Windows.Forms.Application.DoEvents();
				this.btnSearchProgress.Visible = true;
				this.btnSearchProgress.BringToFront();
				LogInfo(CLASS_NAME, "UpdateUI_SearchStarted", "m_referenceCountProgressIndicator = : " + m_referenceCountProgressIndicator.ToString());
				// The reference counter is a shared field guarded by m_ProgressIndicatorLock, so
				// it is reset under that lock and a new search counts from zero.
				lock (this.m_ProgressIndicatorLock) {
					this.m_referenceCountProgressIndicator = 0;
				}
				this.showProgressIndicatorImage(true);
				this.btnStopCurrentSearch.Visible = true;
				this.btnStopCurrentSearch.BringToFront();
				enableSearchInputControls(false);
				System.Windows.Forms.Application.DoEvents();
				LogInfo(CLASS_NAME, "UpdateUI_SearchStarted", "END");
			} catch (System.Exception ex) {
				LogError(CLASS_NAME, "UpdateUI_SearchStarted", ex);
			}
		}
		/// <summary>
		/// Enable/Disable Search Input Controls
		/// </summary>
		/// <param name="enable">If Set to True, Controls will be enabled.  False for disabling.</param>
		void enableSearchInputControls(Boolean enable) {
			try {

				// When there are results, the save button follows enable only while
				// m_savedResult_name is null or empty. A result opened from a saved search
				// therefore leaves the save button as it was.
				if (MessageClass.m_intFoundCount > 0) {
					if (string.IsNullOrEmpty(m_savedResult_name)) {
						this.btnSaveSearchResult.Enabled = enable;
					}
					this.toolStripButtonAutoPreview.Enabled = enable;
					this.btnCloseSearchResults.Enabled = enable;
				} else {
					// With no results, saving and auto preview are always off and closing the
					// results is always on, whatever enable is.
					this.btnSaveSearchResult.Enabled = false;
					this.toolStripButtonAutoPreview.Enabled = false;
					this.btnCloseSearchResults.Enabled = true;
				}
				// The filter panel, search text, search buttons and advanced search follow enable
				// directly, whatever the found count is.
				this.pnlFilter.Enabled = enable;
				this.txtSearchString.Enabled = enable;
				this.btnSearch.Enabled = enable;
				this.toolStripButtonSearchSettings.Enabled = enable;
				this.btnOpenSavedSearchResults.Enabled = enable;
				if (AdvanceSearchUserControl != null)
					AdvanceSearchUserControl.Enabled = enable;
				System.Windows.Forms.Application.DoEvents();

			} catch (System.Exception ex) {
				LogError(CLASS_NAME, "enableSearchInputControls", ex);
			}
		}
		/// <summary> Creates or refreshes the result tab page for a data table </summary>
		/// <param name="p_dataTableWithPaging"> The data table holding the results</param>
		/// <param name="p_visibleColumnsDictionary"> The columns to show</param>
		void CreateDataTable(DataTableWithPaging p_dataTableWithPaging, Dictionary<string, ClassDataTable.GridViewHeaderDetails> p_visibleColumnsDictionary) {
			try {
				if (this.CustomTabSearchResult.InvokeRequired) {
					// Invoke is synchronous and passes both arguments along, so the caller sees
					// the tab page created or refreshed before it continues.
					this.Invoke(new delegate_createDataTable(CreateDataTable), new Object[] { p_dataTableWithPaging, p_visibleColumnsDictionary });
					return;
				}
				string l_strTableName = p_dataTableWithPaging.TableName;
				ListViewForResults l_typeResultWindow = null;
				TabPage m = null;
				// Existing pages are found under the same name built for new pages below. A table
				// whose name was seen before refreshes its page instead of adding a second one.
				if (m_resultTabPages != null && m_resultTabPages.ContainsKey(ControlNames.tabPage.ToString() + l_strTableName)) {
					m = m_resultTabPages[ControlNames.tabPage.ToString() + l_strTableName];
					TabPage selectedTabPage = null;
					ArrayList l_lstPages = new ArrayList();
					try {
						selectedTabPage = this.CustomTabSearchResult.SelectedTab;
						//remove and add the tabPage which is getting updated 
						int index = -1;
						// Example with pages A, B, C when B is refreshed: index is 1 and B is
						// removed, leaving A, C. Then A is re-added, then B, then C, giving A, B,
						// C again. Afterwards the tab that was selected before is selected again.
						if (CustomTabSearchResult.TabPages.Contains(m) == true) {
							index = CustomTabSearchResult.TabPages.IndexOf(m);
							CustomTabSearchResult.TabPages.Remove(m);
						}
						//copy all tab pages to arraylist
						foreach (TabPage tabPage in CustomTabSearchResult.TabPages)
							l_lstPages.Add(tabPage);


						//clear all tabpages
						if (l_lstPages != null) {
							CustomTabSearchResult.TabPages.Clear();

							//add tabpages from arraylist
							if (0 < index) {
								for (int i = 0; i < index; i++)
									CustomTabSearchResult.TabPages.Add((TabPage)l_lstPages[i]);
							} else {
								for (int i = 0; i < l_lstPages.Count; i++)
									CustomTabSearchResult.TabPages.Add((TabPage)l_lstPages[i]);
							}

							//add the tabpage which is getting updated
							this.CustomTabSearchResult.TabPages.Add(m);

							if (0 < index) {
								for (int i = index; i < l_lstPages.Count; i++)
									CustomTabSearchResult.TabPages.Add((TabPage)l_lstPages[i]);
							}
							if (selectedTabPage != null)
								this.CustomTabSearchResult.SelectedTab = selectedTabPage;
						}
						// The result view is taken to be the page's first control, which matches
						// how new pages receive it below.
						l_typeResultWindow = (ListViewForResults)m.Controls[0];
						// On each refresh, the remove duplicates button follows the current value
						// of MessageClass.ShowRemoveDuplicatesButton.
						if (l_typeResultWindow != null && l_typeResultWindow.m_btnRemoveDuplicates != null)
							l_typeResultWindow.m_btnRemoveDuplicates.Visible = MessageClass.ShowRemoveDuplicatesButton;
					} catch (Exception ex) {
						LogError(CLASS_NAME, "DataTableCreated", ex);
					}
				} else {
					// A new page is registered in m_resultTabPages under its name before its view
					// exists. The dictionary itself is created on first use.
					m = new TabPage(l_strTableName);
					m.Name = ControlNames.tabPage.ToString() + l_strTableName;
					if (m_resultTabPages == null)
						m_resultTabPages = new Dictionary<string, TabPage>();
					m_resultTabPages.Add(m.Name, m);
					m.BackColor = MessageClass.m_formBackColor;
					m.Dock = DockStyle.Fill;
					m.Text = GetTabPageText(l_strTableName);
					// Mail, calendar and appointment views start with auto preview on and
					// attachment views with it off. Contacts get a separate list view. Any other
					// item type leaves the view null, so that page is registered but never added
					// to the tabs.
					switch (p_dataTableWithPaging.ResultItemType) {
						case MessagingItemType.MAIL:
							l_typeResultWindow = new TreeListViewForResults(p_dataTableWithPaging);
							(l_typeResultWindow as TreeListViewForResults).IsAutoPreviewOn = true;
							break;
						case MessagingItemType.ATTACHMENT:
							l_typeResultWindow = new TreeListViewForResults(p_dataTableWithPaging);
							(l_typeResultWindow as TreeListViewForResults).IsAutoPreviewOn = false;
							break;
						case MessagingItemType.CONTACTITEM:
							l_typeResultWindow = new ListViewForContactResults(p_dataTableWithPaging);
							break;
						case MessagingItemType.CALENDAR:
						case MessagingItemType.APPOINTMENTITEM:
							l_typeResultWindow = new TreeListViewForResults(p_dataTableWithPaging);
							(l_typeResultWindow as TreeListViewForResults).IsAutoPreviewOn = true;
							break;
					}
					if (l_typeResultWindow != null) {
						// The context menu is handed over before the view is added to the page and
						// its events are registered.
						l_typeResultWindow.m_GridViewContextMenu = this.GridViewContextMenu;
						m.Controls.Add(l_typeResultWindow);
						CustomTabSearchResult.TabPages.Add(m);
						RegisterControlEvents(m.Controls);
						// Only the tree list views bind the visible columns and ask the business
						// layer for auto preview tokens; the contact view gets neither here.
						switch (p_dataTableWithPaging.ResultItemType) {
							case MessagingItemType.MAIL:
								(l_typeResultWindow as TreeListViewForResults).SetBindingDataSource(p_visibleColumnsDictionary);
								(l_typeResultWindow as TreeListViewForResults).OnGetTokensForAutoPreview += new TreeListViewForResults.GetTokensForAutoPreview(m_objBusinessLogicLayer.GetTokensForAutoPreview);
								break;
							case MessagingItemType.ATTACHMENT:
								(l_typeResultWindow as TreeListViewForResults).SetBindingDataSource(p_visibleColumnsDictionary);
								(l_typeResultWindow as TreeListViewForResults).OnGetTokensForAutoPreview += new TreeListViewForResults.GetTokensForAutoPreview(m_objBusinessLogicLayer.GetTokensForAutoPreview);
								break;
							case MessagingItemType.CALENDAR:
							case MessagingItemType.APPOINTMENTITEM:
								(l_typeResultWindow as TreeListViewForResults).SetBindingDataSource(p_visibleColumnsDictionary);
								(l_typeResultWindow as TreeListViewForResults).OnGetTokensForAutoPreview += new TreeListViewForResults.GetTokensForAutoPreview(m_objBusinessLogicLayer.GetTokensForAutoPreview);
								break;
						}
						// These handlers send processing notices, result requests, item previews
						// and context menu requests from the view back to this control.
						l_typeResultWindow.OnHideProcessing += new ListViewForResults.HideProcessing(BusinessLogic_OnHideProcessing);
						l_typeResultWindow.OnShowProcessing += new ListViewForResults.ShowProcessing(BusinessLogic_OnShowProcessing);
						l_typeResultWindow.OnResultRequest += new ListViewForResults.requestResultObjectEventHandler(m_OnResultRequest);
						l_typeResultWindow.OnStartItemPreview += new ListViewForResults.StartItemPreview(ListViewForResults_OnStartItemPreview);
						l_typeResultWindow.OnContextMenuRequest += new ListViewForResults.requestContextMenuObjEventHandler(f_listViewForResults_OnContextMenuRequest);
						// The view takes the currently selected language at creation; it is not
						// re-applied later in this method.
						l_typeResultWindow.OnLanguageChanged(MessageClass.SELECTED_LANGUAGE);
					}
				}
				this.CustomTabSearchResult.BringToFront();
				// When this leaves exactly one result tab, the selection handler runs directly
				// with null event args, so the first page goes through the same handling as a tab
				// change.
				if (CustomTabSearchResult.TabPages.Count == 1) {
					CustomTabSearchResult_SelectedIndexChanged(this.CustomTabSearchResult, null);
				}
			} catch (System.Exception ex) {
				LogError(CLASS_NAME, "DataTableCreated", ex);
			}
		}
		/// <summary>
		/// Result views reuse the mail preview's field highlighting, so the list and the preview
		/// mark tokens the same way.
		/// </summary>
		public SelriVel.UI.MailPreview.HighlightTokens[] f_listViewForResults_OnGetHighlightingTokesForField(string FieldName, string FieldValue) {
			return m_MailPreviewTabControl_onGetHighlightingTokesForField(FieldName, FieldValue);
		}
		/// <summary>
		/// Calendar counterpart of the field highlighting forwarder above.
		/// </summary>
		public SelriVel.UI.MailPreview.HighlightTokens[] f_listViewForResultsCal_eventOnGetHighlightingTokesForField(string FieldName, string FieldValue) {
			return m_CalendarPreviewTabControl_onGetHighlightingTokesForField(FieldName, FieldValue);
		}
		/// <summary>
		/// Returns the business layer's highlight tokens for the given item type, keyed as that
		/// layer provides them.
		/// </summary>
		public Dictionary<string, SelriVel.UI.MailPreview.HighlightTokens[]> f_listViewForResults_eventOnGetHighlightTokens(MessagingItemType p_type) {
			return m_objBusinessLogicLayer.GetHighlightTokens(p_type);
		}
		/// <summary>
		/// Passes the body and item type straight to whatever handler is attached to
		/// OnGetHighlightedTokenEvent.
		/// </summary>
		public string f_listViewForResults_OnGetHighlightedTokenEvent(string p_body, ISearch.MessagingItemType p_MessagingItemType) {
			return this.OnGetHighlightedTokenEvent(p_body, p_MessagingItemType);
		}
		Dictionary<string, string> f_listViewForResults_OnRequestTagDescription(string TagName, object ItemId) {
			return m_SysPreviewTabControl_RequestTagDescription(TagName, ItemId);
		}
		/// <summary>
		/// Mail bodies for list views are rendered through the same business layer method that the
		/// mail preview uses.
		/// </summary>
		public string f_listViewForResults_eOnGetHighlightedHtmlBody(string p_body) {
			return this.m_objBusinessLogicLayer.displayHtmlBodyForEmailPreview(p_body);
		}
		/// <summary>
		/// Calendar bodies use the business layer's calendar preview rendering instead.
		/// </summary>
		public string f_listViewForResults_Calendar_eOnGetHighlightedHtmlBody(string p_body) {
			return this.m_objBusinessLogicLayer.displayHtmlBodyForCalendarPreview(p_body);
		}
		/// <summary>
		/// Gets the page text from the resource manager
		/// </summary>
		private string GetTabPageText(string tableName) {
			// A table name such as Mail becomes the resource key COMMON_TABPAGE_MAIL. A name that
			// already starts with the prefix is used unchanged and is not upper-cased, and the
			// prefix check is case sensitive.
			string c_strPrefix = "COMMON_TABPAGE_";
			try {
				if (!tableName.StartsWith(c_strPrefix))
					tableName = c_strPrefix + tableName.ToUpper();
				// If the lookup throws, the error is logged and an empty string is returned.
				return ResourceFetcher.GetStringValue(tableName);
			} catch (System.Exception ex) {
				LogError(CLASS_NAME, "GetTabPageText", ex);
			}
			finally {
				c_strPrefix = null;
			}
			return string.Empty;
		}

		private ContextMenuStrip f_listViewForResults_OnContextMenuRequest() {
			// Returns null when no handler is attached to OngettingContextMenuObj.
			if (OngettingContextMenuObj != null)
				return OngettingContextMenuObj.Invoke();
			else
				return null;
		}
		/// <summary>
		/// Start Item Preview
		/// </summary>
		/// <param name="p_item">Selected Item</param>
		private void ListViewForResults_OnStartItemPreview(object p_item) {
			try {
				// Invoke runs the delegate directly when already on the UI thread and marshals it
				// otherwise; either way the caller waits until the preview has been started.
				this.Invoke(new delegate_RowSelectionChanged(StartItemPreview), p_item);
				return;
			} catch (Exception ex) {
				LogError(CLASS_NAME, "ListViewForResults_OnStartItemPreview", ex);
			} finally {
				p_item = null;
			}
		}
		/// <summary>
		/// Apply the Default Filter Style to Column Filter.
		/// </summary>
		private void SetColumnFilterBackColor(CG.Controls.Grid.Filter.FilterBase filter) {
			try {
				// Setting both back colors to the same highlight color gives the filter a uniform
				// highlight.
				filter.TraceSettings.BackColor1 = MessageClass.m_textHighlightColor;
				filter.TraceSettings.BackColor2 = MessageClass.m_textHighlightColor;
				filter.FilterMode = CG.Controls.Grid.Filter.EnFiltermode.TextHighlight;
			} catch (Exception ex) {
				LogError(CLASS_NAME, "SetColumnFilterBackColor", ex);
			}
		}

		/// <summary>
		/// Increments the number shown in the given label.
		/// </summary>
		private void IncreaseFoundCount(Label p_lblFound) {
			try {
				int count;
				// Text such as 12 becomes 13; empty or non-numeric text restarts the count at 1.
				if (int.TryParse(p_lblFound.Text.ToString(), out count)) {
					count++;
				} else {
					count = 1;
				}
				p_lblFound.Text = count.ToString();
			} catch (Exception ex) {
				LogError(CLASS_NAME, "IncreaseFoundCount", ex);
			}
		}
		/// <summary>
		/// Gets the Check box checked row objects from the Tree List View.
		/// </summary>
		private System.Collections.ArrayList getSelectedItemObjects() {
			System.Collections.ArrayList tempArrReturn = null;
			try {
				tempArrReturn = new System.Collections.ArrayList();
				// Each page's first control is asked for its checked rows, and pages whose first
				// control is not a result view add nothing. An exception ends the walk, and the
				// rows gathered so far are returned.
				foreach (TabPage l_tabPage in this.CustomTabSearchResult.TabPages) {
					Control ctrl = l_tabPage.Controls[0];
					if (ctrl is ListViewForResults) {
						tempArrReturn.AddRange((ctrl as ListViewForResults).GetSelectedItemObjects());
					}
				}
			} catch (Exception ex) {
				LogError(CLASS_NAME, "addTreeListRow", ex);
			}
			return tempArrReturn;
		}
		/// <summary>
		/// Gets the Check box checked row objects from the Tree List View.
		/// </summary>
		/// <param name="p_ItemWiseIndexList">ItemWise IndexList</param>
		/// <returns>Selected Item Objects.</returns>
		private System.Collections.ArrayList getSelectedItemObjects(out Dictionary<string, List<int>> p_ItemWiseIndexList) {
			System.Collections.ArrayList tempArrReturn = null;
			List<int> l_mailIndexList = new List<int>();
			List<int> l_attachmentIndexList = new List<int>();
			Dictionary<string, List<int>> l_tempDictionay = new Dictionary<string, List<int>>();
			try {
				tempArrReturn = new System.Collections.ArrayList();
				foreach (TabPage l_tabPage in this.CustomTabSearchResult.TabPages) {
					Control ctrl = l_tabPage.Controls[0];
					if (ctrl is ListViewForResults) {
						tempArrReturn.AddRange((ctrl as ListViewForResults).GetSelectedItemObjectsAndIndexList(out l_mailIndexList, out l_attachmentIndexList));
						// The mail page stores its first index list under MAIL. The attachment
						// page stores two lists under keys built by joining enum names,
						// ATTACHMENTMAIL and ATTACHMENTCALENDAR. The appointment page stores its
						// first list under CALENDAR. A repeated key makes Add throw, which is
						// logged and ends the walk.
						switch (l_tabPage.Name) {
							case "tabPageMail":
								l_tempDictionay.Add(ISearch.MessagingItemType.MAIL.ToString(), l_mailIndexList);
								break;
							case "tabPageAttachment":
								l_tempDictionay.Add(ISearch.MessagingItemType.ATTACHMENT + ISearch.MessagingItemType.MAIL.ToString(), l_mailIndexList);
								l_tempDictionay.Add(ISearch.MessagingItemType.ATTACHMENT + ISearch.MessagingItemType.CALENDAR.ToString(), l_attachmentIndexList);
								break;
							case "tabPageAppointmentItem":
								l_tempDictionay.Add(ISearch.MessagingItemType.CALENDAR.ToString(), l_mailIndexList);
								break;

						}
					}
				}
			} catch (Exception ex) {
				LogError(CLASS_NAME, "addTreeListRow", ex);
			}
			// The output dictionary is assigned even after a failure and then holds whatever was
			// added before it.
			p_ItemWiseIndexList = l_tempDictionay;
			return tempArrReturn;
		}
		/// <summary>
		/// Gets the currently selected row object from the result view of the selected tab.
		/// </summary>
		private System.Collections.ArrayList getCurrentSelectedItemObject() {
			System.Collections.ArrayList tempArrReturn = new System.Collections.ArrayList();
			try {
				// Only the selected tab is read. When its first control is not a result view, or
				// on an exception, an empty list is returned.
				Control ctrl = this.CustomTabSearchResult.SelectedTab.Controls[0];
				if (ctrl is ListViewForResults) {
					tempArrReturn = (ctrl as ListViewForResults).GetCurrentSelectedItemObject();
				}
			} catch (Exception ex) {
				LogError(CLASS_NAME, "getCurrentSelectedItemObject", ex);
			}
			return tempArrReturn;
		}
		/// <summary>
		/// Shows the preview of the selected item
		/// </summary>
		/// <param name="p_item"></param>
		private void StartItemPreview(object p_item) {
			string l_strTableName = null;
			try {
				// Temporary files for the previously shown mail are deleted first. The path of a
				// newly shown mail is stored below, so the next call can delete its files.
				m_objBusinessLogicLayer.DeleteTemporaryCaseFiles(m_PreviouslySelectedMailsEmlFilePath);
				if (p_item == null) {
					splitContainer1.Panel2.Controls.Clear();
				}
				// The runtime type name is passed to the processing indicator in the finally
				// block.
				l_strTableName = p_item.GetType().Name;
				// Mail items go to the mail preview, which is created on first use and is only
				// placed in the panel while the mail tab is selected.
				if (p_item is TORTEZA.SysMessagingItems.Mail) {
					TORTEZA.SysMessagingItems.Mail l_mail = null;
					l_mail = p_item as TORTEZA.SysMessagingItems.Mail;
					m_PreviouslySelectedMailsEmlFilePath = l_mail.m_strEMLFilePath;
					try {
						ShowMailPreviewTabControl();
						m_MailPreviewTabControl.SetObjectToView(l_mail);
						l_mail = null;
					} catch (Exception ex) {
						LogError(CLASS_NAME, "StartItemPreview", ex);
					} finally {
						l_mail = null;
					}
				}
				// Attachments are handed whole to ShowAttachmentPreviewTabControl, which chooses
				// how to show them.
				if (p_item is TORTEZA.SysMessagingItems.Attachment) {
					TORTEZA.SysMessagingItems.Attachment l_attachment = null;
					try {
						l_attachment = p_item as TORTEZA.SysMessagingItems.Attachment;
						ShowAttachmentPreviewTabControl(l_attachment);
					} catch (Exception ex) {
						LogError(CLASS_NAME, "StartItemPreview", ex);
					} finally {
						l_attachment = null;
					}
				}
				// Contact items use their own preview control, which is shown first and then given
				// the item.
				if (p_item is TORTEZA.SysMessagingItems.ContactItem) {
					TORTEZA.SysMessagingItems.ContactItem l_contactItem = null;
					l_contactItem = p_item as TORTEZA.SysMessagingItems.ContactItem;
					try {
						ShowContactPreviewTabControl();
						m_ContactPreviewTabControl.SetObjectToView(l_contactItem);
						l_contactItem = null;
					} catch (Exception ex) {
						LogError(CLASS_NAME, "StartItemPreview", ex);
					} finally {
						l_contactItem = null;
					}
				}
				// Appointment items go to the calendar preview control.
				if (p_item is TORTEZA.SysMessagingItems.AppointmentItem) {
					TORTEZA.SysMessagingItems.AppointmentItem l_apptItem = null;
					l_apptItem = p_item as TORTEZA.SysMessagingItems.AppointmentItem;
					try {
						ShowCalendarPreviewTabControl();
						m_CalendarPreviewTabControl.SetObjectToView(l_apptItem);
						l_apptItem = null;
					} catch (Exception ex) {
						LogError(CLASS_NAME, "StartItemPreview", ex);
					} finally {
						l_apptItem = null;
					}
				}
				return;
			} catch (Exception ex) {
				LogError(CLASS_NAME, "StartItemPreview", ex);
			} finally {
				p_item = null;
				// Whichever branch ran or failed, the processing indicator is hidden for this type
				// name and focus returns to the tree list view.
				BusinessLogic_OnHideProcessing(l_strTableName);
				SetFocusToTreeListView();
			}
		}

		private void SetFocusToTreeListView() {
			try {
				if (this.CustomTabSearchResult != null && this.CustomTabSearchResult.SelectedTab != null && this.CustomTabSearchResult.SelectedTab.Controls.Count > 0) {
					for (int iTabPageCtrlIndex = 0; iTabPageCtrlIndex < this.CustomTabSearchResult.SelectedTab.Controls.Count; iTabPageCtrlIndex++) {
						// The exact type comparison means subclasses of TreeListViewForResults are
						// not matched. Only the first matching control gets focus.
						if (this.CustomTabSearchResult.SelectedTab.Controls[iTabPageCtrlIndex].GetType() == typeof(TreeListViewForResults)) {
							this.CustomTabSearchResult.SelectedTab.Controls[iTabPageCtrlIndex].Focus();
							break;
						}
					}
				}
			} catch (Exception ex) {
				LogError(CLASS_NAME, "SetFocusToTreeListView", ex);
			}
		}

		private void ShowMailPreviewTabControl() {
			try {
				// The preview control is created once and reused, so its setup and event wiring
				// run only on the first call.
				if (m_MailPreviewTabControl == null) {
					m_MailPreviewTabControl = new SysMailPreviewTabControl(AppStoragePath, PreviewFolderPath);
					//limit the visible elements from available full set
					m_MailTabsVisibility.AttachmentView = false;
					m_MailTabsVisibility.CalendarPropertiesView = false;
					m_MailTabsVisibility.CommentsView = false;
					m_MailPreviewTabControl.TabsVisibility = m_MailTabsVisibility;
					m_MailPreviewTabControl.ShowCommentsView = false;
					m_MailPreviewTabControl.ShowAttachmentView = false;
					try {
						// If setting the orientation throws, it is tried once more, and a second
						// failure is ignored.
						m_MailPreviewTabControl.SplitterOrientation = Orientation.Horizontal;
					} catch (System.Exception) {
						try {
							m_MailPreviewTabControl.SplitterOrientation = Orientation.Horizontal;
						} catch (System.Exception) {
						}
					}
					// Item requests, rendered bodies, highlight tokens, processing notices and
					// plain-text bodies from the preview are routed back to this control and the
					// business layer.
					m_MailPreviewTabControl.OnRequestItem += new SysPreviewTabControl.RequestItem(m_AttachmentPreviewTabControl_OnRequestItem);
					m_MailPreviewTabControl.OnGetHighlightedHtmlBody += new SysPreviewTabControl.GetHighlightedHtmlBody(this.m_objBusinessLogicLayer.displayHtmlBodyForEmailPreview);
					m_MailPreviewTabControl.OnGetHighlightTokens += new SysPreviewTabControl.delegate_OnGetHighlightTokens(m_MailPreviewTabControl_OnGetHighlightTokens);
					m_MailPreviewTabControl.OnHideProcessing += new SysPreviewTabControl.HideProcessing(m_MailList_OnHideProcessing);
					m_MailPreviewTabControl.OnShowProcessing += new SysPreviewTabControl.ShowProcessing(m_MailList_OnShowProcessing);
					m_MailPreviewTabControl.onNonHtmlBodyFound += new SysPreviewTabControl.NonHtmlBodyFound(m_MailPreviewTabControl_onNonHtmlBodyFound);
					m_MailPreviewTabControl.onGetHighlightingTokesForField += new SysPreviewTabControl.GetHighlightingTokesForField(m_MailPreviewTabControl_onGetHighlightingTokesForField);
					Preview_SetProperties();
					m_MailPreviewTabControl.OnLanguageChanged(MessageClass.SELECTED_LANGUAGE);
				}
				// The control goes into the preview panel only while the mail result tab is
				// selected. The comparison ignores case, so the upper-cased name still matches the
				// page name.
				if (string.Compare(CustomTabSearchResult.SelectedTab.Name, (ControlNames.tabPage.ToString() + MessagingItemType.MAIL).ToUpper(), true) == 0) {
					splitContainer1.Panel2.Controls.Clear();
					splitContainer1.Panel2.Controls.Add(m_MailPreviewTabControl);
					m_MailPreviewTabControl.Dock = DockStyle.Fill;
				}
			} catch (Exception ex) {
				LogError(CLASS_NAME, "ShowMailPreviewTabControl", ex);
			}
		}
		private SelriVel.UI.MailPreview.HighlightTokens[] m_MailPreviewTabControl_onGetHighlightingTokesForField(string FieldName, string FieldValue) {
			// In the three fuzzy modes, tokens come from the highlighted script returned for the
			// field value, and null is returned when that script is null or empty. In all other
			// modes, the business layer's token array for the field name is used.
			if (MessageClass.m_strSearchMode == ISearch.SearchMode.FuzzyThreeThirdsAndSeparateBlocksSearch ||
				MessageClass.m_strSearchMode == ISearch.SearchMode.FuzzyThreeThirdsSearch ||
				MessageClass.m_strSearchMode == ISearch.SearchMode.FuzzySearch) {
				string l_strHighLightedScript = this.OnGetHighlightedTokenEvent(FieldValue, ISearch.MessagingItemType.MAIL);
				if (!string.IsNullOrEmpty(l_strHighLightedScript)) {
					List<string> l_arraylst = m_objBusinessLogicLayer.ExtractTokensFromHighlightedScript(l_strHighLightedScript);
					return GetHighlightTokensForTokens(l_arraylst);
				} else
					return null;
			} else
				return m_objBusinessLogicLayer.getTokenArray(FieldName, MessagingItemType.MAIL);
		}
		private SelriVel.UI.MailPreview.HighlightTokens[] GetHighlightTokensForTokens(List<string> f_arraylst) {
			SelriVel.UI.MailPreview.HighlightTokens[] _tempTokens = null;
			List<SelriVel.UI.MailPreview.HighlightTokens> _arrayListTokensForHigligting = new List<SelriVel.UI.MailPreview.HighlightTokens>();
			try {
				// A null or empty token list gives null. Otherwise each token becomes a whole-word
				// exact-match highlight in the highlight color, with the search mode mapped by the
				// business layer, and the array keeps the list order.
				if (f_arraylst != null && f_arraylst.Count > 0) {
					foreach (string stoken in f_arraylst) {
						SelriVel.UI.MailPreview.HighlightTokens token = new SelriVel.UI.MailPreview.HighlightTokens(stoken, MessageClass.m_textHighlightColor, SelriVel.UI.MailPreview.RegularExpressionTemplate.EXACT_MATCH_WHOLEWORD, m_objBusinessLogicLayer.GetMailPreviewSearchMode(MessageClass.m_strSearchMode));
						_arrayListTokensForHigligting.Add(token);
					}
					if (_arrayListTokensForHigligting != null && _arrayListTokensForHigligting.Count > 0) {
						_tempTokens = new SelriVel.UI.MailPreview.HighlightTokens[_arrayListTokensForHigligting.Count];
						_arrayListTokensForHigligting.CopyTo(_tempTokens, 0);
					}
				}
			} catch (Exception ex) {
				LogError(CLASS_NAME, "GetHighlightTokensForTokens", ex);
			}
			return _tempTokens;
		}
		private void m_MailPreviewTabControl_onNonHtmlBodyFound(string p_body) {
			// Only the fuzzy modes collect tokens from plain-text bodies into the highlighting
			// dictionary; other modes ignore the event.
			if (MessageClass.m_strSearchMode == ISearch.SearchMode.FuzzyThreeThirdsAndSeparateBlocksSearch ||
				MessageClass.m_strSearchMode == ISearch.SearchMode.FuzzyThreeThirdsSearch ||
				MessageClass.m_strSearchMode == ISearch.SearchMode.FuzzySearch) {
				string l_strHighLightedScript = this.OnGetHighlightedTokenEvent(p_body, ISearch.MessagingItemType.MAIL);
				List<string> l_arraylst = m_objBusinessLogicLayer.ExtractTokensFromHighlightedScript(l_strHighLightedScript);
				m_objBusinessLogicLayer.AddTokensToHighlightingTokensDictionaryForFuzzySearch(l_arraylst, MessagingItemType.MAIL, MessageClass.m_strSearchMode);
			}
		}

		private Dictionary<string, SelriVel.UI.MailPreview.HighlightTokens[]> m_MailPreviewTabControl_OnGetHighlightTokens() {
			// The mail preview takes its highlight tokens from the business layer's mail entries.
			return m_objBusinessLogicLayer.GetHighlightTokens(MessagingItemType.MAIL);
		}
	}
}
