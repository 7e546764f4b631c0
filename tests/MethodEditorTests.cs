/*
 * Drives the method editor program end to end: each test runs its Main on a separate thread
 * through Host, waits for the EditorForm2 or LogonFormIM it shows, and invokes menu handlers on
 * the form's thread. It then checks what reached the host's method files, the credential store or
 * a print file. Some state is static and shared by all tests: the test-side
 * AnalystAccessObjectClass, the cached sign-on handle and the method directory, so files seeded by
 * one test stay for later ones. The program is run many times in one process, so StartEditor
 * resets its private static sign-in fields before each run. Dispose closes forms a failed test
 * left open and joins the thread, so the next test starts without a stray window.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AAOLib;
using Talrelor.DALLENOR;
using Xunit;

namespace Dallenor.Tests
{
    /// <summary>
    /// The method editor program, run as its Main runs, over the host stand-in and its project.
    /// </summary>
    public class MethodEditorTests : IDisposable
    {
        /// <summary>
        /// The seed and expected method XML. Tests derive variants with Replace("0.15", ...), which
        /// acts on every occurrence; here 0.15 appears only as the run time.
        /// </summary>
        private const string Method = "<Method><RunTime>0.15</RunTime><Channels><Channel Name=\"TUV\" Type=\"2D\" Rate=\"10\" Wavelength=\"254\" /></Channels></Method>";
        /// <summary>
        /// Resolves to ProjectRoot/Tests/Acquisition Methods. SeedMethod and DamagedMethod create
        /// it on demand, and the file dialogs are answered with paths inside it.
        /// </summary>
        private static readonly string MethodDirectory = Path.Combine(Path.Combine(Host.ProjectRoot, "Tests"), "Acquisition Methods");
        /// <summary>
        /// A test-side client of the host, separate from the program's own AAO field. It is used
        /// only to seed methods and read back what the program saved.
        /// </summary>
        private static readonly AnalystAccessObjectClass host = new AnalystAccessObjectClass();
        /// <summary>
        /// Null until the first Handle call signs on; after that it is reused by every test in the
        /// process.
        /// </summary>
        private static string handle;

        /// <summary>
        /// The thread running the program's Main for the current test; Close, Dispose and some
        /// tests join it to prove the program has ended.
        /// </summary>
        private Thread program;

        public MethodEditorTests()
        {
            // The key the installation creates; the credential store is written beneath it.
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(DallenorSettings.REG_PATH).Close();
        }

        /// <summary>
        /// Starts the program as a new process would: with its sign-in state cleared.
        /// </summary>
        private EditorForm2 StartEditor(object securityMode, params string[] args)
        {
            // The mode is typed object so the sign-in-less test can pass a string such as
            // "unusable" through to Host.
            Host.SetSecurityMode(securityMode);
            // The registry manager is pointed at the current account, so IsLastUserCurrentUser and
            // the AddCred/GetPass calls in the tests all refer to the same user.
            AAORegManager.UserName = Environment.UserName;
            AAORegManager.Domain = Environment.UserDomainName;
            // The program keeps its handle and cancel flag in private static fields, and the type
            // stays loaded between tests. Without this reset, a previous run's sign-in or cancel
            // would carry into this one.
            typeof(DallenorMethodEditor).GetField("AAOHandle", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, string.Empty);
            typeof(DallenorMethodEditor).GetField("isCanceled", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            // Read before the program starts: Mono's registry invalidates one thread's key when
            // another thread of the process closes the same key.
            bool asksForPassword = securityMode.Equals(2) && !AAORegManager.IsLastUserCurrentUser;
            // When a password prompt is expected, null is returned and the caller looks for
            // LogonFormIM itself. Otherwise this waits up to 20 seconds for the editor window.
            program = Host.RunProgram(typeof(DallenorMethodEditor), args);
            return asksForPassword ? null : Host.FindForm<EditorForm2>(20000);
        }

        private void Close(EditorForm2 editor)
        {
            // The form is closed on its own thread; the join then asserts that Main returned
            // within 10 seconds of its last form closing.
            Host.OnUi(editor, editor.Close);
            Assert.True(program.Join(10000));
        }

        /// <summary>
        /// A handle of the host, as a signed-in client has.
        /// </summary>
        private static string Handle()
        {
            string userTypes;
            // Signs on only on the first call, with empty credentials in mode 0. As a side effect,
            // this first call sets the host's security mode to 0 until the next StartEditor
            // changes it.
            if (handle == null)
            {
                Host.SetSecurityMode(0);
                handle = host.Logon(string.Empty, string.Empty, string.Empty, string.Empty, DallenorMethodEditor.editorGUID, out userTypes);
            }
            return handle;
        }

        private static void SeedMethod(string name, string hiddenMethod)
        {
            Directory.CreateDirectory(MethodDirectory);
            // Every seeded file starts as a bare acquisition method. With a null hiddenMethod it
            // stays bare, as M2.dam does when it serves only as a Save As target.
            File.WriteAllText(Path.Combine(MethodDirectory, name), "<AcquisitionMethod />");
            if (hiddenMethod == null)
                return;
            // Otherwise the method is loaded through the host and the driver's HiddenMethodData is
            // set to the ASCII bytes of the given XML. The method is then saved back, so the
            // editor later opens exactly this text.
            object method = host.LoadAnalystMethod(Handle(), name);
            ((VendorAppMethodSvr.VendorAppMethod)host.FindSWAppMethodObject(Handle(), method, DallenorMethodEditor.driverGUID)).HiddenMethodData = Encoding.ASCII.GetBytes(hiddenMethod);
            host.SaveAnalystMethod(Handle(), name, method);
        }

        private static string Saved(string name, bool hidden)
        {
            VendorAppMethodSvr.VendorAppMethod vendor = (VendorAppMethodSvr.VendorAppMethod)host.FindSWAppMethodObject(Handle(), host.LoadAnalystMethod(Handle(), name), DallenorMethodEditor.driverGUID);
            // hidden selects HiddenMethodData, the XML the editor edits, or MethodData, the
            // readable text beginning "RunTime: ...". ASCII decoding shows any byte above 127 as
            // '?', which is what the micro sign check expects.
            return Encoding.ASCII.GetString((byte[])(hidden ? vendor.HiddenMethodData : vendor.MethodData));
        }

        private static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
        {
            // Depth-first, each control before its descendants. The print test needs this to reach
            // a checkbox nested inside the dialog's containers.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Ends the program a failed test left open.
        /// </summary>
        public void Dispose()
        {
            // Matches the editor, logon, dialog and message box forms a test may leave mid-way.
            // The join that follows has no assertion, so cleanup itself never fails a test.
            foreach (Form form in Host.OpenForms().Where(f => f is EditorForm2 || f is LogonFormIM || f.GetType().Name.EndsWith("DialogForm") || f.GetType().Name == "MessageBoxForm"))
                Host.OnUi(form, form.Close);
            if (program != null)
                program.Join(10000);
        }

        private static TextBox MethodText(EditorForm2 editor)
        {
            // The text box holding the method XML being edited; tests read it and write it to
            // simulate typing.
            return Host.Find<TextBox>(editor, "methodText");
        }

        /// <summary>
        /// Closes the message box the program shows; false when it shows none.
        /// </summary>
        private static bool CloseMessage()
        {
            // Waits up to 10 seconds for a message box to appear.
            Form message = Host.FindMessageBox(10000);
            if (message == null)
                return false;
            Host.OnUi(message, message.Close);
            return true;
        }

        /// <summary>
        /// A method file of the project that the host cannot read.
        /// </summary>
        private static string DamagedMethod()
        {
            Directory.CreateDirectory(MethodDirectory);
            string file = Path.Combine(MethodDirectory, "Damaged.dam");
            // The empty content is what the host cannot read. The same path is overwritten by
            // every caller, whether it is used to open or to save.
            File.WriteAllText(file, string.Empty);
            return file;
        }

        [Fact]
        public void EditorOpensAfterSignInInEachSecurityMode()
        {
            // Modes 0 and 1 open straight to the editor. Mode 2 follows once this user's
            // credentials are stored, and the empty LogonFormIM check confirms it skipped the
            // prompt.
            foreach (int mode in new[] { 0, 1 })
                Close(StartEditor(mode));

            AAORegManager.AddCred(Environment.UserDomainName, Environment.UserName, Host.Password);
            EditorForm2 editor = StartEditor(2);
            Assert.Empty(Host.OpenForms().OfType<LogonFormIM>());
            Close(editor);
        }

        [Fact]
        public void StrictModeAsksForThePasswordAgainUntilItIsRightAndCancelEnds()
        {
            // With no stored credentials, mode 2 shows the logon form. StartEditor therefore
            // returns null here, and the form is found separately.
            AAORegManager.ClearCredentials();
            StartEditor(2);
            LogonFormIM logon = Host.FindForm<LogonFormIM>(20000);
            // Reads the program's own host object by reflection, so the test can count the Logon
            // calls the program made.
            AnalystAccessObjectClass aao = (AnalystAccessObjectClass)typeof(DallenorMethodEditor).GetField("AAO", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Host.Logon(logon, "wrong");
            // One wrong password means exactly one Logon call; the same form must then be visible
            // again, and no editor may be open.
            Assert.True(Host.WaitFor(() => aao.Calls("Logon").Count == 1, 10000));
            Assert.True(Host.WaitFor(() => logon.Visible && logon.IsHandleCreated, 10000));
            Assert.Empty(Host.OpenForms().OfType<EditorForm2>());

            // The right password opens the editor. The second run then shows that Cancel on the
            // logon form ends Main without ever opening an editor.
            Host.Logon(logon, Host.Password);
            Close(Host.FindForm<EditorForm2>(20000));

            StartEditor(2);
            logon = Host.FindForm<LogonFormIM>(20000);
            Host.Click(logon, "cancelButton");
            Assert.True(program.Join(10000));
            Assert.Empty(Host.OpenForms().OfType<EditorForm2>());
        }

        [Fact]
        public void MethodsAreOpenedEditedAndSavedInTheHostsMethodFiles()
        {
            // M1 carries the Method XML as hidden data; M2 stays bare as the Save As target.
            SeedMethod("M1.dam", Method);
            SeedMethod("M2.dam", null);
            EditorForm2 editor = StartEditor(0);

            // BeginInvoke is needed because OnFileOpen shows a modal file dialog. A blocking call
            // would wait on the dialog that Host.ChooseFile has to answer from this thread.
            editor.BeginInvoke((Action)(() => editor.OnFileOpen(null, EventArgs.Empty)));
            Host.ChooseFile(Path.Combine(MethodDirectory, "M1.dam"));
            Assert.True(Host.WaitFor(() => MethodText(editor).Text == Method, 10000));

            // The edit must mark the caption dirty ("M1*"). The appended comment with a micro sign
            // checks that non-ASCII text survives saving, read back as '?'.
            Host.OnUi(editor, () => MethodText(editor).Text = Method.Replace("0.15", "0.35") + "<!-- 2 \u00b5L -->");
            Assert.True(Host.WaitFor(() => editor.Text.EndsWith("M1*"), 5000));
            Host.OnUi(editor, () => editor.OnFileSave(null, EventArgs.Empty));
            // A single save writes both forms: the hidden XML with the new run time, and the
            // readable MethodData starting "RunTime: 0.35".
            Assert.Contains("<RunTime>0.35</RunTime>", Saved("M1.dam", true));
            Assert.EndsWith("<!-- 2 ?L -->", Saved("M1.dam", true));
            Assert.StartsWith("RunTime: 0.35", Saved("M1.dam", false));

            editor.BeginInvoke((Action)(() => editor.OnFileSaveAs(null, EventArgs.Empty)));
            Host.ChooseFile(Path.Combine(MethodDirectory, "M2.dam"));
            // The file is read while the program may still be writing it.
            Assert.True(Host.WaitFor(() => { try { return Saved("M2.dam", true).Contains("<RunTime>0.35</RunTime>"); } catch (System.Xml.XmlException) { return false; } }, 10000));

            // New replaces the text with a fresh method that still has a RunTime element, and the
            // caption returns to Untitled.
            Host.OnUi(editor, () => editor.OnFileNew(null, EventArgs.Empty));
            Assert.Contains("<RunTime>", MethodText(editor).Text);
            Assert.EndsWith("Untitled", editor.Text);

            // Exit is taken as the last item of the first menu. Appending a space makes the method
            // dirty, so exit must ask first; answering No ends Main without saving.
            ToolStripMenuItem exit = (ToolStripMenuItem)editor.MainMenuStrip.Items.Cast<ToolStripMenuItem>().First().DropDownItems.Cast<ToolStripItem>().Last();
            Host.OnUi(editor, () => MethodText(editor).AppendText(" "));
            editor.BeginInvoke((Action)exit.PerformClick);
            Form question = Host.FindMessageBox(10000);
            Assert.NotNull(question);
            Host.OnUi(question, () => question.Controls.OfType<Button>().First(b => b.Text.Contains("No")).PerformClick());
            Assert.True(program.Join(10000));
        }

        [Fact]
        public void AMethodFileThatCannotBeReadOpensAsAnUntitledMethod()
        {
            // The empty .dam file produces an error message, and afterwards the editor holds an
            // untitled method.
            EditorForm2 editor = StartEditor(0);
            editor.BeginInvoke((Action)(() => editor.OnFileOpen(null, EventArgs.Empty)));
            Host.ChooseFile(DamagedMethod());
            Assert.True(CloseMessage());
            Assert.EndsWith("Untitled", editor.Text);
            Close(editor);
        }

        [Fact]
        public void AMethodReadFromAnotherFileIsUntitled()
        {
            SeedMethod("M4.dam", Method);
            // A file outside the method directory, with run time 0.25. Opening it after M4 must
            // load its text while dropping the M4 name from the caption.
            string other = Path.Combine(Host.ProjectRoot, "M4.method");
            File.WriteAllText(other, Method.Replace("0.15", "0.25"));
            EditorForm2 editor = StartEditor(0);

            editor.BeginInvoke((Action)(() => editor.OnFileOpen(null, EventArgs.Empty)));
            Host.ChooseFile(Path.Combine(MethodDirectory, "M4.dam"));
            Assert.True(Host.WaitFor(() => editor.Text.EndsWith("M4"), 10000));
            editor.BeginInvoke((Action)(() => editor.OnFileOpen(null, EventArgs.Empty)));
            Host.ChooseFile(other);
            Assert.True(Host.WaitFor(() => MethodText(editor).Text.Contains("0.25"), 10000));
            Assert.EndsWith("Untitled", editor.Text);
            Close(editor);
        }

        [Fact]
        public void PrintSendsThePrintedMethodToThePrinter()
        {
            // Needs at least one installed printer. The old print file is deleted so the wait
            // below can only be satisfied by this run's output.
            Assert.NotEmpty(PrinterSettings.InstalledPrinters.Cast<string>());
            string printFile = Path.Combine(Path.GetTempPath(), "dallenor-tests-print.ps");
            File.Delete(printFile);
            EditorForm2 editor = StartEditor(0);
            // The comment "word1 word2 ... word30" is added to the channel as an attribute, making
            // its printed line wider than the page so it has to wrap.
            string comment = string.Join(" ", Enumerable.Range(1, 30).Select(i => "word" + i));
            Host.OnUi(editor, () => MethodText(editor).Text = Method.Replace("/>", "Comment=\"" + comment + "\" />"));

            editor.BeginInvoke((Action)(() => editor.OnFilePrint(null, EventArgs.Empty)));
            Form form;
            Host.FindCommonDialog<PrintDialog>(out form);
            // Ticks the dialog's checkbox whose text starts with "Print to", then accepts. The
            // program then asks for a file name, which is answered with printFile.
            Host.OnUi(form, () => Controls(form).OfType<CheckBox>().First(c => c.Text.StartsWith("Print to")).Checked = true);
            form.BeginInvoke((Action)((Button)form.AcceptButton).PerformClick);
            Host.ChooseFile(printFile);
            Assert.True(Host.WaitFor(() => File.Exists(printFile) && new FileInfo(printFile).Length > 0, 20000));
            Close(editor);

            double right;
            // Returns the printed text and, through right, the rightmost extent of any printed
            // text. Whitespace is stripped from both sides of the comparison, because wrapping
            // inserts line breaks.
            string printed = Host.Printout(printFile, out right);
            Assert.Contains("RunTime: 0.15", printed);
            // The channel's line, longer than the page is wide, wraps within its margins (1 inch of
            // the 595-point page), its end included.
            Assert.Contains(("Channel: Name=TUV Type=2D Rate=10 Wavelength=254 Comment=" + comment).Replace(" ", string.Empty),
                string.Concat(printed.Where(c => !char.IsWhiteSpace(c))));
            // 595 - 72 + 2 = 525 points: the right margin edge plus 2 points of slack.
            Assert.True(right < 595 - 72 + 2, right.ToString());
        }

        [Fact]
        public void WithoutASignInTheHostRefusesToOpenOrSaveMethods()
        {
            SeedMethod("M3.dam", Method);
            // With "unusable" as the security mode, the program runs without a usable sign-in.
            EditorForm2 editor = StartEditor("unusable");

            // Opening must throw, and the exception surfaces through Host.OnUi. The save below
            // must instead show a message and leave M3.dam holding exactly the seeded Method.
            Assert.ThrowsAny<Exception>(() => Host.OnUi(editor, () => editor.OnFileOpen(null, EventArgs.Empty)));
            Host.OnUi(editor, () => MethodText(editor).Text = Method.Replace("0.15", "0.35"));
            // SaveXml is called directly with the M3 path, so no file dialog is involved.
            editor.BeginInvoke((Action)(() => editor.SaveXml(Path.Combine(MethodDirectory, "M3.dam"))));
            Assert.True(CloseMessage());
            Assert.Equal(Method, Saved("M3.dam", true));
            Close(editor);
        }

        [Fact]
        public void AFailedSaveIsShownAndKeepsTheCaption()
        {
            EditorForm2 editor = StartEditor(0);
            // Saving onto the unreadable file must fail with a message, and the caption must stay
            // Untitled rather than take the file's name.
            editor.BeginInvoke((Action)(() => editor.SaveXml(DamagedMethod())));
            Assert.True(CloseMessage());
            Assert.EndsWith("Untitled", editor.Text);
            Close(editor);
        }

        [Fact]
        public void ClearCredentialsClearsTheStoredPassword()
        {
            AAORegManager.AddCred(Environment.UserDomainName, Environment.UserName, Host.Password);
            // Passing "/clearcredentials" in mode 0 must leave no stored password for this user
            // once the program has exited.
            Close(StartEditor(0, "/clearcredentials"));
            Assert.Null(AAORegManager.GetPass(Environment.UserDomainName, Environment.UserName));
        }
    }
}
