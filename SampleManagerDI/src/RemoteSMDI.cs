using System;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// Server-side object of a DI sample manager: the core SM over its device driver, and the
	/// commands of the DI variant.
	/// </summary>
	public class RemoteSMDI : RemoteCoreSM, IRemoteSMDI
	{
		/// <summary>
		/// Creates the device driver, then binds to the instrument of this id ("type#serial").
		/// </summary>
		public RemoteSMDI(string id)
		{
			serverLib = new ServerLibClass();
			Initialize(null, id);
		}

		#region IRemoteSMDI Member

		public void PrimeAutosamplerDI(float cycles, float time)
		{
			try
			{
				serverLib.iSMDIDiagnostics.PrimeAutosamplerDI(cycles, time);
			}
			#region Catch
			catch (Exception ex)
			{
				TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSMDI.PrimeAutosamplerDI");
			}
			#endregion
		}

		public void WashNeedleDI(float washTime)
		{
			try
			{
				serverLib.iSMDIDiagnostics.WashNeedleDI(washTime);
			}
			#region Catch
			catch (Exception ex)
			{
				TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSMDI.WashNeedleDI");
			}
			#endregion
		}

		#endregion
	}
}
