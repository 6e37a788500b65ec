using System.Collections.Generic;
using Minoza.Model.Playback;

namespace Minoza.Model
{
    /// <summary>
    /// Receives every group whose total focusing delays were found invalid, in one call.
    /// </summary>
    public delegate void InvalidTfmDelaysHandler(IEnumerable<InvalidDelaysGroupInformation> groupInformation);

    /// <summary>
    /// Model-wide notifications that do not belong to a single component.
    /// </summary>
    public interface IEvents
    {
        /// <summary>
        /// Raised when a parameter is automatically changed in the business
        /// </summary>
        event BusinessParameterAdjustedHandler BusinessParameterAdjusted;

        /// <summary>
        /// Raised with the groups whose total focusing delays are invalid.
        /// </summary>
        event InvalidTfmDelaysHandler InvalidTfmDelays;

        event PlaybackTrackerEventHandler PlayBackTracker;
    }
}
