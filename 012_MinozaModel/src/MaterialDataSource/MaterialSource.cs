/*
 * A public wrapper that builds a MaterialAccessor over the Materials resource manager and forwards
 * Contains, GetKeys and TryGet to it unchanged.
 */
using Minoza.BusinessCore.Specimen;
using System;
using System.Collections.Generic;

namespace Minoza.Model.MaterialDataSource
{
    public class MaterialSource : IMaterialSource
    {
        private readonly IMaterialSource _source;
        public MaterialSource()
        {
            // Constructing the accessor loads the embedded material list immediately.
            _source = new MaterialAccessor(Materials.ResourceManager);
        }

        public bool Contains(string key)
        {
            return _source.Contains(key);
        }

        public IEnumerable<string> GetKeys()
        {
            return _source.GetKeys();
        }

        public bool TryGet(string key, out Tuple<Material, string> item, out string error)
        {
            return _source.TryGet(key, out item, out error);
        }
    }
}
