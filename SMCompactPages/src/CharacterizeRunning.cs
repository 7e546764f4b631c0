using System;
using System.Text;
using System.Xml;
using System.Threading;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
	public class CharacterizeRunning : Talrelor.DALLENOR.CompactUtilities.WizardPageControl
	{
		#region enums
		public enum CharacterizeType
		{
			Needle,
			Seal
		};
		#endregion enums

		#region Properties and fields

		// Characterization to run.
		private CharacterizeType _DiagnosticCharacterizeType = CharacterizeType.Needle;

		// Thread object to perform interface actions.
		private System.Threading.Thread updateThread;

		// Bool used to communicate to threaded task that a thread is in progress.
		private bool threadRunning;

		// Bool used to communicate to threaded task that the thread should be
		// aborted.
		private bool threadAborting;

		private System.ComponentModel.IContainer components;
		private ControllerReadbackLabel crl_FunctionText;
		private ControlRunTime crt_RunTime;

		#endregion Properties and fields

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the CharacterizeRunning class.
		/// </summary>
		public CharacterizeRunning() : this(CharacterizeType.Needle)
		{
		}

		// Contructors.
		/// <summary>
		/// Initializes a new instance of the CharacterizeRunning class.
		/// </summary>
		/// <param name="characterizetype">characterizetype</param>
		public CharacterizeRunning(CharacterizeType characterizetype) : base()
		{
			DiagnosticCharacterizeType = characterizetype;

			InitializeComponent();

			this.Initialize();

			this.UseCustomActionStrings = true;
			this.BackString = StandardResources.GetString("Wizard_Cancel");
			this.NextString = String.Empty;

			this.crt_RunTime.Units = StandardResources.GetString("General_Minutes");
		}
		#endregion Constructor

		#region Public and private indexers

		/// <summary>
		/// Gets or sets the DiagnosticCharacterizeType.
		/// </summary>
		public CharacterizeType DiagnosticCharacterizeType
		{
			get
			{
				return this._DiagnosticCharacterizeType;
			}
			set
			{
				this._DiagnosticCharacterizeType = value;
			}
		}
		#endregion Public and private indexers

		#region Private and protected methods

		/// <summary>
		/// Invokes UpdateThread method.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPageActivated(System.EventArgs e)
		{
			this.updateThread = new System.Threading.Thread(new System.Threading.ThreadStart(UpdateThreadMethod));
			this.updateThread.IsBackground = true;
			this.updateThread.Start();

			base.OnPageActivated(e);
		}

		/// <summary>
		/// Overridden virtual used to show user prompt of cancel.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPageDeactivating(Talrelor.DALLENOR.CompactUtilities.WizardPageControl.PageActivatingEventArgs e)
		{
			if (this.threadRunning)
			{
				// Prompt user for cancel operation.
				if (ControllerMessageBox.Show(StandardResources.GetString("Wizard_CancelConfirm"), Talrelor.DALLENOR.ControllerMessageBoxButtons.YesNo)
					== DialogResult.No)
				{
					// User said continue. Don't deactivate or cancel wizard.
					e.Cancel = true;
				}
				else
				{
					try
					{
						// Cancel operation.
						this.threadAborting = true;
						DateTime stopTime = DateTime.Now.AddSeconds(4.0);
						while (threadRunning)
						{
							if (stopTime.CompareTo(DateTime.Now) < 0) break;
							System.Threading.Thread.Sleep(200);
						}
					}
					catch { }

					// HandleWizard will shut it down.
					e.ShouldAbortWizard = true;
				}
			}

			base.OnPageDeactivating(e);
		}

		/// <summary>
		/// Method to run on active page when thread is started.
		/// </summary>
		private void UpdateThreadMethod()
		{
			this.threadRunning = true;
			this.threadAborting = false;

			bool complete = false;
			bool error = false;
			bool needReset = false;

			DateTime stopTime;

			// Wait for the instrument to finish its current operation.
			stopTime = DateTime.Now.AddSeconds(120.0);

			while ((!complete) && (!this.threadAborting))
			{
				try
				{
					// Get result of command operation so far.
					string result = CoreSMInterface.InstrumentControl.GetRuntimeStatus(Talrelor.DALLENOR.CompactUtilities.UpdatingPageControl.SystemName);
					XmlReader reader = XmlReader.Create( new System.IO.StringReader( result ) );

					if (reader.Name != "StatusText")
						reader.ReadToFollowing("StatusText");

					string statusText = reader.ReadElementContentAsString();

					if (reader.Name != "IsError")
						reader.ReadToFollowing("IsError");

					error = Boolean.Parse(reader.ReadElementContentAsString());

					if (reader.Name != "Finished")
						reader.ReadToFollowing("Finished");

					complete = Boolean.Parse(reader.ReadElementContentAsString());

					// Command line is written to update portions of this wizard.
					Talrelor.DALLENOR.CompactUtilities.UpdateControlsXml command = new Talrelor.DALLENOR.CompactUtilities.UpdateControlsXml(this.Name);
					command.SetProperty("crl_FunctionText", "Text", statusText);
					UpdateTheControls(command.ToString() );

					if (error)
					{
						if (!needReset)
						{
							// The operation failed and we need to reset the instrument.
							CoreSMInterface.InstrumentControl.ResetInstrument(Talrelor.DALLENOR.CompactUtilities.UpdatingPageControl.SystemName);
							needReset = true;
							System.Threading.Thread.Sleep(1000);
						}
						else
							break;  // something wrong; we failed twice
					}
				}
				catch
				{
					break;
				}

				// bail out early if taking too long.
				if (stopTime.CompareTo(DateTime.Now) < 0)
					break;

				System.Threading.Thread.Sleep(500);
			}

            if (!this.threadAborting)
                switch (this.DiagnosticCharacterizeType)
                {
                    case CharacterizeType.Needle:
                        CoreSMInterface.InstrumentControl.SampleManagerCharacterization( Talrelor.DALLENOR.CompactUtilities.UpdatingPageControl.SystemName );
                        break;

                    case CharacterizeType.Seal:
                        CoreSMInterface.InstrumentControl.CalibrateSeal(Talrelor.DALLENOR.CompactUtilities.UpdatingPageControl.SystemName);
                        break;
                }

			try
			{
				// Catch all runtime exceptions.
				try
				{
					// Enter loop to wait for the characterization to start.
					bool finished = false;
					stopTime = DateTime.Now.AddSeconds(10.0);
					while (!finished && !threadAborting)
					{
						try
						{
							// Get result of command operation so far.
							string result = CoreSMInterface.InstrumentControl.GetRuntimeStatus(Talrelor.DALLENOR.CompactUtilities.UpdatingPageControl.SystemName);
							XmlReader reader = XmlReader.Create( new System.IO.StringReader( result ) );

							reader.ReadToFollowing("Finished");

							string isFinished = reader.ReadElementContentAsString();

							finished = !Boolean.Parse(isFinished);
						}
						catch
						{
							break;
						}

						// bail out early if taking too long.
						if (stopTime.CompareTo(DateTime.Now) < 0)
							break;

						System.Threading.Thread.Sleep(500);
					}

					// Enter loop to wait for the characterization to complete.
					finished = false;
					while (!finished && !threadAborting)
					{
						string result = CoreSMInterface.InstrumentControl.GetRuntimeStatus(Talrelor.DALLENOR.CompactUtilities.UpdatingPageControl.SystemName);
						XmlDocument document = new XmlDocument();
						document.XmlResolver = null;
						document.LoadXml(result);
						XmlElement rootElement = document.DocumentElement;

						// Command line is written to update portions of this wizard.
						Talrelor.DALLENOR.CompactUtilities.UpdateControlsXml command = new Talrelor.DALLENOR.CompactUtilities.UpdateControlsXml(this.Name);

						command.SetProperty("crl_FunctionText", "Text", rootElement["StatusText"].InnerText);
						command.SetProperty("crt_RunTime", "CurrentValue", rootElement["RuntimeValue"].InnerText);

						if (!threadAborting) UpdateTheControls(command.ToString());

						// Exit if process done.
						finished = Boolean.Parse(rootElement["Finished"].InnerText);

						System.Threading.Thread.Sleep(200);
					}
				}
				catch (Exception except)
				{
#if DEBUG
					System.Diagnostics.Debug.WriteLine(except.ToString());
#endif
				}
			}
				// Page will move itself to next index.
			finally
			{
				this.threadRunning = false;
				if (!this.threadAborting) this.OnRequestingNextPage(new System.EventArgs());
			}
		}

		private delegate void VoidStringDelegate(string value);

		/// <summary>
		/// Allows for cross threading.
		/// </summary>
		/// <param name="controlsXml"></param>
		private void UpdateTheControls(string controlsXml)
		{
			if (this.crl_FunctionText.InvokeRequired)
			{
				VoidStringDelegate del = new VoidStringDelegate(UpdateTheControls);
				this.BeginInvoke(del, new object[] { controlsXml });
			}
			else
			{
				base.UpdateUserControls(controlsXml);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CharacterizeRunning));
			this.crl_FunctionText = new Talrelor.DALLENOR.ControllerReadbackLabel(this.components);
			this.crt_RunTime = new Talrelor.DALLENOR.ControlRunTime();
			this.SuspendLayout();
			// 
			// crl_FunctionText
			// 
			this.crl_FunctionText.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(223)), ((System.Byte)(238)));
			this.crl_FunctionText.BackStyle = Talrelor.DALLENOR.BackgroundStyleType.Opaque;
			this.crl_FunctionText.Error = false;
			this.crl_FunctionText.Exclusive = false;
			resources.ApplyResources(this.crl_FunctionText, "crl_FunctionText");
			this.crl_FunctionText.FontStyle = Talrelor.DALLENOR.FontStyleType.TextBox;
			this.crl_FunctionText.Name = "crl_FunctionText";
			this.crl_FunctionText.Offline = false;
			this.crl_FunctionText.UpdateText = true;
			// 
			// crt_RunTime
			// 
			this.crt_RunTime.BackFillColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(223)), ((System.Byte)(238)));
			this.crt_RunTime.BackStyle = Talrelor.DALLENOR.BackgroundStyleType.Opaque;
			this.crt_RunTime.Completed = false;
			this.crt_RunTime.CurrentValue = 0;
			this.crt_RunTime.DecimalPlaces = 1;
			resources.ApplyResources(this.crt_RunTime, "crt_RunTime");
			this.crt_RunTime.FontStyle = Talrelor.DALLENOR.FontStyleType.TextBox;
			this.crt_RunTime.FrontFillColor = System.Drawing.Color.Green;
			this.crt_RunTime.MaximumValue = 1;
			this.crt_RunTime.MinimumValue = 0;
			this.crt_RunTime.Name = "crt_RunTime";
			this.crt_RunTime.ShowExtents = false;
			this.crt_RunTime.Unbounded = true;
			this.crt_RunTime.Units = "minutes";
			// 
			// CharacterizeRunning
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.crt_RunTime);
			this.Controls.Add(this.crl_FunctionText);
			this.Name = "CharacterizeRunning";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.crl_FunctionText, 0);
			this.Controls.SetChildIndex(this.crt_RunTime, 0);
			this.ResumeLayout(false);
		}
		#endregion

		#endregion Private and protected methods
	}
}
