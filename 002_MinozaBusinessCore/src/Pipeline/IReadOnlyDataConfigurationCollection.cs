/*
 * A read-only, enumerable collection of DataConfiguration entries keyed by uint that raises
 * collection-changed notifications.
 */
namespace Minoza.BusinessCore.Pipeline
{
    using System.Collections.Generic;
    using System.Collections.Specialized;

    public interface IReadOnlyDataConfigurationCollection : IEnumerable<DataConfiguration>, INotifyCollectionChanged
    {
        int Count { get; }
        DataConfiguration this[uint keyFreqeuncy] { get; }

        /// <summary>
        /// TryGet reports through its bool result whether an entry exists for the key.
        /// </summary>
        bool TryGet(uint keyFreqeuncy, out DataConfiguration dataConfiguration);
    }
}
