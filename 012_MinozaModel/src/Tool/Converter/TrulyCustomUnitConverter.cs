using System;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Tool.Converter
{
    /// <summary>
    ///     Represents a class which can be use a casual convert method pair passed by argument.
    /// </summary>
    /// <typeparam name="T">The type of the value to convert.</typeparam>
    /// <seealso cref="BaseUtil.Net.Unit.IUnitConverter{T}" />
    internal class TrulyCustomUnitConverter<T> : IUnitConverter<T>
    {
        /// <summary>
        ///     The convert function.
        /// </summary>
        private readonly Func<T, T> _convert;

        /// <summary>
        ///     The convert back function.
        /// </summary>
        private readonly Func<T, T> _convertBack;

        /// <summary>
        ///     Occurs when the converter changed.
        /// </summary>
        public event EventHandler Changed
        {
            // Subscriptions are ignored because the conversion functions are fixed, so this event
            // never fires.
            add { }
            remove { }
        }

        /// <summary>
        ///     Gets or sets the target unit of the converter.
        /// </summary>
        /// <value>
        ///     The target unit.
        /// </value>
        public UnitType TargetUnit { get; set; }

        /// <summary>
        ///     Gets or sets the source unit of the converter.
        /// </summary>
        /// <value>
        ///     The source unit.
        /// </value>
        public UnitType SourceUnit { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TrulyCustomUnitConverter{T}" /> class.
        /// </summary>
        /// <param name="targetUnit">The target unit.</param>
        /// <param name="sourceUnit">The source unit.</param>
        /// <param name="convertFunction">The convert function.</param>
        /// <param name="convertBackFunction">The convert back function.</param>
        /// <exception cref="ArgumentNullException">
        ///     convertFunction
        ///     or
        ///     convertBackFunction
        /// </exception>
        public TrulyCustomUnitConverter(UnitType targetUnit,
                                        UnitType sourceUnit,
                                        Func<T, T> convertFunction,
                                        Func<T, T> convertBackFunction)
        {
            if (convertFunction == null)
            {
                throw new ArgumentNullException(nameof(convertFunction));
            }

            // Both functions are required because Convert and ConvertBack call them without
            // checks.
            if (convertBackFunction == null)
            {
                throw new ArgumentNullException(nameof(convertBackFunction));
            }

            TargetUnit = targetUnit;
            SourceUnit = sourceUnit;
            _convert = convertFunction;
            _convertBack = convertBackFunction;
        }

        /// <summary>
        ///     Converts the specified value with the current configuration.
        /// </summary>
        /// <param name="value">The value to be converter.</param>
        /// <returns>
        ///     The converted value.
        /// </returns>
        public T Convert(T value)
        {
            return _convert(value);
        }

        /// <summary>
        ///     Converts the value back with the current configuration (inverse of <see cref="Convert" />).
        /// </summary>
        /// <returns>The value convert back.</returns>
        /// <param name="value">The value to be converted.</param>
        public T ConvertBack(T value)
        {
            return _convertBack(value);
        }

        /// <summary>
        ///     Indicates whether the convert is available between <paramref name="unit1" /> and <paramref name="unit2" />, in
        ///     either direction.
        /// </summary>
        /// <param name="unit1">The first unit.</param>
        /// <param name="unit2">The second unit.</param>
        /// <returns>
        ///     <c>true</c> if the both units are convertible; <c>false</c> otherwise.
        /// </returns>
        public bool IsConvertible(UnitType unit1, UnitType unit2)
        {
            // The pair is accepted in either order; e.g. source Second, target Millimeter accepts
            // (Millimeter, Second) too.
            return (unit1 == SourceUnit && unit2 == TargetUnit) || (unit1 == TargetUnit && unit2 == SourceUnit);
        }

        /// <summary>
        ///     Makes a deep copy of this converter.
        /// </summary>
        /// <returns>A copy of this converter.</returns>
        public IUnitConverter<T> Clone()
        {
            // The copy shares the same delegates, so any state they capture is shared too.
            return new TrulyCustomUnitConverter<T>(TargetUnit,
                                                   SourceUnit,
                                                   _convert,
                                                   _convertBack);
        }
    }
}
