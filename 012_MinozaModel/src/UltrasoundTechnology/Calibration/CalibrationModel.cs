/*
 * Runs calibration sessions for the inspection groups and restores the earlier setup when each
 * session ends. Activate receives the acquisition controller, pipeline configurator, calibration
 * service, time corrected gain and state backuper. It also chooses the calibratable groups and
 * works out which calibration types the selected group offers; a trigger recomputes these types
 * when the selection changes. Each Start method first checks that the model is activated, that no
 * calibration is running and that the type is offered. Inside a pipeline configuration scope it
 * backs up or records state, sets IsCalibrating, builds the calibration object and registers it as
 * the last started leavable. When that object raises Leaved, OnCalibrationLeaved restores the
 * recorded state, clears IsCalibrating and releases the readings and layout. Deactivate leaves any
 * running session and drops the collaborators that Activate supplied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.WedgeProfiler;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.Alarm;
using Minoza.Model.Data;
using Minoza.Model.Diagnostic;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Inspection.Encoder.Calibration;
using Minoza.Model.Inspection.Encoder.Preset;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Builders;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Playback;
using Minoza.Model.Position;
using Minoza.Model.Reading;
using Minoza.Model.Setup.Layout;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Calibration.DGS;
using Minoza.Model.UltrasoundTechnology.Calibration.StateRestorer;
using Minoza.Model.UltrasoundTechnology.Calibration.Tofd;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.UltrasoundTechnology.Zoom;
using Technology = Minoza.Model.UltrasoundTechnology.Technology;
using IDacCalibration = Minoza.Model.UltrasoundTechnology.Sizing.IDacCalibration;
using IManualDacCalibration = Minoza.Model.UltrasoundTechnology.Sizing.IManualDacCalibration;
using ITcgCalibration = Minoza.Model.UltrasoundTechnology.Sizing.ITcgCalibration;
using ITfmTcgCalibration = Minoza.Model.UltrasoundTechnology.Sizing.ITfmTcgCalibration;
using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;
using InspectionTechnique = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Provide calibration features, that is initial settings for calculations during inspections.
    /// </summary>
    internal partial class CalibrationModel : IInternalCalibrationModel
    {
        /// <summary>
        /// The group collection. Activate seeds the calibration group choice from its
        /// CurrentSelection, and OnGroupSelectionChanged writes the chosen group back to it.
        /// </summary>
        private readonly IInternalGroups _groups;
        private readonly IReadingSource _readingSource;
        private readonly IDisplaySettings _displaySettings;
        private readonly IInternalAlarmSelection _alarmSelection;
        private readonly IPalettes _palettes;
        private readonly EmptyCyclePublisher _emptyCyclePublisher;
        private readonly IEncoding _encoding;
        private readonly IMergedAxisUpdater _mergedAxisUpdater;
        private readonly ICursorPositions _cursorPositions;
        private readonly IInternalPositionCollection _positionCollection;
        private readonly IBusinessCore _businessCore;
        private readonly ISetupApplier _setupApplier;

        private readonly IPlaybackCommandManager _playbackCommandManager;
        /// <summary>
        /// Read-only observable built in the constructor. Each Start method sets it to true through
        /// SetValue, and only OnCalibrationLeaved sets it back to false. EnsureNotCalibrating reads
        /// it, so a second Start throws until the running calibration is left.
        /// </summary>
        private readonly ObservableValue<bool> _isCalibrating;
        /// <summary>
        /// Rebuilt by UpdateAvailableCalibrationTypes on activation and on each group change, and
        /// cleared by Deactivate. EnsureCalibrationIsAvailable checks membership here before most
        /// Start methods go on.
        /// </summary>
        private readonly LocalObservableList<CalibrationType> _availableCalibrationTypes;

        /// <summary>
        /// Replaced with the selected group's sizing type values on activation and on group change.
        /// The sizing Start methods check it for TimeCorrectedGain, DistanceGainSizing or
        /// DistanceAttenuationCorrection after the CalibrationType.Sizing check.
        /// </summary>
        private readonly LocalObservableList<SizingType> _availableSizingCalibrationTypes;

        /// <summary>
        /// Its available items are the external list _groupsAvailableForCalibration, so swapping
        /// that list changes the offered groups without rebuilding this value or the property built
        /// on it.
        /// </summary>
        private readonly ChoiceValue<IGroup> _swapableGroupSelectionValue;

        /// <summary>
        /// Exposed as GroupSelection, and the source of the group used by almost every helper here.
        /// Dispose disposes it and sets it to null.
        /// </summary>
        private ChoiceProperty<IGroup>? _groupSelection;


        /// <summary>
        /// These five collaborators are set only by Activate and reset by Deactivate, with the
        /// null-forgiving operator for all but the service. Any member that uses them depends on
        /// the model being activated.
        /// </summary>
        private ICalibrationAcquisitionController _calibrationAcquisitionController;
        private IBusinessPipelineConfigurator _calibrationBusinessPipelineConfigurator;
        private ICalibrationService? _calibrationService;
        private ITimeCorrectedGain _timeCorrectedGain;
        private IStateBackuper _stateBackuper;
        private PropertyChangeActionTrigger? _groupChangedActionTrigger;
        /// <summary>
        /// Holds the restorers for the running calibration. OnCalibrationLeaved calls Restore on it
        /// and then sets it to null. Each Start method that builds a composite replaces the
        /// previous one.
        /// </summary>
        private StateRestorerComposite? _stateRestorer;
        /// <summary>
        /// The running calibration. Deactivate calls Leave on it. OnCalibrationLeaved unsubscribes
        /// from its Leaved event and then clears it.
        /// </summary>
        private ILeavable? _lastStartedLeavable;
        private ReadingDescriptorFactory? _readingDescriptorFactory;
        /// <summary>
        /// Both flags are computed at activation and passed to the TCG and DGS calibrations and to
        /// the DAC layout. They are not recomputed when the group selection changes later.
        /// </summary>
        private bool _isPositionGateSynchroOnGateI;
        private bool _isAScanSynchroOnGateI;
        /// <summary>
        /// Created only by the DAC and TFM TCG readings setup. The Readings property exposes its
        /// selected active readings, which is null while it is unset. OnCalibrationLeaved empties
        /// its reading types and disposes it.
        /// </summary>
        private ICalibrationReadingConfigurator? _readingsConfigurator;
        /// <summary>
        /// Rebuilt by InitializeReadingConfiguratorFactory at each start that needs readings, and
        /// dropped when the calibration is left.
        /// </summary>
        private ReadingConfiguratorFactory? _readingConfiguratorFactory;
        /// <summary>
        /// Backing list for the group choice. It starts empty, is filled by Activate with the
        /// calibratable groups and is cleared by Deactivate.
        /// </summary>
        private readonly LocalObservableList<IGroup> _groupsAvailableForCalibration;
        /// <summary>
        /// The layout built for the wedge profiler, DAC and TFM TCG sessions. It is disposed and
        /// cleared when the calibration is left.
        /// </summary>
        private IInternalLayout? _layout;



        /// <inheritdoc />
        public IChoiceProperty<IGroup> GroupSelection => _groupSelection;

        /// <inheritdoc />
        public IValueProperty<bool> IsCalibrating { get; }

        /// <inheritdoc />
        public bool IsCalibrationAvailable => StateMachine is not null && StateMachine.IsReachable(State.Calibration);

        /// <inheritdoc />
        public IObservableReadOnlyList<CalibrationType> AvailableCalibrations => _availableCalibrationTypes;

        /// <inheritdoc />
        public IObservableReadOnlyList<SizingType> AvailableSizingCalibrations =>
            _availableSizingCalibrationTypes;

        /// <inheritdoc />
        public ILayout? Layout => _layout;
        /// <inheritdoc />
        public IObservableReadOnlyList<IReading>? Readings => _readingsConfigurator?.SelectedActiveReadings;

        /// <inheritdoc />
        public IVelocityCalibration? VelocityCalibration { get; set; }

        /// <inheritdoc />
        public ICombinableCalibration? CombinableCalibration { get; set; }

        /// <inheritdoc />
        public bool IsActivated { get; private set; }

        /// <inheritdoc />
        public IEncoderPresets EncoderPresets { get; }

        /// <summary>
        /// Copied into each new ReadingConfiguratorFactory. Changing it therefore affects only the
        /// factories built after the change.
        /// </summary>
        public bool IsExecutingTests { get; set; }

        /// <inheritdoc />
        public IInternalStateMachine? StateMachine { get; set; }

        /// <summary>
        /// Construct a <see cref="CalibrationModel"/>
        /// </summary>
        public CalibrationModel(
            IInternalGroups groups, IReadingSource readingSource, IDisplaySettings displaySettings,
            IInternalAlarmSelection alarmSelection, IPalettes palettes,
            EmptyCyclePublisher emptyCyclePublisher, IEncoding encoding, IMergedAxisUpdater mergedAxisUpdater, ICursorPositions cursorPositions,
            IInternalPositionCollection positionCollection, IBusinessCore businessCore, IEncoderPresets encoderPresets,
            IPlaybackCommandManager playbackCommandManager, IInternalInspection inspection, IInternalSpecimen specimen,
            IZoomCommand zoomCommand,
            ISetupApplier setupApplier)
        {
            // The first eight dependencies are checked with ThrowIfNull and four more with a
            // null-coalescing throw. The remaining ones are stored as given.
            groups.ThrowIfNull(nameof(groups));

            readingSource.ThrowIfNull(nameof(readingSource));
            displaySettings.ThrowIfNull(nameof(displaySettings));
            alarmSelection.ThrowIfNull(nameof(alarmSelection));
            palettes.ThrowIfNull(nameof(palettes));
            emptyCyclePublisher.ThrowIfNull(nameof(emptyCyclePublisher));
            encoding.ThrowIfNull(nameof(encoding));
            mergedAxisUpdater.ThrowIfNull(nameof(mergedAxisUpdater));


            _groups = groups;
            _readingSource = readingSource;
            _displaySettings = displaySettings;
            _alarmSelection = alarmSelection;
            _palettes = palettes;
            _emptyCyclePublisher = emptyCyclePublisher;
            _playbackCommandManager = playbackCommandManager;
            _encoding = encoding;
            _mergedAxisUpdater = mergedAxisUpdater;
            _cursorPositions = cursorPositions ?? throw new ArgumentNullException(nameof(cursorPositions));
            _positionCollection = positionCollection ?? throw new ArgumentNullException(nameof(positionCollection));
            _businessCore = businessCore ?? throw new ArgumentNullException(nameof(businessCore));
            _inspection = inspection;
            _specimen = specimen;
            _zoomCommand = zoomCommand;
            _setupApplier = setupApplier ?? throw new ArgumentNullException(nameof(setupApplier));

            EncoderPresets = encoderPresets;


            // The builder comes from a shared pool, so Reset is called before it is configured,
            // and the property builder below is treated the same way.
            var propertyObservableValueBuilder = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging);
            propertyObservableValueBuilder.Reset();
            // SetReadOnly(true) keeps users of IsCalibrating from writing the value. This class
            // changes it itself through SetValue on _isCalibrating.
            var value = propertyObservableValueBuilder
                .SetReadOnly(true)
                .SetValue(false)
                .BuildResult("IsCalibratingValue");

            ValuePropertyBuilder<bool> propertyBuilder = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging);
            propertyBuilder.Reset();

            _isCalibrating = value;
            IsCalibrating = propertyBuilder
                .SetSourceValue(_isCalibrating)
                .BuildResult("IsCalibratingProperty");

            // Created empty and filled by Swap in Activate. Because the choice value below takes
            // this list as its external items, the offered groups follow every swap.
            _groupsAvailableForCalibration =
                new LocalObservableList<IGroup>(null);

            _swapableGroupSelectionValue = ValueBuilderPool.Instance
                .GetChoiceValueBuilderInstance<IGroup>()
                .SetAvailableItemsExternal(_groupsAvailableForCalibration)
                .BuildResult("Default empty group selector");

            _groupSelection = PropertyBuilderPool.Instance
                .GetChoicePropertyBuilderInstance<IGroup>()
                .SetSourceValue(_swapableGroupSelectionValue)
                .BuildResult();

            // Both type lists stay empty until Activate fills them for the chosen group.
            _availableCalibrationTypes = new LocalObservableList<CalibrationType>(null);

            _availableSizingCalibrationTypes = new LocalObservableList<SizingType>(null);

        }

        /// <inheritdoc />
        public void Activate(
            ICalibrationAcquisitionController calibrationAcquisitionController,
            IBusinessPipelineConfigurator calibrationBusinessPipelineConfigurator,
            ICalibrationService calibrationService,
            ITimeCorrectedGain timeCorrectedGain,
            IStateBackuper stateBackuper)
        {
            // timeCorrectedGain is stored as given. It can also be replaced later through
            // UpdateTimeCorrectedGain.
            calibrationAcquisitionController.ThrowIfNull(nameof(calibrationAcquisitionController));
            calibrationBusinessPipelineConfigurator.ThrowIfNull(nameof(calibrationBusinessPipelineConfigurator));
            calibrationService.ThrowIfNull(nameof(calibrationService));
            stateBackuper.ThrowIfNull(nameof(stateBackuper));

            // A second Activate without Deactivate throws here, before any field is overwritten.
            EnsureDeactivated();

            _calibrationAcquisitionController = calibrationAcquisitionController;
            _calibrationBusinessPipelineConfigurator = calibrationBusinessPipelineConfigurator;
            _calibrationService = calibrationService;
            _timeCorrectedGain = timeCorrectedGain;
            _stateBackuper = stateBackuper;

            // The factory reads the current group selection and resolves gate synchronization
            // through GetGateSynchronization. Its thickness callback is GetThicknessSource, which
            // throws NotSupportedException if it is ever invoked.
            _readingDescriptorFactory = new ReadingDescriptorFactory(
                _groups.CurrentSelection,
                GetThicknessSource,
                GetGateSynchronization);

            // Only groups that pass IsGroupCalibratable are handed to the service, in collection
            // order, through their business groups.
            var availableGroups = GetCalibratableGroups();
            var calibratableService = availableGroups.Select(modelGroup => modelGroup.BusinessGroup).ToList();
            _calibrationService.Begin(calibratableService);

            // The current selection is kept when it is calibratable; otherwise the first
            // calibratable group is used, or null when there is none. For example, with a TFM PCI
            // group selected and a conventional group second, the conventional group is chosen.
            var selectedGroup = _groups.CurrentSelection.Value;
            var firstGroup = availableGroups.Contains(selectedGroup) ?
                selectedGroup : availableGroups.FirstOrDefault();
            // The list is swapped before Value is assigned, so the chosen group is already among
            // the available values.
            _groupsAvailableForCalibration.Swap(availableGroups);
            // The value is assigned when a group was found, or cleared to null when the choice
            // offers no values at all.
            if (firstGroup is not null || firstGroup is null && _groupSelection.AvailableValues.Count == 0)
            {
                _groupSelection.Value = firstGroup;
            }

            // The types are computed directly here because the trigger that calls
            // OnGroupSelectionChanged is created only afterwards.
            UpdateAvailableCalibrationTypes(firstGroup);
            UpdateAvailableSizingCalibrationTypes(firstGroup);
            // The trigger is created after the initial assignment, so later selection changes
            // update the type lists and push the group back to the group collection.
            _groupChangedActionTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                _groupSelection, OnGroupSelectionChanged);

            // IsActivated becomes true before the synchronization flags are read. The Start
            // methods rely on it through EnsureActivated.
            IsActivated = true;

            var group = GetCurrentGroup();
            _isPositionGateSynchroOnGateI = group?.IsAtLeastOneGateSynchronizedOnICrossing() ?? false;
            _isAScanSynchroOnGateI = firstGroup?.AScanSynchronization is not null &&
                                     firstGroup.AScanSynchronization.Value == AScanSynchronizationType.GateICrossing;
        }


        /// <inheritdoc />
        public void Deactivate()
        {
            // Leave is called while the activation collaborators are still assigned, so the
            // handler subscribed to Leaved can still open a pipeline scope and restore state.
            EnsureActivated();

            _lastStartedLeavable?.Leave();
            _lastStartedLeavable = null;

            // The trigger is disposed first, so the clearing below no longer reaches
            // OnGroupSelectionChanged or the group collection's selection.
            DisposeGroupChangedActionTrigger();

            _groupsAvailableForCalibration?.Clear();
            _availableCalibrationTypes?.Clear();
            _availableSizingCalibrationTypes?.Clear();
            // The reading descriptor factory captured the group selection at activation, so it is
            // dropped here and rebuilt by the next Activate.
            _readingDescriptorFactory = null;

            _calibrationAcquisitionController = null!;
            _calibrationBusinessPipelineConfigurator = null!;
            _calibrationService = null;
            _timeCorrectedGain = null!;
            _stateBackuper = null!;

            // From this point EnsureActivated throws for every Start method and for
            // GetDataPipelineScopeStopStarter.
            IsActivated = false;
        }

        /// <inheritdoc />
        public void UpdateTimeCorrectedGain(ITimeCorrectedGain timeCorrectedGain)
        {
            // The gain is replaced without an activation check. Only TCG calibrations started
            // after this call receive the new instance.
            _timeCorrectedGain = timeCorrectedGain;
        }

        /// <inheritdoc />
        public ISensitivityCalibration StartSensitivity()
        {
            // Every activated Start method uses this guard order: activation, no running
            // calibration, then the type offered for the selected group.
            EnsureActivated();
            EnsureNotCalibrating();
            EnsureCalibrationIsAvailable(CalibrationType.Sensitivity);

            // All setup runs inside the pipeline configuration scope. Disposing it at the end of
            // the using block still happens on return or on an exception.
            using (GetDataPipelineScopeStopStarter())
            {
                // Time encoders are forced before any state is backed up or changed.
                ForceTimeEncoder();

                // The thickness source choice is captured here, before the state changes below.
                var thicknessSourceRestorer = new ThicknessSourceRestorer(
                    _groups.GetCurrentGroup().ThicknessSourceChoiceValue);
                // The collection initializer runs in order, so the backup is taken before gate A
                // is enabled and its synchronization adjusted. Restore later applies the recorded
                // values.
                _stateRestorer = new StateRestorerComposite
                {
                    _stateBackuper.Backup(),
                    ToggleGateAndGetRestorer(GateID.A),
                    thicknessSourceRestorer,
                };


                // The flag is set before the pipeline configuration is cleared. From this point
                // EnsureNotCalibrating rejects any other Start.
                _isCalibrating.SetValue(true);
                _calibrationBusinessPipelineConfigurator.ClearConfiguration();

                // The factory is rebuilt for the currently selected group, using the reading
                // descriptor factory from activation.
                InitializeReadingConfiguratorFactory();

                // Only the sensitivity and automatic TCG starts force gate A to the highest peak.
                // In both, this happens after the restorers have been built.
                ForcePeakTypeToHighest(new[] { GateID.A });

                var calibration = new SensitivityCalibration(
                    _groupSelection, _calibrationAcquisitionController, _calibrationBusinessPipelineConfigurator,
                    _readingConfiguratorFactory, _calibrationService, _displaySettings, _readingDescriptorFactory,
                    _palettes, _emptyCyclePublisher, _mergedAxisUpdater, _specimen);

                // Registering the calibration subscribes OnCalibrationLeaved, which restores the
                // composite built above when the calibration is left.
                SetLeavableCalibration(calibration);

                return calibration;
            }
        }

        /// <inheritdoc />
        public IWedgeDelayCalibration StartWedgeDelay()
        {
            // Wedge delay follows the sensitivity sequence. It also adds a gain restorer and shows
            // the calibration's layout, and it does not change the peak type.
            EnsureActivated();
            EnsureNotCalibrating();
            EnsureCalibrationIsAvailable(CalibrationType.WedgeDelay);

            using (GetDataPipelineScopeStopStarter())
            {
                ForceTimeEncoder();

                var thicknessSourceRestorer = new ThicknessSourceRestorer(
                    _groups.GetCurrentGroup().ThicknessSourceChoiceValue);
                _stateRestorer = new StateRestorerComposite
                {
                    _stateBackuper.Backup(),
                    ToggleGateAndGetRestorer(GateID.A),
                    new GainRestorer(_groups.GetCurrentGroup()),
                    thicknessSourceRestorer,
                };

                _isCalibrating.SetValue(true);
                _calibrationBusinessPipelineConfigurator.ClearConfiguration();

                InitializeReadingConfiguratorFactory();

                var calibration = new WedgeDelayCalibration(_groupSelection, _calibrationAcquisitionController,
                    _calibrationBusinessPipelineConfigurator, _readingConfiguratorFactory,
                    _calibrationService, _displaySettings, _readingDescriptorFactory,
                    _palettes, _emptyCyclePublisher, _mergedAxisUpdater, _specimen);
                // The layout is shown before the calibration is registered as leavable.
                ShowLayoutToDisplay(calibration.LayoutDisplayed);

                SetLeavableCalibration(calibration);

                return calibration;
            }
        }

        /// <inheritdoc />
        public IVelocityCalibration StartVelocity()
        {
            // Velocity passes only the activation and single-calibration guards before its setup.
            EnsureActivated();
            EnsureNotCalibrating();

            using (GetDataPipelineScopeStopStarter())
            {
                ForceTimeEncoder();

                var thicknessSourceRestorer = new ThicknessSourceRestorer(
                    _groups.GetCurrentGroup().ThicknessSourceChoiceValue);
                // Unlike the other starts, gates A and B are forced to pulse synchronization
                // whatever the A-scan synchronization is. Gain is also restored afterwards.
                _stateRestorer = new StateRestorerComposite
                {
                    _stateBackuper.Backup(),
                    ToggleGateAndGetRestorerForVelocity(GateID.A, GateID.B),
                    new GainRestorer(_groups.GetCurrentGroup()),
                    thicknessSourceRestorer,
                };

                _isCalibrating.SetValue(true);
                _calibrationBusinessPipelineConfigurator.ClearConfiguration();

                InitializeReadingConfiguratorFactory();

                var calibration = new VelocityCalibration(_groupSelection, _calibrationAcquisitionController,
                    _calibrationBusinessPipelineConfigurator, _readingConfiguratorFactory,
                    _calibrationService, _displaySettings, _readingDescriptorFactory,
                    _palettes, _emptyCyclePublisher, _mergedAxisUpdater, _specimen);
                ShowLayoutToDisplay(calibration.LayoutDisplayed);

                SetLeavableCalibration(calibration);
                // The instance stays in VelocityCalibration after the calibration is left, because
                // OnCalibrationLeaved does not clear it.
                VelocityCalibration = calibration;

                return calibration;
            }
        }


        /// <inheritdoc />
        public ICombinableCalibration StartCombinable()
        {
            // Combinable enables gates A and B with the usual synchronization adjustment. It adds
            // no gain restorer.
            EnsureActivated();
            EnsureNotCalibrating();

            using (GetDataPipelineScopeStopStarter())
            {
                ForceTimeEncoder();

                var thicknessSourceRestorer =
                    new ThicknessSourceRestorer(_groups.GetCurrentGroup().ThicknessSourceChoiceValue);
                _stateRestorer = new StateRestorerComposite
                {
                    _stateBackuper.Backup(),
                    ToggleGateAndGetRestorer(GateID.A, GateID.B),
                    thicknessSourceRestorer,
                };

                _isCalibrating.SetValue(true);
                _calibrationBusinessPipelineConfigurator.ClearConfiguration();

                InitializeReadingConfiguratorFactory();

                var calibration = new CombinableCalibration(_groupSelection, _calibrationAcquisitionController,
                    _calibrationBusinessPipelineConfigurator, _readingConfiguratorFactory,
                    _calibrationService, _displaySettings, _readingDescriptorFactory,
                    _palettes, _emptyCyclePublisher, _mergedAxisUpdater, _specimen);
                ShowLayoutToDisplay(calibration.LayoutDisplayed);

                SetLeavableCalibration(calibration);
                // As with velocity, the property keeps the instance after the calibration is left.
                CombinableCalibration = calibration;

                return calibration;
            }
        }

        /// <inheritdoc />
        public ITcgCalibration StartTimeCorrectedGainManualCalibration()
        {
            // The sizing starts check two levels: CalibrationType.Sizing must be offered, then the
            // specific sizing type must be among the group's sizing types.
            EnsureActivated();
            EnsureNotCalibrating();
            EnsureCalibrationIsAvailable(CalibrationType.Sizing);

            if (!_availableSizingCalibrationTypes.Contains(SizingType.TimeCorrectedGain))
            {
                throw new InvalidOperationException(
                    "Time Corrected Gain calibration is not available with selected group.");
            }

            using (GetDataPipelineScopeStopStarter())
            {
                ForceTimeEncoder();

                // Backs up state, enables gate A, sets the correction type to half path and builds
                // a fresh reading factory.
                InitializeSizingCalibration();

                // This differs from StartTimeCorrectedGainCalibration in the first of the two
                // boolean arguments, which is true here, and in leaving gate A's peak type
                // unchanged.
                var tcgCalibration = new TcgCalibration(_groupSelection, _calibrationAcquisitionController,
                    _calibrationBusinessPipelineConfigurator, _readingConfiguratorFactory,
                    _timeCorrectedGain, _calibrationService, _displaySettings, true,
                    false, _palettes,
                    _emptyCyclePublisher, _mergedAxisUpdater, _isPositionGateSynchroOnGateI, _isAScanSynchroOnGateI,
                    _specimen);
                ShowLayoutToDisplay(tcgCalibration.LayoutDisplayed);

                SetLeavableCalibration(tcgCalibration);
                return tcgCalibration;
            }
        }

        /// <inheritdoc />
        public IDgsCalibration StartDistanceGainSizingCalibration()
        {
            // DGS backs up state the same way as the TCG starts, but it sets the correction type
            // to full path instead of half path.
            EnsureActivated();
            EnsureNotCalibrating();
            EnsureCalibrationIsAvailable(CalibrationType.Sizing);

            if (!_availableSizingCalibrationTypes.Contains(SizingType.DistanceGainSizing))
            {
                throw new InvalidOperationException(
                    $"Time Corrected Gain calibration is not available with selected group.");
            }

            using (GetDataPipelineScopeStopStarter())
            {
                ForceTimeEncoder();

                var thicknessSourceRestorer =
                    new ThicknessSourceRestorer(_groups.GetCurrentGroup().ThicknessSourceChoiceValue);
                // The restorer returned for the correction type captured the previous value before
                // full path was assigned.
                _stateRestorer = new StateRestorerComposite
                {
                    _stateBackuper.Backup(),
                    ToggleGateAndGetRestorer(GateID.A),
                    ChangeUltrasoundCorrectionTypeAndGetRestorer(UltrasoundCorrectionType.FullPath),
                    thicknessSourceRestorer,
                };

                _isCalibrating.SetValue(true);
                _calibrationBusinessPipelineConfigurator.ClearConfiguration();

                InitializeReadingConfiguratorFactory();

                // DGS receives the whole group collection instead of the group selection, and it
                // gets no reading descriptor factory.
                var calibration = new DgsCalibration(_groups,
                    _calibrationAcquisitionController,
                    _calibrationBusinessPipelineConfigurator, _readingConfiguratorFactory,
                    _calibrationService,
                    _displaySettings, _palettes,
                    _emptyCyclePublisher, _mergedAxisUpdater, _isPositionGateSynchroOnGateI, _isAScanSynchroOnGateI,
                    _specimen);
                ShowLayoutToDisplay(calibration.LayoutDisplayed);

                SetLeavableCalibration(calibration);
                return calibration;
            }
        }

        /// <summary>
        /// Sets the C-scan gate peak type to Highest for each listed gate of the selected group,
        /// using the gate ID cast to uint as the gate key.
        /// </summary>
        private void ForcePeakTypeToHighest(IEnumerable<GateID> gateIds)
        {
            var cScanGateAccessor = _groupSelection.Value.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor;

            foreach (var gateId in gateIds)
            {
                cScanGateAccessor.GetGate((uint)gateId).PeakType.Value = GatePeakType.Highest;
            }
        }

        /// <inheritdoc />
        public ITcgCalibration StartTimeCorrectedGainCalibration()
        {
            // The automatic TCG start uses the same checks and sizing setup as the manual one. It
            // then forces gate A's peak type.
            EnsureActivated();
            EnsureNotCalibrating();
            EnsureCalibrationIsAvailable(CalibrationType.Sizing);

            if (!_availableSizingCalibrationTypes.Contains(SizingType.TimeCorrectedGain))
            {
                throw new InvalidOperationException(
                    $"Time Corrected Gain calibration is not available with selected group.");
            }

            using (GetDataPipelineScopeStopStarter())
            {
                ForceTimeEncoder();

                InitializeSizingCalibration();

                ForcePeakTypeToHighest(new[] { GateID.A });

                var tcgCalibration = new TcgCalibration(_groupSelection, _calibrationAcquisitionController,
                    _calibrationBusinessPipelineConfigurator, _readingConfiguratorFactory,
                    _timeCorrectedGain, _calibrationService, _displaySettings,
                    false,false, _palettes,
                    _emptyCyclePublisher, _mergedAxisUpdater, _isPositionGateSynchroOnGateI, _isAScanSynchroOnGateI,
                    _specimen);
                ShowLayoutToDisplay(tcgCalibration.LayoutDisplayed);

                SetLeavableCalibration(tcgCalibration);
                return tcgCalibration;
            }
        }
        /// <summary>
        /// Keeps the collection's order. An empty result leaves the group choice with nothing to
        /// offer.
        /// </summary>
        private List<IInternalGroup> GetCalibratableGroups()
        {
            var groupCandidates = new List<IInternalGroup>();
            foreach (var group in _groups.GetAsInternalGroupCollection())
            {
                if (IsGroupCalibratable(group))
                {
                    groupCandidates.Add(group);
                }
            }

            return groupCandidates;
        }

        /// <summary>
        /// Rejects a group when its TFM mode is Pci. When it has a phased array conventional
        /// business group, it also rejects TOFD technique, pitch-catch, and pulse-echo without a
        /// single probe configuration. A group with no such business group and a mode other than
        /// Pci is accepted; for example, pulse-echo with a single linear array passes.
        /// </summary>
        private static bool IsGroupCalibratable(IInternalGroup group)
        {
            // We don't support TFM calibration.
            if (group.TfmMode == TotalFocusingMethod.TfmMode.Pci)
            {
                return false;
            }

            var businessGroup = group.BusinessPhasedArrayConventionalGroup;
            if (businessGroup is not null)
            {
                if (businessGroup.InspectionTechnique.Value == InspectionTechnique.Tofd)
                {
                    return false;
                }

                // The transceiver mode is read only for groups with a phased array conventional
                // business group.
                var transceiverMode = group.TransceiverMode.Value;

                if (transceiverMode == TransceiverMode.PitchCatch)
                {
                    return false;
                }

                // A single probe (element, linear or matrix array) both pulses and receives.
                var isPulserEcho = group.SourceProbeAssembly.Value.Pulser.ProbeConfiguration is
                                   Probe.ProbeConfigurationType.SingleElement or Probe.ProbeConfigurationType.SingleLinearArray or Probe.ProbeConfigurationType.SingleMatrixArray;
                if (transceiverMode == TransceiverMode.PulseEcho && !isPulserEcho)
                {
                    // Pulse mode require pulser/echo probe
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Safe to call when no trigger exists, because of the null-conditional Dispose.
        /// </summary>
        private void DisposeGroupChangedActionTrigger()
        {
            _groupChangedActionTrigger?.Dispose();
            _groupChangedActionTrigger = null;
        }

        /// <summary>
        /// Full matrix capture groups always report pulse synchronization without looking at gates.
        /// For other groups, First throws InvalidOperationException when no gate has the given ID.
        /// </summary>
        private GateSynchronizationType GetGateSynchronization(GateID gateId)
        {
            var group = _groupSelection.Value;
            if (group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
            {
                return GateSynchronizationType.Pulse;
            }

            return GetGates(group).First(g => g.ID == (uint)gateId).SynchronizationType.Value;
        }

        /// <summary>
        /// Returns the gates offered by the group's current C-scan gate selector.
        /// </summary>
        private static IEnumerable<IGate> GetGates(IGroup targetGroup)
        {
            return targetGroup.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor
                .GetCurrentGateSelector().AvailableValues;
        }

        /// <summary>
        /// The selected group is cast to Group, so a selection of another type throws
        /// InvalidCastException. IsExecutingTests is copied into the new factory.
        /// </summary>
        private void InitializeReadingConfiguratorFactory()
        {
            var businessGroup = (Group)_groupSelection.Value;

            _readingConfiguratorFactory = new ReadingConfiguratorFactory(_calibrationAcquisitionController,
                null, _readingSource, _readingDescriptorFactory, _calibrationBusinessPipelineConfigurator,
                businessGroup, _displaySettings.PercentageMode, null, null, null,
                null, null) { IsExecutingTests = IsExecutingTests } ;
        }

        /// <summary>
        /// Shared setup for the TCG and DAC starts: backup, gate A enabled, half path correction,
        /// thickness source, then the calibrating flag, a cleared pipeline and a new reading
        /// factory.
        /// </summary>
        private void InitializeSizingCalibration()
        {
            var thicknessSourceRestorer = new ThicknessSourceRestorer(_groups.GetCurrentGroup().ThicknessSourceChoiceValue);
            _stateRestorer = new StateRestorerComposite
            {
                _stateBackuper.Backup(),
                ToggleGateAndGetRestorer(GateID.A),
                ChangeUltrasoundCorrectionTypeAndGetRestorer(UltrasoundCorrectionType.HalfPath),
                thicknessSourceRestorer,
            };

            // The flag is raised only after the restorers have recorded the earlier state.
            _isCalibrating.SetValue(true);
            _calibrationBusinessPipelineConfigurator.ClearConfiguration();

            InitializeReadingConfiguratorFactory();
        }

        /// <inheritdoc />
        public IManualDacCalibration StartManualDacCalibration()
        {
            // Manual DAC uses the same guard order as the other sizing starts, with
            // DistanceAttenuationCorrection as the required sizing type.
            EnsureActivated();
            EnsureNotCalibrating();
            EnsureCalibrationIsAvailable(CalibrationType.Sizing);

            if (!_availableSizingCalibrationTypes.Contains(SizingType.DistanceAttenuationCorrection))
            {
                throw new InvalidOperationException(
                    $"Distance Attenuation Correction calibration is not available for the selected group.");
            }

            using (GetDataPipelineScopeStopStarter())
            {
                ForceTimeEncoder();

                // The selector is kept in _calibrationContextSelector. CreateDacLayout uses it
                // when points are managed by hand on a group that is not conventional.
                _calibrationContextSelector = new CalibrationContextSelector(
                    GetCurrentGroup().FormationSettings.UltrasoundFormation.Value.Contexts.ContextSelector,
                    _calibrationBusinessPipelineConfigurator,
                    GetCurrentGroup().ID, false) { CanUpdateSource = true };

                // Single throws unless exactly one model group has the selected group's ID.
                var dacCalibration = _groups.GetAsInternalGroupCollection()
                    .Single(g => g.ID == _groupSelection.Value.ID).CreateManualDacCalibration(_calibrationContextSelector);

                // Null angles and true for managed points select the manual layout and normal
                // context source. The calibration object is created before this setup.
                InitializeDacCalibration(null, null, true);
                // When the calibration does not implement ILeavable, null is registered and no
                // Leaved handler is attached.
                SetLeavableCalibration(dacCalibration as ILeavable);
                return dacCalibration;
            }

        }

        /// <inheritdoc />
        public IDacCalibration StartDacCalibration()
        {
            // Automatic DAC creates its calibration from the model group with the current unit
            // system.
            EnsureActivated();
            EnsureNotCalibrating();
            EnsureCalibrationIsAvailable(CalibrationType.Sizing);

            if (!_availableSizingCalibrationTypes.Contains(SizingType.DistanceAttenuationCorrection))
            {
                throw new InvalidOperationException(
                    $"Distance Attenuation Correction calibration is not available for the selected group.");
            }

            using (GetDataPipelineScopeStopStarter())
            {
                ForceTimeEncoder();

                var dacCalibration = _groups.GetAsInternalGroupCollection()
                    .Single(g => g.ID == _groupSelection.Value.ID).CreateDacCalibration(_calibrationAcquisitionController, _displaySettings.UnitSystem.Value);
                // Here the calibration is registered before InitializeDacCalibration, which is the
                // reverse of the manual DAC order.
                SetLeavableCalibration(dacCalibration as ILeavable);

                // The calibration's first and last angles are handed to the automatic DAC layout.
                InitializeDacCalibration(dacCalibration.FirstAngle, dacCalibration.LastAngle, false);

                // The envelopes are configured last, after the readings and the C-scan source have
                // been set up.
                ConfigureEnvelopesForDacCalibration();

                return dacCalibration;
            }
        }

        /// <inheritdoc/>
        public IWedgeProfilerCalibration StartWedgeProfilerCalibration()
        {
            // The configurator is created and the state machine is moved to calibration before the
            // activation and availability guards run.
            var configurator = new WedgeProfilerGroupConfigurator(_businessCore, _groups, _setupApplier);
            StateMachine.GoToCalibration();
            EnsureActivated();
            EnsureNotCalibrating();
            EnsureCalibrationIsAvailable(CalibrationType.WedgeProfiler);

            // Called on the service before the pipeline scope opens.
            _calibrationService!.PreventRestoreNonCalibratableValues();

            using (GetDataPipelineScopeStopStarter())
            {
                ForceTimeEncoder();

                // The group here comes from the wedge profiler configurator, not from the group
                // selection.
                IInternalGroup currentGroup = configurator.WedgeProfilerModelGroup;

                // The probe assembly is looked up on the first device; a missing assembly throws
                // with its identifier.
                if (!_businessCore.Devices.Items[0].PhasedArrayTechnology.TryGetProbeAssembly(currentGroup.BusinessGroup.ProbeAssemblyIdentifier, out IPhasedArrayProbeAssembly? phasedArrayConnector))
                {
                    throw new InvalidOperationException($"Cannot retrieve PhasedArrayConnector with ID={currentGroup.BusinessGroup.ProbeAssemblyIdentifier}");
                }

                // The layout is kept in _layout so that leaving the calibration disposes it. The
                // S-scan is the layout's first formation scan, or null.
                _layout = CreateWedgeProfilerLayout();
                IFormationScan? sscan = GetSscanFromLayout();
                WedgeProfilerCalibrationInput wprofCalibrationInput = new WedgeProfilerCalibrationInput(phasedArrayConnector,
                                                                       configurator, _calibrationAcquisitionController,
                                                                       _displaySettings.UnitSystem.Value, _specimen.BusinessSpecimen.Value, sscan, StateMachine,
                                                                       _displaySettings.ShowGates, _displaySettings.ShowWeld);
                IWedgeProfilerCalibration calibration =
                    currentGroup.CreateWedgeProfilerCalibration(wprofCalibrationInput);

                // The envelopes are configured for the group in the group selection.
                ConfigureEnvelopesForDacCalibration();

                // No state restorer is built here, and the calibrating flag is raised only at the
                // end, after the calibration exists.
                SetLeavableCalibration(calibration as ILeavable);
                _isCalibrating.SetValue(true);
                return calibration;
            }
        }

        /// <summary>
        /// Returns null both when no layout exists and when the layout has no formation scan.
        /// </summary>
        private IFormationScan? GetSscanFromLayout()
        {
            var sscan = _layout?.GetScansOfType<IFormationScan>();
            return sscan is null || sscan.Count == 0 ? null : sscan[0];
        }

        /// <summary>
        /// Builds the layout from the wedge profiler disposition, using a calibration context
        /// selection for the selected group's contexts.
        /// </summary>
        private IInternalLayout CreateWedgeProfilerLayout()
        {

            var configurationFactory = new CalibrationScanConfigurationFactory(new CalibrationContextSelection(_groupSelection.Value.FormationSettings.Contexts.Value, _calibrationBusinessPipelineConfigurator, _groupSelection.Value.ID)
                                        , _groupSelection, new List<INumericProperty<double>>(),
                                        null, null, _displaySettings, _cursorPositions, _calibrationBusinessPipelineConfigurator,
                                        false, _palettes, _emptyCyclePublisher, 0, null, null, _specimen, true, false);

            var layoutDisposition = SetupLayoutDispositionConverter.Convert(LayoutDispositionDatabase.WedgeProfiler);
            var layout = LayoutBuilder.CreateLayout(configurationFactory, _mergedAxisUpdater,
                _calibrationBusinessPipelineConfigurator, null,
                null, _zoomCommand, () => false, null, null, layoutDisposition);

            return layout;
        }

        /// <summary>
        /// The sizing setup runs first, so the backup and the half path correction precede the
        /// layout. Gate A is then set to sound path, and the readings are created last.
        /// </summary>
        private void InitializeDacCalibration(INumericProperty<double>? firstAngle, INumericProperty<double>? lastAngle, bool isManagePoints)
        {
            InitializeSizingCalibration();

            var calibrationContextSelection = new CalibrationContextSelection(
                GetCurrentGroup().FormationSettings.Contexts.Value, _calibrationBusinessPipelineConfigurator, GetCurrentGroup().ID);

            _layout = CreateDacLayout(_groupSelection, _calibrationBusinessPipelineConfigurator, _displaySettings,
                _cursorPositions, _palettes, _emptyCyclePublisher,
                _isPositionGateSynchroOnGateI, _mergedAxisUpdater, calibrationContextSelection, _calibrationContextSelector,
                _specimen, firstAngle, lastAngle, isManagePoints);

            GetCurrentGroup().GetGate(0, GateID.A).ConfigurationType.Value = GateConfigurationType.SoundPath;

            InitializeReadingsForDacCalibration(isManagePoints);
        }

        /// <summary>
        /// DAC shows the gate A amplitude and location, read from the gate C-scan of the group. With
        /// points managed by hand the C-scan follows the selected context; otherwise it follows the
        /// context with the highest gate A amplitude.
        /// </summary>
        private void InitializeReadingsForDacCalibration(bool isManagePoints)
        {
            // The factory built during the sizing setup creates the configurator, which is limited
            // to gated amplitude and gated location.
            _readingsConfigurator = _readingConfiguratorFactory.CreateCalibrationReadingConfigurator(GetCurrentGroup());
            _readingsConfigurator.SetCalibrationReadingTypeList(new[] { ReadingType.GatedAmplitude, ReadingType.GatedLocation });
            _readingsConfigurator.ConfigureCurrentReadings();

            var cScanData = _calibrationBusinessPipelineConfigurator
                .SingleContextCScanData[PipelineId.GateIEnvelopeCscanView, _groupSelection.Value.ID];
            if (isManagePoints)
            {
                cScanData.SetContextSourceNormal(GetCurrentGroup().FormationSettings.Contexts.Value.ContextSelector.Contexts.Value.ID);
            }
            else
            {
                cScanData.SetAmplitudeContextTracking(GateID.A, Minoza.BusinessCore.Pipeline.SourceContextConfiguration.SourceCondition.Maximum);
            }

            // Registering the controller's write handler yields the accessor, which the controller
            // then uses for C-scan group data.
            var dataAccessor = cScanData.RegisterCycleDataHandler(_calibrationAcquisitionController.WriteData);
            _calibrationAcquisitionController.SetCScanGroupDataAccessor(dataAccessor);
        }

        /// <summary>
        /// Returns null when the selection does not implement IInternalGroup.
        /// </summary>
        private IInternalGroup GetCurrentGroup()
        {
            return _groupSelection.Value as IInternalGroup;
        }

        /// <summary>
        /// Sets up two multi-context envelopes over every available context of the selected group.
        /// Both follow the peak of gate A: the first carries amplitude and the second carries
        /// radius position. Each accessor goes to its own slot on the controller.
        /// </summary>
        private void ConfigureEnvelopesForDacCalibration()
        {
            var groupId = _groupSelection.Value.ID;
            var groupChannels = _groupSelection.Value.FormationSettings.Contexts.Value.ContextSelector
                .Contexts.AvailableValues.Select(ctx => ctx.ID).ToArray();

            var sourceKey = PipelineConfigurationKey.Create(PipelineId.MultiContextGateEnvelopeCscanView, groupId, (uint)GateID.A);
            var firstEnvelopeConfigurator = _calibrationBusinessPipelineConfigurator.MultiContextEnvelopeCScanData[sourceKey];

            firstEnvelopeConfigurator.SetDataType(DataType.Amplitude);
            firstEnvelopeConfigurator.SetSourceGate(GateID.A);
            firstEnvelopeConfigurator.SetGateEventType(GateEventType.Peak);
            firstEnvelopeConfigurator.SetContexts(groupChannels);
            var firstEnvelopeDataAccessor = firstEnvelopeConfigurator.RegisterCycleDataHandler(_calibrationAcquisitionController.WriteData);
            _calibrationAcquisitionController.SetFirstEnvelopeGroupDataAccessor(firstEnvelopeDataAccessor);

            // The second key is built with GateID.B while its source gate is still A; the
            // different keys keep the two envelopes apart.
            var sourceKey2 = PipelineConfigurationKey.Create(PipelineId.MultiContextGateEnvelopeCscanView, groupId, (uint)GateID.B);
            var secondEnvelopeConfigurator = _calibrationBusinessPipelineConfigurator.MultiContextEnvelopeCScanData[sourceKey2];

            secondEnvelopeConfigurator.SetDataType(DataType.Position, EchoType.Radius);
            secondEnvelopeConfigurator.SetSourceGate(GateID.A);
            secondEnvelopeConfigurator.SetGateEventType(GateEventType.Peak);
            secondEnvelopeConfigurator.SetContexts(groupChannels);
            var secondEnvelopeDataAccessor = secondEnvelopeConfigurator.RegisterCycleDataHandler(_calibrationAcquisitionController.WriteData);
            _calibrationAcquisitionController.SetSecondEnvelopeGroupDataAccessor(secondEnvelopeDataAccessor);
        }

        /// <summary>
        /// Returns a 5 percent tolerance with a range from 1 to 100. The setter discards every
        /// value, so it always reads 5.
        /// </summary>
        private static SimpleNumericProperty<double> GetReferenceAmplitudeTolerance()
        {
            Func<double> valueGetter = () => 5d;
            Action<double> valueSetter = value => { };
            Func<double> lowerRangeGetter = () => 1d;
            Func<double> upperRangeGetter = () => 100d;
            Func<bool> isReadOnlyGetter = () => false;

            var referenceAmplitudeTolerance = new SimpleNumericProperty<double>(
                valueGetter,
                valueSetter,
                lowerRangeGetter,
                upperRangeGetter,
                isReadOnlyGetter,
                DefaultUnitParameters.GetStandardPercentParameters());

            return referenceAmplitudeTolerance;
        }

        /// <summary>
        /// Selects the factory and the disposition. A conventional group uses its own context
        /// selector and the UT disposition. A manual phased array uses the calibration selector and
        /// the TCG calibration disposition. An automatic phased array uses the context selection
        /// with the tolerance and angles and the automatic disposition.
        /// </summary>
        private static IInternalLayout CreateDacLayout(
            IChoiceProperty<IGroup> groupSelector, IBusinessPipelineConfigurator businessPipelineConfigurator,
            IDisplaySettings displaySettings, ICursorPositions cursorPositions,
            IPalettes palettes, EmptyCyclePublisher emptyCyclePublisher,
            bool isPositionGateSynchroOnGateI, IMergedAxisUpdater mergedAxisUpdater, 
            ICalibrationContextSelection? calibrationContextSelection, IContextSelector? calibrationContextSelector, IInternalSpecimen specimen, 
            INumericProperty<double>? firstAngle, INumericProperty<double>? lastAngle, bool isManagePoints)
        {
            bool isUtTechnology = groupSelector.Value.GroupTechnology.Value == Technology.ConventionalUltrasound;
            CalibrationScanConfigurationFactory configurationFactory;

            // Conventional groups use the group's own context selector; manual phased array uses
            // the calibration selector, which must then be non-null.
            if (isUtTechnology || isManagePoints)
            {
                configurationFactory = new CalibrationScanConfigurationFactory(
                                    isUtTechnology ? groupSelector.Value.FormationSettings.Contexts.Value.ContextSelector : calibrationContextSelector!,
                                    groupSelector, displaySettings, palettes, emptyCyclePublisher,
                                    null, null, null, true, isPositionGateSynchroOnGateI, null);
            }
            else
            {
                // Only the automatic phased array path gets the fixed reference tolerance and the
                // first and last angles.
                var referenceAmplitudeTolerance = GetReferenceAmplitudeTolerance();
                configurationFactory = new CalibrationScanConfigurationFactory(calibrationContextSelection, groupSelector, new List<INumericProperty<double>>(), null,
                                    referenceAmplitudeTolerance, displaySettings, cursorPositions, businessPipelineConfigurator, false, palettes, emptyCyclePublisher,
                                    0, firstAngle, lastAngle, specimen ,true, isPositionGateSynchroOnGateI);
            }

            // Manual point management uses the TCG calibration disposition, otherwise the
            // automatic one; conventional always gets its own UT disposition.
            var layoutDispositionId = isManagePoints ?
                LayoutDispositionDatabase.TcgCalibration :
                LayoutDispositionDatabase.TcgAutomaticCalibration;

            // For conventional groups the layout disposition ignores isManagePoints.
            var layoutDisposition = isUtTechnology
                ? SetupLayoutDispositionConverter.Convert(
                    LayoutDispositionDatabase.CreateDacTcgCalibrationUt(true))
                : SetupLayoutDispositionConverter.Convert(layoutDispositionId);

            // The layout gets a null zoom command and a callback that always returns false.
            var layout = LayoutBuilder.CreateLayout(configurationFactory, mergedAxisUpdater, businessPipelineConfigurator, null,
                null, new NullZoomCommand(), () => false, null, null, layoutDisposition);

            return layout;
        }

        /// <summary>
        /// The TFM layout takes its amplitude tolerance from the calibration and passes no context
        /// selection.
        /// </summary>
        private IInternalLayout CreateTfmTcgLayout(ITfmTcgCalibration tfmTcgCalibration)
        {
            var configurationFactory = new CalibrationScanConfigurationFactory(null!,
                _groupSelection, new List<INumericProperty<double>>(), null,
                tfmTcgCalibration.AmplitudeTolerance, _displaySettings, _cursorPositions, _calibrationBusinessPipelineConfigurator,
                false, _palettes, _emptyCyclePublisher, 0, null, null, _specimen, true, false);


            var layoutDisposition = SetupLayoutDispositionConverter.Convert(LayoutDispositionDatabase.TcgTfmAutomaticCalibration);
            var layout = LayoutBuilder.CreateLayout(configurationFactory, _mergedAxisUpdater,
                _calibrationBusinessPipelineConfigurator, null, null,
                new NullZoomCommand(), () => false, null, null, layoutDisposition);

            return layout;
        }


        /// <inheritdoc />
        public IEncodersCalibration StartEncodersCalibration()
        {
            // No activation guard runs here, but GetDataPipelineScopeStopStarter calls
            // EnsureActivated, so an inactive model still throws. Time encoders are not forced.
            EnsureNotCalibrating();
            EnsureCalibrationIsAvailable(CalibrationType.Encoder);

            using (GetDataPipelineScopeStopStarter())
            {
                // Only the backup is recorded. Encoder calibration does not touch gates, gain or
                // correction type.
                _stateRestorer = new StateRestorerComposite
                {
                    _stateBackuper.Backup(),
                };

                _isCalibrating.SetValue(true);
                _calibrationBusinessPipelineConfigurator.ClearConfiguration();

                // Units come from the shared instance and are passed as their choice values.
                var units = Units.Instance;
                var calibration = new EncodersCalibration(_encoding,
                    _calibrationBusinessPipelineConfigurator, units.DistanceUnitType.ChoiceValue,
                    units.StepPerDistanceUnitType.ChoiceValue);
                SetLeavableCalibration(calibration);

                return calibration;
            }
        }

        /// <inheritdoc />
        public ITfmTcgCalibration StartTfmTcgCalibration()
        {
            // TFM TCG requires the TimeCorrectedGain sizing type, like the conventional TCG
            // starts.
            EnsureActivated();
            EnsureNotCalibrating();
            EnsureCalibrationIsAvailable(CalibrationType.Sizing);

            if (!_availableSizingCalibrationTypes.Contains(SizingType.TimeCorrectedGain))
            {
                throw new InvalidOperationException("Time Corrected Gain calibration is not available for the selected group.");
            }

            using (GetDataPipelineScopeStopStarter())
            {
                ForceTimeEncoder();

                // Only the group collection's current selection is recorded for restore; no backup
                // of other state is taken.
                InitializeTfmTcgCalibration();

                // ClearEnvelope is passed as a callback, and it does nothing once the model is
                // deactivated.
                var tfmTcgCalibration = GetCurrentGroup().CreateTfmTcgCalibration(
                    _calibrationAcquisitionController, 
                    Units.Instance.CurrentUnitSystem.Value, ClearEnvelope);
                _layout = CreateTfmTcgLayout(tfmTcgCalibration);


                // Looks up the box gate data configurator for the selected group before the
                // readings are configured.
                CreateBoxGateDataConfiguratorForEnvelope();

                InitializeReadingsForTfmTcgCalibration();

                // The envelopes follow the TFM columns, and column tracking then keeps the wedge
                // delay position in step.
                ConfigureEnvelopesForTfmTcg();

                ConfigureColumnTrackingForTfmTcg();

                SetLeavableCalibration(tfmTcgCalibration as ILeavable);
                return tfmTcgCalibration;
            }
        }

        /// <inheritdoc />
        public ITofdCalibrations CreateTofdCalibrations(IGroup targetGroup, ITofdCalibrationReporter reporter)
        {
            // No activation check runs. First throws when no model group has the target's ID, and
            // the first device is used.
            var tofdGroup = _groups.GetAsInternalGroupCollection().First(g => g.ID == targetGroup.ID);
            return new TofdCalibrations(_businessCore.Devices.Items[0], tofdGroup, _positionCollection,
                _cursorPositions, reporter, _playbackCommandManager, _inspection);
        }

        /// <summary>
        /// Raises the flag and builds the reading factory like the other starts, but records only
        /// the current selection.
        /// </summary>
        private void InitializeTfmTcgCalibration()
        {
            _stateRestorer = new StateRestorerComposite
            {
                new CurrentSelectionRestorer(_groups.CurrentSelection),
            };

            _isCalibrating.SetValue(true);
            _calibrationBusinessPipelineConfigurator.ClearConfiguration();

            InitializeReadingConfiguratorFactory();
        }

        private void InitializeReadingsForTfmTcgCalibration()
        {
            // The readings are limited to box gate amplitude and reference amplitude.
            _readingsConfigurator = _readingConfiguratorFactory.CreateCalibrationReadingConfigurator(GetCurrentGroup());
            _readingsConfigurator.SetCalibrationReadingTypeList(new[] { ReadingType.BoxGateAmplitude, ReadingType.ReferenceAmplitude });
            _readingsConfigurator.ConfigureCurrentReadings();
            //we need the dataAccessor to get the csan data, since the measurement won't stop even if the TCG calibration is
            // stopped. when the layout is crushed the dataAccessor will be unregistered.
            var dataAccessor = _calibrationBusinessPipelineConfigurator
                .BoxGateData[MergedDataAcquisitionType.InspectionCalibration_UTSetup, _groupSelection.Value.ID]
                .RegisterCycleDataHandler(_calibrationAcquisitionController.WriteData);

            _calibrationAcquisitionController.SetCScanGroupDataAccessor(dataAccessor);
        }

        /// <summary>
        /// The two TFM envelopes are keyed by the calibration envelope frequency and the group ID,
        /// the second with an extra 1. Their contexts are the TFM column IDs, and no source gate is
        /// set.
        /// </summary>
        private void ConfigureEnvelopesForTfmTcg()
        {
            var group = GetCurrentGroup();
            var tfmColumnIds = group.FormationSettings.TotalFocusingMethod.Value.Columns
                .Select(column => column.ID).ToArray();

            // Configure first envelope
            var sourceKey = PipelineConfigurationKey.Create(PipelineFrequency.CalibrationEnvelope, group.ID);
            var firstEnvelopeConfigurator =
                _calibrationBusinessPipelineConfigurator.MultiContextEnvelopeCScanData[sourceKey];
            firstEnvelopeConfigurator.SetDataType(DataType.Amplitude);
            firstEnvelopeConfigurator.SetContexts(tfmColumnIds);
            var firstEnvelopeDataAccessor =
                firstEnvelopeConfigurator.RegisterCycleDataHandler(_calibrationAcquisitionController.WriteData);
            _calibrationAcquisitionController.SetFirstEnvelopeGroupDataAccessor(firstEnvelopeDataAccessor);

            // Configure second envelope
            var sourceKey2 = PipelineConfigurationKey.Create(PipelineFrequency.CalibrationEnvelope, group.ID, 1);
            var secondEnvelopeConfigurator =
                _calibrationBusinessPipelineConfigurator.MultiContextEnvelopeCScanData[sourceKey2];
            secondEnvelopeConfigurator.SetDataType(DataType.Position, EchoType.Radius);
            secondEnvelopeConfigurator.SetContexts(tfmColumnIds);
            var secondEnvelopeDataAccessor =
                secondEnvelopeConfigurator.RegisterCycleDataHandler(_calibrationAcquisitionController.WriteData);
            _calibrationAcquisitionController.SetSecondEnvelopeGroupDataAccessor(secondEnvelopeDataAccessor);
        }

        /// <summary>
        /// OnCalibrationLeaved removes this subscription.
        /// </summary>
        private void ConfigureColumnTrackingForTfmTcg()
        {
            _calibrationBusinessPipelineConfigurator.SubscribeToContextTrackingChanges(OnTrackedContextChanged);
        }

        /// <summary>
        /// Uses the first measure position on the ultrasound axis and does nothing when there is
        /// none. The tracked column ID is cast to int to find the surface point at minimum depth,
        /// and its Y is written to the position before the change is announced.
        /// </summary>
        private void OnTrackedContextChanged(uint trackedColumnId)
        {
            var trackedGroup = GetCurrentGroup();

            //Update wedge delay for the tfm when WedgeDelayDynamic is enabled.
            var wedgeDelayPosition =
                trackedGroup.PositionList.GetPositions(AxisType.Ultrasound, PositionType.Measure)
                    .FirstOrDefault();
            if (wedgeDelayPosition is null)
            {
                return;
            }

            Point p_TriggerPoint = trackedGroup.FormationSettings.TotalFocusingMethod.Value.ComputationZone.GetSurfacePointForColumnAtMinimumDepth((int)trackedColumnId);
            wedgeDelayPosition.Value = p_TriggerPoint.Y;
            wedgeDelayPosition.TriggerPositionChanged();
        }


        /// <inheritdoc />
        public IDisposable GetDataPipelineScopeStopStarter()
        {
            // When the configurator is null this returns null, and a using block over null simply
            // skips disposal.
            EnsureActivated();
            return _calibrationBusinessPipelineConfigurator?.GetPipelineConfigurationScope();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Deactivate runs first, so a running calibration is left before the group selection
            // is disposed.
            if (IsActivated)
            {
                Deactivate();
            }

            _groupSelection?.Dispose();
            _groupSelection = null;
            _swapableGroupSelectionValue?.Dispose();
        }

        /// <inheritdoc />
        public void ClearEnvelope()
        {
            // Does nothing when the model is inactive or has no configurator. Otherwise it clears
            // the envelope of every single-context A-scan configurator and every multi-context
            // envelope configurator.
            if (!IsActivated)
            {
                return;
            }

            if (_calibrationBusinessPipelineConfigurator is null)
            {
                return;
            }

            var singleConfigurators = _calibrationBusinessPipelineConfigurator.SingleContextAScan;
            foreach (var configuratorKey in singleConfigurators.Keys)
            {
                singleConfigurators[configuratorKey].ClearEnvelope();
            }

            var multiConfigurators = _calibrationBusinessPipelineConfigurator.MultiContextEnvelopeCScanData;
            foreach (var configuratorKey in multiConfigurators.Keys)
            {
                multiConfigurators[configuratorKey].ClearEnvelope();
            }
        }

        /// <inheritdoc />
        public void AutoSetToReference()
        {
            // Looks up the selected group among the first device's context groups. It returns
            // quietly unless that group is a phased array conventional context group, and the
            // group is given to the controller before SetToReference.
            var groupId = _groupSelection.Value.ID;
            var businessGroups = _businessCore.Devices.Items[0].ContextGroups;
            if (businessGroups.FirstOrDefault(g => g.ID == groupId) is not IPhasedArrayConventionalContextGroup
                businessGroup)
            {
                return;
            }

            _calibrationAcquisitionController.SetContextGroup(businessGroup);
            _calibrationAcquisitionController.SetToReference(new CScanDataIdentifier(ReadingType.BoxGateAmplitude));
        }

        /// <summary>
        /// This check allows only one calibration at a time.
        /// </summary>
        private void EnsureNotCalibrating()
        {
            if (_isCalibrating.Value)
                throw new InvalidOperationException("Cannot start two calibration at the same time.");
        }

        /// <summary>
        /// Throws with the type name when the selected group does not offer that type.
        /// </summary>
        private void EnsureCalibrationIsAvailable(CalibrationType type)
        {
            if (_availableCalibrationTypes.Contains(type))
            {
                return;
            }

            throw new InvalidOperationException($"{type} is not available with selected group.");
        }

        /// <summary>
        /// The types follow every selection, but the group collection's selection changes only when
        /// the group belongs to it.
        /// </summary>
        private void OnGroupSelectionChanged(IGroup group)
        {
            UpdateAvailableCalibrationTypes(group);
            UpdateAvailableSizingCalibrationTypes(group);
            if (_groups.Contains(group))
            {
                _groups.CurrentSelection.Value = group;
            }
        }

        /// <summary>
        /// A previous leavable is replaced without being unsubscribed. A null leavable is stored
        /// but nothing is subscribed.
        /// </summary>
        private void SetLeavableCalibration(ILeavable leavable)
        {
            _lastStartedLeavable = leavable;
            if (_lastStartedLeavable is not null)
            {
                _lastStartedLeavable.Leaved += OnCalibrationLeaved;
            }
        }

        /// <summary>
        /// Throws when no calibration is running. Inside the scope it restores the recorded state,
        /// detaches from the calibration and clears the flag, so observers of IsCalibrating see the
        /// restored state. Tracking, readings, layout and factory are released afterwards.
        /// </summary>
        private void OnCalibrationLeaved()
        {
            if (_isCalibrating.Value == false)
            {
                throw new InvalidOperationException("Cannot leave if no calibration is started");
            }

            using (GetDataPipelineScopeStopStarter())
            {
                _stateRestorer?.Restore();
                _stateRestorer = null;

                _lastStartedLeavable.Leaved -= OnCalibrationLeaved;
                _lastStartedLeavable = null;

                _isCalibrating.SetValue(false);
            }

            // Removes the TFM column tracking handler; the removal is tried for every calibration
            // type.
            _calibrationBusinessPipelineConfigurator?.UnsubscribeFromContextTrackingChanges(OnTrackedContextChanged);

            // The reading type list is emptied before the configurator is disposed.
            _readingsConfigurator?.SetCalibrationReadingTypeList(Array.Empty<ReadingType>());
            _readingsConfigurator?.Dispose();
            _readingsConfigurator = null;

            _layout?.Dispose();
            _layout = null;

            _readingConfiguratorFactory = null!;
        }

        /// <summary>
        /// A null group leaves the previous sizing types in place, whereas the calibration types
        /// fall back to Encoder only.
        /// </summary>
        private void UpdateAvailableSizingCalibrationTypes(IGroup group = null)
        {
            if (group is null)
            {
                return;
            }

            var availableTypes=group?.Sizing.SizingType.AvailableValues.ToList();
            _availableSizingCalibrationTypes.Swap(availableTypes);
        }

        private void UpdateAvailableCalibrationTypes(IGroup group = null)
        {
            var availableTypes = new List<CalibrationType>
            {
                CalibrationType.Encoder,
            };

            var technology = group?.GroupTechnology.Value;
            if (technology.HasValue)
            {
                switch (technology.Value)
                {
                    case Technology.ConventionalUltrasound:
                        availableTypes.Add(CalibrationType.Velocity);
                        availableTypes.Add(CalibrationType.Sizing);
                        break;
                    case Technology.PhasedArrayUltrasound:
                        if (group.AScanSynchronization.Value != AScanSynchronizationType.GateICrossing)
                        {
                            availableTypes.Add(CalibrationType.Combinable);
                            availableTypes.Add(CalibrationType.WedgeDelay);
                        }

                        availableTypes.Add(CalibrationType.Sensitivity);
                        availableTypes.Add(CalibrationType.Sizing);
                        availableTypes.Add(CalibrationType.WedgeProfiler);
                        break;
                    case Technology.FullMatrixCaptureUltrasound:
                        availableTypes.Add(CalibrationType.Sizing);
                        break;
                }
            }

            _availableCalibrationTypes.Swap(availableTypes);
        }

        /// <summary>
        /// The gate restorer is created before any change, so it records the gates' earlier status.
        /// </summary>
        private IStateRestorer ToggleGateAndGetRestorerForVelocity(params GateID[] gateToEnableIds)
        {
            var gateRestorer = new GateStatusRestorer(_groupSelection.Value, _alarmSelection);
            var allGates = _groupSelection.Value.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor
                .GetCurrentGateSelector().AvailableValues;
            foreach (var gateToEnableId in gateToEnableIds)
            {
                var gateToEnable = allGates.First(g => g.ID == (uint)gateToEnableId);
                ForceGateSynchronizationToPulse(gateToEnable);
            }

            ActivateGates(gateToEnableIds);
            return gateRestorer;
        }

        /// <summary>
        /// Synchronization is adjusted before the gates are enabled, because ActivateGates reads
        /// the resulting synchronization.
        /// </summary>
        private IStateRestorer ToggleGateAndGetRestorer(params GateID[] gateToEnableIds)
        {
            var gateRestorer = new GateStatusRestorer(_groupSelection.Value, _alarmSelection);
            var allGates = _groupSelection.Value.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor
                .GetCurrentGateSelector().AvailableValues;
            foreach (var gateToEnableId in gateToEnableIds)
            {
                var gateToEnable = allGates.First(g => g.ID == (uint)gateToEnableId);
                AdjustGateSynchronization(gateToEnable);
            }

            ActivateGates(gateToEnableIds);
            return gateRestorer;
        }

        private void ActivateGates(GateID[] gateToEnableIds)
        {
            var allGates = _groupSelection.Value.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor
                .GetCurrentGateSelector().AvailableValues;
            var anyGateOnIPosition = allGates.Any(gate => gate.SynchronizationType.Value == GateSynchronizationType.GateICrossing);
            foreach (var gate in allGates)
            {
                if (!gate.IsEnabled.IsReadOnly)
                {
                    gate.IsEnabled.Value = gate.ID == 0 ? anyGateOnIPosition : gateToEnableIds.Contains((GateID)gate.ID);
                }
            }
        }

        private void AdjustGateSynchronization(IGate gate)
        {
            if (gate.SynchronizationType.IsReadOnly)
            {
                return;
            }

            var isAScanSynchronizationOnI =
                _groupSelection.Value.AScanSynchronization.Value == AScanSynchronizationType.GateICrossing;
            if (isAScanSynchronizationOnI)
            {
                gate.SynchronizationType.Value = GateSynchronizationType.GateICrossing;
            }
        }

        /// <summary>
        /// Read-only synchronization is left untouched; otherwise the gate is set to pulse.
        /// </summary>
        private static void ForceGateSynchronizationToPulse(IGate gate)
        {
            if (gate.SynchronizationType.IsReadOnly)
            {
                return;
            }

            gate.SynchronizationType.Value = GateSynchronizationType.Pulse;
        }

        /// <summary>
        /// The restorer captures the property before the new correction type is assigned, and the
        /// cast to Group throws for other group types.
        /// </summary>
        private IStateRestorer ChangeUltrasoundCorrectionTypeAndGetRestorer(UltrasoundCorrectionType ultrasoundCorrectionType)
        {
            var group = (Group)_groupSelection.Value;
            var ultrasoundCorrectionTypeRestorer = new UltrasoundCorrectionTypePropertyRestorer(
                group.UltrasoundCorrectionType);
            group.UltrasoundCorrectionType.Value = ultrasoundCorrectionType;
            return ultrasoundCorrectionTypeRestorer;
        }

        /// <summary>
        /// Looks up the box gate data configurator for the key built from the selected group's ID.
        /// </summary>
        private void CreateBoxGateDataConfiguratorForEnvelope()
        {
            var groupId = _groupSelection.Value.ID;
            var dataConfiguratorKey = PipelineConfigurationKey.Create(20u, groupId);
            var dataConfigurator = _calibrationBusinessPipelineConfigurator.BoxGateData[dataConfiguratorKey];
        }

        /// <summary>
        /// Guards every member that needs the collaborators from Activate.
        /// </summary>
        private void EnsureActivated()
        {
            if (IsActivated)
            {
                return;
            }

            throw new InvalidOperationException("This action requires calibration to be activated.");
        }

        private void EnsureDeactivated()
        {
            if (IsActivated == false)
            {
                return;
            }

            throw new InvalidOperationException("This action requires calibration to be deactivated.");
        }

        /// <summary>
        /// Handed to the reading descriptor factory, so any thickness reading request in
        /// calibration throws.
        /// </summary>
        private static ThicknessSource GetThicknessSource()
        {
            throw new NotSupportedException("Thickness readings are not available in calibration mode.");
        }

        /// <summary>
        /// Called by most Start methods before any state is backed up or changed.
        /// </summary>
        private void ForceTimeEncoder()
        {
            _encoding.ForceTimeEncoders();
        }

        /// <summary>
        /// Used only for TOFD calibrations.
        /// </summary>
        private readonly IInternalInspection _inspection;
        private readonly IInternalSpecimen _specimen;
        /// <summary>
        /// Set by the manual DAC start and left in place afterwards. CreateDacLayout reads it only
        /// for manual point management on groups that are not conventional.
        /// </summary>
        private CalibrationContextSelector? _calibrationContextSelector;
        private readonly IZoomCommand _zoomCommand;

        /// <summary>
        /// Shows the layout through the shared layout utility, passing false.
        /// </summary>
        private static void ShowLayoutToDisplay(ILayout layoutToDisplay)
        {
            LayoutUtils.ShowLayout(layoutToDisplay, false);
        }
    }
}
