/*
 * Holds a four-part version number (major, minor, build type and build) with value equality, a
 * copy constructor and a compact text form.
 */
using System;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    public class Version
    {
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
            // Empty constructor for deserialization
        }

        /// <summary>
        /// Copies each field one by one. other must not be null, or the first read throws
        /// NullReferenceException.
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
            // XOR of the four parts, so equal versions always hash alike. Different versions can
            // collide: Major 1 with Minor 2 and Major 2 with Minor 1 both give 3 when type and
            // build match.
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
            // The enum prints by member name, so Major 2, Minor 3, Type B and Build 5 give
            // "V2_3B5".
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}
