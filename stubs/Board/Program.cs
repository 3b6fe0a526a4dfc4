/*
 * Board stand-in: a plain program in place of a network board, so that ZalviRel's TPNCP reset and
 * BOOTP server can be tried on this machine. It is not a board.
 *   Board listen IP VERSION   answers TPNCP version requests on IP:2424 with VERSION ("x.y") and
 *                             prints each reset it receives.
 *   Board bootp MAC SERVER [ciaddr=IP] [giaddr=IP] [sname=NAME]
 *                             sends a BOOTREQUEST for MAC from port 68 to SERVER:67 and prints the
 *                             reply's fields, or "no reply".
 * TPNCP packets: command id, sequence number, payload length (16-bit big-endian each), payload.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// Main picks a mode from the arguments and otherwise prints a usage line and returns 2. Listen
/// loops without end, skips packets shorter than 6 bytes, and answers a version request by copying
/// back the request's sequence number; commands other than a version request or a reset print
/// nothing. SendBootRequest fills a 300-byte request with a random transaction id, binds port 68
/// with address reuse and waits 3 seconds for a reply. It then walks the reply's options from
/// offset 240 by their length bytes until code 255.
/// </summary>
static class Board
{
    const int TpncpPort = 2424;
    const ushort GetVersion = 1, VersionReply = 2, ResetBoard = 3;

    static int Main(string[] args)
    {
        if (args.Length == 3 && args[0] == "listen")
        {
            Listen(IPAddress.Parse(args[1]), args[2]);
            return 0;
        }
        if (args.Length >= 3 && args[0] == "bootp")
            return SendBootRequest(args[1], IPAddress.Parse(args[2]), args.Skip(3).ToArray());
        Console.Error.WriteLine("usage: Board listen IP VERSION | Board bootp MAC SERVER [ciaddr=IP] [giaddr=IP] [sname=NAME]");
        return 2;
    }

    static void Listen(IPAddress address, string version)
    {
        using (UdpClient udp = new UdpClient(new IPEndPoint(address, TpncpPort)))
        {
            Console.WriteLine("board at " + address + " version " + version);
            while (true)
            {
                IPEndPoint host = null;
                byte[] packet = udp.Receive(ref host);
                if (packet.Length < 6)
                    continue;
                int command = packet[0] << 8 | packet[1];
                if (command == GetVersion)
                {
                    byte[] text = Encoding.ASCII.GetBytes(version);
                    byte[] reply = new byte[6 + text.Length];
                    reply[1] = (byte)VersionReply;
                    reply[2] = packet[2];
                    reply[3] = packet[3];
                    reply[4] = (byte)(text.Length >> 8);
                    reply[5] = (byte)text.Length;
                    text.CopyTo(reply, 6);
                    udp.Send(reply, reply.Length, host);
                    Console.WriteLine("version request from " + host);
                }
                else if (command == ResetBoard)
                    Console.WriteLine("RESET received from " + host);
                Console.Out.Flush();
            }
        }
    }

    static int SendBootRequest(string mac, IPAddress server, string[] options)
    {
        byte[] request = new byte[300];
        request[0] = 1;     // BOOTREQUEST
        request[1] = 1;     // ethernet
        request[2] = 6;     // hlen
        byte[] xid = new byte[4];
        new Random().NextBytes(xid);
        xid.CopyTo(request, 4);
        byte[] chaddr = mac.Split('-', ':').Select(b => Convert.ToByte(b, 16)).ToArray();
        chaddr.CopyTo(request, 28);
        foreach (string option in options)
        {
            string[] pair = option.Split(new[] { '=' }, 2);
            if (pair[0] == "ciaddr")
                IPAddress.Parse(pair[1]).GetAddressBytes().CopyTo(request, 12);
            else if (pair[0] == "giaddr")
                IPAddress.Parse(pair[1]).GetAddressBytes().CopyTo(request, 24);
            else if (pair[0] == "sname")
                Encoding.ASCII.GetBytes(pair[1]).CopyTo(request, 44);
        }

        using (UdpClient udp = new UdpClient())
        {
            udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            udp.Client.Bind(new IPEndPoint(IPAddress.Any, 68));
            udp.Client.ReceiveTimeout = 3000;
            udp.Send(request, request.Length, new IPEndPoint(server, 67));
            IPEndPoint from = null;
            byte[] reply;
            try
            {
                reply = udp.Receive(ref from);
            }
            catch (SocketException)
            {
                Console.WriteLine("no reply");
                return 1;
            }
            Console.WriteLine("reply from " + from + " op " + reply[0]);
            Console.WriteLine("yiaddr " + new IPAddress(reply.Skip(16).Take(4).ToArray()));
            Console.WriteLine("siaddr " + new IPAddress(reply.Skip(20).Take(4).ToArray()));
            Console.WriteLine("sname  " + Encoding.ASCII.GetString(reply, 44, 64).TrimEnd('\0'));
            Console.WriteLine("file   " + Encoding.ASCII.GetString(reply, 108, 128).TrimEnd('\0'));
            Console.WriteLine("cookie " + BitConverter.ToString(reply, 236, 4));
            for (int i = 240; i < reply.Length && reply[i] != 255; i += 2 + reply[i + 1])
                Console.WriteLine("option " + reply[i] + ": " + BitConverter.ToString(reply, i + 2, reply[i + 1]));
            return 0;
        }
    }
}
