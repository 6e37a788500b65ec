/*
 * Maps one digital input, by ID, to a command and an enabled flag, with value equality over all
 * three fields, a hash and a copy. Equals(Object) accepts only the exact runtime type before
 * deferring to the typed Equals.
 */
using System;
using ModelSetupHistory.V1_0R16.Setup.Enums;

namespace ModelSetupHistory.V1_0R16.Setup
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

            return ID == other.ID 
                && InputCommand == other.InputCommand 
                && IsEnabled == other.IsEnabled;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DigitalInputSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Both casts are unchecked: an ID of 4294967295 becomes -1, and the command
                // contributes its numeric enum value.
                var result = (int)ID;
                result = (result * 397) ^ (int)InputCommand;
                return (result * 397) ^ IsEnabled.GetHashCode();
            }
        }

        /// <summary>
        /// All three fields are value types, so the copy is independent of the source.
        /// </summary>
        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup()
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }
    }

}
