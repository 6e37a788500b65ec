/*
 * Groups the probe positions, encoders and axis-to-encoder links of an inspection with its
 * inspection type. Equals ignores list order: each list is sorted by a key on both sides and then
 * compared element by element. The inspection type is checked between the encoder stage and the
 * axis-link stage.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R1.Setup.Enums;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public InspectionType InspectionType;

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

            // Sorting by connector and then by receiver flag means [connector 2, connector 1]
            // equals [connector 1, connector 2]. OrderBy is stable, so entries that share both
            // keys keep their list order and must still line up. Entries must not be null, since
            // the key selectors read their fields.
            var probePositioningSetups =
                ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var otherProbePositioningSetups =
                other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!probePositioningSetups.SequenceEqual(otherProbePositioningSetups))
            {
                return false;
            }
            
            // Encoders are matched in Identifier order, so duplicates of one identifier must
            // appear in the same relative order on both sides.
            var encoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
            var otherEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!encoderSetups.SequenceEqual(otherEncoderSetups))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            var inspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            if (!inspectionEncoderSetups.SequenceEqual(otherInspectionEncoderSetups))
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
