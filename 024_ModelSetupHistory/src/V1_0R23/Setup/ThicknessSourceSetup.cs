/*
 * Describes up to two gate readings, each as an optional gate ID, event type and peak type. It
 * provides equality, a hash and a copy.
 */
using ModelSetupHistory.V1_0R23.Setup.Enums;

namespace ModelSetupHistory.V1_0R23.Setup
{
    public class ThicknessSourceSetup
    {
        /// <summary>
        /// All six fields are nullable, so an unset value is null rather than a default enum value.
        /// </summary>
        public GateID? FirstGateId;
        public GateEventType? FirstEventType;
        public GatePeakType? FirstPeakType;
        public GateID? SecondGateId;
        public GateEventType? SecondEventType;
        public GatePeakType? SecondPeakType;

        public bool Equals(ThicknessSourceSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Lifted == on nullable enums is true when both sides are null or hold the same value.
            // It is false when only one side is null.
            return FirstGateId == other.FirstGateId &&
                FirstEventType == other.FirstEventType &&
                FirstPeakType == other.FirstPeakType &&
                SecondGateId == other.SecondGateId &&
                SecondPeakType == other.SecondPeakType &&
                SecondEventType == other.SecondEventType;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at 17 and folds in each field as hash * 31 + field hash, with an unset
                // field hashing to 0. With all six fields unset, the steps give 17, 527, 16337,
                // 506447, 15699857, 486695567 and then 15087562577, which unchecked wraps to
                // -2092306607.
                int hash = 17;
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
            // Nullable enums are value types, so plain assignment copies them.
            return new ThicknessSourceSetup
            {
                FirstGateId = FirstGateId,
                FirstEventType = FirstEventType,
                FirstPeakType = FirstPeakType,
                SecondGateId = SecondGateId,
                SecondPeakType = SecondPeakType,
                SecondEventType = SecondEventType,
            };
        }
    }
}
