/*
 * Binds one digital input, by its ID, to a command and an enabled flag, with value equality over
 * all three fields, a matching hash and a copy.
 */
using System;
using ModelSetupHistory.V1_0R27.Setup.Enums;

namespace ModelSetupHistory.V1_0R27.Setup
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
                // ID is cast to int under unchecked, so large IDs wrap rather than throw; with ID
                // 1, an InputCommand whose int value is 2 and IsEnabled true, the steps give 1,
                // 399 and 158402.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// All fields are plain values, so the copy shares nothing with the source.
        /// </summary>
        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }

    }
}
