/*
 * Holds a version as major, minor, build type and build number, compares all four exactly and
 * formats them as a compact string.
 */
using System;
            
namespace BusinessSetupHistory.V1_0R0.Setup
{
    public class Version
    {
        public enum BuildType
        {
            D,
            A,
            B,
            R
        }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;
        /// <summary>
        /// XORs the parts; for example 1, 0, R and 0 give 1 ^ 0 ^ 3 ^ 0 = 2, R being the fourth
        /// enum member.
        /// </summary>
        public override int GetHashCode() { return (Major ^ Minor) ^ (int)Type ^ Build; }
        public override bool Equals(Object other) { return Equals(other as Version); }

        public bool Equals(Version version)
        {
            if (version == null) return false;
            if (object.ReferenceEquals(this, version)) return true;
            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        public override String ToString()
        {
            // Those same values print as V1_0R0, the enum showing by name.
            return String.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}
