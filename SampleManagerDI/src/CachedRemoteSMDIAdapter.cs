/*
 * Exposes three commands on the cached remote sample-manager adapter, each packing its parameters
 * into an object array for TriggerMethodCall.
 */
using System;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	public class CachedRemoteSMDIAdapter : CachedRemoteSMAdapter, IRemoteSMDI
	{

		protected override void OnInitialize(IInstrumentBase iRemote)
		{
			base.OnInitialize(iRemote);
		}

		#region IRemoteSMDI Member

		public void PrimeAutosamplerDI(float cycles, float time)
		{
			// The array keeps parameter order, cycles first, then time.
			TriggerMethodCall(new Object[] {cycles, time});
		}
		
		public void TurnLightOn(bool sw)
		{
			TriggerMethodCall(new Object[] { sw });
		}

		public void WashNeedleDI(float washTime)
		{
			TriggerMethodCall(new Object[] { washTime});
		}

		#endregion
	}
}
