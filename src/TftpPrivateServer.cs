using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Diagnostics;

namespace ZalviRel
{
    internal class TftpPrivateServer
    {
        IPEndPoint mClientIpEndPoint;
        bool mListen;
        UdpClient mPrivateServerUdpClient;
        string mFullFilePath;
        int mId;
        int mTimeOut;
        int mNumberOfRetransmissions;
        Stream mCurrentReadStream;
        BinaryReader mReadStreamReader;
        long mCurrentBlock;
        ushort mBlockCounter;
        BackgroundWorker mBackgroundWorker;
        int mLastBlockLength;
        int mRetransimissionsCounter;
        int mProgressPercentage;
        bool mSendFlag;
        DataRow mPreferencesRow;

        #region Public properties
        public IPEndPoint clientIpEndPoint
        {
            get { return mClientIpEndPoint; }
            set { mClientIpEndPoint = value; }
        }
        public bool listen
        {
            get { return mListen; }
            set { mListen = value; }
        }
        public UdpClient privateServerUdpClient
        {
            get { return mPrivateServerUdpClient; }
            set { mPrivateServerUdpClient = value; }
        }
        public string fullFilePath
        {
            get { return mFullFilePath; }
            set { mFullFilePath = value; }
        }
        public int id
        {
            get { return mId; }
            set { mId = value; }
        }
        #endregion

        public TftpPrivateServer(BackgroundWorker worker, TftpClientInfo clientInfo, DataRow preferencesRow)
        {
            mListen = true;
            mPreferencesRow = preferencesRow;

            //*** use local IP address from the database ***
            IPAddress localAddress = IPAddress.Parse(mPreferencesRow[(int)PreferenceColumnOrder.DefaultTftpServerIp].ToString());
            IPEndPoint localEndPoint = new IPEndPoint(localAddress, 0);
            mPrivateServerUdpClient = new UdpClient(localEndPoint);
             
            mClientIpEndPoint = clientInfo.clientIpEndPoint;
            mFullFilePath = clientInfo.clientFileName;
            mId = clientInfo.clientId;
            mTimeOut = int.Parse(mPreferencesRow[(int)PreferenceColumnOrder.Timeout].ToString());
            mNumberOfRetransmissions = int.Parse(mPreferencesRow[(int)PreferenceColumnOrder.MaxRetransmissions].ToString());
            mCurrentReadStream = null;
            mReadStreamReader = null;
            mBackgroundWorker = worker;
            mLastBlockLength = 0;
            mRetransimissionsCounter = 0;
            mProgressPercentage = -1;
            mSendFlag = true;

            string eventLogName = "Application";
            string eventLogSourceName = "ZalviRel";

            if (!EventLog.SourceExists(eventLogSourceName))
            {
                // Create the source, if it does not already exist.
                EventLog.CreateEventSource(eventLogSourceName, eventLogName);
            }
        }

        /// <summary>
        /// Starts to handle the TFTP packages from the client.
        /// Checks whether the file exist, sends appropriate error code if not
        /// or starts the loop that handles the packets.
        /// </summary>
        public void Start()
        {
            //*** Change thread name which helps for debug ***
            Thread.CurrentThread.Name = "TftpPrivateServer: " + mId;

            try
            {
                if (File.Exists(mFullFilePath))
                {
                    FileStream readStream = File.OpenRead(mFullFilePath);

                    if (readStream != null)
                    {
                        if (mCurrentReadStream != null)
                        {
                            mCurrentReadStream.Close();
                        }

                        mCurrentReadStream = readStream;
                        mReadStreamReader = new BinaryReader(mCurrentReadStream);
                        mCurrentBlock = 1;
                        mBlockCounter = 1;
                        mRetransimissionsCounter = 0;

                        //*** Start loop to read and write UDP packages***
                        HandlePackets();

                        mCurrentReadStream.Close();
                    }
                }
                else
                {
                    TftpPrivateServerMonitorMessage monitorMessage = new TftpPrivateServerMonitorMessage(TftpClientStatus.FileNotFound, mId);
                    mBackgroundWorker.ReportProgress(-1, monitorMessage);
                    SendFileNotFoundError();
                }
            }
            catch
            {
                TftpPrivateServerMonitorMessage monitorMessage = new TftpPrivateServerMonitorMessage(TftpClientStatus.Error, mId);
                mBackgroundWorker.ReportProgress(-1, monitorMessage);
            }
        }

        /// <summary>
        /// Sends error code, 5, followed by error message and null termination.
        /// </summary>
        private void SendFileNotFoundError()
        {
            string firmwareNameInvalidMessage = "No such file or directory\n";

            char[] msgChar = firmwareNameInvalidMessage.ToCharArray();
            byte[] msgByte = new byte[msgChar.Length + 5];

            // Load the byte array that holds the TFTP command.
            // The first two bytes are the TFTP Error Code (i.e. 00 05 00 00).
            // The bytes after the Error Code request are the error message followed by 00
            msgByte[0] = 0;
            msgByte[1] = (byte)TftpOpcodes.TFTP_ERROR;
            msgByte[2] = 0;
            msgByte[3] = 0;

            for (int i = 0; i < msgChar.Length; i++)
            {
                msgByte[i + 4] = Convert.ToByte(msgChar[i]);
            }

            msgByte[msgChar.Length + 4] = 0;

            mPrivateServerUdpClient.Send(msgByte, msgChar.Length + 5, mClientIpEndPoint);
        }

        /// <summary>
        /// Wait for ACK packages.
        /// Checks the packet OPCODE - ACK, error or ignore other packets.
        /// In case of error packet or time out send retransimission.
        /// In case the retransmission counter get to the limit, report and do not retransmit anymore.
        /// Once the whole file was transmitted, report completion and end current server.
        /// </summary>
        private void HandlePackets()
        {
            do
            {
                try
                {
                    // *** Retransimit up to the defined limit ***
                    if (mRetransimissionsCounter < mNumberOfRetransmissions)
                    {
                        if (mSendFlag)
                        {
                            // *** Send the stream ***
                            SendStream();
                        }

                        mSendFlag = true;

                        //*** Use the defined time out from the database ***
                        // *** Set ReceiveTimeout and wait for incoming packets, that ReceiveTimeout specifies.
                        mPrivateServerUdpClient.Client.ReceiveTimeout = mTimeOut;
                        IPEndPoint senderIpEndPoint = null;
                        byte[] data = mPrivateServerUdpClient.Receive(ref senderIpEndPoint);

                        // *** Get package OPCODE; a packet from any other end point is ignored ***
                        TftpOpcodes packetOpcode = TftpOpcodes.TFTP_BAD_PACKET;
                        if (data.Length >= 2 && senderIpEndPoint.Equals(mClientIpEndPoint))
                        {
                            packetOpcode = (TftpOpcodes)(data[0] * 256 + data[1]);
                        }

                        // *** Handle packet accordin to OPCODE ***
                        switch (packetOpcode)
                        {
                            case TftpOpcodes.TFTP_ACK:
                                HandleAck(data);
                                break;
                            case TftpOpcodes.TFTP_ERROR:
                                mRetransimissionsCounter++;
                                break;
                            default:
                                mSendFlag = false;
                                break;
                        }
                    }

                    // *** Report retransmissions failed and end loop ***
                    else
                    {
                        TftpPrivateServerMonitorMessage monitorMessage = new TftpPrivateServerMonitorMessage(TftpClientStatus.RetransmissionsFailed, mId);
                        mBackgroundWorker.ReportProgress(-1, monitorMessage);
                        break;
                    }
                }
                catch (SocketException ex)
                {
                    // *** In case of time-out try to retransmit ***
                    if (ex.SocketErrorCode == SocketError.TimedOut)
                    {
                        mRetransimissionsCounter++;
                    }
                    else // *** In case of other socket error, report and stop ***
                    {
                        TftpPrivateServerMonitorMessage monitorMessage = new TftpPrivateServerMonitorMessage(TftpClientStatus.SocketError, mId);
                        mBackgroundWorker.ReportProgress(-1, monitorMessage);
                        mListen = false;
                    }
                }
                catch
                {
                    TftpPrivateServerMonitorMessage monitorMessage = new TftpPrivateServerMonitorMessage(TftpClientStatus.Error, mId);
                    mBackgroundWorker.ReportProgress(-1, monitorMessage);
                    mListen = false;
                }
            }
            while (mListen);
        }

        /// <summary>
        /// Handling ACK
        /// If ACK is with the correct BLOCK number, send the next 512 bytes block.
        /// Once there are no more bytes left (length of last block is smaller than 512), send last block and
        /// end current server.
        /// In case of ACK with the last block number (re-acknoledge), repeat sending the previous block again.
        /// The correct block numbers help to controll the progress bar smoothly.
        /// </summary>
        /// <param name="data">Received ACK packet</param>
        private void HandleAck(byte[] data)
        {
            // *** Get ACK block number ***
            int ackBlockNumber = data[2] * 256 + data[3];

            // *** Normal case, ACK as expected to a block ***
            if (ackBlockNumber == mBlockCounter)
            {
                mRetransimissionsCounter = 0;
                // *** If this was not the last block ***
                if (mLastBlockLength == 4 + 512)
                {
                    int progressPercentage = GetProgressPercentage();

                    if (progressPercentage != mProgressPercentage)
                    {
                        TftpPrivateServerMonitorMessage monitorMessage = new TftpPrivateServerMonitorMessage(TftpClientStatus.Loading, mId);
                        mBackgroundWorker.ReportProgress(progressPercentage, monitorMessage);
                        mProgressPercentage = progressPercentage;
                    }

                    // *** Move to the next block (512 bytes) ***
                    mCurrentBlock++;
                    mBlockCounter++;
                }
                else
                {
                    TftpPrivateServerMonitorMessage monitorMessage = new TftpPrivateServerMonitorMessage(TftpClientStatus.Finished, mId);
                    mBackgroundWorker.ReportProgress(100, monitorMessage);
                    mListen = false;
                }
            }

            // *** Re-acknowledge - handling ACK repetition ****
            else
            {
                mSendFlag = false;

                // *** If ACK contains previous block number - repeat sending last block ***
                if (ackBlockNumber + 1 == mBlockCounter)
                    mSendFlag = true;
            }
        }

        /// <summary>
        /// Calculate progress precentage for the progress bar
        /// </summary>
        /// <returns></returns>
        private int GetProgressPercentage()
        {
            return (int)(mCurrentBlock * 512 * 100 / mCurrentReadStream.Length);
        }

        /// <summary>
        /// Checks whether there are still 512 bytes left, prepare a packet with the next
        /// 512 bytes and send it.
        /// <para />
        /// Packet structure:
        /// WORD (2 bytes) - data packet operation code.
        /// WORD - block number.
        /// BYTE[] - data. For all Data DATA packets except the last one,
        /// the count of [data] bytes in the above structure must be 512.
        /// </summary>
        private void SendStream()
        {
            // *** Go to the beginning of the block ***
            long CurrentBlockPosition = (mCurrentBlock - 1) * 512;
            mCurrentReadStream.Seek(CurrentBlockPosition, SeekOrigin.Begin);

            byte[] data = new byte[512 + 4];

            // *** OPCODE DATA ***
            data[0] = 0;
            data[1] = (byte)TftpOpcodes.TFTP_DATA;

            // *** BLOCK NUMBER ***
            data[2] = (byte)((mBlockCounter & 0xFF00) / 256);
            data[3] = (byte)(mBlockCounter & 0xFF);

            // *** Read next block ***
            mLastBlockLength = mReadStreamReader.Read(data, 4, 512);

            // *** The number of bytes have to include 4 bytes of OPCODE USE BLOCK NUMBER ***
            mLastBlockLength += 4;

            // Send might return zero if socket is in non-blocking mode and the send buffer is full.
            mPrivateServerUdpClient.Send(data, mLastBlockLength, mClientIpEndPoint);
        }
    }
}
