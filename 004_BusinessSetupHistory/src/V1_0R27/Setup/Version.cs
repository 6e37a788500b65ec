/*
 * Models a version as major, minor, build type and build number, with value equality over all four
 * fields and a compact text form.
 */
using System;

namespace BusinessSetupHistory.V1_0R27.Setup
{
    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// Major version
        /// </summary>
        public byte Major;

        /// <summary>
        /// Minor version
        /// </summary>
        public byte Minor;

        /// <summary>
        /// Build type
        /// </summary>
        public BuildType Type;

        /// <summary>
        /// Build number
        /// </summary>
        public byte Build;

        public enum BuildType
        {
            D,
            A,
            B,
            R,
        }

        public Version() { }

        /// <summary>
        /// Copies all four fields; other must not be null, since its fields are read directly.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public override int GetHashCode()
        {
            // XOR of the fields, with enum values D=0, A=1, B=2, R=3; for 1, 0, R, 27 this is
            // 1^0^3^27 = 25. Distinct versions can share a hash, which Equals then tells apart.
            return Major ^ Minor ^ (int)Type ^ Build;
        }
        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        public bool Equals(Version version)
        {
            if (version == null)
            {
                return false;
            }

            if (ReferenceEquals(this, version))
            {
                // As the reference is the same, we already know the 2 objects are equal
                return true;
            }

            return Major == version.Major
                && Minor == version.Minor
                && Type == version.Type
                && Build == version.Build;
        }

        public override string ToString()
        {
            // The enum formats as its name, so 1, 0, R, 27 gives "V1_0R27".
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}
