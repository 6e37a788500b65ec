/*
 * Holds a four-part version number that is compared field by field, with a copy constructor and a
 * short text form.
 */
using System;

namespace BusinessSetupHistory.V1_0R39.Setup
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

        public Byte Major;
        public Byte Minor;
        public BuildType Type;
        public Byte Build;

        public Version() { }

        /// <summary>
        /// Copies all four fields, so other must not be null.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public override Int32 GetHashCode()
        {
            // XORs the four fields, so equal versions always hash alike; Major 1, Minor 2 and
            // Major 2, Minor 1 give the same code.
            return Major ^ Minor ^ (Int32)Type ^ Build;
        }

        public override Boolean Equals(Object other)
        {
            // The as cast turns a non-Version argument into null, which the typed overload
            // rejects.
            return Equals(other as Version);
        }

        public Boolean Equals(Version version)
        {
            if (version == null)
                return false;

            if (ReferenceEquals(this, version))
                return true;

            return Major == version.Major &&
                   Minor == version.Minor &&
                   Type == version.Type &&
                   Build == version.Build;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override String ToString()
        {
            // Type prints as its enum name: Major 1, Minor 0, R, Build 39 gives V1_0R39.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}
