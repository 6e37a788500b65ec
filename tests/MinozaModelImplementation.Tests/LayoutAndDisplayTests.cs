using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Disposition;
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
