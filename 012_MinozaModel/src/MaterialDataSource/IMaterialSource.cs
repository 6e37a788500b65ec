/*
 * Keyed material lookup that lists keys, tests a key, or tries to fetch a material with an error
 * message.
 */
using System.Collections.Generic;

using Minoza.BusinessCore.Specimen;

namespace Minoza.Model.MaterialDataSource
{
    public interface IMaterialSource
    {
        IEnumerable<string> GetKeys();
        bool Contains (string key);
        bool TryGet (string key, out System.Tuple<Material, string> item, out string error);
    }
}
