/*
 * Base dialog for a procedure that runs as one instrument call. The constructor hands its
 * Start/Stop and Close buttons, status label and run time counter to DiagDialogBaseClass, whose
 * overridden steps here start the run, poll status, fetch, clear and show results, and abort. A
 * subclass supplies only StartProcedure and ReadResults, and may add inputs to inputPanel with
 * AddNumber. DisplayResults reads the pass element and the named values from the results root,
 * then enables Print.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The plain dialog of a sample manager procedure that runs as one instrument function and
	/// leaves a results document: a description, the subclass's own controls in inputPanel,
	/// Start/Stop with the status and run time while it runs, then Passed or Failed (the pass
	/// element's "true") and the result values, Print and Close. Stop resets the sample manager,
	/// as in the other test dialogs.
	/// </summary>
	public abstract class SMTestDialog : DiagDialogBaseClass
	{
		protected readonly IRemoteSM iRemoteSM;
		private readonly string passElement;
		/// <summary>
		/// Pairs laid out flat: an even index holds a result element name and the next index its
		/// caption.
		/// </summary>
		private readonly string[] values;

		protected Panel inputPanel;
		private Label descriptionLabel;
		private ConsoleLabel statusLabel;
		private Talrelor.Controls.CounterControl runtimeCounter;
		private Label resultLabel;
		private Label valuesLabel;
		private Button startStopButton;
		private Button printButton;
		private Button closeButton;

		/// <param name="values">Pairs of a result element and its caption.</param>
		protected SMTestDialog(IRemoteSM iRemoteSM, string caption, string description, int inputHeight, string passElement, params string[] values)
		{
			this.iRemoteSM = iRemoteSM;
			this.passElement = passElement;
			// The fields must be set before InitializeComponent, which sizes the values label and
			// the dialog from values.Length.
			this.values = values;
			InitializeComponent(caption, description, inputHeight);
			StartStopButton = startStopButton;
			CloseButton = closeButton;
			FunctionStateLabel = statusLabel;
			RuntimeCounter = runtimeCounter;
			InstrIdentifier = iRemoteSM.AutosamplerName;
			FunctionNameToLog = caption;
		}

		/// <summary>
		/// Sends the command that starts the procedure.
		/// </summary>
		protected abstract void StartProcedure();

		protected abstract bool ReadResults(out string resultsXml);

		protected override bool Start()
		{
			// Print stays off until DisplayResults shows the new results.
			printButton.Enabled = false;
			StartProcedure();
			return true;
		}

		protected override void GetResults(out string resultsXml, out bool xmlResults)
		{
			xmlResults = ReadResults(out resultsXml);
		}

		protected override void InstrumentAbort()
		{
			iRemoteSM.ResetAutosampler();
		}

		protected override Queue GetStatusAndData()
		{
			Queue status = new Queue();
			// Each poll yields a queue of exactly one item, the current autosampler status XML.
			status.Enqueue(iRemoteSM.AutosamplerStatusXml);
			return status;
		}

		protected override void ClearResults()
		{
			resultLabel.Text = string.Empty;
			valuesLabel.Text = string.Empty;
		}

		protected override void DisplayResults(XmlNode resultsRoot)
		{
			// Only the exact text "true" passes; "True" or "1" shows Failed.
			bool passed = resultsRoot[passElement].InnerText == "true";
			resultLabel.Text = Resources.GetString(passed ? "Passed" : "Failed");
			resultLabel.ForeColor = passed ? Color.Green : Color.Red;
			StringBuilder text = new StringBuilder();
			// With values { "Temp", "Temperature" } and a Temp element holding 4.0, this adds the
			// line "Temperature: 4.0".
			for (int i = 0; i < values.Length; i += 2)
				text.AppendLine(values[i + 1] + ": " + resultsRoot[values[i]].InnerText);
			valuesLabel.Text = text.ToString();
			printButton.Enabled = true;
		}

		private void printButton_Click(object sender, EventArgs e)
		{
			// The printout is the caption, then the Passed or Failed line, then the value lines.
			Print(Text + Environment.NewLine + resultLabel.Text + Environment.NewLine + valuesLabel.Text);
		}

		/// <summary>
		/// Puts the caption of a line of inputs in inputPanel.
		/// </summary>
		protected void AddCaption(string caption, int y)
		{
			AddCaption(inputPanel, caption, y);
		}

		/// <summary>
		/// Puts the caption of a line of inputs at the left of a plain dialog's parent control.
		/// </summary>
		internal static void AddCaption(Control parent, string caption, int y)
		{
			// Captions sit at x 12 and are 140 wide, so the inputs AddNumber places at x 158 start
			// 6 px to their right.
			Label label = new Label();
			label.Location = new Point(12, y);
			label.Size = new Size(140, 21);
			label.Text = caption;
			label.TextAlign = ContentAlignment.MiddleLeft;
			parent.Controls.Add(label);
		}

		/// <summary>
		/// Puts a number input in inputPanel, beside its caption.
		/// </summary>
		protected NumericUpDown AddNumber(string name, string caption, int y, decimal minimum, decimal maximum, decimal value, int decimalPlaces)
		{
			AddCaption(caption, y);
			NumericUpDown number = new NumericUpDown();
			number.DecimalPlaces = decimalPlaces;
			// Any number of decimal places steps by 0.1, so two places still step by tenths.
			number.Increment = decimalPlaces > 0 ? 0.1m : 1;
			number.Location = new Point(158, y);
			number.Minimum = minimum;
			number.Maximum = maximum;
			number.Value = value;
			number.Name = name;
			number.Size = new Size(70, 20);
			inputPanel.Controls.Add(number);
			return number;
		}

		internal static Button AddButton(Control parent, string name, string text, int x, int y)
		{
			Button button = new Button();
			button.Location = new Point(x, y);
			button.Name = name;
			button.Size = new Size(75, 23);
			button.Text = text;
			button.UseVisualStyleBackColor = true;
			parent.Controls.Add(button);
			return button;
		}

		/// <summary>
		/// Layout runs down from y = 60 + inputHeight, and each value pair takes 18 px. With
		/// inputHeight 0 and four values, the status row and Start sit at 60 and the counter at 90.
		/// The result sits at 120 and the values label at 142 with height 40. The Print and Close
		/// row sits at 188, and the client height is 223.
		/// </summary>
		private void InitializeComponent(string caption, string description, int inputHeight)
		{
			SuspendLayout();
			descriptionLabel = new Label();
			descriptionLabel.Location = new Point(12, 12);
			descriptionLabel.Name = "descriptionLabel";
			descriptionLabel.Size = new Size(396, 40);
			descriptionLabel.Text = description;
			Controls.Add(descriptionLabel);
			inputPanel = new Panel();
			inputPanel.Location = new Point(0, 56);
			inputPanel.Name = "inputPanel";
			inputPanel.Size = new Size(420, inputHeight);
			Controls.Add(inputPanel);
			int y = 60 + inputHeight;
			statusLabel = new ConsoleLabel();
			statusLabel.Location = new Point(12, y);
			statusLabel.Name = "statusLabel";
			statusLabel.Size = new Size(315, 23);
			statusLabel.TextAlign = ContentAlignment.MiddleLeft;
			Controls.Add(statusLabel);
			startStopButton = AddButton(this, "startStopButton", "Start", 333, y);
			runtimeCounter = new Talrelor.Controls.CounterControl();
			runtimeCounter.Location = new Point(12, y + 30);
			runtimeCounter.Name = "runtimeCounter";
			runtimeCounter.Size = new Size(396, 22);
			runtimeCounter.Units = Resources.GetString("Units_Minutes");
			Controls.Add(runtimeCounter);
			resultLabel = new Label();
			resultLabel.Font = new Font(Font, FontStyle.Bold);
			resultLabel.Location = new Point(12, y + 60);
			resultLabel.Name = "resultLabel";
			resultLabel.Size = new Size(396, 20);
			Controls.Add(resultLabel);
			valuesLabel = new Label();
			valuesLabel.Location = new Point(12, y + 82);
			valuesLabel.Name = "valuesLabel";
			valuesLabel.Size = new Size(396, 9 * values.Length + 4);
			Controls.Add(valuesLabel);
			y += 92 + 9 * values.Length;
			printButton = AddButton(this, "printButton", "Print", 252, y);
			printButton.Enabled = false;
			printButton.Click += new EventHandler(printButton_Click);
			closeButton = AddButton(this, "closeButton", "Close", 333, y);
			closeButton.DialogResult = DialogResult.Cancel;
			CancelButton = closeButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(420, y + 35);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = GetType().Name;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = caption;
			ResumeLayout(false);
		}
	}
}
