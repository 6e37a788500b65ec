/*
 * Reports a C-scan sample divided by the echo quantity property, keeping the sample's status and a
 * transparent background.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Colors;

namespace Minoza.Model.Reading.Accessor
{
    internal class CScanThicknessReadingAccessor : CScanReadingAccessor
    {
        public IValueProperty<int> EchoQuantity
        {
            get;
        }

        internal CScanThicknessReadingAccessor(Model.UltrasoundTechnology.ICScanDataAccessor cscanDataAccessor, ReadingType readingType, IValueProperty<int> echoQuantity)
            : base(cscanDataAccessor, readingType)
        {
            EchoQuantity = echoQuantity;
        }

        public override ReadingValue GetReadingValue()
        {
            // The echo quantity is read on every call, so changing it affects the next read; e.g.
            // a sample of 24 with echo quantity 2 gives 12.
            return new ReadingValue
            { 
                Status = CScan.Status, 
                Value = CScan.Value / EchoQuantity.Value,
                BackgroundColor = UltrasoundColors.Transparent
            };
        }
    }
}
