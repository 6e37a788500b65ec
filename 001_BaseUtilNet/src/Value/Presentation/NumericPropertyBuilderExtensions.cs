using System;
using System.Collections.Generic;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation.Builder;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Chained settings of the numeric property builders that callers name with the value type.
    /// </summary>
    public static class NumericPropertyBuilderExtensions
    {
        /// <summary>
        /// While the property shows unit, it offers increments (defaultIncrement selected) and
        /// shows decimalDigits digits.
        /// </summary>
        public static LocalNumericPropertyBuilder<T> AddUnitParameters<T>(this LocalNumericPropertyBuilder<T> builder,
            UnitType unit, IEnumerable<T> increments, T defaultIncrement, int decimalDigits) where T : IComparable
        {
            builder.StoreUnitParameters(unit, increments, defaultIncrement, decimalDigits);
            return builder;
        }
    }
}
