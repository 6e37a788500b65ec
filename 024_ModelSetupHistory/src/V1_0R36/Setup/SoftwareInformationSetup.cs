using ModelSetupHistory.V1_0R36.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    /// <summary>
    /// Identifies the application that wrote the setup. ModelSetup.Equals compares it strictly, and
    /// EqualsWithExclusions ignores it.
    /// </summary>
    public class SoftwareInformationSetup : IEquatable<SoftwareInformationSetup>
    {
        public ApplicationType ApplicationId;

        // Application name : OmniScan X3, UltraVision, etc.
        public string ApplicationName = "";

        // The software version : major = V2 , minor = R1 etc.
        public int MajorVersion;

        // For TestSoftware this is minor , for DeviceSoftware this is the device type ie 16/64/128/32PR/16RTD 
        public int MinorVersion;

        // For TestSoftware this is revision, for DeviceSoftware this is the probe type ie PAUT,UT,ECT 
        public int RevisionVersion;

        // For TestSoftware this is build, for DeviceSoftware this is device version type :
        // A Device is prototype , B is engeeniring build and R is released
        public int BuildVersion;

        // Full software version
        public string FullSoftwareVersion;

        public bool Equals(SoftwareInformationSetup other)
        {
            // Every field must match. Strings are compared ordinally, and null differs from an
            // empty string, so an unset FullSoftwareVersion does not match "".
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
            // All fields are value types or immutable strings, so a member-wise copy is already a
            // full clone.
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
