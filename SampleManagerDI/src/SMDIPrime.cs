/*
 * A fixed-size modal dialog with two bounded number inputs, whose values the caller reads through
 * SyringeCycles and WashTime after the dialog closes. OK and Cancel close it through their
 * DialogResult alone, with no handler. No check is needed because each input's Minimum and Maximum
 * already hold its value in range.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The Prime dialog of the Control menu: how many sample syringe cycles to prime and how long
	/// to wash the needle afterwards (seconds; 0 skips the wash). The caller sends both to
	/// PrimeAutosamplerDI when the dialog closes with OK. The defaults are those of the sample
	/// manager's startup settings (5 cycles, 15 s).
	/// </summary>
	public class SMDIPrime : Form
	{
		/// <summary>
		/// These bounds go to the NumericUpDown inputs, which set Minimum and Maximum before Value;
		/// setting a Value outside the current range throws, so that order must stay.
		/// </summary>
		private const int DefaultSyringeCycles = 5;
		private const int MinSyringeCycles = 1;
		private const int MaxSyringeCycles = 100;
		private const int DefaultWashTime = 15;
		private const int MinWashTime = 0;
		private const int MaxWashTime = 3600;

		private Label descriptionLabel;
		private Label syringeCyclesLabel;
		private NumericUpDown syringeCycles;
		private Label washTimeLabel;
		private NumericUpDown washTime;
		private Label washTimeUnitsLabel;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public SMDIPrime()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The number of sample syringe cycles, 1 to 100.
		/// </summary>
		public int SyringeCycles
		{
			// The input shows no decimal places, so the cast to int drops nothing.
			get { return (int)syringeCycles.Value; }
		}

		/// <summary>
		/// The wash time in seconds, 0 to 3600.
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
			descriptionLabel = new Label();
			syringeCyclesLabel = new Label();
			syringeCycles = new NumericUpDown();
			washTimeLabel = new Label();
			washTime = new NumericUpDown();
			washTimeUnitsLabel = new Label();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			descriptionLabel.Location = new Point(12, 12);
			descriptionLabel.Name = "descriptionLabel";
			descriptionLabel.Size = new Size(300, 32);
			descriptionLabel.TabIndex = 0;
			descriptionLabel.Text = "Primes the sample syringe with the wash solvent, then washes the needle.";
			syringeCyclesLabel.Location = new Point(12, 54);
			syringeCyclesLabel.Name = "syringeCyclesLabel";
			syringeCyclesLabel.Size = new Size(140, 20);
			syringeCyclesLabel.TabIndex = 1;
			syringeCyclesLabel.Text = "Syringe cycles:";
			syringeCyclesLabel.TextAlign = ContentAlignment.MiddleLeft;
			syringeCycles.Location = new Point(158, 54);
			syringeCycles.Minimum = MinSyringeCycles;
			syringeCycles.Maximum = MaxSyringeCycles;
			syringeCycles.Value = DefaultSyringeCycles;
			syringeCycles.Name = "syringeCycles";
			syringeCycles.Size = new Size(70, 20);
			syringeCycles.TabIndex = 2;
			washTimeLabel.Location = new Point(12, 82);
			washTimeLabel.Name = "washTimeLabel";
			washTimeLabel.Size = new Size(140, 20);
			washTimeLabel.TabIndex = 3;
			washTimeLabel.Text = "Needle wash time:";
			washTimeLabel.TextAlign = ContentAlignment.MiddleLeft;
			washTime.Location = new Point(158, 82);
			washTime.Minimum = MinWashTime;
			washTime.Maximum = MaxWashTime;
			washTime.Value = DefaultWashTime;
			washTime.Name = "washTime";
			washTime.Size = new Size(70, 20);
			washTime.TabIndex = 4;
			washTimeUnitsLabel.Location = new Point(234, 82);
			washTimeUnitsLabel.Name = "washTimeUnitsLabel";
			washTimeUnitsLabel.Size = new Size(78, 20);
			washTimeUnitsLabel.TabIndex = 5;
			washTimeUnitsLabel.Text = "seconds";
			washTimeUnitsLabel.TextAlign = ContentAlignment.MiddleLeft;
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(156, 118);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 6;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(237, 118);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 7;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(324, 153);
			Controls.Add(descriptionLabel);
			Controls.Add(syringeCyclesLabel);
			Controls.Add(syringeCycles);
			Controls.Add(washTimeLabel);
			Controls.Add(washTime);
			Controls.Add(washTimeUnitsLabel);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SMDIPrime";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Prime";
			ResumeLayout(false);
		}
	}
}
