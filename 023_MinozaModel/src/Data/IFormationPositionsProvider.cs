/*
 * Maps context ids to line segments, keeps a second raster map that
 * UpdateContextPositionsRasterAtIndex updates for a given index position, and exposes the context
 * count and an angle-corrected positioning provider.
 */
using FoundationCLI.Geometry3D;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;

namespace Minoza.Model.Data
{
    public interface IFormationPositionsProvider
    {
        IReadOnlyDictionary<uint, LineSegment> ContextPositions { get; }
        IReadOnlyDictionary<uint, LineSegment> ContextPositionsRaster { get; }

        void UpdateContextPositionsRasterAtIndex(double indexPosition);

        IAngleCorrectedBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider { get; }
        int ContextsCount { get; }
    }
}
