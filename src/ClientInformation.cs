/*
 * Carries one client's settings between callers and DatabaseActions, which copies its properties
 * into the clients table in column order, from MAC at index 0 to new MAC at index 10. It holds
 * plain values with no checks: any string, including null, is accepted, and the empty constructor
 * leaves every string null and both flags false.
 */
namespace ZalviRel
{
    /// <summary>
    /// represents client information
    /// </summary>
    public class ClientInformation
    {
        /// <summary>
        /// Identifies the client: DatabaseActions rejects a duplicate on insert and locates the row
        /// by this value on update and delete, so a different value here makes Update look for a
        /// different row.
        /// </summary>
        private string mClientMac;
        private string mClientName;
        private string mClientIp;
        private string mSubnet;
        private string mGateway;
        private string mTftpServerIp;
        private string mBootFile;
        private string mIniFile;
        /// <summary>
        /// Stored in column 8 of the clients table; nothing in this class reads it.
        /// </summary>
        private bool mFlashBurn;       
        /// <summary>
        /// When true, DatabaseActions refuses an IP already held by another active client; inactive
        /// clients may share an IP.
        /// </summary>
        private bool mIsActive;
        /// <summary>
        /// Kept apart from mClientMac, which stays the lookup key; DatabaseActions only stores this
        /// value in column 10.
        /// </summary>
        private string mClientNewMac;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="clientMac"></param>
        /// <param name="clientName"></param>
        /// <param name="clientIp"></param>
        /// <param name="subnet"></param>
        /// <param name="gateway"></param>
        /// <param name="tftpServerIp"></param>
        /// <param name="bootFile"></param>
        /// <param name="iniFile"></param>        
        /// <param name="isActive"></param>
        /// <param name="clientNewMac"></param>
        public ClientInformation(string clientMac, string clientName, string clientIp, string subnet, string gateway, string tftpServerIp, string bootFile, 
                             string iniFile, bool flashBurn, bool isActive, string clientNewMac)
        {
            // Each argument is kept as given, with no null or format check.
            this.mClientMac = clientMac;
            this.mClientName = clientName;
            this.mClientIp = clientIp;
            this.mSubnet = subnet;
            this.mGateway = gateway;
            this.mTftpServerIp = tftpServerIp;
            this.mBootFile = bootFile;
            this.mIniFile = iniFile;            
            this.mFlashBurn = flashBurn;            
            this.mIsActive = isActive;
            this.mClientNewMac = clientNewMac;
        }
        /// <summary>
        /// empty constructor
        /// </summary>
        public ClientInformation()
        {
        }

        /// <summary>
        /// get/set the client mac
        /// </summary>
        public string clientMac
        {
            // This value is what IsClientMacExist, SelectByMac and Rows.Find receive in
            // DatabaseActions.
            get { return mClientMac; }
            set { this.mClientMac = value; }
        }
        /// <summary>
        /// get/set the clients name
        /// </summary>
        public string clientName
        {
            get { return this.mClientName; }
            set { this.mClientName = value; }
        }
        /// <summary>
        /// get/set the client ip
        /// </summary>
        public string clientIp
        {
            get { return this.mClientIp; }
            set { this.mClientIp = value; }
        }
        /// <summary>
        /// get/set the subnet
        /// </summary>
        public string subnet
        {
            get { return this.mSubnet; }
            set { this.mSubnet = value; }
        }
        /// <summary>
        /// get/set the defualt gateway
        /// </summary>
        public string gateway
        {
            get { return this.mGateway; }
            set { this.mGateway = value; }
        }
        /// <summary>
        /// get/set the tftp server ip
        /// </summary>
        public string tftpServerIp
        {
            get { return this.mTftpServerIp; }
            set { this.mTftpServerIp = value; }
        }
        /// <summary>
        /// get/set the boot file
        /// </summary>
        public string bootFile
        {
            get { return this.mBootFile; }
            set { this.mBootFile = value; }
        }
        /// <summary>
        /// get/set the ini file
        /// </summary>
        public string iniFile
        {
            get { return this.mIniFile; }
            set { this.mIniFile = value; }
        }        
        /// <summary>
        /// get/set the flash burn
        /// </summary>
        public bool flashBurn
        {
            get { return this.mFlashBurn; }
            set { this.mFlashBurn = value; }
        }       
        /// <summary>
        /// get/set is active mode on/off
        /// </summary>
        public bool isActive
        {
            // Read by Insert and Update to decide whether the active-IP conflict check runs.
            get { return this.mIsActive; }
            set { this.mIsActive = value; }
        }
        /// <summary>
        /// get/set the clients new mac
        /// </summary>
        public string clientNewMac
        {
            get { return this.mClientNewMac; }
            set { this.mClientNewMac = value; }
        }               
    }
}
