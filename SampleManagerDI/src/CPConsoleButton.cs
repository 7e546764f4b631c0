using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The button of a host's instrument control panel that opens the console on the same
    /// server; it turns to the warning colour while the panel has a warning to show.
    /// </summary>
    public class CPConsoleButton : Button
    {
        public const string ConsoleProgram = "DALLENORConsole";

        private readonly ToolTip toolTip = new ToolTip();

        public CPConsoleButton(Control parent, bool small)
        {
            Text = "Console";
            Size = small ? new Size(60, 22) : new Size(80, 26);
            Click += new EventHandler(LaunchConsoleMenuEvent);
            parent.Controls.Add(this);
        }

        /// <summary>
        /// True when this program is the console itself.
        /// </summary>
        public static bool IsStandaloneConsole
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                return entry != null && entry.GetName().Name == ConsoleProgram;
            }
        }

        /// <summary>
        /// The arguments the console is started with, which name its server.
        /// </summary>
        public string ConsoleArgs { get; set; }

        public void LaunchConsoleMenuEvent(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(DallenorSettings.BinDirectory, ConsoleProgram + ".exe"), ConsoleArgs);
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex, "Launch console");
            }
        }

        /// <summary>
        /// Shows a warning on the button, or clears it when the text is empty.
        /// </summary>
        public void SetState(string warningText)
        {
            BackColor = string.IsNullOrEmpty(warningText) ? SystemColors.Control : Color.Gold;
            toolTip.SetToolTip(this, warningText);
        }
    }
}
