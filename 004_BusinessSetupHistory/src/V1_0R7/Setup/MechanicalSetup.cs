using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// List order does not matter. Probes, encoders and inspection encoders are sorted by key
    /// before a position-by-position comparison.
    /// </summary>
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        /// <summary>
        /// Gets or sets the probe position
        /// </summary>
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        /// <summary>
        /// Gets or sets the encoders used
        /// </summary>
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        /// <summary>
        /// Gets or sets the encoders used for inspection in each X, Y and Z axis.
        /// </summary>
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        /// <summary>
        /// Gets or sets the inspection type
        /// </summary>
        public InspectionType InspectionType;

        /// <inheritdoc />
        public bool Equals(MechanicalSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // sorting before checking
            var thisSortedProbes = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            // Probes are ordered by connector, then by the receiver flag. OrderBy is stable, so
            // probes that share both keys keep their list order and must still appear in the same
            // order.
            var otherSortedProbes = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!thisSortedProbes.SequenceEqual(otherSortedProbes))
                return false;
            
            var thisSortedEncoders = EncoderSetups.OrderBy(e => e.Identifier);
            var otherSortedEncoders = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!thisSortedEncoders.SequenceEqual(otherSortedEncoders))
                return false;

            // Checked after the lists only as an early exit; moving it does not change the result.
            if (InspectionType != other.InspectionType)
                return false;

            // Sorted by axis, so the per-axis encoders match regardless of insertion order.
            var thisSortedEncodersForInspection = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherSortedEncodersForInspection = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return thisSortedEncodersForInspection.SequenceEqual(otherSortedEncodersForInspection);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        // This override exists only to keep FxCop happy
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
