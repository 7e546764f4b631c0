using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// Shown once the sample manager has been sent to the change position of a part (sample
	/// syringe, needle, needle seal, wash syringes), with the caption of that replacement. It shows
	/// the instrument's status while the part moves; OK, after the part has been replaced, resets
	/// the sample manager so that it returns to operation. Cancel leaves it where it is.
	/// </summary>
	public class SMReplaceHWReset : Form
	{
		private IRemoteSM iRemoteSM;
		private RealtimeThread realtimeThread;
		private Label instructionsLabel;
		private Label statusLabel;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public SMReplaceHWReset(string caption, IRemoteSM iRemoteSM, string helpFile, string helpKeyword, string parentHelpFile)
		{
			InitializeComponent();
			Text = caption;
			this.iRemoteSM = iRemoteSM;
			F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
			realtimeThread = new RealtimeThread(this);
			realtimeThread.RealTimeThreadEvent += delegate(out object status) { status = iRemoteSM.AutosamplerStatusXml; };
			realtimeThread.DisplayStatusDataEvent += new RealtimeThread.DisplayStatusDataHandler(ShowStatus);
			realtimeThread.EnableUpdates = true;
		}

		private void ShowStatus(object status)
		{
			try
			{
				XmlDocument document = new XmlDocument();
				document.XmlResolver = null;
				document.LoadXml((string)status);
				XmlElement root = document.DocumentElement;
				statusLabel.Text = root["State"].InnerText == Resources.GetICSEnumeration("tSystemState", "SystemStateRunning_4")
					? root["Function"].InnerText + ": " + root["FunctionTextID"].InnerText
					: root["State"].InnerText;
			}
			catch (Exception ex)
			{
				TraceLog.WriteException(ex, "SMReplaceHWReset: status");
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			iRemoteSM.ResetAutosampler();
			DialogResult = DialogResult.OK;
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
			instructionsLabel = new Label();
			statusLabel = new Label();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			instructionsLabel.Location = new Point(12, 12);
			instructionsLabel.Name = "instructionsLabel";
			instructionsLabel.Size = new Size(336, 48);
			instructionsLabel.Text = "The sample manager moves the part to its change position. Replace the part, then click OK to return the sample manager to operation.";
			statusLabel.Location = new Point(12, 66);
			statusLabel.Name = "statusLabel";
			statusLabel.Size = new Size(336, 20);
			okButton.Location = new Point(192, 96);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(273, 96);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(360, 131);
			Controls.Add(instructionsLabel);
			Controls.Add(statusLabel);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SMReplaceHWReset";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
	}
}
