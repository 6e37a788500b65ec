/*
 * Keyed defect lookup; TryGet returns a Defect-and-string pair or an error text.
 */
using System;
using System.Collections.Generic;

namespace Minoza.Model.DefectTypeDataSource
{
    public interface IDefectTypeSource
    {
        IEnumerable<string> GetKeys();

        bool Contains(string key);

        bool TryGet(string key, out Tuple<Defect, string> item, out string error);
    }
}
