/*
 * Describes a conventional probe as a pulser transducer, a wedge, a configuration type and an
 * integrated-wedge flag. Equals compares all four, handing the transducer and the wedge to their
 * own Equals, and the object overload funnels into the typed one.
 */
using System;
using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup.Conventional
{
    //---------------------------------------------------------------------------------------
    // ConventionalProbeSetup
    /// <summary>
    /// Description of a conventional probe, with the transducer and wedge.
    /// </summary>
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        public ConventionalTransducerSetup Pulser;
        /// <summary>
        /// When both wedges are non-null and distinct, ConventionalWedgeSetup.Equals runs, and it
        /// calls Equals on this side's ModelName, Serie and Offset, so those must be set.
        /// </summary>
        public ConventionalWedgeSetup Wedge;
        /// <summary>
        /// Compared by enum value with ==, so only the stored number matters.
        /// </summary>
        public ProbeConfigurationType ProbeConfigurationType;
        public bool IsIntegratedWedge;
        //-----------------------------------------------------------------------------------
        public bool Equals(ConventionalProbeSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Pulser and Wedge may be null on either side; two nulls count as equal.
            return object.Equals(Pulser, other.Pulser)
                   && object.Equals(Wedge, other.Wedge)
                   && ProbeConfigurationType == other.ProbeConfigurationType
                   && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            // The as cast makes null or any other type compare unequal.
            return Equals(other as ConventionalProbeSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
