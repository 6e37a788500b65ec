/*
 * Groups the probe positions, encoders, inspection type and axis-to-encoder links of a setup, and
 * compares two of them without regard to list order. Each list is sorted on both sides by its key
 * before an element-by-element comparison. The method stops at the first part that differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R9.Setup.Enums;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        public InspectionType InspectionType;

        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Sorted by connector identifier, then by the receiver flag, so the same probes listed
            // in another order still match. Lists of different lengths never match.
            var arePositioningEqual = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier)
                                                            .ThenBy(p => p.IsReceiver)
                                                            .SequenceEqual(other.ProbePositioningSetups
                                                                                .OrderBy(p => p.ConnectorIdentifier)
                                                                                .ThenBy(p => p.IsReceiver));

            if (!arePositioningEqual)
                return false;

            // OrderBy is stable, so encoders that share an identifier keep their list order and
            // must appear in the same relative order on both sides.
            bool areEncodersEqual =
                EncoderSetups.OrderBy(e => e.Identifier).SequenceEqual(other.EncoderSetups.OrderBy(e => e.Identifier));

            if (!areEncodersEqual)
                return false;

            if (InspectionType != other.InspectionType)
                return false;

            return InspectionEncoderSetups.OrderBy(i => i.Axis)
                                          .SequenceEqual(other.InspectionEncoderSetups.OrderBy(i => i.Axis));
        }

        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
