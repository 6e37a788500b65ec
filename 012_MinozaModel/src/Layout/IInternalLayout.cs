/*
 * A public layout that can change its current group, deactivate, reset its zoom and toggle zooming
 * mode; it is disposable.
 */
using System;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout
{
    public interface IInternalLayout : ILayout, IDisposable
    {
        void ChangeCurrentGroup();

        void Deactivate();

        void ResetZoom();

        IValueProperty<bool> IsZoomingModeEnabled { get; }
    }
}
