using System;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Reading.Accessor
{
    using Minoza.Model.Position;

    /// <summary>
    /// A cursor position is a reading value provider from either a position or a cursor.
    /// </summary>
    internal interface ICursorPositionAccessor : IDisposable
    {
        /// <summary>
        /// The actual value.
        /// </summary>
        double Value { get; }

        /// <summary>
        /// The observable source.
        /// </summary>
        INumericProperty<double> SourceProperty { get; }
    }
}
