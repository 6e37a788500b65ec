/*
 * Represents a four-part version number of major, minor, build type and build. Equality and
 * hashing run over all four parts, and a compact text form is produced from them.
 */
using System;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    public class Version : IEquatable<Version>
    {
        public enum BuildType
        {
          D,
          A, // Alpha version
          B, // Beta version
          R  // Release version
        }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version()
        {
        }

        /// <summary>
        /// Copies the four value fields, so the new version is independent of the source. A null
        /// other throws NullReferenceException on the first read.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        /// <summary>
        /// XOR of the four parts: equal versions always hash alike, but different ones can collide.
        /// For example, 1.2 and 2.1 with the same type and build both give 3 from Major ^ Minor.
        /// </summary>
        public override int GetHashCode()
        {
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

            return Major == version.Major && Minor == version.Minor && 
                   Type == version.Type && Build == version.Build;
        }

        public override string ToString()
        {
            // Major 1, Minor 0, Type R and Build 31 give V1_0R31; the enum value prints by its
            // name.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}
