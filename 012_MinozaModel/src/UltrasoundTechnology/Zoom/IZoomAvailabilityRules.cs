/*
 * Decides whether zoom is available for a given axis type or for a given palette type.
 */
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal interface IZoomAvailabilityRules
    {
        bool IsAvailable(AxisType axisType);

        bool IsAvailable(PaletteType paletteType);
    }
}
