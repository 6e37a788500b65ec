/*
 * Serializable key and display-name pair that DefectTypeAccessor reads from XML.
 */
using System;

namespace Minoza.Model.DefectTypeDataSource
{
	[Serializable]
	public struct Defect
	{
		public string Key;

		public string Name;

		public Defect(string key, string name)
		{
			Key = key;
			Name = name;
		}
	}
}
