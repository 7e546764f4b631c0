using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The setpoint dialog: one entry box with its prompt, units and allowed range. OK (or Enter)
    /// closes the dialog only for a number within [Minimum, Maximum] or, when OffIsZero is set,
    /// for the Off text (ConsoleTextBox.OffText, any case). Anything else leaves the dialog open
    /// and shows the allowed entries below the box. Numbers are read in the current culture, as
    /// the instrument server reads the setpoint text that the callers pass on.
    /// The help file and keyword are accepted for the callers' sake; there is no help viewer.
    /// </summary>
    public class ParameterForm : Form
    {
        private Label promptLabel;
        private TextBox settingText;
        private Label unitsLabel;
        private Label rangeLabel;
        private Label errorText;
        private Button okButton;
        private Button cancelButton;
        private IContainer components;

        private float minimum = float.NegativeInfinity;
        private float maximum = float.PositiveInfinity;
        private string units = string.Empty;
        private bool offIsZero;
        private int minimumWidth;

        public ParameterForm()
        {
            this.InitializeComponent();
            this.minimumWidth = this.ClientSize.Width;
            this.UpdateRange();
        }

        public ParameterForm(string helpFile, string helpKeyword) : this()
        {
        }

        /// <summary>
        /// The text of the entry box. Before the dialog is shown it is the current setpoint (which
        /// may be the Off text); after OK it is the accepted entry, the Off text being given as
        /// ConsoleTextBox.OffText.
        /// </summary>
        public string Setting
        {
            get { return this.settingText.Text; }
            set
            {
                this.settingText.Text = value == null ? string.Empty : value;
                this.errorText.Text = string.Empty;
            }
        }

        /// <summary>
        /// The entry as a number: 0 for the Off text when OffIsZero is set, NaN when the entry is
        /// not a number.
        /// </summary>
        public float SettingValue
        {
            get
            {
                string text = this.settingText.Text.Trim();
                if (this.offIsZero && IsOffText(text))
                {
                    return 0f;
                }
                float value;
                return TryParse(text, out value) ? value : float.NaN;
            }
        }

        /// <summary>
        /// The lowest number accepted.
        /// </summary>
        public float Minimum
        {
            set
            {
                this.minimum = value;
                this.UpdateRange();
            }
        }

        /// <summary>
        /// The highest number accepted.
        /// </summary>
        public float Maximum
        {
            set
            {
                this.maximum = value;
                this.UpdateRange();
            }
        }

        public string Prompt
        {
            set { this.promptLabel.Text = value == null ? string.Empty : value; }
        }

        public string Units
        {
            set
            {
                this.units = value == null ? string.Empty : value;
                this.unitsLabel.Text = this.units;
                this.UpdateRange();
            }
        }

        /// <summary>
        /// Whether the Off text is accepted; it then counts as 0 in SettingValue.
        /// </summary>
        public bool OffIsZero
        {
            set
            {
                this.offIsZero = value;
                this.UpdateRange();
            }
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
            this.promptLabel = new Label();
            this.settingText = new TextBox();
            this.unitsLabel = new Label();
            this.rangeLabel = new Label();
            this.errorText = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            base.SuspendLayout();
            this.promptLabel.Location = new Point(12, 12);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Size = new Size(330, 20);
            this.promptLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.promptLabel.TabIndex = 0;
            this.promptLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.settingText.Location = new Point(12, 38);
            this.settingText.Name = "settingText";
            this.settingText.Size = new Size(100, 20);
            this.settingText.TabIndex = 1;
            this.settingText.TextChanged += new EventHandler(this.settingText_TextChanged);
            this.unitsLabel.Location = new Point(118, 38);
            this.unitsLabel.Name = "unitsLabel";
            this.unitsLabel.Size = new Size(0, 20);
            this.unitsLabel.TabIndex = 2;
            this.unitsLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.rangeLabel.Location = new Point(200, 38);
            this.rangeLabel.Name = "rangeLabel";
            this.rangeLabel.Size = new Size(142, 20);
            this.rangeLabel.TabIndex = 3;
            this.rangeLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.errorText.ForeColor = Color.Red;
            this.errorText.Location = new Point(12, 64);
            this.errorText.Name = "errorText";
            this.errorText.Size = new Size(330, 32);
            this.errorText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.errorText.TabIndex = 4;
            this.okButton.Location = new Point(186, 104);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(267, 104);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            base.AcceptButton = this.okButton;
            base.CancelButton = this.cancelButton;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(354, 139);
            base.Controls.Add(this.promptLabel);
            base.Controls.Add(this.settingText);
            base.Controls.Add(this.unitsLabel);
            base.Controls.Add(this.rangeLabel);
            base.Controls.Add(this.errorText);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.cancelButton);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ParameterForm";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Setpoint";
            base.Shown += new EventHandler(this.ParameterForm_Shown);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void ParameterForm_Shown(object sender, EventArgs e)
        {
            this.settingText.Focus();
            this.settingText.SelectAll();
        }

        private void settingText_TextChanged(object sender, EventArgs e)
        {
            this.errorText.Text = string.Empty;
        }

        /// <summary>
        /// OK, also reached with Enter (the form's AcceptButton): closes with DialogResult.OK only
        /// for an allowed entry.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            string text = this.settingText.Text.Trim();
            if (this.offIsZero && IsOffText(text))
            {
                this.settingText.Text = ConsoleTextBox.OffText;
            }
            else
            {
                float value;
                if (!TryParse(text, out value) || value < this.minimum || value > this.maximum)
                {
                    this.errorText.Text = "Enter " + this.AllowedEntries() + ".";
                    this.settingText.Focus();
                    this.settingText.SelectAll();
                    return;
                }
                this.settingText.Text = text;
            }
            this.errorText.Text = string.Empty;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void UpdateRange()
        {
            string range = this.RangeText();
            if (this.offIsZero)
            {
                range = range.Length == 0 ? "number or " + ConsoleTextBox.OffText : range + ", or " + ConsoleTextBox.OffText;
            }
            this.rangeLabel.Text = range.Length == 0 ? string.Empty : "(" + range + ")";
            this.LayoutUnitsAndRange();
        }

        /// <summary>
        /// Places the range just after the units and widens the dialog when they do not fit.
        /// </summary>
        private void LayoutUnitsAndRange()
        {
            this.unitsLabel.Width = this.unitsLabel.Text.Length == 0 ? 0 : this.unitsLabel.PreferredWidth;
            this.rangeLabel.Left = this.unitsLabel.Right + 6;
            this.rangeLabel.Width = this.rangeLabel.PreferredWidth;
            int width = Math.Max(this.minimumWidth, this.rangeLabel.Right + 12);
            if (this.ClientSize.Width != width)
            {
                this.ClientSize = new Size(width, this.ClientSize.Height);
            }
        }

        /// <summary>
        /// The range as text, e.g. "4 to 40"; empty when neither limit is set.
        /// </summary>
        private string RangeText()
        {
            bool hasMinimum = !float.IsInfinity(this.minimum);
            bool hasMaximum = !float.IsInfinity(this.maximum);
            if (hasMinimum && hasMaximum)
            {
                return Format(this.minimum) + " to " + Format(this.maximum);
            }
            if (hasMinimum)
            {
                return "at least " + Format(this.minimum);
            }
            if (hasMaximum)
            {
                return "at most " + Format(this.maximum);
            }
            return string.Empty;
        }

        /// <summary>
        /// What OK accepts, for the error text, e.g. "a number from 4 to 40 °C, or Off".
        /// </summary>
        private string AllowedEntries()
        {
            bool hasMinimum = !float.IsInfinity(this.minimum);
            bool hasMaximum = !float.IsInfinity(this.maximum);
            string allowed;
            if (hasMinimum && hasMaximum)
            {
                allowed = "a number from " + Format(this.minimum) + " to " + Format(this.maximum);
            }
            else
            {
                string range = this.RangeText();
                allowed = range.Length == 0 ? "a number" : "a number " + range;
            }
            if (this.units.Length > 0)
            {
                allowed += " " + this.units;
            }
            if (this.offIsZero)
            {
                allowed += ", or " + ConsoleTextBox.OffText;
            }
            return allowed;
        }

        private static bool TryParse(string text, out float value)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                && !float.IsNaN(value) && !float.IsInfinity(value);
        }

        private static bool IsOffText(string text)
        {
            return string.Equals(text, ConsoleTextBox.OffText, StringComparison.OrdinalIgnoreCase);
        }

        private static string Format(float value)
        {
            return value.ToString("G", CultureInfo.CurrentCulture);
        }
    }
}
