using System;
using System.Drawing;
using System.Windows.Forms;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The needle teaching (service mode): Move starts the XY calibration, Jog moves the chosen
	/// axis by the given distance until the needle is at the reference, and Start stores the X, Y
	/// and Z-prime positions.
	/// </summary>
	public class SMTeachNeedle : SMTestDialog
	{
		private ComboBox axis;
		private NumericUpDown jogDistance;

		public SMTeachNeedle(IRemoteSM iRemoteSM)
			: base(iRemoteSM, "Teach Needle",
				"Service procedure: 1. Move to the teaching position. 2. Jog each axis until the needle is at the reference. 3. Start stores the positions.",
				60, "PassCalibrateXYZp", "XOffset_MM", "X offset (mm)", "YOffset_MM", "Y offset (mm)", "ZpOffset_MM", "Z' offset (mm)")
		{
			AddCaption("Teaching position:", 4);
			AddButton(inputPanel, "moveButton", "Move", 158, 4).Click += delegate { iRemoteSM.StartXYCalibration(); };
			jogDistance = AddNumber("jogDistance", "Jog distance (mm):", 34, -5, 5, 0.5m, 1);
			axis = new ComboBox();
			axis.DropDownStyle = ComboBoxStyle.DropDownList;
			axis.Items.AddRange(new object[] { "X", "Y", "Z'" });
			axis.SelectedIndex = 0;
			axis.Location = new Point(234, 34);
			axis.Name = "axis";
			axis.Size = new Size(50, 21);
			inputPanel.Controls.Add(axis);
			AddButton(inputPanel, "jogButton", "Jog", 290, 33).Click += delegate { iRemoteSM.JogForCalibrateXY((Axes)axis.SelectedIndex, (float)jogDistance.Value); };
		}

		protected override void StartProcedure()
		{
			iRemoteSM.CalibrateXY();
		}

		protected override bool ReadResults(out string resultsXml)
		{
			return iRemoteSM.GetCalibrateXYZpResults(out resultsXml);
		}
	}
}
