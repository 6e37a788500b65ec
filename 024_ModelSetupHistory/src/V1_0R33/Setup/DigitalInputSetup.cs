/*
 * Holds one digital input's ID, its assigned command and an enabled flag, with value equality, a
 * matching hash and a copy. Both Equals overloads end in the typed one, which compares all three
 * fields.
 */
using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class DigitalInputSetup : System.IEquatable<DigitalInputSetup>
    {
        public //RW
        uint
        ID;

        public //RW
        DigitalInputCommand
        InputCommand;

        public //RW
        bool
        IsEnabled;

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

            return this.ID == other.ID &&
                   this.InputCommand == other.InputCommand &&
                   this.IsEnabled == other.IsEnabled;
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

            // The exact-type check means an instance of a derived type never equals a base
            // instance, which keeps equality symmetric.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((DigitalInputSetup)obj);
        }

        /// <summary>
        /// Mixes ID, the command's integer value and the flag by multiplying by 397 and XORing. The
        /// unchecked block lets the product wrap instead of throwing, and a uint ID above
        /// int.MaxValue becomes negative when cast.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)this.ID;
                hashCode = (hashCode * 397) ^ (int)this.InputCommand;
                hashCode = (hashCode * 397) ^ this.IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Copies the three fields into a new instance, which passes Equals against this one.
        /// </summary>
        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup
                {
                    ID = this.ID,
                    InputCommand = this.InputCommand,
                    IsEnabled = this.IsEnabled,
                };
        }
    }
}
