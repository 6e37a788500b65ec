using System;
using System.Linq;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model;
using Minoza.Model.File;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.Validation;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class UltrasoundControllerTests
    {
        [Fact]
        public void TheControllerBuiltOverTheBusinessCoreHoldsTheDeviceAndItsGroups()
        {
            using (var environment = new ModelEnvironment())
            {
                var device = Assert.Single(environment.Controller.Devices.Items);
                Assert.Equal(environment.Core.Devices.Items[0].ContextGroups.Count, device.Groups.Count);
            }
        }

        [Fact]
        public void AChangedGainPulseWidthAndRangeAreAppliedSavedAndLoadedAgainAnInvalidSetupIsReportedAndTheComparerTellsThemApart()
        {
            using (var environment = new ModelEnvironment())
            {
                var controller = environment.Controller;
                // The group's pulse width runs from 25 to 500 ns and starts at 25 ns; 100 ns is kept.
                var pulseWidth = controller.Devices.Items[0].Groups[0].FormationSettings.UltrasoundFormation.Value.DataFiltering.PulseWidth;
                Assert.Equal(new[] { 25.0, 500, 25 }, new[] { pulseWidth.Minimum, pulseWidth.Maximum, pulseWidth.Value }.Select(ns => Math.Round(ns, 9)));
                pulseWidth.Value = 100;
                Assert.Equal(100, controller.ExtractFullSetup().Business.DeviceSetups[0].ContextGroupSetups[0].PulseWidth, 9);

                // A second group, the current one, goes with the setup.
                var device = controller.Devices.Items[0];
                var second = device.PhasedArrayTechnology.CreateGroup(Technology.PhasedArrayUltrasound, device.Groups[0].SourceProbeAssembly.Value);
                device.Groups.CurrentSelection.Value = second;
                var comparer = (SetupComparer)controller.SetupComparer;
                var setup = controller.ExtractFullSetup();
                comparer.SetLastLoadedSetup(setup.Model, setup.Business);
                Assert.False(comparer.HasSetupChange());

                var group = setup.Business.DeviceSetups[0].ContextGroupSetups[0];
                group.Gain += 6;
                // 40 µs, in tenths of a nanosecond, in the group and in its contexts, as a saved setup holds it.
                group.AScanRange = group.ProgrammedAScanRange = 400000;
                foreach (var context in setup.Business.DeviceSetups[0].OutputSetup.ContextGroupOutputSetups[0].ContextOutputSetups)
                    context.RequestedAScanRange = context.ProgrammedAScanRange = 400000;
                // With the setups' own delays used (the settings file's default), element 3 of the
                // first law, 690.375 ns, 5 ns later is kept and the formation stays sectorial.
                DebugOptions.UseSetupsDelays = true;
                double delay = group.ContextSetups[0].EmitterElementOutputSetups.Single(e => e.Index == 3).Delay += 5e-9;
                Func<Minoza.BusinessCore.Setup.ContextGroupSetup> current = () => controller.ExtractFullSetup().Business.DeviceSetups[0].ContextGroupSetups[0];
                var colors = new Minoza.Model.Setup.PaletteSetup { MainColors = { "000000", "ffffff" } };
                setup.Model.GeneralDisplay.PalettesSetup = new Minoza.Model.Setup.PalettesSetup { AmplitudePalettes = colors, PositionPalettes = colors, TofdPalettes = colors };
                setup.Model.GeneralDisplay.PercentageMode = 100;
                Assert.Empty(controller.ValidateSetup(setup, false).Validations);
                var adjustments = controller.ApplySetup(setup);
                Assert.NotNull(adjustments);
                var applied = controller.ExtractFullSetup().Business;
                Assert.Equal(group.Gain, applied.DeviceSetups[0].ContextGroupSetups[0].Gain, 6);
                Assert.Equal(400000, applied.DeviceSetups[0].ContextGroupSetups[0].AScanRange);
                Assert.NotNull(current().SectorialBeamSetup);
                Assert.Equal(6.95375e-7, delay, 12);
                Assert.Equal(delay, current().ContextSetups[0].EmitterElementOutputSetups.Single(e => e.Index == 3).Delay, 15);
                // In setup the rate applied is the 120 Hz asked for, as in acquisition.
                Assert.Equal(120, applied.AcquisitionSettingsSetup.AppliedRate, 6);

                var invalid = controller.ExtractFullSetup();
                Assert.True(comparer.HasSetupChange());
                invalid.Business.DeviceSetups[0].ContextGroupSetups[0].ContextSetups.Clear();
                Assert.Contains(ValidationType.GroupWithoutContext, controller.ValidateSetup(invalid, false).Validations);

                // At the setup's 100 %, gate A of the first group at 60 % is held as 60 × 100 / 100 = 60
                // on each of its 31 beams, and is shown and held so after each load below.
                Func<Minoza.Model.UltrasoundTechnology.Gate.IGate> gateA = () => Minoza.Model.Tool.GateHelper.GetGate(device.Groups[0], Minoza.Model.UltrasoundTechnology.Gate.GateID.A);
                gateA().Threshold.Value = 60;
                // Its width typed as 7.3 mm deep is programmed on the setup's grid of tenths of a
                // nanosecond: on the first beam (40°, 3240 m/s) 2 × 7.3 / cos 40° / 3.24 = 5.882391 µs,
                // 5.8824 µs, as the loads below give it back.
                gateA().Width.Value = 7.3;
                Assert.Equal(5.8824, controller.ExtractFullSetup().Business.DeviceSetups[0].OutputSetup.ContextGroupOutputSetups[0].ContextOutputSetups[0].GateOutputSetups.Single(gate => gate.ID == 1).GateRange, 12);

                var folder = new Minoza.Foundation.Storage.StorageLocation(new Minoza.Foundation.Storage.StorageDevice(environment.Folder), "",
                    Minoza.Foundation.Storage.AccessRights.ReadOnly, nameof(Minoza.Foundation.Storage.LocationTypes.File));
                environment.FileAccess.SaveSetup(folder, "Saved" + FileExtensions.FreedomSetupExtension, false);
                var read = controller.ReadSetup(System.IO.Path.Combine(environment.Folder, "Saved" + FileExtensions.FreedomSetupExtension));
                Assert.Contains("Gain", read[2]);
                Assert.Equal(controller.GetCurrentSetup()[2], read[2]);

                // Loaded in setup, then again in the acquisition the load goes into, the file gives
                // back its 40 µs range and its two groups, the second current, and the comparer
                // sees no change.
                var files = controller.FileController;
                foreach (var state in new[] { State.Setup, State.Acquisition })
                {
                    Assert.Equal(state, environment.StateMachine.CurrentState);
                    var opened = files.LoadSetup(folder, "Saved" + FileExtensions.FreedomSetupExtension, false);
                    Assert.Empty(opened.OpenError);
                    Assert.Empty(opened.Validation);
                    Assert.False(comparer.HasSetupChange());
                    Assert.Equal(400000, controller.ExtractFullSetup().Business.DeviceSetups[0].ContextGroupSetups[0].AScanRange);
                    Assert.Equal(delay, current().ContextSetups[0].EmitterElementOutputSetups.Single(e => e.Index == 3).Delay, 15);
                    Assert.Equal(2, device.Groups.Count);
                    Assert.Equal(second.ID, device.Groups.CurrentSelection.Value.ID);
                    Assert.Equal(60, gateA().Threshold.Value, 6);
                    var beams = ((Minoza.BusinessCore.IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups.First()).Contexts;
                    Assert.All(beams, context => Assert.Equal(60, context.Gates.Single(gate => gate.ID == 1).Threshold.Value, 6));
                }
                DebugOptions.UseSetupsDelays = false;

                // A setup that changes only the group's requested range (30 µs) keeps the window at
                // the 40 µs its contexts are programmed with.
                var requestedOnly = controller.ExtractFullSetup();
                requestedOnly.Business.DeviceSetups[0].ContextGroupSetups[0].AScanRange = 300000;
                controller.ApplySetup(requestedOnly);
                Assert.Equal(400000, controller.ExtractFullSetup().Business.DeviceSetups[0].ContextGroupSetups[0].AScanRange);

                // The first group alone at 40..60° by 5 (5 beams) in a raster, scan 0..10 by 2 mm,
                // index 0..14 mm in lines of 5 one-millimetre cells, saved and opened again: the
                // load's fresh group lays its 31 default laws out on the way, and the patch comes
                // back at 6 × 15 cells, index 0..14 mm.
                environment.StateMachine.GoToSetup();
                device.Groups.Remove(device.Groups[1]);
                var sectorial = device.Groups[0].FormationSettings.Sectorial.Value;
                sectorial.FirstBeamAngle.Value = 40;
                sectorial.LastBeamAngle.Value = 60;
                sectorial.BeamAngleStep.Value = 5;
                var inspection = (Minoza.Model.Inspection.Inspection)controller.Inspection;
                inspection.Type.Value = Minoza.Model.Inspection.InspectionType.Raster;
                inspection.Encoders[new Minoza.Model.Inspection.Encoder.EncoderIdentifier(1)].Resolution.Value = 40;
                inspection.Encoders[new Minoza.Model.Inspection.Encoder.EncoderIdentifier(2)].Resolution.Value = 40;
                inspection.Patch.ScanResolution.Value = 2;
                inspection.Patch.ScanEnd.Value = 10;
                inspection.Patch.IndexResolution.Value = 5;
                inspection.Patch.IndexEnd.Value = 14;
                environment.FileAccess.SaveSetup(folder, "Raster" + FileExtensions.FreedomSetupExtension, false);
                Assert.Empty(files.LoadSetup(folder, "Raster" + FileExtensions.FreedomSetupExtension, false).OpenError);
                var patch = environment.Core.DataArea.Patch;
                Assert.Equal((6, 15, 14.0), (patch.ScanAxis.Count, patch.IndexAxis.Count, patch.IndexAxis.End));

                // One line, linear formation, aperture 12 over elements 1..48 by 3 at 50°: one index
                // cell a law, (48 - 12) / 3 + 1 = 13 cells over 12 × 3 = 36 mm, as it comes back
                // from the same setup saved and opened again (was 1 cell, 0..0).
                inspection.Type.Value = Minoza.Model.Inspection.InspectionType.OneLineScan;
                device.Groups[0].FormationSettings.Type.Value = FormationType.Linear;
                var linear = device.Groups[0].FormationSettings.Linear.Value;
                (linear.ElementAperture.Value, linear.FirstElement.Value, linear.LastElement.Value, linear.ElementStep.Value) = (12, 1, 48, 3);
                linear.BeamRefractedAngle.Value = 50;
                Assert.Equal((13, 36.0), (patch.IndexAxis.Count, patch.IndexAxis.End));
                environment.FileAccess.SaveSetup(folder, "Linear" + FileExtensions.FreedomSetupExtension, false);
                Assert.Empty(files.LoadSetup(folder, "Linear" + FileExtensions.FreedomSetupExtension, false).OpenError);
                Assert.Equal((13, 0.0, 36.0), (patch.IndexAxis.Count, patch.IndexAxis.Start, patch.IndexAxis.End));
                Assert.False(comparer.HasSetupChange());

                // Opened on the instrument left on the raster, its index set to 0..240 mm (0..244 in
                // lines of 5), the laws are laid out on the raster's range first; the setup's index
                // still gives 13 cells over 0..36 mm (was 83 cells, 0..246).
                Assert.Empty(files.LoadSetup(folder, "Raster" + FileExtensions.FreedomSetupExtension, false).OpenError);
                inspection.Patch.IndexEnd.Value = 240;
                Assert.Empty(files.LoadSetup(folder, "Linear" + FileExtensions.FreedomSetupExtension, false).OpenError);
                Assert.Equal((13, 0.0, 36.0), (patch.IndexAxis.Count, patch.IndexAxis.Start, patch.IndexAxis.End));
                Assert.False(comparer.HasSetupChange());
                // A conventional group added, then the first group made linear again, aperture 16
                // over elements 1..64 by 4 at 45°: saved and opened again, the linear group comes
                // back first with its (64 - 16) / 4 + 1 = 13 laws, the conventional one second (was
                // refused, FileTypeUnknown, the linear group left alone).
                device.Groups[0].FormationSettings.Type.Value = FormationType.Sectorial;
                device.ConventionalTechnology.Connector.AddProbeAssembly();
                device.Groups[0].FormationSettings.Type.Value = FormationType.Linear;
                linear = device.Groups[0].FormationSettings.Linear.Value;
                (linear.ElementAperture.Value, linear.FirstElement.Value, linear.LastElement.Value, linear.ElementStep.Value) = (16, 1, 64, 4);
                linear.BeamRefractedAngle.Value = 45;
                environment.FileAccess.SaveSetup(folder, "LinConv" + FileExtensions.FreedomSetupExtension, false);
                Assert.Empty(files.LoadSetup(folder, "LinConv" + FileExtensions.FreedomSetupExtension, false).OpenError);
                Assert.Equal("Linear 13, Conventional 1", string.Join(", ", device.Groups.Select(g => g.FormationSettings.Type.Value + " " + g.FormationSettings.Contexts.Value.Count)));
            }
        }

        [Fact]
        public void TheAScanWindowIsReadInHalfPathAndKeepsItsTimeWhenTheVelocityChangesInAcquisition()
        {
            using (var environment = new ModelEnvironment())
            {
                var group = environment.Controller.Devices.Items[0].Groups[0];
                var businessGroup = (Minoza.BusinessCore.IPhasedArrayConventionalContextGroup)environment.Core.Devices.Items[0].ContextGroups[0];
                var window = businessGroup.AScanWindow;
                var velocity = businessGroup.Velocity.TotalVelocity;
                // The default window, 33.96 µs at 3240 m/s: 33.96 × 3.24 / 2 = 55.015 mm of half path.
                Assert.Equal(339600, window.RangeInTime.Value, 6);
                Assert.Equal(3240, velocity.Value, 6);
                Assert.Equal(55.015, group.GetAScanRangeHalfPath(), 3);
                // Its limits, at 1.62 mm of half path a µs: a range of 0.01 µs to 64 × 849 points ×
                // 10 ns = 543.36 µs (0.0162 to 880.2432 mm), a start of minus the smallest beam delay,
                // -6.72 µs, to 1000 - 33.96 - 9.04 (the largest delay) = 957 µs (-10.8864 to 1550.34).
                group.UltrasoundCorrectionType.Value = UltrasoundCorrectionType.HalfPath;
                Assert.Equal(new[] { 0.0162, 880.2432, -10.8864, 1550.34 },
                             new[] { group.AScanRange.Minimum, group.AScanRange.Maximum, group.AScanStart.Minimum, group.AScanStart.Maximum }.Select(mm => Math.Round(mm, 6)));

                // A velocity change in acquisition keeps the 33.96 µs from the same start:
                // 33.96 × 3 / 2 = 50.94 mm.
                environment.StateMachine.StartAcquisition(true);
                double start = window.StartInTime.Value;
                velocity.Value = 3000;
                Assert.Equal(start, window.StartInTime.Value, 6);
                Assert.Equal(339600, window.RangeInTime.Value, 6);
                Assert.Equal(339600, window.ProgrammedRangeInTime.Value);
                Assert.Equal(50.94, group.GetAScanRangeHalfPath(), 3);

                // Typed in full path, 3 µs and 40 µs are 30,000 and 400,000 tenths of a nanosecond;
                // in half path at 3000 m/s, 45 mm are 2 × 45 / 3000 = 30 µs.
                group.UltrasoundCorrectionType.Value = UltrasoundCorrectionType.FullPath;
                group.AScanRange.Value = 40;
                group.AScanStart.Value = 3;
                Assert.Equal(new[] { 30000.0, 400000 }, new[] { window.StartInTime.Value, window.RangeInTime.Value });
                group.UltrasoundCorrectionType.Value = UltrasoundCorrectionType.HalfPath;
                group.AScanRange.Value = 45;
                Assert.Equal(300000, window.RangeInTime.Value, 6);
            }
        }

        [Fact]
        public void AConventionalGroupInSetupKeepsItsFiltersEditableGoesToTofdAndBackAndIsSavedInPitchCatch()
        {
            using (var environment = new ModelEnvironment())
            {
                // A new conventional group in setup: its filters stay editable, the video filter on.
                var device = environment.Controller.Devices.Items[0];
                var probeAssembly = device.ConventionalTechnology.Connector.AddProbeAssembly();
                probeAssembly.HasReceiver = true;
                var group = device.Groups.Last();
                var formation = group.FormationSettings.Conventional.Value;
                var businessGroup = ((IInternalGroup)group).BusinessPhasedArrayConventionalGroup;
                Assert.True(formation.DataFiltering.IsVideoFilterEnabled.Value);
                Assert.False(formation.DataFiltering.IsVideoFilterEnabled.IsReadOnly);
                Assert.False(formation.DataFiltering.Filters.IsReadOnly);

                // TOFD with probes 60 mm apart, longitudinal at 5890 m/s: gate A starts 1 µs before
                // the lateral wave, 0.06 / 5890 s = 101,867.6 tenths of a ns, at 91,867.
                probeAssembly.ProbeSeparation.Value = UnitUtils.Convert(0.06, UnitType.Meter, probeAssembly.ProbeSeparation.Unit);
                formation.InspectionTechnique.Value = InspectionTechnique.Tofd;
                Assert.Equal(5890, businessGroup.Velocity.TotalVelocity.Value, 6);
                Assert.Equal(91867, businessGroup.Gates[1].CscanWindow.StartInTime.Value, 0);
                // Typed in µs (full path), a 7 µs start stays 70,000 tenths of a ns, a multiple of the
                // 10 ns (100 tenths) grid, when the 22 µs range typed next sends the start again.
                group.AScanStart.Value = 7;
                group.AScanRange.Value = 22;
                Assert.Equal(70000, businessGroup.AScanWindow.StartInTime.Value, 6);

                // Back to standard: 20 dB and a shear wave again.
                formation.InspectionTechnique.Value = InspectionTechnique.Standard;
                Assert.Equal(20, businessGroup.GroupGain.AcquisitionGain.Value, 6);
                Assert.Equal(WaveType.Shear, group.Velocity.WaveType.Value);

                // Pitch-catch a second time, after standard, offers only full path again.
                formation.InspectionTechnique.Value = InspectionTechnique.PitchCatch;
                formation.InspectionTechnique.Value = InspectionTechnique.Standard;
                formation.InspectionTechnique.Value = InspectionTechnique.PitchCatch;
                Assert.Equal(UltrasoundCorrectionType.FullPath, Assert.Single(group.UltrasoundCorrectionType.AvailableValues));
                Assert.True(group.UltrasoundCorrectionType.IsReadOnly);

                // Pitch-catch is saved as such, applied again (its group rebuilt in full path, the
                // only correction it offers) and taken into acquisition.
                var setup = environment.Controller.ExtractFullSetup();
                Assert.Equal(Minoza.BusinessCore.Setup.Enums.InspectionTechnique.PitchCatch, setup.Business.DeviceSetups[0].ContextGroupSetups.Last().InspectionTechnique);
                environment.Controller.ApplySetup(setup);
                Assert.Equal(InspectionTechnique.PitchCatch, device.Groups.Last().FormationSettings.Conventional.Value.InspectionTechnique.Value);
                environment.StateMachine.StartAcquisition(true);
                Assert.Equal(State.Acquisition, environment.BusinessStateMachine.CurrentState);
            }
        }

        [Fact]
        public void ACompoundOverElements1To20WithA16ElementApertureAt30To50DegreesSelectsItsAngles()
        {
            using (var environment = new ModelEnvironment())
            {
                var formation = environment.Controller.Devices.Items[0].Groups[0].FormationSettings;
                formation.Type.Value = FormationType.Compound;
                var compound = formation.Compound.Value;
                compound.FirstBeamAngle.Value = 30;
                compound.LastBeamAngle.Value = 50;
                compound.BeamAngleStep.Value = 10;
                compound.ElementAperture.Value = 16;
                compound.LastElement.Value = 20;

                // 20 - 16 + 1 = 5 aperture positions at each of 30, 40 and 50°: 15 laws, one angle
                // step of 10° between the three angles.
                var selector = compound.Contexts.ContextSelector;
                Assert.Equal(15, selector.Contexts.AvailableValues.Count);
                Assert.Equal(30, selector.CurrentContextAngle.Value, 6);
                selector.CurrentContextAngle.IncrementValue();
                Assert.Equal(40, selector.CurrentContextAngle.Value, 6);
            }
        }

        [Fact]
        public void ALinearFormationIsEditedWithTheAScanStartBelowZero()
        {
            using (var environment = new ModelEnvironment())
            {
                var group = environment.Controller.Devices.Items[0].Groups[0];
                var businessGroup = ((IInternalGroup)group).BusinessPhasedArrayConventionalGroup;
                group.FormationSettings.Type.Value = FormationType.Linear;
                Assert.True(businessGroup.AScanWindow.StartInTime.Value < 0);

                // 16 elements stepped by 4 over elements 1 to 64: (64 - 16) / 4 + 1 = 13 laws, their
                // first elements 1, 5, ..., 49 (0, 4, ..., 48 counted from 0).
                var linear = group.FormationSettings.Linear.Value;
                linear.ElementAperture.Value = 16;
                linear.FirstElement.Value = 1;
                linear.LastElement.Value = 64;
                linear.ElementStep.Value = 4;
                linear.BeamRefractedAngle.Value = 45;
                var laws = environment.Core.ExtractSetup().DeviceSetups[0].ContextGroupSetups[0].ContextSetups.OrderBy(c => c.ID);
                Assert.Equal(13, businessGroup.ContextCollection.Count);
                Assert.Equal(Enumerable.Range(0, 13).Select(i => 4u * (uint)i), laws.Select(law => law.EmitterElementOutputSetups.Min(e => e.Index)));
            }
        }

        private sealed class Clearable : Minoza.Model.Data.IClearableData
        {
            public int Clears;
            public void ClearData() => Clears++;
        }

        [Fact]
        public void DataRegisteredBeforeTheConfigurationIsAppliedIsClearedWithThePipelinesData()
        {
            using (var environment = new ModelEnvironment())
            {
                environment.StateMachine.StartAcquisition(true);
                using (var configurator = new Minoza.Model.Layout.Configuration.BusinessPipelineConfigurator(environment.Core, null, false))
                {
                    // Registered while configuring, then applied: the pipeline's clear reaches it (was dropped by the apply).
                    var clearable = new Clearable();
                    configurator.AddClearable(clearable);
                    configurator.ApplyConfiguration();
                    environment.Core.DataPipeline.ClearData();
                    Assert.Equal(1, clearable.Clears);
                }
            }
        }

        [Fact]
        public void TheModelStateMachineGoesThroughAcquisitionAnalysisWithItsSoftGainCalibrationAndSetup()
        {
            using (var environment = new ModelEnvironment())
            {
                var machine = environment.StateMachine;
                Assert.Equal(State.Setup, machine.CurrentState);
                Assert.False(machine.IsReachable(State.Analysis));

                machine.StartAcquisition(true);
                Assert.Equal(State.Acquisition, machine.CurrentState);
                Assert.Equal(State.Acquisition, environment.BusinessStateMachine.CurrentState);
                var layout = (Minoza.Model.Layout.Layout)environment.Controller.DisplaySettings.Layout.Selected.Value;
                layout.Show();

                machine.PauseOrResume();
                Assert.Equal(State.Analysis, machine.CurrentState);
                // The display shows the layout again over the paused scan, which builds the
                // analysis tree at the soft gain of 0 dB (an amplitude ratio of 1). Raising the
                // total gain by 6 dB in analysis is soft gain: a ratio of 10^(6/20) = 1.995.
                layout.Hide();
                layout.Show();
                Assert.Equal(PipelineStatus.Activated, environment.Core.DataPipeline.Status);
                var gain = (AmplitudeSettings)environment.Controller.Devices.Items[0].Groups[0].AmplitudeSettings;
                var programming = environment.Core.InternalDevices[0].GroupConfigurationParameter.DataProgramming.Configuration.AScan;
                Assert.Equal(1, Assert.Single(programming.GetInitialSoftGainsDefinitions(environment.Core.ContextIdConverter)).GainFactorPercent, 6);
                gain.TotalGain.Value += 6;
                gain.WaitUntilSoftGainIsFinished();
                Assert.Equal(6, gain.SoftGain.Value, 6);
                Assert.Equal(1.995, Assert.Single(programming.GetInitialSoftGainsDefinitions(environment.Core.ContextIdConverter)).GainFactorPercent, 3);
                // A soft process that failed does not stop the next gain change.
                InterruptibleProcess.LaunchSoftProcess("Fails", () => throw new InvalidOperationException());
                gain.TotalGain.Value -= 6;
                gain.WaitUntilSoftGainIsFinished();
                Assert.Equal(1, Assert.Single(programming.GetInitialSoftGainsDefinitions(environment.Core.ContextIdConverter)).GainFactorPercent, 6);
                machine.PauseOrResume();
                Assert.Equal(State.Acquisition, machine.CurrentState);

                machine.GoToAnalysis();
                Assert.Equal(State.Analysis, machine.CurrentState);
                Assert.False(machine.IsReachable(State.Calibration));
                machine.StartAcquisition(true);

                machine.GoToCalibration();
                Assert.Equal(State.Calibration, machine.CurrentState);
                machine.GoToSetup();
                Assert.Equal(State.Setup, machine.CurrentState);
                Assert.Equal(State.Setup, environment.BusinessStateMachine.CurrentState);
            }
        }
    }
}
