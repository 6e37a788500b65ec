/*
 * Performs lateral-wave synchronization and removal on TOFD B-scans for one phased-array
 * conventional group at a time, and keeps per-context results in a LateralWaveSharedResources
 * instance. Each public entry point resolves the group, turns millimetre scan boundaries into
 * discrete scan indices and the gate-1 C-scan window into A-scan sample indices, then hands a
 * context id to an internal overload. SynchronizeLateralWave must run first for a context: it
 * lazily allocates a full-patch B-scan copy plus one offset per scan index, and the removal and
 * reset operations then read and overwrite these. Most outcomes go to the ITofdCalibrationReporter
 * and are mirrored in the bool result, and ChangeFile discards every stored context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Data;
using BaseUtil.Net.MemoryZone;
using BaseUtil.Net.Unit;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.Model;
using Minoza.Model.Inspection;
using TOFDBridge;
using Position = Minoza.DataComponent.Position;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// One instance serves every group of the current file. Per-context state lives only in
    /// LateralWaveSharedResources, so two calls on the same context work on the same buffers.
    /// </summary>
    public class LateralWave : ILateralWave
    {
        /// <summary>
        /// Source of unprocessed A-scans, and of the patch size and A-scan length. ChangeFile
        /// reassigns it, which is why it isn't readonly.
        /// </summary>
        private IRawCycleFile _fileWithOriginalData;
        /// <summary>
        /// Factory for a discrete-to-real converter. Every call here asks for the scan axis in
        /// millimetres over the group's data area, and only ToInt is used, to turn millimetre
        /// boundaries into scan indices.
        /// </summary>
        private readonly Func<EncoderAxis, UnitType, IDataArea, IDiscreteToRealConverter> _createDataAreaConverter;
        /// <summary>
        /// Maps a group identifier to the data-component context id that indexes memory zones and
        /// shared buffers. It is writable so SetContextIdConverterForTests can swap it.
        /// </summary>
        private IContextIdConverter _contextIdConverter;
        private readonly IContextGroupList _groups;

        /// <summary>
        /// Holds, per context id, the processed B-scan and the per-scan-index offset buffer.
        /// ChangeFile empties it.
        /// </summary>
        public LateralWaveSharedResources LateralWaveSharedResources { get; }

        public LateralWave(IRawCycleFile fileWithOriginalData, IContextGroupList groups, Func<EncoderAxis, UnitType, IDataArea, IDiscreteToRealConverter> getPatchPositionToDistanceConverter, IContextIdConverter contextIdConverter)
        {
            _fileWithOriginalData = fileWithOriginalData;
            LateralWaveSharedResources = new LateralWaveSharedResources();
            _createDataAreaConverter = getPatchPositionToDistanceConverter;
            _groups = groups;
            _contextIdConverter = contextIdConverter;
        }

        /// <summary>
        /// The reference is checked against the group's scan span before any conversion, so a
        /// reference outside the patch fails with ReferenceOutOfPatch even when the section
        /// boundaries are valid.
        /// </summary>
        public bool SynchronizeLateralWave(GroupIdentifier groupId, double refAScanPositionOnScanAxisInmm, double lowerScanBoundaryInmm, double upperScanBoundaryInmm, ITofdCalibrationReporter reporter)
        {
            var group = _groups.GetContextGroupWithType<IPhasedArrayConventionalContextGroup>(groupId.Identifier);
            if (refAScanPositionOnScanAxisInmm < group.DataArea.ScanStart.Value || refAScanPositionOnScanAxisInmm > group.DataArea.ScanEnd.Value)
            {
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.ReferenceOutOfPatch);
                return false;
            }

            // The sample gate comes from gate 1's C-scan window, not from the caller.
            var lowerSampleBoundary = GetDiscreteLowerSampleBoundary(group);
            var upperSampleBoundary = GetDiscreteUpperSampleBoundary(group);

            // Clipping happens before conversion, so the converter only sees millimetre values
            // inside the data area's scan axis. The sample clip turns a computed gate of -12..640
            // on a 501-point A-scan into 0..500.
            ClipScanBoundariesToDataArea(ref lowerScanBoundaryInmm, ref upperScanBoundaryInmm, group);
            ClipSampleBoundariesToAScanSampleRange(ref lowerSampleBoundary, ref upperSampleBoundary, group);

            var converter = _createDataAreaConverter(EncoderAxis.Scan, UnitType.Millimeter, group.DataArea);
            var referenceAscan = new Position(converter.ToInt(refAScanPositionOnScanAxisInmm));
            var lowerScanBoundary = new Position(converter.ToInt(lowerScanBoundaryInmm));
            var upperScanBoundary = new Position(converter.ToInt(upperScanBoundaryInmm));

            // The converter's result is narrowed to int because shared buffers and memory zones
            // are keyed by int.
            var contextId = (int)_contextIdConverter.ToDataComponent(groupId.Identifier, 0);
            return SynchronizeLateralWave(contextId, referenceAscan, lowerScanBoundary, upperScanBoundary, lowerSampleBoundary, upperSampleBoundary, reporter);
        }

        /// <summary>
        /// Validates the indices, lazily creates the context's buffers and refreshes the section of
        /// the processed B-scan from the original file. TOFDAlgo.Synchronize then rewrites that
        /// section and receives the offset buffer.
        /// </summary>
        internal bool SynchronizeLateralWave(int contextId, Position referenceAscan, Position lowerScanBoundary, Position upperScanBoundary,
            int lowerSampleBoundary, int upperSampleBoundary, ITofdCalibrationReporter reporter)
        {
            var scanSize = _fileWithOriginalData.GetPatchSize();

            var lowerScanBoundaryIndex = lowerScanBoundary.Index[0];
            var upperScanBoundaryIndex = upperScanBoundary.Index[0];

            // Callers may pass the boundaries reversed. For example, 80 and 20 become 20 and 80
            // before validation and position filtering.
            SortBoundaries(ref lowerScanBoundaryIndex, ref upperScanBoundaryIndex);

            var ascanSize = GetAscanSize(contextId);
            if (!ValidateInputs(scanSize, ascanSize, lowerSampleBoundary, upperSampleBoundary, referenceAscan, reporter, lowerScanBoundaryIndex, upperScanBoundaryIndex))
            {
                return false;
            }

            // Buffers are created only on the first synchronization of a context. They cover the
            // whole patch and already hold original data, and later calls reuse them.
            if (!LateralWaveSharedResources.HasProcessedContext(contextId))
            {
                InitializeBuffers(contextId);
            }

            var bScanBuffer = LateralWaveSharedResources.GetProcessedContext(contextId);
            var offsetBuffer = LateralWaveSharedResources.GetOffSetBuffers(contextId);

            var scanAxisSortedSectionPositions = GetScanAxisSortedSectionPositions(lowerScanBoundaryIndex, upperScanBoundaryIndex);
            // Reloading original data for the section means a repeated synchronization starts from
            // raw A-scans rather than from an earlier processed result.
            ReadOriginalBScanIntoSection(scanAxisSortedSectionPositions, _fileWithOriginalData, bScanBuffer.Memory, contextId, (int)ascanSize);

            try
            {
                var tofdAlgo = new TOFDAlgo();

                // The same memory is passed as input and output B-scan. The section limits come
                // from the filtered positions rather than the requested boundaries, so they match
                // scan indices that actually hold data.
                tofdAlgo.Synchronize(bScanBuffer.Memory, (int)ascanSize,
                    (int)referenceAscan.Index[0],
                    (int)scanAxisSortedSectionPositions.Min(p => p.Index[0]),
                    (int)scanAxisSortedSectionPositions.Max(p => p.Index[0]),
                    lowerSampleBoundary, upperSampleBoundary,
                    bScanBuffer.Memory,
                    offsetBuffer.Memory);
            }
            catch (Exception err)
            {
                // Any exception from the algorithm becomes an Exception failure report instead of
                // propagating.
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.Exception, err);
                return false;
            }

            reporter.ReportLateralWaveProcessingSuccess();
            return true;
        }

        /// <summary>
        /// Mirrors the preparation in the public SynchronizeLateralWave step for step; only the
        /// internal call differs.
        /// </summary>
        public bool RemoveLateralWave(GroupIdentifier groupId, double refAScanPositionOnScanAxisInmm, double lowerScanBoundaryInmm, double upperScanBoundaryInmm, ITofdCalibrationReporter reporter)
        {
            var group = _groups.GetContextGroupWithType<IPhasedArrayConventionalContextGroup>(groupId.Identifier);
            if (refAScanPositionOnScanAxisInmm < group.DataArea.ScanStart.Value || refAScanPositionOnScanAxisInmm > group.DataArea.ScanEnd.Value)
            {
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.ReferenceOutOfPatch);
                return false;
            }

            var lowerSampleBoundary = GetDiscreteLowerSampleBoundary(group);
            var upperSampleBoundary = GetDiscreteUpperSampleBoundary(group);

            ClipScanBoundariesToDataArea(ref lowerScanBoundaryInmm, ref upperScanBoundaryInmm, group);
            ClipSampleBoundariesToAScanSampleRange(ref lowerSampleBoundary, ref upperSampleBoundary, group);

            var converter = _createDataAreaConverter(EncoderAxis.Scan, UnitType.Millimeter, group.DataArea);
            var referenceAscan = new Position(converter.ToInt(refAScanPositionOnScanAxisInmm));
            var lowerScanBoundary = new Position(converter.ToInt(lowerScanBoundaryInmm));
            var upperScanBoundary = new Position(converter.ToInt(upperScanBoundaryInmm));

            var contextId = (int)_contextIdConverter.ToDataComponent(groupId.Identifier, 0);
            return RemoveLateralWave(contextId, referenceAscan, lowerScanBoundary, upperScanBoundary, lowerSampleBoundary, upperSampleBoundary, reporter);
        }

        /// <summary>
        /// Requires a prior synchronization of the context and of every scan index in the section.
        /// It then feeds the original A-scans to TOFDAlgo.RemoveLateralWave and passes the
        /// processed B-scan in both trailing buffer slots.
        /// </summary>
        internal bool RemoveLateralWave(int contextId, Position referenceAscan, Position lowerScanBoundary, Position upperScanBoundary,
            int lowerSampleBoundary, int upperSampleBoundary, ITofdCalibrationReporter reporter)
        {
            var patchSize = _fileWithOriginalData.GetPatchSize();

            var lowerScanBoundaryIndex = lowerScanBoundary.Index[0];
            var upperScanBoundaryIndex = upperScanBoundary.Index[0];

            SortBoundaries(ref lowerScanBoundaryIndex, ref upperScanBoundaryIndex);

            var ascanSize = GetAscanSize(contextId);
            if (!ValidateInputs(patchSize, ascanSize, lowerSampleBoundary, upperSampleBoundary, referenceAscan, reporter, lowerScanBoundaryIndex, upperScanBoundaryIndex))
            {
                return false;
            }

            // Unlike synchronization, removal never creates buffers, so a context that was never
            // synchronized is a NotSynchronized failure.
            if (!LateralWaveSharedResources.HasProcessedContext(contextId))
            {
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.NotSynchronized);
                return false;
            }

            var bScanBuffer = LateralWaveSharedResources.GetProcessedContext(contextId);

            var scanAxisSortedSectionPositions = GetScanAxisSortedSectionPositions(lowerScanBoundaryIndex, upperScanBoundaryIndex);
            var offsetBuffer = LateralWaveSharedResources.GetOffSetBuffers(contextId);

            // short.MinValue is the marker that ResetToOriginalData writes into the offset buffer,
            // and a single marked index in the section rejects the whole call. Freshly allocated
            // offsets are zero, so they never trip this check.
            var sectionWasUnSynchronized = scanAxisSortedSectionPositions.Any(position => offsetBuffer[(int)position.Index[0]] == short.MinValue);
            if (sectionWasUnSynchronized)
            {
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.NotSynchronized);
                return false;
            }

            // The scratch pad spans the whole patch, but only the section rows are filled, packed
            // from the first section index onward. This gives the algorithm raw A-scans rather
            // than processed ones.
            var scratchPad = new short[ascanSize * patchSize[0]];
            ReadOriginalBScanIntoSection(scanAxisSortedSectionPositions, _fileWithOriginalData, scratchPad, contextId, (int)ascanSize);

            try
            {
                var tofdAlgo = new TOFDAlgo();

                tofdAlgo.RemoveLateralWave(scratchPad, (int)ascanSize,
                    (int)referenceAscan.Index[0],
                    (int)scanAxisSortedSectionPositions.Min(p => p.Index[0]),
                    (int)scanAxisSortedSectionPositions.Max(p => p.Index[0]),
                    lowerSampleBoundary, upperSampleBoundary,
                    bScanBuffer.Memory,
                    bScanBuffer.Memory);
            }
            catch (Exception err)
            {
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.Exception, err);
                return false;
            }

            reporter.ReportLateralWaveProcessingSuccess();
            return true;
        }

        /// <summary>
        /// Checks run in a fixed order and only the first failure is reported: gate inside the
        /// A-scan, gate order, reference inside the patch, reference inside the section, then data
        /// at the reference. Only the reference position is read from the file.
        /// </summary>
        private bool ValidateInputs(Size size, uint sampleCount, int lowerSampleBoundary, long upperSampleBoundary,
            Position referenceAscan, ITofdCalibrationReporter reporter, long lowerScanBoundaryIndex, long upperScanBoundaryIndex)
        {
            // With 500 samples the accepted range is 0..499. The sign test comes first because the
            // comparison mixes signed and unsigned operands.
            if (0 > lowerSampleBoundary || lowerSampleBoundary > sampleCount - 1)
            {
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.GateOutsideAscan);
                return false;
            }

            if (0 > upperSampleBoundary || upperSampleBoundary > sampleCount - 1)
            {
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.GateOutsideAscan);
                return false;
            }

            // A reversed sample gate is reported as InvalidScanBoundaries. Unlike scan indices,
            // sample boundaries are never swapped.
            if (lowerSampleBoundary > upperSampleBoundary)
            {
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.InvalidScanBoundaries);
                return false;
            }

            // size[0] is the patch length along the scan axis.
            if (referenceAscan.Index[0] < 0 || referenceAscan.Index[0] > size[0] - 1)
            {
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.ReferenceOutOfPatch);
                return false;
            }

            // The boundaries arrive already sorted, so this is a plain inclusive range test.
            if (referenceAscan.Index[0] < lowerScanBoundaryIndex || referenceAscan.Index[0] > upperScanBoundaryIndex)
            {
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.ReferenceOutsideOfSection);
                return false;
            }

            // Only the presence of data matters, and the cycle that is read is discarded.
            if (_fileWithOriginalData.ReadAt(referenceAscan, out IRawCycleData _) != PositionStatus.PositionInUse)
            {
                reporter.ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType.NoDataAtReference);
                return false;
            }

            return true;
        }

        /// <summary>
        /// No reference position or sample gate is involved here; only the scan section is clipped
        /// and converted.
        /// </summary>
        public bool ResetToSynchronizedData(GroupIdentifier groupId, double lowerScanBoundaryInmm, double upperScanBoundaryInmm, ITofdCalibrationReporter reporter)
        {
            var group = _groups.GetContextGroupWithType<IPhasedArrayConventionalContextGroup>(groupId.Identifier);

            ClipScanBoundariesToDataArea(ref lowerScanBoundaryInmm, ref upperScanBoundaryInmm, group);

            var converter = _createDataAreaConverter(EncoderAxis.Scan, UnitType.Millimeter, group.DataArea);
            var lowerScanBoundary = new Position(converter.ToInt(lowerScanBoundaryInmm));
            var upperScanBoundary = new Position(converter.ToInt(upperScanBoundaryInmm));

            var contextId = (int)_contextIdConverter.ToDataComponent(groupId.Identifier, 0);
            return ResetToSynchronizedData(contextId, lowerScanBoundary, upperScanBoundary, reporter);
        }

        /// <summary>
        /// Rebuilds each section row from original data shifted by its stored offset, without
        /// running the algorithm again. It returns false without reporting when the context was
        /// never synchronized, and a position without data throws rather than being reported.
        /// </summary>
        internal bool ResetToSynchronizedData(int contextId, IPosition lowerScanBoundary, IPosition upperScanBoundary,
            ITofdCalibrationReporter reporter)
        {
            if (!LateralWaveSharedResources.HasProcessedContext(contextId))
            {
                return false;
            }

            var bScanBuffer = LateralWaveSharedResources.GetProcessedContext(contextId);
            var ascanSize = GetAscanSize(contextId);

            var lowerScanBoundaryIndex = lowerScanBoundary.Index[0];
            var upperScanBoundaryIndex = upperScanBoundary.Index[0];

            SortBoundaries(ref lowerScanBoundaryIndex, ref upperScanBoundaryIndex);

            var scanAxisSortedSectionPositions = GetScanAxisSortedSectionPositions(lowerScanBoundaryIndex, upperScanBoundaryIndex);
            var offsetBuffer = LateralWaveSharedResources.GetOffSetBuffers(contextId);

            foreach (var position in scanAxisSortedSectionPositions)
            {
                if (_fileWithOriginalData.ReadAt(position, out IRawCycleData cycle) != PositionStatus.PositionInUse)
                {
                    throw new Exception("Position not found.");
                }

                // Rows are addressed directly by scan index here, so row i starts at i *
                // ascanSize. For example, index 7 with 512 samples starts at 3584.
                var bufferStart = (int)(position.Index[0] * ascanSize);
                var offset = offsetBuffer[(int)position.Index[0]];
                // Indices marked short.MinValue keep whatever the buffer holds, which is original
                // data after ResetToOriginalData.
                if (offset != short.MinValue)
                {
                    var originalAscan = cycle.AscanAmplitude16.DiscreteMemoryZones[contextId];
                    // A zero offset copies the original A-scan unchanged.
                    if (offset == 0)
                    {
                        new MemoryZone<short>(bScanBuffer.Memory, bufferStart, (int)ascanSize).CopyFrom(originalAscan);
                    }
                    else if (offset > 0)
                    {
                        // A positive offset delays the A-scan. With 8 samples and offset 3, slots
                        // 0..2 become 0 and original samples 0..4 land in slots 3..7.
                        new MemoryZone<short>(bScanBuffer.Memory, bufferStart, (int)ascanSize).Fill(0);
                        new MemoryZone<short>(bScanBuffer.Memory, bufferStart + offset, (int)ascanSize - offset).CopyFrom(originalAscan.CreateSubMemoryZone(0, (int)ascanSize - offset));
                    }
                    else
                    {
                        // A negative offset advances it. With 8 samples and offset -2, original
                        // samples 2..7 go to slots 0..5, and slots 6..7 stay 0.
                        new MemoryZone<short>(bScanBuffer.Memory, bufferStart, (int)ascanSize).Fill(0);
                        new MemoryZone<short>(bScanBuffer.Memory, bufferStart, (int)ascanSize + offset).CopyFrom(originalAscan.CreateSubMemoryZone(-offset, (int)ascanSize + offset));
                    }
                }
            }

            reporter.ReportLateralWaveProcessingSuccess();
            return true;
        }

        /// <summary>
        /// Replaces the context id converter after construction; otherwise only the constructor
        /// sets the field.
        /// </summary>
        internal void SetContextIdConverterForTests(IContextIdConverter contextIdConverter)
        {
            _contextIdConverter = contextIdConverter;
        }

        /// <summary>
        /// Uses the same section preparation as ResetToSynchronizedData.
        /// </summary>
        public bool ResetToOriginalData(GroupIdentifier groupId, double lowerScanBoundaryInmm, double upperScanBoundaryInmm, ITofdCalibrationReporter reporter)
        {
            var group = _groups.GetContextGroupWithType<IPhasedArrayConventionalContextGroup>(groupId.Identifier);

            ClipScanBoundariesToDataArea(ref lowerScanBoundaryInmm, ref upperScanBoundaryInmm, group);

            var converter = _createDataAreaConverter(EncoderAxis.Scan, UnitType.Millimeter, group.DataArea);
            var lowerScanBoundary = new Position(converter.ToInt(lowerScanBoundaryInmm));
            var upperScanBoundary = new Position(converter.ToInt(upperScanBoundaryInmm));

            var contextId = (int)_contextIdConverter.ToDataComponent(groupId.Identifier, 0);
            return ResetToOriginalData(contextId, lowerScanBoundary, upperScanBoundary, reporter);
        }

        /// <summary>
        /// Overwrites the section of the processed B-scan with original A-scans and marks each
        /// section index with short.MinValue. After that, RemoveLateralWave refuses the section and
        /// ResetToSynchronizedData skips those rows. It returns false without reporting when the
        /// context has no buffers.
        /// </summary>
        internal bool ResetToOriginalData(int contextId, IPosition lowerScanBoundary, IPosition upperScanBoundary, ITofdCalibrationReporter reporter)
        {
            if (!LateralWaveSharedResources.HasProcessedContext(contextId))
            {
                return false;
            }

            var bScanBuffer = LateralWaveSharedResources.GetProcessedContext(contextId);
            var ascanSize = GetAscanSize(contextId);

            var lowerScanBoundaryIndex = lowerScanBoundary.Index[0];
            var upperScanBoundaryIndex = upperScanBoundary.Index[0];

            SortBoundaries(ref lowerScanBoundaryIndex, ref upperScanBoundaryIndex);

            var scanAxisSortedSectionPositions = GetScanAxisSortedSectionPositions(lowerScanBoundaryIndex, upperScanBoundaryIndex);
            // Rows are packed from the first section index, as in the synchronization path.
            ReadOriginalBScanIntoSection(scanAxisSortedSectionPositions, _fileWithOriginalData, bScanBuffer.Memory, contextId, (int)ascanSize);

            var offsetBuffer = LateralWaveSharedResources.GetOffSetBuffers(contextId);
            ResetOffSetIntoSection(scanAxisSortedSectionPositions, offsetBuffer);

            reporter.ReportLateralWaveProcessingSuccess();
            return true;
        }

        /// <summary>
        /// The stored buffers are sized for the previous file's patch and A-scan length, so every
        /// context is dropped. The next SynchronizeLateralWave on a context allocates fresh
        /// buffers.
        /// </summary>
        public void ChangeFile(IRawCycleFile rawCycleFile)
        {
            _fileWithOriginalData = rawCycleFile;
            LateralWaveSharedResources.Clear();
        }

        /// <summary>
        /// Allocates a full-patch B-scan (scan length × A-scan length shorts) and one zeroed offset
        /// per scan index; for example, 1200 × 512 gives 614400 samples and 1200 offsets. The
        /// B-scan is filled with original data before registration, so rows outside any later
        /// section already hold raw A-scans.
        /// </summary>
        private void InitializeBuffers(int contextId)
        {
            var scanSize = _fileWithOriginalData.GetPatchSize()[0];

            var ascanSize = GetAscanSize(contextId);

            var bScanAfterLateralWaveSuppression = new MemoryZone<short>(new short[scanSize * ascanSize]);
            var offSetsPerAscans = new MemoryZone<short>(new short[scanSize]);
            InitializeScratchPadWithOriginalData(contextId, bScanAfterLateralWaveSuppression);

            LateralWaveSharedResources.AddProcessedContext(contextId, (int)ascanSize, bScanAfterLateralWaveSuppression, offSetsPerAscans);
        }

        /// <summary>
        /// Keeps positions whose scan index lies in the inclusive range and orders them by scan
        /// index only. Positions with equal scan index compare equal, and List.Sort does not keep
        /// their input order.
        /// </summary>
        private List<Position> GetScanAxisSortedSectionPositions(long lowerScanBoundaryIndex, long upperScanBoundaryIndex)
        {
            var positions = new List<Position>(_fileWithOriginalData.GetAllPositions().Where(pos => pos.Index[0] >= lowerScanBoundaryIndex && pos.Index[0] <= upperScanBoundaryIndex));

            positions.Sort(ComparePositions);

            return positions;
        }

        /// <summary>
        /// Writes one A-scan per position, packing rows contiguously from the first position's scan
        /// index times ascanSize, so positions[0] must exist. It throws when a listed position has
        /// no data.
        /// </summary>
        private static void ReadOriginalBScanIntoSection(IReadOnlyList<Position> positions, IRawCycleFile file, short[] ascans, int contextId, int ascanSize)
        {
            var bufferWriteStart = (int)(positions[0].Index[0] * ascanSize);
            foreach (var position in positions)
            {
                if (file.ReadAt(position, out IRawCycleData cycle) != PositionStatus.PositionInUse)
                {
                    throw new Exception("impossible, ce fichier est corrompu ou quoi?");
                }

                // on déréférence le buffer IMemoryZone<short> afin d'avoir un MemoryZone<short> pour accéder à la méthode CopyFrom
                new MemoryZone<short>(ascans, bufferWriteStart, ascanSize).CopyFrom(cycle.AscanAmplitude16.DiscreteMemoryZones[contextId]);
                // The write start advances one row per position instead of being recomputed from
                // each position's index.
                bufferWriteStart += ascanSize;
            }
        }

        /// <summary>
        /// Comparison for List.Sort that looks only at the scan index.
        /// </summary>
        private static int ComparePositions(Position x, Position y)
        {
            if (x.Index[0] < y.Index[0])
            {
                return -1;
            }

            if (x.Index[0] > y.Index[0])
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Loads every position with a scan index from 0 through the patch length into the buffer,
        /// packed from the lowest index.
        /// </summary>
        private void InitializeScratchPadWithOriginalData(int contextId, IMemoryZone<short> scratchPad)
        {
            var scanSize = _fileWithOriginalData.GetPatchSize()[0];
            var ascanSize = GetAscanSize(contextId);

            ReadOriginalBScanIntoSection(GetScanAxisSortedSectionPositions(0, scanSize), _fileWithOriginalData, scratchPad.Memory, contextId, (int)ascanSize);
        }

        /// <summary>
        /// Maps gate 1's C-scan start from millimetres of depth to a sample index: its fraction of
        /// the A-scan depth range times the last sample index. With start 10, A-scan start 0, range
        /// 50 and 501 points, 10/50 × 500 = 100. The cast truncates toward zero, and the result may
        /// be negative or past the end until it is clipped.
        /// </summary>
        private static int GetDiscreteLowerSampleBoundary(IPhasedArrayConventionalContextGroup group)
        {
            var gate = group.Gates[1];
            var cscanStartInmm = gate.CscanWindow.StartInDepth.Value;
            var ascanStartInmm = group.AScanWindow.StartInDepth;
            var ascanRangeInmm = group.AScanWindow.RangeInDepth;
            var lowerSampleBoundary = (int)((cscanStartInmm - ascanStartInmm) / ascanRangeInmm * (group.AScanWindow.PointsQuantity.Value - 1));
            return lowerSampleBoundary;
        }


        /// <summary>
        /// Applies the same mapping to the gate end (start + range). With start 10, range 20 and
        /// the same A-scan, 30/50 × 500 = 300.
        /// </summary>
        private static int GetDiscreteUpperSampleBoundary(IPhasedArrayConventionalContextGroup group)
        {
            var gate = group.Gates[1];
            var cscanEndInmm = gate.CscanWindow.RangeInDepth.Value + gate.CscanWindow.StartInDepth.Value;
            var ascanStartInmm = group.AScanWindow.StartInDepth;
            var ascanRangeInmm = group.AScanWindow.RangeInDepth;
            var upperSampleBoundary = (int)((cscanEndInmm - ascanStartInmm) / ascanRangeInmm * (group.AScanWindow.PointsQuantity.Value - 1));
            return upperSampleBoundary;
        }

        /// <summary>
        /// Clamps only from the outside: lower is raised to the axis start and upper is lowered to
        /// the axis end. Reversed boundaries stay reversed for SortBoundaries.
        /// </summary>
        private static void ClipScanBoundariesToDataArea(ref double lowerScanBoundaryInmm, ref double upperScanBoundaryInmm,
            IContextGroup group)
        {
            lowerScanBoundaryInmm = Math.Max(group.DataArea.ScanAxis.Start, lowerScanBoundaryInmm);
            upperScanBoundaryInmm = Math.Min(group.DataArea.ScanAxis.End, upperScanBoundaryInmm);
        }

        /// <summary>
        /// Only the lower bound gets a floor and only the upper bound a ceiling, so a gate lying
        /// entirely beyond the A-scan still fails in ValidateInputs.
        /// </summary>
        private static void ClipSampleBoundariesToAScanSampleRange(ref int lowerSampleBoundary, ref int upperSampleBoundary,
            IPhasedArrayConventionalContextGroup group)
        {
            lowerSampleBoundary = Math.Max(0, lowerSampleBoundary);
            upperSampleBoundary = Math.Min(group.AScanWindow.PointsQuantity.Value - 1, upperSampleBoundary);
        }

        /// <summary>
        /// Swaps only when the boundaries are reversed; equal boundaries give a one-index section.
        /// </summary>
        private static void SortBoundaries(ref long lowerScanBoundaryIndex, ref long upperScanBoundaryIndex)
        {
            if (lowerScanBoundaryIndex > upperScanBoundaryIndex)
            {
                InterchangeValues(ref lowerScanBoundaryIndex, ref upperScanBoundaryIndex);
            }
        }

        private static void InterchangeValues(ref long lowerScanBoundary, ref long upperScanBoundary)
        {
            var buffer = lowerScanBoundary;
            lowerScanBoundary = upperScanBoundary;
            upperScanBoundary = buffer;
        }

        /// <summary>
        /// short.MinValue flags an index whose processed row was reset to original data.
        /// </summary>
        private void ResetOffSetIntoSection(List<Position> scanAxisSortedSectionPositions, IMemoryZone<short> offsetBuffer)
        {
            foreach (var position in scanAxisSortedSectionPositions)
            {
                offsetBuffer[(int)position.Index[0]] = short.MinValue;
            }
        }

        /// <summary>
        /// The A-scan length comes from the file's first descriptor, for the given context's first
        /// memory zone. The same length is used for every position and for sizing the buffers.
        /// </summary>
        private uint GetAscanSize(int contextId)
        {
            var ascanSize = _fileWithOriginalData.GetDescriptors().First().AscanDescriptors.DiscreteMemoryZones[contextId][0].SampleQuantity;
            return ascanSize;
        }
    }
}
