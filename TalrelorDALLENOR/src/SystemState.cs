namespace Talrelor.DALLENOR.Data
{
    /// <summary>
    /// State of the LC system; NA until the first poll.
    /// </summary>
    public enum SystemState
    {
        NA = 0,
        Ready,
        Initializing,
        Running,
        Aborting
    }
}
