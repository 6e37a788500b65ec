/*
 * Configures a C-scan built from several context groups: the source group ids, an optional GPU
 * destination with a direct-to-GPU switch, and a list of gate sources filled per index.
 */
namespace Minoza.BusinessCore.Pipeline
{
    using Minoza.DataComponent;
    using Minoza.Model.UltrasoundTechnology;
    using Minoza.Model.UltrasoundTechnology.Gate;
    using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;
    using System.Collections.Generic;

    public interface IMultiContextCScanDataConfiguration
    {
        List<uint> SourceContextGroupsIds { get; }

        IGpuDestination Gpu { get; set; }

        bool UseDirectToGpu { get; set; }
        IReadOnlyList<IGateSourceConfiguration> GateSources { get; }

        /// <summary>
        /// The amplitude setter needs only a gate id. The time setter adds an event type, a
        /// position correction and a thickness range. The span setter also adds a source gate and
        /// its event type, matching the nullable source members of IGateSourceConfiguration.
        /// </summary>
        void SetCScanAmplitudeConfiguration(int index, ushort gateId);

        void SetCScanTimeConfiguration(int index,
            ushort gateId,
            GateEventType gateEventType,
            UltrasoundPositionCorrectionType correctionType,
            double minimumThickness,
            double maximumThickness);

        void SetCScanSpanConfiguration(int index,
            ushort gateId,
            GateEventType gateEventType,
            ushort sourceGateId,
            GateEventType sourceGateEventType,
            UltrasoundPositionCorrectionType correctionType,
            double minimumThickness,
            double maximumThickness);
    }
}
