using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// A label of a compact page in the console's look.
	/// </summary>
	public class ControllerLabel : ConsoleLabel
	{
		public ControllerLabel(IContainer container)
		{
			container.Add(this);
		}

		public BackgroundStyleType BackStyle
		{
			get { return ConsoleBackStyle; }
			set { ConsoleBackStyle = value; }
		}

		public FontStyleType FontStyle
		{
			get { return ConsoleFontStyle; }
			set { ConsoleFontStyle = value; }
		}
	}

	/// <summary>
	/// A label showing what the instrument reports; Error and UpdateText are kept for the page,
	/// the label itself does not use them.
	/// </summary>
	public class ControllerReadbackLabel : ControllerLabel
	{
		public ControllerReadbackLabel(IContainer container) : base(container)
		{
		}

		public bool UpdateText { get; set; }
		public bool Error { get; set; }
	}

	/// <summary>
	/// A number that the user types on a compact page. Its range, precision, off and alignment
	/// settings are kept for the page; the box itself does not use them.
	/// </summary>
	public class ControllerWritableLabel : ConsoleTextBox
	{
		private BackgroundStyleType backStyle;
		private FontStyleType fontStyle;
		private Point controlTabIndex;

		public BackgroundStyleType BackStyle
		{
			get { return backStyle; }
			set { ConsoleStyles.ChangeBackground(this, backStyle = value); }
		}

		public FontStyleType FontStyle
		{
			get { return fontStyle; }
			set { ConsoleStyles.ChangeFont(this, fontStyle = value); }
		}

		/// <summary>
		/// Column (X) and row (Y) of the control on its page, which give its tab order.
		/// </summary>
		public Point ControlTabIndex
		{
			get { return controlTabIndex; }
			set { controlTabIndex = value; TabIndex = value.Y * 100 + value.X; }
		}

		public double Minimum { get; set; }
		public double Maximum { get; set; }
		public int Precision { get; set; }
		public double RangeExceptionValue { get; set; }
		public bool ZeroIsOff { get; set; }
		public bool UpdateText { get; set; }
		public new ContentAlignment TextAlign { get; set; }
	}

	/// <summary>
	/// A check box of a compact page in the console's look; Value is its state as the page XML
	/// writes it ("true" or "false").
	/// </summary>
	public class ControllerCheckBox : CheckBox
	{
		private BackgroundStyleType backStyle;
		private FontStyleType fontStyle;
		private Point controlTabIndex;

		public ControllerCheckBox(IContainer container)
		{
			container.Add(this);
		}

		public BackgroundStyleType BackStyle
		{
			get { return backStyle; }
			set { ConsoleStyles.ChangeBackground(this, backStyle = value); }
		}

		public FontStyleType FontStyle
		{
			get { return fontStyle; }
			set { ConsoleStyles.ChangeFont(this, fontStyle = value); }
		}

		/// <summary>
		/// Column (X) and row (Y) of the control on its page, which give its tab order.
		/// </summary>
		public Point ControlTabIndex
		{
			get { return controlTabIndex; }
			set { controlTabIndex = value; TabIndex = value.Y * 100 + value.X; }
		}

		/// <summary>
		/// Whether the box is being edited; kept for the page, the box itself does not use it.
		/// </summary>
		public bool Editing { get; set; }

		public string Value
		{
			get { return Checked ? "true" : "false"; }
			set { Checked = value == "true"; }
		}
	}

	/// <summary>
	/// The run time of a procedure: the counter bar under the names the compact pages give its
	/// values and looks. Completed is kept for the page; the bar does not use it.
	/// </summary>
	public class ControlRunTime : Talrelor.Controls.CounterControl
	{
		public BackgroundStyleType BackStyle
		{
			get { return ConsoleBackStyle; }
			set { ConsoleBackStyle = value; }
		}

		public FontStyleType FontStyle
		{
			get { return ConsoleFontStyle; }
			set { ConsoleFontStyle = value; }
		}

		public Color FrontFillColor { get { return BelowSetFillColor; } set { BelowSetFillColor = value; } }
		public double CurrentValue { get { return Value; } set { Value = value; } }
		public double MinimumValue { get { return Minimum; } set { Minimum = value; } }
		public double MaximumValue { get { return Maximum; } set { Maximum = value; } }
		public bool Completed { get; set; }
	}

	public enum ControllerMessageBoxButtons
	{
		YesNo = MessageBoxButtons.YesNo
	}

	/// <summary>
	/// The message box of the compact pages: a question answered with the given buttons.
	/// </summary>
	public static class ControllerMessageBox
	{
		public static DialogResult Show(string text, ControllerMessageBoxButtons buttons)
		{
			return DallenorMessageBox.Show(text, string.Empty, (MessageBoxButtons)buttons, DallenorMessageBox.MessageType.Question);
		}
	}
}
