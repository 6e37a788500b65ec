/*
 * Describes the scan mechanics: the inspection type, the probe positions, the encoders, and the
 * axis-to-encoder links. Equals sorts each list by a key before comparing, so two setups that list
 * the same items in a different order are equal. Each item is compared by its own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public InspectionType InspectionType;
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Sorts by ConnectorIdentifier, then IsReceiver, with false before true. OrderBy is
            // stable, so items that share both keys keep their list order. Such duplicates listed
            // in a different order can make the setups compare unequal.
            var orderedProbePositioningSetups = ProbePositioningSetups
                .OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver);
            var orderedOtherProbePositioningSetups = other.ProbePositioningSetups
                .OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver);
            if (!orderedProbePositioningSetups.SequenceEqual(orderedOtherProbePositioningSetups))
            {
                return false;
            }

            // Encoders are sorted by Identifier only. The sort runs when SequenceEqual enumerates,
            // so a probe mismatch above skips it.
            var orderedEncoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
            var orderedOtherEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!orderedEncoderSetups.SequenceEqual(orderedOtherEncoderSetups))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // Axis links are sorted by Axis, so one link per axis makes the order of the list
            // irrelevant.
            var orderedInspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var orderedOtherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            if (!orderedInspectionEncoderSetups.SequenceEqual(orderedOtherInspectionEncoderSetups))
            {
                return false;
            }

            return true;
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
