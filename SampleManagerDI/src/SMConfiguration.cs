/*
 * A modal dialog that edits a sample organizer's serial number and network address. The caller
 * sets SerialNumber, shows the dialog and, after OK, reads SerialNumber and IpAddress, both
 * trimmed. OK has no DialogResult of its own, so okButton_Click decides whether to close. It
 * closes with OK only when the address is empty or passes IsIPv4Address; otherwise it writes
 * errorText, which ipAddress_TextChanged clears on the next edit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The sample organizer that the sample manager works with: its serial number (empty for
	/// none) and its network address. OK accepts an empty address or an IPv4 address such as
	/// 192.168.1.20; otherwise the dialog says so and stays open.
	/// </summary>
	public class SMConfiguration : Form
	{
		private Label sampleManagerLabel;
		private Label serialNumberLabel;
		private TextBox serialNumber;
		private Label ipAddressLabel;
		private TextBox ipAddress;
		private Label errorText;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		/// <param name="serialNumber">The serial number of the sample manager.</param>
		public SMConfiguration(string serialNumber)
		{
			InitializeComponent();
			// The label shows the serial number passed in, which is the sample manager's; the
			// organizer's is set through SerialNumber.
			sampleManagerLabel.Text = "Sample manager serial number: " + serialNumber;
		}

		/// <summary>
		/// The serial number of the sample organizer, without surrounding blanks; empty for none.
		/// </summary>
		public string SerialNumber
		{
			get { return serialNumber.Text.Trim(); }
			set { serialNumber.Text = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// The network address of the sample organizer as entered; empty when none is entered.
		/// </summary>
		public string IpAddress
		{
			get { return ipAddress.Text.Trim(); }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private static bool IsIPv4Address(string text)
		{
			IPAddress address;
			// TryParse alone also accepts shortened forms such as "10.1" and IPv6 text, so both
			// checks are needed: "10.0.1" fails the four-part split and "::1" fails the family
			// check.
			return text.Split('.').Length == 4 && IPAddress.TryParse(text, out address) && address.AddressFamily == AddressFamily.InterNetwork;
		}

		private void InitializeComponent()
		{
			components = new Container();
			sampleManagerLabel = new Label();
			serialNumberLabel = new Label();
			serialNumber = new TextBox();
			ipAddressLabel = new Label();
			ipAddress = new TextBox();
			errorText = new Label();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			sampleManagerLabel.Location = new Point(12, 12);
			sampleManagerLabel.Name = "sampleManagerLabel";
			sampleManagerLabel.Size = new Size(330, 20);
			sampleManagerLabel.TabIndex = 0;
			sampleManagerLabel.TextAlign = ContentAlignment.MiddleLeft;
			serialNumberLabel.Location = new Point(12, 42);
			serialNumberLabel.Name = "serialNumberLabel";
			serialNumberLabel.Size = new Size(150, 20);
			serialNumberLabel.TabIndex = 1;
			serialNumberLabel.Text = "Organizer serial number:";
			serialNumberLabel.TextAlign = ContentAlignment.MiddleLeft;
			serialNumber.Location = new Point(168, 42);
			serialNumber.Name = "serialNumber";
			serialNumber.Size = new Size(174, 20);
			serialNumber.TabIndex = 2;
			ipAddressLabel.Location = new Point(12, 70);
			ipAddressLabel.Name = "ipAddressLabel";
			ipAddressLabel.Size = new Size(150, 20);
			ipAddressLabel.TabIndex = 3;
			ipAddressLabel.Text = "Organizer IP address:";
			ipAddressLabel.TextAlign = ContentAlignment.MiddleLeft;
			ipAddress.Location = new Point(168, 70);
			ipAddress.Name = "ipAddress";
			ipAddress.Size = new Size(174, 20);
			ipAddress.TabIndex = 4;
			ipAddress.TextChanged += new EventHandler(ipAddress_TextChanged);
			errorText.ForeColor = Color.Red;
			errorText.Location = new Point(12, 96);
			errorText.Name = "errorText";
			errorText.Size = new Size(330, 20);
			errorText.TabIndex = 5;
			okButton.Location = new Point(186, 124);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 6;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(267, 124);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 7;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(354, 159);
			Controls.Add(sampleManagerLabel);
			Controls.Add(serialNumberLabel);
			Controls.Add(serialNumber);
			Controls.Add(ipAddressLabel);
			Controls.Add(ipAddress);
			Controls.Add(errorText);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SMConfiguration";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Sample Organizer";
			ResumeLayout(false);
			PerformLayout();
		}

		private void ipAddress_TextChanged(object sender, EventArgs e)
		{
			errorText.Text = string.Empty;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// An address of spaces only trims to empty and is accepted as no address.
			if (IpAddress.Length > 0 && !IsIPv4Address(IpAddress))
			{
				errorText.Text = "Enter an IP address such as 192.168.1.20.";
				ipAddress.Focus();
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
