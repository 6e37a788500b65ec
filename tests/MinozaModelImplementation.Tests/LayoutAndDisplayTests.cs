using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Setup;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class LayoutAndDisplayTests
    {
        [Fact]
        public void TheABLayoutSplitsAnAScanAndABScanAndConvertsToTheModelTree()
        {
            var setup = LayoutDispositionDatabase.CreateAB();
            Assert.Equal("AB", setup.DebugName);
            Assert.NotNull(setup.Split.ScanChildNodes.First().AScanDescriptor);
            Assert.NotNull(setup.Split.ScanChildNodes.Last().BScanDescriptor);

            var layout = SetupLayoutDispositionConverter.Convert(setup);
            Assert.Equal("AB", layout.DebugName);
            var split = Assert.IsType<LayoutSplit>(layout.Root);
            Assert.Equal(Orientation.Vertical, split.Orientation);
            Assert.Equal(3, split.ChildNodes.Count);
            Assert.All(split.ChildNodes, node => Assert.Equal(NodeType.Area, node.NodeType));
            Assert.Equal(3, split.ChildNodes[1].Width.MaximumPixels);
            Assert.Equal(2f, split.ChildNodes[2].Width.LayoutProportion);
        }

        [Fact]
        public void TheRayTracingOfTheSectorialBeamAt45DegreesSkipsAt50MillimetresInTheDefault25MillimetrePlate()
        {
            using (var environment = new ModelEnvironment())
            {
                var sectorial = environment.Controller.Devices.Items[0].Groups[0].FormationSettings.Sectorial.Value;
                Assert.Equal(40.0, sectorial.FirstBeamAngle.Value, 6);
                Assert.Equal(1.0, sectorial.BeamAngleStep.Value, 6);

                var legs = sectorial.RayTracing.Lines[5];
                Assert.Equal(2, legs.Count);
                Assert.Equal(25.0, legs[0].End.Depth, 4);
                Assert.Equal(0.0, legs[1].End.Depth, 4);
                // The default probe is skewed 90°: its in-plane beams run along the index axis.
                Assert.Equal(50.0, Math.Abs(legs[1].End.Index - legs[0].Start.Index), 4);
                Assert.Equal(legs[0].Start.Scan, legs[1].End.Scan, 4);
            }
        }

        [Fact]
        public void TheAbcsLayoutOfBeamsFrom42To60DegreesShowsTheAScanFrom4MillimetresAndTheSScanOverTheBeamsReach()
        {
            using (var environment = new ModelEnvironment())
            {
                var group = environment.Controller.Devices.Items[0].Groups[0];
                var sectorial = group.FormationSettings.Sectorial.Value;
                group.Velocity.TotalVelocity.Value = 3120;
                sectorial.FirstBeamAngle.Value = 42;
                sectorial.LastBeamAngle.Value = 60;
                group.AScanStart.Value = 4;
                group.AScanRange.Value = 36;

                var selector = (IInternalLayoutSelector)environment.Controller.DisplaySettings.Layout;
                selector.ChangeLayout(LayoutType.ABCS);
                var layout = selector.Selected.Value;
                LayoutUtils.ShowLayout(layout);
                ModelEnvironment.RunDispatcherQueue();
                IAxis Axis<TScan>(AxisType type) where TScan : IScan => layout.GetScansOfType<TScan>().Single().DisplayAxes.DataAxes[type].ReferenceAxis;

                // 4 mm deep at the first beam (42°, 1.56 mm of half path a microsecond) is a round
                // trip of 3.4503 us, programmed on the 10 ns grid as 3.45 us: 3.45 x 1.56 x cos 42° =
                // 3.9996 mm. The 36 mm (31.053 us) are programmed as 3,108 samples, 31.08 us, so the
                // first beam ends at 34.53 x 1.56 x cos 42° = 40.0308 mm.
                Assert.Equal(3.9996, Axis<IAscan>(AxisType.Ultrasound).Start.Value, 4);
                Assert.Equal(3.9996, Axis<IBScan>(AxisType.Ultrasound).Start.Value, 4);
                Assert.Equal(40.0308, Axis<IBScan>(AxisType.Ultrasound).End.Value, 4);
                // The S-scan spans every beam: the last (60°) starts highest, 3.45 x 1.56 x cos 60° =
                // 2.691 mm; the first ends deepest. Across, each beam reaches its sound path x sin of
                // its angle past the exit point: from 3.45 x 1.56 x sin 42° = 3.6013 mm to
                // 34.53 x 1.56 x sin 60° = 46.6500 mm.
                var businessGroup = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                double exitPoint = 1000 * businessGroup.Contexts[0].BeamPositioning.IndexOffsetRelativeToUniverse;
                Assert.All(businessGroup.Contexts, context => Assert.Equal(exitPoint, 1000 * context.BeamPositioning.IndexOffsetRelativeToUniverse, 6));
                Assert.Equal(2.691, Axis<IFormationScan>(AxisType.Ultrasound).Start.Value, 3);
                Assert.Equal(40.0308, Axis<IFormationScan>(AxisType.Ultrasound).End.Value, 3);
                Assert.Equal(exitPoint + 3.6013, Axis<IFormationScan>(AxisType.Index).Start.Value, 3);
                Assert.Equal(exitPoint + 46.6500, Axis<IFormationScan>(AxisType.Index).End.Value, 3);
            }
        }

        [Fact]
        public void APaletteChoiceAppliedFromTheSetupIsExtractedAgain()
        {
            int changes = 0;
            var palettes = new Palettes(() => changes++);
            var setup = new PalettesSetup();
            setup.AmplitudePalettes.MainColors = new List<string> { "ff8000", "0000ff" };

            palettes.ApplySetup(setup);
            var extracted = palettes.ExtractSetup();

            Assert.Equal(8, changes);
            Assert.Equal(new[] { "ff8000", "0000ff" }, extracted.AmplitudePalettes.MainColors);
            Assert.Equal(new[] { "000000", "ffffff", "808080" }, extracted.AmplitudePalettes.SpecialColors);
            Assert.Empty(extracted.PositionPalettes.MainColors);
        }
    }
}
