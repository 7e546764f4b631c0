/*
 * Hosts a COM-visible WinForms panel that shows a remote autosampler's column and sample
 * temperatures, state text, alarm help icon and status LED, and lets the user change setpoints or
 * run prime, wash, reset and help from a right-click menu. The constructor builds the child
 * controls, the popup menu and a RealtimeThread. SetConfig or ConnectToServer resolves the
 * iRemoteSM proxy, and only ConnectToServer sets EnableUpdates to true. The RealTimeThreadEvent
 * handler fetches the status XML string into its out parameter, and the DisplayStatusDataEvent
 * handler parses a status object as that XML to update labels, then pushes the shared isOffline
 * and Exclusive flags to every console child control. Setpoint dialogs always send both
 * temperatures together, taking the unchanged one from its displayed label.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Crownwood.DotNetMagic.Menus;
using System.Drawing.Imaging;
using Talrelor.DALLENOR.CommonForms;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The fixed GUID keeps the COM class identity the same across registrations, and AutoDispatch
    /// exposes the public members through a late-bound IDispatch interface, so script hosts can
    /// call ConnectToServer, UseLongName and the Show methods.
    /// </summary>
    [Guid("D1E3EC67-2767-49e3-A9C7-D51B59E8E83E")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class SMDIControlPanel : UserControl
    {
        private ConsoleLabel label14;
        private ConsoleLabel label16;
        private ConsoleLabel label23;
        /// <summary>
        /// Clickable column setpoint link. Its text is either the setpoint or
        /// ConsoleTextBox.OffText, and that text is resent as the column value whenever only the
        /// sample setpoint changes.
        /// </summary>
        private ConsoleLabel columnBox;
        private ConsoleLabel columnTempBox;
        /// <summary>
        /// Clickable sample setpoint link, used the same way as columnBox for the sample side of
        /// SetTemperature.
        /// </summary>
        private ConsoleLabel sampleBox;
        private ConsoleLabel sampleTempBox;
        private ConsoleLabel label37;
        internal ConsoleStatusLED statusLed;
        private ConsoleLabel consoleLabel1;
        private ConsoleLabel stateText;
        private string configID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTip1;
        private Microsoft.Samples.LocalizationFilter localizationFilter1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox alarmHelp;
        private System.Windows.Forms.Label columnModuleSelected;
        /// <summary>
        /// Designed positions, captured after InitializeComponent. They let the status handler move
        /// stateText left into the alarm icon's slot while the icon is hidden.
        /// </summary>
        private Point origStateTextLocation;
        private Point origAlarmHelpLocation;

        /// <summary>
        /// Holds the console arguments that ReconnectToServer reuses, and shows the inject-count
        /// warning passed to SetState.
        /// </summary>
        private CPConsoleButton cpConsoleButton1 = null;
        /// <summary>
        /// Null until SetConfig or ConnectToServer finds an instrument. Nearly every handler checks
        /// it before use.
        /// </summary>
        private IRemoteSM iRemoteSM = null;
        /// <summary>
        /// Null whenever the proxy does not implement IRemoteSM3. It is only used to read
        /// HasSwitchBox.
        /// </summary>
        private IRemoteSM3 iRemoteSM3 = null;
        private PopupMenu popup;
        private RealtimeThread realtimeThread;
        private ConsoleStatusLED statusLEDResource;
        private Bitmap maskBmp;
        private Region maskLEDRegion;
        /// <summary>
        /// Refreshed from the IsExclusive status element only while online, then copied to every
        /// IConsoleControl child on each status update.
        /// </summary>
        private bool Exclusive = false;
        private bool isOffline = false;
        private bool useLongName = false;
        private bool roundedCorners = false;
        private IdentityInfo identityInfo = Identity.Info();
        /// <summary>
        /// -1 means no alarm topic has been captured. Otherwise it holds the TypeValue of the last
        /// LedAlarm shown in the error state.
        /// </summary>
        private int alarmID = -1;
        private string helpKeyword = null;
        /// <summary>
        /// Set only by the realtime fetch on servers that pass IsServer171, and it gates the column
        /// module label.
        /// </summary>
        private bool _HasSwitchbox = false;
        /// <summary>
        /// Static, so every instance shares one value, and each constructor overwrites it from
        /// SMGlobals.HelpFile.
        /// </summary>
        private static string helpFile = null;

        /// <summary>
        /// Runs when the assembly is registered for COM, and hands the extra registry work for this
        /// type to ComHelper.
        /// </summary>
        [ComRegisterFunction()]
        public static void RegisterFunction(Type t)
        {
            ComHelper.RegisterSafeForScripting(t);
        }

        /// <summary>
        /// The unregistration counterpart, run when the assembly is unregistered for COM.
        /// </summary>
        [ComUnregisterFunction()]
        public static void UnregisterFunction(Type t)
        {
            ComHelper.UnregisterSafeForScripting(t);
        }

        /// <summary>
        /// constructor
        /// </summary>
        public SMDIControlPanel()
        {
            // Setup failures are written to the trace log and not rethrown, so construction
            // returns normally. Any field assigned after the failing step keeps its default.
            try
            {
                // Double-buffered user painting avoids flicker while every label is rewritten on
                // each status update.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
                helpFile = SMGlobals.HelpFile;
                helpKeyword = identityInfo.HelpKeyword("Setting_the_sample_temperature");

                statusLEDResource = new ConsoleStatusLED();

                Utilities.DemandLoad();

                // Load Resources
                Resources.Initialize(GetType().Assembly);
                // Resources and culture are prepared first, because the menu built below reads its
                // localized captions through Resources.GetString.
                DallenorResources.SetCulture();
                
                InitializeComponent();
                
                // Created after InitializeComponent with this panel as owner. Its ConsoleArgs
                // property later carries the connection arguments.
                cpConsoleButton1 = new CPConsoleButton(this, true);
                cpConsoleButton1.Location = new Point(206, 77);

                // Create context menu
                popup = new PopupMenu();
                
                // Locals are captured inside the array initializers so their Update events can be
                // wired after the menu is built.
                MenuCommand menuPrimeSM;
                MenuCommand menuWashNeedle;

                // The separator ends the instrument commands. The launch item, added only outside
                // the standalone console, and then Reset and Help follow it.
                popup.MenuCommands.AddRange(new MenuCommand[]
                { 
                    menuPrimeSM = new MenuCommand(Resources.GetString("SMDI_MenuPrime"), primeSMMenu_Click),
                    menuWashNeedle = new MenuCommand(Resources.GetString("SM_WashNeedle"), washNeedleMenu_Click),
                    new MenuCommand("-")      
                });

                // Check that are not running as standalone console
                if (!CPConsoleButton.IsStandaloneConsole)
                    popup.MenuCommands.Add(
                        new MenuCommand(Resources.GetString("Launch_DALLENOR_UPLC_Console"),
                        cpConsoleButton1.LaunchConsoleMenuEvent));

                MenuCommand menuResetSM;
                MenuCommand menuSMHelp;

                popup.MenuCommands.AddRange(new MenuCommand[] { 
                    menuResetSM = new MenuCommand(Resources.GetString("SM_ResetSM"), resetMenu_Click),
                    menuSMHelp = new MenuCommand(Resources.GetString("SMControlPanel_Help"), helpMenu_Click)});

                // Event Handlers
                menuPrimeSM.Update += new EventHandler(MenuItemAvailable);
                // Update events re-evaluate Enabled: Prime and Wash follow IsAvailable, and Reset
                // follows IsExclusive. Help has no handler, so nothing here changes its enabled
                // state.
                menuWashNeedle.Update += new EventHandler(MenuItemAvailable);
                menuResetSM.Update += new EventHandler(MenuItemNotExclusive);
                
                // In Vista and Win7 the LED gets a boarder. We must remove this boarder
                maskBmp = statusLEDResource.LEDBitmap(LED.Mode.Mask);
                // Builds a region from the LED mask bitmap keyed on black and clips statusLed's
                // window to it, so only the LED shape is drawn.
                maskLEDRegion = ConsoleStyles.GetRegion(maskBmp, Color.Black, true);
                statusLed.Region = maskLEDRegion;

                // Copied after InitializeComponent has applied the resource layout, so these are
                // the localized designed positions.
                origStateTextLocation = new Point(stateText.Location.X, stateText.Location.Y);
                origAlarmHelpLocation = new Point(alarmHelp.Location.X, alarmHelp.Location.Y);

                TraceLog.Initialize("DallenorConsoleLog.txt", true);
                // Create the thread to handle all realtime data from the server.
                realtimeThread = new RealtimeThread(this);
                // Handlers are attached before any connection exists. The display handler shows
                // the not-connected text for as long as iRemoteSM is null.
                realtimeThread.DisplayStatusDataEvent += new RealtimeThread.DisplayStatusDataHandler(realtimeThread_DisplayStatusDataEvent);
                realtimeThread.RealTimeThreadEvent += new RealtimeThread.RealTimeThreadHandler(realtimeThread_RealTimeThreadEvent);
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
            }
        }

        /// <summary>
        /// constructor 2
        /// </summary>
        /// <param name="id"></param>
        public SMDIControlPanel(string id)
            : this()
        {
            // Runs after the default constructor has finished building controls and the realtime
            // thread.
            SetConfig(id);
        }

        /// <summary>
        /// Updates are stopped and both realtime handlers detached before components are disposed,
        /// so no status callback writes to controls being torn down. The empty catch covers a
        /// realtimeThread left null by a failed constructor, so base.Dispose still runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                realtimeThread.EnableUpdates = false;

                realtimeThread.DisplayStatusDataEvent -= new RealtimeThread.DisplayStatusDataHandler(realtimeThread_DisplayStatusDataEvent);
                realtimeThread.RealTimeThreadEvent -= new RealtimeThread.RealTimeThreadHandler(realtimeThread_RealTimeThreadEvent);
            }
            catch (Exception)
            {
            }

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every child control, applies localized text and layout from the resource
        /// manager, and wires events. BeginInit/EndInit and SuspendLayout/ResumeLayout bracket the
        /// property setting so layout runs once. The labels, the LED and the panel itself send
        /// right-clicks to SM_MouseUp, but the two temperature readings, label2,
        /// columnModuleSelected and alarmHelp do not. Clicking columnBox opens the column dialog
        /// and clicking sampleBox opens the sample dialog. Readings use DecimalPlaces 1, and the
        /// static labels use -1.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMDIControlPanel));
            this.label14 = new ConsoleLabel();
            this.label16 = new ConsoleLabel();
            this.label23 = new ConsoleLabel();
            this.columnBox = new ConsoleLabel();
            this.columnTempBox = new ConsoleLabel();
            this.sampleBox = new ConsoleLabel();
            this.sampleTempBox = new ConsoleLabel();
            this.label37 = new ConsoleLabel();
            this.statusLed = new ConsoleStatusLED();
            this.consoleLabel1 = new ConsoleLabel();
            this.stateText = new ConsoleLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.localizationFilter1 = new Microsoft.Samples.LocalizationFilter();
            this.alarmHelp = new System.Windows.Forms.PictureBox();
            this.columnModuleSelected = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.label14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label23)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTempBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleTempBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label37)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusLed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stateText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alarmHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // label14
            // 
            this.label14.BackColor = Color.FromArgb(226, 234, 243);
            this.label14.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.label14.ConsoleFontStyle = FontStyleType.Label;
            this.label14.DecimalPlaces = -1;
            this.label14.Exclusive = false;
            this.label14.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.label14.ForeColor = Color.FromArgb(80, 95, 110);
            this.label14.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            this.label14.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.label14.Offline = false;
            this.label14.TabIndex = 127;
            this.label14.TextAlign = ContentAlignment.MiddleLeft;
            this.label14.WordWrap = false;
            this.label14.MouseUp += new MouseEventHandler(this.SM_MouseUp);
            // 
            // label16
            // 
            this.label16.BackColor = Color.FromArgb(226, 234, 243);
            this.label16.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.label16.ConsoleFontStyle = FontStyleType.Label;
            this.label16.DecimalPlaces = -1;
            this.label16.Exclusive = false;
            this.label16.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.label16.ForeColor = Color.FromArgb(80, 95, 110);
            this.label16.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            this.label16.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.label16.Offline = false;
            this.label16.TabIndex = 126;
            this.label16.TextAlign = ContentAlignment.MiddleLeft;
            this.label16.WordWrap = false;
            this.label16.MouseUp += new MouseEventHandler(this.SM_MouseUp);
            // 
            // label23
            // 
            this.label23.BackColor = Color.FromArgb(226, 234, 243);
            this.label23.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.label23.ConsoleFontStyle = FontStyleType.Label;
            this.label23.DecimalPlaces = -1;
            this.label23.Exclusive = false;
            this.label23.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.label23.ForeColor = Color.FromArgb(80, 95, 110);
            this.label23.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            this.label23.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.label23.Offline = false;
            this.label23.TabIndex = 121;
            this.label23.TextAlign = ContentAlignment.TopRight;
            this.label23.WordWrap = false;
            this.label23.MouseUp += new MouseEventHandler(this.SM_MouseUp);
            // 
            // columnBox
            // 
            this.columnBox.BackColor = Color.FromArgb(226, 234, 243);
            this.columnBox.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.columnBox.ConsoleFontStyle = FontStyleType.Hyperlink;
            this.columnBox.Cursor = Cursors.Hand;
            this.columnBox.DecimalPlaces = -1;
            this.columnBox.Exclusive = false;
            this.columnBox.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Underline);
            this.columnBox.ForeColor = Color.Blue;
            this.columnBox.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.columnBox, "columnBox");
            this.columnBox.Name = "columnBox";
            this.columnBox.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.columnBox.Offline = false;
            this.columnBox.TabIndex = 123;
            this.columnBox.TextAlign = ContentAlignment.TopRight;
            this.columnBox.WordWrap = false;
            this.columnBox.Click += new EventHandler(this.columnTempBox_Click);
            this.columnBox.MouseUp += new MouseEventHandler(this.SM_MouseUp);
            // 
            // columnTempBox
            // 
            this.columnTempBox.BackColor = Color.FromArgb(226, 234, 243);
            this.columnTempBox.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.columnTempBox.ConsoleFontStyle = FontStyleType.Value;
            this.columnTempBox.Cursor = Cursors.Arrow;
            this.columnTempBox.DecimalPlaces = 1;
            this.columnTempBox.Exclusive = false;
            this.columnTempBox.Font = new Font("Trebuchet MS", 8.25F);
            this.columnTempBox.ForeColor = Color.Navy;
            this.columnTempBox.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.columnTempBox, "columnTempBox");
            this.columnTempBox.Name = "columnTempBox";
            this.columnTempBox.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.columnTempBox.Offline = false;
            this.columnTempBox.TabIndex = 125;
            this.columnTempBox.TextAlign = ContentAlignment.TopRight;
            this.columnTempBox.WordWrap = false;
            // 
            // sampleBox
            // 
            this.sampleBox.BackColor = Color.FromArgb(226, 234, 243);
            this.sampleBox.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.sampleBox.ConsoleFontStyle = FontStyleType.Hyperlink;
            this.sampleBox.Cursor = Cursors.Hand;
            this.sampleBox.DecimalPlaces = -1;
            this.sampleBox.Exclusive = false;
            this.sampleBox.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Underline);
            this.sampleBox.ForeColor = Color.Blue;
            this.sampleBox.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.sampleBox, "sampleBox");
            this.sampleBox.Name = "sampleBox";
            this.sampleBox.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.sampleBox.Offline = false;
            this.sampleBox.TabIndex = 122;
            this.sampleBox.TextAlign = ContentAlignment.TopRight;
            this.sampleBox.WordWrap = false;
            this.sampleBox.Click += new EventHandler(this.sampleTempBox_Click);
            this.sampleBox.MouseUp += new MouseEventHandler(this.SM_MouseUp);
            // 
            // sampleTempBox
            // 
            this.sampleTempBox.BackColor = Color.FromArgb(226, 234, 243);
            this.sampleTempBox.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.sampleTempBox.ConsoleFontStyle = FontStyleType.Value;
            this.sampleTempBox.Cursor = Cursors.Arrow;
            this.sampleTempBox.DecimalPlaces = 1;
            this.sampleTempBox.Exclusive = false;
            this.sampleTempBox.Font = new Font("Trebuchet MS", 8.25F);
            this.sampleTempBox.ForeColor = Color.Navy;
            this.sampleTempBox.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.sampleTempBox, "sampleTempBox");
            this.sampleTempBox.Name = "sampleTempBox";
            this.sampleTempBox.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.sampleTempBox.Offline = false;
            this.sampleTempBox.TabIndex = 124;
            this.sampleTempBox.TextAlign = ContentAlignment.TopRight;
            this.sampleTempBox.WordWrap = false;
            // 
            // label37
            // 
            this.label37.BackColor = Color.FromArgb(226, 234, 243);
            this.label37.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.label37.ConsoleFontStyle = FontStyleType.Label;
            this.label37.DecimalPlaces = -1;
            this.label37.Exclusive = false;
            this.label37.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.label37.ForeColor = Color.FromArgb(80, 95, 110);
            this.label37.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            this.label37.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.label37.Offline = false;
            this.label37.TabIndex = 120;
            this.label37.TextAlign = ContentAlignment.TopRight;
            this.label37.WordWrap = false;
            this.label37.MouseUp += new MouseEventHandler(this.SM_MouseUp);
            // 
            // statusLed
            // 
            resources.ApplyResources(this.statusLed, "statusLed");
            this.statusLed.Mode = LED.Mode.Off;
            this.statusLed.Name = "statusLed";
            this.statusLed.TabIndex = 130;
            this.statusLed.TabStop = false;
            this.statusLed.MouseUp += new MouseEventHandler(this.SM_MouseUp);
            // 
            // consoleLabel1
            // 
            this.consoleLabel1.BackColor = Color.FromArgb(226, 234, 243);
            this.consoleLabel1.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.consoleLabel1.ConsoleFontStyle = FontStyleType.Label;
            this.consoleLabel1.Cursor = Cursors.Arrow;
            this.consoleLabel1.DecimalPlaces = -1;
            this.consoleLabel1.Exclusive = false;
            this.consoleLabel1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.consoleLabel1.ForeColor = Color.FromArgb(80, 95, 110);
            this.consoleLabel1.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.consoleLabel1, "consoleLabel1");
            this.consoleLabel1.Name = "consoleLabel1";
            this.consoleLabel1.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.consoleLabel1.Offline = false;
            this.consoleLabel1.TabIndex = 128;
            this.consoleLabel1.WordWrap = false;
            this.consoleLabel1.MouseUp += new MouseEventHandler(this.SM_MouseUp);
            // 
            // stateText
            // 
            this.stateText.BackColor = Color.FromArgb(226, 234, 243);
            this.stateText.ConsoleBackStyle = BackgroundStyleType.Panel;
            this.stateText.ConsoleFontStyle = FontStyleType.Cursor;
            this.stateText.DecimalPlaces = -1;
            this.stateText.Exclusive = false;
            this.stateText.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.stateText.ForeColor = Color.Navy;
            this.stateText.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.stateText, "stateText");
            this.stateText.Name = "stateText";
            this.stateText.NumericFormat = ConsoleLabel.NumericFormatEnum.Fixed;
            this.stateText.Offline = false;
            this.stateText.TabIndex = 172;
            this.stateText.WordWrap = false;
            this.stateText.MouseUp += new MouseEventHandler(this.SM_MouseUp);
            // 
            // label2
            // 
            this.label2.Font = new Font("Tahoma", 6F);
            this.label2.ForeColor = Color.Navy;
            this.label2.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.TabIndex = 175;
            this.label2.TextAlign = ContentAlignment.BottomRight;
            // 
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            // 
            // alarmHelp
            // 
            this.alarmHelp.Cursor = Cursors.Hand;
            this.alarmHelp.Image = ((Image)(resources.GetObject("alarmHelp.Image")));
            this.alarmHelp.ImeMode = ImeMode.NoControl;
            resources.ApplyResources(this.alarmHelp, "alarmHelp");
            this.alarmHelp.Name = "alarmHelp";
            this.alarmHelp.SizeMode = PictureBoxSizeMode.Zoom;
            this.alarmHelp.TabIndex = 182;
            this.alarmHelp.TabStop = false;
            this.alarmHelp.Visible = false;
            this.alarmHelp.Click += new EventHandler(this.alarmHelp_Click);
            // 
            // columnModuleSelected
            // 
            this.columnModuleSelected.Font = new Font("Tahoma", 8.25F);
            this.columnModuleSelected.ForeColor = Color.FromArgb(80, 95, 110);
            resources.ApplyResources(this.columnModuleSelected, "columnModuleSelected");
            this.columnModuleSelected.Name = "columnModuleSelected";
            this.columnModuleSelected.TabIndex = 183;
            this.columnModuleSelected.TextAlign = ContentAlignment.TopRight;
            // 
            // SMDIControlPanel
            // 
            this.BackColor = Color.FromArgb(226, 234, 243);
            this.Controls.Add(this.columnModuleSelected);
            this.Controls.Add(this.alarmHelp);
            this.Controls.Add(this.statusLed);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.stateText);
            this.Controls.Add(this.consoleLabel1);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.columnBox);
            this.Controls.Add(this.columnTempBox);
            this.Controls.Add(this.sampleBox);
            this.Controls.Add(this.sampleTempBox);
            this.Controls.Add(this.label37);
            this.Name = "SMDIControlPanel";
            resources.ApplyResources(this, "$this");
            this.MouseUp += new MouseEventHandler(this.SM_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.label14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTempBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleTempBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label37)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusLed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stateText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alarmHelp)).EndInit();
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Resolves the instrument proxy from the existing remote system without creating one, and
        /// unlike ConnectToServer it does not enable realtime updates.
        /// </summary>
        public void SetConfig(string id)
        {
            bool retval = false;

            configID = id;
            
            // A null result means no instrument of the identity's type was found, and the trace
            // entry then records false.
            iRemoteSM = Globals.GetRemoteInstrument<CachedRemoteSMDIAdapter>(identityInfo.InstrumentType);
            iRemoteSM3 = iRemoteSM as IRemoteSM3;

            if (iRemoteSM != null)
                retval = true;

            TraceLog.Write(TraceLevel.Info, "ConnectToServer : " + retval.ToString(), "SM Control Panel");
        }

        /// <summary>
        /// sets the console name to the server name (or tries to connect to)
        /// </summary>
        public bool UseLongName
        {
            get
            {
                return useLongName;
            }

            // The label is replaced only when set to true, and setting false leaves the current
            // text. Setting true before SetConfig or ConnectToServer has run dereferences a null
            // iRemoteSM and throws.
            set
            {
                useLongName = value;

                if (useLongName)
                {
                    consoleLabel1.Text = iRemoteSM.Name;
                }
            }
        }

        /// <summary>
        /// sets the control rounded corners
        /// </summary>
        public bool RoundedCorners
        {
            get
            {
                return roundedCorners;
            }

            // Only stored here. The shape changes at the next layout pass through OnLayout.
            set
            {
                roundedCorners = value;
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Reapplied on every layout, so the rounded shape follows resizing.
            if (RoundedCorners) ConsoleStyles.MakeRoundedCorners(this);

            base.OnLayout(levent);
        }

        /// <summary>
        /// Reconnects with the arguments that the last ConnectToServer call stored on
        /// cpConsoleButton1.
        /// </summary>
        bool ReconnectToServer()
        {
            return ConnectToServer(cpConsoleButton1.ConsoleArgs);
        }

        /// <summary>
        /// sets all of the remote objects required in the Control Panel
        /// </summary>
        /// <param name="consoleArgs"></param>
        public bool ConnectToServer(string consoleArgs)
        {
            bool retval = false;

            // Stored before the try block, so the arguments are kept for ReconnectToServer even
            // when this connection attempt throws.
            cpConsoleButton1.ConsoleArgs = consoleArgs;

            try
            {
                // Creates the remote system that Globals.Remote returns on the next line.
                Globals.CreateRemoteSystem(consoleArgs);

                IRemote iRemote = Globals.Remote;
                string systemConfigXml = iRemote.RemoteSystem.SystemConfigXml;
                // Set the brand so text displayed matches what has been purchased.
                Brand.Set("Dallenor");
                IInstrumentBase pump = iRemote.RemoteSystem.Pump(0);
                if (pump != null && pump.DoCommand("<IsNanoPump/>"))
                    Brand.Set("nanoDallenor");
                // When Globals.MassLynxIsRunning reports true, the instrument list replaces the
                // system configuration XML as the input to systemStyle.SetType.
                if (Globals.MassLynxIsRunning())
                {
                    // must have MassLynx Instrument List
                    systemConfigXml = iRemote.RemoteSystem.InstrumentList;
                }
                Globals.systemStyle.SetType(systemConfigXml);
                iRemoteSM = Globals.GetRemoteInstrument<CachedRemoteSMDIAdapter>(identityInfo.InstrumentType);             
                iRemoteSM3 = iRemoteSM as IRemoteSM3;
                
                // Success means only that an instrument proxy was resolved. Any exception in the
                // steps above leaves the result false.
                retval = iRemoteSM != null;

                TraceLog.Write(TraceLevel.Info, "ConnectToServer : " + retval.ToString(), "SM Control Panel");
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
                retval = false;
            }

            // Enabled even after a failed connect. The display handler then shows the
            // not-connected text and keeps the LED off.
            realtimeThread.EnableUpdates = true;

            return retval;
        }

        /// <summary>
        /// shows the Prime System Custom Window GUI and executes if changes were made
        /// </summary>
        /// <returns></returns>
        public bool ShowPrimeSystem()
        {
            // Returns true once the dialog has been shown without an exception, whether the user
            // pressed OK or cancelled. It returns false only when something in the try block
            // throws.
            bool retVal = false;

            try
            {
                SMDIPrime f1 = new SMDIPrime();

                // Only OK sends the dialog's syringe cycle count and wash time to the instrument.
                if (f1.ShowDialog() == DialogResult.OK)
                     ((IRemoteSMDI)iRemoteSM).PrimeAutosamplerDI(f1.SyringeCycles, f1.WashTime);
                
                retVal = true;
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
                retVal = false;
            }

            return retVal;
        }
        /// <summary>
        /// Shows the Wash Needle GUI and handles closing it
        /// </summary>
        /// <returns></returns>
        public bool ShowWashNeedle()
        {
            bool retVal = false;

            try
            {
                SMDIWashNeedle f1 = new SMDIWashNeedle();

                if (f1.ShowDialog() == DialogResult.OK)
                {                
                    // With no instrument, pressing OK sends nothing but the method still returns
                    // true.
                    if (iRemoteSM != null)
                        ((IRemoteSMDI)iRemoteSM).WashNeedleDI(f1.WashTime);
                }

                retVal = true;
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
                retVal = false;
            }

            return retVal;
        }

        public bool ColumnStats()
        {
            // Returns true exactly when an instrument proxy is present, and performs no remote
            // call.
            bool retVal = false;

            try
            {
                if (iRemoteSM != null)
                {               
                    retVal = true;
                }
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
                retVal = false;
            }

            return retVal;
        }

        public bool ResetInstrument()
        {
            bool retVal = false;

            try
            {
                // Returns false when there is no instrument, or when the reset call throws and the
                // exception is logged.
                if (iRemoteSM != null)
                {
                    iRemoteSM.ResetAutosampler();
                    retVal = true;
                }
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
                retVal = false;
            }

            return retVal;
        }

        public bool ShowSetColumnTemp()
        {
            bool retVal = false;

            try
            {
                // The dialog opens only when the instrument is online and has a column heater.
                // Otherwise the method returns false without prompting. A null proxy throws here
                // and is logged, also giving false.
                if (iRemoteSM.IsOnLine && iRemoteSM.HasColumnHeater)
                {
                    // The help topic is passed as a path with no help file, unlike the sample
                    // dialog, which uses helpFile and helpKeyword.
                    ParameterForm d = new ParameterForm(null, @"Preparing_the_System/Column_Considerations/setting_the_column_temperature.htm");
                    
                    d.Prompt = Resources.GetString("SM_ColumnTemperature");
                    d.OffIsZero = true;
                    d.Units = Resources.GetString("SM_DegreeC");
                    // The allowed range comes from the instrument. The sample dialog uses fixed
                    // limits instead.
                    d.Minimum = iRemoteSM.MinColumnHeaterTemp;
                    d.Maximum = iRemoteSM.MaxColumnHeaterTemp;
                    d.Setting = columnBox.Text;
                    if (d.ShowDialog() == DialogResult.OK)
                    {
                        // With OffIsZero, an entry of 0 is turned into the off text before
                        // sending. For example, entering 0 sends ConsoleTextBox.OffText as the
                        // column value.
                        if (d.SettingValue == 0)
                            d.Setting = ConsoleTextBox.OffText;

                        // SetTemperature always takes both setpoints, so the sample setpoint is
                        // resent from sampleBox's text. For example, with sampleBox showing 10,
                        // the call is SetTemperature(newColumnSetting, "10").
                        iRemoteSM.SetTemperature(d.Setting, sampleBox.Text);
                    }
                    retVal = true;
                }
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// shows the Set the Temp GUI and ends when OK is pressed
        /// </summary>
        /// <returns></returns>
        public bool ShowSetSampleTemp()
        {
            bool retVal = false;

            try
            {
                // Gated on the compatibility flags for the instrument's name rather than on a
                // property of the proxy.
                if (iRemoteSM.IsOnLine && SMGlobals.Compat(iRemoteSM.Name).HasSampleHeaterCooler)
                {
                    ParameterForm d = new ParameterForm(helpFile, helpKeyword);
                    
                    d.OffIsZero = true;
                    d.Prompt = Resources.GetString("SM_SampleTemperature");
                    d.Units = Resources.GetString("SM_DegreeC"); 
                    // Fixed limits of 4 to 40 for the sample setpoint.
                    d.Minimum = 4;
                    d.Maximum = 40;
                    d.Setting = sampleBox.Text;

                    if (d.ShowDialog() == DialogResult.OK)
                    {
                        if (d.SettingValue == 0)
                            d.Setting = ConsoleTextBox.OffText;

                        // Mirror of the column dialog: the column setpoint is resent unchanged
                        // from columnBox's text.
                        iRemoteSM.SetTemperature(columnBox.Text, d.Setting);
                    }
                    retVal = true;
                }
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
                retVal = false;
            }

            return retVal;
        }

        void realtimeThread_RealTimeThreadEvent(out Object statusObject)
        {
            // Cleared first, so the display handler receives null whenever there is no instrument
            // or the reads below throw.
            statusObject = null;
            
            try
            {
                if (iRemoteSM != null)
                {
                    string localIcsStatus = iRemoteSM.AutosamplerIcsStatus;
                    statusObject = iRemoteSM.AutosamplerStatusXml;
                    // The switch box is queried only on servers that pass this check. Otherwise
                    // _HasSwitchbox keeps its previous value, which starts as false.
                    if (SMGlobals.IsServer171(true, iRemoteSM.Name))
                    {
                        if (iRemoteSM3 != null)
                            _HasSwitchbox = iRemoteSM3.HasSwitchBox;
                    }
                }
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
            }
        }

        void realtimeThread_DisplayStatusDataEvent(Object statusObject)
        {
            try
            {
                // Refreshed only when a proxy exists. The else branch below forces offline when
                // there is no proxy or no status.
                if (iRemoteSM != null)
                    isOffline = !iRemoteSM.IsOnLine;

                if ((iRemoteSM != null) && (statusObject != null))
                {
                    // This localized enumeration string is compared with ColumnTempState and
                    // SampleTempState, and a match shows the off text instead of the setpoint.
                    String temperatureStateText = Resources.GetICSEnumeration(
                        "tPIDTempControlState",
                        "PIDTempControlState_1");
                    String trueValue = "true";

                    string remoteIcsStatus = (string)statusObject;
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, loading the status XML fetches no external entities or
                    // DTDs.
                    doc.XmlResolver = null;
                    doc.LoadXml(remoteIcsStatus);
                    XmlNode root = doc.DocumentElement;
                    XmlNode led = root["LedAlarm"];

                    // Every root[...] lookup below assumes that element exists. A missing one
                    // throws, the catch logs it and the rest of this update is skipped, but the
                    // lock loop at the end still runs.
                    if (!isOffline)
                        Exclusive = (root["IsExclusive"].InnerText == trueValue);

                    // Set Plate and Column temperature parameters
                    bool hideParameterControls = !(SMGlobals.Compat(iRemoteSM.Name).HasSampleHeaterCooler);
                    // The sample reading, setpoint link and their two labels are shown or hidden
                    // together from the compatibility flag.
                    sampleTempBox.Visible = !hideParameterControls;
                    sampleBox.Visible = !hideParameterControls;
                    label16.Visible = !hideParameterControls;
                    label37.Visible = !hideParameterControls;
                    
                    ShowColumnParameters();

                    // Set column and sample temperatures
                    columnTempBox.Text = (root["ColumnTemperatureDegC"].InnerText);
                    sampleTempBox.Text = (root["SampleTemperatureDegC"].InnerText);

                    // Set column and sample temperature setpoints
                    String LclColumnTempState = root["ColumnTempState"].InnerText;
                    if (LclColumnTempState == temperatureStateText)
                        columnBox.TruncatedText = ConsoleTextBox.OffText ;
                    else
                        columnBox.TruncatedText = root["ColumnTempSetPointDegC"].InnerText;

                    String LclSampleTempState = root["SampleTempState"].InnerText;
                    if (LclSampleTempState == temperatureStateText)
                        sampleBox.TruncatedText = ConsoleTextBox.OffText;
                    else
                        sampleBox.TruncatedText = root["SampleTempSetPointDegC"].InnerText;

                    // Without a switch box this label is not touched, so it keeps its designer
                    // visibility.
                    if (_HasSwitchbox)
                    {
                        XmlNode colModuleNode = root["ColumnModuleSelection"];
                        String LocalColModuleSelected = colModuleNode != null ? colModuleNode.InnerText : null;
                        // The ColumnModuleSelection element may not be supported by the server so the
                        // element may be missing or may be set to an empty string or UnknownColModule
                        if (!string.IsNullOrEmpty(LocalColModuleSelected) && LocalColModuleSelected != Resources.GetICSEnumeration("tColumnModuleType", "UnknownColModule_0"))
                            {
                            columnModuleSelected.Visible = true;
                            // The localized Parenthesis format wraps the module name.
                            columnModuleSelected.Text = string.Format(Resources.GetString("Parenthesis"), LocalColModuleSelected);
                            }
                        else
                            columnModuleSelected.Visible = false;
                    }

                    // Control Panel Information group - State, StateText, and StatusText updates
                    //Ready, Prime, Wash Needle, Temperature Correction Enabled
                    String LclState = root["State"].InnerText;

                    // The state element is matched against these localized enumeration strings in
                    // turn. Any state not listed falls through to the final branch.
                    String LclError = Resources.GetICSEnumeration("tSystemState", "SystemStateError_5");
                    String LclPreTemp = Resources.GetICSEnumeration("tSystemState", "SystemStateGettingReady_2");
                    String LclReady = Resources.GetICSEnumeration("tSystemState", "SystemStateRunning_4");
                    String LclInit = Resources.GetICSEnumeration("tSystemState", "SystemStateInitializing_0");
                    String LclIdle = Resources.GetICSEnumeration("tSystemState", "SystemStateIdle_1");
                    
                    // Invariant culture makes a value such as "1.5" parse the same under every UI
                    // culture. A non-numeric value throws a FormatException, which is caught
                    // below.
                    Single LocalRunCounterThreshold = Convert.ToSingle(root["RunCounterThreshold"].InnerText, NumberFormatInfo.InvariantInfo);
                    Single LocalRunCounter = Convert.ToSingle(root["RunCounter"].InnerText, NumberFormatInfo.InvariantInfo);
                   
                    string LocalInjectCountWarning = string.Empty;

                    // Warns only when a positive threshold is exceeded. With threshold 500, a
                    // counter of 501 warns and 500 does not, and a threshold of 0 turns the
                    // warning off.
                    if (LocalRunCounter > LocalRunCounterThreshold && LocalRunCounterThreshold > 0)
                    {
                        LocalInjectCountWarning += Resources.GetString("SMInjectCountWarning");
                    }

                    // The empty string is passed when there is no warning, so the button is reset
                    // on each update.
                    cpConsoleButton1.SetState(LocalInjectCountWarning);

                    if (LclState == LclError)
                        stateText.ConsoleFontStyle = FontStyleType.FlashingCursor;
                    else
                        stateText.ConsoleFontStyle = FontStyleType.Cursor;
                    
                    if (LclState == LclError)
                    {
                        // An alarm with text shows that text and the help icon, and stores its
                        // TypeValue for alarmHelp_Click. Convert.ToInt16 throws for values outside
                        // -32768 to 32767. alarmID keeps its value after the error clears, while
                        // the icon is hidden.
                        if (led["Text"].InnerText != "")
                        {
                            stateText.TruncatedText = led["Text"].InnerText;
                            alarmID = Convert.ToInt16(led["TypeValue"].InnerText);
                            alarmHelp.Visible = true;
                        }
                        else
                        {
                            stateText.TruncatedText = Resources.GetString("SMTopForm_SMError");
                            alarmHelp.Visible = false;
                        }
                    }
                    else if (LclState == LclPreTemp || LclState == LclReady)
                    {
                        // The function name is prefixed to the text ID except for the inject
                        // function, which shows only its text ID.
                        if (root["Function"].InnerText != Resources.GetICSEnumeration("tFunction", "Fid_Inject_1001"))
                        {
                            stateText.TruncatedText = root["Function"].InnerText + ": " + root["FunctionTextID"].InnerText;
                        }
                        else
                        {
                            stateText.TruncatedText = root["FunctionTextID"].InnerText;
                        }
                        alarmHelp.Visible = false;
                    }
                    else if (LclState == LclInit)
                    {
                        stateText.TruncatedText = root["FunctionTextID"].InnerText;
                        alarmHelp.Visible = false;
                    }
                    else if (LclState == LclIdle)
                    {
                        // In the idle state, text is shown only while FunctionTextID matches the
                        // FidState_WaitDoor_10 enumeration. Otherwise the line is blank.
                        if (root["FunctionTextID"].InnerText == Resources.GetICSEnumeration("tFunctionTextID", "FidState_WaitDoor_10"))
                        {
                            stateText.TruncatedText = root["Function"].InnerText + ": " + root["FunctionTextID"].InnerText;
                        }
                        else
                            stateText.TruncatedText = "";
                        alarmHelp.Visible = false;
                    }
                    else
                    {
                        // Unrecognized states show the raw state string.
                        stateText.TruncatedText = root["State"].InnerText;
                        alarmHelp.Visible = false;
                    }

                    // Update the State LED
                    statusLed.Mode = statusLEDResource.StringToMode(root["LedState"].InnerText);
                }
                else
                {
                    // No proxy or no status object: LED off, offline, and the not-connected
                    // message.
                    statusLed.Mode = LED.Mode.Off;
                    isOffline = true;

                    stateText.TruncatedText = Resources.GetString("SMControlPanel_NotConnected");
                }

                // While the alarm icon is hidden, stateText is moved to the icon's X so the text
                // fills the gap. Its Y stays at the designed position.
                if (alarmHelp.Visible)
                    stateText.Location = new Point(origStateTextLocation.X, origStateTextLocation.Y);
                else
                    stateText.Location = new Point(origAlarmHelpLocation.X, origStateTextLocation.Y); 
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e);
            }

            // Runs even after a parse failure, so children repaint with whatever was updated
            // before the exception.
            Invalidate(true);
            
            // apply lock here
            foreach (Control c in Controls)
            {
                IConsoleControl IC = c as IConsoleControl;

                if (IC != null)
                {
                    IC.Offline = isOffline;
                    IC.Exclusive = Exclusive;
                }
            }
        }
       
        /// <summary>
        /// Needs a non-null iRemoteSM. It is called only from the branch that has already checked
        /// it.
        /// </summary>
        private void ShowColumnParameters()
        {
            bool hideParameterControls = !(iRemoteSM.HasColumnHeater);
            columnTempBox.Visible = !hideParameterControls;
            columnBox.Visible = !hideParameterControls;
            label14.Visible = !hideParameterControls;
            label23.Visible = !hideParameterControls;           
        }

        /// <summary>
        /// Menu and click handlers discard the boolean results, so failures appear only in the
        /// trace log.
        /// </summary>
        private void primeSMMenu_Click(object sender, EventArgs e)
        {
            ShowPrimeSystem();
        }

        private void washNeedleMenu_Click(object sender, EventArgs e)
        {
            ShowWashNeedle();
        }

        private void resetMenu_Click(object sender, EventArgs e)
        {
            ResetInstrument();
        }

        private void sampleTempBox_Click(object sender, EventArgs e)
        {
            ShowSetSampleTemp();
        }

        /// <summary>
        /// Wired to columnBox's Click, the setpoint link, not to the temperature reading.
        /// </summary>
        private void columnTempBox_Click(object sender, EventArgs e)
        {
            ShowSetColumnTemp();
        }

        private void SM_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the right button opens the popup. The click point is converted to screen
            // coordinates through this panel.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                popup.TrackPopup(PointToScreen(new Point(e.X, e.Y)));
            }
        }

        /// <summary>
        /// Disabled whenever no instrument proxy is present, and otherwise follows the instrument's
        /// IsAvailable flag.
        /// </summary>
        private void MenuItemAvailable(object sender, EventArgs e)
        {
            if (iRemoteSM != null)
                ((MenuCommand)sender).Enabled = iRemoteSM.IsAvailable;
            else
                ((MenuCommand)sender).Enabled = false;
        }
        /// <summary>
        /// Follows the isOffline flag from the last status update, and is disabled when no proxy
        /// exists.
        /// </summary>
        private void PlateMenuItemOnlineOffline(object sender, EventArgs e)
        {
            if (iRemoteSM != null)
                ((MenuCommand)sender).Enabled = !isOffline;
            else
                ((MenuCommand)sender).Enabled = false;
        }
        /// <summary>
        /// Disables the item while the instrument reports exclusive use, or when no proxy exists.
        /// </summary>
        private void MenuItemNotExclusive(object sender, EventArgs e)
        {
            if (iRemoteSM != null)
                ((MenuCommand)sender).Enabled = !iRemoteSM.IsExclusive;
            else
                ((MenuCommand)sender).Enabled = false;
        }
        private void helpMenu_Click(object sender, EventArgs e)
        {
            // Uses the shared help file and the sample temperature keyword chosen in the
            // constructor.
            F1HelpFilter.SetHelpID(this, helpFile, helpKeyword);
            F1HelpFilter.ShowContextHelp();
        }

        private void alarmHelp_Click(object sender, EventArgs e)
        {
            // No alarm has been captured yet, so there is no topic to open.
            if (alarmID == -1)
                return;

            String parentHelpFile = identityInfo.HelpFile + ".chm";
            String helpSubFile = identityInfo.HelpSubFile + ".chm::";
            String fileName;

            // IDs below 3000 open a page in the sub help file, and the rest open a page in the
            // parent file. For example, 1205 gives HelpSubFileAlarmPage + "/Alarm_Help_1205.htm",
            // and 3104 gives HelpFileAlarmPage + "/Alarm_Help_3104.htm" with an empty sub file.
            if (alarmID < 3000)
            {
                fileName = identityInfo.HelpSubFileAlarmPage + "/Alarm_Help_" + Convert.ToString(alarmID) + ".htm";
                F1HelpFilter.SetHelpID(this, helpSubFile, fileName, parentHelpFile);
            }
            else
            {
                fileName = identityInfo.HelpFileAlarmPage + "/Alarm_Help_" + Convert.ToString(alarmID) + ".htm";
                F1HelpFilter.SetHelpID(this, "", fileName, parentHelpFile);
            }
            F1HelpFilter.ShowContextHelp();
            // Resets the help ID to the general keyword, so later F1 help no longer opens the
            // alarm page.
            F1HelpFilter.SetHelpID(this, helpSubFile, helpKeyword, parentHelpFile);
        }
    }
}
