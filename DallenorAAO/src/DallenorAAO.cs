/*
 * Runs as a Windows service that acts on custom commands sent through the service controller,
 * keeping one connection object per domain and user in a static dictionary. OnStart starts
 * tracing, ensures the settings key exists, clears the logged-on users list and stores the domain
 * cache through AAORegManager. OnCustomCommand clears the error flag, checks status or logs on for
 * the domain and user read from AAORegManager, then sets the return command key. The controller
 * side polls until that key is synced with the send key. Dictionary keys are built as
 * "domain__user".
 */
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Talrelor.DALLENOR
{
    public class DallenorAAO : ServiceBase
    {
        # region Private Members

        # endregion Private Members

        # region Constants
        
        public const string driverGUID = "{3305D9CB-DC54-4F36-84FC-045B4679258A}";

        # endregion Constants

        # region Public Members

        public static bool Simulate
        {
            get
            {
                return _Simulate;
            }
            set
            {
                _Simulate = value;
            }
        }
        public static Dictionary<string, DallenorAAOConnection> AACObjects = new Dictionary<string, DallenorAAOConnection>();

        # endregion

        private static bool _Simulate = false;
        /// <summary>
        /// Returns the value names under the Winlogon DomainCache key with the machine name added
        /// last; if the key is absent, the array holds only the machine name.
        /// </summary>
        private static String[] GetDomainCache()
        {
            List<string> l = new List<string>();
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon\DomainCache"))
            {
                if (key != null)
                {
                    l.AddRange(key.GetValueNames());
                }
            }
            l.Add(Environment.MachineName);
            return l.ToArray();
        }
        # region Public Methods

        /// <summary>
        /// For domain "CORP" and user "ann" this gives "CORP__ann". Logoff and setStatus build the
        /// same format inline, so the three must stay in step.
        /// </summary>
        public static string GetUserKey(string domain, string username)
        {
            return string.Format("{0}__{1}", domain, username);
        }
        public DallenorAAO()
        {
            DallenorAAOConnection.GetSecurityMode();
            ServiceName = AAOServiceControl.AAO_SERVICE_NAME;
        }

        /// <summary>
        /// An existing entry is reused: if it is logged on, true is returned without a new logon. A
        /// new connection is added to the dictionary only when its Logon succeeds, so a failed
        /// first logon leaves no entry.
        /// </summary>
        public bool Logon(string domain, string username)
        {
            DallenorAAOConnection.GetSecurityMode();
            
            string key = GetUserKey(domain, username);
            
            DallenorAAOConnection aac;
            if (AACObjects.ContainsKey(key))
            {
                aac = AACObjects[key];

                if (aac.IsLoggedOn)
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Logon returning true, already loggedOn", "Logon");
                    return true;
                }
                else return aac.Logon(domain, username);
            }
            else
            {
                DallenorAAOConnection aacNew = new DallenorAAOConnection();
                if (aacNew.Logon(domain, username))
                {
                    AACObjects.Add(key, aacNew);
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Logon returning true after aac.Logon", "Logon");
                    return true;
                }
                else
                {
                    TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Logon returning false", "Logon");
                    return false;
                }
            }
        }

        /// <summary>
        /// An unknown key does nothing. The entry stays in the dictionary after logoff, so a later
        /// Logon for the same user reuses it.
        /// </summary>
        public void Logoff(string domain, string username)
        {
            string key = String.Format("{0}__{1}", domain, username);
            if (AACObjects.ContainsKey(key))
                AACObjects[key].Logoff();
        }

        # endregion Public Methods

        # region Protected Methods

        protected override void OnCustomCommand(int command)
        {
            SvcCmd svcCmd = (SvcCmd)command;

            // reset any previous errors in the service
            AAORegManager.IsError = false;

            switch (svcCmd)
            {
                case SvcCmd.SET_STATUS:
                    setStatus();
                    break;
                // PromptForWindowsLogon is handled exactly like LOGON.
                case SvcCmd.PromptForWindowsLogon:
                case SvcCmd.LOGON:
                    if (!Logon(AAORegManager.Domain, AAORegManager.UserName))
                    {
                        TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Logon failed, AAORegManager.IsError = true", "Logon");
                        AAORegManager.IsError = true;
                        AAORegManager.ErrorText = "Unable to logon.  Make sure username and password are correct.";
                    }
                    break;
                // LOGOFF takes no action here apart from setting the return key below.
                case SvcCmd.LOGOFF:
                    break;
            }

            // Runs after every command, including values not in the switch, so a caller polling
            // CmdKeysSynced sees completion. The error flag and text are set before this, so they
            // are in place once the keys sync.
            AAORegManager.SetReturnCmdKey();

            base.OnCustomCommand(command);
        }

        protected override void OnStart(string[] args)
        {
            // initialize catches and traces its own exceptions, so the domain cache is still
            // written even if tracing or key creation fails.
            initialize();
            initializeRegistry();
            base.OnStart(args);
        }

        protected override void OnStop()
        {
            base.OnStop();
        }
        # endregion Protected Methods

        # region Private Methods

        private void initialize()
        {
            try
            {
                // The Debug setting stops here so a debugger can attach during service start.
                if (AAORegManager.Debug)
                {
                    System.Diagnostics.Debugger.Break();
                }
                
                Utilities.DemandLoad();
                
                TraceLog.Initialize("AnalystServer.txt", false);
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Initialize TraceLog", "ANALYST");
                
                // the settings key that the installation creates
                Microsoft.Win32.Registry.LocalMachine.CreateSubKey(DallenorSettings.REG_PATH).Close();

                // clear any users logged-on
                AAORegManager.UsersLoggedOn = new List<string>();
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e, e.Message);
            }
        }

        public void initializeRegistry()
        {
	        AAORegManager.DomainCache = GetDomainCache();
        }

        /// <summary>
        /// Reports LoggedOn as false when no connection exists for the domain and user currently in
        /// the registry.
        /// </summary>
        private void setStatus()
        {
            string key = string.Format("{0}__{1}", AAORegManager.Domain, AAORegManager.UserName);

            if (AACObjects.ContainsKey(key))
                AAORegManager.LoggedOn = AACObjects[key].IsLoggedOn;
            else AAORegManager.LoggedOn = false;
        }

        # endregion Private Methods
    }
}
