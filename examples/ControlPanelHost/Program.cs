// The acquisition host's part and no more: it registers the SM-DI control panel as the host's
// installer does (the control's [ComRegisterFunction], which marks it safe for scripting in the
// registry), creates it for the instrument, connects it to the instrument server with the
// console's arguments and shows it in its window.
// Usage: ControlPanelHost.exe <instrument id> [tcp://127.0.0.1:<port>/Remote]
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Talrelor.DALLENOR;

namespace ControlPanelHost
{
    public static class Program
    {
        /// <summary>
        /// Calls a control's [ComRegisterFunction] methods, as the installer's registration does.
        /// </summary>
        public static void Register(Type control)
        {
            foreach (MethodInfo method in control.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.IsDefined(typeof(ComRegisterFunctionAttribute), false))
                    method.Invoke(null, new object[] { control });
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Register(typeof(SMDIControlPanel));
            SMDIControlPanel panel = new SMDIControlPanel(args.Length > 0 ? args[0] : null);
            Console.WriteLine("ConnectToServer: " + panel.ConnectToServer(args.Length > 1 ? args[1] : null));

            Form window = new Form();
            window.Text = "Acquisition host";
            window.ClientSize = panel.Size;
            window.Controls.Add(panel);
            Application.Run(window);
        }
    }
}
