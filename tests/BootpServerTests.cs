/*
 * Tests the program's BOOTP server by playing a board. Each test sends a 300-byte BOOTREQUEST from
 * port 68 of a loopback address to loopback port 67. It checks the reply bytes, then reads the
 * monitor's data table for the row the request logged. The constructor stores five clients through
 * the shared ProgramFixture before every test, since xUnit makes a new instance per test. Tests
 * that switch the monitor's filter or BOOTP buttons switch them back in finally, so later tests
 * see the default state.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZalviRel.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another and gives them the same
    /// collection fixture, so these tests share one running program.
    /// </summary>
    [Collection("Program")]
    public class BootpServerTests
    {
        private const string DefaultMac = "00-90-8f-33-44-56";
        private readonly ProgramFixture program;

        public BootpServerTests(ProgramFixture program)
        {
            this.program = program;
            program.Ui(() =>
            {
                program.Database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-10-00-01", "10.1.2.21", bootFile: "fw.cmp"));
                program.Database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-10-00-02", "10.1.2.22", iniFile: "a.ini"));
                program.Database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-10-00-03", "10.1.2.23", bootFile: "fw.cmp", iniFile: "a.ini", flashBurn: true));
                program.Database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-10-00-04", "10.1.2.24", active: false));
                program.Database.InsertNewClientsInformation(TestSupport.Client(DefaultMac, "10.1.2.25", bootFile: "fw.cmp", newMac: "00-90-8f-aa-bb-cc"));
            });
        }

        /// <summary>Sends a BOOTREQUEST from address:68 and returns the reply that comes back there.</summary>
        private static byte[] Exchange(string mac, string address, string ciaddr = "0.0.0.0", string giaddr = "0.0.0.0", string sname = "")
        {
            // Fixed BOOTP layout: op 1 is a request, htype 1 and hlen 6 mean a 6-byte ethernet
            // address. ciaddr is at 12, giaddr at 24, chaddr at 28 and sname at 44.
            byte[] request = new byte[300];
            request[0] = 1;
            request[1] = 1;
            request[2] = 6;
            mac.Split('-').Select(pair => Convert.ToByte(pair, 16)).ToArray().CopyTo(request, 28);
            IPAddress.Parse(ciaddr).GetAddressBytes().CopyTo(request, 12);
            IPAddress.Parse(giaddr).GetAddressBytes().CopyTo(request, 24);
            Encoding.ASCII.GetBytes(sname).CopyTo(request, 44);
            // The socket is bound to address:68 because the reply is expected there. The tests
            // treat a null result as no reply within 1500 ms.
            using (UdpClient board = new UdpClient(new IPEndPoint(IPAddress.Parse(address), 68)))
            {
                board.Send(request, request.Length, new IPEndPoint(IPAddress.Loopback, 67));
                IPEndPoint from = null;
                return TestSupport.Receive(board, ref from, 1500);
            }
        }

        private static byte[] ExchangeThroughRelay(string mac, string sname = "")
        {
            return Exchange(mac, "127.0.0.3", giaddr: "127.0.0.3", sname: sname);
        }

        private int RowCount()
        {
            return program.Ui(() => program.Monitor.mDgvDataTable.Rows.Count);
        }

        private object[] NewRow(int rowsBefore)
        {
            // Waits for the table to grow, then returns the first row added after the count was
            // taken.
            program.WaitFor(() => program.Monitor.mDgvDataTable.Rows.Count > rowsBefore);
            return program.Ui(() => program.Monitor.mDgvDataTable.Rows[rowsBefore].ItemArray);
        }

        private void AssertNoNewRow(int rowsBefore)
        {
            // A grace period: a row logged later than 300 ms after the request would go unnoticed.
            Thread.Sleep(300);
            Assert.Equal(rowsBefore, RowCount());
        }

        private static string Text(byte[] reply, int offset, int length)
        {
            return Encoding.ASCII.GetString(reply, offset, length).TrimEnd('\0');
        }

        [Theory]
        [InlineData("00-90-8f-10-00-01", "10.1.2.21", "fw.cmp")]
        [InlineData("00-90-8f-10-00-02", "10.1.2.22", "a.ini")]
        [InlineData("00-90-8f-10-00-03", "10.1.2.23", "fw.cmp -fb; a.ini")]
        public void ActiveClientGetsItsAddressesAndFiles(string mac, string clientIp, string file)
        {
            int rowsBefore = RowCount();
            // Hex case does not change the chaddr bytes. The expected logged MAC is upper case
            // whatever case was stored.
            byte[] reply = ExchangeThroughRelay(mac.ToUpper());

            Assert.NotNull(reply);
            Assert.Equal((byte)BootpPacketOpCode.BOOTREPLY, reply[0]);
            Assert.Equal(clientIp, new IPAddress(reply.Skip(16).Take(4).ToArray()).ToString());
            Assert.Equal("10.1.2.3", new IPAddress(reply.Skip(20).Take(4).ToArray()).ToString());
            Assert.Equal(Environment.MachineName.ToLower(), Text(reply, 44, 64));
            // A flash-burn client gets its boot file with " -fb", then "; " and its ini file.
            Assert.Equal(file, Text(reply, 108, 128));
            Assert.Equal(new byte[] { 0x63, 0x82, 0x53, 0x63, 1, 4, 255, 255, 255, 0, 3, 4, 10, 1, 2, 254, 43, 4, 0x41, 0x55, 0x44, 0x43, 255 },
                reply.Skip(236).Take(23).ToArray());

            object[] row = NewRow(rowsBefore);
            // Columns 1, 4, 5 and 6 hold the MAC, the status, the client IP and the name, here
            // "name " plus the MAC as written in the test data.
            Assert.Equal(new object[] { mac.ToUpper(), "ClientFound", clientIp, "name " + mac },
                new[] { row[1], row[4], row[5], row[6] });
        }

        [Fact]
        public void LoggedRowFitsTheAllCellsColumnsAndTheFillColumnsTakeTheRest()
        {
            int rowsBefore = RowCount();
            Assert.NotNull(ExchangeThroughRelay("00-90-8f-10-00-01"));
            NewRow(rowsBefore);

            DataGridView grid = TestSupport.Get<DataGridView>(program.Monitor, "dgvMonitorForm");
            // For each of the first four columns, the widest cell's preferred width minus the
            // column width. A positive value would mean clipped text.
            int[] overflows = program.Ui(() => grid.Columns.Cast<DataGridViewColumn>().Take(4).Select(column =>
                grid.Rows.Cast<DataGridViewRow>().Max(row => row.Cells[column.Index].PreferredSize.Width) - column.Width).ToArray());
            Assert.All(overflows, overflow => Assert.True(overflow <= 0));
            int used = program.Ui(() => grid.Columns.Cast<DataGridViewColumn>().Sum(column => column.Width));
            int width = program.Ui(() => grid.ClientSize.Width);
            // The columns must fill the grid, allowing for a vertical scroll bar and 8 pixels of
            // slack.
            Assert.InRange(used, width - SystemInformation.VerticalScrollBarWidth - 8, width);
        }

        [Fact]
        public void RequestWithItsOwnAddressIsAnsweredThere()
        {
            int rowsBefore = RowCount();
            byte[] reply = Exchange("00-90-8f-10-00-01", "127.0.0.4", ciaddr: "127.0.0.4");

            Assert.NotNull(reply);
            // The logged IP is the address the request came from, not the stored 10.1.2.21.
            Assert.Equal("127.0.0.4", NewRow(rowsBefore)[5]);
        }

        [Fact]
        public void DefaultMacGetsTheNewMacOption()
        {
            byte[] reply = ExchangeThroughRelay(DefaultMac.ToUpper());

            // Offset 252 is 236 + 4 (cookie) + 6 (subnet option) + 6 (gateway option). Option 201
            // of length 3 carries the last three bytes of the new MAC, and 43 starts the next
            // option.
            Assert.Equal(new byte[] { 201, 3, 0xaa, 0xbb, 0xcc, 43 }, reply.Skip(252).Take(6).ToArray());
        }

        [Fact]
        public void ClientStoredWithoutGatewayGetsAZeroGateway()
        {
            program.Ui(() => program.Database.InsertNewClientsInformation(new ClientInformation("00-90-8f-10-00-05", "no gateway",
                "10.1.2.26", "255.255.255.0", "", "10.1.2.3", "fw.cmp", "", false, true, "")));
            byte[] reply = ExchangeThroughRelay("00-90-8f-10-00-05");

            Assert.NotNull(reply);
            // At 246, after the cookie and the subnet option, the gateway option carries 0.0.0.0.
            Assert.Equal(new byte[] { 3, 4, 0, 0, 0, 0 }, reply.Skip(246).Take(6).ToArray());
        }

        [Fact]
        public void StoppedServerClosesItsSocket()
        {
            // In each /proc/net/udp line the second field is local address:port in hex, and 0x0043
            // is 67. The header line's second field never ends that way.
            Func<int> socketsOnPort67 = () => File.ReadAllLines("/proc/net/udp")
                .Count(line => line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1].EndsWith(":0043"));
            int before = socketsOnPort67();
            BootpServer server = new BootpServer(program.Database);
            BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
            // The server runs on a thread of its own with no DoWorkEventArgs.
            Thread thread = new Thread(() => server.Start(worker, null));
            thread.Start();
            program.WaitFor(() => socketsOnPort67() > before);

            // Clearing the flag must end the thread within 5 s and leave as many port-67 sockets
            // as before it started.
            server.runBootpServer = false;
            Assert.True(thread.Join(5000));
            Assert.Equal(before, socketsOnPort67());
        }

        [Fact]
        public void InactiveClientIsLoggedAndNotAnswered()
        {
            int rowsBefore = RowCount();

            // An inactive client gets no reply but is still logged.
            Assert.Null(ExchangeThroughRelay("00-90-8f-10-00-04"));
            Assert.Equal("ClientDisabled", NewRow(rowsBefore)[4]);
        }

        [Fact]
        public void UnknownClientIsLoggedOnlyWithTheFilterOff()
        {
            int rowsBefore = RowCount();
            // With the filter on, an unknown MAC gets no reply and no row.
            Assert.Null(ExchangeThroughRelay("00-90-8f-99-99-99"));
            AssertNoNewRow(rowsBefore);

            ToolStripButton filterOff = TestSupport.Get<ToolStripButton>(program.Monitor, "toolStripFilterButtonOff");
            ToolStripButton filterOn = TestSupport.Get<ToolStripButton>(program.Monitor, "toolStripFilterButtonOn");
            program.Ui(() => filterOff.PerformClick());
            try
            {
                Assert.Equal("Show all clients", program.Ui(() => TestSupport.Get<ToolStripStatusLabel>(program.Monitor, "toolStripStatusLabelFilterValue").Text));
                Assert.Null(ExchangeThroughRelay("00-90-8f-99-99-99"));
                // With the filter off, the same request still gets no reply but is logged.
                Assert.Equal("ClientNotFound", NewRow(rowsBefore)[4]);
            }
            finally
            {
                program.Ui(() => filterOn.PerformClick());
            }
        }

        [Fact]
        public void StoppedServerAndRequestsForAnotherServerAreIgnored()
        {
            int rowsBefore = RowCount();
            // rowsBefore is taken before this request, so the no-row check below also proves a
            // request naming another server logs nothing.
            Assert.Null(ExchangeThroughRelay("00-90-8f-10-00-01", sname: "another-server"));

            ToolStripButton stop = TestSupport.Get<ToolStripButton>(program.Monitor, "toolStripButtonStop");
            ToolStripButton start = TestSupport.Get<ToolStripButton>(program.Monitor, "toolStripButtonStart");
            program.Ui(() => stop.PerformClick());
            try
            {
                Assert.Equal("Ignore BootP requests", program.Ui(() => TestSupport.Get<ToolStripStatusLabel>(program.Monitor, "toolStripStatusLabelBootpValue").Text));
                Assert.Null(ExchangeThroughRelay("00-90-8f-10-00-01"));
                AssertNoNewRow(rowsBefore);
            }
            finally
            {
                program.Ui(() => start.PerformClick());
            }
            // An sname equal to this machine's name is answered, and this also shows that Start
            // turned the server back on.
            Assert.NotNull(ExchangeThroughRelay("00-90-8f-10-00-01", sname: Environment.MachineName));
        }
    }
}
