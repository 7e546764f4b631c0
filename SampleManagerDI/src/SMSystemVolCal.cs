using System.Windows.Forms;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The system volume calibration: measures the volume of the sample path, repeated the chosen
	/// number of times.
	/// </summary>
	public class SMSystemVolCal : SMTestDialog
	{
		private NumericUpDown repeats;

		public SMSystemVolCal(IRemoteSM iRemoteSM)
			: base(iRemoteSM, "System Volume Calibration",
				"Measures the volume of the sample path (needle, loop and tubing), so that injections account for it.",
				30, "PassCalibrateSystemVol", "SystemVolumeUl", "System volume (uL)", "RsdPercent", "Spread of the repeats (RSD %)", "Repeats", "Repeats")
		{
			repeats = AddNumber("repeats", "Repeats:", 4, 1, 100, 3, 0);
		}

		protected override void StartProcedure()
		{
			iRemoteSM.CalibrateSystemVol((int)repeats.Value);
		}

		protected override bool ReadResults(out string resultsXml)
		{
			return iRemoteSM.GetCalibrateSystemVolTestResults(out resultsXml);
		}
	}
}
