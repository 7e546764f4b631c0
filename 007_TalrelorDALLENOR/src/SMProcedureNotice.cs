using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The plain form of a sample manager procedure whose instrument commands the console does
	/// not offer yet: the procedure's caption, a short description of it, a line saying that it
	/// is not available from this console, and a Close button. Nothing is sent to the instrument.
	/// </summary>
	public class SMProcedureNotice : Form
	{
		private Label descriptionLabel;
		private Label availabilityLabel;
		private Button closeButton;
		private IContainer components;

		protected SMProcedureNotice(string caption, string description)
			: this(caption, description, "This procedure is not available from this console yet. Nothing has been sent to the instrument.")
		{
		}

		protected SMProcedureNotice(string caption, string description, string availability)
		{
			InitializeComponent();
			Name = GetType().Name;
			Text = caption;
			descriptionLabel.Text = description;
			availabilityLabel.Text = availability;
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
			descriptionLabel = new Label();
			availabilityLabel = new Label();
			closeButton = new Button();
			SuspendLayout();
			descriptionLabel.Location = new Point(12, 12);
			descriptionLabel.Name = "descriptionLabel";
			descriptionLabel.Size = new Size(376, 84);
			descriptionLabel.TabIndex = 0;
			availabilityLabel.Location = new Point(12, 100);
			availabilityLabel.Name = "availabilityLabel";
			availabilityLabel.Size = new Size(376, 32);
			availabilityLabel.TabIndex = 1;
			closeButton.DialogResult = DialogResult.Cancel;
			closeButton.Location = new Point(313, 140);
			closeButton.Name = "closeButton";
			closeButton.Size = new Size(75, 23);
			closeButton.TabIndex = 2;
			closeButton.Text = "Close";
			closeButton.UseVisualStyleBackColor = true;
			AcceptButton = closeButton;
			CancelButton = closeButton;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(400, 175);
			Controls.Add(descriptionLabel);
			Controls.Add(availabilityLabel);
			Controls.Add(closeButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "SMProcedureNotice";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
	}
}
