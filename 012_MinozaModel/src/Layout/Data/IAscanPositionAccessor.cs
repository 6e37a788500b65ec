/*
 * Disposable read-only view of A-scan positions as absolute and relative lists, plus ratio
 * conversion.
 */
using System.Collections.Generic;

namespace Minoza.Model.Layout.Data
{
    internal interface IAscanPositionAccessor : System.IDisposable
    {
        IReadOnlyList<float> AbsoluteValues { get; }
        IReadOnlyList<float> RelativeValues { get; }
        float ConvertToRatio (float value);
    }
}
