/*
 * A dockable About tab with no close button, opened as a document inside a given dock panel. The
 * constructor builds the form, and Initialize must be called next to store the panel, set the tab
 * text and show the window there.
 */
using WeifenLuo.WinFormsUI.Docking;
using System.Windows.Forms;
using System.Drawing;


namespace ZalviRel
{
    /// <summary>
    /// About window
    /// </summary>
    public class About : DockContent
    {
        private DockPanel mMainPanel;
        private System.ComponentModel.IContainer components = null;

        public DockPanel mainPanel
        {
            get { return this.mMainPanel; }
            set { this.mMainPanel = value; }
        }

        public About()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// initialize the window
        /// </summary>
        /// <param name="mainDockPanel">main panel</param>
        public void Initialize(DockPanel mainDockPanel)
        {
            this.mMainPanel = mainDockPanel;
            this.TabText = "About";
            // Document state opens the window as a tab in the panel's document area.
            this.ShowHint = DockState.Document;

            this.Show(mMainPanel);
        }
        #region dispose
        /// <summary>
        /// dispose window
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components, so it stays null unless something else
            // assigns it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// initialize all visual components and attributes
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // About
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.CloseButton = false;
            this.CloseButtonVisible = false;           
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.Name = "About";
            this.Text = "About";
            this.ResumeLayout(false);            
        }       
    }
}
