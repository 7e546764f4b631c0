using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// An instrument's tile on the console's system overview.
    /// </summary>
    public interface IStatusControl
    {
        /// <summary>
        /// The name of the instrument the tile shows.
        /// </summary>
        string InstrumentID { get; }

        /// <summary>
        /// Asks for a new column temperature; true when the dialog could be shown.
        /// </summary>
        bool ShowSetColumnTemp();

        /// <summary>
        /// Asks for a new sample temperature; true when the dialog could be shown.
        /// </summary>
        bool ShowSetSampleTemp();

        /// <summary>
        /// Refreshes the tile from the instrument's status now.
        /// </summary>
        void UpdateControl();

        /// <summary>
        /// Text about maintenance counters past their thresholds; empty when none is.
        /// </summary>
        string MaintenanceThresholdExceededText { get; }

        /// <summary>
        /// Preference among several instruments of the same kind (lower ranks first).
        /// </summary>
        int SystemRank { get; }

        /// <summary>
        /// Shows one of the instrument's dialogs by name, with input and output XML.
        /// </summary>
        void ShowInstDialog(string name, string inputXml, out string outputXml);
    }

    /// <summary>
    /// The base of an overview tile. Setting Offline or Exclusive passes the value on to every
    /// IConsoleControl in the tile.
    /// </summary>
    public class StatusControl : UserControl, ISupportInitialize
    {
        private bool offline;
        private bool exclusive;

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

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
