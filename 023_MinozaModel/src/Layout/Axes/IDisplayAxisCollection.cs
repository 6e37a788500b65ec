/*
 * Groups a scan's display axes in two observable dictionaries, data axes keyed by axis type and
 * palette axes keyed by palette type, and looks data axes up by orientation.
 */
using BaseUtil.Net.Collections;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Axes
{
    public interface IDisplayAxisCollection
    {
        IObservableReadOnlyDictionary<AxisType, IDisplayAxis> DataAxes { get; }
        IObservableReadOnlyDictionary<PaletteType, IDisplayAxis> PaletteAxes { get; }

        IEnumerable<IDisplayAxis> FindOrientedDataDisplayAxes(Orientation orientation);
        IDisplayAxis GetFirstOrientedDataDisplayAxis(Orientation orientation);
        bool ContainZoomableAxis { get; }
    }
}
