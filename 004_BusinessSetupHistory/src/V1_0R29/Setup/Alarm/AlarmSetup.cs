/*
 * Holds one alarm's settings as public fields and gives it value equality. Equals(AlarmSetup)
 * checks every field, the object overload routes into it, and OutputsEqual compares the two output
 * lists; the hash uses ID alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R29.Setup.Enums;

namespace BusinessSetupHistory.V1_0R29.Setup.Alarm
{
    /// <summary>
    /// One alarm of a context group: a first condition, an optional second one joined to it by
    /// SecondOperator, how often and how long the conditions must hold, and the LED, relay and
    /// buzzer outputs it drives.
    /// </summary>
    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        public uint ID;
        public bool IsEnabled;
        public AlarmConditionSetup FirstCondition;
        public bool SecondConditionEnabled;
        public AlarmConditionSetup SecondCondition;
        public AlarmOperator SecondOperator;
        public int CountToRaise;
        public double Delay;
        public double HoldTime;
        /// <summary>
        /// One flag per output, kept in order; equality compares them position by position.
        /// </summary>
        public List<bool> LedOutputs = new List<bool>();
        public List<bool> AlarmOutputs = new List<bool>();
        public bool BuzzerOutput;

        /// <summary>
        /// No tolerance is used: Delay and HoldTime go through double.Equals, so 0.1 and 0.1000001
        /// differ and NaN matches NaN. The two-argument Equals calls resolve to static
        /// object.Equals, so two null conditions count as equal. SecondCondition is compared even
        /// when SecondConditionEnabled is false.
        /// </summary>
        public bool Equals(AlarmSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ID == other.ID &&
                   IsEnabled == other.IsEnabled &&
                   Equals(FirstCondition, other.FirstCondition) &&
                   SecondConditionEnabled == other.SecondConditionEnabled &&
                   Equals(SecondCondition, other.SecondCondition) &&
                   SecondOperator == other.SecondOperator &&
                   CountToRaise == other.CountToRaise &&
                   Delay.Equals(other.Delay) &&
                   HoldTime.Equals(other.HoldTime) &&
                   OutputsEqual(LedOutputs, other.LedOutputs) &&
                   OutputsEqual(AlarmOutputs, other.AlarmOutputs) &&
                   BuzzerOutput == other.BuzzerOutput;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AlarmSetup);
        }

        /// <summary>
        /// Equal alarms always share ID, so hashing on it agrees with Equals; in the default
        /// unchecked context ID 4294967295 becomes -1.
        /// </summary>
        public override int GetHashCode() => (int)ID;

        /// <summary>
        /// Null matches only null; otherwise length and each flag must agree, so [true, false]
        /// differs from [true, false, false].
        /// </summary>
        private static bool OutputsEqual(List<bool> first, List<bool> second)
        {
            return first == null || second == null ? first == second : first.SequenceEqual(second);
        }
    }
}
