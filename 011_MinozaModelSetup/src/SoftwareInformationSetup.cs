/*
 * Records the application identity and version numbers stored with a setup; all seven fields take
 * part in equality and the hash, and Clone copies them into a new instance.
 */
using System;
using Enums = Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup
{
    public class SoftwareInformationSetup : IEquatable<SoftwareInformationSetup>
    {
        public Enums.ApplicationType ApplicationId;
        /// <summary>
        /// Starts as an empty string rather than null; a null name is still compared by value and
        /// hashes as 0.
        /// </summary>
        public string ApplicationName = "";
        public int MajorVersion;
        public int MinorVersion;
        public int RevisionVersion;
        public int BuildVersion;
        public string FullSoftwareVersion;

        public bool Equals(SoftwareInformationSetup other)
        {
            // String fields use ordinal value comparison, where two nulls are equal, and a null
            // argument returns false before any field is read.
            return other != null
                   && ApplicationId == other.ApplicationId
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
                int hash = ApplicationId.GetHashCode();
                // Multiplication binds tighter than XOR, so each step computes (hash * 397) ^
                // next; a null string contributes 0.
                hash = hash * 397 ^ (ApplicationName != null ? ApplicationName.GetHashCode() : 0);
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
