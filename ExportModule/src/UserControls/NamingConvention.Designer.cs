using System.ComponentModel;
using System.Windows.Forms;

namespace ExportModule.UserControls
{
    partial class NamingConvention
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.sysPanel1 = new SysFramework.Tools.SysPanel.SysPanel();
            this.sysGrpNamingConvension = new SysFramework.Tools.SysGroupBox.SysGroupBox();
            this.cmb_Delimier = new System.Windows.Forms.ComboBox();
            this.sysLblDelimiter = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysLabel1 = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysLblNamingConvention = new SysFramework.Tools.SysLabel.SysLabel();
            this.cmbNamingConvention = new System.Windows.Forms.ComboBox();
            this.sysPanel1.SuspendLayout();
            this.sysGrpNamingConvension.SuspendLayout();
            this.SuspendLayout();
            // 
            // sysPanel1
            // 
            this.sysPanel1.Controls.Add(this.sysGrpNamingConvension);
            this.sysPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPanel1.DoubleBuffer = false;
            this.sysPanel1.IsCurledEdge = false;
            this.sysPanel1.Location = new System.Drawing.Point(0, 0);
            this.sysPanel1.Movable = false;
            this.sysPanel1.Name = "sysPanel1";
            this.sysPanel1.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.None;
            this.sysPanel1.Size = new System.Drawing.Size(629, 115);
            this.sysPanel1.TabIndex = 0;
            // 
            // sysGrpNamingConvension
            // 
            this.sysGrpNamingConvension.Controls.Add(this.cmb_Delimier);
            this.sysGrpNamingConvension.Controls.Add(this.sysLblDelimiter);
            this.sysGrpNamingConvension.Controls.Add(this.sysLabel1);
            this.sysGrpNamingConvension.Controls.Add(this.sysLblNamingConvention);
            this.sysGrpNamingConvension.Controls.Add(this.cmbNamingConvention);
            this.sysGrpNamingConvension.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysGrpNamingConvension.GroupBoxBorderColor = System.Drawing.Color.Empty;
            this.sysGrpNamingConvension.Location = new System.Drawing.Point(0, 0);
            this.sysGrpNamingConvension.Name = "sysGrpNamingConvension";
            this.sysGrpNamingConvension.Size = new System.Drawing.Size(629, 115);
            this.sysGrpNamingConvension.TabIndex = 1;
            this.sysGrpNamingConvension.TabStop = false;
            this.sysGrpNamingConvension.Text = "sysGroupBox1";
            // 
            // cmb_Delimier
            // 
            this.cmb_Delimier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_Delimier.FormattingEnabled = true;
            this.cmb_Delimier.Location = new System.Drawing.Point(280, 68);
            this.cmb_Delimier.Name = "cmb_Delimier";
            this.cmb_Delimier.Size = new System.Drawing.Size(290, 21);
            this.cmb_Delimier.TabIndex = 7;
            // 
            // sysLblDelimiter
            // 
            this.sysLblDelimiter.AutoSize = true;
            this.sysLblDelimiter.BackColor = System.Drawing.Color.Transparent;
            this.sysLblDelimiter.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.sysLblDelimiter.ForeColor = System.Drawing.Color.MidnightBlue;
            this.sysLblDelimiter.Location = new System.Drawing.Point(20, 73);
            this.sysLblDelimiter.Movable = false;
            this.sysLblDelimiter.Name = "sysLblDelimiter";
            this.sysLblDelimiter.Size = new System.Drawing.Size(172, 13);
            this.sysLblDelimiter.TabIndex = 6;
            this.sysLblDelimiter.Text = "Delimiter For Special Characters:";
            // 
            // sysLabel1
            // 
            this.sysLabel1.AutoSize = true;
            this.sysLabel1.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.sysLabel1.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.sysLabel1.Location = new System.Drawing.Point(96, 51);
            this.sysLabel1.Movable = false;
            this.sysLabel1.Name = "sysLabel1";
            this.sysLabel1.Size = new System.Drawing.Size(413, 13);
            this.sysLabel1.TabIndex = 3;
            this.sysLabel1.Text = "*Naming convention is applicable for Mails only (Except \'AutoIncrement, MD5\').";
            // 
            // sysLblNamingConvention
            // 
            this.sysLblNamingConvention.AutoSize = true;
            this.sysLblNamingConvention.BackColor = System.Drawing.Color.Transparent;
            this.sysLblNamingConvention.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.sysLblNamingConvention.ForeColor = System.Drawing.Color.MidnightBlue;
            this.sysLblNamingConvention.Location = new System.Drawing.Point(96, 25);
            this.sysLblNamingConvention.Movable = false;
            this.sysLblNamingConvention.Name = "sysLblNamingConvention";
            this.sysLblNamingConvention.Size = new System.Drawing.Size(116, 13);
            this.sysLblNamingConvention.TabIndex = 2;
            this.sysLblNamingConvention.Text = "Naming Convention :";
            // 
            // cmbNamingConvention
            // 
            this.cmbNamingConvention.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNamingConvention.FormattingEnabled = true;
            this.cmbNamingConvention.Location = new System.Drawing.Point(255, 25);
            this.cmbNamingConvention.Name = "cmbNamingConvention";
            this.cmbNamingConvention.Size = new System.Drawing.Size(326, 21);
            this.cmbNamingConvention.TabIndex = 1;
            this.cmbNamingConvention.SelectedIndexChanged += new System.EventHandler(this.cmbNamingConvention_SelectedIndexChanged);
            // 
            // NamingConvention
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.sysPanel1);
            this.Name = "NamingConvention";
            this.Size = new System.Drawing.Size(629, 115);
            this.sysPanel1.ResumeLayout(false);
            this.sysGrpNamingConvension.ResumeLayout(false);
            this.sysGrpNamingConvension.PerformLayout();
            this.ResumeLayout(false);

        }

        private SysFramework.Tools.SysPanel.SysPanel sysPanel1;
        private SysFramework.Tools.SysGroupBox.SysGroupBox sysGrpNamingConvension;
        private SysFramework.Tools.SysLabel.SysLabel sysLblNamingConvention;
        internal System.Windows.Forms.ComboBox cmbNamingConvention;
        private SysFramework.Tools.SysLabel.SysLabel sysLabel1;
        public System.Windows.Forms.ComboBox cmb_Delimier;
        private SysFramework.Tools.SysLabel.SysLabel sysLblDelimiter;
    }
}
