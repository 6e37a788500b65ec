/*
 * Groups probe placements, encoders, the inspection type and axis-to-encoder links, and compares
 * two groups without regard to the order of entries in each list. Each list is sorted by a key and
 * then compared element by element with SequenceEqual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R0.Setup.Enums;

namespace BusinessSetupHistory.V1_0R0.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public InspectionType InspectionType;
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // OrderBy is stable, so entries sharing a connector and receiver flag keep their list
            // order and must then line up the same way on both sides; false sorts before true.
            var orderedProbePositionings = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var otherOrderedProbePositionings = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!orderedProbePositionings.SequenceEqual(otherOrderedProbePositionings))
                return false;

            var orderedEncoders = EncoderSetups.OrderBy(e => e.Identifier);
            var otherOrderedEncoders = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!orderedEncoders.SequenceEqual(otherOrderedEncoders))
                return false;

            if (InspectionType != other.InspectionType)
                return false;

            // Sorted by Axis alone, so two links on one axis are compared in their list order.
            var sortedAxis = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherSortedAxis = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return sortedAxis.SequenceEqual(otherSortedAxis);
        }

        public override bool Equals(object other) => Equals(other as MechanicalSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
