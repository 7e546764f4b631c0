using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The tray calibration (service mode). (Plain form: the instrument commands it needs are not
	/// offered by the remote interfaces yet.)
	/// </summary>
	public class SMCalTray : SMProcedureNotice
	{
		public SMCalTray(IRemoteSM iRemoteSM)
			: base("Calibrate Tray",
				"Service procedure: teaches the sample manager the positions of the plate tray, so that the needle finds the wells of the plates in each plate position.")
		{
		}
	}
}
