/*
 * Collects every configuration of type T found in one or several configuration trees. The
 * multi-tree overload calls the single-tree overload for each tree and concatenates the results in
 * tree order. Each node found by FindAll<T> contributes its Configuration, cast with as.
 */
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Pipeline
{
    internal static class DataComponentPipelineConfigurationSearcher
    {
        public static IReadOnlyList<T> FindAllConfigurationOfType<T>(IEnumerable<ConfigurationTree> trees) where T : class, IConfiguration
        {
            var result = new List<T>();
            foreach (var tree in trees)
            {
                var configurations = FindAllConfigurationOfType<T>(tree);
                result.AddRange(configurations);
            }
            return result;
        }

        public static List<T> FindAllConfigurationOfType<T>(ConfigurationTree tree) where T : class, IConfiguration
        {
            return ToConfigurationList<T>(tree.FindAll<T>());
        }
        
        private static List<T> ToConfigurationList<T>(IEnumerable<ConfigurationNode> nodes) where T : class, IConfiguration
        {
            var nodesConfiguration = new List<T>();
            foreach (var node in nodes)
            {
                nodesConfiguration.Add(GetConfiguration<T>(node));
            }
            return nodesConfiguration;
        }

        private static T GetConfiguration<T>(ConfigurationNode node) where T : class, IConfiguration
        {
            // as yields null instead of throwing when the configuration is not a T, so such a node
            // adds a null entry.
            return node.Configuration as T;
        }
    }
}
