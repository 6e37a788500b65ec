/*
 * An axis with discrete limits, read-only zoomed limits and a zoom-pan control.
 */
using BaseUtil.Net.Data;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model
{
    internal interface IModelAxis
    {
        IReadOnlyDiscreteAxis Limits { get; }

        IReadOnlyAxis ZoomedLimits { get; }

        IZoomPan Zoom { get; }
    }
}
