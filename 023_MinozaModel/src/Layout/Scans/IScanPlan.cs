/*
 * Gathers what a scan plan view shows: perspective, display axes, zoom, specimen and weld solids
 * with a custom weld overlay, probe solids choice, numbered element solids, formation
 * visualizations, near fields and their end points, polyline cursors, object meshes, and the
 * reference beam and weld intersection with its point.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Overlays;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Scans
{
    public interface IScanPlan
    {
        IValueProperty<Perspective> Perspective { get; }
        IDisplayAxisCollection DisplayAxes { get; }
        IPalette TfmAimAmplitudePalette { get; }
        PartType PartType { get; }
        ITransformableSpecimenSolid SpecimenSolid { get; }
        ITransformableWeldSolid WeldSolid { get; }
        ICustomWeldOverlay CustomWeldOverlay { get; }
        ISpecimen Specimen { get; }
        INumericProperty<double> ScanOffset { get; }
        /// <summary>
        /// A choice property, so the probe solids shown are picked from a set of options.
        /// </summary>
        IChoiceProperty<IProbeSolids> ProbeSolidsSelector { get; }
        IObservableReadOnlyList<INumberedElementSolid> NumberedElementSolids { get; }
        IFormationVisualizations FormationVisualizations { get; }
        ScanOrientation ScanOrientation { get; }
        IMultiAxisZoom Zoom { get; }
        /// <summary>
        /// The only settable member of this interface; the others are get-only.
        /// </summary>
        SceneType SceneType { get; set; }
        IReadOnlyList<IPolylineCursor> PolylineCursors { get; }
        IReadOnlyList<IThreeDimensionalSegment> NearFields { get; }
        IReferenceBeamWeldIntersection ReferenceBeamWeldIntersection { get; }
        ITwoDimensionalPointsIndicator ReferenceBeamWeldIntersectionPoint { get; }
        IReadOnlyList<ITwoDimensionalPointsIndicator> NearFieldEndPoints { get; }
        IReadOnlyList<IObjectMeshControl> ObjectMeshControls{ get; }
        /// <summary>
        /// Returns the 3D origin offsets as one VolumePosition.
        /// </summary>
        VolumePosition GetOriginOffsets3d();
        /// <summary>
        /// The two updaters receive the selected specimen parameter and the selected scan area
        /// parameter.
        /// </summary>
        ISpecimenParameterUpdater SpecimenParameterUpdater { get; }
        IScanAreaParameterUpdater ScanAreaParameterUpdater { get; }

    }
}
