/*
 * Records an application id, a name and a four-part version, with field-wise equality, a combined
 * hash and a field copy.
 */
using System;
using ModelSetupHistory.V1_0R22.Setup.Enums;

namespace ModelSetupHistory.V1_0R22.Setup
{
    public class SoftwareInformationSetup : IEquatable<SoftwareInformationSetup>
    {
        public ApplicationType ApplicationId;
        /// <summary>
        /// Starts empty rather than null; if it is set to null, both Equals and GetHashCode still
        /// handle it.
        /// </summary>
        public string ApplicationName = "";
        public int MajorVersion;
        public int MinorVersion;
        public int RevisionVersion;
        public int BuildVersion;

        public bool Equals(SoftwareInformationSetup other)
        {
            // Names are compared with string ==, which is ordinal and case-sensitive; there is no
            // reference shortcut, so the same instance still walks every field.
            return other != null && ApplicationId == other.ApplicationId &&
                ApplicationName == other.ApplicationName &&
                MajorVersion == other.MajorVersion &&
                MinorVersion == other.MinorVersion &&
                RevisionVersion == other.RevisionVersion &&
                BuildVersion == other.BuildVersion;
        }

        public override bool Equals(object other)
        {
            return Equals(other as SoftwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply wrap instead of throwing when overflow checking
            // is enabled.
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field. With the id hashing to 0
                // and a null name the hash stays 0; MajorVersion 1 gives 1, and MinorVersion 2
                // gives 397^2 = 399.
                int hash = ApplicationId.GetHashCode();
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
            // Strings are immutable, so sharing ApplicationName is enough to make the copy
            // independent.
            return new SoftwareInformationSetup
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
