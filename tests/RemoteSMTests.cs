/*
 * Starts DallenorServer.exe under mono as a separate process for each test, on a free port, and
 * connects to it through Globals' remote system to obtain a CachedRemoteSMDIAdapter. Server owns
 * that process and parses the adapter's status and configuration XML. Its Shows method polls,
 * because a command reaches the status only after the server collates it. Tests give each server a
 * serial number and optional device settings, issue commands, and check status elements or results
 * XML. Each Server must be disposed, which kills its process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Remote;
using Xunit;

namespace Dallenor.Tests
{
    /// <summary>
    /// The instrument server run as its own process, and the client's connection to it.
    /// </summary>
    public sealed class Server : IDisposable
    {
        private readonly Process process;
        public readonly CachedRemoteSMDIAdapter SampleManager;

        public Server(string serial, string deviceSettings = null)
        {
            // The port reaches the child through its own environment. It is also set in this
            // process's environment before CreateRemoteSystem, so the client connects to that same
            // port.
            int port = Host.FreePort();
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DallenorServer.exe") + "\" " + serial);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.EnvironmentVariables["DALLENOR_SERVER_PORT"] = port.ToString();
            if (deviceSettings != null)
            {
                // Always the same temporary path, overwritten by each server that has settings;
                // the child finds it through SM_DEVICE_SETTINGS.
                string file = Path.Combine(Path.GetTempPath(), "dallenor-tests-smdevice.settings");
                File.WriteAllText(file, deviceSettings);
                start.EnvironmentVariables["SM_DEVICE_SETTINGS"] = file;
            }
            process = Process.Start(start);
            // Blocks until the child prints its first line, which requires redirected output.
            // Checking the "DallenorServer:" prefix makes sure the server is ready before the
            // client connects.
            Assert.StartsWith("DallenorServer:", process.StandardOutput.ReadLine());
            Environment.SetEnvironmentVariable("DALLENOR_SERVER_PORT", port.ToString());
            Globals.CreateRemoteSystem(null);
            // The adapter is looked up by the instrument type that Identity.Info reports.
            SampleManager = Globals.GetRemoteInstrument<CachedRemoteSMDIAdapter>(Identity.Info().InstrumentType);
        }

        public string Status(string element)
        {
            return Element(SampleManager.AutosamplerStatusXml, element);
        }

        public string Config(string element)
        {
            return Element(SampleManager.AutosamplerConfig, element);
        }

        private static string Element(string xml, string element)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            // Returns the text of the named child of the root element. If that element is absent,
            // the indexer yields null and InnerText throws NullReferenceException.
            return document.DocumentElement[element].InnerText;
        }

        /// <summary>
        /// Waits until the status that the server collates shows this value.
        /// </summary>
        public bool Shows(string element, string value, int milliseconds = 6000)
        {
            // Polls until the status element equals value; false after the timeout, which defaults
            // to 6 seconds.
            return Host.WaitFor(() => Status(element) == value, milliseconds);
        }

        public void Dispose()
        {
            // Kill is followed by WaitForExit, so the server has ended before Dispose returns.
            process.Kill();
            process.WaitForExit();
        }
    }

    public class RemoteSMTests
    {
        [Fact]
        public void NameStatusAndConfigurationComeFromTheDevice()
        {
            using (Server server = new Server("T100"))
            {
                CachedRemoteSMDIAdapter sm = server.SampleManager;
                Assert.Equal("ACQ-FTN#T100", sm.Name);
                Assert.Equal("T100", sm.SerialNumber);
                Assert.True(sm.IsOnLine);
                Assert.Equal("Idle", server.Status("State"));
                XmlDocument config = new XmlDocument();
                config.LoadXml(sm.ConfigurationXml);
                Assert.Equal("CPSMDI_5", config.DocumentElement["ProductID"].InnerText);
                Assert.Equal("T100", config.DocumentElement["SerialNumber"].InnerText);
            }
        }

        [Fact]
        public void FeatureFlagsFollowTheDeviceConfiguration()
        {
            using (Server server = new Server("T101"))
            {
                CachedRemoteSMDIAdapter sm = server.SampleManager;
                // Without a settings file the device reports a column heater limited to 4–90
                // degrees, a switch box and a preheater, but no elevator.
                Assert.True(sm.HasColumnHeater);
                Assert.Equal(4f, sm.MinColumnHeaterTemp);
                Assert.Equal(90f, sm.MaxColumnHeaterTemp);
                Assert.False(sm.HasElevator);
                Assert.True(sm.HasSwitchBox);
                Assert.True(sm.HasPreHeater);
                Assert.Equal(ServerLibEnum.ColumnModuleType.ColumnHeaterActive_3, sm.ColumnModuleType);
            }
            // Settings are newline-separated key=value lines. Here they remove the heater,
            // preheater and switch box, while the sample organizer entries make HasElevator true.
            using (Server server = new Server("T102", "ColumnHeater=false\nHasPreheater=false\nHasColumnModuleSwitchbox=false\nSampleOrganizerSerialNumber=SO7\nSampleOrganizerAddress=127.0.0.1\n"))
            {
                CachedRemoteSMDIAdapter sm = server.SampleManager;
                Assert.False(sm.HasColumnHeater);
                Assert.True(sm.HasElevator);
                Assert.False(sm.HasSwitchBox);
                Assert.False(sm.HasPreHeater);
            }
        }

        [Fact]
        public void AColumnHeaterWithAFractionalLimitIsFoundWhereTheDecimalMarkIsAComma()
        {
            string locale = Environment.GetEnvironmentVariable("LC_ALL");
            // The French locale is set only while the child starts, so the server inherits a comma
            // as its decimal mark. It is restored right away; a null value removes the variable
            // again.
            Environment.SetEnvironmentVariable("LC_ALL", "fr_FR.UTF-8");
            Server server = new Server("T107", "MaxColumnHeaterTemp=87.5\n");
            Environment.SetEnvironmentVariable("LC_ALL", locale);
            using (server)
            {
                Assert.True(server.SampleManager.HasColumnHeater);
                // The server must still read "87.5" as 87.5 rather than fail or misparse under
                // that locale.
                Assert.Equal(87.5f, server.SampleManager.MaxColumnHeaterTemp);
            }
        }

        [Fact]
        public void TemperatureSetpointsReachTheDeviceAsTheConsoleTypesThem()
        {
            using (Server server = new Server("T103"))
            {
                CachedRemoteSMDIAdapter sm = server.SampleManager;
                // Setpoints are strings as typed into the console. The lowercased off text below
                // checks that case does not matter.
                sm.SetTemperature("45", "10");
                Assert.True(server.Shows("ColumnTempSetPointDegC", "45"));
                Assert.Equal("On", server.Status("ColumnTempState"));
                Assert.Equal("10", server.Status("SampleTempSetPointDegC"));
                // Parsed with the invariant culture; a reading above 30 shows the heater is
                // actually working toward 45.
                Assert.True(Host.WaitFor(() => double.Parse(server.Status("ColumnTemperatureDegC"), System.Globalization.CultureInfo.InvariantCulture) > 30, 6000));

                sm.SetTemperature(ConsoleTextBox.OffText.ToLower(), "12");
                Assert.True(server.Shows("ColumnTempState", "Off"));
                Assert.Equal("12", server.Status("SampleTempSetPointDegC"));

                // Out of the column heater's range, and not a number: the device refuses the
                // first and the second never reaches it; either way the sample setpoint is skipped.
                sm.SetTemperature("150", "15");
                sm.SetTemperature("warm", "20");
                // After "0" the sample setpoint reaches 14, yet the column stays Off with its
                // earlier 45. So "150", "warm" and "0" all left the column unchanged.
                sm.SetTemperature("0", "14");
                Assert.True(server.Shows("SampleTempSetPointDegC", "14"));
                Assert.Equal("Off", server.Status("ColumnTempState"));
                Assert.Equal("45", server.Status("ColumnTempSetPointDegC"));
            }
        }

        [Fact]
        public void CommandsChangeTheDeviceAndShowInTheNextStatus()
        {
            using (Server server = new Server("T104"))
            {
                CachedRemoteSMDIAdapter sm = server.SampleManager;
                // Prime must show Running first and then return to Idle on its own.
                sm.PrimeAutosamplerDI(2, 1);
                Assert.True(server.Shows("Function", "Prime"));
                Assert.Equal("Running", server.Status("State"));
                Assert.True(server.Shows("State", "Idle"));

                sm.WashNeedleDI(5);
                Assert.True(server.Shows("Function", "Wash Needle"));
                Assert.True(server.Shows("State", "Idle"));

                sm.TurnLightOn(false);
                Assert.True(server.Shows("IsChamberLightOn", "false"));
                sm.SetChamberLight(true);
                Assert.True(server.Shows("IsChamberLightOn", "true"));

                // Raw XML commands go through DoCommand, which returns true when accepted.
                // Position 2 reads back as "Load".
                Assert.True(sm.DoCommand("<SetInjectValvePosition><InjectValvePosition>2</InjectValvePosition></SetInjectValvePosition>"));
                Assert.True(server.Shows("InjectionValveState", "Load"));

                Assert.True(sm.DoCommand("<Startup/>"));
                Assert.True(server.Shows("Function", "System Startup"));

                sm.ResetAutosampler();
                // A reset passes through Initializing to Idle and leaves the valve back at
                // "Inject".
                Assert.True(server.Shows("State", "Initializing"));
                Assert.True(server.Shows("State", "Idle"));
                Assert.Equal("Inject", server.Status("InjectionValveState"));
            }
        }

        private static XmlElement Results(Server server, Func<bool> start, string function, Func<string> results)
        {
            // start must report success, and the named function must appear before the wait for
            // Idle (up to 15 seconds). The results are read only after that.
            Assert.True(start());
            Assert.True(server.Shows("Function", function));
            Assert.True(server.Shows("State", "Idle", 15000));
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(results());
            return doc.DocumentElement;
        }

        [Fact]
        public void DiagnosticTestsRunAndTheirResultsAreReadBack()
        {
            using (Server server = new Server("T105"))
            {
                CachedRemoteSMDIAdapter sm = server.SampleManager;
                string xml = null;

                // xml is filled through the out parameter inside the lambda. Unlike the other two
                // tests, this one does not assert the Get call's return value.
                XmlElement leak = Results(server, sm.StaticTestSampleSyr, "Static Sample Syringe Test", () => { sm.GetStaticTestSampleSyrResults(out xml); return xml; });
                Assert.Equal("true", leak["PressFinished"].InnerText);
                Assert.NotEmpty(leak["AvrLeakPsiSec"].InnerText);

                XmlElement seal = Results(server, sm.CalibrateSeal, "Characterize Needle Seal", () => { Assert.True(sm.GetCalibrateSealResults(out xml)); return xml; });
                Assert.Equal("true", seal["PassCalSeal"].InnerText);

                XmlElement readiness = Results(server, sm.NeedleSealReadinessTest, "Seal Readiness Test", () => { Assert.True(sm.GetNeedleSealReadinessResults(out xml)); return xml; });
                Assert.Equal("true", readiness["PassNeedleSealReadiness"].InnerText);
            }
        }

        [Fact]
        public void DefaultPlateSetupIsWrittenReadBackAndUsedForTheTraversal()
        {
            using (Server server = new Server("T106"))
            {
                // The editor interface is looked up by the adapter's name. The setup file is
                // deleted so that ReadPlateSetup has to write a default one.
                IEditorManager editor = (IEditorManager)Globals.Remote.GetRemoteInterface(server.SampleManager.Name);
                string setupFile = Path.Combine(DallenorSettings.InstrumentsDirectory, "Plates", server.SampleManager.Name + " Plate Setup.xml");
                File.Delete(setupFile);

                editor.ReadPlateSetup();
                Assert.True(File.Exists(setupFile));
                // The default setup uses HorizontalDiscontinuous traversal with two plates, at
                // positions 1 and 2.
                Assert.Equal("HorizontalDiscontinuous", editor.PlateTraversal);
                XmlDocument layout = new XmlDocument();
                layout.LoadXml(editor.BedLayout);
                Assert.Equal(new[] { "1", "2" }, layout.SelectNodes("/BedLayout/Plates/Plate/Position").Cast<XmlNode>().Select(n => n.InnerText));

                // Setting the traversal rewrites it in every plate definition of BedLayout, here
                // both plates.
                editor.PlateTraversal = "VerticalContinuous";
                layout.LoadXml(editor.BedLayout);
                Assert.Equal(new[] { "VerticalContinuous", "VerticalContinuous" }, layout.SelectNodes("//PlateDef/Referencing/PlateTraversal").Cast<XmlNode>().Select(n => n.InnerText));

                // A setup file that is not valid XML makes ReadPlateSetup fall back to the default
                // traversal and two plates.
                File.WriteAllText(setupFile, "not a plate setup");
                editor.ReadPlateSetup();
                Assert.Equal("HorizontalDiscontinuous", editor.PlateTraversal);
                layout.LoadXml(editor.BedLayout);
                Assert.Equal(2, layout.SelectNodes("/BedLayout/Plates/Plate").Count);
            }
        }
    }
}
