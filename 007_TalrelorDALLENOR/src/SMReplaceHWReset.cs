using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// Shown after the sample manager has been sent to a replacement position (sample syringe,
	/// needle or needle seal), with the caption of that replacement. (Plain form: resetting the
	/// part's usage counter needs instrument commands that the remote interfaces do not offer yet.)
	/// The help arguments are accepted for the caller's sake; there is no help viewer.
	/// </summary>
	public class SMReplaceHWReset : SMProcedureNotice
	{
		public SMReplaceHWReset(string caption, IRemoteSM iRemoteSM, string helpFile, string helpKeyword, string parentHelpFile)
			: base(caption,
				"Replace the part as the instrument's documentation describes. When you have finished, reset the sample manager (Control, Reset) to return it to operation.",
				"Resetting the part's usage counter is not available from this console yet.")
		{
		}
	}
}
