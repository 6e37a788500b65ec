/*
 * Describes a C-scan envelope built across several source contexts for one gate. Instances are
 * made only through the nested Factory, whose three methods fix the output data type and the
 * correction. Amplitude uses full-wave data with no event type and no correction. Half-path and
 * true-depth distance use thickness data with the given event type and, respectively, half-path or
 * angle-corrected depth correction. ClearEnvelope only raises ClearEnvelopeRequested for its
 * subscribers.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Extensions;
using Minoza.Model.Data;
using Minoza.Model.Reading;

namespace Minoza.BusinessCore.Pipeline
{
    public class MultiContextCScanEnvelopeConfiguration
    {
        public IReadOnlyList<uint> SourceContextGroups { get; }
        public IReadOnlyList<uint> ContextIds { get; }
        public ushort GateId { get; }
        public bool IsSynchroOnGateI { get; }
        public DataType OutputDataType { get; }
        public GateEventType? OutputGateEventType { get; }
        public UltrasoundPositionCorrectionType CorrectionType { get; }
        public int GroupDataID { get; set; }

        public event Action ClearEnvelopeRequested;

        public static class Factory
        {
            public static MultiContextCScanEnvelopeConfiguration CreateForAmplitude(
                IReadOnlyList<uint> sourceContextGroups,
                IReadOnlyList<uint> contextIds,
                ushort gateId,
                bool synchroOnGateI)
            {
                return new MultiContextCScanEnvelopeConfiguration(
                    sourceContextGroups,
                    contextIds,
                    gateId,
                    synchroOnGateI,
                    DataType.Fullwave,
                    null,
                    UltrasoundPositionCorrectionType.None);
            }

            public static MultiContextCScanEnvelopeConfiguration CreateForHalfPathDistance(
                IReadOnlyList<uint> sourceContextGroups,
                IReadOnlyList<uint> contextIds,
                ushort gateId,
                bool synchroOnGateI,
                GateEventType? gateEventType)
            {
                return new MultiContextCScanEnvelopeConfiguration(
                    sourceContextGroups,
                    contextIds,
                    gateId,
                    synchroOnGateI,
                    DataType.Thickness,
                    gateEventType,
                    UltrasoundPositionCorrectionType.HalfPathDistance);
            }

            /// <summary>
            /// Same as the half-path method, except that the correction is angle-corrected depth.
            /// </summary>
            public static MultiContextCScanEnvelopeConfiguration CreateForTrueDepthDistance(
                IReadOnlyList<uint> sourceContextGroups,
                IReadOnlyList<uint> contextIds,
                ushort gateId,
                bool synchroOnGateI,
                GateEventType? gateEventType)
            {
                return new MultiContextCScanEnvelopeConfiguration(
                    sourceContextGroups,
                    contextIds,
                    gateId,
                    synchroOnGateI,
                    DataType.Thickness,
                    gateEventType,
                    UltrasoundPositionCorrectionType.AngleCorrectedDepth);
            }
        }

        /// <summary>
        /// Being private, it is reachable only from the Factory, which limits instances to the
        /// three combinations above.
        /// </summary>
        private MultiContextCScanEnvelopeConfiguration(
            IReadOnlyList<uint> sourceContextGroups,
            IReadOnlyList<uint> contextIds,
            ushort gateId,
            bool synchroOnGateI,
            DataType outputDataType,
            GateEventType? outputGateEventType,
            UltrasoundPositionCorrectionType correctionType)
        {
            // Only contextIds is null-checked; sourceContextGroups is stored as given. Both list
            // references are kept as passed, so later changes the caller makes to them show
            // through.
            contextIds.ThrowIfNull();

            SourceContextGroups = sourceContextGroups;
            ContextIds = contextIds;
            GateId = gateId;
            IsSynchroOnGateI = synchroOnGateI;
            OutputDataType = outputDataType;
            OutputGateEventType = outputGateEventType;
            CorrectionType = correctionType;
            // GroupDataID starts at int.MaxValue and is the only member that can be changed after
            // construction.
            GroupDataID = int.MaxValue;
        }

        public void ClearEnvelope()
        {
            // Does nothing when no handler is attached.
            ClearEnvelopeRequested?.Invoke();
        }
    }
}
