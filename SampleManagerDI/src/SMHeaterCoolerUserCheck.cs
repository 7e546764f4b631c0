using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The user check of the sample heater/cooler: whether the sample chamber holds its target
	/// temperature (the set point, or ambient when it is off).
	/// </summary>
	public class SMHeaterCoolerUserCheck : SMTestDialog
	{
		internal static readonly string[] Values = {
			"SampleTemperatureDegC", "Sample temperature (°C)",
			"TargetTemperatureDegC", "Target temperature (°C)",
			"AmbientTemperatureDegC", "Ambient temperature (°C)",
			"HeaterPercentPower", "Heater/cooler power (%)" };

		public SMHeaterCoolerUserCheck(IRemoteSM iRemoteSM)
			: base(iRemoteSM, "Sample Heater/Cooler Check",
				"Checks that the sample chamber heater/cooler holds the chamber at its target temperature.",
				0, "PassHeaterCooler", Values)
		{
		}

		protected override void StartProcedure()
		{
			iRemoteSM.HeaterCoolerUserCheck();
		}

		protected override bool ReadResults(out string resultsXml)
		{
			return iRemoteSM.GetHeaterCoolerUserCheckResults(out resultsXml);
		}
	}
}
