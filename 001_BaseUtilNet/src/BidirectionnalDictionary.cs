using BaseUtil.Net.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BaseUtil.Net
{
    /// <summary>
    /// The class allows you to build a bidirectional dictionary step by step or by calling the RED/ReversedEnumerableDictionary, BidirectionalDictionary constructor.
    /// </summary>
    /// <typeparam name="T1">Type of the key/value for the source map.</typeparam>
    /// <typeparam name="T2">Type of the key/value for the target map.</typeparam>
    public class BidirectionalDictionaryBuilder<T1, T2>
    {
        /// <summary>
        /// Keys are T1 and values T2; every entry must have its reverse in _targetMap, or the
        /// BidirectionalDictionary constructor throws at build time.
        /// </summary>
        private Dictionary<T1, T2> _sourceMap;

        private Dictionary<T2, T1> _targetMap;

        /// <summary>
        /// Return true if, all informations are valid to create a BidirectionnalDictionary.
        /// </summary>
        public bool CanBuild { get; private set; }

        /// <summary>
        /// To build a new BidirectionalDictionaryBuilder.
        /// </summary>
        public BidirectionalDictionaryBuilder()
        {
            // Only the case where both types are enums is rejected. A single enum side still goes
            // through this builder.
            if (typeof(T1).IsEnum && typeof(T2).IsEnum)
                throw new InvalidOperationException($"Type : \"{nameof(T1)}\" and : \"{nameof(T2)}\" are Enum typed. Please use the {nameof(BidirectionalEnumDictionaryBuilder<T1, T2>)} instead.");

            // Starts with both maps null, so CanBuild is false until a map is initialized or a
            // pair is added.
            Reset();
        }

        /// <summary>
        /// To build a new instance to modify form an existing BidirectionalDictionary.
        /// </summary>
        /// <param name="bidirectionalDictionary">Reference to the BidirectionalDictionary to copy.</param>
        public BidirectionalDictionaryBuilder(BidirectionalDictionary<T1, T2> bidirectionalDictionary)
        {
            if (bidirectionalDictionary == null) throw new ArgumentNullException($"The bidirectional dictionary : \"{nameof(bidirectionalDictionary)}\", has to be non null.");

            // This is the dictionary's own internal map, not a copy. The builder below makes new
            // dictionaries from it, so later edits do not reach the source.
            Dictionary<T1, T2> sourceMapToCopie = bidirectionalDictionary.GetSourceMap();

            BidirectionnalDictionaryUtil.BasicMapValidation(sourceMapToCopie);

            // This is a second guard: it checks the default values of T1 and T2 against Enum,
            // which gives the same answer as the type check in the other constructor.
            if (BidirectionnalDictionaryUtil.IsValuesAndKeysFromMapEnum(sourceMapToCopie))
                throw new InvalidOperationException($"Type : \"{nameof(T1)}\" and : \"{nameof(T2)}\" are Enum typed. Please use the {nameof(BidirectionalEnumDictionaryBuilder<T1, T2>)} instead.");

            // Each value is keyed back to the first key that holds it. With distinct values this
            // rebuilds the same T1->T2 map. A duplicate value makes ToDictionary throw
            // ArgumentException.
            _sourceMap = sourceMapToCopie.Values.ToDictionary(t2 => sourceMapToCopie.First(kvp => kvp.Value.Equals(t2)).Key);
            // Builds the reverse map T2->T1. Two keys sharing one value throw here as duplicate
            // keys.
            _targetMap = sourceMapToCopie.Keys.ToDictionary(t1 => sourceMapToCopie[t1]);

            UpdateCanBuild();
        }

        /// <summary>
        /// Initialise the source map from a Read Only map. The target map will be automatically initialized.
        /// </summary>
        /// <param name="sourceMap">The map to reverse.</param>
        public BidirectionalDictionaryBuilder<T1, T2> InitializeSourceMap(IReadOnlyDictionary<T1, T2> sourceMap, bool emptyMapIsSupportedDuringCreation = false)
        {
            // When emptyMapIsSupportedDuringCreation is true, an empty map passes. CanBuild then
            // stays false because GetCanBuild rejects empty maps.
            BidirectionnalDictionaryUtil.BasicMapValidation(sourceMap, emptyMapIsSupportedDuringCreation);
            // Rejects any pair whose key equals its value, using Equals across T1 and T2.
            BidirectionnalDictionaryUtil.ValidatePairUnicity(sourceMap, emptyMapIsSupportedDuringCreation);

            // The lookup costs O(n²) on large maps. Duplicate values throw here, before either
            // field is assigned.
            _sourceMap = sourceMap.Values.ToDictionary(t2 => sourceMap.First(kvp => kvp.Value.Equals(t2)).Key);
            _targetMap = sourceMap.Keys.ToDictionary(t1 => sourceMap[t1]);

            UpdateCanBuild();

            return this;
        }

        /// <summary>
        /// Initialise the target map from a Read Only map. The source map will be automatically initialized.
        /// </summary>
        /// <param name="targetMap">The map to reverse.</param>
        public BidirectionalDictionaryBuilder<T1, T2> InitializeTargetMap(IReadOnlyDictionary<T2, T1> targetMap, bool emptyMapIsSupportedDuringCreation = false)
        {
            BidirectionnalDictionaryUtil.BasicMapValidation(targetMap, emptyMapIsSupportedDuringCreation);
            BidirectionnalDictionaryUtil.ValidatePairUnicity(targetMap, emptyMapIsSupportedDuringCreation);

            // This is the mirror of InitializeSourceMap: the T2->T1 map is rebuilt, then reversed
            // into the T1->T2 map.
            _targetMap = targetMap.Values.ToDictionary(t1 => targetMap.First(kvp => kvp.Value.Equals(t1)).Key);
            _sourceMap = targetMap.Keys.ToDictionary(t2 => targetMap[t2]);

            UpdateCanBuild();

            return this;
        }

        /// <summary>
        /// Reset the sources and targets maps.
        /// </summary>

        public BidirectionalDictionaryBuilder<T1, T2> Reset()
        {
            _sourceMap = null;
            _targetMap = null;

            UpdateCanBuild();

            return this;
        }

        /// <summary>
        /// Add a pair of key values equivalency
        /// </summary>
        /// <param name="keyForFirstMap">The key for the first map. The value will be equivalent for the target map.</param>
        /// <param name="valueForFirstMap">The key for the first map. The value will be equivalent for the source map.</param>
        /// <returns></returns>
        public BidirectionalDictionaryBuilder<T1, T2> Add(T1 keyForFirstMap, T2 valueForFirstMap)
        {
            // A key equal to its value is refused, which matches ValidatePairUnicity. When
            // keyForFirstMap is a null reference, this Equals call throws NullReferenceException.
            if (keyForFirstMap.Equals(valueForFirstMap)) throw new ArgumentException($"Key : \"{nameof(keyForFirstMap)}\", and value : \"{nameof(valueForFirstMap)}\" has to be different.");

            if (_sourceMap == null) _sourceMap = new Dictionary<T1, T2>();
            // If the key already exists, Dictionary.Add throws before _targetMap is touched, so
            // both maps stay consistent.
            _sourceMap.Add(keyForFirstMap, valueForFirstMap);

            if (_targetMap == null) _targetMap = new Dictionary<T2, T1>();
            // If the value already exists, this throws after _sourceMap has been updated. The maps
            // are then out of step, and CanBuild is not recomputed.
            _targetMap.Add(valueForFirstMap, keyForFirstMap);

            UpdateCanBuild();

            return this;
        }

        /// <summary>
        /// Create a new bidirectional dictionary from the class properties.
        /// </summary>
        /// <returns></returns>
        public BidirectionalDictionary<T1, T2> BuildBidirectionalDictionary()
        {
            // Called only for its exceptions: a null or empty map throws, and the return value is
            // ignored.
            GetCanBuild(true);

            // The constructor copies both maps, so later Add or Reset calls on this builder do not
            // change the built dictionary.
            return new BidirectionalDictionary<T1, T2>(_sourceMap, _targetMap);
        }

        #region InternalMethods

        private void UpdateCanBuild()
        {
            CanBuild = GetCanBuild(false);
        }

        /// <summary>
        /// The same checks drive both the CanBuild property (with no throw) and
        /// BuildBidirectionalDictionary (which throws at the first failing check, in the order
        /// written).
        /// </summary>
        private bool GetCanBuild(bool throwIfCannot)
        {
            if (_sourceMap == null)
            {
                if (throwIfCannot) throw new NullReferenceException($"Source map : \"{nameof(_sourceMap)}\" has to be non null. Please set a source map. This will automatiquely create the target map.");
                return false;
            }

            if (_targetMap == null)
            {
                if (throwIfCannot) throw new NullReferenceException($"Target map : \"{nameof(_targetMap)}\" has to be non null. Please set a target map. This will automatiquely create the source map.");
                return false;
            }

            if (_sourceMap.Count == 0) { if (throwIfCannot) throw new ArgumentException("Source map is empty : provide something to map."); return false; }
            if (_targetMap.Count == 0) { if (throwIfCannot) throw new ArgumentException("Target map is empty : provide something to map."); return false; }

            return true;
        }

        #endregion
    }

    /// <summary>
    /// The class represent a bidirectional dictionnary. The map are immutable.
    /// </summary>
    /// <typeparam name="T1">Type of the source values.</typeparam>
    /// <typeparam name="T2">Type of the target values.</typeparam>
    public class BidirectionalDictionary<T1, T2> : IConverter<T1, T2>
    {
        /// <summary>
        /// Both maps are private copies made in the constructor, so callers cannot mutate them
        /// after construction.
        /// </summary>
        private readonly Dictionary<T1, T2> _map1To2;
        private readonly Dictionary<T2, T1> _map2To1;

        /// <summary>
        /// To build new instance of BidirectionalDictionary.
        /// </summary>
        /// <param name="map1To2">Map of the T1 values to the T2 values.</param>
        /// <param name="map2To1">Map of the T2 values to the T1 values.</param>
        public BidirectionalDictionary(IReadOnlyDictionary<T1, T2> map1To2, IReadOnlyDictionary<T2, T1> map2To1)
        {
            // Only key coverage in each direction is checked: every value must be a key of the
            // other map. Pairs that point back to different partners are not compared. For
            // example, {A:1, B:2} with {1:B, 2:A} passes.
            if (!AreObjectFullyCompatible(map1To2, map2To1, out var errorList))
            {
                var errorMessage = new System.Text.StringBuilder();

                foreach (var s in errorList)
                {
                    errorMessage.Append(s);
                }

                // The messages are joined with no separator.
                throw new System.Reflection.AmbiguousMatchException(errorMessage.ToString());
            }

            // The copies are made only after validation, so a rejected pair of maps leaves no
            // instance behind.
            _map1To2 = BidirectionnalDictionaryUtil.GetDictionaryFromReadOnlyObjectMap(map1To2);
            _map2To1 = BidirectionnalDictionaryUtil.GetDictionaryFromReadOnlyObjectMap(map2To1);
        }

        /// <summary>
        /// Get the T2 value from the T1 value.
        /// </summary>
        /// <param name="key"></param>
        public T2 this[T1 key]
        {
            // Throws KeyNotFoundException for an unmapped key. When T1 and T2 are the same type, a
            // call to this indexer is ambiguous and does not compile.
            get => _map1To2[key];
        }

        /// <summary>
        /// Get the T1 value from the T2 value.
        /// </summary>
        /// <param name="key"></param>
        public T1 this[T2 key]
        {
            get => _map2To1[key];
        }

        #region Factory

        /// <summary>
        /// Compare the values and keys of two Dictionnaries. The first dictionary represent the raw map. If each value from the first dictionary is a key of the second and vice-versa, it's a full compatible object.
        /// </summary>
        /// <returns></returns>
        /// <param name="errorList">The list of the errors founds.</param>
        /// <param name="map1To2">Map of the T1 keys and T2 values.</param>
        /// <param name="map2To1">Map of the T2 keys and T1 values.</param>
        public static bool AreObjectFullyCompatible(IReadOnlyDictionary<T1, T2> map1To2, IReadOnlyDictionary<T2, T1> map2To1, out IEnumerable<string> errorList)
        {
            // Null or empty maps throw here rather than being reported in errorList.
            BidirectionnalDictionaryUtil.BasicMapValidation(map1To2, false);
            BidirectionnalDictionaryUtil.BasicMapValidation(map2To1, false);

            var List = new List<string>();

            foreach (var kvp in map1To2)
            {
                if (!map2To1.ContainsKey(kvp.Value))
                {
                    List.Add($"The following value from the first map : \"{kvp.Value}\", is not a key of the second map.");
                }
            }
            foreach (var kvp in map2To1)
            {
                if (!map1To2.ContainsKey(kvp.Value))
                {
                    List.Add($"The following value from the second map : \"{kvp.Value}\", is not a key of the first map.");
                }
            }

            if (List.Any())
            {
                // Interpolating the maps prints their type names, not their contents.
                List.Add($"The following maps are not compatibles : map1To2 \"{map1To2}\" , map2To1 \"{map2To1}\"");
                errorList = List;
                return false;
            }

            errorList = List;
            return true;
        }

        /// <summary>
        /// Convert an object from his source format to his target format.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        public T2 Convert(T1 value) => _map1To2[value];

        /// <summary>
        /// Convert an object from his target format to his source format.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        public T1 ConvertBack(T2 value) => _map2To1[value];

        /// <summary>
        /// Returns the live internal map. Callers must not modify it, or the two directions drift
        /// apart.
        /// </summary>
        internal Dictionary<T1, T2> GetSourceMap()
        { return _map1To2; }

        #endregion
    }

    /// <summary>
    /// The class allows you to build a bidirectional dictionary step by step or by calling the RED/ReversedEnumerableDictionary, BidirectionalDictionary constructor.
    /// </summary>
    /// <typeparam name="TEnum1">Type of the key/value for the source map. This type must be an enumerated type. If enums are not complete, an exception occured when you call BuildBidirectionalDictionary. </typeparam>
    /// <typeparam name="TEnum2">Type of the key/value for the target map. This type must be an enumerated type. If enums are not complete, an exception occured when you call BuildBidirectionalDictionary.</typeparam>
    public class BidirectionalEnumDictionaryBuilder<TEnum1, TEnum2>
    {
        private Dictionary<TEnum1, TEnum2> _sourceMap;

        private Dictionary<TEnum2, TEnum1> _targetMap;

        /// <summary>
        /// To build a new BidirectionalEnumDictionaryBuilder.
        /// </summary>
        public BidirectionalEnumDictionaryBuilder()
        {
            // Both types must be enums. This is the opposite rule of
            // BidirectionalDictionaryBuilder, which rejects the case where both are enums.
            if (!typeof(TEnum1).IsEnum || !typeof(TEnum2).IsEnum)
                throw new System.ComponentModel.InvalidEnumArgumentException($" \"{typeof(TEnum1)}\"  AND \"{typeof(TEnum2)}\" have to be Enum typed.");

            Reset();
        }
        /// <summary>
        /// To build a new instance to modify form an existing BidirectionalDictionary.
        /// </summary>
        /// <param name="bidirectionalEnumDictionary">Reference to the BidirectionalDictionary to copy.</param>
        public BidirectionalEnumDictionaryBuilder(BidirectionalDictionary<TEnum1, TEnum2> bidirectionalEnumDictionary)
        {
            if (bidirectionalEnumDictionary == null) throw new ArgumentNullException($"The bidirectional dictionary : \"{nameof(bidirectionalEnumDictionary)}\", has to be non null.");

            Dictionary<TEnum1, TEnum2> sourceMapToCopie = bidirectionalEnumDictionary.GetSourceMap();

            BidirectionnalDictionaryUtil.BasicMapValidation(sourceMapToCopie);

            // Same reversal as the non-enum builder. Unlike that builder, this one has no CanBuild
            // state to update.
            _sourceMap = sourceMapToCopie.Values.ToDictionary(t2 => sourceMapToCopie.First(kvp => kvp.Value.Equals(t2)).Key);
            _targetMap = sourceMapToCopie.Keys.ToDictionary(t1 => sourceMapToCopie[t1]);
        }

        #region Methodes
        /// <summary>
        /// Initialise the source map from a Read Only Dictionary. The target map will be automatically initialized.
        /// </summary>
        /// <param name="sourceMap">The map to reverse.</param>
        public BidirectionalEnumDictionaryBuilder<TEnum1, TEnum2> InitializeSourceMap(IReadOnlyDictionary<TEnum1, TEnum2> sourceMap, bool emptyMapIsSupportedDuringCreation = false)
        {
            BidirectionnalDictionaryUtil.BasicMapValidation(sourceMap, emptyMapIsSupportedDuringCreation);
            BidirectionnalDictionaryUtil.ValidatePairUnicity(sourceMap, emptyMapIsSupportedDuringCreation);

            // The lookup costs O(n²). Duplicate values throw, and the fields are assigned only if
            // both maps build.
            _sourceMap = sourceMap.Values.ToDictionary(t2 => sourceMap.First(kvp => kvp.Value.Equals(t2)).Key);
            _targetMap = sourceMap.Keys.ToDictionary(t1 => sourceMap[t1]);

            return this;
        }

        /// <summary>
        /// Initialise the target map from a Read Only Dictionary. The source map will be automatically initialized.
        /// </summary>
        /// <param name="targetMap">The map to reverse.</param>
        public BidirectionalEnumDictionaryBuilder<TEnum1, TEnum2> InitializeTargetMap(IReadOnlyDictionary<TEnum2, TEnum1> targetMap, bool emptyMapIsSupportedDuringCreation = false)
        {
            BidirectionnalDictionaryUtil.BasicMapValidation(targetMap, emptyMapIsSupportedDuringCreation);
            BidirectionnalDictionaryUtil.ValidatePairUnicity(targetMap, emptyMapIsSupportedDuringCreation);

            _targetMap = targetMap.Values.ToDictionary(t1 => targetMap.First(kvp => kvp.Value.Equals(t1)).Key);
            _sourceMap = targetMap.Keys.ToDictionary(t2 => targetMap[t2]);

            return this;
        }

        /// <summary>
        /// Reset the sources and targets maps creationd by AutomaticFill/FillFromMap methodes.
        /// </summary>
        public BidirectionalEnumDictionaryBuilder<TEnum1, TEnum2> Reset()
        {
            _sourceMap = null;
            _targetMap = null;

            return this;
        }

        /// <summary>
        /// Add a pair of key values equivalency
        /// </summary>
        /// <param name="keyForFirstMap">The key for the first map. The value will be equivalent for the target map.</param>
        /// <param name="valueForFirstMap">The key for the first map. The value will be equivalent for the source map.</param>
        /// <returns></returns>
        public BidirectionalEnumDictionaryBuilder<TEnum1, TEnum2> Add(TEnum1 keyForFirstMap, TEnum2 valueForFirstMap)
        {
            // Enums of different types are never Equals, so this check passes whenever TEnum1 and
            // TEnum2 differ.
            if (keyForFirstMap.Equals(valueForFirstMap)) throw new ArgumentException($"Key : \"{nameof(keyForFirstMap)}\", and value : \"{nameof(valueForFirstMap)}\" has to be different.");

            if (_sourceMap == null) _sourceMap = new Dictionary<TEnum1, TEnum2>();
            if (_targetMap == null) _targetMap = new Dictionary<TEnum2, TEnum1>();

            // A duplicate key throws before either map changes, because both maps were created
            // just above.
            _sourceMap.Add(keyForFirstMap, valueForFirstMap);
            // A duplicate value throws after _sourceMap has already received the pair, which
            // leaves the maps out of step.
            _targetMap.Add(valueForFirstMap, keyForFirstMap);

            return this;
        }

        /// <summary>
        /// Provide a method to automatically fill the two maps.
        /// Each enum from the first enum type T1 will be mapped to the enum of the second type T2 that have the same name.
        /// For example, if TKeyEnum1.Cat is refers to TValueEnum2.Cat, TKeyEnum1.Dog is refers to TValueEnum2.Dog. /n Neither the maps will be mapped.
        /// </summary>
        /// <returns></returns>
        public BidirectionalEnumDictionaryBuilder<TEnum1, TEnum2> AutomaticFill()
        {
            // Names present in only one enum make the build throw here, before any map is filled.
            // Name matching is case-sensitive.
            if (!BidirectionnalDictionaryUtil.AreEnumsFullyCompatible<TEnum1, TEnum2>(out var enum1Orphans, out var enum2Orphans))
            {
                PublishError(enum1Orphans, enum2Orphans);
            }

            // Pairs are matched by member name, not numeric value. For example, TEnum1.Cat=0 maps
            // to TEnum2.Cat=5.
            _sourceMap = BidirectionnalDictionaryUtil.CreateAutomaticEnumMap<TEnum1, TEnum2>();
            _targetMap = BidirectionnalDictionaryUtil.CreateAutomaticEnumMap<TEnum2, TEnum1>();

            return this;
        }

        /// <summary>
        /// This method allows you to create a new bidirectional dictionary from an existing one.
        /// </summary>
        /// <param name="map">Dictionary to use to produce the bidirectional dictionary.</param>
        /// <returns></returns>
        public BidirectionalEnumDictionaryBuilder<TEnum1, TEnum2> FillFromMap(IReadOnlyDictionary<TEnum1, TEnum2> map)
        {
            // Interpolating map here can only print an empty string, because it is null.
            if (map == null) throw new ArgumentNullException($"The map : \"{map}\", has to be non null.");

            // A null map already threw on the line above, so the ?. cannot matter here. An empty
            // map clears any existing maps instead of replacing them.
            if (map?.Count > 0)
            {
                _sourceMap = map.Values.ToDictionary(t2 => map.First(kvp => kvp.Value.Equals(t2)).Key);
                _targetMap = map.Keys.ToDictionary(t1 => map[t1]);

            }
            else
            {
                // Maps that were never created stay null, so the build still throws afterwards.
                _sourceMap?.Clear();
                _targetMap?.Clear();
            }

            return this;
        }

        /// <summary>
        /// Create a new bidirectional dictionary from the class properties.
        /// </summary>
        /// <param name="throwOnEnumMismatch">Validation on the maps. This validation a null-reference exception if at least one enum is not mapped.</param>
        /// <returns></returns>
        public BidirectionalDictionary<TEnum1, TEnum2> BuildBidirectionalDictionary(bool throwOnEnumMismatch = false)
        {
            // This runs first, so no validation is attempted while either map is unset.
            if (_sourceMap == null) throw new NullReferenceException($"Source map : \"{nameof(_sourceMap)}\" has to be non null. Please set a source map. This will automatiquely create the target map.");
            if (_targetMap == null) throw new NullReferenceException($"Source map : \"{nameof(_targetMap)}\" has to be non null. Please set a target map. This will automatiquely create the source map.");

            if (throwOnEnumMismatch)
            {
                // Completeness is measured against every declared member of each enum, not against
                // the other map.
                BidirectionnalDictionaryUtil.IsEnumsMapComplete(_sourceMap, out var sourceOrphans, out var targetOrphans);
                // Throws InvalidOperationException listing the missing members, not the
                // NullReferenceException that the parameter doc mentions.
                if (sourceOrphans.Any() || targetOrphans.Any()) PublishError(sourceOrphans, targetOrphans);
            }

            return new BidirectionalDictionary<TEnum1, TEnum2>(_sourceMap, _targetMap);
        }
        #endregion

        #region Internal Methodes
        /// <summary>
        /// Always throws. Both lists are appended with no separator between the two type sections.
        /// </summary>
        private void PublishError(IEnumerable<TEnum1> orphansT1, IEnumerable<TEnum2> orphansT2)
        {
            var error = new System.Text.StringBuilder();

            if (orphansT1 != null)
            {
                error.Append($"{typeof(TEnum1).FullName} contains the following unmapped values: ");

                foreach (var value in orphansT1)
                {
                    error.Append($"\r\n{value}");
                }
            }
            if (orphansT2 != null)
            {
                error.Append($"{typeof(TEnum2).FullName} contains the following unmapped values: ");

                foreach (var value in orphansT2)
                {
                    error.Append($"\r\n{value}");
                }
            }

            throw new InvalidOperationException(error.ToString());
        }

        #endregion
    }


}
