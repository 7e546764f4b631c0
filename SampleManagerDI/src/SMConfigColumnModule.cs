/*
 * Lets an operator pick a column module for the autosampler by keeping two values side by side: a
 * baseline and a pending choice. The baseline is read from the stored configuration and then
 * replaced by every status update, while the radio buttons and the combo box set the pending
 * choice. Every path that changes either value goes through GetColumnModuleType, which turns
 * stored values or localized display names into enum keys using one fixed list built in the remote
 * constructor. OK is enabled only while the two differ, and accepting writes the choice through
 * the compatibility layer, flags the top form for restart and may reset the instrument. Activation
 * and deactivation swap the F1 help context in and out.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using Microsoft.Samples;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Dialog for choosing which detected column module the sampler uses, or none. Saving a changed
    /// choice requires confirmation, marks the application for restart, and resets the autosampler
    /// if its last reported state was the error state.
    /// </summary>
    [ComVisible(false)]
    public class SMConfigColumnModule : ConsoleForm
    {
        /// <summary>
        /// Created and wired only by the remote constructor. Its fetch handler hands the status
        /// string to the display handler.
        /// </summary>
        protected RealtimeThread realtimeThread;
        protected SampleManagerDITopForm topForm = null;
        protected IRemoteSM iRemoteSM = null;
        protected bool firstStatus = false;
        /// <summary>
        /// Together with keyword, this holds the help context captured in Activated and handed back
        /// in Deactivate.
        /// </summary>
        protected string filename;
        protected string keyword;
        protected ConsoleButton cancelButton;
        protected ConsoleButton okButton;
        private ConsoleLabel consoleLabel6;
        private ConsoleLabel consoleLabel2;
        private ConsoleLabel preheaterStatus;
        private ConsoleLabel consoleLabel1;
        private ComboBox detectedComboBox;
        private ConsoleRadioButton columnModuleRadioButton;
        private ConsoleRadioButton noColumnModuleRadioButton;
        protected IdentityInfo identityInfo = Identity.Info();
        protected Microsoft.Samples.LocalizationFilter localizationFilter1;
        /// <summary>
        /// The pending choice, written by the radio button and combo handlers and compared with the
        /// baseline to enable OK and to decide whether OK saves anything.
        /// </summary>
        private ServerLibEnum.ColumnModuleType newColumnModuleSelection;
        /// <summary>
        /// The baseline for comparison. The constructor sets it from the stored value, and each
        /// status update overwrites it. Until one of those runs, it keeps the enum's default value.
        /// </summary>
        private ServerLibEnum.ColumnModuleType originalColumnModuleSelection;
        private ConsoleLabel selectedColumnModuleLabel;
        private ConsoleLabel consoleLabel3;
        private ConsoleLabel requiredLabel;
        private ConsoleLabel specifyColumnModuleLabel;
        private ConsoleLabel connectFluidicPathLabel;
        private ConsoleLabel confirmLeakSensorLabel;
        /// <summary>
        /// The raw stored value from the configuration XML, in the same form as ColumnModule.Value.
        /// It is used to restore the combo text when the column module radio button is checked.
        /// </summary>
        private string columnModuleSelection;
        /// <summary>
        /// The lookup table for GetColumnModuleType. It stays empty under the designer constructor,
        /// so every lookup there returns ColumnModuleNotInstalled_0.
        /// </summary>
        private List<ColumnModule> columnModuleList = new List<ColumnModule>();
        /// <summary>
        /// False until the first status update arrives, so OK never resets the autosampler before a
        /// status has been seen.
        /// </summary>
        private bool instrResetRequiredOnConfigChange;

        public SMConfigColumnModule()
        {
            try
            {
                // Designer-only constructor. It has no remote connection, so nothing can be read
                // or saved.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "SMConfigColumnModule.SMConfigColumnModule");
            }
        }

        public SMConfigColumnModule(IRemoteSM iRemote, SampleManagerDITopForm parent)
        {
            try
            {
                // Controls must exist before the realtime handlers and the Checked assignments
                // below touch them.
                InitializeComponent();
                iRemoteSM = iRemote;
                topForm = parent;

                // Updates start before the configuration is read, so a status update can reset the
                // baseline at any time while the dialog is open.
                realtimeThread = new RealtimeThread(this);
                realtimeThread.DisplayStatusDataEvent += new RealtimeThread.DisplayStatusDataHandler(realtimeThread_DisplayStatusDataEvent);
                realtimeThread.RealTimeThreadEvent += new RealtimeThread.RealTimeThreadHandler(realtimeThread_RealTimeThreadEvent);
                realtimeThread.EnableUpdates = true;


                if (iRemoteSM != null)
                {
                    // The configuration is read once. If an element is missing, the indexer
                    // returns null and InnerText throws. The catch below then logs it and skips
                    // the remaining setup, leaving the designer defaults in place.
                    string autosamplerConfig = iRemoteSM.AutosamplerConfig;
                    System.Xml.XmlDocument configIdentity = new System.Xml.XmlDocument();
                    configIdentity.LoadXml(autosamplerConfig);

                    bool switchBoxAvailable = Convert.ToBoolean(configIdentity.DocumentElement["HasColumnModuleSwitchbox"].InnerText);

                    // Both detected values are compared with ColumnModule.Value strings, not with
                    // display names.
                    string detectedColumnModule15cm = configIdentity.DocumentElement["Detected15cmColumnModule"].InnerText;
                    string detectedColumnModule30cm = configIdentity.DocumentElement["Detected30cmColumnModule"].InnerText;
                    columnModuleSelection = configIdentity.DocumentElement["ColumnModuleSelection"].InnerText;

                    // Preparing the defaul list of column modules
                    columnModuleList.Add(new ColumnModule() { Key = ServerLibEnum.ColumnModuleType.AllianceTypeHeaterCooler_2, Name = Resources.GetICSEnumeration("tColumnModuleType", "AllianceTypeHeaterCooler_2"), Value = "AllianceTypeHeaterCooler_2" });
                    // Name is a localized display string, and it is what the combo box holds. So
                    // every later lookup driven by the combo text matches by name.
                    columnModuleList.Add(new ColumnModule() { Key = ServerLibEnum.ColumnModuleType.ColumnHeaterActive_3, Name = Resources.GetICSEnumeration("tColumnModuleType", "ColumnHeaterActive_3"), Value = "ColumnHeaterActive_3" });
                    columnModuleList.Add(new ColumnModule() { Key = ServerLibEnum.ColumnModuleType.ColumnHeater30Active_4, Name = Resources.GetICSEnumeration("tColumnModuleType", "ColumnHeater30Active_4"), Value = "ColumnHeater30Active_4" });

                    foreach (ColumnModule i in columnModuleList)
                    {
                        // Only modules reported as detected are offered. The 15 cm and 30 cm
                        // reports are compared against every entry, so both can appear.
                        if (i.Value == detectedColumnModule15cm || i.Value == detectedColumnModule30cm)
                            detectedComboBox.Items.Add(i.Name);
                    }

                    // If the stored selection matches no entry, the original selection keeps its
                    // field default and the combo text is left unset.
                    foreach (ColumnModule i in columnModuleList)
                    {
                        if (columnModuleSelection == i.Value)
                        {
                            // Both value and name are passed, so a match on either one gives the
                            // key.
                            originalColumnModuleSelection = GetColumnModuleType(i.Value, i.Name);
                            detectedComboBox.Text = i.Name;
                        }
                    }

                    // Setting Checked here raises the CheckedChanged handlers, which also
                    // initialise the new selection and the OK button state.
                    if (originalColumnModuleSelection == ServerLibEnum.ColumnModuleType.ColumnModuleNotInstalled_0)
                        noColumnModuleRadioButton.Checked = true;
                    else
                        columnModuleRadioButton.Checked = true;
                }
            }
            catch (Exception ex)
            {
                // The realtime updates enabled above stay active even when setup fails here.
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "SMConfigColumnModule.SMConfigColumnModule");
            }
        }

        /// <summary>
        /// Runs on the realtime thread and only fetches data. A null result means no remote
        /// connection or no status, and the display handler then skips parsing.
        /// </summary>
        void realtimeThread_RealTimeThreadEvent(out object statusObject)
        {
            // An out parameter must be assigned on every path, so null is the default when there
            // is no connection.
            statusObject = null;
            if (iRemoteSM != null)
            {
                if (iRemoteSM.AutosamplerStatusXml != null)
                {
                    // The display handler casts this object back to string.
                    statusObject = iRemoteSM.AutosamplerStatusXml;
                }
            }
        }

        void realtimeThread_DisplayStatusDataEvent(object oStatusXml)
        {
            try
            {
                if (oStatusXml != null)
                {
                    // Any missing element throws and is logged, leaving the labels and baseline as
                    // they were.
                    string statusXml = (string)oStatusXml;
                    // A non-string status object would fail this cast, and the catch would log it.
                    System.Xml.XmlDocument statusIdentity = new System.Xml.XmlDocument();
                    statusIdentity.LoadXml(statusXml);
                    System.Xml.XmlNode rootNode = statusIdentity.DocumentElement;

                    string state = rootNode["State"].InnerText;
                    // The localized error name is looked up again on each update rather than
                    // cached.
                    string errorState = Resources.GetICSEnumeration("tSystemState", "SystemStateError_5");

                    selectedColumnModuleLabel.Text = rootNode["ColumnModuleSelection"].InnerText;
                    // Each status update replaces the baseline that OK compares against. The
                    // lookup is by display name, so a name that matches no list entry counts as
                    // ColumnModuleNotInstalled_0.
                    originalColumnModuleSelection = GetColumnModuleType(null, rootNode["ColumnModuleSelection"].InnerText);
                    // Both sides are localized strings, so the reset flag only holds when the
                    // reported state text equals the localized error name exactly. It reflects the
                    // most recent status update, not the state when the dialog opened.
                    instrResetRequiredOnConfigChange = (state == errorState);

                }
            }
            catch (Exception ex)
            {
                TraceLog.Write(System.Diagnostics.TraceLevel.Error, "Exception :" + ex.Message, "SMConfigColumnModule.realtimeThread_DisplayStatusDataEvent");
            }
        }


        /// <summary>
        /// Initializes all components within form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMConfigColumnModule));
            this.localizationFilter1 = new Microsoft.Samples.LocalizationFilter();
            this.cancelButton = new Talrelor.DALLENOR.ConsoleButton();
            this.okButton = new Talrelor.DALLENOR.ConsoleButton();
            this.consoleLabel6 = new Talrelor.DALLENOR.ConsoleLabel();
            this.consoleLabel2 = new Talrelor.DALLENOR.ConsoleLabel();
            this.preheaterStatus = new Talrelor.DALLENOR.ConsoleLabel();
            this.consoleLabel1 = new Talrelor.DALLENOR.ConsoleLabel();
            this.detectedComboBox = new System.Windows.Forms.ComboBox();
            this.columnModuleRadioButton = new Talrelor.DALLENOR.ConsoleRadioButton();
            this.noColumnModuleRadioButton = new Talrelor.DALLENOR.ConsoleRadioButton();
            this.selectedColumnModuleLabel = new Talrelor.DALLENOR.ConsoleLabel();
            this.consoleLabel3 = new Talrelor.DALLENOR.ConsoleLabel();
            this.requiredLabel = new Talrelor.DALLENOR.ConsoleLabel();
            this.specifyColumnModuleLabel = new Talrelor.DALLENOR.ConsoleLabel();
            this.connectFluidicPathLabel = new Talrelor.DALLENOR.ConsoleLabel();
            this.confirmLeakSensorLabel = new Talrelor.DALLENOR.ConsoleLabel();
            ((System.ComponentModel.ISupportInitialize)(this.cancelButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.okButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.preheaterStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnModuleRadioButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.noColumnModuleRadioButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.selectedColumnModuleLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.specifyColumnModuleLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectFluidicPathLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.confirmLeakSensorLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.BackColor = System.Drawing.Color.GreenYellow;
            this.cancelButton.CausesValidation = false;
            this.cancelButton.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.FormBackColor;
            this.cancelButton.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontColor;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Exclusive = false;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cancelButton.ForeColor = System.Drawing.Color.Black;
            this.cancelButton.HasError = false;
            this.cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Offline = false;
            this.cancelButton.TabIndex = 90;
            this.cancelButton.ToolTip = "";
            this.cancelButton.UseVisualStyleBackColor = false;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.BackColor = System.Drawing.Color.GreenYellow;
            this.okButton.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.FormBackColor;
            this.okButton.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontColor;
            this.okButton.Enabled = false;
            this.okButton.Exclusive = false;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.okButton.ForeColor = System.Drawing.Color.Black;
            this.okButton.HasError = false;
            this.okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Offline = false;
            this.okButton.TabIndex = 89;
            this.okButton.ToolTip = "";
            this.okButton.UseVisualStyleBackColor = false;
            this.okButton.Click += new System.EventHandler(this.acceptButton_Click);
            // 
            // consoleLabel6
            // 
            this.consoleLabel6.AutoSize = true;
            this.consoleLabel6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.consoleLabel6.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.ControlBackColor;
            this.consoleLabel6.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontProperty;
            this.consoleLabel6.DecimalPlaces = -1;
            this.consoleLabel6.Exclusive = false;
            this.consoleLabel6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.consoleLabel6.ForeColor = System.Drawing.Color.Navy;
            resources.ApplyResources(this.consoleLabel6, "consoleLabel6");
            this.consoleLabel6.Name = "consoleLabel6";
            this.consoleLabel6.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.FormatLocalized;
            this.consoleLabel6.Offline = false;
            this.consoleLabel6.TabIndex = 97;
            this.consoleLabel6.WordWrap = false;
            // 
            // consoleLabel2
            // 
            this.consoleLabel2.AutoSize = true;
            this.consoleLabel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.consoleLabel2.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.ControlBackColor;
            this.consoleLabel2.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontProperty;
            this.consoleLabel2.DecimalPlaces = -1;
            this.consoleLabel2.Exclusive = false;
            this.consoleLabel2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.consoleLabel2.ForeColor = System.Drawing.Color.Navy;
            resources.ApplyResources(this.consoleLabel2, "consoleLabel2");
            this.consoleLabel2.Name = "consoleLabel2";
            this.consoleLabel2.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.FormatLocalized;
            this.consoleLabel2.Offline = false;
            this.consoleLabel2.TabIndex = 0;
            this.consoleLabel2.WordWrap = false;
            // 
            // preheaterStatus
            // 
            this.preheaterStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.preheaterStatus.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.FormBackStyle;
            this.preheaterStatus.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.FormFontProperty;
            this.preheaterStatus.DecimalPlaces = -1;
            this.preheaterStatus.Exclusive = false;
            this.preheaterStatus.Font = new System.Drawing.Font("Trebuchet MS", 8.25F);
            this.preheaterStatus.ForeColor = System.Drawing.Color.Navy;
            this.preheaterStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            resources.ApplyResources(this.preheaterStatus, "preheaterStatus");
            this.preheaterStatus.Name = "preheaterStatus";
            this.preheaterStatus.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.FormatLocalized;
            this.preheaterStatus.Offline = false;
            this.preheaterStatus.TabIndex = 173;
            this.preheaterStatus.WordWrap = false;
            // 
            // consoleLabel1
            // 
            this.consoleLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.consoleLabel1.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.ControlBackColor;
            this.consoleLabel1.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontStyleLabel;
            this.consoleLabel1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.consoleLabel1.DecimalPlaces = -1;
            this.consoleLabel1.Exclusive = true;
            this.consoleLabel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.consoleLabel1.ForeColor = System.Drawing.Color.Navy;
            resources.ApplyResources(this.consoleLabel1, "consoleLabel1");
            this.consoleLabel1.Name = "consoleLabel1";
            this.consoleLabel1.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.FormatLocalized;
            this.consoleLabel1.Offline = false;
            this.consoleLabel1.TabIndex = 174;
            this.consoleLabel1.WordWrap = false;
            // 
            // detectedComboBox
            // 
            this.detectedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.detectedComboBox.Enabled = false;
            this.detectedComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.detectedComboBox, "detectedComboBox");
            this.detectedComboBox.Name = "detectedComboBox";
            this.detectedComboBox.TabIndex = 177;
            this.detectedComboBox.SelectedIndexChanged += new System.EventHandler(this.detectedComboBox_SelectedIndexChanged);
            // 
            // columnModuleRadioButton
            // 
            this.columnModuleRadioButton.AutoSize = true;
            this.columnModuleRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.columnModuleRadioButton.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.ControlBackColor;
            this.columnModuleRadioButton.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontStyleRadioButton;
            this.columnModuleRadioButton.Exclusive = false;
            this.columnModuleRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.columnModuleRadioButton.ForeColor = System.Drawing.Color.Navy;
            this.columnModuleRadioButton.HasError = false;
            resources.ApplyResources(this.columnModuleRadioButton, "columnModuleRadioButton");
            this.columnModuleRadioButton.Name = "columnModuleRadioButton";
            this.columnModuleRadioButton.Offline = false;
            this.columnModuleRadioButton.TabIndex = 180;
            this.columnModuleRadioButton.TabStop = true;
            this.columnModuleRadioButton.ToolTip = "";
            this.columnModuleRadioButton.UseVisualStyleBackColor = false;
            this.columnModuleRadioButton.CheckedChanged += new System.EventHandler(this.columnModuleRadioButton_CheckedChanged);
            // 
            // noColumnModuleRadioButton
            // 
            this.noColumnModuleRadioButton.AutoSize = true;
            this.noColumnModuleRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.noColumnModuleRadioButton.Checked = true;
            this.noColumnModuleRadioButton.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.ControlBackColor;
            this.noColumnModuleRadioButton.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontStyleRadioButton;
            this.noColumnModuleRadioButton.Exclusive = false;
            this.noColumnModuleRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.noColumnModuleRadioButton.ForeColor = System.Drawing.Color.Navy;
            this.noColumnModuleRadioButton.HasError = false;
            resources.ApplyResources(this.noColumnModuleRadioButton, "noColumnModuleRadioButton");
            this.noColumnModuleRadioButton.Name = "noColumnModuleRadioButton";
            this.noColumnModuleRadioButton.Offline = false;
            this.noColumnModuleRadioButton.TabIndex = 178;
            this.noColumnModuleRadioButton.TabStop = true;
            this.noColumnModuleRadioButton.ToolTip = "";
            this.noColumnModuleRadioButton.UseVisualStyleBackColor = false;
            this.noColumnModuleRadioButton.CheckedChanged += new System.EventHandler(this.noColumnModuleRadioButton_CheckedChanged);
            // 
            // selectedColumnModuleLabel
            // 
            this.selectedColumnModuleLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.selectedColumnModuleLabel.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.ControlBackColor;
            this.selectedColumnModuleLabel.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontStyleLabel;
            this.selectedColumnModuleLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.selectedColumnModuleLabel.DecimalPlaces = -1;
            this.selectedColumnModuleLabel.Exclusive = true;
            this.selectedColumnModuleLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectedColumnModuleLabel.ForeColor = System.Drawing.Color.Navy;
            resources.ApplyResources(this.selectedColumnModuleLabel, "selectedColumnModuleLabel");
            this.selectedColumnModuleLabel.Name = "selectedColumnModuleLabel";
            this.selectedColumnModuleLabel.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.FormatLocalized;
            this.selectedColumnModuleLabel.Offline = false;
            this.selectedColumnModuleLabel.TabIndex = 181;
            this.selectedColumnModuleLabel.WordWrap = false;
            // 
            // consoleLabel3
            // 
            this.consoleLabel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.consoleLabel3.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.ControlBackColor;
            this.consoleLabel3.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontStyleLabel;
            this.consoleLabel3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.consoleLabel3.DecimalPlaces = -1;
            this.consoleLabel3.Exclusive = true;
            this.consoleLabel3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.consoleLabel3.ForeColor = System.Drawing.Color.Navy;
            resources.ApplyResources(this.consoleLabel3, "consoleLabel3");
            this.consoleLabel3.Name = "consoleLabel3";
            this.consoleLabel3.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.FormatLocalized;
            this.consoleLabel3.Offline = false;
            this.consoleLabel3.TabIndex = 182;
            this.consoleLabel3.WordWrap = false;
            // 
            // requiredLabel
            // 
            this.requiredLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.requiredLabel.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.ControlBackColor;
            this.requiredLabel.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontStyleLabel;
            this.requiredLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.requiredLabel.DecimalPlaces = -1;
            this.requiredLabel.Exclusive = true;
            this.requiredLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.requiredLabel.ForeColor = System.Drawing.Color.Navy;
            resources.ApplyResources(this.requiredLabel, "requiredLabel");
            this.requiredLabel.Name = "requiredLabel";
            this.requiredLabel.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.FormatLocalized;
            this.requiredLabel.Offline = false;
            this.requiredLabel.TabIndex = 183;
            this.requiredLabel.WordWrap = false;
            // 
            // specifyColumnModuleLabel
            // 
            this.specifyColumnModuleLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.specifyColumnModuleLabel.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.ControlBackColor;
            this.specifyColumnModuleLabel.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontStyleLabel;
            this.specifyColumnModuleLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.specifyColumnModuleLabel.DecimalPlaces = -1;
            this.specifyColumnModuleLabel.Exclusive = true;
            this.specifyColumnModuleLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.specifyColumnModuleLabel.ForeColor = System.Drawing.Color.Navy;
            resources.ApplyResources(this.specifyColumnModuleLabel, "specifyColumnModuleLabel");
            this.specifyColumnModuleLabel.Name = "specifyColumnModuleLabel";
            this.specifyColumnModuleLabel.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.FormatLocalized;
            this.specifyColumnModuleLabel.Offline = false;
            this.specifyColumnModuleLabel.TabIndex = 184;
            this.specifyColumnModuleLabel.WordWrap = false;
            // 
            // connectFluidicPathLabel
            // 
            this.connectFluidicPathLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.connectFluidicPathLabel.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.ControlBackColor;
            this.connectFluidicPathLabel.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontStyleLabel;
            this.connectFluidicPathLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.connectFluidicPathLabel.DecimalPlaces = -1;
            this.connectFluidicPathLabel.Exclusive = true;
            this.connectFluidicPathLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.connectFluidicPathLabel.ForeColor = System.Drawing.Color.Navy;
            resources.ApplyResources(this.connectFluidicPathLabel, "connectFluidicPathLabel");
            this.connectFluidicPathLabel.Name = "connectFluidicPathLabel";
            this.connectFluidicPathLabel.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.FormatLocalized;
            this.connectFluidicPathLabel.Offline = false;
            this.connectFluidicPathLabel.TabIndex = 185;
            this.connectFluidicPathLabel.WordWrap = false;
            // 
            // confirmLeakSensorLabel
            // 
            this.confirmLeakSensorLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.confirmLeakSensorLabel.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.ControlBackColor;
            this.confirmLeakSensorLabel.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.ControlFontStyleLabel;
            this.confirmLeakSensorLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.confirmLeakSensorLabel.DecimalPlaces = -1;
            this.confirmLeakSensorLabel.Exclusive = true;
            this.confirmLeakSensorLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.confirmLeakSensorLabel.ForeColor = System.Drawing.Color.Navy;
            resources.ApplyResources(this.confirmLeakSensorLabel, "confirmLeakSensorLabel");
            this.confirmLeakSensorLabel.Name = "confirmLeakSensorLabel";
            this.confirmLeakSensorLabel.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.FormatLocalized;
            this.confirmLeakSensorLabel.Offline = false;
            this.confirmLeakSensorLabel.TabIndex = 186;
            this.confirmLeakSensorLabel.WordWrap = false;
            // 
            // SMConfigColumnModule
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(234)))), ((int)(((byte)(243)))));
            this.ClientSize = new System.Drawing.Size(556, 421);
            this.ControlBox = false;
            this.Controls.Add(this.confirmLeakSensorLabel);
            this.Controls.Add(this.connectFluidicPathLabel);
            this.Controls.Add(this.specifyColumnModuleLabel);
            this.Controls.Add(this.requiredLabel);
            this.Controls.Add(this.consoleLabel3);
            this.Controls.Add(this.selectedColumnModuleLabel);
            this.Controls.Add(this.columnModuleRadioButton);
            this.Controls.Add(this.noColumnModuleRadioButton);
            this.Controls.Add(this.detectedComboBox);
            this.Controls.Add(this.consoleLabel1);
            this.Controls.Add(this.consoleLabel2);
            this.Controls.Add(this.preheaterStatus);
            this.Controls.Add(this.consoleLabel6);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SMConfigColumnModule";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            resources.ApplyResources(this, "$this");
            this.Activated += new System.EventHandler(this.SMConfigColumnModule_Activated);
            this.Deactivate += new System.EventHandler(this.SMConfigColumnModule_Deactivate);
            ((System.ComponentModel.ISupportInitialize)(this.cancelButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.okButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.preheaterStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnModuleRadioButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.noColumnModuleRadioButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.selectedColumnModuleLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.specifyColumnModuleLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectFluidicPathLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.confirmLeakSensorLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This is wired to okButton.Click in InitializeComponent and is protected virtual, so a
        /// derived form can replace the whole save sequence.
        /// </summary>
        protected virtual void acceptButton_Click(object sender, EventArgs e)
        {
            // An unchanged selection leaves the dialog open and sends nothing. OK is normally
            // disabled in that case anyway.
            if (newColumnModuleSelection != originalColumnModuleSelection)
            {
                // The confirmation is a Yes/No warning, and its text and caption come from
                // localized resources.
                DialogResult dlgRes = AcquityMessageBox.Show(Resources.GetString("ColumnModuleConfigurationWarningMsg"), Resources.GetString("ColumnModuleConfigurationWarningCaption"), MessageBoxButtons.YesNo, Microsoft.Samples.AcquityMessageBox.MessageType.Warning);
                
                if (dlgRes == DialogResult.Yes)
                {
                    // Order matters. The selection is saved first, then the restart flag is set,
                    // and the reset happens last so it applies to the saved configuration.
                    // Answering No keeps the dialog open with the pending choice.
                    SMGlobals.Compat(iRemoteSM.Name).SetColumnModuleSelection(newColumnModuleSelection);
                    topForm.SetApplicationRestartRequired(true);
                    if (instrResetRequiredOnConfigChange)
                        iRemoteSM.ResetAutosampler();
                    // The dialog only closes after a confirmed save. A No answer or an unchanged
                    // selection leaves it open.
                    Close();
                }
            }
        }

        private void SMConfigColumnModule_Activated(object sender, EventArgs e)
        {
            // The caller's help context is captured here so that Deactivate can restore it.
            F1HelpFilter.GetHelpID(ref filename, ref keyword);
            // The help keyword is resolved through the identity info, so the topic depends on the
            // running identity.
            F1HelpFilter.SetHelpID(this, SMGlobals.HelpFile,identityInfo.HelpKeyword("ConfigColumnModule"));
        }

        private void SMConfigColumnModule_Deactivate(object sender, EventArgs e)
        {
            // This restores whatever Activated captured, so Activated must run first for the
            // values to be meaningful.
            F1HelpFilter.SetPreviousHelpID(filename, keyword);
        }

        /// <summary>
        /// This also runs when the button is unchecked. It then disables the combo and recomputes
        /// the pending choice from the combo's text.
        /// </summary>
        private void columnModuleRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            detectedComboBox.Enabled = columnModuleRadioButton.Checked;

            // With no module originally selected, the first detected entry is picked, if there is
            // one. Otherwise the combo shows the stored selection again, reverting any earlier
            // pick.
            if (originalColumnModuleSelection == ServerLibEnum.ColumnModuleType.ColumnModuleNotInstalled_0)
            {
                // Setting SelectedIndex raises SelectedIndexChanged when the index actually
                // changes. That handler computes the same pending value that the lines below
                // compute again.
                if (detectedComboBox.Items.Count > 0)
                    detectedComboBox.SelectedIndex = 0;
            }
            else
                detectedComboBox.Text = columnModuleList.Find(m => m.Value == columnModuleSelection).Name;

            // An empty combo text, meaning nothing was detected, maps to
            // ColumnModuleNotInstalled_0, so OK stays disabled when the original was also none.
            newColumnModuleSelection = GetColumnModuleType(null, detectedComboBox.Text);

            // Example: the baseline is AllianceTypeHeaterCooler_2 and the combo is reset to that
            // entry's name. The lookup returns the same key, so OK stays disabled.
            okButton.Enabled = (newColumnModuleSelection != originalColumnModuleSelection);
        }

        private void noColumnModuleRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both check and uncheck. Only the checking transition should
            // record "none".
            if (noColumnModuleRadioButton.Checked)
            {
                // The combo text is ignored here, so choosing none never depends on what was
                // detected.
                newColumnModuleSelection = ServerLibEnum.ColumnModuleType.ColumnModuleNotInstalled_0;
                okButton.Enabled = (newColumnModuleSelection != originalColumnModuleSelection);
            }
        }

        /// <summary>
        /// The combo is a DropDownList, so its text is always one of the listed display names or
        /// empty.
        /// </summary>
        private void detectedComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Matching by display name depends on the combo holding the same localized Name
            // strings that are in columnModuleList.
            newColumnModuleSelection = GetColumnModuleType(null, detectedComboBox.Text);
            okButton.Enabled = (newColumnModuleSelection != originalColumnModuleSelection);
        }

        /// <summary>
        /// Maps a stored value or a display name to its enum key. When both are null or empty the
        /// result is ColumnModuleNotInstalled_0, and an unmatched input gives the same result. The
        /// last matching entry wins. If value and name match different entries, the name match is
        /// the one returned when it comes later in the list.
        /// </summary>
        private ServerLibEnum.ColumnModuleType GetColumnModuleType(string value, string name)
        {
            // This is the result whenever the loop finds no match.
            ServerLibEnum.ColumnModuleType columnModuleType = ServerLibEnum.ColumnModuleType.ColumnModuleNotInstalled_0;

            // This returns before the loop when there is nothing to match.
            if(string.IsNullOrEmpty(value) && string.IsNullOrEmpty(name))
                return ServerLibEnum.ColumnModuleType.ColumnModuleNotInstalled_0;

            foreach (ColumnModule i in columnModuleList)
            {
                // Example: the value ColumnHeaterActive_3 with a null name. The first entry fails,
                // the second matches and sets ColumnHeaterActive_3, and the third fails, so that
                // key is returned.
                if (!string.IsNullOrEmpty(value) && value == i.Value)
                    columnModuleType = i.Key;

                // Names are compared exactly against the localized list. A display name from
                // another language or with different spacing matches nothing.
                if (!string.IsNullOrEmpty(name) && name == i.Name)
                    columnModuleType = i.Key;
            }

            return columnModuleType;
        }
    }
}
