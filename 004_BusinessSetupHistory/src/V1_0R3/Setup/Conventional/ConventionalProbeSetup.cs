/*
 * Groups a conventional probe's transducer, wedge, probe type and integrated-wedge flag, and
 * compares probes by passing the transducer and wedge to their own comparisons, so a probe equals
 * another only when both nested parts match by value.
 */
using System;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Conventional
{
    public class ConventionalProbeSetup : IEquatable<ConventionalProbeSetup>
    {
        #region Methods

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
            return object.Equals(Pulser, other.Pulser) && object.Equals(Wedge, other.Wedge) && ProbeType == other.ProbeType
                && IsIntegratedWedge == other.IsIntegratedWedge;
        }

        public override bool Equals(object other)
        {
            // The type test makes null or any non-probe argument return false before the cast; a
            // derived instance still passes it and is compared on these four members.
            return other is ConventionalProbeSetup && this.Equals(other as ConventionalProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public ConventionalTransducerSetup Pulser;
        public ConventionalWedgeSetup Wedge;
        public ProbeType ProbeType;
        public bool IsIntegratedWedge;
    #endregion
    }
}
