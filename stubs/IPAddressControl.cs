/*
 * Stand-in for the outside IP address box control (IPAddressControlLib), which no registry serves.
 * Four octet boxes joined by dots: Text reads them joined ("..." when empty) and setting it fills
 * the four boxes. Only the members ZalviRel calls are here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IPAddressControlLib
{
    public class IPAddressControl : Panel
    {
        private readonly TextBox[] mOctets = new TextBox[4];

        public IPAddressControl()
        {
            for (int i = 0; i < mOctets.Length; i++)
            {
                mOctets[i] = new TextBox { BorderStyle = BorderStyle.None, MaxLength = 3, TextAlign = HorizontalAlignment.Center };
                mOctets[i].TextChanged += (sender, e) => OnTextChanged(EventArgs.Empty);
                mOctets[i].KeyPress += Octet_KeyPress;
            }
            Controls.AddRange(mOctets);
        }

        public bool AllowInternalTab { get; set; }

        public bool AutoHeight { get; set; }

        public bool ReadOnly
        {
            get { return mOctets[0].ReadOnly; }
            set { foreach (TextBox octet in mOctets) octet.ReadOnly = value; }
        }

        public override string Text
        {
            get { return string.Join(".", Array.ConvertAll(mOctets, octet => octet.Text)); }
            set
            {
                string[] parts = (value ?? string.Empty).Split('.');
                for (int i = 0; i < mOctets.Length; i++)
                    mOctets[i].Text = i < parts.Length ? parts[i] : string.Empty;
            }
        }

        // A dot typed in an octet moves on to the next one.
        private void Octet_KeyPress(object sender, KeyPressEventArgs e)
        {
            int next = Array.IndexOf(mOctets, sender) + 1;
            if (e.KeyChar == '.')
            {
                e.Handled = true;
                if (next < mOctets.Length)
                {
                    mOctets[next].Focus();
                    mOctets[next].SelectAll();
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int width = ClientSize.Width / mOctets.Length;
            for (int i = 0; i < mOctets.Length; i++)
                mOctets[i].Bounds = new Rectangle(i * width + 2, 2, width - 6, ClientSize.Height - 4);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int width = ClientSize.Width / mOctets.Length;
            for (int i = 1; i < mOctets.Length; i++)
                e.Graphics.DrawString(".", Font, SystemBrushes.ControlText, i * width - 5, 1);
        }
    }
}
