/*
 * Parses setup XML written under any version in a converter history and upgrades it to the current
 * setup type. It matches the version string against converter namespaces to decide which type to
 * parse into. It then parses that type through a generic method called by reflection and, if the
 * type is older, runs the reflection converters up to TSetup. Along the way it records the
 * namespaces the setup was converted through.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using JunkyParser.Xml;
using JunkyParser;

using Minoza.SetupHistoryConverter;


namespace Minoza.FileAccess.Serializers
{
    internal static class SetupXmlParser
    {
        internal static bool TryParseSetup<TSetup>(byte[] bytes, string version, out TSetup setup, out List<string> conversions,List<TypeConverter> converters) where TSetup : class
        {
            setup = default(TSetup);
            conversions = new List<string>();

            // The version must appear in some converter's destination namespace, or the method
            // returns false before parsing anything. A version found only as a source is rejected
            // here. Matching is by substring, and the first converter in list order wins.
            var destinationConverter = GetVersionTypeConverterByDestination(converters, version);
            if (destinationConverter == null)
            {
                return false;
            }

            var sourceConverter = GetVersionTypeConverterBySource(converters, version);
            // With no source match, the bytes are parsed directly as TSetup, the current type.
            var type = sourceConverter?.SourceSetupType ?? typeof(TSetup);
            // Parse is generic, but the type is known only at run time, so it is bound with
            // MakeGenericMethod. Exceptions from Parse, including ArgumentNullException, arrive
            // wrapped in TargetInvocationException.
            var method = typeof(SetupXmlParser).GetMethod(nameof(Parse), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(type);
            var result = method.Invoke(null, new object[] { bytes });

            if (sourceConverter != null)
            {
                object convertedSetup;
                // All converters are passed, leaving ReflectionConverter to walk the chain from
                // the parsed type to TSetup.
                ReflectionConverter.Convert(type, typeof(TSetup), result,out convertedSetup, converters.ToArray());
                setup = (TSetup) convertedSetup;

                var isFound = false;
                // From the converter whose source is the parsed type through the end of the list,
                // each destination namespace is recorded. Example: with converters A→B, B→C and
                // C→D, a file parsed as B records C and D.
                foreach (var converter in converters)
                {
                    if (converter.SourceSetupType == type)
                    {
                        isFound = true;
                    }

                    if (isFound)
                    {
                        conversions.Add(converter.DestinationSetupType.Namespace);
                    }
                }
            }
            else
            {
                setup = (TSetup) result;
            }

            return setup != null;
        }

        private static TypeConverter GetVersionTypeConverterBySource(List<TypeConverter> converters, string version)
        {
            foreach (var converter in converters)
            {
                var converterName = converter.SourceSetupType.Namespace;
                if (converterName.Contains(version))
                {
                    return converter;
                }
            }
            return null;
        }
        private static TypeConverter GetVersionTypeConverterByDestination(List<TypeConverter> converters, string version)
        {
            foreach (var converter in converters)
            {
                var converterName = converter.DestinationSetupType.Namespace;
                if (converterName.Contains(version))
                {
                    return converter;
                }
            }
            return null;
        }

        /// <summary>
        /// Reached only through reflection from TryParseSetup.
        /// </summary>
        private static T Parse<T>(byte[] buffer) where T : class
        {
            if (buffer == null)
            {
                throw new System.ArgumentNullException(nameof(buffer));
            }

            using (var stream = new MemoryStream(buffer))
            {
                var setup = Parser.Parse<T>(stream);

                return setup;
            }
        }
    }
}
