/*
 * Reports data layer limits and defaults: state constraints, the gate count and gate timing bounds
 * in seconds, the encoder step count, and value intervals for gains, wedge delay, pulse width,
 * pulser frequency, rejection level and beam delay. Some limits depend on the group, or on group
 * and context, while others are global. SetConnectorCapabilityId is the only setter.
 */
namespace Minoza.BusinessCore.Programming
{
    using BaseUtil.Net.Interval;

    public interface IDataLayerCapabilities
    {
        IStateConstraints Constraints { get; }

        void SetConnectorCapabilityId(GroupIdentifier groupId, uint capabilityId);

        uint GetGateMaxQuantity();

        /// <summary>
        /// These gate bounds are in seconds, while the gate configuration setters name
        /// microseconds, so values differ by a factor of 1,000,000 between the two.
        /// </summary>
        double GetMinimalGateStartInSeconds();

        double GetMaximalGateStartInSeconds();

        double GetMinimalGateRangeInSeconds();

        double GetMaximalGateRangeInSeconds();

        uint GetMaximumEncoderStepCount();

        SimpleInterval<double> GetGroupGainLimits(GroupIdentifier groupId);

        SimpleInterval<double> GetTfmGainLimits();

        SimpleInterval<double> GetWedgeDelayLimits(GroupIdentifier groupId);

        SimpleInterval<double> GetPulseWidthLimits(GroupIdentifier groupId);

        SimpleInterval<double> GetPulserFrequencyLimits(GroupIdentifier groupId);

        SimpleInterval<double> GetRejectionLevelLimits(GroupIdentifier groupId);

        SimpleInterval<double> GetBeamDelayLimits();

        SimpleInterval<double> GetBeamGainLimits(GroupIdentifier groupId, uint contextId);

        SimpleInterval<double> GetSumGainLimits(GroupIdentifier groupId, uint contextId);

        uint GetMaximalAveragingFactor(GroupIdentifier groupId);

        bool AllowNullProbe();

        uint GetDefaultDebounceFilterIndex();
    }
}
