/*
 * Maintains a box-gate data configuration for one group, covering its source context, gate zone,
 * soft gain and the set of reading outputs it produces. Reading descriptors become amplitude or
 * position entries keyed by reading type, with nulls, duplicates and unhandled types skipped. Each
 * batch then notifies the owner through the change callback with false. Handler registration is
 * locked once the configuration is applied. SetGroupDataId initializes the private accessor handed
 * to registrants and copies its id into the configuration.
 */
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal sealed class BoxGateDataConfigurator : IBoxGateDataConfigurator, IReadingsDataConfigurator, IDisposable
    {
        private readonly GroupDataAccessor _groupDataAccessor = new GroupDataAccessor();
        private readonly PipelineConfigurationKey _configurationKey;
        /// <summary>
        /// Required, because SetReadingDescriptors always invokes it; the constructor throws on
        /// null.
        /// </summary>
        private readonly BusinessPipelineConfigurator.ConfigurationChangedDelegate _onConfigurationChanged;

        public BusinessCycleDataHandler? CombinedDataHandler { get; private set; } = null;

        /// <summary>
        /// Created once and edited in place; the property has no setter.
        /// </summary>
        public BoxGateDataConfiguration BusinessConfiguration { get; }

        public bool IsConfigurationApplied { get; set; }

        public BoxGateDataConfigurator(
            PipelineConfigurationKey configurationKey,
            BusinessPipelineConfigurator.ConfigurationChangedDelegate onConfigurationChanged)
        {
            _configurationKey = configurationKey;
            _onConfigurationChanged = onConfigurationChanged ?? throw new ArgumentNullException(nameof(onConfigurationChanged));

            BusinessConfiguration = CreateNewConfiguration();
        }

        private BoxGateDataConfiguration CreateNewConfiguration()
        {
            return new BoxGateDataConfiguration
            {
                Source = { ContextGroupIndex = _configurationKey.GroupId },
                GroupDataID = (int)_configurationKey.GroupId
            };
        }

        public void SetContextSource(uint contextId)
        {
            SourceContextConfiguration sourceContext = BusinessConfiguration.Source.Context;
            // Only a Normal source accepts the id. For any other source type the call does
            // nothing, leaving both the source and CurrentColumnIndex unchanged.
            bool typeIsNormal = sourceContext.Type == SourceContextConfiguration.SourceType.Normal;
            if (typeIsNormal)
            {
                sourceContext.SetNormalSource((UInt16)contextId);
                // The column index keeps the full uint value, while the source receives the id
                // narrowed to 16 bits.
                BusinessConfiguration.CurrentColumnIndex = contextId;
            }
        }

        public IGroupDataAccessor RegisterCycleDataHandler(BusinessCycleDataHandler dataHandler)
        {
            // The applied check runs before the null check inside the Combine call, so an applied
            // configurator throws InvalidOperationException even for a null handler.
            if (IsConfigurationApplied) throw new InvalidOperationException("Cannot register a data handler on an already applied configuration.");

            CombinedDataHandler = (BusinessCycleDataHandler?)Delegate.Combine(
                CombinedDataHandler, dataHandler ?? throw new ArgumentNullException(nameof(dataHandler)));

            return _groupDataAccessor;
        }

        public void SetReadingDescriptors(IEnumerable<ReadingDescriptor> readingDescriptors, bool clearConfigurations)
        {
            if (readingDescriptors == null) throw new ArgumentNullException(nameof(readingDescriptors));

            if (clearConfigurations)
            {
                // Without clearing, new descriptors are added to the existing entries, and any
                // type already present is skipped rather than replaced.
                BusinessConfiguration.ClearConfigurations();
            }

            AddReadingConfigurations(readingDescriptors, BusinessConfiguration);

            // We don't want to apply it now, since it never hurts to wait a bit more incase other settings are made
            _onConfigurationChanged(false);
        }

        public void SetGateZone(IndexDepthZoneParameters gateZonePositions)
        {
            // No applied check is made, so the zone can change after the configuration has been
            // applied.
            BusinessConfiguration.SetZonePositions(gateZonePositions);
        }

        internal void SetGroupDataId(int groupDataId)
        {
            _groupDataAccessor.InitializeGroupDataId(groupDataId);
            BusinessConfiguration.GroupDataID = _groupDataAccessor.GroupDataId;
        }

        public void Dispose()
        {
            CombinedDataHandler = null;
            _groupDataAccessor.Invalidate();
        }

        public void SetSoftGain(double softGain) {
            // The gain is given in decibels and stored as the amplitude ratio it multiplies by.
            double convertedSoftGain = UnitUtils.Convert(softGain, UnitType.Decibel, UnitType.AmplitudeRatio);
            // A soft gain of 0 dB yields a factor of 1, while negative decibel values give factors
            // below 1.
            BusinessConfiguration.SoftGainFactor = convertedSoftGain;
        }

        private static void AddReadingConfigurations(IEnumerable<ReadingDescriptor> readings, BoxGateDataConfiguration configuration)
        {
            foreach (ReadingDescriptor reading in readings)
            {
                // Null entries in the sequence are ignored instead of throwing.
                if (reading == null) continue;

                // Entries are keyed by reading type. If the same type appears twice, in one call
                // or across calls, only the first occurrence adds an entry.
                if (configuration.Configurations.ContainsKey(new CScanDataIdentifier(reading.Type))) continue;

                AddReadingConfiguration(reading, configuration);
            }
        }

        private static void AddReadingConfiguration(ReadingDescriptor reading, BoxGateDataConfiguration configuration)
        {
            // With no default branch, any reading type outside the two lists below adds nothing
            // and raises no error.
            switch (reading.Type)
            {
                case ReadingType.GateAAmplitude:
                case ReadingType.GateBAmplitude:
                case ReadingType.GateCAmplitude:
                case ReadingType.GateDAmplitude:
                case ReadingType.GateIAmplitude:
                case ReadingType.GateJAmplitude:
                case ReadingType.GateAPeakAmplitude:
                case ReadingType.GateBPeakAmplitude:
                    // These gate amplitude and peak amplitude types become amplitude entries.
                    configuration.AddZoneAmplitude(new CScanDataIdentifier(reading.Type));
                    break;

                case ReadingType.GateATime:
                case ReadingType.GateBTime:
                case ReadingType.GateCTime:
                case ReadingType.GateDTime:
                case ReadingType.GateITime:
                    // These gate time types become position entries.
                    configuration.AddZonePosition(new CScanDataIdentifier(reading.Type));
                    break;
            }
        }
    }
}
