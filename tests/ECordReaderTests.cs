/*
 * Runs the eCord reader program on its own thread and checks what its top form shows and saves.
 * Each test either starts it with no arguments while an instrument Server is up, or with a port
 * number whose port file holds chip text. Start launches the program and returns once the source
 * label has text. Save drives the Save button and the file chooser, and Close shuts the form and
 * joins the program thread. OpenPort must run before the program or a RemoteECord reads, because
 * it writes the port file and sets ECORD_PORT_DIR.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Talrelor.DALLENOR;
using Xunit;

namespace Dallenor.Tests
{
    /// <summary>
    /// The eCord reader program, run as its Main runs: through the instrument server, or on a
    /// serial port whose file holds a chip for the native stand-in.
    /// </summary>
    public class ECordReaderTests
    {
        /// <summary>
        /// The three sections land in three form texts, and the tests check each one apart.
        /// Replace("12", "30") only touches the injection count, so "&lt;InjectionCount&gt;12"
        /// becomes "&lt;InjectionCount&gt;30".
        /// </summary>
        private const string Chip = "<ManufacturingData><SerialNumber>C7</SerialNumber><Chemistry>C18</Chemistry></ManufacturingData>"
            + "<SummaryData><InjectionCount>12</InjectionCount></SummaryData><SampleSetHistory><UserComment>tested</UserComment></SampleSetHistory>";
        /// <summary>
        /// All port files share one folder, and each test uses its own number (7, 8, 9 or 10) so
        /// one test's chip never changes another's.
        /// </summary>
        private static readonly string PortDirectory = Path.Combine(Path.GetTempPath(), "dallenor-tests-ports");

        /// <summary>
        /// Start sets this and Close joins it; xUnit makes a new instance for each test, so it
        /// holds one program.
        /// </summary>
        private Thread program;

        private SMDIECordTopForm Start(params string[] args)
        {
            program = Host.RunProgram(typeof(SMDIECordReader), args);
            SMDIECordTopForm form = Host.FindForm<SMDIECordTopForm>(20000);
            // The label stays empty until the form has read its source, so waiting for any text
            // keeps the caller from seeing a half-filled form.
            Assert.True(Host.WaitFor(() => Host.Text(form, "sourceLabel") != string.Empty, 10000));
            return form;
        }

        /// <summary>
        /// Presses Save and saves the file to a new path; its bytes.
        /// </summary>
        private static byte[] Save(Form form)
        {
            // The file is deleted first, so the File.Exists wait below can only succeed once this
            // save writes it.
            string path = Path.Combine(Path.GetTempPath(), "dallenor-tests-column.zip");
            File.Delete(path);
            // BeginInvoke is used so the click does not block this thread, which must answer the
            // file chooser through ChooseFile.
            form.BeginInvoke((Action)(() => ((Button)form.Controls["saveButton"]).PerformClick()));
            Host.ChooseFile(path);
            Assert.True(Host.WaitFor(() => File.Exists(path), 5000));
            return File.ReadAllBytes(path);
        }

        private void Close(Form form)
        {
            Host.OnUi(form, form.Close);
            // The program thread must end within ten seconds after its top form closes.
            Assert.True(program.Join(10000));
        }

        private static string OpenPort(int number, string chip)
        {
            Directory.CreateDirectory(PortDirectory);
            // The file is named COM plus the number; 7 gives COM7, matching the "Column on COM7"
            // label. The number string returned is the program's argument.
            File.WriteAllText(Path.Combine(PortDirectory, "COM" + number), chip);
            // The variable is process-wide, so the program thread and any RemoteECord made later
            // in this process all see it.
            Environment.SetEnvironmentVariable("ECORD_PORT_DIR", PortDirectory);
            return number.ToString();
        }

        [Fact]
        public void ThroughTheInstrumentTheColumnChipIsShownAndItsFileSaved()
        {
            // The server lives only inside this block, so the form is read, saved and closed
            // before Dispose.
            using (new Server("T150"))
            {
                SMDIECordTopForm form = Start();
                Assert.Equal("Column of ACQ-FTN#T150", Host.Text(form, "sourceLabel"));
                // These values come from the server's column, not from the Chip constant: serial
                // 01783612215532 and zero injections.
                Assert.Contains("<SerialNumber>01783612215532</SerialNumber>", Host.Text(form, "manufacturingText"));
                Assert.Contains("<InjectionCount>0</InjectionCount>", Host.Text(form, "summaryText"));
                Assert.Contains("<SampleSetHistory>", Host.Text(form, "historyText"));
                string zip = Encoding.ASCII.GetString(Save(form));
                Assert.StartsWith("PK\u0003\u0004", zip);
                Assert.Contains("ManufacturingData.xml<ManufacturingData><SerialNumber>01783612215532</SerialNumber>", zip);
                Close(form);
            }
        }

        [Fact]
        public void OnASerialPortTheChipThereIsShownAndItsFileSaved()
        {
            SMDIECordTopForm form = Start(OpenPort(7, Chip));
            Assert.Equal("Column on COM7", Host.Text(form, "sourceLabel"));
            Assert.Contains("<SerialNumber>C7</SerialNumber>", Host.Text(form, "manufacturingText"));
            Assert.Contains("<InjectionCount>12</InjectionCount>", Host.Text(form, "summaryText"));
            Assert.Contains("<UserComment>tested</UserComment>", Host.Text(form, "historyText"));
            string zip = Encoding.ASCII.GetString(Save(form));
            Assert.StartsWith("PK\u0003\u0004", zip);
            Assert.Contains("ManufacturingData.xml<ManufacturingData><SerialNumber>C7</SerialNumber>", zip);
            Close(form);
        }

        [Fact]
        public void SummaryAndHistoryReadFirstComeFromTheReadersOwnPort()
        {
            // Two readers on two ports with different chips. The second one's summary and history
            // must read 30 and "new", so each reader uses its own port rather than a shared
            // result.
            RemoteECord first = new RemoteECord("COM" + OpenPort(9, Chip));
            RemoteECord second = new RemoteECord("COM" + OpenPort(10, Chip.Replace("12", "30").Replace("tested", "new")));
            Assert.Contains("<SerialNumber>C7</SerialNumber>", first.SmartColumnManufacturingData);
            Assert.Contains("<InjectionCount>30</InjectionCount>", second.SmartColumnSummaryData);
            Assert.Contains("<UserComment>new</UserComment>", second.SmartColumnSampleSetAndCommentData);
        }

        [Fact]
        public void APortWithNoChipShowsNothingAndSaysThatThereIsNoFile()
        {
            // The file is deleted so the temp folder holds no columnServer.zip when Save is
            // pressed below.
            File.Delete(Path.Combine(Path.GetTempPath(), "columnServer.zip"));
            // An empty chip means the port file exists but holds nothing.
            SMDIECordTopForm form = Start(OpenPort(8, string.Empty));
            // The three texts are joined so one assertion proves all of them are empty.
            Assert.Equal(string.Empty, Host.Text(form, "manufacturingText") + Host.Text(form, "summaryText") + Host.Text(form, "historyText"));
            Host.Click(form, "saveButton");
            // With nothing to save, the source label names the missing file.
            Assert.Contains("columnServer.zip", Host.Text(form, "sourceLabel"));
            Close(form);
        }
    }
}
