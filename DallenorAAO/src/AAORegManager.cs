/*
 * Keeps service settings as string values under one HKEY_LOCAL_MACHINE key that LogonForm2 reads
 * and writes: the user and domain names, a send/return command key pair, error flags and text, a
 * domain cache and a comma-separated list of logged-on users. Every property reads or writes the
 * registry on each access through GetStringValue and SetStringValue, which accept a
 * backslash-separated subkey path in the value name and create missing keys before writing.
 * Credentials go under the SerializedObjects subkey as three chained entries per domain and user,
 * each encrypted with EncDec and named from the random number that keys the entry before it;
 * AddCred writes the chain, GetPass walks it and DelCred removes it. Registry failures in these
 * helpers come back as empty strings or null, or are only traced.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;

namespace Talrelor.DALLENOR
{
    public class AAORegManager
    {
        # region Registry Path and Key Constants

        /// <summary>
        /// Root of every value this class touches; relative paths passed to GetStringValue and
        /// SetStringValue are appended to it after a backslash.
        /// </summary>
        public const string SERVICE_REG_PATH    = @"SOFTWARE\Talrelor\Instruments\ACQ-AAO\ServiceSettings";

        /// <summary>
        /// Multipliers that name the credential entries: an entry's value name is one of these
        /// times a random seed from 1000 to 9999, so dividing the name by the multiplier gives back
        /// the seed that is also its decryption key. The largest possible name, 104723 × 9999 =
        /// 1,047,125,277, stays below int.MaxValue, so int.Parse of a name does not overflow.
        /// </summary>
        const int DNUM = 104723;
        const int UNUM = 102259;
        const int PNUM = 103801;

        #endregion Registry Path and Key Constants

        # region Public Methods

        #region user_pass

        /// <summary>
        /// Stored as plain registry strings and empty when unset; LoggedOnAsCurrentWindowsUser
        /// compares these with the Windows account.
        /// </summary>
        public static string UserName
        {
            get { return GetStringValue("UserName"); }
            set { SetStringValue("UserName", value); }
        }

        public static string Domain
        {
            get { return GetStringValue("Domain"); }
            set { SetStringValue("Domain", value); }
        }
        /// <summary>
        /// Writes three SerializedObjects entries chained by random seeds. Trace with DS = 1500, US
        /// = 2000, PS = 3000: the domain entry is named 104723 × 1500 = 157084500 and holds
        /// "2000___domain" encrypted with key "1500"; the user entry is named 102259 × 2000 =
        /// 204518000 and holds "3000___username" encrypted with "2000"; the password entry is named
        /// 103801 × 3000 = 311403000 and holds a random number, "___" and the password, encrypted
        /// with "3000".
        /// </summary>
        public static void AddCred(string domain, string username, string password)
        {
            string value;
            // An existing pair for the same domain and user is deleted first so GetPass finds only
            // the new chain; DelCred also removes that user from UsersLoggedOn.
            if (!string.IsNullOrEmpty(GetPass(domain, username)))
            {
                DelCred(domain, username);
            }
            // Seeds are drawn from 1000 to 9999 because the upper bound of Next is exclusive.
            Random rand = new Random();
            int DS = rand.Next(1000, 10000);
            int dName = DNUM * DS;
            int US = rand.Next(1000, 10000);
            value = US.ToString() + "___" + domain;
            SetStringValue("SerializedObjects\\" + dName.ToString(), EncDec.Encrypt(value, DS.ToString()));
            int uName = UNUM * US;
            int PS = rand.Next(1000, 10000);
            value = PS.ToString() + "___" + username;
            SetStringValue("SerializedObjects\\" + uName.ToString(), EncDec.Encrypt(value, US.ToString()));
            int pValue = PNUM * PS;
            // The leading random number in the password entry is not read back; GetPass keeps only
            // the text after the first "___".
            value = rand.Next(1000, 10000).ToString() + "___" + password;
            SetStringValue("SerializedObjects\\" + pValue.ToString(), EncDec.Encrypt(value, PS.ToString()));
        }
        /// <summary>
        /// Returns the stored password for domain and username, or null when the SerializedObjects
        /// key is missing, no chain matches, or any step throws. It tries every name divisible by
        /// 104723 as a domain entry, divides it to get the key, decrypts, and follows the seed
        /// before "___" to the user entry and then on to the password entry. Matching uses
        /// EndsWith, so it is case-sensitive.
        /// </summary>
        public static string GetPass(string domain, string username)
        {
            try
            {
                using (RegistryKey serialized = Registry.LocalMachine.OpenSubKey(SERVICE_REG_PATH + "\\SerializedObjects"))
                {
                    if (serialized == null)
                    {
                        return null;
                    }
                    // The names are read once: on Mono, closing the key again in GetStringValue
                    // invalidates this handle.
                    string[] names = serialized.GetValueNames();
                    string[] keys = getMatchedKeys(DNUM, names);


                    // The first matching chain wins; when a domain entry matches but its user
                    // entry does not, the loop moves on to the next domain entry.
                    foreach (string dn in keys)
                    {
                        // Names come from getMatchedKeys, so they parse and divide exactly; e.g.
                        // 157084500 / 104723 = 1500, the key that entry was encrypted with.
                        int DS = int.Parse(dn) / DNUM;
                        string dv = EncDec.Decrypt(GetStringValue(@"SerializedObjects\" + dn), DS.ToString());
                        if (dv.EndsWith("___" + domain))
                        {
                            // The text before the first "___" is the next entry's seed, here
                            // "2000", used both to find the user entry and as its decryption key.
                            string un = dv.Substring(0, dv.IndexOf("___"));
                            int US = -1;
                            if (int.TryParse(un, out US))
                            {
                                string unk = getMatchedKey(UNUM, US, names);
                                string unv = EncDec.Decrypt(GetStringValue(@"SerializedObjects\" + unk), un);
                                if (unv.EndsWith("___" + username))
                                {
                                    string pn = unv.Substring(0, unv.IndexOf("___"));
                                    int PS = -1;
                                    if (int.TryParse(pn, out PS))
                                    {
                                        string pk = getMatchedKey(PNUM, PS, names);
                                        string pv = EncDec.Decrypt(GetStringValue(@"SerializedObjects\" + pk), pn);
                                        // Skips the random prefix and the separator; a password
                                        // that itself contains "___" is kept whole, since only the
                                        // first separator is used.
                                        return pv.Substring(pv.IndexOf("___") + 3);
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Deletes the three entries of every matching chain, walking them as GetPass does, then
        /// removes the user from UsersLoggedOn. If anything throws, all SerializedObjects values
        /// for every user are deleted instead. When the subkey is missing, the early return also
        /// skips the UsersLoggedOn update.
        /// </summary>
        public static void DelCred(string domain, string username)
        {
            try
            {
                using (RegistryKey serialized = Registry.LocalMachine.OpenSubKey(SERVICE_REG_PATH + @"\SerializedObjects", true))
                {
                    if (serialized == null)
                    {
                        return;
                    }
                    // Unlike GetPass, value names are read again before each lookup below; the
                    // deletes happen only after all three names are found, password entry first.
                    string[] keys = getMatchedKeys(DNUM, serialized.GetValueNames());

                    foreach (string dn in keys)
                    {
                        int DS = int.Parse(dn) / DNUM;
                        string dv = EncDec.Decrypt(GetStringValue(@"SerializedObjects\" + dn), DS.ToString());
                        if (dv.EndsWith("___" + domain))
                        {
                            string un = dv.Substring(0, dv.IndexOf("___"));
                            int US = -1;
                            if (int.TryParse(un, out US))
                            {
                                string unk = getMatchedKey(UNUM, US, serialized.GetValueNames());
                                string unv = EncDec.Decrypt(GetStringValue(@"SerializedObjects\" + unk), un);
                                if (unv.EndsWith("___" + username))
                                {
                                    string pn = unv.Substring(0, unv.IndexOf("___"));
                                    int PS = -1;
                                    if (int.TryParse(pn, out PS))
                                    {
                                        string pk = getMatchedKey(PNUM, PS, serialized.GetValueNames());
                                        serialized.DeleteValue(pk);
                                        serialized.DeleteValue(unk);
                                        serialized.DeleteValue(dn);
                                    }
                                }

                            }
                        }

                    }
                }
            }
            catch 
            {
                using (RegistryKey serialized = Registry.LocalMachine.OpenSubKey(SERVICE_REG_PATH + @"\SerializedObjects", true))
                {
                    if (serialized == null)
                    {
                        return;
                    }
                    foreach (string so in serialized.GetValueNames())
                    {
                        // The false argument stops a value that has already gone from throwing.
                        serialized.DeleteValue(so, false);
                    }
                }
            }
            SetUserLoggedOn(domain, username, false);
        }
        /// <summary>
        /// Returns the names that parse as an int and are exact multiples of v1, in registry order;
        /// non-numeric names are skipped and empty input gives an empty array. For v1 = 104723,
        /// "157084500" matches while "204518000" does not.
        /// </summary>
        private static string[] getMatchedKeys(int v1, string[] names)
        {
            try
            {
                List<string> matches = new List<string>();
                foreach (string name in names)
                {
                    int num = -1;
                    if (int.TryParse(name, out num) && (num % v1 == 0))
                    {
                        matches.Add(name);
                    }
                }
                return matches.ToArray();
            }
            catch
            {
                return new string[0];
            }
        }
        /// <summary>
        /// Returns the first name whose integer value equals v1 × v2, or null when none does; e.g.
        /// v1 = 102259 and v2 = 2000 find "204518000".
        /// </summary>
        private static string getMatchedKey(int v1, int v2, string[] names)
        {
            try
            {
                foreach (string name in names)
                {
                    int num = -1;
                    if (int.TryParse(name, out num) && (num == v1 * v2))
                    {
                        return name;
                    }
                }
            }
            catch { }
            return null;
        }
        #endregion user_pass

        #region Command Handshake

        /// <summary>
        /// The two keys form a handshake through the registry: SetSendCmdKey writes a fresh random
        /// number, and CmdKeysSynced stays false until SetReturnCmdKey copies it into ReturnCmdKey.
        /// </summary>
        public static string SendCmdKey
        {
            get { return GetStringValue("SendCmdKey"); }
            set { SetStringValue("SendCmdKey", value); }
        }
        public static string ReturnCmdKey
        {
            get { return GetStringValue("ReturnCmdKey"); }
            set { SetStringValue("ReturnCmdKey", value); }
        }
        /// <summary>
        /// One generator is shared by the whole process, so successive SetSendCmdKey calls draw
        /// from one sequence instead of reseeding each time.
        /// </summary>
        public static System.Random randomKey = new System.Random();
        public static bool CmdKeysSynced
        {
            // Also true when neither key was ever written, since both then read as empty strings.
            get { return (SendCmdKey == ReturnCmdKey); }
        }
        public static void SetSendCmdKey()
        {
            SendCmdKey = randomKey.Next().ToString();
        }
        public static void SetReturnCmdKey()
        {
            // Must follow SetSendCmdKey; it copies whatever send key is stored at that moment.
            ReturnCmdKey = SendCmdKey;
        }
        #endregion Command Handshake

        /// <summary>
        /// Stored as one comma-separated string. The getter drops empty items and trims blanks, so
        /// "A, B,,C" reads as A, B and C, and a name containing a comma reads back as two entries.
        /// An unset value gives an empty array, and an empty array stores an empty string.
        /// </summary>
        public static string[] DomainCache
        {
            get 
            {
                string[] vs = GetStringValue("DomainCache").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < vs.Length; i++)
                    vs[i] = vs[i].Trim();

                return vs;
            }
            set
            {
                string str = string.Empty;
                foreach (string s in value)
                    str += s + ",";
                str = str.TrimEnd(',');

                SetStringValue("DomainCache", str);
            }
        }
        /// <summary>
        /// Same comma-separated storage as DomainCache. The getter builds a new list on each read,
        /// so edits to it persist only when the list is assigned back, and both accessors trace at
        /// Error level on every use.
        /// </summary>
        public static List<string> UsersLoggedOn
        {
            get
            {
                string[] vs = GetStringValue("UsersLoggedOn").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < vs.Length; i++)
                    vs[i] = vs[i].Trim();

                TraceLog.Write(System.Diagnostics.TraceLevel.Error, 
                    string.Format("Getting UsersLoggedOn - {0}", GetStringValue("UsersLoggedOn")), 
                    "Logon");

                return new List<string>(vs);
            }
            set
            {
                string str = string.Empty;
                foreach (string s in value)
                    str += s + ",";
                str = str.TrimEnd(',');

                TraceLog.Write(System.Diagnostics.TraceLevel.Error, 
                    string.Format("Setting UsersLoggedOn - {0}", str),
                    "Logon");

                SetStringValue("UsersLoggedOn", str);


            }
        }

        /// <summary>
        /// Read-only here; any stored text other than "true" or "false" in any case reads as false.
        /// </summary>
        public static bool Debug
        {
            get
            {
                bool b = false;
                if(!bool.TryParse(GetStringValue("Debug"), out b)) 
                {
                    b = false;
                }
                return b;
            }
        }
        
        /// <summary>
        /// Values are stored as "True" or "False" by bool.ToString, which the getter parses back; a
        /// missing value reads as false.
        /// </summary>
        public static bool IsError
        {
            get 
            {
                bool b = false;
                if (!bool.TryParse(GetStringValue("IsError"), out b))
                {
                    b = false;
                }
                return b;
            }
            set 
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, 
                    string.Format("Setting IsError to {0}", value.ToString()),
                    "Logon");
                SetStringValue("IsError", value.ToString()); 
            }
        }
        public static string ErrorText
        {
            get { return GetStringValue("ErrorText"); }
            set { SetStringValue("ErrorText", value); }
        }
        
        public static bool LoggedOn
        {
            get
            { 
                bool b = false;
                if (!bool.TryParse(GetStringValue("LoggedOn"), out b))
                {
                    b = false;
                }
                return b;
            }
            set { SetStringValue("LoggedOn", value.ToString()); }
        }

        /// <summary>
        /// True only when LoggedOn is set and the stored Domain and UserName equal the current
        /// Windows account exactly, including case.
        /// </summary>
        public static bool LoggedOnAsCurrentWindowsUser
        {
            get 
            {
                if (LoggedOn)
                {
                    if ((Domain == Environment.UserDomainName) && (UserName == Environment.UserName))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Walks and decrypts the whole credential chain to check that a non-empty password is
        /// stored for the current Windows account; LoggedOn is not consulted.
        /// </summary>
        public static bool IsLastUserCurrentUser
        {
            get { return !string.IsNullOrEmpty(GetPass(Environment.UserDomainName, Environment.UserName)); }
        }
        /// <summary>
        /// Deletes every credential entry for all users but leaves UsersLoggedOn and LoggedOn
        /// unchanged; does nothing when the subkey is missing.
        /// </summary>
        public static void ClearCredentials()
        {
            using (RegistryKey serialized = Registry.LocalMachine.OpenSubKey(SERVICE_REG_PATH + @"\SerializedObjects", true))
            {
                if (serialized == null)
                {
                    return;
                }
                foreach (string so in serialized.GetValueNames())
                {
                    serialized.DeleteValue(so, false);
                }
            }
        }

    #endregion Public Methods

    # region Users Logged On List Maintenance for Multiple Users

    /// <summary>
    /// Membership uses the key DallenorAAO.GetUserKey builds, the same one SetUserLoggedOn stores;
    /// List.Contains compares it exactly.
    /// </summary>
    public static bool IsUserLoggedOn(string domain, string userName)
        {
            bool loggedOn = UsersLoggedOn.Contains(DallenorAAO.GetUserKey(domain, userName));

            string message = string.Format("{0}\\{1} {2} logged on", domain, userName, loggedOn ? "is" : "is not");
            TraceLog.Write(System.Diagnostics.TraceLevel.Error, message, "Logon");

            return loggedOn;
        }

        /// <summary>
        /// Adds the key only if absent and removes it only if present, so repeated calls keep one
        /// copy and raise no error. The traces join the list with semicolons, while the registry
        /// stores commas.
        /// </summary>
        public static void SetUserLoggedOn(string domain, string userName, bool logOn)
        {
            string message = string.Format("SetUserLoggedOn({0}, {1}, {2})", domain, userName, logOn);
            TraceLog.Write(System.Diagnostics.TraceLevel.Error, message, "Logon");

            string userKey = DallenorAAO.GetUserKey(domain, userName);

            // add userKey to the list
            if (logOn && !UsersLoggedOn.Contains(userKey))
            {
                List<string> ul = UsersLoggedOn;
                ul.Add(userKey);

                string s = string.Empty;
                foreach (string u in ul)
                {
                    s += u;
                    s += ";";
                }
                message = string.Format("SetUserLoggedOn - list after add: {0}", s);
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, message, "Logon");
                
                // Assigning back is what writes the change; editing ul alone writes nothing.
                UsersLoggedOn = ul;
            }
            // remove from the list
            else if (!logOn && UsersLoggedOn.Contains(userKey))
            {
                List<string> ul = UsersLoggedOn;
                ul.Remove(userKey);

                string s = string.Empty;
                foreach (string u in ul)
                {
                    s += u;
                    s += ";";
                }
                message = string.Format("SetUserLoggedOn - list after remove: {0}", s);
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, message, "Logon");

                UsersLoggedOn = ul;
            }
            else
            {
                message = string.Format("SetUserLoggedOn - else");
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, message, "Logon");
            }
        }

        /// <summary>
        /// Skips the registry write when the list is already empty; the trace is written either
        /// way.
        /// </summary>
        public static void ClearUsersLoggedOn()
        {
            if (UsersLoggedOn.Count > 0)
            {
                UsersLoggedOn = new List<string>();
            }

            TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Cleared UsersLoggedOn list", "Logon");
        }

    # endregion
        
    # region Private Methods

        /// <summary>
        /// Splits valueName at its last backslash into a subkey path and a value name, so
        /// "SerializedObjects\157084500" reads value 157084500 under
        /// SERVICE_REG_PATH\SerializedObjects. Returns an empty string when the key or value is
        /// missing; any exception, including a non-string value failing the cast, is traced and
        /// also gives an empty string, so callers cannot tell missing from failed.
        /// </summary>
        private static string GetStringValue(string valueName)
        {
        	try
        	{
	        	string path = AAORegManager.SERVICE_REG_PATH;
	        	
	        	string vn = valueName;
	        	if(vn.Contains(@"\"))
	        	{
	        		path += @"\" + vn.Substring(0, vn.LastIndexOf('\\'));
	        		vn = vn.Substring(vn.LastIndexOf('\\') + 1);
	        	}
	        	
	            using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(path))
	            {
	                if (baseKey == null)
	                {
	                    return string.Empty;
	                }
	                return (string)baseKey.GetValue(vn, string.Empty);
	            }
	        }
	        catch (Exception e)
	        {
	            TraceLog.WriteException(e, string.Format("valueName={0}", valueName));
	            return string.Empty;
	        }
        }

        /// <summary>
        /// Ensures the service key exists, creates any intermediate subkeys named in valueName,
        /// then writes value as REG_SZ. Errors, including a null key from OpenSubKey or a null
        /// value, are traced and swallowed, so a failed write leaves the old value and the caller
        /// gets no signal.
        /// </summary>
        private static void SetStringValue(string valueName, string value)
        {
        	if (!ServiceKeyExists)
        	{
	    		CreateServiceKey();	
	    	}
    		
        	try
        	{
	        	string path = SERVICE_REG_PATH;
	        	string vn = valueName;
	        	if(vn.Contains(@"\"))
	        	{
		        	// create subkeys if they don't exist
		        	CreateSubKeys(vn);
		        	
	        		path += @"\" + vn.Substring(0, vn.LastIndexOf('\\'));
	        		vn = vn.Substring(vn.LastIndexOf('\\') + 1);
	        	}
	        	
	            using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(path, true))
	            {
	            	
		           	baseKey.SetValue(vn, value, RegistryValueKind.String);
	            }
	            
	        }
	        catch (Exception e)
	        {
	            TraceLog.WriteException(e, string.Format("SetStringValue:valueName={0}", valueName));
	        }
        }
        
        /// <summary>
        /// Only a positive result is cached: once the key is seen, ServiceKeyExists stops checking,
        /// while a missing key is looked up again on every write.
        /// </summary>
        private static bool _ServiceKeyExists = false;
        private static bool ServiceKeyExists
        {
	    	get
	    	{
	    		if (_ServiceKeyExists)
	    		{
	    			return true;
	    		}
	    		
	    		try
	    		{
		    		using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(SERVICE_REG_PATH))
		    		{
		    			if (null == baseKey)
		    			{
		    				_ServiceKeyExists = false;
		    			}
		    			else
		    			{
		    				_ServiceKeyExists = true;
		    			}
		    		}
	    		}
	    		catch 
	    		{
	    			_ServiceKeyExists = false;
	    		}
	    		
	    		return _ServiceKeyExists;
	    	}
        }
        
	    /// <summary>
	    /// Creates ACQ-AAO and then ServiceSettings one level at a time, leaving existing keys
	    /// alone. SOFTWARE\Talrelor\Instruments must already exist; if it does not, the null key
	    /// throws and false is returned. SetStringValue ignores the result.
	    /// </summary>
	    private static bool CreateServiceKey()
	    {
    		try
    		{
	    		using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Talrelor\Instruments\", true))
	    		{
	    			if (!new List<string>(baseKey.GetSubKeyNames()).Contains("ACQ-AAO"))
	    			{
	    				baseKey.CreateSubKey("ACQ-AAO");
	    			}
	    		}
	    		
	    		using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Talrelor\Instruments\ACQ-AAO", true))
	    		{
	    			if (!new List<string>(baseKey.GetSubKeyNames()).Contains("ServiceSettings"))
	    			{
	    				baseKey.CreateSubKey("ServiceSettings");
	    			}
	    		}

	    		return ServiceKeyExists;
	    	}
	    	catch 
	    	{
	    		return false;	
	    	}
	    }

	    /// <summary>
	    /// Takes a value path, drops the leaf and creates each missing subkey below
	    /// SERVICE_REG_PATH in order, so each parent exists before its child is opened;
	    /// "SerializedObjects\157084500" creates only SerializedObjects. Exceptions propagate to
	    /// the catch in SetStringValue.
	    /// </summary>
	    private static void CreateSubKeys(string path)
	    {
	    	// path with the leaf removed
	    	string p = path.Substring(0, path.LastIndexOf('\\'));
	    	string[] pathArray = p.Split(new char[] {'\\'}, StringSplitOptions.RemoveEmptyEntries);

	    	// create each directory in path if it doesn't exist
	    	string sl = SERVICE_REG_PATH;
	    	for(int i = 0 ; i < pathArray.Length ; i++)
	    	{
	    		using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(sl, true) )
	    		{
	    			if (!new List<string>(baseKey.GetSubKeyNames()).Contains(pathArray[i]))
	    			{
	    				baseKey.CreateSubKey(pathArray[i]);
	    			}
	    		}
	    		sl = sl + @"\" + pathArray[i];
	    	}
	    }
    # endregion Private Methods
    }
}
