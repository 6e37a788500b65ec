/*
 * Drives the model through transitions between acquisition, setup, calibration, analysis and
 * pause. It pairs each business state machine call with the inspection, tracking, playback and
 * zoom updates that the new state needs. Entering calibration backs up the model state, activates
 * the calibration model, and keeps restorers plus a pipeline configurator and acquisition
 * controller in fields. Leaving calibration deactivates that model, restores the backup and clears
 * those fields, so every exit must follow a matching entry; the Ensure checks throw otherwise. The
 * constructor first brings the model to the default state, then listens to group selection changes
 * to keep the calibration model's time-corrected gain current.
 */
namespace Minoza.Model.StateMachine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net.Extensions;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value.Presentation;
    using global::Minoza.BusinessCore;
    using global::Minoza.BusinessCore.Calibration;
    using global::Minoza.BusinessCore.FiniteStateMachine;
    using global::Minoza.Model.Inspection;
    using global::Minoza.Model.Layout.Configuration;
    using global::Minoza.Model.Playback;
    using global::Minoza.Model.Tool;
    using global::Minoza.Model.Tool.GlobalWrapper;
    using global::Minoza.Model.UltrasoundTechnology;
    using global::Minoza.Model.UltrasoundTechnology.Calibration;
    using global::Minoza.Model.UltrasoundTechnology.Calibration.StateRestorer;
    using global::Minoza.Model.UltrasoundTechnology.Zoom;
    using Diagnostic;
    using IDateTimeProvider = global::Minoza.Model.Tool.IDateTimeProvider;

    internal sealed class StateTransiter : IInternalStateTransiter
    {
        public ICalibrationModel CalibrationModel => _calibrationModel;

        private readonly IBusinessStateMachine _businessStateMachine;
        private readonly global::Minoza.BusinessCore.IDevice _businessDevice;
        private readonly IInternalCalibrationModel _calibrationModel;
        private readonly CalibrationStateBackupAndRestore _modelStateBackuper;
        /// <summary>
        /// Set on calibration entry and cleared on exit; it undoes the group state backed up by
        /// _modelStateBackuper.
        /// </summary>
        private IStateRestorer _returnFromCalibrationRestorer;
        private CalibrationAcquisitionController _calibrationAcquisitionController;
        private readonly IInternalGroups _groups;
        private readonly IInternalUltrasoundController _ultrasoundController;
        private readonly Action _preSetupToAcquisitionAction;
        private readonly Action _preAcquisitionToSetupAction;
        private readonly Action _preAcquisitionToCalibrationAction;
        private readonly Action _postCalibrationToAcquisitionAction;
        private readonly Action _postSetupToAcquisitionAction;
        private readonly IInternalInspection _inspection;
        private readonly IPlaybackCommandManager _playbackCommandManager;
        private readonly IZoomAvailabilityUpdater _zoomAvailabilityUpdater;
        private readonly ApplicationSequencesHelper _applicationSequencesHelper;
        private readonly IDateTimeProvider _dateTimeProvider;
        private BusinessPipelineConfigurator _calibrationBusinessPipelineConfigurator;
        /// <summary>
        /// Encoder mapping and layout captured on calibration entry. Only
        /// TransitionFromCalibrationToAcquisition restores and clears it.
        /// </summary>
        private StateRestorerComposite _calibrationStateTransitionOnlyRestorer;
        private PropertyChangeActionTrigger _groupChangedActionTrigger;

        public StateTransiter(State defaultState, IBusinessStateMachine businessStateMachine,
            IInternalUltrasoundController ultrasoundController, Action preAcquisitionToSetupAction,
            Action preSetupToAcquisitionAction, Action preAcquisitionToCalibrationAction,
            Action postCalibrationToAcquisitionAction, Action postSetupToAcquisitionAction,
            IPlaybackCommandManager playbackCommandManager, IZoomAvailabilityUpdater zoomAvailabilityUpdater,
            ApplicationSequencesHelper applicationSequencesHelper, IDateTimeProvider dataTimeProvider)
        {
            // Only these three dependencies are null-checked; the device and groups are then read
            // from the controller.
            ultrasoundController.ThrowIfNull(nameof(ultrasoundController));
            playbackCommandManager.ThrowIfNull(nameof(playbackCommandManager));
            zoomAvailabilityUpdater.ThrowIfNull(nameof(zoomAvailabilityUpdater));

            _inspection = ultrasoundController.InternalInspection;
            _playbackCommandManager = playbackCommandManager;
            _zoomAvailabilityUpdater = zoomAvailabilityUpdater;
            _calibrationModel = ultrasoundController.InternalCalibrationModel;
            _applicationSequencesHelper = applicationSequencesHelper;
            var device = ultrasoundController.CurrentDevice;
            _businessDevice = device.BusinessDevice;
            _dateTimeProvider = dataTimeProvider;

            _preSetupToAcquisitionAction = preSetupToAcquisitionAction;
            // The caller's action runs before a group/probe assembly synchronizer is created on
            // each device. The action is invoked without a null check, so it must not be null.
            _preAcquisitionToSetupAction = () => PreAcquisitionToSetup(preAcquisitionToSetupAction,
                ultrasoundController.InternalDevices.InternalItems);
            _postCalibrationToAcquisitionAction = postCalibrationToAcquisitionAction;
            _preAcquisitionToCalibrationAction = preAcquisitionToCalibrationAction;
            // Mirrors the setup entry: the synchronizers are disposed on every device before the
            // caller's action runs. This action must not be null either.
            _postSetupToAcquisitionAction = () => PostSetupToAcquisition(postSetupToAcquisitionAction,
                ultrasoundController.InternalDevices.InternalItems);

            _businessStateMachine = businessStateMachine;
            _ultrasoundController = ultrasoundController;
            _groups = device.InternalGroups;
            // The backup covers the first device's groups, while _groups comes from the current
            // device.
            _modelStateBackuper = new CalibrationStateBackupAndRestore(_ultrasoundController.Devices.Items[0].Groups);

            // Runs after every field is assigned, because syncing can call the full transition
            // methods that use them. The group trigger is created only after the sync.
            SyncOnDefaultState(defaultState);

            _groupChangedActionTrigger =
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                    _groups.CurrentSelection, OnGroupSelectionChanged);
        }

        private static void PreAcquisitionToSetup(Action actionToComplete, IEnumerable<IInternalDevice> devices)
        {
            actionToComplete();

            foreach (var device in devices)
            {
                device.CreateGroupProbeAssemblySynchronizer();
            }
        }
    
        private static void PostSetupToAcquisition(Action actionToComplete, IEnumerable<IInternalDevice> devices)
        {
            foreach (var device in devices)
            {
                device.DisposeGroupProbeAssemblySynchronizer();
            }

            actionToComplete();
        }
    
        /// <summary>
        /// The group argument is unused; the gain is looked up from the current selection, and null
        /// for full matrix capture is passed on as is.
        /// </summary>
        private void OnGroupSelectionChanged(IGroup group)
        {
            var timeCorrectedGain = GetTimeCorrectedGain();
            _calibrationModel.UpdateTimeCorrectedGain(timeCorrectedGain);
        }

        public void Dispose()
        {
            _groupChangedActionTrigger?.Dispose();
            _groupChangedActionTrigger = null;
            _calibrationBusinessPipelineConfigurator?.Dispose();
            _calibrationModel?.Dispose();
        }

        /// <summary>
        /// GoToSetup is skipped when the business machine is already in Setup. This lets the
        /// constructor's default-state sync reuse this method without re-entering the state.
        /// </summary>
        public void TransitionFromAcquisitionToSetup()
        {
            using (DiagnosticSingleton.Instance
                       .Scope(
                           $"The model state machine is transiting from {_businessStateMachine.CurrentState} state to setup state." +
                           $"Validate caller member name from this scope to know the predicted transition."))
            {
                _preAcquisitionToSetupAction?.Invoke();
                if (_businessStateMachine.CurrentState != State.Setup)
                {
                    _businessStateMachine.GoToSetup();
                }

                _inspection.ClearTemporaryEncoderData();
                _inspection.UpdateScanPositionSource();
                _zoomAvailabilityUpdater.UpdateAllZoomsAvailability();
            }
        }

        /// <summary>
        /// The post action runs after ResumeAcquisition, so synchronizers are disposed once
        /// acquisition has resumed. The inspection setup is then applied before tracking mode and
        /// zoom availability are refreshed.
        /// </summary>
        public void TransitionFromSetupToAcquisition()
        {
            using (DiagnosticSingleton.Instance
                       .Scope(
                           $"The model state machine is transiting from {_businessStateMachine.CurrentState} state to acquisition state." +
                           $"Validate caller member name from this scope to know the predicted transition."))
            {
                _preSetupToAcquisitionAction?.Invoke();
                _businessStateMachine.ResumeAcquisition();
                _postSetupToAcquisitionAction?.Invoke();
                _inspection.ClearTemporaryEncoderData();
                _inspection.UpdateScanPositionSource();
                _inspection.ApplySetup();
                _ultrasoundController.UpdateTrackingMode();
                _zoomAvailabilityUpdater.UpdateAllZoomsAvailability();
            }
        }

        public void TransitionFromAcquisitionToCalibration()
        {
            using (DiagnosticSingleton.Instance
                       .Scope(
                           $"The model state machine is transiting from {_businessStateMachine.CurrentState} state to calibration state." +
                           $"Validate caller member name from this scope to know the predicted transition."))
            {
                // The calibration backup and activation happen before the business machine
                // switches; the switch is skipped if it is already in Calibration.
                _preAcquisitionToCalibrationAction?.Invoke();
                SetToCalibrationState();

                if (_businessStateMachine.CurrentState != State.Calibration)
                {
                    _businessStateMachine.GoToCalibration();
                }

                _inspection.ClearTemporaryEncoderData();
                _inspection.UpdateScanPositionSource();
                _zoomAvailabilityUpdater.UpdateAllZoomsAvailability();
            }
        }

        public void TransitionFromCalibrationToAcquisition()
        {
            using (DiagnosticSingleton.Instance
                       .Scope(
                           $"The model state machine is transiting from {_businessStateMachine.CurrentState} state to acquisition state." +
                           $"Validate caller member name from this scope to know the predicted transition."))
            {
                // The backup is restored and the calibration model deactivated before acquisition
                // resumes. Encoder mapping and layout are restored only after inspection is back
                // in acquisition state, and that restorer is then dropped.
                ReturnFromCalibrationState();
                _businessStateMachine.ResumeAcquisition();
                _inspection.SetToAcquisitionState();
                _calibrationStateTransitionOnlyRestorer.Restore();
                _calibrationStateTransitionOnlyRestorer = null;
                _postCalibrationToAcquisitionAction?.Invoke();
                _zoomAvailabilityUpdater.UpdateAllZoomsAvailability();
            }
        }

        /// <summary>
        /// Enters analysis in paused form, then records the current time as the display settings'
        /// save time.
        /// </summary>
        public void TransitionFromAcquisitionToPause()
        {
            TransitToAnalysis(true);
            _ultrasoundController.DisplaySettings.SaveDateTime = _dateTimeProvider.DateTime;
        }

        public void TransitionFromPauseToAnalysis()
        {
            // Only clears the pipeline pause flag, because the state change to analysis already
            // happened when the pause began.
            _businessStateMachine.BusinessCore.DataPipeline.IsPaused = false;
        }

        public void TransitionFromAcquisitionToAnalysis()
        {
            TransitToAnalysis(false);
        }

        public void TransitionFromAnalysisToAcquisition()
        {
            using (DiagnosticSingleton.Instance
                       .Scope(
                           $"The model state machine is transiting from {_businessStateMachine.CurrentState} state to acquisition state." +
                           $"Validate caller member name from this scope to know the predicted transition."))
            {
                // A new file stream is opened before acquisition resumes. Starting inspection is
                // left to PostTransitionFromAnalysisToAcquisition.
                _ultrasoundController.InternalFileController.CreateNewStream(true);
                _businessStateMachine.ResumeAcquisition();
                _ultrasoundController.UpdateTrackingMode();
                _inspection.SetToAcquisitionState();
                _zoomAvailabilityUpdater.UpdateAllZoomsAvailability();
            }
        }

        public void PostTransitionFromAnalysisToAcquisition()
        {
            _inspection.Start();
        }

        public void TransitionFromPauseToAcquisition()
        {
            using (DiagnosticSingleton.Instance
                       .Scope(
                           $"The model state machine is transiting from {_businessStateMachine.CurrentState} state to acquisition state." +
                           $"Validate caller member name from this scope to know the predicted transition."))
            {
                // Read before ResumeAcquisition, so it reflects configuration changes made while
                // paused.
                var softReconfigChangedDuringPause = _businessStateMachine.BusinessCore.DataPipeline.GetSoftProcessConfigurationWasChanged();
                _businessStateMachine.ResumeAcquisition();
                _ultrasoundController.UpdateTrackingMode();
                _inspection.SetToAcquisitionState();
                _zoomAvailabilityUpdater.UpdateAllZoomsAvailability();
                // A changed configuration restarts inspection and only then moves the encoder
                // positions. Otherwise the positions move before inspection resumes. Both paths
                // skip the position move for time-encoded scans.
                if (softReconfigChangedDuringPause)
                {
                    _inspection.Start();
                    if (!_inspection.IsScanEncoderTime())
                    {
                        _inspection.SetEncoderPositionsToLastKnownAcquisition();
                    }
                }
                else
                {
                    if (!_inspection.IsScanEncoderTime())
                    {
                        _inspection.SetEncoderPositionsToLastKnownAcquisition();

                    }
                    _inspection.Resume();
                }
            }
        }

        /// <summary>
        /// Unlike entry from acquisition, no pre-transition action runs and the encoder data, scan
        /// source and zooms are left alone.
        /// </summary>
        public void TransitionFromSetupToCalibration()
        {
            using (DiagnosticSingleton.Instance
                       .Scope(
                           $"The model state machine is transiting from {_businessStateMachine.CurrentState} state to calibration state." +
                           $"Validate caller member name from this scope to know the predicted transition."))
            {
                SetToCalibrationState();
                if (_businessStateMachine.CurrentState != State.Calibration)
                {
                    _businessStateMachine.GoToCalibration();
                }
            }
        }

        public void TransitionFromCalibrationToSetup()
        {
            using (DiagnosticSingleton.Instance
                       .Scope(
                           $"The model state machine is transiting from {_businessStateMachine.CurrentState} state to setup state." +
                           $"Validate caller member name from this scope to know the predicted transition."))
            {
                // Only the group backup is restored here; the encoder/layout restorer from
                // calibration entry is not applied on this path.
                ReturnFromCalibrationState();

                if (_businessStateMachine.CurrentState != State.Setup)
                {
                    _businessStateMachine.GoToSetup();
                }


            }
        }

        /// <summary>
        /// isPaused is passed straight to GoToAnalysis; the pause path uses true and the direct
        /// analysis path uses false.
        /// </summary>
        private void TransitToAnalysis(bool isPaused)
        {
            using (DiagnosticSingleton.Instance
                       .Scope(
                           $"The model state machine is transiting from {_businessStateMachine.CurrentState} state to analysis state." +
                           $"Validate caller member name from this scope to know the predicted transition."))
            {
                _businessStateMachine.GoToAnalysis(isPaused);
                // Cursor change events stay off while tracking mode and inspection switch to
                // analysis, and are turned back on before any cursor move below.
                _playbackCommandManager.DisableCursorChangesEvent();
                _ultrasoundController.UpdateTrackingMode();
                _inspection.SetToAnalysisState();
                _playbackCommandManager.EnableCursorChangesEvent();
                _zoomAvailabilityUpdater.UpdateAllZoomsAvailability();
                // The flag is set before the initial playback that depends on the
                // acquisition-to-analysis transition.
                _applicationSequencesHelper.FirstTransitionFromAcquisition = true;
                _playbackCommandManager.PlayAllWithTransitionAcquisitionToAnalysis();
                // The cursors move to the current group position. For time-based scans the scan
                // cursor then moves to the last cycle, which is replayed; it is read through the
                // analysis pipeline's data source, which the entering rule leaves unbuilt until
                // the pipeline is activated.
                _playbackCommandManager.MoveDataCursorToCurrentGroupPosition();
                // Time-encoded scans activate the pipeline before replaying the last cycle; other
                // scans play at the beam scan offset when one exists.
                if (_inspection.IsScanEncoderTime())
                {
                    _businessStateMachine.BusinessCore.DataPipeline.Activate();
                    _playbackCommandManager.PlayLastCycle();
                }
                else
                {
                    _playbackCommandManager.PlayAtIfHasBeamScanOffset();
                }
            }
        }

        /// <summary>
        /// Throws if the calibration model is already active. Otherwise the backup, the restorers
        /// and the activation all run while the data pipeline is paused, and the scope releases the
        /// pause afterwards.
        /// </summary>
        private void SetToCalibrationState()
        {
            EnsureNotCalibrating();

            using (_businessStateMachine.BusinessCore.DataPipeline.GetScopePauseUnpause())
            {
                _returnFromCalibrationRestorer = _modelStateBackuper.Backup();
                _calibrationStateTransitionOnlyRestorer = new StateRestorerComposite()
                {
                    RestoreEncoders(),
                    RestoreLayout()
                };

                ActivateCalibrationModel();
            }
        }

        /// <summary>
        /// Acquisition and Analysis only switch the business machine when it is elsewhere, and
        /// inspection starts only when acquisition had to be resumed. Calibration and Setup reuse
        /// the full transitions from acquisition. Any other value throws.
        /// </summary>
        private void SyncOnDefaultState(State defaultState)
        {
            switch (defaultState)
            {
                case State.Acquisition:
                    if (_businessStateMachine.CurrentState != State.Acquisition)
                    {
                        _businessStateMachine.ResumeAcquisition();
                        _inspection.Start();
                    }

                    _inspection.ClearTemporaryEncoderData();
                    break;
                case State.Analysis:
                    if (_businessStateMachine.CurrentState != State.Analysis)
                    {
                        _businessStateMachine.GoToAnalysis(false);
                    }

                    _inspection.ClearTemporaryEncoderData();
                    break;
                case State.Calibration:
                    TransitionFromAcquisitionToCalibration();
                    break;
                case State.Setup:
                    TransitionFromAcquisitionToSetup();
                    break;
                default:
                    throw new InvalidOperationException($"The default state provided: {defaultState} is unknown.");
            }
        }

        /// <summary>
        /// The restorer is given the current axis-to-encoder mapping from the business encoding.
        /// </summary>
        private IStateRestorer RestoreEncoders()
        {
            return
                new InspectionEncodersIdentifierRestorer(_businessStateMachine.BusinessCore.Encoding
                    .AxisToEncoderMapping);
        }

        /// <summary>
        /// The restorer is given the current layout id from the display settings.
        /// </summary>
        private IStateRestorer RestoreLayout()
        {
            return new LayoutSelectionRestorer(_ultrasoundController.DisplaySettings.LayoutId);
        }

        private void EnsureNotCalibrating()
        {
            if (!_calibrationModel.IsActivated)
            {
                return;
            }

            throw new InvalidOperationException("Already in calibration state.");
        }

        /// <summary>
        /// A new acquisition controller and pipeline configurator are created on each entry and
        /// kept in fields, so DeactivateCalibrationModel can dispose them. The model also gets its
        /// own backuper over the current device's groups.
        /// </summary>
        private void ActivateCalibrationModel()
        {
            _calibrationAcquisitionController = new CalibrationAcquisitionController();
            _calibrationBusinessPipelineConfigurator = new BusinessPipelineConfigurator(_businessStateMachine.BusinessCore, _ultrasoundController.EncoderPresets, false);

            var calibrationStateBackuper = new CalibrationStateBackupAndRestore(_groups);
            var timeCorrectedGain = GetTimeCorrectedGain();

            ICalibrationService calibrationService = _businessDevice.CalibrationService;

            _calibrationModel.Activate(_calibrationAcquisitionController, _calibrationBusinessPipelineConfigurator, calibrationService, timeCorrectedGain, calibrationStateBackuper);
        }

        /// <summary>
        /// The technology comes from the selected group, but the gain is always read from the first
        /// business device. Full matrix capture has no gain and yields null; any other technology
        /// throws NotSupportedException.
        /// </summary>
        private ITimeCorrectedGain GetTimeCorrectedGain()
        {
            var connectorTechnology = _groups.CurrentSelection.Value.ConnectorTechnology;
            var device = _businessStateMachine.BusinessCore.Devices.Items[0];

            switch (connectorTechnology)
            {
                case Technology.PhasedArrayUltrasound:
                    return device.PhasedArrayTechnology.TimeCorrectedGain;
                case Technology.ConventionalUltrasound:
                    return device.ConventionalTechnology.TimeCorrectedGain;
                case Technology.FullMatrixCaptureUltrasound:
                    return null;
                default:
                    throw new NotSupportedException("Invalid group technology");
            }
        }

        /// <summary>
        /// Throws unless the calibration model is active. Deactivation comes before the restore,
        /// all under a paused pipeline. The restorer is then cleared, so the next exit needs a new
        /// entry.
        /// </summary>
        private void ReturnFromCalibrationState()
        {
            EnsureCalibrating();

            using (_businessStateMachine.BusinessCore.DataPipeline.GetScopePauseUnpause())
            {
                DeactivateCalibrationModel();
                _returnFromCalibrationRestorer.Restore();
                _returnFromCalibrationRestorer = null;
            }
        }

        private void EnsureCalibrating()
        {
            if (_calibrationModel.IsActivated)
            {
                return;
            }

            throw new InvalidOperationException("The current state is not calibration.");
        }

        /// <summary>
        /// The model is deactivated before the configurator and controller it was given are
        /// disposed. Both fields are nulled so the next entry builds fresh ones.
        /// </summary>
        private void DeactivateCalibrationModel()
        {
            _calibrationModel.Deactivate();
            _calibrationBusinessPipelineConfigurator.Dispose();
            _calibrationBusinessPipelineConfigurator = null;
            _calibrationAcquisitionController.Dispose();
            _calibrationAcquisitionController = null;
        }
    }
}
