using System.Collections.Generic;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Collects the detailed status of the instruments of the system, one channel each.
    /// </summary>
    public class StatusCollator
    {
        private static readonly StatusCollator theCollator = new StatusCollator();
        private readonly Dictionary<string, ChannelBuffer> channels = new Dictionary<string, ChannelBuffer>();

        public static StatusCollator TheCollator
        {
            get { return theCollator; }
        }

        /// <summary>
        /// The status channel of the instrument, made on its first use.
        /// </summary>
        public ChannelBuffer AddInstrument(string instrumentId)
        {
            lock (channels)
            {
                ChannelBuffer channel;
                if (!channels.TryGetValue(instrumentId, out channel))
                {
                    channel = new ChannelBuffer();
                    channels.Add(instrumentId, channel);
                }
                return channel;
            }
        }
    }

    /// <summary>
    /// The status channel of one instrument.
    /// </summary>
    public class ChannelBuffer
    {
        public delegate void DetailedStatusEventHandler(string currentState, string statusDetail);

        public event DetailedStatusEventHandler DetailedStatusArrived;

        /// <summary>
        /// Hands a status of the instrument (its state name and status XML) to the subscribers.
        /// </summary>
        public void Post(string currentState, string statusDetail)
        {
            DetailedStatusEventHandler handler = DetailedStatusArrived;
            if (handler != null)
                handler(currentState, statusDetail);
        }
    }
}
