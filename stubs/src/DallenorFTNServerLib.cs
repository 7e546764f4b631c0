// Stand-in for the sample-manager device driver DallenorFTNServerLib (the "FTN server" COM
// library): a simulated DI sample manager. SMServerClass keeps the device state that the commands
// change (valves, lights, temperatures that move to their set points, injection count, needle,
// loop and syringe, motors, leak detectors, exclusive access, sample organizer, smart column) and
// reports it in the status and configuration XML that RemoteCoreSM and the console read. A
// long-running function puts the device in Running for a few seconds (the sample manager
// characterization and the seal calibration for CharacterizeSeconds); everything is worked out
// from the elapsed time on each call, with no threads. Diagnostic results are computed from the
// state when the function ends. The hardware options come from smdevice.settings beside this
// assembly, or from the file named by SM_DEVICE_SETTINGS, read when the device object is created.
//
// Texts in the status XML are the ICS enumeration display texts that the readers compare with:
// tSystemState Initializing/Idle/Getting Ready/Running/Error; tFunction Diagnostic, Inject,
// Defrost, Static Sample Syringe Test, Characterize Needle Seal, Seal Readiness Test;
// tFunctionTextID Waiting for door, Injection valve parked, Motor current disabled;
// On/Off for the temperature states; tInjectionValveState Inject (1), Load (2); the leak detector
// states and configs. This device also uses the texts below, which the resource file needs:
//   tFunction: None (idle), Reset, Prime, Wash Needle, System Startup, Change Needle, Change Seal,
//     Change Sample Syringe, Change Wash Syringe, Calibrate Z, Calibrate XY, Calibrate Tray,
//     Calibrate System Volume, Calibrate Air Sensor, Calibrate Leak Detectors,
//     Sample Manager Characterization, Needle Seal Test, Static Needle Seal Test,
//     Back Pressure Regulator Test, Static Wash Syringe Test, Dynamic Sample Syringe Test,
//     Dynamic Wash Syringe Test, Heater/Cooler Check, Heater/Cooler Service Test,
//     Configure Sample Organizer, Get Plate, Put Plate, Scan Sample Organizer, Plate Transfer Test
//   tFunctionTextID: Ready (idle), In progress (a function running), Initializing, Error
//   tInjectionValveState: Wash (3), Waste (4)
//   tColumnModuleType: UnknownColModule_0 Unknown, AllianceTypeHeaterCooler_2 Heater/Cooler,
//     ColumnHeaterActive_3 Column Heater, ColumnHeater30Active_4 Column Heater 30 cm
//   sample syringe valve (SampleManagerDI SM_Needle, SM_Fill, SM_Bypass): Needle (1), Fill (2), Bypass (3),
//     Closed (4)
//   LedState (LED.Mode names): On, Off (initializing), Error
// Numbering assumed for the ints that RemoteCoreSM sends as (int)ServerLibEnum.*: inject valve
// Inject 1, Load 2, Wash 3, Waste 4; sample syringe valve Needle 1, Wash 2, Pump/Waste 3,
// Closed 4; MotorLocations Down 0, Up 1, Park 2, Purge 3; ZPrimeAxisLocations and XAxisLocations
// Home 0 then the others; NeedleType Stainless 0, Peek 1, PeekSil 2; SampleSyringeSizes 0..8 =
// 25..10000 uL; ColumnModuleType None 0, AllianceTypeHeaterCooler 2, ColumnHeaterActive 3,
// ColumnHeater30Active 4; PreheaterSet 0 = off, any other value = on; HasSmartColumn as
// ECordStates off 0, reading 1, not_reading 2, error 3.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using INSTRUMENTIFCLib;

namespace DallenorFTNServerLib
{
    #region Interfaces

    public interface ISMDiagnostics
    {
        string GetContext();
        /// <summary>
        /// Generic diagnostic command. Group 4 sets a solenoid valve: item 1 strong wash, 2 wash
        /// select, 3 weak wash, 4 pressure assist; value 1 on, 0 off.
        /// </summary>
        void DiagCommand(int group, int item, int value, int reserved, string text);
        void RunDiagnostics(string xml);
        void ResetInstrument();
        void ResetNVRam();
        void SetSerialNumber(string serialNumber);
        void SetClockTime(uint time);
        void VisualID(int seconds);
        void PrimeSystem(int numberOfPrimes, sbyte sampSyrOnly);
        void WashNeedle(float strongWashVolUl, float weakWashVolUl);
        void TurnLightOn(sbyte on);
        void SetSpotLight(sbyte on);
        void SetChamberLight(sbyte on);
        void SetBothLights(sbyte on);
        void SetBOSPump(sbyte on);
        void SetColumnTemp(sbyte on, float degC);
        void SetSampleTemp(sbyte on, float degC);
        void SetPreheater(int setting);
        void SetColumnModuleSelection(int columnModuleType);
        void SetSwitchState(int sw, sbyte on);
        void Defrost(sbyte sampleManager, sbyte elevator, float defrostTime);
        void EnableAutoDefrost(sbyte on);
        void RequireEcord(sbyte on);
        void WarnOnMissingVial(sbyte on);
        void SampSyrMotorMoveDiag(int location);
        void WashSyrMotorMoveDiag(int location);
        void ShutterMotorMoveDiag(int location);
        void ShuttleMotorMoveDiag(int location);
        void XMoveDiag(int location);
        void YMoveDiag(int location);
        void ZMoveDiag(int location);
        void ZPrimeMoveDiag(int location);
        void SetInjectValvePosition(int position);
        void SetNeedlePosition(int position);
        void SetSampleSyringeValvePosition(int position);
        void SetTrayPosition(int degrees);
        void SetNeedleType(int type);
        void SetNeedleSize(float microL);
        void SetLoopSize(float microL);
        void SetSampSyrSize(int size);
        void SetInjCnt(int count);
        void SetInjCntThreshold(int threshold);
        void ParkInjectValve();
        void DisableMotors();
        void ChangeNeedle();
        void ChangeSeal();
        void ChangeSampleSyringe();
        void ChangeWashSyringe();
        void CalibrateZ();
        void StartZCalibration();
        void JogForCalibrateZ(float mm);
        void CalibrateXY();
        void StartXYCalibration();
        void JogForCalibrateXY(int axis, float mm);
        void CalibrateTray(int stepNumber);
        void CalibrateSystemVol(int numRepeats);
        void CalibrateSeal();
        void CalibrateAirSensorVol();
        void CalibrateBothLeakDetectors();
        void CalibrateColLeakDetector();
        void CalibrateSampManLeakDetector();
        void EnableBothLeakDetectors(sbyte on);
        void EnableColumnLeakDetector(sbyte on);
        void EnableSampManLeakDetector(sbyte on);
        /// <summary>
        /// Enables or disables a leak detector: index 0 is the column's, any other the sample
        /// manager's.
        /// </summary>
        void SetLeakDetectConfig(sbyte enable, int index);
        void SampleManagerCharacterization();
        void NeedleSealReadinessTest();
        void TestNeedleSeal();
        void TestStaticNeedleSeal();
        void TestBackPressReg();
        void StaticTestSampleSyr();
        void StaticTestWashSyr();
        void DynamicTestSampleSyr();
        void DynamicTestWashSyr();
        void HeaterCoolerUserCheck();
        void HeaterCoolerServDiagTest();
        void GetCalibrateAirSensorVolResults(out string resultsXml);
        void GetCalibrateSealResults(out string resultsXml);
        void GetCalibrateSystemVolTestResults(out string resultsXml);
        void GetCalibrateTrayResults(out string resultsXml);
        void GetCalibrateXYZpResults(out string resultsXml);
        void GetCalibrateZResults(out string resultsXml);
        /// <summary>
        /// The "DIAGS" counter text (not XML) that SMDIDiagnosticData parses.
        /// </summary>
        void GetDiagnosticData(out string resultsXml);
        void GetDynamicTestSampleSyrResults(out string resultsXml);
        void GetDynamicTestWashSyrResults(out string resultsXml);
        void GetHeaterCoolerServDiagTestResults(out string resultsXml);
        void GetHeaterCoolerUserCheckResults(out string resultsXml);
        void GetLeakDetectorCalibResults(out string resultsXml);
        void GetNeedleSealReadinessResults(out string resultsXml);
        void GetSampleManagerCharacterizationResults(out string resultsXml);
        void GetStaticTestSampleSyrResults(out string resultsXml);
        void GetStaticTestWashSyrResults(out string resultsXml);
        void GetTestBackPressRegResults(out string resultsXml);
        void GetTestNeedleSealResults(out string resultsXml);
        void GetTestStaticNeedleSealResults(out string resultsXml);
        /// <summary>
        /// Reads the smart column (eCord) chip: 1 manufacturing data, 2 summary, 3 sample-set
        /// history and comment.
        /// </summary>
        void SCReadData(int which, out string data);
        void SCReadFile(string zipPath);
        void SCSetInjCntThreshold(int injections);
        void SCSetUserComment(string comment);
        void SCGetUserComment(out string comment);
    }

    public interface ISMDIDiagnostics
    {
        void PrimeAutosamplerDI(float cycles, float time);
        void WashNeedleDI(float washTime);
    }

    public interface IElevatorDiagnostics
    {
        void ConfigureSampleOrganizer();
        void GetSampleOrganizerConfiguration(out string xml);
        void GetSampleOrganizerID(out string serialNumber, out string ipAddress);
        void GetSampleOrganizerPlate(int plate);
        void GetSampleOrganizerPlateStatus(out string status);
        void MoveSampleOrganizerAxis(int axis, int sensor);
        void MoveSampleOrganizerZAxis(int sensor, float millimeters);
        void PutSampleOrganizerPlate(sbyte b);
        void ResetSONVRam();
        void SODisableShelfCheck(sbyte on);
        void SOPlateSensor(sbyte on);
        void SOPlateTransfer(int cycles);
        void SOSetDumpValve(sbyte on);
        void SOSetPlateLatch(sbyte on);
        void ScanSampleOrganizer(sbyte validate);
        void SetSampleOrganizerID(string serialNumber, string ipAddress);
        void SetSampleOrganizerSerialNumber(string serialNumber);
        void SetSampleOrganizerTemperature(float temperature);
    }

    public interface INanoSM
    {
        /// <summary>
        /// Diagnostic 1 moves the trapping valve to a position; diagnostic 0 switches trapping,
        /// position 1 on, 2 off.
        /// </summary>
        void SetTrappingValvePosition(sbyte diagnostic, int position);
    }

    #endregion Interfaces

    /// <summary>
    /// The simulated sample manager. Commands that the configured hardware cannot do, invalid
    /// arguments, and functions started while another one runs are refused with an exception, as
    /// the COM driver refuses them with an error result. A motion command while the motor current
    /// is disabled puts the device in Error; ResetInstrument clears it.
    /// </summary>
    public class SMServerClass : MarshalByRefObject, ISMDiagnostics, ISMDIDiagnostics, IElevatorDiagnostics, INanoSM,
        IInstrument, IInstrument2, IInstrument3, IDetector, IAutoSampler, IConsoleSupport
    {
        #region Texts and constants

        private const string StateInitializing = "Initializing";
        private const string StateIdle = "Idle";
        private const string StateRunning = "Running";
        private const string StateError = "Error";

        private const string FidNone = "None";
        private const string FidReset = "Reset";
        private const string FidDiagnostic = "Diagnostic";
        private const string FidDefrost = "Defrost";
        private const string FidPrime = "Prime";
        private const string FidWashNeedle = "Wash Needle";
        private const string FidStaticSampleSyringeTest = "Static Sample Syringe Test";
        private const string FidCalibrateSeal = "Characterize Needle Seal";
        private const string FidSealReadinessTest = "Seal Readiness Test";

        private const string StepReady = "Ready";
        private const string StepInProgress = "In progress";
        private const string StepInitializing = "Initializing";
        private const string StepError = "Error";
        private const string StepInjValveParked = "Injection valve parked";
        private const string StepMotorCurrentDisabled = "Motor current disabled";

        private const string On = "On";
        private const string Off = "Off";
        private const string NoLeakText = "No Leak";
        private const string NotPresentText = "Not Present";
        private const string DisabledText = "Disabled";
        private const string EnabledText = "Enabled";

        private static readonly string[] InjectValveTexts = { null, "Inject", "Load", "Wash", "Waste" };
        private static readonly string[] SampleSyringeValveTexts = { null, "Needle", "Fill", "Bypass", "Closed" };
        private static readonly string[] MotorTexts = { "Down", "Up", "Park", "Purge" };
        private static readonly string[] HomeAxisTexts = { "Home", "Down", "Up" };
        private static readonly string[] XAxisTexts = { "Home", "Left", "Right" };
        private static readonly string[] NeedlePositionTexts = { "Up", "Down", "Load", "Wash" };
        private static readonly string[] NeedleTypeTexts = { "Stainless", "Peek", "PeekSil" };
        private static readonly int[] SyringeSizesUl = { 25, 50, 100, 250, 500, 1000, 2500, 5000, 10000 };

        private const int MotorDown = 0;
        private const int MotorUp = 1;
        private const int MotorPark = 2;
        private const int SampleValveNeedle = 1;
        private const int InjectValveInject = 1;
        private const int InjectValveLoad = 2;
        private const int ColumnModuleNone = 0;
        private const int Shelves = 21;

        private const double AmbientDegC = 22.0;
        private const double MinSampleDegC = 4.0;
        private const double MaxSampleDegC = 40.0;

        /// <summary>
        /// Seconds that the functions run for: short, so that a test can wait for the end.
        /// </summary>
        private const double ResetSeconds = 2.0;
        private const double ShortSeconds = 2.0;
        private const double TestSeconds = 3.0;

        /// <summary>
        /// Seconds of the sample manager characterization and the seal calibration: long enough
        /// for their run time to be seen going up (in tenths of a minute).
        /// </summary>
        private const double CharacterizeSeconds = 12.0;

        /// <summary>
        /// Injections after which the needle seal counts as fully worn (wear 1.0).
        /// </summary>
        private const double SealLifeInjections = 40000;

        /// <summary>
        /// Fixed internal volume of the sample path besides the loop, and the mechanical
        /// compliance of that path, used for the pressure tests.
        /// </summary>
        private const double InternalVolumeUl = 20.0;
        private const double MechanicalComplianceUlPerPsi = 0.0015;
        private const double WaterCompressibilityPerPsi = 3.2e-6;

        #endregion Texts and constants

        #region Settings

        /// <summary>
        /// The key=value lines of the settings file: SM_DEVICE_SETTINGS, else smdevice.settings
        /// beside this assembly. A missing default file gives the built-in defaults; a missing
        /// file named by SM_DEVICE_SETTINGS is an error.
        /// </summary>
        private static Dictionary<string, string> ReadSettings()
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            string file = Stubs.StandInSettings.FilePath("SM_DEVICE_SETTINGS", "smdevice.settings");
            if (!File.Exists(file) && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SM_DEVICE_SETTINGS")))
            {
                return settings;
            }
            foreach (KeyValuePair<string, string> setting in Stubs.StandInSettings.Read(file))
            {
                settings[setting.Key] = setting.Value;
            }
            return settings;
        }

        private static string Setting(Dictionary<string, string> settings, string name, string defaultValue)
        {
            string value;
            return settings.TryGetValue(name, out value) ? value : defaultValue;
        }

        private static bool Setting(Dictionary<string, string> settings, string name, bool defaultValue)
        {
            return bool.Parse(Setting(settings, name, defaultValue ? "true" : "false"));
        }

        private static double Setting(Dictionary<string, string> settings, string name, double defaultValue)
        {
            return double.Parse(Setting(settings, name, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        #endregion Settings

        #region Hardware (from the settings)

        private readonly string productId;
        private readonly string firmwareVersion;
        private readonly bool hasColumnHeater;
        private readonly double minColumnDegC;
        private readonly double maxColumnDegC;
        private readonly bool hasPreheater;
        private readonly bool hasSampleHeaterCooler;
        private readonly bool hasAutoDefrost;
        private readonly bool hasSwitchbox;
        private readonly string smartColumnSerial;

        private bool HasTrapValve
        {
            get { return productId == "SMXYNano_3" || productId == "CPSMNanoFL_8"; }
        }

        private bool HasOrganizer
        {
            get { return organizerSerial.Length > 0; }
        }

        /// <summary>
        /// From the settings, else from the id given to Identify, else a made-up one.
        /// </summary>
        private string SerialNumber
        {
            get { return serialNumber.Length > 0 ? serialNumber : "SM0000SIM"; }
        }

        #endregion Hardware (from the settings)

        #region State

        private readonly object sync = new object();
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        private string instrumentId = string.Empty;
        private string serialNumber;
        private string exclusiveClient;
        private uint clockTimeBase = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        private double clockTimeSetAt;
        private double visualIdUntil = -1;

        // What the device is doing: a function (job), a reset, or an alarm.
        private Job job;
        private double initializingSince = -1;
        private string lastFunction = FidNone;
        private string alarmText;
        private int alarmType;
        private readonly Dictionary<string, string> results = new Dictionary<string, string>();

        // Valves, lights, pump.
        private int injectValve;
        private int sampleSyringeValve;
        private bool strongWashValve, washSelectValve, weakWashValve, pressureAssistValve;
        private bool chamberLight, spotLight, bosPump;
        private int trapValvePosition = 2, trapValveMoves;
        private readonly Dictionary<int, bool> switches = new Dictionary<int, bool>();

        // Temperatures.
        private readonly Thermal column = new Thermal(3.0);
        private readonly Thermal sample = new Thermal(5.0);
        private readonly Thermal preheater = new Thermal(2.0);
        private readonly Thermal organizer = new Thermal(5.0);
        private bool columnOn, sampleOn, organizerTempOn;
        private double columnSetPoint, sampleSetPoint, organizerSetPoint;
        private double maxColumnSeenDegC = AmbientDegC;
        private int preheaterSetting;
        private int columnModule;

        // Parts, counters and preferences (what ResetNVRam sets back).
        private int injectionCount, injectionThreshold, sealBase;
        private int needleType;
        private double needleSizeUl, loopSizeUl;
        private int syringeSizeUl;
        private bool warnOnMissingVial, requireEcord, autoDefrostEnabled, chamberLightPreference;
        private bool columnLeakEnabled, sampleLeakEnabled;
        private string columnLeakCalibration, sampleLeakCalibration;
        private double xOffsetMm, yOffsetMm, zOffsetMm, zpOffsetMm;
        private int needleChanges, sealChanges, sampleSyringeChanges, washSyringeChanges;

        // Motors and positions.
        private bool motorsDisabled;
        private int sampleSyringe, washSyringe, shutter, shuttle, xAxis, yAxis, zAxis, zPrimeAxis, needlePosition, trayDegrees;
        private bool zCalibrating, xyCalibrating;
        private double zJogMm, xJogMm, yJogMm, zpJogMm;

        // Life counters for the DIAGS text.
        private int injectValveMoves, sampleValveMoves, washCount, trayMoves, rAxisMoves, zAxisMoves, zpAxisMoves;
        private int columnTempChanges, sampleTempChanges, getPlates, putPlates;
        private double sampleSyringeVolumeUl;

        // Sample organizer.
        private string organizerSerial;
        private string organizerAddress;
        private readonly bool[] shelfHasPlate = new bool[Shelves + 1];
        private int plateInSampleManager;
        private bool shelfCheck = true, plateSensor = true, plateLatch, dumpValve;
        private int organizerAxis, organizerSensor;
        private double organizerZMm;

        // Smart column and bed layout.
        private string columnUserComment = string.Empty;
        private int columnInjectionThreshold;
        private string bedLayout = "<BedLayout><Plates /></BedLayout>";

        private static double Now
        {
            get { return clock.Elapsed.TotalSeconds; }
        }

        /// <summary>
        /// A function in progress. Duration 0 means it holds until ResetInstrument (park, motors
        /// off). Finish runs when it ends by itself.
        /// </summary>
        private sealed class Job
        {
            public string Function;
            public string Step;
            public double Start;
            public double Duration;
            public double PressurePsi;
            public Action Finish;
        }

        /// <summary>
        /// A temperature that approaches its target exponentially, evaluated when read.
        /// </summary>
        private sealed class Thermal
        {
            private readonly double timeConstant;
            private double value = AmbientDegC;
            private double last = Now;

            public double Target = AmbientDegC;

            public Thermal(double timeConstantSeconds)
            {
                timeConstant = timeConstantSeconds;
            }

            public double Value
            {
                get
                {
                    Update();
                    return value;
                }
            }

            /// <summary>
            /// Changes the target from now on; the temperature so far followed the old one.
            /// </summary>
            public void SetTarget(double target)
            {
                Update();
                Target = target;
            }

            private void Update()
            {
                double now = Now;
                value = Target + (value - Target) * Math.Exp(-(now - last) / timeConstant);
                last = now;
            }
        }

        #endregion State

        #region Construction

        public SMServerClass()
        {
            Dictionary<string, string> settings = ReadSettings();
            productId = Setting(settings, "ProductID", "CPSMDI_5");
            serialNumber = Setting(settings, "SerialNumber", string.Empty);
            firmwareVersion = Setting(settings, "FirmwareVersion", "1.80");
            hasColumnHeater = Setting(settings, "ColumnHeater", true);
            minColumnDegC = Setting(settings, "MinColumnHeaterTemp", 4.0);
            maxColumnDegC = Setting(settings, "MaxColumnHeaterTemp", 90.0);
            hasPreheater = Setting(settings, "HasPreheater", true);
            hasSampleHeaterCooler = Setting(settings, "SampleHeaterCooler", true);
            hasAutoDefrost = Setting(settings, "HasAutoDefrost", true);
            hasSwitchbox = Setting(settings, "HasColumnModuleSwitchbox", true);
            columnModule = ColumnModuleNumber(Setting(settings, "ColumnModuleSelection", "ColumnHeaterActive_3"));
            organizerSerial = Setting(settings, "SampleOrganizerSerialNumber", string.Empty);
            organizerAddress = Setting(settings, "SampleOrganizerAddress", string.Empty);
            smartColumnSerial = Setting(settings, "SmartColumnSerialNumber", string.Empty);

            SetFactoryDefaults();
            chamberLight = chamberLightPreference;
            spotLight = chamberLightPreference;
            injectValve = InjectValveInject;
            sampleSyringeValve = SampleValveNeedle;
            sampleSyringe = MotorUp;
            washSyringe = MotorUp;
            shutter = MotorPark;
            shuttle = MotorUp;
            yAxis = MotorUp;
            zAxis = MotorUp;
            for (int shelf = 1; shelf <= 4; shelf++)
            {
                shelfHasPlate[shelf] = true;
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// The non-volatile settings as they leave the factory (also what ResetNVRam restores).
        /// </summary>
        private void SetFactoryDefaults()
        {
            injectionCount = 0;
            sealBase = 0;
            injectionThreshold = 30000;
            needleType = 0;
            needleSizeUl = 15;
            loopSizeUl = 15;
            syringeSizeUl = 100;
            warnOnMissingVial = true;
            requireEcord = false;
            autoDefrostEnabled = hasAutoDefrost;
            chamberLightPreference = true;
            columnLeakEnabled = true;
            sampleLeakEnabled = true;
            columnLeakCalibration = "Not Calibrated";
            sampleLeakCalibration = "Not Calibrated";
            xOffsetMm = yOffsetMm = zOffsetMm = zpOffsetMm = 0;
            columnOn = sampleOn = false;
            columnSetPoint = 30;
            sampleSetPoint = 10;
            column.SetTarget(AmbientDegC);
            sample.SetTarget(AmbientDegC);
            preheater.SetTarget(AmbientDegC);
            preheaterSetting = hasPreheater ? 1 : 0;
            switches.Clear();
            columnInjectionThreshold = 0;
        }

        #endregion Construction

        #region Functions (time based)

        /// <summary>
        /// Brings the device up to now: ends a function whose time is over (computing its
        /// results) and ends a reset. Every member runs this first, under the lock.
        /// </summary>
        private void Advance()
        {
            double now = Now;
            if (job != null && job.Duration > 0 && now >= job.Start + job.Duration)
            {
                Job done = job;
                job = null;
                if (done.Finish != null)
                {
                    done.Finish();
                }
            }
            if (IsInitializing && now >= initializingSince + ResetSeconds)
            {
                initializingSince = -1;
            }
            maxColumnSeenDegC = Math.Max(maxColumnSeenDegC, column.Value);
            preheater.SetTarget(hasPreheater && preheaterSetting != 0 && columnOn ? columnSetPoint : AmbientDegC);
        }

        private void Locked(Action action)
        {
            lock (sync)
            {
                Advance();
                action();
            }
        }

        private bool IsInitializing
        {
            get { return initializingSince >= 0; }
        }

        /// <summary>
        /// Starts a function that ends by itself after duration seconds, or that holds until
        /// ResetInstrument when duration is 0. Refused while busy, initializing or in error.
        /// </summary>
        private void StartJob(string function, double duration, Action finish, double pressurePsi = 0, string step = StepInProgress)
        {
            if (IsInitializing || job != null || alarmText != null)
            {
                throw new InvalidOperationException(string.Format("The sample manager cannot start {0}: it is {1}.", function,
                    IsInitializing ? "initializing" : alarmText != null ? "in error (reset it)" : "running " + job.Function));
            }
            job = new Job { Function = function, Step = step, Start = Now, Duration = duration, PressurePsi = pressurePsi, Finish = finish };
            lastFunction = function;
        }

        /// <summary>
        /// Starts a test: its results document (root element resultsName) is cleared now and
        /// computed from the state when the test ends.
        /// </summary>
        private void StartTest(string function, string resultsName, Func<string> compute, double pressurePsi = 0, double seconds = TestSeconds)
        {
            StartJob(function, seconds, () => results[resultsName] = compute(), pressurePsi);
            results.Remove(resultsName);
        }

        /// <summary>
        /// The results of the last finished run of a test. Before the first run, and while the
        /// test runs again, this is an empty results document (the root element alone).
        /// </summary>
        private string Results(string resultsName)
        {
            lock (sync)
            {
                Advance();
                string xml;
                return results.TryGetValue(resultsName, out xml) ? xml : "<" + resultsName + " />";
            }
        }

        /// <summary>
        /// Runs a motion command to a checked location: refused while a function runs; with the
        /// motor current disabled the device goes into Error instead of moving.
        /// </summary>
        private void Move(string what, int location, int locations, Action<int> apply)
        {
            Locked(() =>
            {
                Check(location, 0, locations - 1, "location");
                if (CanMove(what))
                {
                    apply(location);
                }
            });
        }

        private bool CanMove(string what)
        {
            if (motorsDisabled)
            {
                alarmText = what + " is not possible: the motor current is disabled";
                alarmType = 74;
                job = null;
                return false;
            }
            if (IsInitializing || job != null)
            {
                throw new InvalidOperationException("The sample manager is busy: " + (IsInitializing ? StateInitializing : job.Function));
            }
            return true;
        }

        private void RequireOrganizer()
        {
            if (!HasOrganizer)
            {
                throw new InvalidOperationException("No sample organizer is configured.");
            }
        }

        private static void Require(bool present, string what)
        {
            if (!present)
            {
                throw new InvalidOperationException("There is no " + what + ".");
            }
        }

        private static int Check(int value, int min, int max, string name)
        {
            if (value < min || value > max)
            {
                throw new ArgumentOutOfRangeException(name, value, string.Format("{0} must be {1} to {2}.", name, min, max));
            }
            return value;
        }

        private static double Check(double value, double min, double max, string name)
        {
            if (!(value >= min && value <= max))
            {
                throw new ArgumentOutOfRangeException(name, value, string.Format(CultureInfo.InvariantCulture, "{0} must be {1} to {2}.", name, min, max));
            }
            return value;
        }

        #endregion Functions (time based)

        #region IInstrument, IAutoSampler, IConsoleSupport

        /// <summary>
        /// Binds to the instrument id ("type#serial"); without a serial number in the settings the
        /// device takes the one after '#'.
        /// </summary>
        public void Identify(string instrumentId, int n) => Locked(() =>
        {
            this.instrumentId = instrumentId ?? string.Empty;
            int hash = this.instrumentId.IndexOf('#');
            if (serialNumber.Length == 0 && hash >= 0)
            {
                serialNumber = this.instrumentId.Substring(hash + 1);
            }
        });

        /// <summary>
        /// Grants exclusive access when nobody else holds it (the holder may ask again).
        /// </summary>
        public void RequestExclusive(string client, out sbyte granted)
        {
            lock (sync)
            {
                client = client ?? string.Empty;
                if (exclusiveClient == null)
                {
                    exclusiveClient = client;
                }
                granted = (sbyte)(exclusiveClient == client ? 1 : 0);
            }
        }

        public void ReleaseExclusive() => Locked(() => exclusiveClient = null);

        public void GetStatusDetail(out _InstrStatus status, out sbyte exclusive, out string statusXml)
        {
            lock (sync)
            {
                Advance();
                statusXml = StatusXml(out status);
                exclusive = (sbyte)(exclusiveClient != null ? 1 : 0);
            }
        }

        public void GetConfiguration(out string packedConfigXml)
        {
            lock (sync)
            {
                Advance();
                packedConfigXml = Pack(ConfigurationXml());
            }
        }

        public void GetConfigurationDetail(out string packedConfigXml)
        {
            GetConfiguration(out packedConfigXml);
        }

        public void GetBedLayout(out string layoutXml)
        {
            lock (sync)
            {
                layoutXml = bedLayout;
            }
        }

        public void SetBedLayout(string layoutXml) => Locked(() =>
        {
            new XmlDocument().LoadXml(layoutXml);
            bedLayout = layoutXml;
        });

        #endregion IInstrument, IAutoSampler, IConsoleSupport

        #region ISMDiagnostics: system

        public string GetContext()
        {
            lock (sync)
            {
                return Document("DiagnosticContext", "InstrumentID", instrumentId, "SerialNumber", SerialNumber,
                    "FirmwareVersion", firmwareVersion, "ClockTime", ClockTime);
            }
        }

        public void DiagCommand(int group, int item, int value, int reserved, string text) => Locked(() =>
        {
            Check(group, 4, 4, "group");
            bool on = value != 0;
            switch (Check(item, 1, 4, "item"))
            {
                case 1: strongWashValve = on; break;
                case 2: washSelectValve = on; break;
                case 3: weakWashValve = on; break;
                default: pressureAssistValve = on; break;
            }
        });

        /// <summary>
        /// Runs a diagnostic given as XML. A Startup document (the startup settings) applies its
        /// column and sample temperatures and lamp and runs "System Startup"; any other document
        /// runs "Diagnostic" with the root element's name as its step.
        /// </summary>
        public void RunDiagnostics(string xml) => Locked(() =>
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            if (root.Name != "Startup")
            {
                StartJob(FidDiagnostic, ShortSeconds, null, 0, root.Name);
                return;
            }
            StartJob("System Startup", TestSeconds, () => washCount++);
            double degC;
            if (hasColumnHeater && TryNumber(root["ColumnTemperature"], out degC))
            {
                ColumnTemperature(degC > 0, degC > 0 ? Math.Max(minColumnDegC, Math.Min(maxColumnDegC, degC)) : columnSetPoint);
            }
            if (hasSampleHeaterCooler && TryNumber(root["SampleTemperature"], out degC))
            {
                SampleTemperature(degC > 0, degC > 0 ? Math.Max(MinSampleDegC, Math.Min(MaxSampleDegC, degC)) : sampleSetPoint);
            }
            if (root["LampOn"] != null)
            {
                chamberLight = spotLight = root["LampOn"].InnerText.Trim().ToLowerInvariant() == "true";
            }
        });

        /// <summary>
        /// Aborts a running function (its results stay empty), clears the alarm, enables the
        /// motors, moves the injection valve back to Inject, and initializes for ResetSeconds.
        /// </summary>
        public void ResetInstrument() => Locked(() =>
        {
            job = null;
            alarmText = null;
            alarmType = 0;
            motorsDisabled = false;
            zCalibrating = xyCalibrating = false;
            injectValve = InjectValveInject;
            initializingSince = Now;
            lastFunction = FidReset;
        });

        public void ResetNVRam()
        {
            Locked(SetFactoryDefaults);
            ResetInstrument();
        }

        public void SetSerialNumber(string serialNumber) => Locked(() => this.serialNumber = serialNumber ?? string.Empty);

        public void SetClockTime(uint time) => Locked(() =>
        {
            clockTimeBase = time;
            clockTimeSetAt = Now;
        });

        private uint ClockTime
        {
            get { return clockTimeBase + (uint)(Now - clockTimeSetAt); }
        }

        public void VisualID(int seconds) => Locked(() => visualIdUntil = Now + Math.Max(0, seconds));

        #endregion ISMDiagnostics: system

        #region ISMDiagnostics and ISMDIDiagnostics: prime, wash, defrost

        public void PrimeSystem(int numberOfPrimes, sbyte sampSyrOnly) => Locked(() =>
        {
            Check(numberOfPrimes, 1, 100, "numberOfPrimes");
            StartJob(FidPrime, TestSeconds, () => Primed(numberOfPrimes, sampSyrOnly == 0));
        });

        public void PrimeAutosamplerDI(float cycles, float time) => Locked(() =>
        {
            Check(cycles, 0, 100, "cycles");
            Check(time, 0, 3600, "time");
            StartJob(FidPrime, TestSeconds, () => Primed((int)Math.Ceiling(cycles), time > 0));
        });

        private void Primed(int cycles, bool washToo)
        {
            sampleSyringeVolumeUl += cycles * syringeSizeUl;
            sampleSyringe = MotorUp;
            if (washToo)
            {
                washCount++;
            }
        }

        public void WashNeedle(float strongWashVolUl, float weakWashVolUl) => Locked(() =>
        {
            Check(strongWashVolUl, 0, 10000, "strongWashVolUl");
            Check(weakWashVolUl, 0, 10000, "weakWashVolUl");
            StartJob(FidWashNeedle, ShortSeconds, () => washCount++);
        });

        public void WashNeedleDI(float washTime) => Locked(() =>
        {
            Check(washTime, 0, 3600, "washTime");
            StartJob(FidWashNeedle, ShortSeconds, () => washCount++);
        });

        public void Defrost(sbyte sampleManager, sbyte elevator, float defrostTime) => Locked(() =>
        {
            Require(sampleManager == 0 || hasSampleHeaterCooler, "sample cooler to defrost");
            Require(elevator == 0 || HasOrganizer, "sample organizer to defrost");
            StartJob(FidDefrost, TestSeconds, null);
        });

        #endregion ISMDiagnostics and ISMDIDiagnostics: prime, wash, defrost

        #region ISMDiagnostics: lights, temperatures, options

        /// <summary>
        /// Switches both lights and keeps the choice as the "light on" preference (ChamberLight).
        /// </summary>
        public void TurnLightOn(sbyte on) => Locked(() => chamberLight = spotLight = chamberLightPreference = on != 0);

        public void SetSpotLight(sbyte on) => Locked(() => spotLight = on != 0);

        public void SetChamberLight(sbyte on) => Locked(() => chamberLight = on != 0);

        public void SetBothLights(sbyte on) => Locked(() => chamberLight = spotLight = on != 0);

        public void SetBOSPump(sbyte on) => Locked(() => bosPump = on != 0);

        /// <summary>
        /// Switches the column heater on at degC (within the configured range), or off. Off keeps
        /// the last set point, and the column cools to ambient.
        /// </summary>
        public void SetColumnTemp(sbyte on, float degC) => Locked(() =>
        {
            Require(hasColumnHeater, "column heater");
            ColumnTemperature(on != 0, on != 0 ? Check(degC, minColumnDegC, maxColumnDegC, "degC") : columnSetPoint);
        });

        private void ColumnTemperature(bool on, double degC)
        {
            if (on != columnOn || degC != columnSetPoint)
            {
                columnTempChanges++;
            }
            columnOn = on;
            columnSetPoint = degC;
            column.SetTarget(on ? degC : AmbientDegC);
        }

        public void SetSampleTemp(sbyte on, float degC) => Locked(() =>
        {
            Require(hasSampleHeaterCooler, "sample heater/cooler");
            SampleTemperature(on != 0, on != 0 ? Check(degC, MinSampleDegC, MaxSampleDegC, "degC") : sampleSetPoint);
        });

        private void SampleTemperature(bool on, double degC)
        {
            if (on != sampleOn || degC != sampleSetPoint)
            {
                sampleTempChanges++;
            }
            sampleOn = on;
            sampleSetPoint = degC;
            sample.SetTarget(on ? degC : AmbientDegC);
        }

        /// <summary>
        /// 0 switches the column preheater off, any other setting on.
        /// </summary>
        public void SetPreheater(int setting) => Locked(() =>
        {
            Require(hasPreheater, "column preheater");
            preheaterSetting = setting;
        });

        public void SetColumnModuleSelection(int columnModuleType) => Locked(() =>
        {
            if (ColumnModuleKey(columnModuleType) == null)
            {
                throw new ArgumentOutOfRangeException("columnModuleType", columnModuleType, "Column modules are 0, 2, 3 and 4.");
            }
            columnModule = columnModuleType;
        });

        public void SetSwitchState(int sw, sbyte on) => Locked(() => switches[sw] = on != 0);

        public void EnableAutoDefrost(sbyte on) => Locked(() =>
        {
            Require(hasAutoDefrost, "auto defrost");
            autoDefrostEnabled = on != 0;
        });

        public void RequireEcord(sbyte on) => Locked(() => requireEcord = on != 0);

        public void WarnOnMissingVial(sbyte on) => Locked(() => warnOnMissingVial = on != 0);

        #endregion ISMDiagnostics: lights, temperatures, options

        #region ISMDiagnostics: motion, valves, parts

        public void SampSyrMotorMoveDiag(int location) => Move("Sample syringe move", location, MotorTexts.Length, l =>
        {
            if (l == MotorDown && sampleSyringe != MotorDown)
            {
                sampleSyringeVolumeUl += syringeSizeUl;
            }
            sampleSyringe = l;
        });

        public void WashSyrMotorMoveDiag(int location) => Move("Wash syringe move", location, MotorTexts.Length, l => washSyringe = l);

        public void ShutterMotorMoveDiag(int location) => Move("Shutter move", location, MotorTexts.Length, l => shutter = l);

        public void ShuttleMotorMoveDiag(int location) => Move("Shuttle move", location, MotorTexts.Length, l => shuttle = l);

        public void XMoveDiag(int location) => Move("X move", location, XAxisTexts.Length, l => { xAxis = l; rAxisMoves++; });

        public void YMoveDiag(int location) => Move("Y move", location, MotorTexts.Length, l => { yAxis = l; trayMoves++; });

        public void ZMoveDiag(int location) => Move("Z move", location, MotorTexts.Length, l => { zAxis = l; zAxisMoves++; });

        public void ZPrimeMoveDiag(int location) => Move("Z-prime move", location, HomeAxisTexts.Length, l => { zPrimeAxis = l; zpAxisMoves++; });

        public void SetNeedlePosition(int position) => Move("Needle move", position, NeedlePositionTexts.Length, l => { needlePosition = l; zAxisMoves++; });

        public void SetTrayPosition(int degrees) => Move("Tray move", ((degrees % 360) + 360) % 360, 360, l => { trayDegrees = l; trayMoves++; });

        /// <summary>
        /// Inject 1, Load 2, Wash 3, Waste 4.
        /// </summary>
        public void SetInjectValvePosition(int position) => Move("Injection valve move", position, InjectValveTexts.Length, l =>
        {
            Check(l, 1, InjectValveTexts.Length - 1, "position");
            injectValveMoves += injectValve != l ? 1 : 0;
            injectValve = l;
        });

        /// <summary>
        /// Needle 1, Wash (Fill) 2, Pump/Waste (Bypass) 3, Closed 4.
        /// </summary>
        public void SetSampleSyringeValvePosition(int position) => Move("Sample syringe valve move", position, SampleSyringeValveTexts.Length, l =>
        {
            Check(l, 1, SampleSyringeValveTexts.Length - 1, "position");
            sampleValveMoves += sampleSyringeValve != l ? 1 : 0;
            sampleSyringeValve = l;
        });

        public void SetNeedleType(int type) => Locked(() => needleType = Check(type, 0, NeedleTypeTexts.Length - 1, "type"));

        public void SetNeedleSize(float microL) => Locked(() => needleSizeUl = Check(microL, 0.1, 1000, "microL"));

        public void SetLoopSize(float microL) => Locked(() => loopSizeUl = Check(microL, 0.1, 10000, "microL"));

        /// <summary>
        /// Takes a SampleSyringeSizes index (0 to 8) or the size in microlitres.
        /// </summary>
        public void SetSampSyrSize(int size) => Locked(() =>
            syringeSizeUl = SyringeSizesUl.Contains(size) ? size : SyringeSizesUl[Check(size, 0, SyringeSizesUl.Length - 1, "size")]);

        public void SetInjCnt(int count) => Locked(() =>
        {
            injectionCount = Check(count, 0, int.MaxValue, "count");
            sealBase = Math.Min(sealBase, injectionCount);
        });

        public void SetInjCntThreshold(int threshold) => Locked(() => injectionThreshold = Check(threshold, 0, int.MaxValue, "threshold"));

        /// <summary>
        /// Moves the injection valve to Load and holds "Injection valve parked" until reset.
        /// </summary>
        public void ParkInjectValve() => Locked(() =>
        {
            StartJob(FidDiagnostic, 0, null, 0, StepInjValveParked);
            injectValveMoves += injectValve != InjectValveLoad ? 1 : 0;
            injectValve = InjectValveLoad;
        });

        /// <summary>
        /// Switches the motor current off and holds "Motor current disabled" until reset.
        /// </summary>
        public void DisableMotors() => Locked(() =>
        {
            StartJob(FidDiagnostic, 0, null, 0, StepMotorCurrentDisabled);
            motorsDisabled = true;
        });

        public void ChangeNeedle() => Locked(() => StartJob("Change Needle", ShortSeconds, () => needleChanges++));

        /// <summary>
        /// A new seal: its wear counts again from the current injection count.
        /// </summary>
        public void ChangeSeal() => Locked(() => StartJob("Change Seal", ShortSeconds, () => { sealChanges++; sealBase = injectionCount; }));

        public void ChangeSampleSyringe() => Locked(() => StartJob("Change Sample Syringe", ShortSeconds, () => sampleSyringeChanges++));

        public void ChangeWashSyringe() => Locked(() => StartJob("Change Wash Syringe", ShortSeconds, () => washSyringeChanges++));

        #endregion ISMDiagnostics: motion, valves, parts

        #region ISMDiagnostics: calibrations

        public void StartZCalibration() => Move("Z calibration", 0, 1, l =>
        {
            zCalibrating = true;
            zJogMm = 0;
        });

        public void JogForCalibrateZ(float mm) => Move("Z jog", 0, 1, l => zJogMm += mm);

        /// <summary>
        /// Homes Z; after StartZCalibration it adds the jogged distance to the Z offset.
        /// </summary>
        public void CalibrateZ() => Locked(() => StartTest("Calibrate Z", "CalibrateZResults", () =>
        {
            zOffsetMm += zCalibrating ? zJogMm : 0;
            zCalibrating = false;
            zAxis = MotorUp;
            return Document("CalibrateZResults", "ZOffset_MM", Math.Round(zOffsetMm, 2), "PassCalibrateZ", Math.Abs(zOffsetMm) <= 2.0);
        }));

        public void StartXYCalibration() => Move("XY calibration", 0, 1, l =>
        {
            xyCalibrating = true;
            xJogMm = yJogMm = zpJogMm = 0;
        });

        /// <summary>
        /// Axis 0 is X, 1 Y, 2 Z-prime.
        /// </summary>
        public void JogForCalibrateXY(int axis, float mm) => Move("XY jog", axis, 3, l =>
        {
            if (l == 0) xJogMm += mm;
            else if (l == 1) yJogMm += mm;
            else zpJogMm += mm;
        });

        /// <summary>
        /// After StartXYCalibration it adds the jogged distances to the X, Y and Z-prime offsets.
        /// </summary>
        public void CalibrateXY() => Locked(() => StartTest("Calibrate XY", "CalibrateXYZpResults", () =>
        {
            if (xyCalibrating)
            {
                xOffsetMm += xJogMm;
                yOffsetMm += yJogMm;
                zpOffsetMm += zpJogMm;
            }
            xyCalibrating = false;
            return Document("CalibrateXYZpResults", "XOffset_MM", Math.Round(xOffsetMm, 2), "YOffset_MM", Math.Round(yOffsetMm, 2),
                "ZpOffset_MM", Math.Round(zpOffsetMm, 2),
                "PassCalibrateXYZp", Math.Max(Math.Abs(xOffsetMm), Math.Max(Math.Abs(yOffsetMm), Math.Abs(zpOffsetMm))) <= 2.0);
        }));

        public void CalibrateTray(int stepNumber) => Locked(() =>
        {
            Check(stepNumber, 0, 100, "stepNumber");
            StartTest("Calibrate Tray", "CalibrateTrayResults", () => Document("CalibrateTrayResults",
                "Step", stepNumber, "TrayPositionDeg", trayDegrees, "PassCalibrateTray", true));
        });

        /// <summary>
        /// Measures the sample path volume (loop plus internal volume); the spread shrinks with
        /// the number of repeats.
        /// </summary>
        public void CalibrateSystemVol(int numRepeats) => Locked(() =>
        {
            Check(numRepeats, 1, 100, "numRepeats");
            StartTest("Calibrate System Volume", "CalibrateSystemVolResults", () => Document("CalibrateSystemVolResults",
                "Repeats", numRepeats, "SystemVolumeUl", Math.Round(SystemVolumeUl, 2),
                "RsdPercent", Math.Round(0.8 / Math.Sqrt(numRepeats), 2), "PassCalibrateSystemVol", true));
        });

        public void CalibrateSeal() => Locked(() => StartTest(FidCalibrateSeal, "CalibrateSealResults", SealCharacterization, 0, CharacterizeSeconds));

        public void CalibrateAirSensorVol() => Locked(() => StartTest("Calibrate Air Sensor", "CalibrateAirSensorVolResults",
            () => Document("CalibrateAirSensorVolResults", "AirSensorVolUl", Math.Round(2.5 + syringeSizeUl * 0.01, 2), "PassCalibrateAirSensorVol", true)));

        public void CalibrateBothLeakDetectors() => CalibrateLeakDetectors(true, true);

        public void CalibrateColLeakDetector() => CalibrateLeakDetectors(true, false);

        public void CalibrateSampManLeakDetector() => CalibrateLeakDetectors(false, true);

        /// <summary>
        /// Calibrates the chosen detectors; one that is missing or disabled is reported so.
        /// </summary>
        private void CalibrateLeakDetectors(bool columnDetector, bool sampleDetector) => Locked(() =>
            StartTest("Calibrate Leak Detectors", "LeakDetectorCalibResults", () =>
            {
                if (columnDetector)
                {
                    columnLeakCalibration = !hasColumnHeater ? NotPresentText : columnLeakEnabled ? "Calibrated" : DisabledText;
                }
                if (sampleDetector)
                {
                    sampleLeakCalibration = sampleLeakEnabled ? "Calibrated" : DisabledText;
                }
                return Document("LeakDetectorCalibResults", "ColumnLeakDetector", columnLeakCalibration, "SampleLeakDetector", sampleLeakCalibration);
            }));

        public void EnableBothLeakDetectors(sbyte on) => Locked(() => columnLeakEnabled = sampleLeakEnabled = on != 0);

        public void EnableColumnLeakDetector(sbyte on) => SetLeakDetectConfig(on, 0);

        public void EnableSampManLeakDetector(sbyte on) => SetLeakDetectConfig(on, 1);

        public void SetLeakDetectConfig(sbyte enable, int index) => Locked(() =>
        {
            if (index == 0)
            {
                columnLeakEnabled = enable != 0;
            }
            else
            {
                sampleLeakEnabled = enable != 0;
            }
        });

        #endregion ISMDiagnostics: calibrations

        #region ISMDiagnostics: tests

        /// <summary>
        /// Wear of the needle seal, 0 new and 1 at the end of its life: the injections since the
        /// last seal change over SealLifeInjections.
        /// </summary>
        private double SealWear
        {
            get { return Math.Max(0, injectionCount - sealBase) / SealLifeInjections; }
        }

        private double SystemVolumeUl
        {
            get { return loopSizeUl + InternalVolumeUl; }
        }

        /// <summary>
        /// Microlitres taken up per psi of compression of the sample path: the liquid's
        /// compressibility plus the mechanical compliance.
        /// </summary>
        private double ComplianceUlPerPsi
        {
            get { return SystemVolumeUl * WaterCompressibilityPerPsi + MechanicalComplianceUlPerPsi; }
        }

        /// <summary>
        /// Pressure-hold test of the sample syringe path: pressurised to 3000 psi, the decay over
        /// a 60 s hold is measured. The leak rate is 0.10 psi/s with a new seal and grows with the
        /// square of the wear; the test passes up to 1.0 psi/s.
        /// </summary>
        public void StaticTestSampleSyr() => Locked(() => StartTest(FidStaticSampleSyringeTest, "StaticTestSampleSyrResults",
            () => PressureHold("StaticTestSampleSyrResults", 0.10 + 3.0 * SealWear * SealWear), 3000));

        public void StaticTestWashSyr() => Locked(() => StartTest("Static Wash Syringe Test", "StaticTestWashSyrResults",
            () => PressureHold("StaticTestWashSyrResults", 0.12), 3000));

        private string PressureHold(string resultsName, double leakPsiPerSec)
        {
            const double testPsi = 3000;
            const double holdSec = 60;
            double startPsi = testPsi - 10 - 40 * SealWear;
            double endPsi = Math.Max(0, startPsi - leakPsiPerSec * holdSec);
            double averageLeak = (startPsi - endPsi) / holdSec;
            return Document(resultsName,
                "PressFinished", averageLeak <= 1.0,
                "TestPressPsi", testPsi,
                "CompressVolUl", Math.Round(ComplianceUlPerPsi * testPsi, 2),
                "DecompressVolUl", Math.Round(ComplianceUlPerPsi * endPsi, 2),
                "StarPressPsi", Math.Round(startPsi),
                "EndPressPsi", Math.Round(endPsi),
                "DeltaPressPsi", Math.Round(startPsi - endPsi),
                "AvrLeakPsiSec", Math.Round(averageLeak, 3));
        }

        /// <summary>
        /// Pressure difference across the needle seal at 0.5 mL/min: 12 psi with a new seal and a
        /// steel needle, growing with the wear and with a softer needle.
        /// </summary>
        private double SealPressureDifference
        {
            get { return (12 + 110 * SealWear) * new[] { 1.0, 1.15, 1.05 }[needleType]; }
        }

        /// <summary>
        /// Passes up to 95 psi of pressure difference.
        /// </summary>
        public void NeedleSealReadinessTest() => Locked(() => StartTest(FidSealReadinessTest, "NeedleSealReadinessResults",
            () => Document("NeedleSealReadinessResults", "PassNeedleSealReadiness", SealPressureDifference <= 95,
                "PressureDifferentialFlowing_PSI", Math.Round(SealPressureDifference, 1), "FlowRateUsed_MLperMIN", 0.5),
            SealPressureDifference));

        public void TestNeedleSeal() => Locked(() => StartTest("Needle Seal Test", "TestNeedleSealResults",
            () => Document("TestNeedleSealResults", "PressureDifferentialFlowing_PSI", Math.Round(SealPressureDifference, 1),
                "PassNeedleSeal", SealPressureDifference <= 95),
            SealPressureDifference));

        public void TestStaticNeedleSeal() => Locked(() => StartTest("Static Needle Seal Test", "TestStaticNeedleSealResults", () =>
        {
            double leak = 0.05 + 2.0 * SealWear * SealWear;
            return Document("TestStaticNeedleSealResults", "TestPressPsi", 1000, "AvrLeakPsiSec", Math.Round(leak, 3), "PassStaticNeedleSeal", leak <= 1.0);
        }, 1000));

        /// <summary>
        /// Characterizes the needle seal: the seal constant falls with the wear and is lower for
        /// a softer needle; the distance to the seal grows with the wear and the needle size. It
        /// passes with at least 0.07 N/mm and at most 69.5 mm.
        /// </summary>
        private double SealConstant => 0.12 * (1 - 0.5 * SealWear) * new[] { 1.0, 0.75, 0.9 }[needleType];

        private double DistanceToSeal => 68.4 + 0.9 * SealWear + (needleSizeUl - 15) * 0.01;

        private bool SealPasses => SealConstant >= 0.07 && DistanceToSeal <= 69.5;

        private string SealCharacterization()
        {
            return Document("CalibrateSealResults",
                "SealConstant_NperMM", Math.Round(SealConstant, 3),
                "DistanceToSeal_MM", Math.Round(DistanceToSeal, 1),
                "FootOffset_MM", Math.Round(5.0 + 0.2 * SealWear, 1),
                "PassCalSeal", SealPasses);
        }

        public void SampleManagerCharacterization() => Locked(() => StartTest("Sample Manager Characterization", "SampleManagerCharacterizationResults",
            () => Document("SampleManagerCharacterizationResults",
                "SealConstant_NperMM", Math.Round(SealConstant, 3),
                "DistanceToSeal_MM", Math.Round(DistanceToSeal, 1),
                "SystemVolumeUl", Math.Round(SystemVolumeUl, 2),
                "PassCharacterization", SealPasses), 0, CharacterizeSeconds));

        /// <summary>
        /// Puts the injection valve in Load and measures the regulator's opening pressure, a
        /// little higher with the weak wash valve open.
        /// </summary>
        public void TestBackPressReg() => Locked(() => StartTest("Back Pressure Regulator Test", "TestBackPressRegResults", () =>
        {
            injectValve = InjectValveLoad;
            double opening = 15.0 + (weakWashValve ? 0.5 : 0);
            return Document("TestBackPressRegResults", "OpeningPressurePsi", opening, "PassBackPressReg", opening >= 10 && opening <= 25);
        }, 15));

        public void DynamicTestSampleSyr() => Locked(() => StartTest("Dynamic Sample Syringe Test", "DynamicTestSampleSyrResults", () =>
        {
            sampleSyringeVolumeUl += syringeSizeUl;
            return DynamicTest("DynamicTestSampleSyrResults", syringeSizeUl);
        }));

        public void DynamicTestWashSyr() => Locked(() => StartTest("Dynamic Wash Syringe Test", "DynamicTestWashSyrResults",
            () => DynamicTest("DynamicTestWashSyrResults", 500)));

        /// <summary>
        /// Dispenses a full syringe; the volume deviation grows with the seal wear.
        /// </summary>
        private string DynamicTest(string resultsName, double volumeUl)
        {
            double deviation = 0.3 + 1.5 * SealWear;
            return Document(resultsName, "VolumeDispensedUl", Math.Round(volumeUl * (1 - deviation / 100), 1),
                "DeviationPercent", Math.Round(deviation, 2), "PassDynamicTest", deviation <= 2.0);
        }

        public void HeaterCoolerUserCheck() => Locked(() =>
        {
            Require(hasSampleHeaterCooler, "sample heater/cooler");
            StartTest("Heater/Cooler Check", "HeaterCoolerUserCheckResults", () => HeaterCoolerCheck("HeaterCoolerUserCheckResults"));
        });

        public void HeaterCoolerServDiagTest() => Locked(() =>
        {
            Require(hasSampleHeaterCooler, "sample heater/cooler");
            StartTest("Heater/Cooler Service Test", "HeaterCoolerServDiagTestResults", () => HeaterCoolerCheck("HeaterCoolerServDiagTestResults"));
        });

        /// <summary>
        /// Passes when the sample temperature is within 2 degC of its target (the set point, or
        /// ambient when off).
        /// </summary>
        private string HeaterCoolerCheck(string resultsName)
        {
            double degC = sample.Value;
            return Document(resultsName, "SampleTemperatureDegC", Math.Round(degC, 1), "TargetTemperatureDegC", Math.Round(sample.Target, 1),
                "AmbientTemperatureDegC", AmbientDegC, "HeaterPercentPower", Math.Round(SamplePower(degC)),
                "PassHeaterCooler", Math.Abs(degC - sample.Target) <= 2.0);
        }

        public void GetCalibrateAirSensorVolResults(out string resultsXml) { resultsXml = Results("CalibrateAirSensorVolResults"); }
        public void GetCalibrateSealResults(out string resultsXml) { resultsXml = Results("CalibrateSealResults"); }
        public void GetCalibrateSystemVolTestResults(out string resultsXml) { resultsXml = Results("CalibrateSystemVolResults"); }
        public void GetCalibrateTrayResults(out string resultsXml) { resultsXml = Results("CalibrateTrayResults"); }
        public void GetCalibrateXYZpResults(out string resultsXml) { resultsXml = Results("CalibrateXYZpResults"); }
        public void GetCalibrateZResults(out string resultsXml) { resultsXml = Results("CalibrateZResults"); }
        public void GetDynamicTestSampleSyrResults(out string resultsXml) { resultsXml = Results("DynamicTestSampleSyrResults"); }
        public void GetDynamicTestWashSyrResults(out string resultsXml) { resultsXml = Results("DynamicTestWashSyrResults"); }
        public void GetHeaterCoolerServDiagTestResults(out string resultsXml) { resultsXml = Results("HeaterCoolerServDiagTestResults"); }
        public void GetHeaterCoolerUserCheckResults(out string resultsXml) { resultsXml = Results("HeaterCoolerUserCheckResults"); }
        public void GetLeakDetectorCalibResults(out string resultsXml) { resultsXml = Results("LeakDetectorCalibResults"); }
        public void GetNeedleSealReadinessResults(out string resultsXml) { resultsXml = Results("NeedleSealReadinessResults"); }
        public void GetSampleManagerCharacterizationResults(out string resultsXml) { resultsXml = Results("SampleManagerCharacterizationResults"); }
        public void GetStaticTestSampleSyrResults(out string resultsXml) { resultsXml = Results("StaticTestSampleSyrResults"); }
        public void GetStaticTestWashSyrResults(out string resultsXml) { resultsXml = Results("StaticTestWashSyrResults"); }
        public void GetTestBackPressRegResults(out string resultsXml) { resultsXml = Results("TestBackPressRegResults"); }
        public void GetTestNeedleSealResults(out string resultsXml) { resultsXml = Results("TestNeedleSealResults"); }
        public void GetTestStaticNeedleSealResults(out string resultsXml) { resultsXml = Results("TestStaticNeedleSealResults"); }

        /// <summary>
        /// The life counters as the firmware's DIAGS text: section header lines ("Chamber temp:")
        /// followed by "key: value" lines. Numbers are whole, so any culture parses them.
        /// </summary>
        public void GetDiagnosticData(out string resultsXml)
        {
            lock (sync)
            {
                Advance();
                int minutesOn = (int)(Now / 60);
                StringBuilder text = new StringBuilder();
                text.AppendLine("Version: " + firmwareVersion + " CS: " + Checksum);
                text.AppendLine("SM sn: " + SerialNumber);
                text.AppendLine("Total on mins.: " + minutesOn);
                text.AppendLine("Power cycles: 1");
                text.AppendLine("Injections: " + injectionCount);
                text.AppendLine("Cur on mins: " + minutesOn);
                text.AppendLine("Run cnt. threshold: " + injectionThreshold);
                if (HasTrapValve)
                {
                    text.AppendLine("Trap Valve: " + trapValveMoves);
                }
                if (HasOrganizer)
                {
                    text.AppendLine("Compress. On Mins: " + minutesOn);
                    text.AppendLine("Get plates: " + getPlates);
                    text.AppendLine("Put Plates: " + putPlates);
                }
                text.AppendLine("Wash solvent: " + washCount);
                text.AppendLine("Sample syringe: " + Math.Round(sampleSyringeVolumeUl).ToString(CultureInfo.InvariantCulture));
                text.AppendLine("Inject valve: " + injectValveMoves);
                text.AppendLine("Sample valve: " + sampleValveMoves);
                text.AppendLine("T-axis: " + trayMoves + " re-home: 0");
                text.AppendLine("R-axis: " + rAxisMoves);
                text.AppendLine("Z-axis: " + zAxisMoves);
                text.AppendLine("Zp-axis: " + zpAxisMoves);
                text.AppendLine("Needle changes: " + needleChanges);
                text.AppendLine("Seal changes: " + sealChanges);
                text.AppendLine("Sample syringe changes: " + sampleSyringeChanges);
                text.AppendLine("Wash syringe changes: " + washSyringeChanges);
                if (hasSwitchbox)
                {
                    text.AppendLine("Detected Column Module 1: " + ColumnModuleText(3));
                    text.AppendLine("Detected Column Module 2: " + ColumnModuleText(4));
                    text.AppendLine("Selected Column Module: " + ColumnModuleText(columnModule));
                }
                text.AppendLine("Sample syringe:");
                text.AppendLine("Lost steps checks: " + (sampleValveMoves + washCount));
                text.AppendLine("Times lost steps: 0");
                text.AppendLine("Wash syringe:");
                text.AppendLine("Lost steps checks: " + washCount);
                text.AppendLine("Times lost steps: 0");
                text.AppendLine("Chamber temp:");
                text.AppendLine("Changes: " + sampleTempChanges);
                text.AppendLine("Column temp:");
                text.AppendLine("Changes: " + columnTempChanges);
                text.AppendLine("Column leak det:");
                text.AppendLine("Leak count: 0");
                text.AppendLine("Is supported: " + (hasColumnHeater ? "Yes" : "No"));
                text.AppendLine("Sample leak det:");
                text.AppendLine("Leak count: 0");
                text.AppendLine("Is supported: Yes");
                text.AppendLine("Auto Defrost:");
                text.AppendLine("Is enabled: " + (autoDefrostEnabled ? "Yes" : "No"));
                resultsXml = text.ToString();
            }
        }

        #endregion ISMDiagnostics: tests

        #region ISMDiagnostics: smart column (eCord)

        private bool HasSmartColumn
        {
            get { return smartColumnSerial.Length > 0; }
        }

        /// <summary>
        /// The column chip's data, or an empty string when no eCord column is attached.
        /// </summary>
        public void SCReadData(int which, out string data)
        {
            lock (sync)
            {
                Advance();
                Check(which, 1, 3, "which");
                data = !HasSmartColumn ? string.Empty
                    : which == 1 ? ManufacturingData()
                    : which == 2 ? Document("SummaryData", "SerialNumber", smartColumnSerial, "InjectionCount", injectionCount,
                        "InjectionCountThreshold", columnInjectionThreshold, "MaxTemperatureDegC", Math.Round(maxColumnSeenDegC, 1), "UserComment", columnUserComment)
                    : Document("SampleSetHistory", "SerialNumber", smartColumnSerial, "UserComment", columnUserComment, "SampleSets", string.Empty);
            }
        }

        private string ManufacturingData()
        {
            return Document("ManufacturingData", "SerialNumber", smartColumnSerial, "PartNumber", "C18-2150-17",
                "Chemistry", "C18", "Dimensions", "2.1 x 50 mm", "ParticleSize_um", 1.7);
        }

        /// <summary>
        /// Writes the column's manufacturing data file: a zip archive holding ManufacturingData.xml.
        /// </summary>
        public void SCReadFile(string zipPath)
        {
            byte[] content = null;
            Locked(() =>
            {
                Require(HasSmartColumn, "eCord column");
                content = Encoding.UTF8.GetBytes(ManufacturingData());
            });
            File.WriteAllBytes(zipPath, StoredZip("ManufacturingData.xml", content));
        }

        public void SCSetInjCntThreshold(int injections) => Locked(() => columnInjectionThreshold = Check(injections, 0, int.MaxValue, "injections"));

        public void SCSetUserComment(string comment) => Locked(() => columnUserComment = comment ?? string.Empty);

        public void SCGetUserComment(out string comment)
        {
            lock (sync)
            {
                comment = columnUserComment;
            }
        }

        /// <summary>
        /// A zip archive with one uncompressed entry: local header, data, central directory.
        /// </summary>
        private static byte[] StoredZip(string name, byte[] data)
        {
            byte[] nameBytes = Encoding.ASCII.GetBytes(name);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            crc = ~crc;
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(0x04034b50u); writer.Write((ushort)10); writer.Write((ushort)0); writer.Write((ushort)0);
                writer.Write(0u); writer.Write(crc); writer.Write((uint)data.Length); writer.Write((uint)data.Length);
                writer.Write((ushort)nameBytes.Length); writer.Write((ushort)0); writer.Write(nameBytes); writer.Write(data);
                long central = stream.Position;
                writer.Write(0x02014b50u); writer.Write((ushort)20); writer.Write((ushort)10); writer.Write((ushort)0); writer.Write((ushort)0);
                writer.Write(0u); writer.Write(crc); writer.Write((uint)data.Length); writer.Write((uint)data.Length);
                writer.Write((ushort)nameBytes.Length); writer.Write((ushort)0); writer.Write((ushort)0); writer.Write((ushort)0);
                writer.Write((ushort)0); writer.Write(0u); writer.Write(0u); writer.Write(nameBytes);
                long end = stream.Position;
                writer.Write(0x06054b50u); writer.Write((ushort)0); writer.Write((ushort)0); writer.Write((ushort)1); writer.Write((ushort)1);
                writer.Write((uint)(end - central)); writer.Write((uint)central); writer.Write((ushort)0);
                writer.Flush();
                return stream.ToArray();
            }
        }

        #endregion ISMDiagnostics: smart column (eCord)

        #region IElevatorDiagnostics (sample organizer)

        /// <summary>
        /// The organizer this sample manager works with; an empty serial number (never null)
        /// when there is none.
        /// </summary>
        public void GetSampleOrganizerID(out string serialNumber, out string ipAddress)
        {
            lock (sync)
            {
                serialNumber = organizerSerial;
                ipAddress = organizerAddress;
            }
        }

        /// <summary>
        /// Records the organizer this sample manager works with; an empty serial number means none.
        /// </summary>
        public void SetSampleOrganizerID(string serialNumber, string ipAddress) => Locked(() =>
        {
            organizerSerial = serialNumber ?? string.Empty;
            organizerAddress = ipAddress ?? string.Empty;
        });

        public void SetSampleOrganizerSerialNumber(string serialNumber) => Locked(() =>
        {
            RequireOrganizer();
            Require(!string.IsNullOrEmpty(serialNumber), "serial number given");
            organizerSerial = serialNumber;
        });

        public void ConfigureSampleOrganizer() => Locked(() =>
        {
            RequireOrganizer();
            StartJob("Configure Sample Organizer", TestSeconds, null);
        });

        public void GetSampleOrganizerConfiguration(out string xml)
        {
            lock (sync)
            {
                Advance();
                RequireOrganizer();
                xml = Document("SampleOrganizerConfiguration", "SerialNumber", organizerSerial, "Address", organizerAddress,
                    "Shelves", Shelves, "ShelfCheck", shelfCheck, "PlateSensor", plateSensor, "PlateLatch", plateLatch,
                    "DumpValve", dumpValve, "Axis", organizerAxis, "Sensor", organizerSensor, "ZAxisMm", organizerZMm,
                    "TemperatureControl", organizerTempOn ? On : Off, "TempSetPointDegC", organizerSetPoint);
            }
        }

        public void GetSampleOrganizerPlateStatus(out string status)
        {
            lock (sync)
            {
                Advance();
                RequireOrganizer();
                StringBuilder xml = new StringBuilder("<PlateStatus>");
                Add(xml, "PlateInSampleManager", plateInSampleManager);
                for (int shelf = 1; shelf <= Shelves; shelf++)
                {
                    xml.AppendFormat("<Shelf Number=\"{0}\">{1}</Shelf>", shelf, shelfHasPlate[shelf] ? "Plate" : "Empty");
                }
                status = xml.Append("</PlateStatus>").ToString();
            }
        }

        /// <summary>
        /// Takes the plate on the shelf into the sample manager.
        /// </summary>
        public void GetSampleOrganizerPlate(int plate) => Locked(() =>
        {
            RequireOrganizer();
            Require(shelfHasPlate[Check(plate, 1, Shelves, "plate")], "plate on shelf " + plate);
            Require(plateInSampleManager == 0, "free plate position in the sample manager");
            StartJob("Get Plate", ShortSeconds, () => { shelfHasPlate[plate] = false; plateInSampleManager = plate; getPlates++; });
        });

        /// <summary>
        /// Puts the plate in the sample manager back on its shelf.
        /// </summary>
        public void PutSampleOrganizerPlate(sbyte b) => Locked(() =>
        {
            RequireOrganizer();
            Require(plateInSampleManager != 0, "plate in the sample manager");
            StartJob("Put Plate", ShortSeconds, () => { shelfHasPlate[plateInSampleManager] = true; plateInSampleManager = 0; putPlates++; });
        });

        public void ScanSampleOrganizer(sbyte validate) => Locked(() =>
        {
            RequireOrganizer();
            StartJob("Scan Sample Organizer", TestSeconds, null);
        });

        public void SOPlateTransfer(int cycles) => Locked(() =>
        {
            RequireOrganizer();
            Check(cycles, 1, 1000, "cycles");
            StartJob("Plate Transfer Test", TestSeconds, () => { getPlates += cycles; putPlates += cycles; });
        });

        public void MoveSampleOrganizerAxis(int axis, int sensor) => Locked(() =>
        {
            RequireOrganizer();
            if (CanMove("Sample organizer move"))
            {
                organizerAxis = axis;
                organizerSensor = sensor;
            }
        });

        public void MoveSampleOrganizerZAxis(int sensor, float millimeters) => Locked(() =>
        {
            RequireOrganizer();
            if (CanMove("Sample organizer Z move"))
            {
                organizerSensor = sensor;
                organizerZMm = millimeters;
            }
        });

        /// <summary>
        /// 0 switches the organizer's temperature control off; otherwise 4 to 40 degC.
        /// </summary>
        public void SetSampleOrganizerTemperature(float temperature) => Locked(() =>
        {
            RequireOrganizer();
            organizerTempOn = temperature != 0;
            organizerSetPoint = organizerTempOn ? Check(temperature, MinSampleDegC, MaxSampleDegC, "temperature") : 0;
            organizer.SetTarget(organizerTempOn ? organizerSetPoint : AmbientDegC);
        });

        public void ResetSONVRam() => Locked(() =>
        {
            RequireOrganizer();
            shelfCheck = plateSensor = true;
            plateLatch = dumpValve = organizerTempOn = false;
            organizerSetPoint = 0;
            organizer.SetTarget(AmbientDegC);
        });

        public void SODisableShelfCheck(sbyte on) => Locked(() => { RequireOrganizer(); shelfCheck = on == 0; });

        public void SOPlateSensor(sbyte on) => Locked(() => { RequireOrganizer(); plateSensor = on != 0; });

        public void SOSetDumpValve(sbyte on) => Locked(() => { RequireOrganizer(); dumpValve = on != 0; });

        public void SOSetPlateLatch(sbyte on) => Locked(() => { RequireOrganizer(); plateLatch = on != 0; });

        #endregion IElevatorDiagnostics (sample organizer)

        #region INanoSM

        /// <summary>
        /// Position 1 is trapping on, 2 off, in both modes.
        /// </summary>
        public void SetTrappingValvePosition(sbyte diagnostic, int position) => Locked(() =>
        {
            Require(HasTrapValve, "trapping valve");
            trapValveMoves += trapValvePosition != Check(position, 1, 2, "position") ? 1 : 0;
            trapValvePosition = position;
        });

        #endregion INanoSM

        #region Status XML

        /// <summary>
        /// The status document: one root element with one child element per value (LedAlarm and
        /// SwitchStates have children). Numbers use the invariant culture.
        /// </summary>
        private string StatusXml(out _InstrStatus status)
        {
            double now = Now;
            string state, function, step;
            double runSeconds = 0, totalSeconds = 0;
            if (IsInitializing)
            {
                state = StateInitializing;
                function = FidReset;
                step = StepInitializing;
                runSeconds = now - initializingSince;
                totalSeconds = ResetSeconds;
                status = _InstrStatus.InstrStatus_INITIALIZING;
            }
            else if (alarmText != null)
            {
                state = StateError;
                function = lastFunction;
                step = StepError;
                status = _InstrStatus.InstrStatus_ERROR;
            }
            else if (job != null)
            {
                state = StateRunning;
                function = job.Function;
                step = job.Step;
                runSeconds = now - job.Start;
                totalSeconds = job.Duration;
                status = _InstrStatus.InstrStatus_RUNNING;
            }
            else
            {
                state = StateIdle;
                function = FidNone;
                step = StepReady;
                status = _InstrStatus.InstrStatus_IDLE;
            }
            double columnDegC = column.Value;
            double sampleDegC = sample.Value;
            double pressurePsi = job != null && alarmText == null ? job.PressurePsi : 0;

            StringBuilder xml = new StringBuilder("<SampleManagerStatus>");
            Add(xml, "State", state);
            Add(xml, "Function", function);
            Add(xml, "FunctionTextID", step);
            Add(xml, "IsExclusive", exclusiveClient != null);
            Add(xml, "LedState", alarmText != null ? "Error" : IsInitializing ? Off : On);
            xml.Append("<LedAlarm>");
            Add(xml, "Text", alarmText ?? string.Empty);
            Add(xml, "TypeValue", alarmType);
            xml.Append("</LedAlarm>");
            Add(xml, "RunTime", Math.Round(runSeconds / 60, 3));
            Add(xml, "TotalRunTime", Math.Round(totalSeconds / 60, 3));
            Add(xml, "VisualIDActive", now < visualIdUntil);
            Add(xml, "ClockTime", ClockTime);

            Add(xml, "IsDoorOpen", false);
            Add(xml, "IsElevDoorOpen", false);
            Add(xml, "IsColumnHeaterDoorOpen", false);
            Add(xml, "IsChamberLightOn", chamberLight);
            Add(xml, "IsSpotLightOn", spotLight);
            Add(xml, "IsBOSPumpOn", bosPump);

            Add(xml, "AmbientTemperatureDegC", AmbientDegC);
            Add(xml, "ColumnTemperatureDegC", Math.Round(columnDegC, 1));
            Add(xml, "ColumnTempState", columnOn ? On : Off);
            Add(xml, "ColumnTempSetPointDegC", Math.Round(columnSetPoint, 1));
            Add(xml, "ColumnHeaterPercentPower", columnOn ? Math.Round(ColumnPower(columnDegC)) : 0);
            Add(xml, "IsPreHeaterPresent", hasPreheater && preheaterSetting != 0);
            Add(xml, "PreheaterSetting", preheaterSetting);
            Add(xml, "ColumnPreheaterTemperatureDegC", Math.Round(preheater.Value, 1));
            Add(xml, "ColumnModuleSelection", ColumnModuleText(columnModule));
            Add(xml, "SampleTemperatureDegC", Math.Round(sampleDegC, 1));
            Add(xml, "SampleTempState", sampleOn ? On : Off);
            Add(xml, "SampleTempSetPointDegC", Math.Round(sampleSetPoint, 1));
            Add(xml, "SampleHeaterPercentPower", sampleOn ? Math.Round(SamplePower(sampleDegC)) : 0);
            Add(xml, "SampleOverTempSensor", false);
            Add(xml, "AirFlowDetectState", true);
            Add(xml, "SampleOrganizerTemperatureDegC", Math.Round(organizer.Value, 1));
            Add(xml, "SampleOrganizerTempSetPointDegC", Math.Round(organizerSetPoint, 1));

            Add(xml, "SamplePressurePsi", Math.Round(pressurePsi));
            Add(xml, "SamplePressureV", Math.Round(0.5 + pressurePsi / 2000.0, 3));
            Add(xml, "SamplePressureZeroOffsetV", 0.5);
            Add(xml, "PowerSupply24Volts", 24.1);

            Add(xml, "InjectionValveState", InjectValveTexts[injectValve]);
            Add(xml, "SampleSyrValveState", SampleSyringeValveTexts[sampleSyringeValve]);
            Add(xml, "SolValStrongWash", strongWashValve);
            Add(xml, "SolValWashSelect", washSelectValve);
            Add(xml, "SolValWeakWash", weakWashValve);
            Add(xml, "SolValPressureAssist", pressureAssistValve);
            Add(xml, "TrapValvePresent", HasTrapValve);
            Add(xml, "TrapValveState", HasTrapValve && trapValvePosition == 1 ? On : Off);
            xml.Append("<SwitchStates>");
            foreach (KeyValuePair<int, bool> sw in switches.OrderBy(s => s.Key))
            {
                Add(xml, "Switch" + sw.Key, sw.Value ? On : Off);
            }
            xml.Append("</SwitchStates>");

            Add(xml, "MotorsDisabled", motorsDisabled);
            Add(xml, "SampleSyrPercentFull", sampleSyringe == MotorDown ? 100 : 0);
            Add(xml, "SampleSyrHomeSensor", sampleSyringe == MotorUp);
            Add(xml, "SampleSyrPosition", MotorTexts[sampleSyringe]);
            Add(xml, "WashSyrPosition", MotorTexts[washSyringe]);
            Add(xml, "ShutterPosition", MotorTexts[shutter]);
            Add(xml, "ShuttlePosition", MotorTexts[shuttle]);
            Add(xml, "XPosition", XAxisTexts[xAxis]);
            Add(xml, "YPosition", MotorTexts[yAxis]);
            Add(xml, "ZPosition", MotorTexts[zAxis]);
            Add(xml, "ZPrimePosition", HomeAxisTexts[zPrimeAxis]);
            Add(xml, "NeedlePosition", NeedlePositionTexts[needlePosition]);
            Add(xml, "TrayPositionDeg", trayDegrees);
            Add(xml, "SampleLocation", string.Empty);

            Add(xml, "NeedleType", NeedleTypeTexts[needleType]);
            Add(xml, "NeedleSizeUl", needleSizeUl);
            Add(xml, "LoopSizeUl", loopSizeUl);
            Add(xml, "SampleSyringeSizeUl", syringeSizeUl);
            Add(xml, "WeakWashName", "Weak Wash");
            Add(xml, "StrongWashName", "Strong Wash");
            Add(xml, "RunCounter", injectionCount);
            Add(xml, "RunCounterThreshold", injectionThreshold);
            Add(xml, "InjectionsRemaining", 0);

            Add(xml, "HasSmartColumn", HasSmartColumn ? 2 : 0);
            Add(xml, "SmartColumnSerialNumber", smartColumnSerial);

            Add(xml, "ColLeakDetectState", hasColumnHeater ? NoLeakText : NotPresentText);
            Add(xml, "ColLeakDetectConfig", columnLeakEnabled ? EnabledText : DisabledText);
            Add(xml, "SampleLeakDetectState", NoLeakText);
            Add(xml, "SampleLeakDetectConfig", sampleLeakEnabled ? EnabledText : DisabledText);
            return xml.Append("</SampleManagerStatus>").ToString();
        }

        /// <summary>
        /// Heater power: what holds the set point above ambient plus a share for the remaining
        /// distance to it.
        /// </summary>
        private double ColumnPower(double degC)
        {
            double hold = 100 * (column.Target - AmbientDegC) / (maxColumnDegC - AmbientDegC) * 0.6;
            return Math.Max(0, Math.Min(100, hold + (column.Target - degC) * 8));
        }

        private double SamplePower(double degC)
        {
            return Math.Max(0, Math.Min(100, Math.Abs(sample.Target - AmbientDegC) * 2 + Math.Abs(sample.Target - degC) * 8));
        }

        #endregion Status XML

        #region Configuration XML

        private string Checksum
        {
            get { return firmwareVersion.Aggregate(0, (hash, c) => (hash * 31 + c) & 0xFFFF).ToString("X4"); }
        }

        private static int ColumnModuleNumber(string key)
        {
            foreach (int module in new[] { 0, 2, 3, 4 })
            {
                if (ColumnModuleKey(module) == key)
                {
                    return module;
                }
            }
            throw new ArgumentException("Unknown column module " + key + ".", "key");
        }

        /// <summary>
        /// The configuration name of a column module (ServerLibEnum.ColumnModuleType), or null.
        /// </summary>
        private static string ColumnModuleKey(int module)
        {
            switch (module)
            {
                case 0: return "ColumnModuleNotInstalled_0";
                case 2: return "AllianceTypeHeaterCooler_2";
                case 3: return "ColumnHeaterActive_3";
                case 4: return "ColumnHeater30Active_4";
                default: return null;
            }
        }

        /// <summary>
        /// The tColumnModuleType display text of a column module, as the status reports it.
        /// </summary>
        private static string ColumnModuleText(int module)
        {
            switch (module)
            {
                case 2: return "Heater/Cooler";
                case 3: return "Column Heater";
                case 4: return "Column Heater 30 cm";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// The configuration document whose root children RemoteCoreSM and the console read.
        /// Whole-number temperature limits parse alike in any culture.
        /// </summary>
        private string ConfigurationXml()
        {
            StringBuilder xml = new StringBuilder("<SampleManagerConfiguration>");
            Add(xml, "SerialNumber", SerialNumber);
            Add(xml, "FirmwareVersion", firmwareVersion);
            Add(xml, "Checksum", Checksum);
            Add(xml, "IcsVersion", "1.60");
            Add(xml, "ProductID", productId);
            Add(xml, "Trizaic", false);
            Add(xml, "ColumnHeater", hasColumnHeater);
            Add(xml, "MinColumnHeaterTemp", minColumnDegC);
            Add(xml, "MaxColumnHeaterTemp", maxColumnDegC);
            Add(xml, "HasPreheater", hasPreheater);
            Add(xml, "PreheaterSetting", preheaterSetting);
            Add(xml, "SampleHeaterCooler", hasSampleHeaterCooler);
            Add(xml, "MinSampleTemp", MinSampleDegC);
            Add(xml, "MaxSampleTemp", MaxSampleDegC);
            Add(xml, "Elevator", HasOrganizer);
            Add(xml, "HasAutoDefrost", hasAutoDefrost);
            Add(xml, "EnableAutoDefrost", autoDefrostEnabled);
            Add(xml, "HasColumnModuleSwitchbox", hasSwitchbox);
            Add(xml, "ColumnModuleSelection", ColumnModuleKey(columnModule));
            Add(xml, "Detected15cmColumnModule", ColumnModuleKey(hasSwitchbox ? 3 : ColumnModuleNone));
            Add(xml, "Detected30cmColumnModule", ColumnModuleKey(hasSwitchbox ? 4 : ColumnModuleNone));
            Add(xml, "TrapValvePresent", HasTrapValve);
            Add(xml, "WarnOnMissingVial", warnOnMissingVial);
            Add(xml, "ChamberLight", chamberLightPreference);
            Add(xml, "RequireEcord", requireEcord);
            Add(xml, "NeedleType", NeedleTypeTexts[needleType]);
            Add(xml, "NeedleSizeUl", needleSizeUl);
            Add(xml, "LoopSizeUl", loopSizeUl);
            Add(xml, "SampleSyringeSizeUl", syringeSizeUl);
            Add(xml, "InjectionCountThreshold", injectionThreshold);
            return xml.Append("</SampleManagerConfiguration>").ToString();
        }

        /// <summary>
        /// Packs the XML as the driver delivers it and RemoteCoreSM.Decompress unpacks it: its
        /// ASCII bytes two to a UTF-16 char, the first byte low, an odd length padded with a
        /// space. Characters beyond ASCII become character references first.
        /// </summary>
        private static string Pack(string xml)
        {
            StringBuilder ascii = new StringBuilder();
            for (int i = 0; i < xml.Length; i++)
            {
                if (xml[i] < 128)
                {
                    ascii.Append(xml[i]);
                }
                else
                {
                    int codePoint = char.IsSurrogatePair(xml, i) ? char.ConvertToUtf32(xml[i], xml[++i]) : xml[i];
                    ascii.Append("&#").Append(codePoint).Append(';');
                }
            }
            if (ascii.Length % 2 == 1)
            {
                ascii.Append(' ');
            }
            StringBuilder packed = new StringBuilder(ascii.Length / 2);
            for (int i = 0; i < ascii.Length; i += 2)
            {
                packed.Append((char)(ascii[i] | (ascii[i + 1] << 8)));
            }
            return packed.ToString();
        }

        #endregion Configuration XML

        #region XML helpers

        private static void Add(StringBuilder xml, string name, object value)
        {
            xml.Append('<').Append(name).Append('>').Append(SecurityElement.Escape(Text(value))).Append("</").Append(name).Append('>');
        }

        /// <summary>
        /// A results document: the root element with one child per name/value pair.
        /// </summary>
        private static string Document(string root, params object[] namesAndValues)
        {
            StringBuilder xml = new StringBuilder("<" + root + ">");
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                Add(xml, (string)namesAndValues[i], namesAndValues[i + 1]);
            }
            return xml.Append("</" + root + ">").ToString();
        }

        private static string Text(object value)
        {
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            if (value is double || value is float)
            {
                return Convert.ToDouble(value).ToString("0.###", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        /// <summary>
        /// Reads a number from an element that may be missing, in the invariant or else the
        /// current culture.
        /// </summary>
        private static bool TryNumber(XmlElement element, out double value)
        {
            value = 0;
            return element != null && (double.TryParse(element.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                || double.TryParse(element.InnerText, NumberStyles.Float, CultureInfo.CurrentCulture, out value));
        }

        #endregion XML helpers
    }
}
