/*
 * Starts the method editor. Main reads the command-line switches, and the constructor logs on to
 * the analyst access object. The editor form is shown only if the logon dialog was not cancelled.
 * The constructed instance is thrown away, so its results reach Main through the static AAO,
 * AAOHandle and isCanceled fields, which is why construction must come before Main reads them.
 * Under security mode 2 the constructor first tries credentials stored by AAORegManager, then
 * repeats a logon dialog until a handle comes back or the user cancels; any other mode makes a
 * single logon attempt.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Talrelor.DALLENOR;
using AAOLib;
using Microsoft.Win32;
using System.Threading;

namespace Talrelor.DALLENOR
{
    public class DallenorMethodEditor
    {
        // Parameters used to open the INSTConfig Controlled Method Editor

        private static AnalystAccessObjectClass AAO;   // We have to query the connection here, as we don't control the launching of the InstConfig method editor

        /// <summary>
        /// Logon handle returned by AAO.Logon and passed to the editor form. It stays empty while
        /// every attempt fails, and the retry loop tests for exactly that.
        /// </summary>
        static string AAOHandle = string.Empty;
        // The method editor component has to be registered with the server so it can call methods on the server
        // GUID must match whats in the registry ((HKLM)SOFTWARE\Talrelor\Dallenor\1.0\AAO\InstrumentDrivers)
        public static string editorGUID = "{B32E5DCF-4BF0-407F-A453-983D78638ACC}";
        public static string driverGUID = "{3305D9CB-DC54-4F36-84FC-045B4679258A}";
        /// <summary>
        /// Set only when the logon dialog is cancelled, which makes Main exit without showing the
        /// editor. It is static because Main reads it after the throwaway instance is built.
        /// </summary>
        private static bool isCanceled = false;

        /// <summary>
        /// Security mode read from GetSecurityMode; it is -1 until that call succeeds.
        /// </summary>
        private int secMode = -1;
        /// <summary>
        /// The credential fields start empty and are filled only on the mode 2 path, so the
        /// else-branch logon sends an empty user, password and domain with only the machine name
        /// set.
        /// </summary>
        private string userName = string.Empty;
        private string password = string.Empty;
        private string domainName = string.Empty;
        private string computerName = string.Empty;
        private string userTypes = string.Empty;

        private ManualResetEvent currentlyLoggingOnEvent;

        [STAThread]
        static public void Main(string[] args)
        {
            bool clearCredentials = false;
            bool debuggerBreak = false;

            // Matching ignores case and works by substring, so /ClearCredentials or -DEBUGGERBREAK
            // both count. An argument containing forcedisplay is skipped even if it also contains
            // another switch name.
            foreach (string arg in args)
            {
                if (!arg.ToLower().Contains("forcedisplay"))
                {
                    if (arg.ToLower().Contains("clearcredentials"))
                    {
                        clearCredentials = true;
                    }
                    else if (arg.ToLower().Contains("debuggerbreak"))
                    {
                        debuggerBreak = true;
                    }
                }
            }

            if (debuggerBreak == true)
            {
                System.Diagnostics.Debugger.Break();
            }

            // Runs before the constructor, which is the step that reads stored credentials from
            // AAORegManager.
            if (clearCredentials)
            {
                AAORegManager.ClearCredentials();
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The constructor carries out the whole logon, and the instance itself is not kept.
            new DallenorMethodEditor();
 
            // The form opens whenever the dialog was not cancelled, including when AAOHandle is
            // still empty.
            if (!isCanceled)
            {
                Application.Run(new EditorForm2(AAO, AAOHandle));
            }
        }


        public DallenorMethodEditor()
        {
            currentlyLoggingOnEvent = new ManualResetEvent(false);
            currentlyLoggingOnEvent.Reset();

            try
            {
                // get the local domain name, retrieve all domain names, and get the last logged user from cache

                RegistryKey dallenorKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon\\DomainCache");

                String localDomain = Environment.UserDomainName;
                String lastUser = AAORegManager.UserName;
                computerName = Environment.MachineName;

                // A one-slot fallback that receives the machine name when the DomainCache key is
                // absent.
                string[] dallenorDomains = { string.Empty };

                if (dallenorKey != null)
                {
                    string[] valueNames = dallenorKey.GetValueNames();

                    // One extra slot puts the machine name after the cached domain names, so value
                    // names A and B give {A, B, computerName}.
                    dallenorDomains = new string[valueNames.Length + 1];
                    valueNames.CopyTo(dallenorDomains, 0);
                    dallenorDomains[valueNames.Length] = computerName;
                    dallenorKey.Close();

                }
                else
                {
                    dallenorDomains[0] = computerName;
                }

                AAO = new AnalystAccessObjectClass();

                // 0 - disabled security
                // 1 - limited access security mode (applied only to non-admin users)
                // 2 - strict access security (all user including users from administrators group must pass authentication on application startup)
                secMode = AAO.GetSecurityMode("");

                // Only mode 2 prompts for credentials. Modes 0, 1 and any other value fall through
                // to the single attempt in the else branch.
                if (secMode == 2)
                {
                    // get credentials from the registry
                    if (AAORegManager.IsLastUserCurrentUser)
                    {
                        userName = AAORegManager.UserName;
                        domainName = AAORegManager.Domain;
                        // The password is looked up by the stored domain and user pair, so both
                        // must be read first.
                        password = AAORegManager.GetPass(domainName, userName);

                        try
                        {
                            TraceLog.Write(TraceLevel.Error, "comp: " + computerName + " user: " + userName + " domain: " + domainName, "DallenorAAO");
                            AAOHandle = AAO.Logon(computerName, userName, password, domainName, editorGUID, out userTypes);
                        }
                        catch (Exception ex)
                        {
                            TraceLog.WriteException(ex, ex.Message);
                            // After a failure AAOHandle keeps its empty value, which sends control
                            // into the dialog loop below.
                            MessageBox.Show("Please retry with a valid Username/Password/Domain Name.", "Logon Failed", MessageBoxButtons.OK);
                        }
                    }

                    // handle logon failure
                    if (String.IsNullOrEmpty(AAOHandle))
                    {
                        // Reached when the last stored user is not the current user, or when the
                        // stored-credential logon failed or returned an empty handle.
                        LogonFormIM logon = new LogonFormIM();

                        // The dialog receives this instance. Its write-only properties are the
                        // only members here that change the credential fields the retry uses.
                        logon.SetParent(this);

                        // Offers the cached domains plus the machine name, and also passes the
                        // current Windows domain and the last stored user name.
                        logon.setDomains(dallenorDomains, localDomain, lastUser);

                        // Repeats until Logon returns a non-empty handle or the user cancels. Each
                        // failed attempt shows a message and then reopens the dialog.
                        while (AAOHandle == string.Empty && !isCanceled)
                        {
                            logon.ShowDialog();

                            if (logon.DialogResult == DialogResult.Cancel)
                            {
                                isCanceled = true;
                            }
                            else
                            {
                                try
                                {
                                    TraceLog.Write(TraceLevel.Error, "from cache, comp: " + computerName + " user: " + userName + " domain: " + domainName, "DallenorAAO");
                                    AAOHandle = AAO.Logon(computerName, userName, password, domainName, editorGUID, out userTypes);
                                }
                                catch (Exception ex)
                                {
                                    TraceLog.WriteException(ex, ex.Message);
                                    MessageBox.Show("Please retry with a valid Username/Password/Domain Name.", "Logon Failed", MessageBoxButtons.OK);
                                }
                            }
                        }
                    }
                }
                else
                {
                    try
                    {
                        TraceLog.Write(TraceLevel.Info, "comp: " + computerName + " user: " + userName + " domain: " + domainName, "DallenorAAO");
                        // Exceptions here are only traced, with no message to the user, and
                        // isCanceled stays false.
                        AAOHandle = AAO.Logon(computerName, userName, password, domainName, editorGUID, out userTypes);
                    }
                    catch (Exception ex)
                    {
                        TraceLog.WriteException(ex, ex.Message);
                    }
                }
            }
            catch (Exception e)
            {
                // Any earlier failure, such as in registry access or creating AAO, is traced and
                // swallowed, and Main still goes on to open the form.
                TraceLog.WriteException(e, e.Message);
            }
        }

        /// <summary>
        /// Write-only setters let outside code supply the values that the next Logon call uses;
        /// there are no getters.
        /// </summary>
        public string UserName
        {
            set
            {
                userName = value;
            }
        }
        public string Password
        {
            set
            {
                password = value;
            }
        }
        public string DomainName
        {
            set
            {
                domainName = value;
            }
        }
        public string ComputerName
        {
            set
            {
                computerName = value;
            }
        }
    }
}
