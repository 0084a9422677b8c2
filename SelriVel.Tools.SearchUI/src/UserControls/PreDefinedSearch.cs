/*
 * Shows a two-level picker for predefined searches, a category combo box and a template combo box,
 * above a footer with Search and Stop controls. On Load the presenter fills the category list and
 * the first item of each list is selected; each category change has the presenter refill the
 * template list for that category and reselect its first entry. The
 * m_SelectedIndexChangedProgramatically flag separates selections made by code from those made by
 * the user, so only user changes recolour the control and notify the parent. A search click swaps
 * the footer panels, stores the current selection in m_PreDefinedFilterDetails and raises
 * StartSearchClickedEvent; SearchCompleted swaps the panels back. Methods that change the UI
 * marshal to the UI thread through Invoke when called from another thread, and most catch and log
 * every exception instead of rethrowing it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelriVel.Tools.SearchUI.Classes;
using System.Collections.Generic;

namespace SelriVel.Tools.SearchUI.UserControls
{
    public partial class PreDefinedSearch : UserControl
    {
        private const string CLASS_NAME = "PreDefinedSearch";
        /// <summary>
        /// Resting back colour, applied on Load. SetColor and SetColorToControl also always paint
        /// the footer with it, so the footer keeps this colour while the rest of the control is
        /// highlighted.
        /// </summary>
        private Color m_ControlBackColor;
        /// <summary>
        /// Colour applied when the user changes either combo box. The host can replace it through
        /// ControlHighlightingColor before any selection is made.
        /// </summary>
        private Color m_ControlHighlightingColor;
        /// <summary>
        /// Set to true only around code-driven SelectedItem assignments. SelectedIndexChanged runs
        /// synchronously inside that assignment, so the handlers see the flag and skip highlighting
        /// and the parent notification. It must be reset to false afterwards, or later user changes
        /// would no longer highlight the control.
        /// </summary>
        private bool m_SelectedIndexChangedProgramatically;
        /// <summary>
        /// Created in the constructor with this control. It fills both combo boxes, builds the
        /// query and holds m_searchFields, which GetSearchDetailsObject reads.
        /// </summary>
        private SelriVel.Tools.SearchUI.Classes.PreDefinedSearchPresenter m_PreDefinedSearchPresenter;
        /// <summary>
        /// Snapshot that SaveFilters replaces on every search click. It stays null until the first
        /// search and is returned as-is by GetPreDefinedFilterDetails.
        /// </summary>
        private PreDefinedFilterDetails m_PreDefinedFilterDetails;

        /// <summary>
        /// Raised by btnSearch_Click after the footer swap and after the filter snapshot is stored.
        /// </summary>
        public event StartSearchClickedDeleagte StartSearchClickedEvent;
        /// <summary>
        /// Raised by btnStopCurrentSearch_Click, which the Stop progress button, the Stop label and
        /// the Stop panel all forward to.
        /// </summary>
        public event StopSearchClickedDelegate StopSearchClickedEvent;
        /// <summary>
        /// Raised only after a user-driven selection change, once this control has already
        /// recoloured itself.
        /// </summary>
        public event SetHighlightingColorToParentControlDelegate SetHighlightingColorToParentControlEvent;
        /// <summary>
        /// SaveFilters asks this for the folder filters to store. With no handler, FolderIDs stays
        /// null in the snapshot.
        /// </summary>
        public event GetSearchFolderIdsForPreDefinedSearchDelegate GetSearchFolderIdsForPreDefinedSearchEvent;
        /// <summary>
        /// Target of the presenter's field-name request, which is relayed through
        /// m_PreDefinedSearchPresenter_GetFieldNamesToSearchInEvent.
        /// </summary>
        public event GetFieldsToSearchInDelegate GetFieldsToSearchInEvent;

        /// <summary>
        /// Serializable record of one search selection. Category and SubCategory hold
        /// ComboBoxItem.ItemName values, not display text, because LoadGivenFilters matches on
        /// ItemName when it restores them.
        /// </summary>
        [Serializable]
        public class PreDefinedFilterDetails
        {
            public string Category;
            public string SubCategory;
            public List<PrinoVex.ISearch.ISearch.Filter> FolderIDs;
        }

        /// <summary>
        /// Handler signature for GetFieldsToSearchInEvent: receives the expression details and
        /// returns the field names to search in.
        /// </summary>
        public delegate List<string> GetFieldsToSearchInDelegate(RegularExpressionDetails p_ExpressionDetails);
        /// <summary>
        /// Handler signature for GetSearchFolderIdsForPreDefinedSearchEvent: supplies the folder
        /// filters that go into the saved snapshot.
        /// </summary>
        public delegate List<PrinoVex.ISearch.ISearch.Filter> GetSearchFolderIdsForPreDefinedSearchDelegate();

        /// <summary>
        /// Plain accessor. Setting it after Load does not repaint the control; the new value takes
        /// effect on the next SetColor or SetColorToControl call, which paints the footer with it.
        /// </summary>
        public Color ControlBackColor
        {
            get { return m_ControlBackColor; }
            set { m_ControlBackColor = value; }
        }

        public Color ControlHighlightingColor
        {
            get { return m_ControlHighlightingColor; }
            set { m_ControlHighlightingColor = value; }
        }

        /// <summary>
        /// Reloads the four label texts from resources, for use after the UI language has changed.
        /// </summary>
        public void ChangeLanguage()
        {
            try
            {
                this.initializeLocalStrings();
            }
            catch(Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->ChangeLanguage:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->ChangeLanguage:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        /// <summary>
        /// InitializeComponent has to run first, because both the presenter and
        /// initializeLocalStrings work with the controls it creates. Any failure is logged and
        /// swallowed, which can leave the control only partly set up.
        /// </summary>
        public PreDefinedSearch()
        {
            try
            {
                InitializeComponent();
                // Call to Create Presenter
                m_PreDefinedSearchPresenter = new SelriVel.Tools.SearchUI.Classes.PreDefinedSearchPresenter(this);
                
                // Connects the presenter's field-name request to the relay method, so the host
                // answers it through GetFieldsToSearchInEvent.
                m_PreDefinedSearchPresenter.GetFieldNamesToSearchInEvent += new PreDefinedSearchPresenter.GetFieldNamesToSearchInDelegate(m_PreDefinedSearchPresenter_GetFieldNamesToSearchInEvent);
                
                // Initialize the Basic Colors
                m_ControlBackColor = System.Drawing.Color.FromArgb(227, 239, 255);
                // Default resting and highlight colours as RGB values; the host may override both
                // through the properties before Load applies them.
                m_ControlHighlightingColor = System.Drawing.Color.FromArgb(250, 209, 135); 
                // Replaces the label texts set in the designer with localized resource strings.
                this.initializeLocalStrings();
            }
            catch(Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->PreDefinedSearch:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->PreDefinedSearch:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        /// <summary>
        /// Passes the request on to the host's GetFieldsToSearchInEvent handler and returns its
        /// list, or returns null when no handler is attached.
        /// </summary>
        private List<string> m_PreDefinedSearchPresenter_GetFieldNamesToSearchInEvent(RegularExpressionDetails regularExpressionDetails)
        {
            if (GetFieldsToSearchInEvent != null)
            {
                return GetFieldsToSearchInEvent(regularExpressionDetails);
            }
            return null;
        }

        /// <summary>
        /// The labels are set in order inside a single try block. If one lookup throws, the labels
        /// after it keep their previous text; for example, a failure on the category key leaves
        /// Search and Stop unchanged.
        /// </summary>
        private void initializeLocalStrings()
        {
            try
            {
                this.lblExpression.Text = ResourceFetcher.GetString("PREDEFINED_SEARCH_USERCONTROL_LABEL_SUBCATEGORY");
                this.lblSelectCategory.Text = ResourceFetcher.GetString("PREDEFINED_SEARCH_USERCONTROL_LABEL_CATEGORY");
                this.lblSearch.Text = ResourceFetcher.GetString("PREDEFINED_SEARCH_USERCONTROL_LABEL_SEARCH");
                this.lblStop.Text = ResourceFetcher.GetString("PREDEFINED_SEARCH_USERCONTROL_LABEL_STOP");
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->initializeLocalStrings:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->initializeLocalStrings:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        /// <summary>
        /// The presenter fills the categories before the defaults are chosen, so
        /// SelectDefaultItemsOfComboBox has items to pick from.
        /// </summary>
        private void PreDefinedSearch_Load(object sender, EventArgs e)
        {
            try
            {
                this.BackColor = this.m_ControlBackColor;
                m_PreDefinedSearchPresenter.FillComboBoxWithCategories(ref this.comboBox_Category);
                // Select The First Item In This Combo Box
                SelectDefaultItemsOfComboBox();
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->PreDefinedSearch_Load:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->PreDefinedSearch_Load:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        /// <summary>
        /// The category default must be set before the template default. Selecting a category has
        /// the presenter refill the template list, and picking a template before that refill would
        /// select an item that is then replaced.
        /// </summary>
        private void SelectDefaultItemsOfComboBox()
        {
            try
            {
                this.SetDefaultItemsOfCategoryComboBox();
                this.SetDefaultItemsOfTemplateComboBox();
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SelectDefaultItemsOfComboBox:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SelectDefaultItemsOfComboBox:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        /// <summary>
        /// With an empty list nothing is selected and no change event fires.
        /// </summary>
        private void SetDefaultItemsOfTemplateComboBox()
        {
            if (this.comboBox_ExpressionTemplate.Items.Count > 0)
            {
                m_SelectedIndexChangedProgramatically = true;
                // SelectedIndexChanged fires here only if the index actually changes; if item 0 is
                // already selected, nothing is raised.
                this.comboBox_ExpressionTemplate.SelectedItem = this.comboBox_ExpressionTemplate.Items[0];
                m_SelectedIndexChangedProgramatically = false;
            }
        }

        private void SetDefaultItemsOfCategoryComboBox()
        {
            // Same guard pattern as the template combo box. A change here runs
            // comboBox_Category_SelectedIndexChanged, which refills the templates while the flag
            // is still set.
            if (this.comboBox_Category.Items.Count > 0)
            {
                m_SelectedIndexChangedProgramatically = true;
                this.comboBox_Category.SelectedItem = this.comboBox_Category.Items[0];
                m_SelectedIndexChangedProgramatically = false;
            }
        }

        /// <summary>
        /// Hands query building to the presenter. Returns null if the presenter throws, because the
        /// exception is logged rather than rethrown.
        /// </summary>
        public QueryBuilderClass GenerateQueryBuilderClass()
        {
            QueryBuilderClass m_QueryBuilderClass = null;
            try
            {
                m_QueryBuilderClass = m_PreDefinedSearchPresenter.GenerateQueryBuilderClass();
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->GenerateQueryBuilderClass:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->GenerateQueryBuilderClass:: StackTrace:'" + ex.StackTrace + "'");
            }
            return m_QueryBuilderClass;
        }

        /// <summary>
        /// Restores the first item in both lists with the programmatic flag set, so no highlighting
        /// happens. The current back colour is left as it is.
        /// </summary>
        public void ResetValues()
        {
            try
            {
                if (this.InvokeRequired)
                    this.Invoke((NoParamDelegate)ResetValues);
                else
                {
                    // Select The First Item In This Combo Box
                    SelectDefaultItemsOfComboBox();
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->ResetValues:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->ResetValues:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        /// <summary>
        /// Loads the Given Filters
        /// </summary>
        /// <param name="Filters">
        ///     Arraylist of Filters of Type 'PreDefinedFilterDetails'
        /// </param>
        public void LoadGivenFilters(ArrayList Filters)
        {
            try
            {
                // The entries are applied in order, so when the list holds several entries the
                // last one decides the final selection. Each entry must be a
                // PreDefinedFilterDetails; otherwise the cast throws, the error is logged and the
                // remaining entries are skipped.
                if (Filters != null &&
                    Filters.Count > 0)
                {
                    foreach (PreDefinedSearch.PreDefinedFilterDetails PreDefinedSearchFilterDetails in Filters)
                    {
                        // Fill The Source
                        this.SetValueToControl(this.comboBox_Category, PreDefinedSearchFilterDetails.Category);
                        // The category is set before the subcategory, because a category change
                        // refills the template list and selects its first entry. These assignments
                        // are not flagged as programmatic, so any change they cause highlights the
                        // control and notifies the parent.
                        this.SetValueToControl(this.comboBox_ExpressionTemplate, PreDefinedSearchFilterDetails.SubCategory);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->LoadGivenFilters:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->LoadGivenFilters:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        public delegate void SetValueToControlDelegate(Control control, object val);
        /// <summary>
        /// Handles only controls whose runtime type name is exactly "ComboBox", and stops at the
        /// first item whose ItemName equals the value converted to text. If nothing matches, the
        /// current selection is kept. Every item has to be a ComboBoxItem for the cast to succeed.
        /// </summary>
        private void SetValueToControl(Control control, object val)
        {
            try
            {
                // The control passed in is a child of this control, so both are marshalled to the
                // same UI thread.
                if (control.InvokeRequired)
                    this.Invoke(new SetValueToControlDelegate(SetValueToControl), new object[] { (object)control, val });
                else
                {
                    // Get The Type and Cast Accordingly
                    switch (control.GetType().Name)
                    {
                        case "ComboBox":
                            {
                                ComboBox cmbBox = (ComboBox)control;
                                if (cmbBox.Items.Count > 0)
                                {
                                    for (int i = 0; i < cmbBox.Items.Count; i++)
                                    {
                                        if (((ComboBoxItem)cmbBox.Items[i]).ItemName == Convert.ToString(val))
                                        {
                                            cmbBox.SelectedItem = cmbBox.Items[i];
                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SetValueToControl:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SetValueToControl:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        private delegate void SetColorDelegate(Color p_Color);

        /// <summary>
        /// Colours the whole control with the given colour but puts the footer back to
        /// m_ControlBackColor. For example, SetColor(White) gives a white body with the footer
        /// still in the resting colour.
        /// </summary>
        public void SetColor(Color p_Color)
        {
            try
            {
                if (this.InvokeRequired)
                    this.Invoke(new SetColorDelegate(SetColor), new object[] { (object)p_Color });
                else
                {
                    this.BackColor = p_Color;
                    this.pnlFooter.BackColor = this.m_ControlBackColor;
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SetColor:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SetColor:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        private void comboBox_Category_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The presenter refills the template list using the ItemName of the selected
                // category. If no category is selected, the cast yields null and reading ItemName
                // throws; the catch below logs it.
                m_PreDefinedSearchPresenter.FillComboBoxWithCategoryTempates(((ComboBoxItem)this.comboBox_Category.SelectedItem).ItemName, ref this.comboBox_ExpressionTemplate);
                
                // Only a user change highlights the control. During Load or ResetValues the flag
                // is set, so the parent is not notified.
                if (!m_SelectedIndexChangedProgramatically)
                {
                    this.SetColorToControl(m_ControlHighlightingColor);
                    if (SetHighlightingColorToParentControlEvent != null)
                        SetHighlightingColorToParentControlEvent();
                }

                // Selects the first entry of the freshly filled template list. This helper sets
                // the flag, so it does not highlight the control a second time.
                SetDefaultItemsOfTemplateComboBox();
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->comboBox_Category_SelectedIndexChanged:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->comboBox_Category_SelectedIndexChanged:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        private delegate void SetColorToControlDelegate(Color color);

        /// <summary>
        /// Highlights the control body while the footer keeps the resting colour; called with the
        /// highlight colour from both combo box handlers.
        /// </summary>
        private void SetColorToControl(Color color)
        {
            try
            {
                if (this.InvokeRequired)
                    this.Invoke(new SetColorToControlDelegate(this.SetColorToControl), new object[] { (object)color });
                else
                {
                    this.BackColor = color;
                    this.pnlFooter.BackColor = this.m_ControlBackColor;
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SetColorToControl:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SetColorToControl:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        /// <summary>
        /// Event Handler Raised On button Click of Button Search
        /// </summary>
        /// <param name="sender">
        /// Sender Of The Event
        /// </param>
        /// <param name="e">
        /// Arguments
        /// </param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // The footer panels are swapped and the snapshot is stored before the event is
                // raised, so handlers of StartSearchClickedEvent can already read the new snapshot
                // through GetPreDefinedFilterDetails.
                ShowAndHideControlsOnStartSearch();
                SaveFilters();
                StartSearchClickedEvent();
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->btnSearch_Click:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->btnSearch_Click:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        /// <summary>
        /// Stretches the one-pixel separator to the current width of the control and repaints at
        /// once. The log messages use the resize handler's name.
        /// </summary>
        internal void ResizeSeperator()
        {
            string METHOD_NAME = "PreDefinedSearch_Resize";
            try
            {
                this.pnlSeperator.Width = this.Width;
                this.Refresh();
            }
            catch(Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->" + METHOD_NAME + ":: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->" + METHOD_NAME + ":: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        internal SearchUserControl.SearchDetails GetSearchDetails()
        {
            return GetSearchDetailsObject();
        }

        /// <summary>
        /// Builds one FieldDetails per presenter search field, keyed by DisplayName, each joined
        /// with OR. It returns null when the presenter has no fields or when something throws.
        /// </summary>
        private SearchUserControl.SearchDetails GetSearchDetailsObject()
        {
            string METHOD_NAME = "GetSearchDetailsObject";
            SearchUserControl.SearchDetails m_SearchDetails = null;
            SearchUserControl.FieldDetails m_FieldDetails = null;
            try
            {
                if (m_PreDefinedSearchPresenter != null &&
                    m_PreDefinedSearchPresenter.m_searchFields != null &&
                    m_PreDefinedSearchPresenter.m_searchFields.Count > 0)
                {
                    m_SearchDetails = new SearchUserControl.SearchDetails();
                    m_SearchDetails.objDictFilterDetails = new Dictionary<string, SearchUserControl.FieldDetails>();
                    foreach (AdvanceSearchPresenter.SearchField objSearchField in m_PreDefinedSearchPresenter.m_searchFields)
                    {
                        m_FieldDetails = new SearchUserControl.FieldDetails();
                        // Uses the items' ToString text, unlike SaveFilters, which stores
                        // ItemName.
                        m_FieldDetails.Category = comboBox_Category.SelectedItem.ToString();
                        m_FieldDetails.SubCategory = comboBox_ExpressionTemplate.SelectedItem.ToString();
                        m_FieldDetails.FieldName = objSearchField.DisplayName;
                        m_FieldDetails.objConjunction = SearchUserControl.Conjunction.OR;

                        // When a DisplayName repeats, the first entry is kept. For example, fields
                        // Subject, Body and Subject produce two dictionary entries.
                        if (!m_SearchDetails.objDictFilterDetails.ContainsKey(objSearchField.DisplayName))
                        {
                            m_SearchDetails.objDictFilterDetails.Add(objSearchField.DisplayName, m_FieldDetails);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->" + METHOD_NAME + ":: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->" + METHOD_NAME + ":: StackTrace:'" + ex.StackTrace + "'");
            }
            finally
            {
                m_FieldDetails = null;
                METHOD_NAME = null;
            }
            return m_SearchDetails;
        }

        // this Method Is Called On Search-Button Click
        // this Method is to SaveFilter which in turn will be used to 
        // Remember the State And Load The Refine Search Filters
        public delegate void StartSearchClickedDeleagte();
        /// <summary>
        /// Builds a fresh snapshot each time and swaps it in only after it is complete.
        /// </summary>
        private void SaveFilters()
        {
            PreDefinedFilterDetails m_PreDefinedSearchDetails = null;
            try
            {
                if (this.InvokeRequired)
                    this.Invoke((NoParamDelegate)SaveFilters);
                else
                {
                    m_PreDefinedSearchDetails = new PreDefinedFilterDetails();
                    // If either combo box has no selection, the cast yields null and reading
                    // ItemName throws. The catch logs it, and the previous snapshot stays in
                    // place.
                    m_PreDefinedSearchDetails.Category = ((ComboBoxItem)this.comboBox_Category.SelectedItem).ItemName;
                    m_PreDefinedSearchDetails.SubCategory = ((ComboBoxItem)this.comboBox_ExpressionTemplate.SelectedItem).ItemName;
                    
                    // now save Field IDs
                    if (GetSearchFolderIdsForPreDefinedSearchEvent != null) 
                        m_PreDefinedSearchDetails.FolderIDs = GetSearchFolderIdsForPreDefinedSearchEvent();
                    
                    // now assign to member so this can be used to refine search filters session
                    m_PreDefinedFilterDetails = m_PreDefinedSearchDetails;
                }
            }
            catch(Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SaveFilters:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SaveFilters:: StackTrace:'" + ex.StackTrace + "'");
            }
            finally
            {
                m_PreDefinedSearchDetails = null;
            }
        }

        /// <summary>
        /// Returns the saved filter details (Category, SubCategory and Folder IDs)
        /// </summary>
        /// <returns>
        /// The saved filter details
        /// </returns>
        public PreDefinedFilterDetails GetPreDefinedFilterDetails()
        {
            try
            {
                // Returns the stored instance itself, so changes made by a caller affect the
                // snapshot held here.
                return m_PreDefinedFilterDetails;
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->GetPreDefinedFilterDetails:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->GetPreDefinedFilterDetails:: StackTrace:'" + ex.StackTrace + "'");
            }
            return null;
        }

        // this Method is delegate to toggle the visibility of controls
        // Normally the Search Button Is Visible and the Stop Button is 
        // not Visible on Startup
        // When Search Starts Then the Search is hidden and the Stop button is 
        // visible.
        // After the search has been completed, it will return back to its original state.
        private delegate void NoParamDelegate();
        /// <summary>
        /// Called on a search click: hides pnlSearch and shows pnlStop.
        /// </summary>
        private void ShowAndHideControlsOnStartSearch()
        {
            try
            {
                if (this.InvokeRequired)
                    this.Invoke((NoParamDelegate)ShowAndHideControlsOnStartSearch);
                else
                {
                    this.pnlSearch.Visible = false;
                    this.pnlStop.Visible = true;
                }
            }
            catch(Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->ShowAndHideControlsOnStartSearch:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->ShowAndHideControlsOnStartSearch:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        /// <summary>
        /// Reverses ShowAndHideControlsOnStartSearch, returning the footer to the state it has at
        /// start-up.
        /// </summary>
        public void SearchCompleted()
        {
            try
            {
                if (this.InvokeRequired)
                    this.Invoke((NoParamDelegate)SearchCompleted);
                else
                {
                    this.pnlStop.Visible = false;
                    this.pnlSearch.Visible = true;
                }
            }
            catch(Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SearchCompleted:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->SearchCompleted:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        private void HighlightPictBox(object sender)
        { }

        private  void UnHighlightPictBox(object sender)
        {}

        private void btnSearch_MouseHover(object sender, EventArgs e)
        {
            this.HighlightPictBox(sender);
        }

        private void btnSearch_MouseLeave(object sender, EventArgs e)
        {
            this.UnHighlightPictBox(sender);
        }

        private void btnStopCurrentSearch_MouseHover(object sender, EventArgs e)
        {
            this.HighlightPictBox(sender);
        }

        private void btnStopCurrentSearch_MouseLeave(object sender, EventArgs e)
        {
            this.UnHighlightPictBox(sender);
        }

        public delegate void StopSearchClickedDelegate();
        /// <summary>
        /// The event is raised only when a handler is attached; otherwise the click has no effect.
        /// </summary>
        private void btnStopCurrentSearch_Click(object sender, EventArgs e)
        {
            // Raise The Event To Stop The Search
            if (this.StopSearchClickedEvent != null)
                this.StopSearchClickedEvent();
        }

        /// <summary>
        /// Only highlights and notifies. Unlike the category handler, it neither refills nor
        /// reselects any list.
        /// </summary>
        private void comboBox_ExpressionTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!this.m_SelectedIndexChangedProgramatically)
                {
                    this.SetColorToControl(m_ControlHighlightingColor);
                    if (SetHighlightingColorToParentControlEvent != null)
                        SetHighlightingColorToParentControlEvent();
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearch->comboBox_ExpressionTemplate_SelectedIndexChanged:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearch->comboBox_ExpressionTemplate_SelectedIndexChanged:: StackTrace:'" + ex.StackTrace + "'");
            }
        }
        public delegate void SetHighlightingColorToParentControlDelegate();

        private void PreDefinedSearch_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clicking the Search label or the panel around it behaves the same as clicking the search
        /// button.
        /// </summary>
        private void lblSearch_Click(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        private void pnlSearch_Click(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        /// <summary>
        /// The progress button, the Stop label and the Stop panel all forward to one Stop handler.
        /// </summary>
        private void btnSearchProgress_Click(object sender, EventArgs e)
        {
            btnStopCurrentSearch_Click(sender, e);
        }

        private void lblStop_Click(object sender, EventArgs e)
        {
            btnStopCurrentSearch_Click(sender, e);
        }

        private void pnlStop_Click(object sender, EventArgs e)
        {
            btnStopCurrentSearch_Click(sender, e);
        }

        /// <summary>
        /// Keeps the separator as wide as the control after each resize.
        /// </summary>
        private void PreDefinedSearch_Resize(object sender, EventArgs e)
        {
            ResizeSeperator();
        }

        private void pnlFooter_Paint(object sender, PaintEventArgs e)
        {
        }

        private void tableLayout_PreDefinedSearch_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pnlSubCategoryComboBox_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pnlCategoryCombobox_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pnlSubCategory_Paint(object sender, PaintEventArgs e)
        {
        }

        private void lblExpression_Click(object sender, EventArgs e)
        {
        }

        private void pnlSelectCategory_Paint(object sender, PaintEventArgs e)
        {
        }

        private void lblSelectCategory_Click(object sender, EventArgs e)
        {
        }

        private void pnlPredeFined_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pnlSeperator_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pnlSearch_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pnlStop_Paint(object sender, PaintEventArgs e)
        {
        }
    }
}
