/*
 * A writable zoom and pan: it sets the zoom factor, the pan factor or both, resets, copies another
 * view's state, and sets whether it can zoom.
 */
namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal interface IZoomPan : IReadOnlyZoomPan
    {
        void SetZoomFactor(double factor);

        void SetPanFactor(double factor);

        void SetZoomAndPanFactors(double zoomFactor, double panFactor);

        void Reset();

        void CopyFrom(IReadOnlyZoomPan other);

        void SetZoomable(bool status);
    }
}
