// The console host's part and no more: it connects to the instrument server and, for each
// instrument of the system that DallenorComponents.xml names a client for, loads that plug-in as
// the console does: its strings ([InitializeResources]), its form manager (Initialize,
// RegisterCallbacks), the pages its tree nodes show and its tile on the system page, which the
// console refreshes. Usage: DALLENORConsole.exe [tcp://127.0.0.1:<port>/Remote]
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.Xml;
using Talrelor.DALLENOR;
using Talrelor.DALLENOR.Remote;

namespace ConsoleHost
{
    /// <summary>
    /// The console's system page: the system's instruments, the injections remaining and the
    /// instruments' tiles, refreshed each second.
    /// </summary>
    public class SystemPage : Form, ISystemForm
    {
        private readonly Label systemText = new Label();
        private readonly FlowLayoutPanel tiles = new FlowLayoutPanel();
        private readonly Timer timer = new Timer();
        public readonly Label InjectionsRemainingValue = new Label();
        public readonly Label InjectionsRemainingText = new Label();

        public SystemPage()
        {
            systemText.Dock = DockStyle.Top;
            systemText.Height = 90;
            systemText.Font = new Font(FontFamily.GenericSansSerif, 11);
            InjectionsRemainingText.Text = "Injections remaining:";
            InjectionsRemainingText.AutoSize = true;
            tiles.Dock = DockStyle.Fill;
            tiles.Controls.Add(InjectionsRemainingText);
            tiles.Controls.Add(InjectionsRemainingValue);
            tiles.SetFlowBreak(InjectionsRemainingValue, true);
            Controls.Add(tiles);
            Controls.Add(systemText);
            timer.Interval = 1000;
            timer.Tick += delegate { UpdateSystemImage(); };
            timer.Start();
        }

        public void UpdateSystemImage()
        {
            try
            {
                XmlDocument config = new XmlDocument();
                config.LoadXml(Globals.Remote.RemoteSystem.SystemConfigXml);
                string text = "Instruments:\n";
                foreach (XmlNode instrument in config.SelectNodes("//Instrument"))
                    text += "  " + instrument["Name"].InnerText + " (" + instrument["Type"].InnerText + ")\n";
                systemText.Text = text;
            }
            catch (RemotingException e)
            {
                // While the server is gone the page keeps its last text.
                TraceLog.WriteException(e);
            }
            foreach (Control tile in tiles.Controls)
            {
                if (tile is IStatusControl)
                    ((IStatusControl)tile).UpdateControl();
            }
        }

        public void AddStatusControl(IStatusControl statusControl)
        {
            tiles.Controls.Add((Control)statusControl);
        }
    }

    /// <summary>
    /// The console's window: the navigator tree and the pages, which are its MDI children, so that
    /// a page's Activated event starts its polling when it comes to the front.
    /// </summary>
    public class ConsoleWindow : Form, IParentForm
    {
        private readonly ConsoleTreeView navigatorTree = new ConsoleTreeView();
        private readonly SortedList instrumentFormList = new SortedList();
        public readonly SystemPage SystemPage = new SystemPage();

        public ConsoleWindow()
        {
            Text = "Dallenor Console";
            IsMdiContainer = true;
            ClientSize = new Size(1000, 640);
            navigatorTree.Dock = DockStyle.Left;
            navigatorTree.Width = 180;
            navigatorTree.Nodes.Add(SystemDesciption);
            navigatorTree.AfterSelect += delegate(object sender, TreeViewEventArgs e)
            {
                if (e.Node.Parent == null)
                    ShowSystem(sender, e);
            };
            Controls.Add(navigatorTree);
            SystemPage.Text = SystemDesciption;
            SystemPage.MdiParent = this;
        }

        /// <summary>
        /// Loads the client of each of the system's instruments that the components file names.
        /// </summary>
        public void LoadPlugIns()
        {
            XmlDocument components = new XmlDocument();
            components.Load(DallenorSettings.DallenorComponentsFile);
            XmlDocument config = new XmlDocument();
            config.LoadXml(Globals.Remote.RemoteSystem.SystemConfigXml);
            foreach (XmlNode instrument in config.SelectNodes("//Instrument"))
            {
                string type = instrument["Type"].InnerText;
                string name = instrument["Name"].InnerText;
                XmlNode client = components.SelectSingleNode("/DallenorComponents/InstrumentConfig/" + type + "/Client");
                if (client == null)
                    continue;
                Assembly module = Assembly.Load(string.Format("{0}, Version={1}, Culture=neutral, PublicKeyToken={2}",
                    client["Module"].InnerText, client["Version"].InnerText, client["PublicKeyToken"].InnerText));
                Program.InitializeResources(module);
                IFormManager manager = (IFormManager)Activator.CreateInstance(module.GetType(client["FormManager"].InnerText));
                manager.Initialize(name, this, new EventHandler(ShowSystem), new EventHandler(ShowPage));
                instrumentFormList[new FormKey(Convert.ToInt32(client["TreeOrder"].InnerText), type + "@" + name)] = manager;
                manager.RegisterCallbacks(navigatorTree);
            }
            navigatorTree.ExpandAll();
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
            get { return SystemPage.InjectionsRemainingValue; }
        }

        public Label InjectionsRemainingText
        {
            get { return SystemPage.InjectionsRemainingText; }
        }

        /// <summary>
        /// Brings the system page to the front, with the system's node selected in the tree.
        /// </summary>
        public void ShowSystem(object sender, EventArgs e)
        {
            if (navigatorTree.SelectedNode != navigatorTree.Nodes[0])
            {
                // The node's AfterSelect shows the page.
                navigatorTree.SelectedNode = navigatorTree.Nodes[0];
                return;
            }
            SystemPage.UpdateSystemImage();
            ShowPage(SystemPage, e);
        }

        /// <summary>
        /// Brings the page that a form manager hands over (the sender) to the front.
        /// </summary>
        public void ShowPage(object sender, EventArgs e)
        {
            Form page = (Form)sender;
            page.MdiParent = this;
            page.Show();
            page.Activate();
            // Maximized anew: after a click on a page's toolbar Mono may leave the page restored
            // while its WindowState still reads Maximized.
            page.WindowState = FormWindowState.Normal;
            page.WindowState = FormWindowState.Maximized;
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
            ConsoleWindow window = new ConsoleWindow();
            Globals.theParentForm = window;
            Globals.theSystemForm = window.SystemPage;
            window.Shown += delegate
            {
                window.LoadPlugIns();
                window.ShowSystem(window, EventArgs.Empty);
            };
            Application.Run(window);
        }
    }
}
