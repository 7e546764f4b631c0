using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The needle Z-axis calibration wizard. (Plain form: the instrument commands it needs are not
	/// offered by the remote interfaces yet.)
	/// </summary>
	public class CoreSMCalNeedleZWizard : SMProcedureNotice
	{
		public CoreSMCalNeedleZWizard(IRemoteSM iRemoteSM)
			: base("Calibrate Needle Z Axis",
				"Calibrates the vertical (Z) axis of the sample needle against the reference position in the sample chamber, so that the needle reaches the set depth in vials and wells.")
		{
		}
	}
}
