/*
 * Keeps a raw cycle file's data section and the data area's patch size consistent with the current
 * groups. ResizeFileOrShrinkPatchIfNeeded counts the groups' data; a count that differs from the
 * last one seen clears the file and resets the pipeline. It then compares the file's patch size
 * with the data area's. When they differ or the counts changed, X3FileDiskSpace computes the
 * needed file size and possibly an adjusted patch. In that case the data area is resized to the
 * adjusted patch before the file's data section is resized.
 */
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.Model;
using Minoza.RAWCycleDataFile.RawCycleFile;
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.DataArea;
using Minoza.DataLayerToolbox.RawCycleData;
using RawCycleStream = Minoza.DataComponent.RawCycleStream;

namespace Minoza.BusinessCore.Pipeline
{
    internal class GroupsCycleSizeHelper
    {
        /// <summary>
        /// Static, so the last count is shared by every instance. A change already recorded through
        /// one helper is not seen as a change by the next.
        /// </summary>
        private static RawCycleDataBuilder.TotalCount _lastKnownDataCount = new RawCycleDataBuilder.TotalCount();
        private readonly IReadOnlyList<Group> _groupList;
        private readonly X3FileDiskSpace _fileSizeComputer;
        private readonly IInternalDataPipeline _dataPipeline;
        private readonly IInternalDataFileArea _dataArea;

        private Model.Inspection.InspectionType InspectionType
        {
            get { return this._dataArea.InspectionType; }
        }

        private IRawCycleFile RawCycleFile
        {
            get { return this._dataArea.RawCycleFile; }
        }

        internal GroupsCycleSizeHelper(IReadOnlyList<Group> groups, IInternalDataFileArea dataArea, IInternalDataPipeline dataPipeline,
            bool useNde = false, X3FileDiskSpace.IHardDiskSpaceReporter reporterForTestOnly = null)
        {
            _dataPipeline = dataPipeline;
            // A null group list is treated as no groups.
            _groupList = groups ?? new List<Group>();
            _dataArea = dataArea;
            _fileSizeComputer = new X3FileDiskSpace(reporterForTestOnly, useNde);
        }

        internal bool ResizeFileOrShrinkPatchIfNeeded()
        {
            RawCycleDataBuilder.TotalCount currentDataCount = GetDataSizeFor(_groupList);
            bool areCountChanged = !currentDataCount.Equals(_lastKnownDataCount);
            if (areCountChanged)
            {
                this.RawCycleFile?.Clear();
                _dataPipeline.ResetPipe("ResizeFileOrShrinkPatchIfNeeded");
                _lastKnownDataCount = currentDataCount;
            }
            
            RawCycleStream.Size patchSize = GetFilePatchSize();
            // A missing file, or a null patch size from it, returns false without resizing
            // anything.
            if (patchSize == null)
            {
                return false;
            }
            RawCycleStream.Size patchSizeInDataArea = GetDataAreaPatchSize();
            // Nothing is done when the sizes match and the counts are unchanged. A count change
            // forces a resize even with equal sizes, since the file was just cleared.
            if (patchSizeInDataArea.Equals(patchSize) && areCountChanged == false)
            {
                return true;
            }
            return ResizeFileOrPatchAsBestAsPossible(_groupList, patchSizeInDataArea);
        }

        private bool ResizeFileOrPatchAsBestAsPossible(IReadOnlyList<Group> currentGroups, RawCycleStream.Size dataAreaPatchSize)
        {
            if (DebugOptions.ForceCriticalSpaceReached)
                return false;

            this._fileSizeComputer.Compute(this.RawCycleFile, currentGroups, dataAreaPatchSize);
            // A computed total of zero or less counts as failure and leaves the file and the data
            // area untouched.
            if (this._fileSizeComputer.TotalFileSizeInBytes <= 0)
            {
                return false;
            }

            if (this._fileSizeComputer.AdjustedPatchSize != null)
            {
                // The data area is resized and checked first, so the file's data section is laid
                // out for the adjusted patch, not the earlier one.
                this._dataArea.ResizePatch(this._fileSizeComputer.AdjustedPatchSize);
                EnsureDataAreaPatchSizeIs(this._fileSizeComputer.AdjustedPatchSize);
                this.RawCycleFile.ClearAndResizeDataSection(this._fileSizeComputer.DataSectionSizeInBytes,
                    this._fileSizeComputer.AdjustedPatchSize);
            }
            else
            {
                this.RawCycleFile.ClearAndResizeDataSection(this._fileSizeComputer.DataSectionSizeInBytes,
                    dataAreaPatchSize);
            }
            return true;
        }

        private void EnsureDataAreaPatchSizeIs(RawCycleStream.Size dataFilePatchSize)
        {
            RawCycleStream.Size dataAreaPatchSize = GetDataAreaPatchSize();
            if (dataFilePatchSize.Dimension != dataAreaPatchSize.Dimension)
            {
                throw new InvalidProgramException("Dimensions differs");
            }

            // No axis of the data area may exceed the requested patch. Requesting 100 x 50 and
            // getting 120 x 50 throws, while 100 x 50 or smaller passes.
            if (dataFilePatchSize.Dimension >= PositionDimension.OneDimension && dataFilePatchSize[0] < dataAreaPatchSize[0])
            {
                throw new InvalidProgramException("Data Area patch size was not ajusted properly");
            }

            if (dataFilePatchSize.Dimension >= PositionDimension.TwoDimension && dataFilePatchSize[1] < dataAreaPatchSize[1])
            {
                throw new InvalidProgramException("Data Area patch size was not ajusted properly");
            }
        }

        private RawCycleStream.Size GetDataAreaPatchSize()
        {
            // Raster inspections use a two-dimensional patch of scan count by index count; other
            // inspection types use the scan count alone.
            if (InspectionType == Model.Inspection.InspectionType.Raster)
            {
                return new RawCycleStream.Size(_dataArea.ScanAxis.Count, _dataArea.IndexAxis.Count);
            }

            return new RawCycleStream.Size(_dataArea.ScanAxis.Count);
        }

        private RawCycleStream.Size GetFilePatchSize()
        {
            return this.RawCycleFile?.GetPatchSize();
        }

        private static RawCycleDataBuilder.TotalCount GetDataSizeFor(IReadOnlyList<Group> groups)
        {
            return RawCycleDataBuilder.CountEverything(groups);
        }
    }
}
