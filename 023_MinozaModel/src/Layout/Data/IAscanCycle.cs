/*
 * Defines one A-scan cycle: the inherited two-dimensional data sets, gates keyed by integer, and
 * an optional GateICrossingOffsetRatio, with a handler delegate that takes one cycle.
 */
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Data
{
    public delegate void AscanCycleHandler(IAscanCycle ascanCycle);
    public interface IAscanCycle : ITwoDimensionalCycle
    {
        IReadOnlyDictionary<int, IGate> Gates { get; }
        Nullable<double> GateICrossingOffsetRatio { get; }
    }
}
