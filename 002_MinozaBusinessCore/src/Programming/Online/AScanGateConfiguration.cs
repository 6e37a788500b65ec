namespace Minoza.BusinessCore.Programming.Online
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using HALServiceGatewayBridge;

    using Minoza.BusinessCore.Capabilities;
    using Minoza.BusinessCore.Programming.Cache;
    using Minoza.BusinessCore.Utils;
    using Minoza.DataComponent;
    using Minoza.DataComponent.ProcessConfiguration;
    using Minoza.Model.Filter;
    using Minoza.Model.UltrasoundTechnology;
    using Minoza.Model.UltrasoundTechnology.Sizing;

    using BaseUtil.Net.Math;
    using BaseUtil.Net.Unit;

    /// <summary>
    /// Handles Ascan Gate to data layer translation
    /// </summary>
    [UsedImplicitly]
    internal class AScanGateConfiguration : IDataLayerAScanGateConfiguration
    {
        /// <summary>
        /// A nanosecond in microseconds.
        /// </summary>
        private const double NanosecondToMicrosecondFactor = 0.001;

        /// <summary>
        /// Legacy facade
        /// </summary>
        private readonly ILegacyFacade _legacyFacade;

        /// <summary>
        /// Programming interface provider
        /// </summary>
        private readonly ProgrammingInterfaceProvider _programmingInterfaceProvider;
        private readonly AScanLengthConfiguration _ascanLengthConfiguration;
        private readonly CachedConfiguration _cachedConfiguration;

        /// <summary>
        /// Valid Range
        /// </summary>
        private readonly double _validRange;

        /// <summary>
        /// Valid Start
        /// </summary>
        private readonly double _validStart;

        /// <summary>
        /// Time Corrected Gain Configuration
        /// </summary>
        private readonly TimeCorrectedGainConfiguration _timeCorrectedGainConfiguration;

        /// <summary>
        /// The device capabilities.
        /// </summary>
        private readonly DeviceCapabilities _capabilities;

        private readonly List<double> _smoothingFilterList;

        /// <summary>
        /// Gets or sets a value indicating whether the update is deferred.
        /// </summary>
        public bool DeferUpdate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AScanGateConfiguration" /> class.
        /// </summary>
        /// <param name="legacyFacade">The legacy facade.</param>
        /// <param name="ultrasoundDataProducer">The ultrasound data producer.</param>
        /// <param name="toDataLayerContextAdapter">To data layer context adapter</param>
        /// <param name="capabilities">The device capabilities.</param>
        /// <param name="cachedConfiguration">The configuration cache.</param>
        /// <param name="getGroupType">The group type handler.</param>
        /// <param name="getConnectorType">The connector type handler.</param>
        public AScanGateConfiguration(ILegacyFacade legacyFacade, HALServiceGatewayBridge.IUltrasoundDataProducer ultrasoundDataProducer, BusinessGroupToDataLayerContextAdapter toDataLayerContextAdapter, DeviceCapabilities capabilities, CachedConfiguration cachedConfiguration, GetGroupTypeHandler getGroupType, GetConnectorTypeHandler getConnectorType)
        {
            // The smoothing filter lookup walks this list in order and stops at the first value
            // above the probe frequency, so the list must stay in ascending order.
            this._smoothingFilterList = BuildSmoothingFilterListOrdered();
            this._capabilities = capabilities;

            this._legacyFacade = legacyFacade;
            this._cachedConfiguration = cachedConfiguration;
            this.DeferUpdate = false;
            // Start and range of group 0, context 0 are read once here. They are returned in place
            // of live values while DeferUpdate is set.
            this._validRange = legacyFacade.GetAscanRange(0, 0);
            this._validStart = legacyFacade.GetAscanStart(0, 0);

            this._programmingInterfaceProvider = new ProgrammingInterfaceProvider(ultrasoundDataProducer, toDataLayerContextAdapter, getConnectorType, getGroupType);
            this._timeCorrectedGainConfiguration = new TimeCorrectedGainConfiguration(this._capabilities, this._programmingInterfaceProvider, getConnectorType);
            this._ascanLengthConfiguration = new AScanLengthConfiguration(toDataLayerContextAdapter, this._capabilities, this._programmingInterfaceProvider, cachedConfiguration);
        }

        /// <summary>
        /// Returns if the source object can be used in a fast copy.
        /// </summary>
        /// <param name="source">source object</param>
        /// <returns>true if a fast copy can be performed</returns>
        public bool CanFastCopyFrom(IDataLayerAScanGateConfiguration source)
        {
            return source is AScanGateConfiguration;
        }

        /// <summary>
        /// Copies the specified source into this one.
        /// </summary>
        /// <param name="source">The source me.</param>
        public void FastCopyFrom(IDataLayerAScanGateConfiguration source)
        {
            // It is a fake copy function, as we should never create new instances of AScanGateConfiguration
        }

        /// <summary>
        /// Gets the requested ascan start.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public double GetRequestedAScanStart(GroupIdentifier groupId)
        {
            return this.GetRequestedAScanStart(groupId, 0);
        }

        /// <summary>
        /// Gets the programmed ascan start.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public double GetProgrammedAScanStart(GroupIdentifier groupId)
        {
            return this.GetProgrammedAScanStart(groupId, 0);
        }

        /// <summary>
        /// Sets the ascan start.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="ascanStart">The ascan start.</param>
        public void SetRequestedAScanStart(GroupIdentifier groupId, double ascanStart)
        {
            this.SetRequestedAScanStart(groupId, 0, ascanStart);
        }

        /// <summary>
        /// Sets the programmed ascan start.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="ascanStart">The requested start.</param>
        public void SetProgrammedAScanStart(GroupIdentifier groupId, uint contextId, double ascanStart)
        {
            // IDataLayerGateway has read-only interface for programmed values
            // So it is orverride in magagement by Programming to perform the feature
            // Could do the work here but it breaks the layers hyrarchy (use of Programming from OnlineConfiguration)
            // Same for SetProgInfo for multi
        }

        /// <summary>
        /// Sets the programmed range start.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="ascanRange">The requested range.</param>
        public void SetProgrammedAScanRange(GroupIdentifier groupId, uint contextId, double ascanRange)
        {
        }

        /// <summary>
        /// Gets the requested ascan range.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public double GetRequestedAScanRange(GroupIdentifier groupId)
        {
            return this.GetRequestedAScanRange(groupId, 0);
        }

        /// <summary>
        /// Gets the programmed ascan range.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public double GetProgrammedAScanRange(GroupIdentifier groupId)
        {
            return this._legacyFacade.GetProgrammedAscanRange(groupId.ProgrammingIndex, 0);
        }

        /// <summary>
        /// Sets the ascan range.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="ascanRange">The ascan range.</param>
        public void SetRequestedAScanRange(GroupIdentifier groupId, double ascanRange)
        {
            this._legacyFacade.SetAscanRange(groupId.ProgrammingIndex, 0, ascanRange);

            // The points quantity depends on the range, so the cached value is recomputed after
            // every range change.
            this._cachedConfiguration.Groups[groupId].PointsQuantity = this._ascanLengthConfiguration.GetPointsQuantity(groupId);
        }

        /// <summary>
        /// Gets the requested Ascan Range In Seconds
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns>
        ///   Requested Ascan Range in seconds
        /// </returns>
        public double GetRequestedAscanRangeInSeconds(GroupIdentifier groupId, uint contextId)
        {
            return this._legacyFacade.GetRequestedAscanRangeInSeconds(groupId.ProgrammingIndex, contextId);
        }

        /// <summary>
        /// Gets the requested Ascan Start.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public double GetRequestedAScanStart(GroupIdentifier groupId, uint contextId)
        {
            // While updates are deferred, the start captured at construction is returned for every
            // group and context.
            if (this.DeferUpdate)
            {
                return this._validStart;
            }

            return this._legacyFacade.GetAscanStart(groupId.ProgrammingIndex, contextId);
        }

        /// <summary>
        /// Gets the programmed Ascan Start.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public double GetProgrammedAScanStart(GroupIdentifier groupId, uint contextId)
        {
            IProgramming programmingData = this._programmingInterfaceProvider.GetProgrammingInterface(groupId, contextId);
            // Only the first A-scan start entry is used. Its value is converted from nanoseconds
            // to microseconds.
            double HSGAscanStart = new UnitConverter<double>(UnitType.Nanosecond, UnitType.Microsecond).Convert(programmingData.GetAScanStart().FirstOrDefault().Value.Start);

            double beamDelay = this._legacyFacade.GetBeamDelay(groupId.ProgrammingIndex, contextId);
            double wedgeDelay = this._legacyFacade.GetWedgeDelay(groupId.ProgrammingIndex);

            // The programmed start is the hardware start minus the beam and wedge delays on the
            // path.
            double legacyDoubleOnPath = beamDelay + wedgeDelay;

            // Apply like MXU artefact since the rounding is really needed when having some TCG
            legacyDoubleOnPath = Rounding.RoundToResolutionLikeMXU42(legacyDoubleOnPath, NanosecondToMicrosecondFactor);

            // On MXU 4.2, there is a rounding of Wedge / Beam delay this rounding has an impact on the ascan start
            return HSGAscanStart - legacyDoubleOnPath;
        }

        /// <summary>
        /// Sets the requested ascan start.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="ascanStart">The ascan start.</param>
        public void SetRequestedAScanStart(GroupIdentifier groupId, uint contextId, double ascanStart)
        {
            this._legacyFacade.SetAscanStart(groupId.ProgrammingIndex, contextId, ascanStart);

            // The points quantity depends on the A-scan start, so the cached value is recomputed
            // after every start change.
            this._cachedConfiguration.Groups[groupId].PointsQuantity = this._ascanLengthConfiguration.GetPointsQuantity(groupId);
        }

        /// <summary>
        /// Gets the requested ascan range.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public double GetRequestedAScanRange(GroupIdentifier groupId, uint contextId)
        {
            // While updates are deferred, the range captured at construction is returned instead
            // of the live value.
            return this.DeferUpdate ? this._validRange : this._legacyFacade.GetAscanRange(groupId.ProgrammingIndex, contextId);
        }

        /// <summary>
        /// Gets the programmed ascan range.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public double GetProgrammedAScanRange(GroupIdentifier groupId, uint contextId)
        {
            return this._legacyFacade.GetProgrammedAscanRange(groupId.ProgrammingIndex, contextId);
        }

        /// <summary>
        /// Gets the programmed ascan range in HSG
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>Programmed Ascan Range</returns>
        public double GetProgrammedAScanRangeHSG(GroupIdentifier groupId)
        {
            IProgramming programmingData = this._programmingInterfaceProvider.GetProgrammingInterface(groupId);
            AScanLengthInfo HSGAscanLength = programmingData.GetAScanLength().Values.First();
            // Only the first A-scan length entry is used. Its range in nanoseconds is returned in
            // microseconds, e.g. 25000 ns gives 25 µs.
            return HSGAscanLength.Range * NanosecondToMicrosecondFactor;
        }

        /// <summary>
        /// Sets the requested ascan range.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="ascanRange">The ascan range.</param>
        public void SetRequestedAScanRange(GroupIdentifier groupId, uint contextId, double ascanRange)
        {
            this._legacyFacade.SetAscanRange(groupId.ProgrammingIndex, contextId, ascanRange);

            // The points quantity depends on the range, so the cached value is recomputed here as
            // well.
            this._cachedConfiguration.Groups[groupId].PointsQuantity = this._ascanLengthConfiguration.GetPointsQuantity(groupId);
        }

        /// <summary>
        /// Gets the requested beam gain.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public double GetBeamGain(GroupIdentifier groupId, uint contextId)
        {
            return this._legacyFacade.GetBeamGain(groupId.ProgrammingIndex, contextId);
        }

        /// <summary>
        /// Sets the requested beam gain.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="beamGain">The beam gain.</param>
        public void SetBeamGain(GroupIdentifier groupId, uint contextId, double beamGain)
        {
            this._legacyFacade.SetBeamGain(groupId.ProgrammingIndex, contextId, beamGain);
        }

        /// <summary>
        /// Gets the requested sum gain.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public double GetSumGain(GroupIdentifier groupId, uint contextId)
        {
            return this._legacyFacade.GetSumGain(groupId.ProgrammingIndex, contextId);
        }

        /// <summary>
        /// Gets the requested sum gain auto mode.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns>
        ///   True if the mode is automatic
        /// </returns>
        public bool GetSumGainIsAutomatic(GroupIdentifier groupId, uint contextId)
        {
            return this._legacyFacade.IsSumGainAutomatic(groupId.ProgrammingIndex, contextId);
        }

        /// <summary>
        /// Sets the requested sum gain.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="sumGain">The sum gain.</param>
        /// <param name="auto">if set to <c>true</c> the sum gain is automatically calculated.</param>
        public void SetSumGain(GroupIdentifier groupId, uint contextId, double sumGain, bool auto)
        {
            // In automatic mode the sumGain argument is ignored.
            if (auto)
            {
                this._legacyFacade.SetSumGainToAuto(groupId.ProgrammingIndex, contextId);
            }
            else
            {
                // In case an external resynchronisation (called by programming or sequence service)
                // the sum gain should be sent to the DLL using a different value that the current one
                // In case of a manual resynchro, the value is also set twice.
                double value = this._legacyFacade.GetSumGain(groupId.ProgrammingIndex, contextId);
                // If the requested value equals the current one, a different value is written
                // first so that the final write is a real change. For example, with current 10 dB
                // and requested 10 dB, 11 dB is sent and then 10 dB.
                if (Comparison.AreApproximatelyEqual(sumGain, value))
                {
                    this._legacyFacade.SetSumGain(groupId.ProgrammingIndex, contextId, sumGain + 1.0);
                }

                this._legacyFacade.SetSumGain(groupId.ProgrammingIndex, contextId, sumGain);
            }
        }

        /// <summary>
        /// Gets the Ascan synchronisation mode.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>source Configuration</returns>
        public SynchronizationSource GetAScanSynchronization(GroupIdentifier groupId)
        {
            // Only main bang and gate A synchronisation are mapped; any other legacy value throws.
            switch (this._legacyFacade.GetAScanSynchronization(groupId.ProgrammingIndex))
            {
                case LegacyFacadeEnums.AScanSynchronizationType.AScanSynchroMainBang:
                    return SynchronizationSource.CreateMainBang();
                case LegacyFacadeEnums.AScanSynchronizationType.AScanSynchroGateA:
                    // Gate A synchronisation is reported as gate 0 with a peak search event.
                    return SynchronizationSource.CreateGate(0u, global::Minoza.Model.UltrasoundTechnology.Gate.GateEventType.PeakSearch);
                default:
                    throw new Exception("Unknown AScan synchronization");
            }
        }

        /// <summary>
        /// Sets the Ascan synchronisation mode.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="source">An enumerate specifying the ascan synchro mode.</param>
        public void SetAScanSynchronization(GroupIdentifier groupId, SynchronizationSource source)
        {
            // Only gate id 0 selects gate A synchronisation. Every other source, main bang
            // included, is programmed as main bang.
            var synchro = source.GateId == 0u ? LegacyFacadeEnums.AScanSynchronizationType.AScanSynchroGateA : LegacyFacadeEnums.AScanSynchronizationType.AScanSynchroMainBang;

            this._legacyFacade.SetAScanSynchronization(groupId.ProgrammingIndex, synchro);
        }

        /// <summary>
        /// Gets the requested gain.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>The gain in dB.</returns>
        public double GetGain(GroupIdentifier groupId)
        {
            return this._legacyFacade.GetGain(groupId.ProgrammingIndex);
        }

        /// <summary>
        /// Sets the requested gain.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="gain">The gain.</param>
        public void SetGain(GroupIdentifier groupId, double gain)
        {
            this._legacyFacade.SetGain(groupId.ProgrammingIndex, gain);
        }

        /// <summary>
        /// Sets the cached soft gain.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="softGainInDecibels">The soft gain in dB.</param>
        public void SetCachedSoftGain(GroupIdentifier groupId, double softGainInDecibels)
        {
            // Nothing to do, all applied in force.
        }

        public void SetSoftGain(GroupIdentifier groupId, double softGainInDecibels)
        {
            // Nothing to do, this value is not used in legacy behavior.
        }

        /// <summary>
        /// Gets the Ascan extra range.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public AscanExtraRangeType GetAScanExtraRange(GroupIdentifier groupId)
        {
            return this._legacyFacade.GetAScanExtraRange(groupId.ProgrammingIndex);
        }

        /// <summary>
        /// Sets the Ascan extra range.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="extraRange">The extra range.</param>
        public void SetAScanExtraRange(GroupIdentifier groupId, AscanExtraRangeType extraRange)
        {
            this._legacyFacade.SetAScanExtraRange(groupId.ProgrammingIndex, extraRange);
        }

        /// <summary>
        /// Gets the rectification.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public RectificationType GetRectification(GroupIdentifier groupId)
        {
            return LegacyEnumConverter.GetBusinessRectificationType(this._legacyFacade.GetRectification(groupId.ProgrammingIndex));
        }

        /// <summary>
        /// Sets the rectification.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="type">The type.</param>
        public void SetRectification(GroupIdentifier groupId, RectificationType type)
        {
            this._legacyFacade.SetRectification(groupId.ProgrammingIndex, LegacyEnumConverter.GetLegacyRectification(type));
        }

        /// <summary>
        /// Gets the points quantity.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public uint GetPointsQuantity(GroupIdentifier groupId)
        {
            var cachedGroup = this._cachedConfiguration.Groups[groupId];
            // The points quantity is filled lazily on first read. After that it stays cached until
            // a start, range or mode change recomputes it.
            if (!cachedGroup.PointsQuantity.HasValue)
            {
                cachedGroup.PointsQuantity = this._ascanLengthConfiguration.GetPointsQuantity(groupId);
            }

            return (uint)cachedGroup.PointsQuantity.Value;
        }

        /// <summary>
        /// Sets the points quantity.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="automatic">if set to <c>true</c> then Ascan points quantity is computed automatically.</param>
        /// <param name="quantity">The points quantity.</param>
        public void SetPointsQuantity(GroupIdentifier groupId, bool automatic, uint quantity)
        {
            if (automatic)
            {
                this._legacyFacade.SetPointsQuantityMode(groupId.ProgrammingIndex, LegacyFacadeEnums.PointsQuantityMode.PQ_AUTOMATIC_MODE);
                // In automatic mode the mode is set first, so that the recomputed quantity
                // reflects automatic mode.
                this._cachedConfiguration.Groups[groupId].PointsQuantity = this._ascanLengthConfiguration.GetPointsQuantity(groupId);
            }
            else
            {
                // In manual mode the length configuration receives the quantity before the legacy
                // facade does.
                this._ascanLengthConfiguration.SetPointsQuantity(groupId, quantity);
                this._legacyFacade.SetPointsQuantity(groupId.ProgrammingIndex, quantity);
            }
        }

        /// <summary>
        /// Get the sampling factor
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public int GetScaleFactor(GroupIdentifier groupId)
        {
            return ScaleFactorUtils.GetScaleFactor(this, groupId, this._capabilities);
        }

        /// <summary>
        /// Gets points quantity automatic mode
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>
        /// True if auto mode
        /// </returns>
        public bool GetPointsQuantityIsAutomatic(GroupIdentifier groupId)
        {
            return this._legacyFacade.GetPointsQuantityMode(groupId.ProgrammingIndex) == LegacyFacadeEnums.PointsQuantityMode.PQ_AUTOMATIC_MODE;
        }

        /// <summary>
        /// Gets the fixed points quantity resolution.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public uint GetPointQuantityResolution(GroupIdentifier groupId)
        {
            return this._legacyFacade.GetPointQuantityResolution(groupId.ProgrammingIndex);
        }

        /// <summary>
        /// Gets the rejection level.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>Return rejection level</returns>
        public double GetRejectionLevel(GroupIdentifier groupId)
        {
            return this._legacyFacade.GetReject(groupId.ProgrammingIndex);
        }

        /// <summary>
        /// Sets the rejection level.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="level">The level.</param>
        public void SetRejectionLevel(GroupIdentifier groupId, double level)
        {
            this._legacyFacade.SetReject(groupId.ProgrammingIndex, level);
        }

        /// <summary>
        /// Gets the averaging factor.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>The averaging factor</returns>
        public uint GetAveragingFactor(GroupIdentifier groupId)
        {
            return this._legacyFacade.GetAveragingFactor(groupId.ProgrammingIndex);
        }

        /// <summary>
        /// Sets the averaging factor.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="factor">The factor.</param>
        public void SetAveragingFactor(GroupIdentifier groupId, uint factor)
        {
            this._legacyFacade.SetAveragingFactor(groupId.ProgrammingIndex, factor);
        }

        /// <summary>
        /// Gets whether the video filter is enabled.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>
        /// Video filter enable flag.
        /// </returns>
        public bool GetVideoFilterEnabled(GroupIdentifier groupId)
        {
            return this._legacyFacade.IsVideoFilterEnabled(groupId.ProgrammingIndex);
        }

        /// <summary>
        /// Enables or disables the video filter.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="enabled">if set to <c>true</c> [enable].</param>
        public void SetVideoFilterEnabled(GroupIdentifier groupId, bool enabled)
        {
            if (enabled)
            {
                this._legacyFacade.EnableVideoFilter(groupId.ProgrammingIndex);
            }
            else
            {
                this._legacyFacade.DisableVideoFilter(groupId.ProgrammingIndex);
            }
        }

        /// <summary>
        /// Returns the video filter of the group: the cached filter if one exists, otherwise the
        /// one read from the hardware, otherwise a default FilterInfo.
        /// </summary>
        public FilterInfo GetVideoFilter(GroupIdentifier groupId)
        {
            // A filter set through SetVideoFilter is cached and returned here without querying the
            // hardware.
            if (this._cachedConfiguration.Groups[groupId].VideoFilter != null)
            {
                return this._cachedConfiguration.Groups[groupId].VideoFilter;
            }

            FilterInformationAnswer filterInfoAnswer = this._programmingInterfaceProvider.GetProgrammingInterface(groupId).GetFilterInformation();
            if (filterInfoAnswer != null)
            {
                // Only the first filter entry of the answer is converted.
                return HsgBridgeToBusinessFilterConversionUtils.CreateBusinessFilterInfosFromDataLayerInfos(filterInfoAnswer.First().Value);
            }

            return new FilterInfo();
        }

        /// <summary>
        /// Applying given video filter.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="filter"> Video filter information.</param>
        public void SetVideoFilter(GroupIdentifier groupId, FilterInfo filter)
        {
            var filterInfo = new DataLayerFilterInfo(filter);
            var filterInformation = new FilterInformationRequest { filterInfo };
            // The filter is cached before it is sent, so later reads return it without a hardware
            // query.
            this._cachedConfiguration.Groups[groupId].VideoFilter = filter;
            this._programmingInterfaceProvider.GetProgrammingInterface(groupId).SetFilterInformation(filterInformation);
        }

        /// <summary>
        /// Gets the Interpolation Factor
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>The Interpolation Factor</returns>
        public uint GetInterpolationFactor(GroupIdentifier groupId)
        {
            // The factor is 4 when interpolation is enabled and 1 otherwise, matching the two
            // configurations accepted by GetInterpolationEnabled.
            if (!this.GetInterpolationEnabled(groupId))
            {
                return 1;
            }

            return 4;
        }

        /// <summary>
        /// Gets if Interpolation is enable or not
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns>If Interpolation is enable or not</returns>
        public bool GetInterpolationEnabled(GroupIdentifier groupId)
        {
            InterpolationConfigAnswer ret = this._programmingInterfaceProvider.GetProgrammingInterface(groupId).GetInterpolationConfig();
            // A missing or empty interpolation answer is treated as interpolation enabled.
            if (ret == null)
            {
                return true;
            }

            if (ret.IsNullOrEmpty())
            {
                return true;
            }

            // Only the first entry decides the result.
            InterpolationConfig HSGInterpolationConfig = ret.First().Value;
            if (HSGInterpolationConfig == null)
            {
                throw new Exception("Invalid interpolation Config");
            }

            // Exactly two combinations are accepted: enabled, factor 4, UltrasoundRandom
            // downscaling; or disabled, factor 1, Direct downscaling. Any other mix throws.
            if (HSGInterpolationConfig.Enabled == true && HSGInterpolationConfig.InterpolationFactor == 4 && HSGInterpolationConfig.Downscaling == AScanDownScaling.UltrasoundRandom)
            {
                return true;
            }

            if (HSGInterpolationConfig.Enabled == false && HSGInterpolationConfig.InterpolationFactor == 1 && HSGInterpolationConfig.Downscaling == AScanDownScaling.Direct)
            {
                return false;
            }

            throw new Exception("Invalid  interpolation Config");
        }

        /// <summary>
        /// Sets if Interpolation is enable or not.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="interpolationEnable">if set to <c>true</c> [enable interpolation].</param>
        public void SetInterpolationEnabled(GroupIdentifier groupId, bool interpolationEnable)
        {
            var programmer = this._programmingInterfaceProvider.GetProgrammingInterface(groupId);
            var ret = programmer.GetInterpolationConfig();

            var request = new InterpolationConfigRequest();
            // Every entry returned by the hardware is rewritten with the same consistent
            // combination, so GetInterpolationEnabled can read any of them back.
            foreach (var item in ret)
            {
                var interpolationConfig = item.Value;

                if (interpolationEnable)
                {
                    interpolationConfig.Enabled = true;
                    interpolationConfig.InterpolationFactor = 4;
                    interpolationConfig.Downscaling = AScanDownScaling.UltrasoundRandom;
                }
                else
                {
                    interpolationConfig.Enabled = false;
                    interpolationConfig.InterpolationFactor = 1;
                    interpolationConfig.Downscaling = AScanDownScaling.Direct;
                }

                request.Add(interpolationConfig);
            }

            programmer.SetInterpolationConfig(request);
        }

        /// <summary>
        /// Gets the time corrected gain curve.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <returns>The Sizing curve</returns>
        public IReadOnlySizingCurve GetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId)
        {
            return this._timeCorrectedGainConfiguration.GetTimeCorrectedGainCurve(groupId, contextId);
        }

        /// <summary>
        /// Sets the time corrected gain curve.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="curve">The curve.</param>
        /// <param name="isSynchro">A value indicating whether the TCG should be resynchronized.</param>
        public void SetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId, IReadOnlySizingCurve curve, bool isSynchro)
        {
            // The curve is anchored at the programmed start, converted from microseconds to
            // nanoseconds; e.g. 12.5 µs is passed as 12500 ns.
            double start = this.GetProgrammedAScanStart(groupId, contextId);
            var converter = new UnitConverter<double>(UnitType.Microsecond, UnitType.Nanosecond);

            this._timeCorrectedGainConfiguration.SetTimeCorrectedGainCurve(groupId, contextId, curve, converter.Convert(start), isSynchro);
        }

        /// <summary>
        /// Get the device smoothing filter based on the probe frequency.
        /// </summary>
        /// <param name="probeFrequency">The probe frequency.</param>
        /// <returns>The smoothing filter value.</returns>
        public double GetDeviceSmoothingFilterFromFrequency(double probeFrequency)
        {
            // Returns the list value approximately equal to the frequency, or else the largest
            // value below it. For example, 3.0 gives 2.25 and 5.0 gives 5.00. A frequency above
            // 20.00 gives double.MaxValue, and one below 0 gives 0.
            double result = double.MaxValue;
            double lastFilter = 0;
            foreach (var smoothingValue in this._smoothingFilterList)
            {
                if (Comparison.AreApproximatelyEqual(smoothingValue, probeFrequency))
                {
                    result = smoothingValue;
                    break;
                }
                else
                {
                    if (smoothingValue > probeFrequency)
                    {
                        result = lastFilter;
                        break;
                    }
                }

                lastFilter = smoothingValue;
            }

            return result;
        }

        /// <summary>
        /// Always returns null; no soft gain definitions are provided here.
        /// </summary>
        public List<CscanSoftProcessConfiguration.SoftGain> GetInitialSoftGainsDefinitions(IContextIdConverter contextIdConverter)
        {
            return null;
        }

        /// <summary>
        /// Reprograms the time corrected gain curve.
        /// This is called by the dependent value mechanism if the start value has been programmed before.
        /// </summary>
        /// <param name="isSynchro">if set to <c>true</c> [is synchro].</param>
        /// <param name="groupId">The group identifier.</param>
        /// <param name="contextId">The context identifier.</param>
        public void ReprogramTimeCorrectedGainCurve(bool isSynchro, GroupIdentifier groupId, uint contextId)
        {
            // The current curve is read back and written again so that it is re-anchored on the
            // newly programmed start.
            var timeCorrectedGainCurve = this.GetTimeCorrectedGainCurve(groupId, contextId);
            this.SetTimeCorrectedGainCurve(groupId, contextId, timeCorrectedGainCurve, isSynchro);
        }

        /// <summary>
        /// Builds the list of smoothing filter (Ordered)
        /// </summary>
        private static List<double> BuildSmoothingFilterListOrdered()
        {
            // Values must remain ascending; GetDeviceSmoothingFilterFromFrequency depends on that
            // order.
            return new List<double>()
            {
                0.00,
                1.00,
                1.50,
                2.00,
                2.25,
                4.00,
                5.00,
                7.50,
                10.00,
                12.00,
                15.00,
                20.00
            };
        }
    }
}
