using System.Net.Sockets;
using System.Net;
using System.ComponentModel;

namespace ZalviRel
{
    /// <summary>
    /// This class contain Udp communication parameters
    /// UDP socket, IP end point, background worker and args
    /// of do work event.
    /// </summary>
    internal class UdpState
    {
        public UdpClient mUdpClient;
        public IPEndPoint mIpEndPoint;
        public BackgroundWorker mBackgroundWorker;
        public DoWorkEventArgs mDoWorkEventArgs;

        /// <summary>
        /// Constructor - requires UDP socket, IP end point, background worker and do work event.
        /// </summary>
        /// <param name="udpClient">UDP socket</param>
        /// <param name="ipEndPoint">IP end point</param>
        /// <param name="backgroundWorker">Background worker</param>
        /// <param name="doWorkEventArgs">Do work event</param>
        public UdpState(UdpClient udpClient, IPEndPoint ipEndPoint,
            BackgroundWorker backgroundWorker, DoWorkEventArgs doWorkEventArgs)
        {
            mUdpClient = udpClient;
            mIpEndPoint = ipEndPoint;
            mBackgroundWorker = backgroundWorker;
            mDoWorkEventArgs = doWorkEventArgs;
        }
    }
}
