/*
 * Zoom and pan commands addressed by ZoomPanIdentifier. They set the zoom, the pan or both for one
 * target, or apply one or many ZoomPanCommandArguments. Reset works on one identifier, several
 * identifiers, everything, all data zoom and pan, or all palette zoom and pan.
 */
using System.Collections.Generic;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal interface IZoomCommand
    {
        void SetZoom(ZoomPanIdentifier identifier, double factor);

        void SetPan(ZoomPanIdentifier identifier, double factor);

        void SetZoomAndPan(ZoomPanIdentifier identifier, double zoomFactor, double panFactor);

        void ResetZoomAndPan(ZoomPanIdentifier identifier);

        void SetZoomAndPan(ZoomPanCommandArguments arguments);

        void SetMultipleZoomAndPan(IEnumerable<ZoomPanCommandArguments> argumentsCollection);

        void ResetMultipleZoomAndPan(IEnumerable<ZoomPanIdentifier> identifiers);

        void ResetAllZoomAndPan();

        void ResetAllDataZoomAndPan();

        void ResetAllPaletteZoomAndPan();
    }
}
