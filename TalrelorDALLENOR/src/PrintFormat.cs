namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Form of a printed method: text lines, or the clear text of the method file.
    /// </summary>
    public enum PrintFormat
    {
        OPF_TEXT = 0,
        OPF_CLEARTEXT = 1
    }
}
