/*
 * Holds a four-part version (major, minor, build type and build number) with value equality, a
 * copy constructor that Clone uses, and a compact string form.
 */
namespace ModelSetupHistory.V1_0R27.Setup
{
    using System;

    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// Enumerates the build types.
        /// </summary>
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
        public Version() { }
        /// <summary>
        /// Copies all four fields, so other must be non-null.
        /// </summary>
        public Version(Version other)
        {
            this.Major = other.Major;
            this.Minor = other.Minor;
            this.Type = other.Type;
            this.Build = other.Build;
        }

        public Version Clone()
        {
            return new Version(this);
        }

        public override int GetHashCode()
        {
            // XOR ignores which field a value sits in, so Major 1, Minor 2 and Major 2, Minor 1
            // hash the same when type and build match. Equals still tells them apart.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(Object other)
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
                return true;
            }

            return Major == version.Major && Minor == version.Minor &&
                   Type == version.Type && Build == version.Build;
        }

        public override string ToString()
        {
            // Joins the parts with no separator after the underscore: Major 2, Minor 3, Type B and
            // Build 5 give V2_3B5.
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}
