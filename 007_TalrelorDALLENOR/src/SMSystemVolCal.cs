using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The system volume calibration. (Plain form: the instrument commands it needs are not offered
	/// by the remote interfaces yet.)
	/// </summary>
	public class SMSystemVolCal : SMProcedureNotice
	{
		public SMSystemVolCal(IRemoteSM iRemoteSM)
			: base("System Volume Calibration",
				"Measures the volume of the sample flow path (needle, loop and tubing) by moving a known volume with the sample syringe, so that injections account for it.")
		{
		}
	}
}
