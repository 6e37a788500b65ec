/*
 * Maps positions to byte offsets in a data section and keeps that map in a separate position
 * section. The constructor either creates that section with a default header, or reads back the
 * header, the position-to-offset dictionary, the patch bounds and the extrema of the used
 * positions. A lookup checks a position against the patch first, then against the dictionary; a
 * new position inside the patch is placed at the data section's current maximum byte offset.
 * WritePositions rewrites the header and the whole dictionary from offset zero, and the ring
 * tracker supplies write indices whose capacity follows PositionCapacity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.DataComponent;
using Minoza.RAWCycleDataFile.Extension;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;
using static Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1.CachedValues;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter.Positioning
{
    internal sealed class EncoderPositioning : StreamPositioning
    {
        private readonly StreamAllocator _streamAllocator;
        private readonly ReaderOrWriterSection<DataSectionCustomHeader> _dataSection;

        /// <summary>
        /// Insertion-ordered map from each used position to the byte offset of its data in the data
        /// section.
        /// </summary>
        private readonly OrderedDictionary<Position, long> _positions;
        private ReaderOrWriterSection<PositionSectionCustomHeader> _readerOrWriter;

        /// <summary>
        /// Min and max of the positions actually used, as opposed to _patchDimension, which bounds
        /// the positions allowed.
        /// </summary>
        private readonly PositionExtrema _positionExtrema;
        private PositionExtrema _patchDimension;

        private readonly EncoderPositionTracker _nextPosition;
        private readonly Position _currentPosition;

        public override RawCycleDataPlacementType PlacementType => RawCycleDataPlacementType.Positional;

        public EncoderPositioning(ReaderOrWriterSection<DataSectionCustomHeader> dataSection, StreamAllocator streamAllocator, bool isReadOnly)
        {
            _currentPosition = new Position();
            _streamAllocator = streamAllocator;
            _positions = new OrderedDictionary<Position, long>();
            _positionExtrema = new PositionExtrema();
            _patchDimension = new PositionExtrema();
            _dataSection = dataSection;

            // Create Section or load the existing one
            _readerOrWriter = new ReaderOrWriterSection<PositionSectionCustomHeader>(
                streamAllocator.SectionAllocator,
                PositionSection.Guid,
                PositionSection.Version,
                streamAllocator.PositionSection,
                "PositionSection",
                isReadOnly
            );

            if (_readerOrWriter.SectionWasCreated)
            {
                InitializePositions();
            }
            else
            {
                ReadPositions();
            }
            // Built last because PositionCapacity reads the header just loaded when read-only, or
            // the data section's reserved count otherwise.
            _nextPosition = new EncoderPositionTracker(PositionCapacity());
        }

        public override bool IsReadOnly()
        {
            // After Dispose the section is null and the stream counts as read-only.
            return _readerOrWriter?.IsReadOnly ?? true;
        }

        public override PositionDimension Dimension => _patchDimension.Dimension;

        public override void Clear()
        {
            // Only in-memory state is cleared; the patch size stays, and the section keeps its old
            // content until WritePositions runs.
            _positionExtrema.Clear();
            _positions.Clear();
            _nextPosition.ResetPosition();
        }

        public override Position GetFirstPosition()
        {
            return _positionExtrema.MinPosition();
        }

        public override Position GetLastPosition()
        {
            return _positionExtrema.MaxPosition();
        }

        public override Position GetCurrentPosition()
        {
            return _currentPosition;
        }

        public override long CurrentPositionIndex()
        {
            // The index is computed by the patch extrema from the current position.
            return _patchDimension.PositionUniqueId(_currentPosition);
        }

        public override IReadOnlyList<Position> GetPositions()
        {
            // Copies the keys into a list, which later additions do not change;
            // GetAllPositionsInNaturalOrder returns the dictionary's key collection without this
            // copy.
            return _positions.Keys.ToList().AsReadOnly();
        }

        public override ICollection<Position> GetAllPositionsInNaturalOrder()
        {
            return _positions.Keys;
        }

        public override void WritePositions()
        {
            var positionList = _positions.Keys.ToList();
            // The stored dimension is taken from the first used position, or Empty when no
            // position is used.
            var dimension = positionList.Count == 0 ? PositionDimension.Empty : positionList[0].Dimension;

            var dataInfoFlags = DataSectionCustomHeaderFlags();
            _readerOrWriter.CustomHeader.DataInfoMask = (uint)(ulong)dataInfoFlags;
            _readerOrWriter.CustomHeader.Dimenstions = (uint)dimension;
            _readerOrWriter.CustomHeader.Count = (uint)_positions.Count;
            var dimensionQuantity = _patchDimension.DimensionQuantity();
            // The header has start and end fields for the first two axes only, so the bounds of a
            // third or higher axis are not stored, and each value is cast to 32 bits.
            if (dimensionQuantity >= 1)
            {
                _readerOrWriter.CustomHeader.Axis0Start = (uint)_patchDimension.MinPosition().Index[0];
                _readerOrWriter.CustomHeader.Axis0End = (uint)_patchDimension.MaxPosition().Index[0];
            }
            if (dimensionQuantity >= 2)
            {
                _readerOrWriter.CustomHeader.Axis1Start = (uint)_patchDimension.MinPosition().Index[1];
                _readerOrWriter.CustomHeader.Axis1End = (uint)_patchDimension.MaxPosition().Index[1];
            }

            // The section is emptied and rewritten from position zero in the order ReadPositions
            // expects: the custom header first, then the positions.
            _readerOrWriter.Clear(ClearPositionBehaviorEnum.StayAtPositionZero);

            BinarySerializer.WritePositionCustomHeader(_readerOrWriter.Writer, ref _readerOrWriter.CustomHeader);
            BinarySerializer.SerializePositions(_readerOrWriter.Writer, _positions);

            _readerOrWriter.UpdateMaxPosition();

            if (_logger?.IsInformationEnabled == true)
            {
                _logger.LogInformation(
                    $"{PositionSectionCustomHeader.DataInfoEnum.PositionalFile}: " +
                    $"Writing {_positions.Count} positions; " +
                    $"{dimensionQuantity} dimensions",
                    "WritePositions"
                );
            }
        }

        public override Flags<DataSectionCustomHeader.DataInfoEnum> DataSectionCustomHeaderFlags()
        {
            // The historical and positional flags are always set, followed by one AxisNPresent
            // flag per patch dimension up to five, so a 2D patch adds Axis0Present and
            // Axis1Present.
            var flag = new Flags<DataSectionCustomHeader.DataInfoEnum>()
                .Set(DataSectionCustomHeader.DataInfoEnum.HistoricalFile)
                .Set(DataSectionCustomHeader.DataInfoEnum.PositionalFile);
            if (_patchDimension.DimensionQuantity() >= 1)
            {
                flag.Set(DataSectionCustomHeader.DataInfoEnum.Axis0Present);
            }
            if (_patchDimension.DimensionQuantity() >= 2)
            {
                flag.Set(DataSectionCustomHeader.DataInfoEnum.Axis1Present);
            }
            if (_patchDimension.DimensionQuantity() >= 3)
            {
                flag.Set(DataSectionCustomHeader.DataInfoEnum.Axis2Present);
            }
            if (_patchDimension.DimensionQuantity() >= 4)
            {
                flag.Set(DataSectionCustomHeader.DataInfoEnum.Axis3Present);
            }
            if (_patchDimension.DimensionQuantity() >= 5)
            {
                flag.Set(DataSectionCustomHeader.DataInfoEnum.Axis4Present);
            }
            return flag;
        }

        public override PositionExtrema GetPatchSize()
        {
            return _patchDimension;
        }

        public override void SetPatchSize(PositionExtrema newPatchSize)
        {
            // Validating a clone before assigning it keeps the current patch if Validate throws,
            // and later edits to the caller's object do not reach this instance.
            var clone = newPatchSize.Clone();
            clone.Validate();
            _patchDimension = clone;
            _nextPosition.SetCapacity(PositionCapacity());
        }

        public override bool PatchContainsPosition(Position position)
        {
            return _positions.ContainsKey(position);
        }

        public override bool IsInitialized()
        {
            return _patchDimension.IsInitialized();
        }

        public override long PositionCurrentCountInFile()
        {
            if (IsReadOnly())
            {
                return _readerOrWriter.CustomHeader.Count;
            }
            return _positions?.Count ?? 0;
        }

        public override long PositionCapacity()
        {
            // A read-only file cannot grow, so its capacity is the position count in its header. A
            // writable one uses the data section's reserved axis 0 count, not the patch size.
            if (IsReadOnly())
            {
                return PositionCurrentCountInFile();
            }
            return _dataSection.CustomHeader.Axis0ReservedCountInFile;
        }
        public override long SectionCapacity()
        {
            return _readerOrWriter?.Header?.SectionCapacity ?? 0L;
        }

        public override void GetSuggestedSize(PositionExtrema requestedSize, long contextCount, long rawCycleMaxCount, out Position suggestedMin, out Position suggestedMax)
        {
            // Only one- and two-dimensional requests get a suggestion; an empty request throws,
            // and higher dimensions are not implemented.
            switch (requestedSize.Dimension)
            {
                case PositionDimension.Empty:
                    throw new Exception("Patch Size undefined");
                case PositionDimension.OneDimension:
                    GetSuggestedSize_1D(requestedSize, rawCycleMaxCount, out suggestedMin, out suggestedMax);
                    break;
                case PositionDimension.TwoDimension:

                    GetSuggestedSize_2D(requestedSize, contextCount, rawCycleMaxCount, out suggestedMin, out suggestedMax);
                    break;
                default:
                    throw new NotImplementedException($"{nameof(Position)} with {requestedSize.Dimension} not supported");
            }
        }

        public override PositionStatus TryGetOrAddPositon(Position position, DataStreamSizeInfo laskKnownSizeInfo, out long positionInBytes)
        {
            // The status returned is the one found before adding, so a new position reports
            // PositionInsideButUnused together with its new offset. A position outside the patch
            // gets OutsidePatch and offset -1.
            var returnValue = GetPositionStatus(position, out positionInBytes);
            if (returnValue == PositionStatus.PositionInsideButUnused)
            {
                positionInBytes = AddPosition(position);
            }
            return returnValue;
        }
        public override PositionStatus TryGetPositon(Position position, DataStreamSizeInfo laskKnownSizeInfo, out long positionInBytes)
        {
            var returnValue = GetPositionStatus(position, out positionInBytes);
            if (returnValue == PositionStatus.PositionInsideButUnused)
            {
                // Nothing is added here, and the offset is reset to -1 so callers never see
                // whatever the failed lookup left.
                positionInBytes = -1;
            }
            return returnValue;
        }

        /// <summary>
        /// Checks only the patch bounds, not whether the position has been used.
        /// </summary>
        public override bool PositionIsOutOfPatch(Position position)
        {
            var inside = _patchDimension.IsPositionInside(position);
            return inside == false;
        }

        public override PositionStatus GetPositionStatus(Position position, out long positionInBytes)
        {
            // Stays -1 for positions outside the patch.
            positionInBytes = -1;
            var inside = _patchDimension.IsPositionInside(position);
            if (inside == false)
            {
                return PositionStatus.OutsidePatch;
            }
            var inUse = _positions.TryGetValue(position, out positionInBytes);
            if (inUse == false)
            {
                return PositionStatus.PositionInsideButUnused;
            }
            return PositionStatus.PositionInUse;
        }

        public override Position NextPositionToWriteForWrapAroundFile()
        {
            return _nextPosition.NextPositionToWrite();
        }

        public override long TailEmplacementForWrapAroundFile()
        {
            return 0;
        }

        /// <summary>
        /// The wrap-around total is the number of used positions, while the tail above is fixed at
        /// slot 0.
        /// </summary>
        public override long TotalcountForWrapAroundFile()
        {
            return _positions?.Count ?? 0;
        }

        public override long HeadPositionForWrapAroundFile()
        {
            return _nextPosition.HeadScanPosition();
        }
        public override long TailPositionForWrapAroundFile()
        {
            return _nextPosition.TailScanPosition();
        }

        public override void Dispose()
        {
            // Nulling the field makes a second Dispose do nothing.
            if (_readerOrWriter != null)
            {
                _readerOrWriter.Dispose();
                _readerOrWriter = null;
            }
        }

        private long AddPosition(Position position)
        {

            // New data goes at the data section's current maximum byte offset, so positions get
            // offsets in the order they are first added.
            var positionInBYtes = _dataSection.MaxPositionReached;
            // The key is cloned so the caller may change or reuse its position object afterwards.
            _positions.Add(position.Clone(), positionInBYtes);
            _positionExtrema.UpdateExtrema(position);

            _readerOrWriter.WrittenCount++;

            return positionInBYtes;
        }

        private void InitializePositions()
        {
            _readerOrWriter.CustomHeader = PositionSectionCustomHeader.Default;
        }

        private void ReadPositions()
        {
            // Rewinds so the custom header is read before the positions it describes.
            _readerOrWriter.MoveCursorTo(0);
            BinarySerializer.ReadPositionCustomHeader(_readerOrWriter.Reader, ref _readerOrWriter.CustomHeader);

            BinarySerializer.DeserializePositions(_readerOrWriter.Header, _readerOrWriter.Reader, _readerOrWriter.CustomHeader, _positions);

            var dimension = _readerOrWriter.CustomHeader.Dimenstions;
            // The arrays are sized by the stored dimension count, but only the first two axes are
            // filled; any higher axis stays 0.
            var arrayMin = new long[dimension];
            var arrayMax = new long[dimension];
            if (dimension >= 1)
            {
                arrayMin[0] = _readerOrWriter.CustomHeader.Axis0Start;
                arrayMax[0] = _readerOrWriter.CustomHeader.Axis0End;
            }
            if (dimension >= 2)
            {
                arrayMin[1] = _readerOrWriter.CustomHeader.Axis1Start;
                arrayMax[1] = _readerOrWriter.CustomHeader.Axis1End;
            }
            _patchDimension.Clear();
            // With no stored positions the patch is left empty. For example, 2 dimensions with
            // axis 0 from 0 to 9 and axis 1 from 0 to 3 give a patch from (0,0) to (9,3).
            if (_readerOrWriter.CustomHeader.Count > 0)
            {
                _patchDimension.UpdateExtrema(new Position(arrayMin, PositionUnitType.PositionIndex));
                _patchDimension.UpdateExtrema(new Position(arrayMax, PositionUnitType.PositionIndex));
            }

            // The used extrema are rebuilt from the loaded keys, because the header stores only
            // the patch bounds.
            _positionExtrema.Clear();
            foreach (var position in _positions.Keys)
            {
                _positionExtrema.UpdateExtrema(position);
            }
        }

        private void GetSuggestedSize_1D(PositionExtrema requestedSize, long rawCycleMaxCount, out Position suggestedMin, out Position suggestedMax)
        {
            suggestedMin = new Position(0);
            var axis0Size = (long)requestedSize.Axis0SizeAsUint32();
            // Example: a requested axis 0 size of 100 with rawCycleMaxCount 40 gives a maximum
            // index of 39; a size of 0 still gives index 0.
            var axis0SizeClamped = Math.Min(rawCycleMaxCount, axis0Size);
            var axisOLastIndex = Math.Max(0, axis0SizeClamped - 1);
            suggestedMax = new Position(axisOLastIndex);
        }

        private void GetSuggestedSize_2D(PositionExtrema requestedSize, long contextCount, long rawCycleMaxCount, out Position suggestedMin, out Position suggestedMax)
        {
            suggestedMin = new Position(0, 0, PositionUnitType.PositionIndex);

            //How much rows of context counts are holded in the requested size ?
            var requestedNumberOfContext = requestedSize.Axis1SizeAsUint32();
            long remainderNeededForFullContext = 0;
            // This is the ceiling of the axis 1 size over contextCount, which must be nonzero or
            // DivRem throws. For size 10 and contextCount 4, the quotient 2 with remainder 2
            // becomes 3 rows.
            double neededContextRows = Math.DivRem((long)requestedNumberOfContext, contextCount, out remainderNeededForFullContext);
            if (remainderNeededForFullContext != 0)
            {
                neededContextRows++;
            }

            //How much count of context are potentially available in raw cycle in given requested number of context
            var potentialContexts = (long)(rawCycleMaxCount / neededContextRows);

            //How many potential context are ok for requested size axis 0
            var axis0Size = (long)requestedSize.Axis0SizeAsUint32();
            var axis0SizeClamped = Math.Min(potentialContexts, axis0Size);
            var axisOLastIndex = Math.Max(0, axis0SizeClamped - 1);

            //Columns requested remain the same
            var axis1MaxPosition = requestedSize.MaxPosition().Index[1];

            //Final values
            suggestedMax = new Position(axisOLastIndex, axis1MaxPosition, PositionUnitType.PositionIndex);
        }
    }
}
