/*
 * Tracks which IDevice is current, lets callers pick one for a group or a probe assembly, and
 * announces changes through an event.
 */
using System;

namespace Minoza.Model
{
    using Minoza.Model.Probe;
    using Minoza.Model.UltrasoundTechnology;

    public interface IDeviceSelector
    {
        event Action CurrentDeviceChanged;

        IDevice CurrentDevice { get; }

        void SelectDeviceForGroup(IGroup group);

        void SelectDeviceForProbeAssembly(IProbeAssembly probeAssembly);
    }
}
