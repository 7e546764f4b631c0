using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The volumes configuration of the sample manager; SMDIConfigVolumes is the same dialog.
	/// (Plain form: the instrument commands it needs are not offered by the remote interfaces yet.)
	/// </summary>
	public class SMConfigVolumes : SMProcedureNotice
	{
		public SMConfigVolumes(IRemoteSM iRemoteSM)
			: base("Volumes",
				"Sets the volumes of the sample manager's flow path (sample loop, needle, sample syringe and the tubing to the column) that the instrument uses to compute its injections.")
		{
		}
	}
}
