/*
 * Runs the service-mode tray calibration one step at a time, filling in SMTestDialog's two
 * overrides: one sends the chosen step to the sample manager, the other reads back the calibration
 * results as XML.
 */
using Talrelor.DALLENOR.Remote;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The tray calibration (service mode), step by step: Start runs the chosen step.
	/// </summary>
	public class SMCalTray : SMTestDialog
	{
		private NumericUpDown step;

		public SMCalTray(IRemoteSM iRemoteSM)
			: base(iRemoteSM, "Calibrate Tray",
				"Service procedure: teaches the sample manager the tray positions. Run each step in turn.",
				30, "PassCalibrateTray", "Step", "Step", "TrayPositionDeg", "Tray position (degrees)")
		{
			step = AddNumber("step", "Step:", 4, 1, 100, 1, 0);
		}

		protected override void StartProcedure()
		{
			// The selector's decimal value is cast to an int, so a fractional value would be cut
			// off.
			iRemoteSM.CalibrateTray((int)step.Value);
		}

		protected override bool ReadResults(out string resultsXml)
		{
			return iRemoteSM.GetCalibrateTrayResults(out resultsXml);
		}
	}
}
