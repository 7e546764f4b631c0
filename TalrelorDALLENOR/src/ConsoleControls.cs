using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// A control that follows its instrument's connection and lock. The console forms and panels
    /// pass both states on to every IConsoleControl they contain.
    /// </summary>
    public interface IConsoleControl
    {
        /// <summary>
        /// True while the instrument is not connected: the control's text is drawn grey, and a
        /// button-like control (button, radio button, clickable picture) or a label ignores clicks.
        /// </summary>
        bool Offline { get; set; }

        /// <summary>
        /// True while this console may not control the instrument (another client holds it, or
        /// the page is not interactive): a button-like control is drawn grey and ignores clicks,
        /// a label ignores clicks. Panels only pass it on.
        /// </summary>
        bool Exclusive { get; set; }
    }

    /// <summary>
    /// A console label. Text may be a number written with the invariant culture, as the
    /// instruments report it (for example "29.14"). When DecimalPlaces is 0 or more, such a number
    /// is shown rounded to DecimalPlaces decimals (halves away from zero) in the current culture,
    /// as NumericFormat says:
    ///   Fixed, Optimize, Decimal, UpperCase: exactly DecimalPlaces decimals ("29.1");
    ///   General, Generic, FLOAT: the rounded value in its shortest form, trailing zeros dropped;
    ///   FormatLocalized: exactly DecimalPlaces decimals with the culture's digit grouping ("1,234.5").
    /// Text that is not a number (for example "Off") is shown as given; with UpperCase it is shown
    /// in capitals. When DecimalPlaces is below 0 numbers are shown as given too. Units, when set,
    /// follow a number after a space. The Text getter returns what is shown.
    /// Offline draws the text grey. While Offline or Exclusive the label ignores clicks.
    /// </summary>
    public class ConsoleLabel : Label, ISupportInitialize, IConsoleControl, IConsoleStyled
    {
        /// <summary>
        /// How a numeric text is written; see the class summary.
        /// </summary>
        public enum NumericFormatEnum
        {
            Optimize,
            Fixed,
            FLOAT,
            FormatLocalized,
            UpperCase,
            General,
            Generic,
            Decimal
        }

        private const string Ellipsis = "...";

        private readonly ConsoleLook look;
        private string rawText = string.Empty;
        private bool truncate;
        private int decimalPlaces = -1;
        private NumericFormatEnum numericFormat = NumericFormatEnum.Optimize;
        private string units = string.Empty;
        private bool wordWrap = true;
        private bool offline;
        private bool exclusive;

        public ConsoleLabel()
        {
            look = new ConsoleLook(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        public BackgroundStyleType ConsoleBackStyle
        {
            get { return look.BackStyle; }
            set { look.BackStyle = value; }
        }

        public FontStyleType ConsoleFontStyle
        {
            get { return look.FontStyle; }
            set { look.FontStyle = value; }
        }

        /// <summary>
        /// Decimals of a numeric text; below 0 (the default) numbers are shown as given.
        /// </summary>
        public int DecimalPlaces
        {
            get { return decimalPlaces; }
            set
            {
                decimalPlaces = value;
                ShowText();
            }
        }

        public NumericFormatEnum NumericFormat
        {
            get { return numericFormat; }
            set
            {
                numericFormat = value;
                ShowText();
            }
        }

        /// <summary>
        /// Unit text shown after a numeric value, for example "%"; empty for none.
        /// </summary>
        public string Units
        {
            get { return units; }
            set
            {
                units = value ?? string.Empty;
                ShowText();
            }
        }

        /// <summary>
        /// False keeps the text on one line; true breaks it at words to fit the width.
        /// </summary>
        public bool WordWrap
        {
            get { return wordWrap; }
            set
            {
                wordWrap = value;
                Invalidate();
            }
        }

        public bool Offline
        {
            get { return offline; }
            set
            {
                if (offline != value)
                {
                    offline = value;
                    Invalidate();
                }
            }
        }

        public bool Exclusive
        {
            get { return exclusive; }
            set { exclusive = value; }
        }

        /// <summary>
        /// The text as shown: formatted as described for the class.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                rawText = value ?? string.Empty;
                truncate = false;
                ShowText();
            }
        }

        /// <summary>
        /// Sets the text like Text does, and shortens it with "..." at the end so that it fits on
        /// one line of the label's width (an AutoSize label grows instead). It is shortened again
        /// when the label is resized. Reading gives the text as shown.
        /// </summary>
        public string TruncatedText
        {
            get { return base.Text; }
            set
            {
                rawText = value ?? string.Empty;
                truncate = true;
                ShowText();
            }
        }

        void ISupportInitialize.BeginInit()
        {
            look.BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            look.EndInit();
        }

        /// <summary>
        /// The text shown for a raw text under the label's rules (see the class summary).
        /// </summary>
        internal static string FormatText(string raw, int decimals, NumericFormatEnum format, string units)
        {
            raw = raw ?? string.Empty;
            double value;
            bool numeric = double.TryParse(raw.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                && !double.IsNaN(value) && !double.IsInfinity(value);
            if (!numeric)
            {
                return format == NumericFormatEnum.UpperCase ? raw.ToUpper(CultureInfo.CurrentCulture) : raw;
            }

            string shown = raw;
            if (decimals >= 0)
            {
                int places = Math.Min(decimals, 15);
                double rounded = Math.Round(value, places, MidpointRounding.AwayFromZero);
                if (rounded == 0)
                {
                    rounded = 0; // no "-0.0"
                }
                switch (format)
                {
                    case NumericFormatEnum.General:
                    case NumericFormatEnum.Generic:
                    case NumericFormatEnum.FLOAT:
                        shown = rounded.ToString("R", CultureInfo.CurrentCulture);
                        break;
                    case NumericFormatEnum.FormatLocalized:
                        shown = rounded.ToString("N" + places, CultureInfo.CurrentCulture);
                        break;
                    default:
                        shown = rounded.ToString("F" + places, CultureInfo.CurrentCulture);
                        break;
                }
            }
            if (!string.IsNullOrEmpty(units))
            {
                shown += " " + units;
            }
            return shown;
        }

        private void ShowText()
        {
            string shown = FormatText(rawText, decimalPlaces, numericFormat, units);
            if (truncate)
            {
                shown = Shorten(shown);
            }
            if (base.Text != shown)
            {
                base.Text = shown;
                Invalidate();
            }
        }

        private string Shorten(string text)
        {
            int available = ClientSize.Width - Padding.Horizontal;
            if (AutoSize || available <= 0 || Fits(text, available))
            {
                return text;
            }
            int low = 0;
            int high = text.Length;
            while (low < high)
            {
                int mid = (low + high + 1) / 2;
                if (Fits(text.Substring(0, mid).TrimEnd() + Ellipsis, available))
                {
                    low = mid;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return text.Substring(0, low).TrimEnd() + Ellipsis;
        }

        private bool Fits(string text, int width)
        {
            Size size = TextRenderer.MeasureText(text, Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
            return size.Width <= width;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (truncate)
            {
                ShowText();
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (truncate)
            {
                ShowText();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (!offline && !exclusive)
            {
                base.OnClick(e);
            }
        }

        /// <summary>
        /// Draws the image and the text: grey while offline, on one line unless WordWrap.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle area = ClientRectangle;
            area = new Rectangle(area.Left + Padding.Left, area.Top + Padding.Top, area.Width - Padding.Horizontal, area.Height - Padding.Vertical);
            if (Image != null)
            {
                e.Graphics.DrawImage(Image, ImageLocation(Image.Size, area));
            }
            TextFormatFlags flags = AlignmentFlags(TextAlign) | (wordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
            if (!UseMnemonic)
            {
                flags |= TextFormatFlags.NoPrefix;
            }
            Color color = offline ? ConsoleStyles.OfflineTextColor : (Enabled ? ForeColor : SystemColors.GrayText);
            TextRenderer.DrawText(e.Graphics, Text, Font, area, color, flags);
        }

        private Point ImageLocation(Size image, Rectangle area)
        {
            int x = area.Left;
            int y = area.Top;
            if ((ImageAlign & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0)
            {
                x += (area.Width - image.Width) / 2;
            }
            else if ((ImageAlign & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0)
            {
                x = area.Right - image.Width;
            }
            if ((ImageAlign & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0)
            {
                y += (area.Height - image.Height) / 2;
            }
            else if ((ImageAlign & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0)
            {
                y = area.Bottom - image.Height;
            }
            return new Point(x, y);
        }

        internal static TextFormatFlags AlignmentFlags(ContentAlignment align)
        {
            TextFormatFlags flags = TextFormatFlags.Left;
            switch (align)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    flags = TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    flags = TextFormatFlags.Right;
                    break;
            }
            switch (align)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    flags |= TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Bottom;
                    break;
            }
            return flags;
        }
    }

    /// <summary>
    /// A console panel. Setting Offline or Exclusive passes the value on to every IConsoleControl
    /// inside it. RoundedCorners clips the panel to a rounded rectangle.
    /// </summary>
    public class ConsolePanel : Panel, ISupportInitialize, IConsoleControl, IConsoleStyled
    {
        private readonly ConsoleLook look;
        private bool offline;
        private bool exclusive;
        private bool roundedCorners;

        public ConsolePanel()
        {
            look = new ConsoleLook(this);
        }

        public BackgroundStyleType ConsoleBackStyle
        {
            get { return look.BackStyle; }
            set { look.BackStyle = value; }
        }

        public FontStyleType ConsoleFontStyle
        {
            get { return look.FontStyle; }
            set { look.FontStyle = value; }
        }

        public bool Offline
        {
            get { return offline; }
            set
            {
                offline = value;
                ConsoleLock.SetOffline(this, value);
            }
        }

        public bool Exclusive
        {
            get { return exclusive; }
            set
            {
                exclusive = value;
                ConsoleLock.SetExclusive(this, value);
            }
        }

        public bool RoundedCorners
        {
            get { return roundedCorners; }
            set
            {
                roundedCorners = value;
                UpdateCorners();
            }
        }

        void ISupportInitialize.BeginInit()
        {
            look.BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            look.EndInit();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateCorners();
        }

        private void UpdateCorners()
        {
            if (roundedCorners)
            {
                ConsoleStyles.MakeRoundedCorners(this);
            }
            else if (Region != null)
            {
                Region old = Region;
                Region = null;
                old.Dispose();
            }
        }
    }

    /// <summary>
    /// A console picture. It is button-like: while Offline or Exclusive it is drawn faded and
    /// ignores clicks. ToolTipText is shown when the mouse rests on it.
    /// </summary>
    public class ConsolePictureBox : PictureBox, ISupportInitialize, IConsoleControl, IConsoleStyled
    {
        private readonly ConsoleLook look;
        private readonly ConsoleToolTip toolTip;
        private bool offline;
        private bool exclusive;

        public ConsolePictureBox()
        {
            look = new ConsoleLook(this);
            toolTip = new ConsoleToolTip(this);
        }

        public BackgroundStyleType ConsoleBackStyle
        {
            get { return look.BackStyle; }
            set { look.BackStyle = value; }
        }

        public FontStyleType ConsoleFontStyle
        {
            get { return look.FontStyle; }
            set { look.FontStyle = value; }
        }

        public bool Offline
        {
            get { return offline; }
            set
            {
                offline = value;
                Invalidate();
            }
        }

        public bool Exclusive
        {
            get { return exclusive; }
            set
            {
                exclusive = value;
                Invalidate();
            }
        }

        public string ToolTipText
        {
            get { return toolTip.Text; }
            set { toolTip.Text = value; }
        }

        void ISupportInitialize.BeginInit()
        {
            look.BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            look.EndInit();
        }

        protected override void OnClick(EventArgs e)
        {
            if (!offline && !exclusive)
            {
                base.OnClick(e);
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            if (offline || exclusive)
            {
                using (SolidBrush veil = new SolidBrush(Color.FromArgb(120, BackColor)))
                {
                    pe.Graphics.FillRectangle(veil, ClientRectangle);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A console button. While Offline or Exclusive its text is grey and clicks (mouse, keyboard
    /// or PerformClick) are ignored; Enabled is left to the caller. HasError draws a red frame.
    /// ToolTip is the text shown when the mouse rests on it.
    /// </summary>
    public class ConsoleButton : Button, ISupportInitialize, IConsoleControl, IConsoleStyled
    {
        private readonly ConsoleLook look;
        private readonly ConsoleToolTip toolTip;
        private bool offline;
        private bool exclusive;
        private bool hasError;

        public ConsoleButton()
        {
            look = new ConsoleLook(this);
            toolTip = new ConsoleToolTip(this);
        }

        public BackgroundStyleType ConsoleBackStyle
        {
            get { return look.BackStyle; }
            set { look.BackStyle = value; }
        }

        public FontStyleType ConsoleFontStyle
        {
            get { return look.FontStyle; }
            set { look.FontStyle = value; }
        }

        public bool Offline
        {
            get { return offline; }
            set
            {
                offline = value;
                Invalidate();
            }
        }

        public bool Exclusive
        {
            get { return exclusive; }
            set
            {
                exclusive = value;
                Invalidate();
            }
        }

        public bool HasError
        {
            get { return hasError; }
            set
            {
                hasError = value;
                Invalidate();
            }
        }

        public string ToolTip
        {
            get { return toolTip.Text; }
            set { toolTip.Text = value; }
        }

        /// <summary>
        /// The text colour; grey while Offline or Exclusive.
        /// </summary>
        public override Color ForeColor
        {
            get { return offline || exclusive ? ConsoleStyles.OfflineTextColor : base.ForeColor; }
            set { base.ForeColor = value; }
        }

        void ISupportInitialize.BeginInit()
        {
            look.BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            look.EndInit();
        }

        protected override void OnClick(EventArgs e)
        {
            if (!offline && !exclusive)
            {
                base.OnClick(e);
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (hasError)
            {
                ErrorFrame.Draw(pevent.Graphics, ClientRectangle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A console radio button, with the rules of ConsoleButton: while Offline or Exclusive its
    /// text is grey and a click does not check it; HasError draws a red frame; ToolTip is shown
    /// when the mouse rests on it.
    /// </summary>
    public class ConsoleRadioButton : RadioButton, ISupportInitialize, IConsoleControl, IConsoleStyled
    {
        private readonly ConsoleLook look;
        private readonly ConsoleToolTip toolTip;
        private bool offline;
        private bool exclusive;
        private bool hasError;

        public ConsoleRadioButton()
        {
            look = new ConsoleLook(this);
            toolTip = new ConsoleToolTip(this);
        }

        public BackgroundStyleType ConsoleBackStyle
        {
            get { return look.BackStyle; }
            set { look.BackStyle = value; }
        }

        public FontStyleType ConsoleFontStyle
        {
            get { return look.FontStyle; }
            set { look.FontStyle = value; }
        }

        public bool Offline
        {
            get { return offline; }
            set
            {
                offline = value;
                Invalidate();
            }
        }

        public bool Exclusive
        {
            get { return exclusive; }
            set
            {
                exclusive = value;
                Invalidate();
            }
        }

        public bool HasError
        {
            get { return hasError; }
            set
            {
                hasError = value;
                Invalidate();
            }
        }

        public string ToolTip
        {
            get { return toolTip.Text; }
            set { toolTip.Text = value; }
        }

        /// <summary>
        /// The text colour; grey while Offline or Exclusive.
        /// </summary>
        public override Color ForeColor
        {
            get { return offline || exclusive ? ConsoleStyles.OfflineTextColor : base.ForeColor; }
            set { base.ForeColor = value; }
        }

        void ISupportInitialize.BeginInit()
        {
            look.BeginInit();
        }

        void ISupportInitialize.EndInit()
        {
            look.EndInit();
        }

        protected override void OnClick(EventArgs e)
        {
            if (!offline && !exclusive)
            {
                base.OnClick(e);
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (hasError)
            {
                ErrorFrame.Draw(pevent.Graphics, ClientRectangle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The red frame of a control whose HasError is set.
    /// </summary>
    internal static class ErrorFrame
    {
        public static void Draw(Graphics g, Rectangle bounds)
        {
            using (Pen pen = new Pen(Color.FromArgb(204, 0, 0), 2))
            {
                g.DrawRectangle(pen, bounds.Left + 1, bounds.Top + 1, bounds.Width - 2, bounds.Height - 2);
            }
        }
    }

    /// <summary>
    /// The tool tip of one control, made when it first gets text.
    /// </summary>
    internal sealed class ConsoleToolTip : IDisposable
    {
        private readonly Control owner;
        private ToolTip toolTip;
        private string text = string.Empty;

        public ConsoleToolTip(Control owner)
        {
            this.owner = owner;
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
                if (toolTip == null && text.Length == 0)
                {
                    return;
                }
                if (toolTip == null)
                {
                    toolTip = new ToolTip();
                }
                toolTip.SetToolTip(owner, text);
            }
        }

        public void Dispose()
        {
            if (toolTip != null)
            {
                toolTip.Dispose();
                toolTip = null;
            }
        }
    }
}
