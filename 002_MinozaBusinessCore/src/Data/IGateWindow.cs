namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Gate window
    /// </summary>
    public interface IGateWindow
    {
        /// <summary>
        /// Gate ID
        /// </summary>
        ushort GateId { get; }

        /// <summary>
        /// Group data ID where the gate comes from
        /// </summary>
        int GroupDataId { get; }

        /// <summary>
        /// Start of the window's gate, relative to the gate
        /// </summary>
        float GateStart { get; }

        /// <summary>
        /// Width of the window's gate
        /// </summary>
        float GateRange { get; }

        /// <summary>
        /// End of the window's gate, relative to the gate
        /// </summary>
        float GateEnd { get; }

        /// <summary>
        /// Window's gate start, relative to the scan data stream
        /// </summary>
        float AbsoluteGateStart { get; }

        /// <summary>
        /// Window's gate width, relative to the scan data stream
        /// </summary>
        float AbsoluteGateRange { get; }
    }
}
