/*
 * Connects an AAO acquisition host to an LC instrument system client. A connection logs a user on
 * to the shared AAO object, subscribes to its events, and turns driver sync messages into
 * instrument calls. The method XML comes from the method-info event and the batch's injections
 * from the sample-info event. On INJECT the code builds the plate setup and run information,
 * starts the run, and starts a thread that streams channel data back through the AAO logging
 * calls. A 2-second timer polls the instrument state and reports it as brief status. The AAO
 * object, both instrument clients, the injection list, batch owners and connection flags are
 * static and shared, so most handlers first check whether their instance is the primary or
 * interactive user.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Data;
using InstrumentSystemClient = Talrelor.DALLENOR.IInstrumentSystem.InstrumentSystemClient;
using System.Diagnostics;
using System.ServiceProcess;
using System.Xml;
using System.Threading;


using Microsoft.Win32;
using AAOLib;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// One instance per user connection. Instance fields hold that user's credentials, AAO handle
	/// and method state. The static fields are shared by every instance in the process, so a change
	/// made through one connection is seen by all of them.
	/// </summary>
	public class DallenorAAOConnection
	{
		/// <summary>
		/// Option XML passed once to Initialize on the shared instrument client in the constructor.
		/// </summary>
		private const string options = @"<Options><RunTimeInMethod>true</RunTimeInMethod><HideAdditionalDataTabs>true</HideAdditionalDataTabs></Options>";
        /// <summary>
        /// Option XML for the separate printer client, which LogSampleInfo uses to render the
        /// method as text.
        /// </summary>
        private const string printOptions = @"<Options><RunTimeInMethod>true</RunTimeInMethod><HideAdditionalDataTabs>true</HideAdditionalDataTabs></Options>";
        /// <summary>
        /// Fixed detailed-status document. WaitForLoggedOn converts it to ASCII bytes and sends it
        /// once during the CONNECT handshake.
        /// </summary>
        private const string detailedStatusXml = @"<?xml version=""1.0"" encoding=""UTF-8""?><SCIEX_ANALYST_DEVICE_DETAIL_STATUS xmlns=""http://sciex.com/ns/deviceDetailStatus"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:schemaLocation=""http://sciex.com/ns/deviceDetailStatus" + "\r" + @"SciexAnalystDetailedStatus.xsd""><version_1><Category><Title>For DALLENOR UPLC System status, please see the Talrelor DALLENOR Console.</Title></Category></version_1></SCIEX_ANALYST_DEVICE_DETAIL_STATUS>";
        private const float injectionVolumeMax = 29999.9F;
        private const float injectionVolumeMin = (float).0;
        private const float injectionVolumeDefault = 10;
        /// <summary>
        /// Used as both the initial delay and the period of the status timer started by a
        /// successful Logon, so the first poll comes 2000 ms after logon.
        /// </summary>
        private const int statusIntervalInMS = 2000;

        public static string DriverGUID { get { return driverGUID; } }
        /// <summary>
        /// Driver identifier passed to the AAO Logon call in both security-mode branches.
        /// </summary>
        private static string driverGUID = "{3305D9CB-DC54-4F36-84FC-045B4679258A}";

        /// <summary>
        /// Key of the user whose connection drives the instrument; IsPrimaryUser compares each
        /// instance against it. When the stored value is empty it is filled lazily from the
        /// registry's interactive domain and user, so assigning an empty string makes the next read
        /// fall back to that user.
        /// </summary>
        public static string CurrentPrimaryUserKey
        {
            get
            {
                if (String.IsNullOrEmpty(_CurrentPrimaryUserKey))
                    _CurrentPrimaryUserKey = DallenorAAO.GetUserKey(AAORegManager.Domain, AAORegManager.UserName);
                return _CurrentPrimaryUserKey;
            }
            set { _CurrentPrimaryUserKey = value; }
        }
        private static string _CurrentPrimaryUserKey = string.Empty;

        /// <summary>
        /// Shared run flag. It is set on PRERUN and RUN and cleared on ABORT, POSTRUN, DISCONNECT
        /// and TERMINATE. While it is true, a new Logon does not take the primary-user key away
        /// from the running batch's owner.
        /// </summary>
        private static bool _IsRunning = false;
        public static bool IsRunning
        {
            get { return _IsRunning; }
            set { _IsRunning = value; }
        }

        /// <summary>
        /// Static so the CONNECT handshake in WaitForLoggedOn runs only while no instance has
        /// connected. Logoff clears it only when at most one user is still recorded as logged on.
        /// </summary>
        private static bool isConnected = false;
        public static bool IsConnected
        {
            get { return isConnected; }
        }
        
        /// <summary>
        /// Set by the ABORT message and polled by the collection thread, which stops logging when
        /// it sees it. INJECT clears it just before starting a new collection thread.
        /// </summary>
        public bool IsAborted
        {
            get { return isAborted; }
        }

		public bool IsLoggedOn
		{
			get { return isLoggedOn; }
		}


        #region Logon/Logoff

        /// <summary>
        /// Shared instrument client created by the first constructed instance. State polling,
        /// method setup, runs, sample lists and channel data all go through it.
        /// </summary>
        private static InstrumentSystemClient system;
        /// <summary>
        /// Second shared client, used only to print the method text that is logged for each
        /// injection.
        /// </summary>
        private static InstrumentSystemClient printer = null;
        private bool isAborted;
        /// <summary>
        /// Read only in simulate mode, where the timer uses it to end a fake run.
        /// </summary>
        private static DateTime runStartTime;
        /// <summary>
        /// Batch name from the latest sample-info event, passed to StartSampleList when an
        /// injection starts.
        /// </summary>
        private static string currentBatch = string.Empty;
        /// <summary>
        /// Injections of the latest batch. It is cleared and rebuilt on each sample-info event and
        /// consumed in list order by SetInjectionParameters, which marks each chosen entry as
        /// injected.
        /// </summary>
        private static ArrayList injectionList = new ArrayList();
        /// <summary>
        /// True once a new or modified batch holds exactly one sample; only InsertBatch clears it.
        /// SampleChangeStatus uses it to log off non-interactive connections when that sample
        /// finishes.
        /// </summary>
        private static bool lastSample = false;
        /// <summary>
        /// True when the last batch event was a new or modified batch. The collection thread then
        /// ends the sample list after the run instead of keeping it open.
        /// </summary>
        private static bool lastRunningSample = false;
        /// <summary>
        /// The single AAO object behind AAOObject. Because it is static, the event handlers
        /// attached by several logged-on instances all fire for each host event.
        /// </summary>
        private static AAOLib.AnalystAccessObjectClass AAO = null;
        public static AAOLib.AnalystAccessObjectClass AAOObject
        {
            get
            {
                // Created on first use, so no AAO object exists until a property, GetSecurityMode
                // or Logon first needs it.
                if (AAO == null)
                    AAO = new AAOLib.AnalystAccessObjectClass();
                return AAO;
            }
        }
        /// <summary>
        /// Single attempt with no retry. Logon uses the retrying GetAAOSecurityMode instead.
        /// </summary>
        public static int GetSecurityMode()
        {  
            return AAOObject.GetSecurityMode("");
        }
        /// <summary>
        /// Mode 2 makes Logon pass the stored credentials. Any other value, including the -1
        /// returned when every retry fails, logs on with empty credentials.
        /// </summary>
        private int securityMode;
        /// <summary>
        /// Set by a successful Logon and reset by Logoff. The CONNECT thread in WaitForLoggedOn
        /// blocks on it until this connection is logged on.
        /// </summary>
        private ManualResetEvent loggedOnEvent;
        /// <summary>
        /// Handle returned by AAO Logon and passed to every later AAO call on this connection. A
        /// null or empty value means the logon did not succeed.
        /// </summary>
        private string AAOHandle;
        private string userName;
        private string password;
        private string domainName;
        private string computerName;
        /// <summary>
        /// Method XML from the method-info event. It is used for PRERUN setup, Run, channel
        /// discovery in collectData and the printed sample log.
        /// </summary>
        private string currentMethodXML;
        /// <summary>
        /// RunTime of the current method, read from its root element and handed to every
        /// DataChannel that collectData creates.
        /// </summary>
        private float currentRuntime;
        private string currentProjectName;
        private string currentProjectRoot;
        private string userTypes;
        private bool isLoggedOn;
        /// <summary>
        /// Set by the sample-info event and cleared after a run starts, so INJECT can trace that no
        /// batch data arrived since the previous run.
        /// </summary>
        private bool receivedSampleInfo2;
        /// <summary>
        /// Volume of the injection chosen by SetInjectionParameters, printed by LogSampleInfo in
        /// the same INJECT step.
        /// </summary>
        private float currentInjectionVolume;
        private bool methodSaved;
        /// <summary>
        /// Fallback source of project changes, created only when SendXMLMethodData throws during
        /// Logon; TERMINATE stops it.
        /// </summary>
        private RegistryUtils.RegistryMonitor registryMonitor;

        /// <summary>
        /// Backing field for currentState. The timer callback writes it directly through GetState's
        /// out parameter.
        /// </summary>
        private SystemState _currentState;
        private static ManualResetEvent sampleStart = new ManualResetEvent(false);
        /// <summary>
        /// Maps sample IDs to the user key of the interactive connection that inserted the batch.
        /// Only the first owner recorded for an ID is kept; later inserts of the same ID are
        /// ignored.
        /// </summary>
        private static Dictionary<int, string> batchOwners = new Dictionary<int, string>();
        /// <summary>
        /// Created by each successful Logon and stopped by TERMINATE.
        /// </summary>
        private Timer statusTimer;
        private TimerCallback timerDelegate;
        /// <summary>
        /// Last state traced by SendState, so a trace line is written only when the state changes,
        /// not on every 2-second tick.
        /// </summary>
        private SystemState lastState;
        /// <summary>
        /// Collection thread from the last successful INJECT. While it is alive, SendState reports
        /// a Ready instrument as running so the host keeps waiting for data.
        /// </summary>
        private Thread dataThread;

        /// <summary>
        /// Tags searched for in method files loaded from disk. ChangeDataRates replaces entry i
        /// with entry i of AAODataRates, so the two arrays must stay parallel and of equal length.
        /// </summary>
        private string[] nonAAODataRates = {"<Mean1Hz>1</Mean1Hz>", "<Mean2Hz>0</Mean2Hz>", "<Mean5Hz>0</Mean5Hz>", "<Mean10Hz>0</Mean10Hz>", "<Mean20Hz>0</Mean20Hz>", "<Mean40Hz>0</Mean40Hz>",
            "<Mean1Hz>0</Mean1Hz>", "<Mean2Hz>1</Mean2Hz>", "<Mean5Hz>0</Mean5Hz>", "<Mean10Hz>0</Mean10Hz>", "<Mean20Hz>0</Mean20Hz>", "<Mean40Hz>0</Mean40Hz>",
            "<Mean1Hz>0</Mean1Hz>", "<Mean2Hz>0</Mean2Hz>", "<Mean5Hz>1</Mean5Hz>", "<Mean10Hz>0</Mean10Hz>", "<Mean20Hz>0</Mean20Hz>", "<Mean40Hz>0</Mean40Hz>",
            "<Mean1Hz>0</Mean1Hz>", "<Mean2Hz>0</Mean2Hz>", "<Mean5Hz>0</Mean5Hz>", "<Mean10Hz>1</Mean10Hz>", "<Mean20Hz>0</Mean20Hz>", "<Mean40Hz>0</Mean40Hz>",
            "<Mean1Hz>0</Mean1Hz>", "<Mean2Hz>0</Mean2Hz>", "<Mean5Hz>0</Mean5Hz>", "<Mean10Hz>0</Mean10Hz>", "<Mean20Hz>1</Mean20Hz>", "<Mean40Hz>0</Mean40Hz>",
            "<Mean1Hz>0</Mean1Hz>", "<Mean2Hz>0</Mean2Hz>", "<Mean5Hz>0</Mean5Hz>", "<Mean10Hz>0</Mean10Hz>", "<Mean20Hz>0</Mean20Hz>", "<Mean40Hz>1</Mean40Hz>",
            "<Point2Sec>1</Point2Sec>", "<Point2Sec>4</Point2Sec>", "<Point2Sec>2</Point2Sec>", "<Point2Sec>8</Point2Sec>", "<Point2Sec>16</Point2Sec>", "<Point2Sec>32</Point2Sec>",
            "<Constant1Hz>1</Constant1Hz>", "<Constant1Hz>0</Constant1Hz>", "<Constant1Hz>0</Constant1Hz>", "<Constant1Hz>0</Constant1Hz>", "<Constant1Hz>0</Constant1Hz>", "<Constant1Hz>0</Constant1Hz>",
            "<Constant2Hz>0</Constant2Hz>", "<Constant2Hz>1</Constant2Hz>", "<Constant2Hz>0</Constant2Hz>", "<Constant2Hz>0</Constant2Hz>", "<Constant2Hz>0</Constant2Hz>", "<Constant2Hz>0</Constant2Hz>",
            "<Constant5Hz>0</Constant5Hz>", "<Constant5Hz>0</Constant5Hz>", "<Constant5Hz>1</Constant5Hz>", "<Constant5Hz>0</Constant5Hz>", "<Constant5Hz>0</Constant5Hz>", "<Constant5Hz>0</Constant5Hz>",
            "<Constant10Hz>0</Constant10Hz>", "<Constant10Hz>0</Constant10Hz>", "<Constant10Hz>0</Constant10Hz>", "<Constant10Hz>1</Constant10Hz>", "<Constant10Hz>0</Constant10Hz>", "<Constant10Hz>0</Constant10Hz>",
            "<Constant20Hz>0</Constant20Hz>", "<Constant20Hz>0</Constant20Hz>", "<Constant20Hz>0</Constant20Hz>", "<Constant20Hz>0</Constant20Hz>", "<Constant20Hz>1</Constant20Hz>", "<Constant20Hz>0</Constant20Hz>",
            "<Constant40Hz>0</Constant40Hz>", "<Constant40Hz>0</Constant40Hz>", "<Constant40Hz>0</Constant40Hz>", "<Constant40Hz>0</Constant40Hz>", "<Constant40Hz>0</Constant40Hz>", "<Constant40Hz>1</Constant40Hz>",
            "<Bunched1Hz>1</Bunched1Hz>", "<Bunched1Hz>0</Bunched1Hz>", "<Bunched1Hz>0</Bunched1Hz>", "<Bunched1Hz>0</Bunched1Hz>", "<Bunched1Hz>0</Bunched1Hz>", "<Bunched1Hz>0</Bunched1Hz>",
            "<Bunched2Hz>0</Bunched2Hz>", "<Bunched2Hz>1</Bunched2Hz>", "<Bunched2Hz>0</Bunched2Hz>", "<Bunched2Hz>0</Bunched2Hz>", "<Bunched2Hz>0</Bunched2Hz>", "<Bunched2Hz>0</Bunched2Hz>",
            "<Bunched5Hz>0</Bunched5Hz>", "<Bunched5Hz>0</Bunched5Hz>", "<Bunched5Hz>1</Bunched5Hz>", "<Bunched5Hz>0</Bunched5Hz>", "<Bunched5Hz>0</Bunched5Hz>", "<Bunched5Hz>0</Bunched5Hz>",
            "<Bunched10Hz>0</Bunched10Hz>", "<Bunched10Hz>0</Bunched10Hz>", "<Bunched10Hz>0</Bunched10Hz>", "<Bunched10Hz>1</Bunched10Hz>", "<Bunched10Hz>0</Bunched10Hz>", "<Bunched10Hz>0</Bunched10Hz>",
            "<Bunched20Hz>0</Bunched20Hz>", "<Bunched20Hz>0</Bunched20Hz>", "<Bunched20Hz>0</Bunched20Hz>", "<Bunched20Hz>0</Bunched20Hz>", "<Bunched20Hz>1</Bunched20Hz>", "<Bunched20Hz>0</Bunched20Hz>",
            "<Bunched40Hz>0</Bunched40Hz>", "<Bunched40Hz>0</Bunched40Hz>", "<Bunched40Hz>0</Bunched40Hz>", "<Bunched40Hz>0</Bunched40Hz>", "<Bunched40Hz>0</Bunched40Hz>", "<Bunched40Hz>1</Bunched40Hz>"
        };
        /// <summary>
        /// Replacement tags, matched by index to the array above and applied in index order.
        /// </summary>
        private string[] AAODataRates = {"<Mean1Hz>0</Mean1Hz>", "<Mean2Hz>1</Mean2Hz>", "<Mean5Hz>1</Mean5Hz>", "<Mean10Hz>0</Mean10Hz>", "<Mean20Hz>0</Mean20Hz>", "<Mean40Hz>1</Mean40Hz>",
            "<Mean1Hz>1</Mean1Hz>", "<Mean2Hz>0</Mean2Hz>", "<Mean5Hz>1</Mean5Hz>", "<Mean10Hz>0</Mean10Hz>", "<Mean20Hz>0</Mean20Hz>", "<Mean40Hz>1</Mean40Hz>",
            "<Mean1Hz>1</Mean1Hz>", "<Mean2Hz>1</Mean2Hz>", "<Mean5Hz>0</Mean5Hz>", "<Mean10Hz>0</Mean10Hz>", "<Mean20Hz>0</Mean20Hz>", "<Mean40Hz>1</Mean40Hz>",
            "<Mean1Hz>1</Mean1Hz>", "<Mean2Hz>1</Mean2Hz>", "<Mean5Hz>1</Mean5Hz>", "<Mean10Hz>0</Mean10Hz>", "<Mean20Hz>0</Mean20Hz>", "<Mean40Hz>0</Mean40Hz>",
            "<Mean1Hz>1</Mean1Hz>", "<Mean2Hz>1</Mean2Hz>", "<Mean5Hz>1</Mean5Hz>", "<Mean10Hz>0</Mean10Hz>", "<Mean20Hz>0</Mean20Hz>", "<Mean40Hz>0</Mean40Hz>",
            "<Mean1Hz>1</Mean1Hz>", "<Mean2Hz>1</Mean2Hz>", "<Mean5Hz>1</Mean5Hz>", "<Mean10Hz>0</Mean10Hz>", "<Mean20Hz>0</Mean20Hz>", "<Mean40Hz>1</Mean40Hz>",
            "<Point2Sec>0</Point2Sec>", "<Point2Sec>0</Point2Sec>", "<Point2Sec>0</Point2Sec>", "<Point2Sec>0</Point2Sec>", "<Point2Sec>0</Point2Sec>", "<Point2Sec>0</Point2Sec>",
            "<Constant1Hz>0</Constant1Hz>", "<Constant1Hz>1</Constant1Hz>", "<Constant1Hz>0</Constant1Hz>", "<Constant1Hz>0</Constant1Hz>", "<Constant1Hz>0</Constant1Hz>", "<Constant1Hz>0</Constant1Hz>",
            "<Constant2Hz>0</Constant2Hz>", "<Constant2Hz>1</Constant2Hz>", "<Constant2Hz>0</Constant2Hz>", "<Constant2Hz>0</Constant2Hz>", "<Constant2Hz>0</Constant2Hz>", "<Constant2Hz>0</Constant2Hz>",
            "<Constant5Hz>0</Constant5Hz>", "<Constant5Hz>1</Constant5Hz>", "<Constant5Hz>0</Constant5Hz>", "<Constant5Hz>0</Constant5Hz>", "<Constant5Hz>0</Constant5Hz>", "<Constant5Hz>0</Constant5Hz>",
            "<Constant10Hz>0</Constant10Hz>", "<Constant10Hz>0</Constant10Hz>", "<Constant10Hz>0</Constant10Hz>", "<Constant10Hz>0</Constant10Hz>", "<Constant10Hz>0</Constant10Hz>", "<Constant10Hz>0</Constant10Hz>",
            "<Constant20Hz>0</Constant20Hz>", "<Constant20Hz>0</Constant20Hz>", "<Constant20Hz>0</Constant20Hz>", "<Constant20Hz>0</Constant20Hz>", "<Constant20Hz>0</Constant20Hz>", "<Constant20Hz>0</Constant20Hz>",
            "<Constant40Hz>0</Constant40Hz>", "<Constant40Hz>1</Constant40Hz>", "<Constant40Hz>0</Constant40Hz>", "<Constant40Hz>0</Constant40Hz>", "<Constant40Hz>0</Constant40Hz>", "<Constant40Hz>0</Constant40Hz>",
            "<Bunched1Hz>0</Bunched1Hz>", "<Bunched1Hz>1</Bunched1Hz>", "<Bunched1Hz>0</Bunched1Hz>", "<Bunched1Hz>0</Bunched1Hz>", "<Bunched1Hz>0</Bunched1Hz>", "<Bunched1Hz>0</Bunched1Hz>",
            "<Bunched2Hz>0</Bunched2Hz>", "<Bunched2Hz>1</Bunched2Hz>", "<Bunched2Hz>0</Bunched2Hz>", "<Bunched2Hz>0</Bunched2Hz>", "<Bunched2Hz>0</Bunched2Hz>", "<Bunched2Hz>0</Bunched2Hz>",
            "<Bunched5Hz>0</Bunched5Hz>", "<Bunched5Hz>1</Bunched5Hz>", "<Bunched5Hz>0</Bunched5Hz>", "<Bunched5Hz>0</Bunched5Hz>", "<Bunched5Hz>0</Bunched5Hz>", "<Bunched5Hz>0</Bunched5Hz>",
            "<Bunched10Hz>0</Bunched10Hz>", "<Bunched10Hz>0</Bunched10Hz>", "<Bunched10Hz>0</Bunched10Hz>", "<Bunched10Hz>1</Bunched10Hz>", "<Bunched10Hz>0</Bunched10Hz>", "<Bunched10Hz>0</Bunched10Hz>",
            "<Bunched20Hz>0</Bunched20Hz>", "<Bunched20Hz>0</Bunched20Hz>", "<Bunched20Hz>0</Bunched20Hz>", "<Bunched20Hz>0</Bunched20Hz>", "<Bunched20Hz>0</Bunched20Hz>", "<Bunched20Hz>0</Bunched20Hz>",
            "<Bunched40Hz>0</Bunched40Hz>", "<Bunched40Hz>1</Bunched40Hz>", "<Bunched40Hz>0</Bunched40Hz>", "<Bunched40Hz>0</Bunched40Hz>", "<Bunched40Hz>0</Bunched40Hz>", "<Bunched40Hz>0</Bunched40Hz>"
        };

        /// <summary>
        /// Exposes the current AAO handle; it is empty or null until a Logon succeeds.
        /// </summary>
        public string AAOObjectHandle { get { return AAOHandle; } }

        /// <summary>
        /// Logon overwrites these identity properties. IsPrimaryUser, IsInteractiveUser, Logoff and
        /// InsertBatch read them to decide which connection acts.
        /// </summary>
        public string UserName { get { return userName; } set { userName = value; } }
        public string Password { get { return password; } set { password = value; } }
        public string DomainName { get { return domainName; } set { domainName = value; } }
        public string ComputerName { get { return computerName; } set { computerName = value; } }

		/// <summary>
		/// Gives this connection control by storing its user key as the shared primary key. Logon
		/// calls it only when no run is in progress.
		/// </summary>
		private void SetAsPrimaryUser()
		{
            TraceLog.Write(TraceLevel.Error, String.Format("SetAsPrimaryUser {0}\\{1}", DomainName, UserName), "Logon");
			CurrentPrimaryUserKey = DallenorAAO.GetUserKey(DomainName, UserName);
            TraceLog.Write(TraceLevel.Info, "SetAsPrimaryUser END", "Logon");
		}

        /// <summary>
        /// Tries up to 20 times and sleeps one second after each failure, so a host that is still
        /// starting is given about 20 seconds. Returns -1 when every try throws.
        /// </summary>
        private int GetAAOSecurityMode()
        {
            int secMode = -1;
            for (int i = 0; i < 20; i++)
            {
                try
                {
                    secMode = AAOObject.GetSecurityMode("");
                }
                catch (Exception)
                {
                    Thread.Sleep(1000);
                    continue;
                }
                // The first call that does not throw leaves the loop with its result.
                break;
            }
            return secMode;
        }

        /// <summary>
        /// Keeps repeated logons on the same instance from attaching its handlers to the shared AAO
        /// events more than once.
        /// </summary>
        private bool hostEventsSubscribed = false;

        /// <summary>
        /// Creates the shared instrument and printer clients only if no earlier instance has done
        /// so. The timer delegate is bound here, but the timer itself starts only after a
        /// successful Logon.
        /// </summary>
        public DallenorAAOConnection()
        {
            loggedOnEvent = new ManualResetEvent(false);
            timerDelegate = new TimerCallback(statusTimer_Callback);
            if (system == null)
            {
                system = new InstrumentSystemClient();
                system.Initialize(options);
            }
            if (printer == null)
            {
                printer = new InstrumentSystemClient();
                printer.Initialize(printOptions);
            }
        }

        /// <summary>
        /// Returns true only when AAO hands back a non-empty handle. On success it marks the user
        /// logged on, claims the primary role unless a run is active, wakes any waiting CONNECT
        /// thread, subscribes to host events once, sets the project and starts status polling. Any
        /// failure is traced and reported as false, never thrown.
        /// </summary>
        public bool Logon(string theDomain, string username)
        {
            TraceLog.Write(TraceLevel.Info, "Logon Begin", "Logon");
            bool success = true;
            try
            {
                // Identity is recorded before anything can fail, so IsPrimaryUser and Logoff act
                // for this user even after a failed logon.
                computerName = Environment.MachineName;
                securityMode = GetAAOSecurityMode();
                userName = username;
                domainName = theDomain;
                // The stored password is fetched even in modes that do not send it. An empty
                // result deletes the stored credentials and returns false before any AAO logon is
                // tried.
                password = AAORegManager.GetPass(domainName,userName);

                if (String.IsNullOrEmpty(password))
                {
                    TraceLog.Write(TraceLevel.Warning, "GetPass failed, deleting credentials", "Logon");
                    AAORegManager.DelCred(domainName, userName);
                    return false;
                }

                switch (securityMode)
                {
                    // Mode 2 is the only case in which machine name, user, password and domain are
                    // passed to the AAO logon.
                    case 2:
                        {   
                            TraceLog.Write(TraceLevel.Error, "Mixed Mode", "Logon");
                            try
                            {
                                TraceLog.Write(TraceLevel.Error, "comp: " + computerName + " user: " + userName + " domain: " + domainName, "DallenorAAO");
                                AAOHandle = AAOObject.Logon(computerName, userName, password, domainName, DriverGUID, out userTypes);
                            }
                            catch (Exception e)
                            {
                                TraceLog.WriteException(e, e.Message);
                            }
                            break;
                        }
                    // Every other mode, including -1 from failed retries, logs on with empty
                    // strings and only the driver identifier.
                    default:
                        {
                            try
                            {
                                TraceLog.Write(TraceLevel.Info, "comp: " + computerName + " user: " + userName + " domain: " + domainName, "DallenorAAO");
                                AAOHandle = AAOObject.Logon(string.Empty, string.Empty, string.Empty, string.Empty, driverGUID, out userTypes);
                            }
                            catch (Exception e)
                            {
                                TraceLog.WriteException(e, e.Message);
                            }
                            break;
                        }
                }

                // The handle is the only success test, because exceptions from both logon calls
                // were caught and traced above.
                if (!String.IsNullOrEmpty(AAOHandle))
                {
                    // Records the logon in the registry manager. Logoff's user count and the
                    // start-time owner check rely on this list.
                    AAORegManager.LoggedOn = true;
                    AAORegManager.SetUserLoggedOn(domainName, userName, true);
                    isLoggedOn = true;
                    // While a batch is running, its owner keeps the primary role and this logon
                    // only joins as a listener.
                    if (!IsRunning)
                        SetAsPrimaryUser();
                    if (loggedOnEvent == null)
                        TraceLog.Write(TraceLevel.Info, "loggedOnEvent is null", "ANALYST");
                    // Releases a CONNECT thread that is blocked in WaitForLoggedOn.
                    loggedOnEvent.Set();
                    TraceLog.Write(TraceLevel.Error, "Logon Successful: " + AAOHandle, "ANALYST");
                    // Only a logged-on connection answers the host's events, once however often it
                    // logs on.
                    if (!hostEventsSubscribed)
                    {
                        hostEventsSubscribed = true;
                        AAOObject.AAOEventProjectChange += new AAOEventProjectChangeEventHandler(AAO_AAOEventProjectChange);
                        AAOObject.AAOEventDriverSyncMsg += new AAOEventDriverSyncMsgEventHandler(AAO_AAOEventDriverSyncMsg);
                        AAOObject.AAOEventMethodInfo2 += new AAOEventMethodInfo2EventHandler(AAO_AAOEventMethodInfo2);
                        AAOObject.AAOEventDriverSampleInfo2 += new AAOEventDriverSampleInfo2EventHandler(AAO_AAOEventDriverSampleInfo2);
                        AAOObject.AAOEventSampleChangeStatus += new AAOEventObjectEventHandler(AAO_AAOEventSampleChangeStatus);
                        AAOObject.AAOEventSampleStartTime += new AAOEventObjectEventHandler(AAO_AAOEventSampleStartTime);
                        AAOObject.AAOEventInsertBatch += new AAOEventObjectEventHandler(AAO_AAOEventInsertBatch);
                        AAOObject.AAOEventQueueSnapshot += new AAOEventObjectEventHandler(AAO_AAOEventQueueSnapshot);
                    }

                    // A failure to set the project is traced and does not undo the logon.
                    try
                    {
                        SetAAOProject();
                    }
                    catch (Exception e)
                    {
                        TraceLog.WriteException(e, e.Message);
                    }

                    try
                    {
                        // Sends no method data. If this call throws, the registry monitor below
                        // becomes the way project changes reach SetAAOProject.
                        AAOObject.SendXMLMethodData(AAOHandle, null);
                    }
                    catch(Exception)
                    {
                        try
                        {
                            // Watches the host's last-files registry key for value changes and
                            // re-runs SetAAOProject on each change. Any failure to start it is
                            // ignored.
                            registryMonitor = new RegistryUtils.RegistryMonitor(@"HKEY_CURRENT_USER\Software\PE Sciex\Analyst\Analyst\LastFiles");
                            registryMonitor.RegChanged += new EventHandler(registryMon_RegChanged);
                            registryMonitor.RegChangeNotifyFilter = RegistryUtils.RegChangeNotifyFilter.Value;
                            registryMonitor.Start();
                            Trace.WriteLine("registryMonitor started");
                        }
                        catch (Exception) { }
                    }

                    // Polls the instrument every 2000 ms, starting 2000 ms after logon, through
                    // statusTimer_Callback.
                    statusTimer = new Timer(timerDelegate, null, statusIntervalInMS, statusIntervalInMS);
                }
                else
                {
                    // A null or empty handle counts as a failed logon even though no exception was
                    // thrown.
                    TraceLog.Write(TraceLevel.Error, String.Format("AAOHandle == string.Empty"), "Logon");
                    success = false;
                }
            }

            catch (Exception e)
            {
                TraceLog.WriteException(e, e.Message);
                success = false;
            }

            TraceLog.Write(TraceLevel.Error, String.Format("Logon returning {0}", success), "Logon");
            return success;
        }
   

		/// <summary>
		/// Leaves isConnected set while another user is still recorded as logged on, so the host
		/// connection survives one user leaving. Resetting the event makes a later CONNECT wait for
		/// the next Logon.
		/// </summary>
		public void Logoff()
		{
            TraceLog.Write(TraceLevel.Info, "Logoff", TraceLog.ServerCategory);
            if (isConnected && AAORegManager.UsersLoggedOn.Count <= 1)
            {
                isConnected = false;
            }
            if (isLoggedOn)
            {
                isLoggedOn = false;
                loggedOnEvent.Reset();
            }
			// Clears the registry flag even when this instance never logged on.
			AAORegManager.SetUserLoggedOn(DomainName, UserName, false);
		}

        /// <summary>
        /// Runs on its own thread for each CONNECT message and blocks until Logon sets the event.
        /// The handshake is skipped once any instance has connected, because the flag it checks is
        /// static.
        /// </summary>
        private void WaitForLoggedOn()
        {
            WaitHandle[] waitHandles = { loggedOnEvent };
            // Waits without a timeout, so this thread stays alive until a Logon succeeds.
            WaitHandle.WaitAll(waitHandles, Timeout.Infinite, true);
            if (!isConnected)
            {                
                // The handshake order is CONNECT sync, then a Ready brief status, then the fixed
                // detailed-status bytes.
                AAOObject.SendSync(AAOHandle, AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_CONNECT, 0);
                SendState(SystemState.Ready);
                ASCIIEncoding enc = new ASCIIEncoding();
                byte[] status = enc.GetBytes(detailedStatusXml);
                AAOObject.SendDetailedStatus(AAOHandle, status);
            }

            TraceLog.Write(TraceLevel.Error, "CONNECT", TraceLog.ServerCategory);
            // Set after the handshake whether or not this call performed it, so every later
            // CONNECT skips the handshake.
            isConnected = true;

            String debugString = "AAO_ENUM_DRIVERSYNCMSG_CONNECT isLoggedOn = " + (isLoggedOn ? "true" : "false");

            Trace.WriteLine(debugString);
            TraceLog.Write(TraceLevel.Info, debugString, TraceLog.ServerCategory);
        }
        
        /// <summary>
        /// Private wrapper over _currentState. Simulate mode and the abort path set it, and
        /// SendState reports it.
        /// </summary>
        private SystemState currentState
        {
            get { return _currentState; }
            set { _currentState = value; }
        }

        /// <summary>
        /// True when this connection's domain and user produce the same key as the shared primary
        /// key. Handlers use it so only one connection drives the instrument.
        /// </summary>
        private bool IsPrimaryUser
        {
            get { return CurrentPrimaryUserKey == DallenorAAO.GetUserKey(DomainName, UserName); }
        }

        private bool IsInteractiveUser
        {
            // Compares both user and domain with the registry's interactive user. The
            // project-change handler checks only the user name.
            get { return (UserName == AAORegManager.UserName && DomainName == AAORegManager.Domain); }
        }

        /// <summary>
        /// Runs on a thread-pool thread every 2 seconds. Only the primary connection polls the
        /// instrument, handles an aborting state and reports status to the host.
        /// </summary>
        private void statusTimer_Callback(Object input)
        {
            if (!IsPrimaryUser)
                return;

            // fake running
            if (DallenorAAO.Simulate && IsConnected && currentState == SystemState.Running)
            {
                DateTime now = DateTime.Now;
                // In simulate mode a fake run ends once the Seconds value of the elapsed time
                // exceeds 30; the state becomes Ready and DISCONNECT is sent.
                if ((now - runStartTime).Seconds > 30)
                {
                    currentState = SystemState.Ready;
                    AAOObject.SendSync(AAOHandle, AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_DISCONNECT, 0);
                }
            }

            if (isLoggedOn || isConnected)
            {
                if (system != null)
                {
                    int percentComplete = 0;
                    // In simulate mode the state set by the sync handlers is reported unchanged.
                    // Otherwise GetState overwrites it from the instrument.
                    if (!DallenorAAO.Simulate) 
                    {
                        system.GetState(out _currentState, out percentComplete);
                    }

                    // An instrument that reports Aborting is stopped and its sample list ended on
                    // every tick while that state lasts. Errors are only traced.
                    if (currentState == SystemState.Aborting)
                    {
                        try
                        {
                            system.Stop();
                            system.EndSampleList();
                        }
                        catch (Exception e)
                        {
                            TraceLog.WriteException(e, "Error in End Sample List: ");
                        }
                    }
                    // Status is sent on every tick, even when the state has not changed, so the
                    // host keeps receiving a current value.
                    SendState(currentState);
                }
            }

        }

        /// <summary>
        /// Maps an instrument state to an AAO brief status. States without a case send nothing, and
        /// any AAO error is traced and swallowed.
        /// </summary>
        private void SendState(SystemState state)
        {
            if (isConnected || isLoggedOn)
            {
                try
                {
                    // Only the trace is gated on a change; the status itself is sent every time.
                    if (state != lastState)
                    {
                       TraceLog.Write(TraceLevel.Info, "Send State: " + Enum.GetName(typeof(SystemState), state), "DallenorAAO");
                       lastState = state;
                    }
                    
                    switch (state)
                    {
                        case SystemState.NA:
                            AAOObject.SendBriefStatus(AAOHandle, AAO_ENUM_DEVSTATUS.AAO_ENUM_DEVSTATUS_ERROR, AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_READYSTANDBY);
                            break;
                        case SystemState.Aborting:
                            AAOObject.SendBriefStatus(AAOHandle, AAO_ENUM_DEVSTATUS.AAO_ENUM_DEVSTATUS_READY, AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_UNKNOWN);
                            break;
                        case SystemState.Ready:
                            // A Ready instrument whose collection thread is still draining data is
                            // reported as running, so the host does not end acquisition early.
                            if (dataThread != null && dataThread.IsAlive)
                                AAOObject.SendBriefStatus(AAOHandle, AAO_ENUM_DEVSTATUS.AAO_ENUM_DEVSTATUS_ERROR, AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_RUNNING);
                            else
                                AAOObject.SendBriefStatus(AAOHandle, AAO_ENUM_DEVSTATUS.AAO_ENUM_DEVSTATUS_ERROR, AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_READYINTRANSITION);
                            break;
                        case SystemState.Initializing:
                            AAOObject.SendBriefStatus(AAOHandle, AAO_ENUM_DEVSTATUS.AAO_ENUM_DEVSTATUS_ERROR, AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_EQUILIBRATING);
                            break;
                        case SystemState.Running:
                            AAOObject.SendBriefStatus( AAOHandle, AAO_ENUM_DEVSTATUS.AAO_ENUM_DEVSTATUS_ERROR, AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_RUNNING);
                            break;
                    }
                }

                catch (Exception e)
                {
                    TraceLog.WriteException(e, "AAO SendState");
                }
            }
        }



        /// <summary>
        /// Acts only when this connection's user name equals the registry's interactive user name;
        /// the domain is not compared.
        /// </summary>
        private void AAO_AAOEventProjectChange(string projectName)
        {
            if (UserName != AAORegManager.UserName)
                return;
            Trace.WriteLine("Project changed from AAO_AAOEventProjectChange");
            SetAAOProject();
        }

        /// <summary>
        /// Handles every driver sync message from the host. CONNECT starts a WaitForLoggedOn thread
        /// in every subscribed instance. After that, only the logged-on primary connection acts on
        /// a message, and the handling time is traced for all messages that reach the end.
        /// </summary>
        private void AAO_AAOEventDriverSyncMsg(AAO_ENUM_DRIVERSYNCMSG msg, object param)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            if(msg == AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_CONNECT)
            {
                // Started before the primary-user check, so non-primary and not-yet-logged-on
                // connections also wait for their own Logon.
                Thread thread = new Thread(new ThreadStart(WaitForLoggedOn));
                thread.Start();
            }

            // Non-primary connections return here, after starting the CONNECT thread but before
            // any instrument action, and trace no duration.
            if (!IsPrimaryUser)
            {
                TraceLog.Write(TraceLevel.Info, "AAO_ENUM_DRIVERSYNCMSG_CONNECT: Not Primary User", TraceLog.ServerCategory);
                return;
            }

            if (isLoggedOn)
            {
                switch (msg)
                {
                    //Driver will perform to following functions when receiving message
                    case AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_CONNECT:
                        break;
                    // PRERUN loads the current method into the instrument, reports ready and
                    // equilibrating to the host, and marks a run as in progress. A setup failure
                    // is only traced, so READY is still sent.
                    case AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_PRERUN:
                        TraceLog.Write(TraceLevel.Error, "PRERUN", TraceLog.ServerCategory);                        
                        try
                        {
                            system.SetupMethod(this.currentMethodXML);
                        }
                        catch (Exception e)
                        {
                            TraceLog.WriteException(e, "Error in SetupMethod: ");
                        }
                        AAOObject.SendSync(AAOHandle, AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_READY, 0);
                        AAOObject.SendBriefStatus(AAOHandle, AAO_ENUM_DEVSTATUS.AAO_ENUM_DEVSTATUS_ERROR, AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_EQUILIBRATING);
                        // Simulate mode has no instrument to poll, so the state is set here for
                        // the timer to report.
                        if (DallenorAAO.Simulate) currentState = SystemState.Initializing;
                        IsRunning = true;
                        break;
                    // INJECT picks the next injection, updates the plate setup, logs the method
                    // print-out and starts the run. The collection thread starts only when the run
                    // call did not throw.
                    case AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_INJECT:
                        TraceLog.Write(TraceLevel.Error, "INJECT", TraceLog.ServerCategory);
                        if (!receivedSampleInfo2) TraceLog.Write(TraceLevel.Error, "Did not receive SampleInfo2 event", TraceLog.ServerCategory);
                        // Must run before LogSampleInfo, which prints the injection volume that
                        // this call stores.
                        string batchInfo = SetInjectionParameters();
                        TraceLog.Write(TraceLevel.Error, batchInfo, TraceLog.ServerCategory);
                        LogSampleInfo(currentMethodXML);
                        TraceLog.Write(TraceLevel.Info, "Post LogSampleInfo", TraceLog.ServerCategory);
                        try
                        {
                            if (DallenorAAO.Simulate)
                            {
                                AAOObject.SendSync(AAOHandle, AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_INJECT, 0); // tell the method it can send the inject info
                                currentState = SystemState.Running;
                                runStartTime = DateTime.Now;
                            }
                            else
                            {
                                // An empty stored user name is replaced by the process's
                                // environment user for the sample list.
                                string userN = userName;
                                if (userN == string.Empty)
                                    userN = System.Environment.UserName;
                                // The sample list is opened under the current batch name before
                                // Run. An ABORT or the collection thread later ends it.
                                system.StartSampleList(currentBatch, userN, "Analyst");
                                TraceLog.Write(TraceLevel.Info, "Pre Run", TraceLog.ServerCategory);
                                system.Run(currentMethodXML, batchInfo);
                                TraceLog.Write(TraceLevel.Info, "Post Run", TraceLog.ServerCategory);
                            }
                            // Cleared only after a successful start, so the next INJECT can tell
                            // whether new batch data arrived.
                            receivedSampleInfo2 = false;
                        }
                        catch (Exception e)
                        {
                            TraceLog.WriteException(e, "Error Run Method: ");
                            // The LC did not start the run, so there is no data to collect.
                            break;
                        }
                        // collect data
                        isAborted = false;
                        // isAborted is cleared first, because the new thread stops as soon as it
                        // sees the flag set.
                        dataThread = new Thread(new ThreadStart(collectData));
                        dataThread.Start();
                        break;
                    // RUN only acknowledges the host and reports running; the instrument run
                    // itself was started by INJECT.
                    case AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_RUN:
                        TraceLog.Write(TraceLevel.Error, "RUN", TraceLog.ServerCategory);
                        AAOObject.SendSync(AAOHandle, AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_READY, 0);
                        AAOObject.SendBriefStatus(AAOHandle, AAO_ENUM_DEVSTATUS.AAO_ENUM_DEVSTATUS_ERROR, AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_RUNNING);
                        IsRunning = true;
                        break;
                    // ABORT sets isAborted for the collection thread, ends the sample list and
                    // stops the instrument, then sends DISCONNECT. A failure to stop is traced and
                    // does not block the DISCONNECT.
                    case AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_ABORT:
                        currentState = SystemState.Ready;
                        TraceLog.Write(TraceLevel.Error, "ABORT", TraceLog.ServerCategory);
                        isAborted = true;
                        try
                        {
                            system.EndSampleList();
                            system.Stop();
                        }
                        catch (Exception e)
                        {
                            TraceLog.WriteException(e, "Error in Abort, could not stop system: ");
                        }
                        AAOObject.SendSync(AAOHandle, AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_DISCONNECT, 0);
                        IsRunning = false;
                        break;
                    case AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_PEAKDETECTED:
                        break;
                    // POSTRUN and DISCONNECT only clear the run flag; the collection thread
                    // finishes on its own.
                    case AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_POSTRUN:
                        TraceLog.Write(TraceLevel.Error, "POSTRUN", TraceLog.ServerCategory);
                        IsRunning = false;
                        break;
                    case AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_DISCONNECT:
                        IsRunning = false;
                        break;
                    // OFF switches the flow and the lamp off. Errors are traced only.
                    case AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_OFF:
                        TraceLog.Write(TraceLevel.Error, "OFF", TraceLog.ServerCategory);
                        try
                        {
                            system.FlowRate(false);
                            system.SetLamp(false);
                        }

                        catch (Exception e)
                        {
                            TraceLog.WriteException(e);
                        }
                        break;
                    // TERMINATE stops the registry monitor and the status timer, then logs this
                    // connection off and clears the run flag.
                    case AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_TERMINATE:
                        TraceLog.Write(TraceLevel.Error, "DISCONNECT", TraceLog.ServerCategory);

                        try
                        {
                            if (registryMonitor != null && registryMonitor.IsMonitoring)
                                registryMonitor.Stop();
                        }
                        catch (Exception) { }
                        Trace.WriteLine("registryMonitor stopped");
                        // Disables further ticks without disposing the timer.
                        statusTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        Logoff();
                        IsRunning = false;
                        break;
                }
            }

            stopWatch.Stop();

            // The duration is logged in whole seconds by integer division, so 1499 ms is logged as
            // 1.
            TraceLog.Write(TraceLevel.Info, String.Format("Duration={0}, MSG={1}", stopWatch.ElapsedMilliseconds / 1000, Enum.GetName(typeof(AAO_ENUM_DRIVERSYNCMSG), msg)), TraceLog.ServerCategory);
        }

        private string SetInjectionParameters()
        {
            // sets system's plate setup (including ordering of plate templates)
            // uses the plates alphabetically (loads them from disk)
            // returns batch info string

            AnalystInjection inj = new AnalystInjection();
            // Stays null when the chosen injection is the last in the list, in which case the run
            // information holds one injection.
            AnalystInjection nextInj = null;
            
            // Takes the first entry not yet injected and marks it injected, so repeated INJECT
            // events move forward through the batch. If every entry is already injected, inj stays
            // a newly constructed AnalystInjection.
            for ( int i = 0; i < injectionList.Count; i++ )
            {
                AnalystInjection temp = (AnalystInjection) injectionList[i];

                if (!temp.Injected)
                {
                    if (i > 0) // sometimes analyst fires two inject events
                    {
                        string md = String.Format("Using injectionList[{0}]", i);
                        TraceLog.Write(TraceLevel.Error, md, TraceLog.ServerCategory);
                    }
                    inj = temp;
                    inj.Injected = true;
                    currentInjectionVolume = inj.Volume;
                    // The following entry is included as a second injection in the run
                    // information.
                    if (i + 1 < injectionList.Count)
                        nextInj = (AnalystInjection) injectionList[i + 1];
                    break;
                }
            }
            // get the plate setup
            XmlDocument setupXml = new XmlDocument();
            // The instrument's current plate setup is edited as XML and written back only when it
            // changes.
            setupXml.LoadXml(system.PlateSetup);
            // Looks up the plate at the injection's position. For example, position 2 gives
            // /PlateSetup/Plates/Plate[Position=2].
            XmlNode plate = setupXml.SelectSingleNode("/PlateSetup/Plates/Plate[Position=" + inj.PlatePosition + "]");
            // load up the new plate
            XmlDocument plateXml = new XmlDocument();
            // The plate definition file is named after the plate code and is read from the Plates
            // folder under the instruments directory.
            plateXml.Load(DallenorSettings.InstrumentsDirectory + "\\Plates\\" + inj.PlateCode + ".plate");
            if ( plate == null ) // insert the plate - no current definition exists
            {
                // The loaded plate's root gets the injection's position, is imported into the
                // setup document and is appended as a new plate.
                plate = plateXml.DocumentElement;
                plate["Position"].InnerText = inj.PlatePosition;
                XmlNode imported = setupXml.ImportNode(plate, true);
                XmlNode plates = setupXml.SelectSingleNode("/PlateSetup/Plates");
                plates.AppendChild(imported); // append the plate 
                system.PlateSetup = setupXml.OuterXml;
            }
            else if ( plate["PlateDef"]["Name"].InnerText == inj.PlateCode )
            {
                // The same plate code is already at this position, so the setup is left as it is
                // and not written back.
                TraceLog.Write(TraceLevel.Error, "Plates Match: " + inj.PlatePosition, TraceLog.ServerCategory);
            }
            else
            {
                // A different plate at this position has its content replaced by the file's
                // definition, and its position is set again because the replacement overwrote it.
                plate.InnerXml = plateXml.DocumentElement.InnerXml;
                plate["Position"].InnerText = inj.PlatePosition;
                system.PlateSetup = setupXml.OuterXml;
            }
            // Location is written as position:well. For example, plate position 2 and location 5
            // give "2:5".
            string thePlateWell = string.Format("{0}:{1}", inj.PlatePosition, inj.Location);
            if (nextInj != null)
            {
                string nextPlateWell = string.Format("{0}:{1}", nextInj.PlatePosition, nextInj.Location);
                // Volumes use one decimal, so 10 becomes 10.0. The second Injection element
                // describes the next sample in the batch.
                return "<RunInformation><Injection><Volume>" + inj.Volume.ToString("F1") + "</Volume><Location>" + thePlateWell + "</Location></Injection>" +
                    "<Injection><Volume>" + nextInj.Volume.ToString("F1") + "</Volume><Location>" + nextPlateWell + "</Location></Injection></RunInformation>";
            }
            else
            {
                return "<RunInformation><Injection><Volume>" + inj.Volume.ToString("F1") + "</Volume><Location>" + thePlateWell + "</Location></Injection></RunInformation>";
            }
        }

        /// <summary>
        /// Stores the method the host will run and its runtime, for the primary connection only. An
        /// empty file name means the method comes as ASCII bytes in hiddenMethodData; otherwise the
        /// method file is read from disk and its data-rate tags are rewritten.
        /// </summary>
        private void AAO_AAOEventMethodInfo2(String methodFilename, object methodData, object hiddenMethodData)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            if (!IsPrimaryUser)
            {
                TraceLog.Write(TraceLevel.Info, "AAO_AAOEventMethodInfo2: Not Primary User", TraceLog.ServerCategory);
                return;
            }
            if (isLoggedOn || isConnected)
            {

                XmlDocument fileXML = new XmlDocument();
                if (methodFilename == string.Empty)
                {
                    // Bytes from the host are used as they are, without data-rate rewriting.
                    currentMethodXML = System.Text.Encoding.ASCII.GetString((byte[])hiddenMethodData);
                    fileXML.LoadXml(currentMethodXML);
                }
                else if (File.Exists(methodFilename))
                {
                    fileXML.Load(methodFilename);
                    currentMethodXML = fileXML.OuterXml;
                    // Only currentMethodXML is rewritten; fileXML keeps the file's original text,
                    // which is used only to read RunTime.
                    ChangeDataRates(ref currentMethodXML, nonAAODataRates, AAODataRates);
                }
                XmlElement topLevel = fileXML.DocumentElement;

                // RunTime is read as a float from the method's root element and later sizes each
                // DataChannel.
                currentRuntime = Convert.ToSingle(topLevel["RunTime"].InnerText);

                Debug.WriteLine("string.empty ? " + (currentMethodXML == String.Empty).ToString());
            }
            stopWatch.Stop();
            TraceLog.Write(TraceLevel.Info, String.Format("Duration={0}, MSG={1}", stopWatch.ElapsedMilliseconds / 1000, "AAO_AAOEventMethodInfo2"), TraceLog.ServerCategory);
        }



        /// <summary>
        /// Rebuilds the shared injection list from the batch object for the primary connection. A
        /// CLOSEALL flag leaves the list as it is.
        /// </summary>
        private void AAO_AAOEventDriverSampleInfo2(object pAAOBatch, AAO_ENUM_BATCHFLAG batchFlag)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            if (!IsPrimaryUser)
            {
                TraceLog.Write(TraceLevel.Info, "AAO_AAOEventDriverSampleInfo2: Not Primary User", TraceLog.ServerCategory);
                return;
            }
            // Recorded even when this connection is not logged on, so INJECT does not trace a
            // missing event.
            receivedSampleInfo2 = true;
            TraceLog.Write(TraceLevel.Error, "Received AAO_AAOEventDriverSampleInfo2 event", TraceLog.ServerCategory);
            if (isLoggedOn)
            {
                if (batchFlag != AAO_ENUM_BATCHFLAG.AAO_ENUM_BATCHFLAG_CLOSEALL)
                {
                    // The same COM object is cast to three batch interfaces to read samples, sets
                    // and batch totals.
                    AAOBatchLib.IAAO_BatchSampleObj sampleObj = (AAOBatchLib.IAAO_BatchSampleObj)pAAOBatch;
                    AAOBatchLib.IAAO_BatchSetObj setObj = (AAOBatchLib.IAAO_BatchSetObj)pAAOBatch;
                    AAOBatchLib.IAAO_BatchObj opAAOBatch = (AAOBatchLib.IAAO_BatchObj)pAAOBatch;
                    // Only new or modified batches set lastRunningSample, which makes the
                    // collection thread end the sample list after the run.
                    if (batchFlag == AAO_ENUM_BATCHFLAG.AAO_ENUM_BATCHFLAG_BATCHNEW ||
                        batchFlag == AAO_ENUM_BATCHFLAG.AAO_ENUM_BATCHFLAG_MODIFY)
                    {
                        lastRunningSample = true;
                        // A one-sample batch marks its sample as the last one, which
                        // SampleChangeStatus uses to log off. It is not cleared here.
                        if (opAAOBatch.TotalNumSamples == 1) lastSample = true;
                    }
                    else
                    {
                        lastRunningSample = false;
                    }
                    int numSamps = opAAOBatch.TotalNumSamples;
                    currentBatch = opAAOBatch.BatchName; // only true if batchFlag is BATCHNEW or MODIFY, not other stuff coming through here

                    
                    // The list is replaced on every event, so injected flags from earlier events
                    // are lost.
                    injectionList.Clear();

                    for (int i = 0; i < numSamps; i++)
                    {
                        int sampleIndex = i + 1; // plateCode and plateNumber are still zero indexed.
                        try
                        {
                            // The first argument to each getter is fixed at 1. A sample whose
                            // fields cannot be read is skipped and traced, so the list can be
                            // shorter than TotalNumSamples.
                            injectionList.Add(new AnalystInjection(sampleObj.get_SamplePosition(1, sampleIndex), sampleObj.get_InjectionVolume(1, sampleIndex), 
                                sampleObj.get_PlateCode(1, sampleIndex), sampleObj.get_PlatePosition(1, sampleIndex)));
                        }
                        catch (Exception)
                        {
                            string error = string.Format("Error getting index {0} for injectionList", sampleIndex);
                            TraceLog.Write(TraceLevel.Error, error, TraceLog.ServerCategory);
                        }
                    }
                }
            }
            stopWatch.Stop();
            TraceLog.Write(TraceLevel.Info, String.Format("Duration={0}, MSG={1}", stopWatch.ElapsedMilliseconds / 1000, "AAO_AAOEventDriverSampleInfo2"), TraceLog.ServerCategory);
        }

        /// <summary>
        /// For non-interactive connections, logs off after the last sample of a one-sample batch
        /// finishes, fails or ends unknown. A connection whose shared state is still Running stays
        /// logged on.
        /// </summary>
        private void AAO_AAOEventSampleChangeStatus(object pdispChangeStatus)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            // The interactive user's connection is never logged off by this handler.
            if (IsInteractiveUser)
            {
                TraceLog.Write(TraceLevel.Info, "AAO_AAOEventSampleChangeStatus: IsInteractiveUser", TraceLog.ServerCategory);
                return;
            }
            if (lastSample)
            {
                SampleStatusServerLib.ChangeStatus changeStatus = (SampleStatusServerLib.ChangeStatus)pdispChangeStatus;
                if (changeStatus.SampleStatus == SampleStatusServerLib.SAMPLE_STATUS.IAP_SAMPLE_SUCCESS_STATUS ||
                            changeStatus.SampleStatus == SampleStatusServerLib.SAMPLE_STATUS.IAP_SAMPLE_FAILURE_STATUS ||
                            changeStatus.SampleStatus == SampleStatusServerLib.SAMPLE_STATUS.IAP_SAMPLE_UNKNOWN_STATUS)
                {
                    if (currentState != SystemState.Running)
                        Logoff();
                }
            }
            stopWatch.Stop();
            TraceLog.Write(TraceLevel.Info, String.Format("Duration={0}, MSG={1}", stopWatch.ElapsedMilliseconds / 1000, "AAO_AAOEventSampleChangeStatus"), TraceLog.ServerCategory);
        }

        /// <summary>
        /// On a sample start, lets the interactive connection hand the primary role to the user who
        /// inserted that sample's batch, then signals sampleStart on the primary connection.
        /// </summary>
        private void AAO_AAOEventSampleStartTime(object pdispSampleStartTime)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            if (IsInteractiveUser)
            {
                TraceLog.Write(TraceLevel.Info, "AAO_AAOEventSampleStartTime: IsInteractiveUser", TraceLog.ServerCategory);
                SampleStatusServerLib.SampleStartTime startTime = (SampleStatusServerLib.SampleStartTime)pdispSampleStartTime;
                // Switches the primary key only when the sample has a recorded owner, that owner
                // is not already primary, and the owner is still logged on in the registry.
                if (batchOwners.ContainsKey(startTime.SampleID)
                    && CurrentPrimaryUserKey != batchOwners[startTime.SampleID]
                    && AAORegManager.UsersLoggedOn.Contains(batchOwners[startTime.SampleID]))
                    CurrentPrimaryUserKey = batchOwners[startTime.SampleID];
                if (IsPrimaryUser)
                {
                    TraceLog.Write(TraceLevel.Info, "AAO_AAOEventSampleStartTime: IsPrimaryUser", TraceLog.ServerCategory);
                    sampleStart.Set();
                }
            }
            else if (IsPrimaryUser)
            {
                // Non-interactive connections signal only when they are already primary; they
                // never change the owner.
                TraceLog.Write(TraceLevel.Info, "AAO_AAOEventSampleStartTime: IsPrimaryUser", TraceLog.ServerCategory);
                sampleStart.Set();
            }
            stopWatch.Stop();
            TraceLog.Write(TraceLevel.Info, String.Format("Duration={0}, MSG={1}", stopWatch.ElapsedMilliseconds / 1000, "AAO_AAOEventSampleStartTime"), TraceLog.ServerCategory);
        }

        /// <summary>
        /// Only the interactive connection records batch owners. Each sample in the inserted batch
        /// is tied to this connection's user key.
        /// </summary>
        private void AAO_AAOEventInsertBatch(object pdispInsertBatch)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            if (!IsInteractiveUser)
            {
                TraceLog.Write(TraceLevel.Info, "AAO_AAOEventInsertBatch: IsInteractiveUser", TraceLog.ServerCategory);
                return;
            }

            SampleStatusServerLib.BatchInfo batch = (SampleStatusServerLib.BatchInfo)pdispInsertBatch;
            // The first insert of a sample ID wins; a later batch with the same ID keeps the
            // original owner.
            foreach (SampleStatusServerLib.SampleInfo si in batch)
            {
                if (!batchOwners.ContainsKey(si.UniqueSampleID))
                    batchOwners.Add(si.UniqueSampleID, DallenorAAO.GetUserKey(DomainName, UserName));
            }
            // A newly inserted batch clears the one-sample flag until the next sample-info event
            // sets it again.
            lastSample = false;
            stopWatch.Stop();
            TraceLog.Write(TraceLevel.Info, String.Format("Duration={0}, MSG={1}", stopWatch.ElapsedMilliseconds / 1000, "AAO_AAOEventInsertBatch"), TraceLog.ServerCategory);
        }

        /// <summary>
        /// Reads each batch's owner from the queue snapshot without storing it, then traces the
        /// handler's duration.
        /// </summary>
        private void AAO_AAOEventQueueSnapshot(object pdispQueueSnapshot)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            SampleStatusServerLib.QueueSnapshot batches = (SampleStatusServerLib.QueueSnapshot)pdispQueueSnapshot;
            foreach (SampleStatusServerLib.BatchInfo batch in batches)
            {
                string owner = batch.OwnerName;
            }
            stopWatch.Stop();
            TraceLog.Write(TraceLevel.Info, String.Format("Duration={0}, MSG={1}", stopWatch.ElapsedMilliseconds / 1000, "AAO_AAOEventQueueSnapshot"), TraceLog.ServerCategory);
        }

        /// <summary>
        /// Fired by the registry monitor when the host's last-files key changes. It reloads the
        /// project the same way the project-change event does.
        /// </summary>
        private void registryMon_RegChanged(object sender, EventArgs e)
        {
            Trace.WriteLine("Project changed in Registry");
            SetAAOProject();
        }

        /// <summary>
        /// Reads the host's current project name and root through the AAO object and sets them as
        /// the AAO project for this handle.
        /// </summary>
        private void SetAAOProject()
        {
            currentProjectName = AAOObject.GetAnalystProject(AAOHandle, out currentProjectRoot);
            AAOObject.SetAAOProject(AAOHandle, currentProjectRoot, currentProjectName);
        }

        /// <summary>
        /// Collection thread started by INJECT. It builds channels from the method, waits until the
        /// instrument runs, then repeatedly pulls bytes for every channel and logs 3D spectra and
        /// merged 2D points to AAO. It ends when the run is over and no whole block remains, or
        /// when an abort is seen.
        /// </summary>
        private void collectData()
        {
            byte[] channelData;
            List<DataChannel> channels = new List<DataChannel>();
            int num2DChannels = 0;
            string channelsXml = string.Empty;
            
            try
            {
                channelsXml = system.GetChannels(currentMethodXML);
            }
            catch (Exception e)
            {
                // Without a channel list nothing can be collected, so the thread ends without
                // sending DISCONNECT.
                TraceLog.WriteException(e, "dataThread could not GetChannels");
                return;
            }

            XmlDocument channelXML = new XmlDocument();
            channelXML.LoadXml(channelsXml);
            XmlElement root = channelXML.DocumentElement;
            XmlNodeList chanelNodeList = root.ChildNodes;
            // Each child of the channel list becomes one DataChannel sized by the method runtime.
            // The 2D channels are counted for the merged ADC buffer.
            foreach (XmlNode node in chanelNodeList)
            {
                DataChannel newChannel = new DataChannel(node, currentRuntime);
                if (newChannel.DataFormat == DataChannel.InstrDataType.InstrData_2D_Uniform)
                {
                    num2DChannels++;
                }
                channels.Add(newChannel);
            }
            SystemState state;
            int statePercentComplete = 0;
            bool[] initializedChannels = new bool[channels.Count];
            int num2DXpoints = 0;
            if (channels.Count != 0)
            {
                // Initial merged-buffer size. For example, 3 2D channels with a sampling interval
                // of 10 give 30 points; it is recomputed once a 2D header is parsed.
                num2DXpoints = (num2DChannels * channels[0].XSamplingInterval);  // each channel will have same x sampling interval
            }
            // Merge2DChannels and FillInterpolatedBuffer may replace this placeholder with buffers
            // of their own size.
            double[] outBuffer = new double[1];
            Int64 totalpointsLeftToCopy;

            string[] channel_Names = new string[channels.Count];
            string[] channel_Y_Units = new string[channels.Count];
            string[] channel_Descriptions = new string[channels.Count];

            string[] ADC_Names = new string[num2DChannels];
            string[] ADC_Y_Units = new string[num2DChannels];
            string[] ADC_Descriptions = new string[num2DChannels];

            int countPDA = 0;
            int countADC = 0;
            // Sorts channels into 3D name arrays and 2D name arrays. The 2D names, units and
            // descriptions are what LogExtADCData receives, in channel order.
            for (int i = 0; countPDA + countADC < channels.Count; i++)
            {
                if (channels[i].DataFormat == DataChannel.InstrDataType.InstrData_3D_Uniform)
                {
                    channel_Names[countPDA] = channels[i].DisplayName;
                    channel_Y_Units[countPDA] = channels[i].YUnits;
                    channel_Descriptions[countPDA] = channels[i].Description;
                    countPDA++;
                }
                else if (channels[i].DataFormat == DataChannel.InstrDataType.InstrData_2D_Uniform)
                {
                    ADC_Names[countADC] = channels[i].DisplayName;
                    ADC_Y_Units[countADC] = channels[i].YUnits;
                    ADC_Descriptions[countADC] = channels[i].Description;                    
                    countADC++;
                }
                initializedChannels[i] = false;
            }
            // Before the run starts, the instrument is polled every 250 ms. An aborting state or
            // the abort flag ends the thread here without a DISCONNECT.
            while (true)
            {
                Thread.Sleep(250);
                system.GetState(out state, out statePercentComplete);
                if (state == SystemState.Aborting || isAborted)
                    return;
                if (state == SystemState.Running)
                {
                    // The host is told the injection happened only once the instrument itself
                    // reports Running.
                    AAOObject.SendSync(AAOHandle, AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_INJECT, 0);
                    AAOObject.SendBriefStatus(AAOHandle, AAO_ENUM_DEVSTATUS.AAO_ENUM_DEVSTATUS_ERROR, AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_RUNNING);
                    // Stays 0 and is passed unchanged to every LogExtDADData call.
                    int numLoggedExt2DDADSpectra = 0; // DONT REMOVE
                    int numBytesValue;
                    while (true)
                    {
                        // Polls every 5 ms. The state read here decides, after all channels are
                        // read, whether the run is over.
                        System.Threading.Thread.Sleep(5);

                        system.GetState(out state, out statePercentComplete);
                        for (int j = 0; j < channels.Count; j++)
                        {
                            // Every channel is read on every pass, and the new bytes are appended
                            // to that channel's buffer before any parsing.
                            system.GetData(channels[j].ChannelID, out numBytesValue, out channelData);
                            // channelData is the new thing we just got (bytes)
                            channels[j].AppendData(channelData, numBytesValue);
                            // If Channel not Initialized
                            // Try and parse the header
                            // if you can, then mark as initialized
                            if (!initializedChannels[j])
                            {
                                // A channel counts as initialized only after its header parses.
                                // Until then its bytes only accumulate.
                                if (channels[j].ParseHeader())
                                {
                                    initializedChannels[j] = true;
                                    if (channels[j].DataFormat == DataChannel.InstrDataType.InstrData_2D_Uniform)
                                    {
                                        // The parsed header sets the real sampling interval, so
                                        // the merged size is recomputed from this channel times
                                        // the 2D channel count.
                                        num2DXpoints = (channels[j].XSamplingInterval * num2DChannels);
                                    }
                                }
                                // Else Initialized, Parse The Data
                            }
                            else if (channels[j].DataFormat != DataChannel.InstrDataType.InstrData_2D_Uniform)
                            {
                                if (channels[j].DataFormat == DataChannel.InstrDataType.InstrData_3D_Uniform)
                                {
                                    // Initialized 3D channels are interpolated and logged per
                                    // channel. A buffer of wavelengths times sampling interval
                                    // points is logged only when that many are ready.
                                    channels[j].InterpolateData();
                                    totalpointsLeftToCopy = (channels[j].AAOSignalDataWavelengths.Length * channels[j].XSamplingInterval);
                                    if (channels[j].FillInterpolatedBuffer((int)totalpointsLeftToCopy, ref outBuffer))
                                    {
                                        try // log the data here
                                        {
                                            AAOObject.LogExtDADData(AAOHandle, numLoggedExt2DDADSpectra, (float)channels[j].InterpolatedSpectralStart,
                                  (float)channels[j].AAOSpectralStop, channels[j].AAOSpectralStep, (float)channels[j].XSamplingInterval, channels[j].AAONumSignals,
                                  channels[j].AAOSignalDataWavelengths, channels[j].XSamplingInterval, outBuffer); // WHOLE POINT OF THIS
                                        }
                                        catch (Exception e)
                                        {
                                            TraceLog.WriteException(e, "Could not Log DAD data.");
                                        }
                                    }
                                }
                            }
                        }
                        // 2D data is merged and logged only after every channel, including 3D
                        // ones, has a parsed header.
                        if (AllTrue(initializedChannels))
                        {
                            // The merge fails without reading when any 2D channel has fewer points
                            // than one sampling interval. The interval of the first channel is
                            // passed as the rate.
                            if (channels.Count != 0 && Merge2DChannels(channels, num2DXpoints, ref outBuffer))
                            {
                                try
                                {
                                    AAOObject.LogExtADCData(AAOHandle, num2DChannels, (float)channels[0].XSamplingInterval, ADC_Names, ADC_Y_Units, ADC_Descriptions,
                                        channels[0].XSamplingInterval, outBuffer);  // what we came here for
                                }
                                catch (Exception e)
                                {
                                    TraceLog.WriteException(e, "Could not Log ADC data.");
                                }
                            }
                        }

                        // Counts the whole blocks still buffered. A 2D channel with 7 points and
                        // an interval of 5 adds 1, and a 3D channel adds points divided by
                        // wavelengths times interval.
                        totalpointsLeftToCopy = 0;
                        foreach (DataChannel d in channels)
                        {
                            if (d.DataFormat == DataChannel.InstrDataType.InstrData_2D_Uniform)
                            {
                                totalpointsLeftToCopy = totalpointsLeftToCopy + (d.PointsToRead2D() / d.XSamplingInterval);
                            }
                            else if (d.AAOSignalDataWavelengths != null)
                            {
                                // A 3D channel whose wavelengths are not known yet adds nothing.
                                totalpointsLeftToCopy = totalpointsLeftToCopy + (d.PointsToRead3D() / (d.AAOSignalDataWavelengths.Length * d.XSamplingInterval));
                            }
                        }
                        bool ReadMoreData = totalpointsLeftToCopy > 0;
                        // With no channels there is never anything to read, so the loop ends as
                        // soon as the run stops.
                        if (channels.Count == 0)
                        {
                            ReadMoreData = false;
                        }
                        if (state != SystemState.Running && !ReadMoreData) // means we're Post Run and we've finished logging the amount of data we've seen so far.
                        {
                            break;
                        }
                        // An abort seen mid-run ends the thread after DISCONNECT and a
                        // ready-in-transition status, ending the sample list because isAborted is
                        // set.
                        if (isAborted)
                        {
                            AAOObject.SendSync(AAOHandle, AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_DISCONNECT, 0);
                            AAOObject.SendBriefStatus(AAOHandle, AAO_ENUM_DEVSTATUS.AAO_ENUM_DEVSTATUS_ERROR, AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_READYINTRANSITION);
                            try
                            {
                                // The sample list is closed when the last batch event was a new or
                                // modified batch, or after an abort; after other batch events a
                                // running batch stays open between injections.
                                if (lastRunningSample || isAborted)
                                    system.EndSampleList();
                            }
                            catch (Exception e)
                            {
                                TraceLog.WriteException(e, "Error in End Sample List: ");
                            }
                            TraceLog.Write(TraceLevel.Error, "Done collecting data", "ANALYST");
                            return;
                        }

                    }

                    // Normal end of a run: the host is told the device disconnected and is ready
                    // in transition.
                    AAOObject.SendSync(AAOHandle, AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_DISCONNECT, 0);
                    AAOObject.SendBriefStatus(AAOHandle, AAO_ENUM_DEVSTATUS.AAO_ENUM_DEVSTATUS_ERROR, AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_READYINTRANSITION);

                    try
                    {
                        // After a normal run the sample list is ended only when the last batch
                        // event was a new or modified batch. Otherwise it stays open for the next
                        // injection.
                        if (lastRunningSample || isAborted)
                            system.EndSampleList();
                    }
                    catch (Exception e)
                    {
                        TraceLog.WriteException(e, "Error in End Sample List: ");
                    }

                    TraceLog.Write(TraceLevel.Error, "Done collecting data", "ANALYST");

                    break;
                }
            }
        }


        /// <summary>
        /// Returns true for an empty array, which is why the caller also checks the channel count
        /// before merging.
        /// </summary>
        private bool AllTrue(bool[] inArray)
        {
            foreach (bool nextElement in inArray)
            {
                if (!nextElement)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Interleaves one point from each 2D channel per round into a new buffer of numPoints
        /// values. With 2 channels A and B and 4 points, the order is A, B, A, B. Returns false
        /// without reading when any 2D channel holds fewer points than its sampling interval.
        /// </summary>
        private bool Merge2DChannels(List<DataChannel> list, int numPoints, ref double[] outBuffer)
        {
            bool enoughPoints = true;
            // A new buffer is assigned even when the method then returns false.
            outBuffer = new double[numPoints];
            foreach (DataChannel dp in list)
            {
                if (dp.DataFormat == DataChannel.InstrDataType.InstrData_2D_Uniform && dp.PointsToRead2D() < dp.XSamplingInterval)
                {
                    enoughPoints = false;
                    break;
                }
            }
            if (!enoughPoints)
            {
                return false;
            }
            int aaoBufferIndex = 0;
            // The round ends only after every 2D channel has given one point, so numPoints is
            // expected to be a multiple of the 2D channel count.
            while (aaoBufferIndex < numPoints)
            {
                foreach (DataChannel dp in list)
                {
                    if (dp.DataFormat == DataChannel.InstrDataType.InstrData_2D_Uniform)
                    {
                        outBuffer[aaoBufferIndex] = dp.ReadPoint();
                        aaoBufferIndex++;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Applies each old-to-new pair over the whole text in index order, so a later pair can
        /// rewrite what an earlier pair produced. For example, "&lt;Mean1Hz&gt;1&lt;/Mean1Hz&gt;"
        /// becomes "&lt;Mean1Hz&gt;0&lt;/Mean1Hz&gt;" at entry 0 and
        /// "&lt;Mean1Hz&gt;1&lt;/Mean1Hz&gt;" again at entry 6. The result depends on the whole
        /// sequence, not on one pair.
        /// </summary>
        private void ChangeDataRates(ref string methodXmlIn, string[] oldDataRates, string[] newDataRates)
        {
            for (int i = 0; i < oldDataRates.Length; i++)
                methodXmlIn = methodXmlIn.Replace(oldDataRates[i], newDataRates[i]);
        }

        /// <summary>
        /// Logs the method print-out prefixed with the injection volume as AAO application info. An
        /// empty method logs nothing.
        /// </summary>
        private void LogSampleInfo(string methodXml)
        {
            XmlDocument fileXML = new XmlDocument();

            if (methodXml != string.Empty)
            {
				// For a volume of 10 the prefix is ",Injection Volume:10.0 uL,,".
				string tempBeforePrintContent = @",Injection Volume:" + this.currentInjectionVolume.ToString("F1") + @" uL,,";
                // The method is parsed first, so malformed XML throws before anything is printed
                // or logged.
                fileXML.LoadXml(methodXml);
				// The text print-out has its CRLF line breaks turned into commas, so the log entry
				// is one comma-separated line.
				string printOut = printer.PrintMethod(methodXml, PrintFormat.OPF_TEXT);
				printOut = printOut.Replace("\r\n", ",");
                printOut = tempBeforePrintContent + printOut;
                // Logged with index 0 under this connection's handle.
                AAOObject.LogExtAppInfo(AAOHandle, 0, printOut);
            }
        }

        #endregion Logon/Logoff
    }
}
