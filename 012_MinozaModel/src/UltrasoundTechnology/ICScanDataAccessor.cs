using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Pipeline;
using System;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// This interface gives access to the CScan data
    /// </summary>
    internal interface ICScanDataAccessor
    {
        /// <summary>
        /// Raised when new C-scan data can be fetched.
        /// </summary>
        event Action NewCScanDataAvailable;

        /// <summary>
        /// This function give back a copy of the CScan sample (Amp or Tof data) to be easily visualize in a curve.
        /// </summary>
        /// <returns> List of CScanSample of the all context for the current group.</returns>
        CScanData GetCScanSample(CScanDataIdentifier dataId);
        /// <summary>
        /// Same crossing position in two forms; the second is in seconds.
        /// </summary>
        float GetAbsoluteICrossingPosition();
        /// <summary>
        /// Time-based counterpart of GetAbsoluteICrossingPosition.
        /// </summary>
        float GetAbsoluteICrossingPositionInSeconds();
    }
}
