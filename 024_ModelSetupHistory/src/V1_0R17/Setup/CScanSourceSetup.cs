/*
 * Holds one C-scan source choice: three projection flags plus an optional gate, with value
 * equality and copying. Equals, Equals(object) and GetHashCode all read the same four fields, so
 * equal setups hash alike, and Clone copies all four.
 */
namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using Enums;

    public class CScanSourceSetup: IEquatable<CScanSourceSetup> {
        ///<summary>Selection for Thickness projection of C-Scan source. Used for multithickness gates</summary>
        public bool IsThickness;

        ///<summary>Selection for Position projection of C-Scan source</summary>
        public bool IsPosition;

        ///<summary>Selection for Amplitude projection of C-Scan source</summary>
        public bool IsAmplitude;

        ///<summary>Gate ID for C-Scan source projection</summary>
        public GateID? Gate;


        ///<summary>Compare current context to other</summary>
        public bool Equals(CScanSourceSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Two null Gates are equal, and a null Gate never equals one that has a value.
            return IsThickness == other.IsThickness && IsPosition == other.IsPosition &&
                   IsAmplitude == other.IsAmplitude && Gate == other.Gate;
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // The types must match exactly, so a derived-type instance never equals a base
            // CScanSourceSetup here, even with the same fields.
            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((CScanSourceSetup)obj);
        }
        public override int GetHashCode() {
            unchecked {
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                // A null Gate adds 0. Example: only IsThickness true and no gate gives 1, then
                // 397, then 157609, then 157609*397 = 62570773.
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        ///<summary>Clones setup</summary>
        public CScanSourceSetup Clone()
                                => new CScanSourceSetup {IsThickness = IsThickness, IsPosition = IsPosition,
                                                         IsAmplitude = IsAmplitude, Gate = Gate};

    }
}
