/*
 * Drives the console host's window, with the SM-DI plug-in loaded over a live instrument server,
 * as a user would. Tests choose menu commands, fill the dialogs that open and press their buttons.
 * They then read the server's state and configuration, or the text the console shows.
 * ConsoleFixture builds the server and window once for the class, on a UI thread of their own;
 * these tests share them, so several put back what they change. Other classes check the tile,
 * system page and top form over a disposed server, and the display controls' rules on their own.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ConsoleHost;
using Crownwood.DotNetMagic.Menus;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Remote;
using Xunit;

namespace Dallenor.Tests
{
    /// <summary>
    /// The instrument server, and the console host's window with the SM-DI plug-in loaded over
    /// it and its top form shown, run as the console-host example runs them.
    /// </summary>
    public sealed class ConsoleFixture : IDisposable
    {
        /// <summary>
        /// The server's serial, C200, is the value the maintenance summary has to show.
        /// </summary>
        public readonly Server Server = new Server("C200");
        public ConsoleWindow Window;
        public SampleManagerDITopForm TopForm;

        public ConsoleFixture()
        {
            // The window gets its own UI thread, so waits on the test thread never stall its
            // message loop. Every later touch of a control therefore goes through Host.OnUi or
            // BeginInvoke.
            Host.StartUiThread(() =>
            {
                Window = new ConsoleWindow();
                // Globals is pointed at this window before it runs, so that plug-in code reaching
                // the parent and system forms through Globals finds it.
                Globals.theParentForm = Window;
                Globals.theSystemForm = Window.SystemPage;
                // Plug-ins load only once the window is shown. Selecting the SM-DI node is what
                // makes its top form the active MDI child.
                Window.Shown += delegate
                {
                    Window.LoadPlugIns();
                    Select("LC System|Sample Manager DI");
                    TopForm = (SampleManagerDITopForm)Window.ActiveMdiChild;
                };
                Application.Run(Window);
            });
            // TopForm is assigned on the UI thread, so the constructor polls for up to 20 seconds
            // until the form exists and has a handle.
            Assert.True(Host.WaitFor(() => TopForm != null && TopForm.IsHandleCreated, 20000));
        }

        /// <summary>
        /// Selects a node of the navigator tree ("a|b"), as a click on it does.
        /// </summary>
        public void Select(string path)
        {
            TreeNodeCollection owner;
            // FindNode follows the path one '|'-separated name per level. Assigning SelectedNode
            // on the UI thread raises the same selection handling a click does.
            Host.OnUi(Window, () => Window.NavigatorTree.SelectedNode = Globals.FindNode(Window.NavigatorTree.Nodes, path, out owner));
        }

        public T Control<T>(string name) where T : Control
        {
            return Host.Find<T>(TopForm, name);
        }

        public string Text(string name)
        {
            return Host.Text(TopForm, name);
        }

        public bool Shows(string name, string text, int milliseconds = 8000)
        {
            return Host.WaitFor(() => Text(name) == text, milliseconds);
        }

        /// <summary>
        /// Chooses a command of the top form's menu, as a click on it does.
        /// </summary>
        public void Choose(string menu, string command)
        {
            // The first MenuControl on the top form is the menu bar. Menu and command are matched
            // by exact text, so a changed caption such as "Prime..." makes First throw.
            MenuControl bar = TopForm.Controls.OfType<MenuControl>().First();
            MenuCommand item = bar.MenuCommands.Cast<MenuCommand>().First(c => c.Text == menu).MenuCommands.Cast<MenuCommand>().First(c => c.Text == command);
            // OnClick is not public, so it is called through reflection. BeginInvoke runs it on
            // the UI thread without waiting, because most commands open a modal dialog that would
            // otherwise block the test.
            MethodInfo raise = typeof(MenuCommand).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
            TopForm.BeginInvoke((Action)(() => raise.Invoke(item, new object[] { EventArgs.Empty })));
        }

        public void Dispose()
        {
            // The window is closed on its own thread before the server it displays is disposed.
            Host.OnUi(Window, Window.Close);
            Server.Dispose();
        }
    }

    /// <summary>
    /// Through IClassFixture every test here gets the same ConsoleFixture, built before the first
    /// test and disposed after the last.
    /// </summary>
    public class ConsoleTests : IClassFixture<ConsoleFixture>
    {
        private readonly ConsoleFixture console;

        public ConsoleTests(ConsoleFixture console)
        {
            this.console = console;
        }

        private static T Dialog<T>() where T : Form
        {
            // Dialogs open asynchronously after a menu command, so this polls up to 10 seconds for
            // an open form of type T.
            return Host.FindForm<T>(10000);
        }

        [Fact]
        public void TopFormShowsTheLiveInstrument()
        {
            // Waits for the first live reading, an ambient temperature of 22.0 shown with one
            // decimal; the other fields are read straight away.
            Assert.True(console.Shows("ambientTempBox", "22.0"));
            Assert.Equal("Off", console.Text("sampleBox"));
            Assert.Equal("Inject", console.Text("injectorValve"));
            Assert.Equal("0", console.Text("pressureBox"));
            Assert.Equal(LED.Mode.On, console.Control<ConsoleStatusLED>("powerLed").Mode);
            Assert.Equal(LED.Mode.On, console.Control<ConsoleStatusLED>("statusLed").Mode);

            // A motor move while the motors are disabled puts the instrument in error.
            CachedRemoteSMDIAdapter sm = console.Server.SampleManager;
            sm.DisableMotors();
            sm.DoCommand("<SetInjectValvePosition><InjectValvePosition>2</InjectValvePosition></SetInjectValvePosition>");
            Assert.True(console.Shows("stateText", "Error"));
            Assert.NotEqual(string.Empty, console.Text("alarmText"));
            Assert.True(Host.WaitFor(() => console.Control<ConsoleStatusLED>("statusLed").Mode == LED.Mode.Error, 5000));
            // Resetting the autosampler clears the alarm, which the tests sharing this window
            // depend on.
            sm.ResetAutosampler();
            Assert.True(console.Shows("alarmText", string.Empty));
        }

        [Fact]
        public void ControlMenuPrimeWashAndResetReachTheInstrument()
        {
            // Waiting for Idle first means the Idle reached after the prime shows the prime has
            // finished, rather than the earlier state.
            Assert.True(console.Server.Shows("State", "Idle"));
            console.Choose("Control", "Prime...");
            SMDIPrime prime = Dialog<SMDIPrime>();
            // Dialog controls are changed on the dialog's own thread through Host.OnUi; Host.Click
            // then presses the named button.
            Host.OnUi(prime, () => Host.Find<NumericUpDown>(prime, "syringeCycles").Value = 2);
            Host.Click(prime, "okButton");
            Assert.True(console.Shows("stateText", "Prime: In progress"));
            Assert.True(console.Server.Shows("State", "Idle"));

            console.Choose("Control", "Wash needle...");
            Host.Click(Dialog<SMDIWashNeedle>(), "okButton");
            Assert.True(console.Shows("stateText", "Wash Needle: In progress"));

            console.Choose("Control", "Reset SM");
            // Reset SM takes the server through Initializing and back to Idle, and the test waits
            // for each state in turn.
            Assert.True(console.Server.Shows("State", "Initializing"));
            Assert.True(console.Server.Shows("State", "Idle"));
        }

        [Fact]
        public void PreferencesTurnTheLightsOffAndOn()
        {
            // The light is turned off and then on, so it ends on for the tests that follow.
            foreach (bool on in new[] { false, true })
            {
                console.Choose("Configure", "Preferences...");
                SMPreferencesExtension preferences = Dialog<SMPreferencesExtension>();
                Host.OnUi(preferences, () => preferences.TurnLightOn = on);
                Host.Click(preferences, "okButton");
                Assert.True(console.Server.Shows("IsChamberLightOn", on ? "true" : "false"));
            }
        }

        [Fact]
        public void VolumesShowTheConfiguredVolumesAndSendTheChangedOnes()
        {
            console.Choose("Configure", "Volumes...");
            SMDIConfigVolumes volumes = Dialog<SMDIConfigVolumes>();
            // LoopSizeUl is parsed with the invariant culture so that the comparison does not
            // depend on the test machine's culture.
            Assert.Equal(decimal.Parse(console.Server.Config("LoopSizeUl"), CultureInfo.InvariantCulture), Host.Find<NumericUpDown>(volumes, "loopSize").Value);
            Assert.Equal("Stainless", console.Server.Config("NeedleType"));
            // The needle combo box's index equals the NeedleType enum value, so Stainless on the
            // server selects that index.
            Assert.Equal((int)ServerLibEnum.NeedleType.Stainless, Host.Find<ComboBox>(volumes, "needleType").SelectedIndex);
            Host.OnUi(volumes, () =>
            {
                Host.Find<NumericUpDown>(volumes, "loopSize").Value = 50;
                Host.Find<ComboBox>(volumes, "needleType").SelectedIndex = (int)ServerLibEnum.NeedleType.PeekSil;
                // The syringe size is typed in as text rather than chosen by index, and it reaches
                // the server as SampleSyringeSizeUl 250.
                Host.Find<ComboBox>(volumes, "syringeSize").Text = "250";
            });
            Host.Click(volumes, "okButton");
            Assert.Equal("50", console.Server.Config("LoopSizeUl"));
            Assert.Equal("PeekSil", console.Server.Config("NeedleType"));
            Assert.Equal("250", console.Server.Config("SampleSyringeSizeUl"));

            // A new Volumes dialog shows the 50 just sent; Cancel then closes it.
            console.Choose("Configure", "Volumes...");
            volumes = Dialog<SMDIConfigVolumes>();
            Assert.Equal(50, Host.Find<NumericUpDown>(volumes, "loopSize").Value);
            Host.Click(volumes, "cancelButton");
        }

        [Fact]
        public void PreheaterShowsTheSettingAndSendsAChangedOne()
        {
            console.Choose("Configure", "Preheater...");
            SMConfigPreheater preheater = Dialog<SMConfigPreheater>();
            Assert.Equal((int)ServerLibEnum.PreheaterSet.ActivePreheater, preheater.Setting);
            Host.OnUi(preheater, () => preheater.Setting = (int)ServerLibEnum.PreheaterSet.NoActivePreheater);
            Host.Click(preheater, "okButton");
            // NoActivePreheater reaches the server as PreheaterSetting 0; ActivePreheater is then
            // set back for the other tests.
            Assert.True(Host.WaitFor(() => console.Server.Config("PreheaterSetting") == "0", 5000));
            console.Server.SampleManager.SetPreheater(ServerLibEnum.PreheaterSet.ActivePreheater);
        }

        [Fact]
        public void ColumnModuleKeepsTheConfiguredModuleUntilAnotherIsChosenThenAsksForARestart()
        {
            CachedRemoteSMDIAdapter sm = console.Server.SampleManager;
            // A top form that is not shown, so that its restart does not end the tests.
            SampleManagerDITopForm topForm = null;
            // The form is built on the window's thread, since controls belong to the thread that
            // creates them.
            Host.OnUi(console.Window, () => topForm = new SampleManagerDITopForm(sm));
            // ShowDialog blocks until the dialog closes, so it starts through BeginInvoke and the
            // test finds the dialog by polling.
            console.Window.BeginInvoke((Action)(() => new SMConfigColumnModule(sm, topForm).ShowDialog()));
            SMConfigColumnModule dialog = Dialog<SMConfigColumnModule>();
            Assert.Equal("Column Heater", Host.Find<ComboBox>(dialog, "detectedComboBox").Text);
            // OK stays disabled while the configured module is still the one chosen.
            Assert.False(Host.Find<Button>(dialog, "okButton").Enabled);

            Host.OnUi(dialog, () => Host.Find<ComboBox>(dialog, "detectedComboBox").SelectedIndex = 1);
            dialog.BeginInvoke((Action)Host.Find<Button>(dialog, "okButton").PerformClick);
            // Choosing another module brings up a Yes/No question. Yes sends
            // ColumnHeater30Active_4 and sets the top form's private applicationRestartRequired
            // flag, which is read by reflection.
            Form question = Host.FindMessageBox(10000);
            Host.OnUi(question, () => question.Controls.OfType<Button>().First(b => b.Text.Contains("Yes")).PerformClick());
            Assert.True(Host.WaitFor(() => console.Server.Config("ColumnModuleSelection") == "ColumnHeater30Active_4", 5000));
            Assert.True((bool)typeof(SampleManagerDITopForm).GetField("applicationRestartRequired", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(topForm));
            // Puts ColumnHeaterActive_3 back as the configured module.
            sm.SetColumnModuleSelection(ServerLibEnum.ColumnModuleType.ColumnHeaterActive_3);
        }

        [Fact]
        public void SampleOrganizerRefusesABadAddressAndSendsTheOrganizer()
        {
            console.Choose("Configure", "Sample organizer...");
            SMConfiguration organizer = Dialog<SMConfiguration>();
            Host.OnUi(organizer, () =>
            {
                organizer.SerialNumber = "SO1234";
                // 300 is above 255, so the address is not a valid IPv4 address; OK has to leave
                // the dialog open with an error shown.
                Host.Find<TextBox>(organizer, "ipAddress").Text = "300.1.1.1";
            });
            Host.Click(organizer, "okButton");
            Assert.True(organizer.Visible);
            Assert.NotEqual(string.Empty, Host.Find<Label>(organizer, "errorText").Text);

            Host.OnUi(organizer, () => Host.Find<TextBox>(organizer, "ipAddress").Text = "127.0.0.1");
            Host.Click(organizer, "okButton");
            string serialNumber = null, address = null;
            // The organizer ID is polled until the serial arrives. The address then has to match,
            // and the navigator has to have gained a Sample Organizer node.
            Assert.True(Host.WaitFor(() => { console.Server.SampleManager.GetSampleOrganizerID(out serialNumber, out address); return serialNumber == "SO1234"; }, 5000));
            Assert.Equal("127.0.0.1", address);
            TreeNodeCollection owner;
            Assert.NotNull(Globals.FindNode(console.Window.NavigatorTree.Nodes, "LC System|Sample Organizer", out owner));

            console.Choose("Configure", "Sample organizer...");
            organizer = Dialog<SMConfiguration>();
            // An empty serial removes the organizer: its node leaves the tree while the SM-DI top
            // form stays alive.
            Host.OnUi(organizer, () => organizer.SerialNumber = string.Empty);
            Host.Click(organizer, "okButton");
            Assert.True(Host.WaitFor(() => Globals.FindNode(console.Window.NavigatorTree.Nodes, "LC System|Sample Organizer", out owner) == null, 5000));
            Assert.False(console.TopForm.IsDisposed);
        }

        [Fact]
        public void InteractiveDisplayFollowsTheInstrumentAndItsClicksChangeIt()
        {
            console.Select("LC System|Sample Manager DI|Interactive display");
            SMDISchematicForm display = null;
            // ActiveMdiChild is read on the UI thread; the cast gives null if another page is
            // active, which NotNull then reports.
            Host.OnUi(console.Window, () => display = console.Window.ActiveMdiChild as SMDISchematicForm);
            Assert.NotNull(display);
            Func<string, string> text = name => Host.Text(display, name);
            Assert.True(Host.WaitFor(() => text("injectionValveState") == console.Server.Status("InjectionValveState"), 8000));

            // Lock takes the interactive lock, which the clicks on the display need; it is offered
            // once the SM has initialized.
            Assert.True(Host.WaitFor(() => Host.Find<Control>(display, ConsoleToolBar.ToolButton.ReleaseLockOffline.ToString()).Enabled, 8000));
            // Before Lock a click on the display opens nothing.
            Host.ClickOn(display, "injectionValveState");
            // Waits one second for a form that must not appear.
            Assert.Null(Host.FindForm<RadioParameterForm>(1000));
            Host.Click(display, ConsoleToolBar.ToolButton.ReleaseLockOffline.ToString());
            Assert.True(Host.WaitFor(() => Globals.Remote.RemoteSystem.IsInteractive, 5000));
            Assert.True(Host.WaitFor(() => !display.Exclusive, 8000));

            Host.ClickOn(display, "injectionValveState");
            RadioParameterForm valve = Dialog<RadioParameterForm>();
            // Setting 0 on the valve form is Load, as the server then reports; setting 0 on the
            // light form below turns the light off.
            Host.OnUi(valve, () => valve.Setting = 0);
            Host.Click(valve, "okButton");
            Assert.True(console.Server.Shows("InjectionValveState", "Load"));
            Assert.True(Host.WaitFor(() => text("injectionValveState") == "Load", 8000));

            Host.ClickOn(display, "chamberLight");
            RadioParameterForm light = Dialog<RadioParameterForm>();
            Host.OnUi(light, () => light.Setting = 0);
            Host.Click(light, "okButton");
            Assert.True(console.Server.Shows("IsChamberLightOn", "false"));

            Host.ClickOn(display, "columnTempSetPoint");
            ParameterForm setpoint = Dialog<ParameterForm>();
            // The setpoint form takes text, and 40 reaches the server as ColumnTempSetPointDegC.
            Host.OnUi(setpoint, () => setpoint.Setting = "40");
            Host.Click(setpoint, "okButton");
            Assert.True(console.Server.Shows("ColumnTempSetPointDegC", "40"));

            // Leaving the page gives the lock back, resets the SM and says so.
            console.Window.BeginInvoke((Action)(() => console.Select("LC System")));
            Form notice = Host.FindMessageBox(10000);
            Host.OnUi(notice, () => notice.Controls.OfType<Button>().First().PerformClick());
            Assert.False(Globals.Remote.RemoteSystem.IsInteractive);
            Assert.True(console.Server.Shows("State", "Initializing"));
            Assert.True(console.Server.Shows("State", "Idle"));
            // Turns the light back on and brings back the SM-DI page for the tests that follow.
            console.Server.SampleManager.SetChamberLight(true);
            console.Select("LC System|Sample Manager DI");
        }

        [Fact]
        public void StatusTileShowsTheInstrumentAndItsSetpointFormSendsAValue()
        {
            // The tile is found on the system page, not on the top form, and refreshes on its own.
            SMDIStatusControl tile = Host.Find<SMDIStatusControl>(console.Window.SystemPage, "SMDIStatusControl");
            Func<string, string> text = name => Host.Text(tile, name);
            Assert.True(Host.WaitFor(() => text("ambientTempBox") == "22.0", 8000));

            // ShowSetSampleTemp opens a modal form, so it is started without waiting.
            tile.BeginInvoke((Action)(() => tile.ShowSetSampleTemp()));
            ParameterForm form = Dialog<ParameterForm>();
            Host.OnUi(form, () => form.Setting = "8");
            Host.Click(form, "okButton");
            Assert.True(console.Server.Shows("SampleTempSetPointDegC", "8"));
            Assert.True(Host.WaitFor(() => text("sampleBox") == "8", 8000));
            // Sets both temperature setpoints back to off for the other tests.
            console.Server.SampleManager.SetTemperature(ConsoleTextBox.OffText, ConsoleTextBox.OffText);
        }

        [Fact]
        public void MaintenanceSummaryShowsTheCountersOfTheDevice()
        {
            console.Choose("Maintain", "Maintenance summary...");
            Talrelor.DALLENOR.CommonForms.SummaryForm summary = Dialog<Talrelor.DALLENOR.CommonForms.SummaryForm>();
            string shown = null;
            // Each row becomes "name=value" from sub-items 1 and 2, so "=C200" matches the row
            // whose value is the server's serial.
            Host.OnUi(summary, () => shown = string.Join("\n", Host.Find<ListView>(summary, "propertyList").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text + "=" + i.SubItems[2].Text)));
            Assert.Contains("=C200", shown);
            Host.OnUi(summary, summary.Close);
        }

        [Fact]
        public void DiagnosticDataTakesEachCounterFromItsSection()
        {
            SMDIDiagnosticData data = new SMDIDiagnosticData(console.Server.SampleManager);
            // From "T-axis: 40 re-home: 3" only 40 is taken. The two "Lost steps checks" lines are
            // told apart by the section heading above them, so 7 under Sample syringe is kept and
            // 99 under Wash syringe is not. "Sample syringe: 12" is written as 12.00.
            Assert.True(data.Parse("Version: 1.80 CS: 0x1A2B\nSM sn: X1\nT-axis: 40 re-home: 3\nSample syringe: 12\n" +
                "Sample syringe:\nLost steps checks: 7\nWash syringe:\nLost steps checks: 99\n" +
                "Chamber temp:\nChanges: 5\nColumn temp:\nChanges: 6\n"));
            XmlDocument properties = new XmlDocument();
            properties.LoadXml(data.GetXml());
            Func<string, string> value = name => properties.SelectSingleNode("//Property[@name='" + name + "']").InnerText;
            Assert.Equal("0x1A2B", value("Checksum"));
            Assert.Equal("40", value("T axis"));
            Assert.Equal("12.00", value("Sample syringe"));
            Assert.Equal("7", value("Lost-step checks"));
            Assert.Equal("5", value("Chamber temperature changes"));
            Assert.Equal("6", value("Column temperature changes"));
        }

        [Fact]
        public void DiagnosticDataReadsTheDevicesDecimalPointInACommaCulture()
        {
            SMDIDiagnosticData data = new SMDIDiagnosticData(console.Server.SampleManager);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // In de-DE the decimal separator is a comma, yet the device's "12.5" still has to
                // read as twelve and a half, written 12.50.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.True(data.Parse("Sample syringe: 12.5\n"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            XmlDocument properties = new XmlDocument();
            properties.LoadXml(data.GetXml());
            Assert.Equal("12.50", properties.SelectSingleNode("//Property[@name='Sample syringe']").InnerText);
        }

        [Fact]
        public void ColumnSetpointFormRefusesOutOfRangeAndSendsTheNewValue()
        {
            Host.ClickOn(console.TopForm, "columnBox");
            ParameterForm form = Dialog<ParameterForm>();

            Host.OnUi(form, () => form.Setting = "95");
            Host.Click(form, "okButton");
            Assert.True(form.Visible);
            // 95 is above the allowed 4 to 90, so the form stays open and states that range in its
            // error text.
            Assert.Contains("4 to 90", Host.Find<Control>(form, "errorText").Text);

            Host.OnUi(form, () => form.Setting = "45");
            Host.Click(form, "okButton");
            Assert.True(console.Server.Shows("ColumnTempSetPointDegC", "45"));
            Assert.True(console.Shows("columnBox", "45"));
        }

        [Fact]
        public void ToolbarStopsTheFlowAndReturnsHome()
        {
            // The Labeled tool button stops the flow, so pump 0 reports a flow rate of 0.000.
            Host.Click(console.TopForm, ConsoleToolBar.ToolButton.Labeled.ToString());
            XmlDocument pump = new XmlDocument();
            pump.LoadXml(Globals.Remote.RemoteSystem.Pump(0).StatusXml);
            Assert.Equal("0.000", pump.DocumentElement["FlowRate"].InnerText);

            // Home makes another MDI child active. The active child is read on the UI thread on
            // every poll.
            Host.Click(console.TopForm, ConsoleToolBar.ToolButton.Home.ToString());
            Form active = null;
            Assert.True(Host.WaitFor(() => { Host.OnUi(console.Window, () => active = console.Window.ActiveMdiChild); return active != null && active != console.TopForm; }, 5000));

            // Home selects the system's node, so a click on the SM-DI node brings its page back.
            console.Select("LC System|Sample Manager DI");
            Assert.True(Host.WaitFor(() => { Host.OnUi(console.Window, () => active = console.Window.ActiveMdiChild); return active == console.TopForm; }, 5000));
        }
    }

    /// <summary>
    /// The console's SM-DI tile and top form over an instrument server that has stopped.
    /// </summary>
    public class ConsoleWithoutServerTests
    {
        /// <summary>
        /// The server is disposed when the using block ends, so the adapter returned belongs to a
        /// stopped server.
        /// </summary>
        private static CachedRemoteSMDIAdapter StoppedServer(string serial)
        {
            using (Server server = new Server(serial))
                return server.SampleManager;
        }

        [Fact]
        public void StatusTileIsBuiltAndUpdatesWithTheServerStopped()
        {
            SMDIStatusControl tile = new SMDIStatusControl(StoppedServer("C201"), false);
            Assert.NotNull(Host.Find<Control>(tile, "sampleBox"));
            // Updating the tile must not throw, even though the server no longer answers.
            tile.UpdateControl();
        }

        [Fact]
        public void SystemPageUpdatesWithTheServerStopped()
        {
            // Only starts and stops a server for C203; the new system page then has to update
            // without throwing.
            StoppedServer("C203");
            using (SystemPage page = new SystemPage())
                page.UpdateSystemImage();
        }

        [Fact]
        public void TopFormWithTheServerStoppedFailsRatherThanComingBackHalfBuilt()
        {
            CachedRemoteSMDIAdapter sm = StoppedServer("C202");
            // Construction has to throw rather than hand back a partly built form.
            Assert.ThrowsAny<Exception>(() => new SampleManagerDITopForm(sm));
        }
    }

    /// <summary>
    /// The rules the console's display rests on.
    /// </summary>
    public class ConsoleControlTests
    {
        [Fact]
        public void ConsoleLabelRoundsReportedNumbersAndKeepsText()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                ConsoleLabel label = new ConsoleLabel();
                label.DecimalPlaces = 1;
                // In de-DE with one decimal place, "29.14" shows "29,1": numbers are read with a
                // point and written in the current culture. Text such as "Off" is kept, 0 places
                // round "0.4" to "0", and -1 leaves the text exactly as given.
                label.Text = "29.14";
                Assert.Equal("29,1", label.Text);
                label.Text = "Off";
                Assert.Equal("Off", label.Text);
                label.DecimalPlaces = 0;
                label.Text = "0.4";
                Assert.Equal("0", label.Text);
                label.DecimalPlaces = -1;
                label.Text = "29.14";
                Assert.Equal("29.14", label.Text);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void StatusLedFollowsTheInstrumentsLedState()
        {
            ConsoleStatusLED led = new ConsoleStatusLED();
            Assert.Equal(LED.Mode.On, led.StringToMode("On"));
            Assert.Equal(LED.Mode.Off, led.StringToMode("Off"));
            Assert.Equal(LED.Mode.Error, led.StringToMode("Error"));
            // Any text other than On, Off and Error, such as Blinking, maps to Undefined.
            Assert.Equal(LED.Mode.Undefined, led.StringToMode("Blinking"));
        }

        [Fact]
        public void RealtimeThreadFetchesInTheBackgroundAndDisplaysOnTheOwnersThread()
        {
            int uiThread = 0, fetchThread = 0, displayThread = 0;
            object displayed = null;
            Form owner = null;
            RealtimeThread realtime = null;
            Host.StartUiThread(() =>
            {
                owner = new Form();
                uiThread = Thread.CurrentThread.ManagedThreadId;
                realtime = new RealtimeThread(owner);
                // The fetch handler records its thread and hands status back through its out
                // parameter, and the display handler records its own thread.
                realtime.RealTimeThreadEvent += (out object status) => { fetchThread = Thread.CurrentThread.ManagedThreadId; status = "status"; };
                realtime.DisplayStatusDataEvent += status => { displayThread = Thread.CurrentThread.ManagedThreadId; displayed = status; };
                // Updates start only once the form is shown, when the owner has a handle to
                // marshal the display call through.
                owner.Shown += delegate { realtime.EnableUpdates = true; };
                Application.Run(owner);
            });

            Assert.True(Host.WaitFor(() => displayed != null, 5000));
            Assert.Equal("status", displayed);
            // The display ran on the owner's UI thread and the fetch ran on another thread.
            Assert.Equal(uiThread, displayThread);
            Assert.NotEqual(uiThread, fetchThread);

            Host.OnUi(owner, () => realtime.EnableUpdates = false);
            // The first sleep lets an update already under way finish before displayed is cleared;
            // after the second sleep, no further display may have happened.
            Thread.Sleep(1500);
            displayed = null;
            Thread.Sleep(1500);
            Assert.Null(displayed);
            Host.OnUi(owner, owner.Close);
        }
    }
}
