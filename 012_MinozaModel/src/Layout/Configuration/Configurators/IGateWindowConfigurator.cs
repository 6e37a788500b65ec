/*
 * Configures a gate window: the gate ids, which are replaced as a whole list, and the ultrasound
 * correction type. Registering a cycle data handler returns a group data accessor.
 */
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    public interface IGateWindowConfigurator
    {
        Boolean IsConfigurationApplied { get; }

        void SwapGateIds(IReadOnlyList<UInt16> gateIds);

        void SetUltrasoundCorrectionType(UltrasoundPositionCorrectionType correctionType);

        IGroupDataAccessor RegisterCycleDataHandler(BusinessCore.Pipeline.DataConfiguration.BusinessCycleDataHandler dataHandler);
    }
}
