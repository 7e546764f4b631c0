namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The instrument control layer that the compact pages call with the data system's system
	/// name: the sample manager's object for the data system.
	/// </summary>
	public static class CoreSMInterface
	{
		private static readonly SMDICom instrumentControl = new SMDICom();

		public static SMDICom InstrumentControl
		{
			get { return instrumentControl; }
		}
	}

	/// <summary>
	/// The strings that the compact pages share (wizard buttons, units), from this assembly's strings.
	/// </summary>
	public static class StandardResources
	{
		public static string GetString(string name)
		{
			return Resources.GetString(name);
		}
	}
}
