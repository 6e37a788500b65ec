/*
 * Creates an ISingleRayTracer for a given probe assembly identifier.
 */
namespace Minoza.BusinessCore.Mechanical
{
    public interface ISingleRayTracerFactory
    {
        ISingleRayTracer CreateSingleRayTracerFromPulserConnectorId(Model.UltrasoundTechnology.ProbeAssemblyIdentifier probeAssemblyIdentifier);
    }
}
