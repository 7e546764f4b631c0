/*
 * Runs the autosampler's needle seal readiness test as a dialog built on DiagDialogBaseClass. The
 * base class calls the overrides in turn: Start begins the test through the remote interface, and
 * GetStatusAndData queues the status XML. AdditionalStatusUpdateRunningOrNot then turns that
 * status into the state line, GetResults fetches the results XML, and DisplayResults shows the
 * pass/fail verdict, pressure difference and flow. The constructor must hand over the buttons,
 * counter and function name first, because the base class and the status parsing depend on them.
 * DisplayResults keeps the raw results XML in xmlResult, which the print button later formats
 * through XmlToText.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Talrelor.DALLENOR.Remote;
using System.Xml;
using System.Text;
using System.Globalization;

using Microsoft.Samples;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Dialog that runs the needle seal readiness test.
    /// </summary>
    [ComVisible(false)]
    public class SMNeedleSealReadinessTest : DiagDialogBaseClass
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Passed to the base class in the constructor, which uses it to start and stop the test.
        /// </summary>
        private ConsoleButton startStopButton;
        private Controls.CounterControl runtimeCounter;
        private ConsoleButton closeButton;
        private ConsolePanel resultsPanel;
        private ConsoleLabel resultsLabel;
        private ConsoleLabel passedLabel;
        private ConsoleLabel functionState;
        private ConsoleLabel flowUnits;
        private ConsoleLabel flowLabel;
        private ConsoleLabel testPassed;
        private ConsoleButton printButton;
        private ConsoleLabel flow;
        private ConsoleLabel pressureDiffUnits;
        private ConsoleLabel pressureDiffLabel;
        private ConsoleLabel pressureDifference;
        private ConsoleLabel userInstructions;
        private ConsolePanel userInstructionsPanel;
        private ConsoleLabel userWarning;
        private PictureBox warningSignPictureBox;
        private ConsolePanel bottomPanel;
        private ConsolePanel startTestPanel;
        private ConsoleLabel performThisTestLabel;
        private ConsolePanel groupPanel;
        private ConsolePanel runtimePanel;
        private System.Windows.Forms.PictureBox activeBorderPictureBox;
        private ConsolePanel runtimeCounterPanel;
        private ConsoleLabel runtimeInfoLabel;
        private ConsoleLabel testStatusLabel;
        private ConsolePanel displayResultsPanel;
        private ConsolePanel failMessagePanel;
        private ConsoleLabel failMessage;
        private ConsolePanel testStatusPanel;
        private LocalizationFilter localizationFilter1;

        /// <summary>
        /// Set in DisplayResults and read only by printButton_Click. The print button stays
        /// disabled until DisplayResults has run at least once.
        /// </summary>
        private string xmlResult;	// general storage for XML data

        /// <summary>
        /// filename and keyword hold the help target that was active before this dialog took focus,
        /// so Deactivate can put it back.
        /// </summary>
        private string filename;
        private string keyword;

        /// <summary>
        /// These three are readonly and set only in the constructor's try block. If that block
        /// throws before they are loaded, they stay null for the dialog's whole life.
        /// </summary>
        private readonly string statusIdle;
        private readonly string statusRunning;
        private readonly string statusError;
        private ConsoleLabel testDurationLabel;
        private ConsoleLabel afterReplaceNeedleLabel;
        private ConsoleLabel afterReplaceSealLabel;

        /// <summary>
        /// Not referenced; the pass/fail verdict is read from the results XML instead.
        /// </summary>
        const int maxPressureDifferenceAllowedToPass = 95;

        /// <summary>
        /// The sample manager server
        /// </summary>
        private Talrelor.DALLENOR.Remote.IRemoteSM iRemoteSM = null;
        
        /// <summary>
        /// Constructor for Designer
        /// </summary>
        public SMNeedleSealReadinessTest()
        {
            // The parameterless constructor only builds the layout. iRemoteSM stays null, so the
            // overrides that check it do nothing, and no buttons are registered with the base
            // class.
            try
            {
                InitializeComponent();

            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
            }

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="iRemote"></param>
        public SMNeedleSealReadinessTest(Talrelor.DALLENOR.Remote.IRemoteSM iRemote)
        {

            try
            {
                InitializeComponent();

                // The counter's minimum, maximum and set point come from InitializeComponent; only
                // the unit text is set here, because it is localized.
                runtimeCounter.Units = Resources.GetString("Units_Minutes");

                // Store interface
                iRemoteSM = iRemote;

                // pass the buttons to the base class so that the disable function will work properly
                base.StartStopButton = startStopButton;
                base.CloseButton = closeButton;

                // The base class updates this counter while the test runs; the counter's panel is
                // shown or hidden in AdditionalStatusUpdateRunningOrNot.
                base.RuntimeCounter = runtimeCounter;
                // Throws if iRemote is null; the catch logs it, leaving the status strings null so
                // no state comparison will match.
                base.InstrIdentifier = iRemoteSM.AutosamplerName;
                base.FunctionNameToLog = Resources.GetString("SMNeedleSealReadinessLog");
                // AdditionalStatusUpdateRunningOrNot compares FunctionName with the Function
                // element of each status update to tell this test apart from other running
                // functions.
                base.FunctionName = Resources.GetICSEnumeration("tFunction", "Fid_SealReadinessTest_1207");

                // These localized strings are matched against the State element of the status XML
                // in AdditionalStatusUpdateRunningOrNot.
                statusIdle = DallenorResources.GetICSEnumeration(null, "tSystemState", "SystemStateIdle_1");
                statusRunning = DallenorResources.GetICSEnumeration(null, "tSystemState", "SystemStateRunning_4");
                statusError = DallenorResources.GetICSEnumeration(null, "tSystemState", "SystemStateError_5");

            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
            }
        }

        #region Windows Form Designer generated code


	    #region C# Designer generated code

        /// <summary>
        /// Builds the layout. The form adds groupPanel with Fill docking, then three panels docked
        /// to the top and bottom, so groupPanel takes whatever space is left. Inside groupPanel,
        /// runtimePanel and resultsPanel both fill the same area. runtimeCounterPanel starts hidden
        /// and printButton starts disabled. closeButton is the CancelButton, so Escape closes the
        /// dialog with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMNeedleSealReadinessTest));
            this.startStopButton = new ConsoleButton();
            this.closeButton = new ConsoleButton();
            this.runtimeCounter = new Controls.CounterControl();
            this.resultsPanel = new ConsolePanel();
            this.displayResultsPanel = new ConsolePanel();
            this.pressureDifference = new ConsoleLabel();
            this.pressureDiffUnits = new ConsoleLabel();
            this.flowUnits = new ConsoleLabel();
            this.flowLabel = new ConsoleLabel();
            this.flow = new ConsoleLabel();
            this.pressureDiffLabel = new ConsoleLabel();
            this.failMessagePanel = new ConsolePanel();
            this.failMessage = new ConsoleLabel();
            this.testStatusPanel = new ConsolePanel();
            this.passedLabel = new ConsoleLabel();
            this.testPassed = new ConsoleLabel();
            this.testStatusLabel = new ConsoleLabel();
            this.resultsLabel = new ConsoleLabel();
            this.printButton = new ConsoleButton();
            this.functionState = new ConsoleLabel();
            this.localizationFilter1 = new LocalizationFilter();
            this.userInstructions = new ConsoleLabel();
            this.userInstructionsPanel = new ConsolePanel();
            this.testDurationLabel = new ConsoleLabel();
            this.userWarning = new ConsoleLabel();
            this.afterReplaceNeedleLabel = new ConsoleLabel();
            this.warningSignPictureBox = new PictureBox();
            this.afterReplaceSealLabel = new ConsoleLabel();
            this.performThisTestLabel = new ConsoleLabel();
            this.bottomPanel = new ConsolePanel();
            this.activeBorderPictureBox = new PictureBox();
            this.startTestPanel = new ConsolePanel();
            this.groupPanel = new ConsolePanel();
            this.runtimePanel = new ConsolePanel();
            this.runtimeCounterPanel = new ConsolePanel();
            this.runtimeInfoLabel = new ConsoleLabel();
            ((ISupportInitialize)(this.startStopButton)).BeginInit();
            ((ISupportInitialize)(this.closeButton)).BeginInit();
            ((ISupportInitialize)(this.runtimeCounter)).BeginInit();
            ((ISupportInitialize)(this.resultsPanel)).BeginInit();
            this.resultsPanel.SuspendLayout();
            ((ISupportInitialize)(this.displayResultsPanel)).BeginInit();
            this.displayResultsPanel.SuspendLayout();
            ((ISupportInitialize)(this.pressureDifference)).BeginInit();
            ((ISupportInitialize)(this.pressureDiffUnits)).BeginInit();
            ((ISupportInitialize)(this.flowUnits)).BeginInit();
            ((ISupportInitialize)(this.flowLabel)).BeginInit();
            ((ISupportInitialize)(this.flow)).BeginInit();
            ((ISupportInitialize)(this.pressureDiffLabel)).BeginInit();
            ((ISupportInitialize)(this.failMessagePanel)).BeginInit();
            this.failMessagePanel.SuspendLayout();
            ((ISupportInitialize)(this.failMessage)).BeginInit();
            ((ISupportInitialize)(this.testStatusPanel)).BeginInit();
            this.testStatusPanel.SuspendLayout();
            ((ISupportInitialize)(this.passedLabel)).BeginInit();
            ((ISupportInitialize)(this.testPassed)).BeginInit();
            ((ISupportInitialize)(this.testStatusLabel)).BeginInit();
            ((ISupportInitialize)(this.resultsLabel)).BeginInit();
            ((ISupportInitialize)(this.printButton)).BeginInit();
            ((ISupportInitialize)(this.functionState)).BeginInit();
            ((ISupportInitialize)(this.userInstructions)).BeginInit();
            ((ISupportInitialize)(this.userInstructionsPanel)).BeginInit();
            this.userInstructionsPanel.SuspendLayout();
            ((ISupportInitialize)(this.testDurationLabel)).BeginInit();
            ((ISupportInitialize)(this.userWarning)).BeginInit();
            ((ISupportInitialize)(this.afterReplaceNeedleLabel)).BeginInit();
            ((ISupportInitialize)(this.warningSignPictureBox)).BeginInit();
            ((ISupportInitialize)(this.afterReplaceSealLabel)).BeginInit();
            ((ISupportInitialize)(this.performThisTestLabel)).BeginInit();
            ((ISupportInitialize)(this.bottomPanel)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((ISupportInitialize)(this.activeBorderPictureBox)).BeginInit();
            ((ISupportInitialize)(this.startTestPanel)).BeginInit();
            this.startTestPanel.SuspendLayout();
            ((ISupportInitialize)(this.groupPanel)).BeginInit();
            this.groupPanel.SuspendLayout();
            ((ISupportInitialize)(this.runtimePanel)).BeginInit();
            this.runtimePanel.SuspendLayout();
            ((ISupportInitialize)(this.runtimeCounterPanel)).BeginInit();
            this.runtimeCounterPanel.SuspendLayout();
            ((ISupportInitialize)(this.runtimeInfoLabel)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // startStopButton
            // 
            this.startStopButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.startStopButton.BackColor = System.Drawing.Color.GreenYellow;
            this.startStopButton.ConsoleBackStyle = BackgroundStyleType.Flex;
            this.startStopButton.ConsoleFontStyle = FontStyleType.BoldItalic;
            this.startStopButton.Exclusive = false;
            this.startStopButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.startStopButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.startStopButton.ForeColor = System.Drawing.Color.Black;
            this.startStopButton.HasError = false;
            this.startStopButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.startStopButton, "startStopButton");
            this.startStopButton.Name = "startStopButton";
            this.startStopButton.Offline = false;
            this.startStopButton.TabIndex = 5;
            this.startStopButton.ToolTip = "";
            this.startStopButton.UseVisualStyleBackColor = false;
            // 
            // closeButton
            // 
            this.closeButton.BackColor = System.Drawing.Color.GreenYellow;
            this.closeButton.ConsoleBackStyle = BackgroundStyleType.Flex;
            this.closeButton.ConsoleFontStyle = FontStyleType.BoldItalic;
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Exclusive = false;
            this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.closeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.closeButton.ForeColor = System.Drawing.Color.Black;
            this.closeButton.HasError = false;
            this.closeButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.Offline = false;
            this.closeButton.TabIndex = 4;
            this.closeButton.ToolTip = "";
            this.closeButton.UseVisualStyleBackColor = false;
            // 
            // runtimeCounter
            // 
            this.runtimeCounter.AboveSetPointFillColor = System.Drawing.Color.Green;
            this.runtimeCounter.AboveWarningPointFillColor = System.Drawing.Color.Green;
            this.runtimeCounter.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.runtimeCounter.BackFillColor = System.Drawing.Color.FromArgb(226, 234, 243);
            this.runtimeCounter.BelowSetFillColor = System.Drawing.Color.Green;
            this.runtimeCounter.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.runtimeCounter.ConsoleFontStyle = FontStyleType.BoldUnderlineRight;
            this.runtimeCounter.CounterHeight = 20;
            this.runtimeCounter.CounterY = 1;
            this.runtimeCounter.DecimalPlaces = 1;
            this.runtimeCounter.EnableThumbDragging = true;
            this.runtimeCounter.EnableWarningPoint = false;
            this.runtimeCounter.Exclusive = false;
            this.runtimeCounter.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.runtimeCounter.ForeColor = System.Drawing.Color.Navy;
            this.runtimeCounter.IsWaste = false;
            resources.ApplyResources(this.runtimeCounter, "runtimeCounter");
            this.runtimeCounter.Maximum = 100;
            this.runtimeCounter.Minimum = 0;
            this.runtimeCounter.Name = "runtimeCounter";
            this.runtimeCounter.Offline = false;
            this.runtimeCounter.SetPoint = 100;
            this.runtimeCounter.SetWarningPointColor = System.Drawing.Color.Green;
            this.runtimeCounter.ShowExtents = true;
            this.runtimeCounter.ShowMaximum = true;
            this.runtimeCounter.ShowMinimum = true;
            this.runtimeCounter.ShowSetPointLine = true;
            this.runtimeCounter.ShowTickMarks = false;
            this.runtimeCounter.ShowWarningPointLine = false;
            this.runtimeCounter.TabIndex = 5;
            this.runtimeCounter.Unbounded = true;
            this.runtimeCounter.Value = 0;
            this.runtimeCounter.WarningPoint = 90;
            // 
            // resultsPanel
            // 
            this.resultsPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.resultsPanel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.resultsPanel.ConsoleFontStyle = FontStyleType.Regular;
            this.resultsPanel.Controls.Add(this.displayResultsPanel);
            this.resultsPanel.Controls.Add(this.failMessagePanel);
            this.resultsPanel.Controls.Add(this.testStatusPanel);
            this.resultsPanel.Controls.Add(this.testStatusLabel);
            this.resultsPanel.Dock = DockStyle.Fill;
            this.resultsPanel.Exclusive = false;
            this.resultsPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.resultsPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.resultsPanel, "resultsPanel");
            this.resultsPanel.Name = "resultsPanel";
            this.resultsPanel.Offline = false;
            this.resultsPanel.RoundedCorners = true;
            this.resultsPanel.TabIndex = 8;
            // 
            // displayResultsPanel
            // 
            this.displayResultsPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.displayResultsPanel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.displayResultsPanel.ConsoleFontStyle = FontStyleType.Regular;
            this.displayResultsPanel.Controls.Add(this.pressureDifference);
            this.displayResultsPanel.Controls.Add(this.pressureDiffUnits);
            this.displayResultsPanel.Controls.Add(this.flowUnits);
            this.displayResultsPanel.Controls.Add(this.flowLabel);
            this.displayResultsPanel.Controls.Add(this.flow);
            this.displayResultsPanel.Controls.Add(this.pressureDiffLabel);
            this.displayResultsPanel.Dock = DockStyle.Top;
            this.displayResultsPanel.Exclusive = false;
            this.displayResultsPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.displayResultsPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.displayResultsPanel, "displayResultsPanel");
            this.displayResultsPanel.Name = "displayResultsPanel";
            this.displayResultsPanel.Offline = false;
            this.displayResultsPanel.RoundedCorners = true;
            this.displayResultsPanel.TabIndex = 37;
            // 
            // pressureDifference
            // 
            this.pressureDifference.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.pressureDifference.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.pressureDifference.ConsoleFontStyle = FontStyleType.Italic;
            this.pressureDifference.DecimalPlaces = 0;
            this.pressureDifference.Exclusive = false;
            this.pressureDifference.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.pressureDifference.ForeColor = System.Drawing.Color.Navy;
            this.pressureDifference.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.pressureDifference, "pressureDifference");
            this.pressureDifference.Name = "pressureDifference";
            this.pressureDifference.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.pressureDifference.Offline = false;
            this.pressureDifference.TabIndex = 34;
            this.pressureDifference.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.pressureDifference.WordWrap = false;
            // 
            // pressureDiffUnits
            // 
            this.pressureDiffUnits.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.pressureDiffUnits.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.pressureDiffUnits.ConsoleFontStyle = FontStyleType.Underline;
            this.pressureDiffUnits.DecimalPlaces = -1;
            this.pressureDiffUnits.Exclusive = false;
            this.pressureDiffUnits.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.pressureDiffUnits.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.pressureDiffUnits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.pressureDiffUnits, "pressureDiffUnits");
            this.pressureDiffUnits.Name = "pressureDiffUnits";
            this.pressureDiffUnits.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.pressureDiffUnits.Offline = false;
            this.pressureDiffUnits.TabIndex = 33;
            this.pressureDiffUnits.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.pressureDiffUnits.WordWrap = false;
            // 
            // flowUnits
            // 
            this.flowUnits.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.flowUnits.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.flowUnits.ConsoleFontStyle = FontStyleType.Underline;
            this.flowUnits.DecimalPlaces = -1;
            this.flowUnits.Exclusive = false;
            this.flowUnits.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.flowUnits.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.flowUnits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.flowUnits, "flowUnits");
            this.flowUnits.Name = "flowUnits";
            this.flowUnits.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.flowUnits.Offline = false;
            this.flowUnits.TabIndex = 28;
            this.flowUnits.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.flowUnits.WordWrap = false;
            // 
            // flowLabel
            // 
            this.flowLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.flowLabel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.flowLabel.ConsoleFontStyle = FontStyleType.UnderlineRight;
            this.flowLabel.DecimalPlaces = -1;
            this.flowLabel.Exclusive = false;
            this.flowLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.flowLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.flowLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.flowLabel, "flowLabel");
            this.flowLabel.Name = "flowLabel";
            this.flowLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.flowLabel.Offline = false;
            this.flowLabel.TabIndex = 27;
            this.flowLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.flowLabel.WordWrap = false;
            // 
            // flow
            // 
            this.flow.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.flow.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.flow.ConsoleFontStyle = FontStyleType.Italic;
            this.flow.DecimalPlaces = 2;
            this.flow.Exclusive = false;
            this.flow.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.flow.ForeColor = System.Drawing.Color.Navy;
            this.flow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.flow, "flow");
            this.flow.Name = "flow";
            this.flow.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.flow.Offline = false;
            this.flow.TabIndex = 26;
            this.flow.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.flow.WordWrap = false;
            // 
            // pressureDiffLabel
            // 
            this.pressureDiffLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.pressureDiffLabel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.pressureDiffLabel.ConsoleFontStyle = FontStyleType.UnderlineRight;
            this.pressureDiffLabel.DecimalPlaces = -1;
            this.pressureDiffLabel.Exclusive = false;
            this.pressureDiffLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.pressureDiffLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.pressureDiffLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.pressureDiffLabel, "pressureDiffLabel");
            this.pressureDiffLabel.Name = "pressureDiffLabel";
            this.pressureDiffLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.pressureDiffLabel.Offline = false;
            this.pressureDiffLabel.TabIndex = 32;
            this.pressureDiffLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.pressureDiffLabel.WordWrap = false;
            // 
            // failMessagePanel
            // 
            this.failMessagePanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.failMessagePanel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.failMessagePanel.ConsoleFontStyle = FontStyleType.Regular;
            this.failMessagePanel.Controls.Add(this.failMessage);
            this.failMessagePanel.Dock = DockStyle.Top;
            this.failMessagePanel.Exclusive = false;
            this.failMessagePanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.failMessagePanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.failMessagePanel, "failMessagePanel");
            this.failMessagePanel.Name = "failMessagePanel";
            this.failMessagePanel.Offline = false;
            this.failMessagePanel.RoundedCorners = true;
            this.failMessagePanel.TabIndex = 10;
            // 
            // failMessage
            // 
            this.failMessage.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.failMessage.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.failMessage.ConsoleFontStyle = FontStyleType.BoldUnderlineRight;
            this.failMessage.DecimalPlaces = -1;
            this.failMessage.Exclusive = false;
            this.failMessage.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.failMessage.ForeColor = System.Drawing.Color.Navy;
            this.failMessage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.failMessage, "failMessage");
            this.failMessage.Name = "failMessage";
            this.failMessage.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.failMessage.Offline = false;
            this.failMessage.TabIndex = 31;
            this.failMessage.WordWrap = false;
            // 
            // testStatusPanel
            // 
            this.testStatusPanel.AutoSize = true;
            this.testStatusPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.testStatusPanel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.testStatusPanel.ConsoleFontStyle = FontStyleType.Regular;
            this.testStatusPanel.Controls.Add(this.passedLabel);
            this.testStatusPanel.Controls.Add(this.testPassed);
            this.testStatusPanel.Dock = DockStyle.Top;
            this.testStatusPanel.Exclusive = false;
            this.testStatusPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.testStatusPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.testStatusPanel, "testStatusPanel");
            this.testStatusPanel.Name = "testStatusPanel";
            this.testStatusPanel.Offline = false;
            this.testStatusPanel.RoundedCorners = true;
            this.testStatusPanel.TabIndex = 36;
            // 
            // passedLabel
            // 
            this.passedLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.passedLabel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.passedLabel.ConsoleFontStyle = FontStyleType.BoldUnderline;
            this.passedLabel.DecimalPlaces = -1;
            this.passedLabel.Exclusive = false;
            this.passedLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.passedLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.passedLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.passedLabel, "passedLabel");
            this.passedLabel.Name = "passedLabel";
            this.passedLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.passedLabel.Offline = false;
            this.passedLabel.TabIndex = 24;
            this.passedLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.passedLabel.WordWrap = false;
            // 
            // testPassed
            // 
            this.testPassed.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.testPassed.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.testPassed.ConsoleFontStyle = FontStyleType.Italic;
            this.testPassed.DecimalPlaces = -1;
            this.testPassed.Exclusive = false;
            this.testPassed.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.testPassed.ForeColor = System.Drawing.Color.Navy;
            this.testPassed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.testPassed, "testPassed");
            this.testPassed.Name = "testPassed";
            this.testPassed.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.testPassed.Offline = false;
            this.testPassed.TabIndex = 23;
            this.testPassed.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.testPassed.WordWrap = false;
            // 
            // testStatusLabel
            // 
            this.testStatusLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.testStatusLabel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.testStatusLabel.ConsoleFontStyle = FontStyleType.Italic;
            this.testStatusLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.testStatusLabel.DecimalPlaces = -1;
            this.testStatusLabel.Dock = DockStyle.Bottom;
            this.testStatusLabel.Exclusive = false;
            this.testStatusLabel.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.testStatusLabel.ForeColor = System.Drawing.Color.Navy;
            this.testStatusLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.testStatusLabel, "testStatusLabel");
            this.testStatusLabel.Name = "testStatusLabel";
            this.testStatusLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.testStatusLabel.Offline = false;
            this.testStatusLabel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.testStatusLabel.TabIndex = 35;
            this.testStatusLabel.WordWrap = false;
            // 
            // resultsLabel
            // 
            this.resultsLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.resultsLabel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.resultsLabel.ConsoleFontStyle = FontStyleType.Italic;
            this.resultsLabel.DecimalPlaces = -1;
            this.resultsLabel.Exclusive = false;
            this.resultsLabel.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.resultsLabel.ForeColor = System.Drawing.Color.Navy;
            this.resultsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.resultsLabel, "resultsLabel");
            this.resultsLabel.Name = "resultsLabel";
            this.resultsLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.resultsLabel.Offline = false;
            this.resultsLabel.TabIndex = 0;
            this.resultsLabel.WordWrap = false;
            // 
            // printButton
            // 
            this.printButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.printButton.BackColor = System.Drawing.Color.GreenYellow;
            this.printButton.ConsoleBackStyle = BackgroundStyleType.Flex;
            this.printButton.ConsoleFontStyle = FontStyleType.BoldItalic;
            this.printButton.Enabled = false;
            this.printButton.Exclusive = false;
            this.printButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.printButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.printButton.ForeColor = System.Drawing.Color.Black;
            this.printButton.HasError = false;
            this.printButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.printButton, "printButton");
            this.printButton.Name = "printButton";
            this.printButton.Offline = false;
            this.printButton.TabIndex = 4;
            this.printButton.ToolTip = "";
            this.printButton.UseVisualStyleBackColor = false;
            this.printButton.Click += new System.EventHandler(this.printButton_Click);
            // 
            // functionState
            // 
            this.functionState.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.functionState.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.functionState.ConsoleFontStyle = FontStyleType.BoldItalicUnderline;
            this.functionState.DecimalPlaces = -1;
            this.functionState.Dock = DockStyle.Bottom;
            this.functionState.Exclusive = false;
            this.functionState.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.functionState.ForeColor = System.Drawing.Color.Navy;
            this.functionState.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.functionState, "functionState");
            this.functionState.Name = "functionState";
            this.functionState.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.functionState.Offline = false;
            this.functionState.TabIndex = 23;
            this.functionState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.functionState.WordWrap = false;
            // 
            // userInstructions
            // 
            this.userInstructions.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.userInstructions.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.userInstructions.ConsoleFontStyle = FontStyleType.BoldUnderlineRight;
            this.userInstructions.DecimalPlaces = -1;
            this.userInstructions.Dock = DockStyle.Top;
            this.userInstructions.Exclusive = false;
            this.userInstructions.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.userInstructions.ForeColor = System.Drawing.Color.Navy;
            this.userInstructions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.userInstructions, "userInstructions");
            this.userInstructions.Name = "userInstructions";
            this.userInstructions.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.userInstructions.Offline = false;
            this.userInstructions.TabIndex = 25;
            this.userInstructions.WordWrap = true;
            // 
            // userInstructionsPanel
            // 
            this.userInstructionsPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.userInstructionsPanel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.userInstructionsPanel.ConsoleFontStyle = FontStyleType.Regular;
            this.userInstructionsPanel.Controls.Add(this.testDurationLabel);
            this.userInstructionsPanel.Controls.Add(this.userWarning);
            this.userInstructionsPanel.Controls.Add(this.afterReplaceNeedleLabel);
            this.userInstructionsPanel.Controls.Add(this.warningSignPictureBox);
            this.userInstructionsPanel.Controls.Add(this.afterReplaceSealLabel);
            this.userInstructionsPanel.Controls.Add(this.userInstructions);
            this.userInstructionsPanel.Controls.Add(this.performThisTestLabel);
            this.userInstructionsPanel.Dock = DockStyle.Top;
            this.userInstructionsPanel.Exclusive = false;
            this.userInstructionsPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.userInstructionsPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.userInstructionsPanel, "userInstructionsPanel");
            this.userInstructionsPanel.Name = "userInstructionsPanel";
            this.userInstructionsPanel.Offline = false;
            this.userInstructionsPanel.Padding = new Padding(10, 10, 10, 10);
            this.userInstructionsPanel.RoundedCorners = true;
            this.userInstructionsPanel.TabIndex = 26;
            // 
            // testDurationLabel
            // 
            this.testDurationLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.testDurationLabel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.testDurationLabel.ConsoleFontStyle = FontStyleType.BoldUnderlineRight;
            this.testDurationLabel.DecimalPlaces = -1;
            this.testDurationLabel.Exclusive = false;
            this.testDurationLabel.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.testDurationLabel.ForeColor = System.Drawing.Color.Navy;
            this.testDurationLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.testDurationLabel, "testDurationLabel");
            this.testDurationLabel.Name = "testDurationLabel";
            this.testDurationLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.testDurationLabel.Offline = false;
            this.testDurationLabel.TabIndex = 34;
            this.testDurationLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.testDurationLabel.WordWrap = false;
            // 
            // userWarning
            // 
            this.userWarning.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.userWarning.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.userWarning.ConsoleFontStyle = FontStyleType.UnderlineRight;
            this.userWarning.DecimalPlaces = -1;
            this.userWarning.Exclusive = false;
            this.userWarning.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.userWarning.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.userWarning.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.userWarning, "userWarning");
            this.userWarning.Name = "userWarning";
            this.userWarning.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.userWarning.Offline = false;
            this.userWarning.TabIndex = 32;
            this.userWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.userWarning.WordWrap = false;
            // 
            // afterReplaceNeedleLabel
            // 
            this.afterReplaceNeedleLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.afterReplaceNeedleLabel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.afterReplaceNeedleLabel.ConsoleFontStyle = FontStyleType.BoldUnderlineRight;
            this.afterReplaceNeedleLabel.DecimalPlaces = -1;
            this.afterReplaceNeedleLabel.Exclusive = false;
            this.afterReplaceNeedleLabel.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.afterReplaceNeedleLabel.ForeColor = System.Drawing.Color.Navy;
            this.afterReplaceNeedleLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.afterReplaceNeedleLabel, "afterReplaceNeedleLabel");
            this.afterReplaceNeedleLabel.Name = "afterReplaceNeedleLabel";
            this.afterReplaceNeedleLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.afterReplaceNeedleLabel.Offline = false;
            this.afterReplaceNeedleLabel.TabIndex = 33;
            this.afterReplaceNeedleLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.afterReplaceNeedleLabel.WordWrap = false;
            // 
            // warningSignPictureBox
            // 
            this.warningSignPictureBox.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.warningSignPictureBox.BackgroundImageLayout = ImageLayout.None;
            this.warningSignPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.warningSignPictureBox, "warningSignPictureBox");
            this.warningSignPictureBox.Name = "warningSignPictureBox";
            this.warningSignPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.warningSignPictureBox.TabIndex = 31;
            this.warningSignPictureBox.TabStop = false;
            // 
            // afterReplaceSealLabel
            // 
            this.afterReplaceSealLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.afterReplaceSealLabel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.afterReplaceSealLabel.ConsoleFontStyle = FontStyleType.BoldUnderlineRight;
            this.afterReplaceSealLabel.DecimalPlaces = -1;
            this.afterReplaceSealLabel.Exclusive = false;
            this.afterReplaceSealLabel.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.afterReplaceSealLabel.ForeColor = System.Drawing.Color.Navy;
            this.afterReplaceSealLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.afterReplaceSealLabel, "afterReplaceSealLabel");
            this.afterReplaceSealLabel.Name = "afterReplaceSealLabel";
            this.afterReplaceSealLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.afterReplaceSealLabel.Offline = false;
            this.afterReplaceSealLabel.TabIndex = 32;
            this.afterReplaceSealLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.afterReplaceSealLabel.WordWrap = false;
            // 
            // performThisTestLabel
            // 
            this.performThisTestLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.performThisTestLabel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.performThisTestLabel.ConsoleFontStyle = FontStyleType.BoldUnderlineRight;
            this.performThisTestLabel.DecimalPlaces = -1;
            this.performThisTestLabel.Exclusive = false;
            this.performThisTestLabel.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.performThisTestLabel.ForeColor = System.Drawing.Color.Navy;
            this.performThisTestLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.performThisTestLabel, "performThisTestLabel");
            this.performThisTestLabel.Name = "performThisTestLabel";
            this.performThisTestLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.performThisTestLabel.Offline = false;
            this.performThisTestLabel.TabIndex = 31;
            this.performThisTestLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.performThisTestLabel.WordWrap = false;
            // 
            // bottomPanel
            // 
            this.bottomPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.bottomPanel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.bottomPanel.ConsoleFontStyle = FontStyleType.Regular;
            this.bottomPanel.Controls.Add(this.activeBorderPictureBox);
            this.bottomPanel.Controls.Add(this.closeButton);
            this.bottomPanel.Controls.Add(this.printButton);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Exclusive = false;
            this.bottomPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.bottomPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Offline = false;
            this.bottomPanel.Padding = new Padding(10, 10, 10, 10);
            this.bottomPanel.RoundedCorners = true;
            this.bottomPanel.TabIndex = 27;
            // 
            // activeBorderPictureBox
            // 
            this.activeBorderPictureBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.activeBorderPictureBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.activeBorderPictureBox.BorderStyle = BorderStyle.Fixed3D;
            this.activeBorderPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.activeBorderPictureBox, "activeBorderPictureBox");
            this.activeBorderPictureBox.Name = "activeBorderPictureBox";
            this.activeBorderPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            this.activeBorderPictureBox.TabIndex = 5;
            this.activeBorderPictureBox.TabStop = false;
            // 
            // startTestPanel
            // 
            this.startTestPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.startTestPanel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.startTestPanel.ConsoleFontStyle = FontStyleType.Regular;
            this.startTestPanel.Controls.Add(this.startStopButton);
            this.startTestPanel.Controls.Add(this.resultsLabel);
            this.startTestPanel.Dock = DockStyle.Top;
            this.startTestPanel.Exclusive = false;
            this.startTestPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.startTestPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.startTestPanel, "startTestPanel");
            this.startTestPanel.Name = "startTestPanel";
            this.startTestPanel.Offline = false;
            this.startTestPanel.Padding = new Padding(10, 10, 10, 10);
            this.startTestPanel.RoundedCorners = true;
            this.startTestPanel.TabIndex = 28;
            // 
            // groupPanel
            // 
            this.groupPanel.BackColor = System.Drawing.Color.FromArgb(226, 234, 243);
            this.groupPanel.ConsoleBackStyle = BackgroundStyleType.Image;
            this.groupPanel.ConsoleFontStyle = FontStyleType.Regular;
            this.groupPanel.Controls.Add(this.runtimePanel);
            this.groupPanel.Controls.Add(this.resultsPanel);
            this.groupPanel.Dock = DockStyle.Fill;
            this.groupPanel.Exclusive = false;
            this.groupPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.groupPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.groupPanel, "groupPanel");
            this.groupPanel.Name = "groupPanel";
            this.groupPanel.Offline = false;
            this.groupPanel.RoundedCorners = true;
            this.groupPanel.TabIndex = 30;
            // 
            // runtimePanel
            // 
            this.runtimePanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.runtimePanel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.runtimePanel.ConsoleFontStyle = FontStyleType.Regular;
            this.runtimePanel.Controls.Add(this.functionState);
            this.runtimePanel.Controls.Add(this.runtimeCounterPanel);
            this.runtimePanel.Controls.Add(this.runtimeInfoLabel);
            this.runtimePanel.Dock = DockStyle.Fill;
            this.runtimePanel.Exclusive = false;
            this.runtimePanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.runtimePanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.runtimePanel, "runtimePanel");
            this.runtimePanel.Name = "runtimePanel";
            this.runtimePanel.Offline = false;
            this.runtimePanel.Padding = new Padding(10, 0, 10, 0);
            this.runtimePanel.RoundedCorners = true;
            this.runtimePanel.TabIndex = 9;
            // 
            // runtimeCounterPanel
            // 
            this.runtimeCounterPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.runtimeCounterPanel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.runtimeCounterPanel.ConsoleFontStyle = FontStyleType.Regular;
            this.runtimeCounterPanel.Controls.Add(this.runtimeCounter);
            this.runtimeCounterPanel.Dock = DockStyle.Bottom;
            this.runtimeCounterPanel.Exclusive = false;
            this.runtimeCounterPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.runtimeCounterPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.runtimeCounterPanel, "runtimeCounterPanel");
            this.runtimeCounterPanel.Name = "runtimeCounterPanel";
            this.runtimeCounterPanel.Offline = false;
            this.runtimeCounterPanel.RoundedCorners = true;
            this.runtimeCounterPanel.TabIndex = 7;
            this.runtimeCounterPanel.Visible = false;
            // 
            // runtimeInfoLabel
            // 
            this.runtimeInfoLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.runtimeInfoLabel.ConsoleBackStyle = BackgroundStyleType.Gradient;
            this.runtimeInfoLabel.ConsoleFontStyle = FontStyleType.UnderlineRight;
            this.runtimeInfoLabel.DecimalPlaces = -1;
            this.runtimeInfoLabel.Dock = DockStyle.Top;
            this.runtimeInfoLabel.Exclusive = false;
            this.runtimeInfoLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.runtimeInfoLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.runtimeInfoLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.runtimeInfoLabel, "runtimeInfoLabel");
            this.runtimeInfoLabel.Name = "runtimeInfoLabel";
            this.runtimeInfoLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Generic;
            this.runtimeInfoLabel.Offline = false;
            this.runtimeInfoLabel.TabIndex = 6;
            this.runtimeInfoLabel.WordWrap = false;
            // 
            // SMNeedleSealReadinessTest
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(494, 462);
            this.Controls.Add(this.groupPanel);
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.startTestPanel);
            this.Controls.Add(this.userInstructionsPanel);
            this.Name = "SMNeedleSealReadinessTest";
            this.StartPosition = FormStartPosition.CenterParent;
            resources.ApplyResources(this, "$this");
            this.Activated += new System.EventHandler(this.SMNeedleSealReadinessTest_Activated);
            this.Deactivate += new System.EventHandler(this.SMNeedleSealReadinessTest_Deactivate);
            this.Load += new System.EventHandler(this.SMNeedleSealReadinessTest_Load);
            ((ISupportInitialize)(this.startStopButton)).EndInit();
            ((ISupportInitialize)(this.closeButton)).EndInit();
            ((ISupportInitialize)(this.runtimeCounter)).EndInit();
            ((ISupportInitialize)(this.resultsPanel)).EndInit();
            this.resultsPanel.ResumeLayout(false);
            this.resultsPanel.PerformLayout();
            ((ISupportInitialize)(this.displayResultsPanel)).EndInit();
            this.displayResultsPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.pressureDifference)).EndInit();
            ((ISupportInitialize)(this.pressureDiffUnits)).EndInit();
            ((ISupportInitialize)(this.flowUnits)).EndInit();
            ((ISupportInitialize)(this.flowLabel)).EndInit();
            ((ISupportInitialize)(this.flow)).EndInit();
            ((ISupportInitialize)(this.pressureDiffLabel)).EndInit();
            ((ISupportInitialize)(this.failMessagePanel)).EndInit();
            this.failMessagePanel.ResumeLayout(false);
            ((ISupportInitialize)(this.failMessage)).EndInit();
            ((ISupportInitialize)(this.testStatusPanel)).EndInit();
            this.testStatusPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.passedLabel)).EndInit();
            ((ISupportInitialize)(this.testPassed)).EndInit();
            ((ISupportInitialize)(this.testStatusLabel)).EndInit();
            ((ISupportInitialize)(this.resultsLabel)).EndInit();
            ((ISupportInitialize)(this.printButton)).EndInit();
            ((ISupportInitialize)(this.functionState)).EndInit();
            ((ISupportInitialize)(this.userInstructions)).EndInit();
            ((ISupportInitialize)(this.userInstructionsPanel)).EndInit();
            this.userInstructionsPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.testDurationLabel)).EndInit();
            ((ISupportInitialize)(this.userWarning)).EndInit();
            ((ISupportInitialize)(this.afterReplaceNeedleLabel)).EndInit();
            ((ISupportInitialize)(this.warningSignPictureBox)).EndInit();
            ((ISupportInitialize)(this.afterReplaceSealLabel)).EndInit();
            ((ISupportInitialize)(this.performThisTestLabel)).EndInit();
            ((ISupportInitialize)(this.bottomPanel)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.activeBorderPictureBox)).EndInit();
            ((ISupportInitialize)(this.startTestPanel)).EndInit();
            this.startTestPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.groupPanel)).EndInit();
            this.groupPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.runtimePanel)).EndInit();
            this.runtimePanel.ResumeLayout(false);
            ((ISupportInitialize)(this.runtimeCounterPanel)).EndInit();
            this.runtimeCounterPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.runtimeInfoLabel)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed children are released only on an explicit dispose. base.Dispose runs on both
            // paths, so the form's own cleanup always happens.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Other overrides (from DiagDialogBase)

        /// <summary>
        /// This method is called at startup to allow initialization of the results area
        /// </summary>
        protected override void ClearResults()
        {
            // Clears every result field so values from an earlier run are not shown beside a new
            // one.
            testPassed.Text = string.Empty;
            pressureDifference.Text = string.Empty;
            flow.Text = string.Empty;

            // testStatusLabel is cleared together with the result fields so that no earlier run's
            // status text remains.
            testStatusLabel.Text = string.Empty;
        }

        /// <summary>
        /// This method is called to gather the results from the instrument and should fill in the passed string and bool
        /// </summary>
        protected override void GetResults(out string resultsXml, out bool xmlResults)
        {
            // Both out parameters are assigned before the null check, as C# requires an out value
            // on every path, including the path with no interface.
            resultsXml = string.Empty;
            xmlResults = false;

            if (iRemoteSM != null)
            {
                try
                {
                    // resultsXml stays empty and xmlResults false if the call throws or no
                    // interface was given.
                    xmlResults = SMGlobals.Compat(iRemoteSM.Name).GetNeedleSealReadinessResults(out resultsXml);
                }
                catch (Exception e)
                {
                    TraceLog.WriteException(e);
                }
            }
        }

        /// <summary>
        /// This method is called when the startStopButton is pressed to start the diagnostic function.
        /// If exceptions are not handled in this method they will be handled in the base class.
        /// </summary>
        protected override bool Start()
        {
            // Disabled at start so results from a previous run cannot be printed while a new test
            // is running; DisplayResults turns it back on.
            printButton.Enabled = false;

            // ok stays false when there is no interface, so the base class treats a dialog without
            // a remote as a failed start.
            bool ok = false;

            if (iRemoteSM != null)
            {
                try
                {
                    // Returns false both when the instrument refuses to start and when the call
                    // throws, so the base class sees a single failure path.
                    ok = SMGlobals.Compat(iRemoteSM.Name).NeedleSealReadinessTest();
                }
                catch (Exception e)
                {
                    TraceLog.WriteException(e);
                }
            }
            return ok;
        }

        /// <summary>
        /// In the case of an asynchronous function, this method is called when the user aborts the test.  A call should be made to an abort function in the instrument interface.    
        /// </summary>
        protected override void InstrumentAbort()
        {
            if (iRemoteSM != null)
            {
                try
                {
                    // Abort is done by resetting the whole autosampler, not just this test.
                    iRemoteSM.ResetAutosampler();
                }
                catch (Exception e)
                {
                    TraceLog.WriteException(e);
                }
            }
        }

        /// <summary>
        /// After the results are obtained, this method is called to display those results.  The passed XmlNode is already available.
        /// </summary>
        protected override void DisplayResults(XmlNode resultsRoot)
        {
            try
            {
                // The raw XML is stored before any element is read, so printing has data even if a
                // later lookup throws.
                xmlResult = resultsRoot.OuterXml;
                // Only the exact lowercase text "true" counts as a pass; "True", "1" or an empty
                // element all show as failed. A missing element makes the indexer return null and
                // throws, so nothing after this line is shown.
                if (resultsRoot["PassNeedleSealReadiness"].InnerText == "true") 
                {
                    DisplayTestResults(true);
                }
                else
                {
                    DisplayTestResults(false);
                }
                // Pass/fail is already on screen by this point. If the pressure text is not
                // numeric, GlobalizePressure throws, and neither pressure nor flow is filled in.
                pressureDifference.Text = GlobalizePressure(resultsRoot["PressureDifferentialFlowing_PSI"].InnerText);
                // The flow rate is shown exactly as received, with no culture conversion. The
                // label's DecimalPlaces setting of 2 is the only formatting it gets.
                flow.Text = resultsRoot["FlowRateUsed_MLperMIN"].InnerText;
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
            }

            // Runs after the catch so printing is re-enabled even when parsing failed. In that
            // case xmlResult may hold the partial or unparsed results, and XmlToText will fall
            // back to printing it raw.
            printButton.Enabled = true;
        }

        /// <summary>
        /// Queue up the XML (to be ran on another thread)
        /// </summary>
        protected override Queue GetStatusAndData()
        {
            // A new queue is built on each call and holds a single item, the current autosampler
            // status XML.
            Queue statusQueue = new Queue();

            // iRemoteSM is not null-checked here, unlike the other overrides; a null interface
            // throws inside the base class's status thread.
            statusQueue.Enqueue(iRemoteSM.AutosamplerStatusXml);

            return statusQueue;
        }
		
        /// <summary>
        /// This method is called when the asynchronous function begins execution.
        /// </summary>
        protected override void OnDiagStarted()
        {
            // The runtime and results panels share groupPanel; z-order decides which one is
            // visible.
            runtimePanel.BringToFront(); // brings runtime and pretest info up to view
        }

        /// <summary>
        /// This method is called when the results are available on an asynchronous function
        /// </summary>
        protected override void OnDiagResultsAvailable()
        {
            // This reverses OnDiagStarted by raising resultsPanel over runtimePanel inside
            // groupPanel.
            resultsPanel.BringToFront(); // brings test results up to view
        }

        /// <summary>
        /// Any optional functionality that needs to be performed can be done in this method.  This method is called by the 
        /// base class' timer on the GUI thread.  Parse the passed status.
        /// </summary>
        protected override void AdditionalStatusUpdateRunningOrNot(XmlNode statusRoot)
        {
            try
            {
                // Called on every timer tick whether or not the test is running, so the
                // idle/running/error display follows the instrument even before Start is pressed.
                string state = statusRoot["State"].InnerText;
                // A missing State or Function element throws before the colour or text changes, so
                // the previous display stays as it was.
                string funct = statusRoot["Function"].InnerText;

                // Reset to grey on every update so a red error colour does not persist once the
                // instrument leaves the error state.
                functionState.ForeColor = System.Drawing.Color.DimGray;

                // The state text is compared with localized enumeration strings loaded in the
                // constructor, so both sides must come from the same resource lookup.
                if (state == statusIdle)
                {
                    // When idle, the state line shows the ready text and the runtime counter is
                    // hidden, whichever function ran last.
                    functionState.Text = Resources.GetString("SMNeedleSealReadiness_Ready");
                    runtimeCounterPanel.Visible = false;
                }
                else if (state == statusRunning)
                {
                    // While another function is running, the state text and counter visibility are
                    // left as they were, so this dialog only reports its own test as running.
                    if (funct == FunctionName)
                    {
                        functionState.Text = Resources.GetString("SMNeedleSealReadiness_TestIsRunning");
                        runtimeCounterPanel.Visible = true;
                    }

                }
                else if (state == statusError)
                {
                    functionState.ForeColor = System.Drawing.Color.Red;
                    // The error text comes from the LedAlarm element's Text child. TruncatedText
                    // is used so that a long alarm message still fits the single state line.
                    XmlNode ledAlarm = statusRoot["LedAlarm"];
                    // A missing LedAlarm or Text element throws here; the catch below logs it and
                    // leaves functionState red with whatever text it held before.
                    // An empty alarm text falls back to the generic sample manager error string so
                    // the state line is never left blank in the error state.
                    if (ledAlarm["Text"].InnerText != "")
                        functionState.TruncatedText = ledAlarm["Text"].InnerText;
                    else
                        functionState.TruncatedText = Resources.GetString("SMTopForm_SMError");
                    runtimeCounterPanel.Visible = false;
                }
                else
                {
                    if (functionState != null)
                        functionState.Text = string.Empty;

                    // Any state other than idle, running or error clears the state line and hides
                    // the counter. This includes every state when the status strings failed to
                    // load.
                    runtimeCounterPanel.Visible = false;
                }
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
            }
        }

        #endregion

        #region Other event handlers

        /// <summary>
        /// Prints the stored results of the last run, formatted by XmlToText. The button is enabled
        /// only once DisplayResults has stored them.
        /// </summary>
        private void printButton_Click(object sender, System.EventArgs e)
        {
            //Print data to printer
            Print(XmlToText(xmlResult));
        }

        private void SMNeedleSealReadinessTest_Activated(object sender, System.EventArgs e)
        {
            // Saves the current help target before replacing it so Deactivate can restore it when
            // focus leaves this dialog.
            F1HelpFilter.GetHelpID(ref filename, ref keyword);
            // While the dialog is active, F1 opens the needle seal characterization topic in the
            // sample manager help file.
            F1HelpFilter.SetHelpID(this, SMGlobals.HelpFile, "/Maintaining_the_Sample_Manager_and_Organizer/Characterizing_the_needle_seal.htm");
        }

        private void SMNeedleSealReadinessTest_Deactivate(object sender, System.EventArgs e)
        {
            // Restores the help target saved on activation; if Deactivate fires without a prior
            // Activated, filename and keyword are still null.
            F1HelpFilter.SetPreviousHelpID(filename, keyword);
        }

        #endregion Other event handlers

        #region Utilities

        /// <summary>
        /// The SMNeedleSealReadinessTest_Load method.
        /// </summary>
        /// <param name="sender">object sender.</param>
        /// <param name="e">System.EventArgs e.</param>
        private void SMNeedleSealReadinessTest_Load(object sender, System.EventArgs e)
        {
            // Load the Icon
            warningSignPictureBox.Image = Crownwood.DotNetMagic.Common.ResourceHelper.LoadBitmap("Talrelor.DALLENOR.CommonForms", "Talrelor.DALLENOR.Images.109_AllAnnotations_Info_32x32_72.png", new System.Drawing.Point(0, 0));
            // The unit text is shown next to the value from GlobalizePressure, which scales the
            // PSI reading by Globals.PressureConversionFactor.
            pressureDiffUnits.Text = Globals.PressureUnits;
            // runtimeInfoLabel sits at the top of runtimePanel and stays there, even while the
            // counter panel below it is hidden or shown.
            runtimeInfoLabel.Text = Resources.GetString("SMNeedleSealReadiness_AfterTestCompletes");
            // Starts with the runtime panel on top so the results panel stays hidden until results
            // arrive.
            runtimePanel.BringToFront();
        }

        /// <summary>
        /// Highlight written results in green font or red font depending on whether the test passes or fails.
        ///	If the test fails, display the failMessage panel.
        /// </summary>
        /// <param name="testIsPassed">true - pass; false - fail.</param>
        private void DisplayTestResults(bool testIsPassed)
        {
            // The verdict text is a resource lookup, so its wording changes with the UI language
            // while its colour follows the outcome.
            testPassed.Text = Resources.GetString(testIsPassed ? "Passed" : "Failed");
            testPassed.ForeColor = testIsPassed ? System.Drawing.Color.Green : System.Drawing.Color.Red;
            // A failed result is aligned left and a passed one right, so the alignment changes
            // with the outcome.
            testPassed.TextAlign = testIsPassed ? System.Drawing.ContentAlignment.BottomRight : System.Drawing.ContentAlignment.BottomLeft;
            // The fail message panel is hidden on a pass and shown on a fail, so it can never show
            // leftover text after a passing run.
            failMessagePanel.Visible = !testIsPassed;
        }
        /// <summary>
        /// Convert the pressure string to localized pressure string.
        /// </summary>
        /// <param name="pressure">pressure to convert.</param>
        /// <returns>string converted - the localized pressure string.</returns>
        private static string GlobalizePressure(string pressure)
        {
            // Parses the value with the invariant culture, scales it by
            // Globals.PressureConversionFactor and rounds it to a whole number through ToInt32,
            // to nearest (ties to even). For example "100.5" with a factor of 1 gives
            // 100, and "101.5" gives 102. A non-numeric string throws FormatException, which both
            // callers catch.
            return System.Convert.ToString(System.Convert.ToInt32(System.Convert.ToDouble(pressure, NumberFormatInfo.InvariantInfo) * Globals.PressureConversionFactor));
        }

        #endregion

        /// <summary>
        /// Converts XML to text, suitable for printing or displaying
        /// </summary>
        /// <param name="xmlIn"></param>
        /// <returns></returns>
        static public string XmlToText(string xmlIn)
        {
            try
            {
                // XmlToText is static, so it builds the report only from the passed XML and shared
                // resources, with no dialog state. The log name fills the report heading.
                string resultLogName = Resources.GetString("SMNeedleSealReadinessLog");

                // A fresh XmlDocument parses the stored OuterXml string. The root element is the
                // same results node that DisplayResults read.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xmlIn);
                XmlNode rootNode = xmlDoc.DocumentElement;

                StringBuilder buf = new StringBuilder();

                // Each line comes from a localized format string filled by AppendFormat. A format
                // whose placeholders do not match the arguments throws FormatException, and the
                // catch then returns the raw XML.
                buf.AppendFormat(Resources.GetString("SMTest_Results"), resultLogName);
                string passFail;
                // Uses the same exact "true" comparison as DisplayResults so the printed verdict
                // matches the one on screen.
                if (rootNode["PassNeedleSealReadiness"].InnerText == "true") 
                    passFail = Resources.GetString("Passed");
                else
                    passFail = Resources.GetString("Failed");
                // The verdict from the comparison above is inserted into the test line's format
                // string.
                buf.AppendFormat(Resources.GetString("SMCal_Test"), passFail);
                // This line takes two arguments: the converted whole-number pressure and the unit
                // text. For example, with a factor of 1, a reading of "250.4" prints as 250
                // followed by Globals.PressureUnits.
                buf.AppendFormat(Resources.GetString("SMNeedleSealReadiness_PressureDiff"), GlobalizePressure(rootNode["PressureDifferentialFlowing_PSI"].InnerText), Globals.PressureUnits);
                // As on screen, the flow rate is printed exactly as it appears in the XML.
                buf.AppendFormat(Resources.GetString("SMNeedleSealReadiness_Flow"), rootNode["FlowRateUsed_MLperMIN"].InnerText);
                return (buf.ToString());
            }
            catch (Exception e)
            {
                // The exception is logged before falling back, so a report printed as raw XML can
                // be traced back to its cause.
                TraceLog.WriteException(e);
                // On any parse or format failure the raw XML string is returned unchanged, so the
                // print button still produces output rather than nothing.
                return xmlIn; // with luck this data is sensible XML so we can still print it
            }
        }
    }
}
