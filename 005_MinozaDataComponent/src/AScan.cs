#region Usings
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;
#endregion

namespace Minoza.DataComponent
{
    /// <summary>
    /// AScan data type.
    /// </summary>
    public class AScan
    {
        /// <summary>
        /// Gets a flag combination the status which can be cast to a AScanBuffer.DataFlag.
        /// </summary>
        public const int StatusIndex = 0;

        /// <summary>
        /// Gets the amplitudes as array of byte.
        /// </summary>
        public byte[] Amplitudes8 { get; protected set; }

        /// <summary>
        /// Gets the amplitude.
        /// </summary>
        public short[] Amplitudes16 { get; protected set; }

        /// <summary>
        /// Gets the point counts
        /// </summary>
        public int PointCount => PointCountFromArray();

        /// <summary>
        /// Gets the context ID.
        /// </summary>
        public uint ContextId { get; protected set; }

        /// <summary>
        /// Gets the position.
        /// </summary>
        public Position Position { get; protected set; }

        /// <summary>
        /// Gets the source cycle ID
        /// </summary>
        public ulong SourceCycleID { get; protected set; }

        /// <summary>
        /// Gets the status mask of the Amplitude8 buffer (if available);
        /// if Amplitude8 is unavailable, returns 0.
        /// </summary>
        public byte StatusMask8()
        {
            // A missing 8-bit buffer yields 0 rather than throwing, so callers cannot tell "no
            // buffer" from an empty status.
            if (Amplitudes8 == null)
                return 0;

            // Element 0 carries the status flags, not a sample; amplitudes start at index 1.
            return Amplitudes8[StatusIndex];
        }

        /// <summary>
        /// Gets the status mask of the Amplitude16 buffer (if available);
        /// if Amplitude16 is unavailable, returns 0.
        /// </summary>
        public short StatusMask16()
        {
            if (Amplitudes16 == null)
                return 0;

            // Same layout as the 8-bit buffer: index 0 is the status word.
            return Amplitudes16[StatusIndex];
        }

        /// <summary>
        /// The status slot is excluded, so a 513-element array gives 512 points; the 8-bit buffer
        /// wins when both exist, and none gives 0.
        /// </summary>
        private int PointCountFromArray()
        {
            if (Amplitudes8 != null)
                return Amplitudes8.Length - 1;
            if (Amplitudes16 != null)
                return Amplitudes16.Length - 1;
            return 0;
        }
    }
}
