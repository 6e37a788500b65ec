/*
 * Holds the pulser and receiver solids of a probe: casing and wedge solids, and observable lists
 * of element solids. It also has separate visibility flags for solids and elements, indicator
 * segments and points, and two polyline cursors for the scan plan.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Geometry;
using Minoza.Model.Layout.Controls;

namespace Minoza.Model.Probe
{
    public interface IProbeSolids
    {
        ITransformableSolid PulserTransducerCasingSolid { get; }
        ITransformableSolid ReceiverTransducerCasingSolid { get; }
        ITransformableSolid PulserWedgeSolid { get; }
        ITransformableSolid ReceiverWedgeSolid { get; }
        /// <summary>
        /// AreSolidsVisible and AreElementsVisible are two independent observable flags.
        /// </summary>
        IValueProperty<bool> AreSolidsVisible { get; }
        IValueProperty<bool> AreElementsVisible { get; }
        IObservableList<ITransformableSolid> PulserElementSolids { get; }
        IObservableList<ITransformableSolid> ReceiverElementSolids { get; }

        /// <summary>
        /// These indicators use Pulser and Receiver prefixes where IProbeGeometry uses plain names;
        /// for example, PulserElevationIndicator corresponds to ElevationIndicator.
        /// </summary>
        IReadonlyLineSegment3d PulserElevationIndicator { get; }
        IReadonlyLineSegment3d PrimaryPitchIndicator { get; }
        IReadonlyLineSegment3d SecondaryPitchIndicator { get; }
        IReadonlyLineSegment3d ReceiverSeparationIndicator { get; }
        IReadonlyLineSegment3d ReversedIndicator { get; }
        IReadonlyLineSegment3d RefPointDistanceIndicator { get; }
        IReadonlyPoint3d FirstElementIndicator { get; }
        IReadonlyPoint3d ReceiverFirstElementIndicator { get; }

        IReadOnlyList<IReadonlyLineSegment3d> AngleIndicator { get; }
        IReadOnlyList<IReadonlyLineSegment3d> SquintAngleIndicator { get; }
        IReadOnlyList<IReadonlyLineSegment3d> RoofAngleIndicator { get; }

        /// <summary>
        /// Polyline cursors from the layout controls namespace, unlike the geometry segments above.
        /// </summary>
        IPolylineCursor ScanPlanFirstElementIndicator { get; }
        IPolylineCursor ScanPlanIdentifierIndicator { get; }
    }
}
