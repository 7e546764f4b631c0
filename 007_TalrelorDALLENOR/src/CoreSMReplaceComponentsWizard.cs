using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The replace-components wizard. (Plain form: the instrument commands it needs are not offered
	/// by the remote interfaces yet.)
	/// </summary>
	public class CoreSMReplaceComponentsWizard : SMProcedureNotice
	{
		public CoreSMReplaceComponentsWizard(IRemoteSM iRemoteSM)
			: base("Replace Components",
				"Guides the replacement of the sample manager's wearing parts (sample needle, needle seal, sample syringe and injection valve parts): each is moved into reach, and its usage counter is reset after the replacement.")
		{
		}
	}
}
