/*
 * Identifies an application by id, name and a four-part version, with field-by-field equality, a
 * combined hash and a copy. Equals compares the name with the string == operator, so names must
 * match exactly, case included.
 */
using System;
using ModelSetupHistory.V1_0R28.Setup.Enums;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class SoftwareInformationSetup : IEquatable<SoftwareInformationSetup>
    {
        public ApplicationType ApplicationId { get; set; }
        public string ApplicationName { get; set; } = "";

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }

        public int RevisionVersion { get; set; }

        public int BuildVersion { get; set; }

        /// <inheritdoc />
        public bool Equals(SoftwareInformationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // No reference shortcut is taken; an instance still equals itself because every field
            // matches.
            return ApplicationId == other.ApplicationId && ApplicationName == other.ApplicationName &&
                   MajorVersion == other.MajorVersion && MinorVersion == other.MinorVersion &&
                   RevisionVersion == other.RevisionVersion && BuildVersion == other.BuildVersion;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as SoftwareInformationSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = ApplicationId.GetHashCode();
                // Multiplication binds before XOR, so each step is (hash * 397) ^ next; a null
                // name contributes 0 instead of throwing.
                hash = hash * 397 ^ (ApplicationName != null ? ApplicationName.GetHashCode() : 0);
                hash = hash * 397 ^ MajorVersion;
                hash = hash * 397 ^ MinorVersion;
                hash = hash * 397 ^ RevisionVersion;
                hash = hash * 397 ^ BuildVersion;
                // The hash covers all six fields Equals compares, so equal setups always hash the
                // same.
                return hash;
            }
        }

        /// <summary>
        ///     Clone the <see cref="SoftwareInformationSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public SoftwareInformationSetup Clone()
        {
            // Strings are immutable, so sharing ApplicationName leaves the copy independent of the
            // source.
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
