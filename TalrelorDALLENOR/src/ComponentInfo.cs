using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// A small borderless popup with a few lines of detail about a component of the schematic
    /// (raw voltages and the like), shown like a tooltip: the owner centres it on the mouse
    /// pointer (Location) and shows it with Display(true). When autoHide is set, it hides itself
    /// once the pointer leaves it; otherwise only Display(false) or Hide() does. It is shown
    /// without taking the focus, so the form below is not deactivated.
    /// </summary>
    public class ComponentInfo : Form
    {
        /// <summary>
        /// The client sizes of the popup for the size argument 0 (small), 1 (medium) and 2
        /// (large); other values give the small one.
        /// </summary>
        private static readonly Size[] Sizes = new Size[] { new Size(240, 80), new Size(320, 120), new Size(420, 180) };

        private readonly bool autoHide;
        private Label infoText;
        private Timer pointerTimer;
        private IContainer components;

        public ComponentInfo(bool autoHide, int size)
        {
            this.autoHide = autoHide;
            this.InitializeComponent();
            this.ClientSize = size >= 0 && size < Sizes.Length ? Sizes[size] : Sizes[0];
        }

        public void SetText(string text)
        {
            this.infoText.Text = text == null ? string.Empty : text;
        }

        /// <summary>
        /// Shows (true) or hides (false) the popup, above the other windows and without a taskbar
        /// entry.
        /// </summary>
        public void Display(bool show)
        {
            if (show)
            {
                this.Show();
                this.BringToFront();
                this.pointerTimer.Enabled = this.autoHide;
            }
            else
            {
                this.Hide();
            }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.infoText = new Label();
            base.SuspendLayout();
            this.infoText.BackColor = SystemColors.Info;
            this.infoText.BorderStyle = BorderStyle.FixedSingle;
            this.infoText.Dock = DockStyle.Fill;
            this.infoText.ForeColor = SystemColors.InfoText;
            this.infoText.Name = "infoText";
            this.infoText.Padding = new Padding(6);
            this.infoText.TabIndex = 0;
            this.infoText.TextAlign = ContentAlignment.MiddleLeft;
            this.pointerTimer = new Timer(this.components);
            this.pointerTimer.Interval = 200;
            this.pointerTimer.Tick += new EventHandler(this.pointerTimer_Tick);
            base.AutoScaleMode = AutoScaleMode.None;
            base.BackColor = SystemColors.Info;
            base.ClientSize = Sizes[0];
            base.Controls.Add(this.infoText);
            base.FormBorderStyle = FormBorderStyle.None;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ComponentInfo";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.Manual;
            base.TopMost = true;
            base.VisibleChanged += new EventHandler(this.ComponentInfo_VisibleChanged);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Hides the popup once the pointer is no longer over it (a few pixels of slack).
        /// </summary>
        private void pointerTimer_Tick(object sender, EventArgs e)
        {
            Rectangle area = this.Bounds;
            area.Inflate(4, 4);
            if (!area.Contains(Control.MousePosition))
            {
                this.Hide();
            }
        }

        private void ComponentInfo_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                this.pointerTimer.Enabled = false;
            }
        }
    }
}
