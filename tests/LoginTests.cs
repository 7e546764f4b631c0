/*
 * Runs the login program's entry point on its own thread against the service started in this
 * process. It checks that the program logs on, reports errors, or ends without a form. StartLogin
 * returns the form once it appears. EndsWithoutForm requires both that the program ends and that
 * no login form is left open. Each test starts the service first. Several then log the user on
 * through AddCred and a LOGON command, so the program meets a user who is already logged on.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DallenorAAOLogin;
using Talrelor.DALLENOR;
using Xunit;

namespace Dallenor.Tests
{
    /// <summary>
    /// The login program, run as its Main runs, against the service in this process.
    /// </summary>
    public class LoginTests
    {
        private static LogonForm2 StartLogin(out Thread program, params string[] args)
        {
            // The thread goes back through the out parameter so the test can join it once the form
            // is gone.
            program = Host.RunProgram(typeof(LogonForm2), args);
            return Host.FindForm<LogonForm2>(30000);
        }

        private static bool EndsWithoutForm(params string[] args)
        {
            Thread program = Host.RunProgram(typeof(LogonForm2), args);
            // A program still running after thirty seconds counts as a failure, even if no form is
            // open.
            bool ended = program.Join(30000);
            return ended && Host.OpenForms().OfType<LogonForm2>().Count() == 0;
        }

        [Fact]
        public void RightPasswordLogsTheUserOnAndClosesTheForm()
        {
            Host.StartService(2);
            Thread program;
            LogonForm2 form = StartLogin(out program);
            Assert.NotNull(form);

            // A right password makes the program end by itself. The service then reports logged on
            // and holds that password for this Windows user.
            Host.Logon(form, Host.Password);

            Assert.True(program.Join(30000));
            Assert.True(AAORegManager.LoggedOn);
            Assert.Equal(Host.Password, AAORegManager.GetPass(Environment.UserDomainName, Environment.UserName));
            // Run again while logged on, the program must end without showing a form.
            Assert.True(EndsWithoutForm());
        }

        [Fact]
        public void WrongPasswordShowsTheServiceErrorAndStaysOpen()
        {
            Host.StartService(2);
            Thread program;
            LogonForm2 form = StartLogin(out program);

            Host.Logon(form, "wrong");
            // The error label stays empty until the service answers, so it is polled.
            Assert.True(Host.WaitFor(() => form.Controls["lbl_error"].Text != string.Empty, 30000));

            Assert.Equal(AAORegManager.ErrorText, form.Controls["lbl_error"].Text);
            // Join returning false after half a second shows the program is still running.
            Assert.False(program.Join(500));
            Assert.False(AAORegManager.LoggedOn);
            Host.Click(form, "cancelButton");
            Assert.True(program.Join(10000));
            Assert.False(AAORegManager.LoggedOn);
        }

        [Fact]
        public void ForceDisplayShowsTheFormToALoggedOnUser()
        {
            Host.StartService(1);
            // The credentials are stored and LOGON is sent, so the user is logged on before the
            // program starts.
            AAORegManager.AddCred(Environment.UserDomainName, Environment.UserName, "any");
            Assert.True(AAOServiceControl.SendCommand(SvcCmd.LOGON, 10));
            Assert.True(AAORegManager.LoggedOn);

            Assert.True(EndsWithoutForm());

            Thread program;
            // /forcedisplay makes the form appear even though the user is logged on.
            LogonForm2 form = StartLogin(out program, "/forcedisplay");
            Assert.NotNull(form);
            Host.Click(form, "cancelButton");
            Assert.True(program.Join(10000));
        }

        [Fact]
        public void ClearCredentialsClearsTheStoredPassword()
        {
            Host.StartService(1);
            AAORegManager.AddCred(Environment.UserDomainName, Environment.UserName, "any");
            Assert.True(AAOServiceControl.SendCommand(SvcCmd.LOGON, 10));

            // The argument takes no slash; it clears the stored password and ends without a form.
            Assert.True(EndsWithoutForm("clearcredentials"));
            Assert.Null(AAORegManager.GetPass(Environment.UserDomainName, Environment.UserName));
        }

        [Fact]
        public void AnInstanceLockLeftByAnEndedCopyIsTakenOver()
        {
            Host.StartService(1);
            AAORegManager.AddCred(Environment.UserDomainName, Environment.UserName, "any");
            Assert.True(AAOServiceControl.SendCommand(SvcCmd.LOGON, 10));
            // The thread takes the named mutex and ends without releasing it, so the mutex is left
            // abandoned.
            Thread ended = new Thread(() => new Mutex(false, "LogonForm2").WaitOne());
            ended.Start();
            ended.Join();

            // The entry point is called directly on this thread, so it has finished before the
            // next line. The cleared password shows it got past the lock.
            typeof(LogonForm2).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "clearcredentials" } });
            Assert.Null(AAORegManager.GetPass(Environment.UserDomainName, Environment.UserName));
        }

        [Fact]
        public void ServiceNotRunningIsReported()
        {
            Host.StartService(2);
            // Started and then stopped, so the program finds the service not running.
            Host.StopService();
            Thread program = Host.RunProgram(typeof(LogonForm2));

            Form message = Host.FindMessageBox(30000);
            Assert.NotNull(message);
            string text = (string)message.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(message);
            Assert.Equal("Dallenor AAO Service is not running.", text);
            // Closing the message must end the program with no login form left.
            Host.OnUi(message, message.Close);

            Assert.True(program.Join(10000));
            Assert.Empty(Host.OpenForms().OfType<LogonForm2>());
        }
    }
}
