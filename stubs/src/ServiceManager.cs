// Stand-in for the Windows service control manager (System.ServiceProcess.ServiceBase and
// ServiceController). ServiceBase.Run starts the services and answers commands on 127.0.0.1, at
// the port in DALLENOR_SCM_PORT (default 47811), until the process ends; ServiceController sends
// them and keeps the status it read until Refresh. One request line "<service name>\t<command>"
// gets one answer line.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;

namespace Talrelor.DALLENOR
{
    public class ServiceBase : System.ComponentModel.Component
    {
        internal const string StatusRequest = "STATUS";

        public string ServiceName { get; set; }

        internal static int Port
        {
            get
            {
                int port;
                return int.TryParse(Environment.GetEnvironmentVariable("DALLENOR_SCM_PORT"), out port) ? port : 47811;
            }
        }

        protected virtual void OnStart(string[] args)
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnCustomCommand(int command)
        {
        }

        public static void Run(ServiceBase service)
        {
            Run(new ServiceBase[] { service });
        }

        /// <summary>
        /// Starts the services, then serves their commands until the process ends.
        /// </summary>
        public static void Run(ServiceBase[] services)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            foreach (ServiceBase service in services)
            {
                // OnStart always gets an empty array here; under the service control manager it
                // gets the service's start parameters.
                service.OnStart(new string[0]);
            }
            AppDomain.CurrentDomain.ProcessExit += delegate
            {
                foreach (ServiceBase service in services)
                {
                    service.OnStop();
                }
            };
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                using (StreamReader reader = new StreamReader(stream))
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    string[] request = (reader.ReadLine() ?? string.Empty).Split('\t');
                    ServiceBase service = Array.Find(services, s => s.ServiceName == request[0]);
                    string answer = service == null || request.Length < 2 ? "UNKNOWN" : "RUNNING";
                    int command;
                    // Any integer is passed to OnCustomCommand here, while Windows delivers only
                    // custom commands from 128 to 255.
                    if (service != null && request.Length > 1 && int.TryParse(request[1], out command))
                    {
                        service.OnCustomCommand(command);
                        answer = "OK";
                    }
                    writer.WriteLine(answer);
                    writer.Flush();
                }
            }
        }
    }

    public class ServiceController
    {
        private readonly string serviceName;

        /// <summary>
        /// machineName is ignored in this stub; every request goes to the listener on the local
        /// loopback address.
        /// </summary>
        public ServiceController(string name, string machineName)
        {
            serviceName = name;
        }

        private ServiceControllerStatus? status;

        /// <summary>
        /// Running while the service answers, otherwise Stopped; asked once, then kept until
        /// Refresh.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                if (status == null)
                {
                    try
                    {
                        status = Send(ServiceBase.StatusRequest) == "RUNNING" ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
                    }
                    catch (SocketException)
                    {
                        // An unknown or unreachable service reads as Stopped here, whereas
                        // ServiceController throws InvalidOperationException for a service that
                        // does not exist.
                        status = ServiceControllerStatus.Stopped;
                    }
                }
                return status.Value;
            }
        }

        public void Refresh()
        {
            status = null;
        }

        public void ExecuteCommand(int command)
        {
            if (Send(command.ToString()) != "OK")
            {
                throw new InvalidOperationException(string.Format("Cannot control {0} service.", serviceName));
            }
        }

        private string Send(string request)
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, ServiceBase.Port);
                using (NetworkStream stream = client.GetStream())
                using (StreamReader reader = new StreamReader(stream))
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.WriteLine(serviceName + "\t" + request);
                    writer.Flush();
                    return reader.ReadLine();
                }
            }
        }
    }
}
