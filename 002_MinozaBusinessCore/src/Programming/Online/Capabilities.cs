using BaseUtil.Net.Interval;
using BaseUtil.Net.Math;
using HALServiceGatewayBridge;
using LegacyFacadeCLI;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Utils;
using System.Linq;

namespace Minoza.BusinessCore.Programming.Online
{
    /// <summary>
    /// Historically called configuration.
    /// </summary>
    internal class Capabilities : IDataLayerCapabilities
    {
        private readonly ILegacyFacade _legacyFacade;
        private readonly DeviceCapabilities _deviceCaps;

        /// <summary>
        /// Hardware limits that vary by group are read from the legacy facade on each call. Fixed
        /// limits come from the device capabilities.
        /// </summary>
        public Capabilities(DeviceCapabilities deviceCaps, ILegacyFacade legacyFacade, IStateConstraints constraints)
        {
            _legacyFacade = legacyFacade;
            _deviceCaps = deviceCaps;
            Constraints = constraints;
        }

        #region Optimization

        public bool CanFastCopyFrom(IDataLayerCapabilities source)
        {
            // Nothing is copied, because everything here is read on demand from the device
            // capabilities or the facade.
            return true;
        }
        public void FastCopyFrom(IDataLayerCapabilities source)
        {
        }
        public IStateConstraints Constraints { get; }

        #endregion

        public void SetConnectorCapabilityId(GroupIdentifier groupId, uint capabilityId)
        {
        }

        public uint GetGateMaxQuantity()
        {
            // The number of gates is fixed at 3 for every group.
            return 3;
        }

        /// <summary>
        /// This function returns a value from V2 Capabilities for PA C-Scan Start Minimum in seconds.
        /// In our previous legacy code, some behaviour rules were implemented for special cases.
        /// We took the decision to remove the rules, to use the Capabilities values and to display them as configured in corresponding Capabilities.
        /// In case if further control is needed, we may add rules for special cases here to not overload Tx programming.
        /// </summary>
        public double GetMinimalGateStartInSeconds()
        {
            return _deviceCaps.ConventionalCapabilities.CScanStart.LowerBoundary;
        }

        /// <summary>
        /// This function returns a value from V2 Capabilities for PA C-Scan Start Maximum in seconds.
        /// In our previous legacy code, some behaviour rules were implemented for special cases.
        /// We took the decision to remove the rules, to use the Capabilities values and to display them as configured in corresponding Capabilities.
        /// In case if further control is needed, we may add rules for special cases here to not overload Tx programming.
        /// </summary>
        public double GetMaximalGateStartInSeconds()
        {
            return _deviceCaps.ConventionalCapabilities.CScanStart.UpperBoundary;
        }

        public double GetMinimalGateRangeInSeconds()
        {
            return _deviceCaps.ConventionalCapabilities.CScanRange.LowerBoundary;
        }

        public double GetMaximalGateRangeInSeconds()
        {
            return _deviceCaps.ConventionalCapabilities.CScanRange.UpperBoundary;
        }

        public uint GetMaximumEncoderStepCount()
        {
            return _deviceCaps.MaximumEncoderStepCount;
        }

        public SimpleInterval<double> GetGroupGainLimits(GroupIdentifier groupId)
        {
            return _legacyFacade.GetGainSettings(groupId.ProgrammingIndex).ToLimits();
        }

        public SimpleInterval<double> GetTfmGainLimits()
        {
            return _deviceCaps.FullMatrixCaptureCapabilities.TotalFocusingMethodCapabilities.GainInterval;
        }

        public SimpleInterval<double> GetWedgeDelayLimits(GroupIdentifier groupId)
        {
            // The wedge delay and beam delay limits start at 0, so negative delays are never
            // offered.
            return new SimpleInterval<double>(0, _deviceCaps.WedgeDelayMaximum);
        }

        public SimpleInterval<double> GetPulseWidthLimits(GroupIdentifier groupId)
        {
            return _legacyFacade.GetPulseWidthSettings(groupId.ProgrammingIndex).ToLimits();
        }

        public SimpleInterval<double> GetPulserFrequencyLimits(GroupIdentifier groupId)
        {
            return _legacyFacade.GetFrequencySettings(groupId.ProgrammingIndex).ToLimits();
        }

        public SimpleInterval<double> GetRejectionLevelLimits(GroupIdentifier groupId)
        {
            var rejectionSettings = _legacyFacade.GetRejectSettings(groupId.ProgrammingIndex);
            return new SimpleInterval<double>(rejectionSettings.minimum, rejectionSettings.maximum);
        }

        public SimpleInterval<double> GetBeamDelayLimits()
        {
            return new SimpleInterval<double>(0, _deviceCaps.BeamDelayMaximum);
        }

        public SimpleInterval<double> GetBeamGainLimits(GroupIdentifier groupId, uint contextId)
        {
            return _legacyFacade.GetBeamGainSettings(groupId.ProgrammingIndex, contextId).ToLimits();
        }

        public SimpleInterval<double> GetSumGainLimits(GroupIdentifier groupId, uint contextId)
        {
            return _legacyFacade.GetSumGainSettings(groupId.ProgrammingIndex, contextId).ToLimits();
        }

        public uint GetMaximalAveragingFactor(GroupIdentifier groupId)
        {
            return _legacyFacade.GetMaximalAveragingFactor(groupId.ProgrammingIndex);
        }

        public bool AllowNullProbe()
        {
            return false;
        }

        /// <summary>
        /// This returns the index of the debounce filter that approximately matches the preferred
        /// frequency. If none matches, or the list is empty, it falls back to index 0.
        /// </summary>
        public uint GetDefaultDebounceFilterIndex()
        {
            var debounceFilters = _deviceCaps.DebounceFilters;
            for (int i = 0; i < debounceFilters.Count; i++)
            {
                if (Comparison.AreApproximatelyEqual(_deviceCaps.PreferredDebounceFilterFrequencyInHertz, debounceFilters[i]))
                {
                    return (uint)i;
                }
            }
            return 0;
        }
    }
}
