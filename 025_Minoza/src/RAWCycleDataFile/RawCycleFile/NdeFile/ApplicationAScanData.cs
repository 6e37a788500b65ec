/*
 * Adapts raw A-scan cycle data to the shared scan dataset writer. It takes the A-scan memory zones
 * of a raw cycle, sizes each group by its A-scan count, and passes one gate with the "RawAScan"
 * dataset name and path to its base, so each A-scan cell has exactly one element.
 */
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using System;
using System.Collections.Generic;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal sealed class ApplicationAScanData : ApplicationScanDataBeamScanOffsetsBase<RawAScan>
    {
        private const int GateCount = 1;

        protected override IMemoryZoneCollection<RawAScan> GetScanMemoryZoneCollection(IRawCycleData rawCycleData) => rawCycleData.AscanData;

        protected override int GetGroupScanCount(Group group) => group.AscanCount;

        public ApplicationAScanData(Func<IReadOnlyList<Group>> getGroups, Func<Size> getPatchSize, Func<long?> getMaxScanWrapAround)
            : base(getGroups, getPatchSize, GateCount, "RawAScan", $"MXU/RawAScan", getMaxScanWrapAround)
        {
        }
    }
}
