/*
 * Converts ModelSetup objects to and from byte buffers and translates between file-section
 * versions and model versions. Two tables link model build types to version qualifiers, one in
 * each direction. Deserialize rebuilds the model version string and hands the buffer to
 * SetupXmlParser together with the version-history converters, which report the conversions
 * applied. Serialize writes the setup through the XML parser into a memory stream.
 */
namespace Minoza.FileAccess.Serializers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Minoza.Foundation.ExtensibleFile;
    using Minoza.Model.Setup;

    using ModelSetupModel = Minoza.Model.Setup.ModelSetup;
    using Version = Minoza.Foundation.ExtensibleFile.Version;
    using VersionModel = Minoza.Model.Setup.Version;

    internal static class ModelSetupSerializer
    {
        /// <summary>
        /// 2097152 bytes is 2 MiB, the stream's initial capacity; the stream still grows if a setup
        /// is larger.
        /// </summary>
        private const int DefaultBufferSize = 2097152;

        /// <summary>
        /// The two tables must stay exact inverses; a build type or qualifier missing from one of
        /// them makes the matching lookup throw.
        /// </summary>
        private static readonly Dictionary<VersionModel.BuildType, VersionQualifier> ModelQualifiers = new Dictionary<Minoza.Model.Setup.Version.BuildType, VersionQualifier>
        {
            { VersionModel.BuildType.A, VersionQualifier.Alpha },
            { VersionModel.BuildType.B, VersionQualifier.Beta },
            { VersionModel.BuildType.D, VersionQualifier.Developement },
            { VersionModel.BuildType.R, VersionQualifier.Release },
        };

        private static readonly Dictionary<VersionQualifier, VersionModel.BuildType> ModelQualifiersInverse = new Dictionary<VersionQualifier, VersionModel.BuildType>
        {
            { VersionQualifier.Alpha, VersionModel.BuildType.A },
            { VersionQualifier.Beta, VersionModel.BuildType.B },
            { VersionQualifier.Developement, VersionModel.BuildType.D },
            { VersionQualifier.Release, VersionModel.BuildType.R },
        };

        internal static ModelSetup Deserialize(byte[] buffer, Version version, out List<string> conversions)
        {
            // The qualifier-to-build-type step searches ModelQualifiers by value, so a qualifier
            // absent from the table makes First throw InvalidOperationException. The file's
            // Revision becomes the model's Build.
            VersionModel modelHardwareInformationSetupVersion = new VersionModel
            {
                Major = version.Major,
                Minor = version.Minor,
                Type = ModelQualifiers.First(pair => pair.Value == version.Qualifier).Key,
                Build = version.Revision,
            };

            // On a failed parse the method returns null, and conversions is still set by the
            // parser's out argument.
            if (!SetupXmlParser.TryParseSetup<ModelSetupModel>(buffer, modelHardwareInformationSetupVersion.ToString(), out var setup, out conversions, ModelSetupHistory.Versions.Converters))
            {
                return null;
            }

            return setup;
        }

        internal static byte[] Serialize(ModelSetup setup)
        {
            using (var memoryStream = new MemoryStream(DefaultBufferSize))
            {
                JunkyParser.Xml.Parser.Save(memoryStream, setup);
                // ToArray copies only the bytes written, not the 2 MiB capacity.
                return memoryStream.ToArray();
            }
        }

        internal static Version ToVersion(VersionModel version)
        {
            // An unmapped build type throws KeyNotFoundException from the dictionary indexer.
            return new Version(version.Major, version.Minor, ModelQualifiers[version.Type], version.Build);
        }

        internal static VersionModel FromVersion(Version version)
        {
            return new VersionModel
            {
                Major = version.Major,
                Minor = version.Minor,
                Type = ModelQualifiersInverse[version.Qualifier],
                Build = version.Revision,
            };
        }
    }
}
