/*
 * Decides whether two source configurations match. The other configuration must be non-null, the
 * context group indexes must be equal, and the contexts must pass the context-level compatibility
 * check.
 */
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Pipeline;

namespace Minoza.BusinessCore.Extensions
{
    internal static class SourceConfigurationExtensions
    {
        public static bool IsCompatible(this SourceConfiguration sourceConfiguration, SourceConfiguration otherSourceConfiguration)
        {
            if (otherSourceConfiguration == null)
            {
                return false;
            }
            return sourceConfiguration.ContextGroupIndex.Equals(otherSourceConfiguration.ContextGroupIndex) &&
                   sourceConfiguration.Context.IsCompatible(otherSourceConfiguration.Context);
        }
    }
}
