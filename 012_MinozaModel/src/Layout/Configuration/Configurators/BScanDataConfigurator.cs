/*
 * Holds a single B-scan configuration for one group, created once with the key's group id and then
 * edited in place. Only the position correction level is locked once IsConfigurationApplied is
 * set; context source, index position, group data id and GPU destination can change at any time.
 * SetGroupDataId initializes only the accessor and, unlike the other configurators, writes nothing
 * into the business configuration.
 */
using Minoza.BusinessCore;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.DataComponent;
using Minoza.Model.Inspection;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology;
using System;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal sealed class BScanDataConfigurator : IBScanDataConfigurator, IDisposable
    {
        public GroupDataAccessor GroupDataAccessor { get; } = new GroupDataAccessor();

        public BScanConfiguration BusinessConfiguration { get; } = new BScanConfiguration();

        public bool IsConfigurationApplied { get; set; }

        public BScanDataConfigurator(PipelineConfigurationKey configurationKey)
        {
            // The configuration object is never replaced, so this group id stays for the
            // configurator's lifetime.
            BusinessConfiguration.ContextGroupId = configurationKey.GroupId;
        }

        public void SetPositionCorrectionLevel(UltrasoundPositionCorrectionLevel correctionLevel)
        {
            if (IsConfigurationApplied) throw new InvalidOperationException("Cannot set an initialization parameter on an already applied configuration.");

            BusinessConfiguration.PositionCorrectionLevel = correctionLevel;
        }

        public void SetContextSource(uint contextId)
        {
            // The id is narrowed to ushort, so context ids must fit in 16 bits to arrive intact.
            BusinessConfiguration.Context.ContextId = (ushort)contextId;
        }

        public void SetIndexPosition(long indexPosition)
        {
            BusinessConfiguration.IndexPosition.IndexPosition = indexPosition;
        }

        public void SetGroupDataId(int groupDataId)
        {
            GroupDataAccessor.InitializeGroupDataId(groupDataId);
        }

        public void Dispose()
        {
            // No handlers are kept here, so disposal only resets the accessor id to -1.
            GroupDataAccessor.Invalidate();
        }

        public void SetGpuDestination(IGpuDestination gpu)
        {
            BusinessConfiguration.Gpu = gpu;
        }
    }
}
