using System;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Reading.Accessor
{
    /// <summary>
    /// A cursor position is a reading value provider from either a position or a cursor.
    /// </summary>
    internal interface ITofdCursorPositionAccessor : IDisposable
    {
        /// <summary>
        /// The bounded actual value.
        /// </summary>
        IBoundedValue<double> BoundedValue { get; }

        /// <summary>
        /// The observable source.
        /// </summary>
        INumericProperty<double> SourceProperty { get; }

        /// <summary>
        /// Gets the reading value.
        /// </summary>
        /// <returns>The reading value.</returns>
        ReadingValue GetReadingValue();
    }
}
