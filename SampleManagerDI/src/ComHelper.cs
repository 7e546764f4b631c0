using System;
using Microsoft.Win32;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Marks a COM control as safe for scripting and for initialization, so a host page may
    /// create and drive it: the two component categories under its class id.
    /// </summary>
    public static class ComHelper
    {
        private const string SafeForScripting = "{7DD95801-9882-11CF-9FA9-00AA006C42C4}";
        private const string SafeForInitialization = "{7DD95802-9882-11CF-9FA9-00AA006C42C4}";

        public static void RegisterSafeForScripting(Type t)
        {
            string categories = string.Format(@"CLSID\{0}\Implemented Categories\", t.GUID.ToString("B"));
            Registry.ClassesRoot.CreateSubKey(categories + SafeForScripting).Close();
            Registry.ClassesRoot.CreateSubKey(categories + SafeForInitialization).Close();
        }

        public static void UnregisterSafeForScripting(Type t)
        {
            string categories = string.Format(@"CLSID\{0}\Implemented Categories\", t.GUID.ToString("B"));
            Registry.ClassesRoot.DeleteSubKey(categories + SafeForScripting, false);
            Registry.ClassesRoot.DeleteSubKey(categories + SafeForInitialization, false);
        }
    }
}
