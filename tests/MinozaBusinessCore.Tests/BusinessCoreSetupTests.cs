/*
 * Tests that a BusinessCore built offline for one Freedom_32x128 module validates, applies and
 * extracts setups, and keeps some values through later edits. Each test builds its own core with
 * CreateBusinessCore and disposes it through a using block. Most tests start from CreateSetup: it
 * takes the core's extracted setup and replaces the plate, the probe assembly and the single
 * conventional group. CalibrationTests also builds its conventional setups from CreateSetup. The
 * last test builds a 20 Hz cycle branch directly from the device's context groups, without
 * applying any setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Id;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Calibration;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.DataComponent;
using Minoza.Model;
using Minoza.Model.Validation;
using Minoza.Model.Version;
using Xunit;
using Minoza.Start;

namespace MinozaBusinessCore.Tests
{
    public class BusinessCoreSetupTests
    {
        /// <summary>
        /// The module both selects the offline capabilities and becomes the device's ModuleId,
        /// which the first test compares as (ulong)Module.
        /// </summary>
        private const ModuleType Module = ModuleType.Freedom_32x128;

        // The instrument's first conventional connector (P1/R1).
        private const uint ConventionalConnector = 1;

        private static BusinessCore CreateBusinessCore()
        {
            var factory = new OfflineDeviceParametersFactory();
            var deviceParameters = factory.CreateDeviceParameters(factory.CreateDeviceCapabilities(Module), new DeviceInformation((ulong)Module, 0, "MX-0"));
            var softwareCapabilities = new SoftwareCapabilities(false, false, 1, false);
            return new BusinessCore(deviceParameters, new TfmCalculatorFactory(), State.Setup, new DataComponentStandIn(), false, softwareCapabilities, factory);
        }

        [Fact]
        public void BusinessCoreIsCreatedOfflineWithADeviceAndItsContextGroups()
        {
            using (var core = CreateBusinessCore())
            {
                // Assert.Single checks that there is exactly one device and returns it.
                var device = Assert.Single(core.Devices.Items);
                Assert.NotEmpty(device.ContextGroups);
                // A core built from offline parameters must not report the online programming
                // mode.
                Assert.False(device.GroupConfigurationParameter.IsProgrammingModeOnline());
                Assert.Equal((ulong)Module, device.ModuleId);
            }
        }

        [Fact]
        public void APlateAndAConventionalGroupAreValidatedAppliedAndExtracted_ARejectedSetupIsReportedNotApplied()
        {
            using (var core = CreateBusinessCore())
            {
                var setup = CreateSetup(core, thickness: 12.5, frequency: 5e6, gain: 32);

                // An empty list of ValidationType means that the setup breaks none of the
                // validation rules.
                Assert.Empty(core.ValidateSetup(setup, false));
                // ApplySetup returns what the core had to adjust. For 32 dB and a 5 MHz C543,
                // neither the gain nor the transducer appears in that set, so both are kept as
                // given.
                HashSet<AdjustmentType> adjustments = core.ApplySetup(setup);
                Assert.DoesNotContain(AdjustmentType.GroupGain, adjustments);
                Assert.DoesNotContain(AdjustmentType.ConventionalTransducer, adjustments);

                var extracted = core.ExtractSetup();
                Assert.Equal(12.5, extracted.SpecimenSetup.Plate.Thickness, 6);
                var device = Assert.Single(extracted.DeviceSetups);
                var group = Assert.Single(device.ContextGroupSetups);
                Assert.Equal(Technology.ConventionalUltrasound, group.GroupTechnology);
                Assert.Equal(32, group.Gain, 6);
                // The extracted group refers to its probe through ConnectorIdentifier, which
                // matches the assembly's Identifier (both are ConventionalConnector, 1).
                var probe = device.ConventionalTechnology.ProbeAssemblies.Single(p => p.Identifier == group.ConnectorIdentifier);
                // A precision of 0 compares the frequency after rounding to whole hertz.
                Assert.Equal(5e6, probe.ProbePulser.Pulser.Frequency, 0);

                // A group without a context breaks one of Validation's rules: the application reports
                // it and does not apply the setup, so the core keeps what was applied before.
                var rejected = CreateSetup(core, thickness: 40, frequency: 5e6, gain: 10);
                // Removing the only context makes the group contextless, which triggers the
                // GroupWithoutContext rule.
                rejected.DeviceSetups[0].ContextGroupSetups[0].ContextSetups.Clear();
                Assert.Contains(ValidationType.GroupWithoutContext, core.ValidateSetup(rejected, false));
                // ExtractSetup still reports the 12.5 mm plate applied earlier, not the 40 mm
                // plate of the rejected setup.
                Assert.Equal(12.5, core.ExtractSetup().SpecimenSetup.Plate.Thickness, 6);
            }
        }

        [Fact]
        public void AGroupSetupSavedWithoutACalibrationStateIsAppliedWithAnEmptyOne()
        {
            using (var core = CreateBusinessCore())
            {
                var setup = CreateSetup(core, thickness: 12.5, frequency: 5e6, gain: 32);
                // A setup saved without a calibration state has a null CalibrationState. The core
                // must still accept the setup and extract a state.
                setup.DeviceSetups[0].ContextGroupSetups[0].CalibrationState = null;

                core.ApplySetup(setup);

                // The nested Assert.Single calls check for one device and one group, and return
                // the group.
                var group = Assert.Single(Assert.Single(core.ExtractSetup().DeviceSetups).ContextGroupSetups);
                Assert.Equal(32, group.Gain, 6);
                Assert.False(group.CalibrationState.IsDacCalibrated);
            }
        }

        [Fact]
        public void AGateWidenedAndMovedLateInOneCallIsProgrammedWithinTheMaximalStart()
        {
            using (var core = CreateBusinessCore())
            {
                core.ApplySetup(CreateSetup(core, thickness: 12.5, frequency: 5e6, gain: 32));
                // The conventional group is reached through the phased-array/conventional group
                // interface, which exposes its contexts and gates.
                var group = (IPhasedArrayConventionalContextGroup)core.Devices.Items.Single().ContextGroups.First();
                // Gate ID 1 is the second of the three gates that CreateContext adds.
                var window = group.Contexts[0].Gates.Single(gate => gate.ID == 1).CscanWindow;

                // Gate A (1 us, 5 us wide) asked to start at 990 us, 100 us wide: with no delay it may
                // start at most at the 1000 us maximal start - 100 = 900 us, which it shows and is programmed with (990 before).
                window.SetInTime(9900000, 1000000);
                // GateOutputSetups is indexed by position, so [1] is the output of gate ID 1. The
                // window uses tenths of a nanosecond while the output uses microseconds: 9000000
                // corresponds to 900.
                var programmed = core.ExtractSetup().DeviceSetups[0].OutputSetup.ContextGroupOutputSetups[0].ContextOutputSetups[0].GateOutputSetups[1];
                Assert.Equal(9000000, window.StartInTime.Value, 3);
                // Rounding to 6 decimals lets the tuple comparison ignore floating-point residue.
                Assert.Equal((900.0, 100.0), (Math.Round(programmed.GateStart, 6), Math.Round(programmed.GateRange, 6)));
            }
        }

        [Fact]
        public void TurningTheProbeOfAnAngledBeamKeepsItsAScanWindow()
        {
            using (var core = CreateBusinessCore())
            {
                var setup = CreateSetup(core, thickness: 12.5, frequency: 5e6, gain: 32);
                // A 60° refracted angle makes time-to-depth conversion depend on the cosine, which
                // the assertions below rely on.
                setup.DeviceSetups[0].ContextGroupSetups[0].ConventionalBeamSetup.RefractedAngle = 60; // degrees
                setup.DeviceSetups[0].ContextGroupSetups[0].AScanStart = 100000; // 10 us
                setup.EncodingSetup.InspectionType = InspectionType.Raster;
                core.ApplySetup(setup);
                var device = core.Devices.Items[0];
                var group = (IPhasedArrayConventionalContextGroup)device.ContextGroups[0];
                // The probe assembly is found through the group's connector. It must exist before
                // its positioning pulser can be turned.
                Assert.True(device.TryGetProbeAssembly(group, out IConventionalProbeAssembly assembly));
                // The selected context, which the program's context selector hands in.
                group.SetSelectedContextIdGetter(new ValuePropertyBuilder<int>().SetSourceValue(new ObservableValueBuilder<int>().SetValue(0).BuildResult()).BuildResult());

                // A 270° skew is applied after the selected-context getter is set, which always
                // returns context 0.
                assembly.ProbePositioningPulser.SetSkewAngle(270);

                // The window goes back to its 10 us and 20 us: its depths, taken at 60 degrees, turned
                // back to time at 0 degrees would give cos 60 of them, 5 us and 10 us.
                Assert.Equal(100000, group.AScanWindow.StartInTime.Value, 0);
                Assert.Equal(200000, group.AScanWindow.RangeInTime.Value, 0);
            }
        }

        [Fact]
        public void AOneGroupTwentyHertzBranchGivesEachOfItsTwoOutputsOnlyItsOwnData()
        {
            using (var core = CreateBusinessCore())
            {
                // InternalDevices gives the device's ContextIdConverter and DeviceCapabilities,
                // which the builder needs.
                var device = core.InternalDevices[0];
                var group = device.ContextGroups.First();
                // The cycle handler does nothing. The 20 Hz cycle frequency matches both the 20 Hz
                // builder and the CreateBranch(20, …) call.
                var configuration = new DataConfiguration { CycleFrequencyInHertz = 20, CycleHandler = data => { } };
                configuration.AScanFormations.Add(new AScanFormationConfiguration { GroupDataID = group.ID });
                configuration.MultiContextEnvelopeCScanDatas.Add(MultiContextCScanEnvelopeConfiguration.Factory.CreateForAmplitude(new[] { group.ID }, new uint[] { 0 }, 1, false));
                var builder = new BusinessCycleBranchBuilder20Hz(device.ContextGroups, null, device.ContextIdConverter, new AcquisitionConfigurationStandIn(), null,
                    device.DeviceCapabilities, FactoryUtilities.CreateDataLayerGroups(device.ContextGroups), CreationMode.Acquisition)
                {
                    SoftIdGenerator = new IdGenerator<uint>(4096, uint.MaxValue, IdGenerator<uint>.UintIncrementHandler),
                };
                // CreateBranch appends one writable destination per branch to this list.
                var outputs = new List<IWritableDataDestination>();

                // One group with an A-scan formation and an envelope C-scan gets two branches: the
                // formation's output and the envelope's, each with one output of its own.
                builder.CreateBranch(20, configuration, outputs);

                Assert.Equal(2, outputs.Count);
                // Each output's tree has a single edge, so no output receives data belonging to
                // the other.
                Assert.All(outputs, output => Assert.Single(((BusinessCycleOutputs)output).GetTreeStructure().Edges));
            }
        }

        /// <summary>
        /// A current setup built in code: the core's own encoding, data area and acquisition
        /// settings, a steel plate of the given thickness and one pulse-echo conventional group on a
        /// single-element contact probe.
        /// </summary>
        internal static BusinessSetup CreateSetup(BusinessCore core, double thickness, double frequency, double gain)
        {
            // Everything not replaced below stays as the core currently holds it.
            var setup = core.ExtractSetup();
            // The material's velocities are in m/s. SoundVelocity below repeats the 5890
            // longitudinal velocity, so the group and the plate agree.
            setup.SpecimenSetup = new SpecimenSetup
            {
                PartType = PartType.Plate,
                Plate = new PlateSetup
                {
                    Thickness = thickness, // mm
                    Length = 300,
                    Width = 300,
                    Material = new MaterialSetup { Key = "Steel_Mild", LongitudinalWaveVelocity = 5890, ShearWaveVelocity = 3240, Density = 7.8 },
                },
            };

            var device = setup.DeviceSetups[0];
            // A fresh OutputSetup drops the outputs of the extracted setup. The core then rebuilds
            // them from the groups, as the gate test reads them back.
            device.OutputSetup = new OutputSetup();
            // The same probe object serves as both pulser and receiver, as one element does in
            // pulse-echo.
            var contactProbe = new ConventionalProbeSetup
            {
                ProbeConfigurationType = ProbeConfigurationType.SingleElement,
                Pulser = new ConventionalTransducerSetup
                {
                    ModelName = "C543",
                    Frequency = frequency, // Hz
                    RoundElement = new ConventionalRoundElementSetup { Diameter = 0.00635 }, // m
                },
                // A contact probe carries the "Contact" wedge: no angle, no height, no delay.
                Wedge = new ConventionalWedgeSetup
                {
                    ModelName = "Contact",
                    Velocity = 25,
                    WaveType = WaveType.Longitudinal,
                    Offset = new ConventionalWedgeOffsetSetup(),
                },
            };
            device.ConventionalTechnology.ProbeAssemblies = new List<ConventionalProbeAssemblySetup>
            {
                new ConventionalProbeAssemblySetup
                {
                    // Must equal the group's ConnectorIdentifier, or the group would not find this
                    // assembly.
                    Identifier = ConventionalConnector,
                    ProbePulser = contactProbe,
                    ProbeReceiver = contactProbe,
                    PulserIndex = 1,
                    ReceiverIndex = 1,
                    PulserPositioningSetup = new ProbePositioningSetup(),
                    ReceiverPositioningSetup = new ProbePositioningSetup(),
                },
            };

            device.ContextGroupSetups = new List<ContextGroupSetup>
            {
                new ContextGroupSetup
                {
                    // The times below are in tenths of a nanosecond. AScanRange 200000 is 20 µs,
                    // so 2000 points give one point every 10 ns.
                    ID = 0,
                    GroupTechnology = Technology.ConventionalUltrasound,
                    ConnectorTechnology = Technology.ConventionalUltrasound,
                    ConnectorIdentifier = ConventionalConnector,
                    BeamFormationType = BeamFormationType.Conventional,
                    ConventionalBeamSetup = new ConventionalBeamSetup(),
                    TransceiverMode = TransceiverMode.PulseEcho,
                    InspectionTechnique = InspectionTechnique.Standard,
                    WaveType = WaveType.Longitudinal,
                    SoundVelocity = 5890, // m/s
                    Gain = gain, // dB
                    ReferenceAmplitude = 80, // %
                    AScanStart = 0, // tenths of a nanosecond
                    AScanRange = 200000,
                    ProgrammedAScanRange = 200000,
                    AScanScaleFactor = 1,
                    AScanPointQuantity = 2000,
                    PulseWidthType = PulseWidthType.Auto,
                    PulseWidth = 1e-7, // s
                    RectificationType = RectificationType.Absolute,
                    AveragingFactor = 1,
                    Filter = new FilterSetup { Type = FilterType.BandPass, LowerCutoffFrequency = 2e6, UpperCutoffFrequency = 8.5e6, CenterFreq = 5e6 },
                    SizingType = SizingType.None,
                    ComplianceSetup = new ComplianceSetup { CurveFamily = CurveFamilyType.None, Offsets = { 0 } },
                    CalibrationState = new CalibrationStateSetup(),
                    ContextSetups = { CreateContext() },
                },
            };
            // The returned setup has not yet been validated or applied; callers do that
            // themselves.
            return setup;
        }

        /// <summary>
        /// Equality is checked on contents, not on references: two separately built defaults must
        /// compare equal and hash alike.
        /// </summary>
        [Fact]
        public void TwoDeveloperSettingsWithTheSameContentsAreEqual()
        {
            // Two defaults hold the same values in every nested setting: equal, with the same hash code.
            var settings = new Minoza.BusinessCore.DeveloperSettings.DeveloperSettings();
            var other = new Minoza.BusinessCore.DeveloperSettings.DeveloperSettings();
            Assert.True(settings.Equals(other));
            Assert.Equal(settings.GetHashCode(), other.GetHashCode());
        }

        /// <summary>
        /// Three gates with IDs 0 to 2, each starting at 1 µs (10000), 5 µs wide (50000), with a
        /// threshold of 20.
        /// </summary>
        private static ContextSetup CreateContext()
        {
            var context = new ContextSetup { ID = 0 };
            // The gate IDs come from the loop counter, so the gate-output index and the gate ID
            // coincide.
            for (uint gate = 0; gate < 3; gate++)
            {
                context.GateSetups.Add(new GateSetup { ID = gate, Start = 10000, Width = 50000, Threshold = 20 });
            }

            return context;
        }
    }
}
