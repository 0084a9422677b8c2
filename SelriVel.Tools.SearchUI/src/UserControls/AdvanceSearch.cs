/*
 * Hosts the advanced-search query builder and forwards nearly all of its logic to an
 * AdvanceSearchPresenter, which is built in the constructor with a reference back to this control.
 * The presenter raises three events that this control relays outward to its host, and the host
 * supplies folder filters and field names through them; each relay returns null when the host has
 * not subscribed. Search runs as a round trip: a Search click validates through the presenter,
 * swaps the Search panel for the Stop panel and raises StartSearchClickedEvent, and the host later
 * calls SearchCompleted to swap them back. Most methods catch exceptions and log them through
 * MessageClass.m_objLogFile instead of rethrowing, so a failure usually leaves the UI half-updated
 * rather than crashing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrinoVex.ISearch;
using SysFramework.Tools;
using SelriVel.Tools.SearchUI.Classes;
using SelriVel.Tools.SearchUI.UserControls;

namespace SelriVel.Tools.SearchUI.UserControls
{
    public partial class AdvanceSearch : UserControl
    {
        #region USER_VARIABLES

        private const string CLASS_NAME = "AdvanceSearch";

        /// <summary>
        /// Base background color, read only when OnLoad runs and when SetColor repaints the header;
        /// changing it later does not repaint anything by itself.
        /// </summary>
        public System.Drawing.Color m_ControlBackColor;
        /// <summary>
        /// Created once in the constructor; the Show*Fields and ControlHighlightingColor properties
        /// dereference it directly, so they assume construction succeeded.
        /// </summary>
        private AdvanceSearchPresenter m_AdvanceSearchPresenter;

        private RowStyle m_PrevRowStyle;
        #endregion

        #region USER_PROPERTIES

        /// <summary>
        /// Only stores the value; it takes effect the next time OnLoad or SetColor runs.
        /// </summary>
        public Color ControlBackColor
        {
            get
            {
                return this.m_ControlBackColor;
            }
            set
            {
                this.m_ControlBackColor = value;
            }
        }

        /// <summary>
        /// Pass-through to the presenter's field, so a host can set it before load and the
        /// presenter sees it when it builds its filters.
        /// </summary>
        public bool ShowContactFields
        {
            get
            {
                return m_AdvanceSearchPresenter.m_ShowContactFields;
            }
            set
            {
                m_AdvanceSearchPresenter.m_ShowContactFields = value;
            }
        }

        public bool ShowCalendarFields
        {
            get
            {
                return m_AdvanceSearchPresenter.m_ShowCalendarFields;
            }
            set
            {
                m_AdvanceSearchPresenter.m_ShowCalendarFields = value;
            }
        }

        public bool ShowAttachmentFields
        {
            get
            {
                return m_AdvanceSearchPresenter.m_ShowAttachmentFields;
            }
            set
            {
                m_AdvanceSearchPresenter.m_ShowAttachmentFields = value;
            }
        }

        /// <summary>
        /// The same color is used for hover highlighting of both the Search and Stop panels; the
        /// constructor defaults it to RGB 250, 209, 135.
        /// </summary>
        public Color ControlHighlightingColor
        {
            get
            {
                return m_AdvanceSearchPresenter.m_ControlHighlightingColor;
            }
            set
            {
                m_AdvanceSearchPresenter.m_ControlHighlightingColor = value;
            }
        }

        #endregion


        /// <summary>
        /// Relayed from the presenter's SetColorToParentControlEvent; it fires only if the host
        /// subscribed.
        /// </summary>
        public event SetHighlightingColorToParentControlDelegate SetHighlightingColorToParentControlEvent;
        public delegate void SetHighlightingColorToParentControlDelegate();

        /// <summary>
        /// The argument is m_Control_UnExpansionHeight (9), the height this control passes to the
        /// host after the filter area is collapsed.
        /// </summary>
        public event ControlUnExpandedDelegate ControlUnExpandedEvent;
        public delegate void ControlUnExpandedDelegate(int ControlHeight);

        public event ControlExpandedDelegate ControlExpandedEvent;
        public delegate void ControlExpandedDelegate();

        public event StartSearchClickedDelegate StartSearchClickedEvent;
        public delegate void StartSearchClickedDelegate();

        public event StopSearchClickedDelegate StopSearchClickedEvent;
        public delegate void StopSearchClickedDelegate();

        /// <summary>
        /// Polled by the presenter through GetSelectedFolderIdsEvent; without a subscriber, the
        /// presenter receives null instead of a list.
        /// </summary>
        public event GetSearchFolderIDsDelegate GetSearchFolderIDsEvent;
        public delegate List<PrinoVex.ISearch.ISearch.Filter> GetSearchFolderIDsDelegate();

        /// <summary>
        /// Lets the host map a raw field name to another name for the selected template; without a
        /// subscriber, the result is null.
        /// </summary>
        public event GetProperFieldNameDelegate GetProperFieldNameEvent;
        public delegate object GetProperFieldNameDelegate(object p_FieldName, object SelectedTemplate);

        /// <summary>
        /// Fixed height passed with ControlUnExpandedEvent; nothing in this class changes it.
        /// </summary>
        int m_Control_UnExpansionHeight = 9;
        public AdvanceSearch()
        {
            try
            {
                // The order matters: the presenter takes this control in its constructor, so the
                // designer controls must exist first, and the event relays are attached before any
                // presenter call can raise them.
                InitializeComponent();
                this.m_AdvanceSearchPresenter = new AdvanceSearchPresenter(this);
                RegisterAdvanceSearchPresenterEvents();
                m_ControlBackColor = Color.FromArgb(227, 239, 255);
                // Written straight to the presenter field after it exists; moving this line above
                // the presenter creation would throw and be logged, leaving the default unset.
                m_AdvanceSearchPresenter.m_ControlHighlightingColor = Color.FromArgb(250, 209, 135);

            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->AdvanceSearch:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->AdvanceSearch:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Wires all three presenter callbacks to the private relay methods below; each relay
        /// checks for a host subscriber and otherwise returns null or does nothing.
        /// </summary>
        private void RegisterAdvanceSearchPresenterEvents()
        {
            try
            {
                m_AdvanceSearchPresenter.SetColorToParentControlEvent += m_AdvanceSearchPresenter_SetColorToParentControlEvent;
                m_AdvanceSearchPresenter.GetSelectedFolderIdsEvent += m_AdvanceSearchPresenter_GetSelectedFolderIdsEvent;
                m_AdvanceSearchPresenter.GetProperFieldNameEvent += m_AdvanceSearchPresenter_GetProperFieldNameEvent;
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->RegisterAdvanceSearchPresenterEvents:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->RegisterAdvanceSearchPresenterEvents:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        private object m_AdvanceSearchPresenter_GetProperFieldNameEvent(object p_FieldName, object SelectedTemplate)
        {
            if (GetProperFieldNameEvent != null)
            {
                return GetProperFieldNameEvent(p_FieldName, SelectedTemplate);
            }
            return null;
        }

        private List<PrinoVex.ISearch.ISearch.Filter> m_AdvanceSearchPresenter_GetSelectedFolderIdsEvent()
        {
            if (GetSearchFolderIDsEvent != null)
            {
                return GetSearchFolderIDsEvent();
            }
            return null;
        }

        private void m_AdvanceSearchPresenter_SetColorToParentControlEvent()
        {
            if (SetHighlightingColorToParentControlEvent != null)
            {
                SetHighlightingColorToParentControlEvent();
            }
        }

        private void AdvanceSearch_Load(object sender, EventArgs e)
        {
            OnLoad();
        }

        /// <summary>
        /// Runs on the Load event, so text, color and the presenter's default filter rows are set
        /// only once the control is about to be shown, not at construction.
        /// </summary>
        private void OnLoad()
        {
            try
            {
                this.BackColor = m_ControlBackColor;
                // These three resource keys must match the ones in ChangeLanguage, which refreshes
                // the same labels after a language switch.
                this.lblSearch.Text = SelriVel.Tools.SearchUI.ResourceFetcher.GetString("PREDEFINED_SEARCH_USERCONTROL_LABEL_SEARCH");
                lblStopSearch.Text = SelriVel.Tools.SearchUI.ResourceFetcher.GetString("PREDEFINED_SEARCH_USERCONTROL_LABEL_STOP");
                lblNote.Text = SelriVel.Tools.SearchUI.ResourceFetcher.GetString("ADVANCE_SEARCHUSERCONTROL_LABEL_NOTE");
                // Reapplied after the text is set, so the note is italic even if the label's font
                // was replaced.
                SetDefaultFontStyleToLableNote();
                // Adds the initial filter rows; ResetValues calls the same method after clearing
                // the panel.
                m_AdvanceSearchPresenter.AddDefaultFilters();
                // Keeps the one-pixel divider as wide as the control; the Resize handler repeats
                // this for later size changes.
                this.pnlSeperator.Width = this.Width;
                this.toolTip1.SetToolTip(this.pict_Expansion, SelriVel.Tools.SearchUI.ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_MINMIZEQUERYBUILDER"));
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->OnLoad:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->OnLoad:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Callable from any thread: off the UI thread, it re-invokes itself through Invoke and
        /// returns, so the font is changed only on the thread that owns the label.
        /// </summary>
        private void SetDefaultFontStyleToLableNote()
        {
            const string METHOD_NAME = "SetDefaultFontStypeToLableNote";
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new NoParamDelegate(SetDefaultFontStyleToLableNote));
                    return;
                }

                // Builds a new font from the current one with the style set to Italic alone, so
                // any bold or underline on the label is replaced rather than added to.
                lblNote.Font = new Font(lblNote.Font, System.Drawing.FontStyle.Italic);
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->" + METHOD_NAME + ":: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->" + METHOD_NAME + ":: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Hands previously saved filters to the presenter; when the presenter is null, nothing is
        /// loaded and nothing is logged.
        /// </summary>
        public void LoadGivenFilters(ArrayList QueryBuilders)
        {
            try
            {
                if (m_AdvanceSearchPresenter != null)
                {
                    m_AdvanceSearchPresenter.LoadGivenFilters(QueryBuilders);
                }
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->LoadGivenFilters:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->LoadGivenFilters:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Returns the builder to its initial state: existing rows are removed, the default rows
        /// are added again and the cached dynamic filter details are dropped.
        /// </summary>
        public void ResetValues()
        {
            try
            {
                // Checks InvokeRequired on the flow panel, because that panel holds the rows that
                // are cleared below; the call is marshalled back to its owning thread.
                if (this.flowLayoutPnl_AdvanceSearch.InvokeRequired)
                {
                    this.flowLayoutPnl_AdvanceSearch.Invoke(new NoParamDelegate(ResetValues));
                    return;
                }
                if (flowLayoutPnl_AdvanceSearch.Controls.Count > 0)
                {
                    // Clearing first means the default rows added next are not appended after the
                    // old criteria.
                    flowLayoutPnl_AdvanceSearch.Controls.Clear();
                }
                m_AdvanceSearchPresenter.AddDefaultFilters();
                // Cleared after AddDefaultFilters, so any details that call may have cached are
                // discarded as well.
                m_AdvanceSearchPresenter.m_DynamicFilterDetails = null;
                SetDefaultFontStyleToLableNote();
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->ResetValues:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->ResetValues:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Returns null both when the presenter is missing and when the presenter throws; the two
        /// cases are told apart only by the log entry.
        /// </summary>
        public ArrayList GetDynamicFilterDetails()
        {
            try
            {
                if (m_AdvanceSearchPresenter != null)
                {
                    return m_AdvanceSearchPresenter.GetDynamicFilterDetails();
                }
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->GetDynamicFilterDetails:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->GetDynamicFilterDetails:: StackTrace:'" + exp.StackTrace + "'");
            }
            return null;
        }

        private void pictureBox_AddCriteria_Click(object sender, EventArgs e)
        {
            try
            {
                AddCriteriaClicked();
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->pictureBox_AddCriteria_Click:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->pictureBox_AddCriteria_Click:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        public void RemoveAllFilters()
        {
            try
            {
               if(m_AdvanceSearchPresenter!=null)
                {
                    m_AdvanceSearchPresenter.RemoveAllFilters();
                }
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->RemoveAllFilters:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->RemoveAllFilters:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Asks the presenter to build and append one more criterion row; it has no try/catch, so
        /// callers supply their own logging.
        /// </summary>
        private void AddCriteriaClicked()
        {
            m_AdvanceSearchPresenter.CreateAndAddFilterControls();
        }

        private void pnl_AddCriteria_Click(object sender, EventArgs e)
        {
            try
            {
                AddCriteriaClicked();
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->pnl_AddCriteria_Click:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->pnl_AddCriteria_Click:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        #region MAIN_PANEL_START_SEARCH_HIGHLIGHTING
        private void pnlStartSearch_MouseHover(object sender, EventArgs e)
        {
        }

        private void pnlStartSearch_MouseEnter(object sender, EventArgs e)
        {
        }

        private void pnlStartSearch_MouseLeave(object sender, EventArgs e)
        {
        }

        private void pict_Search_MouseHover(object sender, EventArgs e)
        {
            HighlightStartSearchPanel();
        }

        private void pict_Search_MouseLeave(object sender, EventArgs e)
        {
            UnHighlightStartSearchPanel();
        }

        private void lblStartSearch_MouseHover(object sender, EventArgs e)
        {
        }

        private void lblStartSearch_MouseLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unlike the other add-criteria handlers, this one has no try/catch, so an exception from
        /// the presenter reaches the caller.
        /// </summary>
        private void lblAddCriteria_Click(object sender, EventArgs e)
        {
            AddCriteriaClicked();
        }

        #endregion

        private void pnlStartSearch_MouseHover_1(object sender, EventArgs e)
        {
            HighlightStartSearchPanel();
        }

        /// <summary>
        /// Colors the whole Search panel with the presenter's highlighting color; the panel, its
        /// icon and its label each hook hover and leave, because a pointer over a child control
        /// does not count as over the panel.
        /// </summary>
        private void HighlightStartSearchPanel()
        {
            try
            {
                this.pnlStartSearch.BackColor = this.m_AdvanceSearchPresenter.m_ControlHighlightingColor;
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->HighlightStartSearchPanel:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->HighlightStartSearchPanel:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Transparent lets the control's own BackColor show through, so the panel looks as it did
        /// before the hover.
        /// </summary>
        private void UnHighlightStartSearchPanel()
        {
            try
            {
                this.pnlStartSearch.BackColor = System.Drawing.Color.Transparent;
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->UnHighlightStartSearchPanel:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->UnHighlightStartSearchPanel:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        private void pnlStartSearch_MouseLeave_1(object sender, EventArgs e)
        {
            UnHighlightStartSearchPanel();
        }

        private void lblSearch_MouseHover(object sender, EventArgs e)
        {
            HighlightStartSearchPanel();
        }

        private void lblSearch_MouseLeave(object sender, EventArgs e)
        {
            UnHighlightStartSearchPanel();
        }

        private void pnl_StopSearch_MouseHover(object sender, EventArgs e)
        {
            HighlightStopSearchPanel();
        }

        /// <summary>
        /// Same pattern as the Search panel, applied to the Stop panel and its button and label.
        /// </summary>
        private void HighlightStopSearchPanel()
        {
            try
            {
                this.pnl_StopSearch.BackColor = this.m_AdvanceSearchPresenter.m_ControlHighlightingColor;
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->HighlightStopSearchPanel:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->HighlightStopSearchPanel:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        private void UnHighlightStopSearchPanel()
        {
            try
            {
                this.pnl_StopSearch.BackColor = System.Drawing.Color.Transparent;
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->UnHighlightStopSearchPanel:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->UnHighlightStopSearchPanel:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        private void pnl_StopSearch_MouseLeave(object sender, EventArgs e)
        {
            UnHighlightStopSearchPanel();
        }

        private void pict_StopSearch_MouseHover(object sender, EventArgs e)
        {
            HighlightStopSearchPanel();
        }

        private void pict_StopSearch_MouseLeave(object sender, EventArgs e)
        {
            UnHighlightStopSearchPanel();
        }

        private void lblStopSearch_MouseHover(object sender, EventArgs e)
        {
            HighlightStopSearchPanel();
        }

        private void lblStopSearch_MouseLeave(object sender, EventArgs e)
        {
            UnHighlightStopSearchPanel();
        }

        /// <summary>
        /// Keeps the divider line across the full width after each size change.
        /// </summary>
        private void AdvanceSearch_Resize(object sender, EventArgs e)
        {
            try
            {
                this.pnlSeperator.Width = this.Width;
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->AdvanceSearch_Resize:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->AdvanceSearch_Resize:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Shared by the Search panel, its icon and its label. When validation fails, an alert is
        /// shown and nothing else changes, so the Search panel stays visible.
        /// </summary>
        private void StartSearchClicked()
        {
            try
            {
                // Validate returns false when the presenter throws as well, so an error during
                // validation also shows the alert.
                if(!Validate())
                {
                    m_AdvanceSearchPresenter.UtilShowAlert(MessageClass.UTIL_MSG_ENTER_ALL_DETAILS, Choice.OK, IconType.exclamination);
                    return;
                }
                // The panels are swapped before the host is notified, so the Stop panel appears
                // even when no StartSearchClickedEvent handler is attached.
                EnableOrDisableControlsOnStartSearch();
                if (StartSearchClickedEvent != null)
                {
                    if (m_AdvanceSearchPresenter != null)
                    {
                        // Cached details are cleared only when a host handler exists, so the
                        // presenter rebuilds them from the current rows for this search.
                        m_AdvanceSearchPresenter.m_DynamicFilterDetails = null;
                    }
                    StartSearchClickedEvent();
                }
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->StartSearchClicked:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->StartSearchClicked:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Has no try/catch or null check, unlike most public members; presenter errors reach the
        /// caller.
        /// </summary>
        internal SearchUserControl.SearchDetails GetSearchDetails()
        {
            return m_AdvanceSearchPresenter.GetSearchDetailsObject();
        }

        /// <summary>
        /// Marshals to the UI thread when needed, then shows Stop in place of Search;
        /// SearchCompleted reverses both flags.
        /// </summary>
        private void EnableOrDisableControlsOnStartSearch()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new NoParamDelegate(EnableOrDisableControlsOnStartSearch));
                    return;
                }
                pnlStartSearch.Visible = false;
                pnl_StopSearch.Visible = true;
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->EnableOrDisableControlsOnStartSearch:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->EnableOrDisableControlsOnStartSearch:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Starts as false, so an exception from the presenter counts as invalid input, not as a
        /// pass.
        /// </summary>
        private bool Validate()
        {
            bool IsValid = false;
            try
            {
               IsValid=m_AdvanceSearchPresenter.Validate();
               
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->Validate:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->Validate:: StackTrace:'" + exp.StackTrace + "'");
            }
            return IsValid;
        }

        /// <summary>
        /// Re-reads the same resource keys as OnLoad, then lets the presenter relabel its own rows;
        /// when the presenter is null, the labels are also left untouched and the case is only
        /// logged.
        /// </summary>
        public void ChangeLanguage()
        {
            try
            {
                if (m_AdvanceSearchPresenter != null)
                {
                    this.lblSearch.Text = SelriVel.Tools.SearchUI.ResourceFetcher.GetString("PREDEFINED_SEARCH_USERCONTROL_LABEL_SEARCH");
                    lblStopSearch.Text = SelriVel.Tools.SearchUI.ResourceFetcher.GetString("PREDEFINED_SEARCH_USERCONTROL_LABEL_STOP");
                    lblNote.Text = SelriVel.Tools.SearchUI.ResourceFetcher.GetString("ADVANCE_SEARCHUSERCONTROL_LABEL_NOTE");
                    SetDefaultFontStyleToLableNote();
                    m_AdvanceSearchPresenter.ChangeLanguage();
                }
                else
                {
                    MessageClass.m_objLogFile.Error("AdvanceSearch->ChangeLanguage:: Message:'" + "Presenter object is null." + "'");
                }
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->ChangeLanguage:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->ChangeLanguage:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        private void pict_Search_Click(object sender, EventArgs e)
        {
            StartSearchClicked();
        }

        private void lblSearch_ClientSizeChanged(object sender, EventArgs e)
        {
        }

        private void lblSearch_Click(object sender, EventArgs e)
        {
            StartSearchClicked();
        }

        private void pnlStartSearch_Click(object sender, EventArgs e)
        {
            StartSearchClicked();
        }

        /// <summary>
        /// The host calls this when a search finishes, possibly from a worker thread; Invoke brings
        /// it back to the UI thread before the panels are swapped back.
        /// </summary>
        public void SearchCompleted()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new NoParamDelegate(SearchCompleted));
                    return;
                }
                pnl_StopSearch.Visible = false;
                pnlStartSearch.Visible = true;
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->SearchCompleted:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->SearchCompleted:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Toggles the filter area, using the button's Tag string as the state; the designer starts
        /// it as "Expanded" with the minimize image.
        /// </summary>
        private void pict_Expansion_Click(object sender, EventArgs e)
        {
            try
            {
                if (pict_Expansion.Tag == "Expanded")
                {
                    // Collapsing removes the filter panel from the table instead of hiding it, so
                    // the table shrinks to the fixed 36-pixel header row.
                    tableLayoutPnl_AdvanceSearch.Controls.Remove(pnlDynamicControl);
                    tableLayoutPnl_AdvanceSearch.Update();
                    tableLayoutPnl_AdvanceSearch.Refresh();

                    ISearchUI Owner = this.Parent.Parent.Parent as ISearchUI;
                    UserControl advaceSearchUC = this.Parent.Parent as UserControl;

                    if (ControlUnExpandedEvent != null)
                    {
                        // The host receives the fixed height 9 and is expected to resize around
                        // it; this control does not change its own Height here.
                        ControlUnExpandedEvent(m_Control_UnExpansionHeight);
                    }

                    this.toolTip1.SetToolTip(sender as Control, SelriVel.Tools.SearchUI.ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_EXPANDQUERYBUILDER"));
                    pict_Expansion.Tag = "UnExpanded";
                    pict_Expansion.Image = global::SelriVel.Tools.SearchUI.Properties.Resources.expandPanel;
                }
                else
                {
                    // Re-adds the filter panel at column 0, row 1; the host then learns of the
                    // change through ControlExpandedEvent, which carries no height.
                    tableLayoutPnl_AdvanceSearch.Controls.Add(pnlDynamicControl, 0, 1);
                    tableLayoutPnl_AdvanceSearch.Update();
                    tableLayoutPnl_AdvanceSearch.Refresh();

                    pict_Expansion.Tag = "Expanded";
                    pict_Expansion.Image = global::SelriVel.Tools.SearchUI.Properties.Resources.MinimizePanel;
                    this.toolTip1.SetToolTip(sender as Control, SelriVel.Tools.SearchUI.ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_MINMIZEQUERYBUILDER"));
                    if (ControlExpandedEvent != null)
                    {
                        ControlExpandedEvent();
                    }
                }
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->pict_Expansion_Click:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->pict_Expansion_Click:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// RegexFieldNames is set to null before the presenter call, so if the presenter throws,
        /// the caller gets a null list and a null out value.
        /// </summary>
        public System.Collections.ArrayList GenerateQueryBuilderClass(out List<string> RegexFieldNames)
        {
            System.Collections.ArrayList arrayList = null;
            RegexFieldNames = null;
            try
            {
                arrayList = m_AdvanceSearchPresenter.GenerateQueryBuilderClass(out RegexFieldNames);
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->GenerateQueryBuilderClass:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->GenerateQueryBuilderClass:: StackTrace:'" + exp.StackTrace + "'");
            }
            return arrayList;
        }

        /// <summary>
        /// Without a try/catch here, presenter exceptions reach the caller; the result is null only
        /// when the presenter is missing.
        /// </summary>
        public List<string> GetRegexFieldNames()
        {
            if (m_AdvanceSearchPresenter != null)
            {
                return m_AdvanceSearchPresenter.GetRegexFieldNames();
            }
            return null;
        }

        public void SetRegexColNames(List<string> RegexColNames)
        {
            const string METHOD_NAME = "SetRegexColNames";
            try
            {
                if (m_AdvanceSearchPresenter != null)
                {
                    m_AdvanceSearchPresenter.SetRegexColNames(RegexColNames);
                }
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->" + METHOD_NAME + ":: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->" + METHOD_NAME + ":: StackTrace:'" + exp.StackTrace + "'");
            }
            finally
            {
                RegexColNames = null;
            }
        }
        /// <summary>Set the Color of the surface</summary>
        /// <param name="p_Color">Color of the Surface</param>
        public void SetColor(System.Drawing.Color p_Color)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    // Passes p_Color through Invoke, so the same color is applied on the UI
                    // thread.
                    this.Invoke(new SetColorDelegate(SetColor), p_Color);
                    return;
                }
                // The body takes the argument, while the header keeps the stored
                // m_ControlBackColor, so the header can stay a different color from the rest.
                this.BackColor = p_Color;
                this.pnl_Header.BackColor = m_ControlBackColor;
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->SetColor:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->SetColor:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        /// <summary>
        /// Reads a control's height on its owning thread, re-invoking itself through Invoke when
        /// called from another thread; a null control or an exception yields this control's own
        /// Height instead.
        /// </summary>
        private int GetControlHeight(Control control)
        {
            try
            {
                if (control != null)
                {
                    if (control.InvokeRequired)
                    {
                        return (int)control.Invoke(new GetControlHeightDeleagte(GetControlHeight), control);
                    }
                    else
                    {
                        return control.Height;
                    }
                }
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->GetControlHeight:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->GetControlHeight:: StackTrace:'" + exp.StackTrace + "'");
            }
            return this.Height;
        }

        private void pnl_StopSearch_Click(object sender, EventArgs e)
        {
            StopSearchClicked();
        }

        /// <summary>
        /// Only notifies the host; the host ends the search and calls SearchCompleted to restore
        /// the Search panel, so this method changes no visibility itself.
        /// </summary>
        private void StopSearchClicked()
        {
            try
            {
                if (StopSearchClickedEvent != null)
                {
                    StopSearchClickedEvent();
                }
            }
            catch (Exception exp)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearch->StopSearchClicked:: Message:'" + exp.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearch->StopSearchClicked:: StackTrace:'" + exp.StackTrace + "'");
            }
        }

        private void pict_StopSearch_Click(object sender, EventArgs e)
        {
            StopSearchClicked();
        }

        private void lblStopSearch_Click(object sender, EventArgs e)
        {
            StopSearchClicked();
        }

        private void pnl_Header_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Used for self-reinvocation through Invoke by the parameterless UI methods such as
        /// ResetValues and SearchCompleted.
        /// </summary>
        private delegate void NoParamDelegate();

        private delegate void SetColorDelegate(Color p_Color);

        /// <summary>
        /// One criterion row as a serializable value: messaging item type, field name, regex
        /// template, entered text, the conjunction string and the folder filters it applies to.
        /// </summary>
        [Serializable]
        public class DynamicFilterDetails
        {
            public MessagingItemType objMessagingItemType;
            public string FieldName;
            public string RegexTemplate;
            public string Text;
            public string Conjunction;
            /// <summary>
            /// The folders for this row, in the same list type that the host returns through
            /// GetSearchFolderIDsEvent.
            /// </summary>
            public List<PrinoVex.ISearch.ISearch.Filter> FolderFilters;
        }

        private delegate int GetControlHeightDeleagte(Control control);
    }
}
