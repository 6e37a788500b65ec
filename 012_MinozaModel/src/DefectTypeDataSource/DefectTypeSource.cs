/*
 * Public entry point that builds a DefectTypeAccessor over the generated DefectTypes resources and
 * forwards every call to it; each new instance reloads the XML.
 */
using System;
using System.Collections.Generic;
using System.Resources;

namespace Minoza.Model.DefectTypeDataSource
{
	public class DefectTypeSource : IDefectTypeSource
	{
		private readonly IDefectTypeSource _source;

		public DefectTypeSource()
		{
			_source = new DefectTypeAccessor(DefectTypes.ResourceManager);
		}

		public Boolean Contains(string key)
		{
			return _source.Contains(key);
		}

		public IEnumerable<string> GetKeys()
		{
			return _source.GetKeys();
		}

		public Boolean TryGet(string key, out Tuple<Defect, string> item, out string error)
		{
			return _source.TryGet(key, out item, out error);
		}
	}
}
