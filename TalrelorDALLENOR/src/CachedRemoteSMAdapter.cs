using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;

namespace Talrelor.DALLENOR.Remote
{
    /// <summary>
    /// The console's view of a remote sample manager. Reads come from the remote object;
    /// commands are forwarded by TriggerMethodCall to the remote's method of the same name.
    /// </summary>
    public class CachedRemoteSMAdapter : IRemoteSM3, IRemoteSmartColumn
    {
        private IInstrumentBase remote;

        protected IRemoteSM3 Remote
        {
            get { return (IRemoteSM3)remote; }
        }

        /// <summary>
        /// Binds the adapter to the remote instrument that supplies its data.
        /// </summary>
        public void Initialize(IInstrumentBase iRemote)
        {
            OnInitialize(iRemote);
        }

        protected virtual void OnInitialize(IInstrumentBase iRemote)
        {
            remote = iRemote;
        }

        /// <summary>
        /// Calls the method named like the calling member, with these arguments, on the remote
        /// object, through the contract interface of this adapter that declares it.
        /// </summary>
        protected void TriggerMethodCall(object[] args, [CallerMemberName] string methodName = null)
        {
            foreach (Type contract in GetType().GetInterfaces())
            {
                foreach (MethodInfo method in contract.GetMethods())
                {
                    if (method.Name == methodName && Accepts(method.GetParameters(), args))
                    {
                        try
                        {
                            method.Invoke(remote, args);
                        }
                        catch (TargetInvocationException e)
                        {
                            throw e.InnerException;
                        }
                        return;
                    }
                }
            }
            throw new MissingMethodException(GetType().Name, methodName);
        }

        private static bool Accepts(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
                return false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads a state flag of the remote. While the remote can't be reached the flag is false,
        /// as for an instrument that is not online, not available and held by no one.
        /// </summary>
        private static bool ReadState(Func<bool> read)
        {
            try
            {
                return read();
            }
            catch (RemotingException)
            {
                return false;
            }
        }

        #region IInstrumentBase

        public bool IsOnLine { get { return ReadState(() => Remote.IsOnLine); } }
        public bool IsExclusive { get { return ReadState(() => Remote.IsExclusive); } }
        public bool IsAvailable { get { return ReadState(() => Remote.IsAvailable); } }
        public bool IsIdle { get { return Remote.IsIdle; } }
        public bool IsError { get { return Remote.IsError; } }
        public bool IsInjectionRunning { get { return Remote.IsInjectionRunning; } }
        public string StatusXml { get { return Remote.StatusXml; } }
        public string ConfigurationXml { get { return Remote.ConfigurationXml; } }
        public SystemRole Role { get { return Remote.Role; } }

        public bool DoCommand(string commandXml)
        {
            return Remote.DoCommand(commandXml);
        }

        #endregion IInstrumentBase

        #region IRemoteSM

        public string Name { get { return Remote.Name; } }
        public string AutosamplerName { get { return Remote.AutosamplerName; } }
        public string AutosamplerConfig { get { return Remote.AutosamplerConfig; } }
        public string AutosamplerIcsStatus { get { return Remote.AutosamplerIcsStatus; } }
        public string AutosamplerStatusXml { get { return Remote.AutosamplerStatusXml; } }
        public string SerialNumber { get { return Remote.SerialNumber; } }
        public bool HasColumnHeater { get { return Remote.HasColumnHeater; } }
        public bool HasElevator { get { return Remote.HasElevator; } }
        public float MinColumnHeaterTemp { get { return Remote.MinColumnHeaterTemp; } }
        public float MaxColumnHeaterTemp { get { return Remote.MaxColumnHeaterTemp; } }

        public void SetTemperature(string columnSet, string sampleSet) { TriggerMethodCall(new object[] { columnSet, sampleSet }); }
        public void SetSerialNumber(string serialNumber) { TriggerMethodCall(new object[] { serialNumber }); }
        public void WarnOnMissingVial(bool sw) { TriggerMethodCall(new object[] { sw }); }
        public void ResetAutosampler() { TriggerMethodCall(new object[0]); }
        public void ResetNVRam() { TriggerMethodCall(new object[0]); }
        public void ChangeSampleSyringe() { TriggerMethodCall(new object[0]); }
        public void ChangeNeedle() { TriggerMethodCall(new object[0]); }
        public void DisableMotors() { TriggerMethodCall(new object[0]); }
        public void ParkInjectValve() { TriggerMethodCall(new object[0]); }
        public void SetInjCnt(int count) { TriggerMethodCall(new object[] { count }); }
        public void SetChamberLight(bool on) { TriggerMethodCall(new object[] { on }); }
        public void SetBOSPump(bool on) { TriggerMethodCall(new object[] { on }); }
        public void SetPressureAssistValve(bool onoff) { TriggerMethodCall(new object[] { onoff }); }
        public void SetSampleOrganizerID(string serialNumber, string ipAddress) { TriggerMethodCall(new object[] { serialNumber, ipAddress }); }

        public void GetSampleOrganizerID(out string serialNumber, out string ipAddress)
        {
            Remote.GetSampleOrganizerID(out serialNumber, out ipAddress);
        }

        public bool DoCommand(string commandXml, out string resultXml)
        {
            return Remote.DoCommand(commandXml, out resultXml);
        }

        public bool StaticTestSampleSyr() { return Remote.StaticTestSampleSyr(); }
        public bool GetStaticTestSampleSyrResults(out string resultsXml) { return Remote.GetStaticTestSampleSyrResults(out resultsXml); }
        public bool CalibrateSeal() { return Remote.CalibrateSeal(); }
        public bool GetCalibrateSealResults(out string resultsXml) { return Remote.GetCalibrateSealResults(out resultsXml); }
        public void SetLoopSize(float sizeMicroL) { TriggerMethodCall(new object[] { sizeMicroL }); }
        public void SetNeedleSize(float sizeMicroL) { TriggerMethodCall(new object[] { sizeMicroL }); }
        public void SetNeedleType(ServerLibEnum.NeedleType type) { TriggerMethodCall(new object[] { type }); }
        public void SetSampSyrSize(ServerLibEnum.SampleSyringeSizes size) { TriggerMethodCall(new object[] { size }); }
        public void SetPreheater(ServerLibEnum.PreheaterSet setting) { TriggerMethodCall(new object[] { setting }); }

        public void ChangeWashSyringes() { TriggerMethodCall(new object[0]); }
        public void StartZCalibration() { TriggerMethodCall(new object[0]); }
        public void JogForCalibrateZ(float mmToMove) { TriggerMethodCall(new object[] { mmToMove }); }
        public void CalibrateZ() { TriggerMethodCall(new object[0]); }
        public bool GetCalibrateZResults(out string resultsXml) { return Remote.GetCalibrateZResults(out resultsXml); }
        public bool StartXYCalibration() { return Remote.StartXYCalibration(); }
        public void JogForCalibrateXY(Axes axis, float mmToMove) { TriggerMethodCall(new object[] { axis, mmToMove }); }
        public void CalibrateXY() { TriggerMethodCall(new object[0]); }
        public bool GetCalibrateXYZpResults(out string resultsXml) { return Remote.GetCalibrateXYZpResults(out resultsXml); }
        public void CalibrateTray(int stepNumber) { TriggerMethodCall(new object[] { stepNumber }); }
        public bool GetCalibrateTrayResults(out string resultsXml) { return Remote.GetCalibrateTrayResults(out resultsXml); }
        public void CalibrateSystemVol(int numRepeats) { TriggerMethodCall(new object[] { numRepeats }); }
        public bool GetCalibrateSystemVolTestResults(out string resultsXml) { return Remote.GetCalibrateSystemVolTestResults(out resultsXml); }
        public void HeaterCoolerUserCheck() { TriggerMethodCall(new object[0]); }
        public bool GetHeaterCoolerUserCheckResults(out string resultsXml) { return Remote.GetHeaterCoolerUserCheckResults(out resultsXml); }
        public void HeaterCoolerServDiagTest() { TriggerMethodCall(new object[0]); }
        public bool GetHeaterCoolerServDiagTestResults(out string resultsXml) { return Remote.GetHeaterCoolerServDiagTestResults(out resultsXml); }
        public void ResetInstrument() { TriggerMethodCall(new object[0]); }
        public bool SampleManagerCharacterization() { return Remote.SampleManagerCharacterization(); }

        #endregion IRemoteSM

        #region IRemoteSM2

        public bool HasAutoDefrost { get { return Remote.HasAutoDefrost; } }
        public void EnableAutoDefrost(bool sw) { TriggerMethodCall(new object[] { sw }); }

        #endregion IRemoteSM2

        #region IRemoteSM3

        public bool HasSwitchBox { get { return Remote.HasSwitchBox; } }
        public bool HasPreHeater { get { return Remote.HasPreHeater; } }
        public bool HasSampleHeaterCooler { get { return Remote.HasSampleHeaterCooler; } }
        public float MinSampleTemp { get { return Remote.MinSampleTemp; } }
        public float MaxSampleTemp { get { return Remote.MaxSampleTemp; } }
        public ServerLibEnum.ColumnModuleType ColumnModuleType { get { return Remote.ColumnModuleType; } }

        public void ResetConfigurationHasBeenDeterminedBools() { TriggerMethodCall(new object[0]); }
        public void SetColumnModuleSelection(ServerLibEnum.ColumnModuleType columnmodule) { TriggerMethodCall(new object[] { columnmodule }); }
        public void SetInjectValvePosition(ServerLibEnum.InjectValvePosition position) { TriggerMethodCall(new object[] { position }); }
        public void SetSampleSyringeValvePosition(ServerLibEnum.SampleSyringeValvePosition position) { TriggerMethodCall(new object[] { position }); }
        public void ChangeSeal() { TriggerMethodCall(new object[0]); }
        public bool NeedleSealReadinessTest() { return Remote.NeedleSealReadinessTest(); }
        public bool GetNeedleSealReadinessResults(out string resultsXml) { return Remote.GetNeedleSealReadinessResults(out resultsXml); }

        #endregion IRemoteSM3

        #region IRemoteSmartColumn

        private IRemoteSmartColumn SmartColumn
        {
            get { return (IRemoteSmartColumn)remote; }
        }

        public string SmartColumnManufacturingData { get { return SmartColumn.SmartColumnManufacturingData; } }
        public string SmartColumnSummaryData { get { return SmartColumn.SmartColumnSummaryData; } }
        public string SmartColumnSampleSetAndCommentData { get { return SmartColumn.SmartColumnSampleSetAndCommentData; } }
        public byte[] ReadSmartColumnManufacturingDataFile() { return SmartColumn.ReadSmartColumnManufacturingDataFile(); }
        public void SetSmartColumnInjectionCountThreshold(int injections) { TriggerMethodCall(new object[] { injections }); }
        public void SetSmartColumnUserComment(string comment) { TriggerMethodCall(new object[] { comment }); }
        public void GetSmartColumnUserComment(out string comment) { SmartColumn.GetSmartColumnUserComment(out comment); }

        #endregion IRemoteSmartColumn
    }
}
