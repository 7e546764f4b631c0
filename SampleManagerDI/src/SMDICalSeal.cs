/*
 * Runs a seal calibration test on a remote autosampler through IRemoteSM and shows its progress
 * and results in a Windows Forms dialog built on DiagDialogBaseClass. The class overrides the base
 * class hooks to start the test, poll the instrument's status XML, fetch the results XML, display
 * it and abort by resetting the autosampler. Status updates switch a status line and a runtime
 * counter according to the instrument's state and function. DisplayResults stores the results XML
 * in xmlResult, and the print button later turns that stored XML into a text report through
 * XmlToText. The Activated and Deactivate handlers share the filename and keyword fields to swap
 * the F1 help context in and out.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Xml;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Talrelor.DALLENOR.Remote;
using Talrelor.DALLENOR.CommonForms;
using Talrelor.DALLENOR;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The class overrides DiagDialogBaseClass hooks and hands its start, close and counter
    /// controls to the base class, which uses them while the test runs.
    /// </summary>
    [ComVisible(false)]
    public class SMDICalSeal : DiagDialogBaseClass
    {
        #region Designer Fields

        private System.ComponentModel.IContainer components;
        private ConsoleButton startStopButton;
        private Talrelor.Controls.CounterControl runtimeCounter;
        private ConsoleButton closeButton;
        private ConsolePanel resultsPanel;
        private ConsoleLabel resultsLabel;
        private ConsoleLabel passedLabel;
        private ConsoleLabel functionState;
        private ConsoleLabel distanceUnits;
        private ConsoleLabel distanceToSealLabel;
        private ConsoleLabel testPassed;
        private ConsoleButton printButton;
        private ConsoleLabel distance;
        private ConsoleLabel sealConstantUnits;
        private ConsoleLabel sealConstantLabel;
        private ConsoleLabel sealConstant;
        private ConsoleLabel userInstructions;
        private ConsolePanel userInstructionsPanel;
        private ConsolePanel bottomPanel;
        private ConsolePanel startTestPanel;
        private ConsoleLabel testDurationLabel;
        private ConsoleLabel afterAdjustNeedleZFlags;
        private ConsoleLabel afterReplaceNeedleAssembly;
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
        private Microsoft.Samples.LocalizationFilter localizationFilter1;
        private ConsoleLabel afterReplaceTopOfHomeSensor;
        private ConsoleLabel userExplanation2;
        private ConsoleLabel userExplanation;
        private ConsoleLabel afterReplaceNeedleSealMechanism;
        private ConsoleLabel footOffset;
        private ConsoleLabel footOffsetUnits;
        private ConsoleLabel footOffsetLabel;

        #endregion Designer Fields

        #region Constructors

        /// <summary>
        /// This parameterless constructor leaves iRemoteSM null, which makes the instrument calls
        /// no-ops.
        /// </summary>
        public SMDICalSeal()
        {
            // A failure while building the controls is only logged, so the form can still be
            // created with some controls missing.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex);
            }
        }

        /// <summary>
        /// This is the working constructor: it builds the controls, stores the remote interface,
        /// and loads the localized strings that the status handler compares against.
        /// </summary>
        public SMDICalSeal(IRemoteSM iRemote)
        {
            try
            {
                InitializeComponent();
                // The counter units must be set after InitializeComponent, because the designer
                // creates the counter there.
                runtimeCounter.Units = Resources.GetString("Units_Minutes");

                // Every instrument call in this class goes through this reference.
                iRemoteSM = iRemote;

                // The base class gets these three controls through its properties, so replacing
                // any of them in the designer also requires updating these assignments.
                StartStopButton = startStopButton;
                CloseButton = closeButton;
                RuntimeCounter = runtimeCounter;
                // This line dereferences iRemote, so passing null throws. The exception is logged,
                // and the remaining setup, including the state strings, is skipped.
                InstrIdentifier = iRemoteSM.AutosamplerName;
                // This resource key is the same one XmlToText uses for the printed report title.
                FunctionNameToLog = Resources.GetString("CharacNeedleSealLog");
                // FunctionName must equal the instrument's Function text so the running state is
                // recognized.
                FunctionName = Resources.GetICSEnumeration("tFunction", "Fid_CalibrateSeal_1038");

                // These three assignments run last in the try block, so any earlier exception
                // leaves all three state strings null.
                statusIdle = DallenorResources.GetICSEnumeration(null, "tSystemState", "SystemStateIdle_1");
                statusRunning = DallenorResources.GetICSEnumeration(null, "tSystemState", "SystemStateRunning_4");
                statusError = DallenorResources.GetICSEnumeration(null, "tSystemState", "SystemStateError_5");
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex);
            }
        }

        #endregion Constructors

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the control tree. The print button starts disabled, the runtime counter panel
        /// starts hidden, and the close button doubles as the form's CancelButton with
        /// DialogResult.Cancel, so Esc closes the dialog. This method also wires the Activated,
        /// Deactivate, Load and print click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMDICalSeal));
            this.startStopButton = new ConsoleButton();
            this.closeButton = new ConsoleButton();
            this.runtimeCounter = new Talrelor.Controls.CounterControl();
            this.resultsPanel = new ConsolePanel();
            this.displayResultsPanel = new ConsolePanel();
            this.footOffset = new ConsoleLabel();
            this.footOffsetUnits = new ConsoleLabel();
            this.footOffsetLabel = new ConsoleLabel();
            this.sealConstant = new ConsoleLabel();
            this.sealConstantUnits = new ConsoleLabel();
            this.distanceUnits = new ConsoleLabel();
            this.distanceToSealLabel = new ConsoleLabel();
            this.distance = new ConsoleLabel();
            this.sealConstantLabel = new ConsoleLabel();
            this.failMessagePanel = new ConsolePanel();
            this.failMessage = new ConsoleLabel();
            this.testStatusPanel = new ConsolePanel();
            this.passedLabel = new ConsoleLabel();
            this.testPassed = new ConsoleLabel();
            this.testStatusLabel = new ConsoleLabel();
            this.resultsLabel = new ConsoleLabel();
            this.printButton = new ConsoleButton();
            this.functionState = new ConsoleLabel();
            this.localizationFilter1 = new Microsoft.Samples.LocalizationFilter();
            this.userInstructions = new ConsoleLabel();
            this.userInstructionsPanel = new ConsolePanel();
            this.userExplanation2 = new ConsoleLabel();
            this.userExplanation = new ConsoleLabel();
            this.afterReplaceNeedleSealMechanism = new ConsoleLabel();
            this.afterReplaceTopOfHomeSensor = new ConsoleLabel();
            this.testDurationLabel = new ConsoleLabel();
            this.afterAdjustNeedleZFlags = new ConsoleLabel();
            this.afterReplaceNeedleAssembly = new ConsoleLabel();
            this.performThisTestLabel = new ConsoleLabel();
            this.bottomPanel = new ConsolePanel();
            this.activeBorderPictureBox = new System.Windows.Forms.PictureBox();
            this.startTestPanel = new ConsolePanel();
            this.groupPanel = new ConsolePanel();
            this.runtimePanel = new ConsolePanel();
            this.runtimeCounterPanel = new ConsolePanel();
            this.runtimeInfoLabel = new ConsoleLabel();
            ((System.ComponentModel.ISupportInitialize)(this.startStopButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.runtimeCounter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultsPanel)).BeginInit();
            this.resultsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.displayResultsPanel)).BeginInit();
            this.displayResultsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.footOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.footOffsetUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.footOffsetLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sealConstant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sealConstantUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.distanceUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.distanceToSealLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.distance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sealConstantLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.failMessagePanel)).BeginInit();
            this.failMessagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.failMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.testStatusPanel)).BeginInit();
            this.testStatusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.passedLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.testPassed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.testStatusLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultsLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.functionState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userInstructions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userInstructionsPanel)).BeginInit();
            this.userInstructionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.userExplanation2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userExplanation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.afterReplaceNeedleSealMechanism)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.afterReplaceTopOfHomeSensor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.testDurationLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.afterAdjustNeedleZFlags)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.afterReplaceNeedleAssembly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.performThisTestLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.activeBorderPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startTestPanel)).BeginInit();
            this.startTestPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupPanel)).BeginInit();
            this.groupPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.runtimePanel)).BeginInit();
            this.runtimePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.runtimeCounterPanel)).BeginInit();
            this.runtimeCounterPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.runtimeInfoLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // startStopButton
            // 
            this.startStopButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.startStopButton.BackColor = System.Drawing.Color.GreenYellow;
            this.startStopButton.ConsoleBackStyle = BackgroundStyleType.Control;
            this.startStopButton.ConsoleFontStyle = FontStyleType.Button;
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
            this.closeButton.ConsoleBackStyle = BackgroundStyleType.Control;
            this.closeButton.ConsoleFontStyle = FontStyleType.Button;
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            this.runtimeCounter.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.runtimeCounter.ConsoleFontStyle = FontStyleType.Text;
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
            this.runtimeCounter.Maximum = 100D;
            this.runtimeCounter.Minimum = 0D;
            this.runtimeCounter.Name = "runtimeCounter";
            this.runtimeCounter.Offline = false;
            this.runtimeCounter.SetPoint = 100D;
            this.runtimeCounter.SetWarningPointColor = System.Drawing.Color.Green;
            this.runtimeCounter.ShowExtents = true;
            this.runtimeCounter.ShowMaximum = true;
            this.runtimeCounter.ShowMinimum = true;
            this.runtimeCounter.ShowSetPointLine = true;
            this.runtimeCounter.ShowTickMarks = false;
            this.runtimeCounter.ShowWarningPointLine = false;
            this.runtimeCounter.TabIndex = 5;
            this.runtimeCounter.Unbounded = true;
            this.runtimeCounter.Value = 0D;
            this.runtimeCounter.WarningPoint = 90D;
            // 
            // resultsPanel
            // 
            this.resultsPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.resultsPanel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.resultsPanel.ConsoleFontStyle = FontStyleType.Default;
            this.resultsPanel.Controls.Add(this.displayResultsPanel);
            this.resultsPanel.Controls.Add(this.failMessagePanel);
            this.resultsPanel.Controls.Add(this.testStatusPanel);
            this.resultsPanel.Controls.Add(this.testStatusLabel);
            this.resultsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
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
            this.displayResultsPanel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.displayResultsPanel.ConsoleFontStyle = FontStyleType.Default;
            this.displayResultsPanel.Controls.Add(this.footOffset);
            this.displayResultsPanel.Controls.Add(this.footOffsetUnits);
            this.displayResultsPanel.Controls.Add(this.footOffsetLabel);
            this.displayResultsPanel.Controls.Add(this.sealConstant);
            this.displayResultsPanel.Controls.Add(this.sealConstantUnits);
            this.displayResultsPanel.Controls.Add(this.distanceUnits);
            this.displayResultsPanel.Controls.Add(this.distanceToSealLabel);
            this.displayResultsPanel.Controls.Add(this.distance);
            this.displayResultsPanel.Controls.Add(this.sealConstantLabel);
            this.displayResultsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.displayResultsPanel.Exclusive = false;
            this.displayResultsPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.displayResultsPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.displayResultsPanel, "displayResultsPanel");
            this.displayResultsPanel.Name = "displayResultsPanel";
            this.displayResultsPanel.Offline = false;
            this.displayResultsPanel.RoundedCorners = true;
            this.displayResultsPanel.TabIndex = 37;
            // 
            // footOffset
            // 
            this.footOffset.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.footOffset.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.footOffset.ConsoleFontStyle = FontStyleType.Heading;
            this.footOffset.DecimalPlaces = 1;
            this.footOffset.Exclusive = false;
            this.footOffset.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.footOffset.ForeColor = System.Drawing.Color.Navy;
            this.footOffset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.footOffset, "footOffset");
            this.footOffset.Name = "footOffset";
            this.footOffset.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.footOffset.Offline = false;
            this.footOffset.TabIndex = 37;
            this.footOffset.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.footOffset.WordWrap = false;
            // 
            // footOffsetUnits
            // 
            this.footOffsetUnits.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.footOffsetUnits.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.footOffsetUnits.ConsoleFontStyle = FontStyleType.Units;
            this.footOffsetUnits.DecimalPlaces = -1;
            this.footOffsetUnits.Exclusive = false;
            this.footOffsetUnits.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.footOffsetUnits.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.footOffsetUnits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.footOffsetUnits, "footOffsetUnits");
            this.footOffsetUnits.Name = "footOffsetUnits";
            this.footOffsetUnits.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.footOffsetUnits.Offline = false;
            this.footOffsetUnits.TabIndex = 36;
            this.footOffsetUnits.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.footOffsetUnits.WordWrap = false;
            // 
            // footOffsetLabel
            // 
            this.footOffsetLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.footOffsetLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.footOffsetLabel.ConsoleFontStyle = FontStyleType.Label;
            this.footOffsetLabel.DecimalPlaces = -1;
            this.footOffsetLabel.Exclusive = false;
            this.footOffsetLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.footOffsetLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.footOffsetLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.footOffsetLabel, "footOffsetLabel");
            this.footOffsetLabel.Name = "footOffsetLabel";
            this.footOffsetLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.footOffsetLabel.Offline = false;
            this.footOffsetLabel.TabIndex = 35;
            this.footOffsetLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.footOffsetLabel.WordWrap = false;
            // 
            // sealConstant
            // 
            this.sealConstant.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.sealConstant.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.sealConstant.ConsoleFontStyle = FontStyleType.Heading;
            this.sealConstant.DecimalPlaces = 2;
            this.sealConstant.Exclusive = false;
            this.sealConstant.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.sealConstant.ForeColor = System.Drawing.Color.Navy;
            this.sealConstant.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.sealConstant, "sealConstant");
            this.sealConstant.Name = "sealConstant";
            this.sealConstant.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.sealConstant.Offline = false;
            this.sealConstant.TabIndex = 34;
            this.sealConstant.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.sealConstant.WordWrap = false;
            // 
            // sealConstantUnits
            // 
            this.sealConstantUnits.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.sealConstantUnits.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.sealConstantUnits.ConsoleFontStyle = FontStyleType.Units;
            this.sealConstantUnits.DecimalPlaces = -1;
            this.sealConstantUnits.Exclusive = false;
            this.sealConstantUnits.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.sealConstantUnits.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.sealConstantUnits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.sealConstantUnits, "sealConstantUnits");
            this.sealConstantUnits.Name = "sealConstantUnits";
            this.sealConstantUnits.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.sealConstantUnits.Offline = false;
            this.sealConstantUnits.TabIndex = 33;
            this.sealConstantUnits.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.sealConstantUnits.WordWrap = false;
            // 
            // distanceUnits
            // 
            this.distanceUnits.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.distanceUnits.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.distanceUnits.ConsoleFontStyle = FontStyleType.Units;
            this.distanceUnits.DecimalPlaces = -1;
            this.distanceUnits.Exclusive = false;
            this.distanceUnits.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.distanceUnits.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.distanceUnits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.distanceUnits, "distanceUnits");
            this.distanceUnits.Name = "distanceUnits";
            this.distanceUnits.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.distanceUnits.Offline = false;
            this.distanceUnits.TabIndex = 28;
            this.distanceUnits.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.distanceUnits.WordWrap = false;
            // 
            // distanceToSealLabel
            // 
            this.distanceToSealLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.distanceToSealLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.distanceToSealLabel.ConsoleFontStyle = FontStyleType.Label;
            this.distanceToSealLabel.DecimalPlaces = -1;
            this.distanceToSealLabel.Exclusive = false;
            this.distanceToSealLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.distanceToSealLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.distanceToSealLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.distanceToSealLabel, "distanceToSealLabel");
            this.distanceToSealLabel.Name = "distanceToSealLabel";
            this.distanceToSealLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.distanceToSealLabel.Offline = false;
            this.distanceToSealLabel.TabIndex = 27;
            this.distanceToSealLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.distanceToSealLabel.WordWrap = false;
            // 
            // distance
            // 
            this.distance.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.distance.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.distance.ConsoleFontStyle = FontStyleType.Heading;
            this.distance.DecimalPlaces = 1;
            this.distance.Exclusive = false;
            this.distance.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.distance.ForeColor = System.Drawing.Color.Navy;
            this.distance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.distance, "distance");
            this.distance.Name = "distance";
            this.distance.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.distance.Offline = false;
            this.distance.TabIndex = 26;
            this.distance.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.distance.WordWrap = false;
            // 
            // sealConstantLabel
            // 
            this.sealConstantLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.sealConstantLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.sealConstantLabel.ConsoleFontStyle = FontStyleType.Label;
            this.sealConstantLabel.DecimalPlaces = -1;
            this.sealConstantLabel.Exclusive = false;
            this.sealConstantLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.sealConstantLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.sealConstantLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.sealConstantLabel, "sealConstantLabel");
            this.sealConstantLabel.Name = "sealConstantLabel";
            this.sealConstantLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.sealConstantLabel.Offline = false;
            this.sealConstantLabel.TabIndex = 32;
            this.sealConstantLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.sealConstantLabel.WordWrap = false;
            // 
            // failMessagePanel
            // 
            this.failMessagePanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.failMessagePanel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.failMessagePanel.ConsoleFontStyle = FontStyleType.Default;
            this.failMessagePanel.Controls.Add(this.failMessage);
            this.failMessagePanel.Dock = System.Windows.Forms.DockStyle.Top;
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
            this.failMessage.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.failMessage.ConsoleFontStyle = FontStyleType.Text;
            this.failMessage.DecimalPlaces = -1;
            this.failMessage.Exclusive = false;
            this.failMessage.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.failMessage.ForeColor = System.Drawing.Color.Navy;
            this.failMessage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.failMessage, "failMessage");
            this.failMessage.Name = "failMessage";
            this.failMessage.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.failMessage.Offline = false;
            this.failMessage.TabIndex = 31;
            this.failMessage.WordWrap = false;
            // 
            // testStatusPanel
            // 
            this.testStatusPanel.AutoSize = true;
            this.testStatusPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.testStatusPanel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.testStatusPanel.ConsoleFontStyle = FontStyleType.Default;
            this.testStatusPanel.Controls.Add(this.passedLabel);
            this.testStatusPanel.Controls.Add(this.testPassed);
            this.testStatusPanel.Dock = System.Windows.Forms.DockStyle.Top;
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
            this.passedLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.passedLabel.ConsoleFontStyle = FontStyleType.SmallLabel;
            this.passedLabel.DecimalPlaces = -1;
            this.passedLabel.Exclusive = false;
            this.passedLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.passedLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.passedLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.passedLabel, "passedLabel");
            this.passedLabel.Name = "passedLabel";
            this.passedLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.passedLabel.Offline = false;
            this.passedLabel.TabIndex = 24;
            this.passedLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.passedLabel.WordWrap = false;
            // 
            // testPassed
            // 
            this.testPassed.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.testPassed.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.testPassed.ConsoleFontStyle = FontStyleType.Heading;
            this.testPassed.DecimalPlaces = -1;
            this.testPassed.Exclusive = false;
            this.testPassed.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.testPassed.ForeColor = System.Drawing.Color.Navy;
            this.testPassed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.testPassed, "testPassed");
            this.testPassed.Name = "testPassed";
            this.testPassed.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.testPassed.Offline = false;
            this.testPassed.TabIndex = 23;
            this.testPassed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.testPassed.WordWrap = false;
            // 
            // testStatusLabel
            // 
            this.testStatusLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.testStatusLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.testStatusLabel.ConsoleFontStyle = FontStyleType.Heading;
            this.testStatusLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.testStatusLabel.DecimalPlaces = -1;
            this.testStatusLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.testStatusLabel.Exclusive = false;
            this.testStatusLabel.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.testStatusLabel.ForeColor = System.Drawing.Color.Navy;
            this.testStatusLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.testStatusLabel, "testStatusLabel");
            this.testStatusLabel.Name = "testStatusLabel";
            this.testStatusLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.testStatusLabel.Offline = false;
            this.testStatusLabel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.testStatusLabel.TabIndex = 35;
            this.testStatusLabel.WordWrap = false;
            // 
            // resultsLabel
            // 
            this.resultsLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.resultsLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.resultsLabel.ConsoleFontStyle = FontStyleType.Heading;
            this.resultsLabel.DecimalPlaces = -1;
            this.resultsLabel.Exclusive = false;
            this.resultsLabel.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.resultsLabel.ForeColor = System.Drawing.Color.Navy;
            this.resultsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.resultsLabel, "resultsLabel");
            this.resultsLabel.Name = "resultsLabel";
            this.resultsLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.resultsLabel.Offline = false;
            this.resultsLabel.TabIndex = 0;
            this.resultsLabel.WordWrap = false;
            // 
            // printButton
            // 
            this.printButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.printButton.BackColor = System.Drawing.Color.GreenYellow;
            this.printButton.ConsoleBackStyle = BackgroundStyleType.Control;
            this.printButton.ConsoleFontStyle = FontStyleType.Button;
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
            this.functionState.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.functionState.ConsoleFontStyle = FontStyleType.Status;
            this.functionState.DecimalPlaces = -1;
            this.functionState.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.functionState.Exclusive = false;
            this.functionState.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.functionState.ForeColor = System.Drawing.Color.Navy;
            this.functionState.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.functionState, "functionState");
            this.functionState.Name = "functionState";
            this.functionState.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.functionState.Offline = false;
            this.functionState.TabIndex = 23;
            this.functionState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.functionState.WordWrap = false;
            // 
            // userInstructions
            // 
            this.userInstructions.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.userInstructions.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.userInstructions.ConsoleFontStyle = FontStyleType.Text;
            this.userInstructions.DecimalPlaces = -1;
            this.userInstructions.Dock = System.Windows.Forms.DockStyle.Top;
            this.userInstructions.Exclusive = false;
            this.userInstructions.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.userInstructions.ForeColor = System.Drawing.Color.Navy;
            this.userInstructions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.userInstructions, "userInstructions");
            this.userInstructions.Name = "userInstructions";
            this.userInstructions.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.userInstructions.Offline = false;
            this.userInstructions.TabIndex = 25;
            this.userInstructions.WordWrap = true;
            // 
            // userInstructionsPanel
            // 
            this.userInstructionsPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.userInstructionsPanel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.userInstructionsPanel.ConsoleFontStyle = FontStyleType.Default;
            this.userInstructionsPanel.Controls.Add(this.userExplanation2);
            this.userInstructionsPanel.Controls.Add(this.userExplanation);
            this.userInstructionsPanel.Controls.Add(this.afterReplaceNeedleSealMechanism);
            this.userInstructionsPanel.Controls.Add(this.afterReplaceTopOfHomeSensor);
            this.userInstructionsPanel.Controls.Add(this.testDurationLabel);
            this.userInstructionsPanel.Controls.Add(this.afterAdjustNeedleZFlags);
            this.userInstructionsPanel.Controls.Add(this.afterReplaceNeedleAssembly);
            this.userInstructionsPanel.Controls.Add(this.userInstructions);
            this.userInstructionsPanel.Controls.Add(this.performThisTestLabel);
            this.userInstructionsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.userInstructionsPanel.Exclusive = false;
            this.userInstructionsPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.userInstructionsPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.userInstructionsPanel, "userInstructionsPanel");
            this.userInstructionsPanel.Name = "userInstructionsPanel";
            this.userInstructionsPanel.Offline = false;
            this.userInstructionsPanel.Padding = new System.Windows.Forms.Padding(10);
            this.userInstructionsPanel.RoundedCorners = true;
            this.userInstructionsPanel.TabIndex = 26;
            // 
            // userExplanation2
            // 
            this.userExplanation2.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.userExplanation2.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.userExplanation2.ConsoleFontStyle = FontStyleType.Text;
            this.userExplanation2.DecimalPlaces = -1;
            this.userExplanation2.Exclusive = false;
            this.userExplanation2.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.userExplanation2.ForeColor = System.Drawing.Color.Navy;
            this.userExplanation2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.userExplanation2, "userExplanation2");
            this.userExplanation2.Name = "userExplanation2";
            this.userExplanation2.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.userExplanation2.Offline = false;
            this.userExplanation2.TabIndex = 38;
            this.userExplanation2.WordWrap = true;
            // 
            // userExplanation
            // 
            this.userExplanation.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.userExplanation.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.userExplanation.ConsoleFontStyle = FontStyleType.Text;
            this.userExplanation.DecimalPlaces = -1;
            this.userExplanation.Exclusive = false;
            this.userExplanation.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.userExplanation.ForeColor = System.Drawing.Color.Navy;
            this.userExplanation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.userExplanation, "userExplanation");
            this.userExplanation.Name = "userExplanation";
            this.userExplanation.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.userExplanation.Offline = false;
            this.userExplanation.TabIndex = 37;
            this.userExplanation.WordWrap = true;
            // 
            // afterReplaceNeedleSealMechanism
            // 
            this.afterReplaceNeedleSealMechanism.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.afterReplaceNeedleSealMechanism.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.afterReplaceNeedleSealMechanism.ConsoleFontStyle = FontStyleType.Text;
            this.afterReplaceNeedleSealMechanism.DecimalPlaces = -1;
            this.afterReplaceNeedleSealMechanism.Exclusive = false;
            this.afterReplaceNeedleSealMechanism.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.afterReplaceNeedleSealMechanism.ForeColor = System.Drawing.Color.Navy;
            this.afterReplaceNeedleSealMechanism.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.afterReplaceNeedleSealMechanism, "afterReplaceNeedleSealMechanism");
            this.afterReplaceNeedleSealMechanism.Name = "afterReplaceNeedleSealMechanism";
            this.afterReplaceNeedleSealMechanism.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.afterReplaceNeedleSealMechanism.Offline = false;
            this.afterReplaceNeedleSealMechanism.TabIndex = 36;
            this.afterReplaceNeedleSealMechanism.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.afterReplaceNeedleSealMechanism.WordWrap = false;
            // 
            // afterReplaceTopOfHomeSensor
            // 
            this.afterReplaceTopOfHomeSensor.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.afterReplaceTopOfHomeSensor.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.afterReplaceTopOfHomeSensor.ConsoleFontStyle = FontStyleType.Text;
            this.afterReplaceTopOfHomeSensor.DecimalPlaces = -1;
            this.afterReplaceTopOfHomeSensor.Exclusive = false;
            this.afterReplaceTopOfHomeSensor.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.afterReplaceTopOfHomeSensor.ForeColor = System.Drawing.Color.Navy;
            this.afterReplaceTopOfHomeSensor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.afterReplaceTopOfHomeSensor, "afterReplaceTopOfHomeSensor");
            this.afterReplaceTopOfHomeSensor.Name = "afterReplaceTopOfHomeSensor";
            this.afterReplaceTopOfHomeSensor.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.afterReplaceTopOfHomeSensor.Offline = false;
            this.afterReplaceTopOfHomeSensor.TabIndex = 35;
            this.afterReplaceTopOfHomeSensor.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.afterReplaceTopOfHomeSensor.WordWrap = false;
            // 
            // testDurationLabel
            // 
            this.testDurationLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.testDurationLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.testDurationLabel.ConsoleFontStyle = FontStyleType.Text;
            this.testDurationLabel.DecimalPlaces = -1;
            this.testDurationLabel.Exclusive = false;
            this.testDurationLabel.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.testDurationLabel.ForeColor = System.Drawing.Color.Navy;
            this.testDurationLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.testDurationLabel, "testDurationLabel");
            this.testDurationLabel.Name = "testDurationLabel";
            this.testDurationLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.testDurationLabel.Offline = false;
            this.testDurationLabel.TabIndex = 34;
            this.testDurationLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.testDurationLabel.WordWrap = false;
            // 
            // afterAdjustNeedleZFlags
            // 
            this.afterAdjustNeedleZFlags.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.afterAdjustNeedleZFlags.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.afterAdjustNeedleZFlags.ConsoleFontStyle = FontStyleType.Text;
            this.afterAdjustNeedleZFlags.DecimalPlaces = -1;
            this.afterAdjustNeedleZFlags.Exclusive = false;
            this.afterAdjustNeedleZFlags.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.afterAdjustNeedleZFlags.ForeColor = System.Drawing.Color.Navy;
            this.afterAdjustNeedleZFlags.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.afterAdjustNeedleZFlags, "afterAdjustNeedleZFlags");
            this.afterAdjustNeedleZFlags.Name = "afterAdjustNeedleZFlags";
            this.afterAdjustNeedleZFlags.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.afterAdjustNeedleZFlags.Offline = false;
            this.afterAdjustNeedleZFlags.TabIndex = 33;
            this.afterAdjustNeedleZFlags.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.afterAdjustNeedleZFlags.WordWrap = false;
            // 
            // afterReplaceNeedleAssembly
            // 
            this.afterReplaceNeedleAssembly.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.afterReplaceNeedleAssembly.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.afterReplaceNeedleAssembly.ConsoleFontStyle = FontStyleType.Text;
            this.afterReplaceNeedleAssembly.DecimalPlaces = -1;
            this.afterReplaceNeedleAssembly.Exclusive = false;
            this.afterReplaceNeedleAssembly.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.afterReplaceNeedleAssembly.ForeColor = System.Drawing.Color.Navy;
            this.afterReplaceNeedleAssembly.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.afterReplaceNeedleAssembly, "afterReplaceNeedleAssembly");
            this.afterReplaceNeedleAssembly.Name = "afterReplaceNeedleAssembly";
            this.afterReplaceNeedleAssembly.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.afterReplaceNeedleAssembly.Offline = false;
            this.afterReplaceNeedleAssembly.TabIndex = 32;
            this.afterReplaceNeedleAssembly.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.afterReplaceNeedleAssembly.WordWrap = false;
            // 
            // performThisTestLabel
            // 
            this.performThisTestLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.performThisTestLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.performThisTestLabel.ConsoleFontStyle = FontStyleType.Text;
            this.performThisTestLabel.DecimalPlaces = -1;
            this.performThisTestLabel.Exclusive = false;
            this.performThisTestLabel.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.performThisTestLabel.ForeColor = System.Drawing.Color.Navy;
            this.performThisTestLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.performThisTestLabel, "performThisTestLabel");
            this.performThisTestLabel.Name = "performThisTestLabel";
            this.performThisTestLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.performThisTestLabel.Offline = false;
            this.performThisTestLabel.TabIndex = 31;
            this.performThisTestLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.performThisTestLabel.WordWrap = false;
            // 
            // bottomPanel
            // 
            this.bottomPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.bottomPanel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.bottomPanel.ConsoleFontStyle = FontStyleType.Default;
            this.bottomPanel.Controls.Add(this.activeBorderPictureBox);
            this.bottomPanel.Controls.Add(this.closeButton);
            this.bottomPanel.Controls.Add(this.printButton);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Exclusive = false;
            this.bottomPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.bottomPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Offline = false;
            this.bottomPanel.Padding = new System.Windows.Forms.Padding(10);
            this.bottomPanel.RoundedCorners = true;
            this.bottomPanel.TabIndex = 27;
            // 
            // activeBorderPictureBox
            // 
            this.activeBorderPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.activeBorderPictureBox.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.activeBorderPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.activeBorderPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.activeBorderPictureBox, "activeBorderPictureBox");
            this.activeBorderPictureBox.Name = "activeBorderPictureBox";
            this.activeBorderPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.activeBorderPictureBox.TabIndex = 5;
            this.activeBorderPictureBox.TabStop = false;
            // 
            // startTestPanel
            // 
            this.startTestPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.startTestPanel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.startTestPanel.ConsoleFontStyle = FontStyleType.Default;
            this.startTestPanel.Controls.Add(this.startStopButton);
            this.startTestPanel.Controls.Add(this.resultsLabel);
            this.startTestPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.startTestPanel.Exclusive = false;
            this.startTestPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.startTestPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.startTestPanel, "startTestPanel");
            this.startTestPanel.Name = "startTestPanel";
            this.startTestPanel.Offline = false;
            this.startTestPanel.Padding = new System.Windows.Forms.Padding(10);
            this.startTestPanel.RoundedCorners = true;
            this.startTestPanel.TabIndex = 28;
            // 
            // groupPanel
            // 
            this.groupPanel.BackColor = System.Drawing.Color.FromArgb(226, 234, 243);
            this.groupPanel.ConsoleBackStyle = BackgroundStyleType.GroupPanel;
            this.groupPanel.ConsoleFontStyle = FontStyleType.Default;
            this.groupPanel.Controls.Add(this.resultsPanel);
            this.groupPanel.Controls.Add(this.runtimePanel);
            this.groupPanel.Dock = System.Windows.Forms.DockStyle.Fill;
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
            this.runtimePanel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.runtimePanel.ConsoleFontStyle = FontStyleType.Default;
            this.runtimePanel.Controls.Add(this.functionState);
            this.runtimePanel.Controls.Add(this.runtimeCounterPanel);
            this.runtimePanel.Controls.Add(this.runtimeInfoLabel);
            this.runtimePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.runtimePanel.Exclusive = false;
            this.runtimePanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.runtimePanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.runtimePanel, "runtimePanel");
            this.runtimePanel.Name = "runtimePanel";
            this.runtimePanel.Offline = false;
            this.runtimePanel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.runtimePanel.RoundedCorners = true;
            this.runtimePanel.TabIndex = 9;
            // 
            // runtimeCounterPanel
            // 
            this.runtimeCounterPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.runtimeCounterPanel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.runtimeCounterPanel.ConsoleFontStyle = FontStyleType.Default;
            this.runtimeCounterPanel.Controls.Add(this.runtimeCounter);
            this.runtimeCounterPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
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
            this.runtimeInfoLabel.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.runtimeInfoLabel.ConsoleFontStyle = FontStyleType.Label;
            this.runtimeInfoLabel.DecimalPlaces = -1;
            this.runtimeInfoLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.runtimeInfoLabel.Exclusive = false;
            this.runtimeInfoLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.runtimeInfoLabel.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.runtimeInfoLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.runtimeInfoLabel, "runtimeInfoLabel");
            this.runtimeInfoLabel.Name = "runtimeInfoLabel";
            this.runtimeInfoLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.Decimal;
            this.runtimeInfoLabel.Offline = false;
            this.runtimeInfoLabel.TabIndex = 6;
            this.runtimeInfoLabel.WordWrap = false;
            // 
            // SMDICalSeal
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(494, 584);
            this.Controls.Add(this.groupPanel);
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.startTestPanel);
            this.Controls.Add(this.userInstructionsPanel);
            this.Name = "SMDICalSeal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            resources.ApplyResources(this, "$this");
            this.Activated += new System.EventHandler(this.SMDICalSeal_Activated);
            this.Deactivate += new System.EventHandler(this.SMDICalSeal_Deactivate);
            this.Load += new System.EventHandler(this.SMDICalSeal_Load);
            ((System.ComponentModel.ISupportInitialize)(this.startStopButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.runtimeCounter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultsPanel)).EndInit();
            this.resultsPanel.ResumeLayout(false);
            this.resultsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.displayResultsPanel)).EndInit();
            this.displayResultsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.footOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.footOffsetUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.footOffsetLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sealConstant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sealConstantUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.distanceUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.distanceToSealLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.distance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sealConstantLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.failMessagePanel)).EndInit();
            this.failMessagePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.failMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.testStatusPanel)).EndInit();
            this.testStatusPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.passedLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.testPassed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.testStatusLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resultsLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.functionState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userInstructions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userInstructionsPanel)).EndInit();
            this.userInstructionsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.userExplanation2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userExplanation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.afterReplaceNeedleSealMechanism)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.afterReplaceTopOfHomeSensor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.testDurationLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.afterAdjustNeedleZFlags)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.afterReplaceNeedleAssembly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.performThisTestLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.activeBorderPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startTestPanel)).EndInit();
            this.startTestPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupPanel)).EndInit();
            this.groupPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.runtimePanel)).EndInit();
            this.runtimePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.runtimeCounterPanel)).EndInit();
            this.runtimeCounterPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.runtimeInfoLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The base class Dispose runs last, after the owned components, whether or not disposing
        /// is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Windows Form Designer generated code

        #region Form Events

        /// <summary>
        /// GetHelpID fills filename and keyword by reference, and Deactivate later hands them back.
        /// </summary>
        private void SMDICalSeal_Activated(object sender, EventArgs e)
        {
            // The help context in effect before activation is saved so Deactivate can restore it
            // for the parent window.
            F1HelpFilter.GetHelpID(ref filename, ref keyword);
            F1HelpFilter.SetHelpID(this, SMGlobals.HelpFile, identityInfo.HelpKeyword("CharacterizeNeedleSeal"));
        }

        /// <summary>
        /// This relies on Activated having run first; before that, both fields are still null.
        /// </summary>
        private void SMDICalSeal_Deactivate(object sender, EventArgs e)
        {
            F1HelpFilter.SetPreviousHelpID(filename, keyword);
        }

        /// <summary>
        /// The label text is set here instead of in the designer, so it comes from the runtime
        /// resource lookup.
        /// </summary>
        private void SMDICalSeal_Load(object sender, EventArgs e)
        {
            runtimeInfoLabel.Text = Resources.GetString("SMDI_AfterTestCompletes");
            // The runtime view is shown first, and the results panel is brought to the front only
            // when results arrive.
            runtimePanel.BringToFront();
        }

        #endregion Form Events

        #region Diag Dialog Base Conncurrent Abstract Interface Method Implementations

        /// <summary>
        /// Only the text of these five labels is blanked. The fail message text, the fail panel's
        /// visibility and the value label colors keep their last state until DisplayTestResults
        /// runs again.
        /// </summary>
        override protected void ClearResults()
        {
            testPassed.Text = String.Empty;
            sealConstant.Text = String.Empty;
            distance.Text = String.Empty;
            footOffset.Text = String.Empty;
            testStatusLabel.Text = String.Empty;
        }

        /// <summary>
        /// Both out parameters are assigned before any instrument call, so a null interface or a
        /// failed call returns an empty string with xmlResults false.
        /// </summary>
        override protected void GetResults(out string resultsXml, out bool xmlResults)
        {
            resultsXml = String.Empty;
            xmlResults = false;

            if (iRemoteSM != null)
            {
                try
                {
                    // The return value reports whether resultsXml holds XML. On an exception it
                    // stays false with an empty string.
                    xmlResults = iRemoteSM.GetCalibrateSealResults(out resultsXml);
                }
                catch (Exception ex)
                {
                    TraceLog.WriteException(ex);
                }
            }
        }

        /// <summary>
        /// This starts the seal calibration on the instrument.
        /// </summary>
        override protected bool Start()
        {
            // Print is disabled at start so stale results from an earlier run cannot be printed
            // while a new run is in progress.
            printButton.Enabled = false;
            // The dialog reports not started unless the instrument call returns true. Exceptions
            // are logged and treated as not started.
            bool testStarted = false;

            if (iRemoteSM != null)
            {
                try
                {
                    testStarted = iRemoteSM.CalibrateSeal();
                }
                catch (Exception ex)
                {
                    TraceLog.WriteException(ex);
                }
            }

            return testStarted;
        }

        /// <summary>
        /// A null interface makes abort a no-op, and a failed reset is only logged, so the dialog
        /// never sees an error from this call.
        /// </summary>
        override protected void InstrumentAbort()
        {
            if (iRemoteSM != null)
            {
                try
                {
                    // Aborting resets the whole autosampler rather than stopping just this test.
                    iRemoteSM.ResetAutosampler();
                }
                catch (Exception ex)
                {
                    TraceLog.WriteException(ex);
                }
            }
        }

        /// <summary>
        /// The fields are read as direct children of resultsRoot, so the node passed in must be the
        /// element that holds PassCalSeal and the three values. Its OuterXml is stored in xmlResult
        /// for printing, and XmlToText reads that same element as its document element.
        /// </summary>
        override protected void DisplayResults(XmlNode resultsRoot)
        {
            try
            {
                // new format 1.40
                // <Results>
                //      <CalibrateSealResults>
                //          <SealConstant_NperMM>0.09</SealConstant_NperMM>
                //          <DistanceToSeal_MM>68.8</DistanceToSeal_MM>
                //          <FootOffset_MM>5</FootOffset_MM>
                //          <PassCalSeal>true</PassCalSeal>
                //      </CalibrateSealResults >
                //  </Results>
                xmlResult = resultsRoot.OuterXml;

                // On a fail, DisplayTestResults runs before DisplayFailMessage: the first makes
                // the fail panel visible, and the second fills in its text.
                bool passTest = false;
                // The test counts as passed only when the text is exactly "true"; "True", "1", an
                // empty element or any other value shows Failed and the fail message. A missing
                // PassCalSeal element throws, which skips the three value labels below.
                if (resultsRoot["PassCalSeal"].InnerText == "true")
                {
                    passTest = true;
                    DisplayTestResults(passTest);
                }
                else
                {
                    DisplayTestResults(passTest);
                    DisplayFailMessage();
                }

                // The values are copied as text, so the label's two decimal places are not
                // applied here.
                sealConstant.Text = resultsRoot["SealConstant_NperMM"].InnerText;
                // Each lookup can throw if its element is missing. In that case, the labels
                // assigned before it keep their new values, and the ones after it keep whatever
                // they showed before.
                distance.Text = resultsRoot["DistanceToSeal_MM"].InnerText;
                footOffset.Text = resultsRoot["FootOffset_MM"].InnerText;
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex);
            }
            // Print is enabled even when parsing threw, so the user can still print whatever was
            // stored in xmlResult.
            printButton.Enabled = true;
        }

        /// <summary>
        /// A new queue holding a single status XML string is built on every poll.
        /// </summary>
        override protected Queue GetStatusAndData()
        {
            Queue dataFromInstrument = new Queue();
            // This is not guarded by a null check, unlike the other instrument calls, so it needs
            // iRemoteSM to be set. Only the constructor taking an IRemoteSM sets it.
            dataFromInstrument.Enqueue(iRemoteSM.AutosamplerStatusXml);
            return dataFromInstrument;
        }

        /// <summary>
        /// The runtime and results panels both fill groupPanel, so whichever is brought to the
        /// front is the only one the user sees.
        /// </summary>
        override protected void OnDiagStarted()
        {
            runtimePanel.BringToFront();
        }

        /// <summary>
        /// This swaps the same shared area to the results view.
        /// </summary>
        override protected void OnDiagResultsAvailable()
        {
            resultsPanel.BringToFront();
        }

        /// <summary>
        /// A missing State or Function element throws before any control is changed, so one bad
        /// status message leaves the display as it was.
        /// </summary>
        override protected void AdditionalStatusUpdateRunningOrNot(XmlNode statusRoot)
        {
            try
            {
                string state = statusRoot["State"].InnerText;
                string function = statusRoot["Function"].InnerText;
                // The color is reset to gray on every update, so the red from an earlier error
                // state does not carry over into later states.
                functionState.ForeColor = Color.DimGray;
                // The state is compared against localized enumeration strings loaded in the
                // constructor. If those strings did not load, they stay null and no branch except
                // the final else can match.
                if (state == statusIdle)
                {
                    functionState.Text = Resources.GetString("SMDI_Ready");
                    // The counter is shown only while this test's function is running.
                    runtimeCounterPanel.Visible = false;
                }
                else if (state == statusRunning)
                {
                    // Running any other function leaves the text and the counter unchanged, so the
                    // dialog reports only this test's progress.
                    if (function == FunctionName)
                    {
                        functionState.Text = Resources.GetString("SMDI_TestIsRunning");
                        runtimeCounterPanel.Visible = true;
                    }
                }
                else if (state == statusError)
                {
                    functionState.ForeColor = Color.Red;
                    // If LedAlarm or its Text child is missing, the lookup throws. The exception
                    // is logged, and the counter panel keeps its previous visibility.
                    XmlNode ledAlarm = statusRoot["LedAlarm"];
                    // An empty alarm text falls back to a generic error message, so the status
                    // line is never blank in the error state.
                    if (ledAlarm["Text"].InnerText != "")
                        functionState.TruncatedText = ledAlarm["Text"].InnerText;
                    else
                        functionState.TruncatedText = Resources.GetString("SMTopForm_SMError");
                    runtimeCounterPanel.Visible = false;
                }
                else
                {
                    if (functionState != null)
                        functionState.Text = String.Empty;
                    // Any state other than the three loaded strings clears the status line and
                    // hides the counter.
                    runtimeCounterPanel.Visible = false;
                }
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex);
            }
        }

        #endregion Diag Dialog Base Conncurrent Abstract Interface Method Implementations

        #region Public Methods

        /// <summary>
        /// This is static so the report can be built from stored results without an open dialog.
        /// Its input is expected to be the CalibrateSealResults element, because the fields are
        /// read directly under the document element.
        /// </summary>
        public static string XmlToText(string xmlIn)
        {
            // Call chain...
            try
            {
                // Get report title...
                string title;

                // Get title...
                title = Resources.GetString("CharacNeedleSealLog");

                // Create document...
                XmlDocument doc = new XmlDocument();

                // Convert XML...
                doc.LoadXml(xmlIn);

                // Get instrument info and results...
                XmlNode results = doc.DocumentElement;
                
                // Create string...
                StringBuilder text = new StringBuilder();

                // Add banner and instrument info...
                text.AppendFormat(Resources.GetString("SMTest_Results"), title);

                // Add calibrate seal test results...
                string testStatus;
                // This uses the same exact "true" rule as DisplayResults, so the printed report
                // and the dialog always agree on pass or fail.
                testStatus = results["PassCalSeal"].InnerText == "true" ? Resources.GetString("Passed") : Resources.GetString("Failed");
                // Each report line comes from a resource format string that takes the value as its
                // single argument, and the value is inserted as the raw element text.
                text.AppendFormat(Resources.GetString("SMCal_Test"),
                    testStatus);
                text.AppendFormat(Resources.GetString("SMCalSeal_SealConstant"),
                    results["SealConstant_NperMM"].InnerText);
                text.AppendFormat(Resources.GetString("SMCalSeal_DistanceToSeal"),
                    results["DistanceToSeal_MM"].InnerText);
                text.AppendFormat(Resources.GetString("SMCalSeal_FootOffset"),
                    results["FootOffset_MM"].InnerText);
                // Any missing element or malformed XML lands in the catch block, and the raw XML
                // is then printed instead of the report.
                return text.ToString();
            }
            catch (Exception ex)
            {
                // Log exception...
                TraceLog.WriteException(ex);

                // Return unformatted results...
                return xmlIn;
            }
        }

        #endregion Public Methods
        #region PrintHandling
        /// <summary>
        /// The button starts disabled and is enabled only by DisplayResults, which first stores
        /// xmlResult. The report is therefore built from the most recent results node.
        /// </summary>
        private void printButton_Click(object sender, EventArgs e)
        {
            // Format and print results...
            Print(XmlToText(xmlResult));
        }
        #endregion PrintHandling

        #region Private Methods

        /// <summary>
        /// The pass or fail text, its color, its alignment and the fail panel's visibility all
        /// follow from the one flag, so the four always match each other.
        /// </summary>
        private void DisplayTestResults(bool testIsPassed)
        {
            // Get pass/fail...
            testPassed.Text = Resources.GetString(testIsPassed ? "Passed" : "Failed");
            testPassed.ForeColor = testIsPassed ? System.Drawing.Color.Green : System.Drawing.Color.Red;
            testPassed.TextAlign = testIsPassed ? System.Drawing.ContentAlignment.BottomRight : System.Drawing.ContentAlignment.BottomLeft;
            failMessagePanel.Visible = !testIsPassed;
        }

        string GlobalizePressure(int pressure)
        {
            // The pressure limit is scaled into the display unit and rounded to a whole number.
            // For example, 95 with a factor of 1.0 gives "95", and with a factor of 0.1 it gives
            // "10", because 9.5 rounds to even.
            return Convert.ToString( Convert.ToInt32(pressure * Globals.PressureConversionFactor ) );
        }

        /// <summary>
        /// The format string receives the converted pressure limit as its first argument and the
        /// pressure unit text as its second.
        /// </summary>
        private void DisplayFailMessage()
        {
            // Get message...
            string failStr = Resources.GetString("SMCharacterizeNeedleSeal_FailMessage");

            // Format message...
            failMessage.Text = String.Format(failStr, GlobalizePressure(maxPressureDifferenceAllowedToPass), Globals.PressureUnits);
        }

        #endregion Private Methods

        #region Private data

        /// <summary>
        /// This is the pass limit used only for the fail message text, in the instrument's native
        /// pressure unit before conversion.
        /// </summary>
        private const int maxPressureDifferenceAllowedToPass = 95;
        private IRemoteSM iRemoteSM = null; // Remote interface to SampleManager.  Set in constructor, and never changed.
        /// <summary>
        /// This holds the OuterXml of the last node given to DisplayResults and is read only by the
        /// print handler.
        /// </summary>
        private string xmlResult;
        /// <summary>
        /// filename and keyword hold the help context that Activated saves and Deactivate restores.
        /// </summary>
        private string filename;
        private string keyword;

        /// <summary>
        /// These are readonly, so only a constructor can assign them. The parameterless constructor
        /// leaves all three null.
        /// </summary>
        readonly private string statusIdle = null;
        readonly private string statusRunning = null;
        readonly private string statusError = null;
        /// <summary>
        /// This field initializer runs before either constructor body. Its HelpKeyword result
        /// selects the help topic set in Activated.
        /// </summary>
        private IdentityInfo identityInfo = Identity.Info();
        #endregion Private data
    }
}
