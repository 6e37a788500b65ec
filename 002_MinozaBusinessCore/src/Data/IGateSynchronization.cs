using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Gate synchronization
    /// </summary>
    public interface IGateSynchronization
    {
        /// <summary>
        /// Gate infos
        /// </summary>
        IReadOnlyList<IGateWindow> GateWindows { get; }

        /// <summary>
        /// I-Start scan data stream absolute position, in seconds
        /// </summary>
        float AbsoluteIStartPositionInSeconds { get; }

        /// <summary>
        /// I-Range scan data stream absolute eange, in seconds
        /// </summary>
        float AbsoluteIRangeInSeconds { get; }

        /// <summary>
        /// I-Start/I-Crossing absolute position, in seconds
        /// </summary>
        float AbsoluteICrossingPositionInSeconds { get; }

        /// <summary>
        /// scan data stream absolute position I-Crossing, in seconds
        /// </summary>
        float AbsoluteICrossingPosition { get; }

		/// <summary>
		/// Start of the Ascan absolute position
		/// </summary>
		float AbsoluteAscanStartInSeconds { get; }

		/// <summary>
		/// Range of the Ascan absolute position
		/// </summary>
		float AbsoluteAscanRangeInSeconds { get; }
	}
}
