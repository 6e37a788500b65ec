/*
 * Converts a business setup to and from its stored form: bytes plus a file container version.
 * Deserialize turns the container version into a setup Version and passes it to SetupXmlParser
 * with the business converter history, so older setups come back upgraded. Serialize writes the
 * setup as XML into memory. The two private dictionaries map build types to qualifiers and back,
 * so each must stay the exact inverse of the other.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Minoza.BusinessCore.Setup;
using Minoza.Foundation.ExtensibleFile;
using Minoza.SetupHistoryConverter;
using Version = Minoza.BusinessCore.Setup.Version;

namespace Minoza.FileAccess.Serializers
{
    public static class BusinessSetupSerializer
    {
        public static BusinessSetup Deserialize(byte[] buffer, Foundation.ExtensibleFile.Version version, out List<string> conversions)
        {
            // This is a reverse lookup through First, which throws InvalidOperationException when
            // the qualifier is not one of the four mapped values. The container's Revision becomes
            // Build.
            var bsVersion = new Version { Major = version.Major, Minor = version.Minor, Type = BusinessQualifiers.First(pair => pair.Value == version.Qualifier).Key, Build = version.Revision};
            if (!SetupXmlParser.TryParseSetup(buffer, $"{bsVersion}", out BusinessSetup setup, out conversions, BusinessSetupHistory.Versions.Converters))
            {
                // Null means parsing or conversion failed. The conversions list is still set by
                // TryParseSetup, either empty or partly filled.
                return null;
            }

            return setup;
        }

        public static byte[] Serialize(BusinessSetup setup)
        {
            // The 2 MiB capacity only presizes the buffer. ToArray returns just the bytes that
            // were written.
            using (var stream = new MemoryStream(capacity: 2 * 1024 * 1024))
            {
                JunkyParser.Xml.Parser.Save(stream, setup);

                return stream.ToArray();
            }
        }

        /// <summary>
        /// Only R, A, B and D are mapped. ToVersion indexes this dictionary, so any other build
        /// type throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Version.BuildType, VersionQualifier> BusinessQualifiers = new Dictionary<Version.BuildType, VersionQualifier>
        {
            {Version.BuildType.R, VersionQualifier.Release}, 
            {Version.BuildType.A, VersionQualifier.Alpha}, 
            {Version.BuildType.B, VersionQualifier.Beta}, 
            {Version.BuildType.D, VersionQualifier.Developement}, 
        };

        internal static Foundation.ExtensibleFile.Version ToVersion(Version version)
        {
            return new Foundation.ExtensibleFile.Version(version.Major,version.Minor,BusinessQualifiers[version.Type],version.Build);
        }

        /// <summary>
        /// FromVersion reads this dictionary, while Deserialize searches the forward one. Adding a
        /// qualifier to only one of them makes reads and writes disagree.
        /// </summary>
        private static readonly Dictionary<VersionQualifier, Version.BuildType> BusinessQualifiersInverse = new Dictionary<VersionQualifier, Version.BuildType>
        {
            {VersionQualifier.Release, Version.BuildType.R}, 
            {VersionQualifier.Alpha, Version.BuildType.A}, 
            {VersionQualifier.Beta, Version.BuildType.B}, 
            {VersionQualifier.Developement, Version.BuildType.D}, 
        };

        internal static Version FromVersion(Foundation.ExtensibleFile.Version version)
        {
            return new Version { Major = version.Major, Minor = version.Minor, Type = BusinessQualifiersInverse[version.Qualifier], Build = version.Revision };
        }
    }
}
