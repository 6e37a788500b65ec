/*
 * Names two gate measurements, each given by its gate, event and peak, all of them optional, and
 * compares, hashes and copies them as values.
 */
using ModelSetupHistory.V1_0R36.Setup.Enums;

namespace ModelSetupHistory.V1_0R36.Setup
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

            // Lifted == on nullable enums treats two nulls as equal and a null against a value as
            // unequal.
            return
                FirstGateId == other.FirstGateId
                && FirstEventType == other.FirstEventType
                && FirstPeakType == other.FirstPeakType
                && SecondGateId == other.SecondGateId
                && SecondPeakType == other.SecondPeakType
                && SecondEventType == other.SecondEventType;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A rolling hash seeded with 17 and multiplied by 31, where a null field
                // contributes 0. With all six fields null the result is 17 * 31^6 = 15087562577,
                // which wraps under unchecked to -2092306607.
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
            // Nullable enums are values, so copying each field yields an independent instance.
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
