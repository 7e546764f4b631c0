// The data system's part and no more: it connects to the instrument server and names the system,
// prints the sample manager's page status and control defaults from SMDICom, runs its prime, wash
// needle and lights commands and prints the status after each, stores startup settings through the
// remote sample manager and prints what it gives back, then shows the prime syringes action page in
// a dialog whose OK applies it, and the characterize running page (needle, then seal) in a wizard.
// Usage: IcsHost.exe [tcp://127.0.0.1:<port>/Remote]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.CompactUtilities;
using Talrelor.DALLENOR.Remote;

namespace IcsHost
{
    /// <summary>
    /// A data system's dialog around an action page: OK applies the page's changes.
    /// </summary>
    public class ActionDialog : Form
    {
        public ActionDialog(string title, ActionPageControl page)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Button ok = new Button { Name = "ok", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(page.Width - 170, page.Height + 8) };
            Button cancel = new Button { Name = "cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(page.Width - 85, page.Height + 8) };
            ok.Click += delegate { page.ApplyChanges(); };
            Controls.AddRange(new Control[] { page, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(page.Width, page.Height + 40);
        }
    }

    /// <summary>
    /// A data system's wizard window. It shows its pages in turn and activates each; Back and Next
    /// carry the page's own strings when it has them (an empty one hides its button). Before
    /// leaving a page it asks the page, which may keep it or end the wizard; it moves on when the
    /// page asks for the next page, and closes after the last.
    /// </summary>
    public class WizardWindow : Form
    {
        private readonly WizardPageControl[] pages;
        private readonly Button back = new Button { Name = "back" };
        private readonly Button next = new Button { Name = "next" };
        private int index = -1;

        public WizardWindow(string title, params WizardPageControl[] pages)
        {
            Text = title;
            this.pages = pages;
            ClientSize = new Size(pages[0].Width, pages[0].Height + 40);
            back.Location = new Point(ClientSize.Width - 170, ClientSize.Height - 32);
            next.Location = new Point(ClientSize.Width - 85, ClientSize.Height - 32);
            back.Click += delegate { GoTo(index - 1); };
            next.Click += delegate { GoTo(index + 1); };
            foreach (WizardPageControl page in pages)
                page.RequestingNextPage += delegate(object sender, EventArgs e) { if (sender == Page) GoTo(index + 1); };
            Controls.AddRange(new Control[] { back, next });
            Shown += delegate { ShowPage(0); };
        }

        public WizardPageControl Page
        {
            get { return index < 0 ? null : pages[index]; }
        }

        private void GoTo(int to)
        {
            WizardPageControl.PageActivatingEventArgs e = Page.DeactivatePage();
            if (e.ShouldAbortWizard || (!e.Cancel && (to < 0 || to >= pages.Length)))
                Close();
            else if (!e.Cancel)
                ShowPage(to);
        }

        private void ShowPage(int to)
        {
            if (Page != null)
                Controls.Remove(Page);
            index = to;
            Controls.Add(Page);
            back.Text = Page.UseCustomActionStrings ? Page.BackString : "< Back";
            next.Text = Page.UseCustomActionStrings ? Page.NextString : "Next >";
            back.Visible = !string.IsNullOrEmpty(back.Text);
            next.Visible = !string.IsNullOrEmpty(next.Text);
            Page.ActivatePage();
        }
    }

    public static class Program
    {
        public const string SystemName = "LC System";

        /// <summary>
        /// Startup settings with a fractional wash time.
        /// </summary>
        private const string StartupSettings = "<Startup><WashSolvent>true</WashSolvent><PurgeSolvent>false</PurgeSolvent><WashTime>15.5</WashTime><PurgeCycles>3</PurgeCycles><SampleTemperature>8.00</SampleTemperature><ColumnTemperature>40.00</ColumnTemperature><CharacterizeSeal>false</CharacterizeSeal><LampOn>true</LampOn></Startup>";

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Globals.CreateRemoteSystem(args.Length > 0 ? args[0] : null);
            UpdatingPageControl.SystemName = SystemName;
            SMDICom ics = CoreSMInterface.InstrumentControl;

            string status = ics.GetControlStatusXml(SystemName);
            Console.WriteLine("Page status: " + status);
            if (status.Contains("<Offline>true</Offline>"))
            {
                Console.WriteLine("The sample manager is offline: start the instrument server first.");
                return;
            }
            Console.WriteLine("Page defaults: " + ics.GetPageControlDefaultsXml(SystemName, "SMDIControl"));
            Run("PrimeAutosamplerDI(2 cycles, 10 s)", () => ics.PrimeAutosamplerDI(SystemName, 2, 10));
            Run("WashNeedleDI(5 s)", () => ics.WashNeedleDI(SystemName, 5));
            Run("ToggleLights", () => ics.ToggleLights(SystemName));

            IRemoteStartup startup = (IRemoteStartup)Globals.Remote.GetRemoteInterface(Identity.Info().InstrumentType);
            startup.StoreSettings(false, false, StartupSettings);
            Console.WriteLine("Startup settings stored:   " + StartupSettings);
            Console.WriteLine("Startup settings restored: " + startup.RestoreSettings(false, false));

            if (new ActionDialog("Prime Syringes", new PrimeSyringesControl()).ShowDialog() == DialogResult.OK)
                Run("Prime syringes page applied", () => { });
            Application.Run(new WizardWindow("Characterize", new CharacterizeRunning(CharacterizeRunning.CharacterizeType.Needle), new CharacterizeRunning(CharacterizeRunning.CharacterizeType.Seal)));
            Console.WriteLine("Wizard closed -> " + Summary(ics.GetControlStatusXml(SystemName)));
        }

        /// <summary>
        /// Runs a command, prints the page status a second later (when the server's status has it),
        /// then waits until the sample manager has finished.
        /// </summary>
        private static void Run(string what, Action command)
        {
            command();
            Thread.Sleep(1000);
            Console.WriteLine(what + " -> " + Summary(CoreSMInterface.InstrumentControl.GetControlStatusXml(SystemName)));
            XmlDocument runtime = new XmlDocument();
            do
            {
                Thread.Sleep(250);
                runtime.LoadXml(CoreSMInterface.InstrumentControl.GetRuntimeStatus(SystemName));
            }
            while (!XmlConvert.ToBoolean(runtime.DocumentElement["Finished"].InnerText));
        }

        /// <summary>
        /// The page status on one line: control.property=value and the general status, without
        /// the empty values.
        /// </summary>
        private static string Summary(string pageXml)
        {
            XmlDocument page = new XmlDocument();
            page.LoadXml(pageXml);
            List<string> values = new List<string>();
            foreach (XmlNode node in page.SelectNodes("/Page/ControlsState/*/* | /Page/GeneralStatus/*"))
            {
                if (node.InnerText.Length > 0)
                    values.Add((node.ParentNode.Name == "GeneralStatus" ? "" : node.ParentNode.Name + ".") + node.Name + "=" + node.InnerText);
            }
            return string.Join(" ", values);
        }
    }
}
