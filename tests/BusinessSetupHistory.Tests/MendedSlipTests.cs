using System.Collections.Generic;
using Xunit;
using static BusinessSetupHistory.Tests.SetupUpgradeTests;

namespace BusinessSetupHistory.Tests
{
    /// <summary>
    /// Slips in the frozen revisions that stopped a saved setup from upgrading, or upgraded it
    /// wrongly.
    /// </summary>
    public class MendedSlipTests
    {
        [Fact]
        public void R45SetupWithAnOptionalGateSourceCanBeSavedAndUpgraded()
        {
            var context = new V1_0R45.Setup.ContextSetup { ID = 1 };
            context.GateSetups.Add(new V1_0R45.Setup.GateSetup { ID = 2, SynchronizationSourceGateId = 3 });
            var group = new V1_0R45.Setup.ContextGroupSetup { ID = 5, AScanSynchronization = 2 };
            group.ContextSetups.Add(context);
            var setup = new V1_0R45.Setup.BusinessSetup();
            setup.ContextGroupSetups.Add(group);

            var upgraded = Assert.Single(Assert.Single(Upgrade(setup).DeviceSetups).ContextGroupSetups);

            Assert.Equal(2u, upgraded.AScanSynchronization);
            Assert.Equal(3u, Assert.Single(Assert.Single(upgraded.ContextSetups).GateSetups).SynchronizationSourceGateId);
        }

        [Fact]
        public void R43GivesAnUnrectifiedGroupSignedSamples()
        {
            var setup = new V1_0R42.Setup.BusinessSetup();
            setup.ContextGroupSetups.Add(new V1_0R42.Setup.ContextGroupSetup { RectificationType = V1_0R42.Setup.Enums.RectificationType.NoRectification });
            setup.ContextGroupSetups.Add(new V1_0R42.Setup.ContextGroupSetup { RectificationType = V1_0R42.Setup.Enums.RectificationType.Absolute });

            var groups = Assert.Single(Upgrade(setup).DeviceSetups).ContextGroupSetups;

            Assert.Equal(-32768, groups[0].AscanSampleInformation.AscanAmplitudeSampleMin);
            Assert.Equal(0, groups[1].AscanSampleInformation.AscanAmplitudeSampleMin);
        }

        [Fact]
        public void R40KeepsTheEnvelopeOfAFocusingMethodGroup()
        {
            var setup = new V1_0R39.Setup.BusinessSetup();
            setup.FullMatrixCaptureTechnology.SettingsSetups.Add(new V1_0R39.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup { Identifier = 1, TFMEnvelopeEnabled = true });
            setup.FullMatrixCaptureTechnology.ContextGroupSetups.Add(new V1_0R39.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups
            {
                FullMatrixCaptureSettingsIdentifier = 1,
                Pulsers = new List<int> { 0, 1 },
                Receivers = new List<int> { 0, 1 },
                ComputationZoneSetup = new V1_0R39.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup(),
            });

            var technology = Assert.Single(Upgrade(setup).DeviceSetups).FullMatrixCaptureTechnology;

            Assert.True(Assert.Single(technology.ContextGroupSetups).IsEnvelopeEnabled);
        }
    }
}
