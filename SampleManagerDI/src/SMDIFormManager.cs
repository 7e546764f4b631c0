using System;
using System.Windows.Forms;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR
{
	/// <summary>
	/// The SM-DI plug-in's form manager, which the console creates from DallenorComponents.xml:
	/// it adds the sample manager and its interactive display to the navigator tree, makes their
	/// pages when a node is selected and hands them to the console's showPage, puts the status
	/// tile on the console's system overview, and reports the maintenance counters.
	/// </summary>
	public class SMDIFormManager : CoreSMFormManager, IFormManager, IMaintenanceReport
	{
		private IRemoteSM iRemoteSM;
		private Form parent;
		private EventHandler showPage;
		private TreeNode sampleManagerNode;
		private TreeNode interactiveDisplayNode;
		private SampleManagerDITopForm topForm;
		private SMDISchematicForm schematicForm;
		private SMDIStatusControl statusControl;

		public void Initialize(string instrumentName, Form parent, EventHandler showSystem, EventHandler showPage)
		{
			this.parent = parent;
			this.showPage = showPage;
			iRemoteSM = Globals.GetRemoteInstrument<CachedRemoteSMDIAdapter>(Identity.Info().InstrumentType);
		}

		/// <summary>
		/// Adds the sample manager's node, with its interactive display beneath, to the system's
		/// node, and its tile to the system overview.
		/// </summary>
		public void RegisterCallbacks(ConsoleTreeView navigatorTree)
		{
			TreeNodeCollection owner;
			TreeNode systemNode = Globals.FindNode(navigatorTree.Nodes, ((IParentForm)parent).SystemDesciption, out owner);
			interactiveDisplayNode = new TreeNode(Resources.GetString("SM_InteractiveDisplay"));
			sampleManagerNode = new TreeNode(Resources.GetString("SM_SAMPMANDI"), new TreeNode[] { interactiveDisplayNode });
			systemNode.Nodes.Add(sampleManagerNode);
			navigatorTree.AfterSelect += new TreeViewEventHandler(navigatorTree_AfterSelect);

			statusControl = new SMDIStatusControl(iRemoteSM, false);
			ISystemForm systemForm = Globals.theSystemForm as ISystemForm;
			if (systemForm != null)
				systemForm.AddStatusControl(statusControl);
		}

		private void navigatorTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node != sampleManagerNode && e.Node != interactiveDisplayNode)
				return;
			if (topForm == null || topForm.IsDisposed)
				topForm = new SampleManagerDITopForm(iRemoteSM);
			if (e.Node == sampleManagerNode)
			{
				showPage(topForm, e);
			}
			else
			{
				if (schematicForm == null || schematicForm.IsDisposed)
					schematicForm = new SMDISchematicForm(topForm, iRemoteSM);
				showPage(schematicForm, e);
			}
		}

		/// <summary>
		/// The instrument's life counters (its DIAGS text) as a Properties document.
		/// </summary>
		public string DetailXml
		{
			get
			{
				string text;
				((IInstrumentBase2)Globals.Remote.GetRemoteInterface(Identity.Info().InstrumentType)).GetDiagnosticXmlData(out text);
				SMDIDiagnosticData data = new SMDIDiagnosticData(iRemoteSM);
				data.Parse(text);
				return data.GetXml();
			}
		}
	}
}
