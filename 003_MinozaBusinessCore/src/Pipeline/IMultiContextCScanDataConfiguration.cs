/*
 * Configuration for a C-scan built from several source context groups. It can optionally be sent
 * directly to a GPU destination. Each Set method fills the slot at a given index. An amplitude
 * slot needs only a gate. A time slot adds an event type, a position correction and thickness
 * limits. A span slot further adds a source gate and that gate's event type.
 */
using System.Collections.Generic;
using Minoza.DataComponent;
using Minoza.Model.Data;


namespace Minoza.BusinessCore.Pipeline
{
    public interface IMultiContextCScanDataConfiguration
    {
        List<uint> SourceContextGroupsIds { get; }
        IGpuDestination Gpu { get; set; }

        bool UseDirectToGpu { get; set; }

	    IReadOnlyList<IGateSourceConfiguration> GateSources { get; }

        void SetCScanAmplitudeConfiguration(int index, ushort gateId);

        void SetCScanTimeConfiguration(int index, ushort gateId, GateEventType gateEventType,
            UltrasoundPositionCorrectionType correctionType, double minimumThickness, double maximumThickness);

        void SetCScanSpanConfiguration(int index, ushort gateId, GateEventType gateEventType,
            ushort sourceGateId, GateEventType sourceGateEventType, UltrasoundPositionCorrectionType correctionType,
            double minimumThickness, double maximumThickness);
    }
}
