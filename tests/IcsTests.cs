/*
 * Drives the sample manager's data-system object and the action and wizard pages against a Server
 * made per test, reading results back as XML. Page fetches a fresh control-status document on
 * every call, so PageShows polls until a state set on the server reaches the page. Tests change
 * state through the server's sample manager or the Ics calls, then wait for it. Counter and Apply
 * measure what the prime page really pumps. Tests that build pages set
 * UpdatingPageControl.SystemName first, because it is a static that every page shares.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using IcsHost;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.CompactUtilities;
using Talrelor.DALLENOR.Remote;
using Xunit;

namespace Dallenor.Tests
{
    /// <summary>
    /// The sample manager's object for a data system (SMDICom) and the wizard and action pages,
    /// over the instrument server, as the ICS-host example joins them.
    /// </summary>
    public class IcsTests
    {
        /// <summary>
        /// Every Ics call is keyed by this name, taken from the ICS host program so both address
        /// the same system.
        /// </summary>
        private const string Sys = IcsHost.Program.SystemName;
        /// <summary>
        /// It is taken once for the class, so every test goes through this one object.
        /// </summary>
        private static readonly SMDICom Ics = CoreSMInterface.InstrumentControl;

        /// <summary>
        /// A value of the page status, at a path below its Page element.
        /// </summary>
        private static string Page(string path)
        {
            XmlDocument page = new XmlDocument();
            // A new status is fetched each call, so a repeated call sees later changes.
            page.LoadXml(Ics.GetControlStatusXml(Sys));
            // A path missing from the status makes SelectSingleNode return null, and InnerText
            // then throws.
            return page.SelectSingleNode("/Page/" + path).InnerText;
        }

        private static bool PageShows(string path, string value)
        {
            // Changes made on the server show only in a later status read, so this polls for up to
            // eight seconds.
            return Host.WaitFor(() => Page(path) == value, 8000);
        }

        [Fact]
        public void PageStatusFollowsTheInstrumentAndIsOfflineWhenTheServerStops()
        {
            // There is no using block, because the test disposes the server itself to see the page
            // go offline.
            Server server = new Server("I301");
            // Column 40 and sample 8; the page echoes them as exact setpoint text.
            server.SampleManager.SetTemperature("40", "8");
            // After this command the page's IsSMInjectValveParked must read True.
            Assert.True(server.SampleManager.DoCommand("<SetInjectValvePosition><InjectValvePosition>2</InjectValvePosition></SetInjectValvePosition>"));
            Assert.True(PageShows("ControlsState/cwl_ColumnTempSetPoint/Text", "40"));
            Assert.True(PageShows("GeneralStatus/IsSMInjectValveParked", "True"));
            Assert.Equal("8", Page("ControlsState/cwl_SampleTempSetPoint/Text"));
            // Only a positive value is required. The invariant culture keeps the decimal point
            // readable whatever the machine's locale.
            Assert.True(double.Parse(Page("ControlsState/crl_ColumnTempStatus/Text"), CultureInfo.InvariantCulture) > 0);
            Assert.Equal("On", Page("ControlsState/lsc_Running/Selection"));
            Assert.Equal("True", Page("GeneralStatus/IsLightsOn"));
            Assert.Equal("False", Page("GeneralStatus/IsDoorOpen"));
            Assert.Equal("False", Page("GeneralStatus/HasElevator"));
            // Offline reads lower-case "false"/"true" while the other GeneralStatus flags read
            // "True"/"False", and the comparisons are exact.
            Assert.Equal("false", Page("GeneralStatus/Offline"));

            // Starting a prime must show "Prime: In progress" and a visible run-time bar with a
            // maximum of 0.05.
            Ics.PrimeAutosamplerDI(Sys, 2, 10);
            Assert.True(PageShows("ControlsState/crl_State/Text", "Prime: In progress"));
            Assert.Equal("True", Page("ControlsState/crt_RunTime/Visible"));
            Assert.Equal("0.05", Page("ControlsState/crt_RunTime/MaximumValue"));

            server.Dispose();
            // This read does not wait, so the very first status after Dispose must already report
            // offline, with Running at Error and the state "Not connected".
            Assert.Equal("true", Page("GeneralStatus/Offline"));
            Assert.Equal("Error", Page("ControlsState/lsc_Running/Selection"));
            Assert.Equal("Not connected", Page("ControlsState/crl_State/Text"));
        }

        [Fact]
        public void ColumnSetpointDefaultsComeFromTheInstrumentConfiguration()
        {
            // The configuration is newline-separated key=value lines, and the defaults must take
            // the column setpoint's Minimum and Maximum from it.
            using (new Server("I302", "MinColumnHeaterTemp=20\nMaxColumnHeaterTemp=65\n"))
            {
                XmlDocument defaults = new XmlDocument();
                defaults.LoadXml(Ics.GetPageControlDefaultsXml(Sys, "SMDIControl"));
                XmlNode setpoint = defaults.SelectSingleNode("/Page/ControlsState/cwl_ColumnTempSetPoint");
                Assert.Equal("20", setpoint["Minimum"].InnerText);
                Assert.Equal("65", setpoint["Maximum"].InnerText);
            }
        }

        [Fact]
        public void WashNeedleAndLightsReachTheDeviceAndShowInTheNextStatus()
        {
            using (new Server("I303"))
            {
                Ics.WashNeedleDI(Sys, 5);
                Assert.True(PageShows("ControlsState/crl_State/Text", "Wash Needle: In progress"));
                // The state text returns to empty when the wash ends, and that is the end
                // condition waited for.
                Assert.True(PageShows("ControlsState/crl_State/Text", ""));
                // Each toggle flips the lights. The first one must turn them off, and the second
                // brings them back on.
                Ics.ToggleLights(Sys);
                Assert.True(PageShows("GeneralStatus/IsLightsOn", "False"));
                Ics.ToggleLights(Sys);
                Assert.True(PageShows("GeneralStatus/IsLightsOn", "True"));
            }
        }

        /// <summary>
        /// A counter of the device's diagnostic data, e.g. "Sample syringe" (microlitres pumped).
        /// </summary>
        private static double Counter(IInstrumentBase2 sampleManager, string name)
        {
            string data;
            sampleManager.GetDiagnosticXmlData(out data);
            // The diagnostic text holds lines such as "Sample syringe: 1200", and the regex takes
            // the digits after the name and colon. Only whole numbers match; a missing name leaves
            // the group empty, and double.Parse then throws.
            return double.Parse(Regex.Match(data, name + @": (\d+)").Groups[1].Value, CultureInfo.InvariantCulture);
        }

        private static void Apply(Server server, ActionPageControl page)
        {
            // ApplyChanges starts a prime. Waiting for the Prime function and then the Idle state
            // means the prime finished before any counter is read.
            page.ApplyChanges();
            Assert.True(server.Shows("Function", "Prime"));
            Assert.True(server.Shows("State", "Idle"));
        }

        [Fact]
        public void PrimeSyringesPageSendsCheckedNumbersAndZeroForAnUncheckedBox()
        {
            using (Server server = new Server("I304"))
            {
                // The same sample manager, reached through Globals.Remote and cast for its
                // diagnostic data.
                IInstrumentBase2 sampleManager = (IInstrumentBase2)Globals.Remote.GetRemoteInterface(server.SampleManager.Name);
                UpdatingPageControl.SystemName = Sys;
                PrimeSyringesControl page = new PrimeSyringesControl();
                CheckBox wash = Host.Find<CheckBox>(page, "ccb_WashSolvent");
                // Three purge cycles.
                Host.Find<Control>(page, "cwl_PurgeSolvent").Text = "3";
                double pumped = Counter(sampleManager, "Sample syringe");
                double washes = Counter(sampleManager, "Wash solvent");

                wash.Checked = false;
                Apply(server, page);
                // Three cycles at 100 each: a counter at 500 must read 800 afterwards, while the
                // unchecked wash box leaves the wash counter unchanged.
                Assert.Equal(pumped + 3 * 100, Counter(sampleManager, "Sample syringe"));
                Assert.Equal(washes, Counter(sampleManager, "Wash solvent"));
            }
        }

        [Fact]
        public void StartupSettingsStoredThroughTheRemoteSMComeBackAsStored()
        {
            using (Server server = new Server("I305"))
            {
                IRemoteStartup startup = (IRemoteStartup)Globals.Remote.GetRemoteInterface(server.SampleManager.Name);
                string settings = "<Startup><WashSolvent>false</WashSolvent><PurgeSolvent>true</PurgeSolvent><WashTime>15.5</WashTime><PurgeCycles>7</PurgeCycles><SampleTemperature>8.00</SampleTemperature><ColumnTemperature>45.50</ColumnTemperature><CharacterizeSeal>false</CharacterizeSeal><LampOn>false</LampOn></Startup>";
                // The settings are stored and restored with the same two flags. The string must
                // come back unchanged to the character, numbers like 8.00 and 45.50 included.
                startup.StoreSettings(false, false, settings);
                Assert.Equal(settings, startup.RestoreSettings(false, false));
            }
        }

        [Fact]
        public void CharacterizeRunningShowsTheProcedureMovesOnAndCancelEndsTheWizard()
        {
            using (new Server("I306"))
            {
                UpdatingPageControl.SystemName = Sys;
                CharacterizeRunning needle = null, seal = null;
                WizardWindow wizard = null;
                // The wizard needs its own UI thread with a message loop, because this thread
                // blocks in waits. The pages are made on that thread so they belong to it.
                Host.StartUiThread(() =>
                {
                    needle = new CharacterizeRunning(CharacterizeRunning.CharacterizeType.Needle);
                    seal = new CharacterizeRunning(CharacterizeRunning.CharacterizeType.Seal);
                    wizard = new WizardWindow("Characterize", needle, seal);
                    Application.Run(wizard);
                });
                // Reads a page's function text on the wizard's thread, which owns the control.
                Func<CharacterizeRunning, string> text = page =>
                {
                    string shown = null;
                    Host.OnUi(wizard, () => shown = page.Controls["crl_FunctionText"].Text);
                    return shown;
                };
                // wizard is assigned on the other thread, so it is checked for null before use.
                Assert.True(Host.WaitFor(() => wizard != null && wizard.Page == needle, 10000));
                Assert.True(Host.WaitFor(() => text(needle) == "Sample Manager Characterization: In progress", 10000));
                Assert.True(Host.WaitFor(() => ((ControlRunTime)needle.Controls["crt_RunTime"]).CurrentValue > 0, 5000));
                // The wizard must move from the needle page to the seal page by itself, within
                // twenty seconds.
                Assert.True(Host.WaitFor(() => wizard.Page == seal, 20000));
                Assert.True(Host.WaitFor(() => text(seal) == "Characterize Needle Seal: In progress", 10000));

                // Back asks for confirmation to cancel. BeginInvoke keeps this thread free to find
                // and answer that box.
                wizard.BeginInvoke((Action)(() => ((Button)wizard.Controls["back"]).PerformClick()));
                Form question = Host.FindMessageBox(10000);
                Assert.NotNull(question);
                // The message text is read from the box's private msgbox_text field.
                Assert.Equal(StandardResources.GetString("Wizard_CancelConfirm"), question.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(question));
                // Answering Yes ends the wizard, which the IsDisposed wait then confirms.
                Host.OnUi(question, () => question.Controls.OfType<Button>().First(b => b.Text.Contains("Yes")).PerformClick());
                Assert.True(Host.WaitFor(() => wizard.IsDisposed, 10000));
            }
        }

        [Fact]
        public void UpdateControlsXmlSetsThePagesControlsByNameAndProperty()
        {
            CharacterizeRunning page = new CharacterizeRunning();
            // The update carries a page name. The second update, addressed to
            // PrimeSyringesControl, must leave this page's text unchanged.
            UpdateControlsXml update = new UpdateControlsXml(page.Name);
            update.SetProperty("crl_FunctionText", "Text", "Characterizing");
            // Values travel as strings and reach the property as its own type, so "1.5" becomes
            // the double 1.5.
            update.SetProperty("crt_RunTime", "CurrentValue", "1.5");
            page.UpdateUserControls(update.ToString());
            Assert.Equal("Characterizing", page.Controls["crl_FunctionText"].Text);
            Assert.Equal(1.5, ((ControlRunTime)page.Controls["crt_RunTime"]).CurrentValue);

            UpdateControlsXml other = new UpdateControlsXml("PrimeSyringesControl");
            other.SetProperty("crl_FunctionText", "Text", "Another page");
            page.UpdateUserControls(other.ToString());
            Assert.Equal("Characterizing", page.Controls["crl_FunctionText"].Text);
        }

        [Fact]
        public void RuntimeStatusGivesStatusTextIsErrorFinishedAndRuntimeValueInThatOrder()
        {
            using (new Server("I307"))
            {
                XmlDocument status = new XmlDocument();
                status.LoadXml(Ics.GetRuntimeStatus(Sys));
                // The order of the child elements is checked, not only their presence.
                Assert.Equal(new[] { "StatusText", "IsError", "Finished", "RuntimeValue" }, status.DocumentElement.ChildNodes.Cast<XmlNode>().Select(n => n.Name));
                Assert.Equal("Ready", status.DocumentElement["StatusText"].InnerText);
                Assert.Equal("true", status.DocumentElement["Finished"].InnerText);
            }
        }
    }
}
