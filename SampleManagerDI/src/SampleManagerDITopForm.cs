/*
 * Drives the console screen for one sample manager instrument, reached through an IRemoteSM remote
 * given at construction. Construction builds the controls and reads the column heater and
 * switchbox flags. It then builds the menu and toolbar from those flags and hooks two realtime
 * thread events. On each poll the fetch handler collects the instrument's status XML, and the
 * display handler parses it to update LEDs, temperatures, pressure, state and alarm text, plus the
 * motor-disabled and parked flags that the Maintenance toggles read. Activation resumes live
 * updates and runs the one-time plot setup, deactivation pauses them, and menu and toolbar
 * handlers open modal dialogs or send commands through the same remote.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;

using Crownwood.DotNetMagic.Menus;
using Crownwood.DotNetMagic.Common;

using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Remote;
using Talrelor.DALLENOR.CounterControl;
using Talrelor.DALLENOR.CommonForms;
using Talrelor.DALLENOR.LogWriter;
using Talrelor.DALLENOR.DallenorPlot.TimePlot;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// ComVisible(false) keeps the type hidden from COM. The form overrides ToolBar, AddMenu and
    /// SetLeds from ConsoleForm, and the display handler calls its own SetLeds on each poll.
    /// </summary>
    [ComVisible(false)]
    public class SampleManagerDITopForm : ConsoleForm, IConsoleForm
    {
        private ConsoleLabel label4;
        private ConsoleLabel label17;
        private ConsoleLabel label8;
        private ConsoleLabel label1;
        private ConsoleLabel label2;
        private ConsoleLabel label7;
        /// <summary>
        /// Receives the status pressure after Globals.LocalizePressure converts it. The unit
        /// caption shown beside it lives in pressureUnits.
        /// </summary>
        private ConsoleLabel pressureBox;

        private string TURNLIGHTSON;
        private string TURNLIGHTSOFF;

        /// <summary>
        /// Its EnableUpdates flag is switched by activation, deactivation, the AutoUpdate toolbar
        /// button and Dispose. The display handler reads the flag to pick the AutoUpdate button
        /// image.
        /// </summary>
        private StatusPlot sampleManagerPlot;
        private const int pollingIntervalMs = 2000; 
        private ConsolePanel panel2;
        private ConsoleLabel label5;
        private ConsoleLabel label23;
        private ConsoleLabel label30;
        private ConsoleLabel label29;
        private ConsoleLabel label33;
        private ConsoleLabel label34;
        private ConsoleLabel label37;
        private ConsolePanel panel1;
        private ConsoleLabel label3;
        private ConsolePanel panel3;
        private ConsoleLabel label9;
        /// <summary>
        /// Created at the end of construction and never replaced, so the event hookups made there
        /// stay valid until Dispose removes them.
        /// </summary>
        private RealtimeThread realtimeThread;
        private ConsolePanel ledPanel;
        private ConsoleLabel autosamplerState;
        private ConsoleLabel power;
        /// <summary>
        /// Shows the column setpoint, or the Off text while the column heater is off. Its text is
        /// also sent back as the column setpoint whenever only the sample temperature changes, so
        /// it has to hold a value the remote accepts.
        /// </summary>
        private ConsoleLabel columnBox;
        private ConsoleLabel columnTempBox;
        /// <summary>
        /// Counterpart of columnBox for the sample setpoint. Its text is resent unchanged when only
        /// the column temperature is set.
        /// </summary>
        private ConsoleLabel sampleBox;
        private ConsoleLabel sampleTempBox;
        private ConsoleLabel ambientTempBox;
        private MenuControl topMenu;
        /// <summary>
        /// Holds the most recent prime dialog. Each Prime click replaces it with a new instance.
        /// </summary>
        private SMDIPrime prime;
        private ConsoleLabel injectorValve;
        /// <summary>
        /// Written on every poll that carries status. It is cleared in every state except the error
        /// state.
        /// </summary>
        private ConsoleLabel alarmText;
        /// <summary>
        /// Written on every poll that carries status. The text is chosen from the state and
        /// function fields of the status XML.
        /// </summary>
        private ConsoleLabel stateText;
        private ConsoleLabel pressureUnits;
        internal ConsoleStatusLED powerLed;
        /// <summary>
        /// Reads its count through the remote assigned during construction, and refreshes when the
        /// display handler calls UpdateControl on each poll.
        /// </summary>
        private SMInjectionsCounterControl injectionCount;
        internal ConsoleStatusLED statusLed;
        /// <summary>
        /// Never added to the form's controls. SetLeds uses it only to turn the LedState text into
        /// an LED mode.
        /// </summary>
        private ConsoleStatusLED statusLEDResource;
        private Microsoft.Samples.LocalizationFilter localizationFilter1;
        /// <summary>
        /// Shown only while the error state carries LED alarm text. A click opens the help page
        /// that matches alarmID.
        /// </summary>
        private PictureBox alarmHelp;
        /// <summary>
        /// Static, so every instance shares one value, and each construction overwrites it with
        /// SMGlobals.HelpFile.
        /// </summary>
        private static string helpFile;
        /// <summary>
        /// Starts hidden. Only polls on a form whose server reports a switchbox change its
        /// visibility or text.
        /// </summary>
        private Label columnModuleSelected;
        /// <summary>
        /// Also static and rewritten on each construction, from the identity help file name.
        /// </summary>
        private static string parentHelpFile;
        /// <summary>
        /// Compared as a double with the firmware version read from the configuration XML in the
        /// preferences dialog.
        /// </summary>
        private const double AUTODEFROST_CHECK_MIN_FW_VERSION = 1.71;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Built by AddToolbar during construction. The display handler and the zoom handler both
        /// call into it, so it has to exist before the first poll or zoom event.
        /// </summary>
        public ConsoleToolBar toolbar = null;
        /// <summary>
        /// Set once at construction. Some handlers test it for null before using it, and the rest
        /// assume a remote was supplied.
        /// </summary>
        private IRemoteSM iRemoteSM = null;
        private IRemoteSM3 iRemoteSM3 = null;
        /// <summary>
        /// Set by the first InitializeConsoleForm call and never cleared, so later activations take
        /// the lighter path that only reapplies the pressure conversion.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Both flags start false and are rewritten from FunctionTextID on each status poll. Until
        /// the first poll, the Maintenance toggles treat the instrument as neither disabled nor
        /// parked.
        /// </summary>
        private bool isSMMotorCurrentDisabled = false;
        private bool isSMParked = false;

        /// <summary>
        /// Evaluated when the instance is created, before any constructor body, so the help names
        /// built during construction can use it.
        /// </summary>
        private IdentityInfo identityInfo = Identity.Info();
        /// <summary>
        /// Stays -1 until an error-state poll with LED text stores its TypeValue. Polls in other
        /// states do not reset it.
        /// </summary>
        private int alarmID = -1;
        /// <summary>
        /// The F1 topic this form returns to after dialogs and alarm help change the topic.
        /// </summary>
        private string helpKeyword = null;

        /// <summary>
        /// Empty until construction copies the remote's name. Both the online check and the status
        /// fetch look the instrument up by this value.
        /// </summary>
        private string instrumentID = "";
        /// <summary>
        /// Written through SetApplicationRestartRequired and read by the fetch handler on the
        /// realtime thread during the next poll.
        /// </summary>
        private bool applicationRestartRequired = false;
        /// <summary>
        /// These three keep their defaults when the server fails the 1.71 check or lacks
        /// IRemoteSM3. UpdateColumnModuleConfiguration fills them before AddMenu runs.
        /// </summary>
        private bool _HasSwitchbox = false;
        private bool _HasColumnHeater = false;
        private Remote.ServerLibEnum.ColumnModuleType _ColumnModuleType = Remote.ServerLibEnum.ColumnModuleType.Unknown;

        /// <summary>
        /// The parameterless constructor passes a null remote; any exception thrown while building
        /// the form is caught and discarded, so the form can come back only partly set up.
        /// </summary>
        public SampleManagerDITopForm()
        {
            try
            {
                ConstructSampleManagerTopForm(null);
            }
            catch (Exception eh)
            {
            }
        }

        /// <summary>
        /// Any exception during construction is logged and passed on, so the caller gets no
        /// partly built form.
        /// </summary>
        public SampleManagerDITopForm(IRemoteSM iRemote)
        {
            try
            {
                ConstructSampleManagerTopForm(iRemote);
            }
            catch (Exception eh)
            {
                TraceLog.WriteException(eh);
                // A bare throw passes on the same exception object with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Shared setup for both constructors. Order matters: the designer controls must exist
        /// before they are configured, and the column module flags must be read before the menu is
        /// built, because AddMenu decides which Configure items to add from them.
        /// </summary>
        private void ConstructSampleManagerTopForm(IRemoteSM iRemote)
        {
            // Because helpFile is static, the value written here is the one every instance uses
            // from now on.
            helpFile = SMGlobals.HelpFile;
            // The identity help file name gets ".chm" appended. Most help calls below pass it as
            // the parent help file.
            parentHelpFile = identityInfo.HelpFile + ".chm";
            // Looked up through identityInfo once, then reused each time the form's F1 topic is
            // restored.
            helpKeyword = identityInfo.HelpKeyword("Setting_the_sample_temperature");

            // Created here rather than in InitializeComponent, and it stays off screen.
            statusLEDResource = new ConsoleStatusLED();

            iRemoteSM = iRemote;
            // This is null when the remote does not implement IRemoteSM3, and every use of it
            // below checks for null first.
            iRemoteSM3 = iRemote as IRemoteSM3;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // This name is the key used on each poll to query online state and status XML, so it
            // has to be set before the realtime thread starts.
            instrumentID = iRemoteSM.Name;

            // A non-empty configuration string that is not well-formed XML makes LoadXml throw an
            // XmlException. That ends construction early, and the calling constructor handles it
            // as its summary describes.
            string autosamplerXml = iRemoteSM.AutosamplerConfig;
            if (autosamplerXml != null && autosamplerXml != "")
            {
                XmlDocument oDoc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities named in the
                // configuration string.
                oDoc.XmlResolver = null;
                oDoc.LoadXml(autosamplerXml);
            }

            // Replaces the designer's fixed axis text with the localized resource string.
            sampleManagerPlot.XAxisLabel = Resources.GetString("Units_XAxisMinutes");

            // The injection counter control reads its value through this remote when UpdateControl
            // is called on each status poll.
            injectionCount.RemoteSM = iRemote;

            TURNLIGHTSON = Resources.GetString("SM_TurnLightsOn");
            TURNLIGHTSOFF = Resources.GetString("SM_TurnLightsOff");

            // This has to run before AddMenu, because the Configure menu only gets the column
            // module and preheater items when these flags are set.
            UpdateColumnModuleConfiguration();


            // The menu and toolbar are built once, here. Their Update handlers recheck
            // availability each time, but which items exist is fixed from this point on.
            this.topMenu = AddMenu(this);
            // AddToolbar reads this form's Size and Height now, before the resize just below, so
            // the toolbar is sized from the dimensions InitializeComponent left.
            this.toolbar = AddToolbar(this);

            // The form takes the console's default screen size only after the menu and toolbar
            // exist.
            Size = new Size(ConsoleStyles.Width_DefaultScreen, ConsoleStyles.Height_DefaultScreen);


            // Styling comes after AddMenu, because topMenu has to exist before its background and
            // font can change.
            ConsoleStyles.ChangeBackground(this, BackgroundStyleType.Composite);
            ConsoleStyles.ChangeBackground(sampleManagerPlot, BackgroundStyleType.Plot);
            ConsoleStyles.ChangeBackground(topMenu, BackgroundStyleType.Composite);
            ConsoleStyles.ChangeFont(topMenu, FontStyleType.MenuBar);
            ConsoleStyles.ChangeBackground(injectionCount, BackgroundStyleType.Plot);

            // The realtime thread raises RealTimeThreadEvent to fetch status and
            // DisplayStatusDataEvent to show it. Both handlers are attached here and detached in
            // Dispose.
            realtimeThread = new RealtimeThread(this);
            realtimeThread.DisplayStatusDataEvent += new RealtimeThread.DisplayStatusDataHandler(realtimeThread_DisplayStatusDataEvent);
            realtimeThread.RealTimeThreadEvent += new RealtimeThread.RealTimeThreadHandler(realtimeThread_RealTimeThreadEvent);
        }

        /// <summary>
        /// Updates are switched off and the handlers unhooked before the base dispose, so a poll
        /// that arrives late cannot touch controls that are being torn down. Exceptions in this
        /// cleanup are ignored, so base.Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                sampleManagerPlot.EnableUpdates = false;
                realtimeThread.EnableUpdates = false;

                // Removing with a freshly created delegate works because delegate equality
                // compares the target object and the method, not the delegate instance.
                realtimeThread.DisplayStatusDataEvent -= new RealtimeThread.DisplayStatusDataHandler(realtimeThread_DisplayStatusDataEvent);
                realtimeThread.RealTimeThreadEvent -= new RealtimeThread.RealTimeThreadHandler(realtimeThread_RealTimeThreadEvent);

                // When disposing is false, the designer components are left alone. The handler
                // removal above runs in both cases.
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Creates every child control and sets its style properties. Position, size and text are
        /// loaded from the form's resources through ApplyResources. Also wires the Click handlers
        /// of columnBox, sampleBox and alarmHelp and the form's Activated, Deactivate and Load
        /// events. All the value boxes start with Offline set to true. Children are added to their
        /// panels before the panels join the form, all inside BeginInit/EndInit and
        /// SuspendLayout/ResumeLayout pairs, so layout is held back until every control is
        /// configured.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources;
	        resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleManagerDITopForm));
            this.label4 = new ConsoleLabel();
            this.label17 = new ConsoleLabel();
            this.label8 = new ConsoleLabel();
            this.label1 = new ConsoleLabel();
            this.label2 = new ConsoleLabel();
            this.pressureBox = new ConsoleLabel();
            this.pressureUnits = new ConsoleLabel();
            this.label7 = new ConsoleLabel();
            this.injectorValve = new ConsoleLabel();
            this.sampleManagerPlot = new StatusPlot();
            this.panel2 = new ConsolePanel();
            this.columnModuleSelected = new System.Windows.Forms.Label();
            this.label5 = new ConsoleLabel();
            this.label23 = new ConsoleLabel();
            this.label30 = new ConsoleLabel();
            this.label29 = new ConsoleLabel();
            this.label33 = new ConsoleLabel();
            this.label34 = new ConsoleLabel();
            this.columnBox = new ConsoleLabel();
            this.columnTempBox = new ConsoleLabel();
            this.sampleBox = new ConsoleLabel();
            this.sampleTempBox = new ConsoleLabel();
            this.ambientTempBox = new ConsoleLabel();
            this.label37 = new ConsoleLabel();
            this.panel1 = new ConsolePanel();
            this.label3 = new ConsoleLabel();
            this.panel3 = new ConsolePanel();
            this.injectionCount = new SMInjectionsCounterControl();
            this.label9 = new ConsoleLabel();
            this.ledPanel = new ConsolePanel();
            this.autosamplerState = new ConsoleLabel();
            this.power = new ConsoleLabel();
            this.powerLed = new ConsoleStatusLED();
            this.statusLed = new ConsoleStatusLED();
            this.alarmText = new ConsoleLabel();
            this.stateText = new ConsoleLabel();
            this.localizationFilter1 = new Microsoft.Samples.LocalizationFilter();
            this.alarmHelp = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pressureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pressureUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.injectorValve)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel2)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label23)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label30)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label29)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label33)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label34)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTempBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleTempBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ambientTempBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label37)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel3)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.injectionCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ledPanel)).BeginInit();
            this.ledPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autosamplerState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.power)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.powerLed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusLed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alarmText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stateText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alarmHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.GreenYellow;
            this.label4.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.label4.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Ascii;
            this.label4.DecimalPlaces = -1;
            this.label4.Exclusive = false;
            this.label4.Font = new System.Drawing.Font("Courier New", 12F);
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label4.Offline = false;
            this.label4.TabIndex = 0;
            this.label4.WordWrap = false;
            // 
            // label17
            // 
            this.label17.BackColor = System.Drawing.Color.GreenYellow;
            this.label17.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.label17.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Ascii;
            this.label17.DecimalPlaces = -1;
            this.label17.Exclusive = false;
            this.label17.Font = new System.Drawing.Font("Courier New", 12F);
            this.label17.ForeColor = System.Drawing.Color.Red;
            this.label17.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            this.label17.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label17.Offline = false;
            this.label17.TabIndex = 0;
            this.label17.WordWrap = false;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label8.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label8.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterLabel;
            this.label8.DecimalPlaces = -1;
            this.label8.Exclusive = false;
            this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.label8.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label8.Offline = false;
            this.label8.TabIndex = 68;
            this.label8.WordWrap = false;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label1.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label1.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterLabel;
            this.label1.DecimalPlaces = -1;
            this.label1.Exclusive = false;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label1.Offline = false;
            this.label1.TabIndex = 76;
            this.label1.WordWrap = false;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label2.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label2.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ContainerTitle;
            this.label2.DecimalPlaces = -1;
            this.label2.Exclusive = false;
            this.label2.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.Navy;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label2.Offline = false;
            this.label2.TabIndex = 77;
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label2.WordWrap = false;
            // 
            // pressureBox
            // 
            this.pressureBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.pressureBox.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.pressureBox.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterValue;
            this.pressureBox.DecimalPlaces = 0;
            this.pressureBox.Exclusive = false;
            this.pressureBox.Font = new System.Drawing.Font("Trebuchet MS", 12.75F);
            this.pressureBox.ForeColor = System.Drawing.Color.Silver;
            this.pressureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.pressureBox, "pressureBox");
            this.pressureBox.Name = "pressureBox";
            this.pressureBox.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.pressureBox.Offline = true;
            this.pressureBox.TabIndex = 78;
            this.pressureBox.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.pressureBox.WordWrap = false;
            // 
            // pressureUnits
            // 
            this.pressureUnits.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.pressureUnits.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.pressureUnits.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.PlainText;
            this.pressureUnits.DecimalPlaces = -1;
            this.pressureUnits.Exclusive = false;
            this.pressureUnits.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.pressureUnits.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.pressureUnits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.pressureUnits, "pressureUnits");
            this.pressureUnits.Name = "pressureUnits";
            this.pressureUnits.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.pressureUnits.Offline = false;
            this.pressureUnits.TabIndex = 79;
            this.pressureUnits.WordWrap = false;
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label7.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label7.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterLabel;
            this.label7.DecimalPlaces = -1;
            this.label7.Exclusive = false;
            this.label7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.label7.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label7.Offline = false;
            this.label7.TabIndex = 80;
            this.label7.WordWrap = false;
            // 
            // injectorValve
            // 
            this.injectorValve.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.injectorValve.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.injectorValve.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ContainerTitle;
            this.injectorValve.DecimalPlaces = 0;
            this.injectorValve.Exclusive = false;
            this.injectorValve.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            this.injectorValve.ForeColor = System.Drawing.Color.Silver;
            this.injectorValve.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.injectorValve, "injectorValve");
            this.injectorValve.Name = "injectorValve";
            this.injectorValve.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.injectorValve.Offline = true;
            this.injectorValve.TabIndex = 81;
            this.injectorValve.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.injectorValve.WordWrap = false;
            // 
            // sampleManagerPlot
            // 
            this.sampleManagerPlot.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sampleManagerPlot.ChannelsToShowOnInit = null;
            this.sampleManagerPlot.Cursor = System.Windows.Forms.Cursors.Default;
            this.sampleManagerPlot.EnableUpdates = true;
            this.sampleManagerPlot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.sampleManagerPlot.FullMenu = true;
            this.sampleManagerPlot.GridLinesPerMinorTick = false;
            this.sampleManagerPlot.GridLineStyle = "NONE";
            this.sampleManagerPlot.HoverTimePause = 5000;
            this.sampleManagerPlot.HoverTimeStart = 1500;
            this.sampleManagerPlot.InitialXml = null;
            this.sampleManagerPlot.InWindowForm = false;
            resources.ApplyResources(this.sampleManagerPlot, "sampleManagerPlot");
            this.sampleManagerPlot.MaxPoints = 2000;
            this.sampleManagerPlot.Name = "sampleManagerPlot";
            this.sampleManagerPlot.PenDataLine1 = System.Drawing.Color.MediumBlue;
            this.sampleManagerPlot.PenDataLine10 = System.Drawing.Color.Blue;
            this.sampleManagerPlot.PenDataLine2 = System.Drawing.Color.Blue;
            this.sampleManagerPlot.PenDataLine3 = System.Drawing.Color.Blue;
            this.sampleManagerPlot.PenDataLine4 = System.Drawing.Color.Blue;
            this.sampleManagerPlot.PenDataLine5 = System.Drawing.Color.Blue;
            this.sampleManagerPlot.PenDataLine6 = System.Drawing.Color.Blue;
            this.sampleManagerPlot.PenDataLine7 = System.Drawing.Color.Blue;
            this.sampleManagerPlot.PenDataLine8 = System.Drawing.Color.Blue;
            this.sampleManagerPlot.PenDataLine9 = System.Drawing.Color.Blue;
            this.sampleManagerPlot.PlotId = null;
            this.sampleManagerPlot.PlotImagePath = null;
            this.sampleManagerPlot.PlotLabel = "";
            this.sampleManagerPlot.PropPage = null;
            this.sampleManagerPlot.SampleInterval = 0.001666667F;
            this.sampleManagerPlot.SampleIntervalMs = 100;
            this.sampleManagerPlot.SelectedGrobId = "";
            this.sampleManagerPlot.SessionId = null;
            this.sampleManagerPlot.StartTime = 0F;
            this.sampleManagerPlot.StoreDrawDefInIso = true;
            this.sampleManagerPlot.SystemName = null;
            this.sampleManagerPlot.TabIndex = 90;
            this.sampleManagerPlot.UseScrollBars = false;
            this.sampleManagerPlot.VisibleChromatogramsXml = "";
            this.sampleManagerPlot.WindowMinutes = 10;
            this.sampleManagerPlot.XAxisLabel = "Minutes";
            this.sampleManagerPlot.YAxisLabel = "AU";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.panel2.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.panel2.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Ascii;
            this.panel2.Controls.Add(this.columnModuleSelected);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.label23);
            this.panel2.Controls.Add(this.label30);
            this.panel2.Controls.Add(this.label29);
            this.panel2.Controls.Add(this.label33);
            this.panel2.Controls.Add(this.label34);
            this.panel2.Controls.Add(this.columnBox);
            this.panel2.Controls.Add(this.columnTempBox);
            this.panel2.Controls.Add(this.sampleBox);
            this.panel2.Controls.Add(this.sampleTempBox);
            this.panel2.Controls.Add(this.ambientTempBox);
            this.panel2.Controls.Add(this.label37);
            this.panel2.Exclusive = false;
            this.panel2.Font = new System.Drawing.Font("Courier New", 12F);
            this.panel2.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.panel2.Offline = false;
            this.panel2.RoundedCorners = true;
            this.panel2.TabIndex = 131;
            // 
            // columnModuleSelected
            // 
            this.columnModuleSelected.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.columnModuleSelected.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            resources.ApplyResources(this.columnModuleSelected, "columnModuleSelected");
            this.columnModuleSelected.Name = "columnModuleSelected";
            this.columnModuleSelected.TabIndex = 139;
            this.columnModuleSelected.Visible = false;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label5.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label5.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.PlainText;
            this.label5.DecimalPlaces = -1;
            this.label5.Exclusive = false;
            this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.label5.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label5.Offline = false;
            this.label5.TabIndex = 125;
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label5.WordWrap = false;
            // 
            // label23
            // 
            this.label23.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label23.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label23.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterLabel;
            this.label23.DecimalPlaces = -1;
            this.label23.Exclusive = false;
            this.label23.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label23.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label23.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            this.label23.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label23.Offline = false;
            this.label23.TabIndex = 80;
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label23.WordWrap = false;
            // 
            // label30
            // 
            this.label30.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label30.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label30.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.PlainText;
            this.label30.DecimalPlaces = -1;
            this.label30.Exclusive = false;
            this.label30.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label30.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label30.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            this.label30.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label30.Offline = false;
            this.label30.TabIndex = 91;
            this.label30.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label30.WordWrap = false;
            // 
            // label29
            // 
            this.label29.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label29.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label29.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterTrackbarReadingLabel;
            this.label29.DecimalPlaces = -1;
            this.label29.Exclusive = false;
            this.label29.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label29.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label29.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            this.label29.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label29.Offline = false;
            this.label29.TabIndex = 124;
            this.label29.WordWrap = false;
            // 
            // label33
            // 
            this.label33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label33.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label33.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.PlainText;
            this.label33.DecimalPlaces = -1;
            this.label33.Exclusive = false;
            this.label33.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label33.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label33.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            this.label33.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label33.Offline = false;
            this.label33.TabIndex = 94;
            this.label33.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label33.WordWrap = false;
            // 
            // label34
            // 
            this.label34.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label34.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label34.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterLabel;
            this.label34.DecimalPlaces = -1;
            this.label34.Exclusive = false;
            this.label34.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label34.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label34.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            this.label34.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label34.Offline = false;
            this.label34.TabIndex = 93;
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label34.WordWrap = false;
            // 
            // columnBox
            // 
            this.columnBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.columnBox.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.columnBox.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterControlLabel;
            this.columnBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.columnBox.DecimalPlaces = -1;
            this.columnBox.Exclusive = false;
            this.columnBox.Font = new System.Drawing.Font("Trebuchet MS", 12.75F);
            this.columnBox.ForeColor = System.Drawing.Color.Silver;
            this.columnBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.columnBox, "columnBox");
            this.columnBox.Name = "columnBox";
            this.columnBox.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.columnBox.Offline = true;
            this.columnBox.TabIndex = 83;
            this.columnBox.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.columnBox.WordWrap = false;
            this.columnBox.Click += new System.EventHandler(this.SetColumnTemperature);
            // 
            // columnTempBox
            // 
            this.columnTempBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.columnTempBox.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.columnTempBox.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterValue;
            this.columnTempBox.DecimalPlaces = 1;
            this.columnTempBox.Exclusive = false;
            this.columnTempBox.Font = new System.Drawing.Font("Trebuchet MS", 12.75F);
            this.columnTempBox.ForeColor = System.Drawing.Color.Silver;
            this.columnTempBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.columnTempBox, "columnTempBox");
            this.columnTempBox.Name = "columnTempBox";
            this.columnTempBox.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.columnTempBox.Offline = true;
            this.columnTempBox.TabIndex = 92;
            this.columnTempBox.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.columnTempBox.WordWrap = false;
            // 
            // sampleBox
            // 
            this.sampleBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.sampleBox.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.sampleBox.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterControlLabel;
            this.sampleBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.sampleBox.DecimalPlaces = -1;
            this.sampleBox.Exclusive = false;
            this.sampleBox.Font = new System.Drawing.Font("Trebuchet MS", 12.75F);
            this.sampleBox.ForeColor = System.Drawing.Color.Silver;
            this.sampleBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.sampleBox, "sampleBox");
            this.sampleBox.Name = "sampleBox";
            this.sampleBox.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.sampleBox.Offline = true;
            this.sampleBox.TabIndex = 82;
            this.sampleBox.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.sampleBox.WordWrap = false;
            this.sampleBox.Click += new System.EventHandler(this.SetSampleTemperature);
            // 
            // sampleTempBox
            // 
            this.sampleTempBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.sampleTempBox.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.sampleTempBox.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterValue;
            this.sampleTempBox.DecimalPlaces = 1;
            this.sampleTempBox.Exclusive = false;
            this.sampleTempBox.Font = new System.Drawing.Font("Trebuchet MS", 12.75F);
            this.sampleTempBox.ForeColor = System.Drawing.Color.Silver;
            this.sampleTempBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.sampleTempBox, "sampleTempBox");
            this.sampleTempBox.Name = "sampleTempBox";
            this.sampleTempBox.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.sampleTempBox.Offline = true;
            this.sampleTempBox.TabIndex = 86;
            this.sampleTempBox.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.sampleTempBox.WordWrap = false;
            // 
            // ambientTempBox
            // 
            this.ambientTempBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.ambientTempBox.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.ambientTempBox.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterValue;
            this.ambientTempBox.DecimalPlaces = 1;
            this.ambientTempBox.Exclusive = false;
            this.ambientTempBox.Font = new System.Drawing.Font("Trebuchet MS", 12.75F);
            this.ambientTempBox.ForeColor = System.Drawing.Color.Silver;
            this.ambientTempBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.ambientTempBox, "ambientTempBox");
            this.ambientTempBox.Name = "ambientTempBox";
            this.ambientTempBox.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.ambientTempBox.Offline = true;
            this.ambientTempBox.TabIndex = 95;
            this.ambientTempBox.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.ambientTempBox.WordWrap = false;
            // 
            // label37
            // 
            this.label37.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label37.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label37.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterLabel;
            this.label37.DecimalPlaces = -1;
            this.label37.Exclusive = false;
            this.label37.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label37.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label37.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            this.label37.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label37.Offline = false;
            this.label37.TabIndex = 79;
            this.label37.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label37.WordWrap = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.panel1.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.panel1.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Ascii;
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.pressureBox);
            this.panel1.Controls.Add(this.pressureUnits);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.injectorValve);
            this.panel1.Exclusive = false;
            this.panel1.Font = new System.Drawing.Font("Courier New", 12F);
            this.panel1.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.Offline = false;
            this.panel1.RoundedCorners = true;
            this.panel1.TabIndex = 132;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label3.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label3.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterTrackbarReadingLabel;
            this.label3.DecimalPlaces = -1;
            this.label3.Exclusive = false;
            this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label3.Offline = false;
            this.label3.TabIndex = 125;
            this.label3.WordWrap = false;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.panel3.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.panel3.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Ascii;
            this.panel3.Controls.Add(this.injectionCount);
            this.panel3.Controls.Add(this.label9);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Exclusive = false;
            this.panel3.Font = new System.Drawing.Font("Courier New", 12F);
            this.panel3.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            this.panel3.Offline = false;
            this.panel3.RoundedCorners = true;
            this.panel3.TabIndex = 133;
            // 
            // injectionCount
            // 
            this.injectionCount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.injectionCount.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.injectionCount.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Ascii;
            this.injectionCount.CounterValue = 0D;
            this.injectionCount.Exclusive = false;
            this.injectionCount.Font = new System.Drawing.Font("Courier New", 12F);
            this.injectionCount.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.injectionCount, "injectionCount");
            this.injectionCount.Name = "injectionCount";
            this.injectionCount.Offline = false;
            this.injectionCount.RemoteSM = null;
            this.injectionCount.TabIndex = 127;
            this.injectionCount.Threshold = 0D;
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label9.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Plot;
            this.label9.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ParameterTrackbarReadingLabel;
            this.label9.DecimalPlaces = -1;
            this.label9.Exclusive = false;
            this.label9.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.label9.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.label9.Offline = false;
            this.label9.TabIndex = 126;
            this.label9.WordWrap = false;
            // 
            // ledPanel
            // 
            this.ledPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ledPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            this.ledPanel.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Composite;
            this.ledPanel.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Ascii;
            this.ledPanel.Controls.Add(this.autosamplerState);
            this.ledPanel.Controls.Add(this.power);
            this.ledPanel.Controls.Add(this.powerLed);
            this.ledPanel.Controls.Add(this.statusLed);
            this.ledPanel.Exclusive = false;
            this.ledPanel.Font = new System.Drawing.Font("Courier New", 12F);
            this.ledPanel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.ledPanel, "ledPanel");
            this.ledPanel.Name = "ledPanel";
            this.ledPanel.Offline = false;
            this.ledPanel.RoundedCorners = true;
            this.ledPanel.TabIndex = 161;
            // 
            // autosamplerState
            // 
            this.autosamplerState.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            this.autosamplerState.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Composite;
            this.autosamplerState.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.SystemLabel;
            this.autosamplerState.DecimalPlaces = -1;
            this.autosamplerState.Exclusive = false;
            this.autosamplerState.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.autosamplerState.ForeColor = System.Drawing.Color.Navy;
            this.autosamplerState.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.autosamplerState, "autosamplerState");
            this.autosamplerState.Name = "autosamplerState";
            this.autosamplerState.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.autosamplerState.Offline = false;
            this.autosamplerState.TabIndex = 67;
            this.autosamplerState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.autosamplerState.WordWrap = false;
            // 
            // power
            // 
            this.power.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            this.power.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Composite;
            this.power.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.SystemLabel;
            this.power.DecimalPlaces = -1;
            this.power.Exclusive = false;
            this.power.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.power.ForeColor = System.Drawing.Color.Navy;
            this.power.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.power, "power");
            this.power.Name = "power";
            this.power.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.power.Offline = false;
            this.power.TabIndex = 74;
            this.power.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.power.WordWrap = false;
            // 
            // powerLed
            // 
            resources.ApplyResources(this.powerLed, "powerLed");
            this.powerLed.Mode = Talrelor.DALLENOR.LED.Mode.Off;
            this.powerLed.Name = "powerLed";
            this.powerLed.TabIndex = 170;
            // 
            // statusLed
            // 
            resources.ApplyResources(this.statusLed, "statusLed");
            this.statusLed.Mode = Talrelor.DALLENOR.LED.Mode.Off;
            this.statusLed.Name = "statusLed";
            this.statusLed.TabIndex = 170;
            // 
            // alarmText
            // 
            this.alarmText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            this.alarmText.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Composite;
            this.alarmText.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.WarningText;
            this.alarmText.DecimalPlaces = -1;
            this.alarmText.Exclusive = false;
            this.alarmText.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.alarmText.ForeColor = System.Drawing.Color.Red;
            this.alarmText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.alarmText, "alarmText");
            this.alarmText.Name = "alarmText";
            this.alarmText.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.alarmText.Offline = false;
            this.alarmText.TabIndex = 169;
            this.alarmText.WordWrap = false;
            // 
            // stateText
            // 
            this.stateText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            this.stateText.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Composite;
            this.stateText.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.SystemStatusText;
            this.stateText.DecimalPlaces = -1;
            this.stateText.Exclusive = false;
            this.stateText.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.stateText.ForeColor = System.Drawing.Color.Navy;
            this.stateText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.stateText, "stateText");
            this.stateText.Name = "stateText";
            this.stateText.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.Optimize;
            this.stateText.Offline = false;
            this.stateText.TabIndex = 168;
            this.stateText.WordWrap = false;
            // 
            // alarmHelp
            // 
            this.alarmHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.alarmHelp.Image = ((System.Drawing.Image)(resources.GetObject("alarmHelp.Image")));
            this.alarmHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.alarmHelp, "alarmHelp");
            this.alarmHelp.Name = "alarmHelp";
            this.alarmHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.alarmHelp.TabIndex = 170;
            this.alarmHelp.TabStop = false;
            this.alarmHelp.Visible = false;
            this.alarmHelp.Click += new System.EventHandler(this.alarmHelp_Click);
            // 
            // SampleManagerDITopForm
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.alarmHelp);
            this.Controls.Add(this.alarmText);
            this.Controls.Add(this.stateText);
            this.Controls.Add(this.ledPanel);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.sampleManagerPlot);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            resources.ApplyResources(this, "$this");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SampleManagerDITopForm";
            this.Activated += new System.EventHandler(this.AutosamplerForm_Activated);
            this.Deactivate += new System.EventHandler(this.AutosamplerForm_Deactivate);
            this.Load += new System.EventHandler(this.AutosamplerForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pressureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pressureUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.injectorValve)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel2)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label30)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label29)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label33)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label34)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTempBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleTempBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ambientTempBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label37)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel3)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.injectionCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ledPanel)).EndInit();
            this.ledPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.autosamplerState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.power)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.powerLed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusLed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alarmText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stateText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alarmHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The units text comes from the global pressure setting. It is refreshed on every
        /// activation, so a change to that setting shows up the next time the form is activated.
        /// </summary>
        private void LocalizePressureUnits()
        {
            // Globals.PressureUnits is read at call time. The number in pressureBox comes from the
            // separate LocalizePressure conversion on each poll.
            pressureUnits.Text = Globals.PressureUnits;
        }

        //Menu Item Info
        private void OnMenuItemClickedASInfo(object sender, EventArgs e)
        {
            string serialNumber = "";
            string firmwareVersion = "";
            string checksum = "";
            string icsVersion = "";

            // If the configuration XML is null or empty, the dialog shows empty serial, firmware
            // and checksum fields. A present document must contain every element read here, or the
            // indexer returns null and the access throws.
            string autosampler = iRemoteSM.AutosamplerConfig;
            if (autosampler != null && autosampler != "")
            {
                XmlDocument oDoc = new XmlDocument();
                // The same resolver setting is used for every XmlDocument this form loads.
                oDoc.XmlResolver = null;
                oDoc.LoadXml(autosampler);
                XmlNode node = oDoc.DocumentElement;
                serialNumber = node["SerialNumber"].InnerText;
                firmwareVersion = node["FirmwareVersion"].InnerText;
                checksum = node["Checksum"].InnerText;
                // icsVersion is read from the document but is not passed to the module information
                // dialog.
                icsVersion = node["IcsVersion"].InnerText;
            }

            // Compatibility information
            string clientVersion = SMGlobals.Compat(iRemoteSM.Name).ClientVersion;
            // Both versions come from the compatibility object looked up by the instrument name,
            // and the lookup runs once for each value.
            string serverVersion = SMGlobals.Compat(iRemoteSM.Name).ServerVersion;

            // The argument order is serial, firmware, checksum, then the client and server
            // versions.
            ModuleInformation moduleForm = new ModuleInformation(serialNumber, firmwareVersion, checksum, clientVersion, serverVersion);
            moduleForm.Text = Resources.GetString("SMTopForm_ModuleInfoCaption");
            // Only an OK result writes the serial number typed in the dialog back to the
            // instrument.
            if (moduleForm.ShowDialog() == DialogResult.OK)
            {
                // The typed value is sent as it stands. Nothing here compares it with the current
                // serial.
                iRemoteSM.SetSerialNumber(moduleForm.NewSerialNumber);
            }
        }

        /// <summary>
        /// Activation does the one-time plot setup and resumes live updates. Deactivate pauses
        /// them, so a form that is not in front does not keep redrawing.
        /// </summary>
        private void AutosamplerForm_Activated(object sender, EventArgs e)
        {
            // Runs on every activation. The initialized flag inside limits the full setup to the
            // first call.
            InitializeConsoleForm();
            // The plot and the realtime thread each keep their own EnableUpdates flag. Both are
            // turned on here and both are turned off in Deactivate and Dispose.
            sampleManagerPlot.EnableUpdates = true;
            realtimeThread.EnableUpdates = true;

            // Rereads the unit caption so it matches the current global pressure setting.
            LocalizePressureUnits();

            // F1 help follows whichever console form is active. Deactivate resets it to the
            // default.
            F1HelpFilter.SetHelpID(this, helpFile, helpKeyword);
        }

        private void AutosamplerForm_Deactivate(object sender, EventArgs e)
        {
            // The toolbar is not touched here. The AutoUpdate image catches up on the first poll
            // after the next activation.
            sampleManagerPlot.EnableUpdates = false;
            realtimeThread.EnableUpdates = false;

            F1HelpFilter.SetDefaultHelpID();
        }

        /// <summary>
        /// The first call sets up the plot channel and zoom tracking. Later calls only reapply the
        /// pressure unit and conversion factor, which may have changed while the form was inactive.
        /// </summary>
        public void InitializeConsoleForm()
        {
            if (!initialized)
            {
                // The flag is set before the setup runs, so if the setup throws it is not tried
                // again on the next activation.
                initialized = true;

                InitializeRemoting();
                string autosamplerName = identityInfo.InstrumentType;
                if (iRemoteSM != null)
                {
                    // The plot channel is named by AutosamplerName, while polling uses the
                    // remote's Name.
                    autosamplerName = iRemoteSM.AutosamplerName;
                    // With no remote, the plot is never initialized and keeps the designer
                    // defaults.
                    sampleManagerPlot.FullMenu = false;
                    // Globals.Remote, not this form's remote, is handed to the plot, along with a
                    // one-element channel list and the current unit and conversion factor.
                    sampleManagerPlot.Initialize(Globals.Remote, new String[] { autosamplerName }, Globals.PressureUnits, Globals.PressureConversionFactor);
                    // Hooked once, because this branch runs only on the first activation, and only
                    // when a remote exists.
                    sampleManagerPlot.ZoomChanged += new StatusPlot.ZoomChangedEventHandler(this.sampleManagerPlot_ZoomChanged);
                    // The handler is called once directly so the FullView and ZoomOut buttons
                    // match the plot's starting zoom depth before any zoom event fires.
                    sampleManagerPlot_ZoomChanged(sampleManagerPlot, EventArgs.Empty);
                }
            }
            else
            {
                // Only the unit and factor are pushed. The channel and the zoom handler stay as
                // the first pass set them.
                sampleManagerPlot.SetPressureConversion(Globals.PressureUnits, Globals.PressureConversionFactor);
            }
        }

        private void InitializeRemoting()
        {
        }

        private void AutosamplerForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns null if AddToolbar has not run yet. After construction it returns the toolbar
        /// built there.
        /// </summary>
        public override ConsoleToolBar ToolBar  
        {
            get
            { 
              return toolbar ;
            }
        }

        /// <summary>
        /// Runs once per poll with the status XML fetched by RealTimeThreadEvent. Any missing
        /// element makes an indexer return null and throw; the exception is logged and the rest of
        /// this poll's display is skipped.
        /// </summary>
        private void realtimeThread_DisplayStatusDataEvent(object statusObject)
        {
            try
            {
                // Only the two function-text lookups for motor current and parking use this file
                // root.
                string filenameRoot = identityInfo.FilenameRoot;
                // Online state is read fresh on each poll, so the LEDs, toolbar and Exclusive flag
                // follow connection changes without any separate event.
                Offline = !InstrumentGlobals<IRemoteSM>.IsOnline(instrumentID);

                // The image index is 1 while plot updates are on and 0 while they are paused. The
                // button is disabled whenever the instrument is offline.
                toolbar.SetButtonImage(ConsoleToolBar.ToolButton.AutoUpdate, sampleManagerPlot.EnableUpdates ? 1 : 0);
                toolbar.EnableButton(ConsoleToolBar.ToolButton.AutoUpdate, !Offline);

                // A null status object, as when the fetch handler caught an exception, takes the
                // else branch and turns both LEDs off.
                if (statusObject != null)
                {
                    // A non-string status object makes this cast throw InvalidCastException, which
                    // the catch below logs.
                    string statusXml = (string)statusObject;
                    if (statusXml != null)
                    {
                        XmlDocument oDoc = new XmlDocument();
                        oDoc.XmlResolver = null;
                        // Malformed status XML throws here. For this poll, nothing is updated
                        // beyond the Offline flag and the AutoUpdate button.
                        oDoc.LoadXml(statusXml);
                        XmlNode statusNode = oDoc.DocumentElement;

                        // Display LED alarm text if condition warrants
                        XmlNode ledNode = statusNode["LedAlarm"];

                        // IsExclusive counts only when its text is exactly this lower-case value.
                        // Any other text, including "True", reads as false.
                        string trueValue = "true";
                        // SetLeds receives the whole document and reads LedState from its root.
                        SetLeds(this, oDoc, powerLed, statusLed);

                        // Exclusive is only updated while online, so an offline form keeps the
                        // last value it saw.
                        if (!Offline) Exclusive = (statusNode["IsExclusive"].InnerText == trueValue);

                        // The column temperature controls are shown or hidden from the heater flag
                        // read at construction, not from anything in the status XML.
                        ShowColumnParameters(_HasColumnHeater);

                        // The readings are copied as the text the instrument sent. No unit
                        // conversion is applied to temperatures here.
                        columnTempBox.Text = statusNode["ColumnTemperatureDegC"].InnerText;
                        sampleTempBox.Text = statusNode["SampleTemperatureDegC"].InnerText;

                        // When a heater's control state is Off, the setpoint
                        // box shows the Off text instead of the setpoint number.
                        string offState = Resources.GetICSEnumeration("tPIDTempControlState", "PIDTempControlState_1");

                        // Example: when ColumnTempState equals the localized Off enumeration,
                        // columnBox shows the Off text even if a setpoint is present. Any other
                        // state shows ColumnTempSetPointDegC.
                        string colText = statusNode["ColumnTempState"].InnerText;
                        if (colText == offState)
                            colText = ConsoleTextBox.OffText;
                        else
                            colText = statusNode["ColumnTempSetPointDegC"].InnerText;
                        columnBox.Text = colText;
                            
                        // The same rule applies to the sample heater/cooler, with its own state
                        // and setpoint elements.
                        string sampText = statusNode["SampleTempState"].InnerText;
                        if (sampText == offState)
                            sampText = ConsoleTextBox.OffText;
                        else
                            sampText = statusNode["SampleTempSetPointDegC"].InnerText;
                        sampleBox.Text = sampText;

                        // The status strings are compared with localized enumeration text, so
                        // State and the other fields must come back in the same resource language
                        // that is looked up here.
                        string state = statusNode["State"].InnerText;
                        // All five state strings are looked up again on every poll, so a change of
                        // resource language takes effect at the next poll.
                        string error = Resources.GetICSEnumeration("tSystemState", "SystemStateError_5");
                        string gettingReady = Resources.GetICSEnumeration("tSystemState", "SystemStateGettingReady_2");
                        string running = Resources.GetICSEnumeration("tSystemState", "SystemStateRunning_4");
                        string init = Resources.GetICSEnumeration("tSystemState", "SystemStateInitializing_0");
                        string idle = Resources.GetICSEnumeration("tSystemState", "SystemStateIdle_1");
                        // function and functionTextID feed the state line and the motor and park
                        // flags below.
                        string function = statusNode["Function"].InnerText;
                        string functionTextID = statusNode["FunctionTextID"].InnerText;
                        // These two lookups go through DallenorResources with the file root,
                        // unlike the other enumeration lookups. They must yield exactly the text
                        // the instrument puts in FunctionTextID, or the flags stay false.
                        string smMotorCurrentDisabled = DallenorResources.GetICSEnumeration(filenameRoot, "tFunctionTextID", "FidState_MotorCurrentDisabled_74");
                        string smParked = DallenorResources.GetICSEnumeration(filenameRoot, "tFunctionTextID", "FidState_InjValveParked_73");
                        // These two flags are set from the latest poll. They drive the check marks
                        // and the click behaviour of the Disable Motors and Park menu items.
                        isSMMotorCurrentDisabled = (functionTextID == smMotorCurrentDisabled);
                        isSMParked = (functionTextID == smParked);

                        string injectionValveState = statusNode["InjectionValveState"].InnerText;
                        // injectionValveState is read but not used in the display below.


                        // In the error state, alarm help appears only when the LED node has text.
                        // alarmID keeps its previous value otherwise, and the help icon is hidden,
                        // so a stale ID cannot be opened.
                        if (state == error)
                        {
                            // ledNode is dereferenced only in the error state, so a missing
                            // LedAlarm element makes the poll fail only then.
                            if (ledNode["Text"].InnerText != "")
                            {
                                // TruncatedText is used for the status lines, while the numeric
                                // boxes get plain Text.
                                alarmText.TruncatedText = ledNode["Text"].InnerText;
                                // TypeValue must parse as a 16-bit integer, or the conversion
                                // throws and the rest of this poll's update is skipped.
                                alarmID = Convert.ToInt16(ledNode["TypeValue"].InnerText);
                                alarmHelp.Visible = true;
                            }
                            else
                            {
                                // Without LED text, a generic localized error message is shown and
                                // no help icon is offered.
                                alarmText.TruncatedText = Resources.GetString("SMTopForm_SMError");
                                alarmHelp.Visible = false;
                            }
                            // In the error state, the state line shows the raw state text.
                            stateText.TruncatedText = state;
                        }
                        else if (state == gettingReady || state == running)
                        {
                            // For the inject function only the text ID is shown. Any other
                            // function is shown as "function: text".
                            if (function != Resources.GetICSEnumeration("tFunction", "Fid_Inject_1001"))
                            {
                                stateText.TruncatedText = function + ": " + functionTextID;
                            }
                            else
                            {
                                stateText.TruncatedText = functionTextID;
                            }
                            // Leaving the error state clears the alarm line and hides the help
                            // icon, but alarmID keeps its last value.
                            alarmText.TruncatedText = "";
                            alarmHelp.Visible = false;
                        }
                        else if (state == init)
                        {
                            // During initialization, only the text ID is shown, whatever the
                            // function.
                            stateText.TruncatedText = functionTextID;
                            alarmText.TruncatedText = "";
                            alarmHelp.Visible = false;
                        }
                        else if (state == idle)
                        {
                            // While idle, the state line stays blank unless the instrument is
                            // waiting on the door.
                            if (statusNode["FunctionTextID"].InnerText == Resources.GetICSEnumeration("tFunctionTextID", "FidState_WaitDoor_10"))
                            {
                                // Reads Function and FunctionTextID from the node again. The
                                // result matches function and functionTextID read earlier in this
                                // poll.
                                stateText.TruncatedText = statusNode["Function"].InnerText + ": " + statusNode["FunctionTextID"].InnerText;
                            }
                            else
                                stateText.TruncatedText = "";
                            alarmText.TruncatedText = "";
                            alarmHelp.Visible = false;
                        }
                        else
                        {
                            // Any state that matched none of the lookups above is shown as it
                            // stands, with no alarm.
                            alarmText.TruncatedText = "";
                            stateText.TruncatedText = state;
                            alarmHelp.Visible = false;
                        }

                        // The pressure is supplied in psi and converted to the user's chosen units
                        // by the global helper.
                        pressureBox.Text = Globals.LocalizePressure(statusNode["SamplePressurePsi"].InnerText);
                        // Like the other temperatures, the ambient reading is shown as sent.
                        ambientTempBox.Text = statusNode["AmbientTemperatureDegC"].InnerText;

                        // The valve label shows the instrument's valve state text directly.
                        injectorValve.TruncatedText = statusNode["InjectionValveState"].InnerText;

                        // The counter control refreshes itself through its remote.
                        injectionCount.UpdateControl();

                        // label2 shows SampleLocation as the status reports it.
                        label2.TruncatedText = statusNode["SampleLocation"].InnerText;

                        // The trapping flag is only written when the system is nano and the trap
                        // valve is reported as present. Otherwise the last value stored there is
                        // left as it is.
                        bool IsOptionalNano = SystemParameters.ToBool("IsNano") && statusNode["TrapValvePresent"].InnerText == "true";

                        if (IsOptionalNano)
                        {
                            // Only the exact text "On" counts as trapping. Any other text stores
                            // false.
                            bool isNanoTrap = statusNode["TrapValveState"].InnerText == "On";
                            // The result is stored in SystemParameters, not on this form.
                            SystemParameters.SetValue("IsTrapping", isNanoTrap);
                        }

                        // The selected module label is only managed when a switchbox exists. An
                        // empty or Unknown selection hides the label.
                        if (_HasSwitchbox)
                        {
                            string currColumnModule = statusNode["ColumnModuleSelection"].InnerText;
                            // Example: an empty selection, or one equal to the localized Unknown
                            // module text, hides the label. Any other value is shown through the
                            // Parenthesis format string with the selection as its argument.
                            if (!string.IsNullOrEmpty(currColumnModule) && currColumnModule != Resources.GetICSEnumeration("tColumnModuleType", "UnknownColModule_0"))
                            {
                                columnModuleSelected.Visible = true;
                                columnModuleSelected.Text = string.Format(Resources.GetString("Parenthesis"), currColumnModule);
                            }
                            else
                                columnModuleSelected.Visible = false;
                        }
                    }
                }
                else
                    SetLeds(this, null, powerLed, statusLed);
            }
            catch (Exception eh)
            {
                // The exception is logged and handled here, so it does not reach the code that
                // raised the event.
                TraceLog.WriteException(eh);
            }
        }

        /// <summary>
        /// This runs on the realtime thread. It only fetches data; all control updates happen in
        /// the display handler.
        /// </summary>
        private void realtimeThread_RealTimeThreadEvent(out object statusObject)
        {
            // Assigning null first means the out value is set even if the fetch throws. The
            // display handler then sees null and turns the LEDs off.
            statusObject = null;

            try
            {
                // The status is fetched by instrument ID through the global instrument table, not
                // through iRemoteSM.
                statusObject = InstrumentGlobals<IRemoteSM>.StatusXml(instrumentID);

                // This check runs on every poll. It only acts when the server passes the 1.71
                // check and the remote supports IRemoteSM3.
                if (SMGlobals.IsServer171(true, iRemoteSM.Name))
                {
                    if (iRemoteSM3 != null)
                    {
                        // The restart sequence waits 4 s and clears the server-side configuration
                        // flags, then starts a new instance with Application.Restart and kills the
                        // current process outright. Dispose and other shutdown code do not run,
                        // and the statement that resets the flag runs before the kill.
                        if (applicationRestartRequired)
                        {
                            Thread.Sleep(4000);
                            iRemoteSM3.ResetConfigurationHasBeenDeterminedBools();
                            Application.Restart();
                            applicationRestartRequired = false;
                            Process.GetCurrentProcess().Kill();
                        }
                    }
                }
            }
            catch (Exception eh)
            {
                // Only logged. If the fetch succeeded but the restart check threw, the fetched
                // status is still passed on.
                TraceLog.WriteException(eh);
            }
        }

        /// <summary>
        /// This only opens when the instrument is online and the compatibility layer reports a
        /// sample heater/cooler. Otherwise a click does nothing.
        /// </summary>
        private void SetSampleTemperature(object sender, EventArgs e)
        {
            // Uses the remote's live online flag, not the Offline property that polling sets.
            if (iRemoteSM.IsOnLine && SMGlobals.Compat(iRemoteSM.Name).HasSampleHeaterCooler)
            {
                // The dialog comes from the form manager and carries this module's help file.
                ParameterForm sampleTemperatureTextForm = CoreSMFormManager.GetSampleTemperatureForm(helpFile);
                
                // The dialog starts from the box text, which can be the Off text.
                sampleTemperatureTextForm.Setting = sampleBox.Text;
                if (sampleTemperatureTextForm.ShowDialog() == DialogResult.OK)
                {
                    // A value of 0 is sent as the Off text, so zero switches the heater off rather
                    // than asking for 0 degrees.
                    if (sampleTemperatureTextForm.SettingValue == 0)
                        sampleTemperatureTextForm.Setting = ConsoleTextBox.OffText;
                    // SetTemperature always takes both setpoints. The column setpoint is resent
                    // from its current box text so that it stays unchanged, including when that
                    // text is the Off text.
                    iRemoteSM.SetTemperature(columnBox.Text, sampleTemperatureTextForm.Setting);
                }
            }
        }

        private void SetColumnTemperature(object sender, EventArgs e)
        {
            // Uses the live heater flag from the remote, while the visibility of the column
            // controls uses the flag cached at construction.
            if (iRemoteSM.IsOnLine && iRemoteSM.HasColumnHeater)
            {
                // Column dialog, from the same form manager as the sample dialog.
                ParameterForm columnTemperatureTextForm = CoreSMFormManager.GetColumnTemperatureForm(helpFile);

                // The dialog limits come from the instrument, so the allowed range follows the
                // fitted heater.
                columnTemperatureTextForm.Minimum = iRemoteSM.MinColumnHeaterTemp;
                columnTemperatureTextForm.Maximum = iRemoteSM.MaxColumnHeaterTemp;
                // Seeded from the current box text, like the sample dialog.
                columnTemperatureTextForm.Setting = columnBox.Text;

                if (columnTemperatureTextForm.ShowDialog() == DialogResult.OK)
                {
                    // A zero setting becomes the Off text here too, which switches the column
                    // heater off.
                    if (columnTemperatureTextForm.SettingValue == 0)
                        columnTemperatureTextForm.Setting = ConsoleTextBox.OffText;
                    // The sample setpoint is resent unchanged from its box text, in the same way
                    // as for a sample temperature change.
                    iRemoteSM.SetTemperature(columnTemperatureTextForm.Setting, sampleBox.Text);
                }
            }
        }


        /// <summary>
        /// Items whose Update handlers are attached are re-enabled or hidden each time their menu
        /// opens. Items without an Update handler are always enabled.
        /// </summary>
        public override MenuControl AddMenu(Form f)
        {
            // MENU : Control
            MenuControl theMenu = Globals.CreateMenu();
            // The top-level menus come in this order: Control, Configure, Maintenance,
            // Troubleshoot, then whatever Globals.AddHelpMenu adds.
            MenuCommand controlMenu = new MenuCommand(Resources.GetString("SMTopForm_MenuControl"));
            theMenu.MenuCommands.Add(controlMenu);

            MenuCommand pricmd, rsetcmd, wshcmd;
            // The "-" entry is a separator that keeps Reset apart from Prime and Wash Needle.
            controlMenu.MenuCommands.AddRange(new MenuCommand[] {
                pricmd = new MenuCommand(Resources.GetString("SMDI_MenuPrime")),
                wshcmd = new MenuCommand(Resources.GetString("SM_WashNeedle")),
                new MenuCommand("-"),
                rsetcmd = new MenuCommand(Resources.GetString("SM_ResetSM"))});
            pricmd.Click += new EventHandler(this.controlPrime_Click);
            wshcmd.Click += new EventHandler(this.controlWashNeedle_Click);
            rsetcmd.Click += new EventHandler(this.controlReset_Click);
            // Prime and Wash Needle are enabled only while the remote reports the instrument
            // available.
            pricmd.Update += new EventHandler(this.MenuItemAvailable);
            wshcmd.Update += new EventHandler(this.MenuItemAvailable);
            // Reset is enabled whenever the instrument is not held exclusively, even if it is not
            // otherwise available.
            rsetcmd.Update += new EventHandler(this.MenuItemNotExclusive);

            // MENU : Config
            MenuCommand configMenu = new MenuCommand(Resources.GetString("SMTopForm_MenuConfigure"));
            theMenu.MenuCommands.Add(configMenu);

            MenuCommand preheaterCmd, columnModuleCmd;
            MenuCommand syscmd;

            // Volumes is always present. Only its Update handler can disable it.
            configMenu.MenuCommands.Add(syscmd =
                new MenuCommand(Resources.GetString("SMTopForm_MenuVolumes")));

            if (_HasSwitchbox)
            {
                configMenu.MenuCommands.Add(columnModuleCmd =
                    new MenuCommand(Resources.GetString("SMTopForm_MenuColumnModule"), new EventHandler(columnModule_Click)));
                // Added only when a switchbox is present, then gated by availability like most
                // Configure items.
                columnModuleCmd.Update += new EventHandler(MenuItemAvailable);
            }

            // The preheater item needs a column heater and is left out for the CM2D column module
            // type.
            if (_HasColumnHeater && (_ColumnModuleType != Remote.ServerLibEnum.ColumnModuleType.CM2D))
            {
                configMenu.MenuCommands.Add(preheaterCmd =
                    new MenuCommand(Resources.GetString("SMTopForm_MenuPreheater"), new EventHandler(preheater_Click)));
                preheaterCmd.Update += new EventHandler(MenuItemAvailable);
            }
            
            // Plate setup and numeric referencing are only offered when the data system is not the
            // built-in one.
            if (Globals.IsNonTalrelorDataSystem)
            {
                configMenu.MenuCommands.Add(
                    new MenuCommand(Resources.GetString("SMTopForm_MenuPlateSetup"), new EventHandler(configPlates_Click)));
                configMenu.MenuCommands.Add(
                    new MenuCommand(Resources.GetString("SMTopForm_MenuNumericReferencing"), new EventHandler(configNumericReferencing_Click)));
            }
            

            MenuCommand sampleOrganizerMenu;
            // Opens the organizer configuration through configOptions_Click. Its handlers are
            // attached further down.
            configMenu.MenuCommands.Add(sampleOrganizerMenu = new MenuCommand(Resources.GetString("SMTopForm_MenuSampleOrganizer")));

            
            // Preferences has no Update handler and stays enabled. preferences_Click does nothing
            // without a remote.
            configMenu.MenuCommands.Add(
                new MenuCommand(Resources.GetString("SMTopForm_MenuPreferences"), new EventHandler(preferences_Click)));

            configMenu.MenuCommands.Add(new MenuCommand("-"));

            MenuCommand asInfoCmd;
            // Module information gets only a Click handler below, so it is offered even offline.
            configMenu.MenuCommands.Add(asInfoCmd = new MenuCommand(Resources.GetString("SMTopForm_MenuModuleInfo")));
            // This check and the one on the Troubleshoot menu decide whether a form passed in gets
            // plot items. For this form's own call, f is always this form, so the items are always
            // added.
            if (f is SampleManagerDITopForm)
            {
                configMenu.MenuCommands.Add(new MenuCommand(Resources.GetString("SMTopForm_MenuPlotProperties"), new EventHandler(configPlotProperties_Click)));
            }

            syscmd.Click += new EventHandler(this.volumes_Click);
            syscmd.Update += new EventHandler(this.MenuItemAvailable);
            asInfoCmd.Click += new EventHandler(this.OnMenuItemClickedASInfo);
            sampleOrganizerMenu.Update += new EventHandler(this.MenuItemAvailable);
            sampleOrganizerMenu.Click += new EventHandler(this.configOptions_Click);


            // MENU : Maintenance
            MenuCommand maintainDisableMotors, maintainParkInjectValve, maintainResetInjCounter, maintainAddLog, maintainSummaryMenu;
            MenuCommand maintainMenu = new MenuCommand(Resources.GetString("SMTopForm_MenuMaintain"));
            theMenu.MenuCommands.Add(maintainMenu);
            
            MenuCommand menuMaintainCalSeal = new MenuCommand(Resources.GetString("SMDITopForm_MenuCharacterizeNeedleSeal"));
            maintainMenu.MenuCommands.Add(menuMaintainCalSeal);

            // Replace Components needs availability only.
            MenuCommand maintReplaceCompCmd = new MenuCommand(Resources.GetString("SMTopForm_MenuReplaceComponents"));
            maintainMenu.MenuCommands.Add(maintReplaceCompCmd);

            MenuCommand maintainCalNeedleZCmd;
            maintainMenu.MenuCommands.Add(maintainCalNeedleZCmd = new MenuCommand(Resources.GetString("SMTopForm_MenuCalibrateZ")));

            MenuCommand maintainCalTrayCmd;
            maintainMenu.MenuCommands.Add(maintainCalTrayCmd = new MenuCommand(Resources.GetString("SMTopForm_MenuCalTray")));

            MenuCommand maintainTeachNeedleCmd;
            maintainMenu.MenuCommands.Add(maintainTeachNeedleCmd = new MenuCommand(Resources.GetString("MenuTeachNeedle_Rotary")));
            // Several maintenance items attach more than one Update handler. Each handler sets its
            // own property, Enabled or Visible, so a service-only item is hidden outside service
            // mode and disabled when the instrument is unavailable.
            maintainTeachNeedleCmd.Update += new EventHandler(this.MenuItemOnlineOfflineServiceOnly);

            MenuCommand maintainSealReadinessTestCmd;
            maintainMenu.MenuCommands.Add(maintainSealReadinessTestCmd = new MenuCommand(Resources.GetString("SMTopForm_MenuSealReadinessTest")));

            MenuCommand leakTestCmd;
            maintainMenu.MenuCommands.Add(leakTestCmd = new MenuCommand(Resources.GetString("SMTopForm_MenuLeakTest")));
            // The rest of the menu is a separator, the two toggles, another separator, then reset
            // counter, add log entry and the summary.
            maintainMenu.MenuCommands.AddRange(new MenuCommand[] {  new MenuCommand("-"),
            maintainDisableMotors = new MenuCommand(Resources.GetString("SMTopForm_MenuDisableMotors")),
            maintainParkInjectValve = new MenuCommand(Resources.GetString("SMDITopForm_MenuParkNeedleInjValve")),
                new MenuCommand("-"),
            maintainResetInjCounter = new MenuCommand(Resources.GetString("SMTopForm_MenuResetInjCount")),
            maintainAddLog = new MenuCommand(Resources.GetString("SMTopForm_MenuCreateLogEntry")),
            maintainSummaryMenu = new MenuCommand(Resources.GetString("SMTopForm_MaintenanceSummary"))});

            menuMaintainCalSeal.Update += new EventHandler(MenuItemAvailable);
            maintReplaceCompCmd.Update += new EventHandler(this.MenuItemAvailable);
            maintReplaceCompCmd.Click += new EventHandler(this.maintainReplaceComponents_Click);
            maintainCalNeedleZCmd.Click += new EventHandler(maintainCalNeedleZ_Click);
            maintainCalNeedleZCmd.Update += new EventHandler(this.MenuItemAvailable);
            maintainCalTrayCmd.Click += new EventHandler(maintainCalTray_Click);
            maintainCalTrayCmd.Update += new EventHandler(this.MenuItemAvailable);
            // With both handlers, Calibrate Tray is hidden outside service mode and disabled when
            // the instrument is unavailable.
            maintainCalTrayCmd.Update += new EventHandler(this.MenuItemOnlineOfflineServiceOnly);
            maintainTeachNeedleCmd.Click += new EventHandler(maintainTeachNeedle_Click);
            // With the handler added earlier, Teach Needle is also service-only as well as gated
            // by availability.
            maintainTeachNeedleCmd.Update += new EventHandler(this.MenuItemAvailable);
            maintainSealReadinessTestCmd.Click += new EventHandler(maintainSealReadiness_Click);
            maintainSealReadinessTestCmd.Update += new EventHandler(this.MenuItemAvailable);
            // MenuItemAvailable is attached to this item twice, so it runs twice on each update.
            // The result is the same either way.
            menuMaintainCalSeal.Update += new EventHandler(this.MenuItemAvailable);
            menuMaintainCalSeal.Click += new EventHandler(this.maintainCalSeal_Click);
            maintainDisableMotors.Update += new EventHandler(this.MenuItemAvailable);
            // Each toggle first gets availability, then its own Update handler, which sets the
            // check mark from the last poll.
            maintainDisableMotors.Update += new EventHandler(this.maintainDisableMotors_Update);
            maintainParkInjectValve.Update += new EventHandler(this.MenuItemAvailable);
            maintainParkInjectValve.Update += new EventHandler(this.maintainParkInjectValve_Update);
            maintainDisableMotors.Click += new EventHandler(this.maintainDisableMotors_Click);
            maintainParkInjectValve.Click += new EventHandler(this.maintainParkInjectValve_Click);
            leakTestCmd.Update += new EventHandler(this.MenuItemAvailable);
            // Leak Test is gated by availability only.
            leakTestCmd.Click += new EventHandler(this.maintainSyringeLeakTest_Click);
            // Resetting the injection counter only needs the instrument to be online, not fully
            // available.
            maintainResetInjCounter.Update += new EventHandler(this.MenuItemOnlineOffline);
            maintainResetInjCounter.Click += new EventHandler(this.maintainresetInjectCounter_Click);
            // Add Log Entry and the summary have no Update handler, so they work offline.
            maintainAddLog.Click += new EventHandler(this.maintainAddLog_Click);
            maintainSummaryMenu.Click += new EventHandler(this.maintenanceSummary_Click);

            // MENU : Troubleshoot
            MenuCommand maintainFunctMenu = new MenuCommand(Resources.GetString("SMTopForm_MenuTroubleshoot"));
            // These three troubleshoot items are created whether or not they are added to the
            // menu.
            MenuCommand maintainResetNVRam = new MenuCommand(Resources.GetString("Menu_ResetNVRam"), new EventHandler(troubleshootResetNVRam_Click));
            MenuCommand maintainHeaterCoolerCheck = new MenuCommand(Resources.GetString("SMTopForm_HeaterCoolerUserCheck"), new EventHandler(this.troubleshootHeaterCoolerUserCheck_Click));
            MenuCommand maintainHeaterCoolerDiagTest = new MenuCommand(Resources.GetString("SMTopForm_HeaterCoolerServDiagTest"), new EventHandler(this.troubleshootHeaterCoolerServDiagTest_Click));

            theMenu.MenuCommands.Add(maintainFunctMenu);
            // For any other form, only the service items are added here, and the Update handlers
            // below still attach to the unused commands.
            if (f is SampleManagerDITopForm)
            {
                maintainFunctMenu.MenuCommands.AddRange(new MenuCommand[] {
            maintainHeaterCoolerCheck,
            maintainHeaterCoolerDiagTest,
            maintainResetNVRam,
                    new MenuCommand("-"),
            new MenuCommand(Resources.GetString("SMTopForm_SavePlotFile"), new EventHandler(this.OnMenuClickSaveAs)),
                    new MenuCommand(Resources.GetString("SMTopForm_PrintPlot"), new EventHandler(this.print_Click)),
                    new MenuCommand("-")});
            }

            // The heater/cooler check needs both availability and a server that passes the 1.60
            // check.
            maintainHeaterCoolerCheck.Update += new EventHandler(this.MenuItemSupportedServer160);
            // The diagnostic test is service-only and also needs availability and a server that
            // passes the 1.60 check.
            maintainHeaterCoolerDiagTest.Update += new EventHandler(MenuItemOnlineOfflineServiceOnly);
            maintainHeaterCoolerDiagTest.Update += new EventHandler(this.MenuItemSupportedServer160);

            // Reset NVRam is service-only and gated by availability.
            maintainResetNVRam.Update += new EventHandler(this.MenuItemOnlineOfflineServiceOnly);
            maintainResetNVRam.Update += new EventHandler(this.MenuItemAvailable);

            // The service items are appended after this form's own troubleshoot entries.
            Globals.AddServiceMenuItems(maintainFunctMenu);
            Globals.AddHelpMenu(theMenu);

            // The menu is added to the form passed in and also returned. Construction stores it as
            // topMenu.
            f.Controls.Add(theMenu);
            return theMenu;
        }

        /// <summary>
        /// The summary only appears if the form manager for this instrument type implements
        /// IMaintenanceReport. Otherwise the click does nothing.
        /// </summary>
        private void maintenanceSummary_Click(object sender, EventArgs e)
        {
            string detailXml = string.Empty;
            
            // call summary form
            IMaintenanceReport sampleManagerFormManager = Globals.GetFormManager(Identity.Info().InstrumentType) as IMaintenanceReport;

            if (sampleManagerFormManager != null)
            {
                // The dialog shows the manager's DetailXml under a caption that names this
                // instrument.
                SummaryForm summaryForm = new SummaryForm();
                summaryForm.SetInstrumentCaption(iRemoteSM.Name);
                summaryForm.SetData(sampleManagerFormManager.DetailXml);
                summaryForm.ShowDialog();
            }
        }

        //-- Configuration ------------------
        private void configPlates_Click(object sender, EventArgs e)
        {
            // The dialog works through the remote. Its result is not checked here.
            PlateSetup platesForm = new PlateSetup(iRemoteSM);
            platesForm.ShowDialog(); 
        }

        private void configNumericReferencing_Click(object sender, EventArgs e)
        {
            NumericReferencing nrForm = new NumericReferencing(iRemoteSM);
            nrForm.ShowDialog();
        }

        /// <summary>
        /// The form starts with all three options on. Values from the configuration XML replace
        /// these defaults, and auto defrost is only read from firmware 1.71 or later, when the
        /// element exists.
        /// </summary>
        private void preferences_Click(object sender, EventArgs e)
        {
            if (iRemoteSM != null)
            {
                SMPreferencesExtension prefForm = new SMPreferencesExtension(iRemoteSM);
                prefForm.WarnOnMissingVial = true;
                prefForm.TurnLightOn = true;
                prefForm.EnableAutoDefrost = true;
                
                // A failure anywhere in reading the configuration or sending the choices ends in
                // the catch. Any setting sent before the failure stays sent.
                try
                {
                    string autosampler = iRemoteSM.AutosamplerConfig;
                    if (!String.IsNullOrEmpty(autosampler))
                    {
                        XmlDocument oDoc = new XmlDocument();
                        oDoc.XmlResolver = null;
                        oDoc.LoadXml(autosampler);
                        // Convert.ToBoolean accepts "True" or "False" in any letter case. Any
                        // other text throws FormatException and ends in the catch below.
                        prefForm.WarnOnMissingVial = Convert.ToBoolean(oDoc.DocumentElement["WarnOnMissingVial"].InnerText);
                        // The ChamberLight element fills the TurnLightOn option.
                        prefForm.TurnLightOn = Convert.ToBoolean(oDoc.DocumentElement["ChamberLight"].InnerText);

                        // The configuration is fetched from the remote a second time to read the
                        // firmware version.
                        string config = iRemoteSM.AutosamplerConfig;
                        // Conditionalize the auto defrost setting based on the firmware version
                        double fwVersion = Globals.GetFirmwareVersion(config);
                        // Example: firmware 1.70 leaves auto defrost at its default of on, while
                        // 1.71 reads the stored value.
                        if (fwVersion >= AUTODEFROST_CHECK_MIN_FW_VERSION)
                        {
                            if (oDoc.DocumentElement["EnableAutoDefrost"] != null)
                                prefForm.EnableAutoDefrost = Convert.ToBoolean(oDoc.DocumentElement["EnableAutoDefrost"].InnerText);
                        }
                    }

                    // Cancel leaves the instrument untouched.
                    if (prefForm.ShowDialog() == DialogResult.OK)
                    {
                        // Sent first, so if a later interface cast fails, the missing-vial choice
                        // has still been applied.
                        iRemoteSM.WarnOnMissingVial(prefForm.WarnOnMissingVial);

                        ((IRemoteSMDI)iRemoteSM).TurnLightOn(prefForm.TurnLightOn);

                        // The auto defrost choice is only sent to servers that pass the 1.71
                        // check. Older ones never receive it, even if it was changed in the
                        // dialog.
                        if (SMGlobals.IsServer171(true, iRemoteSM.Name))
                        {
                            ((IRemoteSM2)iRemoteSM).EnableAutoDefrost(prefForm.EnableAutoDefrost);
                        }
                    }
                }
                catch (Exception eh)
                {
                    DallenorMessageBox.Show(1, Resources.GetString("SMDIPreferencesForm_LoadWindowErrorMessage"), Resources.GetString("SMDIPreferencesForm_LoadWindowErrorCaption"), MessageBoxButtons.OK, DallenorMessageBox.MessageType.Error);
                    // Only the exception message is logged, not the stack trace.
                    TraceLog.WriteException(string.Format("Loading configuration exception: {0}", eh.Message));
                }
            }
        }
        //-----------------------------------
        public ConsoleToolBar AddToolbar(Form f)
        {
            // A form of this class gets the plot buttons. Any other form gets only Stop and Home,
            // although delegates are still set for all five buttons.
            ConsoleToolBar ftb = null;

            // The check is on the form passed in, not necessarily this one.
            if (f is SampleManagerDITopForm)
            {
                // The buttons appear in this order, and Divider entries separate the groups.
                ftb = new ConsoleToolBar(Size,
                    new ConsoleToolBar.ToolButton[] {
                    ConsoleToolBar.ToolButton.Labeled,
                    ConsoleToolBar.ToolButton.Divider,
                    ConsoleToolBar.ToolButton.Home,
                    ConsoleToolBar.ToolButton.Divider,
                    ConsoleToolBar.ToolButton.AutoUpdate,
                    ConsoleToolBar.ToolButton.FullView,
                    ConsoleToolBar.ToolButton.ZoomOut });
            }
            else
            {
                ftb = new ConsoleToolBar(Size,
                    new ConsoleToolBar.ToolButton[] {
                    ConsoleToolBar.ToolButton.Labeled,
                    ConsoleToolBar.ToolButton.Divider,
                    ConsoleToolBar.ToolButton.Home });
            }

            // The toolbar is given the form's full height and keeps the width it was constructed
            // with.
            ftb.Size = new Size(ftb.Width, Height);
            // The toolbar joins the controls of the form passed in.
            f.Controls.Add(ftb);

            // Stop and Home use global handlers, while AutoUpdate, FullView and ZoomOut act on
            // this form's plot.
            ftb.SetButtonDelegate(ConsoleToolBar.ToolButton.Labeled, new ConsoleToolBar.ToolButtonDelegate(Globals.StopFlow_click));
            ftb.SetButtonDelegate(ConsoleToolBar.ToolButton.Home, new ConsoleToolBar.ToolButtonDelegate(Globals.ReturnHome_Click));
            ftb.SetButtonDelegate(ConsoleToolBar.ToolButton.AutoUpdate, new ConsoleToolBar.ToolButtonDelegate(realtimeUpdate_Click));
            ftb.SetButtonDelegate(ConsoleToolBar.ToolButton.FullView, new ConsoleToolBar.ToolButtonDelegate(fullView_Click));
            ftb.SetButtonDelegate(ConsoleToolBar.ToolButton.ZoomOut, new ConsoleToolBar.ToolButtonDelegate(zoomOut_Click));

            // Construction stores the result in the toolbar field, which ToolBar returns.
            return ftb;
        }

        private void about_Click(object sender, EventArgs e)
        {
            AboutForm a = new AboutForm();
            a.ShowDialog();
        }

        protected void OnMenuService(object sender, System.EventArgs e)
        {
            ServicePassword sp = new ServicePassword();
            sp.ShowDialog();
        }

        //	Control Functions
        //********************
        private void controlPrime_Click(object sender, EventArgs e)
        {
            // Both values in the prime dialog are passed to the instrument only when the user
            // confirms and a remote exists.
            try
            {
                // Each click shows a new dialog.
                prime = new SMDIPrime();
                DialogResult ret = prime.ShowDialog();

                if (ret == DialogResult.OK)
                {
                    if (iRemoteSM != null)
                        ((IRemoteSMDI)iRemoteSM).PrimeAutosamplerDI(prime.SyringeCycles,prime.WashTime);
                }
            }
            catch (Exception eh)
            {
                // Errors from the dialog or from the call, including a failed cast to IRemoteSMDI,
                // are logged, and the click returns normally.
                TraceLog.WriteException(eh);
            }
        }

        private void controlWashNeedle_Click(object sender, EventArgs e)
        {
            try
            {
                SMDIWashNeedle washNeedle = new SMDIWashNeedle();
                if (washNeedle.ShowDialog() == DialogResult.OK)
                {
                    if (iRemoteSM != null)
                        ((IRemoteSMDI)iRemoteSM).WashNeedleDI(washNeedle.WashTime);
                }
            }
            catch (Exception eh)
            {
                TraceLog.WriteException(eh);
            }
        }

        private void maintainCalNeedleZ_Click(object sender, EventArgs e)
        {
            // The wizard runs modally with the remote, and its result is not checked.
            CoreSMCalNeedleZWizard calNeedleZWizard = new CoreSMCalNeedleZWizard(iRemoteSM);
            calNeedleZWizard.ShowDialog();
        }

        private void maintainReplaceComponents_Click(object sender, EventArgs e)
        {
            CoreSMReplaceComponentsWizard replaceComponentsDialog = new CoreSMReplaceComponentsWizard(iRemoteSM);
            replaceComponentsDialog.ShowDialog();
        }

        private void maintainCalTray_Click(object sender, EventArgs e)
        {
            SMCalTray calTray = new SMCalTray(iRemoteSM);
            calTray.ShowDialog();
        }

        private void maintainTeachNeedle_Click(object sender, EventArgs e)
        {
            SMTeachNeedle teachNeedle = new SMTeachNeedle(iRemoteSM);
            teachNeedle.ShowDialog();
        }

        private void maintainSealReadiness_Click(object sender, EventArgs e)
        {
            SMNeedleSealReadinessTest needleSealReadiness = new SMNeedleSealReadinessTest(iRemoteSM);
            needleSealReadiness.ShowDialog();
        }

        private void troubleshootTeachNeedle_Click(object sender, EventArgs e)
        {
            SMTeachNeedle teachNeedle = new SMTeachNeedle(iRemoteSM);
            teachNeedle.ShowDialog();
        }
        /// <summary>
        /// The channel is re-added to the plot before the reset, so that plotting continues for
        /// this autosampler.
        /// </summary>
        private void controlReset_Click(object sender, EventArgs e)
        {
            // The name is read before anything else, so the plot channel matches the remote's
            // current name.
            string autosamplerName = iRemoteSM.AutosamplerName;
            sampleManagerPlot.AddChannels(new string[] { autosamplerName });
            InitializeRemoting();
            // The reset is sent after the plot channel is re-added.
            iRemoteSM.ResetAutosampler();
        }

        private void calibrateSysVol_Click(object sender, EventArgs e)
        {
            SMSystemVolCal calFormSysVol = new SMSystemVolCal(iRemoteSM);
            calFormSysVol.ShowDialog();
        }

        //	Configure Volumes -- column volume, etc
        //	****************************************
        private void volumes_Click(object sender, EventArgs e)
        {
            // Volume configuration uses the DI-specific dialog with the remote.
            SMDIConfigVolumes volumeForm = new SMDIConfigVolumes(iRemoteSM);
            volumeForm.ShowDialog();
        }

        private void preheater_Click(object sender, EventArgs e)
        {
            // Reachable only when the preheater item was added at construction.
            SMConfigPreheater preheaterForm = new SMConfigPreheater(iRemoteSM);
            preheaterForm.ShowDialog();
        }
        
        private void columnModule_Click(object sender, EventArgs e)
        {
            // This dialog receives the form as well as the remote.
            SMConfigColumnModule switchboardForm = new SMConfigColumnModule(iRemoteSM, this);
            switchboardForm.ShowDialog();
        }


        /// <summary>
        /// An item using this handler is enabled only when the instrument is online and not held
        /// exclusively by another client.
        /// </summary>
        private void MenuItemConfig(object sender, EventArgs e)
        {
            ((MenuCommand)sender).Enabled = ((iRemoteSM.IsOnLine) && (!iRemoteSM.IsExclusive));
        }

        /// <summary>
        /// Reads the remote's IsAvailable each time the menu updates.
        /// </summary>
        private void MenuItemAvailable(object sender, EventArgs e)
        {
            ((MenuCommand)sender).Enabled = ((iRemoteSM.IsAvailable));
        }

        /// <summary>
        /// The &amp;&amp; operator short-circuits, so the 1.60 server check runs only when the
        /// instrument is available.
        /// </summary>
        private void MenuItemSupportedServer160(object sender, EventArgs e)
        {
            ((MenuCommand)sender).Enabled = (iRemoteSM.IsAvailable &&
                                             SMGlobals.IsServer160(true, iRemoteSM.Name));
        }

        /// <summary>
        /// Online alone is enough here. Exclusive access and availability are not checked.
        /// </summary>
        private void MenuItemOnlineOffline(object sender, EventArgs e)
        {
            ((MenuCommand)sender).Enabled = (iRemoteSM.IsOnLine);
        }

        /// <summary>
        /// This handler only changes visibility, to match service mode. Enabling is left to any
        /// other handler on the same item.
        /// </summary>
        private void MenuItemOnlineOfflineServiceOnly(object sender, EventArgs e)
        {
            ((MenuCommand)sender).Visible = Globals.isServiceMode;
        }

        private void LightsMenuItemOnlineOffline(object sender, EventArgs e)
        {
            ((MenuCommand)sender).Enabled = (iRemoteSM.IsOnLine);
        }

        /// <summary>
        /// Without a remote, the item is disabled.
        /// </summary>
        private void MenuItemNotExclusive(object sender, EventArgs e)
        {
            if (iRemoteSM != null)
                ((MenuCommand)sender).Enabled = (!iRemoteSM.IsExclusive);
            else
                ((MenuCommand)sender).Enabled = false;
        }

        //	Maintenance branch
        //	******************

        private void maintainCalSeal_Click(object sender, EventArgs e)
        {
            // Without a remote, no dialog opens.
            if (iRemoteSM != null)
            {
                SMDICalSeal calSeal = new SMDICalSeal(iRemoteSM);
                calSeal.ShowDialog();
            }
        }

        private void maintainChangeSampleSyringe_Click(object sender, System.EventArgs e)
        {
            if (iRemoteSM != null)
            {
                string msg1 = Resources.GetString("SMTopForm_ReplaceSampleSyringeWarning");
                if (DallenorMessageBox.Show(3, msg1, Resources.GetString("SMTopForm_Caption_ReplaceSampleSyringe"),
                    MessageBoxButtons.OKCancel, DallenorMessageBox.MessageType.Warning, helpFile, "/Maintaining_the_Sample_Manager_and_Organizer/replacing_the_sample_needle.htm") == DialogResult.OK)
                {
                    iRemoteSM.ChangeSampleSyringe();
                    SMReplaceHWReset smStats = new SMReplaceHWReset(Resources.GetString("SMTopForm_Caption_ReplaceSampleSyringe"), iRemoteSM, helpFile, "/Maintaining_the_Sample_Manager_and_Organizer/replacing_the_sample_syringe.htm", parentHelpFile);
                    smStats.ShowDialog();
                }

                // Each confirm box sets its own help page, so the form's default F1 topic is put
                // back afterwards whether the user confirmed or not.
                F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
            }
        }

        private void maintainChangeNeedle_Click(object sender, System.EventArgs e)
        {
            if (iRemoteSM != null)
            {
                string msg1 = Resources.GetString("SMTopForm_ChangeNeedleWarning") + Resources.GetString("SMTopForm_ChangeNeedleWarning2") + Resources.GetString("SMDITopForm_ChangeNeedleWarning3");
                if (DallenorMessageBox.Show(3, msg1, Resources.GetString("SMTopForm_Caption_ReplaceNeedle"),
                    MessageBoxButtons.OKCancel, DallenorMessageBox.MessageType.Warning, helpFile, "/Maintaining_the_Sample_Manager_and_Organizer/replacing_the_sample_needle.htm") == DialogResult.OK)
                {
                    iRemoteSM.ChangeNeedle();
                    SMReplaceHWReset smStats = new SMReplaceHWReset(Resources.GetString("SMTopForm_Caption_ReplaceNeedle"), iRemoteSM, helpFile, "/Maintaining_the_Sample_Manager_and_Organizer/replacing_the_sample_needle.htm", parentHelpFile);
                    smStats.ShowDialog();
                }

                F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
            }
        }

        private void maintainChangeSeal_Click(object sender, System.EventArgs e)
        {
            if (iRemoteSM != null)
            {
                string msg1 = Resources.GetString("SMTopForm_ChangeSealWarning") + Resources.GetString("SMTopForm_ChangeSealWarning2") + Resources.GetString("SMTopForm_ChangeSealWarning3");
                if (DallenorMessageBox.Show(3, msg1, Resources.GetString("SMTopForm_Caption_ReplaceSeal"),
                    MessageBoxButtons.OKCancel, DallenorMessageBox.MessageType.Warning, helpFile, "/Maintaining_the_Sample_Manager_and_Organizer/replacing_the_needle_seal.htm") == DialogResult.OK)
                {
                    // The seal change goes through the compatibility object rather than the remote
                    // directly.
                    SMGlobals.Compat(iRemoteSM.Name).ChangeSeal();
                    SMReplaceHWReset smStats = new SMReplaceHWReset(Resources.GetString("SMTopForm_Caption_ReplaceSeal"), iRemoteSM, helpFile, "/Maintaining_the_Sample_Manager_and_Organizer/replacing_the_needle_seal.htm", parentHelpFile);
                    smStats.ShowDialog();
                }

                F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
            }
        }

        private void maintainSampSyrStaticTest_Click(object sender, System.EventArgs e)
        {
            SMSampSyrStaticTest syrTest = new SMSampSyrStaticTest(iRemoteSM);
            syrTest.ShowDialog();
        }

        private void maintainSyringeLeakTest_Click(object sender, EventArgs e)
        {
            // The leak test wizard runs modally with the remote.
            CoreSMLeakTest leakTest = new CoreSMLeakTest(iRemoteSM);
            leakTest.ShowDialog();
        }

        private void maintainAddLog_Click(object sender, EventArgs e)
        {
            AddLogEntry entry = new AddLogEntry();
            // The log dialog opens with this instrument preselected.
            entry.SelectedInstrument = iRemoteSM.Name;
            entry.ShowDialog();
        }

        /// <summary>
        /// Debug scan XML takes priority over the instrument configuration. With neither one, an
        /// error box is shown instead of the dialog.
        /// </summary>
        private void configOptions_Click(object sender, System.EventArgs e)
        {
            string autosamplerData = iRemoteSM.AutosamplerConfig;
            string devEnvironData = Globals.DebugScanXml;
            // Either source is enough: any non-null debug XML, or a non-empty configuration
            // string.
            if (devEnvironData != null || (autosamplerData != null && autosamplerData.Length > 0))
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                string sampleOrganizerSerialNumber = "";
                string sampleOrganizerAddress = "";
                string serialNumber = "";
                // In the debug case, the sample manager serial comes from the remote rather than
                // from the XML.
                if (devEnvironData != null)
                {
                    xmldoc.LoadXml(devEnvironData);
                    serialNumber = iRemoteSM.SerialNumber;
                    // The organizer is only picked up from the debug XML when its entry exists and
                    // is marked enabled. Otherwise both organizer fields stay empty.
                    XmlNode smFTNNode = xmldoc.DocumentElement.SelectSingleNode("//Instrument[Name='DALLENOR Sample Organizer']");
                    if (smFTNNode != null && smFTNNode["Enabled"].InnerText == "true")
                    {
                        sampleOrganizerSerialNumber = smFTNNode["SerialNumber"].InnerText;
                        sampleOrganizerAddress = smFTNNode["Address"].InnerText;
                    }
                }
                else
                {
                    xmldoc.LoadXml(autosamplerData);
                    // Otherwise the serial comes from the configuration root, and the organizer ID
                    // is requested from the instrument.
                    serialNumber = xmldoc.DocumentElement["SerialNumber"].InnerText;
                    iRemoteSM.GetSampleOrganizerID(out sampleOrganizerSerialNumber, out sampleOrganizerAddress);
                }

                // The constructor receives the sample manager serial, while SerialNumber is then
                // set to the current organizer serial for editing.
                SMConfiguration smConfiguration = new SMConfiguration(serialNumber);
                smConfiguration.SerialNumber = sampleOrganizerSerialNumber;

                if (smConfiguration.ShowDialog() == DialogResult.OK)
                {
                    // The new organizer serial and IP address are stored on the instrument before
                    // the tree is updated and the log is written.
                    iRemoteSM.SetSampleOrganizerID(smConfiguration.SerialNumber, smConfiguration.IpAddress);
                    // After the new ID is stored, the navigator tree is updated to add or remove
                    // the organizer node.
                    ExposeSampleOrganizer();
                    // The log writer uses the context of the global remote system.
                    LogWriter.LogWriter logWriter = new LogWriter.LogWriter(Globals.Remote.RemoteSystem.GetContext());
                    
                    // When the organizer is swapped, a disconnect entry for the old serial is
                    // logged first and then a connect entry for the new one. An empty serial skips
                    // its entry.
                    if (sampleOrganizerSerialNumber.Length > 0)
                    {
                        // Example: changing organizer A to B logs a disconnect for A, then a
                        // connect for B. Keeping A logs both for A. Clearing the serial logs only
                        // the disconnect.
                        string connectString = Resources.GetString("SMTopForm_DisconnectSampleOrganizer");
                        logWriter.Alarm(Resources.GetString("SMTopForm_AlarmType_Information"), iRemoteSM.AutosamplerName,
                            String.Format(Resources.GetString("SMTopForm_Log_SampleOrganizer"), connectString, sampleOrganizerSerialNumber));
                    }
                    
                    // A new non-empty serial gets its connect entry.
                    if (smConfiguration.SerialNumber.Length > 0)
                    {
                        string connectString = Resources.GetString("SMTopForm_ConnectSampleOrganizer");
                        logWriter.Alarm(Resources.GetString("SMTopForm_AlarmType_Information"), iRemoteSM.AutosamplerName,
                            String.Format(Resources.GetString("SMTopForm_Log_SampleOrganizer"), connectString, smConfiguration.SerialNumber));
                    }
                }
            }
            else
                DallenorMessageBox.Show(Resources.GetString("SMTopForm_SMConfigReadError"), 
                    Resources.GetString("SM_Error"), MessageBoxButtons.OK, DallenorMessageBox.MessageType.Error, 
                        helpFile, "/Preparing_the_Sample_Organizer/configuring_the_sample_organizer.htm");

            // Runs on both branches, after either the dialog or the error box.
            F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
        }

        private void configPlotProperties_Click(object sender, System.EventArgs e)
        {
            // The help topic is switched only while the plot dialog is open, then put back.
            F1HelpFilter.SetHelpID(this, "", "/Planning_System_Maintenance/monitoring_data_with_real_time_plots.htm");
            // The plot itself handles the properties dialog.
            sampleManagerPlot.MenuClickPlotProperties(sender, e);
            // Restored here without the parent help file, unlike most other handlers.
            F1HelpFilter.SetHelpID(this, helpFile, helpKeyword);
        }
        
        //	Maintenance
        //	Disable Motors
        //	*************
        private void maintainDisableMotors_Click(object sender, EventArgs e)
        {
            if (iRemoteSM != null)
            {
                // The menu item toggles. When motor current is already disabled, a reset turns it
                // back on without asking. Otherwise the user is asked before the motors are
                // disabled.
                if (isSMMotorCurrentDisabled)
                {
                    // The reset is sent at once, with no prompt.
                    iRemoteSM.ResetAutosampler();
                }
                else
                {
                    if (DallenorMessageBox.Show(Resources.GetString("SMTopForm_DisableMotorsPrompt"), Resources.GetString("SMTopForm_Caption_DisableMotors"), MessageBoxButtons.YesNo, DallenorMessageBox.MessageType.Question, helpFile, "/Maintaining_the_Sample_Manager_and_Organizer/disabling_the_motors.htm") == DialogResult.Yes)
                    {
                        iRemoteSM.DisableMotors();
                    }

                    // The help topic is restored only on the prompt path, since the reset path
                    // changes no topic.
                    F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
                }
            }
        }

        //	Maintenance
        //	Park the needle and the Injector Valve
        //	*************
        private void maintainParkInjectValve_Click(object sender, EventArgs e)
        {
            // This is a toggle like Disable Motors: park through the wizard, or reset the
            // autosampler when it is already parked.
            if (!isSMParked)
            {
                // The park wizard gets its own F1 topic while it is open.
                F1HelpFilter.SetHelpID(this, SMGlobals.HelpFile, identityInfo.HelpKeyword("Park_Needle"));
                CoreSMParkNeedleAndInjectValve parkForm = new CoreSMParkNeedleAndInjectValve(iRemoteSM);
                parkForm.ShowDialog();

                F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
            }
            else
            {
                // When the instrument is already parked, the reset is sent straight away.
                iRemoteSM.ResetAutosampler();
            }
        }

        private void realtimeUpdate_Click(object sender, EventArgs e)
        {
            // Toggles only plot drawing. The button image follows on the next poll, and the next
            // activation turns updates back on.
            sampleManagerPlot.EnableUpdates = !(sampleManagerPlot.EnableUpdates);
        }

        private void fullView_Click(object sender, EventArgs e)
        {
            // Returns the plot to its full view.
            sampleManagerPlot.ResetFullView();
        }

        private void zoomOut_Click(object sender, EventArgs e)
        {
            // Undoes one zoom level on the plot.
            sampleManagerPlot.PopZoom();
        }

        private void print_Click(object sender, EventArgs e)
        {
            F1HelpFilter.SetHelpID(this, "", "/Planning_System_Maintenance/monitoring_data_with_real_time_plots.htm#PrintPlots");
            // Printed with the localized plot title as its heading.
            sampleManagerPlot.Print(Resources.GetString("SMTopForm_SMPlotsTitle"));
            F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
        }

        private void maintainresetInjectCounter_Click(object sender, EventArgs e)
        {
            if (iRemoteSM != null)
            {
                string msg = Resources.GetString("SMTopForm_ResetInjCountPrompt");
                if (DallenorMessageBox.Show(msg, Resources.GetString("SMTopForm_Caption_ResetInjCount"),
                    MessageBoxButtons.YesNo, DallenorMessageBox.MessageType.Question, helpFile, "/Preparing_the_Sample_Manager/configuring_the_sample_injections_maintenance_threshold.htm") == DialogResult.Yes)
                {
                    // Setting the count to 0 resets it. The counter display picks up the change on
                    // a later poll.
                    iRemoteSM.SetInjCnt(0);
                }

                // Restored whether the user answered Yes or No.
                F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
            }
        }

        private void sampleManagerPlot_ZoomChanged(object sender, System.EventArgs e)
        {
            // Both buttons are only enabled while there is at least one zoom level to undo.
            toolbar.EnableButton(ConsoleToolBar.ToolButton.FullView, sampleManagerPlot.ZoomDepth > 0);
            // Example: at depth 0 both buttons are disabled. After one zoom in, depth 1 enables
            // both.
            toolbar.EnableButton(ConsoleToolBar.ToolButton.ZoomOut, sampleManagerPlot.ZoomDepth > 0);
        }

        private void maintainDisableMotors_Update(object sender, EventArgs e)
        {
            // Attached only to the Disable Motors item, so sender is that MenuCommand.
            MenuCommand sender_Cmd = sender as MenuCommand;
            // The check mark reflects the last status poll, so it can lag a command by up to one
            // poll.
            sender_Cmd.Checked = (isSMMotorCurrentDisabled);
        }

        private void maintainParkInjectValve_Update(object sender, EventArgs e)
        {
            MenuCommand sender_Cmd = sender as MenuCommand;
            // The Park item's check mark follows isSMParked from the last poll.
            sender_Cmd.Checked = (isSMParked);
        }

        private void OnMenuClickSaveAs(object sender, System.EventArgs e)
        {
            F1HelpFilter.SetHelpID(this, "", "/Planning_System_Maintenance/monitoring_data_with_real_time_plots.htm#SavePlot");
            // The plot handles the save dialog itself.
            sampleManagerPlot.MenuClickSaveAs(sender, e);
            F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
        }

        private void troubleshootHeaterCoolerUserCheck_Click(object sender, EventArgs e)
        {
            SMHeaterCoolerUserCheck heaterCoolerUC = new SMHeaterCoolerUserCheck(iRemoteSM);
            heaterCoolerUC.ShowDialog();
        }

        private void troubleshootHeaterCoolerServDiagTest_Click(object sender, EventArgs e)
        {
            SMHeaterCoolerServDiagTest heaterCoolerSD = new SMHeaterCoolerServDiagTest(iRemoteSM);
            heaterCoolerSD.ShowDialog();
        }

        protected void troubleshootResetNVRam_Click(object sender, EventArgs e)
        {
            if (iRemoteSM != null)
            {
                string messageResetNVRam = Resources.GetString("ResetNVRam_Warning");
                // A two-button warning. Only Yes sends the reset.
                DialogResult result = DallenorMessageBox.Show(DallenorMessageBox.NUM_BUTTONS.TWO, messageResetNVRam,
                    Resources.GetString("ResetNVRam_Caption"), MessageBoxButtons.YesNo, DallenorMessageBox.MessageType.Warning);
                if (result == DialogResult.Yes)
                {
                    // After the reset, the user is told to cycle power, and nothing else on the
                    // form changes.
                    iRemoteSM.ResetNVRam();

                    string messageCyclePower = Resources.GetString("ResetNVRam_CyclePower");
                    DallenorMessageBox.Show(messageCyclePower, Resources.GetString("ResetNVRam_Caption"), MessageBoxButtons.OK, DallenorMessageBox.MessageType.Information);
                }
            }
        }

        /// <summary>
        /// Turns both LEDs off when there is no document. Otherwise the power LED follows the
        /// form's Offline flag and the run LED follows the root's LedState element.
        /// </summary>
        public override void SetLeds(ConsoleForm f, XmlDocument doc, ConsoleStatusLED power, ConsoleStatusLED run)
        {
            // Called with null when a poll brings no status object.
            if (doc == null)
            {
                // With no status, both LEDs show off regardless of the Offline flag.
                power.Mode = LED.Mode.Off;
                run.Mode = LED.Mode.Off;
            }
            else
            {
                // See what's going on
                XmlNode root = doc.DocumentElement;

                // power led
                power.Mode = f.Offline ? LED.Mode.Off : LED.Mode.On;


                // ready led
                run.Mode = statusLEDResource.StringToMode(root["LedState"].InnerText);
            }
        }

        /// <summary>
        /// Keeps the navigator tree and form manager list in step with whether the instrument
        /// reports an organizer. The node is removed when no organizer is reported, and inserted
        /// once, right after the sample manager node, when one is.
        /// </summary>
        private void ExposeSampleOrganizer()
        {
            // Filled only as the out argument below. Its text is not read further.
            string resultXml;
            // The command result decides whether an organizer is present. A null remote counts as
            // no organizer.
            bool isSampleOrganizer = iRemoteSM != null && iRemoteSM.DoCommand("<HasSampleOrganizer/>", out resultXml);
            // The global parent form has to implement IParentForm, or this cast throws.
            IParentForm parent = (IParentForm)Globals.theParentForm;
            // These two localized names form the last part of the navigator paths searched below.
            string instType = Resources.GetString("SM_SAMPMANDI");
            string sofName = Resources.GetString("SOName");
            string systemDesc = parent.SystemDesciption;

            XmlDocument doc = new XmlDocument();
            string acqComponentsFile = DallenorSettings.DallenorComponentsFile;
            // The components file is read from disk on every call.
            doc.Load(acqComponentsFile);
            // Points at the organizer client entry, whose fields describe how to build its form
            // manager.
            XmlNode fNode = doc.SelectSingleNode("/DallenorComponents/InstrumentConfig/ACQ-SAMPLEORGANIZERFTN/Client");
            // The components file must have this client entry with all five fields, or a null node
            // makes the following reads throw.
            int treeOrder = Convert.ToInt32(fNode["TreeOrder"].InnerText);
            string moduleName = fNode["Module"].InnerText;
            string versionNumber = fNode["Version"].InnerText;
            string publicKeyToken = fNode["PublicKeyToken"].InnerText;
            string managerClassName = fNode["FormManager"].InnerText;
            // The key joins the tree order with the instrument name, so each instrument has its
            // own entry in the form list.
            FormKey formKey = new FormKey(treeOrder, string.Format("ACQ-SAMPLEORGANIZERFTN@{0}", iRemoteSM.Name));
            // Becomes true when a node is removed, or whenever an insert is attempted, even if no
            // tree node ends up added.
            bool reLoadImage = false;

            TreeNodeCollection tnc;
            ConsoleTreeView navigatorTree = parent.NavigatorTree;
            SortedList instrumentFormList = parent.InstrumentFormList;
            // Example: a system described as S with organizer name O is looked up under the path
            // "S|O". tnc receives the collection the found node sits in.
            TreeNode searchNode = Globals.FindNode(navigatorTree.Nodes, string.Format("{0}|{1}", systemDesc, sofName), out tnc);
            if (!isSampleOrganizer)
            {
                if (searchNode != null)
                {
                    // remove SO treeview node
                    searchNode.Remove();
                    reLoadImage = true;

                    // remove the SO form manager from the instrument form list
                    instrumentFormList.Remove(formKey);
                }
            }
            else
            {
                // If the node already exists, nothing changes, so repeated calls never add a
                // second one.
                if (searchNode == null)
                {
                    // insert SO treeview node after the sample manager node
                    TreeNode tn_SM = Globals.FindNode(navigatorTree.Nodes, string.Format("{0}|{1}", systemDesc, instType), out tnc);
                    if (tn_SM != null)
                    {
                        // If the sample manager node is not in its collection, no tree node is
                        // added, but the form manager is still created and registered.
                        int idx = tnc.IndexOf(tn_SM);
                        if (idx >= 0)
                        {
                            string smDesc = Resources.GetString("SM_InteractiveDisplay");
                            TreeNode smDisplayNode = new TreeNode(smDesc);
                            smDisplayNode.Name = smDesc;
                            TreeNode[] childNodes = new TreeNode[] { smDisplayNode };
                            // The organizer node carries one child, the interactive display node,
                            // and both use their text as their Name.
                            TreeNode sofNode = new TreeNode(sofName, childNodes);
                            sofNode.Name = sofName;
                            // Example: with the sample manager node at index 2, the organizer node
                            // is inserted at index 3, just after it.
                            tnc.Insert(idx + 1, sofNode);
                        }

                        // add the SO form manager to the instrument form list
                        // the SO form manager is queried from its manager class assembly
                        Assembly theAssembly = null;
                        // A module named DALLENORConsole is taken from the running assembly. Any
                        // other module is loaded by its full strong name from the components file.
                        if (moduleName == "DALLENORConsole")
                            theAssembly = Assembly.GetExecutingAssembly();
                        else
                        {
                            // The assembly is requested by strong name with neutral culture, built
                            // from the Module, Version and PublicKeyToken fields.
                            theAssembly = Assembly.Load(string.Format("{0}, Version={1}, Culture=neutral, PublicKeyToken={2}",
                                moduleName, versionNumber, publicKeyToken));
                        }
                        // GetType returns null for a class name that is not in that assembly, and
                        // CreateInstance then throws. The name must be a full type name with a
                        // public parameterless constructor.
                        Type thetype = theAssembly.GetType(managerClassName);
                        object o = Activator.CreateInstance(thetype);
                        IFormManager sofManager = (IFormManager)o;
                        // The manager is initialized with the instrument name, the parent form,
                        // and the parent's ShowSystem and ShowPage handlers.
                        sofManager.Initialize(iRemoteSM.Name,
                            (Form)Globals.theParentForm,
                            new EventHandler(parent.ShowSystem),
                            new EventHandler(parent.ShowPage));
                        // The key is checked first, so an existing manager entry is never
                        // replaced.
                        if (!instrumentFormList.ContainsKey(formKey)) 
                            instrumentFormList[formKey] = o;
                        // Callbacks are registered even when the key was already present in the
                        // list.
                        sofManager.RegisterCallbacks(navigatorTree);
                    }
                    reLoadImage = true;
                }
            } // else !isSampleOrganizer

            // need to update system node images. 
            if (reLoadImage && Globals.theSystemForm != null)
            {
                // System node images are refreshed only when a system form exists.
                ISystemForm sform = (ISystemForm)Globals.theSystemForm;
                sform.UpdateSystemImage();
            }    
        }

        /// <summary>
        /// -1 means no alarm ID has been captured yet. IDs below 3000 open a page in this module's
        /// help file, and higher IDs open the parent help file's alarm page. The default F1 topic
        /// is restored after the help is shown.
        /// </summary>
        private void alarmHelp_Click(object sender, System.EventArgs e)
        {
            if (-1 == alarmID)
                return;
            string fileName;
            if (alarmID < 3000)
            {
                // Example: alarmID 42 opens HelpSubFileAlarmPage + "/Alarm_Help_42.htm" in
                // helpFile, while alarmID 3005 opens HelpFileAlarmPage + "/Alarm_Help_3005.htm"
                // with an empty help file name.
                fileName = identityInfo.HelpSubFileAlarmPage + "/Alarm_Help_" + System.Convert.ToString(alarmID) + ".htm";
                F1HelpFilter.SetHelpID(this, helpFile, fileName, parentHelpFile);
            }
            else
            {
                fileName = identityInfo.HelpFileAlarmPage + "/Alarm_Help_" + System.Convert.ToString(alarmID) + ".htm";
                F1HelpFilter.SetHelpID(this, "", fileName, parentHelpFile);
            }

            // Shows the topic that was just set.
            F1HelpFilter.ShowContextHelp();

            F1HelpFilter.SetHelpID(this, helpFile, helpKeyword, parentHelpFile);
        }

        /// <summary>
        /// Called on every poll with the cached heater flag, so visibility changes only if that
        /// flag changes. Hides or shows the setpoint box, the reading box, label23 and label30
        /// together.
        /// </summary>
        private void ShowColumnParameters(bool sw)
        {
            columnTempBox.Visible = sw;
            columnBox.Visible = sw;
            label23.Visible = sw;
            label30.Visible = sw;
        }

        /// <summary>
        /// Only the heater flag is read for every server. Switchbox and column module type are
        /// refined only for servers that pass the 1.71 check and implement IRemoteSM3; otherwise
        /// they keep their defaults, false and Unknown.
        /// </summary>
        private void UpdateColumnModuleConfiguration()
        {
            // Read once from the remote, during construction.
            _HasColumnHeater = iRemoteSM.HasColumnHeater;

            if (SMGlobals.IsServer171(true, iRemoteSM.Name))
            {
                if (iRemoteSM3 != null)
                {
                    _HasSwitchbox = iRemoteSM3.HasSwitchBox;
                    _ColumnModuleType = iRemoteSM3.ColumnModuleType;
                }
            }
        }

        /// <summary>
        /// Setting this makes the next poll on the realtime thread run the restart sequence.
        /// </summary>
        public void SetApplicationRestartRequired(bool sw)
        {
            // Passing false before the next poll clears the request, so no restart happens.
            this.applicationRestartRequired = sw;
        }
    }
}
