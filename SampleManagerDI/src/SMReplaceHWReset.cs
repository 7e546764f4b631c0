using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// Shown once the sample manager has been sent to the change position of a part (sample
	/// syringe, needle, needle seal, wash syringes), with the caption of that replacement. OK, after
	/// the part has been replaced, resets the sample manager so that it returns to operation.
	/// Cancel leaves it where it is.
	/// </summary>
	public class SMReplaceHWReset : Form
	{
		private IRemoteSM iRemoteSM;
		private Label instructionsLabel;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public SMReplaceHWReset(string caption, IRemoteSM iRemoteSM, string helpFile, string helpKeyword, string parentHelpFile)
		{
			InitializeComponent();
			Text = caption;
			this.iRemoteSM = iRemoteSM;
			F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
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
			SuspendLayout();
			instructionsLabel.Location = new Point(12, 12);
			instructionsLabel.Name = "instructionsLabel";
			instructionsLabel.Size = new Size(336, 48);
			instructionsLabel.Text = "The sample manager moves the part to its change position. Replace the part, then click OK to return the sample manager to operation.";
			Controls.Add(instructionsLabel);
			okButton = SMTestDialog.AddButton(this, "okButton", "OK", 192, 72);
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton = SMTestDialog.AddButton(this, "cancelButton", "Cancel", 273, 72);
			cancelButton.DialogResult = DialogResult.Cancel;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(360, 107);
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
