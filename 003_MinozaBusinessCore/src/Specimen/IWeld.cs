/*
 * Weld as a part. It has a type and symmetry choice, a bounded offset and HazWidth, upper and
 * lower caps, and fill, hot pass, land and root sections. Separate getters return the weld and HAZ
 * side segments for each side. The cap getters take left and right segment lists as input.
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

        ScanOrientation? PipeScanOriention { get; }

        IObservableValue<IContour> SideContour { get; }

        IReadOnlyList<ISegment> GetLeftSideSegments();
        IReadOnlyList<ISegment> GetRightSideSegments();
        IReadOnlyList<ISegment> GetLeftSideHazSegments();
        IReadOnlyList<ISegment> GetRightSideHazSegments();

        IReadOnlyList<ISegment> GetUpperCapSideSegments(IReadOnlyList<ISegment> leftSegments,
            IReadOnlyList<ISegment> rightSegments);
        /// <summary>
        /// Returns IEnumerable, unlike the upper cap getter's read-only list. Callers that need
        /// Count or indexing must materialize it first.
        /// </summary>
        IEnumerable<ISegment> GetLowerCapSideSegments(IReadOnlyList<ISegment> leftSegments,
            IReadOnlyList<ISegment> rightSegments);
    }
}
