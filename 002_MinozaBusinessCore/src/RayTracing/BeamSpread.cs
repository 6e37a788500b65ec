/*
 * Holds the legs of one beam in the order they are added. Dispose passes on to each leg and skips
 * null entries.
 */
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.RayTracing
{
  internal sealed class BeamSpread : IBeamSpread, IDisposable
  {
    private readonly List<LegSpread> _legSpreads = new List<LegSpread>();

    public IReadOnlyList<ILegSpread> Spreads => _legSpreads;

    public void Dispose()
    {
      foreach (var legSpread in _legSpreads)
      {
        legSpread?.Dispose();
      }
    }

    /// <summary>
    /// Creates an empty leg, appends it and returns it so the caller can fill it in.
    /// </summary>
    public LegSpread AddNew()
    {
      var legSpread = new LegSpread();
      _legSpreads.Add(legSpread);

      return legSpread;
    }

    public void AddLegSpread(LegSpread legSpread)
    {
      _legSpreads.Add(legSpread);
    }
  }
}
