/*
 * Runs an offline BusinessCore through xUnit tests of alarms and digital-input commands, encoder
 * calibration, device capabilities, setup programming, acquisition and analysis pipelines,
 * playback of a recorded file, and several small data and platform types. xUnit builds one
 * HardwareCore for the test class and hands it to every test, so setups applied by one test stay
 * on the core for the next; tests that change the setup therefore apply a complete one before
 * reading results. The position-correction and playback tests build their own core instead.
 * Private nested classes implement hardware interfaces (an input pin with raisable edges, a
 * critical battery, an inline synchronization context) so tests can fire events synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using HALServiceGatewayBridge;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Alarm;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.DigitalInput;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Setup;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.RawCycleData;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.BusinessCore.Playback;
using Minoza.RAWCycleDataFile.RawCycleFile;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Version;
using Xunit;
using AlarmId = Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutput.AlarmId;
using State = Minoza.Model.State;
using Minoza.Start;

namespace MinozaBusinessCore.Tests
{
    /// <summary>
    /// One offline BusinessCore, built like the application's in the setup state, shared by the
    /// hardware tests.
    /// </summary>
    public sealed class HardwareCore : IDisposable
    {
        /// <summary>
        /// Both the capabilities and the device parameters are created from this module type; the
        /// playback test repeats the same value when it builds its own core.
        /// </summary>
        private const ModuleType Module = ModuleType.Freedom_32x128;

        /// <summary>
        /// Capabilities are created first because the device parameters are built from them. The
        /// core starts in State.Setup, so a test that needs acquisition or analysis has to switch
        /// the state itself.
        /// </summary>
        public HardwareCore()
        {
            var factory = new OfflineDeviceParametersFactory();
            Capabilities = factory.CreateDeviceCapabilities(Module);
            var deviceParameters = factory.CreateDeviceParameters(Capabilities, new DeviceInformation((ulong)Module, 0, "MX-0"));
            Core = new BusinessCore(deviceParameters, new TfmCalculatorFactory(), State.Setup, new DataComponentStandIn(), false,
                new SoftwareCapabilities(false, false, 1, false), factory);
        }

        public DeviceCapabilities Capabilities { get; }

        public BusinessCore Core { get; }

        /// <summary>
        /// Single() throws unless the core holds exactly one device, so these tests rely on the
        /// offline factory producing one.
        /// </summary>
        public Minoza.BusinessCore.IDevice Device => Core.Devices.Items.Single();

        /// <summary>
        /// Called by xUnit after the last test of the class, or at the end of the using blocks of
        /// tests that create their own HardwareCore.
        /// </summary>
        public void Dispose() => Core.Dispose();
    }

    /// <summary>
    /// Each test gets a new HardwareTests instance but the same HardwareCore, so state left on the
    /// core by one test (an applied setup, a pipeline factory) is visible to the tests that run
    /// after it.
    /// </summary>
    public class HardwareTests : IClassFixture<HardwareCore>
    {
        private readonly HardwareCore _core;

        public HardwareTests(HardwareCore core)
        {
            _core = core;
        }

        // Job 5: alarms and digital inputs.

        [Fact]
        public void AGateAmplitudeAlarmConditionIsSignaledOnItsGate_AndAnAlarmReportsOnlyRealActivationChanges()
        {
            // Builds a condition on gate 1's amplitude with a maximum limit. It only has a
            // gate-amplitude part, so the thickness part is null and the gate part is in the
            // Signaled state.
            var condition = AlarmCondition.OfGateAmplitudeOnAlarmLevel(1, LimitType.Maximum);
            Assert.Null(condition.ThicknessCondition);
            Assert.Equal(1u, condition.GateAmplitudeCondition.GateID);
            Assert.Equal(GateSignalState.Signaled, condition.GateAmplitudeCondition.SignalState);
            Assert.Equal(LimitType.Maximum, condition.GateAmplitudeCondition.LimitType);

            var alarm = new AlarmConfiguration(AlarmId.Alarm1);
            // Counts ActivationChanged raises while IsEnabled is toggled.
            int changes = 0;
            alarm.ActivationChanged += () => changes++;
            // Setting true twice and then false gives 2, not 3: the repeated true leaves the value
            // unchanged and raises nothing. Only the off-to-on and on-to-off transitions count.
            alarm.IsEnabled = true;
            alarm.IsEnabled = true;
            alarm.IsEnabled = false;
            Assert.Equal(2, changes);
        }

        [Fact]
        public void ADigitalInputCommandedInAcquisitionReachesTheCustomCommandsHandler_ABuiltinCommandSetsTheInputsMode()
        {
            // A unique folder under the temp path keeps this run's instrument files apart from
            // other runs. The finally block deletes it recursively even when an assertion fails.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "MinozaHardware-" + Guid.NewGuid().ToString("N"));
            try
            {
                // The using block ends before the finally runs, so the instrument is disposed
                // before its folder is deleted.
                using (var instrument = new Instrument(folder, null))
                {
                    // The input follows the constraints of the programming of the state the
                    // program is in: digital inputs are not available in setup.
                    var input = new DigitalInputPin();
                    // The config takes the constraints of the first internal device's current data
                    // programming, pin index 0, and the pin whose edges the test raises by hand.
                    var config = new DigitalInputConfig(instrument.Core.InternalDevices[0].GroupConfigurationParameter.DataProgramming.Capabilities.Constraints, 0, input);
                    IMechanical mechanical = new Minoza.BusinessCore.Mechanical.Mechanical(new List<DigitalInputConfig> { config });
                    // InlineContext makes posted command work run on the raising thread, so the
                    // handled counter has changed by the time Raise returns.
                    var commands = new DigitalInputCommandFactory(new InlineContext());
                    Assert.Same(config, Assert.Single(mechanical.DigitalInputs));

                    int handled = 0;
                    // Custom command with identifier 7 whose action only counts its calls.
                    var custom = commands.CreateCustomCommand(7, () => handled++);
                    // In the setup state the constraints refuse a command, so the assignment
                    // throws InvalidOperationException. After StartAcquisition the same assignment
                    // is accepted.
                    Assert.Throws<InvalidOperationException>(() => ((IDigitalInputConfig)config).Command.Value = custom);
                    instrument.StateMachine.StartAcquisition(true);
                    ((IDigitalInputConfig)config).Command.Value = custom;
                    // Both edges are raised but the count reaches only 1, so the custom command
                    // reacts to just one of the two edges.
                    input.Rising.Raise();
                    input.Falling.Raise();
                    Assert.Equal(1, handled);

                    ((IDigitalInputConfig)config).Command.Value = commands.GetBuiltinCommand(BuiltinActionType.ExternalPace);
                    // After the builtin command replaces the custom one, a rising edge no longer
                    // runs the counter. Instead the pin's modes are set to ExternalPace through
                    // Modes, and the command reports identifier 1002.
                    input.Rising.Raise();
                    Assert.Equal(1, handled);
                    Assert.Equal(new[] { DigitalInputMode.ExternalPace }, input.CurrentModes);
                    Assert.Equal(1002u, ((IDigitalInputConfig)config).Command.Value.ID);
                }
            }
            finally
            {
                System.IO.Directory.Delete(folder, true);
            }
        }

        // Job 4: encoders.

        [Fact]
        public void AnEncoderCalibrationOverAKnownDistanceGivesCountsPerMillimeterAndPolarity()
        {
            // The first encoder of the shared core; calibration returns a result and does not
            // depend on the applied setup.
            var encoder = _core.Core.Encoding.Encoders.Values.First();

            // 2400 raw counts over 200 mm gives 2400 / 200 = 12 counts per millimetre, with Normal
            // polarity for the positive count.
            var forward = encoder.Calibrate(2400, 200);
            Assert.Equal(EncoderCalibrateResultType.Success, forward.Type);
            Assert.Equal(12, forward.Resolution, 9);
            Assert.Equal(Polarity.Normal, forward.Polarity);

            // The same distance counted as -2400 gives the same resolution of 12. Only the sign
            // changes, and it becomes Inverse polarity, so the resolution comes from the
            // magnitude.
            var backward = encoder.Calibrate(-2400, 200);
            Assert.Equal(12, backward.Resolution, 9);
            Assert.Equal(Polarity.Inverse, backward.Polarity);

            // Zero counts are reported as InvalidTraveledRawDistance instead of giving a
            // resolution of 0.
            Assert.Equal(EncoderCalibrateResultType.InvalidTraveledRawDistance, encoder.Calibrate(0, 200).Type);
        }

        // Job 6: capabilities.

        [Fact]
        public void TheDevicesCapabilitiesAreThoseItsCapabilityObjectsHold()
        {
            // Each device capability is compared with the value read from a freshly made
            // capability object, with the unit change the device applies.
            DeviceCapabilities capabilities = _core.Device.DeviceCapabilities;
            var hardware = new UltrasoundCapability();

            // The PRF limit in millihertz divided by 1000 gives the maximum acquisition rate in
            // hertz.
            Assert.Equal(hardware.PrfLimits().MilliHertzAbsoluteMaxPrf() / 1000, capabilities.AcquisitionRateMaximum, 9);
            Assert.Equal(new PhasedArrayCapability().PaContextQty(), capabilities.PhasedArrayMaximumContextQuantity);
            // The maximum pulser delay in nanoseconds times 1e-9 gives seconds; the precision of
            // 15 digits matches that scale.
            Assert.Equal(new PhasedArrayCapability().UTCapabilities().Pulsers().MaximumPulserDelay() * 1e-9, capabilities.PhasedArrayPulserDelayMaximum, 15);
            Assert.Equal(hardware.Encoders().EncoderQty(), capabilities.MaximumEncoderIdentifier);
            Assert.Equal(hardware.Encoders().DebounceFilterValue(), capabilities.DebounceFilters);

            UTTechnologyCapabilities conventional = capabilities.ConventionalCapabilities;
            // The gain upper boundary is the hardware maximum divided by 10. The A-scan range
            // maximum goes from nanoseconds to seconds like the pulser delay.
            Assert.Equal(hardware.MaxGain() / 10, conventional.Gain.UpperBoundary, 9);
            Assert.Equal(hardware.AScan().Range().MaximumRange() * 1e-9, conventional.AScanRange.UpperBoundary, 15);
            Assert.Equal(hardware.AScan().MaxSamplesQty(), conventional.AScanPointQuantity.UpperBoundary);
            Assert.Equal(hardware.Pulsers().Voltages().GetVoltages(), conventional.PulserVoltages.GetVoltages());
        }

        // Job 1: programming.

        [Fact]
        public void AppliedGroupsProgramTheOfflinePulsersAndReceiversWithTheSetupsGainRangeAndVoltage()
        {
            // The phased-array group setup is taken from the core's current setup before
            // CreateSetup builds a fresh one. It gets ID 1 so it sits beside the conventional
            // group with ID 0, which the group lookups below expect.
            var phasedArray = _core.Core.ExtractSetup().DeviceSetups[0].ContextGroupSetups[0];
            var setup = BusinessCoreSetupTests.CreateSetup(_core.Core, thickness: 20, frequency: 5e6, gain: 32);
            phasedArray.ID = 1;
            phasedArray.Gain = 24;
            setup.DeviceSetups[0].ContextGroupSetups.Add(phasedArray);
            setup.DeviceSetups[0].ConventionalTechnology.PulserVoltage = 115;
            setup.DeviceSetups[0].PhasedArrayTechnology.PulserVoltage = 80;
            // An empty validation result means the setup is accepted. Asserting it first separates
            // a rejected setup from a programming value that went wrong.
            Assert.Empty(_core.Core.ValidateSetup(setup, false));
            _core.Core.ApplySetup(setup);

            var programming = _core.Device.GroupConfigurationParameter.DataProgramming.Configuration;
            var groups = _core.Device.ContextGroups.ToList();
            Assert.Equal(2, groups.Count);
            var conventional = groups.Single(g => g.GroupIdentifier.Identifier == 0).GroupIdentifier;
            var pa = groups.Single(g => g.GroupIdentifier.Identifier == 1).GroupIdentifier;

            // Gain 32 from CreateSetup reaches the conventional group and gain 24 the phased-array
            // group, each read back through its own group identifier.
            Assert.Equal(32, programming.AScan.GetGain(conventional), 6);
            Assert.Equal(24, programming.AScan.GetGain(pa), 6);
            Assert.Equal(20, programming.AScan.GetRequestedAScanRange(conventional), 6); // 200000 tenths of ns = 20 µs
            // The phased-array range in setup units divided by 1e4 is compared in µs, the same
            // scale as the conventional 200000 → 20.
            Assert.Equal(phasedArray.AScanRange / 1e4, programming.AScan.GetRequestedAScanRange(pa), 6);
            // The 5e6 Hz frequency requested in the setup reads back as 5 from the pulser
            // programming.
            Assert.Equal(5, programming.Pulser.GetPulserFrequency(conventional), 6);
            // The probe assembly of group 0 is programmed on receiver index 1.
            Assert.Equal(1u, programming.Receiver.GetReceiverIndex(_core.Device.ContextGroups.First(g => g.GroupIdentifier.Identifier == 0).ProbeAssemblyIdentifier));
            // The Offline pulser takes the voltage and keeps none: it is read back from the technologies.
            Assert.Equal(115, _core.Device.ConventionalTechnology.PulserVoltage.Value, 6);
            Assert.Equal(80, _core.Device.PhasedArrayTechnology.PulserVoltage.Value, 6);
        }

        [Fact]
        public void AShearWedgeGoesToTheLegacyInterfaceAsShear()
        {
            Assert.Equal(LegacyFacadeCLI.LegacyFacadeEnums.WaveType.Shear,
                Minoza.BusinessCore.Programming.Online.LegacyEnumConverter.GetLegacyWaveType(Minoza.Model.UltrasoundTechnology.WaveType.Shear));
        }

        // Job 2: pipeline.

        [Fact]
        public void TheAcquisitionPipelineBuildsOneBranchAGroup_AndTheDataPipelineStartsAndStopsIt()
        {
            // Same two-group layout as the programming test: conventional group 0 plus the
            // phased-array group renumbered 1.
            var phasedArray = _core.Core.ExtractSetup().DeviceSetups[0].ContextGroupSetups[0];
            var setup = BusinessCoreSetupTests.CreateSetup(_core.Core, thickness: 20, frequency: 5e6, gain: 32);
            phasedArray.ID = 1;
            setup.DeviceSetups[0].ContextGroupSetups.Add(phasedArray);
            _core.Core.ApplySetup(setup);
            var groupIds = _core.Device.ContextGroups.Select(g => g.ID).ToList();
            Assert.Equal(2, groupIds.Count);

            // A separate data component collects the pipelines created here, so the test inspects
            // only those and not the ones of the core's own component.
            var dataComponent = new DataComponentStandIn();
            IBusinessCore core = _core.Core;
            // One 60 Hz configuration asks for single-context A-scans of every group with
            // sound-path correction; the cycle handler discards the data.
            var configuration = new DataConfiguration { CycleFrequencyInHertz = 60, CycleHandler = data => { } };
            foreach (var id in groupIds)
            {
                configuration.SingleContextAScans.Add(new SingleContextAScanConfiguration(UltrasoundPositionCorrectionLevel.SoundPath) { GroupDataID = (int)id });
            }

            var collection = core.DataPipeline.CreateDataConfigurationCollection();
            collection.Add(configuration);
            // The factory is set before SetConfigurationCollection and Activate so that the
            // pipelines made on activation land in dataComponent.Pipelines, which the assertions
            // read.
            _core.Core.PipelineFactory = Minoza.BusinessCore.FiniteStateMachine.AcquisitionPipelineHelper.CreatePipelineFactory(
                _core.Core, dataComponent, dataComponent.AcquisitionUnits.First(), new AcquisitionConfigurationStandIn(), false);
            core.DataPipeline.SetConfigurationCollection(collection);
            core.DataPipeline.Activate();
            Assert.Equal(Minoza.BusinessCore.Pipeline.PipelineStatus.Activated, core.DataPipeline.Status);
            var pipelines = dataComponent.Pipelines.Cast<PipelineStandIn>().ToList();
            Assert.Contains(pipelines, p => p.PipelineName.StartsWith("60Hz, Single context"));
            Assert.All(pipelines, p => Assert.True(p.IsActivated));

            // The acquisition tree holds one id filter a group, passing the context its A-scan picks.
            var acquisition = pipelines.Single(p => p.PipelineName == "Business acquisition data Pipeline").ConfigurationTree;
            // Collects the ID set of every IdFilterConfiguration node in the acquisition tree; two
            // groups give two filters.
            var filters = acquisition.FindAll<IdFilterConfiguration>().Select(n => ((IdFilterConfiguration)n.Configuration).IDs).ToList();
            Assert.Equal(2, filters.Count);
            foreach (var group in _core.Device.ContextGroups.Cast<IPhasedArrayConventionalContextGroup>())
            {
                // For each group, exactly one filter holds its first data-component context id,
                // and that filter holds one id only, so no filter mixes groups.
                var ids = Minoza.BusinessCore.Extensions.ContextGroupExtensions.CreateDataComponentContextIdSet(group, _core.Core.ContextIdConverter);
                var filter = Assert.Single(filters, f => f.Contains(ids.First));
                Assert.Equal(1, filter.Count);
            }

            // Deactivate must turn off every pipeline that Activate turned on, not only the data
            // pipeline's status.
            core.DataPipeline.Deactivate();
            Assert.Equal(Minoza.BusinessCore.Pipeline.PipelineStatus.Deactivated, core.DataPipeline.Status);
            Assert.All(pipelines, p => Assert.False(p.IsActivated));
        }

        [Fact]
        public void APositionSourcesCorrectionScalesEachBeamByTheCosineOfItsRefractedAngleInDegrees()
        {
            // A fresh core per test keeps this test's setup off the shared fixture.
            using (var core = new HardwareCore())
            {
                var correction = CreatePositionCorrection(core, 0, out var group);

                // At least one refracted angle above 1 is required so that reading the angle as
                // radians instead of degrees would change the cosines and fail the test.
                var angles = group.ContextCollection.Values.Select(c => c.BeamPositioning.RefractedAngle).ToList();
                Assert.Contains(angles, a => Math.Abs(a) > 1);
                // Coefficients ordered by DestinationId are compared in order with the contexts'
                // angles. For example, a 60° beam gives cos(60 · π / 180) = 0.5.
                var coefficients = correction.CorrectionInfos.Values.OrderBy(i => i.DestinationId).Select(i => i.MultiplicationCoefficient);
                Assert.Equal(angles.Select(a => (float)Math.Cos(a * Math.PI / 180)), coefficients);
            }
        }

        [Fact]
        public void APositionSourcesCorrectionShiftsEachBeamBackByItsBeamAndWedgeDelaysInMicroseconds()
        {
            using (var core = new HardwareCore())
            {
                var correction = CreatePositionCorrection(core, 10, out var group);

                // Each offset is minus the beam delay minus the wedge delay: a beam delay of 2 µs
                // with the 10 µs wedge delay gives -12.
                Assert.Equal(10, group.WedgeDelay.Value, 6);
                var offsets = correction.CorrectionInfos.Values.OrderBy(i => i.DestinationId).Select(i => i.TranslationOffset);
                Assert.Equal(group.ContextCollection.Values.Select(c => (float)(-c.BeamDelay - 10)), offsets);
            }
        }

        /// <summary>
        /// The position correction that a minimum-position source builds for the default phased-array
        /// group, applied beside a conventional one with this wedge delay (µs).
        /// </summary>
        private static PositionCorrectionConfiguration CreatePositionCorrection(HardwareCore core, double wedgeDelay, out IPhasedArrayConventionalContextGroup group)
        {
            // Applies the usual two-group setup with the phased-array group's wedge delay set,
            // then returns group 1 through the out parameter.
            var phasedArray = core.Core.ExtractSetup().DeviceSetups[0].ContextGroupSetups[0];
            var setup = BusinessCoreSetupTests.CreateSetup(core.Core, thickness: 20, frequency: 5e6, gain: 32);
            phasedArray.ID = 1;
            phasedArray.WedgeDelay = wedgeDelay;
            setup.DeviceSetups[0].ContextGroupSetups.Add(phasedArray);
            core.Core.ApplySetup(setup);
            group = core.Device.ContextGroups.Cast<IPhasedArrayConventionalContextGroup>().Single(g => g.GroupIdentifier.Identifier == 1);
            var source = new SourceContextConfiguration();
            // Position source on gate 0's peak, taking the minimum, as the summary describes.
            source.SetPositionSource(0, Minoza.Model.UltrasoundTechnology.Gate.GateEventType.Peak, SourceContextConfiguration.SourceCondition.Minimum);

            // The created node heads a chain of filters. The loop follows the first child of each
            // node until it reaches the position correction configuration.
            var node = FilterNodeCreator.CreateContextFilter(source, group, core.Core.ContextIdConverter, null, 1000, true, true, true,
                PipelineConnectionQueueConfiguration.DequeueFrequency.Acquisition, out _, out _);
            while (!(node.Configuration is PositionCorrectionConfiguration))
            {
                node = node[0];
            }
            return (PositionCorrectionConfiguration)node.Configuration;
        }

        // Job 3: playback.

        [Fact]
        public void ARecordedFilePlaysBackThroughTheDataArea_AllItsPositionsAndThePickedCycle()
        {
            // Ten cycles are written at positions 0 to 9, so position 3 holds the fourth one
            // written.
            const int CycleCount = 10;
            var factory = new OfflineDeviceParametersFactory();
            var capabilities = factory.CreateDeviceCapabilities(ModuleType.Freedom_32x128);
            var parameters = factory.CreateDeviceParameters(capabilities, new DeviceInformation((ulong)ModuleType.Freedom_32x128, 0, "MX-0"));
            var dataComponent = new DataComponentStandIn();
            using (var core = new BusinessCore(parameters, new TfmCalculatorFactory(), State.Setup, dataComponent, false,
                new SoftwareCapabilities(false, false, 1, false), factory))
            {
                // Entering analysis in this order: build the analysis data programming, update it
                // from the current one, copy it into the group parameter, then signal the
                // programming change and the state change.
                IBusinessCore businessCore = core;
                // Entering analysis as the state machine does: the analysis state's data programming,
                // whose constraints allow playback, is swapped in.
                var analysisParameter = new ConfigurationParameter(
                    Minoza.BusinessCore.Programming.DataProgrammingDefaultBuilders.CreateForAnalysisState(capabilities).CreateDataProgramming(), () => 0UL, () => 0UL);
                analysisParameter.DataProgramming.CreateUpdater().UpdateFrom(core.InternalDevices[0].GroupConfigurationParameter.DataProgramming, core);
                core.InternalDevices[0].GroupConfigurationParameter.CopyFrom(analysisParameter);
                core.OnDataProgrammingChanged(State.Analysis);
                core.OnStateChanged(State.Analysis);
                var groups = FactoryUtilities.CreateDataLayerGroups(core.InternalDevices[0].ContextGroups);
                // A unique temp path for the recorded file, deleted in the finally block after the
                // file is disposed.
                string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".odat");
                var written = new List<short[]>();
                var recorder = new OdatFile();
                // One cycle object is reused for every write. Its samples are copied into written
                // before each WriteAt, because the next fill overwrites the same buffers.
                var cycle = new RawCycleDataBuilder(groups).CreateRawCycle(0);
                // A positional file sized for exactly CycleCount cycles.
                recorder.Create(path, System.IO.FileMode.Create, RawCycleDataPlacementType.Positional, new Size(CycleCount), Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.NdeVersion.Current);
                recorder.Initialize(cycle, groups, null);
                for (int i = 0; i < CycleCount; i++)
                {
                    RawCycleDataBuilder.FillRawCycleData(cycle, (ulong)(i + 1));
                    written.Add(Samples(cycle));
                    recorder.WriteAt(new Position(i), cycle);
                }
                // Saved and closed before the file is reopened read-only for playback.
                recorder.SaveAndClose();

                var file = new OdatFile();
                try
                {
                    Assert.True(file.Open(path, RawCycleStreamMode.ReadOnly, System.IO.FileMode.Open, false));
                    core.RawCycleFile = file;
                    var configuration = new DataConfiguration { CycleFrequencyInHertz = 60, CycleHandler = data => { } };
                    configuration.SingleContextAScans.Add(new SingleContextAScanConfiguration(UltrasoundPositionCorrectionLevel.SoundPath) { GroupDataID = (int)core.InternalDevices[0].ContextGroups[0].ID });
                    var collection = businessCore.DataPipeline.CreateDataConfigurationCollection();
                    collection.Add(configuration);
                    // The analysis factory and the core both get the open file, and the factory is
                    // installed before activation so the playback pipeline is created in
                    // dataComponent.
                    var analysis = Minoza.BusinessCore.FiniteStateMachine.AnalysisPipelineHelper.CreatePipelineFactory(
                        core, dataComponent, new AcquisitionConfigurationStandIn(), DataStream.Instance(null, null), core.DataArea);
                    analysis.RawCycleFile = file;
                    core.PipelineFactory = analysis;
                    businessCore.DataPipeline.SetConfigurationCollection(collection);
                    businessCore.DataPipeline.Activate();
                    // The pipeline whose source reads raw cycle data is the one that receives
                    // replayed cycles.
                    var pipeline = dataComponent.Pipelines.Cast<PipelineStandIn>().Single(p => p.ConfigurationTree.Source is RawCycleDataSourceConfiguration);

                    Assert.True(businessCore.DataArea.CanPlayback.Value);
                    using (var playback = businessCore.DataArea.CreatePlayback(new PlaybackFilters()))
                    {
                        using (var command = playback.ReplayAll())
                        {
                            // ReplayAll is waited on until it completes, after which all ten
                            // cycles have been pushed.
                            Assert.True(command.Wait());
                        }
                        Assert.Equal(CycleCount, pipeline.PushedCycles.Count);

                        // The pushed list is cleared so the single-position replay can be checked
                        // alone: position 3 of group 0 must push one cycle equal to the fourth
                        // written.
                        pipeline.PushedCycles.Clear();
                        Assert.True(playback.ReplayAtPosition(3, 0, null, new[] { core.InternalDevices[0].ContextGroups[0].ID }));
                        Assert.Equal(written[3], Samples(Assert.Single(pipeline.PushedCycles)));
                    }
                    // Deactivated inside the try so the pipeline stops before the file is disposed
                    // and deleted.
                    businessCore.DataPipeline.Deactivate();
                }
                finally
                {
                    file.Dispose();
                    System.IO.File.Delete(path);
                }
            }
        }

        [Fact]
        public void AnAcquisitionOfTheConfigurationBeforeAChangeStillFindsThatConfiguration()
        {
            // Acquisitions up to 5 ran under the first configuration; the change starts the next at 6.
            var group = new ObservableConfiguration();
            // The configuration in force before the change is kept so it can be compared by
            // reference.
            var first = group.CurrentConfiguration;
            using (var observer = new PipelineConfigurationObserver(group))
            {
                // Change(5, 6) reports the old configuration up to id 5 and then the new one from
                // id 6. An acquisition id of 3 must map to the first configuration and 6 to the
                // new one.
                group.Change(5, 6);
                Assert.True(observer.Configurations.TryGet(3, out var configuration));
                Assert.Same(first, configuration);
                Assert.True(observer.Configurations.TryGet(6, out configuration));
                Assert.Same(group.CurrentConfiguration, configuration);
            }
        }

        /// <summary>
        /// A group whose pipeline configuration changes between two acquisition ids.
        /// </summary>
        private sealed class ObservableConfiguration : Minoza.BusinessCore.Pipeline.Configuration.IObservablePipelineConfiguration
        {
            /// <summary>
            /// Raised with the outgoing configuration and the last acquisition id it served.
            /// </summary>
            public event Minoza.BusinessCore.Pipeline.Configuration.ConfigurationChangeHandler PipelineConfigurationChanging;
            /// <summary>
            /// Raised with the new configuration and the first acquisition id that uses it.
            /// </summary>
            public event Minoza.BusinessCore.Pipeline.Configuration.ConfigurationChangeHandler PipelineConfigurationChanged;
            public Minoza.BusinessCore.Pipeline.Configuration.ConfigurationBase CurrentConfiguration { get; private set; } = new PlainConfiguration();
            /// <summary>
            /// Both ids are fixed at 0; only the ids passed to Change matter for the test.
            /// </summary>
            public ulong CurrentStoppingAcquisitionId => 0;
            public ulong CurrentNotStoppingAcquisitionId => 0;

            /// <summary>
            /// Changing is raised before CurrentConfiguration is replaced, so listeners pair the
            /// outgoing configuration with lastId.
            /// </summary>
            public void Change(ulong lastId, ulong nextId)
            {
                PipelineConfigurationChanging?.Invoke(CurrentConfiguration, lastId);
                CurrentConfiguration = new PlainConfiguration();
                PipelineConfigurationChanged?.Invoke(CurrentConfiguration, nextId);
            }

            /// <summary>
            /// An empty subclass: each Change makes a distinct instance, which Assert.Same tells
            /// apart by reference.
            /// </summary>
            private sealed class PlainConfiguration : Minoza.BusinessCore.Pipeline.Configuration.ConfigurationBase
            {
            }
        }

        [Fact]
        public void ABatteryAlreadyCriticalWhenThePlatformStartsWarnsTheHandlerAttachedAfterwards()
        {
            // The power source starts on a battery already at CriticalOperation, whose signaler
            // never calls back.
            using (var powerSource = new Minoza.BusinessCore.PlatformAccess.PowerSource(new CriticalBattery()))
            {
                var errors = new List<Minoza.BusinessCore.PlatformAccess.Interface.PlatformError>();
                // The handler is attached after construction yet still receives one LowBattery
                // warning, so the level found at start is not lost to handlers attached late.
                powerSource.OnWarningLevel += (sender, e) => errors.Add(e.Error);
                Assert.Equal(Minoza.BusinessCore.PlatformAccess.Interface.PlatformError.LowBattery, Assert.Single(errors));
            }
        }

        /// <summary>
        /// The hardware's power source with its charge at the critical level and no change to come.
        /// </summary>
        private sealed class CriticalBattery : HALServiceGatewayBridge.IPowerSource, HALServiceGatewayBridge.ISignaler
        {
            /// <summary>
            /// No battery objects; the power level comes from GetPowerEventLevel alone.
            /// </summary>
            public IEnumerable<HALServiceGatewayBridge.IBattery> GetBatteries() => new HALServiceGatewayBridge.IBattery[0];
            /// <summary>
            /// The battery is its own signaler, and its Subscribe ignores the callback, so no
            /// change is ever signalled after start.
            /// </summary>
            public HALServiceGatewayBridge.ISignaler GetSignalerOnPowerSourceChange() => this;
            public double GetAverageTimeToEmptyTotal() => 60;
            public HALServiceGatewayBridge.EventLevel GetPowerEventLevel() => HALServiceGatewayBridge.EventLevel.CriticalOperation;
            public HALServiceGatewayBridge.EventLevel GetTemperatureEventLevel() => HALServiceGatewayBridge.EventLevel.Normal;
            public bool IsPowerByBatteries() => true;
            public bool IsPowerByDc() => false;
            public void Subscribe(Action callback) { }
            public void Unsubscribe(Action callback) { }
        }

        [Fact]
        public void APlayPositionWhileTheFilesPositionsAreUnavailableFindsNoCycleAndNoRow()
        {
            // No file behind the data source: its positions read as null.
            using (var pipeline = new DataPipeline(null, new DataComponentStandIn()) { GroupOffsetProvider = new FirstCellOffsets(), PipelineDataSource = new RawCycleFileDataSource(null) })
            {
                var filters = new PlaybackFilters();
                // Fast B-scan playback is turned on for the filters the positions use.
                filters.EditableBscanPlaybackFilter.UseFastBscan = true;
                var inspectionType = new BaseUtil.Net.Value.Builder.ObservableValueBuilder<Minoza.Model.Inspection.InspectionType>()
                    .SetValue(Minoza.Model.Inspection.InspectionType.OneLineScan).BuildResult("InspectionType");
                // Every axis position callback returns 0; the inspection is a one-line scan.
                var positions = new DataPlaybackPositions(pipeline, axis => 0, inspectionType, 1, filters, 10, false);

                // With no file, position 1 finds neither a cycle nor a B-scan row, and the call
                // returns without throwing.
                var play = positions.GetPositionCollectionAt(1, 0, 0);
                Assert.False(play.HasCycleAtPosition());
                Assert.False(play.HasBscanRowAtPosition());
            }
        }

        [Fact]
        public void AClonedCycleKeepsTheGroupOfEachAScan()
        {
            // Group 2's A-scan: the copy of the cycle must still be found under group 2.
            var cycle = new Minoza.BusinessCore.Data.BusinessCycleData();
            cycle.AScanSamples.Add(new Minoza.BusinessCore.Data.AScanSamples { GroupDataID = 2 });
            // Clone must keep GroupDataID, since cycle data is looked up by group after copying.
            Assert.Equal(2, cycle.Clone().AScanSamples[0].GroupDataID);
        }

        [Fact]
        public void ASetupChangeOfTheIndexStartReferencedToZeroShowsTheNewFlag()
        {
            // The flag starts off; once it is turned on, what listens to the setup change reads it on.
            var listener = new SetupChangeReader();
            // The listener is passed as the axis's setup-changed raiser, so the test can see when
            // the axis signals a change.
            var axis = new Minoza.BusinessCore.DataArea.PatchAxis(0, 1, 10, 1, 100, 1, 0.1, 10, listener, true);
            // Read is assigned after the axis exists because the lambda reads the axis.
            listener.Read = () => axis.IsIndexStartReferencedToZero;
            axis.SetIsIndexStartReferencedToZero(true);
            // Exactly one reading, and it is true, so the event was raised once and only after the
            // flag held its new value.
            Assert.Equal(new[] { true }, listener.Readings);
        }

        /// <summary>
        /// Reads a value each time the setup is said to have changed.
        /// </summary>
        private sealed class SetupChangeReader : ISetupChangedEventRaiser
        {
            /// <summary>
            /// Called on each raise; it must be set before the first raise.
            /// </summary>
            public Func<bool> Read;
            public List<bool> Readings { get; } = new List<bool>();

            public void RaiseSetupChangedEvent() => Readings.Add(Read());
        }

        /// <summary>
        /// Every millimetre position falls on the file's first cell.
        /// </summary>
        private sealed class FirstCellOffsets : GroupOffsetProvider
        {
            /// <summary>
            /// Every scan and index position maps to cell 0 of the file, whatever the group.
            /// </summary>
            public override int GetIndexOnFileScanAxis(uint groupId, double scanPosition) => 0;
            public override int GetIndexOnFileIndexAxis(uint groupId, double indexPosition) => 0;
        }

        private static short[] Samples(IRawCycleData cycle)
        {
            // Copies the cycle's 16-bit A-scan amplitudes into a new array, so later fills of the
            // same cycle do not change the result.
            var samples = new short[cycle.AscanAmplitude16.TotalCount];
            cycle.AscanAmplitude16.CopyTo(samples);
            return samples;
        }

        /// <summary>
        /// One digital input pin of the instrument: its edges call what is subscribed to them.
        /// </summary>
        private sealed class DigitalInputPin : IDigitalInput
        {
            public Edge Rising { get; } = new Edge();
            public Edge Falling { get; } = new Edge();
            /// <summary>
            /// Null until Modes is first called.
            /// </summary>
            public DigitalInputMode[] CurrentModes { get; private set; }

            public ISignaler GetSignalerOnRising() => Rising;
            public ISignaler GetSignalerOnFalling() => Falling;
            /// <summary>
            /// ToArray takes a copy of the modes at the moment they are set.
            /// </summary>
            public void Modes(IEnumerable<DigitalInputMode> modes) => CurrentModes = modes.ToArray();
            public void Apply() { }
        }

        private sealed class Edge : ISignaler
        {
            /// <summary>
            /// A multicast delegate: Subscribe adds and Unsubscribe removes a callback, and Raise
            /// calls them in subscription order or does nothing when none are left.
            /// </summary>
            private Action _callbacks;

            public void Subscribe(Action callback) => _callbacks += callback;
            public void Unsubscribe(Action callback) => _callbacks -= callback;
            public void Raise() => _callbacks?.Invoke();
        }

        /// <summary>
        /// The application's thread: posted work runs at once.
        /// </summary>
        private sealed class InlineContext : SynchronizationContext
        {
            /// <summary>
            /// Runs the callback on the calling thread before Post returns, instead of queueing it.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => d(state);
        }
    }
}
