/*
 * Declares the contracts through which the console reaches the instrument server. IRemote is the
 * entry point. It hands out instrument objects by name or type, the status collator, and the
 * IRemoteSystem for the whole system. Each instrument is seen as an IInstrumentBase, which reports
 * status and configuration as XML and takes commands as XML through DoCommand. The remaining
 * interfaces are further views that an instrument object may also offer: driver interfaces, editor
 * and plate data, leak detectors, startup and shutdown steps, and console plots.
 */
using System.Collections;
using System.Collections.Generic;
using INSTRUMENTIFCLib;

namespace Talrelor.DALLENOR.Remote
{
    /// <summary>
    /// The root object of the instrument server: the system and its instruments.
    /// </summary>
    public interface IRemote
    {
        /// <summary>
        /// The instrument whose name or instrument type is given; null when there is none.
        /// </summary>
        IInstrumentBase GetRemoteInterface(string instrument);
        IInstrumentBase GetControlPanelRemoteInterface(string instrument);
        IRemoteStatusCollator RemoteStatusCollator { get; }
        IInstrumentBase[] RemoteInterfaces { get; }
        IRemoteSystem RemoteSystem { get; }
    }

    /// <summary>
    /// Declares no members. It serves only as the type returned by IRemote.RemoteStatusCollator.
    /// </summary>
    public interface IRemoteStatusCollator
    {
    }

    /// <summary>
    /// The LC system as a whole: its configuration, its pumps and interactive (console) control.
    /// </summary>
    public interface IRemoteSystem
    {
        string SystemConfigXml { get; }
        string InstrumentList { get; }
        /// <summary>
        /// Pumps are addressed by an int index, while other instruments are found through IRemote
        /// by name or type.
        /// </summary>
        IInstrumentBase Pump(int index);
        bool HasInstrument(string instrumentType);
        bool IsInteractive { get; }
        bool IsExclusive { get; }
        void RequestInteractive();
        void ReleaseInteractive();
        string GetContext();
    }

    public interface IInstrumentBase
    {
        bool IsOnLine { get; }
        bool IsExclusive { get; }
        bool IsAvailable { get; }
        bool IsIdle { get; }
        bool IsError { get; }
        bool IsInjectionRunning { get; }
        string StatusXml { get; }
        string ConfigurationXml { get; }
        SystemRole Role { get; }
        bool DoCommand(string commandXml);
    }

    public interface IInstrumentBase2 : IInstrumentBase
    {
        int Rank { get; set; }
        /// <summary>
        /// Reports success as its return value and hands back the diagnostic document through the
        /// out parameter.
        /// </summary>
        bool GetDiagnosticXmlData(out string resultsXml);
    }

    public interface IInstrumentInterfaces
    {
        IAutoSampler AutosamplerInterface { get; }
        IDetector DetectorInterface { get; }
        IInstrument2 InstrumentInterface { get; }
    }

    /// <summary>
    /// What the method editor and the plate setup need of an instrument.
    /// </summary>
    public interface IEditorManager
    {
        string ShortName { get; }
        string RootXmlElement { get; }
        string ProgID { get; }
        void ReadPlateSetup();
        string[] GetPlateNames();
        /// <summary>
        /// Takes the plate names keyed by an int, whereas GetPlateNames returns a plain array.
        /// </summary>
        void SetPlateNames(Dictionary<int, string> plates);
        string PlateTraversal { get; set; }
        string BedLayout { get; set; }
    }

    public interface ILeakDetector
    {
        /// <summary>
        /// Each leak-detector member takes the index of the detector it addresses. State and Config
        /// return the Remote enums LeakDetectorState and LeakDetectorConfig.
        /// </summary>
        LeakDetectorState State(int index);
        LeakDetectorConfig Config(int index);
        void EnableConfig(bool enable, int index);
    }

    public interface IRemoteStartup
    {
        string RoleID { get; set; }
        string RoleName { get; set; }
        string RoleRoot { get; set; }
        int RoleIndex { get; set; }
        int RoleCount { get; set; }
        void ApplyRole(string roleString);
        /// <summary>
        /// ApplyRole comes in two forms, by role text or by role number. These sit beside the
        /// settable RoleID, RoleName, RoleIndex and RoleCount.
        /// </summary>
        void ApplyRole(int roleNumber);
        void SetFlowAndValve(string bsm1Xml, string bsm2Xml, string asmXml, bool isTrapping);
        bool AdvanceStartup();
        void InterruptStartup();
        void AppendMethodInfo(ArrayList stringList, string methodXML, string nextMethodXML);
        bool LogResult(bool isAMT, string functionName, string instrumentName, string context);
        void RestoreShutdownSettings();
        /// <summary>
        /// RestoreSettings takes the same isAMT and isShutdown flags as StoreSettings, which
        /// receives its data as an XML string.
        /// </summary>
        string RestoreSettings(bool isAMT, bool isShutdown);
        bool RunShutdown(bool isAMT);
        bool RunStartup(bool isAMT, bool deferSetupMethod);
        int StartupStage { get; set; }
        /// <summary>
        /// Read-only here and limited to Idle, Busy or Error, while StartupStage can be both read
        /// and set.
        /// </summary>
        StState StartupState { get; }
        void ApplyMethod(bool isAMT);
        void StoreShutdownSettings();
        void StoreSettings(bool isAMT, bool isShutdown, string xml);
    }

    public interface IConsolePlots
    {
        /// <summary>
        /// Selects the plot by channel ID and reports the outcome as a bool.
        /// </summary>
        bool ShowConsolePlot(string channelID);
    }
}
