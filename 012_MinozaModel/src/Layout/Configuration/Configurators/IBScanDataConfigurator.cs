/*
 * Configures B-scan data: the position correction level, context source, index position and GPU
 * destination, with a flag that tells whether the configuration is applied.
 */
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.DataComponent;
using System;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    interface IBScanDataConfigurator
    {
        Boolean IsConfigurationApplied { get; }

        void SetPositionCorrectionLevel(BusinessCore.UltrasoundPositionCorrectionLevel correctionLevel);

        void SetContextSource(UInt32 contextId);

        void SetIndexPosition(Int64 indexPosition);

        void SetGpuDestination(IGpuDestination gpu);
    }
}
