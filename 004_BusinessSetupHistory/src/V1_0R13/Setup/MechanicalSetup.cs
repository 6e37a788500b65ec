/*
 * Groups the probe positions, encoder setups and inspection encoders of an inspection with its
 * inspection type. Two groups are compared as collections of entries rather than as ordered lists.
 * Each list is sorted by a key on both sides before SequenceEqual runs, and SequenceEqual then
 * uses each element type's own equality, so insertion order does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R13.Setup.Enums;

namespace BusinessSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Mechanical setup history
    /// </summary>
    [Serializable]
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public InspectionType InspectionType;

        /// <inheritdoc/>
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

            // Sorting by connector and then by IsReceiver (false before true) lines entries up by
            // connector. For example, [connector 2, connector 1] equals [1, 2] when the entries
            // match. OrderBy is stable, so entries with equal keys keep their list order and must
            // appear in the same relative order on both sides.
            var thisProbesPosition =
                this.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var otherProbesPosition =
                other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            if (!thisProbesPosition.SequenceEqual(otherProbesPosition))
            {
                return false;
            }

            var thisEncoders = this.EncoderSetups.OrderBy(e => e.Identifier);
            var otherEncoders = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!thisEncoders.SequenceEqual(otherEncoders))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // Axis alone is the key, so two entries with the same axis are compared in their
            // original order.
            var thisInspectionEncoders = this.InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherInspectionEncoders = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return thisInspectionEncoders.SequenceEqual(otherInspectionEncoders);
        }

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

}
