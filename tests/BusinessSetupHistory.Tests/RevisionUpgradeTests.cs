/*
 * Builds small setups in the revision namespaces V1_0R30 to V1_0R50 and runs them through Upgrade,
 * imported statically from SetupUpgradeTests. It then reads the result's DeviceSetups, which is
 * expected to hold exactly one entry. Other tests skip the upgrade and call Equals, GetHashCode or
 * Clone on a revision's types directly.
 */
using System.Collections.Generic;
using Xunit;
using static BusinessSetupHistory.Tests.SetupUpgradeTests;

namespace BusinessSetupHistory.Tests
{
    /// <summary>
    /// Slips in the frozen revisions that stopped a saved setup from upgrading, upgraded it
    /// wrongly, or compared or copied it wrongly.
    /// </summary>
    public class RevisionUpgradeTests
    {
        [Fact]
        public void R45SetupWithAnOptionalGateSourceCanBeSavedAndUpgraded()
        {
            // The gate names gate 3 as its synchronization source, and the group names gate 2 for
            // A-scan synchronization. The test expects both numbers unchanged after the upgrade,
            // compared as unsigned values.
            var context = new V1_0R45.Setup.ContextSetup { ID = 1 };
            context.GateSetups.Add(new V1_0R45.Setup.GateSetup { ID = 2, SynchronizationSourceGateId = 3 });
            var group = new V1_0R45.Setup.ContextGroupSetup { ID = 5, AScanSynchronization = 2 };
            group.ContextSetups.Add(context);
            var setup = new V1_0R45.Setup.BusinessSetup();
            setup.ContextGroupSetups.Add(group);

            // Assert.Single also checks that the upgrade gave exactly one device setup holding
            // exactly one group.
            var upgraded = Assert.Single(Assert.Single(Upgrade(setup).DeviceSetups).ContextGroupSetups);

            Assert.Equal(2u, upgraded.AScanSynchronization);
            Assert.Equal(3u, Assert.Single(Assert.Single(upgraded.ContextSetups).GateSetups).SynchronizationSourceGateId);
        }

        [Fact]
        public void R39UpgradesADiffractionContextWithASingleGate()
        {
            var setup = new V1_0R38.Setup.BusinessSetup();
            // Connector 1 carries a conventional probe with a wedge, and two positionings on that
            // connector sit at index offsets -0.05 and 0.05, the second marked as receiver. The
            // group uses that connector with time-of-flight diffraction.
            var wedge = new V1_0R38.Setup.Conventional.ConventionalWedgeSetup { Offset = new V1_0R38.Setup.Conventional.ConventionalWedgeOffsetSetup { Primary = 0.01 } };
            setup.ConventionalTechnology.Connectors.Add(new V1_0R38.Setup.Conventional.ConventionalConnectorSetup { Identifier = 1, ProbePulser = new V1_0R38.Setup.Conventional.ConventionalProbeSetup { Wedge = wedge } });
            setup.PhasedArrayTechnology.Connectors.Add(new V1_0R38.Setup.PhasedArray.PhasedArrayConnectorSetup { Adapter = new V1_0R38.Setup.PhasedArray.PhasedArrayAdapterSetup() });
            setup.MechanicalSetup.ProbePositioningSetups.Add(new V1_0R38.Setup.ProbePositioningSetup { ConnectorIdentifier = 1, IndexOffset = -0.05 });
            setup.MechanicalSetup.ProbePositioningSetups.Add(new V1_0R38.Setup.ProbePositioningSetup { ConnectorIdentifier = 1, IndexOffset = 0.05, IsReceiver = true });
            var context = new V1_0R38.Setup.ContextSetup();
            // The context has a single gate, ID 0, starting at 500 and 2000 wide. The test expects
            // the upgrade to keep exactly this one gate with the same ID, start and width.
            context.GateSetups.Add(new V1_0R38.Setup.GateSetup { ID = 0, Start = 500, Width = 2000 });
            var group = new V1_0R38.Setup.ContextGroupSetup { ID = 3, ConnectorIdentifier = 1, SoundVelocity = 5900, InspectionTechnique = V1_0R38.Setup.Enums.InspectionTechnique.TimeOfFlightDiffraction };
            group.ContextSetups.Add(context);
            setup.ContextGroupSetups.Add(group);

            var upgraded = Assert.Single(Assert.Single(Upgrade(setup).DeviceSetups).ContextGroupSetups);

            var gate = Assert.Single(Assert.Single(upgraded.ContextSetups).GateSetups);
            Assert.Equal((0u, 500L, 2000L), (gate.ID, gate.Start, gate.Width));
        }

        [Fact]
        public void R43GivesAnUnrectifiedGroupSignedSamples()
        {
            var setup = new V1_0R42.Setup.BusinessSetup();
            // The unrectified group is expected to get a sample minimum of -32768, the lowest
            // signed 16-bit value, and the absolute-rectified one a minimum of 0.
            setup.ContextGroupSetups.Add(new V1_0R42.Setup.ContextGroupSetup { RectificationType = V1_0R42.Setup.Enums.RectificationType.NoRectification });
            setup.ContextGroupSetups.Add(new V1_0R42.Setup.ContextGroupSetup { RectificationType = V1_0R42.Setup.Enums.RectificationType.Absolute });

            // The groups keep their order, so groups[0] is the unrectified one.
            var groups = Assert.Single(Upgrade(setup).DeviceSetups).ContextGroupSetups;

            Assert.Equal(-32768, groups[0].AscanSampleInformation.AscanAmplitudeSampleMin);
            Assert.Equal(0, groups[1].AscanSampleInformation.AscanAmplitudeSampleMin);
        }

        [Fact]
        public void R40KeepsTheEnvelopeOfAFocusingMethodGroup()
        {
            var setup = new V1_0R39.Setup.BusinessSetup();
            // The envelope is enabled on settings 1, and the group points to those settings by
            // FullMatrixCaptureSettingsIdentifier. After the upgrade the flag is expected on the
            // group itself.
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

        [Fact]
        public void R36ConventionalConnectorsOnDifferentSlotsAreNotEqual()
        {
            // The two connectors have the same voltage but a different Identifier, and the test
            // expects that to make them unequal.
            var first = new V1_0R36.Setup.Conventional.ConventionalConnectorSetup { Identifier = 1, PulserVoltage = 100 };
            var second = new V1_0R36.Setup.Conventional.ConventionalConnectorSetup { Identifier = 2, PulserVoltage = 100 };

            Assert.False(first.Equals(second));
        }

        [Fact]
        public void R30ComputationZonesEqualWithinToleranceShareAHashSetEntry()
        {
            // 0.1 + 0.2 is 0.30000000000000004, not 0.3, yet the zones are expected to be equal. A
            // HashSet compares hash codes before Equals, so Contains finds the other zone only if
            // the hash also ignores so small a difference.
            var zone = new V1_0R30.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup { DepthOffsetIntervalMax = 0.1 + 0.2 };
            var same = new V1_0R30.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup { DepthOffsetIntervalMax = 0.3 };

            Assert.True(zone.Equals(same));
            Assert.Contains(same, new HashSet<V1_0R30.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup> { zone });
        }

        [Fact]
        public void R50ComputationZonesEqualWithinToleranceShareAHashSetEntry()
        {
            // The same check, made on the R50 type.
            var zone = new V1_0R50.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup { DepthOffsetIntervalMax = 0.1 + 0.2 };
            var same = new V1_0R50.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup { DepthOffsetIntervalMax = 0.3 };

            Assert.True(zone.Equals(same));
            Assert.Contains(same, new HashSet<V1_0R50.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup> { zone });
        }

        [Fact]
        public void R46ContextCloneHasItsOwnSizingCurve()
        {
            // A new context's SizingCurve.SectionIndex is 0. Setting 2 on the clone's curve must
            // leave the original at 0, so the clone needs a curve object of its own.
            var context = new V1_0R46.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup();

            context.Clone().SizingCurve.SectionIndex = 2;

            Assert.Equal(0, context.SizingCurve.SectionIndex);
        }

        [Fact]
        public void R47GroupCloneHasItsOwnGates()
        {
            // Changing a gate and adding one on the clone must leave the original with its single
            // gate at threshold 50. So the clone needs its own list and its own gate objects.
            var group = new V1_0R47.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups();
            group.GateSetups.Add(new V1_0R47.Setup.TotalFocusingMethod.BoxGateSetup { Id = 1, Threshold = 50 });

            var clone = group.Clone();
            clone.GateSetups[0].Threshold = 80;
            clone.GateSetups.Add(new V1_0R47.Setup.TotalFocusingMethod.BoxGateSetup { Id = 2 });

            Assert.Equal(50, Assert.Single(group.GateSetups).Threshold);
        }
    }
}
