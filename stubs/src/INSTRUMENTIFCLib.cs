// Stand-in for the COM type library INSTRUMENTIFCLib: the generic interfaces that every
// instrument driver of the instrument server offers (identity, exclusive access, detailed
// status, configuration, bed layout). Only the members that the project calls are declared.
// The sample-manager device stand-in, DallenorFTNServerLib.SMServerClass, implements them.
namespace INSTRUMENTIFCLib
{
    /// <summary>
    /// Connection state of an instrument. Its name is what the status collator passes on as the
    /// ICS status text; "InstrStatus_NOTFOUND" means the instrument is offline.
    /// </summary>
    public enum _InstrStatus
    {
        InstrStatus_NOTFOUND,
        InstrStatus_INITIALIZING,
        InstrStatus_IDLE,
        InstrStatus_GETTINGREADY,
        InstrStatus_RUNNING,
        InstrStatus_ERROR
    }

    public interface IInstrument
    {
        /// <summary>
        /// Binds the driver to the instrument with this id ("type#serial"); n is -1 for the
        /// default.
        /// </summary>
        void Identify(string instrumentId, int n);

        /// <summary>
        /// Asks for exclusive access for the named client; granted is 1 when given, else 0.
        /// </summary>
        void RequestExclusive(string client, out sbyte granted);

        void ReleaseExclusive();

        /// <summary>
        /// The current status: connection state, 1 when exclusive access is held, and the status
        /// XML (one root element with one child element per value).
        /// </summary>
        void GetStatusDetail(out _InstrStatus status, out sbyte exclusive, out string statusXml);

        /// <summary>
        /// The configuration XML, packed: its ASCII bytes two to a UTF-16 char.
        /// </summary>
        void GetConfiguration(out string packedConfigXml);
    }

    public interface IInstrument2
    {
    }

    public interface IInstrument3
    {
    }

    public interface IDetector
    {
    }

    public interface IAutoSampler
    {
        void GetBedLayout(out string layoutXml);

        void SetBedLayout(string layoutXml);
    }

    public interface IConsoleSupport
    {
        /// <summary>
        /// The detailed configuration XML, packed as in IInstrument.GetConfiguration.
        /// </summary>
        void GetConfigurationDetail(out string packedConfigXml);
    }
}
