/*
 * Parses business and model setups from in-memory XML bytes, and serializes a business setup back
 * to bytes. Both parse methods throw ArgumentNullException before parsing when the expected
 * version or the bytes are null.
 */
using Minoza.BusinessCore.Setup;
using Minoza.Model.Setup;
using System;
using System.Collections.Generic;
using Minoza.FileAccess.Serializers;
using Version = Minoza.BusinessCore.Setup.Version;

namespace Minoza.FileAccess
{
    public static class MemoryParser
    {
        /// <summary>
        /// SetupXmlParser receives the expected version as its string form together with the
        /// business history's converters, which it uses when the stored version differs. It returns
        /// its result, the setup and the conversions list unchanged.
        /// </summary>
        public static bool TryParseBusiness(byte[] bytes, Version expectedVersion, out BusinessSetup setup, out List<string> conversions)
        {
            if (expectedVersion == null)
                throw new ArgumentNullException(nameof(expectedVersion));

            if (bytes == null)
                throw new ArgumentNullException(nameof(bytes));

            return SetupXmlParser.TryParseSetup(bytes, expectedVersion.ToString(), out setup, out conversions,
                BusinessSetupHistory.Versions.Converters);
        }

        /// <summary>
        /// Same flow as TryParseBusiness, but it uses the model setup history's converters.
        /// </summary>
        public static bool TryParseModel(byte[] bytes, Model.Setup.Version expectedVersion, out ModelSetup setup, out List<string> conversions)
        {
            if (expectedVersion == null)
                throw new ArgumentNullException(nameof(expectedVersion));

            if (bytes == null)
                throw new ArgumentNullException(nameof(bytes));

            return SetupXmlParser.TryParseSetup(bytes, expectedVersion.ToString(), out setup, out conversions, 
                ModelSetupHistory.Versions.Converters);
        }

        internal static byte[] Serialize(BusinessSetup setup)
        {
            return BusinessSetupSerializer.Serialize(setup);
        }
    }
}
