/*
 * Names two gate readings, each by gate, event type and peak type, all nullable. They get exact
 * equality, a hash and a copy.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using Enums;
    using Layout.Scan.Descriptors;

    public class ThicknessSourceSetup
    {
        /// <summary>
        /// Each of the six fields is nullable, and a null is its own value for equality and
        /// hashing.
        /// </summary>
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

            // Lifted == on nullable enums makes two nulls equal and a null against a value
            // unequal. All six fields must match.
            return FirstGateId == other.FirstGateId && FirstEventType == other.FirstEventType && FirstPeakType == other.FirstPeakType && SecondGateId == other.SecondGateId && SecondPeakType == other.SecondPeakType && SecondEventType == other.SecondEventType;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at 17, and for each field multiplies by 31 and adds that field's hash,
                // where a null field adds 0. Overflow wraps under unchecked.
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
            // All fields are nullable value types, so copying them copies the whole state.
            return new ThicknessSourceSetup()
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
