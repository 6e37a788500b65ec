/*
 * Reports a numeric property as the absolute value of its ratio to the plate's bounded thickness,
 * always with Normal status; for example, -2 against a thickness of 10 reads 0.2.
 */
using System;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Specimen;

namespace Minoza.Model.Reading.Accessor
{
    internal class ThicknessRatioReadingAccessor : NumericReadingAccessor
    {
        public IInternalPlate Plate { get; }

        internal ThicknessRatioReadingAccessor(INumericProperty<Double> numericProperty, IInternalPlate plate) : base(numericProperty)
        {
            Plate = plate;
        }

        public override ReadingValue GetReadingValue()
        {
            // Without a plate there is no thickness to divide by, so the reading throws
            // NotImplementedException instead of returning a status.
            if (Plate == null)
            {
                throw new NotImplementedException("Only plates are supported for now.");
            }

            return new ReadingValue
            {
                Status = ReadingStatus.Normal,
                Value = Math.Abs(Value/Plate.InternalThickness.BoundedValue.Value)
            };
        }
    }
}
