/*
 * Returns a probe assembly's probe type, which may be null, and a boolean axial check.
 */
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    internal interface IConfigurationGetter
    {
        ProbeType? GetProbeType(ProbeAssemblyIdentifier identifier);

        bool IsAxial();
    }
}
