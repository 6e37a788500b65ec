using System.Collections.Generic;
using System.Collections.Specialized;

namespace Minoza.Model.Probe
{
    /// <summary>
    /// Keyed store of probe and wedge definitions; raises collection changed on edits.
    /// </summary>
    public interface IProbeCollection : INotifyCollectionChanged
    {
        IProbeData this[ProbeKey key] { get; set; }
        IReadOnlyCollection<ProbeKey> Keys { get; }
        IReadOnlyCollection<string> Series { get; }
        int Count { get; }
        /// <summary>
        /// Check CanImport, CanExport, CanUpdate and IsReadOnly before the matching operations.
        /// </summary>
        bool CanImport { get; }
        bool CanExport { get; }
        bool CanUpdate { get; }
        bool IsReadOnly { get; }

        bool TryGetValue(ProbeKey probeKey, out IProbeData probeData);
        /// <summary>
        /// A null filter argument applies no filter on that criterion.
        /// </summary>
        IReadOnlyCollection<string> GetSeries(ProbeKeyType? probeType, ProbeConfigurationType? probeConfigurationType);
        IReadOnlyCollection<ProbeKey> GetKeys(string serie);

        bool ContainsKey(ProbeKey key);
        bool ContainsValue(IProbeData value);

        void Add(IProbeData probeData);

        bool Remove(ProbeKey probeKey);

        /// <summary>
        /// Generated name for probes.
        /// </summary>
        /// <param name="probeKeyType">Probe or wedge</param>
        /// <param name="serie">Transducer serie</param>
        /// <param name="model">Transducer model</param>
        /// <param name="integratedWedgeSerie">Wedge serie</param>
        /// <param name="integratedWedgeModel">Wedge model</param>
        /// <returns>Auto generated name</returns>
        ProbeKey GenerateUniqueKey(ProbeKeyType probeKeyType, string serie, string model, string integratedWedgeSerie, string integratedWedgeModel, ProbeConfigurationType probeConfigurationType);
        /// <summary>
        /// Import probe or wedges from a sequence of IProbeData.
        /// </summary>
        void Import(IEnumerable<IProbeData> newProbes);

        /// <summary>
        /// Update probe or wedges from a sequence of IProbeData.
        /// </summary>
        void Update(IEnumerable<IProbeData> newProbes);

        /// <summary>
        /// Get a list of probe for export
        /// </summary>
        IEnumerable<IProbeData> Export(IEnumerable<ProbeKey> probeKeys);

        /// <summary>
        /// Reloads contents from the backing store.
        /// </summary>
        void Refresh();
    }
}
