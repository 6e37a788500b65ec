/*
 * Passes a probe assembly's changed skew angle straight to the static CoordinateSystemConverter,
 * keyed by the assembly identifier; the updater itself keeps no state.
 */
using Minoza.BusinessCore.Volumetry;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using CoordinateSystemConverter = Minoza.BusinessCore.Utils.CoordinateSystemConverter;

namespace Minoza.Model
{
    public class CoordinateSystemUpdater
    {
        public void OnProbeSkewChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier, ProbeSkewAngle probeSkewAngle)
        {
            CoordinateSystemConverter.SetProbeSkewAngle(probeAssemblyIdentifier, probeSkewAngle);
        }
    }
}
