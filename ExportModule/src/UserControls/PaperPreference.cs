/*
 * Builds the paper-preference panel used in export settings. Both constructors run the designer
 * layout and then load localized captions through a resource manager shared via ClassObjects. The
 * XmlNode constructor also fills orientation, font size, font colour, the page-size list and the
 * PDF font list, reading from that node and from the shared settings document. Captions are
 * written through write-only properties, and three labels get a tooltip holding their full text
 * before long captions are shortened. The font-colour combo box ignores typing and opens a colour
 * dialog on click, showing the chosen colour as its back colour and its name in sysLabel1.
 */
using ExportModule.Classes.Commons;
using SysFramework.Tools;
using SYSLocalLibrary;

using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace ExportModule.UserControls
{
    public partial class PaperPreference : UserControl
    {
        /// <summary>
        /// Gives only the designer defaults: Landscape checked and font size 3 within the range 1
        /// to 7. InitializeComponent must run first because the caption step writes to the controls
        /// it creates.
        /// </summary>
        public PaperPreference()
        {
            InitializeComponent();
            InitializePaperPreferenceControlLabelsFromResourceFile();
        }
        /// <summary>
        /// Write-only setters let a caption be assigned by name; reading a caption back has to go
        /// through the control itself.
        /// </summary>
        internal string groupBox1Text { set { groupBox1.Text = value; } }
        internal string sysLblFontColorText { set { sysLblFontColor.Text = value; } }
        internal string sysLabel8Text { set { sysLabel8.Text = value; } }
        internal string sysLabel7Text { set { sysLabel7.Text = value; } }
        internal string grbMargineText { set { grbMargine.Text = value; } }
        internal string grbPageFormatText { set { grbPageFormat.Text = value; } }
        internal string rdbLandscapeText { set { rdbLandscape.Text = value; } }
        internal string rdbPortraitText { set { rdbPortrait.Text = value; } }
        internal string grbPageSizeText { set { grbPageSize.Text = value; } }
        internal string sysLblHeaderText { set { sysLblHeader.Text = value; } }
        internal string sysLblFooterText { set { sysLblFooter.Text = value; } }
        /// <summary>
        /// Expects a back-colour attribute, a value attribute naming the page size, and child nodes
        /// that each carry name and value attributes. Any exception ends loading at that point with
        /// no message, leaving the control as far as it got.
        /// </summary>
        public PaperPreference(XmlNode xmlNode)
        {
            InitializeComponent();
            InitializePaperPreferenceControlLabelsFromResourceFile();
            Color backColor;
            string[] strarray = null;
            try
            {
                // A comma marks the RGB form: "240,240,240" gives Color.FromArgb(240, 240, 240).
                // Only the first three parts are read, so a fourth part is ignored.
                if (xmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribBackColor].Value.ToString().Contains(","))
                {
                    strarray = xmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribBackColor].Value.ToString().Split(new Char[] { ',' });
                    backColor = Color.FromArgb(Convert.ToInt32(strarray[0]), Convert.ToInt32(strarray[1]), Convert.ToInt32(strarray[2]));
                }
                else
                {
                    backColor = Color.FromName(xmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribBackColor].Value.ToString());
                }
                grbPageSize.BackColor = backColor;
                grbPageFormat.BackColor = backColor;
                
                if (xmlNode.HasChildNodes)
                {
                    foreach (XmlNode childXmlNode in xmlNode.ChildNodes)
                    {
                        // Children are matched by their name attribute. Landscape and Portrait
                        // apply only when their value is "true" in any letter case. A later
                        // orientation child wins because checking one radio button unchecks its
                        // sibling.
                        if (childXmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribName].Value == "Landscape" && childXmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribValue].Value.ToString().ToLower() == "true")
                        {
                            rdbLandscape.Checked = true;
                        }
                        else if (childXmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribName].Value == "Portrait" && childXmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribValue].Value.ToString().ToLower() == "true")
                        {
                            rdbPortrait.Checked = true;
                        }
                        else if (childXmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribName].Value == "FontSize")
                        {
                            // A value outside 1 to 7 makes NumericUpDown.Value throw. That jumps
                            // to the catch and skips everything after it, including both combo-box
                            // lists.
                            PageFontSize.Value = decimal.Parse(childXmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribValue].Value);
                        }

                        else if (childXmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribName].Value == "FontColor")
                        {
                            // IsKnownColor chooses the stored form. When it is true, the display
                            // value holds a colour name. When it is false, the value holds a
                            // signed 32-bit ARGB integer; for example, -65536 is 0xFFFF0000, which
                            // is opaque red.
                            if (Boolean.Parse(childXmlNode.Attributes["IsKnownColor"].Value))
                            {
                                

                                cmbx_pdf_fontcolor.BackColor = Color.FromName(childXmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribDisplayValue].Value.ToString());
                                // The label shows Color.Name, so a colour built from an ARGB
                                // integer shows a hex string such as "ffff0000" rather than a
                                // word.
                                sysLabel1.Text = cmbx_pdf_fontcolor.BackColor.Name.ToString();
                            }
                            else
                            {

                                cmbx_pdf_fontcolor.BackColor = Color.FromArgb(Int32.Parse(childXmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribValue].Value.ToString()));
                                sysLabel1.Text = cmbx_pdf_fontcolor.BackColor.Name.ToString();

                            }
                            
                           
                        }


                    }
                    // Keeps one orientation selected whatever the children contained.
                    if (!rdbLandscape.Checked && !rdbPortrait.Checked)
                    {
                        rdbLandscape.Checked = true;
                    }
                }
                int _index = 0;
                // Page-size names are taken from the display-name attribute of every child of
                // every PageSettings element in the shared settings document.
                foreach (XmlNode pageSettings in ExportModule.Settings.XMLDoc.m_xmlDoc.GetElementsByTagName("PageSettings"))
                {
                    foreach (XmlNode pageSize in pageSettings)
                    {
                        cmBoxPageSize.Items.Add(pageSize.Attributes[ExportModule.Settings.XMLDoc.m_strAttribDisplayName].Value.ToString());
                        _index++;
                    }
                }
                cmBoxPageSize.SelectedItem = xmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribValue].Value.ToString();

                // Only the first PdfFontTypelist element is read, and each of its children adds
                // its name attribute to the font list.
                XmlNode pdfFontFamily = ExportModule.Settings.XMLDoc.m_xmlDoc.GetElementsByTagName("PdfFontTypelist")[0];
                SysCmbBoxPdfFont.Items.Clear();
                foreach (XmlNode childXmlNode in pdfFontFamily)
                {
                    SysCmbBoxPdfFont.Items.Add(childXmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribName].Value.ToString());
                }
                // The selected font is found by position, as the fifth child of the node, not by
                // name. The settings must therefore keep the font entry at index 4.
                SysCmbBoxPdfFont.SelectedItem = xmlNode.ChildNodes[4].Attributes[ExportModule.Settings.XMLDoc.m_strAttribValue].Value.ToString();
                cmBoxPageSize.SelectedItem = xmlNode.Attributes[ExportModule.Settings.XMLDoc.m_strAttribValue].Value.ToString();
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// This method initializes PaperPreference control labels 
        /// as per language.
        /// </summary>
        public void InitializePaperPreferenceControlLabelsFromResourceFile()
        {
            // The resource manager is created only when none exists yet and is stored in
            // ClassObjects so other controls reuse it. Its base name is this control's namespace
            // plus ".ExportModule", and its resources come from the assembly holding
            // ExportOptionView.
            if (ClassObjects.ResourceStrManager == null)
                ClassObjects.ResourceStrManager = new ClassResourceManager((this.GetType().Namespace) + ".ExportModule", typeof(ExportOptionView).Assembly);
            try
            {
                // Uses one ToolTip per label that may be shortened below.
                System.Windows.Forms.ToolTip tooltip = new System.Windows.Forms.ToolTip();
                System.Windows.Forms.ToolTip tooltipFooterText = new System.Windows.Forms.ToolTip();
                System.Windows.Forms.ToolTip tooltipFontColor = new System.Windows.Forms.ToolTip();
                
                // Every lookup passes Strings.AppLanguage, so captions follow the application
                // language at the time the control is built.
                groupBox1Text = ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_GROUPBOX1", Strings.AppLanguage);
                sysLabel7Text = ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_SYSLABEL7", Strings.AppLanguage);
                sysLabel8Text = ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_SYSLABEL8", Strings.AppLanguage);
                grbMargineText = ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_GRBMARGINE", Strings.AppLanguage);
                grbPageFormatText = ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_GRBPAGEFORMAT",Strings.AppLanguage);
                rdbLandscapeText = ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_RDBLANDSCAPE",Strings.AppLanguage);
                rdbPortraitText = ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_RDBPORTRAIT",Strings.AppLanguage);
                grbPageSizeText = ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_GRBPAGESIZE",Strings.AppLanguage);
                sysLblHeaderText = ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_SYSLBLHEADER",Strings.AppLanguage);
                sysLblFooterText = ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_SYSLBLFOOTER",Strings.AppLanguage);
                sysLblFontColor.Text = ClassObjects.ResourceStrManager.GetString("BATESNUBER_SYSLBLFONTCOLOR",Strings.AppLanguage);
                this.groupBox2.Text = ClassObjects.ResourceStrManager.GetString("FONT_FAMILY", Strings.AppLanguage);

               
               
                // Tooltips are set before truncation, so hovering shows the whole caption.
                tooltip.SetToolTip(this.sysLabel8, this.sysLabel8.Text);
                tooltipFooterText.SetToolTip(this.sysLblFooter, this.sysLblFooter.Text);
                tooltipFontColor.SetToolTip(this.sysLblFontColor, this.sysLblFontColor.Text);
               
                // Long captions are cut to fit the layout. The font-size label keeps 6 characters
                // when it is over 11, so a 14-character caption becomes 6 characters plus "...".
                // The footer label keeps 10 when it is over 15, and the font-colour label keeps 5
                // when it is over 10.
                if (this.sysLabel8.Text.Length > 11)
                {
                    this.sysLabel8.Text = this.sysLabel8.Text.Substring(0, 6);
                    this.sysLabel8.Text += "...";

                }

                    if (this.sysLblFooter.Text.Length > 15)
                {
                    this.sysLblFooter.Text = this.sysLblFooter.Text.Substring(0, 10);
                    this.sysLblFooter.Text += "...";
                }
                if (this.sysLblFontColor.Text.Length > 10)
                {
                    this.sysLblFontColor.Text = this.sysLblFontColor.Text.Substring(0, 5);
                    this.sysLblFontColor.Text += "...";
                }
            }
            catch (Exception ex)
            {
                
            }

            }

        private void cmbx_pdf_fontcolor_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// AllowFullOpen is false, so the dialog offers only its palette and no custom colour
        /// editor. Cancelling leaves the current colour unchanged.
        /// </summary>
        private void cmbx_pdf_fontcolor_Click(object sender, EventArgs e)
        {
            ColorDialog SelectColor = null;
            try
            {
                // Matches 3, 4, 6 or 8 hex digits. An unnamed colour's Name is its ARGB in hex (8
                // digits), so it matches. Colour names such as "Red" contain non-hex letters and
                // fail.
                Regex validColorInString = new Regex("^(?:[0-9a-fA-F]{3,4}){1,2}$");
                SelectColor = new ColorDialog();
                SelectColor.AllowFullOpen = false;
                SelectColor.AnyColor = false;
                SelectColor.SolidColorOnly = false;
                if (SelectColor.ShowDialog() != DialogResult.OK)
                    return;
                // Mono's dialog gives its palette colours unnamed; the named colour of the same value is taken.
                Color l_objNamedColor = Enum.GetValues(typeof(KnownColor)).Cast<KnownColor>().Select(Color.FromKnownColor).FirstOrDefault(c => !c.IsSystemColor && c.ToArgb() == SelectColor.Color.ToArgb());
                // FirstOrDefault returns an empty Color when no named colour shares the value, and
                // in that case the dialog colour is kept. System colours are skipped so that a
                // value matching a window colour maps to a plain named colour instead.
                if (!l_objNamedColor.IsEmpty) SelectColor.Color = l_objNamedColor;
                // A colour still without a name triggers an alert listing the supported colours
                // and is not applied. A named colour updates both the label and the box.
                if (validColorInString.IsMatch(SelectColor.Color.Name))
                {

                    SysUtil.ShowAlert("PrinoVex", Settings.Constant.m_Product, "Note:- Only Black, Red, Green, Blue, Yellow, Aqua, Fuchsia, Lime, Teal, Grey, Maroon, Purple, Navy, White, Silver and Olive colors are supported.", Choice.Ok, IconType.Information);

                }
                else
                {
                    sysLabel1.Text = SelectColor.Color.Name;
                    cmbx_pdf_fontcolor.BackColor = SelectColor.Color;
                }
                
            }
            catch (Exception ex)
            {
                
            }

            }

        /// <summary>
        /// Marking every key press as handled blocks typing, so the colour can change only through
        /// the click dialog.
        /// </summary>
        private void cmbx_pdf_fontcolor_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }
    }
}
