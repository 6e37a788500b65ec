/*
 * Names two gate readings, each by gate, event type and peak type, all nullable so any part can be
 * left unset. It compares all six fields, hashes them in sequence and copies them in Clone.
 */
namespace ModelSetupHistory.V1_0R12.Setup
{
    public class ThicknessSourceSetup
    {
        public Enums.GateID? FirstGateId;
        public Enums.GateEventType? FirstEventType;
        public Enums.GatePeakType? FirstPeakType;
        public Enums.GateID? SecondGateId;
        public Enums.GateEventType? SecondEventType;
        public Enums.GatePeakType? SecondPeakType;

        public bool Equals(ThicknessSourceSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Lifted == on nullable enums treats two nulls as equal and treats a null against a
            // value as unequal.
            return FirstGateId == other.FirstGateId &&
                   FirstEventType == other.FirstEventType &&
                   FirstPeakType == other.FirstPeakType &&
                   SecondGateId == other.SecondGateId &&
                   SecondPeakType == other.SecondPeakType &&
                   SecondEventType == other.SecondEventType;
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies the running hash by 31 and adds the next field's hash, with
                // a null field adding 0, so field order affects the result. unchecked lets the
                // multiplication wrap.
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
            // All six fields are nullable value types, so the copy is independent of the source.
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
