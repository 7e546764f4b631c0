/*
 * Drives the SM-DI console's Maintain and Troubleshoot menus through a ConsoleFixture that every
 * test in the class shares. The console and its server stay up between tests, so each test must
 * close its dialog and leave the instrument idle. A test picks a menu item, finds the dialog and
 * runs it through Run, which clicks Start and waits for a running status and then for Passed or
 * Failed. It then compares the dialog's text with the sample manager's results XML, read by
 * Result. Printed turns a dialog's printout into lines and checks its right edge; Show opens
 * service dialogs directly.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Remote;
using Xunit;

namespace Dallenor.Tests
{
    /// <summary>
    /// The Maintain and Troubleshoot menus of the SM-DI console: each procedure runs on the
    /// instrument from its dialog and shows its result.
    /// </summary>
    public class MaintainTests : IClassFixture<ConsoleFixture>
    {
        /// <summary>
        /// IClassFixture gives this class one fixture instance, so all tests share it.
        /// </summary>
        private readonly ConsoleFixture console;

        public MaintainTests(ConsoleFixture console)
        {
            this.console = console;
        }

        private static bool Shows(Form form, string name, Func<string, bool> shown, int milliseconds = 15000)
        {
            // Each poll reads the control's text and hands it to the predicate; the wait is
            // fifteen seconds unless given.
            return Host.WaitFor(() => shown(Host.Text(form, name)), milliseconds);
        }

        private static void Close(Form form, string button = "closeButton")
        {
            Host.Click(form, button);
            // The wait is for Visible to turn false, not for the form to be disposed.
            Assert.True(Host.WaitFor(() => !form.Visible, 5000));
        }

        private static string Result(string resultsXml, string element)
        {
            XmlDocument results = new XmlDocument();
            results.LoadXml(resultsXml);
            // Returns a child of the results root, e.g. SealConstant_NperMM. A missing element
            // makes the indexer return null and InnerText throw.
            return results.DocumentElement[element].InnerText;
        }

        /// <summary>
        /// Starts a test dialog's run and waits until it shows its status while running and then
        /// its result.
        /// </summary>
        private static void Run(Form dialog, string statusLabel, string running, string resultLabel)
        {
            Host.Click(dialog, "startStopButton");
            // A result counts only after this run has been seen running. The button reading Start
            // again shows the run has ended.
            Assert.True(Shows(dialog, statusLabel, text => text.StartsWith(running)));
            Assert.True(Shows(dialog, resultLabel, text => text == "Passed" || text == "Failed"));
            Assert.Equal("Start", Host.Text(dialog, "startStopButton"));
        }

        /// <summary>
        /// Clicks a test dialog's Print and returns the lines of the page that the PDF printer
        /// writes; what it prints stays within the page's right margin (1 inch of 595 points).
        /// </summary>
        private static string[] Printed(Form dialog)
        {
            // The PDF printer writes into a PDF folder in the user profile. Listing it before
            // printing lets the new file be found by difference.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            string[] before = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            Host.Click(dialog, "printButton");
            string pdf = null;
            // The new PDF must exist and lpstat -o must list no jobs, so printing is done before
            // the file is read.
            Assert.True(Host.WaitFor(() => Directory.Exists(folder) && (pdf = Directory.GetFiles(folder, "*.pdf").Except(before).FirstOrDefault()) != null
                && Host.Output("lpstat", "-o").Trim().Length == 0, 30000));
            double right;
            string[] lines = Host.Printout(pdf, out right).Split('\n').Select(line => line.Trim()).ToArray();
            // A page 595 points wide less one inch (72 points) plus 2 points of leeway: the right
            // edge must be below 525. Its value is the failure message.
            Assert.True(right < 595 - 72 + 2, right.ToString());
            return lines;
        }

        [Fact]
        public void SealAndLeakTestsRunOnTheInstrumentAndShowTheirResults()
        {
            CachedRemoteSMDIAdapter sm = console.Server.SampleManager;
            string results;

            console.Choose("Maintain", "Characterize needle seal...");
            SMDICalSeal seal = Host.FindForm<SMDICalSeal>(10000);
            Assert.Equal("Characterize Needle Seal", seal.Text);
            Run(seal, "functionState", "Test is running", "testPassed");
            Assert.Equal("Passed", Host.Text(seal, "testPassed"));
            sm.GetCalibrateSealResults(out results);
            // Labels must match the results XML as text, so their formatting must be exactly the
            // same.
            Assert.Equal(Result(results, "SealConstant_NperMM"), Host.Text(seal, "sealConstant"));
            Assert.Equal(Result(results, "DistanceToSeal_MM"), Host.Text(seal, "distance"));
            string[] printed = Printed(seal);
            // Printed lines are trimmed, so each expected line must match a whole line.
            Assert.Contains("Seal constant: " + Result(results, "SealConstant_NperMM") + " N/mm", printed);
            Assert.Contains("Distance to seal: " + Result(results, "DistanceToSeal_MM") + " mm", printed);
            Close(seal);

            console.Choose("Maintain", "Seal readiness test...");
            SMNeedleSealReadinessTest readiness = Host.FindForm<SMNeedleSealReadinessTest>(10000);
            Run(readiness, "functionState", "Test is running", "testPassed");
            Assert.Equal("Passed", Host.Text(readiness, "testPassed"));
            sm.GetNeedleSealReadinessResults(out results);
            Assert.Equal(Result(results, "FlowRateUsed_MLperMIN"), Host.Text(readiness, "flow"));
            Assert.Contains("Flow: " + Result(results, "FlowRateUsed_MLperMIN") + " mL/min", Printed(readiness));
            Close(readiness);

            console.Choose("Maintain", "Leak test...");
            CoreSMLeakTest leak = Host.FindForm<CoreSMLeakTest>(10000);
            Run(leak, "TestStatusLabel", "Static Sample Syringe Test: In progress", "LeakTestStatusLabel");
            Assert.Equal("Passed", Host.Text(leak, "LeakTestStatusLabel"));
            sm.GetStaticTestSampleSyrResults(out results);
            Assert.Equal(Result(results, "EndPressPsi"), Host.Text(leak, "EndPressureValueLabel"));
            printed = Printed(leak);
            Assert.Contains("Test result: Passed", printed);
            Assert.Contains("Average pressure leak: " + Result(results, "AvrLeakPsiSec") + " psi", printed);
            Close(leak);
            // Closing the three dialogs must leave the console's top form alive.
            Assert.False(console.TopForm.IsDisposed);
        }

        [Fact]
        public void AFailedResultShowsFailedInRedWithTheFailMessage()
        {
            CachedRemoteSMDIAdapter sm = console.Server.SampleManager;
            // A worn seal: the injections of a whole seal life since it was changed.
            sm.SetInjCnt(40000);
            // finally puts the count back to 0, so later tests on the shared console meet an
            // unworn seal.
            try
            {
                console.Choose("Maintain", "Characterize needle seal...");
                SMDICalSeal seal = Host.FindForm<SMDICalSeal>(10000);
                Run(seal, "functionState", "Test is running", "testPassed");
                Assert.Equal("Failed", Host.Text(seal, "testPassed"));
                // Colour, visibility and enabled state are read on the UI thread.
                Host.OnUi(seal, () =>
                {
                    Assert.Equal(Color.Red, Host.Find<Control>(seal, "testPassed").ForeColor);
                    Assert.True(Host.Find<Control>(seal, "failMessagePanel").Visible);
                    Assert.True(Host.Find<Control>(seal, "printButton").Enabled);
                });
                Assert.Contains("Replace the needle seal", Host.Text(seal, "failMessage"));
                Close(seal);
            }
            finally
            {
                sm.SetInjCnt(0);
            }
        }

        [Fact]
        public void ParkHoldsTheNeedleAndValveUntilTheMenuItemResetsTheInstrument()
        {
            console.Choose("Maintain", "Park needle and injection valve");
            CoreSMParkNeedleAndInjectValve park = Host.FindForm<CoreSMParkNeedleAndInjectValve>(10000);
            Assert.Equal("The needle and injection valve are not parked.", Host.Text(park, "consoleLabelInfo2"));
            Host.Click(park, "buttonParkNeedle");
            Assert.True(Shows(park, "consoleLabelInfo2", text => text == "The needle and injection valve are parked."));
            // The server's own status names the parked state.
            Assert.Equal("Injection valve parked", console.Server.Status("FunctionTextID"));
            Close(park, "buttonClose");

            Assert.True(console.Shows("stateText", "Diagnostic: Injection valve parked"));
            // Choosing the same item while parked resets the instrument instead. The server goes
            // through Initializing back to Idle.
            console.Choose("Maintain", "Park needle and injection valve");
            Assert.True(console.Server.Shows("State", "Initializing"));
            Assert.True(console.Server.Shows("State", "Idle"));
        }

        [Fact]
        public void ReplaceComponentsMovesThePartToItsChangePositionAndOkReturnsTheInstrument()
        {
            console.Choose("Maintain", "Replace components...");
            CoreSMReplaceComponentsWizard wizard = Host.FindForm<CoreSMReplaceComponentsWizard>(10000);
            // The radio is set on the UI thread. Next is pressed through BeginInvoke so this
            // thread can go on to find the reset dialog it opens.
            Host.OnUi(wizard, () => Host.Find<RadioButton>(wizard, "seal").Checked = true);
            wizard.BeginInvoke((Action)Host.Find<Button>(wizard, "nextButton").PerformClick);
            SMReplaceHWReset reset = Host.FindForm<SMReplaceHWReset>(10000);
            Assert.Equal("Replace needle seal", reset.Text);
            Assert.True(console.Shows("stateText", "Change Seal: In progress"));
            // While the reset dialog is open the part is in its change position and the instrument
            // is idle; OK reinitializes it and closes the wizard.
            Assert.True(console.Server.Shows("State", "Idle"));
            Host.Click(reset, "okButton");
            Assert.True(console.Server.Shows("State", "Initializing"));
            Assert.True(Host.WaitFor(() => !wizard.Visible, 5000));
            Assert.True(console.Server.Shows("State", "Idle"));
        }

        [Fact]
        public void CalibrateNeedleZAddsTheJoggedDistanceToTheZOffset()
        {
            console.Choose("Maintain", "Calibrate needle Z...");
            CoreSMCalNeedleZWizard wizard = Host.FindForm<CoreSMCalNeedleZWizard>(10000);
            Host.Click(wizard, "moveButton");
            // A 1.5 mm jog; after the run the values label must show a Z offset starting with 1.5.
            Host.OnUi(wizard, () => Host.Find<NumericUpDown>(wizard, "jogDistance").Value = 1.5m);
            Host.Click(wizard, "jogButton");
            Run(wizard, "statusLabel", "Calibrate Z: In progress", "resultLabel");
            Assert.Equal("Passed", Host.Text(wizard, "resultLabel"));
            Assert.Contains("Z offset (mm): 1.5", Host.Text(wizard, "valuesLabel"));
            Close(wizard);
        }

        [Fact]
        public void HeaterCoolerCheckShowsTheChamberTemperatureAgainstItsTarget()
        {
            console.Choose("Troubleshoot", "Heater/cooler check...");
            SMHeaterCoolerUserCheck check = Host.FindForm<SMHeaterCoolerUserCheck>(10000);
            Run(check, "statusLabel", "Heater/Cooler Check: In progress", "resultLabel");
            string results;
            console.Server.SampleManager.GetHeaterCoolerUserCheckResults(out results);
            // The label shows the results' SampleTemperatureDegC value as it stands.
            Assert.Contains("Sample temperature (°C): " + Result(results, "SampleTemperatureDegC"), Host.Text(check, "valuesLabel"));
            Close(check);
        }

        /// <summary>
        /// The service-mode procedures, which the menus show only behind the service password,
        /// from their dialogs made directly.
        /// </summary>
        [Fact]
        public void ServiceProceduresRunFromTheirDialogs()
        {
            // The same adapter, passed as IRemoteSM to each dialog's constructor.
            IRemoteSM sm = console.Server.SampleManager;
            Form dialog = Show(() => new SMCalTray(sm));
            Run(dialog, "statusLabel", "Calibrate Tray: In progress", "resultLabel");
            Assert.Contains("Step: 1", Host.Text(dialog, "valuesLabel"));
            Close(dialog);

            dialog = Show(() => new SMTeachNeedle(sm));
            Host.Click(dialog, "moveButton");
            // The axis is selected by the Axes.Y value used as an index; the run must then show a
            // Y offset of 0.5.
            Host.OnUi(dialog, () => Host.Find<ComboBox>(dialog, "axis").SelectedIndex = (int)Axes.Y);
            Host.Click(dialog, "jogButton");
            Run(dialog, "statusLabel", "Calibrate XY: In progress", "resultLabel");
            Assert.Contains("Y offset (mm): 0.5", Host.Text(dialog, "valuesLabel"));
            Close(dialog);

            dialog = Show(() => new SMSystemVolCal(sm));
            // Four repeats, which the values label must echo.
            Host.OnUi(dialog, () => Host.Find<NumericUpDown>(dialog, "repeats").Value = 4);
            Run(dialog, "statusLabel", "Calibrate System Volume: In progress", "resultLabel");
            Assert.Contains("Repeats: 4", Host.Text(dialog, "valuesLabel"));
            Close(dialog);

            dialog = Show(() => new SMHeaterCoolerServDiagTest(sm));
            Run(dialog, "statusLabel", "Heater/Cooler Service Test: In progress", "resultLabel");
            Close(dialog);
        }

        private Form Show(Func<Form> create)
        {
            Form dialog = null;
            // The dialog is made on the console's thread and shown modally through BeginInvoke, so
            // this thread stays free. The wait makes sure the handle exists before Run clicks it.
            Host.OnUi(console.Window, () => dialog = create());
            console.Window.BeginInvoke((Action)(() => dialog.ShowDialog()));
            Assert.True(Host.WaitFor(() => dialog.Visible && dialog.IsHandleCreated, 10000));
            return dialog;
        }

        [Fact]
        public void PrintedPlotCarriesItsTitleLegendAndAxisLabels()
        {
            // The print dialog needs at least one installed printer.
            Assert.NotEmpty(PrinterSettings.InstalledPrinters.Cast<string>());
            string printFile = Path.Combine(Path.GetTempPath(), "dallenor-tests-plot.ps");
            File.Delete(printFile);
            console.Choose("Troubleshoot", "Print plot...");
            Form form;
            Host.FindCommonDialog<PrintDialog>(out form);
            // The "Print to" check box is found by its text anywhere in the dialog's control tree.
            Host.OnUi(form, () => ((CheckBox)Find(form, c => c is CheckBox && c.Text.StartsWith("Print to"))).Checked = true);
            form.BeginInvoke((Action)((Button)form.AcceptButton).PerformClick);
            Host.ChooseFile(printFile);
            // The file is polled until it exists and is not empty, since it appears before
            // printing ends.
            Assert.True(Host.WaitFor(() => File.Exists(printFile) && new FileInfo(printFile).Length > 0, 20000));

            double right;
            string printed = Host.Printout(printFile, out right);
            Assert.Contains("Sample manager plots", printed);
            Assert.Contains("Column temperature", printed);
            Assert.Contains("Minutes", printed);
        }

        private static Control Find(Control parent, Func<Control, bool> match)
        {
            // Depth-first: a child that matches is returned before its own children are searched.
            // The result is null when nothing matches.
            foreach (Control child in parent.Controls)
            {
                Control found = match(child) ? child : Find(child, match);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
