/*
 * Builds a Windows Forms panel with a checkbox that turns a date filter on or off and two pickers
 * for its start and end, optionally filled from an XML node. The XML constructor reads back
 * colour, font, caption, checked state and FromDate/ToDate child values, then localizes the labels
 * through a shared resource manager. Checking the box enables the pickers and sets a global
 * apply-filter flag. Every picker change re-validates the range, updating this control's flag, a
 * global invalid-settings flag and a red warning label.
 */
namespace ExportModule.UserControls
{
    #region NameSpaces
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Settings;
    using ExportModule.Classes.Commons;
    using System.Xml;
    using SysFramework.Tools.SysGroupBox;
    using SysFramework.Tools.SysCheckBox;
    using SysFramework.Tools.SysLabel;
    using SysFramework.Tools.SysPanel;
    using Logger;
    #endregion



    public class DateFilterControl : UserControl
    {
        #region Variables
        /// <summary>
        /// Static, so all instances share one logger; only the XML constructor creates it, and each
        /// such construction replaces it.
        /// </summary>
        public static ExceptionLogger m_objLogFile;
        /// <summary>
        /// Mirrors Settings.Constant.m_IsInvalidSettings and is kept in step with it by both event
        /// handlers.
        /// </summary>
        public bool m_bInvalidSettings;
       
        private Color objColor;
        /// <summary>
        /// Holds the parts of a comma-form BackColor value, read as red, green and blue in that
        /// order.
        /// </summary>
        private string[] f_colorCode;

        private IContainer components = null;
        private SysGroupBox sysGroupBoxFilterOptions;
        private SysPanel sysPanel1;
        private SysLabel sysLblFrom;
        private SysLabel sysLblTo;
        internal DateTimePicker dateTimePickerFromDate;
        internal DateTimePicker dateTimePickerToDate;
        public SysCheckBox sysCheckBoxDateFilter;
        public SysLabel syslblInvalidDate;
        #endregion
        #region Constructor

        /// <summary>
        /// Leaves the pickers disabled with the designer's date-only format, and creates no logger.
        /// </summary>
        public DateFilterControl()
        {
            InitializeComponent();

            InitializeDateFilterControlLabelsFromResourceFile();
        }

        public DateFilterControl(XmlNode xmlNode)
        {
            InitializeComponent();
            
            m_objLogFile = new ExceptionLogger("DateFilterControl");
            // The custom format shows a 12-hour time with AM/PM after the long date, replacing the
            // designer's date-only format.
            dateTimePickerToDate.CustomFormat = "dddd, dd MMMM yyyy   hh:mm:ss tt ";
            dateTimePickerToDate.Format = DateTimePickerFormat.Custom;
            dateTimePickerFromDate.CustomFormat = "dddd, dd MMMM yyyy   hh:mm:ss tt ";
            dateTimePickerFromDate.Format = DateTimePickerFormat.Custom;
            // Assigning Value raises ValueChanged, so the shared validation handler already sets
            // the invalid flags here, before any XML value is applied.
            dateTimePickerFromDate.Value = DateTime.Now;
            dateTimePickerToDate.Value = DateTime.Now;
            // A missing attribute or a bad number throws and jumps to the catch; settings applied
            // before the failure stay in place.
            try
            {
                // A value such as "0,128,255" goes through FromArgb; any other text is treated as
                // a known colour name.
                if (xmlNode.Attributes["BackColor"].Value.ToString().Contains(","))
                {
                    this.f_colorCode = xmlNode.Attributes["BackColor"].Value.ToString().Split(',');
                    this.objColor = Color.FromArgb(int.Parse(this.f_colorCode[0]), int.Parse(this.f_colorCode[1]), int.Parse(this.f_colorCode[2]));
                }
                else
                {
                    objColor = Color.FromName(xmlNode.Attributes["BackColor"].Value.ToString());
                }

                this.sysGroupBoxFilterOptions.BackColor = objColor;
                // The resource lookup that runs afterwards sets this text again, so the XML
                // caption stays only if that lookup fails.
                this.sysCheckBoxDateFilter.Text = xmlNode.Attributes[Settings.XMLDoc.m_strAttribDisplayName].Value.ToString();
                this.sysCheckBoxDateFilter.Font = new Font(xmlNode.Attributes["Font"].Value.ToString(), 8.25f, FontStyle.Bold);
                // Checking the box raises CheckedChanged, which enables the pickers; if the value
                // is false no event fires, and the pickers stay disabled as the designer left
                // them.
                this.sysCheckBoxDateFilter.Checked = bool.Parse(xmlNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                Settings.GeneralSettings.m_bApplyDateFilter = sysCheckBoxDateFilter.Checked;

                if (xmlNode.HasChildNodes)
                {
                    foreach (XmlNode xmlNodeDateFilter in xmlNode.ChildNodes)
                    {
                        // Children with an empty value attribute are skipped, and names other than
                        // FromDate and ToDate are ignored.
                        if (!string.IsNullOrEmpty(xmlNodeDateFilter.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString()))
                        {
                            if (xmlNodeDateFilter.Name == "FromDate")
                            {
                                if (!string.IsNullOrEmpty(xmlNodeDateFilter.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString()))
                                {
                                    // Parts are read as day, month and year, plus hour, minute and
                                    // second when there are exactly six; any other count uses only
                                    // parts 0 to 2.
                                    string[] strsplitDate = xmlNodeDateFilter.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString().Split('-');
                                    if (strsplitDate.Length == 6)
                                    {
                                        this.dateTimePickerFromDate.Value = new DateTime(int.Parse(strsplitDate[2]), int.Parse(strsplitDate[1]), int.Parse(strsplitDate[0]), int.Parse(strsplitDate[3]), int.Parse(strsplitDate[4]), int.Parse(strsplitDate[5]));
                                    }
                                    else
                                    {
                                        this.dateTimePickerFromDate.Value = new DateTime(int.Parse(strsplitDate[2]), int.Parse(strsplitDate[1]), int.Parse(strsplitDate[0]));
                                    }
                                }
                                else
                                {
                                    this.dateTimePickerFromDate.Value = System.DateTime.Now;
                                }
                                dateTimePickerFromDate.CustomFormat = "dddd, dd MMMM yyyy   hh:mm:ss tt ";
                            }
                            else if (xmlNodeDateFilter.Name == "ToDate")
                            {
                                if (!string.IsNullOrEmpty(xmlNodeDateFilter.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString()))
                                {
                                    // The SameDates attribute must parse as a boolean, or the
                                    // whole load falls into the catch.
                                    if (bool.Parse(xmlNodeDateFilter.Attributes[Settings.XMLDoc.m_strSameDates].Value.ToString()) == true)
                                    {
                                        string[] strsplitDate = xmlNodeDateFilter.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString().Split('-');
                                        if (strsplitDate.Length == 6)
                                        {
                                            this.dateTimePickerToDate.Value = new DateTime(int.Parse(strsplitDate[2]), int.Parse(strsplitDate[1]), int.Parse(strsplitDate[0]), int.Parse(strsplitDate[3]), int.Parse(strsplitDate[4]), int.Parse(strsplitDate[5]));
                                        }
                                        else
                                        {
                                            this.dateTimePickerToDate.Value = new DateTime(int.Parse(strsplitDate[2]), int.Parse(strsplitDate[1]), int.Parse(strsplitDate[0]));
                                        }

                                        // Subtracting 24 hours from the date part moves the end to
                                        // midnight of the previous day: a value at 14:30 on day N
                                        // becomes 00:00 on day N-1.
                                        TimeSpan objTimeSpan = new TimeSpan(24, 0, 0);
                                        dateTimePickerToDate.Value = this.dateTimePickerToDate.Value.Date.Subtract(objTimeSpan);
                                    }
                                    else
                                    {
                                        dateTimePickerToDate.CustomFormat = "dddd, dd MMMM yyyy   hh:mm:ss tt ";
                                        dateTimePickerToDate.Format = DateTimePickerFormat.Custom;
                                        // In this branch, a value that does not have six parts
                                        // still needs at least five, because parts 3 and 4 are
                                        // read as hour and minute with seconds set to 0. Fewer
                                        // parts throw into the catch.
                                        string[] strsplitDate = xmlNodeDateFilter.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString().Split('-');
                                        if (strsplitDate.Length == 6)
                                        {
                                            this.dateTimePickerToDate.Value = new DateTime(int.Parse(strsplitDate[2]), int.Parse(strsplitDate[1]), int.Parse(strsplitDate[0]), int.Parse(strsplitDate[3]), int.Parse(strsplitDate[4]), int.Parse(strsplitDate[5]));
                                        }
                                        else
                                        {
                                            this.dateTimePickerToDate.Value = new DateTime(int.Parse(strsplitDate[2]), int.Parse(strsplitDate[1]), int.Parse(strsplitDate[0]), int.Parse(strsplitDate[3]), int.Parse(strsplitDate[4]), 0);
                                        }
                                    }

                                }
                                else
                                {
                                    this.dateTimePickerToDate.Value = System.DateTime.Now;
                                }
                                dateTimePickerToDate.CustomFormat = "dddd, dd MMMM yyyy   hh:mm:ss tt ";
                            }
                        }
                    }
                }
                // Because it runs in both the try and the finally, the labels get localized even
                // after a load failure, and twice after a successful one.
                InitializeDateFilterControlLabelsFromResourceFile();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogDebug("DateFilterControl", "DateFilterControl", ex);
            }
            finally
            {
                InitializeDateFilterControlLabelsFromResourceFile();                
            }
        }

        #endregion
        #region Control Events
        /// <summary>
        /// Keeps the pickers' enabled state and the global apply flag equal to the checkbox.
        /// </summary>
        private void sysCheckBoxDateFilter_CheckedChanged(object sender, EventArgs e)
        {
            if (sysCheckBoxDateFilter.Checked == true)
            {
                dateTimePickerFromDate.Enabled = true;
                dateTimePickerToDate.Enabled = true;
                Settings.GeneralSettings.m_bApplyDateFilter = true;
            }
            else
            {
                // Unchecking clears both invalid flags. The warning label's visibility is left as
                // it is.
                m_bInvalidSettings = false;
                Settings.Constant.m_IsInvalidSettings = false;
                dateTimePickerFromDate.Enabled = false;
                dateTimePickerToDate.Enabled = false;
                Settings.GeneralSettings.m_bApplyDateFilter = false;
            }
        }

        /// <summary>
        /// Both pickers use this handler. The checks run in order: start after end, end in the
        /// future, start in the future. For example, a start at 10:00 and an end at 09:00 today
        /// fail the first check. Only when all three pass are the flags cleared and the label
        /// hidden.
        /// </summary>
        private void dateTimePickerToDate_ValueChanged(object sender, EventArgs e)
        {
            if (DateTime.Compare(dateTimePickerFromDate.Value, dateTimePickerToDate.Value) > 0)
            {
                Settings.Constant.m_IsInvalidSettings = true;
                m_bInvalidSettings = true;
                syslblInvalidDate.Visible = true;
            }
            else if (dateTimePickerToDate.Value > System.DateTime.Now)
            {
                Settings.Constant.m_IsInvalidSettings = true;
                syslblInvalidDate.Visible = true;
                m_bInvalidSettings = true;
            }
            else if (dateTimePickerFromDate.Value > System.DateTime.Now)
            {
                Settings.Constant.m_IsInvalidSettings = true;
                syslblInvalidDate.Visible = true;
                m_bInvalidSettings = true;
            }
            else
            {
                Settings.Constant.m_IsInvalidSettings = false;
                syslblInvalidDate.Visible = false;
                m_bInvalidSettings = false;
            }
        }

        /// <summary>
        /// These write-only setters are how the resource method pushes localized text into the
        /// private controls.
        /// </summary>
        internal string syslblInvalidDateText { set { this.syslblInvalidDate.Text = value; } }
        internal string sysLblFromText { set { this.sysLblFrom.Text = value; } }
        internal string sysLblToText { set { this.sysLblTo.Text = value; } }
        internal string sysCheckBoxDateFilterText { set { this.sysCheckBoxDateFilter.Text = value; } }
        #endregion

        #region Method
        /// <summary>
        /// Creates the shared resource manager on first use, then fetches four strings for
        /// Strings.AppLanguage. Any lookup failure is swallowed, so labels not yet set keep their
        /// designer text.
        /// </summary>
        public void InitializeDateFilterControlLabelsFromResourceFile()
        {

            if (ClassObjects.ResourceStrManager == null)
            {
                // The base name joins this type's namespace with ".ExportModule", giving
                // "ExportModule.UserControls.ExportModule", looked up in the assembly that holds
                // ExportOptionView.
                ClassObjects.ResourceStrManager = new SYSLocalLibrary.ClassResourceManager(this.GetType().Namespace + ".ExportModule", typeof(ExportOptionView).Assembly);
            }

            try
            {

                syslblInvalidDateText = ClassObjects.ResourceStrManager.GetString("DATEFILTERCONTROL_SYSLBLINVALIDDATE", Strings.AppLanguage);
                sysLblFromText = ClassObjects.ResourceStrManager.GetString("DATEFILTERCONTROL_SYSLBLFROM", Strings.AppLanguage);
                sysLblToText = ClassObjects.ResourceStrManager.GetString("DATEFILTERCONTROL_SYSLBLTO", Strings.AppLanguage);
                sysCheckBoxDateFilterText = ClassObjects.ResourceStrManager.GetString("DATEFILTERCONTROL_SYSCHECKBOXDATEFILTER", Strings.AppLanguage);
            }

            catch (Exception)
            {
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Disposes the designer container only when called with disposing true, then lets the base
        /// class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree with the pickers disabled and the warning hidden. It wires one
        /// ValueChanged handler to both pickers and attaches the checkbox handler. The group box
        /// caption is only spaces, and the checkbox sits at (17,1) on its top edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.sysGroupBoxFilterOptions = new SysGroupBox();
            this.syslblInvalidDate = new SysLabel();
            this.sysLblFrom = new SysLabel();
            this.sysLblTo = new SysLabel();
            this.sysCheckBoxDateFilter = new SysCheckBox();
            this.dateTimePickerToDate = new DateTimePicker();
            this.dateTimePickerFromDate = new DateTimePicker();
            this.sysPanel1 = new SysPanel();
            this.sysGroupBoxFilterOptions.SuspendLayout();
            this.sysPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // sysGroupBoxFilterOptions
            // 
            this.sysGroupBoxFilterOptions.Controls.Add(this.syslblInvalidDate);
            this.sysGroupBoxFilterOptions.Controls.Add(this.sysLblFrom);
            this.sysGroupBoxFilterOptions.Controls.Add(this.sysLblTo);
            this.sysGroupBoxFilterOptions.Controls.Add(this.sysCheckBoxDateFilter);
            this.sysGroupBoxFilterOptions.Controls.Add(this.dateTimePickerToDate);
            this.sysGroupBoxFilterOptions.Controls.Add(this.dateTimePickerFromDate);
            this.sysGroupBoxFilterOptions.Dock = DockStyle.Fill;
            this.sysGroupBoxFilterOptions.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.sysGroupBoxFilterOptions.ForeColor = Color.MidnightBlue;
            this.sysGroupBoxFilterOptions.GroupBoxBorderColor = Color.Empty;
            this.sysGroupBoxFilterOptions.Location = new Point(0, 0);
            this.sysGroupBoxFilterOptions.Margin = new Padding(0);
            this.sysGroupBoxFilterOptions.Name = "sysGroupBoxFilterOptions";
            this.sysGroupBoxFilterOptions.Padding = new Padding(0);
            this.sysGroupBoxFilterOptions.RightToLeft = RightToLeft.No;
            this.sysGroupBoxFilterOptions.Size = new Size(851, 111);
            this.sysGroupBoxFilterOptions.TabIndex = 14;
            this.sysGroupBoxFilterOptions.TabStop = false;
            this.sysGroupBoxFilterOptions.Text = "                                       ";
            // 
            // syslblInvalidDate
            // 
            this.syslblInvalidDate.AutoSize = true;
            this.syslblInvalidDate.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.syslblInvalidDate.ForeColor = Color.Red;
            this.syslblInvalidDate.Location = new Point(704, 73);
            this.syslblInvalidDate.Margin = new Padding(4, 0, 4, 0);
            this.syslblInvalidDate.Movable = false;
            this.syslblInvalidDate.Name = "syslblInvalidDate";
            this.syslblInvalidDate.Size = new Size(82, 19);
            this.syslblInvalidDate.TabIndex = 16;
            this.syslblInvalidDate.Text = "Invalid Date";
            this.syslblInvalidDate.Visible = false;
            // 
            // sysLblFrom
            // 
            this.sysLblFrom.AutoSize = true;
            this.sysLblFrom.Font = new Font("Segoe UI", 8.25F);
            this.sysLblFrom.Location = new Point(117, 28);
            this.sysLblFrom.Margin = new Padding(4, 0, 4, 0);
            this.sysLblFrom.Movable = false;
            this.sysLblFrom.Name = "sysLblFrom";
            this.sysLblFrom.Size = new Size(93, 19);
            this.sysLblFrom.TabIndex = 14;
            this.sysLblFrom.Text = "From Date    :";
            // 
            // sysLblTo
            // 
            this.sysLblTo.AutoSize = true;
            this.sysLblTo.Font = new Font("Segoe UI", 8.25F);
            this.sysLblTo.Location = new Point(136, 74);
            this.sysLblTo.Margin = new Padding(4, 0, 4, 0);
            this.sysLblTo.Movable = false;
            this.sysLblTo.Name = "sysLblTo";
            this.sysLblTo.Size = new Size(75, 19);
            this.sysLblTo.TabIndex = 15;
            this.sysLblTo.Text = "To Date    :";
            // 
            // sysCheckBoxDateFilter
            // 
            this.sysCheckBoxDateFilter.AutoSize = true;
            this.sysCheckBoxDateFilter.Location = new Point(17, 1);
            this.sysCheckBoxDateFilter.Margin = new Padding(4);
            this.sysCheckBoxDateFilter.Name = "sysCheckBoxDateFilter";
            this.sysCheckBoxDateFilter.Size = new Size(18, 17);
            this.sysCheckBoxDateFilter.TabIndex = 13;
            this.sysCheckBoxDateFilter.UseVisualStyleBackColor = true;
            this.sysCheckBoxDateFilter.CheckedChanged += new EventHandler(this.sysCheckBoxDateFilter_CheckedChanged);
            // 
            // dateTimePickerToDate
            // 
            this.dateTimePickerToDate.CustomFormat = "dddd, dd MMMM yyyy";
            this.dateTimePickerToDate.Enabled = false;
            this.dateTimePickerToDate.Format = DateTimePickerFormat.Custom;
            this.dateTimePickerToDate.Location = new Point(311, 65);
            this.dateTimePickerToDate.Margin = new Padding(4);
            this.dateTimePickerToDate.Name = "dateTimePickerToDate";
            this.dateTimePickerToDate.Size = new Size(293, 26);
            this.dateTimePickerToDate.TabIndex = 12;
            this.dateTimePickerToDate.ValueChanged += new EventHandler(this.dateTimePickerToDate_ValueChanged);
            // 
            // dateTimePickerFromDate
            // 
            this.dateTimePickerFromDate.CustomFormat = "dddd, dd MMMM yyyy";
            this.dateTimePickerFromDate.Enabled = false;
            this.dateTimePickerFromDate.Format = DateTimePickerFormat.Custom;
            this.dateTimePickerFromDate.Location = new Point(309, 20);
            this.dateTimePickerFromDate.Margin = new Padding(4);
            this.dateTimePickerFromDate.Name = "dateTimePickerFromDate";
            this.dateTimePickerFromDate.Size = new Size(295, 26);
            this.dateTimePickerFromDate.TabIndex = 9;
            this.dateTimePickerFromDate.ValueChanged += new EventHandler(this.dateTimePickerToDate_ValueChanged);
            // 
            // sysPanel1
            // 
            this.sysPanel1.Controls.Add(this.sysGroupBoxFilterOptions);
            this.sysPanel1.Dock = DockStyle.Fill;
            this.sysPanel1.DoubleBuffer = false;
            this.sysPanel1.IsCurledEdge = false;
            this.sysPanel1.Location = new Point(0, 0);
            this.sysPanel1.Margin = new Padding(4);
            this.sysPanel1.Movable = false;
            this.sysPanel1.Name = "sysPanel1";
            this.sysPanel1.PanelBorderColor = default(SysFramework.Tools.SysPanel.SysPanel.MyEnum);
            this.sysPanel1.Size = new Size(851, 111);
            this.sysPanel1.TabIndex = 15;
            // 
            // DateFilterControl
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.sysPanel1);
            this.Margin = new Padding(4);
            this.Name = "DateFilterControl";
            this.Size = new Size(851, 111);
            this.sysGroupBoxFilterOptions.ResumeLayout(false);
            this.sysGroupBoxFilterOptions.PerformLayout();
            this.sysPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
