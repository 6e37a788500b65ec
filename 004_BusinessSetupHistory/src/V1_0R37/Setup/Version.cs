/*
 * Represents a version as major, minor, build type and build number, with value equality, a hash
 * and a compact string form.
 */
using System;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R37.Setup.Enums;

namespace BusinessSetupHistory.V1_0R37.Setup
{
    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// Declared in this order, so the underlying values are D = 0, A = 1, B = 2 and R = 3, and
        /// these values are what the hash mixes in.
        /// </summary>
        public enum BuildType
        {
            D,
            A,
            B,
            R,
        }
        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version()
        {
        }
        /// <summary>
        /// Copies all four fields; other must not be null.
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
            // XOR of the four fields: version 1, 0, R, 37 gives 1 ^ 0 ^ 3 ^ 37 = 39. Swapping
            // Major and Minor gives the same hash, which is allowed because Equals still tells the
            // two apart.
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

            return Major.Equals(version.Major) &&
                Minor.Equals(version.Minor) &&
                Type.Equals(version.Type) &&
                Build.Equals(version.Build);
        }

        public override string ToString()
        {
            // Major 1, Minor 0, Type R and Build 37 render as V1_0R37.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}
