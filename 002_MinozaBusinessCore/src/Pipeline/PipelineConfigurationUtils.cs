/*
 * Finds the one configuration of type T across configuration trees, if there is one. It returns
 * true with that configuration, or false with null when none is found. It throws
 * InvalidOperationException when more than one is found.
 */
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Pipeline
{
    internal static class PipelineConfigurationUtils
    {
        public static bool TryGetSingleConfigurationByType<T>(IEnumerable<ConfigurationTree> trees, out T configuration) where T : class, IConfiguration
        {
            var configurationList = DataComponentPipelineConfigurationSearcher.FindAllConfigurationOfType<T>(trees);
            EnsureEmptyOrSingle(configurationList);
            // A single null entry, from a node whose configuration is not a T, also gives false.
            configuration = configurationList.FirstOrDefault();
            return configuration != null;
        }

        private static void EnsureEmptyOrSingle<T>(IReadOnlyCollection<T> items)
        {
            int count = items.Count;
            if (count < 0 || count > 1) 
            {
                throw new System.InvalidOperationException("Should get no or only one item." );             
            }
        }
    }
}
