/*
 * Describes an envelope over several contexts for one gate and cannot be changed after creation,
 * except for GroupDataID. Objects are built only through the nested Factory, which fixes the
 * output data type and correction type for each case. The amplitude case has no event type and no
 * correction; the two position cases use half-path distance or angle-corrected depth.
 * ClearEnvelope only raises ClearEnvelopeRequested, so the clearing is done by subscribers, and
 * nothing happens when there are none.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Extensions;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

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

        public static class Factory
        {
            public static MultiContextCScanEnvelopeConfiguration CreateForAmplitude(IReadOnlyList<uint> sourceContextGroups, IReadOnlyList<uint> contextIds, ushort gateId, bool synchroOnGateI)
            {
                return new MultiContextCScanEnvelopeConfiguration(sourceContextGroups, contextIds, gateId, synchroOnGateI, DataType.Amplitude, null, UltrasoundPositionCorrectionType.None);
            }

            /// <summary>
            /// gateEventType may be null and is stored as given in OutputGateEventType.
            /// </summary>
            public static MultiContextCScanEnvelopeConfiguration CreateForHalfPathDistance(IReadOnlyList<uint> sourceContextGroups, IReadOnlyList<uint> contextIds, ushort gateId, bool synchroOnGateI, GateEventType? gateEventType)
            {
                return new MultiContextCScanEnvelopeConfiguration(sourceContextGroups, contextIds, gateId, synchroOnGateI, DataType.Position, gateEventType, UltrasoundPositionCorrectionType.HalfPathDistance);
            }

            public static MultiContextCScanEnvelopeConfiguration CreateForTrueDepthDistance(IReadOnlyList<uint> sourceContextGroups, IReadOnlyList<uint> contextIds, ushort gateId, bool synchroOnGateI, GateEventType? gateEventType)
            {
                return new MultiContextCScanEnvelopeConfiguration(sourceContextGroups, contextIds, gateId, synchroOnGateI, DataType.Position, gateEventType, UltrasoundPositionCorrectionType.AngleCorrectedDepth);
            }
        }

        public event Action ClearEnvelopeRequested;

        private MultiContextCScanEnvelopeConfiguration(IReadOnlyList<uint> sourceContextGroups, IReadOnlyList<uint> contextIds, ushort gateId, bool synchroOnGateI, DataType outputDataType, GateEventType? outputGateEventType, UltrasoundPositionCorrectionType correctionType)
        {
            // Only contextIds goes through ThrowIfNull; sourceContextGroups is stored without any
            // check.
            contextIds.ThrowIfNull();

            SourceContextGroups = sourceContextGroups;
            ContextIds = contextIds;
            GateId = gateId;
            IsSynchroOnGateI = synchroOnGateI;
            OutputDataType = outputDataType;
            OutputGateEventType = outputGateEventType;
            CorrectionType = correctionType;

            // Same int.MaxValue start value as the other configurations.
            GroupDataID = int.MaxValue;
        }

        public void ClearEnvelope()
        {
            ClearEnvelopeRequested?.Invoke();
        }
    }
}
