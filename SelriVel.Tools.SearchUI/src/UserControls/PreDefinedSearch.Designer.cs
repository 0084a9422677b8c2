namespace SelriVel.Tools.SearchUI.UserControls
{
    partial class PreDefinedSearch
    {
        private System.ComponentModel.IContainer components = null;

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
            this.pnlPredeFined = new System.Windows.Forms.Panel();
            this.tableLayout_PreDefinedSearch = new System.Windows.Forms.TableLayoutPanel();
            this.pnlSubCategoryComboBox = new System.Windows.Forms.Panel();
            this.comboBox_ExpressionTemplate = new System.Windows.Forms.ComboBox();
            this.pnlCategoryCombobox = new System.Windows.Forms.Panel();
            this.comboBox_Category = new System.Windows.Forms.ComboBox();
            this.pnlSubCategory = new System.Windows.Forms.Panel();
            this.lblExpression = new System.Windows.Forms.Label();
            this.pnlSelectCategory = new System.Windows.Forms.Panel();
            this.lblSelectCategory = new System.Windows.Forms.Label();
            this.pnlFooter = new System.Windows.Forms.Panel();
            this.pnlSeperator = new System.Windows.Forms.Panel();
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.pnlStop = new System.Windows.Forms.Panel();
            this.lblStop = new System.Windows.Forms.Label();
            this.lblSearch = new System.Windows.Forms.Label();
            this.btnSearchProgress = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.pnlPredeFined.SuspendLayout();
            this.tableLayout_PreDefinedSearch.SuspendLayout();
            this.pnlSubCategoryComboBox.SuspendLayout();
            this.pnlCategoryCombobox.SuspendLayout();
            this.pnlSubCategory.SuspendLayout();
            this.pnlSelectCategory.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlSearch.SuspendLayout();
            this.pnlStop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPredeFined
            // 
            this.pnlPredeFined.Controls.Add(this.tableLayout_PreDefinedSearch);
            this.pnlPredeFined.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPredeFined.Location = new System.Drawing.Point(0, 0);
            this.pnlPredeFined.Margin = new System.Windows.Forms.Padding(0);
            this.pnlPredeFined.Name = "pnlPredeFined";
            this.pnlPredeFined.Size = new System.Drawing.Size(449, 228);
            this.pnlPredeFined.TabIndex = 0;
            this.pnlPredeFined.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPredeFined_Paint);
            // 
            // tableLayout_PreDefinedSearch
            // 
            this.tableLayout_PreDefinedSearch.ColumnCount = 2;
            this.tableLayout_PreDefinedSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayout_PreDefinedSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout_PreDefinedSearch.Controls.Add(this.pnlSubCategoryComboBox, 1, 1);
            this.tableLayout_PreDefinedSearch.Controls.Add(this.pnlCategoryCombobox, 1, 0);
            this.tableLayout_PreDefinedSearch.Controls.Add(this.pnlSubCategory, 0, 1);
            this.tableLayout_PreDefinedSearch.Controls.Add(this.pnlSelectCategory, 0, 0);
            this.tableLayout_PreDefinedSearch.Controls.Add(this.pnlFooter, 0, 2);
            this.tableLayout_PreDefinedSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayout_PreDefinedSearch.Location = new System.Drawing.Point(0, 0);
            this.tableLayout_PreDefinedSearch.Name = "tableLayout_PreDefinedSearch";
            this.tableLayout_PreDefinedSearch.RowCount = 3;
            this.tableLayout_PreDefinedSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout_PreDefinedSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 99F));
            this.tableLayout_PreDefinedSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayout_PreDefinedSearch.Size = new System.Drawing.Size(449, 228);
            this.tableLayout_PreDefinedSearch.TabIndex = 20;
            this.tableLayout_PreDefinedSearch.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayout_PreDefinedSearch_Paint);
            // 
            // pnlSubCategoryComboBox
            // 
            this.pnlSubCategoryComboBox.Controls.Add(this.comboBox_ExpressionTemplate);
            this.pnlSubCategoryComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSubCategoryComboBox.Location = new System.Drawing.Point(117, 93);
            this.pnlSubCategoryComboBox.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSubCategoryComboBox.Name = "pnlSubCategoryComboBox";
            this.pnlSubCategoryComboBox.Size = new System.Drawing.Size(332, 99);
            this.pnlSubCategoryComboBox.TabIndex = 21;
            this.pnlSubCategoryComboBox.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSubCategoryComboBox_Paint);
            // 
            // comboBox_ExpressionTemplate
            // 
            this.comboBox_ExpressionTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_ExpressionTemplate.BackColor = System.Drawing.SystemColors.Window;
            this.comboBox_ExpressionTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ExpressionTemplate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBox_ExpressionTemplate.FormattingEnabled = true;
            this.comboBox_ExpressionTemplate.Location = new System.Drawing.Point(3, 4);
            this.comboBox_ExpressionTemplate.Name = "comboBox_ExpressionTemplate";
            this.comboBox_ExpressionTemplate.Size = new System.Drawing.Size(321, 21);
            this.comboBox_ExpressionTemplate.TabIndex = 18;
            this.comboBox_ExpressionTemplate.SelectedIndexChanged += new System.EventHandler(this.comboBox_ExpressionTemplate_SelectedIndexChanged);
            // 
            // pnlCategoryCombobox
            // 
            this.pnlCategoryCombobox.Controls.Add(this.comboBox_Category);
            this.pnlCategoryCombobox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCategoryCombobox.Location = new System.Drawing.Point(117, 0);
            this.pnlCategoryCombobox.Margin = new System.Windows.Forms.Padding(0);
            this.pnlCategoryCombobox.Name = "pnlCategoryCombobox";
            this.pnlCategoryCombobox.Size = new System.Drawing.Size(332, 93);
            this.pnlCategoryCombobox.TabIndex = 21;
            this.pnlCategoryCombobox.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCategoryCombobox_Paint);
            // 
            // comboBox_Category
            // 
            this.comboBox_Category.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_Category.BackColor = System.Drawing.SystemColors.Window;
            this.comboBox_Category.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Category.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBox_Category.FormattingEnabled = true;
            this.comboBox_Category.Location = new System.Drawing.Point(3, 4);
            this.comboBox_Category.Name = "comboBox_Category";
            this.comboBox_Category.Size = new System.Drawing.Size(322, 21);
            this.comboBox_Category.TabIndex = 1;
            this.comboBox_Category.SelectedIndexChanged += new System.EventHandler(this.comboBox_Category_SelectedIndexChanged);
            // 
            // pnlSubCategory
            // 
            this.pnlSubCategory.Controls.Add(this.lblExpression);
            this.pnlSubCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSubCategory.Location = new System.Drawing.Point(0, 93);
            this.pnlSubCategory.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSubCategory.Name = "pnlSubCategory";
            this.pnlSubCategory.Size = new System.Drawing.Size(117, 99);
            this.pnlSubCategory.TabIndex = 21;
            this.pnlSubCategory.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSubCategory_Paint);
            // 
            // lblExpression
            // 
            this.lblExpression.AutoEllipsis = true;
            this.lblExpression.Location = new System.Drawing.Point(3, 7);
            this.lblExpression.Name = "lblExpression";
            this.lblExpression.Size = new System.Drawing.Size(114, 13);
            this.lblExpression.TabIndex = 2;
            this.lblExpression.Text = "Select SubCategory   :";
            this.lblExpression.Click += new System.EventHandler(this.lblExpression_Click);
            // 
            // pnlSelectCategory
            // 
            this.pnlSelectCategory.Controls.Add(this.lblSelectCategory);
            this.pnlSelectCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSelectCategory.Location = new System.Drawing.Point(0, 0);
            this.pnlSelectCategory.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSelectCategory.Name = "pnlSelectCategory";
            this.pnlSelectCategory.Size = new System.Drawing.Size(117, 93);
            this.pnlSelectCategory.TabIndex = 21;
            this.pnlSelectCategory.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSelectCategory_Paint);
            // 
            // lblSelectCategory
            // 
            this.lblSelectCategory.AutoEllipsis = true;
            this.lblSelectCategory.Location = new System.Drawing.Point(3, 7);
            this.lblSelectCategory.Name = "lblSelectCategory";
            this.lblSelectCategory.Size = new System.Drawing.Size(114, 13);
            this.lblSelectCategory.TabIndex = 0;
            this.lblSelectCategory.Text = "Select Category         :";
            this.lblSelectCategory.Click += new System.EventHandler(this.lblSelectCategory_Click);
            // 
            // pnlFooter
            // 
            this.tableLayout_PreDefinedSearch.SetColumnSpan(this.pnlFooter, 2);
            this.pnlFooter.Controls.Add(this.pnlSeperator);
            this.pnlFooter.Controls.Add(this.pnlSearch);
            this.pnlFooter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFooter.Location = new System.Drawing.Point(0, 192);
            this.pnlFooter.Margin = new System.Windows.Forms.Padding(0);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new System.Drawing.Size(449, 36);
            this.pnlFooter.TabIndex = 1;
            this.pnlFooter.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFooter_Paint);
            // 
            // pnlSeperator
            // 
            this.pnlSeperator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(68)))), ((int)(((byte)(148)))));
            this.pnlSeperator.ForeColor = System.Drawing.Color.Black;
            this.pnlSeperator.Location = new System.Drawing.Point(2, 1);
            this.pnlSeperator.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSeperator.Name = "pnlSeperator";
            this.pnlSeperator.Size = new System.Drawing.Size(447, 1);
            this.pnlSeperator.TabIndex = 19;
            this.pnlSeperator.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSeperator_Paint);
            // 
            // pnlSearch
            // 
            this.pnlSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSearch.Controls.Add(this.pnlStop);
            this.pnlSearch.Controls.Add(this.lblSearch);
            this.pnlSearch.Controls.Add(this.btnSearch);
            this.pnlSearch.Location = new System.Drawing.Point(371, 2);
            this.pnlSearch.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(78, 32);
            this.pnlSearch.TabIndex = 20;
            this.pnlSearch.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSearch_Paint);
            this.pnlSearch.Click += new System.EventHandler(this.pnlSearch_Click);
            // 
            // pnlStop
            // 
            this.pnlStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlStop.Controls.Add(this.btnSearchProgress);
            this.pnlStop.Controls.Add(this.lblStop);
            this.pnlStop.Location = new System.Drawing.Point(5, 0);
            this.pnlStop.Margin = new System.Windows.Forms.Padding(0);
            this.pnlStop.Name = "pnlStop";
            this.pnlStop.Size = new System.Drawing.Size(70, 31);
            this.pnlStop.TabIndex = 21;
            this.pnlStop.Visible = false;
            this.pnlStop.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlStop_Paint);
            this.pnlStop.Click += new System.EventHandler(this.pnlStop_Click);
            // 
            // lblStop
            // 
            this.lblStop.AutoSize = true;
            this.lblStop.Location = new System.Drawing.Point(37, 9);
            this.lblStop.Name = "lblStop";
            this.lblStop.Size = new System.Drawing.Size(29, 13);
            this.lblStop.TabIndex = 21;
            this.lblStop.Text = "Stop";
            this.lblStop.Click += new System.EventHandler(this.lblStop_Click);
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Location = new System.Drawing.Point(30, 7);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(41, 13);
            this.lblSearch.TabIndex = 20;
            this.lblSearch.Text = "Search";
            this.lblSearch.Click += new System.EventHandler(this.lblSearch_Click);
            // 
            // btnSearchProgress
            // 
            this.btnSearchProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearchProgress.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSearchProgress.FlatAppearance.BorderSize = 0;
            this.btnSearchProgress.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSearchProgress.Image = global::SelriVel.Tools.SearchUI.Properties.Resources.search_mail_new2;
            this.btnSearchProgress.Location = new System.Drawing.Point(2, -1);
            this.btnSearchProgress.Margin = new System.Windows.Forms.Padding(0);
            this.btnSearchProgress.Name = "btnSearchProgress";
            this.btnSearchProgress.Size = new System.Drawing.Size(32, 32);
            this.btnSearchProgress.TabIndex = 16;
            this.btnSearchProgress.UseMnemonic = false;
            this.btnSearchProgress.UseVisualStyleBackColor = true;
            this.btnSearchProgress.Visible = false;
            this.btnSearchProgress.Click += new System.EventHandler(this.btnSearchProgress_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSearch.FlatAppearance.BorderSize = 0;
            this.btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSearch.Image = global::SelriVel.Tools.SearchUI.Properties.Resources.search;
            this.btnSearch.Location = new System.Drawing.Point(5, 5);
            this.btnSearch.Margin = new System.Windows.Forms.Padding(0);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(21, 21);
            this.btnSearch.TabIndex = 19;
            this.btnSearch.UseVisualStyleBackColor = false;
            this.btnSearch.MouseLeave += new System.EventHandler(this.btnSearch_MouseLeave);
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            this.btnSearch.MouseHover += new System.EventHandler(this.btnSearch_MouseHover);
            // 
            // PreDefinedSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlPredeFined);
            this.Name = "PreDefinedSearch";
            this.Size = new System.Drawing.Size(449, 228);
            this.Load += new System.EventHandler(this.PreDefinedSearch_Load);
            this.Leave += new System.EventHandler(this.PreDefinedSearch_Leave);
            this.Resize += new System.EventHandler(this.PreDefinedSearch_Resize);
            this.pnlPredeFined.ResumeLayout(false);
            this.tableLayout_PreDefinedSearch.ResumeLayout(false);
            this.pnlSubCategoryComboBox.ResumeLayout(false);
            this.pnlCategoryCombobox.ResumeLayout(false);
            this.pnlSubCategory.ResumeLayout(false);
            this.pnlSelectCategory.ResumeLayout(false);
            this.pnlFooter.ResumeLayout(false);
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            this.pnlStop.ResumeLayout(false);
            this.pnlStop.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlPredeFined;
        private System.Windows.Forms.Label lblSelectCategory;
        private System.Windows.Forms.Label lblExpression;
        private System.Windows.Forms.Button btnSearchProgress;
        private System.Windows.Forms.Button btnSearch;
        internal System.Windows.Forms.ComboBox comboBox_Category;
        internal System.Windows.Forms.ComboBox comboBox_ExpressionTemplate;
        private System.Windows.Forms.TableLayoutPanel tableLayout_PreDefinedSearch;
        private System.Windows.Forms.Panel pnlFooter;
        private System.Windows.Forms.Panel pnlSearch;
        private System.Windows.Forms.Label lblSearch;
        private System.Windows.Forms.Panel pnlStop;
        private System.Windows.Forms.Label lblStop;
        private System.Windows.Forms.Panel pnlSeperator;
        private System.Windows.Forms.Panel pnlSubCategoryComboBox;
        private System.Windows.Forms.Panel pnlCategoryCombobox;
        private System.Windows.Forms.Panel pnlSubCategory;
        private System.Windows.Forms.Panel pnlSelectCategory;
    }
}
