/*
 * Builds a setup at the revision just before a hand-written mapping step, fills only the fields
 * that step moves or reshapes, and runs it through Upgrade from SetupUpgradeTests, which saves it
 * as XML, reads it back and converts it through every later revision. The test then checks where
 * the data lands in the current setup. Each test is named after the revision of its step, and
 * tuple comparisons let one assertion cover several fields.
 */
using System.Collections.Generic;
using Xunit;
using Current = Minoza.BusinessCore.Setup;
using static BusinessSetupHistory.Tests.SetupUpgradeTests;

namespace BusinessSetupHistory.Tests
{
    /// <summary>
    /// Each hand-written step carries its data to the new place; checked on the current setup.
    /// </summary>
    public class MappingStepTests
    {
        [Fact]
        public void R15MovesTheEncodersIntoTheEncodingSetup()
        {
            // At R14 the encoders and the inspection type live in the mechanical setup.
            var setup = new V1_0R14.Setup.BusinessSetup();
            setup.MechanicalSetup.EncoderSetups.Add(new V1_0R14.Setup.EncoderSetup { Identifier = 1, Resolution = 0.5, EncoderType = V1_0R14.Setup.Enums.EncoderType.Quad });
            setup.MechanicalSetup.InspectionType = V1_0R14.Setup.Enums.InspectionType.Raster;

            var encoding = Upgrade(setup).EncodingSetup;

            var encoder = Assert.Single(encoding.EncoderSetups);
            // The identifier arrives unsigned (1u), while the resolution and the encoder type keep
            // their values.
            Assert.Equal((1u, 0.5, Current.Enums.EncoderType.Quad), (encoder.Identifier, encoder.Resolution, encoder.EncoderType));
            Assert.Equal(Current.Enums.InspectionType.Raster, encoding.InspectionType);
            // The data area's index axis comes in with R15, at a resolution of 1 as in a new setup.
            Assert.Equal(1, Upgrade(setup).DataAreaSetup.IndexResolution);
        }

        [Fact]
        public void R23TurnsIsAtZeroIntoTheLinearAtZeroFormation()
        {
            var setup = new V1_0R22.Setup.BusinessSetup();
            setup.ContextGroupSetups.Add(new V1_0R22.Setup.ContextGroupSetup { LinearBeamSetup = new V1_0R22.Setup.FocalLaws.LinearBeamFormationSetup { IsAtZero = true, LastElement = 15 } });

            // The R22 group sits at the top level, and after the upgrade it ends up under the only
            // device setup.
            var linear = Assert.Single(Assert.Single(Upgrade(setup).DeviceSetups).ContextGroupSetups).LinearBeamSetup;

            // IsAtZero = true becomes the LinearAtZero formation type, and the last element
            // carries over unchanged.
            Assert.Equal((Current.Enums.BeamFormationType.LinearAtZero, 15), (linear.FormationType, linear.LastElement));
        }

        [Fact]
        public void R25TurnsTheProbeTypeIntoAProbeConfigurationType()
        {
            var setup = new V1_0R24.Setup.BusinessSetup();
            // The R24 connector list is replaced outright with one connector that holds a dual
            // probe.
            setup.ConventionalTechnology.Connectors = new List<V1_0R24.Setup.Conventional.ConventionalConnectorSetup>
            {
                new V1_0R24.Setup.Conventional.ConventionalConnectorSetup { Identifier = 1, ProbePulser = new V1_0R24.Setup.Conventional.ConventionalProbeSetup { ProbeType = V1_0R24.Setup.Enums.ProbeType.Dual } },
            };

            // The connector and its probe become a single probe assembly in the device's
            // conventional technology.
            var assembly = Assert.Single(Assert.Single(Upgrade(setup).DeviceSetups).ConventionalTechnology.ProbeAssemblies);

            Assert.Equal(Current.Enums.ProbeConfigurationType.DualElement, assembly.ProbePulser.ProbeConfigurationType);
        }

        [Fact]
        public void R30MovesTheAcquisitionRateIntoTheAcquisitionSettings()
        {
            // At R29 the rate and the interleave flag sit on the top-level setup.
            var setup = new V1_0R29.Setup.BusinessSetup { AcquisitionRate = 250, InterleaveEnabled = true };

            var settings = Upgrade(setup).AcquisitionSettingsSetup;

            // The one saved rate fills both Rate and AppliedRate.
            Assert.Equal((250.0, 250.0, true), (settings.Rate, settings.AppliedRate, settings.InterleaveEnabled));
        }

        [Fact]
        public void R45AndR46MoveTheTechnologiesIntoOneDevice()
        {
            // Only the R44 technologies, their connectors and one plain context group are filled,
            // and everything else keeps the defaults of a new object.
            var setup = new V1_0R44.Setup.BusinessSetup();
            setup.ConventionalTechnology.Connectors = new List<V1_0R44.Setup.Conventional.ConventionalConnectorSetup>
            {
                new V1_0R44.Setup.Conventional.ConventionalConnectorSetup { Identifier = 1, PulserVoltage = 100 },
            };
            // The phased-array probe is described by its adapter's connector: identifier 3,
            // element offset 4.
            var adapter = new V1_0R44.Setup.PhasedArray.PhasedArrayAdapterSetup();
            adapter.PhasedArrayConnectorSetups.Add(new V1_0R44.Setup.PhasedArray.PhasedArrayConnectorSetup { Identifier = 3, ElementOffset = 4 });
            setup.PhasedArrayTechnology.Connectors = new List<V1_0R44.Setup.PhasedArray.PhasedArrayConnectorSetup>
            {
                new V1_0R44.Setup.PhasedArray.PhasedArrayConnectorSetup { Identifier = 2, PulserVoltage = 95, Adapter = adapter },
            };
            // The capture settings are linked to the context group by identifier 5, and the
            // envelope flag travels along that link.
            setup.FullMatrixCaptureTechnology.SettingsSetups.Add(new V1_0R44.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup { Identifier = 5, IsEnvelopeEnabled = true });
            setup.FullMatrixCaptureTechnology.ContextGroupSetups.Add(new V1_0R44.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups { FullMatrixCaptureSettingsIdentifier = 5 });
            setup.ContextGroupSetups.Add(new V1_0R44.Setup.ContextGroupSetup { ID = 9 });

            var device = Assert.Single(Upgrade(setup).DeviceSetups);

            // Each technology's pulser voltage moves from its connector to that technology within
            // the device.
            Assert.Equal(100, device.ConventionalTechnology.PulserVoltage);
            Assert.Equal(95, device.PhasedArrayTechnology.PulserVoltage);
            var assembly = Assert.Single(Assert.Single(device.PhasedArrayTechnology.Connectors).PhasedArrayProbeAssemblySetups);
            // An R45 probe had no separate receiver (nor a receiver position).
            Assert.Equal((3u, 4u, 4u, false), (assembly.Identifier, assembly.PulserElementOffset, assembly.ReceiverElementOffset, assembly.HasReceiver));
            // The envelope flag now sits on the context group instead of on the settings it
            // referenced.
            Assert.True(Assert.Single(device.FullMatrixCaptureTechnology.ContextGroupSetups).IsEnvelopeEnabled);
            Assert.Equal(9u, Assert.Single(device.ContextGroupSetups).ID);
        }

        [Fact]
        public void R48NamesTheMergedWindowContextsByIdentifier()
        {
            // At R47 the window names its contexts by index into the group's list.
            var group = new V1_0R47.Setup.ContextGroupSetup
            {
                MergedBScanWindow = new V1_0R47.Setup.MergedBScanWindowSetup { IsEnabled = true, FirstContextIndex = 1, LastContextIndex = 2 },
            };
            // Three contexts with identifiers 10, 11 and 12 give the indices something to point
            // at.
            foreach (uint id in new uint[] { 10, 11, 12 })
            {
                group.ContextSetups.Add(new V1_0R47.Setup.ContextSetup { ID = id });
            }

            var setup = new V1_0R47.Setup.BusinessSetup();
            setup.DeviceSetups.Add(new V1_0R47.Setup.DeviceSetup { ContextGroupSetups = { group } });

            var window = Assert.Single(Assert.Single(Upgrade(setup).DeviceSetups).ContextGroupSetups).MergedBScanWindow;

            // Indices 1 and 2 into contexts 10, 11, 12 become identifiers 11 and 12.
            Assert.Equal((true, 11, 12), (window.IsEnabled, window.FirstContextId, window.LastContextId));
        }

        [Fact]
        public void R50WorksOutTheScaleFactorFromTheRangeAndPointQuantity()
        {
            var setup = new V1_0R49.Setup.BusinessSetup();
            var device = new V1_0R49.Setup.DeviceSetup();
            // 20 µs (in tenths of a nanosecond) over 1,000 points: 20 ns a point, two 10 ns samples.
            device.ContextGroupSetups.Add(new V1_0R49.Setup.ContextGroupSetup
            {
                AScanRange = 200000,
                AScanPointQuantity = 1000,
                AscanSampleInformation = new V1_0R49.Setup.AscanSampleInformation { AscanTimeResolution = 1e-8 },
            });
            setup.DeviceSetups.Add(device);

            var group = Assert.Single(Assert.Single(Upgrade(setup).DeviceSetups).ContextGroupSetups);

            // The range and the point quantity keep their values, and only the scale factor is
            // new.
            Assert.Equal((2u, 200000L, 1000u), (group.AScanScaleFactor, group.AScanRange, group.AScanPointQuantity));
        }
    }
}
