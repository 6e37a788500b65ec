/*
 * Groups the probe positions, encoders, inspection type and axis-to-encoder mappings of a scan.
 * Equality ignores list order: each list is sorted by its key on both sides, and the sorted
 * sequences are compared element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R6.Setup.Enums;

namespace BusinessSetupHistory.V1_0R6.Setup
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Sorted by connector identifier, then by IsReceiver with false first, so the entries
            // of one connector line up. OrderBy is stable, so entries with equal keys keep their
            // list order, and lists of different lengths never match.
            if (!ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver).SequenceEqual(other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver)))
            {
                return false;
            }

            // Encoders pair up by Identifier, so lists ordered [1, 2] and [2, 1] compare equal.
            if (!EncoderSetups.OrderBy(e => e.Identifier)
                .SequenceEqual(other.EncoderSetups.OrderBy(e => e.Identifier)))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // Mappings pair up by Axis before their encoder identifiers are compared.
            if (!InspectionEncoderSetups.OrderBy(i => i.Axis)
                .SequenceEqual(other.InspectionEncoderSetups.OrderBy(i => i.Axis)))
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
