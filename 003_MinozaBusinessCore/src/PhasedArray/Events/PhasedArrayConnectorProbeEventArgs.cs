using System;

namespace Minoza.BusinessCore.PhasedArray.Events
{

    /// <summary>
    /// <para>Data about the probe connection event related to a connector.</para>
    /// </summary>
    public class PhasedArrayConnectorProbeEventArgs : EventArgs
    {
        /// <summary>
        /// Public field holding the probe involved in the connection event; it is set once by the
        /// constructor.
        /// </summary>
        public IPhasedArrayProbe Probe;

        public PhasedArrayConnectorProbeEventArgs(IPhasedArrayProbe probe)
        {
            Probe = probe;
        }
    }
}
