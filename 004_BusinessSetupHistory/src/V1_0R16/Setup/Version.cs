/*
 * Holds a version made of major, minor, build-type and build numbers, compared field by field and
 * formatted as a compact label.
 */
using System;

namespace BusinessSetupHistory.V1_0R16.Setup {
    public class Version {
        public enum BuildType { D, A, B, R }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version() {
        }

        public Version(Version other) {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public override int GetHashCode() {
            // XORs the four fields, with BuildType values D=0 through R=3. For example, 1, 0, R,
            // 16 gives 1 ^ 0 ^ 3 ^ 16 = 18.
            return Major ^ Minor ^ (int) Type ^ Build;
        }

        public override bool Equals(object other) {
            return Equals(other as Version);
        }

        public bool Equals(Version version) {
            if (version == null)
                return false;

            if (ReferenceEquals(this, version))
                return true;

            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        public override string ToString() {
            // The same values format as "V1_0R16", because the enum prints by its name.
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}
