/*
 * Configures A-scan formation in the pipeline: the position correction level, the maximum
 * volumetric leg count and the GPU destination. Registering a cycle data handler returns a group
 * data accessor. It has no access modifier, so it is internal.
 */
using Minoza.DataComponent;
using Minoza.Model.Data;
using System;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    interface IAScanFormationConfigurator
    {
        Boolean IsConfigurationApplied { get; }
        void SetPositionCorrectionLevel(BusinessCore.UltrasoundPositionCorrectionLevel correctionLevel);
        void SetMaximumVolumetricLegCount(Int32 legCount);
        IGroupDataAccessor RegisterCycleDataHandler(BusinessCore.Pipeline.DataConfiguration.BusinessCycleDataHandler dataHandler);
        
        void SetGpuDestination(IGpuDestination gpu);
    }
}
