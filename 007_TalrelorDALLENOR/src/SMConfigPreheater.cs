using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The column preheater configuration. (Plain form: the instrument commands it needs are not
	/// offered by the remote interfaces yet.)
	/// </summary>
	public class SMConfigPreheater : SMProcedureNotice
	{
		public SMConfigPreheater(IRemoteSM iRemoteSM)
			: base("Column Preheater",
				"Selects the active column preheater fitted to the column heater, so that the mobile phase is brought to the column temperature before it enters the column.")
		{
		}
	}
}
