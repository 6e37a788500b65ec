/*
 * Writable collection of DataConfiguration entries, keyed by an unsigned frequency value.
 */
namespace Minoza.BusinessCore.Pipeline
{
    public interface IDataConfigurationCollection: IReadOnlyDataConfigurationCollection
    {
        void Add(DataConfiguration dataConfiguration);
        /// <summary>
        /// Removal goes by the frequency key, not by the configuration object.
        /// </summary>
        void Remove(uint keyFrequency);
        void Swap(DataConfiguration dataConfiguration);
        void Clear();
    }
}
