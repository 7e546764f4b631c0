using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Menus;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// What a console host asks of an instrument's main page.
    /// </summary>
    public interface IConsoleForm
    {
        /// <summary>
        /// Prepares the page for showing (first call) or refreshes its settings (later calls).
        /// </summary>
        void InitializeConsoleForm();

        /// <summary>
        /// The page's tool bar; null when it has none.
        /// </summary>
        ConsoleToolBar ToolBar { get; }

        /// <summary>
        /// Builds the page's menu onto a form and returns it.
        /// </summary>
        MenuControl AddMenu(Form f);

        /// <summary>
        /// Builds the page's tool bar onto a form and returns it.
        /// </summary>
        ConsoleToolBar AddToolbar(Form f);

        /// <summary>
        /// Shows an instrument status document on a page's power and run lights.
        /// </summary>
        void SetLeds(ConsoleForm f, XmlDocument doc, ConsoleStatusLED power, ConsoleStatusLED run);
    }

    /// <summary>
    /// A console page or dialog. Setting Offline or Exclusive passes the value on to every
    /// IConsoleControl on the form, however deeply nested (see IConsoleControl for what each does).
    /// </summary>
    public class ConsoleForm : Form, ISupportInitialize
    {
        private bool offline;
        private bool exclusive;

        /// <summary>
        /// True while the page's instrument is not connected; passed on to every console control.
        /// </summary>
        public bool Offline
        {
            get { return offline; }
            set
            {
                offline = value;
                ConsoleLock.SetOffline(this, value);
            }
        }

        /// <summary>
        /// True while this console may not control the instrument; passed on to every console control.
        /// </summary>
        public bool Exclusive
        {
            get { return exclusive; }
            set
            {
                exclusive = value;
                ConsoleLock.SetExclusive(this, value);
            }
        }

        /// <summary>
        /// The page's tool bar; the base form has none.
        /// </summary>
        public virtual ConsoleToolBar ToolBar
        {
            get { return null; }
        }

        /// <summary>
        /// Builds the page's menu onto a form; the base form has no menu and returns null.
        /// </summary>
        public virtual MenuControl AddMenu(Form f)
        {
            return null;
        }

        /// <summary>
        /// Shows a status document on the lights. No document: both off. Otherwise the power
        /// light is on unless f is offline, and the run light follows the root's LedState
        /// ("On", "Off", "Error"; missing or other text: Undefined).
        /// </summary>
        public virtual void SetLeds(ConsoleForm f, XmlDocument doc, ConsoleStatusLED power, ConsoleStatusLED run)
        {
            if (doc == null || doc.DocumentElement == null)
            {
                if (power != null)
                {
                    power.Mode = LED.Mode.Off;
                }
                if (run != null)
                {
                    run.Mode = LED.Mode.Off;
                }
                return;
            }
            if (power != null)
            {
                power.Mode = f != null && f.Offline ? LED.Mode.Off : LED.Mode.On;
            }
            if (run != null)
            {
                XmlNode state = doc.DocumentElement["LedState"];
                run.Mode = run.StringToMode(state == null ? null : state.InnerText);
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
