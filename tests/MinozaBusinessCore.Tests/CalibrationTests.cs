using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.Model.UltrasoundTechnology.Sizing;
using IContextSelector = Minoza.Model.UltrasoundTechnology.IContextSelector;
using SizingType = Minoza.BusinessCore.Setup.Enums.SizingType;
using CurveType = Minoza.Model.UltrasoundTechnology.Sizing.CurveType;
using WedgeProfilerCalibrationResultType = Minoza.Model.UltrasoundTechnology.Calibration.WedgeProfilerCalibrationResultType;
using Minoza.DataComponent;
using State = Minoza.Model.State;
using Minoza.Model.Version;
using TimeStamps = UltrasoundFoundation.Data.TimeStamps;
using Xunit;
using Minoza.Start;

namespace MinozaBusinessCore.Tests
{
    /// <summary>
    /// One BusinessCore, built offline in the setup state like the application's, for all the
    /// calibration tests (building it takes a while); each test applies the setup it needs.
    /// </summary>
    public sealed class CalibrationCore : IDisposable
    {
        private const ModuleType Module = ModuleType.Freedom_32x128;

        public CalibrationCore()
        {
            var factory = new OfflineDeviceParametersFactory();
            var deviceParameters = factory.CreateDeviceParameters(factory.CreateDeviceCapabilities(Module), new DeviceInformation((ulong)Module, 0, "MX-0"));
            Core = new BusinessCore(deviceParameters, new TfmCalculatorFactory(), State.Setup, new DataComponentStandIn(), false,
                new SoftwareCapabilities(false, false, 1, false), factory);
            DefaultSetup = Core.ExtractSetup();
        }

        public BusinessCore Core { get; }

        /// <summary>
        /// The core's own first setup: a 31-beam sectorial phased-array group.
        /// </summary>
        public BusinessSetup DefaultSetup { get; }

        public IDevice Device => Core.Devices.Items.Single();

        public IPhasedArrayConventionalContextGroup Apply(BusinessSetup setup)
        {
            Core.ApplySetup(setup);
            return (IPhasedArrayConventionalContextGroup)Device.ContextGroups.First();
        }

        public void Dispose() => Core.Dispose();
    }

    public class CalibrationTests : IClassFixture<CalibrationCore>
    {
        private readonly CalibrationCore _core;

        public CalibrationTests(CalibrationCore core)
        {
            _core = core;
        }

        /// <summary>
        /// A grabbed envelope: one C-scan value (a time in seconds or an amplitude in percent) per
        /// context.
        /// </summary>
        private sealed class Envelope : ICScanDataCollectionByContext
        {
            private readonly Dictionary<uint, Sample> _samples;

            public Envelope(IEnumerable<IContext> contexts, Func<IContext, double> value)
            {
                _samples = contexts.ToDictionary(c => c.ID, c => new Sample((float)value(c)));
            }

            public ICScanData this[CScanDataIdentifier key] => _samples[key.ToUint()];
            public int Count => _samples.Count;
            public IEnumerable<CScanDataIdentifier> Keys => _samples.Keys.Select(k => new CScanDataIdentifier(k, "context"));
            public IEnumerable<ICScanData> Values => _samples.Values;
            public int GroupDataID => 0;
            public int TotalDataQuantity => _samples.Count;
            public bool ContainsKey(CScanDataIdentifier key) => _samples.ContainsKey(key.ToUint());
            public ICScanData ElementAt(int index) => _samples.Values.ElementAt(index);
            public void CopyTo(CScanData[] destination, int destinationOffset) => throw new NotSupportedException();
            public ulong ConfigurationNumber => 0;
            public ulong CycleID => 0;
            public TimeStamps PublishedTimeStamps => null;

            private sealed class Sample : ICScanData
            {
                public Sample(float value) { Value = value; }
                public bool IsDetected => true;
                public bool IsSynchronized => true;
                public bool IsSaturated => false;
                public bool IsValid => true;
                public bool IsOutOfRange => false;
                public bool IsNoData => false;
                public float Value { get; }
                public CScanDataStatus Status => default(CScanDataStatus);
                public Minoza.Model.Data.DataType Type => default(Minoza.Model.Data.DataType);
                public BaseUtil.Net.Data.IReadOnlyAxis Axis => null;
                public float GateStart => 0;
                public float GateRange => 0;
                public float GateThreshold => 0;
                public Minoza.Model.UltrasoundTechnology.UltrasoundPositionCorrectionType CorrectionType => default(Minoza.Model.UltrasoundTechnology.UltrasoundPositionCorrectionType);
                public CScanData ToData() => throw new NotSupportedException();
                public ulong ConfigurationNumber => 0;
                public ulong CycleID => 0;
                public TimeStamps PublishedTimeStamps => null;
            }
        }

        [Fact]
        public void Velocity_TwoEchoesGiveTheVelocityInRange_EqualTimesAreRefused()
        {
            var group = _core.Apply(_core.DefaultSetup);
            var service = _core.Device.CalibrationService;

            // Full paths of 20 and 60 mm at 10 and 30 µs: 2 mm/µs.
            var result = service.ComputeCalibration(new VelocityCalibrationInputs
            {
                TargetContextGroup = group,
                FirstMeasuredEchoTime = 10e-6, SecondMeasuredEchoTime = 30e-6,
                FirstTargetEchoFullpathDistance = 0.020, SecondTargetEchoFullpathDistance = 0.060,
            });
            Assert.Equal(2000, result.Velocity, 6);
            Assert.True(result.IsValid);
            result.Apply();
            Assert.Equal(2000, group.Velocity.TotalVelocity.Value, 6);

            Assert.Throws<ArgumentException>(() => service.ComputeCalibration(new VelocityCalibrationInputs
            {
                TargetContextGroup = group,
                FirstMeasuredEchoTime = 10e-6, SecondMeasuredEchoTime = 10e-6,
                FirstTargetEchoFullpathDistance = 0.020, SecondTargetEchoFullpathDistance = 0.060,
            }));
        }

        [Fact]
        public void WedgeDelay_BeamDelaysAreFittedFromTheEchoTimesAndInterpolated()
        {
            var group = _core.Apply(_core.DefaultSetup);
            var service = (CalibrationService)_core.Device.CalibrationService;
            group.ZeroAllBeamDelays();
            double velocity = group.Velocity.TotalVelocity.Value;
            // The echo of a 25 mm half path comes back after the wedge delay, the beam's own delay
            // (chosen here as 100 + 5·i ns) and the time in the part.
            double wedgeDelay = group.WedgeDelay.Value.Convert(group.WedgeDelay.Unit, UnitType.Second);
            double Chosen(uint id) => (100 + 5 * id) * 1e-9;
            Func<IContext, double> echo = c => wedgeDelay + Chosen(c.ID) + 2 * 0.025 / velocity;

            var inputs = service.CreateWedgeDelayCalibrationInputs(group);
            inputs.PositionEnvelope = new Envelope(group.Contexts, echo);
            inputs.SetTargetDistancesFromHalfPath(25, UnitType.Millimeter);
            var result = service.ComputeCalibration(inputs);
            Assert.True(result.IsValid);
            foreach (var context in group.Contexts)
            {
                Assert.Equal(Chosen(context.ID), result.BeamDelays[context.ID], 12);
            }
            result.Apply();
            Assert.Equal(0.25, group.Contexts.Last().BeamDelay, 6); // µs

            // Two calibrations of the ends of the array, joined over the whole group.
            IWedgeDelayCalibrationResult Ends(params uint[] ids)
            {
                var part = service.CreateWedgeDelayCalibrationInputs(group);
                part.ContextIds = ids;
                part.PositionEnvelope = new Envelope(ids.Select(id => group.ContextCollection[id]), echo);
                part.SetTargetDistancesFromHalfPath(25, UnitType.Millimeter);
                return service.ComputeCalibration(part);
            }
            var joined = service.Interpolate(new[] { Ends(0, 1, 2), Ends(28, 29, 30) }, null);
            Assert.Equal(group.Contexts.Count, joined.BeamDelays.Count);
            Assert.Equal(Chosen(15), joined.BeamDelays[15], 11);
        }

        [Fact]
        public void Sensitivity_GainsBringEachBeamToTheReferenceAmplitude_CompensationGainFollowsTheBeamDelays()
        {
            var group = _core.Apply(_core.DefaultSetup);
            var service = _core.Device.CalibrationService;
            double gain = group.GroupGain.AcquisitionGain.Value;
            // Beam i shows its echo 6 + 0.1·i dB under the 80 % reference.
            Func<IContext, double> amplitude = c => 80 / Math.Pow(10, (6 + 0.1 * c.ID) / 20);

            var inputs = service.CreateSensitivityCalibrationInputs(group);
            inputs.AmplitudeEnvelope = new Envelope(group.Contexts, amplitude);
            var result = service.ComputeCalibration(inputs);
            Assert.True(result.IsValid);
            Assert.Equal(gain + 6, result.Gain, 4);
            Assert.Equal(3.0, result.GainOffsets[30], 4);

            // Two calibrations of the ends of the array, joined over the whole group.
            ISensitivityCalibrationResult Ends(params uint[] ids)
            {
                var part = service.CreateSensitivityCalibrationInputs(group);
                part.ContextIds = ids;
                part.AmplitudeEnvelope = new Envelope(group.Contexts, amplitude);
                return service.ComputeCalibration(part);
            }
            var joined = service.Interpolate(new[] { Ends(0, 1, 2), Ends(28, 29, 30) }, null);
            Assert.Equal(gain + 6, joined.Gain, 4);
            Assert.Equal(1.5, joined.GainOffsets[15], 4);

            result.Apply();
            Assert.Equal(gain + 6, group.GroupGain.AcquisitionGain.Value, 4);
            Assert.Equal(1.5, group.ContextCollection[15].GainOffset.Value, 1);

            // The compensation gain adds per beam its beam delay above the smallest, times the gain.
            group.SetMultipleBeamDelays(group.Contexts.ToDictionary(c => c.ID, c => 10.0 + c.ID), UnitType.Microsecond);
#pragma warning disable CS0618 // the obsolete entry points are still the service's
            var compensationInputs = service.CreateCompensationGainInputs(group);
            compensationInputs.CompensationGain.Value = 0.1;
            var compensation = service.ComputeCalibration(compensationInputs);
#pragma warning restore CS0618
            Assert.Equal(3.0, compensation.GainOffsets[30], 6);
            inputs.CompensationGain.Value = 0.05;
            Assert.Equal(1.5, group.ContextCollection[30].GainOffset.Value, 1);
        }

        [Fact]
        public void Sensitivity_EndsJoinedOverPartOfTheGroupGiveTheGainsOfTheWholeJoin()
        {
            var group = _core.Apply(_core.DefaultSetup);
            var service = _core.Device.CalibrationService;
            // Beam i shows its echo 6 + 0.01·i² dB under the 80 % reference.
            Func<IContext, double> amplitude = c => 80 / Math.Pow(10, (6 + 0.01 * c.ID * c.ID) / 20);
            ISensitivityCalibrationResult Ends(params uint[] ids)
            {
                var part = service.CreateSensitivityCalibrationInputs(group);
                part.ContextIds = ids;
                part.AmplitudeEnvelope = new Envelope(group.Contexts, amplitude);
                return service.ComputeCalibration(part);
            }
            var ends = new[] { Ends(0, 1, 2), Ends(28, 29, 30) };

            // Beam 15's total gain (group gain and offset) is the same whether beams 10 to 20 or
            // all of them are asked for.
            var whole = service.Interpolate(ends, null);
            var middle = service.Interpolate(ends, Enumerable.Range(10, 11).Select(i => (uint)i).ToList());
            Assert.Equal(whole.Gain + whole.GainOffsets[15], middle.Gain + middle.GainOffsets[15], 6);
        }
        [Fact]
        public void Tcg_PointsBringEachEchoToTheReference_TheEditorAndTheValidatorKeepTheCurve()
        {
            var group = _core.Apply(_core.DefaultSetup);
            group.ZeroAllBeamDelays();
            var timeCorrectedGain = _core.Device.PhasedArrayTechnology.TimeCorrectedGain;
            // Point gains from 0 to 40 dB, at most 40 dB/ns, points 30 ns apart at least.
            var caps = new TimeCorrectedGainCapabilities(0, 0, 40, 0, 80, 32, 40e9, 30e-9, false, false);
            var process = _core.Device.CalibrationService.BeginTimeCorrectedGainCalibration(caps, group, null, false, null, 0);
            Assert.Equal(80, process.ReferenceAmplitude.Value);
            double wedgeDelay = group.WedgeDelay.Value.Convert(group.WedgeDelay.Unit, UnitType.Second);

            // An echo at 10 µs in the part at 40 %, then one at 20 µs at 20 %: the curve asks 6 dB,
            // then 12 dB more than the 6 dB already applied there.
            (TimeCorrectedGainAddPointStatus, List<int>) Add(double time, double amplitude) => process.AddPoint(
                new Envelope(group.Contexts, c => wedgeDelay + time), new Envelope(group.Contexts, c => amplitude));
            Assert.Equal(TimeCorrectedGainAddPointStatus.NoError, Add(10e-6, 40).Item1);
            Assert.Equal(TimeCorrectedGainAddPointStatus.NoError, Add(20e-6, 20).Item1);
            var curve = process.CurrentResult.Value.Curves[group.Contexts[5].ID];
            Assert.Equal(3, curve.Points.Count);
            Assert.Equal(20e-6, curve.Points[2].Position, 10);
            Assert.Equal(caps.PointMinimumGain + 6.0 + 12.0, curve.Points[2].Value, 6);
            // Refused: an echo weaker than nothing, and a point before the curve's first.
            Assert.Equal(TimeCorrectedGainAddPointStatus.AmplitudeLessThanMinimum, Add(30e-6, 0).Item1);
            Assert.Equal(TimeCorrectedGainAddPointStatus.CannotAddPointBeforeFirst, Add(-1e-6, 40).Item1);

            // The business editor of one beam's curve adds and removes points within the caps.
            var editor = timeCorrectedGain.CreateFactory(caps).CreateEditor(curve, group.ID, group.Contexts[5].ID, 0);
            Assert.True(editor.CanAddPoint());
            var added = editor.AddPoint(30e-6, caps.PointMinimumGain + 20);
            Assert.Equal(4, editor.Curve.Points.Count);
            Assert.True(editor.RemovePoint(added));
            Assert.Equal(3, editor.Curve.Points.Count);
            // A higher group gain leaves 10 dB under the 80 dB hardware maximum: the points after
            // the selected one come down to it too.
            editor.SelectPoint(editor.Curve.Points[1]);
            group.GroupGain.AcquisitionGain.Value = 70 - group.Contexts[5].GainOffset.Value;
            Assert.Equal(10, editor.Curve.Points[2].Value, 6);
            editor.Dispose();

            var validator = new TfmTcgCurveValidator();
            Assert.True(validator.IsPointCountValid(TfmTcgCurveValidator.MaximumPointQuantity));
            Assert.False(validator.IsPointCountValid(TfmTcgCurveValidator.MaximumPointQuantity + 1));
            Assert.False(validator.IsPointCountValid(0));
            Assert.True(validator.AreAdjacentPointsValid(10e-6, 6, 20e-6, 18));
            Assert.False(validator.AreAdjacentPointsValid(20e-6, 6, 20e-6, 18));
        }

        /// <summary>
        /// An interface of the model faked whole: properties keep what is set, the rest returns
        /// defaults (a fake again for an interface).
        /// </summary>
        private sealed class Fake<T> : System.Runtime.Remoting.Proxies.RealProxy
        {
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

            private Fake() : base(typeof(T)) { }

            public static T Create() => (T)new Fake<T>().GetTransparentProxy();

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage message)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)message;
                var method = (System.Reflection.MethodInfo)call.MethodBase;
                object result = null;
                if (method.Name.StartsWith("set_"))
                {
                    _values[method.Name.Substring(4)] = call.Args[0];
                }
                else if (!_values.TryGetValue(method.Name.Replace("get_", ""), out result) && method.ReturnType != typeof(void))
                {
                    if (method.ReturnType.IsValueType)
                    {
                        result = Activator.CreateInstance(method.ReturnType);
                    }
                    else if (method.ReturnType.IsInterface)
                    {
                        result = _values[method.Name.Replace("get_", "")] = typeof(Fake<>).MakeGenericType(method.ReturnType).GetMethod(nameof(Create)).Invoke(null, null);
                    }
                }
                return new System.Runtime.Remoting.Messaging.ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Amplitude ratio to percent of the 80 % reference, as the model's converter does.
        /// </summary>
        private sealed class RatioToPercent : IUnitConverter<double>
        {
            public event EventHandler Changed { add { } remove { } }
            public UnitType TargetUnit { get; set; } = UnitType.Percent;
            public UnitType SourceUnit { get; set; } = UnitType.Percent;
            public double Convert(double ratio) => ratio * 80;
            public double ConvertBack(double amplitude) => amplitude / 80;
            public bool IsConvertible(UnitType unit1, UnitType unit2) => unit1 == UnitType.Percent && unit2 == UnitType.Percent;
            public IUnitConverter<double> Clone() => new RatioToPercent();
        }

        private sealed class Grabber : ICalibrationEnvelopeGrabber
        {
            public ICScanDataCollectionByContext Amplitude, Position;
            public ICScanDataCollectionByContext GrabEnvelope() => Amplitude;
            public ICScanDataCollectionByContext GrabSecondEnvelope() => Position;
            public void WaitForSecondEnvelopeData() { }
        }

        [Fact]
        public void Dac_PointsComeFromTheEchoes_TheEditorsKeepThem_AnInvalidCurveIsRejected()
        {
            var group = _core.Apply(_core.DefaultSetup);
            group.ZeroAllBeamDelays();
            double wedgeDelay = group.WedgeDelay.Value.Convert(group.WedgeDelay.Unit, UnitType.Second);
            // Times shown as half paths in millimetres, as the model's sizing converter does.
            var toMillimeters = new UltrasoundFoundation.Unit.UltrasoundUnitConverter<double>(UnitType.Second, UltrasoundFoundation.PathCorrectionType.Full,
                UltrasoundFoundation.AngleCorrectionType.None, UnitType.Millimeter, UltrasoundFoundation.PathCorrectionType.Half, UltrasoundFoundation.AngleCorrectionType.None,
                group.Velocity.TotalVelocity.Value, UnitType.MeterPerSecond, 0, UnitType.Degree);
            var grabber = new Grabber();
            void Echo(double time, double amplitude)
            {
                grabber.Position = new Envelope(group.Contexts, c => wedgeDelay + time);
                grabber.Amplitude = new Envelope(group.Contexts, c => amplitude);
            }

            // Echoes at 15 µs (40 %) and 30 µs (20 %) in the part: points at half and a quarter
            // of the 80 % reference.
            var dac = group.CreateDacCalibration(grabber, toMillimeters, new RatioToPercent(), 100, Minoza.Model.Display.UnitSystem.Metric);
            Echo(15e-6, 40);
            Assert.Equal(SignalCorrectionByPositionAddPointResult.ResultType.Success, dac.AddPoint());
            Echo(30e-6, 20);
            Assert.Equal(SignalCorrectionByPositionAddPointResult.ResultType.Success, dac.AddPoint());
            Assert.Equal(2, dac.LastAddedPoints.Count);
            var curve = group.Contexts[7].DistanceAmplitudeCorrection;
            Assert.Equal(3, curve.Points.Count);
            Assert.Equal(15e-6, curve.Points[1].Position, 10);
            Assert.Equal(0.5, curve.Points[1].Value, 6);
            Assert.Equal(0.25, curve.Points[2].Value, 6);
            // Between two points the curve is a straight line of amplitude ratio against time.
            Assert.Equal(SizingCurveInterpolationResult.Valid, curve.Interpolate(22.5e-6, CurveType.Straight, out double between));
            Assert.Equal(0.375, between, 6);
            dac.RemoveLastAddedPoint();
            Assert.Equal(2, curve.Points.Count);

            // The manual calibration's editor and the group's own editor show the same curve.
            var modelGroup = Fake<Minoza.Model.UltrasoundTechnology.IGroup>.Create();
            var manual = group.CreateManualDacCalibration(modelGroup, 7, toMillimeters, new RatioToPercent(), 100, Fake<IContextSelector>.Create());
            Assert.Equal(2, manual.DacEditor.Points.Count);
            Assert.Equal(15e-6 * group.Velocity.TotalVelocity.Value / 2 * 1000, manual.DacEditor.Points[1].Position.Value, 3); // mm
            var editor = group.CreateDacEditor(modelGroup, 7, toMillimeters, new RatioToPercent());
            Assert.Equal(40, editor.Points[1].Value.Value, 4); // % of screen
            editor.AppendPoint();
            Assert.Equal(3, group.Contexts[7].DistanceAmplitudeCorrection.Points.Count);
            editor.RemovePoint(2);
            Assert.Equal(2, group.Contexts[7].DistanceAmplitudeCorrection.Points.Count);

            // A setup's DAC curves go through the validator: a valid curve is applied; a first
            // point other than the reference (ratio 1), or points closer than the TCG's time step,
            // leave the setup unapplied and the group's DAC calibration cleared.
            var setup = _core.Core.ExtractSetup();
            setup.DeviceSetups[0].ContextGroupSetups[0].SizingType = SizingType.DistanceAttenuationCorrection;
            _core.Apply(setup);
            IPhasedArrayConventionalContextGroup ApplyCurve(params double[] timeValue)
            {
                var next = _core.Core.ExtractSetup();
                next.DeviceSetups[0].ContextGroupSetups[0].ContextSetups[0].SizingCurve = new SizingCurveSetup
                {
                    Points = Enumerable.Range(0, timeValue.Length / 2).Select(i => new SizingPointSetup { Time = timeValue[2 * i], Value = timeValue[2 * i + 1] }).ToList(),
                };
                return _core.Apply(next);
            }
            group = ApplyCurve(0, 1, 20e-6, 0.5);
            Assert.Equal(0.5, group.Contexts[0].DistanceAmplitudeCorrection.Points[1].Value, 6);
            group = ApplyCurve(0, 0.9, 20e-6, 0.5);
            Assert.All(group.Contexts, c => Assert.Single(c.DistanceAmplitudeCorrection.Points));
            group = ApplyCurve(0, 1, 20e-6, 0.5);
            Assert.Equal(2, group.Contexts[0].DistanceAmplitudeCorrection.Points.Count);
            group = ApplyCurve(0, 1, 1e-9, 0.5);
            Assert.Single(group.Contexts[0].DistanceAmplitudeCorrection.Points);
        }

        /// <summary>
        /// BusinessCoreSetupTests' plate (50 mm) and pulse-echo conventional group, 4 MHz, on a
        /// 6.35 mm round element of the given configuration and model.
        /// </summary>
        private BusinessSetup ConventionalSetup(ProbeConfigurationType configuration, string model)
        {
            var setup = BusinessCoreSetupTests.CreateSetup(_core.Core, 50, 4e6, 20);
            var probe = setup.DeviceSetups[0].ConventionalTechnology.ProbeAssemblies[0].ProbePulser;
            probe.ProbeConfigurationType = configuration;
            probe.Pulser.ModelName = model;
            return setup;
        }

        private static DistanceGainSizingInput DgsInput(IPhasedArrayConventionalContextGroup group, double echoHalfPath, double registrationLevel) => new DistanceGainSizingInput
        {
            TargetGroup = group,
            ReflectorType = Minoza.Model.UltrasoundTechnology.Sizing.Dgs.DistanceGainSizingReflectorType.Backwall,
            EchoFullPathPositionInSecond = 2 * echoHalfPath / group.Velocity.TotalVelocity.Value,
            EchoAmplitudeInPercent = 80,
            RegistrationLevelInMeter = registrationLevel,
        };

        [Fact]
        public void Dgs_CurvesForASingleAndADualProbeFallWithDistancePastTheNearField()
        {
            var service = _core.Device.CalibrationService;

            // A single element of 6.35 mm at 4 MHz in steel: N = D²f/(4c) ≈ 6.8 mm. A back wall
            // at 50 mm calibrates the curve of a 2 mm flat-bottom hole over the 0–59 mm window.
            var group = _core.Apply(ConventionalSetup(ProbeConfigurationType.SingleElement, "C543"));
            var single = service.CalculateDistanceGainSizingCurve(0, DgsInput(group, 0.05, 0.002));
            Assert.Equal(DistanceGainSizingStatus.Succeeded, single.Status);
            double nearField = 0.00635 * 0.00635 * 4e6 / (4 * group.Velocity.TotalVelocity.Value);
            Assert.Equal(nearField, single.SpecimenNearFieldInMeter, 9);
            Assert.Equal(0.002 / 0.00635, single.EffectiveRegistrationLevelRatio, 9);
            AssertFallsPast(nearField, single.Curve);
            Assert.Equal(80, single.Curve.Max(p => p.Value), 6);
            // The back wall gave 80 % at the group's gain; the hole at the same depth needs the
            // ratio of the two echoes more, 20·log10(2λz/(πd²)) in the far field.
            double wavelength = group.Velocity.TotalVelocity.Value / 4e6;
            double ratio = -20 * Math.Log10(Math.PI * 0.002 * 0.002 / (2 * wavelength * 0.05));
            Assert.InRange(single.SensitivityAtActualDepthOnSpecimenIndB - group.GroupGain.TotalGain.Value, ratio - 0.5, ratio + 0.5);
            single.Accept();
            Assert.Equal(single.NewGain, group.GroupGain.TotalGain.Value, 1);
            Assert.True(group.Contexts[0].DistanceGainSizing.Points.Count > 1);
            Assert.Equal(DistanceGainSizingStatus.GainMaximumExceeded, service.CalculateDistanceGainSizingCurve(0, DgsInput(group, 0.05, 0.00002)).Status);
            // A larger registration level asks less gain.
            var modified = service.ModifyDistanceGainSizing(0, DgsInput(group, 0.05, 0.004));
            Assert.Equal(single.SensitivityIndB - 40 * Math.Log10(2), modified.SensitivityIndB, 6);

            // A dual probe takes its curves from its model's tables and near field.
            group = _core.Apply(ConventionalSetup(ProbeConfigurationType.DualElement, "DL2R-7X18"));
            var dual = service.CalculateDistanceGainSizingCurve(0, DgsInput(group, 0.05, 0.003));
            Assert.Equal(DistanceGainSizingStatus.Succeeded, dual.Status);
            Assert.Equal(DualProbeNearField.GetDualProbeNearField("DL2R-7X18"), dual.SpecimenNearFieldInMeter, 9);
            var rear = DualProbeDgsCoefficients.GetCoefficients("DL2R-7X18", 0.03);
            var front = DualProbeDgsCoefficients.GetCoefficients("DL2R-7X18", 0.003);
            double x = Math.Log10(50);
            double Level(DualProbeDgsCoefficients c) => c.Coefficients.Aggregate(0.0, (sum, k) => sum * x + k);
            Assert.Equal(Level(rear) - Level(front), dual.SensitivityAtActualDepthOnSpecimenIndB - group.GroupGain.TotalGain.Value, 6);
            AssertFallsPast(0.05, dual.Curve);

            // A phased-array aperture counts as one rectangular element: its elevation by the
            // element length times the elements of the aperture (√1.3 times the longer side).
            group = _core.Apply(_core.DefaultSetup);
            var array = service.CalculateDistanceGainSizingCurve(0, DgsInput(group, 0.05, 0.002));
            _core.Device.TryGetProbeAssembly(group.ProbeAssemblyIdentifier, out Minoza.BusinessCore.PhasedArray.IPhasedArrayProbeAssembly assembly);
            var pulser = assembly.ConfiguredProbePulser.Value.Pulser;
            double aperture = ((Minoza.BusinessCore.FocalLaws.ISectorialBeamGenerationParameters)group.BeamGenerationParameters).ElementAperture.Value;
            double side = Math.Sqrt(1.3) * Math.Max(pulser.Elevation, pulser.PrimaryAxis.ElementLength * aperture);
            Assert.Equal(side * side * pulser.InspectionFrequency / (4 * group.Velocity.TotalVelocity.Value), array.SpecimenNearFieldInMeter, 9);
            Assert.NotEmpty(array.Curve);
        }

        private static void AssertFallsPast(double distance, IReadOnlyList<IReadOnlySizingPoint> curve)
        {
            var far = curve.Where(p => p.Position > distance).ToList();
            Assert.True(far.Count > 10);
            Assert.True(far.Zip(far.Skip(1), (a, b) => b.Value < a.Value).All(x => x));
        }

        private sealed class TofdReporter : Minoza.Model.ITofdCalibrationReporter
        {
            public readonly List<string> Reports = new List<string>();
            public double DelayDifference, Velocity;
            public void ReportWedgeDelayCalibrationSuccess(double delayDifference) { Reports.Add("delay"); DelayDifference = delayDifference; }
            public void ReportWedgeDelayCalibrationFailure() => Reports.Add("delay failed");
            public void ReportWedgeDelayAndPcsCalibrationSuccess(double delayDifference) { Reports.Add("delay and PCS"); DelayDifference = delayDifference; }
            public void ReportWedgeDelayAndPcsCalibrationFailure() => Reports.Add("delay and PCS failed");
            public void ReportWedgeDelayAndVelocityCalibrationSuccess(double delayDifference, double calculatedVelocity) { Reports.Add("delay and velocity"); Velocity = calculatedVelocity; }
            public void ReportWedgeDelayAndVelocityCalibrationFailure() => Reports.Add("delay and velocity failed");
            public void ReportLateralWaveProcessingSuccess() => Reports.Add("lateral wave");
            public void ReportLateralWaveProcessingFailure(Minoza.Model.LateralWaveProcessingFailureType failureType, Exception exception = null) => Reports.Add("lateral wave failed");
        }

        [Fact]
        public void Tofd_WedgeDelayProbeSeparationAndVelocityComeFromTheLateralWaveAndBackWall()
        {
            var group = _core.Apply(BusinessCoreSetupTests.CreateSetup(_core.Core, 50, 5e6, 20));
            double velocity = group.Velocity.TotalVelocity.Value;
            _core.Device.TryGetProbeAssembly(group, out Minoza.BusinessCore.Conventional.IConventionalProbeAssembly assembly);
            var separation = assembly.ProbeAssemblyParameters.ProbeCenterSeparation;
            separation.Value = UnitUtils.Convert(0.06, UnitType.Meter, separation.Unit);
            // A wedge 0.05 µs deep on the pulser (a contact probe has none): the beam goes through
            // it both ways, 0.1 µs.
            var probe = new Minoza.BusinessCore.Conventional.ConventionalProbe(assembly.ConfiguredProbePulser.Value);
            probe.Wedge.Model = "W0";
            probe.Wedge.Delay = 0.05e-6;
            assembly.ConfigureProbe(probe);
            double initialDelay = group.Contexts.First().BeamDelay;
            Assert.Equal(0.1, initialDelay, 6);

            // Probes 60 mm apart on a 50 mm plate, 0.2 µs of wedge: the lateral wave comes after
            // 60 mm of path, the back wall echo after 2·√(30² + 50²) mm (times in µs, depths in m).
            double lateral = 0.06 / velocity * 1e6 + 0.2, backWall = 2 * Math.Sqrt(0.03 * 0.03 + 0.05 * 0.05) / velocity * 1e6 + 0.2;
            var reporter = new TofdReporter();
            var calibrations = _core.Device.CreateTofdCalibrations(group, reporter);
            Assert.IsType<Minoza.BusinessCore.Calibration.Tofd.PlateTofdCalibrations>(calibrations);
            calibrations.CalibrateWedgeDelay(lateral, 0);
            Assert.Equal(new[] { "delay" }, reporter.Reports);
            Assert.Equal(0.2, reporter.DelayDifference, 6);
            // The beam delay is kept in microseconds: 0.1 + 0.2.
            Assert.Equal(0.3, group.Contexts.First().BeamDelay, 6);

            // From both echoes, with a wrong separation given: the separation is found again.
            separation.Value = UnitUtils.Convert(0.05, UnitType.Meter, separation.Unit);
            group.Contexts.First().BeamDelay = initialDelay;
            _core.Device.CreateTofdCalibrations(group, reporter).CalibrateWedgeDelayAndPcs(lateral, backWall, 0, 0.05);
            Assert.Equal("delay and PCS", reporter.Reports.Last());
            Assert.Equal(0.06, separation.Value.Convert(separation.Unit, UnitType.Meter), 6);
            Assert.Equal(0.2, reporter.DelayDifference, 6);

            // With the separation known, the two echoes (measured at the initial delay) give the velocity.
            group.Contexts.First().BeamDelay = initialDelay;
            _core.Device.CreateTofdCalibrations(group, reporter).CalibrateWedgeDelayAndCalculateVelocity(lateral, backWall, 0, 0.05);
            Assert.Equal("delay and velocity", reporter.Reports.Last());
            Assert.Equal(velocity, reporter.Velocity, 3);

            // On a pipe, the separation along the surface is the arc over the chord: radius 10,
            // chord 10 is 20·π/6.
            Assert.Equal(20 * Math.PI / 6, Minoza.BusinessCore.RayTracing.AxialTofdUtils.AbsolutePcsToSurfacePcs(10, 10), 9);
            var (scan, index) = Minoza.BusinessCore.RayTracing.AxialTofdUtils.GetSurfacePosition(10, 10 * Math.PI / 2);
            Assert.Equal(10, scan, 9);
            Assert.Equal(10, index, 9);
        }

        private sealed class ProfilerGroup : Minoza.BusinessCore.Calibration.WedgeProfiler.IWedgeProfilerGroupConfigurator
        {
            public ProfilerGroup(IPhasedArrayConventionalContextGroup group) { WedgeProfilerGroup = group; }
            public IPhasedArrayConventionalContextGroup WedgeProfilerGroup { get; }
            public void ConfigureWedgeProfilerGroupForCalibration() { }
            public void ConfigureWedgeProfilerGroupForValidation() { }
            public void ApplyCalibrationStateBackupToWedgeProfilerGroup() { }
            public void RestoreGroups(bool configureProbe) { }
            public void ClearDataAndWait() { }
            public void UpdateSpecimenRadius(double radius) { }
        }

        [Fact]
        public void WedgeProfiler_FindsTheFirstElementHeightAndAngleTheEchoesWereMadeFrom()
        {
            var group = _core.Apply(_core.DefaultSetup);
            _core.Device.TryGetProbeAssembly(group, out Minoza.BusinessCore.PhasedArray.IPhasedArrayProbeAssembly assembly);
            var probe = new Minoza.BusinessCore.PhasedArray.PhasedArrayProbe(assembly.ConfiguredProbePulser.Value);
            // The core's default probe is a contact probe: it is put on a 36° wedge.
            probe.ProbeType = Minoza.BusinessCore.PhasedArray.ProbeType.AngleBeam1;
            var wedge = (Minoza.BusinessCore.PhasedArray.PhasedArrayWedge)probe.Wedge;
            wedge.Model = "Unknown";
            wedge.Velocity = 2330;
            wedge.Angle = 36;
            wedge.Length = 0.05;
            wedge.Height = 0.04;
            wedge.Offset.Primary = -0.01;
            wedge.Offset.Tertiary = 0.01;
            assembly.ConfigurePulserOnly(probe);
            double pitch = probe.Pulser.PrimaryAxis.ElementPitch;
            double wedgeVelocity = assembly.ConfiguredProbePulser.Value.Wedge.Velocity;
            // Each element (context i) hears the interface after twice its distance to it in the
            // wedge, plus the 1.5 periods the profiler takes off.
            var grabber = new Grabber();
            void Echoes(Func<uint, double> distance) =>
                grabber.Position = new Envelope(group.Contexts, c => 2 * distance(c.ID) / wedgeVelocity + 1.5 / probe.Pulser.InspectionFrequency);
            Minoza.BusinessCore.Calibration.WedgeProfiler.WedgeProfilerCalibrationInput Input(Minoza.BusinessCore.Specimen.ISpecimen specimen) =>
                new Minoza.BusinessCore.Calibration.WedgeProfiler.WedgeProfilerCalibrationInput(assembly, new ProfilerGroup(group), grabber,
                    Minoza.Model.Display.UnitSystem.Metric, specimen, Fake<Minoza.Model.Layout.Scans.IFormationScan>.Create(), Fake<Minoza.Model.IStateMachine>.Create(),
                    Fake<BaseUtil.Net.Value.Presentation.IValueProperty<bool>>.Create(), Fake<BaseUtil.Net.Value.Presentation.IValueProperty<bool>>.Create());
            // The profiled wedge written back to the probe.
            (double FirstElementHeight, double Angle) Profiled()
            {
                var profiled = (Minoza.BusinessCore.PhasedArray.IPhasedArraySingleWedge)assembly.ConfiguredProbePulser.Value.Wedge;
                return (profiled.Offset.Tertiary, profiled.Angle);
            }

            // On a plate: a straight line through the distances, 12.3 mm at the first element,
            // rising along the array at 31.4°.
            Echoes(i => 0.0123 + i * pitch * Math.Sin(31.4 * Math.PI / 180));
            var onPlate = group.CreateWedgeProfilerCalibration(Input(new Minoza.BusinessCore.Specimen.SpecimenFactory().CreateDefaultPlate()));
            Assert.Equal(WedgeProfilerCalibrationResultType.Valid, onPlate.Calibrate());
            Assert.Equal(12.3, onPlate.FirstElementHeight.Value, 4); // mm
            Assert.Equal(31.4, onPlate.Angle.Value, 4);
            Assert.Equal(31.4, Profiled().Angle, 6);

            // On a pipe scanned along its axis: the distances to the curved surface, fitted by
            // the optimizer (9.5 mm, 25.8°).
            var pipe = new Minoza.BusinessCore.Specimen.Specimen(Minoza.Model.Specimen.PartType.Pipe, readOnly: false);
            pipe.Pipe.ScanOrientation.Value = Minoza.Model.Specimen.ScanOrientation.Axial;
            double radius = pipe.GetOuterRadius() / 1000, theta = 25.8 * Math.PI / 180;
            var onWedge = (Minoza.BusinessCore.PhasedArray.IPhasedArraySingleWedge)assembly.ConfiguredProbePulser.Value.Wedge;
            Echoes(i =>
            {
                double width = onWedge.Length / 2 - (onWedge.Length + onWedge.Offset.Primary) - pitch * i * Math.Cos(theta);
                double height = 0.0095 + pitch * i * Math.Sin(theta) + radius;
                return Math.Sqrt(width * width + height * height) - radius;
            });
            var onPipe = group.CreateWedgeProfilerCalibration(Input(pipe));
            Assert.Equal(WedgeProfilerCalibrationResultType.Valid, onPipe.Calibrate());
            Assert.Equal(9.5, onPipe.FirstElementHeight.Value, 3); // mm
            Assert.Equal(25.8, onPipe.Angle.Value, 3);
            Assert.Equal(25.8, Profiled().Angle, 6);
        }

        [Fact]
        public void WedgeProfiler_ANegativeAngleFallsBackToTheNominalOne_TheWedgeHeightAndLengthFollowIt()
        {
            var group = _core.Apply(_core.DefaultSetup);
            _core.Device.TryGetProbeAssembly(group, out Minoza.BusinessCore.PhasedArray.IPhasedArrayProbeAssembly assembly);
            var probe = new Minoza.BusinessCore.PhasedArray.PhasedArrayProbe(assembly.ConfiguredProbePulser.Value);
            probe.ProbeType = Minoza.BusinessCore.PhasedArray.ProbeType.AngleBeam1;
            var wedge = (Minoza.BusinessCore.PhasedArray.PhasedArrayWedge)probe.Wedge;
            // A named wedge keeps the height and length it is given (an unknown one is held to the casing).
            wedge.Model = "W36";
            wedge.Velocity = 2330;
            wedge.Angle = 36;
            wedge.Length = 0.05;
            wedge.Height = 0.04;
            wedge.Offset.Primary = -0.01;
            wedge.Offset.Tertiary = 0.01;
            assembly.ConfigurePulserOnly(probe);
            var profiler = group.CreateWedgeProfilerCalibration(new Minoza.BusinessCore.Calibration.WedgeProfiler.WedgeProfilerCalibrationInput(assembly,
                new ProfilerGroup(group), new Grabber(), Minoza.Model.Display.UnitSystem.Metric, new Minoza.BusinessCore.Specimen.SpecimenFactory().CreateDefaultPlate(),
                Fake<Minoza.Model.Layout.Scans.IFormationScan>.Create(), Fake<Minoza.Model.IStateMachine>.Create(),
                Fake<BaseUtil.Net.Value.Presentation.IValueProperty<bool>>.Create(), Fake<BaseUtil.Net.Value.Presentation.IValueProperty<bool>>.Create()));

            // An angle of -5° is applied as the nominal 36°; with h1 10 mm, primary offset -10 mm and no
            // pocket, the wedge is then h1 + 10 mm · tan 36° high and 10 mm + h1 / tan 36° long.
            profiler.Angle.Value = -5;
            profiler.Adjust();
            var profiled = (Minoza.BusinessCore.PhasedArray.IPhasedArraySingleWedge)assembly.ConfiguredProbePulser.Value.Wedge;
            double tan36 = Math.Tan(36 * Math.PI / 180);
            Assert.Equal(36, profiled.Angle, 6);
            Assert.Equal(0.01 + 0.01 * tan36, profiled.Height, 6);
            Assert.Equal(0.01 + 0.01 / tan36, profiled.Length, 6);
        }
    }
}
