using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Base of the diagnostic test dialogs. Start runs the test on the instrument; while it runs,
    /// the status shows the test's function, and once the instrument leaves it (or reports an
    /// error) the results are fetched, shown and written to the system log. Stop aborts the
    /// test. A subclass hands over its buttons, labels and counter and supplies the instrument
    /// calls; every hook has a default, so a dialog that only polls needs none of them.
    /// </summary>
    public class DiagDialogBaseClass : ConsoleForm
    {
        private Button startStopButton;
        private RealtimeThread realtimeThread;
        private string startText;
        private bool isRunning;
        private bool seenRunning;
        private XmlNode lastResults;

        protected bool bShowResults;

        public DiagDialogBaseClass()
        {
            Load += new EventHandler(DiagDialogBaseClass_Load);
        }

        #region Parts handed over by the subclass

        /// <summary>
        /// The button that starts the test and, while it runs, stops it.
        /// </summary>
        public Button StartStopButton
        {
            get { return startStopButton; }
            set
            {
                if (startStopButton != null)
                    startStopButton.Click -= new EventHandler(StartStopButton_Click);
                startStopButton = value;
                if (startStopButton != null)
                    startStopButton.Click += new EventHandler(StartStopButton_Click);
            }
        }

        /// <summary>
        /// Disabled while the test runs.
        /// </summary>
        public Button CloseButton { get; set; }
        public ConsoleLabel FunctionStateLabel { get; set; }
        public Talrelor.Controls.CounterControl RuntimeCounter { get; set; }
        public string InstrIdentifier { get; set; }
        public string FunctionNameToLog { get; set; }

        /// <summary>
        /// The instrument's text of the test's function, as its status shows it while running;
        /// when null, whatever function the instrument runs after Start is the test.
        /// </summary>
        public string FunctionName { get; set; }

        #endregion Parts handed over by the subclass

        #region Hooks of the subclass

        protected virtual void ClearResults()
        {
        }

        protected virtual void GetResults(out string resultsXml, out bool xmlResults)
        {
            resultsXml = null;
            xmlResults = false;
        }

        /// <summary>
        /// Starts the test on the instrument; true when it was started.
        /// </summary>
        protected virtual bool Start()
        {
            return false;
        }

        protected virtual void InstrumentAbort()
        {
        }

        protected virtual void DisplayResults(XmlNode resultsRoot)
        {
        }

        /// <summary>
        /// Runs on the polling thread: a queue holding the instrument's status XML.
        /// </summary>
        protected virtual Queue GetStatusAndData()
        {
            return null;
        }

        protected virtual void OnDiagStarted()
        {
        }

        protected virtual void OnDiagResultsAvailable()
        {
        }

        protected virtual void AdditionalStatusUpdateRunningOrNot(XmlNode statusRoot)
        {
        }

        #endregion Hooks of the subclass

        private void DiagDialogBaseClass_Load(object sender, EventArgs e)
        {
            ClearResults();
            if (startStopButton == null)
                return;
            startText = startStopButton.Text;
            realtimeThread = new RealtimeThread(this);
            realtimeThread.RealTimeThreadEvent += new RealtimeThread.RealTimeThreadHandler(realtimeThread_RealTimeThreadEvent);
            realtimeThread.DisplayStatusDataEvent += new RealtimeThread.DisplayStatusDataHandler(realtimeThread_DisplayStatusDataEvent);
            realtimeThread.EnableUpdates = true;
        }

        private void realtimeThread_RealTimeThreadEvent(out object statusObject)
        {
            statusObject = GetStatusAndData();
        }

        private void StartStopButton_Click(object sender, EventArgs e)
        {
            if (isRunning)
            {
                InstrumentAbort();
                SetRunning(false);
                return;
            }
            ClearResults();
            lastResults = null;
            bool started = false;
            try
            {
                started = Start();
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex, "Start " + FunctionNameToLog);
            }
            if (started)
            {
                seenRunning = false;
                SetRunning(true);
                OnDiagStarted();
            }
        }

        private void SetRunning(bool running)
        {
            isRunning = running;
            startStopButton.Text = running ? "Stop" : startText;
            if (CloseButton != null)
                CloseButton.Enabled = !running;
            if (RuntimeCounter != null && !running)
                RuntimeCounter.Value = 0;
        }

        /// <summary>
        /// Shows the status of each poll and ends the run when the instrument has left the test.
        /// </summary>
        protected virtual void realtimeThread_DisplayStatusDataEvent(object oStatusAndData)
        {
            Queue queue = oStatusAndData as Queue;
            string statusXml = queue != null && queue.Count > 0 ? queue.Dequeue() as string : null;
            if (string.IsNullOrEmpty(statusXml))
                return;
            XmlDocument status = new XmlDocument();
            status.XmlResolver = null;
            status.LoadXml(statusXml);
            XmlNode root = status.DocumentElement;
            string state = root["State"].InnerText;
            bool running = state == Resources.GetICSEnumeration("tSystemState", "SystemStateRunning_4");
            bool runningTest = running && (FunctionName == null || root["Function"].InnerText == FunctionName);

            if (FunctionStateLabel != null)
            {
                FunctionStateLabel.ForeColor = Color.DimGray;
                FunctionStateLabel.Text = running
                    ? root["Function"].InnerText + ": " + root["FunctionTextID"].InnerText
                    : state;
            }
            if (RuntimeCounter != null && runningTest)
            {
                double total = double.Parse(root["TotalRunTime"].InnerText, CultureInfo.InvariantCulture);
                RuntimeCounter.Unbounded = total <= 0;
                if (total > 0)
                    RuntimeCounter.Maximum = total;
                RuntimeCounter.Value = double.Parse(root["RunTime"].InnerText, CultureInfo.InvariantCulture);
            }
            if (isRunning)
            {
                if (runningTest)
                    seenRunning = true;
                else if (seenRunning || state == Resources.GetICSEnumeration("tSystemState", "SystemStateError_5"))
                    Finish();
            }
            AdditionalStatusUpdateRunningOrNot(root);
        }

        private void Finish()
        {
            SetRunning(false);
            string resultsXml;
            bool xmlResults;
            GetResults(out resultsXml, out xmlResults);
            if (!xmlResults || string.IsNullOrEmpty(resultsXml))
                return;
            XmlDocument results = new XmlDocument();
            results.XmlResolver = null;
            results.LoadXml(resultsXml);
            // The fields are the children of the results element, or of its one wrapper child.
            lastResults = results.DocumentElement;
            if (lastResults.ChildNodes.Count == 1 && lastResults.FirstChild.HasChildNodes && lastResults.FirstChild.FirstChild is XmlElement)
                lastResults = lastResults.FirstChild;
            ShowResults();
            OnDiagResultsAvailable();
            new LogWriter.LogWriter("Console").Alarm(FunctionNameToLog, InstrIdentifier, lastResults.OuterXml);
        }

        private void ShowResults()
        {
            try
            {
                DisplayResults(lastResults);
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex, "Results of " + FunctionNameToLog);
            }
        }

        /// <summary>
        /// Shows the results of the last run again.
        /// </summary>
        protected void resultsButton_Click(object sender, EventArgs e)
        {
            bShowResults = true;
            if (lastResults != null)
                ShowResults();
        }

        /// <summary>
        /// Prints plain text on the default printer.
        /// </summary>
        protected void Print(string text)
        {
            try
            {
                using (DallenorPrintDocument document = new DallenorPrintDocument(FunctionNameToLog))
                {
                    document.AddText(text);
                    document.Print();
                }
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex, "Print " + FunctionNameToLog);
            }
        }
    }
}
