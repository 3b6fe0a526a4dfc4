using System.Net;
using System.Net.Sockets;
using System.ComponentModel;

namespace ZalviRel
{
    public class UdpState
    {
        public UdpClient mUdpClient;
        public IPEndPoint mIpEndPoint;
        public BackgroundWorker mBackgroundWorker;
        public DoWorkEventArgs mDoWorkEventArgs;

        public UdpState(UdpClient udpClient, IPEndPoint ip, BackgroundWorker backgroundWorker, DoWorkEventArgs doWorkEventArgs)
        {
            mUdpClient = udpClient;
            mIpEndPoint = ip;
            mBackgroundWorker = backgroundWorker;
            mDoWorkEventArgs = doWorkEventArgs;
        }
    }
}
