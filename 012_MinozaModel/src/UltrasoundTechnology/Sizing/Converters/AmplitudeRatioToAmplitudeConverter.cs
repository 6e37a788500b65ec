/*
 * Scales an amplitude ratio to a physical amplitude by multiplying by a reference amplitude, and
 * divides to convert back. The reference is read on every call, so results follow its current
 * value.
 */
using System;
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology.Sizing.Converters
{
    /// <summary>
    /// Converts ratio values to physical amplitude values.
    /// </summary>
    internal sealed class AmplitudeRatioToAmplitudeConverter : IUnitConverter<double>
    {
        private readonly IReadOnlyValueProperty<double> _modelReferenceAmplitude;

        /// <inheritdoc />
        public event EventHandler Changed
        {
            // The handlers are empty, so subscribers are never notified, even when the reference
            // amplitude changes.
            add { }
            remove { }
        }

        /// <inheritdoc />
        public UnitType SourceUnit { get; set; } = UnitType.Percent;

        /// <inheritdoc />
        public UnitType TargetUnit { get; set; } = UnitType.Voltage;

        /// <summary>
        /// Initializes a new instance of the <see cref="AmplitudeRatioToAmplitudeConverter"/> class.
        /// </summary>
        /// <param name="modelReferenceAmplitude">The model reference amplitude.</param>
        public AmplitudeRatioToAmplitudeConverter(IReadOnlyValueProperty<double> modelReferenceAmplitude)
        {
            _modelReferenceAmplitude = modelReferenceAmplitude;
        }

        public IUnitConverter<double> Clone()
        {
            // The clone reads the same reference property, so both converters see the same value.
            return new AmplitudeRatioToAmplitudeConverter(_modelReferenceAmplitude);
        }

        /// <inheritdoc />
        public double Convert(double amplitudeRatio)
        {
            // Example: a ratio of 0.5 with a reference of 2 gives 1; ConvertBack of 1 returns 0.5.
            return amplitudeRatio * _modelReferenceAmplitude.Value;
        }

        /// <inheritdoc />
        public double ConvertBack(double amplitude)
        {
            // With a reference of zero, double division yields infinity or NaN rather than
            // throwing.
            return amplitude / _modelReferenceAmplitude.Value;
        }

        /// <inheritdoc />
        public bool IsConvertible(UnitType unit1, UnitType unit2)
        {
            // True only when both units are Percent or Voltage, in either order.
            return IsUnitSupported(unit1) && IsUnitSupported(unit2);
        }

        private static bool IsUnitSupported(UnitType unit)
        {
            return unit == UnitType.Percent ||
                   unit == UnitType.Voltage;
        }
    }
}
