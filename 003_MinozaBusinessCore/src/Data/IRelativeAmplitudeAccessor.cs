using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Represent the amplitude vector of an AScan for a given envelope.
    /// THis is already the primary data when viewing on a displayed Ascan.
    /// Right now, this accessor will only include the point between the active gate.
    /// </summary>
    public interface IRelativeAmplitudeAccessor : IEnumerable<float>
    {
        /// <summary>
        /// Counts only the samples inside the active gate.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Get the value of the Ascan filled with all scanlines at a specific sample
        /// </summary>
        /// <param name="index">Index of the sample between the gate start and gate end</param>
        float this[int index] { get; }

        /// <summary>
        /// Convert the index relative to the gate start to an absolute index relative to Ascan start (0)
        /// </summary>
        int GetAbsoluteIndex(int relativeIndex);
    }
}
