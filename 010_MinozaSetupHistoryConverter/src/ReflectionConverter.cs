/*
 * Converts an object graph from one versioned set of classes to another, where a version is read
 * from a namespace segment such as V1_0R2 and packed into a uint. The public Convert overloads
 * first gather, from the given converter classes, the public static conversion methods whose class
 * version lies between the source and destination versions, grouped by destination type name and
 * version. The private Convert then walks each value: equal basic types pass through, custom
 * methods are chained in ascending version order, and whatever still differs is rebuilt by
 * reflection. Enums are matched by name, arrays, List<> and Nullable<> element by element, and
 * classes member by member with recursion into each member. Custom methods receive a handler that
 * re-enters this same walk with the same converter table.
 */
namespace Minoza.SetupHistoryConverter
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A parser class that is used to convert from a complex object to another by using reflection.
    /// <para></para>
    /// You can also use Conversion Classes where you can specify specific conversion rules per version from
    /// the source version to the current version or destination version.
    /// <para></para>
    /// Conversion Class requirements:
    /// <para></para>
    /// - The conversion class must be under a namespace that specifies the version you are converting from.
    /// <para></para>
    /// (e.g.To convert an object Foo in version e.g.v1_0R0.Settings.Foo to e.g.v1_0R3.Settings.Foo, the conversion class name
    /// should be in an class called v1_0R0/Conversion or v1_0R0/Converter)
    /// <para></para>
    /// - The conversion class must contain a method with input parameter of type being the class to convert and its output
    /// parameter the converted object. The method must have a second input parameter of type
    /// <see cref="ReflectionConverter.AutomaticConvertHandler"/> which is the method that will end the each conversion if it was not specific.
    /// <para></para>
    /// (e.g. public static Foo Convert(Foo 2.0 foo, AutomaticConvertHandler handle))
    /// <para></para>
    /// Important: The conversions are built by dynamically converting using multiple conversions if necessary.
    /// </summary>
    public static class ReflectionConverter
    {
        private static readonly Type StringType = typeof(string);
        /// <summary>
        /// Compared by Name only in ConvertIfGeneric, so any generic type whose reflected name is
        /// List`1 or Nullable`1 matches, whatever its namespace.
        /// </summary>
        private static readonly Type ListType = typeof(List<>);
        private static readonly Type NullableType = typeof(Nullable<>);
        /// <summary>
        /// Matches a segment such as V1_0R2: a V at a word boundary, major digits, an underscore,
        /// minor digits, a release letter (D, A, B or R) and a release number; only the first match
        /// in a namespace is used.
        /// </summary>
        internal static readonly Regex VersionRegex = new Regex(@"\bV(\d*)_(\d*)(D|A|B|R)(\d*)", RegexOptions.Compiled);
        /// <summary>
        /// Each converter method must take exactly this many parameters: the value to convert and
        /// an AutomaticConvertHandler.
        /// </summary>
        private const int ConversionMethodParameterCount = 2;
        /// <summary>
        /// Passed as the second argument of every custom converter method; calling it re-enters the
        /// recursive conversion with the same converter table, so a converter can hand off the
        /// members it does not handle itself.
        /// </summary>
        public delegate object AutomaticConvertHandler(object source, Type sourceType, Type destinationType);

        /// <summary>
        /// One custom conversion step: FromType and FromVersion come from the method's first
        /// parameter type, ToType from its return type, and ToVersion from the namespace version of
        /// the class that declares the method.
        /// </summary>
        internal class Converter
        {
            public Type FromType;
            public Type ToType;
            public uint FromVersion;
            public uint ToVersion;
            public MethodInfo ConvertMethodInfo;
        }

        /// <summary>
        /// Steps for one destination type, keyed by the version of their converter class; a second
        /// class with the same version overwrites the earlier entry for that type.
        /// </summary>
        internal class ConvertersByDestinationVersion : Dictionary<uint, Converter>
        {
        }

        internal class ConvertersByTypeName : Dictionary<string, ConvertersByDestinationVersion>
        {
            /// <summary>
            /// The key drops the namespace, so V1_0R0.Settings.Foo and V1_0R3.Settings.Foo share
            /// the key Foo, which groups every version of a class together; a generic type adds its
            /// first argument's name, e.g. List&lt;Foo&gt; gives List`1_Foo.
            /// </summary>
            public static string GetKeyFromType(Type type)
            {
                return type.IsGenericType ? type.Name + "_" + type.GetGenericArguments()[0].Name : type.Name;
            }
        }
        /// <summary>
        /// Used as the destination version when the destination type has no version namespace; as
        /// an upper bound it admits every converter class version.
        /// </summary>
        public const uint CurrentVersion = UInt32.MaxValue;
        /// <summary>
        /// Passing this empty list makes the lookup return null, so the conversion runs by
        /// reflection alone.
        /// </summary>
        public static readonly IReadOnlyList<Type> EmptyClassTypeConverters = new List<Type>();

        /// <summary>
        /// TOut needs a parameterless constructor; the converter classes are filtered against the
        /// versions of TIn and TOut before the walk starts.
        /// </summary>
        public static void Convert<TIn, TOut>(TIn source, out TOut destination, IReadOnlyList<Type> converterClassTypes) where TOut : new()
        {
            Type fromType = typeof(TIn);
            Type toType = typeof(TOut);
            var convertersByTypeName = GetConvertersBoundedBySourceAndDestinationVersions(fromType, toType, converterClassTypes);
            destination = (TOut) Convert(fromType, toType, source, convertersByTypeName);
        }

        /// <summary>
        /// Only ConverterClassType of each entry is read here; the source and destination types
        /// come from the parameters.
        /// </summary>
        public static void Convert(Type fromType, Type toType, object source, out object destination, IReadOnlyList<TypeConverter> typeConverters)
        {
            var converterClassTypes = new List<Type>();
            
            foreach (var typeConverter in typeConverters)
            {
                converterClassTypes.Add(typeConverter.ConverterClassType);
            }

            var converters = GetConvertersBoundedBySourceAndDestinationVersions(fromType, toType, converterClassTypes);

            destination = Convert(fromType, toType, source, converters);
        }

        public static object Convert(Type fromType, Type toType, object source, IReadOnlyList<TypeConverter> typeConverters)
        {
            Convert(fromType, toType, source, out object destination, typeConverters);
            return destination;
        }

        /// <summary>
        /// Given a class type namespace according to Minoza Settings Versioning scheme (e.g.
        /// Product.Service.V1_0R2.Settings -> 0x10003002), parsers and save it to parameter <see name="version"/>
        /// </summary>
        /// <param name="type">Type to parser for version</param>
        /// <param name="version">Parsed type version</param>
        /// <returns><code>true</code> if a version was parsed, <code>false</code> otherwise (e.g. type had no version namespace)</returns>
        public static bool TryParseVersion(Type type, ref uint version)
        {
            // For a generic type the version comes from its first argument, so
            // List<V1_0R2.Settings.Foo> takes the version of Foo's namespace.
            if (type.IsGenericType) return TryParseVersion(type.GetGenericArguments()[0].Namespace, ref version);

            return TryParseVersion(type.Namespace, ref version);
        }

        /// <summary>
        /// Given a class name namespace according to Minoza Settings Versioning scheme (e.g.
        /// Product.Service.V1_0R2.Settings -> 0x10003002), parsers and save it to parameter <see name="version"/>
        /// </summary>
        /// <param name="typeNamespace">String to extract the version from</param>
        /// <param name="version">Parsed type version</param>
        /// <returns><code>true</code> if a version was parsed, <code>false</code> otherwise (e.g. type had no version namespace)</returns>
        public static bool TryParseVersion(string typeNamespace, ref uint version)
        {
            // version is left untouched on every false return, so callers preset it to their
            // default (0 for sources, CurrentVersion for destinations).
            if (string.IsNullOrWhiteSpace(typeNamespace)) return false;

            MatchCollection matches = VersionRegex.Matches(typeNamespace);
            if (matches.Count == 0) return false;

            GroupCollection groups = matches[0].Groups;
            uint major = uint.Parse(groups[1].Value);
            uint minor = uint.Parse(groups[2].Value);

            string releaseType = groups[3].Value;
            uint releaseNumber = uint.Parse(groups[4].Value); // Release/Beta/Alfa number (e.g. R1/B2/A3)

            // D, and any letter not listed, keep release at 0, so for equal major and minor a D
            // build sorts below A (1), B (2) and R (3).
            uint release = 0;
            switch (releaseType)
            {
                case "R":
                    release = 3;
                    break;
                case "A":
                    release = 1;
                    break;
                case "B":
                    release = 2;
                    break;
            }

            // Bits 28-31 hold major, 16-27 minor, 12-15 the release letter and 0-11 the release
            // number; e.g. V1_0R2 gives 0x10000000 | 0 | 0x3000 | 2 = 0x10003002, while V1_0A3
            // gives 0x10001003, which compares lower.
            version = (major << 28) | (minor << 16) | (release << 12) | releaseNumber;
            return true;
        }

        internal static ConvertersByTypeName GetConvertersBoundedBySourceAndDestinationVersions(Type fromType, Type toType, IReadOnlyList<Type> converterClassTypes)
        {
            // Null means no custom converters; ConvertUsingCustomConverters checks for it before
            // any lookup.
            if (converterClassTypes.Count == 0)
            {
                return null;
            }

            // A source without a version namespace counts as version 0 and a destination without
            // one as CurrentVersion, so the range is then open at that end.
            uint fromVersion = 0;
            TryParseVersion(fromType, ref fromVersion);

            uint toVersion = ReflectionConverter.CurrentVersion;
            TryParseVersion(toType, ref toVersion);

            var convertersByTypeName = new ConvertersByTypeName();
            foreach (var converterClassType in converterClassTypes)
            {
                ParseConvertersForClassType(converterClassType, fromVersion, toVersion, convertersByTypeName);
            }

            return convertersByTypeName;
        }

        private static void ParseConvertersForClassType(Type converterClassType, uint fromVersion, uint toVersion, ConvertersByTypeName converters)
        {
            uint typeVersion = 0;
            TryParseVersion(converterClassType, ref typeVersion);
            // Every converter class must sit in a versioned namespace, since its version becomes
            // the ToVersion of all its methods.
            if (typeVersion == 0)
            {
                throw new ArgumentOutOfRangeException("The converter FullName is not part of a valid version namespace (e.g. V1_0R1)");
            }

            // Classes whose version lies outside the source-to-destination range are ignored, e.g.
            // a V1_0R5 class when converting up to V1_0R3.
            if (typeVersion < fromVersion || typeVersion > toVersion)
            {
                return;
            }

            MethodInfo[] methodInfos = converterClassType.GetMethods(BindingFlags.Static | BindingFlags.Public);
            // The source version is parsed from the first method's parameter type only and then
            // reused for every method of the class, so all of them are treated as starting at that
            // version.
            uint fromMethodVersion = 0;
            foreach (var methodInfo in methodInfos)
            {
                var parameters = methodInfo.GetParameters();
                // Any public static method of another shape makes the whole parse throw, so a
                // converter class can hold no public static helpers.
                if (parameters.Length != ConversionMethodParameterCount || parameters[1].ParameterType != typeof(AutomaticConvertHandler))
                {
                    throw new ArgumentException("Invalid converter method: " + methodInfo.Name);
                }

                var returnType = methodInfo.ReturnType;
                var parameterType = parameters[0].ParameterType;

                if (fromMethodVersion == 0)
                {
                    TryParseVersion(parameterType, ref fromMethodVersion);
                    if (fromMethodVersion == 0)
                    {
                        throw new ArgumentException("Cannot find the source version for the converter " + converterClassType.FullName);
                    }
                }

                var converter = new Converter
                {
                    FromType = parameterType,
                    ToType = returnType,
                    FromVersion = fromMethodVersion,
                    ToVersion = typeVersion,
                    ConvertMethodInfo = methodInfo
                };
                // Steps are filed under the name of the type they return, which is how
                // ConvertUsingCustomConverters later finds them from the destination type.
                var key = ConvertersByTypeName.GetKeyFromType(returnType);
                if (!converters.ContainsKey(key))
                {
                    converters[key] = new ConvertersByDestinationVersion();
                }

                converters[key][typeVersion] = converter;
            }
        }

        /// <summary>
        /// Picks the step with the lowest ToVersion that starts at or after fromVersion and ends at
        /// or before toVersion, so chained steps run in ascending order; null when none fits. The
        /// step just run is skipped.
        /// </summary>
        private static Converter GetNextConverter(ConvertersByDestinationVersion converters, uint fromVersion, uint toVersion, Converter previousConverter)
        {
            Converter converter = null;
            // Starts at CurrentVersion so the first fitting step sets the bound; the dictionary
            // key is the ToVersion, so no two steps can tie.
            uint lowestToVersion = CurrentVersion;
            foreach (var c in converters.Values)
            {
                if (c != previousConverter && c.ToVersion <= toVersion && c.FromVersion >= fromVersion && c.ToVersion < lowestToVersion)
                {
                    lowestToVersion = c.ToVersion;
                    converter = c;
                }
            }

            return converter;
        }

        private static object Convert(Type fromType, Type toType, object source, ConvertersByTypeName convertersByTypeName)
        {
            // Basic types must match exactly; there is no widening, so int to long throws.
            if (IsBasicType(fromType) && IsBasicType(toType))
            {
                if (toType != fromType) throw new NotSupportedException("Types are different (from: " + fromType.FullName + ", to: " + toType.FullName + "). You should have a converter for this.");
                return source;
            }

            // The custom steps may replace source and move fromType towards toType; afterwards
            // only the remaining difference is rebuilt by reflection.
            ConvertUsingCustomConverters(ref fromType, ref toType, ref source, convertersByTypeName);

            if (fromType != toType)
            {
                return ConvertByReflection(fromType, toType, source, convertersByTypeName);
            }

            // Is the new class already the latest version of the intended class, thus it does not need to be updated
            return source;
        }

        private static void ConvertUsingCustomConverters(ref Type fromType, ref Type toType, ref object source, ConvertersByTypeName convertersByTypeName)
        {
            // Steps are looked up by the destination's key, so only steps returning a same-named
            // type take part.
            var destinationTypeKey = ConvertersByTypeName.GetKeyFromType(toType);
            if (convertersByTypeName == null || !convertersByTypeName.TryGetValue(destinationTypeKey, out ConvertersByDestinationVersion converters))
            {
                return;
            }

            // These defaults mirror the bounds used when the table was built.
            uint fromVersion = 0;
            TryParseVersion(fromType, ref fromVersion);
            uint toVersion = ReflectionConverter.CurrentVersion;
            TryParseVersion(toType, ref toVersion);

            Converter converter = null;
            // Example: converting V1_0R0 Foo to V1_0R3 Foo with steps in a V1_0R1 class (from R0)
            // and a V1_0R3 class (from R2): the R1 step runs first on the source, then the R3 step
            // is chosen and the value is bridged to the R2 type before it runs; a third search
            // finds nothing, and fromType now equals toType.
            while ((converter = GetNextConverter(converters, fromVersion, toVersion, converter)) != null)
            {
                // A gap between the current version and the step's input version is bridged by
                // reflection to the step's parameter type, so the method receives the type it
                // declares.
                if (converter.FromVersion != fromVersion)
                {
                    source = ConvertByReflection(fromType, converter.FromType, source, convertersByTypeName);
                    fromVersion = converter.FromVersion;
                    fromType = converter.FromType;
                }

                // The method is static, so it is invoked with a null target; its result becomes
                // the new source.
                source = converter.ConvertMethodInfo.Invoke(null, new[] { source, new AutomaticConvertHandler((fromValue, fromValueType, toValueType) =>
                {
                    return Convert(fromValueType, toValueType, fromValue, convertersByTypeName);
                }) });

                // Moving fromVersion to the step's ToVersion, and skipping the step just run, keeps
                // the next search from choosing this step again, which ends the loop.
                fromVersion = converter.ToVersion;
                fromType = converter.ToType;
            }
        }

        private static object ConvertByReflection(Type fromType, Type toType, object source, ConvertersByTypeName convertersByTypeName)
        {
            // A null value converts to null whatever the types.
            if (source == null) return null;

            // The cases are tried in the order enum, generic, class; each earlier helper returns
            // null when its case does not apply.
            object newObject = ConvertIfEnum(fromType, toType, source);
            if (newObject != null)
            {
                return newObject;
            }

            newObject = ConvertIfGeneric(fromType, toType, source, convertersByTypeName);
            if (newObject != null)
            {
                return newObject;
            }

            return ConvertClass(fromType, toType, source, convertersByTypeName);
        }

        private static object ConvertClass(Type fromType, Type toType, object source, ConvertersByTypeName convertersByTypeName)
        {
            Object destination;
            // Arrays are created at the source length and filled element by element through the
            // full conversion, so element types may differ in version.
            if (fromType.IsArray)
            {
                Array sourceArray = source as Array;
                Array destinationArray = (Array)Activator.CreateInstance(toType, sourceArray.Length);

                Type fromElementType = fromType.GetElementType();
                Type toElementType = toType.GetElementType();
                int i = 0;
                foreach (var fromElement in sourceArray)
                {
                    object toElement = Convert(fromElementType, toElementType, fromElement, convertersByTypeName);
                    destinationArray.SetValue(toElement, i++);
                }

                destination = destinationArray;
            }
            else
            {
                // Needs a public parameterless constructor on toType unless it is a value type;
                // members the source lacks keep whatever that constructor leaves.
                destination = Activator.CreateInstance(toType);
            }

            MemberInfo[] fromFields = GetFieldsAndProperties(fromType);
            // Nothing to copy when either side has no public members; destination is returned as
            // created.
            if (fromFields.Length == 0)
            {
                return destination;
            }

            MemberInfo[] toFields = GetFieldsAndProperties(toType);
            if (toFields.Length == 0)
            {
                return destination;
            }

            foreach (var toField in toFields)
            {
                // GetFields() also returns public static fields, which are skipped here along with
                // any member named Version, so the version is never copied from the source.
                if ((toField as FieldInfo)?.IsStatic == true || toField.Name == "Version") continue;

                // Matching is by exact, case-sensitive name only; a destination member absent from
                // the source is left as is, and a source member absent from the destination is
                // dropped.
                var fromField = GetFieldByName(fromFields, toField.Name);
                if (fromField == null)
                {
                    continue;
                }

                SetFieldValue(fromField, toField, source, ref destination, convertersByTypeName);
            }

            return destination;
        }

        private static void SetFieldValue(MemberInfo fromField, MemberInfo toField, object source, ref object destination, ConvertersByTypeName convertersByTypeName)
        {
            // Fields and properties are read and written alike, so a member may be a field in one
            // version and a property in another.
            object sourceValue = fromField is PropertyInfo fromProperty ? fromProperty.GetValue(source) : ((FieldInfo)fromField).GetValue(source);

            var toFieldType = (toField as PropertyInfo)?.PropertyType ?? ((FieldInfo)toField).FieldType;
            var fromFieldType = (fromField as PropertyInfo)?.PropertyType ?? ((FieldInfo)fromField).FieldType;

            // The declared member types, not the runtime type of the value, drive the recursive
            // conversion.
            object value = Convert(fromFieldType, toFieldType, sourceValue, convertersByTypeName);
            if (toField is PropertyInfo toProperty) toProperty.SetValue(destination, value);
            else ((FieldInfo)toField).SetValue(destination, value);
        }

        /// <summary>
        /// The public fields, then the public read-write properties without index: some setup
        /// classes keep their values in properties (R28's software information, specimen, weld,
        /// probe assembly and version; GeoCoordinateSetup from R25 on).
        /// </summary>
        private static MemberInfo[] GetFieldsAndProperties(Type type)
        {
            return type.GetFields().Concat<MemberInfo>(type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)).ToArray();
        }

        private static object ConvertIfGeneric(Type fromType, Type toType, object source, ConvertersByTypeName convertersByTypeName)
        {
            // Null tells ConvertByReflection to move on to the class case.
            if (!fromType.IsGenericType || !toType.IsGenericType)
            {
                return null;
            }

            // Only the argument's name is compared, so List<V1_0R0...Foo> to List<V1_0R3...Foo>
            // passes while List<Foo> to List<Bar> throws.
            string fromGenericTypeValueName = fromType.GetGenericArguments()[0].Name;
            string toGenericTypeValueName = toType.GetGenericArguments()[0].Name;
            if (fromGenericTypeValueName != toGenericTypeValueName)
            {
                throw new NotSupportedException("Generic types must have the same the same argument types (current: " +
                    "'" + fromGenericTypeValueName + "' => '" + toGenericTypeValueName + "').");
            }

            if (fromType.Name == ListType.Name && toType.Name == ListType.Name)
            {
                if (IsBasicType(fromType) && IsBasicType(toType))
                {
                    return ConvertSimpleTypeList(fromType, toType, source);
                }
                return ConvertComplexTypeList(fromType, toType, source, convertersByTypeName);
            }
            if (fromType.Name == NullableType.Name && toType.Name == NullableType.Name)
            {
                return ConvertNullableType(fromType, toType, source, convertersByTypeName);
            }

            // Any other generic pair, or a List paired with a Nullable, ends here.
            throw new NotSupportedException("The only generic type accepted is List<> or Nullable<> (ex. 'int?').");
        }

        private static object ConvertNullableType(Type fromType, Type toType, object source, ConvertersByTypeName convertersByTypeName)
        {
            // Identical nullable types need no work.
            if (fromType == toType)
            {
                return source;
            }

            if (!(bool)fromType.GetProperty("HasValue").GetValue(source))
            {
                // This test is needed to avoid "The Nullable object must have a value" exception
                return System.Activator.CreateInstance(toType);
            }

            // The inner value goes through the full conversion and is wrapped again in the
            // destination Nullable, e.g. a V1_0R0 enum value into its V1_0R3 counterpart.
            object fromValue = fromType.GetProperty("Value").GetValue(source);
            Type fromValueType = fromType.GenericTypeArguments[0];
            Type toValueType = toType.GenericTypeArguments[0];
            object toValue = Convert(fromValueType, toValueType, fromValue, convertersByTypeName);
            return System.Activator.CreateInstance(toType, toValue);
        }

        private static object ConvertSimpleTypeList(Type fromType, Type toType, object source)
        {
            Type fromGenericArgument = fromType.GenericTypeArguments[0];
            Type toGenericArgument = toType.GenericTypeArguments[0];

            if (fromGenericArgument != toGenericArgument)
            {
                ThrowWithConverterInfo("List's generic argument is too different to be accepted", fromGenericArgument, toGenericArgument);
            }

            // AddRange copies the source items unchanged, which relies on both lists sharing the
            // same argument type as checked above.
            var destination = Activator.CreateInstance(toType);
            var destinationAddRange = toType.GetMethod("AddRange");

            destinationAddRange.Invoke(destination, new object[] { source });
            return destination;
        }

        private static object ConvertComplexTypeList(Type fromType, Type toType, object source, ConvertersByTypeName convertersByTypeName)
        {
            Type fromListArgument = fromType.GenericTypeArguments[0];
            Type toListArgument = toType.GenericTypeArguments[0];
            if (fromListArgument.Name != toListArgument.Name)
            {
                ThrowWithConverterInfo("List's generic argument class name is too different to be accepted", fromListArgument, toListArgument);
            }

            // Each element goes through the full conversion with the declared argument types and
            // is added in source order.
            IEnumerable fromList = source as IEnumerable;

            var destinationList = Activator.CreateInstance(toType);
            var destinationListAdd = toType.GetMethod("Add");

            foreach (var genericElement in fromList)
            {
                object newElement = Convert(fromListArgument, toListArgument, genericElement, convertersByTypeName);
                destinationListAdd.Invoke(destinationList, new object[] { newElement });
            }

            return destinationList;
        }

        private static object ConvertIfEnum(Type fromType, Type toType, object source)
        {
            // Returns null, not an error, when the destination is not an enum, so
            // ConvertByReflection can try the next case.
            if (!toType.IsEnum) return null;
            if (!fromType.IsEnum)
            {
                ThrowWithConverterInfo("Field's type is too different to be accepted", fromType, toType);
            }

            // Values are matched by name via ToString, not by number, so renumbered members keep
            // their meaning; a source value whose text matches no destination name throws.
            string fromValue = source.ToString();
            string[] toEnumNames = Enum.GetNames(toType);

            int index = -1;
            for (int i = 0; i < toEnumNames.Length; i++)
            {
                string name = toEnumNames[i];
                if (fromValue.Equals(name))
                {
                    index = i;
                }
            }

            if (index == -1)
            {
                ThrowWithConverterInfo("Destination enum does not contain the value from the source " + fromType.Name + "." + fromValue,
                    fromType, toType);
            }

            // GetNames and GetValues list members in the same order, so the matching name's index
            // picks its value.
            Array toEnumValues = Enum.GetValues(toType);
            return toEnumValues.GetValue(index);
        }

        private static void ThrowWithConverterInfo(string message, Type fromType, Type toType)
        {
            throw new NotSupportedException(message + " (from: " + fromType.Name + ", to: " +
                toType.Name + "). You should have a converter for this.");
        }

        private static bool IsBasicType(Type type)
        {
            // Enums and generics, Nullable<> included, fall outside this and go to the reflection
            // path; plain structs and string count as basic.
            return !type.IsEnum && !type.IsGenericType && (type.IsValueType || type == StringType);
        }

        private static MemberInfo GetFieldByName(IEnumerable<MemberInfo> fields, string name)
        {
            // Fields come before properties in the array, so a field wins when both carry the
            // name.
            foreach (var field in fields)
            {
                if (field.Name != name) continue;

                return field;
            }

            return null;
        }
    }
}
