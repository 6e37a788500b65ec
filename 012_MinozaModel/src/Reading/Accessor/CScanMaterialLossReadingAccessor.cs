/*
 * Turns a thickness reading into a material loss percentage relative to the specimen's nominal
 * thickness. The constructor picks the thickness property by part type: plate and bar use the
 * plate thickness, pipe and curved plate use the pipe thickness. Without a usable thickness the
 * reading is reported as not applicable.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading.Accessor
{
    internal class CScanMaterialLossReadingAccessor : CScanThicknessReadingAccessor
    {
        #region Private Members
        private readonly INumericProperty<double> _thicknessPart;
        #endregion

        internal CScanMaterialLossReadingAccessor(ICScanDataAccessor cscanDataAccessor, ReadingType readingType, IValueProperty<int> echoQuantity, ISpecimen specimen)
            : base(cscanDataAccessor, readingType, echoQuantity)
        {
            // With no specimen, or with a part type not listed below, _thicknessPart stays null.
            // Every reading is then not applicable.
            if (specimen == null) return;

            switch (specimen.PartType.Value)
            {
                case PartType.Plate:
                case PartType.Bar:
                    _thicknessPart = specimen.Plate.Thickness;
                    break;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    _thicknessPart = specimen.Pipe.Thickness;
                    break;
                default: break;
            }
        }

        #region Public Methods
        public override ReadingValue GetReadingValue()
        {
            ReadingStatus status = ReadingStatus.NotApplicable;
            double thicknessValue = _thicknessPart?.Value ?? 0.0;
            double materialLossPercent = thicknessValue;

            // A null or near-zero thickness counts as unset. In that case the value returned is
            // the raw thickness value (0 when null), and the loss formula, which divides by the
            // thickness, is skipped.
            bool thicknessPartSet = _thicknessPart != null && !Comparison.AreApproximatelyEqual(thicknessValue, 0);
            if (thicknessPartSet)
            {
                // The nominal thickness is converted to meters before the base thickness reading
                // is subtracted from it.
                thicknessValue = UnitUtils.Convert(thicknessValue, _thicknessPart.Unit, UnitType.Meter);

                var readingAccessorResult = base.GetReadingValue();
                // For example, a nominal 0.01 m with a measured 0.008 m gives 100 × 0.002 / 0.01 =
                // 20 percent.
                materialLossPercent = 100 * (thicknessValue - readingAccessorResult.Value) / thicknessValue;
                status = readingAccessorResult.Status;
            }

            return new ReadingValue
            {
                Status = status,
                Value = materialLossPercent,
                BackgroundColor = Display.Colors.UltrasoundColors.Transparent
            };
        }
        #endregion
    }
}
