using BaseUtil.Net;
using Minoza.Model.Probe;

namespace Minoza.Model.Tool
{
    /// <summary>
    /// a converter class that converts a <see cref="IProbeAssembly"/> object to a <see cref="IProbeSolids"/> object.
    /// </summary>
    internal class ProbeAssemblyToProbeSolidsConverter : IConverter<IProbeAssembly, IProbeSolids>
    {
        public IProbeSolids Convert(IProbeAssembly value)
        {
            // The pulser geometry is always passed, while a missing receiver value yields a null
            // receiver geometry.
            return new ProbeSolids(value.Pulser.Geometry, value.Receiver.Value?.Geometry);
        }

        /// <summary>
        /// Only the forward direction is supported; calling this always throws.
        /// </summary>
        public IProbeAssembly ConvertBack(IProbeSolids value)
        {
            throw new System.NotImplementedException();
        }
    }
}
