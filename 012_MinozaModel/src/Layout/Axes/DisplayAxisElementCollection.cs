/*
 * Observable list of DisplayAxisElement that also presents its items as IDisplayAxisElement
 * through explicit interface members. It fans bulk operations out to every element: activation,
 * indicator changes and palette binding. Clearing or disposing the list disposes each element
 * first, so the list owns its elements.
 */
namespace Minoza.Model.Layout.Axes
{
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Presentation;
    using Minoza.Model.Display.Palette;

    /// <summary>
    /// Special collection of axis part used by <see cref="DisplayAxis"/>.
    /// </summary>
    internal sealed class DisplayAxisElementCollection : LocalObservableList<DisplayAxisElement>, IInternalDisplayAxisElementCollection
    {
        /// <inheritdoc />
        IDisplayAxisElement IReadOnlyList<IDisplayAxisElement>.this[int index] => this[index];

        /// <inheritdoc />
        IEnumerator<IDisplayAxisElement> IEnumerable<IDisplayAxisElement>.GetEnumerator() => GetEnumerator();

        /// <inheritdoc />
        public void ActivateAll()
        {
            foreach (var element in this)
            {
                element.IsActive.Value = true;
            }
        }

        /// <inheritdoc />
        public void DeactivateAll()
        {
            foreach (var element in this)
            {
                element.IsActive.Value = false;
            }
        }

        /// <inheritdoc />
        public void RemoveIndicators()
        {
            foreach (var element in this)
            {
                element.ClearIndicators();
            }
        }

        /// <inheritdoc />
        public void BindModelPalette(IValueProperty<IPalette> observableModelPalette)
        {
            foreach (var element in this)
            {
                // Elements without a palette bar are skipped; the same check applies when setting
                // the palette.
                if (element.HasPaletteBar)
                {
                    element.PaletteBar.BindModelPalette(observableModelPalette);
                }
            }
        }

        /// <inheritdoc />
        public void SetModelPalette(IPalette modelPalette)
        {
            foreach (var element in this)
            {
                if (element.HasPaletteBar)
                {
                    element.PaletteBar.ModelPalette.Value = modelPalette;
                }
            }
        }

        /// <inheritdoc />
        public void AddIndicator(IAxisIndicator indicator)
        {
            foreach (var element in this)
            {
                // The same indicator instance is added to every element's list.
                element.AddIndicator(indicator);
            }
        }

        /// <inheritdoc />
        public void SwapIndicators(IEnumerable<IAxisIndicator> indicators)
        {
            // Materialized once so a lazy sequence is enumerated a single time. Otherwise a query
            // that creates new indicators would give each element different objects.
            var indicatorsList = indicators.ToList();

            foreach (var element in this)
            {
                element.UpdateIndicators(indicatorsList);
            }
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            // Elements are disposed while still in the list and then removed, so every former
            // element is disposed after a clear.
            DisposeElements();
            base.ClearItems();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Elements are disposed only when disposing is true, not when this runs with false.
            if (disposing)
            {
                DisposeElements();
            }

            base.Dispose(disposing);
        }

        private void DisposeElements()
        {
            foreach (var element in this)
            {
                element.Dispose();
            }
        }
    }
}
