/*
 * Defines the setup version (major, minor, build type, build) and WeldedPartSetup, which wraps a
 * single weld setup. Version gives value equality, a copy constructor that Clone reuses, and a
 * short string form. WeldedPartSetup compares and clones its WeldSetup.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using System;

    public class Version : IEquatable<Version>
    {
        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public enum BuildType
        {
            // ReSharper disable InconsistentNaming
            // Debug
            D,

            // Alpha
            A,

            // Beta
            B,

            // Release
            R,

            // ReSharper restore InconsistentNaming
        }

        public Version()
        {
        }

        /// <summary>
        /// Copies all four fields. other must be non-null, or the first read throws
        /// NullReferenceException.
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
            return new Version(this);
        }

        public override int GetHashCode()
        {
            // XOR of the four parts. CurrentVersion gives 1 ^ 0 ^ 3 ^ 29 = 31, with R as enum
            // value 3. Different versions may share a hash, and Equals still separates them.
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
            // Type prints by its enum name, so Major 1, Minor 0, Type R, Build 29 prints V1_0R29.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }

    public class WeldedPartSetup : IEquatable<WeldedPartSetup>
    {
        public WeldSetup Weld = new WeldSetup();

        public bool Equals(WeldedPartSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals handles a null Weld on either side before calling
            // WeldSetup's Equals.
            return Equals(Weld, other.Weld);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            { return false; }

            if (ReferenceEquals(this, obj))
            { return true; }

            // Exact runtime type check, so a derived-type instance never equals a WeldedPartSetup
            // here.
            if (obj.GetType() != GetType())
            { return false; }

            return Equals((WeldedPartSetup)obj);
        }

        public override int GetHashCode()
        {
            return Weld != null ? Weld.GetHashCode() : 0;
        }

        public WeldedPartSetup Clone()
        {
            // Weld must be non-null here, because its Clone is called directly.
            return new WeldedPartSetup
            {
                Weld = Weld.Clone()
            };
        }
    }
}
