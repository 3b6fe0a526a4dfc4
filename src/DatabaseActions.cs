/*
 * Keeps the client records and a single preferences row in a DataSet shaped by an embedded XSD and
 * saved as an XML file under the common application data folder. The constructor builds the file
 * path and loads the file, creating it first if needed. It then copies the clients table into a
 * second table keyed by MAC. Every insert, update and delete afterwards writes to both tables and
 * then calls Save. Lookups filter the shared clients view under one lock and clear the filter
 * before releasing it, existence checks filter a private view instead, and Save takes a second
 * lock so file writes never overlap.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace ZalviRel
{
    public class DatabaseActions
    {
        /// <summary>
        /// Holds the two tables defined by the schema: index 0 is the clients table and index 1 the
        /// preferences table.
        /// </summary>
        private DataSet mDataSet;               // hold all the data     
        /// <summary>
        /// Becomes the clients table's DefaultView after loading, so a RowFilter set on it is seen
        /// by anything bound to that default view until it is cleared; every filter on it is
        /// guarded by mDataViewLockObject.
        /// </summary>
        public DataView mDataView;              // view of the data
        /// <summary>
        /// DefaultView of the preferences table; UpdatePreferences writes only its first row.
        /// </summary>
        public DataView mPrefDataView;          // view of the preferences table
        private string mStrXmlFilePath;         // the xml file path
        /// <summary>
        /// Embedded schema resource, read once by XmlFileToDataStructures, which only the
        /// constructor calls.
        /// </summary>
        private Stream mXsdStream;              // the xsd stream       
        /// <summary>
        /// Taken only by Save, so two writes of the XML file never run at the same time.
        /// </summary>
        public object mSaveLockObject;          // used to lock while saving to disk
        /// <summary>
        /// Guards filtering of mDataView and row changes made through the clients table.
        /// </summary>
        public object mDataViewLockObject;      // used to lock while quearing the data view        
        /// <summary>
        /// Keyed by column 0, the MAC, so Rows.Find works. It has to hold the same MACs as the
        /// clients table, because Insert checks for duplicates only against the clients table
        /// before adding here, and a duplicate key makes Rows.Add throw.
        /// </summary>
        public DataTable mAllClientsDataTable;  // copy of the clients data table format used to hold all the clients (not only those on the current data view)

        /// <summary>
        /// all clients data table
        /// </summary>
        public DataTable allClientsDataTable
        {
            get { return this.mAllClientsDataTable; }
        }

        public DatabaseActions()
        {
            this.mSaveLockObject = new object();
            this.mDataViewLockObject = new object();

            this.mDataSet = new DataSet();
            this.mDataView = new DataView();
            this.mPrefDataView = new DataView();

            // determine where to store the database xml file
            string strProgramDirPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" +
                                            Application.CompanyName.TrimEnd(new char[] { '.' }) + "\\" + Application.ProductName;
            // The folder is CommonApplicationData, then the company name with trailing periods
            // trimmed, then the product name; it is created on first run so the XML file can be
            // written into it.
            if (!Directory.Exists(strProgramDirPath)) 
                Directory.CreateDirectory(strProgramDirPath);

            this.mStrXmlFilePath = Path.Combine(strProgramDirPath, "ZalviRelDb.xml");
            //get xsd
            this.mXsdStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ZalviRel.ZalviRelXmlSchema.xsd");

            // Must run after the path and schema stream are set and before the copy below, because
            // the copy takes Tables[0] together with its loaded rows.
            this.XmlFileToDataStructures();

            // create a copy table that holds all the data (used when on a none active client selected for a temporary change)            
            this.mAllClientsDataTable = this.mDataSet.Tables[0].Copy();
            // Copy() carries the loaded rows as well as the columns, so the copy starts with every
            // stored client; the primary key on the MAC lets Update and Delete find a client's
            // copy row directly.
            DataColumn[] pkColumns = new DataColumn[1];
            pkColumns[0] = this.mAllClientsDataTable.Columns[(int)ClientColumnOrder.ClientMac];// use the client mac as the index
            mAllClientsDataTable.PrimaryKey = pkColumns;
        }

        /// <summary>
        /// escape a value used inside a quoted row filter literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeFilterValue(string value)
        {
            // Doubles each single quote, so a MAC of ab'c becomes ab''c inside the quoted filter
            // literal. Null returns null, which string concatenation treats as empty, so a null
            // MAC produces the filter ClientMac=''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// read the xml file and load it to the data structures
        /// </summary>
        private void XmlFileToDataStructures()
        {
            // Removes any rows; the schema is read next and the file's rows after it.
            this.mDataSet.Clear();

            try
            {
                //load xsd
                mDataSet.ReadXmlSchema(mXsdStream);

                // if the xml file doesnt exist create it
                if (!File.Exists(mStrXmlFilePath))
                {
                    #region create the xml default file structure

                    // These stay empty if GetNetworkInterfaces finds no suitable interface, and
                    // the matching elements are then written empty.
                    string strBestNetworkInterface = string.Empty, strTftpServerIp = string.Empty, strDefaultGateway = string.Empty, strSubnetMask = string.Empty;
                    GetNetworkInterfaces(ref strBestNetworkInterface, ref strTftpServerIp, ref strDefaultGateway, ref strSubnetMask);

                    // The default file holds only a Preferences row, so the clients table starts
                    // with no rows; the element order here matches indices 0 to 15 used in
                    // UpdatePreferences.
                    using (StreamWriter wr = File.CreateText(mStrXmlFilePath))
                    {
                        wr.WriteLine("<?xml version=\"1.0\" standalone=\"yes\"?>");
                        wr.WriteLine("<BootpDB>");
                        wr.WriteLine("<Preferences>");
                        wr.WriteLine("<DirectoryPath>c:</DirectoryPath>");
                        wr.WriteLine("<BootpFileMask>*.cmp</BootpFileMask>");
                        wr.WriteLine("<IniFileMask>*.ini</IniFileMask>");
                        wr.WriteLine("<Timeout>5000</Timeout>");
                        wr.WriteLine("<MaxRetransmissions>30</MaxRetransmissions>");
                        wr.WriteLine("<NetworkInterface>" + strBestNetworkInterface + "</NetworkInterface>");
                        wr.WriteLine("<DefaultSubnetMask>" + strSubnetMask + "</DefaultSubnetMask>");
                        wr.WriteLine("<DefaultGateway>" + strDefaultGateway + "</DefaultGateway>");
                        wr.WriteLine("<DefaultTftpServerIp>" + strTftpServerIp + "</DefaultTftpServerIp>");
                        wr.WriteLine("<FromResetVersion>5.6</FromResetVersion>");
                        wr.WriteLine("<ToResetVersion>6.6</ToResetVersion>");
                        wr.WriteLine("<Directory1></Directory1>");
                        wr.WriteLine("<Directory2></Directory2>");
                        wr.WriteLine("<Directory3></Directory3>");
                        wr.WriteLine("<Directory4></Directory4>");
                        wr.WriteLine("<Directory5></Directory5>");
                        wr.WriteLine("</Preferences>");
                        wr.WriteLine("</BootpDB>");
                    }

                    #endregion
                }
                // With the schema already loaded, the file's elements fill the tables it defines:
                // Tables[0] for clients and Tables[1] for preferences.
                this.mDataSet.ReadXml(mStrXmlFilePath);
                this.mDataView = this.mDataSet.Tables[0].DefaultView;
                this.mPrefDataView = this.mDataSet.Tables[1].DefaultView;
            }
            catch (FileNotFoundException notFoundErr)
            {
                // Only the missing file's name is carried into the new message.
                string strMsg = "Can not find file " + notFoundErr.FileName + ".";
                throw new FileNotFoundException(strMsg);
            }
            catch (Exception ex)
            {                
                // Any other failure, such as a schema or XML parse error, is rethrown as a plain
                // Exception that carries only the original message, not its type or inner
                // exception.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// save any changes to the file
        /// </summary>
        public void Save()
        {
            try
            {
                Monitor.Enter(this.mSaveLockObject);

                // IgnoreSchema writes only the data; the structure comes back from the embedded
                // XSD on the next load.
                this.mDataSet.WriteXml(mStrXmlFilePath, XmlWriteMode.IgnoreSchema);

                Monitor.Exit(this.mSaveLockObject);
            }
            catch
            {
                // Releases the lock before rethrowing so a failed write does not block later
                // saves; callers receive a message that names the file path.
                Monitor.Exit(this.mSaveLockObject);
                throw new Exception("Can not save changes to file " + this.mStrXmlFilePath + ".");
            }
        }

        /// <summary>
        /// insert new client information
        /// </summary>
        /// <param name="clientInfo"></param>
        /// <returns>the result of the insert</returns>
        public InsertNewClientResult InsertNewClientsInformation(ClientInformation clientInfo)
        {
            // don't allow mac duplications
            if (this.IsClientMacExist(clientInfo.clientMac))
                return InsertNewClientResult.MacAlreadyExist;

            // don't allow active clients ip duplications
            if (clientInfo.isActive && this.IsClientIpExist(clientInfo.isActive, clientInfo.clientIp))
                return InsertNewClientResult.ActiveIpAlreadyExist;

            //insert the data
            Monitor.Enter(this.mDataViewLockObject);

            // By this point the MAC has been checked as new in any state, and the IP as new only
            // among active clients, so inactive clients may share an IP. Both rows are added under
            // the view lock, and the column order 0 to 10 is MAC, name, IP, subnet, gateway, TFTP
            // server IP, boot file, ini file, flash burn, active flag and new MAC.
            DataRow newRow = this.mDataView.Table.NewRow();
            newRow[(int)ClientColumnOrder.ClientMac] = clientInfo.clientMac;
            newRow[(int)ClientColumnOrder.ClientName] = clientInfo.clientName;
            newRow[(int)ClientColumnOrder.ClientIp] = clientInfo.clientIp;
            newRow[(int)ClientColumnOrder.Subnet] = clientInfo.subnet;
            newRow[(int)ClientColumnOrder.Gateway] = clientInfo.gateway;
            newRow[(int)ClientColumnOrder.TftpServerIp] = clientInfo.tftpServerIp;
            newRow[(int)ClientColumnOrder.BootFile] = clientInfo.bootFile;
            newRow[(int)ClientColumnOrder.IniFile] = clientInfo.iniFile;
            newRow[(int)ClientColumnOrder.FlashBurn] = clientInfo.flashBurn;            
            newRow[(int)ClientColumnOrder.IsActive] = clientInfo.isActive;            
            newRow[(int)ClientColumnOrder.ClientNewMac] = clientInfo.clientNewMac;
            this.mDataView.Table.Rows.Add(newRow);

            // add the new row also to the all clientsDataTable            
            DataRow newCopyRow = this.mAllClientsDataTable.NewRow();
            newCopyRow[(int)ClientColumnOrder.ClientMac] = clientInfo.clientMac;
            newCopyRow[(int)ClientColumnOrder.ClientName] = clientInfo.clientName;
            newCopyRow[(int)ClientColumnOrder.ClientIp] = clientInfo.clientIp;
            newCopyRow[(int)ClientColumnOrder.Subnet] = clientInfo.subnet;
            newCopyRow[(int)ClientColumnOrder.Gateway] = clientInfo.gateway;
            newCopyRow[(int)ClientColumnOrder.TftpServerIp] = clientInfo.tftpServerIp;
            newCopyRow[(int)ClientColumnOrder.BootFile] = clientInfo.bootFile;
            newCopyRow[(int)ClientColumnOrder.IniFile] = clientInfo.iniFile;
            newCopyRow[(int)ClientColumnOrder.FlashBurn] = clientInfo.flashBurn;
            newCopyRow[(int)ClientColumnOrder.IsActive] = clientInfo.isActive;            
            newCopyRow[(int)ClientColumnOrder.ClientNewMac] = clientInfo.clientNewMac;
            this.mAllClientsDataTable.Rows.Add(newCopyRow);

            // Released before saving, since Save takes its own lock.
            Monitor.Exit(this.mDataViewLockObject);

            // save to file
            try { 
                // If the write fails, the new rows stay in both in-memory tables and only the
                // returned result reports the error.
                this.Save();
            }
            catch {
                return InsertNewClientResult.CannotSaveToFileError;
            }
            
            return InsertNewClientResult.InsertComplited;
        }
        /// <summary>
        /// select data by client mac
        /// </summary>
        /// <param name="mac"></param>
        /// <returns>DataRow if found , null if not found</returns>
        public DataRow SelectByMac(string mac)
        {
            Monitor.Enter(this.mDataViewLockObject);

            // Filters the shared view, so it runs under the view lock. The filter is cleared
            // before release so other users of the view see all rows again, while the Sort stays
            // set. Returns the first match, or null when none matches.
            this.mDataView.RowFilter = "ClientMac='" + EscapeFilterValue(mac) + "'";
            this.mDataView.Sort = "ClientMac";
            DataRow dataRow = null;
            if (mDataView.Count > 0)
                dataRow = mDataView[0].Row;

            this.mDataView.RowFilter = string.Empty;

            Monitor.Exit(this.mDataViewLockObject);

            return dataRow;
        }
        /// <summary>
        /// check if a client mac alredy exist
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        public bool IsClientMacExist(string mac)
        {
            Monitor.Enter(this.mDataViewLockObject);
            // Only creating the private view takes the lock; its filter does not touch the shared
            // view, so the filtering below runs without the lock.
            DataView dvTemp = new DataView(this.mDataView.Table);
            Monitor.Exit(this.mDataViewLockObject);

            dvTemp.RowFilter = "ClientMac='" + EscapeFilterValue(mac) + "'";
            dvTemp.Sort = "ClientMac";

            if (dvTemp.Count > 0)
            {
                dvTemp.RowFilter = string.Empty;
                return true;
            }

            dvTemp.RowFilter = string.Empty;
            return false;
        }
        /// <summary>
        /// check if a client ip alredy exist for active client
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public bool IsClientIpExist(bool isActive, string ip)
        {
            Monitor.Enter(this.mDataViewLockObject);
            DataView dvTemp = new DataView(this.mDataView.Table);
            Monitor.Exit(this.mDataViewLockObject);

            dvTemp.RowFilter = "ClientIp='" + EscapeFilterValue(ip) + "' AND IsActive='" + isActive.ToString().ToLower() + "'";
            dvTemp.Sort = "ClientIp";
            
            if (dvTemp.Count > 0)
            {
                dvTemp.RowFilter = string.Empty;
                return true;
            }

            dvTemp.RowFilter = string.Empty;
            return false;
        }
        /// <summary>
        /// get the active client by ip
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public DataRow GetActiveClientByIp(string ip)
        {
            Monitor.Enter(this.mDataViewLockObject);

            // Same pattern as SelectByMac, but only active rows match; returns the first one found
            // or null.
            this.mDataView.RowFilter = "ClientIp='" + EscapeFilterValue(ip) + "' AND IsActive='true'";
            this.mDataView.Sort = "ClientIp";
            DataRow dataRow = null;
            if (mDataView.Count > 0)
                dataRow = mDataView[0].Row;

            this.mDataView.RowFilter = string.Empty;

            Monitor.Exit(this.mDataViewLockObject);

            return dataRow;
        }
        /// <summary>
        /// update client information
        /// </summary>
        /// <param name="clientInfo"></param>
        public UpdateClientResult Update(ClientInformation clientInfo)
        {            
            // dont select update if there is a conflict in active client ip
            if (clientInfo.isActive)
            {
                DataRow activeClientRow = this.GetActiveClientByIp(clientInfo.clientIp);
                if (activeClientRow != null && !((string)activeClientRow[(int)ClientColumnOrder.ClientMac]).Equals(clientInfo.clientMac))
                    return UpdateClientResult.ActiveClientIpAlreadyExist;
            }

            // Found by MAC, which is never written here, so column 0 and the copy table's key stay
            // unchanged; the MAC must already exist in the clients table. Both rows are written
            // under the view lock, as Insert and Delete do.
            Monitor.Enter(this.mDataViewLockObject);
            DataRow dataRow = SelectByMac(clientInfo.clientMac);
            dataRow[(int)ClientColumnOrder.ClientName] = clientInfo.clientName;
            dataRow[(int)ClientColumnOrder.ClientIp] = clientInfo.clientIp;
            dataRow[(int)ClientColumnOrder.Subnet] = clientInfo.subnet;
            dataRow[(int)ClientColumnOrder.Gateway] = clientInfo.gateway;
            dataRow[(int)ClientColumnOrder.TftpServerIp] = clientInfo.tftpServerIp;
            dataRow[(int)ClientColumnOrder.BootFile] = clientInfo.bootFile;
            dataRow[(int)ClientColumnOrder.IniFile] = clientInfo.iniFile;
            dataRow[(int)ClientColumnOrder.FlashBurn] = clientInfo.flashBurn;            
            dataRow[(int)ClientColumnOrder.IsActive] = clientInfo.isActive;            
            dataRow[(int)ClientColumnOrder.ClientNewMac] = clientInfo.clientNewMac;

            // update the copy table - search by mac
            DataRow copyRow = this.mAllClientsDataTable.Rows.Find(clientInfo.clientMac);           
            // The copy row, found by its primary key, receives the same values so both tables keep
            // matching.
            copyRow[(int)ClientColumnOrder.ClientName] = clientInfo.clientName;
            copyRow[(int)ClientColumnOrder.ClientIp] = clientInfo.clientIp;
            copyRow[(int)ClientColumnOrder.Subnet] = clientInfo.subnet;
            copyRow[(int)ClientColumnOrder.Gateway] = clientInfo.gateway;
            copyRow[(int)ClientColumnOrder.TftpServerIp] = clientInfo.tftpServerIp;
            copyRow[(int)ClientColumnOrder.BootFile] = clientInfo.bootFile;
            copyRow[(int)ClientColumnOrder.IniFile] = clientInfo.iniFile;
            copyRow[(int)ClientColumnOrder.FlashBurn] = clientInfo.flashBurn;            
            copyRow[(int)ClientColumnOrder.IsActive] = clientInfo.isActive;            
            copyRow[(int)ClientColumnOrder.ClientNewMac] = clientInfo.clientNewMac;

            Monitor.Exit(this.mDataViewLockObject);

            try { 
                this.Save();
            }
            catch {
                return UpdateClientResult.CannotSaveToFileError;
            }

            return UpdateClientResult.UpdateComplited;
        }
        
        /// <summary>
        /// delete a client 
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        public DeleteClientResult Delete(string mac)
        {
            Monitor.Enter(this.mDataViewLockObject);

            // Deletes through the shared filtered view, so the lock spans the filter, the delete
            // and the removal from the copy table. An unknown MAC leaves both tables unchanged,
            // yet the file is still saved and SuccessfullyDeleted returned.
            this.mDataView.RowFilter = "ClientMac='" + EscapeFilterValue(mac) + "'";
            this.mDataView.Sort = "ClientMac";
            if (this.mDataView.Count > 0)
            {
                // Removes the first row the filter shows from the underlying clients table.
                this.mDataView.Delete(0);

                // delete also from copy table
                DataRow copyRow = this.mAllClientsDataTable.Rows.Find(mac);
                if (copyRow != null)
                    this.mAllClientsDataTable.Rows.Remove(copyRow);
            }

            this.mDataView.RowFilter = string.Empty;

            Monitor.Exit(this.mDataViewLockObject);
            
            try
            {
                this.Save();
                return DeleteClientResult.SuccessfullyDeleted;
            }
            catch
            {
                return DeleteClientResult.CannotSaveToFileError;
            }
        }

        /// <summary>
        /// update any changes made in the prefernces object
        /// </summary>
        /// <returns>true if update complete successfully , false if cannot update to file</returns>
        public Boolean UpdatePreferences(string directoryPath, string bootpFileMask, string iniFileMask, string timeout, string maxRetransmissions,
                                            string networkInterface, string defaultSubnetMask, string defaultGateway, string defaultTftpServerIp,
                                            string fromResetVersion, string toResetVersion, string directory1, string directory2, string directory3, string directory4,
                                            string directory5)
        {            
            // Only Rows[0] of the preferences table is read or written. Indices 0 to 15 follow the
            // element order of the default file, from DirectoryPath to Directory5, and values are
            // stored as given with no format check; the result is false only when Save throws.
            DataRow prefDr = this.mPrefDataView.Table.Rows[0];
            prefDr[(int)PreferenceColumnOrder.DirectoryPath] = directoryPath;
            prefDr[(int)PreferenceColumnOrder.BootpFileMask] = bootpFileMask;
            prefDr[(int)PreferenceColumnOrder.IniFileMask] = iniFileMask;
            prefDr[(int)PreferenceColumnOrder.Timeout] = timeout;
            prefDr[(int)PreferenceColumnOrder.MaxRetransmissions] = maxRetransmissions;
            prefDr[(int)PreferenceColumnOrder.NetworkInterface] = networkInterface;
            prefDr[(int)PreferenceColumnOrder.DefaultSubnetMask] = defaultSubnetMask;
            prefDr[(int)PreferenceColumnOrder.DefaultGateway] = defaultGateway;
            prefDr[(int)PreferenceColumnOrder.DefaultTftpServerIp] = defaultTftpServerIp;
            prefDr[(int)PreferenceColumnOrder.FromResetVersion] = fromResetVersion;
            prefDr[(int)PreferenceColumnOrder.ToResetVersion] = toResetVersion;
            prefDr[(int)PreferenceColumnOrder.Directory1] = directory1;
            prefDr[(int)PreferenceColumnOrder.Directory2] = directory2;
            prefDr[(int)PreferenceColumnOrder.Directory3] = directory3;
            prefDr[(int)PreferenceColumnOrder.Directory4] = directory4;
            prefDr[(int)PreferenceColumnOrder.Directory5] = directory5;

            try
            {
                this.Save();
            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// update client with new network interface info
        /// </summary>
        /// <param name="newTftpServerIp"></param>
        /// <param name="newSubnetMask"></param>
        /// <param name="newDefaultGateway"></param>
        /// <returns></returns>
        public UpdateClientResult UpdateClientWithNewNetworkInterfaceInfo(string newTftpServerIp, string newSubnetMask, string newDefaultGateway)
        {
            // make changes on the copy twable
            foreach (DataRow dr in this.mAllClientsDataTable.Rows)
            {
                // Overwrites subnet (3), gateway (4) and TFTP server IP (5) on every client,
                // active or not, first in the copy table and then, under the view lock, in the
                // clients table; other columns are left untouched.
                dr[(int)ClientColumnOrder.TftpServerIp] = newTftpServerIp;
                dr[(int)ClientColumnOrder.Subnet] = newSubnetMask;
                dr[(int)ClientColumnOrder.Gateway] = newDefaultGateway;
            }

            // make changes on the main data table
            Monitor.Enter(this.mDataViewLockObject);

            foreach (DataRow dr in this.mDataView.Table.Rows)
            {
                dr[(int)ClientColumnOrder.TftpServerIp] = newTftpServerIp;
                dr[(int)ClientColumnOrder.Subnet] = newSubnetMask;
                dr[(int)ClientColumnOrder.Gateway] = newDefaultGateway;
            }

            Monitor.Exit(this.mDataViewLockObject);

            // save the file

            try
            {
                this.Save();
            }
            catch
            {
                return UpdateClientResult.CannotSaveToFileError;
            }

            return UpdateClientResult.UpdateComplited;
        }

        /// <summary>
        /// get the networks information from the system
        /// </summary>
        /// <param name="networkInterface"></param>
        /// <param name="tftpServerIp"></param>
        /// <param name="defaultGatway"></param>
        /// <param name="subnetMask"></param>
        private void GetNetworkInterfaces(ref string networkInterface, ref string tftpServerIp, ref string defaultGatway, ref string subnetMask)
        {
            // Fills the ref strings from the first interface that is up, is not loopback and has
            // an IPv4 unicast address; when none qualifies, the caller's values are left as they
            // were.
            NetworkInterface[] allNetworkInterfaces;
            allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();            

            if (allNetworkInterfaces != null || allNetworkInterfaces.Length > 0)
            {
                // get the first network interface that is up.
                bool found = false;
                IPInterfaceProperties IpInfo;
                foreach (NetworkInterface n in allNetworkInterfaces)
                {
                    if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        IpInfo = n.GetIPProperties();

                        foreach (UnicastIPAddressInformation ip in IpInfo.UnicastAddresses)
                        {
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                networkInterface = n.Name;
                                tftpServerIp = ip.Address.ToString();
                                // The mask is the one paired with that IPv4 address on the
                                // interface.
                                subnetMask = ip.IPv4Mask.ToString();
                                found = true;

                                // get default gateway 
                                foreach (GatewayIPAddressInformation gateway in IpInfo.GatewayAddresses)
                                {
                                    // Takes the first IPv4 gateway listed for the interface; with
                                    // none, the gateway string keeps the caller's value.
                                    if (gateway.Address.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        defaultGatway = gateway.Address.ToString();
                                        break;
                                    }
                                }
                                // Leaves the address loop after the first IPv4 address; found then
                                // ends the interface loop.
                                break;
                            }
                        }
                    }
                    if (found) break;
                }
            }
        }
    }
}
