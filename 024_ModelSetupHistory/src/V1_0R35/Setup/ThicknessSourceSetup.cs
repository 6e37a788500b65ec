/*
 * Holds two optional triples of gate id, event type and peak type, labelled First and Second, with
 * value equality, a matching hash and a copy. All six fields are nullable value types, so the
 * plain assignments in Clone already give an independent copy.
 */
using System;

using static Minoza.SetupHistoryConverter.ReflectionConverter;

using ModelSetupHistory.V1_0R35.Setup.Enums;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class ThicknessSourceSetup
    {
        #region Variables

        public GateID? FirstGateId;

        public GateEventType? FirstEventType;

        public GatePeakType? FirstPeakType;

        public GateID? SecondGateId;

        public GateEventType? SecondEventType;

        public GatePeakType? SecondPeakType;

        #endregion

        #region IEquatable<ThicknessSourceSetup> Methods

        public bool Equals(ThicknessSourceSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Lifted == on nullables treats two nulls as equal and a null against any value as
            // unequal, so an unset field only matches another unset field.
            return
                FirstGateId == other.FirstGateId &&
                FirstEventType == other.FirstEventType &&
                FirstPeakType == other.FirstPeakType &&
                SecondGateId == other.SecondGateId &&
                SecondPeakType == other.SecondPeakType &&
                SecondEventType == other.SecondEventType;
        }

        /// <summary>
        /// Equals(ThicknessSourceSetup) does not implement IEquatable, and this override forwards
        /// through as, so a derived instance can equal a base one.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                // GetHashCode on a null nullable returns 0, so an unset field adds nothing beyond
                // the multiply by 31.
                hash = hash * 31 + FirstGateId.GetHashCode();
                hash = hash * 31 + FirstEventType.GetHashCode();
                hash = hash * 31 + FirstPeakType.GetHashCode();
                hash = hash * 31 + SecondGateId.GetHashCode();
                hash = hash * 31 + SecondEventType.GetHashCode();
                hash = hash * 31 + SecondPeakType.GetHashCode();
                return hash;
            }
        }

        public ThicknessSourceSetup Clone()
        {
            return new ThicknessSourceSetup
            {
                FirstGateId = FirstGateId,
                FirstEventType = FirstEventType,
                FirstPeakType = FirstPeakType,
                SecondGateId = SecondGateId,
                SecondPeakType = SecondPeakType,
                SecondEventType = SecondEventType
            };
        }
        #endregion
    }
}
