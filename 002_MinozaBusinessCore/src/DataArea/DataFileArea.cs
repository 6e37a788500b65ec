/*
 * Keeps the scan and index axes of an inspection data area and the playback objects that read its
 * recorded data. A Patch holds both axes, two PatchAxisEditor wrappers expose their start, end and
 * resolution as bounded values, and the index axis is rebuilt whenever the inspection type,
 * encoder or context count changes. The constructor only builds the patch and the CanPlayback
 * value, so SetGetFunction and InitializePipelineTools must run before the index axis can be
 * reconfigured, playbacks created or ConfigurationTreeRetriever used. Playbacks are tracked in a
 * list, remove themselves when disposed, and are all disposed together on reset or Dispose.
 */
namespace Minoza.BusinessCore.DataArea
{
    using BaseUtil.Net.Data;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Builder;

    using Minoza.BusinessCore.Diagnostic;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.Pipeline;
    using Minoza.BusinessCore.Playback;
    using Minoza.BusinessCore.Programming;
    using Minoza.BusinessCore.Programming.StateConstraints;
    using Minoza.BusinessCore.RayTracing;
    using Minoza.BusinessCore.Setup;
    using Minoza.BusinessCore.Specimen;
    using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
    using Minoza.DataComponent;
    using Minoza.DataComponent.RawCycleStream;
    using Minoza.Foundation;
    using Minoza.Model;
    using Minoza.Model.Inspection;
    using Minoza.Model.Inspection.Encoder;
    using Minoza.Model.Specimen;
    using PartType = Model.Specimen.PartType;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Groups the value of a common data area.
    /// </summary>
    internal sealed class DataFileArea : IDisposable, IInternalDataFileArea
    {
        /// <summary>
        /// Unit used for the scan converter handed to playbacks, for specimen lengths in default
        /// patch values, and as the target unit when the index encoder resolution becomes a
        /// distance.
        /// </summary>
        internal const UnitType DistanceUnitType = UnitType.Millimeter;

        /// <summary>
        /// Invoked once in the constructor and also passed to every DataPlayback so each can read
        /// the constraints itself.
        /// </summary>
        private readonly Func<Programming.IStateConstraints> _stateConstraintsAccessor;
        /// <summary>
        /// Called with an axis, a unit and this area to map patch cell positions to real distances
        /// and back.
        /// </summary>
        private readonly Func<EncoderAxis, UnitType, IDataArea, IDiscreteToRealConverter> _getPatchPositionToDistanceConverter;
        private readonly ObservableValue<bool> _canPlayback;
        /// <summary>
        /// Playbacks created by CreatePlayback that are still alive; each removes itself through
        /// its AdditionalDisposeAction.
        /// </summary>
        private readonly List<DataPlayback> _dataPlaybacks;
        private readonly Func<EncoderAxis, int> _getIndexForEncoderAxisType;
        private readonly ObservableValue<double> _indexCellResolution;
        private readonly Func<double> _getIndexResolutionInMillimeter;
        private readonly Func<bool> _getIsLinearAtZeroCompatible;
        private readonly Func<bool> _getIsTfm;
        /// <summary>
        /// Starts true; ApplySetup forces it back to true whenever the state is Setup.
        /// </summary>
        private bool _firstBeamToZeroIndexOffsetActive = true;

        /// <summary>
        /// Null until InitializePipelineTools and again after Dispose; RawCycleFile uses a null
        /// check on it while ConfigurationTreeRetriever does not.
        /// </summary>
        private DataStreamCapacityErrorHandler _dataStreamCapacityErrorHandler;
        private IPipelineController _pipelineController;
        private IObservableValue<InspectionType> _inspectionTypeObservable;
        /// <summary>
        /// Cached inspection type, compared against incoming values to decide whether the index
        /// axis must be rebuilt, and kept equal to the patch's copy by SetInspectionTypeValue.
        /// </summary>
        private InspectionType _inspectionTypeValue;

        private readonly Patch _patch;
        private readonly PatchAxisEditor _scanAxisEditor;
        private readonly PatchAxisEditor _indexAxisEditor;

        /// <summary>
        /// Null until SetGetFunction; the index configuration methods return early and
        /// GetDataAreaIndexFormationSize returns 1.0 while it is unset.
        /// </summary>
        private Func<int> _getContextsPerCycle;
        private IRawCycleFile _rawCycleFile;

        /// <summary>
        /// Stored by SetIndexEncoder; its reciprocal becomes the clicker step and the smallest
        /// index cell size outside LinearAtZero mode.
        /// </summary>
        private double _indexEncoderResolution;
        private EncoderType _indexEncoderType;

        /// <summary>
        /// Gets a value indicating whether this instance can playback.
        /// </summary>
        public IObservableValue<bool> CanPlayback { get; }

        /// <summary>
        /// Gets the scan start.
        /// </summary>
        public IBoundedValue<double> ScanStart => _scanAxisEditor.Start;

        /// <summary>
        /// Gets the scan end.
        /// </summary>
        public IBoundedValue<double> ScanEnd => _scanAxisEditor.End;

        /// <summary>
        /// Gets the scan resolution.
        /// </summary>
        public IBoundedValue<double> ScanResolution => _scanAxisEditor.Resolution;

        /// <summary>
        /// Gets the scan axis.
        /// </summary>
        public IReadOnlyDiscreteAxis ScanAxis => _patch.ScanAxis;

        /// <summary>
        /// Gets the index start.
        /// </summary>
        public IBoundedValue<double> IndexStart => _indexAxisEditor.Start;

        /// <summary>
        /// Gets the index end.
        /// </summary>
        public IBoundedValue<double> IndexEnd => _indexAxisEditor.End;

        /// <summary>
        /// Gets the index resolution.
        /// </summary>
        public IBoundedValue<double> IndexResolution => _indexAxisEditor.Resolution;

        /// <summary>
        /// Gets the index cell resolution.
        /// </summary>
        public IObservableValue<double> IndexCellResolution => _indexCellResolution;

        /// <summary>
        /// Gets the index axis.
        /// </summary>
        public IReadOnlyDiscreteAxis IndexAxis => _patch.IndexAxis;

        /// <summary>
        /// Gets the checked to know if the index axis is merged with the scan axis (LinearAtZero).
        /// </summary>
        public bool IsIndexAxisMerged => _patch.InternalIndexAxis.LinearAtZero;

        public IObservableValue<bool> IsIndexStartReferencedToZero => _indexAxisEditor.IsIndexStartReferencedToZero;

        /// <summary>
        /// Raised after ResizePatch and also re-raised from the capacity error handler, with this
        /// area as sender.
        /// </summary>
        public event EventHandler<PatchResizedEventArgs> PatchResizedToFitCapacity;

        public event Action<HardDiskSpaceStatus> HardDiskSpaceStatusChanged;

        /// <summary>
        /// Raised only when IsFirstBeamToZeroIndexOffsetActive actually changes value.
        /// </summary>
        public event Action FirstBeamToZeroOffsetActiveChanged;

        public bool IsFirstBeamToZeroIndexOffsetActive
        {
            get
            {
                return _firstBeamToZeroIndexOffsetActive;
            }
            set
            {
                // Returning on an equal value keeps listeners from being notified of a change that
                // did not happen.
                if (value == _firstBeamToZeroIndexOffsetActive)
                {
                    return;
                }

                _firstBeamToZeroIndexOffsetActive = value;

                FirstBeamToZeroOffsetActiveChanged?.Invoke();
            }
        }

        /// <summary>
        /// Gets or sets the raw cycle file.
        /// </summary>
        public IRawCycleFile RawCycleFile
        {
            get { return _rawCycleFile; }
            // Assigning a file also hands it to the capacity error handler; before
            // InitializePipelineTools there is no handler and only the field changes.
            set
            {
                _rawCycleFile = value;

                _dataStreamCapacityErrorHandler?.SetStream(null, _rawCycleFile);
            }
        }

        public InspectionType InspectionType => _inspectionTypeValue;

        /// <summary>
        /// Gets or sets the configuration tree retriever needed in the data area area for its behaviors.
        /// </summary>
        public DataStreamCapacityErrorHandler.ConfigurationTreeRetrieverHandler ConfigurationTreeRetriever
        {
            // Dereferences the handler without a check, so InitializePipelineTools must have run
            // before this property is read or set.
            get { return _dataStreamCapacityErrorHandler.ConfigurationTreeRetriever; }
            set { _dataStreamCapacityErrorHandler.ConfigurationTreeRetriever = value; }
        }

        /// <summary>
        /// Gets the patch.
        /// </summary>
        public IPatch Patch => _patch;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataFileArea(
            Func<IStateConstraints> stateConstraintsAccessor,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            Func<EncoderAxis, UnitType, IDataArea, IDiscreteToRealConverter> getPatchPositionToDistanceConverter,
            Func<EncoderAxis, int> getIndexForEncoderAxisType,
            Func<double> getIndexResolutionInMillimeter,
            Func<bool> getIsLinearAtZeroCompatible,
            Func<bool> getIsTfm,
            State state)
        {
            // The event raiser is only checked here and passed to the new Patch; this class does
            // not keep it.
            if (setupChangedEventRaiser == null)
            {
                throw new ArgumentNullException(nameof(setupChangedEventRaiser));
            }

            _stateConstraintsAccessor = stateConstraintsAccessor ?? throw new ArgumentNullException(nameof(stateConstraintsAccessor));
            _getPatchPositionToDistanceConverter = getPatchPositionToDistanceConverter ?? throw new ArgumentNullException(nameof(getPatchPositionToDistanceConverter));
            _getIndexForEncoderAxisType = getIndexForEncoderAxisType ?? throw new ArgumentNullException(nameof(getIndexForEncoderAxisType));
            _getIndexResolutionInMillimeter = getIndexResolutionInMillimeter ?? throw new ArgumentNullException(nameof(getIndexResolutionInMillimeter));
            _getIsLinearAtZeroCompatible = getIsLinearAtZeroCompatible ?? throw new ArgumentNullException(nameof(getIsLinearAtZeroCompatible));
            _getIsTfm = getIsTfm ?? throw new ArgumentNullException(nameof(getIsTfm));

            // Constraints are read once here, only to bind the DataPlayback constraint field to
            // CanPlayback.
            IStateConstraints stateConstraints = _stateConstraintsAccessor();

            // The builder reports its warnings through the diagnostic singleton's logger.
            var canPlaybackBuilder = ValueBuilderPool.Instance
                .GetObservableValueBuilderInstance<bool>(message =>
                {
                    DiagnosticSingleton.Instance
                        .Logger
                        .LogWarning(message);
                });

            // Captured local holding the state constraint's verdict; the setter lambda below
            // writes it and the getter reads it, so the constraint feeds one of the three playback
            // conditions.
            bool stateAllowedPlayback = false;
            _canPlayback = canPlaybackBuilder.Reset()
                                        .SetReadOnly(true)
                                        .SetValue(() =>
                                        {
                                            // Playback is possible only if a controller is
                                            // present, the state allows it and the controller has
                                            // a data source; with the state allowing it but no
                                            // data source the value is false.
                                            return _pipelineController != null &&
                                                    stateAllowedPlayback &&
                                                    _pipelineController.PipelineDataSource != null;
                                        }, value => stateAllowedPlayback = value)
                                        .BuildResult("GroupDataArea.CanPlayback");

            // Binds the DataPlayback constraint field to the read-only value, which then writes
            // through the setter lambda above.
            StateConstraintUtility.SetValueFor(stateConstraints, _canPlayback, ConstraintField.DataPlayback);

            CanPlayback = _canPlayback;

            _dataPlaybacks = new List<DataPlayback>();
            // The patch must exist first because both editors wrap its internal scan and index
            // axes.
            _patch = new Patch(setupChangedEventRaiser, state);
            _scanAxisEditor = new PatchAxisEditor(_patch.InternalScanAxis, state);
            _indexAxisEditor = new PatchAxisEditor(_patch.InternalIndexAxis, state);

            // The value reads the axis cell resolution on demand; the subscription below only
            // makes it notify observers, and Dispose removes it.
            _indexCellResolution = InitializeIndexCellResolution();
            _patch.InternalIndexAxis.CellResolutionChanged += OnIndexCellResolutionChanged;
        }

        /// <summary>
        /// Supplies the contexts-per-cycle source; until it is called, index reconfiguration is
        /// skipped and CreatePlayback cannot run.
        /// </summary>
        internal void SetGetFunction(Func<int> getContextsPerCycle)
        {
            _getContextsPerCycle = getContextsPerCycle ?? throw new ArgumentNullException(nameof(getContextsPerCycle));
        }

        private void OnIndexCellResolutionChanged()
        {
            _indexCellResolution.NotifyValuePropertyChanged();
        }

        public void SetSpecimen(ISpecimen specimen)
        {
            _patch.SetSpecimen(specimen);
        }

        /// <summary>
        /// Stores the controller before anything else because ResizeIndexAxis and CanPlayback both
        /// read it; the inspection type observable is kept for playbacks and its current value is
        /// cached.
        /// </summary>
        public void InitializePipelineTools(IPipelineController pipelineController, IObservableValue<InspectionType> inspectionType)
        {
            _pipelineController = pipelineController;
            _patch.SetPipelineController(pipelineController);
            InitializeInspectionTypeObservable(inspectionType);
            // The capacity handler gets the same controller and patch, and its resize
            // notifications are forwarded through PatchResizedToFitCapacity.
            _dataStreamCapacityErrorHandler = new DataStreamCapacityErrorHandler(pipelineController, _patch);
            _dataStreamCapacityErrorHandler.PatchResizedToFitCapacity += OnDataStreamCapacityErrorHandlerAdjustPatchSize;
        }

        /// <summary>
        /// Width covered on the index axis by one cycle: contexts per cycle times the index cell
        /// resolution, so 4 contexts at 0.5 give 2.0.
        /// </summary>
        public double GetDataAreaIndexFormationSize()
        {
            if (_getContextsPerCycle == null)
            {
                return 1.0;
            }

            return _getContextsPerCycle() * _indexCellResolution.Value;
        }

        public void ResetToDefaultScanEnd()
        {
            // Only the scan cell quantity is set; start and resolution stay as they are, so the
            // scan end follows from them.
            _patch.InternalScanAxis.SetCellQuantity(401);
        }

        /// <summary>
        /// Does nothing without a raw cycle file; otherwise it resizes the patch to its own current
        /// scan and index counts.
        /// </summary>
        public void MatchRawCycleFileSizeToArea()
        {
            if (_rawCycleFile == null)
            {
                return;
            }

            AdjustStreamSizeToDataArea();
        }

        /// <summary>
        /// Throws when CanPlayback is false, and needs SetGetFunction to have run, since contexts
        /// per cycle is read here.
        /// </summary>
        public IDataPlayback CreatePlayback(IReadOnlyPlaybackFilters playbackFilters, IGpuClearConfiguration gpuClearConfiguration = null)
        {
            if (!_canPlayback.Value)
            {
                throw new System.InvalidOperationException("CanPlayback is false, you cannot create IDataPlayback.");
            }

            // Scan count, contexts per cycle and the LinearAtZero flag are copied at creation, so
            // later axis changes do not reach an existing playback.
            var result = new DataPlayback(
                _stateConstraintsAccessor,
                _getPatchPositionToDistanceConverter(EncoderAxis.Scan, DistanceUnitType, this),
                _pipelineController,
                _getIndexForEncoderAxisType,
                _inspectionTypeObservable,
                _patch.ScanAxis.Count,
                _getContextsPerCycle(),
                playbackFilters,
                gpuClearConfiguration,
                _patch.InternalIndexAxis.LinearAtZero)
            {
                AdditionalDisposeAction = playbackObject =>
                {
                    // Lets a playback disposed by its owner drop out of the tracking list.
                    _dataPlaybacks.Remove(playbackObject);
                },
            };

            _dataPlaybacks.Add(result);

            return result;
        }

        /// <summary>
        /// Unsubscribes before disposing the handler and nulls it, so a later RawCycleFile
        /// assignment no longer reaches the disposed handler.
        /// </summary>
        public void Dispose()
        {
            _patch.InternalIndexAxis.CellResolutionChanged -= OnIndexCellResolutionChanged;

            if (_dataStreamCapacityErrorHandler != null)
            {
                _dataStreamCapacityErrorHandler.PatchResizedToFitCapacity -= OnDataStreamCapacityErrorHandlerAdjustPatchSize;
                _dataStreamCapacityErrorHandler.Dispose();
                _dataStreamCapacityErrorHandler = null;
            }

            DisposeDataPlaybackObjects();
        }

        /// <summary>
        /// Reconfigures the index axis only when the new type differs from the cached one, so
        /// repeated calls with the same type do nothing.
        /// </summary>
        public void InspectionTypeChanged(InspectionType inspectionType)
        {
            if (InspectionTypeHasChanged(inspectionType))
            {
                UpdateDataAreaAccordingToInspectionTypeChange(inspectionType);
            }
        }

        /// <summary>
        /// Notifying makes observers read CanPlayback again; its getter checks the controller's
        /// PipelineDataSource, which may now be set.
        /// </summary>
        public void SetDataSource(IRawCycleSourceStream sourceDataStream)
        {
            _canPlayback.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Disposes every tracked playback and empties the list.
        /// </summary>
        public void ResetDataFileSourceLocalInformation()
        {
            DisposeDataPlaybackObjects();
        }

        /// <summary>
        /// Snapshot for saving; resolutions come from the internal axes' CellResolution rather than
        /// the editors' bounded values.
        /// </summary>
        public DataAreaSetup ExtractSetup()
        {
            return new DataAreaSetup
            {
                ScanEnd = _patch.ScanAxis.End,
                ScanStart = _patch.ScanAxis.Start,
                ScanResolution = _patch.InternalScanAxis.CellResolution,
                IndexEnd = _patch.IndexAxis.End,
                IndexStart = _patch.IndexAxis.Start,
                IndexResolution = _patch.InternalIndexAxis.CellResolution,
                IsIndexStartReferencedToZero = _patch.InternalIndexAxis.IsIndexStartReferencedToZero,
                IsFirstBeamToZeroIndexOffsetActive = IsFirstBeamToZeroIndexOffsetActive,
                PrimaryAxisReference = _patch.PrimaryAxisReference,
                SecondaryAxisReference = _patch.SecondaryAxisReference,
                PrimaryAxisName = _patch.PrimaryAxisName,
                SecondaryAxisName = _patch.SecondaryAxisName,
            };
        }

        /// <summary>
        /// Setup state forces the flag to true whatever the stored value: false from a file gives
        /// true in Setup and false in any other state.
        /// </summary>
        private void ApplyFirstBeamToZeroIndexOffsetActive(bool setupValue, State state)
        {
            var finalValue = state == State.Setup || setupValue;
            IsFirstBeamToZeroIndexOffsetActive = finalValue;
        }

        /// <summary>
        /// A null setup is ignored. The inspection type is set before the patch applies the setup
        /// so the patch already knows the type.
        /// </summary>
        public void ApplySetup(
            DataAreaSetup newSetup,
            InspectionType inspectionType,
            State state,
            PartType partType,
            ScanOrientation scanOrientation)
        {
            if (newSetup == null)
            {
                return;
            }

            SetInspectionTypeValue(inspectionType);

            bool isConfigurationState = state == State.Setup;

            _patch.ApplySetup(newSetup, isConfigurationState, partType, scanOrientation);

            ApplyFirstBeamToZeroIndexOffsetActive(newSetup.IsFirstBeamToZeroIndexOffsetActive, state);
        }

        /// <summary>
        /// Clamps the requested range to 0.1 through 131071.0; asking for 0.05 to 200000 stores 0.1
        /// to 131071.0.
        /// </summary>
        public void SetScanResolutionBoundaries(double minimum, double maximum)
        {
            var start = Math.Max(0.1, minimum);
            var end = Math.Min(131071.0, maximum);

            _patch.InternalScanAxis.SetResolutionBoundaries(start, end);
        }

        public void ResetScanResolutionBoundaries()
        {
            SetScanResolutionBoundaries(0.1, 131071.0);
        }

        /// <summary>
        /// It's function to set the resolution boundaries when it's not is LinearAtZero, because in this case these boundary depends of the Context Quantity.
        /// </summary>
        public void SetIndexResolutionBoundaries(double minimum, double maximum)
        {
            // In LinearAtZero mode the index boundaries come from SetLinearAtZeroMode and are left
            // alone.
            if (_patch.InternalIndexAxis.LinearAtZero)
            {
                return;
            }

            // Bounds are per context, so they are multiplied by the cell quantity resolution: a
            // minimum 0.25 and maximum 10 with 4 give 1.0 and 40.
            var start = Math.Max(0.1, minimum) * _patch.InternalIndexAxis.CellQuantityResolution;
            var end = Math.Min(131071.0, maximum) * _patch.InternalIndexAxis.CellQuantityResolution;

            _patch.InternalIndexAxis.SetResolutionBoundaries(start, end);
        }

        public void ResetIndexResolutionBoundaries()
        {
            SetIndexResolutionBoundaries(0.1, 131071.0);
        }

        /// <summary>
        /// Acts only in LinearAtZero mode; the resolution never goes below the axis minimum and the
        /// current start and end are kept.
        /// </summary>
        public void SetIndexResolutionParameters(double resolutionInMillimeter, int contextsPerCycle)
        {
            if (!_patch.InternalIndexAxis.LinearAtZero)
            {
                return;
            }

            var start = Math.Max(_patch.InternalIndexAxis.MinimumResolution, resolutionInMillimeter);

            ResizeIndexAxis(contextsPerCycle, start, _patch.InternalIndexAxis.Start, _patch.InternalIndexAxis.End);
        }

        /// <summary>
        /// Stores the encoder data for later boundary updates; a resolution of 20 gives a clicker
        /// step of 0.05.
        /// </summary>
        public void SetIndexEncoder(double resolution, EncoderType encoderType)
        {
            _indexEncoderResolution = resolution;
            _indexEncoderType = encoderType;

            _indexAxisEditor.SetClickerResolution(1 / resolution);

            // Outside LinearAtZero mode the smallest index cell depends on the encoder, so the
            // boundaries are recomputed with the current cell quantity resolution.
            if (!_patch.InternalIndexAxis.LinearAtZero)
            {
                UpdateIndexResolutionBoundariesNotLinearAtZero(_patch.InternalIndexAxis.CellQuantityResolution);
            }
        }

        /// <summary>
        /// Only raster inspections carry several contexts across the index axis; other types leave
        /// the axis unchanged.
        /// </summary>
        public void SetContextsPerCycle(int contextsPerCycle)
        {
            if (_inspectionTypeValue == InspectionType.Raster)
            {
                _patch.InternalIndexAxis.SetCellQuantityResolution(contextsPerCycle);
            }
        }

        /// <summary>
        /// Sets resolution 1.0 and then rebuilds the index axis with one context, keeping its start
        /// and end.
        /// </summary>
        public void SetDefaultIndexResolutionParameters()
        {
            _patch.InternalIndexAxis.SetResolution(1.0);

            var start = Math.Max(_patch.InternalIndexAxis.MinimumResolution, 1.0);

            ResizeIndexAxis(1, start, _patch.InternalIndexAxis.Start, _patch.InternalIndexAxis.End);
        }

        /// <summary>
        /// The lower bound is the smallest positive double, leaving the resolution almost
        /// unconstrained; the context reset to 1 only takes effect for raster.
        /// </summary>
        public void SetLinearAtZeroMode()
        {
            _patch.InternalIndexAxis.SetLinearAtZero(true);

            _patch.InternalIndexAxis.SetResolutionBoundaries(double.Epsilon, 131071.0);

            SetContextsPerCycle(1);
        }

        /// <summary>
        /// The LinearAtZero flag is cleared for every inspection type, but context quantity and
        /// boundaries change only for raster.
        /// </summary>
        public void SetNonLinearAtZeroMode(int contextQuantity)
        {
            _patch.InternalIndexAxis.SetLinearAtZero(false);
            if (_inspectionTypeValue != InspectionType.Raster)
            {
                return;
            }

            SetContextsPerCycle(contextQuantity);

            UpdateIndexResolutionBoundariesNotLinearAtZero(contextQuantity);
        }

        public void RegisterScanAxisChangeListener(AxisChangeListener axisChangeListener)
        {
            _patch.InternalScanAxis.SetAxisChangeListener(axisChangeListener);
        }

        public void RegisterIndexAxisChangeListener(AxisChangeListener axisChangeListener)
        {
            _patch.InternalIndexAxis.SetAxisChangeListener(axisChangeListener);
        }

        /// <summary>
        /// A one-dimensional size gives an index count of 1; dimensions above two throw. Listeners
        /// are told about the new scan range afterwards.
        /// </summary>
        public void ResizePatch(Size newSize)
        {
            PositionDimension firingContextQuantity = newSize.Dimension;

            if (firingContextQuantity == PositionDimension.OneDimension)
            {
                _patch.ResizePatch((int)newSize[0], 1);
            }
            else if (firingContextQuantity == PositionDimension.TwoDimension)
            {
                _patch.ResizePatch((int)newSize[0], (int)newSize[1]);
            }
            else
            {
                throw new NotSupportedException(string.Format("Position with {0} not supported yet", firingContextQuantity));
            }

            RaisePatchResizedToFitCapacityEvent();
        }


        public void RaiseHardDiskSpaceStatusChanged(HardDiskSpaceStatus status)
        {
            HardDiskSpaceStatusChanged?.Invoke(status);
        }

        /// <summary>
        /// Forwards the state to the patch and both editors so their bounded values follow the new
        /// state.
        /// </summary>
        public void OnStateChanged(State state)
        {
            _patch.OnStateChanged(state);
            _scanAxisEditor.OnStateChanged(state);
            _indexAxisEditor.OnStateChanged(state);
        }

        /// <summary>
        /// Returns false with context 0 when no file is open or the file reports a negative
        /// context; otherwise the context is set even when the read result is false.
        /// </summary>
        public bool GetFiringContextFromPatchPosition(int scanPosition, int indexPosition, out int firingContext)
        {
            if (_rawCycleFile == null || !_rawCycleFile.IsOpen)
            {
                firingContext = 0;
                return false;
            }

            var position = new Position(scanPosition, indexPosition, PositionUnitType.PositionIndex);

            var result = _rawCycleFile.ReadFiringContextAt(position, out short contextFromFile);

            if (contextFromFile < 0)
            {
                firingContext = 0;
                return false;
            }

            firingContext = contextFromFile;
            return result;
        }

        /// <summary>
        /// Converts both distances to patch cell indices in the given unit, then reads the context
        /// at that cell.
        /// </summary>
        public bool GetFiringContextFromDistancePosition(double scanPosition, double indexPosition, UnitType unit, out int firingContext)
        {
            var scanPatchPositionConverter = _getPatchPositionToDistanceConverter(EncoderAxis.Scan, unit, this);
            var indexPatchPositionConverter = _getPatchPositionToDistanceConverter(EncoderAxis.Index, unit, this);

            var scanPatchPosition = scanPatchPositionConverter.ToInt(scanPosition);
            var indexPatchPosition = indexPatchPositionConverter.ToInt(indexPosition);

            return GetFiringContextFromPatchPosition(scanPatchPosition, indexPatchPosition, out firingContext);
        }

        /// <summary>
        /// Tuple order is scan start, index start, scan end, index end, each measured from its axis
        /// reference; a scan start of 110 with reference 100 gives 10.
        /// </summary>
        public (double, double, double, double) GetPatchLimitsInMillimeter()
        {
            var scanReference = _patch.PrimaryAxisReference;
            var indexReference = _patch.SecondaryAxisReference;

            var minScan = ScanStart.Value - scanReference;
            var minIndex = IndexStart.Value - indexReference;
            var maxScan = ScanEnd.Value - scanReference;
            var maxIndex = IndexEnd.Value - indexReference;

            return (minScan, minIndex, maxScan, maxIndex);
        }

        internal void UpdateAxisName(PartType previousSpecimenPartType, PartType newSpecimenPartType, ScanOrientation previousSpecimenScanOrientation, ScanOrientation newSpecimenScanOrientation)
        {
            _patch.UpdateAxisName(previousSpecimenPartType, newSpecimenPartType, previousSpecimenScanOrientation, newSpecimenScanOrientation);
        }

        /// <summary>
        /// Bar specimens keep their patch. The scan length is a curved surface length for
        /// circumferential pipes, the index length for axial ones, and a weld halves the index
        /// length, so a width of 200 gives 100.
        /// </summary>
        public void SetPatchDefaultValues(ISpecimen specimen, InspectionType type)
        {
            if (specimen.PartType.Value == Model.Specimen.PartType.Bar)
            {
                /* No change for this specimen type */
                return;
            }

            double scanStart = _patch.PrimaryAxisReference;
            double scanLength = specimen.Pipe?.ScanOrientation?.Value == Model.Specimen.ScanOrientation.Circumferential ? GetPipeCurvedSurfaceLength(specimen) : GeometryUtils.GetLengthIn(specimen, DistanceUnitType);

            double indexStart = _patch.SecondaryAxisReference;
            double indexOrref = specimen.Pipe?.ScanOrientation?.Value == Model.Specimen.ScanOrientation.Axial ? GetPipeCurvedSurfaceLength(specimen) : GeometryUtils.GetWidthIn(specimen, DistanceUnitType);
            double indexLength = specimen.HasWeld ? indexOrref / 2 : indexOrref;

            // When the scan axis is not horizontal, the scan and index ranges are swapped before
            // being applied.
            if (_patch.IsScanAxisHorizontal)
            {
#pragma warning disable IDISP001 // Dispose created 
                UpdatePatchValues(scanStart, scanStart + scanLength, indexStart, indexStart + indexLength, type);
#pragma warning restore IDISP001 // Dispose created
            }
            else
            {
#pragma warning disable IDISP001 // Dispose created 
                UpdatePatchValues(indexStart, indexStart + indexLength, scanStart, scanStart + scanLength, type);
#pragma warning restore IDISP001 // Dispose created
            }
        }

        /// <summary>
        /// The scan resolution is reset to 1 every time; the index axis changes only for raster,
        /// and it is reconfigured before its range is set so the range is bound by the new mode.
        /// </summary>
        private void UpdatePatchValues(double scanStart, double scanEnd, double indexStart, double indexEnd, InspectionType inspectionType)
        {
            ScanStart.Value = scanStart;
            ScanEnd.Value = scanEnd;
            ScanResolution.Value = 1;

            if (inspectionType == InspectionType.Raster)
            {
                ConfigureIndexAxisForRaster();

                IndexStart.Value = indexStart;
                IndexEnd.Value = indexEnd;
            }
        }

        /// <summary>
        /// A pipe gives the circumference of its outer radius, a curved plate the arc of its
        /// angular opening; any other part type throws.
        /// </summary>
        private static double GetPipeCurvedSurfaceLength(ISpecimen specimen)
        {
            switch (specimen.PartType.Value)
            {
                case Model.Specimen.PartType.Pipe:
                    return AxialUtils.GetCircumference(specimen.Pipe.OuterRadius.Value);
                case Model.Specimen.PartType.CurvedPlate:
                    return AxialUtils.GetArcLengthFromAngleInDegrees(specimen.Pipe.OuterRadius.Value, specimen.Pipe.AngularOpening.Value);
                default:
                    throw new NotSupportedException($"Part type not supported: '{specimen.PartType.Value}'.");
            }
        }

        /// <summary>
        /// The smallest index cell is one encoder step: the reciprocal resolution converted into
        /// millimeters, divided by the context count for clickers, so 2 per millimeter and 4
        /// contexts give 0.125.
        /// </summary>
        private void UpdateIndexResolutionBoundariesNotLinearAtZero(int contextQuantity)
        {
            if (_indexEncoderResolution == 0)
            {
                // When an encoder axis is desconnected, the resolution = 0
                return;
            }

            var newInReal = 1 / _indexEncoderResolution;
            newInReal = UnitUtils.Convert(newInReal, IndexResolution.Unit, DistanceUnitType);

            if (_indexEncoderType == EncoderType.Clicker)
            {
                newInReal /= contextQuantity;
            }

            // The current maximum is kept, and SetIndexResolutionBoundaries then scales both
            // bounds by the cell quantity resolution.
            SetIndexResolutionBoundaries(newInReal, IndexResolution.Maximum);
        }

        /// <summary>
        /// Keeps the observable for later playbacks and caches its value at this moment; later
        /// changes arrive through InspectionTypeChanged.
        /// </summary>
        private void InitializeInspectionTypeObservable(IObservableValue<InspectionType> inspectionType)
        {
            _inspectionTypeObservable = inspectionType;
            SetInspectionTypeValue(inspectionType.Value);
        }

        /// <summary>
        /// Cache and patch are updated together so both report the same inspection type.
        /// </summary>
        private void SetInspectionTypeValue(InspectionType inspectionType)
        {
            _inspectionTypeValue = inspectionType;
            _patch.SetInspectionType(inspectionType);
        }

        /// <summary>
        /// Raster gets a multi-context index axis; every other type gets a single-line one.
        /// </summary>
        private void UpdateDataAreaAccordingToInspectionTypeChange(InspectionType inspectionType)
        {
            SetInspectionTypeValue(inspectionType);

            if (_inspectionTypeValue == InspectionType.Raster)
            {
                ConfigureIndexAxisForRaster();
            }
            else
            {
                ConfigureIndexAxisForOneLine();
            }
        }

        /// <summary>
        /// Skipped until SetGetFunction has run. LinearAtZero is kept only for non-TFM inspections
        /// already in that mode; the axis then has zero length at the context-sized resolution.
        /// </summary>
        private void ConfigureIndexAxisForOneLine()
        {
            if (_getContextsPerCycle == null)
            {
                return;
            }

            bool isTfm = _getIsTfm();

            // For TFM inspection, LAW is not possible (otherwise LAW tool would be enabled
            // Index axis configuration is common for OneLinePhased and OneLineTfm
            PatchAxis indexAxis = _patch.InternalIndexAxis;
            if (!isTfm && indexAxis.LinearAtZero)
            {
                double minResolution = _getIndexResolutionInMillimeter();
                int contextsPerCycle = _getContextsPerCycle();
                SetLinearAtZeroMode();
                ResizeIndexAxis(contextsPerCycle, minResolution, 0, 0);
            }
            else
            {
                // Otherwise the index axis becomes a single line from 0 to 1 with resolution 1 and
                // one context.
                indexAxis.SetResolutionBoundaries(0.1, 131071.0);
                ResizeIndexAxis(1, 1.0, 0, 1);
            }
        }

        /// <summary>
        /// Skipped until SetGetFunction has run. When LinearAtZero is possible each context gets
        /// one cell, so 16 contexts at 0.6 end at 0.6 times 15, which is 9.0.
        /// </summary>
        private void ConfigureIndexAxisForRaster()
        {
            if (_getContextsPerCycle == null)
            {
                return;
            }

            int contextsPerCycle = _getContextsPerCycle();

            if (_getIsLinearAtZeroCompatible())
            {
                double indexResolution = _getIndexResolutionInMillimeter();
                double indexEnd = indexResolution * (contextsPerCycle - 1);
                SetLinearAtZeroMode();
                ResizeIndexAxis(contextsPerCycle, indexResolution, 0, indexEnd);
            }
            else
            {
                // Otherwise the contexts are packed into each cell and the axis starts with a zero
                // range.
                SetNonLinearAtZeroMode(contextsPerCycle);
                ResizeIndexAxis(contextsPerCycle, 1.0, 0, 0);
            }
        }

        private bool InspectionTypeHasChanged(InspectionType inspectionType)
        {
            return !(inspectionType == _inspectionTypeValue);
        }

        /// <summary>
        /// Raw file stream updates are enabled only for one-line scans. The change runs inside the
        /// controller's stop/start scope, so InitializePipelineTools must have run, and
        /// RaiseChanged lets editor observers see the new values.
        /// </summary>
        private void ResizeIndexAxis(int contextsPerCycle, double resolution, double start, double end)
        {
            var enableRawFileStreamUpdate = _inspectionTypeValue == InspectionType.OneLineScan;

            using (GetBoundedValueSetterPipelineStopStartIfNeededScope())
            {
#pragma warning disable CA2000 // Warning from SDL environment, need a builder with some default additional logHandler parameters
                _patch.InternalIndexAxis.ApplySetup(start, end, resolution, contextsPerCycle, enableRawFileStreamUpdate, _patch.InternalIndexAxis.IsIndexStartReferencedToZero);
#pragma warning restore CA2000
                _indexAxisEditor.RaiseChanged();
            }
        }

        /// <summary>
        /// The dispose callback is cleared first because it would remove items from the list during
        /// the foreach, which List does not allow while enumerating.
        /// </summary>
        private void DisposeDataPlaybackObjects()
        {
            foreach (DataPlayback dataPlayback in _dataPlaybacks)
            {
                dataPlayback.AdditionalDisposeAction = null;
                dataPlayback.Dispose();
            }

            _dataPlaybacks.Clear();
        }

        /// <summary>
        /// Dereferences the pipeline controller, so it needs InitializePipelineTools to have run.
        /// </summary>
        private IDisposable GetBoundedValueSetterPipelineStopStartIfNeededScope()
        {
            return _pipelineController.StopStartScopeFactory.GetScopeFromAccessor();
        }

        /// <summary>
        /// Re-raises the handler's resize with this area as sender.
        /// </summary>
        private void OnDataStreamCapacityErrorHandlerAdjustPatchSize(object sender, PatchResizedEventArgs e)
        {
            PatchResizedToFitCapacity?.Invoke(this, e);
        }

        private void AdjustStreamSizeToDataArea()
        {
            var maxScanCount = _patch.ScanAxis.Count;
            var maxIndexCount = _patch.IndexAxis.Count;
            _patch.ResizePatch(maxScanCount, maxIndexCount);
        }

        /// <summary>
        /// The event arguments describe the scan axis after the resize, including its cell count as
        /// capacity.
        /// </summary>
        private void RaisePatchResizedToFitCapacityEvent()
        {
            var args = new PatchResizedEventArgs
            {
                CycleCountCapacity = _patch.ScanAxis.Count,
                NewScanStart      = _patch.ScanAxis.Start,
                NewScanEnd        = _patch.ScanAxis.End,
            };

            PatchResizedToFitCapacity?.Invoke(this, args);
        }

        /// <summary>
        /// Read-only millimeter value whose getter reads the index axis cell resolution;
        /// OnIndexCellResolutionChanged tells observers to read it again.
        /// </summary>
        private ObservableValue<double> InitializeIndexCellResolution()
        {
            return new ObservableValueBuilder<double>(nameof(InitializeIndexCellResolution))
                            .SetValue(GetIndexCellResolution, false)
                            .SetReadOnly(true)
                            .SetUnitType(UnitType.Millimeter)
                            .BuildResult();
        }

        private double GetIndexCellResolution()
        {
            return _patch.InternalIndexAxis.CellResolution;
        }
    }
}
