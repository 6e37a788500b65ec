/*
 * Builds and holds the business-layer A-scan formation configuration for one pipeline group,
 * seeded from the group id of its configuration key. Position correction level and maximum
 * volumetric leg count are initialization parameters: each real change rebuilds the whole
 * configuration object from the stored fields, and both setters throw once IsConfigurationApplied
 * is set. Because a rebuild resets GroupDataID to the group id and drops any Gpu, those two
 * setters should run before SetGroupDataId and SetGpuDestination. Handlers are combined into one
 * multicast delegate, and each registration returns the same shared GroupDataAccessor.
 */
using Minoza.BusinessCore;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.DataComponent;
using System;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal sealed class AScanFormationConfigurator : IAScanFormationConfigurator, IDisposable
    {
        private readonly PipelineConfigurationKey _configurationKey;

        private UltrasoundPositionCorrectionLevel _correctionLevel;

        /// <summary>
        /// Starts at Int32.MaxValue and only changes through SetMaximumVolumetricLegCount.
        /// </summary>
        private int _maximumVolumetricLegCount = Int32.MaxValue;

        public BusinessCycleDataHandler? CombinedDataHandler { get; private set; }

        public AScanFormationConfiguration BusinessConfiguration { get; private set; }

        public bool IsConfigurationApplied { get; set; }

        public GroupDataAccessor GroupDataAccessor { get; } = new GroupDataAccessor();

        public AScanFormationConfigurator(PipelineConfigurationKey configurationKey)
        {
            _configurationKey = configurationKey;
            BusinessConfiguration = CreateNewConfiguration();
        }

        public void SetPositionCorrectionLevel(UltrasoundPositionCorrectionLevel correctionLevel)
        {
            if (IsConfigurationApplied) throw new InvalidOperationException("Cannot set an initialization parameter on an already applied configuration.");

            // The check is against the live configuration, so setting the current value keeps the
            // existing object along with its GroupDataID and Gpu.
            if (BusinessConfiguration.PositionCorrectionLevel == correctionLevel) return;

            _correctionLevel = correctionLevel;
            BusinessConfiguration = CreateNewConfiguration();
        }

        public void SetMaximumVolumetricLegCount(int legCount)
        {
            if (IsConfigurationApplied) throw new InvalidOperationException("Cannot set an initialization parameter on an already applied configuration.");

            if (BusinessConfiguration.MaximumVolumetricLegsCount == legCount) return;

            _maximumVolumetricLegCount = legCount;
            BusinessConfiguration = CreateNewConfiguration();
        }

        public IGroupDataAccessor RegisterCycleDataHandler(BusinessCycleDataHandler dataHandler)
        {
            if (dataHandler == null) throw new ArgumentNullException(nameof(dataHandler));

            if (IsConfigurationApplied) throw new InvalidOperationException("Cannot register a data handler on an already applied configuration.");

            // Combining with a null CombinedDataHandler yields the handler itself, and later
            // registrations append to the invocation list, so registering the same handler twice
            // makes it run twice.
            CombinedDataHandler = (BusinessCycleDataHandler?)Delegate.Combine(CombinedDataHandler, dataHandler);

            return GroupDataAccessor;
        }

        public void SetGroupDataId(uint groupDataId)
        {
            // The id goes through the accessor and is read back, so the accessor and the
            // configuration hold the same value, for example 5 in both.
            GroupDataAccessor.InitializeGroupDataId((int)groupDataId);
            BusinessConfiguration.GroupDataID = (uint)GroupDataAccessor.GroupDataId;
        }

        public void Dispose()
        {
            CombinedDataHandler = null;
            // Invalidating the shared accessor resets the id that every registrant received back
            // to -1.
            GroupDataAccessor.Invalidate();
        }

        public void SetGpuDestination(IGpuDestination gpu)
        {
            BusinessConfiguration.Gpu = gpu;
        }

        private AScanFormationConfiguration CreateNewConfiguration()
        {
            return new AScanFormationConfiguration
            {
                PositionCorrectionLevel = _correctionLevel,
                MaximumVolumetricLegsCount = _maximumVolumetricLegCount,
                SourceContextGroups = { _configurationKey.GroupId },
                GroupDataID = GenerateGroupDataId()
            };
        }

        /// <summary>
        /// Until SetGroupDataId runs, the group data id equals the key's group id; for example,
        /// group 3 gives GroupDataID 3.
        /// </summary>
        private uint GenerateGroupDataId()
        {
            return _configurationKey.GroupId;
        }
    }
}
