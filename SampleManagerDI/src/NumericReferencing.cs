/*
 * Radio buttons are built from PlateSetup.Traversals, with the texts from TraversalTexts at the
 * same index. The constructor gets the plate editor for the instrument and checks the current
 * traversal. OK writes the checked traversal back through that editor. Any failure to get the
 * editor is handled as a missing editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The numeric referencing of the plates for a data system of another maker: the order in
	/// which wells are numbered and traversed (horizontal or vertical, continuous across the
	/// plates or not). It shows the instrument's plate traversal and stores the choice on OK.
	/// When the instrument's plate setup cannot be reached, the dialog says so and OK is
	/// disabled.
	/// </summary>
	public class NumericReferencing : Form
	{
		private readonly IEditorManager editor;
		/// <summary>
		/// Index i matches entry i of PlateSetup.Traversals.
		/// </summary>
		private readonly RadioButton[] traversalButtons = new RadioButton[PlateSetup.Traversals.Length];

		private Label promptLabel;
		private Label errorText;
		private Button okButton;
		private Button cancelButton;
		private IContainer components;

		public NumericReferencing(IRemoteSM iRemoteSM)
		{
			InitializeComponent();
			// The first traversal is shown when the editor cannot be read.
			string traversal = PlateSetup.Traversals[0];
			try
			{
				editor = PlateSetup.GetEditor(iRemoteSM);
				if (editor != null)
				{
					traversal = editor.PlateTraversal;
				}
			}
			catch (Exception ex)
			{
				TraceLog.WriteException(ex, "NumericReferencing: reading the plate traversal");
				// Any exception is treated as an unavailable plate setup.
				editor = null;
			}
			// A traversal that is not in the list gives IndexOf -1, which Math.Max turns into 0,
			// so the first button is checked.
			traversalButtons[Math.Max(0, Array.IndexOf(PlateSetup.Traversals, traversal))].Checked = true;

			if (editor == null)
			{
				errorText.Text = "The plate setup of this instrument cannot be reached.";
				okButton.Enabled = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			promptLabel = new Label();
			errorText = new Label();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			promptLabel.Location = new Point(12, 12);
			promptLabel.Name = "promptLabel";
			promptLabel.Size = new Size(300, 20);
			promptLabel.TabIndex = 0;
			promptLabel.Text = "Plate traversal:";
			promptLabel.TextAlign = ContentAlignment.MiddleLeft;
			for (int i = 0; i < traversalButtons.Length; i++)
			{
				RadioButton button = new RadioButton();
				button.Location = new Point(24, 38 + i * 24);
				// For example "horizontalDiscontinuous".
				button.Name = char.ToLowerInvariant(PlateSetup.Traversals[i][0]) + PlateSetup.Traversals[i].Substring(1);
				button.Size = new Size(288, 22);
				button.TabIndex = i + 1;
				button.Text = PlateSetup.TraversalTexts[i];
				button.UseVisualStyleBackColor = true;
				traversalButtons[i] = button;
				Controls.Add(button);
			}
			errorText.ForeColor = Color.Red;
			errorText.Location = new Point(12, 136);
			errorText.Name = "errorText";
			errorText.Size = new Size(300, 32);
			errorText.TabIndex = 10;
			okButton.Location = new Point(156, 172);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 11;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(237, 172);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 12;
			cancelButton.Text = "Cancel";
			cancelButton.UseVisualStyleBackColor = true;
			AcceptButton = okButton;
			CancelButton = cancelButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(324, 207);
			Controls.Add(promptLabel);
			Controls.Add(errorText);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "NumericReferencing";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Numeric Referencing";
			ResumeLayout(false);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// With no button checked, FindIndex gives -1 and the first traversal is stored.
			int chosen = Array.FindIndex(traversalButtons, b => b.Checked);
			try
			{
				editor.PlateTraversal = PlateSetup.Traversals[Math.Max(0, chosen)];
			}
			catch (Exception ex)
			{
				TraceLog.WriteException(ex, "NumericReferencing: storing the plate traversal");
				errorText.Text = "The plate traversal could not be stored.";
				// A failed store keeps the dialog open and shows the message.
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
