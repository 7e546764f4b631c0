using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The static sample-syringe leak test under its older name; CoreSMLeakTest is that test.
	/// </summary>
	public class SMSampSyrStaticTest : CoreSMLeakTest
	{
		public SMSampSyrStaticTest(IRemoteSM iRemoteSM)
			: base(iRemoteSM)
		{
		}
	}
}
