/*
 * A fixed-size modal dialog with one bounded input, the needle wash time in seconds, which the
 * caller reads through WashTime once OK closes it; OK and Cancel close it through their
 * DialogResult alone.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The Wash needle dialog of the Control menu: how long to wash the needle, in seconds. The
	/// caller sends it to WashNeedleDI when the dialog closes with OK. The default is the wash
	/// time of the sample manager's startup settings (15 s).
	/// </summary>
	public class SMDIWashNeedle : Form
	{
		private const int DefaultWashTime = 15;
		/// <summary>
		/// The minimum here is 1, not the 0 of the Prime dialog, so a wash of zero seconds cannot
		/// be entered.
		/// </summary>
		private const int MinWashTime = 1;
		private const int MaxWashTime = 3600;

		private Label washTimeLabel;
		private NumericUpDown washTime;
		private Label washTimeUnitsLabel;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public SMDIWashNeedle()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The wash time in seconds, 1 to 3600.
		/// </summary>
		public float WashTime
		{
			get { return (float)washTime.Value; }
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
			washTimeLabel = new Label();
			washTime = new NumericUpDown();
			washTimeUnitsLabel = new Label();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			washTimeLabel.Location = new Point(12, 16);
			washTimeLabel.Name = "washTimeLabel";
			washTimeLabel.Size = new Size(140, 20);
			washTimeLabel.TabIndex = 0;
			washTimeLabel.Text = "Needle wash time:";
			washTimeLabel.TextAlign = ContentAlignment.MiddleLeft;
			washTime.Location = new Point(158, 16);
			washTime.Minimum = MinWashTime;
			washTime.Maximum = MaxWashTime;
			washTime.Value = DefaultWashTime;
			washTime.Name = "washTime";
			washTime.Size = new Size(70, 20);
			washTime.TabIndex = 1;
			washTimeUnitsLabel.Location = new Point(234, 16);
			washTimeUnitsLabel.Name = "washTimeUnitsLabel";
			washTimeUnitsLabel.Size = new Size(78, 20);
			washTimeUnitsLabel.TabIndex = 2;
			washTimeUnitsLabel.Text = "seconds";
			washTimeUnitsLabel.TextAlign = ContentAlignment.MiddleLeft;
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(156, 52);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 3;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(237, 52);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 4;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(324, 87);
			Controls.Add(washTimeLabel);
			Controls.Add(washTime);
			Controls.Add(washTimeUnitsLabel);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SMDIWashNeedle";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Wash Needle";
			ResumeLayout(false);
		}
	}
}
