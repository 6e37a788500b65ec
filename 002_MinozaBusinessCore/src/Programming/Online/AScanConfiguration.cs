/*
 * Bridges the business-layer A-scan settings of a device to two back ends: a legacy facade
 * addressed by the group's programming index, and data-layer programming interfaces obtained from
 * one provider that is shared with the time-corrected-gain, A-scan length and A-scan start
 * helpers. Requested start and range are kept in the shared cached configuration in nanoseconds,
 * while every public getter and setter here works in microseconds, so each crossing multiplies or
 * divides by conversion factors computed once in the constructor. Programmed values are read back
 * from the helpers or the legacy facade rather than from the cache. While DeferUpdate is set,
 * requested start and range reads return fixed defaults instead of cached values. Group-level
 * reads of requested start, requested range and programmed start go through context 0.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using LegacyFacadeCLI;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.BusinessCore.Utils;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;
using Minoza.Model.UltrasoundTechnology.Sizing;
using System;
using System.Collections.Generic;
using System.Linq;
using HALServiceGatewayBridge;

using WinUtil.Net.Linq;
namespace Minoza.BusinessCore.Programming.Online
{
    internal class AScanConfiguration : IDataLayerAScanConfiguration
    {
        #region Members

        private readonly ILegacyFacade _legacyFacade;
        private readonly TimeCorrectedGainConfiguration _timeCorrectedGainConfiguration;
        private readonly DeviceCapabilities _capabilities;
        /// <summary>
        /// Ascending list of smoothing filter values; GetDeviceSmoothingFilterFromFrequency depends
        /// on this order, because it stops at the first entry larger than the probe frequency.
        /// </summary>
        private readonly List<double> _smoothingFilterList;
        /// <summary>
        /// A single provider instance is used by this class and by the three helper configurations
        /// built in the constructor, so all of them translate group and context ids the same way.
        /// </summary>
        private readonly ProgrammingInterfaceProvider _programmingInterfaceProvider;
        private readonly AScanLengthConfiguration _ascanLengthConfiguration;
        private readonly AScanStartConfiguration _aScanStartConfiguration;

        #region Copying optimization
        /// <summary>
        /// Range in microseconds that GetRequestedAScanRange returns while DeferUpdate is set; it
        /// is fixed to DefaultAScanRange (33.96).
        /// </summary>
        private readonly double _validRange;
        /// <summary>
        /// Start in microseconds that GetRequestedAScanStart returns while DeferUpdate is set; it
        /// is fixed to DefaultAScanStart (0).
        /// </summary>
        private readonly double _validStart;

        /// <summary>
        /// Set this property to true for defered group creation where the operations cannot be executed
        /// in the same order defined in the group duplication operation
        /// Set to false in the new nominal programming pass, see OverallGainBindingConfiguration
        /// </summary>
        public bool DeferUpdate { get; set; }

        #region Static members

        /// <summary>
        /// Must be equal to HsgBridgeToBusinessConversionUtils.AScanRange_Min_Value_In_MicroSecond
        /// </summary>
        private const double DefaultAScanRange = 33.96;
        /// <summary>
        /// Must be equal to HsgBridgeToBusinessConversionUtils.AScanStart_Min_Value_In_MicroSecond
        /// </summary>
        private const double DefaultAScanStart = 0;
        #endregion

        #endregion

        #region Cache

        /// <summary>
        /// Programmed configuration which is kind of a copy of the programmed values.
        /// The mirrored values are kept synchronized with the group programming.
        /// </summary>
        private readonly CachedConfiguration _cachedConfiguration;

        /// <summary>
        /// Factor applied when a microsecond input is stored in the nanosecond cache; with the
        /// usual factor of 1000, a 5 µs request is cached as 5000.
        /// </summary>
        private readonly double _microsecToNanosec;
        /// <summary>
        /// Inverse factor applied when a cached nanosecond value is returned; 5000 multiplied by
        /// 0.001 gives 5 µs.
        /// </summary>
        private readonly double _nanosecToMicrosec;

        #endregion

        #endregion

        /// <summary>
        /// Stores the shared cache and builds the programming interface provider before the three
        /// helpers, because each helper receives that provider; the provider assignment must stay
        /// ahead of them.
        /// </summary>
        public AScanConfiguration(ILegacyFacade legacyFacade, IUltrasoundDataProducer ultrasoundDataProducer,
            BusinessGroupToDataLayerContextAdapter toDataLayerContextAdapter, DeviceCapabilities capabilities, CachedConfiguration cachedConfiguration, GetGroupTypeHandler getGroupType, GetConnectorTypeHandler getConnectorType)
        {
            _smoothingFilterList = BuildSmoothingFilterListOrdered();
            _capabilities = capabilities;
            DeferUpdate = false;
            _validRange = DefaultAScanRange;
            _validStart = DefaultAScanStart;

            _legacyFacade = legacyFacade;
            _cachedConfiguration = cachedConfiguration;
            _microsecToNanosec = UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.Nanosecond);
            _nanosecToMicrosec = UnitUtils.GetConversionFactor(UnitType.Nanosecond, UnitType.Microsecond);

            // When statistics are enabled, a timed provider is used. Both kinds take the same
            // arguments and are stored in the same field, so the rest of the class does not depend
            // on which one was chosen.
            if (Statistics.IsEnabled)
            {
                _programmingInterfaceProvider = new TimedProgrammingInterfaceProvider(ultrasoundDataProducer, toDataLayerContextAdapter, getConnectorType, getGroupType);
            }
            else
            {
                _programmingInterfaceProvider = new ProgrammingInterfaceProvider(ultrasoundDataProducer, toDataLayerContextAdapter, getConnectorType, getGroupType);
            }

            _timeCorrectedGainConfiguration = new TimeCorrectedGainConfiguration(_capabilities, _programmingInterfaceProvider, getConnectorType);
            _ascanLengthConfiguration = new AScanLengthConfiguration(_programmingInterfaceProvider, _capabilities);
            _aScanStartConfiguration = new AScanStartConfiguration(_programmingInterfaceProvider, _capabilities);
        }

        #region Optimization

        /// <summary>
        /// Any AScanConfiguration is accepted as a fast-copy source. FastCopyFrom has an empty
        /// body, so a fast copy leaves this object unchanged.
        /// </summary>
        public bool CanFastCopyFrom(IDataLayerAScanConfiguration source)
        {
            return source is AScanConfiguration;
        }
        public void FastCopyFrom(IDataLayerAScanConfiguration source)
        {
        }

        #endregion

        #region Group level

        /// <summary>
        /// The group-level reads of requested and programmed start use context 0 to stand for the
        /// whole group.
        /// </summary>
        public double GetRequestedAScanStart(GroupIdentifier groupId)
        {
            return GetRequestedAScanStart(groupId, 0);
        }

        public double GetProgrammedAScanStart(GroupIdentifier groupId)
        {
            return GetProgrammedAScanStart(groupId, 0);
        }

        /// <summary>
        /// Unlike the group-level read, this write reaches every context of the group: the value is
        /// converted to nanoseconds once and then stored in each cached context output setup.
        /// </summary>
        public void SetRequestedAScanStart(GroupIdentifier groupId, double ascanStart)
        {
            var cachedGroup = _cachedConfiguration.GetGroup(groupId);
            ascanStart *= _microsecToNanosec;

            foreach (var cachedContext in cachedGroup.ContextOutputSetups)
            {
                cachedContext.RequestedAScanStart = ascanStart;
            }
        }

        public void SetProgrammedAScanStart(GroupIdentifier groupId, uint contextId, double ascanStart)
        {
        }

        public void SetProgrammedAScanRange(GroupIdentifier groupId, uint contextId, double ascanRange)
        {
        }

        /// <summary>
        /// Filling and clearing the programmed range cache are handed to the length helper;
        /// SetAScanSynchronization refills the cache after it changes the synchronization.
        /// </summary>
        public void FillProgrammedAScanRangeCache(GroupIdentifier groupId)
        {
            _ascanLengthConfiguration.FillProgrammedAScanRangeCache(groupId);
        }

        public void ClearProgrammedAScanRangeCache()
        {
            _ascanLengthConfiguration.ClearProgrammedAScanRangeCache();
        }

        public double GetRequestedAScanRange(GroupIdentifier groupId)
        {
            return GetRequestedAScanRange(groupId, 0);
        }

        /// <summary>
        /// Unlike the other group-level reads, this one asks the length helper for the whole group
        /// directly instead of going through context 0.
        /// </summary>
        public double GetProgrammedAScanRange(GroupIdentifier groupId)
        {
            var aScanRangeInNanosecond = _ascanLengthConfiguration.GetAScanRange(groupId);
            // The helper returns nanoseconds and the result is in microseconds.
            var aScanRangeInMicrosecond = UnitUtils.Convert(aScanRangeInNanosecond, UnitType.Nanosecond, UnitType.Microsecond);
            return aScanRangeInMicrosecond;
        }

        /// <summary>
        /// Follows the same pattern as SetRequestedAScanStart: the value is converted once and
        /// written to every cached context of the group.
        /// </summary>
        public void SetRequestedAScanRange(GroupIdentifier groupId, double ascanRange)
        {
            var cachedGroup = _cachedConfiguration.GetGroup(groupId);
            ascanRange *= _microsecToNanosec;
            foreach (var cachedContext in cachedGroup.ContextOutputSetups)
            {
                cachedContext.RequestedAScanRange = ascanRange;
            }
        }
        #endregion

        #region Context level

        /// <summary>
        /// While DeferUpdate is set, returns the default start of 0 µs without reading the cache.
        /// Otherwise it converts the cached nanosecond value, so with a factor of 0.001 a cached
        /// 2500 comes back as 2.5.
        /// </summary>
        public double GetRequestedAScanStart(GroupIdentifier groupId, uint contextId)
        {
            if (DeferUpdate)
            {
                return _validStart;
            }

            // The cached context is used as returned. GetRequestedAScanRange is the read that
            // falls back to the programmed value when no cached context exists.
            var aScanStart = _cachedConfiguration.GetContext(groupId, contextId).RequestedAScanStart;
            return aScanStart * _nanosecToMicrosec;
        }

        /// <summary>
        /// Reads the start programmed on the data layer, after translating the business context id
        /// into the data-layer id, and subtracts the context's beam delay plus the group's wedge
        /// delay. For example, a programmed start of 10 with delays of 0.5 and 1.5 that already sit
        /// on the resolution grid returns 10 - 2 = 8.
        /// </summary>
        public double GetProgrammedAScanStart(GroupIdentifier groupId, uint contextId)
        {
            var toMicrosecond = new UnitConverter<double>(UnitType.Microsecond, UnitType.Nanosecond);
            // The data-layer context id is narrowed to ushort for the helper call.
            var dataLayerContextid = _programmingInterfaceProvider.GetDataLayerContextIdOfGroup(groupId, contextId);
            double ascanStartInMicrosecond = toMicrosecond.Convert(_aScanStartConfiguration.GetAscanStart(groupId, (ushort)dataLayerContextid));

            double beamDelayInMicrosecond = _legacyFacade.GetBeamDelay(groupId.ProgrammingIndex, contextId);
            double wedgeDelayInMicrosecond = _legacyFacade.GetWedgeDelay(groupId.ProgrammingIndex);
            double delayInMicrosecond = beamDelayInMicrosecond + wedgeDelayInMicrosecond;

            // Rounding to the device A-scan time resolution is applied only to the summed delay,
            // not to the programmed start.
            delayInMicrosecond = Rounding.RoundToResolutionLikeMXU42(delayInMicrosecond, _capabilities.AscanTimeResolution);

            return (ascanStartInMicrosecond - delayInMicrosecond);
        }

        /// <summary>
        /// The context-level write updates only this one cached context.
        /// </summary>
        public void SetRequestedAScanStart(GroupIdentifier groupId, uint contextId, double ascanStart)
        {
            var cachedContext = _cachedConfiguration.GetContext(groupId, contextId);
            cachedContext.RequestedAScanStart = ascanStart * _microsecToNanosec;
        }

        /// <summary>
        /// When no cached context exists, this falls back to the programmed range. The null check
        /// comes before the DeferUpdate check, so an absent context returns the programmed value
        /// even while updates are deferred; otherwise a deferred read returns the 33.96 default.
        /// </summary>
        public double GetRequestedAScanRange(GroupIdentifier groupId, uint contextId)
        {
            var cachedContext = _cachedConfiguration.GetContext(groupId, contextId);
            if (cachedContext == null)
            {
                return GetProgrammedAScanRange(groupId, contextId);
            }
            if (DeferUpdate)
            {
                return _validRange;
            }
            return cachedContext.RequestedAScanRange * _nanosecToMicrosec;
        }

        /// <summary>
        /// Translates the ids the same way as GetProgrammedAScanStart, then converts the helper's
        /// nanosecond range to microseconds. Unlike the start, the range gets no delay correction.
        /// </summary>
        public double GetProgrammedAScanRange(GroupIdentifier groupId, uint contextId)
        {
            var dataLayerContextid = _programmingInterfaceProvider.GetDataLayerContextIdOfGroup(groupId, contextId);
            var aScanRangeInNanosecond = _ascanLengthConfiguration.GetAScanRange(groupId, (ushort)dataLayerContextid);
            var aScanRangeInMicrosecond = UnitUtils.Convert(aScanRangeInNanosecond, UnitType.Nanosecond, UnitType.Microsecond);
            return aScanRangeInMicrosecond;
        }

        /// <summary>
        /// Stores the range in nanoseconds in this single context only.
        /// </summary>
        public void SetRequestedAScanRange(GroupIdentifier groupId, uint contextId, double ascanRange)
        {
            var cachedContext = _cachedConfiguration.GetContext(groupId, contextId);
            cachedContext.RequestedAScanRange = ascanRange * _microsecToNanosec;
        }

        #endregion

        #region Gain functions

        /// <summary>
        /// Beam gain and sum gain are set per context and go straight to the legacy facade, keyed
        /// by the group's programming index.
        /// </summary>
        public double GetBeamGain(GroupIdentifier groupId, uint contextId)
        {
            return _legacyFacade.GetBeamGain(groupId.ProgrammingIndex, contextId);
        }

        public void SetBeamGain(GroupIdentifier groupId, uint contextId, double beamGain)
        {
            _legacyFacade.SetBeamGain(groupId.ProgrammingIndex, contextId, beamGain);
        }

        public double GetSumGain(GroupIdentifier groupId, uint contextId)
        {
            return _legacyFacade.GetSumGain(groupId.ProgrammingIndex, contextId);
        }

        public bool GetSumGainIsAutomatic(GroupIdentifier groupId, uint contextId)
        {
            return _legacyFacade.IsSumGainAutomatic(groupId.ProgrammingIndex, contextId);
        }

        /// <summary>
        /// In auto mode the sumGain argument is ignored.
        /// </summary>
        public void SetSumGain(GroupIdentifier groupId, uint contextId, double sumGain, bool auto)
        {
            if (auto)
            {
                _legacyFacade.SetSumGainToAuto(groupId.ProgrammingIndex, contextId);
            }
            else
            {
                var gain = _legacyFacade.GetSumGain(groupId.ProgrammingIndex, contextId);
                // When the requested gain equals the current one, a different value (gain + 1) is
                // written first, so the following write is always a change of value. For example,
                // a current gain of 12 and a requested gain of 12 produce writes of 13 and then
                // 12.
                if (Comparison.AreApproximatelyEqual(sumGain, gain))
                {
                    _legacyFacade.SetSumGain(groupId.ProgrammingIndex, contextId, sumGain + 1);
                }
                _legacyFacade.SetSumGain(groupId.ProgrammingIndex, contextId, sumGain);
            }
        }

        /// <summary>
        /// This method is not in a configuration dedicated to overall gain 
        /// because this field can be toggled when the overall gain is still the same.
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public SynchronizationSource GetAScanSynchronization(GroupIdentifier groupId)
        {
            // Only MAIN_BANG and GATE are mapped; any other legacy value throws.
            switch (_legacyFacade.GetAScanSynchronization(groupId.ProgrammingIndex))
            {
                case LegacyFacadeEnums.AScanSynchronizationType.MAIN_BANG:
                    return SynchronizationSource.CreateMainBang();
                case LegacyFacadeEnums.AScanSynchronizationType.GATE:
                    // A gate source is always reported with gate id 0, which matches
                    // SetAScanSynchronization, where gate id 0 selects GATE.
                    return SynchronizationSource.CreateGate(0, GateEventType.Crossing); // GateEventType is meaningless here 
                default:
                    throw new Exception("Unknown AScan synchronization");
            }
        }

        /// <summary>
        /// The order of steps matters. The current requested start is first pushed to the facade
        /// for context 0, then the synchronization type is switched. After that, the start read
        /// back after the switch is written into the requested cache of every context, and the
        /// range cache is refilled. Gate id 0 selects GATE and any other id selects MAIN_BANG.
        /// </summary>
        public void SetAScanSynchronization(GroupIdentifier groupId, SynchronizationSource source)
        {
            _legacyFacade.SetAscanStart(groupId.ProgrammingIndex, 0, GetRequestedAScanStart(groupId));

            _legacyFacade.SetAScanSynchronization(groupId.ProgrammingIndex,
                source.GateId == 0 ? LegacyFacadeEnums.AScanSynchronizationType.GATE : LegacyFacadeEnums.AScanSynchronizationType.MAIN_BANG);

            //Force programming with synchro change
            SetRequestedAScanStart(groupId, GetProgrammedAScanStart(groupId));
            // The refill comes after the switch, so the cached programmed ranges reflect the new
            // synchronization.
            FillProgrammedAScanRangeCache(groupId);
        }

        public double GetGain(GroupIdentifier groupId)
        {
            return _legacyFacade.GetGain(groupId.ProgrammingIndex);
        }

        public void SetGain(GroupIdentifier groupId, double gain)
        {
            _legacyFacade.SetGain(groupId.ProgrammingIndex, gain);
        }

        /// <summary>
        /// Can be called also if there is no AScan programmed
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="softGainInDecibels"></param>
        public void SetCachedSoftGain(GroupIdentifier groupId, double softGainInDecibels)
        {

        }

        public void SetSoftGain(GroupIdentifier groupId, double softGainInDecibels)
        {
            // Implementation was abandoned because the legacy did not handle the DAC fine enough to have the correct
            // dB value. Also, the legacy allowed the software to go lower, which is working properly, but not displayed 
            // correctly in the UI.
            }

        /// <summary>
        /// Rectification is converted between business and legacy enums by LegacyEnumConverter in
        /// both directions.
        /// </summary>
        public RectificationType GetRectification(GroupIdentifier groupId)
        {
            LegacyFacadeEnums.Rectification legacyRectificationType = _legacyFacade.GetRectification(groupId.ProgrammingIndex);
            return LegacyEnumConverter.GetBusinessRectificationType(legacyRectificationType);
        }

        public void SetRectification(GroupIdentifier groupId, RectificationType type)
        {
            LegacyFacadeEnums.Rectification legacyRectificationType = LegacyEnumConverter.GetLegacyRectification(type);
            _legacyFacade.SetRectification(groupId.ProgrammingIndex, legacyRectificationType);
        }

        /// <summary>
        /// On the first read, the group's points quantity is filled from the length helper and
        /// cached. Later reads return the cached value until SetPointsQuantity overwrites it.
        /// </summary>
        public uint GetPointsQuantity(GroupIdentifier groupId)
        {
            var group = _cachedConfiguration.Groups[groupId];
            if (!group.PointsQuantity.HasValue)
            {
                group.PointsQuantity = _ascanLengthConfiguration.GetPointsQuantity(groupId);
            }
            return (uint)group.PointsQuantity;
        }

        public void SetPointsQuantity(GroupIdentifier groupId, uint quantity)
        {
            // Only the cache is updated; nothing is programmed on the device here.
            _cachedConfiguration.GetGroup(groupId).PointsQuantity = (int)quantity;
        }

        /// <remarks>
        /// MXU42 NOTE :
        /// - Up to PA128-FI-OMNI :
        /// TOP RANGE : in continuous_rescale_envelope mode, the real A-scan range given to DSL differs from the value effectively calculated from the time needed for the transmission-reception.
        /// This time is calculated for the MAX range and the number of points whereas the range and the number points effectively given to legacy are different (even setting 200 points).
        /// Ex: For a wedge w500, 50 MHz, 128 elements, 16 FPA
        /// Max range  = 25 µs      =>   25µs / 16 = 1562.5 ns
        /// DSL  give directly: -> 1562.6 ns to impl
        /// For 1562.6 ns range,  legacy set time interval @800 ps. The A-Scan range is then 1562.4 ns setting. Therefore the max range has no longer echo because the range is not covering the received signal.
        ///
        /// start range limitation this is TOSCA issue
        /// We fixed DSL also due to the tests in open registered for this bug.
        ///     ascan start value = -7 us
        ///     ascan range value = 10 us
        /// Ascan offset received value from DSL = -6997 ns
        /// Impl offset used internally = -7000 ns
        /// When ascan start-range is programmed to impl: ascan start programmed to impl: 3 ns to impl from DSL
        ///
        /// - From PA128-FI-OMNI :
        /// ASR Value at MXU is always AScanrange - 2 sampling time on A Scan
        /// When A Scan range is programmed in continuous mode to impl, it is rounded to the next multiple of 50 ns
        /// ASR = 17000 us (179950ns-2*800)
        /// Aquilon.UltrasoundDataProducer solving *****::ConfigureImpl *****::[AcquisitionManager, configureGroupGeometry] ScanTime: 180000 SamplingTime: 800 RefScanDuration: 4.99444e-006 AveragingFactor: 1 PA128-FI-OMNI-C
        /// HFL.api.Load: 4 passed.
        /// HFL.api.PreLoad: 1 passed.
        /// Median L20 ago
        /// RawCycle ScanTime = 180000 SamplingTime: 800 maximumSamplesQuantity: 6211
        /// In Aquilon.UltrasoundDataProducer::ConfigureImpl::[AcquisitionManager, configureGroupGeometry]:
        /// sequencingAxis_step: 800 ns,
        /// sequencingXaxisMinimum: 3000
        /// pointsQuantity: 6244 points 
        /// 
        /// Configuration ByteStreamConfigurationFull.cpp::SASF_auSeqInter: 6244 points
        /// </remarks>
        public void SetAScanSignalLength(GroupIdentifier groupId, double range, int pointQuantity, int scaleFactor)
        {
            _ascanLengthConfiguration.SetRequestedAScanLength(groupId, range, pointQuantity, scaleFactor);
        }

        public void SetAscanSignalStart(GroupIdentifier groupId, IReadOnlyList<double> ascanStart)
        {
            _aScanStartConfiguration.SetAScanStart(groupId, ascanStart);
        }

        /// <summary>
        /// The scale factor lives only in the cached group, with no device read or write.
        /// </summary>
        public int GetScaleFactor(GroupIdentifier groupId)
        {
            return _cachedConfiguration.Groups[groupId].ScaleFactor;
        }

        public void SetScaleFactor(GroupIdentifier groupId, int scaleFactor)
        {
            _cachedConfiguration.Groups[groupId].ScaleFactor = scaleFactor;
        }

        public double GetRejectionLevel(GroupIdentifier groupId)
        {
            return _legacyFacade.GetReject(groupId.ProgrammingIndex);
        }

        public void SetRejectionLevel(GroupIdentifier groupId, double level)
        {
            _legacyFacade.SetReject(groupId.ProgrammingIndex, level);
        }

        public uint GetAveragingFactor(GroupIdentifier groupId)
        {
            return _legacyFacade.GetAveragingFactor(groupId.ProgrammingIndex);
        }

        public void SetAveragingFactor(GroupIdentifier groupId, uint factor)
        {
            _legacyFacade.SetAveragingFactor(groupId.ProgrammingIndex, factor);
        }

        public bool GetVideoFilterEnabled(GroupIdentifier groupId)
        {
            return _legacyFacade.IsVideoFilterEnabled(groupId.ProgrammingIndex);
        }

        /// <summary>
        /// The boolean is mapped onto two separate facade calls, one to enable the video filter and
        /// one to disable it.
        /// </summary>
        public void SetVideoFilterEnabled(GroupIdentifier groupId, bool enabled)
        {
            if (enabled)
            {
                _legacyFacade.EnableVideoFilter(groupId.ProgrammingIndex);
            }
            else
            {
                _legacyFacade.DisableVideoFilter(groupId.ProgrammingIndex);
            }
        }

        /// <summary>
        /// Prefers the filter cached by SetVideoFilter. Otherwise it reads the data layer and
        /// converts the first entry of the answer, or returns a default FilterInfo when the answer
        /// is null.
        /// </summary>
        public FilterInfo GetVideoFilter(GroupIdentifier groupId)
        {
            if (_cachedConfiguration.Groups[groupId].VideoFilter != null)
            {
                return _cachedConfiguration.Groups[groupId].VideoFilter;
            }

            var programmingInterface = _programmingInterfaceProvider.GetProgrammingInterface(groupId);
            FilterInformationAnswer filterInformation = programmingInterface.GetFilterInformation();

            if (filterInformation != null)
            {
                return HsgBridgeToBusinessFilterConversionUtils.CreateBusinessFilterInfosFromDataLayerInfos(filterInformation.First().Value);
            }

            return new FilterInfo();
        }

        public void SetVideoFilter(GroupIdentifier groupId, FilterInfo filter)
        {
            var dataLayerFilterInfo = new DataLayerFilterInfo(filter);
            var filterConfiguration = new FilterInformationRequest { dataLayerFilterInfo };
            // The cache is updated before programming, so GetVideoFilter returns this filter even
            // if the data-layer call that follows throws.
            _cachedConfiguration.Groups[groupId].VideoFilter = filter;
			var programmingInterface = _programmingInterfaceProvider.GetProgrammingInterface(groupId);
			programmingInterface.SetFilterInformation(filterConfiguration);
        }

        /// <summary>
        /// Maps the interpolation state to a factor: 4 when interpolation is enabled, 1 otherwise.
        /// </summary>
        public uint GetInterpolationFactor(GroupIdentifier groupId)
        {
            if (GetInterpolationEnabled(groupId))
            {
                return 4;
            }
            return 1;
        }

        /// <summary>
        /// A null or empty configuration counts as enabled. Otherwise only the first entry is
        /// checked, and it must match one of the two combinations SetInterpolationEnabled writes
        /// (enabled, factor 4, Half; or disabled, factor 1, None). Any other combination throws.
        /// </summary>
        public bool GetInterpolationEnabled(GroupIdentifier groupId)
        {
            var programmingInterface = _programmingInterfaceProvider.GetProgrammingInterface(groupId);
            var interpolationConfigs = programmingInterface.GetInterpolationConfig();

            if (interpolationConfigs == null)
            {
                return true;
            }
            if (interpolationConfigs.IsNullOrEmpty())
            {
                return true;
            }

            var interpolationConfig = interpolationConfigs.First().Value;

            if (interpolationConfig == null)
            {
                throw new Exception("Invalid interpolation Config");
            }

            //Make sure that it's always the same
            if (interpolationConfig.Enabled 
                && interpolationConfig.InterpolationFactor == 4 
                && interpolationConfig.Downscaling == AScanDownScaling.Half)
            {
                return true;
            }
            if (!interpolationConfig.Enabled && interpolationConfig.InterpolationFactor == 1 && interpolationConfig.Downscaling == AScanDownScaling.None)
            {
                return false;
            }

            throw new Exception("Invalid  interpolation Config");
        }

        /// <remarks>
        /// For signals acquired at 200 MHz (any PA128R, PA128 and PA64 with .add-int option) : This account for a total interpolation factor of 4.
        /// For signals acquired at 400 MHz (FI and PA128-FI-OMNI):   N/A
        /// </remarks>
        public void SetInterpolationEnabled(GroupIdentifier groupId, bool interpolationEnable)
        {
            // Rewrites every returned entry to one of the two accepted combinations and sends all
            // of them in one request, so GetInterpolationEnabled's consistency check then passes.
            var programmingInterface = _programmingInterfaceProvider.GetProgrammingInterface(groupId);
            var interpolationConfigs = programmingInterface.GetInterpolationConfig();
            var interpolationConfigRequest = new InterpolationConfigRequest();

            foreach (var config in interpolationConfigs)
            {
                InterpolationConfig interpolationConfig = config.Value;
                if (interpolationEnable)
                {
                    interpolationConfig.Enabled = true;
                    interpolationConfig.InterpolationFactor = 4;
                    interpolationConfig.Downscaling = AScanDownScaling.Half;
                }
                else
                {
                    interpolationConfig.Enabled = false;
                    interpolationConfig.InterpolationFactor = 1;
                    interpolationConfig.Downscaling = AScanDownScaling.None;
                }

                interpolationConfigRequest.Add(interpolationConfig);
            }

            programmingInterface.SetInterpolationConfig(interpolationConfigRequest);
        }
        public IReadOnlySizingCurve GetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId)
        {
            return _timeCorrectedGainConfiguration.GetTimeCorrectedGainCurve(groupId, contextId);
        }
        /// <summary>
        /// Passes the curve to the gain helper together with the context's current programmed
        /// start, run through the nanosecond-to-microsecond converter.
        /// </summary>
        public void SetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId, IReadOnlySizingCurve curve, bool isSynchro)
        {
            var programmedPosition = GetProgrammedAScanStart(groupId, contextId);
            var toMicroS = new UnitConverter<double>(UnitType.Nanosecond, UnitType.Microsecond);
            _timeCorrectedGainConfiguration.SetTimeCorrectedGainCurve(groupId, contextId, curve, toMicroS.Convert(programmedPosition), isSynchro);
        }

        /// <summary>
        /// Walks the ascending list and returns an approximately equal entry as it is; otherwise
        /// the first larger entry stops the walk and the previous entry is returned. For example, 3
        /// passes 2.25 and stops at 4, so it returns 2.25; 20 matches exactly; a value above 20
        /// never stops the walk and returns double.MaxValue; a negative value stops at 0 and
        /// returns the initial previous value of 0.
        /// </summary>
        public double GetDeviceSmoothingFilterFromFrequency(double probeFrequency)
        {
            var filter = double.MaxValue;
            double previous = 0;
            foreach (var f in _smoothingFilterList)
            {
                if (Comparison.AreApproximatelyEqual(f, probeFrequency))
                {
                    filter = f;
                    break;
                }

                if (f > probeFrequency)
                {
                    filter = previous;
                    break;
                }

                previous = f;
            }

            return filter;
        }

        /// <summary>
        /// Returns null, so callers receive no soft gain definitions.
        /// </summary>
        public List<CscanSoftProcessConfiguration.SoftGain> GetInitialSoftGainsDefinitions(IContextIdConverter contextIdConverter)
        {
            return null;
        }

        /// <summary>
        /// Reads the current curve and writes it back, so the curve is reprogrammed against the
        /// context's current programmed start.
        /// </summary>
        public void ReprogramTimeCorrectedGainCurve(bool isSynchro, GroupIdentifier groupId, uint contextId)
        {
            IReadOnlySizingCurve curve = GetTimeCorrectedGainCurve(groupId, contextId);
            SetTimeCorrectedGainCurve(groupId, contextId, curve, isSynchro);
        }

        /// <summary>
        /// The entries must stay in ascending order for the frequency lookup.
        /// </summary>
        private static List<double> BuildSmoothingFilterListOrdered()
        {
            return new List<double>
			{
                0, 1, 1.5, 2, 2.25, 4, 5,  7.5, 10, 12, 15, 20
            };
        }

        #endregion
    }
}
