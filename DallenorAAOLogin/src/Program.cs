/*
 * Decides at startup whether the logon form must appear, and shows it only when needed. A named
 * mutex stops a second copy from running, and command-line flags adjust behaviour. A chain of
 * checks on the service state, the security mode and the stored logon state then sets a single
 * proceed flag. Several branches first ask the service to prompt for a Windows logon, and skip the
 * form if a user is logged on afterwards.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using Talrelor.DALLENOR;

namespace DallenorAAOLogin
{
    static class Program
    {
        public static string guid = "{238d1da9-038e-45fb-bd54-a63dfece3dc0}";
        /// <summary>
        /// Named, so every process opening "LogonForm2" shares it; only the copy that owns it gets
        /// past Main's opening check.
        /// </summary>
        static Mutex oneInstance = new Mutex(false, "LogonForm2");

        [STAThread]
        static void Main(string[] args)
        {
            // Zero timeout: never waits for another copy. If the owning process died without
            // releasing, WaitOne throws AbandonedMutexException, and this copy then owns it.
            try
            {
                // Returning here skips the ReleaseMutex at the end, so only a copy that owns the
                // mutex reaches that release.
                if (!oneInstance.WaitOne(0, true))
                    return;
            }
            catch (AbandonedMutexException)
            {
            }

            TraceLog.Initialize("AAOLogin.txt", false);

            bool forceDisplay = false;
            bool clearCredentials = false;
            bool debuggerBreak = false;

            // Matching is by lowercase substring, so "/ForceDisplay" and "-forcedisplay" both
            // count. An argument holding two flag names sets only the first one tested:
            // "forcedisplay,clearcredentials" sets only forceDisplay.
            foreach (string arg in args)
            {
                if (arg.ToLower().Contains("forcedisplay"))
                {
                    forceDisplay = true;
                }
                else if (arg.ToLower().Contains("clearcredentials"))
                {
                    clearCredentials = true;
                }
                else if (arg.ToLower().Contains("debuggerbreak"))
                {
                    debuggerBreak = true;
                }
            }

            if (debuggerBreak)
            {
                Debugger.Break();
            }

            if (clearCredentials)
            {
                // This runs before the logon checks below, so those checks see the cleared state.
                AAORegManager.ClearCredentials();
            }


            {
                bool proceed = true;

                AAORegManager.UserName = Environment.UserName;
                AAORegManager.Domain = Environment.UserDomainName;

				int currentSecurityMode = DallenorAAOConnection.GetSecurityMode();


                // The order of this chain matters. The service must be running and responding
                // before any command is sent, and the security mode test comes before every
                // forceDisplay test.
                if (!AAOServiceControl.IsRunning)
                {
                    MessageBox.Show("Dallenor AAO Service is not running.");
                    proceed = false;
                }
                else if (!AAOServiceControl.GetIsResponding())
                {
					MessageBox.Show("Dallenor AAO Service is not responding, please reboot the computer.");
                    proceed = false;
                }
                else if (currentSecurityMode != 1)
                {
                    TraceLog.Write(TraceLevel.Error, "Not Mixed mode", "Login");

                    // In any security mode other than 1, forcedisplay plays no part; the form appears
                    // only if the service command fails or no user ends up logged on.
                    if (AAOServiceControl.SendCommand(SvcCmd.PromptForWindowsLogon, 60) && AAORegManager.LoggedOn)
					{
						proceed = false;
					}
                }
                else if (!forceDisplay && AAORegManager.LoggedOnAsCurrentWindowsUser)
                {
                    TraceLog.Write(TraceLevel.Error, "!forceDisplay && AAORegManager.LoggedOnAsCurrentWindowsUser", "Login");

					proceed = false;
				}
				else if (!forceDisplay && AAORegManager.LoggedOn)
                {
                    TraceLog.Write(TraceLevel.Error, "!forceDisplay && AAORegManager.LoggedOn", "Login");

					AAOServiceControl.GetIsResponding();

					// The prompt is tried twice, first with a timeout of 30 and then 60. The form
					// is shown only if neither attempt leaves a user logged on.
					if (AAOServiceControl.SendCommand(SvcCmd.PromptForWindowsLogon, 30) && AAORegManager.LoggedOn)
					{
                        TraceLog.Write(TraceLevel.Error, "1st SendCommand", "Login");

                        proceed = false;
                    }
                    else if (AAOServiceControl.SendCommand(SvcCmd.PromptForWindowsLogon, 60) && AAORegManager.LoggedOn)
					{
                        TraceLog.Write(TraceLevel.Error, "2nd SendCommand", "Login");

                        proceed = false;
					}
                    else
                    {
                        TraceLog.Write(TraceLevel.Error, "Lets just stay as the previous user for now", "Login");

                        proceed = true;
                    }
                }
                else if (!forceDisplay && AAORegManager.IsLastUserCurrentUser)
                {
                    TraceLog.Write(TraceLevel.Error, "!forceDisplay && AAORegManager.IsLastUserCurrentUser", "Login");

                    AAOServiceControl.GetIsResponding();

                    // Unlike the branch above, there is no final else. If both attempts fail,
                    // proceed keeps its initial true and the form is shown.
                    if (AAOServiceControl.SendCommand(SvcCmd.PromptForWindowsLogon, 30) && AAORegManager.LoggedOn)
                    {
                        TraceLog.Write(TraceLevel.Error, "1st SendCommand", "Login");

                        proceed = false;
                    }
                    else if (AAOServiceControl.SendCommand(SvcCmd.PromptForWindowsLogon, 60) && AAORegManager.LoggedOn)
                    {
                        TraceLog.Write(TraceLevel.Error, "2nd SendCommand", "Login");

                        proceed = false;
                    }
                }
                else
                {
                    TraceLog.Write(TraceLevel.Error, "main else...", "Login");

                    proceed = true;
                }

                if (proceed)
                {
                    // Visual styles must be enabled before any window is created, so these calls
                    // come before Application.Run.
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new LogonForm2());
                }

                // Reached only after the form closes or is skipped, so the mutex is held for the
                // whole run.
                oneInstance.ReleaseMutex();
            }
        }
    }
}
