/*
 * Builds, wires and shows the attachment, calendar and contact preview tab controls in the right
 * panel of splitContainer1, choosing one by the selected result tab, and enables or disables the
 * result lists and the progress indicator as searches start and finish. Each preview control is
 * created lazily on first need. Its item requests go through m_OnResultRequest and its highlight
 * tokens come from the business layer. Its show and hide processing callbacks raise this control's
 * OnShowProcessing or OnHideProcessing and toggle the matching result tab's list panel on the UI
 * thread. The progress image is driven by a reference count, so it changes only when the first
 * search starts or the last one ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PrinoVex.ISearch;
using System.IO;
using System.Drawing;
using SysFramework.Tools.SysMVPCommon;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Name: SearchUserControl
    /// Description: This user control is responsible for the GUI related to Search forms
    /// It is responsible for searching either a normal text file or a pst file which 
    /// can exceptionally large and contains millions of emails and attachments
    /// </summary>
    public partial class SearchUserControl : MVPUserControlView
    {   
        //Create the Attachment PreviewTab control
        private void CreateAttachmentPreviewTabControl()
        {
            // Any exception here is logged and swallowed. If construction fails, the field stays
            // as it was; if a later step fails, the control exists but is only partly wired.
            try
            {
                // The control starts with the mail tab visibility; ShowAttachmentPreviewTabControl
                // later replaces it per item type.
                m_AttachmentPreviewTabControl = new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysAttachmentPreviewTabControl(AppStoragePath, PreviewFolderPath);
                m_AttachmentPreviewTabControl.TabsVisibility = this.m_MailTabsVisibility;
                // The calendar and contact controls also use this request handler, so every
                // preview fetches items through m_OnResultRequest.
                m_AttachmentPreviewTabControl.OnRequestItem += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.RequestItem(m_AttachmentPreviewTabControl_OnRequestItem);
                // HTML body highlighting is handed straight to the business layer method, with no
                // wrapper in this class.
                m_AttachmentPreviewTabControl.OnGetHighlightedHtmlBody += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.GetHighlightedHtmlBody(m_objBusinessLogicLayer.displayHtmlBodyForEmailPreview);
                m_AttachmentPreviewTabControl.OnGetHighlightTokens += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.delegate_OnGetHighlightTokens(m_AttachmentPreviewTabControl_OnGetHighlightTokens);
                // The mail list processing handlers are reused, so this control's IsBusy state is
                // one of those checked before OnHideProcessing is raised.
                m_AttachmentPreviewTabControl.OnHideProcessing += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.HideProcessing(this.m_MailList_OnHideProcessing);
                m_AttachmentPreviewTabControl.OnShowProcessing += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.ShowProcessing(this.m_MailList_OnShowProcessing);
                // Runs after construction and fills the shared static preview paths only where
                // they are still empty.
                Preview_SetProperties();
                // Applies the currently selected language to the newly created control.
                this.m_AttachmentPreviewTabControl.OnLanguageChanged(MessageClass.SELECTED_LANGUAGE);
            } 
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "CreateAttachmentPreviewTabControl", ex);
            }
        }


        //Get highlight tokens for message items
        private Dictionary<string, SelriVel.UI.MailPreview.HighlightTokens[]> m_AttachmentPreviewTabControl_OnGetHighlightTokens()
        {

            // The preview control calls this through OnGetHighlightTokens; it returns the business
            // layer's token map for ATTACHMENT items only.
            return m_objBusinessLogicLayer.GetHighlightTokens(MessagingItemType.ATTACHMENT);

        }
        //Show the attachment preview tab control with send attachment object as input parameter
        private void ShowAttachmentPreviewTabControl(TORTEZA.SysMessagingItems.Attachment p_objAttachment)
        {
            // Creates the attachment preview if needed, picks its tabs from the attachment's item
            // type, loads the attachment, and docks the control only when the attachment result
            // tab is selected.
            try
            {


                // Lazy creation: the control and its event wiring are built once and reused for
                // later attachments.
                if (m_AttachmentPreviewTabControl == null)
                {
                    CreateAttachmentPreviewTabControl();
                }

                // Creation logs and swallows its own errors, so the field can still be null here;
                // in that case nothing is shown.
                if (m_AttachmentPreviewTabControl == null)
                {
                    return;
                }

                // A null attachment, as passed on a tab switch, skips tab selection and
                // SetObjectToView; only the docking step below runs, and the control keeps its
                // previous content.
                if (p_objAttachment != null)
                {
                    // The embedded item's class type picks the tab layout, e.g. a contact
                    // attachment gets contact views on top of the attachment settings.
                    switch (p_objAttachment.Attachment_ID.m_objItemType)
                    {
                        case TORTEZA.SysMessagingItems.IPMClassType.IPM_CONTACT:
                            {
                                // Forces both contact views on and copies the other listed flags
                                // from m_AttachmentTabsVisibility. Flags not assigned here, such
                                // as HierarchicalView and CalendarView, keep whatever a new
                                // TabsVisibilityDetails holds.
                                SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.TabsVisibilityDetails tabVisibility = new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.TabsVisibilityDetails();

                                tabVisibility.ContactView = true;
                                tabVisibility.ContactPropertyView = true;
                                tabVisibility.AttachmentPropertiesView = m_AttachmentTabsVisibility.AttachmentPropertiesView;
                                tabVisibility.AttachmentView = m_AttachmentTabsVisibility.AttachmentView;
                                tabVisibility.CommentsView = m_AttachmentTabsVisibility.CommentsView;
                                tabVisibility.EmailHopView = m_AttachmentTabsVisibility.EmailHopView;
                                tabVisibility.HexView = m_AttachmentTabsVisibility.HexView;
                                tabVisibility.HTMLView = m_AttachmentTabsVisibility.HTMLView;
                                tabVisibility.MailPropertiesView = m_AttachmentTabsVisibility.MailPropertiesView;
                                tabVisibility.MessageHeaderView = m_AttachmentTabsVisibility.MessageHeaderView;
                                tabVisibility.MIMEView = m_AttachmentTabsVisibility.MIMEView;
                                tabVisibility.NormalMailView = m_AttachmentTabsVisibility.NormalMailView;
                                tabVisibility.RTFView = m_AttachmentTabsVisibility.RTFView;
                                m_AttachmentPreviewTabControl.ShowTabs(tabVisibility);
                            }
                            break;
                        case TORTEZA.SysMessagingItems.IPMClassType.IPM_APPOINTMENT:
                            {
                                // Appointments use the stored attachment visibility as it is.
                                m_AttachmentPreviewTabControl.ShowTabs(this.m_AttachmentTabsVisibility);
                            }
                            break;
                        case TORTEZA.SysMessagingItems.IPMClassType.IPM_NOTE:
                            {

                                // Notes get a fixed layout with hex and calendar views on and
                                // mail-specific views off. Only the attachment, attachment
                                // properties and comments flags follow m_AttachmentTabsVisibility.
                                SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.TabsVisibilityDetails tabVisibility = new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.TabsVisibilityDetails();

                                tabVisibility.ContactView = false;
                                tabVisibility.ContactPropertyView = false;
                                tabVisibility.NormalMailView = false;
                                tabVisibility.AttachmentPropertiesView = m_AttachmentTabsVisibility.AttachmentPropertiesView;
                                tabVisibility.AttachmentView = m_AttachmentTabsVisibility.AttachmentView;
                                tabVisibility.CommentsView = m_AttachmentTabsVisibility.CommentsView;
                                tabVisibility.EmailHopView = false;
                                tabVisibility.HexView = true;
                                tabVisibility.HTMLView = false;
                                tabVisibility.MailPropertiesView = false;
                                tabVisibility.MessageHeaderView = false;
                                tabVisibility.MIMEView = false;
                                tabVisibility.RTFView = false;
                                tabVisibility.HierarchicalView = false;
                                tabVisibility.CalendarView = true;
                                // Only this case also writes the layout to the control's
                                // TabsVisibility property in addition to passing it to ShowTabs.
                                m_AttachmentPreviewTabControl.TabsVisibility = tabVisibility;
                                m_AttachmentPreviewTabControl.ShowTabs(tabVisibility);
                            }
                            break;
                        // Documents leave the tab layout as it was and go straight to
                        // SetObjectToView.
                        case TORTEZA.SysMessagingItems.IPMClassType.IPM_DOCUMENT:
                            break;
                        default:
                            // Any other item type falls back to the mail tab visibility.
                            m_AttachmentPreviewTabControl.ShowTabs(this.m_MailTabsVisibility);
                            break;
                    }

                    // The object is set only after its tab layout has been applied.
                    m_AttachmentPreviewTabControl.SetObjectToView(p_objAttachment);
                }

                // The tab name must equal ControlNames.tabPage followed by the enum name, compared
                // ignoring case. On any other tab the control is prepared but not docked.
                if (string.Compare(CustomTabSearchResult.SelectedTab.Name, ControlNames.tabPage + MessagingItemType.ATTACHMENT.ToString(), true) == 0)
                {
                    // Clearing the panel first keeps at most one preview docked at a time.
                    this.splitContainer1.Panel2.Controls.Clear();
                    this.splitContainer1.Panel2.Controls.Add(m_AttachmentPreviewTabControl);
                    m_AttachmentPreviewTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "ShowAttachmentPreviewTabControl", ex);
            }
            finally
            {
                // Assigning null here changes only the local parameter; the caller's reference is
                // not affected.
                p_objAttachment = null;
            }
        }
        //Show the calendar preview tab control
        private void ShowCalendarPreviewTabControl()
        {
            // Same pattern as the attachment preview: create and wire once, then dock only if the
            // appointment result tab is selected.
            try
            {


                if (m_CalendarPreviewTabControl == null)
                {
                    // The visibility object is created and assigned before its flags are set, so
                    // the flag writes below change the control's own instance.
                    m_CalendarPreviewTabControl = new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysCalendarPreviewTabControl();
                    m_CalendarPreviewTabControl.TabsVisibility = new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.TabsVisibilityDetails();
                    // CalendarView is the only flag turned on here; the others listed are turned
                    // off, and unlisted flags keep their defaults.
                    m_CalendarPreviewTabControl.TabsVisibility.CalendarView = true;

                    m_CalendarPreviewTabControl.TabsVisibility.CommentsView = false;
                    m_CalendarPreviewTabControl.TabsVisibility.AttachmentView = false;
                    m_CalendarPreviewTabControl.TabsVisibility.CalendarPropertiesView = false;
                    m_CalendarPreviewTabControl.TabsVisibility.ContactPropertyView = false;
                    m_CalendarPreviewTabControl.TabsVisibility.HexView = false;
                    m_CalendarPreviewTabControl.TabsVisibility.HierarchicalView = false;
                    // The attachment request handler is reused, so calendar items are fetched the
                    // same way as attachments.
                    m_CalendarPreviewTabControl.OnRequestItem += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.RequestItem(m_AttachmentPreviewTabControl_OnRequestItem);
                    m_CalendarPreviewTabControl.OnGetHighlightedHtmlBody += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.GetHighlightedHtmlBody(this.m_objBusinessLogicLayer.displayHtmlBodyForEmailPreview);

                    m_CalendarPreviewTabControl.OnGetHighlightTokens += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.delegate_OnGetHighlightTokens(m_CalendarPreviewTabControl_OnGetHighlightTokens);
                    // Hiding uses the calendar variant, which ignores the mail preview's busy
                    // state. Showing shares the mail handler.
                    m_CalendarPreviewTabControl.OnHideProcessing += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.HideProcessing(this.m_CalendarList_OnHideProcessing);
                    m_CalendarPreviewTabControl.OnShowProcessing += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.ShowProcessing(this.m_MailList_OnShowProcessing);
                    // Only the calendar preview gets this per-field highlighting callback.
                    m_CalendarPreviewTabControl.onGetHighlightingTokesForField += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.GetHighlightingTokesForField(m_CalendarPreviewTabControl_onGetHighlightingTokesForField);
                    // The tabs are applied once at creation; later calls only redock the existing
                    // control.
                    m_CalendarPreviewTabControl.ShowTabs(m_CalendarPreviewTabControl.TabsVisibility);
                    // Called after construction so the shared static paths are filled before first
                    // use, unless another preview already set them.
                    Preview_SetProperties();
                    this.m_CalendarPreviewTabControl.OnLanguageChanged(MessageClass.SELECTED_LANGUAGE);
                }

                // Compared ignoring case against ControlNames.tabPage plus "APPOINTMENTITEM".
                if (string.Compare(CustomTabSearchResult.SelectedTab.Name, ControlNames.tabPage + MessagingItemType.APPOINTMENTITEM.ToString(), true) == 0)
                {
                    this.splitContainer1.Panel2.Controls.Clear();
                    this.splitContainer1.Panel2.Controls.Add(m_CalendarPreviewTabControl);
                    m_CalendarPreviewTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "ShowCalendarPreviewTabControl", ex);
            }
        }

        //Get highlight tokens for message items
        public Dictionary<string, SelriVel.UI.MailPreview.HighlightTokens[]> m_CalendarPreviewTabControl_OnGetHighlightTokens()
        {

            // Same as the attachment version but for APPOINTMENTITEM tokens; it is also reachable
            // from outside because it is public.
            return m_objBusinessLogicLayer.GetHighlightTokens(MessagingItemType.APPOINTMENTITEM);

        }

        //highlight the field data depending upon the highlight parameter
        SelriVel.UI.MailPreview.HighlightTokens[] m_CalendarPreviewTabControl_onGetHighlightingTokesForField(string FieldName, string FieldValue)
        {
            // Tokens come from two sources: first the search engine's highlighted text, and only
            // if that yields nothing, regular-expression highlighting for the field.
            SelriVel.UI.MailPreview.HighlightTokens[] hightLightTokens = null; SelriVel.UI.MailPreview.HighlightTokens[] hightLightTokensRegex = null;
            List<SelriVel.UI.MailPreview.HighlightTokens> MasterhighLightTokens = new List<SelriVel.UI.MailPreview.HighlightTokens>();
            try
            {

                // Only these four search modes ask OnGetHighlightedTokenEvent; any other mode goes
                // straight to the regular-expression path below.
                if (MessageClass.m_strSearchMode == PrinoVex.ISearch.ISearch.SearchMode.ACCURATE || MessageClass.m_strSearchMode == PrinoVex.ISearch.ISearch.SearchMode.ANY || MessageClass.m_strSearchMode == PrinoVex.ISearch.ISearch.SearchMode.WILDCARD || MessageClass.m_strSearchMode == PrinoVex.ISearch.ISearch.SearchMode.ALL)
                {
                    if (OnGetHighlightedTokenEvent != null)
                    {
                        // The event returns highlighted text for the field value; tokens are
                        // pulled out of it and turned into HighlightTokens.
                        String strTemp1 = OnGetHighlightedTokenEvent(FieldValue, ISearch.MessagingItemType.APPOINTMENTITEM);
                        if (!String.IsNullOrEmpty(strTemp1))
                        {
                            List<String> lstToken = m_objBusinessLogicLayer.ExtractTokensFromHighlightedScript(strTemp1);
                            hightLightTokens = GetHighlightTokensForTokens(lstToken);
                            if (hightLightTokens != null && hightLightTokens.Length > 0)
                                MasterhighLightTokens.AddRange(hightLightTokens);
                        }
                    }
                }


                // The fallback runs when the first path produced nothing. For example, in mode
                // ANY, if the event returns an empty string, hightLightTokens stays null and the
                // regex path is used.
                if (hightLightTokens == null || hightLightTokens.Length == 0)
                {

                    // Field-specific patterns for appointments are applied to the value.
                    // FieldValue is overwritten with the highlighted result, which is then parsed
                    // for tokens.
                    hightLightTokensRegex = m_objBusinessLogicLayer.getTokenArray(FieldName, MessagingItemType.APPOINTMENTITEM);
                    FieldValue = m_objBusinessLogicLayer.HighlightRegExpData(FieldName, FieldValue, hightLightTokensRegex);
                    if (!String.IsNullOrEmpty(FieldValue))
                    {
                        List<String> lstToken = m_objBusinessLogicLayer.ExtractTokensFromHighlightedScript(FieldValue);
                        hightLightTokensRegex = GetHighlightTokensForTokens(lstToken);
                        if (hightLightTokensRegex != null && hightLightTokensRegex.Length > 0)
                            MasterhighLightTokens.AddRange(hightLightTokensRegex);
                    }
                }


            }
            catch (Exception ex)
            {
                // On an exception the tokens gathered so far are still returned.
                LogError(CLASS_NAME, " m_CalendarPreviewTabControl_onGetHighlightingTokesForField", ex);
            }            
            // Never returns null; an empty array means nothing matched.
            return MasterhighLightTokens.ToArray();
        }


        //Show the Contact preview tab control
        private void ShowContactPreviewTabControl()
        {
            // Creates the contact preview once and docks it when the contact result tab is
            // selected. Unlike the other previews, it gets no HTML body callback and no explicit
            // tab layout here.
            try
            {
                if (m_ContactPreviewTabControl == null)
                {
                    m_ContactPreviewTabControl = new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysContactPreviewTabControl();
                    // Uses the same shared item request handler as the attachment and calendar
                    // previews.
                    m_ContactPreviewTabControl.OnRequestItem += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.RequestItem(m_AttachmentPreviewTabControl_OnRequestItem);

                    m_ContactPreviewTabControl.OnGetHighlightTokens += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.delegate_OnGetHighlightTokens(m_ContactPreviewTabControl_OnGetHighlightTokens);
                    // Reports through the mail list handlers, but the contact control's own busy
                    // state is not among those they check.
                    m_ContactPreviewTabControl.OnHideProcessing += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.HideProcessing(this.m_MailList_OnHideProcessing);
                    m_ContactPreviewTabControl.OnShowProcessing += new SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.ShowProcessing(this.m_MailList_OnShowProcessing);
                    // Fills any shared static preview paths that are still empty.
                    Preview_SetProperties();
                    this.m_ContactPreviewTabControl.OnLanguageChanged(MessageClass.SELECTED_LANGUAGE);
                }

                // The tab name must be ControlNames.tabPage plus "CONTACTITEM", compared ignoring
                // case.
                if (string.Compare(CustomTabSearchResult.SelectedTab.Name, ControlNames.tabPage + MessagingItemType.CONTACTITEM.ToString(), true) == 0)
                {
                    this.splitContainer1.Panel2.Controls.Clear();
                    this.splitContainer1.Panel2.Controls.Add(m_ContactPreviewTabControl);
                    m_ContactPreviewTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "ShowContactPreviewTabControl", ex);
            }
        }
        //Get highlight tokens for message items
        private Dictionary<string, SelriVel.UI.MailPreview.HighlightTokens[]> m_ContactPreviewTabControl_OnGetHighlightTokens()
        {

            // Returns the business layer's token map for CONTACTITEM items.
            return m_objBusinessLogicLayer.GetHighlightTokens(MessagingItemType.CONTACTITEM);

        }

        //Set the preview properties 
        private void Preview_SetProperties()
        {
            // These are static properties shared by every preview control instance. Each is copied
            // only when this control has a non-empty value and the static one is still empty, so
            // the first value set wins. For example, if AppStoragePath is later changed,
            // AppDestinationPath keeps the first value.
            try
            {

                if (!string.IsNullOrEmpty(this.Image_NoPreviewAvailableFilePath) && string.IsNullOrEmpty(SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.Image_NoPreviewAvailableFilePath))
                {
                    SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.Image_NoPreviewAvailableFilePath = this.Image_NoPreviewAvailableFilePath;
                }

                if (!string.IsNullOrEmpty(AppStoragePath) && string.IsNullOrEmpty(SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.AppDestinationPath))
                {
                    SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.AppDestinationPath =     AppStoragePath;
                }
                // The attachment icon path goes to SysMailPreviewTabControl, not to the base
                // SysPreviewTabControl.
                if (!string.IsNullOrEmpty(this.AttachmentIconPathXML) && string.IsNullOrEmpty(SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysMailPreviewTabControl.AttachmentIconPathXML))
                {
                    SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysMailPreviewTabControl.AttachmentIconPathXML = this.AttachmentIconPathXML;
                }
                if (!string.IsNullOrEmpty(PreviewFolderPath) && string.IsNullOrEmpty(SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.PreviewFolderPath))
                {
                    SysFramework.Widgets.SysMessagingPreviewList.TabControls.SysPreviewTabControl.PreviewFolderPath = PreviewFolderPath;
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "Preview_SetProperties", ex);
            }
        }

        //Open The Selected Attachment
        object m_AttachmentPreviewTabControl_OnRequestItem(object p_itemID)
        {
            // Stays null when no ID is given or when the request throws, so the preview receives
            // null in both cases.
            object result = null;
            try
            {
                if (p_itemID != null)
                {
                    // The lookup is delegated to m_OnResultRequest, which returns the item through
                    // its out parameter.
                    m_OnResultRequest(p_itemID, out result);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_AttachmentPreviewTabControl_OnRequestItem", ex);
            }
            finally
            {
                // Clears only the local parameter; the caller's ID is unaffected.
                p_itemID = null;
            }
            return result;
        }

        //Searching Complete so hide progress indicator
        //and for Items Preview List
        private void m_MailList_OnHideProcessing(String p_itemType)
        {
            // The search counts as complete only if the mail, attachment and calendar previews are
            // each null or not busy. For example, if mail is idle but attachment is busy,
            // OnHideProcessing is not raised, but the tab's list is still re-enabled below.
            try
            {
                bool bIsComplete = false;

                //Check Conditions for each ItemType Preview List
                if ((m_MailPreviewTabControl == null) || (!m_MailPreviewTabControl.IsBusy))
                {
                    bIsComplete = true;
                }
                else
                {
                    bIsComplete = false;
                }
                if ((m_AttachmentPreviewTabControl == null) || !m_AttachmentPreviewTabControl.IsBusy)
                {
                    // Self-assignment keeps the result of the earlier checks; only a busy control
                    // can turn it false.
                    bIsComplete = bIsComplete;
                }
                else
                {
                    bIsComplete = false;
                }
                if ((m_CalendarPreviewTabControl == null) || !m_CalendarPreviewTabControl.IsBusy)
                {
                    bIsComplete = bIsComplete;
                }
                else
                {
                    bIsComplete = false;
                }

                //If Searching is complete and event Registered
                if (bIsComplete && OnHideProcessing != null)
                {
                    OnHideProcessing();
                }
                // Invoke runs enableResultSet_UI on the UI thread and waits for it. It re-enables
                // the list panel of the tab named after p_itemType whether or not all previews are
                // idle.
                this.Invoke(new delegate_enableResultSet(enableResultSet_UI), new object[] { p_itemType });
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_MailList_OnHideProcessing", ex);
            }
            finally
            {
                p_itemType = null;
            }
        }
        //Searching Complete so hide progress indicator
        //and for Items Preview List
        private void m_CalendarList_OnHideProcessing(String p_itemType)
        {
            try
            {
                // Starts as true and checks only the calendar and attachment previews; the mail
                // preview's busy state is ignored.
                bool bIsComplete = true;
                //Check Conditions for each ItemType Preview List
                if ((m_CalendarPreviewTabControl == null) || (!m_CalendarPreviewTabControl.IsBusy))
                {
                    bIsComplete = bIsComplete;
                }
                else
                {
                    bIsComplete = false;
                }
                if ((m_AttachmentPreviewTabControl == null) || !m_AttachmentPreviewTabControl.IsBusy)
                {
                    bIsComplete = bIsComplete;
                }
                else
                {
                    bIsComplete = false;
                }


                //If Searching is complete and event Registered
                //and for Items Preview List

                if (bIsComplete && OnHideProcessing != null)
                {
                    OnHideProcessing();
                }
                // Re-enables the appointment list panel synchronously on the UI thread, even if
                // another preview is still busy.
                this.Invoke(new delegate_enableResultSet(enableResultSet_UI), new object[] { p_itemType });
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_CalendarList_OnHideProcessing", ex);
            }
            finally
            {
                p_itemType = null;
            }
        }
        //Searching Started so show progress indicator
        //and for Items Preview List
        private void m_MailList_OnShowProcessing(String p_itemType)
        {
            try
            {
                // Raises OnShowProcessing on every start, with no counting at this level.
                if (OnShowProcessing != null)
                {
                    OnShowProcessing();
                }

                // disableResultSet_UI has the same signature as the enable method, so it is
                // wrapped in the same delegate type and runs synchronously on the UI thread.
                this.Invoke(new delegate_enableResultSet(disableResultSet_UI), new object[] { p_itemType });

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "m_MailList_OnShowProcessing", ex);
            }
            finally
            {
                p_itemType = null;
            }
        }
        //create the preview for selected tab index for preview and calendar item
        private void CustomTabSearchResult_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the newly selected result tab to its item type and shows the matching preview
            // in the right panel.
            try
            {
                if (sender is TabControl)
                {
                    TabControl tabSender = sender as TabControl;
                    string strSelectTabType = string.Empty;
                    if (tabSender.SelectedTab != null)
                    {
                        // A null SelectedTab ends the handler with the panel left as it was.
                        strSelectTabType = tabSender.SelectedTab.Name;
                    }
                    else
                        return;

                    // TabName without TabPage is returned as argument.
                    strSelectTabType = strSelectTabType.Remove(0, Convert.ToString(ControlNames.tabPage).Length);
                    // The panel is cleared before the type is parsed, so an unknown or empty type
                    // leaves it empty.
                    this.splitContainer1.Panel2.Controls.Clear();

                    if (String.IsNullOrEmpty(strSelectTabType))
                        return;
                    // The suffix is upper-cased and parsed as a MessagingItemType; a name that is
                    // not an enum member throws, is logged, and leaves the panel empty.
                    switch ((MessagingItemType)Enum.Parse(typeof(MessagingItemType), strSelectTabType.ToUpper()))
                    {
                        case MessagingItemType.ATTACHMENT:
                            {
                                // Passing null only creates or docks the attachment preview
                                // without loading a new attachment.
                                ShowAttachmentPreviewTabControl(null);
                            }
                            break;
                        case MessagingItemType.MAIL:
                            {
                                // The mail preview is shown through ShowMailPreviewTabControl.
                                ShowMailPreviewTabControl();
                            }
                            break;
                        case MessagingItemType.CONTACTITEM:
                            {
                                ShowContactPreviewTabControl();
                            }
                            break;
                        case MessagingItemType.APPOINTMENTITEM:
                            {
                                ShowCalendarPreviewTabControl();
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "CustomTabSearchResult_SelectedIndexChanged", ex);
            }
        }
        /// <summary>
        /// Relocates the saved results file, prepares the preview folder, colours and search tabs,
        /// and fills the conjunction combo when the control loads.
        /// </summary>
        private void SearchUserControl_Load(object sender, EventArgs e)
        {
            try
            {
                // Only the file name is kept; its directory is replaced. For example, a saved name
                // "dir\r.xml" becomes the storage path joined with "r.xml".
                string strFileName = Path.GetFileName(MessageClass.m_SavedResultsFileName);
                if (!String.IsNullOrEmpty(this.m_SaveSearchResultsStoragePath))
                {
                    MessageClass.m_SavedResultsFileName = Path.Combine(this.m_SaveSearchResultsStoragePath, strFileName);
                }
                else
                {
                    MessageClass.m_SavedResultsFileName = Path.Combine(MessageClass.m_AppStoragePath, strFileName);
                }
                // The results file is created through the business layer only if it is missing and
                // a layer instance exists.
                if (!File.Exists(MessageClass.m_SavedResultsFileName))
                {
                    if (this.m_objBusinessLogicLayer != null)
                        this.m_objBusinessLogicLayer.CreateSearchResultFile(null);
                }

                // str_AppFilePreviewPath is set only if the folder exists or
                // CreateFolderForPreView reports success; otherwise it keeps its earlier value.
                if (!string.IsNullOrEmpty(this.m_PreviewFolderPath))
                {
                    if (Directory.Exists(this.m_PreviewFolderPath))
                    {
                        MessageClass.str_AppFilePreviewPath = this.m_PreviewFolderPath;
                    }
                    else if (CreateFolderForPreView(this.m_PreviewFolderPath))
                    {
                        MessageClass.str_AppFilePreviewPath = this.m_PreviewFolderPath;
                    }
                }


                #region Color

                pnlFilter.BackColor = m_Control_Default_Color;
                pnlGlobalFilter.BackColor = m_Control_Default_Color;

                // Calls the expand button's click handler with null arguments so the query builder
                // starts in that handler's layout.
                btnExpandQueryBuilder_Click(null, null);

                // Tab names are recorded before any of these tabs are removed below.
                this.m_TabPage_GeneralSearch = tabPage_GeneralSearch.Name;
                this.m_TabPage_AdvanceSearch = tabPage_AdvanceSearch.Name;

                this.m_TabPage_PreDefinedSearch = tabPage_PreDefined.Name;
                this.m_TabPage_Proximity = tabPage_Proximity.Name;

                // Default colours are saved for the general, pre-defined and advance tabs; the
                // proximity tab gets no entry here.
                SaveCurrentTabColor(tabPage_GeneralSearch.Name, m_Control_Default_Color);
                SaveCurrentTabColor(tabPage_PreDefined.Name, m_Control_Default_Color);
                SaveCurrentTabColor(tabPage_AdvanceSearch.Name, m_Control_Default_Color);

                //set show/hide for pre-defined tab
                if (!this.m_ShowPreDefinedSearch)
                {
                    // Tabs are removed from the collection rather than hidden, so they stay absent
                    // unless added back.
                    tabControl_Search.TabPages.Remove(tabPage_PreDefined);
                }


                //set show/hide for advance tab
                if (!this.m_ShowAdvanceSearch)
                {
                    tabControl_Search.TabPages.Remove(tabPage_AdvanceSearch);
                }

                //set show/hide for proximity tab
                if (!this.m_ShowProximitySearch)
                {
                    tabControl_Search.TabPages.Remove(tabPage_Proximity);
                }
                #endregion

                // Bound after the tab setup; any binding error is logged inside addtoCombobox.
                addtoCombobox();
                ShowOrHideTopCheckBox(false);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "SearchUserControl_Load", ex);
            }
        }
        private void addtoCombobox()
        {
            try
            {
                // The conjunction list comes from the filter user control.
                Combx_GlobalConjection.DataSource = m_filterUserControl.GetConjunctionList();
                // A new BindingContext gives the combo its own currency manager, so its selection
                // is not tied to other controls bound to the same list.
                Combx_GlobalConjection.BindingContext = new BindingContext();
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, " addtoCombobox ", ex);
            }
        }

        /// <summary>
        /// To Show/Hide CheckAll/UnCheckAll button in search filter control
        /// </summary>
        private void ShowOrHideTopCheckBox(Boolean Visible)
        {
            // The local constant is the method name passed to the log.
            const string CLASSNAME = "ShowOrHideTopCheckBox";
            try
            {
                // When called off the UI thread, the call is re-posted to it with Invoke and waits
                // until it runs.
                if (InvokeRequired)
                {
                    this.Invoke(new ShowOrHideTopCheckBoxDelegate(ShowOrHideTopCheckBox), new object[] { Visible });
                }
                else
                {
                    this.checkAllItem.Visible = Visible;
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, CLASSNAME, ex);
            }
        }
        //Searching is complete so handle hide progress indicator
        //called by business layer when searching is complete
        private void BusinessLogic_OnHideProcessing(String p_tableName)
        {
            // Called by the business layer. Unlike the preview handlers, it raises
            // OnHideProcessing without checking whether any preview is busy.
            try
            {
                if (OnHideProcessing != null)
                {
                    OnHideProcessing();
                }
                // Re-enables the list and decrements the progress count, both queued to the UI
                // thread.
                EnableResultSet(p_tableName);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "BusinessLogic_OnHideProcessing", ex);
            }
        }
        //Enable the Result Set for previewing
        private void EnableResultSet(String p_tableName)
        {
            try
            {
                // BeginInvoke queues work without waiting. The enable step is queued before the
                // progress decrement, so they run in that order. The count logged next may not yet
                // include the decrement.
                this.BeginInvoke(new delegate_enableResultSet(enableResultSet_UI), new object[] { p_tableName });
                LogInfo(CLASS_NAME, "EnableResultSet", "p_tableName: " + p_tableName + ", m_referenceCountProgressIndicator = : " + m_referenceCountProgressIndicator);
                // Each call queues one decrement, pairing with the increment queued by
                // DisableResultSet.
                this.BeginInvoke(new delegate_showProgressIndicatorImage(showProgressIndicatorImage), new object[] { false });

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "EnableResultSet", ex);
            }
        }
        //Enable the Result Set UI for previewing 
        private void enableResultSet_UI(String p_tableName)
        {
            try
            {
                // The page is looked up by key ControlNames.tabPage plus the table name. The
                // TabPages string indexer returns null for an unknown key, so nothing is enabled
                // then.
                TabPage tabpageResult = CustomTabSearchResult.TabPages[ControlNames.tabPage + p_tableName];
                if (tabpageResult != null)
                {
                    enableDisableControls(tabpageResult.Controls, true);
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "enableResultSet_UI", ex);
            }
        }

        /// <summary>
        /// Only direct children that are ListViewForResults with a non-null panelListView are
        /// toggled; the panel is enabled or disabled, not the list view itself. Errors on one item
        /// are ignored so the rest are still processed.
        /// </summary>
        private void enableDisableControls(ControlCollection p_controlCollection, bool p_enable)
        {
            try
            {
                foreach (Control item in p_controlCollection)
                {
                    try
                    {
                        //If Control is ListViewForResult then disable/enable Panel which holds ListView
                        if (item is ListViewForResults && ((item as ListViewForResults).panelListView != null))
                        {
                            (item as ListViewForResults).panelListView.Enabled = p_enable;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "enableDisableControls", ex);
            }
        }

        /// <summary>
        /// Reference count for overlapping searches. Two starts take the count from 0 to 1, which
        /// shows the image, and then to 2, which changes nothing. Two ends take it to 1, which
        /// changes nothing, and then to 0, which hides the image.
        /// </summary>
        private void showProgressIndicatorImage(bool p_enable)
        {
            bool bRecordsetChange = false;
            try
            {
                if (!p_enable)
                {
                    // An extra end takes the count from 0 to -1. It is treated as zero or less, so
                    // the image is hidden and the count is reset to 0 under the lock.
                    Interlocked.Decrement(ref m_referenceCountProgressIndicator);
                    if (0 >= m_referenceCountProgressIndicator)
                    {
                        bRecordsetChange = true;
                        lock (m_ProgressIndicatorLock)
                        {
                            m_referenceCountProgressIndicator = 0;
                        }
                    }
                    else
                    {
                        bRecordsetChange = false;
                    }

                }
                else
                {
                    // The check is made before the increment, so the image is shown only when no
                    // search was counted as running.
                    if (0 >= m_referenceCountProgressIndicator)
                    {
                        bRecordsetChange = true;
                    }
                    else
                    {
                        bRecordsetChange = false;
                    }
                    Interlocked.Increment(ref m_referenceCountProgressIndicator);
                }

                if (bRecordsetChange)
                {
                    // The image changes only on the transitions above, and BringToFront keeps it
                    // drawn above the other controls.
                    this.pictureBoxProgressIndicator.Visible = p_enable;
                    this.pictureBoxProgressIndicator.BringToFront();
                }

                LogInfo(CLASS_NAME, "showProgressIndicatorImage", "m_referenceCountProgressIndicator = : " + m_referenceCountProgressIndicator);


            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "showProgressIndicatorImage", ex);
            }
        }
        //Handle for Searching Started
        //Called by business layer when searching is started
        private void BusinessLogic_OnShowProcessing(String p_tableName)
        {
            try
            {
                // Called by the business layer when a search starts. It raises OnShowProcessing,
                // then disables the list and counts the search.
                if (OnShowProcessing != null)
                {
                    OnShowProcessing();
                }
                DisableResultSet(p_tableName);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "BusinessLogic_OnShowProcessing", ex);
            }

        }
        //Disable the Result Set for previewing in progress 
        private void DisableResultSet(String p_tableName)
        {

            try
            {
                // Invoke waits, so the list panel is disabled before the progress increment is
                // queued with BeginInvoke.
                this.Invoke(new delegate_enableResultSet(disableResultSet_UI), new object[] { p_tableName });
                LogInfo(CLASS_NAME, "DisableResultSet", "p_tableName: " + p_tableName + ", m_referenceCountProgressIndicator = : " + m_referenceCountProgressIndicator);
                // Each call queues one increment, which the decrement queued by EnableResultSet
                // later balances.
                this.BeginInvoke(new delegate_showProgressIndicatorImage(showProgressIndicatorImage), new object[] { true });

            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "DisableResultSet", ex);
            }
        }
    }
}
