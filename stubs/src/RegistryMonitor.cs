// Stand-in for the third-party RegistryUtils.RegistryMonitor, which raises RegChanged when a
// registry key changes. This one compares the key's values every half second.
using System;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

namespace RegistryUtils
{
    [Flags]
    public enum RegChangeNotifyFilter
    {
        Key = 1,
        Attribute = 2,
        Value = 4,
        Security = 8
    }

    public class RegistryMonitor
    {
        private readonly RegistryKey hive;
        private readonly string subKey;
        private Thread thread;
        private volatile bool monitoring;

        public event EventHandler RegChanged;

        /// <summary>
        /// The filter is stored but ignored in this stub, which only notices changed value names or
        /// values; the library hands it to the registry's change notification.
        /// </summary>
        public RegChangeNotifyFilter RegChangeNotifyFilter { get; set; }

        public bool IsMonitoring
        {
            get { return monitoring; }
        }

        public RegistryMonitor(string name)
        {
            string hiveName = name.Substring(0, name.IndexOf('\\'));
            hive = hiveName == "HKEY_CURRENT_USER" ? Registry.CurrentUser : Registry.LocalMachine;
            subKey = name.Substring(name.IndexOf('\\') + 1);
        }

        public void Start()
        {
            monitoring = true;
            thread = new Thread(Monitor) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            monitoring = false;
        }

        private string Snapshot()
        {
            using (RegistryKey key = hive.OpenSubKey(subKey))
            {
                return key == null ? string.Empty : string.Join("\n", key.GetValueNames().Select(n => n + "=" + key.GetValue(n)));
            }
        }

        private void Monitor()
        {
            string last = Snapshot();
            while (monitoring)
            {
                Thread.Sleep(500);
                string now = Snapshot();
                if (now != last && RegChanged != null)
                {
                    RegChanged(this, EventArgs.Empty);
                }
                last = now;
            }
        }
    }
}
