using BaseUtil.Net.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BaseUtil.Net
{
    /// <summary>
    /// Stateless helpers shared by both builders. Validation failures throw rather than return
    /// false.
    /// </summary>
    public class BidirectionnalDictionaryUtil
    {
        /// <summary>
        /// Provide a method to automatically fill the two maps.
        /// Each enum from the first enum type TKeyEnum will be mapped to the enum of the second type TValueEnum that have the same name.
        /// </summary>
        /// <typeparam name="TKeyEnum">The key enum type.</typeparam>
        /// <typeparam name="TValueEnum">The value enum type.</typeparam>
        public static Dictionary<TKeyEnum, TValueEnum> CreateAutomaticEnumMap<TKeyEnum, TValueEnum>()
        {
            Dictionary<TKeyEnum, TValueEnum> map = new Dictionary<TKeyEnum, TValueEnum>();

            // Iterates over TKeyEnum names only, so members of TValueEnum with no matching name
            // are left out.
            var names = Enum.GetNames(typeof(TKeyEnum));

            foreach (var enumNames in names)
            {
                TKeyEnum enum1;
                // The name comes from GetNames for the same type, so this parse cannot fail.
                TryParse<TKeyEnum>(enumNames, out enum1);

                TValueEnum enum2;
                if (!TryParse<TValueEnum>(enumNames, out enum2))
                {
                    continue;  // If we don't have a match, move to the next name.
                }

                // Aliased members (two names with one value) parse to the same value, and Add then
                // throws on the duplicate key.
                map.Add(enum1, enum2);
            }

            return map;
        }

        /// <summary>
        /// Generic alternative to the Enum.TryParse. It allows to easily retrieve an Enum from a string value. 
        /// </summary>
        /// <typeparam name="TEnum">The Enum type.</typeparam>
        /// <param name="value">The value in string that represent the enum.</param>
        /// <param name="enumResult">Reference to the enum result.</param>
        public static bool TryParse<TEnum>(string value, out TEnum enumResult)
        {
            try
            {
                // Enum.Parse also accepts numeric strings and is case-sensitive here. Any
                // exception, including from a non-enum TEnum, is reported as false.
                enumResult = (TEnum)Enum.Parse(typeof(TEnum), value);
            }
            catch
            {
                enumResult = default(TEnum);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Test if the two enum typed dictionnary are compatibles.
        /// </summary>
        /// <returns></returns>
        /// <param name="enum1Orphans">Is there some enums that not match the enum2Orphans ? If it's true. Some bindings will not work, because some enums are not in their container map.</param>
        /// <param name="enum2Orphans">Is there some enums that not match the enum1Orphans ? . If it's true. Some bindings will not work, because some enums are not in their container map.</param> 
        public static bool AreEnumsFullyCompatible<TEnum1, TEnum2>(out IEnumerable<TEnum1> enum1Orphans, out IEnumerable<TEnum2> enum2Orphans)
        {
            TEnum1 enum1;
            TEnum2 enum2;

            var names1 = Enum.GetNames(typeof(TEnum1));
            var names2 = Enum.GetNames(typeof(TEnum2));

            // These are lazy queries. The shared captured variables are rewritten on each
            // enumeration, and the Any() calls below re-run the parsing.
            enum1Orphans = names1.Except(names2).Select(s => { TryParse(s, out enum1); return enum1; }); ;
            enum2Orphans = names2.Except(names1).Select(s => { TryParse(s, out enum2); return enum2; }); ;

            return !enum1Orphans.Any() && !enum2Orphans.Any();
        }

        /// <summary>
        /// Tell if an existing map is fully compatible with his enum definition. OrphanKeyEnums and OrphanValueEnums represent all  keyEnums and values that are not defined in the current dictionary.
        /// </summary>
        /// <param name="map">Map to test.</param>
        /// <param name="orphanKeyEnums">List of key that represent orphaned enums.</param>
        /// <param name="orphanValueEnums">List of values that represent orphaned enums.</param>
        /// <returns></returns>
        public static bool IsEnumsMapComplete<TKeyEnum, TValueEnum>(IReadOnlyDictionary<TKeyEnum, TValueEnum> map, out IEnumerable<TKeyEnum> orphanKeyEnums, out IEnumerable<TValueEnum> orphanValueEnums)
        {
            if (map == null) throw new ArgumentNullException("map");

            var enumKeys = Enum.GetValues(typeof(TKeyEnum)).Cast<TKeyEnum>();
            var enumValues = Enum.GetValues(typeof(TValueEnum)).Cast<TValueEnum>();

            // Orphans are enum members that are absent from the map's keys or values, not entries
            // that are in the map but invalid.
            orphanKeyEnums = enumKeys.Except(map.Keys);
            orphanValueEnums = enumValues.Except(map.Values);

            return !orphanKeyEnums.Any() && !orphanValueEnums.Any();
        }

        /// <summary>
        /// To know if a dictionnnay contains only enums. If all the values and keys are all enums types. 
        /// </summary>
        /// <typeparam name="T1">The key Type</typeparam>
        /// <typeparam name="T2">The value type.</typeparam>
        /// <param name="map">Map to test.</param>
        /// <returns></returns>
        public static bool IsValuesAndKeysFromMapEnum<T1, T2>(IReadOnlyDictionary<T1, T2> map)
        {
            BasicMapValidation(map);

            // default(T) is Enum holds only for enum value types. For a reference type, default is
            // null, which gives false.
            return default(T1) is Enum && default(T2) is Enum;
        }

        public static Dictionary<T1, T2> GetDictionaryFromReadOnlyObjectMap<T1, T2>(IReadOnlyDictionary<T1, T2> map)
        {
            BasicMapValidation(map);

            var dic = new Dictionary<T1, T2>();

            foreach (var kvp in map)
            {
                dic.Add(kvp.Key, kvp.Value);
            }

            return dic;
        }

        /// <summary>
        /// In a map, all key and values have to be all different. 
        /// </summary>
        /// <typeparam name="T1">Type of key.</typeparam>
        /// <typeparam name="T2">Type of value.</typeparam>
        /// <param name="map">The map to test.</param>
        /// <param name="supportEmptyMap">If the current checked map can be empty without publish error, set true.</param>
        public static void ValidatePairUnicity<T1, T2>(IReadOnlyDictionary<T1, T2> map, bool supportEmptyMap = false)
        {
            BasicMapValidation(map, supportEmptyMap);

            foreach (var pair in map)
            {
                if (pair.Key.Equals(pair.Value)) throw new ArgumentException($"The key : \"{nameof(pair)}\" and the value : \"{nameof(pair.Value)}\", has to be different because they form one pair key-value.");
            }
        }

        /// <summary>
        /// Always returns true or throws. With supportEmptyMap set to true, only the null check
        /// applies.
        /// </summary>
        public static bool BasicMapValidation<T1, T2>(IReadOnlyDictionary<T1, T2> map, bool supportEmptyMap = false)
        {
            if (map == null) throw new System.ArgumentNullException($"The map : \"{map}\", has to be non null.");
            if (supportEmptyMap) return true;
            // This message interpolates the map, so it shows the type name rather than the
            // entries.
            if (map.Count <= 0) throw new System.ArgumentException($"The map: \"{map}\",  has to conmtain minimum one pair key/value.");

            return true;
        }
    }
}
