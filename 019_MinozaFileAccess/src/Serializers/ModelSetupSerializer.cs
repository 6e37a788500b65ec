/*
 * Converts a model setup to and from its stored form: bytes plus a file container version.
 * Deserialize turns the container version into a setup Version and passes it to SetupXmlParser
 * with the model converter history, so older setups come back upgraded. Serialize writes the setup
 * as XML into memory. The two private dictionaries map build types to qualifiers and back, so each
 * must stay the exact inverse of the other.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Minoza.BusinessCore.Setup;
using Minoza.Foundation.ExtensibleFile;
using Minoza.Model.Setup;
using Minoza.SetupHistoryConverter;
using Version = Minoza.BusinessCore.Setup.Version;

namespace Minoza.FileAccess.Serializers
{
    public static class ModelSetupSerializer
    {
        public static ModelSetup Deserialize(byte[] buffer, Foundation.ExtensibleFile.Version version, out List<string> conversions)
        {
            // This is a reverse lookup through First, which throws InvalidOperationException when
            // the qualifier is not Release, Alpha, Beta or UM. The container's Revision becomes
            // Build.
            var mcVersion = new Version { Major = version.Major, Minor = version.Minor, Type = ModelQualifiers.First(pair => pair.Value == version.Qualifier).Key, Build = version.Revision };
            if (!SetupXmlParser.TryParseSetup(buffer, $"{mcVersion}", out ModelSetup setup, out conversions, ModelSetupHistory.Versions.Converters))
            {
                // Null means parsing or conversion failed. The conversions list is still set by
                // TryParseSetup.
                return null;
            }

            return setup;
        }

        public static byte[] Serialize(ModelSetup setup)
        {
            // The capacity only presizes the buffer. ToArray returns just the bytes that were
            // written.
            using (var stream = new MemoryStream(capacity: 2 * 1024 * 1024))
            {
                JunkyParser.Xml.Parser.Save(stream, setup);

                return stream.ToArray();
            }
        }

        /// <summary>
        /// ToVersion indexes this dictionary, so an unmapped build type throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Version.BuildType, VersionQualifier> ModelQualifiers = new Dictionary<Version.BuildType, VersionQualifier>
        {
            {Version.BuildType.Release, VersionQualifier.Release}, 
            {Version.BuildType.Alpha, VersionQualifier.Alpha}, 
            {Version.BuildType.Beta, VersionQualifier.Beta}, 
            {Version.BuildType.UM, VersionQualifier.UM}, 
        };

        internal static Foundation.ExtensibleFile.Version ToVersion(Version version)
        {
            return new Foundation.ExtensibleFile.Version(version.Major,version.Minor,ModelQualifiers[version.Type],version.Build);
        }

        /// <summary>
        /// FromVersion reads this dictionary, while Deserialize searches the forward one. The two
        /// must list the same pairs.
        /// </summary>
        private static readonly Dictionary<VersionQualifier, Version.BuildType> ModelQualifiersInverse = new Dictionary<VersionQualifier, Version.BuildType>
        {
            {VersionQualifier.Release, Version.BuildType.Release}, 
            {VersionQualifier.Alpha, Version.BuildType.Alpha}, 
            {VersionQualifier.Beta, Version.BuildType.Beta}, 
            {VersionQualifier.UM, Version.BuildType.UM}, 
        };

        internal static Version FromVersion(Foundation.ExtensibleFile.Version version)
        {
            return new Version { Major = version.Major, Minor = version.Minor, Type = ModelQualifiersInverse[version.Qualifier], Build = version.Revision };
        }
    }
}
