/*
 * Configures box gate data on top of readings configuration: the context source, gate zone and
 * soft gain. Registering a cycle data handler returns a group data accessor. GateId aliases
 * GateID.
 */
using Minoza.Model.UltrasoundTechnology.Gate;
using System;
using GateId = Minoza.Model.UltrasoundTechnology.Gate.GateID;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    interface IBoxGateDataConfigurator : IReadingsDataConfigurator
    {
        Boolean IsConfigurationApplied { get; }

        void SetContextSource(UInt32 contextId);

        IGroupDataAccessor RegisterCycleDataHandler(BusinessCore.Pipeline.DataConfiguration.BusinessCycleDataHandler dataHandler);
        void SetGateZone(BusinessCore.Pipeline.IndexDepthZoneParameters gateZonePositions);
        void SetSoftGain(Double softGain);
    }
}
