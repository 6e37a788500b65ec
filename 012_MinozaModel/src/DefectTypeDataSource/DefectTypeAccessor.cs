/*
 * Loads defect definitions from an embedded XML resource into a dictionary keyed by Key. It then
 * answers lookups by pairing each definition with its localized text from a ResourceManager. A key
 * counts as present only when it is in the XML and also has a resource string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Serialization;

namespace Minoza.Model.DefectTypeDataSource
{
	internal class DefectTypeAccessor : IDefectTypeSource
	{
		private const string DefectTypeFilePath = "Minoza.Model.DefectTypeDataSource.DefectTypes.xml";

		private readonly Dictionary<string, Defect> _defectTypes;

		private readonly ResourceManager _resources;

		internal DefectTypeAccessor(ResourceManager resources)
		{
			if (resources == null)
			{
				throw new ArgumentNullException("resources");
			}
			_defectTypes = new Dictionary<string, Defect>();
			_resources = resources;
			// Loading happens during construction, so a missing resource or malformed XML surfaces
			// as an exception from the constructor.
			AssignDefectTypeFromEmbeddedResource("Minoza.Model.DefectTypeDataSource.DefectTypes.xml");
		}

		public Boolean Contains(string key)
		{
			return _defectTypes.ContainsKey(key) && _resources.GetString(key, CultureInfo.CurrentCulture) != null;
		}

		public IEnumerable<string> GetKeys()
		{
			return _defectTypes.Keys;
		}

		public bool TryGet(string key, out Tuple<Defect, string> item, out string error)
		{
			item = null;
			error = null;
			Defect value;
			// The two error strings tell whether a key was absent from the resource table or from
			// the XML file.
			if (_defectTypes.TryGetValue(key, out value))
			{
				string @string = _resources.GetString(key, CultureInfo.CurrentUICulture);
				if (!String.IsNullOrEmpty(@string))
				{
					item = new Tuple<Defect, string>(value, @string);
					return true;
				}
				error = "Key not found in resources";
				return false;
			}
			error = "Key not found in file";
			return false;
		}

		private void AssignDefectTypeFromEmbeddedResource(string filePath)
		{
			Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filePath);
			if (manifestResourceStream == null)
			{
				throw new ArgumentException("The resource filePath does not exists.");
			}
			// The dictionary is still empty here, so this yields the Defect[] type that the XML
			// root is read as.
			XmlSerializer xmlSerializer = new XmlSerializer(_defectTypes.Values.ToArray().GetType());
			using (StreamReader textReader = new StreamReader(manifestResourceStream))
			{
				Defect[] array = (Defect[])xmlSerializer.Deserialize(textReader);
				foreach (Defect defect in array)
				{
					// Add throws on a repeated Key, so a duplicate entry in the XML aborts
					// construction.
					_defectTypes.Add(defect.Key, defect);
				}
			}
		}
	}
}
