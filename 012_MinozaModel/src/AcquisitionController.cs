/*
 * Connects a group's acquisition view to the business core: it wraps rate, pulse repetition
 * frequency, interleave, storage type and scan-speed values as UI properties, and converts data
 * pipeline status changes into started, stopped and restarted events. Incoming cycle data is
 * written by WriteData under DataLock into a latest A-scan list and a per-group C-scan readings
 * collection, which readers query under the same lock. Empty-cycle, no-data-in-box and
 * gate-clearing calls trim that collection and raise NewCScanDataAvailable. The constructor
 * subscribes to the pipeline and data area itself; DetachFromBusiness and AttachToBusiness remove
 * and restore those links, and InitializeStateMachine must run before state-dependent members are
 * used.
 */
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.FiniteStateMachine;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline;
using Minoza.DataComponent;
using Minoza.Model.Data;
using Minoza.Model.Diagnostic;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Data;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using EncoderIdentifier = Minoza.Model.Inspection.Encoder.EncoderIdentifier;
using CScanData = Minoza.Model.UltrasoundTechnology.CScanData;
using PipelineStatus = Minoza.BusinessCore.Pipeline.PipelineStatus;

namespace Minoza.Model
{
    /// <summary>
    /// Rate, pause and overflow commands are allowed or refused by checking the shared
    /// StateMachineAccessor, while CurrentState and the settings editor read the state machine
    /// injected through InitializeStateMachine.
    /// </summary>
    public sealed class AcquisitionController : IInternalAcquisitionController, ICScanDataAccessor, IEmptyCyclePublisher, INoDataInBoxPublisher, IAScanDataAccessor, IOverflowStatusNotifier
    {
        /// <summary>
        /// Null until InitializeStateMachine is called, so CurrentState and
        /// CreateAcquisitionSettingsEditor fail before that.
        /// </summary>
        private IInternalStateMachine _stateMachine;
        private readonly IDataPipeline _businessPipeline;
        private readonly IAcquisitionSettings _acquisitionSettings;

        private NumericProperty<double> _appliedRate;
        private NumericProperty<double> _maxScanSpeed;
        private ValueProperty<bool> _isMaxScanSpeedAvailable;
        private NumericProperty<double> _pulseRepetitionFrequency;
        /// <summary>
        /// Watches the pipeline for overflow; it is also registered in _clearableDatas so that a
        /// pipeline data clear resets its data.
        /// </summary>
        private readonly OverflowObserver _overflowObserver;

        private readonly IEncoding _encoding;

        /// <summary>
        /// Holds at most one pipeline pause scope taken by PauseAcquisition; it is non-null exactly
        /// while that pause is outstanding.
        /// </summary>
        private IDisposable _pipelinePauseScope;

        /// <summary>
        /// Latest non-empty A-scan list from WriteData; null until the first cycle that carries
        /// A-scans.
        /// </summary>
        private IReadOnlyList<AScanSamples> _aScanSamples;
        private IChoiceProperty<DataSourceType> _dataSourceType;
        /// <summary>
        /// Derived value that is true only when the current group's data source is Highest or
        /// Thinnest; its setter ignores writes.
        /// </summary>
        private ObservableValue<bool> _isContextTracking;
        private BoundedValue<double> _maxScanSpeedValue;

        private readonly IGroups _groups;

        private readonly IBusinessCore _businessCore;
        /// <summary>
        /// ID of the group whose C-scans and empty cycles this controller follows; kept in step
        /// with the registration in _emptyCyclePublisher.
        /// </summary>
        private uint _groupId;

        private ValueProperty<bool> _interleaveEnabled;

        private readonly ValueProperty<bool> _isContextTrackingProperty;
        private ChoiceProperty<DataStorageType> _dataStorageType;
        private readonly ClearableDataComposite _clearableDatas;
        /// <summary>
        /// Mirrors the business encoding's axis-to-encoder map, turning each business encoder
        /// identifier into a model choice property through EncoderIdentifierChoiceConverter.
        /// </summary>
        private SynchronizedObservableReadOnlyDictionary<EncoderAxis, IChoiceProperty<EncoderIdentifier>, EncoderAxis, IChoiceValue<Minoza.BusinessCore.Mechanical.EncoderIdentifier>> _configuredEncoders;

        public event PropertyChangedEventHandler AcquisitionStarted;
        public event PropertyChangedEventHandler AcquisitionStopped;
        public event EventHandler AcquisitionRestarted;
        /// <summary>
        /// Forwards subscriptions straight to the overflow observer, so handlers are attached to it
        /// rather than stored here.
        /// </summary>
        public event DataOverflowEventHandler OverflowStatusChanged
        {
            add { _overflowObserver.OverflowStatusChanged += value; }
            remove { _overflowObserver.OverflowStatusChanged -= value; }
        }
        public event Action<HardDiskSpaceStatus> HardDiskSpaceStatusChanged;
        public event Action NewCScanDataAvailable;

        private IGroupDataAccessor _readingsGroupDataAccessor;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        /// <summary>
        /// Readings keyed by C-scan data identifier for the readings group; every access in this
        /// class goes through DataLock.
        /// </summary>
        private readonly CScanReadingsDataCollection _cScanReadingsDataDataCollection;
        /// <summary>
        /// Guards the C-scan readings collection and the A-scan write; callers reading the
        /// collection from outside should take the same lock.
        /// </summary>
        public object DataLock { get; } = new object();
        private readonly EmptyCyclePublisher _emptyCyclePublisher;
        public event Action NewAScanDataAvailable;

        public State CurrentState => _stateMachine.CurrentState;

        public INumericProperty<double> AppliedRate => _appliedRate;
        public INumericProperty<double> MaxScanSpeed => _maxScanSpeed;
        public IValueProperty<bool> IsMaxScanSpeedAvailable => _isMaxScanSpeedAvailable;
        public INumericProperty<double> PulseRepetitionFrequency => _pulseRepetitionFrequency;
        public IValueProperty<bool> InterleaveEnabled => _interleaveEnabled;
        public IValueProperty<bool> IsContextTracking => _isContextTrackingProperty;
        public IChoiceProperty<DataStorageType> DataStorageType => _dataStorageType;

        /// <summary>
        /// Tracks the last status seen from the pipeline so that start and stop events fire only on
        /// transitions.
        /// </summary>
        public bool IsAcquisitionStarted { get; private set; }

        /// <summary>
        /// Passes straight through to the business acquisition settings with no state check, unlike
        /// SetMaximalRate and SetDefaultRate.
        /// </summary>
        public double RequestedAcquisitionRate
        {
            get => _businessCore.AcquisitionSettings.RequestedRate;
            set => _businessCore.AcquisitionSettings.RequestedRate = value;
        }
        public uint MaxThroughput => _businessCore.AcquisitionSettings.MaxThroughput;

        /// <summary>
        /// Requested rate saved by SetCalibrationRate and written back by RestoreAcquisitionRate; 0
        /// until the first save.
        /// </summary>
        private double _acquisitionRateBackup;

        /// <summary>
        /// The order matters: _acquisitionSettings and _businessCore must be set before
        /// InitializeProperties reads them, and the group's data source must be captured before the
        /// context-tracking value whose lambda reads it. If the emptyCyclePublisher argument is
        /// null, a NullReferenceException is thrown on registration rather than an
        /// ArgumentNullException.
        /// </summary>
        internal AcquisitionController(IBusinessStateMachine businessStateMachine, IGroups groups, IBusinessPipelineConfigurator businessPipelineConfigurator, EmptyCyclePublisher emptyCyclePublisher)
        {
            if (businessStateMachine == null)
            {
                throw new ArgumentNullException(nameof(businessStateMachine));
            }

            _businessPipelineConfigurator = businessPipelineConfigurator;
            _emptyCyclePublisher = emptyCyclePublisher;
            _businessCore = businessStateMachine.BusinessCore;
            _groups = groups ?? throw new ArgumentNullException(nameof(groups));
            // The controller starts on the currently selected group and registers for that group's
            // empty-cycle notifications.
            _groupId = _groups.CurrentSelection.Value.ID;
            _emptyCyclePublisher.Add(_groupId, this);
            _businessPipeline = _businessCore.DataPipeline;
            _businessPipeline.DataCleared += OnBusinessPipelineDataCleared;
            _acquisitionSettings = _businessCore.AcquisitionSettings;
            _dataSourceType = _groups.CurrentSelection.Value.DataSource;
            _cScanReadingsDataDataCollection = new CScanReadingsDataCollection();
            InitializeProperties();
            _clearableDatas = new ClearableDataComposite();
            _businessPipeline.StatusChanged += OnDataPipelineStatusChange;
            _encoding = _businessCore.Encoding;

            _overflowObserver = new OverflowObserver();
            _overflowObserver.Observe(_businessPipeline);
            _clearableDatas.Add(_overflowObserver);

            // The getter is re-evaluated against whatever _dataSourceType refers to at the time,
            // so after a group change it follows the new group's data source once UpdateDataSource
            // notifies.
            _isContextTracking = ValueBuilderPool.Instance
                                       .GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                                       .Reset()
                                       .SetValue(() => _dataSourceType.Value == Data.DataSourceType.Highest
                                                       || _dataSourceType.Value == Data.DataSourceType.Thinnest,
                                                 v => { })
                                       .BuildResult(null);
            _isContextTrackingProperty = PropertyBuilderPool.Instance
                                                            .GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                                                            .Reset()
                                                            .SetSourceValue(_isContextTracking)
                                                            .BuildResult("IsContextTracking_Property");

            // Interleave and storage type are made read-only through NotInAcquisitionState, the
            // same flag used by IsReadOnly.
            _interleaveEnabled = PropertyBuilderPool.Instance
                                 .GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                                 .Reset()
                                 .SetSourceValue(_acquisitionSettings.InterleaveEnabled)
                                 .SetExternalReadOnly(StateMachineAccessor.Instance.NotInAcquisitionState)
                                 .BuildResult("InterleaveEnabled_Property");
            _interleaveEnabled.UpdateDebugInformation(GetType().FullName, ".ctor");

            _dataStorageType = PropertyBuilderPool.Instance
                                 .GetChoicePropertyBuilderInstance<DataStorageType>(DiagnosticSingleton.HandlePropertyLogging)
                                 .Reset()
                                 .SetSourceValue(_businessCore.DataStorageType)
                                 .SetExternalReadOnly(StateMachineAccessor.Instance.NotInAcquisitionState)
                                 .BuildResult("DataStorageType_Property");

            _dataSourceType.PropertyChanged += OnDataSourceChanged;
            _businessCore.DataArea.HardDiskSpaceStatusChanged += OnBusinessHardDiskSpaceStatusChanged;
        }

        /// <summary>
        /// Releases the owned properties and unhooks every subscription made by the constructor and
        /// InitializeProperties. The pause scope reference is dropped without being disposed, and
        /// the instance is not removed from the empty-cycle publisher.
        /// </summary>
        public void Dispose()
        {
            _pipelinePauseScope = null;
            _appliedRate?.Dispose();
            _appliedRate = null;
            _maxScanSpeed?.Dispose();
            _maxScanSpeed = null;
            _maxScanSpeedValue?.Dispose();
            _maxScanSpeedValue = null;
            _isMaxScanSpeedAvailable?.Dispose();
            _isMaxScanSpeedAvailable = null;
            _pulseRepetitionFrequency?.Dispose();
            _pulseRepetitionFrequency = null;
            _isContextTrackingProperty?.Dispose();
            _isContextTracking?.Dispose();
            _isContextTracking = null;
            _interleaveEnabled?.Dispose();
            _interleaveEnabled = null;
            _dataSourceType.PropertyChanged -= OnDataSourceChanged;
            _dataStorageType?.Dispose();
            _dataStorageType = null;
            _configuredEncoders?.Dispose();
            _configuredEncoders = null;

            _overflowObserver.StopObserving(_businessPipeline);

            _businessCore.DataArea.HardDiskSpaceStatusChanged -= OnBusinessHardDiskSpaceStatusChanged;
            _businessCore.DataArea.ScanResolution.ValueChanged -= OnScanResolutionResolutionChanged;
            _businessPipeline.StatusChanged -= OnDataPipelineStatusChange;
            _businessPipeline.DataCleared -= OnBusinessPipelineDataCleared;
        }

        /// <summary>
        /// Raised by the pipeline when its data is cleared; this resets every registered clearable,
        /// currently the overflow observer.
        /// </summary>
        private void OnBusinessPipelineDataCleared(object sender, EventArgs e)
        {
            _clearableDatas.ClearData();
        }

        private void OnBusinessHardDiskSpaceStatusChanged(HardDiskSpaceStatus status)
        {
            HardDiskSpaceStatusChanged?.Invoke(status);
        }

        /// <summary>
        /// Asks the pipeline to clear only when it reports itself clearable; otherwise nothing
        /// happens. Any local reset comes through the DataCleared handler.
        /// </summary>
        public void ClearPipelineData()
        {
            if (_businessPipeline.IsClearable)
            {
                _businessPipeline.ClearData();
            }
        }

        /// <summary>
        /// Must be called once the state machine exists; each call adds another StateChanged
        /// subscription.
        /// </summary>
        public void InitializeStateMachine(IInternalStateMachine stateMachine)
        {
            _stateMachine = stateMachine;
            _stateMachine.StateChanged += StateMachineOnStateChanged;
        }

        private void StateMachineOnStateChanged()
        {
            // Entering acquisition discards the collected C-scan readings so that a new acquisition
            // does not show stale values.
            if (CurrentState == Model.State.Acquisition)
            {
                lock (DataLock)
                {
                    _cScanReadingsDataDataCollection.Clear();
                }
            }
        }

        /// <summary>
        /// Rebinds the properties to the live settings values and restores the pipeline and
        /// disk-space subscriptions. These subscriptions repeat those made in the constructor, so a
        /// call is balanced only after a DetachFromBusiness.
        /// </summary>
        internal void AttachToBusiness()
        {
            _appliedRate.BoundedValue = _acquisitionSettings.AppliedRate;
            _pulseRepetitionFrequency.BoundedValue = _acquisitionSettings.PulseRepetitionFrequency;
            _interleaveEnabled.ObservableValue = _acquisitionSettings.InterleaveEnabled;

            _overflowObserver.Observe(_businessPipeline);
            _businessPipeline.StatusChanged += OnDataPipelineStatusChange;
            _businessPipeline.DataCleared += OnBusinessPipelineDataCleared;
            _businessCore.DataArea.HardDiskSpaceStatusChanged += OnBusinessHardDiskSpaceStatusChanged;
        }

        /// <summary>
        /// Unbinds the rate, frequency and interleave properties by nulling their sources; the rate
        /// and frequency change handlers check for this null and skip scaling and speed updates
        /// while detached.
        /// </summary>
        internal void DetachFromBusiness()
        {
            _appliedRate.BoundedValue = null;
            _pulseRepetitionFrequency.BoundedValue = null;
            _interleaveEnabled.ObservableValue = null;

            _overflowObserver.StopObserving(_businessPipeline);
            _businessPipeline.StatusChanged -= OnDataPipelineStatusChange;
            _businessPipeline.DataCleared -= OnBusinessPipelineDataCleared;
            _businessCore.DataArea.HardDiskSpaceStatusChanged -= OnBusinessHardDiskSpaceStatusChanged;
        }

        /// <summary>
        /// Allowed only in acquisition state; outside it VerifyState throws
        /// InvalidOperationException.
        /// </summary>
        public void SetMaximalRate()
        {
            VerifyState();
            _acquisitionSettings.RateType = AcquisitionRateType.Maximum;
        }

        public void SetDefaultRate()
        {
            VerifyState();
            _acquisitionSettings.RateType = AcquisitionRateType.Default;
        }

        /// <summary>
        /// Same acquisition-state requirement; the class name is passed as the source of the clear.
        /// </summary>
        public void ClearOverflowStatus()
        {
            VerifyState();
            _overflowObserver.ClearOverflowStatus(nameof(AcquisitionController));
        }

        public void ClearAScanEnvelope()
        {
            // Reaches the single-context A-scan settings for the current group and clears its
            // envelope, with no state check.
            var aScanSettings = _businessPipelineConfigurator.SingleContextAScan[60u, _groupId];
            aScanSettings.ClearEnvelope();
        }

        /// <summary>
        /// Returns a sample for the identifier from the readings collection, read under DataLock so
        /// it cannot interleave with WriteData.
        /// </summary>
        public CScanData GetCScanSample(CScanDataIdentifier dataId)
        {
            lock (DataLock)
            {
                return _cScanReadingsDataDataCollection.GetCScanSample(dataId);
            }
        }

        /// <summary>
        /// Built from PauseAcquisition and ResumeAcquisition, so the same state checks and
        /// single-scope rule apply.
        /// </summary>
        public ScopeWrapper GetPauseResumeScopeWrapper()
        {
            return new ScopeWrapper(PauseAcquisition, ResumeAcquisition);
        }

        /// <summary>
        /// Returns silently when the state machine is in neither acquisition nor analysis state,
        /// whereas ResumeAcquisition throws in that same case.
        /// </summary>
        public void PauseAcquisition()
        {
            if (StateMachineAccessor.Instance.NotInAnalysisState.Value && IsReadOnly())
            {
                return;
            }

            using (DiagnosticSingleton.Instance.Scope("Pause acquisition with AcquisitionController.", nameof(PauseAcquisition)))
            {
                // The returned scope keeps the pipeline paused until it is disposed in
                // ResumeAcquisition. Only one scope is held, so a second pause keeps the
                // first scope.
                _pipelinePauseScope = _pipelinePauseScope ?? _businessPipeline.GetScopePauseUnpause(nameof(PauseAcquisition));
            }
        }

        /// <summary>
        /// Fails with InvalidOperationException in the same state that PauseAcquisition silently
        /// ignores, and with NotSupportedException when no pause from PauseAcquisition is
        /// outstanding. Disposing the held scope lets the pipeline run again, and the field is
        /// cleared so the next pause takes a fresh scope.
        /// </summary>
        public void ResumeAcquisition()
        {
            VerifyStateForPauseResumeAcquisition();
            if (_pipelinePauseScope == null)
            {
                throw new NotSupportedException("Acquisition was not stopped by the presenter.");
            }

            using (DiagnosticSingleton.Instance.Scope("Resume acquisition with AcquisitionController.", nameof(ResumeAcquisition)))
            {
                _pipelinePauseScope.Dispose();
            }

            _pipelinePauseScope = null;
        }

        /// <summary>
        /// Returns a new pipeline scope on each call, independent of _pipelinePauseScope; the
        /// caller owns it and must dispose it.
        /// </summary>
        public IDisposable GetStopStartAcquisitionScope()
        {
            return _businessPipeline.GetScopeStopStarter(nameof(GetStopStartAcquisitionScope));
        }

        public IDisposable GetPauseAcquisitionScope()
        {
            return _businessPipeline.GetScopePauseUnpause(nameof(GetPauseAcquisitionScope));
        }

        /// <summary>
        /// The old registration is removed before the group is looked up, so on an unknown ID the
        /// InvalidOperationException leaves the controller unregistered while _groupId still holds
        /// the old value. On success it moves the empty-cycle registration and data-source
        /// subscription to the new group, then refreshes context tracking.
        /// </summary>
        public void ChangeGroupIndex(uint groupIndex)
        {
            _emptyCyclePublisher.Remove(_groupId, this);
            var group = _groups.FirstOrDefault(g => g.ID == groupIndex);
            if (group == null)
                throw new InvalidOperationException("Invalid group Id");

            _groupId = groupIndex;
            _emptyCyclePublisher.Add(_groupId, this);
            _dataSourceType.PropertyChanged -= OnDataSourceChanged;
            _dataSourceType = @group.DataSource;
            _dataSourceType.PropertyChanged += OnDataSourceChanged;
            UpdateDataSource();
        }

        public void ResetEncoders()
        {
            _encoding.ResetAllEncoders();
        }

        /// <summary>
        /// A null cycle is ignored. A-scans are stored only when the cycle has some, so an
        /// A-scan-free cycle keeps the previous list. C-scans are taken from the first entry whose
        /// GroupDataID matches the readings accessor; each identifier flagged IsNoData is removed,
        /// and others are added as new CScanData. NewCScanDataAvailable is raised after the lock is
        /// released, and only when a matching C-scan set was processed.
        /// </summary>
        public void WriteData(IBusinessCycleData cycleData)
        {
            if (cycleData == null)
            {
                return;
            }

            lock (DataLock)
            {
                if (cycleData.AScanSamples.Any())
                {
                    _aScanSamples = cycleData.AScanSamples;
                    NewAScanDataAvailable?.Invoke();
                }

                // With no C-scans, or no initialized readings accessor yet, the readings
                // collection is left unchanged and no C-scan event is raised.
                if (!cycleData.CScans.Any() || !IsReadingGroupDataAccessorInitialized())
                {
                    return;
                }

                ICScanDataCollectionByContext matchingCScans = GetMatchingCScans(cycleData, _readingsGroupDataAccessor.GroupDataId);
                if (matchingCScans == null)
                {
                    return;
                }

                foreach (var dataId in matchingCScans.Keys)
                {
                    var cscanData = matchingCScans[dataId];
                    if (cscanData.IsNoData)
                    {
                        _cScanReadingsDataDataCollection.Remove(dataId);
                    }
                    else
                    {
                        _cScanReadingsDataDataCollection.Add(dataId, CScanData.Create(cscanData));
                    }
                }
            }

            NewCScanDataAvailable?.Invoke();
        }

        /// <summary>
        /// On an empty cycle every reading except thickness readings is dropped, then listeners are
        /// told to refresh.
        /// </summary>
        public void PublishEmptyCycle()
        {
            lock (DataLock)
            {
                _cScanReadingsDataDataCollection.ClearAllButThicknessReadings();
            }

            NewCScanDataAvailable?.Invoke();
        }

        /// <summary>
        /// Only the thickness-zone readings are dropped when the box has no data.
        /// </summary>
        public void PublishNoDataInBox()
        {
            lock (DataLock)
            {
                _cScanReadingsDataDataCollection.ClearThicknessZoneReadings();
            }

            NewCScanDataAvailable?.Invoke();
        }

        /// <summary>
        /// Saves the requested rate before any change, so RestoreAcquisitionRate also works for
        /// phased-array groups, where the rate is left as is. Otherwise a rate above 10 is capped:
        /// 50 becomes 10, while 5 or 10 stays unchanged.
        /// </summary>
        public void SetCalibrationRate()
        {
            _acquisitionRateBackup = _acquisitionSettings.RequestedRate;

            if (_groups.CurrentSelection.Value.GroupTechnology.Value == Technology.PhasedArrayUltrasound) return;
            if (_acquisitionSettings.RequestedRate > 10) _acquisitionSettings.RequestedRate = 10;
        }

        /// <summary>
        /// Writes back the value saved by the last SetCalibrationRate; without a prior call this is
        /// 0.
        /// </summary>
        public void RestoreAcquisitionRate()
        {
            _acquisitionSettings.RequestedRate = _acquisitionRateBackup;
        }

        /// <summary>
        /// Required before WriteData will store any C-scan readings, and the accessor must also
        /// report IsInitialized.
        /// </summary>
        public void SetReadingsGroupDataAccessor(IGroupDataAccessor groupDataAccessor)
        {
            _readingsGroupDataAccessor = groupDataAccessor ?? throw new ArgumentNullException(nameof(groupDataAccessor));
        }

        /// <summary>
        /// Always throws; these members exist only to satisfy the interface.
        /// </summary>
        public float GetAbsoluteICrossingPosition()
        {
            throw new NotImplementedException("Available only in ICalibrationAcquisitionController.");
        }

        public float GetAbsoluteICrossingPositionInSeconds()
        {
            throw new NotImplementedException("Available only in ICalibrationAcquisitionController.");
        }

        /// <summary>
        /// The group switch must happen first, because UpdateMaxScanSpeed reads the settings of the
        /// new selection.
        /// </summary>
        internal void OnCurrentGroupChanged(uint groupId)
        {
            ChangeGroupIndex(groupId);
            UpdateMaxScanSpeed();
        }

        private bool IsReadingGroupDataAccessorInitialized()
        {
            return _readingsGroupDataAccessor?.IsInitialized ?? false;
        }

        /// <summary>
        /// A data-source change can flip context tracking and also triggers a recomputation of the
        /// maximum scan speed.
        /// </summary>
        private void OnDataSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateDataSource();
            UpdateMaxScanSpeed();
        }

        /// <summary>
        /// Forces listeners of the derived context-tracking value to re-read it, since it has no
        /// source of its own that raises changes.
        /// </summary>
        private void UpdateDataSource()
        {
            _isContextTracking.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Runs from the constructor before _encoding and _overflowObserver are assigned, so it
        /// reaches the encoding through _businessCore. The maximum scan speed is first computed
        /// here, after the applied rate property exists, because UpdateMaxScanSpeed reads it.
        /// </summary>
        private void InitializeProperties()
        {
            _configuredEncoders = new SynchronizedObservableReadOnlyDictionary<EncoderAxis, IChoiceProperty<EncoderIdentifier>, EncoderAxis, IChoiceValue<Minoza.BusinessCore.Mechanical.EncoderIdentifier>>(
                _businessCore.Encoding.AxisToEncoderMapping,
                new NullConverter<EncoderAxis>(),
                new EncoderIdentifierChoiceConverter(),
                true,
                NotificationLockProvider.Instance.PropertyChangedLock);
            _configuredEncoders.CollectionChanged += OnConfiguredEncodersCollectionChanged;
            // Indexing the Scan axis directly means the mapping must already contain a Scan entry
            // at construction, or the indexer fails.
            _configuredEncoders[EncoderAxis.Scan].PropertyChanged += ConfiguredEncodersChanged;

            // Backing value for the maximum scan speed, stored in inches per second and shown in
            // the unit chosen by the shared scan-speed unit setting.
            _maxScanSpeedValue = ValueBuilderPool.Instance
                                 .GetBoundedValueBuilderInstance<double>()
                                 .SetValue(0)
                                 .SetUnitType(UnitType.InchPerSecond)
                                 .BuildResult("ViewModel_MaxScanSpeed_Value");

            _maxScanSpeed = PropertyBuilderPool.Instance
                            .GetNumericPropertyBuilderInstance<double>()
                            .SetSourceValue(_maxScanSpeedValue)
                            .SetUnit(Units.Instance.ScanSpeedUnitType.ChoiceValue)
                            .AddUnitParameters(UnitType.InchPerSecond, new[] { 1.0 }, 1, 0)
                            .AddUnitParameters(UnitType.MillimeterPerSecond, new[] { 1.0 }, 1, 0)
                            .BuildResult("ViewModelMaxScanSpeed_Property");

            var isMaxScanSpeedAvailableValue = ValueBuilderPool.Instance
                                               .GetObservableValueBuilderInstance<bool>()
                                               .SetValue(false)
                                               .BuildResult("ViewModel_IsMaxScanSpeedAvailable_Value");

            _isMaxScanSpeedAvailable = PropertyBuilderPool.Instance
                                       .GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                                       .SetSourceValue(isMaxScanSpeedAvailableValue)
                                       .BuildResult("IsMaxScanSpeedAvailable_Property");
            _isMaxScanSpeedAvailable.UpdateDebugInformation(GetType().FullName, nameof(InitializeProperties));

            // The list of values passed for both rate units always starts with 1 and 10; 100 is
            // added only when the maximum requested rate exceeds 100, so a maximum of 80 gives {1,
            // 10} and 500 gives {1, 10, 100}.
            var rateValues = new List<double> { 1, 10 };
            if (100 < _acquisitionSettings.MaximumRequestedRate)
            {
                rateValues.Add(100);
            }

            _appliedRate = PropertyBuilderPool.Instance
                           .GetNumericPropertyBuilderInstance<double>()
                           .SetSourceValue(_acquisitionSettings.AppliedRate)
                           .SetUnit(_acquisitionSettings.AppliedRate.Unit)
                           .AddUnitParameters(UnitType.Hertz, rateValues, 10, 1)
                           .AddUnitParameters(UnitType.Kilohertz, rateValues, 10, 1)
                           .SetExternalReadOnly(StateMachineAccessor.Instance.NotInAcquisitionState)
                           .BuildResult(nameof(AppliedRate));
            _appliedRate.PropertyChanged += OnAppliedRateChanged;
            // Scaling is applied once on creation so that an initial value already has a fitting
            // unit.
            SetScale(AppliedRate);
            _businessCore.DataArea.ScanResolution.ValueChanged += OnScanResolutionResolutionChanged;

            UpdateMaxScanSpeed();

            _pulseRepetitionFrequency = PropertyBuilderPool.Instance
                                        .GetNumericPropertyBuilderInstance<double>()
                                        .SetSourceValue(_acquisitionSettings.PulseRepetitionFrequency)
                                        .SetUnit(_acquisitionSettings.PulseRepetitionFrequency.Unit)
                                        .AddUnitParameters(UnitType.Hertz, new[] { 0.1 }, 0.1, 1)
                                        .AddUnitParameters(UnitType.Kilohertz, new[] { 0.1 }, 0.1, 1)
                                        .SetExternalReadOnly(StateMachineAccessor.Instance.NotInAcquisitionState)
                                        .BuildResult(nameof(PulseRepetitionFrequency));
            _pulseRepetitionFrequency.PropertyChanged += OnPulseRepetitionFrequencyChanged;
            SetScale(PulseRepetitionFrequency);
        }

        /// <summary>
        /// On Remove, the old entries stop notifying this controller. For any other action, the
        /// current Scan entry, if present, gets a new subscription, so each such change adds a
        /// handler to that entry.
        /// </summary>
        private void OnConfiguredEncodersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (KeyValuePair<EncoderAxis, IChoiceProperty<EncoderIdentifier>> item in e.OldItems)
                {
                    item.Value.PropertyChanged -= ConfiguredEncodersChanged;
                }
            }
            else
            {
                if (_configuredEncoders.TryGetValue(EncoderAxis.Scan, out var value))
                {
                    value.PropertyChanged += ConfiguredEncodersChanged;
                }
            }
        }

        private void OnScanResolutionResolutionChanged(object sender, EventArgs e)
        {
            UpdateMaxScanSpeed();
        }

        /// <summary>
        /// Only a change of the encoder's Value matters; other property notifications are ignored.
        /// </summary>
        private void ConfiguredEncodersChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IValueProperty<int>.Value))
            {
                return;
            }

            UpdateMaxScanSpeed();
        }

        /// <summary>
        /// Ignores notifications other than Value, and changes made while detached, when the
        /// property has no source. Otherwise it rescales the unit and recomputes the maximum scan
        /// speed, which depends on the rate.
        /// </summary>
        private void OnAppliedRateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IValueProperty<double>.Value))
            {
                return;
            }

            if (((NumericProperty<double>)AppliedRate).BoundedValue == null)
            {
                return;
            }

            SetScale(AppliedRate);
            UpdateMaxScanSpeed();
        }

        /// <summary>
        /// Same filtering as the rate handler, but only the unit is rescaled, since the maximum
        /// scan speed does not use this frequency.
        /// </summary>
        private void OnPulseRepetitionFrequencyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IValueProperty<double>.Value))
            {
                return;
            }

            if (((NumericProperty<double>)PulseRepetitionFrequency).BoundedValue == null)
            {
                return;
            }

            SetScale(PulseRepetitionFrequency);
        }

        /// <summary>
        /// A Scan-axis encoder whose identifier converts to 0 marks the speed as unavailable and
        /// sets it to NaN. Otherwise the speed is the applied rate times the scan resolution, each
        /// passed through a unit converter using the Kilohertz and Millimeter units, and the
        /// product is converted between the property's unit and inches per second before it is
        /// stored.
        /// </summary>
        private void UpdateMaxScanSpeed()
        {
            var encoderId = _configuredEncoders[EncoderAxis.Scan].Value;
            IsMaxScanSpeedAvailable.Value = encoderId.ToUint() != 0;

            if (IsMaxScanSpeedAvailable.Value)
            {
                var rateConverter = new UnitConverter<double>(UnitType.Kilohertz, AppliedRate.Unit);
                var resolutionConverter = new UnitConverter<double>(UnitType.Millimeter, _businessCore.DataArea.ScanResolution.Unit);
                var returnConverter = new UnitConverter<double>(MaxScanSpeed.Unit, UnitType.InchPerSecond);
                var scanSpeedmm_per_sec = rateConverter.Convert(AppliedRate.Value) * resolutionConverter.Convert(_businessCore.DataArea.ScanResolution.Value);
                MaxScanSpeed.Value = returnConverter.Convert(scanSpeedmm_per_sec);
            }
            else
            {
                MaxScanSpeed.Value = double.NaN;
            }
        }

        /// <summary>
        /// Switches between Hertz and Kilohertz to keep the shown number in range: a value of 1500
        /// in Hertz moves to Kilohertz, and 0.5 in Kilohertz moves to Hertz. Values between these
        /// limits, and any other unit, keep the current unit.
        /// </summary>
        private static void SetScale(INumericProperty<double> numericProperty)
        {
            switch (numericProperty.Unit)
            {
                case UnitType.Hertz when numericProperty.Value >= 1000:
                    numericProperty.Unit = UnitType.Kilohertz;
                    break;
                case UnitType.Kilohertz when numericProperty.Value < 1:
                    numericProperty.Unit = UnitType.Hertz;
                    break;
            }
        }

        /// <summary>
        /// The state flag is updated before handlers run, so handlers see the new
        /// IsAcquisitionStarted.
        /// </summary>
        private void OnAcquisitionStopped([CallerMemberName] string propertyName = null)
        {
            IsAcquisitionStarted = false;
            NotifyHandler(AcquisitionStopped, propertyName);
        }

        private void OnAcquisitionStarted([CallerMemberName] string propertyName = null)
        {
            IsAcquisitionStarted = true;
            NotifyHandler(AcquisitionStarted, propertyName);
        }

        private void NotifyHandler(PropertyChangedEventHandler handler, string propertyName)
        {
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Activation raises AcquisitionStarted only on the first activation after a stop, but
        /// raises AcquisitionRestarted on every activated notification, so both fire on that first
        /// one. Any non-activated status raises AcquisitionStopped once, when the controller was
        /// started.
        /// </summary>
        private void OnDataPipelineStatusChange(IDataPipeline dataPipeline)
        {
            if (_businessPipeline.Status == PipelineStatus.Activated)
            {
                if (!IsAcquisitionStarted)
                {
                    OnAcquisitionStarted(nameof(OnDataPipelineStatusChange));
                }

                AcquisitionRestarted?.Invoke(this, null);
            }
            else
            {
                if (IsAcquisitionStarted)
                {
                    OnAcquisitionStopped(nameof(OnDataPipelineStatusChange));
                }
            }
        }

        /// <summary>
        /// Read-only means the state machine is outside acquisition state; the check is static and
        /// reads the shared accessor, not _stateMachine.
        /// </summary>
        private static bool IsReadOnly()
        {
            return StateMachineAccessor.Instance.NotInAcquisitionState.Value;
        }

        private static void VerifyState()
        {
            if (IsReadOnly())
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Throws only when the state machine is in neither analysis nor acquisition state.
        /// </summary>
        private static void VerifyStateForPauseResumeAcquisition()
        {
            if (StateMachineAccessor.Instance.NotInAnalysisState.Value && IsReadOnly())
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Returns the first C-scan set for the group data ID, or null when the cycle has none for
        /// that group.
        /// </summary>
        private static ICScanDataCollectionByContext GetMatchingCScans(IBusinessCycleData cycleData, int groupDataId)
        {
            foreach (var cScans in cycleData.CScans)
            {
                if (cScans.GroupDataID == groupDataId)
                {
                    return cScans;
                }
            }

            return null;
        }

        /// <summary>
        /// Returned without taking DataLock; the reference is replaced as a whole by WriteData, and
        /// null means no A-scans have arrived yet.
        /// </summary>
        public IReadOnlyList<AScanSamples> GetAScanSample()
        {
            return _aScanSamples;
        }

        /// <summary>
        /// Lets other components report overflow through this controller's observer, so
        /// OverflowStatusChanged subscribers see it.
        /// </summary>
        public void RaiseOverflowStatusChanged(OverflowStatus status, string source)
        {
            _overflowObserver.RaiseOverflowStatusChanged(status, source);
        }

        /// <summary>
        /// Uses the injected state machine's current state, so InitializeStateMachine must have
        /// been called first.
        /// </summary>
        public IAcquisitionSettingsEditor CreateAcquisitionSettingsEditor()
        {
            var currentState = _stateMachine.CurrentState;
            return _acquisitionSettings.CreateAcquisitionSettingsEditor(currentState);
        }

        /// <summary>
        /// Drops the box-gate readings for one gate under the lock, then notifies listeners so the
        /// views refresh.
        /// </summary>
        public void ClearGateReadingsData(GateID gateId)
        {
            lock (DataLock)
            {
                _cScanReadingsDataDataCollection.ClearBoxGateReadings(gateId);
            }

            NewCScanDataAvailable?.Invoke();
        }
    }

}
