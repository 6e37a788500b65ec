using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Relative amplitude amplitude accessor
    /// </summary>
    public interface IRelativeAmplitudeAccessor: IEnumerable<float>
    {
        /// <summary>
        /// Quantity of accessed elements
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets relative data at the given index
        /// </summary>
        /// <param name="index">The element index</param>
        float this[int index] { get; }

        /// <summary>
        /// Gets the absolute index from the relative index
        /// </summary>
        int GetAbsoluteIndex(int relativeIndex);
    }
}
