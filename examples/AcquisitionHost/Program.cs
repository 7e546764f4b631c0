// The acquisition host's part of the AAO connection and no more: it logs the user on through
// the service class, hands the driver a method and a batch of two samples, drives each injection
// with its sync messages (aborting the second one), turns the LC off and prints what the driver
// sent back. Usage: AcquisitionHost.exe [password of the current user, as in aaohost.settings,
// or several: each is tried in turn until one is accepted]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using AAOBatchLib;
using AAOLib;
using Microsoft.Win32;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.IInstrumentSystem;

namespace AcquisitionHost
{
    static class Program
    {
        static AnalystAccessObjectClass host;
        static int printed;

        static void Main(string[] args)
        {
            string domain = Environment.UserDomainName;
            string user = Environment.UserName;
            // The installation creates the settings key; the password is stored as the login
            // program stores it.
            Registry.LocalMachine.CreateSubKey(DallenorSettings.REG_PATH).Close();
            // Each password given is tried in turn until one is accepted.
            bool loggedOn = false;
            foreach (string password in args.Length > 0 ? args : new[] { "analyst" })
            {
                AAORegManager.AddCred(domain, user, password);
                loggedOn = new DallenorAAO().Logon(domain, user);
                if (loggedOn)
                    break;
                Console.WriteLine("Logon of {0}\\{1} refused.", domain, user);
            }
            if (!loggedOn)
                return;
            host = DallenorAAOConnection.AAOObject;
            Send(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_CONNECT);
            WaitFor(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_CONNECT, 1);

            string method = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "method.xml"));
            Console.WriteLine("host: method info");
            host.RaiseMethodInfo2(string.Empty, null, Encoding.ASCII.GetBytes(method));
            List<AAOSample> samples = new List<AAOSample>
            {
                new AAOSample { SamplePosition = "A,1", InjectionVolume = 10, PlateCode = "ANSI-96well2mL", PlatePosition = "1" },
                new AAOSample { SamplePosition = "A,2", InjectionVolume = 5, PlateCode = "ANSI-96well2mL", PlatePosition = "1" }
            };
            Console.WriteLine("host: batch of {0} samples", samples.Count);
            host.RaiseDriverSampleInfo2(new AAOBatch("Example batch", samples), AAO_ENUM_BATCHFLAG.AAO_ENUM_BATCHFLAG_BATCHNEW);

            for (int i = 1; i <= samples.Count; i++)
            {
                int disconnects = Count(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_DISCONNECT);
                Send(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_PRERUN);
                Send(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_INJECT);
                Console.WriteLine("LC run information: " + InstrumentSystemClient.RunInformation);
                if (i == samples.Count)
                {
                    WaitFor(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_INJECT, i);
                    Thread.Sleep(3000);
                    Send(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_ABORT);
                }
                WaitFor(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_DISCONNECT, disconnects + 1);
                Thread.Sleep(500);
                Send(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_POSTRUN);
            }
            Thread.Sleep(2500);
            Send(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_OFF);
            Console.WriteLine("LC flow {0}, lamp {1}", InstrumentSystemClient.FlowOn ? "on" : "off", InstrumentSystemClient.LampOn ? "on" : "off");
            Send(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_TERMINATE);
        }

        /// <summary>
        /// Raises a sync message of the host, then prints what the driver has sent since.
        /// </summary>
        static void Send(AAO_ENUM_DRIVERSYNCMSG msg)
        {
            Console.WriteLine("host: " + msg);
            host.RaiseDriverSyncMsg(msg);
            Print();
        }

        static int Count(AAO_ENUM_DRIVERSYNCMSG msg)
        {
            return host.Calls("SendSync").Count(c => (AAO_ENUM_DRIVERSYNCMSG)c.Args[1] == msg);
        }

        static void WaitFor(AAO_ENUM_DRIVERSYNCMSG msg, int count)
        {
            for (int waited = 0; Count(msg) < count && waited < 60000; waited += 100)
            {
                Thread.Sleep(100);
                Print();
            }
            Print();
        }

        static string First(double[] values)
        {
            return string.Join(" ", values.Take(4).Select(v => v.ToString("F4"))) + (values.Length > 4 ? " ..." : string.Empty);
        }

        static void Print()
        {
            List<AAOCall> calls = host.Calls();
            for (; printed < calls.Count; printed++)
            {
                object[] a = calls[printed].Args;
                switch (calls[printed].Method)
                {
                    case "SendSync":
                        Console.WriteLine("  driver sync: " + a[1]);
                        break;
                    case "SendBriefStatus":
                        Console.WriteLine("  driver status: {0}, {1}", a[1], a[2]);
                        break;
                    case "LogExtADCData":
                        Console.WriteLine("  driver points: {0} channel(s) x {1} at {2}/s: {3}", a[1], a[6], a[2], First((double[])a[7]));
                        break;
                    case "LogExtDADData":
                        double[] wavelengths = (double[])a[7];
                        Console.WriteLine("  driver spectra: {0} x {1}-{2} nm step {3}: {4}", a[8], wavelengths[0], wavelengths[wavelengths.Length - 1], a[4], First((double[])a[9]));
                        break;
                    case "LogExtAppInfo":
                        Console.WriteLine("  driver run info: " + a[2]);
                        break;
                    default:
                        Console.WriteLine("  driver: " + calls[printed].Method);
                        break;
                }
            }
        }
    }
}
