/*
 * Names two gate readings, each as an optional gate, event type and peak type, with six-field
 * equality, a hash over the same fields and a field copy. Any of the six may be null.
 */
namespace ModelSetupHistory.V1_0R24.Setup
{
    using ModelSetupHistory.V1_0R24.Setup.Enums;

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
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Lifted == on nullable enums counts two nulls as equal and a null against a value as
            // unequal, so an unset field matches only another unset field.
            return
                this.FirstGateId == other.FirstGateId
                && this.FirstEventType == other.FirstEventType
                && this.FirstPeakType == other.FirstPeakType
                && this.SecondGateId == other.SecondGateId
                && this.SecondPeakType == other.SecondPeakType
                && this.SecondEventType == other.SecondEventType;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at 17 and folds in each field with * 31 +. A null field contributes 0, so
                // all six null gives 17 * 31^6, wrapped to int by unchecked.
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
            // Nullable enums are value types, so assignment copies them.
            return new ThicknessSourceSetup
            {
                FirstGateId = this.FirstGateId,
                FirstEventType = this.FirstEventType,
                FirstPeakType = this.FirstPeakType,
                SecondGateId = this.SecondGateId,
                SecondPeakType = this.SecondPeakType,
                SecondEventType = this.SecondEventType
            };
        }
    }
}
