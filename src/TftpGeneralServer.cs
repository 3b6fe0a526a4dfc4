/*
 * Listens for TFTP read requests on UDP port 69 of one address and reports each one through the
 * BackgroundWorker's ReportProgress. The report carries the requested file joined to the
 * preferences' directory and the sender's endpoint. StartListen posts one BeginReceive, then polls
 * mRequestReceived every 100 ms until ReceiveCallback, running on another thread, sets it. Only
 * then is the next receive posted, so at most one receive is pending at a time. A SocketException,
 * such as port 69 already being taken, ends the loop and is reported as a
 * TftpGeneralServerSocketError.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZalviRel
{
    /// <summary>
    /// The general TFTP server: listens on port 69 of the TFTP server IP and reports each read
    /// request to the monitor, which hands it to its own TftpPrivateServer.
    /// </summary>
    public class TftpGeneralServer
    {
        private const int TFTP_PORT = 69;
        private const int OPCODE_LENGTH = 2;    // bytes

        private IPAddress mTftpServerIp;
        private DataRow mPreferencesRow;
        /// <summary>
        /// The only hand-off between the receive callback and the StartListen loop: ReceiveCallback
        /// sets it and the loop clears it.
        /// </summary>
        private bool mRequestReceived;

        // Constructor
        public TftpGeneralServer(IPAddress tftpServerIP, DataRow preferencesRow)
        {
            mTftpServerIp = tftpServerIP;
            mPreferencesRow = preferencesRow;
            mRequestReceived = false;
        }

        /// This Method starts the general Tftp Server
        public void StartListen(BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {
                Thread.CurrentThread.Name = "TftpGeneralServer";

                IPEndPoint udpIpEndPoint = new IPEndPoint(mTftpServerIp, TFTP_PORT);
                // Binding here is where a port already in use throws the SocketException caught
                // below.
                UdpClient udpClient = new UdpClient(udpIpEndPoint);

                UdpState udpState = new UdpState(udpClient, udpIpEndPoint, worker, e);

                // Main Tftp server loop:
                while (true)
                {
                    // The state object carries the socket and the worker, so the callback can end
                    // the receive and report progress.
                    udpClient.BeginReceive(new AsyncCallback(ReceiveCallback), udpState);

                    // Wait for receive:
                    while (!mRequestReceived)
                    {
                        Thread.Sleep(100);
                    }

                    // Cleared before the next BeginReceive, so the inner loop waits for that new
                    // datagram and not the one already handled.
                    mRequestReceived = false;
                }
            }
            catch (SocketException se)
            {
                worker.ReportProgress(0, new TftpGeneralServerSocketError("The ZalviRel encountered a problem while trying to use port 69 (TFTP) on this machine.", se));
            }
        }

        public void ReceiveCallback(IAsyncResult ar)
        {
            UdpState udpState = (UdpState)ar.AsyncState;
            // Starts as the server's own endpoint; EndReceive replaces it with the sender's
            // address and port.
            IPEndPoint clientIpEndPoint = udpState.mIpEndPoint;

            byte[] receiveBytes = udpState.mUdpClient.EndReceive(ar, ref clientIpEndPoint);

            // A read request is: opcode, file name, 0, mode, 0
            if (receiveBytes.Length > OPCODE_LENGTH && (TftpOpcodes)(receiveBytes[0] * 256 + receiveBytes[1]) == TftpOpcodes.TFTP_RRQ)
            {
                // The name ends at the first zero byte after the opcode. For example, 00 01 66 77
                // 00 gives nameEnd 4 and a 2-byte name. Without a zero byte, the rest of the
                // packet is taken as the name.
                int nameEnd = Array.IndexOf(receiveBytes, (byte)0, OPCODE_LENGTH);
                if (nameEnd < 0)
                {
                    nameEnd = receiveBytes.Length;
                }
                string fileName = Encoding.ASCII.GetString(receiveBytes, OPCODE_LENGTH, nameEnd - OPCODE_LENGTH);
                string fullFilePath = Path.Combine(mPreferencesRow[(int)PreferenceColumnOrder.DirectoryPath].ToString(), fileName);

                udpState.mBackgroundWorker.ReportProgress(0, new TftpGeneralServerMonitorMessage(fullFilePath, TftpClientStatus.Waiting, clientIpEndPoint));
            }

            // Set for every datagram, read request or not, so the loop always goes on to post the
            // next receive.
            mRequestReceived = true;
        }
    }
}
