/*
 * A dialog for one user log entry. SelectedInstrument updates the instrument label, and every edit
 * to the entry turns OK on or off and clears any earlier error. OK writes the trimmed text through
 * a LogWriter for "Console" and closes the dialog only when that write returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// Adds a user entry to the system log for the selected instrument. OK (enabled once there is
	/// text) writes the entry, on one line, with the type "User"; when the log cannot be written,
	/// the dialog says so and stays open.
	/// </summary>
	public class AddLogEntry : Form
	{
		private string selectedInstrument = string.Empty;

		private Label instrumentLabel;
		private Label entryLabel;
		private TextBox entryText;
		private Label errorText;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public AddLogEntry()
		{
			InitializeComponent();
			ShowInstrument();
			// OK stays disabled until the entry holds text that is not blank.
			okButton.Enabled = false;
		}

		/// <summary>
		/// The instrument the entry is about.
		/// </summary>
		public string SelectedInstrument
		{
			set
			{
				// Null is stored as empty, so ShowInstrument shows "(none)".
				selectedInstrument = value == null ? string.Empty : value;
				ShowInstrument();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void ShowInstrument()
		{
			instrumentLabel.Text = "Instrument: " + (selectedInstrument.Length > 0 ? selectedInstrument : "(none)");
		}

		private void InitializeComponent()
		{
			components = new Container();
			instrumentLabel = new Label();
			entryLabel = new Label();
			entryText = new TextBox();
			errorText = new Label();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			instrumentLabel.Location = new Point(12, 12);
			instrumentLabel.Name = "instrumentLabel";
			instrumentLabel.Size = new Size(360, 20);
			instrumentLabel.TabIndex = 0;
			instrumentLabel.TextAlign = ContentAlignment.MiddleLeft;
			entryLabel.Location = new Point(12, 36);
			entryLabel.Name = "entryLabel";
			entryLabel.Size = new Size(360, 20);
			entryLabel.TabIndex = 1;
			entryLabel.Text = "Log entry:";
			entryLabel.TextAlign = ContentAlignment.MiddleLeft;
			entryText.Location = new Point(12, 60);
			entryText.Multiline = true;
			entryText.Name = "entryText";
			entryText.ScrollBars = ScrollBars.Vertical;
			entryText.Size = new Size(360, 100);
			entryText.TabIndex = 2;
			entryText.TextChanged += new EventHandler(entryText_TextChanged);
			errorText.ForeColor = Color.Red;
			errorText.Location = new Point(12, 166);
			errorText.Name = "errorText";
			errorText.Size = new Size(360, 20);
			errorText.TabIndex = 3;
			okButton.Location = new Point(216, 194);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 4;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(297, 194);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 5;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(384, 229);
			Controls.Add(instrumentLabel);
			Controls.Add(entryLabel);
			Controls.Add(entryText);
			Controls.Add(errorText);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AddLogEntry";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Create Log Entry";
			ResumeLayout(false);
			PerformLayout();
		}

		private void entryText_TextChanged(object sender, EventArgs e)
		{
			// Text made only of whitespace keeps OK disabled.
			okButton.Enabled = entryText.Text.Trim().Length > 0;
			errorText.Text = string.Empty;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			string text = entryText.Text.Trim();
			// Blank text writes nothing and leaves the dialog open.
			if (text.Length == 0)
			{
				return;
			}
			try
			{
				new Talrelor.DALLENOR.LogWriter.LogWriter("Console").Alarm("User", selectedInstrument, text);
			}
			catch (Exception ex)
			{
				// Only file and access errors are reported in the dialog; any other exception is
				// passed on to the caller.
				if (!(ex is IOException) && !(ex is UnauthorizedAccessException))
				{
					throw;
				}
				TraceLog.WriteException(ex, "AddLogEntry");
				errorText.Text = "The log entry could not be written.";
				return;
			}
			// The dialog result is set only after a successful write.
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
