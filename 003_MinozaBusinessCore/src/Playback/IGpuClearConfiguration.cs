/*
 * Records which GPU data needs clearing or a scrolling reset. A request can clear everything,
 * clear one data type for one group, or reset scrolling for one data type. ResetToDefault also
 * belongs to the contract.
 */
using System.Collections.Generic;
using Minoza.DataComponent;


namespace Minoza.BusinessCore.Playback
{
    public interface IGpuClearConfiguration
    {
        GpuDataType ClearDataType { get; }

        IReadOnlyList<uint> GroupIds { get; }

        /// <summary>
        /// Together with IsResetScrollingNeeded and IsClearAll, lets a consumer read back which
        /// request was made.
        /// </summary>
        bool IsClearNeeded { get; }

        void SetClearAll();
        void SetClear(GpuDataType gpuDataType, uint groupId);
        void ResetToDefault();
        void SetResetScrolling(GpuDataType gpuDataType);

        bool IsResetScrollingNeeded { get; }

        GpuDataType ResetScrollingDataType { get; }

        bool IsClearAll { get; }
    }
}
