using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Talrelor.DALLENOR;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dallenor.Tests
{
    /// <summary>
    /// The AAO service, run once in this process as the service manager stand-in runs it, on a
    /// free port, with the host stand-in's settings in a file of the test's own.
    /// </summary>
    public static class Host
    {
        public const string Password = "secret";
        private static int servicePort;
        private static readonly string settingsFile = Path.Combine(Path.GetTempPath(), "dallenor-tests-aaohost.settings");

        public static readonly string ProjectRoot = Path.Combine(Path.GetTempPath(), "dallenor-tests-projects");

        public static void SetSecurityMode(object mode)
        {
            File.WriteAllText(settingsFile, string.Format("SecurityMode={0}\nAccount={1}:{2}\nProject=Tests\nProjectRoot={3}\n",
                mode, Environment.UserName, Password, ProjectRoot));
            Environment.SetEnvironmentVariable("AAO_HOST_SETTINGS", settingsFile);
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Starts the service once, then points the service manager at it, logged off, with no
        /// stored credentials, in the given security mode.
        /// </summary>
        public static void StartService(int securityMode)
        {
            SetSecurityMode(securityMode);
            if (servicePort == 0)
            {
                servicePort = FreePort();
                Environment.SetEnvironmentVariable("DALLENOR_SCM_PORT", servicePort.ToString());
                new Thread(() => ServiceBase.Run(new ServiceBase[] { new DallenorAAO() })) { IsBackground = true }.Start();
                WaitFor(() => AAOServiceControl.IsRunning, 10000);
            }
            Environment.SetEnvironmentVariable("DALLENOR_SCM_PORT", servicePort.ToString());
            foreach (DallenorAAOConnection connection in DallenorAAO.AACObjects.Values)
                connection.Logoff();
            DallenorAAO.AACObjects.Clear();
            AAORegManager.ClearCredentials();
            AAORegManager.LoggedOn = false;
        }

        /// <summary>
        /// Points the service manager at a port where no service answers.
        /// </summary>
        public static void StopService()
        {
            Environment.SetEnvironmentVariable("DALLENOR_SCM_PORT", FreePort().ToString());
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>
        /// Runs a program's Main on a UI thread of its own.
        /// </summary>
        public static Thread RunProgram(Type program, params string[] args)
        {
            return StartUiThread(() => program.Assembly.EntryPoint.Invoke(null, new object[] { args }));
        }

        /// <summary>
        /// Starts a background STA thread, as a program's UI thread is.
        /// </summary>
        public static Thread StartUiThread(ThreadStart start)
        {
            Thread thread = new Thread(start);
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        public static T FindForm<T>(int milliseconds) where T : Form
        {
            T form = null;
            WaitFor(() => (form = OpenForms().OfType<T>().FirstOrDefault(f => f.Visible && f.IsHandleCreated)) != null, milliseconds);
            return form;
        }

        /// <summary>
        /// The message box a program shows; Mono's form for it is internal.
        /// </summary>
        public static Form FindMessageBox(int milliseconds)
        {
            Form message = null;
            WaitFor(() => (message = OpenForms().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null, milliseconds);
            return message;
        }

        public static Form[] OpenForms()
        {
            try
            {
                return Application.OpenForms.Cast<Form>().ToArray();
            }
            catch (InvalidOperationException)
            {
                return new Form[0];
            }
        }

        public static void OnUi(Control control, Action action)
        {
            control.Invoke(action);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// The text of a control of a window, read on the window's thread.
        /// </summary>
        public static string Text(Control parent, string name)
        {
            string text = null;
            OnUi(parent, () => text = Find<Control>(parent, name).Text);
            return text;
        }

        /// <summary>
        /// Clicks a control of a window as the user does; a dialog that the click opens stays open.
        /// </summary>
        public static void ClickOn(Control parent, string name)
        {
            MethodInfo click = typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
            parent.BeginInvoke((Action)(() => click.Invoke(Find<Control>(parent, name), new object[] { EventArgs.Empty })));
        }

        public static void Click(Form form, string button)
        {
            OnUi(form, () => ((Button)form.Controls.Find(button, true)[0]).PerformClick());
        }

        /// <summary>
        /// Types the password into a sign-in form and presses Logon.
        /// </summary>
        public static void Logon(Form form, string password)
        {
            OnUi(form, () =>
            {
                form.Controls["passwordText"].Text = password;
                ((Button)form.Controls["logonButton"]).PerformClick();
            });
        }

        /// <summary>
        /// The common dialog (file, print) that a program shows; Mono shows it as a form whose
        /// owner field holds the dialog.
        /// </summary>
        public static T FindCommonDialog<T>(out Form form) where T : CommonDialog
        {
            Form found = null;
            T dialog = null;
            WaitFor(() =>
            {
                found = OpenForms().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible && f.IsHandleCreated);
                dialog = found == null ? null : found.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(found) as T;
                return dialog != null;
            }, 10000);
            form = found;
            return dialog;
        }

        /// <summary>
        /// Chooses a file in a file dialog that a program shows, as typing its path and pressing
        /// Open or Save does.
        /// </summary>
        public static void ChooseFile(string path)
        {
            Form form;
            FileDialog dialog = FindCommonDialog<FileDialog>(out form);
            OnUi(form, () =>
            {
                ((ComboBox)Field(dialog, "fileNameComboBox")).Text = path;
                ((Button)Field(dialog, "openSaveButton")).PerformClick();
            });
            WaitFor(() => !form.Visible, 10000);
        }

        /// <summary>
        /// The text of a printout (PostScript or PDF) and the right edge of what it prints, in points.
        /// </summary>
        public static string Printout(string file, out double right)
        {
            string box = Output("gs", "-q -dNOPAUSE -dBATCH -sDEVICE=bbox \"" + file + "\"");
            right = double.Parse(box.Split(new[] { "%%HiResBoundingBox:" }, StringSplitOptions.None)[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[2], CultureInfo.InvariantCulture);
            return Output("ps2ascii", "\"" + file + "\"");
        }

        public static string Output(string program, string arguments)
        {
            Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().BaseType.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}
