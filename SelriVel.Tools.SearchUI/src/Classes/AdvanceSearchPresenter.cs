/*
 * Builds and reads a list of search criteria rows inside the AdvanceSearch user control's flow
 * layout. Each row is one panel holding a field combo box, a template combo box, a value text box,
 * a conjunction combo box, and delete and add pictures, all named with the row's numeric ID as a
 * suffix. No separate list of rows is kept. Every read rebuilds a control name from prefix, kind
 * and ID and looks it up through RetrieveControl, so the naming scheme and the order in which
 * panels are appended are the shared state. GenerateQueryBuilderClass turns the rows into query
 * builder filters and saved DynamicFilterDetails, and LoadGivenFilters rebuilds rows from such
 * details. Most entry points check InvokeRequired and re-enter themselves on the UI thread, and
 * nearly every method logs and swallows its own exceptions.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.IO;
using SysFramework.Tools;
using SysFramework;
using System.Collections.Generic;
using Logger;
using SelriVel.Tools.SearchUI.Classes;
using System.Drawing;
using SelriVel.Tools.SearchUI.UserControls;
using PrinoVex.ISearch;
using TORTEZA.MailExaminerCommon;
using System.Text.RegularExpressions;
using System.Linq;

namespace SelriVel.Tools.SearchUI.Classes
{
    /// <summary>
    /// Holds no per-row objects of its own. The rows exist only as controls in the user control's
    /// flow layout, so the control tree is what every read goes back to, and anything that renames,
    /// reorders or re-parents those controls changes what this class finds.
    /// </summary>
    class AdvanceSearchPresenter
    {
        #region PRIVATE CONST DECLARATIONS
        private const string CLASS_NAME = "AdvanceSearchPresenter";

        /// <summary>
        /// The user control whose flowLayoutPnl_AdvanceSearch holds the rows, whose toolTip1 shows
        /// the picture hints, and whose Font and colours style new controls. It is set once in the
        /// constructor and read by almost every method afterwards.
        /// </summary>
        private SelriVel.Tools.SearchUI.UserControls.AdvanceSearch m_AdvanceSearchUserControl;

        /// <summary>
        /// Pixel widths for the controls of one row. CreateFilterControls adds them up to size the
        /// row panel, so changing any of them also changes the panel width.
        /// </summary>
        private const int m_ComboBoxWidth = 79;
        private const int m_ComboBox_Conjunction_Width = 79;
        private const int m_TextBoxWidth = 79;
        private const int m_PicturBoxWidth = 20;
        /// <summary>
        /// Fixed height of each row panel. AutoSize is turned off on the panel, so the row does not
        /// grow to fit taller children.
        /// </summary>
        private const int m_CriteriaPanelHeight = 35;
        private const int m_PictureBoxHeight = 20;

        /// <summary>
        /// Full paths of the two XML files, under an XML folder beside the executable. The
        /// constructor builds them from the file names below and reads both files immediately.
        /// </summary>
        private string m_AdvanceSearchXMlPath;
        private string m_SearchField_XMLPath;

        /// <summary>
        /// Element and attribute names read from the template file by
        /// GetRegExpTemplatesFromXMlFile. A Template element is used only when all three attributes
        /// are present.
        /// </summary>
        private string m_Tag_Name = "Template";
        private string m_Attribute_Name = "Name";
        private string m_Attribute_DisplayName = "DisplayName";
        private string m_Attribute_Metacharacter = "Metacharacter";

        private string m_XMLFileName = "AdvanceSearch.xml";
        /// <summary>
        /// Element and attribute names read from the field file by GetSearchFieldsFromXmlFile. Each
        /// Index element that has Name, Display_name and Type becomes a SearchField.
        /// </summary>
        private string m_SearchField_Mail_TagName = "Index";
        private string m_SearchField_Contact_TagName = "ContactField";
        private string m_SearchField_Attribute_Name = "Name";
        private string m_SearchField_Attribute_DisplayName = "Display_name";
        private string m_SearchField_Attribute_Type = "Type";
        private string m_SearchField_XMLFileName = "IndexAttribute.xml";
        /// <summary>
        /// Middle parts of every row control name. A full name is prefix, kind, an underscore and
        /// the row ID, for example comboBox_SearchFields_3. RetrieveControl, GetControlID and the
        /// language code all depend on this exact shape.
        /// </summary>
        private const string m_RegExpTemplatesComboBoxName = "RegExpTemplates";
        private const string m_SearchFieldsCOmboBoxName = "SearchFields";
        private const string m_ConjunctionComboBoxName = "Conjunction";
        private const string m_ValTextBoxName = "Val";
        private const string m_RegexTextBoxName = "Regex";
        private const string m_DeleteCriteriaPictBoxName = "DeleteCriteria";
        private const string m_CriteriaPanelName = "CriteriaPanel";
        /// <summary>
        /// Placeholder word that SetDefaultStyleToTextBox writes into an empty value box in grey
        /// italics. Validate rejects it only while it still has the grey colour.
        /// </summary>
        private const string m_DefaultTextBoxVal = "value";
        private const string m_AddCriteriaPictureBoxName = "AddCriteria";

        /// <summary>
        /// These are ItemName values of the conjunction combo box, not display text, so they keep
        /// matching after ChangeLanguage relabels the items in another language.
        /// </summary>
        private const string Conjunction_AND = "AND";
        private const string Conjunction_OR = "OR";
        private const string Conjunction_NONE = "NONE";

        /// <summary>
        /// Template names that GenerateRegularExpression and the filter builder switch on. A Name
        /// attribute in the template file must equal one of these exactly, with case, for the
        /// matching anchor to be added.
        /// </summary>
        private const string m_RegExpTemplate_StartsWith = "StartsWith";
        private const string m_RegExpTemplate_EndsWith = "EndsWith";
        private const string m_RegExpTemplate_Contains = "Contains";

        /// <summary>
        /// Name prefixes by control type. IDs are always read as the text after the last underscore
        /// of a name, so the row ID itself must never contain an underscore, while prefixes and
        /// kind names may.
        /// </summary>
        private const string m_NamingConvention_TextBox = "txt_";
        private const string m_NamingConvention_ComboBox = "comboBox_";
        private const string m_NamingConvention_PictureBox = "pict_";
        private const string m_NamingConvention_Panel = "pnl_";

        private const string m_FieldName_Subject = "Subject";
        private const string m_Field_Name_Body = "Body";
        private const string m_FieldName_SenderEmailAddress = "SenderEmailAddress";
        private const string m_FieldName_BCC = "BCC";
        private const string m_FieldName_CC = "CC";
        private const string m_FieldName_To = "To";

        #endregion

        #region PUBLIC DATATYPE

        /// <summary>
        /// One Template element from the template file. Name is both the dictionary key and the
        /// ItemName placed in the template combo box, and GenerateRegularExpression chooses the
        /// anchor by Name.
        /// </summary>
        internal class RegExpTemplate
        {
            internal string Name;            
            internal string DisplayName;
            internal string MetaCharacter;
        }

        /// <summary>
        /// One Index element from the field file. Name becomes the field combo box's ItemName and,
        /// upper-cased, part of the resource key for its label. Type is checked only while loading,
        /// to leave out datetime and boolean fields.
        /// </summary>
        internal class SearchField
        {
            internal string Name;
            internal string DisplayName;
            internal string Type;
        }

        #endregion

        #region PUBLIC DELEGATES

        /// <summary>
        /// Supplies the folder filters that GetDynamicFilterDetailsObj copies into each saved row
        /// detail.
        /// </summary>
        public delegate System.Collections.Generic.List<ISearch.Filter> GetSelectedFolderIdsDelegate();

        /// <summary>
        /// Maps a field ItemName and a template name to the field name used in the query. Callers
        /// turn the returned object into a string with Convert.ToString, so a null result becomes
        /// an empty string.
        /// </summary>
        internal delegate object GetProperFieldNameDelegate(object p_FieldName, object SelectedTemplate);

        #endregion

        #region PUBLIC MEMBER VARIABLES

        /// <summary>
        /// Read by the caller; nothing in this class sets or reads these flags.
        /// </summary>
        internal bool m_ShowCalendarFields = false;
        internal bool m_ShowContactFields = false;
        internal bool m_ShowAttachmentFields = false;

        /// <summary>
        /// Raised once per row while building queries. The value it returns is both the query field
        /// name and the entry added to the regex field list.
        /// </summary>
        internal event GetProperFieldNameDelegate GetProperFieldNameEvent;
        
        /// <summary>
        /// Saved row details, created on first use by SaveFilterDetails. GetDynamicFilterDetails
        /// hands out this same instance, so a caller holding it sees later additions.
        /// </summary>
        internal ArrayList m_DynamicFilterDetails = null;
        /// <summary>
        /// Filled once in the constructor and copied into every new row's field combo box. The
        /// loader always returns a list, which may be empty, so it is null only if the constructor
        /// failed before assigning it.
        /// </summary>
        internal List<SearchField> m_SearchFields = null;

        /// <summary>
        /// Raised by SetHighlightingColorToControl after this control takes the highlight colour,
        /// so the parent can react to the change.
        /// </summary>
        internal event SetColorToParentControlDelegate SetColorToParentControlEvent;

        public event GetSelectedFolderIdsDelegate GetSelectedFolderIdsEvent;

        #endregion

        #region PRIVATE MEMBER VARIABLES

        /// <summary>
        /// Field names that used a template other than Contains in the latest query build.
        /// GetQueryBuilderObject writes it in its finally block, and GenerateQueryBuilderClass
        /// reads it back after a marshalled call.
        /// </summary>
        private List<string> m_RegexColNames = null;
        /// <summary>
        /// Keyed by template Name. GetRegularExpressionFromVal looks the selected template up here,
        /// so a template missing from the file produces no pattern.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, RegExpTemplate> m_RegExpTemplates = null;

        /// <summary>
        /// Grey that marks placeholder text. Validate compares a box's ForeColor against this
        /// value. SetDefaultStyleToTextBox writes Color.LightGray directly, which is the same
        /// colour, so the two must be changed together.
        /// </summary>
        private Color m_DefaultTextBoxForeColor = Color.LightGray;
        /// <summary>
        /// Background shown behind a picture box while the mouse hovers over it. The leave handlers
        /// reset it to transparent.
        /// </summary>
        private Color m_ButtonHighlightColor = Color.FromArgb(249, 194, 101);
        /// <summary>
        /// The background colour applied when the user clicks a value box. It is set from outside
        /// this class.
        /// </summary>
        public Color m_ControlHighlightingColor;

        /// <summary>
        /// True only while a code-driven SelectedItem assignment runs. SelectedIndexChanged
        /// handlers run synchronously inside that assignment, so setting the flag just before it
        /// and clearing it just after is enough for comboBox_SearchFields_SelectedIndexChanged to
        /// tell code from user.
        /// </summary>
        private bool m_ProgramaticallyItemSelected = false;

        #endregion

        #region .ctor

        /// <summary>
        /// Paths are built from the startup folder. Both loaders catch their own errors and return
        /// empty collections, so a missing or unreadable file gives rows with empty combo boxes,
        /// not an exception.
        /// </summary>
        public AdvanceSearchPresenter(SelriVel.Tools.SearchUI.UserControls.AdvanceSearch p_AdvanceSearch)
        {
            try
            {
                this.m_AdvanceSearchUserControl = p_AdvanceSearch;
                // Path.Combine with three parts gives the startup folder, then an XML subfolder,
                // then the file name.
                this.m_AdvanceSearchXMlPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "XML", m_XMLFileName);
                this.m_SearchField_XMLPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "XML", m_SearchField_XMLFileName);
                // Fields are loaded before templates. Both must be ready before the first row is
                // built, because CreateFilterControls copies them into each new row's combo boxes.
                this.m_SearchFields = GetSearchFieldsFromXmlFile(m_SearchField_XMLPath);
                this.m_RegExpTemplates = GetRegExpTemplatesFromXMlFile(this.m_AdvanceSearchXMlPath);
            }
            catch(Exception err)
            {
                // An error here leaves the remaining fields null, and the presenter stays usable
                // only as far as later methods catch their own errors.
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->AdvanceSearchPresenter:: Message:'"+err.Message+"'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->AdvanceSearchPresenter:: StackTrace:'" + err.StackTrace + "'");
            }
        }
       
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Adds the first row with its defaults. Errors are logged rather than thrown.
        /// </summary>
        internal void AddDefaultFilters()
        {
            try
            {               
                // On an empty panel this produces row 1, which has no delete picture. Called
                // again, it appends a further row instead of replacing the first.
                CreateAndAddFilterControls();
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->AddDefaultFilters:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->AddDefaultFilters:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Builds one FieldDetails per row, keyed by field name. When two rows use the same field,
        /// only the first is kept. It returns null when there are no rows or when the first step
        /// throws.
        /// </summary>
        internal SearchUserControl.SearchDetails GetSearchDetailsObject()
        {
            string strFunctionName = "GetSearchDetailsObject";
            SearchUserControl.SearchDetails objSearchDetails = null;
            SearchUserControl.FieldDetails objFieldDetails = null;           
            try
            {
                // The last row's ID bounds the loop, not the number of rows. With rows 1 and 3 the
                // loop visits 1, 2 and 3, and ID 2 is skipped at the null check below.
                int ControlsCount = GetLastUsedControlIDFromFlowLayout(this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch);
                if (ControlsCount > 0)
                {
                    objSearchDetails = new SearchUserControl.SearchDetails();
                    objSearchDetails.objDictFilterDetails = new System.Collections.Generic.Dictionary<string, SearchUserControl.FieldDetails>();
                    for (int i = 1; i <= ControlsCount; i++)
                    {
                        Control SearchField_ComboBoxControl = RetrieveControl(m_NamingConvention_ComboBox + m_SearchFieldsCOmboBoxName +"_"+ i.ToString(), true);
                        if (SearchField_ComboBoxControl == null)
                        {
                            // A deleted row has no panel, so none of its controls are found and it
                            // adds nothing to the dictionary.
                            continue;
                        }
                        object SearchFieldSelectedItemObj = RetrieveControlValue(SearchField_ComboBoxControl);

                        Control RegexTemplate_COmboBoxControl = RetrieveControl(m_NamingConvention_ComboBox + m_RegExpTemplatesComboBoxName + "_" + i.ToString(), true);
                        // An empty template list leaves SelectedItem null. The ToString call below
                        // then throws, and the method returns the rows gathered before that point.
                        object RegexSelectedItemObj = RetrieveControlValue(RegexTemplate_COmboBoxControl);

                        Control Text_TextBoxControl = RetrieveControl(m_NamingConvention_TextBox + m_ValTextBoxName + "_" + i.ToString(), true);
                        object TextFieldSelectedItemObj = RetrieveControlValue(Text_TextBoxControl);

                        Control Conjunction_ComboBoxControl = RetrieveControl(m_NamingConvention_ComboBox + m_ConjunctionComboBoxName + "_" + i.ToString(), true);
                        object ConjunctionSelectedItemObj = RetrieveControlValue(Conjunction_ComboBoxControl);

                        objFieldDetails = new SearchUserControl.FieldDetails();

                        // Only field, template, text and conjunction come from the row. Category
                        // and SubCategory stay null for every entry.
                        objFieldDetails.Category = null;
                        objFieldDetails.SubCategory = null;
                        
                        // ToString on the selected ComboBoxItem object is used here, while the
                        // query path uses ItemName. What the key holds depends on
                        // ComboBoxItem.ToString.
                        objFieldDetails.FieldName = SearchFieldSelectedItemObj.ToString();
                        objFieldDetails.RegexTemplate = RegexSelectedItemObj.ToString();
                        // Convert.ToString turns a null text into an empty string, so SearchString
                        // is never null here.
                        objFieldDetails.SearchString = System.Convert.ToString(TextFieldSelectedItemObj);
                        // Casting a null selection gives null, and GetConjunctionObj maps null to
                        // NONE.
                        objFieldDetails.objConjunction = GetConjunctionObj((ComboBoxItem)ConjunctionSelectedItemObj);

                        if (!objSearchDetails.objDictFilterDetails.ContainsKey(SearchFieldSelectedItemObj.ToString()))
                        {
                            objSearchDetails.objDictFilterDetails.Add(SearchFieldSelectedItemObj.ToString(), objFieldDetails);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->" + strFunctionName + ":: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->" + strFunctionName + ":: StackTrace:'" + err.StackTrace + "'");
            }
            finally
            {
                // Clears only the local reference. The objects already stored in the dictionary
                // are unaffected.
                objFieldDetails = null; 
            }
            return objSearchDetails;
        }

        /// <summary>
        /// Matches the item name to the enum without regard to case. A null item or an unknown name
        /// gives NONE.
        /// </summary>
        private SearchUserControl.Conjunction GetConjunctionObj(ComboBoxItem item)
        {
            string strFunctionName = "GetConjunctionObj";
            SearchUserControl.Conjunction ConjunctionObj = SearchUserControl.Conjunction.NONE;
            try
            {
                if (item != null)
                {
                    // Both sides are lower-cased, so "and", "And" and "AND" all match AND.
                    // Convert.ToString turns a null ItemName into an empty string, which matches
                    // none of the three names and keeps NONE.
                    if (SearchUserControl.Conjunction.NONE.ToString().ToLower() == System.Convert.ToString(item.ItemName).ToLower())
                    {
                        ConjunctionObj = SearchUserControl.Conjunction.NONE;
                    }
                    else if (SearchUserControl.Conjunction.AND.ToString().ToLower() == System.Convert.ToString(item.ItemName).ToLower())
                    {
                        ConjunctionObj = SearchUserControl.Conjunction.AND;
                    }
                    else if (SearchUserControl.Conjunction.OR.ToString().ToLower() == System.Convert.ToString(item.ItemName).ToLower())
                    {
                        ConjunctionObj = SearchUserControl.Conjunction.OR;
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->" + strFunctionName + ":: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->" + strFunctionName + ":: StackTrace:'" + err.StackTrace + "'");
            }
            return ConjunctionObj;
        }

        /// <summary>
        /// Clears all rows first, so the IDs restart at 1 and match controlID here. Creating a row
        /// before the clear would shift every lookup by one. A null or empty list leaves the
        /// current rows untouched.
        /// </summary>
        internal void LoadGivenFilters(ArrayList QueryBuilders)
        {
            try
            {
                if (QueryBuilders != null && QueryBuilders.Count > 0)
                {
                    // Advances in step with CreateFilterControls, which names each new row with
                    // the last ID plus one. The two counters agree because rows are only appended
                    // inside this loop.
                    int controlID = 1;
                    RemoveAllFilters();
                    // Each element is cast to DynamicFilterDetails. Any other element type throws,
                    // and the rows built before it stay on screen.
                    foreach (AdvanceSearch.DynamicFilterDetails obj in QueryBuilders)
                    {
                        // Builds a row without SetDefaultValuesToControls, because the values are
                        // assigned right below.
                        CreateFilterControlsAndToFlowLayout();

                        Control SearchField_ComboBoxControl = RetrieveControl(m_NamingConvention_ComboBox + 
                            m_SearchFieldsCOmboBoxName + "_" + controlID.ToString(), true);
                        // The ItemName must match exactly. A saved field that the combo box does
                        // not offer, such as one of the date fields left out while filling, keeps
                        // the first item that SetDefaultPropertiesToComboBox selected.
                        SetValueToControl(SearchField_ComboBoxControl, obj.FieldName);

                        Control RegexTemplate_COmboBoxControl = RetrieveControl(m_NamingConvention_ComboBox + 
                            m_RegExpTemplatesComboBoxName + "_" + controlID.ToString(), true);
                        SetValueToControl(RegexTemplate_COmboBoxControl, obj.RegexTemplate);

                        Control Text_TextBoxControl = RetrieveControl(m_NamingConvention_TextBox + 
                            m_ValTextBoxName + "_" + controlID.ToString(), true);
                        // A saved text equal to the placeholder word still passes Validate
                        // afterwards, because the box is now black and not grey.
                        SetValueToControl(Text_TextBoxControl, obj.Text);

                        Control Conjunction_ComboBoxControl = RetrieveControl(m_NamingConvention_ComboBox + m_ConjunctionComboBoxName + 
                            "_" + controlID.ToString(), true);
                        // Saved details hold the conjunction as "0" or "1". It is turned back into
                        // the OR or AND ItemName so SetValueToControl can find the matching item.
                        string ConunctionString = GetConjunctionStringFromNumericValue(obj.Conjunction);
                        SetValueToControl(Conjunction_ComboBoxControl, ConunctionString);
                        controlID++;
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->LoadGivenFilters:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->LoadGivenFilters:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// This is the inverse of GetNumericConjunction for saved details: "1" becomes AND, and
        /// anything else, including null or "0", becomes OR. NONE is never produced.
        /// </summary>
        private string GetConjunctionStringFromNumericValue(string numericVal)
        {
            string conjunction = null;
            try
            {
                // A switch on a null string goes to the default branch, so null needs no separate
                // check and gives OR.
                switch (numericVal)
                {
                    case "0":
                        conjunction = Conjunction_OR;
                        break;
                    case "1":
                        conjunction = Conjunction_AND;
                        break;
                    default:
                        conjunction = Conjunction_OR;
                        break;
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetConjunctionStringFromNumericValue:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetConjunctionStringFromNumericValue:: StackTrace:'" + err.StackTrace + "'");
            }
            return conjunction;
        }

        /// <summary>
        /// Selects the combo box item whose ItemName equals the value exactly. With no match, the
        /// current selection stays. Text boxes get regular black styling so loaded values are not
        /// taken for the placeholder.
        /// </summary>
        private void SetValueToControl(Control control, object Value)
        {
            try
            {
                if (control != null)
                {
                    // Re-enters the same method on the owning thread and skips the body here, so
                    // the body below only ever runs on the UI thread.
                    if (control.InvokeRequired)
                    {
                        control.Invoke(new SetValueToControlDelegate(SetValueToControl), control, Value);
                    }
                    else
                    {
                        // Dispatch uses the exact runtime type name, so a subclass of ComboBox or
                        // TextBox matches no case and nothing is set.
                        switch (control.GetType().Name)
                        {
                            case "ComboBox":                                                           
                                ComboBox objComboBox = (ComboBox)control; 
                                if (objComboBox.Items != null && objComboBox.Items.Count > 0)
                                {
                                    for (int i = 0; i < objComboBox.Items.Count; i++)
                                    {
                                        // Each item is cast to ComboBoxItem. Every combo box built
                                        // by this class holds only ComboBoxItem objects, so the
                                        // cast holds for rows made here.
                                        if (((ComboBoxItem)objComboBox.Items[i]).ItemName == System.Convert.ToString(Value))
                                        {
                                            // The flag makes the SelectedIndexChanged handler know
                                            // the change came from code and not from the user. It
                                            // must be reset straight after the assignment, or
                                            // later user picks would be treated as programmatic.
                                            m_ProgramaticallyItemSelected = true;
                                            objComboBox.SelectedItem = objComboBox.Items[i];
                                            m_ProgramaticallyItemSelected = false;
                                            break;
                                        }
                                    }
                                }
                                break;
                            case "TextBox":
                                TextBox txtBox = (TextBox)control;
                                txtBox.Text = System.Convert.ToString(Value);
                                // A new regular Font is built from the user control's font,
                                // replacing the italic font the placeholder may have set.
                                txtBox.Font = new Font(this.m_AdvanceSearchUserControl.Font, FontStyle.Regular);
                                txtBox.ForeColor = Color.Black;
                                break;                            
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SetValueToControl:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SetValueToControl:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Adds a row and then applies its defaults. The defaults are looked up by the new last ID,
        /// which is the row just added.
        /// </summary>
        internal void CreateAndAddFilterControls()
        {
            try
            {
                CreateFilterControlsAndToFlowLayout();
                // If CreateFilterControls failed and added nothing, this returns the previous last
                // ID, and the defaults are applied again to that existing row.
                int LastUsedControlID = GetLastUsedControlIDFromFlowLayout(this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch);
                SetDefaultValuesToControls(LastUsedControlID.ToString());
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->CreateAndAddFilterControls:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->CreateAndAddFilterControls:: StackTrace:'" + err.StackTrace + "'");
            }
            finally { }
        }

        /// <summary>
        /// Keeps creation apart from defaulting. The panel is appended at the end of the flow
        /// layout, and that end position is what GetLastUsedControlIDFromFlowLayout reads to choose
        /// the next ID.
        /// </summary>
        private void CreateFilterControlsAndToFlowLayout()
        {
            Control[] Controls = null;
            Controls = CreateFilterControls();
            AddControlsToFlowLayout(ref this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch, Controls);
        }

        /// <summary>
        /// Runs the field-change logic for the given row's field combo box with prompting turned
        /// off, the same choice comboBox_SearchFields_SelectedIndexChanged makes for code-driven
        /// selections. A missing row passes a null sender.
        /// </summary>
        private void SetDefaultValuesToControls(string controlID)
        {
            try
            {
                Control SearchFieldCOntrol = RetrieveControl(m_NamingConvention_ComboBox + m_SearchFieldsCOmboBoxName + "_" + controlID, true);
                Search_Field_SelectedIndexChanged(SearchFieldCOntrol ,false);
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SetDefaultValuesToControls:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SetDefaultValuesToControls:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Returns a single-element array holding the row panel, or null if building failed.
        /// AddControlsToFlowLayout accepts null and adds nothing.
        /// </summary>
        private Control[] CreateFilterControls()
        {
            Control[] Controls = null;
            int controlID = 0;
            try
            {
                controlID = GetLastUsedControlIDFromFlowLayout(
                    this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch);
                // New rows take the last suffix plus one. IDs therefore keep growing after
                // deletions and never reuse a gap, unless the last row itself was deleted.
                controlID++;             
             
                ComboBox objExpFiltersComboBox = new ComboBox();
                objExpFiltersComboBox.Name = m_NamingConvention_ComboBox + m_SearchFieldsCOmboBoxName + "_" + controlID.ToString();
                // The handler is attached before the box is filled and defaulted, so the item-0
                // selection in SetDefaultPropertiesToComboBox already raises it, with the
                // programmatic flag set.
                objExpFiltersComboBox.SelectedIndexChanged += comboBox_SearchFields_SelectedIndexChanged;
                // Filling must come before SetDefaultPropertiesToComboBox, because the default
                // selection is made only when items exist.
                FillComboBoxWithSearchFields(ref objExpFiltersComboBox, this.m_SearchFields);
                SetDefaultPropertiesToComboBox(ref objExpFiltersComboBox);
               

                ComboBox objRegexComboBox = new ComboBox();
                objRegexComboBox.Name = m_NamingConvention_ComboBox + m_RegExpTemplatesComboBoxName + "_" + controlID.ToString();
                objRegexComboBox.SelectedIndexChanged += comboBox_RegexTemplates_SelectedIndexChanged;
                // Whatever item ends up first in this box becomes the row's default template once
                // SetDefaultPropertiesToComboBox runs.
                FillComboBoxWithRegExpTemplates(ref objRegexComboBox, this.m_RegExpTemplates);
                SetDefaultPropertiesToComboBox(ref objRegexComboBox);
               

                TextBox objTextBox = new TextBox();               
                // Click highlights the whole search area through SetHighlightingColorToControl,
                // and KeyPress switches the text to regular black.
                objTextBox.Click += txtValue_Click;
                objTextBox.LostFocus += txtValue_LostFocus;
                objTextBox.KeyPress += txtValue_KeyPress;
                objTextBox.Name = m_NamingConvention_TextBox + m_ValTextBoxName + "_" + controlID.ToString();
                // The box starts empty and grey. Validate fails empty text anyway, so a new row
                // fails validation until something is typed or loaded.
                objTextBox.Text ="";
                objTextBox.Width = m_TextBoxWidth;
                objTextBox.Font = this.m_AdvanceSearchUserControl.Font;
                objTextBox.ForeColor = this.m_DefaultTextBoxForeColor;

                ComboBox objConjunctionComboBox = new ComboBox();
                objConjunctionComboBox.Name = m_NamingConvention_ComboBox + m_ConjunctionComboBoxName + "_" + controlID.ToString();
                FillComboBoxWithConunctions(ref objConjunctionComboBox);
                SetDefaultPropertiesToComboBox(ref objConjunctionComboBox);
                // Set after SetDefaultPropertiesToComboBox, which had applied the general combo
                // box width. This later assignment is the one that lasts.
                objConjunctionComboBox.Width = m_ComboBox_Conjunction_Width;


                PictureBox objDeletePictureBox = new PictureBox();                
                objDeletePictureBox.MouseHover += pictDelete_MouseHover;
                objDeletePictureBox.MouseLeave += pictDelete_MouseLeave;
                objDeletePictureBox.Click += pictDelete_Click;                
                objDeletePictureBox.Image = Properties.Resources.DELETE;
                // The delete picture keeps its name and size even on row 1, so every row has six
                // children and the panel width stays the same for all rows.
                objDeletePictureBox.Name =  m_NamingConvention_PictureBox + m_DeleteCriteriaPictBoxName + "_" + controlID.ToString();
                objDeletePictureBox.Width = m_PicturBoxWidth;
                objDeletePictureBox.Height = m_PictureBoxHeight;

                // Row 1 gets no delete image and no delete handlers, so the first criteria row can
                // never be removed. GetLastUsedControlIDFromFlowLayout therefore stays at 1 or
                // above while any row exists.
                if (controlID.ToString() == "1")
                {
                    objDeletePictureBox.Image = null;
                    objDeletePictureBox.Click -= pictDelete_Click;
                    objDeletePictureBox.MouseHover -= pictDelete_MouseHover;
                    objDeletePictureBox.MouseLeave -= pictDelete_MouseLeave;
                }

                // Every row gets an add picture, including row 1, so rows can still be added when
                // only the first row remains.
                PictureBox objAddPicturebox = new PictureBox();
                objAddPicturebox.MouseHover += pictAddCriteria_MouseHover;
                objAddPicturebox.MouseLeave += pictAddCriteria_MouseLeave;
                objAddPicturebox.Click += pictAddCriteria_Click;
                objAddPicturebox.Image = Properties.Resources.Add_Green;
                objAddPicturebox.Name = m_NamingConvention_PictureBox + m_AddCriteriaPictureBoxName + "_" + controlID.ToString();
                objAddPicturebox.Width = m_PicturBoxWidth;
                objAddPicturebox.Height = m_PictureBoxHeight;

                // Declared as Panel but built as a FlowLayoutPanel, so the six child controls lay
                // out left to right in the order they are added.
                System.Windows.Forms.Panel objContainerPanel = new System.Windows.Forms.FlowLayoutPanel();
                // The panel carries the same ID suffix as its children. RetrieveControl finds the
                // panel by this name first and then searches inside it.
                objContainerPanel.Name = m_NamingConvention_Panel + m_CriteriaPanelName + "_" + controlID.ToString();
                objContainerPanel.AutoSize = false;
                objContainerPanel.Height = m_CriteriaPanelHeight;
                // Panel width is the sum of the child widths plus 40 for margins. With the
                // constants used here that is 79·4 + 20 + 20 + 40 = 396. This assumes
                // SetDefaultPropertiesToComboBox leaves the first two combo boxes at 79.
                objContainerPanel.Width = (objExpFiltersComboBox.Width + objRegexComboBox.Width + objTextBox.Width + 
                    objConjunctionComboBox.Width + objDeletePictureBox.Width + objAddPicturebox.Width) + 40;
                // This add order sets the visual order: field, template, value, conjunction,
                // delete, add.
                objContainerPanel.Controls.Add(objExpFiltersComboBox);
                objContainerPanel.Controls.Add(objRegexComboBox);
                objContainerPanel.Controls.Add(objTextBox);               
                objContainerPanel.Controls.Add(objConjunctionComboBox);
                objContainerPanel.Controls.Add(objDeletePictureBox);
                objContainerPanel.Controls.Add(objAddPicturebox);
                // Wrapped in an array only to fit the signature of AddControlsToFlowLayout.
                Controls = new Control[] { objContainerPanel };
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->CreateFilterControls:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->CreateFilterControls:: StackTrace:'" + err.StackTrace + "'");
            }
            return Controls;
        }

        private void pictDelete_MouseLeave(object sender, EventArgs e)
        {
            UnHighlightDeletePictBox(sender);
        }

        private void pictDelete_MouseHover(object sender, EventArgs e)
        {
            HighlightDeletePictBox(sender);
        }

        /// <summary>
        /// Colours the picture and sets its tooltip on each hover. The text is fetched from
        /// resources every time, so it follows the current language without relabelling.
        /// </summary>
        private void HighlightDeletePictBox(object sender)
        {
            try
            {
                // The cast throws for any sender that is not a PictureBox. The catch logs it and
                // nothing changes on screen.
                PictureBox objPictureBox = (PictureBox)sender;
                objPictureBox.BackColor = this.m_ButtonHighlightColor;
                this.m_AdvanceSearchUserControl.toolTip1.SetToolTip(objPictureBox, ResourceFetcher.GetString("SEARCHUSERCONTROL_TOOLTIP_DELETEFILTER"));
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->HighlightDeletePictBox:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->HighlightDeletePictBox:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Transparent lets the row panel's background show through again after a hover.
        /// </summary>
        private void UnHighlightDeletePictBox(object sender)
        {
            try
            {
                PictureBox objPictureBox = (PictureBox)sender;
                objPictureBox.BackColor = Color.Transparent;
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->UnHighlightDeletePictBox:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->UnHighlightDeletePictBox:: StackTrace:'" + err.StackTrace + "'");
            }
        }              

        private void pictAddCriteria_MouseLeave(object sender, EventArgs e)
        {
            UnHighlightAddCriteriaPictBox(sender);
        }

        private void pictAddCriteria_MouseHover(object sender, EventArgs e)
        {
            HighlightAddCriteriaPictBox(sender);
        }

        /// <summary>
        /// Works like HighlightDeletePictBox but sets the add-filter tooltip text.
        /// </summary>
        private void HighlightAddCriteriaPictBox(object Sender)
        {
            try
            {
                PictureBox objPictureBox = (PictureBox)Sender;
                objPictureBox.BackColor = this.m_ButtonHighlightColor;
                this.m_AdvanceSearchUserControl.toolTip1.SetToolTip(objPictureBox, ResourceFetcher.GetString("ADVANCE_SEARCHUSERCONTROL_ADD_FILTER"));
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->HighlightAddCriteriaPictBox:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->HighlightAddCriteriaPictBox:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        private void UnHighlightAddCriteriaPictBox(object Sender)
        {
            try
            {
                PictureBox objPictureBox = (PictureBox)Sender;
                objPictureBox.BackColor = Color.Transparent;
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->UnHighlightAddCriteriaPictBox:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->UnHighlightAddCriteriaPictBox:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Entry point for building the query from all rows, callable from any thread. It returns
        /// an empty list when there are no rows or when the call threw before a result was
        /// assigned.
        /// </summary>
        internal ArrayList GenerateQueryBuilderClass(out List<string> RegexFieldNames)
        {
            ArrayList alQueryBuilder = null;
            // An out parameter must be assigned on every path, including the one that ends in the
            // catch, so it is set first.
            RegexFieldNames = null;
            try
            {
                alQueryBuilder = new ArrayList();
                // Marshals to the UI thread, because the method reads control values that must be
                // accessed on the thread that owns them.
                if (this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.InvokeRequired)
                {
                    alQueryBuilder = (ArrayList)this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Invoke(new QueryBuilderClassDelegate(GenerateQueryBuilderClass), RegexFieldNames);
                    // The out value is taken from m_RegexColNames, which GetQueryBuilderObject
                    // sets in its finally block. An out argument passed through Invoke's object
                    // array is not written back to this local variable, so the field is the way
                    // the names come back.
                    RegexFieldNames = this.m_RegexColNames;
                }
                else
                {
                    alQueryBuilder = GetQueryBuilderObject(out RegexFieldNames);
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GenerateQueryBuilderClass:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GenerateQueryBuilderClass:: StackTrace:'" + err.StackTrace + "'");
            }
            return alQueryBuilder;
        }

        /// <summary>
        /// Reads every row on the UI thread and adds its filters to one QueryBuilderClass. Rows are
        /// visited by ID from 1 to the last ID, and a row with no conjunction selection is skipped
        /// completely.
        /// </summary>
        private ArrayList GetQueryBuilderObject(out List<string> RegexFieldNames)
        {
            ArrayList ANDQueries = new ArrayList();
            ArrayList ORQueries = new ArrayList();
            ArrayList CombinedQueries = new ArrayList();
            // Holds the numeric conjunction for the current row, 0 for OR or NONE and 1 for AND,
            // before it is passed on.
            int controlID = -1;
            object objConjunction = null;
            QueryBuilderClass objANDQueryBuilder = new QueryBuilderClass();
            QueryBuilderClass objORQueryBuilder = new QueryBuilderClass();
            List<string> FieldNames = new List<string>();
            List<string> ORFieldNames = new List<string>();
            RegexFieldNames = null;
            // Cleared before the build starts, so the names from a previous build never survive
            // into this one, even if the build fails early.
            this.m_RegexColNames = null;
            
            try
            {
                // Starts empty for each build, so regex field names never carry over from an
                // earlier search.
                RegexFieldNames = new List<string>();
                int TotalControls = GetLastUsedControlIDFromFlowLayout(this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch);
                if (TotalControls > 0)
                {
                    for (int i = 1; i <= TotalControls; i++)
                    {
                        Control ConjuctionCOmboBoxControl = RetrieveControl(m_NamingConvention_ComboBox + m_ConjunctionComboBoxName + 
                            "_" + i.ToString(), true);
                        if (ConjuctionCOmboBoxControl != null)
                        {
                            objConjunction = RetrieveControlValue(ConjuctionCOmboBoxControl);
                            if (objConjunction != null)
                            {
                                // Both OR and NONE map to 0, and AND maps to 1.
                                controlID = GetNumericConjunction(((ComboBoxItem)objConjunction).ItemName);
                                //if the selected conjunction is last one, then after using it in query, reset it to OR
                                if (i == TotalControls)
                                {
                                    // For example, three rows all set to AND are sent as 1, 1 and
                                    // 0. With ID gaps, TotalControls is still the last existing
                                    // ID, so the reset lands on the real last row.
                                    controlID = 0;
                                }

                                Control SearchField_COmboBoxControl = RetrieveControl(m_NamingConvention_ComboBox + 
                                    m_SearchFieldsCOmboBoxName + "_" + i.ToString(), true);
                                object objSearchFieldSelectedItem = RetrieveControlValue(SearchField_COmboBoxControl);

                                // The conjunction passed here comes from the combo box.
                                // GetFilterDetailsForControlID reads the same combo box again for
                                // the saved detail, so the two can differ only for the last row.
                                AddFilterDetailsToQueryBuilderForControlID(i, controlID, ref objANDQueryBuilder, ref FieldNames, ref RegexFieldNames);
                            }
                        }
                    }
                    // Every row goes into the single AND builder, and the per-row conjunction
                    // inside it tells AND from OR. The OR list stays empty here, so the merge
                    // returns a list holding just this one builder.
                    ANDQueries.Add(objANDQueryBuilder);
                    // With no rows, CombinedQueries stays the empty list created above, not null.
                    CombinedQueries = MergeResults(ANDQueries, ORQueries);
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetQueryBuilderObject:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetQueryBuilderObject:: StackTrace:'" + err.StackTrace + "'");
            }
            finally
            {
                // Runs in the finally block, so GetRegexFieldNames reflects the latest build even
                // when the loop threw part way through.
                this.m_RegexColNames = RegexFieldNames;
                // The field names gathered during the loop are released here. Only RegexFieldNames
                // leaves the method.
                FieldNames = null;
            }
            return CombinedQueries;
        }

        /// <summary>
        /// Returns the list from the latest build or from SetRegexColNames, the same instance and
        /// not a copy. It is null before the first build.
        /// </summary>
        internal List<string> GetRegexFieldNames()
        {
            return this.m_RegexColNames;
        }

        /// <summary>
        /// Replaces the list outright. The next query build overwrites it again.
        /// </summary>
        internal void SetRegexColNames(List<string> RegexColNames)
        {
            this.m_RegexColNames = RegexColNames;
        }
      
        /// <summary>
        /// ANDQueries is extended in place and returned, not copied. Only the OR-only case returns
        /// a shallow clone. Both lists empty gives null.
        /// </summary>
        private ArrayList MergeResults(ArrayList ANDQueries, ArrayList ORQueries)
        {
            ArrayList Queries = null;
            try
            {
                if (ANDQueries == null || ANDQueries.Count == 0)
                {
                    if (ORQueries != null && ORQueries.Count > 0)
                    {
                        Queries = (ArrayList)ORQueries.Clone();
                    }
                }
                else
                {
                    if (ORQueries != null && ORQueries.Count > 0)
                    {
                        // OR entries are appended after the AND entries, keeping their order.
                        for (int i = 0; i < ORQueries.Count; i++)
                        {
                            ANDQueries.Add(ORQueries[i]);
                        }
                        Queries = ANDQueries;
                    }
                    else
                    {
                        Queries = ANDQueries;
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->MergeResults:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->MergeResults:: StackTrace:'" + err.StackTrace + "'");
            }
            return Queries;
        }
        
        /// <summary>
        /// Builds the query filters for one row and records its saved detail. The order matters:
        /// the raw text is kept in SearchString for display and saving before Text is normalised
        /// for pattern building.
        /// </summary>
        private void AddFilterDetailsToQueryBuilderForControlID(int controlID, int conjunction, ref QueryBuilderClass objQueryBuilder,
            ref List<string> FieldNames, ref List<string> RegexFieldNames)
        {
            string FieldName = null;
            string Text = null;
            string RegexTemplate = null;
            string Conjunction = null;
            string RegularExp = null;

            AdvanceSearch.DynamicFilterDetails objDynamicFilterDetails = null;
            string SearchString = null;
            bool IsRegexFilter = false;
            try
            {
                // An empty value box reaches the next step as an empty string, and
                // GetProperSearchStringForRegex returns null for it. For Contains, the
                // Text.Contains call below then throws and the row adds no filter. Other templates
                // go on with a null pattern.
                GetFilterDetailsForControlID(controlID, out FieldName, out Text, out RegexTemplate, out Conjunction);
                // SearchString keeps the user's wording, trimmed. It is passed as the display or
                // search value and saved, so reloaded filters show what the user typed.
                SearchString = Text;

                if(!string.IsNullOrEmpty(SearchString))
                {
                    SearchString = SearchString.Trim();
                }

                // StartsWith and EndsWith drop every space. For example, "Re: Hi" becomes "Re:Hi".
                // Contains only trims.
                Text = GetProperSearchStringForRegex(Text, RegexTemplate);

                // Any template other than Contains counts as a regex filter, including a template
                // name this class does not know. For those, the field name is added to
                // RegexFieldNames.
                if (RegexTemplate != m_RegExpTemplate_Contains)
                {
                    IsRegexFilter = true;
                    // Keeps only letters, digits and whitespace. Continuing the example, "Re:Hi"
                    // becomes "ReHi", and GenerateRegularExpression turns it into "^rehi" for
                    // StartsWith.
                    Text = RemoveSpecialCharacters(Text, false);
                    // A template found in neither the dictionary nor the switch in
                    // GenerateRegularExpression gives a null pattern, which is still passed to the
                    // query builder below.
                    RegularExp = GetRegularExpressionFromVal(RegexTemplate, Text);
                }
                else
                {                    
                    // Contains swaps each listed query-syntax character for a space rather than
                    // deleting it. For example, "a(b)" becomes "a b " and is then split into the
                    // words "a" and "b".
                    Text = RemoveSpecialCharacters_SpecifiedByLucene(Text);
                }

                object objsp = null;
                // Without a subscriber, objsp stays null, and Convert.ToString(null) gives an
                // empty string as the field name.
                if (this.GetProperFieldNameEvent != null)
                {
                    // Called with the field's ItemName and the template name. The returned object
                    // is converted to a string at each place it is used below.
                    objsp = this.GetProperFieldNameEvent.Invoke(FieldName, RegexTemplate);
                }
                
                if (IsRegexFilter)
                {
                    // Duplicates are skipped, so two StartsWith rows on the same field add the
                    // name only once.
                    if (!RegexFieldNames.Contains(System.Convert.ToString(objsp)))
                    {
                        RegexFieldNames.Add(System.Convert.ToString(objsp));
                    }
                }
                
                if (RegexTemplate == m_RegExpTemplate_Contains)
                {
                    // A Contains value with spaces adds one filter per word, all with the same
                    // conjunction and the same original SearchString. For example, "quarterly
                    // report" adds the patterns "quarterly" and "report".
                    if(Text.Contains(" "))
                    {
                        // RemoveEmptyEntries drops the empty pieces left by runs of spaces,
                        // including the spaces inserted for removed special characters.
                        string[] values = Text.Split(new string[] { " " },StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < values.Length; i++)
                        {
                            RegularExp = GetRegularExpressionFromVal(RegexTemplate, values[i]);
                            // The conjunction goes in as the numeric string "0" or "1". The item
                            // type is fixed to MAIL and the filter type to None.
                            objQueryBuilder.AddTextFilterToFiltersList(System.Convert.ToString(objsp), RegularExp, 
                                SearchString, conjunction.ToString(), MessagingItemType.MAIL,
                                FilterType.None);

                            // Only the detail from the last word survives the loop. All words give
                            // equal details anyway, because the detail is built from the whole
                            // SearchString and not from the word.
                            objDynamicFilterDetails = GetDynamicFilterDetailsObj(FieldName, SearchString, RegexTemplate, Conjunction);
                        }
                    }
                    else
                    {
                        RegularExp = GetRegularExpressionFromVal(RegexTemplate, Text);
                        objQueryBuilder.AddTextFilterToFiltersList(System.Convert.ToString(objsp), RegularExp, 
                            SearchString, conjunction.ToString(), MessagingItemType.MAIL, 
                            FilterType.None);
                        
                        objDynamicFilterDetails = GetDynamicFilterDetailsObj(FieldName, SearchString, RegexTemplate, Conjunction);
                    }
                }
                else
                {
                    // The unescaped text is kept for the saved detail, so a reload fills the text
                    // box without backslashes.
                    string DynamicFilterSearchString = SearchString;
                    // Non-Contains filters send the escaped literal text together with the
                    // anchored pattern.
                    SearchString = EscapeSpecialCharacters(SearchString);
                    
                    // RegularExp was built above from letters, digits and spaces only, while
                    // SearchString carries the full text with every other character escaped. For
                    // example, "a.b" is sent with the pattern "^ab" for StartsWith and the search
                    // text "a\.b".
                    objQueryBuilder.AddTextFilterToFiltersList(System.Convert.ToString(objsp), RegularExp, 
                        SearchString, conjunction.ToString(), MessagingItemType.MAIL,
                        FilterType.None);
                        
                    // The saved detail keeps the trimmed, unescaped wording, so reloading shows
                    // exactly what the user typed.
                    objDynamicFilterDetails = GetDynamicFilterDetailsObj(FieldName,DynamicFilterSearchString, RegexTemplate, Conjunction);
                }
                // FieldNames is gathered per build but only cleared in GetQueryBuilderObject's
                // finally block.
                if (!FieldNames.Contains(FieldName))
                {
                    FieldNames.Add(FieldName);
                }

                // Details are collected across every build and are never cleared in this class, so
                // repeated searches add to the same list, apart from exact repeats.
                SaveFilterDetails(objDynamicFilterDetails);
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->AddFilterDetailsToQueryBuilderForControlID:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->AddFilterDetailsToQueryBuilderForControlID:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Packs one row's user-facing values for saving and later reload through LoadGivenFilters.
        /// The conjunction passed in is already the string "0" or "1" from
        /// GetFilterDetailsForControlID.
        /// </summary>
        private AdvanceSearch.DynamicFilterDetails GetDynamicFilterDetailsObj(string FieldName, 
            string Text, string RegexTemplate, string Conjunction)
        {
            AdvanceSearch.DynamicFilterDetails objDynamicFilter = new AdvanceSearch.DynamicFilterDetails();
            objDynamicFilter.Conjunction = Conjunction;
            objDynamicFilter.FieldName = FieldName;
            // Always MAIL, matching the item type used for the query filters of the same row.
            objDynamicFilter.objMessagingItemType = MessagingItemType.MAIL;
            objDynamicFilter.RegexTemplate = RegexTemplate;
            objDynamicFilter.Text = Text;

            if (this.GetSelectedFolderIdsEvent != null)
            {
                // The folder list is fetched again for each detail, so every row of one build asks
                // the handler separately.
                objDynamicFilter.FolderFilters = this.GetSelectedFolderIdsEvent.Invoke();                
            }
            return objDynamicFilter;
        }

        /// <summary>
        /// Creates the list on first use. Duplicates, as judged by
        /// CheckIfDynamicFilterDetailsAlreadyAdded, are dropped.
        /// </summary>
        internal void SaveFilterDetails(AdvanceSearch.DynamicFilterDetails p_DynamicFilterDetails)
        {
            try
            {                
                if (this.m_DynamicFilterDetails == null)
                {
                    this.m_DynamicFilterDetails = new ArrayList();                   
                }

                if (!CheckIfDynamicFilterDetailsAlreadyAdded(p_DynamicFilterDetails))
                {
                    this.m_DynamicFilterDetails.Add(p_DynamicFilterDetails);
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SaveFilterDetails:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SaveFilterDetails:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Two details count as equal when conjunction, field, item type, template and text match
        /// and their folder filter lists have the same count. The folder IDs themselves are not
        /// compared.
        /// </summary>
        private bool CheckIfDynamicFilterDetailsAlreadyAdded(AdvanceSearch.DynamicFilterDetails p_DynamicFilterDetails)
        {
            bool IsAlreadyAttached = false;           
            try
            {
                if (this.m_DynamicFilterDetails != null && this.m_DynamicFilterDetails.Count > 0)
                {
                    foreach (AdvanceSearch.DynamicFilterDetails DynamicFilterObj in this.m_DynamicFilterDetails)
                    {
                        // If either FolderFilters is null, reading its Count throws. The catch
                        // logs it and the method returns false, so the detail is added.
                        if (DynamicFilterObj.Conjunction == p_DynamicFilterDetails.Conjunction &&
                            DynamicFilterObj.FieldName == p_DynamicFilterDetails.FieldName &&
                            DynamicFilterObj.FolderFilters.Count == p_DynamicFilterDetails.FolderFilters.Count &&
                            DynamicFilterObj.objMessagingItemType.ToString() == p_DynamicFilterDetails.objMessagingItemType.ToString() &&
                            DynamicFilterObj.RegexTemplate == p_DynamicFilterDetails.RegexTemplate &&
                            DynamicFilterObj.Text == p_DynamicFilterDetails.Text)
                        {
                            IsAlreadyAttached = true;
                            break;
                        }
                    }
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->CheckIfDynamicFilterDetailsAlreadyAdded:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->CheckIfDynamicFilterDetailsAlreadyAdded:: StackTrace:'" + err.StackTrace + "'");
            }
            return IsAlreadyAttached;
        }

        /// <summary>
        /// Returns the live list, not a copy. It is null until the first detail has been saved.
        /// </summary>
        internal ArrayList GetDynamicFilterDetails()
        {
            return this.m_DynamicFilterDetails;
        }

        /// <summary>
        /// Reads one row's four values. All out values start as null, so a missing row or a combo
        /// box with no selection leaves the rest null after the logged cast error.
        /// </summary>
        private void GetFilterDetailsForControlID(int ControlID, out string FieldName, out string Text, out string RegexTemplate, out string Conjunction)
        {
            FieldName = null;
            Text = null;
            RegexTemplate = null;
            object objSelectedItemValue = null;
            Conjunction = null;
            try
            {
                Control SearchFieldComboBox = RetrieveControl(m_NamingConvention_ComboBox + m_SearchFieldsCOmboBoxName + "_" + ControlID.ToString(), true);
                objSelectedItemValue = RetrieveControlValue(SearchFieldComboBox);                
                // The ItemName is the internal field name, not the translated label the user sees
                // in the combo box.
                FieldName = ((ComboBoxItem)objSelectedItemValue).ItemName;

                Control RegExpTemplateComboBox = RetrieveControl(m_NamingConvention_ComboBox + m_RegExpTemplatesComboBoxName + "_" + ControlID.ToString(), true);
                objSelectedItemValue = RetrieveControlValue(RegExpTemplateComboBox);
                RegexTemplate = ((ComboBoxItem)objSelectedItemValue).ItemName;

                Control TextBoxControl = RetrieveControl(m_NamingConvention_TextBox + m_ValTextBoxName + "_" + ControlID.ToString(), true);
                objSelectedItemValue = RetrieveControlValue(TextBoxControl);
                // Convert.ToString turns the null from a missing text box into an empty string.
                Text = System.Convert.ToString(objSelectedItemValue);

                Control ConjunctionCOmboBox = RetrieveControl(m_NamingConvention_ComboBox + m_ConjunctionComboBoxName + "_" + ControlID.ToString(), true);
                objSelectedItemValue = RetrieveControlValue(ConjunctionCOmboBox);
                // Stored as the numeric string "0" or "1", the same form
                // GetConjunctionStringFromNumericValue expects on reload.
                Conjunction = System.Convert.ToString(GetNumericConjunction(((ComboBoxItem)objSelectedItemValue).ItemName));
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetFilterDetailsForControlID:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetFilterDetailsForControlID:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Null or empty input returns null rather than an empty string, so later steps must cope
        /// with null. Any template other than StartsWith and EndsWith, not only Contains, takes the
        /// trim-only path.
        /// </summary>
        private string GetProperSearchStringForRegex(string SearchString, string RegexTemplate)
        {
            string ReturnString = null;
            try
            {
                if (!string.IsNullOrEmpty(SearchString))
                {
                    if (RegexTemplate == m_RegExpTemplate_StartsWith || 
                     RegexTemplate == m_RegExpTemplate_EndsWith)
                    {                        
                        ReturnString = SearchString.Replace(" ", "");
                        // Replace removes only the space character. This Trim still strips tabs
                        // and line breaks at the ends.
                        ReturnString = ReturnString.Trim();                        
                    }
                    else
                    {
                        ReturnString = SearchString;
                        ReturnString = ReturnString.Trim();
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetProperSearchStringForRegex:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetProperSearchStringForRegex:: StackTrace:'" + err.StackTrace + "'");
            }
            return ReturnString;
        }

        /// <summary>
        /// Turns each "&amp;amp;" back into "&amp;" and leaves every other entity unchanged. For
        /// example, "R&amp;amp;D" becomes "R&amp;D". Null or empty input returns null.
        /// </summary>
        private string ReplaceXMlReserverCharsWithNormalChars(string str)
        {
            string ReturnString = null;
            try
            {
                if (!string.IsNullOrEmpty(str))
                {
                    if (str.Contains("&amp;"))
                    {
                        ReturnString = str.Replace("&amp;", "&");
                    }
                    else
                    {
                        ReturnString = str;
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->ReplaceXMlReserverCharsWithNormalChars:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->ReplaceXMlReserverCharsWithNormalChars:: StackTrace:'" + err.StackTrace + "'");
            }
            return ReturnString;
        }

        /// <summary>
        /// Puts a backslash in front of every character that is not a letter or digit. For example,
        /// "a.b c" becomes "a\.b\ c". Null or empty input returns null.
        /// </summary>
        private string EscapeSpecialCharacters(string  p_Text)
        {
            string ReturnVal = null;
            try
            {
                if (!string.IsNullOrEmpty(p_Text))
                {
                    // The check pattern is case-sensitive, so any uppercase letter also sends the
                    // text through the loop. The loop leaves letters unchanged, so the output is
                    // the same either way.
                    if (CheckIfStringContainsSpecialCharacters(p_Text))
                    {
                        string Text = p_Text;
                        for (int J = 0; J < Text.Length; J++)
                        {
                            char CharAT = Text[J];
                            if (!char.IsLetterOrDigit(CharAT))
                            {
                                // The result starts as null. String concatenation treats null as
                                // empty, so the first character needs no special case.
                                ReturnVal = ReturnVal + "\\" + CharAT.ToString();
                            }
                            else
                            {
                                ReturnVal = ReturnVal + CharAT.ToString();
                            }
                        }
                    }
                    else
                    {
                        ReturnVal = p_Text;
                    }
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->EscapeSpecialCharacters:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->EscapeSpecialCharacters:: StackTrace:'" + err.StackTrace + "'");
            }            
            finally
            {
                p_Text = null;
            }
            return ReturnVal;
        }

        /// <summary>
        /// With ReplaceSpecialCharWithSpace false, other characters are simply dropped. Input made
        /// only of removed characters, or empty input, returns null rather than "". Null input
        /// throws inside the try, is logged, and returns null.
        /// </summary>
        private string RemoveSpecialCharacters(string SearchString, bool ReplaceSpecialCharWithSpace)
        {
            string ReturnString = null;
            try
            {
                string LeftString = SearchString;
                for (int J = 0; J < LeftString.Length; J++)
                {
                    char CharAT = LeftString[J];
                    // IsLetter and IsDigit accept any Unicode letter or digit, so accented and
                    // non-Latin text is kept.
                    if (char.IsLetter(CharAT) || char.IsDigit(CharAT) || char.IsWhiteSpace(CharAT))
                    {
                        ReturnString = ReturnString + CharAT.ToString();
                    }
                    else
                    {
                        if (ReplaceSpecialCharWithSpace)
                        {
                            ReturnString = ReturnString + " ";
                        }
                    }
                }
                if (!string.IsNullOrEmpty(ReturnString))
                {
                    // Trim removes leading and trailing whitespace, including spaces put in for
                    // removed characters at either end when ReplaceSpecialCharWithSpace is true.
                    ReturnString = ReturnString.Trim();
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RemoveSpecialCharacters:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RemoveSpecialCharacters:: StackTrace:'" + err.StackTrace + "'");
            }
            return ReturnString;
        }

        /// <summary>
        /// Replaces each character in the list with a space. Null input throws at the first Replace
        /// and is swallowed by the inner catch, so the result stays null.
        /// </summary>
        private string RemoveSpecialCharacters_SpecifiedByLucene(string SearchString)
        {
            string ReturnString = string.Empty;
            // Thirteen characters in all. Characters outside this list, such as '-', '*', '?',
            // '"', '&' and '|', stay in the text and reach the query unchanged.
            char[] arrSpecialChars = { '\\', '+', '!', '(', ')', ':', '^', '[', ']', '{', '}', '~', '#' };
            try
            {
                ReturnString = SearchString;
                foreach (char STChars in arrSpecialChars)
                {
                    try
                    {
                        ReturnString = ReturnString.Replace(STChars,' ');
                    }
                    catch (Exception) { continue; }
                }
                // Returns from inside the try. The finally still runs before the caller gets the
                // value.
                return ReturnString;
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter - >RemoveSpecialCharacters_SpecifiedByLucene - > " + ex.StackTrace + ex.Message);
            }
            finally
            {
                arrSpecialChars = null;
            }
            return ReturnString;
        }

        /// <summary>
        /// Reports whether any character falls outside lowercase a to z and the digits 0 to 9. For
        /// example, "abc1" gives false, while "Abc" and "a b" give true. Null input makes IsMatch
        /// throw, which is logged, and false is returned.
        /// </summary>
        private bool CheckIfStringContainsSpecialCharacters(string p_Text)
        {
            bool ContainsSPecialCharacter = false;
            try
            {
                System.Text.RegularExpressions.Regex containsABadCharacter = new System.Text.RegularExpressions.Regex("[^a-z0-9]");
                ContainsSPecialCharacter = containsABadCharacter.IsMatch(p_Text);
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->CheckIfStringContainsSpecialCharacters:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->CheckIfStringContainsSpecialCharacters:: StackTrace:'" + err.StackTrace + "'");
            }
            return ContainsSPecialCharacter;
        }

        /// <summary>
        /// A template name missing from the loaded dictionary gives null. That happens, for
        /// example, when the XML file failed to load.
        /// </summary>
        private string GetRegularExpressionFromVal(string RegularExpTemplate, string Value)
        {
            string RegEx = null;
            try
            {
                // ContainsKey throws on a null template name. The catch logs it and the result
                // stays null.
                if (this.m_RegExpTemplates != null && this.m_RegExpTemplates.Count > 0 &&
                    this.m_RegExpTemplates.ContainsKey(RegularExpTemplate))
                {
                    RegExpTemplate expTemplate = this.m_RegExpTemplates[RegularExpTemplate];
                    RegEx = GenerateRegularExpression(Value, expTemplate);
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetRegularExpressionFromVal:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetRegularExpressionFromVal:: StackTrace:'" + err.StackTrace + "'");
            }
            finally
            {
                RegularExpTemplate = null;
                Value = null;
            }
            return RegEx;
        }

        /// <summary>
        /// Unknown or null names fall through to 0, the same as OR.
        /// </summary>
        private int GetNumericConjunction(string Conjunction)
        {
            int Result = 0; 
            try
            {
                // Matches the ItemName constants exactly and with case. The translated display
                // text would not match any of them.
                switch (Conjunction)
                {
                    case Conjunction_NONE:
                        Result = 0;
                        break;
                    case Conjunction_OR:
                        Result = 0;
                        break;
                    case Conjunction_AND:
                        Result = 1;
                        break;                    
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetNumericConjunction:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetNumericConjunction:: StackTrace:'" + err.StackTrace + "'");
            }
            return Result;
        }

        /// <summary>
        /// Always appends at the end of the list, whichever row's add picture was clicked. The new
        /// row is not placed after the clicked one.
        /// </summary>
        private void pictAddCriteria_Click(object sender, EventArgs e)
        {
            try
            {
                CreateAndAddFilterControls();
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->pictAddCriteria_Click:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->pictAddCriteria_Click:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Returns the number of direct children.
        /// </summary>
        private int GetTotalControlsControls(Control p_control)
        {
            int Result = 0;
            try
            {
                if (p_control.InvokeRequired)
                {
                    Result = (int)p_control.Invoke(new GetTotalControlsControlsDelegate(GetTotalControlsControls), p_control);
                }
                else
                {
                    if (p_control != null)
                    {
                        Result = p_control.Controls.Count;
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetTotalControlsControls:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetTotalControlsControls:: StackTrace:'" + err.StackTrace + "'");
            }
            return Result;
        }

        /// <summary>
        /// Makes the combo box a flat, pick-only list of the standard width and selects its first
        /// item. DropDownList stops typed values, so SelectedItem is always one of the added
        /// ComboBoxItem objects or null.
        /// </summary>
        internal void SetDefaultPropertiesToComboBox(ref ComboBox p_comboBox)
        {
            try
            {
                p_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                p_comboBox.FlatStyle = FlatStyle.Flat;
                p_comboBox.Width = m_ComboBoxWidth;

                if (p_comboBox.Items.Count > 0)
                {
                    // Same flag pattern as in SetValueToControl. The default selection of item 0
                    // is reported as programmatic.
                    m_ProgramaticallyItemSelected = true;
                    p_comboBox.SelectedItem = p_comboBox.Items[0];
                    m_ProgramaticallyItemSelected = false;
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SetDefaultPropertiesToComboBox:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SetDefaultPropertiesToComboBox:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        private void txtValue_LostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A click in any row's value box highlights the whole search area, not just that box.
        /// </summary>
        private void txtValue_Click(object sender, EventArgs e)
        {
            try
            {
                SetHighlightingColorToControl();
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->txtValue_Click:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->txtValue_Click:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Runs only when the colour actually changes, so the parent is told once per switch and
        /// not on every click.
        /// </summary>
        private void SetHighlightingColorToControl()
        {
            try
            {
                if (this.m_AdvanceSearchUserControl.InvokeRequired)
                {
                    this.m_AdvanceSearchUserControl.Invoke(new NoParamDelegate(SetHighlightingColorToControl));
                }
                else
                {
                    if (this.m_AdvanceSearchUserControl.BackColor != this.m_ControlHighlightingColor)
                    {
                        this.m_AdvanceSearchUserControl.BackColor = this.m_ControlHighlightingColor;
                        this.m_AdvanceSearchUserControl.pnl_Header.BackColor = this.m_AdvanceSearchUserControl.m_ControlBackColor;
                        if (this.SetColorToParentControlEvent != null)
                        {
                            // Raised only when the colour actually changed, and only after the
                            // user control itself has been recoloured.
                            this.SetColorToParentControlEvent();
                        }
                    }
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SetHighlightingColorToControl:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SetHighlightingColorToControl:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// A row fails validation when its text is empty or still shows the grey "value"
        /// placeholder. Text that equals "value" but has the user's black colour passes. Rows
        /// missing from the ID range are skipped.
        /// </summary>
        internal bool Validate()
        {
            bool valid = true;
            try
            {
                // Marshals the whole check to the UI thread and returns its result.
                if (this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.InvokeRequired)
                {
                    valid = (bool)this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Invoke(new BooleanNoParamDelegate(Validate));
                }
                else
                {
                    int TotalControl = GetLastUsedControlIDFromFlowLayout(this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch);

                    for (int i = 1; i <= TotalControl; i++)
                    {
                        // Uses the literal name "txt_Val_", which equals the text box prefix plus
                        // the value kind name plus an underscore. Renaming those constants would
                        // not change this lookup.
                        Control ControlToEvaluate = RetrieveControl("txt_Val_" + i.ToString(), true);
                        if (ControlToEvaluate != null)
                        {
                            TextBox objTextControl = (TextBox)ControlToEvaluate;
                            if (string.IsNullOrEmpty(objTextControl.Text))
                            {
                                // Stops at the first failing row. The result says only that some
                                // row failed, not which one.
                                valid = false;
                                break;
                            }
                            else
                            {
                                // Both text and colour must match, because the placeholder is
                                // recognised by style and not by content alone.
                                if (objTextControl.Text == m_DefaultTextBoxVal &&
                                   objTextControl.ForeColor == this.m_DefaultTextBoxForeColor)
                                {
                                    valid = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->Validate:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->Validate:: StackTrace:'" + err.StackTrace + "'");
            }
            // Also true when there are no rows, because the loop never runs.
            return valid;
        }

        /// <summary>
        /// Toggles the placeholder. Empty text shows italic grey "value", and an italic box that
        /// has text is cleared to regular black for typing. The italic check is what tells the
        /// placeholder apart from real text.
        /// </summary>
        private void SetDefaultStyleToTextBox(object sender)
        {
            TextBox objTextBox = (TextBox)sender;
            if (string.IsNullOrEmpty(objTextBox.Text))
            {
                objTextBox.Text = m_DefaultTextBoxVal;
                objTextBox.Font = new System.Drawing.Font(this.m_AdvanceSearchUserControl.Font, System.Drawing.FontStyle.Italic);
                objTextBox.ForeColor = Color.LightGray;
            }
            else
            {
                // A box whose real text is in regular style is left alone.
                if (objTextBox.Font.Style == FontStyle.Italic)
                {
                    objTextBox.Text = "";
                    objTextBox.Font = new System.Drawing.Font(this.m_AdvanceSearchUserControl.Font, System.Drawing.FontStyle.Regular);
                    objTextBox.ForeColor = Color.Black;
                }
            }            
        }

        private void comboBox_SearchFields_SelectedIndexChanged(object sender, System.EventArgs e)
        {           
            try
            {
                // The flag decides whether the field-change logic may prompt the user. Code-driven
                // selections pass false.
                if (m_ProgramaticallyItemSelected)
                {
                    Search_Field_SelectedIndexChanged(sender, false);
                }
                else
                {
                    Search_Field_SelectedIndexChanged(sender, true);
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->comboBox_SearchFields_SelectedIndexChanged:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->comboBox_SearchFields_SelectedIndexChanged:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        private void Search_Field_SelectedIndexChanged(object sender, bool PromptIfFieldInUse)
        {
        }

        /// <summary>
        /// Shows an alert titled with the product name and returns the user's choice. If showing it
        /// throws, OK is returned.
        /// </summary>
        internal DialogResult UtilShowAlert(string p_strMessage, SysFramework.Tools.Choice p_objChoice, SysFramework.Tools.IconType p_objIcon)
        {
            string strFunctionName = "UtilShowAlert";
            DialogResult ResultAlert = DialogResult.OK;
            try
            {
                ResultAlert = SysFramework.Tools.SysUtil.ShowAlert(MessageClass.PRODUCT_NAME, p_strMessage, p_objChoice, p_objIcon);
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->" + strFunctionName + ":: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->" + strFunctionName + ":: StackTrace:'" + err.StackTrace + "'");
            }
            return ResultAlert;
        }

        /// <summary>
        /// Reports whether any row other than the one named ExcludeControlName has the given field
        /// ItemName selected. It compares names exactly, walks IDs 1 to the last one, and skips
        /// deleted rows.
        /// </summary>
        private bool CheckIfSearchFieldIsAlreadyInUse(string SelectedSearchField,string ExcludeControlName)
        {
            bool Result = false;
            object objSearchFieldSelectedITem = null;
            try
            {
                if (this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.InvokeRequired)
                {
                    Result = (bool)this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Invoke(new CheckIfSearchFieldIsAlreadyInUseDeleagte(CheckIfSearchFieldIsAlreadyInUse), SelectedSearchField, ExcludeControlName);
                }
                else
                {
                    int TotalControls = GetLastUsedControlIDFromFlowLayout(this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch);
                    for (int i = 1; i <= TotalControls; i++)
                    {
                        Control SearchField_COmboBoxControl = RetrieveControl(m_NamingConvention_ComboBox + m_SearchFieldsCOmboBoxName + 
                            "_" + i.ToString(), true);
                        // The exclusion compares the combo box's full name, so callers pass the
                        // name of that row's field combo box, such as comboBox_SearchFields_2.
                        if (SearchField_COmboBoxControl != null && SearchField_COmboBoxControl.Name != ExcludeControlName)
                        {
                            objSearchFieldSelectedITem = RetrieveControlValue(SearchField_COmboBoxControl);
                            if (objSearchFieldSelectedITem != null)
                            {
                                if (SelectedSearchField == ((ComboBoxItem)objSearchFieldSelectedITem).ItemName)
                                {
                                    Result = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->CheckIfSearchFieldIsAlreadyInUse:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->CheckIfSearchFieldIsAlreadyInUse:: StackTrace:'" + err.StackTrace + "'");
            }
            finally
            {
                objSearchFieldSelectedITem = null;
                SelectedSearchField = null;
                ExcludeControlName = null;
            }
            return Result;
        }

        /// <summary>
        /// Any key press switches to regular black, so typed text never keeps the placeholder
        /// colour that Validate checks for.
        /// </summary>
        private void txtValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                TextBox objTextBox = (TextBox)sender;
                objTextBox.Font = new System.Drawing.Font(this.m_AdvanceSearchUserControl.Font, System.Drawing.FontStyle.Regular);
                objTextBox.ForeColor = Color.Black;
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->txtValue_KeyPress:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->txtValue_KeyPress:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// With SearchInsideChildControls, this finds the row panel from the ID suffix of the name
        /// and then looks the control up inside that panel. Child controls are never direct
        /// children of the flow layout, so a direct lookup would not find them. The lookup returns
        /// null when that row no longer exists.
        /// </summary>
        private Control RetrieveControl(string ControlName, bool SearchInsideChildControls)
        {
            Control control = null;
            try
            {
                if (this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.InvokeRequired)
                {
                    control = (Control)this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Invoke(new RetrieveControlDelegate(RetrieveControl), ControlName,SearchInsideChildControls);
                }
                else
                {
                    if (SearchInsideChildControls)
                    {
                        // For example, "comboBox_Conjunction_4" gives "4", so the panel looked up
                        // is "pnl_CriteriaPanel_4".
                        string ControlID = GetControlIDFromName(ControlName);
                        // Indexing ControlCollection by a string key returns null when no control
                        // has that name, rather than throwing.
                        Control PanelControl = this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Controls[m_NamingConvention_Panel + 
                            m_CriteriaPanelName + "_" + ControlID];
                        if (PanelControl != null)
                        {
                            control = PanelControl.Controls[ControlName];
                        }
                    }
                    else
                    {
                        // The direct lookup is meant for the row panels themselves, which is how
                        // pictDelete_Click uses it.
                        control = this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Controls[ControlName];
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RetrieveControl:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RetrieveControl:: StackTrace:'" + err.StackTrace + "'");
            }
            return control;
        }

        /// <summary>
        /// Appends the given controls to the end of the flow layout, moving to its thread first.
        /// Each add is tried on its own, so a failing control is logged and the rest are still
        /// added.
        /// </summary>
        private void AddControlsToFlowLayout(ref System.Windows.Forms.FlowLayoutPanel flowLayoutPanel, System.Windows.Forms.Control[] controls)
        {
            try
            {
                if (flowLayoutPanel.InvokeRequired)
                {
                    flowLayoutPanel.Invoke(new AddControlsToFlowLayoutDelegate(AddControlsToFlowLayout), flowLayoutPanel, controls);
                }
                else
                {
                    if (controls != null && controls.Length > 0)
                    {
                        for (int i = 0; i < controls.Length; i++)
                        {
                            try
                            {
                                // Appending at the end is what makes the new panel the last child,
                                // which GetLastUsedControlIDFromFlowLayout reads to pick the next
                                // ID.
                                flowLayoutPanel.Controls.Add(controls[i]);
                            }
                            catch (Exception err)
                            {
                                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->AddControlsToFlowLayout:: while adding controls :: Message:'" + err.Message + "'");
                            }
                        }
                    }
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->AddControlsToFlowLayout:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->AddControlsToFlowLayout:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Clearing leaves the panel empty, so the next row created gets ID 1 and again has no
        /// delete button.
        /// </summary>
        internal void RemoveAllFilters()
        {
            try
            {
                if (this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.InvokeRequired)
                {
                    this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Invoke(new NoParamDelegate(RemoveAllFilters));
                }
                else
                {
                    this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Controls.Clear();
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RemoveAllFilters:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RemoveAllFilters:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        private void comboBox_RegexTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {            
        }

        /// <summary>
        /// Returns a TextBox's text or a ComboBox's SelectedItem, read on the owning thread. Any
        /// other control type, or null, gives null. For a combo box the result is a ComboBoxItem,
        /// or null when nothing is selected.
        /// </summary>
        private object RetrieveControlValue(Control p_objControl)
        {
            object objValue = null;
            try
            {
                if (p_objControl != null)
                {
                    if (p_objControl.InvokeRequired)
                    {
                        objValue = p_objControl.Invoke(new RetrieveControlValueDelegate(RetrieveControlValue), p_objControl);
                    }
                    else
                    {
                        switch (p_objControl.GetType().Name)
                        {
                            case "TextBox":
                                objValue = ((TextBox)p_objControl).Text;
                                break;
                            case "ComboBox":
                                objValue = ((ComboBox)p_objControl).SelectedItem;
                                break;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RetrieveControlValue:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RetrieveControlValue:: StackTrace:'" + err.StackTrace + "'");
            }
            return objValue;
        }

        /// <summary>
        /// Sets a TextBox's text, writing null as an empty string, and ignores other control types.
        /// Unlike SetValueToControl it keeps the current font and colour, so the placeholder
        /// styling is not touched.
        /// </summary>
        private void SetControlValue(Control p_control, object ValueToSet)
        {
            try
            {
                if (p_control != null)
                {
                    if (p_control.InvokeRequired)
                    {
                        p_control.Invoke(new SetControlValueDelegate(SetControlValue), p_control, ValueToSet);
                    }
                    else
                    {
                        if (p_control.GetType().Name == "TextBox")
                        {
                            TextBox objTextbox = (TextBox)p_control;
                            if (ValueToSet != null)
                            {
                                objTextbox.Text = System.Convert.ToString(ValueToSet);
                            }
                            else
                            {
                                objTextbox.Text = "";
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SetControlValue:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->SetControlValue:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Looks a control up by name among the direct children of the presenter's flow layout. It
        /// returns null for an empty panel or an unknown name.
        /// </summary>
        private Control GetControl(FlowLayoutPanel p_flowLayoutPanel, string ControlName)
        {
            Control objControl = null;
            try
            {
                if (p_flowLayoutPanel.InvokeRequired)
                {
                    objControl = (Control)p_flowLayoutPanel.Invoke(new GetControlDelegate(GetControl), p_flowLayoutPanel, ControlName);
                }
                else
                {
                    if (p_flowLayoutPanel != null && p_flowLayoutPanel.Controls != null && p_flowLayoutPanel.Controls.Count > 0)
                    {
                        objControl = this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Controls[ControlName];                        
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetControl:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetControl:: StackTrace:'" + err.StackTrace + "'");
            }
            return objControl;
        }

        /// <summary>
        /// The value is lowercased. StartsWith adds "^" before it, EndsWith adds "$" after it, and
        /// Contains leaves it bare. For example, "Inv" with EndsWith gives "inv$". The Name read
        /// from XML must match these constants exactly, because the switch is case-sensitive.
        /// </summary>
        private string GenerateRegularExpression(string p_Vaue, RegExpTemplate p_regExpTemplate)
        {
            string RegEx = null;
            try
            {
                if (p_regExpTemplate != null)
                {
                    switch (p_regExpTemplate.Name)
                    {
                        case m_RegExpTemplate_StartsWith:
                            RegEx = "^" + p_Vaue.ToLower();
                            break;
                        case m_RegExpTemplate_EndsWith:
                            RegEx = p_Vaue.ToLower() + "$";
                            break;
                        case m_RegExpTemplate_Contains:
                            // Contains gets no anchor, so the word may match anywhere in the
                            // field.
                            RegEx = p_Vaue.ToLower();                            
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GenerateRegularExpression:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GenerateRegularExpression:: StackTrace:'" + err.StackTrace + "'");
            }
            finally
            {
                p_Vaue = null;
                p_regExpTemplate = null;
            }
            return RegEx;
        }       

        /// <summary>
        /// Removes the whole row panel chosen by the ID suffix of the clicked picture's name. The
        /// remaining rows keep their IDs.
        /// </summary>
        private void pictDelete_Click(object sender, EventArgs e)
        {
            try
            {
                PictureBox objPictControl = (PictureBox)sender;
                string ControlID = GetControlID(objPictControl);
                Control controlToRemove = RetrieveControl(m_NamingConvention_Panel + m_CriteriaPanelName + "_" + ControlID, false);
                // Deleting the last row, for example row 3 of rows 1 to 3, makes 2 the last ID, so
                // the next new row gets 3 again.
                RemoveControl(controlToRemove, ref this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch);
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->pictDelete_Click:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->pictDelete_Click:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Steps back after RemoveAt so that the control moved into slot i is not skipped.
        /// </summary>
        private void RemoveControlsFromFlowLayoutPanel(string p_ControlID, ref FlowLayoutPanel p_flowLayoutPanel)
        {
            try
            {
                if (p_flowLayoutPanel.InvokeRequired)
                {
                    p_flowLayoutPanel.Invoke(new RemoveControlsFromFlowLayoutPanelDelegate(RemoveControlsFromFlowLayoutPanel), p_ControlID, p_flowLayoutPanel);
                }
                else
                {
                    if (p_flowLayoutPanel.Controls != null && p_flowLayoutPanel.Controls.Count > 0)
                    {
                        for (int i = 0; i < p_flowLayoutPanel.Controls.Count; i++)
                        {
                            try
                            {
                                // Compares the ID suffix of each direct child with the given ID.
                                // Every child whose name ends in that ID is removed, for example
                                // pnl_CriteriaPanel_5 for "5".
                                if (GetControlID(p_flowLayoutPanel.Controls[i]) == p_ControlID)
                                {
                                    p_flowLayoutPanel.Controls.RemoveAt(i);
                                    i--;
                                }                               
                            }
                            catch (Exception err)
                            {
                                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RemoveControlsFromFlowLayoutPanel:: while removing controls :: Message:'" + err.Message + "'");
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RemoveControlsFromFlowLayoutPanel:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RemoveControlsFromFlowLayoutPanel:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Remove does nothing when the control is not in the collection, including when it is
        /// null.
        /// </summary>
        private void RemoveControl(Control p_ControlToRemove, ref FlowLayoutPanel p_flowPanel)
        {
            try
            {
                if (p_flowPanel.InvokeRequired)
                {
                    p_flowPanel.Invoke(new RemoveControlDelegate(RemoveControl), p_ControlToRemove, p_flowPanel);
                }
                else
                {
                    if (p_flowPanel.Controls != null && p_flowPanel.Controls.Count > 0)
                    {
                        p_flowPanel.Controls.Remove(p_ControlToRemove);
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RemoveControl:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->RemoveControl:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Takes the text after the last underscore of the control name. For example,
        /// "pnl_CriteriaPanel_12" gives "12". A name with no underscore gives the whole name,
        /// because LastIndexOf returns -1 and the substring then starts at 0.
        /// </summary>
        private string GetControlID(Control control)
        {
            string ControlID = null;
            try
            {
                if (control != null)
                {
                    if (control.InvokeRequired)
                    {
                        ControlID = (string)control.Invoke(new GetControlIDDelegate(GetControlID), control);
                    }
                    else
                    {
                        if (control.Name != null)
                        {
                            ControlID = control.Name.Substring(control.Name.LastIndexOf('_') + 1);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetIDFromName:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetIDFromName:: StackTrace:'" + err.StackTrace + "'");
            }
            return ControlID;
        }

        /// <summary>
        /// Same suffix rule as GetControlID, applied to a name string. Null or empty input gives
        /// null.
        /// </summary>
        private string GetControlIDFromName(string ControlName)
        {
            string ControlID = null;
            try
            {
                if (!string.IsNullOrEmpty(ControlName))
                {
                    ControlID = ControlName.Substring(ControlName.LastIndexOf('_') + 1);
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetControlIDFromName:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetControlIDFromName:: StackTrace:'" + err.StackTrace + "'");
            }
            return ControlID;
        }

        /// <summary>
        /// Returns the numeric suffix of the last panel in the flow layout, not the number of
        /// panels. After a middle row is deleted, the suffixes have gaps. For example, rows 1, 2
        /// and 3 with row 2 deleted leave panels 1 and 3, and this returns 3. Every loop from 1 to
        /// this value must therefore cope with RetrieveControl returning null for a missing ID.
        /// </summary>
        private int GetLastUsedControlIDFromFlowLayout(FlowLayoutPanel p_flowLayoutPanel)
        {
            string ControlID = null;
            int IntControlID = 0;
            try
            {
                if (p_flowLayoutPanel.InvokeRequired)
                {
                    IntControlID = (int)p_flowLayoutPanel.Invoke(new GetLastUsedControlIDFromFlowLayoutDelegate(GetLastUsedControlIDFromFlowLayout), p_flowLayoutPanel);
                }
                else
                {
                    // An empty panel gives "0", so callers skip their loops. A suffix that does
                    // not parse as a number also leaves the result at 0 through TryParse.
                    if (p_flowLayoutPanel != null && p_flowLayoutPanel.Controls != null && p_flowLayoutPanel.Controls.Count > 0)
                    {
                        // This relies on rows only being appended at the end or removed, never
                        // inserted or reordered, so the last child always holds the highest ID.
                        ControlID = GetControlID(p_flowLayoutPanel.Controls[(p_flowLayoutPanel.Controls.Count - 1)]);
                    }
                    else
                    {
                        ControlID = "0";
                    }

                    int.TryParse(ControlID, out IntControlID);                    
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetLastUsedControlID:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetLastUsedControlID:: StackTrace:'" + err.StackTrace + "'");
            }
            finally
            {
                ControlID = null;
            }
            return IntControlID;
        }

        /// <summary>
        /// Reads the protected field list. Fields typed datetime or boolean, compared without
        /// regard to case, are left out because this screen only builds text filters.
        /// </summary>
        private List<SearchField> GetSearchFieldsFromXmlFile(string p_XMlFilePath)
        {
            List<SearchField> objSearchFields = new List<SearchField>();
            string DecryptedXML = null;
            try
            {
                if (File.Exists(p_XMlFilePath))
                {
                    XmlDocument objXmlDocument = new XmlDocument();

                    FileProtection fileProtection = new FileProtection();
                    // The text returned by FileProtection.DecryptXMLFile is what gets parsed, not
                    // the file read as it is on disk.
                    DecryptedXML = fileProtection.DecryptXMLFile(p_XMlFilePath);
                    
                    objXmlDocument.LoadXml(DecryptedXML);
                    // GetElementsByTagName finds matching elements at any depth in the document
                    // and compares the name with case.
                    XmlNodeList objXmlNodeList = objXmlDocument.GetElementsByTagName(m_SearchField_Mail_TagName);
                    if (objXmlNodeList != null && objXmlNodeList.Count > 0)
                    {
                        foreach (XmlNode objXmlNode in objXmlNodeList)
                        {
                            // Only elements that have all three attributes are used. Others are
                            // silently skipped.
                            if (objXmlNode.Name == m_SearchField_Mail_TagName &&
                               objXmlNode.Attributes[m_SearchField_Attribute_Name] != null &&
                               objXmlNode.Attributes[m_SearchField_Attribute_DisplayName] != null &&
                               objXmlNode.Attributes[m_SearchField_Attribute_Type] != null)
                            {
                                SearchField objSearchField = new SearchField();
                                objSearchField.Name = objXmlNode.Attributes[m_SearchField_Attribute_Name].Value;
                                objSearchField.DisplayName = objXmlNode.Attributes[m_SearchField_Attribute_DisplayName].Value;
                                objSearchField.Type = objXmlNode.Attributes[m_SearchField_Attribute_Type].Value;

                                // The type check runs after the object is built. Fields of the
                                // excluded types are simply not added.
                                if (objXmlNode.Attributes[m_SearchField_Attribute_Type].Value.ToLower() != "datetime" &&
                                    objXmlNode.Attributes[m_SearchField_Attribute_Type].Value.ToLower() != "boolean")
                                {
                                    // Contains uses reference equality here, because SearchField
                                    // defines no equality of its own. A freshly created object
                                    // never matches, so same-named entries are all kept.
                                    if (!objSearchFields.Contains(objSearchField))
                                    {
                                        objSearchFields.Add(objSearchField);
                                    }
                                    objSearchField = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A readable file with no Index elements logs this and returns an empty
                        // list.
                        MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetSearchFieldsFromXmlFile:: Message: unable to find tag '" + m_SearchField_Mail_TagName + "' in '" + m_SearchField_XMLFileName + "'");
                    }
                }
                else
                {
                    MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetSearchFieldsFromXmlFile:: Message: unable to find xml file '" + m_SearchField_XMLFileName + "'");
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetSearchFieldsFromXmlFile:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetSearchFieldsFromXmlFile:: StackTrace:'" + err.StackTrace + "'");
            }
            finally
            {
                p_XMlFilePath = null;
                DecryptedXML = null;
            }
            return objSearchFields;
        }

        /// <summary>
        /// Reads the protected template file into a dictionary keyed by Name. When names repeat,
        /// the first one wins.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, RegExpTemplate> GetRegExpTemplatesFromXMlFile(string p_XMlFilePath)
        {
            System.Collections.Generic.Dictionary<string, RegExpTemplate> objRegExpTemplates = new System.Collections.Generic.Dictionary<string, RegExpTemplate>();
            string DecryptedXML = null;
            try
            {
                if (File.Exists(p_XMlFilePath))
                {
                    XmlDocument objXmlDocument = new XmlDocument();

                    FileProtection objFileProtection = new FileProtection();
                    DecryptedXML = objFileProtection.DecryptXMLFile(p_XMlFilePath);

                    objXmlDocument.LoadXml(DecryptedXML);
                    // Template elements are read wherever they sit in the document.
                    XmlNodeList objXmlNodeList = objXmlDocument.GetElementsByTagName(m_Tag_Name);
                    if (objXmlNodeList != null && objXmlNodeList.Count > 0)
                    {
                        foreach (XmlNode objXmlNode in objXmlNodeList)
                        {
                            // The tag comparison ignores case. GetElementsByTagName has already
                            // matched the exact name, so this check only repeats it.
                            if (objXmlNode.Name.ToLower() == m_Tag_Name.ToLower() &&
                               objXmlNode.Attributes[m_Attribute_Name] != null &&
                               objXmlNode.Attributes[m_Attribute_DisplayName] != null &&
                               objXmlNode.Attributes[m_Attribute_Metacharacter] != null)
                            {
                                RegExpTemplate objRegExpTemplate = new RegExpTemplate();
                                objRegExpTemplate.Name = objXmlNode.Attributes[m_Attribute_Name].Value;
                                objRegExpTemplate.DisplayName = objXmlNode.Attributes[m_Attribute_DisplayName].Value;
                                objRegExpTemplate.MetaCharacter = objXmlNode.Attributes[m_Attribute_Metacharacter].Value;

                                // Keys are compared with case, so "Contains" and "contains" would
                                // become two separate entries.
                                if (!objRegExpTemplates.ContainsKey(objRegExpTemplate.Name))
                                {
                                    objRegExpTemplates.Add(objRegExpTemplate.Name, objRegExpTemplate);
                                }
                                objRegExpTemplate = null;
                            }
                        }
                    }
                    else
                    {
                        MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetRegExpTemplatesFromXMlFile:: Message: unable to find tag '" + m_Tag_Name + "' in '" + m_XMLFileName + "'");
                    }
                }
                else
                {
                    MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetRegExpTemplatesFromXMlFile:: Message: unable to find xml file '" + m_XMLFileName + "'");
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetRegExpTemplatesFromXMlFile:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->GetRegExpTemplatesFromXMlFile:: StackTrace:'" + err.StackTrace + "'");
            }
            finally
            {
                p_XMlFilePath = null;
                DecryptedXML = null;
            }
            return objRegExpTemplates;
        }

        /// <summary>
        /// Replaces the items only when there are fields to show, so an empty list leaves any
        /// existing items in place. Display text comes from the resource key built from the
        /// uppercased field name.
        /// </summary>
        private void FillComboBoxWithSearchFields(ref ComboBox comboBox, System.Collections.Generic.List<SearchField> SearchFields)
        {
            try
            {
                if (comboBox.InvokeRequired)
                {
                    comboBox.Invoke(new FillComboBoxWithSearchFieldsDelegate(FillComboBoxWithSearchFields), comboBox, SearchFields);
                }
                else
                {
                    if (SearchFields != null && SearchFields.Count > 0)
                    {
                        if (comboBox.Items.Count > 0)
                        {
                            comboBox.Items.Clear();
                        }
                        foreach (SearchField objSearchField in SearchFields)
                        {
                            // For example, a field named Subject uses the key
                            // SEARCHUSERCONTROL_CRITERIA_SUBJECT.
                            string DisplayName = ResourceFetcher.GetStringValue("SEARCHUSERCONTROL_CRITERIA_" + objSearchField.Name.ToUpper());
                            // The three date fields are kept out of the drop-down even when their
                            // type is not marked datetime in the file.
                            if (objSearchField.Name.ToLower() != "senton" && objSearchField.Name.ToLower() != "receiveddatetime" 
                                && objSearchField.Name.ToLower() != "lastmodificationtime")
                                comboBox.Items.Add(new ComboBoxItem(DisplayName, objSearchField.Name));
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->FillComboBoxWithSearchFields:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->FillComboBoxWithSearchFields:: StackTrace:'" + err.StackTrace + "'");
            }
            finally
            {
                SearchFields = null;
            }
        }

        /// <summary>
        /// OR is added first, so SetDefaultPropertiesToComboBox makes OR the default conjunction.
        /// NONE is never offered.
        /// </summary>
        private void FillComboBoxWithConunctions(ref ComboBox comboBox)
        {
            try
            {
                if (comboBox.InvokeRequired)
                {
                    comboBox.Invoke(new FillComboBoxWithConunctionsDelegate(FillComboBoxWithConunctions), comboBox);
                }
                else
                {
                    if (comboBox.Items.Count > 0)
                    {
                        comboBox.Items.Clear();
                    }
                    // The keys become SEARCHUSERCONTROL_CONJUNCTION_OR and
                    // SEARCHUSERCONTROL_CONJUNCTION_AND, the same keys GetDisplayName builds from
                    // the upper-cased ItemName.
                    string KeyPrefix = "SEARCHUSERCONTROL_CONJUNCTION_";

                    comboBox.Items.Add(new ComboBoxItem(ResourceFetcher.GetStringValue(KeyPrefix + Conjunction_OR), Conjunction_OR));
                    comboBox.Items.Add(new ComboBoxItem(ResourceFetcher.GetStringValue(KeyPrefix + Conjunction_AND), Conjunction_AND));
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->FillComboBoxWithConunctions:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->FillComboBoxWithConunctions:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Relabels every combo box in every row from resources while keeping each ItemName. Saved
        /// values and selections by name therefore still match after a language change.
        /// </summary>
        internal void ChangeLanguage()
        {
            try
            {
                if (this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.InvokeRequired)
                {
                    this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Invoke(new NoParamDelegate(ChangeLanguage));
                }
                else
                {
                    if (this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch != null && 
                        this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Controls.Count > 0)
                    {
                        foreach (Control control in this.m_AdvanceSearchUserControl.flowLayoutPnl_AdvanceSearch.Controls)
                        {
                            IterateChildControlsAndChangeLanguage(control);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->ChangeLanguage:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->ChangeLanguage:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Only direct children of each row panel are visited. Combo boxes are told apart by the
        /// name prefix they were given in CreateFilterControls.
        /// </summary>
        private void IterateChildControlsAndChangeLanguage(Control control)
        {
            try
            {
                if (control != null && control.Controls.Count > 0)
                {
                    for (int i = 0; i < control.Controls.Count; i++)
                    {
                        if (control.Controls[i].GetType().Name == "ComboBox")
                        {
                            // Contains is used on the name, not a prefix test. The three kind
                            // names do not overlap, so each combo box matches one branch at most.
                            if (control.Controls[i].Name.Contains(m_NamingConvention_ComboBox + m_SearchFieldsCOmboBoxName))
                            {
                                ComboBox objComboBox = (ComboBox)control.Controls[i];
                                ChangeLanguageOfComboBox(ref objComboBox);
                            }
                            else if (control.Controls[i].Name.Contains(m_NamingConvention_ComboBox + m_RegExpTemplatesComboBoxName))
                            {
                                ComboBox objComboBox = (ComboBox)control.Controls[i];
                                ChangeLanguageOfComboBox(ref objComboBox);
                            }
                            else if (control.Controls[i].Name.Contains(m_NamingConvention_ComboBox + m_ConjunctionComboBoxName))
                            {
                                ComboBox objComboBox = (ComboBox)control.Controls[i];
                                ChangeLanguageOfComboBox(ref objComboBox);
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->IterateChildControlsAndChangeLanguage:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->IterateChildControlsAndChangeLanguage:: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Each item is replaced with a new ComboBoxItem that has the same ItemName and the new
        /// display text.
        /// </summary>
        private void ChangeLanguageOfComboBox(ref ComboBox comboBox)
        {
            string strFunctionName = "ChangeLanguageOfComboBox";
            try
            {
                if (comboBox.InvokeRequired)
                {
                    comboBox.Invoke(new ChangeLanguageOfSearchFieldsDelegate(ChangeLanguageOfComboBox), comboBox);
                }
                else
                {
                    if (comboBox.Items.Count > 0)
                    {
                        for (int i = 0; i < comboBox.Items.Count; i++)
                        {
                            ComboBoxItem objComboBoxItem = (ComboBoxItem)comboBox.Items[i];
                            string DisplayName = GetDisplayName(comboBox, objComboBoxItem);
                            // If GetDisplayName returns null, the item is still replaced, now with
                            // a null label.
                            comboBox.Items[i] = new ComboBoxItem(DisplayName, objComboBoxItem.ItemName);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->" + strFunctionName + ":: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->" + strFunctionName + ":: StackTrace:'" + err.StackTrace + "'");
            }
        }

        /// <summary>
        /// Picks the resource key family from the combo box name. A name that matches none of the
        /// families gives null display text.
        /// </summary>
        private string GetDisplayName(ComboBox comboBox, ComboBoxItem item)
        {
            string strFunctionName = "GetDisplayName";
            string DisplayName = null;
            try
            {
                if (comboBox.Name.Contains(m_SearchFieldsCOmboBoxName))
                {
                    // Uses the same key families as the fill methods, so relabelled text matches
                    // what a freshly built row would show.
                    DisplayName = ResourceFetcher.GetStringValue("SEARCHUSERCONTROL_CRITERIA_" + (item.ItemName.ToUpper()));
                }
                else if (comboBox.Name.Contains(m_RegExpTemplatesComboBoxName))
                {
                    DisplayName = ResourceFetcher.GetStringValue("PREDEFINED_SEARCH_USERCONTROL_REGEX_TEMPLATE_" + (item.ItemName.ToUpper()));
                }
                else if (comboBox.Name.Contains(m_ConjunctionComboBoxName))
                {
                    DisplayName = ResourceFetcher.GetStringValue("SEARCHUSERCONTROL_CONJUNCTION_" + (item.ItemName.ToUpper()));
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->" + strFunctionName + ":: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->" + strFunctionName + ":: StackTrace:'" + err.StackTrace + "'");
            }
            finally
            {
                strFunctionName = null;
            }
            return DisplayName;
        }

        /// <summary>
        /// Replaces the template combo box items with one entry per loaded template, labelled from
        /// the key PREDEFINED_SEARCH_USERCONTROL_REGEX_TEMPLATE_ plus the upper-cased Name. A null
        /// or empty dictionary leaves the existing items in place.
        /// </summary>
        private void FillComboBoxWithRegExpTemplates(ref ComboBox comboBox, System.Collections.Generic.Dictionary<string,RegExpTemplate> templates)
        {
            try
            {
                if (comboBox.InvokeRequired)
                {
                    comboBox.Invoke(new FillComboBoxWithRegExpTemplatesDelegate(FillComboBoxWithRegExpTemplates), comboBox, templates);
                }
                else
                {
                    if (templates != null && templates.Count > 0)
                    {
                        if (comboBox.Items.Count > 0)
                        {
                            comboBox.Items.Clear();
                        }
                        foreach (KeyValuePair<string, RegExpTemplate> objRegTemplate in templates)
                        {
                            string DisplayName = ResourceFetcher.GetStringValue("PREDEFINED_SEARCH_USERCONTROL_REGEX_TEMPLATE_" + objRegTemplate.Value.Name.ToUpper());
                            // The ItemName is the template Name, which is the key
                            // GetRegularExpressionFromVal looks up later.
                            comboBox.Items.Add(new ComboBoxItem(DisplayName,objRegTemplate.Value.Name));
                        }
                    }
                }
            }
            catch(Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->FillComboBoxWithRegExpTemplates:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->FillComboBoxWithRegExpTemplates:: StackTrace:'" + err.StackTrace + "'");
            }
            finally
            {
                templates = null;
            }            
        }

        /// <summary>
        /// Known raw formats are saved in their own format, and anything else uses DefaultFormat. A
        /// null image or a failed save returns null.
        /// </summary>
        internal byte[] imageToByteArray(Image imageIn, System.Drawing.Imaging.ImageFormat DefaultFormat)
        {
            try
            {
                if (imageIn != null)
                {
                    // The stream holds the whole encoded image in memory, and ToArray copies its
                    // bytes out into a new array.
                    MemoryStream ms = new MemoryStream();
                    if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                    {
                        imageIn.Save(ms, imageIn.RawFormat);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Emf);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Exif))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Exif);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Icon);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    else if (imageIn.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
                    {
                        imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Tiff);
                    }
                    else
                    {
                        imageIn.Save(ms, DefaultFormat);
                    }
                    return ms.ToArray();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception err)
            {
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->imageToByteArray:: Message:'" + err.Message + "'");
                MessageClass.m_objLogFile.Error("AdvanceSearchPresenter->imageToByteArray:: StackTrace:'" + err.StackTrace + "'");
            }
            return null;
        }
        #endregion

        #region DELEGATES
        /// <summary>
        /// These delegate types exist for Control.Invoke. Each one matches the signature of the
        /// method that re-enters itself on the UI thread through it.
        /// </summary>
        private delegate int GetTotalControlsControlsDelegate(Control p_control);

        private delegate void RemoveControlsFromFlowLayoutPanelDelegate(string p_ControlID, ref FlowLayoutPanel p_flowLayoutPanel);

        private delegate void RemoveControlDelegate(Control p_ControlToRemove, ref FlowLayoutPanel p_flowPanel);

        private delegate object RetrieveControlValueDelegate(Control p_objControl);

        private delegate void SetControlValueDelegate(Control p_control, object ValueToSet);

        private delegate void SetValueToControlDelegate(Control control, object Value);

        private delegate System.Collections.ArrayList QueryBuilderClassDelegate(out List<string> RegexFieldNames);

        /// <summary>
        /// Used for an event rather than for marshalling. SetColorToParentControlEvent is of this
        /// type.
        /// </summary>
        internal delegate void SetColorToParentControlDelegate();

        private delegate Control GetControlDelegate(FlowLayoutPanel p_flowLayoutPanel, string ControlName);

        private delegate bool BooleanNoParamDelegate();

        private delegate void NoParamDelegate();

        private delegate Control RetrieveControlDelegate(string ControlName, bool SearchInsideChildControl);

        private delegate void AddControlsToFlowLayoutDelegate(ref FlowLayoutPanel flowLayoutPanel, Control[] controls);

        private delegate bool CheckIfSearchFieldIsAlreadyInUseDeleagte(string SelectedSearchField, string ExcludeControlName);

        private delegate void ChangeLanguageOfSearchFieldsDelegate(ref ComboBox comboBox);

        private delegate void FillComboBoxWithSearchFieldsDelegate(ref ComboBox comboBox, System.Collections.Generic.List<SearchField> SearchFields);

        private delegate void FillComboBoxWithRegExpTemplatesDelegate(ref ComboBox comboBox, System.Collections.Generic.Dictionary<string, RegExpTemplate> templates);

        private delegate void FillComboBoxWithConunctionsDelegate(ref ComboBox comboBox);

        private delegate string GetControlIDDelegate(Control control);

        private delegate int GetLastUsedControlIDFromFlowLayoutDelegate(FlowLayoutPanel p_flowLayoutPanel);
        #endregion
    }
}
