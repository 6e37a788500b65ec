/*
 * Holds a version as major, minor, build type and build number, with exact field equality, an XOR
 * hash code and a compact text form.
 */
using System;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class Version : IEquatable<Version>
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

        public Version()
        {
        }

        /// <summary>
        /// Copies the four fields one by one, giving an independent instance.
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
            // XOR ignores order, so Major 1, Minor 2 and Major 2, Minor 1 hash alike; Equals still
            // tells them apart.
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
                return true;
            }

            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        public override string ToString()
        {
            // Major 1, Minor 0, Type R and Build 23 print as V1_0R23.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}
