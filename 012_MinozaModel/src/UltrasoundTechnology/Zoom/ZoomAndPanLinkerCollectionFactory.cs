/*
 * Builds a zoom-and-pan linker collection with one axis linker for each of the Scan, Index,
 * Ultrasound and Amplitude axes. Each axis linker wraps its own new ZoomPanLinker, so the axes
 * zoom and pan independently.
 */
using Minoza.Model.Data;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal static class ZoomAndPanLinkerCollectionFactory
    {
        private static readonly AxisType[] AxisTypesToLink =
        {
            AxisType.Scan,
            AxisType.Index,
            AxisType.Ultrasound,
            AxisType.Amplitude
        };

        #region Static Methods

        public static IZoomAndPanLinkerCollection Create()
        {
            var instance = new ZoomAndPanLinkerCollection();

            foreach (AxisType axisType in AxisTypesToLink)
            {
                IAxisTypeZoomAndPanLinker axisTypeLinker = CreateAxisTypeLinker(axisType);
                instance.AddLinker(axisType, axisTypeLinker);
            }

            return instance;
        }

        #endregion Static Methods

        private static IAxisTypeZoomAndPanLinker CreateAxisTypeLinker(AxisType axisType)
        {
            // A fresh ZoomPanLinker per axis keeps the linked children of one axis apart from
            // those of the others.
            var zoomPan = new ZoomPanLinker();
            return new AxisTypeZoomAndPanLinker(axisType, zoomPan);
        }
    }
}
