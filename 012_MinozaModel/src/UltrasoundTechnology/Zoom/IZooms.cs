/*
 * Returns the zoom and pan for a given axis type or for a given palette type.
 */
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal interface IZooms
    {
        IZoomPan GetZoomPan(AxisType axisType);

        IZoomPan GetZoomPan(PaletteType paletteType);
    }
}
