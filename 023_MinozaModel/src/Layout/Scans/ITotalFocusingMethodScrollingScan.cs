/*
 * Declares a total focusing method scan that is also a surface scan. It exposes a data cursor, a
 * weld overlay with a visibility flag, a projection type, an analysis-state flag and a data
 * source, and raises DataSourceChanged when the source changes.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Cursors;
using Minoza.Model.Data;

namespace Minoza.Model.Layout.Scans
{
    public enum TotalFocusingMethodProjectionType
    {
        End,
        Side,
        Top
    }

    public interface ITotalFocusingMethodScrollingScan : ISurfaceScan, ITotalFocusingMethodScan
    {
        event System.Action DataSourceChanged;
        ITwoDimensionalCursor DataCursor { get; }
        IWeldOverlay WeldOverlay { get; }
        IValueProperty<bool> IsWeldOverlayVisible { get; }
        TotalFocusingMethodProjectionType ProjectionType { get; }
        bool InAnalysisState { get; }
        TfmDataSource DataSource { get; }
    }
}
