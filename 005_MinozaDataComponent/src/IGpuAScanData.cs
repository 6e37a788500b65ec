namespace Minoza.DataComponent
{
    /// <summary>
    /// Defines a GPU data buffer holding A-Scan groups.
    /// </summary>
    public interface IGpuAScanData
    {
        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        AScanDescriptor Descriptor { get; }

        /// <summary>
        /// Gets the count.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the capacity.
        /// </summary>
        int Capacity { get; }

        /// <summary>
        /// Gets the AScan data.
        /// </summary>
        AScan[] AScan { get; }
    }
}
