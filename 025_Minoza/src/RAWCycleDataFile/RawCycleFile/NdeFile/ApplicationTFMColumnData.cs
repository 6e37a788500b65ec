/*
 * Connects the shared scan-data read/write logic to TFM columns: it supplies the raw cycle's
 * TFMColumnData collection, the per-group count from TfmColumnCount, one gate, and the TFMColumn
 * dataset name and MXU path.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent.RawData;
using Minoza.DataComponent.RawCycleStream;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    ///     Manages read and write access to Tfm column data to the <see cref="UnifiedFileAccess" />.
    /// </summary>
    internal sealed class ApplicationTfmColumnData : ApplicationScanDataBase<TFMColumn>
    {
        /// <summary>
        /// One gate per TFM column. The base constructor below receives the same value as a literal
        /// 1.
        /// </summary>
        private const int GateCount = 1;

        protected override BaseUtil.Net.MemoryZone.IMemoryZoneCollection<TFMColumn> GetScanMemoryZoneCollection(IRawCycleData rawCycleData)
        {
            return rawCycleData.TFMColumnData;
        }

        protected override int GetGroupScanCount(Group group)
        {
            return group.TfmColumnCount;
        }

        public ApplicationTfmColumnData(Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize)
            : base(getGroups, getPatchSize, 1, "TFMColumn", "MXU/TFMColumn")
        {
        }
    }
}
