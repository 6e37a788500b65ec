/*
 * A three-dimensional segment that also reports the context it currently represents.
 */
using Minoza.Model.Layout.Controls;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Overlays.ThreeDimensionalSegment
{
    internal interface IReferenceBeam : IThreeDimensionalSegment
    {
        IContext CurrentContext { get; }
    }
}
