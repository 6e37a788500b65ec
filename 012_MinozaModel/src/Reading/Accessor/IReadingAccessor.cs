using System;

namespace Minoza.Model.Reading.Accessor
{
    /// <summary>
    /// A ReadingAccessor is a reading value provider.
    /// </summary>
    internal interface IReadingAccessor
    {
        /// <summary>
        /// Event raised when the source switches from a position source to a cursor source.
        /// </summary>
        event EventHandler<EventArgs> ReadingSourceChanged;

        /// <summary>
        /// Gets the reading value if valid.
        /// </summary>
        /// <returns>The reading value if any.</returns>
        ReadingValue GetReadingValue();
    }
}
