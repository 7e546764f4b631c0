/*
 * Runs the heater/cooler service test through the shared SMTestDialog flow. StartProcedure sends
 * the test command and ReadResults fetches its results document. The base shows the
 * PassHeaterCooler element as Passed or Failed, with the listed result values. An input height of
 * 0 gives the dialog no inputs.
 */
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The service diagnostic test of the sample heater/cooler (service mode).
	/// </summary>
	public class SMHeaterCoolerServDiagTest : SMTestDialog
	{
		public SMHeaterCoolerServDiagTest(IRemoteSM iRemoteSM)
			: base(iRemoteSM, "Heater/Cooler Service Test",
				"Service test of the sample heater/cooler: its temperature against the target and the power it needs.",
				0, "PassHeaterCooler", SMHeaterCoolerUserCheck.Values)
		{
		}

		protected override void StartProcedure()
		{
			iRemoteSM.HeaterCoolerServDiagTest();
		}

		protected override bool ReadResults(out string resultsXml)
		{
			return iRemoteSM.GetHeaterCoolerServDiagTestResults(out resultsXml);
		}
	}
}
