/*
 * Everything published for one business cycle: A-scan samples and formations, single- and
 * multi-context C-scans with their envelopes, encoder readings keyed by encoder identifier, and
 * the gate synchronization.
 */
using System.Collections.Generic;
using Minoza.BusinessCore.Mechanical;

namespace Minoza.BusinessCore.Data
{
    public interface IBusinessCycleData
    {
        IReadOnlyList<AScanSamples> AScanSamples { get; }
        IReadOnlyList<IAScanFormation> AScanFormations { get; }
        IReadOnlyList<ICScanDataCollectionByContext> CScans { get; }
        IReadOnlyList<ICScanDataCollectionByContext> MultiContextCScans { get; }
        IReadOnlyList<IMultiContextCScanEnvelopeData> MultiContextCScanDataEnvelopes { get; }
        IReadOnlyDictionary<EncoderIdentifier, IEncoderData> EncoderReadings { get; }
        IGateSynchronization GateSynchronization { get; }
    }
}
