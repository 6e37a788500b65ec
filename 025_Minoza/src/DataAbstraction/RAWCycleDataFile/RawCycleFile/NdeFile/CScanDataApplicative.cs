/*
 * Moves raw C-scan records between an in-memory cycle and the "MXU/RawCScan" dataset of an open
 * file through UnifiedFileAccess. It mirrors the A-scan handling, but keeps GateCount scan offsets
 * per beam. InitializeCScanData must run first to set the per-cycle extent and the blank buffer.
 * After that, WriteCScans, ClearCScansData and ReadCScans address blocks at (scanCell, indexCell).
 * Writes use per-beam scan cells only when offsets were set and the data comes from acquisition;
 * otherwise one block goes to a single scan row. The _offset array is shared scratch that each
 * method sets before use.
 */
using System;
using System.Collections.Generic;
using Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using RawCycleDataPatchSize = Minoza.DataComponent.RawCycleStream.Size;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// Handles pointer interation with NDE file.
    /// </summary>
    public sealed class CScanDataApplicative
    {
        /// <summary>
        /// Used twice: as the number of offsets per beam in the calculated array, and as the
        /// multiplier on the index axis of 2D datasets.
        /// </summary>
        private const int GateCount = 3;
        /// <summary>
        /// Block extent for one cycle, {1, C-scan count} once initialized.
        /// </summary>
        private long[] _dimensionsCScan;
        private long[] _offset;
        private Func<RawCycleDataPatchSize> _getPatchSize;
        private IReadOnlyList<long[]> _beamScanOffsets;
        /// <summary>
        /// Null when no beam offsets exist. Otherwise it is sized beams times GateCount; for
        /// example, 8 beams give 24 entries.
        /// </summary>
        private long[] _calculatedBeamScanOffsets;
        /// <summary>
        /// Default-valued C-scans used by ClearCScansData. It is empty when the cycle has A-scans
        /// but no C-scans.
        /// </summary>
        private RawCScan[] _clearCscanDataBuffer;

        public CScanDataApplicative(Func<RawCycleDataPatchSize> GetPatchSize)
        {
            _dimensionsCScan = new[] { 1L, 1L };
            _offset = new long[2];
            _getPatchSize = GetPatchSize;
        }

        #region Interface
        internal void SetBeamScanOffsets(IReadOnlyList<long[]> beamScanOffsets)
        {
            _calculatedBeamScanOffsets = null;
            _beamScanOffsets = beamScanOffsets;
            if (!NdeUtilities.ContainsOffsets(_beamScanOffsets))
            {
                return;
            }
            _calculatedBeamScanOffsets = new long[_beamScanOffsets[0].Length * GateCount];
        }

        /// <summary>
        /// The guard tests both the A-scan and the C-scan counts. With neither, nothing is
        /// set up, including the C-scan clear buffer.
        /// </summary>
        internal unsafe void InitializeCScanData(IntPtr file, IRawCycleData rawCycleData, bool createDataSet = true)
        {
            // Setup goes ahead whenever either count is positive. With A-scans but no C-scans, the
            // extent becomes 0 and the clear buffer empty, which ClearCScansData treats as nothing
            // to clear.
            if (rawCycleData.AscanData.TotalCount < 1 && rawCycleData.CscanData.TotalCount < 1)
            {
                return;
            }

            RawCycleDataPatchSize size = _getPatchSize();
            int dataTypeSize = sizeof(RawCScan);

            _dimensionsCScan[1] = rawCycleData.CscanData.TotalCount;

            _clearCscanDataBuffer = new RawCScan[rawCycleData.CscanData.TotalCount];

            long[] fileDimensions = new long[2];
            // For a 2D patch the index axis is index cells times GateCount; for example, a 40 x 16
            // patch gives a 40 x 48 dataset. Otherwise the index axis is the C-scan count.
            if (size.Dimension == PositionDimension.TwoD)
            {
                fileDimensions = new[] { size[0], size[1] * GateCount };
            }
            else
            {
                fileDimensions = new[] { size[0], rawCycleData.CscanData.TotalCount };
            }
            if (createDataSet)
            {
                // Pins the size array so the native call can read both entries.
                fixed (long* applicationDataSetSizesPointer = &fileDimensions[0])
                {
                    UnifiedFileAccess.CreateApplicationDataset(file, "MXU/RawCScan", "RawCScan", dataTypeSize, fileDimensions.Length,
                        applicationDataSetSizesPointer, null, 0);
                }
            }
        }

        internal unsafe void WriteCScans(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData,
            long? maxScanWrapAround, bool isFromAcquisition)
        {
            if (rawCycleData.CscanData.AdjacentsMemoryZones.Count > 1)
            {
                throw new NotImplementedException("Multiple memory zones are not supported yet");
            }

            // There is no CScan Data
            if (rawCycleData.CscanData.AdjacentsMemoryZones.Count == 0)
            {
                return;
            }

            RawCScan[] cscanData = rawCycleData.CscanData.AdjacentsMemoryZones[0].Memory;
            _offset[0] = scanCell;
            _offset[1] = indexCell;
            // This refers to the same array as _dimensionsCScan, so the block extent is (1, C-scan
            // count).
            long[] fileDimensions = _dimensionsCScan;

            fixed (RawCScan* cscanDataPointer = &cscanData[0])
            {
                bool result;
                // Per-beam placement is used only for acquisition writes. Other writes go to the
                // single row at scanCell even when offsets are set.
                if (isFromAcquisition && _calculatedBeamScanOffsets != null)
                {
                    int dataTypeSize = sizeof(RawCScan);
                    // Refills the calculated offsets for this scan cell, with GateCount entries
                    // per beam, using the wrap limit.
                    NdeUtilities.CalculateScanCellOffsets(scanCell, _beamScanOffsets[0], _calculatedBeamScanOffsets, GateCount, maxScanWrapAround);
                    fixed (long* calculatedBeamScanOffsetsPointer = &_calculatedBeamScanOffsets[0])
                    {
                        result = UnifiedFileAccess.WriteApplicationScanAtWithScanOffsets(file, "MXU/RawCScan", calculatedBeamScanOffsetsPointer, indexCell, 
                            _dimensionsCScan[1], cscanDataPointer, dataTypeSize);
                    }
                }
                else
                {
                    // One block of extent (1, C-scan count) is written at (scanCell, indexCell).
                    fixed (long* applicationDataSetSizesPointer = &fileDimensions[0])
                    {
                        fixed (long* offset = &(_offset[0]))
                        {
                            result = UnifiedFileAccess.WriteApplicationDataset(file, "MXU/RawCScan", offset, applicationDataSetSizesPointer, cscanDataPointer);
                        }
                    }
                }
                if (!result)
                {
                    throw new NotSupportedException($"Could not write C-scans at {scanCell}, {indexCell}");
                }
            }
        }

        internal unsafe void ClearCScansData(IntPtr file, long scanCell, long indexCell)
        {
            // Returns early when initialization saw no C-scans, since an empty array has no first
            // element to pin.
            if (_clearCscanDataBuffer.Length == 0)
            {
                return;
            }
            // Writes default C-scans over the block that a plain write at the same cell would
            // cover.
            fixed (RawCScan* cscanDataPointer = &_clearCscanDataBuffer[0])
            {
                _offset[0] = scanCell;
                _offset[1] = indexCell;
                fixed (long* dimensions = &_dimensionsCScan[0])
                {
                    fixed (long* offset = &(_offset[0]))
                    {
                        if (!UnifiedFileAccess.WriteApplicationDataset(file, "MXU/RawCScan", offset, dimensions, cscanDataPointer))
                        {
                            throw new NotSupportedException("Could not write A-scans applicative data set");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The read result is not checked. Every memory zone is filled from the C-scans after those
        /// of the zones before it.
        /// </summary>
        internal unsafe void ReadCScans(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            _offset[0] = scanCell;
            long zoneOffset = 0;

            for (int memoryZoneIndex = 0; memoryZoneIndex < rawCycleData.CscanData.AdjacentsMemoryZones.Count; ++memoryZoneIndex)
            {
                var cscanArray = rawCycleData.CscanData.AdjacentsMemoryZones[memoryZoneIndex].Memory;
                // For example, with a C-scan count of 12 and two zones of 8, the reads are 8 at
                // indexCell, then min(8, 12-8) = 4 at indexCell+8. A single zone of 12 gives one
                // read of (1, 12).
                _offset[1] = indexCell + zoneOffset;
                long[] fileDimensions = new long[2] { 1, Math.Min(cscanArray.Length, _dimensionsCScan[1] - zoneOffset) };
                zoneOffset += fileDimensions[1];
                fixed (RawCScan* cscanDataPointer = &cscanArray[0])
                {
                    fixed (long* applicationDataSetSizesPointer = &fileDimensions[0])
                    {
                        fixed (long* offset = &(_offset[0]))
                        {
                            UnifiedFileAccess.ReadApplicationDataset(file, "MXU/RawCScan",
                                offset, applicationDataSetSizesPointer, cscanDataPointer);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
