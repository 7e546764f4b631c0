using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR {
    /// <summary>
	/// Class CachedRemoteSMDIAdapter
    /// </summary>
	public class CachedRemoteSMDIAdapter : CachedRemoteSMAdapter, IRemoteSMDI {
        /// <summary>
        /// Called to initialize the cached remote object derived from the reference 
        /// to the abstract remote object that supplies data.
        /// </summary>
        protected override void OnInitialize(IInstrumentBase iRemote) {
            base.OnInitialize(iRemote);
        }

		public void PrimeAutosamplerDI( float cycles, float time ) {
			// Each method forwards its arguments, in declaration order, as an object array to
			// TriggerMethodCall.
			this.TriggerMethodCall( new object[] { cycles, time } );
		}

		public void TurnLightOn( bool sw ) {
			this.TriggerMethodCall( new object[] { sw } );
		}
		
		public void WashNeedleDI( float washTime ) {
			this.TriggerMethodCall( new object[] { washTime });
		}
	}
}
