/*
 * Tracks the running application's identity and version alongside the version a loaded setup was
 * written with. The two versions start equal at construction, and ApplySetup replaces only the
 * setup version. ExtractSetup fills a caller-supplied setup in place and always writes the running
 * application's version. A saved setup therefore records the software that saved it, not the one
 * that first produced it.
 */
using Minoza.BusinessCore;
using Minoza.Model.Setup;
using Minoza.Model.Setup.Enums;
using Minoza.Model.Version;
using static Minoza.Model.File.SetupEnumsConverter;

namespace Minoza.Model.Version
{
    internal class SoftwareInformationSettings : ISoftwareInformationSettings
    {
        public ApplicationType ApplicationId { get; private set; }
        public string ApplicationName { get; private set; }
        public IVersionInformation CurrentApplicationVersion { get; private set; }
        public IVersionInformation CurrentSetupVersion { get; private set; }


        internal SoftwareInformationSettings(ISystemInformation systemInformations)
        {
            ApplicationId = systemInformations.ApplicationType;
            ApplicationName = systemInformations.ApplicationName;
            CurrentApplicationVersion = systemInformations.VersionInformation;
            // Until a setup is applied, the setup version is the same object as the application
            // version.
            CurrentSetupVersion = CurrentApplicationVersion;
        }

        public void ApplySetup(Setup.SoftwareInformationSetup setup)
        {
            CurrentSetupVersion = VersionInformation.FromSoftwareInformationSetup(setup);
        }

        /// <summary>
        /// Writes into the given object rather than returning a new one, so the caller's other
        /// setup fields are left as they are.
        /// </summary>
        internal void ExtractSetup(SoftwareInformationSetup setup)
        {
            setup.ApplicationId = ApplicationId.Convert();
            setup.ApplicationName = ApplicationName;
            setup.MajorVersion = CurrentApplicationVersion.RawVersion.MajorVersion;
            setup.MinorVersion = CurrentApplicationVersion.RawVersion.MinorVersion;
            setup.BuildVersion = CurrentApplicationVersion.RawVersion.BuildVersion;
            setup.RevisionVersion = CurrentApplicationVersion.RawVersion.RevisionVersion;
            setup.FullSoftwareVersion = CurrentApplicationVersion.FullSoftwareVersion;
        }
    }
}
