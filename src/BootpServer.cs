/*
 * Runs a BOOTP server on UDP port 67 that answers requests from clients listed in a database and
 * reports each request's outcome through a BackgroundWorker. Start binds the socket and loops: it
 * issues one BeginReceive, then polls the shared mRequestReceived flag every 100 ms until
 * ReceiveCallback, running on a pool thread, sets it after handling the datagram. ReceiveCallback
 * maps datagrams of at least 300 bytes onto a RawBootpPacket, and HandleBootpRequestPacket
 * rewrites that same packet in place into a reply sent to port 68. The runBootpServer,
 * filterAllRequests and ignorBootpRequest properties change behaviour while the loop runs.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Data;
using System.ComponentModel;
using System.Threading;

namespace ZalviRel
{
    public enum BootpPacketOpCode
    {
        BOOTREQUEST = 1,
        BOOTREPLY = 2
    }

    public enum BootpClientStatus
    {
        ClientFound = 0,
        ClientDisabled,
        ClientNotFound
    }

    /// <summary>
    /// Progress payload sent to the worker for each reported request; clientMac is the
    /// dash-separated hex form from BitConverter, and name and IP are left empty for disabled or
    /// unknown clients.
    /// </summary>
    public struct BootpServerMonitorMessage
    {
        public string clientMac;
        public BootpClientStatus clientStatus;
        public string clientIpAddress;
        public string clientName;
    }

    public class BootpServer
    {
        // Bootp fileds size:
        private const int MIN_PACKET_LENGTH = 300;		// bytes
        /// <summary>
        /// These field sizes, with the four single-byte header fields, add up to 300 bytes, the
        /// same as MIN_PACKET_LENGTH, so a datagram passing that length check is long enough for
        /// DeserializeMsg to copy a whole RawBootpPacket.
        /// </summary>
        private const byte XID_LENGTH = 4;              // bytes
        private const byte SECS_LENGTH = 2;             // bytes
        private const byte UNUSED_LENGTH = 2;           // bytes
        private const byte CIADDR_LENGTH = 4;           // bytes
        private const byte YIADDR_LENGTH = 4;           // bytes
        private const byte SIADDR_LENGTH = 4;           // bytes
        private const byte GIADDR_LENGTH = 4;           // bytes
        private const byte CHADDR_LENGTH = 16;          // bytes
        private const byte SNAME_LENGTH = 64;           // bytes
        private const byte FILE_LENGTH = 128;           // bytes
        private const byte VEND_LENGTH = 64;            // bytes

        // Bootp vendor tag off:
        private const byte VEND_SUBNET_MASK_TAG = 1;
        private const byte VEND_GATEWAY_TAG = 3;
        private const byte VEND_SPESIFIC_INFORMATION_TAG = 43;
        private const byte VEND_PRIVATE_NEW_MAC_TAG = 201;
        private const byte VEND_END_TAG = 255;

        /// <summary>
        /// Dotted form of an all-zero IPv4 address, compared with ciaddr and giaddr after
        /// IPAddress.ToString to detect unset fields.
        /// </summary>
        private const string EMPTY_IP_FILED = "0.0.0.0";

        /// <summary>
        /// MAC in BitConverter's dash form that marks a client as new; only such clients can
        /// receive the VEND_PRIVATE_NEW_MAC_TAG option. It is compared ignoring case because
        /// BitConverter produces uppercase hex.
        /// </summary>
        private const string DEFAULT_MAC = "00-90-8f-33-44-56";

        // Bootp Packet:
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public unsafe struct RawBootpPacket
        {
            /// <summary>
            /// Pack = 1 with fixed buffers lays the fields out byte for byte in BOOTP wire order,
            /// so Marshal can map a received datagram straight onto the struct and back.
            /// </summary>
            public byte op;
            public byte htype;
            public byte hlen;
            public byte hops;
            public fixed byte xid[XID_LENGTH];
            public fixed byte secs[SECS_LENGTH];
            public fixed byte unused[UNUSED_LENGTH];
            public fixed byte ciaddr[CIADDR_LENGTH];
            public fixed byte yiaddr[YIADDR_LENGTH];
            public fixed byte siaddr[SIADDR_LENGTH];
            public fixed byte giaddr[GIADDR_LENGTH];
            public fixed byte chaddr[CHADDR_LENGTH];
            public fixed byte sname[SNAME_LENGTH];
            public fixed byte file[FILE_LENGTH];
            public fixed byte vend[VEND_LENGTH];
        };

        // Bootp server host info:
        private DatabaseActions mDatabaseActions;
        /// <summary>
        /// Set by ReceiveCallback on a pool thread and polled and cleared by Start's loop; it is
        /// the only signal that the pending receive has finished.
        /// </summary>
        private bool mRequestReceived;
        /// <summary>
        /// Local host name, matched case-insensitively against a request's sname and written,
        /// lowercased, into sname when that field is empty.
        /// </summary>
        private string mMachineName;
        private bool mRunBootpServer;

        // Bootp server options:
        private bool mFilterAllRequests;

        /// <summary>
        /// First row of the preferences view, taken once at construction, so construction needs
        /// that table to have at least one row.
        /// </summary>
        DataRow mPreferencesRow;
        private bool mIgnorBootpRequest;

        // Constructor
        public BootpServer(DatabaseActions dbAction)
        {
            mDatabaseActions = dbAction;
            mRunBootpServer = true;
            mRequestReceived = false;
            // Default true: requests from MACs missing from the database are dropped without a
            // progress report.
            mFilterAllRequests = true;
            mMachineName = Environment.MachineName;

            mPreferencesRow = mDatabaseActions.mPrefDataView.Table.Rows[0];
            mIgnorBootpRequest = false;
        }

        // Public Methods:
        public bool runBootpServer
        {
            // Clearing this ends Start's wait loop and main loop and closes the socket within
            // about 100 ms, and makes any later ReceiveCallback do nothing.
            get { return mRunBootpServer; }
            set { mRunBootpServer = value; }
        }
        public bool filterAllRequests
        {
            get { return mFilterAllRequests; }
            set { mFilterAllRequests = value; }
        }
        /// <summary>
        /// When true, BOOTREQUEST packets are still received but get no reply and no report; Start
        /// resets it to false.
        /// </summary>
        public bool ignorBootpRequest
        {
            get { return mIgnorBootpRequest; }
            set { mIgnorBootpRequest = value; }
        }

        /// This Method starts the Bootp Server
        public void Start(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Both flags are reset here so that starting again after a stop serves requests again.
            mRunBootpServer = true;
            mIgnorBootpRequest = false;

            try
            {
                Thread.CurrentThread.Name = "BootpServer";

                // Port 67 is the standard BOOTP server port; binding fails with SocketException if
                // another socket holds it, which lands in the catch below.
                IPEndPoint udpIpEndPoint = new IPEndPoint(IPAddress.Any, 67);
                UdpClient udpClient = new UdpClient(udpIpEndPoint);

                worker.ReportProgress(0, new BootpSocketStatus("Bootp socket ok", true));

                UdpState udpState = new UdpState(udpClient, udpIpEndPoint, worker, e);

                // Main Bootp server loop:
                while (mRunBootpServer)
                {
                    // Only one receive is outstanding at a time: the next BeginReceive is issued
                    // only after the callback sets mRequestReceived.
                    udpClient.BeginReceive(new AsyncCallback(ReceiveCallback), udpState);

                    // Wait for receive:
                    while (!mRequestReceived && mRunBootpServer)
                    {
                        Thread.Sleep(100);
                    }

                    // Cleared before looping so the next wait blocks until the next callback.
                    mRequestReceived = false;
                }

                udpClient.Close();
            }
            catch (SocketException)
            {
                worker.ReportProgress(0, new BootpSocketStatus("The ZalviRel encountered a problem while trying to use port 67 (Bootp) on this machine.", false));
            }
        }

        public void ReceiveCallback(IAsyncResult ar)
        {
            // After a stop the callback handles nothing and leaves mRequestReceived unset.
            if (mRunBootpServer)
            {
                UdpClient udpClient = ((UdpState)(ar.AsyncState)).mUdpClient;
                IPEndPoint ipEndPoint = ((UdpState)(ar.AsyncState)).mIpEndPoint;
                BackgroundWorker worker = ((UdpState)(ar.AsyncState)).mBackgroundWorker;

                // EndReceive fills ipEndPoint with the sender, but replies go to broadcast, the
                // relay or ciaddr as chosen in HandleBootpRequestPacket, not to this endpoint.
                byte[] receiveBytes = udpClient.EndReceive(ar, ref ipEndPoint);

                // check that the packet is a valid Bootp packet:
                if (receiveBytes.Length >= MIN_PACKET_LENGTH)
                {
                    RawBootpPacket bootpPacket = DeserializeMsg<RawBootpPacket>(receiveBytes);

                    BootpAlgorithm(bootpPacket, udpClient, worker);
                }

                // Set even for skipped short datagrams so Start issues the next receive.
                mRequestReceived = true;
            }
        }

        private void BootpAlgorithm(RawBootpPacket bootpPacket, UdpClient udpClient, BackgroundWorker backgroundWorker)
        {
            //-------------------------------------------------------
            //  BOOTP SERVER ACTION:
            //-------------------------------------------------------
            switch (bootpPacket.op)
            {
                // Only BOOTREQUEST is answered; replies and unknown op codes are ignored.
                case (byte)BootpPacketOpCode.BOOTREQUEST:

                    if (!mIgnorBootpRequest)
                    {
                        HandleBootpRequestPacket(bootpPacket, udpClient, backgroundWorker);
                    }

                    break;

                default:

                    break;
            }
        }



        /// <summary>
        /// Rewrites the request into a reply in place, so xid, chaddr and other untouched fields
        /// are echoed back to the client. Requests naming another server in sname are dropped
        /// silently; otherwise the MAC decides between a reply for an active client, a
        /// ClientDisabled report, or, for unknown MACs, a ClientNotFound report only when filtering
        /// is off.
        /// </summary>
        private unsafe void HandleBootpRequestPacket(RawBootpPacket bootpPacket, UdpClient udpClient, BackgroundWorker backgroundWorker)
        {
            // Send to broadcast:
            string ipTo = IPAddress.Broadcast.ToString();

            // Bootp server messanger packet:
            BootpServerMonitorMessage messanger = new BootpServerMonitorMessage();

            // Bootp new client flag:
            bool newClient = false;

            // -------------------------------------------------
            //  Check that the server name in the request
            //  is empty or is the name of our machine:
            // -------------------------------------------------
            byte[] sname = new byte[SNAME_LENGTH];
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(bootpPacket.sname), sname, 0, SNAME_LENGTH);
            string reqServerName = Encoding.UTF8.GetString(sname);

            // An all-zero sname decodes to NUL characters, so trimming them yields an empty string
            // for a request that names no server.
            string strReqServerName = reqServerName.TrimEnd('\0');

            if (strReqServerName.Equals(string.Empty) == true || strReqServerName.Equals(mMachineName, StringComparison.OrdinalIgnoreCase) == true)
            {
                if (strReqServerName.Equals(string.Empty) == true)
                {
                    // The request's sname was all zero, so the name written here stays
                    // NUL-terminated unless it fills all 64 bytes; Convert.ToByte throws
                    // OverflowException for a character above 255.
                    char[] temp = mMachineName.ToLower().ToCharArray();

                    for (int i = 0; i < temp.Length && i < SNAME_LENGTH; i++)
                    {
                        bootpPacket.sname[i] = Convert.ToByte(temp[i]);
                    }
                }

                // Get the client mac:
                byte macLen = bootpPacket.hlen;
                // hlen gives how many chaddr bytes form the MAC; for Ethernet, 6 bytes become a
                // string such as "00-90-8F-33-44-56".
                byte[] cHadder = new byte[macLen];
                System.Runtime.InteropServices.Marshal.Copy(new IntPtr(bootpPacket.chaddr), cHadder, 0, macLen);
                string chaddr = BitConverter.ToString(cHadder);

                messanger.clientMac = chaddr;

                if (chaddr.Equals(DEFAULT_MAC, StringComparison.OrdinalIgnoreCase) == true)
                {
                    newClient = true;
                }

                // Null from the database lookup means the MAC is unknown.
                DataRow row = LookUpClient(chaddr);

                if (row != null)
                {
                    if ((bool)row[(int)ClientColumnOrder.IsActive] == true)
                    {
                        // -------------------------------------------------
                        //  Answer the Bootp request:
                        // -------------------------------------------------

                        // Look up if the request has a new IP,
                        // If the request has IP  = 0.0.0.0,
                        // Send it the client IP specified in database.

                        // -------------------------------------------------
                        //  Get the client assigned IP address:
                        // -------------------------------------------------
                        byte[] reqClientIp = new byte[CIADDR_LENGTH];
                        System.Runtime.InteropServices.Marshal.Copy(new IntPtr(bootpPacket.ciaddr), reqClientIp, 0, CIADDR_LENGTH);
                        // An IPAddress built from a 4-byte array is IPv4, so an unset ciaddr
                        // prints as 0.0.0.0.
                        IPAddress ipClientAddress = new IPAddress(reqClientIp);
                        string strClientIpAddress = ipClientAddress.ToString();

                        string strData_IpAssigned = (string)row[(int)ClientColumnOrder.ClientIp];

                        // -------------------------------------------------
                        //  Check if the new Ip is 0.0.0.0 (client has
                        //  no new Ip request):
                        // -------------------------------------------------
                        if (strClientIpAddress.Equals(EMPTY_IP_FILED) == true)
                        {
                            // Client without an address: yiaddr gets the database IP and the reply
                            // is broadcast, unless giaddr names a relay agent, which then receives
                            // it.
                            messanger.clientIpAddress = strData_IpAssigned;

                            // The client has no new Ip specific request:
                            // Send back the new Ip we have in our database:
                            StrIpToBytePointerIp(strData_IpAssigned, bootpPacket.yiaddr);

                            // Send back the relay Ip if any:
                            byte[] relayIp = new byte[GIADDR_LENGTH];
                            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(bootpPacket.giaddr), relayIp, 0, GIADDR_LENGTH);

                            string strRelayIp = new IPAddress(relayIp).ToString();

                            if (strRelayIp.Equals(EMPTY_IP_FILED) == false)
                            {
                                ipTo = strRelayIp;
                            }
                        }
                        else
                        {
                            // Client already has an address: yiaddr is left as received and the
                            // reply is sent straight to ciaddr.
                            messanger.clientIpAddress = strClientIpAddress;
                            ipTo = strClientIpAddress;
                        }

                        // -------------------------------------------------
                        //  Copy Boot File:
                        // -------------------------------------------------
                        string strBootFile = (string)row[(int)ClientColumnOrder.BootFile];
                        // Example: BootFile "app.bin", FlashBurn true and IniFile "cfg.ini" give
                        // "app.bin -fb; cfg.ini"; an empty BootFile gives just "cfg.ini", with no
                        // -fb.
                        if (strBootFile.Equals(string.Empty) == false && (bool)row[(int)ClientColumnOrder.FlashBurn] == true)
                        {
                            strBootFile += " -fb";
                        }

                        string strIniFile = (string)row[(int)ClientColumnOrder.IniFile];
                        if (strIniFile.Equals(string.Empty) == false)
                        {
                            if (strBootFile.Equals(string.Empty) == false)
                            {
                                strBootFile += "; " + strIniFile;
                            }
                            else
                            {
                                strBootFile = strIniFile;
                            }
                        }

                        // The file field is zeroed first so a shorter name leaves no bytes from
                        // the request; names longer than 128 characters are cut off and then have
                        // no terminator.
                        for (int i = 0; i < FILE_LENGTH; i++)
                        {
                            bootpPacket.file[i] = 0;
                        }

                        char[] temp2 = strBootFile.ToCharArray();

                        for (int i = 0; i < temp2.Length && i < FILE_LENGTH; i++)
                        {
                            bootpPacket.file[i] = Convert.ToByte(temp2[i]);
                        }

                        // -------------------------------------------------
                        //  Copy Vendor:
                        //  The client vendor specific information.
                        // -------------------------------------------------
                        for (int i = 0; i < VEND_LENGTH; i++)
                        {
                            // The vendor area is rebuilt from scratch and index counts bytes
                            // written: 4-byte cookie, subnet 6, gateway 6, optional new MAC 5,
                            // specific information 6 and end tag 1, at most 28 of the 64 bytes.
                            bootpPacket.vend[i] = 0x00;
                        }

                        int index = 0;

                        byte[] tempVend = new byte[VEND_LENGTH];
                        System.Runtime.InteropServices.Marshal.Copy(new IntPtr(bootpPacket.vend), tempVend, 0, VEND_LENGTH);

                        //-------------------------------------------------
                        // Add Subnet Mask: (VEND_SUBNET_MASK_TAG)
                        //-------------------------------------------------
                        // 255.255.255.255 + vendTag (VEND_SUBNET_MASK_TAG)
                        // and vendType (4):
                        byte[] subnetMaskVendor = new byte[(4 * sizeof(byte)) + ((sizeof(byte) * 2))];

                        // Subnet Mask vendor tag = 1:
                        subnetMaskVendor[0] = VEND_SUBNET_MASK_TAG;

                        // Subnet Mask vendor type = 4:
                        subnetMaskVendor[1] = 4;

                        // Convert string to byte array:
                        string strSubnetMaskVendTag = (string)row[(int)ClientColumnOrder.Subnet];
                        // Writes the four mask octets at offsets 2 to 5, after tag and length; an
                        // empty Subnet value leaves them zero.
                        StrIpToByteArrayIp(strSubnetMaskVendTag, subnetMaskVendor, 2);

                        // Add VendorClass to Vend Filed:
                        bootpPacket.vend[index++] = 0x63;
                        // These four bytes, starting with the 0x63 above, are the standard BOOTP
                        // vendor magic cookie telling the client that the area holds tagged
                        // options.
                        bootpPacket.vend[index++] = 0x82;
                        bootpPacket.vend[index++] = 0x53;
                        bootpPacket.vend[index++] = 0x63;
                        for (int i = 0; i < subnetMaskVendor.Length; i++)
                        {
                            bootpPacket.vend[index++] = subnetMaskVendor[i];
                        }

                        //-------------------------------------------------
                        // Add Gateway: (VEND_GATEWAY_TAG)
                        //-------------------------------------------------
                        // 255.255.255.255 + vendTag (VEND_GATEWAY_TAG)
                        // and vendType (4):
                        byte[] gatewayVendor = new byte[(4 * sizeof(byte)) + ((sizeof(byte) * 2))];

                        // Gateway vendor tag = 3:
                        gatewayVendor[0] = VEND_GATEWAY_TAG;

                        // Gateway vendor type = 4:
                        gatewayVendor[1] = 4;

                        // Convert string to byte array:
                        string strGatewayVendTag = (string)row[(int)ClientColumnOrder.Gateway];
                        // Same layout as the subnet option: tag, length 4, then the gateway
                        // octets, left zero when the Gateway value is empty.
                        StrIpToByteArrayIp(strGatewayVendTag, gatewayVendor, 2);

                        for (int i = 0; i < gatewayVendor.Length; i++)
                        {
                            bootpPacket.vend[index++] = gatewayVendor[i];
                        }

                        //-------------------------------------------------
                        // Check if the client is in burning/new mode
                        //-------------------------------------------------
                        if (newClient == true)
                        {
                            // Only clients that arrived with DEFAULT_MAC get this option, and only
                            // when ClientNewMac is set.
                            string strNewMac = (string)row[(int)ClientColumnOrder.ClientNewMac];

                            if (strNewMac.Equals(string.Empty) == false)
                            {
                                // Yes the Mac he will receive isn't the one he has:
                                // VEND_PRIVATE_NEW_MAC_TAG + vendType(3) + 3 bytes from mac:
                                string[] macByteArray = strNewMac.Split('-');

                                bootpPacket.vend[index++] = VEND_PRIVATE_NEW_MAC_TAG;
                                bootpPacket.vend[index++] = 3;
                                // Sends the last three octets of the new MAC parsed as hex:
                                // "00-90-8F-12-34-56" gives 0x12, 0x34, 0x56. The value needs at
                                // least six dash-separated parts, or indexing throws.
                                bootpPacket.vend[index++] = (byte)int.Parse(macByteArray[3], System.Globalization.NumberStyles.HexNumber);
                                bootpPacket.vend[index++] = (byte)int.Parse(macByteArray[4], System.Globalization.NumberStyles.HexNumber);
                                bootpPacket.vend[index++] = (byte)int.Parse(macByteArray[5], System.Globalization.NumberStyles.HexNumber);
                            }
                        }

                        //-------------------------------------------------
                        // Add Specific: (VEND_SPESIFIC_INFORMATION_TAG)
                        //-------------------------------------------------
                        bootpPacket.vend[index++] = VEND_SPESIFIC_INFORMATION_TAG;
                        // Length 4 followed by four fixed data bytes, then the end tag closing the
                        // option list.
                        bootpPacket.vend[index++] = 0x04;
                        bootpPacket.vend[index++] = 0x41;
                        bootpPacket.vend[index++] = 0x55;
                        bootpPacket.vend[index++] = 0x44;
                        bootpPacket.vend[index++] = 0x43;
                        bootpPacket.vend[index++] = VEND_END_TAG;


                        // -------------------------------------------------
                        //  Copy Tftp server IP address:
                        //  The client the Tftp IP server to get its
                        //  files.
                        // -------------------------------------------------
                        string strTftpServer = (string)row[(int)ClientColumnOrder.TftpServerIp];
                        // siaddr tells the client which TFTP server to fetch the file names above
                        // from; an empty value leaves the field as received.
                        StrIpToBytePointerIp(strTftpServer, bootpPacket.siaddr);

                        // Set the packet to Bootp reply:
                        bootpPacket.op = (byte)BootpPacketOpCode.BOOTREPLY;

                        // Send log message:
                        messanger.clientName = (string)row[(int)ClientColumnOrder.ClientName];
                        // The report goes out before the reply is sent, so the monitor shows the
                        // client even if the send throws.
                        messanger.clientStatus = BootpClientStatus.ClientFound;

                        backgroundWorker.ReportProgress(0, messanger);

                        // Serialize Answer back:
                        byte[] answer = SerializeMessage<RawBootpPacket>(bootpPacket);

                        // Answer back:
                        udpClient.Send(answer, answer.Length, ipTo, 68);

                    }
                    else
                    {
                        // Update the client name and client status column:
                        messanger.clientName = string.Empty;
                        messanger.clientIpAddress = string.Empty;
                        messanger.clientStatus = BootpClientStatus.ClientDisabled;

                        backgroundWorker.ReportProgress(0, messanger);
                    }

                }
                else
                {
                    // Unknown MACs are reported only when filterAllRequests is false; otherwise
                    // they are dropped silently.
                    if (mFilterAllRequests == false)
                    {
                        // Update the client name and client status column:
                        messanger.clientName = string.Empty;
                        messanger.clientIpAddress = string.Empty;
                        messanger.clientStatus = BootpClientStatus.ClientNotFound;

                        backgroundWorker.ReportProgress(0, messanger);
                    }
                }
            }
        }

        private void StrIpToByteArrayIp(string ipAddress, byte[] byteArray, int index)
        {
            // An empty address, as StrIpToBytePointerIp takes it, leaves the four bytes at zero.
            if (ipAddress.Equals(string.Empty) == true)
                return;

            string[] ip = ipAddress.Split('.');

            int j = index;
            for (int i = 0; i < ip.Length; i++)
            {
                byteArray[j] = byte.Parse(ip[i]);
                j++;
            }
        }

        /// <summary>
        /// Same parse as StrIpToByteArrayIp but into a fixed packet field through a pointer; empty
        /// input leaves the field as received.
        /// </summary>
        private unsafe void StrIpToBytePointerIp(string ipAddress, byte* p)
        {
            if (ipAddress.Equals(string.Empty) == false)
            {
                string[] ip = ipAddress.Split('.');

                for (int j = 0; j < ip.Length; j++)
                {
                    p[j] = byte.Parse(ip[j]);
                }
            }
        }

        /// <summary>
        /// Matches on the BitConverter form of the MAC; the returned row is read by
        /// ClientColumnOrder index.
        /// </summary>
        private DataRow LookUpClient(string chaddr)
        {
            return mDatabaseActions.SelectByMac(chaddr);
        }

        // Deserialize/////////////////////////////////////////////
        public T DeserializeMsg<T>(Byte[] data) where T : struct
        {
            // Copies the first Marshal.SizeOf(T) bytes of data into unmanaged memory and marshals
            // them into a T; data must hold at least that many bytes, which ReceiveCallback checks
            // against MIN_PACKET_LENGTH.
            Int32 objectSize = Marshal.SizeOf(typeof(T));
            IntPtr buff = Marshal.AllocHGlobal(objectSize);
            Marshal.Copy(data, 0, buff, objectSize);
            T retStruct = (T)Marshal.PtrToStructure(buff, typeof(T));
            Marshal.FreeHGlobal(buff);
            return retStruct;
        }

        // Serialize///////////////////////////////////////////////
        public Byte[] SerializeMessage<T>(T msg) where T : struct
        {
            // Reverse of DeserializeMsg: marshals msg into unmanaged memory and copies exactly
            // Marshal.SizeOf(T) bytes out, 300 for RawBootpPacket.
            Int32 objectSize = Marshal.SizeOf(typeof(T));
            Byte[] bytes = new Byte[objectSize];
            IntPtr buff = Marshal.AllocHGlobal(objectSize);
            Marshal.StructureToPtr(msg, buff, true);
            Marshal.Copy(buff, bytes, 0, objectSize);
            Marshal.FreeHGlobal(buff);
            return bytes;
        }
    }
}
