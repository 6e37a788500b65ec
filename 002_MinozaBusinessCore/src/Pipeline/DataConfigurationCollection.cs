/*
 * Holds data configurations keyed by their cycle frequency in hertz, at most one per frequency,
 * and forwards the change notifications of the underlying observable dictionary. Add rejects a
 * frequency that is already present, while Swap writes through the indexer. Enumeration yields the
 * configurations themselves, not the frequencies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;

namespace Minoza.BusinessCore.Pipeline
{
    public class DataConfigurationCollection : IDataConfigurationCollection
    {
        /// <summary>
        /// The key is always the configuration's CycleFrequencyInHertz, because both Add and Swap
        /// derive it from the value.
        /// </summary>
        private readonly ObservableDictionary<UInt32, DataConfiguration> _configurationDictionary;

        public Int32 Count
        {
            get { return this._configurationDictionary.Count; }
        }

        public DataConfiguration this[UInt32 keyFrequency]
        {
            get { return this._configurationDictionary[keyFrequency]; }
        }

        public DataConfigurationCollection()
        {
            this._configurationDictionary = new ObservableDictionary<UInt32, DataConfiguration>();
        }

        public void Add(DataConfiguration dataConfiguration)
        {
            if (this._configurationDictionary.ContainsKey(dataConfiguration.CycleFrequencyInHertz))
            {
                // For example, adding a second 100 Hz configuration throws here; Swap is the path
                // for replacing the first.
                throw new InvalidOperationException(string.Format("Frequency {0} already exist. Use {1} to replace.", dataConfiguration.CycleFrequencyInHertz, "Swap"));
            }
            this._configurationDictionary.Add(dataConfiguration.CycleFrequencyInHertz, dataConfiguration);
        }

        public void Clear()
        {
            this._configurationDictionary.Clear();
        }

        public void Remove(uint keyFrequency)
        {
            this._configurationDictionary.Remove(keyFrequency);
        }

        public void Swap(DataConfiguration dataConfiguration)
        {
            this._configurationDictionary[dataConfiguration.CycleFrequencyInHertz] = dataConfiguration;
        }

        /// <summary>
        /// Use TryGet instead of the indexer when the frequency may be absent.
        /// </summary>
        public Boolean TryGet(UInt32 keyFrequency, out DataConfiguration dataConfiguration)
        {
            return this._configurationDictionary.TryGetValue(keyFrequency, out dataConfiguration);
        }

        public IEnumerator<DataConfiguration> GetEnumerator()
        {
            return this._configurationDictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this._configurationDictionary.Values.GetEnumerator();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            // Handlers are attached to the dictionary itself, so subscribers see exactly the
            // events the dictionary raises.
            add { this._configurationDictionary.CollectionChanged += value; }
            remove { this._configurationDictionary.CollectionChanged -= value; }
        }
    }
}
