/*
 * Describes a phased-array probe: its type, whether the wedge is integrated, pulser and receiver
 * transducers, a single wedge, a dual wedge and an orientation. Equality checks the enum and bool
 * fields exactly and hands each nested setup to its own Equals through object.Equals, so a nested
 * setup that is null on both sides still matches.
 */
using System;
using BusinessSetupHistory.V1_0R39.Setup.Enums;

namespace BusinessSetupHistory.V1_0R39.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        #region Public Methods
        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return (ProbeType == other.ProbeType)
                   && (IsIntegratedWedge == other.IsIntegratedWedge)
                   && (Equals(Pulser, other.Pulser))
                   && (Equals(Receiver, other.Receiver))
                   && (Equals(Wedge, other.Wedge))
                   && (Equals(DualWedge, other.DualWedge))
                   && (Orientation == other.Orientation);
        }

        public override bool Equals(Object obj)
        {
            PhasedArrayProbeSetup toCompare = obj as PhasedArrayProbeSetup;
            return toCompare != null && Equals(toCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Fields

        public PhasedArrayProbeType ProbeType;
        public bool IsIntegratedWedge;
        public PhasedArrayTransducerSetup Pulser;
        public PhasedArrayTransducerSetup Receiver;
        public PhasedArrayWedgeSetup Wedge;
        public PhasedArrayDualWedgeSetup DualWedge;
        public ProbeOrientation Orientation;

        #endregion
    }
}
