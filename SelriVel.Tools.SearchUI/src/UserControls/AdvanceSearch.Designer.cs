namespace SelriVel.Tools.SearchUI.UserControls
{
    partial class AdvanceSearch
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flowLayoutPnl_AdvanceSearch = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPnl_AdvanceSearch = new System.Windows.Forms.TableLayoutPanel();
            this.pnlDynamicControl = new System.Windows.Forms.Panel();
            this.pnl_Header = new System.Windows.Forms.Panel();
            this.pnl_StopSearch = new System.Windows.Forms.Panel();
            this.lblStopSearch = new System.Windows.Forms.Label();
            this.pict_StopSearch = new System.Windows.Forms.Button();
            this.lblNote = new System.Windows.Forms.Label();
            this.pnlSeperator = new System.Windows.Forms.Panel();
            this.pnlStartSearch = new System.Windows.Forms.Panel();
            this.lblSearch = new System.Windows.Forms.Label();
            this.pict_Search = new System.Windows.Forms.PictureBox();
            this.pict_Expansion = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPnl_AdvanceSearch.SuspendLayout();
            this.pnlDynamicControl.SuspendLayout();
            this.pnl_Header.SuspendLayout();
            this.pnl_StopSearch.SuspendLayout();
            this.pnlStartSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict_Search)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPnl_AdvanceSearch
            // 
            this.flowLayoutPnl_AdvanceSearch.AutoScroll = true;
            this.flowLayoutPnl_AdvanceSearch.AutoSize = true;
            this.flowLayoutPnl_AdvanceSearch.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPnl_AdvanceSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPnl_AdvanceSearch.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPnl_AdvanceSearch.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPnl_AdvanceSearch.Name = "flowLayoutPnl_AdvanceSearch";
            this.flowLayoutPnl_AdvanceSearch.Size = new System.Drawing.Size(376, 112);
            this.flowLayoutPnl_AdvanceSearch.TabIndex = 4;
            // 
            // tableLayoutPnl_AdvanceSearch
            // 
            this.tableLayoutPnl_AdvanceSearch.AutoSize = true;
            this.tableLayoutPnl_AdvanceSearch.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPnl_AdvanceSearch.ColumnCount = 1;
            this.tableLayoutPnl_AdvanceSearch.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPnl_AdvanceSearch.Controls.Add(this.pnlDynamicControl, 0, 0);
            this.tableLayoutPnl_AdvanceSearch.Controls.Add(this.pnl_Header, 0, 1);
            this.tableLayoutPnl_AdvanceSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPnl_AdvanceSearch.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPnl_AdvanceSearch.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPnl_AdvanceSearch.Name = "tableLayoutPnl_AdvanceSearch";
            this.tableLayoutPnl_AdvanceSearch.RowCount = 2;
            this.tableLayoutPnl_AdvanceSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPnl_AdvanceSearch.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPnl_AdvanceSearch.Size = new System.Drawing.Size(376, 148);
            this.tableLayoutPnl_AdvanceSearch.TabIndex = 5;
            // 
            // pnlDynamicControl
            // 
            this.pnlDynamicControl.AutoSize = true;
            this.pnlDynamicControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlDynamicControl.Controls.Add(this.flowLayoutPnl_AdvanceSearch);
            this.pnlDynamicControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDynamicControl.Location = new System.Drawing.Point(0, 0);
            this.pnlDynamicControl.Margin = new System.Windows.Forms.Padding(0);
            this.pnlDynamicControl.Name = "pnlDynamicControl";
            this.pnlDynamicControl.Size = new System.Drawing.Size(376, 112);
            this.pnlDynamicControl.TabIndex = 5;
            // 
            // pnl_Header
            // 
            this.pnl_Header.Controls.Add(this.pnl_StopSearch);
            this.pnl_Header.Controls.Add(this.lblNote);
            this.pnl_Header.Controls.Add(this.pnlSeperator);
            this.pnl_Header.Controls.Add(this.pnlStartSearch);
            this.pnl_Header.Controls.Add(this.pict_Expansion);
            this.pnl_Header.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Header.Location = new System.Drawing.Point(0, 112);
            this.pnl_Header.Margin = new System.Windows.Forms.Padding(0);
            this.pnl_Header.Name = "pnl_Header";
            this.pnl_Header.Size = new System.Drawing.Size(376, 36);
            this.pnl_Header.TabIndex = 19;
            this.pnl_Header.Paint += new System.Windows.Forms.PaintEventHandler(this.pnl_Header_Paint);
            // 
            // pnl_StopSearch
            // 
            this.pnl_StopSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnl_StopSearch.Controls.Add(this.lblStopSearch);
            this.pnl_StopSearch.Controls.Add(this.pict_StopSearch);
            this.pnl_StopSearch.Location = new System.Drawing.Point(310, 1);
            this.pnl_StopSearch.Margin = new System.Windows.Forms.Padding(0);
            this.pnl_StopSearch.Name = "pnl_StopSearch";
            this.pnl_StopSearch.Size = new System.Drawing.Size(66, 36);
            this.pnl_StopSearch.TabIndex = 0;
            this.pnl_StopSearch.Visible = false;
            this.pnl_StopSearch.MouseLeave += new System.EventHandler(this.pnl_StopSearch_MouseLeave);
            this.pnl_StopSearch.Click += new System.EventHandler(this.pnl_StopSearch_Click);
            this.pnl_StopSearch.MouseHover += new System.EventHandler(this.pnl_StopSearch_MouseHover);
            // 
            // lblStopSearch
            // 
            this.lblStopSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStopSearch.AutoSize = true;
            this.lblStopSearch.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(66)))), ((int)(((byte)(158)))));
            this.lblStopSearch.Location = new System.Drawing.Point(36, 11);
            this.lblStopSearch.Name = "lblStopSearch";
            this.lblStopSearch.Size = new System.Drawing.Size(29, 13);
            this.lblStopSearch.TabIndex = 19;
            this.lblStopSearch.Text = "Stop";
            this.lblStopSearch.MouseLeave += new System.EventHandler(this.lblStopSearch_MouseLeave);
            this.lblStopSearch.Click += new System.EventHandler(this.lblStopSearch_Click);
            this.lblStopSearch.MouseHover += new System.EventHandler(this.lblStopSearch_MouseHover);
            // 
            // pict_StopSearch
            // 
            this.pict_StopSearch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.pict_StopSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pict_StopSearch.FlatAppearance.BorderSize = 0;
            this.pict_StopSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pict_StopSearch.Image = global::SelriVel.Tools.SearchUI.Properties.Resources.search_mail;
            this.pict_StopSearch.Location = new System.Drawing.Point(4, 4);
            this.pict_StopSearch.Margin = new System.Windows.Forms.Padding(0);
            this.pict_StopSearch.Name = "pict_StopSearch";
            this.pict_StopSearch.Size = new System.Drawing.Size(29, 27);
            this.pict_StopSearch.TabIndex = 18;
            this.pict_StopSearch.TabStop = false;
            this.pict_StopSearch.UseVisualStyleBackColor = true;
            this.pict_StopSearch.MouseLeave += new System.EventHandler(this.pict_StopSearch_MouseLeave);
            this.pict_StopSearch.Click += new System.EventHandler(this.pict_StopSearch_Click);
            this.pict_StopSearch.MouseHover += new System.EventHandler(this.pict_StopSearch_MouseHover);
            // 
            // lblNote
            // 
            this.lblNote.AutoSize = true;
            this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNote.ForeColor = System.Drawing.Color.Red;
            this.lblNote.Location = new System.Drawing.Point(3, 12);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(254, 13);
            this.lblNote.TabIndex = 21;
            this.lblNote.Text = "Note: In case of precedence, AND is evaluated first.";
            // 
            // pnlSeperator
            // 
            this.pnlSeperator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(7)))), ((int)(((byte)(68)))), ((int)(((byte)(148)))));
            this.pnlSeperator.ForeColor = System.Drawing.Color.Black;
            this.pnlSeperator.Location = new System.Drawing.Point(1, 0);
            this.pnlSeperator.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSeperator.Name = "pnlSeperator";
            this.pnlSeperator.Size = new System.Drawing.Size(375, 1);
            this.pnlSeperator.TabIndex = 0;
            // 
            // pnlStartSearch
            // 
            this.pnlStartSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlStartSearch.Controls.Add(this.lblSearch);
            this.pnlStartSearch.Controls.Add(this.pict_Search);
            this.pnlStartSearch.Location = new System.Drawing.Point(302, 4);
            this.pnlStartSearch.Margin = new System.Windows.Forms.Padding(0);
            this.pnlStartSearch.Name = "pnlStartSearch";
            this.pnlStartSearch.Size = new System.Drawing.Size(74, 36);
            this.pnlStartSearch.TabIndex = 19;
            this.pnlStartSearch.MouseLeave += new System.EventHandler(this.pnlStartSearch_MouseLeave_1);
            this.pnlStartSearch.Click += new System.EventHandler(this.pnlStartSearch_Click);
            this.pnlStartSearch.MouseHover += new System.EventHandler(this.pnlStartSearch_MouseHover_1);
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(66)))), ((int)(((byte)(158)))));
            this.lblSearch.Location = new System.Drawing.Point(27, 8);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(41, 13);
            this.lblSearch.TabIndex = 9;
            this.lblSearch.Text = "Search";
            this.lblSearch.MouseLeave += new System.EventHandler(this.lblSearch_MouseLeave);
            this.lblSearch.Click += new System.EventHandler(this.lblSearch_Click);
            this.lblSearch.MouseHover += new System.EventHandler(this.lblSearch_MouseHover);
            this.lblSearch.ClientSizeChanged += new System.EventHandler(this.lblSearch_ClientSizeChanged);
            // 
            // pict_Search
            // 
            this.pict_Search.Image = global::SelriVel.Tools.SearchUI.Properties.Resources.search;
            this.pict_Search.Location = new System.Drawing.Point(3, 6);
            this.pict_Search.Name = "pict_Search";
            this.pict_Search.Size = new System.Drawing.Size(24, 27);
            this.pict_Search.TabIndex = 8;
            this.pict_Search.TabStop = false;
            this.pict_Search.MouseLeave += new System.EventHandler(this.pict_Search_MouseLeave);
            this.pict_Search.Click += new System.EventHandler(this.pict_Search_Click);
            this.pict_Search.MouseHover += new System.EventHandler(this.pict_Search_MouseHover);
            // 
            // pict_Expansion
            // 
            this.pict_Expansion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pict_Expansion.AutoEllipsis = true;
            this.pict_Expansion.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pict_Expansion.FlatAppearance.BorderSize = 0;
            this.pict_Expansion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pict_Expansion.Image = global::SelriVel.Tools.SearchUI.Properties.Resources.MinimizePanel;
            this.pict_Expansion.Location = new System.Drawing.Point(275, 8);
            this.pict_Expansion.Margin = new System.Windows.Forms.Padding(0);
            this.pict_Expansion.Name = "pict_Expansion";
            this.pict_Expansion.Size = new System.Drawing.Size(21, 21);
            this.pict_Expansion.TabIndex = 20;
            this.pict_Expansion.TabStop = false;
            this.pict_Expansion.Tag = "Expanded";
            this.pict_Expansion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pict_Expansion.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pict_Expansion.UseVisualStyleBackColor = true;
            this.pict_Expansion.Visible = false;
            this.pict_Expansion.Click += new System.EventHandler(this.pict_Expansion_Click);
            // 
            // AdvanceSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tableLayoutPnl_AdvanceSearch);
            this.Name = "AdvanceSearch";
            this.Size = new System.Drawing.Size(376, 148);
            this.Load += new System.EventHandler(this.AdvanceSearch_Load);
            this.Resize += new System.EventHandler(this.AdvanceSearch_Resize);
            this.tableLayoutPnl_AdvanceSearch.ResumeLayout(false);
            this.tableLayoutPnl_AdvanceSearch.PerformLayout();
            this.pnlDynamicControl.ResumeLayout(false);
            this.pnlDynamicControl.PerformLayout();
            this.pnl_Header.ResumeLayout(false);
            this.pnl_Header.PerformLayout();
            this.pnl_StopSearch.ResumeLayout(false);
            this.pnl_StopSearch.PerformLayout();
            this.pnlStartSearch.ResumeLayout(false);
            this.pnlStartSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict_Search)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPnl_AdvanceSearch;
        private System.Windows.Forms.Panel pnlDynamicControl;
        internal System.Windows.Forms.FlowLayoutPanel flowLayoutPnl_AdvanceSearch;
        private System.Windows.Forms.PictureBox pict_Search;
        private System.Windows.Forms.Button pict_StopSearch;
        private System.Windows.Forms.Panel pnlStartSearch;
        private System.Windows.Forms.Label lblSearch;
        private System.Windows.Forms.Panel pnl_StopSearch;
        private System.Windows.Forms.Label lblStopSearch;
        private System.Windows.Forms.Panel pnlSeperator;
        private System.Windows.Forms.Button pict_Expansion;
        internal System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblNote;
        internal System.Windows.Forms.Panel pnl_Header;
    }
}
