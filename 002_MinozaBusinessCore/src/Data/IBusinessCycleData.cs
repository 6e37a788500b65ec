using Minoza.BusinessCore.Mechanical;
using System.Collections.Generic;
using Minoza.BusinessCore.Data;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Represents all data that may be available in one business cycle
	/// </summary>
    public interface IBusinessCycleData
    {
        /// <summary>
        /// Represents the ascan signal rough data from hardware
        /// </summary>
        IReadOnlyList<AScanSamples> AScanSamples { get; }

		/// <summary>
		/// Represents the modified ascan formation from rough data
		/// </summary>
        IReadOnlyList<IAScanFormation> AScanFormations { get; }

		/// <summary>
		/// Represents the modified cscan formation from ascan data
		/// </summary>
        IReadOnlyList<ICScanDataCollectionByContext> CScans { get; }

		/// <summary>
		/// Represents the multi-context cscan formation
		/// </summary>
        IReadOnlyList<ICScanDataCollectionByContext> MultiContextCScans { get; }

        /// <summary>
        /// Represents the multi-context cscan formation envelopes
        /// </summary>
        IReadOnlyList<IMultiContextCScanEnvelopeData> MultiContextCScanDataEnvelopes { get; }

		/// <summary>
		/// Represents the processed encoder reading
		/// </summary>
		IReadOnlyDictionary<EncoderIdentifier,IEncoderData> EncoderReadings { get; }

        /// <summary>
        /// Represents the gate synchronization
        /// </summary>
        IGateSynchronization GateSynchronization { get; }
    }
}
