/*
 * Maps each axis type to its zoom and pan linker and enumerates those pairs. Linkers are found or
 * added by axis type, and removed either by axis type or by the linker instance. AddZooms,
 * RemoveZooms and ClearZooms handle IZooms instances separately from ClearLinkers, and the
 * collection can be disposed.
 */
using Minoza.Model.Data;
using System;
using System.Collections.Generic;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal interface IZoomAndPanLinkerCollection : IEnumerable<KeyValuePair<AxisType, IAxisTypeZoomAndPanLinker>>, IDisposable
    {
        bool TryGet(AxisType axisType, out IAxisTypeZoomAndPanLinker axisTypeLinker);

        void AddLinker(AxisType axisType, IAxisTypeZoomAndPanLinker axisTypeLinker);

        void RemoveLinker(AxisType axisType);

        void RemoveLinker(IAxisTypeZoomAndPanLinker axisTypeLinker);

        void ClearLinkers();

        void AddZooms(IZooms zooms);

        void RemoveZooms(IZooms zooms);

        void ClearZooms();
    }
}
