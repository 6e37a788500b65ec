/*
 * Holds the gate-window configuration for one group, created once and edited in place. The key's
 * group id serves as both the source context group and the default group data id. Gate ids and the
 * correction type can be replaced at any time; only handler registration is locked once the
 * configuration is applied. SetGroupDataId initializes the accessor returned to registrants and
 * copies its id into the configuration. Dispose invalidates the accessor but leaves
 * CombinedDataHandler in place.
 */
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.DataComponent;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal sealed class GateWindowConfigurator : IGateWindowConfigurator, IDisposable
    {
        private readonly PipelineConfigurationKey _configurationKey;

        public BusinessCycleDataHandler? CombinedDataHandler { get; private set; }

        public GroupDataAccessor GroupDataAccessor { get; } = new GroupDataAccessor();

        public GateWindowConfiguration BusinessConfiguration { get; }

        public bool IsConfigurationApplied { get; set; }

        public GateWindowConfigurator(PipelineConfigurationKey configurationKey)
        {
            _configurationKey = configurationKey;
            BusinessConfiguration = CreateNewConfiguration();
        }

        public void SetGroupDataId(int groupDataId)
        {
            GroupDataAccessor.InitializeGroupDataId(groupDataId);
            BusinessConfiguration.GroupDataID = GroupDataAccessor.GroupDataId;
        }

        public void SwapGateIds(IReadOnlyList<ushort> gateIds)
        {
            BusinessConfiguration.ReplaceGateIds(gateIds);
        }

        public void SetUltrasoundCorrectionType(UltrasoundPositionCorrectionType correctionType)
        {
            BusinessConfiguration.CorrectionType = correctionType;
        }

        public IGroupDataAccessor RegisterCycleDataHandler(BusinessCycleDataHandler dataHandler)
        {
            // The null check comes before the applied check, so a null handler throws
            // ArgumentNullException even after the configuration has been applied.
            if (dataHandler == null) throw new ArgumentNullException(nameof(dataHandler));

            if (IsConfigurationApplied) throw new InvalidOperationException("Cannot register a data handler on an already applied configuration.");

            // Each call appends to the multicast invocation list, so duplicate registrations run
            // more than once.
            CombinedDataHandler = (BusinessCycleDataHandler?)Delegate.Combine(CombinedDataHandler, dataHandler);

            return GroupDataAccessor;
        }

        public void Dispose()
        {
            GroupDataAccessor.Invalidate();
        }

        private GateWindowConfiguration CreateNewConfiguration()
        {
            return new GateWindowConfiguration
            {
                Source = new SourceConfiguration
                {
                    ContextGroupIndex = _configurationKey.GroupId
                },
                GroupDataID = GenerateGroupDataId()
            };
        }

        /// <summary>
        /// The uint group id is cast to int; for example, group 4 gives GroupDataID 4.
        /// </summary>
        private int GenerateGroupDataId()
        {
            return (int)_configurationKey.GroupId;
        }
    }
}
