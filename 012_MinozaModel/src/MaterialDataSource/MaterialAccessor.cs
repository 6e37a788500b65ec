using Minoza.BusinessCore.Specimen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Serialization;

namespace Minoza.Model.MaterialDataSource
{
    internal class MaterialAccessor : IMaterialSource
    {
        private readonly Dictionary<string, Material> _materials;
        private readonly ResourceManager _resources; // instance that gives access to the resources (Strings, images, ...)
        private const string MaterialsFilePath = "Minoza.Model.MaterialDataSource.Materials.xml";

        #region Constructor

        internal MaterialAccessor(ResourceManager resources)
        {
            if(resources == null)
            {
                throw new ArgumentNullException($"{nameof(resources)}");
            }

            _materials = new Dictionary<string, Material>();
            _resources = resources;
            // Materials load eagerly in the constructor, so a missing or malformed embedded file
            // fails construction instead of a later lookup.
            AssignMaterialsFromEmbeddedResource(MaterialsFilePath);
        }
        #endregion

        #region Interface method

        /// <summary>
        /// Verifies if there is a match for a material parameter and a name in the resources and in the material obtained from the file.
        /// </summary>
        /// <param name="key">The name of the Material</param>
        /// <returns></returns>
        public bool Contains(string key)
        {
            // A key counts only if it is both in the file and has a resource string; this check
            // uses CurrentCulture while TryGet uses CurrentUICulture, so the two can disagree when
            // those cultures differ.
            return _materials.ContainsKey(key) && _resources.GetString(key, System.Globalization.CultureInfo.CurrentCulture) != null;
        }

        /// <summary>
        /// Return all the keys of the materials got through the Embedded File.
        /// </summary>
        /// <returns>The keys of the materials</returns>
        public IEnumerable<string> GetKeys()
        {
            return _materials.Keys;
        }

        /// <summary>
        /// Return a specific item based on the key. Returns both the Material and the Localized Name.
        /// </summary>
        /// <param name="key">Name of the Material</param>
        /// <param name="item">Material related to the key</param>
        /// <param name="error">Possible error in the item. If such occur is defaulted to null</param>
        /// <returns>The item If the material exists as resource and as the file object</returns>
        public bool TryGet(string key, out Tuple<Material, string> item, out string error)
        {
            error = null;
            item = null;
            if (_materials.TryGetValue(key, out var material))
            {
                // If the operation succeeds, the value parameter contains the string value of the specified resource
                // The GetString Depends on the CurrentUICulture of the thread running. So this getstring works with the right "language"
                string value = _resources.GetString(material.Key, System.Globalization.CultureInfo.CurrentUICulture); 
                // An empty localized string is treated as missing, so TryGet fails even though the
                // material exists in the file.
                if (!string.IsNullOrEmpty(value))
                {
                    item = new Tuple<Material, string>(material, value);
                    return true;
                }
                // The error tells apart a key missing from resources from one missing from the
                // file.
                error = "Key not found in resources";
                return false;
            }
            error = "Key not found in file";
            return false;
        }
        #endregion

        #region Methods


        /// <summary>
        /// Receives a file path, validates being in the specified path and reads the materials from the stream.
        /// The keys of the materials are the same names as in the resource file (Materials.resx).
        /// </summary>
        /// <param name="filePath">The file path where the materials are stored in a xml format.</param>
        private void AssignMaterialsFromEmbeddedResource(string filePath)
        {
            Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filePath);

            if (resourceStream is null)

                throw new ArgumentException("The resource filePath does not exists.");

            // The serializer type is Material[], taken from the still empty dictionary; the XML
            // root must therefore be an array of Material.
            XmlSerializer xsz = new XmlSerializer(_materials.Values.ToArray().GetType());

            using (StreamReader reader = new StreamReader(resourceStream))
            {
                Material[] materialSource = (Material[])xsz.Deserialize(reader);

                foreach (var material in materialSource)
                {
                    // Add throws on a duplicate key, so each material key must appear only once in
                    // the file.
                    _materials.Add(material.Key, material);
                }
            }
        }
        #endregion
    }
}
