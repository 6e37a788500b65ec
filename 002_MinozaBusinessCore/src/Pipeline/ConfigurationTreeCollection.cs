/*
 * Groups configuration trees under keys of type T and turns them into a pipeline composite. Trees
 * are added, appended or swapped per key into lists created on demand. CreatePipelineComposite
 * takes the single tree stored under one key as the master, then renames and collects every other
 * key's trees as slaves. It has the data component build the pipelines and wraps them in a
 * composite. Enumerating the collection yields all stored trees, key by key.
 */
namespace Minoza.BusinessCore.Pipeline
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using DataComponent;

    internal class ConfigurationTreeCollection<T> : IEnumerable<ConfigurationTree>
    {
        /// <summary>
        /// Each key maps to its own list. Clear removes the key entirely, so a key is present only
        /// after Add, AddRange or Swap.
        /// </summary>
        private readonly Dictionary<T, List<ConfigurationTree>> _configurationTreeDictionary;

        public IEnumerable<ConfigurationTree> this[T key]
        {
            // Returns the stored list itself, so later changes to that key show through it. Throws
            // KeyNotFoundException for an absent or cleared key.
            get { return this._configurationTreeDictionary[key]; }
        }

        public ConfigurationTreeCollection()
        {
            this._configurationTreeDictionary = new Dictionary<T, List<ConfigurationTree>>();
        }

        public void Add(T key, ConfigurationTree configurationTree)
        {
            List<ConfigurationTree> configurationTrees = this.GetOrCreate(key);
            configurationTrees.Add(configurationTree);
        }

        public void Swap(T key, ConfigurationTree configurationTree)
        {
            // The key is emptied and removed first, so afterwards it holds just the given tree.
            this.Clear(key);
            this.Add(key, configurationTree);
        }

        public void AddRange(T key, IEnumerable<ConfigurationTree> configurationTreesToAdd)
        {
            List<ConfigurationTree> configurationTrees = this.GetOrCreate(key);
            configurationTrees.AddRange(configurationTreesToAdd);
        }

        public void Swap(T key, IEnumerable<ConfigurationTree> configurationTreesToAdd)
        {
            this.Clear(key);
            this.AddRange(key, configurationTreesToAdd);
        }

        public void Clear(T key)
        {
            List<ConfigurationTree> configurationTrees;
            if (!this._configurationTreeDictionary.TryGetValue(key, out configurationTrees))
            {
                return;
            }

            // The list is emptied before removal, so an enumerable obtained earlier through the
            // indexer also becomes empty.
            configurationTrees.Clear();
            this._configurationTreeDictionary.Remove(key);
        }

        public void ClearAll()
        {
            this._configurationTreeDictionary.Clear();
        }

        public PipelineComposite CreatePipelineComposite(T keyToUseAsMasterTree, IDataComponent dataComponent, Func<T, string> namingCallback, Factory.CreationMode mode)
        {
            List<ConfigurationTree> masterTreesConfigurationTrees;
            if (!this._configurationTreeDictionary.TryGetValue(keyToUseAsMasterTree, out masterTreesConfigurationTrees))
            {
                throw new KeyNotFoundException();
            }

            // A master key holding zero or several trees is rejected. An empty list can exist when
            // AddRange was given no trees.
            if (masterTreesConfigurationTrees.Count != 1)
                throw new InvalidOperationException("There can only be one master tree");

            int pipelineCompositeId = PipelineCompositeIdGenerator.GetNextId();

            ConfigurationTree masterPipelineConfigurationTree = masterTreesConfigurationTrees[0];
            var slavePipelineConfigurationTrees = new List<ConfigurationTree>();

            foreach(var pair in this._configurationTreeDictionary)
            {
                // The master key is skipped by Equals; every other key contributes its trees as
                // slaves.
                if(pair.Key.Equals(keyToUseAsMasterTree))
                {
                    continue;
                }

                var configurationTreeList = this._configurationTreeDictionary[pair.Key];
                int slaveTreeCount = 0;
                foreach (var configurationTree in configurationTreeList)
                {
                    // Numbering restarts at 0 for each key. A callback returning "Gate" for a key
                    // with two trees names them "Gate 0" and "Gate 1".
                    // ConfigurationTreeXmlSerializer builds its file names from DebugName.
                    configurationTree.DebugName = string.Format("{0} {1}", namingCallback(pair.Key), slaveTreeCount++);
                    slavePipelineConfigurationTrees.Add(configurationTree);
                }
            }

            var mainPipelineCreated = dataComponent.CreatePipeline(
                                                masterPipelineConfigurationTree,
                                                slavePipelineConfigurationTrees,
                                                pipelineCompositeId);
            var composite = new PipelineComposite(mainPipelineCreated, mode);
            // Besides the main pipeline, the composite receives every pipeline in
            // dataComponent.Pipelines except the main one.
            composite.AddRange(dataComponent.Pipelines.Where(p => p != mainPipelineCreated));
            return composite;
        }

        public IEnumerator<ConfigurationTree> GetEnumerator()
        {
            return this.CreateMergedEnumerable().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.CreateMergedEnumerable().GetEnumerator();
        }

        private IEnumerable<ConfigurationTree> CreateMergedEnumerable()
        {
            foreach (var pair in this._configurationTreeDictionary)
            {
                var pipelineConfigurationTrees = pair.Value;
                // Empty lists, left by AddRange with no trees, yield nothing.
                if (pipelineConfigurationTrees.Count > 0)
                {
                    foreach (var configurationTree in pipelineConfigurationTrees)
                    {
                        yield return configurationTree;
                    }
                }
            }
        }

        private List<ConfigurationTree> GetOrCreate(T key)
        {
            List<ConfigurationTree> configurationTrees;
            if (!this._configurationTreeDictionary.TryGetValue(key, out configurationTrees))
            {
                configurationTrees = new List<ConfigurationTree>();
                this._configurationTreeDictionary.Add(key, configurationTrees);
            }
            
            return configurationTrees;
        }
    }
}
