/*
 * Configures total focusing method scan data: the gate event type, context id, GPU destination and
 * index zone; the End and Top interfaces derive from it.
 */
using Minoza.DataComponent;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.BusinessCore.Pipeline;
using System;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    interface ITotalFocusingMethodScanDataConfigurator : IConfigurator
    {
        void SetGateEventType(GateEventType gateEventType);
        void SetContextId(UInt32 contextId);
        void SetGpuDestination(IGpuDestination gpu);
        void SetIndexZone(IndexDepthZoneParameters indexZoneParameters);
    }
}
