using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R8.Setup.Enums;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// This class corresponds to a part of the inspection setup.
    /// It represents the information of mechanical setup.
    /// This describes all the necessary parameters to describe the positioning system in the Cartesian coordinate system.
    /// </summary>
    public class MechanicalSetup : System.IEquatable<MechanicalSetup>
    {
        /// <summary>
        /// Get/Set the probe positioning setups.
        /// </summary>
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        /// <summary>
        /// Get/Set the encoder setups.
        /// </summary>
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        /// <summary>
        /// Get the inspection encoder setups.
        /// </summary>
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        /// <summary>
        /// Get/Set the inspection type.
        /// </summary>
        public InspectionType InspectionType;

        /// <inheritdoc />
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

            // Probe positions are sorted by connector and then by receiver flag, so the order in
            // which the lists were built does not matter. OrderBy is stable, so entries that share
            // both keys are still compared in their original order.
            var sortedProbePosition =
                ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var otherSortedProbePosition =
                other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            if (!sortedProbePosition.SequenceEqual(otherSortedProbePosition))
            {
                return false;
            }

            // Encoders are likewise compared in identifier order. Entries with the same identifier
            // keep their list order.
            var sortedEncoderSetup = EncoderSetups.OrderBy(e => e.Identifier);
            var otherSortedEncoderSetup = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!sortedEncoderSetup.SequenceEqual(otherSortedEncoderSetup))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // Inspection encoders are sorted by axis only, so two entries on the same axis must
            // appear in the same order on both sides.
            var sortedInspectionEncoder = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherSortedInspectionEncoder = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            return sortedInspectionEncoder.SequenceEqual(otherSortedInspectionEncoder);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
