using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Colors;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading.Accessor
{
    internal class PercentageModeAcessor : NumericReadingAccessor
    {
        private readonly IValueProperty<double> _percentMode;

        public PercentageModeAcessor(INumericProperty<double> numericProperty, IValueProperty<double> percentageMode)
            : base(numericProperty)
        {
            _percentMode = percentageMode;
        }

        public override ReadingValue GetReadingValue()
        {
            // Example: value 80 with percentage mode 50 gives 40. Only changes to the numeric
            // property raise notifications; a change to the percentage mode alone does not.
            return new ReadingValue
            {
                Status = ReadingStatus.Normal,
                Value = (Value * _percentMode.Value) / 100.0,
                BackgroundColor = UltrasoundColors.Transparent
            };
        }
    }
}
