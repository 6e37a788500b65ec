using System;
using ModelSetupHistory.V1_0R2.Setup.Enums;

namespace ModelSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Physical digital input setup for commands execution.
    /// </summary>
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        /// <summary>
        /// Physical digital input identifier
        /// </summary>
        public uint ID;

        /// <summary>
        /// Command to execute (e.g. Raise Alarm, Freeze Channel, etc.).
        /// </summary>
        public DigitalInputCommand InputCommand;

        /// <summary>
        /// Tells whether performs the command for this input.
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// Indicates whether this instance is equal to a specified object.
        /// </summary>
        public bool Equals(DigitalInputSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The input ID, the command and the enabled flag must all match.
            return ID == other.ID &&
                   InputCommand == other.InputCommand &&
                   IsEnabled == other.IsEnabled;
        }

        /// <summary>
        /// Checks equality with a specified object.
        /// </summary>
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

            // Only an exact type match can be equal.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DigitalInputSetup)obj);
        }

        public override int GetHashCode()
        {
            // The hash combines the same three fields that Equals compares, so equal inputs hash
            // alike. An ID above int.MaxValue wraps to a negative int, and the products wrap too,
            // unless checked arithmetic is enabled.
            return (((int)ID * 397) ^ (int)InputCommand) * 397 ^ IsEnabled.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of digital input setup.
        /// </summary>
        public DigitalInputSetup Clone()
        {
            // Value copy that shares nothing with the original.
            return new DigitalInputSetup
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }
    }
}
