/*
 * Reads the autosampler configuration XML into two numeric boxes and two lists, keeping each value
 * read as its original. OK sends only the values that differ from their originals and then asks
 * the instrument to determine its configuration again. Any read error is logged, and the remaining
 * fields keep their defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The volumes configuration of the sample manager: sample loop size, needle size and type,
	/// and sample syringe size. The dialog shows the values of the instrument's configuration;
	/// OK sends each value that was changed. SMDIConfigVolumes is the same dialog.
	/// </summary>
	public class SMConfigVolumes : Form
	{
		// The sample syringe sizes in uL, in the order of ServerLibEnum.SampleSyringeSizes.
		private static readonly int[] SyringeSizes = { 25, 50, 100, 250, 500, 1000, 2500, 5000, 10000 };

		private IRemoteSM iRemoteSM;
		private decimal originalLoopSize;
		private decimal originalNeedleSize;
		/// <summary>
		/// -1 means no value was read; a list with nothing selected is never sent.
		/// </summary>
		private int originalNeedleType = -1;
		private int originalSyringeSize = -1;

		private NumericUpDown loopSize;
		private NumericUpDown needleSize;
		private ComboBox needleType;
		private ComboBox syringeSize;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public SMConfigVolumes(IRemoteSM iRemoteSM)
		{
			InitializeComponent();
			this.iRemoteSM = iRemoteSM;
			try
			{
				XmlDocument config = new XmlDocument();
				config.LoadXml(iRemoteSM.AutosamplerConfig);
				XmlElement root = config.DocumentElement;
				// Numbers are parsed in the invariant culture, so "20.0" is 20 whatever the user's
				// locale.
				loopSize.Value = originalLoopSize = Convert.ToDecimal(root["LoopSizeUl"].InnerText, CultureInfo.InvariantCulture);
				needleSize.Value = originalNeedleSize = Convert.ToDecimal(root["NeedleSizeUl"].InnerText, CultureInfo.InvariantCulture);
				// Parsing ignores case. The list index is used as the enum value, which holds when
				// the values run 0, 1, 2 and so on, in the order Enum.GetNames lists the names.
				needleType.SelectedIndex = originalNeedleType = (int)Enum.Parse(typeof(ServerLibEnum.NeedleType), root["NeedleType"].InnerText, true);
				// "250.0" is truncated to 250, which is at index 3; a size that is not in the
				// table gives -1 and leaves the list empty.
				syringeSize.SelectedIndex = originalSyringeSize = Array.IndexOf(SyringeSizes, (int)Convert.ToSingle(root["SampleSyringeSizeUl"].InnerText, CultureInfo.InvariantCulture));
			}
			catch (Exception ex)
			{
				TraceLog.WriteException(ex, "SMConfigVolumes: reading the configuration");
			}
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
			// Each setter runs only for a value the user changed.
			if (loopSize.Value != originalLoopSize)
				iRemoteSM.SetLoopSize((float)loopSize.Value);
			if (needleSize.Value != originalNeedleSize)
				iRemoteSM.SetNeedleSize((float)needleSize.Value);
			if (needleType.SelectedIndex >= 0 && needleType.SelectedIndex != originalNeedleType)
				iRemoteSM.SetNeedleType((ServerLibEnum.NeedleType)needleType.SelectedIndex);
			if (syringeSize.SelectedIndex >= 0 && syringeSize.SelectedIndex != originalSyringeSize)
				iRemoteSM.SetSampSyrSize((ServerLibEnum.SampleSyringeSizes)syringeSize.SelectedIndex);
			// The instrument's configuration is read again, so that it holds the new volumes.
			IRemoteSM3 iRemoteSM3 = iRemoteSM as IRemoteSM3;
			if (iRemoteSM3 != null)
				iRemoteSM3.ResetConfigurationHasBeenDeterminedBools();
			// The result is set only after every call has returned; an exception from a setter
			// leaves the dialog open.
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			components = new Container();
			loopSize = new NumericUpDown();
			needleSize = new NumericUpDown();
			needleType = new ComboBox();
			syringeSize = new ComboBox();
			SuspendLayout();
			SMTestDialog.AddCaption(this, "Sample loop (uL):", 12);
			loopSize.DecimalPlaces = 1;
			loopSize.Minimum = 0.1m;
			loopSize.Maximum = 10000;
			loopSize.Location = new Point(158, 12);
			loopSize.Name = "loopSize";
			loopSize.Size = new Size(100, 20);
			SMTestDialog.AddCaption(this, "Needle (uL):", 40);
			needleSize.DecimalPlaces = 1;
			needleSize.Minimum = 0.1m;
			needleSize.Maximum = 1000;
			needleSize.Location = new Point(158, 40);
			needleSize.Name = "needleSize";
			needleSize.Size = new Size(100, 20);
			SMTestDialog.AddCaption(this, "Needle type:", 68);
			needleType.DropDownStyle = ComboBoxStyle.DropDownList;
			needleType.Items.AddRange(Enum.GetNames(typeof(ServerLibEnum.NeedleType)));
			needleType.Location = new Point(158, 68);
			needleType.Name = "needleType";
			needleType.Size = new Size(100, 21);
			SMTestDialog.AddCaption(this, "Sample syringe (uL):", 96);
			syringeSize.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (int size in SyringeSizes)
				syringeSize.Items.Add(size.ToString());
			syringeSize.Location = new Point(158, 96);
			syringeSize.Name = "syringeSize";
			syringeSize.Size = new Size(100, 21);
			Controls.Add(loopSize);
			Controls.Add(needleSize);
			Controls.Add(needleType);
			Controls.Add(syringeSize);
			okButton = SMTestDialog.AddButton(this, "okButton", "OK", 102, 132);
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton = SMTestDialog.AddButton(this, "cancelButton", "Cancel", 183, 132);
			cancelButton.DialogResult = DialogResult.Cancel;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(270, 167);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SMConfigVolumes";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Volumes";
			ResumeLayout(false);
		}
	}
}
