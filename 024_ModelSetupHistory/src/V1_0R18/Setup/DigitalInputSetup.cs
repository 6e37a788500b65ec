/*
 * Holds one digital input's setup, made of an ID, the command it triggers and whether it is
 * enabled. Two instances are equal when all three fields match. The hash is built from the same
 * three fields, so equal instances hash alike. Clone returns a separate instance with the same
 * values.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R18.Setup.Enums;

namespace ModelSetupHistory.V1_0R18.Setup
{
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        public uint ID;
        public DigitalInputCommand InputCommand;
        public bool IsEnabled;
        public bool Equals(DigitalInputSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ID == other.ID && InputCommand == other.InputCommand && IsEnabled == other.IsEnabled;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type test means an instance of a derived type never equals a base
            // instance, even when every field matches.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            // The cast cannot fail here because the GetType check above has already matched the
            // type.
            return Equals((DigitalInputSetup) obj);
        }

        public override int GetHashCode()
        {
            // The ID is cast to int before it is mixed in. For example, ID 1, command value 2 and
            // enabled true give (397 ^ 2) * 397 ^ 1, which is 399 * 397 ^ 1 = 158403 ^ 1 = 158402.
            return ((int) ID * 397 ^ (int) InputCommand) * 397 ^ IsEnabled.GetHashCode();
        }

        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup { ID = ID, InputCommand = InputCommand, IsEnabled = IsEnabled };
        }
    }
}
