/*
 * Adds an extension method that returns the Value of the first WaveTypeVelocities entry, or null
 * for a null velocity.
 */
using System.Linq;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Tool
{
    public static class VelocityAccess
    {
        public static IWaveTypeVelocity GetCurrentWaveTypeVelocity(this IVelocity velocity)
        {
            return velocity?.WaveTypeVelocities.First().Value;
        }
    }
}
