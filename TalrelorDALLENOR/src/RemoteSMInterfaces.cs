/*
 * Declares what the console may ask of a sample manager, layered by inheritance. IRemoteSM extends
 * IInstrumentBase with identity, fitted options, temperature limits, settings, and maintenance and
 * calibration commands. IRemoteSM2 adds auto-defrost. IRemoteSM3 adds switch box, preheater,
 * sample heater-cooler, column module and valve positions. A caller can therefore test for the
 * newer interface before using those members. Separate interfaces cover the direct-inject
 * commands, writable status text and the column memory chip.
 */
namespace Talrelor.DALLENOR.Remote
{
    /// <summary>
    /// A sample manager as the console and the host see it.
    /// </summary>
    public interface IRemoteSM : IInstrumentBase
    {
        string Name { get; }
        string AutosamplerName { get; }
        string AutosamplerConfig { get; }
        string AutosamplerIcsStatus { get; }
        string AutosamplerStatusXml { get; }
        string SerialNumber { get; }
        bool HasColumnHeater { get; }
        bool HasElevator { get; }
        /// <summary>
        /// The column heater limits are floats, as are the sample limits of IRemoteSM3.
        /// </summary>
        float MinColumnHeaterTemp { get; }
        float MaxColumnHeaterTemp { get; }

        /// <summary>
        /// Column and sample setpoints as typed on the console; the off text turns one off.
        /// </summary>
        void SetTemperature(string columnSet, string sampleSet);
        void SetSerialNumber(string serialNumber);
        void WarnOnMissingVial(bool sw);
        void ResetAutosampler();
        void ResetNVRam();
        void ChangeSampleSyringe();
        void ChangeNeedle();
        void DisableMotors();
        void ParkInjectValve();
        void SetInjCnt(int count);
        void SetChamberLight(bool on);
        void SetBOSPump(bool on);
        void SetPressureAssistValve(bool onoff);
        /// <summary>
        /// The serial number and IP address come back through out parameters. SetSampleOrganizerID
        /// takes the same pair back.
        /// </summary>
        void GetSampleOrganizerID(out string serialNumber, out string ipAddress);
        void SetSampleOrganizerID(string serialNumber, string ipAddress);
        /// <summary>
        /// An overload of IInstrumentBase.DoCommand that also returns the instrument's reply XML
        /// through resultXml.
        /// </summary>
        bool DoCommand(string commandXml, out string resultXml);
        bool StaticTestSampleSyr();
        bool GetStaticTestSampleSyrResults(out string resultsXml);
        bool CalibrateSeal();
        bool GetCalibrateSealResults(out string resultsXml);
        void SetLoopSize(float sizeMicroL);
        void SetNeedleSize(float sizeMicroL);
        /// <summary>
        /// These setters take the numbered ServerLibEnum types, not the same-named plain enums of
        /// this namespace.
        /// </summary>
        void SetNeedleType(ServerLibEnum.NeedleType type);
        void SetSampSyrSize(ServerLibEnum.SampleSyringeSizes size);
        void SetPreheater(ServerLibEnum.PreheaterSet setting);

        // Maintenance procedures: each command starts one on the instrument; the Get...Results
        // read the results document of its last run.
        void ChangeWashSyringes();
        void StartZCalibration();
        void JogForCalibrateZ(float mmToMove);
        void CalibrateZ();
        bool GetCalibrateZResults(out string resultsXml);
        bool StartXYCalibration();
        /// <summary>
        /// Axes picks X, Y or ZPrime as the axis to jog.
        /// </summary>
        void JogForCalibrateXY(Axes axis, float mmToMove);
        void CalibrateXY();
        bool GetCalibrateXYZpResults(out string resultsXml);
        void CalibrateTray(int stepNumber);
        bool GetCalibrateTrayResults(out string resultsXml);
        void CalibrateSystemVol(int numRepeats);
        bool GetCalibrateSystemVolTestResults(out string resultsXml);
        void HeaterCoolerUserCheck();
        bool GetHeaterCoolerUserCheckResults(out string resultsXml);
        void HeaterCoolerServDiagTest();
        bool GetHeaterCoolerServDiagTestResults(out string resultsXml);
        void ResetInstrument();
        bool SampleManagerCharacterization();
    }

    public interface IRemoteSM2 : IRemoteSM
    {
        bool HasAutoDefrost { get; }
        void EnableAutoDefrost(bool sw);
    }

    public interface IRemoteSM3 : IRemoteSM2
    {
        bool HasSwitchBox { get; }
        bool HasPreHeater { get; }
        bool HasSampleHeaterCooler { get; }
        float MinSampleTemp { get; }
        float MaxSampleTemp { get; }
        ServerLibEnum.ColumnModuleType ColumnModuleType { get; }
        void ResetConfigurationHasBeenDeterminedBools();
        void SetColumnModuleSelection(ServerLibEnum.ColumnModuleType columnmodule);
        /// <summary>
        /// Takes ServerLibEnum.InjectValvePosition, where Inject is 1 and Wash is 3. In the plain
        /// InjectValvePosition, Inject is 0 and Wash is 1.
        /// </summary>
        void SetInjectValvePosition(ServerLibEnum.InjectValvePosition position);
        void SetSampleSyringeValvePosition(ServerLibEnum.SampleSyringeValvePosition position);
        void ChangeSeal();
        bool NeedleSealReadinessTest();
        bool GetNeedleSealReadinessResults(out string resultsXml);
    }

    /// <summary>
    /// The commands of the direct-inject (DI) sample manager.
    /// </summary>
    public interface IRemoteSMDI
    {
        void PrimeAutosamplerDI(float cycles, float time);
        void WashNeedleDI(float washTime);
        void TurnLightOn(bool sw);
    }

    public interface IRemoteSMStatus
    {
        /// <summary>
        /// These are settable here, unlike the read-only properties of the same names on IRemoteSM.
        /// </summary>
        string AutosamplerIcsStatus { get; set; }
        string AutosamplerStatusXml { get; set; }
    }

    /// <summary>
    /// The column's memory chip (eCord).
    /// </summary>
    public interface IRemoteSmartColumn
    {
        string SmartColumnManufacturingData { get; }
        string SmartColumnSummaryData { get; }
        string SmartColumnSampleSetAndCommentData { get; }
        /// <summary>
        /// Returns the manufacturing data as raw bytes, while SmartColumnManufacturingData gives it
        /// as a string.
        /// </summary>
        byte[] ReadSmartColumnManufacturingDataFile();
        void SetSmartColumnInjectionCountThreshold(int injections);
        void SetSmartColumnUserComment(string comment);
        /// <summary>
        /// The comment comes back through an out parameter rather than as a return value.
        /// </summary>
        void GetSmartColumnUserComment(out string comment);
    }
}
