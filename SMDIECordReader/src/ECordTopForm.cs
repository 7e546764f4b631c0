/*
 * Reads a column's memory chip when the form loads and shows its manufacturing data, summary and
 * sample-set history as indented XML in read-only boxes. A positive port opens the chip directly
 * as a RemoteECord on that COM port. Otherwise the remote system is created, a subclass's
 * CreateRemoteInstrument fills iRemoteSM, and that sample manager is used as the column if it
 * implements IRemoteSmartColumn. OnLoad sets the column field once, and the save button reads the
 * manufacturing data file from that same field. Both handlers catch every failure, write it to the
 * trace log and show its message in the source label.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Talrelor.DALLENOR.Remote;

namespace Talrelor.DALLENOR.Diagnostics
{
    /// <summary>
    /// Shows what a column's memory chip holds (manufacturing data, summary, sample-set history
    /// and comment) and saves its manufacturing data file. The chip is read on serial port
    /// COMn, or with no port through the remote sample manager that CreateRemoteInstrument gets.
    /// </summary>
    public class ECordTopForm : Form
    {
        /// <summary>
        /// Filled only by an override of CreateRemoteInstrument, and read only on the no-port path
        /// of OnLoad.
        /// </summary>
        protected IRemoteSM iRemoteSM;

        private readonly int port;
        private IRemoteSmartColumn column;
        private Label sourceLabel;
        private TextBox manufacturingText;
        private TextBox summaryText;
        private TextBox historyText;
        private Button saveButton;

        /// <summary>
        /// Port 0 skips the serial port, so the chip is read through the instrument's sample
        /// manager.
        /// </summary>
        public ECordTopForm()
            : this(0)
        {
        }

        public ECordTopForm(int port)
        {
            this.port = port;
            Text = "eCord Reader";
            ClientSize = new Size(624, 560);
            sourceLabel = new Label { Name = "sourceLabel", Location = new Point(12, 9), Size = new Size(600, 20) };
            Controls.Add(sourceLabel);
            // Each caption sits at the given top and its box 20 pixels lower, so the summary
            // caption is at 190 and its box runs from 210 to 340.
            manufacturingText = AddBox("manufacturingText", "Manufacturing data", 35, 130);
            summaryText = AddBox("summaryText", "Summary", 190, 130);
            historyText = AddBox("historyText", "Sample-set history and comment", 345, 160);
            saveButton = new Button { Name = "saveButton", Text = "Save manufacturing data...", Location = new Point(12, 527), Size = new Size(200, 28) };
            saveButton.Click += saveButton_Click;
            Controls.Add(saveButton);
            ActiveControl = saveButton;
        }

        private TextBox AddBox(string name, string caption, int top, int height)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, top), Size = new Size(600, 18) });
            TextBox box = new TextBox { Name = name, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Location = new Point(12, top + 20), Size = new Size(600, height) };
            Controls.Add(box);
            return box;
        }

        /// <summary>
        /// Gets the remote sample manager of the instrument into iRemoteSM; the instrument's own
        /// top form does it.
        /// </summary>
        protected virtual void CreateRemoteInstrument()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                string source;
                // Zero or a negative number takes the instrument path.
                if (port > 0)
                {
                    column = new RemoteECord("COM" + port);
                    source = "Column on COM" + port;
                }
                else
                {
                    Globals.CreateRemoteSystem(null);
                    CreateRemoteInstrument();
                    column = iRemoteSM as IRemoteSmartColumn;
                    // A null iRemoteSM also leaves column null, so iRemoteSM.Name is read only
                    // when a sample manager was found.
                    source = column == null ? "No sample manager on the instrument server" : "Column of " + iRemoteSM.Name;
                }
                if (column != null)
                {
                    manufacturingText.Text = Indented(column.SmartColumnManufacturingData);
                    summaryText.Text = Indented(column.SmartColumnSummaryData);
                    historyText.Text = Indented(column.SmartColumnSampleSetAndCommentData);
                }
                // The source label is set only after all three reads succeed; a failed read leaves
                // the earlier boxes filled and the exception message shows instead.
                sourceLabel.Text = source;
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex, "ECordTopForm.OnLoad");
                sourceLabel.Text = ex.Message;
            }
        }

        /// <summary>
        /// XDocument.ToString re-serializes the parsed text with indentation; text that is not
        /// well-formed XML is returned unchanged.
        /// </summary>
        private static string Indented(string xml)
        {
            try
            {
                return XDocument.Parse(xml).ToString();
            }
            catch (XmlException)
            {
                return xml;
            }
        }

        /// <summary>
        /// Asks where to save the chip's manufacturing data file (a zip archive) and writes it.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // With no column the array is empty, so the user sees the same message as for a
                // chip without a file.
                byte[] file = column == null ? new byte[0] : column.ReadSmartColumnManufacturingDataFile();
                if (file.Length == 0)
                {
                    sourceLabel.Text = "The column has no manufacturing data file";
                    return;
                }
                // Cancelling the dialog writes nothing and leaves the label as it was.
                using (SaveFileDialog dialog = new SaveFileDialog { FileName = "ManufacturingData.zip", Filter = "Zip archives (*.zip)|*.zip" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        File.WriteAllBytes(dialog.FileName, file);
                        sourceLabel.Text = "Saved " + dialog.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                TraceLog.WriteException(ex, "ECordTopForm.Save");
                sourceLabel.Text = ex.Message;
            }
        }
    }
}
