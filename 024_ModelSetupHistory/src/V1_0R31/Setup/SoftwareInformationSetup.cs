/*
 * Records an application identifier, a legacy name and a four-part version number. Equality
 * compares all six fields, and Clone copies them one by one. Equals, GetHashCode and Clone each
 * list the fields separately, so a new field has to be added to all three.
 */
using System;

// ReSharper disable InconsistentNaming
namespace ModelSetupHistory.V1_0R31.Setup
{
    public class SoftwareInformationSetup :
        IEquatable<SoftwareInformationSetup>
    {
        /// <summary>
        /// Starts as enum value 0, whatever member that names. The numeric fields also start at 0
        /// and ApplicationName starts empty.
        /// </summary>
        public ModelSetupHistory.V1_0R31.Setup.Enums.ApplicationType ApplicationId = 0;
        /// <summary>
        /// This value is deprecated since version 1.0R7 and should not be used. It becomes not necessary as use of <see cref="ApplicationId"/> should be preferred.
        /// </summary>
        public string ApplicationName = "";
        public int MajorVersion = 0;
        public int MinorVersion = 0;
        public int RevisionVersion = 0;
        public int BuildVersion = 0;
        public bool Equals(SoftwareInformationSetup other)
        {
            // The string == used on ApplicationName is ordinal, and it treats two null names as
            // equal.
            return other != null &&
                ApplicationId == other.ApplicationId &&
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
                int hash = ApplicationId.GetHashCode();
                hash = hash * 397 ^ (ApplicationName != null ? ApplicationName.GetHashCode() : 0);
                hash = hash * 397 ^ MajorVersion;
                hash = hash * 397 ^ MinorVersion;
                hash = hash * 397 ^ RevisionVersion;
                hash = hash * 397 ^ BuildVersion;
                return hash;
            }
        }

        /// <summary>
        /// The name is copied as a reference, and strings are immutable.
        /// </summary>
        public SoftwareInformationSetup Clone()
        {
            return new SoftwareInformationSetup
            {
                ApplicationId = ApplicationId, ApplicationName = ApplicationName,
                MajorVersion = MajorVersion, MinorVersion = MinorVersion, RevisionVersion = RevisionVersion, BuildVersion = BuildVersion
            };
        }
    }
}
