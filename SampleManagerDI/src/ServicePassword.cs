/*
 * A modal password prompt in which OK never closes the dialog. okButton has no DialogResult, and
 * its handler empties the box, shows the refusal and puts the focus back in the box.
 * passwordText_TextChanged clears the message only while the box holds text, so the message stays
 * until something new is typed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talrelor.DALLENOR.CommonForms
{
	/// <summary>
	/// Asks for the service password that opens service mode. No service password is configured
	/// in this installation, so no entry is accepted: OK always answers that the password is not
	/// accepted, service mode stays off, and the dialog only closes with Cancel.
	/// </summary>
	public class ServicePassword : Form
	{
		private Label promptLabel;
		private TextBox passwordText;
		private Label errorText;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public ServicePassword()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			promptLabel = new Label();
			passwordText = new TextBox();
			errorText = new Label();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			promptLabel.Location = new Point(12, 12);
			promptLabel.Name = "promptLabel";
			promptLabel.Size = new Size(300, 20);
			promptLabel.TabIndex = 0;
			promptLabel.Text = "Enter the service password:";
			promptLabel.TextAlign = ContentAlignment.MiddleLeft;
			passwordText.Location = new Point(12, 38);
			passwordText.Name = "passwordText";
			passwordText.Size = new Size(300, 20);
			passwordText.TabIndex = 1;
			passwordText.UseSystemPasswordChar = true;
			passwordText.TextChanged += new EventHandler(passwordText_TextChanged);
			errorText.ForeColor = Color.Red;
			errorText.Location = new Point(12, 64);
			errorText.Name = "errorText";
			errorText.Size = new Size(300, 20);
			errorText.TabIndex = 2;
			okButton.Location = new Point(156, 94);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 3;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(237, 94);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 4;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(324, 129);
			Controls.Add(promptLabel);
			Controls.Add(passwordText);
			Controls.Add(errorText);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ServicePassword";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Service Password";
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// There is no service password to compare with, so the entry is refused.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			passwordText.Text = string.Empty;
			errorText.Text = "The password is not accepted.";
			passwordText.Focus();
		}

		private void passwordText_TextChanged(object sender, EventArgs e)
		{
			// Emptying the box, whether by OK or by deleting, keeps the message.
			if (passwordText.Text.Length > 0)
			{
				errorText.Text = string.Empty;
			}
		}
	}
}
