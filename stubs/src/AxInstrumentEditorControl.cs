// Stand-in for the instrument's method editor ActiveX control (AxInstrumentEditorControlEDITMGRLib):
// a plain UserControl that edits the method XML as text. New methods start from a template with
// the run time and the detector channels that the LC system reads.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AxInstrumentEditorControlEDITMGRLib
{
    public class AxInstrumentEditorControlEditMgr : UserControl, ISupportInitialize
    {
        private const string NewMethodXml =
            "<Method>\r\n" +
            "  <RunTime>1.0</RunTime>\r\n" +
            "  <Channels>\r\n" +
            "    <Channel Name=\"TUV 254nm\" Type=\"2D\" Rate=\"10\" Wavelength=\"254\" />\r\n" +
            "    <Channel Name=\"PDA 200-260nm\" Type=\"3D\" Rate=\"2\" ZStart=\"200\" ZEnd=\"260\" ZStep=\"1.2\" />\r\n" +
            "  </Channels>\r\n" +
            "</Method>\r\n";

        private readonly TextBox methodText = new TextBox();
        private bool modified;

        public AxInstrumentEditorControlEditMgr()
        {
            methodText.Name = "methodText";
            methodText.Multiline = true;
            methodText.ScrollBars = ScrollBars.Both;
            methodText.WordWrap = false;
            methodText.AcceptsTab = true;
            methodText.Font = new Font(FontFamily.GenericMonospace, 10);
            methodText.Dock = DockStyle.Fill;
            methodText.TextChanged += delegate { modified = true; };
            Controls.Add(methodText);
            NewMethod();
        }

        /// <summary>
        /// The control's saved state of the designer; this control has none.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>
        /// True once the method was edited since it was loaded or made new.
        /// </summary>
        public bool Modified
        {
            get { return modified; }
        }

        public string Method
        {
            get { return methodText.Text; }
            set
            {
                methodText.Text = value;
                modified = false;
            }
        }

        /// <summary>
        /// Takes the editor's options; the text editor needs none.
        /// </summary>
        public void Initialize(string optionsXml)
        {
        }

        public void NewMethod()
        {
            Method = NewMethodXml;
        }

        /// <summary>
        /// Shows the editor; the argument is unused.
        /// </summary>
        public void Show(object arg)
        {
            Visible = true;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
