/*
 * Converts a position with the base ultrasound unit conversion, then folds the result into the
 * specimen thickness, as if it bounced between the two faces. The thickness is read from the
 * observable specimen on every call, so a specimen change takes effect on the next conversion.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Specimen;
using UltrasoundFoundation;
using UltrasoundFoundation.Unit;

namespace Minoza.Model.Position
{
    /// <summary>
    /// A specific converter used for position (mm <-> µs), that make value rebound waht value is greater than TEW or Thickness
    /// </summary>
    public class UltrasoundUnitConverterRebounded : UltrasoundUnitConverter<double>
    {
        private readonly IObservableValue<ISpecimen> _observableSpecimen;

        public UltrasoundUnitConverterRebounded(UnitType sourceUnit,
            PathCorrectionType sourcePathCorrection, AngleCorrectionType sourceAngleCorrection,
            UnitType targetUnit, PathCorrectionType targetPathCorrection, AngleCorrectionType targetAngleCorrection,
            double velocity, UnitType velocityUnit, double angle, UnitType angleUnit, IObservableValue<ISpecimen> observableSpecimen)
            : base(sourceUnit, sourcePathCorrection, sourceAngleCorrection, targetUnit, targetPathCorrection, targetAngleCorrection, velocity, velocityUnit, angle, angleUnit)
        {
            _observableSpecimen = observableSpecimen;
        }

        public override double Convert(double value)
        {
            var tempValue = base.Convert(value);
            var thickness = _observableSpecimen.Value.GetDepth().GetValueOrDefault();

            // An odd count of whole thicknesses mirrors the remainder; with a thickness of 10, 13
            // gives 10 - 3 = 7, 25 gives 5, and 7 stays 7.
            return ((int)Math.Floor(tempValue / thickness) % 2 != 0) ? thickness - tempValue % thickness : tempValue % thickness;
        }
    }
}
