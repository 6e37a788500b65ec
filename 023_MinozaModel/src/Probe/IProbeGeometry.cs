/*
 * Describes the 3D geometry of a probe: solids for the transducer, wedge and receiver, and
 * observable lists of element solids. It also gives line segments and points that serve as
 * indicators for elevation, pitch, separation, reference point distance, angles and first
 * elements.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using Minoza.Model.Geometry;

namespace Minoza.Model.Probe
{
    public interface IProbeGeometry
    {
        ITransformableSolid TransducerShape { get; }
        ITransformableSolid WedgeShape { get; }
        IObservableList<ITransformableSolid> TransducerElementShapes { get; }

        bool IsDualProbe { get; }
        ITransformableSolid ReceiverShape { get; }
        IObservableList<ITransformableSolid> ReceiverElementShapes { get; }

        IReadonlyLineSegment3d ElevationIndicator { get; }
        IReadonlyLineSegment3d PrimaryPitchIndicator { get; }
        IReadonlyLineSegment3d SecondaryPitchIndicator { get; }
        IReadonlyLineSegment3d SeparationIndicator { get; }
        IReadonlyLineSegment3d ReversedIndicator { get; }
        IReadonlyLineSegment3d RefPointDistanceIndicator { get; }
        IReadonlyPoint3d FirstElementIndicator { get; }
        IReadonlyPoint3d ReceiverFirstElementIndicator { get; }
        /// <summary>
        /// The three angle indicators are lists of segments rather than single segments.
        /// </summary>
        IReadOnlyList<IReadonlyLineSegment3d> AngleIndicator { get; }
        IReadOnlyList<IReadonlyLineSegment3d> SquintAngleIndicator { get; }
        IReadOnlyList<IReadonlyLineSegment3d> RoofAngleIndicator { get; }
    }
}
