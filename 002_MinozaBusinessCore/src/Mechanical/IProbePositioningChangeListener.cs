/*
 * Internal listener that is given the probe key it follows, which may be null, and is notified of
 * positioning changes together with the specimen.
 */
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Mechanical
{
    internal interface IProbePositioningChangeListener
    {
        void SetProbeKey(ProbeUniqueKey? key);

        void OnProbePositioningChanged(ISpecimen specimen, ProbeUniqueKey probeKey, IProbePositioning probePositioning);
    }
}
