/*
 * Builds a panel where the user picks a naming convention and a delimiter for special characters,
 * filling and styling it from XML settings. Both constructors first load localized label texts
 * through a resource manager shared via ClassObjects. The XmlNode constructor then reads back
 * color, font and fore color from the node's attributes. It fills the naming list from the node's
 * children or, if there are none, from the shared Settings.XMLDoc document, and fills the
 * delimiter list from that same document. Any exception silently ends the remaining setup, leaving
 * the lists partly filled.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ExportModule.UserControls
{
    public partial class NamingConvention : UserControl
    {
        System.Xml.XmlNode m_objXmlNode;
        System.Xml.XmlDocument m_objXmlDoc;
        /// <summary>
        /// Reused: it holds the back color first, then is overwritten with the fore color.
        /// </summary>
        Color objColor;
        string[] f_colorCode;

        public NamingConvention()
        {
            InitializeComponent();
            InitializeNamingConventionControlLabelsFromResourceFile();
        }
        /// <summary>
        /// Labels are localized before the XML is read, so they stay set even if reading the XML
        /// fails.
        /// </summary>
        public NamingConvention(System.Xml.XmlNode xmlNode)
        {
            m_objXmlNode = xmlNode;
            InitializeComponent();
            InitializeNamingConventionControlLabelsFromResourceFile();

            try
            {
                // A comma selects the RGB form, e.g. "255,240,200" gives FromArgb(255,240,200);
                // any other text, such as "Red", is treated as a color name.
                if (xmlNode.Attributes[Settings.XMLDoc.m_strAttribBackColor].Value.ToString().Contains(","))
                {
                    f_colorCode = xmlNode.Attributes[Settings.XMLDoc.m_strAttribBackColor].Value.ToString().Split(',');
                    objColor = Color.FromArgb(int.Parse(f_colorCode[0]), int.Parse(f_colorCode[1]), int.Parse(f_colorCode[2]));
                }
                else
                {
                    objColor = Color.FromName(xmlNode.Attributes[Settings.XMLDoc.m_strAttribBackColor].Value.ToString());
                }

                sysGrpNamingConvension.BackColor = objColor;
                sysGrpNamingConvension.Font = new System.Drawing.Font(xmlNode.Attributes[Settings.XMLDoc.m_strAttribFont].Value.ToString(), 8.25f, System.Drawing.FontStyle.Bold);
                objColor = Color.FromName(xmlNode.Attributes[Settings.XMLDoc.m_strAttribForeColor].Value.ToString());
                sysGrpNamingConvension.ForeColor = objColor;

                // Each child adds its name in order. Every child whose value is true moves the
                // selection, so the last true one wins. Convert.ToBoolean throws on text other
                // than true/false, which ends setup through the catch.
                if (xmlNode.HasChildNodes)
                {
                    int index = 0;
                    foreach (System.Xml.XmlNode node1 in xmlNode.ChildNodes)
                    {
                        cmbNamingConvention.Items.Add(node1.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString());
                        if (Convert.ToBoolean(node1.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString()))
                        {
                            cmbNamingConvention.SelectedIndex = index;
                        }
                        index++;
                    }
                }
                else
                {
                    // Falls back to the global NamingConvention lists. Children with null
                    // Attributes, such as text or comment nodes, are skipped.
                    foreach (System.Xml.XmlNode tempXmlNode in Settings.XMLDoc.m_xmlDoc.GetElementsByTagName("NamingConvention"))
                    {
                        foreach (System.Xml.XmlNode childNode in tempXmlNode)
                        {
                            if (childNode.Attributes != null)
                            {
                                cmbNamingConvention.Items.Add(childNode.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString());
                            }
                        }
                    }
                }

                // Runs after both branches, so the node's own value attribute can override the
                // selection made from the children's flags.
                cmbNamingConvention.SelectedItem = xmlNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();

                // Unlike the naming fallback, these children are not checked for null Attributes,
                // so a text or comment node here throws and stops setup.
                foreach (System.Xml.XmlNode tempXmlNode in Settings.XMLDoc.m_xmlDoc.GetElementsByTagName("Delimiters"))
                {
                    foreach (System.Xml.XmlNode childNode in tempXmlNode)
                    {
                        cmb_Delimier.Items.Add(childNode.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString());
                    }
                }

                foreach (System.Xml.XmlNode tempXmlNode in Settings.XMLDoc.m_xmlDoc.GetElementsByTagName("DelimitersSettings"))
                {
                    foreach (System.Xml.XmlNode childNode in tempXmlNode)
                    {
                        // The break only leaves the inner loop; any further DelimitersSettings
                        // element is still searched.
                        if (childNode.Attributes[Settings.XMLDoc.m_strAttribName].Value=="Delimiters")
                        {
                            cmb_Delimier.SelectedItem = childNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Wired to the naming list in InitializeComponent; the empty body means changing the
        /// selection triggers nothing here.
        /// </summary>
        private void cmbNamingConvention_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// These write-only setters let the resource loader set label texts without exposing the
        /// controls.
        /// </summary>
        internal string sysGrpNamingConvensionText { set { sysGrpNamingConvension.Text = value; } }

        internal string sysLabel1Text { set { sysLabel1.Text = value; } }

        internal string sysLblNamingConventionText { set { sysLblNamingConvention.Text = value; } }

        internal string sysLblDelimiterText { set { sysLblDelimiter.Text = value; } }

        /// <summary>
        /// Method to initialize the control's controls name with the string given in the Resource file.
        /// </summary>
        public void InitializeNamingConventionControlLabelsFromResourceFile()
        {
            // Created once and shared. The base name is this type's namespace plus
            // ".ExportModule", loaded from the assembly that holds ExportOptionView.
            if (ExportModule.Classes.Commons.ClassObjects.ResourceStrManager == null)
            {
                ExportModule.Classes.Commons.ClassObjects.ResourceStrManager = new SYSLocalLibrary.ClassResourceManager(this.GetType().Namespace + ".ExportModule", typeof(ExportOptionView).Assembly);
            }

            try
            {
                // A new ToolTip is created on every call.
                ToolTip toolTip1 = new ToolTip();

                this.sysGrpNamingConvensionText = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("NAMINGCONVENTION_SYSGRPNAMINGCONVENSION", ExportModule.Classes.Commons.Strings.AppLanguage);
                this.sysLabel1Text = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("NAMINGCONVENTION_SYSLABEL1", ExportModule.Classes.Commons.Strings.AppLanguage);
                this.sysLblNamingConventionText = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("NAMINGCONVENTION_SYSLBLNAMINGCONVENTION", ExportModule.Classes.Commons.Strings.AppLanguage);
                this.sysLblDelimiterText = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("NAMINGCONVENTION_SYSLBLDELIMITER", ExportModule.Classes.Commons.Strings.AppLanguage);
                // The tooltip gets the full text before it is shortened, so hovering still shows
                // the whole label.
                toolTip1.SetToolTip(this.sysLblNamingConvention, this.sysLblNamingConvention.Text);
                // Text over 19 characters is cut to 12 and "..." is added. A 25-character label,
                // for example, becomes 15 characters.
                if (sysLblNamingConvention.Text.Length > 19)
                {
                    sysLblNamingConvention.Text = sysLblNamingConvention.Text.Substring(0, 12);
                    sysLblNamingConvention.Text += "...";
                }

            }
            catch (Exception)
            {
            }
        }
    }
}
