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
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.BusinessCore.Setup;
using Minoza.DataComponent;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Version;
using Xunit;
using AlarmId = Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutput.AlarmId;
using State = Minoza.Model.State;

namespace MinozaBusinessCore.Tests
{
    /// <summary>
    /// One offline BusinessCore, built like the application's in the setup state, shared by the
    /// hardware tests.
    /// </summary>
    public sealed class HardwareCore : IDisposable
    {
        private const ModuleType Module = ModuleType.Freedom_32x128;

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

        public Minoza.BusinessCore.IDevice Device => Core.Devices.Items.Single();

        public void Dispose() => Core.Dispose();
    }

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
            var condition = AlarmCondition.OfGateAmplitudeOnAlarmLevel(1, LimitType.Maximum);
            Assert.Null(condition.ThicknessCondition);
            Assert.Equal(1u, condition.GateAmplitudeCondition.GateID);
            Assert.Equal(GateSignalState.Signaled, condition.GateAmplitudeCondition.SignalState);
            Assert.Equal(LimitType.Maximum, condition.GateAmplitudeCondition.LimitType);

            var alarm = new AlarmConfiguration(AlarmId.Alarm1);
            int changes = 0;
            alarm.ActivationChanged += () => changes++;
            alarm.IsEnabled = true;
            alarm.IsEnabled = true;
            alarm.IsEnabled = false;
            Assert.Equal(2, changes);
        }

        [Fact]
        public void ADigitalInputEdgeReachesTheCustomCommandsHandler_ABuiltinCommandSetsTheInputsMode()
        {
            var input = new DigitalInputPin();
            var config = new DigitalInputConfig(new AcquisitionConstraints { ConstraintChangeRegistry = _core.Device.GroupConfigurationParameter }, 0, input);
            IMechanical mechanical = new Minoza.BusinessCore.Mechanical.Mechanical(new List<DigitalInputConfig> { config });
            var commands = new DigitalInputCommandFactory(new InlineContext());
            Assert.Same(config, Assert.Single(mechanical.DigitalInputs));

            int handled = 0;
            ((IDigitalInputConfig)config).Command.Value = commands.CreateCustomCommand(7, () => handled++);
            input.Rising.Raise();
            input.Falling.Raise();
            Assert.Equal(1, handled);

            ((IDigitalInputConfig)config).Command.Value = commands.GetBuiltinCommand(BuiltinActionType.ExternalPace);
            input.Rising.Raise();
            Assert.Equal(1, handled);
            Assert.Equal(new[] { DigitalInputMode.ExternalPace }, input.CurrentModes);
            Assert.Equal(1002u, ((IDigitalInputConfig)config).Command.Value.ID);
        }

        // Job 4: encoders.

        [Fact]
        public void AnEncoderCalibrationOverAKnownDistanceGivesCountsPerMillimeterAndPolarity()
        {
            var encoder = _core.Core.Encoding.Encoders.Values.First();

            var forward = encoder.Calibrate(2400, 200);
            Assert.Equal(EncoderCalibrateResultType.Success, forward.Type);
            Assert.Equal(12, forward.Resolution, 9);
            Assert.Equal(Polarity.Normal, forward.Polarity);

            var backward = encoder.Calibrate(-2400, 200);
            Assert.Equal(12, backward.Resolution, 9);
            Assert.Equal(Polarity.Inverse, backward.Polarity);

            Assert.Equal(EncoderCalibrateResultType.InvalidTraveledRawDistance, encoder.Calibrate(0, 200).Type);
        }

        // Job 6: capabilities.

        [Fact]
        public void TheDevicesCapabilitiesAreThoseItsCapabilityObjectsHold()
        {
            DeviceCapabilities capabilities = _core.Device.DeviceCapabilities;
            var hardware = new UltrasoundCapability();

            Assert.Equal(hardware.PrfLimits().MilliHertzAbsoluteMaxPrf() / 1000, capabilities.AcquisitionRateMaximum, 9);
            Assert.Equal(new PhasedArrayCapability().PaContextQty(), capabilities.PhasedArrayMaximumContextQuantity);
            Assert.Equal(new PhasedArrayCapability().UTCapabilities().Pulsers().MaximumPulserDelay() * 1e-9, capabilities.PhasedArrayPulserDelayMaximum, 15);
            Assert.Equal(hardware.Encoders().EncoderQty(), capabilities.MaximumEncoderIdentifier);
            Assert.Equal(hardware.Encoders().DebounceFilterValue(), capabilities.DebounceFilters);

            UTTechnologyCapabilities conventional = capabilities.ConventionalCapabilities;
            Assert.Equal(hardware.MaxGain() / 10, conventional.Gain.UpperBoundary, 9);
            Assert.Equal(hardware.AScan().Range().MaximumRange() * 1e-9, conventional.AScanRange.UpperBoundary, 15);
            Assert.Equal(hardware.AScan().MaxSamplesQty(), conventional.AScanPointQuantity.UpperBoundary);
            Assert.Equal(hardware.Pulsers().Voltages().GetVoltages(), conventional.PulserVoltages.GetVoltages());
        }

        // Job 1: programming.

        [Fact]
        public void AppliedGroupsProgramTheOfflinePulsersAndReceiversWithTheSetupsGainRangeAndVoltage()
        {
            var phasedArray = _core.Core.ExtractSetup().DeviceSetups[0].ContextGroupSetups[0];
            var setup = BusinessCoreSetupTests.CreateSetup(_core.Core, thickness: 20, frequency: 5e6, gain: 32);
            phasedArray.ID = 1;
            phasedArray.Gain = 24;
            setup.DeviceSetups[0].ContextGroupSetups.Add(phasedArray);
            setup.DeviceSetups[0].ConventionalTechnology.PulserVoltage = 115;
            setup.DeviceSetups[0].PhasedArrayTechnology.PulserVoltage = 80;
            Assert.Empty(_core.Core.ValidateSetup(setup, false));
            _core.Core.ApplySetup(setup);

            var programming = _core.Device.GroupConfigurationParameter.DataProgramming.Configuration;
            var groups = _core.Device.ContextGroups.ToList();
            Assert.Equal(2, groups.Count);
            var conventional = groups.Single(g => g.GroupIdentifier.Identifier == 0).GroupIdentifier;
            var pa = groups.Single(g => g.GroupIdentifier.Identifier == 1).GroupIdentifier;

            Assert.Equal(32, programming.AScan.GetGain(conventional), 6);
            Assert.Equal(24, programming.AScan.GetGain(pa), 6);
            Assert.Equal(20, programming.AScan.GetRequestedAScanRange(conventional), 6); // 200000 tenths of ns = 20 µs
            Assert.Equal(phasedArray.AScanRange / 1e4, programming.AScan.GetRequestedAScanRange(pa), 6);
            Assert.Equal(5, programming.Pulser.GetPulserFrequency(conventional), 6);
            Assert.Equal(1u, programming.Receiver.GetReceiverIndex(_core.Device.ContextGroups.First(g => g.GroupIdentifier.Identifier == 0).ProbeAssemblyIdentifier));
            // The Offline pulser takes the voltage and keeps none: it is read back from the technologies.
            Assert.Equal(115, _core.Device.ConventionalTechnology.PulserVoltage.Value, 6);
            Assert.Equal(80, _core.Device.PhasedArrayTechnology.PulserVoltage.Value, 6);
        }

        /// <summary>
        /// One digital input pin of the instrument: its edges call what is subscribed to them.
        /// </summary>
        private sealed class DigitalInputPin : IDigitalInput
        {
            public Edge Rising { get; } = new Edge();
            public Edge Falling { get; } = new Edge();
            public DigitalInputMode[] CurrentModes { get; private set; }

            public ISignaler GetSignalerOnRising() => Rising;
            public ISignaler GetSignalerOnFalling() => Falling;
            public void Modes(IEnumerable<DigitalInputMode> modes) => CurrentModes = modes.ToArray();
            public void Apply() { }
        }

        private sealed class Edge : ISignaler
        {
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
            public override void Post(SendOrPostCallback d, object state) => d(state);
        }
    }
}
