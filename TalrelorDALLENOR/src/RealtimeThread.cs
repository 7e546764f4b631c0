using System;
using System.Threading;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Polls for a form's live data: each cycle raises RealTimeThreadEvent on a background thread
    /// to fetch the data, then DisplayStatusDataEvent on the owner's UI thread with what was
    /// fetched. It stops when its owner is disposed.
    /// </summary>
    public class RealtimeThread
    {
        public delegate void RealTimeThreadHandler(out object statusObject);
        public delegate void DisplayStatusDataHandler(object statusObject);

        public event RealTimeThreadHandler RealTimeThreadEvent;
        public event DisplayStatusDataHandler DisplayStatusDataEvent;

        public const int PollingIntervalMs = 1000;

        private readonly Control owner;
        private readonly object sync = new object();
        private Thread thread;
        private bool enableUpdates;

        public RealtimeThread(Control owner)
        {
            this.owner = owner;
            owner.Disposed += delegate { EnableUpdates = false; };
        }

        /// <summary>
        /// True starts the polling cycle, false stops it after the cycle in progress.
        /// </summary>
        public bool EnableUpdates
        {
            get { return enableUpdates; }
            set
            {
                lock (sync)
                {
                    enableUpdates = value;
                    if (value && (thread == null || !thread.IsAlive))
                    {
                        thread = new Thread(Run);
                        thread.IsBackground = true;
                        thread.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Runs one fetch-and-display cycle now, whether or not updates are enabled.
        /// </summary>
        public void OneShotUpdate()
        {
            ThreadPool.QueueUserWorkItem(delegate { Cycle(); });
        }

        private void Run()
        {
            while (enableUpdates)
            {
                Cycle();
                Thread.Sleep(PollingIntervalMs);
            }
        }

        private void Cycle()
        {
            object statusObject = null;
            try
            {
                RealTimeThreadHandler fetch = RealTimeThreadEvent;
                if (fetch != null)
                    fetch(out statusObject);
                DisplayStatusDataHandler display = DisplayStatusDataEvent;
                if (display != null && owner.IsHandleCreated && !owner.IsDisposed)
                    owner.BeginInvoke(new MethodInvoker(delegate { Display(display, statusObject); }));
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e, "RealtimeThread");
            }
        }

        private static void Display(DisplayStatusDataHandler display, object statusObject)
        {
            try
            {
                display(statusObject);
            }
            catch (Exception e)
            {
                TraceLog.WriteException(e, "RealtimeThread display");
            }
        }
    }
}
