/*
 * Loads Material records from an XML file, or from an embedded resource with the same file name
 * when the file is absent, into a dictionary keyed by Material.Key, and pairs each with a display
 * string from a ResourceManager. All loading happens in the constructor, so afterwards the lookup
 * methods only read the dictionary and the resources. A material is usable only when both its XML
 * entry and a resource string exist.
 */
namespace MaterialDataSource;

using Minoza.BusinessCore.Specimen;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Serialization;

internal class MaterialAccessor : IMaterialSource
{
    private readonly Dictionary<string, Material> _materials;
    private readonly ResourceManager _resources;

    internal MaterialAccessor(string filePath, ResourceManager resources)
    {
        if (resources == null) throw new ArgumentNullException(nameof(resources));

        _materials = [];
        _resources = resources;

        if (!File.Exists(filePath))
        {
            // If the material xml file does not exist load the materials from the embedded resource
            this.AssignMaterialsFromEmbeddedResource(filePath);
        }
        else
        {
            // The type comes from an empty Material array, so the XML root must be an array of
            // Material, and a repeated Key makes the Add below throw.
            XmlSerializer serializer = new(_materials.Values.ToArray().GetType());

            using FileStream stream = new(filePath, FileMode.Open, FileAccess.Read);
            var materials = (Material[])serializer.Deserialize(stream);
            foreach (Material material in materials)
                _materials.Add(material.Key, material);
        }
    }

    public bool Contains(string key)
    {
        // Reads the resource under CurrentCulture, while TryGet uses CurrentUICulture, so the two
        // can disagree when those cultures differ.
        return _materials.ContainsKey(key) && _resources.GetString(key, CultureInfo.CurrentCulture) != null;
    }

    public IEnumerable<string> GetKeys()
    {
        // Lists every loaded key, including keys that have no resource string.
        return _materials.Keys;
    }

    public bool TryGet(string key, out Tuple<Material, string> item, out string error)
    {
        error = null;
        item = null;

        if (_materials.TryGetValue(key, out Material material))
        {
            // key refers to a specific type
            string display = _resources.GetString(material.Key, CultureInfo.CurrentUICulture);
            // An empty display string fails the same way as a missing one.
            if (!string.IsNullOrEmpty(display)) 
            {
                item = new Tuple<Material, string>(material, display);
                return true;
            }

            error = "Key not found in resources";
            return false;
        }

        error = "Key not found in file";
        return false;
    }

    private void AssignMaterialsFromEmbeddedResource(string filePath)
    {
        Assembly assembly = Assembly.GetExecutingAssembly();

        // For a path ending in Materials.xml, this gives the assembly name followed by
        // .Materials.xml.
        string materialResourceName = $"{assembly.GetName().Name}.{Path.GetFileName(filePath)}";
        Stream materialStream = assembly.GetManifestResourceStream(materialResourceName);

        if (materialStream == null)
        {
            throw new ArgumentException($"The resource {materialResourceName} does not exists.");
        }

        XmlSerializer serializer = new XmlSerializer(_materials.Values.ToArray().GetType());

        // Deserializes the materials from the embedded resource into the materials dictionary
        using StreamReader reader = new StreamReader(materialStream);
        var materialsArray = (Material[])serializer.Deserialize(reader);

        foreach (Material material in materialsArray)
            _materials.Add(material.Key, material);
    }
}
