/*
 * Joins a surface scan and a total focusing method scan, adding a weld overlay, a center line
 * flag, geometry overlays, formation positions, an index position in millimeters and a raster
 * update at an index.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Cursors;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// Both base interfaces declare ScanDataCount, so reading it through this interface alone is
    /// ambiguous.
    /// </summary>
    public interface ITotalFocusingMethodEndScan : ISurfaceScan, ITotalFocusingMethodScan
    {
        IWeldOverlay WeldOverlay { get; }
        IValueProperty<bool> IsWeldOverlayVisible { get; }
        IValueProperty<bool> IsCenterLineVisible { get; }
        IGeometryOverlays GeometryOverlays { get; }
        IFormationPositionsProvider FormationPositionsProvider { get; }
        double IndexPositionInMillimeter { get; }
        void UpdateRasterPositionAtIndex(int indexPosition);
    }
}
