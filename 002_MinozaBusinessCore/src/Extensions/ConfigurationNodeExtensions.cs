/*
 * Links configuration nodes into chains and wraps a data destination as an output node. Chain adds
 * the given node to the source node and returns the added node, not the source, so
 * a.Chain(b).Chain(c) adds b under a and c under b.
 */
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;

namespace Minoza.BusinessCore.Extensions
{
    internal static class ConfigurationNodeExtensions
    {
        public static ConfigurationNode Chain(this ConfigurationNode sourceConfigurationNode, ConfigurationNode configurationNodeToChain)
        {
            sourceConfigurationNode.Add(configurationNodeToChain);
            return configurationNodeToChain;
        }

        /// <summary>
        /// Wraps the configuration in a new node before chaining, so each call creates a separate
        /// node.
        /// </summary>
        public static ConfigurationNode Chain(this ConfigurationNode sourceConfigurationNode, IConfiguration configurationToChain)
        {
            var configurationNodeToChain = new ConfigurationNode(configurationToChain);
            return Chain(sourceConfigurationNode, configurationNodeToChain);
        }

        public static ConfigurationNode CreateOutputNode(this IDataDestination dataDestination)
        {
            return new ConfigurationNode(new OutputConfiguration(dataDestination));
        }
    }
}
