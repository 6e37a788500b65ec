/*
 * Describes one gate: its identifier, enabled flag, start, width, threshold, detection modes and
 * an optional source gate to synchronize on. Equals matches Start, Width and Threshold within
 * BusinessSetup.DoublePrecision and every other field exactly. The hash is built only from the
 * fields that are compared exactly.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    public class GateSetup : IEquatable<GateSetup>
    {
        public uint ID;
        public bool IsEnabled;
        public long Start;
        public long Width;
        public double Threshold;
        public Enums.GateEventType EventType;
        public Enums.GatePeakType PeakType;
        public Enums.GateSignalPolarity SignalPolarity;
        public Enums.GateConfigurationType ConfigurationType;
        /// <summary>
        /// Null means no source gate; Equals matches null only with null through the lifted ==.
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

            return ID == other.ID 
                   && IsEnabled == other.IsEnabled 
                   && Comparison.AreApproximatelyEqual(Start, other.Start, BusinessSetup.DoublePrecision) 
                   && Comparison.AreApproximatelyEqual(Width, other.Width, BusinessSetup.DoublePrecision) 
                   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, BusinessSetup.DoublePrecision) 
                   && EventType == other.EventType 
                   && PeakType == other.PeakType
                   && SignalPolarity == other.SignalPolarity
                   && ConfigurationType == other.ConfigurationType
                   && SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        /// <summary>
        /// Start, Width and Threshold stay out of the hash so gates that are equal within tolerance
        /// still hash alike. Each step multiplies by 397 and XORs in the next field, wrapping on
        /// overflow; a null SynchronizationSourceGateId contributes 0.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = ID.GetHashCode();
                hash = (hash * 397) ^ IsEnabled.GetHashCode();
                hash = (hash * 397) ^ EventType.GetHashCode();
                hash = (hash * 397) ^ PeakType.GetHashCode();
                hash = (hash * 397) ^ SignalPolarity.GetHashCode();
                hash = (hash * 397) ^ ConfigurationType.GetHashCode();
                hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
    }
}
