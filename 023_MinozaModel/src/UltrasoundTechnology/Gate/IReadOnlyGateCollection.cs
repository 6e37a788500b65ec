using System.Collections.Generic;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    /// <summary>
    /// Read access to a group of gates, by key.
    /// </summary>
    public interface IReadOnlyGateCollection<TKey> : IReadOnlyDictionary<TKey, IGate>
    {
    }
}
