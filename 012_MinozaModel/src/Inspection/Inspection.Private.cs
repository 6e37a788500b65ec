/*
 * Event wiring, construction of the position values and properties, and the handoff of encoder
 * readings for the inspection. RegisterToEvents and UnregisterFromEvents add and remove the same
 * five handlers. The configured-encoders handler moves the scan-encoder subscription whenever the
 * Scan entry is added or removed. The Initialize* and Create* methods build observable values and
 * presentation properties through the BaseUtil builder pools and return them as out parameters, so
 * the constructor can assign readonly fields. The scan position is a decorator that points at the
 * time property only when the scan encoder is Time outside analysis, and at the distance property
 * otherwise. MainThreadEncoderDataHandler runs on the dispatcher and consumes readings gathered
 * under _lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;

using Minoza.BusinessCore;

using Minoza.BusinessCore.Mechanical;

using BaseUtil.Net;
using BaseUtil.Net.Math;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;
using Minoza.Model.Diagnostic;
using Minoza.Model.Inspection.Encoder;
using Minoza.Model.Inspection.Increments;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

using EncoderIdentifier = Minoza.Model.Inspection.Encoder.EncoderIdentifier;
using Minoza.Model.Position;

namespace Minoza.Model.Inspection
{
    partial
        class Inspection
    {
        /// <summary>
        /// Subscribes to the current Scan entry directly, and to later additions and removals of
        /// entries so a new Scan entry is picked up. It reads the Scan entry, so that entry must
        /// exist when this runs.
        /// </summary>
        private void RegisterToEvents( )
        {
            _configuredEncoders.CollectionChanged += OnConfiguredEncodersCollectionChanged;
            _configuredEncoders[ EncoderAxis.Scan ].PropertyChanged += OnScanEncoderPropertyChanged;
            _dataArea.PatchResizedToFitCapacity += OnBusinessPatchBecomeInvalid;
            _businessEncoding.InspectionType.ValueChanged += OnBusinessInspectionTypeChanged;
            _businessEncoding.AxisToEncoderMapping.CollectionChanged += OnBusinessEncodersChanged;
        }

        /// <summary>
        /// Reverses RegisterToEvents and also drops the aperture and computation-zone subscriptions
        /// made by UpdateRasterIndexAxis; each reset restores the patch's default index end
        /// increments only if its subscription was active.
        /// </summary>
        private void UnregisterFromEvents( )
        {
            _configuredEncoders.CollectionChanged -= OnConfiguredEncodersCollectionChanged;
            _configuredEncoders[ EncoderAxis.Scan ].PropertyChanged -= OnScanEncoderPropertyChanged;
            _dataArea.PatchResizedToFitCapacity -= OnBusinessPatchBecomeInvalid;
            _businessEncoding.InspectionType.ValueChanged -= OnBusinessInspectionTypeChanged;
            _businessEncoding.AxisToEncoderMapping.CollectionChanged -= OnBusinessEncodersChanged;

            ResetPatchIncrementsFromTotalAperture( );
            ResetPatchIncrementsFromComputationZone( );
        }

        /// <summary>
        /// Add and Remove move the PropertyChanged subscription along with the Scan entry, and the
        /// inner break stops once that key is found, because a key occurs at most once. Replace
        /// throws NotSupportedException. Move and Reset are ignored, so after a Reset the earlier
        /// subscriptions stay as they were.
        /// </summary>
        private void OnConfiguredEncodersCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            switch ( e.Action )
            {
            case NotifyCollectionChangedAction.Add:
                foreach ( KeyValuePair
                            <
                                EncoderAxis,
                                IChoiceProperty<EncoderIdentifier>
                            > pair
                          in
                          e.NewItems )
                {
                    if ( pair.Key == EncoderAxis.Scan )
                    {
                        pair
                            .Value
                            .PropertyChanged
                            +=
                            OnScanEncoderPropertyChanged;
                        break;
                    }
                }

                break;
            case NotifyCollectionChangedAction.Remove:
                foreach ( KeyValuePair
                            <
                                EncoderAxis,
                                IChoiceProperty<EncoderIdentifier>
                            > pair
                          in
                          e.OldItems )
                {
                    if ( pair.Key == EncoderAxis.Scan )
                    {
                        pair
                            .Value
                            .PropertyChanged
                            -=
                            OnScanEncoderPropertyChanged;
                        break;
                    }
                }

                break;
            case NotifyCollectionChangedAction.Replace:
            {
                throw new NotSupportedException( );
            }

            case NotifyCollectionChangedAction.Move:
            case NotifyCollectionChangedAction.Reset:
                break;
            default:
                throw new ArgumentOutOfRangeException( nameof( e.Action ) );
            }
        }

        /// <summary>
        /// Reacts only to a change of the chosen identifier. The position source is swapped first.
        /// Buffered readings from the previous choice are then dropped, the simulation and each
        /// group's cursor source are updated, and ScanEncoderChanged is raised last.
        /// </summary>
        private void OnScanEncoderPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            if ( e.PropertyName != nameof( IChoiceProperty<EncoderIdentifier>.Value ) )
            {
                return;
            }

            UpdateScanPositionSource( );
            ClearTemporaryEncoderData( );

            EncoderSimulation.UpdateEncoderSimulationType( );
            EncoderSimulation.NotifyFirstEncoderReadOnlyPropertyChanged( );

            foreach ( IInternalGroup group in _groups.GetAsInternalGroupCollection( ) )
            {
                group.SwapCursorPositionSource( );
            }

            ScanEncoderChanged?.Invoke( );
        }
        
        /// <summary>
        /// The type is bound to the business InspectionType and becomes read-only while the state
        /// machine reports the analysis state.
        /// </summary>
        private void InitializeType( out ChoiceProperty<InspectionType> type )
        {
            type = BaseUtil.Net.Utilities.PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<InspectionType>( null, nameof( InitializeType ) )
                .SetSourceValue( _businessEncoding.InspectionType )
                .SetExternalReadOnly( StateMachineAccessor.Instance.IsInAnalysisState )
                .BuildResult( "Type_Property" );

            type.UpdateDebugInformation( GetType( ).FullName, nameof( InitializeType ) );
        }

        /// <summary>
        /// Builds the scan distance value in ScanIndexPositionUnit. Its millimetre and inch
        /// increment lists come from the data area's scan resolution, and UpdatePositionProperty
        /// later replaces these parameters.
        /// </summary>
        private void InitializeScanPositionDistance( out BoundedValue<double> scanPositionValue, out NumericProperty<double> scanPositionProperty, IObservableValue<double> resolution )
        {
            scanPositionValue = CreateScanPositionBoundedValue( ScanIndexPositionUnit );

            // Transform the values that are used pretty much all the time in the
            // chosen unit system; they are then static.
            List <double> inchesIncrements, millimeterIncrements;
            InitializeIncrementLists(resolution, out inchesIncrements, out millimeterIncrements);

            scanPositionProperty = BaseUtil.Net.Utilities.PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>( DiagnosticSingleton.HandlePropertyLogging, nameof( InitializeScanPositionDistance ) )
                .SetSourceValue( scanPositionValue )
                .SetUnit( Units.Instance.DistanceUnitType.ChoiceValue )
                .AddUnitParameters( UnitType.Millimeter, millimeterIncrements, 1, 2 )
                .AddUnitParameters( UnitType.Inch, inchesIncrements , 0.5, 3 )
                .BuildResult( "ScanPositionDistance_Property" );

            scanPositionProperty.UpdateDebugInformation( GetType( ).FullName, nameof( InitializeScanPositionDistance ) );
        }

        /// <summary>
        /// Each list is a copy of that unit's defaults plus the resolution run through a converter
        /// between that unit and the resolution's unit.
        /// </summary>
        private static void InitializeIncrementLists(IObservableValue<double> resolution, out List<double> inchesIncrements, out List<double> millimeterIncrements)
        {
            UnitConverter<double> mmToDataAreaUnits = new UnitConverter<double>(UnitType.Millimeter, resolution.Unit);
            UnitConverter<double> inchesToInternalUnits = new UnitConverter<double>(UnitType.Inch, resolution.Unit);

            millimeterIncrements = DefaultIncrements.GetSortedListWithValue(DefaultIncrements.MillimeterIncrements.ToList(),
                    mmToDataAreaUnits.Convert(resolution.Value));
            inchesIncrements = DefaultIncrements.GetSortedListWithValue(DefaultIncrements.InchesIncrements.ToList(),
                    inchesToInternalUnits.Convert(resolution.Value));
        }

        /// <summary>
        /// The time-based scan position uses fixed increments of 0.1, 0.5 and 1 second.
        /// UpdatePositionProperty never touches it, because ChooseDataAreaBoundedValue returns null
        /// for it.
        /// </summary>
        private void InitializeScanPositionTime( out BoundedValue<double> scanPositionValue, out NumericProperty<double> scanPositionProperty )
        {
            scanPositionValue = CreateScanPositionBoundedValue( UnitType.Second );

            scanPositionProperty = BaseUtil.Net.Utilities.PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>( DiagnosticSingleton.HandlePropertyLogging, nameof( InitializeScanPositionTime ) )
                .SetSourceValue( scanPositionValue )
                .SetUnit( UnitType.Second )
                .AddUnitParameters( UnitType.Second, new List<double>( ) { 0.1, 0.5, 1 }, 0.1, 1 )
                .BuildResult( "ScanPositionTime_Property" );

            scanPositionProperty.UpdateDebugInformation( GetType( ).FullName, nameof( InitializeScanPositionTime ) );
        }

        /// <summary>
        /// Uses the same rule as SetScanPositionSource and UpdateScanPositionSource, and needs both
        /// scan properties to be built already.
        /// </summary>
        private void InitializeScanPosition( out NumericPropertyDecorator<double> scanPosition )
        {
            if ( ConfiguredEncoders[ EncoderAxis.Scan ].Value == EncoderIdentifier.Time && !_inAnalysis )
            {
                scanPosition = new NumericPropertyDecorator<double>( _scanPositionTimeProperty );
            }
            else
            {
                scanPosition = new NumericPropertyDecorator<double>( _scanPositionDistanceProperty );
            }
        }

        /// <summary>
        /// Built the same way as the scan distance, but from the index cell resolution, and the
        /// value uses CreateIndexPositionBoundedValue.
        /// </summary>
        private void InitializeIndexPosition( out BoundedValue<double> indexPositionValue, out NumericProperty<double> indexPositionProperty, IObservableValue<double> resolution )
        {
            indexPositionValue = CreateIndexPositionBoundedValue( );

            // Transform the values that are used pretty much all the time in the
            // chosen unit system; they are then static.
            List<double> inchesIncrements, millimeterIncrements;
            InitializeIncrementLists(resolution, out inchesIncrements, out millimeterIncrements);

            indexPositionProperty = BaseUtil.Net.Utilities.PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, nameof(InitializeIndexPosition))
                .SetSourceValue( indexPositionValue )
                .SetUnit( Units.Instance.DistanceUnitType.ChoiceValue )
                .AddUnitParameters( UnitType.Millimeter, millimeterIncrements, 1, 2 )
                .AddUnitParameters( UnitType.Inch, inchesIncrements, 0.5, 3 )
                .BuildResult( "ScanPositionDistance_Property" );

            indexPositionProperty.UpdateDebugInformation( GetType( ).FullName, nameof( InitializeIndexPosition ) );
        }

        /// <summary>
        /// The flag starts false and is built read-only. UpdateScanPositionSource writes it through
        /// SetValue, and it is also handed to EncoderProcess.
        /// </summary>
        private void InitializeIsEncoderOutOfPatch( out ObservableValue<bool> outOfPathValue, out ValueProperty<bool> outOfPathProperty, string debugName )
        {
            outOfPathValue = BaseUtil.Net.Utilities.ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>( null, nameof( InitializeIsEncoderOutOfPatch ) )
                .Reset( )
                .SetReadOnly( true )
                .SetValue( false )
                .BuildResult( debugName + "_Value" );

            outOfPathProperty = BaseUtil.Net.Utilities.PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>( null, nameof( InitializeIsEncoderOutOfPatch ) )
                .Reset( )
                .SetSourceValue( outOfPathValue )
                .BuildResult( debugName + "_Property" );
        }

        /// <summary>
        /// Unlike UpdateScanPositionSource, this neither resets the out-of-patch flag nor
        /// reattaches the distance value to its property.
        /// </summary>
        private void SetScanPositionSource( )
        {
            if ( ConfiguredEncoders[ EncoderAxis.Scan ].Value == EncoderIdentifier.Time && !_inAnalysis )
            {
                _scanPositionProperty.SwapSource( _scanPositionTimeProperty );
                return;
            }

            _scanPositionProperty.SwapSource( _scanPositionDistanceProperty );
        }

        /// <summary>
        /// Uses wide symmetric limits of ±9999999999999 and starts at 0. It is read-only, and
        /// SetToAnalysisState makes only the distance value editable.
        /// </summary>
        private static BoundedValue<double> CreateScanPositionBoundedValue( UnitType unitType )
        {
            return BaseUtil.Net.Utilities.ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>( DiagnosticSingleton.HandlePropertyLogging, nameof( CreateScanPositionBoundedValue ) )
                .SetFullBoundary( -9999999999999, 9999999999999 )
                .SetUnitType( unitType )
                .SetValue( 0 )
                .SetReadOnly( true )
                .BuildResult( "ScanPosition_Value" );
        }

        private static BoundedValue<double> CreateIndexPositionBoundedValue( )
        {
            return BaseUtil.Net.Utilities.ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>( DiagnosticSingleton.HandlePropertyLogging, nameof( CreateIndexPositionBoundedValue ) )
                .SetFullBoundary( -9999999999999, 9999999999999 )
                .SetUnitType( ScanIndexPositionUnit )
                .SetValue( 0 )
                .SetReadOnly( true )
                .BuildResult( "IndexPosition_Value" );
        }

        /// <summary>
        /// Rebuilds the local list in full on any change, so every kind of change ends with the
        /// same items as the pipeline's list.
        /// </summary>
        private void RestartModeAvailableValuesChanged( object sender, NotifyCollectionChangedEventArgs args )
        {
            _modelRestartModes.Clear( );

            foreach ( RestartMode mode in _dataPipeline.RestartMode.AvailableValues )
            {
                _modelRestartModes.Add( mode );
            }
        }

        /// <summary>
        /// Runs on the dispatcher thread. It processes the shared buffer under _lock so
        /// EncoderDataHandler cannot change it in the middle of processing. It then lowers the
        /// pending count, which lets the next batch of readings queue another pass.
        /// </summary>
        private void MainThreadEncoderDataHandler( )
        {
            lock ( _lock )
            {
                _encoderProcess.Process( _temporaryEncoderData );
                --_pendingProcessCount;
            }
        }

        /// <summary>
        /// Forwards the data area's resize as PatchSizeAdjusted, with this inspection as the sender
        /// and empty event args.
        /// </summary>
        private void OnBusinessPatchBecomeInvalid( object sender, PatchResizedEventArgs e )
        {
            PatchSizeAdjusted?.Invoke( this, EventArgs.Empty );
        }

        /// <summary>
        /// A new type clears the buffered readings, updates the simulation, re-ties the raster
        /// index increment, refreshes the increments and read-only flags, rebuilds the
        /// synchronizers, and finally applies the patch defaults for the specimen and the new type.
        /// </summary>
        private void OnBusinessInspectionTypeChanged( object sender, EventArgs e )
        {
            ClearTemporaryEncoderData( );

            EncoderSimulation.NotifySecondEncoderReadOnlyPropertyChanged( );

            UpdateRasterIndexAxis
                (
                );

            UpdateIncrementsNumericProperties( );

            UpdateIndexResolutionReadOnly( );

            UpdateIndexSynchronizer( );

            _patch.SetPatchDefaultValues( _businessCore.Specimen.Value, _type.Value );
        }

        private void OnBusinessEncodersChanged( object sender, NotifyCollectionChangedEventArgs e )
        {
            ClearTemporaryEncoderData( );
        }

        /// <summary>
        /// Locks because EncoderDataHandler fills the same dictionary, and it may run on a thread
        /// other than the dispatcher's.
        /// </summary>
        public void ClearTemporaryEncoderData( )
        {
            lock ( _lock )
            {
                _temporaryEncoderData.Clear( );
            }
        }

        /// <summary>
        /// Keeps the patch index increment equal to the raster total aperture. The sender is the
        /// aperture property subscribed in UpdateRasterIndexAxis.
        /// </summary>
        private void OnApertureChanged( object sender, PropertyChangedEventArgs e )
        {
            if ( e.PropertyName != nameof( IValueProperty<double>.Value ) )
            {
                return;
            }

            _patch.IndexIncrement = ( ( INumericProperty<double> ) sender ).Value;
        }

        /// <summary>
        /// Each unit gets a single increment equal to the resolution itself. Example: a resolution
        /// of 0.5 on a millimetre source gives 0.5 mm and about 0.0197 in.
        /// </summary>
        private static NumericProperty<double> CreatePositionProperty( IBoundedValue<double> sourceValue, string propertyName, double resolution )
        {
            double millimeterResolution = BaseUtil.Net.Unit.UnitUtils.Convert( resolution, sourceValue.Unit, UnitType.Millimeter );
            double inchResolution = BaseUtil.Net.Unit.UnitUtils.Convert( resolution, sourceValue.Unit, UnitType.Inch );

            return BaseUtil.Net.Utilities.PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>( DiagnosticSingleton.HandlePropertyLogging, nameof( CreatePositionProperty ) )
                .SetSourceValue( sourceValue )
                .SetUnit( Units.Instance.DistanceUnitType.ChoiceValue )
                .AddUnitParameters( UnitType.Millimeter, new double[ ] { millimeterResolution }, millimeterResolution, 2 )
                .AddUnitParameters( UnitType.Inch, new double[ ] { inchResolution }, inchResolution, 3 )
                .BuildResult( "Inspection." + propertyName );
        }

        public void ResetToDefaultScanEnd( )
        {
            _dataArea.ResetToDefaultScanEnd( );
        }
    }
}
