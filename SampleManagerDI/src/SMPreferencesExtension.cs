/*
 * A modal dialog of three check boxes that the caller sets through the properties before showing
 * it and reads back after OK; each property passes straight to and from its box. When the
 * instrument offers IRemoteSM2, the constructor asks whether it has auto defrost and disables that
 * box when it does not.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The sample manager preferences: warn on a missing vial, chamber light on, automatic
	/// defrost. The caller fills the check boxes from the instrument's configuration and sends
	/// the choices when the dialog closes with OK. Auto defrost is disabled for an instrument that
	/// reports it has none.
	/// </summary>
	public class SMPreferencesExtension : Form
	{
		private CheckBox warnOnMissingVial;
		private CheckBox turnLightOn;
		private CheckBox enableAutoDefrost;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public SMPreferencesExtension(IRemoteSM iRemoteSM)
		{
			InitializeComponent();
			try
			{
				// An instrument that is not an IRemoteSM2 leaves the box enabled, as does a
				// failure reading HasAutoDefrost, which is only logged.
				IRemoteSM2 iRemoteSM2 = iRemoteSM as IRemoteSM2;
				if (iRemoteSM2 != null && !iRemoteSM2.HasAutoDefrost)
				{
					enableAutoDefrost.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				TraceLog.WriteException(ex, "SMPreferencesExtension: reading HasAutoDefrost");
			}
		}

		public bool WarnOnMissingVial
		{
			get { return warnOnMissingVial.Checked; }
			set { warnOnMissingVial.Checked = value; }
		}

		public bool TurnLightOn
		{
			get { return turnLightOn.Checked; }
			set { turnLightOn.Checked = value; }
		}

		public bool EnableAutoDefrost
		{
			get { return enableAutoDefrost.Checked; }
			// A disabled box still keeps and returns whatever value the caller set.
			set { enableAutoDefrost.Checked = value; }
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
			warnOnMissingVial = new CheckBox();
			turnLightOn = new CheckBox();
			enableAutoDefrost = new CheckBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			warnOnMissingVial.Location = new Point(12, 12);
			warnOnMissingVial.Name = "warnOnMissingVial";
			warnOnMissingVial.Size = new Size(300, 22);
			warnOnMissingVial.TabIndex = 0;
			warnOnMissingVial.Text = "Warn when a vial is missing";
			warnOnMissingVial.UseVisualStyleBackColor = true;
			turnLightOn.Location = new Point(12, 38);
			turnLightOn.Name = "turnLightOn";
			turnLightOn.Size = new Size(300, 22);
			turnLightOn.TabIndex = 1;
			turnLightOn.Text = "Sample chamber light on";
			turnLightOn.UseVisualStyleBackColor = true;
			enableAutoDefrost.Location = new Point(12, 64);
			enableAutoDefrost.Name = "enableAutoDefrost";
			enableAutoDefrost.Size = new Size(300, 22);
			enableAutoDefrost.TabIndex = 2;
			enableAutoDefrost.Text = "Defrost the sample chamber automatically";
			enableAutoDefrost.UseVisualStyleBackColor = true;
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(156, 100);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 3;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(237, 100);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 4;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(324, 135);
			Controls.Add(warnOnMissingVial);
			Controls.Add(turnLightOn);
			Controls.Add(enableAutoDefrost);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SMPreferencesExtension";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Preferences";
			ResumeLayout(false);
		}
	}
}
