/*
 * Groups the probe positioning, encoder and inspection encoder lists with the inspection type.
 * Equals ignores list order by sorting each pair of lists on the same keys before comparing them
 * item by item, and it returns at the first mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public InspectionType InspectionType;

        #region Equality and hashing

        public bool Equals(MechanicalSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Sorts by ConnectorIdentifier and then by IsReceiver, with false before true. OrderBy
            // is stable, so items with equal keys keep their list order and must still line up.
            var positionSetupsA = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var positionSetupsB = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!positionSetupsA.SequenceEqual(positionSetupsB))
                return false;
            
            // Example: encoders with identifiers [2, 1] match encoders [1, 2] that hold equal
            // settings, while lists of different counts fail.
            var encoderSetupsA = EncoderSetups.OrderBy(e => e.Identifier);
            var encoderSetupsB = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!encoderSetupsA.SequenceEqual(encoderSetupsB))
                return false;
            
            if (InspectionType != other.InspectionType)
                return false;

            // Sorted by Axis only, so two entries on the same axis must appear in the same
            // relative order in both lists.
            var inspectionEncoderSetupsA = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var inspectionEncoderSetupsB = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return inspectionEncoderSetupsA.SequenceEqual(inspectionEncoderSetupsB);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
