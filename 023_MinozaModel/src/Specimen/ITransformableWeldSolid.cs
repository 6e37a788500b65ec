using BaseUtil.Net.Value;
using BaseUtil.Net.Collections;
using FoundationCLI.Geometry3D;
using System.Collections.Generic;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Represents solid geometries (defined  by a region and a normal) that may be transformed.
    /// </summary>
    public interface ITransformableWeldSolid : ITransformableSolid
    {
        /// <summary>
        /// Weld bevel outline on each side of the weld, given as segments in weld geometry
        /// coordinates.
        /// </summary>
        IObservableReadOnlyList<ISegment> LeftSideSegments { get; }
        IObservableReadOnlyList<ISegment> RightSideSegments { get; }

        /// <summary>
        /// The segments of the Heat Affected Zone on the left side of the weld, in millimeters.
        /// </summary>
        IReadOnlyList<ISegment> LeftSideHazSegments { get; }

        /// <summary>
        /// The segments of the Heat Affected Zone on the right side of the weld, in millimeters.
        /// </summary>
        IReadOnlyList<ISegment> RightSideHazSegments { get; }

        /// <summary>
        /// The upper cap width, always in millimeters while the height is depending on the selected unit.
        /// </summary>
        IObservableReadOnlyList<ISegment> UpperCapSideSegments { get; }

        /// <summary>
        /// The lower cap width, always in millimeters while the height is depending on the selected unit.
        /// </summary>
        IObservableReadOnlyList<ISegment> LowerCapSideSegments { get; }

        /// <summary>
        /// HAZ width as an observable value, so views can rebuild the HAZ segments when it changes.
        /// </summary>
        IObservableValue<double> HazWidth { get; }

        /// <summary>
        /// Bounded thickness used to build the weld solid; the bounds limit the allowed range.
        /// </summary>
        IBoundedValue<double> Thickness { get; }

        /// <summary>
        /// True for an axial pipe weld, which changes how the weld solid is laid out.
        /// </summary>
        bool IsPipeAxial { get; }
    }
}
