/*
 * Groups probe positions, encoders and axis bindings with the inspection type. Equals ignores list
 * order: it sorts each pair of lists by the same key and then compares them element by element
 * through each item's Equals.
 */
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R14.Setup.Enums;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class MechanicalSetup:System.IEquatable<MechanicalSetup>
    {
        #region Fields

        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
        
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        
        public InspectionType InspectionType;
        #endregion

        #region IEquatable Implement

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

            // Sorts by connector, then by receiver flag with false first. A null list makes
            // OrderBy throw ArgumentNullException. OrderBy is stable, so two probes with the same
            // connector and flag keep their list order: [A, B] against [B, A] pairs A with B and
            // can fail.
            var orderedProbePositioningSetups = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var otherOrderedProbePositioningSetups = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            // The ordered sequences are lazy; the sorting actually runs inside SequenceEqual.
            if (!orderedProbePositioningSetups.SequenceEqual(otherOrderedProbePositioningSetups))
            {
                return false;
            }

            // Example: encoders listed by Identifier as [2, 1] and [1, 2] both sort to [1, 2] and
            // compare equal.
            var orderedEncoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
            var otherOrderedEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!orderedEncoderSetups.SequenceEqual(otherOrderedEncoderSetups))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            var orderedInspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherOrderedInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return orderedInspectionEncoderSetups.SequenceEqual(otherOrderedInspectionEncoderSetups);
        }

        #endregion

        #region Object Overrides
        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        /// <summary>
        /// Get the hash code of the object.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        #endregion
    }
}
