/*
 * Identifies the application that produced a setup by type, name and four version numbers. It
 * offers exact value equality, a hash over all six fields and a field-by-field copy.
 * Equals(object) forwards to the typed Equals through an as-cast, so an object of any other type
 * compares unequal.
 */
using ModelSetupHistory.V1_0R18.Setup.Enums;

namespace ModelSetupHistory.V1_0R18.Setup
{
    public class SoftwareInformationSetup : System.IEquatable<SoftwareInformationSetup>
    {
        #region Fields

        public ApplicationType ApplicationId;
        /// <summary>
        /// The name starts empty rather than null, though the hash still guards against a null
        /// name.
        /// </summary>
        public string ApplicationName = "";
        public int MajorVersion;
        public int MinorVersion;
        public int RevisionVersion;
        public int BuildVersion;

        #endregion Fields

        public bool Equals(SoftwareInformationSetup other)
        {
            // All six fields must match, so a setup saved by another build of the same application
            // compares unequal. A null other compares unequal.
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
                // Each step multiplies by 397 before XOR-ing in the next field, so the same number
                // in different fields tends to shift the hash differently. A null name contributes
                // 0, and unchecked lets the products wrap.
                hash = hash * 397 ^ (ApplicationName != null ? ApplicationName.GetHashCode() : 0);
                hash = hash * 397 ^ MajorVersion;
                hash = hash * 397 ^ MinorVersion;
                hash = hash * 397 ^ RevisionVersion;
                hash = hash * 397 ^ BuildVersion;
                return hash;
            }
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public SoftwareInformationSetup Clone()
        {
            // Every field is a value or an immutable string, so this field-by-field copy already
            // gives an independent object.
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
