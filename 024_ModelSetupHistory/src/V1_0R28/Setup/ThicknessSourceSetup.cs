/*
 * Holds two optional triples, a first and a second, each made of a gate id, an event type and a
 * peak type; all six are nullable, so any of them can be left unset. Equality, hashing and cloning
 * each cover all six values.
 */
using ModelSetupHistory.V1_0R28.Setup.Enums;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class ThicknessSourceSetup
    {
        public GateID? FirstGateId;

        public GateEventType? FirstEventType;

        public GatePeakType? FirstPeakType;

        public GateID? SecondGateId;

        public GatePeakType? SecondPeakType;

        public GateEventType? SecondEventType;

        /// <inheritdoc />
        public bool Equals(ThicknessSourceSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Lifted == on nullables: two nulls are equal, null against a value is unequal, and
            // two values compare by value.
            return FirstGateId == other.FirstGateId &&
                   FirstEventType == other.FirstEventType &&
                   FirstPeakType == other.FirstPeakType &&
                   SecondGateId == other.SecondGateId &&
                   SecondPeakType == other.SecondPeakType &&
                   SecondEventType == other.SecondEventType;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as ThicknessSourceSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at 17 and, for each field in turn, multiplies by 31 and adds that field's
                // hash; a nullable with no value hashes to 0, so with all six unset the result is
                // 17 times 31 six times over, wrapped by unchecked.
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
        ///     Clone the <see cref="ThicknessSourceSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public ThicknessSourceSetup Clone()
        {
            // Every field is a nullable value type, so assignment copies it and the clone shares
            // nothing with the source.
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
