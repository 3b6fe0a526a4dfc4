/*
 * Shared test plumbing: helpers reset the database file, build client records, reach private
 * members by reflection and receive UDP datagrams with a timeout. ProgramFixture runs the real
 * main window on its own STA thread. Tests pass lambdas to ProgramFixture.Ui, which runs them on
 * that thread and answers any message box they raise. Classes in the "Program" collection share
 * one fixture, so they share one window and one DatabaseActions. The assembly attribute turns off
 * parallel runs because all tests also share the database file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalviRel.Tests
{
    static class TestSupport
    {
        /// <summary>The database file DatabaseActions uses in this process.</summary>
        public static string DatabaseFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    Application.CompanyName.TrimEnd('.'), Application.ProductName, "ZalviRelDb.xml");
            }
        }

        /// <summary>
        /// Deleting the file makes the new instance start from the defaults, as
        /// DatabaseActionsTests expects.
        /// </summary>
        public static DatabaseActions FreshDatabase()
        {
            File.Delete(DatabaseFile);
            return new DatabaseActions();
        }

        public static ClientInformation Client(string mac, string ip, bool active = true, string bootFile = "",
            string iniFile = "", bool flashBurn = false, string newMac = "")
        {
            // Subnet, gateway and TFTP server are fixed, and the name is built from the MAC.
            return new ClientInformation(mac, "name " + mac, ip, "255.255.255.0", "10.1.2.254", "10.1.2.3",
                bootFile, iniFile, flashBurn, active, newMac);
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            // Finds only non-public instance methods, which is how tests call the panes' event
            // handlers directly.
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        public static string TempDirectory()
        {
            string directory = Path.Combine(Path.GetTempPath(), "zalvirel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            return directory;
        }

        /// <summary>Receives one datagram or returns null when none comes in time.</summary>
        public static byte[] Receive(UdpClient udpClient, ref IPEndPoint from, int timeout = 3000)
        {
            // A receive that runs past the timeout throws SocketException, which the catch turns
            // into null.
            udpClient.Client.ReceiveTimeout = timeout;
            try
            {
                return udpClient.Receive(ref from);
            }
            catch (SocketException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The main window as Program builds it, running its own message loop, with a fresh database.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        public Form MainForm;
        public MonitorForm Monitor;
        public ClientConfiguration Clients;
        public Preferences Preferences;
        public DatabaseActions Database;
        private readonly Thread uiThread;

        public ProgramFixture()
        {
            File.Delete(TestSupport.DatabaseFile);
            ManualResetEvent ready = new ManualResetEvent(false);
            // The window is created and run on this thread, so every later access to it must go
            // through Ui.
            uiThread = new Thread(() =>
            {
                MainForm = Program.CreateMainForm();
                MainForm.Shown += (sender, e) => ready.Set();
                Application.Run(MainForm);
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.IsBackground = true;
            uiThread.Start();
            Assert.True(ready.WaitOne(30000), "main window did not show");

            Ui(() =>
            {
                // The main window's first control is the dock panel holding the panes; Single
                // fails the fixture if a pane is missing or doubled.
                DockPanel panel = (DockPanel)MainForm.Controls[0];
                Monitor = panel.Contents.OfType<MonitorForm>().Single();
                Clients = panel.Contents.OfType<ClientConfiguration>().Single();
                Preferences = panel.Contents.OfType<Preferences>().Single();
                // The monitor's own DatabaseActions; the form tests insert through it and expect
                // the rows in the panes' grids.
                Database = Monitor.clientsDatabaseActions;
            });
            // The BOOTP server is up once the TFTP worker it starts is running.
            WaitFor(() => TestSupport.Get<System.ComponentModel.BackgroundWorker>(Monitor, "mTftpGeneralServerBackgroundWorker").IsBusy);
        }

        /// <summary>
        /// Runs the action on the window's thread, answers each message box it shows with the
        /// button named, and returns the texts of those boxes.
        /// </summary>
        public List<string> Ui(Action action, string answer = "OK")
        {
            List<string> texts = new List<string>();
            // BeginInvoke keeps this thread free while the action sits in a modal message box.
            IAsyncResult result = MainForm.BeginInvoke(action);
            DateTime end = DateTime.Now.AddMinutes(1);
            while (!result.AsyncWaitHandle.WaitOne(50))
            {
                if (DateTime.Now > end)
                    Assert.Fail("the window's thread is still busy; open forms: "
                        + string.Join(", ", Ui(() => Application.OpenForms.Cast<Form>().Select(form => form.GetType().Name).ToArray())));
                // A modal box runs its own message loop, so this Invoke still reaches the window's
                // thread and clicks whatever box is open.
                MainForm.Invoke((Action)(() => AnswerMessageBoxes(texts, answer)));
            }
            // EndInvoke rethrows an exception raised by the action, so failures inside the window
            // surface in the test.
            MainForm.EndInvoke(result);
            return texts;
        }

        public T Ui<T>(Func<T> function)
        {
            // Plain Invoke, so an action that opens a message box here would block; tests use it
            // for reads and silent steps.
            return (T)MainForm.Invoke(function);
        }

        public void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!Ui(condition))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        private static void AnswerMessageBoxes(List<string> texts, string answer)
        {
            // Walks a copy of the list, because clicking a button closes the box and changes
            // OpenForms.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().Name != "MessageBoxForm" || !form.Visible)
                    continue;
                texts.Add(TestSupport.Get<string>(form, "msgbox_text"));
                Button[] buttons = TestSupport.Get<Button[]>(form, "buttons");
                // An ampersand marks an access key in a caption, so "&Yes" matches "Yes"; First
                // throws if no button has that caption.
                buttons.First(button => button != null && button.Text.Replace("&", "") == answer).PerformClick();
            }
        }

        public void Dispose()
        {
            // Ends the window's message loop before the runner exits, so the runtime does not
            // stop that thread inside Windows Forms.
            MainForm.Invoke((Action)(() => MainForm.Dispose()));
            Assert.True(uiThread.Join(10000), "the window's thread did not end");
        }
    }

    /// <summary>
    /// xUnit creates one ProgramFixture for all classes in this collection and disposes it after
    /// the last one.
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
