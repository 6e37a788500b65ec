/*
 * Computes start and range for the index, scan and depth display axes of a scan plan view.
 * UpdateAxisLimits stores the perspective and switches the axes to the shown distance unit. It
 * then fills a BoundingBox from what the scene type shows: probes and wedges, the weld zone, the
 * specimen solid or TFM computation zones. Every scene except the probe and wedge previews is then
 * shifted by the specimen and patch origins. Last, the box is adjusted to the pixel counts and
 * perspective and written into the axes. Weld-less fallbacks and the weld zone pad with a 30 mm
 * length converted into the axis unit.
 */
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.Layout;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;

using Minoza.Model.Tool;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// Scan plan axis between index, scan and depth.
    /// </summary>
    internal sealed class ScanPlanAxis
    {
        /// <summary>
        /// Each axis owns the Start and Range properties exposed below, so callers see limits
        /// change in place.
        /// </summary>
        private readonly SimpleAxis _indexAxis;
        private readonly SimpleAxis _scanAxis;
        private readonly SimpleAxis _depthAxis;
        /// <summary>
        /// Set at the start of UpdateAxisLimits and read by ConfigureAxesPartAndWeldTab to choose
        /// between weld zone and specimen.
        /// </summary>
        private Perspective _perspective;

        /// <summary>
        /// Minimum value of axis
        /// </summary>
        public INumericProperty<double> IndexAxisStart => _indexAxis.Start;

        /// <summary>
        /// Distance between start and end of axis
        /// </summary>
        public INumericProperty<double> IndexAxisRange => _indexAxis.Range;

        /// <summary>
        /// Minimum value of axis
        /// </summary>
        public INumericProperty<double> ScanAxisStart => _scanAxis.Start;

        /// <summary>
        /// Distance between start and end of axis
        /// </summary>
        public INumericProperty<double> ScanAxisRange => _scanAxis.Range;

        /// <summary>
        /// Minimum value of axis
        /// </summary>
        public INumericProperty<double> DepthAxisStart => _depthAxis.Start;

        /// <summary>
        /// Distance between start and end of axis
        /// </summary>
        public INumericProperty<double> DepthAxisRange => _depthAxis.Range;

        /// <summary>
        /// Read only by AddProbesProbeWedgeManager, that is, only in the probe and wedge preview
        /// scenes. The other scenes pad with fixed values of 5 and 10.
        /// </summary>
        public double MarginPercentage { get; set; }

        /// <summary>
        /// The unit given here holds only until the first UpdateAxisLimits call, which switches the
        /// axes to the shown distance unit.
        /// </summary>
        public ScanPlanAxis(double marginPercentage, UnitType unit)
        {
            MarginPercentage = marginPercentage;
            _indexAxis = new SimpleAxis(unit);
            _scanAxis = new SimpleAxis(unit);
            _depthAxis = new SimpleAxis(unit);
        }

        /// <summary>
        /// Updates axis limits based on provided parameters.
        /// </summary>
        /// <param name="sceneType">Type of scene</param>
        /// <param name="probeSolidsCustomProbeWedgeManager">List of probes</param>
        /// <param name="probeSolidsScanPlan">List of probes</param>
        /// <param name="groups">List of groups</param>
        /// <param name="horizontalPixelQuantity">Horizontal pixels quantity</param>
        /// <param name="verticalPixelQuantity">Vertical pixels quantity</param>
        /// <param name="perspective">Scan plan perspective</param>
        /// <param name="specimen">Specimen specifications</param>
        /// <param name="globalPatch">Global patch specifications</param>
        public void UpdateAxisLimits(SceneType sceneType, IEnumerable<IProbeSolids> probeSolidsCustomProbeWedgeManager, IEnumerable<IProbeSolids> probeSolidsScanPlan, IEnumerable<IGroup> groups, double horizontalPixelQuantity, double verticalPixelQuantity, Perspective perspective, ISpecimen specimen, IGlobalPatch globalPatch)
        {
            _perspective = perspective;
            // The axes take the shown distance unit, in which the scene is given, before the box.
            var unit = Units.Instance.DistanceUnitType.Value;
            _indexAxis.UpdateUnit(unit);
            _scanAxis.UpdateUnit(unit);
            _depthAxis.UpdateUnit(unit);

            //Add element position, pulser, receiver and specimen.
            var box = new BoundingBox();

            // Preview scenes use the probe manager solids alone. Part-and-weld, probe-and-wedge
            // and scanning scenes use their own mix. Every other scene type falls to default,
            // which also adds TFM zones.
            switch (sceneType)
            {
                case SceneType.ProbePreview:
                case SceneType.WedgePreview:
                    // A null probe list returns here. The axes have already switched unit but keep
                    // their previous limits.
                    if (!ConfigureAxesCustomProbeWedgeManager(probeSolidsCustomProbeWedgeManager, box))
                        return;
                    break;

                case SceneType.PartAndWeld:
                {
                    ConfigureAxesPartAndWeldTab(specimen, box);
                    // IndexAxisStart.Unit is already the shown unit after UpdateUnit above, so the
                    // patch offset is converted into the same unit as the box.
                    OffsetBoundingBoxForSpecimenOrigin(specimen, globalPatch, IndexAxisStart.Unit, box);
                    break;
                }

                case SceneType.ProbeAndWedge:
                {
                    ConfigureAxesProbesAndWedgesTab(specimen, probeSolidsScanPlan, box);
                    OffsetBoundingBoxForSpecimenOrigin(specimen, globalPatch, IndexAxisStart.Unit, box);
                    break;
                }

                case SceneType.Scanning:
                {
                    ConfigureAxesScanningTab(specimen, box);
                    OffsetBoundingBoxForSpecimenOrigin(specimen, globalPatch, IndexAxisStart.Unit, box);
                    break;
                }

                default:
                {
                    ConfigureAxesGroupsTab(specimen, probeSolidsScanPlan, groups, box);
                    OffsetBoundingBoxForSpecimenOrigin(specimen, globalPatch, IndexAxisStart.Unit, box);
                    break;
                }
            }
            // Runs after all margins and offsets, so it works on the final box.
            box.ApplyAdjustmentRatio(perspective, horizontalPixelQuantity, verticalPixelQuantity);

            // Each axis starts at the box minimum and spans the box extent on that axis:
            // ScanLength for scan, Width for index, Depth for depth.
            _scanAxis.UpdateLimits(box.BoundingBoxScanMin, box.ScanLength);
            _indexAxis.UpdateLimits(box.BoundingBoxIndexMin, box.Width);
            _depthAxis.UpdateLimits(box.BoundingBoxDepthMin, box.Depth);
        }

        /// <summary>
        /// Offset the bounding box for the specimen origin
        /// </summary>
        /// <param name="specimen">Specimen used</param>
        /// <param name="globalPatch">used to get primary axis reference and secondary</param>
        /// <param name="box">bounding box to be offseted</param>
        private static void OffsetBoundingBoxForSpecimenOrigin(ISpecimen specimen, IGlobalPatch globalPatch, UnitType unit, BoundingBox box)
        {
            // The specimen offset and the patch offset add together; neither replaces the other.
            var specimenOffset = GetSpecimenOriginOffsets3d(specimen);
            var patchOffset = GetPatchOriginOffsets3d(globalPatch, unit);
            box.Offset(specimenOffset);
            box.Offset(patchOffset);
        }

        private static VolumePosition GetSpecimenOriginOffsets3d(ISpecimen specimen)
        {
            var specimenOffset = specimen.GetOriginOffsets3d();
            // For a plate-for-pipe specimen, the offset is rebuilt from its Index and Scan values
            // alone. It uses the same argument order as GetPatchOriginOffsets3d, with zero first.
            if (specimen.IsPlateForPipe)
                return new VolumePosition(0, specimenOffset.Index, specimenOffset.Scan);
            return specimenOffset;
        }

        /// <summary>
        /// A null patch gives a zero offset. Otherwise the millimetre references are converted. For
        /// example, with axes in inches, a secondary reference of 25.4 mm becomes an index offset
        /// of 1. The primary reference goes to scan and the secondary to index.
        /// </summary>
        public static VolumePosition GetPatchOriginOffsets3d(IGlobalPatch globalPatch, UnitType unitType)
        {
            if (globalPatch == null)
                return new VolumePosition(0, 0, 0);
            var primaryAxisReference = globalPatch.PrimaryAxisReference;
            var secondaryAxisReference = globalPatch.SecondaryAxisReference;
            var conversionFactor = UnitUtils.GetConversionFactor(UnitType.Millimeter, unitType);
            var index = secondaryAxisReference * conversionFactor;
            var scan = primaryAxisReference * conversionFactor;
            return new VolumePosition(0, index, scan);
        }

        /// <summary>
        /// Calculate the min and max for assigned axis using the probes of the custom probe and wedge manager.
        /// </summary>
        private bool ConfigureAxesCustomProbeWedgeManager(IEnumerable<IProbeSolids> probeSolids, BoundingBox box)
        {
            // Returns false only for a null probe list. That makes UpdateAxisLimits leave the
            // limits untouched.
            return AddProbesProbeWedgeManager(probeSolids, box);
        }

        private void ConfigureAxesProbesAndWedgesTab(ISpecimen specimen, IEnumerable<IProbeSolids> probeSolids, BoundingBox box)
        {
            // With no specimen nothing is added, not even the probes.
            if (specimen == null)
                return;
            AddWeld(specimen, box);
            AddProbesScanPlan(probeSolids, box);
            box.AddMargin(5d);
        }

        private static void ConfigureAxesScanningTab(ISpecimen specimen, BoundingBox box)
        {
            if (specimen == null)
                return;
            AddSpecimen(specimen, box);
            box.AddMargin(5d);
        }

        private void ConfigureAxesGroupsTab(ISpecimen specimen, IEnumerable<IProbeSolids> probeSolids, IEnumerable<IGroup> groups, BoundingBox box)
        {
            if (specimen == null)
                return;
            AddWeld(specimen, box);
            AddProbesScanPlan(probeSolids, box);
            AddTfmFormation(groups, box);
            box.AddMargin(5d);
        }

        private void ConfigureAxesPartAndWeldTab(ISpecimen specimen, BoundingBox box)
        {
            if (specimen == null)
                return;
            // A welded specimen seen from the side shows the weld zone. Every other case shows the
            // whole specimen solid.
            if (specimen.HasWeld && _perspective == Perspective.Side)
                AddWeld(specimen, box);
            else
                AddSpecimen(specimen, box);

            box.AddMargin(5d);
        }

        /// <summary>
        /// Fallback extents for a weld with no geometry, in scan, index, depth order. For a plate
        /// in millimetres that is 10 thick, the box spans scan 0–60, index 0–60 and depth −30 to
        /// 40. Part types other than plate, bar, pipe and curved plate add nothing.
        /// </summary>
        private void AddNoWeld(ISpecimen specimen, BoundingBox box)
        {
            var partType = specimen.PartType.Value;
            // conversionFactor holds 30 mm expressed in the scan axis unit, which is by now the
            // shown unit.
            var conversionFactor = UnitUtils.Convert(30d, UnitType.Millimeter, ScanAxisStart.Unit);
            if (partType == PartType.Plate)
            {
                var thickness = UnitUtils.Convert(specimen.Plate.Thickness.Value, specimen.Plate.Thickness.Unit, ScanAxisStart.Unit);
                box.AddPoint(0d, 0d, -conversionFactor);
                box.AddPoint(conversionFactor * 2, conversionFactor * 2, conversionFactor + thickness);
            }
            else if (partType == PartType.Bar)
            {
                box.AddPoint(-conversionFactor, -conversionFactor, -conversionFactor);
                box.AddPoint(conversionFactor, conversionFactor, conversionFactor);
            }
            else if (partType == PartType.Pipe || partType == PartType.CurvedPlate)
            {
                var scanOrientation = specimen.Pipe.ScanOrientation.Value;
                var thickness = UnitUtils.Convert(specimen.Pipe.Thickness.Value, specimen.Pipe.Thickness.Unit, ScanAxisStart.Unit);
                // Circumferential scanning doubles the positive index extent. Otherwise the
                // positive scan extent is doubled.
                if (scanOrientation == ScanOrientation.Circumferential)
                {
                    box.AddPoint(-conversionFactor, -conversionFactor, -conversionFactor);
                    box.AddPoint(conversionFactor, conversionFactor * 2, conversionFactor + thickness);
                }
                else
                {
                    box.AddPoint(-conversionFactor, -conversionFactor, -conversionFactor);
                    box.AddPoint(conversionFactor * 2, conversionFactor, conversionFactor + thickness);
                }
            }
        }

        private void AddWeld(ISpecimen specimen, BoundingBox box)
        {
            //Add Weld
            //Add Weld HAZ width
            //Add Weld Radial Origin to match the specimen surface
            var weld = specimen.WeldGeometry;
            if (weld == null)
                return;
            var conversionFactor = UnitUtils.Convert(30d, UnitType.Millimeter, ScanAxisStart.Unit);
            // The weld counts as absent when it has no solid and no left, right or upper cap
            // segments. Lower cap segments alone do not prevent the fallback.
            if (weld.Solid.Value == null && !weld.LeftSideSegments.Any() && !weld.RightSideSegments.Any() && !weld.UpperCapSideSegments.Any())
            {
                AddNoWeld(specimen, box);
                return;
            }

            var zone = new BoundingBox();

            var weldLeftSideBoundingBox = BoundingBox.FromSegments(weld.LeftSideSegments);
            var weldRightSideBoundingBox = BoundingBox.FromSegments(weld.RightSideSegments);
            var weldUpperCapAreaBoundingBox = CalculateWeldUpperCapAreaBoundingBox(weld);
            var weldLowerCapAreaBoundingBox = CalculateWeldLowerCapAreaBoundingBox(weld);
            // The side boxes use the Units distance unit, while the upper cap uses
            // ScanAxisStart.Unit. The two match only because UpdateAxisLimits calls UpdateUnit
            // first.
            var conversionUnitFactor = UnitUtils.GetConversionFactor(UnitType.Millimeter, Units.Instance.DistanceUnitType.Value);

            weldLeftSideBoundingBox.ApplyConversionFactor(conversionUnitFactor);
            weldRightSideBoundingBox.ApplyConversionFactor(conversionUnitFactor);

            // The left side's inner edge is clamped to zero or below and the right side's inner
            // edge to zero or above, so any gap at the weld centre adds to the half-width.
            double weldMinIndex = System.Math.Min(weldLeftSideBoundingBox.BoundingBoxIndexMax, 0);
            double weldMaxIndex = System.Math.Max(weldRightSideBoundingBox.BoundingBoxIndexMin, 0);

            // maxWidth is a half-width, measured from the centre line. Example in mm: left and
            // right widths 8 with inner edges at −2 and 2 give 10; a HAZ of 5 gives 15. Caps 20
            // wide give 20/2 = 10, so maxWidth is 15.
            var maxWidth = System.Math.Max(System.Math.Max(weldLeftSideBoundingBox.Width + System.Math.Abs(weldMinIndex), weldRightSideBoundingBox.Width + weldMaxIndex) +
                                    weld.HazWidth.Value * conversionUnitFactor, System.Math.Max(weldLowerCapAreaBoundingBox.Width, weldUpperCapAreaBoundingBox.Width) / 2);
            var width = maxWidth * 2;

            // Continuing the example: orignIndex is −15 − 30 = −45. The index maximum is −45 + 30
            // + 60 = 45, so the zone is symmetric about zero.
            var orignIndex = -maxWidth - conversionFactor;
            zone.BoundingBoxIndexMin = System.Math.Min(orignIndex, 0);
            // The outer Max keeps the maximum from falling below the minimum if the width were
            // negative.
            zone.BoundingBoxIndexMax = System.Math.Max(zone.BoundingBoxIndexMin + width + conversionFactor * 2, zone.BoundingBoxIndexMin);

            double maxDepth = System.Math.Max(weldLeftSideBoundingBox.Depth, weldRightSideBoundingBox.Depth);
            double depthValue = -conversionFactor;
            // Upper cap depth extends the zone above the surface. For example, with a 30 mm pad,
            // maxDepth 20, upper cap 3 and lower cap 2, depth runs from −33 to −33 + 20 + 60 + 5 =
            // 52.
            zone.BoundingBoxDepthMin = System.Math.Min(depthValue, 0) - System.Math.Max(0, weldUpperCapAreaBoundingBox.Depth);
            zone.BoundingBoxDepthMax = System.Math.Max(zone.BoundingBoxDepthMin + maxDepth + conversionFactor * 2, zone.BoundingBoxDepthMin + maxDepth) +
                                       (System.Math.Max(0, weldUpperCapAreaBoundingBox.Depth) + System.Math.Max(0, weldLowerCapAreaBoundingBox.Depth));

            // The zone's scan bounds are not set above. These points, at minus and plus the larger
            // of the 30 mm length and 1, are what supply them.
            double value = System.Math.Max(conversionFactor, 1);
            zone.AddPoint(new FoundationCLI.Geometry3D.Point(-value, 0, 0));
            zone.AddPoint(new FoundationCLI.Geometry3D.Point(value, 0, 0));

            // Only the zone's two corners go into the box, so the box grows to cover the zone
            // without dropping earlier points.
            box.AddPoint(zone.BoundingBoxScanMin, zone.BoundingBoxIndexMin, zone.BoundingBoxDepthMin);
            box.AddPoint(zone.BoundingBoxScanMax, zone.BoundingBoxIndexMax, zone.BoundingBoxDepthMax);
        }

        /// <summary>
        /// Calculate the bounding box about the weld lower cap region
        /// </summary>
        /// <param name="weld">Object containing the data about the weld geometry</param>
        /// <returns>The weld lower cap region bounding box</returns>
        private static BoundingBox CalculateWeldLowerCapAreaBoundingBox(ITransformableWeldSolid weld)
        {
            BoundingBox weldLowerCapAreaBoundingBox = new BoundingBox();

            // Without segments an empty box is returned. The Max(0, …) wrappers in AddWeld keep
            // any negative depth from such a box out of the depth range.
            if (!weld.LowerCapSideSegments.Any())
                return weldLowerCapAreaBoundingBox;

            weldLowerCapAreaBoundingBox = BoundingBox.FromSegments(weld.LowerCapSideSegments);

            double conversionUnit = UnitUtils.GetConversionFactor(UnitType.Millimeter, Units.Instance.DistanceUnitType.Value);
            weldLowerCapAreaBoundingBox.ApplyConversionFactor(conversionUnit);

            return weldLowerCapAreaBoundingBox;
        }

        /// <summary>
        /// Calculate the bounding box about the weld upper cap region
        /// </summary>
        /// <param name="weld">Object containing the data about the weld geometry</param>
        /// <returns>The weld upper cap region bounding box</returns>
        private BoundingBox CalculateWeldUpperCapAreaBoundingBox(ITransformableWeldSolid weld)
        {
            BoundingBox weldUpperCapAreaBoundingBox = new BoundingBox();

            if (!weld.UpperCapSideSegments.Any())
                return weldUpperCapAreaBoundingBox;

            weldUpperCapAreaBoundingBox = BoundingBox.FromSegments(weld.UpperCapSideSegments);

            // Unlike the lower cap, this converts to the scan axis unit. The result is the same
            // after UpdateUnit has run.
            double conversionUnit = UnitUtils.GetConversionFactor(UnitType.Millimeter, ScanAxisStart.Unit);
            weldUpperCapAreaBoundingBox.ApplyConversionFactor(conversionUnit);

            return weldUpperCapAreaBoundingBox;
        }

        /// <summary>
        /// The list is taken once with ToList. An empty list gives a fixed box built from −1 and 1,
        /// and still returns true. Only the pulser wedge is measured here, and MarginPercentage is
        /// applied once after all probes.
        /// </summary>
        private bool AddProbesProbeWedgeManager(IEnumerable<IProbeSolids> probeSolids, BoundingBox box)
        {
            if (probeSolids == null)
                return false;
            var probes = probeSolids.ToList();
            if (probes.Count > 0)
            {
                foreach (var probe in probes)
                {
                    // Null entries are skipped without adding the origin.
                    if (probe == null)
                        continue;
                    //Adding origin point (0, 0, 0)
                    box.AddPoint(0, 0, 0);

                    //Pulser element first
                    //Pulser element last
                    //Receiver element first
                    //Receiver element last
                    //Pulser wedge
                    CalculateElementsBoundingBox(probe.PulserElementSolids, box);
                    CalculateElementsBoundingBox(probe.ReceiverElementSolids, box);
                    CalculateWedgeBoundingBox(probe.PulserWedgeSolid, box);
                }
                box.AddMargin(MarginPercentage);
            }
            else
            {
                box.SetAll(-1, 1, -1, 1, -1, 1);
            }
            return true;
        }

        /// <summary>
        /// Only groups whose formation is total focusing add to the box. Each one widens index and
        /// depth to its computation zone; scan is left alone.
        /// </summary>
        private static void AddTfmFormation(IEnumerable<IGroup> groups, BoundingBox box)
        {
            if (groups == null)
                return;
            foreach (var group in groups)
            {
                if (group.FormationSettings.Type.Value != FormationType.TotalFocusingMethod)
                    continue;
                var computationZone = group.FormationSettings.TotalFocusingMethod.Value.ComputationZone;
                // The zone converts after the scan plan hears of a unit switch: each extent is
                // converted from its own unit to the shown one.
                var unit = Units.Instance.DistanceUnitType.Value;
                box.AddIndexMin(UnitUtils.Convert(computationZone.VolumetricIndexMinimum.Value, computationZone.VolumetricIndexMinimum.Unit, unit));
                box.AddIndexMax(UnitUtils.Convert(computationZone.VolumetricIndexMaximum.Value, computationZone.VolumetricIndexMaximum.Unit, unit));
                box.AddDepthMin(UnitUtils.Convert(computationZone.VolumetricDepthMinimum.Value, computationZone.VolumetricDepthMinimum.Unit, unit));
                box.AddDepthMax(UnitUtils.Convert(computationZone.VolumetricDepthMaximum.Value, computationZone.VolumetricDepthMaximum.Unit, unit));
            }
        }

        /// <summary>
        /// Each probe is measured in its own box, padded with AddMargin(10), then merged. This
        /// keeps one probe's margin from scaling with the others. Both wedges are included here.
        /// </summary>
        private static void AddProbesScanPlan(IEnumerable<IProbeSolids> probeSolids, BoundingBox box)
        {
            if (probeSolids == null)
                return;

            var probes = probeSolids.ToList();
            if (probes.Count <= 0)
                return;
            foreach (var probe in probes)
            {
                if (probe == null)
                    continue;
                //Adding origin point (0, 0, 0)
                box.AddPoint(0, 0, 0);

                var probeBox = new BoundingBox();

                CalculateElementsBoundingBox(probe.PulserElementSolids, probeBox);
                CalculateElementsBoundingBox(probe.ReceiverElementSolids, probeBox);
                CalculateWedgeBoundingBox(probe.PulserWedgeSolid, probeBox);
                CalculateWedgeBoundingBox(probe.ReceiverWedgeSolid, probeBox);

                probeBox.AddMargin(10);
                box.AddBox(probeBox);
            }
        }

        private static void AddSpecimen(ISpecimen specimen, BoundingBox box)
        {
            //Specimen
            if (specimen == null)
                return;
            CalculateTransformableSolidBoundingBox(specimen.Geometry, box);
        }

        /// <summary>
        /// Only the first and last element solids are added, so elements in between never widen the
        /// box. An empty list gives null for both, and nothing is added.
        /// </summary>
        private static void CalculateElementsBoundingBox(IObservableList<ITransformableSolid> elements, BoundingBox box)
        {
            if (elements == null)
                return;

            CalculateTransformableSolidBoundingBox(elements.FirstOrDefault(), box);
            CalculateTransformableSolidBoundingBox(elements.LastOrDefault(), box);
        }

        private static void CalculateWedgeBoundingBox(ITransformableSolid wedge, BoundingBox box)
        {
            if (wedge == null)
                return;
            //Add top, side and end contours
            var matrix = wedge.TransformationMatrix?.Value;
            CalculateContourBoundingBox(wedge.Top?.Value, matrix, box);
            CalculateContourBoundingBox(wedge.Side?.Value, matrix, box);
            CalculateContourBoundingBox(wedge.End?.Value, matrix, box);
        }

        private static void CalculateContourBoundingBox(FoundationCLI.Geometry3D.IContour contour, FoundationCLI.Geometry3D.TransformationMatrix transformationMatrix, BoundingBox box)
        {
            if (contour == null)
                return;
            if (transformationMatrix == null)
                return;
            var transformedContour = contour.Transform(transformationMatrix);
            box.AddContour(transformedContour);
        }

        /// <summary>
        /// Nothing is added unless the box, the solid and its transformation matrix are all
        /// present. The solid is transformed before its contour is taken, so points land in scene
        /// coordinates.
        /// </summary>
        private static void CalculateTransformableSolidBoundingBox(ITransformableSolid solid, BoundingBox box)
        {
            if (box == null)
                return;
            if (solid?.Solid?.Value == null)
                return;
            if (solid.TransformationMatrix?.Value == null)
                return;
            var contour = solid.Solid.Value.Transform(solid.TransformationMatrix.Value).GetContour();
            box.AddContour(contour);
        }
    }
}
