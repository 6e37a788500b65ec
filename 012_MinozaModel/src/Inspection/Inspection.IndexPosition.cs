/*
 * Keeps the index position value and the position properties consistent with the inspection type,
 * the current group's formation and the analysis flag. UpdatePositionProperty refreshes a position
 * property's per-unit increments and resolution from the data area. IsIndexPositionReadOnly and
 * UpdateIndexPositionBoundedValue decide whether the index can be edited and within which limits.
 * UpdateIndexSynchronizer rebuilds the objects that tie the index value to the current group: it
 * disposes the old ones, resets the limits, creates a ContextIndexSynchronizer for non-TFM groups
 * and a TfmIndexSectionSynchronizer for TFM raster inspections, and then raises the playback and
 * TFM events. Most checks first require at least one group in _groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Minoza.BusinessCore.Mechanical;

using BaseUtil.Net;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore;

using Minoza.Model.Data;
using Minoza.Model.Inspection.Increments;
using Minoza.Model.Position;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Inspection
{
    partial
        class Inspection
    {
        /// <summary>
        /// Only the index property and the scan distance property have a data-area resolution. The
        /// millimetre parameters are set with 2 and the inch parameters with 3, matching the 0.01
        /// and 0.001 rounding in ObtainResolutionLists.
        /// </summary>
        private void UpdatePositionProperty(NumericProperty<double> property)
        {
            ChooseDataAreaBoundedValue(property, out var resolution);

            // A null resolution means the property is neither of the two known ones, such as the
            // time property, so it is left unchanged.
            if (resolution is null)
            {
                return;
            }

            ObtainResolutionLists(resolution, out var millimeterResolution, out var inchesResolution,
                out var newIncrementListMillimeter, out var newIncrementListInches);

            property.UpdateUnitParameters( UnitType.Millimeter, newIncrementListMillimeter, millimeterResolution, 2 );
            property.UpdateUnitParameters( UnitType.Inch, newIncrementListInches, inchesResolution, 3 );
        }

        /// <summary>
        /// Matches by reference: the index property reads IndexCellResolution and the scan distance
        /// property reads ScanResolution.
        /// </summary>
        private void ChooseDataAreaBoundedValue( IPresenterProperty property, out IObservableValue<double> resolution )
        {
            if ( property == _indexPositionProperty )
            {
                resolution = _dataArea.IndexCellResolution;
            }
            else if ( property == _scanPositionDistanceProperty )
            {
                resolution = _dataArea.ScanResolution;
            }
            else
            {
                resolution = null;
            }
        }

        private static void ObtainResolutionLists( IObservableValue<double> resolution, out double millimeterResolution, out double inchesResolution, out List<double> newIncrementListMillimeter, out List<double> newIncrementListInches )
        {
            UnitConverter<double> inchesToInternalUnits = new UnitConverter<double>( UnitType.Inch, resolution.Unit );

            // Rounds the resolution to steps of 0.01 for millimetres and 0.001 for inches before
            // it is placed in the lists.
            millimeterResolution = Rounding.RoundToResolutionLikeMXU42( resolution.Value, 0.01 );
            inchesResolution = Rounding.RoundToResolutionLikeMXU42( inchesToInternalUnits.Convert( resolution.Value ), 0.001 );

            // ToList hands a fresh copy of each shared default list to GetSortedListWithValue,
            // together with the rounded resolution for that unit.
            newIncrementListMillimeter = DefaultIncrements.GetSortedListWithValue( DefaultIncrements.MillimeterIncrements.ToList( ), millimeterResolution );
            newIncrementListInches = DefaultIncrements.GetSortedListWithValue( DefaultIncrements.InchesIncrements.ToList( ), inchesResolution );
        }

        /// <summary>
        /// The read-only flag is always recomputed, but the limits change only when the index is
        /// editable and the type is set. A one-line scan outside analysis is limited to the data
        /// area's index start and end, converted to the value's unit. Analysis one-line scans and
        /// raster scans get the same ±9999999999999 limits used at creation. Any other type throws
        /// NotSupportedException.
        /// </summary>
        private void UpdateIndexPositionBoundedValue( )
        {
            _indexPositionValue.IsReadOnly = IsIndexPositionReadOnly();

            if ( !_indexPositionValue.IsReadOnly && !_type.IsNull )
            {
                switch ( _type.Value )
                {
                    case InspectionType.OneLineScan:
                        if ( _inAnalysis )
                        {
                            _indexPositionValue.Minimum = -9999999999999;
                            _indexPositionValue.Maximum = 9999999999999;
                            break;
                        }
                        else
                        {
                            _indexPositionValue.Minimum = UnitUtils.Convert( _dataArea.IndexStart.Value, _dataArea.IndexStart.Unit, _indexPositionValue.Unit );
                            _indexPositionValue.Maximum = UnitUtils.Convert( _dataArea.IndexEnd.Value, _dataArea.IndexEnd.Unit, _indexPositionValue.Unit );
                            break;
                        }
                    case InspectionType.Raster:
                        _indexPositionValue.Minimum = -9999999999999;
                        _indexPositionValue.Maximum = 9999999999999;
                        break;
                    default:
                        throw new NotSupportedException( $"Invalid or unsupported inspection type '{_type.Value}'." );
                }
            }
        }

        /// <summary>
        /// In analysis the index is always editable. In acquisition it is editable only for a
        /// one-line scan whose current formation is linear-at-zero, or for a raster. Example: an
        /// acquisition one-line scan with a TFM group is read-only.
        /// </summary>
        private bool IsIndexPositionReadOnly( )
        {
            if ( _inAnalysis )
            {
                return false;
            }

            bool hasLinearAtZero = HasLinearAtZero( );

            if ( hasLinearAtZero && _type.Value == InspectionType.OneLineScan )
            {
                return false;
            }

            if ( !_type.IsNull && _type.Value == InspectionType.Raster  )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Recomputes the value's read-only flag and passes the linear-at-zero state on to the
        /// patch's own index-resolution update.
        /// </summary>
        private void UpdateIndexResolutionReadOnly( )
        {
            bool hasLinearAtZero = HasLinearAtZero( );

            _indexPositionValue.IsReadOnly = IsIndexPositionReadOnly();

            _patch.UpdateIndexResolutionReadOnly( hasLinearAtZero );
        }

        /// <summary>
        /// An empty group list counts as not linear-at-zero, so callers need no separate check.
        /// </summary>
        private bool HasLinearAtZero( )
        {
            if ( _groups.Count < 1 )
            {
                return false;
            }

            return _groups.GetCurrentGroup( ).FormationSettings.Type.Value == FormationType.LinearAtZero;
        }

        /// <summary>
        /// Disposing before creating keeps at most one synchronizer of each kind alive. The
        /// PlaybackIndexPosition getter reads _contextIndexSynchronizer, so its event is raised
        /// only after the rebuild.
        /// </summary>
        private void UpdateIndexSynchronizer( )
        {
            DestroyIndexSynchronizer( );
            UpdateIndexPositionBoundedValue( );
            CreateSynchronizer( );

            PlaybackIndexPositionPropertyChanged?.Invoke( );
            TfmSectionPropertyChanged?.Invoke( );
        }

        /// <summary>
        /// The two synchronizers are decided independently, but a TFM group never gets a context
        /// synchronizer because CanCreateContextIndexSynchronizer rejects TFM. Both synchronizers
        /// receive !_inAnalysis as their last argument.
        /// </summary>
        private void CreateSynchronizer( )
        {
            if ( _groups.Count < 1 )
            {
                return;
            }

            IInternalGroup group = _groups.GetCurrentGroup( );

            if ( CanCreateContextIndexSynchronizer( ) )
            {
                bool canSynchronizePositions = CanSynchronizeCurrentContextAndIndexPosition( );
                bool canUpdatePlayback = CanUpdatePlaybackIndexPosition();

                _contextIndexSynchronizer = new ContextIndexSynchronizer
                    (
                        _indexPositionValue, group, _dataArea, canSynchronizePositions, canUpdatePlayback, !_inAnalysis
                    );
            }

            if ( group.FormationSettings.Type.Value == FormationType.TotalFocusingMethod && _type.Value == InspectionType.Raster )
            {
                // Takes the first editable data position on the index axis, or null if the group
                // has none.
                IEditablePosition position = group.PositionList.GetEditablePositions( AxisType.Index, PositionType.Data ).FirstOrDefault( );

                _tfmIndexSectionSynchronizer = new TfmIndexSectionSynchronizer
                    (
                        _indexPositionValue, group, _dataArea, position, !_inAnalysis
                    );
            }
        }

        private bool CanCreateContextIndexSynchronizer( )
        {
            if ( _groups.Count < 1 )
            {
                return false;
            }

            if ( _groups.GetCurrentGroup( ).FormationSettings.Type.Value == FormationType.TotalFocusingMethod )
            {
                // TFM has it's own synchronizer
                return false;
            }

            return true;
        }

        /// <summary>
        /// True in analysis for a raster, or for a linear-at-zero formation on a non-raster type.
        /// Example: an acquisition one-line scan with linear-at-zero gives true, and an acquisition
        /// raster gives false.
        /// </summary>
        private bool CanSynchronizeCurrentContextAndIndexPosition( )
        {
            bool isFormationLinearAtZero = HasLinearAtZero( );
            bool isInspectionTypeRaster = _type.Value == InspectionType.Raster;

            return ( _inAnalysis & isInspectionTypeRaster || isFormationLinearAtZero && !isInspectionTypeRaster );
        }

        private bool CanUpdatePlaybackIndexPosition( )
        {
            return _inAnalysis;
        }

        /// <summary>
        /// Each field is disposed if set and then cleared, so a second call does nothing.
        /// </summary>
        private void DestroyIndexSynchronizer( )
        {
            _contextIndexSynchronizer?.Dispose();
            _contextIndexSynchronizer = null;

            _tfmIndexSectionSynchronizer?.Dispose();
            _tfmIndexSectionSynchronizer = null;
        }
    }
}
