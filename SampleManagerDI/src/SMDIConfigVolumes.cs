using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The volumes configuration under the name the SM-DI top form uses; the same dialog as
	/// SMConfigVolumes.
	/// </summary>
	public class SMDIConfigVolumes : SMConfigVolumes
	{
		public SMDIConfigVolumes(IRemoteSM iRemoteSM)
			: base(iRemoteSM)
		{
		}
	}
}
