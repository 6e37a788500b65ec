/*
 * Defines a cycle as data sets keyed by integer, and a handler delegate that receives one cycle.
 */
using System.Collections.Generic;

namespace Minoza.Model.Layout.Data
{
    public delegate void TwoDimensionalCycleHandler(ITwoDimensionalCycle twoDimensionalCycle);
    public interface ITwoDimensionalCycle
    {
        IReadOnlyDictionary<int, ITwoDimensionalDataSet> DataSets { get; }
    }
}
