/*
 * Turns explicit playback requests, cursor moves and context changes into replays against the
 * business data area. Each public command first narrows the shared editable playback filters to
 * the views it needs. It may then mark GPU data to clear or have its scrolling reset, and finally
 * opens a playback. That playback replays all data (historical views), data at the cursor
 * converted to millimetres (snapshot views), or data inside the cursor box. Initialize, the two
 * Initialize* methods and SetCurrentGroup must run before commands, and CanPlayBack stays false
 * until the owner replaces it. For total focusing method formations, replays triggered by index
 * moves or context changes go through two 500 ms timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Playback;
using Minoza.DataComponent;
using Minoza.Model.Inspection;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Position;
using Minoza.Model.Reading;
using Minoza.Model.Tool.Timer;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Playback
{
    /// <summary>
    /// Every command mutates the same _playbackFilters and _gpuClearConfiguration instances, so
    /// each one resets the filters (DisableForAllGroups or an Enable*ViewsOnly call) before
    /// enabling what it needs.
    /// </summary>
    internal sealed class PlaybackCommandManager_NewPipeline : IInternalPlaybackCommandManager, INoDataReporter
    {
        /// <summary>
        /// Index position pushed to every B-scan pipeline configuration when
        /// _observablePlaybackIndexPosition is null.
        /// </summary>
        private const long AcceptAll = long.MinValue;
        /// <summary>
        /// Shared interval of both timers: each qualifying event restarts its timer, so a burst of
        /// events ends in one replay 500 ms after the last of them.
        /// </summary>
        private const double PlayAllDelayMilliseconds = 500;

        private readonly IDataAreaWithPlayback _businessDataArea;
        private readonly Func<ILayout> _currentLayoutAccessor;
        private readonly EmptyCyclePublisher _emptyCyclePublisher;
        private readonly ApplicationSequencesHelper _applicationSequencesHelper;

        /// <summary>
        /// Restarted by OnPlaybackIndexPositionChanged when a B-scan is present and the formation
        /// is TotalFocusingMethod; its Tick runs ProcessPlaybackOnIndexCursorMove.
        /// </summary>
        private IDispatcherTimer _playAllOnIndexCursorMoveTimer;
        /// <summary>
        /// Restarted by PlayOnContextChange under the same delay rule; its Tick runs
        /// ProcessPlayOnContextChange.
        /// </summary>
        private IDispatcherTimer _playAllOnContextChangeTimer;

        private INumericProperty<double> _scanDataCursor;
        private INumericProperty<double> _indexDataCursor;

        /// <summary>
        /// Set by Initialize; OnCScanDataSourceChanged reads its CurrentState.
        /// </summary>
        private IInternalStateMachine _stateMachine;
        /// <summary>
        /// Its key collections supply the snapshot group ids, and its BScanDatas entries receive
        /// the playback index position.
        /// </summary>
        private IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private IInternalInspection _inspection;
        /// <summary>
        /// The observable currently subscribed to; UpdatePlaybackIndexPositionReference swaps it
        /// whenever the inspection reports a new one.
        /// </summary>
        private IObservableValue<long> _observablePlaybackIndexPosition;
        /// <summary>
        /// Reference and Measure of each accessor give the corners of the box replayed by
        /// PlayBoxForCurrentGroup.
        /// </summary>
        private IPositionPairWithDelta _scanAxisPositionAccessor;
        private IPositionPairWithDelta _indexAxisPositionAccessor;
        /// <summary>
        /// Owns the cursor action triggers created in InitializeDataCursors, so disposing it stops
        /// cursor callbacks.
        /// </summary>
        private DisposableComposite _disposables;
        /// <summary>
        /// Many commands dereference this without a null check, so SetCurrentGroup must have run
        /// before they are called.
        /// </summary>
        private IInternalGroup _currentGroup;
        private INumericProperty<double> _volumetricIndexCursor;
        /// <summary>
        /// When false, scan cursor moves, index position changes and
        /// PlayAllWithMinimumThicknessReadings return at once, while other commands still run.
        /// </summary>
        private bool _enableCursorChangesEvent = true;

        /// <summary>
        /// Set by ReportNoData; while true, every PlayAll that passes CanPlaybackAll first pushes a
        /// GPU configuration update, even when no replay follows.
        /// </summary>
        private bool _cursorIsInNoData;
        /// <summary>
        /// Written by OnCScanDataSourceChanged; PlayAllWithTransitionAcquisitionToAnalysis uses it
        /// to add C-scans to its replay and then clears it.
        /// </summary>
        private bool _dataSourceHasChangedInAcquisition;

        private readonly IEditablePlaybackFilters _playbackFilters;
        private readonly IGpuClearConfiguration _gpuClearConfiguration;
        public event PlaybackTrackerEventHandler PlayBackTracker;
        public event Action ClearMinimumThicknessRequested;

        /// <summary>
        /// Owner-supplied gate checked by CanPlaybackAll and CanPlaybackAt. It is invoked without a
        /// null check, so commands must not run after Dispose has set it to null.
        /// </summary>
        public Func<bool> CanPlayBack { private get; set; }

        public PlaybackCommandManager_NewPipeline(IDataAreaWithPlayback businessDataArea,
            Func<ILayout> currentLayoutAccessor,
            EmptyCyclePublisher emptyCyclePublisher,
            IEditablePlaybackFilters playbackFilters,
            IDispatcherTimerFactory dispatcherTimerFactory,
            ApplicationSequencesHelper applicationSequencesHelper,
            IGpuClearConfiguration gpuClearConfiguration)
        {
            // Runs before argument validation, so building this class outside the new pipeline
            // mode fails first, whatever the arguments.
            EnsureUseNewBCSPipeline();

            businessDataArea.ThrowIfNull(nameof(businessDataArea));
            currentLayoutAccessor.ThrowIfNull(nameof(currentLayoutAccessor));
            emptyCyclePublisher.ThrowIfNull(nameof(emptyCyclePublisher));
            dispatcherTimerFactory.ThrowIfNull(nameof(dispatcherTimerFactory));
            applicationSequencesHelper.ThrowIfNull(nameof(applicationSequencesHelper));
            gpuClearConfiguration.ThrowIfNull(nameof(gpuClearConfiguration));

            _businessDataArea = businessDataArea;
            _currentLayoutAccessor = currentLayoutAccessor;
            _emptyCyclePublisher = emptyCyclePublisher;
            _playbackFilters = playbackFilters;
            _applicationSequencesHelper = applicationSequencesHelper;
            _disposables = new DisposableComposite();

            // Both timers are built with the same interval and start only when an event handler
            // restarts them.
            TimeSpan timeSpan = TimeSpan.FromMilliseconds(PlayAllDelayMilliseconds);
            _playAllOnIndexCursorMoveTimer = dispatcherTimerFactory.CreateNew(timeSpan);
            _playAllOnIndexCursorMoveTimer.Tick += OnPlayAllOnIndexCursorMoveTimerElapsed;
            _playAllOnContextChangeTimer = dispatcherTimerFactory.CreateNew(timeSpan);
            _playAllOnContextChangeTimer.Tick += OnPlayAllOnContextChangeTimerElapsed;
            _gpuClearConfiguration = gpuClearConfiguration;

            // Until the owner assigns a real predicate, every gated command returns without
            // replaying.
            CanPlayBack = () => false;
        }

        /// <summary>
        /// Unhooks the inspection and index position handlers before dropping them, so those
        /// objects stop calling into this instance. Timers are stopped before their Tick handlers
        /// are removed, so a pending delay cannot replay after disposal.
        /// </summary>
        public void Dispose()
        {
            if (_inspection != null)
            {
                _inspection.PlaybackIndexPositionPropertyChanged -= UpdatePlaybackIndexPositionReference;
                _inspection = null;
            }

            if (_observablePlaybackIndexPosition != null)
            {
                _observablePlaybackIndexPosition.PropertyChanged -= OnPlaybackIndexPositionChanged;
                _observablePlaybackIndexPosition = null;
            }

            if (_disposables != null)
            {
                _disposables?.Dispose();
                _disposables = null;
            }

            CanPlayBack = null;
            _stateMachine = null;
            _businessPipelineConfigurator = null;
            _scanAxisPositionAccessor = null;
            _indexAxisPositionAccessor = null;
            _currentGroup = null;

            if (_playAllOnIndexCursorMoveTimer != null)
            {
                _playAllOnIndexCursorMoveTimer.Stop();
                _playAllOnIndexCursorMoveTimer.Tick -= OnPlayAllOnIndexCursorMoveTimerElapsed;
                _playAllOnIndexCursorMoveTimer = null;
            }

            if (_playAllOnContextChangeTimer != null)
            {
                _playAllOnContextChangeTimer.Stop();
                _playAllOnContextChangeTimer.Tick -= OnPlayAllOnContextChangeTimerElapsed;
                _playAllOnContextChangeTimer = null;
            }
        }

        /// <summary>
        /// Must precede any command. The handler is attached first and then run once, so the
        /// current playback index observable is hooked and its value reaches the B-scan
        /// configurations at once. A null inspection throws here.
        /// </summary>
        public void Initialize(IInternalStateMachine stateMachine, IBusinessPipelineConfigurator businessPipelineConfigurator,
            IInternalInspection inspection)
        {
            _stateMachine = stateMachine;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _inspection = inspection;

            _inspection.PlaybackIndexPositionPropertyChanged += UpdatePlaybackIndexPositionReference;
            UpdatePlaybackIndexPositionReference();
        }

        /// <summary>
        /// Either accessor already being set counts as a second call and throws.
        /// </summary>
        public void InitializeScanIndexPositionAccessor(IPositionPairWithDelta scanAxisPositionAccessor,
            IPositionPairWithDelta indexAxisPositionAccessor)
        {
            scanAxisPositionAccessor.ThrowIfNull(nameof(scanAxisPositionAccessor));
            indexAxisPositionAccessor.ThrowIfNull(nameof(indexAxisPositionAccessor));

            if (_scanAxisPositionAccessor != null || _indexAxisPositionAccessor != null)
            {
                throw new InvalidOperationException("Cannot initialize scan and index positions twice");
            }

            _scanAxisPositionAccessor = scanAxisPositionAccessor;
            _indexAxisPositionAccessor = indexAxisPositionAccessor;
        }

        /// <summary>
        /// Triggers are attached only to the scan and volumetric index cursors. Index replays come
        /// from the volumetric cursor or from the inspection's playback index position, never from
        /// indexDataCursor changes directly.
        /// </summary>
        public void InitializeDataCursors(INumericProperty<double> scanDataCursor,
            INumericProperty<double> indexDataCursor, INumericProperty<double> volumetricIndexCursor)
        {
            scanDataCursor.ThrowIfNull(nameof(scanDataCursor));
            indexDataCursor.ThrowIfNull(nameof(indexDataCursor));

            if (_scanDataCursor != null || _indexDataCursor != null)
            {
                throw new InvalidOperationException("Cannot initialize data cursors twice");
            }

            _scanDataCursor = scanDataCursor;
            PropertyChangeActionTrigger scanDataCursorPositionChangeActionTrigger =
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_scanDataCursor, OnScanDataCursorMoved);
            // Adding to _disposables ties the trigger's lifetime to Dispose.
            _disposables.Add(scanDataCursorPositionChangeActionTrigger);

            _indexDataCursor = indexDataCursor;
            _volumetricIndexCursor = volumetricIndexCursor;

            PropertyChangeActionTrigger volumetricDataCursorPositionChangeActionTrigger =
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_volumetricIndexCursor,
                    OnVolumetricIndexDataCursorMoved);
            _disposables.Add(volumetricDataCursorPositionChangeActionTrigger);
        }

        /// <summary>
        /// A null group is ignored, so the previous group stays current.
        /// </summary>
        public void SetCurrentGroup(IInternalGroup group)
        {
            if (group == null)
            {
                return;
            }

            _currentGroup = group;
        }

        #region "Play All strategies"

        /// <summary>
        /// Replays all historical views only when needed. That is the case either on the first
        /// playback of a loaded file, or after the first acquisition transition when a minimum
        /// thickness reading is selected. For example, a freshly loaded file also gets a clear-all,
        /// and both sequence flags are cleared so later calls skip the replay.
        /// </summary>
        public void PlayAll()
        {
            // Can't playback all if the data area doesn't allow it, or if cursors are not ready
            if (!CanPlaybackAll())
            {
                return;
            }

            // The no-data GPU update happens before PlayAllIsNeeded, so it runs even when no
            // replay follows.
            if (_cursorIsInNoData)
            {
                UpdateGpuConfiguration();
            }

            if (!PlayAllIsNeeded())
            {
                return;
            }

            if (_applicationSequencesHelper.FileWasLoadedButNotPlayedBackYet)
            {
                // Set before ForcePlayAll so the clear is applied by the replay in
                // PopulateHistoricalViews, which then resets the configuration.
                _gpuClearConfiguration.SetClearAll();
            }

            ForcePlayAll();
            _applicationSequencesHelper.FileWasLoadedButNotPlayedBackYet = false;
            _applicationSequencesHelper.FirstTransitionFromAcquisition = false;
        }

        /// <summary>
        /// Replays B-scans for all groups, and C-scans too when their data source changed during
        /// acquisition. For time-encoded scans, scrolling is reset for the same data types. The
        /// flag is cleared afterwards, so a second transition replays only B-scans unless the
        /// source changes again.
        /// </summary>
        public void PlayAllWithTransitionAcquisitionToAnalysis()
        {
            // Can't playback all if the data area doesn't allow it, or if cursors are not ready
            if (!CanPlaybackAll())
            {
                return;
            }

            // Test if we need to refresh All Scans and All Readings.

            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableBscanPlaybackFilter.EnableForAllGroups();

            // Starts empty so B-scan data is the only scroll reset unless the C-scan source
            // changed.
            GpuDataType gpuDataType = GpuDataType.None;
            if (_dataSourceHasChangedInAcquisition)
            {
                _playbackFilters.EditableCscanPlaybackFilter.EnableForAllGroups();
                gpuDataType |= GpuDataType.CscanData;
            }

            if (_inspection.IsScanEncoderTime())
            {
                _gpuClearConfiguration.SetResetScrolling(gpuDataType | GpuDataType.BscanData);
            }

            PopulateHistoricalViews();
            _dataSourceHasChangedInAcquisition = false;
        }

        /// <summary>
        /// Skips all gate checks. Minimum thickness readings are cleared before the replay so they
        /// are rebuilt from the replayed data rather than merged with stale values.
        /// </summary>
        public void ForcePlayAll()
        {
            _playbackFilters.EnableHistoricalViewsOnly();
            _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.EnableForAllGroups();

            ClearMinimumThickness();

            if (_inspection.IsScanEncoderTime())
            {
                _gpuClearConfiguration.SetResetScrolling(GpuDataType.BscanData | GpuDataType.CscanData | GpuDataType.Readings | GpuDataType.MinThicknessReadings);
            }

            PopulateHistoricalViews();
        }


        /// <summary>
        /// Snapshot replay at the current cursors, gated by CanPlaybackAt.
        /// </summary>
        public void PlayAtCurrentDataCursor()
        {
            if (!CanPlaybackAt())
            {
                return;
            }

            ForcePlayAtCurrentDataCursor();
        }

        /// <summary>
        /// Ungated variant: the filters are limited to snapshot views and the replay runs at the
        /// current cursor positions.
        /// </summary>
        public void ForcePlayAtCurrentDataCursor()
        {
            _playbackFilters.EnableSnapshotViewsOnly();
            RefreshSnapshotViewsAtCurrentCursor();
        }

        /// <summary>
        /// Runs in two stages. The historical B-scan refresh needs a B-scan in the layout, and is
        /// delayed for total focusing method formations. The snapshot refresh at the cursor follows
        /// at once whenever CanPlaybackAt passes.
        /// </summary>
        public void PlayOnContextChange()
        {
            // Refresh playback on AllWithContextChange
            if (IsBScanPresent() && CanPlaybackAll())
            {
                if (ShouldDelayPlayback())
                {
                    _playAllOnContextChangeTimer.Restart();
                }
                else
                {
                    ProcessPlayOnContextChange();
                }
            }

            // Force immediate playback refresh
            if (!CanPlaybackAt())
            {
                return;
            }

            _playbackFilters.EnableSnapshotViewsOnly();

            // For any type other than Raster, the S-scan and TFM end scan snapshots are filtered
            // out of the immediate refresh.
            if (_inspection.Type.Value != InspectionType.Raster)
            {
                // This call is specific to TFT BScans, hence should not be executed in inspection other than TFT
                _playbackFilters.EditableSScanPlaybackFilter.DisableForAllGroups();
                _playbackFilters.EditableTFMEndScanPlaybackFilter.DisableForAllGroups();
            }

            RefreshSnapshotViewsAtCurrentCursor();
        }

        /// <summary>
        /// Returns early with no current group. Otherwise runs two passes. The first is a
        /// historical C-scan replay, plus minimum thickness for the current group when it was
        /// cleared. The second is a snapshot replay at the cursor of readings, plus A-scan when
        /// forced or gate synchronized.
        /// </summary>
        public void PlayAllWithSoftProcessing(bool forceAscanPlayback, ushort? gateId = null)
        {
            if (_currentGroup == null)
            {
                return;
            }

            // Can't playback all if the data area doesn't allow it, or if cursors are not ready
            if (!CanPlaybackAll())
            {
                return;
            }

            // check the minimum thickness to clear when gate deactivation
            // because we will activate the soft thickness then so the TOF is found
            // (during source processing) so we need to clear the minimum thickness readings so we don't display
            // data that is no longer up to date
            bool isGateInThicknessSource = !gateId.HasValue ||
                                           _currentGroup.ThicknessSource.Value.IsGateInThicknessSource(
                                               gateId.Value);
            bool clearedMintickness = false;
            if (HasMinimumThicknessReading() && isGateInThicknessSource)
            {
                clearedMintickness = true;
                ClearMinimumThickness();
            }

            // Resets all filters so only C-scan, and possibly minimum thickness, reach the
            // historical replay.
            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableCscanPlaybackFilter.EnableForAllGroups();

            if (clearedMintickness)
            {
                _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
            }

            if (_inspection.IsScanEncoderTime())
            {
                _gpuClearConfiguration.SetResetScrolling(GpuDataType.CscanData);
            }

            PopulateHistoricalViews();

            // Can't playback if the data area doesn't allow it, or if cursors are not ready
            if (!CanPlaybackAt())
            {
                return;
            }

            // Filters are reset again so the historical C-scan is not replayed at the cursor in
            // the second pass.
            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableReadingsPlaybackFilter.EnableForAllGroups();

            if (forceAscanPlayback || _currentGroup.HasGateSynchronizationEnabled)
            {
                _playbackFilters.EditableAScanPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
            }

            RefreshSnapshotViewsAtCurrentCursor();
        }

        #endregion

        #region "Single playback strategies"

        /// <summary>
        /// Moves the scan cursor to the last recorded cycle instead of replaying directly. The
        /// cursor's action trigger then calls OnScanDataCursorMoved, which replays at the new
        /// position if cursor events are enabled. The minimum thickness filter is turned off first,
        /// and the current group must be set.
        /// </summary>
        public void PlayLastCycle()
        {
            if (!CanPlaybackAt())
            {
                return;
            }

            _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.DisableForAllGroups();

            using (IDataPlayback dataPlayback = _businessDataArea.CreatePlayback(_playbackFilters, null))
            {
                // For example, a last cycle at 120 mm with a cursor in millimetres stays 120, and
                // a group scan offset of 5 puts the cursor at 125.
                double scanOffsetOfLastCycle =
                    // We need to convert from mm here because the business layer only handles millimeter units by design.
                    UnitUtils.Convert(dataPlayback.GetScanOffsetOfLastCycle(), UnitType.Millimeter, _scanDataCursor.Unit);

                // The offset value is added as read, with no unit conversion.
                double scanOffset = _currentGroup.SourceProbeAssembly.Value.MechanicalSettings.ScanOffset.Value;
                _scanDataCursor.Value = scanOffsetOfLastCycle + scanOffset;
            }
        }

        /// <summary>
        /// Suppresses the cursor-driven replays gated by _enableCursorChangesEvent until
        /// EnableCursorChangesEvent is called.
        /// </summary>
        public void DisableCursorChangesEvent()
        {
            _enableCursorChangesEvent = false;
        }

        public void EnableCursorChangesEvent()
        {
            _enableCursorChangesEvent = true;
        }

        /// <summary>
        /// This function does not move any data. It will just copy the position of the group data cursor onto this dataCursor.
        /// </summary>
        public void MoveDataCursorToCurrentGroupPosition()
        {
            // Assigning the scan cursor fires its trigger, so this can replay through
            // OnScanDataCursorMoved when cursor events are enabled. The index cursor is copied
            // only when writable.
            _scanDataCursor.Value = _currentGroup.ScanDataCursor.Position.Value;
            if (!_indexDataCursor.IsReadOnly)
            {
                _indexDataCursor.Value = _currentGroup.IndexDataCursor.Position.Value;
            }
        }

        /// <summary>
        /// The C-scan replay is limited to groupId, while the minimum thickness readings are
        /// cleared and replayed for the current group.
        /// </summary>
        public void PlayAllCscanForOneGroup(int groupId)
        {
            // Can't playback all if the data area doesn't allow it, or if cursors are not ready
            if (!CanPlaybackAll())
            {
                return;
            }

            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableCscanPlaybackFilter.EnableOnlyForGroupId(groupId);

            if (HasMinimumThicknessReading())
            {
                _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
                ClearMinimumThickness();
            }

            if (_inspection.IsScanEncoderTime())
            {
                _gpuClearConfiguration.SetResetScrolling(GpuDataType.CscanData);
            }

            PopulateHistoricalViews();
        }

        /// <summary>
        /// Called back by the data playback, since RefreshSnapshotViews passes this object as its
        /// no-data reporter. It publishes the empty cycle, marks the cursor as being in no data for
        /// PlayAll, and refreshes the GPU destination's scan configuration when one exists.
        /// </summary>
        public void ReportNoData(uint groupId)
        {
            _emptyCyclePublisher.Publish(groupId);
            _cursorIsInNoData = true;
            GpuLayoutSource.GpuDestination?.UpdateConfigurationForAllScans();
        }

        /// <summary>
        /// Replays at the cursor only for gate-synchronized groups, still gated by CanPlaybackAt.
        /// </summary>
        public void PlayAtIfGateSynchronized()
        {
            if (_currentGroup.HasGateSynchronizationEnabled)
            {
                PlayAtCurrentDataCursor();
            }
        }

        /// <summary>
        /// Like PlayAllWithSoftProcessing, but no C-scan or readings view is enabled. The
        /// historical pass replays only minimum thickness when the group selects it, and the
        /// snapshot pass replays only the current group's A-scan when it is gate synchronized.
        /// </summary>
        public void PlayAllWithSoftProcessingNoDisplay()
        {
            if (!CanPlaybackAll())
            {
                return;
            }

            _playbackFilters.DisableForAllGroups();

            if (HasMinimumThicknessReading())
            {
                _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
                ClearMinimumThickness();
            }

            if (_inspection.IsScanEncoderTime())
            {
                _gpuClearConfiguration.SetResetScrolling(GpuDataType.CscanData);
            }

            PopulateHistoricalViews();

            // Can't playback if the data area doesn't allow it, or if cursors are not ready
            if (!CanPlaybackAt())
            {
                return;
            }

            if (_currentGroup.HasGateSynchronizationEnabled)
            {
                _playbackFilters.DisableForAllGroups();
                _playbackFilters.EditableAScanPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);

                RefreshSnapshotViewsAtCurrentCursor();
            }
        }

        /// <summary>
        /// Guards run in order: playback allowed, group set, cursor events on, minimum thickness
        /// selected. A selection containing only zone types, for example WaveformTminZone alone,
        /// skips the full replay and refreshes only the cursor box.
        /// </summary>
        public void PlayAllWithMinimumThicknessReadings()
        {
            // Can't playback all if the data area doesn't allow it, or if cursors are not ready
            if (!CanPlaybackAll())
            {
                return;
            }

            if (_currentGroup == null)
            {
                return;
            }

            if (!_enableCursorChangesEvent)
            {
                return;
            }

            if (!HasMinimumThicknessReading())
            {
                return;
            }

            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);

            ClearMinimumThickness();

            // Any non-zone minimum thickness reading needs the whole file replayed; zone readings
            // only need the area between the cursors.
            if (IsReadingSelectionHasAny(IsTminReadingType))
            {
                PopulateHistoricalViews();
                return;
            }

            PlayBoxForCurrentGroup();
        }

        /// <summary>
        /// Replays the current group's B-scan inside the box spanned by the scan and index position
        /// accessors.
        /// </summary>
        public void PlayCurrentGroupBetweenCursors()
        {
            // Can't playback all if the data area doesn't allow it, or if cursors are not ready
            if (!CanPlaybackAll())
            {
                return;
            }

            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableBscanPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);

            PlayBoxForCurrentGroup();
        }

        #endregion

        /// <summary>
        /// Called by the scan cursor trigger with the new value, so the value the trigger delivers
        /// is used instead of reading the cursor again.
        /// </summary>
        internal void OnScanDataCursorMoved(double newPosition)
        {
            if (!_enableCursorChangesEvent)
            {
                return;
            }

            // Can't playback if the data area doesn't allow it, or if cursors are not ready
            if (!CanPlaybackAt())
            {
                return;
            }

            _playbackFilters.EnableSnapshotViewsOnly();

            double scanCursorPosition = ConvertModelToBusinessPosition(newPosition, _scanDataCursor.Unit);
            double indexCursorPosition = GetIndexBusinessPosition();

            RefreshSnapshotViews(scanCursorPosition, indexCursorPosition);
        }

        /// <summary>
        /// Raises ClearMinimumThicknessRequested, which every minimum thickness replay path calls
        /// before replaying.
        /// </summary>
        internal void ClearMinimumThickness()
        {
            ClearMinimumThicknessRequested?.Invoke();
        }

        #region "Private Auxilliary Methods"

        /// <summary>
        /// Returns true for a loaded file that has not been replayed yet. After that it returns
        /// true only on the first transition from acquisition when a minimum thickness reading is
        /// selected.
        /// </summary>
        private bool PlayAllIsNeeded()
        {
            // Check if it is the first play all of the file
            if (_applicationSequencesHelper.FileWasLoadedButNotPlayedBackYet)
            {
                return true;
            }

            return _applicationSequencesHelper.FirstTransitionFromAcquisition && HasMinimumThicknessReading();
        }

        private void RefreshSnapshotViewsAtCurrentCursor()
        {
            // Both cursor values are converted to millimetres before the replay.
            double scanCursorPosition = GetScanBusinessPosition();
            double indexCursorPosition = GetIndexBusinessPosition();
            RefreshSnapshotViews(scanCursorPosition, indexCursorPosition);
        }

        /// <summary>
        /// Pushes the playback index position to the B-scan configurations before the playback is
        /// created, then waits for the full replay. The GPU clear configuration is applied during
        /// this replay and then reset to default, so a pending clear never leaks into the next
        /// command.
        /// </summary>
        private void PopulateHistoricalViews()
        {
            SetPlaybackIndexPositionInPipelineConfiguration();

            using (IDataPlayback dataPlayback = _businessDataArea.CreatePlayback(_playbackFilters, _gpuClearConfiguration))
            {
                NotifyPlaybackTracker(PlaybackType.PlayAll);
                WaitForCommand(dataPlayback.ReplayAll());
            }
            _gpuClearConfiguration.ResetToDefault();
        }

        /// <summary>
        /// Requires InitializeScanIndexPositionAccessor. Reference and Measure are converted to
        /// millimetres and ordered on each axis. For example, a scan reference of 80 and a measure
        /// of 20 give a box from 20 to 80, whichever cursor is ahead.
        /// </summary>
        private void PlayBoxForCurrentGroup()
        {
            // Can't playback all if the data area doesn't allow it, or if cursors are not ready
            if (!CanPlaybackAll())
            {
                return;
            }

            // Can't playback if the data area doesn't allow it
            if (!CanPlayBack.Invoke())
            {
                return;
            }

            // get top left corner of the rectangle
            double scanStart = ConvertModelToBusinessPosition(_scanAxisPositionAccessor.Reference.Value, _scanAxisPositionAccessor.Reference.Unit);
            double scanEnd = ConvertModelToBusinessPosition(_scanAxisPositionAccessor.Measure.Value, _scanAxisPositionAccessor.Measure.Unit);
            double indexStart = ConvertModelToBusinessPosition(_indexAxisPositionAccessor.Reference.Value, _indexAxisPositionAccessor.Reference.Unit);
            double indexEnd = ConvertModelToBusinessPosition(_indexAxisPositionAccessor.Measure.Value, _indexAxisPositionAccessor.Measure.Unit);

            double verticalLeftTopPositionScanBusinessPosition = Math.Min(scanStart, scanEnd);
            double verticalRightBottomPositionScanBusinessPosition = Math.Max(scanStart, scanEnd);
            double verticalLeftTopPositionIndexBusinessPosition = Math.Min(indexStart, indexEnd);
            double verticalRightBottomPositionIndexBusinessPosition = Math.Max(indexStart, indexEnd);

            RefreshBoxForCurrentGroup(verticalLeftTopPositionScanBusinessPosition,
                verticalRightBottomPositionScanBusinessPosition,
                verticalLeftTopPositionIndexBusinessPosition,
                verticalRightBottomPositionIndexBusinessPosition);
        }

        /// <summary>
        /// Replays the snapshot views at one position, passing this object so empty cycles reach
        /// ReportNoData. No GPU clear configuration is passed and no command is waited on.
        /// </summary>
        private void RefreshSnapshotViews(double scan, double index)
        {
            using (IDataPlayback dataPlayback = _businessDataArea.CreatePlayback(_playbackFilters, null))
            {
                NotifyPlaybackTracker(PlaybackType.PlayAt, scan, index);
                IEnumerable<uint> groupIds = GetSnapshotGroupIds();
                dataPlayback.ReplayAtPosition(scan, index, this, groupIds);
            }
        }

        /// <summary>
        /// We need to build a group id list because the current ones configured in GPU may be of a different type (ex. readings)
        /// </summary>
        private IEnumerable<uint> GetSnapshotGroupIds()
        {
            List<uint> ids = new List<uint>();
            foreach (PipelineConfigurationKey key in _businessPipelineConfigurator.TotalFocusingMethodEndScanData.Keys)
            {
                ids.Add(key.GroupId);
            }
            foreach (PipelineConfigurationKey key in _businessPipelineConfigurator.SingleContextAScan.Keys)
            {
                ids.Add(key.GroupId);
            }
            foreach (PipelineConfigurationKey key in _businessPipelineConfigurator.AScanFormations.Keys)
            {
                ids.Add(key.GroupId);
            }
            foreach (PipelineConfigurationKey key in _businessPipelineConfigurator.SingleContextCScanData.Keys)
            {
                ids.Add(key.GroupId);
            }
            return ids.Distinct();
        }

        /// <summary>
        /// Box replay for the current group only. It waits for completion and reports the box
        /// corners to the tracker.
        /// </summary>
        private void RefreshBoxForCurrentGroup(double scanStart, double scanEnd, double indexStart, double indexEnd)
        {
            using (IDataPlayback dataPlayback = _businessDataArea.CreatePlayback(_playbackFilters, null))
            {
                NotifyPlaybackTracker(PlaybackType.PlayAll, scanStart, indexStart, scanEnd, indexEnd);
                WaitForCommand(dataPlayback.ReplayBoxForCurrentGroup(scanStart, scanEnd, indexStart, indexEnd, _currentGroup.ID));
            }
        }

        /// <summary>
        /// Leaves the filters on historical views only; PlayAll then continues with its own checks
        /// and filter setup.
        /// </summary>
        private void UpdateGpuConfiguration()
        {
            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EnableHistoricalViewsOnly();

            using (IDataPlayback dataPlayback = _businessDataArea.CreatePlayback(_playbackFilters, null))
            {
                dataPlayback.UpdateGpuConfiguration();
            }
        }

        /// <summary>
        /// The new position is ignored: the shared handler reads _indexDataCursor.Value, so
        /// volumetric cursor moves take the same path as inspection index changes.
        /// </summary>
        private void OnVolumetricIndexDataCursorMoved(double newPosition)
        {
            OnPlaybackIndexPositionChanged(_volumetricIndexCursor, new PropertyChangedEventArgs(nameof(_volumetricIndexCursor.Value)));
        }

        /// <summary>
        /// Delays only when a B-scan is present and the formation is TotalFocusingMethod. Otherwise
        /// it processes the move at once, using the index data cursor's current value.
        /// </summary>
        private void OnPlaybackIndexPositionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_enableCursorChangesEvent)
            {
                return;
            }

            // Skip batch playback processing if it is cancelled
            if (ShouldPlayAllOnIndexDataCursorMove() && ShouldDelayPlayback())
            {
                _playAllOnIndexCursorMoveTimer.Restart();
                return;
            }

            ProcessPlaybackOnIndexCursorMove(_indexDataCursor.Value);
        }

        /// <summary>
        /// The timer is stopped first so one restart yields exactly one replay.
        /// </summary>
        private void OnPlayAllOnIndexCursorMoveTimerElapsed(object sender, EventArgs e)
        {
            _playAllOnIndexCursorMoveTimer.Stop();
            ProcessPlaybackOnIndexCursorMove(_indexDataCursor.Value);
        }

        /// <summary>
        /// The timer is stopped first so one restart yields exactly one context-change replay.
        /// </summary>
        private void OnPlayAllOnContextChangeTimerElapsed(object sender, EventArgs e)
        {
            _playAllOnContextChangeTimer.Stop();
            ProcessPlayOnContextChange();
        }

        private double GetScanBusinessPosition()
        {
            return ConvertModelToBusinessPosition(_scanDataCursor.Value, _scanDataCursor.Unit);
        }

        private double GetIndexBusinessPosition()
        {
            return ConvertModelToBusinessPosition(_indexDataCursor.Value, _indexDataCursor.Unit);
        }

        /// <summary>
        /// A missing layout counts as having no B-scan, which turns off the historical B-scan
        /// paths.
        /// </summary>
        private bool IsBScanPresent()
        {
            ILayout layout = _currentLayoutAccessor();
            if (layout == null)
            {
                return false;
            }

            return layout.GetScansOfType<IBScan>().Any();
        }

        /// <summary>
        /// This method call both can playback from business data area and the command manager.
        /// </summary>
        private bool CanPlaybackAll()
        {
            // Can't playback if the data area doesn't allow it
            if (!_businessDataArea.CanPlayback.Value)
            {
                return false;
            }

            return CanPlayBack.Invoke();
        }

        /// <summary>
        /// This method call both can playback from business data area and the command manager.
        /// </summary>
        private bool CanPlaybackAt()
        {
            // Can't playback if the data area doesn't allow it
            if (!_businessDataArea.CanPlayback.Value)
            {
                return false;
            }

            // We need to be able to playback at our cursor(s) before we perform a playback
            if (!CursorsAreReady())
            {
                return false;
            }

            return CanPlayBack.Invoke();
        }

        /// <summary>
        /// Optimization: we shall not re-do all the views again if the cursors are not ready.
        /// </summary>
        private bool CursorsAreReady()
        {
            return _scanDataCursor != null && _indexDataCursor != null && _volumetricIndexCursor != null;
        }

        /// <summary>
        /// It is only when playing back the whole Acquisition file that we need to refresh the playback after delay to avoid spending
        /// too much time processing playback that may be cancelled shortly after.
        /// </summary>
        private bool ShouldDelayPlayback()
        {
            return _currentGroup.FormationSettings.Type.Value == FormationType.TotalFocusingMethod &&
                   !DebugOptions.DisableDelayPlayback;
        }

        /// <summary>
        /// Replays B-scans for all groups. For Raster inspections with a B-scan in the layout, the
        /// current group's B-scan history is cleared first.
        /// </summary>
        private void ProcessPlayOnContextChange()
        {
            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableBscanPlaybackFilter.EnableForAllGroups();

            if (ShouldClearBscan())
            {
                // Clear the BScan history at the current group if the inspection type is TFT
                _gpuClearConfiguration.SetClear(GpuDataType.BscanData, _currentGroup.ID);
            }

            if (_inspection.IsScanEncoderTime())
            {
                _gpuClearConfiguration.SetResetScrolling(GpuDataType.BscanData);
            }

            PopulateHistoricalViews();
        }

        /// <summary>
        /// The old observable is unhooked before the new one is fetched, so only one observable
        /// ever calls OnPlaybackIndexPositionChanged. A null observable leaves none subscribed, and
        /// AcceptAll is pushed.
        /// </summary>
        private void UpdatePlaybackIndexPositionReference()
        {
            if (_observablePlaybackIndexPosition != null)
            {
                _observablePlaybackIndexPosition.PropertyChanged -= OnPlaybackIndexPositionChanged;
            }

            _observablePlaybackIndexPosition = _inspection.PlaybackIndexPosition;
            if (_observablePlaybackIndexPosition != null)
            {
                _observablePlaybackIndexPosition.PropertyChanged += OnPlaybackIndexPositionChanged;
            }

            SetPlaybackIndexPositionInPipelineConfiguration();
        }

        /// <summary>
        /// First replays B-scan history when a B-scan is shown, clearing the current group's B-scan
        /// first. It then refreshes the snapshot views at the scan cursor and the given index, with
        /// B-scan and minimum thickness filtered out.
        /// </summary>
        private void ProcessPlaybackOnIndexCursorMove(double indexCursorPosition)
        {
            if (ShouldPlayAllOnIndexDataCursorMove())
            {
                _playbackFilters.EnableHistoricalViewsOnly();

                _gpuClearConfiguration.SetClear(GpuDataType.BscanData, _currentGroup.ID);

                if (_inspection.IsScanEncoderTime())
                {
                    _gpuClearConfiguration.SetResetScrolling(GpuDataType.BscanData);
                }

                PopulateHistoricalViews();
            }

            // Can't playback if the data area doesn't allow it, or if cursors are not ready
            if (CanPlaybackAt())
            {
                _playbackFilters.EnableSnapshotViewsOnly();
                _playbackFilters.EditableBscanPlaybackFilter.DisableForAllGroups();
                _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.DisableForAllGroups();

                double scanCursorPosition = GetScanBusinessPosition();
                double indexBusinessPosition = ConvertModelToBusinessPosition(indexCursorPosition, _indexDataCursor.Unit);

                RefreshSnapshotViews(scanCursorPosition, indexBusinessPosition);
            }
        }

        private bool HasMinimumThicknessReading()
        {
            // True when any selected reading is a Tmin or Tmin zone type.
            return IsReadingSelectionHasAny(IsMinimumThicknessReadingType);

        }

        /// <summary>
        /// Scans every list in the current group's reading selection and stops at the first reading
        /// that matches the predicate.
        /// </summary>
        private bool IsReadingSelectionHasAny(Func<ReadingType, bool> readingTypePredicate)
        {

            foreach (IObservableReadOnlyList<IChoiceProperty<ReadingType>> currentReadings in
                _currentGroup.Readings.ReadingSelection.AvailableValues)
            {
                if (currentReadings.Any(currentReadingType => readingTypePredicate(currentReadingType.Value)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// NaN marks coordinates that do not apply: full replays pass none, and cursor replays pass
        /// only a scan and index start.
        /// </summary>
        private void NotifyPlaybackTracker(PlaybackType type, double scanStart = double.NaN, double indexStart = double.NaN, double scanEnd = double.NaN, double indexEnd = double.NaN)
        {
            PlayBackTracker?.Invoke(new PlaybackTrackerEventArgs
            {
                PlaybackType = type,
                ScanStart = scanStart,
                ScanEnd = scanEnd,
                IndexStart = indexStart,
                IndexEnd = indexEnd
            });
        }

        /// <summary>
        /// True only when playback is allowed and the layout holds a B-scan.
        /// </summary>
        private bool ShouldPlayAllOnIndexDataCursorMove()
        {
            // Can't playback all if the data area doesn't allow it, or if cursors are not ready
            if (!CanPlaybackAll())
            {
                return false;
            }

            // Can't playback if the data area doesn't allow it
            if (!CanPlayBack.Invoke())
            {
                return false;
            }

            return IsBScanPresent();
        }

        // Legacy doesn't allow the playback of historical B-Scan if no data cursor is present. (_observablePlaybackIndexPosition is not null when _inspection is not null)
        private void SetPlaybackIndexPositionInPipelineConfiguration()
        {
            // With no observable, AcceptAll is sent to every B-scan configuration.
            long playbackIndexPositionValue = _observablePlaybackIndexPosition?.Value ?? AcceptAll;

            foreach (PipelineConfigurationKey pipelineConfigurationKey in _businessPipelineConfigurator.BScanDatas.Keys)
            {
                _businessPipelineConfigurator.BScanDatas[pipelineConfigurationKey].SetIndexPosition(playbackIndexPositionValue);
            }
        }

        /// <summary>
        /// True only for Raster inspections whose layout has a B-scan.
        /// </summary>
        private bool ShouldClearBscan()
        {
            if (!IsBScanPresent())
            {
                return false;
            }
            return _inspection.Type.Value == InspectionType.Raster;
        }

        /// <summary>
        /// Every position sent to the business layer passes through here, so cursor values in any
        /// unit arrive in millimetres.
        /// </summary>
        private static double ConvertModelToBusinessPosition(double modelValue, UnitType sourceUnit)
        {
            return UnitUtils.Convert(modelValue, sourceUnit, UnitType.Millimeter);
        }

        /// <summary>
        /// Combines both predicates, so zone and non-zone minimum thickness readings both count.
        /// </summary>
        private static bool IsMinimumThicknessReadingType(ReadingType readingType)
        {
            return IsTminReadingType(readingType) || IsTminZoneReadingType(readingType);
        }

        /// <summary>
        /// Only these four reading types count as Tmin readings.
        /// </summary>
        private static bool IsTminReadingType(ReadingType readingType)
        {
            switch (readingType)
            {
                // Tmin all cases
                case ReadingType.WaveformTmin:
                case ReadingType.RForceTmin:
                case ReadingType.RFineTmin:
                case ReadingType.AFineTmin:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only these four reading types count as Tmin zone readings.
        /// </summary>
        private static bool IsTminZoneReadingType(ReadingType readingType)
        {
            switch (readingType)
            {
                case ReadingType.WaveformTminZone:
                case ReadingType.RForceTminZone:
                case ReadingType.RFineTminZone:
                case ReadingType.AFineTminZone:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A null command leaves nothing to wait on. Otherwise this blocks until the command
        /// finishes, then disposes it.
        /// </summary>
        private static void WaitForCommand(IPlaybackCommand playbackCommand)
        {
            if (playbackCommand == null)
            {
                return;
            }

            using (playbackCommand)
            {
                playbackCommand.Wait();
            }
        }

        /// <summary>
        /// Throws from the constructor unless DebugOptions.UseNewBCSPipeline is set.
        /// </summary>
        private static void EnsureUseNewBCSPipeline()
        {
            if (!DebugOptions.UseNewBCSPipeline)
            {
                throw new InvalidOperationException("This hould be used only with new pipeline");
            }
        }

        #endregion




        /// <summary>
        /// Later source changes outside acquisition overwrite the flag with false.
        /// </summary>
        public void OnCScanDataSourceChanged()
        {
            _dataSourceHasChangedInAcquisition = _stateMachine.CurrentState == State.Acquisition;
        }
    }
}
