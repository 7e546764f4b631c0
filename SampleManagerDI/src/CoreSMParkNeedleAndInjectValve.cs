/*
 * A diagnostics dialog that parks the needle and inject valve of a sample manager through a remote
 * interface, then watches instrument status to show when the park has finished. A RealtimeThread
 * created in the constructor raises two events. One handler supplies the autosampler status XML
 * from the remote interface. The other parses that XML and, once the function text, function and
 * system state all match the expected enumeration values, disables the park button and shows the
 * parked texts. Clicking the park button shows a moving message, disables the button and sends the
 * park command.
 */
namespace Talrelor.DALLENOR
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using Talrelor.DALLENOR.Remote;
    /// <summary>
    /// Dialog base class supplies Resources and the form behaviour used below.
    /// </summary>
    public class CoreSMParkNeedleAndInjectValve : DiagDialogBaseClass
    {
        #region members...

        #region private...
        #region fields...
        /// <summary>
        /// Source of the two status events; created and started in the constructor.
        /// </summary>
        RealtimeThread realtimeThread;
        /// <summary>
        /// Set from each parsed status message; the dialog shows the park as done only when this,
        /// isRunningState and isFunctionDiagState are all true from the same message.
        /// </summary>
        bool isFunctionTextIDValveParked;
        bool isRunningState;
        bool isIdleState;
        bool isFunctionDiagState;
        #endregion
        #endregion
        #region public...
        #region fields...
        /// <summary>
        /// Remote sample manager interface passed to the constructor; both status handlers and the
        /// park button check it for null, so with null no status is read and no command is sent.
        /// </summary>
        private Talrelor.DALLENOR.Remote.IRemoteSM iRemoteSM = null;
        #endregion
        #endregion
        #endregion


        #region public methods...
        #region constructors 

        /// <summary>
        /// This function is the CSM park needle and inject valve dialog UI constructor.
        /// </summary>
        public CoreSMParkNeedleAndInjectValve(Talrelor.DALLENOR.Remote.IRemoteSM iRemote)
        {
            // Must run first because the following lines set text and font on labels that
            // InitializeComponent creates.
            InitializeComponent();
            consoleLabelStatus.Text = string.Empty;
            consoleLabelInfo2.Font = new System.Drawing.Font("Trebuchet MS", 11.25F, System.Drawing.FontStyle.Bold);
            consoleLabelInfo2.ForeColor = Color.Navy;
            consoleLabelInfo2.Text = Resources.GetString("ParkNeedle_NotParkedText");
            consoleLabelInfo3.Text = Resources.GetString("ParkNeedle_NotSafeToMoveText");
            // The thread gets this dialog as its owner, and both events are wired before
            // EnableUpdates is set.
            this.realtimeThread = new RealtimeThread(this);
            this.realtimeThread.DisplayStatusDataEvent += new RealtimeThread.DisplayStatusDataHandler(realtimeThread_DisplayStatusDataEvent);
            this.realtimeThread.RealTimeThreadEvent += new RealtimeThread.RealTimeThreadHandler(realtimeThread_RealTimeThreadEvent);
            //enable updates to start the realtime thread to receive status from host application.
            realtimeThread.EnableUpdates = true;
            // set the object variables
            iRemoteSM = iRemote;

        }
        # endregion constructor

        #region events
        /// <summary>
        /// This function is the event implementation for input from host application event handler.
        /// </summary>
        /// <param name="statusObject"></param>
        void realtimeThread_RealTimeThreadEvent(out object statusObject)
        {
            // An out parameter must be assigned on every path; null is returned while no remote
            // interface is set, and the display handler ignores null.
            statusObject = null;
            if (iRemoteSM != null)
                statusObject = iRemoteSM.AutosamplerStatusXml;
        }

        /// <summary>
        /// This function is the event implementation for the output to host application event handler.
        /// </summary>
        /// <param name="statusObject"></param>
        void realtimeThread_DisplayStatusDataEvent(object statusObject)
        {
            if (statusObject != null)
            {
                string message = (string)statusObject;
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities referenced by
                // the status text.
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.LoadXml(message);
                    XmlNode root = xmlDoc.DocumentElement;

                    // Each child element is read by name; if one is missing the indexer returns
                    // null and InnerText throws, which the catch logs, so flags not yet reached
                    // keep their previous values.
                    isFunctionTextIDValveParked = (root["FunctionTextID"].InnerText == Resources.GetICSEnumeration("tFunctionTextID", "FidState_InjValveParked_73"));
                    isFunctionDiagState = (root["Function"].InnerText == Resources.GetICSEnumeration("tFunction", "Fid_Diagnostic_1"));
                    //The expected value of State should be 4 i.e Running, if not user wont be able to park the needle.
                    isRunningState = (root["State"].InnerText == Resources.GetICSEnumeration("tSystemState", "SystemStateRunning_4"));

                    // Example: the parked FunctionTextID with a State other than running changes
                    // nothing, so the button and labels stay as they were.
                    if ((isFunctionTextIDValveParked) && (isRunningState) && (isFunctionDiagState))
                    {
                        buttonParkNeedle.Enabled = false;
                        consoleLabelStatus.Text = string.Empty;
                        consoleLabelInfo2.Text = Resources.GetString("ParkNeedle_ParkedText");
                        consoleLabelInfo3.Text = Resources.GetString("ParkNeedle_ParkedInformation");

                    }
                }
                catch (Exception exp)
                {
                    // Malformed XML or missing elements are only logged; the dialog keeps its
                    // current texts and button state.
                    TraceLog.Write(TraceLevel.Error, "Exception :" + exp.Message, " CoreSMParkNeedleAndInjectionValve ");
                }

            }

        }

        /// <summary>
        /// This function is called when user clicks on the Close button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// This function is called when user clicks on the Park Needle And Inject Valve button.
        /// It sets the status message, disables the button, calls the ParkInjectValve API.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonParkNeedle_Click(object sender, EventArgs e)
        {
            // Set the message below the button and disable the button.
            consoleLabelStatus.Text = Resources.GetString("ParkNeedle_MovingParkText");
            // Disabled before the remote call so a second click cannot send another park request;
            // the parked texts appear only once a later status message matches all three flags.
            buttonParkNeedle.Enabled = false;
            // Call the remote dll to the move the stage
            if (iRemoteSM != null)
            {
                iRemoteSM.ParkInjectValve();
            }
        }
        #endregion events

        #endregion public methods

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Releases the designer component container before the base form cleans up its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This function is the dialog design initializer.
        /// The designer of this instrument allows us to visually represent this 
        /// dialog in terms of images, buttons, labels, etc.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoreSMParkNeedleAndInjectValve));
            panelDialog = new System.Windows.Forms.Panel();
            consoleLabelStatus = new ConsoleLabel();
            consoleLabelInfo3 = new ConsoleLabel();
            consoleLabelInfo2 = new ConsoleLabel();
            consoleLabelInfo1 = new ConsoleLabel();
            buttonParkNeedle = new System.Windows.Forms.Button();
            consoleLabelHeaderMessage = new ConsoleLabel();
            consoleLabelMessage = new ConsoleLabel();
            pictureBoxMessage = new System.Windows.Forms.PictureBox();
            panelCommandButtons = new System.Windows.Forms.Panel();
            pictureBoxCommandButtons = new System.Windows.Forms.PictureBox();
            buttonClose = new System.Windows.Forms.Button();
            this.panelDialog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelInfo3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelInfo2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelInfo1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelHeaderMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelMessage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMessage)).BeginInit();
            this.panelCommandButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCommandButtons)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panelDialog
            // 
            this.panelDialog.Controls.Add(this.consoleLabelStatus);
            this.panelDialog.Controls.Add(this.consoleLabelInfo3);
            this.panelDialog.Controls.Add(this.consoleLabelInfo2);
            this.panelDialog.Controls.Add(this.consoleLabelInfo1);
            this.panelDialog.Controls.Add(this.buttonParkNeedle);
            this.panelDialog.Controls.Add(this.consoleLabelHeaderMessage);
            this.panelDialog.Controls.Add(this.consoleLabelMessage);
            this.panelDialog.Controls.Add(this.pictureBoxMessage);
            resources.ApplyResources(this.panelDialog, "panelDialog");
            this.panelDialog.Name = "panelDialog";
            // 
            // consoleLabelStatus
            // 
            this.consoleLabelStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            this.consoleLabelStatus.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Filled;
            this.consoleLabelStatus.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Regular;
            this.consoleLabelStatus.DecimalPlaces = -1;
            this.consoleLabelStatus.Exclusive = false;
            resources.ApplyResources(this.consoleLabelStatus, "consoleLabelStatus");
            this.consoleLabelStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.consoleLabelStatus.Name = "consoleLabelStatus";
            this.consoleLabelStatus.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.General;
            this.consoleLabelStatus.Offline = false;
            this.consoleLabelStatus.WordWrap = false;
            // 
            // consoleLabelInfo3
            // 
            this.consoleLabelInfo3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            this.consoleLabelInfo3.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Filled;
            this.consoleLabelInfo3.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Regular;
            this.consoleLabelInfo3.DecimalPlaces = -1;
            this.consoleLabelInfo3.Exclusive = false;
            resources.ApplyResources(this.consoleLabelInfo3, "consoleLabelInfo3");
            this.consoleLabelInfo3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.consoleLabelInfo3.Name = "consoleLabelInfo3";
            this.consoleLabelInfo3.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.General;
            this.consoleLabelInfo3.Offline = false;
            this.consoleLabelInfo3.WordWrap = false;
            // 
            // consoleLabelInfo2
            // 
            this.consoleLabelInfo2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            this.consoleLabelInfo2.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Filled;
            this.consoleLabelInfo2.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Regular;
            this.consoleLabelInfo2.DecimalPlaces = -1;
            this.consoleLabelInfo2.Exclusive = false;
            resources.ApplyResources(this.consoleLabelInfo2, "consoleLabelInfo2");
            this.consoleLabelInfo2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.consoleLabelInfo2.Name = "consoleLabelInfo2";
            this.consoleLabelInfo2.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.General;
            this.consoleLabelInfo2.Offline = false;
            this.consoleLabelInfo2.WordWrap = false;
            // 
            // consoleLabelInfo1
            // 
            this.consoleLabelInfo1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            this.consoleLabelInfo1.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Filled;
            this.consoleLabelInfo1.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Regular;
            this.consoleLabelInfo1.DecimalPlaces = -1;
            this.consoleLabelInfo1.Exclusive = false;
            resources.ApplyResources(this.consoleLabelInfo1, "consoleLabelInfo1");
            this.consoleLabelInfo1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.consoleLabelInfo1.Name = "consoleLabelInfo1";
            this.consoleLabelInfo1.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.General;
            this.consoleLabelInfo1.Offline = false;
            this.consoleLabelInfo1.WordWrap = false;
            //
            // buttonParkNeedle
            //
            resources.ApplyResources(this.buttonParkNeedle, "buttonParkNeedle");
            this.buttonParkNeedle.Name = "buttonParkNeedle";
            this.buttonParkNeedle.UseVisualStyleBackColor = true;
            this.buttonParkNeedle.Click += new System.EventHandler(buttonParkNeedle_Click);
            // 
            // consoleLabelHeaderMessage
            // 
            this.consoleLabelHeaderMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            this.consoleLabelHeaderMessage.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Filled;
            this.consoleLabelHeaderMessage.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Italic | Talrelor.DALLENOR.FontStyleType.Bold;
            this.consoleLabelHeaderMessage.DecimalPlaces = -1;
            this.consoleLabelHeaderMessage.Exclusive = false;
            resources.ApplyResources(this.consoleLabelHeaderMessage, "consoleLabelHeaderMessage");
            this.consoleLabelHeaderMessage.ForeColor = System.Drawing.Color.Navy;
            this.consoleLabelHeaderMessage.Name = "consoleLabelHeaderMessage";
            this.consoleLabelHeaderMessage.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.General;
            this.consoleLabelHeaderMessage.Offline = false;
            this.consoleLabelHeaderMessage.WordWrap = false;
            // 
            // consoleLabelMessage
            // 
            this.consoleLabelMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            this.consoleLabelMessage.ConsoleBackStyle = Talrelor.DALLENOR.BackgroundStyleType.Filled;
            this.consoleLabelMessage.ConsoleFontStyle = Talrelor.DALLENOR.FontStyleType.Regular;
            this.consoleLabelMessage.DecimalPlaces = -1;
            this.consoleLabelMessage.Exclusive = false;
            resources.ApplyResources(this.consoleLabelMessage, "consoleLabelMessage");
            this.consoleLabelMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(95)))), ((int)(((byte)(110)))));
            this.consoleLabelMessage.Name = "consoleLabelMessage";
            this.consoleLabelMessage.NumericFormat = Talrelor.DALLENOR.ConsoleLabel.NumericFormatEnum.General;
            this.consoleLabelMessage.Offline = false;
            this.consoleLabelMessage.WordWrap = false;
            // 
            // pictureBoxMessage
            // 
            this.pictureBoxMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(223)))), ((int)(((byte)(238)))));
            resources.ApplyResources(this.pictureBoxMessage, "pictureBoxMessage");
            this.pictureBoxMessage.Name = "pictureBoxMessage";
            this.pictureBoxMessage.TabStop = false;
            // 
            // panelCommandButtons
            // 
            this.panelCommandButtons.Controls.Add(this.pictureBoxCommandButtons);
            this.panelCommandButtons.Controls.Add(this.buttonClose);
            resources.ApplyResources(this.panelCommandButtons, "panelCommandButtons");
            this.panelCommandButtons.Name = "panelCommandButtons";
            // 
            // pictureBoxCommandButtons
            // 
            resources.ApplyResources(this.pictureBoxCommandButtons, "pictureBoxCommandButtons");
            this.pictureBoxCommandButtons.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.pictureBoxCommandButtons.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBoxCommandButtons.Name = "pictureBoxCommandButtons";
            this.pictureBoxCommandButtons.TabStop = false;
            // 
            // buttonClose
            //
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(buttonClose_Click);
            // 
            // CoreSMParkNeedleAndInjectValve
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelCommandButtons);
            this.Controls.Add(this.panelDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "CoreSMParkNeedleAndInjectValve";
            this.panelDialog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelInfo3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelInfo2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelInfo1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelHeaderMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.consoleLabelMessage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMessage)).EndInit();
            this.panelCommandButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCommandButtons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Controls created in InitializeComponent; their layout and texts come from the form's
        /// resource file through ApplyResources.
        /// </summary>
        private System.Windows.Forms.Panel panelDialog;
        private System.Windows.Forms.Panel panelCommandButtons;
        private System.Windows.Forms.PictureBox pictureBoxCommandButtons;
        private System.Windows.Forms.Button buttonClose;
        private ConsoleLabel consoleLabelMessage;
        private System.Windows.Forms.PictureBox pictureBoxMessage;
        private ConsoleLabel consoleLabelHeaderMessage;
        private System.Windows.Forms.Button buttonParkNeedle;
        private ConsoleLabel consoleLabelInfo1;
        private ConsoleLabel consoleLabelInfo3;
        private ConsoleLabel consoleLabelInfo2;
        private ConsoleLabel consoleLabelStatus;
        #endregion

        #endregion Component Designer generated code

    }
}
