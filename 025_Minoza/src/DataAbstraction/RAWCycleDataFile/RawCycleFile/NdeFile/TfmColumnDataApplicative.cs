using System;
using BaseUtil.Net.MemoryZone;
using Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// Class to access the TFM applicative information
    /// </summary>
    public sealed class TfmColumnDataApplicative
    {
        /// <summary>
        /// Called action to get the size of the patch
        /// </summary>
        private readonly Func<Size> _getPatchSize;

        /// <summary>
        /// internal offset tracking
        /// </summary>
        private readonly long[] _offset;

        /// <summary>
        /// internal array for storing the dimensions tfm.
        /// </summary>
        private readonly long[] _dimensionsTfm;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="getPatchSize">called action to retrieve patch size.</param>
        public TfmColumnDataApplicative(Func<Size> getPatchSize)
        {
            // The patch size is fetched lazily through the callback, so it is read only when the
            // dataset is initialized, not at construction time.
            _getPatchSize = getPatchSize;
            // Both extents start at 1; InitializeTfmData later sets extent 1 to the column count,
            // and each write sets extent 0 to one scan row.
            _dimensionsTfm = new long[2] { 1, 1 };
            // Shared offset buffer, reused by every write and read call, so this instance should
            // not be used from two threads at once.
            _offset = new long[2];
        }

        /// <summary>
        /// Initialize TFM data cycle to allow multiple cycle file writing
        /// </summary>
        /// <param name="file">The file ID</param>
        /// <param name="rawCycleData">raw cycle data pointer</param>
        /// <param name="createDataSet">Flag to indicate that dataset must be created</param>
        internal unsafe void InitializeTfmData(IntPtr file, IRawCycleData rawCycleData, bool createDataSet = true)
        {
            // No tfm data to save
            if (rawCycleData.TFMColumnData.TotalCount < 1)
                return;

            // Get the patch size
            var patchSize = _getPatchSize();

            // Do we just have patch count for dimension 0
            long[] datasetDimensions = new long[2];

            // In a 2D patch the dataset takes the patch extents directly; otherwise extent 1 is
            // the cycle's TFM column count. For example, a 1D patch of 500 with 64 columns gives a
            // 500 x 64 dataset.
            if (patchSize.Dimension == PositionDimension.twoDimension)
            {
                datasetDimensions = new long[2] { patchSize[0], patchSize[1] };
            }
            else
            {
                datasetDimensions = new long[2] { patchSize[0], rawCycleData.TFMColumnData.TotalCount };
            }

            // This is set even when createDataSet is false, so that later reads and writes into an
            // existing dataset use the right column extent.
            _dimensionsTfm[1] = rawCycleData.TFMColumnData.TotalCount;
            if (createDataSet)
            {
                // Each element is one whole TFMColumn struct, so the element size is its unmanaged
                // size in bytes.
                var elementSize = sizeof(TFMColumn);
                // Pinning keeps the managed dimension array from moving while the native call
                // reads it through the pointer.
                fixed (long* pLongDimensions = &(datasetDimensions[0]))
                {
                    UnifiedFileAccess.CreateApplicationDataset(file,
                        OmniscanApplicativeInformation.TfmDataSetPath,
                        OmniscanApplicativeInformation.TfmDataSetName,
                        elementSize,
                        datasetDimensions.Length,
                        pLongDimensions);
                }
            }
        }

        /// <summary>
        /// Write TFM cycle data for the specified scan cell
        /// </summary>
        /// <param name="file">The standard HDF5 file identifier created.</param>
        /// <param name="scanCell">The scan cell to be used within this file.</param>
        /// <param name="indexCell">The index cell to be used within this file.</param>
        /// <param name="rawCycleData">The raw cycle data as a pointer.</param>
        internal unsafe void WriteTfmData(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            // Each memory zone is written at the same scan offset, after the columns of the zones
            // before it.
            long columnOffset = 0;
            for (int i = 0; i < rawCycleData.TFMColumnData.AdjacentsMemoryZones.Count; i++)
            {
                var tfmColumnArray = rawCycleData.TFMColumnData.AdjacentsMemoryZones[i].Memory;
                // A write covers one scan row; each zone covers its share of the column extent set
                // in InitializeTfmData.
                _dimensionsTfm[0] = 1;
                _offset[0] = scanCell;
                _offset[1] = indexCell + columnOffset;
                var zoneDimensions = new long[2] { 1, Math.Min(tfmColumnArray.Length, _dimensionsTfm[1] - columnOffset) };
                columnOffset += zoneDimensions[1];

                // Indexing element 0 throws if a zone's memory array is empty.
                fixed (TFMColumn* pInTFMColumnArray = &(tfmColumnArray[0]))
                {
                    fixed (long* pLongDimensions = &(zoneDimensions[0]))
                    {
                        fixed (long* pLongOffsets = &(_offset[0]))
                        {
                            // A failed write throws, and zones before it in this loop stay
                            // written.
                            if (
                                !UnifiedFileAccess.WriteApplicationDataset(file,
                                    OmniscanApplicativeInformation.TfmDataSetPath, pLongOffsets,
                                    pLongDimensions,
                                    (void*)pInTFMColumnArray))
                            {
                                throw new NotSupportedException(
                                    "Could not write A-scans applicative data set");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read TFM cycle data from the specified scan cell
        /// </summary>
        /// <param name="file">The standard HDF5 file identifier created.</param>
        /// <param name="scanCell">The scan cell to be used within this file.</param>
        /// <param name="indexCell">The index cell to be used within this file.</param>
        /// <param name="rawCycleData">The raw cycle data as a pointer.</param>
        internal unsafe void ReadTfmData(IntPtr file, long scanCell, long indexCell, IRawCycleData rawCycleData)
        {
            _offset[0] = scanCell;
            // This is the same array instance, not a copy, so a read uses whatever extents the
            // last initialize or write left.
            var tmpDim = _dimensionsTfm;
            long columnOffset = 0;

            for (int i = 0; i < rawCycleData.TFMColumnData.AdjacentsMemoryZones.Count; i++)
            {
                var tfmColumnArray = rawCycleData.TFMColumnData.AdjacentsMemoryZones[i].Memory;
                _offset[1] = indexCell + columnOffset;
                var zoneDimensions = new long[2] { tmpDim[0], Math.Min(tfmColumnArray.Length, tmpDim[1] - columnOffset) };
                columnOffset += zoneDimensions[1];

                // Retrieve all Applicative information composed as a TFMColumn array
                fixed (TFMColumn* pOutTFMColumnArray = &(tfmColumnArray[0]))
                {
                    fixed (long* pLongDimensions = &(zoneDimensions[0]))
                    {
                        fixed (long* pLongOffsets = &(_offset[0]))
                        {
                            // The read's return value is not checked, so a failed read leaves the
                            // buffer as it was.
                            UnifiedFileAccess.ReadApplicationDataset(file, OmniscanApplicativeInformation.TfmDataSetPath, pLongOffsets,
                                pLongDimensions,
                                (void*)pOutTFMColumnArray);
                        }
                    }
                }
            }            
        }
    }
}
