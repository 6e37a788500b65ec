/*
 * Describes one digital input by its ID, the command it triggers and whether it is enabled.
 * ModelSetup keeps these in a list that it compares in order and clones element by element.
 */
using System;
using ModelSetupHistory.V1_0R12.Setup.Enums;

namespace ModelSetupHistory.V1_0R12.Setup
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

            if (this == other)
            {
                return true;
            }

            return ID == other.ID && InputCommand == other.InputCommand && IsEnabled == other.IsEnabled;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // The exact type check means a subclass instance never equals an instance of this
            // class.
            return obj.GetType() == GetType() && Equals((DigitalInputSetup)obj);
        }

        /// <summary>
        /// The ID is cast to int, and the command enum is cast to its integer value. For ID 2, a
        /// command with value 0 and enabled true: (794 ^ 0)*397 ^ 1 = 315218 ^ 1 = 315219.
        /// </summary>
        public override int GetHashCode()
        {
            // ReSharper disable BaseObjectGetHashCodeCallInGetHashCode
            return (((int)ID * 397) ^ (int)InputCommand) * 397 ^ IsEnabled.GetHashCode();
        }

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
