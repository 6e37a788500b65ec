using System.Collections.Generic;

namespace Minoza.Model.Display.RayTracing
{
    /// <summary>
    /// Beam spread held as a list of per-leg spreads.
    /// </summary>
    public interface IBeamSpread
    {
        IReadOnlyList<ILegSpread> Spreads { get; }
    }
}
