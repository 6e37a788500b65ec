using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BaseUtil.Net.Enums
{
    /// <summary>
    /// EnumsConverter allows to easily convert one enum value to a second enum value through a map.
    /// The conversions can be set programmatically. 
    /// Once all conversions have been done at least once, optional validation is performed to ensure that the two enums are exactly mapped.
    /// If <see cref="CreateAutomaticMap"/> is used, the conversions are set based on the equality of the .NET ToString() return values of the enum values.
    /// Validation is enabled by default.
    /// 
    /// New unpopulated converters can be created with the static factory method <see cref="CreateFromMap"/>.
    /// <see cref="CreateAutomaticMap"/> can then be used to automate the creation of the 2 by 2 map between the enums. However, it was not optimised
    /// for runtime but is reasonable enough. It could be used as the foundation of the method used to generate the maps for dynamic enums in which all
    /// attributes are defined at runtime. 
    /// If one whishes to instantiate manually, the constructor requires the maps from the two enums.
    /// </summary>
    /// <typeparam name="TEnum1">The first enum</typeparam>
    /// <typeparam name="TEnum2">The second enum</typeparam>
    [Obsolete("Should use BidirectionalDictionary class with BidirectionalEnumDictionaryBuilder insted.")]
    public class EnumsConverter<TEnum1, TEnum2> where TEnum1 : struct where TEnum2 : struct
    {
        Dictionary<TEnum1, TEnum2> _map1To2;
        Dictionary<TEnum2, TEnum1> _map2To1;

        Func<TEnum1, TEnum2> _convert1To2Delegate;
        Func<TEnum2, TEnum1> _convert2To1Delegate;

        readonly bool _shouldValidateOnFirstConvert;

        /// <summary>
        /// With validation on, the first Convert call in either direction checks completeness, then
        /// swaps in the plain lookups.
        /// </summary>
        EnumsConverter(bool shouldValidateOnFirstConvert = true)
        {
            _shouldValidateOnFirstConvert = shouldValidateOnFirstConvert;
            if (_shouldValidateOnFirstConvert)
            {
                SetDelegatesToValidationConvert();
            }
            else
            {
                SetDelegatesToNonValidationConvert();
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="EnumsConverter{TEnum1,TEnum2}"/> with an optional starting map.
        /// </summary>
        /// <param name="map">Starting map to set inside the converter</param>
        /// <param name="shouldValidateOnFirstConvert">If set to <code>false</code>, map validation is disabled</param>
        /// <returns>A new EnumsConverter</returns>
        public static EnumsConverter<TEnum1,TEnum2> CreateFromMap(IReadOnlyDictionary<TEnum1, TEnum2> map = null, bool shouldValidateOnFirstConvert = true)
        {
            EnumsConverter<TEnum1, TEnum2> enumsConverter;
            // A null or empty map falls through to empty dictionaries.
            if (map?.Count > 0)
            {
                enumsConverter = new EnumsConverter<TEnum1, TEnum2>(shouldValidateOnFirstConvert)
                {
                    _map1To2 = map.Values.ToDictionary(enum2 => map.First(kvp => kvp.Value.Equals(enum2)).Key),
                    _map2To1 = map.Keys.ToDictionary(enum1 => map[enum1])
                };
            }
            else
            {
                enumsConverter = new EnumsConverter<TEnum1, TEnum2>(shouldValidateOnFirstConvert)
                {
                    _map1To2 = new Dictionary<TEnum1, TEnum2>(),
                    _map2To1 = new Dictionary<TEnum2, TEnum1>()
                };
            }
            return enumsConverter;
        }

        /// <summary>
        /// Automatically generate conversions between enum values where the order number and the .NET ToString() are the same.
        /// Allows to add supplementary conversions
        /// </summary>
        /// <param name="extraConversions">Supplementary conversions to start the converter with</param>
        /// <param name="shouldValidateOnFirstConvert">If set to <code>false</code>, map validation is disabled</param>
        /// <returns>A new EnumsConverter</returns>
        public static EnumsConverter<TEnum1,TEnum2> CreateAutomaticMap(IReadOnlyDictionary<TEnum1, TEnum2> extraConversions = null,
            bool shouldValidateOnFirstConvert = true)
        {
            // Both directions are built independently, matching values by name.
            EnumsConverter<TEnum1,TEnum2> converter = new EnumsConverter<TEnum1, TEnum2>(shouldValidateOnFirstConvert)
            {
                _map1To2 = BidirectionnalDictionaryUtil.CreateAutomaticEnumMap<TEnum1, TEnum2>(),
                _map2To1 = BidirectionnalDictionaryUtil.CreateAutomaticEnumMap<TEnum2, TEnum1>()
            };

            if (extraConversions?.Count > 0)
            {
                foreach (KeyValuePair<TEnum1, TEnum2> kvp in extraConversions)
                {
                    // Extra conversions overwrite the automatic entries with the same key in both
                    // directions.
                    converter.SetConversion(kvp.Key, kvp.Value);
                }
            }
            return converter;
        }

        /// <summary>
        /// Sets a conversion between a value of the first enum to a value of the second enum
        /// </summary>
        /// <param name="enum1">Value of the first enum</param>
        /// <param name="enum2">Matching value of the second enum</param>
        public void SetConversion(TEnum1 enum1, TEnum2 enum2)
        {
            // Overwriting one direction does not remove the old reverse entry, so remapping can
            // leave the two dictionaries inconsistent.
            _map1To2[enum1] = enum2;
            _map2To1[enum2] = enum1;
            // After validation has already run, adding a conversion re-arms it so the next Convert
            // validates again.
            if (_shouldValidateOnFirstConvert && _convert1To2Delegate == Convert1To2NoValidate)
            {
                SetDelegatesToValidationConvert();
            }
        }

        /// <summary>
        /// Convert one enum value to its mapped value of the second enum. Can throw exceptions
        /// </summary>
        /// <param name="value">Value of the first enum to convert</param>
        /// <returns>The value on the second enum that mapped the provided value on the first enum</returns>
        public TEnum2 Convert(TEnum1 value) => _convert1To2Delegate(value);


        /// <summary>
        /// Convert one enum value to its mapped value of the second enum. Can throw exceptions
        /// </summary>
        /// <param name="value">Value of the second enum to convert</param>
        /// <returns>The value on the first enum that mapped the provided value on the second enum</returns>
        public TEnum1 Convert(TEnum2 value) => _convert2To1Delegate(value);

        /// <summary>
        /// An unmapped value throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        TEnum2 Convert1To2NoValidate(TEnum1 value) => _map1To2[value];

        TEnum1 Convert2To1NoValidate(TEnum2 value) => _map2To1[value];

        TEnum2 Convert1To2Validate(TEnum1 value)
        {
            // Throws before swapping delegates, so a failed validation repeats on every call until
            // the maps are complete.
            ValidateAllValuesConverted();
            SetDelegatesToNonValidationConvert();
            // Dispatches through the freshly swapped delegate, so this recursion goes only one
            // level deep.
            return Convert(value);
        }

        TEnum1 Convert2To1Validate(TEnum2 value)
        {
            ValidateAllValuesConverted();
            SetDelegatesToNonValidationConvert();
            return Convert(value);
        }

        void SetDelegatesToValidationConvert()
        {
            _convert1To2Delegate = Convert1To2Validate;
            _convert2To1Delegate = Convert2To1Validate;
        }

        void SetDelegatesToNonValidationConvert()
        {
            _convert1To2Delegate = Convert1To2NoValidate;
            _convert2To1Delegate = Convert2To1NoValidate;
        }

        void ValidateAllValuesConverted()
        {
            ValidateMap(_map1To2);
            ValidateMap(_map2To1);
        }

        /// <summary>
        /// The map must cover every value of both enums; the orphans from each side are listed in
        /// the exception message.
        /// </summary>
        void ValidateMap<T1, T2>(IReadOnlyDictionary<T1, T2> map) where T1 : struct where T2 : struct
        {
            if (!BidirectionnalDictionaryUtil.IsEnumsMapComplete(map, out IEnumerable<T1> orphanValues1, out IEnumerable<T2> orphanValues2))
            {
                StringBuilder stringBuilder = new StringBuilder();
                AppendOrphans(stringBuilder, orphanValues1);
                stringBuilder.Append("\r\n");
                AppendOrphans(stringBuilder, orphanValues2);
                stringBuilder.Append("\r\nYou can disable this validation by setting 'shouldValidateOnFirstConvert' to false in the CreateAutomatic... methods.");
                throw new InvalidOperationException(stringBuilder.ToString());
            }
        }

        void AppendOrphans<T>(StringBuilder stringBuilder, IEnumerable<T> orphans) where T : struct
        {
            stringBuilder.Append($"{typeof(T).FullName} contains the following unmapped values: ");
            foreach (T orphan in orphans)
            {
                stringBuilder.Append($"\r\n{orphan}");
            }
        }
    }
}
