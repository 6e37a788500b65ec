/*
 * Names the two gate events a thickness reading is taken from, each given as an optional gate,
 * event type and peak type; equality and the hash use all six values, and Clone copies them.
 */
using Enums = Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup
{
    public class ThicknessSourceSetup
    {
        /// <summary>
        /// These are nullable, and under the lifted == operator two nulls are equal while a null
        /// and any value are unequal.
        /// </summary>
        public Enums.GateID? FirstGateId;
        public Enums.GateEventType? FirstEventType;
        public Enums.GatePeakType? FirstPeakType;

        public Enums.GateID? SecondGateId;
        public Enums.GateEventType? SecondEventType;
        public Enums.GatePeakType? SecondPeakType;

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

            return FirstGateId == other.FirstGateId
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
                // Starts from 17 and, for each field, multiplies by 31 and adds that field's hash;
                // a null field adds 0 because Nullable.GetHashCode returns 0 when there is no
                // value, and unchecked lets the sum wrap.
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
