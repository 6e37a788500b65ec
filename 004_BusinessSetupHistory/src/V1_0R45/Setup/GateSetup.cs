/*
 * Describes one gate of a context: identifier, enabled flag, start, width, threshold, event and
 * peak types, configuration and an optional synchronization source gate. Equals matches the
 * identifiers, enums and flag exactly and start, width and threshold with a tolerance. GetHashCode
 * uses only the exactly compared fields, so equal gates hash alike.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    public class GateSetup : IEquatable<GateSetup>
    {
        [XmlAttribute]
        public uint ID;

        [XmlAttribute]
        public bool IsEnabled;

        [XmlAttribute]
        public long Start;

        [XmlAttribute]
        public long Width;

        [XmlAttribute]
        public double Threshold;

        [XmlAttribute]
        public GateEventType EventType;

        [XmlAttribute]
        public GatePeakType PeakType;

        [XmlAttribute]
        public GateConfigurationType ConfigurationType;

        /// <summary>
        /// Null means there is no source gate. The lifted == in Equals treats two nulls as equal
        /// and a null against any id as unequal.
        /// </summary>
        public uint? SynchronizationSourceGateId;

        public bool Equals(GateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Start and Width are long but still go through the tolerant comparison rather than
            // exact integer equality.
            return ID == other.ID
                && IsEnabled == other.IsEnabled
                && Comparison.AreApproximatelyEqual(Start, other.Start)
                && Comparison.AreApproximatelyEqual(Width, other.Width)
                && Comparison.AreApproximatelyEqual(Threshold, other.Threshold)
                && EventType == other.EventType
                && PeakType == other.PeakType
                && ConfigurationType == other.ConfigurationType
                && SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked lets the multiplications wrap. A null SynchronizationSourceGateId
                // contributes 0 through Nullable's GetHashCode.
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
