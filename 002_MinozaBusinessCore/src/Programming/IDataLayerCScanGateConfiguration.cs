/*
 * Reads and writes data layer gate settings per group and gate. Enabled state, configuration type
 * and event type are keyed by group and gate only. Start, width, threshold, synchronization, peak
 * type, polarity and the soft-processing flag also take a context id. The SetGroupGate methods
 * take a sequence of values for one gate across the group instead of setting one context at a
 * time.
 */
namespace Minoza.BusinessCore.Programming
{
    using Minoza.Model.UltrasoundTechnology.Gate;
    using System.Collections.Generic;

    public interface IDataLayerCScanGateConfiguration
    {
        bool GetGateEnabled(GroupIdentifier groupId, uint gateId);

        GateConfigurationType GetGateConfiguration(GroupIdentifier groupId, uint gateId);

        double GetGateStart(GroupIdentifier groupId, uint contextId, uint gateId);

        double GetGateWidth(GroupIdentifier groupId, uint contextId, uint gateId);

        double GetGateThreshold(GroupIdentifier groupId, uint contextId, uint gateId);

        SynchronizationSource GetGateSynchronization(GroupIdentifier groupId, uint contextId, uint gateId);

        GateEventType GetGateEventType(GroupIdentifier groupId, uint gateId);

        GatePeakType GetGatePeakType(GroupIdentifier groupId, uint contextId, uint gateId);

        GateSignalPolarity GetGateSignalPolarity(GroupIdentifier groupId, uint contextId, uint gateId);

        bool GetSoftProcessed(GroupIdentifier groupId, uint contextId, uint gateId);

        void SetGateEnabled(GroupIdentifier groupId, uint gateId, bool enabled);

        void SetGateConfiguration(GroupIdentifier groupId, uint gateId, GateConfigurationType configuration);

        /// <summary>
        /// The start and width setters name microseconds as their unit, while the matching getters
        /// carry no unit in their signature.
        /// </summary>
        void SetGateStart(GroupIdentifier groupId, uint contextId, uint gateId, double gateStartInMicroSeconds);

        void SetGateWidth(GroupIdentifier groupId, uint contextId, uint gateId, double gateWidthInMicroSeconds);

        void SetGateThreshold(GroupIdentifier groupId, uint contextId, uint gateId, double threshold);

        /// <summary>
        /// Takes a sequence of thresholds for one gate, unlike SetGateThreshold, which sets one
        /// value for a single context.
        /// </summary>
        void SetGroupGateThreshold(GroupIdentifier groupId, uint gateId, IEnumerable<double> thresholds);

        void SetGateSynchronization(GroupIdentifier groupId, uint contextId, uint gateId, SynchronizationSource gateSynchro);

        void SetGateEventType(GroupIdentifier groupId, uint gateId, GateEventType eventType);

        void SetGatePeakType(GroupIdentifier groupId, uint contextId, uint gateId, GatePeakType peakType);

        void SetGateSignalPolarity(GroupIdentifier groupId, uint contextId, uint gateId);

        /// <summary>
        /// Amplitude data size is keyed by group and gate only and returned as a uint.
        /// </summary>
        uint GetAmplitudeDataSize(GroupIdentifier groupId, uint gateId);

        void SetGroupGateStart(GroupIdentifier groupId, uint gateId, IEnumerable<double> gateStartsInMicroSeconds);

        void SetGroupGateWidth(GroupIdentifier groupId, uint gateId, IEnumerable<double> gateLengthsInMicroSeconds);
    }
}
