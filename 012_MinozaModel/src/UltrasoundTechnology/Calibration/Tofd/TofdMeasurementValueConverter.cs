/*
 * Converts a TOFD arrival time into a depth assuming the emitter and receiver sit symmetrically
 * about the reflector: depth = sqrt((v/2)²·t² − (PCS/2)²), with velocity in mm/µs and probe
 * separation in mm. Velocity and separation are read live from their properties on every
 * conversion. The converters' source units are refreshed first so that a unit change between calls
 * is followed.
 */
using System;

namespace Minoza.Model.UltrasoundTechnology.Calibration.Tofd
{
    internal sealed class TofdMeasurementValueConverter : ILimitedValueConverter<double>
    {
        /// <summary>
        /// Radicands from −2 up to 0 mm² give depth 0, and anything below −2 makes the conversion
        /// fail.
        /// </summary>
        private const double Tolerance = -2.0;

        private readonly BaseUtil.Net.Value.Presentation.IReadOnlyNumericProperty<double> _velocitySource;
        private readonly BaseUtil.Net.Value.Presentation.IReadOnlyNumericProperty<double> _pcsSource;
        private readonly BaseUtil.Net.Unit.IUnitConverter<double> _velocityUnitConverter;
        private readonly BaseUtil.Net.Unit.IUnitConverter<double> _distanceUnitConverter;

        public TofdMeasurementValueConverter(BaseUtil.Net.Value.Presentation.IReadOnlyNumericProperty<double> velocitySource, BaseUtil.Net.Value.Presentation.IReadOnlyNumericProperty<double> pcsSource)
        {
            if (velocitySource == null) throw new ArgumentNullException("velocitySource");
            if (pcsSource == null) throw new ArgumentNullException("pcsSource");

            _velocitySource = velocitySource;
            _pcsSource = pcsSource;

            var velocityUnit = _velocitySource.Unit;
            _velocityUnitConverter = new BaseUtil.Net.Unit.UnitConverter<double>(BaseUtil.Net.Unit.UnitType.MillimeterPerMicrosecond, velocityUnit);

            var distanceUnit = _pcsSource.Unit;
            _distanceUnitConverter = new BaseUtil.Net.Unit.UnitConverter<double>(BaseUtil.Net.Unit.UnitType.Millimeter, distanceUnit);
        }

        /// <summary>
        /// For example, v = 5.9 mm/µs, PCS = 50 mm and t = 10 µs give 2.95²·100 − 25² = 870.25 −
        /// 625 = 245.25, so the depth is about 15.66 mm. With convertBack false the result stays in
        /// millimeters.
        /// </summary>
        public bool TryConvert(double valueInMicroseconds, out double resultInDistanceUnit, bool convertBack = true)
        {
            UpdateConvertersToCurrentUnitSystem();

            // After the refresh, both values are in the fixed units that GetRadicandInMillimeters
            // expects.
            var velocity = _velocityUnitConverter.Convert(_velocitySource.Value);
            var pcs = _distanceUnitConverter.Convert(_pcsSource.Value);

            // Rounding to five decimals first keeps floating-point noise from deciding the
            // comparisons against −2 and 0.
            var radicandInMillimeters = Math.Round(GetRadicandInMillimeters(valueInMicroseconds, velocity, pcs), 5);
            if (radicandInMillimeters < Tolerance)
            {
                resultInDistanceUnit = 0.0;
                return false;
            }

            var distanceInMillimeters = radicandInMillimeters < 0.0 ? 0.0 : Math.Sqrt(radicandInMillimeters);

            resultInDistanceUnit = convertBack ? _distanceUnitConverter.ConvertBack(distanceInMillimeters) : distanceInMillimeters;
            return true;
        }

        /// <summary>
        /// Only the source units follow the properties; the target units stay as set in the
        /// constructor.
        /// </summary>
        private void UpdateConvertersToCurrentUnitSystem()
        {
            _velocityUnitConverter.SourceUnit = _velocitySource.Unit;
            _distanceUnitConverter.SourceUnit = _pcsSource.Unit;
        }

        private static double GetRadicandInMillimeters(double valueInMicroseconds, double velocityInMillimetersPerMicrosecond, double pcsInMillimeters)
        {
            return Math.Pow(velocityInMillimetersPerMicrosecond / 2.0, 2.0) * Math.Pow(valueInMicroseconds, 2.0) - Math.Pow(pcsInMillimeters / 2.0, 2.0);
        }
    }
}
