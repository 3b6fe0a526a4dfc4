namespace ZalviRel
{
    partial class MonitorForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitorForm));
            this.dgvMonitorForm = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.panel1 = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelEnableBootp = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelBootpValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelFilter = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelFilterValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripButtonStart = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripClearButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripFilterButtonOn = new System.Windows.Forms.ToolStripButton();
            this.toolStripFilterButtonOff = new System.Windows.Forms.ToolStripButton();
            this.toolStripAboutButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMonitorForm)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvMonitorForm
            // 
            this.dgvMonitorForm.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMonitorForm.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvMonitorForm.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvMonitorForm.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvMonitorForm.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgvMonitorForm.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMonitorForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMonitorForm.Location = new System.Drawing.Point(0, 0);
            this.dgvMonitorForm.MultiSelect = false;
            this.dgvMonitorForm.Name = "dgvMonitorForm";
            this.dgvMonitorForm.RowHeadersVisible = false;
            this.dgvMonitorForm.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvMonitorForm.Size = new System.Drawing.Size(519, 353);
            this.dgvMonitorForm.TabIndex = 0;
            this.dgvMonitorForm.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvMonitorForm_MouseDown);
            this.dgvMonitorForm.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dgvMonitorForm_MouseClick);
            this.dgvMonitorForm.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvMonitorForm_CellMouseDoubleClick);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonStart,
            this.toolStripButtonStop,
            this.toolStripSeparator4,
            this.toolStripClearButton,
            this.toolStripSeparator2,
            this.toolStripFilterButtonOn,
            this.toolStripFilterButtonOff,
            this.toolStripSeparator1,
            this.toolStripAboutButton,
            this.toolStripSeparator3});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(519, 43);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 43);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 43);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 43);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 43);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.statusStrip1);
            this.panel1.Controls.Add(this.dgvMonitorForm);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 43);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(519, 353);
            this.panel1.TabIndex = 2;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelEnableBootp,
            this.toolStripStatusLabelBootpValue,
            this.toolStripStatusLabelFilter,
            this.toolStripStatusLabelFilterValue});
            this.statusStrip1.Location = new System.Drawing.Point(0, 331);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(519, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabelEnableBootp
            // 
            this.toolStripStatusLabelEnableBootp.Name = "toolStripStatusLabelEnableBootp";
            this.toolStripStatusLabelEnableBootp.Size = new System.Drawing.Size(72, 17);
            this.toolStripStatusLabelEnableBootp.Text = "BootP status:";
            // 
            // toolStripStatusLabelBootpValue
            // 
            this.toolStripStatusLabelBootpValue.Name = "toolStripStatusLabelBootpValue";
            this.toolStripStatusLabelBootpValue.Size = new System.Drawing.Size(109, 17);
            this.toolStripStatusLabelBootpValue.Text = "toolStripStatusLabel1";
            // 
            // toolStripStatusLabelFilter
            // 
            this.toolStripStatusLabelFilter.Name = "toolStripStatusLabelFilter";
            this.toolStripStatusLabelFilter.Size = new System.Drawing.Size(68, 17);
            this.toolStripStatusLabelFilter.Text = "Filter status:";
            // 
            // toolStripStatusLabelFilterValue
            // 
            this.toolStripStatusLabelFilterValue.Name = "toolStripStatusLabelFilterValue";
            this.toolStripStatusLabelFilterValue.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStripButtonStart
            // 
            this.toolStripButtonStart.AutoSize = false;
            this.toolStripButtonStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStart.Enabled = false;
            this.toolStripButtonStart.Image = global::ZalviRel.Properties.Resources.GreenPlay;
            this.toolStripButtonStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStart.Name = "toolStripButtonStart";
            this.toolStripButtonStart.Size = new System.Drawing.Size(30, 40);
            this.toolStripButtonStart.Text = "toolStripButton1";
            this.toolStripButtonStart.ToolTipText = "Reply BootP requests";
            this.toolStripButtonStart.Click += new System.EventHandler(this.toolStripButtonStart_Click);
            // 
            // toolStripButtonStop
            // 
            this.toolStripButtonStop.AutoSize = false;
            this.toolStripButtonStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStop.Image = global::ZalviRel.Properties.Resources.RedPause;
            this.toolStripButtonStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStop.Name = "toolStripButtonStop";
            this.toolStripButtonStop.Size = new System.Drawing.Size(30, 40);
            this.toolStripButtonStop.Text = "toolStripButton1";
            this.toolStripButtonStop.ToolTipText = "Ignore BootP requests";
            this.toolStripButtonStop.Click += new System.EventHandler(this.toolStripButtonStop_Click);
            // 
            // toolStripClearButton
            // 
            this.toolStripClearButton.AutoSize = false;
            this.toolStripClearButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripClearButton.Image = global::ZalviRel.Properties.Resources.eraser48;
            this.toolStripClearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripClearButton.Name = "toolStripClearButton";
            this.toolStripClearButton.Size = new System.Drawing.Size(40, 40);
            this.toolStripClearButton.Text = "Clear";
            this.toolStripClearButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripClearButton.ToolTipText = "Clear Monitor Log";
            this.toolStripClearButton.Click += new System.EventHandler(this.toolStripClearButton_Click);
            // 
            // toolStripFilterButtonOn
            // 
            this.toolStripFilterButtonOn.AutoSize = false;
            this.toolStripFilterButtonOn.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripFilterButtonOn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripFilterButtonOn.Enabled = false;
            this.toolStripFilterButtonOn.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.toolStripFilterButtonOn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripFilterButtonOn.Image = global::ZalviRel.Properties.Resources.filterOnLightGreen;
            this.toolStripFilterButtonOn.ImageTransparentColor = System.Drawing.Color.SteelBlue;
            this.toolStripFilterButtonOn.Name = "toolStripFilterButtonOn";
            this.toolStripFilterButtonOn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.toolStripFilterButtonOn.Size = new System.Drawing.Size(30, 40);
            this.toolStripFilterButtonOn.Text = "On";
            this.toolStripFilterButtonOn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripFilterButtonOn.ToolTipText = "Filter unknown clients";
            this.toolStripFilterButtonOn.Click += new System.EventHandler(this.toolStripFilterButtonOn_Click);
            // 
            // toolStripFilterButtonOff
            // 
            this.toolStripFilterButtonOff.AutoSize = false;
            this.toolStripFilterButtonOff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripFilterButtonOff.Image = global::ZalviRel.Properties.Resources.filterOff;
            this.toolStripFilterButtonOff.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripFilterButtonOff.Name = "toolStripFilterButtonOff";
            this.toolStripFilterButtonOff.Size = new System.Drawing.Size(30, 40);
            this.toolStripFilterButtonOff.Text = "toolStripButton1";
            this.toolStripFilterButtonOff.ToolTipText = "Show all clients";
            this.toolStripFilterButtonOff.Click += new System.EventHandler(this.toolStripFilterButtonOff_Click);
            // 
            // toolStripAboutButton
            // 
            this.toolStripAboutButton.AutoSize = false;
            this.toolStripAboutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripAboutButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripAboutButton.Image")));
            this.toolStripAboutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripAboutButton.Name = "toolStripAboutButton";
            this.toolStripAboutButton.Size = new System.Drawing.Size(40, 40);
            this.toolStripAboutButton.Text = "About";
            this.toolStripAboutButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripAboutButton.Click += new System.EventHandler(this.toolStripAboutButton_Click);
            // 
            // MonitorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(519, 396);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MonitorForm";
            this.ShowIcon = false;
            this.Text = "Monitor";
            this.Load += new System.EventHandler(this.MonitorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMonitorForm)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dgvMonitorForm;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripClearButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripFilterButtonOn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripButton toolStripAboutButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonStart;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButtonStop;
        private System.Windows.Forms.ToolStripButton toolStripFilterButtonOff;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelEnableBootp;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelBootpValue;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelFilter;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelFilterValue;
    }
}
