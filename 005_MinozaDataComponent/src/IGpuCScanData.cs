namespace Minoza.DataComponent
{
    /// <summary>
    /// Defines a GPU C-Scan buffer.
    /// </summary>
    public interface IGpuCScanData
    {
        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        CScanDescriptor Descriptor { get; }

        /// <summary>
        /// Gets the count.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the capacity.
        /// </summary>
        int Capacity { get; }

        /// <summary>
        /// Gets the CScan data.
        /// </summary>
        CScan[] CScan { get; }
    }
}
