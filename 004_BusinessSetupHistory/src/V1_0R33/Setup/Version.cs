/*
 * Represents a version as major, minor, build type and build number, with value equality and a
 * text form built from the four parts.
 */
using System;

namespace BusinessSetupHistory.V1_0R33.Setup
{
    public class Version : IEquatable<Version>
    {
        public Version()
        {
        }

        /// <summary>
        /// Copies every field. other must not be null, or reading its fields throws
        /// NullReferenceException.
        /// </summary>
        public Version(Version other)
        {
            this.Major = other.Major;
            this.Minor = other.Minor;
            this.Type = other.Type;
            this.Build = other.Build;
        }

        public byte Major;

        public byte Minor;

        public BuildType Type;

        public byte Build;

        /// <summary>
        /// Members are numbered 0 to 3 in the order listed, and that number is what the hash code
        /// xors in.
        /// </summary>
        public enum BuildType
        {
            D,
            A,
            B,
            R
        }

        public override int GetHashCode()
        {
            // Example: Major 1, Minor 0, Type R (3) and Build 33 give 1^0^3^33 = 35.
            return this.Major ^ this.Minor ^ (int)this.Type ^ this.Build;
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

            return this.Major == version.Major && this.Minor == version.Minor && this.Type == version.Type && this.Build == version.Build;
        }

        public override string ToString()
        {
            // The type prints as its member name, so the example above gives V1_0R33.
            return string.Format("V{0}_{1}{2}{3}", this.Major, this.Minor, this.Type, this.Build);
        }
    }
}
