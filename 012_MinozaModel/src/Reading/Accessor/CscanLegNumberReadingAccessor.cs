/*
 * Reports which leg a C-scan sample falls in by dividing the sample by the plate's internal
 * thickness and rounding down; it throws when no plate was supplied.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Value;
using Minoza.Model.Display.Colors;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading.Accessor
{
    internal class CScanLegNumberReadingAccessor : CScanReadingAccessor
    {
        public IInternalPlate Plate
        {
            get;
        }

        internal CScanLegNumberReadingAccessor(ICScanDataAccessor cscanDataAccessor, ReadingType readingType, IInternalPlate plate) : base(cscanDataAccessor, readingType)
        {
            Plate = plate;
        }

        public override ReadingValue GetReadingValue()
        {
            // Checked at read time, not in the constructor, so an accessor without a plate can be
            // created but throws on its first read.
            if (Plate == null)
            {
                throw new NotImplementedException("Only plates are supported for now.");
            }
            // Rounds down, e.g. sample 25 with thickness 10 gives floor(2.5) = 2, and a sample of
            // exactly 20 also gives 2.
            return new ReadingValue
            {
                Status = CScan.Status,
                Value = Math.Floor(CScan.Value / Plate.InternalThickness.BoundedValue.Value),
                BackgroundColor = UltrasoundColors.Transparent
            };
        }
    }
}
