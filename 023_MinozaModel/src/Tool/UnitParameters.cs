/*
 * Mutable preset of unit, increment list, default step, decimal digits and converter, defaulting
 * to UnitType.None, a null list, default(T), 0 digits and a null converter, which
 * SimpleValueProperty replaces with a NullConverter.
 */
using System.Collections.Generic;
using BaseUtil.Net;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Tool
{
    public class UnitParameters<T>
    {
        public UnitType Unit { get; set; }
        public IReadOnlyList<T> Increments { get; set; }
        public T Increment { get; set; }
        public int DecimalDigits { get; set; }
        public IConverter<T, T> Converter { get; set; }

        public UnitParameters(UnitType unit = UnitType.None, IReadOnlyList<T> increments = null, T defaultIncrement = default(T), int decimalDigits = 0, IConverter<T, T> converter = null)
        {
            Unit = unit;
            Increments = increments;
            Increment = defaultIncrement;
            DecimalDigits = decimalDigits;
            Converter = converter;
        }
    }
}
