/*
 * Records which application produced a setup: its ID, its name, four numeric version parts and a
 * full version string. Equality, hashing and copying all cover these seven fields.
 */
using ModelSetupHistory.V1_0R34.Setup.Enums;


namespace ModelSetupHistory.V1_0R34.Setup
{
    public class SoftwareInformationSetup: System.IEquatable<SoftwareInformationSetup>
    {
        public ApplicationType ApplicationId;
        /// <summary>
        /// Defaults to an empty string, while FullSoftwareVersion defaults to null, and string ==
        /// treats null and empty as different.
        /// </summary>
        public string ApplicationName = string.Empty;
        public int MajorVersion;
        public int MinorVersion;
        public int RevisionVersion;
        public int BuildVersion;
        public string FullSoftwareVersion;

        public bool Equals(SoftwareInformationSetup other)
        {
            // String fields use ordinal, case-sensitive ==, so names that differ only in letter
            // case are different.
            return other != null && ApplicationId == other.ApplicationId && ApplicationName == other.ApplicationName && MajorVersion == other.MajorVersion && MinorVersion == other.MinorVersion && RevisionVersion == other.RevisionVersion &&
                   BuildVersion == other.BuildVersion && FullSoftwareVersion == other.FullSoftwareVersion ;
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
                // A null name adds 0 here instead of throwing.
                hash = hash * 397 ^ (ApplicationName != null ? ApplicationName.GetHashCode() : 0);
                // Because * binds before ^, each step is (hash * 397) ^ part. For example, a
                // running hash of 2 and a MajorVersion of 5 give 794 ^ 5 = 799.
                hash = hash * 397 ^ MajorVersion;
                hash = hash * 397 ^ MinorVersion;
                hash = hash * 397 ^ RevisionVersion;
                hash = hash * 397 ^ BuildVersion;
                hash = hash * 397 ^ (FullSoftwareVersion != null ? FullSoftwareVersion.GetHashCode() : 0);
                return hash;
            }
        }

        public SoftwareInformationSetup Clone()
        {
            // Copies the seven fields one to one, the same set that Equals compares and
            // GetHashCode mixes.
            return new SoftwareInformationSetup
            {
                ApplicationId = ApplicationId,
                ApplicationName = ApplicationName,
                MajorVersion = MajorVersion,
                MinorVersion = MinorVersion,
                RevisionVersion = RevisionVersion,
                BuildVersion = BuildVersion,
                FullSoftwareVersion = FullSoftwareVersion
            };
        }
    }
}
