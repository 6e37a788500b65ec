/*
 * Records an application's ID, its name and four version numbers, with equality over all six
 * fields and a hash that matches it.
 */
using ModelSetupHistory.V1_0R27.Setup.Enums;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public class SoftwareInformationSetup : System.IEquatable<SoftwareInformationSetup>
    {
        public ApplicationType ApplicationId;
        public string ApplicationName = "";
        public int MajorVersion;
        public int MinorVersion;
        public int RevisionVersion;
        public int BuildVersion;

        public bool Equals(SoftwareInformationSetup other)
        {
            // ApplicationName uses ordinal string equality, where null equals only null; it starts
            // as an empty string rather than null.
            return other != null && this.ApplicationId == other.ApplicationId
                && this.ApplicationName == other.ApplicationName
                && this.MajorVersion == other.MajorVersion
                && this.MinorVersion == other.MinorVersion
                && this.RevisionVersion == other.RevisionVersion
                && this.BuildVersion == other.BuildVersion
                ;
        }

        public override bool Equals(object other)
        {
            return Equals(other as SoftwareInformationSetup);
        }

        public override int GetHashCode()
        {
            // Each step multiplies by 397 and XORs in the next field; unchecked lets the product
            // wrap instead of throwing in a checked build. Multiplication binds first: a running
            // hash of 1 and a MajorVersion of 2 give 397 ^ 2 = 399.
            unchecked
            {
                int hash = this.ApplicationId.GetHashCode();
                // A null name adds 0, which fits Equals, where two null names are equal.
                hash = hash * 397 ^ (this.ApplicationName != null ? this.ApplicationName.GetHashCode() : 0);
                hash = hash * 397 ^ this.MajorVersion;
                hash = hash * 397 ^ this.MinorVersion;
                hash = hash * 397 ^ this.RevisionVersion;
                hash = hash * 397 ^ this.BuildVersion;
                return hash;
            }
        }

        //There was inconsistent use of cloning data for group create / modified by groupID a unique clone of data was being required in each view subscription
        public SoftwareInformationSetup Clone()
        {
            // Every field is a value type or a string, so the copy shares nothing that can be
            // changed in place.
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
};
