/*
 * Builds setups of three history revisions, R12, R21 and R22, and asserts that each clone equals
 * its original. Each setup holds one group whose TOFD entry-point distance is 1 instead of the
 * default, so the comparison covers a non-default value inside the group list. Clone's own check
 * passes for all three, and the assertion repeats the comparison from outside.
 */
using System.Collections.Generic;
using Xunit;

namespace ModelSetupHistory.Tests
{
    /// <summary>
    /// ModelSetup.Clone checks its copy with Equals and throws when they differ.
    /// </summary>
    public class CloneTests
    {
        [Fact]
        public void R12SetupWithAGroupClonesToAnEqualCopy()
        {
            var setup = new V1_0R12.Setup.ModelSetup();
            setup.GroupSetups.GroupSetupList.Add(new V1_0R12.Setup.GroupSetup
            {
                FormationSetup = new V1_0R12.Setup.FormationSetup { TofdTargetEntryPointDistance = 1 }
            });

            Assert.Equal(setup, setup.Clone());
        }

        [Fact]
        public void R21SetupWithAGroupClonesToAnEqualCopy()
        {
            var setup = new V1_0R21.Setup.ModelSetup();
            // Unlike the R12 group, the R21 and R22 groups are given an empty PaletteZoomSetups
            // list before cloning.
            setup.GroupSetups.GroupSetupList.Add(new V1_0R21.Setup.GroupSetup
            {
                FormationSetup = new V1_0R21.Setup.FormationSetup { TofdTargetEntryPointDistance = 1 },
                PaletteZoomSetups = new List<V1_0R21.Setup.PaletteZoomSetup>()
            });

            Assert.Equal(setup, setup.Clone());
        }

        [Fact]
        public void R22SetupWithAGroupClonesToAnEqualCopy()
        {
            var setup = new V1_0R22.Setup.ModelSetup();
            setup.GroupSetups.GroupSetupList.Add(new V1_0R22.Setup.GroupSetup
            {
                FormationSetup = new V1_0R22.Setup.FormationSetup { TofdTargetEntryPointDistance = 1 },
                PaletteZoomSetups = new List<V1_0R22.Setup.PaletteZoomSetup>()
            });

            Assert.Equal(setup, setup.Clone());
        }
    }
}
