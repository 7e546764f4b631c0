/*
 * Gathers, as read-only properties, the driver interfaces of a sample manager so that callers
 * reach all of them from one object.
 */
using INSTRUMENTIFCLib;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The interfaces of a sample manager's device driver.
    /// </summary>
    public interface IServerLib
    {
        DallenorFTNServerLib.ISMDiagnostics IDiag { get; }
        DallenorFTNServerLib.SMServerClass SMServerClass { get; }
        IInstrument IInstr { get; }
        IInstrument3 IInstr3 { get; }
        IDetector IDetector { get; }
        DallenorFTNServerLib.ISMDIDiagnostics iSMDIDiagnostics { get; }
        DallenorFTNServerLib.IElevatorDiagnostics iElevatorDiagnostics { get; }
        DallenorFTNServerLib.INanoSM iNanoSM { get; }
    }
}
