/*
 * Computes the first LineSegment for a conventional pulser from its positioning and the specimen,
 * and also receives a setup-changed event raiser.
 */
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore.Mechanical
{
    public interface ILineSegmentsFactory
    {
        LineSegment GetFirstSegment(IProbePositioning probePositioning,
                                    IConventionalProbe pulser,
                                    ISpecimen specimen,
                                    ISetupChangedEventRaiser setupChangedEventRaiser);
    }
}
