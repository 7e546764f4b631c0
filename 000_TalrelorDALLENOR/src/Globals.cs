using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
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
        /// has none.
        /// </summary>
        public static T GetRemoteInstrument<T>(string instrumentType) where T : CachedRemoteSMAdapter, new()
        {
            IInstrumentBase instrument = remote.GetRemoteInterface(instrumentType);
            if (instrument == null)
                return null;
            T adapter = new T();
            adapter.Initialize(instrument);
            return adapter;
        }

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
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(DallenorSettings.REG_PATH))
                {
                    return key == null ? null : key.GetValue("DebugScanXml") as string;
                }
            }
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
