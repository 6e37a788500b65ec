using System;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// Version: Semantic versioning with Build date
    /// M.m_Ddyyyymmdd for release
    /// M.m_Adyyyymmdd for final alpha build
    /// M.m_Bdyyyymmdd for final beta build
    /// With dyyyymmdd = dYear-Month-Day
    /// Example: 3.1_A a20150813
    /// M = Major number
    /// ex : Legacy UT
    /// m = minor number
    /// ex : RD4.8
    /// A = A release type
    /// a20150813 = YearMonthDate of the final build
    /// </summary>
    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// Each part is a byte, so it holds 0 to 255 only.
        /// </summary>
        public Byte Major;
        public Byte Minor;
        /// <summary>
        /// The member order D, A, B, R gives the underlying values 0 to 3 that the hash uses.
        /// </summary>
        public enum BuildType { D, A, B, R};
        public BuildType Type;
        public Byte Build;

        public Version()
        {

        }

        /// <summary>
        /// Copies all four parts. Passing null throws NullReferenceException.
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
            // Equal versions always hash alike, but the XOR can cancel parts out. For example 3,
            // 1, A (1), 0 gives 3^1^1^0 = 3, the same as 3, 0, D (0), 0.
            int hashcode = Major;
            hashcode = hashcode ^ Minor;
            hashcode = hashcode ^ (int)Type;
            hashcode = hashcode ^ Build;

            return hashcode;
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
            // Major 3, Minor 1, Type A, Build 5 gives "V3_1A5". The enum prints by name.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}
