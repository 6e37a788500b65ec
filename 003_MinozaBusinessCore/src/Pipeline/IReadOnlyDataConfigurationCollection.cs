/*
 * Enumerable, read-only view of data configurations keyed by frequency that raises
 * collection-change notifications. TryGet follows the Try pattern and returns whether the key was
 * found.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Minoza.BusinessCore.Pipeline
{
    public interface IReadOnlyDataConfigurationCollection: INotifyCollectionChanged, IEnumerable<DataConfiguration>
    {
        int Count { get; }
        DataConfiguration this[uint keyFreqeuncy] { get; }
        bool TryGet(uint keyFreqeuncy, out DataConfiguration dataConfiguration);
    }
}
