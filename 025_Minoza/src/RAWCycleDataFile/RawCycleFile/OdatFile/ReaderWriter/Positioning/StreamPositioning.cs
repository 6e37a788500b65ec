/*
 * Declares the contract for locating raw cycles in a stream. It covers patch bounds and capacity,
 * a position's status and byte offset, listing positions in natural order, and head, tail and
 * count queries for wrap-around files. Implementations share a logger and a default position built
 * from 0.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent;
using Minoza.DiagnosticFoundation;
using Minoza.RAWCycleDataFile.Diagnostic;
using Minoza.RAWCycleDataFile.Extension;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1;
using static Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.Format.V1.CachedValues;

namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile.ReaderWriter.Positioning
{
    internal abstract class StreamPositioning : IDisposable
    {
        /// <summary>
        /// A position built from 0, one per instance, available to derived classes.
        /// </summary>
        protected readonly Position DefaultPosition = new Position(0);
        protected readonly ILogger _logger;

        protected StreamPositioning()
        {
            // The logger comes from the diagnostic singleton at construction, so that singleton
            // must be ready before any instance is created.
            _logger = DiagnosticSingleton.Instance.Logger;
        }

        public abstract RawCycleDataPlacementType PlacementType { get; }
        public abstract bool IsReadOnly();
        public abstract PositionDimension Dimension { get; }

        public abstract void Clear();

        public abstract Position GetFirstPosition();

        public abstract Position GetLastPosition();

        public abstract Position GetCurrentPosition();

        public abstract long CurrentPositionIndex();

        public abstract IReadOnlyList<Position> GetPositions();

        public abstract ICollection<Position> GetAllPositionsInNaturalOrder();

        public abstract void WritePositions();

        public abstract Flags<DataSectionCustomHeader.DataInfoEnum> DataSectionCustomHeaderFlags();

        public abstract PositionExtrema GetPatchSize();

        public abstract void SetPatchSize(PositionExtrema newPatchSize);

        public abstract bool PatchContainsPosition(Position position);

        public abstract bool IsInitialized();

        public abstract long PositionCurrentCountInFile();

        public abstract long SectionCapacity();

        public abstract long PositionCapacity();

        public abstract void GetSuggestedSize(PositionExtrema requestedSize, long contextCount, long rawCycleMaxCount, out Position suggestedMin, out Position suggestedMax);

        public abstract bool PositionIsOutOfPatch(Position position);

        /// <summary>
        /// Gives a status for the position and, through positionInBytes, a byte location.
        /// </summary>
        public abstract PositionStatus GetPositionStatus(Position position, out long positionInBytes);

        public abstract PositionStatus TryGetOrAddPositon(Position position, DataStreamSizeInfo laskKnownSizeInfo, out long positionInBytes);

        public abstract PositionStatus TryGetPositon(Position position, DataStreamSizeInfo laskKnownSizeInfo, out long positionInBytes);

        public abstract Position NextPositionToWriteForWrapAroundFile();

        public abstract long TailEmplacementForWrapAroundFile();

        public abstract long TotalcountForWrapAroundFile();

        public abstract long HeadPositionForWrapAroundFile();

        public abstract long TailPositionForWrapAroundFile();

        public abstract void Dispose();

    }
}
