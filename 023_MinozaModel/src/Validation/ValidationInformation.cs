/*
 * Holds validation criteria: supported platforms, modules for setups and for data, and
 * applications, each with a minimum major and minor version. The collections are get-only but
 * mutable and start empty, never null. The sets drop duplicates, while the application list keeps
 * them.
 */
using System;
using System.Collections.Generic;

using Minoza.Model.Version;


namespace Minoza.Model.Validation
{
    public class ApplicationInformation
    {
        public ApplicationInformation(ApplicationType applicationType, Int32 minimumMajorVersion, Int32 minimumMinorVersion)
        {
            ApplicationType = applicationType;
            MinimumMajorVersion = minimumMajorVersion;
            MinimumMinorVersion = minimumMinorVersion;
        }

        public ApplicationType ApplicationType { get; set; }
        public Int32 MinimumMajorVersion { get; set; }
        public Int32 MinimumMinorVersion { get; set; }
    }

    public class ValidationInformation
    {
        public HashSet<PlatformType> SupportedPlatforms { get; } = new HashSet<PlatformType>();

        public HashSet<ModuleType> SupportedModulesForSetup { get; } = new HashSet<ModuleType>();

        public HashSet<ModuleType> SupportedModulesForData { get; } = new HashSet<ModuleType>();

        public List<ApplicationInformation> SupportedApplications { get; } = new List<ApplicationInformation>();
    }
}
