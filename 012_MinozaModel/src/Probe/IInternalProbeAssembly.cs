/*
 * Internal view of a probe assembly. It exposes the pulser and receiver as internal probes,
 * mechanical settings, business assembly parameters and a phased-array business assembly.
 * LegCountChanged signals leg-count changes, and the TOFD attachment flag can be both read and
 * written.
 */
using BaseUtil.Net;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using System;

namespace Minoza.Model.Probe
{
    internal interface IInternalProbeAssembly : IProbeAssembly
    {
        event Action LegCountChanged;
        
        IInternalProbe InternalPulser { get; }

        IInternalProbe InternalReceiver { get; }

        IInternalMechanicalSettings InternalMechanicalSettings { get; }
        
        bool IsTofdGroupAttachedToProbeAssembly { set; get; }
        
        IProbeAssemblyParameters InternalBusinessProbeAssemblyParameters { get; }

        IPhasedArrayProbeAssembly BusinessPhasedArrayProbeAssembly { get; }
        
        void RefreshForStandard();

        void UpdateBusinessGeometry(ISpecimen specimen);
    }
}
