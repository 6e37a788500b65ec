using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation.Comparer
{
    /// <summary>
    /// Comparison results by parameter name; a name may be added once.
    /// </summary>
    public class ComparisonResultsMap : Dictionary<string, Results>
    {
        public void Add(KeyValuePair<string, Results> item)
        {
            Add(item.Key, item.Value);
        }
    }
}
