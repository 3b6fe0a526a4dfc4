/*
 * Shows the stored preferences in a docked panel, lets the user edit them, and writes them back
 * through the shared database object when Apply is pressed. Load takes the first preferences row
 * and builds three adapter lookups, then InitializeControlsValues fills the controls from that row
 * and from the live adapters found by GetNetworkInterfaces. Choosing an adapter in the combo box
 * updates the three read-only address fields from those lookups. Apply shifts the directory
 * history, pushes the shown addresses to every client record, then saves all fields. Leaving the
 * panel reloads the controls from the row, so edits that were not applied are dropped.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Data;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Windows.Forms.VisualStyles;
using WeifenLuo.WinFormsUI.Docking;

namespace ZalviRel
{
    /**
     * Unit name:    Preferences
     * Subject:	     Maintaining the browser's preferences
     * Creation date:05/08/2006
    */
    public partial class Preferences : DockContent
    {
        // The DockPanel's instance
        private DockPanel mMainPanel;
        /// <summary>
        /// Set through Initialize or the property before the panel is shown, because Load reads the
        /// preferences view from it.
        /// </summary>
        private DatabaseActions mClientsDatabaseActions;
        /// <summary>
        /// The single preferences row that the controls are loaded from; its columns are read by
        /// position.
        /// </summary>
        private DataRow mPreferencesRow;
        /// <summary>
        /// Adapter name to its first IPv4 address; its keys are also the items of the adapter combo
        /// box.
        /// </summary>
        private Dictionary<string, IPAddress> mIpAddressPerInterface;
        /// <summary>
        /// Filled only for adapters that have at least one gateway, so it can lack names found in
        /// the other two maps.
        /// </summary>
        private Dictionary<string, IPAddress> mDefaultGwPerInterface;
        private Dictionary<string, IPAddress> mSubnetMaskPerInterface;

        public DockPanel mainPanel
        {
            set { mMainPanel = value; }
            get { return (mMainPanel); }
        }

        public DatabaseActions clientsDatabaseActions
        {
            set { mClientsDatabaseActions = value; }
            get { return (mClientsDatabaseActions); }
        }

        /// <summary>
        /// Only builds the controls; the panel has no data until Initialize shows it and Load runs.
        /// </summary>
        public Preferences()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The database object is stored before Show because showing the panel for the first time
        /// raises Load, which reads from it.
        /// </summary>
        public void Initialize(DockPanel mainDockPanel, DatabaseActions databaseActions)
        {
            mMainPanel = mainDockPanel;
            mClientsDatabaseActions = databaseActions;
            TabText = "Preferences";
            ShowHint = DockState.DockLeft;
            this.Show(mMainPanel);
        }

        private void Preferences_Load(object sender, EventArgs e)
        {
            // Needs at least one row in the preferences table; only the first row is ever used.
            mPreferencesRow = mClientsDatabaseActions.mPrefDataView.Table.Rows[0];
            // The maps must exist before InitializeControlsValues, since GetNetworkInterfaces
            // clears them first.
            mIpAddressPerInterface = new Dictionary<string, IPAddress>();
            mDefaultGwPerInterface = new Dictionary<string, IPAddress>();
            mSubnetMaskPerInterface = new Dictionary<string,IPAddress>();

            InitializeControlsValues();
        }

        /// <summary>
        /// Loads every control from the stored row; it also runs when the panel loses focus, so the
        /// adapter list is read again each time.
        /// </summary>
        private void InitializeControlsValues()
        {
            comboBoxDirectory.Items.Clear();
            comboBoxDirectory.Text = mPreferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString();
            folderBrowserDialog1.SelectedPath = mPreferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString();

            // The five history slots always go in, even when empty, so the combo box always holds
            // exactly five items, which Apply relies on when it shifts them.
            comboBoxDirectory.Items.Add(mPreferencesRow[(int)PreferenceColumnOrder.Directory1].ToString());
            comboBoxDirectory.Items.Add(mPreferencesRow[(int)PreferenceColumnOrder.Directory2].ToString());
            comboBoxDirectory.Items.Add(mPreferencesRow[(int)PreferenceColumnOrder.Directory3].ToString());
            comboBoxDirectory.Items.Add(mPreferencesRow[(int)PreferenceColumnOrder.Directory4].ToString());
            comboBoxDirectory.Items.Add(mPreferencesRow[(int)PreferenceColumnOrder.Directory5].ToString());

            txtBxBootpFileMask.Text = mPreferencesRow[(int)PreferenceColumnOrder.BootpFileMask].ToString();
            txtbxIniFileMask.Text = mPreferencesRow[(int)PreferenceColumnOrder.IniFileMask].ToString();
            txtBxTimeout.Text = mPreferencesRow[(int)PreferenceColumnOrder.Timeout].ToString();
            txtBxMaxRetransmissions.Text = mPreferencesRow[(int)PreferenceColumnOrder.MaxRetransmissions].ToString();

            // Retrieves all the availble IP addresses on all the network interfaces on this machine.
            GetNetworkInterfaces();

            // With no stored adapter the first one found is picked, and with no adapters at all
            // the text is cleared.
            if (mPreferencesRow[(int)PreferenceColumnOrder.NetworkInterface].ToString().Equals(String.Empty))
            {
                if (cmbBxNetworkInterface.Items.Count > 0)
                    cmbBxNetworkInterface.SelectedIndex = 0;
                else
                    cmbBxNetworkInterface.Text = String.Empty;
            }
            else
            {
                if (cmbBxNetworkInterface.Items.Count > 0)
                {
                    // A stored adapter name that is no longer up is replaced by the first adapter
                    // in the list.
                    if (mIpAddressPerInterface.ContainsKey(mPreferencesRow[(int)PreferenceColumnOrder.NetworkInterface].ToString()) == true)
                        cmbBxNetworkInterface.SelectedValue = mPreferencesRow[(int)PreferenceColumnOrder.NetworkInterface].ToString();
                    else
                        cmbBxNetworkInterface.SelectedIndex = 0;
                }
                else
                    cmbBxNetworkInterface.Text = String.Empty;
            }

            // Empty text means no adapter was found, so all three fields show zeros.
            if (cmbBxNetworkInterface.Text.Equals(String.Empty))
            {
                ipAddressControlTftpServerIp.Text = "0.0.0.0";
                ipAddressControlDefaultGateway.Text = "0.0.0.0";
                ipAddressControlSubnetMask.Text = "0.0.0.0";
            }
            else
            {
                // Initializing the server ip address
                ipAddressControlTftpServerIp.Text = mIpAddressPerInterface[cmbBxNetworkInterface.Text].ToString();

                // Initializing the default GW
                if (mDefaultGwPerInterface.ContainsKey(cmbBxNetworkInterface.Text) == true)
                    ipAddressControlDefaultGateway.Text = mDefaultGwPerInterface[cmbBxNetworkInterface.Text].ToString();
                else
                    ipAddressControlDefaultGateway.Text = "0.0.0.0";

                // Initializing the Subnet mask
                if (mSubnetMaskPerInterface.ContainsKey(cmbBxNetworkInterface.Text) == true)
                    ipAddressControlSubnetMask.Text = mSubnetMaskPerInterface[cmbBxNetworkInterface.Text].ToString();
                else
                    ipAddressControlSubnetMask.Text = "0.0.0.0";
            }

            // Initializing the reset versions range
            txtBxFromVersion.Text = mPreferencesRow[(int)PreferenceColumnOrder.FromResetVersion].ToString();
            txtbxToVersion.Text = mPreferencesRow[(int)PreferenceColumnOrder.ToResetVersion].ToString();
        }

        // Retrieves the availble IP addresses of the network interface on this machine.
        private void GetNetworkInterfaces()
        {
            // The maps are cleared first because this also runs each time the list drops down, and
            // Add would otherwise meet keys already present.
            mIpAddressPerInterface.Clear();
            mDefaultGwPerInterface.Clear();
            mSubnetMaskPerInterface.Clear();

            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            if ((networkInterfaces != null) && (networkInterfaces.Length > 0))
            {
                IPInterfaceProperties ipProperties;
                foreach (NetworkInterface netInt in networkInterfaces)
                {
                    // Adapters that are down and loopback adapters are left out, so they never
                    // appear in the list.
                    if ((netInt.OperationalStatus == OperationalStatus.Up) && (netInt.NetworkInterfaceType != NetworkInterfaceType.Loopback))
                    {
                        ipProperties = netInt.GetIPProperties();

                        // Finds an IPv4 address from this network interface
                        foreach (UnicastIPAddressInformation item in ipProperties.UnicastAddresses)
                        {
                            if (item.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                // The subnet mask and the gateway are recorded only for an adapter
                                // that has an IPv4 address.
                                mIpAddressPerInterface.Add(netInt.Name, item.Address);

                                // Initializing the Subnet Mask for this Network Interface
                                mSubnetMaskPerInterface.Add(netInt.Name, item.IPv4Mask);

                                // Initializing the Default GW (the first IPv4 one) for this Network Interface
                                foreach (GatewayIPAddressInformation gateway in ipProperties.GatewayAddresses)
                                {
                                    if (gateway.Address.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        mDefaultGwPerInterface.Add(netInt.Name, gateway.Address);
                                        break;
                                    }
                                }

                                // Stops at the first IPv4 address, so an adapter with two
                                // addresses shows only the first one listed.
                                break;
                            }
                        }
                    }
                }
            }

            // Key serves as both the display and the value, so SelectedValue and Text both give
            // the adapter name; with no adapters the binding is removed and the list is empty.
            if (mIpAddressPerInterface.Count != 0)
            {
                cmbBxNetworkInterface.DataSource = new BindingSource(mIpAddressPerInterface, null);
                cmbBxNetworkInterface.DisplayMember = "Key";
                cmbBxNetworkInterface.ValueMember = "Key";
            }
            else
                cmbBxNetworkInterface.DataSource = null;
        }

        private void btnSelectDirectory_Click(object sender, EventArgs e)
        {
            // On cancel the text stays as it was; a chosen folder is only a pending edit until
            // Apply saves it.
            DialogResult result = folderBrowserDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                comboBoxDirectory.Text = folderBrowserDialog1.SelectedPath;
            }
         }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // An empty directory stops the whole save, including the client update.
            if (comboBoxDirectory.Text.Equals(String.Empty))
                MessageBox.Show("The TFTP Directory field must be defined.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
            {
                string defaultTftpDir = comboBoxDirectory.Text;

                // Moves the history down one slot and puts the applied folder on top, for example
                // [A,B,C,D,E] with new folder P becomes [P,A,B,C,D] and E is lost; P is added even
                // if it is already in the list.
                comboBoxDirectory.Items[4] = comboBoxDirectory.Items[3];
                comboBoxDirectory.Items[3] = comboBoxDirectory.Items[2];
                comboBoxDirectory.Items[2] = comboBoxDirectory.Items[1];
                comboBoxDirectory.Items[1] = comboBoxDirectory.Items[0];
                comboBoxDirectory.Items[0] = defaultTftpDir;
                comboBoxDirectory.Text = defaultTftpDir;

                // Updating the new server ip in the database for all the clients
                UpdateClientResult updateClientResult = clientsDatabaseActions.UpdateClientWithNewNetworkInterfaceInfo(ipAddressControlTftpServerIp.Text,
                                                             ipAddressControlSubnetMask.Text, ipAddressControlDefaultGateway.Text);
                // A failure here only shows a warning, and the preferences are still saved below.
                if (updateClientResult == UpdateClientResult.CannotSaveToFileError)
                {
                    MessageBox.Show("Failed to save the new tftp server ip to clients database.", "Database Error", 
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Compared with the stored value in column 8 before saving; after a successful
                // save the flag decides whether the restart notice is shown.
                bool isServerIpChanged = false;
                if (ipAddressControlTftpServerIp.Text.Equals(mPreferencesRow[(int)PreferenceColumnOrder.DefaultTftpServerIp].ToString()) == false)
                    isServerIpChanged = true;

                // Updating the new preferences in the database
                if (clientsDatabaseActions.UpdatePreferences(comboBoxDirectory.Text, txtBxBootpFileMask.Text, 
                    txtbxIniFileMask.Text, txtBxTimeout.Text, txtBxMaxRetransmissions.Text, cmbBxNetworkInterface.Text,
                    ipAddressControlSubnetMask.Text, ipAddressControlDefaultGateway.Text, ipAddressControlTftpServerIp.Text,
                    txtBxFromVersion.Text, txtbxToVersion.Text, comboBoxDirectory.Items[0].ToString(), comboBoxDirectory.Items[1].ToString(),
                    comboBoxDirectory.Items[2].ToString(), comboBoxDirectory.Items[3].ToString(), comboBoxDirectory.Items[4].ToString()) == false)
                    MessageBox.Show("Failed to save the new preferences to database.", "Database Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                {
                    if (isServerIpChanged == true)
                        MessageBox.Show("Changing the server IP requires to restart ZalviRel application.", "Restart Is Needed", 
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
          }
        }

        /// <summary>
        /// Runs whenever the adapter text changes, including changes made by code, and shows zeros
        /// for any name not found in the maps.
        /// </summary>
        private void cmbBxNetworkInterface_TextChanged(object sender, EventArgs e)
        {
            if (mIpAddressPerInterface.ContainsKey(cmbBxNetworkInterface.Text) == true)
                ipAddressControlTftpServerIp.Text = mIpAddressPerInterface[cmbBxNetworkInterface.Text].ToString();
            else
                ipAddressControlTftpServerIp.Text = "0.0.0.0";
            
            if (mDefaultGwPerInterface.ContainsKey(cmbBxNetworkInterface.Text) == true)
                ipAddressControlDefaultGateway.Text = mDefaultGwPerInterface[cmbBxNetworkInterface.Text].ToString();
            else
                ipAddressControlDefaultGateway.Text = "0.0.0.0";

            if (mSubnetMaskPerInterface.ContainsKey(cmbBxNetworkInterface.Text) == true)
                ipAddressControlSubnetMask.Text = mSubnetMaskPerInterface[cmbBxNetworkInterface.Text].ToString();
            else
                ipAddressControlSubnetMask.Text = "0.0.0.0";
        }

        /// <summary>
        /// The adapters are read again each time the list opens, so adapters that come up or go
        /// down appear or vanish, and the earlier choice is then selected again by name.
        /// </summary>
        private void cmbBxNetworkInterface_DropDown(object sender, EventArgs e)
        {
            string prevSelectedInterface = cmbBxNetworkInterface.Text;
            GetNetworkInterfaces();
            cmbBxNetworkInterface.SelectedValue = prevSelectedInterface;
        }

        /// <summary>
        /// Reloads from the stored row, so unapplied edits are lost when focus leaves the panel.
        /// </summary>
        private void Preferences_Leave(object sender, EventArgs e)
        {
            InitializeControlsValues();
        }
    }
}
