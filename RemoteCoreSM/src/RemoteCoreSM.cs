/*
 * Wraps one autosampler instrument. Most operations forward to the server interfaces in serverLib
 * or to the IInstrument in iSMInstr, and log and swallow any exception they raise. Initialize must
 * run first. It binds iSMInstr, hooks the status event that refreshes the cached status XML and
 * state flags, caches the leak detector tokens, and loads the configuration XML. The Has*,
 * temperature-range, ProductID and ColumnModuleType properties read that XML, and several cache
 * their answers until a reset clears their flags. A per-instrument plate setup file becomes the
 * bed layout sent to the autosampler. Startup stage and state advance through AdvanceStartup and a
 * thread running the overridable StartupProc.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using Talrelor.DALLENOR.Remote;
using System.Xml ;
using Microsoft.Win32;
using INSTRUMENTIFCLib;
using Talrelor.DALLENOR;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Derived classes supply startup behaviour through StartupProc, AppendStartupInfo and
    /// SetFlowAndValve, and may override MinSampleTemp, MaxSampleTemp, ProductID, RoleID, RoleName
    /// and ShowConsolePlot. Nothing in this class assigns serverLib, so it has to be set before
    /// Initialize or any command. Otherwise every wrapped call throws a NullReferenceException,
    /// which is logged and swallowed.
    /// </summary>
    public abstract class RemoteCoreSM : RemoteCommon, IRemoteSM3, IRemoteSM2, IRemoteSM, IInstrumentBase2, IInstrumentBase, IRemoteSMStatus, IRemoteSmartColumn, IInstrumentInterfaces, IEditorManager, ILeakDetector, IRemoteStartup, IConsolePlots
    {
        /// <summary>
        /// Startup stages that AdvanceStartup steps through: Priming moves to Characterizing, and
        /// Characterizing moves to Null. Once the stage is Null, AdvanceStartup returns false.
        /// </summary>
        public enum Stage
        {
            Null = 0, Priming = 1, Characterizing = 2
        }

        /// <summary>
        /// Length of the array that GetSampleOrganizerWork returns.
        /// </summary>
        const int NUM_SHELVES = 21;

        /// <summary>
        /// Parsed autosampler configuration, replaced by every
        /// GetAutoSamplerConfigurationDetailAndLoadXml call. Until the first successful load it has
        /// no DocumentElement. Readers such as SerialNumber and the Has* properties then hit a null
        /// and fall back to their defaults through their catch blocks, while IsCPSO throws to its
        /// caller.
        /// </summary>
        private XmlDocument config = new XmlDocument();
        /// <summary>
        /// Instrument ID stored by Initialize. Name and AutosamplerName return it, InstrumentType
        /// splits it at '#', and it also forms part of the registry key path and the plate setup
        /// file name.
        /// </summary>
        string smID;
        /// <summary>
        /// Server-side entry points (IInstr, IDiag, iElevatorDiagnostics, iNanoSM) that every
        /// instrument command in this class goes through.
        /// </summary>
        protected IServerLib serverLib;

        // Redundancy: the RemoteSM will sit on top of the corresponding IInstrument. It needs
        // to be initialized.

        protected IInstrument iSMInstr = null;
        /// <summary>
        /// Cache for AutosamplerHasNoHardware with three values: -1 unread, 0 no hardware, 1
        /// hardware present or unknown.
        /// </summary>
        private int autosamplerHardware = -1;

        /// <summary>
        /// Text produced by Decompress on the last configuration load. It is assigned before
        /// parsing, so it can hold text that then failed to parse. HasColumnHeater and HasSwitchBox
        /// skip their lookup while it is null or empty.
        /// </summary>
        private string  autosamplerConfig;
        /// <summary>
        /// Cached detailed status XML. Status events fill it, and the AutosamplerStatusXml getter
        /// fills it on demand. State and Config parse it for the leak detector values.
        /// </summary>
        private string autoStatusXml;
        /// <summary>
        /// Supplies the token file root, the registry instrument type, the method root element and
        /// the editor name used throughout this class.
        /// </summary>
        private IdentityInfo identityInfo = Identity.Info();

        /// <summary>
        /// isExclusive, isError, isInitializing, isInjectionRunning and isIdle are rewritten by
        /// smServer_OnStatusDetail on each status event that carries XML. Until the first such
        /// event they keep their initial values, so IsIdle starts true and the others start false.
        /// </summary>
        private bool isExclusive;
        private bool isError;
        private bool isInitializing;
        /// <summary>
        /// Set by Initialize once the instrument is identified and the status handler is attached.
        /// It stops later Initialize calls from identifying again or adding a second handler.
        /// </summary>
        private bool isSMInitialized;
        private bool isInjectionRunning;
        private bool isIdle = true;
        /// <summary>
        /// Elevator presence. SetSampleOrganizerValues sets it from whether the serial number it
        /// receives is non-empty, and HasElevator returns it.
        /// </summary>
        private bool hasElevator;
        /// <summary>
        /// Value returned by HasColumnHeater. It is re-read from configuration only while
        /// hasColumnHtrPresenceBeenDetermined is false.
        /// </summary>
        private bool hasColumnHeater;
        /// <summary>
        /// Backing value only: HasPreHeater recomputes it from the debug or configuration XML on
        /// every read.
        /// </summary>
        private bool hasPreHeater;
        /// <summary>
        /// Backing value only: HasSampleOrganizerTemp recomputes it on every read from the Elevator
        /// configuration element.
        /// </summary>
        private bool hasSampleOrganizerTemp;
        /// <summary>
        /// Backing value only: HasAutoDefrost recomputes it on every read.
        /// </summary>
        private bool hasAutoDefrost;
        /// <summary>
        /// Value returned by HasSampleHeaterCooler, cached once
        /// hasSampleHtrCoolerPresenceBeenDetermined is set.
        /// </summary>
        private bool hasSampleHeaterCooler;
        /// <summary>
        /// Each BeenDetermined flag records that its value came from a configuration element, so
        /// later reads skip the XML. ResetConfigurationHasBeenDeterminedBools and ResetAutosampler
        /// clear the column heater, min, max, module type, sample heater/cooler and switchbox
        /// flags. The Trizaic and product ID flags are not among them, so once set they stay set.
        /// </summary>
        private bool hasSampleHtrCoolerPresenceBeenDetermined;
        private bool hasColumnHtrPresenceBeenDetermined;
        private bool hasMinColumnHtrTempBeenDetermined;
        private bool hasMaxColumnHtrTempBeenDetermined;
        private bool hasTrizaicPresenceBeenDetermined;
        private bool hasTrizaic;
        private bool isTrizaicChipConnected;
        /// <summary>
        /// The starting values 4 and 65 match the fallbacks that MinColumnHeaterTemp and
        /// MaxColumnHeaterTemp use when the configuration lacks the element or parsing fails.
        /// </summary>
        private float minColumnHeaterTemp = 4.0f;
        private float maxColumnHeaterTemp = 65.0f;
        /// <summary>
        /// Result XML returned for the HasSampleOrganizer command in DoCommand.
        /// SetSampleOrganizerValues rebuilds it, and it stays empty until that method first runs.
        /// </summary>
        private string hasSampleOrganizerXml = "";
        /// <summary>
        /// Token name that IsCPSO rewrites according to the configured product ID. It keeps this
        /// default for product IDs that IsCPSO does not recognise.
        /// </summary>
        internal string icsTokenName = "DallenorSM";

        /// <summary>
        /// Only GetAutoSamplerConfigurationDetailAndLoadXml writes this value. Callers see it as
        /// ConfigurationXml.
        /// </summary>
        public string AutosamplerConfig
        {
            get { return autosamplerConfig; }
            private set { autosamplerConfig = value; }
        }

        /// <summary>
        /// Forces the Autosampler to do an HO home.  Autosampler must have no other assignments.
        /// </summary>
        ///
        public void CalibrateZ()
        {
            // Shows the pattern most wrappers below follow: forward one call to IDiag, and on any
            // exception, including an unset serverLib or IDiag, log the message and return
            // normally. Callers get no indication that the command failed.
            try
            {
                serverLib.IDiag.CalibrateZ();
            }
            #region Catch
            catch (Exception ex)
            {
                // The last argument is the source label written to the trace log, which identifies
                // the failing wrapper.
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.CalibrateZ");
            }
            #endregion
        }
        /// <summary>
        /// Moves sample syringe axis to the specified location.
        /// Movements are performed one at a time.
        /// </summary>
        ///
        ///<param name="location">position to move to</param>
        public void SampSyrMotorMoveDiag(MotorLocations location)
        {
            // Maps the local MotorLocations value to the server enum of the same name. Only Down
            // and Up are forwarded; any other value matches the default case and sends nothing.
            switch (location)
            {
                case MotorLocations.Down:
                    SampSyrMotorMoveDiag(ServerLibEnum.MotorLocations.Down);
                    break;
                case MotorLocations.Up:
                    SampSyrMotorMoveDiag(ServerLibEnum.MotorLocations.Up);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Moves sample syringe axis to the specified location.
        /// Movements are performed one at a time.
        /// </summary>
        ///
        /// <param name="location">position to move to</param>
        public  void SampSyrMotorMoveDiag(ServerLibEnum.MotorLocations location)
        {
            try
            {
                // The server takes the enum as its integer value, so the server enum's numbering
                // is what reaches the instrument.
                serverLib.IDiag.SampSyrMotorMoveDiag((int)location);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SampSyrMotorMoveDiag");
            }
            #endregion
        }
        /// <summary>
        /// Sets the Strong Wash valve to the given position
        /// </summary>
        ///
        /// <param name="onoff">true to turn the SIG position on, false turns the valve to the waste position </param>
        public  void SetStrongWashValve(bool onoff)
        {
            try
            {
                // Valve commands go through the generic diagnostic command; the second argument
                // selects the valve and the third is 1 for on and 0 for off.
                serverLib.IDiag.DiagCommand(4, 1, onoff ? 1 : 0, 0, "");
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetStrongWashValve");
            }
            #endregion
        }
        /// <summary>
        /// Calibrates both leak detectors and returns success or failure.
        /// </summary>
        ///
        public bool CalibrateBothLeakDetectors()
        {
            // The result reflects only whether the server call threw. The calibration outcome is
            // not inspected here.
            bool result = true;
            try
            {
                serverLib.IDiag.CalibrateBothLeakDetectors();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.CalibrateBothLeakDetectors");
                result = false;
            }
            #endregion
            return result;
        }

        #region IRemoteInstrument methods ...
        /// <summary>
        /// Last state string delivered by a status event. IsOnLine compares it against the
        /// not-found token.
        /// </summary>
        private string autoIcsStatus;
        public string AutosamplerIcsStatus
        {
            get { return autoIcsStatus; }
            set { autoIcsStatus = value; }
        }
        /// <summary>
        /// Returns results from the test.
        /// </summary>
        ///
        public bool GetStaticTestWashSyrResults(out string resultsXml)
        {
            // Result-fetching pattern used by the Get*Results methods: on an exception resultsXml
            // is set to null and false is returned. Callers should test the return value before
            // using the XML.
            bool result = true;
            try
            {
                serverLib.IDiag.GetStaticTestWashSyrResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetStaticTestWashSyrResults");
                // The out parameter must be assigned on every path. Null marks a failed fetch,
                // distinct from any text the server might return.
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }
        /// <summary>
        /// Change wash syringe.
        /// </summary>
        ///
        public void ChangeWashSyringes()
        {
            try
            {
                serverLib.IDiag.ChangeWashSyringe();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ChangeWashSyringes");
            }
            #endregion

        }
        #endregion IRemoteInstrument methods

        #region IRemoteInstrumentParams
        /// <summary>
        /// Returns the name of the autosampler.
        /// </summary>
        ///
        public string AutosamplerName
        {
            // Returns the same ID as Name.
            get
            {
                return smID;
            }
        }
        /// <summary>
        /// Returns Autosampler ID
        /// </summary>
        ///
        public string Name
        {
            get
            {
                return smID;
            }
        }
        private string productName;

        /// <summary>
        /// Gets the product name.
        /// </summary>
        ///
        public string ProductName
        {
            get { return productName; }
            set { productName = value; }
        }

        /// <summary>
        /// Return unit's serial number
        /// </summary>
        public string SerialNumber
        {
            get
            {
                // Read fresh from the loaded configuration on every access. A missing SerialNumber
                // element or an unloaded document throws inside the try, so the empty default is
                // returned and the failure is logged.
                string serialNumber = "";
                try
                {
                    XmlNode root = config.DocumentElement;
                    serialNumber = root["SerialNumber"].InnerText;
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SerialNumber");
                }
                #endregion
                return serialNumber;
            }
        }

        /// <summary>
        /// Return the autosampler's firmware version
        /// </summary>
        ///
        public string SoftwareVersion
        {
            get
            {
                // Same pattern as SerialNumber, using the FirmwareVersion element. An empty string
                // means the value was unavailable.
                string version = "";
                try
                {
                    XmlNode root = config.DocumentElement;
                    version = root["FirmwareVersion"].InnerText;
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SoftwareVersion");
                }
                #endregion
                return version;
            }
        }

        /// <summary>
        /// Returns Autosampler type, i.e. what kind of an Autosampler is it:
        /// regular, ClickSmart capable or fraction collector.
        /// </summary>
        ///
        public string InstrumentType
        {
            get
            {
                // The type is the text before '#'. With no '#', or '#' at the start, the result is
                // null.
                int index = smID.IndexOf("#");
                // Example: the ID "ABC#2" gives index 3 and returns "ABC". A null smID, as before
                // Initialize, throws from IndexOf to the caller.
                if (index > 0)
                    return smID.Substring(0, index);

                return null;
            }
        }
        private int rank = 0;
        /// <summary>
        /// Gets or sets the rank of the autosampler in System Manager.
        /// Allows assigning monitoring and analog in roles at the instrument level.
        /// </summary>
        public int Rank { get { return rank; } set { rank = value; } }
        #endregion

        /// <summary>
        /// Initialize the remote sm.
        /// </summary>
         protected void Initialize(Object temp, string id)
        {
            // The ID is stored before the try. Even if initialization fails, Name, the registry
            // path and the plate setup path refer to this ID.
            smID = id;
            try
            {
                // The instrument is bound and the event is hooked only once, for a non-empty ID.
                // Plate setup and configuration loading still run on every call.
                if (smID != "" && !isSMInitialized)
                {
                    // The status, configuration, exclusive-access and interface-cast members all
                    // go through iSMInstr. Before this assignment they see null.
                    iSMInstr = serverLib.IInstr;
                    // Identify is called with the ID before status is hooked and before the
                    // configuration is requested from the same instrument object at the end of
                    // this method.
                    iSMInstr.Identify(smID, -1);

                    // add an event handler to get the SM detailed status
                    ChannelBuffer channel = StatusCollator.TheCollator.AddInstrument(smID);
                    // The handler runs for each detailed status the collator delivers for this ID.
                    // It keeps autoStatusXml and the idle, error, exclusive and injection flags
                    // current.
                    channel.DetailedStatusArrived += new ChannelBuffer.DetailedStatusEventHandler(smServer_OnStatusDetail);
                    // The flag is set only after the handler is attached. If anything above
                    // throws, the next Initialize call attempts the whole binding again.
                    isSMInitialized = true;

                    // The elevator bits are set from ICS.
                    SetSampleOrganizerValues ("", "") ;
                    
                    // get the names for the Leak Detectors from the ICS token.
                    string filenameroot = identityInfo.FilenameRoot;
                    // The six leak detector token strings are cached here once. State and Config
                    // compare status text against them, so before Initialize they are null,
                    // nothing matches, and those methods return their defaults.
                    leakDetectorLeak = DallenorResources.GetICSEnumeration(filenameroot, "tLeakDetectorState", "LeakDetectorState_1");
                    leakDetectorNoLeak = DallenorResources.GetICSEnumeration(filenameroot, "tLeakDetectorState", "LeakDetectorState_2");
                    leakDetectorNotPresent = DallenorResources.GetICSEnumeration(filenameroot, "tLeakDetectorState", "LeakDetectorState_3");
                    leakDetectorHWNotSupported = DallenorResources.GetICSEnumeration(filenameroot, "tLeakDetectorState", "LeakDetectorState_4");
                    leakDetectorDisabled = DallenorResources.GetICSEnumeration(filenameroot, "tLeakDetectorConfig", "LeakDetectorConfig_1");
                    leakDetectorEnabled = DallenorResources.GetICSEnumeration(filenameroot, "tLeakDetectorConfig", "LeakDetectorConfig_2");
                }

                // set up plate setup
                // Ensure we don't overwrite the plate file when using AtoNSuite
                if (Globals.IsNonTalrelorDataSystem)
                {
                    // ReadPlateSetup may create a default setup file and sends the resulting bed
                    // layout to the autosampler on every Initialize call that reaches here.
                    ReadPlateSetup();
                }

                // Load the autosampler configuration.
                GetAutoSamplerConfigurationDetailAndLoadXml();
            }
            #region Catch
            catch (Exception e)
            {
                // Failures here, including a configuration that does not parse, are logged, and
                // Initialize returns normally. The configuration-based properties then fall back
                // to their defaults.
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + e.Message, "Initialize method from RemoteCoreSM");
            }
            #endregion
        }

        public override object InitializeLifetimeService()
        {
            // to return infinite lease time
            return null;
        }

        #region IProjectNotifyClient methods

        /// <summary>
        /// granted stays 0 when no instrument is bound. Otherwise it carries the instrument's
        /// answer to the request made under the name "Console".
        /// </summary>
        public void RequestExclusive(out SByte granted)
        {
            granted = 0;
            if (iSMInstr != null)
                iSMInstr.RequestExclusive("Console", out granted);
        }
        /// <summary>
        /// Does nothing when no instrument is bound. Otherwise exclusive access is released on the
        /// bound instrument.
        /// </summary>
        public void ReleaseExclusive()
        {
            if (iSMInstr != null)
                iSMInstr.ReleaseExclusive();
        }
        #endregion IProjectNotifyClient


        #region IRemoteClientServer methods
        /// <summary>
        /// This method gets the diagnostic context for ICS
        /// </summary>
        /// <returns></returns>
        /// 
        public string GetContext()
        {
            string context = string.Empty;
            // The IDiag null check sits outside the try, so a null serverLib throws to the caller.
            // A failing GetContext returns the empty string without logging anything.
            if (serverLib.IDiag != null)
            {
                try
                {
                    context = serverLib.IDiag.GetContext();
                }
                catch (Exception)
                {
                }
            }
            return context;
        }

        /// <summary>
        /// Updates the current status.
        /// Calling this is not usually necessary unless very fast (a few times per second) status updates are desired while polling.
        /// </summary>
        ///
        public void UpdateStatus()
        {
        }

        #endregion

        public void PrimeAutosampler(int numberOfPrimes, bool SampSyrOnly) 
        {
            try
            {

                // SampSyrOnly goes over as an sbyte: Convert.ToSByte gives 1 for true and 0 for
                // false. The other boolean commands below use the same convention.
                serverLib.IDiag.PrimeSystem(numberOfPrimes,
                    System.Convert.ToSByte(SampSyrOnly));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.PrimeAutosampler");
            }
            #endregion

        }
        /// <summary>
        /// Moves shutter motor to the specified location.
        /// Movements are performed one at a time.
        /// </summary>
        ///
        ///<param name="location">position to move to</param>
        public void ShutterMotorMoveDiag(MotorLocations location)
        {
            // Only Park and Purge are forwarded to the server enum; any other location sends
            // nothing.
            switch (location) 
            { 
                case  MotorLocations.Park:
                    ShutterMotorMoveDiag (ServerLibEnum.MotorLocations.Park);
                    break ;
                case  MotorLocations.Purge :
                    ShutterMotorMoveDiag (ServerLibEnum.MotorLocations.Purge);
                    break;
                default:
                    break;
            }   
        }
        /// <summary>
        /// Moves shutter motor to the specified location.
        /// Movements are performed one at a time.
        /// </summary>
        ///
        ///<param name="location">position to move to</param>
        public  void ShutterMotorMoveDiag(ServerLibEnum.MotorLocations location)
        {
            try
            {
                // The location is sent as the server enum's integer value.
                serverLib.IDiag.ShutterMotorMoveDiag((int)location);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ShutterMotorMoveDiag");
            }
            #endregion
        }
        /// <summary>
        /// Fill the needle and syringe barrel with dynamic test wash solution for
        /// testing needle cleaning
        /// </summary>
        ///
        public bool DynamicTestWashSyr()
        {
            // The result reflects only whether the server call threw.
            bool result = true;
            try
            {
                serverLib.IDiag.DynamicTestWashSyr();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.DynamicTestWashSyr");
                result = false;
            }
            #endregion
            return result;

        }
        /// <summary>
        /// Perform service diagnostic z-prime move
        /// </summary>
        ///
        ///<param name="location">position to move to</param>
        public void ZPrimeMoveDiag(ZPrimeAxisLocations location)
        {
            // Home, Down and Up map by name to the server enum; other values are ignored without
            // logging.
            switch (location) 
            {
                case ZPrimeAxisLocations.Home :
                    ZPrimeMoveDiag (ServerLibEnum.ZPrimeAxisLocations.Home);
                    break;
                case ZPrimeAxisLocations.Down :
                    ZPrimeMoveDiag (ServerLibEnum.ZPrimeAxisLocations.Down);
                    break;
                case ZPrimeAxisLocations.Up :
                    ZPrimeMoveDiag (ServerLibEnum.ZPrimeAxisLocations.Up);
                    break;
                default :
                    break;
            }
        }
        /// <summary>
        /// Perform service diagnostic z-prime move
        /// </summary>
        ///
        ///<param name="location">position to move to</param>
        public void ZPrimeMoveDiag(ServerLibEnum.ZPrimeAxisLocations location)
        {
            try
            {
                // The location is sent as the server enum's integer value.
                serverLib.IDiag.ZPrimeMoveDiag((int)location);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ZPrimeMoveDiag");
            }
            #endregion
        }
        /// <summary>
        /// Place injector in load position then test back pressure regulator operation
        /// </summary>
        /// 
        public bool TestBackPressReg()
        {
            // The result reflects only whether the server call threw.
            bool result = true;
            try
            {
                serverLib.IDiag.TestBackPressReg();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.TestBackPressReg");
                result = false;
            }
            #endregion
            return result;
       }
        /// <summary>
        /// Puts the injector into the Load, Inject or Wash position.
        /// </summary>
        ///
        ///<param name="position">position to move to</param>
        public void SetInjectValvePosition(InjectValvePosition position)
        {
            // All four positions map by name to the server enum, and an undefined value sends
            // nothing. DoCommand bypasses this mapping by calling the server-enum overload
            // directly.
            switch (position) 
            {
                case InjectValvePosition.Inject :
                    SetInjectValvePosition (ServerLibEnum.InjectValvePosition.Inject);
                    break;
                case InjectValvePosition.Wash :
                    SetInjectValvePosition (ServerLibEnum.InjectValvePosition.Wash);
                    break;
                case InjectValvePosition.Load :
                    SetInjectValvePosition (ServerLibEnum.InjectValvePosition.Load);
                    break;
                case InjectValvePosition.Waste :
                    SetInjectValvePosition (ServerLibEnum.InjectValvePosition.Waste);
                    break;
                default :
                    break;
            }
        }
        /// <summary>
        /// Puts the injector into the Load, Inject or Wash position.
        /// </summary>
        ///
        ///<param name="position">position to move to</param>
        public void SetInjectValvePosition(ServerLibEnum.InjectValvePosition position)
        {
            try
            {
                // The position is sent as the server enum's integer value.
                serverLib.IDiag.SetInjectValvePosition((int)position);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetInjectValvePosition");
            }
            #endregion
        }
        /// <summary>
        /// Puts the trapping valve into the load, inject or wash position.
        /// </summary>
        ///
        ///<param name="position">position to move to</param>
        public void SetTrappingValvePosition(int position)
        {           
            // position is passed through without a range check. DoCommand narrows its value to
            // Int16 before calling this method.
            try
            {
                // 1 selects the diagnostic mode; the non-diagnostic call passes 0 with position 1
                // for on and 2 for off.
                serverLib.iNanoSM.SetTrappingValvePosition(System.Convert.ToSByte(1), position);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetTrappingValvePosition");
            }
            #endregion
        }          
        /// <summary>
        /// Moves to up, down, load or wash position.
        /// </summary>
        ///
        /// <param name="position">position to move to</param>
        public void SetNeedlePosition(ServerLibEnum.NeedlePosition position)
        {
            // Takes the server enum directly, with no local-enum mapping step, and sends its
            // integer value.
            try
            {
                serverLib.IDiag.SetNeedlePosition((int)position);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetNeedlePosition");
            }
            #endregion
        }
        /// <summary>
        /// Move Tray.
        /// </summary>
        ///
        /// <param name="degrees">degree of rotation</param>
        public void SetTrayPosition(int degrees)
        {
            try
            {
                // degrees is passed as given. No range or wrap is applied here.
                serverLib.IDiag.SetTrayPosition(degrees);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetTrayPosition");
            }
            #endregion
        }
        /// <summary>
        /// Instruct the autosampler to set it's clock to the supplied time.
        /// You probably want to base the time on windows epoch.
        /// </summary>
        ///
        /// <param name="time">Epoch-based time</param>
        /// <returns>Success of diagnostic command send</returns>
        public bool SetClockTime(uint time)
        {
            // The result starts false and becomes true only after the call returns. A null IDiag
            // gives false without logging. A null serverLib or a throwing call is logged and also
            // gives false.
            bool result = false;
            try
            {
                if (serverLib.IDiag != null)
                {
                    serverLib.IDiag.SetClockTime(time);

                    result = true;

                }

            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetClockTime");
            }
            #endregion

            return result;
        }

        /// <summary>
        /// true selects position 1 and false selects 2, sent with the flag 0. Failures are logged
        /// with the same source label as SetTrappingValvePosition.
        /// </summary>
        public void SetTrappingValvePositionNonDiagnostic(bool on)
        {
            try
            {
                serverLib.iNanoSM.SetTrappingValvePosition(System.Convert.ToSByte(0), on ? 1 : 2);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetTrappingValvePosition");
            }
            #endregion
        }               
        /// <summary>
        /// Executes a system prep.
        /// </summary>
        ///
        public void SysPrep()
        {
        }
        /// <summary>
        /// Perform a diagnostic test based on the given xml variable.
        /// </summary>
        ///
        public  void RunDiagnostic(string xml)
        {
            try
            {
                // Empty XML is ignored; null throws and the exception is caught below.
                if (xml.Length > 0)
                {
                    // The XML is forwarded unparsed. DoCommand routes its Startup command here
                    // with the whole command document.
                    serverLib.IDiag.RunDiagnostics(xml);
                }
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.RunDiagnostic");
            }
            #endregion
        }
        /// <summary>
        /// Forces the column oven leak detector to Calibrate. This is needed when constant leak status occurs but no actual leak has occurred.
        /// </summary>
        ///
        public  void CalibrateColLeakDetector()
        {
            try
            {
                // Forwards the calibration request. Any failure is logged and no result is
                // returned.
                serverLib.IDiag.CalibrateColLeakDetector();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.CalibrateColLeakDetector");
            }
            #endregion
        }
        /// <summary>
        /// Sets the state of the Pressure Assist valve to open (true) or closed (false)
        /// </summary>
        ///
        /// <param name="onoff">set to true to open the valve; set to false to close</param>
        public  void SetPressureAssistValve(bool onoff)
        {
            try
            {
                   // Same valve command as SetStrongWashValve, with the valve selector 4. true
                   // sends 1 and false sends 0.
                   serverLib.IDiag.DiagCommand(4, 4, onoff ? 1 : 0, 0, "");
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetPressureAssistValve");
            }
            #endregion
        }
        /// <summary>
        /// Returns results from the static sample syringe test.
        /// </summary>
        ///
        public bool GetStaticTestSampleSyrResults(out string resultsXml)
        {
            // Same result-fetching pattern as GetStaticTestWashSyrResults, for the sample syringe
            // test.
            bool result = true;
            try
            {
                serverLib.IDiag.GetStaticTestSampleSyrResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetStaticTestSampleSyrResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;

        }
        /// <summary>
        /// Air calibrates the wash syringe
        /// </summary>
        ///
        public bool CalibrateAirSensorVol()
        {
            // The result reflects only whether the server call threw. Results are fetched
            // separately through GetCalibrateAirSensorVolResults.
            bool result = true;
            try
            {
                serverLib.IDiag.CalibrateAirSensorVol();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.CalibrateAirSensorVol");
                result = false;
            }
            #endregion
            return result;

        }
        /// <summary>
        /// Returns results from the test.
        /// </summary>
        ///
        public bool GetCalibrateAirSensorVolResults(out string resultsXml)
        {
            // On an exception resultsXml is null and false is returned.
            bool result = true;
            try
            {
                serverLib.IDiag.GetCalibrateAirSensorVolResults(out resultsXml);
            }

            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetCalibrateAirSensorVolResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }
        /// <summary>
        /// Heat or cool the column to a certain temperature.
        /// </summary>
        ///
        ///<param name="on">whether to turn the column heater on/off</param>
        /// <param name="temp">the temperature to set the column to</param>
        public void SetColumnTemp(bool on, float temp)
        {
            try
            {
                // HasColumnHeater is checked first, so without a heater the call is skipped
                // silently. The check itself may re-read the configuration or parse debug scan
                // XML.
                if (HasColumnHeater)
                {
                    // The temperature is sent unvalidated. MinColumnHeaterTemp and
                    // MaxColumnHeaterTemp are not applied here.
                    serverLib.IDiag.SetColumnTemp(System.Convert.ToSByte(on), temp);
                }
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetColumnTemp");
            }
            #endregion

        }
        /// <summary>
        /// Switches the spot light on/off
        /// </summary>
        ///
        ///<param name="on">set to true to switch spot light on; set to false to switch off</param>
        public void SetSpotLight(bool on)
        {
            try
            {
                // on becomes 1 or 0 as an sbyte.
                serverLib.IDiag.SetSpotLight(System.Convert.ToSByte(on));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetSpotLight");
            }
            #endregion
        }
        /// <summary>
        /// Turn chamber light on/off
        /// </summary>
        ///
        ///<param name="on">true to turn light on</param>
        public void SetChamberLight(bool on)
        {
            try
            {
                // on becomes 1 or 0 as an sbyte.
                serverLib.IDiag.SetChamberLight(System.Convert.ToSByte(on));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetChamberLight");
            }
            #endregion
        }
        /// <summary>
        /// Turn BOS pump on/off.
        /// </summary>
        ///
        ///<param name="on">set to true to run the pump; set to false to turn off</param>
        public  void SetBOSPump(bool on)
        {
            try
            {
                // on becomes 1 or 0 as an sbyte.
                serverLib.IDiag.SetBOSPump(System.Convert.ToSByte(on));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetBOSPump");
            }
            #endregion
        }
        /// <summary>
        /// Set the injection count threshold
        /// </summary>
        ///
        ///<param name="threshold">the injection count threashold</param>
        public void SetInjCntThreshold(int threshold)
        {
            try
            {
                // threshold is sent as given; no lower or upper bound is checked here.
                serverLib.IDiag.SetInjCntThreshold(threshold);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetInjCntThreshold");
            }
            #endregion
        }
        /// <summary>
        /// Returns results from the static needle seal test.
        /// </summary>
        ///
        public bool GetTestStaticNeedleSealResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetTestStaticNeedleSealResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetTestStaticNeedleSealResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        /// <summary>
        /// Move the origins of the XY calibration by a certain amount.
        /// </summary>
        ///
        public void JogForCalibrateXY(Axes axis,float mmToMove)
        {
            try
            {
                // The axis enum goes over as its integer value, along with the signed distance to
                // move.
                serverLib.IDiag.JogForCalibrateXY((int)axis, mmToMove);

            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.JogForCalibrateXY");
            }
            #endregion
        }

        /// <summary>
        /// Sets the Weak Wash valve to the given position
        /// </summary>
        public void SetWeakWashValve(bool onoff)
        {
            try
            {
                // Same valve command as SetStrongWashValve, with the valve selector 3.
                serverLib.IDiag.DiagCommand(4, 3, onoff ? 1 : 0, 0, "");
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetWeakWashValve");
            }
            #endregion
        }

        /// <summary>
        /// Same result-fetching pattern: null XML and false on any exception.
        /// </summary>
        public bool GetCalibrateSystemVolTestResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetCalibrateSystemVolTestResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetCalibrateSystemVolTestResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public bool GetCalibrateTrayResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetCalibrateTrayResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetCalibrateTrayResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public bool StartXYCalibration()
        {
            bool result = true;
            try
            {
                serverLib.IDiag.StartXYCalibration();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.StartXYCalibration");
                result = false;
            }
            #endregion
            return result;
        }

        /// <summary>
        /// Unlike SetColumnTemp, no presence check is made, so the command is sent even without a
        /// sample heater/cooler. SetTemperature does check HasSampleHeaterCooler first.
        /// </summary>
        public void SetSampleTemp(bool on, float temp)
        {
            try
            {
                serverLib.IDiag.SetSampleTemp(System.Convert.ToSByte(on), temp);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetSampleTemp");
            }
            #endregion
        }

        public void SetBothLights(bool on)
        {
            try
            {
                // on becomes 1 or 0 as an sbyte.
                serverLib.IDiag.SetBothLights(System.Convert.ToSByte(on));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetBothLights");
            }
            #endregion
        }

        /// <summary>
        /// Both volumes are sent together in one call, unvalidated.
        /// </summary>
        public void WashNeedle(float strongWashVolUl, float weakWashVolUl)
        {
            try
            {
                serverLib.IDiag.WashNeedle(strongWashVolUl, weakWashVolUl);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.WashNeedle");
            }
            #endregion
        }

        /// <summary>
        /// Clears the cached configuration answers so that later property reads use freshly loaded
        /// configuration. The product ID, Trizaic and elevator caches are not touched here, so
        /// ProductID, HasTrizaic and HasElevator keep their earlier answers.
        /// </summary>
        public void ResetConfigurationHasBeenDeterminedBools()
        {
            try
            {
                // The reload runs before the flags are cleared. If it throws, the flags stay set
                // and the old cached values remain in use.
                GetAutoSamplerConfigurationDetailAndLoadXml();
                // The cached flags are cleared so that the has/min/max properties re-read the
                // freshly loaded configuration on their next access.
                hasColumnHtrPresenceBeenDetermined = false;
                hasMinColumnHtrTempBeenDetermined = false;
                hasMaxColumnHtrTempBeenDetermined = false;
                hasColumnModuleTypeBeenDetermined = false;
                hasSampleHtrCoolerPresenceBeenDetermined = false;
                hasColumnModuleSwitchboxPresenceBeenDetermined = false;
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ResetConfigurationHasBeenDeterminedParameters");
            }
            #endregion
        }

        /// <summary>
        /// Also reached through ResetInstrument, the Reset command in DoCommand, and
        /// InterruptStartup.
        /// </summary>
        public void ResetAutosampler()
        {
            try
            {
                hasColumnHtrPresenceBeenDetermined = false;
                hasMinColumnHtrTempBeenDetermined = false;
                hasMaxColumnHtrTempBeenDetermined = false;
                hasColumnModuleTypeBeenDetermined = false;
                hasSampleHtrCoolerPresenceBeenDetermined = false;
                hasColumnModuleSwitchboxPresenceBeenDetermined = false;
                // The flags are cleared before the reset so that a failure inside the reset still
                // forces a re-read. The configuration is reloaded only if the reset succeeds.
                serverLib.IDiag.ResetInstrument();
                // Reloading after the reset lets the properties whose flags were just cleared read
                // the configuration the instrument reports after resetting.
                GetAutoSamplerConfigurationDetailAndLoadXml();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ResetAutosampler");
            }
            #endregion
        }

        /// <summary>
        /// Alias for ResetAutosampler.
        /// </summary>
        public void ResetInstrument()
        {
            ResetAutosampler();
        }

        public void EnableBothLeakDetectors(bool enable)
        {
            try
            {
                // enable becomes 1 or 0 as an sbyte.
                serverLib.IDiag.EnableBothLeakDetectors(System.Convert.ToSByte(enable));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.EnableBothLeakDetectors");
            }
            #endregion
        }

        public bool GetTestBackPressRegResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetTestBackPressRegResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetTestBackPressRegResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        /// <summary>
        /// Only Down and Up are forwarded; other values send nothing.
        /// </summary>
        public void ShuttleMotorMoveDiag(MotorLocations location)
        {
            switch (location)
            {
                case MotorLocations.Down:
                    ShuttleMotorMoveDiag(ServerLibEnum.MotorLocations.Down);
                    break;
                case MotorLocations.Up:
                    ShuttleMotorMoveDiag(ServerLibEnum.MotorLocations.Up);
                    break;
                default:
                    break;
            }
        }

        public void ShuttleMotorMoveDiag(ServerLibEnum.MotorLocations location)
        {
            try
            {
                serverLib.IDiag.ShuttleMotorMoveDiag((int)location);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ShuttleMotorMoveDiag");
            }
            #endregion
        }

        /// <summary>
        /// Sets the column and sample temperatures from the console text; the off text or zero turns the heater off.
        /// </summary>
        public void SetTemperature(string columnSet, string sampleSet)
        {
            try
            {
                // The off text is fetched once and compared with both inputs. A null columnSet or
                // sampleSet throws on ToUpper, and the exception is caught below.
                string offText = ConsoleTextBox.OffText;
                // Each side is sent only when its hardware is reported present. Both sides share
                // one try, so an exception on the column side also skips the sample side.
                if (HasColumnHeater)
                {
                    // The off text is compared case-insensitively. Either the off text or a value
                    // of 0 turns the heater off.
                    if (offText.ToUpper() == columnSet.ToUpper())
                    {
                        serverLib.IDiag.SetColumnTemp(System.Convert.ToSByte(false), 0f);
                    }
                    else
                    {
                        // The zero test parses with the current culture, but the setpoint sent
                        // parses with DallenorResources.NumericFormat, so "35,5" can be read
                        // differently by the two. A non-numeric value throws, is caught below and
                        // skips the sample setting as well.
                        float columnTemp = Convert.ToSingle(columnSet);
                        // Example: columnSet "0" sends the heater off with 0, while "35" sends it
                        // on with 35. An off text of "Off" matches "OFF" or "off" before any
                        // number is parsed.
                        if (columnTemp == 0f)
                            serverLib.IDiag.SetColumnTemp(System.Convert.ToSByte(false), 0f);
                        else
                            serverLib.IDiag.SetColumnTemp(System.Convert.ToSByte(true), Convert.ToSingle(columnSet, DallenorResources.NumericFormat));
                    }
                }
                // Same rules as the column side: the off text or a zero value turns the sample
                // heater/cooler off, and anything else is sent as the setpoint.
                if (HasSampleHeaterCooler)
                {
                    if (offText.ToUpper() == sampleSet.ToUpper())
                    {
                        serverLib.IDiag.SetSampleTemp(System.Convert.ToSByte(false), 0f);
                    }
                    else
                    {
                        float sampleTemp = Convert.ToSingle(sampleSet);
                        if (sampleTemp == 0f)
                            serverLib.IDiag.SetSampleTemp(System.Convert.ToSByte(false), 0f);
                        else
                            serverLib.IDiag.SetSampleTemp(System.Convert.ToSByte(true), Convert.ToSingle(sampleSet, DallenorResources.NumericFormat));
                    }
                }
            }
            #region Catch
            catch (Exception ex)
            {
                // This wrapper logs the whole exception rather than only its message.
                TraceLog.WriteException(ex, "Error in RemoteSM.SetTemperature");
            }
            #endregion
        }

        public bool GetCalibrateSealResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetCalibrateSealResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetCalibrateSealResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public bool GetHeaterCoolerUserCheckResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetHeaterCoolerUserCheckResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetHeaterCoolerUserCheckResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public bool GetHeaterCoolerServDiagTestResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetHeaterCoolerServDiagTestResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetHeaterCoolerServDiagTestResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        /// <summary>
        /// The light command is followed by a configuration reload. A failure of either one is
        /// logged under TurnLightOn.
        /// </summary>
        public void TurnLightOn(bool sw)
        {
            try
            {
                serverLib.IDiag.TurnLightOn(System.Convert.ToSByte(sw));
                // Reload keeps the loaded configuration in step with the changed light setting.
                GetAutoSamplerConfigurationDetailAndLoadXml();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.TurnLightOn");
            }
            #endregion
        }

        public bool GetNeedleSealReadinessResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetNeedleSealReadinessResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetNeedleSealReadinessResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public bool GetTestNeedleSealResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetTestNeedleSealResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetTestNeedleSealResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public bool GetCalibrateZResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetCalibrateZResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetCalibrateZResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public void ChangeNeedle()
        {
            try
            {
                // Forwards the request; failures are logged only.
                serverLib.IDiag.ChangeNeedle();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ChangeNeedle");
            }
            #endregion
        }

        public void ChangeSeal()
        {
            try
            {
                serverLib.IDiag.ChangeSeal();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ChangeSeal");
            }
            #endregion
        }

        public void DisableMotors()
        {
            try
            {
                serverLib.IDiag.DisableMotors();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.DisableMotors");
            }
            #endregion
        }

        public void ParkInjectValve()
        {
            try
            {
                serverLib.IDiag.ParkInjectValve();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ParkInjectValve");
            }
            #endregion
        }

        /// <summary>
        /// Only Down and Up are forwarded; other values send nothing.
        /// </summary>
        public void WashSyrMotorMoveDiag(MotorLocations location)
        {
            switch (location)
            {
                case MotorLocations.Down:
                    WashSyrMotorMoveDiag(ServerLibEnum.MotorLocations.Down);
                    break;
                case MotorLocations.Up:
                    WashSyrMotorMoveDiag(ServerLibEnum.MotorLocations.Up);
                    break;
                default:
                    break;
            }
        }

        public void WashSyrMotorMoveDiag(ServerLibEnum.MotorLocations location)
        {
            try
            {
                serverLib.IDiag.WashSyrMotorMoveDiag((int)location);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.WashSyrMotorMoveDiag");
            }
            #endregion
        }

        public bool DynamicTestSampleSyr()
        {
            bool result = true;
            try
            {
                // The result reflects only whether the server call threw.
                serverLib.IDiag.DynamicTestSampleSyr();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.DynamicTestSampleSyr");
                result = false;
            }
            #endregion
            return result;
        }

        /// <summary>
        /// The size is sent as given, unvalidated.
        /// </summary>
        public void SetNeedleSize(float sizeMicroL)
        {
            try
            {
                serverLib.IDiag.SetNeedleSize(sizeMicroL);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetNeedleSize");
            }
            #endregion
        }

        /// <summary>
        /// Stainless, Peek and PeekSil map by name to the server enum; other values send nothing.
        /// </summary>
        public void SetNeedleType(NeedleType type)
        {
            switch (type)
            {
                case NeedleType.Stainless:
                    SetNeedleType(ServerLibEnum.NeedleType.Stainless);
                    break;
                case NeedleType.Peek:
                    SetNeedleType(ServerLibEnum.NeedleType.Peek);
                    break;
                case NeedleType.PeekSil:
                    SetNeedleType(ServerLibEnum.NeedleType.PeekSil);
                    break;
                default:
                    break;
            }
        }

        public void SetNeedleType(ServerLibEnum.NeedleType type)
        {
            try
            {
                // The type is sent as the server enum's integer value.
                serverLib.IDiag.SetNeedleType((int)type);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetNeedleType");
            }
            #endregion
        }

        public bool GetLeakDetectorCalibResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetLeakDetectorCalibResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetLeakDetectorCalibResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public bool GetDynamicTestWashSyrResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetDynamicTestWashSyrResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetDynamicTestWashSyrResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public void EnableSampManLeakDetector(bool enable)
        {
            try
            {
                // enable becomes 1 or 0 as an sbyte.
                serverLib.IDiag.EnableSampManLeakDetector(System.Convert.ToSByte(enable));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.EnableSampManLeakDetector");
            }
            #endregion
        }

        public bool GetSampleManagerCharacterizationResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetSampleManagerCharacterizationResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetSampleManagerCharacterizationResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public void SetLoopSize(float sizeMicroL)
        {
            try
            {
                // The size is sent as given, unvalidated.
                serverLib.IDiag.SetLoopSize(sizeMicroL);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetLoopSize");
            }
            #endregion
        }

        /// <summary>
        /// Home, Left and Right map by name; other values send nothing.
        /// </summary>
        public void XMoveDiag(XAxisLocations location)
        {
            switch (location)
            {
                case XAxisLocations.Home:
                    XMoveDiag(ServerLibEnum.XAxisLocations.Home);
                    break;
                case XAxisLocations.Left:
                    XMoveDiag(ServerLibEnum.XAxisLocations.Left);
                    break;
                case XAxisLocations.Right:
                    XMoveDiag(ServerLibEnum.XAxisLocations.Right);
                    break;
                default:
                    break;
            }
        }

        public void XMoveDiag(ServerLibEnum.XAxisLocations location)
        {
            try
            {
                // The location is sent as the server enum's integer value.
                serverLib.IDiag.XMoveDiag((int)location);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.XMoveDiag");
            }
            #endregion
        }

        public void StartZCalibration()
        {
            try
            {
                serverLib.IDiag.StartZCalibration();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.StartZCalibration");
            }
            #endregion
        }

        public void JogForCalibrateZ(float mmToMove)
        {
            try
            {
                // The distance is sent as given, with its sign.
                serverLib.IDiag.JogForCalibrateZ(mmToMove);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.JogForCalibrateZ");
            }
            #endregion
        }

        public void CalibrateXY()
        {
            try
            {
                // Forwards the request; failures are logged only.
                serverLib.IDiag.CalibrateXY();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.CalibrateXY");
            }
            #endregion
        }

        public bool GetCalibrateXYZpResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetCalibrateXYZpResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetCalibrateXYZpResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public void SetInjCnt(int count)
        {
            try
            {
                // The count is sent as given. Negative values are not rejected here.
                serverLib.IDiag.SetInjCnt(count);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetInjCnt");
            }
            #endregion
        }

        public void SetWashSelectValve(bool onoff)
        {
            try
            {
                // Same valve command as SetStrongWashValve, with the valve selector 2.
                serverLib.IDiag.DiagCommand(4, 2, onoff ? 1 : 0, 0, "");
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetWashSelectValve");
            }
            #endregion
        }

        /// <summary>
        /// Needle, Wash, Waste and Closed map by name to the server enum; other values send
        /// nothing.
        /// </summary>
        public void SetSampleSyringeValvePosition(SampleSyringeValvePosition position)
        {
            switch (position)
            {
                case SampleSyringeValvePosition.Needle:
                    SetSampleSyringeValvePosition(ServerLibEnum.SampleSyringeValvePosition.Needle);
                    break;
                case SampleSyringeValvePosition.Wash:
                    SetSampleSyringeValvePosition(ServerLibEnum.SampleSyringeValvePosition.Wash);
                    break;
                case SampleSyringeValvePosition.Waste:
                    SetSampleSyringeValvePosition(ServerLibEnum.SampleSyringeValvePosition.Waste);
                    break;
                case SampleSyringeValvePosition.Closed:
                    SetSampleSyringeValvePosition(ServerLibEnum.SampleSyringeValvePosition.Closed);
                    break;
                default:
                    break;
            }
        }

        public void SetSampleSyringeValvePosition(ServerLibEnum.SampleSyringeValvePosition position)
        {
            try
            {
                // The position is sent as the server enum's integer value.
                serverLib.IDiag.SetSampleSyringeValvePosition((int)position);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetSampleSyringeValvePosition");
            }
            #endregion
        }

        /// <summary>
        /// Only Down and Up are forwarded; other values send nothing.
        /// </summary>
        public void YMoveDiag(MotorLocations location)
        {
            switch (location)
            {
                case MotorLocations.Down:
                    YMoveDiag(ServerLibEnum.MotorLocations.Down);
                    break;
                case MotorLocations.Up:
                    YMoveDiag(ServerLibEnum.MotorLocations.Up);
                    break;
                default:
                    break;
            }
        }

        public void YMoveDiag(ServerLibEnum.MotorLocations location)
        {
            try
            {
                serverLib.IDiag.YMoveDiag((int)location);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.YMoveDiag");
            }
            #endregion
        }

        /// <summary>
        /// Only Down and Up are forwarded; other values send nothing.
        /// </summary>
        public void ZMoveDiag(MotorLocations location)
        {
            switch (location)
            {
                case MotorLocations.Down:
                    ZMoveDiag(ServerLibEnum.MotorLocations.Down);
                    break;
                case MotorLocations.Up:
                    ZMoveDiag(ServerLibEnum.MotorLocations.Up);
                    break;
                default:
                    break;
            }
        }

        public void ZMoveDiag(ServerLibEnum.MotorLocations location)
        {
            try
            {
                serverLib.IDiag.ZMoveDiag((int)location);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ZMoveDiag");
            }
            #endregion
        }

        /// <summary>
        /// Nine syringe sizes map by name to the server enum; any other value sends nothing.
        /// </summary>
        public void SetSampSyrSize(SampleSyringeSizes size)
        {
            switch (size)
            {
                case SampleSyringeSizes.Syr25uL:
                    SetSampSyrSize(ServerLibEnum.SampleSyringeSizes.Syr25uL);
                    break;
                case SampleSyringeSizes.Syr50uL:
                    SetSampSyrSize(ServerLibEnum.SampleSyringeSizes.Syr50uL);
                    break;
                case SampleSyringeSizes.Syr100uL:
                    SetSampSyrSize(ServerLibEnum.SampleSyringeSizes.Syr100uL);
                    break;
                case SampleSyringeSizes.Syr250uL:
                    SetSampSyrSize(ServerLibEnum.SampleSyringeSizes.Syr250uL);
                    break;
                case SampleSyringeSizes.Syr500uL:
                    SetSampSyrSize(ServerLibEnum.SampleSyringeSizes.Syr500uL);
                    break;
                case SampleSyringeSizes.Syr1000uL:
                    SetSampSyrSize(ServerLibEnum.SampleSyringeSizes.Syr1000uL);
                    break;
                case SampleSyringeSizes.Syr2500uL:
                    SetSampSyrSize(ServerLibEnum.SampleSyringeSizes.Syr2500uL);
                    break;
                case SampleSyringeSizes.Syr5000uL:
                    SetSampSyrSize(ServerLibEnum.SampleSyringeSizes.Syr5000uL);
                    break;
                case SampleSyringeSizes.Syr10000uL:
                    SetSampSyrSize(ServerLibEnum.SampleSyringeSizes.Syr10000uL);
                    break;
                default:
                    break;
            }
        }

        public void SetSampSyrSize(ServerLibEnum.SampleSyringeSizes size)
        {
            try
            {
                // The size is sent as the server enum's integer value.
                serverLib.IDiag.SetSampSyrSize((int)size);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetSampSyrSize");
            }
            #endregion
        }

        /// <summary>
        /// The repeat count is sent as given.
        /// </summary>
        public void CalibrateSystemVol(int numRepeats)
        {
            try
            {
                serverLib.IDiag.CalibrateSystemVol(numRepeats);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.CalibrateSystemVol");
            }
            #endregion
        }

        /// <summary>
        /// The step number is sent as given.
        /// </summary>
        public void CalibrateTray(int stepNumber)
        {
            try
            {
                serverLib.IDiag.CalibrateTray(stepNumber);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.CalibrateTray");
            }
            #endregion
        }

        public bool SampleManagerCharacterization()
        {
            bool result = true;
            try
            {
                // The result reflects only whether the server call threw. Results come from
                // GetSampleManagerCharacterizationResults.
                serverLib.IDiag.SampleManagerCharacterization();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SampleManagerCharacterization");
                result = false;
            }
            #endregion
            return result;
        }

        public bool CalibrateSeal()
        {
            bool result = true;
            try
            {
                serverLib.IDiag.CalibrateSeal();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.CalibrateSeal");
                result = false;
            }
            #endregion
            return result;
        }

        public void HeaterCoolerUserCheck()
        {
            try
            {
                // Forwards the request; failures are logged only.
                serverLib.IDiag.HeaterCoolerUserCheck();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.HeaterCoolerUserCheck");
            }
            #endregion
        }

        public void HeaterCoolerServDiagTest()
        {
            try
            {
                // Forwards the request; failures are logged only.
                serverLib.IDiag.HeaterCoolerServDiagTest();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.HeaterCoolerServDiagTest");
            }
            #endregion
        }

        public bool NeedleSealReadinessTest()
        {
            bool result = true;
            try
            {
                // The result reflects only whether the server call threw.
                serverLib.IDiag.NeedleSealReadinessTest();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.NeedleSealReadinessTest");
                result = false;
            }
            #endregion
            return result;
        }

        public void ChangeSampleSyringe()
        {
            try
            {
                // Forwards the request; failures are logged only.
                serverLib.IDiag.ChangeSampleSyringe();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ChangeSampleSyringe");
            }
            #endregion
        }

        public bool GetDynamicTestSampleSyrResults(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetDynamicTestSampleSyrResults(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetDynamicTestSampleSyrResults");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public bool StaticTestSampleSyr()
        {
            bool result = true;
            try
            {
                // The result reflects only whether the server call threw.
                serverLib.IDiag.StaticTestSampleSyr();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.StaticTestSampleSyr");
                result = false;
            }
            #endregion
            return result;
        }

        public bool StaticTestWashSyr()
        {
            bool result = true;
            try
            {
                serverLib.IDiag.StaticTestWashSyr();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.StaticTestWashSyr");
                result = false;
            }
            #endregion
            return result;
        }

        public bool TestNeedleSeal()
        {
            bool result = true;
            try
            {
                serverLib.IDiag.TestNeedleSeal();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.TestNeedleSeal");
                result = false;
            }
            #endregion
            return result;
        }

        public bool TestStaticNeedleSeal()
        {
            bool result = true;
            try
            {
                serverLib.IDiag.TestStaticNeedleSeal();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.TestStaticNeedleSeal");
                result = false;
            }
            #endregion
            return result;
        }

        public void EnableColumnLeakDetector(bool enable)
        {
            try
            {
                // enable becomes 1 or 0 as an sbyte.
                serverLib.IDiag.EnableColumnLeakDetector(System.Convert.ToSByte(enable));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.EnableColumnLeakDetector");
            }
            #endregion
        }

        public void CalibrateSampManLeakDetector()
        {
            try
            {
                // Forwards the request; failures are logged only.
                serverLib.IDiag.CalibrateSampManLeakDetector();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.CalibrateSampManLeakDetector");
            }
            #endregion
        }

        public void Defrost(bool sampleManager, bool elevator, float defrostTime)
        {
            try
            {
                // Both flags become 1 or 0 as sbytes, and the time is passed as given.
                serverLib.IDiag.Defrost(System.Convert.ToSByte(sampleManager), System.Convert.ToSByte(elevator), defrostTime);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.Defrost");
            }
            #endregion
        }

        /// <summary>
        /// The duration is sent as given.
        /// </summary>
        public void VisualID(int seconds)
        {
            try
            {
                serverLib.IDiag.VisualID(seconds);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.VisualID");
            }
            #endregion
        }

        public void SetPreheater(ServerLibEnum.PreheaterSet setting)
        {
            try
            {
                // The setting is sent as the server enum's integer value.
                serverLib.IDiag.SetPreheater((int)setting);
                // The configuration is reloaded so that HasPreHeater, which re-reads the
                // configuration on every access, reflects the change.
                GetAutoSamplerConfigurationDetailAndLoadXml();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetPreheater");
            }
            #endregion
        }

        /// <summary>
        /// Detailed status xml of the autosampler; queried from the instrument when not yet known.
        /// </summary>
        public string AutosamplerStatusXml
        {
            get
            {
                try
                {
                    // The status is fetched on demand only while no status event has supplied one.
                    // After the first event or fetch, the cached string is returned.
                    if (autoStatusXml == null)
                    {
                        sbyte exclusive;
                        _InstrStatus status;
                        // A null iSMInstr, as before Initialize, throws here and is caught. The
                        // cache stays null, so this getter then returns null.
                        iSMInstr.GetStatusDetail(out status, out exclusive, out autoStatusXml);
                    }
                }
                catch (Exception)
                {
                    // A failed fetch clears the cache, so the next read tries the instrument
                    // again.
                    autoStatusXml = null;
                }
                return autoStatusXml;
            }
            // smServer_OnStatusDetail stores each event's XML through this setter. Storing null
            // makes the next read fetch from the instrument again.
            set
            {
                autoStatusXml = value;
            }
        }

        #region IRemoteSmartColumn
        /// <summary>
        /// Like the other smart-column members, this takes a lock on this instance before touching
        /// IDiag.
        /// </summary>
        public string SmartColumnManufacturingData
        {
            get
            {
                // Smart-column reads are serialised on this instance so that concurrent callers do
                // not interleave commands to the column device.
                lock (this)
                {
                    string data = string.Empty;
                    try
                    {
                        // A null IDiag returns the empty string. Any exception also returns empty,
                        // and nothing is logged.
                        if (serverLib.IDiag != null)
                            serverLib.IDiag.SCReadData(1, out data);
                    }
                    catch
                    {
                        data = string.Empty;
                    }
                    return data;
                }
            }
        }

        /// <summary>
        /// Shares the instance lock with the smart-column reads, so the threshold is never set in
        /// the middle of a read.
        /// </summary>
        public void SetSmartColumnInjectionCountThreshold(int injections)
        {
            lock (this)
            {
                try
                {
                    // A null IDiag skips the call silently. Failures are logged.
                    if (serverLib.IDiag != null)
                        serverLib.IDiag.SCSetInjCntThreshold(injections);
                }
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetSmartColumnInjectionCountThreshold");
                }
            }
        }

        public byte[] ReadSmartColumnManufacturingDataFile()
        {
            lock (this)
            {
                try
                {
                    if (serverLib.IDiag != null)
                    {
                        string tempPath = System.IO.Path.GetTempPath();
                        // A fixed temp file name is shared by every caller on the machine. The
                        // lock serialises this instance only.
                        string zipFile = System.IO.Path.Combine(tempPath, "columnServer.zip");
                        // SCReadFile is given the temp path, and the file found at that path is
                        // then read whole into memory.
                        serverLib.IDiag.SCReadFile(zipFile);
                        byte[] data = null;
                        // The file is opened read-only once SCReadFile returns and is left in
                        // place afterwards. A missing file throws from the FileStream constructor.
                        using (System.IO.FileStream stream = new System.IO.FileStream(zipFile, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        {
                            data = new byte[stream.Length];
                            // A single Read may return fewer bytes than requested, and the count
                            // it returns is ignored.
                            stream.Read(data, 0, data.Length);
                        }
                        return data;
                    }
                }
                catch (Exception ex)
                {
                    TraceLog.WriteException(ex, "RemoteSM.ReadSmartColumnManufacturingDataFile");
                }
            }
            // On failure, or when diagnostics are unavailable, an empty array is returned rather
            // than null.
            return new byte[0];
        }

        /// <summary>
        /// Same as SmartColumnManufacturingData, passing selector 2 to SCReadData.
        /// </summary>
        public string SmartColumnSummaryData
        {
            get
            {
                lock (this)
                {
                    string data = string.Empty;
                    try
                    {
                        if (serverLib.IDiag != null)
                            serverLib.IDiag.SCReadData(2, out data);
                    }
                    catch
                    {
                        data = string.Empty;
                    }
                    return data;
                }
            }
        }

        /// <summary>
        /// Same as SmartColumnManufacturingData, passing selector 3 to SCReadData.
        /// </summary>
        public string SmartColumnSampleSetAndCommentData
        {
            get
            {
                lock (this)
                {
                    string data = string.Empty;
                    try
                    {
                        if (serverLib.IDiag != null)
                            serverLib.IDiag.SCReadData(3, out data);
                    }
                    catch
                    {
                        data = string.Empty;
                    }
                    return data;
                }
            }
        }

        /// <summary>
        /// Runs under the instance lock. A null IDiag skips the call, and failures are logged.
        /// </summary>
        public void SetSmartColumnUserComment(string comment)
        {
            lock (this)
            {
                try
                {
                    if (serverLib.IDiag != null)
                        serverLib.IDiag.SCSetUserComment(comment);
                }
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetSmartColumnUserComment");
                }
            }
        }

        public void GetSmartColumnUserComment(out string comment)
        {
            // The empty value is set before the lock, so a caller whose call fails still receives
            // a non-null string.
            comment = string.Empty;
            lock (this)
            {
                try
                {
                    // Unlike the other smart-column members, this has no IDiag null check. A null
                    // IDiag throws before the call, the exception is logged, and comment keeps the
                    // empty value.
                    serverLib.IDiag.SCGetUserComment(out comment);
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetSmartColumnUserComment");
                }
                #endregion
            }
        }
        #endregion IRemoteSmartColumn

        public void SetSwitchState(ServerLibEnum.SMSwitches sw, bool bOn)
        {
            try
            {
                // The switch enum goes over as an int, and bOn as 1 or 0.
                serverLib.IDiag.SetSwitchState((int)sw, System.Convert.ToSByte(bOn));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetSwitchState");
            }
            #endregion
        }

        /// <summary>
        /// Same result-fetching pattern: null XML and false on any exception.
        /// </summary>
        public bool GetDiagnosticData(out string resultsXml)
        {
            bool result = true;
            try
            {
                serverLib.IDiag.GetDiagnosticData(out resultsXml);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetDiagnosticData");
                resultsXml = null;
                result = false;
            }
            #endregion
            return result;
        }

        public bool GetDiagnosticXmlData(out string resultsXml)
        {
            // Alias that returns exactly what GetDiagnosticData returns.
            return GetDiagnosticData(out resultsXml);
        }

        #region IInstrumentBase
        public bool IsOnLine
        {
            // A status that has never been set (null) counts as online. Only the explicit
            // not-found token reports offline.
            get { return autoIcsStatus != "InstrStatus_NOTFOUND"; }
        }

        /// <summary>
        /// Reflects the IsExclusive element of the last status event.
        /// </summary>
        public bool IsExclusive
        {
            get { return isExclusive; }
        }

        /// <summary>
        /// Available means online, not held exclusively and not initializing. Before any status
        /// event all three conditions hold, so this reports true.
        /// </summary>
        public bool IsAvailable
        {
            get { return IsOnLine && !isExclusive && !isInitializing; }
        }

        /// <summary>
        /// Starts true and is rewritten from each status event's State element.
        /// </summary>
        public bool IsIdle
        {
            get { return isIdle; }
        }

        /// <summary>
        /// Rewritten from each status event's State element.
        /// </summary>
        public bool IsError
        {
            get { return isError; }
        }

        /// <summary>
        /// Delegates to AutosamplerStatusXml, so a read may query the instrument when nothing is
        /// cached.
        /// </summary>
        public string StatusXml
        {
            get { return AutosamplerStatusXml; }
        }

        /// <summary>
        /// Returns the decompressed configuration text from the last load.
        /// </summary>
        public string ConfigurationXml
        {
            get { return AutosamplerConfig; }
        }

        /// <summary>
        /// This class reports SystemRole.None in every case. Role numbers and IDs are tracked
        /// separately through ApplyRole and RoleID.
        /// </summary>
        public SystemRole Role
        {
            get { return SystemRole.None; }
        }

        /// <summary>
        /// True only while the last status was Running with the inject function.
        /// </summary>
        public bool IsInjectionRunning
        {
            get { return isInjectionRunning; }
        }
        #endregion IInstrumentBase

        /// <summary>
        /// Both directions go through the autosampler interface cast of iSMInstr. Without that
        /// interface the getter returns null and the setter does nothing.
        /// </summary>
        public string BedLayout
        {
            get
            {
                string layout = null;
                if (AutosamplerInterface != null)
                    AutosamplerInterface.GetBedLayout(out layout);
                return layout;
            }
            set
            {
                if (AutosamplerInterface != null)
                    AutosamplerInterface.SetBedLayout(value);
            }
        }

        /// <summary>
        /// Unlike the wrapped commands above, these three setters have no try, so exceptions from
        /// the server call or the reload reach the caller. A null IDiag skips both steps silently.
        /// </summary>
        public void WarnOnMissingVial(bool sw)
        {
            if (serverLib.IDiag != null)
            {
                serverLib.IDiag.WarnOnMissingVial(System.Convert.ToSByte(sw));
                // The configuration is reloaded so that later reads see the changed flag.
                GetAutoSamplerConfigurationDetailAndLoadXml();
            }
        }

        /// <summary>
        /// Same pattern as WarnOnMissingVial: send the flag, then reload the configuration.
        /// </summary>
        public void RequireEcord(bool sw)
        {
            if (serverLib.IDiag != null)
            {
                serverLib.IDiag.RequireEcord(System.Convert.ToSByte(sw));
                GetAutoSamplerConfigurationDetailAndLoadXml();
            }
        }

        /// <summary>
        /// Same pattern as WarnOnMissingVial: send the flag, then reload the configuration.
        /// </summary>
        public void EnableAutoDefrost(bool sw)
        {
            if (serverLib.IDiag != null)
            {
                serverLib.IDiag.EnableAutoDefrost(System.Convert.ToSByte(sw));
                GetAutoSamplerConfigurationDetailAndLoadXml();
            }
        }

        public bool HasTrizaic
        {
            get
            {
                try
                {
                    // Debug scan XML, when present, overrides the instrument configuration on
                    // every read and is never cached.
                    string xml = Globals.DebugScanXml;
                    if (xml != null)
                    {
                        System.Xml.XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);

                        // The XPath finds the first Instrument element anywhere whose Name child
                        // is Trizaic. Its Enabled text must be exactly "true", so "True" counts as
                        // absent. The configuration path instead uses Convert.ToBoolean, which
                        // ignores case.
                        XmlNode trizaic = doc.DocumentElement.SelectSingleNode("//Instrument[Name='Trizaic']");
                        if (trizaic != null)
                            hasTrizaic = (trizaic["Enabled"].InnerText == "true");
                        else
                            hasTrizaic = false;
                    }
                    else if (!hasTrizaicPresenceBeenDetermined)
                    {
                        // Before any configuration load DocumentElement is null. Indexing it
                        // throws, and the exception is caught and reported as false.
                        XmlNode trizaic = config.DocumentElement["Trizaic"];
                        if (trizaic != null)
                        {
                            // Presence is cached only when the element exists. Without it, every
                            // read re-checks the configuration.
                            hasTrizaic = Convert.ToBoolean(trizaic.InnerText);
                            hasTrizaicPresenceBeenDetermined = true;
                        }
                        else
                        {
                            hasTrizaic = false;
                        }
                    }
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.HasTrizaic");
                    // Any failure, including malformed debug XML or a missing Enabled child,
                    // reports no Trizaic and leaves the cached flag unchanged.
                    hasTrizaic = false;
                }
                #endregion
                return hasTrizaic;
            }
        }

        public bool IsTrizaicChipConnected
        {
            get { return isTrizaicChipConnected; }
        }

        /// <summary>
        /// The base class reports a fixed sample temperature range of 4 to 40, which derived
        /// classes can override.
        /// </summary>
        public virtual float MinSampleTemp
        {
            get { return 4.0f; }
        }

        public virtual float MaxSampleTemp
        {
            get { return 40.0f; }
        }

        /// <summary>
        /// Reads the autosampler configuration from the instrument and loads it into the config document.
        /// </summary>
        protected void GetAutoSamplerConfigurationDetailAndLoadXml()
        {
            // iSMInstr must already be bound by Initialize. Otherwise the cast gives null and the
            // fallback call throws a NullReferenceException to the caller.
            string configuration = "";
            // The detailed configuration is preferred when the instrument supports the console
            // interface; otherwise the basic configuration is used.
            IConsoleSupport consoleSupport = iSMInstr as IConsoleSupport;
            if (consoleSupport != null)
                consoleSupport.GetConfigurationDetail(out configuration);
            else
                iSMInstr.GetConfiguration(out configuration);
            // The configuration arrives as UTF-16 text that carries ASCII bytes; Decompress widens
            // it back to one char per byte before it is parsed. If Decompress fails it returns an
            // empty string, and LoadXml then throws to the caller.
            AutosamplerConfig = Decompress(configuration);
            // Config properties read this document; a parse failure throws to the caller.
            config.LoadXml(AutosamplerConfig);
        }

        #region Util
        /// <summary>
        /// Decompress unicode string to ascii
        /// </summary>
        ///
        ///<param name="compressedString">unicode string to decompress</param>
        protected string Decompress(string compressedString)
        {
            // Returns the empty string for null or empty input and whenever an exception is
            // caught.
            string idata = "";
            try
            {
                if (!String.IsNullOrEmpty(compressedString))
                {
                    // Each UTF-16 char is two bytes, so a 10-char input must give 20 bytes and 20
                    // ASCII chars; any other count is treated as corrupt and leaves the result
                    // empty.
                    int byteCount = compressedString.Length * 2;
                    // Encoding.Unicode is UTF-16 little-endian, so each char yields its low byte
                    // first. A char with value 0x4241 gives the bytes 0x41 then 0x42, which decode
                    // as "AB".
                    byte[] bytes = System.Text.Encoding.Unicode.GetBytes(compressedString);
                    Exception e = new Exception("Byte count mismatch");
                    if (bytes.Length != byteCount)
                    {
                        throw e;
                    }
                    // ASCII decoding turns any byte above 0x7F into '?', so only pure 7-bit text
                    // passes through unchanged.
                    System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                    // ASCII decoding maps each byte to one char, so the output length equals the
                    // byte count (10 chars in, 20 chars out).
                    idata = ascii.GetString(bytes, 0, bytes.Length);
                    if (idata.Length != byteCount)
                    {
                        throw e;
                    }
                }
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "Decompress()");
            }
            #endregion

            return idata;
        }
        #endregion

        #region Sample Organizer Robot parameters
        private bool AutosamplerHasNoHardware
        {
            get
            {
                // With no instrument attached, this reports hardware present and leaves the cache
                // unset so that a later call can still read the registry.
                if (iSMInstr == null) return false;

                // The value -1 means "not read yet". It is set to 1 before the registry read, so a
                // failed read reports hardware present and is not retried, because the value is no
                // longer -1.
                if (autosamplerHardware == -1)
                {
                    autosamplerHardware = 1;
                    try
                    {
                        // The key path is built from the identity's instrument type and this
                        // instrument's ID under the local machine hive.
                        string smConfigurationLocation = String.Format("Software\\Talrelor\\Instruments\\{0}\\Configurations\\{1}", identityInfo.InstrumentType, smID);
                        // Opened read-only. A missing key returns null, and the value stays 1
                        // (hardware present).
                        using (RegistryKey smConfiguration = Registry.LocalMachine.OpenSubKey(smConfigurationLocation, false))
                        {
                            // GetValue defaults to 1 when Hardware is absent, so only a stored 0
                            // means no hardware. A value that is not an int throws
                            // InvalidCastException, which the catch treats as hardware present.
                            if (smConfiguration != null)
                                autosamplerHardware = (((int)smConfiguration.GetValue("Hardware", 1)) == 0) ? 0 : 1;
                        }
                    }
                    catch (Exception)
                    {
                        // can't read the registry; the hardware counts as present
                    }
                }
                // True only when the registry explicitly recorded 0.
                return (autosamplerHardware == 0);
            }
        }
        #endregion

        #region Event Handlers ..
        /// <summary>
        /// This Event handler is used to update autosampler ICS status and XML.
        /// </summary>
        private void smServer_OnStatusDetail(string currentState,
                                              string statusDetail)
        {
            // The XML is stored first so the flags below are derived from this same status
            // document.
            AutosamplerIcsStatus = currentState;
            AutosamplerStatusXml = statusDetail;

            try
            {
                // Events with no detail update only the state string and the stored XML. The flags
                // keep their previous values.
                if (!string.IsNullOrEmpty(autoStatusXml))
                {
                    XmlDocument doc = new XmlDocument();
                    // Each event's XML is parsed into a new document, so the shared config
                    // document is never touched here.
                    doc.LoadXml(autoStatusXml);

                    XmlNode root = doc.DocumentElement;

                    // The token file root selects which enumeration file the state names come
                    // from.
                    string filenameroot = identityInfo.FilenameRoot;
                    // State names are looked up from the ICS token enumeration rather than
                    // hard-coded, so they follow the configured instrument's wording.
                    isIdle = (root["State"].InnerText == DallenorResources.GetICSEnumeration(filenameroot, "tSystemState", "SystemStateIdle_1"));
                    isError = (root["State"].InnerText == DallenorResources.GetICSEnumeration(filenameroot, "tSystemState", "SystemStateError_5"));
                    isInitializing = (root["State"].InnerText == DallenorResources.GetICSEnumeration(filenameroot, "tSystemState", "SystemStateInitializing_0"));
                    // Exclusive access requires the element text to be exactly "true".
                    isExclusive = (root["IsExclusive"].InnerText == "true");
                    // An injection counts as running only when the state is Running and the
                    // current function is the inject function.
                    isInjectionRunning =
                        (root["State"].InnerText == DallenorResources.GetICSEnumeration(filenameroot, "tSystemState", "SystemStateRunning_4")
                        && root["Function"].InnerText == DallenorResources.GetICSEnumeration(filenameroot, "tFunction", "Fid_Inject_1001"));
                }
            }
            #region Catch
            catch (Exception ex)
            {
                // A missing State, IsExclusive or Function element throws part-way through. Flags
                // assigned earlier in this call keep their new values, and later ones keep their
                // old values.
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.smServer_OnStatusDetail");
            }
            #endregion
        }
        #endregion Event Handlers

        #region IRemoteSMParams ..
        public bool HasElevator
        {
            get
            {
                // This getter has no try. Malformed debug XML, or a debug entry lacking
                // SerialNumber or Address, throws to the caller.
                string xml = Globals.DebugScanXml;
                if (xml == null)
                {
                    // pass starts of string so the GetSampleOrganizerID method doesn't call this method inside
                    string serialNumber = "";
                    string ipAddress = "";
                    // The query runs at most once, after a successful ID fetch sets the flag.
                    // Until then every read retries, because a failed fetch leaves the flag false.
                    if (!hasGetSampleOrganizerIDBeenCalled)
                        GetSampleOrganizerID(out serialNumber, out ipAddress);
                }
                else
                {
                    // Used for debug only
                    System.Xml.XmlDocument doc = new XmlDocument();
                    doc.LoadXml(xml);

                    XmlNode so = doc.DocumentElement.SelectSingleNode("//Instrument[Name='DALLENOR Sample Organizer']");
                    if (so != null)
                        SetSampleOrganizerValues(so["SerialNumber"].InnerText, so["Address"].InnerText);
                }

                // Outside debug mode this returns whatever the last SetSampleOrganizerValues call
                // set. That is false until a serial number arrives.
                return hasElevator;
            }
        }

        public bool HasColumnHeater
        {
            get
            {
                try
                {
                    // Every has/min/max property below checks Globals.DebugScanXml first. When it
                    // is set, the debug document is parsed on every read and nothing is cached.
                    string xml = Globals.DebugScanXml;
                    if (xml != null)
                    {
                        System.Xml.XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);
                       
                        // A Column Heater entry counts as enabled only when its Enabled text is
                        // exactly "true".
                        XmlNode ch = doc.DocumentElement.SelectSingleNode("//Instrument[Name='Column Heater']");
                        if (ch != null)
                            hasColumnHeater = (ch["Enabled"].InnerText == "true");
                        else
                            hasColumnHeater = false;

                    }
                    else if (!hasColumnHtrPresenceBeenDetermined && !string.IsNullOrEmpty(AutosamplerConfig))
                    {
                        // Only the configuration path caches, and an answer of false is cached
                        // too, until a reset clears the flag. With no configuration text loaded,
                        // the previous value is returned unchanged.
                        XmlNode columnHeater = config.DocumentElement["ColumnHeater"];
                        XmlNode root = config.DocumentElement;
                        if (columnHeater != null)
                        {
                            // Convert.ToBoolean accepts "true" or "false" in any case but throws
                            // on text such as "1". The catch then reports false without caching.
                            hasColumnHeater = Convert.ToBoolean(columnHeater.InnerText);
                            hasColumnHtrPresenceBeenDetermined = true;
                            // A missing min or max is left to its own property, which gives its default.
                            if (root["MinColumnHeaterTemp"] != null)
                                minColumnHeaterTemp = (float)Convert.ToDouble(root["MinColumnHeaterTemp"].InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
                            // The temperature range is refreshed here along with presence, and
                            // parsed with the invariant culture, so "65.5" reads the same on any
                            // machine locale.
                            if (root["MaxColumnHeaterTemp"] != null)
                                maxColumnHeaterTemp = (float)Convert.ToDouble(root["MaxColumnHeaterTemp"].InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
                        }
                        else
                        {
                            hasColumnHeater = false;
                        }

                    }

                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.HasColumnHeater");
                    // A failed read reports no heater but leaves the BeenDetermined flag as it
                    // was.
                    hasColumnHeater = false;

                }
                #endregion

                return hasColumnHeater;

            }
        }
        /// <summary>
        /// Never cached: every read parses the debug XML again or looks up the HasPreheater element
        /// again.
        /// </summary>
        public bool HasPreHeater
        {
            get
            {
                try
                {
                    string xml = Globals.DebugScanXml;
                    if (xml != null)
                    {
                        System.Xml.XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);

                        // Matches an Instrument named PreHeater whose Enabled text is exactly
                        // "true".
                        XmlNode ph = doc.DocumentElement.SelectSingleNode("//Instrument[Name='PreHeater']");
                        if (ph != null)
                            hasPreHeater = (ph["Enabled"].InnerText == "true");
                        else
                            hasPreHeater = false;

                    }
                    else
                    {
                        // The element name differs in case from this property's name; XML lookups
                        // are case-sensitive, so the configuration must use HasPreheater.
                        XmlNode PreHeater = config.DocumentElement["HasPreheater"];
                        if (PreHeater != null)
                            hasPreHeater = Convert.ToBoolean(PreHeater.InnerText);
                        else
                            hasPreHeater = false;
                    }
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.HasPreHeater");
                    hasPreHeater = false;

                }
                #endregion

                return hasPreHeater;
            }
        }

        /// <summary>
        /// Never cached. Outside debug mode the answer comes from the Elevator configuration
        /// element, while debug mode looks for a Sample Organizer Temp entry.
        /// </summary>
        public bool HasSampleOrganizerTemp
        {
            get
            {
                try
                {
                    string xml = Globals.DebugScanXml;
                    if (xml != null)
                    {
                        System.Xml.XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);

                        XmlNode elevator = doc.DocumentElement.SelectSingleNode("//Instrument[Name='Sample Organizer Temp']");
                        if (elevator != null)
                            hasSampleOrganizerTemp = (elevator["Enabled"].InnerText == "true");
                        else
                            hasSampleOrganizerTemp = false;

                    }
                    else
                    {
                      // Convert.ToBoolean throws on text other than true or false, and the catch
                      // below turns that into false.
                      XmlNode elevator = config.DocumentElement["Elevator"];
                      if (elevator != null)
                           hasSampleOrganizerTemp = Convert.ToBoolean(elevator.InnerText);
                      else
                          hasSampleOrganizerTemp = false;
                    }
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.HasSampleOrganizerTemp");
                    hasSampleOrganizerTemp = false;

                }
                #endregion
  
                return hasSampleOrganizerTemp;
            }
        }

        /// <summary>
        /// Never cached. It reads the HasAutoDefrost configuration element, or in debug mode an
        /// Instrument entry of that name.
        /// </summary>
        public bool HasAutoDefrost
        {
            get
            {
              try
              {
                string xml = Globals.DebugScanXml;
                if (xml != null)
                {
                    System.Xml.XmlDocument doc = new XmlDocument();
                    doc.LoadXml(xml);

                    XmlNode autodefrost = doc.DocumentElement.SelectSingleNode("//Instrument[Name='HasAutoDefrost']");
                    if (autodefrost != null)
                        hasAutoDefrost = (autodefrost["Enabled"].InnerText == "true");
                    else
                        hasAutoDefrost = false;

                }
                else
                {
                    // A missing element means auto defrost is absent, not an error.
                    XmlNode autodefrost = config.DocumentElement["HasAutoDefrost"];
                    if (autodefrost != null)
                        hasAutoDefrost = Convert.ToBoolean(autodefrost.InnerText);
                    else
                        hasAutoDefrost = false;
                }
               }
                #region Catch
              catch (Exception ex)
              {
                  TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.HasAutoDefrost");
                  hasAutoDefrost = false;

              }
                #endregion

                return hasAutoDefrost;
            }
        }

        /// <summary>
        /// Returns the Sample Manager column heater minimum temperature.
        /// </summary>
        ///
        public float MinColumnHeaterTemp
        {
            get
            {
                try
                {
                    // In debug mode a Column Heater entry without a MinColumnHeaterTemp child
                    // throws, and the catch falls back to 4.
                    string xml = Globals.DebugScanXml;
                    if (xml != null)
                    {
                        System.Xml.XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);

                        XmlNode ch = doc.DocumentElement.SelectSingleNode("//Instrument[Name='Column Heater']");
                        if (ch != null)
                            minColumnHeaterTemp = Convert.ToSingle(ch["MinColumnHeaterTemp"].InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
                        else
                            minColumnHeaterTemp = 4.0f;

                    }
                    else if (!hasMinColumnHtrTempBeenDetermined)
                    {
                        // Outside debug mode the value is cached only when the element exists.
                        // Without it, 4 is returned and later reads look again.
                        XmlNode minTempColumnHeater = config.DocumentElement["MinColumnHeaterTemp"];
                        if (minTempColumnHeater != null)
                        {
                            // Parsed with the invariant culture, so "4.5" means four and a half
                            // regardless of the machine locale.
                            minColumnHeaterTemp = Convert.ToSingle(minTempColumnHeater.InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
                            hasMinColumnHtrTempBeenDetermined = true;
                        }
                        else
                        {
                            minColumnHeaterTemp = 4.0f;
                        }

                    }
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.MinColumnHeaterTemp");
                    // Any failure restores the 4 degree default but leaves the BeenDetermined flag
                    // unchanged.
                    minColumnHeaterTemp = 4.0f; 

                }
                #endregion

                return minColumnHeaterTemp;
            }
        }
        /// <summary>
        /// Returns the Sample Manager column heater maximum temperature.
        /// </summary>
        ///
        public float MaxColumnHeaterTemp
        {
            get
            {
                try
                {
                    // Mirrors MinColumnHeaterTemp, using the MaxColumnHeaterTemp element and the
                    // 65 degree default.
                    string xml = Globals.DebugScanXml;
                    if (xml != null)
                    {
                        System.Xml.XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);

                        XmlNode ch = doc.DocumentElement.SelectSingleNode("//Instrument[Name='Column Heater']");
                        if (ch != null)
                            maxColumnHeaterTemp = Convert.ToSingle(ch["MaxColumnHeaterTemp"].InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
                        else
                            maxColumnHeaterTemp = 65.0f;

                    }
                    else if (!hasMaxColumnHtrTempBeenDetermined)
                    {
                        // Cached only when the element exists. Without it, 65 is returned and
                        // later reads look again.
                        XmlNode maxTempColumnHeater = config.DocumentElement["MaxColumnHeaterTemp"];
                        if (maxTempColumnHeater != null)
                        {
                            maxColumnHeaterTemp = Convert.ToSingle(maxTempColumnHeater.InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);
                            hasMaxColumnHtrTempBeenDetermined = true;
                        }
                        else
                        {
                            maxColumnHeaterTemp = 65.0f;
                        }

                    }
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.MaxColumnHeaterTemp");
                    maxColumnHeaterTemp = 65.0f;

                }
                #endregion

                return maxColumnHeaterTemp;
            }
        }

        /// <summary>
        /// Same caching rules as HasColumnHeater, using the SampleHeaterCooler element and a Sample
        /// Heater Cooler debug entry.
        /// </summary>
        public bool HasSampleHeaterCooler
        {
            get
            {
                try
                {
                    string xml = Globals.DebugScanXml;
                    if (xml != null)
                    {
                        System.Xml.XmlDocument doc = new XmlDocument();
                        doc.LoadXml(xml);

                        XmlNode sh = doc.DocumentElement.SelectSingleNode("//Instrument[Name='Sample Heater Cooler']");
                        if (sh != null)
                            hasSampleHeaterCooler = (sh["Enabled"].InnerText == "true");
                        else
                            hasSampleHeaterCooler = false;

                    }
                    else if (!hasSampleHtrCoolerPresenceBeenDetermined)
                    {
                        // An unloaded configuration throws here, and the catch reports false.
                        XmlNode sampleHeaterCooler = config.DocumentElement["SampleHeaterCooler"];
                        if (sampleHeaterCooler != null)
                        {
                            hasSampleHeaterCooler = Convert.ToBoolean(sampleHeaterCooler.InnerText);
                            hasSampleHtrCoolerPresenceBeenDetermined = true;

                        }
                        else
                        {
                            hasSampleHeaterCooler = false;
                        }

                    }
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.HasSampleHeaterCooler");
                    hasSampleHeaterCooler = false;

                }
                #endregion
                // SetTemperature relies on this answer to decide whether sample setpoints are sent
                // at all.
                return hasSampleHeaterCooler;

            }

        }
        /// <summary>
        /// Protected so that derived classes overriding ProductID can share or reset the cache.
        /// </summary>
        protected bool hasProductIdBeenDetermined = false;
        /// <summary>
        /// Until a ProductID element is read this holds the enum's default value, which ProductID
        /// returns as is.
        /// </summary>
        protected ServerLibEnum.ProductId productid; 

        public virtual ServerLibEnum.ProductId ProductID
        {
            get
            {
                try
                {
                    // Once determined, the answer is never re-read here. Neither reset method
                    // clears this flag.
                    if (!hasProductIdBeenDetermined)
                    {
                        // An unloaded configuration throws here. The catch leaves productid
                        // unchanged and allows a retry on the next read.
                        XmlNode productIdNode = config.DocumentElement["ProductID"];
                        if (productIdNode != null)
                        {
                            string ProductIdVal = productIdNode.InnerText;
                            if (ProductIdVal.CompareTo("SMXYPID_2") == 0)
                                productid = ServerLibEnum.ProductId.SmXYPID;
                            else if (ProductIdVal.CompareTo("SMXYNano_3") == 0)
                                productid = ServerLibEnum.ProductId.SmXYNano;
                            else if (ProductIdVal.CompareTo("CPSMFL_4") == 0)
                                productid = ServerLibEnum.ProductId.SMCPSystemFL;
                            else if (ProductIdVal.CompareTo("CPSMDI_5") == 0)
                                productid = ServerLibEnum.ProductId.SMCPSystemDI;
                            else if (ProductIdVal.CompareTo("CPSMBioFL_6") == 0)
                                productid = ServerLibEnum.ProductId.SMCPSystemBioFL;
                            else if (ProductIdVal.CompareTo("CPSMBioDI_7") == 0)
                                productid = ServerLibEnum.ProductId.SMCPSystemBioDI;
                            else if (ProductIdVal.CompareTo("CPSMNanoFL_8") == 0)
                                productid = ServerLibEnum.ProductId.SMCPSystemNanoFL;
                            else if (ProductIdVal.CompareTo("SMHDX_9") == 0)
                                productid = ServerLibEnum.ProductId.SMHDX;
                            else
                                productid = ServerLibEnum.ProductId.SmXYPID;
                            // Any unrecognised product string falls back to SmXYPID and is still
                            // cached. A missing element returns the current field value and
                            // retries on the next access.
                            hasProductIdBeenDetermined = true;

                        }
                        else
                        {
                            hasProductIdBeenDetermined = false;
                        }

                    }
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ProductID");
                    hasProductIdBeenDetermined = false;

                }
                #endregion
                // Returns the last determined value, or the enum default if none has been read
                // yet.
                return productid;

            }
        }

        // AtoN : CPO (SM - DI + FL)

        public bool IsCPSO ()
        {
            // True only for the four CPSM DI and FL variants; the Nano FL variant is not counted.
            // Each call also rewrites icsTokenName, so it has a side effect beyond its answer.
            bool isCPSO = false ;
            XmlNode root = config.DocumentElement;
            // This throws if the configuration lacks ProductID; nothing here catches it.
            string productId = root["ProductID"].InnerText;

            // The DI variants use the DI token and the FL variants keep the default one. Other
            // product IDs leave the token as it was.
            if (productId == "CPSMDI_5" || productId == "CPSMBioDI_7" || productId == "CPSMFL_4" || productId == "CPSMBioFL_6")
            {
                // Example: CPSMBioDI_7 gives true with the DI token, CPSMFL_4 gives true with the
                // default token, and SMHDX_9 gives false and leaves the token unchanged.
                isCPSO = true;
                icsTokenName = "DallenorSMDI";
                if (productId == "CPSMFL_4" || productId == "CPSMBioFL_6")
                    icsTokenName = "DallenorSM";
            }
            else if (productId == "SMXYPID_2")
            {
                icsTokenName = "DallenorSM";
               
            }
            else if (productId == "SMXYNano_3" || productId =="CPSMNanoFL_8")
            {
                // The two Nano product IDs select the Nano token.
                icsTokenName = "nDallenorSM";
            }
            
            return isCPSO;
        }
      
        #endregion IRemoteSMParams

        #region IRemoteSM methods ...
        /// <summary>
        /// The serial number is sent as given; the loaded configuration is not reloaded afterwards.
        /// </summary>
        public  void SetSerialNumber(string serialNumber)
        {
            try
            {
                serverLib.IDiag.SetSerialNumber(serialNumber);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteBSM.SetSerialNumber");
            }
            #endregion 
        }
        public  void SetSampleOrganizerID(string serialNumber, string ipAddress)
        {
            try
            {
                // Copy the data to the internal variables - the call to iElevatorDiagnostics is going to cause ICSg_HasElevator to get called
                // this will try the command pipe and collide with the comamnd just sent to set the ID
                SetSampleOrganizerValues(serialNumber, ipAddress);

                // Sends the new ID after the local cache is already updated, so any presence query
                // this call triggers sees the new values.
                serverLib.iElevatorDiagnostics.SetSampleOrganizerID(serialNumber, ipAddress);

                // reload the config so ICSg_HasElevator is updated
                GetAutoSamplerConfigurationDetailAndLoadXml();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetSampleOrganizerID");
            }
            #endregion
        }

        public  void GetSampleOrganizerID(out string serialNumber, out string ipAddress)
        {
            // Both outs start empty, so a failing call reports no serial number and no address.
            serialNumber = string.Empty;
            ipAddress = string.Empty;
            try
            {
                serverLib.iElevatorDiagnostics.GetSampleOrganizerID(out serialNumber, out ipAddress);
                // The cached presence and XML are updated before the flag is set. If this throws,
                // the flag stays false and HasElevator will try again.
                SetSampleOrganizerValues(serialNumber, ipAddress);
                // note that this has been called
                hasGetSampleOrganizerIDBeenCalled = true;
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetSampleOrganizerID");
            }
            #endregion
        }

        // these three payload bits are used in the ICSg_HasElevator call which is often called frequently
        // cache it so we don't keep querying the server
        private bool hasGetSampleOrganizerIDBeenCalled = false;

        /// <summary>
        /// serialNumber must not be null, because its Length is read here.
        /// </summary>
        private void SetSampleOrganizerValues(string serialNumber, string ipAddress)
        {
            // Any non-empty serial number counts as an elevator being present. An empty serial
            // means there is no sample organizer.
            hasElevator = (serialNumber.Length > 0);
            // The serial and address are inserted without XML escaping, so a value containing '<'
            // or '&' would produce malformed XML.
            hasSampleOrganizerXml = string.Format("<HasSampleOrganizer><SerialNumber>{0}</SerialNumber><Address>{1}</Address></HasSampleOrganizer>", serialNumber, ipAddress);
        }

        /// <summary>
        /// Forwards the request; failures are logged only.
        /// </summary>
        public  void ConfigureSampleOrganizer()
        {
            try
            {
                serverLib.iElevatorDiagnostics.ConfigureSampleOrganizer();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ConfigureSampleOrganizer");
            }
            #endregion
        }

        public  void GetSampleOrganizerPlate(int plate)
        {
            try
            {
                // The plate number is passed as given.
                serverLib.iElevatorDiagnostics.GetSampleOrganizerPlate(plate);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.GetSampleOrganizerPlate");
            }
            #endregion
        }

        public  void PutSampleOrganizerPlate()
        {
            try
            {
                // This call always sends 1 as its only argument.
                serverLib.iElevatorDiagnostics.PutSampleOrganizerPlate(System.Convert.ToSByte(true));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.PutSampleOrganizerPlate");
            }
            #endregion
        }

        public  void SetSampleOrganizerTemperature(float temperature)
        {
            try
            {
                // The temperature is sent as given, unvalidated.
                serverLib.iElevatorDiagnostics.SetSampleOrganizerTemperature(temperature);

            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetSampleOrganizerTemperature");
            }
            #endregion
        }


        public  int[] GetSampleOrganizerWork()
        {
            // This always returns NUM_SHELVES zeros, regardless of the instrument.
            int[] shelves = new int[NUM_SHELVES];
            return shelves;
        }
        public  void SetSampleOrganizerWork(int[] list)
        {
        }


        /// <summary>
        /// No try here, so server errors reach the caller. Both enums go over as ints.
        /// </summary>
        public  void MoveSampleOrganizerAxis(SampleOrganizerAxis axis, SampleOrganizerSensor sensor)
        {
            serverLib.iElevatorDiagnostics.MoveSampleOrganizerAxis((int)axis, (int)sensor);
        }

        /// <summary>
        /// No try here either; the sensor enum goes over as an int with the distance.
        /// </summary>
        public  void MoveSampleOrganizerZAxis(SampleOrganizerSensor sensor, float millimeters)
        {
            serverLib.iElevatorDiagnostics.MoveSampleOrganizerZAxis((int)sensor, millimeters);
        }


        public  string PlateConfig
        {
            get
            {
                string xml = string.Empty;
                try
                {
                    // Each read reloads the autosampler configuration first. If that reload
                    // throws, the organizer query is skipped and the empty string is returned.
                    GetAutoSamplerConfigurationDetailAndLoadXml();
                    serverLib.iElevatorDiagnostics.GetSampleOrganizerConfiguration(out xml);
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.PlateConfig");
                }
                #endregion
                return xml;
            }
        }

        public  string PlateStatus
        {
            get
            {
                string status = "";
                try
                {

                    // A failing call returns the empty starting value, and the failure is logged.
                    serverLib.iElevatorDiagnostics.GetSampleOrganizerPlateStatus(out status);
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.PlateStatus");
                }
                #endregion
                return status;
            }
        }

        public  void ScanSampleOrganizer(bool validate)
        {
            try
            {
                // validate becomes 1 or 0 as an sbyte.
                serverLib.iElevatorDiagnostics.ScanSampleOrganizer(Convert.ToSByte(validate));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ScanSampleOrganizer");
            }
            #endregion
        }

        public  void SetSampleOrganizerSerialNumber(string sn)
        {
            try
            {
                // The configuration is reloaded after the serial number changes, so later
                // configuration reads see it.
                serverLib.iElevatorDiagnostics.SetSampleOrganizerSerialNumber(sn);
                GetAutoSamplerConfigurationDetailAndLoadXml();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetSampleOrganizerSerialNumber");
            }
            #endregion
        }

        /// <summary>
        /// Dispatches on the root element name of the command XML. It returns true when a known
        /// command is dispatched. The wrappers it calls log and swallow their own server errors, so
        /// true means dispatched rather than confirmed.
        /// </summary>
        public  bool DoCommand(string commandXml)
        {
            bool success = false;
            try
            {              
                // A null command returns false. An empty string or malformed XML makes LoadXml
                // throw, which also returns false.
                if (commandXml != null)
                {
                    XmlDocument commandDoc = new XmlDocument();
                    commandDoc.LoadXml(commandXml);
                    string commandName = commandDoc.DocumentElement.Name;
                    XmlNode commandNode = commandDoc.DocumentElement;
                    switch (commandName)
                    {
                        case "SetTrappingValvePositionNonDiagnostic":
                            // Example:
                            // <SetTrappingValvePositionNonDiagnostic><TrappingOn>true</TrappingOn></SetTrappingValvePositionNonDiagnostic>
                            // turns the trapping valve on and returns true. A missing TrappingOn
                            // child throws and returns false.
                            bool trappingOn = Convert.ToBoolean(commandNode["TrappingOn"].InnerText);
                            SetTrappingValvePositionNonDiagnostic(trappingOn);
                            success = true;
                            break;
                        case "SetTrappingValvePositionDiagnostic":
                            // Convert.ToInt16 rejects values outside -32768..32767; the exception
                            // is caught below and returns false.
                            int trappingPosn = Convert.ToInt16(commandNode["TrappingPosition"].InnerText);
                            SetTrappingValvePosition(trappingPosn);
                            success = true;
                            break;
                        case "SetInjectValvePosition":
                            int injectValvePosn = Convert.ToInt16(commandNode["InjectValvePosition"].InnerText);
                            // The integer is cast straight to the enum without a range check, so
                            // any number reaches the device unchanged.
                            SetInjectValvePosition((ServerLibEnum.InjectValvePosition)injectValvePosn);
                            success = true;
                            break;
                        // Reset runs the full ResetAutosampler path, including the configuration
                        // reload.
                        case "Reset":
                            ResetInstrument();
                            success = true;
                            break;
                        case "SysPrep":
                            SysPrep();
                            success = true;
                            break;
                        case "Startup":
                            // Startup forwards the whole command XML to the diagnostics runner.
                            RunDiagnostic(commandXml);
                            success = true;
                            break;
                        default:
                            // Unknown root names return false without logging.
                            success = false;
                            break;
                    }
                }
            }
            #region Catch
            catch (Exception)
            {
                success = false;
            }
            #endregion
            return success;
        }

        public  bool DoCommand(string commandXml, out string resultXml)
        {
            bool success = false;
            resultXml = "";
            try
            {
                // this is in transition, method XML is supposed to end in /> so if that is the case, nothing needs to be done
                if (commandXml != null && commandXml.Length > 0)
                {
                    // A bare command name such as "HasSampleOrganizer" is wrapped into
                    // "<HasSampleOrganizer/>" so that both forms parse.
                    if (commandXml[0] != '<')
                        commandXml = string.Format("<{0}/>", commandXml);

                    XmlDocument commandDoc = new XmlDocument();
                    commandDoc.LoadXml(commandXml);
                    string commandName = commandDoc.DocumentElement.Name;

                    // HasSampleOrganizer is the only command recognised by this overload. Any
                    // other name returns false and an empty result.
                    if (commandName == "HasSampleOrganizer")
                    {
                        //this may not be called so ensure this has been done first
                        if (!hasGetSampleOrganizerIDBeenCalled)
                        {
                            // pass starts of string so the GetSampleOrganizerID method doesn't call this method inside
                            string serialNumber;
                            string ipAddress;
                            GetSampleOrganizerID(out serialNumber, out ipAddress);
                        }

                        // success is the presence flag itself, so with no organizer this returns
                        // false but still fills resultXml with the cached XML.
                        success = HasElevator;
                        resultXml = hasSampleOrganizerXml;
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            #region Catch
            catch (Exception)
            {
                success = false;
            }
            #endregion
            return success;
        }

        /// <summary>
        /// Resets the BSM back to factory defaults.
        /// </summary>
        ///
        public  void ResetNVRam()
        {
            try
            {
                // Forwards the request; failures are logged only.
                serverLib.IDiag.ResetNVRam();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteBSM.ResetNVRam");
            }
            #endregion 
        }
        public  void ResetSONVRam()
        {
            try
            {
                // Forwards the request through the elevator diagnostics; failures are logged only.
                serverLib.iElevatorDiagnostics.ResetSONVRam();
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ResetSONVRam");
            }
            #endregion
        }
        public  void SOPlateTransfer(int cycles)
        {
            try
            {
                // The cycle count is passed as given.
                serverLib.iElevatorDiagnostics.SOPlateTransfer(cycles);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SOPlateTransfer");
            }
            #endregion
        }




        public  void SOPlateSensor(Boolean bOn)
        {
            try
            {
                // bOn becomes 1 or 0 as an sbyte.
                serverLib.iElevatorDiagnostics.SOPlateSensor(System.Convert.ToSByte(bOn));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SOPlateSensor");
            }
            #endregion
        }



        public  void SOSetPlateLatch(Boolean bOn)
        {
            try
            {
                // bOn becomes 1 or 0 as an sbyte.
                serverLib.iElevatorDiagnostics.SOSetPlateLatch(System.Convert.ToSByte(bOn));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SOSetPlateLatch");
            }
            #endregion
        }

        public  void SOSetDumpValve(Boolean bOn)
        {
            try
            {
                // bOn becomes 1 or 0 as an sbyte.
                serverLib.iElevatorDiagnostics.SOSetDumpValve(System.Convert.ToSByte(bOn));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SOSetDumpValve");
            }
            #endregion
        }
        public  void SODisableShelfCheck(Boolean bOn)
        {
            try
            {
                // bOn becomes 1 or 0 as an sbyte.
                serverLib.iElevatorDiagnostics.SODisableShelfCheck(System.Convert.ToSByte(bOn));
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SODisableShelfCheck");
            }
            #endregion
        }
        #endregion IRemoteSM methods

        /// <summary>
        /// Each of these returns iSMInstr cast to the interface, or null when no instrument is
        /// bound or it lacks that interface. Nothing is cached, so every read casts again.
        /// </summary>
        public IAutoSampler AutosamplerInterface
        {
            get { return iSMInstr as IAutoSampler; }
        }

        public IDetector DetectorInterface
        {
            get { return iSMInstr as IDetector; }
        }

        public IInstrument2 InstrumentInterface
        {
            get { return iSMInstr as IInstrument2; }
        }

       
        #region Plate Setup
        /// <summary>
        /// Generate sequence of files from their XML representations.
        /// </summary>
        public void ReadPlateSetup()
        {
            // Reads the setup file, builds a bed layout from the plate files it names, and pushes
            // that layout to the instrument through BedLayout.
            int numOfPlates = 0;
            string traversal = string.Empty;
            // dictionary containing plate position and file name
            Dictionary<int, string> plates = new Dictionary<int, string>();

            System.IO.StringWriter writer;
            XmlTextWriter xtw;
            XmlDocument doc = new XmlDocument();
            XmlNode plateSetup, trav;
            XmlNodeList plateNodes;

            try
            {
                // If the setup file cannot be loaded, a default is written and loaded instead. If
                // no default could be written, the document stays empty and the DocumentElement
                // access below throws to the caller.
                doc.Load(SMPlateSetupPath);
            }
            #region Catch
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ReadPlateSetup");
                // SetDefaultSMPlateSetup deletes and rewrites the file, so a setup file that fails
                // to parse is replaced by the two-plate default.
                if (SetDefaultSMPlateSetup())
                    doc.Load(SMPlateSetupPath);
            }
            #endregion
            plateSetup = doc.DocumentElement;
            // PlateTraversal is a root attribute. When it is absent, traversal stays empty and
            // each plate file keeps its own traversal value.
            trav = plateSetup.Attributes.GetNamedItem("PlateTraversal");
            if (trav != null)
                traversal = trav.InnerText;


            // Only direct Plate children of the root are selected.
            plateNodes = plateSetup.SelectNodes("Plate");
            numOfPlates = plateNodes.Count;

            // Each Plate element needs Name and Position attributes. A missing one, or a Position
            // that is not an integer, throws out of ReadPlateSetup.
            for (int i = 0; i < numOfPlates; i++)
            {
                // Example: Position "2" with Name "Rack" adds key 2 mapped to the Plates folder
                // under InstrumentsDirectory, file "Rack.Plate".
                XmlNode plateNode = plateNodes.Item(i);
                // Entries named "(No Plate)" mark empty positions and are left out of the bed
                // layout. A duplicate Position makes Dictionary.Add throw, which stops the whole
                // read.
                if (plateNode.Attributes["Name"].InnerText != "(No Plate)")
                    plates.Add(Convert.ToInt32(plateNode.Attributes["Position"].InnerText), (DallenorSettings.InstrumentsDirectory + "\\Plates\\" + plateNode.Attributes["Name"].InnerText + ".Plate"));
            }


            // The layout is built in memory as indented XML: a BedLayout root holding a Plates
            // element with one copied plate document per entry.
            writer = new System.IO.StringWriter();
            xtw = new XmlTextWriter(writer);
            xtw.Formatting = Formatting.Indented;
            xtw.WriteStartElement("BedLayout");
            xtw.WriteStartElement("Plates");

            // Plates are written in dictionary enumeration order, which is not sorted by position.
            foreach (KeyValuePair<int, string> kpv in plates)
            {
                try
                {
                    XmlDocument plateDoc = new XmlDocument();
                    // A plate file that is missing, malformed or lacks /Plate/Position throws here
                    // or just below, and is logged and left out while the other plates are still
                    // written.
                    plateDoc.Load(kpv.Value);

                    // Set position based on config panel                
                    XmlNode position = plateDoc.SelectSingleNode("/Plate/Position");
                    // The position taken from the setup file overrides whatever position the plate
                    // file itself holds.
                    position.InnerText = string.Format("{0}", kpv.Key);

                    // Set Pattern
                    XmlNode shelf = plateDoc.SelectSingleNode("/Plate/PlateDef/Referencing/PlateTraversal");
                    if (shelf != null)
                    {
                        // The shared traversal from the setup root is applied only when it is set,
                        // and only to plate files that contain the traversal node.
                        if (traversal != string.Empty)
                            shelf.InnerText = traversal;
                    }

                    // Add the plate file to the bed layout.
                    xtw.WriteRaw(plateDoc.DocumentElement.OuterXml);
                    
                }
                #region Catch
                catch (Exception ex)
                {
                    // Only this plate is skipped; the loop continues with the next entry.
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ReadPlateSetup");
                }
                #endregion
            }
            //Close off XML bed layout.
            xtw.WriteEndElement();
            // Closes Plates and then BedLayout. WriteRaw inserted each plate document as text, so
            // the writer does not check those parts.
            xtw.WriteEndElement();

            // The layout is sent to the instrument through the setter. With no autosampler
            // interface it is silently dropped.
            BedLayout = writer.ToString();
        }

        public string[] GetPlateNames()
        {
            // Stays a zero-length array, with no blank slot, when the Plates directory is missing
            // or listing it throws.
            string[] plateName = new string[0];
            try
            {
                // The plate folder sits under InstrumentsDirectory, the same folder the setup file
                // and the plate files use.
                string dir = DallenorSettings.InstrumentsDirectory + "\\Plates";
                if (System.IO.Directory.Exists(dir))
                {
                    // files has the plate file names with array index starting with 0.
                    string[] files = System.IO.Directory.GetFiles(dir, "*.plate");
                    // Slot 0 is left empty as a blank choice, so n files produce n+1 entries. For
                    // example, "C:\Plates\A.plate" becomes "A".
                    plateName = new String[files.Length + 1];
                    plateName[0] = string.Empty;
                    int fileIndex = 0; int nameIndex = 1;
                    // Copies file names from index 0 into name slots from index 1, so each name is
                    // offset by one from its file.
                    while (fileIndex < (files.Length))
                    {
                        plateName[nameIndex] = System.IO.Path.GetFileNameWithoutExtension(files[fileIndex]);
                        fileIndex++;
                        nameIndex++;
                    }
                }
            }
            #region Catch
            catch (Exception)
            {

            }
            #endregion
            // The blank first entry lets a caller offer "no plate" as a choice ahead of the real
            // names.
            return plateName;
        }
        public void SetPlateNames(Dictionary<int, string> plates)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // The setup file must already exist and parse; any failure is rethrown to the
                // caller unchanged.
                doc.Load(SMPlateSetupPath);
                XmlNode root = doc.DocumentElement;
                // The existing Plate children are cleared so that the dictionary fully replaces
                // the old layout. Root attributes such as PlateTraversal are kept.
                while (root.HasChildNodes)
                {
                    root.RemoveChild(root.FirstChild);
                }
                // Example: {1:"A", 3:"B"} writes <Plate Position="1" Name="A"/> and <Plate
                // Position="3" Name="B"/>. A value of "(No Plate)" is stored but skipped by
                // ReadPlateSetup.
                foreach (KeyValuePair<int, string> kp in plates)
                {
                    XmlNode newNode = doc.CreateElement("Plate");
                    XmlAttribute attrib = doc.CreateAttribute("Position");
                    attrib.Value = kp.Key.ToString();
                    XmlAttribute attrib1 = doc.CreateAttribute("Name");
                    attrib1.Value = kp.Value;
                    newNode.Attributes.Append(attrib);
                    newNode.Attributes.Append(attrib1);
                    root.AppendChild(newNode);
                }
                // Saved before the re-read, so ReadPlateSetup loads exactly the layout just
                // written.
                doc.Save(SMPlateSetupPath);
                // The layout is re-read so the instrument's bed layout matches the file that was
                // just saved.
                ReadPlateSetup();

            }

            #region Catch
            catch (Exception)
            {
                // The caller reports that the plate setup could not be stored.
                throw;
            }
            #endregion
        }
        //Movement traversal used for plate transport.
        public string PlateTraversal
        {
            get
            {
                string result = string.Empty;

                XmlDocument doc = new XmlDocument();
                try
                {
                    // Loads the setup file on each read; nothing is cached.
                    doc.Load(SMPlateSetupPath);
                }
                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.PlateTraversal");
                    // set default path and load a default plate setup.
                    if (SetDefaultSMPlateSetup())
                        doc.Load(SMPlateSetupPath);
                }
                #endregion
                // If no default could be written, doc has no root and this throws a
                // NullReferenceException to the caller.
                XmlNode root = doc.DocumentElement;
                XmlNode attri = root.Attributes.GetNamedItem("PlateTraversal");
                // A setup file without the attribute reports the same default that new setup files
                // are written with.
                if (attri != null) return attri.InnerText;
                else return "HorizontalDiscontinuous";
            }
            set
            {
                XmlDocument doc = new XmlDocument();
                // Unlike the getter, the setter has no fallback, so a missing setup file throws to
                // the caller.
                doc.Load(SMPlateSetupPath);
                // An existing file that lacks a root element throws here.
                XmlNode root = doc.DocumentElement;
                // XmlAttributeCollection.Append replaces an attribute of the same name, so an
                // existing PlateTraversal is updated rather than duplicated.
                createXmlNodeAttribute("PlateTraversal", value, root);
                doc.Save(SMPlateSetupPath);
                // Re-reads the setup so that the new traversal is applied to every plate file in
                // the bed layout sent to the instrument.
                ReadPlateSetup();
            }
        }


        private String SMPlateSetupPath
        {
            get
            {
                // With no ID the path is null, and the file operations that use it throw.
                if (smID != null)
                { return DallenorSettings.InstrumentsDirectory + "\\Plates\\" + smID + " Plate Setup.xml"; }
                // Example: for the ID "SM1" the path is the Plates folder under
                // InstrumentsDirectory, file "SM1 Plate Setup.xml".
                return null;     
            }
        }
        /// <summary>
        /// Populates the plate setup file based on the current setup.
        /// </summary>
        protected bool SetDefaultSMPlateSetup()
        {
            // create the file if it doesn't exist
            if (!System.IO.File.Exists(SMPlateSetupPath))
            {
                XmlDocument doc;
                // Builds the two-plate default in memory. The Save call below throws to the caller
                // if the file cannot be written.
                doc = GetCurrentPlateSetup();
                doc.Save(SMPlateSetupPath);
                return true;
            }
            else
            {
                // since the file exists, the registry likely holds wrong data, update it with current data
                // we need to delete the file first, before we can save the new file.
                try
                {
                    // An existing file is deleted and the method recurses to write a fresh
                    // default, returning whether that succeeded.
                    System.IO.File.Delete(SMPlateSetupPath);
                }

                #region Catch
                catch (Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetDefaultPlateSetup");
                    return false;
                }
                #endregion
                // After a successful delete the file no longer exists, so the recursive call takes
                // the create branch and goes only one level deep.
                return SetDefaultSMPlateSetup();
            }
        }
        /// <summary>
        /// Default Plate setting if no plate plate setting has been saved onto the registry earlier.
        /// </summary>
        private XmlDocument GetCurrentPlateSetup()
        {
            // Builds a document with an XML declaration, a PlateSetup root holding the default
            // traversal, and two Plate children.
            XmlDocument doc = new XmlDocument();

            // The declaration gives version 1.0 and sets neither encoding nor standalone.
            XmlNode node = doc.CreateXmlDeclaration("1.0", null, null);
            doc.AppendChild(node);

            XmlNode plateSetup = doc.CreateElement("PlateSetup");
            // The traversal here must match the getter's fallback so a fresh file and a missing
            // attribute behave the same.
            createXmlNodeAttribute("PlateTraversal", "HorizontalDiscontinuous", plateSetup);

            // Positions 1 and 2 both get the same holder plate name.
            XmlNode plate1 = doc.CreateElement("Plate");
            createXmlNodeAttribute("Position", "1", plate1);
            createXmlNodeAttribute("Name", "ANSI-48Vial2mLHolder", plate1);
            plateSetup.AppendChild(plate1);

            XmlNode plate2 = doc.CreateElement("Plate");
            createXmlNodeAttribute("Position", "2", plate2);
            createXmlNodeAttribute("Name", "ANSI-48Vial2mLHolder", plate2);
            plateSetup.AppendChild(plate2);

            // The root is appended after its children are built, so the declaration comes first in
            // the document.
            doc.AppendChild(plateSetup);

            return doc;
        }

        /// <summary>
        /// Creates a new attribute in the specified xml node.
        /// </summary>
        private void createXmlNodeAttribute(string attributeName, string attributeValue, XmlNode xmlNode)
        {
            // The attribute is created by the node's own document, as Append requires. A node with
            // no owner document would throw here.
            XmlAttribute attrib = xmlNode.OwnerDocument.CreateAttribute(attributeName);
            attrib.Value = attributeValue;
            xmlNode.Attributes.Append(attrib);
        }
        #endregion // Plate Setup


        #region IRemoteResultsApply ..

        /// <summary>
        /// ShortName, RootXmlElement and ProgID come straight from identityInfo and are not cached
        /// here.
        /// </summary>
        public string ShortName
        {
            get
            {
                return identityInfo.InstrumentType;
            }
        }
        public string RootXmlElement
        {
            get
            {
                return identityInfo.RootElement("Method");
            }
        }

        public string ProgID
        {
            get
            {
                return identityInfo.EditorExtName;
            }
        }
        #endregion IRemoteResultsApply

        #region Methods used by Startup tab

        #region ILeakDetector Members ...

        public LeakDetectorState State(int index)
        {
            // NotPresent is the fallback for any text that matches none of the tokens, including
            // when Initialize never cached them.
            LeakDetectorState result = LeakDetectorState.NotPresent;
            XmlDocument smDoc = new XmlDocument();
            // This throws if no status XML is available or the element is missing, because nothing
            // here catches the exception.
            smDoc.LoadXml(AutosamplerStatusXml);
            // Example: State(0) reads ColLeakDetectState, while State(1) and State(7) both read
            // SampleLeakDetectState.
            XmlElement root = smDoc.DocumentElement;
            // Index 0 selects the column leak detector; any other index selects the sample
            // manager's.
            string lkresult = root[index == 0 ?
                "ColLeakDetectState" : "SampleLeakDetectState"].InnerText;
            // A string that matches none of the tokens keeps the NotPresent default.
            if (lkresult == leakDetectorLeak)
                result = LeakDetectorState.Leak;
            else if (lkresult == leakDetectorNoLeak)
                result = LeakDetectorState.NoLeak;
            else if (lkresult == leakDetectorNotPresent)
                result = LeakDetectorState.NotPresent;
            else if (lkresult == leakDetectorHWNotSupported)
                result = LeakDetectorState.HwNotSupported;
            return result;
        }

        /// <summary>
        /// Same lookup as State, using the ...LeakDetectConfig elements and the two config tokens.
        /// Missing status XML or a missing element throws to the caller.
        /// </summary>
        public LeakDetectorConfig Config(int index)
        {
            LeakDetectorConfig result = LeakDetectorConfig.Disabled;
            XmlDocument smDoc = new XmlDocument();
            smDoc.LoadXml(AutosamplerStatusXml);
            XmlElement root = smDoc.DocumentElement;
            string lkconfig = root[index == 0 ?
                "ColLeakDetectConfig" : "SampleLeakDetectConfig"].InnerText;
            if (lkconfig == leakDetectorDisabled)
                result = LeakDetectorConfig.Disabled;
            else if (lkconfig == leakDetectorEnabled)
                result = LeakDetectorConfig.Enabled;
            // Unrecognised config text leaves the result as Disabled.
            return result;

        }

        /// <summary>
        /// The index is passed through unchanged to the server. There is no try, so errors reach
        /// the caller.
        /// </summary>
        public void EnableConfig(bool enable, int index)
        {
            serverLib.IDiag.SetLeakDetectConfig(System.Convert.ToSByte(enable), index);
        }
        #endregion ILeakDetector Members


        #region IRemoteSmStatus Members
        #region RemoteSM IRemoteSMStatus

        /// <summary>
        /// Leak detector tokens filled once by Initialize. They are null until then, so State and
        /// Config return their defaults.
        /// </summary>
        string leakDetectorLeak;
        string leakDetectorNoLeak;
        string leakDetectorNotPresent;
        string leakDetectorHWNotSupported;
        string leakDetectorDisabled;
        string leakDetectorEnabled;



        #endregion RemoteSM IRemoteSMStatus

        #region Start up / Shutdown related functions

        /// <summary>
        /// Hook for derived classes. AppendMethodInfo calls it with the method's Startup node,
        /// which can be null.
        /// </summary>
        protected virtual void AppendStartupInfo(XmlNode startupNode, ArrayList stringList)
        {
        }

        private string roleID = "";
        public virtual string RoleID
        {
            get
            {
                return roleID;
            }
            set
            {
                roleID = value;
            }
        }

        private string _roleName = "";
        /// <summary>
        /// RoleName never stores null: a null value is kept as the empty string.
        /// </summary>
        public virtual string RoleName
        {
            get
            {
                return _roleName;
            }
            set
            {
                _roleName = (value == null) ? "" : value;
            }
        }

        /// <summary>
        /// Default role root. ApplyRole(int) resets it to "SM" on every call.
        /// </summary>
        private string roleRoot = "SM";
        public string RoleRoot
        {
            get
            {
                return roleRoot;
            }
            set
            {
                roleRoot = value;
            }
        }

        private int roleIndex;
        public int RoleIndex
        {
            get
            {
                return roleIndex;
            }
            set
            {
                roleIndex = value;
            }
        }
        private int roleCount;
        public int RoleCount
        {
            get
            {
                return roleCount;
            }
            set
            {
                roleCount = value;
            }
        }

        /// <summary>
        /// Sets only RoleID; RoleRoot, RoleIndex and RoleCount keep their current values.
        /// </summary>
        public void ApplyRole(string roleString)
        {
            RoleID = roleString;
        }
        public void ApplyRole(int roleNumber)
        {
            RoleRoot = "SM";
            // Role 0 or 1 is the manager and gets the bare root "SM". Role 3 gets index 2 and ID
            // "SM-3".
            if (roleNumber <= 1)
            {
                // if the role is 1, it is the manager, so keep it simple
                RoleIndex = 0;
                RoleID = RoleRoot;
            }
            else
            {
                RoleIndex = roleNumber - 1;
                // Example: roleNumber 2 gives index 1 and ID "SM-2". Zero and negative numbers
                // take the manager branch above.
                RoleID = String.Format("{0}-{1}", RoleRoot, roleNumber);
            }
        }
        /// <summary>
        /// This method is implemented by the derived classes to specify how flow and valve
        /// should be set at the end of a run.
        /// </summary>
        /// <param name="bsm1Xml"></param>
        /// <param name="bsm2Xml"></param>
        /// <param name="asmXml"></param>
        /// <param name="isTrapping"></param>  At the end of a run, are we trapping or not?
        public virtual void SetFlowAndValve(string bsm1Xml, string bsm2Xml, string asmXml, bool isTrapping)
        {
        }

        /// <summary>
        /// Current startup stage. It starts at Null and is written through StartupStage by
        /// AdvanceStartup, InterruptStartup and RunStartup.
        /// </summary>
        protected Stage startupStage = Stage.Null;
        /// <summary>
        /// The equality check only skips a write that would not change the value.
        /// </summary>
        protected void SetState(StState newState)
        {
            if (startupState != newState)
                startupState = newState;
        }
        /// <summary>
        /// Only SetState writes this state here. StartupState exposes it read-only.
        /// </summary>
        protected StState startupState = StState.Idle;
        /// <summary>
        /// Kept so that RunStartup can tell whether a previous startup thread is still alive.
        /// </summary>
        protected Thread startupThread = null;
        private bool deferSetupMethod = false;
        public bool AdvanceStartup()
        {
            // Startup advances only from Idle or Error: Priming goes to Characterizing and sets
            // Busy, Characterizing goes to Null. Null returns false.
            if (StartupState == StState.Error || StartupState == StState.Idle)
            {
                // Example: with state Idle and stage Priming, the call moves to Characterizing,
                // sets Busy and returns true. A second call returns false because the state is now
                // Busy.
                switch (startupStage)
                {
                    case Stage.Priming :
                        StartupStage = (int)Stage.Characterizing;
                        SetState (StState.Busy) ;
                        return true;
                    case Stage.Characterizing:
                        // Leaving Characterizing ends the sequence without changing the state.
                        StartupStage = (int)Stage.Null ;
                        return true;

                }

            }
            return false;

        }

        public void InterruptStartup()
        {
            // we can't be sure of the instrument's state
            // prior to shutting down, so interrupt it.
            ResetAutosampler();
            // State and stage are reset after the reset command even when ResetAutosampler logged
            // a failure, because that method does not throw.
            SetState(StState.Idle);
            StartupStage = (int)Stage.Null;
        }

 
        /// <summary>
        /// Append function specific pack method info, XML,  to the string list for the for RunStartup function 
        /// to log.  
        /// </summary>
        public void AppendMethodInfo(ArrayList stringList, string methodXML, string nextMethodXML)
        {
            // retrive the XmlNode for Start up and Stop flow from Packmethod 
            XmlNode startupNode = null;
                        
            // Null or empty method XML skips the lookup. Malformed XML throws from LoadXml to the
            // caller.
            if (!string.IsNullOrEmpty(methodXML))
            {
                XmlDocument doc = new XmlDocument();
                
                doc.LoadXml(methodXML);
                // //Settings selects the first Settings element anywhere in the method document.
                startupNode = doc.DocumentElement.SelectSingleNode("//Settings");
            }
            if (startupNode != null)
            {
                // A Settings element without a Startup child passes null to AppendStartupInfo.
                XmlNode startup = startupNode["Startup"];
                AppendStartupInfo(startup, stringList);
            }                 
        }

        public bool LogResult(bool isAMT, string functionName, string instrumentName, string context)
        {
            return true;
        }

        public void RestoreShutdownSettings()
        {
        }
        /// <summary>
        /// Settings are keyed by this instrument's Name and the AMT flag. The string form of the
        /// restored object is returned for logging.
        /// </summary>
        public string RestoreSettings(bool isAMT, bool isShutdown)
        {
            SMRemoteStartupSettings obj = new SMRemoteStartupSettings(this.Name, isAMT);
            obj.Restore();
            // log the current settings
            return obj.ToString();
        }

        public bool RunShutdown(bool isAMT)
        {
            return false;
        }
        public bool RunStartup(bool isAMT, bool _deferSetupMethod)
        {
            bool retval = true;
            // The defer flag is stored even when no new thread is started.
            deferSetupMethod = _deferSetupMethod;
            // If a startup thread is still running, no second thread is started. The stage is
            // reset to Null and false is returned.
            if (startupThread != null && startupThread.IsAlive)
            {
                // the thread will advance according to the current stage
                StartupStage = (int)Stage.Null;
                return false;
            }

            try
            {
                // A new Thread is a foreground thread unless IsBackground is set, so a startup
                // that has not finished keeps the process running.
                startupThread = new Thread(StartupProc);
                // The name includes the instrument name, which distinguishes this thread in
                // debuggers and logs.
                startupThread.Name = string.Format("Startup Thread - {0}", this.Name);
                // isAMT is passed boxed as the thread's start argument, and StartupProc receives
                // it as an object.
                startupThread.Start(isAMT);
            }
            catch(System.Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.RunStartup");
                // Only a failure to create or start the thread is reported as false.
                retval = false;
            }

            return retval;
        }

        /// <summary>
        /// Virtual hook that runs on the startup thread. The base does nothing, so the thread ends
        /// at once.
        /// </summary>
        virtual protected void StartupProc(object _isAMT)
        {

        }

        public int StartupStage
        {
            get
            {
                return (int)startupStage;
            }
            set
            {
                // The int is cast without validation. A value outside the enum falls through
                // AdvanceStartup's switch and gives false.
                startupStage = (Stage)value;
            }
        }

        public StState StartupState
        {
            get
            {
                return startupState;
            }
        }

        public void ApplyMethod(bool isAMT)
        {
        }

        public void StoreShutdownSettings()
        {
        }

        public void StoreSettings(bool isAMT, bool isShutdown, string xml)
        {
            // Pairs with RestoreSettings, using the same Name and AMT key, together with the XML
            // to keep.
            SMRemoteStartupSettings obj = new SMRemoteStartupSettings(this.Name, isAMT, xml);
            obj.Store();
        }

        public virtual bool ShowConsolePlot(string channelID)
        {
            bool result = true;
            // Plots are shown by default. Only three channel IDs depend on hardware, and a null
            // channelID throws on CompareTo.
            if (channelID.CompareTo("ColumnTemperature") == 0)
                result = (this.HasColumnHeater == true);
            else if (channelID.CompareTo("SampleOrganizerTemperature") == 0)
                result = (this.HasElevator == true);
            else if (channelID.CompareTo("PreHeaterTemp") == 0)
                result = (this.HasColumnHeater == true &&
                          this.ColumnModuleType != ServerLibEnum.ColumnModuleType.AllianceTypeHeaterCooler);
            // Example: "PreHeaterTemp" is shown only when a column heater is present and the
            // module type is not the heater-cooler type.
            return result;
        }

        #endregion Start up / Shutdown related functions

        #region IRemoteSM Members ...

        /// <summary>
        /// Switchbox presence and its cache flag follow the same scheme as the column heater
        /// fields.
        /// </summary>
        bool hasColumnModuleSwitchbox = false;
        bool hasColumnModuleSwitchboxPresenceBeenDetermined = false;
        /// <summary>
        /// Cleared by both reset methods, but not by SetColumnModuleSelection.
        /// </summary>
        bool hasColumnModuleTypeBeenDetermined = false;
        public bool HasSwitchBox
        {
            get
            {
                try
                {
                    // Same caching as HasColumnHeater: read only while not yet determined and
                    // configuration text is present. A false answer is cached as well.
                    if (!hasColumnModuleSwitchboxPresenceBeenDetermined && !string.IsNullOrEmpty(AutosamplerConfig))
                    {
                        XmlNode ColumnModuleSwitchBox = config.DocumentElement["HasColumnModuleSwitchbox"];
                        if (ColumnModuleSwitchBox != null)
                        {
                            // Convert.ToBoolean throws on text other than true or false, and the
                            // catch reports false without caching.
                            hasColumnModuleSwitchbox = Convert.ToBoolean(ColumnModuleSwitchBox.InnerText);
                            hasColumnModuleSwitchboxPresenceBeenDetermined = true;

                        }
                        else
                        {
                            hasColumnModuleSwitchbox = false;
                        }

                    }
                }
                #region Catch
                catch (System.Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.HasColumnModuleSwitchbox");
                    hasColumnModuleSwitchbox = false;

                }
                #endregion
                return hasColumnModuleSwitchbox;

            }
        }

        protected ServerLibEnum.ColumnModuleType columnModuleType;
        /// <summary>
        /// Caches the column module type read from the ColumnModuleSelection configuration element.
        /// </summary>
        public ServerLibEnum.ColumnModuleType ColumnModuleType
        {
            get
            {
                try
                {
                    if (!hasColumnModuleTypeBeenDetermined)
                    {
                        // The field is reset to None before each uncached read, so a missing
                        // element or a failed read returns None rather than an older value.
                        columnModuleType = ServerLibEnum.ColumnModuleType.ColumnModuleSelectionNone;
                        XmlNode ColumnModuleSelection = config.DocumentElement["ColumnModuleSelection"];
                        if (ColumnModuleSelection != null)
                        {
                            string columnmoduleSelection = ColumnModuleSelection.InnerText;
                            // Example: ColumnHeater30Active_4 maps to TwoPositionClosed. Any
                            // unlisted selection maps to None and is still cached.
                            if (columnmoduleSelection.CompareTo("ColumnHeaterActive_3") == 0)
                                columnModuleType = ServerLibEnum.ColumnModuleType.TwoPositionVisable;
                            else if (columnmoduleSelection.CompareTo("ColumnHeater30Active_4") == 0)
                                columnModuleType = ServerLibEnum.ColumnModuleType.TwoPositionClosed;
                            else if (columnmoduleSelection.CompareTo("AllianceTypeHeaterCooler_2") == 0)
                                columnModuleType = ServerLibEnum.ColumnModuleType.AllianceTypeHeaterCooler;
                            else
                                columnModuleType = ServerLibEnum.ColumnModuleType.ColumnModuleSelectionNone;
                            // A selection is cached only when the element is present. Unknown
                            // strings cache None.
                            hasColumnModuleTypeBeenDetermined = true;

                        }
                        else
                        {
                            hasColumnModuleTypeBeenDetermined = false;
                        }

                    }
                }
                #region Catch
                catch (System.Exception ex)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.ColumnModuleType");
                    hasColumnModuleTypeBeenDetermined = false;

                }
                #endregion

                return columnModuleType;

            }
        }

        public void SetColumnModuleSelection(ServerLibEnum.ColumnModuleType columnmodule)
        {
            try
            {
                // The module enum is sent as its integer value.
                serverLib.IDiag.SetColumnModuleSelection((int)columnmodule);
                // The configuration is reloaded, but hasColumnModuleTypeBeenDetermined is not
                // cleared. A cached ColumnModuleType keeps its old answer until a reset clears the
                // flag.
                GetAutoSamplerConfigurationDetailAndLoadXml();
            }
            #region Catch
            catch (System.Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "RemoteSM.SetColumnModuleSelection");
            }
            #endregion
        }

        #endregion
     

        #endregion

        #endregion

    }
}
