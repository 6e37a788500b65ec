using System.Globalization;
using System.IO;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Builder;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Display;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Xunit;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using ModelSpecimen = Minoza.Model.Specimen.Specimen;
using ModelWeld = Minoza.Model.Specimen.Weld;
using PartType = Minoza.Model.Specimen.PartType;
using ScanOrientation = Minoza.Model.Specimen.ScanOrientation;

namespace MinozaModelImplementation.Tests
{
    public class SpecimenTests
    {
        [Fact]
        public void APlateWithAVWeldGivesItsLeftAndRightSideSegmentsAndAPipeAndAMaterialCanBeChosen()
        {
            using (var environment = new ModelEnvironment())
            {
                var specimen = environment.Controller.Specimen;
                specimen.SetSpecimenType(PartType.Plate, ScanOrientation.Axial, true, true);
                specimen.Plate.Thickness.Value = 25;

                var left = specimen.WeldGeometry.LeftSideSegments;
                var right = specimen.WeldGeometry.RightSideSegments;
                Assert.Equal(2, left.Count);
                Assert.Equal(2, right.Count);
                Assert.True(left[0].FirstPoint.Y < 0);
                Assert.Equal(-left[0].FirstPoint.Y, right[0].FirstPoint.Y, 6);
                Assert.Equal(25.0, ModelWeld.FindEndSegmentPoint(left).Z, 6);
                Assert.Equal(25.0, ModelWeld.FindEndSegmentPoint(right).Z, 6);

                // VOffset on 28 mm: the 2 mm land 2 mm left of the axis, then the 26 mm hot pass
                // at 30° out to 2 + 26 tan 30° = 17.011 mm.
                specimen.Plate.Thickness.Value = 28;
                specimen.Weld.Template.Value = WeldTemplateType.VOffset;
                Assert.Equal(-2, ModelWeld.FindEndSegmentPoint(specimen.WeldGeometry.LeftSideSegments).Y, 6);
                Assert.Equal(-17.011, ModelWeld.FindStartSegmentPoint(specimen.WeldGeometry.LeftSideSegments).Y, 3);
                // U right after it, as from V: no offset, a 0.230769 x 26 = 6 mm rounded hot pass.
                specimen.Weld.Template.Value = WeldTemplateType.U;
                Assert.Equal(0, specimen.Weld.Offset.Value, 6);
                Assert.Equal(-6, ModelWeld.FindStartSegmentPoint(specimen.WeldGeometry.LeftSideSegments).Y, 4);

                // A 168.3 mm pipe with a 10.97 mm wall: its outer arc is pi x 168.3 = 528.73 mm.
                specimen.SetSpecimenType(PartType.Pipe, ScanOrientation.Circumferential, false, false);
                specimen.Pipe.OuterDiameter.Value = 168.3;
                specimen.Pipe.Thickness.Value = 10.97;
                Assert.Equal(10.97, specimen.Pipe.Thickness.Value, 6);
                Assert.Equal(528.73, specimen.Pipe.AngularOpeningCircumference.Value, 2);
                // In imperial its outside diameter is 168.3 / 25.4 = 6.626 in; 7 in typed is 177.8 mm in metric.
                try
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Imperial;
                    Assert.Equal(6.626, specimen.Pipe.OuterDiameter.Value, 3);
                    specimen.Pipe.OuterDiameter.Value = 7;
                    // V chosen on a 1.25 in plate: its caps take the 0.3125 in HAZ as 7.9375 mm, the
                    // upper one 25.1137 mm (0.98873 in), the lower one 7.9375 mm (0.3125 in).
                    specimen.SetSpecimenType(PartType.Plate, ScanOrientation.Axial, true, true);
                    specimen.Plate.Thickness.Value = 1.25;
                    specimen.Weld.Template.Value = WeldTemplateType.V;
                    Assert.Equal(0.98873, specimen.Weld.UpperCap.Width.Value, 5);
                    Assert.Equal(0.3125, specimen.Weld.LowerCap.Width.Value, 5);
                    specimen.SetSpecimenType(PartType.Pipe, ScanOrientation.Circumferential, false, false);
                }
                finally
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Metric;
                }
                Assert.Equal((UnitType.Millimeter, 177.8), (specimen.Pipe.OuterDiameter.Unit, System.Math.Round(specimen.Pipe.OuterDiameter.Value, 6)));

                // The shear-wave group takes the chosen material's shear velocity.
                var groupVelocity = environment.Controller.Devices.Items[0].Groups[0].Velocity.TotalVelocity;
                Assert.Equal(3240, groupVelocity.Value, 6);
                specimen.Material.Value = specimen.Material.AvailableValues.Single(material => material.Key.Value == "Aluminium");
                Assert.Equal(3130, groupVelocity.Value, 6);
                specimen.Material.Value = specimen.Material.AvailableValues.Single(material => material.Key.Value == "Copper");
                Assert.Equal(2260, groupVelocity.Value, 6);
            }
        }

        [Fact]
        public void ADxfProfileOfOneLineGivesOneSegmentAndItsArcsTurnAsDxfSaysInMillimetres()
        {
            var factory = new SpecimenFactory();
            var business = new ObservableValueBuilder<ISpecimen>().SetValue(factory.CreateDefaultPlate()).BuildResult("Specimen");
            var specimen = new ModelSpecimen(factory, business);
            var path = Path.Combine(Path.GetTempPath(), "Profile-" + System.Guid.NewGuid().ToString("N") + ".dxf");
            try
            {
                File.WriteAllLines(path, new[] { "0", "SECTION", "2", "ENTITIES", "0", "LINE", "10", "0", "20", "0", "30", "0", "11", "10", "21", "5", "31", "0", "0", "ENDSEC", "0", "EOF" });

                var result = specimen.CustomWeldOverlay.TryBuildFromDxfFile(path);

                Assert.Equal(DxfResult.ResultType.Ok, result.Result);
                Assert.Single(specimen.CustomWeldOverlay.Segments);
                Assert.True(specimen.CustomWeldOverlay.IsValid.Value);

                // Two 15 mm lines joined by an arc about (0, 15) of radius 10 mm from 0 to 180
                // degrees, counter-clockwise as DXF turns: it bulges up to 25 mm, so with the top
                // edge at depth 0 its apex is at depth 0, 25 mm above the lines' bottom ends.
                File.WriteAllLines(path, Profile(1, new string[0]));
                Assert.Equal(DxfResult.ResultType.Ok, specimen.CustomWeldOverlay.TryBuildFromDxfFile(path).Result);
                var arc = (ArcSegment)specimen.CustomWeldOverlay.Segments[1];
                var apex = Assert.Single(arc.CalculateIntersection(new LineSegment(new Point(0, 0, -100), new Point(0, 0, 100))).IntersectionPoints);
                Assert.Equal(0.0, apex.Z, 6);
                Assert.Equal(25.0, specimen.CustomWeldOverlay.Segments[0].FirstPoint.Z, 6);
                // The right line's bottom end moved from (10, 0) to (8, 0) mm, its top end and the
                // outline's extent kept: the overlay saved before differs from the one now.
                var before = specimen.ExtractSetup();
                var moved = Profile(1, new string[0]);
                moved[System.Array.LastIndexOf(moved, "11") + 1] = "8";
                File.WriteAllLines(path, moved);
                Assert.Equal(DxfResult.ResultType.Ok, specimen.CustomWeldOverlay.TryBuildFromDxfFile(path).Result);
                Assert.False(before.Equals(specimen.ExtractSetup()));
                // An arc about (10, 10) of radius 10 from 300 to 60 degrees beside a line from (0, 0)
                // to (0, 20): counter-clockwise it spans 120 degrees, 10 x 2 pi / 3 = 20.944 mm, and
                // passes 0 degrees, so at its centre's depth (10) it lies 10 mm right of it (Y = 10).
                File.WriteAllLines(path, new[] { "0", "SECTION", "2", "ENTITIES", "0", "LINE", "10", "0", "20", "0", "30", "0", "11", "0", "21", "20", "31", "0",
                    "0", "ARC", "10", "10", "20", "10", "30", "0", "40", "10", "50", "300", "51", "60", "0", "ENDSEC", "0", "EOF" });
                Assert.Equal(DxfResult.ResultType.Ok, specimen.CustomWeldOverlay.TryBuildFromDxfFile(path).Result);
                arc = (ArcSegment)specimen.CustomWeldOverlay.Segments[1];
                Assert.Equal(20.944, arc.Length, 3);
                var side = Assert.Single(arc.CalculateIntersection(new LineSegment(new Point(0, -100, 10), new Point(0, 100, 10))).IntersectionPoints);
                Assert.Equal(10.0, side.Y, 6);
                // Its scale is kept within 0..1000 % and its rotation within -360..360 degrees.
                specimen.CustomWeldOverlay.Scale.Value = -10;
                specimen.CustomWeldOverlay.RotationAngle.Value = -400;
                Assert.Equal((0.0, -360.0), (specimen.CustomWeldOverlay.Scale.Value, specimen.CustomWeldOverlay.RotationAngle.Value));
                // The 20 x 20 mm drawing at 150 %, shown 30 x 30, saved and applied: shown 30 x 30
                // at 150 % again, and 20 mm wide at 100 %.
                specimen.CustomWeldOverlay.Scale.Value = 150;
                specimen.ApplySetup(specimen.ExtractSetup());
                Assert.Equal((30.0, 30.0), (specimen.CustomWeldOverlay.Width.Value, specimen.CustomWeldOverlay.Thickness.Value));
                specimen.CustomWeldOverlay.Scale.Value = 100;
                Assert.Equal(20.0, specimen.CustomWeldOverlay.Width.Value, 6);
                // Flipped vertically in inches, its line from depth 20 to 0 runs from 0 to 20 mm.
                try
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Imperial;
                    specimen.CustomWeldOverlay.FlipVertical();
                }
                finally
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Metric;
                }
                var flipped = specimen.CustomWeldOverlay.Segments[0].Transform(specimen.CustomWeldOverlay.TransformationMatrix.Value);
                Assert.Equal(new[] { 0.0, 20 }, new[] { flipped.FirstPoint.Z, flipped.SecondPoint.Z }.Select(mm => System.Math.Round(mm, 4)));
                // Moved 10 and 5 mm, then saved and applied while shown in inches (0.393701 and
                // 0.19685 in): moved 10 and 5 mm again (was 0.393701 and 0.19685 mm).
                (specimen.CustomWeldOverlay.TranslateX.Value, specimen.CustomWeldOverlay.TranslateY.Value) = (10, 5);
                try
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Imperial;
                    specimen.ApplySetup(specimen.ExtractSetup());
                }
                finally
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Metric;
                }
                Assert.Equal((10.0, 5.0), (specimen.CustomWeldOverlay.TranslateX.Value, specimen.CustomWeldOverlay.TranslateY.Value));

                // The same profile in inches, a tenth of its size: the arc's radius of 1 in is
                // 25.4 mm, and it meets the lines, 25.4 mm either side of its centre. A spline from
                // (1, 1.5) to (-1, 1.5) in joins the lines' top ends: (±25.4, 25.4) mm, 1 in under the apex.
                var inches = Profile(0.1, new[] { "0", "SECTION", "2", "HEADER", "9", "$INSUNITS", "70", "1", "0", "ENDSEC" }).ToList();
                inches.InsertRange(inches.Count - 4, new[] { "0", "SPLINE", "10", "1", "20", "1.5", "30", "0", "10", "-1", "20", "1.5", "30", "0" });
                File.WriteAllLines(path, inches);
                Assert.Equal(DxfResult.ResultType.Ok, specimen.CustomWeldOverlay.TryBuildFromDxfFile(path).Result);
                var segments = specimen.CustomWeldOverlay.Segments;
                arc = (ArcSegment)segments[1];
                Assert.Equal(25.4, arc.Radius, 4);
                Assert.Equal(segments[2].FirstPoint.Y, arc.FirstPoint.Y, 4);
                Assert.Equal(segments[2].FirstPoint.Z, arc.FirstPoint.Z, 4);
                Assert.Equal(segments[0].SecondPoint.Y, arc.SecondPoint.Y, 4);
                Assert.Equal(segments[0].SecondPoint.Z, arc.SecondPoint.Z, 4);
                var spline = segments[3];
                Assert.Equal(new[] { 25.4, 25.4, -25.4, 25.4 }, new[] { spline.FirstPoint.Y, spline.FirstPoint.Z, spline.SecondPoint.Y, spline.SecondPoint.Z }.Select(mm => System.Math.Round(mm, 4)));

                // A lone closed spline through (10, 0), (0, 5), (-10, 0) mm closes from its last
                // point back to its first: (-10, 0) to (10, 0), 5 - 0 = 5 mm under the top edge.
                File.WriteAllLines(path, new[] { "0", "SECTION", "2", "ENTITIES", "0", "SPLINE", "70", "1", "10", "10", "20", "0", "30", "0", "10", "0", "20", "5", "30", "0", "10", "-10", "20", "0", "30", "0", "0", "ENDSEC", "0", "EOF" });
                Assert.Equal(DxfResult.ResultType.Ok, specimen.CustomWeldOverlay.TryBuildFromDxfFile(path).Result);
                var closing = specimen.CustomWeldOverlay.Segments.Last();
                Assert.Equal(new[] { -10.0, 5, 10, 5 }, new[] { closing.FirstPoint.Y, closing.FirstPoint.Z, closing.SecondPoint.Y, closing.SecondPoint.Z }.Select(mm => System.Math.Round(mm, 4)));
            }
            finally
            {
                File.Delete(path);
                specimen.Dispose();
            }
        }

        [Fact]
        public void OnAnAxialPipeThePairsSeparationIsTheArcBetweenEntryPointsWhoseBeamsCrossAtTheDepth_OnABarTooThinItStaysANumber()
        {
            using (var environment = new ModelEnvironment())
            {
                // A conventional pair, the pulser on a 45° wedge, then an axial pipe of 200 mm
                // with a 20 mm wall: the default crossing depth, 66 %, is 13.2 mm.
                var assembly = environment.Controller.Devices.Items[0].ConventionalTechnology.Connector.AddProbeAssembly();
                assembly.HasReceiver = true;
                var sources = environment.Controller.ProbeSources;
                var wedge = sources.ProbeFactory.CreateEditable(new Minoza.Model.Probe.ProbeKey(Minoza.Model.Probe.ProbeKeyType.Wedge, "W45", "W01", "1", "", "", Minoza.Model.Probe.ProbeConfigurationType.SingleElement));
                wedge.SingleElementWedge.Angle.Value = 45;
                sources.UserSource.Add(wedge);
                assembly.Pulser.ConfiguredWedge.Value = sources.UserSource[wedge.ProbeKey];
                var specimen = environment.Controller.Specimen;
                specimen.SetSpecimenType(PartType.Pipe, ScanOrientation.Axial, false, false);
                specimen.Pipe.OuterDiameter.Value = 200;
                specimen.Pipe.Thickness.Value = 20;
                Assert.Equal(13.2, assembly.CrossingDepth.Value, 6);
                // By hand, 2R (asin(R sin a / (R - x)) - a) = 200 (asin(70.711 / 86.8) - 0.785398)
                // = 200 (0.952107 - 0.785398) = 33.342 mm of arc.
                Assert.Equal(33.342, assembly.ProbeSeparation.Value, 3);

                // An axial bar of 100 mm: the default 66 % of the 50 mm radius is 33 mm, which a
                // 45° beam never reaches (50 sin 45° / 17 > 1); the separation stays a number.
                specimen.SetSpecimenType(PartType.Bar, ScanOrientation.Axial, false, false);
                specimen.Bar.ScanOrientation.Value = ScanOrientation.Axial;
                specimen.Bar.Diameter.Value = 100;
                Assert.Equal(33, assembly.CrossingDepth.Value, 6);
                Assert.False(double.IsNaN(assembly.ProbeSeparation.Value));
            }
        }

        /// <summary>
        /// Lines from (-10, 0) to (-10, 15) and from (10, 15) to (10, 0), joined by an arc about
        /// (0, 15) of radius 10 from 0 to 180 degrees, all scaled by the factor.
        /// </summary>
        private static string[] Profile(double scale, string[] header)
        {
            string n(double value) => (value * scale).ToString(CultureInfo.InvariantCulture);
            return header.Concat(new[] { "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "10", n(-10), "20", n(0), "30", "0", "11", n(-10), "21", n(15), "31", "0",
                "0", "ARC", "10", n(0), "20", n(15), "30", "0", "40", n(10), "50", "0", "51", "180",
                "0", "LINE", "10", n(10), "20", n(15), "30", "0", "11", n(10), "21", n(0), "31", "0",
                "0", "ENDSEC", "0", "EOF" }).ToArray();
        }

        [Fact]
        public void AThickerPlateMovesBothThicknessLimits()
        {
            using (var environment = new ModelEnvironment())
            {
                // The default 25 mm plate made 200 mm: a minimum of 0.25 x 200 = 50 mm, above the old maximum, and a maximum of 1.05 x 200 = 210 mm.
                environment.Controller.Specimen.Plate.Thickness.Value = 200;
                var thickness = environment.Controller.Devices.Items[0].Groups[0].ThicknessSettings;
                Assert.Equal(new[] { 50.0, 210.0 }, new[] { thickness.ThicknessMinimum.Value, thickness.ThicknessMaximum.Value }.Select(mm => System.Math.Round(mm, 6)));
            }
        }
    }
}
