/*
 * Groups probe positionings, encoders and axis-to-encoder links with the inspection type. Two
 * groups are compared without regard to list order: each list is sorted on its key fields, and the
 * sorted items are then compared one by one with each item's own Equals.
 */
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Mechanical setup.
    /// </summary>
    public class MechanicalSetup : System.IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public InspectionType InspectionType;

        public bool Equals(MechanicalSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Ties on ConnectorIdentifier are split by IsReceiver, with false before true. OrderBy
            // is stable, so items that share both keys keep their list order and must line up in
            // the same order on both sides.
            var thisProbePositionings = ProbePositioningSetups
                .OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver);

            var otherProbePositionings = other.ProbePositioningSetups
                .OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver);

            if (!thisProbePositionings.SequenceEqual(otherProbePositionings)) { return false; }

            var thisEncoders = EncoderSetups.OrderBy(e => e.Identifier);
            var otherEncoders = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!thisEncoders.SequenceEqual(otherEncoders)) { return false; }
            if (InspectionType != other.InspectionType) { return false; }

            // Sorting on Axis alone means that links with the same axis are compared in their
            // original order.
            var thisInspectionEncoders = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherInspectionEncoders = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return thisInspectionEncoders.SequenceEqual(otherInspectionEncoders);
        }

        public override bool Equals(object other) { return Equals(other as MechanicalSetup); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
