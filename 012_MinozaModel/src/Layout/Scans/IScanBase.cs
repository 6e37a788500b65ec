/*
 * Reports a scan's group id, whether it has a zoomable axis, and whether it uses a given axis or
 * palette type.
 */
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;

namespace Minoza.Model.Layout.Scans
{
    internal interface IScanBase
    {
        uint GroupId { get; }
        bool ContainZoomableAxis { get; }

        bool IsUsing (AxisType type);

        bool IsUsing (PaletteType type);
    }
}
