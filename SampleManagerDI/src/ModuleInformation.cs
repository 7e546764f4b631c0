/*
 * Shows an instrument's module data in labels and the serial number in an editable box. The caller
 * builds the dialog with the values and reads NewSerialNumber after OK. Row lays out each label
 * and value pair, and the serial box's TextChanged handler turns OK on or off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talrelor.DALLENOR.CommonForms
{
	/// <summary>
	/// The module information of an instrument: serial number, firmware version and checksum as
	/// the instrument reports them, and the versions of the console (client) and the instrument
	/// server. The serial number can be corrected; OK (enabled while it is not empty) gives the
	/// entry in NewSerialNumber, which the caller writes to the instrument.
	/// </summary>
	public class ModuleInformation : Form
	{
		private Label serialNumberLabel;
		private TextBox serialNumber;
		private Label firmwareLabel;
		private Label firmwareValue;
		private Label checksumLabel;
		private Label checksumValue;
		private Label clientVersionLabel;
		private Label clientVersionValue;
		private Label serverVersionLabel;
		private Label serverVersionValue;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public ModuleInformation(string serialNumber, string firmware, string checksum, string clientVersion, string serverVersion)
		{
			InitializeComponent();
			// A null serial number is shown as an empty box.
			this.serialNumber.Text = serialNumber == null ? string.Empty : serialNumber;
			firmwareValue.Text = firmware;
			checksumValue.Text = checksum;
			clientVersionValue.Text = clientVersion;
			serverVersionValue.Text = serverVersion;
		}

		/// <summary>
		/// The serial number as entered, without surrounding blanks.
		/// </summary>
		public string NewSerialNumber
		{
			// For example " AB12 " gives "AB12".
			get { return serialNumber.Text.Trim(); }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Puts the caption at x 12 and the value at x 138 on one row, and gives the value the tab
		/// index after the label's, so rows step by 2. The label's name comes from the value's
		/// name, so the value must be named before this is called.
		/// </summary>
		private static void Row(Label label, Control value, string text, int top, int tabIndex)
		{
			label.Location = new Point(12, top);
			label.Name = value.Name + "Label";
			label.Size = new Size(120, 20);
			label.TabIndex = tabIndex;
			label.Text = text;
			label.TextAlign = ContentAlignment.MiddleLeft;
			value.Location = new Point(138, top);
			value.Size = new Size(174, 20);
			value.TabIndex = tabIndex + 1;
		}

		private void InitializeComponent()
		{
			components = new Container();
			serialNumberLabel = new Label();
			serialNumber = new TextBox();
			firmwareLabel = new Label();
			firmwareValue = new Label();
			checksumLabel = new Label();
			checksumValue = new Label();
			clientVersionLabel = new Label();
			clientVersionValue = new Label();
			serverVersionLabel = new Label();
			serverVersionValue = new Label();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			serialNumber.Name = "serialNumber";
			serialNumber.TextChanged += new EventHandler(serialNumber_TextChanged);
			firmwareValue.Name = "firmware";
			checksumValue.Name = "checksum";
			clientVersionValue.Name = "clientVersion";
			serverVersionValue.Name = "serverVersion";
			Row(serialNumberLabel, serialNumber, "Serial number:", 12, 0);
			Row(firmwareLabel, firmwareValue, "Firmware version:", 40, 2);
			Row(checksumLabel, checksumValue, "Checksum:", 64, 4);
			Row(clientVersionLabel, clientVersionValue, "Client version:", 88, 6);
			Row(serverVersionLabel, serverVersionValue, "Server version:", 112, 8);
			foreach (Label value in new Label[] { firmwareValue, checksumValue, clientVersionValue, serverVersionValue })
			{
				value.TextAlign = ContentAlignment.MiddleLeft;
			}
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(156, 146);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 10;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(237, 146);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 11;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(324, 181);
			Controls.AddRange(new Control[] { serialNumberLabel, serialNumber, firmwareLabel, firmwareValue, checksumLabel, checksumValue,
				clientVersionLabel, clientVersionValue, serverVersionLabel, serverVersionValue, okButton, cancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ModuleInformation";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Module Information";
			ResumeLayout(false);
			PerformLayout();
		}

		private void serialNumber_TextChanged(object sender, EventArgs e)
		{
			// Blank or whitespace-only input disables OK.
			okButton.Enabled = NewSerialNumber.Length > 0;
		}
	}
}
