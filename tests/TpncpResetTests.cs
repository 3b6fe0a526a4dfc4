/*
 * Tests TpncpReset against a fake board: a UDP socket on the loopback TPNCP port answers the
 * version query, and the test checks whether a reset command follows. Boards inside the 5.6 to 6.6
 * range should be reset, boards outside it should not, and a board that never answers should make
 * ResetBoard throw.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace ZalviRel.Tests
{
    public class TpncpResetTests
    {
        private static readonly TpncpResetInfo ResetInfo = new TpncpResetInfo("127.0.0.1", "127.0.0.1", "5.6", "6.6");

        /// <summary>Acts as a board of the given version and returns whether it was reset.</summary>
        private static bool ResetBoardAt(string version)
        {
            using (UdpClient board = new UdpClient(new IPEndPoint(IPAddress.Loopback, TpncpReset.TPNCP_PORT)))
            {
                Task reset = Task.Run(() => new TpncpReset().ResetBoard(ResetInfo));
                IPEndPoint host = null;
                byte[] request = TestSupport.Receive(board, ref host);
                Assert.Equal(TpncpReset.TPNCP_GET_VERSION, request[0] * 256 + request[1]);

                byte[] text = Encoding.ASCII.GetBytes(version);
                byte[] reply = new byte[TpncpReset.TPNCP_HEADER_LENGTH + text.Length];
                // Only byte 1 (the type) and byte 5 (the text length) are set, so both values must
                // fit in one byte.
                reply[1] = (byte)TpncpReset.TPNCP_VERSION_REPLY;
                reply[5] = (byte)text.Length;
                text.CopyTo(reply, TpncpReset.TPNCP_HEADER_LENGTH);
                board.Send(reply, reply.Length, host);

                byte[] command = TestSupport.Receive(board, ref host, 1000);
                Assert.True(reset.Wait(5000));
                // A null from the 1000 ms receive means no command came, which counts as not
                // reset.
                return command != null && command[0] * 256 + command[1] == TpncpReset.TPNCP_RESET_BOARD;
            }
        }

        [Fact]
        public void BoardInTheVersionRangeIsReset()
        {
            Assert.True(ResetBoardAt("6.2"));
        }

        [Theory]
        [InlineData("5.5")]
        [InlineData("6.10")]
        public void BoardOutsideTheVersionRangeIsNotReset(string version)
        {
            // Since 6.10 must fall outside the range, versions compare part by part as numbers
            // rather than as decimals.
            Assert.False(ResetBoardAt(version));
        }

        [Fact]
        public void BoardThatDoesNotAnswerMakesTheResetFail()
        {
            Assert.Throws<SocketException>(() => new TpncpReset().ResetBoard(ResetInfo));
        }
    }
}
