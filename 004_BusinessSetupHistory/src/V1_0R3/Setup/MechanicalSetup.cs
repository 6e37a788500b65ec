/*
 * Groups probe positionings, encoders, the inspection type and axis-to-encoder assignments, and
 * compares two such setups without regard to list order. Each list is sorted by a key before an
 * element-by-element comparison, and the first difference returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public InspectionType InspectionType;
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        #region Overrides of Object

        public bool Equals(MechanicalSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Sorting by connector and then by receiver flag (false first) lets [connector 2,
            // connector 1] match [connector 1, connector 2]. OrderBy is stable, so entries with
            // equal keys keep their list order.
            var orderedProbesThis = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var orderedProbesOther = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!orderedProbesThis.SequenceEqual(orderedProbesOther))
                return false;

            var orderedEncoderSetupsThis = EncoderSetups.OrderBy(e => e.Identifier);
            var orderedEncoderSetupsOther = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!orderedEncoderSetupsThis.SequenceEqual(orderedEncoderSetupsOther))
                return false;

            if (InspectionType != other.InspectionType)
                return false;

            // Sorted by axis only, so two entries on the same axis keep their original order and
            // must appear in that order on both sides.
            var orderedInspectionEncoderSetupsThis = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var orderedInspectionEncoderSetupsOther = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            return orderedInspectionEncoderSetupsThis.SequenceEqual(orderedInspectionEncoderSetupsOther);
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
