/*
 * Names the two gate readings a thickness is taken from, each as a gate ID, event type and peak
 * type, all nullable. Equals requires all six fields to match, GetHashCode folds the same six in a
 * fixed order, and Clone copies them into a new instance.
 */
namespace ModelSetupHistory.V1_0R27.Setup
{
    using System;
    using Enums;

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

            // Comparison is lifted over nullables: two nulls match, while a null and a value do
            // not, so an unset second reading equals only another unset one.
            if (this.FirstGateId == other.FirstGateId &&
                this.FirstEventType == other.FirstEventType &&
                this.FirstPeakType == other.FirstPeakType &&
                this.SecondGateId == other.SecondGateId &&
                this.SecondPeakType == other.SecondPeakType &&
                this.SecondEventType == other.SecondEventType)
            {
                return true;
            }

            return false;
        }

        public override bool Equals(object obj)
        {
            // The as-cast turns null or any non-ThicknessSourceSetup into null, and the typed
            // overload rejects it.
            return this.Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 31 and then adds the next field, so field order matters.
                // An unset nullable field hashes to 0.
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
