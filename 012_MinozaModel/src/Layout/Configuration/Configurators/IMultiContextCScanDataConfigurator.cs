/*
 * Configures a multi-context C-scan by data source index: each index gets its group through
 * SetDataSource. Separate setters attach an amplitude gate, a position gate or a thickness source
 * to an index. It also takes a GPU destination, with a settable flag for direct-to-GPU use.
 */
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.DataComponent;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Data;
using System;
using GateId = Minoza.Model.UltrasoundTechnology.Gate.GateID;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    interface IMultiContextCScanDataConfigurator
    {
        Boolean IsConfigurationApplied { get; }

        void SetAmplitudeGateSource(Int32 dataSourceIndex, GateId gateId);

        /// <summary>
        /// A position gate carries its event and correction type plus thickness bounds in
        /// millimeters, the same bounds that SetThicknessSource takes.
        /// </summary>
        void SetPositionGateSource(Int32 dataSourceIndex, GateId gateId, GateEventType eventType,
            UltrasoundCorrectionType correctionType,
            Double minimumThicknessInMillimeters,
            Double maximumThicknessInMillimeters);

        void SetThicknessSource(Int32 dataSourceIndex, IThicknessSource thicknessSource,
            Double minimumThicknessInMillimeters,
            Double maximumThicknessInMillimeters);

        void SetDataSource(IInternalGroup group, Int32 dataSourceIndex);
        void SetGpuDestination(IGpuDestination gpu);

        Boolean UseDirectToGpu { get; set; }
    }
}
