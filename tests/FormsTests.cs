/*
 * Drives the three docked panes of the running main window as a user would. Each test sets control
 * values, clicks buttons and answers message boxes through ProgramFixture.Ui, then compares the
 * message texts, the grid and the controls with the database. Values meant to be saved are read
 * back through a new DatabaseActions, which loads the file, while program.Database shows what is
 * held in memory. Controls and handlers are reached by their field names through TestSupport, so
 * renaming one in a pane breaks these tests. All tests share one window and one database, so each
 * picks MAC and IP ranges of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IPAddressControlLib;
using Xunit;

namespace ZalviRel.Tests
{
    [Collection("Program")]
    public class ClientConfigurationTests
    {
        private readonly ProgramFixture program;
        private readonly ClientConfiguration pane;

        public ClientConfigurationTests(ProgramFixture program)
        {
            this.program = program;
            pane = program.Clients;
            // xUnit builds a new instance for each test, so every test starts with the client pane
            // activated.
            program.Ui(() => pane.Activate());
        }

        private T Control<T>(string name)
        {
            return TestSupport.Get<T>(pane, name);
        }

        /// <summary>
        /// Returns the texts of the message boxes the click opened, each answered with the given
        /// button; an empty list means none appeared.
        /// </summary>
        private List<string> Click(string button, string answer = "OK")
        {
            return program.Ui(() => Control<Button>(button).PerformClick(), answer);
        }

        /// <summary>
        /// Sets the MAC, the name and the four addresses, leaving the boot and ini files alone; the
        /// name follows the MAC so each client gets a distinct one.
        /// </summary>
        private void Fill(string mac, string clientIp, string subnet = "255.255.255.0", string gateway = "10.1.3.254", string tftpServer = "10.1.3.3")
        {
            program.Ui(() =>
            {
                Control<MaskedTextBox>("maskedTxtBxClientMac").Text = mac;
                Control<TextBox>("txtBoxClientName").Text = "board " + mac;
                Control<IPAddressControl>("ipAddressControlClientIp").Text = clientIp;
                Control<IPAddressControl>("ipAddressControlSubnet").Text = subnet;
                Control<IPAddressControl>("ipAddressControlGateway").Text = gateway;
                Control<IPAddressControl>("ipAddressControlTftpServer").Text = tftpServer;
            });
        }

        private void Select(string mac)
        {
            program.Ui(() =>
            {
                DataGridView grid = Control<DataGridView>("dgvClients");
                grid.ClearSelection();
                // Single fails the test unless exactly one row shows that MAC in its first cell.
                DataGridViewRow clicked = grid.Rows.Cast<DataGridViewRow>().Single(row => (string)row.Cells[0].Value == mac);
                // A click makes the row's first cell the current cell, as well as selecting the row.
                grid.CurrentCell = clicked.Cells[0];
                clicked.Selected = true;
            });
        }

        private string SelectedMac()
        {
            // Null when no row is selected; more than one selected row fails the test.
            return program.Ui(() => Control<DataGridView>("dgvClients").SelectedRows.Cast<DataGridViewRow>().Select(row => (string)row.Cells[0].Value).SingleOrDefault());
        }

        [Fact]
        public void AddNewClientChecksEachFieldThenInsertsAndSaves()
        {
            Click("buttonAddClient");
            // Trimming the mask's separators and prompt characters leaves the prefix that the add
            // button puts into the MAC box.
            Assert.Equal("00-90-8f", program.Ui(() => Control<MaskedTextBox>("maskedTxtBxClientMac").Text.TrimEnd('-', ' ', '_')));
            // The subnet box starts from the preference in column 6.
            Assert.Equal(program.Ui(() => program.Database.mPrefDataView.Table.Rows[0][6]), program.Ui(() => Control<IPAddressControl>("ipAddressControlSubnet").Text));

            // Each row breaks exactly one field, in the order MAC, client IP, subnet, gateway,
            // TFTP server, and names the only message Apply must show for it.
            var mistakes = new[]
            {
                new[] { "00-90-8f-20-01", "10.1.3.1", "255.255.255.0", "10.1.3.254", "10.1.3.3", "Wrong client mac address." },
                new[] { "00-90-8f-20-00-01", "", "255.255.255.0", "10.1.3.254", "10.1.3.3", "Wrong client ip address." },
                new[] { "00-90-8f-20-00-01", "10.1.3.1", "255.255.300.0", "10.1.3.254", "10.1.3.3", "Wrong subnet address." },
                new[] { "00-90-8f-20-00-01", "10.1.3.1", "255.255.255.0", "10.1..254", "10.1.3.3", "Wrong gateway address." },
                new[] { "00-90-8f-20-00-01", "10.1.3.1", "255.255.255.0", "10.1.3.254", "", "Wrong tftp server address." },
            };
            foreach (string[] mistake in mistakes)
            {
                Fill(mistake[0], mistake[1], mistake[2], mistake[3], mistake[4]);
                Assert.Equal(new[] { mistake[5] }, Click("btnApply"));
            }
            // A fresh instance reads the file, proving that none of the refused entries was saved.
            Assert.Null(new DatabaseActions().SelectByMac("00-90-8f-20-00-01"));

            Fill("00-90-8f-20-00-01", "10.1.3.1");
            Assert.Empty(Click("btnApply"));
            // After a successful insert the new client is the selected grid row, and the saved row
            // holds its IP in column 2.
            Assert.Equal("00-90-8f-20-00-01", SelectedMac());
            Assert.Equal("10.1.3.1", new DatabaseActions().SelectByMac("00-90-8f-20-00-01")[2]);

            Click("buttonAddClient");
            Fill("00-90-8f-20-00-01", "10.1.3.9");
            Assert.Equal(new[] { "MAC address already exists." }, Click("btnApply"));
            Fill("00-90-8f-20-00-02", "10.1.3.1");
            Assert.Equal(new[] { "Active client ip already exist." }, Click("btnApply"));
        }

        [Fact]
        public void SelectedClientIsUpdatedUnlessItsIpClashes()
        {
            program.Ui(() =>
            {
                program.Database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-21-00-01", "10.1.4.1"));
                program.Database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-21-00-02", "10.1.4.2"));
            });
            Select("00-90-8f-21-00-01");
            // Selecting the row loads its fields into the editor.
            Assert.Equal("10.1.4.1", program.Ui(() => Control<IPAddressControl>("ipAddressControlClientIp").Text));

            program.Ui(() => Control<TextBox>("txtBoxClientName").Text = "renamed");
            Assert.Empty(Click("btnApply"));
            // Column 1 of the saved row holds the name.
            Assert.Equal("renamed", new DatabaseActions().SelectByMac("00-90-8f-21-00-01")[1]);

            program.Ui(() => Control<IPAddressControl>("ipAddressControlClientIp").Text = "10.1.4.2");
            Assert.Equal(new[] { "Active client ip already exists." }, Click("btnApply"));
            // The refused update leaves the in-memory row on its old IP.
            Assert.Equal("10.1.4.1", program.Database.SelectByMac("00-90-8f-21-00-01")[2]);
        }

        [Fact]
        public void DeleteAsksThenRemovesAndDisablesThePanelWhenNoneIsLeft()
        {
            program.Ui(() => program.Database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-22-00-01", "10.1.5.1")));
            Select("00-90-8f-22-00-01");
            // Answering No leaves the client in memory.
            Assert.Equal(new[] { "Are you sure you want to delete the selected client ?" }, Click("buttonDelete", "No"));
            Assert.NotNull(program.Database.SelectByMac("00-90-8f-22-00-01"));

            Click("buttonDelete", "Yes");
            Assert.Null(new DatabaseActions().SelectByMac("00-90-8f-22-00-01"));

            // Deletes every row still in the grid, including rows from other tests, until the grid
            // is empty.
            while (program.Ui(() => Control<DataGridView>("dgvClients").Rows.Count) > 0)
                Click("buttonDelete", "Yes");
            // With no client left, the configuration panel is disabled.
            Assert.False(program.Ui(() => Control<Panel>("pnlEnableDisableConfiguration").Enabled));

            // Deleting a row that is not the last keeps the window open and loads the first remaining
            // client, also when that client is deleted next without a click.
            program.Ui(() =>
            {
                for (int last = 2; last <= 4; last++)
                    program.Database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-22-00-0" + last, "10.1.5." + last));
            });
            Select("00-90-8f-22-00-03");
            // First pass: deleting the selected ...03 leaves ...02 and ...04 and loads ...02.
            // Second pass: deletes that loaded ...02 and leaves ...04.
            foreach (string[] left in new[] { new[] { "00-90-8f-22-00-02", "00-90-8f-22-00-04" }, new[] { "00-90-8f-22-00-04" } })
            {
                Click("buttonDelete", "Yes");
                Assert.True(program.Ui(() => program.MainForm.Visible));
                // The MACs come from the saved file and are sorted, so the order the view returns
                // does not matter.
                Assert.Equal(left, new DatabaseActions().mDataView.Cast<DataRowView>().Select(row => (string)row[0]).OrderBy(mac => mac));
                Assert.Equal(left[0], program.Ui(() => Control<MaskedTextBox>("maskedTxtBxClientMac").Text));
            }
        }

        [Fact]
        public void CmpVersionTagsAreReadAndALinuxFileDropsIniAndFlashBurn()
        {
            string directory = TestSupport.TempDirectory();
            // The version text in each file follows 300 filler characters.
            string padding = new string('x', 300);
            File.WriteAllText(Path.Combine(directory, "psos.cmp"), padding + "Ver:............0512.100.015....4100");
            File.WriteAllText(Path.Combine(directory, "linux.cmp"), padding + "Version: F7.20A.040, Build 3" + new string('.', 40));
            File.WriteAllText(Path.Combine(directory, "board.ini"), "[ini]");
            DataRow preferences = program.Ui(() => program.Database.mPrefDataView.Table.Rows[0]);
            // Column 0 is the TFTP directory the pane lists boot files from; the old value is put
            // back in finally.
            string oldDirectory = program.Ui(() => (string)preferences[0]);
            program.Ui(() => preferences[0] = directory);
            try
            {
                Click("buttonAddClient");
                ComboBox cmpFiles = Control<ComboBox>("comboBoxBootpFile");
                Label version = Control<Label>("lblCmpVersion");
                program.Ui(() => cmpFiles.Text = "psos.cmp");
                // A typed name of an existing file shows the version read from it, tagged with its
                // kind.
                Assert.Equal("5.12A.100.015 (Psos)", program.Ui(() => version.Text));
                program.Ui(() => cmpFiles.Text = "missing.cmp");
                Assert.Equal("missing.cmp does not exist !!!", program.Ui(() => version.Text));

                // The drop-down lists the files by name, and a chosen file goes into the box by name.
                program.Ui(() => TestSupport.Call(pane, "comboBoxBootpFile_DropDown", cmpFiles, EventArgs.Empty));
                // The drop-down items are FileInfo objects; here the file is chosen by index,
                // unlike the Text assignments above.
                program.Ui(() => cmpFiles.SelectedIndex = cmpFiles.Items.Cast<FileInfo>().ToList().FindIndex(file => file.Name == "linux.cmp"));
                // Only the two .cmp files are listed, not board.ini.
                Assert.Equal(new[] { "linux.cmp", "psos.cmp" }, program.Ui(() => cmpFiles.Items.Cast<FileInfo>().Select(file => file.Name).OrderBy(name => name).ToArray()));
                Assert.Equal("7.20A.040 (Linux)", program.Ui(() => version.Text));

                Fill("00-90-8f-23-00-01", "10.1.6.1");
                program.Ui(() =>
                {
                    Control<ComboBox>("comboBoxIniFile").Text = "board.ini";
                    Control<CheckBox>("checkBoxFlashBurn").Checked = true;
                });
                Assert.Empty(Click("btnApply"));
                DataRow client = new DatabaseActions().SelectByMac("00-90-8f-23-00-01");
                // Columns 6, 7 and 8 hold the boot file, ini file and flash burn. The Linux boot
                // file keeps its name, while the chosen ini file and the checked flash burn are
                // saved as empty and false.
                Assert.Equal(new object[] { "linux.cmp", "", false }, new[] { client[6], client[7], client[8] });

                // Whatever was picked in the drop-down before, selecting the client reads its version.
                program.Ui(() => TestSupport.Call(pane, "comboBoxBootpFile_DropDown", cmpFiles, EventArgs.Empty));
                program.Ui(() => cmpFiles.SelectedIndex = cmpFiles.Items.Cast<FileInfo>().ToList().FindIndex(file => file.Name == "linux.cmp"));
                Click("buttonAddClient");
                Select("00-90-8f-23-00-01");
                Assert.Equal("7.20A.040 (Linux)", program.Ui(() => version.Text));
            }
            finally
            {
                // Runs even when an assertion fails, so the shared preferences do not keep
                // pointing at the temporary directory.
                program.Ui(() => preferences[0] = oldDirectory);
            }
        }
    }

    [Collection("Program")]
    public class PreferencesTests
    {
        private readonly ProgramFixture program;

        public PreferencesTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public void ApplyShiftsTheHistoryAndUpdatesEveryClient()
        {
            Preferences pane = program.Preferences;
            ComboBox directory = TestSupport.Get<ComboBox>(pane, "comboBoxDirectory");
            program.Ui(() => pane.Activate());
            // One client whose subnet and TFTP server must follow the preferences after Apply.
            program.Ui(() => program.Database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-24-00-01", "10.1.7.1")));

            program.Ui(() => directory.Text = "");
            // An empty directory is refused with this one message.
            Assert.Equal(new[] { "The TFTP Directory field must be defined." }, program.Ui(() => TestSupport.Get<Button>(pane, "btnApply").PerformClick()));

            // Captures the directory history as the drop-down showed it before Apply.
            string[] before = program.Ui(() => directory.Items.Cast<object>().Select(item => item.ToString()).ToArray());
            program.Ui(() => directory.Text = "/srv/tftp-new");
            // The server IP is unchanged, so no restart is asked for.
            Assert.Empty(program.Ui(() => TestSupport.Get<Button>(pane, "btnApply").PerformClick()));

            DatabaseActions reread = new DatabaseActions();
            DataRow preferences = reread.mPrefDataView.Table.Rows[0];
            Assert.Equal("/srv/tftp-new", preferences[0]);
            // Columns 11 to 15 hold the history, newest first: items a, b, c, d, e before Apply
            // become the new directory, a, b, c, d, and e drops out.
            Assert.Equal(new[] { "/srv/tftp-new" }.Concat(before.Take(4)), Enumerable.Range(11, 5).Select(i => (string)preferences[i]));
            string serverIp = program.Ui(() => TestSupport.Get<IPAddressControl>(pane, "ipAddressControlTftpServerIp").Text);
            Assert.Equal(serverIp, preferences[8]);
            // The client's TFTP server (column 5) and subnet (column 3) were rewritten from the
            // pane's server IP and subnet mask.
            Assert.Equal(serverIp, reread.SelectByMac("00-90-8f-24-00-01")[5]);
            Assert.Equal(program.Ui(() => TestSupport.Get<IPAddressControl>(pane, "ipAddressControlSubnetMask").Text), reread.SelectByMac("00-90-8f-24-00-01")[3]);
            program.Ui(() => program.Clients.Activate());
        }
    }

    [Collection("Program")]
    public class MonitorTests
    {
        private readonly ProgramFixture program;

        public MonitorTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Adds a monitor row with a client text in column 1 and a status in column 4, and returns
        /// the id the row holds in column 0 after Add.
        /// </summary>
        private int AddRow(string client, string status)
        {
            return program.Ui(() =>
            {
                DataRow row = program.Monitor.mDgvDataTable.NewRow();
                row[1] = client;
                row[4] = status;
                row[7] = -1;
                program.Monitor.mDgvDataTable.Rows.Add(row);
                return (int)row[0];
            });
        }

        /// <summary>
        /// Makes the row with that id current and calls the grid's double-click handler with a left
        /// double click on the row's first cell.
        /// </summary>
        private void DoubleClick(int rowId)
        {
            program.Ui(() =>
            {
                DataGridView grid = TestSupport.Get<DataGridView>(program.Monitor, "dgvMonitorForm");
                // Rows are matched by id through the bound DataRowView, because the grid's order
                // need not follow the table's.
                int index = grid.Rows.Cast<DataGridViewRow>().Single(row => (int)((DataRowView)row.DataBoundItem)[0] == rowId).Index;
                grid.CurrentCell = grid.Rows[index].Cells[0];
                TestSupport.Call(program.Monitor, "dgvMonitorForm_CellMouseDoubleClick", grid,
                    new DataGridViewCellMouseEventArgs(0, index, 1, 1, new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0)));
            });
        }

        [Fact]
        public void ClearKeepsOnlyRowsStillLoading()
        {
            AddRow("10.1.8.1", "Loading");
            AddRow("10.1.8.2", "Finished");
            AddRow("00-90-8F-25-00-01", "ClientFound");
            int waiting = AddRow("10.1.8.3", "Waiting");

            program.Ui(() => TestSupport.Get<ToolStripButton>(program.Monitor, "toolStripClearButton").PerformClick());

            // Distinct yields exactly Loading: every row left after Clear, from this test or an
            // earlier one, is still loading, and at least one is.
            Assert.Equal(new[] { "Loading" }, program.Ui(() => program.Monitor.mDgvDataTable.Rows.Cast<DataRow>().Select(row => (string)row[4]).Distinct().ToArray()));
            // The transfer of a row cleared while Waiting goes on reporting; its reports are dropped.
            program.Ui(() => TestSupport.Call(program.Monitor, "privateTftpServerBgw_ProgressChanged", null,
                new ProgressChangedEventArgs(10, new TftpPrivateServerMonitorMessage(TftpClientStatus.Loading, waiting))));
        }

        [Fact]
        public void DoubleClickShowsTheClientInClientConfiguration()
        {
            ClientConfiguration clients = program.Clients;
            program.Ui(() => clients.Activate());
            program.Ui(() => program.Database.InsertNewClientsInformation(TestSupport.Client("00-90-8f-26-00-01", "10.1.9.1")));

            // The monitor shows the MAC in upper case, and the matching client, stored in lower
            // case, becomes the selected grid row.
            DoubleClick(AddRow("00-90-8F-26-00-01", "ClientFound"));
            Assert.Equal("00-90-8f-26-00-01", program.Ui(() => (string)TestSupport.Get<DataGridView>(clients, "dgvClients").SelectedRows[0].Cells[0].Value));

            // For a MAC with no client, no row is selected and the editor offers an editable MAC
            // box holding that MAC in lower case.
            DoubleClick(AddRow("00-90-8F-26-00-09", "ClientNotFound"));
            Assert.Equal(0, program.Ui(() => TestSupport.Get<DataGridView>(clients, "dgvClients").SelectedRows.Count));
            Assert.Equal("00-90-8f-26-00-09", program.Ui(() => TestSupport.Get<MaskedTextBox>(clients, "maskedTxtBxClientMac").Text));
            Assert.False(program.Ui(() => TestSupport.Get<MaskedTextBox>(clients, "maskedTxtBxClientMac").ReadOnly));
        }
    }
}
