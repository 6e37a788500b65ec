/*
 * Describes up to two thickness measurements, each selected by a nullable gate ID, a gate event
 * type and a gate peak type. Equality, hashing and copying all cover the six settings.
 */
using System;
using ModelSetupHistory.V1_0R34.Setup.Enums;

namespace ModelSetupHistory.V1_0R34.Setup
{
    /// <summary>
    /// Declares no IEquatable interface, so generic comparers reach the typed Equals only through
    /// the object override.
    /// </summary>
    public class ThicknessSourceSetup
    {
        // Careful! Even if there are 6 ThicknessSourceTypes, ThicknessSourceSetup is designed for 2 measurements
        // Those measurements types can now be defined from 2 different gates
        public GateID? FirstGateId;
        public GateEventType? FirstEventType;
        public GatePeakType? FirstPeakType;
        public GateID? SecondGateId;
        public GateEventType? SecondEventType;
        public GatePeakType? SecondPeakType;

        #region IEquatable

        public bool Equals(ThicknessSourceSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Uses lifted == on nullables, so two nulls match while a null and a value do not; an
            // unset gate therefore differs from any set one.
            return FirstGateId == other.FirstGateId &&
                   FirstEventType == other.FirstEventType &&
                   FirstPeakType == other.FirstPeakType &&

                   SecondGateId == other.SecondGateId &&
                   SecondPeakType == other.SecondPeakType &&
                   SecondEventType == other.SecondEventType;
        }

        public override bool Equals(object obj)
        {
            // A null or differently typed argument becomes null through as and yields false.
            return Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                // A null field contributes 0, so with FirstGateId unset this step gives 17 * 31 +
                // 0 = 527.
                hash = hash * 31 + FirstGateId.GetHashCode();
                hash = hash * 31 + FirstEventType.GetHashCode();
                hash = hash * 31 + FirstPeakType.GetHashCode();
                hash = hash * 31 + SecondGateId.GetHashCode();
                hash = hash * 31 + SecondEventType.GetHashCode();
                hash = hash * 31 + SecondPeakType.GetHashCode();
                return hash;
            }
        }

        #endregion

        public ThicknessSourceSetup Clone()
        {
            // Every field is a nullable value type, so copying the fields gives a complete copy.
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
    }
}
