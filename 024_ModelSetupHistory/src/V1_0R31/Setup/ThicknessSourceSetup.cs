/*
 * Describes two gate measurement points used as a thickness source. Each point is an optional
 * gate, event type and peak type. All six fields are nullable, and equality, hashing and cloning
 * each cover every field.
 */
using ModelSetupHistory.V1_0R31.Setup.Enums;

namespace ModelSetupHistory.V1_0R31.Setup
{
    public class ThicknessSourceSetup
    {
        public GateID? FirstGateId;
        public GateEventType? FirstEventType;
        public GatePeakType? FirstPeakType;
        public GateID? SecondGateId;
        public GateEventType? SecondEventType;
        public GatePeakType? SecondPeakType;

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

            // Nullable == is true when both sides are null or both hold the same value, so an
            // unset field matches only another unset field.
            return  FirstGateId == other.FirstGateId &&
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
                // This is a 17/31 fold in which each unset nullable adds 0. For example, an
                // all-null instance ends at 486695567*31, which wraps under unchecked arithmetic
                // to -2092306607.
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

        /// <summary>
        /// The nullable enum fields are value types, so plain assignment gives the clone its own
        /// copies.
        /// </summary>
        public ThicknessSourceSetup Clone()
        {
            return new ThicknessSourceSetup()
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
