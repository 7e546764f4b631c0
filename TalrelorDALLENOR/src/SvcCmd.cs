namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Custom commands of the AAO service; service control codes lie from 128 to 255.
    /// </summary>
    public enum SvcCmd
    {
        SET_STATUS = 128,
        LOGON = 129,
        LOGOFF = 130,
        PromptForWindowsLogon = 131
    }
}
