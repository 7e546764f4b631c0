/*
 * Shows a modal choice of two or three labelled radio buttons and reports the choice as a
 * zero-based index. The Option setters only set button text. Option3 and Setting then call
 * UpdateOptions, which hides and unchecks the third button when its text is empty. It also moves
 * OK and Cancel 14 pixels below the last visible button, resizes the client area to fit, and
 * enables OK only while Setting is not -1. Each button's CheckedChanged keeps OK's enabled state
 * up to date as the user clicks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// A choice of two or three options shown as radio buttons under a prompt. Setting is the
    /// index of the chosen option counted from 0 (Option1 = 0, Option2 = 1, Option3 = 2), or -1
    /// when none is chosen. The third option is shown only when Option3 is set. OK is enabled
    /// once an option is chosen. The help file and keyword are accepted for the callers' sake;
    /// there is no help viewer.
    /// </summary>
    public class RadioParameterForm : Form
    {
        private Label promptLabel;
        private RadioButton option1Radio;
        private RadioButton option2Radio;
        private RadioButton option3Radio;
        private Button okButton;
        private Button cancelButton;
        private IContainer components;

        public RadioParameterForm(string helpFile, string helpKeyword)
        {
            this.InitializeComponent();
            // At this point the Option3 text is still empty. The form therefore starts in its
            // two-option layout with OK disabled.
            this.UpdateOptions();
        }

        public string Prompt
        {
            set { this.promptLabel.Text = value == null ? string.Empty : value; }
        }

        public string Option1
        {
            set { this.option1Radio.Text = value == null ? string.Empty : value; }
        }

        public string Option2
        {
            set { this.option2Radio.Text = value == null ? string.Empty : value; }
        }

        /// <summary>
        /// The third option; without it (null or empty) only two are shown.
        /// </summary>
        public string Option3
        {
            set
            {
                this.option3Radio.Text = value == null ? string.Empty : value;
                this.UpdateOptions();
            }
        }

        /// <summary>
        /// The chosen option counted from 0; -1 when none is. Setting an index that is not shown
        /// chooses none.
        /// </summary>
        public int Setting
        {
            get
            {
                RadioButton[] options = this.Options();
                for (int i = 0; i < options.Length; i++)
                {
                    // IsShown guards against a hidden third button that is still checked. Such a
                    // button never counts as the choice.
                    if (options[i].Checked && this.IsShown(i))
                    {
                        return i;
                    }
                }
                return -1;
            }
            set
            {
                RadioButton[] options = this.Options();
                for (int i = 0; i < options.Length; i++)
                {
                    // Every button is assigned, false ones included, so an earlier choice is
                    // always cleared. For example, -1 or any value above 2 unchecks all three
                    // buttons.
                    options[i].Checked = i == value && this.IsShown(i);
                }
                this.UpdateOptions();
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

        private RadioButton[] Options()
        {
            return new RadioButton[] { this.option1Radio, this.option2Radio, this.option3Radio };
        }

        private bool IsShown(int index)
        {
            // Indices 0 and 1 are always shown. Index 2 is shown only when the Option3 text is
            // non-empty.
            return index < 2 || this.option3Radio.Text.Length > 0;
        }

        private void UpdateOptions()
        {
            bool hasThird = this.IsShown(2);
            if (!hasThird)
            {
                // Unchecking here means a choice made before Option3 was cleared does not come
                // back if a third option is set again later.
                this.option3Radio.Checked = false;
            }
            this.option3Radio.Visible = hasThird;
            int bottom = hasThird ? this.option3Radio.Bottom : this.option2Radio.Bottom;
            // With two options, option2 ends at 62+22=84, so the buttons move to 98 and the client
            // height becomes 98+23+12=133. With three options, they move to 122 and the height
            // becomes 157, the designer's size.
            this.okButton.Top = bottom + 14;
            this.cancelButton.Top = bottom + 14;
            this.ClientSize = new Size(this.ClientSize.Width, this.okButton.Bottom + 12);
            this.okButton.Enabled = this.Setting >= 0;
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.promptLabel = new Label();
            this.option1Radio = new RadioButton();
            this.option2Radio = new RadioButton();
            this.option3Radio = new RadioButton();
            this.okButton = new Button();
            this.cancelButton = new Button();
            base.SuspendLayout();
            this.promptLabel.Location = new Point(12, 12);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Size = new Size(330, 20);
            this.promptLabel.TabIndex = 0;
            this.promptLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.option1Radio.Location = new Point(24, 38);
            this.option1Radio.Name = "option1";
            this.option1Radio.Size = new Size(318, 22);
            this.option1Radio.TabIndex = 1;
            this.option1Radio.CheckedChanged += new EventHandler(this.option_CheckedChanged);
            this.option2Radio.Location = new Point(24, 62);
            this.option2Radio.Name = "option2";
            this.option2Radio.Size = new Size(318, 22);
            this.option2Radio.TabIndex = 2;
            this.option2Radio.CheckedChanged += new EventHandler(this.option_CheckedChanged);
            this.option3Radio.Location = new Point(24, 86);
            this.option3Radio.Name = "option3";
            this.option3Radio.Size = new Size(318, 22);
            this.option3Radio.TabIndex = 3;
            this.option3Radio.CheckedChanged += new EventHandler(this.option_CheckedChanged);
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(186, 122);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(267, 122);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            base.AcceptButton = this.okButton;
            base.CancelButton = this.cancelButton;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(354, 157);
            base.Controls.Add(this.promptLabel);
            base.Controls.Add(this.option1Radio);
            base.Controls.Add(this.option2Radio);
            base.Controls.Add(this.option3Radio);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.cancelButton);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "RadioParameterForm";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Setting";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void option_CheckedChanged(object sender, EventArgs e)
        {
            // Runs for both buttons in a change: the one being unchecked and the one being
            // checked.
            this.okButton.Enabled = this.Setting >= 0;
        }
    }
}
