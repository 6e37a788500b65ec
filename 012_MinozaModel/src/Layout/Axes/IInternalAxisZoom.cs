/*
 * An axis zoom that keeps a reference zoom-pan, which UpdateReferenceZoomPan replaces along with
 * its identifier.
 */
using Minoza.Model.UltrasoundTechnology.Zoom;
using System;

namespace Minoza.Model.Layout.Axes
{
    internal interface IInternalAxisZoom : IAxisZoom, IDisposable
    {
        IReadOnlyZoomPan ReferenceZoomPan { get; }

        void UpdateReferenceZoomPan(ZoomPanIdentifier zoomPanIdentifier, IReadOnlyZoomPan referenceZoomPan);
    }
}
