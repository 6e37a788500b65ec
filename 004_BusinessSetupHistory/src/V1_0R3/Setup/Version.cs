/*
 * Holds a four-part version (major, minor, build type, build) with value equality and a compact
 * text form.
 */
namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class Version
    {
        public enum BuildType { D, A, B, R }
        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version() { }

        /// <summary>
        /// Copies all four fields; a null argument throws NullReferenceException.
        /// </summary>
        public Version(Version other)
        {
            this.Major = other.Major;
            this.Minor = other.Minor;
            this.Type = other.Type;
            this.Build = other.Build;
        }


        public override int GetHashCode()
        {
            // XORs the four parts, so equal versions always hash equally; for example 1, 0, R, 3
            // gives 1 ^ 0 ^ 3 ^ 3 = 1.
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
            return Major == version.Major
                   && Minor == version.Minor 
                   && Type == version.Type 
                   && Build == version.Build;
        }

        public override string ToString()
        {
            // Produces text such as V1_0R3 for Major 1, Minor 0, Type R and Build 3, since the
            // enum prints by its name.
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}
