#region Usings
#endregion

namespace Minoza.DataComponent
{
    /// <summary>
    /// Contains the C-Scan data.
    /// </summary>
    public class CScan
    {
        /// <summary>
        /// Gets the amplitudes values.
        /// </summary>
        public byte[] Amplitudes { get; protected set; }

        /// <summary>
        /// Gets the status.
        /// </summary>
        public byte[] Statuses { get; protected set; }

        /// <summary>
        /// Gets the position.
        /// </summary>
        public Position Position { get; protected set; }

        /// <summary>
        /// Gets the source cycle ID.
        /// </summary>
        public ulong SourceCycleID { get; protected set; }
    }
}
