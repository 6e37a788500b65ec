/*
 * Mutable value type carrying a reading's number, status and background colour. A default instance
 * has value 0 and the default status and colour.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Colors;

namespace Minoza.Model.Reading
{
    public struct ReadingValue
    {
        public double Value
        {
            get; set;
        }

        public ReadingStatus Status
        {
            get; set;
        }

        public BaseUtil.Net.Value.Presentation.Color BackgroundColor
        {
            get;
            set;
        }
    }
}
