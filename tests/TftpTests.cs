/*
 * Tests the two TFTP servers over real UDP sockets, using the TFTP wire format directly: a
 * big-endian 16-bit opcode, 1 for a read request, 3 for data, 4 for an acknowledgement and 5 for
 * an error. The general server runs in the shared window, is reached on port 69, and must report
 * its transfer in the monitor grid. The private server is built around a BackgroundWorker whose
 * reports are queued for checking. It sends to the test's loopback socket, using settings from a
 * copy of the preferences.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace ZalviRel.Tests
{
    [Collection("Program")]
    public class TftpGeneralServerTests
    {
        private readonly ProgramFixture program;

        public TftpGeneralServerTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public void ReadRequestIsLoggedWithItsFullPathAndServed()
        {
            string directory = TestSupport.TempDirectory();
            File.WriteAllBytes(Path.Combine(directory, "boot.cmp"), new byte[100]);
            DataRow preferences = program.Ui(() => program.Database.mPrefDataView.Table.Rows[0]);
            string oldDirectory = program.Ui(() => (string)preferences[0]);
            // Column 0 is the directory files are served from; the old value is restored in
            // finally.
            program.Ui(() => preferences[0] = directory);
            int rowsBefore = program.Ui(() => program.Monitor.mDgvDataTable.Rows.Count);
            try
            {
                using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
                {
                    byte[] request = new byte[] { 0, 1 }.Concat(Encoding.ASCII.GetBytes("boot.cmp\0octet\0")).ToArray();
                    // The read request goes to TFTP port 69 on the server IP from preferences
                    // column 8.
                    client.Send(request, request.Length, new IPEndPoint(IPAddress.Parse(program.Ui(() => (string)preferences[8])), 69));

                    IPEndPoint from = null;
                    byte[] data = TestSupport.Receive(client, ref from);
                    Assert.Equal(new byte[] { 0, 3, 0, 1 }, data.Take(4).ToArray());
                    // A 100-byte file fits in one data packet: 4 header bytes plus 100, and being
                    // shorter than 512 it ends the transfer.
                    Assert.Equal(104, data.Length);
                    // Acknowledged to the endpoint the data came from, which Receive stored in
                    // from.
                    client.Send(new byte[] { 0, 4, 0, 1 }, 4, from);
                }
                program.WaitFor(() => program.Monitor.mDgvDataTable.Rows.Count > rowsBefore
                    && (string)program.Monitor.mDgvDataTable.Rows[rowsBefore][4] == "Finished");
                Assert.Equal(Path.Combine(directory, "boot.cmp"), program.Ui(() => program.Monitor.mDgvDataTable.Rows[rowsBefore][5]));
            }
            finally
            {
                program.Ui(() => preferences[0] = oldDirectory);
            }
        }
    }

    public class TftpPrivateServerTests : IDisposable
    {
        private readonly UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        /// <summary>
        /// Filled from the worker's ProgressChanged event, so a test can take the reports from its
        /// own thread.
        /// </summary>
        private readonly BlockingCollection<TftpPrivateServerMonitorMessage> reports = new BlockingCollection<TftpPrivateServerMonitorMessage>();
        private readonly string directory = TestSupport.TempDirectory();
        /// <summary>
        /// Null until the first datagram; each receive then stores the server's sending endpoint
        /// here, and Ack answers to it.
        /// </summary>
        private IPEndPoint server;

        /// <summary>Starts a private server for the file, sending to the test's client socket.</summary>
        private Task Start(string fileName, byte[] content, string timeout = "2000", string maxRetransmissions = "3")
        {
            string path = Path.Combine(directory, fileName);
            if (content != null)
                File.WriteAllBytes(path, content);
            // A copy, so the IP, timeout and retransmission changes stay out of the shared
            // preference table.
            DataTable table = new DatabaseActions().mPrefDataView.Table.Copy();
            DataRow preferences = table.Rows[0];
            preferences[(int)PreferenceColumnOrder.DefaultTftpServerIp] = "127.0.0.1";
            preferences[(int)PreferenceColumnOrder.Timeout] = timeout;
            preferences[(int)PreferenceColumnOrder.MaxRetransmissions] = maxRetransmissions;

            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += (sender, e) => reports.Add((TftpPrivateServerMonitorMessage)e.UserState);
            TftpClientInfo clientInfo = new TftpClientInfo(7, path, (IPEndPoint)client.Client.LocalEndPoint);
            TftpPrivateServer privateServer = new TftpPrivateServer(worker, clientInfo, preferences);
            // Runs on the thread pool because the test must answer blocks while the server runs;
            // the task ends with the transfer.
            return Task.Run(() => privateServer.Start());
        }

        private byte[] ReceiveBlock()
        {
            return TestSupport.Receive(client, ref server);
        }

        private void Ack(int block)
        {
            // The block number goes out as two big-endian bytes: block 3 gives 0, 4, 0, 3.
            client.Send(new byte[] { 0, 4, (byte)(block >> 8), (byte)block }, 4, server);
        }

        private TftpClientStatus LastStatus(Task serverTask)
        {
            Assert.True(serverTask.Wait(10000));
            TftpPrivateServerMonitorMessage last = default(TftpPrivateServerMonitorMessage);
            // Waits up to a second for each report, since reports raised through the worker can
            // still arrive after the task ends; the last one taken is the final status.
            while (reports.TryTake(out TftpPrivateServerMonitorMessage report, 1000))
                last = report;
            Assert.Equal(7, last.clientId);
            return last.clientStatus;
        }

        [Fact]
        public void SendsTheFileInBlocksAndFinishesOnTheShortBlock()
        {
            // 1100 bytes go out as 512, 512 and 76; the short 76-byte block ends the transfer.
            byte[] content = Enumerable.Range(0, 1100).Select(i => (byte)i).ToArray();
            Task serverTask = Start("fw.cmp", content);

            byte[] received = new byte[0];
            for (int block = 1; block <= 3; block++)
            {
                byte[] data = ReceiveBlock();
                Assert.Equal(new byte[] { 0, 3, 0, (byte)block }, data.Take(4).ToArray());
                received = received.Concat(data.Skip(4)).ToArray();
                Ack(block);
            }

            Assert.Equal(content, received);
            Assert.Equal(TftpClientStatus.Finished, LastStatus(serverTask));
        }

        [Fact]
        public void RepeatedAckForThePreviousBlockResendsTheBlock()
        {
            // 700 bytes make two blocks, of 512 and 188 bytes.
            Task serverTask = Start("fw.cmp", new byte[700]);
            ReceiveBlock();
            Ack(1);
            byte[] second = ReceiveBlock();
            // A second ack for block 1 while block 2 is outstanding must bring block 2 again, byte
            // for byte.
            Ack(1);

            Assert.Equal(second, ReceiveBlock());
            Ack(2);
            Assert.Equal(TftpClientStatus.Finished, LastStatus(serverTask));
        }

        [Fact]
        public void DatagramFromAnotherEndPointDoesNotTakeTheTransferOver()
        {
            Task serverTask = Start("fw.cmp", new byte[700]);
            ReceiveBlock();
            using (UdpClient other = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // An ack from a foreign port gets no answer within 500 ms, and the real client's
                // transfer then goes on with block 2.
                other.Send(new byte[] { 0, 4, 0, 1 }, 4, server);
                IPEndPoint from = null;
                Assert.Null(TestSupport.Receive(other, ref from, 500));
            }

            Ack(1);
            Assert.Equal(new byte[] { 0, 3, 0, 2 }, ReceiveBlock().Take(4).ToArray());
            Ack(2);
            Assert.Equal(TftpClientStatus.Finished, LastStatus(serverTask));
        }

        [Fact]
        public void UnansweredBlockIsRetransmittedUntilTheLimit()
        {
            Task serverTask = Start("fw.cmp", new byte[700], timeout: "200", maxRetransmissions: "3");

            // With a 200 ms timeout and no acks, block 1 arrives exactly three times, and nothing
            // follows once the server gives up.
            for (int send = 0; send < 3; send++)
                Assert.Equal(new byte[] { 0, 3, 0, 1 }, ReceiveBlock().Take(4).ToArray());

            Assert.Equal(TftpClientStatus.RetransmissionsFailed, LastStatus(serverTask));
            Assert.Null(TestSupport.Receive(client, ref server, 500));
        }

        [Fact]
        public void MissingFileGetsTheTftpError()
        {
            Task serverTask = Start("missing.cmp", null);

            byte[] error = ReceiveBlock();
            Assert.Equal(new byte[] { 0, 5 }, error.Take(2).ToArray());
            // Bytes 2 and 3 hold the error code; the message starts at byte 4, and the closing
            // zero byte is left out.
            Assert.Equal("No such file or directory\n", Encoding.ASCII.GetString(error, 4, error.Length - 5));
            Assert.Equal(TftpClientStatus.FileNotFound, LastStatus(serverTask));
        }

        public void Dispose()
        {
            client.Close();
            Directory.Delete(directory, true);
        }
    }
}
