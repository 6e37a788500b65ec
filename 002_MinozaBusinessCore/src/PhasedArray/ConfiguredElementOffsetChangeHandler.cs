/*
 * Callback that names the probe assembly whose configured element offset changed.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.PhasedArray
{
    public delegate void ConfiguredElementOffsetChangeHandler(ProbeAssemblyIdentifier probeAssemblyIdentifier);
}
