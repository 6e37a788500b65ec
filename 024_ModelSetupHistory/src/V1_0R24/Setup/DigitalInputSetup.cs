/*
 * Holds a digital input's ID, its assigned command and an enabled flag, compared, hashed and
 * copied field by field.
 */
using System;
using ModelSetupHistory.V1_0R24.Setup.Enums;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        #region Fields

        public uint ID;
        public DigitalInputCommand InputCommand;
        public bool IsEnabled;

        #endregion Fields

        #region Methods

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
            // The exact type check keeps derived instances from equaling base ones.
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
                // The uint ID is cast to int, wrapping above int.MaxValue, and * binds before ^.
                // For example, ID 2, a command value of 1 and true give (794 ^ 1) * 397 ^ 1 = 795
                // * 397 ^ 1 = 315614.
                return (((int)ID * 397) ^ (int)InputCommand) * 397 ^ IsEnabled.GetHashCode();
            }
        }

        /// <summary>
        /// All fields are value types, so the copy is independent of the source.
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

        #endregion Methods
    }
}
