/*
 * Groups the probe positions, encoders, inspection encoders and inspection type of a mechanical
 * setup. Each list is sorted by its key on both sides before a pairwise SequenceEqual, so stored
 * order matters only among entries with the same key. A difference in length or in any element
 * makes the setups unequal.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R12.Setup
{
    public class MechanicalSetup: System.IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public Enums.InspectionType InspectionType;

        public bool Equals(MechanicalSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Sorting by ConnectorIdentifier and then IsReceiver lines up a transmitter and a
            // receiver on one connector. OrderBy is stable, so entries with the same key keep
            // their list order.
            var thisProbes = this.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var otherProbes = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!thisProbes.SequenceEqual(otherProbes))
            {
                return false;
            }

            var thisEncoders = this.EncoderSetups.OrderBy(e => e.Identifier);
            var otherEncoders = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!thisEncoders.SequenceEqual(otherEncoders))
            {
                return false;
            }

            if (this.InspectionType != other.InspectionType)
            {
                return false;
            }

            // Inspection encoders are keyed by Axis only, so two entries on one axis must appear
            // in the same order in both lists.
            var thisInspectionEncoders = this.InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherInspectionEncoders = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return thisInspectionEncoders.SequenceEqual(otherInspectionEncoders);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
