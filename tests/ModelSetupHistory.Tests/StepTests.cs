/*
 * Each test builds a setup at one older revision, runs it through UpgradeTests.Upgrade and checks
 * the single change that revision's hand-written step makes. The steps covered are zoom entries
 * added for groups that had none, a renamed encoder preset and a removed palette type mapped onto
 * a current one.
 */
using System.Linq;
using Xunit;
using Current = Minoza.Model.Setup;
using CurrentPaletteType = Minoza.Model.Setup.Layout.Scan.Descriptors.PaletteType;

namespace ModelSetupHistory.Tests
{
    /// <summary>
    /// The hand-written steps of the chain, each through a whole setup upgraded to the current one.
    /// </summary>
    public class StepTests
    {
        [Fact]
        public void R17GivesOldGroupsAZoomPerPaletteType()
        {
            // The group is given nine default positions, as a saved group holds them.
            var setup = new V1_0R16.Setup.ModelSetup();
            setup.GroupSetups.GroupSetupList.Add(new V1_0R16.Setup.GroupSetup
            {
                GroupPositions = new V1_0R16.Setup.GroupPositionSetup { Positions = Enumerable.Range(0, 9).Select(i => new V1_0R16.Setup.PositionSetup()).ToList() }
            });

            // The revision has no device level, so the upgraded setup holds its groups under one
            // device, which Single() requires.
            var zooms = UpgradeTests.Upgrade(setup).DeviceSetups.Single().GroupSetups.GroupSetupList.Single().PaletteZoomSetups;

            // The group started with no zoom entries, so these come from the step, with zoom 1 and
            // pan 0 for Amplitude.
            Assert.Contains(zooms, z => z.PaletteType == CurrentPaletteType.Amplitude && z.Zoom == 1 && z.Pan == 0);
            Assert.Contains(zooms, z => z.PaletteType == CurrentPaletteType.TFMAmplitude);
        }

        [Fact]
        public void R20MapsTheRenamedVersaMouseEncoder()
        {
            var setup = new V1_0R19.Setup.ModelSetup
            {
                EncoderPresetSetup = new V1_0R19.Setup.EncoderPresetSetup { PresetId = V1_0R19.Setup.Enums.EncoderPresetId.VERSA_Mouse }
            };

            Assert.Equal(Current.Enums.EncoderPresetId.VersaMOUSE, UpgradeTests.Upgrade(setup).EncoderPresetSetup.PresetId);
        }

        [Fact]
        public void R26MapsTheRemovedZoneOfInfluencePalette()
        {
            var setup = new V1_0R25.Setup.ModelSetup();
            var group = new V1_0R25.Setup.GroupSetup
            {
                GroupPositions = new V1_0R25.Setup.GroupPositionSetup { Positions = Enumerable.Range(0, 9).Select(i => new V1_0R25.Setup.PositionSetup()).ToList() }
            };
            // The zoom 3 must survive the mapping, so the test can tell this entry from one added
            // with defaults.
            group.PaletteZoomSetups.Add(new V1_0R25.Setup.PaletteZoomSetup { PaletteType = V1_0R25.Setup.Layout.Scan.Descriptors.PaletteType.TFMZoneOfInfluence, Zoom = 3 });
            setup.GroupSetups.GroupSetupList.Add(group);

            var zooms = UpgradeTests.Upgrade(setup).DeviceSetups.Single().GroupSetups.GroupSetupList.Single().PaletteZoomSetups;

            // First() requires the mapped entry to stay ahead of any entries later steps add.
            Assert.Equal(CurrentPaletteType.TFMAim, zooms.First().PaletteType);
            Assert.Equal(3, zooms.First().Zoom);
        }
    }
}
