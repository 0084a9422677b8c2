/*
 * Provides a proximity-search panel whose Search button checks the input through the presenter,
 * locks the word box and distance field, and then raises StartSearchClickedEvent with no
 * arguments. The search itself runs elsewhere, and SearchCompleted undoes the lock from any
 * thread. AssignValuesControl pushes a saved query into both the controls and the presenter, while
 * GetSearchDetails and GenerateQueryBuilderClass read back only through the presenter. Clicks in
 * the panel tint it through SetColor. Most methods log and swallow their own exceptions, so
 * callers get null or false rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using SelriVel.Tools.SearchUI.Classes;

namespace SelriVel.Tools.SearchUI.UserControls
{
    /// <summary>
    /// Panel for a word-proximity search: a word list plus a distance (0 to 10000) between the
    /// words. Validation and query building are handed to ProximitySearchPresenter, which also
    /// holds the values restored from a saved query.
    /// </summary>
    public class ProximitySearch : UserControl
    {
        /// <summary>
        /// Passed to SearchUserControl.LogError to tag entries; the other methods build their log
        /// prefix from the literal "ProximitySearch-&gt;" instead.
        /// </summary>
        private const string CLASS_NAME = "ProximitySearch";
        /// <summary>
        /// Assigned once in the constructor and not replaced in this class, so every call below
        /// goes to the same presenter and its stored word list and distance.
        /// </summary>
        private ProximitySearchPresenter m_ProximitySearchPresenter;
        /// <summary>
        /// Set once in the constructor; both click handlers pass it to SetColor.
        /// </summary>
        Color m_ControlHighlightingColor;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayout_Proximity;
        private System.Windows.Forms.Button btnStopProximitySearch;
        private System.Windows.Forms.Label lblDistance;
        private System.Windows.Forms.Panel pnlDistanceLabel;
        private System.Windows.Forms.Panel pnlDistanceNumericControl;
        private System.Windows.Forms.Button btnSearch;
        /// <summary>
        /// Internal rather than private, so other code in the assembly can reach the word list and
        /// the distance directly. AssignValuesControl writes both of them here.
        /// </summary>
        internal System.Windows.Forms.TextBox textBox_ProximityGlobalSearch;
        internal System.Windows.Forms.NumericUpDown numericUpDown_Distance;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Panel pnlStopSearch;

        /// <summary>
        /// Carries no data; the query that was just validated is read back through
        /// GenerateQueryBuilderClass or GetSearchDetails.
        /// </summary>
        public event StartSearchClickedDelegate StartSearchClickedEvent;
        public event StopSearchClickedDelegate StopSearchClickedEvent;
        public delegate void StartSearchClickedDelegate();
        public delegate void StopSearchClickedDelegate();

        public ProximitySearch()
        {
            InitializeComponent();
            // Tint applied to the whole panel when the text box or the layout area is clicked,
            // marking it as the active search section.
            m_ControlHighlightingColor = Color.FromArgb(250, 209, 135);
            // Created after InitializeComponent because the presenter receives this control and
            // reads its child controls.
            m_ProximitySearchPresenter = new ProximitySearchPresenter(this);
        }

        /// <summary>
        /// Replaces the designer's default label text with the localized string. If the lookup
        /// throws, the error is logged and the designer text stays visible.
        /// </summary>
        internal void InitializeLocalStrings()
        {
            try
            {
                lblDistance.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_LABEL_DIST_BETW");
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "InitializeLocalStrings", ex);
            }
        }

        /// <summary>
        /// The delegate signatures must match the methods they wrap, because Control.Invoke calls
        /// them back on the UI thread with the given arguments.
        /// </summary>
        private delegate void NoParamDelegate();
        private delegate void SetColorDelegate(Color p_Color);

        /// <summary>
        /// Can be called from any thread. Off the UI thread it re-invokes itself synchronously
        /// through Invoke, so the colour is set before the call returns. The panels are coloured
        /// one by one because each one covers part of the control's own background.
        /// </summary>
        public void SetColor(Color p_Color)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    // If the control's handle has already been destroyed, Invoke throws, and the
                    // catch below only logs it.
                    this.Invoke(new SetColorDelegate(SetColor), p_Color);
                }
                else
                {
                    // The table layout is Transparent, so it shows this BackColor and needs no
                    // colour of its own. The four panels are not transparent, so each one is set
                    // separately.
                    this.BackColor = p_Color;
                    this.pnlTop.BackColor = p_Color;
                    this.pnlDistanceLabel.BackColor = p_Color;
                    this.pnlDistanceNumericControl.BackColor = p_Color;
                    this.pnlStopSearch.BackColor = p_Color;
                }
            }
            catch (Exception oEx)
            {
                MessageClass.m_objLogFile.Error("ProximitySearch->SetColor:: Message:'" + oEx.Message + "'");
                MessageClass.m_objLogFile.Error("ProximitySearch->SetColor:: StackTrace:'" + oEx.StackTrace + "'");
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            StartSearchClicked();
        }

        /// <summary>
        /// Order matters: input is validated first, so an invalid query leaves the controls
        /// editable and raises no event. The controls are locked before subscribers start the
        /// search, so the input cannot change while it runs.
        /// </summary>
        private void StartSearchClicked()
        {
            try
            {
                // A failure inside the presenter is logged by Validate and counts as invalid
                // input, so the search does not start.
                if (!Validate())
                    return;

                // Called after validation has passed, so a rejected query never hides the Search
                // button or disables the inputs.
                EnableOrDisableControlsOnStartSearch();

                // The null check covers the case where nothing has subscribed; the controls then
                // stay locked until SearchCompleted is called.
                if (StartSearchClickedEvent != null)
                    StartSearchClickedEvent();
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("ProximitySearch->StartSearchClicked:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("ProximitySearch->StartSearchClicked:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        /// <summary>
        /// Reverses the lock applied when the search started. It is meant to be called by whoever
        /// ran the search, possibly from a worker thread, so it marshals to the UI thread with
        /// Invoke.
        /// </summary>
        public void SearchCompleted()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new NoParamDelegate(SearchCompleted));
                }
                else
                {
                    // Together with the lines below, this is the inverse of
                    // EnableOrDisableControlsOnStartSearch: Search is shown again, and the word
                    // box and distance field become editable.
                    btnStopProximitySearch.Visible = false;
                    btnSearch.Visible = true;
                    textBox_ProximityGlobalSearch.Enabled = true;
                    numericUpDown_Distance.Enabled = true;
                }
            }
            catch (Exception oEx)
            {
                MessageClass.m_objLogFile.Error("ProximitySearch->SearchCompleted:: Message:'" + oEx.Message + "'");
                MessageClass.m_objLogFile.Error("ProximitySearch->SearchCompleted:: StackTrace:'" + oEx.StackTrace + "'");
            }
        }

        /// <summary>
        /// Hides Search and disables both inputs. When it is called from the button click it
        /// already runs on the UI thread, so the Invoke branch only serves callers on other
        /// threads.
        /// </summary>
        private void EnableOrDisableControlsOnStartSearch()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new NoParamDelegate(EnableOrDisableControlsOnStartSearch));
                }
                else
                {
                    btnSearch.Visible = false;
                    pnlStopSearch.Visible = true;
                    textBox_ProximityGlobalSearch.Enabled = false;
                    numericUpDown_Distance.Enabled = false;
                }
            }
            catch (Exception oEx)
            {
                MessageClass.m_objLogFile.Error("ProximitySearch->EnableOrDisableControlsOnStartSearch:: Message:'" + oEx.Message + "'");
                MessageClass.m_objLogFile.Error("ProximitySearch->EnableOrDisableControlsOnStartSearch:: StackTrace:'" + oEx.StackTrace + "'");
            }
        }

        /// <summary>
        /// Hides the Control.Validate() of the base class. Any exception is logged and returns
        /// false.
        /// </summary>
        private bool Validate()
        {
            // Starts as false, so an exception thrown by the presenter leaves the query counted as
            // invalid.
            bool retVal = false;

            try
            {
                retVal = m_ProximitySearchPresenter.Validate();
            }
            catch (Exception oEx)
            {
                MessageClass.m_objLogFile.Error("ProximitySearch->Validate:: Message:'" + oEx.Message + "'");
                MessageClass.m_objLogFile.Error("ProximitySearch->Validate:: StackTrace:'" + oEx.StackTrace + "'");
            }

            return retVal;
        }

        /// <summary>
        /// Returns null if the presenter throws. Callers have to handle a null query.
        /// </summary>
        public QueryBuilderClass GenerateQueryBuilderClass()
        {
            // Stays null when the presenter throws.
            QueryBuilderClass retVal = null;

            try
            {
                retVal = m_ProximitySearchPresenter.GenerateQueryBuilderClass();
            }
            catch (Exception oEx)
            {
                MessageClass.m_objLogFile.Error("ProximitySearch->GenerateQueryBuilderClass:: Message:'" + oEx.Message + "'");
                MessageClass.m_objLogFile.Error("ProximitySearch->GenerateQueryBuilderClass:: StackTrace:'" + oEx.StackTrace + "'");
            }

            return retVal;
        }

        /// <summary>
        /// Returns null unless the presenter holds a word list and a distance that is not negative.
        /// The result has a single "All" field joined with OR.
        /// </summary>
        internal SearchUserControl.SearchDetails GetSearchDetails()
        {
            return GetSearchDetailsObject();
        }

        private SearchUserControl.SearchDetails GetSearchDetailsObject()
        {
            string strMethodName = "GetSearchDetailsObject";
            SearchUserControl.SearchDetails retObj = null;
            SearchUserControl.FieldDetails oFieldDetails = null;

            try
            {
                // Reads only the presenter's fields, not the text box and numeric control, so it
                // reflects the last assigned or restored values.
                if (m_ProximitySearchPresenter != null &&
                    m_ProximitySearchPresenter.m_strWordList != null &&
                     m_ProximitySearchPresenter.m_strDistanceValue >= 0)
                {
                    retObj = new SearchUserControl.SearchDetails();
                    retObj.objDictFilterDetails = new Dictionary<string, SearchUserControl.FieldDetails>();

                    oFieldDetails = new SearchUserControl.FieldDetails();
                    oFieldDetails.FieldName = "All";
                    // Word list and distance are joined with one space. For example, a word list
                    // "alpha beta" with distance 5 gives the SearchString "alpha beta 5"; a
                    // distance of 0 still qualifies, giving "alpha beta 0".
                    oFieldDetails.SearchString = m_ProximitySearchPresenter.m_strWordList + " " + m_ProximitySearchPresenter.m_strDistanceValue.ToString();
                    oFieldDetails.objConjunction = SearchUserControl.Conjunction.OR;
                    // The dictionary is new and holds only this key, so Add cannot hit a
                    // duplicate.
                    retObj.objDictFilterDetails.Add("All", oFieldDetails);
                }
            }
            catch (Exception oEx)
            {
                MessageClass.m_objLogFile.Error("ProximitySearch->" + strMethodName + ":: Message:'" + oEx.Message + "'");
                MessageClass.m_objLogFile.Error("ProximitySearch->" + strMethodName + ":: StackTrace:'" + oEx.StackTrace + "'");
            }
            finally
            {
                oFieldDetails = null;
                strMethodName = null;
            }

            return retObj;
        }

        /// <summary>
        /// Restores a saved query into the controls and the presenter. Only filters under
        /// FilterType.None for each item type are read: Operand2 is the word list and Operand3 is
        /// the distance. If there are several, the last one wins.
        /// </summary>
        internal void AssignValuesControl(QueryBuilderClass p_objQueryBuilder)
        {
            // m_filtersFromUI is read before the try, so a null argument throws to the caller
            // instead of being logged here.
            string strMethodName = "AssignValuesControl";
            Dictionary<MessagingItemType,
                        Dictionary<FilterType, System.Collections.ArrayList>> objFilters = p_objQueryBuilder.m_filtersFromUI;

            try
            {
                foreach (KeyValuePair<MessagingItemType,
                        Dictionary<FilterType, System.Collections.ArrayList>> kvpItem in objFilters)
                {
                    // If any item type has no FilterType.None entry, the indexer throws, and the
                    // catch below ends the restore for every item type that follows.
                    foreach (object objFilter in kvpItem.Value[FilterType.None])
                    {
                        // The type test also excludes null entries. Anything that is not an
                        // ISearch Filter is skipped without changing any value.
                        if (objFilter != null && objFilter is PrinoVex.ISearch.ISearch.Filter)
                        {
                            PrinoVex.ISearch.ISearch.Filter objISearchFilter = objFilter as PrinoVex.ISearch.ISearch.Filter;
                            // The text box is set before the distance is converted. If that
                            // conversion or the range check throws, the box already shows the new
                            // words while the presenter keeps its old word list.
                            textBox_ProximityGlobalSearch.Text = objISearchFilter.Operand2;
                            // The numeric control accepts 0 to 10000. A distance outside that
                            // range throws before the presenter fields are set, so the presenter
                            // keeps its previous values.
                            numericUpDown_Distance.Value = Convert.ToDecimal(objISearchFilter.Operand3);
                            m_ProximitySearchPresenter.m_strWordList = objISearchFilter.Operand2;
                            m_ProximitySearchPresenter.m_strDistanceValue = Convert.ToDecimal(objISearchFilter.Operand3);
                        }
                    }
                }
            }
            catch (Exception oEx)
            {
                MessageClass.m_objLogFile.Error("ProximitySearch->" + strMethodName + ":: Message:'" + oEx.Message + "'");
                MessageClass.m_objLogFile.Error("ProximitySearch->" + strMethodName + ":: StackTrace:'" + oEx.StackTrace + "'");
            }
        }

        private void btnStopProximitySearch_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Both click handlers highlight the panel, so clicking anywhere in the search area marks
        /// it as active.
        /// </summary>
        private void textBox_ProximityGlobalSearch_Click(object sender, EventArgs e)
        {
            SetColor(m_ControlHighlightingColor);
        }

        private void tableLayout_Proximity_Click(object sender, EventArgs e)
        {
            SetColor(m_ControlHighlightingColor);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 3-column, 3-row table. The columns are 170 px for the label, the remaining
        /// width for the numeric field, and 50 px for the buttons. The rows are 40 px for the word
        /// box, which spans two columns, then 50 px, then a percent row. At the designed height of
        /// 90, 40 + 50 leaves 0 px for the last row. NumericUpDown keeps its default Minimum of 0,
        /// and Maximum is set to 10000, which gives the allowed distance range. Layout is suspended
        /// while children are added and resumed at the end, so the controls are arranged in one
        /// pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayout_Proximity = new System.Windows.Forms.TableLayoutPanel();
            this.textBox_ProximityGlobalSearch = new System.Windows.Forms.TextBox();
            this.pnlDistanceLabel = new System.Windows.Forms.Panel();
            this.lblDistance = new System.Windows.Forms.Label();
            this.pnlDistanceNumericControl = new System.Windows.Forms.Panel();
            this.numericUpDown_Distance = new System.Windows.Forms.NumericUpDown();
            this.btnStopProximitySearch = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pnlStopSearch = new System.Windows.Forms.Panel();
            this.tableLayout_Proximity.SuspendLayout();
            this.pnlDistanceLabel.SuspendLayout();
            this.pnlDistanceNumericControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Distance)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.pnlStopSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayout_Proximity
            // 
            this.tableLayout_Proximity.BackColor = System.Drawing.Color.Transparent;
            this.tableLayout_Proximity.ColumnCount = 3;
            this.tableLayout_Proximity.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 170F));
            this.tableLayout_Proximity.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout_Proximity.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayout_Proximity.Controls.Add(this.pnlDistanceNumericControl, 1, 1);
            this.tableLayout_Proximity.Controls.Add(this.pnlDistanceLabel, 0, 1);
            this.tableLayout_Proximity.Controls.Add(this.pnlTop, 0, 0);
            this.tableLayout_Proximity.Controls.Add(this.pnlStopSearch, 2, 1);
            this.tableLayout_Proximity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayout_Proximity.Location = new System.Drawing.Point(0, 0);
            this.tableLayout_Proximity.Name = "tableLayout_Proximity";
            this.tableLayout_Proximity.RowCount = 3;
            this.tableLayout_Proximity.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayout_Proximity.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayout_Proximity.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout_Proximity.Size = new System.Drawing.Size(425, 90);
            this.tableLayout_Proximity.TabIndex = 1;
            this.tableLayout_Proximity.Click += new System.EventHandler(this.tableLayout_Proximity_Click);
            // 
            // textBox_ProximityGlobalSearch
            // 
            this.textBox_ProximityGlobalSearch.AcceptsReturn = true;
            this.textBox_ProximityGlobalSearch.AcceptsTab = true;
            this.textBox_ProximityGlobalSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_ProximityGlobalSearch.HideSelection = false;
            this.textBox_ProximityGlobalSearch.Location = new System.Drawing.Point(10, 10);
            this.textBox_ProximityGlobalSearch.Margin = new System.Windows.Forms.Padding(0);
            this.textBox_ProximityGlobalSearch.Name = "textBox_ProximityGlobalSearch";
            this.textBox_ProximityGlobalSearch.Size = new System.Drawing.Size(351, 20);
            this.textBox_ProximityGlobalSearch.TabIndex = 16;
            this.textBox_ProximityGlobalSearch.Click += new System.EventHandler(this.textBox_ProximityGlobalSearch_Click);
            // 
            // pnlDistanceLabel
            // 
            this.pnlDistanceLabel.Controls.Add(this.lblDistance);
            this.pnlDistanceLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDistanceLabel.Location = new System.Drawing.Point(0, 40);
            this.pnlDistanceLabel.Margin = new System.Windows.Forms.Padding(0);
            this.pnlDistanceLabel.Name = "pnlDistanceLabel";
            this.pnlDistanceLabel.Size = new System.Drawing.Size(170, 50);
            this.pnlDistanceLabel.TabIndex = 0;
            // 
            // lblDistance
            // 
            this.lblDistance.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDistance.AutoSize = true;
            this.lblDistance.Location = new System.Drawing.Point(7, 19);
            this.lblDistance.Name = "lblDistance";
            this.lblDistance.Size = new System.Drawing.Size(130, 13);
            this.lblDistance.TabIndex = 0;
            this.lblDistance.Text = "Distance between words :";
            // 
            // pnlDistanceNumericControl
            // 
            this.pnlDistanceNumericControl.Controls.Add(this.numericUpDown_Distance);
            this.pnlDistanceNumericControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDistanceNumericControl.Location = new System.Drawing.Point(170, 40);
            this.pnlDistanceNumericControl.Margin = new System.Windows.Forms.Padding(0);
            this.pnlDistanceNumericControl.Name = "pnlDistanceNumericControl";
            this.pnlDistanceNumericControl.Size = new System.Drawing.Size(205, 50);
            this.pnlDistanceNumericControl.TabIndex = 1;
            // 
            // numericUpDown_Distance
            // 
            this.numericUpDown_Distance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDown_Distance.Location = new System.Drawing.Point(19, 15);
            this.numericUpDown_Distance.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDown_Distance.Name = "numericUpDown_Distance";
            this.numericUpDown_Distance.Size = new System.Drawing.Size(172, 20);
            this.numericUpDown_Distance.TabIndex = 1;
            // 
            // btnStopProximitySearch
            // 
            this.btnStopProximitySearch.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnStopProximitySearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnStopProximitySearch.FlatAppearance.BorderSize = 0;
            this.btnStopProximitySearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStopProximitySearch.Image = global::SelriVel.Tools.SearchUI.Properties.Resources.search_mail_new2;
            this.btnStopProximitySearch.Location = new System.Drawing.Point(9, 9);
            this.btnStopProximitySearch.Margin = new System.Windows.Forms.Padding(0);
            this.btnStopProximitySearch.Name = "btnStopProximitySearch";
            this.btnStopProximitySearch.Size = new System.Drawing.Size(32, 32);
            this.btnStopProximitySearch.TabIndex = 18;
            this.btnStopProximitySearch.UseMnemonic = false;
            this.btnStopProximitySearch.UseVisualStyleBackColor = true;
            this.btnStopProximitySearch.Visible = false;
            this.btnStopProximitySearch.Click += new System.EventHandler(this.btnStopProximitySearch_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSearch.FlatAppearance.BorderSize = 0;
            this.btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSearch.Image = global::SelriVel.Tools.SearchUI.Properties.Resources.search;
            this.btnSearch.Location = new System.Drawing.Point(15, 15);
            this.btnSearch.Margin = new System.Windows.Forms.Padding(0);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(21, 21);
            this.btnSearch.TabIndex = 18;
            this.btnSearch.UseVisualStyleBackColor = false;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // pnlTop
            // 
            this.tableLayout_Proximity.SetColumnSpan(this.pnlTop, 2);
            this.pnlTop.Controls.Add(this.textBox_ProximityGlobalSearch);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Margin = new System.Windows.Forms.Padding(0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(375, 40);
            this.pnlTop.TabIndex = 3;
            // 
            // pnlStopSearch
            // 
            this.pnlStopSearch.Controls.Add(this.btnStopProximitySearch);
            this.pnlStopSearch.Controls.Add(this.btnSearch);
            this.pnlStopSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStopSearch.Location = new System.Drawing.Point(375, 40);
            this.pnlStopSearch.Margin = new System.Windows.Forms.Padding(0);
            this.pnlStopSearch.Name = "pnlStopSearch";
            this.pnlStopSearch.Size = new System.Drawing.Size(50, 50);
            this.pnlStopSearch.TabIndex = 4;
            // 
            // ProximitySearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayout_Proximity);
            this.Name = "ProximitySearch";
            this.Size = new System.Drawing.Size(425, 90);
            this.tableLayout_Proximity.ResumeLayout(false);
            this.pnlDistanceLabel.ResumeLayout(false);
            this.pnlDistanceLabel.PerformLayout();
            this.pnlDistanceNumericControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Distance)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlStopSearch.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
