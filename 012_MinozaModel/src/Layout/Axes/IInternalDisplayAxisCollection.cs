/*
 * Holds display axes in two observable dictionaries, one keyed by data axis type and one by
 * palette type.
 */
using BaseUtil.Net.Collections;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;

namespace Minoza.Model.Layout.Axes
{
    internal interface IInternalDisplayAxisCollection : IDisplayAxisCollection
    {
        IObservableDictionary<AxisType, IInternalDisplayAxis> InternalDataAxes { get; }

        IObservableDictionary<PaletteType, IInternalDisplayAxis> InternalPaletteAxes { get; }
    }
}
