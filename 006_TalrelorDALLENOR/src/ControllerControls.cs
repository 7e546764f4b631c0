using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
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
	/// A label showing what the instrument reports: Error draws it in the error colour; with
	/// UpdateText false, setting the text leaves it as it is.
	/// </summary>
	public class ControllerReadbackLabel : ControllerLabel
	{
		private bool error;
		private Color normalColor;

		public ControllerReadbackLabel(IContainer container) : base(container)
		{
			UpdateText = true;
		}

		public bool UpdateText { get; set; }

		public bool Error
		{
			get { return error; }
			set
			{
				if (value && !error)
				{
					normalColor = ForeColor;
					ForeColor = LED.ColorOf(LED.Mode.Error);
				}
				else if (!value && error)
				{
					ForeColor = normalColor;
				}
				error = value;
			}
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				if (UpdateText)
					base.Text = value;
			}
		}
	}

	/// <summary>
	/// A number that the user types on a compact page. When the user leaves it, it is kept within
	/// Minimum and Maximum (RangeExceptionValue may stand outside them) and written with Precision
	/// decimals, 0 as the off text when ZeroIsOff; text that is not a number goes back to what it was.
	/// With UpdateText false, setting the text leaves it as it is.
	/// </summary>
	public class ControllerWritableLabel : ConsoleTextBox
	{
		private BackgroundStyleType backStyle;
		private FontStyleType fontStyle;
		private Point controlTabIndex;
		private ContentAlignment textAlign = ContentAlignment.TopLeft;
		private string lastText;

		public ControllerWritableLabel()
		{
			UpdateText = true;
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

		public double Minimum { get; set; }
		public double Maximum { get; set; }
		public int Precision { get; set; }
		public double RangeExceptionValue { get; set; }
		public bool ZeroIsOff { get; set; }
		public bool UpdateText { get; set; }

		public new ContentAlignment TextAlign
		{
			get { return textAlign; }
			set
			{
				textAlign = value;
				base.TextAlign = ((int)value & 0x444) != 0 ? HorizontalAlignment.Right : ((int)value & 0x222) != 0 ? HorizontalAlignment.Center : HorizontalAlignment.Left;
			}
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				if (UpdateText)
					base.Text = value;
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			lastText = base.Text;
			base.OnEnter(e);
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			double value;
			if (double.TryParse(base.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
			{
				if (value != RangeExceptionValue)
					value = Math.Round(Math.Max(Minimum, Math.Min(Maximum, value)), Math.Max(0, Math.Min(15, Precision)));
				base.Text = ZeroIsOff && value == 0 ? OffText : value.ToString("F" + Math.Max(0, Precision), CultureInfo.CurrentCulture);
			}
			else if (!(ZeroIsOff && base.Text == OffText) && lastText != null)
			{
				base.Text = lastText;
			}
			base.OnValidating(e);
		}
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
	/// The run time of a procedure: a bar filled from MinimumValue to CurrentValue of
	/// MaximumValue (full once Completed; not filled while Unbounded, whose end is not known), with
	/// the value and Units written on it, and the extents at its ends when ShowExtents is set.
	/// </summary>
	public class ControlRunTime : Control
	{
		private Color backFillColor = SystemColors.Window;
		private Color frontFillColor = Color.Green;
		private BackgroundStyleType backStyle;
		private FontStyleType fontStyle;
		private bool completed, showExtents, unbounded;
		private string units = string.Empty;
		private double currentValue, minimumValue, maximumValue = 1;
		private int decimalPlaces;

		public ControlRunTime()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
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

		public Color BackFillColor { get { return backFillColor; } set { backFillColor = Changed(value); } }
		public Color FrontFillColor { get { return frontFillColor; } set { frontFillColor = Changed(value); } }
		public bool Completed { get { return completed; } set { completed = Changed(value); } }
		public bool ShowExtents { get { return showExtents; } set { showExtents = Changed(value); } }
		public bool Unbounded { get { return unbounded; } set { unbounded = Changed(value); } }
		public string Units { get { return units; } set { units = Changed(value ?? string.Empty); } }
		public double CurrentValue { get { return currentValue; } set { currentValue = Changed(value); } }
		public double MinimumValue { get { return minimumValue; } set { minimumValue = Changed(value); } }
		public double MaximumValue { get { return maximumValue; } set { maximumValue = Changed(value); } }
		public int DecimalPlaces { get { return decimalPlaces; } set { decimalPlaces = Changed(Math.Max(0, Math.Min(15, value))); } }

		private T Changed<T>(T value)
		{
			Invalidate();
			return value;
		}

		private string Format(double value)
		{
			return value.ToString("F" + decimalPlaces, CultureInfo.CurrentCulture);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle bar = new Rectangle(0, 0, Width - 1, Height - 1);
			double span = maximumValue - minimumValue;
			double fraction = completed ? 1 : unbounded || span <= 0 ? 0 : Math.Max(0, Math.Min(1, (currentValue - minimumValue) / span));
			using (Brush back = new SolidBrush(backFillColor))
			using (Brush front = new SolidBrush(frontFillColor))
			{
				e.Graphics.FillRectangle(back, bar);
				e.Graphics.FillRectangle(front, 0, 0, (int)(bar.Width * fraction), bar.Height);
			}
			e.Graphics.DrawRectangle(SystemPens.ControlDark, bar);
			TextFormatFlags middle = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
			TextRenderer.DrawText(e.Graphics, (Format(currentValue) + " " + units).Trim(), Font, bar, ForeColor, middle | TextFormatFlags.HorizontalCenter);
			if (showExtents)
			{
				TextRenderer.DrawText(e.Graphics, Format(minimumValue), Font, bar, ForeColor, middle | TextFormatFlags.Left);
				TextRenderer.DrawText(e.Graphics, Format(maximumValue), Font, bar, ForeColor, middle | TextFormatFlags.Right);
			}
		}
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
