/*
 * An observable list of display axis elements that can activate or deactivate all of them. It
 * takes its palette either bound to an observable property or set directly. It manages indicators
 * by adding one, swapping in a set or removing them.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Palette;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Minoza.Model.Layout.Axes
{
    internal interface IInternalDisplayAxisElementCollection : IObservableReadOnlyList<IDisplayAxisElement>, IReadOnlyList<IDisplayAxisElement>, INotifyCollectionChanged, IDisposable
    {
        void ActivateAll();

        void DeactivateAll();

        void RemoveIndicators();

        void BindModelPalette(IValueProperty<IPalette> observableModelPalette);

        void SetModelPalette(IPalette modelPalette);

        void AddIndicator(IAxisIndicator indicator);

        void SwapIndicators(IEnumerable<IAxisIndicator> indicators);
    }
}
