/*
 * Reports this program as the MXU application named Minoza. Its version information comes from a
 * setup that sets only major version 1 and the full version string.
 */
using Minoza.Model.Setup;
using Minoza.Model.Version;

namespace Minoza.Start
{
    /// <summary>
    /// This program is the instrument's (MXU) application, release 1.0.
    /// </summary>
    public sealed class SystemInformation : ISystemInformation
    {
        public ApplicationType ApplicationType => ApplicationType.MXU;
        public string ApplicationName => "Minoza";
        /// <summary>
        /// Built once per instance, so every get returns the same object.
        /// </summary>
        public IVersionInformation VersionInformation { get; } = Model.Version.VersionInformation.FromSoftwareInformationSetup(
            new SoftwareInformationSetup { MajorVersion = 1, FullSoftwareVersion = "1.0.0-release.0" });
    }
}
