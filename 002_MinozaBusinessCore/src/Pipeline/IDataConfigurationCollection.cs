/*
 * Mutable data configuration collection that raises collection-change notifications. Remove works
 * by key frequency rather than by object.
 */
using System.Collections.Specialized;

namespace Minoza.BusinessCore.Pipeline
{
    public interface IDataConfigurationCollection : IReadOnlyDataConfigurationCollection, INotifyCollectionChanged
    {
        void Add(DataConfiguration dataConfiguration);
        void Remove(uint keyFrequency);
        void Swap(DataConfiguration dataConfiguration);
        void Clear();
    }
}
