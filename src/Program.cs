/*
 * Builds the main window and runs it. The window is a form filled by one DockPanel with the plain
 * theme. One DatabaseActions instance is handed to the preferences, client configuration and
 * monitor panes, and every pane gets the dock panel through its Initialize call. The monitor's
 * request to view a client's details is routed to the client configuration pane.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace ZalviRel
{
    /// <summary>
    /// Starts ZalviRel: a main window holding one dock panel, and the panes sharing one database.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for clipboard, drag-and-drop and common
        /// dialogs, and docking drags panes.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(CreateMainForm());
        }

        /// <summary>
        /// Builds the main window with its panes, as Main runs it.
        /// </summary>
        internal static Form CreateMainForm()
        {
            Form mainForm = new Form();
            mainForm.Text = Application.ProductName;
            mainForm.Size = new Size(1100, 720);

            DockPanel mainDockPanel = new DockPanel();
            mainDockPanel.Dock = DockStyle.Fill;
            mainDockPanel.DocumentStyle = DocumentStyle.DockingWindow;
            // In DockPanelSuite a portion greater than 1 counts as pixels, so the left dock area
            // starts 400 pixels wide rather than as a fraction of the panel.
            mainDockPanel.DockLeftPortion = 400;
            mainDockPanel.Theme = new PlainDockTheme.PlainTheme();
            mainForm.Controls.Add(mainDockPanel);

            DatabaseActions databaseActions = new DatabaseActions();

            Preferences preferences = new Preferences();
            preferences.Initialize(mainDockPanel, databaseActions);
            ClientConfiguration clientConfiguration = new ClientConfiguration();
            clientConfiguration.Initialize(mainDockPanel, databaseActions);

            About about = new About();
            about.Initialize(mainDockPanel);
            MonitorForm monitorForm = new MonitorForm();
            // Subscribed before Initialize, so the client configuration pane's handler is already
            // attached when the monitor starts up.
            monitorForm.ViewClientDetailesFromMonitor += clientConfiguration.ViewClientDetailesFromMonitor;
            monitorForm.Initialize(mainDockPanel, databaseActions);

            return mainForm;
        }
    }
}
