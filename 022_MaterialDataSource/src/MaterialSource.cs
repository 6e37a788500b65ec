/*
 * Public entry point that loads the material list from Materials.xml in the running directory, or
 * from its embedded copy, and forwards every interface call unchanged to that loader. Display
 * names come from the generated Materials resource manager.
 */
namespace MaterialDataSource
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Minoza.BusinessCore.Specimen;
    using Minoza.Foundation;

    /// <summary>
    /// Source of material data.
    /// </summary>
    public class MaterialSource : IMaterialSource
    {
        private readonly IMaterialSource _source;

        /// <summary>
        /// Construct a new data source.
        /// </summary>
        public MaterialSource()
        {
            string filePath = Path.Combine(DirectoryHelper.GetRunningDirectory(), "Materials.xml");
            // Loading runs here, so construction throws if neither the file nor the embedded
            // resource exists.
            _source = new MaterialAccessor(filePath, Materials.ResourceManager);
        }

        /// <inheritdoc />
        public bool Contains(string key)
        {
            return _source.Contains(key);
        }

        /// <inheritdoc />
        public IEnumerable<string> GetKeys()
        {
            return _source.GetKeys();
        }

        /// <inheritdoc />
        public bool TryGet(string key, out Tuple<Material, string> item, out string error)
        {
            return _source.TryGet(key, out item, out error);
        }
    }
}
