using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The service diagnostic test of the sample heater/cooler. (Plain form: the instrument
	/// commands it needs are not offered by the remote interfaces yet.)
	/// </summary>
	public class SMHeaterCoolerServDiagTest : SMProcedureNotice
	{
		public SMHeaterCoolerServDiagTest(IRemoteSM iRemoteSM)
			: base("Heater/Cooler Service Test",
				"Service test of the sample heater/cooler: drives it in heating and in cooling and reads its temperature sensors and power, to find a faulty part.")
		{
		}
	}
}
