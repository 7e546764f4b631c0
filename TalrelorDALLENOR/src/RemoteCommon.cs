using System;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Base of the instrument objects that the instrument server publishes to its clients.
    /// </summary>
    public abstract class RemoteCommon : MarshalByRefObject
    {
    }
}
