/*
 * Records which application and software version a setup belongs to, with value equality, a
 * matching hash and a field-by-field copy. Equals, GetHashCode and Clone each cover the same seven
 * fields. Any new field must go into all three so that equal objects keep equal hashes and copies
 * stay complete.
 */
using System;

using static Minoza.SetupHistoryConverter.ReflectionConverter;

using ModelSetupHistory.V1_0R35.Setup.Enums;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class SoftwareInformationSetup : IEquatable<SoftwareInformationSetup>
    {
        public ApplicationType ApplicationId;

        public int MajorVersion;

        public int MinorVersion;

        public int RevisionVersion;

        public int BuildVersion;

        public string FullSoftwareVersion;

        public bool Equals(SoftwareInformationSetup other)
        {
            // String fields are compared with ==, which is ordinal and case-sensitive. A null name
            // therefore differs from the default empty name.
            return other != null && ApplicationId == other.ApplicationId
                && ApplicationName == other.ApplicationName
                && MajorVersion == other.MajorVersion
                && MinorVersion == other.MinorVersion
                && RevisionVersion == other.RevisionVersion
                && BuildVersion == other.BuildVersion
                && FullSoftwareVersion == other.FullSoftwareVersion;
        }

        public override bool Equals(object other)
        {
            return Equals(other as SoftwareInformationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Seeds the hash with 17 and folds in each field by multiplying by 31 and adding;
                // null strings count as 0, and unchecked lets the sum wrap.
                int hash = 17;
                hash = hash * 31 + ApplicationId.GetHashCode();
                hash = hash * 31 + (ApplicationName == null ? 0 : ApplicationName.GetHashCode());
                hash = hash * 31 + MajorVersion;
                hash = hash * 31 + MinorVersion;
                hash = hash * 31 + RevisionVersion;
                hash = hash * 31 + BuildVersion;
                hash = hash * 31 + (FullSoftwareVersion == null ? 0 : FullSoftwareVersion.GetHashCode());
                return hash;
            }
        }

        public SoftwareInformationSetup Clone()
        {
            // Strings are immutable, so sharing them keeps the copy independent of the original.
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

        public string ApplicationName = "";
    }
}
