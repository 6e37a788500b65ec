/*
 * Describes one acquisition gate and defines value equality and a hash for it. The gate has an ID,
 * an on/off state, a start and width, a threshold, event, peak and configuration types, and an
 * optional synchronisation source. Equals requires exact matches on everything except Start, Width
 * and Threshold, which go through AreApproximatelyEqual. GetHashCode covers only the exactly
 * compared fields.
 */
using System;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup
{
    public class GateSetup : IEquatable<GateSetup>
    {
        #region Internal Variables

        public uint ID;
        public bool IsEnabled;
        public long Start;
        public long Width;
        public double Threshold;
        public GateEventType EventType;
        public GatePeakType PeakType;
        public GateConfigurationType ConfigurationType;
        /// <summary>
        /// Null means the gate has no synchronisation source. Two nulls compare equal, and null
        /// never equals a value.
        /// </summary>
        public uint? SynchronizationSourceGateId;
        #endregion

        #region IEquatable<GateSetup> methods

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

            // The exact checks on ID and IsEnabled come first and short-circuit the rest.
            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Comparison.AreApproximatelyEqual(Start, other.Start) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold) &&
                   EventType == other.EventType &&
                   PeakType == other.PeakType &&
                   ConfigurationType == other.ConfigurationType &&
                   SynchronizationSourceGateId == other.SynchronizationSourceGateId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateSetup);
        }

        public override int GetHashCode()
        {
            // Threshold is compared approximately, so it is left out of the hash.
            unchecked
            {
                // Seed 17 and multiplier 23. With ID 2 the hash becomes 17*23+2 = 393, then
                // 393*23+0 = 9039 after IsEnabled false.
                int hash = 17;
                hash = hash * 23 + ID.GetHashCode();
                hash = hash * 23 + IsEnabled.GetHashCode();
                hash = hash * 23 + EventType.GetHashCode();
                hash = hash * 23 + PeakType.GetHashCode();
                hash = hash * 23 + ConfigurationType.GetHashCode();
                hash = hash * 23 + SynchronizationSourceGateId.GetHashCode();
                return hash;
            }
        }
        #endregion
    }
}
