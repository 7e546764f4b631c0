using System;
using System.Windows.Forms;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The needle Z-axis calibration: Move takes the needle to the calibration position, Jog moves
	/// it by the given distance until it is at the reference, and Start calibrates Z there.
	/// </summary>
	public class CoreSMCalNeedleZWizard : SMTestDialog
	{
		private NumericUpDown jogDistance;

		public CoreSMCalNeedleZWizard(IRemoteSM iRemoteSM)
			: base(iRemoteSM, "Calibrate Needle Z Axis",
				"1. Move the needle to the calibration position. 2. Jog it until it is at the reference. 3. Start the calibration.",
				60, "PassCalibrateZ", "ZOffset_MM", "Z offset (mm)")
		{
			AddCaption("Calibration position:", 4);
			AddButton(inputPanel, "moveButton", "Move", 158, 4).Click += delegate { iRemoteSM.StartZCalibration(); };
			jogDistance = AddNumber("jogDistance", "Jog distance (mm):", 34, -5, 5, 0.5m, 1);
			AddButton(inputPanel, "jogButton", "Jog", 234, 33).Click += delegate { iRemoteSM.JogForCalibrateZ((float)jogDistance.Value); };
		}

		protected override void StartProcedure()
		{
			iRemoteSM.CalibrateZ();
		}

		protected override bool ReadResults(out string resultsXml)
		{
			return iRemoteSM.GetCalibrateZResults(out resultsXml);
		}
	}
}
