/*
 * Keeps A-scan timing, gain, filtering and point-quantity settings in a cached configuration
 * addressed by group and context. The public API uses microseconds, while start and range are
 * stored in nanoseconds. Group-level start and range setters write to every context output setup
 * of the group, and group-level getters read context 0. Soft gain goes to the cache and, once
 * AttachSoftProcessConfiguration has supplied a soft process configuration and an id converter, is
 * also pushed as a SoftGain covering the group's contexts, converted from decibels to an amplitude
 * ratio. Point quantity is clamped to device bounds, and smoothing cutoffs are looked up in a
 * fixed ascending list.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Programming.Offline
{
    internal class AScanGateConfiguration : IDataLayerAScanGateConfiguration
    {
        /// <summary>
        /// Every getter and setter reads or writes this cache directly.
        /// </summary>
        private readonly CachedConfiguration _cachedConfiguration;

        /// <summary>
        /// Conversion factors are looked up once in the constructor and reused by every timing
        /// accessor.
        /// </summary>
        private readonly double _microsecToNanosec;
        private readonly double _nanosecToMicrosec;
        private readonly double _microsecToSeconds;
        /// <summary>
        /// Null until AttachSoftProcessConfiguration sets it together with
        /// _softProcessConfiguration.
        /// </summary>
        private IContextIdConverter _contextIdConverter;

        private readonly UnitConverter<double> _decibelsToAmplitudeConverter;
        private readonly DeviceCapabilities _deviceCapabilities;
        /// <summary>
        /// Cutoff frequencies in ascending order, which the scan in
        /// GetDeviceSmoothingFilterFromFrequency depends on.
        /// </summary>
        private readonly List<double> _smoothingFilterList;

        private CscanSoftProcessConfiguration _softProcessConfiguration;

        public bool DeferUpdate { get; set; }

        public AScanGateConfiguration(DeviceCapabilities deviceCaps, CachedConfiguration configuration)
        {
            _deviceCapabilities = deviceCaps;

            _cachedConfiguration = configuration;

            _microsecToNanosec = UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.Nanosecond);
            _nanosecToMicrosec = UnitUtils.GetConversionFactor(UnitType.Nanosecond, UnitType.Microsecond);
            _microsecToSeconds = UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.Second);
            _decibelsToAmplitudeConverter = new UnitConverter<double>(UnitType.Decibel, UnitType.AmplitudeRatio);

            _smoothingFilterList = BuildSmoothingFilterListOrdered();
        }

        public double GetRequestedAScanStart(GroupIdentifier groupId)
        {
            // Group-level reads use context 0 as the value for the whole group.
            return GetRequestedAScanStart(groupId, 0);
        }

        public double GetProgrammedAScanStart(GroupIdentifier groupId)
        {
            return GetProgrammedAScanStart(groupId, 0);
        }

        public void SetRequestedAScanStart(GroupIdentifier groupId, double ascanStart)
        {
            var group = _cachedConfiguration.GetGroup(groupId);

            // Converted to nanoseconds before storing, so 5 µs is stored as 5000 ns.
            ascanStart *= _microsecToNanosec;

            // Every context output setup in the group gets the same start, overwriting any
            // per-context values set earlier.
            foreach (ContextOutputSetup o in group.ContextOutputSetups)
            {
                o.RequestedAScanStart = ascanStart;
            }
        }

        public double GetRequestedAScanRange(GroupIdentifier groupId)
        {
            return GetRequestedAScanRange(groupId, 0);
        }

        public double GetProgrammedAScanRange(GroupIdentifier groupId)
        {
            return GetProgrammedAScanRange(groupId, 0);
        }

        public double GetProgrammedAScanRangeHSG(GroupIdentifier groupId)
        {
            // Returns the same value as GetProgrammedAScanRange for context 0.
            return GetProgrammedAScanRange(groupId, 0);
        }

        public void SetRequestedAScanRange(GroupIdentifier groupId, double ascanRange)
        {
            var group = _cachedConfiguration.GetGroup(groupId);

            ascanRange *= _microsecToNanosec;

            foreach (ContextOutputSetup o in group.ContextOutputSetups)
            {
                o.RequestedAScanRange = ascanRange;
            }
        }

        public double GetRequestedAscanRangeInSeconds(GroupIdentifier groupId, uint contextId)
        {
            // The stored nanoseconds are turned into microseconds and then into seconds: 20000 ns
            // becomes 20 µs, then 0.00002 s.
            return GetRequestedAScanRange(groupId, contextId) * _microsecToSeconds;
        }

        public double GetRequestedAScanStart(GroupIdentifier groupId, uint contextId)
        {
            // Requested and programmed values are stored separately in the cached context; each
            // getter converts its stored nanoseconds back to microseconds.
            return _cachedConfiguration.GetContext(groupId, contextId).RequestedAScanStart * _nanosecToMicrosec;
        }

        public double GetProgrammedAScanStart(GroupIdentifier groupId, uint contextId)
        {
            return _cachedConfiguration.GetContext(groupId, contextId).ProgrammedAScanStart * _nanosecToMicrosec;
        }

        public void SetRequestedAScanStart(GroupIdentifier groupId, uint contextId, double ascanStart)
        {
            // Per-context setters change only the addressed context, unlike the group-level
            // overloads.
            _cachedConfiguration.GetContext(groupId, contextId).RequestedAScanStart = ascanStart * _microsecToNanosec;
        }

        public void SetProgrammedAScanStart(GroupIdentifier groupId, uint contextId, double ascanStart)
        {
            _cachedConfiguration.GetContext(groupId, contextId).ProgrammedAScanStart = ascanStart * _microsecToNanosec;
        }

        public double GetRequestedAScanRange(GroupIdentifier groupId, uint contextId)
        {
            return _cachedConfiguration.GetContext(groupId, contextId).RequestedAScanRange * _nanosecToMicrosec;
        }

        public double GetProgrammedAScanRange(GroupIdentifier groupId, uint contextId)
        {
            return _cachedConfiguration.GetContext(groupId, contextId).ProgrammedAScanRange * _nanosecToMicrosec;
        }

        public void SetRequestedAScanRange(GroupIdentifier groupId, uint contextId, double ascanRange)
        {
            _cachedConfiguration.GetContext(groupId, contextId).RequestedAScanRange = ascanRange * _microsecToNanosec;
        }

        public void SetProgrammedAScanRange(GroupIdentifier groupId, uint contextId, double ascanRange)
        {
            _cachedConfiguration.GetContext(groupId, contextId).ProgrammedAScanRange = ascanRange * _microsecToNanosec;
        }

        public double GetBeamGain(GroupIdentifier groupId, uint contextId)
        {
            return _cachedConfiguration.GetContext(groupId, contextId).BeamGain;
        }

        public void SetBeamGain(GroupIdentifier groupId, uint contextId, double beamGain)
        {
            _cachedConfiguration.GetContext(groupId, contextId).BeamGain = beamGain;
        }

        public double GetSumGain(GroupIdentifier groupId, uint contextId)
        {
            return _cachedConfiguration.GetContext(groupId, contextId).SumGain;
        }

        public bool GetSumGainIsAutomatic(GroupIdentifier groupId, uint contextId)
        {
            return _cachedConfiguration.GetContext(groupId, contextId).IsSumGainAutomatic;
        }

        public void SetSumGain(GroupIdentifier groupId, uint contextId, double sumGain, bool auto)
        {
            CachedContext cachedContext = _cachedConfiguration.GetContext(groupId, contextId);
            cachedContext.SumGain = sumGain;
            cachedContext.IsSumGainAutomatic = auto;
        }

        public SynchronizationSource GetAScanSynchronization(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).AScanSynchronizedOnICrossing ? AScanSynchronization.GateICrossing : AScanSynchronization.MainBang;
        }

        public void SetAScanSynchronization(GroupIdentifier groupId, SynchronizationSource source)
        {
            // Every source other than main bang is stored as the I-crossing flag, so it reads back
            // as GateICrossing.
            _cachedConfiguration.GetGroup(groupId).AScanSynchronizedOnICrossing = !source.IsMainBang;
        }

        public double GetGain(GroupIdentifier groupId)
        {
            // A group missing from the cache gives 0 here instead of a stored gain.
            if (_cachedConfiguration.GetGroup(groupId) != null)
            {
                return _cachedConfiguration.GetGroup(groupId).Gain;
            }

            return 0d;
        }

        public void SetGain(GroupIdentifier groupId, double gain)
        {
            _cachedConfiguration.GetGroup(groupId).Gain = gain;
        }

        public void SetCachedSoftGain(GroupIdentifier groupId, double softGainInDecibels)
        {
            _cachedConfiguration.GetGroup(groupId).SoftGainInDecibels = softGainInDecibels;
        }

        public void SetSoftGain(GroupIdentifier groupId, double softGainInDecibels)
        {
            // The cache is updated first, so it holds the new value even when no soft process
            // configuration is attached.
            SetCachedSoftGain(groupId, softGainInDecibels);

            CachedGroup group = _cachedConfiguration.GetGroup(groupId);
            // Because of the null-conditional call, the SoftGain object and the converter calls
            // are not evaluated before attachment, so the unset _contextIdConverter is not used.
            // The gain spans the group's contexts 0 to count - 1 and is converted from decibels to
            // an amplitude ratio.
            _softProcessConfiguration?.ChangeGain(new CscanSoftProcessConfiguration.SoftGain()
            {
                FirstContextId = _contextIdConverter.ToDataComponent(groupId.Identifier, 0),
                LastContextId = _contextIdConverter.ToDataComponent(groupId.Identifier, (uint)(group.ContextOutputSetups.Count - 1)),
                GainFactorPercent = _decibelsToAmplitudeConverter.Convert(group.SoftGainInDecibels)
            });
        }

        public AscanExtraRangeType GetAScanExtraRange(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).ExtraRange;
        }

        public void SetAScanExtraRange(GroupIdentifier groupId, AscanExtraRangeType extraRange)
        {
            _cachedConfiguration.GetGroup(groupId).ExtraRange = extraRange;
        }

        public RectificationType GetRectification(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).Rectification;
        }

        public void SetRectification(GroupIdentifier groupId, RectificationType type)
        {
            _cachedConfiguration.GetGroup(groupId).Rectification = type;
        }

        public uint GetPointsQuantity(GroupIdentifier groupId)
        {
            // A group with no stored quantity reports 320 points.
            return (uint)(_cachedConfiguration.GetGroup(groupId).PointsQuantity ?? 320);
        }

        public void SetPointsQuantity(GroupIdentifier groupId, bool automatic, uint quantity)
        {
            CachedGroup group = _cachedConfiguration.GetGroup(groupId);
            group.IsAutoPointQuantity = automatic;
            // The clamped quantity is stored even when automatic is set.
            group.PointsQuantity = (int)BoundPointQuantityToCapabilities(quantity);
        }

        /// <summary>
        /// Clamps into the device's conventional A-scan point-quantity range: the upper bound is
        /// tested first, then the lower, and a value inside the range comes back unchanged.
        /// </summary>
        private uint BoundPointQuantityToCapabilities(uint quantity)
        {
            if (quantity > _deviceCapabilities.ConventionalCapabilities.AScanPointQuantity.UpperBoundary)
            {
                return _deviceCapabilities.ConventionalCapabilities.AScanPointQuantity.UpperBoundary;
            }

            if (quantity < _deviceCapabilities.ConventionalCapabilities.AScanPointQuantity.LowerBoundary)
            {
                return _deviceCapabilities.ConventionalCapabilities.AScanPointQuantity.LowerBoundary;
            }

            return quantity;
        }

        public int GetScaleFactor(GroupIdentifier groupId)
        {
            // Delegates to ScaleFactorUtils, passing this configuration and the device
            // capabilities.
            return ScaleFactorUtils.GetScaleFactor(this, groupId, _deviceCapabilities);
        }

        public bool GetPointsQuantityIsAutomatic(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).IsAutoPointQuantity;
        }

        public uint GetPointQuantityResolution(GroupIdentifier groupId)
        {
            // Throws NotSupportedException on every call.
            throw new NotSupportedException();
        }

        public double GetRejectionLevel(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).RejectionLevel;
        }

        public void SetRejectionLevel(GroupIdentifier groupId, double level)
        {
            _cachedConfiguration.GetGroup(groupId).RejectionLevel = level;
        }

        public uint GetAveragingFactor(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).AveragingFactor;
        }

        public void SetAveragingFactor(GroupIdentifier groupId, uint factor)
        {
            _cachedConfiguration.GetGroup(groupId).AveragingFactor = factor;
        }

        public bool GetVideoFilterEnabled(GroupIdentifier groupId)
        {
            bool? video_filter_enabled = _cachedConfiguration.GetGroup(groupId).IsVideoFilterEnabled;
            // A null, never-set flag counts as disabled.
            return video_filter_enabled == true;
        }

        public void SetVideoFilterEnabled(GroupIdentifier groupId, bool enabled)
        {
            _cachedConfiguration.GetGroup(groupId).IsVideoFilterEnabled = enabled;
        }

        public FilterInfo GetVideoFilter(GroupIdentifier groupId)
        {
            // A group with no stored filter gets a new default FilterInfo, which is not saved in
            // the cache.
            return _cachedConfiguration.GetGroup(groupId).VideoFilter ?? new FilterInfo();
        }

        public void SetVideoFilter(GroupIdentifier groupId, FilterInfo filter)
        {
            _cachedConfiguration.GetGroup(groupId).VideoFilter = filter;
        }

        public bool GetInterpolationEnabled(GroupIdentifier groupId)
        {
            return _cachedConfiguration.GetGroup(groupId).InterpolationEnabled;
        }

        public void SetInterpolationEnabled(GroupIdentifier groupId, bool interpolationEnabled)
        {
            _cachedConfiguration.GetGroup(groupId).InterpolationEnabled = interpolationEnabled;
        }

        public uint GetInterpolationFactor(GroupIdentifier groupId)
        {
            // The factor is fixed: 4 when interpolation is enabled, 1 when it is not.
            if (!GetInterpolationEnabled(groupId))
            {
                return 1;
            }

            return 4;
        }

        public IReadOnlySizingCurve GetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId)
        {
            return _cachedConfiguration.GetContext(groupId, contextId).TimeCorrectedGainCurve;
        }

        public void SetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId, IReadOnlySizingCurve curve, bool isSynchro)
        {
            _cachedConfiguration.GetContext(groupId, contextId).TimeCorrectedGainCurve = curve;
        }

        public double GetDeviceSmoothingFilterFromFrequency(double probeFrequency)
        {
            // Walks the ascending list and returns an entry approximately equal to the frequency,
            // otherwise the last entry below it. For 3 the scan passes 2.25 and stops at 4, giving
            // 2.25. For 10 it returns 10, and for -1 it stops at 0 with the previous value still
            // 0.0. Above 20 no larger entry is found, so double.MaxValue is returned.
            double foundCutOffFrequency = double.MaxValue;
            double previousCutOffFrequency = 0.0;
            foreach (double smoothingFilterValue in _smoothingFilterList)
            {
                if (Comparison.AreApproximatelyEqual(smoothingFilterValue, probeFrequency))
                {
                    foundCutOffFrequency = smoothingFilterValue;
                    break;
                }
                else if (smoothingFilterValue > probeFrequency)
                {
                    foundCutOffFrequency = previousCutOffFrequency;
                    break;
                }
                else
                {
                    previousCutOffFrequency = smoothingFilterValue;
                }
            }

            return foundCutOffFrequency;
        }

        internal void AttachSoftProcessConfiguration(CscanSoftProcessConfiguration softProcessConfig, IContextIdConverter converter)
        {
            // From here on SetSoftGain also pushes changes; before this call soft gain only
            // reaches the cache.
            _contextIdConverter = converter;
            _softProcessConfiguration = softProcessConfig;
        }

        /// <summary>
        /// Creates initial soft gains definitions
        /// </summary>
        /// <param name="contextIdConverter">context id converter</param>
        public List<CscanSoftProcessConfiguration.SoftGain> GetInitialSoftGainsDefinitions(IContextIdConverter contextIdConverter)
        {
            List<CscanSoftProcessConfiguration.SoftGain> initialConfiguration = new List<CscanSoftProcessConfiguration.SoftGain>();
            // One soft gain per cached group, built with the converter passed in rather than the
            // attached one and covering the group's contexts from 0 to count - 1.
            foreach (GroupIdentifier groupId in _cachedConfiguration.GetGroupIdentifiers())
            {
                CachedGroup group = _cachedConfiguration.GetGroup(groupId);
                CscanSoftProcessConfiguration.SoftGain softGain = new CscanSoftProcessConfiguration.SoftGain()
                {
                    FirstContextId = contextIdConverter.ToDataComponent(groupId.Identifier, 0),
                    LastContextId = contextIdConverter.ToDataComponent(groupId.Identifier, (uint)(group.ContextOutputSetups.Count - 1)),
                    GainFactorPercent = _decibelsToAmplitudeConverter.Convert(group.SoftGainInDecibels)
                };

                initialConfiguration.Add(softGain);
            }
            return initialConfiguration;
        }

        public void ReprogramTimeCorrectedGainCurve(bool isSynchro, GroupIdentifier groupId, uint contextId)
        {
            // Writes the currently cached curve back through SetTimeCorrectedGainCurve without
            // changing it.
            IReadOnlySizingCurve oldCurve = GetTimeCorrectedGainCurve(groupId, contextId);
            SetTimeCorrectedGainCurve(groupId, contextId, oldCurve, isSynchro);
        }

        private static List<double> BuildSmoothingFilterListOrdered()
        {
            // Must stay in ascending order for the lookup in
            // GetDeviceSmoothingFilterFromFrequency.
            return new List<double>() { 0, 1, 1.5, 2, 2.25, 4, 5, 7.5, 10, 12, 15, 20 };
        }
    }
}
