using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The user check of the sample heater/cooler. (Plain form: the instrument commands it needs
	/// are not offered by the remote interfaces yet.)
	/// </summary>
	public class SMHeaterCoolerUserCheck : SMProcedureNotice
	{
		public SMHeaterCoolerUserCheck(IRemoteSM iRemoteSM)
			: base("Sample Heater/Cooler Check",
				"Checks that the sample chamber heater/cooler reaches and holds a test temperature within the expected time, and reports whether it passed.")
		{
		}
	}
}
