using System;

namespace BusinessSetupHistory.V1_0R26.Setup.Alarm
{
    /// <summary>
    /// One alarm condition: on a gate's signal, on a thickness reading, or on both. Either part
    /// may be null.
    /// </summary>
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        public GateConditionSetup GateCondition;
        public ThicknessConditionSetup ThicknessCondition;

        public bool Equals(AlarmConditionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(GateCondition, other.GateCondition) &&
                   Equals(ThicknessCondition, other.ThicknessCondition);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AlarmConditionSetup);
        }

        public override int GetHashCode() => 0;
    }
}
