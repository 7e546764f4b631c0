/*
 * The user picks one of four parts. Next sends the matching change command to the sample manager,
 * then opens SMReplaceHWReset modally with a caption and, where one exists, a help topic. The
 * wizard closes with OK once that dialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The replace-components wizard: the user chooses the part; Next sends the sample manager to
	/// that part's change position and goes on to SMReplaceHWReset, whose OK returns it to
	/// operation once the part is replaced.
	/// </summary>
	public class CoreSMReplaceComponentsWizard : Form
	{
		/// <summary>
		/// A help file folder; each branch appends the page for its part.
		/// </summary>
		private const string HelpTopics = "/Maintaining_the_Sample_Manager_and_Organizer/";

		private IRemoteSM iRemoteSM;
		private Label descriptionLabel;
		private RadioButton needle;
		private RadioButton seal;
		private RadioButton sampleSyringe;
		private RadioButton washSyringes;
		private Button nextButton;
		private Button cancelButton;
		private IContainer components;

		public CoreSMReplaceComponentsWizard(IRemoteSM iRemoteSM)
		{
			InitializeComponent();
			this.iRemoteSM = iRemoteSM;
		}

		private void nextButton_Click(object sender, EventArgs e)
		{
			// The topic stays null for the wash syringes, so no help page is passed for them.
			string caption, topic = null;
			if (needle.Checked)
			{
				iRemoteSM.ChangeNeedle();
				caption = Resources.GetString("SMTopForm_Caption_ReplaceNeedle");
				topic = HelpTopics + "replacing_the_sample_needle.htm";
			}
			else if (seal.Checked)
			{
				// The seal change goes through SMGlobals.Compat for the instrument's name, not
				// through iRemoteSM.
				SMGlobals.Compat(iRemoteSM.Name).ChangeSeal();
				caption = Resources.GetString("SMTopForm_Caption_ReplaceSeal");
				topic = HelpTopics + "replacing_the_needle_seal.htm";
			}
			else if (sampleSyringe.Checked)
			{
				iRemoteSM.ChangeSampleSyringe();
				caption = Resources.GetString("SMTopForm_Caption_ReplaceSampleSyringe");
				topic = HelpTopics + "replacing_the_sample_syringe.htm";
			}
			else
			{
				iRemoteSM.ChangeWashSyringes();
				caption = "Replace wash syringes";
			}
			// The wizard's result is set to OK however the reset dialog closes, which also closes
			// the wizard.
			new SMReplaceHWReset(caption, iRemoteSM, SMGlobals.HelpFile, topic, null).ShowDialog(this);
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

		/// <summary>
		/// Every part is added straight to the form, so the radio buttons act as one exclusive
		/// group.
		/// </summary>
		private RadioButton AddPart(string name, string text, int y)
		{
			RadioButton part = new RadioButton();
			part.Location = new Point(24, y);
			part.Name = name;
			part.Size = new Size(250, 22);
			part.Text = text;
			Controls.Add(part);
			return part;
		}

		private void InitializeComponent()
		{
			components = new Container();
			descriptionLabel = new Label();
			SuspendLayout();
			descriptionLabel.Location = new Point(12, 12);
			descriptionLabel.Name = "descriptionLabel";
			descriptionLabel.Size = new Size(296, 32);
			descriptionLabel.Text = "Stop the flow, choose the part to replace and click Next.";
			Controls.Add(descriptionLabel);
			needle = AddPart("needle", "Needle", 48);
			needle.Checked = true;
			seal = AddPart("seal", "Needle seal", 72);
			sampleSyringe = AddPart("sampleSyringe", "Sample syringe", 96);
			washSyringes = AddPart("washSyringes", "Wash syringes", 120);
			nextButton = SMTestDialog.AddButton(this, "nextButton", "Next", 152, 156);
			nextButton.Click += new EventHandler(nextButton_Click);
			cancelButton = SMTestDialog.AddButton(this, "cancelButton", "Cancel", 233, 156);
			cancelButton.DialogResult = DialogResult.Cancel;
			AcceptButton = nextButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(320, 191);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CoreSMReplaceComponentsWizard";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Replace Components";
			ResumeLayout(false);
		}
	}
}
