/*
 * Groups the mechanical hardware: probe positionings, encoders, the encoders assigned to
 * inspection axes and the inspection type. Equals compares each list regardless of its stored
 * order by sorting both sides on a key before SequenceEqual, which then calls each element's
 * Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R2.Setup.Enums;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Defines the mechanical setup hardware
    /// </summary>
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public InspectionType InspectionType;

        #region IEquatable implementation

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
            // OrderBy is stable, so probes sharing the same ConnectorIdentifier and IsReceiver
            // keep their stored order; two such distinct probes listed in opposite order on each
            // side compare unequal. IsReceiver sorts false before true.
            var sortedProbePositioningSetups1 = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var sortedProbePositioningSetups2 = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            if (!sortedProbePositioningSetups1.SequenceEqual(sortedProbePositioningSetups2))
            {
                return false;
            }
            // The sorts are lazy, so nothing is compared until SequenceEqual enumerates both
            // sequences; a difference in length also makes it return false.
            var sortedEncoderSetups1 = EncoderSetups.OrderBy(e => e.Identifier);
            var sortedEncoderSetups2 = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!sortedEncoderSetups1.SequenceEqual(sortedEncoderSetups2))
            {
                return false;
            }
            if (InspectionType != other.InspectionType)
            {
                return false;
            }
            // Inspection encoders are sorted by the Axis enum's underlying value.
            var sortedInspectionEncoders1 = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var sortedInspectionEncoders2 = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            return sortedInspectionEncoders1.SequenceEqual(sortedInspectionEncoders2);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }
        #endregion
    }
}
