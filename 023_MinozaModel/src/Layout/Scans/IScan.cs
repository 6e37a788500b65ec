/*
 * Defines the base members of a scan view, which IPolylineScan, ISurfaceScan and
 * ITotalFocusingMethodScan extend: group identity, display axes, zoom, one- and two-dimensional
 * cursors, soft gain, palette zoom and pan with the active palette, and a ConfigurationBound
 * event.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Cursors;
using System;
using System.Windows;

namespace Minoza.Model.Layout.Scans
{
    public interface IScan
    {
        event Action ConfigurationBound;
        /// <summary>
        /// Group index and group id are two separate values.
        /// </summary>
        UInt32 GroupIndex { get; }
        UInt32 GroupId { get; }
        /// <summary>
        /// Whether the scan shows the current group rather than a fixed one.
        /// </summary>
        bool UseCurrentGroup { get; }
        IDisplayAxisCollection DisplayAxes { get; }
        IMultiAxisZoom Zoom { get; }

        IObservableReadOnlyList<ICursor> Cursors { get; }
        IObservableReadOnlyList<ITwoDimensionalCursor> TwoDimensionalCursors { get; }
        IObservableValue<bool> ShowCurrentGroupIndicator { get; }

        INumericProperty<double> SoftGain { get; }

        INumericProperty<double> PaletteZoom { get; }
        INumericProperty<double> PalettePan { get; }
        PaletteType ActivePaletteType { get; }
        IValueProperty<IPalette> ActivePalette { get; }

        void SelectScan();
        /// <summary>
        /// Targets every cursor of the given usage at once; ISurfaceScan.MoveCursorAt takes a
        /// single cursor instead.
        /// </summary>
        void MoveAllCursorsAt(Minoza.Model.Data.CursorUsage usage, Point pointPosition);
    }
}
