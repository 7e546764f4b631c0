using INSTRUMENTIFCLib;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// Summary description for ServerLibClass.
	/// </summary>
	public class ServerLibClass : IServerLib
	{
		public const string	GUID_CONTROL_PANEL = "D1E3EC67-2767-49e3-A9C7-D51B59E8E83E"; //name of GUI panel

		/// <summary>
		/// Every interface property returns this one server object, so all callers share the same
		/// server state.
		/// </summary>
		protected DallenorFTNServerLib.SMServerClass serverClass = new DallenorFTNServerLib.SMServerClass();

		/// FTN Server interface
		public DallenorFTNServerLib.ISMDiagnostics IDiag
		{
			get {
				// No cast is needed because the server class implements this interface directly.
				return serverClass;
			}
		}

		/// Auto SM server interface
		public DallenorFTNServerLib.SMServerClass SMServerClass
		{
			get {
				return serverClass;
			}
		}
		/// Auto Instrument interface
		public IInstrument IInstr
		{
			get {
				// A failed cast yields null here instead of throwing, so callers must check the
				// result before use.
				return serverClass as IInstrument;
			}
		}
		/// Auto Instrument3 interface
		public IInstrument3 IInstr3
		{
			get {
				return serverClass as IInstrument3;
			}
		}
		/// Auto Detector interface
		public IDetector IDetector
		{
			get {
				return serverClass as IDetector;
			}
		}
		/// ISMDIDiagnostics  interface
		public DallenorFTNServerLib.ISMDIDiagnostics  iSMDIDiagnostics
		{
			get {
				return serverClass;
			}
		}
		/// IElevatorDiagnostics interface
		public DallenorFTNServerLib.IElevatorDiagnostics iElevatorDiagnostics
		{
			get {
				return serverClass;
			}
		}
		/// INanoSM interface
		public DallenorFTNServerLib.INanoSM iNanoSM
		{
			get {
				return serverClass;
			}
		}
	}
}
