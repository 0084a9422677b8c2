/*
 * Loads decrypted XML definitions of regular-expression templates grouped by category, fills the
 * category and template combo boxes of a PreDefinedSearch view, and turns the chosen template into
 * a QueryBuilderClass. The constructor reads two files once: the template file from an XML folder
 * beside the executing assembly, and the search-field list from an XML folder under the
 * application startup path. Later calls only read the resulting dictionary and list. Combo box
 * work and control reads are moved onto the control's thread through Invoke when called from
 * another thread. Each method catches and logs its own exceptions, so a missing or unreadable file
 * leaves an empty dictionary or list. RegularExpressionDetails carries one template's category,
 * name and expression.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace SelriVel.Tools.SearchUI.Classes
{
    class PreDefinedSearchPresenter
    {
        private const string CLASS_NAME = "PreDefinedSearchPresenter";

        /// <summary>
        /// View whose category and template combo boxes GenerateQueryBuilderClass reads the
        /// selections from; set once in the constructor.
        /// </summary>
        private SelriVel.Tools.SearchUI.UserControls.PreDefinedSearch m_PredefinedSearch = null;

        private const string PreDefinedSearch_XML_File_Name = "PreDefinedSearch.xml";
        private const string TagName_Category = "Category";
        private const string TagName_Template = "Template";
        private const string Attribute_Name = "Name";
        private const string Attribute_Expression = "Expression";
        private const string Attribute_Visible = "Visible";
        /// <summary>
        /// Full path of the template file in an XML folder next to the executing assembly's file;
        /// built in the constructor.
        /// </summary>
        string PreDefinedSearch_XML_PATH = null;
        /// <summary>
        /// Maps a category name to its own map of template name to details. It holds only templates
        /// whose Visible attribute is true. It is empty when the file is missing or unreadable, and
        /// null only if the constructor failed before assigning it.
        /// </summary>
        private Dictionary<string, Dictionary<string, RegularExpressionDetails>> m_regularExpCategoryAndTemplates = null;

        /// <summary>
        /// Path of the search-field file in an XML folder under Application.StartupPath, which need
        /// not be the folder used for the template file.
        /// </summary>
        string m_SearchField_XMLPath = null;
        /// <summary>
        /// Element name read from the search-field file; each matching element that has Name,
        /// Display_name and Type attributes becomes one SearchField.
        /// </summary>
        string m_SearchField_Mail_TagName = ("Index");
        string m_SearchField_Contact_TagName = ("ContactField");
        string m_SearchField_Attachment_TagName = ("AttachmentField");
        string m_SearchField_Calendar_TagName = ("CalendarField");
        string m_SearchField_Attribute_Name = "Name";
        string m_SearchField_Attribute_DisplayName = "Display_name";
        string m_SearchField_Attribute_Type = "Type";
        /// <summary>
        /// Fallback field list: GenerateQueryBuilderClass adds one filter per entry when the event
        /// supplies no field names.
        /// </summary>
        internal List<AdvanceSearchPresenter.SearchField> m_searchFields = null;
        string m_SearchField_XMLFileName = "IndexAttribute.xml";

        /// <summary>
        /// Optional hook that picks the fields to search for a template. When it is unset, or
        /// returns null or an empty list, every entry of m_searchFields is used instead. With
        /// several handlers attached, only the last handler's returned list is kept.
        /// </summary>
        internal event GetFieldNamesToSearchInDelegate GetFieldNamesToSearchInEvent;
        internal delegate List<String> GetFieldNamesToSearchInDelegate(RegularExpressionDetails regularExpressionDetails);


        /// <summary>
        /// Both files are read here. An exception while building a path is logged and leaves every
        /// field assigned after it null, which the fill and query methods check before use.
        /// </summary>
        public PreDefinedSearchPresenter(SelriVel.Tools.SearchUI.UserControls.PreDefinedSearch p_PredefinedSearch)
        {
            try
            {
                m_PredefinedSearch = p_PredefinedSearch;
                PreDefinedSearch_XML_PATH = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "XML", PreDefinedSearch_XML_File_Name);

                // Templates are loaded before the search fields, and both are read only once, so
                // later edits to either file reach only a newly built presenter.
                m_regularExpCategoryAndTemplates = GetRegularExpressionCategoryAndTemplatesFromXML(PreDefinedSearch_XML_PATH);

                m_SearchField_XMLPath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "XML", m_SearchField_XMLFileName);
                m_searchFields = GetSearchFieldsFromXmlFile(m_SearchField_XMLPath);
                
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->PreDefinedSearchPresenter:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->PreDefinedSearchPresenter:: StackTrace:'" + ex.StackTrace + "'");
            }
        }

        /// <summary>
        /// Reads every Category element and maps its Name attribute to the visible templates that
        /// GetTemplatesForCategory finds under it; categories without a Name are skipped. A missing
        /// file, no Category tags, or a failed decrypt or parse yields an empty dictionary after
        /// logging.
        /// </summary>
        private Dictionary<string, Dictionary<string, RegularExpressionDetails>> GetRegularExpressionCategoryAndTemplatesFromXML(string XmlFilePath)
        {
            Dictionary<string, Dictionary<string, RegularExpressionDetails>> regularExpCategoryAndTemplates = new Dictionary<string, Dictionary<string, RegularExpressionDetails>>();
            string sAslXmlData = null;
            try
            {
                if (System.IO.File.Exists(XmlFilePath))
                {
                    XmlDocument doc = new XmlDocument();
                    // The file's text comes back from DecryptXMLFile and is parsed with LoadXml,
                    // rather than loading the path directly.
                    sAslXmlData = new TORTEZA.MailExaminerCommon.FileProtection().DecryptXMLFile(XmlFilePath);
                    doc.LoadXml(sAslXmlData);
                    // GetElementsByTagName finds Category elements at any depth of the document,
                    // not only directly under the root.
                    XmlNodeList indexFieldNodeList = doc.GetElementsByTagName(TagName_Category);
                    if (indexFieldNodeList != null && indexFieldNodeList.Count > 0)
                    {
                        foreach (XmlNode node in indexFieldNodeList)
                        {
                            // Each category has its own try, so a bad node is logged and the loop
                            // moves on. A repeated category Name makes Add throw here, which keeps
                            // the first category with that name.
                            try
                            {
                                if (node.Name.ToLower() == TagName_Category.ToLower())
                                {
                                    if (node.Attributes[Attribute_Name] != null)
                                    {
                                        Dictionary<string, RegularExpressionDetails> templatesForCategory = GetTemplatesForCategory(node);
                                        regularExpCategoryAndTemplates.Add(node.Attributes[Attribute_Name].Value, templatesForCategory);
                                        templatesForCategory = null;
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetRegularExpressionCategoryAndTemplatesFromXML:: foreach :: Message:'" + ex.Message + "'");
                            }
                        }
                    }
                    else
                    {
                        MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetRegularExpressionCategoryAndTemplatesFromXML:: Message:' Unable to find Tag 'Category' in " + PreDefinedSearch_XML_File_Name);
                    }
                }
                else
                {
                    MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetRegularExpressionCategoryAndTemplatesFromXML:: Message:' Unable to find " + PreDefinedSearch_XML_File_Name);
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetRegularExpressionCategoryAndTemplatesFromXML:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetRegularExpressionCategoryAndTemplatesFromXML:: StackTrace:'" + ex.StackTrace + "'");
            }
            finally
            {
                XmlFilePath = null;
                sAslXmlData = null;
            }
            return regularExpCategoryAndTemplates;
        }

        /// <summary>
        /// Collects the Template children of one Category node that carry Name and Expression
        /// attributes and whose Visible value is "true" in any letter case; other templates are
        /// dropped without logging. Each kept entry records the category's Name, its own Name and
        /// its Expression, keyed by its own Name.
        /// </summary>
        private Dictionary<string, RegularExpressionDetails> GetTemplatesForCategory(XmlNode p_CategoryNode)
        {
            Dictionary<string, RegularExpressionDetails> templatesForCategory = new Dictionary<string, RegularExpressionDetails>();
            try
            {
                if (p_CategoryNode != null && p_CategoryNode.HasChildNodes)
                {
                    // A second template with an existing Name makes Add throw. The outer catch
                    // then ends the loop, so that template and every later one in the category are
                    // lost, while the earlier ones are still returned.
                    foreach (XmlNode childNode in p_CategoryNode.ChildNodes)
                    {
                        if (childNode.Name.ToLower() == TagName_Template.ToLower())
                        {
                            if (childNode.Attributes[Attribute_Name] != null && childNode.Attributes[Attribute_Expression] != null && childNode.Attributes[Attribute_Visible] != null && childNode.Attributes[Attribute_Visible].Value.ToLower() == ("true"))
                            {
                                RegularExpressionDetails regExpDetails = new RegularExpressionDetails();
                                regExpDetails.Category = p_CategoryNode.Attributes[Attribute_Name].Value;
                                regExpDetails.TemplateName = childNode.Attributes[Attribute_Name].Value;
                                regExpDetails.Expression = childNode.Attributes[Attribute_Expression].Value;
                                templatesForCategory.Add(childNode.Attributes[Attribute_Name].Value, regExpDetails);
                                regExpDetails = null;
                            }
                        }
                        else
                        {
                            // Any child not named Template, such as an XML comment node, is logged
                            // here without stopping the loop.
                            MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetTemplatesForCategory:: Message: 'Unable to find childNode named 'Template under node named 'Category'");
                        }
                    }
                }
                else
                {
                    // A Category with no children gets an empty dictionary, which the caller still
                    // adds under the category's name, so it still appears in the category list.
                    MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetTemplatesForCategory:: Message: 'either caregoryNode is null or there are no childNodes'.");
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetTemplatesForCategory:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetTemplatesForCategory:: StackTrace:'" + ex.StackTrace + "'");

            }
            finally
            {
                p_CategoryNode = null;
                
            }
            return templatesForCategory;
        }

        /// <summary>
        /// Clears the combo box and adds one ComboBoxItem per category, showing localized text and
        /// keeping the raw category name as ItemName for GenerateQueryBuilderClass. When called
        /// from another thread, it re-enters itself through Invoke on the control's thread.
        /// </summary>
        internal void FillComboBoxWithCategories(ref ComboBox p_comboBox)
        {
            try
            {
                if (p_comboBox.InvokeRequired)
                {
                    p_comboBox.Invoke(new FillComboBoxWithCategoriesDelegate(FillComboBoxWithCategories), new object[] { p_comboBox });
                }
                else
                {
                    // Cleared first, so a null or empty dictionary, or an exception below, leaves
                    // the box empty or partly filled rather than holding stale items.
                    p_comboBox.Items.Clear();
                    if (m_regularExpCategoryAndTemplates != null && m_regularExpCategoryAndTemplates.Count > 0)
                    {
                        foreach (KeyValuePair<string, Dictionary<string, RegularExpressionDetails>> item in m_regularExpCategoryAndTemplates)
                        {
                            // Items come in the dictionary's enumeration order. The resource key
                            // is the prefix plus the upper-cased name with only letters and digits
                            // kept: a category "Credit Card" looks up
                            // PREDEFINED_TEMPLATES_CREDITCARD.
                            string stringValue = ResourceFetcher.GetStringValue("PREDEFINED_TEMPLATES_" + RemoveWhiteSpace(item.Key.ToUpper()));
                            p_comboBox.Items.Add(new ComboBoxItem(stringValue, item.Key));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->FillComboBoxWithCategories:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->FillComboBoxWithCategories:: StackTrace:'" + ex.StackTrace + "'");

            }
        }

        /// <summary>
        /// Keeps only letters and digits, so punctuation is dropped as well as whitespace: "E-Mail
        /// 2" becomes "EMail2". Null or empty input, or input with no letters or digits, returns
        /// null, and concatenating that null leaves the resource key as its bare prefix.
        /// </summary>
        private string RemoveWhiteSpace(string str)
        {
            string result = null;
            try
            {
                if (!string.IsNullOrEmpty(str))
                {
                    foreach (var c in str)
                    {
                        if (!char.IsWhiteSpace(c))
                        {
                            if (char.IsLetterOrDigit(c))
                            {
                                result += c;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(result))
                    {
                        result = result.Trim();
                    }
                }

            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->RemoveWhiteSpace:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->RemoveWhiteSpace:: StackTrace:'" + ex.StackTrace + "'");

            }
            return result;
        }

        private delegate void FillComboBoxWithCategoriesDelegate(ref ComboBox p_comboBox);

        /// <summary>
        /// Clears the combo box and lists the templates of one category, using the same
        /// localized-text key and ItemName scheme as the category list. A null or empty Category
        /// leaves the box empty.
        /// </summary>
        internal void FillComboBoxWithCategoryTempates(string Category, ref ComboBox p_comboBox)
        {
            try
            {
                if (p_comboBox.InvokeRequired)
                {
                    p_comboBox.Invoke(new FillComboBoxWithCategoryTempatesDelegate(FillComboBoxWithCategoryTempates), new object[] { Category, p_comboBox });
                }
                else
                {
                    p_comboBox.Items.Clear();
                    if (!string.IsNullOrEmpty(Category) && m_regularExpCategoryAndTemplates != null && m_regularExpCategoryAndTemplates.Count > 0)
                    {
                        // A category name that is not in the dictionary makes this indexer throw
                        // KeyNotFoundException; the catch below logs it and the box stays empty.
                        Dictionary<string, RegularExpressionDetails> dict = m_regularExpCategoryAndTemplates[Category];
                        if (dict != null && dict.Count > 0)
                        {
                            foreach (KeyValuePair<string, RegularExpressionDetails> item in dict)
                            {
                                string stringValue = ResourceFetcher.GetStringValue("PREDEFINED_TEMPLATES_" + RemoveWhiteSpace(item.Key.ToUpper()));
                                p_comboBox.Items.Add(new ComboBoxItem(stringValue, item.Key));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->FillComboBoxWithCategoryTempates:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->FillComboBoxWithCategoryTempates:: StackTrace:'" + ex.StackTrace + "'");

            }
        }
        private delegate void FillComboBoxWithCategoryTempatesDelegate(string Category, ref ComboBox p_comboBox);

        /// <summary>
        /// Builds the fallback SearchField list from each Index element, found at any depth, that
        /// has Name, Display_name and Type attributes; incomplete elements are skipped. The
        /// Contains check leaves a field out only when SearchField's equality finds an equal entry
        /// already in the list.
        /// </summary>
        private List<AdvanceSearchPresenter.SearchField> GetSearchFieldsFromXmlFile(string p_XMlFilePath)
        {
            List<AdvanceSearchPresenter.SearchField> searchFields = new List<AdvanceSearchPresenter.SearchField>();
            string sAslXmlData = null;
            try
            {
                if (System.IO.File.Exists(p_XMlFilePath))
                {
                    XmlDocument doc = new XmlDocument();
                    sAslXmlData = new TORTEZA.MailExaminerCommon.FileProtection().DecryptXMLFile(p_XMlFilePath);
                    doc.LoadXml(sAslXmlData);
                    XmlNodeList indexFieldNodeList = doc.GetElementsByTagName(m_SearchField_Mail_TagName);
                    if (indexFieldNodeList != null && indexFieldNodeList.Count > 0)
                    {
                        foreach (XmlNode node in indexFieldNodeList)
                        {
                            if (node.Name == m_SearchField_Mail_TagName)
                            {
                                if (node.Attributes[m_SearchField_Attribute_Name] != null && node.Attributes[m_SearchField_Attribute_DisplayName] != null && node.Attributes[m_SearchField_Attribute_Type] != null)
                                {
                                    AdvanceSearchPresenter.SearchField searchField = new AdvanceSearchPresenter.SearchField();
                                    searchField.Name = node.Attributes[m_SearchField_Attribute_Name].Value;
                                    searchField.DisplayName = node.Attributes[m_SearchField_Attribute_DisplayName].Value;
                                    searchField.Type = node.Attributes[m_SearchField_Attribute_Type].Value;
                                    if (!searchFields.Contains(searchField))
                                    {
                                        searchFields.Add(searchField);
                                    }
                                    searchField = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetSearchFieldsFromXmlFile:: Message: unable to find tag '" + m_SearchField_Mail_TagName + "' in '" + m_SearchField_XMLFileName + "'");
                    }
                }
                else
                {
                    MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetSearchFieldsFromXmlFile:: Message: unable to find xml file '" + m_SearchField_XMLFileName + "'");
                }
            }

            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetSearchFieldsFromXmlFile:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetSearchFieldsFromXmlFile:: StackTrace:'" + ex.StackTrace + "'");

            }
            finally
            {
                p_XMlFilePath = null;
                sAslXmlData = null;
            }
            return searchFields;
        }

        private delegate object GetControlValueDelegate(Control p_control);

        /// <summary>
        /// Returns the selected item of a ComboBox, read on the control's own thread by re-invoking
        /// through Invoke when needed. The check compares the exact full type name, so a ComboBox
        /// subclass, any other control or null yields null.
        /// </summary>
        private object GetControlValue(Control p_control)
        {
            object value = null;
            try
            {
                if (p_control != null)
                {
                    if (p_control.InvokeRequired)
                    {
                        value = p_control.Invoke(new GetControlValueDelegate(GetControlValue), new object[] { p_control });
                    }
                    else
                    {
                        if (p_control.GetType().FullName == "System.Windows.Forms.ComboBox")
                        {
                            value = ((ComboBox)p_control).SelectedItem;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetControlValue:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GetControlValue:: StackTrace:'" + ex.StackTrace + "'");

            }
            return value;
        }

        /// <summary>
        /// Reads the category and template selections, looks up their expression, adds one MAIL
        /// text filter per field, and also sets the expression as m_globalFilter. A lookup miss
        /// leaves the expression empty and returns a QueryBuilderClass with no filters. An empty
        /// selection makes the ItemName access throw, which is logged and gives the same result.
        /// </summary>
        internal QueryBuilderClass GenerateQueryBuilderClass()
        {
            QueryBuilderClass queryBuilderclass = null;
            string selectedCategoryName = null;
            string selectedTemplateName = null;
            string strExpression = null;
            RegularExpressionDetails regExpDetails = null;
            List<String> fieldNamesForSearch = null;
            try
            {
                queryBuilderclass = new QueryBuilderClass();
                // Both selections are read through GetControlValue, so this method can run off the
                // UI thread.
                selectedCategoryName = ((ComboBoxItem)GetControlValue(m_PredefinedSearch.comboBox_Category)).ItemName;
                if (!string.IsNullOrEmpty(selectedCategoryName))
                {
                    selectedTemplateName = ((ComboBoxItem)GetControlValue(m_PredefinedSearch.comboBox_ExpressionTemplate)).ItemName;
                    // ContainsKey is checked before each indexer, so an unknown selection only
                    // leaves strExpression null instead of throwing.
                    if (!string.IsNullOrEmpty(selectedTemplateName) && m_regularExpCategoryAndTemplates != null && m_regularExpCategoryAndTemplates.Count > 0 && m_regularExpCategoryAndTemplates.ContainsKey(selectedCategoryName))
                    {
                        Dictionary<string, RegularExpressionDetails> dict = m_regularExpCategoryAndTemplates[selectedCategoryName];
                        if (dict != null && dict.Count > 0 && dict.ContainsKey(selectedTemplateName))
                        {
                            regExpDetails = dict[selectedTemplateName];
                            strExpression = regExpDetails.Expression;
                            // The expression is taken as read from the XML attribute, and any
                            // remaining "&amp;" is turned back into "&" before searching.
                            strExpression = ReplaceXMlReserverCharsWithNormalChars(strExpression);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(strExpression))
                {
                    if (GetFieldNamesToSearchInEvent != null)
                    {
                        // The handler gets the chosen template's details. For example, returning
                        // ["Subject", "Body"] yields two filters that carry the same expression.
                        fieldNamesForSearch = GetFieldNamesToSearchInEvent(regExpDetails);
                    }

                    // Fallback: one filter per loaded SearchField. If that list is also null or
                    // empty, no filter is added, but m_globalFilter is still set below.
                    if (fieldNamesForSearch == null || fieldNamesForSearch.Count == 0)
                    {
                        if (m_searchFields != null && m_searchFields.Count > 0)
                        {
                            foreach (AdvanceSearchPresenter.SearchField item in m_searchFields)
                            {
                                // Apart from the field name and the expression, every filter gets
                                // the same arguments: a null third value, "1", MAIL and
                                // FilterType.None.
                                queryBuilderclass.AddTextFilterToFiltersList(item.Name, strExpression, null, "1", MessagingItemType.MAIL, FilterType.None);
                            }
                        }
                    }
                    else
                    {
                        foreach (string item in fieldNamesForSearch)
                        {
                            queryBuilderclass.AddTextFilterToFiltersList(item, strExpression, null, "1", MessagingItemType.MAIL, FilterType.None);
                        }
                    }
                    queryBuilderclass.m_globalFilter = strExpression;
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GenerateQueryBuilderClass:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->GenerateQueryBuilderClass:: StackTrace:'" + ex.StackTrace + "'");

            }
            return queryBuilderclass;
        }


        /// <summary>
        /// Replaces each "&amp;amp;" with "&amp;" in a single pass, so "a&amp;amp;amp;b" becomes
        /// "a&amp;amp;b", not "a&amp;b". Other entities such as "&amp;lt;" are left as they are,
        /// and null or empty input returns null.
        /// </summary>
        private string ReplaceXMlReserverCharsWithNormalChars(string str)
        {
            string result = null;
            try
            {
                if (!string.IsNullOrEmpty(str))
                {
                    if (str.Contains("&amp;"))
                    {
                        result = str.Replace("&amp;", "&");
                    }
                    else
                    {
                        result = str;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->ReplaceXMlReserverCharsWithNormalChars:: Message:'" + ex.Message + "'");
                MessageClass.m_objLogFile.Error("PreDefinedSearchPresenter->ReplaceXMlReserverCharsWithNormalChars:: StackTrace:'" + ex.StackTrace + "'");

            }
            return result;
        }


    }

    /// <summary>
    /// Holder for one visible template: the category and template names it is keyed under, and the
    /// expression text as read from its XML attribute.
    /// </summary>
    public class RegularExpressionDetails
    {
        public string Category;
        public string TemplateName;
        public string Expression;

    }
}
