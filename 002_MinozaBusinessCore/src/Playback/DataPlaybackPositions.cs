/*
 * Maps millimetre scan and index positions, per model group, to position collections in the raw
 * cycle file that playback should play. Group offsets turn millimetres into file indexes. For
 * raster inspections the index-axis value is rounded down to a multiple of the context quantity.
 * Index and scan values are then packed into one- or two-dimensional positions, checked against or
 * clamped to the file's position range, and handed to the data source, which builds box
 * collections from them. The full list of file positions is loaded once, on first use, and shared
 * by every lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Pipeline;
using Minoza.DataComponent;
using Minoza.Model.Inspection;

namespace Minoza.BusinessCore.Playback
{
    internal class DataPlaybackPositions
    {
        private readonly IPipelineController _pipelineController;
        private readonly IRawCycleFileDataSource _rawCycleFileDataSource;
        private readonly int _scanDataCount;
        private readonly Func<EncoderAxis, int> _getIndexForEncoderAxisType;
        private readonly IObservableValue<InspectionType> _inspectionType;
        private readonly int _contextQuantity;
        private readonly IReadOnlyPlaybackFilters _playbackFilters;
        /// <summary>
        /// Filled on the first read of FilePositions and kept from then on, even when the data
        /// source had no positions and the result is null.
        /// </summary>
        private readonly Lazy<IPositionCollection> _lazyFilePositions;
        private readonly bool _isLinearAtZero;
        
        public IPositionCollection FilePositions => _lazyFilePositions.Value;

        public DataPlaybackPositions(IPipelineController pipelineController, Func<EncoderAxis, int> getIndexForEncoderAxisType, IObservableValue<InspectionType> inspectionType, int contextQuantity, IReadOnlyPlaybackFilters playbackFilters, int scanDataCount, bool isLinearAtZero)
        {
            _pipelineController = pipelineController;
            _rawCycleFileDataSource = pipelineController.PipelineDataSource;
            _inspectionType = inspectionType;
            _contextQuantity = contextQuantity;
            _playbackFilters = playbackFilters;
            _scanDataCount = scanDataCount;
            _getIndexForEncoderAxisType = getIndexForEncoderAxisType;
            _isLinearAtZero = isLinearAtZero;
            
            // HasTfm is called inside the lambda, so the TFM buffer setup is read at first access,
            // not at construction.
            _lazyFilePositions = new Lazy<IPositionCollection>(() => GetAllPositions(_rawCycleFileDataSource, HasTfm()));
        }

        public IPositionCollection GetClampedBoxPositionsForGroups(double scanStart, double scanEnd, double indexStart, double indexEnd, IEnumerable<uint> modelGroupIds)
        {
            // The accumulators start at opposite extremes so the first group sets them. With no
            // groups, start stays int.MaxValue and end stays int.MinValue, and only ClampToFile
            // bounds them.
            int clampedScanStart = int.MaxValue, clampedScanEnd = int.MinValue;
            int clampedIndexStart = int.MaxValue, clampedIndexEnd = int.MinValue;

            foreach (var groupId in modelGroupIds)
            {
                var groupedScanStart = _pipelineController.GroupOffsetProvider.GetIndexOnFileScanAxis(groupId, scanStart);
                var groupedScanEnd = _pipelineController.GroupOffsetProvider.GetIndexOnFileScanAxis(groupId, scanEnd);
                var groupedIndexStart = GetRowCycleIndexFromPositionInMillimeter(groupId, indexStart);
                // Unlike the start, the end index is not rounded down to a multiple of the context
                // quantity, so in raster mode the box reaches the last row inside the end cycle.
                var groupedIndexEnd = IsInspectionRaster() && HasTfm() ? _pipelineController.GroupOffsetProvider.GetIndexSectionTfmRasterOnFileIndexAxis(groupId, indexEnd) : _pipelineController.GroupOffsetProvider.GetIndexOnFileIndexAxis(groupId, indexEnd);

                // The box is the union over all groups: the smallest start and the largest end.
                // Example: scan 10..40 for one group and 5..30 for another gives 5..40.
                clampedScanStart = Math.Min(groupedScanStart, clampedScanStart);
                clampedScanEnd = Math.Max(groupedScanEnd, clampedScanEnd);
                clampedIndexStart = Math.Min(groupedIndexStart, clampedIndexStart);
                clampedIndexEnd = Math.Max(groupedIndexEnd, clampedIndexEnd);
            }

            return GetClampedBoxPositionCollection(clampedScanStart, clampedScanEnd, clampedIndexStart, clampedIndexEnd);
        }

        public int GetFileMaxPosition()
        {
            int currentScanIndex = GetCurrentScanIndex();
            // The scan axis's slot in the position is chosen by the encoder-axis mapping, and the
            // value is truncated to int.
            return (int)(_rawCycleFileDataSource.RawCycleFile.GetPositionMax().Index[currentScanIndex]);
        }
        
        public PlayAtPositions GetPositionCollectionAt(uint modelGroupId, double scanPositionInMillimeter, double indexPositionInMillimeter)
        {
            var indexOnScanAxis = _pipelineController.GroupOffsetProvider.GetIndexOnFileScanAxis(modelGroupId, scanPositionInMillimeter);
            IPositionCollection cyclePositionToPlay = null;
            IPositionCollection fastBscanRowPositionToPlay = null;

            var indexOnIndexAxis = GetRowCycleIndexFromPositionInMillimeter(modelGroupId, indexPositionInMillimeter);

            // A scan index outside 0.._scanDataCount-1 yields no cycle, so playback falls through
            // to the fast B-scan row.
            if (indexOnScanAxis >= 0 && indexOnScanAxis < _scanDataCount)
            {
                cyclePositionToPlay = GetCyclePosition(indexOnScanAxis, indexOnIndexAxis);
            }
            
            // The B-scan row is looked up only when no cycle was found, so at most one of the two
            // collections is non-null.
            if (cyclePositionToPlay is null)
            {
                fastBscanRowPositionToPlay = GetFastBscanRowPosition(indexOnIndexAxis);
            }
            
            return new PlayAtPositions(cyclePositionToPlay, fastBscanRowPositionToPlay);
        }
        
        internal sealed class PlayAtPositions
        {
            public IPositionCollection PositionForCycle { get; }
            public IPositionCollection PositionForBscanRow { get; }
        
            public PlayAtPositions(IPositionCollection positionForCycle, IPositionCollection positionForBscanRow)
            {
                PositionForCycle = positionForCycle;
                PositionForBscanRow = positionForBscanRow;
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public bool HasCycleAtPosition()
            {
                return CollectionHasPositions(PositionForCycle);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public bool HasBscanRowAtPosition()
            {
                return CollectionHasPositions(PositionForBscanRow);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private static bool CollectionHasPositions(IPositionCollection positions)
            {
                // A null collection and an empty one both count as having no positions.
                return positions?.Count > 0;
            }
        }
        
        internal static Position Clamp(IPosition position, IPosition minimum, IPosition maximum)
        {
            // In one dimension only element 0 of each bound is used, so bounds of higher dimension
            // are accepted.
            if (position.Dimension == PositionDimension.OneDimension)
            {
                return new Position(Clipping.Clip(GetPositionValue(position, 0), GetPositionValue(minimum, 0), GetPositionValue(maximum, 0)));
            }
            
            if (position.Dimension == PositionDimension.TwoDimension)
            {
                // Both bounds need at least two elements, because element 1 is read from each of
                // them below.
                if (minimum.Dimension < position.Dimension || maximum.Dimension < position.Dimension)
                {
                    throw new NotSupportedException("Cannot clamp with bounds of a lower dimension than the position");
                }

                var index1Clamped = Clipping.Clip(GetPositionValue(position, 0), GetPositionValue(minimum, 0), GetPositionValue(maximum, 0));
                var index2Clamped = Clipping.Clip(GetPositionValue(position, 1), GetPositionValue(minimum, 1), GetPositionValue(maximum, 1));
                // The clamped two-dimensional result is always tagged as index units, whatever
                // unit the input carried.
                return new Position(index1Clamped, index2Clamped, PositionUnitType.PositionIndex);
            }
            
            throw new NotSupportedException("Only one or two dimensions positions actually supported.");
        }

        internal Position GetFirstBScanPositionAtIndex(long targetIndexPosition)
        {
            foreach (Position position in FilePositions ?? Enumerable.Empty<Position>())
            {
                // Element 1 is the index-axis value in raster positions. Outside raster mode the
                // check is skipped, so the first file position is returned whatever the target.
                if (IsInspectionRaster() && position.Index[1] != targetIndexPosition)
                {
                    continue;
                }

                return position;
            }

            // Null is returned when the file has no positions or no position matches the target
            // row.
            return null;
        }

        internal bool IsIndexPositionInPatch(int indexOnIndexAxis)
        {
            // Non-zero encoder linear scan cannot play below index 0
            return !(_inspectionType.Value == InspectionType.OneLineScan && _isLinearAtZero && !HasTfm()) || 
                   indexOnIndexAxis >= 0 && !(indexOnIndexAxis > _contextQuantity);
        }

        private int GetCurrentScanIndex()
        {
            return _getIndexForEncoderAxisType.Invoke(EncoderAxis.Scan);
        }

        private bool HasTfm()
        {
            // True only when every link of the chain is present and a TFM buffer definition
            // exists.
            return _pipelineController.PipelineFlowSwitches?.GpuBufferConfiguration?.TfmBufferDefinition != null;
        }

        private IPositionCollection GetCyclePosition(int indexOnScanAxis, int indexOnIndexAxis)
        {
            if (!IsIndexPositionInPatch(indexOnIndexAxis))
            {
                return null;
            }
            
            IPositionCollection positionToPlay = null;
            var dataLayerPosition = CreateDataLayerPosition(indexOnScanAxis, indexOnIndexAxis);
            // Only an exact match in the file's positions produces a cycle, and it is played as a
            // one-point box.
            if (FileContainsPosition(dataLayerPosition))
            {
                positionToPlay = GetBoxPositionCollection(dataLayerPosition);
            }

            return positionToPlay;
        }

        private IPositionCollection GetFastBscanRowPosition(int indexOnIndexAxis)
        {
            if (!IsIndexPositionInPatch(indexOnIndexAxis))
            {
                return null;
            }
            
            IPositionCollection fastBscanPositionToPlay = null;
            // The fast B-scan row is offered only when the B-scan filter asks for it. Otherwise
            // the result stays null even for a valid index.
            if (_playbackFilters.BscanPlaybackFilter.UseFastBscan)
            {
                var firstPositionAtIndex = GetFirstBScanPositionAtIndex(indexOnIndexAxis);
                if (firstPositionAtIndex != default(Position))
                {
                    fastBscanPositionToPlay = GetBoxPositionCollection(firstPositionAtIndex);
                }
            }

            return fastBscanPositionToPlay;
        }

        private int GetRowCycleIndexFromPositionInMillimeter(uint modelGroupId, double indexPosition)
        {
            var wholeIndex = IsInspectionRaster() && HasTfm() ? _pipelineController.GroupOffsetProvider.GetIndexSectionTfmRasterOnFileIndexAxis(modelGroupId, indexPosition) : _pipelineController.GroupOffsetProvider.GetIndexOnFileIndexAxis(modelGroupId, indexPosition);

            int index = wholeIndex;
            // Raster indexes are rounded down to the first row of their cycle. Example: with a
            // context quantity of 4, 13 becomes 12, and -1 becomes -4 because Floor rounds toward
            // negative infinity. Other inspection types keep the raw index.
            if (IsInspectionRaster())
            {
                // always remove modulo _contextQuantity to get base index even with tfm
                index = (int)Math.Floor((double)wholeIndex / _contextQuantity) * _contextQuantity;
            }

            return index;
        }
        
        private Position CreateDataLayerPosition(int indexOnScanAxis, int indexOnIndexAxis)
        {
            // Outside raster mode the index-axis value is dropped, because the file position has a
            // single scan coordinate.
            if (!IsInspectionRaster())
            {
                // position is in the form P : i0  i0 = index scan axis
                return new Position(indexOnScanAxis);
            }
            // position is in the form C(x,y) : i0,i1 i0 = index scan axis, i1 = index indexaxis
            return new Position(indexOnScanAxis, indexOnIndexAxis, PositionUnitType.PositionIndex);
        }

        private IPositionCollection GetBoxPositionCollection(Position pos)
        {
            return GetBoxPositionCollection(pos, pos);
        }

        private IPositionCollection GetBoxPositionCollection(Position fromPosition, Position toPosition)
        {
            return _rawCycleFileDataSource.CreateBoxPositionCollection(fromPosition, toPosition);
        }

        private IPositionCollection GetClampedBoxPositionCollection(int scanStart, int scanEnd, int indexStart, int indexEnd)
        {
            var cycleStartPosition = CreateDataLayerPosition(scanStart, indexStart);
            var cycleEndPosition = CreateDataLayerPosition(scanEnd, indexEnd);
            // Each corner is clamped on its own to the file's min and max, so an inverted range
            // stays inverted after clamping.
            cycleStartPosition = ClampToFile(cycleStartPosition);
            cycleEndPosition = ClampToFile(cycleEndPosition);
            return GetBoxPositionCollection(cycleStartPosition, cycleEndPosition);
        }

        private Position ClampToFile(IPosition position)
        {
            var minimumPosition = _rawCycleFileDataSource.RawCycleFile.GetPositionMin();
            var maximumPosition = _rawCycleFileDataSource.RawCycleFile.GetPositionMax();
            return Clamp(position, minimumPosition, maximumPosition);
        }
        
        private bool IsInspectionRaster()
        {
            return _inspectionType.Value == InspectionType.Raster;
        }
        
        private bool FileContainsPosition(Position dataLayerPosition)
        {
            return FilePositions?.Contains(dataLayerPosition) == true;
        }
        
        private static IPositionCollection GetAllPositions(IRawCycleFileDataSource dataFileSource, bool hasTfm)
        {
            var positions = dataFileSource?.RawCycleFile?.GetAllPositions();
            if (positions == null)
            {
                // A missing data source, file or position list leaves FilePositions null, and
                // callers treat that as no positions.
                return null;
            }

            // Only raster data, detected from the first position being two-dimensional, is
            // reordered. OrderBy is stable, so positions with equal scan index keep their file
            // order.
            if (hasTfm && IsRasterPositions(positions))
            {
                // For TFM we must sort the fictional file positions created by using the virtual file size
                positions = positions.OrderBy(p => p.Index[0]).ToList();
            }

            return dataFileSource.CreatePositionCollection(positions);
        }
        
        private static int GetPositionValue(IPosition position, int indexDimension)
        {
            var elementAt = position.Index.ElementAt(indexDimension);
            // The stored value is truncated toward zero by the int cast.
            return (int)elementAt;
        }

        private static bool IsRasterPositions(IEnumerable<Position> positions)
        {
            // Only the first position decides the layout, and an empty list counts as not raster.
            var position = positions.FirstOrDefault();
            return IsRasterPositions(position);
        }

        private static bool IsRasterPositions(IPosition position)
        {
            if (position == null)
            {
                return false;
            }
            
            return position.Dimension == PositionDimension.TwoDimension;
        }
    }
}
