/*
 * Shows the C-scan's current value and status unchanged, always on a transparent background, for
 * the OutputParameter1 reading type given to the base.
 */
using Minoza.Model.Display.Colors;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading.Accessor
{
    internal class HardnessDepthReadingAccessor : CScanReadingAccessor
    {
        internal HardnessDepthReadingAccessor(ICScanDataAccessor dataAccessor): base(dataAccessor, ReadingType.OutputParameter1)
        { }
        public override ReadingValue GetReadingValue()
        {
            return new ReadingValue
            {
                Status = CScan.Status,
                Value = CScan.Value,
                BackgroundColor = UltrasoundColors.Transparent
            };
        }
    }
}
