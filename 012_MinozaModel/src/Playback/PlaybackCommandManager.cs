/*
 * Replays recorded cycle data into the inspection views. Each entry point sets up the shared
 * playback filters, either as historical views over the whole file or a box, or as snapshot views
 * at the data cursors. It then opens a playback on the business data area and replays all, a box
 * or one position. Shared state includes the filters, the GPU clear configuration, the DataInGpu
 * tracker, the per-group context ids and the change flags. Setup parameter changes made during
 * acquisition are stored and replayed on the switch to analysis, and cursor-driven full replays of
 * TFM groups are held back by a dispatcher timer. Call Initialize, the accessor and cursor
 * initializers, SetFileAccess and SetCurrentGroup before playing back, and assign CanPlayBack,
 * whose default refuses all playback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Playback;
using Minoza.DataComponent;
using Minoza.DataLayerToolbox.Tools;
using Minoza.Diagnostics;
using Minoza.Model.Inspection;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Position;
using Minoza.Model.Reading;
using Minoza.Model.Tool.Timer;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.RAWCycleDataFile.RawCycleFile;
using CycleDataFile = Minoza.DataComponent.IRawCycleFile;
using File = Minoza.Model.File;

namespace Minoza.Model.Playback
{
    internal sealed class PlaybackCommandManager : IInternalPlaybackCommandManager, IPlaybackCommandManager, IDebugMenuPlaybackCommand, IDisposable, INoDataReporter
    {
        /// <summary>
        /// Sentinel passed to each B-scan data configurator's SetIndexPosition when the inspection
        /// exposes no playback index position.
        /// </summary>
        const long AcceptAll = long.MinValue;
        /// <summary>
        /// Cursor moves collected while the delay timer runs. OnDelayPlaybackTimerElapsed reads
        /// them and then resets them to None. MovedInScanAxis is set by a context change, not by
        /// the scan cursor handler.
        /// </summary>
        [Flags]
        internal enum CursorChanges
        {
            None = 0,
            MovedInScanAxis = 1 << 0,
            MovedInIndexAxis = 1 << 1,
        }
        /// <summary>
        /// Per-group record of setup parameters changed during acquisition. On the switch to
        /// analysis, each set flag enables the matching filter for that group in one combined
        /// replay.
        /// </summary>
        [Flags]
        internal enum SetupParamChangedInAcquisition
        {
            None = 0,
            Cscan = 1 << 0,
            Bscan = 1 << 1,
            BscanMerged = 1 << 2,
            TfmGateTop = 1 << 3,
            TfmGateSide = 1 << 4,
        }

        /// <summary>
        /// Puts a command into the shared slot for the life of a using block, so Cancel can find
        /// it, and writes null back on Dispose.
        /// </summary>
        private sealed class ScopedCommand : IDisposable
        {
            private Atomic<IPlaybackCommand> _currentCommand;

            public ScopedCommand(Atomic<IPlaybackCommand> currentCommand, IPlaybackCommand command)
            {
                _currentCommand = currentCommand;
                _currentCommand.Write(command);
            }

            public void Dispose()
            {
                _currentCommand.Write(null);
                _currentCommand = null;
            }
        }

        /// <summary>
        /// Raised just before every replay, with the playback type and the bounds used (NaN where
        /// unused).
        /// </summary>
        public event PlaybackTrackerEventHandler PlayBackTracker;

        /// <summary>
        /// Debounce interval: each Restart pushes the delayed replay 500 ms past the latest change.
        /// </summary>
        private static readonly TimeSpan PlayAllDelay = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// With more than one group, a file whose original version compares below this gets no fast
        /// B-scan.
        /// </summary>
        private static readonly RAWCycleDataFile.RawCycleFile.VersionInfo FastBscanMinVersion = new RAWCycleDataFile.RawCycleFile.VersionInfo("5.13.0.943");

        /// <summary>
        /// Holds the command WaitForCommand is blocked on, or null; Cancel reads and clears it.
        /// </summary>
        private readonly Atomic<IPlaybackCommand> _currentCommand = new Atomic<IPlaybackCommand>(null);
        private readonly IDataAreaWithPlayback _businessDataArea;
        private readonly Func<ILayout> _currentLayoutAccessor;
        private readonly EmptyCyclePublisher _emptyCyclePublisher;
        private readonly ApplicationSequencesHelper _applicationSequencesHelper;
        private readonly IEditablePlaybackFilters _playbackFilters;
        private readonly IGpuClearConfiguration _gpuClearConfiguration;
        private readonly DisposableComposite _disposables;
        private readonly IContextGroupList _businessGroups;
        private readonly IDispatcherTimer _onDelayPlaybackTimer;
        /// <summary>
        /// Tracks what B-scan data the GPU holds. In raster it is keyed by index position,
        /// otherwise by context ids. It is reset on a new file, on the switch to analysis and on a
        /// group list change.
        /// </summary>
        private readonly DataInGpu _dataInGpu;
        /// <summary>
        /// Group ID to current context ID. Every entry starts at uint.MaxValue until
        /// OnCurrentContextChanged stores a real one. Rebuilding the map drops the stored ids.
        /// </summary>
        private Dictionary<uint, uint> _currentContextId;
        private File.IFileAccess _fileAccess;
        private INumericProperty<double> _scanDataCursor;
        private INumericProperty<double> _indexDataCursor;
        private IInternalStateMachine _stateMachine;
        private IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private IInternalInspection _inspection;
        private IObservableValue<long> _observablePlaybackIndexPosition;
        private IPositionPairWithDelta _scanAxisPositionAccessor;
        private IPositionPairWithDelta _indexAxisPositionAccessor;
        private IInternalGroup _currentGroup;
        private INumericProperty<double> _volumetricIndexCursor;
        /// <summary>
        /// Set by ReportNoData; once true, PlayAll refreshes the GPU configuration before deciding
        /// whether to replay.
        /// </summary>
        private bool _cursorIsInNoData = false;

        /// <summary>
        /// Keyed by group id; filled only while in acquisition and cleared by
        /// PlayAllWithTransitionAcquisitionToAnalysis.
        /// </summary>
        internal Dictionary<int, SetupParamChangedInAcquisition> SetupParamsChangedInAcquisitions { get; }
        internal CursorChanges CursorChanged { get; private set; }
        internal bool StateIsAcquisition => (_stateMachine as IReadOnlyStateMachine)?.CurrentState == State.Acquisition;
        internal bool InspectionIsRaster => _inspection?.Type?.Value == InspectionType.Raster;
        /// <summary>
        /// Recomputed from the file by UpdateCanUseFastBscanFlag on a first play of a loaded file
        /// and on the switch to analysis; cleared on Dispose.
        /// </summary>
        internal bool CanUseFastBscan { get; private set; }
        internal int GroupCount => _businessGroups.Count;
        internal IDataInGpu DataInGpu => _dataInGpu;
        /// <summary>
        /// External gate checked after the data area's own CanPlayback flag by CanPlaybackAll and
        /// CanPlaybackAt.
        /// </summary>
        public Func<bool> CanPlayBack { private get; set; }

        /// <summary>
        /// Wires the debounce timer to its handler, builds the GPU tracker and context ids from the
        /// current groups, and follows later changes to the group list.
        /// </summary>
        public PlaybackCommandManager(IDataAreaWithPlayback businessDataArea, Func<ILayout> currentLayoutAccessor,
            EmptyCyclePublisher emptyCyclePublisher, IEditablePlaybackFilters playbackFilters,
            IDispatcherTimerFactory dispatcherTimerFactory, ApplicationSequencesHelper applicationSequencesHelper,
            IGpuClearConfiguration gpuClearConfiguration, IContextGroupList groups)
        {
            businessDataArea.ThrowIfNull(nameof(businessDataArea));
            currentLayoutAccessor.ThrowIfNull(nameof(currentLayoutAccessor));
            emptyCyclePublisher.ThrowIfNull(nameof(emptyCyclePublisher));
            dispatcherTimerFactory.ThrowIfNull(nameof(dispatcherTimerFactory));
            applicationSequencesHelper.ThrowIfNull(nameof(applicationSequencesHelper));
            gpuClearConfiguration.ThrowIfNull(nameof(gpuClearConfiguration));
            groups.ThrowIfNull(nameof(groups));
            _businessDataArea = businessDataArea;
            _currentLayoutAccessor = currentLayoutAccessor;
            _emptyCyclePublisher = emptyCyclePublisher;
            _playbackFilters = playbackFilters;
            _applicationSequencesHelper = applicationSequencesHelper;
            _disposables = new DisposableComposite();
            _onDelayPlaybackTimer = dispatcherTimerFactory.CreateNew(PlayAllDelay);
            _onDelayPlaybackTimer.Tick += OnDelayPlaybackTimerElapsed;
            _gpuClearConfiguration = gpuClearConfiguration;
            _businessGroups = groups;
            // Until a caller assigns a real gate, every playback path stops at this check.
            CanPlayBack = ()=> { return false; };

            SetupParamsChangedInAcquisitions = new Dictionary<int, SetupParamChangedInAcquisition>();
            _dataInGpu = new DataInGpu(groups);
            _currentContextId = CreateCurrentContextIds(_businessGroups);
            _businessGroups.CollectionChanged += OnBusinessGroupsChanged;
        }

        /// <summary>
        /// Maps every group to uint.MaxValue, meaning no context seen yet; a duplicate group ID
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private static Dictionary<uint, uint> CreateCurrentContextIds(IContextGroupList groups)
        {
            var currentContextIds = new Dictionary<uint, uint>();
            foreach (var contextGroup in groups)
                currentContextIds.Add(contextGroup.ID, uint.MaxValue);
            return currentContextIds;
        }

        private void OnBusinessGroupsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A group added or removed after the start is tracked from then on, as after a reset on
            // entering analysis.
            _dataInGpu.Reset(_businessGroups);
            // Context ids stored before the change are lost; each group is back at uint.MaxValue.
            _currentContextId = CreateCurrentContextIds(_businessGroups);
        }

        /// <summary>
        /// Detaches from the inspection, the observable index position, the group list, the cursor
        /// triggers and the timer. Playback methods must not be called afterwards, since
        /// CanPlayBack is null then.
        /// </summary>
        public void Dispose()
        {
            CanUseFastBscan = false;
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
            
            _businessGroups.CollectionChanged -= OnBusinessGroupsChanged;
            // Disposing detaches the cursor triggers; clearing drops them so a later Dispose does
            // not reach them again.
            _disposables.Dispose();
            _disposables.Clear();
            CanPlayBack = null;
            _stateMachine = null;
            _businessPipelineConfigurator = null;
            _scanAxisPositionAccessor = null;
            _indexAxisPositionAccessor = null;
            _currentGroup = null;

            _onDelayPlaybackTimer.Stop();
            _onDelayPlaybackTimer.Tick -= OnDelayPlaybackTimerElapsed;
        }

        /// <summary>
        /// _businessPipelineConfigurator must be assigned before
        /// UpdatePlaybackIndexPositionReference runs, because that call pushes the index position
        /// into the configurator's B-scan data right away.
        /// </summary>
        public void Initialize(IInternalStateMachine stateMachine, IBusinessPipelineConfigurator businessPipelineConfigurator, IInternalInspection inspection)
        {
            _stateMachine = stateMachine;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _inspection = inspection;
            _inspection.PlaybackIndexPositionPropertyChanged += UpdatePlaybackIndexPositionReference;
            UpdatePlaybackIndexPositionReference();
        }

        /// <summary>
        /// These position pairs give the reference and measure corners of the box replayed by
        /// PlayBoxForCurrentGroup.
        /// </summary>
        public void InitializeScanIndexPositionAccessor(IPositionPairWithDelta scanAxisPositionAccessor,
            IPositionPairWithDelta indexAxisPositionAccessor)
        {
            scanAxisPositionAccessor.ThrowIfNull(nameof(scanAxisPositionAccessor));
            indexAxisPositionAccessor.ThrowIfNull(nameof(indexAxisPositionAccessor));
            _scanAxisPositionAccessor = scanAxisPositionAccessor;
            _indexAxisPositionAccessor = indexAxisPositionAccessor;
        }

        /// <summary>
        /// Only the first call with non-null scan and index cursors takes effect; later calls still
        /// validate their arguments and then return. The index cursor gets no trigger here.
        /// </summary>
        public void InitializeDataCursors(INumericProperty<double> scanDataCursor, INumericProperty<double> indexDataCursor,
            INumericProperty<double> volumetricIndexCursor)
        {
            scanDataCursor.ThrowIfNull(nameof(scanDataCursor));
            indexDataCursor.ThrowIfNull(nameof(indexDataCursor));
            if (_scanDataCursor != null || _indexDataCursor != null)
                return;
            _scanDataCursor = scanDataCursor;
            // Scan cursor moves reach OnScanDataCursorMoved; the trigger is kept in _disposables
            // so Dispose detaches it.
            var propertyChangeActionTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_scanDataCursor, OnScanDataCursorMoved);
            _disposables.Add(propertyChangeActionTrigger);
            _indexDataCursor = indexDataCursor;
            _volumetricIndexCursor = volumetricIndexCursor;
            // Volumetric index cursor moves take the same path as a change of the inspection's
            // playback index position.
            var volumetricIndexPropertyChangeActionTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_volumetricIndexCursor,
                    OnVolumetricIndexDataCursorMoved);
            _disposables.Add(volumetricIndexPropertyChangeActionTrigger);
        }

        /// <summary>
        /// One-time assignment: null throws, and a second assignment throws
        /// InvalidOperationException.
        /// </summary>
        public void SetFileAccess(File.IFileAccess fileAccess)
        {
            fileAccess.ThrowIfNull(nameof(fileAccess));
            if (_fileAccess != null)
                throw new InvalidOperationException("It is not possible to assign an file access twice.");
            _fileAccess = fileAccess;
        }

        /// <summary>
        /// A null group is ignored and the current group stays as it was.
        /// </summary>
        public void SetCurrentGroup(IInternalGroup group)
        {
            if (group == null)
                return;
            // In analysis the index data cursor is in the current group's first-beam frame (as
            // MoveDataCursorToCurrentGroupPosition puts it): the group chosen takes it into its own.
            var previousOffset = GetFirstBeamToZeroIndexOffsetInIndexUnit();
            _currentGroup = group;
            // Example: the old group's offset is 2, the new one's is 5 and the cursor is 10, so
            // the cursor becomes 13. Outside analysis, or with a read-only cursor, the value is
            // left alone.
            if ((_stateMachine as IReadOnlyStateMachine)?.CurrentState == State.Analysis && !_indexDataCursor.IsReadOnly)
                _indexDataCursor.Value += GetFirstBeamToZeroIndexOffsetInIndexUnit() - previousOffset;
        }

        /// <summary>
        /// Never true in acquisition. Always true for a loaded file not yet played. True after the
        /// first switch from acquisition when the group has a minimum thickness reading. Otherwise
        /// true only when neither fast B-scan is available nor the GPU B-scan matches the current
        /// position or contexts. The group's readings are read only when
        /// FirstTransitionFromAcquisition is set.
        /// </summary>
        public bool IsPlayAllNeeded()
        {
            return !(StateIsAcquisition || (!_applicationSequencesHelper.FileWasLoadedButNotPlayedBackYet &&
                                            (!_applicationSequencesHelper.FirstTransitionFromAcquisition ||
                                             !HasMinimumThicknessReading()) && (CanUseFastBscan || IsBscanInGpuUpToDate())));
        }

        /// <summary>
        /// The slot is read and cleared, so a second call for the same command returns false. True
        /// is returned even when the command is no longer running, in which case no cancel is
        /// requested.
        /// </summary>
        public bool Cancel()
        {
            var playbackCommand = _currentCommand.ReadAndReset();
            if (playbackCommand == null)
                return false;
            if (playbackCommand.IsDisposed)
                return false;

            if (playbackCommand.Status == CommandStatus.Running)
                playbackCommand.RequestCancel();

            return true;
        }

        /// <summary>
        /// Full replay of the historical views. On the first play after a file load, all GPU and
        /// cursor tracking is reset first.
        /// </summary>
        public void PlayAll()
        {
            if (!CanPlaybackAll())
                return;

            // After a no-data report the GPU configuration is rebuilt, even when the replay below
            // turns out not to be needed.
            if (_cursorIsInNoData)
                UpdateGpuConfiguration();

            if (!IsPlayAllNeeded()) return;
            // First play of a new file: fast B-scan eligibility, debounce flags, GPU clear state,
            // GPU tracking and context ids are all taken from the new file and groups.
            if (_applicationSequencesHelper.FileWasLoadedButNotPlayedBackYet)
            {
                UpdateCanUseFastBscanFlag();
                DisplayFileVersion(_fileAccess?.RawCycleFile);
                CursorChanged = CursorChanges.None;
                _gpuClearConfiguration.SetClearAllAndResetScrolling();
                _dataInGpu.Reset(_businessGroups);
                _currentContextId = CreateCurrentContextIds(_businessGroups);
                // The transition to analysis placed the index data cursor for the group current
                // before the file's setup came in; it goes on the loaded group's first beam, where
                // a pause at the index encoder's zero puts it, without a replay of its own.
                _enableCursorChangesEvent = false;
                _indexDataCursor.Value = GetFirstBeamToZeroIndexOffsetInIndexUnit();
                _enableCursorChangesEvent = true;
            }
            ForcePlayAll();
            // Both sequence flags are cleared, so later PlayAll calls depend only on state and on
            // the GPU tracker.
            _applicationSequencesHelper.FileWasLoadedButNotPlayedBackYet = false;
            _applicationSequencesHelper.FirstTransitionFromAcquisition = false;
        }

        /// <summary>
        /// Replays, on the switch to analysis, only what the setup changes during acquisition
        /// require. GPU tracking is first set as if B-scan data of all groups were in place.
        /// </summary>
        public void PlayAllWithTransitionAcquisitionToAnalysis()
        {
            if (!CanPlaybackAll())
                return;
            UpdateCanUseFastBscanFlag();
            UpdateCurrentContextIdAfterTransitionFromAcquisitionToAnalysis();
            UpdateDataInGpuAfterTransitionFromAcquisitionToAnalysis();

            _playbackFilters.DisableForAllGroups();
            bool historicalViewEnabled = false;
            // Raster TFM always replays the TFM side view and side gate for all groups, whatever
            // was changed.
            if (InspectionIsRaster && IsTfm())
            {
                _playbackFilters.EditableTFMSidePlaybackFilter.EnableForAllGroups();
                _playbackFilters.EditableTFMSideGatePlaybackFilter.EnableForAllGroups();
                historicalViewEnabled = true;
            }
            // Each group's flags enable only their own filters, and all of them go into one shared
            // replay below.
            foreach (var groupId in SetupParamsChangedInAcquisitions.Keys)
            {
                if (SetupParamsChangedInAcquisitions[groupId].HasFlag(SetupParamChangedInAcquisition.Bscan))
                {
                    _playbackFilters.EditableBscanPlaybackFilter.UseFastBscan = false;
                    _playbackFilters.EditableBscanPlaybackFilter.EnableOnlyForGroupId(groupId);
                    // ShouldClearBscan is true only for raster with a B-scan in the layout; the
                    // clear targets the current group's B-scan GPU data.
                    if (ShouldClearBscan())
                        _gpuClearConfiguration.SetClear(GpuDataType.BscanData, _currentGroup.ID);
                    historicalViewEnabled = true;
                }
                if (SetupParamsChangedInAcquisitions[groupId].HasFlag(SetupParamChangedInAcquisition.BscanMerged))
                {
                    _playbackFilters.EditableBscanMergedPlaybackFilter.UseFastBscan = false;
                    _playbackFilters.EditableBscanMergedPlaybackFilter.EnableOnlyForGroupId(groupId);
                    historicalViewEnabled = true;
                }
                if (SetupParamsChangedInAcquisitions[groupId].HasFlag(SetupParamChangedInAcquisition.Cscan))
                {
                    _playbackFilters.EditableCscanPlaybackFilter.EnableOnlyForGroupId(groupId);
                    historicalViewEnabled = true;
                }
                if (SetupParamsChangedInAcquisitions[groupId].HasFlag(SetupParamChangedInAcquisition.TfmGateTop))
                {
                    _playbackFilters.EditableTFMTopGatePlaybackFilter.EnableOnlyForGroupId(groupId);
                    historicalViewEnabled = true;
                }
                if (SetupParamsChangedInAcquisitions[groupId].HasFlag(SetupParamChangedInAcquisition.TfmGateSide))
                {
                    _playbackFilters.EditableTFMSideGatePlaybackFilter.EnableOnlyForGroupId(groupId);
                    historicalViewEnabled = true;
                }
            }
            // When nothing was changed and the inspection is not raster TFM, no replay runs at
            // all.
            if (historicalViewEnabled)
                PopulateHistoricalViews();

            // The recorded changes are used up here, so they are replayed once per switch.
            SetupParamsChangedInAcquisitions.Clear();
            CursorChanged = CursorChanges.None;
            _applicationSequencesHelper.FirstTransitionFromAcquisition = false;
        }

        /// <summary>
        /// Unlike PlayAll, this checks no gate and no need, and always replays historical views
        /// plus minimum thickness readings for all groups.
        /// </summary>
        public void ForcePlayAll()
        {
            _playbackFilters.EnableHistoricalViewsOnly();

            _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.EnableForAllGroups();
            _playbackFilters.EditableBscanPlaybackFilter.UseFastBscan = false;
            // The current group's minimum thickness is cleared before the replay that re-enables
            // its filter.
            ClearMinimumThickness();
            if (ShouldClearBscan())
                _gpuClearConfiguration.SetClear(GpuDataType.BscanData, _currentGroup.ID);

            PopulateHistoricalViews();
        }

        /// <summary>
        /// The Force variant skips CanPlaybackAt, so it needs the data cursors already initialized.
        /// </summary>
        public void PlayAtCurrentDataCursor()
        {
            if (!CanPlaybackAt())
                return;
            ForcePlayAtCurrentDataCursor();
        }

        public void ForcePlayAtCurrentDataCursor()
        {
            _playbackFilters.EnableSnapshotViewsOnly();
            RefreshSnapshotViewsAtCurrentCursor();
        }

        /// <summary>
        /// Both the snapshot filters and the group list passed to the replay are limited to this
        /// one group.
        /// </summary>
        public void PlayAtCurrentDataCursorForOneGroup(uint groupId)
        {
            if (!CanPlaybackAt())
                return;
            _playbackFilters.EnableSnapshotViewsOnlyForGroupId((int)groupId);
            var scan = GetScanBusinessPosition();
            var index = GetIndexBusinessPosition();
            RefreshSnapshotViews(scan, index, new List<uint> { groupId });
        }

        /// <summary>
        /// Replays only the merged B-scan of one group, with the fast path off; without a current
        /// group nothing happens.
        /// </summary>
        internal void PlayAllWithMergedBscanSoftProcessing(int groupId)
        {
            if (_currentGroup == null)
                return;

            if (!CanPlaybackAll())
                return;

            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableBscanMergedPlaybackFilter.EnableOnlyForGroupId(groupId);
            _playbackFilters.EditableBscanMergedPlaybackFilter.UseFastBscan = false;
            PopulateHistoricalViews();
        }

        /// <summary>
        /// Two passes. First a historical replay of the chosen TFM gates, then a readings refresh
        /// at the cursor if the cursors are ready. With neither gate requested, nothing runs.
        /// </summary>
        internal void PlayAllWithTfmGateSoftProcessing(int groupId, bool replayTopGateData, bool replaySideGateData)
        {
            if (!replayTopGateData && !replaySideGateData)
                return;
            if (_currentGroup == null)
                return;
            if (!CanPlaybackAll())
                return;

            _playbackFilters.DisableForAllGroups();
            if (replayTopGateData)
                _playbackFilters.EditableTFMTopGatePlaybackFilter.EnableOnlyForGroupId(groupId);
            if (replaySideGateData)
                _playbackFilters.EditableTFMSideGatePlaybackFilter.EnableOnlyForGroupId(groupId);
            PopulateHistoricalViews();

            // The second pass also needs the cursors, which the first did not.
            if (!CanPlaybackAt())
                return;

            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableReadingsPlaybackFilter.EnableOnlyForGroupId(groupId);
            RefreshSnapshotViewsAtCurrentCursor();
        }

        /// <summary>
        /// Replays C-scans for all groups, then refreshes readings and possibly the A-scan at the
        /// cursor.
        /// </summary>
        public void PlayAllWithCScanSoftProcessing(bool forceAscanPlayback, ushort? gateId = null)
        {
            if (_currentGroup == null)
                return;
            if (!CanPlaybackAll())
                return;

            // With a gate given, minimum thickness is cleared only when that gate feeds the
            // current group's thickness source; with no gate it is always eligible.
            var shouldClearMinimumThickness = !gateId.HasValue ||
                                              ((IReadOnlyValueProperty<IThicknessSource>)_currentGroup.ThicknessSource).Value.IsGateInThicknessSource(
                                                  gateId.Value);
            var minimumThicknessCleared = false;
            if (HasMinimumThicknessReading() & shouldClearMinimumThickness)
            {
                minimumThicknessCleared = true;
                ClearMinimumThickness();
            }

            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableCscanPlaybackFilter.EnableForAllGroups();
            // The minimum thickness filter is enabled for the current group only when its values
            // were just cleared, so the replay rebuilds them.
            if (minimumThicknessCleared)
                _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
            PopulateHistoricalViews();

            if (!CanPlaybackAt())
                return;

            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableReadingsPlaybackFilter.EnableForAllGroups();
            // The A-scan is replayed for the current group only when forced or when gate
            // synchronization is on.
            if (forceAscanPlayback || _currentGroup.HasGateSynchronizationEnabled)
                _playbackFilters.EditableAScanPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
            RefreshSnapshotViewsAtCurrentCursor();
        }

        /// <summary>
        /// Moves the scan cursor to the last recorded cycle. The minimum thickness filter is
        /// disabled first for this playback.
        /// </summary>
        public void PlayLastCycle()
        {
            if (!CanPlaybackAt())
                return;
            _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.DisableForAllGroups();
            using (var dataPlayback = _businessDataArea.CreatePlayback(_playbackFilters, null))
            {
                var lastCycleOffset = dataPlayback.GetScanOffsetOfLastCycle();
                // Example: a last cycle at 120 mm, a cursor in millimetres and a probe scan offset
                // of 5 give a cursor value of 125.
                var convertedOffset = UnitUtils.Convert(lastCycleOffset, UnitType.Millimeter, _scanDataCursor.Unit);
                var scanOffset = _currentGroup.SourceProbeAssembly.Value.MechanicalSettings.ScanOffset.Value;
                // Setting the cursor goes through the scan cursor trigger, which handles the
                // snapshot refresh if events are enabled.
                _scanDataCursor.Value = convertedOffset + scanOffset;
            }
        }

        /// <summary>
        /// While off, the scan and index cursor handlers, the slow context-change refresh and
        /// PlayAllWithMinimumThicknessReadings do nothing. It stays off until
        /// EnableCursorChangesEvent.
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
        /// Restores the current group's stored cursors. The index value is shifted into the
        /// first-beam frame: a stored 10 with an offset of 3 gives 13. A read-only index cursor is
        /// left alone.
        /// </summary>
        public void MoveDataCursorToCurrentGroupPosition()
        {
            _scanDataCursor.Value = _currentGroup.ScanDataCursor.Position.Value;
            if (!_indexDataCursor.IsReadOnly)
            {
                _indexDataCursor.Value = _currentGroup.IndexDataCursor.Position.Value + GetFirstBeamToZeroIndexOffsetInIndexUnit();
            }
        }

        /// <summary>
        /// C-scan filter for the given group, but the minimum thickness filter and clear apply to
        /// the current group.
        /// </summary>
        public void PlayAllCscanForOneGroup(int groupId)
        {
            if (!CanPlaybackAll())
                return;
            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableCscanPlaybackFilter.EnableOnlyForGroupId(groupId);
            if (HasMinimumThicknessReading())
            {
                _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
                ClearMinimumThickness();
            }
            PopulateHistoricalViews();
        }

        /// <summary>
        /// Called back by the playback through INoDataReporter when the cursor position has no
        /// data. The flag makes the next PlayAll rebuild the GPU configuration.
        /// </summary>
        public void ReportNoData(uint groupId)
        {
            _emptyCyclePublisher.Publish(groupId);
            _cursorIsInNoData = true;
            GpuLayoutSource.GpuDestination?.UpdateConfigurationForAllScans();
        }

        /// <summary>
        /// Box replays only publish the empty result; GPU configuration and the no-data flag are
        /// untouched.
        /// </summary>
        public void ReportNoDataInBox(uint groupId)
        {
            _emptyCyclePublisher.PublishInBox(groupId);
        }

        /// <summary>
        /// Needs a current group: _currentGroup is read without a null check.
        /// </summary>
        public void PlayAtIfHasBeamScanOffset()
        {
            if (_currentGroup.HasBeamScanOffset)
                PlayAtCurrentDataCursor();
        }

        /// <summary>
        /// CanPlaybackAt is checked before reading the group flag, and again inside
        /// PlayAtCurrentDataCursor.
        /// </summary>
        public void PlayAtIfGateSynchronized()
        {
            if (CanPlaybackAt() && _currentGroup.HasGateSynchronizationEnabled)
                PlayAtCurrentDataCursor();
        }

        /// <summary>
        /// With no minimum thickness reading, the historical replay still runs, with every filter
        /// disabled.
        /// </summary>
        public void PlayAllWithSoftProcessingNoDisplay()
        {
            if (!CanPlaybackAll())
                return;
            _playbackFilters.DisableForAllGroups();
            if (HasMinimumThicknessReading())
            {
                _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
                ClearMinimumThickness();
            }
            PopulateHistoricalViews();

            if (!CanPlaybackAt())
                return;

            // The A-scan at the cursor is refreshed only for a gate-synchronized current group.
            if (_currentGroup.HasGateSynchronizationEnabled)
            {
                _playbackFilters.DisableForAllGroups();
                _playbackFilters.EditableAScanPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
                RefreshSnapshotViewsAtCurrentCursor();
            }
        }

        /// <summary>
        /// Plain Tmin readings need the whole file replayed. When only zone readings match, the
        /// replay is limited to the box between the position cursors.
        /// </summary>
        public void PlayAllWithMinimumThicknessReadings()
        {
            if (!CanPlaybackAll())
                return;
            if (_currentGroup == null)
                return;
            if (!_enableCursorChangesEvent)
                return;
            if (!HasMinimumThicknessReading())
                return;
            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
            ClearMinimumThickness();
            if (IsReadingSelectionHasAny(IsTminReadingType))
            {
                PopulateHistoricalViews();
                return;
            }
            PlayBoxForCurrentGroup();
        }

        /// <summary>
        /// Replays the current group's B-scan inside the box between the reference and measure
        /// cursors.
        /// </summary>
        public void PlayCurrentGroupBetweenCursors()
        {
            if (!CanPlaybackAll())
                return;
            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableBscanPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
            PlayBoxForCurrentGroup();
        }

        /// <summary>
        /// In analysis nothing happens here; the change is only recorded for the later switch from
        /// acquisition.
        /// </summary>
        public void OnCScanDataSourceChanged(int groupId)
        {
            if (StateIsAcquisition)
                SetSetupParamsChangedInAcquisitions(groupId, SetupParamChangedInAcquisition.Cscan);
        }

        /// <summary>
        /// In analysis the replay runs at once, after any soft processing in progress has finished.
        /// </summary>
        public void OnMergedBscanParametersChanged(int groupId)
        {
            if (StateIsAcquisition)
                SetSetupParamsChangedInAcquisitions(groupId, SetupParamChangedInAcquisition.BscanMerged);
            else
            {
                InterruptibleProcess.WaitUntilSoftProcessIsFinished();
                PlayAllWithMergedBscanSoftProcessing(groupId);
            }
        }

        /// <summary>
        /// Only the gates that were asked for are recorded in acquisition, or replayed in analysis.
        /// </summary>
        public void OnTfmGateParametersChanged(int groupId, bool replayTopGateData, bool replaySideGateData)
        {
            if (StateIsAcquisition)
            {
                if (replayTopGateData)
                    SetSetupParamsChangedInAcquisitions(groupId, SetupParamChangedInAcquisition.TfmGateTop);
                if (replaySideGateData)
                    SetSetupParamsChangedInAcquisitions(groupId, SetupParamChangedInAcquisition.TfmGateSide);
            }
            else
            {
                PlayAllWithTfmGateSoftProcessing(groupId, replayTopGateData, replaySideGateData);
            }
        }

        /// <summary>
        /// The indexer adds the group if the map lacks it. In acquisition, the B-scan and merged
        /// B-scan changes are recorded and the snapshot refresh avoids the fast path. In analysis
        /// without fast B-scan, the historical views get a slow, possibly delayed, refresh first.
        /// </summary>
        public void OnCurrentContextChanged(int groupId, uint contextId)
        {
            _currentContextId[(uint)groupId] = contextId;
            var hasBScanBeingReplayedFast = CanUseFastBscan;

            if (StateIsAcquisition)
            {
                SetSetupParamsChangedInAcquisitions(groupId, SetupParamChangedInAcquisition.Bscan);
                SetSetupParamsChangedInAcquisitions(groupId, SetupParamChangedInAcquisition.BscanMerged);
                hasBScanBeingReplayedFast = false;
            }
            else if (!hasBScanBeingReplayedFast)
                SlowRefreshHistorycalViewsOnContextChange();

            RefreshSnapshotViewsOnContextChange(hasBScanBeingReplayedFast);
        }

        /// <summary>
        /// The new scan value comes in the cursor's unit and is converted to millimetres. The index
        /// comes from the index cursor, and the groups are those with snapshot configurators.
        /// </summary>
        internal void OnScanDataCursorMoved(double newPosition)
        {
            if (!_enableCursorChangesEvent)
                return;
            if (!CanPlaybackAt())
                return;
            _playbackFilters.EnableSnapshotViewsOnly();
            var scan = ConvertModelToBusinessPosition(newPosition, _scanDataCursor.Unit);
            var index = GetIndexBusinessPosition();
            var groupIds = GetSnapshotGroupIds();
            RefreshSnapshotViews(scan, index, groupIds);
        }

        /// <summary>
        /// No-op without a current group or when the configurator has no C-scan data for it.
        /// </summary>
        internal void ClearMinimumThickness()
        {
            GetCurrentGroupSingleContextCScanDataConfigurator()?.ClearMinimumThickness();
        }

        internal void UpdateCanUseFastBscanFlag()
        {
            CanUseFastBscan = GetCanUseFastBscan();
        }

        /// <summary>
        /// Flags combine: Cscan then Bscan for the same group gives Cscan | Bscan, value 3.
        /// </summary>
        private void SetSetupParamsChangedInAcquisitions(int groupId, SetupParamChangedInAcquisition setupParamChangedFlag)
        {
            if (SetupParamsChangedInAcquisitions.TryGetValue(groupId, out SetupParamChangedInAcquisition groupSetupParamChanged))
            {
                groupSetupParamChanged |= setupParamChangedFlag;
            }
            else
            {
                groupSetupParamChanged = setupParamChangedFlag;
            }
            SetupParamsChangedInAcquisitions[groupId] = groupSetupParamChanged;
        }

        /// <summary>
        /// Zero when there is no current group or it has no phased-array conventional business
        /// group.
        /// </summary>
        private double GetFirstBeamToZeroIndexOffset()
        {
            var businessGroup = _currentGroup?.BusinessPhasedArrayConventionalGroup;
            return businessGroup?.GetFirstBeamToZeroIndexOffset() ?? 0;
        }

        /// <summary>
        /// The offset, in metres, converted as a delta, not a position, so no origin shift
        /// applies. It is 0 when the current group has no phased-array conventional business group.
        /// </summary>
        private double GetFirstBeamToZeroIndexOffsetInIndexUnit()
        {
            return UnitUtils.Convert(GetFirstBeamToZeroIndexOffset(), UnitType.Meter, _indexDataCursor.Unit);
        }

        /// <summary>
        /// Null without a current group.
        /// </summary>
        private ISingleContextCScanDataConfigurator GetCurrentGroupSingleContextCScanDataConfigurator()
        {
            return _currentGroup == null
                ? null
                : _businessPipelineConfigurator.GetSingleContextCScanDataConfigurator(_currentGroup.ID);
        }

        /// <summary>
        /// Snapshot views of the current group only. S-scan and TFM end-scan stay off unless
        /// raster.
        /// </summary>
        private void RefreshSnapshotViewsOnContextChange(bool useFastBscan)
        {
            if (!CanPlaybackAt())
                return;
            _playbackFilters.EnableSnapshotViewsOnlyForGroupId((int)_currentGroup.ID);
            if (!InspectionIsRaster)
            {
                _playbackFilters.EditableSScanPlaybackFilter.DisableForAllGroups();
                _playbackFilters.EditableTFMEndScanPlaybackFilter.DisableForAllGroups();
            }
            if (useFastBscan)
                _playbackFilters.EditableBscanPlaybackFilter.EnableOnlyForGroupId((int)_currentGroup.ID);
            // Fast B-scan is set just for this refresh and put back to false, so later replays
            // default to the full path.
            _playbackFilters.EditableBscanPlaybackFilter.UseFastBscan = useFastBscan;
            RefreshSnapshotViewsAtCurrentCursor();
            _playbackFilters.EditableBscanPlaybackFilter.UseFastBscan = false;
        }

        /// <summary>
        /// Positions are read from the cursors at call time and converted to millimetres.
        /// </summary>
        private void RefreshSnapshotViewsAtCurrentCursor()
        {
            var scan = GetScanBusinessPosition();
            var index = GetIndexBusinessPosition();
            var groupIds = GetSnapshotGroupIds();
            RefreshSnapshotViews(scan, index, groupIds);
        }

        private void UpdateCurrentContextIdAfterTransitionFromAcquisitionToAnalysis()
        {
            _currentContextId = CreateCurrentContextIds(_businessGroups);
        }

        /// <summary>
        /// Resets the GPU tracker, then updates it with a filter set holding the B-scan for all
        /// groups, without running a replay. All filters are left disabled.
        /// </summary>
        private void UpdateDataInGpuAfterTransitionFromAcquisitionToAnalysis()
        {
            _dataInGpu.Reset(_businessGroups);
            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EditableBscanPlaybackFilter.EnableForAllGroups();
            UpdateDataInGpu(_playbackFilters);
            _playbackFilters.DisableForAllGroups();
        }

        /// <summary>
        /// Raster keys the GPU tracker by index position, the current index cursor in millimetres
        /// when none is given. Other inspections key it by the context ids.
        /// </summary>
        private void UpdateDataInGpu(IReadOnlyPlaybackFilters filters, IGpuClearConfiguration gpuClear = null, double index = double.NaN)
        {
            if (InspectionIsRaster)
            {
                if (double.IsNaN(index))
                {
                    index = GetIndexBusinessPosition();
                }
                _dataInGpu.UpdateDataInGpu(filters, gpuClear, index);
            }
            else
            {
                _dataInGpu.UpdateDataInGpu(filters, gpuClear, _currentContextId);
            }
        }

        /// <summary>
        /// Uses the same key choice as UpdateDataInGpu.
        /// </summary>
        private bool IsBscanInGpuUpToDate()
        {
            if (InspectionIsRaster)
            {
                var index = GetIndexBusinessPosition();
                return _dataInGpu.IsBscanInGpuUpToDate(index);
            }

            return _dataInGpu.IsBscanInGpuUpToDate(_currentContextId);
        }

        /// <summary>
        /// Order: set the playback index position in the B-scan configurators, update the GPU
        /// tracker, notify, then replay and block until done. The clear configuration is reset
        /// afterwards, so one-shot clears do not carry over to later replays.
        /// </summary>
        private void PopulateHistoricalViews()
        {
            SetPlaybackIndexPositionInPipelineConfiguration();
            using (var dataPlayback = _businessDataArea.CreatePlayback(_playbackFilters, _gpuClearConfiguration))
            {
                UpdateDataInGpu(_playbackFilters, _gpuClearConfiguration);
                NotifyPlaybackTracker(PlaybackType.PlayAll);
                var command = dataPlayback.ReplayAll();
                WaitForCommand(command);
            }
            _gpuClearConfiguration.ResetToDefault();
        }

        /// <summary>
        /// Corners are converted to millimetres and ordered. A scan reference of 50 and measure of
        /// 20 give the range 20 to 50, whichever cursor is larger.
        /// </summary>
        private void PlayBoxForCurrentGroup()
        {
            if (!CanPlaybackAll())
                return;
            if (!CanPlayBack.Invoke())
                return;
            var scanReference = ConvertModelToBusinessPosition(_scanAxisPositionAccessor.Reference.Value, _scanAxisPositionAccessor.Reference.Unit);
            var scanMeasure = ConvertModelToBusinessPosition(_scanAxisPositionAccessor.Measure.Value, _scanAxisPositionAccessor.Measure.Unit);
            var indexReference = ConvertModelToBusinessPosition(_indexAxisPositionAccessor.Reference.Value, _indexAxisPositionAccessor.Reference.Unit);
            var indexMeasure = ConvertModelToBusinessPosition(_indexAxisPositionAccessor.Measure.Value, _indexAxisPositionAccessor.Measure.Unit);

            var scanStart = Math.Min(scanReference, scanMeasure);
            var scanEnd = Math.Max(scanReference, scanMeasure);

            var indexStart = Math.Min(indexReference, indexMeasure);
            var indexEnd = Math.Max(indexReference, indexMeasure);

            RefreshBoxForCurrentGroup(scanStart, scanEnd, indexStart, indexEnd);
        }

        /// <summary>
        /// A snapshot replay is not waited for and cannot be cancelled through Cancel. The playback
        /// gets no clear configuration, though the GPU tracker does.
        /// </summary>
        private void RefreshSnapshotViews(double scan, double index, IEnumerable<uint> groupIds)
        {
            using (var dataPlayback = _businessDataArea.CreatePlayback(_playbackFilters, null))
            {
                UpdateDataInGpu(_playbackFilters, _gpuClearConfiguration, index);
                NotifyPlaybackTracker(PlaybackType.PlayAt, scan, index);
                dataPlayback.ReplayAtPosition(scan, index, this, groupIds);
            }
        }

        /// <summary>
        /// Groups with TFM end-scan, single-context A-scan, A-scan formation or C-scan data
        /// configurators. Distinct removes repeats: {1,2}, {1}, {} and {2} give 1, 2.
        /// </summary>
        private IEnumerable<uint> GetSnapshotGroupIds()
        {
            var groupIds = new List<uint>();
            groupIds.AddRange(_businessPipelineConfigurator.TotalFocusingMethodEndScanData.Keys.Select(x => x.GroupId));
            groupIds.AddRange(_businessPipelineConfigurator.SingleContextAScan.Keys.Select(x => x.GroupId));
            groupIds.AddRange(_businessPipelineConfigurator.AScanFormations.Keys.Select(x => x.GroupId));
            groupIds.AddRange(_businessPipelineConfigurator.SingleContextCScanData.Keys.Select(x => x.GroupId));
            return groupIds.Distinct();
        }

        /// <summary>
        /// Box replay of the current group only, blocking until its command ends.
        /// </summary>
        private void RefreshBoxForCurrentGroup(double scanStart, double scanEnd, double indexStart, double indexEnd)
        {
            using (var dataPlayback = _businessDataArea.CreatePlayback(_playbackFilters, null))
            {
                UpdateDataInGpu(_playbackFilters);
                NotifyPlaybackTracker(PlaybackType.PlayAll, scanStart, indexStart, scanEnd, indexEnd);
                var command = dataPlayback.ReplayBoxForCurrentGroup(scanStart, scanEnd, indexStart, indexEnd, _currentGroup.ID, this);
                WaitForCommand(command);
            }
        }

        /// <summary>
        /// Leaves the filters set to historical views only.
        /// </summary>
        private void UpdateGpuConfiguration()
        {
            _playbackFilters.DisableForAllGroups();
            _playbackFilters.EnableHistoricalViewsOnly();
            using (var dataPlayback = _businessDataArea.CreatePlayback(_playbackFilters, null))
                dataPlayback.UpdateGpuConfiguration();
        }

        /// <summary>
        /// The volumetric index cursor is handled like a change of the playback index position; the
        /// sender and arguments are not used by the handler.
        /// </summary>
        void OnVolumetricIndexDataCursorMoved(double newPosition)
        {
            OnPlaybackIndexPositionChanged(_volumetricIndexCursor, new PropertyChangedEventArgs(nameof(_volumetricIndexCursor.Value)));
        }

        private bool _enableCursorChangesEvent = true;

        /// <summary>
        /// Runs only with a B-scan in the layout and playback allowed. A TFM group is delayed
        /// through the timer; otherwise the B-scan of all groups is replayed at once.
        /// </summary>
        private void SlowRefreshHistorycalViewsOnContextChange()
        {
            if (!_enableCursorChangesEvent)
                return;
            if (IsBScanPresent() && CanPlaybackAll())
            {
                if (ShouldDelayPlayback())
                {
                    CursorChanged |= CursorChanges.MovedInScanAxis;
                    _onDelayPlaybackTimer.Restart();
                }
                else
                {
                    _playbackFilters.EditableBscanPlaybackFilter.UseFastBscan = false;
                    _playbackFilters.DisableForAllGroups();
                    _playbackFilters.EditableBscanPlaybackFilter.EnableForAllGroups();
                    if (ShouldClearBscan())
                        _gpuClearConfiguration.SetClear(GpuDataType.BscanData, _currentGroup.ID);
                    PopulateHistoricalViews();
                }
            }
        }

        /// <summary>
        /// The timer is used only when a full replay is needed and the group is TFM. Otherwise
        /// processing is immediate, which may only refresh snapshots.
        /// </summary>
        private void OnPlaybackIndexPositionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!_enableCursorChangesEvent)
                return;
            if (ShouldPlayAllOnIndexDataCursorMove() && ShouldDelayPlayback())
            {
                CursorChanged |= CursorChanges.MovedInIndexAxis;
                _onDelayPlaybackTimer.Restart();
            }
            else
            {
                ProcessPlaybackOnIndexCursorMove();
            }
        }

        /// <summary>
        /// Stopped first so one burst of changes gives one replay. The filter set is built from the
        /// flags collected during the delay.
        /// </summary>
        void OnDelayPlaybackTimerElapsed(object sender, EventArgs e)
        {
            _onDelayPlaybackTimer.Stop();
            _playbackFilters.DisableForAllGroups();
            if (CursorChanged.HasFlag(CursorChanges.MovedInScanAxis))
            {
                _playbackFilters.EditableBscanPlaybackFilter.UseFastBscan = false;
                _playbackFilters.EditableBscanPlaybackFilter.EnableForAllGroups();
                if (ShouldClearBscan())
                    _gpuClearConfiguration.SetClear(GpuDataType.BscanData, _currentGroup.ID);
            }
            // Rechecked at fire time, since fast B-scan or the layout may have changed during the
            // delay. An index move clears the current group's B-scan even outside raster.
            if (CursorChanged.HasFlag(CursorChanges.MovedInIndexAxis) && ShouldPlayAllOnIndexDataCursorMove())
            {
                _playbackFilters.EditableBscanPlaybackFilter.UseFastBscan = false;
                _playbackFilters.EditableBscanPlaybackFilter.EnableForAllGroups();
                _gpuClearConfiguration.SetClear(GpuDataType.BscanData, _currentGroup.ID);
            }
            PopulateHistoricalViews();
            // Reset after the replay, so changes arriving later start a new batch.
            CursorChanged = CursorChanges.None;
        }

        /// <summary>
        /// A full B-scan replay runs first when needed. Then the snapshot views are refreshed
        /// without B-scan and minimum thickness, unless fast B-scan can supply the B-scan in the
        /// snapshot pass.
        /// </summary>
        private void ProcessPlaybackOnIndexCursorMove()
        {
            if (ShouldPlayAllOnIndexDataCursorMove())
            {
                _playbackFilters.DisableForAllGroups();
                _playbackFilters.EditableBscanPlaybackFilter.EnableForAllGroups();
                _gpuClearConfiguration.SetClear(GpuDataType.BscanData, _currentGroup.ID);
                PopulateHistoricalViews();
            }
            if (CanPlaybackAt())
            {
                _playbackFilters.EnableSnapshotViewsOnly();
                _playbackFilters.EditableBscanPlaybackFilter.DisableForAllGroups();
                _playbackFilters.EditableMinimumThicknessReadingsPlaybackFilter.DisableForAllGroups();
                if (IsBScanPresent() && CanUseFastBscan)
                {
                    _playbackFilters.EditableBscanPlaybackFilter.EnableForAllGroups();
                    _playbackFilters.EditableBscanPlaybackFilter.UseFastBscan = CanUseFastBscan;
                }
                RefreshSnapshotViewsAtCurrentCursor();
                _playbackFilters.EditableBscanPlaybackFilter.UseFastBscan = false;
            }
        }

        /// <summary>
        /// Current scan cursor value in millimetres.
        /// </summary>
        private double GetScanBusinessPosition()
        {
            return ConvertModelToBusinessPosition(_scanDataCursor.Value, _scanDataCursor.Unit);
        }

        /// <summary>
        /// Current index cursor value in millimetres.
        /// </summary>
        private double GetIndexBusinessPosition()
        {
            return ConvertModelToBusinessPosition(_indexDataCursor.Value, _indexDataCursor.Unit);
        }

        /// <summary>
        /// False when the accessor returns no layout.
        /// </summary>
        private bool IsBScanPresent()
        {
            var layout = _currentLayoutAccessor.Invoke();
            return layout?.GetScansOfType<IBScan>().Any() ?? false;
        }

        /// <summary>
        /// The data area's flag is checked first, then the external gate.
        /// </summary>
        private bool CanPlaybackAll()
        {
            if (!_businessDataArea.CanPlayback.Value)
                return false;

            return CanPlayBack.Invoke();
        }

        /// <summary>
        /// Same as CanPlaybackAll, and also needs all three data cursors.
        /// </summary>
        private bool CanPlaybackAt()
        {
            if (!_businessDataArea.CanPlayback.Value)
                return false;
            if (!CursorsAreReady())
                return false;
            return CanPlayBack.Invoke();
        }

        /// <summary>
        /// All three are set together by the first valid InitializeDataCursors call.
        /// </summary>
        private bool CursorsAreReady()
        {
            return _scanDataCursor != null && _indexDataCursor != null && _volumetricIndexCursor != null;
        }

        /// <summary>
        /// TFM groups are delayed unless the debug option turns delaying off.
        /// </summary>
        private bool ShouldDelayPlayback()
        {
            return _currentGroup.FormationSettings.Type.Value == FormationType.TotalFocusingMethod && !DebugOptions.DisableDelayPlayback;
        }
        
        private bool IsTfm()
        {
            return _currentGroup.FormationSettings.Type.Value == FormationType.TotalFocusingMethod;
        }

        /// <summary>
        /// Moves the change subscription from the old observable to the inspection's current one,
        /// which may be null. The new value, or AcceptAll, is then pushed to the configurators.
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

        private bool HasMinimumThicknessReading()
        {
            return IsReadingSelectionHasAny(IsMinimumThicknessReadingType);
        }

        /// <summary>
        /// True if any reading in any available selection list matches; no lists or empty lists
        /// give false.
        /// </summary>
        private bool IsReadingSelectionHasAny(Func<ReadingType, bool> readingTypePredicate)
        {
            foreach (var readingList in _currentGroup.Readings.ReadingSelection.AvailableValues)
            {
                if (readingList.Any(currentReadingType => readingTypePredicate(currentReadingType.Value)))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Bounds not given stay NaN; snapshot replays pass only the scan and index start.
        /// </summary>
        private void NotifyPlaybackTracker(PlaybackType type, double scanStart = Double.NaN,
            double indexStart = Double.NaN, double scanEnd = Double.NaN, double indexEnd = Double.NaN)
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
        /// With a B-scan shown and no fast B-scan, an index move needs a full replay, because the
        /// snapshot pass cannot supply the B-scan.
        /// </summary>
        private bool ShouldPlayAllOnIndexDataCursorMove()
        {
            if (!CanPlaybackAll())
                return false;
            if (!CanPlayBack.Invoke())
                return false;
            return IsBScanPresent() && !CanUseFastBscan;
        }

        /// <summary>
        /// Every B-scan data configurator receives the same value, AcceptAll when there is no
        /// observable.
        /// </summary>
        private void SetPlaybackIndexPositionInPipelineConfiguration()
        {
            var value = _observablePlaybackIndexPosition?.Value ?? AcceptAll;
            foreach (var key in _businessPipelineConfigurator.BScanDatas.Keys)
            {
                _businessPipelineConfigurator.BScanDatas[key].SetIndexPosition(value);
            }
        }

        /// <summary>
        /// Only raster inspections with a B-scan in the layout clear B-scan GPU data.
        /// </summary>
        private bool ShouldClearBscan()
        {
            if (!IsBScanPresent())
                return false;
            return InspectionIsRaster;
        }

        /// <summary>
        /// Needs an indexed-cycles file with its cache in use. A single group skips the version
        /// check; several groups need a file whose original version is not below
        /// FastBscanMinVersion.
        /// </summary>
        private bool GetCanUseFastBscan()
        {
            var file = _fileAccess?.RawCycleFile;

            if (file == null)
                return false;

            if (file.FileType != RawCycleDataFileType.RawCycleDataFileIndexedCycles)
                return false;

            if (!file.UseCache)
                return false;

            if (GroupCount == 1)
                return true;

            if (NdeHasDomainStatusBugOnMultiGroups(file))
                return false;

            return true;
        }

        /// <summary>
        /// The command is published into the slot before the null check, so the slot is cleared on
        /// every path. The command is disposed after Wait returns.
        /// </summary>
        void WaitForCommand(IPlaybackCommand playbackCommand)
        {
            using (new ScopedCommand(_currentCommand, playbackCommand))
            {
                if (playbackCommand == null)
                    return;
                using (playbackCommand)
                    playbackCommand.Wait();
            }
        }

        /// <summary>
        /// True when the file's original version compares below FastBscanMinVersion.
        /// </summary>
        static bool NdeHasDomainStatusBugOnMultiGroups(CycleDataFile file)
        {
            return new RAWCycleDataFile.RawCycleFile.VersionInfo(file.FileOriginalMXUVersion) < FastBscanMinVersion;
        }

        /// <summary>
        /// Converts a value in its own unit to millimetres: 0.1 in metres gives 100.
        /// </summary>
        static double ConvertModelToBusinessPosition(double modelValue, UnitType sourceUnit)
        {
            return UnitUtils.Convert(modelValue, sourceUnit, UnitType.Millimeter);
        }

        /// <summary>
        /// Covers both the plain and the zone families of Tmin readings.
        /// </summary>
        static bool IsMinimumThicknessReadingType(ReadingType readingType)
        {
            return IsTminReadingType(readingType) || IsTminZoneReadingType(readingType);
        }

        static bool IsTminReadingType(ReadingType readingType)
        {
            switch (readingType)
            {
                case ReadingType.Tmin:
                case ReadingType.AnyTmin:
                case ReadingType.AnyTminTminTmax:
                case ReadingType.AnyTminTminSmaxDmax:
                    return true;
                default:
                    return false;
            }
        }

        static bool IsTminZoneReadingType(ReadingType readingType)
        {
            switch (readingType)
            {
                case ReadingType.TminZ:
                case ReadingType.AnyTminZone:
                case ReadingType.AnyTminZoneTminZoneTmaxZone:
                case ReadingType.AnyTminZoneTminZoneSmaxZoneDmaxZone:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Logs the file's versions only when debug logging is enabled and a file is present.
        /// </summary>
        static void DisplayFileVersion(CycleDataFile file)
        {
            if (DebugOptions.LogMessageEnabled && file != null)
            {
                DiagnosticsLibrary.SendMessage(Diagnostics.Model.LevelEnum.Info, $"File MXU Version {file.FileMXUVersion}", "");
                DiagnosticsLibrary.SendMessage(Diagnostics.Model.LevelEnum.Info, $"File Original MXU Version {file.FileOriginalMXUVersion}",
                    "");
                DiagnosticsLibrary.SendMessage(Diagnostics.Model.LevelEnum.Info, $"File Format Version {file.FileFormatVersion}", "");
            }
        }
    }
}
