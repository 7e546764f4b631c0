using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The needle teaching (service mode). (Plain form: the instrument commands it needs are not
	/// offered by the remote interfaces yet.)
	/// </summary>
	public class SMTeachNeedle : SMProcedureNotice
	{
		public SMTeachNeedle(IRemoteSM iRemoteSM)
			: base("Teach Needle",
				"Service procedure: teaches the needle its fixed positions (injection port, wash station and waste) by moving it to each one under manual control and storing the position.")
		{
		}
	}
}
