/*
 * Records which application and which four-part build a setup belongs to. Equality compares all
 * six fields, and the hash is built from the same fields, so equal instances hash alike and can
 * serve as dictionary or set keys.
 */
namespace ModelSetupHistory.V1_0R16.Setup
{
    /// <summary>
    /// Application identity and a four-part version number. All fields are values or immutable
    /// strings, so Clone gives an independent copy.
    /// </summary>
    public class SoftwareInformationSetup : System.IEquatable<SoftwareInformationSetup>
    {
        public Enums.ApplicationType ApplicationId;
        public string ApplicationName = "";
        public int MajorVersion;
        public int MinorVersion;
        public int RevisionVersion;
        public int BuildVersion;


        /// <summary>
        /// Compares all six fields. A null argument is never equal, and string == matches names by
        /// exact ordinal text, so names that differ only in case are unequal.
        /// </summary>
        public bool Equals(SoftwareInformationSetup? other)
        {
            if (other == null)
            {
                return false;
            }

            return
                ApplicationId == other.ApplicationId &&
                ApplicationName == other.ApplicationName &&
                MajorVersion == other.MajorVersion &&
                MinorVersion == other.MinorVersion &&
                RevisionVersion == other.RevisionVersion &&
                BuildVersion == other.BuildVersion;
        }

        public override bool Equals(object? other)
        {
            // An object of another type casts to null and so compares unequal.
            return Equals(other as SoftwareInformationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = ApplicationId.GetHashCode();
                // Each step multiplies by 397 and XORs in the next field, using 0 for a null name.
                // unchecked lets the multiply wrap instead of throwing when overflow checking is
                // on.
                hash = hash * 397 ^ (ApplicationName != null ? ApplicationName.GetHashCode() : 0);
                hash = hash * 397 ^ MajorVersion;
                hash = hash * 397 ^ MinorVersion;
                hash = hash * 397 ^ RevisionVersion;
                hash = hash * 397 ^ BuildVersion;
                return hash;
            }
        }

        public SoftwareInformationSetup Clone()
        {
            return new SoftwareInformationSetup()
            {
                ApplicationId = ApplicationId,
                ApplicationName = ApplicationName,
                MajorVersion = MajorVersion,
                MinorVersion = MinorVersion,
                RevisionVersion = RevisionVersion,
                BuildVersion = BuildVersion
            };
        }
    }
}
