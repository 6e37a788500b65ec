namespace Minoza.BusinessCore.Playback
{
    using Minoza.DataComponent;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Clear configuration of Gpu to clear the destination data at the playbacking first time
    /// Otherwise is there's data, the gpu's callback would handle and render it
    /// Note that under the live view, the data pipeline clears automatically by itself
    /// Gpu's producer in CPU will trigger its client callback in GPUs run data to the GPUs data array and trigger a comsumer for GPU to render it(in runtime graph)
    /// Though the scrolling logic is bound to the CPU producer
    /// </summary>
    public interface IGpuClearConfiguration
    {
        /// <summary>
        /// Gets the clear data Type.
        /// </summary>
        /// <value>
        /// The clear data Type.
        /// </value>
        GpuDataType ClearDataType
        {
            get;
        }

        /// <summary>
        /// Gets the list of group ids to clear.
        /// </summary>
        /// <value>
        /// The list of group ids to clear.
        /// </value>
        IReadOnlyList<UInt32> GroupIds
        {
            get;
        }

        /// <summary>
        /// ArgumentException is thrown if accessed just after construction and before initialization with SetClear or SetClearAllAndResetScrolling
        /// </summary>
        bool IsClearNeeded
        {
            get;
        }

        /// <summary>
        /// Initializes for a clear of all data types and resetting scrolling.
        /// </summary>
        void SetClearAllAndResetScrolling();

        /// <summary>
        /// Clear one data type.
        /// The client data activity and probably the data input must be stopped.
        /// </summary>
        void SetClear(GpuDataType gpuDataType, uint groupId);

        /// <summary>
        /// Reset the configuration to a non clearing state.
        /// </summary>
        void ResetToDefault();

        /// <summary>
        /// True after SetClearAllAndResetScrolling; SetClear covers only one data type and group.
        /// </summary>
        bool IsClearAllAndResetScrolling { get; }

        /// <summary>
        /// SetClearAll overrides per-group clears; ResetToDefault drops every pending request.
        /// </summary>
        void SetClearAll();

        void SetResetScrolling(GpuDataType gpuDataType);
    }
}
