/*
 * Runs the SM-DI control panel against live servers: a shared fixture puts one panel in a form on
 * its own UI thread and connects it, and the tests drive it through its private pop-up menu, its
 * setpoint boxes and the instrument's own commands. Each test checks the result either in the
 * panel's labels and status LED or in the server's reported state. The tests in ControlPanelTests
 * share one panel and one server, so each leaves the instrument where the next can start: idle and
 * with its LED on. ControlPanelWithoutServerTests builds its own panels, one against a server
 * already stopped and one against a server stopped while connected.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Menus;
using Microsoft.Win32;
using Talrelor.DALLENOR;
using Xunit;

namespace Dallenor.Tests
{
    /// <summary>
    /// The SM-DI control panel in a host's window, made as the control-panel host example makes
    /// it: registered, created with the instrument id, connected with the console's arguments.
    /// </summary>
    public sealed class ControlPanelFixture : IDisposable
    {
        /// <summary>
        /// One server for every test in the class; Dispose stops it after the panel's window is
        /// closed.
        /// </summary>
        public readonly Server Server = new Server("C300");
        /// <summary>
        /// The address the panel connects to, and the arguments the launched console is expected to
        /// receive.
        /// </summary>
        public readonly string ConsoleArgs = string.Format("tcp://127.0.0.1:{0}/{1}", Globals.ServerPort, Globals.RemoteObjectName);
        public SMDIControlPanel Panel;
        public bool Connected;

        public ControlPanelFixture()
        {
            // As in the host's own process, the panel is created before any server answers.
            Globals.CreateRemoteSystem(string.Format("tcp://127.0.0.1:{0}/{1}", Host.FreePort(), Globals.RemoteObjectName));
            Panel = Show(Server.SampleManager.Name, ConsoleArgs, out Connected);
        }

        /// <summary>
        /// Builds, connects and shows a panel on a new UI thread, then returns it once its window
        /// has been shown. The connection result comes back through connected, and the assert fails
        /// the calling test if the window is not shown within 20 seconds.
        /// </summary>
        public static SMDIControlPanel Show(string id, string consoleArgs, out bool connected)
        {
            SMDIControlPanel panel = null;
            bool result = false;
            Host.StartUiThread(() =>
            {
                ControlPanelHost.Program.Register(typeof(SMDIControlPanel));
                SMDIControlPanel created = new SMDIControlPanel(id);
                // ConnectToServer runs before the window exists, so connected reports the first
                // attempt only.
                result = created.ConnectToServer(consoleArgs);
                Form window = new Form();
                window.ClientSize = created.Size;
                window.Controls.Add(created);
                // The panel is published only after Shown fires. The wait below therefore ends
                // after both the connect and the first paint, and result has already been written
                // by then.
                window.Shown += delegate { panel = created; };
                // Application.Run blocks this UI thread until the window is closed in Dispose or
                // at the end of a test.
                Application.Run(window);
            });
            Assert.True(Host.WaitFor(() => panel != null, 20000));
            connected = result;
            return panel;
        }


        public bool Shows(string name, string text)
        {
            // Polls for up to 8 seconds, because panel labels update from server events rather
            // than at once.
            return Host.WaitFor(() => Host.Text(Panel, name) == text, 8000);
        }

        public static LED.Mode Led(SMDIControlPanel panel)
        {
            return Host.Find<ConsoleStatusLED>(panel, "statusLed").Mode;
        }

        /// <summary>
        /// Right-clicks the panel and chooses a command of its pop-up menu.
        /// </summary>
        public void Choose(string text)
        {
            // Reads the private popup field and the command's private Item, so renaming either one
            // breaks this helper.
            PopupMenu popup = (PopupMenu)typeof(SMDIControlPanel).GetField("popup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Panel);
            MenuCommand command = popup.MenuCommands.Cast<MenuCommand>().First(c => c.Text == text);
            ToolStripItem item = (ToolStripItem)typeof(MenuCommand).GetProperty("Item", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(command);
            Control label = Host.Find<Control>(Panel, "label14");
            MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
            // Sends a right-button mouse-up to label14 on the UI thread, which makes the panel
            // open its pop-up menu.
            Panel.BeginInvoke((Action)(() => mouseUp.Invoke(label, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) })));
            // The item becomes visible only once the menu is open; it must also be enabled, or the
            // click below would do nothing.
            Assert.True(Host.WaitFor(() => item.Visible, 5000));
            Assert.True(item.Enabled);
            Panel.BeginInvoke((Action)item.PerformClick);
        }

        public void Dispose()
        {
            // Closing the form ends Application.Run and lets the UI thread exit before the server
            // stops.
            Form window = Panel.FindForm();
            Host.OnUi(window, window.Close);
            Server.Dispose();
        }
    }

    public class ControlPanelTests : IClassFixture<ControlPanelFixture>
    {
        private readonly ControlPanelFixture host;

        public ControlPanelTests(ControlPanelFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void RegistrationMarksTheControlSafeForScripting()
        {
            // The control's class key in HKEY_CLASSES_ROOT; registration must have added both
            // category subkeys under Implemented Categories.
            string categories = @"CLSID\{D1E3EC67-2767-49e3-A9C7-D51B59E8E83E}\Implemented Categories\";
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey(categories + "{7DD95801-9882-11CF-9FA9-00AA006C42C4}"));
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey(categories + "{7DD95802-9882-11CF-9FA9-00AA006C42C4}"));
        }

        [Fact]
        public void PanelShowsTheInstrumentAndFollowsIt()
        {
            Assert.True(host.Connected);
            // The initial reading shows the panel has received data, not merely that it connected.
            Assert.True(host.Shows("sampleTempBox", "22.0"));
            Assert.Equal("(Column Heater)", Host.Text(host.Panel, "columnModuleSelected"));

            // A motor move while the motors are disabled puts the instrument in error.
            CachedRemoteSMDIAdapter sm = host.Server.SampleManager;
            sm.DisableMotors();
            sm.DoCommand("<SetInjectValvePosition><InjectValvePosition>2</InjectValvePosition></SetInjectValvePosition>");
            Assert.True(Host.WaitFor(() => ControlPanelFixture.Led(host.Panel) == LED.Mode.Error, 8000));
            Assert.NotEqual(string.Empty, Host.Text(host.Panel, "stateText"));
            // The reset must bring the LED back on, because the tests after this one share the
            // same instrument.
            sm.ResetAutosampler();
            Assert.True(Host.WaitFor(() => ControlPanelFixture.Led(host.Panel) == LED.Mode.On, 8000));
        }

        [Fact]
        public void MenuOpensPrimeAndWashNeedleAndResetsTheInstrument()
        {
            // Starting from Idle makes it possible to see the later Initializing state as a change
            // caused by Reset SM.
            Assert.True(host.Server.Shows("State", "Idle"));
            host.Choose("Prime...");
            // Each dialog is cancelled, so opening Prime and Wash needle changes nothing on the
            // instrument.
            Host.Click(Host.FindForm<SMDIPrime>(10000), "cancelButton");
            host.Choose("Wash needle...");
            Host.Click(Host.FindForm<SMDIWashNeedle>(10000), "cancelButton");

            host.Choose("Reset SM");
            // Reset SM must pass through Initializing and then return to Idle, leaving the shared
            // instrument ready for the next test.
            Assert.True(host.Server.Shows("State", "Initializing"));
            Assert.True(host.Server.Shows("State", "Idle"));
        }

        [Fact]
        public void LaunchConsoleStartsTheConsoleOnThisServer()
        {
            string console = Path.Combine(DallenorSettings.BinDirectory, CPConsoleButton.ConsoleProgram + ".exe");
            Func<Process, string> commandLine = p =>
            {
                // /proc/<pid>/cmdline separates arguments with NUL and also ends with one.
                // Replacing each NUL with a space leaves a trailing space, which the EndsWith
                // check below expects. Processes whose file cannot be read yield an empty string
                // and never match.
                try { return File.ReadAllText("/proc/" + p.Id + "/cmdline").Replace('\0', ' '); }
                catch (IOException) { return string.Empty; }
            };
            host.Choose("Launch Dallenor UPLC Console");
            Process launched = null;
            // The console is found by its full path on the command line, checked across every
            // running process for up to 10 seconds.
            Assert.True(Host.WaitFor(() => (launched = Process.GetProcesses().FirstOrDefault(p => commandLine(p).Contains(console))) != null, 10000));
            Assert.EndsWith(console + " " + host.ConsoleArgs + " ", commandLine(launched));
            launched.Kill();
        }

        [Fact]
        public void SetpointClickSendsTheNewValue()
        {
            Host.ClickOn(host.Panel, "columnBox");
            ParameterForm form = Host.FindForm<ParameterForm>(10000);
            // Setting is assigned on the form's UI thread, as a user typing 45 would do.
            Host.OnUi(form, () => form.Setting = "45");
            Host.Click(form, "okButton");
            // The value must reach the server first and then come back to the panel's columnBox.
            Assert.True(host.Server.Shows("ColumnTempSetPointDegC", "45"));
            Assert.True(host.Shows("columnBox", "45"));
        }
    }

    public class ControlPanelWithoutServerTests
    {
        [Fact]
        public void WithTheServerStoppedConnectFailsAndThePanelShowsNotConnected()
        {
            string consoleArgs;
            using (Server server = new Server("C301"))
                consoleArgs = string.Format("tcp://127.0.0.1:{0}/{1}", Globals.ServerPort, Globals.RemoteObjectName);
            bool connected;
            SMDIControlPanel panel = ControlPanelFixture.Show("ACQ-FTN#C301", consoleArgs, out connected);
            Assert.False(connected);
            Assert.True(Host.WaitFor(() => Host.Text(panel, "stateText") == "Not connected", 8000));
            Assert.Equal(LED.Mode.Off, ControlPanelFixture.Led(panel));
            Form window = panel.FindForm();
            Host.OnUi(window, window.Close);
        }

        [Fact]
        public void WhenTheServerStopsThePanelShowsNotConnectedAndGreysItsMenu()
        {
            Server server = new Server("C302");
            bool connected;
            SMDIControlPanel panel = ControlPanelFixture.Show(server.SampleManager.Name, string.Format("tcp://127.0.0.1:{0}/{1}", Globals.ServerPort, Globals.RemoteObjectName), out connected);
            Assert.True(connected);
            Assert.True(Host.WaitFor(() => ControlPanelFixture.Led(panel) == LED.Mode.On, 8000));
            // Stops the server the panel is already connected to, so the panel's state moves from
            // On to Not connected.
            server.Dispose();
            Assert.True(Host.WaitFor(() => Host.Text(panel, "stateText") == "Not connected", 8000));
            Assert.Equal(LED.Mode.Off, ControlPanelFixture.Led(panel));

            // The pop-up menu's Update handlers, run as a right-click runs them.
            PopupMenu popup = (PopupMenu)typeof(SMDIControlPanel).GetField("popup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
            MethodInfo update = typeof(MenuCommand).GetMethod("OnUpdate", BindingFlags.Instance | BindingFlags.NonPublic);
            Host.OnUi(panel, () =>
            {
                // Runs every command's Update handler on the UI thread, so each one recomputes its
                // Enabled state.
                foreach (MenuCommand command in popup.MenuCommands)
                    update.Invoke(command, new object[] { EventArgs.Empty });
            });
            // With no server, the commands that open instrument dialogs must be greyed out.
            Assert.False(popup.MenuCommands.Cast<MenuCommand>().First(c => c.Text == "Prime...").Enabled);
            Assert.False(popup.MenuCommands.Cast<MenuCommand>().First(c => c.Text == "Wash needle...").Enabled);
            Form window = panel.FindForm();
            Host.OnUi(window, window.Close);
        }
    }
}
