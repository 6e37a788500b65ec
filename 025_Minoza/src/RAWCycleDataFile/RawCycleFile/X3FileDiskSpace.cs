/*
 * Sizes a raw cycle file for a requested patch size so that it fits on disk. Compute takes half of
 * the free disk space left after a fixed reserve and caps it at the format's maximum, for ODAT or
 * NDE. It then checks the data section size plus a fixed allowance for the other sections against
 * that limit. If the file is too big, it finds how many cycles fit and shrinks the patch size to
 * match. On failure both sizes are zero and AdjustedPatchSize is a zero-filled size of the
 * requested dimension. Per-cycle bytes come from a descriptor built for the groups; for NDE, three
 * domain values per A-scan and TFM are added.
 */
namespace Minoza.RAWCycleDataFile.RawCycleFile
{
    using DataComponent;
    using DataComponent.RawCycleStream;
    using DataComponent.RawData;
    using OdatFile.Format.V1;
    using static OdatFile.Format.V1.CachedValues;
    using RawCycleFile.OdatFile;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class X3FileDiskSpace
    {
        /// <summary>
        /// Multiplication binds tighter than the shift, so this is (200 × 1) &lt;&lt; 20, which is
        /// 200 MiB.
        /// </summary>
        public const long FreeDiskSpaceToKeep = (200 * 1 << 20);
        /// <summary>
        /// The constructor overwrites this public field from useNde: 3 GiB for ODAT and 25 GiB for
        /// NDE.
        /// </summary>
        public long MaximumFileSizeAllowed = MaximumFileSizeAllowedOdat;
        public const long MaximumFileSizeAllowedOdat = 3L << 30;
        public const long MaximumFileSizeAllowedNde = 25L << 30;
        public const long MinimumCycleInFile = 10;

        /// <summary>
        /// Fixed byte allowances for every section except the data section. ComputeFileSize adds
        /// them to the data size, and RawCycleCountForTotalFileSizeInBytes subtracts them before
        /// counting cycles.
        /// </summary>
        public const long SizeInBytesForOtherSectionsOdat = 24117248;
        public const long SizeInBytesForOtherSectionsNde = 8388658;


        IHardDiskSpaceReporter _forTestOnly;
        Size _requestedSize;
        /// <summary>
        /// Sum of A-scan and TFM column counts over all groups: the number of channels one cycle
        /// covers in a two-dimensional patch.
        /// </summary>
        long _contextCountForOneCycle;
        /// <summary>
        /// Set per instance by the constructor.
        /// </summary>
        bool _useNde;
        IReadOnlyList<Group> _groups;

        public long DataSectionSizeInBytes { get; private set; }

        public long TotalFileSizeInBytes { get; private set; }

        public Size AdjustedPatchSize { get; private set; }

        public X3FileDiskSpace(IHardDiskSpaceReporter forTestOnly = null, bool useNde = false)
        {
            _forTestOnly = forTestOnly;
            MaximumFileSizeAllowed = useNde ? MaximumFileSizeAllowedNde : MaximumFileSizeAllowedOdat;
            _useNde = useNde;
        }

        public void Compute(IRawCycleFile rawCycleFile, IReadOnlyList<Group> groups, Size requestPatchSize)
        {
            string filePathName = rawCycleFile.Name;
            // An empty patch size or no groups fails at once, before the disk is queried.
            if (requestPatchSize.IsEmpty() || groups.Count == 0) {
                SetError(requestPatchSize.Dimension);
                return;
            }

            // Example: 10 GiB free gives (10,240 MiB − 200 MiB) / 2 = 5,020 MiB, which the ODAT
            // cap cuts to 3 GiB.
            long diskAvailableSpace = GetUsableSpaceOnDisk(filePathName);
            diskAvailableSpace = Math.Min(MaximumFileSizeAllowed, diskAvailableSpace);

            // Zero here means the drive is not ready or holds no more than the 200 MiB reserve.
            if (diskAvailableSpace <= 0) {
                SetError(requestPatchSize.Dimension);
                return;
            }

            _groups = groups;
            _requestedSize = requestPatchSize;
            _contextCountForOneCycle = GetContextCountForOneCycle(groups);
            // Must be set and positive before the size computations below, because
            // GetCycleCountForSize divides by it for two-dimensional sizes.
            if (_contextCountForOneCycle <= 0) {
                SetError(requestPatchSize.Dimension);
                return;
            }

            long fileDataSectionSize = ComputeDataSectionSize(requestPatchSize, groups);
            long fileSize = ComputeFileSize(requestPatchSize, groups);

            // A null AdjustedPatchSize means the request fits as asked; a non-null one is either
            // the shrunk size or the zero size set on failure.
            if (fileSize <= diskAvailableSpace) {
                DataSectionSizeInBytes = fileDataSectionSize;
                TotalFileSizeInBytes = fileSize;
                AdjustedPatchSize = null;

            } else {
                long maxCycleCount = ComputeMaxCycleCount(groups, diskAvailableSpace);
                // Ten or fewer cycles is treated as failure, so at least 11 cycles must fit.
                if (maxCycleCount <= MinimumCycleInFile) {
                    SetError(requestPatchSize.Dimension);
                    return;
                }

                // Return the largest block size that is < MaximumFileSizeAllowed.

                AdjustedPatchSize = GetRecommendedPatchSizeFor(maxCycleCount);

                // Sizes are recomputed from the adjusted patch, which can hold fewer cycles than
                // maxCycleCount because patch counts are rounded down.
                DataSectionSizeInBytes = ComputeDataSectionSize(AdjustedPatchSize, groups);

                TotalFileSizeInBytes = ComputeFileSize(AdjustedPatchSize, groups);
            }
        }

        long ComputeMaxCycleCount(IReadOnlyList<Group> groups, long diskAvailableSpace)
        {
            // The whole capped space is passed as the file size; the other sections' allowance is
            // subtracted inside the static method.
            var totalContentSizeInBytes = diskAvailableSpace;
            return RawCycleCountForTotalFileSizeInBytes(totalContentSizeInBytes, groups, _useNde);
        }

        /// <summary>
        /// Compute the cycle count based on the total file size in bytes and groups.
        /// </summary>
        public static long RawCycleCountForTotalFileSizeInBytes(long fileSizeInBytes, IReadOnlyList<Group> groups, bool useNde)
        {
            // Example for ODAT: 3 GiB, which is 3,221,225,472 bytes, minus 24,117,248 leaves
            // 3,197,108,224 bytes for data. The method returns 0 if the file is smaller than the
            // allowance or less than 512,000 bytes remain for data.
            long otherSectionSizeInBytes = useNde ? SizeInBytesForOtherSectionsNde : SizeInBytesForOtherSectionsOdat;

            if (fileSizeInBytes < otherSectionSizeInBytes) {
                return 0;
            }

            var fileDataSectionSizeInBytes = fileSizeInBytes - otherSectionSizeInBytes;
            if (fileDataSectionSizeInBytes < 512000L) {
                return 0;
            }

            var rawCycleInfo = BuildRawCycleDataSection(groups, useNde);

            uint? dataSectionRawCycleSizeInBytes = rawCycleInfo.RawCycleSizeInfo?.TotalSizeInBytesOnFile;

            // For NDE the per-cycle domain size is added to the descriptor's per-cycle size before
            // BinarySerializer turns the data bytes into a cycle count.
            uint domainDataSize = useNde ? (uint)DomainDataSizeInfo(groups)
                                : 0U;

            var cycleQuantity = BinarySerializer.RawCycleQuantity(fileDataSectionSizeInBytes, dataSectionRawCycleSizeInBytes + domainDataSize, useNde);

            return cycleQuantity;
        }

        /// <summary>
        /// The inverse of RawCycleCountForTotalFileSizeInBytes: it gives the data bytes for a given
        /// cycle count, adding domain size × count for NDE.
        /// </summary>
        public static long DataSectionSizeInBytesFor(long rawCycleQuantity, IReadOnlyList<Group> groups, bool useNde)
        {
            var rawCycleInfo = BuildRawCycleDataSection(groups, useNde);

            long domainDataSize = useNde ? (DomainDataSizeInfo(groups) * rawCycleQuantity)
                                : 0;
            var total = BinarySerializer.RawCycleSpaceNeeded(rawCycleQuantity, rawCycleInfo.RawCycleSizeInfo, useNde) + domainDataSize;
            return total;
        }

        static DataStreamSizeInfo BuildRawCycleDataSection(IReadOnlyList<Group> groups, bool useNde)
        {
            // The descriptor and raw cycle data are built only to measure the per-cycle size for
            // these groups.
            var builder = new Minoza.DataLayerToolbox.RawCycleData.RawCycleDataBuilder(groups, 3, 1);
            var descriptor = Minoza.DataLayerToolbox.RAWCycleData.File.RawCycleDescriptorImpl.Factory.CloneFrom(builder.GetDescriptor());
            var rawCycleData = new Minoza.DataLayerToolbox.RAWCycleData.File.RawCycleDataImpl(descriptor);
            return new DataStreamSizeInfo(rawCycleData, useNde);
        }

        long ComputeFileSize(Size patchSize, IReadOnlyList<Group> groups)
        {
            return 0
                   + ComputeDataSectionSize(patchSize, groups)
                   + (_useNde ? SizeInBytesForOtherSectionsNde : SizeInBytesForOtherSectionsOdat)
                   ;
        }

        long ComputeDataSectionSize(Size patchSize, IReadOnlyList<Group> groups)
        {
            var cycleCount = GetCycleCountForSize(patchSize);
            return DataSectionSizeInBytesFor(cycleCount, groups, _useNde);
        }

        /// <summary>
        /// Example: groups totalling 4 A-scans and 2 TFMs give (6 × 1) + (6 × 2) = 18 per cycle.
        /// This counts TfmCount, while GetContextCountForOneCycle counts TfmColumnCount.
        /// </summary>
        static long DomainDataSizeInfo(IReadOnlyList<Group> groups)
        {
            var totalCounter = Minoza.DataLayerToolbox.RawCycleData.RawCycleDataBuilder.CountEverything(groups);
            const int domainSize = 1; // For the Spr. 
            
            // Sum of the two counts; 1 value for the main domain and 2 for the
            // contour per counted item.
            var domainDataSizeInfoForMain = (totalCounter.AscanCount + totalCounter.TfmCount) * domainSize;
            const int domainSizeContour = 2; // For the Spr contour.
            var domainDataSizeInfoForContour = (totalCounter.AscanCount + totalCounter.TfmCount) * domainSizeContour;

            var totalSize = domainDataSizeInfoForMain + domainDataSizeInfoForContour;

            return totalSize;
        }

        void SetError(PositionDimension dim)
        {
            DataSectionSizeInBytes = 0;
            TotalFileSizeInBytes = 0;
            // The zero size matches the requested dimension, so callers can still index it as they
            // would the request.
            AdjustedPatchSize = (dim == PositionDimension.OneDimension) ? new Size(0) : new Size(0, 0);
        }

        long GetUsableSpaceOnDisk(string filePathName)
        {
            // Clamped at zero, so free space below the reserve gives 0 rather than a negative
            // value.
            return Math.Max((GetAvailableSpaceOnDisk(filePathName) - FreeDiskSpaceToKeep) / 2, 0);
        }

        long GetAvailableSpaceOnDisk(string filePathName)
        {
            if (_forTestOnly != null) {
                return _forTestOnly.GetAvailableSpaceOnDisk(filePathName);
            }

            // Uses the drive at the root of the path; a drive that is not ready reports 0, which
            // makes Compute fail.
            DriveInfo info = new DriveInfo(Path.GetPathRoot(filePathName));
            if (info.IsReady) {
                return info.AvailableFreeSpace;
            }

            return 0;
        }

        /// <summary>
        /// Example: a request [n, 100] with 32 contexts per cycle gives 100 / 32 = 3 remainder 4,
        /// rounded up to 4 cycles per patch. With 1,000 cycles that makes 250 patches, returned as
        /// [250, 128]. The channel count widens to a whole multiple of the context count.
        /// </summary>
        Size GetRecommendedPatchSizeFor(long totalCycleCount)
        {
            if (_requestedSize.Dimension == PositionDimension.OneDimension) {
                // In one dimension the size is simply the cycle count.
                return new Size(totalCycleCount);
            }

            var requestedChannelCount = _requestedSize[1];
            if (requestedChannelCount <= 0) {
                throw new System.Exception("There should be enough space here for at least one cycle");
            }

            long relocationNr;
            var cycleCountPerPatsh = Math.DivRem(requestedChannelCount, _contextCountForOneCycle, out relocationNr);
            if (relocationNr > 0) {
                cycleCountPerPatsh++;
            }
            cycleCountPerPatsh = Math.Max(cycleCountPerPatsh, 1);

            // Integer division drops leftover cycles; zero patches throws instead of returning an
            // empty size.
            var patchQuantity = totalCycleCount / cycleCountPerPatsh;
            if (patchQuantity <= 0) {
                throw new System.Exception("There should be enough space here for at least one cycle");
            }
            return new Size(patchQuantity, cycleCountPerPatsh * _contextCountForOneCycle);
        }

        static long GetContextCountForOneCycle(IReadOnlyList<Group> groups)
        {
            long count = 0;

            foreach (var group in groups) {
                count += group.AscanCount;
                count += group.TfmColumnCount;
            }

            return count;
        }

        /// <summary>
        /// Reverses GetRecommendedPatchSizeFor: [250, 128] with 32 contexts per cycle gives 4
        /// cycles per patch and 1,000 cycles. [250, 100] also rounds up to 4 per patch. A
        /// non-positive dimension gives 0.
        /// </summary>
        long GetCycleCountForSize(Size size)
        {
            if (size.Dimension == PositionDimension.OneDimension) {
                return size[0];
            }
            var channelCount = size[1];
            if (channelCount <= 0) {
                return 0;
            }

            var patchCount = size[0];
            if (patchCount <= 0) {
                return 0;
            }

            // Rounds up here as in GetRecommendedPatchSizeFor, with at least one cycle per
            // patch.
            var cyclePerPatch = Math.Max((channelCount + _contextCountForOneCycle - 1) / _contextCountForOneCycle, 1);
            return cyclePerPatch * patchCount;
        }

        /// <summary>
        /// Lets tests supply the free space in place of a DriveInfo query; it is passed in through
        /// the constructor.
        /// </summary>
        public interface IHardDiskSpaceReporter
        {
            long GetAvailableSpaceOnDisk(string filePathName);
        }
    }
}
