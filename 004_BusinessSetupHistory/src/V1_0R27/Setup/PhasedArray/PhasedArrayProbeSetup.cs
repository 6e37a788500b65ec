/*
 * Describes a phased-array probe: its type, whether the wedge is integrated, separate pulser and
 * receiver transducer setups, an optional single or dual wedge, and its orientation. Equality
 * compares the enums and the flag with ==, then each nested setup through object.Equals, so a
 * field null on both sides matches and one null on only one side does not.
 */
using BusinessSetupHistory.V1_0R27.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R27.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        public PhasedArrayProbeType ProbeType;
        public bool IsIntegratedWedge;
        public PhasedArrayTransducerSetup Pulser;
        public PhasedArrayTransducerSetup Receiver;
        /// <summary>
        /// Wedge and DualWedge are both compared, so either may be null as long as the other
        /// instance has it null too.
        /// </summary>
        public PhasedArrayWedgeSetup Wedge;
        public PhasedArrayDualWedgeSetup DualWedge;
        public ProbeOrientation Orientation;

        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other == null)
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ProbeType == other.ProbeType
                   && IsIntegratedWedge == other.IsIntegratedWedge
                   && Equals(Pulser, other.Pulser)
                   && Equals(Receiver, other.Receiver)
                   && Equals(Wedge, other.Wedge)
                   && Equals(DualWedge, other.DualWedge)
                   && Orientation == other.Orientation;
        }

        public override bool Equals(object obj)
        {
            return (obj is PhasedArrayProbeSetup element) && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
