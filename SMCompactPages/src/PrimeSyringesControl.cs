/*
 * Page with a wash row and a purge row, each a check box with an editable number. Checking a box
 * enables its number field, and ApplyChanges sends both values to the instrument for the current
 * system, with any unchecked row zeroed, before the base page applies its own changes.
 */
using System;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
	public class PrimeSyringesControl : Talrelor.DALLENOR.CompactUtilities.ActionPageControl
	{
		#region Properties and fields

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The writable labels hold the typed numbers; the check boxes gate them through
		/// UpdateEnabledState.
		/// </summary>
		private ControllerWritableLabel cwl_PurgeSolvent;
		private ControllerLabel cl_Title;
		private ControllerCheckBox ccb_PurgeSolvent;
		private ControllerLabel cl_PurgeSolventUnits;
		private ControllerLabel cl_WashSolventUnits;
		private ControllerCheckBox ccb_WashSolvent;
		private ControllerWritableLabel cwl_WashSolvent;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the PrimeSyringesControl class.
		/// </summary>
		public PrimeSyringesControl()
		{
			InitializeComponent();
			this.Initialize();

			// Syncs the wash time and purge cycles fields with the check boxes, which start
			// checked, since the designer code sets no Enabled value.
			this.UpdateEnabledState();
		}

		#endregion

		#region Private and protected methods

		public override void ApplyChanges()
		{
            float nWash; // wash
			// Text is parsed before the check box is read, so unparsable text throws even when
			// that solvent is unchecked; parsing follows the current culture.
			nWash = Convert.ToSingle(this.cwl_WashSolvent.Text);
			// An unchecked solvent is sent as zero.
			if (!this.ccb_WashSolvent.Checked) nWash = 0;

            float nPurge; // purge
			nPurge = Convert.ToSingle(this.cwl_PurgeSolvent.Text);
			if (!this.ccb_PurgeSolvent.Checked) nPurge = 0;

			// The instrument takes purge before wash, the reverse of the order read above.
			CoreSMInterface.InstrumentControl.PrimeAutosamplerDI(Talrelor.DALLENOR.CompactUtilities.UpdatingPageControl.SystemName, nPurge, nWash);

			// Reached only after PrimeAutosamplerDI returns; a parse or instrument exception skips
			// it.
			base.ApplyChanges();
		}

		private void ccb_WashSolvent_CheckStateChanged(object sender, System.EventArgs e)
		{
			this.UpdateEnabledState();
		}

		
		private void ccb_PurgeSolvent_CheckStateChanged(object sender, System.EventArgs e)
		{
			this.UpdateEnabledState();
		}

		/// <summary>
		/// Sets both fields on either box's change, so one body serves both check box handlers and
		/// the constructor.
		/// </summary>
		private void UpdateEnabledState()
		{
			this.cwl_PurgeSolvent.Enabled = this.ccb_PurgeSolvent.Checked;
			this.cwl_WashSolvent.Enabled = this.ccb_WashSolvent.Checked;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrimeSyringesControl));
			this.cwl_PurgeSolvent = new Talrelor.DALLENOR.ControllerWritableLabel();
			this.cl_Title = new Talrelor.DALLENOR.ControllerLabel(this.components);
			this.ccb_PurgeSolvent = new Talrelor.DALLENOR.ControllerCheckBox(this.components);
			this.cl_PurgeSolventUnits = new Talrelor.DALLENOR.ControllerLabel(this.components);
			this.cl_WashSolventUnits = new Talrelor.DALLENOR.ControllerLabel(this.components);
			this.ccb_WashSolvent = new Talrelor.DALLENOR.ControllerCheckBox(this.components);
			this.cwl_WashSolvent = new Talrelor.DALLENOR.ControllerWritableLabel();
			this.SuspendLayout();
			// 
			// cwl_PurgeSolvent
			// 
			this.cwl_PurgeSolvent.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(223)), ((System.Byte)(238)));
			this.cwl_PurgeSolvent.BackStyle = Talrelor.DALLENOR.BackgroundStyleType.Opaque;
			this.cwl_PurgeSolvent.ControlTabIndex = new System.Drawing.Point(1, 1);
			resources.ApplyResources(this.cwl_PurgeSolvent, "cwl_PurgeSolvent");
			this.cwl_PurgeSolvent.FontStyle = Talrelor.DALLENOR.FontStyleType.Emphasized;
			this.cwl_PurgeSolvent.Maximum = 2147483647;
			this.cwl_PurgeSolvent.Minimum = -2147483648;
			this.cwl_PurgeSolvent.Name = "cwl_PurgeSolvent";
			this.cwl_PurgeSolvent.Precision = 0;
			this.cwl_PurgeSolvent.RangeExceptionValue = Double.NaN;
			this.cwl_PurgeSolvent.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cwl_PurgeSolvent.UpdateText = true;
			this.cwl_PurgeSolvent.ZeroIsOff = false;
			// 
			// cl_Title
			// 
			this.cl_Title.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(223)), ((System.Byte)(238)));
			this.cl_Title.BackStyle = Talrelor.DALLENOR.BackgroundStyleType.Opaque;
			resources.ApplyResources(this.cl_Title, "cl_Title");
			this.cl_Title.FontStyle = Talrelor.DALLENOR.FontStyleType.TextBox;
			this.cl_Title.Name = "cl_Title";
			// 
			// ccb_PurgeSolvent
			// 
			this.ccb_PurgeSolvent.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(223)), ((System.Byte)(238)));
			this.ccb_PurgeSolvent.BackStyle = Talrelor.DALLENOR.BackgroundStyleType.Opaque;
			this.ccb_PurgeSolvent.Checked = true;
			this.ccb_PurgeSolvent.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ccb_PurgeSolvent.ControlTabIndex = new System.Drawing.Point(0, 1);
			this.ccb_PurgeSolvent.Editing = false;
			this.ccb_PurgeSolvent.FontStyle = Talrelor.DALLENOR.FontStyleType.TextBox;
			resources.ApplyResources(this.ccb_PurgeSolvent, "ccb_PurgeSolvent");
			this.ccb_PurgeSolvent.Name = "ccb_PurgeSolvent";
			this.ccb_PurgeSolvent.Value = "true";
			this.ccb_PurgeSolvent.CheckStateChanged += new System.EventHandler(this.ccb_PurgeSolvent_CheckStateChanged);
			// 
			// cl_PurgeSolventUnits
			// 
			this.cl_PurgeSolventUnits.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(223)), ((System.Byte)(238)));
			this.cl_PurgeSolventUnits.BackStyle = Talrelor.DALLENOR.BackgroundStyleType.Opaque;
			this.cl_PurgeSolventUnits.FontStyle = Talrelor.DALLENOR.FontStyleType.ControlLabel;
			resources.ApplyResources(this.cl_PurgeSolventUnits, "cl_PurgeSolventUnits");
			this.cl_PurgeSolventUnits.Name = "cl_PurgeSolventUnits";
			// 
			// cl_WashSolventUnits
			// 
			this.cl_WashSolventUnits.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(223)), ((System.Byte)(238)));
			this.cl_WashSolventUnits.BackStyle = Talrelor.DALLENOR.BackgroundStyleType.Opaque;
			this.cl_WashSolventUnits.FontStyle = Talrelor.DALLENOR.FontStyleType.ControlLabel;
			resources.ApplyResources(this.cl_WashSolventUnits, "cl_WashSolventUnits");
			this.cl_WashSolventUnits.Name = "cl_WashSolventUnits";
			// 
			// ccb_WashSolvent
			// 
			this.ccb_WashSolvent.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(223)), ((System.Byte)(238)));
			this.ccb_WashSolvent.BackStyle = Talrelor.DALLENOR.BackgroundStyleType.Opaque;
			this.ccb_WashSolvent.Checked = true;
			this.ccb_WashSolvent.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ccb_WashSolvent.ControlTabIndex = new System.Drawing.Point(0, 0);
			this.ccb_WashSolvent.Editing = false;
			this.ccb_WashSolvent.FontStyle = Talrelor.DALLENOR.FontStyleType.TextBox;
			resources.ApplyResources(this.ccb_WashSolvent, "ccb_WashSolvent");
			this.ccb_WashSolvent.Name = "ccb_WashSolvent";
			this.ccb_WashSolvent.Value = "true";
			this.ccb_WashSolvent.CheckStateChanged += new System.EventHandler(this.ccb_WashSolvent_CheckStateChanged);
			// 
			// cwl_WashSolvent
			// 
			this.cwl_WashSolvent.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(223)), ((System.Byte)(238)));
			this.cwl_WashSolvent.BackStyle = Talrelor.DALLENOR.BackgroundStyleType.Opaque;
			this.cwl_WashSolvent.ControlTabIndex = new System.Drawing.Point(1, 0);
			resources.ApplyResources(this.cwl_WashSolvent, "cwl_WashSolvent");
			this.cwl_WashSolvent.FontStyle = Talrelor.DALLENOR.FontStyleType.Emphasized;
			this.cwl_WashSolvent.Maximum = 2147483647;
			this.cwl_WashSolvent.Minimum = -2147483648;
			this.cwl_WashSolvent.Name = "cwl_WashSolvent";
			this.cwl_WashSolvent.Precision = 0;
			this.cwl_WashSolvent.RangeExceptionValue = Double.NaN;
			this.cwl_WashSolvent.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cwl_WashSolvent.UpdateText = true;
			this.cwl_WashSolvent.ZeroIsOff = false;
			// 
			// PrimeSyringesControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.cl_WashSolventUnits);
			this.Controls.Add(this.ccb_WashSolvent);
			this.Controls.Add(this.cwl_WashSolvent);
			this.Controls.Add(this.cl_PurgeSolventUnits);
			this.Controls.Add(this.ccb_PurgeSolvent);
			this.Controls.Add(this.cl_Title);
			this.Controls.Add(this.cwl_PurgeSolvent);
			this.Name = "PrimeSyringesControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion

		#endregion
	}
}
