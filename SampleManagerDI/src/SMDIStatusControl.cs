/*
 * Shows a remote sample manager's temperatures, setpoints, column module selection and injections
 * remaining in a Windows Forms status panel, and lets the user set the sample and column
 * temperatures through dialogs. A RealtimeThread drives it through two callbacks. One fetches the
 * online flag and the status XML through an out parameter. The other casts a status object to XML
 * text, keeps its root in autoRoot and fills the labels. The offline flag passes between the two
 * callbacks in a shared field, while the heater and switchbox flags are read once at construction.
 * Both setpoint dialogs send the two setpoints together, taking the one not being edited from the
 * text on screen.
 */
using System;
using System.Windows.Forms;

using System.Xml;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;

using Microsoft.Samples;
using System.Resources;

using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Offline and Exclusive, set on each status update, are inherited from StatusControl rather
    /// than declared here.
    /// </summary>
    public class SMDIStatusControl : StatusControl, IStatusControl
    {
        /// <summary>
        /// Keep track of real-time updates.
        /// </summary>
        private RealtimeThread realtimeThread;

        protected ConsoleLabel label17;
        protected ConsoleLabel ColumnTempLabel;
        protected ConsoleLabel label30;
        protected ConsoleLabel SMTitleLabel;
        protected ConsoleLabel columnBox;
        protected ConsoleLabel columnTempBox;
        protected ConsoleLabel sampleBox;
        protected ConsoleLabel sampleTempBox;
        protected ConsoleLabel SampleTempLabel;
        private ConsoleLabel label33;
        private ConsoleLabel label34;
        protected ConsoleLabel ambientTempBox;

		/// <summary>
		/// Root of the last status document that parsed. It is null until the first update, and
		/// MaintenanceThresholdExceededText returns empty text while it is null.
		/// </summary>
		protected XmlNode autoRoot = null;

        private LocalizationFilter localizationFilter1;
        private System.Windows.Forms.Label columnModuleSelected;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel sampleTempPanel;
        private System.Windows.Forms.Panel columnTempPanel;
        private System.Windows.Forms.Panel roomTempPanel;
        /// <summary>
        /// Written by the polling callback and read by the display callback. It starts false, so
        /// the control counts as online until the first poll.
        /// </summary>
        protected bool isOffline = false;
        protected IRemoteSM iRemoteSM = null;
        /// <summary>
        /// Null when the remote does not implement IRemoteSM3, in which case the switchbox and
        /// module type keep their defaults.
        /// </summary>
        private IRemoteSM3 iRemoteSM3 = null;
        protected IdentityInfo identityInfo = Identity.Info();
        /// <summary>
        /// Static, so every instance shares the value assigned by the most recent constructor.
        /// </summary>
        protected static string helpFile;
        private string helpKeyword = null;


        private System.ComponentModel.Container components = null;
        protected bool? hasColumnHtr = null;

        /// <summary>
        /// Empty until the InstrumentID getter reads a name from the remote, which then caches it
        /// here.
        /// </summary>
        protected string instrumentID = "";

        /// <summary>
        /// Builds only the designer layout, with no remote, no realtime thread and no column
        /// configuration. An exception from InitializeComponent is logged, not thrown.
        /// </summary>
        public SMDIStatusControl()
        {
            try
            {
                //Required for Windows Form Designer support
                InitializeComponent();
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex);
            }
        }

        /// <summary>
        /// Steps run in order: remote, help keyword, layout, realtime handlers, panels, column
        /// configuration. An exception stops the remaining steps and is only logged, so a partly
        /// built control can still be returned.
        /// </summary>
        public SMDIStatusControl(IRemoteSM iRemote, bool useLongName)
        {
            try
            {
                iRemoteSM = iRemote;
                // The as cast gives null instead of throwing when the remote does not implement
                // IRemoteSM3.
                iRemoteSM3 = iRemote as IRemoteSM3;

                helpFile = SMGlobals.HelpFile;
                helpKeyword = identityInfo.HelpKeyword("Setting_the_sample_temperature");

                //Required for Windows Form Designer support
                InitializeComponent();

                // The thread is created after InitializeComponent, so the labels its callbacks
                // write to already exist.
                realtimeThread = new RealtimeThread(this);
                realtimeThread.RealTimeThreadEvent += new RealtimeThread.RealTimeThreadHandler(realtimeThread_RealTimeThreadEvent);
                realtimeThread.DisplayStatusDataEvent += new RealtimeThread.DisplayStatusDataHandler(realtimeThread_DisplayStatusDataEvent);

                // The column panel starts hidden. The first status update calls
                // ShowColumnParameters and shows it when the heater flag is set.
                columnTempPanel.Hide();
                sampleTempPanel.Show();
                roomTempPanel.Show();

                // This runs last, so a remote that cannot be read leaves the control built, with
                // no column heater or switchbox.
                UpdateColumnModuleConfiguration();
            }
            catch (System.Exception ex)
            {
                TraceLog.WriteException(ex, "Error in SMDIStatusControl constructor");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Updates are switched off before the handlers are removed, so no further status
                // callbacks reach a control that is being torn down. If the control was built by
                // the parameterless constructor, realtimeThread is null, and the resulting
                // exception is only logged.
                realtimeThread.EnableUpdates = false;
                realtimeThread.RealTimeThreadEvent -= new RealtimeThread.RealTimeThreadHandler(realtimeThread_RealTimeThreadEvent);
                realtimeThread.DisplayStatusDataEvent -= new RealtimeThread.DisplayStatusDataHandler(realtimeThread_DisplayStatusDataEvent);
            }
            catch (System.Exception ex)
            {
                TraceLog.WriteException(ex, "Error in SMDIStatusControl.Dispose");
            }
            // The designer container is released only on an explicit Dispose, not during
            // finalization.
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
		/// Virtual so a derived control can extend the display. Labels are written in order, so a
		/// throw at any step leaves every later label showing the previous update's value.
		/// </summary>
		protected virtual void realtimeThread_DisplayStatusDataEvent(object statusObject)
		{
			try
			{

				// convert the object sent from realtime thread to a string
				string deviceXml = (string)statusObject;

				// load Autosampler xml into an xmlDocument
				XmlDocument doc = new XmlDocument();
				// LoadXml throws on malformed text before autoRoot is replaced, so autoRoot keeps
				// the previous document in that case.
				doc.LoadXml(deviceXml);
				autoRoot = doc.DocumentElement;

				// Reading a child element that is absent gives null, so any missing status field
				// throws here or below. The catch then skips every later display update for this
				// tick.
				bool exclusive = autoRoot["IsExclusive"].InnerText == "true";
				// The offline flag comes from the other realtime callback and may lag one status
				// poll behind the XML being shown. Exclusive is left unchanged while offline.
				Offline = isOffline;
				if (!isOffline)
					Exclusive = exclusive;

				// Column visibility uses the heater flag read once at construction and never the
				// status XML, so it cannot change while the control lives.
				ShowColumnParameters(_HasColumnHeater);

                // The state fields arrive as text, so the off state is matched as its localized
                // enumeration string rather than as an enum value.
                string off = Resources.GetICSEnumeration("tPIDTempControlState", "PIDTempControlState_1");

				// sm column temperature sensor
				columnTempBox.Text = autoRoot["ColumnTemperatureDegC"].InnerText;
				// sm sample temperature sensor
				sampleTempBox.Text = autoRoot["SampleTemperatureDegC"].InnerText;

                // With no switchbox found at construction, the module label keeps its designer
                // default of hidden.
                if (this._HasSwitchbox)
                {
                    string strRead = autoRoot["ColumnModuleSelection"].InnerText;
                    // An empty selection or the unknown-module enumeration text hides the label
                    // instead of showing an empty pair of parentheses.
                    if (!string.IsNullOrEmpty(strRead) && strRead != Resources.GetICSEnumeration("tColumnModuleType", "UnknownColModule_0"))
                    {
                        columnModuleSelected.Visible = true;
                        // The Parenthesis resource is used as a format string, with the module
                        // name as its only argument.
                        columnModuleSelected.Text = string.Format(Resources.GetString("Parenthesis"), strRead);
                    }
                    else
                        columnModuleSelected.Visible = false;
                }

				// sm column heater set-point.   Note that the colummn temperature control is a three-state PID.  
				// The "off" state means immediate turn-off.   The "maintain" state is a system error condition that 
				// must be fixed in Empower.   Therefore, this field will only show off or the column temperature setpoint.

				string columnTempCtrlState = autoRoot["ColumnTempState"].InnerText;
				// This shows either the Off text or the setpoint. Any state other than "off",
				// including "maintain", displays the raw setpoint.
				if (columnTempCtrlState == off)
					columnTempCtrlState = ConsoleTextBox.OffText;
				else
					columnTempCtrlState = autoRoot["ColumnTempSetPointDegC"].InnerText;

				columnBox.Text = columnTempCtrlState;

				// sm sample temperature set-point.  Similar to the column temperature control, the "off" state means 
				// immediate turn-off.   The "maintain" state is a system error condition that must be fixed 
				// in Empower.  Therefore, this field will only show off or the sample temperature setpoint.
				string sampleTempCtrlState = autoRoot["SampleTempState"].InnerText;
				if (sampleTempCtrlState == off)
					sampleTempCtrlState = ConsoleTextBox.OffText;
				else
					sampleTempCtrlState = autoRoot["SampleTempSetPointDegC"].InnerText;

				sampleBox.Text = sampleTempCtrlState;

				// The ambient reading has no state field and is shown exactly as received.
				ambientTempBox.Text = autoRoot["AmbientTemperatureDegC"].InnerText;

                // Writes to the parent form rather than to this control. A throw there also skips
                // the trap-valve step below.
                DisplayInjectionsRemaining(autoRoot);

				// The trapping state is published only for nano systems with a trap valve present.
				// Otherwise IsTrapping keeps whatever value it last held.
				bool isNano = SystemParameters.ToBool("IsNano");
				bool trapValvePresent = (autoRoot["TrapValvePresent"].InnerText == "true");
                bool shouldReportTrapping = isNano && trapValvePresent;

                if (shouldReportTrapping)
                {
                    // Only the exact text "On" counts as trapping. "on", "ON" or an empty value
                    // all publish false.
                    bool isTrapping = autoRoot["TrapValveState"].InnerText == "On";
                    SystemParameters.SetValue("IsTrapping", isTrapping);
                }
			}
			catch (System.Exception ex)
			{
				TraceLog.WriteException(ex, "Error in SMDIStatusControl.realtimeThread_DisplayStatusDataEvent");
			}
		}

		/// <summary>
		/// The parameter shadows the autoRoot field, so a caller can pass any status document.
		/// </summary>
		protected void DisplayInjectionsRemaining(XmlNode autoRoot)
		{
			// Shared parent-form fields are updated from this control's status data. Both the
			// caption and the value are hidden unless the count is above zero, so zero or a
			// negative count shows nothing.
			IParentForm parentForm = (IParentForm)Globals.theParentForm;
            parentForm.InjectionsRemainingValue.Text = autoRoot["InjectionsRemaining"].InnerText;

			// Convert.ToInt32 throws on empty or non-numeric text. The value field has already
			// been written by then, so the caller's catch leaves it set while the visibility flags
			// keep their previous state.
			int injectionsRemaining = Convert.ToInt32(autoRoot["InjectionsRemaining"].InnerText);
            // For example, text "3" shows both the caption and the value 3. Text "0" hides both,
            // although the value label still holds 0.
            parentForm.InjectionsRemainingText.Visible = injectionsRemaining > 0;
            parentForm.InjectionsRemainingValue.Visible = injectionsRemaining > 0;
		}

        /// <summary>
        /// The poll's result goes back to the realtime thread through the out parameter instead of
        /// a return value.
        /// </summary>
        private void realtimeThread_RealTimeThreadEvent(out object statusObject)
        {
            statusObject = null;
            try
            {
                // IsOnline is evaluated before StatusXml. If either call throws, statusObject
                // stays null and only the exception is logged.
                isOffline = InstrumentGlobals<IRemoteSM>.IsOnline(InstrumentID) == false;
                statusObject = InstrumentGlobals<IRemoteSM>.StatusXml(InstrumentID);
            }
            catch (System.Exception ex)
            {
                TraceLog.WriteException(ex, "Error in SMDIStatusControl.realtimeThread_RealTimeThreadEvent");
            }
        }

        /// <summary>
        /// Wired to sampleBox, the sample setpoint label, not to sampleTempBox. The dialog's bool
        /// result is discarded.
        /// </summary>
        private void sampleTempBox_Click(object sender, System.EventArgs e)
        {
            ShowSetSampleTemp();
        }

        /// <summary>
        /// Wired to columnBox, the column setpoint label. The dialog's bool result is discarded.
        /// </summary>
        private void columnTempBox_Click(object sender, System.EventArgs e)
        {
            ShowSetColumnTemp();
        }


        #region IStatusControl Members

        /// <summary>
        /// Get the instrument name for an unnamed instrument.
        /// </summary>
        public string InstrumentID
        {
            get
            {
                try
                {
                    // The name is cached after the first non-empty read. With no remote, an empty
                    // string is returned on every call.
                    if (string.IsNullOrEmpty(instrumentID))
                    {
                        if (iRemoteSM != null)
                            instrumentID = iRemoteSM.Name;
                    }
                }
                catch (System.Exception ex)
                {
                    TraceLog.WriteException(ex, "Error in SMDIStatusControl.InstrumentID");
                }

                // If reading the remote's Name throws, the empty value is returned and the read is
                // tried again on the next call.
                return instrumentID;
            }
        }

        /// <summary>
        /// Virtual. iRemoteSM is used without a null check, so a control built without a remote
        /// reaches the catch and returns false.
        /// </summary>
        public virtual bool ShowSetColumnTemp()
        {
            bool success = false;
            try
            {
                // Both dialogs return true when nothing was done, whether the remote is offline or
                // has no heater. False means only that an exception was caught.
                if (iRemoteSM.IsOnLine)
                {
                    // Heater presence is read live from the remote here. The display instead uses
                    // the flag read at construction.
                    if (iRemoteSM.HasColumnHeater)
                    {
                        ParameterForm paramForm = CoreSMFormManager.GetColumnTemperatureForm(SMGlobals.HelpFile);
                        paramForm.Minimum = iRemoteSM.MinColumnHeaterTemp;
                        paramForm.Maximum = iRemoteSM.MaxColumnHeaterTemp;
                        // The dialog starts from the displayed setpoint, which may be the Off text
                        // rather than a number.
                        paramForm.Setting = columnBox.Text;
                        paramForm.Prompt = this.ColumnTemperatureLabel;
                        DialogResult dr = paramForm.ShowDialog();
                        if (dr == DialogResult.OK)
                        {
                            // A setpoint of exactly 0.0 is sent as the Off text instead of a
                            // number, so zero can never be requested as a real temperature.
                            if (paramForm.SettingValue == 0.0f)
                                paramForm.Setting = ConsoleTextBox.OffText;
                            // SetTemperature always takes both setpoints. The sample value is
                            // passed back unchanged from the displayed text, which may itself be
                            // the Off text.
                            iRemoteSM.SetTemperature(paramForm.Setting, sampleBox.Text);
                        }
                    }
                }
                success = true;
            }
            catch (System.Exception ex)
            {
                Talrelor.DALLENOR.TraceLog.WriteException(ex, "Error in SMDIStatusControl.ShowSetColumnTemp");
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Unlike the column dialog, its limits and its heater check come from the Compat entry
        /// looked up by the instrument name, not from the remote.
        /// </summary>
        public virtual bool ShowSetSampleTemp()
        {
            bool success = false;
            try
            {
                if (iRemoteSM.IsOnLine)
                {
                    // Compat is looked up anew on each property read: once for the check and once
                    // each for the minimum and maximum.
                    if (SMGlobals.Compat(iRemoteSM.Name).HasSampleHeaterCooler)
                    {
                        ParameterForm paramForm = CoreSMFormManager.GetSampleTemperatureForm(SMGlobals.HelpFile);
                        paramForm.Setting = sampleBox.Text;
                        paramForm.Minimum = SMGlobals.Compat(iRemoteSM.Name).MinSampleTemp;
                        paramForm.Maximum = SMGlobals.Compat(iRemoteSM.Name).MaxSampleTemp;
                        paramForm.Prompt = SampleTemperatureLabel;
                        DialogResult dr = paramForm.ShowDialog();
                        if (dr == DialogResult.OK)
                        {
                            if (paramForm.SettingValue == 0.0f)
                                paramForm.Setting = ConsoleTextBox.OffText;
                            // Same pairing as the column dialog: the column setpoint shown on
                            // screen is passed back unchanged with the new sample value.
                            iRemoteSM.SetTemperature(columnBox.Text, paramForm.Setting);
                        }
                    }
                }
                success = true;
            }
            catch (System.Exception ex)
            {
                Talrelor.DALLENOR.TraceLog.WriteException(ex,"Error in SMDIStatusControl.ShowSetSampleTemp");
                success = false;
            }
            return success;
        }
        #endregion

        /// <summary>
        /// Virtual so a derived control can supply its own dialog prompt. Both prompts are
        /// localized resource lookups.
        /// </summary>
        public virtual string SampleTemperatureLabel
        {
            get { return Resources.GetString("SM_SampleTemperature"); }
        }

        public virtual string ColumnTemperatureLabel
        {
            get { return Resources.GetString("SM_ColumnTemperature"); }
        }

        /// <summary>
        /// Gives the panel and each of its four column labels the same visibility.
        /// columnModuleSelected is left to the display handler.
        /// </summary>
        private void ShowColumnParameters(bool sw)
        {
            if (sw)
                columnTempPanel.Show();
            else
                columnTempPanel.Hide();

            columnTempBox.Visible = sw;
            columnBox.Visible = sw;
            ColumnTempLabel.Visible = sw;
            label30.Visible = sw;
        }

        /// <summary>
        /// Queries the instrument to get INSIGHT autoselection data for columns and switchbox
        /// </summary>
        private void UpdateColumnModuleConfiguration()
        {
            // The single read of the heater flag, which the display handler then reuses on every
            // update.
            _HasColumnHeater = iRemoteSM.HasColumnHeater;
            // Switchbox and module type are read only from servers that pass IsServer171 and
            // expose IRemoteSM3. Otherwise they keep their defaults of false and unknown.
            if (SMGlobals.IsServer171(true, this.iRemoteSM.Name))
            {
                if (iRemoteSM3 != null)
                {
                    _HasSwitchbox = iRemoteSM3.HasSwitchBox;
                    _ColumnModuleType = iRemoteSM3.ColumnModuleType;
                }
            }
        }

        /// <summary>
        /// Set only by UpdateColumnModuleConfiguration. While false, the display handler never
        /// touches the module selection label.
        /// </summary>
        private bool _HasSwitchbox = false;

        private bool _HasColumnHeater = false;

        private Talrelor.DALLENOR.Remote.ServerLibEnum.ColumnModuleType _ColumnModuleType = Talrelor.DALLENOR.Remote.ServerLibEnum.ColumnModuleType.UnknownColModule;

        #region Windows Form Controls

        /// <summary>
        /// Designer layout. The column and sample panels are docked to the top of panel1 and the
        /// room panel fills what remains, so a hidden column panel gives its space to the others.
        /// The value labels start with Offline set, and the two setpoint labels carry the click
        /// handlers that open the dialogs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMDIStatusControl));
            this.label17 = new Talrelor.DALLENOR.ConsoleLabel();
            this.ColumnTempLabel = new Talrelor.DALLENOR.ConsoleLabel();
            this.label30 = new Talrelor.DALLENOR.ConsoleLabel();
            this.SMTitleLabel = new Talrelor.DALLENOR.ConsoleLabel();
            this.columnBox = new Talrelor.DALLENOR.ConsoleLabel();
            this.columnTempBox = new Talrelor.DALLENOR.ConsoleLabel();
            this.sampleBox = new Talrelor.DALLENOR.ConsoleLabel();
            this.sampleTempBox = new Talrelor.DALLENOR.ConsoleLabel();
            this.SampleTempLabel = new Talrelor.DALLENOR.ConsoleLabel();
            this.label33 = new Talrelor.DALLENOR.ConsoleLabel();
            this.label34 = new Talrelor.DALLENOR.ConsoleLabel();
            this.ambientTempBox = new Talrelor.DALLENOR.ConsoleLabel();
            this.localizationFilter1 = new Microsoft.Samples.LocalizationFilter();
            this.columnModuleSelected = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.columnTempPanel = new System.Windows.Forms.Panel();
            this.sampleTempPanel = new System.Windows.Forms.Panel();
            this.roomTempPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.label17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColumnTempLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label30)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SMTitleLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTempBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleTempBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SampleTempLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label33)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label34)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ambientTempBox)).BeginInit();
            this.panel1.SuspendLayout();
            this.columnTempPanel.SuspendLayout();
            this.sampleTempPanel.SuspendLayout();
            this.roomTempPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // label17
            // 
            this.label17.AccessibleDescription = "";
            this.label17.AccessibleName = "";
            this.label17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label17.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.label17.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Small;
            this.label17.DecimalPlaces = -1;
            this.label17.Exclusive = false;
            this.label17.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label17.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label17.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            this.label17.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.label17.Offline = false;
            this.label17.TabIndex = 137;
            this.label17.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.label17.WordWrap = false;
            // 
            // ColumnTempLabel
            // 
            this.ColumnTempLabel.AccessibleDescription = "";
            this.ColumnTempLabel.AccessibleName = "";
            this.ColumnTempLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.ColumnTempLabel.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.ColumnTempLabel.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Medium;
            this.ColumnTempLabel.DecimalPlaces = -1;
            this.ColumnTempLabel.Exclusive = false;
            this.ColumnTempLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ColumnTempLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.ColumnTempLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.ColumnTempLabel, "ColumnTempLabel");
            this.ColumnTempLabel.Name = "ColumnTempLabel";
            this.ColumnTempLabel.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.ColumnTempLabel.Offline = false;
            this.ColumnTempLabel.TabIndex = 127;
            this.ColumnTempLabel.WordWrap = false;
            // 
            // label30
            // 
            this.label30.AccessibleDescription = "";
            this.label30.AccessibleName = "";
            this.label30.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label30.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.label30.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Small;
            this.label30.DecimalPlaces = -1;
            this.label30.Exclusive = false;
            this.label30.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label30.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label30.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            this.label30.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.label30.Offline = false;
            this.label30.TabIndex = 131;
            this.label30.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.label30.WordWrap = false;
            // 
            // SMTitleLabel
            // 
            this.SMTitleLabel.AccessibleDescription = "";
            this.SMTitleLabel.AccessibleName = "";
            this.SMTitleLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.SMTitleLabel.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.SMTitleLabel.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Large;
            this.SMTitleLabel.DecimalPlaces = -1;
            this.SMTitleLabel.Exclusive = false;
            this.SMTitleLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.SMTitleLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.SMTitleLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.SMTitleLabel, "SMTitleLabel");
            this.SMTitleLabel.Name = "SMTitleLabel";
            this.SMTitleLabel.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.SMTitleLabel.Offline = false;
            this.SMTitleLabel.TabIndex = 136;
            this.SMTitleLabel.WordWrap = false;
            // 
            // columnBox
            // 
            this.columnBox.AccessibleDescription = "";
            this.columnBox.AccessibleName = "";
            this.columnBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.columnBox.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.columnBox.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.RegularUnderlined;
            this.columnBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.columnBox.DecimalPlaces = -1;
            this.columnBox.Exclusive = false;
            this.columnBox.Font = new System.Drawing.Font("Trebuchet MS", 12.75F);
            this.columnBox.ForeColor = System.Drawing.Color.Silver;
            this.columnBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.columnBox, "columnBox");
            this.columnBox.Name = "columnBox";
            this.columnBox.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.columnBox.Offline = true;
            this.columnBox.TabIndex = 129;
            this.columnBox.Tag = "Autosampler";
            this.columnBox.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.columnBox.WordWrap = false;
            this.columnBox.Click += new System.EventHandler(this.columnTempBox_Click);
            // 
            // columnTempBox
            // 
            this.columnTempBox.AccessibleDescription = "";
            this.columnTempBox.AccessibleName = "";
            this.columnTempBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.columnTempBox.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.columnTempBox.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Regular;
            this.columnTempBox.DecimalPlaces = 1;
            this.columnTempBox.Exclusive = false;
            this.columnTempBox.Font = new System.Drawing.Font("Trebuchet MS", 12.75F);
            this.columnTempBox.ForeColor = System.Drawing.Color.Silver;
            this.columnTempBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.columnTempBox, "columnTempBox");
            this.columnTempBox.Name = "columnTempBox";
            this.columnTempBox.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.columnTempBox.Offline = true;
            this.columnTempBox.TabIndex = 132;
            this.columnTempBox.Tag = "Autosampler";
            this.columnTempBox.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.columnTempBox.WordWrap = false;
            // 
            // sampleBox
            // 
            this.sampleBox.AccessibleDescription = "";
            this.sampleBox.AccessibleName = "";
            this.sampleBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.sampleBox.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.sampleBox.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.RegularUnderlined;
            this.sampleBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.sampleBox.DecimalPlaces = -1;
            this.sampleBox.Exclusive = false;
            this.sampleBox.Font = new System.Drawing.Font("Trebuchet MS", 12.75F);
            this.sampleBox.ForeColor = System.Drawing.Color.Silver;
            this.sampleBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.sampleBox, "sampleBox");
            this.sampleBox.Name = "sampleBox";
            this.sampleBox.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.sampleBox.Offline = true;
            this.sampleBox.TabIndex = 128;
            this.sampleBox.Tag = "Autosampler";
            this.sampleBox.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.sampleBox.WordWrap = false;
            this.sampleBox.Click += new System.EventHandler(this.sampleTempBox_Click);
            // 
            // sampleTempBox
            // 
            this.sampleTempBox.AccessibleDescription = "";
            this.sampleTempBox.AccessibleName = "";
            this.sampleTempBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.sampleTempBox.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.sampleTempBox.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Regular;
            this.sampleTempBox.DecimalPlaces = 1;
            this.sampleTempBox.Exclusive = false;
            this.sampleTempBox.Font = new System.Drawing.Font("Trebuchet MS", 12.75F);
            this.sampleTempBox.ForeColor = System.Drawing.Color.Silver;
            this.sampleTempBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.sampleTempBox, "sampleTempBox");
            this.sampleTempBox.Name = "sampleTempBox";
            this.sampleTempBox.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.sampleTempBox.Offline = true;
            this.sampleTempBox.TabIndex = 130;
            this.sampleTempBox.Tag = "Autosampler";
            this.sampleTempBox.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.sampleTempBox.WordWrap = false;
            // 
            // SampleTempLabel
            // 
            this.SampleTempLabel.AccessibleDescription = "";
            this.SampleTempLabel.AccessibleName = "";
            this.SampleTempLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.SampleTempLabel.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.SampleTempLabel.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Medium;
            this.SampleTempLabel.DecimalPlaces = -1;
            this.SampleTempLabel.Exclusive = false;
            this.SampleTempLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.SampleTempLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.SampleTempLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.SampleTempLabel, "SampleTempLabel");
            this.SampleTempLabel.Name = "SampleTempLabel";
            this.SampleTempLabel.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.SampleTempLabel.Offline = false;
            this.SampleTempLabel.TabIndex = 126;
            this.SampleTempLabel.WordWrap = false;
            // 
            // label33
            // 
            this.label33.AccessibleDescription = "";
            this.label33.AccessibleName = "";
            this.label33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label33.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.label33.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Small;
            this.label33.DecimalPlaces = -1;
            this.label33.Exclusive = false;
            this.label33.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label33.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label33.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            this.label33.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.label33.Offline = false;
            this.label33.TabIndex = 134;
            this.label33.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.label33.WordWrap = false;
            // 
            // label34
            // 
            this.label34.AccessibleDescription = "";
            this.label34.AccessibleName = "";
            this.label34.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.label34.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.label34.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Medium;
            this.label34.DecimalPlaces = -1;
            this.label34.Exclusive = false;
            this.label34.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.label34.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.label34.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            this.label34.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.label34.Offline = false;
            this.label34.TabIndex = 133;
            this.label34.WordWrap = false;
            // 
            // ambientTempBox
            // 
            this.ambientTempBox.AccessibleDescription = "";
            this.ambientTempBox.AccessibleName = "";
            this.ambientTempBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.ambientTempBox.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.None;
            this.ambientTempBox.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Regular;
            this.ambientTempBox.DecimalPlaces = 1;
            this.ambientTempBox.Exclusive = false;
            this.ambientTempBox.Font = new System.Drawing.Font("Trebuchet MS", 12.75F);
            this.ambientTempBox.ForeColor = System.Drawing.Color.Silver;
            this.ambientTempBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.ambientTempBox, "ambientTempBox");
            this.ambientTempBox.Name = "ambientTempBox";
            this.ambientTempBox.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.UpperCase;
            this.ambientTempBox.Offline = true;
            this.ambientTempBox.TabIndex = 135;
            this.ambientTempBox.Tag = "Autosampler";
            this.ambientTempBox.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.ambientTempBox.WordWrap = false;
            // 
            // columnModuleSelected
            // 
            this.columnModuleSelected.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.columnModuleSelected.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            resources.ApplyResources(this.columnModuleSelected, "columnModuleSelected");
            this.columnModuleSelected.Name = "columnModuleSelected";
            this.columnModuleSelected.TabIndex = 140;
            this.columnModuleSelected.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.roomTempPanel);
            this.panel1.Controls.Add(this.sampleTempPanel);
            this.panel1.Controls.Add(this.columnTempPanel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.TabIndex = 141;
            // 
            // columnTempPanel
            // 
            this.columnTempPanel.Controls.Add(this.columnTempBox);
            this.columnTempPanel.Controls.Add(this.columnModuleSelected);
            this.columnTempPanel.Controls.Add(this.columnBox);
            this.columnTempPanel.Controls.Add(this.label30);
            this.columnTempPanel.Controls.Add(this.ColumnTempLabel);
            this.columnTempPanel.Dock = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(this.columnTempPanel, "columnTempPanel");
            this.columnTempPanel.Name = "columnTempPanel";
            this.columnTempPanel.TabIndex = 0;
            // 
            // sampleTempPanel
            // 
            this.sampleTempPanel.Controls.Add(this.sampleTempBox);
            this.sampleTempPanel.Controls.Add(this.label17);
            this.sampleTempPanel.Controls.Add(this.SampleTempLabel);
            this.sampleTempPanel.Controls.Add(this.sampleBox);
            this.sampleTempPanel.Dock = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(this.sampleTempPanel, "sampleTempPanel");
            this.sampleTempPanel.Name = "sampleTempPanel";
            this.sampleTempPanel.TabIndex = 1;
            // 
            // roomTempPanel
            // 
            this.roomTempPanel.Controls.Add(this.ambientTempBox);
            this.roomTempPanel.Controls.Add(this.label34);
            this.roomTempPanel.Controls.Add(this.label33);
            this.roomTempPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this.roomTempPanel, "roomTempPanel");
            this.roomTempPanel.Name = "roomTempPanel";
            this.roomTempPanel.TabIndex = 2;
            // 
            // SMDIStatusControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.SMTitleLabel);
            this.Name = "SMDIStatusControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.label17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColumnTempLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label30)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SMTitleLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnTempBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleTempBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SampleTempLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label33)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label34)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ambientTempBox)).EndInit();
            this.panel1.ResumeLayout(false);
            this.columnTempPanel.ResumeLayout(false);
            this.sampleTempPanel.ResumeLayout(false);
            this.roomTempPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

		#region IStatusControl Members

        /// <summary>
        /// Needs a control built with a remote. The parameterless constructor leaves realtimeThread
        /// null.
        /// </summary>
        public void UpdateControl()
        {
            realtimeThread.OneShotUpdate();
        }


        /// <summary>
        /// Return the logged text if the maintenance run counter threshold has been exceeded.
        /// </summary>
        public string MaintenanceThresholdExceededText
        {
            get
            {
                // Empty text means no warning, including before any status has arrived.
                string moduleText = string.Empty;

                if (autoRoot != null)
                {
                    // Both values are parsed with the invariant culture, so a decimal point is
                    // read the same way on any regional setting. A missing element or non-numeric
                    // text throws out of this getter, because it has no catch.
                    double runCounter = Convert.ToDouble(autoRoot["RunCounter"].InnerText, NumberFormatInfo.InvariantInfo);
                    double runCntrThreshold = Convert.ToDouble(autoRoot["RunCounterThreshold"].InnerText, NumberFormatInfo.InvariantInfo);
                    // A threshold of zero or below turns the warning off. For example, a counter
                    // of 1200 against a threshold of 1000 adds the warning, while 1200 against 0
                    // adds nothing.
                    if ((runCounter > runCntrThreshold) && runCntrThreshold > 0)
                    {
                        moduleText += Resources.GetString("SMInjectCountWarning");
                        moduleText += "\n";
                    }
                }
                
                return moduleText;
            }
        }

        /// <summary>
        /// Preferred ranking for which SM to use when multiple SMs are installed.
        /// </summary>
        public int SystemRank
        {
            // A rank of zero is a constant for this control.
            get { return 0; }
        }

        /// <summary>
        /// outputXml is the input re-serialized by XmlDocument and is set before any dialog opens,
        /// so nothing the dialogs do changes it. Malformed input throws out of this method, since
        /// it has no catch.
        /// </summary>
        public void ShowInstDialog(string name, string inputXml, out string outputXml)
        {
            outputXml = null;
            XmlDocument doc = new XmlDocument();
            // With null input the document stays empty and outputXml is an empty string.
            if (inputXml != null)
                doc.LoadXml(inputXml);
            outputXml = doc.OuterXml;
            // An unrecognised name opens no dialog.
            switch (name)
            {
                case "SMConfigVolumes":
                    // The volumes dialog gets this control's remote and is disposed as soon as it
                    // closes.
                    SMConfigVolumes vol = new SMConfigVolumes(iRemoteSM);
                    vol.ShowDialog();
                    vol.Dispose();
                    break;
                case "SMSampleTemperature":
                    // The bool results of the temperature dialogs are dropped. Their own catches
                    // log any failure.
                    ShowSetSampleTemp();
                    break;
                case "SMColumnTemperature":
                    ShowSetColumnTemp();
                    break;
            }
        }

		#endregion
    }
}
