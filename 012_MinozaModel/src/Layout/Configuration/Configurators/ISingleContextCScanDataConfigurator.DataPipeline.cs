/*
 * Extends the reading-descriptor contract with C-scan data-pipeline setup. It registers amplitude
 * and position gates, each of which returns a CScanDataIdentifier. It also chooses the context
 * source, registers a per-cycle data handler and sets the cursor zones. RegisteredGateDataIds maps
 * data identifiers back to gates, so a caller can resolve which gate a data id belongs to.
 */
using System.Collections.Generic;

using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal partial interface ISingleContextCScanDataConfigurator : IReadingsDataConfigurator
    {
        CScanDataIdentifier RegisterAmplitudeGate (GateID gateId, GateSignalPolarity gateSignalPolarity);

        CScanDataIdentifier RegisterPositionGate (GateID gateId, GateEventType eventType,
                                                  UltrasoundCorrectionType ultrasoundCorrection,
                                                  AngleCorrectionType angleCorrection);

        /// <summary>
        /// Read-only dictionary from C-scan data identifier to gate id, which callers cannot modify
        /// through this view.
        /// </summary>
        IReadOnlyDictionary<CScanDataIdentifier, GateID> RegisteredGateDataIds { get; }

        void SetAmplitudeContextTracking (GateID gateId, SourceContextConfiguration.SourceCondition condition);

        void SetContextSourceNormal (uint contextId);

        void SetThicknessSource (GateID secondGateId, GateEventType secondGateEventType,
                                 GateID firstGateId, GateEventType firstGateEventType,
                                 SourceContextConfiguration.SourceCondition condition);

        void SetPositionSource (GateID gateId, GateEventType gateEventType,
                                SourceContextConfiguration.SourceCondition condition);

        void SetContextSource (uint contextId);

        /// <summary>
        /// Reads back a context id, the getter beside SetContextSource.
        /// </summary>
        uint GetContextSource();

        IGroupDataAccessor RegisterCycleDataHandler (BusinessCycleDataHandler dataHandler);

        void SetCursorsZone (IndexDepthZoneParameters cursorsZonePositions);
        void ClearMinimumThickness();
        void SetCursorZone (ScanIndexZoneParameters scanIndexZonePositions);
    }
}
