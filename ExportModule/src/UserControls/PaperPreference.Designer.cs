using System;
using System.Windows.Forms;
using log4net;
// ReSharper disable once CheckNamespace
namespace ExportModule.UserControls
{
    partial class PaperPreference
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sysPanel1 = new SysFramework.Tools.SysPanel.SysPanel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.sysLabel1 = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysLblFontColor = new SysFramework.Tools.SysLabel.SysLabel();
            this.cmbx_pdf_fontcolor = new System.Windows.Forms.ComboBox();
            this.SysCmbBoxPdfFont = new SysFramework.Tools.SysComboBox.SysComboBox();
            this.sysLabel7 = new SysFramework.Tools.SysLabel.SysLabel();
            this.PageFontSize = new System.Windows.Forms.NumericUpDown();
            this.sysLabel8 = new SysFramework.Tools.SysLabel.SysLabel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.sysTxtBxHeaderText = new SysFramework.Tools.SysTextBox.SysTextBox();
            this.sysLblHeader = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysTxtBxFooterText = new SysFramework.Tools.SysTextBox.SysTextBox();
            this.sysLblFooter = new SysFramework.Tools.SysLabel.SysLabel();
            this.grbMargine = new System.Windows.Forms.GroupBox();
            this.grbPageFormat = new System.Windows.Forms.GroupBox();
            this.rdbLandscape = new System.Windows.Forms.RadioButton();
            this.rdbPortrait = new System.Windows.Forms.RadioButton();
            this.grbPageSize = new System.Windows.Forms.GroupBox();
            this.cmBoxPageSize = new System.Windows.Forms.ComboBox();
            this.sysPanel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageFontSize)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.grbMargine.SuspendLayout();
            this.grbPageFormat.SuspendLayout();
            this.grbPageSize.SuspendLayout();
            this.SuspendLayout();
            // 
            // sysPanel1
            // 
            this.sysPanel1.Controls.Add(this.groupBox2);
            this.sysPanel1.Controls.Add(this.groupBox1);
            this.sysPanel1.Controls.Add(this.grbMargine);
            this.sysPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPanel1.DoubleBuffer = false;
            this.sysPanel1.IsCurledEdge = false;
            this.sysPanel1.Location = new System.Drawing.Point(0, 0);
            this.sysPanel1.Movable = false;
            this.sysPanel1.Name = "sysPanel1";
            this.sysPanel1.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.SilverPanelBorder;
            this.sysPanel1.Size = new System.Drawing.Size(629, 242);
            this.sysPanel1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.sysLabel1);
            this.groupBox2.Controls.Add(this.sysLblFontColor);
            this.groupBox2.Controls.Add(this.cmbx_pdf_fontcolor);
            this.groupBox2.Controls.Add(this.SysCmbBoxPdfFont);
            this.groupBox2.Controls.Add(this.sysLabel7);
            this.groupBox2.Controls.Add(this.PageFontSize);
            this.groupBox2.Controls.Add(this.sysLabel8);
            this.groupBox2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold );
            this.groupBox2.ForeColor = System.Drawing.Color.MidnightBlue;
            this.groupBox2.Location = new System.Drawing.Point(311, 106);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(301, 122);
            this.groupBox2.TabIndex = 52;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Font Family";
            this.groupBox2.Enter += new System.EventHandler(this.groupBox2_Enter);
            // 
            // sysLabel1
            // 
            this.sysLabel1.AutoSize = true;
            this.sysLabel1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular , System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLabel1.Location = new System.Drawing.Point(238, 14);
            this.sysLabel1.Movable = false;
            this.sysLabel1.Name = "sysLabel1";
            this.sysLabel1.Size = new System.Drawing.Size(0, 13);
            this.sysLabel1.TabIndex = 58;
            // 
            // sysLblFontColor
            // 
            this.sysLblFontColor.AutoSize = true;
            this.sysLblFontColor.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular , System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLblFontColor.Location = new System.Drawing.Point(160, 36);
            this.sysLblFontColor.Movable = false;
            this.sysLblFontColor.Name = "sysLblFontColor";
            this.sysLblFontColor.Size = new System.Drawing.Size(62, 13);
            this.sysLblFontColor.TabIndex = 56;
            this.sysLblFontColor.Text = "Font Color";
            // 
            // cmbx_pdf_fontcolor
            // 
            this.cmbx_pdf_fontcolor.FormattingEnabled = true;
            this.cmbx_pdf_fontcolor.Location = new System.Drawing.Point(229, 32);
            this.cmbx_pdf_fontcolor.Name = "cmbx_pdf_fontcolor";
            this.cmbx_pdf_fontcolor.Size = new System.Drawing.Size(54, 21);
            this.cmbx_pdf_fontcolor.TabIndex = 57;
            this.cmbx_pdf_fontcolor.Click += new System.EventHandler(this.cmbx_pdf_fontcolor_Click);
            this.cmbx_pdf_fontcolor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbx_pdf_fontcolor_KeyPress);
            // 
            // SysCmbBoxPdfFont
            // 
            this.SysCmbBoxPdfFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SysCmbBoxPdfFont.FormattingEnabled = true;
            this.SysCmbBoxPdfFont.Location = new System.Drawing.Point(112, 79);
            this.SysCmbBoxPdfFont.Name = "SysCmbBoxPdfFont";
            this.SysCmbBoxPdfFont.Size = new System.Drawing.Size(170, 21);
            this.SysCmbBoxPdfFont.TabIndex = 55;
            // 
            // sysLabel7
            // 
            this.sysLabel7.AutoSize = true;
            this.sysLabel7.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular , System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLabel7.Location = new System.Drawing.Point(9, 82);
            this.sysLabel7.Movable = false;
            this.sysLabel7.Name = "sysLabel7";
            this.sysLabel7.Size = new System.Drawing.Size(49, 13);
            this.sysLabel7.TabIndex = 54;
            this.sysLabel7.Text = "Font     :";
            // 
            // PageFontSize
            // 
            this.PageFontSize.Location = new System.Drawing.Point(94, 34);
            this.PageFontSize.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.PageFontSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.PageFontSize.Name = "PageFontSize";
            this.PageFontSize.ReadOnly = true;
            this.PageFontSize.Size = new System.Drawing.Size(56, 21);
            this.PageFontSize.TabIndex = 52;
            this.PageFontSize.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // sysLabel8
            // 
            this.sysLabel8.AutoSize = true;
            this.sysLabel8.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular , System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLabel8.Location = new System.Drawing.Point(9, 36);
            this.sysLabel8.Movable = false;
            this.sysLabel8.Name = "sysLabel8";
            this.sysLabel8.Size = new System.Drawing.Size(66, 13);
            this.sysLabel8.TabIndex = 53;
            this.sysLabel8.Text = "Font Size   :";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.sysTxtBxHeaderText);
            this.groupBox1.Controls.Add(this.sysLblHeader);
            this.groupBox1.Controls.Add(this.sysTxtBxFooterText);
            this.groupBox1.Controls.Add(this.sysLblFooter);
            this.groupBox1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold );
            this.groupBox1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.groupBox1.Location = new System.Drawing.Point(3, 106);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(296, 122);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Header and Footer";
            // 
            // sysTxtBxHeaderText
            // 
            this.sysTxtBxHeaderText.CueText = null;
            this.sysTxtBxHeaderText.Location = new System.Drawing.Point(116, 29);
            this.sysTxtBxHeaderText.Name = "sysTxtBxHeaderText";
            this.sysTxtBxHeaderText.Size = new System.Drawing.Size(170, 21);
            this.sysTxtBxHeaderText.TabIndex = 34;
            // 
            // sysLblHeader
            // 
            this.sysLblHeader.AutoSize = true;
            this.sysLblHeader.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular , System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLblHeader.Location = new System.Drawing.Point(14, 32);
            this.sysLblHeader.Movable = false;
            this.sysLblHeader.Name = "sysLblHeader";
            this.sysLblHeader.Size = new System.Drawing.Size(91, 13);
            this.sysLblHeader.TabIndex = 33;
            this.sysLblHeader.Text = "Header Text       :";
            // 
            // sysTxtBxFooterText
            // 
            this.sysTxtBxFooterText.CueText = null;
            this.sysTxtBxFooterText.Location = new System.Drawing.Point(116, 77);
            this.sysTxtBxFooterText.Name = "sysTxtBxFooterText";
            this.sysTxtBxFooterText.Size = new System.Drawing.Size(170, 21);
            this.sysTxtBxFooterText.TabIndex = 32;
            // 
            // sysLblFooter
            // 
            this.sysLblFooter.AutoSize = true;
            this.sysLblFooter.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular , System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLblFooter.Location = new System.Drawing.Point(14, 80);
            this.sysLblFooter.Movable = false;
            this.sysLblFooter.Name = "sysLblFooter";
            this.sysLblFooter.Size = new System.Drawing.Size(91, 13);
            this.sysLblFooter.TabIndex = 31;
            this.sysLblFooter.Text = "Footer Text        :";
            // 
            // grbMargine
            // 
            this.grbMargine.Controls.Add(this.grbPageFormat);
            this.grbMargine.Controls.Add(this.grbPageSize);
            this.grbMargine.Dock = System.Windows.Forms.DockStyle.Top;
            this.grbMargine.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grbMargine.ForeColor = System.Drawing.Color.MidnightBlue;
            this.grbMargine.Location = new System.Drawing.Point(0, 0);
            this.grbMargine.Margin = new System.Windows.Forms.Padding(0);
            this.grbMargine.Name = "grbMargine";
            this.grbMargine.Size = new System.Drawing.Size(629, 103);
            this.grbMargine.TabIndex = 4;
            this.grbMargine.TabStop = false;
            this.grbMargine.Text = "Paper Layout";
            // 
            // grbPageFormat
            // 
            this.grbPageFormat.Controls.Add(this.rdbLandscape);
            this.grbPageFormat.Controls.Add(this.rdbPortrait);
            this.grbPageFormat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grbPageFormat.ForeColor = System.Drawing.Color.MidnightBlue;
            this.grbPageFormat.Location = new System.Drawing.Point(24, 16);
            this.grbPageFormat.Name = "grbPageFormat";
            this.grbPageFormat.Size = new System.Drawing.Size(275, 73);
            this.grbPageFormat.TabIndex = 10;
            this.grbPageFormat.TabStop = false;
            this.grbPageFormat.Text = "Paper Orientation";
            // 
            // rdbLandscape
            // 
            this.rdbLandscape.AutoSize = true;
            this.rdbLandscape.Checked = true;
            this.rdbLandscape.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.rdbLandscape.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rdbLandscape.Location = new System.Drawing.Point(40, 20);
            this.rdbLandscape.Name = "rdbLandscape";
            this.rdbLandscape.Size = new System.Drawing.Size(79, 17);
            this.rdbLandscape.TabIndex = 1;
            this.rdbLandscape.TabStop = true;
            this.rdbLandscape.Text = "Landscape";
            this.rdbLandscape.UseVisualStyleBackColor = true;
            // 
            // rdbPortrait
            // 
            this.rdbPortrait.AutoSize = true;
            this.rdbPortrait.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.rdbPortrait.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rdbPortrait.Location = new System.Drawing.Point(40, 43);
            this.rdbPortrait.Name = "rdbPortrait";
            this.rdbPortrait.Size = new System.Drawing.Size(63, 17);
            this.rdbPortrait.TabIndex = 0;
            this.rdbPortrait.Text = "Portrait";
            this.rdbPortrait.UseVisualStyleBackColor = true;
            // 
            // grbPageSize
            // 
            this.grbPageSize.Controls.Add(this.cmBoxPageSize);
            this.grbPageSize.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grbPageSize.ForeColor = System.Drawing.Color.MidnightBlue;
            this.grbPageSize.Location = new System.Drawing.Point(311, 16);
            this.grbPageSize.Name = "grbPageSize";
            this.grbPageSize.Size = new System.Drawing.Size(295, 73);
            this.grbPageSize.TabIndex = 11;
            this.grbPageSize.TabStop = false;
            this.grbPageSize.Text = "Page Size";
            // 
            // cmBoxPageSize
            // 
            this.cmBoxPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmBoxPageSize.FormattingEnabled = true;
            this.cmBoxPageSize.Location = new System.Drawing.Point(55, 29);
            this.cmBoxPageSize.Name = "cmBoxPageSize";
            this.cmBoxPageSize.Size = new System.Drawing.Size(202, 21);
            this.cmBoxPageSize.TabIndex = 0;
            // 
            // PaperPreference
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sysPanel1);
            this.Name = "PaperPreference";
            this.Size = new System.Drawing.Size(629, 242);
            this.sysPanel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageFontSize)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grbMargine.ResumeLayout(false);
            this.grbPageFormat.ResumeLayout(false);
            this.grbPageFormat.PerformLayout();
            this.grbPageSize.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private SysFramework.Tools.SysPanel.SysPanel sysPanel1;
        private System.Windows.Forms.GroupBox grbMargine;
        private System.Windows.Forms.GroupBox grbPageFormat;
        internal System.Windows.Forms.RadioButton rdbLandscape;
        internal System.Windows.Forms.RadioButton rdbPortrait;
        private System.Windows.Forms.GroupBox grbPageSize;
        internal System.Windows.Forms.ComboBox cmBoxPageSize;
        private System.Windows.Forms.GroupBox groupBox1;
        internal SysFramework.Tools.SysTextBox.SysTextBox sysTxtBxHeaderText;
        private SysFramework.Tools.SysLabel.SysLabel sysLblHeader;
        internal SysFramework.Tools.SysTextBox.SysTextBox sysTxtBxFooterText;
        private SysFramework.Tools.SysLabel.SysLabel sysLblFooter;
        private System.Windows.Forms.GroupBox groupBox2;
        internal SysFramework.Tools.SysLabel.SysLabel sysLblFontColor;
        internal System.Windows.Forms.ComboBox cmbx_pdf_fontcolor;
        internal SysFramework.Tools.SysComboBox.SysComboBox SysCmbBoxPdfFont;
        private SysFramework.Tools.SysLabel.SysLabel sysLabel7;
        internal System.Windows.Forms.NumericUpDown PageFontSize;
        private SysFramework.Tools.SysLabel.SysLabel sysLabel8;
        internal SysFramework.Tools.SysLabel.SysLabel sysLabel1;
    }
}
