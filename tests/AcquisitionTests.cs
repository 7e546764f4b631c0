using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using AAOBatchLib;
using AAOLib;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Data;
using Talrelor.DALLENOR.IInstrumentSystem;
using Xunit;

namespace Dallenor.Tests
{
    /// <summary>
    /// The AAO connection driven by the host stand-in's events, as the acquisition host drives it.
    /// </summary>
    public class AcquisitionTests
    {
        /// <summary>
        /// RunTime 0.1 gives a six-second run, as the data counts below show. At rate 10 the TUV
        /// channel yields 60 points; at rate 2 the PDA channel yields 12 spectra from 200 to 260.
        /// </summary>
        private const string Method = "<Method><RunTime>0.1</RunTime><Channels>" +
            "<Channel Name=\"TUV\" Type=\"2D\" Rate=\"10\" Wavelength=\"254\" />" +
            "<Channel Name=\"PDA\" Type=\"3D\" Rate=\"2\" ZStart=\"200\" ZEnd=\"260\" ZStep=\"1.2\" /></Channels></Method>";

        /// <summary>
        /// The host object is static and records every call made on it. Several connections may
        /// show up in its record, which is why Sent filters by handle.
        /// </summary>
        private AnalystAccessObjectClass host = DallenorAAOConnection.AAOObject;
        private DallenorAAOConnection connection;

        private void LogOn()
        {
            Host.StartService(2);
            AAORegManager.AddCred(Environment.UserDomainName, Environment.UserName, Host.Password);
            Assert.True(new DallenorAAO().Logon(Environment.UserDomainName, Environment.UserName));
            // The connection is taken from AACObjects under the user's key, so its handle can pick
            // out this test's calls.
            connection = DallenorAAO.AACObjects[DallenorAAO.GetUserKey(Environment.UserDomainName, Environment.UserName)];
            // Clearing here means the counts in each test cover only what followed the logon.
            host.ClearCalls();
        }

        private List<object[]> Sent(string method)
        {
            // Each entry is the argument array of one recorded call of the named method. Argument
            // 0 is the connection handle, and calls for other handles are dropped.
            return host.Calls(method).Where(c => (string)c.Args[0] == connection.AAOObjectHandle).Select(c => c.Args).ToList();
        }

        private int Syncs(AAO_ENUM_DRIVERSYNCMSG msg)
        {
            // Argument 1 of SendSync is the sync message echoed back to the host.
            return Sent("SendSync").Count(a => (AAO_ENUM_DRIVERSYNCMSG)a[1] == msg);
        }

        private void Inject(params AAOSample[] samples)
        {
            // The order matters: the method XML and the batch have to be in place before PRERUN
            // and INJECT arrive, as the host sends them.
            host.RaiseMethodInfo2(string.Empty, null, Encoding.ASCII.GetBytes(Method));
            host.RaiseDriverSampleInfo2(new AAOBatch("Batch", samples.ToList()), AAO_ENUM_BATCHFLAG.AAO_ENUM_BATCHFLAG_BATCHNEW);
            host.RaiseDriverSyncMsg(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_PRERUN);
            host.RaiseDriverSyncMsg(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_INJECT);
        }

        private static AAOSample Sample(string well, float volume)
        {
            // Every sample sits on plate position 1 of a 96-well plate definition, which the plate
            // setup and the locations below rely on.
            return new AAOSample { SamplePosition = well, InjectionVolume = volume, PlateCode = "ANSI-96well2mL", PlatePosition = "1" };
        }

        private static SystemState LCState()
        {
            SystemState state;
            int percent;
            new InstrumentSystemClient().GetState(out state, out percent);
            return state;
        }

        [Fact]
        public void ConnectAndTimerReportTheLCStatus()
        {
            LogOn();
            host.RaiseDriverSyncMsg(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_CONNECT);

            // CONNECT is answered once with a detailed status, and the CONNECT sync is echoed
            // exactly once.
            Assert.True(Host.WaitFor(() => Sent("SendDetailedStatus").Count == 1, 5000));
            Assert.Equal(1, Syncs(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_CONNECT));
            Assert.Contains("SCIEX_ANALYST_DEVICE_DETAIL_STATUS", Encoding.ASCII.GetString((byte[])Sent("SendDetailedStatus")[0][1]));
            host.ClearCalls();
            // The calls are cleared first, so a brief status seen afterwards comes from the
            // periodic timer and not from the CONNECT handling.
            Assert.True(Host.WaitFor(() => Sent("SendBriefStatus").Count > 0, 3000));
            Assert.Equal(AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_READYINTRANSITION, Sent("SendBriefStatus")[0][2]);
        }

        [Fact]
        public void InjectionRunsTheMethodOnTheLC()
        {
            LogOn();
            Inject(Sample("A,1", 10), Sample("A,2", 5));

            // After PRERUN the driver reports READY once. By then the method XML has reached the
            // LC unchanged.
            Assert.Equal(1, Syncs(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_READY));
            Assert.Equal(Method, InstrumentSystemClient.MethodXml);
            // Volumes are written with one decimal, and locations are written as plate position, a
            // colon, then the well, in sample order.
            Assert.Equal("<RunInformation><Injection><Volume>10.0</Volume><Location>1:A,1</Location></Injection>" +
                "<Injection><Volume>5.0</Volume><Location>1:A,2</Location></Injection></RunInformation>", InstrumentSystemClient.RunInformation);
            XmlDocument plates = new XmlDocument();
            plates.LoadXml(new InstrumentSystemClient().PlateSetup);
            Assert.Equal("ANSI-96well2mL", plates.SelectSingleNode("/PlateSetup/Plates/Plate[Position=1]/PlateDef/Name").InnerText);
            // The text logged to the host starts with the first sample's volume and the method's
            // run time.
            Assert.StartsWith(",Injection Volume:10.0 uL,,RunTime: 0.1,", (string)Sent("LogExtAppInfo")[0][2]);

            // The INJECT sync is echoed once the LC has started, and from then on the brief status
            // reports RUNNING.
            Assert.True(Host.WaitFor(() => Syncs(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_INJECT) == 1, 5000));
            Assert.Equal(SystemState.Running, LCState());
            Assert.True(Host.WaitFor(() => Sent("SendBriefStatus").Any(a => (AAO_ENUM_METHODSTATUS)a[2] == AAO_ENUM_METHODSTATUS.AAO_ENUM_METHODSTATUS_RUNNING), 3000));
            // DISCONNECT marks the end of the run. The wait allows 15 seconds for the six-second
            // run, after which the LC is Ready and its sample list closed.
            Assert.True(Host.WaitFor(() => Syncs(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_DISCONNECT) == 1, 15000));
            Assert.Equal(SystemState.Ready, LCState());
            Assert.False(InstrumentSystemClient.SampleListOpen);
        }

        [Fact]
        public void DataStreamsTheSignalOfTheLC()
        {
            LogOn();
            Inject(Sample("A,1", 10));
            Assert.True(Host.WaitFor(() => Syncs(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_DISCONNECT) == 1, 20000));

            // Argument 7 of each LogExtADCData call holds that call's points; all the calls joined
            // together form the run's trace.
            double[] points = Sent("LogExtADCData").SelectMany(a => (double[])a[7]).ToArray();
            // 60 points at 10 per second over the six seconds. Point k is compared, as a float to
            // 6 places, with the signal at time k/10 and wavelength 254.
            Assert.Equal(60, points.Length);
            for (int k = 0; k < points.Length; k++)
                Assert.Equal((float)InstrumentSystemClient.Signal(k / 10.0, 254), points[k], 6);

            List<object[]> spectra = Sent("LogExtDADData");
            // 12 spectra at 2 per second over the six seconds; argument 8 gives how many spectra a
            // call carries.
            Assert.Equal(12, spectra.Sum(a => (int)a[8]));
            // spectrum keeps counting across calls, so each spectrum is compared with the signal
            // at time spectrum/2.0.
            int spectrum = 0;
            foreach (object[] a in spectra)
            {
                double[] wavelengths = (double[])a[7];
                double[] data = (double[])a[9];
                // Every call carries the same 61 wavelengths, 200 to 260 in steps of 1, even
                // though the method's ZStep is 1.2.
                Assert.Equal(Enumerable.Range(200, 61).Select(w => (double)w), wavelengths);
                // Argument 9 holds the call's spectra back to back. Value j of spectrum s is at s
                // × 61 + j; for example, the third spectrum at wavelength 254 is at 2 × 61 + 54 =
                // 176.
                for (int s = 0; s < (int)a[8]; s++, spectrum++)
                    for (int j = 0; j < wavelengths.Length; j++)
                        Assert.Equal(InstrumentSystemClient.Signal(spectrum / 2.0, wavelengths[j]), data[s * wavelengths.Length + j], 1e-3);
            }
        }

        [Fact]
        public void AbortStopsTheLC()
        {
            LogOn();
            Inject(Sample("A,1", 10));
            Assert.True(Host.WaitFor(() => Syncs(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_INJECT) == 1, 5000));

            // ABORT is handled before RaiseDriverSyncMsg returns: the LC is no longer running, the
            // sample list is closed and DISCONNECT has been sent.
            host.RaiseDriverSyncMsg(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_ABORT);

            Assert.NotEqual(SystemState.Running, LCState());
            Assert.False(InstrumentSystemClient.SampleListOpen);
            Assert.True(Syncs(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_DISCONNECT) >= 1);
            Assert.True(Host.WaitFor(() => LCState() == SystemState.Ready, 3000));
            // Once the LC is Ready, no more ADC data may be logged; the count must stay the same
            // across two seconds and stay under six calls.
            int logged = Sent("LogExtADCData").Count;
            Thread.Sleep(2000);
            Assert.Equal(logged, Sent("LogExtADCData").Count);
            Assert.True(logged < 6);
        }

        [Fact]
        public void FailedLogonsLeaveNoListenerOfTheHostsEvents()
        {
            Host.StartService(2);
            AAORegManager.AddCred(Environment.UserDomainName, Environment.UserName, "wrong");
            // Reads the private delegate behind the AAOEventDriverSyncMsg event by reflection and
            // counts its handlers; it counts 0 when there are none.
            Func<int> listeners = () => ((Delegate)typeof(AnalystAccessObjectClass).GetField("AAOEventDriverSyncMsg", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(host))?.GetInvocationList().Length ?? 0;
            int before = listeners();
            Assert.False(new DallenorAAO().Logon(Environment.UserDomainName, Environment.UserName));

            LogOn();
            // Only the successful logon adds a handler, so the failed one left nothing subscribed
            // to the host's sync messages.
            Assert.Equal(before + 1, listeners());
        }

        [Fact]
        public void OffTurnsFlowAndLampOff()
        {
            LogOn();
            // OFF is handled before RaiseDriverSyncMsg returns, leaving both pump flow and lamp
            // off.
            host.RaiseDriverSyncMsg(AAO_ENUM_DRIVERSYNCMSG.AAO_ENUM_DRIVERSYNCMSG_OFF);

            Assert.False(InstrumentSystemClient.FlowOn);
            Assert.False(InstrumentSystemClient.LampOn);
        }
    }
}
