/*
 * Runs the operator's monitor view, a grid-based log of network boot activity that several worker
 * threads feed. On load it starts the BootP server worker, and the general TFTP server worker
 * starts only after the BootP worker reports that its socket opened. Each TFTP request gets a log
 * row and its own private worker, keyed by that row's auto-increment id, which updates the row's
 * status and progress until it completes. Workers reach the grid only through ProgressChanged, and
 * the handlers choose what to do by the runtime type name of the reported object. Toolbar buttons
 * flip flags on the BootP server to ignore requests or filter unknown clients, and a context menu
 * sends a reset to a selected client on its own thread.
 */
using System.Net;
using System.Net.NetworkInformation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Net.Sockets;

namespace ZalviRel
{
    public partial class MonitorForm : DockContent   
    {
        private DockPanel mMainPanel;
        private DatabaseActions mClientsDatabaseActions; 
        private BackgroundWorker mBootpServerBackgroundWorker;
        private BackgroundWorker mTftpGeneralServerBackgroundWorker;

        public BootpServer mBootpServer;
        public TftpGeneralServer mTftpGeneralServer;

        /// <summary>
        /// Backing table for the grid, reached through mBindingSource. Column 0 is a hidden
        /// auto-increment key and columns 1 to 7 follow DataTableColumnOrder, so the grid cell at
        /// index i shows table column i + 1.
        /// </summary>
        public DataTable mDgvDataTable;
        public BindingSource mBindingSource;

        /// <summary>
        /// Maps a log row id to the worker serving that TFTP transfer. Entries are added when a
        /// transfer row is created and removed in the worker's completion handler.
        /// </summary>
        private Dictionary<int, BackgroundWorker> mTftpPrivateSevers;

        private ContextMenuStrip mContextMenuStrip;
        /// <summary>
        /// One instance is shared by every reset thread that ResetBoard starts.
        /// </summary>
        private TpncpReset mTpncpReset;

        public delegate void ViewClientDetailesFromMonitorEventHandler(String clientMacAddress);
        /// <summary>
        /// Raised with the Client cell text of a BootP row when the operator double-clicks it; for
        /// those rows that cell holds the client MAC.
        /// </summary>
        public event ViewClientDetailesFromMonitorEventHandler ViewClientDetailesFromMonitor;


        //Constructor
        public MonitorForm()
        {
            InitializeComponent();
            // The table must exist before InitializeDgv, which adds its columns.
            this.mDgvDataTable = new DataTable();
            this.mBindingSource = new BindingSource();
            this.dgvMonitorForm.AllowUserToAddRows = false;
            this.InitializeDgv();

            // Binding happens after InitializeDgv has defined the columns, so the sort below can
            // name the Date and Time columns.
            this.mBindingSource.DataSource = this.mDgvDataTable;
            this.mBindingSource.Sort = "Date DESC, Time DESC"; //The "DESC" sorts the newest day and time first.

            // The grid shows the binding source rather than the table, so the Date/Time sort
            // applies to what the operator sees. It is bound once the binding source holds the
            // table, so its columns find their DataPropertyName (Mono binds them only then).
            this.dgvMonitorForm.DataSource = this.mBindingSource;

            this.mTftpPrivateSevers = new Dictionary<int, BackgroundWorker>();

            this.mTpncpReset = new TpncpReset();

            this.InitializeContextMenuStrip();
        }

        public DockPanel mainPanel
        {
            get { return mMainPanel; }
            set { mMainPanel = value; }
        }

        public DatabaseActions clientsDatabaseActions
        {
            get { return mClientsDatabaseActions; }
            set { mClientsDatabaseActions = value; }
        }

        public void Initialize(DockPanel mainDockPanel, DatabaseActions databaseActions)
        {
            // Both fields must be set before Show below, because showing the content leads to
            // MonitorForm_Load, which reads the database actions and, on a socket failure, closes
            // the parent form of the dock panel.
            this.mMainPanel = mainDockPanel;
            this.mClientsDatabaseActions = databaseActions;
            this.TabText = "Monitor";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.Show(this.mMainPanel);
        }

        //Event Form Load
        private void MonitorForm_Load(object sender, EventArgs e)
        {
            // Names the UI thread, on which all of the workers' ProgressChanged handlers also run.
            Thread.CurrentThread.Name = "MonitorForm";
            // The order matters. The BootP worker and server are built first, then the TFTP server
            // is built (which may prompt the operator and rewrite preferences), and only the BootP
            // worker is started here. The TFTP worker is started later by the BootP socket-status
            // report.
            this.InitializeBootpServerBackgroundWorker();
            this.mBootpServer = new BootpServer(mClientsDatabaseActions);

            this.InitializeTftpGeneralServer();
            this.mBootpServerBackgroundWorker.RunWorkerAsync();
            
            // These labels match the designer's initial button states, where Start and FilterOn
            // begin disabled. Replying and filtering are therefore on at startup.
            this.toolStripStatusLabelFilterValue.Text = "Filter unknown clients";
            this.toolStripStatusLabelFilterValue.ForeColor = System.Drawing.Color.Green;

            this.toolStripStatusLabelBootpValue.Text = "Reply BootP requests";
            this.toolStripStatusLabelBootpValue.ForeColor = System.Drawing.Color.Green;

        }

        private void InitializeTftpGeneralServer()
        {
            this.mTftpGeneralServerBackgroundWorker = new BackgroundWorker();
            this.mTftpGeneralServerBackgroundWorker.DoWork += new DoWorkEventHandler(this.mTftpGeneralServerBackgroundWorker_DoWork);
            this.mTftpGeneralServerBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.mTftpGeneralServerBackgroundWorker_ProgressChanged);
            this.mTftpGeneralServerBackgroundWorker.WorkerSupportsCancellation = true;
            this.mTftpGeneralServerBackgroundWorker.WorkerReportsProgress = true;

            // Row 0 of the preferences view is the only preferences row the code reads. Its column
            // 8 holds the TFTP server IP.
            DataRow prefDataRow = this.mClientsDatabaseActions.mPrefDataView.Table.Rows[0];
            // May replace the preferred IP with a local interface address and write that change
            // back to the preferences and clients tables before the server is built.
            IPAddress tftpServerIP = GetLocalIp(prefDataRow);
            this.mTftpGeneralServer = new TftpGeneralServer(tftpServerIP, prefDataRow);
        }

        /*
        * Check for a valid IP address to use for the tftp server:
        * 1) If the preferences's tftp server ip address is a valid ip use it
        * 2) otherwise use an ip address of a network interface
        * Update the clients database's "tftpServerIp" field for all clients.
        */
        private IPAddress GetLocalIp(DataRow preferencesRow)
        {
            
            /*
            * A dictionary to hold key-value pair for each network interface -
            *               key = Interface name , value = Ip Address
            */
            Dictionary<string, IPAddress> LocalNetworkInterfaces = new Dictionary<string, IPAddress>();
            
            /*
             * A dictionary to hold key-value pair for each network interface -
             *               key = Interface name , value = Gateway
             */
            Dictionary<string, IPAddress> LocalNetworkInterfacesGateway = new Dictionary<string, IPAddress>();
            
            /*
             * A dictionary to hold key-value pair for each network interface -
             *               key = Interface name , value = Subnet mask
             */
            Dictionary<string, IPAddress> LocalNetworkInterfacesMask = new Dictionary<string, IPAddress>();

            IPAddress localIp;
            IPAddress prefIp;
            NetworkInterface[] adapters;


            //get all network interfaces   
            adapters = NetworkInterface.GetAllNetworkInterfaces();
            if ((adapters != null) || (adapters.Length > 0))
            {
                // Each interface name is added at most once, because the inner loop stops at that
                // interface's first IPv4 unicast address.
                foreach (NetworkInterface ni in adapters)
                {  
                    //This is an active connection and not a loopback.   
                    if (ni.OperationalStatus == OperationalStatus.Up &&
                        ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)  
                    {
                        // Only IPv4 addresses are kept. An up, non-loopback interface that has
                        // none is left out of all three dictionaries.
                        IPInterfaceProperties ipProperties = ni.GetIPProperties();
                        foreach (UnicastIPAddressInformation unicastAddress in ipProperties.UnicastAddresses)     
                        {
                            if (unicastAddress.Address.AddressFamily == AddressFamily.InterNetwork)   
                            {

                                //first, insert this adapter to the localNetworkInterfaces dictionary    
                                LocalNetworkInterfaces.Add(ni.Name, unicastAddress.Address);
                                LocalNetworkInterfacesMask.Add(ni.Name, unicastAddress.IPv4Mask);

                                // The gateway, the first IPv4 one, is recorded only when the
                                // interface reports one, so the gateway dictionary can have fewer
                                // keys than the address dictionary.
                                foreach (GatewayIPAddressInformation gateway in ipProperties.GatewayAddresses)
                                {
                                    if (gateway.Address.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        LocalNetworkInterfacesGateway.Add(ni.Name, gateway.Address);
                                        break;
                                    }
                                }
                                break;
                            }   
                        }   
                    }   
                }                   
            }
            
            //check that the tftp server ip is one of the local machine valid ip
            prefIp = IPAddress.Parse(preferencesRow[(int)PreferenceColumnOrder.DefaultTftpServerIp].ToString());
            if (!LocalNetworkInterfaces.ContainsValue(prefIp))
            {
                // The break at the end means only the first interface is ever used. The loop acts
                // as "take the first key".
                foreach (String interf in LocalNetworkInterfaces.Keys)
                {  
                    localIp = LocalNetworkInterfaces[interf];
                    // An interface without a gateway has no entry there; it gets 0.0.0.0, as in Preferences.
                    string localGateway = LocalNetworkInterfacesGateway.ContainsKey(interf) ? LocalNetworkInterfacesGateway[interf].ToString() : "0.0.0.0";
                    // The message is modal, so startup waits until the operator acknowledges the
                    // substitution.
                    MessageBox.Show("ZalviRel uses " + prefIp.ToString() +" as default TFTP server.\n " +
                        "However, as this IP address is not valid for your PC, ZalviRel will use " + localIp.ToString() + " instead as the default TFTP server.\n " +
                        "You can change this IP address in the Preferences pane."
                        , "ZalviRel Configuration", MessageBoxButtons.OK,MessageBoxIcon.Information);


                    //execute an update on preferences database table to the new local ip address, and its interface's subnet mask
                    if (!mClientsDatabaseActions.UpdatePreferences
                        (preferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString(),
                         preferencesRow[(int)PreferenceColumnOrder.BootpFileMask].ToString(),
                         preferencesRow[(int)PreferenceColumnOrder.IniFileMask].ToString(),
                         preferencesRow[(int)PreferenceColumnOrder.Timeout].ToString(),
                         preferencesRow[(int)PreferenceColumnOrder.MaxRetransmissions].ToString(),
                         interf,
                         LocalNetworkInterfacesMask[interf].ToString(),
                         localGateway,
                         LocalNetworkInterfaces[interf].ToString(),
                         preferencesRow[(int)PreferenceColumnOrder.FromResetVersion].ToString(),
                         preferencesRow[(int)PreferenceColumnOrder.ToResetVersion].ToString(),
                         preferencesRow[(int)PreferenceColumnOrder.Directory1].ToString(),
                         preferencesRow[(int)PreferenceColumnOrder.Directory2].ToString(),
                         preferencesRow[(int)PreferenceColumnOrder.Directory3].ToString(),
                         preferencesRow[(int)PreferenceColumnOrder.Directory4].ToString(),
                         preferencesRow[(int)PreferenceColumnOrder.Directory5].ToString()))
                    {
                        // A failed save only shows a message. The chosen local IP is still
                        // returned and used for this session.
                        MessageBox.Show("Failed to save the new preferences to database." , "Database Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }


                    //execute an update on the clients database table to the new local ip address
                    UpdateClientResult result = mClientsDatabaseActions.UpdateClientWithNewNetworkInterfaceInfo(LocalNetworkInterfaces[interf].ToString(), LocalNetworkInterfacesMask[interf].ToString(), localGateway);                        
                    // The clients table is updated to the same interface's IP, mask and gateway,
                    // so client records and preferences agree after a substitution.
                    if (result == UpdateClientResult.CannotSaveToFileError)
                    {
                        MessageBox.Show("Failed to save the new tftp server ip to clients database."
                                    , "Database Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // The substituted address becomes the return value. Otherwise the parsed
                    // preference address is returned as is.
                    prefIp = localIp;
                    break;                                
                    
                }
            }

            return prefIp;
        }

        //DoWork Event
        private void mTftpGeneralServerBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // StartListen runs on the worker thread for as long as the general server listens. It
            // reports new transfers and socket errors through the worker's progress events.
            BackgroundWorker worker = sender as BackgroundWorker;

            //call the Main function of the TftpGeneralServer
            this.mTftpGeneralServer.StartListen(worker, e);
        }

        //ProgressChanged Event
        private void mTftpGeneralServerBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Dispatch is by the simple type name of the reported object. Any other type is
            // silently ignored.
            switch (e.UserState.GetType().Name)
            {
                case "TftpGeneralServerMonitorMessage":
                    TftpGeneralServerMonitorMessage molMsgObj = (TftpGeneralServerMonitorMessage)e.UserState;
                    // The progress percentage of the first report becomes the new row's initial
                    // progress value.
                    this.AddMonitorRow(molMsgObj, e.ProgressPercentage);
                    break;
                case "TftpGeneralServerSocketError":
                    TftpGeneralServerSocketError errObj = (TftpGeneralServerSocketError)e.UserState;
                    // The main window is hidden before the modal error, and after it is dismissed
                    // that window is closed. The cast assumes the dock panel's parent is a Form.
                    this.mMainPanel.Parent.Hide();
                    MessageBox.Show(errObj.errorMessage, "ZalviRel Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Form form = (Form)this.mMainPanel.Parent;
                    form.Close();
                    break;
            }
        }

        private void InitializeBootpServerBackgroundWorker()
        {
            this.mBootpServerBackgroundWorker = new BackgroundWorker();
            this.mBootpServerBackgroundWorker.DoWork += new DoWorkEventHandler(this.bootpServerBackgroundWorker_DoWork);
            this.mBootpServerBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.bootpServerBackgroundWorker_ProgressChanged);
            // Unlike the general TFTP worker, this one also handles completion.
            this.mBootpServerBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.mBootpServerBackgroundWorker_RunWorkerCompleted);
            this.mBootpServerBackgroundWorker.WorkerSupportsCancellation = true;
            this.mBootpServerBackgroundWorker.WorkerReportsProgress = true;
        }

        //Bootp background worker completed
        private void mBootpServerBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The worker has already finished when this event is raised. The one-second sleep
            // blocks the UI thread.
            BackgroundWorker worker = sender as BackgroundWorker;
            
            worker.CancelAsync();
            Thread.Sleep(1000);
        }

        private void InitializeDgv()
        {
            // A hidden key column. With seed 0 and step 1, rows get ids 0, 1, 2 and so on in
            // creation order, and removed ids are not handed out again. The ids are non-negative,
            // which lets -1 serve as "not found" in privateTftpServerBgw_RunWorkerCompleted.
            DataColumn indexColumn = new DataColumn();
            indexColumn.DataType = System.Type.GetType("System.Int32");
            indexColumn.AutoIncrement = true;
            indexColumn.AutoIncrementSeed = 0;
            indexColumn.AutoIncrementStep = 1;
            mDgvDataTable.Columns.Add(indexColumn);
            DataColumn[] PrimaryKeyColumns = new DataColumn[1];
            PrimaryKeyColumns[0] = indexColumn;
            // Making it the primary key lets UpdateMonitorRow locate a transfer's row with
            // Rows.Find by id.
            this.mDgvDataTable.PrimaryKey = PrimaryKeyColumns;

            // Columns must be added in DataTableColumnOrder order, because the AddMonitorRow
            // overloads and UpdateMonitorRow write to them by numeric index 1 to 7.
            this.mDgvDataTable.Columns.Add(DataTableColumnOrder.Client.ToString(), typeof(System.String));
            this.mDgvDataTable.Columns.Add(DataTableColumnOrder.Date.ToString(), typeof(System.DateTime));
            this.mDgvDataTable.Columns.Add(DataTableColumnOrder.Time.ToString(), typeof(System.String));
            this.mDgvDataTable.Columns.Add(DataTableColumnOrder.Status.ToString(), typeof(System.String));
            this.mDgvDataTable.Columns.Add(DataTableColumnOrder.NewIpOrFile.ToString(), typeof(System.String));
            this.mDgvDataTable.Columns.Add(DataTableColumnOrder.ClientName.ToString(), typeof(System.String));
            this.mDgvDataTable.Columns.Add(DataTableColumnOrder.Progress.ToString(), typeof(System.Int32));
            // Turning off auto-generation keeps the key column out of the grid. Grid cell indices
            // are therefore one less than table indices; for example, Status is row[4] in the
            // table and Cells[3] in the grid.
            this.dgvMonitorForm.AutoGenerateColumns = false;
            
            DataGridViewTextBoxColumn Client = new DataGridViewTextBoxColumn();
            Client.DataPropertyName = DataTableColumnOrder.Client.ToString();
            Client.Name = "Client";
            Client.HeaderText = "Client";
            Client.ReadOnly = true;
            Client.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvMonitorForm.Columns.Add(Client);

            DataGridViewTextBoxColumn Date = new DataGridViewTextBoxColumn();
            Date.DataPropertyName = DataTableColumnOrder.Date.ToString();
            Date.Name = "Date";
            Date.HeaderText = "Date";
            Date.DefaultCellStyle.Format = "dd-MM-yyyy";
            Date.ReadOnly = true;
            Date.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvMonitorForm.Columns.Add(Date);

            DataGridViewTextBoxColumn Time = new DataGridViewTextBoxColumn();
            Time.DataPropertyName = DataTableColumnOrder.Time.ToString();
            Time.Name = "Time";
            Time.HeaderText = "Time";
            Time.ReadOnly = true;
            Time.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvMonitorForm.Columns.Add(Time);

            DataGridViewTextBoxColumn Status = new DataGridViewTextBoxColumn();
            Status.DataPropertyName = DataTableColumnOrder.Status.ToString();
            Status.Name = "Status";
            Status.HeaderText = "Status";
            Status.ReadOnly = true;
            Status.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvMonitorForm.Columns.Add(Status);

            DataGridViewTextBoxColumn NewIpOrFile = new DataGridViewTextBoxColumn();
            NewIpOrFile.DataPropertyName = DataTableColumnOrder.NewIpOrFile.ToString();
            NewIpOrFile.Name = "NewIpOrFile";
            NewIpOrFile.HeaderText = "New IP \\ File";
            NewIpOrFile.ReadOnly = true;
            this.dgvMonitorForm.Columns.Add(NewIpOrFile);

            DataGridViewTextBoxColumn ClientName = new DataGridViewTextBoxColumn();
            ClientName.DataPropertyName = DataTableColumnOrder.ClientName.ToString();
            ClientName.Name = "ClientName";
            ClientName.HeaderText = "Client Name";
            ClientName.ReadOnly = true;
            this.dgvMonitorForm.Columns.Add(ClientName);

            // Bound to the integer Progress column. BootP rows store -1 there and TFTP rows store
            // the reported percentage.
            DataGridViewProgressBarColumn ProgressBar = new DataGridViewProgressBarColumn();
            ProgressBar.DataPropertyName = DataTableColumnOrder.Progress.ToString();
            ProgressBar.Name = "Progress";
            ProgressBar.HeaderText = "Progress";
            ProgressBar.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            ProgressBar.Resizable = DataGridViewTriState.False;
            ProgressBar.Width = 100;
            ProgressBar.ReadOnly = true;
            this.dgvMonitorForm.Columns.Add(ProgressBar);

        }

        //DoWork
        private void bootpServerBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Start runs on the worker thread and reports log messages and the socket status
            // through ProgressChanged.
            BackgroundWorker worker = sender as BackgroundWorker;

            //call the Main function of the BootpServer
            this.mBootpServer.Start(worker, e);

        }

        /*
         * progressChanged - is an event for receiving information from the background work 
         *  that does an action that no gui worker do.
         */
        private void bootpServerBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread, so it can add rows to the bound table and start other workers
            // directly.
            switch (e.UserState.GetType().Name)
            {
                case "BootpServerMonitorMessage": 
                    BootpServerMonitorMessage molMsgObj = (BootpServerMonitorMessage)e.UserState;
                    // BootP messages only add a log row; no private worker is created for them.
                    this.AddMonitorRow(molMsgObj); 
                break;
                case "BootpSocketStatus":
                    BootpSocketStatus socketStatus = (BootpSocketStatus)e.UserState;
                    // A successful BootP socket is the trigger for starting the general TFTP
                    // server. The TFTP server therefore never listens if BootP could not bind.
                    if (socketStatus.socketStatus == true)
                    {
                        this.mTftpGeneralServerBackgroundWorker.RunWorkerAsync();
                    }
                    else
                    {
                        // On a socket failure, the main window is hidden, the reason is shown
                        // modally, and then the window is closed.
                        this.mMainPanel.Parent.Hide();
                        MessageBox.Show(socketStatus.message, "ZalviRel Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Form form = (Form)this.mMainPanel.Parent;
                        form.Close();
                    }
                    break;
            }
        }

        private void AddMonitorRow(BootpServerMonitorMessage messageObj)
        {

            // Selection is used as a "stick to bottom" flag. If the operator has selected no row,
            // the grid is returned to having no selection after the add. A row the operator
            // selected stays selected.
            Boolean stuckToBottom = false;
            if (this.dgvMonitorForm.Rows.GetRowCount(DataGridViewElementStates.Selected) == 0)
            {
                stuckToBottom = true;
            }

            // NewRow assigns the next auto-increment id to column 0 before the row is added.
            DataRow row = this.mDgvDataTable.NewRow();
            // For BootP rows, the Client column holds the MAC, which later lets the double-click
            // handler pass it as a MAC.
            row[(int)DataTableColumnOrder.Client] = messageObj.clientMac;
            row[(int)DataTableColumnOrder.Date] = DateTime.Today;
            row[(int)DataTableColumnOrder.Time] = String.Format("{0:HH:mm:ss.ff}", DateTime.Now);
            row[(int)DataTableColumnOrder.Status] = messageObj.clientStatus;
            // The assigned client IP goes in the New IP / File column, which the Reset menu reads
            // (grid Cells[4]) as the reset target for ClientFound rows.
            row[(int)DataTableColumnOrder.NewIpOrFile] = messageObj.clientIpAddress;
            row[(int)DataTableColumnOrder.ClientName] = messageObj.clientName;
            // A BootP row has no transfer, so its progress is fixed at -1.
            row[(int)DataTableColumnOrder.Progress] = -1;
            this.mDgvDataTable.Rows.Add(row);
            // Mono sizes the AllCells columns, and the Fill columns to the rest, only on layout.
            this.dgvMonitorForm.PerformLayout();

            if (stuckToBottom)
            {
                dgvMonitorForm.ClearSelection();
            }
        }

        //tftpGeneralServerMoldMsgObj
        private void AddMonitorRow(TftpGeneralServerMonitorMessage messageObj, int progress)
        {

            // Same selection rule as the BootP overload: an empty selection before the add is
            // restored after it.
            Boolean stuckToBottom = false;
            if (this.dgvMonitorForm.Rows.GetRowCount(DataGridViewElementStates.Selected) == 0)
            {
                stuckToBottom = true;
            }

            DataRow row = this.mDgvDataTable.NewRow();
            // TFTP rows put the client's IP, not its MAC, in the Client column. The Reset menu
            // reads this cell for TFTP statuses.
            row[(int)DataTableColumnOrder.Client] = messageObj.clientIpEndPoint.Address.ToString();
            row[(int)DataTableColumnOrder.Date] = DateTime.Today;
            row[(int)DataTableColumnOrder.Time] = String.Format("{0:HH:mm:ss.ff}", DateTime.Now);
            row[(int)DataTableColumnOrder.Status] = messageObj.clientStatus;
            row[(int)DataTableColumnOrder.NewIpOrFile] = messageObj.clientFileName;
            row[(int)DataTableColumnOrder.ClientName] = "";
            row[(int)DataTableColumnOrder.Progress] = progress;
            this.mDgvDataTable.Rows.Add(row);
            this.dgvMonitorForm.PerformLayout();

            if (stuckToBottom)
            {
                dgvMonitorForm.ClearSelection();
            }

            // The id was assigned by NewRow above. The private worker reports back with it so
            // UpdateMonitorRow can find this row, and the same id keys the worker dictionary.
            CreateTftpPrivateServerBackgroundWorker((int)row[(int)DataTableColumnOrder.Id], messageObj.clientIpEndPoint, messageObj.clientFileName);
        }

        /*
         * Each TFTP Client will get its own BackgroundWorker which will be the holder of
         * the TFTP Private Server Instance of the TFTP Client.
         */
        public void CreateTftpPrivateServerBackgroundWorker(int rowId, IPEndPoint iPEndPoint, String fullFilePath)
        {
            /*
             * Create the Private TFTP Instance
             */
            BackgroundWorker privateTftpServerBgw = new BackgroundWorker();
            privateTftpServerBgw.DoWork +=new DoWorkEventHandler(privateTftpServerBgw_DoWork);
            privateTftpServerBgw.ProgressChanged +=new ProgressChangedEventHandler(privateTftpServerBgw_ProgressChanged);
            privateTftpServerBgw.RunWorkerCompleted +=new RunWorkerCompletedEventHandler(privateTftpServerBgw_RunWorkerCompleted);
            privateTftpServerBgw.WorkerSupportsCancellation = true;
            privateTftpServerBgw.WorkerReportsProgress = true;

            // Dictionary.Add throws if the key is already present. Row ids grow with each new row.
            this.mTftpPrivateSevers.Add(rowId, privateTftpServerBgw);
            TftpClientInfo tftpClientInfo = new TftpClientInfo(rowId, fullFilePath, iPEndPoint);

            // The client info, including the row id and endpoint, is passed as the worker argument
            // and reaches privateTftpServerBgw_DoWork as e.Argument.
            privateTftpServerBgw.RunWorkerAsync(tftpClientInfo);
        }

        private void privateTftpServerBgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (worker.IsBusy)
            {
                worker.CancelAsync();
                Thread.Sleep(1000);
            }
            // The worker has to be found by value, so this is a linear scan over the keys. The -1
            // sentinel cannot be a real id because row ids start at 0.
            if (mTftpPrivateSevers.ContainsValue(worker))
            {
                int key = -1;
                foreach (int k in mTftpPrivateSevers.Keys)
                {
                    if (mTftpPrivateSevers[k] == worker)
                    {
                        key = k;
                        break;
                    }
                }
                if (key != -1)
                {
                    mTftpPrivateSevers.Remove(key);
                }
            }
        }
        
        //ProgressChanged
        private void privateTftpServerBgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only private-server monitor messages are handled. Other report types are ignored.
            switch (e.UserState.GetType().Name)
            {
                case "TftpPrivateServerMonitorMessage":
                    TftpPrivateServerMonitorMessage tftpPrivateServerMonitorMessage = (TftpPrivateServerMonitorMessage)e.UserState;
                     this.UpdateMonitorRow(tftpPrivateServerMonitorMessage, e.ProgressPercentage);
                    break;
            }
        }

        private void UpdateMonitorRow(TftpPrivateServerMonitorMessage messageObj, int progressPercentage)
        {
            // Finds the row by the primary key that was handed to this transfer's worker. The
            // Clear button keeps only Loading rows, so a row cleared while Waiting, or before its
            // last report, is gone and its reports are dropped.
            DataRow row = this.mDgvDataTable.Rows.Find(messageObj.clientId);
            if (row == null)
                return;
            // Writes the status name and percentage straight into the bound row, and the grid
            // refreshes from the binding.
            bool statusChanged = !row[(int)DataTableColumnOrder.Status].Equals(messageObj.clientStatus.ToString());
            row[(int)DataTableColumnOrder.Status] = messageObj.clientStatus.ToString();
            row[(int)DataTableColumnOrder.Progress] = progressPercentage;
            // The layout measures every row, so it runs for a new status, not for each progress step.
            if (statusChanged)
            {
                this.dgvMonitorForm.PerformLayout();
            }
        }

        private void privateTftpServerBgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on the private worker's thread and reads preferences row 0 there.
            TftpClientInfo tftpClientInfo = (TftpClientInfo)e.Argument;
            BackgroundWorker worker = sender as BackgroundWorker;

            DataRow prefDataRow = this.mClientsDatabaseActions.mPrefDataView.Table.Rows[0];
            TftpPrivateServer tftpPrivateServer = new TftpPrivateServer(worker, tftpClientInfo, prefDataRow);

            // Start runs the whole transfer on this worker thread and reports through the worker
            // passed to the constructor. When it returns, RunWorkerCompleted removes the worker
            // from the dictionary.
            tftpPrivateServer.Start();
        }

        private void InitializeContextMenuStrip()
        {
            // The menu is built once, but it is attached to the grid only by
            // dgvMonitorForm_MouseDown when a right-click hits a cell.
            this.mContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem toolStripMnuReset = new ToolStripMenuItem("Reset");
            toolStripMnuReset.Click += new EventHandler(toolStripMnuReset_Click);
            this.mContextMenuStrip.Items.Add(toolStripMnuReset);
        }

        private void ResetBoard(String clientToReset)
        {
            DataRow prefDataRow = this.mClientsDatabaseActions.mPrefDataView.Table.Rows[0];
            // Preference column 8 is the TFTP server IP (the same column GetLocalIp checks and
            // rewrites). Columns 9 and 10 are passed through unchanged.
            TpncpResetInfo tpncpResetInfo = new TpncpResetInfo(prefDataRow[(int)PreferenceColumnOrder.DefaultTftpServerIp].ToString(),
                                                                clientToReset,
                                                                prefDataRow[(int)PreferenceColumnOrder.FromResetVersion].ToString(),
                                                                prefDataRow[(int)PreferenceColumnOrder.ToResetVersion].ToString());
                                                                

            // A separate thread is used so the reset does not block the UI. The thread gets the
            // reset info as its start argument.
            Thread tpncpResetThread = new Thread(this.TpncpResetBoard);
            tpncpResetThread.Start(tpncpResetInfo);

            
        }

        private void TpncpResetBoard(Object obj)
        {
            try
            {
                // Any exception from the reset is caught here and shown as a generic error box
                // from this background thread.
                this.mTpncpReset.ResetBoard((TpncpResetInfo)obj);
            }
            catch
            {
                MessageBox.Show("A problem occure while trying to reset the board.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void dgvMonitorForm_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hitTestInfo = this.dgvMonitorForm.HitTest(e.X, e.Y);
            // A click that hits no row and no column clears the selection. That turns "stick to
            // bottom" back on for the next logged row.
            if (hitTestInfo.ColumnIndex == -1 && hitTestInfo.RowIndex == -1)
            {
                dgvMonitorForm.ClearSelection();
            }
        }

        // Changed Filter to known clients only
        private void toolStripFilterButtonOn_Click(object sender, EventArgs e)
        {
            // The Enabled check ignores clicks while this button is already the active state. The
            // On/Off pair is kept mutually exclusive.
            if (this.toolStripFilterButtonOn.Enabled)
            {
                this.toolStripFilterButtonOff.Enabled = true;
                this.toolStripFilterButtonOn.Enabled = false;
                // Sets a flag on the BootP server, which reads it on its own worker thread.
                this.mBootpServer.filterAllRequests = true;
                this.toolStripStatusLabelFilterValue.Text = "Filter unknown clients";
                this.toolStripStatusLabelFilterValue.ForeColor = System.Drawing.Color.Green;

            }
        }

        //Clear Monitor Log (except when tftp is still in progress)
        private void toolStripClearButton_Click(object sender, System.EventArgs e)
        {
            // Builds the filter Status<>'Loading'. Every finished, failed or BootP row is removed,
            // and rows still transferring stay so their private workers can keep updating them.
            DataRow[] _rows = mDgvDataTable.Select (DataTableColumnOrder.Status.ToString() + "<>'" + TftpClientStatus.Loading.ToString() + "'");
            int nRows = _rows.Length;
            // Removal goes through the selected array rather than the live Rows collection, so
            // removing rows does not disturb the loop.
            for(int i=0; i < nRows; i++)
            {
                mDgvDataTable.Rows.Remove(_rows[i]);
            }
            dgvMonitorForm.ClearSelection();
        }

        //About
        private void toolStripAboutButton_Click(object sender, System.EventArgs e)
        {
            // The version shown comes from Application.ProductVersion.
            string version = "ZalviRel \nVersion: " + Application.ProductVersion + "\nCopyright © DorbeVio Ltd. 2012";
            MessageBox.Show(version, "About ZalviRel", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        //Show client details
        private void dgvMonitorForm_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only rows with a BootP status qualify, because only those rows store a MAC in the
            // Client cell (grid Cells[0]). Cells[3] is the Status column. The row comes from
            // CurrentRow, which is the clicked row after a double-click.
            if (e.RowIndex >= 0 && (((DataGridView)sender).CurrentRow.Cells[(int)GridViewColumnOrder.Status].Value.ToString().Equals(BootpClientStatus.ClientNotFound.ToString())
                                    || ((DataGridView)sender).CurrentRow.Cells[(int)GridViewColumnOrder.Status].Value.ToString().Equals(BootpClientStatus.ClientFound.ToString())
                                    || (((DataGridView)sender).CurrentRow.Cells[(int)GridViewColumnOrder.Status].Value.ToString().Equals(BootpClientStatus.ClientDisabled.ToString()))))
            {
                String clientMac = ((DataGridView)sender).CurrentRow.Cells[(int)GridViewColumnOrder.Client].Value.ToString();
                ViewClientDetailesFromMonitor(clientMac);
            }
        }

        // Start Listening
        private void toolStripButtonStart_Click(object sender, System.EventArgs e)
        {
            // The Enabled check keeps Start and Stop mutually exclusive. The BootP server reads
            // ignorBootpRequest on its own thread.
            if (this.toolStripButtonStart.Enabled)
            {
                this.toolStripButtonStart.Enabled = false;
                this.toolStripButtonStop.Enabled = true;
                this.mBootpServer.ignorBootpRequest = false;
                this.toolStripStatusLabelBootpValue.Text = "Reply BootP requests";
                this.toolStripStatusLabelBootpValue.ForeColor = System.Drawing.Color.Green;

            }
        }

        /*
            mnuReset - send tpncp to the client ip address to reset the board
            only for bootpClientFound or tftpFinish messages
       */
        void toolStripMnuReset_Click(object sender, EventArgs e)
        {
            // MultiSelect is off in the designer, so this checks that exactly one row is selected.
            if (this.dgvMonitorForm.SelectedRows.Count == 1)
            {
                DataGridViewRow selectedRow = this.dgvMonitorForm.SelectedRows[0];
                // Status text is matched by enum member name, and BootP statuses are checked
                // before TFTP ones. A status matching neither enum does nothing.
                if (Enum.IsDefined(typeof(BootpClientStatus), selectedRow.Cells[(int)GridViewColumnOrder.Status].Value.ToString()))
                {
                    BootpClientStatus bootpStatus = (BootpClientStatus)Enum.Parse(typeof(BootpClientStatus), selectedRow.Cells[(int)GridViewColumnOrder.Status].Value.ToString());
                    switch (bootpStatus)
                    {
                        case BootpClientStatus.ClientFound:
                            // For ClientFound rows the target is grid Cells[4], the New IP / File
                            // column, which holds the assigned IP for BootP rows. Disabled and
                            // not-found clients are not reset.
                            this.ResetBoard(selectedRow.Cells[(int)GridViewColumnOrder.NewIpOrFile].Value.ToString());
                            break;
                        case BootpClientStatus.ClientDisabled:
                        case BootpClientStatus.ClientNotFound:                            
                        default:
                            break;
                    }
                }
                else if (Enum.IsDefined(typeof(TftpClientStatus), selectedRow.Cells[(int)GridViewColumnOrder.Status].Value.ToString()))
                {
                    TftpClientStatus tftpStatus = (TftpClientStatus)Enum.Parse(typeof(TftpClientStatus), selectedRow.Cells[(int)GridViewColumnOrder.Status].Value.ToString());
                    switch (tftpStatus)
                    {
                        case TftpClientStatus.Finished:
                        case TftpClientStatus.Waiting:
                        case TftpClientStatus.Aborded:
                        case TftpClientStatus.Error:                            
                        case TftpClientStatus.FileNotFound:
                        case TftpClientStatus.SocketError:
                        case TftpClientStatus.RetransmissionsFailed:
                            // For TFTP rows the target is grid Cells[0], the Client column, which
                            // holds the client IP taken from the TFTP endpoint. A row still
                            // Loading is never reset.
                            this.ResetBoard(selectedRow.Cells[(int)GridViewColumnOrder.Client].Value.ToString());
                            break;
                        case TftpClientStatus.Loading:
                        default:
                            break;
                    }
                    
                    
                }

            }           
        }

        //select proper row before showing ContextMenuStrip
        private void dgvMonitorForm_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right && e.RowIndex >= 0)
            {
                this.dgvMonitorForm.ClearSelection();
                this.dgvMonitorForm.Rows[e.RowIndex].Selected = true;
            }
        }

        //enable ContextMenuStrip only when clicking on row/cell
        private void dgvMonitorForm_MouseDown(object sender, MouseEventArgs e)
        {
            
            // Only right-clicks matter here, because this decides whether the context menu will
            // open for this click.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                DataGridView.HitTestInfo hitTestInfo = this.dgvMonitorForm.HitTest(e.X, e.Y);
                // A hit on a real cell selects that row before the menu opens, so the Reset
                // handler acts on the clicked row. Clicks on headers or empty space detach the
                // menu so it does not appear.
                if (hitTestInfo.ColumnIndex > -1 && hitTestInfo.RowIndex > -1)
                {
                    this.dgvMonitorForm.ClearSelection();
                    this.dgvMonitorForm.Rows[hitTestInfo.RowIndex].Selected = true;
                    this.dgvMonitorForm.ContextMenuStrip = this.mContextMenuStrip;
                }
                else
                {
                   this.dgvMonitorForm.ContextMenuStrip = null;
                }
            }
        }

        // Stop Listening
        private void toolStripButtonStop_Click(object sender, System.EventArgs e)
        {
            if (this.toolStripButtonStop.Enabled)
            {
                this.toolStripButtonStop.Enabled = false;
                this.toolStripButtonStart.Enabled = true;
                // Sets a flag the BootP server reads on its worker thread; the server keeps
                // running. Start clears the flag again.
                this.mBootpServer.ignorBootpRequest = true;
                this.toolStripStatusLabelBootpValue.Text = "Ignore BootP requests";
                this.toolStripStatusLabelBootpValue.ForeColor = System.Drawing.Color.Red;

            }
        }

        // Changed Filter to All
        private void toolStripFilterButtonOff_Click(object sender, System.EventArgs e)
        {
            if (this.toolStripFilterButtonOff.Enabled == true)
            {
                this.toolStripFilterButtonOff.Enabled = false;
                this.toolStripFilterButtonOn.Enabled = true;
                // Turns filtering off on the BootP server, so unknown clients are no longer
                // filtered. FilterOn is re-enabled to switch it back.
                this.mBootpServer.filterAllRequests = false;
                this.toolStripStatusLabelFilterValue.Text = "Show all clients";
                this.toolStripStatusLabelFilterValue.ForeColor = System.Drawing.Color.Red;
            }
        }
    }
}
