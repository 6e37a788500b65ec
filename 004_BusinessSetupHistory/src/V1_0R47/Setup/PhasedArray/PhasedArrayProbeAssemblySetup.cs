/*
 * Ties a phased array probe to an assembly identifier, pulser and receiver element offsets, a
 * receiver flag, and pulser and receiver positioning. Two assemblies are equal only when all of
 * these match.
 */
using System;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R47.Setup.PhasedArray
{
    public class PhasedArrayProbeAssemblySetup : IEquatable<PhasedArrayProbeAssemblySetup>
    {
        #region Fields

        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public uint PulserElementOffset;
        public uint ReceiverElementOffset;
        public bool HasReceiver;
        public ProbePositioningSetup PulserPositioningSetup;
        public ProbePositioningSetup ReceiverPositioningSetup;

        #endregion

        #region Equatable

        public bool Equals(PhasedArrayProbeAssemblySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The unsigned scalars are checked first. Probe and both positioning setups then go
            // through the null-safe static Equals. The receiver offset and positioning are
            // compared even when HasReceiver is false.
            return Identifier == other.Identifier &&
                   PulserElementOffset == other.PulserElementOffset &&
                   ReceiverElementOffset == other.ReceiverElementOffset &&
                   Equals(Probe, other.Probe) &&
                   HasReceiver == other.HasReceiver &&
			       Equals(PulserPositioningSetup, other.PulserPositioningSetup) &&
			       Equals(ReceiverPositioningSetup, other.ReceiverPositioningSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayProbeAssemblySetup);
        }
        //When overriding Equals(), have to override GetHashCode()
		public override int GetHashCode()
        {
            // Constant for every instance, so it never disagrees with Equals.
            return 0;
        }
		#endregion
	 }
}
