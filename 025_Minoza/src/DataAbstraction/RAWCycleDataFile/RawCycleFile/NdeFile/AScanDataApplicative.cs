/*
 * Moves raw A-scan records between an in-memory cycle and the "MXU/RawAScan" dataset of an open
 * file through UnifiedFileAccess. InitializeAScanData must run first. It can create the dataset,
 * and it sets the per-cycle extent and the blank buffer that WriteAScansData, ClearAScansData and
 * ReadAScansData rely on. SetBeamScanOffsets decides how writes are placed: either as one block at
 * a single scan row, or spread over per-beam scan cells that are recomputed for each write. The
 * _offset and _dimensionsAScan arrays are shared scratch that is pinned and handed to native
 * calls, so every method sets them before use.
 */
using System;
using System.Collections.Generic;
using Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// Handles pointer interation with NDE file.
    /// </summary>
    public sealed class AScanDataApplicative
    {
        /// <summary>
        /// Called only inside InitializeAScanData, so the patch size in effect at that moment sizes
        /// the dataset.
        /// </summary>
        private readonly Func<Size> _getPatchSize;
        private readonly long[] _offset;
        /// <summary>
        /// Extent of one cycle's block in the file. Entry 0 stays 1, meaning a single scan cell.
        /// Entry 1 becomes the A-scan count in InitializeAScanData.
        /// </summary>
        private readonly long[] _dimensionsAScan;
        /// <summary>
        /// Only row 0 of these per-beam offsets is ever used.
        /// </summary>
        private IReadOnlyList<long[]> _beamScanOffsets;
        /// <summary>
        /// Null when no offsets exist, which selects the plain block write. Otherwise it has one
        /// entry per element of row 0 and is refilled on each write.
        /// </summary>
        private long[] _calculatedBeamScanOffsets;
        /// <summary>
        /// Default-valued A-scans, one per A-scan in the cycle, written by ClearAScansData. It
        /// stays null until InitializeAScanData runs with at least one A-scan.
        /// </summary>
        private RawAScan[] _clearAscanDataBuffer;

        public AScanDataApplicative(Func<Size> getPatchSize)
        {
            _getPatchSize = getPatchSize;
            _dimensionsAScan = new[] { 1L, 1L };
            _offset = new long[2];
        }

        #region Interface
        internal void SetBeamScanOffsets(IReadOnlyList<long[]> beamScanOffsets)
        {
            // Reset first, so that a list without offsets switches back to the plain write path
            // even after earlier offsets were set.
            _calculatedBeamScanOffsets = null;
            _beamScanOffsets = beamScanOffsets;
            if (!NdeUtilities.ContainsOffsets(_beamScanOffsets))
            {
                return;
            }
            _calculatedBeamScanOffsets = new long[_beamScanOffsets[0].Length]; //Because we only look at AScans, see CScanDataApplicative.cs for comparison
        }

        internal unsafe void InitializeAScanData(IntPtr file, IRawCycleData rawCycleData, bool createDataSet = true)
        {
            // With no A-scans nothing is created, and the extent and clear buffer keep their
            // previous values.
            if (rawCycleData.AscanData.TotalCount < 1)
            {
                return;
            }

            Size patchSize = _getPatchSize();
            long[] fileDimensions;
            // For a 2D patch the dataset is scan cells by index cells. Otherwise it is scan cells
            // by A-scan count; for example, a 1D patch of 200 scan cells with 64 A-scans per cycle
            // gives a 200 x 64 dataset.
            if (patchSize.Dimension == PositionDimension.TwoD)
            {
                fileDimensions = new[] { patchSize[0], patchSize[1] };
            }
            else
            {
                fileDimensions = new[] { patchSize[0], rawCycleData.AscanData.TotalCount };
            }
            _dimensionsAScan[1] = rawCycleData.AscanData.TotalCount;

            // Its length must match the extent set just above, because ClearAScansData writes the
            // whole extent from it.
            _clearAscanDataBuffer = new RawAScan[rawCycleData.AscanData.TotalCount];

            if (createDataSet)
            {
                // Pins the size array so its address stays valid while the native call reads both
                // entries.
                fixed (long* applicationDataSetSizesPointer = &fileDimensions[0])
                {
                    int dataTypeSize = sizeof(RawAScan);
                    UnifiedFileAccess.CreateApplicationDataset(file, "MXU/RawAScan", "RawAScan", dataTypeSize, fileDimensions.Length,
                        applicationDataSetSizesPointer, null, 0);
                }
            }
        }

        internal unsafe void WriteAScansData(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData, long? maxScanWrapAround)
        {
            if (rawCycleData.AscanData.AdjacentsMemoryZones.Count > 1)
            {
                throw new NotImplementedException("Multiple memory zones are not supported yet");
            }

            // There is no AScan Data
            if (rawCycleData.AscanData.AdjacentsMemoryZones.Count == 0)
            {
                return;
            }

            // Pins the first zone's array for the native call; only this single zone is ever
            // written.
            fixed (RawAScan* ascanDataPointer = &rawCycleData.AscanData.AdjacentsMemoryZones[0].Memory[0])
            {
                bool result;
                if (_calculatedBeamScanOffsets != null)
                {
                    int dataTypeSize = sizeof(RawAScan);
                    // Hands _calculatedBeamScanOffsets over to be refilled for this scan cell,
                    // with a multiplier of 1 and the wrap limit. The native write then places the
                    // cycle's A-scans using those scan cells together with indexCell.
                    NdeUtilities.CalculateScanCellOffsets(scanCell, _beamScanOffsets[0], _calculatedBeamScanOffsets, 1, maxScanWrapAround); //Because we only look at AScans, see CScanDataApplicative.cs for comparison
                    fixed (long* calculatedBeamScanOffsetsPointer = &_calculatedBeamScanOffsets[0])
                    {
                       result = UnifiedFileAccess.WriteApplicationScanAtWithScanOffsets(file, "MXU/RawAScan", calculatedBeamScanOffsetsPointer, indexCell, _dimensionsAScan[1], ascanDataPointer,
                           dataTypeSize);
                    }
                }
                else
                {
                    // Without offsets, the whole cycle is written as one block of extent (1,
                    // A-scan count) starting at (scanCell, indexCell).
                    _offset[0] = scanCell;
                    _offset[1] = indexCell;
                    fixed (long* dimensions = &_dimensionsAScan[0])
                    {
                        fixed (long* offset = &(_offset[0]))
                        {
                            result = UnifiedFileAccess.WriteApplicationDataset(file, "MXU/RawAScan", offset, dimensions, ascanDataPointer);
                        }
                    }
                }
                
                if (!result)
                {
                    throw new NotSupportedException("Could not write A-scans applicative data set");
                }
            }
        }

        internal unsafe void ClearAScansData(IntPtr file, long scanCell, long indexCell)
        {
            // Overwrites the same block a plain write covers, using default A-scans. The buffer
            // must already exist, so InitializeAScanData must have seen A-scans.
            fixed (RawAScan* ascanDataPointer = &_clearAscanDataBuffer[0])
            {
                _offset[0] = scanCell;
                _offset[1] = indexCell;
                fixed (long* dimensions = &_dimensionsAScan[0])
                {
                    fixed (long* offset = &(_offset[0]))
                    {
                        if (!UnifiedFileAccess.WriteApplicationDataset(file, "MXU/RawAScan", offset, dimensions, ascanDataPointer))
                        {
                            throw new NotSupportedException("Could not write A-scans applicative data set");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The return value of the read is not checked. Each memory zone is filled from the A-scans
        /// after those of the zones before it.
        /// </summary>
        internal unsafe void ReadAScansData(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            // Zones are read back to back along the index axis. For example, with an A-scan count
            // of 10 and two zones of 6, the first read takes 6 at indexCell and the second takes
            // min(6, 10-6) = 4 at indexCell+6.
            _offset[0] = scanCell;
            long zoneOffset = 0;

            for (int memoryZoneIndex = 0; memoryZoneIndex < rawCycleData.AscanData.AdjacentsMemoryZones.Count; ++memoryZoneIndex)
            {
                var ascanArray = rawCycleData.AscanData.AdjacentsMemoryZones[memoryZoneIndex].Memory;
                _offset[1] = indexCell + zoneOffset;
                var zoneDimensions = new long[2] { 1, Math.Min(ascanArray.Length, _dimensionsAScan[1] - zoneOffset) };
                zoneOffset += zoneDimensions[1];
                fixed (RawAScan* ascanDataPointer = &ascanArray[0])
                {
                    fixed (long* dimensions = &zoneDimensions[0])
                    {
                        fixed (long* offset = &(_offset[0]))
                        {
                            UnifiedFileAccess.ReadApplicationDataset(file, "MXU/RawAScan", offset, dimensions, ascanDataPointer);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
