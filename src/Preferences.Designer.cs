namespace ZalviRel
{
    partial class Preferences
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Preferences));
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.btnApply = new System.Windows.Forms.Button();
            this.lblTimeout = new System.Windows.Forms.Label();
            this.txtBxTimeout = new System.Windows.Forms.TextBox();
            this.lblMaxRetransmissions = new System.Windows.Forms.Label();
            this.txtBxMaxRetransmissions = new System.Windows.Forms.TextBox();
            this.lblNetworkInterface = new System.Windows.Forms.Label();
            this.cmbBxNetworkInterface = new System.Windows.Forms.ComboBox();
            this.ipAddressControlTftpServerIp = new IPAddressControlLib.IPAddressControl();
            this.lblTftpServerIp = new System.Windows.Forms.Label();
            this.lblDefaultGateway = new System.Windows.Forms.Label();
            this.ipAddressControlDefaultGateway = new IPAddressControlLib.IPAddressControl();
            this.lblSubnetMask = new System.Windows.Forms.Label();
            this.ipAddressControlSubnetMask = new IPAddressControlLib.IPAddressControl();
            this.lblResetVersionsRange = new System.Windows.Forms.Label();
            this.lblFromVersion = new System.Windows.Forms.Label();
            this.txtBxFromVersion = new System.Windows.Forms.TextBox();
            this.lblRangeExplanation = new System.Windows.Forms.Label();
            this.lblToVersion = new System.Windows.Forms.Label();
            this.txtbxToVersion = new System.Windows.Forms.TextBox();
            this.lblNetworkInfoForNewClient = new System.Windows.Forms.Label();
            this.lblDirectory = new System.Windows.Forms.Label();
            this.comboBoxDirectory = new System.Windows.Forms.ComboBox();
            this.btnSelectDirectory = new System.Windows.Forms.Button();
            this.lblBootpFileMask = new System.Windows.Forms.Label();
            this.txtBxBootpFileMask = new System.Windows.Forms.TextBox();
            this.lblIniFileMask = new System.Windows.Forms.Label();
            this.txtbxIniFileMask = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnApply.Location = new System.Drawing.Point(124, 540);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lblTimeout
            // 
            this.lblTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblTimeout.AutoSize = true;
            this.lblTimeout.Location = new System.Drawing.Point(11, 154);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(113, 13);
            this.lblTimeout.TabIndex = 8;
            this.lblTimeout.Text = "Timeout (milliseconds):";
            // 
            // txtBxTimeout
            // 
            this.txtBxTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.txtBxTimeout.Location = new System.Drawing.Point(124, 151);
            this.txtBxTimeout.Name = "txtBxTimeout";
            this.txtBxTimeout.Size = new System.Drawing.Size(82, 20);
            this.txtBxTimeout.TabIndex = 9;
            // 
            // lblMaxRetransmissions
            // 
            this.lblMaxRetransmissions.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblMaxRetransmissions.AutoSize = true;
            this.lblMaxRetransmissions.Location = new System.Drawing.Point(11, 190);
            this.lblMaxRetransmissions.Name = "lblMaxRetransmissions";
            this.lblMaxRetransmissions.Size = new System.Drawing.Size(109, 13);
            this.lblMaxRetransmissions.TabIndex = 10;
            this.lblMaxRetransmissions.Text = "Max Retransmissions:";
            // 
            // txtBxMaxRetransmissions
            // 
            this.txtBxMaxRetransmissions.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.txtBxMaxRetransmissions.Location = new System.Drawing.Point(124, 187);
            this.txtBxMaxRetransmissions.Name = "txtBxMaxRetransmissions";
            this.txtBxMaxRetransmissions.Size = new System.Drawing.Size(82, 20);
            this.txtBxMaxRetransmissions.TabIndex = 11;
            // 
            // lblNetworkInterface
            // 
            this.lblNetworkInterface.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblNetworkInterface.AutoSize = true;
            this.lblNetworkInterface.Location = new System.Drawing.Point(32, 262);
            this.lblNetworkInterface.Name = "lblNetworkInterface";
            this.lblNetworkInterface.Size = new System.Drawing.Size(95, 13);
            this.lblNetworkInterface.TabIndex = 12;
            this.lblNetworkInterface.Text = "Network Interface:";
            // 
            // cmbBxNetworkInterface
            // 
            this.cmbBxNetworkInterface.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.cmbBxNetworkInterface.FormattingEnabled = true;
            this.cmbBxNetworkInterface.Location = new System.Drawing.Point(148, 259);
            this.cmbBxNetworkInterface.Name = "cmbBxNetworkInterface";
            this.cmbBxNetworkInterface.Size = new System.Drawing.Size(180, 21);
            this.cmbBxNetworkInterface.TabIndex = 13;
            this.cmbBxNetworkInterface.DropDown += new System.EventHandler(this.cmbBxNetworkInterface_DropDown);
            this.cmbBxNetworkInterface.TextChanged += new System.EventHandler(this.cmbBxNetworkInterface_TextChanged);
            // 
            // ipAddressControlTftpServerIp
            // 
            this.ipAddressControlTftpServerIp.AllowInternalTab = false;
            this.ipAddressControlTftpServerIp.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.ipAddressControlTftpServerIp.AutoHeight = true;
            this.ipAddressControlTftpServerIp.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlTftpServerIp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControlTftpServerIp.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControlTftpServerIp.Location = new System.Drawing.Point(148, 291);
            this.ipAddressControlTftpServerIp.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControlTftpServerIp.Name = "ipAddressControlTftpServerIp";
            this.ipAddressControlTftpServerIp.ReadOnly = true;
            this.ipAddressControlTftpServerIp.Size = new System.Drawing.Size(180, 20);
            this.ipAddressControlTftpServerIp.TabIndex = 14;
            this.ipAddressControlTftpServerIp.Text = "...";
            // 
            // lblTftpServerIp
            // 
            this.lblTftpServerIp.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblTftpServerIp.AutoSize = true;
            this.lblTftpServerIp.Location = new System.Drawing.Point(35, 294);
            this.lblTftpServerIp.Name = "lblTftpServerIp";
            this.lblTftpServerIp.Size = new System.Drawing.Size(54, 13);
            this.lblTftpServerIp.TabIndex = 15;
            this.lblTftpServerIp.Text = "Server IP:";
            // 
            // lblDefaultGateway
            // 
            this.lblDefaultGateway.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblDefaultGateway.AutoSize = true;
            this.lblDefaultGateway.Location = new System.Drawing.Point(35, 325);
            this.lblDefaultGateway.Name = "lblDefaultGateway";
            this.lblDefaultGateway.Size = new System.Drawing.Size(89, 13);
            this.lblDefaultGateway.TabIndex = 16;
            this.lblDefaultGateway.Text = "Default Gateway:";
            // 
            // ipAddressControlDefaultGateway
            // 
            this.ipAddressControlDefaultGateway.AllowInternalTab = false;
            this.ipAddressControlDefaultGateway.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.ipAddressControlDefaultGateway.AutoHeight = true;
            this.ipAddressControlDefaultGateway.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlDefaultGateway.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControlDefaultGateway.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControlDefaultGateway.Location = new System.Drawing.Point(148, 322);
            this.ipAddressControlDefaultGateway.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControlDefaultGateway.Name = "ipAddressControlDefaultGateway";
            this.ipAddressControlDefaultGateway.ReadOnly = true;
            this.ipAddressControlDefaultGateway.Size = new System.Drawing.Size(180, 20);
            this.ipAddressControlDefaultGateway.TabIndex = 17;
            this.ipAddressControlDefaultGateway.Text = "...";
            // 
            // lblSubnetMask
            // 
            this.lblSubnetMask.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblSubnetMask.AutoSize = true;
            this.lblSubnetMask.Location = new System.Drawing.Point(35, 356);
            this.lblSubnetMask.Name = "lblSubnetMask";
            this.lblSubnetMask.Size = new System.Drawing.Size(73, 13);
            this.lblSubnetMask.TabIndex = 18;
            this.lblSubnetMask.Text = "Subnet Mask:";
            // 
            // ipAddressControlSubnetMask
            // 
            this.ipAddressControlSubnetMask.AllowInternalTab = false;
            this.ipAddressControlSubnetMask.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.ipAddressControlSubnetMask.AutoHeight = true;
            this.ipAddressControlSubnetMask.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlSubnetMask.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControlSubnetMask.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControlSubnetMask.Location = new System.Drawing.Point(148, 353);
            this.ipAddressControlSubnetMask.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControlSubnetMask.Name = "ipAddressControlSubnetMask";
            this.ipAddressControlSubnetMask.ReadOnly = true;
            this.ipAddressControlSubnetMask.Size = new System.Drawing.Size(180, 20);
            this.ipAddressControlSubnetMask.TabIndex = 19;
            this.ipAddressControlSubnetMask.Text = "...";
            // 
            // lblResetVersionsRange
            // 
            this.lblResetVersionsRange.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblResetVersionsRange.AutoSize = true;
            this.lblResetVersionsRange.Location = new System.Drawing.Point(11, 404);
            this.lblResetVersionsRange.Name = "lblResetVersionsRange";
            this.lblResetVersionsRange.Size = new System.Drawing.Size(164, 13);
            this.lblResetVersionsRange.TabIndex = 20;
            this.lblResetVersionsRange.Text = "Reset Devices in Version Range:";
            // 
            // lblFromVersion
            // 
            this.lblFromVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblFromVersion.AutoSize = true;
            this.lblFromVersion.Location = new System.Drawing.Point(35, 456);
            this.lblFromVersion.Name = "lblFromVersion";
            this.lblFromVersion.Size = new System.Drawing.Size(71, 13);
            this.lblFromVersion.TabIndex = 21;
            this.lblFromVersion.Tag = "";
            this.lblFromVersion.Text = "From Version:";
            // 
            // txtBxFromVersion
            // 
            this.txtBxFromVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.txtBxFromVersion.Location = new System.Drawing.Point(124, 453);
            this.txtBxFromVersion.Name = "txtBxFromVersion";
            this.txtBxFromVersion.Size = new System.Drawing.Size(37, 20);
            this.txtBxFromVersion.TabIndex = 22;
            // 
            // lblRangeExplanation
            // 
            this.lblRangeExplanation.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblRangeExplanation.AutoSize = true;
            this.lblRangeExplanation.Location = new System.Drawing.Point(35, 431);
            this.lblRangeExplanation.Name = "lblRangeExplanation";
            this.lblRangeExplanation.Size = new System.Drawing.Size(223, 13);
            this.lblRangeExplanation.TabIndex = 23;
            this.lblRangeExplanation.Text = "Note: Enter the version in x.y format (e.g., 6.2)";
            // 
            // lblToVersion
            // 
            this.lblToVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblToVersion.AutoSize = true;
            this.lblToVersion.Location = new System.Drawing.Point(35, 481);
            this.lblToVersion.Name = "lblToVersion";
            this.lblToVersion.Size = new System.Drawing.Size(61, 13);
            this.lblToVersion.TabIndex = 24;
            this.lblToVersion.Text = "To Version:";
            // 
            // txtbxToVersion
            // 
            this.txtbxToVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.txtbxToVersion.Location = new System.Drawing.Point(124, 478);
            this.txtbxToVersion.Name = "txtbxToVersion";
            this.txtbxToVersion.Size = new System.Drawing.Size(37, 20);
            this.txtbxToVersion.TabIndex = 25;
            // 
            // lblNetworkInfoForNewClient
            // 
            this.lblNetworkInfoForNewClient.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblNetworkInfoForNewClient.AutoSize = true;
            this.lblNetworkInfoForNewClient.Location = new System.Drawing.Point(11, 235);
            this.lblNetworkInfoForNewClient.Name = "lblNetworkInfoForNewClient";
            this.lblNetworkInfoForNewClient.Size = new System.Drawing.Size(211, 13);
            this.lblNetworkInfoForNewClient.TabIndex = 26;
            this.lblNetworkInfoForNewClient.Text = "Default Network Information for New Client:";
            // 
            // lblDirectory
            // 
            this.lblDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblDirectory.AutoSize = true;
            this.lblDirectory.Location = new System.Drawing.Point(11, 35);
            this.lblDirectory.Name = "lblDirectory";
            this.lblDirectory.Size = new System.Drawing.Size(82, 13);
            this.lblDirectory.TabIndex = 0;
            this.lblDirectory.Text = "TFTP Directory:";
            // 
            // comboBoxDirectory
            // 
            this.comboBoxDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.comboBoxDirectory.DropDownWidth = 250;
            this.comboBoxDirectory.FormattingEnabled = true;
            this.comboBoxDirectory.Location = new System.Drawing.Point(100, 32);
            this.comboBoxDirectory.Name = "comboBoxDirectory";
            this.comboBoxDirectory.Size = new System.Drawing.Size(204, 21);
            this.comboBoxDirectory.TabIndex = 1;
            // 
            // btnSelectDirectory
            // 
            this.btnSelectDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.btnSelectDirectory.Location = new System.Drawing.Point(311, 32);
            this.btnSelectDirectory.Name = "btnSelectDirectory";
            this.btnSelectDirectory.Size = new System.Drawing.Size(40, 23);
            this.btnSelectDirectory.TabIndex = 2;
            this.btnSelectDirectory.Text = ">>";
            this.btnSelectDirectory.UseVisualStyleBackColor = true;
            this.btnSelectDirectory.Click += new System.EventHandler(this.btnSelectDirectory_Click);
            // 
            // lblBootpFileMask
            // 
            this.lblBootpFileMask.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblBootpFileMask.AutoSize = true;
            this.lblBootpFileMask.Location = new System.Drawing.Point(11, 71);
            this.lblBootpFileMask.Name = "lblBootpFileMask";
            this.lblBootpFileMask.Size = new System.Drawing.Size(87, 13);
            this.lblBootpFileMask.TabIndex = 4;
            this.lblBootpFileMask.Text = "BootP File Mask:";
            // 
            // txtBxBootpFileMask
            // 
            this.txtBxBootpFileMask.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.txtBxBootpFileMask.Location = new System.Drawing.Point(100, 68);
            this.txtBxBootpFileMask.Name = "txtBxBootpFileMask";
            this.txtBxBootpFileMask.Size = new System.Drawing.Size(82, 20);
            this.txtBxBootpFileMask.TabIndex = 5;
            // 
            // lblIniFileMask
            // 
            this.lblIniFileMask.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.lblIniFileMask.AutoSize = true;
            this.lblIniFileMask.Location = new System.Drawing.Point(11, 107);
            this.lblIniFileMask.Name = "lblIniFileMask";
            this.lblIniFileMask.Size = new System.Drawing.Size(72, 13);
            this.lblIniFileMask.TabIndex = 6;
            this.lblIniFileMask.Text = "INI File Mask:";
            // 
            // txtbxIniFileMask
            // 
            this.txtbxIniFileMask.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.txtbxIniFileMask.Location = new System.Drawing.Point(100, 104);
            this.txtbxIniFileMask.Name = "txtbxIniFileMask";
            this.txtbxIniFileMask.Size = new System.Drawing.Size(82, 20);
            this.txtbxIniFileMask.TabIndex = 7;
            // 
            // Preferences
            // 
            this.AutoHidePortion = 0.4D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(363, 586);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.lblNetworkInfoForNewClient);
            this.Controls.Add(this.txtbxToVersion);
            this.Controls.Add(this.lblToVersion);
            this.Controls.Add(this.lblRangeExplanation);
            this.Controls.Add(this.txtBxFromVersion);
            this.Controls.Add(this.lblFromVersion);
            this.Controls.Add(this.lblResetVersionsRange);
            this.Controls.Add(this.ipAddressControlSubnetMask);
            this.Controls.Add(this.lblSubnetMask);
            this.Controls.Add(this.ipAddressControlDefaultGateway);
            this.Controls.Add(this.lblDefaultGateway);
            this.Controls.Add(this.lblTftpServerIp);
            this.Controls.Add(this.ipAddressControlTftpServerIp);
            this.Controls.Add(this.cmbBxNetworkInterface);
            this.Controls.Add(this.lblNetworkInterface);
            this.Controls.Add(this.txtBxMaxRetransmissions);
            this.Controls.Add(this.lblMaxRetransmissions);
            this.Controls.Add(this.txtBxTimeout);
            this.Controls.Add(this.lblTimeout);
            this.Controls.Add(this.txtbxIniFileMask);
            this.Controls.Add(this.lblIniFileMask);
            this.Controls.Add(this.txtBxBootpFileMask);
            this.Controls.Add(this.lblBootpFileMask);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnSelectDirectory);
            this.Controls.Add(this.comboBoxDirectory);
            this.Controls.Add(this.lblDirectory);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Preferences";
            this.Text = "Preferences";
            this.Load += new System.EventHandler(this.Preferences_Load);
            this.Leave += new System.EventHandler(this.Preferences_Leave);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Label lblTimeout;
        private System.Windows.Forms.TextBox txtBxTimeout;
        private System.Windows.Forms.Label lblMaxRetransmissions;
        private System.Windows.Forms.TextBox txtBxMaxRetransmissions;
        private System.Windows.Forms.Label lblNetworkInterface;
        private System.Windows.Forms.ComboBox cmbBxNetworkInterface;
        private IPAddressControlLib.IPAddressControl ipAddressControlTftpServerIp;
        private System.Windows.Forms.Label lblTftpServerIp;
        private System.Windows.Forms.Label lblDefaultGateway;
        private IPAddressControlLib.IPAddressControl ipAddressControlDefaultGateway;
        private System.Windows.Forms.Label lblSubnetMask;
        private IPAddressControlLib.IPAddressControl ipAddressControlSubnetMask;
        private System.Windows.Forms.Label lblResetVersionsRange;
        private System.Windows.Forms.Label lblFromVersion;
        private System.Windows.Forms.TextBox txtBxFromVersion;
        private System.Windows.Forms.Label lblRangeExplanation;
        private System.Windows.Forms.Label lblToVersion;
        private System.Windows.Forms.TextBox txtbxToVersion;
        private System.Windows.Forms.Label lblNetworkInfoForNewClient;
        private System.Windows.Forms.Label lblDirectory;
        private System.Windows.Forms.ComboBox comboBoxDirectory;
        private System.Windows.Forms.Button btnSelectDirectory;
        private System.Windows.Forms.Label lblBootpFileMask;
        private System.Windows.Forms.TextBox txtBxBootpFileMask;
        private System.Windows.Forms.Label lblIniFileMask;
        private System.Windows.Forms.TextBox txtbxIniFileMask;
    }
}
