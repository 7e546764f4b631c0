using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The column preheater configuration: whether an active preheater is fitted to the column
	/// heater. The dialog shows the setting of the instrument's configuration; OK sends a changed
	/// one.
	/// </summary>
	public class SMConfigPreheater : Form
	{
		private IRemoteSM iRemoteSM;
		private bool originalActive;

		private RadioButton activePreheater;
		private RadioButton noActivePreheater;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public SMConfigPreheater(IRemoteSM iRemoteSM)
		{
			InitializeComponent();
			this.iRemoteSM = iRemoteSM;
			try
			{
				XmlDocument config = new XmlDocument();
				config.LoadXml(iRemoteSM.AutosamplerConfig);
				originalActive = config.DocumentElement["PreheaterSetting"].InnerText != "0";
			}
			catch (Exception ex)
			{
				TraceLog.WriteException(ex, "SMConfigPreheater: reading the configuration");
			}
			activePreheater.Checked = originalActive;
			noActivePreheater.Checked = !originalActive;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (activePreheater.Checked != originalActive)
				iRemoteSM.SetPreheater(activePreheater.Checked ? ServerLibEnum.PreheaterSet.ActivePreheater : ServerLibEnum.PreheaterSet.NoActivePreheater);
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			components = new Container();
			activePreheater = new RadioButton();
			noActivePreheater = new RadioButton();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			activePreheater.Location = new Point(12, 12);
			activePreheater.Name = "activePreheater";
			activePreheater.Size = new Size(220, 20);
			activePreheater.Text = Resources.GetString("SMSchematicForm_ActivePreheater");
			noActivePreheater.Location = new Point(12, 38);
			noActivePreheater.Name = "noActivePreheater";
			noActivePreheater.Size = new Size(220, 20);
			noActivePreheater.Text = Resources.GetString("SMSchematicForm_NoActivePreheater");
			okButton.Location = new Point(76, 72);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(157, 72);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(244, 107);
			Controls.Add(activePreheater);
			Controls.Add(noActivePreheater);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SMConfigPreheater";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Column Preheater";
			ResumeLayout(false);
		}
	}
}
