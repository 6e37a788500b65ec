/*
 * Describes a weld as a specimen part by type, symmetry, offset, Haz width, upper and lower caps,
 * fill, hot pass, land and root sections and an observable side contour. Left and right side
 * segments, plain or Haz, come from separate getters, while the cap-side methods take a left and a
 * right segment list as input.
 */
using System.Collections.Generic;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    public interface IWeld : IPart
    {
        IChoiceValue<WeldType> Type { get; }

        IChoiceValue<WeldSymmetry> Symmetry { get; }

        IBoundedValue<double> Offset { get; }

        IBoundedValue<double> HazWidth { get; }

        IWeldCap UpperCap { get; }

        IWeldCap LowerCap { get; }

        IAngularWeldSection Fill { get; }

        IAngularWeldSection HotPass { get; }

        IWeldSection LandForCrossPenetration { get; }

        IAngularWeldSection Root { get; }

        /// <summary>
        /// Returns the ScanOrientation associated to a the wall section, only if specimen is a Pipe. Returns null otherwise
        /// </summary>
        ScanOrientation? PipeScanOriention { get; }

        IObservableValue<IContour> SideContour { get; }

        IReadOnlyList<ISegment> GetLeftSideSegments();

        IReadOnlyList<ISegment> GetRightSideSegments();

        IReadOnlyList<ISegment> GetLeftSideHazSegments();

        IReadOnlyList<ISegment> GetRightSideHazSegments();

        IReadOnlyList<ISegment> GetUpperCapSideSegments(IReadOnlyList<ISegment> leftSegments, IReadOnlyList<ISegment> rightSegments);

        /// <summary>
        /// Unlike the upper-cap method, this returns an IEnumerable, so callers should not assume
        /// indexing or a count.
        /// </summary>
        IEnumerable<ISegment> GetLowerCapSideSegments(IReadOnlyList<ISegment> leftSegments, IReadOnlyList<ISegment> rightSegments);
    }
}
