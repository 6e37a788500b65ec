/*
 * Builds a new UnitParameters preset on each call, pairing a unit with its increment list from
 * DefaultIncrements, a default step, a count of decimal digits and, where the model stores another
 * unit, a converter from Converters. The UnitSystem overloads choose between imperial and metric
 * variants; the others fix the unit and let callers set digits or a converter. Presets without a
 * converter leave Converter null, which SimpleValueProperty replaces with a NullConverter.
 */
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using Minoza.Model.Display;
using Minoza.Model.Inspection.Increments;

namespace Minoza.Model.Tool
{
    public static class DefaultUnitParameters
    {
        /// <summary>
        /// Imperial gives inches through InchToMeter with step 0.5 and 3 digits; every other system
        /// gives millimeters through MillimeterToMeter with step 1 and 2 digits.
        /// </summary>
        public static UnitParameters<double> GetStandardDistanceParameters(UnitSystem unitSystem)
        {
            return unitSystem == UnitSystem.Imperial
                       ? GetStandardInchParameters()
                       : GetStandardMillimetersParameters();
        }

        /// <summary>
        /// For values the model keeps in millimeters: imperial converts inches with
        /// InchToMillimeter, while metric shows millimeters with no converter.
        /// </summary>
        public static UnitParameters<double> GetStandardDistanceParametersFromMillimeter(UnitSystem unitSystem)
        {
            if (unitSystem == UnitSystem.Imperial)
            {
                return new UnitParameters<double>(UnitType.Inch, DefaultIncrements.InchesIncrements, defaultIncrement: 0.5, decimalDigits: 3, converter: Converters.InchToMillimeter);
            }
            return new UnitParameters<double>(UnitType.Millimeter, DefaultIncrements.MillimeterIncrements, defaultIncrement: 1d, decimalDigits: 2);
        }

        /// <summary>
        /// A null converter argument falls back to InchToMeter, so this preset always carries a
        /// converter.
        /// </summary>
        public static UnitParameters<double> GetStandardInchParameters(int decimalDigits = 3, double defaultIncrement = 0.5, IConverter<double, double> converter = null)
        {
            return new UnitParameters<double>(UnitType.Inch, DefaultIncrements.InchesIncrements, defaultIncrement: defaultIncrement, decimalDigits: decimalDigits, converter: converter ?? Converters.InchToMeter);
        }

        public static UnitParameters<double> GetStandardMillimetersParameters()
        {
            return new UnitParameters<double>(UnitType.Millimeter, DefaultIncrements.MillimeterIncrements, defaultIncrement: 1d, decimalDigits: 2, converter: Converters.MillimeterToMeter);
        }

        /// <summary>
        /// Same as GetStandardMillimetersParameters except that Converter stays null.
        /// </summary>
        public static UnitParameters<double> GetStandardMillimetersParametersNoConverter()
        {
            return new UnitParameters<double>(UnitType.Millimeter, DefaultIncrements.MillimeterIncrements, defaultIncrement: 1d, decimalDigits: 2);
        }

        /// <summary>
        /// Imperial shows inch per microsecond with 4 digits and a converter to meters per second;
        /// metric shows meters per second directly with 1 digit and no converter.
        /// </summary>
        public static UnitParameters<double> GetStandardVelocityParameters(UnitSystem unitSystem)
        {
            return unitSystem == UnitSystem.Imperial
                       ? new UnitParameters<double>(UnitType.InchPerMicrosecond, DefaultIncrements.InchPerMicrosecondIncrements, defaultIncrement: 0.01, decimalDigits: 4, converter: Converters.InchPerMicrosecondToMeterPerSecond)
                       : new UnitParameters<double>(UnitType.MeterPerSecond, DefaultIncrements.MeterPerSecondIncrements, defaultIncrement: 1d, decimalDigits: 1);
        }

        public static UnitParameters<double> GetStandardMegahertzParameters(int decimalDigits)
        {
            return new UnitParameters<double>(UnitType.Megahertz, DefaultIncrements.FrequencyIncrements, defaultIncrement: 1d, decimalDigits: decimalDigits, converter: Converters.MegaHertzToHertz);
        }

        public static UnitParameters<double> GetStandardDegreeParameters(int decimalDigits = 1, IConverter<double, double> converter = null)
        {
            // More than one decimal digit selects the finer list: 2 gives PreciseAngleIncrements,
            // while the default 1, or 0, gives AngleIncrements.
            var increments = (decimalDigits > 1) ? DefaultIncrements.PreciseAngleIncrements : DefaultIncrements.AngleIncrements;
            return new UnitParameters<double>(UnitType.Degree, increments, defaultIncrement: 1d, decimalDigits: decimalDigits, converter: converter);
        }

        public static UnitParameters<double> GetStandardVpaParameters(IConverter<double, double> converter = null)
        {
            // Unit stays at UnitType.None and values show with no decimals.
            return new UnitParameters<double>(decimalDigits: 0, increments: DefaultIncrements.VpaIncrements, defaultIncrement: 1d, converter: converter);
        }

        public static UnitParameters<double> GetStandardPercentParameters()
        {
            // No digit count is passed, so this and the millisecond preset get the constructor's
            // default of 0 decimal digits.
            return new UnitParameters<double>(UnitType.Percent, DefaultIncrements.PercentIncrements, defaultIncrement: 1d);
        }

        public static UnitParameters<double> GetStandardMillisecondsParameters()
        {
            return new UnitParameters<double>(UnitType.Millisecond, DefaultIncrements.MillisecondIncrements, defaultIncrement: 1d);
        }

        public static UnitParameters<double> GetStandardSecondParameters(IConverter<double, double> converter = null)
        {
            return new UnitParameters<double>(UnitType.Second, DefaultIncrements.SecondIncrements, defaultIncrement: 0.1, decimalDigits: 1, converter: converter);
        }

        public static UnitParameters<double> GetStandardParametersForUnusedCase()
        {
            // A minimal preset: unit None, one increment of 1.0, 1 decimal digit, no converter.
            return new UnitParameters<double>(increments: new[] { 1.0 }, defaultIncrement: 1d, decimalDigits: 1);
        }
    }
}
