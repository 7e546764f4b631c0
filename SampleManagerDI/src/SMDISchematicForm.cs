/*
 * Shows a live schematic of an autosampler's state and lets the user change some of it through
 * small dialogs. The constructor loads the sensor images, reads the column-module and auto-defrost
 * capabilities from the remote interface, adds the menu and toolbar, and attaches handlers for the
 * two RealtimeThread events. One handler fetches the status XML and caches whether the system is
 * interactive. The other parses the status object into autosamplerRoot and rewrites every label,
 * LED and image from its nodes. Activated turns updates on and Deactivate turns them off and
 * leaves interactive mode. The click handlers seed their dialogs from the text or images currently
 * on screen and send the chosen values through iRemoteSM.
 */
namespace Talrelor.DALLENOR
{
    using System;
    using System.Text;
    using System.IO;
    using System.Drawing;
    using System.Data;
    using System.Windows.Forms;
    using System.Xml;
    using System.Reflection;
    using System.Diagnostics;
    using Crownwood.DotNetMagic.Common;
    using Crownwood.DotNetMagic.Menus;

    /// ****************************************************************************
    /// <summary>
    /// The SMSchematicForm is the main non-interactive form. Normally visible to
    /// the user it updates it's status in realtime, displaying critical system state.
    /// </summary>
    /// ****************************************************************************
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SMDISchematicForm : ConsoleForm
    {
        /// <summary>
        /// Created near the end of the full constructor. Dispose, Activated and Deactivate use it
        /// without a null check, so it must exist before the form is shown or closed.
        /// </summary>
        private RealtimeThread realtimeThread;
        /// <summary>
        /// Document element of the most recent status XML. It is null until the first non-null
        /// status is parsed, and it is replaced on every refresh. The pressure and power-supply
        /// detail popups read their values from it.
        /// </summary>
        private System.Xml.XmlNode autosamplerRoot;
        private MenuControl topMenu;
        /// <summary>
        /// The remote autosampler given to the constructor. InstrumentID, the capability checks and
        /// every setter in the click handlers go through it.
        /// </summary>
        private Talrelor.DALLENOR.Remote.IRemoteSM iRemoteSM = null;
        /// <summary>
        /// Set only when the server is a 1.71 server, the firmware version reaches
        /// AUTODEFROST_CHECK_MIN_FW_VERSION, and the remote object also implements IRemoteSM2.
        /// Otherwise it stays null and CheckAutoDefrostEnabled does nothing.
        /// </summary>
        private Talrelor.DALLENOR.Remote.IRemoteSM2 iRemoteSM2 = null;
        /// <summary>
        /// Set in UpdateColumnModuleConfiguration only for a 1.71 server whose object implements
        /// IRemoteSM3. It supplies the switch-box flag and the column module type.
        /// </summary>
        private Talrelor.DALLENOR.Remote.IRemoteSM3 iRemoteSM3 = null;
        private SampleManagerDITopForm sampleManagerTopForm;
        /// <summary>
        /// Becomes true on the first activation.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Detail popup created on the first ShowDetail call and reused for every later popup.
        /// </summary>
        private ComponentInfo info = null;

        /// <summary>
        /// Each bitmap is loaded once in the constructor, and the display handler only swaps these
        /// same objects into the picture boxes. chamberLight_Click tells the light state by
        /// reference equality with lightOnBm, so replacing these objects after construction would
        /// break that test.
        /// </summary>
        private Bitmap lightOnBm = null;
        private Bitmap lightOffBm = null;
        private Bitmap airFlowOnBm = null;
        private Bitmap airFlowOffBm = null;
        private Bitmap overTempOkBm = null;
        private Bitmap overTempErrorBm = null;
        private Bitmap bubbleDetectedBm = null;
        private Bitmap bubbleDetectOkBm = null;
        private Bitmap leakSensorOkBm = null;
        private Bitmap leakSensorLeakDetectedBm = null;
        private Bitmap leakSensorDisabledBm = null;
        private Bitmap doorOpenBm = null;
        private Bitmap doorClosedBm = null;
        private IdentityInfo identityInfo = Identity.Info();

        /// <summary>
        /// Static, so all instances share one help file and keyword. Each full constructor
        /// overwrites both. The dialogs and the F1 filter read them when they run.
        /// </summary>
        private static string helpFile = "";
        private static string helpKeyword = "";

        /// <summary>
        /// Designer container. It is disposed only on the disposing path of Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Panel schematicPanel;
        private ConsoleLabel consoleLabel1;
        private ConsoleLabel consoleLabel2;
        /// <summary>
        /// Created by AddToolbar in the full constructor and returned by the ToolBar property. It
        /// is null when the designer constructor is used.
        /// </summary>
        public ConsoleToolBar toolbar = null;
        private ConsoleStatusLED statusLed;
        private ConsoleStatusLED powerLed;
        private ConsolePanel ledPanel;
        private ConsoleLabel primaryA;
        private ConsoleLabel label3;
        private PictureBox powerSupplyDetail;
        private PictureBox powerSupplyState;
        private PictureBox pictureBox1;
        private ConsoleLabel strongWashName;
        private ConsoleLabel weakWashName;
        private ConsoleLabel wasteLabel;
        private ConsoleLabel consoleLabel5;
        private ConsoleLabel consoleLabel4;
        private ConsoleLabel sampleTemp;
        private ConsoleLabel sampleTempSetPoint;
        private ConsoleLabel consoleLabel3;
        private ConsoleLabel ambientTemp;
        private ConsoleLabel columnTemp;
        private ConsoleLabel columnTempSetPoint;
        private ConsoleLabel label43;
        private ConsoleLabel sampleHeaterPowerPercent;
        private ConsoleLabel label42;
        private ConsoleLabel columnHeaterPowerPercent;
        private ConsoleLabel columnSerialNumber;
        private ConsoleLabel label26;
        private ConsoleStatusLED eCordPresentLED;
        private ConsoleLabel consoleLabel7;
        private ConsoleLabel consoleLabel6;
        private ConsoleLabel label4;
        private ConsoleLabel label40;
        private ConsoleLabel label2;
        private ConsoleLabel label24;
        private ConsoleLabel label12;
        private ConsolePictureBox chamberLight;
        private PictureBox sampleOverTempState;
        private PictureBox airFlowState;
        private PictureBox doorOpenState;
        private ConsoleLabel sampleSyringeValveState;
        private ConsoleLabel injectionValveState;
        private ConsoleLabel label23;
        private ConsoleStatusLED sampleSyringeHomeLED;
        private ConsoleLabel samplePressure;
        private ConsoleLabel consoleLabel10;
        private PictureBox sampleLeakDetectState;
        private PictureBox columnLeakDetectState;
        private PictureBox samplePressureDetail;
        private ConsoleLabel bsmLabel;  // This are still Binary Solvent Manager image title, if use Quaternary solvent manager, need to change the title and help file. 
        private ConsoleLabel pumpLabel;
        public PictureBox VistaPump;  // This are still Binary Solvent Manager image title, if use Quaternary solvent manager, need to change the title and help file.
        private ConsoleLabel sampleFullPercent;
        private ConsoleLabel loopSize;
        private ConsoleLabel sampleLocation;
        private ConsoleLabel pressureAssistValveState;
        private ConsoleLabel preheaterTemp;
        private ConsoleLabel preheater;
        private PictureBox columnDoorOpenState;
        private ConsoleLabel consoleLabel8;
        private System.Windows.Forms.Label columnModuleSelected;
        /// <summary>
        /// Hidden unless the constructor found auto defrost. The display handler still rewrites its
        /// text on every refresh.
        /// </summary>
        private ConsoleLabel autoDefrostLabel;
        /// <summary>
        /// Last value read from the EnableAutoDefrost node of the autosampler configuration. It
        /// keeps its previous value whenever the read fails or the node is absent.
        /// </summary>
        private bool autoDefrostEnabled;
        /// <summary>
        /// Set only on the IRemoteSM2 path of the constructor and never changed afterwards. It
        /// decides both the label visibility and whether each refresh rechecks the configuration.
        /// </summary>
        private bool hasAutoDefrost;
        /// <summary>
        /// Compared as a double with the firmware version taken from AutosamplerConfig. For
        /// example, 1.70 skips the auto-defrost query, while 1.71 or 1.80 goes on to the IRemoteSM2
        /// cast.
        /// </summary>
        private const double AUTODEFROST_CHECK_MIN_FW_VERSION = 1.71;

        /// <summary>
        /// Default constructor needed for the Visual Studio Designer.
        /// </summary>
        public SMDISchematicForm()
        {
            // Only the designer controls are built here. realtimeThread, toolbar, topMenu and the
            // remote interfaces stay null with this constructor.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // The exception is logged and construction still completes, with whatever controls
                // were built before the failure.
                TraceLog.WriteException(ex);
            }
        }

        /// ******************************************************
        /// <summary>
        /// Constructor for creating an SMSchematicForm object, loads current  
        /// autosampler state and sets up the form.
        /// </summary>
        /// <param name="smTopForm">owner Form</param>
        /// <param name="iRemote">object for getting remote status and setting remote parameters</param>
        /// ******************************************************
        public SMDISchematicForm(SampleManagerDITopForm smTopForm, Talrelor.DALLENOR.Remote.IRemoteSM iRemote)
        {
            // Any exception is only logged, so a failure partway through leaves the later fields
            // null. For example, realtimeThread unset makes Activated fail.
            try
            {
                InitializeComponent();
                // Overwrites the static help settings used by every instance's dialogs.
                helpFile = SMGlobals.HelpFile;
                helpKeyword = @"Maintaining_the_Sample_Manager_and_Organizer/Determining_the_status_of_sample_manager.htm";
                sampleManagerTopForm = smTopForm;

                // Units are set once here. The display handler later replaces only the label text.
                loopSize.Units = Resources.GetString("SM_MicroLiters");
                string percentSign = Resources.GetString("SM_PercentSign");
                columnHeaterPowerPercent.Units = percentSign;
                sampleHeaterPowerPercent.Units = percentSign;

                sampleFullPercent.Units = percentSign;
                // Stored after the designer setup. If iRemote is null,
                // UpdateColumnModuleConfiguration throws when it reads HasColumnHeater. The outer
                // catch then logs it, and the menu, toolbar and realtime thread are never created.
                iRemoteSM = iRemote;

                // auto defrost introduced in 171 servers, so can't call if doesn't exist
                bool server171Supported = (iRemote != null && SMGlobals.IsServer171(true, iRemote.Name));
                // A null iRemote or a pre-1.71 server skips the whole block. IRemoteSM2 then stays
                // null, hasAutoDefrost stays false and the label keeps its designer visibility.
                if (server171Supported)
                {
                    // before checking for auto-defrost, verify a minimum firmware version that supports checking for autodefrost
                    string autosamplerConfig = iRemoteSM.AutosamplerConfig;
                    if (Globals.GetFirmwareVersion(autosamplerConfig) >= AUTODEFROST_CHECK_MIN_FW_VERSION)
                    {
                        // A null result from the cast means the server object does not implement
                        // IRemoteSM2. Auto defrost then stays off.
                        iRemoteSM2 = iRemoteSM as Talrelor.DALLENOR.Remote.IRemoteSM2;
                        if (iRemoteSM2 != null)
                        {
                            // Queried once. A later change in the instrument's capability is not
                            // picked up by this form.
                            hasAutoDefrost = iRemoteSM2.HasAutoDefrost;
                            // The label is shown or hidden here only. The display handler changes
                            // its text but not its visibility.
                            autoDefrostLabel.Visible = hasAutoDefrost;
                            // if there's auto defrost, check to see if it's enabled 
                            if (hasAutoDefrost)
                                CheckAutoDefrostEnabled();
                        }
                    }
                }

                // Resource node name passed to ResourceHelper for each of the images loaded below.
                string node = "Talrelor.DALLENOR.CommonForms";
                lightOnBm = ResourceHelper.LoadBitmap(node, "Talrelor.DALLENOR.Images.LightOn.gif", new Point(0, 0));
                lightOffBm = ResourceHelper.LoadBitmap(node, "Talrelor.DALLENOR.Images.LightOff.gif", new Point(0, 0));
                airFlowOnBm = ResourceHelper.LoadBitmap(node, "Talrelor.DALLENOR.Images.Airflow.gif", new Point(0, 0));
                airFlowOffBm = ResourceHelper.LoadBitmap(node, "Talrelor.DALLENOR.Images.AirflowError.gif", new Point(0, 0));
                overTempOkBm = ResourceHelper.LoadBitmap(node, "Talrelor.DALLENOR.Images.OverTemp.gif", new Point(0, 0));
                overTempErrorBm = ResourceHelper.LoadBitmap(node, "Talrelor.DALLENOR.Images.OverTempError.gif", new Point(0, 0));
                bubbleDetectOkBm = ResourceHelper.LoadBitmap(node, "Talrelor.DALLENOR.Images.BubbleSensor.gif", new Point(0, 0));
                bubbleDetectedBm = ResourceHelper.LoadBitmap(node, "Talrelor.DALLENOR.Images.BubbleSensorInactive.gif", new Point(0, 0));
                doorOpenBm = ResourceHelper.LoadBitmap(node, "Talrelor.DALLENOR.Images.DoorOpen.gif", new Point(0, 0));
                doorClosedBm = ResourceHelper.LoadBitmap(node, "Talrelor.DALLENOR.Images.DoorClosed.gif", new Point(0, 0));

                // These three leak images are read from this assembly's manifest. The others come
                // through ResourceHelper from the CommonForms node.
                Assembly executingAssembly = this.GetType().Assembly;
                // If a resource name does not resolve, the stream is null and the Bitmap
                // constructor throws. The outer catch logs that, and every later step of the
                // constructor is skipped.
                Stream imageStream = executingAssembly.GetManifestResourceStream("Talrelor.DALLENOR.Images.LeakDetector.gif");
                leakSensorOkBm = new Bitmap(imageStream);
                imageStream = executingAssembly.GetManifestResourceStream("Talrelor.DALLENOR.Images.LeakDetectorError.gif");
                leakSensorLeakDetectedBm = new Bitmap(imageStream);
                imageStream = executingAssembly.GetManifestResourceStream("Talrelor.DALLENOR.Images.LeakDetectorDisabled.gif");
                leakSensorDisabledBm = new Bitmap(imageStream);
                // This must run before the realtime thread starts, because the display handler
                // reads _HasColumnHeater and _HasSwitchbox.
                UpdateColumnModuleConfiguration();

                // The top form builds and returns the menu for this form. The menu is styled at
                // the end of the constructor.
                topMenu = sampleManagerTopForm.AddMenu(this);
                // The toolbar takes its size from this form's Size and Height as they stand after
                // the designer resources have been applied.
                toolbar = AddToolbar(this);

                // The pump picture, with its BSM/QSM title, is shown for any BSM, nBSM or QSM. The
                // generic pumpLabel is shown exactly when none of them is present.
                VistaPump.Visible = Globals.Remote.RemoteSystem.HasInstrument("ACQ-BSM") || Globals.Remote.RemoteSystem.HasInstrument("ACQ-nBSM")
                     || Globals.Remote.RemoteSystem.HasInstrument("ACQ-QSM");

                bsmLabel.Visible = Globals.Remote.RemoteSystem.HasInstrument("ACQ-BSM") || Globals.Remote.RemoteSystem.HasInstrument("ACQ-nBSM")
                     || Globals.Remote.RemoteSystem.HasInstrument("ACQ-QSM");

                pumpLabel.Visible = !Globals.Remote.RemoteSystem.HasInstrument("ACQ-BSM") && !Globals.Remote.RemoteSystem.HasInstrument("ACQ-nBSM")
                     && !Globals.Remote.RemoteSystem.HasInstrument("ACQ-QSM");

                // A QSM relabels the title. The BSM wording from the designer stays for BSM and
                // nBSM.
                if (Globals.Remote.RemoteSystem.HasInstrument("ACQ-QSM"))
                    bsmLabel.Text = Resources.GetString("SM_QuaternarySolventManager");

                // Both handlers are attached before any updates are enabled. Updates start only in
                // Activated.
                realtimeThread = new RealtimeThread(this);
                realtimeThread.DisplayStatusDataEvent += new RealtimeThread.DisplayStatusDataHandler(realtimeThread_DisplayStatusDataEvent);
                realtimeThread.RealTimeThreadEvent += new RealtimeThread.RealTimeThreadHandler(realtimeThread_RealTimeThreadEvent);

                // Styling runs last because topMenu only exists after AddMenu.
                ConsoleStyles.ChangeBackground(this, BackgroundStyleType.Dialog);
                ConsoleStyles.ChangeBackground(topMenu, BackgroundStyleType.Dialog);
                ConsoleStyles.ChangeFont(topMenu, FontStyleType.SmallContent);
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // With the designer constructor, or after a constructor failure, realtimeThread is
            // null. The first line then throws, the catch swallows it, and components is not
            // disposed, but base.Dispose below still runs.
            try
            {
                // Updates are stopped and the handlers detached before the base dispose, so no
                // refresh touches disposed controls. Exceptions are swallowed.
                realtimeThread.EnableUpdates = false;
                // Removing with a new delegate instance works because delegates compare equal when
                // the target and method match.
                realtimeThread.DisplayStatusDataEvent -= new RealtimeThread.DisplayStatusDataHandler(realtimeThread_DisplayStatusDataEvent);
                realtimeThread.RealTimeThreadEvent -= new RealtimeThread.RealTimeThreadHandler(realtimeThread_RealTimeThreadEvent);

                // The designer container is disposed only on an explicit dispose, not on the
                // finalizer path.
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }

                }
            }
            catch (Exception)
            {
            }
            // Outside the try, so the base form is always disposed even when the cleanup above
            // throws.
            base.Dispose(disposing);
        }

        /******************************************************
         *
         *   toolbar
         * 
         ******************************************************/
        /// *************************************************************
        /// <summary>
        /// Toolbar on bottom of main form and used here as well.
        /// </summary>
        /// *************************************************************
        public override ConsoleToolBar ToolBar
        {
            // Returns the field built by AddToolbar. It is null until that call.
            get
            {
                return toolbar;
            }
        }

        /// *************************************************************
        /// <summary>
        /// ID of the instrument of this object.
        /// </summary>
        /// *************************************************************
        private string instrumentID = "";
        /// <summary>
        /// Serves as the key for every InstrumentGlobals lookup in this form: IsOnline, IsExclusive
        /// and StatusXml.
        /// </summary>
        public string InstrumentID
        {
            get
            {
                try
                {
                    // The name is cached once. It stays empty while iRemoteSM is null, and a
                    // throwing Name getter is ignored.
                    if (string.IsNullOrEmpty(instrumentID))
                    {
                        if (iRemoteSM != null) instrumentID = iRemoteSM.Name;
                    }
                }
                catch { }
                // An empty result makes the InstrumentGlobals lookups use an empty key.
                return instrumentID;
            }
        }

        ///*************************************************************
        /// <summary>
        /// InitializeComponent -- Form Designer
        /// </summary>
        ///*************************************************************
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMDISchematicForm));
            this.schematicPanel = new Panel();
            this.columnModuleSelected = new System.Windows.Forms.Label();
            this.consoleLabel8 = new ConsoleLabel();
            this.columnDoorOpenState = new PictureBox();
            this.preheaterTemp = new ConsoleLabel();
            this.preheater = new ConsoleLabel();
            this.pressureAssistValveState = new ConsoleLabel();
            this.sampleLocation = new ConsoleLabel();
            this.loopSize = new ConsoleLabel();
            this.sampleFullPercent = new ConsoleLabel();
            this.VistaPump = new PictureBox();
            this.pumpLabel = new ConsoleLabel();
            this.bsmLabel = new ConsoleLabel();
            this.samplePressureDetail = new PictureBox();
            this.columnLeakDetectState = new PictureBox();
            this.sampleLeakDetectState = new PictureBox();
            this.consoleLabel10 = new ConsoleLabel();
            this.samplePressure = new ConsoleLabel();
            this.label23 = new ConsoleLabel();
            this.sampleSyringeHomeLED = new ConsoleStatusLED();
            this.injectionValveState = new ConsoleLabel();
            this.sampleSyringeValveState = new ConsoleLabel();
            this.doorOpenState = new PictureBox();
            this.airFlowState = new PictureBox();
            this.sampleOverTempState = new PictureBox();
            this.chamberLight = new ConsolePictureBox();
            this.label12 = new ConsoleLabel();
            this.label24 = new ConsoleLabel();
            this.label2 = new ConsoleLabel();
            this.label40 = new ConsoleLabel();
            this.label4 = new ConsoleLabel();
            this.consoleLabel7 = new ConsoleLabel();
            this.label26 = new ConsoleLabel();
            this.eCordPresentLED = new ConsoleStatusLED();
            this.columnSerialNumber = new ConsoleLabel();
            this.label42 = new ConsoleLabel();
            this.columnHeaterPowerPercent = new ConsoleLabel();
            this.label43 = new ConsoleLabel();
            this.sampleHeaterPowerPercent = new ConsoleLabel();
            this.columnTemp = new ConsoleLabel();
            this.columnTempSetPoint = new ConsoleLabel();
            this.consoleLabel3 = new ConsoleLabel();
            this.ambientTemp = new ConsoleLabel();
            this.sampleTemp = new ConsoleLabel();
            this.sampleTempSetPoint = new ConsoleLabel();
            this.consoleLabel4 = new ConsoleLabel();
            this.consoleLabel5 = new ConsoleLabel();
            this.wasteLabel = new ConsoleLabel();
            this.strongWashName = new ConsoleLabel();
            this.weakWashName = new ConsoleLabel();
            this.consoleLabel6 = new ConsoleLabel();
            this.powerSupplyDetail = new PictureBox();
            this.powerSupplyState = new PictureBox();
            this.label3 = new ConsoleLabel();
            this.primaryA = new ConsoleLabel();
            this.pictureBox1 = new PictureBox();
            this.consoleLabel1 = new ConsoleLabel();
            this.consoleLabel2 = new ConsoleLabel();
            this.statusLed = new ConsoleStatusLED();
            this.powerLed = new ConsoleStatusLED();
            this.ledPanel = new ConsolePanel();
            this.autoDefrostLabel = new ConsoleLabel();
            this.schematicPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnDoorOpenState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.preheaterTemp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.preheater)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pressureAssistValveState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleLocation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.loopSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleFullPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VistaPump)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pumpLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsmLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.samplePressureDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnLeakDetectState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleLeakDetectState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.samplePressure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label23)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleSyringeHomeLED)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.injectionValveState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleSyringeValveState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.doorOpenState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.airFlowState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleOverTempState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chamberLight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label40)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label26)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eCordPresentLED)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnSerialNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label42)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnHeaterPowerPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label43)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleHeaterPowerPercent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTemp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTempSetPoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ambientTemp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleTemp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleTempSetPoint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wasteLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.strongWashName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.weakWashName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.powerSupplyDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.powerSupplyState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.primaryA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusLed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.powerLed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ledPanel)).BeginInit();
            this.ledPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.autoDefrostLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // schematicPanel
            // 
            resources.ApplyResources(this.schematicPanel, "schematicPanel");
            this.schematicPanel.Controls.Add(this.autoDefrostLabel);
            this.schematicPanel.Controls.Add(this.columnModuleSelected);
            this.schematicPanel.Controls.Add(this.consoleLabel8);
            this.schematicPanel.Controls.Add(this.columnDoorOpenState);
            this.schematicPanel.Controls.Add(this.preheaterTemp);
            this.schematicPanel.Controls.Add(this.preheater);
            this.schematicPanel.Controls.Add(this.pressureAssistValveState);
            this.schematicPanel.Controls.Add(this.sampleLocation);
            this.schematicPanel.Controls.Add(this.loopSize);
            this.schematicPanel.Controls.Add(this.sampleFullPercent);
            this.schematicPanel.Controls.Add(this.VistaPump);
            this.schematicPanel.Controls.Add(this.pumpLabel);
            this.schematicPanel.Controls.Add(this.bsmLabel);
            this.schematicPanel.Controls.Add(this.samplePressureDetail);
            this.schematicPanel.Controls.Add(this.columnLeakDetectState);
            this.schematicPanel.Controls.Add(this.sampleLeakDetectState);
            this.schematicPanel.Controls.Add(this.consoleLabel10);
            this.schematicPanel.Controls.Add(this.samplePressure);
            this.schematicPanel.Controls.Add(this.label23);
            this.schematicPanel.Controls.Add(this.sampleSyringeHomeLED);
            this.schematicPanel.Controls.Add(this.injectionValveState);
            this.schematicPanel.Controls.Add(this.sampleSyringeValveState);
            this.schematicPanel.Controls.Add(this.doorOpenState);
            this.schematicPanel.Controls.Add(this.airFlowState);
            this.schematicPanel.Controls.Add(this.sampleOverTempState);
            this.schematicPanel.Controls.Add(this.chamberLight);
            this.schematicPanel.Controls.Add(this.label12);
            this.schematicPanel.Controls.Add(this.label24);
            this.schematicPanel.Controls.Add(this.label2);
            this.schematicPanel.Controls.Add(this.label40);
            this.schematicPanel.Controls.Add(this.label4);
            this.schematicPanel.Controls.Add(this.consoleLabel7);
            this.schematicPanel.Controls.Add(this.label26);
            this.schematicPanel.Controls.Add(this.eCordPresentLED);
            this.schematicPanel.Controls.Add(this.columnSerialNumber);
            this.schematicPanel.Controls.Add(this.label42);
            this.schematicPanel.Controls.Add(this.columnHeaterPowerPercent);
            this.schematicPanel.Controls.Add(this.label43);
            this.schematicPanel.Controls.Add(this.sampleHeaterPowerPercent);
            this.schematicPanel.Controls.Add(this.columnTemp);
            this.schematicPanel.Controls.Add(this.columnTempSetPoint);
            this.schematicPanel.Controls.Add(this.consoleLabel3);
            this.schematicPanel.Controls.Add(this.ambientTemp);
            this.schematicPanel.Controls.Add(this.sampleTemp);
            this.schematicPanel.Controls.Add(this.sampleTempSetPoint);
            this.schematicPanel.Controls.Add(this.consoleLabel4);
            this.schematicPanel.Controls.Add(this.consoleLabel5);
            this.schematicPanel.Controls.Add(this.wasteLabel);
            this.schematicPanel.Controls.Add(this.strongWashName);
            this.schematicPanel.Controls.Add(this.weakWashName);
            this.schematicPanel.Controls.Add(this.consoleLabel6);
            this.schematicPanel.Controls.Add(this.powerSupplyDetail);
            this.schematicPanel.Controls.Add(this.powerSupplyState);
            this.schematicPanel.Controls.Add(this.label3);
            this.schematicPanel.Controls.Add(this.primaryA);
            this.schematicPanel.Controls.Add(this.pictureBox1);
            this.schematicPanel.Name = "schematicPanel";
            // 
            // columnModuleSelected
            // 
            resources.ApplyResources(this.columnModuleSelected, "columnModuleSelected");
            this.columnModuleSelected.ForeColor = System.Drawing.Color.FromArgb(80, 95, 110);
            this.columnModuleSelected.Name = "columnModuleSelected";
            // 
            // consoleLabel8
            // 
            this.consoleLabel8.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.consoleLabel8.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.consoleLabel8.ConsoleFontStyle = FontStyleType.LargeContent;
            this.consoleLabel8.DecimalPlaces = -1;
            this.consoleLabel8.Exclusive = false;
            resources.ApplyResources(this.consoleLabel8, "consoleLabel8");
            this.consoleLabel8.ForeColor = System.Drawing.Color.Navy;
            this.consoleLabel8.Name = "consoleLabel8";
            this.consoleLabel8.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.consoleLabel8.Offline = false;
            this.consoleLabel8.WordWrap = false;
            // 
            // columnDoorOpenState
            // 
            this.columnDoorOpenState.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.columnDoorOpenState, "columnDoorOpenState");
            this.columnDoorOpenState.Name = "columnDoorOpenState";
            this.columnDoorOpenState.TabStop = false;
            // 
            // preheaterTemp
            // 
            this.preheaterTemp.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.preheaterTemp.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.preheaterTemp.ConsoleFontStyle = FontStyleType.LargeContent;
            this.preheaterTemp.DecimalPlaces = 1;
            this.preheaterTemp.Exclusive = false;
            resources.ApplyResources(this.preheaterTemp, "preheaterTemp");
            this.preheaterTemp.ForeColor = System.Drawing.Color.Navy;
            this.preheaterTemp.Name = "preheaterTemp";
            this.preheaterTemp.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.preheaterTemp.Offline = false;
            this.preheaterTemp.WordWrap = false;
            // 
            // preheater
            // 
            this.preheater.BackColor = System.Drawing.Color.FromArgb(186, 202, 222);
            this.preheater.ConsoleBackStyle = BackgroundStyleType.LowContent;
            this.preheater.ConsoleFontStyle = FontStyleType.Line;
            this.preheater.DecimalPlaces = -1;
            this.preheater.Exclusive = false;
            resources.ApplyResources(this.preheater, "preheater");
            this.preheater.ForeColor = System.Drawing.Color.Black;
            this.preheater.Name = "preheater";
            this.preheater.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.preheater.Offline = false;
            this.preheater.WordWrap = false;
            // 
            // pressureAssistValveState
            // 
            this.pressureAssistValveState.BackColor = System.Drawing.Color.FromArgb(255, 255, 206);
            this.pressureAssistValveState.ConsoleBackStyle = BackgroundStyleType.Highlight;
            this.pressureAssistValveState.ConsoleFontStyle = FontStyleType.SmallNumericContent;
            this.pressureAssistValveState.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pressureAssistValveState.DecimalPlaces = -1;
            this.pressureAssistValveState.Exclusive = false;
            resources.ApplyResources(this.pressureAssistValveState, "pressureAssistValveState");
            this.pressureAssistValveState.ForeColor = System.Drawing.Color.Blue;
            this.pressureAssistValveState.Name = "pressureAssistValveState";
            this.pressureAssistValveState.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.pressureAssistValveState.Offline = false;
            this.pressureAssistValveState.WordWrap = false;
            this.pressureAssistValveState.Click += new System.EventHandler(this.pressureAssistValveState_Click);
            // 
            // sampleLocation
            // 
            this.sampleLocation.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.sampleLocation.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.sampleLocation.ConsoleFontStyle = FontStyleType.LargeContent;
            this.sampleLocation.DecimalPlaces = -1;
            this.sampleLocation.Exclusive = false;
            resources.ApplyResources(this.sampleLocation, "sampleLocation");
            this.sampleLocation.ForeColor = System.Drawing.Color.Navy;
            this.sampleLocation.Name = "sampleLocation";
            this.sampleLocation.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.sampleLocation.Offline = false;
            this.sampleLocation.WordWrap = false;
            // 
            // loopSize
            // 
            this.loopSize.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.loopSize.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.loopSize.ConsoleFontStyle = FontStyleType.LargeContent;
            this.loopSize.DecimalPlaces = -1;
            this.loopSize.Exclusive = false;
            resources.ApplyResources(this.loopSize, "loopSize");
            this.loopSize.ForeColor = System.Drawing.Color.Navy;
            this.loopSize.Name = "loopSize";
            this.loopSize.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.loopSize.Offline = false;
            this.loopSize.WordWrap = false;
            // 
            // sampleFullPercent
            // 
            this.sampleFullPercent.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.sampleFullPercent.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.sampleFullPercent.ConsoleFontStyle = FontStyleType.LargeContent;
            this.sampleFullPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this.sampleFullPercent.DecimalPlaces = -1;
            this.sampleFullPercent.Exclusive = false;
            resources.ApplyResources(this.sampleFullPercent, "sampleFullPercent");
            this.sampleFullPercent.ForeColor = System.Drawing.Color.Navy;
            this.sampleFullPercent.Name = "sampleFullPercent";
            this.sampleFullPercent.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.sampleFullPercent.Offline = false;
            this.sampleFullPercent.WordWrap = false;
            // 
            // VistaPump
            // 
            this.VistaPump.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.VistaPump, "VistaPump");
            this.VistaPump.Name = "VistaPump";
            this.VistaPump.TabStop = false;
            this.VistaPump.Click += new System.EventHandler(this.VistaPump_Click);
            // 
            // pumpLabel
            // 
            this.pumpLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.pumpLabel.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.pumpLabel.ConsoleFontStyle = FontStyleType.InactiveText;
            this.pumpLabel.DecimalPlaces = -1;
            this.pumpLabel.Exclusive = false;
            resources.ApplyResources(this.pumpLabel, "pumpLabel");
            this.pumpLabel.ForeColor = System.Drawing.Color.Navy;
            this.pumpLabel.Name = "pumpLabel";
            this.pumpLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.pumpLabel.Offline = false;
            this.pumpLabel.WordWrap = false;
            // 
            // bsmLabel
            // 
            this.bsmLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.bsmLabel.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.bsmLabel.ConsoleFontStyle = FontStyleType.InactiveText;
            this.bsmLabel.DecimalPlaces = -1;
            this.bsmLabel.Exclusive = false;
            resources.ApplyResources(this.bsmLabel, "bsmLabel");
            this.bsmLabel.ForeColor = System.Drawing.Color.Navy;
            this.bsmLabel.Name = "bsmLabel";
            this.bsmLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.bsmLabel.Offline = false;
            this.bsmLabel.WordWrap = false;
            // 
            // samplePressureDetail
            // 
            this.samplePressureDetail.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.samplePressureDetail, "samplePressureDetail");
            this.samplePressureDetail.Name = "samplePressureDetail";
            this.samplePressureDetail.TabStop = false;
            this.samplePressureDetail.Click += new System.EventHandler(this.samplePressureDetail_Click);
            // 
            // columnLeakDetectState
            // 
            this.columnLeakDetectState.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.columnLeakDetectState, "columnLeakDetectState");
            this.columnLeakDetectState.Name = "columnLeakDetectState";
            this.columnLeakDetectState.TabStop = false;
            // 
            // sampleLeakDetectState
            // 
            this.sampleLeakDetectState.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.sampleLeakDetectState, "sampleLeakDetectState");
            this.sampleLeakDetectState.Name = "sampleLeakDetectState";
            this.sampleLeakDetectState.TabStop = false;
            // 
            // consoleLabel10
            // 
            this.consoleLabel10.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.consoleLabel10.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.consoleLabel10.ConsoleFontStyle = FontStyleType.InactiveText;
            this.consoleLabel10.DecimalPlaces = -1;
            this.consoleLabel10.Exclusive = false;
            resources.ApplyResources(this.consoleLabel10, "consoleLabel10");
            this.consoleLabel10.ForeColor = System.Drawing.Color.Navy;
            this.consoleLabel10.Name = "consoleLabel10";
            this.consoleLabel10.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.consoleLabel10.Offline = false;
            this.consoleLabel10.WordWrap = false;
            // 
            // samplePressure
            // 
            this.samplePressure.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.samplePressure.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.samplePressure.ConsoleFontStyle = FontStyleType.LargeContent;
            this.samplePressure.DecimalPlaces = -1;
            this.samplePressure.Exclusive = false;
            resources.ApplyResources(this.samplePressure, "samplePressure");
            this.samplePressure.ForeColor = System.Drawing.Color.Navy;
            this.samplePressure.Name = "samplePressure";
            this.samplePressure.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.samplePressure.Offline = false;
            this.samplePressure.WordWrap = false;
            // 
            // label23
            // 
            this.label23.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.label23.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.label23.ConsoleFontStyle = FontStyleType.Line;
            this.label23.DecimalPlaces = -1;
            this.label23.Exclusive = false;
            resources.ApplyResources(this.label23, "label23");
            this.label23.ForeColor = System.Drawing.Color.Black;
            this.label23.Name = "label23";
            this.label23.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.label23.Offline = false;
            this.label23.WordWrap = false;
            // 
            // sampleSyringeHomeLED
            // 
            resources.ApplyResources(this.sampleSyringeHomeLED, "sampleSyringeHomeLED");
            this.sampleSyringeHomeLED.Mode = Talrelor.DALLENOR.LED.Mode.Off;
            this.sampleSyringeHomeLED.Name = "sampleSyringeHomeLED";
            // 
            // injectionValveState
            // 
            this.injectionValveState.BackColor = System.Drawing.Color.FromArgb(255, 255, 206);
            this.injectionValveState.ConsoleBackStyle = BackgroundStyleType.Highlight;
            this.injectionValveState.ConsoleFontStyle = FontStyleType.Content;
            this.injectionValveState.Cursor = System.Windows.Forms.Cursors.Hand;
            this.injectionValveState.DecimalPlaces = -1;
            this.injectionValveState.Exclusive = false;
            resources.ApplyResources(this.injectionValveState, "injectionValveState");
            this.injectionValveState.ForeColor = System.Drawing.Color.Blue;
            this.injectionValveState.Name = "injectionValveState";
            this.injectionValveState.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.injectionValveState.Offline = false;
            this.injectionValveState.WordWrap = false;
            this.injectionValveState.Click += new System.EventHandler(this.injectionValveState_Click);
            // 
            // sampleSyringeValveState
            // 
            this.sampleSyringeValveState.BackColor = System.Drawing.Color.FromArgb(255, 255, 206);
            this.sampleSyringeValveState.ConsoleBackStyle = BackgroundStyleType.Highlight;
            this.sampleSyringeValveState.ConsoleFontStyle = FontStyleType.SmallNumericContent;
            this.sampleSyringeValveState.Cursor = System.Windows.Forms.Cursors.Hand;
            this.sampleSyringeValveState.DecimalPlaces = -1;
            this.sampleSyringeValveState.Exclusive = false;
            resources.ApplyResources(this.sampleSyringeValveState, "sampleSyringeValveState");
            this.sampleSyringeValveState.ForeColor = System.Drawing.Color.Blue;
            this.sampleSyringeValveState.Name = "sampleSyringeValveState";
            this.sampleSyringeValveState.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.sampleSyringeValveState.Offline = false;
            this.sampleSyringeValveState.WordWrap = false;
            this.sampleSyringeValveState.Click += new System.EventHandler(this.sampleSyringeValveState_Click);
            // 
            // doorOpenState
            // 
            this.doorOpenState.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.doorOpenState, "doorOpenState");
            this.doorOpenState.Name = "doorOpenState";
            this.doorOpenState.TabStop = false;
            // 
            // airFlowState
            // 
            this.airFlowState.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.airFlowState, "airFlowState");
            this.airFlowState.Name = "airFlowState";
            this.airFlowState.TabStop = false;
            // 
            // sampleOverTempState
            // 
            this.sampleOverTempState.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.sampleOverTempState, "sampleOverTempState");
            this.sampleOverTempState.Name = "sampleOverTempState";
            this.sampleOverTempState.TabStop = false;
            // 
            // chamberLight
            // 
            this.chamberLight.BackColor = System.Drawing.Color.GreenYellow;
            this.chamberLight.ConsoleBackStyle = BackgroundStyleType.Undefined;
            this.chamberLight.ConsoleFontStyle = FontStyleType.Undefined;
            this.chamberLight.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chamberLight.Exclusive = false;
            resources.ApplyResources(this.chamberLight, "chamberLight");
            this.chamberLight.Name = "chamberLight";
            this.chamberLight.Offline = false;
            this.chamberLight.TabStop = false;
            this.chamberLight.ToolTipText = "";
            this.chamberLight.Click += new System.EventHandler(this.chamberLight_Click);
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.FromArgb(186, 202, 222);
            this.label12.ConsoleBackStyle = BackgroundStyleType.LowContent;
            this.label12.ConsoleFontStyle = FontStyleType.Line;
            this.label12.DecimalPlaces = -1;
            this.label12.Exclusive = false;
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.Black;
            this.label12.Name = "label12";
            this.label12.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.label12.Offline = false;
            this.label12.WordWrap = false;
            // 
            // label24
            // 
            this.label24.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.label24.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.label24.ConsoleFontStyle = FontStyleType.InactiveText;
            this.label24.DecimalPlaces = -1;
            this.label24.Exclusive = false;
            resources.ApplyResources(this.label24, "label24");
            this.label24.ForeColor = System.Drawing.Color.Navy;
            this.label24.Name = "label24";
            this.label24.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.label24.Offline = false;
            this.label24.WordWrap = false;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.label2.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.label2.ConsoleFontStyle = FontStyleType.InactiveText;
            this.label2.DecimalPlaces = -1;
            this.label2.Exclusive = false;
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Navy;
            this.label2.Name = "label2";
            this.label2.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.label2.Offline = false;
            this.label2.WordWrap = false;
            // 
            // label40
            // 
            this.label40.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.label40.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.label40.ConsoleFontStyle = FontStyleType.InactiveText;
            this.label40.DecimalPlaces = -1;
            this.label40.Exclusive = false;
            resources.ApplyResources(this.label40, "label40");
            this.label40.ForeColor = System.Drawing.Color.Navy;
            this.label40.Name = "label40";
            this.label40.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.label40.Offline = false;
            this.label40.WordWrap = false;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.label4.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.label4.ConsoleFontStyle = FontStyleType.InactiveText;
            this.label4.DecimalPlaces = -1;
            this.label4.Exclusive = false;
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Navy;
            this.label4.Name = "label4";
            this.label4.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.label4.Offline = false;
            this.label4.WordWrap = false;
            // 
            // consoleLabel7
            // 
            this.consoleLabel7.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.consoleLabel7.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.consoleLabel7.ConsoleFontStyle = FontStyleType.InactiveText;
            this.consoleLabel7.DecimalPlaces = -1;
            this.consoleLabel7.Exclusive = false;
            resources.ApplyResources(this.consoleLabel7, "consoleLabel7");
            this.consoleLabel7.ForeColor = System.Drawing.Color.Navy;
            this.consoleLabel7.Name = "consoleLabel7";
            this.consoleLabel7.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.consoleLabel7.Offline = false;
            this.consoleLabel7.WordWrap = false;
            // 
            // label26
            // 
            this.label26.BackColor = System.Drawing.Color.FromArgb(186, 202, 222);
            this.label26.ConsoleBackStyle = BackgroundStyleType.LowContent;
            this.label26.ConsoleFontStyle = FontStyleType.Line;
            this.label26.DecimalPlaces = -1;
            this.label26.Exclusive = false;
            resources.ApplyResources(this.label26, "label26");
            this.label26.ForeColor = System.Drawing.Color.Black;
            this.label26.Name = "label26";
            this.label26.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.label26.Offline = false;
            this.label26.WordWrap = false;
            // 
            // eCordPresentLED
            // 
            this.eCordPresentLED.BackColor = System.Drawing.Color.FromArgb(186, 202, 222);
            resources.ApplyResources(this.eCordPresentLED, "eCordPresentLED");
            this.eCordPresentLED.Mode = Talrelor.DALLENOR.LED.Mode.Off;
            this.eCordPresentLED.Name = "eCordPresentLED";
            // 
            // columnSerialNumber
            // 
            this.columnSerialNumber.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.columnSerialNumber.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.columnSerialNumber.ConsoleFontStyle = FontStyleType.LargeContent;
            this.columnSerialNumber.DecimalPlaces = -1;
            this.columnSerialNumber.Exclusive = false;
            resources.ApplyResources(this.columnSerialNumber, "columnSerialNumber");
            this.columnSerialNumber.ForeColor = System.Drawing.Color.Navy;
            this.columnSerialNumber.Name = "columnSerialNumber";
            this.columnSerialNumber.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.columnSerialNumber.Offline = false;
            this.columnSerialNumber.WordWrap = false;
            // 
            // label42
            // 
            this.label42.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.label42.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.label42.ConsoleFontStyle = FontStyleType.LargeContent;
            this.label42.DecimalPlaces = -1;
            this.label42.Exclusive = false;
            resources.ApplyResources(this.label42, "label42");
            this.label42.ForeColor = System.Drawing.Color.Navy;
            this.label42.Name = "label42";
            this.label42.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.label42.Offline = false;
            this.label42.WordWrap = false;
            // 
            // columnHeaterPowerPercent
            // 
            this.columnHeaterPowerPercent.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.columnHeaterPowerPercent.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.columnHeaterPowerPercent.ConsoleFontStyle = FontStyleType.LargeContent;
            this.columnHeaterPowerPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this.columnHeaterPowerPercent.DecimalPlaces = -1;
            this.columnHeaterPowerPercent.Exclusive = false;
            resources.ApplyResources(this.columnHeaterPowerPercent, "columnHeaterPowerPercent");
            this.columnHeaterPowerPercent.ForeColor = System.Drawing.Color.Navy;
            this.columnHeaterPowerPercent.Name = "columnHeaterPowerPercent";
            this.columnHeaterPowerPercent.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.columnHeaterPowerPercent.Offline = false;
            this.columnHeaterPowerPercent.WordWrap = false;
            // 
            // label43
            // 
            this.label43.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.label43.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.label43.ConsoleFontStyle = FontStyleType.LargeContent;
            this.label43.DecimalPlaces = -1;
            this.label43.Exclusive = false;
            resources.ApplyResources(this.label43, "label43");
            this.label43.ForeColor = System.Drawing.Color.Navy;
            this.label43.Name = "label43";
            this.label43.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.label43.Offline = false;
            this.label43.WordWrap = false;
            // 
            // sampleHeaterPowerPercent
            // 
            this.sampleHeaterPowerPercent.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.sampleHeaterPowerPercent.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.sampleHeaterPowerPercent.ConsoleFontStyle = FontStyleType.LargeContent;
            this.sampleHeaterPowerPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this.sampleHeaterPowerPercent.DecimalPlaces = -1;
            this.sampleHeaterPowerPercent.Exclusive = false;
            resources.ApplyResources(this.sampleHeaterPowerPercent, "sampleHeaterPowerPercent");
            this.sampleHeaterPowerPercent.ForeColor = System.Drawing.Color.Navy;
            this.sampleHeaterPowerPercent.Name = "sampleHeaterPowerPercent";
            this.sampleHeaterPowerPercent.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.sampleHeaterPowerPercent.Offline = false;
            this.sampleHeaterPowerPercent.WordWrap = false;
            // 
            // columnTemp
            // 
            this.columnTemp.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.columnTemp.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.columnTemp.ConsoleFontStyle = FontStyleType.LargeContent;
            this.columnTemp.DecimalPlaces = 1;
            this.columnTemp.Exclusive = false;
            resources.ApplyResources(this.columnTemp, "columnTemp");
            this.columnTemp.ForeColor = System.Drawing.Color.Navy;
            this.columnTemp.Name = "columnTemp";
            this.columnTemp.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.columnTemp.Offline = false;
            this.columnTemp.WordWrap = false;
            // 
            // columnTempSetPoint
            // 
            this.columnTempSetPoint.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.columnTempSetPoint.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.columnTempSetPoint.ConsoleFontStyle = FontStyleType.Content;
            this.columnTempSetPoint.Cursor = System.Windows.Forms.Cursors.Hand;
            this.columnTempSetPoint.DecimalPlaces = 1;
            this.columnTempSetPoint.Exclusive = false;
            resources.ApplyResources(this.columnTempSetPoint, "columnTempSetPoint");
            this.columnTempSetPoint.ForeColor = System.Drawing.Color.Blue;
            this.columnTempSetPoint.Name = "columnTempSetPoint";
            this.columnTempSetPoint.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.columnTempSetPoint.Offline = false;
            this.columnTempSetPoint.WordWrap = false;
            this.columnTempSetPoint.Click += new System.EventHandler(this.columnTemp_Click);
            // 
            // consoleLabel3
            // 
            this.consoleLabel3.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.consoleLabel3.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.consoleLabel3.ConsoleFontStyle = FontStyleType.LargeContent;
            this.consoleLabel3.DecimalPlaces = -1;
            this.consoleLabel3.Exclusive = false;
            resources.ApplyResources(this.consoleLabel3, "consoleLabel3");
            this.consoleLabel3.ForeColor = System.Drawing.Color.Navy;
            this.consoleLabel3.Name = "consoleLabel3";
            this.consoleLabel3.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.consoleLabel3.Offline = false;
            this.consoleLabel3.WordWrap = false;
            // 
            // ambientTemp
            // 
            this.ambientTemp.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.ambientTemp.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.ambientTemp.ConsoleFontStyle = FontStyleType.LargeContent;
            this.ambientTemp.DecimalPlaces = 1;
            this.ambientTemp.Exclusive = false;
            resources.ApplyResources(this.ambientTemp, "ambientTemp");
            this.ambientTemp.ForeColor = System.Drawing.Color.Navy;
            this.ambientTemp.Name = "ambientTemp";
            this.ambientTemp.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.ambientTemp.Offline = false;
            this.ambientTemp.WordWrap = false;
            // 
            // sampleTemp
            // 
            this.sampleTemp.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.sampleTemp.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.sampleTemp.ConsoleFontStyle = FontStyleType.LargeContent;
            this.sampleTemp.DecimalPlaces = 1;
            this.sampleTemp.Exclusive = false;
            resources.ApplyResources(this.sampleTemp, "sampleTemp");
            this.sampleTemp.ForeColor = System.Drawing.Color.Navy;
            this.sampleTemp.Name = "sampleTemp";
            this.sampleTemp.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.sampleTemp.Offline = false;
            this.sampleTemp.WordWrap = false;
            // 
            // sampleTempSetPoint
            // 
            this.sampleTempSetPoint.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.sampleTempSetPoint.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.sampleTempSetPoint.ConsoleFontStyle = FontStyleType.Content;
            this.sampleTempSetPoint.Cursor = System.Windows.Forms.Cursors.Hand;
            this.sampleTempSetPoint.DecimalPlaces = 1;
            this.sampleTempSetPoint.Exclusive = false;
            resources.ApplyResources(this.sampleTempSetPoint, "sampleTempSetPoint");
            this.sampleTempSetPoint.ForeColor = System.Drawing.Color.Blue;
            this.sampleTempSetPoint.Name = "sampleTempSetPoint";
            this.sampleTempSetPoint.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.sampleTempSetPoint.Offline = false;
            this.sampleTempSetPoint.WordWrap = false;
            this.sampleTempSetPoint.Click += new System.EventHandler(this.sampleTemp_Click);
            // 
            // consoleLabel4
            // 
            this.consoleLabel4.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.consoleLabel4.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.consoleLabel4.ConsoleFontStyle = FontStyleType.InactiveText;
            this.consoleLabel4.DecimalPlaces = -1;
            this.consoleLabel4.Exclusive = false;
            resources.ApplyResources(this.consoleLabel4, "consoleLabel4");
            this.consoleLabel4.ForeColor = System.Drawing.Color.Navy;
            this.consoleLabel4.Name = "consoleLabel4";
            this.consoleLabel4.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.consoleLabel4.Offline = false;
            this.consoleLabel4.WordWrap = false;
            // 
            // consoleLabel5
            // 
            this.consoleLabel5.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.consoleLabel5.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.consoleLabel5.ConsoleFontStyle = FontStyleType.InactiveText;
            this.consoleLabel5.DecimalPlaces = -1;
            this.consoleLabel5.Exclusive = false;
            resources.ApplyResources(this.consoleLabel5, "consoleLabel5");
            this.consoleLabel5.ForeColor = System.Drawing.Color.Navy;
            this.consoleLabel5.Name = "consoleLabel5";
            this.consoleLabel5.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.consoleLabel5.Offline = false;
            this.consoleLabel5.WordWrap = false;
            // 
            // wasteLabel
            // 
            this.wasteLabel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.wasteLabel.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.wasteLabel.ConsoleFontStyle = FontStyleType.InactiveText;
            this.wasteLabel.DecimalPlaces = -1;
            this.wasteLabel.Exclusive = false;
            resources.ApplyResources(this.wasteLabel, "wasteLabel");
            this.wasteLabel.ForeColor = System.Drawing.Color.Navy;
            this.wasteLabel.Name = "wasteLabel";
            this.wasteLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.wasteLabel.Offline = false;
            this.wasteLabel.WordWrap = false;
            // 
            // strongWashName
            // 
            this.strongWashName.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.strongWashName.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.strongWashName.ConsoleFontStyle = FontStyleType.LargeContent;
            this.strongWashName.DecimalPlaces = -1;
            this.strongWashName.Exclusive = false;
            resources.ApplyResources(this.strongWashName, "strongWashName");
            this.strongWashName.ForeColor = System.Drawing.Color.Navy;
            this.strongWashName.Name = "strongWashName";
            this.strongWashName.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.strongWashName.Offline = false;
            this.strongWashName.WordWrap = false;
            // 
            // weakWashName
            // 
            this.weakWashName.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.weakWashName.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.weakWashName.ConsoleFontStyle = FontStyleType.LargeContent;
            this.weakWashName.DecimalPlaces = -1;
            this.weakWashName.Exclusive = false;
            resources.ApplyResources(this.weakWashName, "weakWashName");
            this.weakWashName.ForeColor = System.Drawing.Color.Navy;
            this.weakWashName.Name = "weakWashName";
            this.weakWashName.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.weakWashName.Offline = false;
            this.weakWashName.WordWrap = false;
            // 
            // consoleLabel6
            // 
            this.consoleLabel6.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.consoleLabel6.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.consoleLabel6.ConsoleFontStyle = FontStyleType.InactiveText;
            this.consoleLabel6.DecimalPlaces = -1;
            this.consoleLabel6.Exclusive = false;
            resources.ApplyResources(this.consoleLabel6, "consoleLabel6");
            this.consoleLabel6.ForeColor = System.Drawing.Color.Navy;
            this.consoleLabel6.Name = "consoleLabel6";
            this.consoleLabel6.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.consoleLabel6.Offline = false;
            this.consoleLabel6.WordWrap = false;
            // 
            // powerSupplyDetail
            // 
            this.powerSupplyDetail.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.powerSupplyDetail, "powerSupplyDetail");
            this.powerSupplyDetail.Name = "powerSupplyDetail";
            this.powerSupplyDetail.TabStop = false;
            this.powerSupplyDetail.Click += new System.EventHandler(this.powerSupplyDetail_Click);
            // 
            // powerSupplyState
            // 
            resources.ApplyResources(this.powerSupplyState, "powerSupplyState");
            this.powerSupplyState.Name = "powerSupplyState";
            this.powerSupplyState.TabStop = false;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(186, 202, 222);
            this.label3.ConsoleBackStyle = BackgroundStyleType.LowContent;
            this.label3.ConsoleFontStyle = FontStyleType.Line;
            this.label3.DecimalPlaces = -1;
            this.label3.Exclusive = false;
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Name = "label3";
            this.label3.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.label3.Offline = false;
            this.label3.WordWrap = false;
            // 
            // primaryA
            // 
            this.primaryA.BackColor = System.Drawing.Color.FromArgb(186, 202, 222);
            this.primaryA.ConsoleBackStyle = BackgroundStyleType.LowContent;
            this.primaryA.ConsoleFontStyle = FontStyleType.Line;
            this.primaryA.DecimalPlaces = -1;
            this.primaryA.Exclusive = false;
            resources.ApplyResources(this.primaryA, "primaryA");
            this.primaryA.ForeColor = System.Drawing.Color.Black;
            this.primaryA.Name = "primaryA";
            this.primaryA.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.primaryA.Offline = false;
            this.primaryA.WordWrap = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // consoleLabel1
            // 
            this.consoleLabel1.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.consoleLabel1.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.consoleLabel1.ConsoleFontStyle = FontStyleType.TinyContent;
            this.consoleLabel1.DecimalPlaces = -1;
            this.consoleLabel1.Exclusive = false;
            resources.ApplyResources(this.consoleLabel1, "consoleLabel1");
            this.consoleLabel1.ForeColor = System.Drawing.Color.Navy;
            this.consoleLabel1.Name = "consoleLabel1";
            this.consoleLabel1.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.consoleLabel1.Offline = false;
            this.consoleLabel1.WordWrap = false;
            // 
            // consoleLabel2
            // 
            this.consoleLabel2.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.consoleLabel2.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.consoleLabel2.ConsoleFontStyle = FontStyleType.TinyContent;
            this.consoleLabel2.DecimalPlaces = -1;
            this.consoleLabel2.Exclusive = false;
            resources.ApplyResources(this.consoleLabel2, "consoleLabel2");
            this.consoleLabel2.ForeColor = System.Drawing.Color.Navy;
            this.consoleLabel2.Name = "consoleLabel2";
            this.consoleLabel2.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.consoleLabel2.Offline = false;
            this.consoleLabel2.WordWrap = false;
            // 
            // statusLed
            // 
            resources.ApplyResources(this.statusLed, "statusLed");
            this.statusLed.Mode = Talrelor.DALLENOR.LED.Mode.Off;
            this.statusLed.Name = "statusLed";
            this.statusLed.TabStop = false;
            // 
            // powerLed
            // 
            resources.ApplyResources(this.powerLed, "powerLed");
            this.powerLed.Mode = Talrelor.DALLENOR.LED.Mode.Off;
            this.powerLed.Name = "powerLed";
            // 
            // ledPanel
            // 
            resources.ApplyResources(this.ledPanel, "ledPanel");
            this.ledPanel.BackColor = System.Drawing.Color.FromArgb(213, 223, 238);
            this.ledPanel.ConsoleBackStyle = BackgroundStyleType.Inactive;
            this.ledPanel.ConsoleFontStyle = FontStyleType.TinyContent;
            this.ledPanel.Controls.Add(this.consoleLabel1);
            this.ledPanel.Controls.Add(this.consoleLabel2);
            this.ledPanel.Controls.Add(this.statusLed);
            this.ledPanel.Controls.Add(this.powerLed);
            this.ledPanel.Exclusive = false;
            this.ledPanel.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.ledPanel.Name = "ledPanel";
            this.ledPanel.Offline = false;
            this.ledPanel.RoundedCorners = true;
            // 
            // autoDefrostLabel
            // 
            this.autoDefrostLabel.BackColor = System.Drawing.Color.FromArgb(240, 255, 240);
            this.autoDefrostLabel.ConsoleBackStyle = BackgroundStyleType.HighContent;
            this.autoDefrostLabel.ConsoleFontStyle = FontStyleType.LargeContent;
            this.autoDefrostLabel.DecimalPlaces = -1;
            this.autoDefrostLabel.Exclusive = false;
            resources.ApplyResources(this.autoDefrostLabel, "autoDefrostLabel");
            this.autoDefrostLabel.ForeColor = System.Drawing.Color.Navy;
            this.autoDefrostLabel.Name = "autoDefrostLabel";
            this.autoDefrostLabel.NumericFormat = ConsoleLabel.NumericFormatEnum.FLOAT;
            this.autoDefrostLabel.Offline = false;
            this.autoDefrostLabel.WordWrap = false;
            // 
            // SMDISchematicForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.ledPanel);
            this.Controls.Add(this.schematicPanel);
            this.ForeColor = System.Drawing.Color.Navy;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.Name = "SMDISchematicForm";
            this.Activated += new System.EventHandler(this.SMSchematicForm_Activated);
            this.Deactivate += new System.EventHandler(this.SMSchematicForm_Deactivate);
            this.Resize += new System.EventHandler(this.SMSchematicForm_Resize);
            this.schematicPanel.ResumeLayout(false);
            this.schematicPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnDoorOpenState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.preheaterTemp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.preheater)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pressureAssistValveState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleLocation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.loopSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleFullPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VistaPump)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pumpLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsmLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.samplePressureDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnLeakDetectState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleLeakDetectState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.samplePressure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleSyringeHomeLED)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.injectionValveState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleSyringeValveState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.doorOpenState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.airFlowState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleOverTempState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chamberLight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label40)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label26)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eCordPresentLED)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnSerialNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label42)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnHeaterPowerPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label43)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleHeaterPowerPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTemp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTempSetPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ambientTemp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleTemp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleTempSetPoint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wasteLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.strongWashName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.weakWashName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.powerSupplyDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.powerSupplyState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.primaryA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusLed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.powerLed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ledPanel)).EndInit();
            this.ledPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.autoDefrostLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Applies one status snapshot to the schematic. The snapshot is expected to be the status
        /// XML as a string, since it is cast to string. A null snapshot updates only the power and
        /// status LEDs. Any exception is logged, and controls updated before it keep their new
        /// values.
        /// </summary>
        private void realtimeThread_DisplayStatusDataEvent(object oStatusXml)
        {
            try
            {
                // Set on every call, so the offline look follows the instrument even when no
                // status text arrived.
                base.Offline = !InstrumentGlobals<Talrelor.DALLENOR.Remote.IRemoteSM>.IsOnline(InstrumentID);
                if (oStatusXml != null)
                {
                    // Each refresh rebuilds autosamplerRoot from the latest status XML. The detail
                    // popups read values from it, so they show the last refresh, not live data.
                    string statusXml = (string)oStatusXml;
                    // LoadXml throws on malformed text before autosamplerRoot is assigned. In that
                    // case the popups keep reading the previous snapshot.
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(statusXml);
                    autosamplerRoot = doc.DocumentElement;
                    // The LEDs are set before any node is read. A missing node below throws out of
                    // the method, but the LEDs have already been updated.
                    sampleManagerTopForm.SetLeds(this, doc, powerLed, statusLed);

                    // The leading space separates the number from the unit. For example, a
                    // localized "1234" becomes "1234 psi" when the units are psi.
                    string pressureUnitAbbr = " " + Globals.PressureUnits;

                    // Image 1 is shown while this client holds the exclusive lock and image 0
                    // otherwise.
                    toolbar.SetButtonImage(ConsoleToolBar.ToolButton.ReleaseLockOffline, InstrumentGlobals<Talrelor.DALLENOR.Remote.IRemoteSM>.IsExclusive(InstrumentID) ? 1 : 0);
                    // This is compared against the localized enumeration text, not a number. While
                    // the instrument is initializing, the release/lock button stays disabled in
                    // both branches below.
                    bool isInitializing = autosamplerRoot["State"].InnerText == Resources.GetICSEnumeration("tSystemState", "SystemStateInitializing_0");
                    // If this client holds the exclusive lock but the system is not interactive,
                    // the button is disabled and Exclusive is left as it was. Otherwise Exclusive
                    // is true unless the status reports an exclusive lock that this client holds.
                    if (InstrumentGlobals<Talrelor.DALLENOR.Remote.IRemoteSM>.IsExclusive(InstrumentID) && !_IsInteractive)
                    {
                        toolbar.EnableButton(ConsoleToolBar.ToolButton.ReleaseLockOffline, false);
                    }
                    else if (autosamplerRoot["IsExclusive"].InnerText == "true")
                    {
                        // Exclusive ends up false when this client holds the lock itself. The
                        // button is enabled only in that case, so the owner can release it.
                        Exclusive = !InstrumentGlobals<Talrelor.DALLENOR.Remote.IRemoteSM>.IsExclusive(InstrumentID);
                        // Worked case: the status reports an exclusive lock and this client holds
                        // it, so Exclusive becomes false and the button is enabled unless the
                        // instrument is initializing. If another client holds the lock, Exclusive
                        // becomes true and the button is disabled.
                        toolbar.EnableButton(ConsoleToolBar.ToolButton.ReleaseLockOffline, !isInitializing && InstrumentGlobals<Talrelor.DALLENOR.Remote.IRemoteSM>.IsExclusive(InstrumentID));
                    }
                    else
                    {
                        // With no exclusive lock reported, the form is marked exclusive and the
                        // button is usable whenever the instrument is not initializing.
                        Exclusive = true;
                        toolbar.EnableButton(ConsoleToolBar.ToolButton.ReleaseLockOffline, !isInitializing);
                    }

                    // Wash names and loop size are copied as plain text. Loop size has its
                    // microlitre units set in the constructor.
                    weakWashName.TruncatedText = autosamplerRoot["WeakWashName"].InnerText;
                    strongWashName.TruncatedText = autosamplerRoot["StrongWashName"].InnerText;
                    loopSize.TruncatedText = autosamplerRoot["LoopSizeUl"].InnerText;

                    // Column and sample temperatures go to Text, not TruncatedText. DecimalPlaces
                    // = 1 on these labels formats them.
                    columnTemp.Text = autosamplerRoot["ColumnTemperatureDegC"].InnerText;
                    sampleTemp.Text = autosamplerRoot["SampleTemperatureDegC"].InnerText;

                    // Column temperature labels are shown only when a column heater was reported
                    // at construction. The flag is not refreshed here.
                    ShowColumnParameters(_HasColumnHeater);

                    // check for auto defrost in this instrument, verify server support first
                    if (hasAutoDefrost)
                        CheckAutoDefrostEnabled();

                    // The text is written even while the label is hidden, so it is already correct
                    // if the label is shown.
                    if (hasAutoDefrost && autoDefrostEnabled)
                        autoDefrostLabel.Text = Resources.GetString("AutoDefrost_Enabled");
                    else
                        autoDefrostLabel.Text = Resources.GetString("AutoDefrost_Disabled");

                    // Only the exact text "true" counts as present. Any other value hides the
                    // preheater value labels.
                    if (autosamplerRoot["IsPreHeaterPresent"].InnerText == "true")
                    {
                        preheater.Visible = true;
                        preheater.Text = Resources.GetString("SMSchematicForm_ActivePreheater");
                        preheaterTemp.Visible = true;
                        consoleLabel8.Visible = true;
                        // The preheater temperature node is read only when a preheater is
                        // reported, so its absence otherwise does not stop the update.
                        preheaterTemp.Text = autosamplerRoot["ColumnPreheaterTemperatureDegC"].InnerText;
                    }
                    else
                    {
                        preheater.Visible = false;
                        preheater.Text = Resources.GetString("SMSchematicForm_NoActivePreheater");
                        preheaterTemp.Visible = false;
                        consoleLabel8.Visible = false;
                    }

                    string currentColumnState = autosamplerRoot["ColumnTempState"].InnerText;
                    // When the heater is off, the label shows the local "Off" word instead of the
                    // set point. columnTemp_Click converts that word back to the remote Off value.
                    if (currentColumnState == Resources.GetICSEnumeration("gBoolean", "BooleanOff_0B"))
                        currentColumnState = Resources.GetString("SM_MixedCase_Off");
                    else
                        currentColumnState = autosamplerRoot["ColumnTempSetPointDegC"].InnerText;
                    columnTempSetPoint.TruncatedText = currentColumnState;

                    // The sample set point follows the same Off substitution as the column set
                    // point above, and sampleTemp_Click converts it back in the same way.
                    string currentSampleState = autosamplerRoot["SampleTempState"].InnerText;
                    if (currentSampleState == Resources.GetICSEnumeration("gBoolean", "BooleanOff_0B"))
                        currentSampleState = Resources.GetString("SM_MixedCase_Off");
                    else
                        currentSampleState = autosamplerRoot["SampleTempSetPointDegC"].InnerText;
                    sampleTempSetPoint.TruncatedText = currentSampleState;

                    // Ambient temperature goes to Text like the other temperatures and is
                    // formatted to one decimal place by its label.
                    ambientTemp.Text = autosamplerRoot["AmbientTemperatureDegC"].InnerText;
                    // The pressure is localized from psi and followed by a space and the current
                    // unit, for example "1234 psi".
                    samplePressure.TruncatedText = Globals.LocalizePressure(autosamplerRoot["SamplePressurePsi"].InnerText) + pressureUnitAbbr;
                    // Serial number text as reported. It may be empty when no smart column is
                    // fitted.
                    string mSerNum = autosamplerRoot["SmartColumnSerialNumber"].InnerText;
                    // An empty serial number clears the label, so the "SN" prefix is never shown
                    // alone.
                    if (mSerNum.Length > 0)
                        columnSerialNumber.TruncatedText = Resources.GetString("SM_SchematicForm_SN") + mSerNum;
                    else
                        columnSerialNumber.TruncatedText = "";

                    // Location and heater percentages are copied as text. The percent units on the
                    // heater labels were set in the constructor.
                    sampleLocation.TruncatedText = autosamplerRoot["SampleLocation"].InnerText;
                    columnHeaterPowerPercent.TruncatedText = autosamplerRoot["ColumnHeaterPercentPower"].InnerText;
                    sampleHeaterPowerPercent.TruncatedText = autosamplerRoot["SampleHeaterPercentPower"].InnerText;

                    // Syringe fill and valve positions are shown as the status reports them. The
                    // valve click handlers compare this text with localized strings to preselect a
                    // dialog option.
                    sampleFullPercent.TruncatedText = autosamplerRoot["SampleSyrPercentFull"].InnerText;
                    sampleSyringeValveState.TruncatedText = autosamplerRoot["SampleSyrValveState"].InnerText;
                    injectionValveState.TruncatedText = autosamplerRoot["InjectionValveState"].InnerText;
                    // Only "true" shows the local On word, and any other value shows Off.
                    // pressureAssistValveState_Click reads this text back to preselect its dialog.
                    pressureAssistValveState.TruncatedText = autosamplerRoot["SolValPressureAssist"].InnerText == "true" ? Resources.GetString("SM_MixedCase_On") : Resources.GetString("SM_MixedCase_Off");
                    // The home-sensor LED is lit only for the exact text "true".
                    sampleSyringeHomeLED.Mode = autosamplerRoot["SampleSyrHomeSensor"].InnerText == "true" ? LED.Mode.On : LED.Mode.Off;

                    eCordPresentLED.Mode = autosamplerRoot["HasSmartColumn"].InnerText == "true" ? LED.Mode.On : LED.Mode.Off;
                    // HasSmartColumn is read twice: first as "true"/"false" for the LED, then as
                    // an integer e-cord state. If the text is "true" or "false", Convert.ToInt32
                    // throws and the rest of this update (switch box label, door, light and leak
                    // images) is skipped for that cycle. When the switch runs, its result replaces
                    // the mode set on the line above.
                    switch ((Talrelor.DALLENOR.Remote.ServerLibEnum.ECordStates)Convert.ToInt32(autosamplerRoot["HasSmartColumn"].InnerText))
                    {
                        // Both reading and not_reading count as a connected e-cord and light the
                        // LED. off clears it, error shows the error mode, and any other integer
                        // gives Undefined.
                        case Talrelor.DALLENOR.Remote.ServerLibEnum.ECordStates.reading:
                        case Talrelor.DALLENOR.Remote.ServerLibEnum.ECordStates.not_reading:
                            eCordPresentLED.Mode = LED.Mode.On;
                            break;
                        case Talrelor.DALLENOR.Remote.ServerLibEnum.ECordStates.off:
                            eCordPresentLED.Mode = LED.Mode.Off;
                            break;
                        case Talrelor.DALLENOR.Remote.ServerLibEnum.ECordStates.error:
                            eCordPresentLED.Mode = LED.Mode.Error;
                            break;
                        default:
                            eCordPresentLED.Mode = LED.Mode.Undefined;
                            break;
                    }
                    // E-Cord related parameters
                    if (_HasSwitchbox)
                    {
                        // The selection is written only when non-empty. An empty value leaves the
                        // previous selection text on screen.
                        string cmSel = autosamplerRoot["ColumnModuleSelection"].InnerText;
                        if (!string.IsNullOrEmpty(cmSel))
                            columnModuleSelected.Text = string.Format(Resources.GetString("Parenthesis"), cmSel);
                    }

                    // The meanings are opposite here: "true" air flow shows the normal image, but
                    // "true" over-temperature shows the error image.
                    airFlowState.Image = autosamplerRoot["AirFlowDetectState"].InnerText == "true" ? airFlowOnBm : airFlowOffBm;
                    sampleOverTempState.Image = autosamplerRoot["SampleOverTempSensor"].InnerText == "true" ? overTempErrorBm : overTempOkBm;
                    doorOpenState.Image = autosamplerRoot["IsDoorOpen"].InnerText == "true" ? doorOpenBm : doorClosedBm;
                    // The column heater door reuses the sample door bitmaps.
                    columnDoorOpenState.Image = autosamplerRoot["IsColumnHeaterDoorOpen"].InnerText == "true" ? doorOpenBm : doorClosedBm;
                    // The chamber light image set here is the reference that chamberLight_Click
                    // tests.
                    chamberLight.Image = autosamplerRoot["IsChamberLightOn"].InnerText == "true" ? lightOnBm : lightOffBm;

                    string leakState = autosamplerRoot["SampleLeakDetectState"].InnerText;
                    string leakConfig = autosamplerRoot["SampleLeakDetectConfig"].InnerText;
                    // The sensor is shown only when its state is neither of the two enumeration
                    // values tested here. Detected and disabled only pick which image is drawn. A
                    // disabled config outranks a detected leak.
                    bool leakPresent = leakState != Resources.GetICSEnumeration("tLeakDetectorState", "LeakDetectorState_3") &&
                               leakState != Resources.GetICSEnumeration("tLeakDetectorState", "LeakDetectorState_4");
                    bool leakDetected = leakState == Resources.GetICSEnumeration("tLeakDetectorState", "LeakDetectorState_1");
                    bool leakDisabled = leakConfig == Resources.GetICSEnumeration("tLeakDetectorConfig", "LeakDetectorConfig_1");
                    if (leakDisabled)
                        sampleLeakDetectState.Image = leakSensorDisabledBm;
                    else if (leakDetected)
                        sampleLeakDetectState.Image = leakSensorLeakDetectedBm;
                    else
                        sampleLeakDetectState.Image = leakSensorOkBm;
                    // Visibility is set after the image, so a hidden sensor still carries the
                    // right image if it becomes present on a later refresh.
                    sampleLeakDetectState.Visible = leakPresent;

                    // The column leak sensor follows the same rules as the sample leak sensor
                    // above, using the Col* status nodes.
                    leakState = autosamplerRoot["ColLeakDetectState"].InnerText;
                    // Worked case: a column state equal to LeakDetectorState_1 with a config other
                    // than LeakDetectorConfig_1 shows the leak image and is visible. The same
                    // state with LeakDetectorConfig_1 shows the disabled image instead.
                    leakConfig = autosamplerRoot["ColLeakDetectConfig"].InnerText;
                    leakPresent = leakState != Resources.GetICSEnumeration("tLeakDetectorState", "LeakDetectorState_3") &&
                                 leakState != Resources.GetICSEnumeration("tLeakDetectorState", "LeakDetectorState_4");
                    leakDetected = leakState == Resources.GetICSEnumeration("tLeakDetectorState", "LeakDetectorState_1");
                    leakDisabled = leakConfig == Resources.GetICSEnumeration("tLeakDetectorConfig", "LeakDetectorConfig_1");
                    if (leakDisabled)
                        columnLeakDetectState.Image = leakSensorDisabledBm;
                    else if (leakDetected)
                        columnLeakDetectState.Image = leakSensorLeakDetectedBm;
                    else
                        columnLeakDetectState.Image = leakSensorOkBm;
                    columnLeakDetectState.Visible = leakPresent;
                }
                else
                {
                    // to support Online/Offline we need to send IInstrument interface, but handle null values here
                    sampleManagerTopForm.SetLeds(this, null, powerLed, statusLed);
                }
            }
            catch (Exception ex)
            {
                // The log names this handler. The next refresh tries the whole update again.
                TraceLog.WriteException(ex, @"Error in SMSchematicForm.realtimeThread_DisplayStatusDataEvent");
            }
        }

        /// <summary>
        /// Check to see if Auto Defrost is enabled or disabled, 
        /// and also, if HasAutoDefrost is true, ensure autosampler config has that node and pick up the value from there.
        /// </summary>
        private void CheckAutoDefrostEnabled()
        {
            // AutosamplerConfig is fetched twice, here and in the try. Only the second fetch is
            // guarded against exceptions.
            if (iRemoteSM2 != null && iRemoteSM2.AutosamplerConfig != null)
            {
                // Any failure below leaves autoDefrostEnabled at its previous value.
                try
                {
                    string asConfig = iRemoteSM2.AutosamplerConfig;
                    // An empty configuration string also leaves the previous value.
                    if (!string.IsNullOrEmpty(asConfig))
                    {
                        XmlDocument doc = new XmlDocument();
                        // The configuration is parsed fresh on each call and only the
                        // EnableAutoDefrost child of the root is read.
                        doc.LoadXml(asConfig);
                        // we know that 1.5.4 firmware or greater understands this node, and the previous
                        //  check to the autosampler config FW value also verifies that a version greater than 1.5.4 (1.71) is supported, so 
                        //  we should not get a null value, but check just in case
                        if (doc.DocumentElement["EnableAutoDefrost"] != null)
                            autoDefrostEnabled = Convert.ToBoolean(doc.DocumentElement["EnableAutoDefrost"].InnerText);
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, not the stack.
                    TraceLog.WriteException(string.Format("Loading autosampler configuration exception: {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Opens the log-entry dialog modally and returns when it closes.
        /// </summary>
        private void menuItem33_Click(object sender, EventArgs e)
        {
            AddLogEntry addLogEntry = new AddLogEntry();
            addLogEntry.ShowDialog();
        }

        /// <summary>
        /// Runs on every resize, so the borderless form never regains a control box, minimize or
        /// maximize button.
        /// </summary>
        private void SMSchematicForm_Resize(object sender, EventArgs e)
        {
            ControlBox = false;
            MinimizeBox = false;
            MaximizeBox = false;
        }

        private void pressureAssistValveState_Click(object sender, EventArgs e)
        {
            // Uses the shared help file and keyword set by the constructor.
            RadioParameterForm form = new RadioParameterForm(helpFile, helpKeyword);
            form.Text = Resources.GetString("SMDI_WashValve");
            form.Prompt = Resources.GetString("SM_ValvePosition");  // "Position:"
            form.Option1 = Resources.GetString("SM_UpperCase_OFF");
            form.Option2 = Resources.GetString("SM_UpperCase_ON");
            // The current position is taken from the displayed On text. Any other text preselects
            // OFF.
            form.Setting = pressureAssistValveState.Text == Resources.GetString("SM_MixedCase_On") ? 1 : 0;

            // Cancel sends nothing. On OK, option index 1 (ON) sends true and 0 (OFF) sends false.
            // The label changes only when the next status refresh arrives.
            if (form.ShowDialog() == DialogResult.OK)
                iRemoteSM.SetPressureAssistValve(form.Setting != 0);
        }

        private void sampleSyringeValveState_Click(object sender, EventArgs e)
        {
            RadioParameterForm form = new RadioParameterForm(helpFile, helpKeyword);
            form.Text = Resources.GetString("SM_SampleSyringeValve");
            form.Prompt = Resources.GetString("SM_ValvePosition"); // "Position:"
            form.Option1 = Resources.GetString("SM_Needle") + Resources.GetString("SM_SchematicForm_SampSyrToNeedle");
            form.Option2 = Resources.GetString("SM_Fill") + Resources.GetString("SM_SchematicForm_SampSyrToWashSol");
            form.Option3 = Resources.GetString("SM_Bypass") + Resources.GetString("SM_SchematicForm_WashSolToNeedle");

            // Unrecognized label text preselects option 2, as Bypass does.
            if (sampleSyringeValveState.Text == Resources.GetString("SM_Needle")) form.Setting = 0;
            else if (sampleSyringeValveState.Text == Resources.GetString("SM_Fill")) form.Setting = 1;
            else if (sampleSyringeValveState.Text == Resources.GetString("SM_Bypass")) form.Setting = 2;
            else form.Setting = 2;

            // Cancel leaves the valve alone. The label is not updated here but on a later refresh.
            if (form.ShowDialog() == DialogResult.OK)
            {
                // map to the newer enumeration (from remote)
                Talrelor.DALLENOR.Remote.ServerLibEnum.SampleSyringeValvePosition samplePos = Talrelor.DALLENOR.Remote.ServerLibEnum.SampleSyringeValvePosition.SampleSyringeValvePosition_Unknown;
                // Dialog indices map to the remote enumeration as Needle=0, Fill=1 (Wash),
                // Bypass=2 (Pump). Only a mapped position is sent.
                switch (form.Setting)
                {
                    case 0:
                        samplePos = Talrelor.DALLENOR.Remote.ServerLibEnum.SampleSyringeValvePosition.SampleSyringeValvePosition_Needle;
                        break;
                    case 1:
                        samplePos = Talrelor.DALLENOR.Remote.ServerLibEnum.SampleSyringeValvePosition.SampleSyringeValvePosition_Wash;
                        break;
                    case 2:
                        samplePos = Talrelor.DALLENOR.Remote.ServerLibEnum.SampleSyringeValvePosition.SampleSyringeValvePosition_Pump;
                        break;
                    default:
                        break;
                }
                // A setting outside 0 to 2 leaves the position Unknown, and no command is sent.
                if (samplePos != Talrelor.DALLENOR.Remote.ServerLibEnum.SampleSyringeValvePosition.SampleSyringeValvePosition_Unknown)
                    SMGlobals.Compat(iRemoteSM.Name).SetSampleSyringeValvePosition(samplePos);                   
            }
        }

        /// <summary>
        /// The chosen position is sent through the compatibility object looked up by instrument
        /// name, not directly through iRemoteSM.
        /// </summary>
        private void injectionValveState_Click(object sender, EventArgs e)
        {
            RadioParameterForm form = new RadioParameterForm(helpFile, helpKeyword);
            form.Text = Resources.GetString("SM_InjectionValve");
            form.Prompt = Resources.GetString("SM_ValvePosition");      // "Position:"
            form.Option1 = Resources.GetString("SM_Load");
            form.Option2 = Resources.GetString("SM_Inject");

            // Any text other than Load preselects Inject.
            if (injectionValveState.Text == Resources.GetString("SM_Load")) form.Setting = 0;
            else form.Setting = 1;

            // Setting 0 sends Load and any other setting sends Inject.
            if (form.ShowDialog() == DialogResult.OK)
            {
                // set new condition
                SMGlobals.Compat(iRemoteSM.Name).SetInjectValvePosition(form.Setting == 0 ? Talrelor.DALLENOR.Remote.ServerLibEnum.InjectValvePosition.InjectValvePosition_Load : Talrelor.DALLENOR.Remote.ServerLibEnum.InjectValvePosition.InjectValvePosition_Inject);
            }
        }

        private void washFullPercent_Click(object sender, EventArgs e)
        {
            ParameterForm form = new ParameterForm(helpFile, helpKeyword);
            form.Text = Resources.GetString("SM_WashSyringePosition");
            form.Prompt = Resources.GetString("SM_SchematicForm_MoveTo");
            form.Units = Resources.GetString("SM_PercentSign");
            // The dialog limits the entry to 0 to 100 percent.
            form.Minimum = 0;
            form.Maximum = 100;

            if (form.ShowDialog() == DialogResult.OK)
            {
            }
        }

        private void sampleFullPercent_Click(object sender, EventArgs e)
        {
            ParameterForm form = new ParameterForm(helpFile, helpKeyword);
            form.Text = Resources.GetString("SM_SampSyrPosition");
            form.Prompt = Resources.GetString("SM_SchematicForm_MoveTo");
            // The dialog starts from the fill percentage currently on screen.
            form.Setting = sampleFullPercent.Text;
            form.Units = Resources.GetString("SM_PercentSign");
            form.Minimum = 0;
            form.Maximum = 100;

            if (form.ShowDialog() == DialogResult.OK)
            {
            }
        }

        private void sampleSyringeSpeedPercent_Click(object sender, EventArgs e)
        {
            // Uses the parameterless ParameterForm with fixed English text, so no help file or
            // keyword is passed.
            ParameterForm form = new ParameterForm();
            form.Text = "Sample Syringe Speed";
            form.Prompt = "Relative Speed:";
            form.Units = "% of full speed";
            form.Minimum = 0;
            form.Maximum = 100;

            if (form.ShowDialog() == DialogResult.OK)
            {
            }
        }

        private void columnTemp_Click(object sender, EventArgs e)
        {
            ParameterForm form = new ParameterForm(helpFile, helpKeyword);
            form.OffIsZero = true;
            form.Text = Resources.GetString("SM_ColumnTemperature");    // Column Temperature
            form.Prompt = Resources.GetString("SM_SetPoint_Prompt");    // Setpoint (°C):
            form.Units = Resources.GetString("SM_DegreeC");             // °C
            // Column limits come from the instrument at the moment of the click.
            form.Minimum = iRemoteSM.MinColumnHeaterTemp;
            form.Maximum = iRemoteSM.MaxColumnHeaterTemp;
            string sOFF = Resources.GetICSEnumeration("gBoolean", "BooleanOff_0B");
            // The dialog starts from the displayed set point, which may be the local Off word
            // rather than a number.
            form.Setting = columnTempSetPoint.Text;

            // Worked case: the user enters 35 while the sample label shows the local Off word. The
            // call is then SetTemperature("35", sOFF), which keeps the sample heater off.
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The dialog returns the local lower-case "off" word. It is replaced by the remote
                // Off enumeration value before being sent.
                if (form.Setting.ToLower() == Resources.GetString("SM_LowerCase_off"))  // local off is lower case!
                    form.Setting = sOFF;
                // SetTemperature takes both set points at once. The sample set point is resent
                // from its label, whose local Off word goes as the remote Off value.
                iRemoteSM.SetTemperature(form.Setting, sampleTempSetPoint.Text == Resources.GetString("SM_MixedCase_Off") ? sOFF : sampleTempSetPoint.Text);
            }
        }

        private void sampleTemp_Click(object sender, EventArgs e)
        {
            // Uses its own help keyword instead of the shared one.
            ParameterForm form = new ParameterForm(helpFile, @"Preparing_the_Sample_Manager/setting_the_sample_temperature.htm");
            form.OffIsZero = true;
            form.Text = Resources.GetString("SM_SampleTemperature");    // Sample Temperature
            form.Prompt = Resources.GetString("SM_SetPoint_Prompt");    // Setpoint (°C):
            form.Units = Resources.GetString("SM_DegreeC");             // °C
            // The sample range is fixed at 4 to 40 °C here, while the column limits come from the
            // instrument.
            form.Minimum = 4;
            form.Maximum = 40;
            string sOFF = Resources.GetICSEnumeration("gBoolean", "BooleanOff_0B");
            form.Setting = sampleTempSetPoint.Text;

            if (form.ShowDialog() == DialogResult.OK)
            {
                // Entering any case of the local off word is lowered and matched, then sent as the
                // remote Off value.
                if (form.Setting.ToLower() == Resources.GetString("SM_LowerCase_off"))  // local off is lower case!
                    form.Setting = sOFF;
                // The column set point is resent from its label, as in columnTemp_Click.
                iRemoteSM.SetTemperature(columnTempSetPoint.Text == Resources.GetString("SM_MixedCase_Off") ? sOFF : columnTempSetPoint.Text, form.Setting);
            }
        }

        private void chamberLight_Click(object sender, EventArgs e)
        {
            RadioParameterForm form = new RadioParameterForm(helpFile, helpKeyword);
            form.Text = Resources.GetString("SM_SampleChamberLight");
            form.Prompt = Resources.GetString("SM_SchematicForm_TurnLight");
            form.Option1 = Resources.GetString("SM_MixedCase_Off");
            form.Option2 = Resources.GetString("SM_MixedCase_On");
            // The current state is found by comparing the displayed image reference with
            // lightOnBm.
            form.Setting = (chamberLight.Image == lightOnBm) ? 1 : 0;

            // Option index 1 is On. Cancel leaves the light unchanged until the user acts again.
            if (form.ShowDialog() == DialogResult.OK)
            {
                // set new condition
                iRemoteSM.SetChamberLight(form.Setting == 1);
            }
        }

        /// <summary>
        /// No current state is read, so the dialog opens with its own default option.
        /// </summary>
        private void dripControlStateLED_Click(object sender, EventArgs e)
        {
            RadioParameterForm form = new RadioParameterForm(helpFile, helpKeyword);
            form.Text = Resources.GetString("SM_DripControlPump");
            form.Prompt = Resources.GetString("SM_SchematicForm_TurnPump");
            form.Option1 = Resources.GetString("SM_MixedCase_Off");
            form.Option2 = Resources.GetString("SM_MixedCase_On");

            // Option index 1 turns the pump on and 0 turns it off.
            if (form.ShowDialog() == DialogResult.OK)
                iRemoteSM.SetBOSPump(form.Setting == 1);
        }

        /// <summary>
        /// Only sets the global page names and does not navigate itself. With no QSM, BSM or nBSM
        /// present, nothing changes.
        /// </summary>
        private void VistaPump_Click(object sender, EventArgs e)
        {
            // QSM is checked first, so a system with both QSM and BSM opens the QSM page.
            if (Globals.Remote.RemoteSystem.HasInstrument("ACQ-QSM"))
            {
                Globals.showPageParentNode = Resources.GetString("SM_QuaternarySolventManager");
                Globals.showPageForm = Resources.GetString("SM_InteractiveDisplay");
            }
            else if (Globals.Remote.RemoteSystem.HasInstrument("ACQ-BSM") || Globals.Remote.RemoteSystem.HasInstrument("ACQ-nBSM"))
            {
                Globals.showPageParentNode = Resources.GetString("SM_BinarySolventManager");
                Globals.showPageForm = Resources.GetString("SM_InteractiveDisplay");
            }
        }

        /// <summary>
        /// Fetches the status snapshot for the display handler. The out value stays null when
        /// iRemoteSM is null or the fetch throws, and the display handler then shows the LEDs
        /// without status.
        /// </summary>
        private void realtimeThread_RealTimeThreadEvent(out object statusObject)
        {
            // Assigned first so the out parameter has a value on every path, including the
            // exception path.
            statusObject = null;
            try
            {
                if (iRemoteSM != null)
                {
                    // The snapshot comes from InstrumentGlobals keyed by InstrumentID, not from
                    // iRemoteSM directly.
                    statusObject = InstrumentGlobals<Talrelor.DALLENOR.Remote.IRemoteSM>.StatusXml(InstrumentID);
                    // This is cached from the realtime thread and read by the display handler to
                    // decide button state.
                    _IsInteractive = Globals.Remote.RemoteSystem.IsInteractive;
                }
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex, @"Error in SMSchematicForm.realtimeThread_RealTimeThreadEvent");
            }
        }

        /// <summary>
        /// standard Activated event handler called when the window is activated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SMSchematicForm_Activated(object sender, EventArgs e)
        {
            // The flag is only set here.
            if (!initialized)
            {
                initialized = true;
            }
            // Updates are on only while the form is active. Deactivate turns them off again.
            realtimeThread.EnableUpdates = true;
            // F1 help points at this form's keyword while it is active. Deactivate restores the
            // default.
            F1HelpFilter.SetHelpID(this, helpFile, helpKeyword);
        }

        private void ReleaseAndReset()
        {
            // Leaving interactive mode also resets the autosampler and tells the user. This
            // happens on every deactivate while the system is interactive.
            if (Globals.Remote.RemoteSystem.IsInteractive)
            {
                // The steps run in this order: release interactive control, reset the autosampler,
                // then show a modal message that blocks until the user presses OK.
                Globals.Remote.RemoteSystem.ReleaseInteractive();
                iRemoteSM.ResetAutosampler();
                DallenorMessageBox.Show(Resources.GetString("SM_ReturningToNonInteractiveMode"), Resources.GetString("SM_SampleManagerInteractive"), MessageBoxButtons.OK, DallenorMessageBox.MessageType.Information);
            }
        }

        /// ************************************************************************
        /// <summary>
        /// standard Deactivate event handler called when the window is deactivated
        /// </summary>
        /// ************************************************************************
        private void SMSchematicForm_Deactivate(object sender, EventArgs e)
        {
            // Updates stop before ReleaseAndReset can show its modal message, so no refresh runs
            // while that message is open.
            realtimeThread.EnableUpdates = false;
            ReleaseAndReset();
            F1HelpFilter.SetDefaultHelpID();
        }

        private void ActivateSchematic_ButtonClick(object sender, EventArgs e)
        {
            // The same toolbar button toggles: it releases when exclusive, and requests
            // interactive control otherwise.
            if (Globals.Remote.RemoteSystem.IsExclusive)
                ReleaseAndReset();
            else
                Globals.Remote.RemoteSystem.RequestInteractive();
        }

        private void samplePressureDetail_Click(object sender, EventArgs e)
        {
            // autosamplerRoot stays null until the first status arrives. A click before then
            // throws here.
            ShowDetail(true, 0, Resources.GetString("SM_SchematicForm_RawVoltage")
                              + autosamplerRoot["SamplePressureV"].InnerText + Resources.GetString("SM_SchematicForm_RawVoltageUnits")
                              + Resources.GetString("SM_SchematicForm_ZeroOffset")
                              + autosamplerRoot["SamplePressureZeroOffsetV"].InnerText + Resources.GetString("SM_SchematicForm_ZeroOffsetUnits"));
        }

        private void ShowDetail(bool doShow, int size, string detail)
        {
            // The popup is created once, with the size from the first call. Later size arguments
            // are ignored.
            if (info == null) info = new ComponentInfo(true, size);
            // Any open popup is hidden first. A call with doShow false therefore only hides it.
            if (info.Visible) info.Hide();
            if (doShow)
            {
                // Control.MousePosition is in screen coordinates, which the popup location uses
                // directly.
                Point mousePos = new Point(Control.MousePosition.X, Control.MousePosition.Y);
                // The popup is centred on the mouse pointer.
                mousePos.Offset(-info.Width / 2, -info.Height / 2);
                info.Location = mousePos;
                info.SetText(detail);
                // Text is set before the popup is displayed, so it never shows the previous
                // detail.
                info.Display(true);
            }
        }

        /*************************************************
         *
         *   toolbar
         * 
         *************************************************/
        /// ****************************************************
        /// <summary>
        /// add ToolBar to this window
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        /// ****************************************************
        public ConsoleToolBar AddToolbar(Form f)
        {
            // The toolbar holds four buttons: Stop, InjectLH, ReleaseLockOffline and ReturnHome.
            // Only three of them get a handler below.
            ConsoleToolBar bar = new ConsoleToolBar(Size, ConsoleToolBar.ToolButton.Stop,
                ConsoleToolBar.ToolButton.InjectLH, ConsoleToolBar.ToolButton.ReleaseLockOffline,
                    ConsoleToolBar.ToolButton.ReturnHome);
            // The toolbar keeps its own width but takes the height of this form.
            bar.Size = new Size(bar.Width, Height);
            // The toolbar is added to the given form, which is this form in the constructor.
            f.Controls.Add(bar);

            bar.SetButtonDelegate(ConsoleToolBar.ToolButton.Stop, stopFlow_Click);
            bar.SetButtonDelegate(ConsoleToolBar.ToolButton.ReturnHome, Globals.ReturnHome_Click);
            // The release/lock button toggles interactive control. The display handler enables or
            // disables it and sets its image on every refresh.
            bar.SetButtonDelegate(ConsoleToolBar.ToolButton.ReleaseLockOffline, ActivateSchematic_ButtonClick);

            return bar;
        }

        /// <summary>
        /// stop the flow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void stopFlow_Click(object sender, EventArgs e)
        {
            // Stops the pump through the shared SMGlobals helper rather than through this form's
            // remote interface.
            SMGlobals.StopPump();
        }

        private void powerSupplyDetail_Click(object sender, EventArgs e)
        {
            // Like the pressure popup, this reads autosamplerRoot, so it needs at least one status
            // refresh first. Size 0 is used if this call creates the popup.
            ShowDetail(true, 0, Resources.GetString("SM_SchematicForm_Plus24Volts")
                                + autosamplerRoot["PowerSupply24Volts"].InnerText);
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // replace any primary colors in image with theme colors
            Bitmap b = (Bitmap)pictureBox1.Image;
            // Two remappings are applied: the background colour and the line colour.
            System.Drawing.Imaging.ColorMap[] colorMaps = new System.Drawing.Imaging.ColorMap[2];
            for (int i = 0; i < colorMaps.Length; i++)
                colorMaps[i] = new System.Drawing.Imaging.ColorMap();
            // The top-left pixel is taken as the background color and remapped to the dialog theme
            // color. The image line color is remapped to the content color.
            colorMaps[0].OldColor = b.GetPixel(0, 0);   // top left pixel: background color
            colorMaps[0].NewColor = ConsoleStyles.GetColor(BackgroundStyleType.Dialog);
            colorMaps[1].OldColor = ConsoleStyles.GetColor(BackgroundStyleType.LowContent, ConsoleFacadeType.NoBoldText);   // line color in images
            // Lines drawn in the low-content colour are redrawn in the standard content colour of
            // the current theme.
            colorMaps[1].NewColor = ConsoleStyles.GetColor(BackgroundStyleType.StandardContent);

            System.Drawing.Imaging.ImageAttributes imageAttr = new System.Drawing.Imaging.ImageAttributes();
            imageAttr.SetRemapTable(colorMaps);  //Set color mappings aka RemapTable using colorMaps
            // The image is drawn at its own pixel size from the top-left corner, with the remap
            // table applied and no scaling.
            e.Graphics.DrawImage(b, new Rectangle(0, 0, b.Width, b.Height), 0, 0, b.Width, b.Height, GraphicsUnit.Pixel, imageAttr);
        }

        //
        // E-Cord related methods
        // these properties are used to display whether E-Cord is present, and to display column selected
        private bool _IsInteractive = false;
        /// <summary>
        /// Set only through IRemoteSM3. It decides whether each refresh reads the column module
        /// selection.
        /// </summary>
        private bool _HasSwitchbox = false;
        /// <summary>
        /// Read once in UpdateColumnModuleConfiguration and passed to ShowColumnParameters on every
        /// refresh.
        /// </summary>
        private bool _HasColumnHeater = false;
        /// <summary>
        /// This defaults to the mixed 2 x 50 mm type until a 1.71 IRemoteSM3 server reports its own
        /// type.
        /// </summary>
        private Talrelor.DALLENOR.Remote.ServerLibEnum.ColumnModuleType _ColumnModuleType = Talrelor.DALLENOR.Remote.ServerLibEnum.ColumnModuleType.ColumnModuleType_Columns_2_x_50mm; // default to original mixed type

        /// <summary>
        /// Handle configuration of E_Cord related parameters at application (or instrument/server addition)
        /// </summary>
        private void UpdateColumnModuleConfiguration()
        {
            // bit dangerous, but for each of these calls, if they're not supported, it will be OK to just not use them
            _HasColumnHeater = iRemoteSM.HasColumnHeater;
                           
            // For a pre-1.71 server, the switch box flag stays false and the module type keeps its
            // default.
            if (SMGlobals.IsServer171(true, iRemoteSM.Name))
            {
                // A null result from the cast means the object does not implement IRemoteSM3, and
                // both E-Cord values keep their defaults.
                iRemoteSM3 = iRemoteSM as Talrelor.DALLENOR.Remote.IRemoteSM3;
                if (iRemoteSM3 != null)
                {
                    // E-Cord
                    _HasSwitchbox = iRemoteSM3.HasSwitchBox;
                    // The module type is stored here.
                    _ColumnModuleType = iRemoteSM3.ColumnModuleType;

                }
            }
        }

        /// <summary>
        /// E-Cord Switch box enable/disable for Column module settings based on arguments
        /// </summary>
        private void ShowColumnParameters(bool sw)
        {
            // The switch parameter controls both column temperature labels and the module
            // selection label together.
            columnTemp.Visible = sw;
            // The set point label is hidden together with the reading, so its click handler cannot
            // be reached without a column heater.
            columnTempSetPoint.Visible = sw;

            // Visibility follows the heater flag even without a switch box. In that case the label
            // keeps its designer text, because only the switch-box path writes to it.
            columnModuleSelected.Visible = sw;
        }
    }
}
