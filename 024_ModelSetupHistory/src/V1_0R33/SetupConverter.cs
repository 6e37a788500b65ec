/*
 * Converts the previous version's software information setup into this version's type. It copies
 * the four version numbers and the application name, builds a full version string from the numbers
 * and maps the application type.
 */
using ModelSetupHistory.V1_0R32.Setup.Layout;
using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Configuration;
using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace ModelSetupHistory.V1_0R33
{
    static class SetupConverter
    {
        public static Setup.SoftwareInformationSetup Convert(ModelSetupHistory.V1_0R32.Setup.SoftwareInformationSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                // Null input yields null rather than an empty setup.
                return null;
            }
            var r = new Setup.SoftwareInformationSetup();

            // Built from the four numbers with a fixed -unknown marker; for 1, 0, 33 and 5 the
            // result is 1.0.33-unknown.5.
            r.FullSoftwareVersion = string.Format("{0}.{1}.{2}-unknown.{3}",
                setup.MajorVersion, setup.MinorVersion, setup.BuildVersion, setup.RevisionVersion);
            r.ApplicationId = ConvertApplicationType(setup.ApplicationId);
            r.BuildVersion = setup.BuildVersion;
            r.MajorVersion = setup.MajorVersion;
            r.MinorVersion = setup.MinorVersion;
            r.RevisionVersion = setup.RevisionVersion;
            r.ApplicationName = setup.ApplicationName;
            return r;
        }

        private static Setup.Enums.ApplicationType ConvertApplicationType(ModelSetupHistory.V1_0R32.Setup.Enums.ApplicationType previousType)
        {
            // Only MXU has a counterpart here; every other previous value maps to Unknown.
            if (previousType == ModelSetupHistory.V1_0R32.Setup.Enums.ApplicationType.MXU)
            {
                return Setup.Enums.ApplicationType.MXU;
            }
            return Setup.Enums.ApplicationType.Unknown;
        }
    }
}
