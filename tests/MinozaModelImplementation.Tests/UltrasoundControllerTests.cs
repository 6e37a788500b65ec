using System;
using System.Linq;
using Minoza.Model;
using Minoza.Model.File;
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
        public void AChangedGainAndPulseWidthAreAppliedAnInvalidSetupIsReportedAndTheComparerTellsThemApart()
        {
            using (var environment = new ModelEnvironment())
            {
                var controller = environment.Controller;
                // The group's pulse width runs from 25 to 500 ns and starts at 25 ns; 100 ns is kept.
                var pulseWidth = controller.Devices.Items[0].Groups[0].FormationSettings.UltrasoundFormation.Value.DataFiltering.PulseWidth;
                Assert.Equal(new[] { 25.0, 500, 25 }, new[] { pulseWidth.Minimum, pulseWidth.Maximum, pulseWidth.Value }.Select(ns => Math.Round(ns, 9)));
                pulseWidth.Value = 100;
                Assert.Equal(100, controller.ExtractFullSetup().Business.DeviceSetups[0].ContextGroupSetups[0].PulseWidth, 9);

                var comparer = (SetupComparer)controller.SetupComparer;
                var setup = controller.ExtractFullSetup();
                comparer.SetLastLoadedSetup(setup.Model, setup.Business);
                Assert.False(comparer.HasSetupChange());

                var group = setup.Business.DeviceSetups[0].ContextGroupSetups[0];
                group.Gain += 6;
                Assert.Empty(controller.ValidateSetup(setup, false).Validations);
                var adjustments = controller.ApplySetup(setup);
                Assert.NotNull(adjustments);
                Assert.Equal(group.Gain, controller.ExtractFullSetup().Business.DeviceSetups[0].ContextGroupSetups[0].Gain, 6);

                var invalid = controller.ExtractFullSetup();
                Assert.True(comparer.HasSetupChange());
                invalid.Business.DeviceSetups[0].ContextGroupSetups[0].ContextSetups.Clear();
                Assert.Contains(ValidationType.GroupWithoutContext, controller.ValidateSetup(invalid, false).Validations);

                var folder = new Minoza.Foundation.Storage.StorageLocation(new Minoza.Foundation.Storage.StorageDevice(environment.Folder), "",
                    Minoza.Foundation.Storage.AccessRights.ReadOnly, nameof(Minoza.Foundation.Storage.LocationTypes.File));
                environment.FileAccess.SaveSetup(folder, "Saved" + FileExtensions.FreedomSetupExtension, false);
                var read = controller.ReadSetup(System.IO.Path.Combine(environment.Folder, "Saved" + FileExtensions.FreedomSetupExtension));
                Assert.Contains("Gain", read[2]);
                Assert.Equal(controller.GetCurrentSetup()[2], read[2]);
            }
        }

        [Fact]
        public void TheModelStateMachineGoesThroughAcquisitionAnalysisCalibrationAndSetup()
        {
            using (var environment = new ModelEnvironment())
            {
                var machine = environment.StateMachine;
                Assert.Equal(State.Setup, machine.CurrentState);
                Assert.False(machine.IsReachable(State.Analysis));

                machine.StartAcquisition(true);
                Assert.Equal(State.Acquisition, machine.CurrentState);
                Assert.Equal(State.Acquisition, environment.BusinessStateMachine.CurrentState);

                machine.PauseOrResume();
                Assert.Equal(State.Analysis, machine.CurrentState);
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
