/*
 * Model-side inspection that wraps the business encoding, data area and data pipeline and exposes
 * their state as observable properties. The constructor mirrors the business encoders and axis
 * mapping into synchronized dictionaries. It builds the start mode, storage, speed, clicker-reset
 * and scan and index position properties, creates the encoder simulation and EncoderProcess, and
 * registers events. Encoder readings arrive in EncoderDataHandler, are merged into
 * _temporaryEncoderData under _lock, and are processed once per batch on the dispatcher captured
 * at construction. SetToAnalysisState and SetToAcquisitionState switch _inAnalysis, which drives
 * the scan source, the index read-only flag and the synchronizers. DetachFromBusiness and
 * AttachToBusiness unbind and rebind the business sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

using Minoza.BusinessCore;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline;

using Minoza.Model.Diagnostic;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Inspection.Encoder.Preset;
using Minoza.Model.Inspection.Increments;
using Minoza.Model.Tool;
using BaseUtil.Net.Unit;
using Minoza.Model.Tool.Property;
using Minoza.Model.Data;
using Minoza.Model.Position;
using EncoderSimulation = Minoza.Model.Inspection.Encoder.EncoderSimulation;
using IEncoderSimulation = Minoza.Model.Inspection.Encoder.IEncoderSimulation;
using EncoderIdentifier = Minoza.Model.Inspection.Encoder.EncoderIdentifier;
using IEncoder = Minoza.Model.Inspection.Encoder.IEncoder;
using EncoderIdentifierConverter = Minoza.Model.Inspection.Encoder.EncoderIdentifierConverter;
using EncoderData = Minoza.Model.Inspection.Encoder.EncoderData;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Inspection
{
    internal sealed
    partial
        class Inspection
        :
            IInternalInspection
    {
        public event EventHandler PatchSizeAdjusted;
        public event Action PlaybackIndexPositionPropertyChanged;
        public event Action TfmSectionPropertyChanged;
        public event Action ScanEncoderChanged;

        /// <summary>
        /// The scan distance and index position values are created in this unit, while the preset
        /// and polarity methods still convert using each value's Unit.
        /// </summary>
        private const UnitType ScanIndexPositionUnit = UnitType.Millimeter;

        private readonly IEncoding _businessEncoding;

        private readonly ChoiceProperty<InspectionType> _type;

        /// <summary>
        /// Model view of the business encoders, with keys and values converted by
        /// EncoderIdentifierConverter and EncoderConverter. SetObservableDictionary points it at
        /// another source, or at null.
        /// </summary>
        private readonly SynchronizedObservableReadOnlyDictionary<EncoderIdentifier, IEncoder, Minoza.BusinessCore.Mechanical.EncoderIdentifier, BusinessCore.Mechanical.IEncoder> _encoders;

        /// <summary>
        /// Chosen encoder per axis, mirrored from the business AxisToEncoderMapping. Axes pass
        /// through NullConverter, and the chosen identifiers are exposed as choice properties.
        /// </summary>
        private readonly SynchronizedObservableReadOnlyDictionary<EncoderAxis, IChoiceProperty<EncoderIdentifier>, EncoderAxis, IChoiceValue<Minoza.BusinessCore.Mechanical.EncoderIdentifier>> _configuredEncoders;

        private readonly BaseUtil.Net.Value.Presentation.NumericProperty<double> _clickerResetScanPosition;

        private readonly BaseUtil.Net.Value.Presentation.NumericProperty<double> _clickerResetIndexPosition;

        readonly IDataPipeline _dataPipeline;

        private readonly GlobalPatch _patch;

        private readonly LocalObservableList<RestartMode> _modelRestartModes;

        /// <summary>
        /// The public ScanPosition, which swaps its source between the distance and time
        /// properties.
        /// </summary>
        private readonly Model.Tool.Property.NumericPropertyDecorator<double> _scanPositionProperty;
        private readonly NumericProperty<double> _scanPositionDistanceProperty;
        private readonly NumericProperty<double> _scanPositionTimeProperty;
        private readonly IDataAreaWithPlayback _dataArea;
        private readonly BoundedValue<double> _scanPositionDistanceValue;
        private readonly BoundedValue<double> _scanPositionTimeValue;
        private readonly BoundedValue<double> _speedBoundedValue;
        private readonly ObservableValue<bool> _isScanEncoderOutOfPatch;
        private readonly ValueProperty<bool> _isScanEncoderOutOfPatchProperty;
        private readonly BoundedValue<double> _indexPositionValue;
        private readonly NumericProperty<double> _indexPositionProperty;

        private readonly EncoderProcess _encoderProcess;

        /// <summary>
        /// Null when there are no groups, when the current group is TFM, or after
        /// DestroyIndexSynchronizer until CreateSynchronizer runs again.
        /// </summary>
        ContextIndexSynchronizer _contextIndexSynchronizer;

        /// <summary>
        /// Created only for a TFM current group in a raster inspection.
        /// </summary>
        private TfmIndexSectionSynchronizer _tfmIndexSectionSynchronizer;

        /// <summary>
        /// Aperture property whose changes are copied into the patch index increment for a raster;
        /// null while there is no subscription.
        /// </summary>
        private INumericProperty<double> _totalApertureInRaster;

        /// <summary>
        /// Read-only presentation of _speedBoundedValue, offered in mm/s and in/s.
        /// </summary>
        public INumericProperty<double> Speed
        {
            get;
        }

        public IGlobalPatch Patch
        {
            get
            {
                return _patch;
            }
        }

        public IValueProperty<bool> IsPauseEnabled
        {
            get;
        }

        public IChoiceProperty<RestartMode> StartMode
        {
            get;
        }

        public INumericProperty<double> ScanPosition
        {
            get
            {
                return _scanPositionProperty;
            }
        }

        public INumericProperty<double> IndexPosition
        {
            get
            {
                return _indexPositionProperty;
            }
        }

        public IValueProperty<bool> IsScanEncoderOutOfPatch
        {
            get
            {
                return _isScanEncoderOutOfPatchProperty;
            }
        }

        public INumericProperty<double> ClickerResetScanPosition
        {
            get
            {
                return _clickerResetScanPosition;
            }
        }

        public INumericProperty<double> ClickerResetIndexPosition
        {
            get
            {
                return _clickerResetIndexPosition;
            }
        }

        public double ScanOnPlay
        {
            get
            {
                return _businessEncoding.ScanOnPlay;
            }

            set
            {
                _businessEncoding.ScanOnPlay = value;
            }
        }

        public double IndexOnPlay
        {
            get
            {
                return _businessEncoding.IndexOnPlay;
            }

            set
            {
                _businessEncoding.IndexOnPlay = value;
            }
        }

        public IChoiceProperty<InspectionType> Type
        {
            get
            {
                return _type;
            }
        }

        public IChoiceProperty<StorageType> Storage
        {
            get;
        }

        public IObservableReadOnlyDictionary<EncoderIdentifier, IEncoder> Encoders
        {
            get
            {
                return _encoders;
            }
        }

        public IObservableReadOnlyDictionary<EncoderAxis, IChoiceProperty<EncoderIdentifier>> ConfiguredEncoders
        {
            get
            {
                return _configuredEncoders;
            }
        }

        public IBoundedValue<double> DistanceScanPosition
        {
            get
            {
                return _scanPositionDistanceValue;
            }
        }

        public IBoundedValue<double> DistanceIndexPosition
        {
            get
            {
                return _indexPositionValue;
            }
        }

        public IInternalGlobalPatch InternalPatch
        {
            get
            {
                return _patch;
            }
        }

        public IEncoderSimulation EncoderSimulation
        {
            get;
        }

        /// <summary>
        /// Returns null whenever no context synchronizer exists, for example with a TFM current
        /// group.
        /// </summary>
        public IObservableValue<long> PlaybackIndexPosition
        {
            get
            {
                return _contextIndexSynchronizer?.PlaybackIndexPosition;
            }
        }

        public IEncoding Encoding
        {
            get
            {
                return _businessEncoding;
            }
        }

        public IDataArea DataArea
        {
            get
            {
                return _businessCore.DataArea;
            }
        }

        /// <summary>
        /// Copy of the readings taken when entering analysis, used by
        /// SetEncoderPositionsToLastKnownAcquisition; empty until the first SetToAnalysisState.
        /// </summary>
        IReadOnlyDictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, EncoderData> _savedEncoderData
            = new Dictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, EncoderData>( );

        /// <summary>
        /// Computation zone subscribed for a TFM raster, so its changes update the patch index
        /// increment; null otherwise.
        /// </summary>
        IComputationZone _computationZone;

        private bool _inAnalysis;
        private IInternalGroups _groups;
        private readonly IBusinessCore _businessCore;
        private readonly object _lock;
        /// <summary>
        /// Dispatcher of the thread that ran the constructor; EncoderDataHandler posts processing
        /// to it.
        /// </summary>
        private readonly System.Windows.Threading.Dispatcher _mainThreadDispatcher;
        /// <summary>
        /// Latest reading per business encoder, written by EncoderDataHandler and read on the
        /// dispatcher, always under _lock.
        /// </summary>
        private readonly Dictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, EncoderData> _temporaryEncoderData;
        /// <summary>
        /// Dispatcher passes queued but not yet run. It is raised only from 0 and lowered by each
        /// pass, so it stays 0 or 1.
        /// </summary>
        int _pendingProcessCount;

        /// <summary>
        /// Captures Dispatcher.CurrentDispatcher, so encoder processing will run on whichever
        /// thread creates the inspection.
        /// </summary>
        internal Inspection(
            IDataAreaWithPlayback dataArea,
            IBusinessCore businessCore,
            IDataPipeline dataPipeline,
            IEncoding businessEncoding
        )
        {
            _businessEncoding = businessEncoding;
            _dataArea = dataArea;
            _businessCore = businessCore;
            _lock = new object( );
            _mainThreadDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            _temporaryEncoderData = new Dictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, EncoderData>( );
            
            InitializeType( out _type );

            // The trailing true and null are passed through unchanged, and the configured-encoders
            // dictionary below differs only in using the property-changed notification lock.
            _encoders
                =
                new SynchronizedObservableReadOnlyDictionary<EncoderIdentifier, IEncoder, Minoza.BusinessCore.Mechanical.EncoderIdentifier, BusinessCore.Mechanical.IEncoder>(
                    _businessEncoding.Encoders,
                    new EncoderIdentifierConverter( ),
                    new EncoderConverter( ),
                    true,
                    null
                );

            _configuredEncoders
                =
                new SynchronizedObservableReadOnlyDictionary
                    <EncoderAxis, IChoiceProperty<EncoderIdentifier>, EncoderAxis, IChoiceValue<Minoza.BusinessCore.Mechanical.EncoderIdentifier>>(
                        _businessEncoding.AxisToEncoderMapping,
                        new NullConverter<EncoderAxis>( ),
                        new EncoderIdentifierChoiceConverter( ),
                        true,
                        NotificationLockProvider.Instance.PropertyChangedLock
                    );

            Action<string> _handlePropertyLogging = DiagnosticSingleton.HandlePropertyLogging;
            ValueBuilderPool _valueBuilder = ValueBuilderPool.Instance;
            PropertyBuilderPool _propertyBuilder = PropertyBuilderPool.Instance;

            _dataPipeline = dataPipeline;
            {
                // The start mode reads and writes the pipeline's RestartMode directly through
                // delegates. Only its list of available items is a local copy, kept current by
                // RestartModeAvailableValuesChanged.
                ChoiceValueBuilder<RestartMode> modelValueBuilder = _valueBuilder.GetChoiceValueBuilderInstance<RestartMode>( _handlePropertyLogging, ".ctor" )
                                     .Reset( )
                                     .SetValue( ( ) => _dataPipeline.RestartMode.Value, mode => _dataPipeline.RestartMode.Value = mode );

                _modelRestartModes = new LocalObservableList<RestartMode>( null );
                foreach ( RestartMode mode in _dataPipeline.RestartMode.AvailableValues )
                {
                    _modelRestartModes.Add( mode );
                }

                _dataPipeline.RestartMode.AvailableValues.CollectionChanged += RestartModeAvailableValuesChanged;

                ChoiceValue<RestartMode> modelValue = modelValueBuilder.SetAvailableItemsExternal( _modelRestartModes ).BuildResult( "StartMode_Value" );

                // Re-announces pipeline RestartMode changes on the model value, so bound views
                // refresh.
                _dataPipeline.RestartMode.PropertyChanged += ( sender, args ) => modelValue.NotifyValuePropertyChanged( );

                StartMode = _propertyBuilder.GetChoicePropertyBuilderInstance<RestartMode>( _handlePropertyLogging, ".ctor" )
                                 .Reset( )
                                 .SetSourceValue( modelValue )
                                 .BuildResult( "StartMode_Property" );
            }

            // Storage starts at Ray, offers every StorageType value, and has no business source.
            ChoiceValue<StorageType> storageValue
                =
                _valueBuilder.GetChoiceValueBuilderInstance<StorageType>( _handlePropertyLogging, ".ctor" )
                            .Reset( )
                            .SetValue( StorageType.Ray )
                            .SetAvailableItemsLocal( Enum.GetValues( typeof( StorageType ) ).Cast<StorageType>( ) )
                            .BuildResult( "Storage_Value" );

            Storage = _propertyBuilder.GetChoicePropertyBuilderInstance<StorageType>( _handlePropertyLogging, ".ctor" )
                           .Reset( )
                           .SetSourceValue( storageValue )
                           .BuildResult( "Storage_Property" );

            // Each clicker-reset property uses its business value's own Resolution as its only
            // increment.
            _clickerResetScanPosition = CreatePositionProperty( _businessEncoding.ClickerResetScanPosition, "ClickerResetScanPosition", _businessEncoding.ClickerResetScanPosition.Resolution );

            _clickerResetIndexPosition = CreatePositionProperty( _businessEncoding.ClickerResetIndexPosition, "ClickerResetIndexPosition", _businessEncoding.ClickerResetIndexPosition.Resolution );

            // The same increment list serves mm/s and in/s.
            List<double> increments = new List<double>( ) { 0.1, 1, 10, 100 };

            // Speed starts at 1 and is replaced by GetSpeedValue only when the rate or the scan
            // resolution changes, so it keeps 1 until the first such event.
            _speedBoundedValue = new BoundedValueBuilder<double>( ".ctor" )
                .SetValue( 1d )
                .SetUnitType( UnitType.MillimeterPerSecond )
                .BuildResult( "Speed_Value" );

            Speed = new NumericPropertyBuilder<double>( ".ctor" )
                .SetSourceValue( _speedBoundedValue )
                .SetReadonly( true )
                .SetExternalReadOnly( StateMachineAccessor.Instance.IsInAnalysisState )
                .SetUnit( Units.Instance.ScanSpeedUnitType.ChoiceValue )
                .AddUnitParameters( UnitType.MillimeterPerSecond, increments, 1, 1 )
                .AddUnitParameters( UnitType.InchPerSecond, increments, 1, 1 )
                .BuildResult( "Speed_Property" );

            _dataArea.ScanResolution.ValueChanged += OnScanResolutionValueChanged;
            _businessCore.AcquisitionSettings.RequestedRateChanged += OnRateValueChanged;

            _patch = new GlobalPatch( dataArea );

            ObservableValue<bool> isPauseEnabled
                =
                _valueBuilder.GetObservableValueBuilderInstance<bool>( _handlePropertyLogging, ".ctor" )
                             .Reset( )
                             .SetValue( false )
                             .BuildResult( "IsPauseEnabled_Value" );

            IsPauseEnabled = _propertyBuilder.GetValuePropertyBuilderInstance<bool>( _handlePropertyLogging, ".ctor" )
                                             .Reset( )
                                             .SetSourceValue( isPauseEnabled )
                                             .BuildResult( "IsPauseEnabled_Property" );

            // The order matters: InitializeScanPosition reads both scan properties, so those
            // fields must be assigned first.
            InitializeScanPositionDistance
                (
                    out _scanPositionDistanceValue, out _scanPositionDistanceProperty,
                    _dataArea.ScanResolution
                );

            InitializeScanPositionTime
                (
                    out _scanPositionTimeValue, out _scanPositionTimeProperty
                );

            InitializeScanPosition
                (
                    out _scanPositionProperty
                );

            InitializeIndexPosition
                (
                    out _indexPositionValue, out _indexPositionProperty,
                    _dataArea.IndexCellResolution
                );

            // The value and property are created in one call, the property bound to that value.
            InitializeIsEncoderOutOfPatch
                (
                    out _isScanEncoderOutOfPatch, out _isScanEncoderOutOfPatchProperty,
                    nameof( IsScanEncoderOutOfPatch )
                );

            EncoderSimulation = new EncoderSimulation( this, businessEncoding, _dataArea );

            // Receives the configured encoders, the business encoding and the scan distance, time,
            // index and out-of-patch values; MainThreadEncoderDataHandler later passes it the
            // buffered readings.
            _encoderProcess = new EncoderProcess
                (
                    _configuredEncoders, businessEncoding,
                    _scanPositionDistanceValue, _scanPositionTimeValue,
                    _indexPositionValue, _isScanEncoderOutOfPatch
                );

            // Registered last, after every field that the handlers read has been assigned.
            RegisterToEvents( );
        }

        private void OnRateValueChanged( )
        {
            _speedBoundedValue.Value = GetSpeedValue( );
        }

        private void OnScanResolutionValueChanged( object sender, EventArgs e )
        {
            _speedBoundedValue.Value = GetSpeedValue( );
        }

        /// <summary>
        /// Example: a requested rate of 100 and a scan resolution of 0.5 give a speed of 50.
        /// </summary>
        private double GetSpeedValue( )
        {
            return _businessCore.AcquisitionSettings.RequestedRate * _dataArea.ScanResolution.Value;
        }

        /// <summary>
        /// Unsubscribes first and drops the synchronizers before disposing the owned values and
        /// properties. The groups subscription is removed only if SetGroups has set a collection.
        /// </summary>
        public void Dispose( )
        {
            UnregisterFromEvents( );
            DestroyIndexSynchronizer( );

            if ( _groups != null )
            {
                _groups.CollectionChanged -= OnGroupCollectionChanged;
            }

            _type
                .Dispose( );

            _encoders
                .Dispose( );

            _configuredEncoders
                .Dispose( );

            _patch
                .Dispose( );

            _modelRestartModes.Dispose( );

            _scanPositionProperty.Dispose( );

            _scanPositionDistanceProperty.Dispose( );
            _scanPositionTimeProperty.Dispose( );
            _scanPositionDistanceValue.Dispose( );
            _scanPositionTimeValue.Dispose( );

            _isScanEncoderOutOfPatch.Dispose( );
            _isScanEncoderOutOfPatchProperty.Dispose( );

            _indexPositionValue.Dispose( );
            _indexPositionProperty.Dispose( );

            _clickerResetScanPosition.Dispose( );

            _clickerResetIndexPosition.Dispose( );
        }

        /// <summary>
        /// Recomputes the index read-only flags, rebuilds the synchronizers and raises their
        /// events, then refreshes the simulation type and both read-only notifications.
        /// </summary>
        public void ApplySetup( )
        {
            UpdateIndexResolutionReadOnly( );

            UpdateIndexSynchronizer( );

            EncoderSimulation.UpdateEncoderSimulationType( );
            EncoderSimulation.NotifyFirstEncoderReadOnlyPropertyChanged( );
            EncoderSimulation.NotifySecondEncoderReadOnlyPropertyChanged( );
        }

        public void UpdateEncodersDefaultResolution( IEncoderPreset encoderPreset )
        {
            UpdateEncodersDefaultResolution( encoderPreset.ScanResolutionInMillimeter, encoderPreset.IndexResolutionInMillimeter );
        }

        /// <summary>
        /// A NaN index resolution skips the index encoder, and an axis without a resolvable encoder
        /// is skipped through ?.
        /// </summary>
        private void UpdateEncodersDefaultResolution( double defaultScanResolution, double defaultIndexResolution )
        {
            IEncoder scanEncoder = GetScanEncoder( );
            IEncoder indexEncoder = double.IsNaN( defaultIndexResolution ) ? null : GetIndexEncoder( );

            scanEncoder?.SetDefaultResolution( defaultScanResolution );
            indexEncoder?.SetDefaultResolution( defaultIndexResolution );
        }

        public void SetToAnalysisState( )
        {
            if ( _dataPipeline.Status == PipelineStatus.Activated )
            {
                _dataPipeline.Activate( );
            }

            // Copies the buffer under _lock before it is cleared, so the readings reached in
            // acquisition survive for SetEncoderPositionsToLastKnownAcquisition.
            lock ( _lock )
            {
                _savedEncoderData = new Dictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, EncoderData>( _temporaryEncoderData );
            }

            ClearTemporaryEncoderData( );

            // In analysis the scan always shows distance and becomes editable, even when the scan
            // encoder is Time.
            _scanPositionProperty.SwapSource( _scanPositionDistanceProperty );
            _scanPositionDistanceValue.IsReadOnly = false;

            // Set before the updates below so that increments, synchronizers and read-only flags
            // follow the analysis rules.
            _inAnalysis = true;

            UpdateIncrementsNumericProperties( );
            UpdateIndexSynchronizer( );
            UpdateIndexResolutionReadOnly( );
        }

        public void OnStateChanged( State state )
        {
            _encoderProcess.OnStateChanged( state );
        }

        public void SetToAcquisitionState( )
        {
            // The pause put the index on the current group's first beam (MoveDataCursorToCurrentGroupPosition
            // adds the first-beam-to-zero offset, in metres); acquisition takes it back off, so the next
            // pause adds it once.
            double firstBeamToZeroIndexOffset = _inAnalysis ? UnitUtils.Convert( _groups.GetCurrentGroup( )?.BusinessPhasedArrayConventionalGroup?.GetFirstBeamToZeroIndexOffset( ) ?? 0, UnitType.Meter, _indexPositionValue.Unit ) : 0;
            ClearTemporaryEncoderData( );
            // Cleared before the source and synchronizer updates, which both follow the
            // acquisition rules from here on.
            _inAnalysis = false;

            UpdateScanPositionSource( );
            _scanPositionDistanceValue.IsReadOnly = true;
            UpdateIndexSynchronizer( );
            // Example: an index of 12 mm with a 0.002 m offset leaving analysis becomes 10 mm.
            // Outside analysis the offset is 0 and the value does not change.
            _indexPositionValue.SetValue( _indexPositionValue.Value - firstBeamToZeroIndexOffset );
            SetIndexResolutionToClickerResolution();
            UpdateIndexResolutionReadOnly( );
            _dataArea.IsFirstBeamToZeroIndexOffsetActive = true;
        }

        /// <summary>
        /// Acts only with a clicker on the index axis: it lowers the patch index resolution to its
        /// minimum unless the index axis is merged or the resolution is read-only.
        /// </summary>
        private void SetIndexResolutionToClickerResolution()
        {
            if (IsIndexEncoderClicker())
            {

                if (_patch.BusinessDataArea.IsIndexAxisMerged)
                {
                    return;
                }

                if (_patch.IndexResolution.IsReadOnly)
                {
                    return;
                }

                _patch.IndexResolution.Value = _patch.IndexResolution.Minimum;
            }
        }

        /// <summary>
        /// Drops the previous aperture and zone subscriptions. For a raster with a formation other
        /// than linear-at-zero, it then ties the patch index increment to the linear total aperture
        /// or to the TFM context span, and events keep the increment current. It reads the current
        /// group, so _groups must be set.
        /// </summary>
        public void UpdateRasterIndexAxis( )
        {
            ResetPatchIncrementsFromTotalAperture( );
            ResetPatchIncrementsFromComputationZone( );

            IInternalGroup group = _groups.GetCurrentGroup( );

            if ( _type.Value == InspectionType.Raster && group.FormationSettings.Type.Value != FormationType.LinearAtZero )
            {
                ILinearFormation linearFormation = group.FormationSettings.Linear.Value;
                if ( linearFormation != null )
                {
                    _totalApertureInRaster = linearFormation.TotalLawsAperture;
                    _patch.IndexIncrement = _totalApertureInRaster.Value;
                    _totalApertureInRaster.PropertyChanged += OnApertureChanged;
                }

                ITotalFocusingMethodFormation tfmFormation = group.FormationSettings.TotalFocusingMethod.Value;
                if ( tfmFormation != null )
                {
                    UpdateIndexIncrementForTfmGroup( );
                    _computationZone = tfmFormation.ComputationZone;
                    _computationZone.ComputationZoneChanged += ComputationZone_ComputationZoneChanged;
                }
            }
        }

        public IScanDeckEditor CreateScanDeckEditor()
        {
            return _businessEncoding.CreateScanDeckEditor(Units.Instance.CurrentUnitSystem.Value);
        }

        public double GetEncodedPresetResolution( EncoderAxis axis )
        {
            return _businessEncoding.GetEncodedPresetResolution(axis);
        }

        private void ResetPatchIncrementsFromTotalAperture( )
        {
            if ( _totalApertureInRaster != null )
            {
                _totalApertureInRaster.PropertyChanged -= OnApertureChanged;
                _totalApertureInRaster = null;
                _patch.SetDefaultIndexEndIncrements( );
            }
        }

        private void ResetPatchIncrementsFromComputationZone()
        {
            if (_computationZone != null)
            {
                _computationZone.ComputationZoneChanged -= ComputationZone_ComputationZoneChanged;
                _computationZone = null;
                _patch.SetDefaultIndexEndIncrements();
            }
        }

        private void ComputationZone_ComputationZoneChanged(object sender, EventArgs e)
        {
            UpdateIndexIncrementForTfmGroup();
        }

        /// <summary>
        /// Example: 0.5 mm between contexts with 64 contexts gives an index increment of 32 mm.
        /// </summary>
        private void UpdateIndexIncrementForTfmGroup( )
        {
            IContextGroup businessGroup = _groups.GetCurrentGroup( ).BusinessGroup;
            _patch.IndexIncrement = businessGroup.GetDistanceBetweenTwoContextsInMillimeter( ) * businessGroup.ContextsCount;
        }

        /// <summary>
        /// Unsubscribes, drops the synchronizers and points every business-bound member at null,
        /// including the scan position decorator's source.
        /// </summary>
        internal void DetachFromBusiness( )
        {
            UnregisterFromEvents( );
            DestroyIndexSynchronizer( );

            _type.ChoiceValue = null;

            _encoders.SetObservableDictionary( null );

            _configuredEncoders.SetObservableDictionary( null );

            _patch.DetachFromBusiness( );

            _scanPositionProperty.SwapSource( null );
        }

        /// <summary>
        /// Rebinds to the same _businessEncoding captured at construction. The scan source is
        /// chosen again, buffered readings are cleared, and events are registered last, once the
        /// sources exist.
        /// </summary>
        internal void AttachToBusiness( )
        {
            _type
                .ChoiceValue
                =
                _businessEncoding.InspectionType;

            _encoders.SetObservableDictionary( _businessEncoding.Encoders );
            
            _configuredEncoders.SetObservableDictionary( _businessEncoding.AxisToEncoderMapping );

            _patch
                .AttachToBusiness( );

            SetScanPositionSource( );

            ClearTemporaryEncoderData( );

            RegisterToEvents( );
        }

        /// <summary>
        /// Both paths reset the out-of-patch flag. The distance path reattaches the distance value
        /// to its property before the decorator swaps to it.
        /// </summary>
        public void UpdateScanPositionSource()
        {
            if (ConfiguredEncoders[EncoderAxis.Scan].Value == EncoderIdentifier.Time && !_inAnalysis)
            {
                _scanPositionProperty.SwapSource(_scanPositionTimeProperty);
                _isScanEncoderOutOfPatch.SetValue(false);
                return;
            }

            _isScanEncoderOutOfPatch.SetValue(false);
            _scanPositionDistanceProperty.BoundedValue = _scanPositionDistanceValue;
            _scanPositionProperty.SwapSource(_scanPositionDistanceProperty);
        }

        /// <summary>
        /// Moves the CollectionChanged subscription from the old collection to the new one; null is
        /// accepted and leaves no subscription.
        /// </summary>
        public void SetGroups( IInternalGroups groups
                             )
        {
            if ( _groups != null )
            {
                _groups.CollectionChanged -= OnGroupCollectionChanged;
            }

            _groups = groups;

            if ( _groups != null )
            {
                _groups.CollectionChanged += OnGroupCollectionChanged;
            }
        }

        private void OnGroupCollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
        {
            UpdateIndexSynchronizer( );
        }

        public bool IsIndexEncoderClicker( )
        {
            return IsClickerConfiguredOnAxis( EncoderAxis.Index );
        }

        /// <summary>
        /// Simulates one clicker count. If the clicker resets the other encoder, the encoder on the
        /// other axis is preset before the clicker advances. Example: a buffered raw position of 41
        /// is set to 42. It throws when no clicker exists or it is unmapped, and the dictionary
        /// indexer throws KeyNotFoundException when no reading is buffered for the clicker.
        /// </summary>
        public void DoEncoderSoftwareClick( )
        {
            Minoza.BusinessCore.Mechanical.IEncoder clickerEncoder = GetClickerEncoder( );
            EncoderAxis clickerAxis = GetClickerAxis( clickerEncoder );

            EncoderAxis otherAxis = ( clickerAxis == EncoderAxis.Index )
                                      ? EncoderAxis.Scan
                                      : EncoderAxis.Index;

            Minoza.BusinessCore.Mechanical.EncoderIdentifier otherIdentifier = _businessEncoding.AxisToEncoderMapping[ otherAxis ].Value;

            int newRawPosition = _temporaryEncoderData[ clickerEncoder.Identifier ].RawEncoderPosition + 1;

            if ( clickerEncoder.ResetOtherEncoderOnCount.Value )
            {
                _businessEncoding.PresetEncoder( otherIdentifier );
            }

            _businessEncoding.SetRawEncoderPosition( clickerEncoder.Identifier, newRawPosition );
        }

        /// <summary>
        /// Keeps the physical position across the polarity change: the position in mm is read
        /// before the change and written back after it. Any identifier not chosen for scan is
        /// treated as the index encoder.
        /// </summary>
        public void SetEncoderPolarity( EncoderIdentifier encoderIdentifier, Polarity polarity )
        {
            double physicalCurrentPosition = _configuredEncoders[ EncoderAxis.Scan ].Value == encoderIdentifier ? _scanPositionDistanceValue.Value : _indexPositionValue.Value;
            UnitType physicalUnitType = _configuredEncoders[ EncoderAxis.Scan ].Value == encoderIdentifier ? _scanPositionDistanceValue.Unit : _indexPositionValue.Unit;
            double encoderCurrentPosition = BaseUtil.Net.Unit.UnitUtils.Convert( physicalCurrentPosition, physicalUnitType, UnitType.Millimeter );

            EncoderIdentifierConverter converter = new EncoderIdentifierConverter( );
            Minoza.BusinessCore.Mechanical.EncoderIdentifier identifier = converter.Convert( encoderIdentifier );

            _businessEncoding.Encoders[ identifier ].SetPolarity( polarity );
            _businessEncoding.SetEncoderPosition( identifier, encoderCurrentPosition );
        }

        public bool IsScanEncoderTime( )
        {
            return _configuredEncoders[ EncoderAxis.Scan ].Value == EncoderIdentifier.Time;
        }

        /// <summary>
        /// With an empty snapshot all encoders are reset; otherwise each saved raw position is sent
        /// back in one call.
        /// </summary>
        public void SetEncoderPositionsToLastKnownAcquisition( )
        {
            if ( IsScanEncoderTime( ) )
            {
                throw new NotSupportedException( "No encoders available with time inspection" );
            }

            if ( _savedEncoderData.Count == 0 )
            {
                _businessEncoding.ResetAllEncoders( );
            }

            Dictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, int> presetData
                = _savedEncoderData.ToDictionary( identifierData => identifierData.Key, identifierData => identifierData.Value.RawEncoderPosition );

            _businessEncoding.SetRawEncoderPositions( presetData );
        }

        /// <summary>
        /// Sends the new scan value converted to mm. When more than one axis is configured, it also
        /// re-sends the current index position in mm so both are set together.
        /// </summary>
        public void SetScanPositionPreset( double value )
        {
            if ( IsScanEncoderTime( ) )
            {
                throw new NotSupportedException( "No encoders available with time inspection" );
            }

            EncoderIdentifierConverter converter = new EncoderIdentifierConverter( );

            Dictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, double> presetData = new Dictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, double>
            {
                [ converter.Convert( _configuredEncoders[ EncoderAxis.Scan ].Value ) ]
                    =
                    BaseUtil.Net.Unit.UnitUtils.Convert( value, ScanPosition.Unit, UnitType.Millimeter )
            };

            if ( _configuredEncoders.Count > 1 )
            {
                presetData.Add( converter.Convert( _configuredEncoders[ EncoderAxis.Index ].Value ),
                                BaseUtil.Net.Unit.UnitUtils.Convert( IndexPosition.Value, IndexPosition.Unit, UnitType.Millimeter ) );
            }

            _businessEncoding.SetEncoderPositions( presetData );
        }

        /// <summary>
        /// Mirror of SetScanPositionPreset: the current scan position is re-sent only when more
        /// than one axis is configured, and the index gets the new value.
        /// </summary>
        public void SetIndexPositionPreset( double value )
        {
            if ( IsScanEncoderTime( ) )
            {
                throw new NotSupportedException( "No encoders available with time inspection" );
            }

            EncoderIdentifierConverter converter = new EncoderIdentifierConverter( );

            Dictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, double> presetData = new Dictionary<Minoza.BusinessCore.Mechanical.EncoderIdentifier, double>( );

            if ( _configuredEncoders.Count > 1 )
            {
                presetData.Add( converter.Convert( _configuredEncoders[ EncoderAxis.Scan ].Value ),
                                BaseUtil.Net.Unit.UnitUtils.Convert( ScanPosition.Value, ScanPosition.Unit, UnitType.Millimeter ) );
            }

            presetData.Add( converter.Convert( _configuredEncoders[ EncoderAxis.Index ].Value ),
                            BaseUtil.Net.Unit.UnitUtils.Convert( value, IndexPosition.Unit, UnitType.Millimeter ) );

            _businessEncoding.SetEncoderPositions( presetData );
        }

        public void Start( )
        {
            if ( _dataPipeline.Status == PipelineStatus.Activated )
            {
                _dataPipeline.Activate( );
            }

            // The restart runs before the start positions are preset and before the simulation
            // positions are updated.
            _dataPipeline.Restart( );

            SetAcquisitionStartPositions( );

            EncoderSimulation.UpdateEncodersPositionOnPlay( );
        }

        public void Resume( )
        {
            if ( _dataPipeline.Status == PipelineStatus.Activated )
            {
                _dataPipeline.Activate( );
            }
        }

        /// <summary>
        /// Runs once per business cycle on the caller's thread. Readings are merged into reused
        /// entries under _lock, and at most one dispatcher pass is queued at a time. Cycles that
        /// arrive before the pass runs only update the buffer, so the pass sees the latest values.
        /// </summary>
        public void EncoderDataHandler( IBusinessCycleData businessCycleData )
        {
            lock ( _lock )
            {
                foreach ( IEncoderData data in businessCycleData.EncoderReadings.Values )
                {
                    Minoza.BusinessCore.Mechanical.EncoderIdentifier key = data.Identifier;

                    EncoderData encoderData;

                    if ( !_temporaryEncoderData.TryGetValue( key, out encoderData ) )
                    {
                        encoderData = new EncoderData( );
                        _temporaryEncoderData.Add( key, encoderData );
                    }

                    encoderData.Unit = data.Unit;
                    encoderData.Value = data.Value;
                    encoderData.RawEncoderPosition = data.RawEncoderPosition;
                    encoderData.IsInsideDataArea = data.IsInsideDataArea;
                }

                if ( _pendingProcessCount > 0 )
                {
                    return;
                }

                ++_pendingProcessCount;

                _mainThreadDispatcher.BeginInvoke( System.Windows.Threading.DispatcherPriority.Normal, new Action( MainThreadEncoderDataHandler ) );
            }
        }

        /// <summary>
        /// Refreshes the index property first, then the scan distance property; the time property
        /// has no data-area resolution and is not updated.
        /// </summary>
        public
        void
            UpdateIncrementsNumericProperties( )
        {
            UpdatePositionProperty(_indexPositionProperty);
            UpdatePositionProperty(_scanPositionDistanceProperty);
        }

        public
        void
            DisableContextIndexSynchronization( )
        {
            DestroyIndexSynchronizer( );
        }

        /// <summary>
        /// Unlike UpdateIndexSynchronizer, this neither disposes the existing synchronizers nor
        /// raises the playback and TFM events.
        /// </summary>
        public
        void
            EnableContextIndexSynchronization( )
        {
            UpdateIndexPositionBoundedValue( );
            CreateSynchronizer( );
        }

        /// <summary>
        /// With no current group it returns false and -1. Otherwise the group's data area maps the
        /// scan distance value, not the time value, and the index value with its unit to a firing
        /// context.
        /// </summary>
        public bool GetFiringContext( out int firingContext )
        {
            IInternalGroup group = _groups.GetCurrentGroup( );

            if ( group == null )
            {
                firingContext = -1;
                return false;
            }

            return group.BusinessGroup.DataArea.GetFiringContextFromDistancePosition( _scanPositionDistanceValue.Value, 
                _indexPositionValue.Value,
                _indexPositionValue.Unit, 
                out firingContext );
        }
    }
}
