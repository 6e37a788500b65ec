/*
 * Records the application identifier and name with four version numbers, and gives them exact
 * equality, a combined hash and a copy.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    using System;
    using Enums;

    public class SoftwareInformationSetup : IEquatable<SoftwareInformationSetup>
    {
        public ApplicationType ApplicationId;
        public string ApplicationName = "";
        public int MajorVersion;
        public int MinorVersion;
        public int RevisionVersion;
        public int BuildVersion;

        public bool Equals(SoftwareInformationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // There is no reference shortcut, so every field is compared. The name uses ordinal
            // string equality.
            return ApplicationId == other.ApplicationId && ApplicationName == other.ApplicationName && MajorVersion == other.MajorVersion &&
                   MinorVersion == other.MinorVersion && RevisionVersion == other.RevisionVersion && BuildVersion == other.BuildVersion;
        }

        public override bool Equals(object other)
        {
            return Equals(other as SoftwareInformationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each following step multiplies the running hash by 397 and XORs in the next
                // field, wrapping on overflow under unchecked. With a running hash h and
                // MajorVersion 2, the next value is h*397 ^ 2.
                int hash = ApplicationId.GetHashCode();
                // A null name contributes 0, so the hash still works if ApplicationName is set to
                // null.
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
            // Copying the fields is a complete copy because the only reference field is an
            // immutable string.
            return new SoftwareInformationSetup()
            {
                ApplicationId = ApplicationId,
                ApplicationName = ApplicationName,
                MajorVersion = MajorVersion,
                MinorVersion = MinorVersion,
                RevisionVersion = RevisionVersion,
                BuildVersion = BuildVersion,
            };
        }
    }
}
