/*
 * Identifies an application by name, id and a four-part version, with value equality over all six
 * fields, a matching hash and a field copy.
 */
namespace ModelSetupHistory.V1_0R24.Setup
{
    using ModelSetupHistory.V1_0R24.Setup.Enums;

    public class SoftwareInformationSetup : System.IEquatable<SoftwareInformationSetup>
    {
        /// <summary>
        /// Initialized so that a new instance does not start with a null name.
        /// </summary>
        public string ApplicationName = "";
        public ApplicationType ApplicationId;
        public int MajorVersion;
        public int MinorVersion;
        public int RevisionVersion;
        public int BuildVersion;

        public bool Equals(SoftwareInformationSetup other)
        {
            // Names are compared with string ==, which is ordinal and case-sensitive.
            return other != null && ApplicationId == other.ApplicationId && ApplicationName == other.ApplicationName &&
                   MajorVersion == other.MajorVersion && MinorVersion == other.MinorVersion &&
                   RevisionVersion == other.RevisionVersion && BuildVersion == other.BuildVersion;
        }

        public override bool Equals(object other)
        {
            return Equals(other as SoftwareInformationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = ApplicationId.GetHashCode();
                // Multiplication binds tighter than ^, so each step is (hash * 397) ^ next. A null
                // name adds 0, and unchecked lets the product wrap.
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
            return new SoftwareInformationSetup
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
