/*
 * Plots instrument status readings against time in a WinForms control. A thread-pool timer calls
 * Poll, which snapshots the instrument list under the lock and reads and parses each status XML
 * off the UI thread. It then posts the readings with BeginInvoke to AddReadings, which appends
 * points, trims them to the window and point cap, and repaints. OnPaint calls DrawPlot, which
 * takes its ranges from the live window or the top of the zoom stack, draws legend, axes and
 * lines, and keeps the layout that the mouse handlers use to turn a dragged rectangle into a new
 * zoom level. Only sources and remote are shared with the timer thread, under sync; series, zooms
 * and latestMinutes belong to the UI thread, and nothing is polled until Initialize runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR.DallenorPlot.TimePlot
{
    /// <summary>
    /// A live time plot of instruments' status values. Initialize names the instruments; a
    /// background timer then reads each one's StatusXml (every SampleIntervalMs, or less often
    /// when needed to hold WindowMinutes within MaxPoints points) and plots these channels
    /// against minutes:
    ///   ColumnTemperature (ColumnTemperatureDegC), SampleTemperature (SampleTemperatureDegC),
    ///   PreHeaterTemp (ColumnPreheaterTemperatureDegC),
    ///   SampleOrganizerTemperature (SampleOrganizerTemperatureDegC),
    ///   SamplePressure (SamplePressurePsi times the pressure factor, in the pressure units).
    /// A channel is plotted when its element is in the status and, if the instrument implements
    /// IConsolePlots, ShowConsolePlot(channel) is true (and, if ChannelsToShowOnInit is set, it
    /// names the channel). Temperatures use the left axis, pressure the right one.
    /// Dragging a rectangle zooms into it (one zoom level more); PopZoom goes back one level and
    /// ResetFullView to the live view. A failed poll is traced and skipped.
    /// </summary>
    public class StatusPlot : UserControl
    {
        /// <summary>
        /// Signature of ZoomChanged, which OnZoomChanged raises after every push, pop or clear of
        /// the zoom stack.
        /// </summary>
        public delegate void ZoomChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised when a zoom level is added or removed.
        /// </summary>
        public event ZoomChangedEventHandler ZoomChanged;

        /// <summary>
        /// Degrees Celsius; used in legend text, CSV headers and the temperature axis title.
        /// </summary>
        private const string TemperatureUnits = "\u00B0C";

        /// <summary>
        /// Channel table. A Reading's Kind and each Source's Shown flags are indices into this
        /// array, so its order must not change while readings exist. Only the last entry is a
        /// pressure, which gets the pressure factor, the pressure units and, when temperatures are
        /// also plotted, the right axis.
        /// </summary>
        private static readonly ChannelKind[] Kinds =
        {
            new ChannelKind("ColumnTemperature", "ColumnTemperatureDegC", "Column temperature", false),
            new ChannelKind("SampleTemperature", "SampleTemperatureDegC", "Sample temperature", false),
            new ChannelKind("PreHeaterTemp", "ColumnPreheaterTemperatureDegC", "Preheater temperature", false),
            new ChannelKind("SampleOrganizerTemperature", "SampleOrganizerTemperatureDegC", "Sample organizer temperature", false),
            new ChannelKind("SamplePressure", "SamplePressurePsi", "Sample pressure", true)
        };

        /// <summary>
        /// Default line colours, and the list NextColor searches when the wanted colour is already
        /// too close to an existing line.
        /// </summary>
        private static readonly Color[] Palette =
        {
            Color.MediumBlue, Color.Firebrick, Color.ForestGreen, Color.DarkOrange, Color.DarkViolet,
            Color.Teal, Color.SaddleBrown, Color.DeepPink, Color.Olive, Color.SlateGray
        };

        /// <summary>
        /// Guards sources and remote, which the timer thread reads while the UI thread may call
        /// Initialize or AddChannels.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// Instruments to poll; Poll copies it to an array under the lock so slow reads run outside
        /// the lock.
        /// </summary>
        private readonly List<Source> sources = new List<Source>();
        /// <summary>
        /// One series per instrument and channel, created on its first reading. Only the UI thread
        /// changes it, so painting and CSV writing read it without the lock.
        /// </summary>
        private readonly List<Series> series = new List<Series>();
        /// <summary>
        /// Zoom levels; empty means the live view, which follows the newest reading.
        /// </summary>
        private readonly Stack<ZoomState> zooms = new Stack<ZoomState>();
        /// <summary>
        /// Started once by Initialize; StartTime plus its elapsed minutes is the X value of each
        /// poll.
        /// </summary>
        private readonly Stopwatch clock = new Stopwatch();
        /// <summary>
        /// A per-control copy, so the PenDataLine setters never change the shared static Palette.
        /// </summary>
        private readonly Color[] pens = (Color[])Palette.Clone();

        private IRemote remote;
        private System.Threading.Timer timer;
        /// <summary>
        /// 1 while a Poll runs, set and cleared with Interlocked so a slow poll and the next timer
        /// tick never overlap.
        /// </summary>
        private int polling;
        /// <summary>
        /// Volatile because the timer thread reads it on every tick.
        /// </summary>
        private volatile bool enableUpdates = true;
        private volatile bool disposed;
        private string pressureUnits = "psi";
        private double pressureFactor = 1.0;
        /// <summary>
        /// NaN until the first readings arrive; afterwards the live view's right edge is derived
        /// from it.
        /// </summary>
        private double latestMinutes = double.NaN;

        private int sampleIntervalMs = 1000;
        private double windowMinutes = 10;
        private int maxPoints = 2000;
        private string[] channelsToShowOnInit;

        private Point dragStart;
        private Rectangle dragRectangle = Rectangle.Empty;
        private bool dragging;
        private bool printing;
        /// <summary>
        /// Layout of the last screen paint. The mouse handlers map pixels to data through it, which
        /// is why PrintPage discards the layout its DrawPlot call returns.
        /// </summary>
        private PlotLayout lastLayout;

        public StatusPlot()
        {
            // The whole control is redrawn on every paint and on resize, so double buffering keeps
            // it from flickering.
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            XAxisLabel = "Minutes";
            YAxisLabel = string.Empty;
            PlotLabel = string.Empty;
            GridLineStyle = "SOLID";
            FullMenu = true;
        }

        #region Designer properties

        /// <summary>
        /// Channel names (for example "SamplePressure") to plot; null plots every channel.
        /// </summary>
        public string[] ChannelsToShowOnInit
        {
            get { return channelsToShowOnInit; }
            // Read afresh on the timer thread in each Read, so a new array takes effect on the
            // next poll without resetting any series.
            set { channelsToShowOnInit = value; }
        }

        /// <summary>
        /// False stops polling; the points already read stay.
        /// </summary>
        public bool EnableUpdates
        {
            get { return enableUpdates; }
            set
            {
                enableUpdates = value;
                // Stops or re-arms the timer at once; before Initialize there is no timer and this
                // only stores the flag.
                UpdateTimer();
            }
        }

        /// <summary>
        /// True: the right-click menu also has Properties, Save As and Print.
        /// </summary>
        public bool FullMenu { get; set; }

        public bool GridLinesPerMinorTick { get; set; }

        /// <summary>
        /// "NONE" (no grid), "DOT", "DASH", or anything else for solid grid lines.
        /// </summary>
        public string GridLineStyle { get; set; }

        public int HoverTimePause { get; set; }

        public int HoverTimeStart { get; set; }

        public string InitialXml { get; set; }

        public bool InWindowForm { get; set; }

        /// <summary>
        /// Most points kept per channel.
        /// </summary>
        public int MaxPoints
        {
            get { return maxPoints; }
            set
            {
                // Kept at 2 or more; PollPeriodMs divides by it, so zero never reaches the
                // division.
                maxPoints = Math.Max(2, value);
                UpdateTimer();
            }
        }

        /// <summary>
        /// PenDataLine1 to 10 map to pens[0] to pens[9]. NextColor reads pens[series.Count % 10]
        /// when a line is created and Series.Color is readonly, so changing a colour later does not
        /// recolour an existing line.
        /// </summary>
        public Color PenDataLine1 { get { return pens[0]; } set { pens[0] = value; } }

        public Color PenDataLine2 { get { return pens[1]; } set { pens[1] = value; } }

        public Color PenDataLine3 { get { return pens[2]; } set { pens[2] = value; } }

        public Color PenDataLine4 { get { return pens[3]; } set { pens[3] = value; } }

        public Color PenDataLine5 { get { return pens[4]; } set { pens[4] = value; } }

        public Color PenDataLine6 { get { return pens[5]; } set { pens[5] = value; } }

        public Color PenDataLine7 { get { return pens[6]; } set { pens[6] = value; } }

        public Color PenDataLine8 { get { return pens[7]; } set { pens[7] = value; } }

        public Color PenDataLine9 { get { return pens[8]; } set { pens[8] = value; } }

        public Color PenDataLine10 { get { return pens[9]; } set { pens[9] = value; } }

        public string PlotId { get; set; }

        public string PlotImagePath { get; set; }

        /// <summary>
        /// Title written above the plot; empty for none.
        /// </summary>
        public string PlotLabel { get; set; }

        public object PropPage { get; set; }

        /// <summary>
        /// Sampling interval in minutes, as the designer stores it; SampleIntervalMs is used.
        /// </summary>
        public float SampleInterval { get; set; }

        /// <summary>
        /// Milliseconds between status polls (at least 50).
        /// </summary>
        public int SampleIntervalMs
        {
            get { return sampleIntervalMs; }
            set
            {
                // Not clamped here; PollPeriodMs raises anything below 50 to 50 when the timer is
                // armed.
                sampleIntervalMs = value;
                UpdateTimer();
            }
        }

        public string SelectedGrobId { get; set; }

        public string SessionId { get; set; }

        /// <summary>
        /// The minute at which the plot starts.
        /// </summary>
        public float StartTime { get; set; }

        public bool StoreDrawDefInIso { get; set; }

        public string SystemName { get; set; }

        public bool UseScrollBars { get; set; }

        public string VisibleChromatogramsXml { get; set; }

        /// <summary>
        /// Minutes of data kept and shown in the live view.
        /// </summary>
        public double WindowMinutes
        {
            get { return windowMinutes; }
            set
            {
                // Clamped to 0.1 minutes. The poll period depends on the window, and so does the
                // live X range, hence both calls.
                windowMinutes = Math.Max(0.1, value);
                UpdateTimer();
                Invalidate();
            }
        }

        public string XAxisLabel { get; set; }

        /// <summary>
        /// Title of the left axis when its channels have no units.
        /// </summary>
        public string YAxisLabel { get; set; }

        #endregion

        /// <summary>
        /// Number of zoom levels above the live view.
        /// </summary>
        public int ZoomDepth
        {
            // Counts pushed ZoomStates; the context menu enables Zoom Out and Full View only when
            // it is above zero.
            get { return zooms.Count; }
        }

        /// <summary>
        /// Starts plotting the named instruments of a remote system, with the pressure shown in
        /// the given units (psi times the factor). Polling runs while EnableUpdates is true.
        /// </summary>
        public void Initialize(IRemote remote, string[] instrumentNames, string pressureUnits, double pressureFactor)
        {
            lock (sync)
            {
                // Assigned under the lock because Poll reads it under the same lock on the timer
                // thread.
                this.remote = remote;
            }
            // Units and instruments are set before the timer is armed, so the first poll already
            // sees them.
            SetPressureConversion(pressureUnits, pressureFactor);
            AddChannels(instrumentNames);
            // Started only once; a second Initialize keeps the same time base, so existing points
            // stay aligned with new ones.
            if (!clock.IsRunning)
            {
                clock.Start();
            }
            if (timer == null)
            {
                // Created stopped; UpdateTimer below arms it with a due time of 0, so the first
                // poll runs at once when EnableUpdates is true.
                timer = new System.Threading.Timer(Poll, null, Timeout.Infinite, Timeout.Infinite);
            }
            UpdateTimer();
        }

        /// <summary>
        /// Shows pressures in new units: psi times the factor (the points already read too).
        /// </summary>
        public void SetPressureConversion(string units, double factor)
        {
            // Empty units fall back to psi, and a factor that is zero, negative, infinite or NaN
            // (NaN fails the > 0 test) becomes 1. Points are stored in psi and scaled when shown,
            // so factor 2 turns a stored 100 into 200 everywhere, old points included.
            pressureUnits = string.IsNullOrEmpty(units) ? "psi" : units;
            pressureFactor = factor > 0 && !double.IsInfinity(factor) ? factor : 1.0;
            Invalidate();
        }

        /// <summary>
        /// Adds instruments to plot. For one already plotted, which of its channels to show is
        /// asked again (its configuration may have changed); its points stay.
        /// </summary>
        public void AddChannels(string[] instrumentNames)
        {
            if (instrumentNames == null)
            {
                return;
            }
            lock (sync)
            {
                foreach (string name in instrumentNames)
                {
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    // A name listed twice in one call finds the entry added by its first
                    // occurrence and only resets it, so no duplicate source is created.
                    Source source = sources.Find(s => s.Name == name);
                    if (source == null)
                    {
                        sources.Add(new Source(name));
                    }
                    else
                    {
                        // With both cleared, the next Read fetches the remote interface again and
                        // asks ShowConsolePlot again; existing series and points are untouched.
                        source.Instrument = null;
                        source.Shown = null;
                    }
                }
            }
        }

        /// <summary>
        /// Goes back one zoom level.
        /// </summary>
        public void PopZoom()
        {
            if (zooms.Count > 0)
            {
                // Each pop redraws with the ranges of the level below, or the live ranges when the
                // stack becomes empty.
                zooms.Pop();
                OnZoomChanged();
            }
        }

        /// <summary>
        /// Leaves every zoom level: back to the live view.
        /// </summary>
        public void ResetFullView()
        {
            if (zooms.Count > 0)
            {
                zooms.Clear();
                OnZoomChanged();
            }
        }

        /// <summary>
        /// Asks for the time window in a small dialog.
        /// </summary>
        public void MenuClickPlotProperties(object sender, EventArgs e)
        {
            // Both using blocks dispose the form and the NumericUpDown; the other controls are
            // disposed with the form as its children.
            using (Form dialog = new Form())
            using (NumericUpDown minutes = new NumericUpDown())
            {
                dialog.Text = "Plot Properties";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.MinimizeBox = false;
                dialog.MaximizeBox = false;
                dialog.ShowInTaskbar = false;
                dialog.ClientSize = new Size(280, 96);

                Label prompt = new Label();
                prompt.Text = "Time window (minutes):";
                prompt.Bounds = new Rectangle(12, 16, 150, 20);
                minutes.Bounds = new Rectangle(170, 14, 96, 20);
                minutes.Minimum = 1;
                minutes.Maximum = 1440;
                minutes.DecimalPlaces = 0;
                // Clamped and rounded to the 1 to 1440 range, since a Value outside Minimum and
                // Maximum throws. A 0.5 minute window rounds to 0 under banker's rounding and is
                // then raised to 1.
                minutes.Value = (decimal)Math.Max(1, Math.Min(1440, Math.Round(windowMinutes)));

                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Bounds = new Rectangle(110, 58, 75, 25);
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.Bounds = new Rectangle(191, 58, 75, 25);

                dialog.Controls.AddRange(new Control[] { prompt, minutes, ok, cancel });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    // Only OK applies the value; the WindowMinutes setter re-arms the timer and
                    // repaints.
                    WindowMinutes = (double)minutes.Value;
                }
            }
        }

        /// <summary>
        /// Writes the points as CSV to a file chosen in a Save dialog.
        /// </summary>
        public void MenuClickSaveAs(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
                dialog.DefaultExt = "csv";
                dialog.FileName = "StatusPlot.csv";
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    // Overwrites any existing file; UTF-8 so that the degree sign in the headers
                    // is written intact.
                    using (StreamWriter writer = new StreamWriter(dialog.FileName, false, Encoding.UTF8))
                    {
                        WriteCsv(writer);
                    }
                }
                catch (Exception ex)
                {
                    // The failure is traced and shown; whatever was already written stays in the
                    // file.
                    TraceLog.WriteException(ex, "StatusPlot: saving " + dialog.FileName);
                    MessageBox.Show(ex.Message, "Save Plot", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Prints the plot under a title on a printer chosen in the Print dialog. With no printer
        /// installed, or when printing fails, the failure is traced.
        /// </summary>
        public void Print(string title)
        {
            try
            {
                // Checked before any dialog opens, so a machine without printers only gets a trace
                // entry.
                if (PrinterSettings.InstalledPrinters.Count == 0)
                {
                    TraceLog.Write(TraceLevel.Warning, "No printer is installed; the plot was not printed.", "StatusPlot");
                    return;
                }
                using (PrintDocument document = new PrintDocument())
                using (PrintDialog dialog = new PrintDialog())
                {
                    document.DocumentName = title ?? "Plot";
                    // The page handler passes the title through; PrintPage draws everything on one
                    // page.
                    document.PrintPage += delegate(object s, PrintPageEventArgs page) { PrintPage(page, title); };
                    dialog.Document = document;
                    dialog.UseEXDialog = true;
                    if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        document.Print();
                    }
                }
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e, "StatusPlot: printing");
            }
        }

        /// <summary>
        /// The points as CSV: a Minutes column and one column per channel, invariant numbers.
        /// </summary>
        internal void WriteCsv(TextWriter writer)
        {
            // Rows are keyed by X and sorted. Each poll stamps all its readings with the same
            // minutes value, so readings from one poll share a row, and column i belongs to
            // series[i]. A series without a reading at that X leaves a null cell, which
            // string.Join writes as empty. Example: series 0 has 23.4 at 1.5 and series 1 nothing
            // there, giving the line "1.5000,23.4,".
            StringBuilder header = new StringBuilder("Minutes");
            SortedDictionary<double, string[]> rows = new SortedDictionary<double, string[]>();
            for (int i = 0; i < series.Count; i++)
            {
                header.Append(',').Append(Quote(series[i].Instrument + " " + LegendText(series[i], false)));
                foreach (PointD p in series[i].Points)
                {
                    string[] row;
                    if (!rows.TryGetValue(p.X, out row))
                    {
                        row = new string[series.Count];
                        rows[p.X] = row;
                    }
                    // Pressures are multiplied by the current factor; G6 with the invariant
                    // culture keeps '.' as the decimal separator, so commas only separate columns.
                    row[i] = Shown(series[i], p.Y).ToString("G6", CultureInfo.InvariantCulture);
                }
            }
            writer.WriteLine(header.ToString());
            foreach (KeyValuePair<double, string[]> row in rows)
            {
                // The time key also uses the invariant culture, with four decimals.
                writer.WriteLine(row.Key.ToString("0.0000", CultureInfo.InvariantCulture) + "," + string.Join(",", row.Value));
            }
        }

        private static string Quote(string text)
        {
            // A field holding a comma or quote is wrapped in quotes with its quotes doubled: the
            // text My "A",B becomes "My ""A"",B".
            return text.IndexOfAny(new[] { ',', '"' }) >= 0 ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
        }

        protected virtual void OnZoomChanged()
        {
            // Repaints before raising the event, so handlers already see the new ZoomDepth. The
            // handler is copied to a local so an unsubscribe between the null check and the call
            // cannot null it.
            Invalidate();
            ZoomChangedEventHandler handler = ZoomChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Set first, so a Poll already running on the timer thread sees it and neither posts
            // readings nor traces the failure of a late BeginInvoke.
            disposed = true;
            if (disposing && timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            base.Dispose(disposing);
        }

        #region Polling (timer thread)

        private int PollPeriodMs
        {
            get
            {
                // Stretches the period so that a full window fits in maxPoints points. Example: a
                // 10 minute window and 2000 points give 600000 / 2000 = 300 ms, so the 1000 ms
                // interval wins; a 60 minute window gives 1800 ms, which wins over 1000. The floor
                // is 50 ms.
                double thinning = windowMinutes * 60000.0 / maxPoints;
                return (int)Math.Max(50, Math.Max(sampleIntervalMs, thinning));
            }
        }

        private void UpdateTimer()
        {
            // Local copy because Dispose on the UI thread may null the field meanwhile.
            System.Threading.Timer t = timer;
            if (t == null)
            {
                return;
            }
            try
            {
                if (enableUpdates && !disposed)
                {
                    // Due time 0 polls immediately, so every setter that calls this also restarts
                    // the period.
                    t.Change(0, PollPeriodMs);
                }
                else
                {
                    // Stopped but kept, so setting EnableUpdates to true later resumes polling
                    // with the same points.
                    t.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Runs on the timer thread: reads every instrument's status and hands the readings to
        /// the UI thread. It never touches the controls itself.
        /// </summary>
        private void Poll(object state)
        {
            // Exchange returns the old value; when it was 1 a poll is still running and this tick
            // is dropped, not queued.
            if (Interlocked.Exchange(ref polling, 1) == 1)
            {
                return;
            }
            try
            {
                if (!enableUpdates || disposed)
                {
                    return;
                }
                Source[] list;
                IRemote system;
                lock (sync)
                {
                    list = sources.ToArray();
                    system = remote;
                }
                // Taken before reading, so all readings of this poll share one X even when the
                // reads take long.
                double minutes = StartTime + clock.Elapsed.TotalMinutes;
                List<Reading> readings = new List<Reading>();
                foreach (Source source in list)
                {
                    Read(system, source, readings);
                }
                // BeginInvoke needs a window handle, so readings taken before the handle exists
                // are dropped.
                if (readings.Count > 0 && !disposed && IsHandleCreated)
                {
                    // AddReadings runs on the UI thread, which is what lets series, latestMinutes
                    // and the paint code go without a lock.
                    BeginInvoke(new Action<double, List<Reading>>(AddReadings), minutes, readings);
                }
            }
            catch (Exception e)
            {
                // The control may be going away between the check and BeginInvoke.
                if (!disposed)
                {
                    TraceLog.WriteException(e, "StatusPlot: poll");
                }
            }
            finally
            {
                // Cleared in finally, so an exception cannot block every later poll.
                Interlocked.Exchange(ref polling, 0);
            }
        }

        private void Read(IRemote system, Source source, List<Reading> readings)
        {
            try
            {
                // The interface is kept between polls and only fetched again after a failure or an
                // AddChannels call for this name.
                IInstrumentBase instrument = source.Instrument;
                if (instrument == null)
                {
                    if (system == null)
                    {
                        return;
                    }
                    // A lookup that returns null is skipped quietly and retried on the next poll;
                    // Failing is left as it was.
                    instrument = system.GetRemoteInterface(source.Name);
                    if (instrument == null)
                    {
                        return;
                    }
                    source.Instrument = instrument;
                }
                bool[] shown = source.Shown;
                if (shown == null)
                {
                    shown = new bool[Kinds.Length];
                    // An instrument that does not implement IConsolePlots shows every channel.
                    IConsolePlots plots = instrument as IConsolePlots;
                    for (int i = 0; i < Kinds.Length; i++)
                    {
                        shown[i] = plots == null || plots.ShowConsolePlot(Kinds[i].Id);
                    }
                    source.Shown = shown;
                }

                string status = instrument.StatusXml;
                if (string.IsNullOrEmpty(status))
                {
                    return;
                }
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml fetches no external resources named in the status
                // text.
                doc.XmlResolver = null;
                doc.LoadXml(status);
                // Read once per Read so one instrument's channels see the same filter even if the
                // property changes meanwhile.
                string[] wanted = channelsToShowOnInit;
                for (int i = 0; i < Kinds.Length; i++)
                {
                    if (!shown[i] || (wanted != null && Array.IndexOf(wanted, Kinds[i].Id) < 0))
                    {
                        continue;
                    }
                    // The indexer returns the first child element of the root with that name;
                    // deeper elements are not searched.
                    XmlElement element = doc.DocumentElement[Kinds[i].Element];
                    double value;
                    // Parsed with the invariant culture and NumberStyles.Float, which allows no
                    // thousands separators, so "1,5" fails and that channel is skipped for this
                    // poll. The invariant culture also parses "NaN" and "Infinity", hence the
                    // extra checks.
                    if (element != null
                        && double.TryParse(element.InnerText.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                        && !double.IsNaN(value) && !double.IsInfinity(value))
                    {
                        readings.Add(new Reading(source.Name, i, value));
                    }
                }
                // Counts as a success even when no channel could be parsed.
                source.Failing = false;
            }
            catch (Exception e)
            {
                // Traced once per run of failures; asked afresh on the next poll.
                if (!source.Failing)
                {
                    TraceLog.WriteException(e, "StatusPlot: reading " + source.Name);
                }
                source.Failing = true;
                // Cleared so the next poll fetches the interface and the shown channels afresh.
                source.Instrument = null;
                source.Shown = null;
            }
        }

        #endregion

        #region Points (UI thread)

        private void AddReadings(double minutes, List<Reading> readings)
        {
            if (disposed)
            {
                return;
            }
            // Moves the live view's right edge to this poll's time.
            latestMinutes = minutes;
            foreach (Reading reading in readings)
            {
                // Kinds entries are shared instances, so comparing the kind by reference is
                // enough.
                Series s = series.Find(x => x.Instrument == reading.Instrument && x.Kind == Kinds[reading.Kind]);
                if (s == null)
                {
                    // The colour is fixed when the line is created and never changes afterwards.
                    s = new Series(reading.Instrument, Kinds[reading.Kind], NextColor());
                    series.Add(s);
                }
                s.Points.Add(new PointD(minutes, reading.Value));
            }
            // Trims every series, not only those that got a reading, so a silent channel's points
            // also leave the window. Example: at 25 minutes with a 10 minute window, points before
            // 15 go. If 2005 points remain and maxPoints is 2000, the first 5 go as well. A series
            // left empty stays in the list and keeps its colour.
            double oldest = minutes - windowMinutes;
            foreach (Series s in series)
            {
                int old = 0;
                // Points are appended in time order, so the scan can stop at the first point
                // inside the window.
                while (old < s.Points.Count && s.Points[old].X < oldest)
                {
                    old++;
                }
                old = Math.Max(old, s.Points.Count - maxPoints);
                if (old > 0)
                {
                    s.Points.RemoveRange(0, old);
                }
            }
            Invalidate();
        }

        /// <summary>
        /// The next line's colour: the next PenDataLine colour, unless an earlier line has it (or
        /// one hard to tell from it); then the first palette colour unlike every line's, so the
        /// lines stay apart.
        /// </summary>
        private Color NextColor()
        {
            // The n-th line asks for PenDataLine n+1, wrapping after ten.
            Color wanted = pens[series.Count % pens.Length];
            if (!series.Exists(s => Alike(s.Color, wanted)))
            {
                return wanted;
            }
            foreach (Color c in Palette)
            {
                if (!series.Exists(s => Alike(s.Color, c)))
                {
                    return c;
                }
            }
            return wanted;
        }

        private static bool Alike(Color a, Color b)
        {
            // Summed channel differences below 96 count as too similar: (200, 0, 0) and (230, 20,
            // 30) differ by 80 and are alike.
            return Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) < 96;
        }

        private double Shown(Series s, double raw)
        {
            // Only pressures are scaled; temperatures are shown as read.
            return s.Kind.IsPressure ? raw * pressureFactor : raw;
        }

        private string LegendText(Series s, bool withInstrument)
        {
            // Pressure units follow SetPressureConversion, so legends and headers change with it.
            string units = s.Kind.IsPressure ? pressureUnits : TemperatureUnits;
            string text = s.Kind.Label + " (" + units + ")";
            return withInstrument ? s.Instrument + ": " + text : text;
        }

        #endregion

        #region Drawing

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only the screen paint replaces lastLayout; the zoom rectangle is then drawn on top
            // of the finished plot.
            lastLayout = DrawPlot(e.Graphics, ClientRectangle, false);
            if (dragging && dragRectangle.Width > 0 && dragRectangle.Height > 0)
            {
                using (Pen pen = new Pen(Color.Black))
                {
                    pen.DashStyle = DashStyle.Dash;
                    e.Graphics.DrawRectangle(pen, dragRectangle);
                }
            }
        }

        private void PrintPage(PrintPageEventArgs page, string title)
        {
            // Drawn in points: Mono places printed text in points whatever the page unit.
            page.Graphics.PageUnit = GraphicsUnit.Point;
            // MarginBounds is in hundredths of an inch, and times 72 / 100 turns it into points:
            // 100 becomes 72. Integer arithmetic truncates the rest.
            Rectangle margins = page.MarginBounds;
            Rectangle bounds = new Rectangle(margins.Left * 72 / 100, margins.Top * 72 / 100, margins.Width * 72 / 100, margins.Height * 72 / 100);
            int titleHeight = 0;
            if (!string.IsNullOrEmpty(title))
            {
                using (Font titleFont = new Font(Font.FontFamily, 14F, FontStyle.Bold))
                {
                    page.Graphics.DrawString(title, titleFont, Brushes.Black, bounds.Left, bounds.Top);
                    // The title's height plus a 10 point gap moves the plot down below it.
                    titleHeight = (int)Math.Ceiling(titleFont.GetHeight(page.Graphics)) + 10;
                }
            }
            // The plot is at most two thirds as tall as it is wide: a 468 point wide area is at
            // most 312 points tall.
            int height = Math.Min(bounds.Height - titleHeight, bounds.Width * 2 / 3);
            DrawPlot(page.Graphics, new Rectangle(bounds.Left, bounds.Top + titleHeight, bounds.Width, height), true);
            page.HasMorePages = false;
        }

        /// <summary>
        /// Draws the whole plot into a rectangle and returns where its parts went.
        /// </summary>
        private PlotLayout DrawPlot(Graphics g, Rectangle bounds, bool forPrint)
        {
            // DrawText reads this flag; every screen paint sets it back to false.
            printing = forPrint;
            Font font = Font;
            int lineHeight = (int)Math.Ceiling(font.GetHeight(g));
            // Only series with points count, so a channel whose points have all been trimmed no
            // longer claims an axis.
            bool anyTemperature = series.Exists(s => !s.Kind.IsPressure && s.Points.Count > 0);
            bool anyPressure = series.Exists(s => s.Kind.IsPressure && s.Points.Count > 0);
            // A right axis is only used when temperatures and pressures are both shown; otherwise
            // everything shares the left axis.
            bool pressureRight = anyTemperature && anyPressure;

            using (SolidBrush back = new SolidBrush(forPrint ? Color.White : BackColor))
            {
                g.FillRectangle(back, bounds);
            }

            // Title and legend above the plot area.
            int top = bounds.Top + 4;
            if (!string.IsNullOrEmpty(PlotLabel))
            {
                DrawText(g, PlotLabel, font, new Point(bounds.Left + 6, top));
                top += lineHeight + 2;
            }
            // DrawLegend returns the y below its last row; the plot area starts after it.
            top = DrawLegend(g, font, bounds, top, lineHeight) + 2;

            PlotLayout layout = new PlotLayout();
            // 58 pixels leave room for tick labels; the right margin is that wide only when a
            // right axis is drawn.
            int left = bounds.Left + 58;
            int right = bounds.Right - (pressureRight ? 58 : 16);
            // The bottom leaves room for two text lines: tick labels and the X axis title.
            int bottom = bounds.Bottom - 2 * lineHeight - 8;
            int axisTitles = lineHeight + 2;
            // Sizes are held at 10 or more, so a tiny control still gets a positive area and no
            // division by zero.
            layout.Area = new Rectangle(left, top + axisTitles, Math.Max(10, right - left), Math.Max(10, bottom - top - axisTitles));
            Rectangle area = layout.Area;

            // Ranges.
            if (zooms.Count > 0)
            {
                // A zoom level freezes all three ranges; new readings keep arriving but the view
                // does not scroll.
                ZoomState zoom = zooms.Peek();
                layout.X = zoom.X;
                layout.Left = zoom.Left;
                layout.Right = zoom.Right;
            }
            else
            {
                double start = StartTime;
                // Before the first reading the view starts at StartTime; afterwards it ends at the
                // newest reading but never starts before StartTime. Example: StartTime 0, a 10
                // minute window and latest 4 give 0 to 10; latest 25 gives 15 to 25.
                double xMin = double.IsNaN(latestMinutes) ? start : Math.Max(start, latestMinutes - windowMinutes);
                layout.X = new Range(xMin, xMin + windowMinutes);
                layout.Left = AutoRange(layout.X, false, pressureRight, area.Height);
                // Without a split, Right equals Left and only one axis is drawn.
                layout.Right = pressureRight ? AutoRange(layout.X, true, true, area.Height) : layout.Left;
            }

            using (SolidBrush plotBack = new SolidBrush(Color.FromArgb(250, 252, 255)))
            {
                g.FillRectangle(plotBack, area);
            }
            DrawXAxis(g, font, layout, lineHeight);
            // With a split the left axis only holds temperatures; otherwise LeftAxisTitle picks
            // the title.
            DrawYAxis(g, font, layout, layout.Left, true, pressureRight ? TemperatureUnits : LeftAxisTitle(anyTemperature, anyPressure));
            if (pressureRight)
            {
                DrawYAxis(g, font, layout, layout.Right, false, pressureUnits);
            }
            using (Pen frame = new Pen(ConsoleStyles.GetColor(BackgroundStyleType.StandardContent)))
            {
                g.DrawRectangle(frame, area);
            }

            // Lines.
            GraphicsState saved = g.Save();
            g.SetClip(area);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (Series s in series)
            {
                // Pressure lines use the right range only when it exists; otherwise they share the
                // left one.
                Range yRange = s.Kind.IsPressure && pressureRight ? layout.Right : layout.Left;
                DrawSeries(g, s, layout.X, yRange, area);
            }
            g.Restore(saved);
            return layout;
        }

        /// <summary>
        /// Draws text in the plot's colour: with TextRenderer on the screen, with DrawString when
        /// printing, since TextRenderer draws nothing on a printer's Graphics under Mono.
        /// </summary>
        private void DrawText(Graphics g, string text, Font font, Point point)
        {
            if (!printing)
            {
                // TextRenderer takes a colour, not a brush, so no brush is created on the screen
                // path.
                TextRenderer.DrawText(g, text, font, point, ForeColor);
                return;
            }
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {
                g.DrawString(text, font, brush, point);
            }
        }

        private string LeftAxisTitle(bool anyTemperature, bool anyPressure)
        {
            // Temperatures take precedence; pressure units only when pressures alone are shown;
            // YAxisLabel when nothing is plotted.
            if (anyTemperature)
            {
                return TemperatureUnits;
            }
            return anyPressure ? pressureUnits : YAxisLabel;
        }

        private int DrawLegend(Graphics g, Font font, Rectangle bounds, int top, int lineHeight)
        {
            // True when any series belongs to another instrument than the first one; legends then
            // carry the instrument name.
            bool severalInstruments = series.Exists(s => s.Instrument != (series.Count > 0 ? series[0].Instrument : null));
            int x = bounds.Left + 58;
            int y = top;
            foreach (Series s in series)
            {
                string text = LegendText(s, severalInstruments);
                // A 20 pixel sample line, a 6 pixel gap, the text, then 12 pixels before the next
                // entry.
                int width = 26 + TextRenderer.MeasureText(g, text, font).Width + 12;
                // Wraps when the entry would cross the right edge, except at the start of a row,
                // so an overlong entry still gets drawn.
                if (x + width > bounds.Right && x > bounds.Left + 58)
                {
                    x = bounds.Left + 58;
                    y += lineHeight + 2;
                }
                using (Pen pen = new Pen(s.Color, 2))
                {
                    g.DrawLine(pen, x, y + lineHeight / 2, x + 20, y + lineHeight / 2);
                }
                DrawText(g, text, font, new Point(x + 26, y));
                x += width;
            }
            // With no series nothing is drawn and the plot starts at the given top.
            return series.Count > 0 ? y + lineHeight + 2 : y;
        }

        private void DrawXAxis(Graphics g, Font font, PlotLayout layout, int lineHeight)
        {
            Rectangle area = layout.Area;
            // Aims at one tick per 80 pixels: 400 pixels and a 10 minute span give 5 ticks, a raw
            // step of 2 and a step of 2.
            double step = NiceStep(layout.X.Span, Math.Max(2, area.Width / 80));
            string format = FormatFor(step);
            using (Pen grid = GridPen())
            using (Pen tick = new Pen(ConsoleStyles.GetColor(BackgroundStyleType.StandardContent)))
            {
                // Starts at the first multiple of step at or above Min; the tolerance of step *
                // 1e-6 keeps a tick at Max when repeated additions fall just short of it.
                for (double v = Math.Ceiling(layout.X.Min / step) * step; v <= layout.X.Max + step * 1e-6; v += step)
                {
                    int x = area.Left + (int)Math.Round((v - layout.X.Min) / layout.X.Span * area.Width);
                    if (grid != null)
                    {
                        g.DrawLine(grid, x, area.Top, x, area.Bottom);
                    }
                    g.DrawLine(tick, x, area.Bottom, x, area.Bottom + 4);
                    // Axis labels use the current culture, unlike the invariant CSV.
                    string label = v.ToString(format, CultureInfo.CurrentCulture);
                    Size size = TextRenderer.MeasureText(g, label, font);
                    DrawText(g, label, font, new Point(x - size.Width / 2, area.Bottom + 5));
                }
            }
            string title = XAxisLabel ?? string.Empty;
            Size titleSize = TextRenderer.MeasureText(g, title, font);
            DrawText(g, title, font, new Point(area.Left + (area.Width - titleSize.Width) / 2, area.Bottom + 6 + lineHeight));
        }

        private void DrawYAxis(Graphics g, Font font, PlotLayout layout, Range range, bool leftSide, string title)
        {
            Rectangle area = layout.Area;
            // Aims at one tick per 40 pixels of height.
            double step = NiceStep(range.Span, Math.Max(2, area.Height / 40));
            string format = FormatFor(step);
            // Only the left axis draws grid lines, so the right axis's ticks never add a second
            // grid.
            using (Pen grid = leftSide ? GridPen() : null)
            using (Pen tick = new Pen(ConsoleStyles.GetColor(BackgroundStyleType.StandardContent)))
            {
                for (double v = Math.Ceiling(range.Min / step) * step; v <= range.Max + step * 1e-6; v += step)
                {
                    int y = area.Bottom - (int)Math.Round((v - range.Min) / range.Span * area.Height);
                    if (grid != null)
                    {
                        g.DrawLine(grid, area.Left, y, area.Right, y);
                    }
                    // Repeated additions can leave values such as -1e-17 where zero is meant;
                    // these print as 0 and not as "-0.0".
                    string label = (Math.Abs(v) < step * 1e-6 ? 0 : v).ToString(format, CultureInfo.CurrentCulture);
                    Size size = TextRenderer.MeasureText(g, label, font);
                    if (leftSide)
                    {
                        g.DrawLine(tick, area.Left - 4, y, area.Left, y);
                        DrawText(g, label, font, new Point(area.Left - 6 - size.Width, y - size.Height / 2));
                    }
                    else
                    {
                        g.DrawLine(tick, area.Right, y, area.Right + 4, y);
                        DrawText(g, label, font, new Point(area.Right + 6, y - size.Height / 2));
                    }
                }
            }
            if (!string.IsNullOrEmpty(title))
            {
                Size size = TextRenderer.MeasureText(g, title, font);
                // Centred over the axis line and kept inside the control's left edge.
                int x = leftSide ? area.Left - size.Width / 2 : area.Right - size.Width / 2;
                DrawText(g, title, font, new Point(Math.Max(0, x), area.Top - size.Height - 2));
            }
        }

        private Pen GridPen()
        {
            // Blank or null falls into the solid case. The caller owns the returned pen; a null
            // pen in a using block is allowed.
            string style = (GridLineStyle ?? string.Empty).Trim().ToUpperInvariant();
            if (style == "NONE")
            {
                return null;
            }
            Pen pen = new Pen(Color.FromArgb(215, 222, 232));
            // StartsWith, so "DOTTED" and "DASHED" match too.
            if (style.StartsWith("DOT"))
            {
                pen.DashStyle = DashStyle.Dot;
            }
            else if (style.StartsWith("DASH"))
            {
                pen.DashStyle = DashStyle.Dash;
            }
            return pen;
        }

        private void DrawSeries(Graphics g, Series s, Range x, Range y, Rectangle area)
        {
            List<PointF> points = new List<PointF>();
            for (int i = 0; i < s.Points.Count; i++)
            {
                PointD p = s.Points[i];
                // Points just outside the range are kept when their neighbour is inside, so the
                // line runs to the edge and the clip cuts it. Example: with a range of 5 to 10 and
                // points at 4, 6 and 11, 4 is kept since 6 is at least 5, and 11 since 6 is at
                // most 10.
                bool nextInside = i + 1 < s.Points.Count && s.Points[i + 1].X >= x.Min;
                bool previousInside = i > 0 && s.Points[i - 1].X <= x.Max;
                if ((p.X >= x.Min && p.X <= x.Max) || (p.X < x.Min && nextInside) || (p.X > x.Max && previousInside))
                {
                    // Y is measured up from the bottom, so larger values draw higher.
                    double value = Shown(s, p.Y);
                    points.Add(new PointF(
                        (float)(area.Left + (p.X - x.Min) / x.Span * area.Width),
                        (float)(area.Bottom - (value - y.Min) / y.Span * area.Height)));
                }
            }
            using (Pen pen = new Pen(s.Color, 1.5F))
            {
                if (points.Count >= 2)
                {
                    g.DrawLines(pen, points.ToArray());
                }
                else if (points.Count == 1)
                {
                    // A single point cannot make a line, so it is drawn as a small circle.
                    g.DrawEllipse(pen, points[0].X - 1.5F, points[0].Y - 1.5F, 3, 3);
                }
            }
        }

        /// <summary>
        /// The value range of one axis over a time range, widened to whole tick steps.
        /// </summary>
        private Range AutoRange(Range x, bool pressure, bool split, int height)
        {
            // With split, only series of the asked kind count; without it, every series does. If
            // no point lies in the time range, min stays above max and the range is 0 to 1.
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (Series s in series)
            {
                if (split && s.Kind.IsPressure != pressure)
                {
                    continue;
                }
                foreach (PointD p in s.Points)
                {
                    if (p.X >= x.Min && p.X <= x.Max)
                    {
                        double v = Shown(s, p.Y);
                        min = Math.Min(min, v);
                        max = Math.Max(max, v);
                    }
                }
            }
            if (min > max)
            {
                return new Range(0, 1);
            }
            // A flat line is widened by 1 each way, so it does not sit on an axis edge.
            if (max - min < 1e-9)
            {
                min -= 1;
                max += 1;
            }
            // Pads by 5% and snaps outward to whole steps. Example: values 20 to 30 become 19.5 to
            // 30.5; with a 200 pixel area there are 5 ticks, the raw step is 2.2, the step 5, and
            // the range 15 to 35.
            double pad = (max - min) * 0.05;
            min -= pad;
            max += pad;
            double step = NiceStep(max - min, Math.Max(2, height / 40));
            return new Range(Math.Floor(min / step) * step, Math.Ceiling(max / step) * step);
        }

        /// <summary>
        /// Rounds span / ticks up to 1, 2 or 5 times a power of ten: raw 2.2 gives 5, raw 0.03
        /// gives magnitude 0.01 and a step of 0.05. An empty or invalid span gives 1.
        /// </summary>
        private static double NiceStep(double span, int ticks)
        {
            if (span <= 0 || double.IsNaN(span) || double.IsInfinity(span))
            {
                return 1;
            }
            double raw = span / ticks;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double n = raw / magnitude;
            double nice = n <= 1 ? 1 : n <= 2 ? 2 : n <= 5 ? 5 : 10;
            return nice * magnitude;
        }

        private static string FormatFor(double step)
        {
            // One decimal per power of ten below 1, clamped to 0 to 6: step 5 gives F0, 0.2 gives
            // F1, 0.05 gives F2. Subtracting 1e-9 keeps a step of 0.1, whose logarithm may come
            // out a hair above 1, at one decimal.
            int decimals = Math.Max(0, Math.Min(6, (int)Math.Ceiling(-Math.Log10(step) - 1e-9)));
            return "F" + decimals;
        }

        #endregion

        #region Mouse: zoom rectangle and menu

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A drag only starts inside the plot area of the last paint; before the first paint
            // lastLayout is null and nothing starts.
            if (e.Button == MouseButtons.Left && lastLayout != null && lastLayout.Area.Contains(e.Location))
            {
                dragging = true;
                dragStart = e.Location;
                dragRectangle = Rectangle.Empty;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
            {
                Rectangle area = lastLayout.Area;
                // The rectangle is clamped to the plot area, so a zoom never reaches past the
                // current ranges.
                int x = Math.Max(area.Left, Math.Min(area.Right, e.X));
                int y = Math.Max(area.Top, Math.Min(area.Bottom, e.Y));
                dragRectangle = Rectangle.FromLTRB(Math.Min(dragStart.X, x), Math.Min(dragStart.Y, y), Math.Max(dragStart.X, x), Math.Max(dragStart.Y, y));
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && dragging)
            {
                dragging = false;
                Rectangle r = dragRectangle;
                dragRectangle = Rectangle.Empty;
                // Under 5 pixels either way counts as a click: no zoom, and the dashed rectangle
                // is just erased.
                if (r.Width >= 5 && r.Height >= 5)
                {
                    PushZoom(r);
                }
                else
                {
                    Invalidate();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // The right button opens the menu wherever it is released.
                ShowMenu(e.Location);
            }
        }

        /// <summary>
        /// Adds a zoom level showing the part of the plot inside a rectangle of pixels.
        /// </summary>
        private void PushZoom(Rectangle r)
        {
            PlotLayout l = lastLayout;
            // Maps pixel columns back to minutes. Example: an area with left 58 and width 400
            // showing 0 to 10 minutes, and a rectangle from 158 to 258, gives 2.5 to 5.
            Range x = new Range(l.X.Min + (r.Left - l.Area.Left) / (double)l.Area.Width * l.X.Span,
                l.X.Min + (r.Right - l.Area.Left) / (double)l.Area.Width * l.X.Span);
            // Both Y ranges are sliced, even when the right one only mirrors the left.
            zooms.Push(new ZoomState(x, Slice(l.Left, l.Area, r), Slice(l.Right, l.Area, r)));
            OnZoomChanged();
        }

        private static Range Slice(Range y, Rectangle area, Rectangle r)
        {
            // Pixel Y grows downwards, so the rectangle's bottom maps to the new minimum. Example:
            // area bottom 300, height 200, range 0 to 100, and a rectangle from 150 to 250 give 25
            // to 75.
            return new Range(y.Min + (area.Bottom - r.Bottom) / (double)area.Height * y.Span,
                y.Min + (area.Bottom - r.Top) / (double)area.Height * y.Span);
        }

        private void ShowMenu(Point location)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            ToolStripItem zoomOut = menu.Items.Add("Zoom Out", null, delegate { PopZoom(); });
            ToolStripItem fullView = menu.Items.Add("Full View", null, delegate { ResetFullView(); });
            // Zooming out only makes sense while a zoom level exists.
            zoomOut.Enabled = fullView.Enabled = ZoomDepth > 0;
            if (FullMenu)
            {
                menu.Items.Add(new ToolStripSeparator());
                menu.Items.Add("Properties...", null, MenuClickPlotProperties);
                menu.Items.Add("Save As...", null, MenuClickSaveAs);
                menu.Items.Add("Print...", null, delegate { Print(PlotLabel); });
            }
            // Disposed later through BeginInvoke, so the click handler that closed the menu runs
            // first.
            menu.Closed += delegate { BeginInvoke(new MethodInvoker(menu.Dispose)); };
            menu.Show(this, location);
        }

        #endregion

        #region Types

        /// <summary>
        /// Id is the name passed to ShowConsolePlot and matched against ChannelsToShowOnInit,
        /// Element the child element read from the status XML, Label the legend text.
        /// </summary>
        private sealed class ChannelKind
        {
            public readonly string Id;
            public readonly string Element;
            public readonly string Label;
            public readonly bool IsPressure;

            public ChannelKind(string id, string element, string label, bool isPressure)
            {
                Id = id;
                Element = element;
                Label = label;
                IsPressure = isPressure;
            }
        }

        /// <summary>
        /// One instrument polled; Instrument and Shown are found on the timer thread.
        /// </summary>
        private sealed class Source
        {
            public readonly string Name;
            /// <summary>
            /// Volatile because AddChannels clears these on the UI thread while Read sets them on
            /// the timer thread.
            /// </summary>
            public volatile IInstrumentBase Instrument;
            public volatile bool[] Shown;
            /// <summary>
            /// True after a failed read, so a run of failures is traced only once.
            /// </summary>
            public volatile bool Failing;

            public Source(string name)
            {
                Name = name;
            }
        }

        /// <summary>
        /// Kind is an index into Kinds; Value is the raw reading, pressures still in psi.
        /// </summary>
        private struct Reading
        {
            public readonly string Instrument;
            public readonly int Kind;
            public readonly double Value;

            public Reading(string instrument, int kind, double value)
            {
                Instrument = instrument;
                Kind = kind;
                Value = value;
            }
        }

        /// <summary>
        /// X in minutes, Y the raw reading.
        /// </summary>
        private struct PointD
        {
            public readonly double X;
            public readonly double Y;

            public PointD(double x, double y)
            {
                X = x;
                Y = y;
            }
        }

        private sealed class Series
        {
            public readonly string Instrument;
            public readonly ChannelKind Kind;
            public readonly Color Color;
            /// <summary>
            /// Always in increasing X order, which AddReadings' trimming and DrawSeries' neighbour
            /// tests rely on.
            /// </summary>
            public readonly List<PointD> Points = new List<PointD>();

            public Series(string instrument, ChannelKind kind, Color color)
            {
                Instrument = instrument;
                Kind = kind;
                Color = color;
            }
        }

        private struct Range
        {
            public readonly double Min;
            public readonly double Max;

            public Range(double min, double max)
            {
                Min = min;
                // A max not above min becomes min + 1e-9, so Span is never zero and pixel mappings
                // never divide by it.
                Max = max > min ? max : min + 1e-9;
            }

            public double Span
            {
                get { return Max - Min; }
            }
        }

        /// <summary>
        /// One zoom level: the X range and both Y ranges that are shown instead of the live ones.
        /// </summary>
        private sealed class ZoomState
        {
            public readonly Range X;
            public readonly Range Left;
            public readonly Range Right;

            public ZoomState(Range x, Range left, Range right)
            {
                X = x;
                Left = left;
                Right = right;
            }
        }

        /// <summary>
        /// Where DrawPlot put the plot area and which ranges it used; mouse handlers convert pixels
        /// through it.
        /// </summary>
        private sealed class PlotLayout
        {
            public Rectangle Area;
            public Range X;
            public Range Left;
            public Range Right;
        }

        #endregion
    }
}
