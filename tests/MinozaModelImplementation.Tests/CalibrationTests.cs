using System;
using System.IO;
using System.Linq;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Pipeline;
using Minoza.DataComponent;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Inspection.Encoder.Calibration;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Layout.Utils;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Display;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
using Xunit;
using DataType = Minoza.Model.Data.DataType;
using TimeStamps = UltrasoundFoundation.Data.TimeStamps;

namespace MinozaModelImplementation.Tests
{
    public class CalibrationTests
    {
        [Fact]
        public void VelocityCalibrationOnEchoesAt12And41MillimetresOfABlockAt2730MetresPerSecondGivesItOnPhasedArrayAndConventionalGroups()
        {
            using (var environment = new ModelEnvironment())
            {
                // A conventional probe assembly beside the phased-array one, as the setup screens add one.
                var device = environment.Controller.Devices.Items[0];
                device.ConventionalTechnology.Connector.AddProbeAssembly();
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                var calibrationModel = environment.Controller.CalibrationModel;
                // Entered in inches, before any echo it shows the group's 3240 m/s as 3.24 / 25.4 = 0.127559 in/µs.
                try
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Imperial;
                    var inInches = calibrationModel.StartVelocity();
                    Assert.Equal(0.127559, inInches.CalibratedVelocity.Value, 6);
                    inInches.LeaveCalibrationState();
                }
                finally
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Metric;
                }
                foreach (var modelGroup in new[] { device.Groups.First(), device.Groups.Last() })
                {
                    calibrationModel.GroupSelection.Value = modelGroup;
                    var calibration = (VelocityCalibration)calibrationModel.StartVelocity();
                    var group = ((IInternalGroup)modelGroup).BusinessPhasedArrayConventionalGroup;
                    var context = group.ContextCollection[calibration.ContextSelector.Contexts.Value.ID];
                    // The echoes as the operator enters them: 12 and 41 mm of half path.
                    calibration.FirstEcho.Value = 12;
                    calibration.SecondEcho.Value = 41;

                    // One cycle of the calibration's C-scan: the block returns the echoes after
                    // 2·12 and 2·41 mm of path at 2,730 m/s, gates A and B read them as the engine does.
                    WriteCScanCycle(environment, gateId => GatePositionReading(group, context, 2 * (gateId == (ushort)Minoza.Model.UltrasoundTechnology.Gate.GateID.A ? 0.012 : 0.041) / 2730));
                    ModelEnvironment.RunDispatcherQueue();

                    calibration.GateA.GrabPosition();
                    calibration.GateB.GrabPosition();
                    Assert.True(calibration.GateB.PositionGrabbed.Value);
                    Assert.Equal(2730, calibration.CalibratedVelocity.Value, 1);
                    calibration.LeaveCalibrationState();
                }
            }
        }

        [Fact]
        public void VelocityCalibrationOfALongitudinalWaveGroupShowsTheMaterialsLongitudinalVelocity()
        {
            using (var environment = new ModelEnvironment())
            {
                var velocity = environment.Controller.Devices.Items[0].Groups.First().Velocity;
                velocity.WaveType.Value = WaveType.Longitudinal;
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                var calibration = environment.Controller.CalibrationModel.StartVelocity();
                Assert.Equal(velocity.WaveTypeVelocities[WaveType.Longitudinal].SourceMaterialVelocity.Value, calibration.MaterialVelocity.Value, 1);
            }
        }

        [Fact]
        public void EncoderCalibrationOn7300CountsOver146MillimetresGives50StepsPerMillimetreAndBackwardsCountsAnInversePolarity()
        {
            using (var environment = new ModelEnvironment())
            {
                // An encoded scan on encoder 1, calibrated from acquisition.
                environment.Controller.Inspection.ConfiguredEncoders[Minoza.Model.Inspection.EncoderAxis.Scan].Value = new EncoderIdentifier(1);
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                var calibrationModel = environment.Controller.CalibrationModel;
                IEncodersCalibration calibrations = calibrationModel.StartEncodersCalibration();
                var calibration = calibrations.EncoderCalibrations.First();
                var businessIdentifier = new EncoderIdentifierConverter().Convert(calibration.Encoder.Identifier);
                calibration.TargetPosition.Value = 146;

                // 7,300 counts over 146 mm: 50 steps/mm.
                WriteEncoderCycle(environment, businessIdentifier, 7300);
                Assert.True(calibration.CanCalibrate.Value);
                Assert.Equal(EncoderCalibrateResultType.Success, calibration.Calibrate().Type);
                Assert.Equal(50, calibration.Encoder.Resolution.Value, 6);
                Assert.Equal(Polarity.Normal, calibration.Encoder.Polarity.Value);

                // −3,650 counts over the same 146 mm: 25 steps/mm, counted the other way.
                WriteEncoderCycle(environment, businessIdentifier, -3650);
                Assert.Equal(EncoderCalibrateResultType.Success, calibration.Calibrate().Type);
                Assert.Equal(25, calibration.Encoder.Resolution.Value, 6);
                Assert.Equal(Polarity.Inverse, calibration.Encoder.Polarity.Value);

                // No count, or no distance, can't be calibrated.
                WriteEncoderCycle(environment, businessIdentifier, 0);
                Assert.False(calibration.CanCalibrate.Value);
                WriteEncoderCycle(environment, businessIdentifier, 7300);
                calibration.TargetPosition.Value = 0;
                Assert.False(calibration.CanCalibrate.Value);

                calibrations.Leave();
                Assert.False(calibrationModel.IsCalibrating.Value);
                environment.StateMachine.StartAcquisition(true);
                Assert.Equal(Minoza.Model.State.Acquisition, environment.StateMachine.CurrentState);
                Assert.Equal(25, environment.Core.Encoding.Encoders[businessIdentifier].Resolution.Value, 6);
                Assert.Equal(Minoza.Model.State.Acquisition, environment.BusinessStateMachine.CurrentState);
            }
        }

        /// <summary>
        /// Hands the encoder calibration's handler one cycle carrying the encoder's reading as the
        /// engine gives it (its counts, and their distance in metres at the encoder's resolution),
        /// then runs what the handler queued for the user-interface thread.
        /// </summary>
        private static void WriteEncoderCycle(ModelEnvironment environment, Minoza.BusinessCore.Mechanical.EncoderIdentifier identifier, int counts)
        {
            var configuration = environment.Core.DataPipeline.DataConfigurationCollection.Single(c => c.EncoderConfiguration.IsCalibrationEncoder);
            var cycle = new BusinessCycleData();
            cycle.EncoderReadings[identifier] = new Minoza.BusinessCore.Data.EncoderData
            {
                Identifier = identifier,
                RawEncoderPosition = counts,
                IsRawEncoderPositionValid = true,
                Value = counts / environment.Core.Encoding.Encoders[identifier].Resolution.Value * 1e-3,
                Unit = UnitType.Meter,
                IsInsideDataArea = true,
            };
            configuration.CycleHandler(cycle);
            ModelEnvironment.RunDispatcherQueue();
        }

        [Fact]
        public void WedgeDelayCalibrationOnEchoes100NanosecondsLateAddsThemToEveryBeamDelayCalibratesTheGroupAcquisitionResumesAndAResetGivesTheLawsDelaysBack()
        {
            using (var environment = new ModelEnvironment())
            {
                // The A-scan window's wedge delay is in microseconds: 5 set in setup takes the first
                // beam's position delay to 6.72 + 5 = 11.72 µs and the longest A-scan end 5 µs later.
                var businessGroup = (PhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                double end = businessGroup.BeamCollection.GetWorstCaseConfiguredEnd();
                var wedgeDelay = environment.Controller.Devices.Items[0].Groups[0].FormationSettings.UltrasoundFormation.Value.AScanWindow.Delay;
                wedgeDelay.Value = 5;
                Assert.Equal(UnitType.Microsecond, wedgeDelay.Unit);
                var positions = businessGroup.CreatePipelineConfiguration().PositionsConfiguration;
                Assert.Equal(11.72e-6, positions.Beams[0].Delay + positions.WedgeDelay, 1e-8);
                Assert.Equal(end + 5e-6, businessGroup.BeamCollection.GetWorstCaseConfiguredEnd(), 1e-12);

                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                var calibration = (WedgeDelayCalibration)environment.Controller.CalibrationModel.StartWedgeDelay();
                var group = (IPhasedArrayConventionalContextGroup)businessGroup;
                // Inches chosen while the calibration is shown: the 3.75 mm thickness minimum
                // shows 3.75 / 25.4 = 0.147638 in, and metric comes back.
                try
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Imperial;
                    Assert.Equal(0.147638, environment.Controller.Devices.Items[0].Groups[0].ThicknessSettings.ThicknessMinimum.Value, 6);
                }
                finally
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Metric;
                }
                var section = calibration.GetFirstSection();

                // Every beam sees the target (the radius echo, a half path) 100 ns later than its
                // wedge and beam delays (microseconds) put it, as a full-path time in seconds.
                double targetTime = 2 * UnitUtils.Convert(calibration.RadiusEcho.Value, calibration.RadiusEcho.Unit, UnitType.Meter)
                    / UnitUtils.Convert(group.Velocity.TotalVelocity.Value, group.Velocity.TotalVelocity.Unit, UnitType.MeterPerSecond);
                var beamDelays = group.Contexts.ToDictionary(context => context.ID, context => context.BeamDelay);

                // One cycle carrying the gate A position envelope of the group's beams.
                WriteEnvelopeCycle(environment, group, UnitType.Second, DataType.Position,
                    context => GatePositionReading(group, context, targetTime + 100e-9));

                var result = section.Calibrate();
                Assert.Equal(WedgeDelayCalibrationResult.ResultType.Valid, result.Type);
                foreach (var context in group.Contexts)
                {
                    Assert.Equal(beamDelays[context.ID] + 0.1, context.BeamDelay, 3);
                }

                calibration.AcceptCalibration();
                Assert.True(group.CalibrationState.WedgeDelayCalibrated.Value);
                Assert.True(calibration.IsCalibrated.Value);

                // Leaving sets the acquisition pipeline up again with the new delays, once the
                // display has shown its layout again.
                calibration.LeaveCalibrationState();
                environment.StateMachine.StartAcquisition(true);
                environment.Controller.DisplaySettings.Layout.Selected.Value.Deactivate();
                environment.Controller.DisplaySettings.Layout.Selected.Value.Activate();
                Assert.Equal(Minoza.Model.State.Acquisition, environment.StateMachine.CurrentState);
                Assert.All(group.Contexts, context => Assert.Equal(beamDelays[context.ID] + 0.1, context.BeamDelay, 3));

                // The GPU's C-scan gate starts each beam at the group's thickness minimum (3.75 mm deep:
                // 3.02 µs of full path at 40° and 3,240 m/s for the first beam) after the wedge's 5 µs
                // and the beam's delay (6.72 + 0.1 µs): 14.84 µs.
                var thickness = environment.Controller.Devices.Items[0].Groups[0].ThicknessSettings.ThicknessMinimum;
                double depth = UnitUtils.Convert(thickness.Value, thickness.Unit, UnitType.Meter);
                var gpuGate = environment.Core.DataPipeline.DataConfigurationCollection.SelectMany(c => c.MultiContextCScanDatas)
                    .Select(c => c.GetDataGroupConfiguration()).Where(d => d != null).SelectMany(d => d.GateSources)
                    .Single(g => g.MinimumPositionsForEachContext != null);
                Assert.All(group.Contexts, context => Assert.Equal(
                    2 * depth / (group.Velocity.TotalVelocity.Value * Math.Cos(context.BeamPositioning.RefractedAngle * Math.PI / 180)) + (5 + context.BeamDelay) * 1e-6,
                    gpuGate.MinimumPositionsForEachContext[(int)context.ID], 1e-11));
                Assert.Equal(14.84e-6, gpuGate.MinimumPositionsForEachContext[0], 1e-8);

                // A reset gives every beam its law's delay again, within the 0.01 µs the laws were
                // rounded to when applied.
                environment.StateMachine.GoToCalibration();
                ((WedgeDelayCalibration)environment.Controller.CalibrationModel.StartWedgeDelay()).Reset();
                Assert.All(group.Contexts, context => Assert.Equal(beamDelays[context.ID], context.BeamDelay, 0.005));
            }
        }

        /// <summary>
        /// Hands the calibration's data handler one cycle of the gate A envelope of the given data
        /// type over the group's beams, as the pipeline hands it: the readings as the engine gives
        /// them (the uncorrected envelope) and, where the pipeline corrects positions, what it makes
        /// of them (the envelope; the readings themselves where none is given). Envelopes of one data
        /// type in one group share their group data id, so the first one of the type serves.
        /// </summary>
        private static void WriteEnvelopeCycle(ModelEnvironment environment, IPhasedArrayConventionalContextGroup group,
            UnitType unit, DataType dataType, Func<Minoza.BusinessCore.IContext, double> value,
            Func<Minoza.BusinessCore.IContext, double> correctedValue = null)
        {
            var configuration = environment.Core.DataPipeline.DataConfigurationCollection.Single(c => c.MultiContextEnvelopeCScanDatas.Any(e => e.OutputDataType == dataType));
            int groupDataId = configuration.MultiContextEnvelopeCScanDatas.First(e => e.OutputDataType == dataType).GroupDataID;
            var cycle = new BusinessCycleData();
            cycle.MultiContextCScanDataEnvelopes.Add(new MultiContextCScanEnvelopeData
            {
                EnvelopeData = CreateEnvelope(group, unit, dataType, groupDataId, correctedValue ?? value),
                UncorrectedEnvelopeData = CreateEnvelope(group, unit, dataType, groupDataId, value),
            });
            configuration.CycleHandler(cycle);
        }

        /// <summary>
        /// A gate position as the engine reads it: the full-path time of the echo after the wedge
        /// delay and the beam's delay (microseconds), in seconds.
        /// </summary>
        private static double GatePositionReading(IPhasedArrayConventionalContextGroup group, Minoza.BusinessCore.IContext context, double echoTime)
        {
            return UnitUtils.Convert(group.WedgeDelay.Value, group.WedgeDelay.Unit, UnitType.Second) + context.BeamDelay * 1e-6 + echoTime;
        }

        /// <summary>
        /// Hands the calibration's C-scan handler one cycle of its single-context C-scan, as the
        /// pipeline hands it: every gate position kept as a sound-path time (seconds) as the engine
        /// reads it for the given gate id, every amplitude at 40 % as BusinessCore keeps it (the
        /// 80 % reference on screen), other positions not detected.
        /// </summary>
        private static void WriteCScanCycle(ModelEnvironment environment, Func<ushort, double> soundPathTime)
        {
            var configuration = environment.Core.DataPipeline.DataConfigurationCollection.Single(c => c.SingleContextCScanDatas.Any(d => !d.IsEmpty));
            var cScanData = configuration.SingleContextCScanDatas.Single(d => !d.IsEmpty);
            var cScans = new BunchedCScanDataCollectionByContext(new EnvelopeSource(), UnitType.Second, DataType.Position, cScanData.GroupDataID);
            foreach (var dataId in cScanData.Configurations.Keys)
            {
                cScans.Add(dataId);
            }
            cScans.UpdateSharedMemory();
            foreach (var selection in cScanData.Configurations)
            {
                var element = cScans.GetConcreteElement(selection.Key);
                element.IsDetected = selection.Value.IsAmplitude || selection.Value.CorrectionType == Minoza.Model.UltrasoundTechnology.UltrasoundPositionCorrectionType.SoundPathTime;
                element.Value = (float)(selection.Value.IsAmplitude ? 40 : soundPathTime(selection.Value.GateId));
            }
            var cycle = new BusinessCycleData();
            cycle.CScans.Add(cScans);
            configuration.CycleHandler(cycle);
        }

        private static BunchedCScanDataCollectionByContext CreateEnvelope(IPhasedArrayConventionalContextGroup group,
            UnitType unit, DataType dataType, int groupDataId, Func<Minoza.BusinessCore.IContext, double> value)
        {
            var envelope = new BunchedCScanDataCollectionByContext(new EnvelopeSource(), unit, dataType, groupDataId);
            foreach (var context in group.Contexts)
            {
                envelope.Add(new CScanDataIdentifier(context.ID));
            }
            envelope.UpdateSharedMemory();
            foreach (var context in group.Contexts)
            {
                var element = envelope.GetConcreteElement(new CScanDataIdentifier(context.ID));
                element.IsDetected = true;
                element.Value = (float)value(context);
            }
            return envelope;
        }

        /// <summary>
        /// The acquisition cycle an envelope or a C-scan comes from.
        /// </summary>
        internal sealed class EnvelopeSource : Minoza.DataComponent.IUltrasoundData
        {
            public IConfigId ConfigurationNumber { get; } = new ConfigurationId(1, 1);

            public ulong CycleID => 1;

            public TimeStamps PublishedTimeStamps => null;
        }

        [Fact]
        public void TcgManualCalibrationWithAPointAt20MillimetresAnd12DecibelsReachesTheGroupCurves()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                // 26 dB typed over the group's 20 dB acquisition gain: 6 dB of soft gain.
                environment.Controller.Devices.Items[0].Groups[0].AmplitudeSettings.TotalGain.Value = 26;
                environment.StateMachine.GoToCalibration();
                var calibration = (TcgCalibration)environment.Controller.CalibrationModel.StartTimeCorrectedGainManualCalibration();
                var group = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                var added = calibration.TryAddPoint();
                Assert.Equal(SignalCorrectionByPositionAddPointResult.ResultType.Success, added.Type);
                // The point as the operator edits it: 20 mm of half path, as the sizing calibrations show
                // positions, and 12 dB; BusinessCore keeps the full-path time in seconds.
                var point = calibration.CurveData.Points.Last();
                point.Position.Value = 20;
                point.Value.Value = 12;
                calibration.AcceptCalibration();
                Assert.True(group.CalibrationState.TimeCorrectedGainCalibrated.Value);
                // The point's gain is the curve's: the acquisition gain stays 20 dB, the total 20 + 6 dB.
                Assert.Equal(20, group.GroupGain.AcquisitionGain.Value, 6);
                Assert.Equal(26, group.GroupGain.TotalGain.Value, 6);
                // The model's view of the current context's curve shows the point as it was edited.
                var modelContext = environment.Controller.Devices.Items[0].Groups[0].FormationSettings.Contexts.Value.ContextSelector.Contexts.Value;
                Assert.Equal(20, modelContext.TimeCorrectedGainCurve.Points[1].Position, 6);
                Assert.All(group.Contexts, context =>
                {
                    var curve = context.TimeCorrectedGainCurve.Value;
                    Assert.Equal(2, curve.Points.Count);
                    Assert.Equal(2 * 0.02 / group.Velocity.TotalVelocity.Value, curve.Points[1].Position, 9);
                    Assert.Equal(12, curve.Points[1].Value, 1);
                });
            }
        }

        [Fact]
        public void TcgAutomaticCalibrationOnEchoesAt20MillimetresAndHalfTheReferenceAddsA6DecibelPointToTheGroupCurves()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                var calibration = (TcgCalibration)environment.Controller.CalibrationModel.StartTimeCorrectedGainCalibration();
                var group = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();

                // The section the operator picks: every beam of the sectorial scan.
                var section = calibration.TcgSectionEditor;
                // Its gate A median (start + width / 2, 4 + 5 / 2 = 6.5 mm) with inches chosen:
                // 6.5 / 25.4 = 0.2559 in, and millimetres again back in metric.
                try
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Imperial;
                    Assert.Equal(UnitType.Inch, section.GateAMedian.Unit);
                    Assert.Equal(6.5 / 25.4, section.GateAMedian.Value, 4);
                }
                finally
                {
                    Units.Instance.CurrentUnitSystem.Value = UnitSystem.Metric;
                }
                Assert.Equal(UnitType.Millimeter, section.GateAMedian.Unit);
                section.StartAngle.Value = section.StartAngle.Minimum;
                section.EndAngle.Value = section.EndAngle.Maximum;

                // One cycle of each gate A envelope: every beam sees its echo at 20 mm of half path
                // (the engine's reading: the full-path time after the wedge and beam delays), at half
                // the reference amplitude.
                double echoTime = 2 * 0.02 / group.Velocity.TotalVelocity.Value;
                double reference = group.ReferenceAmplitude.Value;
                WriteEnvelopeCycle(environment, group, UnitType.Meter, DataType.Position,
                    context => GatePositionReading(group, context, echoTime), context => 0.02);
                WriteEnvelopeCycle(environment, group, UnitType.Percent, DataType.Amplitude, context => reference / 2);

                var added = calibration.TryAddPointUsingEnvelope(out bool isPointsAdded);
                Assert.Null(added.LastError);
                Assert.Equal(SignalCorrectionByPositionAddPointResult.ResultType.Success, added.Type);
                Assert.True(isPointsAdded);
                calibration.AcceptCalibration();

                Assert.True(group.CalibrationState.TimeCorrectedGainCalibrated.Value);
                Assert.All(group.Contexts, context =>
                {
                    var curve = context.TimeCorrectedGainCurve.Value;
                    Assert.Equal(2, curve.Points.Count);
                    Assert.Equal(echoTime, curve.Points[1].Position, 9);
                    Assert.Equal(curve.Points[0].Value + 6, curve.Points[1].Value, 1);
                });
            }
        }

        [Fact]
        public void ManualDacPointsAt20And40MillimetresReachTheGroupCurveAsRatiosOfTheReferenceAndOutlastADgsLeftUnaccepted()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                var modelGroup = environment.Controller.Devices.Items[0].Groups[0];
                Assert.Equal(SizingTypeChangeResult.Success, modelGroup.Sizing.SetSizingType(SizingType.DistanceAttenuationCorrection));
                // Started in full path, where the editor's positions are times until the
                // calibration shows half path.
                modelGroup.UltrasoundCorrectionType.Value = Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType.FullPath;
                environment.StateMachine.GoToCalibration();
                var calibrationModel = environment.Controller.CalibrationModel;
                var calibration = calibrationModel.StartManualDacCalibration();
                // Its layout shown, as the display shows it.
                LayoutUtils.ShowLayout(calibrationModel.Layout);
                var group = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                var editor = calibration.DacEditor;
                // Two points after the reference: 20 mm at 40 % and 40 mm at 20 % of the screen,
                // as the editor shows them (half path, percent of screen).
                editor.AppendPoint();
                editor.AppendPoint();
                editor.Points[2].Position.Value = 40;
                editor.Points[2].Value.Value = 20;
                editor.Points[1].Position.Value = 20;
                editor.Points[1].Value.Value = 40;
                Assert.True(calibration.CanAcceptCalibration.Value);
                calibration.AcceptCalibration();
                // Leaving puts the group's correction type back under the shown layout, whose A-scan
                // has no part to draw legs on.
                calibration.Leave();
                Assert.False(calibrationModel.IsCalibrating.Value);
                // Left in full path; started again there on the 20 mm point, 2 × 20 / v, gate A
                // is centred on it: 20 - 6 / 2 = 17 mm deep.
                Assert.Equal(Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType.FullPath, modelGroup.UltrasoundCorrectionType.Value);
                modelGroup.Sizing.SelectedSizingPointIndex.Value = 1;
                calibration = calibrationModel.StartManualDacCalibration();
                Assert.Equal(17, group.Gates.Values.Single(gate => gate.ID == GateId.A).CscanWindow.StartInDepth.Value, 3);
                calibration.Leave();
                // A DGS calibration started and left without accepting keeps the DAC, its reference
                // gain on, and the next calibration starts.
                environment.Controller.CalibrationModel.StartDistanceGainSizingCalibration().LeaveCalibrationState();
                Assert.True(modelGroup.AmplitudeSettings.IsReferenceGainActivated.Value);
                environment.Controller.CalibrationModel.StartSensitivity();

                var curve = group.Contexts[0].DistanceAmplitudeCorrection;
                var reference = modelGroup.AmplitudeSettings.ReferenceAmplitude.Value;
                Assert.Equal(3, curve.Points.Count);
                Assert.Equal(2 * 0.02 / group.Velocity.TotalVelocity.Value, curve.Points[1].Position, 9);
                Assert.Equal(40 / reference, curve.Points[1].Value, 4);
                Assert.Equal(20 / reference, curve.Points[2].Value, 4);
                Assert.True(modelGroup.CalibrationStates.DistanceAttenuationCorrectionCalibrated.Value);
            }
        }

        [Fact]
        public void DacCalibrationOnAnEchoAt20MillimetresAddsItToEveryContextCurveAsARatioOfTheReference()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                var modelGroup = environment.Controller.Devices.Items[0].Groups[0];
                Assert.Equal(SizingTypeChangeResult.Success, modelGroup.Sizing.SetSizingType(SizingType.DistanceAttenuationCorrection));
                environment.StateMachine.GoToCalibration();
                var calibrationModel = environment.Controller.CalibrationModel;
                var calibration = calibrationModel.StartDacCalibration();
                var group = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                // The layout is shown as the display shows it, which applies the calibration's
                // pipeline configuration to BusinessCore.
                LayoutUtils.ShowLayout(calibrationModel.Layout);

                // Every beam sees the echo 20 mm of half path into the part, at an amplitude of 40 %
                // as BusinessCore keeps it (the unit of its reference amplitude): the gate A
                // envelopes of amplitude and of position (the full-path time after the main bang,
                // wedge and beam delays included).
                double echoTime = 2 * 0.02 / group.Velocity.TotalVelocity.Value;
                WriteEnvelopeCycle(environment, group, UnitType.Percent, DataType.Amplitude, context => 40);
                WriteEnvelopeCycle(environment, group, UnitType.Second, DataType.Position,
                    context => GatePositionReading(group, context, echoTime));

                Assert.Equal(SignalCorrectionByPositionAddPointResult.ResultType.Success, calibration.AddPoint());
                Assert.True(calibration.CanAcceptCalibration.Value);
                calibration.AcceptCalibration();

                Assert.All(group.Contexts, context =>
                {
                    var curve = context.DistanceAmplitudeCorrection;
                    Assert.Equal(2, curve.Points.Count);
                    Assert.Equal(echoTime, curve.Points[1].Position, 9);
                    Assert.Equal(40 / group.ReferenceAmplitude.Value, curve.Points[1].Value, 4);
                });
                Assert.True(modelGroup.CalibrationStates.DistanceAttenuationCorrectionCalibrated.Value);
            }
        }

        [Fact]
        public void DgsFromABackWallEchoGivesEveryPhasedArrayContextACurveAndTheConventionalGroupItsAmplificationFactorsAndStartsOnALinearGroup()
        {
            using (var environment = new ModelEnvironment())
            {
                // A conventional probe assembly beside the phased-array one, as the setup screens add one.
                var device = environment.Controller.Devices.Items[0];
                device.ConventionalTechnology.Connector.AddProbeAssembly();
                environment.StateMachine.StartAcquisition(true);
                var modelGroup = device.Groups[0];
                var utModelGroup = device.Groups.Last();
                Assert.Equal(SizingTypeChangeResult.Success, modelGroup.Sizing.SetSizingType(SizingType.DistanceGainSizing));
                Assert.Equal(SizingTypeChangeResult.Success, utModelGroup.Sizing.SetSizingType(SizingType.DistanceGainSizing));
                environment.StateMachine.GoToCalibration();
                var calibrationModel = environment.Controller.CalibrationModel;
                calibrationModel.GroupSelection.Value = modelGroup;
                var calibration = calibrationModel.StartDistanceGainSizingCalibration();
                var group = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                calibration.ReflectorType.Value = DistanceGainSizingReflectorType.Backwall;

                // Every beam sees the back wall 50 mm of half path into the part at an amplitude of
                // 40 % as BusinessCore keeps it: the gate A envelopes of amplitude and of position
                // (the full-path time, wedge corrected, the selected beam's delay included).
                var echoTime = 2 * 0.05 / group.Velocity.TotalVelocity.Value;
                var beamDelay = group.ContextCollection[calibration.ContextSelector.Contexts.Value.ID].BeamDelay * 1e-6;
                WriteEnvelopeCycle(environment, group, UnitType.Percent, DataType.Amplitude, context => 40);
                WriteEnvelopeCycle(environment, group, UnitType.Second, DataType.Position, context => echoTime + beamDelay);

                calibration.CalculateDgs();
                Assert.True(calibration.IsAcceptCalibrationAvailable.Value);
                calibration.AcceptCalibration();
                Assert.All(group.Contexts, c => Assert.True(c.DistanceGainSizing.Points.Count > 1));
                // The echo is calibrated at the back wall's 30.86 µs of full path (the selected beam's
                // delay, in microseconds, taken off), and each beam's delay, half of it spent in the
                // wedge, counts as c_wedge²/c_part·delay/2 of specimen path.
                environment.Core.Devices.Items[0].TryGetProbeAssembly(group, out Minoza.BusinessCore.PhasedArray.IPhasedArrayProbeAssembly probeAssembly);
                double wedgeVelocity = probeAssembly.ConfiguredProbePulser.Value.Wedge.Velocity;
                Assert.All(group.Contexts, c => Assert.Equal(30.86e-6, c.DgsInfo.EchoPosition, 1e-8));
                Assert.All(group.Contexts, c => Assert.Equal(wedgeVelocity * wedgeVelocity / 3240 * c.BeamDelay * 1e-6 / 2, c.DgsInfo.SpecimenWedgeEquivalentHalfPathInMeter, 1e-15));
                Assert.True(modelGroup.CalibrationStates.DistanceGainSizingCalibrated.Value);
                calibration.LeaveCalibrationState();

                // The conventional group (its 6 mm disc at 5 MHz, 3,240 m/s) on a back wall 40 mm
                // deep, fed by one cycle of the engine's gate A time and amplitude.
                calibrationModel.GroupSelection.Value = utModelGroup;
                calibration = calibrationModel.StartDistanceGainSizingCalibration();
                calibration.ReflectorType.Value = DistanceGainSizingReflectorType.Backwall;
                var utGroup = ((IInternalGroup)utModelGroup).BusinessPhasedArrayConventionalGroup;
                var utContext = utGroup.Contexts[0];
                WriteCScanCycle(environment, gateId => GatePositionReading(utGroup, utContext, 2 * 0.04 / 3240));
                ModelEnvironment.RunDispatcherQueue();
                calibration.CalculateDgs();
                Assert.True(calibration.IsAcceptCalibrationAvailable.Value);
                calibration.AcceptCalibration();

                // The window's 33.96 µs end is 55.0 mm of half path, 3.96 near fields
                // (N = 6²·5/(4·3.24) = 13.9 mm); a flat-bottom hole's echo there is sin²(π/(2·3.96))
                // of its highest, in the near field: a factor of 6.70.
                var factors = utContext.DgsInfo.AmplificationFactors;
                Assert.Equal(1, factors[0], 2);
                Assert.Equal(6.70, factors[factors.Length - 1], 2);
                // Within the window's 849 points, 5.09 µs (8.2 mm) is in the near field, a factor of 1;
                // 16.98 µs (27.5 mm, 1.98 N) is 1/sin²(π/(2·1.98)) = 1.970, 25.47 µs (2.97 N) 3.930.
                Assert.Equal(1.000, factors[127], 3);
                Assert.Equal(1.970, factors[424], 3);
                Assert.Equal(3.930, factors[636], 3);
                // The calibration's A-scan draws the curve across its window, from 0 to 1 of it.
                var curve = calibration.LayoutDisplayed.GetScansOfType<IAscan>().Single().DgsSizingCurves[0].Points;
                Assert.Equal(0, curve.First().X, 6);
                Assert.Equal(1, curve.Last().X, 6);
                Assert.True(utModelGroup.CalibrationStates.DistanceGainSizingCalibrated.Value);
                // The DGS gain, 13.6035 dB, is the reference rounded to 13.6 dB; the acquisition gain
                // is set to it, so the adjustment gain is the soft gain, 0.
                var utGain = utGroup.GroupGain;
                Assert.Equal(13.6, utGain.AcquisitionGain.Value, 9);
                Assert.Equal(0, utGain.AdjustmentGain.Value, 9);
                // Started again and reset, the DGS is cleared with its reference gain; a manual TCG
                // then starts on the group.
                calibration.LeaveCalibrationState();
                calibration = calibrationModel.StartDistanceGainSizingCalibration();
                calibration.Reset();
                Assert.False(utModelGroup.CalibrationStates.DistanceGainSizingCalibrated.Value);
                Assert.False(utGain.HasAReferenceGain.Value);
                calibration.LeaveCalibrationState();
                utModelGroup.Sizing.ResetCurrentSizingCurve();
                Assert.Equal(SizingTypeChangeResult.Success, utModelGroup.Sizing.SetSizingType(SizingType.TimeCorrectedGain));
                calibrationModel.StartTimeCorrectedGainManualCalibration().LeaveCalibrationState();

                // A linear formation (121 beams, all at 45°) starts DGS as the sectorial one does,
                // with its one angle, 45°, to pick.
                environment.StateMachine.StartAcquisition(true);
                ((IInternalGroup)modelGroup).FormationSettings.Type.Value = FormationType.Linear;
                environment.StateMachine.GoToCalibration();
                calibrationModel.GroupSelection.Value = modelGroup;
                calibration = calibrationModel.StartDistanceGainSizingCalibration();
                Assert.Equal(new[] { 45 }, calibration.SelectedAngle.AvailableValues);
                calibration.LeaveCalibrationState();
            }

            // The start's group at 40..70° by 2° (16 beams), aperture 8, on a 4 mm flat-bottom hole
            // at a 2 mm registration level, every beam's echo at 80 % on screen and 25 mm of half
            // path (15.432 µs of full path): flat at 80 % to the near field, 32.1 mm, and at the
            // window's 55.015 mm end 1/sin²(π/(2·55.015/32.1)) = 1.588 below it. Its setup and its
            // scan, saved and opened on a fresh instrument, keep these values (were 0): the A-scan
            // keeps its factors, and +1 dB keeps the DGS, every point ×10^(1/20) = 1.122018.
            byte[] setupFile, scanFile;
            using (var environment = new ModelEnvironment())
            {
                var modelGroup = environment.Controller.Devices.Items[0].Groups[0];
                var sectorial = modelGroup.FormationSettings.Sectorial.Value;
                (sectorial.BeamAngleStep.Value, sectorial.ElementAperture.Value) = (2, 8);
                environment.StateMachine.StartAcquisition(true);
                Assert.Equal(SizingTypeChangeResult.Success, modelGroup.Sizing.SetSizingType(SizingType.DistanceGainSizing));
                environment.StateMachine.GoToCalibration();
                environment.Controller.CalibrationModel.GroupSelection.Value = modelGroup;
                var calibration = environment.Controller.CalibrationModel.StartDistanceGainSizingCalibration();
                (calibration.ReflectorType.Value, calibration.ReflectorDiameter.Value, calibration.RegistrationLevel.Value) = (DistanceGainSizingReflectorType.FBH, 4, 2);
                var group = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                var beamDelay = group.ContextCollection[calibration.ContextSelector.Contexts.Value.ID].BeamDelay * 1e-6;
                WriteEnvelopeCycle(environment, group, UnitType.Percent, DataType.Amplitude, context => 40);
                WriteEnvelopeCycle(environment, group, UnitType.Second, DataType.Position, context => 2 * 0.025 / 3240 + beamDelay);
                calibration.CalculateDgs();
                calibration.AcceptCalibration();
                calibration.LeaveCalibrationState();
                environment.StateMachine.StartAcquisition(true);
                var folder = new Minoza.Foundation.Storage.StorageLocation(new Minoza.Foundation.Storage.StorageDevice(environment.Folder), "",
                    Minoza.Foundation.Storage.AccessRights.ReadOnly, nameof(Minoza.Foundation.Storage.LocationTypes.File));
                environment.FileAccess.SaveSetup(folder, "Dgs.oset", false);
                var groups = Minoza.BusinessCore.Pipeline.Factory.FactoryUtilities.CreateDataLayerGroups(environment.Core.InternalDevices[0].ContextGroups);
                var cycle = new Minoza.DataLayerToolbox.RawCycleData.RawCycleDataBuilder(groups).CreateRawCycle(0);
                var scan = (Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.OdatFile)environment.FileAccess.RawCycleFile;
                scan.Initialize(cycle, groups, null);
                scan.WriteAt(new Position(0), cycle);
                environment.Controller.FileController.SaveData(folder, "Dgs.odat");
                (setupFile, scanFile) = (File.ReadAllBytes(Path.Combine(environment.Folder, "Dgs.oset")), File.ReadAllBytes(Path.Combine(environment.Folder, "Dgs.odat")));
            }

            using (var environment = new ModelEnvironment())
            {
                var folder = new Minoza.Foundation.Storage.StorageLocation(new Minoza.Foundation.Storage.StorageDevice(environment.Folder), "",
                    Minoza.Foundation.Storage.AccessRights.ReadOnly, nameof(Minoza.Foundation.Storage.LocationTypes.File));
                File.WriteAllBytes(Path.Combine(environment.Folder, "Dgs.oset"), setupFile);
                File.WriteAllBytes(Path.Combine(environment.Folder, "Dgs.odat"), scanFile);
                environment.StateMachine.StartAcquisition(true);
                Assert.Empty(environment.Controller.FileController.LoadSetup(folder, "Dgs.oset", false).OpenError);
                var group = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                Assert.Equal((DistanceGainSizingReflectorType.FBH, 0.004, 0.002), (group.DgsInfo.ReflectorType, group.DgsInfo.ReflectorDiameter, group.DgsInfo.RegistrationLevel));
                Assert.All(group.Contexts, c => Assert.Equal((80.0, 15.432, 20.0), (c.DgsInfo.EchoAmplitude, Math.Round(c.DgsInfo.EchoPosition * 1e6, 3), c.DgsInfo.GainUsedForCalibration)));
                Assert.All(group.Contexts, c => Assert.Equal(1.588, c.DgsInfo.AmplificationFactors.Last(), 3));
                var curves = group.Contexts.Select(c => c.DistanceGainSizing.Points.Select(p => p.Value).ToArray()).ToArray();
                environment.Controller.Devices.Items[0].Groups[0].AmplitudeSettings.TotalGain.Value += 1;
                Assert.True(group.CalibrationState.DistanceGainSizingCalibrated.Value);
                for (int i = 0; i < curves.Length; i++)
                {
                    var points = group.Contexts[i].DistanceGainSizing.Points;
                    Assert.Equal(curves[i].Length, points.Count);
                    Assert.All(points.Select((p, j) => p.Value / curves[i][j]), ratio => Assert.Equal(1.122018, ratio, 6));
                }
                Assert.Equal(89.76, group.Contexts[0].DistanceGainSizing.Points.First().Value, 2);

                // The calibration opened again shows the 4 mm flat-bottom hole at 2 mm (was 0.5 mm at
                // 0 mm), and left, keeps the DGS; the scan opened keeps its 2 mm (was 0).
                environment.StateMachine.GoToCalibration();
                var calibration = environment.Controller.CalibrationModel.StartDistanceGainSizingCalibration();
                Assert.Equal((DistanceGainSizingReflectorType.FBH, 4.0, 2.0), (calibration.ReflectorType.Value, calibration.ReflectorDiameter.Value, calibration.RegistrationLevel.Value));
                calibration.LeaveCalibrationState();
                environment.StateMachine.StartAcquisition(true);
                Assert.True(group.CalibrationState.DistanceGainSizingCalibrated.Value);
                Assert.Empty(environment.Controller.FileController.LoadData(folder, "Dgs.odat", false).OpenError);
                Assert.Equal(0.002, ((IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First()).DgsInfo.RegistrationLevel, 9);
            }
        }

        private sealed class TofdReporter : ITofdCalibrationReporter
        {
            public string Report;
            public double DelayDifference;
            public void ReportWedgeDelayCalibrationSuccess(double delayDifference) { Report = "delay"; DelayDifference = delayDifference; }
            public void ReportWedgeDelayCalibrationFailure() => Report = "delay failed";
            public void ReportWedgeDelayAndPcsCalibrationSuccess(double delayDifference) { Report = "delay and PCS"; DelayDifference = delayDifference; }
            public void ReportWedgeDelayAndPcsCalibrationFailure() => Report = "delay and PCS failed";
            public void ReportWedgeDelayAndVelocityCalibrationSuccess(double delayDifference, double calculatedVelocity) => Report = "delay and velocity";
            public void ReportWedgeDelayAndVelocityCalibrationFailure() => Report = "delay and velocity failed";
            public void ReportLateralWaveProcessingSuccess() => Report = "lateral wave";
            public void ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType failureType, Exception exception = null) => Report = "lateral wave failed";
        }

        [Fact]
        public void TofdCalibrationOnTheLateralWaveAndBackWallGivesTheGroupItsProbeSeparationAndWedgeDelay()
        {
            using (var environment = new ModelEnvironment())
            {
                // A conventional probe assembly with a receiver, its group (in true depth) switched
                // to TOFD, as the setup screens make one.
                var device = environment.Controller.Devices.Items[0];
                var probeAssembly = device.ConventionalTechnology.Connector.AddProbeAssembly();
                probeAssembly.HasReceiver = true;
                var group = device.Groups.Last();
                var formation = group.FormationSettings.Conventional.Value;
                formation.InspectionTechnique.Value = InspectionTechnique.Tofd;
                var separation = probeAssembly.ProbeSeparation;
                separation.Value = UnitUtils.Convert(0.06, UnitType.Meter, separation.Unit);

                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                var businessGroup = ((IInternalGroup)group).BusinessPhasedArrayConventionalGroup;
                Assert.True(businessGroup.IsTofd);
                double velocity = businessGroup.Velocity.TotalVelocity.Value;
                double ReferenceCursorInUs()
                {
                    using (var cursors = device.CursorPositions.CreateAccessorPair(AxisType.Ultrasound, group.ID))
                        return UnitUtils.Convert(cursors.Reference.Value, cursors.Reference.Unit, UnitType.Microsecond);
                }
                // TOFD is timed in full path; its reference cursor went to the lateral wave, 60 mm of path.
                Assert.Equal(Minoza.Model.UltrasoundTechnology.UltrasoundCorrectionType.FullPath, group.UltrasoundCorrectionType.Value);
                Assert.Equal(0.06 / velocity * 1e6, ReferenceCursorInUs(), 6);
                // The wedges already delay the beam by 0.1 µs; the A-scan starts at 2 µs.
                businessGroup.Contexts.First().BeamDelay = 0.1;
                var window = businessGroup.AScanWindow;
                window.SetInTime(20000, window.RangeInTime.Value, window.ScaleFactor);
                double start = window.StartInTime.Value;
                formation.TofdTargetEntryPointDistance.Value = 0;
                formation.TofdTargetBackwallDistance.Value = UnitUtils.Convert(0.03, UnitType.Meter, formation.TofdTargetBackwallDistance.Unit);

                // Probes 70 mm apart (60 mm given) on a 30 mm plate, 0.45 µs more wedge: the lateral
                // wave comes after 70 mm of path, the back wall echo after 2·√(35² + 30²) mm.
                void PlaceCursors(double late)
                {
                    using (var cursors = device.CursorPositions.CreateAccessorPair(AxisType.Ultrasound, group.ID))
                    {
                        cursors.Reference.Value = UnitUtils.Convert(0.07 / velocity + late, UnitType.Second, cursors.Reference.Unit);
                        cursors.Measure.Value = UnitUtils.Convert(2 * Math.Sqrt(0.035 * 0.035 + 0.03 * 0.03) / velocity + late, UnitType.Second, cursors.Measure.Unit);
                    }
                }
                PlaceCursors(0.45e-6);

                var reporter = new TofdReporter();
                environment.Controller.CalibrationModel.CreateTofdCalibrations(group, reporter).CalibrateWedgeDelayAndPcs();

                Assert.Equal("delay and PCS", reporter.Report);
                Assert.Equal(0.45, UnitUtils.Convert(reporter.DelayDifference, Minoza.Model.Tool.Units.Instance.TimeUnitType.Value, UnitType.Microsecond), 6);
                Assert.Equal(0.07, UnitUtils.Convert(separation.Value, separation.Unit, UnitType.Meter), 6);
                // The beam delay (microseconds) grows by 0.45 to 0.55; the A-scan (tenths of a
                // nanosecond) starts 4,500 earlier, so the echoes keep their place on screen.
                Assert.Equal(0.55, businessGroup.Contexts.First().BeamDelay, 6);
                Assert.Equal(start - 4500, window.StartInTime.Value, 0);
                // The cursors move 0.45 µs earlier with the echoes: the lateral wave at 70 mm of path.
                Assert.Equal(0.07 / velocity * 1e6, ReferenceCursorInUs(), 6);

                // Echoes 1 µs earlier would take the beam delay to -0.45 µs, below the instrument's 0: refused.
                PlaceCursors(-1e-6);
                environment.Controller.CalibrationModel.CreateTofdCalibrations(group, reporter).CalibrateWedgeDelayAndPcs();
                Assert.Equal("delay and PCS failed", reporter.Report);
                Assert.Equal(0.55, businessGroup.Contexts.First().BeamDelay, 6);
            }
        }

        [Fact]
        public void TofdWedgeDelayCalibrationTakesTheLateralWaveOnTheReferenceCursorNotTheBackWall()
        {
            using (var environment = new ModelEnvironment())
            {
                var device = environment.Controller.Devices.Items[0];
                var probeAssembly = device.ConventionalTechnology.Connector.AddProbeAssembly();
                probeAssembly.HasReceiver = true;
                var group = device.Groups.Last();
                var formation = group.FormationSettings.Conventional.Value;
                formation.InspectionTechnique.Value = InspectionTechnique.Tofd;
                probeAssembly.ProbeSeparation.Value = UnitUtils.Convert(0.06, UnitType.Meter, probeAssembly.ProbeSeparation.Unit);
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                double velocity = ((IInternalGroup)group).BusinessPhasedArrayConventionalGroup.Velocity.TotalVelocity.Value;
                formation.TofdTargetEntryPointDistance.Value = 0;

                // Probes 60 mm apart on a 30 mm plate, 0.45 µs more wedge: the lateral wave (reference
                // cursor) after 60 mm of path, the back wall (measure cursor) after 2·√(30² + 30²) mm.
                using (var cursors = device.CursorPositions.CreateAccessorPair(AxisType.Ultrasound, group.ID))
                {
                    cursors.Reference.Value = UnitUtils.Convert(0.06 / velocity + 0.45e-6, UnitType.Second, cursors.Reference.Unit);
                    cursors.Measure.Value = UnitUtils.Convert(2 * Math.Sqrt(2 * 0.03 * 0.03) / velocity + 0.45e-6, UnitType.Second, cursors.Measure.Unit);
                }
                var reporter = new TofdReporter();
                environment.Controller.CalibrationModel.CreateTofdCalibrations(group, reporter).CalibrateWedgeDelay();

                Assert.Equal("delay", reporter.Report);
                Assert.Equal(0.45, UnitUtils.Convert(reporter.DelayDifference, Minoza.Model.Tool.Units.Instance.TimeUnitType.Value, UnitType.Microsecond), 6);
            }
        }

        [Fact]
        public void SensitivityCalibrationBringsEveryBeamToTheReferenceAmplitude()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                var calibration = (SensitivityCalibration)environment.Controller.CalibrationModel.StartSensitivity();
                var group = (IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First();
                double gain = group.GroupGain.AcquisitionGain.Value;

                // The layout is shown as the display shows it, which applies the calibration's
                // pipeline configuration to BusinessCore.
                LayoutUtils.ShowLayout(calibration.LayoutDisplayed.Value);

                // One cycle of the gate A envelope: beam i peaks 6 + 0.1·i dB under the 80 % reference.
                WriteEnvelopeCycle(environment, group, UnitType.Percent, DataType.Amplitude,
                    context => 80 / Math.Pow(10, (6 + 0.1 * context.ID) / 20));

                var section = (SensitivityCalibrationSection)calibration.Section.Value;
                Assert.Equal(SensitivityCalibrationResult.ResultType.Valid, section.Calibrate().Type);
                uint lastId = group.Contexts.Last().ID;
                Assert.Equal(gain + 6, section.LastCalibratedResults.Gain, 4);
                Assert.Equal(0.1 * lastId, section.LastCalibratedResults.GainOffsets[lastId], 4);
                Assert.Equal(SensitivityCalibrationResult.ResultType.Valid, calibration.FinishCalibration().Type);
                calibration.AcceptCalibration();

                Assert.Equal(gain + 6, group.GroupGain.AcquisitionGain.Value, 1);
                Assert.Equal(0.1 * lastId, group.ContextCollection[lastId].GainOffset.Value, 1);
                Assert.True(group.CalibrationState.SensitivityCalibrated.Value);
                Assert.True(calibration.IsCalibrated.Value);
            }
        }

        [Fact]
        public void TheWedgeDelayCalibrationsDepthEchoStaysWhereItIsWhenItsRadiusEchoMovesFrom50To40Millimetres()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                var calibration = (WedgeDelayCalibration)environment.Controller.CalibrationModel.StartWedgeDelay();
                double depth = calibration.DepthEcho.Value;
                Assert.Equal(50, calibration.RadiusEcho.Value, 6);
                calibration.RadiusEcho.Value = 40;
                Assert.Equal(40, calibration.RadiusEcho.Value, 6);
                Assert.Equal(depth, calibration.DepthEcho.Value, 6);
            }
        }

        [Fact]
        public void CalibrationIsEnteredWithATfmGroupAndOffersItsTcg()
        {
            using (var environment = new ModelEnvironment())
            {
                // A 32-element, 0.6 mm pitch, 5 MHz array from the user catalog, in TFM (no ultrasound
                // formation behind the group), calibration chosen from acquisition.
                var catalog = environment.Controller.ProbeSources;
                var group = environment.Controller.Devices.Items[0].Groups[0];
                var key = new Minoza.Model.Probe.ProbeKey(Minoza.Model.Probe.ProbeKeyType.Probe, "Test", "L32", "1", "", "", Minoza.Model.Probe.ProbeConfigurationType.SingleLinearArray);
                var transducer = catalog.ProbeFactory.CreateEditable(key);
                transducer.MultiElementTransducer.PrimaryAxis.ElementQuantity.Value = 32;
                transducer.MultiElementTransducer.PrimaryAxis.ElementLength.Value = 0.6;
                transducer.MultiElementTransducer.ProbeFrequency.Value = 5;
                catalog.UserSource.Add(transducer);
                group.SourceProbeAssembly.Value.Pulser.ConfiguredTransducer.Value = catalog.UserSource[key];
                group.FormationSettings.Type.Value = FormationType.TotalFocusingMethod;
                environment.StateMachine.StartAcquisition(true);
                environment.StateMachine.GoToCalibration();
                Assert.Equal(Minoza.Model.State.Calibration, environment.StateMachine.CurrentState);
                Assert.Contains(SizingType.TimeCorrectedGain, environment.Controller.CalibrationModel.AvailableSizingCalibrations);
            }
        }

        [Fact]
        public void ACalibrationScanConfigurationForAutomaticTcgReportsTcg()
        {
            using (var environment = new ModelEnvironment())
            {
                var configuration = new CalibrationScanConfiguration(null, environment.Controller.Devices.Items[0].Groups.CurrentSelection,
                    new BaseUtil.Net.Value.Presentation.INumericProperty<double>[0], environment.Controller.DisplaySettings, null, false,
                    environment.Controller.Palettes, new Minoza.Model.Layout.Data.EmptyCyclePublisher(), null, isAutoTcg: true);
                Assert.True(configuration.IsTCG);
            }
        }
    }
}
