using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation.Comparer
{
    /// <summary>
    /// Comparison rules of type T by parameter name.
    /// </summary>
    public interface IComparisonMap<T> : IDictionary<string, T>
    {
    }
}
