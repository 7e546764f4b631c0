/*
 * Checks the AAO service from a client's side: a started service responds and reports its logon
 * state, commands go through only while it runs, a logon-prompt command logs the registry's user
 * on with the stored password, and the credential store keeps one password per domain and user.
 * Each test first starts the service through Host.StartService. It then works through the static
 * state of AAORegManager, which every test shares.
 */
using System;
using Talrelor.DALLENOR;
using Xunit;

namespace Dallenor.Tests
{
    public class AAOServiceTests
    {
        [Fact]
        public void ServiceAnswersSetStatusWithItsLogonState()
        {
            Host.StartService(2);
            // LoggedOn is set true first, so the false read after GetIsResponding can only be the
            // logon state the service wrote back, with nobody logged on.
            AAORegManager.LoggedOn = true;

            Assert.True(AAOServiceControl.IsRunning);
            Assert.True(AAOServiceControl.GetIsResponding());
            Assert.False(AAORegManager.LoggedOn);
        }

        [Fact]
        public void CommandHandshakeNeedsTheService()
        {
            Host.StartService(2);
            Assert.True(AAOServiceControl.IsRunning);
            // The command succeeding and the keys reading synced show the handshake went through
            // the running service.
            Assert.True(AAOServiceControl.SendCommand(SvcCmd.SET_STATUS, 5));
            Assert.True(AAORegManager.CmdKeysSynced);

            // With the service stopped, the same command fails and CmdKeysSynced turns false, so
            // the flag follows each handshake rather than keeping the earlier result.
            Host.StopService();
            Assert.False(AAOServiceControl.IsRunning);
            Assert.False(AAOServiceControl.SendCommand(SvcCmd.SET_STATUS, 2));
            Assert.False(AAORegManager.CmdKeysSynced);
        }

        [Fact]
        public void PromptForWindowsLogonLogsTheRegistryUserOnWithTheStoredPassword()
        {
            Host.StartService(2);
            AAORegManager.Domain = Environment.UserDomainName;
            AAORegManager.UserName = Environment.UserName;

            // With a wrong stored password the command is still accepted, but the service records
            // the logon failure as an error and logs nobody on.
            AAORegManager.AddCred(Environment.UserDomainName, Environment.UserName, "wrong");
            Assert.True(AAOServiceControl.SendCommand(SvcCmd.PromptForWindowsLogon, 10));
            Assert.True(AAORegManager.IsError);
            Assert.Equal("Unable to logon.  Make sure username and password are correct.", AAORegManager.ErrorText);
            Assert.False(AAORegManager.LoggedOn);

            // Storing the right password replaces the wrong one for the same domain and user, and
            // the same command now logs on without error.
            AAORegManager.AddCred(Environment.UserDomainName, Environment.UserName, Host.Password);
            Assert.True(AAOServiceControl.SendCommand(SvcCmd.PromptForWindowsLogon, 10));
            Assert.False(AAORegManager.IsError);
            Assert.True(AAORegManager.LoggedOn);
            // The logged-on user appears in UsersLoggedOn under the key GetUserKey builds from
            // domain and user name.
            Assert.Contains(DallenorAAO.GetUserKey(Environment.UserDomainName, Environment.UserName), AAORegManager.UsersLoggedOn);
        }

        [Fact]
        public void CredentialStoreKeepsOnePasswordPerUser()
        {
            Host.StartService(2);
            AAORegManager.AddCred("DOMAIN", "user", "first");
            Assert.Equal("first", AAORegManager.GetPass("DOMAIN", "user"));
            // Lookup needs domain and user together: the same user name under another domain has
            // no password.
            Assert.Null(AAORegManager.GetPass("OTHER", "user"));

            AAORegManager.AddCred("DOMAIN", "user", "second");
            Assert.Equal("second", AAORegManager.GetPass("DOMAIN", "user"));

            // DelCred removes one entry and ClearCredentials removes all of them; either leaves
            // GetPass returning null.
            AAORegManager.DelCred("DOMAIN", "user");
            Assert.Null(AAORegManager.GetPass("DOMAIN", "user"));

            AAORegManager.AddCred("DOMAIN", "user", "third");
            AAORegManager.ClearCredentials();
            Assert.Null(AAORegManager.GetPass("DOMAIN", "user"));
        }
    }
}
