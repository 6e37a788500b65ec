using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Pipeline;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model;
using Minoza.Model.DigitalInput;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class AcquisitionControlTests
    {
        [Fact]
        public void AcquisitionScansAtTheRateTimesTheResolutionPausesResumesRunsAtMaximalRateAndClearsItsData()
        {
            using (var environment = new ModelEnvironment())
            {
                var acquisition = (AcquisitionController)environment.Controller.AcquisitionController;
                var inspection = (Inspection)environment.Controller.Inspection;
                // The scan speed is the rate times the scan resolution: 80 Hz asked in setup at
                // 0.75 mm gives 60 mm/s once in acquisition, and 70 Hz there gives 52.5 mm/s.
                // The 31 beams and a conventional group averaging 4 fire 35 times a cycle: a pulse
                // repetition frequency of 2.8 kHz at 80 Hz, 2.45 kHz at 70 Hz.
                var device = environment.Controller.Devices.Items[0];
                device.ConventionalTechnology.Connector.AddProbeAssembly();
                device.Groups.Single(group => group.GroupTechnology.Value == Technology.ConventionalUltrasound).AveragingFactors.Value = 4;
                inspection.Patch.ScanResolution.Value = 0.75;
                acquisition.RequestedAcquisitionRate = 80;
                environment.StateMachine.StartAcquisition(true);
                Assert.Equal(60, inspection.Speed.Value, 6);
                Assert.Equal(2.8, acquisition.PulseRepetitionFrequency.Value, 6);
                acquisition.RequestedAcquisitionRate = 70;
                Assert.Equal(52.5, inspection.Speed.Value, 6);
                Assert.Equal(2.45, acquisition.PulseRepetitionFrequency.Value, 6);
                IDataPipeline pipeline = environment.Core.DataPipeline;

                // In the program a shown layout configures and starts the pipeline; here one A-scan of
                // the first group feeds the controller's cycles.
                var configuration = new DataConfiguration { CycleFrequencyInHertz = 60, CycleHandler = acquisition.WriteData };
                configuration.SingleContextAScans.Add(new SingleContextAScanConfiguration(UltrasoundPositionCorrectionLevel.SoundPath) { GroupDataID = (int)environment.Core.Devices.Items[0].ContextGroups[0].ID });
                var collection = pipeline.CreateDataConfigurationCollection();
                collection.Add(configuration);
                pipeline.SetConfigurationCollection(collection);
                pipeline.Activate();
                Assert.Equal(PipelineStatus.Activated, pipeline.Status);

                // Pausing stops the pipeline until the resume, which a second resume cannot repeat.
                acquisition.PauseAcquisition();
                Assert.Equal(PipelineStatus.Deactivated, pipeline.Status);
                acquisition.ResumeAcquisition();
                Assert.Equal(PipelineStatus.Activated, pipeline.Status);
                Assert.Throws<NotSupportedException>(() => acquisition.ResumeAcquisition());
                // A second pause before the resume holds the first: the one resume restarts it.
                acquisition.PauseAcquisition();
                acquisition.PauseAcquisition();
                acquisition.ResumeAcquisition();
                Assert.Equal(PipelineStatus.Activated, pipeline.Status);

                acquisition.SetMaximalRate();
                Assert.Equal(AcquisitionRateType.Maximum, environment.Core.AcquisitionSettings.RateType);

                // The stand-in engine sends no cycle: a reading not yet received is the no-data sample.
                var sample = acquisition.GetCScanSample(new CScanDataIdentifier(ReadingType.APercent));
                Assert.Equal(ReadingStatus.NotApplicable, sample.Status);
                Assert.False(sample.IsPositionValid);

                int cleared = 0;
                environment.Core.DataPipeline.DataCleared += (sender, e) => cleared++;
                acquisition.ClearPipelineData();
                Assert.Equal(1, cleared);
                Assert.Equal(PipelineStatus.Activated, pipeline.Status);
            }
        }

        [Fact]
        public void AnEncoderTypeChangedInTheInspectionReachesTheProgramming()
        {
            using (var environment = new ModelEnvironment())
            {
                var encoder = ((Inspection)environment.Controller.Inspection).Encoders[new EncoderIdentifier(1)];
                var identifier = new EncoderIdentifierConverter().Convert(encoder.Identifier);
                var programming = environment.Core.InternalDevices[0].GroupConfigurationParameter.DataProgramming.Configuration;
                EncoderType Programmed() => programming.Encoders[identifier.ToInt()].Type;
                // The start programs the encoder as a quadrature one; its type then changes the
                // programming both ways, as its resolution does.
                Assert.Equal(EncoderType.Quad, Programmed());
                encoder.Type.Value = EncoderType.ClockDirection;
                Assert.Equal(EncoderType.ClockDirection, Programmed());
                encoder.Type.Value = EncoderType.Quad;
                Assert.Equal(EncoderType.Quad, Programmed());
            }
        }

        [Fact]
        public void TheDeviceDigitalInputsToggleAcquisitionAndAnalysisAndSaveTheScan()
        {
            // The inputs' actions are posted to the thread the instrument was started on, here
            // one where posted work runs at once.
            var testContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new InlineContext());
            using (var environment = new ModelEnvironment())
            {
                SynchronizationContext.SetSynchronizationContext(testContext);
                // A rising edge runs the action of the device's command for the input's choice.
                var selection = ((Minoza.Model.Device)environment.Controller.Devices.Items[0]).DigitalInputSelection;
                var commands = (BusinessDigitalInputCommandPool)typeof(DigitalInputSelection).GetField("_businessDigitalInputCommandPool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(selection);
                void Rising(DigitalInputCommand command) => ((Minoza.BusinessCore.DigitalInput.DigitalInputCustomCommand)commands.GetCommand(command)).Action();
                environment.StateMachine.StartAcquisition(true);

                Rising(DigitalInputCommand.ToggleAcquisitionAnalysisState);
                Assert.Equal(State.Analysis, environment.StateMachine.CurrentState);
                Rising(DigitalInputCommand.ToggleAcquisitionAnalysisState);
                Assert.Equal(State.Acquisition, environment.StateMachine.CurrentState);

                // The scan is saved into the data folder, and is then analysed.
                Rising(DigitalInputCommand.SaveData);
                Assert.Single(Directory.GetFiles(Path.Combine(environment.Folder, "Data"), "*" + environment.Controller.FileController.DataFileExtension()));
                Assert.Equal(State.Analysis, environment.StateMachine.CurrentState);
            }
        }

        private sealed class InlineContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => d(state);
        }

        [Fact]
        public void AGateAChangeReachesATfmFormationBeforeItHasAnIndexPosition()
        {
            using (var environment = new ModelEnvironment())
            {
                // Until its index position is set, a TFM formation's current index position is 0,
                // which gate A, enabled from index 1 mm, does not hold: no gain auto-adjustment.
                var device = environment.Controller.Devices.Items[0];
                var group = (Group)device.Groups[0];
                group.FormationSettings.Type.Value = FormationType.TotalFocusingMethod;
                var gateA = ((Minoza.BusinessCore.FullMatrixCapture.IInternalTotalFocusingMethodContextGroup)group.BusinessTotalFocusingMethodGroup).EditableBoxGateA;
                gateA.Enabled = false;
                using (var configurator = new Minoza.Model.Layout.Configuration.BusinessPipelineConfigurator(environment.Core, null, false))
                using (var settings = new Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.FormationSettings(group.BusinessTotalFocusingMethodGroup, configurator,
                           group.InternalProbeAssembly.InternalPulser, (Minoza.Model.Playback.IPlaybackCommandManager)device.DebugMenuPlaybackCommand))
                {
                    var updater = new GainUpdater();
                    settings.Formation.SetTfmCanAutoAdjustGainUpdater(updater);
                    gateA.Enabled = true;
                    Assert.Equal(0.001, gateA.IndexStart, 6);
                    Assert.False(updater.Value);
                }
            }
        }

        private sealed class GainUpdater : ITfmCanAutoAdjustGainUpdater
        {
            public bool? Value;
            public void UpdateCanAutoAdjustGain(bool value) => Value = value;
        }

        [Fact]
        public void AnInspectionTypeChangedInAcquisitionSetsThePatchAsInSetup()
        {
            using (var environment = new ModelEnvironment())
            {
                var inspection = (Inspection)environment.Controller.Inspection;
                var encoder = inspection.Encoders[new EncoderIdentifier(1)];
                encoder.Resolution.Value = 12;
                inspection.ConfiguredEncoders[EncoderAxis.Scan].Value = encoder.Identifier;
                inspection.Patch.ScanStart.Value = 10;
                inspection.Patch.ScanEnd.Value = 40;
                environment.StateMachine.StartAcquisition(true);

                // A raster scan takes the start's 300 mm plate by 1 mm (301 cells), its index on
                // encoder 2.
                inspection.Type.Value = InspectionType.Raster;
                Assert.Equal(0, inspection.Patch.ScanStart.Value);
                Assert.Equal(300, inspection.Patch.ScanEnd.Value);
                Assert.Equal(1, inspection.Patch.ScanResolution.Value);
                Assert.Equal(new EncoderIdentifier(2), inspection.ConfiguredEncoders[EncoderAxis.Index].Value);
            }
        }

        [Theory]
        [InlineData(InspectionType.OneLineScan)]
        [InlineData(InspectionType.Raster)]
        public void AnEncodedScanKeepsBothEncodersInAcquisitionWhereTheShownLayoutSimulatesThemAndA50MillimetrePresetIs2000Steps(InspectionType type)
        {
            using (var environment = new ModelEnvironment())
            {
                var inspection = (Inspection)environment.Controller.Inspection;
                inspection.Type.Value = type;
                var encoder = inspection.Encoders[new EncoderIdentifier(1)];
                encoder.Resolution.Value = 40;
                inspection.ConfiguredEncoders[EncoderAxis.Scan].Value = encoder.Identifier;
                inspection.Patch.ScanStart.Value = 12.7;
                environment.StateMachine.StartAcquisition(true);
                var programming = environment.Core.InternalDevices[0].GroupConfigurationParameter.DataProgramming.Configuration;
                // The stand-in instrument has two encoders.
                Assert.Equal(2, programming.Encoders.Count);

                // The display shows the selected layout: on the stand-in instrument the encoders
                // are simulated, and the cycles are kept inside the patch.
                environment.Controller.DisplaySettings.Layout.Selected.Value.Show();
                Assert.Equal(PipelineStatus.Activated, environment.Core.DataPipeline.Status);
                var trees = environment.Core.PipelineFactory.LastCreatedConfigurationTrees.ToList();
                var simulator = (EncoderSimulatorConfiguration)Assert.Single(trees.SelectMany(tree => tree.FindAll<EncoderSimulatorConfiguration>())).Configuration;
                Assert.Single(trees.SelectMany(tree => tree.FindAll<OutOfPatchFilterConfiguration>()));

                // 50 mm from the patch start at 12.7 mm, at 40 steps/mm: 2000 steps.
                inspection.SetScanPositionPreset(62.7);
                Assert.Equal(2000, simulator.ManualPatchPosition.Index[0]);
                // 1524 raw steps (as a click or a return from analysis presets them) stand at
                // 12.7 + 1524 / 40 = 50.8 mm, which the simulation takes back as 1524 steps.
                environment.Core.Encoding.SetRawEncoderPosition(new EncoderIdentifierConverter().Convert(encoder.Identifier), 1524);
                Assert.Equal(1524, simulator.ManualPatchPosition.Index[0]);

                environment.StateMachine.PauseOrResume();
                environment.StateMachine.PauseOrResume();
                Assert.Equal(State.Acquisition, environment.StateMachine.CurrentState);
                Assert.Equal(2, programming.Encoders.Count);

                // Back from calibration both are in acquisition, on the scan's encoders (a
                // raster's index on encoder 2, the one its scan leaves).
                environment.StateMachine.GoToCalibration();
                environment.StateMachine.StartAcquisition(true);
                Assert.Equal(State.Acquisition, environment.StateMachine.CurrentState);
                Assert.Equal(State.Acquisition, environment.BusinessStateMachine.CurrentState);
                Assert.Equal(type == InspectionType.Raster ? new uint[] { 1, 2 } : new uint[] { 1 }, inspection.ConfiguredEncoders.Values.Select(choice => choice.Value.ToUint()));
            }
        }
    }
}
