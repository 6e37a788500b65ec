/*
 * A beam's spread as a read-only list of spreads, one per leg.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.RayTracing
{
    public interface IBeamSpread
    {
        IReadOnlyList<ILegSpread> Spreads { get; }
    }
}
