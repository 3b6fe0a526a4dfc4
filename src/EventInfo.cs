using System.Net;            // For IPAddress, IPEndPoint
using System.Net.Sockets;    // For Socket

namespace ZalviRel
{
    /// <summary>
    /// A struct containing information about
    /// whether the Bootp server socket is valid.
    /// </summary>
    // ---------------------------------------------------------------------------
    public struct BootpSocketStatus
    {
        public bool   socketStatus;     // True = valid socket
        public string message;          // Good/Bad socket message

        public BootpSocketStatus(string msg, bool status)
        {
            this.message      = msg;
            this.socketStatus = status;
        }
    }

    /// <summary>
    /// A struct containing information about a general purpose
    /// tftp server status message.
    /// </summary>
    // ---------------------------------------------------------------------------
    public struct TftpGeneralServerMonitorMessage
    {
        public string        clientFileName;
        public TftpClientStatus clientStatus;
        public IPEndPoint    clientIpEndPoint;

        public TftpGeneralServerMonitorMessage(string         fileName,
                                               TftpClientStatus status,
                                               IPEndPoint     ipEndPoint)
        {
            this.clientFileName   = fileName;
            this.clientStatus     = status;
            this.clientIpEndPoint = ipEndPoint;
        }
    }

    /// <summary>
    /// A struct containing information about a private instance
    /// of a general purpose tftp server status message.
    /// </summary>
    // ---------------------------------------------------------------------------
    public struct TftpPrivateServerMonitorMessage
    {
        public TftpClientStatus clientStatus;
        public int              clientId;

        public TftpPrivateServerMonitorMessage(TftpClientStatus status,
                                               int              id)
        {
            this.clientStatus = status;
            this.clientId     = id;
        }
    }

    /// <summary>
    /// A struct containing information about a client connected to
    /// General Purpose tftp Server.
    /// </summary>
    // ---------------------------------------------------------------------------
    public struct TftpClientInfo
    {
        public int           clientId;           // Id key for clientMonitors Array
        public string        clientFileName;     // Name of transfer file
        public IPEndPoint    clientIpEndPoint;   // Ip address and port

        public TftpClientInfo(int id, string fileName, IPEndPoint ipEndPoint)
        {
            this.clientId         = id;
            this.clientFileName   = fileName;
            this.clientIpEndPoint = ipEndPoint;
        }
    }

    /// <summary>
    /// A struct containing socket error information for the general purpose
    /// tftp server.
    /// </summary>
    // ---------------------------------------------------------------------------
    public struct TftpGeneralServerSocketError
    {
        public string          errorMessage;
        public SocketException socketExceptionObject;
        public TftpGeneralServerSocketError(string errMsg, SocketException se)
        {
            this.errorMessage          = errMsg;
            this.socketExceptionObject = se;
        }
    }

    /// <summary>
    /// A struct containing information about
    /// the reset needed by a client.
    /// </summary>
    // ---------------------------------------------------------------------------
    public struct TpncpResetInfo
    {
        public string hostIp;           // IP address of reset host
        public string clientIp;         // IP address of client needing reset
        public string fromVersion;      // Version of code to be replaced
        public string toVersion;        // Version of code after the reset
    
        public TpncpResetInfo(string serverIp, string resetIp,
                              string fVersion, string tVersion)
        {
            this.hostIp        = serverIp;
            this.clientIp      = resetIp;
            this.fromVersion   = fVersion;
            this.toVersion     = tVersion;
        }
    }
}
