/*
 * Extends a scan with compression, a scan data count, polyline cursors, a display offset, and a
 * method that moves one cursor to a point.
 */
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Cursors;
using System.Collections.Generic;
using System.Windows;

namespace Minoza.Model.Layout.Scans
{
    public interface ISurfaceScan : IScan
    {
        ICompression Compression { get; }
        int ScanDataCount { get; }
        void MoveCursorAt(ITwoDimensionalCursorInteraction cursor, Point pointPosition);
        IReadOnlyList<IPolylineCursor> PolylineCursors { get; }
        IScanDisplayOffset ScanDisplayOffset { get; }
    }
}
