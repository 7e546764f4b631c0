namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Startup settings of the SM that a remote object stores and restores for its console.
    /// </summary>
    class SMRemoteStartupSettings : CompatSMStartupSettings
    {
        public SMRemoteStartupSettings(string name, bool isAMT)
            : base(name)
        {
        }

        public SMRemoteStartupSettings(string name, bool isAMT, string xml)
            : base(name)
        {
            Set(xml);
        }
    }
}
