using System;
using System.Linq;
using Minoza.Model.Version;

namespace Minoza.Model.Validation
{
    /// <summary>
    /// What the setup validation accepts on this instrument.
    /// </summary>
    internal static class ValidationInformationFactory
    {
        /// <summary>
        /// Setups of the instrument's own module, data of any known module, from any known
        /// platform and application.
        /// </summary>
        public static ValidationInformation CreateSetupValidationInformation(ModuleType currentModule)
        {
            var validationInformation = new ValidationInformation();

            foreach (var platform in Enum.GetValues(typeof(PlatformType)).Cast<PlatformType>().Where(platform => platform != PlatformType.Unknown))
                validationInformation.SupportedPlatforms.Add(platform);

            validationInformation.SupportedModulesForSetup.Add(currentModule);

            foreach (var module in Enum.GetValues(typeof(ModuleType)).Cast<ModuleType>().Where(module => module != ModuleType.Unknown))
                validationInformation.SupportedModulesForData.Add(module);

            foreach (var application in Enum.GetValues(typeof(ApplicationType)).Cast<ApplicationType>().Where(application => application != ApplicationType.Unknown))
                validationInformation.SupportedApplications.Add(new ApplicationInformation(application, 0, 0));

            return validationInformation;
        }
    }
}
