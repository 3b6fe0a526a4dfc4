/*
 * Resets a board over TPNCP, UDP port 2424 of the board. Every packet starts with a header of
 * three 16-bit big-endian fields: command id, sequence number and the length of the payload that
 * follows. The host first sends GET_VERSION (no payload); the board answers VERSION_REPLY with
 * its version as ASCII text "x.y". When that version lies within fromVersion..toVersion (x.y
 * compared as numbers), the host sends RESET_BOARD (no payload). A board that does not answer
 * within the timeout makes ResetBoard throw.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZalviRel
{
    public class TpncpReset
    {
        public const int TPNCP_PORT = 2424;
        public const ushort TPNCP_GET_VERSION = 1;
        public const ushort TPNCP_VERSION_REPLY = 2;
        public const ushort TPNCP_RESET_BOARD = 3;
        public const int TPNCP_HEADER_LENGTH = 6;    // bytes
        private const int REPLY_TIMEOUT = 3000;      // milliseconds

        private int mSequenceNumber;

        /// <summary>
        /// Asks the board for its version and resets it when the version is within the range.
        /// </summary>
        public void ResetBoard(TpncpResetInfo resetInfo)
        {
            using (UdpClient udpClient = new UdpClient(new IPEndPoint(IPAddress.Parse(resetInfo.hostIp), 0)))
            {
                IPEndPoint boardIpEndPoint = new IPEndPoint(IPAddress.Parse(resetInfo.clientIp), TPNCP_PORT);
                udpClient.Client.ReceiveTimeout = REPLY_TIMEOUT;

                SendCommand(udpClient, boardIpEndPoint, TPNCP_GET_VERSION);
                // Throws a SocketException when the board does not answer in time.
                byte[] reply = udpClient.Receive(ref boardIpEndPoint);

                if (reply.Length < TPNCP_HEADER_LENGTH || reply[0] * 256 + reply[1] != TPNCP_VERSION_REPLY)
                {
                    throw new InvalidDataException("Unexpected TPNCP reply from " + resetInfo.clientIp);
                }
                int payloadLength = Math.Min(reply[4] * 256 + reply[5], reply.Length - TPNCP_HEADER_LENGTH);
                Version boardVersion = new Version(Encoding.ASCII.GetString(reply, TPNCP_HEADER_LENGTH, payloadLength).Trim());

                if (boardVersion >= new Version(resetInfo.fromVersion) && boardVersion <= new Version(resetInfo.toVersion))
                {
                    SendCommand(udpClient, boardIpEndPoint, TPNCP_RESET_BOARD);
                }
            }
        }

        private void SendCommand(UdpClient udpClient, IPEndPoint boardIpEndPoint, ushort command)
        {
            int sequenceNumber = Interlocked.Increment(ref mSequenceNumber);
            byte[] packet = new byte[TPNCP_HEADER_LENGTH];
            packet[0] = (byte)(command >> 8);
            packet[1] = (byte)command;
            packet[2] = (byte)(sequenceNumber >> 8);
            packet[3] = (byte)sequenceNumber;
            // No command the host sends has a payload, so the length stays 0.
            udpClient.Send(packet, packet.Length, boardIpEndPoint);
        }
    }
}
