using System;

namespace BusinessSetupHistory.V1_0R13.Setup {

    /// <summary>
    /// Setup version.
    /// </summary>
    public class Version {

        /// <summary>
        /// Build type.
        /// </summary>
        public enum BuildType {
            /// <summary>
            /// Development build.
            /// </summary>
            D,
            /// <summary>
            /// Alpha build.
            /// </summary>
            A,
            /// <summary>
            /// Beta build.
            /// </summary>
            B,
            /// <summary>
            /// Release build.
            /// </summary>
            R
        }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        /// <summary>
        /// Create version object by default.
        /// </summary>
        public Version() {

        }

        /// <summary>
        /// Create version object based on another.
        /// </summary>
        /// <param name="other">Source version object.</param>
        public Version(Version other) {
            // The source must not be null. All four fields are value types, so the copy is
            // independent of the source.
            this.Major = other.Major;
            this.Minor = other.Minor;
            this.Type = other.Type;
            this.Build = other.Build;
        }

        /// <summary>
        /// Hash the version.
        /// </summary>
        /// <returns>Version hash.</returns>
        public override int GetHashCode() {
            // XOR ignores field position, so 1.2 and 2.1 with the same type and build hash alike.
            // Example: 1.0, type R (value 3), build 13 gives 1 ^ 0 ^ 3 ^ 13 = 15. Reordering
            // BuildType changes these hashes.
            return Major ^ Minor ^ (int) Type ^ Build;
        }

        /// <summary>
        /// Determine if the version is equal to the provided object.
        /// </summary>
        /// <param name="other">Object to compare within.</param>
        /// <returns>Versions equality.</returns>
        public override bool Equals(object other) {
            return Equals(other as Version);
        }

        /// <summary>
        /// Determine if the version is equal to the provided object.
        /// </summary>
        /// <param name="version">Version to compare within.</param>
        /// <returns>Versions equality.</returns>
        public bool Equals(Version version) {
            if (version == null) {
                return false;
            }

            if (ReferenceEquals(this, version)) {
                return true;
            }

            return
                Major == version.Major &&
                Minor == version.Minor &&
                Type == version.Type &&
                Build == version.Build;
        }

        /// <inheritdoc />
        public override string ToString() {
            // Example: Major 1, Minor 0, Type R and Build 13 give "V1_0R13". The type is written
            // by its enum name.
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}
