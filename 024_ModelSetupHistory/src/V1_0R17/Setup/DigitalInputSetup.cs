namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using Enums;

    /// <summary>
    /// One digital input of the back panel. The ID names the physical input, and the command is
    /// what that input triggers.
    /// </summary>
    public class DigitalInputSetup: IEquatable<DigitalInputSetup> {
        ///<summary>Physical ID of an input available from the back panel digital interface</summary>
        public uint ID;

        ///<summary>Selection of digital input command. 3 commands are available</summary>
        public DigitalInputCommand InputCommand;

        ///<summary>True if the digital input is enable, false if the command must not be executed</summary>
        public bool IsEnabled;

        ///<summary>Compare current digital input setup to other</summary>
        public bool Equals(DigitalInputSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // ID, command and enable flag must all match. A disabled input still has to carry the
            // same command to be equal.
            return ID == other.ID && InputCommand == other.InputCommand && IsEnabled == other.IsEnabled;
        }

        ///<summary>Compare current digital input setup to other</summary>
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // The exact runtime type must match, so a derived instance never equals a
            // DigitalInputSetup.
            if (obj.GetType() != GetType()) {
                return false;
            }
            return Equals((DigitalInputSetup)obj);
        }

        ///<summary>Get digital input hashcode</summary>
        public override int GetHashCode() {
            unchecked {
                // Casting the uint ID in an unchecked context wraps IDs above int.MaxValue to
                // negatives: 4294967295 gives -1.
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        ///<summary>Clone digital input setup</summary>
        public DigitalInputSetup Clone()
                            => new DigitalInputSetup {ID = ID, InputCommand = InputCommand,
                                                      IsEnabled = IsEnabled};
    }
}
