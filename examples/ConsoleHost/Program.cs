// The console host's part and no more: it connects to the instrument server, loads the SM-DI
// plug-in's strings as the console does for its [InitializeResources] class, and shows the SM-DI
// top form over the server's sample manager as a page of its window, beside a system page that
// the toolbar's Home returns to. Usage: ConsoleHost.exe [tcp://127.0.0.1:<port>/Remote]
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Remote;

namespace ConsoleHost
{
    /// <summary>
    /// The console's window: the instrument pages are its MDI children, so that a page's
    /// Activated event starts its polling when it comes to the front.
    /// </summary>
    public class ConsoleWindow : Form, IParentForm
    {
        private readonly ConsoleTreeView navigatorTree = new ConsoleTreeView();
        private readonly SortedList instrumentFormList = new SortedList();
        private readonly Form systemPage = new Form();
        private readonly Label systemText = new Label();
        private readonly Label injectionsRemainingValue = new Label();
        private readonly Label injectionsRemainingText = new Label();
        private readonly Timer systemTimer = new Timer();
        private Form instrumentPage;

        public ConsoleWindow()
        {
            Text = "Dallenor Console";
            IsMdiContainer = true;
            ClientSize = new Size(1000, 640);
            navigatorTree.Dock = DockStyle.Left;
            navigatorTree.Width = 180;
            TreeNode system = navigatorTree.Nodes.Add(SystemDesciption);
            system.Nodes.Add(Identity.Info().InstrumentType);
            navigatorTree.AfterSelect += delegate(object sender, TreeViewEventArgs e)
            {
                if (e.Node.Parent == null)
                    ShowSystem(sender, e);
                else
                    ShowPage(sender, e);
            };
            Controls.Add(navigatorTree);

            systemPage.Text = SystemDesciption;
            systemPage.MdiParent = this;
            systemText.Dock = DockStyle.Fill;
            systemText.Font = new Font(FontFamily.GenericSansSerif, 11);
            systemPage.Controls.Add(systemText);
            systemTimer.Interval = 1000;
            systemTimer.Tick += delegate { ShowSystemStatus(); };
            systemTimer.Start();
        }

        /// <summary>
        /// Opens an instrument's page in the window, in front.
        /// </summary>
        public void OpenPage(Form page)
        {
            instrumentPage = page;
            page.MdiParent = this;
            page.WindowState = FormWindowState.Maximized;
            page.Show();
        }

        private void ShowSystemStatus()
        {
            string text = "Instruments:\n";
            foreach (XmlNode instrument in Config().SelectNodes("//Instrument"))
                text += "  " + instrument["Name"].InnerText + " (" + instrument["Type"].InnerText + ")\n";
            IInstrumentBase pump = Globals.Remote.RemoteSystem.Pump(0);
            if (pump != null)
            {
                XmlDocument status = new XmlDocument();
                status.LoadXml(pump.StatusXml);
                text += "\nPump flow: " + status.DocumentElement["FlowRate"].InnerText + " mL/min";
            }
            systemText.Text = text;
        }

        private XmlDocument Config()
        {
            XmlDocument config = new XmlDocument();
            config.LoadXml(Globals.Remote.RemoteSystem.SystemConfigXml);
            return config;
        }

        #region IParentForm

        public string SystemDesciption
        {
            get { return "LC System"; }
        }

        public ConsoleTreeView NavigatorTree
        {
            get { return navigatorTree; }
        }

        public SortedList InstrumentFormList
        {
            get { return instrumentFormList; }
        }

        public Label InjectionsRemainingValue
        {
            get { return injectionsRemainingValue; }
        }

        public Label InjectionsRemainingText
        {
            get { return injectionsRemainingText; }
        }

        /// <summary>
        /// Brings the system page to the front.
        /// </summary>
        public void ShowSystem(object sender, EventArgs e)
        {
            ShowSystemStatus();
            systemPage.WindowState = FormWindowState.Maximized;
            systemPage.Show();
            systemPage.Activate();
        }

        public void ShowPage(object sender, EventArgs e)
        {
            if (instrumentPage != null)
                instrumentPage.Activate();
        }

        #endregion IParentForm
    }

    public static class Program
    {
        /// <summary>
        /// Calls Initialize(Assembly) of the plug-in's class marked [InitializeResources].
        /// </summary>
        public static void InitializeResources(Assembly plugIn)
        {
            foreach (Type type in plugIn.GetTypes())
            {
                if (type.IsDefined(typeof(InitializeResourcesAttribute), false))
                    type.GetMethod("Initialize", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(Assembly) }, null).Invoke(null, new object[] { plugIn });
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Globals.CreateRemoteSystem(args.Length > 0 ? args[0] : null);
            InitializeResources(typeof(SampleManagerDITopForm).Assembly);

            ConsoleWindow window = new ConsoleWindow();
            Globals.theParentForm = window;
            IRemoteSM sampleManager = Globals.GetRemoteInstrument<CachedRemoteSMDIAdapter>(Identity.Info().InstrumentType);
            window.Shown += delegate { window.OpenPage(new SampleManagerDITopForm(sampleManager)); };
            Application.Run(window);
        }
    }
}
