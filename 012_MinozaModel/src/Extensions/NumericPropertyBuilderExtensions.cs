/*
 * Adds a numeric property's unit settings using the default increment list, default increment and
 * default decimal digit count that UnitProperties gives for the unit type.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation.Builder;

using Minoza.Model.Tool;

namespace Minoza.Model.Extensions
{
    internal static class NumericPropertyBuilderExtensions
    {
        public static NumericPropertyBuilder<double> AddDefaultUnitParameters(this NumericPropertyBuilder<double> numericPropertyBuilder, UnitType unitType)
        {
            var defaultIncrementList = UnitProperties.GetDefaultIncrementList(unitType);
            var defaultIncrement = UnitProperties.GetDefaultIncrement(unitType);
            var defaultDecimalDigitCount = UnitProperties.GetDefaultDecimalDigitCount(unitType);

            // Returns what AddUnitParameters returns, so the call can be chained onto other
            // builder calls.
            return numericPropertyBuilder.AddUnitParameters(unitType, defaultIncrementList, defaultIncrement, defaultDecimalDigitCount); 
        }
    }
}
