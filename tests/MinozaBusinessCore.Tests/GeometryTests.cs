using System;
using System.Collections.Generic;
using BaseUtil.Net.Lock;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Specimen;
using Minoza.BusinessCore.Volumetry;
using Minoza.Model.UltrasoundTechnology;
using Xunit;

namespace MinozaBusinessCore.Tests
{
    /// <summary>
    /// Specimen geometry, ray tracing, beam spread and volumetry, run through the specimens the
    /// factory makes (their volumetry shapes are in metres, the depth axis pointing into the part).
    /// </summary>
    public class GeometryTests
    {
        private const double Angle45 = Math.PI / 4;

        // Skew 90 degrees sends the beam along the index axis (+Y).
        private const double IndexSkew = Math.PI / 2;

        [Fact]
        public void Plate_A45DegreeShearWaveSkipsAt50MillimetresIndex()
        {
            var plate = (Specimen)new SpecimenFactory().CreateDefaultPlate();
            Assert.Equal(25, plate.Plate.Thickness.Value, 6); // mm, mild steel
            double shearVelocity = plate.GetPart().MaterialClass.ShearWaveVelocity.Value; // m/s

            // The echo of a full skip comes back after the time the shear wave takes over both legs,
            // out and back; half of that path bounds the trace.
            double timeOfFlight = 2 * (2 * 0.025 / Math.Cos(Angle45)) / shearVelocity;
            IReadOnlyList<LineSegment> legs = plate.CalculateBeamLegs(new Point(0, 0, 0), IndexSkew, Angle45, timeOfFlight * shearVelocity / 2, 1u);

            Assert.Equal(2, legs.Count);
            AssertPoint(0, 0.025, 0.025, legs[0].SecondPoint); // back wall at 25 mm index
            AssertPoint(0, 0.050, 0, legs[1].SecondPoint); // skip at 50 mm index
        }

        [Fact]
        public void Pipe_ARayFromTheOuterSurfaceMeetsTheInnerWallWhereTheCircleGeometrySays()
        {
            // The default pipe: outer diameter 300 mm, wall 10 mm, its axis along Y through
            // (0, y, R), so its top line is x = 0, z = 0.
            var pipe = (Specimen)new SpecimenFactory().CreateDefaultPipe();
            double outer = pipe.Pipe.OuterRadius.Value / 1000;
            double inner = pipe.Pipe.InnerRadius.Value / 1000;

            IReadOnlyList<LineSegment> legs = pipe.CalculateBeamLegs(new Point(0, 0, 0), 0, Angle45, 1u);

            // From a point of the outer circle at angle a to the normal, the chord meets the inner
            // circle after R cos a - sqrt(r^2 - R^2 sin^2 a).
            double sine = Math.Sin(Angle45);
            double toInnerWall = outer * Math.Cos(Angle45) - Math.Sqrt(inner * inner - outer * outer * sine * sine);
            LineSegment leg = Assert.Single(legs);
            Assert.Equal(toInnerWall, leg.Length, 9);
            AssertPoint(toInnerWall * sine, 0, toInnerWall * Math.Cos(Angle45), leg.SecondPoint);
            Assert.Equal(inner, Math.Sqrt(Math.Pow(leg.SecondPoint.X, 2) + Math.Pow(leg.SecondPoint.Z - outer, 2)), 9);
        }

        [Fact]
        public void Plate_AWeldAddedAtRunTimeCentresThePlateOnTheWeld()
        {
            // The default 300 x 300 x 25 mm plate has no weld, so it starts at index 0; with a
            // weld it is centred on it (mm).
            var plate = ((Specimen)new SpecimenFactory().CreateDefaultPlate()).Plate;
            Assert.Equal(150, ((RectangularPrism)plate.Shape.Value).Centroid.Y, 9);

            plate.HasWeld.Value = true;

            Assert.Equal(0, ((RectangularPrism)plate.Shape.Value).Centroid.Y, 9);
        }

        [Fact]
        public void Pipe_AfterAnAxialScanTheDefaultCurvedPlateMapsPositionsAsScannedAroundThePipe()
        {
            // Switching from an axially scanned pipe to a curved plate applies the default
            // circumferential setup: a surface position then is its own volumetric position.
            var specimen = (Specimen)new SpecimenFactory().CreateDefaultPipe();
            specimen.Pipe.ScanOrientation.Value = Minoza.Model.Specimen.ScanOrientation.Axial;
            specimen.PartType.Value = Minoza.Model.Specimen.PartType.CurvedPlate;

            Assert.Equal(Minoza.Model.Specimen.ScanOrientation.Circumferential, specimen.Pipe.ScanOrientation.Value);
            AssertPoint(0, 0.05, 0, specimen.Pipe.VolumetricPositionConverter.ConvertToVolumetricPoint(new Point(0, 0.05, 0)));
        }

        [Fact]
        public void PlateCScan_AnASampleIsPlacedAtTheDepthAndIndexOfTheRay()
        {
            var plate = (Specimen)new SpecimenFactory().CreateDefaultPlate();
            IReadOnlyList<LineSegment> legs = plate.CalculateBeamLegs(new Point(0, 0, 0), IndexSkew, Angle45, 2u);
            var velocities = new Velocities { Wedge = 2330, Specimen = plate.GetPart().MaterialClass.ShearWaveVelocity.Value };

            // A sample one and a half legs down the sound path: half way up the second leg.
            double halfPath = 1.5 * 0.025 / Math.Cos(Angle45);
            float time = (float)(2 * halfPath / velocities.Specimen);

            float depth = CreateCScanGenerator(legs, velocities, UltrasoundPositionCorrectionType.VolumeDepth).ConvertValue(time);
            float index = CreateCScanGenerator(legs, velocities, UltrasoundPositionCorrectionType.VolumeIndex).ConvertValue(time);
            float straightDepth = CreateCScanGenerator(legs, velocities, UltrasoundPositionCorrectionType.AngleCorrectedDepth).ConvertValue(time);

            Assert.Equal(0.0125, depth, 5);
            Assert.Equal(0.0375, index, 5);
            Assert.Equal(0.0375, straightDepth, 5); // the depth a straight beam would give
        }

        [Fact]
        public void FocalPoints_APointOffTheProbeAxisTurnsWithTheProbeSkew()
        {
            // The probe at scan 100 mm, index 50 mm; a focal point 20 mm along its primary axis,
            // 4 mm along its secondary axis, 10 mm deep. At skew 90 the primary axis points along
            // +index and the secondary along -scan: (96, 70, 10) mm; at skew 270, (104, 30, 10) mm.
            var plate = (Specimen)new SpecimenFactory().CreateDefaultPlate();
            var beam = new Beam(45, 90, plate.CalculateBeamLegs(new Point(0, 0, 0), IndexSkew, Angle45, 2u));
            var positioning = new ProbePositioning(new ProbeAssemblyIdentifier(53), false, new NotificationLock(null));
            var rayTracing = new RayTracingAccessor();
            foreach (var (skew, scan, index) in new[] { (90, 0.096, 0.070), (270, 0.104, 0.030) })
            {
                positioning.SetSkewAngle(skew);
                positioning.SetScanOffset(0.1);
                positioning.SetIndexOffset(0.05);
                rayTracing.Update(new BeamFormation(new[] { beam }), FormationType.Sectorial, plate, new[] { 0.01 }, new[] { new Point(0.02, 0.004, 0.01) }, positioning);
                var focus = Assert.Single(rayTracing.FocalPoints);
                Assert.Equal(scan, focus.Scan, 6);
                Assert.Equal(index, focus.Index, 6);
                Assert.Equal(0.01, focus.Depth, 6);
            }
        }

        [Fact]
        public void BeamSpreadUpdater_TheTofdSpreadWidensWithDepth()
        {
            // A TOFD pair of 5 MHz probes with 6.35 mm round elements on 45 degree longitudinal wedges,
            // 34 mm apart on the default 25 mm plate (crossing at 17 mm), the pulser facing +index.
            var plate = (Specimen)new SpecimenFactory().CreateDefaultPlate();
            var probe = new ConventionalProbe
            {
                Pulser = new ConventionalTransducer { InspectionFrequency = 5e6, RoundElement = new ConventionalRoundElement { Diameter = 0.00635 } },
                Wedge = new ConventionalWedge { Angle = 45, Velocity = 2330, Delay = 5e-6, WaveType = WaveType.Longitudinal, Offset = new ConventionalWedgeOffset() },
            };
            var identifier = new ProbeAssemblyIdentifier(1);
            var pulserPositioning = new ProbePositioning(identifier, false, new NotificationLock(null));
            var receiverPositioning = new ProbePositioning(identifier, true, new NotificationLock(null));
            pulserPositioning.SetIndexOffset(-0.017); // m
            receiverPositioning.SetIndexOffset(0.017);
            var beamPositioningFactory = new BeamPositioningFactory(null);
            var lineSegmentsFactory = new LineSegmentsFactory(() => plate, () => beamPositioningFactory);
            var assembly = new ConventionalProbeAssemblyParameters(probe, pulserPositioning, probe, receiverPositioning, lineSegmentsFactory, plate, null);
            assembly.SetHasReceiver(true);

            // The central ray of the pulser, traced and handed to the spread the way the group does.
            var beamPositioning = beamPositioningFactory.CreateConventionalBeamPositioning(pulserPositioning, probe.Wedge.Angle, 0, probe.Wedge.Offset.Primary, null);
            Beam beam = BeamLegsGenerator.GenerateBeam(beamPositioning, plate, 0, plate.GetPart().MaterialClass.LongitudinalVelocity.Value, 2);
            var rayTracing = new RayTracingAccessor();
            rayTracing.Update(new BeamFormation(new[] { beam }), FormationType.Sectorial, plate, null, null, pulserPositioning);
            var updater = new BeamSpreadUpdater(new ConventionalTransducerBuilder(new FrequencyCapabilities(1e5, 2e7, 1e3)));
            rayTracing.BeamSpreadUpdater = updater;
            updater.SetSpecimen(plate, plate);
            updater.SetWaveType(WaveType.Longitudinal);
            updater.SetBeamSpreadCalculator(TofdBeamSpreadCalculator.CalculateSpread);
            updater.SetProbeAssembly(assembly, pulserPositioning);

            // The two edges leave the surface a little apart and are far apart where the centre ray
            // reaches the crossing depth; the outline between them stops at the back wall.
            ILegSpread pulser = rayTracing.BeamSpread.Value.Spreads[0];
            Assert.Equal(0.017, pulser.CenterSpread.SecondPoint.Z, 6);
            double atSurface = pulser.NegativeSpread.FirstPoint.CalculateDistance(pulser.PositiveSpread.FirstPoint);
            double atCrossingDepth = pulser.NegativeSpread.SecondPoint.CalculateDistance(pulser.PositiveSpread.SecondPoint);
            Assert.True(atCrossingDepth > 5 * atSurface, $"spread {atSurface} m at the surface, {atCrossingDepth} m at the crossing depth");
            Assert.All(pulser.Contour.Segments, segment => Assert.InRange(segment.SecondPoint.Z, 0, 0.025 + 1e-9));
        }

        [Fact]
        public void DefaultProbeHelper_TwoProbesAndTwoWedgesWithNoModelAreEqual()
        {
            // New ones have an empty model list and all other values alike, so each pair is equal.
            Assert.True(DefaultProbeHelper.AreProbesEqual(Technology.ConventionalUltrasound, new DefaultProbeHelper.DefaultProbe(), new DefaultProbeHelper.DefaultProbe()));
            Assert.True(DefaultProbeHelper.AreWedgesEqual(new DefaultProbeHelper.DefaultWedge(), new DefaultProbeHelper.DefaultWedge()));
        }

        [Fact]
        public void Wedge_ARoofWedgeWiderThanThePipeIsBuiltAsOnAPlate()
        {
            // A 20 mm wide roof-type wedge on a 10 mm pipe falls back to the plate, where its
            // contact face is flat.
            var measure = new GeometryUtils.WedgeMeasure { Angle = 45, Width = 0.02, Height = 0.02, Length = 0.04, WedgePart = Minoza.Model.Probe.WedgePartType.CircumferentialOutsideDiameter, IsDual = true };
            var offsets = new GeometryUtils.WedgeOffsets { Primary = 0.035, Tertiary = 0.01 };
            ISolid solid = GeometryUtils.CreateWedgeGeometry(measure, offsets, new GeometryUtils.PipeCurvature { OuterRadius = 0.005 });

            // At 45° from the exit point (35, -10) mm: D at 35 - (20 - 10) = 25 mm back on the top,
            // C at 10 - (40 - 35) = 5 mm up on the back end.
            Assert.Equal(2, solid.Polygons.Count);
            IReadOnlyList<Point> side = solid.Polygons[0].Corners;
            AssertPoint(-0.04, -0.01, -0.005, side[2]);
            AssertPoint(-0.025, -0.01, -0.02, side[3]);
        }

        [Fact]
        public void MergedSolid_AListenerOfASubSolidChangeReadsTheNewMerge()
        {
            // The wedge's solid is set after the first merge (of nothing): the merged solid read in
            // the change notification holds the wedge's surfaces.
            var wedge = new BaseUtil.Net.Value.Builder.ObservableValueBuilder<ISolid>().SetValue(GeometryUtils.CreateEmptySolid()).BuildResult("Wedge");
            var merged = new TransformableSolidMerged(new[] { wedge }, () => null);
            Assert.Empty(merged.Solid.Value.Surfaces);
            ISolid read = null;
            merged.Solid.ValueChanged += (sender, e) => read = merged.Solid.Value;

            var measure = new GeometryUtils.WedgeMeasure { Angle = 45, Width = 0.02, Height = 0.02, Length = 0.04 };
            wedge.SetValue(GeometryUtils.CreateWedgeGeometry(measure, new GeometryUtils.WedgeOffsets { Primary = 0.035, Tertiary = 0.01 }, null));
            Assert.NotEmpty(read.Surfaces);
        }

        private static VolumetricPlateCScanGenerator CreateCScanGenerator(IReadOnlyList<LineSegment> legs, Velocities velocities, UltrasoundPositionCorrectionType correctionType)
        {
            return new VolumetricPlateCScanGenerator(45, 90, legs, velocities, 0, new Point(), false, correctionType);
        }

        private static void AssertPoint(double x, double y, double z, Point point)
        {
            Assert.Equal(x, point.X, 9);
            Assert.Equal(y, point.Y, 9);
            Assert.Equal(z, point.Z, 9);
        }
    }
}
