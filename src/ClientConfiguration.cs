/*
 * Shows the boot server's client table in a grid docked on the left, and copies the selected row
 * into an edit panel with MAC, name, IP, subnet, gateway, TFTP server, CMP file and INI file
 * boxes. Initialize must run first, because the Load handler reads the preferences row and the
 * client table from the DatabaseActions object that Initialize stores. That preferences row then
 * supplies the file directory, the file patterns and the default addresses for every later step.
 * Apply validates the panel and then inserts or updates through DatabaseActions, and Apply and
 * Reset also resets the board on a worker thread. Picking a CMP file reads the version tag at its
 * end into a label, and a Linux tag there changes what Apply saves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Text.RegularExpressions;
using System.Net;
using System.Diagnostics;
using System.Threading;
using System.IO;

namespace ZalviRel
{
    /// <summary>
    /// Dockable form whose handlers all read and write the same controls. Whether the grid has a
    /// selected row decides if Apply inserts a new client or updates an existing one.
    /// </summary>
    public class ClientConfiguration : DockContent
    {
        /// <summary>
        /// Text put into the MAC box when adding a client. The mask lowercases it, and the user
        /// types the remaining three octets.
        /// </summary>
        private const string DRARIVIA_MAC_PREFIX = "00-90-8f";
        /// <summary>
        /// Number of bytes read back from the end of a CMP file when looking for the short Ver:
        /// tag. Every offset parsed in GetCmpVersionFromFile falls inside these 36 characters.
        /// </summary>
        private const long PSOS_VERSION_TAG_LENGTH = 36;
        /// <summary>
        /// A CMP file must be longer than this before any tag is read. The Linux tag search reads
        /// the last 200 bytes, so this check keeps both seeks inside the file.
        /// </summary>
        private const long LINUX_VERSION_TAG_LENGTH = 200;

        #region Memmbers
        // Required designer variable.
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Grid bound through mBindingSource. Its cells are read by index elsewhere, so code here
        /// depends on the column order set in InitializeDgv.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvClients;
        private System.Windows.Forms.Button buttonAddClient;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblClientMac;
        /// <summary>
        /// Read-only while an existing client is shown and editable only in add mode, so an update
        /// always keeps the selected row's MAC.
        /// </summary>
        private System.Windows.Forms.MaskedTextBox maskedTxtBxClientMac;
        private System.Windows.Forms.TextBox txtBoxClientName;
        private System.Windows.Forms.Label lblClientName;
        private System.Windows.Forms.Label lblBootpFile;
        private System.Windows.Forms.ComboBox comboBoxBootpFile;
        private System.Windows.Forms.Label lblClientIp;
        private System.Windows.Forms.ComboBox comboBoxIniFile;
        private System.Windows.Forms.Label lblIniFile;
        private System.Windows.Forms.CheckBox checkBoxIsActive;
        private System.Windows.Forms.CheckBox checkBoxFlashBurn;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Label lblTftpServerIp;
        private IPAddressControlLib.IPAddressControl ipAddressControlClientIp;
        private IPAddressControlLib.IPAddressControl ipAddressControlTftpServer;
        private System.Windows.Forms.Label lblSubnet;
        private IPAddressControlLib.IPAddressControl ipAddressControlSubnet;
        private IPAddressControlLib.IPAddressControl ipAddressControlGateway;
        private System.Windows.Forms.Label lblGateway;
        private System.Windows.Forms.Button buttonApplyAndReset;
        private System.Windows.Forms.Button btnEditIni;
        private System.Windows.Forms.Label lblCmpVersionLable;
        private System.Windows.Forms.Label lblCmpVersion;
        /// <summary>
        /// Holds every edit control. It is disabled when there is no client to edit and enabled by
        /// Add New Client or by an unknown MAC coming from the monitor.
        /// </summary>
        private System.Windows.Forms.Panel pnlEnableDisableConfiguration;
        // The main Dock Panel where all the forms are docked
        private DockPanel mMainPanel;
      // The DataBase actions object
        private DatabaseActions mClientsDatabaseActions;
        // The Binding source.
        private BindingSource mBindingSource;
       // Tpncpreset object
        private TpncpReset mTpncpReset;
        // Preference data row
        DataRow mPreferencesRow;

        #endregion // Memmbers

        /// <summary>
        /// Protected overrided function
        /// </summary>
        /// <param name="disposing">disposing or not</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container only on an explicit dispose, not when
            // called from a finalizer.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientConfiguration));
            this.dgvClients = new System.Windows.Forms.DataGridView();
            this.buttonAddClient = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlEnableDisableConfiguration = new System.Windows.Forms.Panel();
            this.lblCmpVersion = new System.Windows.Forms.Label();
            this.lblCmpVersionLable = new System.Windows.Forms.Label();
            this.btnEditIni = new System.Windows.Forms.Button();
            this.buttonApplyAndReset = new System.Windows.Forms.Button();
            this.ipAddressControlGateway = new IPAddressControlLib.IPAddressControl();
            this.lblGateway = new System.Windows.Forms.Label();
            this.ipAddressControlSubnet = new IPAddressControlLib.IPAddressControl();
            this.lblSubnet = new System.Windows.Forms.Label();
            this.ipAddressControlTftpServer = new IPAddressControlLib.IPAddressControl();
            this.ipAddressControlClientIp = new IPAddressControlLib.IPAddressControl();
            this.lblTftpServerIp = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.checkBoxIsActive = new System.Windows.Forms.CheckBox();
            this.checkBoxFlashBurn = new System.Windows.Forms.CheckBox();
            this.comboBoxIniFile = new System.Windows.Forms.ComboBox();
            this.lblIniFile = new System.Windows.Forms.Label();
            this.lblClientIp = new System.Windows.Forms.Label();
            this.comboBoxBootpFile = new System.Windows.Forms.ComboBox();
            this.lblBootpFile = new System.Windows.Forms.Label();
            this.txtBoxClientName = new System.Windows.Forms.TextBox();
            this.lblClientName = new System.Windows.Forms.Label();
            this.maskedTxtBxClientMac = new System.Windows.Forms.MaskedTextBox();
            this.lblClientMac = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvClients)).BeginInit();
            this.panel1.SuspendLayout();
            this.pnlEnableDisableConfiguration.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvClients
            // 
            this.dgvClients.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvClients.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvClients.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvClients.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvClients.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgvClients.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvClients.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgvClients.Location = new System.Drawing.Point(0, 0);
            this.dgvClients.MultiSelect = false;
            this.dgvClients.Name = "dgvClients";
            this.dgvClients.RowHeadersVisible = false;
            this.dgvClients.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvClients.Size = new System.Drawing.Size(383, 198);
            this.dgvClients.TabIndex = 0;
            this.dgvClients.Paint += new System.Windows.Forms.PaintEventHandler(this.dgvClients_Paint);
            this.dgvClients.SelectionChanged += new System.EventHandler(this.dgvClients_SelectionChanged);
            // 
            // buttonAddClient
            // 
            this.buttonAddClient.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonAddClient.Location = new System.Drawing.Point(0, 198);
            this.buttonAddClient.Name = "buttonAddClient";
            this.buttonAddClient.Size = new System.Drawing.Size(383, 23);
            this.buttonAddClient.TabIndex = 1;
            this.buttonAddClient.Text = "Add New Client";
            this.buttonAddClient.UseVisualStyleBackColor = true;
            this.buttonAddClient.Click += new System.EventHandler(this.buttonAddClient_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonDelete.Location = new System.Drawing.Point(0, 221);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(383, 24);
            this.buttonDelete.TabIndex = 2;
            this.buttonDelete.Text = "Delete Selected Client";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panel1.AutoSize = true;
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.pnlEnableDisableConfiguration);
            this.panel1.Location = new System.Drawing.Point(-2, 245);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(385, 341);
            this.panel1.TabIndex = 0;
            // 
            // pnlEnableDisableConfiguration
            // 
            this.pnlEnableDisableConfiguration.Controls.Add(this.lblCmpVersion);
            this.pnlEnableDisableConfiguration.Controls.Add(this.lblCmpVersionLable);
            this.pnlEnableDisableConfiguration.Controls.Add(this.btnEditIni);
            this.pnlEnableDisableConfiguration.Controls.Add(this.buttonApplyAndReset);
            this.pnlEnableDisableConfiguration.Controls.Add(this.ipAddressControlGateway);
            this.pnlEnableDisableConfiguration.Controls.Add(this.lblGateway);
            this.pnlEnableDisableConfiguration.Controls.Add(this.ipAddressControlSubnet);
            this.pnlEnableDisableConfiguration.Controls.Add(this.lblSubnet);
            this.pnlEnableDisableConfiguration.Controls.Add(this.ipAddressControlTftpServer);
            this.pnlEnableDisableConfiguration.Controls.Add(this.ipAddressControlClientIp);
            this.pnlEnableDisableConfiguration.Controls.Add(this.lblTftpServerIp);
            this.pnlEnableDisableConfiguration.Controls.Add(this.btnApply);
            this.pnlEnableDisableConfiguration.Controls.Add(this.checkBoxIsActive);
            this.pnlEnableDisableConfiguration.Controls.Add(this.checkBoxFlashBurn);
            this.pnlEnableDisableConfiguration.Controls.Add(this.comboBoxIniFile);
            this.pnlEnableDisableConfiguration.Controls.Add(this.lblIniFile);
            this.pnlEnableDisableConfiguration.Controls.Add(this.lblClientIp);
            this.pnlEnableDisableConfiguration.Controls.Add(this.comboBoxBootpFile);
            this.pnlEnableDisableConfiguration.Controls.Add(this.lblBootpFile);
            this.pnlEnableDisableConfiguration.Controls.Add(this.txtBoxClientName);
            this.pnlEnableDisableConfiguration.Controls.Add(this.lblClientName);
            this.pnlEnableDisableConfiguration.Controls.Add(this.maskedTxtBxClientMac);
            this.pnlEnableDisableConfiguration.Controls.Add(this.lblClientMac);
            this.pnlEnableDisableConfiguration.Location = new System.Drawing.Point(13, 13);
            this.pnlEnableDisableConfiguration.Name = "pnlEnableDisableConfiguration";
            this.pnlEnableDisableConfiguration.Size = new System.Drawing.Size(369, 306);
            this.pnlEnableDisableConfiguration.TabIndex = 27;
            // 
            // lblCmpVersion
            // 
            this.lblCmpVersion.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblCmpVersion.AutoSize = true;
            this.lblCmpVersion.Location = new System.Drawing.Point(97, 197);
            this.lblCmpVersion.Name = "lblCmpVersion";
            this.lblCmpVersion.Size = new System.Drawing.Size(0, 13);
            this.lblCmpVersion.TabIndex = 26;
            // 
            // lblCmpVersionLable
            // 
            this.lblCmpVersionLable.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblCmpVersionLable.AutoSize = true;
            this.lblCmpVersionLable.Location = new System.Drawing.Point(11, 197);
            this.lblCmpVersionLable.Name = "lblCmpVersionLable";
            this.lblCmpVersionLable.Size = new System.Drawing.Size(71, 13);
            this.lblCmpVersionLable.TabIndex = 25;
            this.lblCmpVersionLable.Text = "CMP Version:";
            // 
            // btnEditIni
            // 
            this.btnEditIni.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnEditIni.Location = new System.Drawing.Point(283, 218);
            this.btnEditIni.Name = "btnEditIni";
            this.btnEditIni.Size = new System.Drawing.Size(66, 23);
            this.btnEditIni.TabIndex = 13;
            this.btnEditIni.Text = "Edit INI";
            this.btnEditIni.UseVisualStyleBackColor = true;
            this.btnEditIni.Click += new System.EventHandler(this.btnEditIni_Click);
            // 
            // buttonApplyAndReset
            // 
            this.buttonApplyAndReset.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonApplyAndReset.Location = new System.Drawing.Point(173, 265);
            this.buttonApplyAndReset.Name = "buttonApplyAndReset";
            this.buttonApplyAndReset.Size = new System.Drawing.Size(95, 23);
            this.buttonApplyAndReset.TabIndex = 15;
            this.buttonApplyAndReset.Text = "Apply and Reset";
            this.buttonApplyAndReset.UseVisualStyleBackColor = true;
            this.buttonApplyAndReset.Click += new System.EventHandler(this.buttonApplyAndReset_Click);
            // 
            // ipAddressControlGateway
            // 
            this.ipAddressControlGateway.AllowInternalTab = false;
            this.ipAddressControlGateway.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.ipAddressControlGateway.AutoHeight = true;
            this.ipAddressControlGateway.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlGateway.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControlGateway.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControlGateway.Location = new System.Drawing.Point(96, 114);
            this.ipAddressControlGateway.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControlGateway.Name = "ipAddressControlGateway";
            this.ipAddressControlGateway.ReadOnly = false;
            this.ipAddressControlGateway.Size = new System.Drawing.Size(172, 20);
            this.ipAddressControlGateway.TabIndex = 8;
            this.ipAddressControlGateway.Text = "...";
            // 
            // lblGateway
            // 
            this.lblGateway.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblGateway.AutoSize = true;
            this.lblGateway.Location = new System.Drawing.Point(11, 117);
            this.lblGateway.Name = "lblGateway";
            this.lblGateway.Size = new System.Drawing.Size(52, 13);
            this.lblGateway.TabIndex = 21;
            this.lblGateway.Text = "Gateway:";
            // 
            // ipAddressControlSubnet
            // 
            this.ipAddressControlSubnet.AllowInternalTab = false;
            this.ipAddressControlSubnet.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.ipAddressControlSubnet.AutoHeight = true;
            this.ipAddressControlSubnet.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlSubnet.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControlSubnet.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControlSubnet.Location = new System.Drawing.Point(96, 88);
            this.ipAddressControlSubnet.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControlSubnet.Name = "ipAddressControlSubnet";
            this.ipAddressControlSubnet.ReadOnly = false;
            this.ipAddressControlSubnet.Size = new System.Drawing.Size(172, 20);
            this.ipAddressControlSubnet.TabIndex = 7;
            this.ipAddressControlSubnet.Text = "...";
            // 
            // lblSubnet
            // 
            this.lblSubnet.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblSubnet.AutoSize = true;
            this.lblSubnet.Location = new System.Drawing.Point(11, 91);
            this.lblSubnet.Name = "lblSubnet";
            this.lblSubnet.Size = new System.Drawing.Size(44, 13);
            this.lblSubnet.TabIndex = 19;
            this.lblSubnet.Text = "Subnet:";
            // 
            // ipAddressControlTftpServer
            // 
            this.ipAddressControlTftpServer.AllowInternalTab = false;
            this.ipAddressControlTftpServer.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.ipAddressControlTftpServer.AutoHeight = true;
            this.ipAddressControlTftpServer.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlTftpServer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControlTftpServer.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControlTftpServer.Location = new System.Drawing.Point(96, 141);
            this.ipAddressControlTftpServer.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControlTftpServer.Name = "ipAddressControlTftpServer";
            this.ipAddressControlTftpServer.ReadOnly = false;
            this.ipAddressControlTftpServer.Size = new System.Drawing.Size(172, 20);
            this.ipAddressControlTftpServer.TabIndex = 9;
            this.ipAddressControlTftpServer.Text = "...";
            // 
            // ipAddressControlClientIp
            // 
            this.ipAddressControlClientIp.AllowInternalTab = false;
            this.ipAddressControlClientIp.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.ipAddressControlClientIp.AutoHeight = true;
            this.ipAddressControlClientIp.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlClientIp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControlClientIp.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControlClientIp.Location = new System.Drawing.Point(96, 61);
            this.ipAddressControlClientIp.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControlClientIp.Name = "ipAddressControlClientIp";
            this.ipAddressControlClientIp.ReadOnly = false;
            this.ipAddressControlClientIp.Size = new System.Drawing.Size(172, 20);
            this.ipAddressControlClientIp.TabIndex = 6;
            this.ipAddressControlClientIp.Text = "...";
            // 
            // lblTftpServerIp
            // 
            this.lblTftpServerIp.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTftpServerIp.AutoSize = true;
            this.lblTftpServerIp.Location = new System.Drawing.Point(11, 144);
            this.lblTftpServerIp.Name = "lblTftpServerIp";
            this.lblTftpServerIp.Size = new System.Drawing.Size(84, 13);
            this.lblTftpServerIp.TabIndex = 15;
            this.lblTftpServerIp.Text = "TFTP Server IP:";
            // 
            // btnApply
            // 
            this.btnApply.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnApply.Location = new System.Drawing.Point(96, 265);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 14;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // checkBoxIsActive
            // 
            this.checkBoxIsActive.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.checkBoxIsActive.AutoSize = true;
            this.checkBoxIsActive.Location = new System.Drawing.Point(283, 11);
            this.checkBoxIsActive.Name = "checkBoxIsActive";
            this.checkBoxIsActive.Size = new System.Drawing.Size(56, 17);
            this.checkBoxIsActive.TabIndex = 4;
            this.checkBoxIsActive.Text = "Active";
            this.checkBoxIsActive.UseVisualStyleBackColor = true;
            // 
            // checkBoxFlashBurn
            // 
            this.checkBoxFlashBurn.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.checkBoxFlashBurn.AutoSize = true;
            this.checkBoxFlashBurn.Location = new System.Drawing.Point(283, 169);
            this.checkBoxFlashBurn.Name = "checkBoxFlashBurn";
            this.checkBoxFlashBurn.Size = new System.Drawing.Size(76, 17);
            this.checkBoxFlashBurn.TabIndex = 11;
            this.checkBoxFlashBurn.Text = "Flash Burn";
            this.checkBoxFlashBurn.UseVisualStyleBackColor = true;
            // 
            // comboBoxIniFile
            // 
            this.comboBoxIniFile.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.comboBoxIniFile.FormattingEnabled = true;
            this.comboBoxIniFile.DisplayMember = "Name";
            this.comboBoxIniFile.Location = new System.Drawing.Point(96, 220);
            this.comboBoxIniFile.Name = "comboBoxIniFile";
            this.comboBoxIniFile.Size = new System.Drawing.Size(172, 21);
            this.comboBoxIniFile.TabIndex = 12;
            this.comboBoxIniFile.DropDown += new System.EventHandler(this.comboBoxIniFile_DropDown);
            // 
            // lblIniFile
            // 
            this.lblIniFile.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblIniFile.AutoSize = true;
            this.lblIniFile.Location = new System.Drawing.Point(11, 223);
            this.lblIniFile.Name = "lblIniFile";
            this.lblIniFile.Size = new System.Drawing.Size(43, 13);
            this.lblIniFile.TabIndex = 10;
            this.lblIniFile.Text = "INI File:";
            // 
            // lblClientIp
            // 
            this.lblClientIp.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblClientIp.AutoSize = true;
            this.lblClientIp.Location = new System.Drawing.Point(11, 64);
            this.lblClientIp.Name = "lblClientIp";
            this.lblClientIp.Size = new System.Drawing.Size(49, 13);
            this.lblClientIp.TabIndex = 5;
            this.lblClientIp.Text = "Client IP:";
            // 
            // comboBoxBootpFile
            // 
            this.comboBoxBootpFile.DropDownWidth = 200;
            this.comboBoxBootpFile.FormattingEnabled = true;
            this.comboBoxBootpFile.DisplayMember = "Name";
            this.comboBoxBootpFile.Location = new System.Drawing.Point(96, 167);
            this.comboBoxBootpFile.Name = "comboBoxBootpFile";
            this.comboBoxBootpFile.Size = new System.Drawing.Size(172, 21);
            this.comboBoxBootpFile.TabIndex = 10;
            this.comboBoxBootpFile.DropDown += new System.EventHandler(this.comboBoxBootpFile_DropDown);
            this.comboBoxBootpFile.TextChanged += new System.EventHandler(this.comboBoxBootpFile_TextChanged);
            // 
            // lblBootpFile
            // 
            this.lblBootpFile.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblBootpFile.AutoSize = true;
            this.lblBootpFile.Location = new System.Drawing.Point(11, 170);
            this.lblBootpFile.Name = "lblBootpFile";
            this.lblBootpFile.Size = new System.Drawing.Size(52, 13);
            this.lblBootpFile.TabIndex = 5;
            this.lblBootpFile.Text = "CMP File:";
            // 
            // txtBoxClientName
            // 
            this.txtBoxClientName.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtBoxClientName.Location = new System.Drawing.Point(96, 35);
            this.txtBoxClientName.Name = "txtBoxClientName";
            this.txtBoxClientName.Size = new System.Drawing.Size(172, 20);
            this.txtBoxClientName.TabIndex = 5;
            // 
            // lblClientName
            // 
            this.lblClientName.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblClientName.AutoSize = true;
            this.lblClientName.Location = new System.Drawing.Point(11, 38);
            this.lblClientName.Name = "lblClientName";
            this.lblClientName.Size = new System.Drawing.Size(67, 13);
            this.lblClientName.TabIndex = 3;
            this.lblClientName.Text = "Client Name:";
            // 
            // maskedTxtBxClientMac
            // 
            this.maskedTxtBxClientMac.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.maskedTxtBxClientMac.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.maskedTxtBxClientMac.Location = new System.Drawing.Point(96, 9);
            this.maskedTxtBxClientMac.Mask = "<aa-aa-aa-aa-aa-aa";
            this.maskedTxtBxClientMac.Name = "maskedTxtBxClientMac";
            this.maskedTxtBxClientMac.ReadOnly = true;
            this.maskedTxtBxClientMac.Size = new System.Drawing.Size(172, 20);
            this.maskedTxtBxClientMac.TabIndex = 3;
            this.maskedTxtBxClientMac.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTxtBxClientMac_KeyDown);
            // 
            // lblClientMac
            // 
            this.lblClientMac.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblClientMac.AutoSize = true;
            this.lblClientMac.Location = new System.Drawing.Point(11, 12);
            this.lblClientMac.Name = "lblClientMac";
            this.lblClientMac.Size = new System.Drawing.Size(62, 13);
            this.lblClientMac.TabIndex = 3;
            this.lblClientMac.Text = "Client MAC:";
            // 
            // ClientConfiguration
            // 
            this.AutoHidePortion = 0.4D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(383, 586);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonAddClient);
            this.Controls.Add(this.dgvClients);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(371, 620);
            this.Name = "ClientConfiguration";
            this.Text = "Client Configuration";
            this.Load += new System.EventHandler(this.ClientConfiguration_Load);
            this.Enter += new System.EventHandler(this.ClientConfiguration_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.dgvClients)).EndInit();
            this.panel1.ResumeLayout(false);
            this.pnlEnableDisableConfiguration.ResumeLayout(false);
            this.pnlEnableDisableConfiguration.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion // Component Designer generated code


        #region Properties
        // The Main dock panel where all docked forms are contained.
        public DockPanel mainPanel
        {
            get { return mMainPanel; }
            set { mMainPanel = value; }
        }
        
        // Clients DB actions
        public DatabaseActions clientsDatabaseActions
        {
            get { return mClientsDatabaseActions; }
            set { mClientsDatabaseActions = value; }
        }

        #endregion // Properties

        #region Constructor
        /// <summary>
        /// Builds the controls and the binding source that InitializeDgv later binds; grid columns
        /// and data are not set up until Load.
        /// </summary>
        public ClientConfiguration()
        {
            InitializeComponent();
            mBindingSource = new BindingSource();
            // Clients are added only through the edit panel, so the grid's blank new row is turned
            // off.
            dgvClients.AllowUserToAddRows = false;
            mTpncpReset = new TpncpReset();
        }

        #endregion // Constructor

        #region Public methods

        /// <summary>
        /// Initialize database object and show the form on the dock panel
        /// </summary>
        /// <param name="mainDockPanel">main dock panel</param>
        /// <param name="databaseActions">Database actions</param>
        public void Initialize(DockPanel mainDockPanel, DatabaseActions databaseActions)
        {
            // Both fields must be set before Show, because showing the form raises Load, which
            // reads the preferences and the client table from this database object.
            this.mMainPanel = mainDockPanel;
            this.mClientsDatabaseActions = databaseActions;
            // set setting menu text
            this.TabText = "Client Configuration";
            // Predefine where the the form docked
            this.ShowHint = DockState.DockLeft;
            // Display the form.
            this.Show(this.mMainPanel);
        }

        /// <summary>
        /// Update the gui with the client details requested from the monitor
        /// </summary>
        /// <param name="clientMacAddress">Client mac address</param>
        internal void ViewClientDetailesFromMonitor(string clientMacAddress)
        {
            // Requires Load to have run, since the defaults come from mPreferencesRow. A MAC the
            // database lacks puts the panel into add mode with that MAC filled in; a known MAC
            // selects its grid row instead.
            DataRow dataRow = mClientsDatabaseActions.SelectByMac(clientMacAddress);
            // If the database does not contains the mac address enable editing and set the default values
            if (dataRow == null)
            {
                // Clearing the selection makes UpdateDataBase take its insert branch on the next
                // Apply.
                dgvClients.ClearSelection();
                maskedTxtBxClientMac.Text = clientMacAddress;
                maskedTxtBxClientMac.ReadOnly = false;
                txtBoxClientName.Text = string.Empty;
                ipAddressControlClientIp.Text = string.Empty;
                ipAddressControlSubnet.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultSubnetMask].ToString();
                ipAddressControlGateway.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultGateway].ToString();
                ipAddressControlTftpServer.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultTftpServerIp].ToString();
                comboBoxBootpFile.Text = string.Empty;
                comboBoxIniFile.Text = string.Empty;
                checkBoxFlashBurn.Checked = false;
                checkBoxIsActive.Checked = true;
                pnlEnableDisableConfiguration.Enabled = true;
                return;
            }
                        
            foreach (DataGridViewRow dgvRow in dgvClients.Rows)
            {
                // The monitor's MAC is lowered before comparing, so it matches rows typed through
                // the lowercasing mask; for example 00-90-8F-0A-0B-0C matches a row holding
                // 00-90-8f-0a-0b-0c.
                if (dgvRow.Cells[(int)ClientColumnOrder.ClientMac].Value.ToString().Equals(clientMacAddress.ToLower()))
                {
                    GetClientInfo(dgvRow);
                    // Selecting the row raises SelectionChanged, which loads the same row again
                    // and makes the MAC box read-only.
                    dgvRow.Selected = true;
                    break;
                }
            }
        }
        #endregion // Public methods

        #region ClientConfiguration_Load

        /// <summary>
        /// Init the database tables the the grid view and get client info if any client in list.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void ClientConfiguration_Load(object sender, EventArgs e)
        {
            // set preference combobox data table row 
            mPreferencesRow = mClientsDatabaseActions.mPrefDataView.Table.Rows[0];
            // The binding source holds the table before InitializeDgv binds the grid to it, and
            // the grid's columns exist before that, because AutoGenerateColumns is turned off
            // inside and the columns bind by DataPropertyName.
            mBindingSource.DataSource = mClientsDatabaseActions.allClientsDataTable;
            InitializeDgv();
            
            // Check if rows exist
            if (dgvClients.Rows.Count == 0)
            {
                // With no clients there is nothing to edit, so the panel stays disabled until Add
                // New Client is pressed.
                pnlEnableDisableConfiguration.Enabled = false;
            }

            // Read the first row info from the grid view if any exist. 
            DataGridViewSelectedRowCollection selectedRows = dgvClients.SelectedRows;
            // When the binding has selected a row, its values are loaded into the panel here;
            // otherwise the boxes keep their designer defaults.
            if (selectedRows.Count > 0)
            {
                GetClientInfo(selectedRows[0]);
            }
        }

        /// <summary>
        /// Read the client information from the data grid view
        /// </summary>
        /// <param name="dataGridViewRow"></param>
        private void GetClientInfo(DataGridViewRow dataGridViewRow)
        {
            // Cells are read by position in the order InitializeDgv added the columns: 0 MAC, 1
            // name, 2 IP, 3 subnet, 4 gateway, 5 TFTP server, 6 CMP file, 7 INI file, 8 flash
            // burn, 9 active.
            maskedTxtBxClientMac.Text = dataGridViewRow.Cells[(int)ClientColumnOrder.ClientMac].Value.ToString();
            txtBoxClientName.Text = dataGridViewRow.Cells[(int)ClientColumnOrder.ClientName].Value.ToString();
            ipAddressControlClientIp.Text = dataGridViewRow.Cells[(int)ClientColumnOrder.ClientIp].Value.ToString();
            ipAddressControlSubnet.Text = dataGridViewRow.Cells[(int)ClientColumnOrder.Subnet].Value.ToString();
            ipAddressControlGateway.Text = dataGridViewRow.Cells[(int)ClientColumnOrder.Gateway].Value.ToString();
            ipAddressControlTftpServer.Text = dataGridViewRow.Cells[(int)ClientColumnOrder.TftpServerIp].Value.ToString();
            // Check if path exist
            DirectoryInfo preferencesDirtctory = new DirectoryInfo(mPreferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString());
            // Preference column 0 is the file directory, column 1 the CMP file pattern and column
            // 2 the INI pattern. A missing directory empties both lists and leaves the two file
            // boxes showing their previous text.
            if (preferencesDirtctory.Exists)
            {
                // The CMP version tag of the named file is read into the label here, since Mono
                // raises no TextChanged when the text names the item last chosen in the drop-down.
                comboBoxBootpFile.Text = dataGridViewRow.Cells[(int)ClientColumnOrder.BootFile].Value.ToString();
                GetCmpVersionFromFile();
                FileInfo[] cmpFiles = preferencesDirtctory.GetFiles(mPreferencesRow[(int)PreferenceColumnOrder.BootpFileMask].ToString());
                comboBoxBootpFile.Items.Clear();
                comboBoxBootpFile.Items.AddRange(cmpFiles);

                comboBoxIniFile.Text = dataGridViewRow.Cells[(int)ClientColumnOrder.IniFile].Value.ToString();
                FileInfo[] iniFiles = preferencesDirtctory.GetFiles(mPreferencesRow[(int)PreferenceColumnOrder.IniFileMask].ToString());
                comboBoxIniFile.Items.Clear();
                comboBoxIniFile.Items.AddRange(iniFiles);
            }
            else
            {
                comboBoxBootpFile.Items.Clear();
                comboBoxIniFile.Items.Clear();
            }

            // Cells 8 and 9 belong to the check box columns and are unboxed as bool.
            checkBoxFlashBurn.Checked = (bool)dataGridViewRow.Cells[(int)ClientColumnOrder.FlashBurn].Value;
            checkBoxIsActive.Checked = (bool)dataGridViewRow.Cells[(int)ClientColumnOrder.IsActive].Value;
        }

        #endregion

        /// <summary>
        /// Powers grid view. 
        /// </summary>
        private void InitializeDgv()
        {
            // Set autogenerate columns to false in order to set custom columns
            dgvClients.AutoGenerateColumns = false;

            // Each DataPropertyName is the name of a ClientColumnOrder value, which must match a
            // column of the bound table for the cell to be filled.
            DataGridViewTextBoxColumn clientMac = new DataGridViewTextBoxColumn();
            clientMac.DataPropertyName = ClientColumnOrder.ClientMac.ToString();
            clientMac.Name = "ClientMac";
            clientMac.HeaderText = "Client MAC";
            clientMac.ReadOnly = true;
            clientMac.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            clientMac.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvClients.Columns.Add(clientMac);

            DataGridViewTextBoxColumn clientName = new DataGridViewTextBoxColumn();
            clientName.DataPropertyName = ClientColumnOrder.ClientName.ToString();
            clientName.Name = "Client Name";
            clientName.HeaderText = "Client Name";
            clientName.ReadOnly = true;
            clientName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            clientName.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvClients.Columns.Add(clientName);

            // Unlike the two columns before it, this one keeps the default sort mode, so clicking
            // its header can reorder the rows that other methods walk by index.
            DataGridViewTextBoxColumn clientIp = new DataGridViewTextBoxColumn();
            clientIp.DataPropertyName = ClientColumnOrder.ClientIp.ToString();
            clientIp.Name = "Client Ip";
            clientIp.HeaderText = "Client IP";
            clientIp.ReadOnly = true;
            clientIp.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvClients.Columns.Add(clientIp);

            DataGridViewTextBoxColumn subnet = new DataGridViewTextBoxColumn();
            subnet.DataPropertyName = ClientColumnOrder.Subnet.ToString();
            subnet.Name = "Client Subnet";
            subnet.HeaderText = "Client Subnet";
            subnet.ReadOnly = true;
            // Only MAC, name and IP are visible. The other seven columns are hidden but still
            // bound, so GetClientInfo can read them from the row.
            subnet.Visible = false;
            subnet.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvClients.Columns.Add(subnet);

            DataGridViewTextBoxColumn gateway = new DataGridViewTextBoxColumn();
            gateway.DataPropertyName = ClientColumnOrder.Gateway.ToString();
            gateway.Name = "Client Gateway";
            gateway.HeaderText = "Client Gateway";
            gateway.ReadOnly = true;
            gateway.Visible = false;
            gateway.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvClients.Columns.Add(gateway);

            DataGridViewTextBoxColumn tftpServerIp = new DataGridViewTextBoxColumn();
            tftpServerIp.DataPropertyName = ClientColumnOrder.TftpServerIp.ToString();
            tftpServerIp.Name = "Client TftpServer";
            tftpServerIp.HeaderText = "Client TftpServer";
            tftpServerIp.ReadOnly = true;
            tftpServerIp.Visible = false;
            tftpServerIp.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvClients.Columns.Add(tftpServerIp);

            DataGridViewTextBoxColumn bootFile = new DataGridViewTextBoxColumn();
            bootFile.DataPropertyName = ClientColumnOrder.BootFile.ToString();
            bootFile.Name = "Bootp File";
            bootFile.HeaderText = "Bootp File";
            bootFile.Visible = false;
            bootFile.ReadOnly = true;
            dgvClients.Columns.Add(bootFile);

            DataGridViewTextBoxColumn iniFile = new DataGridViewTextBoxColumn();
            iniFile.DataPropertyName = ClientColumnOrder.IniFile.ToString();
            iniFile.Name = "Ini File";
            iniFile.HeaderText = "Ini File";
            iniFile.Visible = false;
            iniFile.ReadOnly = true;
            dgvClients.Columns.Add(iniFile);

            // Flash burn and active use check box columns, so their cells hold the bool values
            // that GetClientInfo and ActiveInactiveRow cast.
            DataGridViewCheckBoxColumn flashBurn = new DataGridViewCheckBoxColumn();
            flashBurn.DataPropertyName = ClientColumnOrder.FlashBurn.ToString();
            flashBurn.Name = "Flash Burn";
            flashBurn.HeaderText = "Flash Burn";
            flashBurn.Visible = false;
            flashBurn.ReadOnly = true;
            dgvClients.Columns.Add(flashBurn);

            DataGridViewCheckBoxColumn isActive = new DataGridViewCheckBoxColumn();
            isActive.DataPropertyName = ClientColumnOrder.IsActive.ToString();
            isActive.Name = "Active";
            isActive.HeaderText = "Active";
            isActive.Visible = false;
            isActive.ReadOnly = true;
            dgvClients.Columns.Add(isActive);

            // assign database table data to grid view.
            dgvClients.DataSource = mBindingSource;
        }

        /// <summary>
        /// Color the row form colored to black if active and colored to gray if not active
        /// </summary>
        private void ActiveInactiveRow()
        {
            // Called on every grid paint, so colours follow edits at once. Cell 9 is the active
            // flag, and inactive clients are drawn in light gray.
            foreach (DataGridViewRow dgvclient in dgvClients.Rows)
            {
                if ((bool)dgvclient.Cells[(int)ClientColumnOrder.IsActive].Value == false)
                {
                    dgvclient.DefaultCellStyle.ForeColor = Color.LightGray;
                }
                else
                {
                    dgvclient.DefaultCellStyle.ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Only Alfa numrics value for mask text box in order to filter MAC style wrong inpute
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">KeyEventArgs</param>
        private void maskedTxtBxClientMac_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key outside these ranges and the arrow and number pad keys has its key press
            // suppressed. Typing relies on the box's Overwrite insert mode to replace the
            // characters already there.
            if (!((e.KeyValue >= 97 && e.KeyValue <= 102) || // a-f 
                (e.KeyValue >= 65 && e.KeyValue <= 70) || // A-F 
                (e.KeyValue >= 48 && e.KeyValue <= 57) || // 0-9 
                // Left\Right   
                 e.KeyCode == Keys.Left || e.KeyCode == Keys.Right ||
                // Numpad 0-9
                 (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9)
              ))
            { e.SuppressKeyPress = true; }
            // Either listed key value with Control as the only modifier cancels the suppression,
            // so a Ctrl shortcut such as paste still reaches the box.
            if (e.KeyValue == 118 || e.KeyValue == 86)
            {
                if (e.Modifiers == Keys.Control)
                {
                    e.SuppressKeyPress = false;
                }
            }
        }

        /// <summary>
        /// Load selected client information from the GUI
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void dgvClients_SelectionChanged(object sender, EventArgs e)
        {
            DataGridView senderObj = sender as DataGridView;
            // A row picked in the grid is an existing client, so the MAC box becomes read-only,
            // which keeps the MAC check in UpdateDataBase matching.
            if (senderObj.SelectedRows.Count > 0)
            {
                maskedTxtBxClientMac.ReadOnly = true;
                GetClientInfo(senderObj.SelectedRows[0]);
            }
        }

        /// <summary>
        /// Apply changes to database
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // Order matters: the Linux cleanup must change the boxes before UpdateDataBase copies
            // them, or the INI file and flash burn would be stored.
            CleanLinuxIniAndFlashBurn();
            UpdateDataBase();
        }

        private void CleanLinuxIniAndFlashBurn()
        {
            // The label ends in (Linux) only after GetCmpVersionFromFile found a Linux tag in the
            // chosen CMP file.
            if (lblCmpVersion.Text.Contains("(Linux)"))
            {
                comboBoxIniFile.Text = string.Empty;
                checkBoxFlashBurn.Checked = false;
            }
        }
       
        /// <summary>
        /// Send update information to client configuration database
        /// </summary>
        /// <returns>true if information update, else false</returns>
        private bool UpdateDataBase()
        {
            // With no selected row the panel holds a new client and is inserted; otherwise the
            // selected client is updated.
            IPAddress ipValidator;
            // If new mac address then insert new client, else update current client information
            if (dgvClients.SelectedRows.Count == 0)
            {
                // Each input is checked in turn. The first failure shows its message and returns
                // false, so nothing is written.
                if (!ValidateMacAddress())
                {
                    MessageBox.Show("Wrong client mac address.", "Inpute Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // An empty IP control reads as "..." (its designer text), which fails TryParse, so
                // every address box must be filled before an insert.
                if (!IPAddress.TryParse(ipAddressControlClientIp.Text, out ipValidator))
                {
                    MessageBox.Show("Wrong client ip address.", "Inpute Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (!IPAddress.TryParse(ipAddressControlSubnet.Text, out ipValidator))
                {
                    MessageBox.Show("Wrong subnet address.", "Inpute Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (!IPAddress.TryParse(ipAddressControlGateway.Text, out ipValidator))
                {
                    MessageBox.Show("Wrong gateway address.", "Inpute Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (!IPAddress.TryParse(ipAddressControlTftpServer.Text, out ipValidator))
                {
                    MessageBox.Show("Wrong tftp server address.", "Inpute Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // Values are passed as the controls' text, not parsed, and the last argument is
                // always empty here.
                ClientInformation newClientInformation = new ClientInformation(
                        maskedTxtBxClientMac.Text,
                        txtBoxClientName.Text,
                        ipAddressControlClientIp.Text,
                        ipAddressControlSubnet.Text,
                        ipAddressControlGateway.Text,
                        ipAddressControlTftpServer.Text,
                        comboBoxBootpFile.Text,
                        comboBoxIniFile.Text,
                        checkBoxFlashBurn.Checked,
                        checkBoxIsActive.Checked,
                        string.Empty
                    );
                    // A duplicate MAC or a duplicate active IP rejects the insert with a warning,
                    // and the method returns false.
                    InsertNewClientResult insertAnwser = mClientsDatabaseActions.InsertNewClientsInformation(newClientInformation);
                    switch (insertAnwser)
                    {
                        case InsertNewClientResult.MacAlreadyExist:
                            MessageBox.Show("MAC address already exists.", "Client IP Exist", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        case InsertNewClientResult.ActiveIpAlreadyExist:
                            MessageBox.Show("Active client ip already exist.", "Client Ip Exist", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        case InsertNewClientResult.CannotSaveToFileError:
                            MessageBox.Show("Failed to save client configuration to database.", "Database Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        case InsertNewClientResult.InsertComplited:
                            // After a successful insert the new row is found by its MAC and
                            // selected. That raises SelectionChanged, which puts the panel back
                            // into edit mode with the MAC read-only.
                            if (dgvClients.Rows.Count > 0)
                            {
                                // Find the new row and select it
                                foreach (DataGridViewRow dgvRow in dgvClients.Rows)
                                {
                                    if (dgvRow.Cells[(int)ClientColumnOrder.ClientMac].Value.ToString().Equals(newClientInformation.clientMac))
                                    {
                                        dgvRow.Selected = true;
                                        break;
                                    }
                                }
                            }
                            break;
                    }
            }
            else
            {
                DataGridViewRow dgvr = dgvClients.SelectedRows[0];   // Only a single row selected
                // Updates only while the MAC box still holds the selected row's MAC, and the MAC
                // written is taken from the grid cell, not from the box.
                if (dgvr.Cells[(int)ClientColumnOrder.ClientMac].Value.ToString().Equals(maskedTxtBxClientMac.Text))
                {
                    ClientInformation updatedClientInformation = new ClientInformation(
                            dgvr.Cells[(int)ClientColumnOrder.ClientMac].Value.ToString(),
                            txtBoxClientName.Text,
                            ipAddressControlClientIp.Text,
                            ipAddressControlSubnet.Text,
                            ipAddressControlGateway.Text,
                            ipAddressControlTftpServer.Text,
                            comboBoxBootpFile.Text,
                            comboBoxIniFile.Text,
                            checkBoxFlashBurn.Checked,
                            checkBoxIsActive.Checked,
                            string.Empty);

                    // A clash with another active client's IP or a failed save returns false; a
                    // completed update leaves the switch and reaches the final return true.
                    UpdateClientResult updateAnwser = mClientsDatabaseActions.Update(updatedClientInformation);
                    switch (updateAnwser)
                    {
                        case UpdateClientResult.UpdateComplited:
                            break;
                        case UpdateClientResult.ActiveClientIpAlreadyExist:
                            MessageBox.Show("Active client ip already exists.", "Client Ip Exist", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        case UpdateClientResult.CannotSaveToFileError:
                            MessageBox.Show("Failed to save client configuration to database.", "Database Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                    }
                }
            }
            // A true result is what lets Apply and Reset go on to reset the board.
            return true;
        }

        /// <summary>
        /// Validate mac address
        /// </summary>
        /// <returns>true if valid, else false</returns>
        private bool ValidateMacAddress()
        {
            // The pattern is not anchored, so it checks only that six hex pairs joined by hyphens
            // appear somewhere in the text. A MAC with any pair left unfilled fails.
            Regex r = new Regex("([0-9a-fA-F][0-9a-fA-F]-){5}([0-9a-fA-F][0-9a-fA-F])", RegexOptions.IgnoreCase);

            Match m = r.Match(maskedTxtBxClientMac.Text);
            return m.Success;
        }

        /// <summary>
        /// Delete the selected client from database. 
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Deletes by the MAC in cell 0 of the selected row, and only after the user confirms.
            if (dgvClients.SelectedRows.Count > 0)
            {
                DialogResult userAnswer = MessageBox.Show("Are you sure you want to delete the selected client ?", "Delete Client", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (userAnswer == DialogResult.Yes)
                {
                    DataGridViewRow selectedRow = dgvClients.SelectedRows[0];
                    string mac = selectedRow.Cells[(int)ClientColumnOrder.ClientMac].Value.ToString();
                    // While the row is removed, Mono's grid moves its current cell to the binding
                    // position and then off the removed row, onto a row whose client is already gone,
                    // and selects it; so the position is put on this row and no current cell is left.
                    mBindingSource.Position = selectedRow.Index;
                    dgvClients.CurrentCell = null;
                    mClientsDatabaseActions.Delete(mac);
                    // Set new selected value only if one exist
                    if (dgvClients.Rows.Count > 0)
                    {
                        // Selecting the first remaining row raises SelectionChanged, which loads
                        // it into the panel.
                        dgvClients.Rows[0].Selected = true;
                    }
                    else
                    {
                        // With no clients left, the boxes get the preference defaults and the
                        // panel is disabled, so Apply cannot run until Add New Client is pressed.
                        maskedTxtBxClientMac.Text = string.Empty;
                        txtBoxClientName.Text = string.Empty;
                        ipAddressControlClientIp.Text = string.Empty;
                        ipAddressControlSubnet.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultSubnetMask].ToString();
                        ipAddressControlGateway.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultGateway].ToString();
                        ipAddressControlTftpServer.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultTftpServerIp].ToString();
                        comboBoxBootpFile.Text = string.Empty;
                        comboBoxIniFile.Text = string.Empty;
                        checkBoxFlashBurn.Checked = false;
                        checkBoxIsActive.Checked = false;
                        pnlEnableDisableConfiguration.Enabled = false;
                    }
                }
            }
            else
            {
                MessageBox.Show("You did not select a client to delete.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        
        /// <summary>
        /// Deselect current selection and set GUI to defalt values in order to add new client information. 
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void buttonAddClient_Click(object sender, EventArgs e)
        {
            // Clearing the selection is what sends the next Apply down the insert path.
            dgvClients.ClearSelection();
            maskedTxtBxClientMac.Text = DRARIVIA_MAC_PREFIX;
            maskedTxtBxClientMac.ReadOnly = false;
            txtBoxClientName.Text = string.Empty;
            ipAddressControlClientIp.Text = string.Empty;
            // Preference columns 6, 7 and 8 hold the default subnet, gateway and TFTP server
            // addresses.
            ipAddressControlSubnet.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultSubnetMask].ToString();
            ipAddressControlGateway.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultGateway].ToString();
            ipAddressControlTftpServer.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultTftpServerIp].ToString();
            comboBoxBootpFile.Text = string.Empty;
            comboBoxIniFile.Text = string.Empty;
            checkBoxFlashBurn.Checked = false;
            // New clients start active and without flash burn.
            checkBoxIsActive.Checked = true;
            pnlEnableDisableConfiguration.Enabled = true;
        }

        /// <summary>
        /// Load list of cmp files matching the preferences pattern when dropping down.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void comboBoxBootpFile_DropDown(object sender, EventArgs e)
        {
            // check if path exist
            DirectoryInfo preferencesDirtctory = new DirectoryInfo(mPreferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString());
            // The list is rebuilt from the directory on every drop-down, so files added since the
            // last look appear.
            if (preferencesDirtctory.Exists)
            {
                FileInfo[] cmpFiles = preferencesDirtctory.GetFiles(mPreferencesRow[(int)PreferenceColumnOrder.BootpFileMask].ToString());
                comboBoxBootpFile.Items.Clear();
                comboBoxBootpFile.Items.AddRange(cmpFiles);
            }
            else
            {
                comboBoxBootpFile.Items.Clear();
            }
        }

        /// <summary>
        /// Load list of ini files matching the preferences pattern when dropping down.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void comboBoxIniFile_DropDown(object sender, EventArgs e)
        {
            // Check if path exist
            DirectoryInfo preferencesDirtctory = new DirectoryInfo(mPreferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString());
            // Same refresh as the CMP list, but using the INI pattern in preference column 2.
            if (preferencesDirtctory.Exists)
            {
                FileInfo[] iniFiles = preferencesDirtctory.GetFiles(mPreferencesRow[(int)PreferenceColumnOrder.IniFileMask].ToString());
                comboBoxIniFile.Items.Clear();
                comboBoxIniFile.Items.AddRange(iniFiles); 
            }
            else
            {
                comboBoxIniFile.Items.Clear();
            }
        }

        /// <summary>
        /// Update data base and reset the board.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void buttonApplyAndReset_Click(object sender, EventArgs e)
        {
            CleanLinuxIniAndFlashBurn();
            // Cleanup first, then save. The reset runs only when UpdateDataBase returned true.
            bool isUpdate = UpdateDataBase();
            if (isUpdate)
            {
                // The client and server addresses come from the IP boxes as they stand after
                // saving. Preference columns 9 and 10 are passed through without being read here.
                TpncpResetInfo tpncpResetInfo = new TpncpResetInfo(ipAddressControlTftpServer.Text, ipAddressControlClientIp.Text, mPreferencesRow[(int)PreferenceColumnOrder.FromResetVersion].ToString(), mPreferencesRow[(int)PreferenceColumnOrder.ToResetVersion].ToString());
                // A worker thread keeps the form responsive while ResetBoard runs. It is a
                // foreground thread by default, so the process does not end before it finishes.
                Thread tpncpResetThread = new Thread(new ParameterizedThreadStart(TpncpResetBoard));
                tpncpResetThread.Start(tpncpResetInfo);
            }
        }

        /// <summary>
        /// Reset the board using a Thread in order not to block the user interface.
        /// </summary>
        /// <param name="obj">TpncpResetInfo</param>
        private void TpncpResetBoard(object obj)
        {
            // Any exception from ResetBoard is caught here, on the worker thread, and reported in
            // a message box.
            try
            {
                // Reset the board
                mTpncpReset.ResetBoard((TpncpResetInfo)obj);
            }
            catch
            {
                 MessageBox.Show("A problem occure while trying to reset the board.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Open INI editor to edit selected INI file.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void btnEditIni_Click(object sender, EventArgs e)
        {
            // An empty INI box gets only a prompt. Otherwise the path is preference column 0, a
            // backslash and the box text, opened with the program the shell links to that file
            // type.
            if (comboBoxIniFile.Text.Equals(string.Empty))
            {
                MessageBox.Show("Please select an ini file to edit.", "Edit Ini", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // Check if file exists
                if (File.Exists(mPreferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString() + '\\' + comboBoxIniFile.Text))
                {
                    // Edit the INI files.
                    Process.Start(mPreferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString() + '\\' + comboBoxIniFile.Text);
                }
                else
                {
                    MessageBox.Show("The file " + mPreferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString() + '\\' + comboBoxIniFile.Text + " does not exist.", "Edit Ini", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Clean Cmp Version label if nothing selected.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private void comboBoxBootpFile_TextChanged(object sender, EventArgs e)
        {
            // Runs on every change to the CMP box, typed or chosen, so the version label tracks
            // the current text and is emptied when the box is cleared.
            if (comboBoxBootpFile.Text.Equals(string.Empty))
            {
                lblCmpVersion.Text = string.Empty;
            }
            else
            {
                GetCmpVersionFromFile();
            }
        }

        /// <summary>
        /// Read the version tag at the end of the cmp file to get CMP version.
        /// </summary>
        private void GetCmpVersionFromFile()
        {
            // Check if file exists 
            if (File.Exists(mPreferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString() + "\\" + comboBoxBootpFile.Text))
            {
                // Both tag reads below seek the underlying stream before any read through the
                // reader.
                using (StreamReader sr = File.OpenText(mPreferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString() + "\\" + comboBoxBootpFile.Text))
                {
                    //Read the end os the file to see if CAD exist
                    if (sr.BaseStream.Length > LINUX_VERSION_TAG_LENGTH)
                    {
                        // Reads the last 36 characters as the short tag.
                        sr.BaseStream.Seek(-PSOS_VERSION_TAG_LENGTH, SeekOrigin.End);
                        string tageLine = sr.ReadToEnd();
                        // Check size of version to find out witch psos or linux
                        // Psos version
                        if (tageLine.Contains("Ver:"))
                        {
                            string version = string.Empty;
                            // Characters 16 to 19 give the first part: 0512 drops its leading zero
                            // and becomes 5.12, while 1203 becomes 12.03.
                            if (!tageLine.Substring(16, 1).Equals("0"))
                            {
                                version += tageLine.Substring(16, 1);
                            }
                            version += tageLine.Substring(17, 1) + '.' + tageLine.Substring(18, 2);
                            // Set file version
                            char firstLetter = Convert.ToChar(int.Parse(tageLine.Substring(32, 2), System.Globalization.NumberStyles.HexNumber));
                            string versionLetters = firstLetter.ToString();
                            if (!tageLine.Substring(34, 2).Equals("00"))
                            {
                                char secondLetter = Convert.ToChar(int.Parse(tageLine.Substring(34, 2), System.Globalization.NumberStyles.HexNumber));
                                versionLetters += secondLetter;
                            }
                            // With the examples above and characters 21 to 23 as 100 and 25 to 27
                            // as 015, the label reads 5.12A.100.015 (Psos).
                            lblCmpVersion.Text = version + versionLetters + '.' + tageLine.Substring(21, 3) + '.' + tageLine.Substring(25, 3) + " (Psos)";
                        }
                        else
                        {
                            // No short tag was found, so the last 200 characters are searched for
                            // a Linux tag instead.
                            sr.BaseStream.Seek(-LINUX_VERSION_TAG_LENGTH, SeekOrigin.End);
                            string linuxTag = sr.ReadToEnd();
                            // Linux only show CMP version, not firware version.
                            if (linuxTag.Contains("Version:"))
                            {
                                // Takes everything from Version: to the end, keeps the text before
                                // the first comma and removes the Version: F prefix; for example
                                // Version: F7.20A.040, Build 3 gives 7.20A.040 (Linux).
                                string firmwareVer = linuxTag.Substring(linuxTag.IndexOf("Version:"), linuxTag.Length - linuxTag.IndexOf("Version:"));
                                string[] firmwareString1 = firmwareVer.Split(',');
                                string version = firmwareString1[0].Replace("Version: F", "").Trim();
                                lblCmpVersion.Text = version + " (Linux)";
                            }
                            else
                            {
                                lblCmpVersion.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        lblCmpVersion.Text = string.Empty;
                    }
                }
            }
            else
            {
                // If file don't exist and selected cmp file contains a name then file don't exist.
                if (!comboBoxBootpFile.Text.Equals(string.Empty))
                {
                    // A named file that is not found is reported as missing in the label. That
                    // text has no (Linux) in it, so the Linux cleanup does not act.
                    lblCmpVersion.Text = comboBoxBootpFile.Text + " does not exist !!!";
                }
            }
        }

        /// <summary>
        /// Color the row form colored to black if active and colored to gray if not active
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">PaintEventArgs</param>
        private void dgvClients_Paint(object sender, PaintEventArgs e)
        {
            // Recolours the rows on every paint, so changes to the active flag show up without any
            // other call.
            ActiveInactiveRow();
        }

        /// <summary>
        /// Runs when the docked form gets focus. The version label is read again from the file, and
        /// the panel is reloaded from the selected row; with no row selected, only the three
        /// address boxes get the preference defaults.
        /// </summary>
        private void ClientConfiguration_Enter(object sender, EventArgs e)
        {
            // reset preference combobox data Cmp version to get new info
            GetCmpVersionFromFile();
            // Read the first row info from the grid view if any exist. 
            DataGridViewSelectedRowCollection selectedRows = dgvClients.SelectedRows;
            if (selectedRows.Count > 0)
            {
                GetClientInfo(selectedRows[0]);
            }
            else
            {
                ipAddressControlSubnet.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultSubnetMask].ToString();
                ipAddressControlGateway.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultGateway].ToString();
                ipAddressControlTftpServer.Text = mPreferencesRow[(int)PreferenceColumnOrder.DefaultTftpServerIp].ToString();
            }
        }
    }
}
