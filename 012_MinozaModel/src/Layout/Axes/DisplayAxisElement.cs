/*
 * Represents one docked part of a display axis: an optional ruler, zoom bar and palette bar, an
 * active flag, and an observable list of indicators. The Has* properties only test those parts for
 * null. The indicator methods replace, clear or append to the list. Disposal releases the list,
 * the ruler and the palette bar.
 */
namespace Minoza.Model.Layout.Axes
{
    using System.Collections.Generic;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Presentation;
    using Minoza.Model.Tool;
    using BaseUtil.Net.Value;

    /// <summary>
    /// Basic implementation of a display axis element.
    /// </summary>
    internal sealed class DisplayAxisElement : IDisplayAxisElement
    {
        private readonly SimpleValueProperty<bool> _isActive;
        private readonly LocalObservableList<IAxisIndicator> _indicators;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayAxisElement"/> class.
        /// </summary>
        /// <param name="dockOrder">The dock order.</param>
        public DisplayAxisElement(int dockOrder)
        {
            DockOrder = dockOrder;

            // Reads and writes _isActiveValue through closures, so that field is the flag's
            // storage.
            _isActive = new SimpleValueProperty<bool>(
                () => _isActiveValue,
                value => _isActiveValue = value,
                () => false);

            // Owned by this element and disposed in Dispose.
            _indicators = new LocalObservableList<IAxisIndicator>();
        }

        /// <inheritdoc />
        public int DockOrder { get; }

        /// <inheritdoc />
        public IValueProperty<bool> IsActive => _isActive;

        /// <inheritdoc />
        public Ruler Ruler { get; set; }

        /// <inheritdoc />
        IRuler IDisplayAxisElement.Ruler => Ruler;

        /// <inheritdoc />
        public IAxisZoom ZoomBar { get; set; }

        /// <inheritdoc />
        public PaletteBar PaletteBar { get; set; }

        /// <inheritdoc />
        IPaletteBar IDisplayAxisElement.PaletteBar => PaletteBar;

        /// <inheritdoc />
        public bool HasRuler => Ruler != null;

        /// <inheritdoc />
        public bool HasZoomBar => ZoomBar != null;

        /// <inheritdoc />
        public bool HasPaletteBar => PaletteBar != null;

        /// <inheritdoc />
        public bool ShowGateIndicators { get; set; }

        /// <inheritdoc />
        public IObservableReadOnlyList<IAxisIndicator> Indicators => _indicators;

        /// <summary>
        /// Field initializers run before the constructor body, so IsActive is true for every new
        /// element.
        /// </summary>
        private bool _isActiveValue = true;

        /// <inheritdoc />
        public void Dispose()
        {
            _indicators.Dispose();
            // Ruler and PaletteBar may be null and are disposed only if set; ZoomBar is not
            // disposed here.
            Ruler?.Dispose();
            PaletteBar?.Dispose();
        }

        /// <inheritdoc />
        public void UpdateIndicators(IEnumerable<IAxisIndicator> indicators)
        {
            _indicators.Swap(indicators);
        }

        /// <inheritdoc />
        public void ClearIndicators()
        {
            // Clears only this element's list; DisplayAxisElementCollection.RemoveIndicators calls
            // this for every element.
            _indicators.Clear();
        }

        /// <inheritdoc />
        public void AddIndicator(IAxisIndicator indicator)
        {
            _indicators.Add(indicator);
        }
    }
}
