namespace Minoza.SetupHistoryConverter
{
    using System;

    /// <summary>
    /// Class used to help create a type-converter mapping dictionary for <see cref="ReflectionConverter"/>'s method <see cref="ReflectionConverter.Convert(Type, Type, object, out object, System.Collections.Generic.IReadOnlyList{TypeConverter})"/>.
    /// </summary>
    public class TypeConverter
    {
        /// <summary>
        /// The source root type were all sub-types (all down the chain of the fields and fields of fields and sub-fields from this <see cref="SourceSetupType"/>
        /// type) are coming from.
        /// </summary>
        public Type SourceSetupType;

        /// <summary>
        /// The root destination type were all sub-types (all down the chain of the fields and fields of fields and sub-fields from this <see cref="DestinationSetupType"/>.
        /// type) are going to.
        /// </summary>
        public Type DestinationSetupType;

        /// <summary>
        /// The class were the converter(s) from <see cref="SourceSetupType"/> to <see cref="DestinationSetupType"/> or any sub-converters from sub-types
        /// from <see cref="SourceSetupType"/> to sub-types from <see cref="DestinationSetupType"/> are located.
        /// </summary>
        public Type ConverterClassType;

        /// <summary>
        /// Class used to help create a type-converter mapping dictionary for <see cref="ReflectionConverter"/>'s method <see cref="ReflectionConverter.Convert(Type, Type, object, out object, System.Collections.Generic.IReadOnlyList{TypeConverter})"/>.
        /// </summary>
        /// <param name="sourceSetupType">The source root type were all sub-types (all down the chain of the fields and fields of fields and sub-fields from this <paramref name="sourceSetupType"/>
        /// type) are coming from.</param>
        /// <param name="destinationSetupType">The root destination type were all sub-types (all down the chain of the fields and fields of fields and sub-fields from this <paramref name="destinationSetupType"/>.
        /// type) are going to.</param>
        /// <param name="converterClassType">The class were the converter(s) from <paramref name="sourceSetupType"/> to <paramref name="destinationSetupType"/> or any sub-converters from sub-types
        /// from <paramref name="sourceSetupType"/> to sub-types from <paramref name="destinationSetupType"/> are located.</param>
        public TypeConverter(Type sourceSetupType, Type destinationSetupType, Type converterClassType)
        {
            // All three types are stored without checks; only ConverterClassType is used by
            // ReflectionConverter.Convert, which requires it to sit in a versioned namespace and
            // hold only conversion methods.
            SourceSetupType = sourceSetupType;
            DestinationSetupType = destinationSetupType;
            ConverterClassType = converterClassType;
        }
    }
}
