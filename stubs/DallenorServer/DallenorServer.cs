// Stand-in for the instrument server process (DallenorServer.exe): it creates the SM-DI remote
// object over the simulated device, a simulated binary solvent manager (the system's pump) and
// the system object, publishes the system object by .NET Remoting on 127.0.0.1 at
// Globals.ServerPort (DALLENOR_SERVER_PORT), and hands the device's status to the status
// collator twice a second, until the process is stopped.
// Usage: DallenorServer.exe [serial number of the sample manager]
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Xml;
using INSTRUMENTIFCLib;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Remote;

namespace DallenorServer
{
    /// <summary>
    /// The system's binary solvent manager, simulated: it pumps at 0.5 mL/min until told to
    /// stop the flow.
    /// </summary>
    public class SimulatedPump : MarshalByRefObject, IInstrumentBase
    {
        public const string InstrumentType = "ACQ-BSM";

        private double flowRate = 0.5;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public bool IsOnLine { get { return true; } }
        public bool IsExclusive { get { return false; } }
        public bool IsAvailable { get { return true; } }
        public bool IsIdle { get { return flowRate == 0; } }
        public bool IsError { get { return false; } }
        public bool IsInjectionRunning { get { return false; } }
        public SystemRole Role { get { return SystemRole.None; } }

        public string StatusXml
        {
            get { return string.Format(CultureInfo.InvariantCulture, "<PumpStatus><FlowRate>{0:0.000}</FlowRate></PumpStatus>", flowRate); }
        }

        public string ConfigurationXml
        {
            get { return "<PumpConfiguration><Nano>false</Nano></PumpConfiguration>"; }
        }

        /// <summary>
        /// StopFlow stops the flow; IsNanoPump answers false; other commands are not known.
        /// </summary>
        public bool DoCommand(string commandXml)
        {
            XmlDocument command = new XmlDocument();
            command.LoadXml(commandXml);
            if (command.DocumentElement.Name == "StopFlow")
            {
                flowRate = 0;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// The system of this server: one sample manager and one pump.
    /// </summary>
    public class RemoteSystem : MarshalByRefObject, IRemote, IRemoteSystem
    {
        private readonly RemoteSMDI sampleManager;
        private readonly SimulatedPump pump = new SimulatedPump();
        private bool isInteractive;

        public RemoteSystem(RemoteSMDI sampleManager)
        {
            this.sampleManager = sampleManager;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public IInstrumentBase GetRemoteInterface(string instrument)
        {
            if (instrument == SimulatedPump.InstrumentType)
                return pump;
            return instrument == sampleManager.Name || instrument == sampleManager.InstrumentType ? sampleManager : null;
        }

        public IInstrumentBase GetControlPanelRemoteInterface(string instrument)
        {
            return GetRemoteInterface(instrument);
        }

        public IRemoteStatusCollator RemoteStatusCollator
        {
            get { return null; }
        }

        public IInstrumentBase[] RemoteInterfaces
        {
            get { return new IInstrumentBase[] { sampleManager, pump }; }
        }

        IRemoteSystem IRemote.RemoteSystem
        {
            get { return this; }
        }

        public string SystemConfigXml
        {
            get { return string.Format("<SystemConfig><Instrument><Type>{0}</Type><Name>{1}</Name></Instrument><Instrument><Type>{2}</Type><Name>{2}</Name></Instrument></SystemConfig>", sampleManager.InstrumentType, sampleManager.Name, SimulatedPump.InstrumentType); }
        }

        public string InstrumentList
        {
            get { return SystemConfigXml; }
        }

        public IInstrumentBase Pump(int index)
        {
            return index == 0 ? pump : null;
        }

        public bool HasInstrument(string instrumentType)
        {
            return instrumentType == sampleManager.InstrumentType || instrumentType == SimulatedPump.InstrumentType;
        }

        public bool IsInteractive
        {
            get { return isInteractive; }
        }

        public bool IsExclusive
        {
            get { return sampleManager.IsExclusive; }
        }

        /// <summary>
        /// Interactive mode: the console holds the sample manager exclusively.
        /// </summary>
        public void RequestInteractive()
        {
            sbyte granted;
            sampleManager.RequestExclusive(out granted);
            isInteractive = granted != 0;
        }

        public void ReleaseInteractive()
        {
            sampleManager.ReleaseExclusive();
            isInteractive = false;
        }

        public string GetContext()
        {
            return sampleManager.GetContext();
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            string id = Identity.Info().InstrumentType + "#" + (args.Length > 0 ? args[0] : "SMDI0001");
            RemoteSMDI sampleManager = new RemoteSMDI(id);

            Hashtable properties = new Hashtable();
            properties["port"] = Globals.ServerPort;
            properties["bindTo"] = "127.0.0.1";
            properties["machineName"] = "127.0.0.1";
            BinaryServerFormatterSinkProvider formatter = new BinaryServerFormatterSinkProvider();
            formatter.TypeFilterLevel = TypeFilterLevel.Full;
            ChannelServices.RegisterChannel(new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), formatter), false);
            RemotingServices.Marshal(new RemoteSystem(sampleManager), Globals.RemoteObjectName);
            Console.WriteLine("DallenorServer: {0} at tcp://127.0.0.1:{1}/{2}", id, Globals.ServerPort, Globals.RemoteObjectName);

            IInstrument device = (IInstrument)sampleManager.InstrumentInterface;
            ChannelBuffer channel = StatusCollator.TheCollator.AddInstrument(id);
            while (true)
            {
                _InstrStatus status;
                sbyte exclusive;
                string statusXml;
                device.GetStatusDetail(out status, out exclusive, out statusXml);
                channel.Post(status.ToString(), statusXml);
                Thread.Sleep(500);
            }
        }
    }
}
