/*
 * Builds and fills the XML control-status document for an SMDI sample manager module, and forwards
 * user commands to the remote instrument. XmlInitialization adds the SMDI control and status
 * elements to the shared document XD, under PageControlsState and PageGeneralStatus.
 * GetControlStatusXml later writes into those elements, so it needs them to exist first. It parses
 * the instrument's StatusXml, derives display text, flags and run-time bounds, and returns the
 * whole document's XML. GetPageControlDefaultsXml narrows the column setpoint limits to the
 * instrument's range. The prime, wash and light methods catch and log failures instead of
 * throwing.
 */
using System;
using System.Text;
using System.Xml;
using System.Reflection;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
  /// <summary>
  /// Specializes CoreSMCom for the SMDI variant. It reads status through IRemoteSM and sends
  /// commands through IRemoteSMDI, both taken from GetInstrumentInterface.
  /// </summary>
  public class SMDICom : CoreSMCom
  {
    public SMDICom()
    {
    }

    #region XML ROUTINES
    /// <summary>
    /// Create the base structure for the control type xml document that is used by the
    /// generic IcsControl for an SMDI Module.
    /// </summary>
    protected override void XmlInitialization()
    {
      // This structure of the XML document came from an ICS pc.  This base document is loaded into the 
      // memory and then specific controls or lower elements can be changed, added, or deleted to construct
      // the xml control file for the specific instrument configuration.
      PageRoot["Name"].InnerText = "SMDIControl";
      // Every element that GetControlStatusXml writes by name must be appended here, because an
      // XmlNode indexer returns null for a missing child and the write would then throw.
      PageControlsState.AppendChild(XD.CreateElement("crl_State"));
      PageControlsState.AppendChild(XD.CreateElement("lsc_Running"));
      PageControlsState.AppendChild(XD.CreateElement("crl_ColumnTempStatus"));
      PageControlsState.AppendChild(XD.CreateElement("cwl_ColumnTempSetPoint"));
      PageControlsState.AppendChild(XD.CreateElement("cl_ColumnTempName"));
      PageControlsState.AppendChild(XD.CreateElement("cl_ColumnTempUnits"));
      PageControlsState.AppendChild(XD.CreateElement("crl_SampleTempStatus"));
      PageControlsState.AppendChild(XD.CreateElement("cwl_SampleTempSetPoint"));
      PageControlsState.AppendChild(XD.CreateElement("crt_RunTime"));

      // These leaf elements hold the values that GetControlStatusXml rewrites on each call.
      PageControlsState["crl_State"].AppendChild(XD.CreateElement("Text"));
      PageControlsState["crl_State"].AppendChild(XD.CreateElement("Error"));
      PageControlsState["lsc_Running"].AppendChild(XD.CreateElement("Selection"));
      PageControlsState["crl_ColumnTempStatus"].AppendChild(XD.CreateElement("Text"));
      PageControlsState["crl_ColumnTempStatus"].AppendChild(XD.CreateElement("Visible"));
      PageControlsState["cwl_ColumnTempSetPoint"].AppendChild(XD.CreateElement("Text"));
      PageControlsState["cwl_ColumnTempSetPoint"].AppendChild(XD.CreateElement("Visible"));
      PageControlsState["cl_ColumnTempName"].AppendChild(XD.CreateElement("Visible"));
      PageControlsState["cl_ColumnTempUnits"].AppendChild(XD.CreateElement("Visible"));
      PageControlsState["crl_SampleTempStatus"].AppendChild(XD.CreateElement("Text"));
      PageControlsState["cwl_SampleTempSetPoint"].AppendChild(XD.CreateElement("Text"));

      PageGeneralStatus.AppendChild(XD.CreateElement("HasElevator"));
      PageGeneralStatus.AppendChild(XD.CreateElement("IsDefrosting"));
      PageGeneralStatus.AppendChild(XD.CreateElement("IsDoorOpen"));
      PageGeneralStatus.AppendChild(XD.CreateElement("IsElevatorDoorOpen"));
      PageGeneralStatus.AppendChild(XD.CreateElement("IsLightsOn"));
      PageGeneralStatus.AppendChild(XD.CreateElement("IsSMInjectValveParked"));

      // crt_RunTime carries a progress range: a current value between a minimum and maximum, plus
      // an Unbounded flag for runs with no known total.
      PageControlsState["crt_RunTime"].AppendChild(XD.CreateElement("CurrentValue"));
      PageControlsState["crt_RunTime"].AppendChild(XD.CreateElement("MinimumValue"));
      PageControlsState["crt_RunTime"].AppendChild(XD.CreateElement("MaximumValue"));
      PageControlsState["crt_RunTime"].AppendChild(XD.CreateElement("Unbounded"));
      PageControlsState["crt_RunTime"].AppendChild(XD.CreateElement("Visible"));

      base.XmlInitialization();
    }

    /// <summary>
    /// Returns XD.OuterXml, or null if anything throws. XD is shared across calls, so fields not
    /// written in a given call keep their earlier values. For example, RunTime values are only
    /// refreshed while running, and temperature texts are left alone when no instrument is found.
    /// </summary>
    public string GetControlStatusXml(string systemname)
    {
      try
      {
        System.Console.WriteLine("SM GetControlStatusXml()");
        // Starts as true so that a missing instrument is reported as offline.
        bool error_Offline = true;
        bool warning_Exclusive = false;
        bool hasError = false;
        string status = "";
        string errStatus = "";
        bool hasElevator = false;
        bool isDoorOpen = false;
        bool isElevDoorOpen = false;
        bool isDefrosting = false;
        bool lightsOn = false;
        bool isSMInjectValveParked = false;
        // The localized "off" enumeration text; temperature states are compared against it as
        // strings.
        string offText = Resources.GetICSEnumeration("gBoolean", "BooleanOff_0B");

        // Get pointer to Sample Manager FTN instrument
        IRemoteSM iSampleManager = (IRemoteSM)GetInstrumentInterface(systemname);

        if (iSampleManager != null)
        {
          XmlDocument d = new XmlDocument();
          // Missing elements in this status XML make the indexers below return null, and the
          // exception ends in the catch. bool.Parse also throws unless the text is True or False,
          // in any case.
          d.LoadXml(iSampleManager.StatusXml);
          XmlNode n = d.DocumentElement;
          XmlNode ledAlarmPath = n["LedAlarm"];
          error_Offline = !iSampleManager.IsOnLine;
          warning_Exclusive = bool.Parse(n["IsExclusive"].InnerText);
          hasElevator = iSampleManager.HasElevator;
          isDoorOpen = bool.Parse(n["IsDoorOpen"].InnerText);
          // Without an elevator the elevator door flag stays false.
          if (hasElevator)
          {
            isElevDoorOpen = bool.Parse(n["IsElevDoorOpen"].InnerText);
          }
          // Lights count as on only when both the chamber light and the spot light are on; one
          // alone reads as off.
          if ((bool.Parse(n["IsChamberLightOn"].InnerText)) && (bool.Parse(n["IsSpotLightOn"].InnerText)))
          {
            lightsOn = true;
          }
          // Both flags are reset on each call; only the running branch below sets them back to
          // true.
          PageControlsState["crt_RunTime"]["Unbounded"].InnerText = bool.FalseString;
          PageControlsState["crt_RunTime"]["Visible"].InnerText = bool.FalseString;

          string hasChamberTemps = iSampleManager.HasColumnHeater ? "true" : "false";
          PageControlsState["crl_ColumnTempStatus"]["Visible"].InnerText = hasChamberTemps;
          PageControlsState["cwl_ColumnTempSetPoint"]["Visible"].InnerText = hasChamberTemps;
          PageControlsState["cl_ColumnTempName"]["Visible"].InnerText = hasChamberTemps;
          PageControlsState["cl_ColumnTempUnits"]["Visible"].InnerText = hasChamberTemps;

          PageControlsState["crl_ColumnTempStatus"]["Text"].InnerText = n["ColumnTemperatureDegC"].InnerText;
          PageControlsState["crl_SampleTempStatus"]["Text"].InnerText = n["SampleTemperatureDegC"].InnerText;
          string columnTemp = n["ColumnTempState"].InnerText;
          // When the state equals the off text, the setpoint field shows that off text instead of
          // a degree value.
          if (columnTemp == offText)
          {
            columnTemp = offText;
          }
          else
          {
            columnTemp = n["ColumnTempSetPointDegC"].InnerText; 
          }
          PageControlsState["cwl_ColumnTempSetPoint"]["Text"].InnerText = columnTemp;
          string sampleTemp = n["SampleTempState"].InnerText;
          if (sampleTemp == offText)
          {
            sampleTemp = offText;
          }
          else
          {
            sampleTemp = n["SampleTempSetPointDegC"].InnerText; 
          }
          PageControlsState["cwl_SampleTempSetPoint"]["Text"].InnerText = sampleTemp;

          // State matching relies on the instrument's state text and these resource lookups
          // producing identical strings.
          string modState = n["State"].InnerText;
          string error = Resources.GetICSEnumeration("tSystemState", "SystemStateError_5");
          string gettingReady = Resources.GetICSEnumeration("tSystemState", "SystemStateGettingReady_2");
          string running = Resources.GetICSEnumeration("tSystemState", "SystemStateRunning_4");
          string initializing = Resources.GetICSEnumeration("tSystemState", "SystemStateInitializing_0");
          string idle = Resources.GetICSEnumeration("tSystemState", "SystemStateIdle_1");
          string injectValveState = n["InjectionValveState"].InnerText;
          string load = Resources.GetICSEnumeration("tInjectionValveState", "InjectionValveLoad_2");
          // An injection valve in the load position is reported as parked.
          if (injectValveState == load)
          {
            isSMInjectValveParked = true;
          }

          // Work out the status of the module.
          if (modState == error)
          {
            hasError = true;
            // The LED alarm text becomes the error detail when non-empty; otherwise the generic
            // error text fills both fields.
            if (ledAlarmPath["Text"].InnerText != "")
            {
              status = Resources.GetString("SMTopForm_SMError");
              errStatus = ledAlarmPath["Text"].InnerText;
            }
            else
            {
              status = Resources.GetString("SMTopForm_SMError");
              errStatus = Resources.GetString("SMTopForm_SMError");
            }

          }
          else if (modState == gettingReady || modState == running)
          {
            // Functions other than inject show as "Function: text"; inject shows the text alone.
            // Only the defrost function sets isDefrosting.
            if (n["Function"].InnerText != Resources.GetICSEnumeration("tFunction", "Fid_Inject_1001"))
            {
              if (n["Function"].InnerText == Resources.GetICSEnumeration("tFunction", "Fid_Defrost_1004"))
              {
                isDefrosting = true;
              }
              status = n["Function"].InnerText + ": " + n["FunctionTextID"].InnerText;
            }
            else
            {
              status = n["FunctionTextID"].InnerText;
            }

            if (modState == running)
            {
              PageControlsState["crt_RunTime"]["Visible"].InnerText = bool.TrueString;
              PageControlsState["crt_RunTime"]["CurrentValue"].InnerText = n["RunTime"].InnerText;
              // Parsed with the current culture. A total of 12.5 gives MaximumValue "12.5" and
              // Unbounded false. A total of 0 or less gives MaximumValue "1.0" and Unbounded true.
              double totalRunTime = Double.Parse(n["TotalRunTime"].InnerText);
              if (totalRunTime > 0)
              {
                PageControlsState["crt_RunTime"]["MaximumValue"].InnerText = totalRunTime.ToString();
              }
              else
              {
                PageControlsState["crt_RunTime"]["MaximumValue"].InnerText = "1.0";
                PageControlsState["crt_RunTime"]["Unbounded"].InnerText = bool.TrueString;
              }
              PageControlsState["crt_RunTime"]["MinimumValue"].InnerText = "0";
            }
          }
          else if (modState == initializing)
          {
            status = n["FunctionTextID"].InnerText;
          }
          else if (modState == idle)
          {
            // Idle shows no status text.
            status = "";
          }
          else
          {
            // Any other state shows its raw text.
            status = n["State"].InnerText;
          }
          PageControlsState["lsc_Running"]["Selection"].InnerText = LEDHelper(n["LedState"].InnerText);
        }
        else
        {
          // With no instrument, the LED is set to the error mode and the status reads as not
          // connected. All the device flags stay false.
          PageControlsState["lsc_Running"]["Selection"].InnerText = LEDHelper(LED.Mode.Error);
          error_Offline = true;
          hasError = true;
          status = Resources.GetString("SMTopForm_SMError");
          errStatus = Resources.GetString("SMControlPanel_NotConnected");
        }

        // On error the visible state text is the error detail, not the status line.
        if (hasError)
        {
          PageControlsState["crl_State"]["Text"].InnerText = errStatus;
          PageControlsState["crl_State"]["Error"].InnerText = "true";
        }
        else
        {
          PageControlsState["crl_State"]["Text"].InnerText = status;
          PageControlsState["crl_State"]["Error"].InnerText = "false";
        }

        // bool.ToString writes "True" or "False", while the lines below write lowercase "true" or
        // "false", so both forms appear in the document.
        PageGeneralStatus["HasElevator"].InnerText = hasElevator.ToString();
        PageGeneralStatus["IsDoorOpen"].InnerText = isDoorOpen.ToString();
        PageGeneralStatus["IsElevatorDoorOpen"].InnerText = isElevDoorOpen.ToString();
        PageGeneralStatus["IsDefrosting"].InnerText = isDefrosting.ToString();
        PageGeneralStatus["IsLightsOn"].InnerText = lightsOn.ToString();
        PageGeneralStatus["IsSMInjectValveParked"].InnerText = isSMInjectValveParked.ToString();
        PageGeneralStatus["Offline"].InnerText = error_Offline ? "true" : "false";
        PageGeneralStatus["Exclusive"].InnerText = warning_Exclusive ? "true" : "false";
        PageGeneralStatus["Error"].InnerText = hasError ? "true" : "false";
        // Copies whichever text crl_State received, so on error this is the error detail.
        PageGeneralStatus["StatusMessage"].InnerText = PageControlsState["crl_State"]["Text"].InnerText;
        return XD.OuterXml;
      }
      catch (System.Exception ex)
      {
        System.Console.WriteLine("EXCEPTION SM GetControlStatusXml(): " + ex.Message);
        // The caller gets null and must handle it; XD may be left partly updated.
        TraceLog.WriteException(ex);
      }
      return null;
    }

    /// <summary>
    /// An empty base result passes through as empty. Only the "SMDIControl" page has its column
    /// setpoint limits changed; any other page name gets the base XML unchanged.
    /// </summary>
    public override string GetPageControlDefaultsXml(string systemname, string pagecontrolname)
    {
      string xml = base.GetPageControlDefaultsXml(systemname, pagecontrolname);
      if (xml == "") return "";
      if (pagecontrolname == "SMDIControl")
      {
        // These limits of 10 and 90 apply when no instrument interface is available.
        float MinimumTempC = 10;
        float MaximumTempC = 90;
        // Get pointer to Sample Manager FTN instrument
        IRemoteSM iSampleManager;
        iSampleManager = (IRemoteSM)GetInstrumentInterface(systemname);
        if (iSampleManager != null)
        {
          MinimumTempC = iSampleManager.MinColumnHeaterTemp;
          MaximumTempC = iSampleManager.MaxColumnHeaterTemp;
        }
        XmlDocument d = new XmlDocument();
        d.LoadXml(xml);
        // Float ToString uses the current culture, so decimal limits are written with the local
        // separator.
        setPropertyXml(d, "SMDIControl", "cwl_ColumnTempSetPoint", "Maximum", MaximumTempC.ToString());
        setPropertyXml(d, "SMDIControl", "cwl_ColumnTempSetPoint", "Minimum", MinimumTempC.ToString());
        return d.OuterXml;
      }
      return xml;
    }

    /// <summary>
    /// A null interface, or one that is not IRemoteSMDI, throws. The exception is logged and the
    /// caller gets no signal of failure.
    /// </summary>
    public void PrimeAutosamplerDI(string systemname, float cycles, float time)
    {
      try
      {
        IRemoteSMDI iSampleManager = (IRemoteSMDI)GetInstrumentInterface(systemname);
        iSampleManager.PrimeAutosamplerDI(cycles, time);
      }
      catch (Exception err)
      {
        LCCLogging.LogException(err, "SMDICom");
      }
    }

    /// <summary>
    /// Follows the same cast-and-log pattern as PrimeAutosamplerDI: any failure is only logged.
    /// </summary>
    public void WashNeedleDI(string systemname, float washTime)
    {
      try
      {
        IRemoteSMDI iSampleManager = (IRemoteSMDI)GetInstrumentInterface(systemname);
        iSampleManager.WashNeedleDI(washTime);
      }
      catch (Exception err)
      {
        LCCLogging.LogException(err, "SMDICom");
      }
    }

    /// <summary>
    /// Toggling is skipped while the instrument is exclusive. Otherwise it reads the current light
    /// state and requests the opposite.
    /// </summary>
    public override void ToggleLights(string systemname)
    {
      try
      {
        LCCLogging.LogMessage(string.Format("ToggleLights(systemname={0})", systemname), "SMDICom");
        IRemoteSM iSampleManager = (IRemoteSM)GetInstrumentInterface(systemname);
        if (iSampleManager.IsExclusive == false)
        {

          bool lightsOn = false;
          XmlDocument d = new XmlDocument();
          d.LoadXml(iSampleManager.StatusXml);
          XmlNode n = d.DocumentElement;
          // With both lights on, TurnLightOn(false) is sent. With only one on, lightsOn stays
          // false and TurnLightOn(true) is sent, so both are switched on.
          if ((bool.Parse(n["IsChamberLightOn"].InnerText)) && (bool.Parse(n["IsSpotLightOn"].InnerText)))
          {
            lightsOn = true;
          }

          // The same system is fetched again as IRemoteSMDI, because the light command lives on
          // that interface rather than on IRemoteSM.
          IRemoteSMDI iSampleManagerDI = (IRemoteSMDI)GetInstrumentInterface(systemname);
          iSampleManagerDI.TurnLightOn(!lightsOn);
        }
        else
        {
          LCCLogging.LogMessage("Failed to ToggleLights because IsExclusive=true", "SMDICom");
        }
      }
      catch (Exception err)
      {
        // A null interface or an unparsable status ends here and is only logged.
        LCCLogging.LogException(err, "SMDICom");
      }
    }

    #endregion
  }
}
