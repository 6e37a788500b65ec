/*
 * Describes a conventional probe as a pulser transducer, a wedge, a probe type and an
 * integrated-wedge flag. Equals compares the enum and the flag directly. It passes the transducer
 * and the wedge to their own Equals methods through object.Equals.
 */
using System;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup.Conventional
{
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;
        public ConventionalWedgeSetup Wedge;
        public ProbeType ProbeType;
        public bool IsIntegratedWedge;

        public bool Equals(ConventionalProbeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Pulser and Wedge may be null on either side; two nulls count as equal.
            return object.Equals(Pulser, other.Pulser) && object.Equals(Wedge, other.Wedge) && ProbeType == other.ProbeType && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        /// <summary>
        /// The as cast makes null or a different type return false. For a match, object.Equals from
        /// a parent setup arrives here and then reaches the typed overload.
        /// </summary>
        public override bool Equals(object other)
        {
            ConventionalProbeSetup probe;
            probe = other as ConventionalProbeSetup;
            return probe != null && Equals(probe);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
