/*
 * Keeps two observable dictionaries of display axes, one keyed by axis type for data axes and one
 * keyed by palette type. Each dictionary is exposed both as a read-only IDisplayAxis view and as
 * an internal mutable view over the same storage. Axes are added through the internal views.
 * Queries filter the data axes by orientation, and disposal disposes every axis in both
 * dictionaries before clearing them.
 */
namespace Minoza.Model.Layout.Axes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net.Collections;
    using Minoza.Model.Data;
    using Minoza.Model.Display.Palette;
    using Minoza.Model.Layout;

    /// <summary>
    /// Special collection of display axes.
    /// </summary>
    internal sealed class DisplayAxisCollection : IInternalDisplayAxisCollection
    {
        private readonly ObservableCovariantDictionary<AxisType, IDisplayAxis, IInternalDisplayAxis> _dataAxes =
            new ObservableCovariantDictionary<AxisType, IDisplayAxis, IInternalDisplayAxis>();

        private readonly ObservableCovariantDictionary<PaletteType, IDisplayAxis, IInternalDisplayAxis> _paletteAxes =
            new ObservableCovariantDictionary<PaletteType, IDisplayAxis, IInternalDisplayAxis>();

        /// <inheritdoc />
        public IObservableReadOnlyDictionary<AxisType, IDisplayAxis> DataAxes => _dataAxes;

        /// <inheritdoc />
        public IObservableDictionary<AxisType, IInternalDisplayAxis> InternalDataAxes => _dataAxes;

        /// <inheritdoc />
        public IObservableReadOnlyDictionary<PaletteType, IDisplayAxis> PaletteAxes => _paletteAxes;

        /// <inheritdoc />
        public bool ContainZoomableAxis
        {
            get
            {
                // Palette axes are checked first; the data axes are scanned only if no palette
                // axis is zoomable.
                if (PaletteAxes.Any(axis => axis.Value.Zoom.IsZoomable))
                {
                    return true;
                }

                return DataAxes.Any(axis => axis.Value.Zoom.IsZoomable);
            }
        }

        /// <inheritdoc />
        public IObservableDictionary<PaletteType, IInternalDisplayAxis> InternalPaletteAxes => _paletteAxes;

        /// <inheritdoc />
        public IEnumerable<IDisplayAxis> FindOrientedDataDisplayAxes(Orientation orientation)
        {
            // Only data axes are searched; palette axes are ignored. The filter is deferred and
            // runs each time the result is enumerated.
            return _dataAxes.Values.Where(displayAxis => displayAxis.Orientation == orientation);
        }

        /// <inheritdoc />
        public IDisplayAxis GetFirstOrientedDataDisplayAxis(Orientation orientation)
        {
            var list = FindOrientedDataDisplayAxes(orientation).ToList();
            // Exactly one match is required. For example, two horizontal data axes, or no
            // horizontal axis at all, both throw rather than one being picked.
            if (list.Count == 0 || list.Count > 1)
            {
                throw new InvalidOperationException("A scan must use one and only one axis by orientation.");
            }

            return list[0];
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Empties both dictionaries; the instance is left empty rather than unusable.
            ClearAndDisposeElements();
        }

        /// <inheritdoc />
        public void ClearAndDisposeElements()
        {
            ClearAndDisposeElements(_dataAxes);
            ClearAndDisposeElements(_paletteAxes);
        }

        private static void ClearAndDisposeElements<TKey, TValue>(IDictionary<TKey, TValue> dictionary)
            where TValue : IDisposable
        {
            // Every axis is disposed before the dictionary is cleared, and the clear comes after
            // the loop so the dictionary is not modified while its values are enumerated.
            foreach (var axis in dictionary.Values)
            {
                axis.Dispose();
            }

            dictionary.Clear();
        }
    }
}
