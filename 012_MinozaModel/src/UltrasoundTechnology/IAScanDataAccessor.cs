using Minoza.BusinessCore.Data;
using System;
using System.Collections.Generic;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// This interface gives access to the AScan data
    /// </summary>
    public interface IAScanDataAccessor
    {
        /// <summary>
        /// Raised when new A-scan data can be fetched.
        /// </summary>
        event Action NewAScanDataAvailable;

        /// <summary>
        /// This function give back a copy of the Ascan sample to be easily use.
        /// </summary>
        /// <returns> List of AScanSample of the all context for the current group.</returns>
        IReadOnlyList<AScanSamples> GetAScanSample();
    }
}
