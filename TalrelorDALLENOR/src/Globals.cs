using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Menus;
using Microsoft.Win32;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// What the parts of a console share: the connection to the instrument server and its
    /// instruments, and the installation's settings.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// The name under which the instrument server publishes its root object.
        /// </summary>
        public const string RemoteObjectName = "Remote";

        private static IRemote remote;

        /// <summary>
        /// The instrument server's port on this machine: DALLENOR_SERVER_PORT, else 47812.
        /// </summary>
        public static int ServerPort
        {
            get
            {
                int port;
                return int.TryParse(Environment.GetEnvironmentVariable("DALLENOR_SERVER_PORT"), out port) ? port : 47812;
            }
        }

        /// <summary>
        /// The root object of the instrument server, once CreateRemoteSystem has connected.
        /// </summary>
        public static IRemote Remote
        {
            get { return remote; }
        }

        /// <summary>
        /// Connects to the instrument server: the tcp:// address in the console's arguments, or
        /// the server on this machine.
        /// </summary>
        public static void CreateRemoteSystem(string consoleArgs)
        {
            string url = consoleArgs != null && consoleArgs.StartsWith("tcp://")
                ? consoleArgs
                : string.Format("tcp://127.0.0.1:{0}/{1}", ServerPort, RemoteObjectName);
            if (ChannelServices.GetChannel("tcp") == null)
                ChannelServices.RegisterChannel(new TcpClientChannel(), false);
            remote = (IRemote)Activator.GetObject(typeof(IRemote), url);
        }

        /// <summary>
        /// An adapter of type T over the server's instrument of that type; null when the server
        /// has none, or when there is no connection to a server that answers.
        /// </summary>
        public static T GetRemoteInstrument<T>(string instrumentType) where T : CachedRemoteSMAdapter, new()
        {
            IInstrumentBase instrument;
            try
            {
                instrument = remote == null ? null : remote.GetRemoteInterface(instrumentType);
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e, "No instrument server");
                return null;
            }
            if (instrument == null)
                return null;
            T adapter = new T();
            adapter.Initialize(instrument);
            return adapter;
        }

        #region Console

        /// <summary>
        /// The console's main window (an IParentForm) and its system overview (an ISystemForm),
        /// set by the console host.
        /// </summary>
        public static object theParentForm;
        public static object theSystemForm;

        /// <summary>
        /// The page the console shows next: a tree node and one of its pages.
        /// </summary>
        public static string showPageParentNode;
        public static string showPageForm;

        /// <summary>
        /// Service mode, in which the service items of the menus are offered.
        /// </summary>
        public static bool isServiceMode;

        public static SystemStyle systemStyle = new SystemStyle();

        /// <summary>
        /// The unit the console shows pressures in: the registry value PressureUnits (psi, bar,
        /// kPa or MPa), else psi. The instruments report psi.
        /// </summary>
        public static string PressureUnits
        {
            get
            {
                string units = DallenorSettings.GetValue("PressureUnits", "psi");
                return units == "bar" || units == "kPa" || units == "MPa" ? units : "psi";
            }
        }

        /// <summary>
        /// What a pressure in psi is multiplied by to give it in PressureUnits.
        /// </summary>
        public static double PressureConversionFactor
        {
            get
            {
                switch (PressureUnits)
                {
                    case "bar": return 0.0689476;
                    case "kPa": return 6.89476;
                    case "MPa": return 0.00689476;
                    default: return 1.0;
                }
            }
        }

        /// <summary>
        /// A pressure reported in psi, in PressureUnits; invariant culture in and out, so a
        /// console label formats it.
        /// </summary>
        public static string LocalizePressure(string psiText)
        {
            double psi = double.Parse(psiText, CultureInfo.InvariantCulture);
            return Math.Round(psi * PressureConversionFactor, 3).ToString(CultureInfo.InvariantCulture);
        }

        public static MenuControl CreateMenu()
        {
            MenuControl menu = new MenuControl();
            menu.Dock = DockStyle.Top;
            return menu;
        }

        /// <summary>
        /// Adds the console's service items to a menu; they exist only in service mode.
        /// </summary>
        public static void AddServiceMenuItems(MenuCommand menu)
        {
            if (!isServiceMode)
                return;
            menu.MenuCommands.Add(new MenuCommand("-"));
            menu.MenuCommands.Add(new MenuCommand("Leave service mode", delegate { isServiceMode = false; }));
        }

        public static void AddHelpMenu(MenuControl menu)
        {
            MenuCommand help = new MenuCommand("Help");
            help.MenuCommands.Add(new MenuCommand("Contents", delegate { F1HelpFilter.ShowContextHelp(); }));
            menu.MenuCommands.Add(help);
        }

        /// <summary>
        /// Stops the flow of every pump of the system.
        /// </summary>
        public static void StopFlow_click(object sender, EventArgs e)
        {
            try
            {
                IInstrumentBase pump;
                for (int i = 0; (pump = remote.RemoteSystem.Pump(i)) != null; i++)
                    pump.DoCommand("<StopFlow/>");
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex, "Stop flow");
            }
        }

        /// <summary>
        /// Returns the console to its system overview.
        /// </summary>
        public static void ReturnHome_Click(object sender, EventArgs e)
        {
            IParentForm parent = theParentForm as IParentForm;
            if (parent != null)
                parent.ShowSystem(sender, e);
        }

        /// <summary>
        /// The form manager of the console's instrument of that type; null when there is none.
        /// </summary>
        public static object GetFormManager(string instrumentType)
        {
            IParentForm parent = theParentForm as IParentForm;
            if (parent == null)
                return null;
            foreach (DictionaryEntry entry in parent.InstrumentFormList)
            {
                if (((FormKey)entry.Key).Key.StartsWith(instrumentType + "@"))
                    return entry.Value;
            }
            return null;
        }

        /// <summary>
        /// The FirmwareVersion of an instrument's configuration, e.g. 1.71.
        /// </summary>
        public static double GetFirmwareVersion(string configXml)
        {
            XmlDocument config = new XmlDocument();
            config.LoadXml(configXml);
            return double.Parse(config.DocumentElement["FirmwareVersion"].InnerText, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The node at a path of node texts such as "System|Sample Manager", and the collection
        /// that holds it; null when there is none.
        /// </summary>
        public static TreeNode FindNode(TreeNodeCollection nodes, string path, out TreeNodeCollection owner)
        {
            owner = nodes;
            string[] texts = path.Split('|');
            TreeNode found = null;
            for (int i = 0; i < texts.Length; i++)
            {
                if (i > 0)
                    owner = found.Nodes;
                found = null;
                foreach (TreeNode node in owner)
                {
                    if (found == null && node.Text == texts[i])
                        found = node;
                }
                if (found == null)
                    return null;
            }
            return found;
        }

        /// <summary>
        /// True when that acquisition program, which keeps its own instrument list, is running.
        /// </summary>
        public static bool MassLynxIsRunning()
        {
            return Process.GetProcessesByName("MassLynx").Length > 0;
        }

        #endregion Console

        /// <summary>
        /// True when the acquisition is run by another maker's data system: the AAO connection
        /// to such a host is installed.
        /// </summary>
        public static bool IsNonTalrelorDataSystem
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(DallenorSettings.REG_PATH + @"\ACQ-AAO"))
                {
                    return key != null;
                }
            }
        }

        /// <summary>
        /// A scan of the system's instruments that replaces what the instruments report, for
        /// debugging: the registry value DebugScanXml, null when not set.
        /// </summary>
        public static string DebugScanXml
        {
            get { return DallenorSettings.GetValue("DebugScanXml", null); }
        }
    }

    /// <summary>
    /// The kind of LC system the console shows, from the system configuration.
    /// </summary>
    public class SystemStyle
    {
        public string SystemConfigXml { get; private set; }

        public void SetType(string systemConfigXml)
        {
            SystemConfigXml = systemConfigXml;
        }
    }

    /// <summary>
    /// Reads of one of the server's instruments, found by its name.
    /// </summary>
    public static class InstrumentGlobals<T> where T : class, IInstrumentBase
    {
        public static T Instrument(string instrumentID)
        {
            return Globals.Remote == null ? null : Globals.Remote.GetRemoteInterface(instrumentID) as T;
        }

        public static bool IsOnline(string instrumentID)
        {
            T instrument = Instrument(instrumentID);
            return instrument != null && instrument.IsOnLine;
        }

        public static bool IsExclusive(string instrumentID)
        {
            T instrument = Instrument(instrumentID);
            return instrument != null && instrument.IsExclusive;
        }

        public static string StatusXml(string instrumentID)
        {
            T instrument = Instrument(instrumentID);
            return instrument == null ? null : instrument.StatusXml;
        }
    }
}
