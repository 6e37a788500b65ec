using System;

namespace BaseUtil.Net.Unit
{
    /// <summary>
    /// Implements null converter of unit measurement.
    /// </summary>
    public class NullUnitConverter<T> : IUnitConverter<T>
    {
        /// <summary>
        /// Occurs when conversion parameters change.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Gets or sets targeting unit.
        /// </summary>
        public UnitType TargetUnit { get; set; }

        /// <summary>
        /// Gets or sets source unit of conversion.
        /// </summary>
        public UnitType SourceUnit { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NullUnitConverter{T}"/> class.
        /// </summary>
        /// <param name="targetUnit">Target unit.</param>
        /// <param name="sourceUnit">Source unit.</param>
        public NullUnitConverter(UnitType targetUnit = UnitType.None, UnitType sourceUnit = UnitType.None)
        {
            // Units are stored only for reporting; Convert and ConvertBack ignore them.
            SourceUnit = sourceUnit;
            TargetUnit = targetUnit;
        }

        /// <summary>
        /// Performs null conversion of sample to the target unit.
        /// </summary>
        /// <param name="value">Value to perform conversion.</param>
        /// <returns>converted value.</returns>
        public T Convert(T value)
        {
            return value;
        }

        /// <summary>
        /// Performs null conversion of sample to the source unit.
        /// </summary>
        /// <param name="value">Value to perform conversion.</param>
        /// <returns>Converted value.</returns>
        public T ConvertBack(T value)
        {
            return value;
        }

        /// <summary>
        /// Checks if conversion between two units is possible; always true.
        /// </summary>
        /// <param name="unit1">Source unit.</param>
        /// <param name="unit2">Target unit.</param>
        /// <returns>Always true.</returns>
        public bool IsConvertible(UnitType unit1, UnitType unit2)
        {
            return true;
        }

        public IUnitConverter<T> Clone()
        {
            // Changed subscribers are not carried over to the clone.
            return new NullUnitConverter<T>()
            {
                TargetUnit = TargetUnit,
                SourceUnit = SourceUnit
            };
        }
    }
}
