/*
 * Runs a static leak test on the sample manager's syringe through IRemoteSM and shows the outcome
 * as pass/fail plus pressure and volume readings. Start sends the test command, GetStatusAndData
 * and realtimeThread_DisplayStatusDataEvent report progress from autosampler status XML, and
 * GetResults then fetches the result XML that DisplayResults puts on screen. DisplayResults also
 * stores that XML in xmlResult, which the Print button later turns into text through XmlToText.
 * Activated and Deactivate share filename and keyword to swap the F1 help topic in and back out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR.Remote;
using Talrelor.Controls;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Diagnostic dialog for the static sample syringe leak test. The base class drives start,
    /// stop, polling and result retrieval, and this class supplies the instrument calls and the
    /// result display.
    /// </summary>
    public class CoreSMLeakTest : DiagDialogBaseClass
    {
        /// <summary>
        /// Every instrument call goes through this. If the constructor is given null, the first use
        /// (reading AutosamplerName) throws, and that exception is only logged.
        /// </summary>
        private IRemoteSM iRemoteSM = null;
        /// <summary>
        /// Raw result XML of the last finished run. It stays null until DisplayResults runs, and
        /// each later run overwrites it.
        /// </summary>
        private string xmlResult;
        /// <summary>
        /// The help file and keyword that were active before this dialog took focus. Activated
        /// fills them and Deactivate hands them back.
        /// </summary>
        private string filename;
        private string keyword;

        /// <summary>
        /// ResultsPanel and ProgressPanel are swapped by Start and DisplayResults, so only one of
        /// them shows at a time.
        /// </summary>
        private System.Windows.Forms.Panel ResultsPanel;
        private ConsoleLabel TestPressureLabel;
        private ConsoleLabel TestPressureValueLabel;
        private ConsoleLabel LeakTestStatusLabel;
        private ConsoleLabel LeakTestLabel;
        private ConsoleLabel TestPressureUnitsLabel;
        private System.Windows.Forms.Panel ActionPanel;
        private ConsoleLabel ResultsDescriptionLabel;
        private ConsoleLabel ResultsLabel;
        private System.Windows.Forms.Button startStopButton;
        private System.Windows.Forms.Panel ProgressPanel;
        private ConsoleLabel TestStatusLabel;
        private Talrelor.Controls.CounterControl ProgressCounter;
        private System.Windows.Forms.Panel ClosePanel;
        private System.Windows.Forms.PictureBox CloseSeparatorPictureBox;
        private System.Windows.Forms.Button printButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Panel DetailedDescriptionPanel;
        private ConsoleLabel DetailedDescription6Label;
        private ConsoleLabel DetailedDescription3Label;
        private ConsoleLabel DetailedDescription2Label;
        private ConsoleLabel DetailedDescription1Label;
        private System.Windows.Forms.Panel GeneralDescriptionPanel;
        private ConsoleLabel GeneralDescriptionLabel;
        private ConsoleLabel DetailedDescription5Label;
        private ConsoleLabel DetailedDescription4Label;
        private ConsoleLabel CompressedVolLabel;
        private ConsoleLabel CompressedVolValueLabel;
        private ConsoleLabel CompressedVolUnitsLabel;
        private ConsoleLabel EndPressureLabel;
        private ConsoleLabel EndPressureValueLabel;
        private ConsoleLabel EndPressureUnitsLabel;
        private ConsoleLabel StartPressureLabel;
        private ConsoleLabel StartPressureValueLabel;
        private ConsoleLabel DecompressedVolUnitsLabel;
        private ConsoleLabel DecompressedVolLabel;
        private ConsoleLabel DecompressedVolValueLabel;
        private ConsoleLabel StartPressureUnitsLabel;
        private ConsoleLabel AveragePressureLabel;
        private ConsoleLabel AveragePressureValueLabel;
        private ConsoleLabel AveragePressureUnitsLabel;
        private ConsoleLabel PressureChangeLabel;
        private ConsoleLabel PressureChangeValueLabel;
        private ConsoleLabel PressureChangeUnitsLabel;
        private System.Windows.Forms.Button moreButton;
        private System.ComponentModel.IContainer components = null;

        private enum Test
        {
            Leak,
            Vacuum
        }
        private enum ResultValue
        {
            Passed,
            TestPressure,
            CompressedVolume,
            DecompressedVolume,
            StartPressure,
            EndPressure,
            PressureChange,
            AveragePressureLeak,
            MaxResult
        };

        #region Constructors

        /// <summary>
        /// All setup runs inside one try block, so any failure skips the remaining steps and is
        /// logged rather than thrown to the caller.
        /// </summary>
        public CoreSMLeakTest(IRemoteSM iRemote) : base()
        {
            try
            {
                // This must run first, because every label and button used below is created here
                // and is null before this call.
                InitializeComponent();

                this.iRemoteSM = iRemote;
                // These controls are handed to the base class, which enables them and updates them
                // during the run.
                StartStopButton = startStopButton;
                // The base class receives the same closeButton instance that is wired to
                // closeButton_Click.
                CloseButton = closeButton;
                // Esc closes the dialog through the same button as Close.
                CancelButton = closeButton;
                FunctionStateLabel = TestStatusLabel;
                RuntimeCounter = ProgressCounter;

                // The run counter is labelled in minutes.
                ProgressCounter.Units = Resources.GetString("Units_Minutes");

                // Set Resource strings
                LeakTestLabel.Text = Resources.GetString("ResultLabel_Passed");
                TestPressureLabel.Text = Resources.GetString("ResultLabel_TestPressure");
                CompressedVolLabel.Text = Resources.GetString("ResultLabel_CompressedVolume");
                DecompressedVolLabel.Text = Resources.GetString("ResultLabel_DecompressedVolume");
                StartPressureLabel.Text = Resources.GetString("ResultLabel_StartPressure");
                EndPressureLabel.Text = Resources.GetString("ResultLabel_EndPressure");
                PressureChangeLabel.Text = Resources.GetString("ResultLabel_PressureChange");
                AveragePressureLabel.Text = Resources.GetString("ResultLabel_AveragePressureLeak");

                // Each pressure row shows Globals.PressureUnits. XmlToText passes the same unit to
                // each pressure line it prints.
                TestPressureUnitsLabel.Text = Globals.PressureUnits;
                CompressedVolUnitsLabel.Text = Resources.GetString("ResultUnits_uL");
                DecompressedVolUnitsLabel.Text = Resources.GetString("ResultUnits_uL");
                StartPressureUnitsLabel.Text = Globals.PressureUnits;
                EndPressureUnitsLabel.Text = Globals.PressureUnits;
                PressureChangeUnitsLabel.Text = Globals.PressureUnits;
                // The unit is the pressure unit followed by a per-second suffix, matching the
                // average leak rate.
                AveragePressureUnitsLabel.Text = Globals.PressureUnits + Resources.GetString("SM_PerSecond");

                // This is the same resource text that realtimeThread_DisplayStatusDataEvent writes
                // whenever the instrument reports the idle state.
                TestStatusLabel.Text = Resources.GetString("SMNeedleSealReadiness_Ready");

                // This is the first use of iRemoteSM.
                InstrIdentifier = iRemoteSM.AutosamplerName;
                FunctionNameToLog = Resources.GetString("StatSampSyrLog");
                // The function name shown by the base class comes from the ICS enumeration, while
                // the name written to the log comes from a plain resource string.
                FunctionName = Resources.GetICSEnumeration("tFunction", "Fid_StaticSampleSyringeTest_1027");
            }
            catch (Exception ex)
            {
                // A failure here is only logged. The dialog is still created, possibly with labels
                // left unset.
                TraceLog.WriteException(ex);
            }
        }

        #endregion

        #region Event Handling

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void printButton_Click(object sender, EventArgs e)
        {
            // The printout is rebuilt from the stored XML, not from the labels on screen.
            Print(XmlToText(xmlResult));
        }

        private void CoreSMLeakTest_Activated(object sender, EventArgs e)
        {
            // The current help ID is saved before this dialog's own is set, so Deactivate can
            // restore it.
            F1HelpFilter.GetHelpID(ref filename, ref keyword);
            // The help topic path is fixed to the sample-manager leak test page within
            // SMGlobals.HelpFile.
            F1HelpFilter.SetHelpID(this, SMGlobals.HelpFile, "/Maintaining_the_Sample_Manager_and_Organizer/Testing_the_sample_manager_for_leaks.htm");
        }

        private void CoreSMLeakTest_Deactivate(object sender, EventArgs e)
        {
            F1HelpFilter.SetPreviousHelpID(filename, keyword);
        }

        /// <summary>
        /// Turns the result XML into printable text: a header, then one formatted line per result
        /// field, all read as child elements of the document root. On any failure it returns the
        /// input unchanged.
        /// </summary>
        private string XmlToText(string xmlIn)
        {
            string logName;
            string result;

            string unitsPressure;
            try
            {
                // logName fills the header format string on the next AppendFormat.
                logName = Resources.GetString("SMSampSyrStaticLeak_STATSAMPSYRLOG");

                XmlDocument IncomingXml = new XmlDocument();
                // With no resolver set, no external DTD or entity is fetched while the result XML
                // is parsed.
                IncomingXml.XmlResolver = null;
                // Malformed or null XML throws here and goes straight to the catch block.
                IncomingXml.LoadXml(xmlIn);

                XmlNode root = IncomingXml.DocumentElement;

                StringBuilder output = new StringBuilder();

                unitsPressure = Globals.PressureUnits;

                // Every format string here comes from resources. If one asks for more placeholders
                // than are passed, or an element is missing, the exception drops to the catch and
                // the raw XML is printed instead.
                output.AppendFormat(Resources.GetString("SMTest_Results"), logName);
                // These two section headings are appended as is, with no placeholders filled.
                output.Append(Resources.GetString("SM_PressureTest"));
                output.Append(Resources.GetString("SM_Test"));
                // Only the exact text "true" counts as Passed. Any other value, including "True"
                // or empty, prints as Failed.
                if (root["PressFinished"].InnerText == "true")
                    output.AppendFormat(Resources.GetString("SMSampSyrStaticTest_ResultFormat"), Resources.GetString("Passed"));
                else
                    output.AppendFormat(Resources.GetString("SMSampSyrStaticTest_ResultFormat"), Resources.GetString("Failed"));
                // Pressure lines pass two arguments: the value after LocalizePressure, then the
                // unit text.
                output.AppendFormat(Resources.GetString("SM_Test_Pressure"),
                                    Globals.LocalizePressure(root["TestPressPsi"].InnerText), unitsPressure);
                // The volume lines pass only the raw element text, with no localization and no
                // unit argument.
                output.AppendFormat(Resources.GetString("SMSampSyrStaticLeak_CompressedVolume"), root["CompressVolUl"].InnerText);
                output.AppendFormat(Resources.GetString("SMSampSyrStaticLeak_DecompressedVolume"), root["DecompressVolUl"].InnerText);
                // The element is named "StarPressPsi" and must match the name in the instrument's
                // result XML exactly.
                output.AppendFormat(Resources.GetString("SMSampSyrStaticLeak_StartPressure"),
                                    Globals.LocalizePressure(root["StarPressPsi"].InnerText), unitsPressure);
                output.AppendFormat(Resources.GetString("SMSampSyrStaticLeak_EndPressure"),
                                    Globals.LocalizePressure(root["EndPressPsi"].InnerText), unitsPressure);
                output.AppendFormat(Resources.GetString("SMSampSyrStaticLeak_PressureChange"),
                                    Globals.LocalizePressure(root["DeltaPressPsi"].InnerText), unitsPressure);
                output.AppendFormat(Resources.GetString("SMSampSyrStaticLeak_AvgPressureLeak"),
                                    Globals.LocalizePressure(root["AvrLeakPsiSec"].InnerText), unitsPressure);

                // The result is built in full before it is returned, so a failure partway through
                // never yields half a report.
                result = output.ToString();
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex);
                // Printing still produces output on failure, as the unformatted XML. If xmlIn is
                // null, the result is null.
                result = xmlIn;
            }
            return result;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// The base class calls this when results are ready.
        /// </summary>
        protected override void OnDiagResultsAvailable()
        {
            // If results are not already on show, a results button press is simulated so finished
            // results appear without user action.
            if (bShowResults == false)
                resultsButton_Click(this, new EventArgs());
        }

        /// <summary>
        /// Only the value labels are emptied. The caption and unit labels set in the constructor
        /// are kept.
        /// </summary>
        protected override void ClearResults()
        {
            // The pass/fail colour is not reset here. It keeps the last run's colour until
            // DisplayResults sets it again.
            LeakTestStatusLabel.Text = String.Empty;
            TestPressureValueLabel.Text = String.Empty;
            CompressedVolValueLabel.Text = String.Empty;
            DecompressedVolValueLabel.Text = String.Empty;
            StartPressureValueLabel.Text = String.Empty;
            EndPressureValueLabel.Text = String.Empty;
            PressureChangeValueLabel.Text = String.Empty;
            AveragePressureValueLabel.Text = String.Empty;
        }

        /// <summary>
        /// The results come back through an out parameter from the instrument, unparsed.
        /// </summary>
        protected override void GetResults(out string resultsXml, out bool xmlResults)
        {
            iRemoteSM.GetStaticTestSampleSyrResults(out resultsXml);
            // This tells the base class that resultsXml holds XML.
            xmlResults = true;
        }

        /// <summary>
        /// Runs when a test begins. The return value of StaticTestSampleSyr decides whether the
        /// base class treats the run as started.
        /// </summary>
        protected override bool Start()
        {
            // Print stays disabled from here until DisplayResults, so a running test cannot print
            // the previous result.
            printButton.Enabled = false;
            // The panel changes here are the reverse of the ones at the end of DisplayResults.
            ResultsPanel.Hide();
            ResultsDescriptionLabel.Show();
            ProgressPanel.Show();
            // Flow is stopped before the test command is sent.
            Globals.StopFlow_click(null, null);
            // The counter was handed to the base class as RuntimeCounter, so it is enabled through
            // that property.
            RuntimeCounter.Enabled = true;
            // The instrument's return value decides whether the base class treats the test as
            // started.
            return iRemoteSM.StaticTestSampleSyr();
        }

        /// <summary>
        /// The base class calls this to abort an instrument run.
        /// </summary>
        protected override void InstrumentAbort()
        {
            // An abort resets the whole autosampler.
            iRemoteSM.ResetAutosampler();
        }

        /// <summary>
        /// resultsRoot must contain every child element read below. A missing element makes
        /// InnerText throw, and this method has no catch, so the labels would be left half filled.
        /// </summary>
        protected override void DisplayResults(XmlNode resultsRoot)
        {
            // This is kept for printing. The printed text is rebuilt from this XML, not read from
            // the labels.
            xmlResult = resultsRoot.OuterXml;
            // The pass rule here must stay the same as in XmlToText, so the screen and the
            // printout agree.
            if (resultsRoot["PressFinished"].InnerText == "true")
            {
                // Passed text is shown in green and Failed in red. ClearResults leaves this colour
                // in place.
                LeakTestStatusLabel.Text = Resources.GetString("Passed");
                LeakTestStatusLabel.ForeColor = Color.Green;
            }
            else
            {
                LeakTestStatusLabel.Text = Resources.GetString("Failed");
                LeakTestStatusLabel.ForeColor = Color.Red;
            }
            // Pressures go through LocalizePressure, so the screen matches the printed report.
            TestPressureValueLabel.Text =
                Globals.LocalizePressure(resultsRoot["TestPressPsi"].InnerText);
            // Volumes are shown as received, while pressures go through LocalizePressure.
            CompressedVolValueLabel.Text = resultsRoot["CompressVolUl"].InnerText;
            DecompressedVolValueLabel.Text = resultsRoot["DecompressVolUl"].InnerText;
            StartPressureValueLabel.Text =
                Globals.LocalizePressure(resultsRoot["StarPressPsi"].InnerText);
            EndPressureValueLabel.Text =
                Globals.LocalizePressure(resultsRoot["EndPressPsi"].InnerText);
            PressureChangeValueLabel.Text =
                Globals.LocalizePressure(resultsRoot["DeltaPressPsi"].InnerText);
            AveragePressureValueLabel.Text =
                Globals.LocalizePressure(resultsRoot["AvrLeakPsiSec"].InnerText);
            // This shows the results and hides the progress panel, undoing Start, and then enables
            // Print now that xmlResult holds this run's XML.
            ResultsPanel.Show();
            ResultsDescriptionLabel.Hide();
            ProgressPanel.Hide();
            printButton.Enabled = true;
        }

        /// <summary>
        /// Runs on each status update. The base class writes its status text first, and then an
        /// idle instrument overrides that text with Ready.
        /// </summary>
        protected override void realtimeThread_DisplayStatusDataEvent(object oStatusAndData)
        {
            // The colour is reset before the base call so that status text the base writes shows
            // in grey.
            TestStatusLabel.ForeColor = Color.DimGray;
            base.realtimeThread_DisplayStatusDataEvent(oStatusAndData);

            // The status is read again from the instrument rather than taken from oStatusAndData.
            string xmlStatus = iRemoteSM.AutosamplerStatusXml;
            // As in XmlToText, clearing the resolver stops any external entity from being fetched
            // while the status XML is parsed.
            XmlDocument xmlDocStatus = new XmlDocument();
            xmlDocStatus.XmlResolver = null;
            xmlDocStatus.LoadXml(xmlStatus);

            // The State element is read from the root. Its text is compared exactly, including
            // case.
            XmlNode root = xmlDocStatus.DocumentElement;

            // The state is compared with the ICS enumeration text, so both must come from the same
            // resource source.
            bool idle = root["State"].InnerText == DallenorResources.
                GetICSEnumeration(null, "tSystemState", "SystemStateIdle_1");

            // When idle, Ready replaces whatever status text the base call wrote.
            if (idle == true)
            {
                // This is the same Ready text that the constructor sets initially.
                TestStatusLabel.Text = Resources.GetString("SMNeedleSealReadiness_Ready");
            }
        }

        /// <summary>
        /// Toggles the detailed description. When the panel is visible, it is hidden and the button
        /// reads More. When it is hidden, it is shown and the button reads Less.
        /// </summary>
        private void moreButton_Click(object sender, EventArgs e)
        {
            if (DetailedDescriptionPanel.Visible == true)
            {
                DetailedDescriptionPanel.Hide();
                moreButton.Text = Resources.GetString("More");
            }
            else
            {
                DetailedDescriptionPanel.Show();
                moreButton.Text = Resources.GetString("Less");
            }
        }

        /// <summary>
        /// Returns a new queue on every call, so nothing carries over between polls.
        /// </summary>
        protected override Queue GetStatusAndData()
        {
            Queue statusAndDataQueue = new Queue();
            // Each poll enqueues one autosampler status XML snapshot.
            statusAndDataQueue.Enqueue(iRemoteSM.AutosamplerStatusXml);
            return statusAndDataQueue;
        }

        /// <summary>
        /// Disposes the designer component container, if there is one, and then lets the base class
        /// release the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Overrides

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: control positions and text come from the form's resources through
        /// ApplyResources. Each SuspendLayout and BeginInit near the top is paired with a
        /// ResumeLayout or EndInit at the end. Only print, close, more and the form's Activated and
        /// Deactivate events are wired here. startStopButton gets no handler here, because the
        /// constructor passes it to the base class as StartStopButton.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoreSMLeakTest));
            this.ResultsPanel = new System.Windows.Forms.Panel();
            this.AveragePressureLabel = new ConsoleLabel();
            this.AveragePressureValueLabel = new ConsoleLabel();
            this.AveragePressureUnitsLabel = new ConsoleLabel();
            this.PressureChangeLabel = new ConsoleLabel();
            this.PressureChangeValueLabel = new ConsoleLabel();
            this.PressureChangeUnitsLabel = new ConsoleLabel();
            this.EndPressureLabel = new ConsoleLabel();
            this.EndPressureValueLabel = new ConsoleLabel();
            this.EndPressureUnitsLabel = new ConsoleLabel();
            this.StartPressureLabel = new ConsoleLabel();
            this.StartPressureValueLabel = new ConsoleLabel();
            this.DecompressedVolUnitsLabel = new ConsoleLabel();
            this.DecompressedVolLabel = new ConsoleLabel();
            this.DecompressedVolValueLabel = new ConsoleLabel();
            this.StartPressureUnitsLabel = new ConsoleLabel();
            this.CompressedVolLabel = new ConsoleLabel();
            this.CompressedVolValueLabel = new ConsoleLabel();
            this.CompressedVolUnitsLabel = new ConsoleLabel();
            this.TestPressureLabel = new ConsoleLabel();
            this.TestPressureValueLabel = new ConsoleLabel();
            this.LeakTestStatusLabel = new ConsoleLabel();
            this.LeakTestLabel = new ConsoleLabel();
            this.TestPressureUnitsLabel = new ConsoleLabel();
            this.ActionPanel = new System.Windows.Forms.Panel();
            this.ResultsDescriptionLabel = new ConsoleLabel();
            this.ResultsLabel = new ConsoleLabel();
            this.startStopButton = new System.Windows.Forms.Button();
            this.ProgressPanel = new System.Windows.Forms.Panel();
            this.TestStatusLabel = new ConsoleLabel();
            this.ProgressCounter = new Talrelor.Controls.CounterControl();
            this.ClosePanel = new System.Windows.Forms.Panel();
            this.CloseSeparatorPictureBox = new System.Windows.Forms.PictureBox();
            this.printButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.DetailedDescriptionPanel = new System.Windows.Forms.Panel();
            this.DetailedDescription5Label = new ConsoleLabel();
            this.DetailedDescription4Label = new ConsoleLabel();
            this.DetailedDescription6Label = new ConsoleLabel();
            this.DetailedDescription3Label = new ConsoleLabel();
            this.DetailedDescription2Label = new ConsoleLabel();
            this.DetailedDescription1Label = new ConsoleLabel();
            this.GeneralDescriptionPanel = new System.Windows.Forms.Panel();
            this.moreButton = new System.Windows.Forms.Button();
            this.GeneralDescriptionLabel = new ConsoleLabel();
            this.ResultsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AveragePressureLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AveragePressureValueLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AveragePressureUnitsLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PressureChangeLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PressureChangeValueLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PressureChangeUnitsLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndPressureLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndPressureValueLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndPressureUnitsLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartPressureLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartPressureValueLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DecompressedVolUnitsLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DecompressedVolLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DecompressedVolValueLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartPressureUnitsLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressedVolLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressedVolValueLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressedVolUnitsLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TestPressureLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TestPressureValueLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeakTestStatusLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeakTestLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TestPressureUnitsLabel)).BeginInit();
            this.ActionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ResultsDescriptionLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResultsLabel)).BeginInit();
            this.ProgressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TestStatusLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressCounter)).BeginInit();
            this.ClosePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CloseSeparatorPictureBox)).BeginInit();
            this.DetailedDescriptionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription5Label)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription4Label)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription6Label)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription3Label)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription2Label)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription1Label)).BeginInit();
            this.GeneralDescriptionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralDescriptionLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ResultsPanel
            // 
            this.ResultsPanel.Controls.Add(this.AveragePressureLabel);
            this.ResultsPanel.Controls.Add(this.AveragePressureValueLabel);
            this.ResultsPanel.Controls.Add(this.AveragePressureUnitsLabel);
            this.ResultsPanel.Controls.Add(this.PressureChangeLabel);
            this.ResultsPanel.Controls.Add(this.PressureChangeValueLabel);
            this.ResultsPanel.Controls.Add(this.PressureChangeUnitsLabel);
            this.ResultsPanel.Controls.Add(this.EndPressureLabel);
            this.ResultsPanel.Controls.Add(this.EndPressureValueLabel);
            this.ResultsPanel.Controls.Add(this.EndPressureUnitsLabel);
            this.ResultsPanel.Controls.Add(this.StartPressureLabel);
            this.ResultsPanel.Controls.Add(this.StartPressureValueLabel);
            this.ResultsPanel.Controls.Add(this.DecompressedVolUnitsLabel);
            this.ResultsPanel.Controls.Add(this.DecompressedVolLabel);
            this.ResultsPanel.Controls.Add(this.DecompressedVolValueLabel);
            this.ResultsPanel.Controls.Add(this.StartPressureUnitsLabel);
            this.ResultsPanel.Controls.Add(this.CompressedVolLabel);
            this.ResultsPanel.Controls.Add(this.CompressedVolValueLabel);
            this.ResultsPanel.Controls.Add(this.CompressedVolUnitsLabel);
            this.ResultsPanel.Controls.Add(this.TestPressureLabel);
            this.ResultsPanel.Controls.Add(this.TestPressureValueLabel);
            this.ResultsPanel.Controls.Add(this.LeakTestStatusLabel);
            this.ResultsPanel.Controls.Add(this.LeakTestLabel);
            this.ResultsPanel.Controls.Add(this.TestPressureUnitsLabel);
            resources.ApplyResources(this.ResultsPanel, "ResultsPanel");
            this.ResultsPanel.Name = "ResultsPanel";
            // 
            // AveragePressureLabel
            // 
            this.AveragePressureLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.AveragePressureLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.AveragePressureLabel.ConsoleFontStyle = FontStyleType.Label;
            this.AveragePressureLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.AveragePressureLabel.DecimalPlaces = -1;
            this.AveragePressureLabel.Exclusive = false;
            resources.ApplyResources(this.AveragePressureLabel, "AveragePressureLabel");
            this.AveragePressureLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.AveragePressureLabel.Name = "AveragePressureLabel";
            this.AveragePressureLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.AveragePressureLabel.Offline = false;
            this.AveragePressureLabel.WordWrap = false;
            // 
            // AveragePressureValueLabel
            // 
            this.AveragePressureValueLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.AveragePressureValueLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.AveragePressureValueLabel.ConsoleFontStyle = FontStyleType.Value;
            this.AveragePressureValueLabel.DecimalPlaces = -1;
            this.AveragePressureValueLabel.Exclusive = false;
            this.AveragePressureValueLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.AveragePressureValueLabel, "AveragePressureValueLabel");
            this.AveragePressureValueLabel.ForeColor = System.Drawing.Color.Navy;
            this.AveragePressureValueLabel.Name = "AveragePressureValueLabel";
            this.AveragePressureValueLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.AveragePressureValueLabel.Offline = false;
            this.AveragePressureValueLabel.WordWrap = false;
            // 
            // AveragePressureUnitsLabel
            // 
            this.AveragePressureUnitsLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.AveragePressureUnitsLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.AveragePressureUnitsLabel.ConsoleFontStyle = FontStyleType.Units;
            this.AveragePressureUnitsLabel.DecimalPlaces = -1;
            this.AveragePressureUnitsLabel.Exclusive = false;
            resources.ApplyResources(this.AveragePressureUnitsLabel, "AveragePressureUnitsLabel");
            this.AveragePressureUnitsLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.AveragePressureUnitsLabel.Name = "AveragePressureUnitsLabel";
            this.AveragePressureUnitsLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.AveragePressureUnitsLabel.Offline = false;
            this.AveragePressureUnitsLabel.WordWrap = false;
            // 
            // PressureChangeLabel
            // 
            this.PressureChangeLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.PressureChangeLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.PressureChangeLabel.ConsoleFontStyle = FontStyleType.Label;
            this.PressureChangeLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PressureChangeLabel.DecimalPlaces = -1;
            this.PressureChangeLabel.Exclusive = false;
            resources.ApplyResources(this.PressureChangeLabel, "PressureChangeLabel");
            this.PressureChangeLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.PressureChangeLabel.Name = "PressureChangeLabel";
            this.PressureChangeLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.PressureChangeLabel.Offline = false;
            this.PressureChangeLabel.WordWrap = false;
            // 
            // PressureChangeValueLabel
            // 
            this.PressureChangeValueLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.PressureChangeValueLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.PressureChangeValueLabel.ConsoleFontStyle = FontStyleType.Value;
            this.PressureChangeValueLabel.DecimalPlaces = -1;
            this.PressureChangeValueLabel.Exclusive = false;
            this.PressureChangeValueLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.PressureChangeValueLabel, "PressureChangeValueLabel");
            this.PressureChangeValueLabel.ForeColor = System.Drawing.Color.Navy;
            this.PressureChangeValueLabel.Name = "PressureChangeValueLabel";
            this.PressureChangeValueLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.PressureChangeValueLabel.Offline = false;
            this.PressureChangeValueLabel.WordWrap = false;
            // 
            // PressureChangeUnitsLabel
            // 
            this.PressureChangeUnitsLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.PressureChangeUnitsLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.PressureChangeUnitsLabel.ConsoleFontStyle = FontStyleType.Units;
            this.PressureChangeUnitsLabel.DecimalPlaces = -1;
            this.PressureChangeUnitsLabel.Exclusive = false;
            resources.ApplyResources(this.PressureChangeUnitsLabel, "PressureChangeUnitsLabel");
            this.PressureChangeUnitsLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.PressureChangeUnitsLabel.Name = "PressureChangeUnitsLabel";
            this.PressureChangeUnitsLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.PressureChangeUnitsLabel.Offline = false;
            this.PressureChangeUnitsLabel.WordWrap = false;
            // 
            // EndPressureLabel
            // 
            this.EndPressureLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.EndPressureLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.EndPressureLabel.ConsoleFontStyle = FontStyleType.Label;
            this.EndPressureLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.EndPressureLabel.DecimalPlaces = -1;
            this.EndPressureLabel.Exclusive = false;
            resources.ApplyResources(this.EndPressureLabel, "EndPressureLabel");
            this.EndPressureLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.EndPressureLabel.Name = "EndPressureLabel";
            this.EndPressureLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.EndPressureLabel.Offline = false;
            this.EndPressureLabel.WordWrap = false;
            // 
            // EndPressureValueLabel
            // 
            this.EndPressureValueLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.EndPressureValueLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.EndPressureValueLabel.ConsoleFontStyle = FontStyleType.Value;
            this.EndPressureValueLabel.DecimalPlaces = -1;
            this.EndPressureValueLabel.Exclusive = false;
            this.EndPressureValueLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.EndPressureValueLabel, "EndPressureValueLabel");
            this.EndPressureValueLabel.ForeColor = System.Drawing.Color.Navy;
            this.EndPressureValueLabel.Name = "EndPressureValueLabel";
            this.EndPressureValueLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.EndPressureValueLabel.Offline = false;
            this.EndPressureValueLabel.WordWrap = false;
            // 
            // EndPressureUnitsLabel
            // 
            this.EndPressureUnitsLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.EndPressureUnitsLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.EndPressureUnitsLabel.ConsoleFontStyle = FontStyleType.Units;
            this.EndPressureUnitsLabel.DecimalPlaces = -1;
            this.EndPressureUnitsLabel.Exclusive = false;
            resources.ApplyResources(this.EndPressureUnitsLabel, "EndPressureUnitsLabel");
            this.EndPressureUnitsLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.EndPressureUnitsLabel.Name = "EndPressureUnitsLabel";
            this.EndPressureUnitsLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.EndPressureUnitsLabel.Offline = false;
            this.EndPressureUnitsLabel.WordWrap = false;
            // 
            // StartPressureLabel
            // 
            this.StartPressureLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.StartPressureLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.StartPressureLabel.ConsoleFontStyle = FontStyleType.Label;
            this.StartPressureLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.StartPressureLabel.DecimalPlaces = -1;
            this.StartPressureLabel.Exclusive = false;
            resources.ApplyResources(this.StartPressureLabel, "StartPressureLabel");
            this.StartPressureLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.StartPressureLabel.Name = "StartPressureLabel";
            this.StartPressureLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.StartPressureLabel.Offline = false;
            this.StartPressureLabel.WordWrap = false;
            // 
            // StartPressureValueLabel
            // 
            this.StartPressureValueLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.StartPressureValueLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.StartPressureValueLabel.ConsoleFontStyle = FontStyleType.Value;
            this.StartPressureValueLabel.DecimalPlaces = -1;
            this.StartPressureValueLabel.Exclusive = false;
            this.StartPressureValueLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.StartPressureValueLabel, "StartPressureValueLabel");
            this.StartPressureValueLabel.ForeColor = System.Drawing.Color.Navy;
            this.StartPressureValueLabel.Name = "StartPressureValueLabel";
            this.StartPressureValueLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.StartPressureValueLabel.Offline = false;
            this.StartPressureValueLabel.WordWrap = false;
            // 
            // DecompressedVolUnitsLabel
            // 
            this.DecompressedVolUnitsLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.DecompressedVolUnitsLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.DecompressedVolUnitsLabel.ConsoleFontStyle = FontStyleType.Units;
            this.DecompressedVolUnitsLabel.DecimalPlaces = -1;
            this.DecompressedVolUnitsLabel.Exclusive = false;
            resources.ApplyResources(this.DecompressedVolUnitsLabel, "DecompressedVolUnitsLabel");
            this.DecompressedVolUnitsLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.DecompressedVolUnitsLabel.Name = "DecompressedVolUnitsLabel";
            this.DecompressedVolUnitsLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.DecompressedVolUnitsLabel.Offline = false;
            this.DecompressedVolUnitsLabel.WordWrap = false;
            // 
            // DecompressedVolLabel
            // 
            this.DecompressedVolLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.DecompressedVolLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.DecompressedVolLabel.ConsoleFontStyle = FontStyleType.Label;
            this.DecompressedVolLabel.DecimalPlaces = -1;
            this.DecompressedVolLabel.Exclusive = false;
            resources.ApplyResources(this.DecompressedVolLabel, "DecompressedVolLabel");
            this.DecompressedVolLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.DecompressedVolLabel.Name = "DecompressedVolLabel";
            this.DecompressedVolLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.DecompressedVolLabel.Offline = false;
            this.DecompressedVolLabel.WordWrap = false;
            // 
            // DecompressedVolValueLabel
            // 
            this.DecompressedVolValueLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.DecompressedVolValueLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.DecompressedVolValueLabel.ConsoleFontStyle = FontStyleType.Value;
            this.DecompressedVolValueLabel.DecimalPlaces = -1;
            this.DecompressedVolValueLabel.Exclusive = false;
            resources.ApplyResources(this.DecompressedVolValueLabel, "DecompressedVolValueLabel");
            this.DecompressedVolValueLabel.ForeColor = System.Drawing.Color.Navy;
            this.DecompressedVolValueLabel.Name = "DecompressedVolValueLabel";
            this.DecompressedVolValueLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.DecompressedVolValueLabel.Offline = false;
            this.DecompressedVolValueLabel.WordWrap = false;
            // 
            // StartPressureUnitsLabel
            // 
            this.StartPressureUnitsLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.StartPressureUnitsLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.StartPressureUnitsLabel.ConsoleFontStyle = FontStyleType.Units;
            this.StartPressureUnitsLabel.DecimalPlaces = -1;
            this.StartPressureUnitsLabel.Exclusive = false;
            resources.ApplyResources(this.StartPressureUnitsLabel, "StartPressureUnitsLabel");
            this.StartPressureUnitsLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.StartPressureUnitsLabel.Name = "StartPressureUnitsLabel";
            this.StartPressureUnitsLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.StartPressureUnitsLabel.Offline = false;
            this.StartPressureUnitsLabel.WordWrap = false;
            // 
            // CompressedVolLabel
            // 
            this.CompressedVolLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.CompressedVolLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.CompressedVolLabel.ConsoleFontStyle = FontStyleType.Label;
            this.CompressedVolLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CompressedVolLabel.DecimalPlaces = -1;
            this.CompressedVolLabel.Exclusive = false;
            resources.ApplyResources(this.CompressedVolLabel, "CompressedVolLabel");
            this.CompressedVolLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.CompressedVolLabel.Name = "CompressedVolLabel";
            this.CompressedVolLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.CompressedVolLabel.Offline = false;
            this.CompressedVolLabel.WordWrap = false;
            // 
            // CompressedVolValueLabel
            // 
            this.CompressedVolValueLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.CompressedVolValueLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.CompressedVolValueLabel.ConsoleFontStyle = FontStyleType.Value;
            this.CompressedVolValueLabel.DecimalPlaces = -1;
            this.CompressedVolValueLabel.Exclusive = false;
            this.CompressedVolValueLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.CompressedVolValueLabel, "CompressedVolValueLabel");
            this.CompressedVolValueLabel.ForeColor = System.Drawing.Color.Navy;
            this.CompressedVolValueLabel.Name = "CompressedVolValueLabel";
            this.CompressedVolValueLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.CompressedVolValueLabel.Offline = false;
            this.CompressedVolValueLabel.WordWrap = false;
            // 
            // CompressedVolUnitsLabel
            // 
            this.CompressedVolUnitsLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.CompressedVolUnitsLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.CompressedVolUnitsLabel.ConsoleFontStyle = FontStyleType.Units;
            this.CompressedVolUnitsLabel.DecimalPlaces = -1;
            this.CompressedVolUnitsLabel.Exclusive = false;
            resources.ApplyResources(this.CompressedVolUnitsLabel, "CompressedVolUnitsLabel");
            this.CompressedVolUnitsLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.CompressedVolUnitsLabel.Name = "CompressedVolUnitsLabel";
            this.CompressedVolUnitsLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.CompressedVolUnitsLabel.Offline = false;
            this.CompressedVolUnitsLabel.WordWrap = false;
            // 
            // TestPressureLabel
            // 
            this.TestPressureLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.TestPressureLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.TestPressureLabel.ConsoleFontStyle = FontStyleType.Label;
            this.TestPressureLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.TestPressureLabel.DecimalPlaces = -1;
            this.TestPressureLabel.Exclusive = false;
            resources.ApplyResources(this.TestPressureLabel, "TestPressureLabel");
            this.TestPressureLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.TestPressureLabel.Name = "TestPressureLabel";
            this.TestPressureLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.TestPressureLabel.Offline = false;
            this.TestPressureLabel.WordWrap = false;
            // 
            // TestPressureValueLabel
            // 
            this.TestPressureValueLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.TestPressureValueLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.TestPressureValueLabel.ConsoleFontStyle = FontStyleType.Value;
            this.TestPressureValueLabel.DecimalPlaces = -1;
            this.TestPressureValueLabel.Exclusive = false;
            this.TestPressureValueLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.TestPressureValueLabel, "TestPressureValueLabel");
            this.TestPressureValueLabel.ForeColor = System.Drawing.Color.Navy;
            this.TestPressureValueLabel.Name = "TestPressureValueLabel";
            this.TestPressureValueLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.TestPressureValueLabel.Offline = false;
            this.TestPressureValueLabel.WordWrap = false;
            // 
            // LeakTestStatusLabel
            // 
            this.LeakTestStatusLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.LeakTestStatusLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.LeakTestStatusLabel.ConsoleFontStyle = FontStyleType.Value;
            this.LeakTestStatusLabel.DecimalPlaces = -1;
            this.LeakTestStatusLabel.Exclusive = false;
            resources.ApplyResources(this.LeakTestStatusLabel, "LeakTestStatusLabel");
            this.LeakTestStatusLabel.ForeColor = System.Drawing.Color.Navy;
            this.LeakTestStatusLabel.Name = "LeakTestStatusLabel";
            this.LeakTestStatusLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.LeakTestStatusLabel.Offline = false;
            this.LeakTestStatusLabel.WordWrap = false;
            // 
            // LeakTestLabel
            // 
            this.LeakTestLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.LeakTestLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.LeakTestLabel.ConsoleFontStyle = FontStyleType.Label;
            this.LeakTestLabel.DecimalPlaces = -1;
            this.LeakTestLabel.Exclusive = false;
            resources.ApplyResources(this.LeakTestLabel, "LeakTestLabel");
            this.LeakTestLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.LeakTestLabel.Name = "LeakTestLabel";
            this.LeakTestLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.LeakTestLabel.Offline = false;
            this.LeakTestLabel.WordWrap = false;
            // 
            // TestPressureUnitsLabel
            // 
            this.TestPressureUnitsLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.TestPressureUnitsLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.TestPressureUnitsLabel.ConsoleFontStyle = FontStyleType.Units;
            this.TestPressureUnitsLabel.DecimalPlaces = -1;
            this.TestPressureUnitsLabel.Exclusive = false;
            resources.ApplyResources(this.TestPressureUnitsLabel, "TestPressureUnitsLabel");
            this.TestPressureUnitsLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.TestPressureUnitsLabel.Name = "TestPressureUnitsLabel";
            this.TestPressureUnitsLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.TestPressureUnitsLabel.Offline = false;
            this.TestPressureUnitsLabel.WordWrap = false;
            // 
            // ActionPanel
            // 
            this.ActionPanel.Controls.Add(this.ResultsDescriptionLabel);
            this.ActionPanel.Controls.Add(this.ResultsLabel);
            this.ActionPanel.Controls.Add(this.startStopButton);
            resources.ApplyResources(this.ActionPanel, "ActionPanel");
            this.ActionPanel.Name = "ActionPanel";
            // 
            // ResultsDescriptionLabel
            // 
            this.ResultsDescriptionLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.ResultsDescriptionLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.ResultsDescriptionLabel.ConsoleFontStyle = FontStyleType.Label;
            this.ResultsDescriptionLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ResultsDescriptionLabel.DecimalPlaces = -1;
            this.ResultsDescriptionLabel.Exclusive = false;
            resources.ApplyResources(this.ResultsDescriptionLabel, "ResultsDescriptionLabel");
            this.ResultsDescriptionLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.ResultsDescriptionLabel.Name = "ResultsDescriptionLabel";
            this.ResultsDescriptionLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.ResultsDescriptionLabel.Offline = false;
            this.ResultsDescriptionLabel.WordWrap = false;
            // 
            // ResultsLabel
            // 
            this.ResultsLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.ResultsLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.ResultsLabel.ConsoleFontStyle = FontStyleType.Title;
            this.ResultsLabel.DecimalPlaces = -1;
            this.ResultsLabel.Exclusive = false;
            resources.ApplyResources(this.ResultsLabel, "ResultsLabel");
            this.ResultsLabel.ForeColor = System.Drawing.Color.Navy;
            this.ResultsLabel.Name = "ResultsLabel";
            this.ResultsLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.ResultsLabel.Offline = false;
            this.ResultsLabel.WordWrap = false;
            // 
            // startStopButton
            // 
            resources.ApplyResources(this.startStopButton, "startStopButton");
            this.startStopButton.Name = "startStopButton";
            this.startStopButton.UseVisualStyleBackColor = true;
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Controls.Add(this.TestStatusLabel);
            this.ProgressPanel.Controls.Add(this.ProgressCounter);
            resources.ApplyResources(this.ProgressPanel, "ProgressPanel");
            this.ProgressPanel.Name = "ProgressPanel";
            // 
            // TestStatusLabel
            // 
            this.TestStatusLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.TestStatusLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.TestStatusLabel.ConsoleFontStyle = FontStyleType.Status;
            this.TestStatusLabel.DecimalPlaces = -1;
            this.TestStatusLabel.Exclusive = false;
            resources.ApplyResources(this.TestStatusLabel, "TestStatusLabel");
            this.TestStatusLabel.ForeColor = System.Drawing.Color.Navy;
            this.TestStatusLabel.Name = "TestStatusLabel";
            this.TestStatusLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.TestStatusLabel.Offline = false;
            this.TestStatusLabel.WordWrap = false;
            // 
            // ProgressCounter
            // 
            this.ProgressCounter.AboveSetPointFillColor = System.Drawing.Color.Green;
            this.ProgressCounter.AboveWarningPointFillColor = System.Drawing.Color.Green;
            this.ProgressCounter.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.ProgressCounter.BackFillColor = System.Drawing.Color.FromArgb(226, 234, 243);
            this.ProgressCounter.BelowSetFillColor = System.Drawing.Color.Green;
            this.ProgressCounter.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.ProgressCounter.ConsoleFontStyle = FontStyleType.Description;
            this.ProgressCounter.CounterHeight = 20;
            this.ProgressCounter.CounterY = 1;
            this.ProgressCounter.DecimalPlaces = 1;
            this.ProgressCounter.EnableThumbDragging = true;
            this.ProgressCounter.EnableWarningPoint = false;
            this.ProgressCounter.Exclusive = false;
            resources.ApplyResources(this.ProgressCounter, "ProgressCounter");
            this.ProgressCounter.ForeColor = System.Drawing.Color.Navy;
            this.ProgressCounter.IsWaste = false;
            this.ProgressCounter.Maximum = 100D;
            this.ProgressCounter.Minimum = 0D;
            this.ProgressCounter.Name = "ProgressCounter";
            this.ProgressCounter.Offline = false;
            this.ProgressCounter.SetPoint = 100D;
            this.ProgressCounter.SetWarningPointColor = System.Drawing.Color.Green;
            this.ProgressCounter.ShowExtents = true;
            this.ProgressCounter.ShowMaximum = true;
            this.ProgressCounter.ShowMinimum = true;
            this.ProgressCounter.ShowSetPointLine = true;
            this.ProgressCounter.ShowTickMarks = false;
            this.ProgressCounter.ShowWarningPointLine = false;
            this.ProgressCounter.Unbounded = true;
            this.ProgressCounter.Value = 20D;
            this.ProgressCounter.WarningPoint = 90D;
            // 
            // ClosePanel
            // 
            this.ClosePanel.Controls.Add(this.CloseSeparatorPictureBox);
            this.ClosePanel.Controls.Add(this.printButton);
            this.ClosePanel.Controls.Add(this.closeButton);
            resources.ApplyResources(this.ClosePanel, "ClosePanel");
            this.ClosePanel.Name = "ClosePanel";
            // 
            // CloseSeparatorPictureBox
            // 
            resources.ApplyResources(this.CloseSeparatorPictureBox, "CloseSeparatorPictureBox");
            this.CloseSeparatorPictureBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.CloseSeparatorPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.CloseSeparatorPictureBox.Name = "CloseSeparatorPictureBox";
            this.CloseSeparatorPictureBox.TabStop = false;
            // 
            // printButton
            // 
            resources.ApplyResources(this.printButton, "printButton");
            this.printButton.Name = "printButton";
            this.printButton.UseVisualStyleBackColor = true;
            this.printButton.Click += new System.EventHandler(this.printButton_Click);
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // DetailedDescriptionPanel
            // 
            this.DetailedDescriptionPanel.Controls.Add(this.DetailedDescription5Label);
            this.DetailedDescriptionPanel.Controls.Add(this.DetailedDescription4Label);
            this.DetailedDescriptionPanel.Controls.Add(this.DetailedDescription6Label);
            this.DetailedDescriptionPanel.Controls.Add(this.DetailedDescription3Label);
            this.DetailedDescriptionPanel.Controls.Add(this.DetailedDescription2Label);
            this.DetailedDescriptionPanel.Controls.Add(this.DetailedDescription1Label);
            resources.ApplyResources(this.DetailedDescriptionPanel, "DetailedDescriptionPanel");
            this.DetailedDescriptionPanel.Name = "DetailedDescriptionPanel";
            // 
            // DetailedDescription5Label
            // 
            this.DetailedDescription5Label.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.DetailedDescription5Label.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.DetailedDescription5Label.ConsoleFontStyle = FontStyleType.Description;
            this.DetailedDescription5Label.DecimalPlaces = -1;
            this.DetailedDescription5Label.Exclusive = false;
            resources.ApplyResources(this.DetailedDescription5Label, "DetailedDescription5Label");
            this.DetailedDescription5Label.ForeColor = System.Drawing.Color.Navy;
            this.DetailedDescription5Label.Name = "DetailedDescription5Label";
            this.DetailedDescription5Label.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.DetailedDescription5Label.Offline = false;
            this.DetailedDescription5Label.WordWrap = false;
            // 
            // DetailedDescription4Label
            // 
            this.DetailedDescription4Label.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.DetailedDescription4Label.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.DetailedDescription4Label.ConsoleFontStyle = FontStyleType.Description;
            this.DetailedDescription4Label.DecimalPlaces = -1;
            this.DetailedDescription4Label.Exclusive = false;
            resources.ApplyResources(this.DetailedDescription4Label, "DetailedDescription4Label");
            this.DetailedDescription4Label.ForeColor = System.Drawing.Color.Navy;
            this.DetailedDescription4Label.Name = "DetailedDescription4Label";
            this.DetailedDescription4Label.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.DetailedDescription4Label.Offline = false;
            this.DetailedDescription4Label.WordWrap = false;
            // 
            // DetailedDescription6Label
            // 
            this.DetailedDescription6Label.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.DetailedDescription6Label.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.DetailedDescription6Label.ConsoleFontStyle = FontStyleType.Description;
            this.DetailedDescription6Label.DecimalPlaces = -1;
            this.DetailedDescription6Label.Exclusive = false;
            resources.ApplyResources(this.DetailedDescription6Label, "DetailedDescription6Label");
            this.DetailedDescription6Label.ForeColor = System.Drawing.Color.Navy;
            this.DetailedDescription6Label.Name = "DetailedDescription6Label";
            this.DetailedDescription6Label.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.DetailedDescription6Label.Offline = false;
            this.DetailedDescription6Label.WordWrap = false;
            // 
            // DetailedDescription3Label
            // 
            this.DetailedDescription3Label.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.DetailedDescription3Label.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.DetailedDescription3Label.ConsoleFontStyle = FontStyleType.Description;
            this.DetailedDescription3Label.DecimalPlaces = -1;
            this.DetailedDescription3Label.Exclusive = false;
            resources.ApplyResources(this.DetailedDescription3Label, "DetailedDescription3Label");
            this.DetailedDescription3Label.ForeColor = System.Drawing.Color.Navy;
            this.DetailedDescription3Label.Name = "DetailedDescription3Label";
            this.DetailedDescription3Label.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.DetailedDescription3Label.Offline = false;
            this.DetailedDescription3Label.WordWrap = false;
            // 
            // DetailedDescription2Label
            // 
            this.DetailedDescription2Label.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.DetailedDescription2Label.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.DetailedDescription2Label.ConsoleFontStyle = FontStyleType.Description;
            this.DetailedDescription2Label.DecimalPlaces = -1;
            this.DetailedDescription2Label.Exclusive = false;
            resources.ApplyResources(this.DetailedDescription2Label, "DetailedDescription2Label");
            this.DetailedDescription2Label.ForeColor = System.Drawing.Color.Navy;
            this.DetailedDescription2Label.Name = "DetailedDescription2Label";
            this.DetailedDescription2Label.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.DetailedDescription2Label.Offline = false;
            this.DetailedDescription2Label.WordWrap = false;
            // 
            // DetailedDescription1Label
            // 
            this.DetailedDescription1Label.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.DetailedDescription1Label.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.DetailedDescription1Label.ConsoleFontStyle = FontStyleType.Description;
            this.DetailedDescription1Label.DecimalPlaces = -1;
            this.DetailedDescription1Label.Exclusive = false;
            resources.ApplyResources(this.DetailedDescription1Label, "DetailedDescription1Label");
            this.DetailedDescription1Label.ForeColor = System.Drawing.Color.Navy;
            this.DetailedDescription1Label.Name = "DetailedDescription1Label";
            this.DetailedDescription1Label.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.DetailedDescription1Label.Offline = false;
            this.DetailedDescription1Label.WordWrap = false;
            // 
            // GeneralDescriptionPanel
            // 
            this.GeneralDescriptionPanel.Controls.Add(this.moreButton);
            this.GeneralDescriptionPanel.Controls.Add(this.GeneralDescriptionLabel);
            resources.ApplyResources(this.GeneralDescriptionPanel, "GeneralDescriptionPanel");
            this.GeneralDescriptionPanel.Name = "GeneralDescriptionPanel";
            // 
            // moreButton
            // 
            resources.ApplyResources(this.moreButton, "moreButton");
            this.moreButton.Name = "moreButton";
            this.moreButton.UseVisualStyleBackColor = true;
            this.moreButton.Click += new System.EventHandler(this.moreButton_Click);
            // 
            // GeneralDescriptionLabel
            // 
            this.GeneralDescriptionLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.GeneralDescriptionLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.GeneralDescriptionLabel.ConsoleFontStyle = FontStyleType.Description;
            this.GeneralDescriptionLabel.DecimalPlaces = -1;
            this.GeneralDescriptionLabel.Exclusive = false;
            resources.ApplyResources(this.GeneralDescriptionLabel, "GeneralDescriptionLabel");
            this.GeneralDescriptionLabel.ForeColor = System.Drawing.Color.Navy;
            this.GeneralDescriptionLabel.Name = "GeneralDescriptionLabel";
            this.GeneralDescriptionLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.GeneralDescriptionLabel.Offline = false;
            this.GeneralDescriptionLabel.WordWrap = false;
            // 
            // CoreSMLeakTest
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ResultsPanel);
            this.Controls.Add(this.ActionPanel);
            this.Controls.Add(this.ProgressPanel);
            this.Controls.Add(this.ClosePanel);
            this.Controls.Add(this.DetailedDescriptionPanel);
            this.Controls.Add(this.GeneralDescriptionPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "CoreSMLeakTest";
            this.Activated += new System.EventHandler(this.CoreSMLeakTest_Activated);
            this.Deactivate += new System.EventHandler(this.CoreSMLeakTest_Deactivate);
            this.ResultsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AveragePressureLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AveragePressureValueLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AveragePressureUnitsLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PressureChangeLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PressureChangeValueLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PressureChangeUnitsLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndPressureLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndPressureValueLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EndPressureUnitsLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartPressureLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartPressureValueLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DecompressedVolUnitsLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DecompressedVolLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DecompressedVolValueLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StartPressureUnitsLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressedVolLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressedVolValueLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompressedVolUnitsLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TestPressureLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TestPressureValueLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeakTestStatusLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeakTestLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TestPressureUnitsLabel)).EndInit();
            this.ActionPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ResultsDescriptionLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResultsLabel)).EndInit();
            this.ProgressPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TestStatusLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressCounter)).EndInit();
            this.ClosePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CloseSeparatorPictureBox)).EndInit();
            this.DetailedDescriptionPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription5Label)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription4Label)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription6Label)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription3Label)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription2Label)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DetailedDescription1Label)).EndInit();
            this.GeneralDescriptionPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GeneralDescriptionLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
