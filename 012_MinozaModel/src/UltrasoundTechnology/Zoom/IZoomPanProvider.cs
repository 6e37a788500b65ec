/*
 * Gives access to zoom and pan instances: all of them, only the data ones, only the palette ones,
 * or a single one by identifier.
 */
using System.Collections.Generic;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal interface IZoomPanProvider
    {
        IEnumerable<IZoomPan> GetAll();

        IEnumerable<IZoomPan> GetAllDataZoomPan();

        IEnumerable<IZoomPan> GetAllPaletteZoomPan();

        IZoomPan Get(ZoomPanIdentifier identifier);
    }
}
