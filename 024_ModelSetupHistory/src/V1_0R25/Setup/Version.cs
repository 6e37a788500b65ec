/*
 * Models a four-part version number that compares by value, copies through a copy constructor, and
 * formats itself as a compact tag.
 */
using System;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class Version : IEquatable<Version>
    {
        public byte Major;

        public byte Minor;

        public ModelSetupHistory.V1_0R25.Setup.Version.BuildType Type;

        public byte Build;

        public Version()
        { }

        /// <summary>
        /// The source must not be null, since its fields are read directly. Clone relies on this
        /// constructor to copy all four fields.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public Version Clone()
        {
            return new ModelSetupHistory.V1_0R25.Setup.Version(this);
        }

        public override int GetHashCode()
        {
            // XOR of the four parts: Major 1, Minor 0, Type R (3) and Build 25 give 1^0^3^25 = 27.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ModelSetupHistory.V1_0R25.Setup.Version);
        }

        public bool Equals(ModelSetupHistory.V1_0R25.Setup.Version version)
        {
            if (version == null)
            {
                return false;
            }
            if (this == version)
            {
                return true;
            }
            if (Major == version.Major && Minor == version.Minor && Type == version.Type)
            {
                return Build == version.Build;
            }
            return false;
        }

        public override string ToString()
        {
            // Major 1, Minor 0, Type R and Build 25 format as V1_0R25, because the enum prints by
            // its name.
            return $"V{Major}_{Minor}{Type}{Build}";
        }

        public enum BuildType
        {
            D,
            A,
            B,
            R
        }
    }
}
