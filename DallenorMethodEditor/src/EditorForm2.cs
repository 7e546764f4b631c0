/*
 * Hosts an instrument-editor ActiveX control in a window with a File menu, and moves its method
 * XML between the editor, files and acquisition methods reached through the AAO object and handle
 * given to the constructor. Opening a .dam file reads raw editor XML back from the method's vendor
 * binding. Saving writes that XML there too, with a clear-text form made by the printer client and
 * the stylesheet in TransformXml. The caption string in currentFile is shared state:
 * SetFormCaption sets it, the timer appends an asterisk when the editor reports changes, and
 * OnFileSave uses it to choose Save As and to build the path. GetAnalystProject runs before each
 * load and save, pointing AAO at the current project and recording methodDirectory.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Drawing;
using Microsoft.Win32;

using AAOLib;
using InstrumentSystemClient = Talrelor.DALLENOR.IInstrumentSystem.InstrumentSystemClient;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// A form that edits one method at a time, whose state is the editor control's content plus the
    /// caption name kept in currentFile.
    /// </summary>
    public class EditorForm2 : Form
    {
        private System.ComponentModel.IContainer components;
        private AxInstrumentEditorControlEDITMGRLib.AxInstrumentEditorControlEditMgr axInstrumentEditorControlEditMgr1;
        private System.Windows.Forms.Timer timer1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem newMethodToolStripMenuItem;
        private ToolStripMenuItem openMethodToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem saveMethodToolStripMenuItem;
        private ToolStripMenuItem saveMethodAsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem printToolStripMenuItem;
        private string baseCaption;
        /// <summary>
        /// Holds the method name shown in the title, not a path. It may end in "*" once the timer
        /// has marked unsaved changes.
        /// </summary>
        private string currentFile = string.Empty;
        /// <summary>
        /// Set on each GetAnalystProject call and joined with currentFile by OnFileSave to build
        /// the full .dam path.
        /// </summary>
        private string methodDirectory;
        /// <summary>
        /// Save As offers only .dam files, because SaveXml accepts only an existing method.
        /// </summary>
        private string damFilter = "Data Acquisition Method files (*.dam)|*.dam";
        private string damMethodFilter = "Data Acquisition Method files (*.dam)|*.dam|Talrelor method files (*.method)|*.method|All files (*.*)|*.*";
        private string methodUntitled = "Untitled";
        /// <summary>
        /// Used twice: for the text that OnFilePrint prints, and for the clear-text XML that
        /// SaveMethod transforms before storing.
        /// </summary>
        private InstrumentSystemClient printer;
        private AnalystAccessObjectClass AAO;
        private string AAOHandle = string.Empty;
        /// <summary>
        /// These three values are passed, as maximum, minimum and default, to
        /// SetInjectionVolumeRange on each save.
        /// </summary>
        private const float injectionVolumeMax = 29999.9f;
        private const float injectionVolumeMin = 0f;
        private const float injectionVolumeDefault = 10f;

        // Methods
        public EditorForm2(AnalystAccessObjectClass aao, string aaoHandle)
        {
            // The calls below run in order, editor control before printer client and the timer
            // last. Any exception is passed on, so no form opens without its editor or printer.
            InitializeComponent();
            try
            {
                AAO = aao;
                AAOHandle = aaoHandle;
                this.baseCaption = this.Text;
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PE Sciex\Analyst\Companion Software\{3305D9CB-DC54-4f36-84FC-045B4679258A}");
                if (key != null)
                {
                    key.Close();
                }

                Utilities.DemandLoad();
                string opts = "<Options>" +
                "<RunTimeInMethod>true</RunTimeInMethod>" +
                "<HideAdditionalDataTabs>true</HideAdditionalDataTabs>" +
                "</Options>";
                this.axInstrumentEditorControlEditMgr1.Initialize(opts);
                this.printer = new InstrumentSystemClient();
                opts = "<Options>" +
                    "<RunTimeInMethod>true</RunTimeInMethod>" +
                    "<HideAdditionalDataTabs>true</HideAdditionalDataTabs>" +
                    "</Options>";

                printer.Initialize(opts);
                this.timer1.Start();
            }
            catch (System.Exception x)
            {
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The control is set up between BeginInit and EndInit so that its OcxState from the
        /// resources is applied before it is created.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorForm2));
            this.axInstrumentEditorControlEditMgr1 = new AxInstrumentEditorControlEDITMGRLib.AxInstrumentEditorControlEditMgr();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new MenuStrip();
            this.toolStripMenuItem1 = new ToolStripMenuItem();
            this.newMethodToolStripMenuItem = new ToolStripMenuItem();
            this.openMethodToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.saveMethodToolStripMenuItem = new ToolStripMenuItem();
            this.saveMethodAsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.printToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.axInstrumentEditorControlEditMgr1.BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // axInstrumentEditorControlEditMgr1
            // 
            this.axInstrumentEditorControlEditMgr1.Dock = DockStyle.Left;
            this.axInstrumentEditorControlEditMgr1.Enabled = true;
            this.axInstrumentEditorControlEditMgr1.Location = new Point(0, 24);
            this.axInstrumentEditorControlEditMgr1.Name = "axInstrumentEditorControlEditMgr1";
            this.axInstrumentEditorControlEditMgr1.OcxState = (AxHost.State)resources.GetObject("axInstrumentEditorControlEditMgr1.OcxState");
            this.axInstrumentEditorControlEditMgr1.Size = new Size(665, 538);
            this.axInstrumentEditorControlEditMgr1.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItem1});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(609, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
                this.newMethodToolStripMenuItem,
                this.openMethodToolStripMenuItem,
                this.toolStripSeparator1,
                this.saveMethodToolStripMenuItem,
                this.saveMethodAsToolStripMenuItem,
                this.toolStripSeparator2,
                this.printToolStripMenuItem,
                this.toolStripSeparator3,
                this.exitToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(35, 20);
            this.toolStripMenuItem1.Text = "File";
            // 
            // newMethodToolStripMenuItem
            // 
            this.newMethodToolStripMenuItem.Name = "newMethodToolStripMenuItem";
            this.newMethodToolStripMenuItem.Size = new Size(151, 22);
            this.newMethodToolStripMenuItem.Text = "New method";
            this.newMethodToolStripMenuItem.Click += new EventHandler(this.OnFileNew);
            // 
            // openMethodToolStripMenuItem
            // 
            this.openMethodToolStripMenuItem.Name = "openMethodToolStripMenuItem";
            this.openMethodToolStripMenuItem.Size = new Size(151, 22);
            this.openMethodToolStripMenuItem.Text = "Open method";
            this.openMethodToolStripMenuItem.Click += new EventHandler(this.OnFileOpen);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(148, 6);
            // 
            // saveMethodToolStripMenuItem
            // 
            this.saveMethodToolStripMenuItem.Name = "saveMethodToolStripMenuItem";
            this.saveMethodToolStripMenuItem.Size = new Size(151, 22);
            this.saveMethodToolStripMenuItem.Text = "Save method";
            this.saveMethodToolStripMenuItem.Click += new EventHandler(this.OnFileSave);
            // 
            // saveMethodAsToolStripMenuItem
            // 
            this.saveMethodAsToolStripMenuItem.Name = "saveMethodAsToolStripMenuItem";
            this.saveMethodAsToolStripMenuItem.Size = new Size(151, 22);
            this.saveMethodAsToolStripMenuItem.Text = "Save method as";
            this.saveMethodAsToolStripMenuItem.Click += new EventHandler(this.OnFileSaveAs);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(148, 6);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new Size(151, 22);
            this.printToolStripMenuItem.Text = "Print";
            this.printToolStripMenuItem.Click += new EventHandler(this.OnFilePrint);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(148, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(151, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // EditorForm2
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new Size(609, 562);
            this.Controls.Add(this.axInstrumentEditorControlEditMgr1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "EditorForm2";
            this.Text = "Talrelor Method Editor";
            this.Load += new EventHandler(this.EditorForm_Load);
            this.axInstrumentEditorControlEditMgr1.EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region -- Standard AAO-specific routines --

        private void EditorForm_Load(object sender, System.EventArgs e)
        {
            // The editor is shown when the form loads, and the title starts as an untitled method.
            axInstrumentEditorControlEditMgr1.Show(null);
            axInstrumentEditorControlEditMgr1.Focus();
            SetFormCaption(methodUntitled);
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // The check on currentFile keeps the asterisk from being added again on each 500 ms
            // tick, so "Run1" becomes "Run1*" once.
            if ((axInstrumentEditorControlEditMgr1.Modified) && (currentFile.IndexOf("*") == -1))
            {
                SetFormCaption(currentFile + "*");
            }
        }

    private void EditorForm_Deactivate( Object sender, System.EventArgs e )
    {
        timer1.Stop();

        if (axInstrumentEditorControlEditMgr1.Modified)
        {
                if (DallenorMessageBox.Show("Do you want to save the changes?", "Save Changes", MessageBoxButtons.YesNo, DallenorMessageBox.MessageType.Question) == DialogResult.Yes)
                {
                    // Save is called with null sender and args, which it does not read.
                    OnFileSave(null, null);
                }
        }
    }

        public void OnFileNew(object sender, EventArgs e)
        {
            this.axInstrumentEditorControlEditMgr1.NewMethod();
            // The caption is reset so that the next Save goes through Save As.
            this.SetFormCaption(methodUntitled);
        }

        /// <summary>
        /// A .dam file is loaded from the project by its bare file name. Any other file is read as
        /// raw editor XML into an untitled method. Empty or failed content starts a new method.
        /// </summary>
        public void OnFileOpen(object sender, EventArgs e)
        {
            string xml = string.Empty;

            OpenFileDialog dlgOpen = new OpenFileDialog();
            dlgOpen.InitialDirectory = GetAnalystProject();
            dlgOpen.Filter = damMethodFilter;
            if (dlgOpen.ShowDialog() == DialogResult.OK)
            {
                // The extension is taken after the last dot. With no dot, LastIndexOf gives -1 and
                // the whole name is compared, so such a file goes down the raw-XML branch.
                string extension = dlgOpen.FileName.Substring(dlgOpen.FileName.LastIndexOf(".") + 1);
                if (extension.Equals("dam", StringComparison.OrdinalIgnoreCase))
                {
                    string fileName = Path.GetFileName(dlgOpen.FileName);
                    string methodName = fileName.Substring(0, fileName.LastIndexOf("."));
                    SetFormCaption(methodName);

                    // Only the bare name is passed, so AAO loads the method of that name from its
                    // current project, which GetAnalystProject set when the dialog opened.
                    xml = OpenMethod(fileName);
                }
                else
                {
                    // A non-.dam file is read as editor XML as is, and the caption stays untitled,
                    // so saving goes through Save As.
                    xml = System.IO.File.ReadAllText(dlgOpen.FileName);
                    SetFormCaption(methodUntitled);
                }

                if (string.IsNullOrEmpty(xml))
                {
                    this.axInstrumentEditorControlEditMgr1.NewMethod();
                }
                else
                {
                    this.axInstrumentEditorControlEditMgr1.Method = xml;
                }
            }
        }

        public void OnFileSave(object sender, EventArgs e)
        {
            // StartsWith also matches "Untitled*", the caption once the timer has marked it
            // changed.
            if (currentFile.StartsWith(methodUntitled))
            {
                OnFileSaveAs(null, null);
            }
            else
            {
                // The asterisk in this path is removed by SaveXml. For example, caption "Run1*"
                // gives "dir\Run1**.dam", which becomes "dir\Run1.dam".
                SaveXml(methodDirectory + @"\" + currentFile + "*.dam");
            }
        }

        public void OnFileSaveAs(object sender, EventArgs e)
        {
            SaveFileDialog dlgSave = new SaveFileDialog();
            dlgSave.InitialDirectory = GetAnalystProject();
            dlgSave.Filter = damFilter;
            // No overwrite prompt is shown, because SaveXml saves only into a file that already
            // exists.
            dlgSave.OverwritePrompt = false;

            if (dlgSave.ShowDialog() == DialogResult.OK)
            {
                SaveXml(dlgSave.FileName);
            }
        }

        /// <summary>
        /// The file must already exist. SaveMethod gets the name with its extension, and once it has
        /// saved, the caption gets the name without it.
        /// </summary>
        public void SaveXml(string fileName)
        {
            // Strips every asterisk, both the changed-marker from the caption and the one joined
            // in by OnFileSave.
            if (fileName.Contains("*"))
            {
                fileName = fileName.Replace("*", "");
            }

            if (File.Exists(fileName))
            {
                string name = Path.GetFileName(fileName);
                // Both callers pass a name ending in ".dam", so the dot is found. For example,
                // "Run1.dam" gives "Run1".
                name = name.Substring( 0, name.LastIndexOf("."));

                // If the save fails, the caption keeps its old name and any asterisk.
                if (SaveMethod(Path.GetFileName(fileName)))
                {
                    SetFormCaption(name);
                }
            }
            else
            {
                MessageBox.Show("Please select an existing Data Acquisition Method");
            }
        }

        private void SetFormCaption(string caption)
        {
            // Title and currentFile are always changed together, so the title shows the name that
            // the save and timer logic use.
            this.currentFile = caption;
            this.Text = baseCaption + " - " + caption;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (axInstrumentEditorControlEditMgr1.Modified)
            {
                // With Yes, the save may open Save As, which can be cancelled. The application
                // still exits after it.
                if (DallenorMessageBox.Show("Do you want to save the changes?", "Save Changes", MessageBoxButtons.YesNo, DallenorMessageBox.MessageType.Question) == DialogResult.Yes)
                {
                    OnFileSave(null, null);
                }
            }
            Application.Exit();
        }

        
        public void OnFilePrint(object sender, EventArgs e)
        {
            string ext = ".method";

            // Create a document     
            DallenorPrintDocument printDocument = new DallenorPrintDocument(currentFile + ext);

            // Get the print string
            string printMethodString = printer.PrintMethod(this.axInstrumentEditorControlEditMgr1.Method, PrintFormat.OPF_TEXT);

            printDocument.AddText(printMethodString);

            // Show print dialog 
            PrintDialog printDialog = new PrintDialog();
            printDialog.Document = printDocument;
            DialogResult result = printDialog.ShowDialog();

            // if Ok
            if (result == DialogResult.OK)
            {
                // Set printer settings
                printDocument.PrinterSettings = printDialog.PrinterSettings;

                // Print document
                printDocument.Print();
            }
        }

        /// <summary>
        /// Writes two payloads into the method's vendor binding. MethodData holds the clear text
        /// made by the stylesheet, and HiddenMethodData holds the raw editor XML that OpenMethod
        /// reads back. Any failure is shown, nothing is saved, and false is returned.
        /// </summary>
        private bool SaveMethod(string fileName)
        {
            try
            {
                // Called for its side effect: AAO is set to the current project before the method
                // is loaded by bare name.
                GetAnalystProject();
                string xml = this.axInstrumentEditorControlEditMgr1.Method;

                // Transform the editor's XML into XML for the method
                string viewXml = printer.PrintMethod(xml, PrintFormat.OPF_CLEARTEXT);

                string clearText = TransformXml(viewXml);
                Encoding ascii = Encoding.ASCII;
                Encoding unicode = Encoding.Unicode;
                byte[] unicodeBytes = unicode.GetBytes(clearText);
                // Converting to ASCII turns any character outside ASCII into "?", so MethodData
                // holds single bytes.
                byte[] asciiBytes = Encoding.Convert(unicode, ascii, unicodeBytes);
                // The method is loaded by name from the AAO project, changed in memory, and
                // written back by SaveAnalystMethod below.
                AcqMethodSvrLib.AcqMethod method = AAO.LoadAnalystMethod(AAOHandle, fileName) as AcqMethodSvrLib.AcqMethod;

                VendorAppMethodSvr.VendorAppMethod appMethodBinding = AAO.FindSWAppMethodObject(AAOHandle, method, DallenorMethodEditor.driverGUID) as VendorAppMethodSvr.VendorAppMethod;
                appMethodBinding.MethodData = asciiBytes;

                unicodeBytes = unicode.GetBytes(xml);
                // The editor XML is stored in ASCII the same way, which matches the ASCII decoding
                // in OpenMethod.
                byte[] hiddenBytes = Encoding.Convert(unicode, ascii, unicodeBytes);
                appMethodBinding.HiddenMethodData = hiddenBytes;
                appMethodBinding.SetInjectionVolumeRange(injectionVolumeMax, injectionVolumeMin, injectionVolumeDefault);

                AAO.SaveAnalystMethod(AAOHandle, fileName, method);
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("The method could not be saved: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns an empty string on any failure, and OnFileOpen treats that as a new method, which
        /// the failure leaves untitled.
        /// </summary>
        private string OpenMethod(string fileName)
        {
            string xml = string.Empty;
            try
            {
                AcqMethodSvrLib.AcqMethod method = AAO.LoadAnalystMethod(AAOHandle, fileName) as AcqMethodSvrLib.AcqMethod;

                VendorAppMethodSvr.VendorAppMethod appMethodBinding = AAO.FindSWAppMethodObject(AAOHandle, method, DallenorMethodEditor.driverGUID) as VendorAppMethodSvr.VendorAppMethod;

                byte[] hiddenData = (byte[])(appMethodBinding).HiddenMethodData;
                // Bytes are read back as ASCII, as SaveMethod wrote them.
                xml = Encoding.ASCII.GetString(hiddenData);
            }
            catch (System.Exception x)
            {
                // The caption was already set to the method name by OnFileOpen, so it is reset
                // here.
                SetFormCaption(methodUntitled);
                MessageBox.Show("The method could not be opened: " + x.Message);
            }

            return xml;
        }

        private string GetAnalystProject()
        {
            string projectRoot = string.Empty;
            string project = AAO.GetAnalystProject(AAOHandle, out projectRoot);
            // For example, a project root of "Root" and a project "P1" give
            // "Root\P1\Acquisition Methods".
            string methodDir = string.Format(@"{0}\{1}\Acquisition Methods", projectRoot, project);
            // The project just read is set back on AAO, so later loads and saves by bare name
            // resolve in it.
            AAO.SetAAOProject(AAOHandle, projectRoot, project);
            methodDirectory = methodDir;
            return methodDir;
        }

        /// <summary>
        /// Transform the XML using the stylesheet in the HTML directory
        /// </summary>
        /// <param name="xml"></param>
        private string TransformXml(string xml)
        {
            string transformedXml = string.Empty;

            try
            {
                TextReader sr = new StringReader(xml);
                XmlTextReader reader = new XmlTextReader(sr);
                // With no resolver, the reader fetches no external DTDs or entities while parsing
                // the clear-text XML.
                reader.XmlResolver = null;
                System.Xml.XPath.XPathDocument document = new System.Xml.XPath.XPathDocument(reader);
                System.Xml.Xsl.XslCompiledTransform xslt = new System.Xml.Xsl.XslCompiledTransform();
                // The stylesheet is loaded from disk on each call, so a missing file throws, and
                // SaveMethod shows that error and saves nothing.
                xslt.Load(DallenorSettings.HTMLDirectory + @"\ACQ-AAO\FieldDefToAcqMethod.xslt");

                StringBuilder sb = new StringBuilder();
                TextWriter tw = new StringWriter(sb);
                // No XSLT arguments are passed, and the output is collected in the StringBuilder.
                xslt.Transform(document, null, tw);

                transformedXml = sb.ToString();
            }
            catch (System.Exception e)
            {
                throw;
            }
            return transformedXml;
        }
        #endregion
    }
}
