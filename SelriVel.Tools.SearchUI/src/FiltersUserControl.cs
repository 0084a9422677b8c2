/*
 * Builds search queries from a list of criterion rows. The field list XML is decrypted and read
 * once, in the constructor, into per-item-type dictionaries; every QueryBuilderClass made here
 * gets that same dictionary. Each row is a Panel whose child controls are found by name (cmbField,
 * txtValue, dtpFrom, dtpTo, cmbConjunction, btnRemove), and the field combo stores an
 * "ItemType|FieldName" key that GetRowCriteria parses back into a criterion. The host must call
 * AddElementToSearchTypeComboBox and initLocalizationStrings before the mode list and labels have
 * content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using PrinoVex.ISearch;
using SysFramework.Tools;
using TORTEZA.MailExaminerCommon;
using SelriVel.Tools.SearchUI.Classes;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// The query builder under the general search box: the search mode list and one row per field
    /// criterion (field, value or date range, conjunction to the next row). It turns the rows into a
    /// QueryBuilderClass whose criteria dictionary comes from the field list (Index XML file).
    /// </summary>
    public class FiltersUserControl : UserControl
    {
        #region Constants

        /// <summary>
        /// Used as the class name in every log entry; the constructor also passes it as the method
        /// name.
        /// </summary>
        private const string CLASS_NAME = "FiltersUserControl";
        /// <summary>
        /// Element names in the field list, one per item type; Index elements hold the mail fields.
        /// </summary>
        private const string TAG_MAIL = "Index";
        private const string TAG_ATTACHMENT = "AttachmentField";
        private const string TAG_CALENDAR = "CalendarField";
        private const string TAG_CONTACT = "ContactField";

        #endregion

        #region Delegates and events

        /// <summary>
        /// OnEnterKeyPressed fires for every key press in a value box, OnSearchPanel_Select on
        /// clicks on the control or the row panel and after a row is added, and
        /// OnRegisterControlEvents with each new row's controls.
        /// </summary>
        public delegate void EnterKeyPressed(object sender, KeyPressEventArgs e);
        public delegate void PanelSelected(object sender, EventArgs e);
        public delegate void RegisterControlEvents(Control.ControlCollection p_objControls);
        public delegate bool IsInValidStringDelegate(string SearchString);
        public delegate void SearchModeChangedDelegate(string p_SearchMode);
        public delegate object GetProperFieldNameDelegate(object p_FieldName, object SelectedTemplate);

        public event EnterKeyPressed OnEnterKeyPressed;
        public event PanelSelected OnSearchPanel_Select;
        public event RegisterControlEvents OnRegisterControlEvents;
        /// <summary>
        /// Asked for each text row while building a query; true leaves that row out.
        /// </summary>
        public event IsInValidStringDelegate IsInValidStringEvent;
        /// <summary>
        /// Receives the selected mode name (empty when none is selected) whenever the selection
        /// changes, including when a selection is set in code.
        /// </summary>
        public event SearchModeChangedDelegate SearchModeChangedEvent;
        public event GetProperFieldNameDelegate GetProperFieldNameEvent;

        #endregion

        #region Members

        /// <summary>
        /// Size of one criterion row; result lists size their header from its height.
        /// </summary>
        internal static Size m_defaultSize = new Size(440, 20);

        /// <summary>
        /// Its items are ComboBoxItem objects: localized text for display and the MessageClass mode
        /// name as ItemName.
        /// </summary>
        public ComboBox m_ComboBx_SearchType;
        /// <summary>
        /// A Button created in InitializeComponent, exposed as Control.
        /// </summary>
        public Control BtnAddCriteria;

        private Label m_lblSearchMode;
        private FlowLayoutPanel m_flowLayoutPanelFilters;
        private ToolTip m_toolTip;

        /// <summary>
        /// Field criteria per item type, read from the field list.
        /// </summary>
        private Dictionary<MessagingItemType, Dictionary<string, FilterCriteria>> m_FilterCriteriaMainDictionary;

        #endregion

        /// <summary>
        /// Builds the control; a saved query (may be null) gives the criterion rows to show again.
        /// </summary>
        public FiltersUserControl(QueryBuilderClass p_objQueryBuilder)
        {
            // The order matters: InitializeComponent creates the panel and tooltip that
            // AddCriteriaRow uses, and the dictionary must be read before LoadQueryBuilder,
            // because each new row fills its field list from it. Any failure is logged and the
            // control may be left partly built.
            try
            {
                InitializeComponent();
                m_FilterCriteriaMainDictionary = ReadFilterCriteria();
                LoadQueryBuilder(p_objQueryBuilder);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, CLASS_NAME, ex);
            }
        }

        /// <summary>
        /// The filter panel lays rows top to bottom without wrapping, scrolls when they overflow
        /// and is anchored on all sides so it grows with the control.
        /// </summary>
        private void InitializeComponent()
        {
            m_toolTip = new ToolTip();
            m_lblSearchMode = new Label();
            m_ComboBx_SearchType = new ComboBox();
            Button l_btnAdd = new Button();
            BtnAddCriteria = l_btnAdd;
            m_flowLayoutPanelFilters = new FlowLayoutPanel();

            m_lblSearchMode.AutoSize = true;
            m_lblSearchMode.Location = new Point(4, 7);
            m_ComboBx_SearchType.DropDownStyle = ComboBoxStyle.DropDownList;
            m_ComboBx_SearchType.Location = new Point(90, 3);
            m_ComboBx_SearchType.Size = new Size(170, 21);
            m_ComboBx_SearchType.SelectedIndexChanged += new EventHandler(m_ComboBx_SearchType_SelectedIndexChanged);
            l_btnAdd.Location = new Point(270, 2);
            l_btnAdd.Size = new Size(110, 23);
            l_btnAdd.Click += new EventHandler(BtnAddCriteria_Click);

            m_flowLayoutPanelFilters.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_flowLayoutPanelFilters.Location = new Point(0, 30);
            m_flowLayoutPanelFilters.Size = new Size(460, 90);
            m_flowLayoutPanelFilters.FlowDirection = FlowDirection.TopDown;
            m_flowLayoutPanelFilters.WrapContents = false;
            m_flowLayoutPanelFilters.AutoScroll = true;

            this.Controls.Add(m_lblSearchMode);
            this.Controls.Add(m_ComboBx_SearchType);
            this.Controls.Add(BtnAddCriteria);
            this.Controls.Add(m_flowLayoutPanelFilters);
            this.Size = new Size(460, 120);
            this.Click += new EventHandler(Panel_Select);
            m_flowLayoutPanelFilters.Click += new EventHandler(Panel_Select);
        }

        #region Public methods

        /// <summary>
        /// The conjunctions the global search text can use to join the field criteria.
        /// </summary>
        public IList GetConjunctionList()
        {
            // The names come in the enum's declaration order.
            return new List<string>(Enum.GetNames(typeof(SearchUserControl.Conjunction)));
        }

        /// <summary>
        /// Until this runs, the mode label and the add button have no text; a failed lookup is
        /// logged.
        /// </summary>
        public void initLocalizationStrings()
        {
            try
            {
                m_lblSearchMode.Text = ResourceFetcher.GetString("SEARCHUSERCONTROL_LABEL_SEARCHMODE");
                BtnAddCriteria.Text = ResourceFetcher.GetString("ADVANCE_SEARCHUSERCONTROL_ADD_FILTER");
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "initLocalizationStrings", ex);
            }
        }

        /// <summary>
        /// Fills the search mode list with the modes of MessageClass.SearchModeoptions and selects
        /// the general search.
        /// </summary>
        public void AddElementToSearchTypeComboBox()
        {
            try
            {
                // Clearing first keeps repeated calls from adding the modes twice.
                m_ComboBx_SearchType.Items.Clear();
                foreach (string l_strMode in new string[] {
                    MessageClass.SearchModeoptions.General_Search,
                    MessageClass.SearchModeoptions.Wildcard_Search,
                    MessageClass.SearchModeoptions.Regular_expression_Search,
                    MessageClass.SearchModeoptions.Stem_Search,
                    MessageClass.SearchModeoptions.Fuzzy_Search })
                {
                    // The resource key is the mode name with spaces turned into underscores and
                    // upper-cased: a mode named "Fuzzy Search" would look up
                    // SEARCHUSERCONTROL_SEARCHMODE_FUZZY_SEARCH. With no text found, the raw mode
                    // name is shown.
                    string l_strDisplay = ResourceFetcher.GetStringValue("SEARCHUSERCONTROL_SEARCHMODE_" + l_strMode.Replace(" ", "_").ToUpper());
                    m_ComboBx_SearchType.Items.Add(new ComboBoxItem(string.IsNullOrEmpty(l_strDisplay) ? l_strMode : l_strDisplay, l_strMode));
                }
                // Selecting the first mode raises SelectedIndexChanged and so
                // SearchModeChangedEvent.
                m_ComboBx_SearchType.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddElementToSearchTypeComboBox", ex);
            }
        }

        /// <summary>
        /// The name of the selected search mode (one of MessageClass.SearchModeoptions), or null.
        /// </summary>
        public object GetSelectedSearchMode()
        {
            // Null when nothing is selected.
            ComboBoxItem l_objItem = m_ComboBx_SearchType.SelectedItem as ComboBoxItem;
            return l_objItem == null ? null : l_objItem.ItemName;
        }

        /// <summary>
        /// The engine's search mode for the selected mode name.
        /// </summary>
        public ISearch.SearchMode GetSearchMode()
        {
            // With no selection Convert.ToString gives an empty string, which falls to the default
            // general search.
            switch (Convert.ToString(GetSelectedSearchMode()))
            {
                case MessageClass.SearchModeoptions.Wildcard_Search:
                    return ISearch.SearchMode.WILDCARD_SEARCH;
                case MessageClass.SearchModeoptions.Regular_expression_Search:
                    return ISearch.SearchMode.RegularExpression;
                case MessageClass.SearchModeoptions.Stem_Search:
                    return ISearch.SearchMode.StemSearch;
                case MessageClass.SearchModeoptions.Fuzzy_Search:
                    return ISearch.SearchMode.FuzzySearch;
                default:
                    return ISearch.SearchMode.GeneralSearch;
            }
        }

        /// <summary>
        /// False (after telling the user) when a date criterion ends before it starts.
        /// </summary>
        public bool ValidateDateFilters()
        {
            try
            {
                foreach (Control l_objRow in m_flowLayoutPanelFilters.Controls)
                {
                    // Indexing Controls by name returns null when the row has no such child, so
                    // rows without pickers are skipped by the null test.
                    DateTimePicker l_dtpFrom = l_objRow.Controls["dtpFrom"] as DateTimePicker;
                    DateTimePicker l_dtpTo = l_objRow.Controls["dtpTo"] as DateTimePicker;
                    // Rows showing the value box have hidden pickers and are skipped. Only the
                    // date parts are compared, so From and To on the same day always pass. The
                    // first bad row stops the check; an exception is logged and the result is then
                    // true.
                    if (l_dtpFrom != null && l_dtpFrom.Visible && l_dtpTo.Value.Date < l_dtpFrom.Value.Date)
                    {
                        SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, MessageClass.UTIL_MSG_INVALD_DATE_FILETER_RANGE, Choice.OK, IconType.Error);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ValidateDateFilters", ex);
            }
            return true;
        }

        /// <summary>
        /// Builds the query from the criterion rows; the global text is added by the caller.
        /// </summary>
        public QueryBuilderClass StartQueryBuilding()
        {
            // The builder shares the field dictionary that the rows were built from.
            QueryBuilderClass l_objQueryBuilder = NewQueryBuilder();
            try
            {
                foreach (Control l_objRow in m_flowLayoutPanelFilters.Controls)
                {
                    // A row with no field selected is left out.
                    FilterCriteria l_objCriteria = GetRowCriteria(l_objRow);
                    if (l_objCriteria == null)
                        continue;

                    // The conjunction is passed as the index text "0", "1" or "2", which follows
                    // the OR, AND, NOT order of the items added in AddCriteriaRow.
                    string l_strConjunction = Convert.ToString(((ComboBox)l_objRow.Controls["cmbConjunction"]).SelectedIndex);
                    // The end is pushed to the last second of its day: From 3 March and To 5 March
                    // give 3 March 00:00:00 and 5 March 23:59:59, since 6 March 00:00 minus one
                    // second is 5 March 23:59:59.
                    if (l_objQueryBuilder.isDateFilter(l_objCriteria))
                    {
                        // The range runs from the start of the first day to the end of the last.
                        l_objQueryBuilder.AddDateFilterToFiltersList(l_objCriteria.Name,
                            ((DateTimePicker)l_objRow.Controls["dtpFrom"]).Value.Date.ToString(MessageClass.DateTimeFormat),
                            ((DateTimePicker)l_objRow.Controls["dtpTo"]).Value.Date.AddDays(1).AddSeconds(-1).ToString(MessageClass.DateTimeFormat + " HH:mm:ss"),
                            l_strConjunction, l_objCriteria.ItemType);
                    }
                    else
                    {
                        // The value is trimmed; an empty value is still added unless
                        // IsInValidStringEvent returns true for it.
                        string l_strValue = l_objRow.Controls["txtValue"].Text.Trim();
                        // Text made only of special characters is left out, like the global text.
                        if (IsInValidStringEvent != null && IsInValidStringEvent(l_strValue))
                            continue;
                        // Rows are stored under FilterType.None, the list LoadQueryBuilder reads
                        // back when restoring rows.
                        l_objQueryBuilder.AddTextFilterToFiltersList(l_objCriteria.Name, l_strValue, null, l_strConjunction,
                            l_objCriteria.ItemType, FilterType.None);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows handled before a failure stay in the returned builder.
                SearchUserControl.LogError(CLASS_NAME, "StartQueryBuilding", ex);
            }
            return l_objQueryBuilder;
        }

        /// <summary>
        /// Builds the query of a regular expression search: the pattern is matched against the
        /// concatenated field of mails.
        /// </summary>
        public QueryBuilderClass startQueryBuildingForRegularExpression(string p_strPattern)
        {
            QueryBuilderClass l_objQueryBuilder = NewQueryBuilder();
            try
            {
                // The pattern goes in unchanged with conjunction code "0" (OR) and item type MAIL
                // only; the rows are not consulted.
                l_objQueryBuilder.AddTextFilterToFiltersList(ISearch.FIELD_ALL, p_strPattern, null, "0", MessagingItemType.MAIL, FilterType.None);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "startQueryBuildingForRegularExpression", ex);
            }
            return l_objQueryBuilder;
        }

        /// <summary>
        /// The panel's Enabled state carries down to every row's child controls.
        /// </summary>
        public void EnableOrDisableFlowLayoutPanelFilters(bool p_enable)
        {
            m_flowLayoutPanelFilters.Enabled = p_enable;
            BtnAddCriteria.Enabled = p_enable;
        }

        public void ClearFlowLayoutPanelFilters()
        {
            try
            {
                // Removes every criterion row.
                m_flowLayoutPanelFilters.Controls.Clear();
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ClearFlowLayoutPanelFilters", ex);
            }
        }

        public void ResetValues()
        {
            ClearFlowLayoutPanelFilters();
            // Returning to the first mode raises SearchModeChangedEvent only when the selection
            // actually changes.
            if (m_ComboBx_SearchType.Items.Count > 0)
                m_ComboBx_SearchType.SelectedIndex = 0;
        }

        #endregion

        #region Private methods

        private QueryBuilderClass NewQueryBuilder()
        {
            QueryBuilderClass l_objQueryBuilder = new QueryBuilderClass();
            // All builders share the same dictionary object, so criteria looked up by the builder
            // are the ones the rows show.
            l_objQueryBuilder.m_FilterCriteriaMainDictionary = m_FilterCriteriaMainDictionary;
            return l_objQueryBuilder;
        }

        /// <summary>
        /// Reads the field list: Index elements are mail fields, AttachmentField, CalendarField and
        /// ContactField elements those of the other item types.
        /// </summary>
        private Dictionary<MessagingItemType, Dictionary<string, FilterCriteria>> ReadFilterCriteria()
        {
            // On a missing file or an error this stays empty: field lists are then empty, and
            // StartQueryBuilding skips every row because none has a field.
            Dictionary<MessagingItemType, Dictionary<string, FilterCriteria>> l_dictCriteria = new Dictionary<MessagingItemType, Dictionary<string, FilterCriteria>>();
            try
            {
                string l_strPath = MessageClass.m_FiltersXMLFileName;
                // A relative name is looked for in the XML folder under Application.StartupPath.
                if (!Path.IsPathRooted(l_strPath))
                    l_strPath = Path.Combine(Path.Combine(Application.StartupPath, "XML"), l_strPath);
                if (!File.Exists(l_strPath))
                {
                    SearchUserControl.LogInfo(CLASS_NAME, "ReadFilterCriteria", "Field list not found: " + l_strPath);
                    return l_dictCriteria;
                }

                XmlDocument l_objXmlDocument = new XmlDocument();
                // The file is decrypted by FileProtection into XML text before it is parsed.
                l_objXmlDocument.LoadXml(new FileProtection().DecryptXMLFile(l_strPath));
                AddCriteria(l_dictCriteria, l_objXmlDocument, TAG_MAIL, MessagingItemType.MAIL);
                AddCriteria(l_dictCriteria, l_objXmlDocument, TAG_ATTACHMENT, MessagingItemType.ATTACHMENT);
                AddCriteria(l_dictCriteria, l_objXmlDocument, TAG_CALENDAR, MessagingItemType.CALENDAR);
                AddCriteria(l_dictCriteria, l_objXmlDocument, TAG_CONTACT, MessagingItemType.CONTACTITEM);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "ReadFilterCriteria", ex);
            }
            return l_dictCriteria;
        }

        /// <summary>
        /// Elements are found by tag name anywhere in the document. Elements without Name are
        /// skipped, Display_name falls back to Name and Type to "String". A repeated Name within
        /// one item type replaces the earlier entry, and an item type with no elements gets no
        /// inner dictionary.
        /// </summary>
        private void AddCriteria(Dictionary<MessagingItemType, Dictionary<string, FilterCriteria>> p_dictCriteria, XmlDocument p_objXmlDocument,
            string p_strTagName, MessagingItemType p_itemType)
        {
            foreach (XmlNode l_objNode in p_objXmlDocument.GetElementsByTagName(p_strTagName))
            {
                if (l_objNode.Attributes["Name"] == null)
                    continue;
                FilterCriteria l_objCriteria = new FilterCriteria();
                l_objCriteria.Name = l_objNode.Attributes["Name"].Value;
                l_objCriteria.Display_name = l_objNode.Attributes["Display_name"] != null ? l_objNode.Attributes["Display_name"].Value : l_objCriteria.Name;
                l_objCriteria.FieldType = l_objNode.Attributes["Type"] != null ? l_objNode.Attributes["Type"].Value : "String";
                l_objCriteria.ItemType = p_itemType;
                if (!p_dictCriteria.ContainsKey(p_itemType))
                    p_dictCriteria.Add(p_itemType, new Dictionary<string, FilterCriteria>());
                p_dictCriteria[p_itemType][l_objCriteria.Name] = l_objCriteria;
            }
        }

        /// <summary>
        /// Shows the criteria of a saved query as rows again.
        /// </summary>
        private void LoadQueryBuilder(QueryBuilderClass p_objQueryBuilder)
        {
            // Nothing to restore from a null builder or one without UI filters.
            if (p_objQueryBuilder == null || p_objQueryBuilder.m_filtersFromUI == null)
                return;
            foreach (KeyValuePair<MessagingItemType, Dictionary<FilterType, ArrayList>> l_objItemFilters in p_objQueryBuilder.m_filtersFromUI)
            {
                // Only FilterType.None lists are restored, the ones StartQueryBuilding writes.
                if (!l_objItemFilters.Value.ContainsKey(FilterType.None))
                    continue;
                foreach (ISearch.Filter l_objFilter in l_objItemFilters.Value[FilterType.None])
                {
                    // Operand1 holds the field name; a name no longer in the list makes the row
                    // fall back to the first field.
                    Control l_objRow = AddCriteriaRow(l_objItemFilters.Key, l_objFilter.Operand1);
                    if (l_objRow == null)
                        continue;
                    if (l_objFilter.Type == ISearch.SearchType.DateTime)
                    {
                        DateTime l_dtValue;
                        // Both dates are parsed with the same formats StartQueryBuilding writes; a
                        // value that does not parse leaves the picker at its default. The restored
                        // end keeps its 23:59:59 time, which ValidateDateFilters ignores because
                        // it compares dates only.
                        if (DateTime.TryParseExact(l_objFilter.Operand2, MessageClass.DateTimeFormat, null, System.Globalization.DateTimeStyles.None, out l_dtValue))
                            ((DateTimePicker)l_objRow.Controls["dtpFrom"]).Value = l_dtValue;
                        if (DateTime.TryParseExact(l_objFilter.Operand3, MessageClass.DateTimeFormat + " HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out l_dtValue))
                            ((DateTimePicker)l_objRow.Controls["dtpTo"]).Value = l_dtValue;
                    }
                    else
                    {
                        // The text value is restored as stored, already trimmed when it was built.
                        l_objRow.Controls["txtValue"].Text = l_objFilter.Operand2;
                    }
                    // The conjunction codes of QueryBuilderClass: 0 OR, 1 AND, 2 NOT.
                    ((ComboBox)l_objRow.Controls["cmbConjunction"]).SelectedIndex =
                        l_objFilter.Conjuntion == ISearch.Conjuntions.AND ? 1 : l_objFilter.Conjuntion == ISearch.Conjuntions.NOT ? 2 : 0;
                }
            }
        }

        /// <summary>
        /// Adds a criterion row: field list, value box or date range, conjunction, remove button.
        /// </summary>
        private Control AddCriteriaRow(MessagingItemType p_itemType, string p_strFieldName)
        {
            // The panel is created before the try, so a row is returned even when building it
            // fails part way. The row height is the default height plus 6, which is 26.
            Panel l_objRow = new Panel();
            try
            {
                l_objRow.Size = new Size(m_defaultSize.Width, m_defaultSize.Height + 6);
                ComboBox l_cmbField = new ComboBox();
                l_cmbField.Name = "cmbField";
                l_cmbField.DropDownStyle = ComboBoxStyle.DropDownList;
                l_cmbField.Location = new Point(0, 2);
                l_cmbField.Size = new Size(130, 21);
                foreach (KeyValuePair<MessagingItemType, Dictionary<string, FilterCriteria>> l_objItemCriteria in m_FilterCriteriaMainDictionary)
                {
                    foreach (FilterCriteria l_objCriteria in l_objItemCriteria.Value.Values)
                    {
                        // The display text comes from a resource keyed by the upper-cased field
                        // name and falls back to the field list's Display_name.
                        string l_strDisplay = ResourceFetcher.GetStringValue("SEARCHUSERCONTROL_CRITERIA_" + l_objCriteria.Name.ToUpper());
                        if (string.IsNullOrEmpty(l_strDisplay))
                            l_strDisplay = l_objCriteria.Display_name;
                        // Fields of other item types carry their type in brackets so that fields
                        // with the same name can be told apart.
                        if (l_objItemCriteria.Key != MessagingItemType.MAIL)
                            l_strDisplay += " (" + l_objItemCriteria.Key + ")";
                        // For a mail field named Subject the key is MAIL|Subject; GetRowCriteria
                        // splits it back into the type and the name.
                        ComboBoxItem l_objItem = new ComboBoxItem(l_strDisplay, l_objItemCriteria.Key + "|" + l_objCriteria.Name);
                        l_cmbField.Items.Add(l_objItem);
                        // A null field name, as from the add button, matches nothing, and the
                        // first field is selected below.
                        if (l_objItemCriteria.Key == p_itemType && l_objCriteria.Name == p_strFieldName)
                            l_cmbField.SelectedItem = l_objItem;
                    }
                }
                if (l_cmbField.SelectedIndex < 0 && l_cmbField.Items.Count > 0)
                    l_cmbField.SelectedIndex = 0;

                // The value box and the From picker share one position; ShowValueControls shows
                // either the value box or both pickers.
                TextBox l_txtValue = new TextBox();
                l_txtValue.Name = "txtValue";
                l_txtValue.Location = new Point(134, 2);
                l_txtValue.Size = new Size(180, 20);
                l_txtValue.KeyPress += new KeyPressEventHandler(txtValue_KeyPress);
                DateTimePicker l_dtpFrom = new DateTimePicker();
                l_dtpFrom.Name = "dtpFrom";
                l_dtpFrom.Format = DateTimePickerFormat.Short;
                l_dtpFrom.Location = new Point(134, 2);
                l_dtpFrom.Size = new Size(88, 20);
                DateTimePicker l_dtpTo = new DateTimePicker();
                l_dtpTo.Name = "dtpTo";
                l_dtpTo.Format = DateTimePickerFormat.Short;
                l_dtpTo.Location = new Point(226, 2);
                l_dtpTo.Size = new Size(88, 20);

                ComboBox l_cmbConjunction = new ComboBox();
                l_cmbConjunction.Name = "cmbConjunction";
                l_cmbConjunction.DropDownStyle = ComboBoxStyle.DropDownList;
                l_cmbConjunction.Location = new Point(318, 2);
                l_cmbConjunction.Size = new Size(70, 21);
                // The order OR, AND, NOT gives the index codes that StartQueryBuilding sends and
                // LoadQueryBuilder sets; changing it changes the meaning of saved queries.
                l_cmbConjunction.Items.AddRange(new object[] { SearchUserControl.Conjunction.OR.ToString(), SearchUserControl.Conjunction.AND.ToString(), SearchUserControl.Conjunction.NOT.ToString() });
                l_cmbConjunction.SelectedIndex = 0;

                Button l_btnRemove = new Button();
                l_btnRemove.Name = "btnRemove";
                l_btnRemove.Text = "X";
                l_btnRemove.Location = new Point(392, 1);
                l_btnRemove.Size = new Size(24, 23);
                m_toolTip.SetToolTip(l_btnRemove, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_DELETEFILTER"));
                // The handler removes this row from the panel.
                l_btnRemove.Click += delegate { m_flowLayoutPanelFilters.Controls.Remove(l_objRow); };

                l_objRow.Controls.AddRange(new Control[] { l_cmbField, l_txtValue, l_dtpFrom, l_dtpTo, l_cmbConjunction, l_btnRemove });
                // The field is already selected before this handler is attached, so the next line
                // sets the first visible state directly.
                l_cmbField.SelectedIndexChanged += delegate { ShowValueControls(l_objRow); };
                ShowValueControls(l_objRow);
                m_flowLayoutPanelFilters.Controls.Add(l_objRow);

                // Lets the host attach its own handlers to the new row's controls.
                if (OnRegisterControlEvents != null)
                    OnRegisterControlEvents(l_objRow.Controls);
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "AddCriteriaRow", ex);
            }
            return l_objRow;
        }

        /// <summary>
        /// A date field shows the date range, any other field the value box.
        /// </summary>
        private void ShowValueControls(Control p_objRow)
        {
            FilterCriteria l_objCriteria = GetRowCriteria(p_objRow);
            // A fresh builder is made only to ask isDateFilter; it shares the same dictionary.
            bool l_blDate = l_objCriteria != null && NewQueryBuilder().isDateFilter(l_objCriteria);
            p_objRow.Controls["txtValue"].Visible = !l_blDate;
            p_objRow.Controls["dtpFrom"].Visible = l_blDate;
            p_objRow.Controls["dtpTo"].Visible = l_blDate;
        }

        /// <summary>
        /// Maps a row back to its criterion through the key stored in the selected field item, or
        /// null when no field is selected.
        /// </summary>
        private FilterCriteria GetRowCriteria(Control p_objRow)
        {
            ComboBoxItem l_objItem = ((ComboBox)p_objRow.Controls["cmbField"]).SelectedItem as ComboBoxItem;
            if (l_objItem == null)
                return null;
            // At most two parts, so a field name holding '|' stays whole: "MAIL|a|b" gives MAIL
            // and "a|b".
            string[] l_arrKey = l_objItem.ItemName.Split(new char[] { '|' }, 2);
            MessagingItemType l_itemType = (MessagingItemType)Enum.Parse(typeof(MessagingItemType), l_arrKey[0]);
            return m_FilterCriteriaMainDictionary[l_itemType][l_arrKey[1]];
        }

        #endregion

        #region Event handlers

        private void BtnAddCriteria_Click(object sender, EventArgs e)
        {
            // New rows start on the mail type with no field name, so the first field in the list
            // is selected.
            AddCriteriaRow(MessagingItemType.MAIL, null);
            Panel_Select(sender, e);
        }

        private void m_ComboBx_SearchType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SearchModeChangedEvent != null)
                SearchModeChangedEvent(Convert.ToString(GetSelectedSearchMode()));
        }

        private void txtValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (OnEnterKeyPressed != null)
                OnEnterKeyPressed(sender, e);
        }

        private void Panel_Select(object sender, EventArgs e)
        {
            if (OnSearchPanel_Select != null)
                OnSearchPanel_Select(sender, e);
        }

        #endregion
    }
}
