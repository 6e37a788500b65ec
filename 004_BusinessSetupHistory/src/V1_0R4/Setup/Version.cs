/*
 * Holds a four-part version number with field-by-field value equality and a compact text form. The
 * copy constructor copies each field and needs a non-null source.
 */
namespace BusinessSetupHistory.V1_0R4.Setup
{
    public class Version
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

        public Version() { }

        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public override int GetHashCode()
        {
            // XOR of the four fields: for 1, 0, R, 4 it is 1^0^3^4 = 6, since R is the fourth enum
            // member and so has value 3.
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
                return true;

            return
                Major == version.Major &&
                Minor == version.Minor &&
                Type == version.Type &&
                Build == version.Build;
        }

        public override string ToString()
        {
            // Major 1, Minor 0, Type R and Build 4 format as V1_0R4.
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}
