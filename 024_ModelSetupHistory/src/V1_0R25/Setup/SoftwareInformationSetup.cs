/*
 * Identifies the application and its four-part version number, with full field equality, a
 * matching hash and a plain copy.
 */
using ModelSetupHistory.V1_0R25.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class SoftwareInformationSetup : IEquatable<SoftwareInformationSetup>
    {
        public ApplicationType ApplicationId;
        /// <summary>
        /// Starts as an empty string, but the hash still tolerates null.
        /// </summary>
        public string ApplicationName = "";

        public int MajorVersion;
        public int MinorVersion;
        public int RevisionVersion;
        public int BuildVersion;

        #region IEquatable
        public bool Equals(SoftwareInformationSetup other)
        {
            // All six fields must match; the name comparison is ordinal and case-sensitive, as
            // string == is.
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
            unchecked
            {
                // The hash accumulates by multiplying by 31. After ApplicationId it is 17 * 31 + h
                // = 527 + h, and each later field multiplies the running value by 31 before adding
                // its own. unchecked lets large values wrap instead of throwing.
                int hash = 17;
                hash = hash * 31 + ApplicationId.GetHashCode();
                hash = hash * 31 + (ApplicationName == null ? 0 : ApplicationName.GetHashCode());
                hash = hash * 31 + MajorVersion;
                hash = hash * 31 + MinorVersion;
                hash = hash * 31 + RevisionVersion;
                hash = hash * 31 + BuildVersion;
                return hash;
            }
        }
        #endregion

        public SoftwareInformationSetup Clone()
        {
            // All fields are value types or an immutable string, so the copy is independent of the
            // source.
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
