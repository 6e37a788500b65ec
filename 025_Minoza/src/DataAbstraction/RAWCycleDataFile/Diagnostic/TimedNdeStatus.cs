/*
 * Wraps each timed NdeStatus operation in a Stopwatch and reports the elapsed time to the
 * Statistics singleton under a matching NdeStat key. Each override restarts its stopwatch,
 * delegates to the base implementation unchanged, then reads Elapsed, so the figure covers only
 * the base call. Nothing is recorded when Statistics.Instance is null, or when the base call
 * throws, since the recording line is then skipped. GetAllPositions has its own stopwatch and
 * reports only when raw cycle data is present.
 */
using Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace Minoza.DataAbstraction.RAWCycleDataFile.Diagnostic
{
    /// <summary>
    /// Detailed instrumentation for NdeStatus. 
    /// </summary>
    internal sealed class TimedNdeStatus : NdeStatus
    {
        /// <summary>
        /// Shared by the four read, write and clear overrides; Restart zeroes and starts it, so
        /// earlier measurements never add into the next one.
        /// </summary>
        private readonly Stopwatch _watch;
        /// <summary>
        /// Kept separate from _watch so GetAllPositions timings are measured on their own
        /// stopwatch.
        /// </summary>
        private readonly Stopwatch _watchGetAllPositions;
        
        internal TimedNdeStatus(
            Func<Size> getPatchSize, bool useNdeChunking) 
            : 
            base(
                getPatchSize, useNdeChunking)
        {
            _watch = new Stopwatch();
            _watchGetAllPositions = new Stopwatch();
        }

        internal override void WriteAScanStatus(nint h5File, long scanCell, long indexCell, 
            IRawCycleData rawCycleData, long? maxScanWrapAround)
        {
            _watch.Restart();
            base.WriteAScanStatus(h5File, scanCell, indexCell, rawCycleData, maxScanWrapAround);
            // Elapsed is read after the base call returns; the null-conditional makes recording
            // optional.
            Statistics.Instance?.AddNdeStat(Statistics.NdeStat.WriteAScanStatus, _watch.Elapsed);
        }

        internal override void ReadAScanStatus(nint h5File, long scanCell, long indexCell, 
            IRawCycleData rawCycleData, bool useCache)
        {
            _watch.Restart();
            base.ReadAScanStatus(h5File, scanCell, indexCell, rawCycleData, useCache);
            Statistics.Instance?.AddNdeStat(Statistics.NdeStat.ReadAScanStatus, _watch.Elapsed);
        }

        internal override void Clear(RawCycleDataPlacementType placement, nint h5File, Size patchSize,
            bool isRawCycleDataNull)
        {
            _watch.Restart();
            base.Clear(placement, h5File, patchSize, isRawCycleDataNull);
            Statistics.Instance?.AddNdeStat(Statistics.NdeStat.ClearStatus, _watch.Elapsed);
        }

        internal override void WriteDomainTfmStatus(nint h5File, long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            _watch.Restart();
            base.WriteDomainTfmStatus(h5File, scanCell, indexCell, rawCycleData);
            Statistics.Instance?.AddNdeStat(Statistics.NdeStat.WriteTfmStatus, _watch.Elapsed);
        }

        internal override IReadOnlyList<Position>? GetAllPositions(
            RawCycleDataPlacementType placement, 
            nint h5File, 
            Size patchSize, 
            bool isRawCycleDataNull, 
            int ascanCountGroupZero, 
            int tfmColumnCountGroupZero)
        {
            _watchGetAllPositions.Restart();
            var r = base.GetAllPositions(placement, h5File, patchSize, isRawCycleDataNull, ascanCountGroupZero, tfmColumnCountGroupZero);

            // With no raw cycle data the call is not reported, but its result is still returned
            // unchanged.
            if (!isRawCycleDataNull)
            {
                Statistics.Instance?.AddNdeStat(Statistics.NdeStat.GetAllPositions, _watchGetAllPositions.Elapsed);
            }

            return r;
        }
    }
}
